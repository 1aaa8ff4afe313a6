/*
 * Maps touches on a multi-column grid list to the buttons inside its cells. init reads the cell
 * size and column count from the UIGrid under this object, fits this object's BoxCollider to the
 * panel height and sets the hit area from max. After that, OnPress and OnClick turn the pointer
 * into a row, a column and a cell index, and match it against collider rectangles recorded when
 * parts is set. The press and click go to the grandparent of the matched collider object, through
 * SendMessage and the first onClick entry of its MenuButtonClickEventDelegate. There is no
 * recycling: each cell slot is read directly by index.
 */
using System.Collections.Generic;
using UnityEngine;
using Scenes.Menu;
using Scenes.Common;

/// <summary>
/// スクロールビュー　横方向
/// </summary>
namespace Common.Scroll
{
	public class ScrollViewCustomOmitHorizontal : MonoBehaviour {
        /// <summary>
        /// デフォルトパーツ参照キー（複数設定された場合に有効）
        /// </summary>
        public static byte kDefaultPartsKey = 1;
        
        /// <summary>
        /// Item count; init must run after it is set because it fixes the bottom row of the hit
        /// area, and hit tests ignore cells at or past it.
        /// </summary>
        public int      max          { get; set; }

        private float   _baseWidth  = 0;
        private float   _baseHeight = 0;

        private int     _columnLimit;
        private Vector2 _vecStart;
        private Vector2 _vecEnd;
        /// <summary>
        /// Grid object; its child 0 is skipped and child n + 1 holds cell n.
        /// </summary>
        private GameObject _ctrlLink;
        private GameObject _pressObject;
        private bool    _adjust = false;

        private Dictionary<byte,GameObject>     _parts;
        /// <summary>
        /// where KEY:Name
        /// </summary>
        private Dictionary<byte,Dictionary<string,ObjectVector>>   _colliderList;

        /// <summary>
        /// パーツ情報
        /// </summary>
        public Dictionary<byte,GameObject> parts { 
            get { return _parts; }
            set { 
                // Only active colliders are recorded, since GetComponentsInChildren is called
                // without includeInactive; a repeated name within one part makes Add throw.
                _parts = value;
                _colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
                foreach(var i in value) {
                    _colliderList.Add(i.Key, new Dictionary<string, ObjectVector>()); 
                    var cols = i.Value.GetComponentsInChildren<BoxCollider>();
                    for(int f = 0,fMax = cols.Length;f < fMax;++f) {
                        _colliderList[i.Key].Add(cols[f].name,new ObjectVector(cols[f]));
                    }
                }
            }
        }

        private void Awake()
        {
            _vecStart = new Vector2();
            _vecEnd   = new Vector2();
            _adjust   = false;
        }
        public void init()
        {
            // Expects the grid at ScrollView/Ctrl_Link under this object and enables it.
            var gridctl = Scenes.Common.Util.getChildComp<UIGrid>(gameObject,"ScrollView/Ctrl_Link");
            gridctl.enabled = true;

            _baseWidth  = gridctl.cellWidth;
            _baseHeight = gridctl.cellHeight;

            // Done once, so a repeated init does not shift the centre again; only the height
            // follows the panel, and the width is kept.
            if(!_adjust) {
                var panel = Scenes.Common.Util.getChildComp<UIPanel>(gameObject,"ScrollView");
                var colli = gameObject.GetComponent<BoxCollider>();
                colli.size = new Vector3(colli.size.x, panel.height,0f);
                colli.center = new Vector3(colli.center.x + panel.baseClipRegion.x,colli.center.y + panel.baseClipRegion.y,0f);
                _adjust = true;
            }

            _columnLimit = gridctl.maxPerLine;

            _vecStart.x = (_baseWidth / 2) * -1;
            _vecStart.y =  _baseHeight / 2;

            // Example: cells of 120 by 100 with 4 columns give x from -60 to 420; max 10 gives
            // ceil(2.5) = 3 rows, so y runs from 50 down to -250.
            _vecEnd.x = _baseWidth * _columnLimit + _vecStart.x;
            _vecEnd.y = (_baseHeight * Scenes.Common.Util.manualCeil((double)max/_columnLimit) - _vecStart.y) * -1;
            _ctrlLink = gridctl.gameObject;
        }
        public void init(string pass_)
        {
            // Same as init, with the panel path given by the caller.
            var gridctl = Scenes.Common.Util.getChildComp<UIGrid>(gameObject,pass_ + "/Ctrl_Link");
            gridctl.enabled = true;

            _baseWidth  = gridctl.cellWidth;
            _baseHeight = gridctl.cellHeight;
            if(!_adjust) {
                var panel = Scenes.Common.Util.getChildComp<UIPanel>(gameObject,pass_);
                var colli = gameObject.GetComponent<BoxCollider>();
                colli.size = new Vector3(colli.size.x, panel.height,0f);
                colli.center = new Vector3(colli.center.x + panel.baseClipRegion.x,colli.center.y + panel.baseClipRegion.y,0f);

                _adjust = true;
            }

            _columnLimit = gridctl.maxPerLine;

            _vecStart.x = (_baseWidth / 2) * -1;
            _vecStart.y =  _baseHeight / 2;

            _vecEnd.x = _baseWidth * _columnLimit + _vecStart.x;
            _vecEnd.y = (_baseHeight * Scenes.Common.Util.manualCeil((double)max/_columnLimit) - _vecStart.y) * -1;
            _ctrlLink = gridctl.gameObject;
        }

        private void Update()
        {
        }

        private void OnPress(bool pressed_) {
            if(pressed_) {
                var obj = GetPointColliderObject();
                if(obj != null) {
					// The press target is the grandparent of the matched collider object; it gets
					// OnPress(true) and later OnPress(false), after which it is forgotten.
					_pressObject = obj.transform.parent.transform.parent.gameObject;
                }
            }
            if(_pressObject != null) {
                _pressObject.SendMessage("OnPress",pressed_,SendMessageOptions.DontRequireReceiver);
                if(!pressed_) {_pressObject = null;}
            }
        }

        private void OnClick()
        {
            var obj = GetPointColliderObject();
            if(obj != null) {
                var script = obj.transform.parent.transform.parent.gameObject.GetComponent<MenuButtonClickEventDelegate>();
                if(script != null && script.onClick.Count > 0) script.onClick[0].Execute();
            }
        }


        private GameObject GetPointColliderObject() {
            GameObject _ret = null;
            Vector3 inputPos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y,0) : Input.mousePosition;
            var vec = _ctrlLink.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(inputPos));

            if(_vecStart.x <= vec.x  && vec.x <= _vecEnd.x && _vecStart.y >= vec.y && vec.y >= _vecEnd.y) {
                // Row and column inside the hit area; with cells of 120 by 100, the pointer (250,
                // -130) gives row 1 and column 2.
                var _line     = Scenes.Common.Util.manualFloor((_vecStart.y - vec.y) / _baseHeight);
                var _column   = Scenes.Common.Util.manualFloor((vec.x - _vecStart.x) / _baseWidth);

                // Skips empty cells in the last row: with 4 columns, row 1 column 2 is index 6,
                // valid only when max is above 6.
                if((_line * _columnLimit) + _column < max) {

                    // The cell slot is child index + 1, and the part is its first child.
                    var obj  = _ctrlLink.transform.GetChild((_line * _columnLimit + _column) + 1).gameObject.transform.GetChild(0).gameObject;

                    // Shifting the pointer by these offsets brings it into the first cell's
                    // coordinates, where the rectangles were measured.
                    var localDiffY = _baseHeight * _line;
                    var localDiffX = _baseWidth  * _column;
                    // Uses the shared static key rather than a per-instance one.
                    var list = _colliderList[kDefaultPartsKey];
                    foreach(var col in list) {
                        if(col.Value.start.x + localDiffX <= vec.x)
                        if(col.Value.end.x + localDiffX >= vec.x)
                        if(col.Value.start.y >= vec.y + localDiffY)
                        if(col.Value.end.y <= vec.y + localDiffY) {
                            // Looks up a direct child by name only; the first active match within
                            // the right edge is taken.
                            var ch = Scenes.Common.Util.getChild(obj,col.Key);
                            if(!(ch.activeInHierarchy && ch.transform.localPosition.x <= _vecEnd.x)) continue;
                            _ret = ch;
                            break;
                          }
                    }
                }
            }
            return _ret;
        }

        /// <summary>
        /// Same rectangle as in the vertical view: top-left start and bottom-right end, in the
        /// collider parent's local space.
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
