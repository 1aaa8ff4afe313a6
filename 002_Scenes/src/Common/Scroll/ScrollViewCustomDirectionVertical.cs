/*
 * Drives a recycled vertical list: a few more part objects than fit in the panel live under the
 * row slots of a grid. As the panel scrolls, those parts are moved between slots and refilled
 * through callCreate with their new data index, and callRemove is told which index left. Call
 * initialize, set parts and ctrlPath, and call init to measure rows and the hit area. Then call
 * create to build or refill the list; destruct empties the slots so the next create builds again.
 * Touches land on this object's own collider and are mapped by position to a row and to the part's
 * child colliders, whose rectangles the parts setter records, so clicks, presses and long presses
 * reach the right button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Scenes.Menu;
/// <summary>
/// ScrollView対応 - 縦方向（パーツあり）
/// </summary>
namespace Common.Scroll
{
	/// <summary>
	/// Expects ctrlPath's child 0 to be an entry that create hides and children 1 onward to be one
	/// slot per row, with a UIPanel on ctrlPath's parent and a BoxCollider on this object.
	/// </summary>
	public class ScrollViewCustomDirectionVertical : MonoBehaviour {
		//--------------------------------------------------
		//	Constant Define
		//--------------------------------------------------
        private const float _kLongPressTime = 1.0f;
        /// <summary>
        /// Largest distance, in screen pixels on each axis, the pointer may move between the press
        /// and the end of the long-press wait for the long press to still fire.
        /// </summary>
        private const float _kDiffPosiotn = 10f;
        /// <summary>
        /// Rows added to the visible count; that many extra rows get parts, giving _rowSpan, the
        /// number of slots a part jumps when recycled.
        /// </summary>
        private const int _kDispRowPlus = 2;

        /// <summary>
        /// デフォルトパーツ参照キー（複数設定された場合に有効）
        /// </summary>
        public static byte kDefaultPartsKey = 1;

        //--------------------------------------------------
        //	Property
        //--------------------------------------------------
        private List<GameObject> _moveList;
        /// <summary>
        /// Empty UITexture holder created in the last slot built; a later create moves it to slot
        /// max so it follows the current last row.
        /// </summary>
        private GameObject _lastDummy;

        /// <summary>
        /// 最大数
        /// </summary>
        public int        max           { get; set; }
        /// <summary>
        /// Object holding the UIGrid; its parent must hold the UIPanel that init and the hit tests
        /// read.
        /// </summary>
        public GameObject ctrlPath      { get; set; }

		/// <summary>
		/// create関数のコール先デリゲート
		/// </summary>
		public delegate void retMethod(GameObject obj_,int index_);
		/// <summary>
		/// Required: called without a null check whenever a part is filled, with the part and its
		/// zero-based data index.
		/// </summary>
		public retMethod  callCreate    { private get; set; }

		/// <summary>
		/// remove関数のコール先デリゲート
		/// </summary>
        public delegate void removeMethod(int index_);
        /// <summary>
        /// Optional: given the data index a recycled part is leaving, before callCreate refills it.
        /// </summary>
        public removeMethod callRemove { private get; set; }

        /// <summary>
        /// Gates row recycling only; Update still steps the long-press coroutine while this is
        /// false.
        /// </summary>
        public bool enableUpdate  { get; set; }

        private Dictionary<byte,GameObject>     _parts;

        /// <summary>
        /// where KEY:Name
        /// </summary>
        private Dictionary<byte,Dictionary<string,ObjectVector>>   _colliderList;

        /// <summary>
        /// When true, create disables each row slot's own collider, and OnClick falls back to the
        /// row slot's MenuButtonClickEventDelegate if no part button handled the click.
        /// </summary>
        public bool isLinkeClick  { get;set;}

        /// <summary>
        /// パーツ情報
        /// </summary>
		public Dictionary<byte,GameObject> parts { 
            get { return _parts; }
            // Records each BoxCollider's rectangle under its object name for every parts key, for
            // use in hit tests, and disables any UIWidget on those collider objects; a repeated
            // collider name within one part makes Dictionary.Add throw.
            set { 
                _parts = value;
                _colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
                foreach(var i in value) {
                    // Activated while measuring and deactivated again at the end, so every prefab
                    // is left inactive.
                    i.Value.SetActive(true);

                    _colliderList.Add(i.Key, new Dictionary<string, ObjectVector>()); 
                    var cols = i.Value.GetComponentsInChildren<BoxCollider>(true);
                    for(int f = 0,fMax = cols.Length;f < fMax;++f) {
                        _colliderList[i.Key].Add(cols[f].name,new ObjectVector(cols[f]));

						var _enabled = cols[f].gameObject.GetComponent<UIWidget>();
						if(_enabled != null)_enabled.enabled = false;

                    }

                    i.Value.SetActive(false);
                }
            } 
        }

        /// <summary>
        /// 表示判定範囲開始位置
        /// </summary>
        private Vector2         _vecStart;

        /// <summary>
        /// 表示判定範囲終了位置
        /// </summary>
        private Vector2         _vecEnd;
        

        /// <summary>
        /// 例外処理判定用
        /// </summary>
        private bool _isEnableCreate;

        /// <summary>
        /// パーツのみ取得用
        /// </summary>
        private string          _partsName;

        /// <summary>
        /// 表示ライン数
        /// </summary>
        private int             _dispRow;

        /// <summary>
        /// グリッド高さ
        /// </summary>
        private float           _cellHeight;

        /// <summary>
        /// 現在の行数
        /// </summary>
        private int             _currentRow;

        /// <summary>
        /// 配置ライン数
        /// </summary>
        private int             _rowSpan;

        /// <summary>
        /// パネルコンポーネント
        /// </summary>
        private UIPanel          _uipanel;
        /// <summary>
        /// Valid only after init has found the panel.
        /// </summary>
        public  Vector2          panelOffset { get { return _uipanel.clipOffset; } }

		/// <summary>
		/// パネルトランスフォーム (Rootをキープしたかった　それまで子を使用
		/// </summary>
		private Transform       _panelTransform;

        /// <summary>
        /// コンポーネント追加用フラグ
        /// </summary>
        private bool             _adjust;



        /// <summary>
        /// リンククリック判定用マウス位置
        /// </summary>
        private Vector3          _vecBefore;

        /// <summary>
        /// リンククリック判定　経過時間
        /// </summary>
        private float            _delta;

        /// <summary>
        /// クリック判定処理の多重起動防止用
        /// </summary>
        private IEnumerator      _ratorLongPress;

        /// <summary>
        /// 長押し後のクリックを一度止めるフラグ
        /// </summary>
        private bool             _pressFunctionRun = false;

        /// <summary>
        /// 画面を押下した際のオブジェクト
        /// </summary>
        private GameObject       _pressObject;

        /// <summary>
        /// スプリングパネルコンポーネント
        /// </summary>
        private SpringPanel      _springPanel;



        //--------------------------------------------------
        //	Method
        //--------------------------------------------------

		/// <summary>
		/// 初期化
		/// </summary>
        public void initialize()
        {
            // Must run before create, which fills _moveList.
            _moveList   = new List<GameObject>();
            _vecStart   = new Vector2();
            _vecEnd     = new Vector2();
        }
        /// <summary>
        /// Selects which parts entry create instantiates and which collider rectangles the hit
        /// tests use.
        /// </summary>
        public byte usePartsKey { get; set; }
        
        /// <summary>
        /// 各要素を算出　Create時に呼び出す
        /// </summary>
        public void init() {

            // Must run after ctrlPath and max are set, and again whenever max changes, since the
            // bottom edge of the hit area depends on max.
            var gridctl = ctrlPath.GetComponent<UIGrid>();
            Destroy(ctrlPath.GetComponent<PrideRia.UIGridAssist>());


			var _panel = ctrlPath.transform.parent.gameObject.GetComponent<UIPanel>();
            _springPanel = Scenes.Common.Util.getComponentToObject<SpringPanel>(_panel.gameObject);
            _uipanel = _panel;
			_panelTransform = _panel.gameObject.transform;

            // Done once: without the flag a second init would shift the collider centre by the
            // clip region again.
            if(!_adjust) {
                var colli = gameObject.GetComponent<BoxCollider>();
                colli.size = new Vector3(_panel.width,_panel.height,0f);
                colli.center = new Vector3(colli.center.x + _panel.baseClipRegion.x,colli.center.y + _panel.baseClipRegion.y,0f);
                _adjust = true;
            }

			// Example: a panel height of 450 with cells of 100 gives 5 visible rows and a _rowSpan
			// of 7.
			_dispRow     = Scenes.Common.Util.manualCeil(_panel.height / gridctl.cellHeight);
            _cellHeight  = gridctl.cellHeight;
            _rowSpan     = _dispRow + _kDispRowPlus;
            _currentRow  = 0;

            // The hit area is in ctrlPath's local space, from the top-left corner of the first
            // cell to the bottom-right corner of row max; with cells of 200 by 100 the start is
            // (-100, 50).
            _vecStart.x   = (gridctl.cellWidth / 2f) * -1;
            _vecStart.y   =  gridctl.cellHeight / 2f;

            _vecEnd.x     = _vecStart.x * -1;
            // With a cell height of 100 and max 10 this is -(1000 - 50) = -950, the bottom of the
            // tenth row.
            _vecEnd.y     = (_cellHeight * max - _vecStart.y) * -1;
        }

        private void Update() {

            // The long-press coroutine is stepped by hand once per frame and dropped when it
            // finishes.
            if(_ratorLongPress != null && !_ratorLongPress.MoveNext()) _ratorLongPress = null;

            if(!enableUpdate) return;


            // The panel moves up as the content scrolls down, so its y divided by the cell height
            // gives the first visible row; y 250 with cells of 100 gives row 2, and negative
            // overscroll at the top clamps to 0.
            var _posy = _panelTransform.localPosition.y;
            var _line = Scenes.Common.Util.manualFloor(_posy / _cellHeight);
            if(_line < 0) _line = 0;

            if(_line == _currentRow) return;

            var _diff = _line - _currentRow;
            var _set = 0;

            GameObject _obj = null;

            // Scrolling down: each row that left the top sends its part from slot _set to slot
            // _set + _rowSpan. With _rowSpan 7, going from row 0 to row 2 moves slot 1 to slot 8
            // (data 0 leaves, data 7 arrives) and slot 2 to slot 9 (1 leaves, 8 arrives).
            if(_diff > 0) {
                for(int i = 0;i < _diff;++i) {

                    _set = _currentRow + i + 1;
                
                    // Stops at the end of the data, since create deactivates slots past max.
                    if(_set > max || !ctrlPath.transform.GetChild(_rowSpan + _set).gameObject.activeInHierarchy) {
                        break;
                    }

                    _obj = Scenes.Common.Util.getChild(ctrlPath.transform.GetChild(_set).gameObject,_partsName);
                    _obj.transform.parent = ctrlPath.transform.GetChild(_rowSpan + _set).transform;
                    Scenes.Common.Util.getChild(ctrlPath.transform.GetChild(_rowSpan + _set).gameObject,_partsName).transform.localPosition = Vector3.zero;

                    _obj.transform.localPosition = Vector3.zero;

                    if(callRemove != null) callRemove(_set - 1);
                    callCreate(_obj,_set - 1 + _rowSpan);
                }
            } else if(_diff < 0) {
                // Scrolling up reverses the move: going from row 2 to row 0 with _rowSpan 7
                // returns slot 8 to slot 1 (data 7 leaves, 0 arrives), then slot 9 to slot 2.
                for(int i = 0,iMax = _diff * -1;i < iMax;++i) {
                    _set = _currentRow + _diff + i + 1;
                    
                    // Stops if the source slot lies past the active slots.
                    if(!ctrlPath.transform.GetChild(_rowSpan + _set).gameObject.activeInHierarchy) {
                        break;
                    }

                    _obj = Scenes.Common.Util.getChild(ctrlPath.transform.GetChild(_rowSpan + _set).gameObject , _partsName);
                    _obj.transform.parent = ctrlPath.transform.GetChild(_set).transform;
                    Scenes.Common.Util.getChild(ctrlPath.transform.GetChild(_set).gameObject,_partsName).transform.localPosition = Vector3.zero;

                    if(callRemove != null) callRemove(_rowSpan + _set - 1);
                    callCreate(_obj,_set - 1);
                }
            }


            // Set even when a loop stopped early, so the next frame measures from the new row.
            _currentRow = _line;
        }

        /// <summary>
        /// 生成処理
        /// </summary>
        /// <param name="enabled_">生成直後にupdateを起動するか</param>
        /// <param name="reset">生成時にグリッドとストローリングパネルの位置をリセット処理を行うか</param>
        public void create(bool enabled_ = true,bool reset = true) {
            var parent = ctrlPath;
            var dmm = ctrlPath.transform.GetChild(0).gameObject;
            string name  = dmm.name;

            // Number of parts built, the same as the _rowSpan computed by init.
            int dispRow = _dispRow + _kDispRowPlus;

            // The first call builds the parts; later calls, until destruct, only move the existing
            // parts back to the top slots and refill them.
            if(!_isEnableCreate) {
                
                _moveList.Clear();
                
                // At least dispRow slots are visited so every part gets built even when max is
                // smaller; ctrlPath needs that many slots after child 0.
                int max_ = max >= dispRow ? max : dispRow;
                for(int i = 0;i < max_;++i) {
                    var m  = ctrlPath.transform.GetChild(i + 1).transform.gameObject;
                    if(isLinkeClick) m.GetComponent<BoxCollider>().enabled = false;

                    // Only the first dispRow slots get a part; parts for rows past max are built
                    // inactive and are not filled.
                    if(i < dispRow) {

                        var prefab = parts[usePartsKey];
                        var ch    = NGUITools.AddChild(m,prefab as GameObject);
                        ch.name   = prefab.name;
                        ch.SetActive( i < max);
                        // The first prefab name becomes the name used to find a part inside a
                        // slot; destruct clears it.
                        if(string.IsNullOrEmpty(_partsName))_partsName = prefab.name;
                        if(i < max) callCreate(ch,i);

                        _moveList.Add(ch);
                    }

                    // The first and last visited slots each get an empty UITexture child; AddChild
                    // clones the temporary object, which is then destroyed.
                    if(i + 1 >= max_ || i == 0) {
                        var dm = new GameObject();
                        var chd = NGUITools.AddChild(m,dm);
                        Scenes.Common.Util.getComponentToObject<UITexture>(chd);
                        DestroyImmediate(dm);
                        if(i != 0) _lastDummy = chd;
                    }
                }
            } else {
                // Parts at index max or above are not refilled.
                for(int i = 0,iMax = _moveList.Count;i < iMax;++i) {
                    if(i >= max) continue;
                    ObjectReset(i);
                }
                _lastDummy.transform.parent = ctrlPath.transform.GetChild(max).transform;
                _lastDummy.transform.localPosition = Vector3.zero;
            }

            {

                GameObject child;
                // Slots 1 to max stay active and the rest are hidden; Update treats an inactive
                // slot as the end of the list.
                for(int i = 1,iMax = ctrlPath.transform.childCount;i < iMax;++i) {
                    child = ctrlPath.transform.GetChild(i).gameObject;
                    child.SetActive( i <= max );
                }
            }


            _isEnableCreate = true;
            dmm.SetActive(false);

            // Re-enabling the UIGrid lets it lay out the active slots again.
            gridReset();

            if(reset) positionReset();
            _currentRow = 0;

            enableUpdate = enabled_;
        }

        /// <summary>
        /// グリッドを使用可能な状態へ
        /// </summary>
        public void gridReset() {
            ctrlPath.GetComponent<UIGrid>().enabled = true;
        }

        /// <summary>
        /// パネルの位置をリセット
        /// </summary>
        public void positionReset() {
            // Zeroes the clip offset and the panel position together, returning the view to the
            // top, and stops any SpringPanel motion.
            _panelTransform.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3();
            _panelTransform.gameObject.transform.localPosition = new Vector3();
            if(_springPanel.enabled) _springPanel.enabled = false;
        }

        /// <summary>
        /// 子オブジェクトを破棄処理
        /// </summary>
        public void destruct(bool reset = true) {
            // Index 0 is removed each time because DestroyImmediate takes the child out at once
            // and moves the next one to index 0; ctrlPath's own child 0 is left.
            for(int i = 1,iMax = ctrlPath.transform.childCount;i < iMax;++i) {
                for(int entry = 0,entryMax = ctrlPath.transform.GetChild(i).transform.childCount;entry < entryMax;++entry) {
                    DestroyImmediate(ctrlPath.transform.GetChild(i).transform.GetChild(0).gameObject);
                }
            }
            // Clearing these makes the next create build fresh parts and read the part name again.
            _isEnableCreate = false;
            _partsName = null;
        }


        /// <summary>
        /// リンククリック
        /// </summary>
        private void OnClick() {
            // クリック処理とロングプレス処理は別にしておかないと実行できない
            if(_pressFunctionRun) {
                // The click that ends a fired long press is swallowed once.
                _pressFunctionRun = false;
                return;
            }

            // Part buttons come first: the first onClick entry of the hit object's
            // MenuButtonClickEventDelegate runs.
            var obj = GetPointColliderObject();

            var _flg = false;
            if(obj != null) {
                var script = obj.GetComponent<MenuButtonClickEventDelegate>();
                if(script != null && script.onClick.Count > 0) {
                    script.onClick[0].Execute();
                    _flg = true;
                }
            }            

            if(isLinkeClick && !_flg) {
                var script = GetLineClickObject();
                if(script != null && script.onClick.Count > 0) {
                    script.onClick[0].Execute();
                }
            }
        }

        private void OnPress(bool press_) {
            if(press_) {
                // The hit object gets OnPress(true) and is kept, so the release reaches the same
                // object even if the pointer moved; the long-press timer starts only when that
                // object has onLongPress entries.
                var obj = GetPointColliderObject();

                if(obj != null) {
                    obj.SendMessage("OnPress",true,SendMessageOptions.DontRequireReceiver);

                    _pressObject = obj;

                    var script = obj.GetComponent<MenuButtonClickEventDelegate>();
                    if(script != null && script.onLongPress.Count > 0)_ratorLongPress = LongPressAct();
                }

            } else if(_pressObject != null) {
                // Release also cancels any running long-press timer.
                _pressObject.SendMessage("OnPress",false,SendMessageOptions.DontRequireReceiver);
                _pressObject = null;
                _ratorLongPress = null;
            }
        }

        public void scrollBarpress() {
            // Acts only when the list is empty, passing a press to the panel's UIScrollView.
            if(max < 1) {
                ctrlPath.transform.parent.gameObject.GetComponent<UIScrollView>().Press(true);
            }
        }



        /// <summary>
        /// オブジェクトの再計算
        /// </summary>
        /// <param name="idx_">何行目か</param>
        private void ObjectReset(int idx_)
        {
            // Puts part idx_ back in slot idx_ + 1, where row idx_ lives, shows it and refills it
            // with data idx_.
            _moveList[idx_].transform.parent = ctrlPath.transform.GetChild(idx_ + 1).transform;
            _moveList[idx_].transform.localPosition = Vector3.zero;
            _moveList[idx_].gameObject.SetActive(true);
            callCreate(_moveList[idx_], idx_);
        }


        /// <summary>
        /// 画面上の押下判定
        /// </summary>
        /// <returns></returns>
        private GameObject GetPointColliderObject() {
            GameObject _ret = null;

            // Touch 0 is used when present, else the mouse. The position is also kept in
            // _vecBefore for the long-press check, then taken into ctrlPath's local space through
            // Camera.main.
            Vector3 inputPos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,0) : Input.mousePosition;
            _vecBefore = inputPos;
            var vec = ctrlPath.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(inputPos));

            if(_vecStart.x <= vec.x  && vec.x <= _vecEnd.x && _vecStart.y >= vec.y && vec.y >= _vecEnd.y) {

                // The offset from the top edge grows as y falls, so its floor gives a zero-based
                // row. Example: cell 100 with y = -120 gives floor(1.7) = 1, so row 1.
                var _line = Scenes.Common.Util.manualFloor((_vecStart.y - vec.y) / _cellHeight);

                // Returns null when the row has no slot among ctrlPath's children.
                var max_ = ctrlPath.transform.childCount - 1;
                if(max_ < _line + 1)  return null;
                var obj  = Scenes.Common.Util.getChild(ctrlPath.transform.GetChild(_line + 1).gameObject,_partsName);
                // Adding this to the pointer y brings it back into row 0's coordinates, where the
                // collider rectangles were measured; row 2 with cells of 100 turns y -230 into
                // -30.
                var localDiffY = _cellHeight * _line;

                var list = _colliderList[usePartsKey];
                foreach(var col in list) {
                    // The first recorded collider whose rectangle holds the point is taken, in
                    // dictionary order.
                    if(col.Value.start.x <= vec.x)
                    if(col.Value.end.x >= vec.x)
                    if(col.Value.start.y >= vec.y + localDiffY)
                    if(col.Value.end.y <= vec.y + localDiffY) {

                        var ch = GetObjectReflection(obj,col.Key);
                        // Inactive matches, and ones whose x lies past the right edge of the hit
                        // area, are passed over in favour of later rectangles.
                        if(!(ch.activeInHierarchy && ch.transform.localPosition.x <= _vecEnd.x)) continue;
                        _ret = ch;
                        break;
                      }
                }
            }



            return _ret;
        }

        /// <summary>
        /// リンククリック判定
        /// </summary>
        /// <returns></returns>
        private MenuButtonClickEventDelegate GetLineClickObject() {
            // Uses the same bounds and row maths as GetPointColliderObject but returns the row
            // slot's own MenuButtonClickEventDelegate, or null.
            MenuButtonClickEventDelegate obj = null;

            Vector3 inputPos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,0) : Input.mousePosition;
            _vecBefore = inputPos;
            var vec = ctrlPath.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(inputPos));

            if(_vecStart.x <= vec.x  && vec.x <= _vecEnd.x && _vecStart.y >= vec.y && vec.y >= _vecEnd.y) {

                var _line = Scenes.Common.Util.manualFloor((_vecStart.y - vec.y) / _cellHeight);

                obj = ctrlPath.transform.GetChild(_line + 1).gameObject.GetComponent<MenuButtonClickEventDelegate>();
            }

            return obj;
        }



        /// <summary>
        /// 長押し労力記録フラグ
        /// </summary>
        /// <returns></returns>
        private IEnumerator LongPressAct() {
            // Stepped once per frame by Update, so the wait adds up frame times until one second
            // has passed.
            _delta = 0;
            while(_delta < _kLongPressTime) {
                _delta += Time.deltaTime;

                yield return 0;
            }

            Vector3 inputPos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,0) : Input.mousePosition;
            Vector3 vec3     = inputPos;

            // Fires only if the pointer is still within 10 pixels of the press position on both
            // axes; otherwise the coroutine ends without acting.
            if( vec3.x <= _vecBefore.x + _kDiffPosiotn &&
                vec3.x >= _vecBefore.x - _kDiffPosiotn &&
                vec3.y <= _vecBefore.y + _kDiffPosiotn &&
                vec3.y >= _vecBefore.y - _kDiffPosiotn) {


                if(_pressObject != null) {
                    // OnPress starts this coroutine only for an object with onLongPress entries,
                    // so the first one runs; the flag makes OnClick ignore the click that follows.
                    _pressObject.GetComponent<MenuButtonClickEventDelegate>().onLongPress[0].Execute();
                    _pressFunctionRun = true;
                }

            } else yield break;


            yield return 0;
        }


        /// <summary>
        /// オブジェクトの検索
        /// </summary>
        /// <param name="parent_">開始オブジェクト</param>
        /// <param name="key_">オブジェクト名</param>
        /// <returns>発見したオブジェクト</returns>
        private GameObject GetObjectReflection(GameObject parent_ , string key_) {
            // Looks for a direct child named key_ first, then searches each child's subtree
            // depth-first in order; returns null when nothing matches.
            var ret = Scenes.Common.Util.getChild(parent_,key_);

            if(ret == null) {
                for(int i = 0,max = parent_.transform.childCount;i < max;++i) {
                    ret = GetObjectReflection(parent_.transform.GetChild(i).gameObject,key_);

                    if(ret != null) break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Rectangle of a collider in its parent's local space, with y up: start is the top-left
        /// corner and end the bottom-right. Size (40, 20) at (50, 0) with scale 1 gives start (30,
        /// 10) and end (70, -10).
        /// </summary>
        private class ObjectVector 
        {
            public Vector2 start { get; private set; }
            public Vector2 end   { get; private set; }

            public ObjectVector(BoxCollider collider_) {
                var localPosition = collider_.transform.gameObject.transform.localPosition;
                var localScale    = collider_.transform.gameObject.transform.localScale;

                float diff_x,diff_y;

                diff_x = (collider_.size.x / 2f) * localScale.x;
                diff_y = (collider_.size.y / 2f) * localScale.y;

                start  = new Vector2(localPosition.x - diff_x , localPosition.y + diff_y);
                end    = new Vector2(localPosition.x + diff_x , localPosition.y - diff_y);
            }
        }

    }
}
