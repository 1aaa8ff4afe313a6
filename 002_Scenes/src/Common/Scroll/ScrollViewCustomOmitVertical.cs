/*
 * Builds a vertical NGUI list of max rows by cloning the first child of ctrlPath and fills each
 * row with a parts prefab chosen per row by key. All hit-testing goes through the one BoxCollider
 * on this object, not through per-row colliders. The parts setter must run before create, because
 * it records each prefab's collider rectangles by name. init must run before create and before any
 * touch, because it sets the row height, the grid's content bounds and _ctrlLink. On press or
 * click the pointer is mapped into grid space, turned into a row, and matched against the recorded
 * rectangles of that row's parts type, whose MenuButtonClickEventDelegate handlers then run; long
 * presses and line presses are iterators stepped once per frame by Update.
 */
using Scenes.Common;
using Scenes.Menu;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Scroll
{
    using Util = Scenes.Common.Util;
    public class ScrollViewCustomOmitVertical : MonoBehaviour
    {
        // 表示タイプキー
        public static byte kDefaultPartsKey = 1;
        /// <summary>
        /// Seconds of accumulated frame time a press must last before LongPressAct fires the
        /// long-press handler.
        /// </summary>
        private const float _kLongPressTime = 1f;
        /// <summary>
        /// Screen-pixel tolerance per axis: a long press is dropped if the pointer has moved more
        /// than this from where the press was sampled.
        /// </summary>
        private const float _kDiffPosiotn = 10f;


        //個数限界
        public int max { get; set; }
        public GameObject ctrlPath{ get; set; }
        public GameObject panelPath{ get; set; }
        public bool lineClickAction{ get; set; }
        public bool createInitReset{ get; set; }
        /// <summary>
        /// Lazily fetches the BoxCollider that receives all input for the list, so disabling it
        /// stops every press and click on it.
        /// </summary>
        public bool enableScroll{ set{ if(_collider == null) _collider = gameObject.GetComponent<BoxCollider>(); _collider.enabled = value;} }
        public Vector3 position
        {
            get{ return panelPath.transform.localPosition; }
            set 
            {
                this.panelPath.transform.localPosition = value;
                // The clip offset gets the negated y, the same pairing displayRow writes, so the
                // clip area stays in place while the panel moves; x is copied unchanged.
                value.y *= -1f;
                this.panelPath.GetComponent<UIPanel>().clipOffset = value;
            }
        }
        public bool isMultiPartsSort{ get; set; }
        public Dictionary<byte, GameObject> parts
        {
            get{ return _parts; }
            set
            {
                _parts = value;

                // Rebuilds the rectangle table from scratch: one inner dictionary per parts key,
                // keyed by collider object name, so collider names must be unique within one
                // prefab or Dictionary.Add throws.
                _colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
                foreach( KeyValuePair<byte, GameObject> tmp in value ) {
                    tmp.Value.SetActive(true);
                    _colliderList.Add( tmp.Key, new Dictionary<string, ObjectVector>() );
                    BoxCollider[] con = tmp.Value.GetComponentsInChildren<BoxCollider>(true);
                    for( int i = 0, max = con.Length; i < max; i++ ) {
                        _colliderList[tmp.Key].Add( con [i].name, new ObjectVector( con [i] ) );
                        var viewGo = con[i].gameObject.GetComponent<UIWidget>();
                        // The widget on each collider object is disabled, in the prefab and so in
                        // every copy instantiated from it afterwards.
                        if(viewGo != null) viewGo.enabled = false;
                    }
                    // Prefabs are left inactive; create activates each instantiated copy itself.
                    tmp.Value.SetActive(false);
                }
            }
        }
       

        /// <summary>
        /// Axis-aligned rectangle of one collider in its parent's local space, start being the
        /// top-left corner and end the bottom-right, built from localPosition and half the collider
        /// size times localScale; the collider's center is not used. Example: size (100, 40), scale
        /// 1, position (20, -10) gives start (-30, 10) and end (70, -30).
        /// </summary>
        private class ObjectVector
        {
            public ObjectVector( BoxCollider collider_ )
            {
                Vector3 _objectPos = collider_.transform.gameObject.transform.localPosition;
                Vector3 _objectScale = collider_.transform.gameObject.transform.localScale;
                var xs = collider_.size.x / 2f * _objectScale.x;
                var ys = collider_.size.y / 2f * _objectScale.y;
                start = new Vector2( _objectPos.x - xs, _objectPos.y + ys );
                end = new Vector2( _objectPos.x + xs, _objectPos.y - ys );
            }

            public Vector2 start { get; private set;}

            public Vector2 end { get; private set;}
        }

        //表示パーツ用
        class ScrollViewCustomOmitVerticalPartsClass
        {
            /// <summary>
            /// Holds every instantiated variant of one row keyed by parts key; only the visible one
            /// exists unless isMultiPartsSort was set when the row was created.
            /// </summary>
            public ScrollViewCustomOmitVerticalPartsClass( byte index_, GameObject obj_ )
            {
                parts = new Dictionary<byte, GameObject>();
                parts.Add( index_, obj_ );
            }
            public Dictionary<byte, GameObject> parts{ get; set; }
        }

        private float _baseWidth;
        private float _baseHeight;
        private Vector2 _vecStart = new Vector2( 0f,  0f );
        private Vector2 _vecEnd = new Vector2( 0f, 0f );
        private GameObject _ctrlLink;
        private GameObject _pressObject;
        private BoxCollider _collider;
        private Dictionary<byte, GameObject> _parts;
        private Dictionary<byte, Dictionary<string, ObjectVector>> _colliderList;
        private bool _adjust;
        private float _delta;
        /// <summary>
        /// _ratorLongPress and _ratorLinePress are advanced one step per frame by Update and
        /// dropped when finished; setting one to null cancels it.
        /// </summary>
        private System.Collections.IEnumerator _ratorLongPress;
        private Vector3 _vecBefore;
        private bool _reset;
        private Vector3 _resetVec;
        private float _panelMaxPositionY;
        /// <summary>
        /// Parts key of each row, index-aligned with the row clones and _partsObjectList;
        /// GetPointColliderObject uses it to pick which rectangle table and which variant to
        /// hit-test.
        /// </summary>
        private List<byte> _objectPartsNumList;

        private System.Collections.Generic.IEnumerator<bool> _ratorLinePress;
        private bool _isLinePress; // ラインクリック中かどうか

        /// <summary>
        /// Entry i belongs to the row clone at child index i + 1 of ctrlPath, since child 0 is the
        /// template.
        /// </summary>
        List<ScrollViewCustomOmitVerticalPartsClass> _partsObjectList;

        /// <summary>
        /// createInitReset starts true so the first init resets the panel position.
        /// </summary>
        void Awake()
        {
        	_vecStart = new Vector2( 0f, 0f );
            _vecEnd = new Vector2( 0f, 0f );
            _adjust = false;
            lineClickAction = false;
            createInitReset = true;

            _objectPartsNumList = new List<byte>();

            isMultiPartsSort = false;
            _partsObjectList = new List<ScrollViewCustomOmitVerticalPartsClass>();
        }

        public void init()
        {
            UIGrid _tmpCtrlGrid = ctrlPath.GetComponent<UIGrid>();
            // Removes the grid's UIGridAssist component, leaving UIGrid alone to lay out the rows.
            MonoBehaviour.Destroy( ctrlPath.GetComponent<PrideRia.UIGridAssist>() );

            UIPanel _tmpPanelGrid = panelPath.GetComponent<UIPanel>();

            _baseWidth = _tmpPanelGrid.width;
            // _baseHeight is the row pitch used both for the bounds below and for turning a touch
            // into a row index.
            _baseHeight = _tmpCtrlGrid.cellHeight;

            //Colliderの init は一度のみ(gameObjectが被っているので取消しできない為)
            if( !_adjust ) {
                // The collider is resized to the panel and its center shifted by the clip region
                // only on the first init, because the shift adds to the current center and would
                // accumulate on repeated calls.
                BoxCollider _tmpCollider = gameObject.GetComponent<BoxCollider>();
                _tmpCollider.size = new Vector3(_tmpPanelGrid.width, _tmpPanelGrid.height, 0f);
                _tmpCollider.center = new Vector3( _tmpCollider.center.x + _tmpPanelGrid.baseClipRegion.x, _tmpCollider.center.y + _tmpPanelGrid.baseClipRegion.y, 0f);
                _adjust = true;
            }

            _tmpCtrlGrid.enabled = true;

            // Furthest the panel may scroll down: total content height minus visible height.
            // Example: cellHeight 100, max 10, panel height 400 gives 600.
            _panelMaxPositionY = _tmpCtrlGrid.cellHeight * max - _tmpPanelGrid.height;

            // Content bounds in grid space, with row 0 centred on y 0 and later rows going
            // downward. Example: width 600, cellHeight 100, max 10 gives _vecStart (-300, 50) and
            // _vecEnd (300, -950).
            _vecStart.x = _baseWidth / 2f * -1f;
            _vecStart.y = _baseHeight / 2f;

            _vecEnd.x = _vecStart.x * -1f;
            _vecEnd.y = (_baseHeight * max - _vecStart.y) * -1f;

            _ctrlLink = _tmpCtrlGrid.gameObject;

            // Setting createInitReset false before init skips this reset for that one call, since
            // init sets it back to true right after.
            if( createInitReset ) {
                positionReset();
            }
            createInitReset = true;

            _ratorLinePress = null;
        }

        //リストを作る
        public void create(Action<GameObject, int> act_, Func<int, byte> before_ = null)
        {
            // Refilled below in row order, so after create it matches the current rows.
            _objectPartsNumList.Clear();

            // Normal path rebuilds all rows; reset() sets _reset to reuse the existing rows
            // instead.
            if( !_reset ) {
                destruct(false);

                GameObject _obj = ctrlPath;
                // Child 0 of ctrlPath is the row template; destruct keeps it and every clone is
                // made from it.
                GameObject _partsOrigin = ctrlPath.transform.GetChild( 0 ).gameObject;
                string _linkName = _partsOrigin.name;

                for( int i = 0; i < max; i++ ) {
                    GameObject _obj2 = NGUITools.AddChild(_obj, _partsOrigin);
                    _obj2.name = _linkName;
                    // Row clones must not take input themselves; with lineClickAction the collider
                    // is kept but disabled so ratorLinePress can enable it during a line press.
                    if( lineClickAction == false ) {
                        GameObject.Destroy( _obj2.GetComponent<BoxCollider>() );
                    } else {
                        _obj2.GetComponent<BoxCollider>().enabled = false;
                    }
                    GameObject.Destroy( _obj2.GetComponent<UIDragScrollView>() );
                    _obj2.SetActive( true );

                    // パーツの表示データタイプを決める
                    byte _key = kDefaultPartsKey;
                    // before_ maps a row index to a parts key; the key must exist in parts or the
                    // lookup below throws KeyNotFoundException.
                    if( before_ != null ) {
                        _key = before_(i);
                    }
                    _objectPartsNumList.Add( _key );

                    //パーツを作る
                    GameObject _partsVisibility = parts[_key];
                    GameObject _objPartsChild = NGUITools.AddChild( _obj2, _partsVisibility );
                    _objPartsChild.name = _partsVisibility.name;
                    _objPartsChild.SetActive(true);

                    // パーツごとに何かしらの処理
                    act_(_objPartsChild, i);
                    ScrollViewCustomOmitVerticalPartsClass _tmpPartsClass = new ScrollViewCustomOmitVerticalPartsClass( _key, _objPartsChild );
                    _partsObjectList.Add( _tmpPartsClass );

                    // With isMultiPartsSort every other parts type is also instantiated inside the
                    // row, hidden, so a later reset can switch the row to any key without
                    // instantiating.
                    if( isMultiPartsSort ) {
                        //見えないものを全て生成
                        foreach( KeyValuePair<byte, GameObject> tmp in parts ) {
                            if( tmp.Key == _key ) {
                                // 生成済みのパーツは作らない
                                continue;
                            }
                            GameObject _objPartsChildHide = NGUITools.AddChild( _obj2, tmp.Value );
                            _objPartsChildHide.name = tmp.Value.name;
                            _objPartsChildHide.SetActive( false );
                            _tmpPartsClass.parts.Add( tmp.Key, _objPartsChildHide );
                        }
                    }
                }

                // The template is deactivated after cloning so only the clones are shown.
                _partsOrigin.SetActive(false);
            } else {
                // すでにリストがある場合
                for( int i = 0; i < _partsObjectList.Count; i++ ) {
                    // Reuse path: only keys created for a row are available, so switching a row to
                    // another key needs the row to have been built with isMultiPartsSort, else the
                    // lookup throws.
                    ScrollViewCustomOmitVerticalPartsClass _tmpPartsClass = _partsObjectList[i];

                    // 全て見えないようにする
                    foreach( var tmp in _tmpPartsClass.parts.Values ) {
                        tmp.SetActive( false );
                    }

                    // パーツの表示データタイプを決める
                    byte _key = kDefaultPartsKey;
                    if( before_ != null ) {
                        _key = before_(i);
                    }
                    GameObject _setObject = _tmpPartsClass.parts[_key];

                    // パーツごとに何かしらの処理
                    act_(_setObject, i);
                    _setObject.SetActive( true );

                    _objectPartsNumList.Add( _key );
                }
            }

            gridReset();

            if( createInitReset ) {
                positionReset();
            }
            act_ = null;
        }

        /// <summary>
        /// Steps each pending iterator once per frame and drops it when it finishes.
        /// </summary>
        void Update()
        {
            if( _ratorLongPress != null ) {
                if( _ratorLongPress.MoveNext() == false ) {
                    _ratorLongPress = null;
                }
            }

            // ラインクリック用
            if( _ratorLinePress != null ) {
                if( _ratorLinePress.MoveNext() == false ) {
                    _ratorLinePress = null;
                }
            }
        }

        void OnPress(bool pressed_)
        {
            // A new press cancels any pending long press and samples the pointer to find the
            // touched part.
            if( pressed_ ) {
                _ratorLongPress = null;
                GameObject _obj = GetPointColliderObject();
                if( _obj != null ) {
                    _pressObject = _obj;
                    MenuButtonClickEventDelegate _evc = _obj.GetComponent<MenuButtonClickEventDelegate>();

                    // Long-press timing starts only when the hit object has at least one
                    // long-press handler.
                    if( _evc != null && _evc.onLongPress.Count > 0 ) {
                        _ratorLongPress = LongPressAct();
                    }
                }
            }

            // OnPress is forwarded to the hit object so its own press handling reacts; the same
            // object receives the release and is then forgotten.
            if( _pressObject != null ) {
                // 押した感じの表現
                _pressObject.SendMessage( "OnPress", pressed_, SendMessageOptions.DontRequireReceiver );

                if( pressed_ == false ) {
                    _pressObject = null;
                }
            } else if( lineClickAction ) { //ライン部分を押された時に起動するアクション指定
                // When no part was hit and line clicks are on, a press starts ratorLinePress, and
                // _isLinePress follows press and release so that iterator knows when to stop.
                if( pressed_ ) {
                    _ratorLinePress = ratorLinePress();
                }
                _isLinePress = pressed_;
            }


        }

        /// <summary>
        /// Hit-tests again at click time and runs only the first onClick handler of the touched
        /// part; if nothing handled it and lineClickAction is on, the row's own delegate gets the
        /// click.
        /// </summary>
        void OnClick()
        {
            GameObject _obj = GetPointColliderObject();

            bool isDone = false;
            if( _obj != null ) {
                MenuButtonClickEventDelegate _evc = _obj.GetComponent<MenuButtonClickEventDelegate>();

                if( _evc != null && _evc.onClick.Count > 0 ) {
                    _evc.onClick[0].Execute();
                    isDone = true;
                }
            }

            // ライン部分押下可能が true で、対象になるObjectに対する処理が無いとき
            if( lineClickAction && !isDone ) {
                MenuButtonClickEventDelegate _evc = GetLineClickObject();
                if( _evc != null && _evc.onClick.Count > 0 ) {
                    _evc.onClick[0].Execute();
                }
            }
        }


        // 座標のリセット
        public void positionReset()
        {
            panelPath.GetComponent<UIPanel>().clipOffset = Vector3.zero;
            panelPath.transform.localPosition = Vector3.zero;
        }

        public void gridReset()
        {
            ctrlPath.GetComponent<UIGrid>().enabled = true;
        }

        public void destruct(bool reset = true)
        {
            // 内容を全て削除する
            _partsObjectList.Clear();

            // Always destroys child 1: DestroyImmediate removes it at once, so the next clone
            // moves into index 1. Example: 4 children run 3 passes and leave only the template at
            // index 0.
            for( int i = 1, max = ctrlPath.transform.childCount; i < max; i++ ) {
                MonoBehaviour.DestroyImmediate( ctrlPath.transform.GetChild(1).gameObject );
            }
            if( reset ) {
                positionReset();
            }
        }

        // 特定の列まで移動する
        public void displayRow( int row_ )
        {
            // Row numbers start at 1 here, and the offset is clamped to _panelMaxPositionY.
            // Example: cellHeight 100 and maximum 600, row 5 gives 400 while row 9 gives 800,
            // clamped to 600.
            float _posY = ( row_ - 1 ) * _baseHeight;
            if( _posY > _panelMaxPositionY ) {
                _posY = _panelMaxPositionY;
            }
            Vector3 _baseVec = new Vector3( 0f, _posY * -1f, 0f ); 
            panelPath.transform.localPosition = new Vector3( 0f, _posY, 0f );
            panelPath.GetComponent<UIPanel>().clipOffset = _baseVec;
        }

        // 再読み込み
        public void reset(Action<GameObject, int> act_, Func<int, byte> before_ = null)
        {
            // _reset is true only during this create call so it takes the reuse path.
            _reset = true;
            create(act_, before_);
            _reset = false;
        }

        //指定箇所にコライダーがあるかどうかを返す
        private GameObject GetPointColliderObject()
        {
            GameObject _ret = null;
            Vector3 _tmpVec;

            //PCとandroidとiphoneで座標の取得先が違うため、それぞれで条件処理
            if (Input.touchCount > 0) _tmpVec = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            else _tmpVec = Input.mousePosition;

            // The pointer position is kept in _vecBefore for LongPressAct's movement check;
            // GetLineClickObject writes it too.
            _vecBefore = _tmpVec;

            // The screen point goes through the main camera to world space, then into the grid's
            // local space where the row bounds and rectangles live.
            Vector3 _pointVec = _ctrlLink.transform.InverseTransformPoint( Camera.main.ScreenToWorldPoint( _tmpVec) );

            //範囲外かをチェック
            if( _vecStart.x <= _pointVec.x && _pointVec.x <= _vecEnd.x && 
                _vecStart.y >= _pointVec.y && _pointVec.y >= _vecEnd.y ) {
                //行数を計算
                int _row = Util.manualFloor( (_vecStart.y - _pointVec.y) / _baseHeight );
                // Row index is the distance below the top edge in row heights: with _vecStart.y
                // 50, baseHeight 100 and a point at y -130 the ratio is 1.8, inside the second
                // row. Rows beyond the existing clones, counted without the template, return null.
                int _rowWholeNum = _ctrlLink.transform.childCount - 1;
                if( _rowWholeNum < ( _row + 1 ) ) {
                    return null;
                }
            	GameObject _rowPartsObj = _partsObjectList[_row].parts[ _objectPartsNumList[_row] ];

                //columnを計算（横一列しかない為、Xの中心からの距離を算定しておしまい）
                float _rowPx = _baseHeight * _row;

                // The point's y is raised by _rowPx into the row's own frame, where the prefab
                // rectangles were recorded; x is compared as is. Example: row 1 and y -130 become
                // -30.
                Dictionary<string, ObjectVector> _colliders = _colliderList[ _objectPartsNumList[_row] ];
                foreach( var tmp in _colliders ) {
                    if( tmp.Value.start.x <= _pointVec.x && tmp.Value.end.x >= _pointVec.x &&
                        tmp.Value.start.y >= _pointVec.y + _rowPx && tmp.Value.end.y <= _pointVec.y + _rowPx ) {

                        // Rectangles are keyed by object name, so the live object is found by
                        // searching the row's visible variant for that name.
                        GameObject _obj = GetObjectReflection(_rowPartsObj, tmp.Key);

                        // タッチした先にあるオブジェクトが、アクティブでない もしくは 画面外に出ている場合
                        if( !_obj.activeInHierarchy || _obj.transform.localPosition.x > _vecEnd.x ) {
                            continue;
                        }
                        // The first active match inside the right edge wins; hidden objects or
                        // ones placed past _vecEnd.x are passed over so another rectangle can
                        // still match.
                        _ret = _obj;

                        break;
                    }
                }
            }
            return _ret;
        }

        //指定箇所にコライダーがあるかどうかを返す
        //ラインＯＢＪＥＣＴ
        private MenuButtonClickEventDelegate GetLineClickObject()
        {
            MenuButtonClickEventDelegate _ret = null;
            Vector3 _tmpVec;
            
            //PCとandroidとiphoneで座標の取得先が違うため、それぞれで条件処理
            if (Input.touchCount > 0) _tmpVec = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            else _tmpVec = Input.mousePosition;
            
            _vecBefore = _tmpVec;
            
            Vector3 _pointVec = _ctrlLink.transform.InverseTransformPoint( Camera.main.ScreenToWorldPoint( _tmpVec) );
            
            //範囲外かをチェック
            if( _vecStart.x <= _pointVec.x && _pointVec.x <= _vecEnd.x && 
               _vecStart.y >= _pointVec.y && _pointVec.y >= _vecEnd.y ) {
                //行数を計算
                int _row = Util.manualFloor( (_vecStart.y - _pointVec.y) / _baseHeight );
                // Child row + 1 skips the template at index 0.
                _ret = _ctrlLink.transform.GetChild( _row + 1 ).gameObject.GetComponent<MenuButtonClickEventDelegate>();
            }
            return _ret;
        }

        /// <summary>
        /// Counts frame time up to one second, then fires the first long-press handler of the
        /// pressed object only if the pointer stayed within the pixel tolerance on each axis and
        /// the press is still held, since release clears _pressObject.
        /// </summary>
        private System.Collections.IEnumerator LongPressAct()
        {
            _delta = 0f;

            while( _delta < _kLongPressTime ) {
                _delta += Time.deltaTime;
                yield return 0;
            }

            Vector3 _tmpVec;

            //PCとandroidとiphoneで条件処理
            if (Input.touchCount > 0) {
                _tmpVec = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            } else _tmpVec = Input.mousePosition;

            if( ((_tmpVec.x <= _vecBefore.x + _kDiffPosiotn) && 
                 (_tmpVec.x >= _vecBefore.x - _kDiffPosiotn) && 
                 (_tmpVec.y <= _vecBefore.y + _kDiffPosiotn) && 
                 (_tmpVec.y >= _vecBefore.y - _kDiffPosiotn)) == false ) {
                yield break;
            }

            if( _pressObject != null ) {
                _pressObject.GetComponent<MenuButtonClickEventDelegate>().onLongPress[0].Execute();
            }
            yield return 0;
        }
        
        //リフレクション
        private GameObject GetObjectReflection( GameObject parent_, string key_ ) {
            // Depth-first search: Util.getChild on the parent first, then each child subtree in
            // order; returns the first object found or null.
            GameObject _tmp = Util.getChild(parent_, key_);
            if( _tmp == null ) {
                for( int i = 0, max = parent_.transform.childCount; i < max; i++ ) {
                    _tmp = GetObjectReflection( parent_.transform.GetChild(i).gameObject, key_ );
                    if( _tmp != null ) {
                        break;
                    }
                }
            }
            return _tmp;
        }

        /// <summary>
        /// ラインクリック時に turn をtrueに、falseが返ってくるまで色々ハンドリングするイテレータ
        /// </summary>
        /// <returns>不明時はbreak、falseを返してきた場合は処理を終了する</returns>
        private System.Collections.Generic.IEnumerator<bool> ratorLinePress()
        {
            // The row delegate is looked up at press time; a row lacking a BoxCollider or a
            // UIButtonScale ends the iterator with no effect.
            MenuButtonClickEventDelegate bt = GetLineClickObject();
            BoxCollider col = null;
            System.Action<bool> act = (bool pressed_) => {
                col.gameObject.SendMessage( "OnPress", pressed_, SendMessageOptions.DontRequireReceiver );
            };
            
            if( bt != null ) {
                UIButtonScale scale =bt.GetComponent<UIButtonScale>();
                col = bt.gameObject.GetComponent<BoxCollider>();
                if( col != null && scale != null ) {
                    // The collider disabled in create is enabled for the press, and OnPress(true)
                    // is sent to the row so components on it such as UIButtonScale react.
                    col.enabled = true;
                    act( true );
                } else {
                    yield break;
                }
            } else {
                yield break;
            }
            
            //押されている間はループ
            while( _isLinePress ) {
                // Yields once per frame until OnPress sets _isLinePress false on release.
                yield return false;
            }
            act( false );
            yield return false;
            // The collider is disabled again one frame after the release message, returning the
            // row to its no-input state.
            col.enabled = false;
            
            yield break;
        }
    }
}
