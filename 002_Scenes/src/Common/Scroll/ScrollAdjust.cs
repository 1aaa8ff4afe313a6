/*
 * Fits a scroll view's clip height to the screen height in UI root units, and grows its scroll bar
 * sprites by the same amount. Start calls setup, which caches the UIScrollView and UIPanel from
 * scrollView and collects every UISprite under scrollBar. Only when adjust is set does SizeAdjust
 * run, and it reads both caches, so they must be filled first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.Scroll
{
    public class ScrollAdjust : MonoBehaviour
    {
        public bool adjust = false; //! 自動調整フラグ

        //! アンカー指定
        public UIRoot uIRoot = null;
        public GameObject anchor = null;
        public GameObject parent = null;
        public GameObject scrollView = null;    //!< スクロール結果格納用
        public GameObject scrollBar = null;

        private UIScrollView _uiScrollview = null;    //!< スクロール制御
        private List<UISprite> _scrollBarSprite = null;

        private UIPanel _svPanel = null;

        void Awake()
        {

        }

        void Start()
        {
	        setup(10);
        }

        void Update()
        {

        }

        void OnDestroy()
        {
	        scrollView = null;
	        anchor = null;
	        _svPanel = null;
	        if (scrollBar != null)
	        {
		        scrollBar = null;
	        }
        }

        void SizeAdjust()
        {
	        if (anchor != null)
	        {	//!　グリッドの位置・大きさを取得
		        int parentPosY = (int)anchor.transform.localPosition.y;
		        float w = uIRoot.manualWidth;
		        float screenW = Screen.width;
		        float screenH = Screen.height;
		        // Screen height in the root's virtual units, rounded: manualWidth 640 on a
		        // 1080x1920 screen gives 640/1080*1920+0.5, so 1138.
		        parentPosY = (int)((((float)w / screenW) * screenH) + 0.5f);

		        //! 必要なサイズ取得
		        int anchorY = (int)anchor.transform.localPosition.y + (int)parent.transform.localPosition.y;
		        // clipY comes out as half that height plus anchorY plus half the panel height;
		        // 1138 with anchorY 300 and height 600 gives add -31 and clipY 1169.
		        int add = parentPosY - ((parentPosY / 2) + anchorY) - (int)(_svPanel.height * 0.5f);
		        float clipY = parentPosY - add;
		        // pos is half the growth, so lowering the centre by it keeps the top edge in
		        // place; from a height of 600, pos is 284.5.
		        float pos = (clipY - _svPanel.baseClipRegion.w) * 0.5f;
		        _svPanel.baseClipRegion = new Vector4(_svPanel.baseClipRegion.x, _svPanel.baseClipRegion.y - pos, _svPanel.baseClipRegion.z, clipY);


                //! スクロールバーもあわせて調整する。
		        if (scrollBar != null)
		        {
			        foreach (UISprite spr in _scrollBarSprite)
			        {
				        // pos is truncated before doubling, so 284.5 adds 568 to each sprite.
				        spr.height += (int)pos * 2;
			        }
		        }
	        }
        }

        /*! スクロールビューセット
         * \param arrayCount_ 表示数
         * \return void
         */
        public void setup(int arrayCount_ = 10)
        {
	        _uiScrollview = scrollView.GetComponent<UIScrollView>();
	        _svPanel = scrollView.GetComponent<UIPanel>();
	        if (scrollBar != null)
	        {
		        _scrollBarSprite = new List<UISprite>();
		        UISprite[] svbs = scrollBar.GetComponentsInChildren<UISprite>();
		        foreach (UISprite svb in svbs)
		        {
			        _scrollBarSprite.Add(svb);
		        }
	        }

            if (adjust) { SizeAdjust(); }
        }
    }
}
