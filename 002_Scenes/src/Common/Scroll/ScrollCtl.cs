/*
 * Builds a vertical list of reusable rows inside a scroll view and, in loop mode, recycles a fixed
 * pool of arrayCount rows across maxCount logical positions. setup finds Ctrl_Link and its
 * Link_Obj02 template and adds a parts prefab clone to the template. It optionally resizes the
 * clip region, clones the template arrayCount times into _objDic, then hides the template. In loop
 * mode the panel's onClipMove handler moves rows from one end to the other as cell heights are
 * crossed. It renames each moved row with its logical index and hands it to addTop or addBottom to
 * be refilled.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;

namespace Common.Scroll
{
    public class ScrollCtl : MonoBehaviour
    {
        const string _kPartsName = "p";
        public bool adjust = false;    //! 自動調整フラグ

        //! アンカー指定
        public GameObject anchor = null;
        public GameObject parent = null;
        public GameObject parts = null;
        public GameObject scrollView = null;    //!< スクロール結果格納用
        public UIRoot uIRoot = null;

        public int maxCount = 100;
        public int arrayCount { get; set; }
        public bool loop = false;

        public System.Action<GameObject> addTop;
        public System.Action<GameObject> addBottom;

        private UIScrollView _uiScrollview = null;    //!< スクロール制御
        private GameObject _partsRoot = null;
        private GameObject _parts = null;              //!< ロードしたプレハブ格納用
        private GameObject _ctrlLink = null;
        private GameObject _linkObjRoot = null;        //!< 格納用コンテナ
        private GameObject _scrollBar = null;
        /// <summary>
        /// The row placed at logical index maxCount - 1; it is null until the list scrolls that
        /// far, and again after that row moves back to the top.
        /// </summary>
        private GameObject _lastObj = null;
        private List<UISprite> _scrollBarSprite = null;
        /// <summary>
        /// Pool slots are keyed 0 to arrayCount - 1, and logical row n lives in slot n mod
        /// arrayCount.
        /// </summary>
        private Dictionary<int, GameObject> _objDic = null;
        private int _currentIndex = 0;
        /// <summary>
        /// Logical index of the row currently at the top.
        /// </summary>
        private int _bIndex = 0;
        private float _vH = 0;

        private bool resetFlg = false;

        private UIPanel _svPanel = null;
        private ScrollWrapCustom _wrap = null;
        private UIWidget _widget = null;

        void Awake()
        {

        }

        void Start()
        {
        }

        void Update()
        {
            if (_lastObj)
            {
                Vector3 scrollPos = scrollView.transform.localPosition;
                // Last row at -9900 (vH 100, maxCount 100) with a clip height of 600 turns
                // restriction on once the view's y passes 9300.
                if (scrollPos.y + _svPanel.baseClipRegion.w + _lastObj.transform.localPosition.y > 0)
                {
                    _uiScrollview.restrictWithinPanel = true;
                }
                else
                {
                    _uiScrollview.restrictWithinPanel = false;
                }
            }
        }

        void OnDestroy()
        {
	        scrollView = null;
	        _parts = null;

	        _ctrlLink = null;
	        _linkObjRoot = null;
	        anchor = null;

	        // Detaches the clip handler so the panel stops calling into this component.
	        _svPanel.onClipMove = null;
	        _svPanel = null;

	        if (_scrollBar != null)
	        {
		        _scrollBar = null;
		        _scrollBarSprite.Clear();
		        _scrollBarSprite = null;
	        }

	        _objDic.Clear();
	        _objDic = null;

	        addTop = null;
	        addBottom = null;
        }

        void SizeAdjust()
        {
	        if (anchor != null)
	        {	//!　グリッドの位置・大きさを取得
		        int parentPosX = (int)anchor.transform.localPosition.x;
		        int parentPosY = (int)anchor.transform.localPosition.y;
		        float w = uIRoot.manualWidth;
		        float h = uIRoot.manualHeight;
		        float screenW = Screen.width;
		        float screenH = Screen.height;
		        parentPosX = (int)((((float)w / screenW) * screenW) + 0.5f);
		        // Screen height in root units: manualWidth 640 on 1080x1920 gives 1138.
		        parentPosY = (int)((((float)w / screenW) * screenH) + 0.5f);

		        //! 必要なサイズ取得
		        int anchorX = (int)anchor.transform.localPosition.x + (int)parent.transform.localPosition.x;
		        int anchorY = (int)anchor.transform.localPosition.y + (int)parent.transform.localPosition.y;
		        int addX = parentPosX - ((parentPosX / 2) - anchorX) - (int)(_svPanel.width * 0.5f);
		        int addY = parentPosY - ((parentPosY / 2) + anchorY) - (int)(_svPanel.height * 0.5f);
		        // clipY is half that height plus anchorY plus half the panel height, and pos is
		        // half the growth, so the top edge of the clip region stays put.
		        float clipY = parentPosY - addY;
		        float pos = (clipY - _svPanel.baseClipRegion.w) * 0.5f;
		        _svPanel.baseClipRegion = new Vector4(_svPanel.baseClipRegion.x, _svPanel.baseClipRegion.y - pos, _svPanel.baseClipRegion.z, clipY);

		        if (_scrollBar != null)
		        {
			        foreach (UISprite spr in _scrollBarSprite)
			        {
				        spr.height += (int)pos * 2;
			        }
		        }
	        }
        }

        void AddParts()
        {
	        for (int i = 0; i < arrayCount; i++)
	        {
		        // Each row clones the Link_Obj02 template, which at this point still holds the
		        // parts clone and is active, and is named after its slot.
		        GameObject go = NGUITools.AddChild(_ctrlLink, _linkObjRoot);
		        go.name = i.ToString();
		        _objDic[i] = go;
	        }
        }

        public void setup(int arrayCount_ = 10)
        {
	        // These children must exist, because FindChild's result is dereferenced without a
	        // check.
	        _ctrlLink        = scrollView.transform.FindChild("Ctrl_Link").gameObject;
	        _linkObjRoot     = _ctrlLink.transform.FindChild("Link_Obj02").gameObject;
	        _scrollBar		 = (base.gameObject.transform.FindChild("ScrollBar") != null) ? base.gameObject.transform.FindChild("ScrollBar").gameObject : null;

	        _uiScrollview    = scrollView.GetComponent<UIScrollView>();
	        _wrap            = _ctrlLink.GetComponent<ScrollWrapCustom>();
	        _svPanel         = scrollView.GetComponent<UIPanel>();

	        _lastObj         = null;

	        _objDic = new Dictionary<int, GameObject>();
	        _currentIndex    = 0;

	        if (_scrollBar != null)
	        {
		        _scrollBarSprite = new List<UISprite>();
		        UISprite[] svbs = _scrollBar.GetComponentsInChildren<UISprite>();
		        foreach (UISprite svb in svbs)
		        {
			        _scrollBarSprite.Add(svb);
		        }
	        }

	        // _parts takes the assigned parts prefab, and a child cloned from it is added.
	        _parts = parts;
	        GameObject go = NGUITools.AddChild(_linkObjRoot, _parts);
	        go.name = _kPartsName;

            // SizeAdjust runs before the rows exist and changes only the clip region and the
            // scroll bar sprites.
            if (adjust) { SizeAdjust(); }

	        arrayCount = arrayCount_;
	        AddParts();

	        if (_wrap != null)
	        {
		        // Any update handler on ScrollWrapCustom is replaced with one that does nothing.
		        _wrap.updateItemEvent = (GameObject go_, int wrapIndex, int realIndex) =>
		        {
                    // 処理無し
		        };
	        }

	        if (loop)
	        {
		        // Row pitch is the grid's cell height, and the loop code places logical row n at y
		        // = -n * _vH.
		        _vH = _ctrlLink.GetComponent<UIGrid>().cellHeight;
		        _bIndex = 0;
		        _svPanel.onClipMove = (UIPanel panel) =>
		        {
			        float clip_y = panel.clipOffset.y;
			        int index = 0;
			        // A negative offset means the view has moved down from the top. At or above
			        // the top, restriction is on and the offset counts as 0.
			        if (0.0f > clip_y)
			        {
				        if (!_lastObj)
				        {
					        _uiScrollview.restrictWithinPanel = false;
				        }
			        }
			        else
			        {
				        _uiScrollview.restrictWithinPanel = true;
				        clip_y = 0f;
			        }
			        clip_y *= -1f;
			        // The top logical index is the number of whole cells scrolled, capped so the
			        // pool stays within maxCount: vH 100 and offset -350 give 3, and with 10 slots
			        // and maxCount 100 the cap is 90.
			        index = (int)(clip_y / _vH);
			        if (index + arrayCount > maxCount)
			        {
				        index = maxCount - arrayCount;
			        }
			        int limit = 0;
			        GameObject go_ = null;
			        if (index + arrayCount <= maxCount)
			        {
				        if (_bIndex > index)
				        {
					        // limit saves the distance before index and _bIndex are overwritten
					        // inside the loop, so a jump of several cells recycles one row per
					        // step.
					        limit = _bIndex - index;
					        for (int i = 0; i < limit; i++)
					        {
						        // Scrolling up, the slot of the new top index held the bottom row,
						        // and that row moves one pitch above the row in the next slot.
						        // With 10 slots and _bIndex going from 1 to 0, slot 0 leaves
						        // logical 10 and goes to y 0 as row 0.
						        index = _bIndex - 1;
						        _bIndex = index;
						        _currentIndex = index % arrayCount;
						        go_ = _objDic[_currentIndex];
						        int c = (_currentIndex + 1 < arrayCount) ? _currentIndex + 1 : 0;
						        GameObject go2_ = _objDic[c];
						        float tmp_y = go2_.transform.localPosition.y + _vH;
						        go_.transform.localPosition = new Vector3(go_.transform.localPosition.x, tmp_y, go_.transform.localPosition.z);
						        go_.name = index.ToString();
						        if (_lastObj && go_ == _lastObj)
						        {
							        // A last row that is moved back to the top is no longer placed
							        // at the end.
							        _lastObj = null;
						        }
						        if (addTop != null)
						        {
							        addTop(go_);
						        }
					        }
				        }
				        else if (_bIndex < index)
				        {
					        limit = index - _bIndex;
					        for (int i = 0; i < limit; i++)
					        {
						        index = _bIndex + 1;
						        _bIndex = index;
						        // Scrolling down, ap is the new bottom logical index, and its slot
						        // (ap mod arrayCount) held the old top row. With 10 slots and
						        // _bIndex going from 0 to 1, ap is 10, so slot 0 moves to y -1000
						        // and is renamed 10.
						        int ap = arrayCount - 1 + _bIndex;
						        _currentIndex = (index % arrayCount) - 1;
						        _currentIndex = (_currentIndex >= 0) ? _currentIndex : arrayCount - 1;
						        go_ = _objDic[_currentIndex];
						        float tmp_y = (_vH * ap) * -1;
						        go_.transform.localPosition = new Vector3(go_.transform.localPosition.x, tmp_y, go_.transform.localPosition.z);
						        go_.name = ap.ToString();
						        // Reaching maxCount - 1 records this row so that Update can
						        // restrict scrolling at the end.
						        if (ap >= maxCount - 1)
						        {
							        _lastObj = go_;
						        }
						        if (addBottom != null)
						        {
							        addBottom(go_);
						        }
					        }
				        }
			        }
		        };
	        }

	        // _partsRoot is never assigned in this class, so it is only hidden when it has
	        // been set.
	        if (_partsRoot != null) { _partsRoot.SetActive(false); }
	        // The template is hidden only after the rows were cloned from it while active, so the
	        // rows themselves stay active.
	        _linkObjRoot.SetActive(false);
        }
    }
}
