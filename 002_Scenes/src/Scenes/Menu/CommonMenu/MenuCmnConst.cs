namespace Scenes.Menu.CommonMenu
{
	/// <summary>
	/// MenuCommonに共通で使用される定数群
	/// </summary>
	public sealed class MenuCmnConst
	{
		#region -- 共通

		/// <summary>Bottomアンカー</summary>
		public static readonly string kAnchorBottom = "UI Root/UICamera/AnchorBottom";

		/// <summary>Centerアンカー</summary>
		public static readonly string kAnchorCenter = "UI Root/UICamera/AnchorCenter";

		/// <summary>Leftアンカー</summary>
		public static readonly string kAnchorLeft = "UI Root/UICamera/AnchorLeft";

		/// <summary>LeftBottomアンカー</summary>
		public static readonly string kAnchorLeftBottom = "UI Root/UICamera/AnchorLeftBottom";

		/// <summary>LeftTopアンカー</summary>
		public static readonly string kAnchorLeftTop = "UI Root/UICamera/AnchorLeftTop";

		/// <summary>Rightアンカー</summary>
		public static readonly string kAnchorRight = "UI Root/UICamera/AnchorRight";

		/// <summary>RightBottomアンカー</summary>
		public static readonly string kAnchorRightBottom = "UI Root/UICamera/AnchorRightBottom";

		/// <summary>RightTopアンカー</summary>
		public static readonly string kAnchorRightTop = "UI Root/UICamera/AnchorRightTop";

		/// <summary>Topアンカー</summary>
		public static readonly string kAnchorTop = "UI Root/UICamera/AnchorTop";

		/// <summary>トップ背景のパス</summary>
		public static readonly string k3DViewPath = "MenuCmn/UI Root_3D/Camera_SS/View";

		/// <summary>キャラ立ち絵パス</summary>
		public static readonly string kChrPath = MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01/Ctrl_Chr/Img_Chr";

		/// <summary>キャラ立ち絵シャドウパス</summary>
		public static readonly string kChrShadowPath = MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01/Ctrl_Chr/Img_ChrShadow";

		/// <summary>キャラの吹き出し</summary>
		public static readonly string kChrFukidashi = MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01/Ctrl_Fuki01Pos/Ctrl_Fuki01";

		/// <summary>タイトルパネルパス</summary>
		public static readonly string kTitlePanelPath = MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel";

		/// <summary>タイトルリンクパス</summary>
		public static readonly string kTitlePanelLinkPath = MenuCmnConst.kTitlePanelPath + "/Link_Title";

		/// <summary>戻るボタンパス</summary>
		public static readonly string kTitlePanelBtnPath = MenuCmnConst.kTitlePanelPath + "/Btn_Back";

		/// <summary>エフェクト用Rightアンカー</summary>
		public static readonly string kEffectAnchorRight = "MenuCmn/UI Root_EF/UICamera_NGUI/AnchorRight";

		#endregion

		#region -- FooterPanel

		/// <summary>FooterPanelを開く</summary>
		public static readonly string kFooterOpen = "FooterPanel_Open";

		/// <summary>FooterPanelを引っ込める</summary>
		public static readonly string kFooterOut = "FooterPanel_Out";

		/// <summary>FooterPanelを閉じる</summary>
		public static readonly string kFooterClose = "FooterPanel_Close";

		/// <summary>FooterPanelを出す</summary>
		public static readonly string kFooterIn = "FooterPanel_In";

		/// <summary>Footer全体(非表示)</summary>
		public static readonly string kFooterAllOff = "Cmn_Slide04_Off";

		/// <summary>Footer全体を表示</summary>
		public static readonly string kFooterAllIn = "Cmn_Slide04_In";

		/// <summary>Footer全体を消去</summary>
		public static readonly string kFooterAllOut = "Cmn_Slide04_Out";

		/// <summary>背景1のフェードオン</summary>
		public static readonly string kBg1FadeOn = "ImgBg1_Fade_On";

		/// <summary>背景1のアウトアニメ</summary>
		public static readonly string kBg1FadeOut = "ImgBg1_Fade_Out";

		/// <summary>背景1のフェードオフ</summary>
		public static readonly string kBg1FadeOff = "ImgBg1_Fade_Off";

		/// <summary>背景1のインアニメ</summary>
		public static readonly string kBg1FadeIn = "ImgBg1_Fade_In";

		/// <summary>タイトルパネル(非表示)</summary>
		public static readonly string kTitlePanelOff = "Cmn_Slide01_Off";

		/// <summary>タイトルパネルを出す</summary>
		public static readonly string kTitlePanelIn = "Cmn_Slide01_In";

		/// <summary>タイトルパネルを引っ込める</summary>
		public static readonly string kTitlePanelOut = "Cmn_Slide01_Out";

		/// <summary>お知らせパネル(非表示)</summary>
		public static readonly string kAnnounceBasePanelOff = "Cmn_Slide01_Off";

		/// <summary>お知らせパネルを出す</summary>
		public static readonly string kAnnounceBasePanelIn = "Cmn_Slide01_In";

		/// <summary>お知らせパネルを引っ込める</summary>
		public static readonly string kAnnounceBasePanelOut = "Cmn_Slide01_Out";

		/// <summary>ステータス表示パネル(非表示)</summary>
		public static readonly string kStatusPanelOff = "Cmn_Slide02_Off";

		/// <summary>ステータス表示パネルを出す</summary>
		public static readonly string kStatusPanelIn = "Cmn_Slide02_In";

		/// <summary>ステータス表示パネルを引っ込める</summary>
		public static readonly string kStatusPanelOut = "Cmn_Slide02_Out";

		/// <summary>キャラ01Aニメーション無し</summary>
		public static readonly string kChr01Off = "Chr01_Off";

		/// <summary>キャラ01を出す</summary>
		public static readonly string kChr01In = "Chr01_In";

		/// <summary>キャラ01を引っ込める</summary>
		public static readonly string kChr01Out = "Chr01_Out";

		/// <summary>キャラ01を表示する</summary>
		public static readonly string kChr01On = "Chr01_On";

		/// <summary>キャラ01Aを左右に動かす</summary>
		public static readonly string kChr01MoveL = "Chr01_MoveL";

		/// <summary>キャラ01Aを左右に動かす</summary>
		public static readonly string kChr01MoveR = "Chr01_MoveR";

		/// <summary>キャラ01Aを左右に移動させる(退場)</summary>
		public static readonly string kChr01MoveOut = "Chr01_MoveOut";

		/// <summary>キャラ01Aを左右に移動させる(登場)</summary>
		public static readonly string kChr01MoveIn = "Chr01_MoveIn";

		/// <summary>キャラ01Aの吹き出し</summary>
		public static readonly string kChr01FukiOff = "Fuki_Off";

		/// <summary>キャラ01Aの吹き出し</summary>
		public static readonly string kChr01FukiIn = "Fuki_In";

		/// <summary>キャラ01Aの吹き出し</summary>
		public static readonly string kChr01FukiOut = "Fuki_Out";

		/// <summary>キャラ02Aニメーション無し</summary>
		public static readonly string kChr02Off = "Chr02_Off";

		/// <summary>キャラ02を出す</summary>
		public static readonly string kChr02In = "Chr02_In";

		/// <summary>キャラ02を引っ込める</summary>
		public static readonly string kChr02Out = "Chr02_Out";

		/// <summary>キャラ02Aの吹き出し</summary>
		public static readonly string kChr02FukiOff = "Fuki_Off";

		/// <summary>キャラ02Aの吹き出し</summary>
		public static readonly string kChr02FukiIn = "Fuki_In";

		/// <summary>キャラ02Aの吹き出し</summary>
		public static readonly string kChr02FukiOut = "Fuki_Out";

		#endregion

		#region -- カード

		/// <summary>NEWアイコン(横にスライド)(非表示)</summary>
		public static readonly string kNewIconOff = "NewIcon_Off";

		/// <summary>NEWアイコン(横にスライド)(表示)</summary>
		public static readonly string kNewIconOn = "NewIcon_On";

		/// <summary>カードを出す</summary>
		public static readonly string kCardIn = "Card_In";

		/// <summary>カード非選択時</summary>
		public static readonly string kCardOff = "Card_Off";

		/// <summary>カードを選択(出っ張る)</summary>
		public static readonly string kCardOn = "Card_On";

		/// <summary>カードを引っ込める</summary>
		public static readonly string kCardOut = "Card_Out";

		/// <summary>カード上部情報(非表示)</summary>
		public static readonly string kCardInfoOff = "Cmn_Slide02_Off";

		/// <summary>カード上部情報(出す)</summary>
		public static readonly string kCardInfoIn = "Cmn_Slide02_In";

		/// <summary>カード上部情報(表示)</summary>
		public static readonly string kCardInfoOn = "Cmn_Slide02_On";

		/// <summary>カード上部情報(引っ込める)</summary>
		public static readonly string kCardInfoOut = "Cmn_Slide02_Out";

		#endregion

		#region -- ホーム画面

		/// <summary>アナウンスパネル(非表示)</summary>
		public static readonly string kHomeAnnouncePanelBaseOff = "Cmn_Slide01_Off";

		/// <summary>アナウンスパネルを出す</summary>
		public static readonly string kHomeAnnouncePanelBaseIn = "Cmn_Slide01_In";

		/// <summary>アナウンスパネルを引っ込める</summary>
		public static readonly string kHomeAnnouncePanelBaseOut = "Cmn_Slide01_Out";

		/// <summary>アナウンスパネル(非表示)</summary>
		public static readonly string kHomeAnnouncePanelOff = "Cmn_Announce_Off";

		/// <summary>アナウンスパネル(表示)</summary>
		public static readonly string kHomeAnnouncePanelOn = "Cmn_Announce_On";

		/// <summary>イベントバナー(非表示)</summary>
		public static readonly string kHomeEventBannerOff = "Cmn_Slide02_Off";

		/// <summary>イベントバナーを出す</summary>
		public static readonly string kHomeEventBannerIn = "Cmn_Slide02_In";

		/// <summary>イベントバナーを引っ込める</summary>
		public static readonly string kHomeEventBannerOut = "Cmn_Slide02_Out";

		/// <summary>イベントリスト(非表示)</summary>
		public static readonly string kHomeEventListOff = "Cmn_Slide02_Off";

		/// <summary>イベントリストを出す</summary>
		public static readonly string kHomeEventListIn = "Cmn_Slide02_In";

		/// <summary>イベントリストを引っ込める</summary>
		public static readonly string kHomeEventListOut = "Cmn_Slide02_Out";

		/// <summary>ボタンを全体で出す(あいさつと同様)</summary>
		public static readonly string kHomeAllBtnIconIn = "Cmn_Slide02_In";

		/// <summary>ボタンを全体消去(あいさつと同様)</summary>
		public static readonly string kHomeAllBtnIconOff = "Cmn_Slide02_Off";

		/// <summary>ボタンオン(あいさつと同様)</summary>
		public static readonly string kHomeAllBtnIconOn = "Cmn_Slide02_On";

		/// <summary>ボタンを全体で引っ込める(あいさつと同様)</summary>
		public static readonly string kHomeAllBtnIconOut = "Cmn_Slide02_Out";

		/// <summary>画面端ボタン(左右非表示)</summary>
		public static readonly string kHomeBtnIconOff = "BtnIcon_Off";

		/// <summary>画面端ボタン左右表示</summary>
		public static readonly string kHomeBtnIconIn = "BtnIcon_In";

		/// <summary>画面端ボタン左右引っ込める</summary>
		public static readonly string kHomeBtnIconOut = "BtnIcon_Out";

		/// <summary>NEWアイコン(横にスライド)(非表示)</summary>
		public static readonly string kHomeNewIconOff = "NewIcon_Off";

		/// <summary>NEWアイコン(横にスライド)(表示)</summary>
		public static readonly string kHomeNewIconOn = "NewIcon_On";

		/// <summary>電話演出(吹き出しセットで)</summary>
		public static readonly string kHomePhoneCall = "Phone_Call";

		/// <summary>電話演出(出す)</summary>
		public static readonly string kHomePhoneIn = "Phone_In";

		/// <summary>電話演出(非表示)</summary>
		public static readonly string kHomePhoneOff = "Phone_Off";

		/// <summary>電話演出(引っ込む)</summary>
		public static readonly string kHomePhoneOut = "Phone_Out";

		/// <summary>電話演出(着信を出す)</summary>
		public static readonly string kHomePhoneTelIn = "Phone_TelIn";

		/// <summary>電話演出(着信を表示)</summary>
		public static readonly string kHomePhoneTelOn = "Phone_TelOn";

		/// <summary>電話演出(着信を引っ込む)</summary>
		public static readonly string kHomePhoneTelOut = "Phone_TelOut";

		// Panel Top
		/// <summary>タイトルパネル(横にスライド)(非表示)</summary>
		public static readonly string kEtcTopOff = "Cmn_Slide02_Off";

		/// <summary>タイトルパネル(横にスライド)(出す)</summary>
		public static readonly string kEtcTopIn = "Cmn_Slide02_In";

		/// <summary>タイトルパネル(横にスライド)(引っ込める)</summary>
		public static readonly string kEtcTopOut = "Cmn_Slide02_Out";

		/// <summary>タイトルパネル(横にスライド)(表示)</summary>
		public static readonly string kEtcTopOn = "Cmn_Slide02_On";

		#endregion

		#region -- プレゼントボックス

		/// <summary>スクロール(非表示)</summary>
		public static readonly string kPresentBoxScrollOff = "Cmn_Slide01_Off";

		/// <summary>スクロールを出す</summary>
		public static readonly string kPresentBoxScrollIn = "Cmn_Slide01_In";

		/// <summary>スクロールを引っ込める</summary>
		public static readonly string kPresentBoxScrollOut = "Cmn_Slide01_Out";

		/// <summary>サイドボタン(非表示)</summary>
		public static readonly string kPresentBoxSideButtonOff = "Cmn_Slide02_Off";

		/// <summary>サイドボタンを表示させる</summary>
		public static readonly string kPresentBoxSideButtonIn = "Cmn_Slide02_In";

		/// <summary>サイドボタンを引っ込める</summary>
		public static readonly string kPresentBoxSideButtonOut = "Cmn_Slide02_Out";

		#endregion
	}
}
