/*
 * Resizes a scroll view's clip region from the positions of anchor objects, then sizes listed
 * backing sprites, an optional box collider and the scroll bar pieces to match, and publishes the
 * height in scrollviewHeight. Awake arms a one-shot flag so that the first Update, not Start,
 * calls setup. setup caches the panel and scroll view and gathers the scroll bar's direct children
 * and all its sprites. Only when adjust is set does it run SizeAdjust, which needs those caches
 * and non-null anchorRightBottom, rootAnchor and position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Common.Scroll
{
    public class ScrollAdjust2 : MonoBehaviour
    {
        public bool adjust = false; //! 自動調整フラグ
        public bool boxCollider = false;

        //! アンカー指定
        public GameObject scrollView = null;    //!< スクロール結果格納用
        public GameObject scrollBar = null;
        public GameObject rootAnchor = null;
        public GameObject position = null;
        public GameObject anchorRightBottom = null;
        public List<UISprite> baseList;

        /// <summary>
        /// Clip height from the last SizeAdjust; stays 0 while adjust is off.
        /// </summary>
        public int scrollviewHeight
        {
            get;
            private set;
        }

        private UIScrollView _uiScrollView = null;    //!< スクロール制御
        private List<GameObject> _scrollBarObject = null; //!< スクロールバーの要素
        private List<UISprite> _scrollBarSprite = null;

        //! 退避
        private bool b1st;

        private UIPanel _svPanel = null;

        void Awake()
        {
            scrollviewHeight = 0;
            b1st = true;
        }

        void Update()
        {
            if (b1st)
            {
                b1st = false;
                setup(10);
            }
        }

        void OnDestroy()
        {
	        scrollView = null;
	        _svPanel = null;

	        // The lists exist only when setup ran with a scroll bar assigned, hence the nested
	        // checks.
	        if (scrollBar != null)
	        {
		        scrollBar = null;

                if (_scrollBarObject != null)
                {
                    _scrollBarObject.Clear();
                    _scrollBarObject = null;
                }
                if (_scrollBarSprite != null)
		        {
			        _scrollBarSprite.Clear();
			        _scrollBarSprite = null;
		        }
	        }
        }

        void SizeAdjust()
        {
	        //!　グリッドの位置・大きさを取得
	        int anchorW = (int)(anchorRightBottom.transform.localPosition.x * 2.0f + 0.5f);
	        // The right-bottom anchor's offset is doubled into a full size, so a local y of -568
	        // gives an anchorH of 1136.
	        int anchorH = (int)(anchorRightBottom.transform.localPosition.y * -1.0f * 2.0f + 0.5f);

	        //! カルク内でのスクロールビューの位置算出
	        int anchorX = (int)rootAnchor.transform.localPosition.x + (int)position.transform.localPosition.x;
	        int anchorY = (int)rootAnchor.transform.localPosition.y + (int)position.transform.localPosition.y;
	       
	        //! カルク内のスクロールビューが必要なサイズ取得。
	        int add = anchorH - ((anchorH / 2) + anchorY) - (int)(_svPanel.height * 0.5f);
	        // clipH equals half of anchorH plus anchorY plus half the panel height: anchorH 1136,
	        // anchorY -100 and height 600 give add 368 and clipH 768.
	        float clipH = (float)anchorH - (float)add;
	        float pos = clipH - _svPanel.baseClipRegion.w;

	        Vector4 baseClipRegion = _svPanel.baseClipRegion;
	        // Lowering the centre by half the growth keeps the top edge fixed; going from 600 to
	        // 768, the centre drops 84.
	        baseClipRegion.y -= pos * 0.5f;
	        baseClipRegion.w  = clipH;
	        _svPanel.baseClipRegion = baseClipRegion;

	        //! スクロールバーもあわせて調整する。
            if (baseList != null)
            {
                foreach (UISprite spr in baseList)
                {
                    // Listed backing sprites get the clip height plus 18, so 786 for 768.
                    spr.height = (int)clipH + 18;
                }
            }

	        //! ボックスコライダー設定
            if (boxCollider && (this.gameObject.GetComponent<BoxCollider>() != null))
	        {
		        BoxCollider col  = this.gameObject.GetComponent<BoxCollider>();
		        col.size 		 = new Vector3(_svPanel.width, _svPanel.height, 0);
		        // The collider takes the panel size, and the clip region's x and y are added to
		        // its current centre.
		        col.center  = new Vector3(col.center.x + _svPanel.baseClipRegion.x, col.center.y + _svPanel.baseClipRegion.y, 0);
	        }

	        if (scrollBar != null)
            {
                // The branches below apply only when some sprite under the scroll bar is named
                // Scout_ScrollBtn_00.
                bool preR13Sw = _scrollBarSprite.Any(spr_ => spr_.spriteName == "Scout_ScrollBtn_00");

                foreach(GameObject obj in _scrollBarObject)
                {
                    Vector3 tmp = obj.transform.localPosition;
                    obj.transform.localPosition = tmp;
                }

                foreach(UISprite spr in _scrollBarSprite)
                {
                    // Ｒ１３用対応
                    if(preR13Sw)
                    {
                        switch(spr.spriteName)
                        {
                            // In that mode, sprites with this name keep both their size and their
                            // position.
                            case "Scout_ScrollBtn_00": continue;
                            case "Scout_ScrollBtn_01":
                                // These sprites are not resized; their parent is moved relative to
                                // clipH. For 768 that puts it at y -734 under Ctrl_BtnBottom or at
                                // -460 under Ctrl_Down, and parents with other names stay where
                                // they are.
                                Vector3 pos_2 = spr.gameObject.transform.parent.localPosition;
                                switch(spr.gameObject.transform.parent.name)
                                {
                                    case "Ctrl_BtnBottom": pos_2.y = -(clipH - 32 - 2); break;  // ヘッダー分を差し引いて調整
                                    case "Ctrl_Down": pos_2.y = -(clipH - 306 - 2); break;       // 下矢印
                                }
                                spr.gameObject.transform.parent.localPosition = pos_2;
                                continue;
                        }
                    }

                    // Every other sprite is set 16 short of the clip height, so 752 for 768.
                    spr.height = (int)clipH - 16;

                    // Ｒ１３用対応
                    if(preR13Sw)
                    {
                        // In that mode Scout_Fore and Scout_Back shrink further by an amount
                        // chosen by their parent's name, so under ScrollBar 752 becomes 700.
                        if(spr.spriteName == "Scout_Fore" || spr.spriteName == "Scout_Back")
                        {
                            switch(spr.gameObject.transform.parent.name)
                            {
                                case "ScrollBar":     spr.height -= 52; break;
                                case "Ctrl_ScrollBar":spr.height -= 26; break; // 伝言学園画面
                            }
                        }
                    }
                }
	        }

	        scrollviewHeight = (int)clipH;
        }

        /*! スクロールビューセット
         * \param arrayCount_ 表示数
         * \return void
         */
        public void setup(int arrayCount_ = 10)
        {
	        // setup rebuilds its lists on each call, so they reflect the scroll bar's children at
	        // that moment.
	        _svPanel = scrollView.GetComponent<UIPanel>();
            _uiScrollView = scrollView.GetComponent<UIScrollView>();
	        if (scrollBar != null)
	        {
		        _scrollBarObject = new List<GameObject>();
		        _scrollBarSprite = new List<UISprite>();
		        UISprite[] svbs = scrollBar.GetComponentsInChildren<UISprite>();
		        for (int i = 0; i < scrollBar.transform.childCount; i++)
		        {
			        _scrollBarObject.Add(scrollBar.transform.GetChild(i).gameObject);
		        }
		        foreach (UISprite svb in svbs)
		        {
			        _scrollBarSprite.Add(svb);
		        }
	        }

            if (adjust) { SizeAdjust(); }
        }
    }
}
