/*
 * Runs the home sub-screen of the menu. subStart binds scene objects and click handlers, and
 * subSceneStartFunc launches ProcessMain. ProcessMain loads the leader character, lays out
 * banners, plays the entry animations, then runs one-time popups in a fixed order before idling in
 * the main loop. Banner images download in the background through BannarDownload and
 * ImageDownLoad, which stop when _nowNetConect is raised or another request holds the network.
 * subSceneTerminate plays the exit animations and releases banners, subDestroy drops the remaining
 * references, and nested classes model login bonus day cells, special login bonus sheets and
 * banner entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Scenes.Common;
using static LSE;
using Common.Scroll;
using Common.Data;
using System.Text.RegularExpressions;
using Common.RapData;
using Common.LiveRapData;
using Scenes.Menu.CommonMenu;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;
using Common.Network.Request;
using PrideRia;

namespace Scenes.Menu.SubMenu.Home
{
	public sealed class Home : SubMenuCommon
	{
		public MenuGameObject homeAnnouncePanelBase { get; private set; }
		public AnnounceObject homeAnnouncePanel { get; private set; }
		public MenuGameObject homeEventBanner { get; private set; }
		public MenuGameObject homeBannerList { get; private set; }
		public MenuGameObject homeCtrlBtn01 { get; private set; }
		public MenuGameObject homeCtrlBtn02 { get; private set; }
		public MenuGameObject homeCtrlBtn03 { get; private set; }
		public MenuGameObject homeCtrlBtn04 { get; private set; }
		public MenuGameObject homeCtrlBtn05 { get; private set; }
		public MenuGameObject homeAllIconBtn { get; private set; }
		public MenuGameObject homeElectionBtn { get; private set; }
		public PhoneObject homePhone { get; private set; }
		private Home_IconBtn _iconBtn { get; set; }
		private GameObject _scrollView { get; set; }
		private ScrollWrapCtrl _wrap { get; set; }
		private UIPanel _panel { get; set; }
		private GameObject _btnLR { get; set; }
		private Home_BannerList _bannerList { get; set; }
		List<DailyQuestIdData> dailyData { get; set; }
		private Home_EventBanner _eventBanner { get; set; }
		private UISprite _eventOpenCloseSprite { get; set; }
		/// <summary>
		/// Set in ProcessMain. The sign and quiz flags decide whether button 05 is shown and
		/// animated, and the button 05 handler branches on them. The election flag governs the
		/// election button the same way.
		/// </summary>
		private bool _isSignEvent { get; set; }
		private bool _isQuizEvent { get; set; }
		private bool _isElectionEvent { get; set; }
		/// <summary>
		/// Box count recorded when the expiry warning was last built. ProcessMain rebuilds the
		/// warning only on the first pass or when the current count differs from this value.
		/// </summary>
		private byte presentWarningCount { get; set; }
		/// <summary>
		/// Raised just before this screen forces a network disconnect for its own request.
		/// BannarDownload and ImageDownLoad check it and start no new banner download while it is
		/// true.
		/// </summary>
		private bool _nowNetConect { get; set; }
		/// <summary>
		/// Set true by subStart and cleared at the end of ProcessMain's first pass. It gates the
		/// daily reset, the news window and the disc-count tracking event, so these run once per
		/// subStart.
		/// </summary>
		private bool _first  { get; set; }
		/// <summary>
		/// Filled by the success callback in GetSerialUrlSchemeAccess and consumed, then cleared,
		/// by Serialwindow. Null means there are no serial results to show.
		/// </summary>
		private SerialUrlSchemeData _serialData { get; set; }
		/// <summary>
		/// Every banner active today, keyed by banner_id. It is created in ProcessMain and disposed
		/// and nulled on terminate or destroy, so buttonActive must handle null.
		/// </summary>
		Dictionary<ushort, BannerObj> bannarObjDic;
		/// <summary>
		/// Type 1 banners taken from the dictionary in enumeration order. Scroll slot n in
		/// MakeBanner uses element n-1.
		/// </summary>
		List<BannerObj> mainBannerObjList;
		/// <summary>
		/// Last string the web view callback reported. EventInfo empties it before opening the
		/// window and switches on it when the window closes.
		/// </summary>
		private string message = string.Empty;

		public Home ()
		{
		}

		/// <summary>
		/// Entry point for the sub-scene: the whole home flow runs inside the ProcessMain
		/// coroutine, so this returns at once.
		/// </summary>
		public override void subSceneStartFunc ()
		{
			Sys.Log ("サブシーン[ホーム]スタート");
			StartCoroutine (ProcessMain ());
		}

		/// <summary>
		/// Binds each home object by its scene path, together with the animation clip names it can
		/// play, and installs the click handlers. It must run before ProcessMain, which uses these
		/// objects and the flags reset at the end of this method.
		/// </summary>
		public override void subStart ()
		{
			Sys.Log ("Home:Start");
			homeAnnouncePanelBase = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorLeftTop + "/Home_AnnouncePanel"
				, new List<string>{
					MenuCmnConst.kHomeAnnouncePanelBaseOff,
					MenuCmnConst.kHomeAnnouncePanelBaseIn,
					MenuCmnConst.kHomeAnnouncePanelBaseOut
				}
			);
			homeAnnouncePanel = new AnnounceObject ("Home/" + MenuCmnConst.kAnchorLeftTop + "/Home_AnnouncePanel/Ctrl_AnnouncePanel/AnnouncePanel/Ctrl_Announce/"
			                                      , "Home/" + MenuCmnConst.kAnchorLeftTop + "/Home_AnnouncePanel/Ctrl_AnnouncePanel/AnnouncePanel/Ctrl_Announce/LabelS_Announce"
			                                      , new List<string>{
				                                      MenuCmnConst.kHomeAnnouncePanelOn,
				                                      MenuCmnConst.kHomeAnnouncePanelOff
			                                      }
			);
			homeEventBanner = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRight + "/Home_EventBanner"
				, new List<string>{
					MenuCmnConst.kHomeEventBannerOff,
					MenuCmnConst.kHomeEventBannerIn,
					MenuCmnConst.kHomeEventBannerOut
				}
			);
			homeBannerList = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList"
				, new List<string>{
					MenuCmnConst.kHomeEventListOff,
					MenuCmnConst.kHomeEventListIn,
					MenuCmnConst.kHomeEventListOut
				}
			);
			homeCtrlBtn01 = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn01Pos/Ctrl_Btn01",
				new List<string>{
					MenuCmnConst.kHomeBtnIconOff,
					MenuCmnConst.kHomeBtnIconIn,
					MenuCmnConst.kHomeBtnIconOut
				}
			);
			homeCtrlBtn02 = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn02Pos/Ctrl_Btn02",
				new List<string>{
					MenuCmnConst.kHomeBtnIconOff,
					MenuCmnConst.kHomeBtnIconIn,
					MenuCmnConst.kHomeBtnIconOut
				}
			);
			homeCtrlBtn03 = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn03Pos/Ctrl_Btn03",
				new List<string>{
					MenuCmnConst.kHomeBtnIconOff,
					MenuCmnConst.kHomeBtnIconIn,
					MenuCmnConst.kHomeBtnIconOut
				}
			);
			homeCtrlBtn04 = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn04Pos/Ctrl_Btn04",
				new List<string>{
					MenuCmnConst.kHomeBtnIconOff,
					MenuCmnConst.kHomeBtnIconIn,
					MenuCmnConst.kHomeBtnIconOut
				}
			);
			homeCtrlBtn05 = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn05Pos/Ctrl_Btn05",
				new List<string>{
					MenuCmnConst.kHomeBtnIconOff,
					MenuCmnConst.kHomeBtnIconIn,
					MenuCmnConst.kHomeBtnIconOut
				}
			);
			homeAllIconBtn = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn",
				new List<string>{
					MenuCmnConst.kHomeAllBtnIconIn,
					MenuCmnConst.kHomeAllBtnIconOff,
					MenuCmnConst.kHomeAllBtnIconOn,
					MenuCmnConst.kHomeAllBtnIconOut
				}
			);
			homePhone = new PhoneObject ("Home/" + MenuCmnConst.kAnchorLeftTop + "/Home_Phone", "Home/" + MenuCmnConst.kAnchorLeftTop + "/Home_Phone"
				+ "/Ctrl_PhonePos/Ctrl_PhoneFuki/PhoneFuki/Label_Message"
				, new List<string>{
					MenuCmnConst.kHomePhoneCall,
					MenuCmnConst.kHomePhoneIn,
					MenuCmnConst.kHomePhoneOff,
					MenuCmnConst.kHomePhoneOut,
					MenuCmnConst.kHomePhoneTelIn,
					MenuCmnConst.kHomePhoneTelOn,
					MenuCmnConst.kHomePhoneTelOut
				}
			);
			homeElectionBtn = new MenuGameObject ("Home/" + MenuCmnConst.kAnchorRight + "/Home_EllectionBtn",
				new List<string>{
					MenuCmnConst.kHomeAllBtnIconIn,
					MenuCmnConst.kHomeAllBtnIconOff,
					MenuCmnConst.kHomeAllBtnIconOn,
					MenuCmnConst.kHomeAllBtnIconOut
				}
			);
			// homeAnnouncePanel and homePhone are built above but are not put in this list.
			objList = new List<MenuGameObject> {
				homeAnnouncePanelBase,
				homeEventBanner,
				homeBannerList,
				homeCtrlBtn01,
				homeCtrlBtn02,
				homeCtrlBtn03,
				homeCtrlBtn04,
				homeCtrlBtn05,
				homeAllIconBtn,
				homeElectionBtn
			};

			_iconBtn = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn").GetComponent<Home_IconBtn> ();
			_eventBanner = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_EventBanner").GetComponent<Home_EventBanner> ();
			_bannerList = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList").GetComponent<Home_BannerList> ();
			_eventOpenCloseSprite = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_EventBanner"
				+ "/Ctrl_EventBanner_Pos/Ctrl_EventBanner/EventBannerPanel"
				+ "/Event_OpenClose").GetComponent<UISprite> ();
			// Touch and menu buttons are blocked before the news window opens. They are released
			// by the window's buttons and its close callback in NewInformation.
			_iconBtn.buttonIs ("btnIcon02").button.clickAction (() => {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				StartCoroutine (NewInformation ());
				return;
			});
			_iconBtn.buttonIs ("btnIcon04").button.clickAction (() => {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				StartCoroutine (DailyMissionWindow ());
				return;
			});
			// This handler blocks no input itself. The steps PresentBox runs block it:
			// GetSerialUrlSchemeAccess when serial data exists, and PresentBoxUpdate always.
			_iconBtn.buttonIs ("btnIcon01").button.clickAction (() => {
				StartCoroutine (PresentBox ());
				return;
			});
			// If both flags are true, both branches run. Sign event: enters Event with sceneType
			// 0. Quiz event: drops the network, raises _nowNetConect so banner downloads stop,
			// mutes character talk and opens the quiz window. The quiz window's callback restores
			// input and restarts BannarDownload if any banner still shows the placeholder.
			_iconBtn.buttonIs ("btnIcon05").button.clickAction (() => {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				if (_isSignEvent) {
					menuCommon.anotherEventTrans = true;
					EventRapData.sceneType = 0;
					menuCommon.subSceneChange ("Event", true, true);
				}
				if (_isQuizEvent) {
					NetworkManager.forceDisConnect ();
					_nowNetConect = true;
					menuCommon.character.torkEnable (false);
					StartCoroutine (Collabo.Collabo.GetInstance ().openQuizWindowHome (act_ => {
						NoTouchManager.noTouchEnable (false);
						menuCommon.character.torkEnable (true);
						menuCommon.buttonActive (true);
						// バナー画像のダウンロード処理開始
						if (bannarObjDic.Values.Any (d => !d.downloaded)) {
							_nowNetConect = false;
							StartCoroutine (BannarDownload ());
						}
					}));
				}
				return;
			});
			// Unlike button 05 and the election button, this goes to Event without setting
			// sceneType or anotherEventTrans.
			_eventBanner.buttonIs ("EventBannerPanel").button.clickAction (() => {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				menuCommon.subSceneChange ("Event", true, true);
				return;
			});
			// Confirmation window keyed by window button ids. Key 8 closes the window and calls
			// the community handler; key 16 only closes it. The close callback restores buttons
			// and touch in both cases.
			_iconBtn.buttonIs ("btnIcon03").button.clickAction (() => {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				var windowTitle = StringIchuManager.getString (enStr.Home_Home_Lobi_WindowTitle);
				var msg = StringIchuManager.getString (enStr.Home_Home_Lobi_Window);
				var wType = WindowManager.scrollType.kScroll01;
				var wActFunc = new Dictionary<int, Action> (){
					{ 8, () => {
							WindowManager.close ("Lobi");
							Lobi.officialCommunityHandler();
						}
					},
					{ 16, () => {
							WindowManager.close ("Lobi");
						}
					}
				};

				WindowManager.boxOpenId12 ("Lobi", windowTitle, msg, wType, wActFunc, () => {
					menuCommon.buttonActive (true);
					NoTouchManager.noTouchEnable (false);
				});

				return;
			});
			// Uses sceneType 4 with anotherEventTrans, the same route as banner transition type 6
			// in MakeBanner.
			Util.getComponentToObject<MenuButtonClickAction> (homeElectionBtn.gameObj.transform.FindChild ("Ctrl_Btn/Btn_Ellection").gameObject).clickAction (() => {
				NoTouchManager.noTouchEnable (true);
				menuCommon.anotherEventTrans = true;
				EventRapData.sceneType = 4;
				menuCommon.subSceneChange ("Event", true, true);
				return;
			});

			_scrollView = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList/Ctrl_BannerList_Pos/Scroll View").gameObject;
			_wrap = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList/Ctrl_BannerList_Pos").GetComponent<ScrollWrapCtrl> ();
			_panel = _scrollView.GetComponent<UIPanel> ();
			_btnLR = GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList/Ctrl_BannerList_Pos/Ctrl_BtnLR").gameObject;

			// The scroll helper is added only when it is missing. A second run of subStart
			// therefore reuses the existing component instead of stacking another.
			if (_btnLR.transform.FindChild ("Btn_BannerL").gameObject.GetComponent<ScrollViewScroll> () == null) {
				_btnLR.transform.FindChild ("Btn_BannerL").gameObject.AddComponent<ScrollViewScroll> ();
			}
			ScrollViewScroll _BtnMoveL = _btnLR.transform.FindChild ("Btn_BannerL").gameObject.GetComponent<ScrollViewScroll> ();
			_BtnMoveL.centerOnChild = _scrollView.transform.FindChild ("Ctrl_Link").GetComponent<UICenterOnChild> ();
			_BtnMoveL.scrollView = _scrollView.GetComponent<UIScrollView> ();
			_BtnMoveL.springpanel = _scrollView.GetComponent<SpringPanel> ();
			// Both arrows share one scroll view, centering component and spring panel, and get the
			// same 288 value. Only setPow's flag differs: true for the left arrow, false for the
			// right.
			_BtnMoveL.setPixelCenter (288f);
			_BtnMoveL.setPow (288f, true);
			if (_btnLR.transform.FindChild ("Btn_BannerR").gameObject.GetComponent<ScrollViewScroll> () == null) {
				_btnLR.transform.FindChild ("Btn_BannerR").gameObject.AddComponent<ScrollViewScroll> ();
			}
			ScrollViewScroll _BtnMoveR = _btnLR.transform.FindChild ("Btn_BannerR").gameObject.GetComponent<ScrollViewScroll> ();
			_BtnMoveR.centerOnChild = _scrollView.transform.FindChild ("Ctrl_Link").GetComponent<UICenterOnChild> ();
			_BtnMoveR.scrollView = _scrollView.GetComponent<UIScrollView> ();
			_BtnMoveR.springpanel = _scrollView.GetComponent<SpringPanel> ();
			_BtnMoveR.setPixelCenter (288f);
			_BtnMoveR.setPow (288f, false);

			// These defaults are what ProcessMain sees on its first pass. _first set to true makes
			// it run the once-only steps.
			_isQuizEvent = false;
			_isSignEvent = false;
			_isElectionEvent = false;
			_first = true;
			_nowNetConect = false;
			presentWarningCount = 0;
		}

		public override void subSceneEndFunc ()
		{

		}

		/// <summary>
		/// Exit coroutine. It starts out animations, stops the network and the announce ticker,
		/// waits for all of them, then releases banners and unused assets. Button 05 and the
		/// election button animate out only under the same flags that animated them in.
		/// </summary>
		public override IEnumerator subSceneTerminate ()
		{
			Collabo.Collabo.GetInstance().Dispose();

			MoveSubSceneOutAnimation ();
			// When NewInformation sent the user to the Friend screen's message box or approvals,
			// the shared character also plays its out clip.
			if (Menu.SubMenu.Friend.Friend.moveMessageBox || Menu.SubMenu.Friend.Friend.moveApproval) {
				play (menuCommon.Charactor01, _kAnimationOut);
			}
			// Raised before the forced disconnect, so a running BannarDownload loop stops instead
			// of starting the next image.
			_nowNetConect = true;
			NetworkManager.forceDisConnect ();
			play (homeAnnouncePanelBase, _kAnimationOut);
			play (homeEventBanner, _kAnimationOut);
			play (homeBannerList, _kAnimationOut);
			play (homeAllIconBtn, _kAnimationOut);
			play (homeCtrlBtn01, _kAnimationOut);
			play (homeCtrlBtn02, _kAnimationOut);
			play (homeCtrlBtn03, _kAnimationOut);
			play (homeCtrlBtn04, _kAnimationOut);
			if (_isSignEvent || _isQuizEvent) {
				play (homeCtrlBtn05, _kAnimationOut);
			}
			if (_isElectionEvent) {
				play (homeElectionBtn, _kAnimationOut);
			}
			// When the next scene is Event, the character, footer and status panel are switched
			// off at once rather than animated.
			if(MenuSceneInfo.nextSubScene == "Event"){
				play (menuCommon.Charactor01, _kAnimationOff);
				play (menuCommon.allFooterPanel, _kAnimationOff);
				play (menuCommon.statusPanel, _kAnimationOff);
			}

			menuCommon.character.torkEnd();
			menuCommon.oneLineInfoStop ( homeAnnouncePanel );
			homeAnnouncePanel.stop ();
			homeAnnouncePanel.isActive = false;

			// One frame passes first so the animations started above are running when isAllAnmEnd
			// is polled.
			yield return null;

			while (!isAllAnmEnd () || menuCommon.oneLineIsActive ( homeAnnouncePanel )) {
				yield return null;
			}

			// Banners are disposed only after the out animations end, because their textures stay
			// on screen until then.
			if (bannarObjDic != null) {
				foreach (var key in bannarObjDic.Keys) {
					bannarObjDic [key].Dispose (true);
				}
				bannarObjDic.Clear ();
				bannarObjDic = null;
			}
			if (mainBannerObjList != null) {
				mainBannerObjList.Clear ();
				mainBannerObjList = null;
			}
			// Unloading comes after the banner textures were detached above, so they are no longer
			// held by the home objects.
			yield return null;
			Resources.UnloadUnusedAssets ();
		}

		/// <summary>
		/// Drops the object references. Banner disposal is repeated here for the case where
		/// terminate did not run; when it did, the null checks skip it.
		/// </summary>
		public override void subDestroy ()
		{
			homeAnnouncePanelBase = null;
			homeEventBanner = null;
			homeBannerList = null;
			homeCtrlBtn01 = null;
			homeCtrlBtn02 = null;
			homeCtrlBtn03 = null;
			homeCtrlBtn04 = null;
			homeCtrlBtn05 = null;
			homeAllIconBtn = null;
			homeElectionBtn = null;
			if (bannarObjDic != null) {
				foreach (var key in  bannarObjDic.Keys) {
					bannarObjDic [key].Dispose (true);
				}
				bannarObjDic.Clear ();
				bannarObjDic = null;
			}
			if (mainBannerObjList != null) {
				mainBannerObjList.Clear ();
				mainBannerObjList = null;
			}
			Sys.Log ("Home:Destroy");
		}

		/// <summary>
		/// Icon buttons and the banner list follow active_. The event banner is enabled only when
		/// the dictionary exists, a type 2 banner is present and EventRapData.sceneType is not 255,
		/// independent of active_.
		/// </summary>
		public override void buttonActive(bool active_){
			_iconBtn.buttonActive (active_);
			if (bannarObjDic != null) {
				_eventBanner.buttonActive (EventRapData.sceneType != 255 && bannarObjDic.Values.Any (d_ => d_.bData.type == 2));
			} else {
				_eventBanner.buttonActive (false);
			}
			_bannerList.buttonActive (active_);
		}

		/// <summary>
		/// Main home sequence. Each step waits for the previous one, so popups appear one after
		/// another. Input stays blocked until near the end, and it is restored there only when the
		/// tutorial is finished.
		/// </summary>
		private IEnumerator ProcessMain ()
		{
			_nowNetConect = false;
			NoTouchManager.noTouchEnable (true);
			menuCommon.buttonActive (false);

			// Builds a seven-character mask with a single 1 at the weekday index, Sunday first.
			// For example, Wednesday gives "0001000".
			var weekobj = string.Empty;
			switch (TimeManager.getWeek ()) {
			case DayOfWeek.Sunday:
				weekobj = "1000000";
				break;

			case DayOfWeek.Monday:
				weekobj = "0100000";
				break;

			case DayOfWeek.Tuesday:
				weekobj = "0010000";
				break;

			case DayOfWeek.Wednesday:
				weekobj = "0001000";
				break;

			case DayOfWeek.Thursday:
				weekobj = "0000100";
				break;

			case DayOfWeek.Friday:
				weekobj = "0000010";
				break;

			case DayOfWeek.Saturday:
				weekobj = "0000001";
				break;
			}

			// Keeps daily quests active today whose week_object equals today's mask exactly,
			// ordered by sort_no. OneLineInfo, the icon 04 badge and DailyMissionWindow all read
			// this list, so it must be built before them.
			dailyData = DataManager.basicInfoData.master.m_daily_quest.Values.
				Where (val_ => TimeManager.dayActive (val_.op_date, val_.ed_date))
				.Where (val_ => val_.week_object == weekobj)
				.OrderBy (val_ => val_.sort_no).ToList ();

			menuCommon.bgm.addBgmCueList ("Sound001_02_002_002");
			menuCommon.bgm.play ("1");
			OneLineInfo ();

			_iconBtn.giftCount.text = DataManager.presentBoxCount ().ToString ();

			var presentWarning = string.Empty;
			// The warning text is built only after the tutorial, and only on the first pass or
			// when the box count changed since it was last recorded. Returning to home with an
			// unchanged count shows no warning.
			if (DataManager.isTutorialEnd ()) {
				if (_first || DataManager.presentBoxCount () != presentWarningCount) {
					presentWarningCount = (byte)DataManager.presentBoxCount ();
					presentWarning = DataManager.preBoxWarningStrGen ();
				}
			}


			// Containers are rebuilt on each pass and take only banners active today. Add throws
			// if two active banners share a banner_id.
			bannarObjDic = new Dictionary<ushort, BannerObj> ();
			mainBannerObjList = new List<BannerObj> ();

			Collabo.Collabo.GetInstance().initActive(menuCommon, false);

			DataManager.basicInfoData.master.m_banner.Values.Where (val_ => TimeManager.dayActive (val_.op_date, val_.ed_date)).ToList ().ForEach (val_ => {
				bannarObjDic.Add (val_.banner_id, new BannerObj (val_));
			});
			Event.EventTimeManager.getInstance ().setEventType ();

			// The sign event comes from its master date range, and the quiz event from the
			// collaboration instance initialised just above. A quiz swaps button 05's sprite for
			// one from the collaboration atlas.
			_isSignEvent = TimeManager.dayActive(DataManager.basicInfoData.master.m_event_sign.op_date, DataManager.basicInfoData.master.m_event_sign.ed_date)?true:false;
			_isQuizEvent = Collabo.Collabo.GetInstance().isActive;
			if (_isQuizEvent) {
				var sprite = homeCtrlBtn05.gameObj.transform.FindChild ("Ctrl_Icon/Btn_Icon05").GetComponent<UISprite> ();
				sprite.atlas = (ResourceManager.load2 ("Collabo_common").LoadAsset (DataManager.collaboAtlasName, typeof(GameObject)) as GameObject).GetComponent<UIAtlas> ();
				sprite.spriteName = "Collabo_Btn01";
			}
			homeCtrlBtn05.gameObj.SetActive (_isSignEvent || _isQuizEvent);
			_isElectionEvent = Event.Event.isElectionOpen ();
			homeElectionBtn.gameObj.SetActive (_isElectionEvent);

			// For main banners, the wrapper is sized to the banner count and MakeBanner fills each
			// slot. The coroutine then waits until checkName's callback reports that the slot
			// names are set.
			mainBannerObjList = bannarObjDic.Values.Where (d_ => d_.bData.type == 1).ToList ();
			if (mainBannerObjList.Count > 0) {
				_wrap.scrollMax = mainBannerObjList.Count;
				_wrap.nameChangeAct = MakeBanner;
				_wrap.init (1, true);
				var check = false;
				_wrap.checkName (true, () => {
					check = true;
				});
				while (!check) {
					yield return null;
				}

				// With a single banner there is nothing to scroll. The arrows are hidden, dragging
				// is disabled on both links, and the spring panel is aimed at x = 288 and enabled.
				if (mainBannerObjList.Count == 1) {
					_btnLR.SetActive (false);
					_wrap.link01.GetComponent<UIDragScrollView> ().enabled = false;
					_wrap.link02.GetComponent<UIDragScrollView> ().enabled = false;
					GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList/Ctrl_BannerList_Pos/Scroll View").gameObject.GetComponent<SpringPanel> ().target = new Vector3 (288f, 0, 0);
					GameObject.Find ("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList/Ctrl_BannerList_Pos/Scroll View").gameObject.GetComponent<SpringPanel> ().enabled = true;
				} else {
					// With several banners, each centering plays the click sound. BannerMove swaps
					// this out around its automatic scroll.
					_wrap.centerJusteAct = () => {
						ResidentCueManager.clickPlay ();
					};
				}
			} else {
				// With no main banners, the list and its arrows are hidden.
				_wrap.setActive (false);
				_btnLR.SetActive (false);
			}
			// Only the first type 2 banner is drawn in the event panel. The open/close sprite ends
			// in 0 when such a banner exists and in 1 when none does.
			if (bannarObjDic.Values.Any (d_ => d_.bData.type == 2)) {
				var tmp = bannarObjDic.Values.Where (d_ => d_.bData.type == 2).First ();
				tmp.bannerObj = _eventBanner.buttonIs ("EventBannerPanel").gameObj.transform.FindChild ("Img_Banner01").gameObject;
				tmp.tex = _eventBanner.buttonIs ("EventBannerPanel").gameObj.transform.FindChild ("Img_Banner01").gameObject.GetComponent<UITexture> ();
				tmp.set ();
				_eventOpenCloseSprite.spriteName = "Home_EventOpenClose_0";
				_eventBanner.buttonActive (true);
			} else {
				_eventBanner.buttonActive (false);
				_eventOpenCloseSprite.spriteName = "Home_EventOpenClose_1";
			}

			// One flag per asynchronous load. All three share error, so if several loads fail the
			// last callback to run decides the reported error.
			var wait = true;
			var wait2 = true;
			var wait3 = true;
			ErrorObject error = null;
			menuCommon.character.loadingAsync (DataManager.leaderCardInfo.card_id, () => {
				wait = false;
			}, (e_) => {
				wait = false;
				error = e_;
			});
			// The solo and pair data loads are requested only once resource creation is idle.
			while(ResourceManager.isResourceCreate()){
				yield return 0;
			}
			menuCommon.character.loadingSoloJsonAsync( DataManager.leaderCardInfo.card_id, () => {
				wait2 = false;
			} , (e_) => {
				wait2 = false;
				error = e_;
			});
			menuCommon.character.loadingPairJsonAsync (DataManager.leaderCardInfo.card_id, () => {
				wait3 = false;
			} , (e_) => {// error
				wait3 = false;
				error = e_;
			});
			while (wait || wait2 || wait3) {
				yield return null;
			}
			// Any load failure shows the error window and, after it closes, leaves for Title. It
			// also stores lostFileCheck = 1 and saves required info; the rest of the sequence is
			// skipped.
			if (error != null) {
				var errorWait = true;
				ErrorManager.openErrorWindow(error, () =>{
					errorWait = false;
				});
				while (errorWait) {
					yield return null;
				}

				menuCommon.subSceneEndNextSceneIs ("Title");
				Sys.Log ("欠損チェックを行う必要あり17");
				DataManager.requiredInfoData.lostFileCheck = 1;
				DataManager.requiredInfoUpdate();

				yield break;
			}
			wait = true;
			// Talk scene creation must finish before the phone is attached and torkStart runs near
			// the end.
			menuCommon.character.createSceneTorkAsync (1001, () => {
				wait = false;
			});
			while (wait) {
				yield return null;
			}
			menuCommon.character.phone = homePhone;


			menuCommon.oneLineInfoAutoPlay (null, homeAnnouncePanel);

			// After the tutorial, the first pass refreshes scout flags and the daily reset. Friend
			// data is then fetched so the icon badges below reflect current counts.
			if (DataManager.isTutorialEnd ()) {
				if (_first) {
					DataManager.ScoutFlagUpdate ();
					DataManager.dailyReset ();
				}
				var rator = GetNewMessage ();
				while (rator.MoveNext ()) {
					yield return null;
				}
				// The icon 02 badge is off only when there are no new messages, no new approval,
				// and neither home flag 3 nor 4 is set. NewInformation reapplies this rule when
				// its window closes.
				_iconBtn.buttonIs ("btnIcon02").newIcon.play (Menu.SubMenu.Friend.Friend.newMessage <= 0 && !Menu.SubMenu.Friend.Friend.isNewApproval && !DataManager.NewHome (3) && !DataManager.NewHome (4) ? _kAnimationOff : _kAnimationOn);
				// The badge is off when the count of today's quests minus the count of completed
				// entries is zero. For example, 3 quests and 3 completions turn it off, and 3
				// quests with 1 completion turn it on.
				_iconBtn.buttonIs ("btnIcon04").newIcon.play ((dailyData.Count () - DataManager.basicInfoData.user.u_daily_quest.Count == 0) ? _kAnimationOff : _kAnimationOn);
				// Icon01 is used when fewer than 100 presents are recorded and none is past the
				// 50-day check; otherwise Icon02. The badge plays only when the recorded count is
				// above zero.
				_iconBtn.buttonIs ("btnIcon01").newIcon.gameObj.GetComponent<UISprite> ().spriteName = presentWarningCount < 100 && !DataManager.presentBoxOverDays (50) ? "Home_Icon01" : "Home_Icon02";
				_iconBtn.buttonIs ("btnIcon01").newIcon.play (presentWarningCount <= 0 ? _kAnimationOff : _kAnimationOn);
			}
			
			// シリアル情報を取得
			if (DataManager.isTutorialEnd ()) {
				// Serial codes are sent before the entry animations; their results are shown later
				// by Serialwindow in the popup sequence.
				yield return StartCoroutine (GetSerialUrlSchemeAccess ());
			}
			
			// If the footer is not shown, it plays Open and then In. If it is shown but closed, it
			// plays In. Both paths set the close/open button sprite to its _0 variant.
			if (!menuCommon.allFooterPanel.isAnmSts (_kAnimationIn)) {
				play (menuCommon.footerPanel, "Open", () => {
					menuCommon.allFooterPanel.play (_kAnimationIn);
					menuCommon.panelButtonIs ("closeOpenButton").changeSprite ("MenuCmn_Btn09_0");
				});
			} else {
				if (menuCommon.footerPanel.isAnmSts (_kAnimationClose)) {
					menuCommon.footerPanel.play (_kAnimationIn);
					menuCommon.panelButtonIs ("closeOpenButton").changeSprite ("MenuCmn_Btn09_0");
				}
			}
			play (menuCommon.titlePanel, _kAnimationOff);
			play (menuCommon.announcePanel, _kAnimationOff);
			play (menuCommon.statusPanel, _kAnimationIn);

			SetTopCharAnimation ();

			play (homeAnnouncePanelBase, _kAnimationIn);
			play (homeEventBanner, _kAnimationIn);
			play (homeBannerList, _kAnimationIn);
			play (homeAllIconBtn, _kAnimationIn);
			play (homeCtrlBtn01, _kAnimationIn);
			play (homeCtrlBtn02, _kAnimationIn);
			play (homeCtrlBtn03, _kAnimationIn);
			play (homeCtrlBtn04, _kAnimationIn);
			if (_isSignEvent || _isQuizEvent) {
				play (homeCtrlBtn05, _kAnimationIn);
			}
			if (_isElectionEvent) {
				play (homeElectionBtn, _kAnimationIn);
			}
			play (menuCommon.fuki01, _kAnimationOff);

			// Banner downloads start only after the entry animations end, and only if no request
			// raised _nowNetConect meanwhile.
			while (!isAllAnmEnd ()) {
				yield return 0;
			}

			if (!_nowNetConect) {
				StartCoroutine (BannarDownload ());
			}


			// The news window opens only on the first pass after the tutorial, with the non-event
			// title, no delay and without its own input handling.
			if (DataManager.isTutorialEnd () && _first) {
				DataManager.GrowthPushTrackEvent ("DiskNuber", DataManager.userStatus.disc_total ().ToString ());
				yield return StartCoroutine (EventInfo (DataManager.staticInfoData.url_news, 0f, false, false));
			}
			if (_first) {
				_first = false;
			}

			var isActiveLogin = false;
			byte loginDays = 0;
			// The callback's values are read on the following lines. Either the normal bonus or
			// any special bonus data triggers loginBonus.
			DataManager.isLoginBonusActive (( active_, days_) => {
				isActiveLogin = active_;
				loginDays = days_;
			});
			var spLoginData = DataManager.specialLoginBonusData ();

			if (isActiveLogin || spLoginData != null) {
				yield return StartCoroutine (loginBonus (isActiveLogin, loginDays, spLoginData)); // ログインボーナス処理
			}

			// シリアル情報確認
			if (DataManager.isTutorialEnd ()) {
				yield return StartCoroutine (Serialwindow ());
			}

			// ゲスト -> アカウント引き継ぎ確認
			if (DataManager.isTutorialEnd () && DataManager.basicInfoData.user.transfer_code_flag == 0) {
				yield return StartCoroutine (AssumptionConfWindow ());
			}

			// 絆情報チェック
			if (DataManager.fripoData != null) {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				if (DataManager.fripoData.support_friend_point != 0 && DataManager.fripoData.good_friend_point != 0) {
					yield return StartCoroutine (Pointwindow (enStr.Home_Home_SupportTorebian_WindowTitle));
				} else {
					if (DataManager.fripoData.support_friend_point != 0) {
						yield return StartCoroutine (Pointwindow (enStr.Home_Home_Support_WindowTitle));
					}
					if (DataManager.fripoData.good_friend_point != 0) {
						yield return StartCoroutine (Pointwindow (enStr.Home_Home_Torebian_WindowTitle));
					}
				}
				DataManager.fripoData = null;
			}

			// プレゼントボックス有効期限警告
			if (presentWarning != string.Empty) {
				NoTouchManager.noTouchEnable (true);
				menuCommon.buttonActive (false);
				wait = true;
				yield return new WaitForSeconds (0.35f);
				WindowManager.beltMOpen ("PresentWarning", presentWarning, () => {
					wait = false;
				});
				while (wait) {
					yield return null;
				}
			}

			// Tutorial steps 3, 4, 5 and 7 each run their tutorial, wait a frame and then simulate
			// a footer button click. A tutorial error that maps to title return sets the next
			// scene to Title. Other ids do nothing here.
			if (!DataManager.isTutorialEnd ()) {
				Sys.Log ("チュートリアルID:" + DataManager.tutorialId);
				switch (DataManager.tutorialId) {
				case 3:// 初ホーム
					yield return StartCoroutine (menuCommon.tutorial.menuTutorial00 ((er) => {
						if (er != null && ErrorManager.errorAction (er) == ConstManager.kErrorActionTitleReturn) {
							menuCommon.subSceneEndNextSceneIs ("Title");
						}
					}));
					yield return null;
					GameObject.Find ("MenuCmn/UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu").SendMessage ("OnClick");
					break;
				case 4:// 人探しチュートリアル開始イベント
					yield return StartCoroutine (menuCommon.tutorial.menuTutorial09 ((er) => {
						if (er != null && ErrorManager.errorAction (er) == ConstManager.kErrorActionTitleReturn) {
							menuCommon.subSceneEndNextSceneIs ("Title");
						}
					}));
					yield return null;
					GameObject.Find ("MenuCmn/UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu").SendMessage ("OnClick");
					break;
				case 5:// キャラ交換チュートリアル
					yield return StartCoroutine (menuCommon.tutorial.menuTutorial17 ((er) => {
						if (er != null && ErrorManager.errorAction (er) == ConstManager.kErrorActionTitleReturn) {
							menuCommon.subSceneEndNextSceneIs ("Title");
						}
					}));
					yield return null;
					GameObject.Find ("MenuCmn/UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_05Scout").SendMessage ("OnClick");
					break;

				case 7:// パラメータ上昇アイテムチュートリアル
					yield return StartCoroutine (menuCommon.tutorial.menuTutorial21 ((er) => {
						if (er != null && ErrorManager.errorAction (er) == ConstManager.kErrorActionTitleReturn) {
							menuCommon.subSceneEndNextSceneIs ("Title");
						}
					}));
					yield return null;
					GameObject.Find ("MenuCmn/UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu").SendMessage ("OnClick");
					break;
					
				case 8:
					Sys.Log ("チュートリアルend");
					break;
				}
			} else {
				// チュートリアルが終わっている時はリクエ出す
				var flg = false;
				// The review prompt is requested first. The home-in message is requested only when
				// that returned false and the once-per-home flag is still clear, and sending it
				// sets the flag.
				flg = DataManager.growthMessageReviewRequest ("GM_HomeReview", true);
				if (!flg && !DataManager.growthMessageOnceInHome) {
					DataManager.growthMessageRequest ("GM_HomeIn");
					DataManager.growthMessageOnceInHome = true;
				}
			}

			menuCommon.character.torkStart ();
			// Input is restored here only after the tutorial. During the tutorial the flows above
			// own input.
			if (DataManager.isTutorialEnd ()) {
				MenuCmn.newfooterDataUpdate = true;
				DataManager.ScoutFlagUpdate ();
				NoTouchManager.noTouchEnable (false);
				menuCommon.buttonActive (true);
			}


			// The main loop is entered only after the tutorial, so during the tutorial ProcessMain
			// ends here without looping.
			if (DataManager.isTutorialEnd ()) {
				status = kStatus._kMainLoop;
			}
			// Auto-scroll starts only with two or more main banners. It runs until status leaves
			// the main loop, as does the per-frame event time update below.
			if (mainBannerObjList.Count > 1) {
				StartCoroutine (BannerMove ());
			}
			while (status == kStatus._kMainLoop) {
				Event.EventTimeManager.getInstance ().update ();
				yield return null;
			}
		}

		/// <summary>
		/// バナー画像を取得して設定を行う 
		/// </summary>
		/// <returns>The banar download.</returns>
		private IEnumerator BannarDownload ()
		{
			// Fetches banners one at a time in dictionary order. The check before each one stops
			// the loop when any request is active or _nowNetConect is set, without cancelling a
			// download already under way.
			foreach (var Obj in bannarObjDic) {
				if (NetworkManager.isNetworkActive () || _nowNetConect) {
					Sys.Log ("バナーダウンロードブレイク");
					break;
				}
				Sys.Log ("バナーダウンロード中" + Obj.Value.bData.img_url);
				yield return StartCoroutine (ImageDownLoad (Obj.Key, Obj.Value.bData.img_url));
			}
		}

		/// <summary>
		/// バナー自動スクロール　ウィンドウ開いてると自動化スクロールさせないように
		/// </summary>
		/// <returns>The move.</returns>
		private IEnumerator BannerMove ()
		{
			// Once set, touch makes the next five-second cycle skip its scroll and then clears
			// again.
			var touch = false;
			
			while (status == kStatus._kMainLoop) {
				yield return new WaitForSeconds (5f);
				// Any touch changed within the last five seconds counts as user activity.
				for (var i = 0; i < Input.touchCount; i++) {
					if (Input.GetTouch (i).deltaTime < 5f) {
						touch = true;
					}
				}
				if (!touch) {
					// Centering sound is silenced during the automatic step and restored after
					// half a second, so only user-driven centering clicks.
					_wrap.centerJusteAct = () => {
					};
					yield return null;
					// Scrolls by simulating a click on the left arrow's ScrollViewScroll.
					_btnLR.transform.FindChild ("Btn_BannerL").gameObject.SendMessage ("OnClick");
					yield return new WaitForSeconds (0.5f);
					// If the screen left the main loop during the pause, the loop exits before
					// restoring the sound action.
					if (status != kStatus._kMainLoop) {
						break;
					}
					_wrap.centerJusteAct = () => {
						ResidentCueManager.clickPlay ();
					};
				} else {
					touch = false;
				}
			}
		}

		/// <summary>
		/// ログインボーナス処理
		/// </summary>
		/// <returns>The bonus.</returns>
		private IEnumerator loginBonus (bool nmlLoginBonus_, byte day_, List<SpLoginData> spLoginBonusData_)
		{
			// Shows the monthly login sheet when nmlLoginBonus_ is set, then each special sheet in
			// list order. The monthly sheet's animation serves as the first previous page for the
			// special sequence, so its cleanup waits until the special sheets are done.
			MenuGameObject lbAnim = null;
			GameObject ctrlLink = null;
			GameObject infoParts = null;
			var dayList = new List<loginBonusInfoCtl> ();

			var spDayList = new List<loginBonusInfoCtl> ();

			GameObject lbBase = null;
			GameObject maskBase = null;
			GameObject spLbBase = null;

			// Treated as active only when the list exists and holds at least one entry.
			var isActiveSpecialLogin = (spLoginBonusData_ != null && spLoginBonusData_.Count > 0) ? true : false; // 期間限定ログインボーナス確認

			if (nmlLoginBonus_) {
				var centerObj = GameObject.Find ("Home/UI Root/UICamera/AnchorCenter");
				var tmp = ResourceManager.load ("Data/UI/Home/Home_LoginBonus") as GameObject;
				var tmpMask = ResourceManager.load ("Data/UI/Home/Home_LoginMask") as GameObject;

				lbBase = NGUITools.AddChild (centerObj, tmp);
				lbBase.name = "Home_LoginBonus";
				maskBase = NGUITools.AddChild (centerObj, tmpMask);
				maskBase.name = "Home_LoginMask";

				var ctrlAnim = lbBase.transform.FindChild ("Ctrl_Anim").gameObject;
				lbAnim = new MenuGameObject (ctrlAnim, new List<string>{
				"FeedPage_Act",
				"FeedPage_In",
				"FeedPage_Off",
				"FeedPage_On",
				"FeedPage_Out"
				});

				var loginImgObj = ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_Scale/Img_LoginImg/").gameObject;
				var loginImg = loginImgObj.GetComponent<UITexture> ();
				var month = TimeManager.virtualNowDate ().Month;
				// The image name uses the two-digit month. For example, April gives
				// "LoginImg_04_01".
				var imgName = string.Format ("LoginImg_{0:00}_01", month);
				// カスタムデバッグ有効対応
				if (DataManager.customDebug) {
					var tmp2 = DateTime.Parse (DataManager.userData.birthday);
					var yy = tmp2.Year;
					if (yy == 1802) {
						if (Regex.IsMatch (DataManager.userData.self_introduction, "^LoginImg_[0-9]{2}_01$")) {
							Sys.Log ("カスタムデバッグ：ログインボーナス画像変更");
							imgName = DataManager.userData.self_introduction;
							month = int.Parse (imgName.Split (new []{ '_' }) [1]);
						}
					}
				}
				loginImg.mainTexture = ResourceManager.load2 (imgName).LoadAsset (imgName, typeof(Texture2D)) as Texture2D;
				var monthLabel = ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_Scale/LabelS_MonthNum").GetComponent<UILabel> ();
				monthLabel.text = month.ToString ();
				// One cell per day of the shown month in the current year. For example, 28 cells
				// for February of a non-leap year. Cells past the m_loginbonus_item count are
				// turned off.
				var daysInMonth = DateTime.DaysInMonth (TimeManager.virtualNowDate ().Year, month);
				ctrlLink = ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_Scale/Ctrl_Link").gameObject;

				infoParts = ResourceManager.load ("Data/UI/Home/Home_LoginInfo") as GameObject;
				var loginMax = DataManager.basicInfoData.master.m_loginbonus_item.Count;
				int i;
				dayList = new List<loginBonusInfoCtl> ();
				loginBonusInfoCtl nowGet = null;
				// For day_ = 3, cells 0 and 1 become haved days 1 and 2, cell 2 is the current day
				// 3, and later cells are future. nowGet is set only when day_ falls between 1 and
				// the smaller of daysInMonth and loginMax.
				for (i = 0; i < daysInMonth; i++) {
					var objName = string.Format ("Link_Obj{0:00}", i + 1);
					var partsTmp = ctrlLink.transform.FindChild (objName).gameObject;
					var tmp2 = NGUITools.AddChild (partsTmp, infoParts);
					tmp2.name = "Home_LoginInfo";
					dayList.Add (new loginBonusInfoCtl (tmp2));
					if (i < loginMax) {
						if (i < day_ - 1) {
							dayList [i].haved (i + 1);
							play (dayList [i].anmObj, _kAnimationOn);
						} else if (i == day_ - 1) {
							dayList [i].nowGet (i + 1);
							nowGet = dayList [i];
						} else {
							dayList [i].future (i + 1);
						}
					} else {
						dayList [i].off ();
					}
					// Yields on cells 0, 3, 6 and so on, spreading object creation over frames.
					if (i % 3 == 0) {
						yield return 0;
					}
				}
				yield return 0;
				var time = 0f;
				while (time < 0.2f) {
					time += TimeManager.deltaTime ();
					yield return 0;
				}
				play (lbAnim, _kAnimationIn);
				ResidentCueManager.menuSePlay (1);
				while (!isAllAnmEnd ()) {
					yield return 0;
				}
				var kumaMonth = month;
				// The voice index is limited to 1 through 12; any other month uses 6.
				if (kumaMonth < 1 || kumaMonth > 12) {
					kumaMonth = 6;
				}
				ResidentCueManager.kumaVoicePlay (kumaMonth);
				var touchScreen = new MenuGameObject (ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_TouchScreen").gameObject, new List<string>{
				"LabelAlpha_Off",
				"LabelAlpha_On"
				});
				play (touchScreen, _kAnimationOn);
				// The sheet waits for any touch before the stamp animation.
				while (Input.touchCount <= 0) {
					yield return 0;
				}
				play (touchScreen, _kAnimationOff);
				time = 0f;
				while (time < 1f) {
					time += TimeManager.deltaTime ();
					yield return 0;
				}
				ResidentCueManager.kumaVoiceStop ();
				play (nowGet.anmObj, _kAnimationIn);
				ResidentCueManager.commonSePlay ("17_1");
				while (!isAllAnmEnd ()) {
					yield return 0;
				}
				play (nowGet.anmObj, _kAnimationOn);
				time = 0f;
				while (time < 1f) {
					time += TimeManager.deltaTime ();
					yield return 0;
				}
				// The window text inserts the current day's item name. Key 4 closes the window,
				// and the close callback releases the wait.
				var windowWait = true;
				var getString = string.Format (StringIchuManager.getString (enStr.Home_Home_LoginGet_Window), nowGet.itemName);
				WindowManager.boxOpenId12 (
					"loginWindow",
					StringIchuManager.getString (enStr.Home_Home_LoginGet_WindowTitle),
					getString,
					WindowManager.scrollType.kScroll01,
					new Dictionary<int, Action> (){
					{4, () => {
							WindowManager.close("loginWindow");
						}
					}
				},
					() => {
						windowWait = false;
					}
				);
				while (windowWait) {
					yield return 0;
				}
				// Without special bonuses, the monthly sheet is torn down here and the user's
				// bonus data is cleared and saved. Otherwise both are deferred to the special
				// branch.
				if (!isActiveSpecialLogin) {
					play (lbAnim, _kAnimationOut);
					ResidentCueManager.menuSePlay (1);
					while (!isAllAnmEnd ()) {
						yield return 0;
					}
					yield return 0;
					for (i = 0; i < dayList.Count; i++) {
						dayList [i].terminate ();
						if (i % 2 == 0) {
							yield return 0;
						}
					}
					dayList.Clear ();
					dayList = null;
					yield return 0;
					Destroy (lbBase);
					Destroy (maskBase);
					yield return 0;
					DataManager.basicInfoData.user.u_loginbonus = null;
					DataManager.basicInfoDataUpdate ();
				}
			}

			// Sheet k plays On, the previous page plays Act, and the item is granted. The previous
			// page then goes Off, and the sheet built one step earlier is terminated. For k = 0,
			// the previous page is the monthly sheet animation.
			if (isActiveSpecialLogin) { // 期間限定ログインボーナス表示
				MenuGameObject nowBonus = null;
				MenuGameObject nextBonus = null;
				spLoginBonusSheet before = null;
				var spCnt = 0;
				for (spCnt = 0; spCnt < spLoginBonusData_.Count; spCnt++) {
					var current = new spLoginBonusSheet (this, spLoginBonusData_ [spCnt]);
					current.createGameObject ();
					current.textureSet ();
					yield return StartCoroutine (current.partsSet ());
					nowBonus = spCnt == 0 ? lbAnim : nextBonus;
					nextBonus = current.spLbAnim;
					play (nextBonus, _kAnimationOn);
					while (!isAllAnmEnd ()) {
						yield return 0;
					}
					var time = 0f;
					while (time < 0.8f) {
						time += TimeManager.deltaTime ();
						yield return 0;
					}
					play (nowBonus, "Act");
					ResidentCueManager.menuSePlay (1);
					while (!isAllAnmEnd ()) {
						yield return 0;
					}
					time = 0f;
					while (time < 0.8f) {
						time += TimeManager.deltaTime ();
						yield return 0;
					}
					yield return StartCoroutine (current.itemGet ());
					var offWait = true;
					play (nowBonus, _kAnimationOff, () => {
						offWait = false;
					}
					);
					while (offWait) {
						yield return 0;
					}
					if (before != null) {
						yield return StartCoroutine (before.terminate ());
					}
					before = current;
					yield return 0;
				}
				// After the loop, the last sheet plays Out. The monthly cells, if they are still
				// present, and the last special sheet are released, then both bonus data entries
				// are cleared and saved.
				play (nextBonus, _kAnimationOut);
				ResidentCueManager.menuSePlay (1);
				while (!isAllAnmEnd ()) {
					yield return 0;
				}
				yield return 0;
				// dayList is non-null here only when the monthly sheet was built, because its
				// cleanup was skipped above.
				if (dayList != null) {
					for (var i = 0; i < dayList.Count; i++) {
						dayList [i].terminate ();
						if (i % 2 == 0) {
							yield return 0;
						}
					}
					dayList.Clear ();
					dayList = null;
					yield return 0;
					Destroy (lbBase);
					Destroy (maskBase);
					yield return 0;
				}
				yield return 0;
				if (before != null) {
					yield return StartCoroutine (before.terminate ());
				}
				nowBonus = null;
				nextBonus = null;
				DataManager.basicInfoData.user.u_loginbonus = null;
				DataManager.basicInfoData.user.u_loginbonus_special = null;
				DataManager.basicInfoDataUpdate ();
			}
			yield return 0;
		}

		/// <summary>
		/// ホーム画面でもお知らせがあるように
		/// </summary>
		/// <returns>The new message.</returns>
		private IEnumerator GetNewMessage ()
		{
			// Pumps the friend list iterator one step per frame. Values it yields are not run as
			// Unity instructions, so each of its steps costs exactly one frame.
			var rator = Menu.SubMenu.Friend.Friend.getInstance ().getFriendDataList ();
			while (rator.MoveNext ()) {
				yield return false;
			}
		}

		/// <summary>
		/// お知らせ本体
		/// </summary>
		/// <returns>The information.</returns>
		private IEnumerator NewInformation ()
		{
			// yesNo is always true, so the comparison and the assignments below use true.
			var yesNo = true;
			string windowTitle = StringIchuManager.getString (enStr.Home_Home_NewInfo_WindowTitle);
			GameObject infoObj = ResourceManager.load ("Data/UI/Home/Home_LinkWinL_NewInfo") as GameObject;
			var wType = WindowManager.scrollType.kScroll01;
			var wActFunc = new Dictionary<int, Action> (){
				{ 1, () => {
					WindowManager.close ("NewInfo");
					menuCommon.buttonActive (true);
				}
				}
			};

			// Closing the window marks the home news flags as seen and recomputes the icon 02
			// badge with the same rule ProcessMain uses.
			WindowManager.boxOpenId21 ("NewInfo", windowTitle, infoObj, wType, wActFunc, () => {
				DataManager.HomeNewUpdate ();
				_iconBtn.buttonIs ("btnIcon02").newIcon.play (Menu.SubMenu.Friend.Friend.newMessage <= 0 && !Menu.SubMenu.Friend.Friend.isNewApproval && !DataManager.NewHome (3) && !DataManager.NewHome (4) ? _kAnimationOff : _kAnimationOn);
				Sys.Log ("終了処理");
				NoTouchManager.noTouchEnable (false);
			});
			// The body object exists only after the window is built, one frame after opening.
			yield return null;
			var newInfo = WindowManager.bodyObject ("NewInfo");
			// Message and approval rows show their counts substituted into the format text, or a
			// fallback text when the count is zero.
			if (Menu.SubMenu.Friend.Friend.newMessage > 0) {
				newInfo.transform.FindChild ("Ctrl_MessagePanel/Text_Panel/Label_Message").gameObject.GetComponent<UILabel> ().text = Util.replaceMulti (StringIchuManager.getString (17504U), new string[]{ Util.padInt2Str (Menu.SubMenu.Friend.Friend.newMessage, 1) });
			} else {
				newInfo.transform.FindChild ("Ctrl_MessagePanel/Text_Panel/Label_Message").gameObject.GetComponent<UILabel> ().text = StringIchuManager.getString (17505U);
			}
			if (Menu.SubMenu.Friend.Friend.newApproval > 0) {
				newInfo.transform.FindChild ("Ctrl_Friend/Text_Panel/Label_Friend").gameObject.GetComponent<UILabel> ().text = Util.replaceMulti (StringIchuManager.getString (17506U), new string[]{ Util.padInt2Str (Menu.SubMenu.Friend.Friend.newApproval, 1) });
			} else {
				newInfo.transform.FindChild ("Ctrl_Friend/Text_Panel/Label_Friend").gameObject.GetComponent<UILabel> ().text = StringIchuManager.getString (17507U);
			}
			// With no recorded free scout date, the same text is shown as when the recorded date
			// is past the day boundary.
			if (DataManager.userStatus.last_free_scout_date.HasValue) {
				newInfo.transform.FindChild ("Ctrl_Scout/Text_Panel/Label_Scout").gameObject.GetComponent<UILabel> ().text = StringIchuManager.getString (!TimeManager.isOverDay (DataManager.userStatus.last_free_scout_date.Value) ? 17509U : 17508U);
			} else {
				newInfo.transform.FindChild ("Ctrl_Scout/Text_Panel/Label_Scout").gameObject.GetComponent<UILabel> ().text = StringIchuManager.getString (17508U);
			}
			newInfo.transform.FindChild ("Ctrl_Event/Text_Panel/Label_Event").gameObject.GetComponent<UILabel> ().text = StringIchuManager.getString (!DataManager.NewHome (4) ? 17511U : 17510U);
			newInfo.transform.FindChild ("Ctrl_MessagePanel/NewIcon").gameObject.SetActive (Menu.SubMenu.Friend.Friend.newMessage > 0);
			newInfo.transform.FindChild ("Ctrl_Friend/NewIcon").gameObject.SetActive (Menu.SubMenu.Friend.Friend.isNewApproval == yesNo);
			newInfo.transform.FindChild ("Ctrl_Scout/NewIcon").gameObject.SetActive (DataManager.NewHome (3));
			newInfo.transform.FindChild ("Ctrl_Event/NewIcon").gameObject.SetActive (DataManager.NewHome (4));
			// Click components are added here because the window body comes from a prefab. Each
			// row closes the window and then routes to Friend, Scout or the news view.
			newInfo.transform.FindChild ("Ctrl_MessagePanel/Ctrl_Btn").gameObject.AddComponent<MenuButtonClickAction> ();
			newInfo.transform.FindChild ("Ctrl_Friend/Ctrl_Btn").gameObject.AddComponent<MenuButtonClickAction> ();
			newInfo.transform.FindChild ("Ctrl_Scout/Ctrl_Btn").gameObject.AddComponent<MenuButtonClickAction> ();
			newInfo.transform.FindChild ("Ctrl_Event/Ctrl_Btn").gameObject.AddComponent<MenuButtonClickAction> ();

			newInfo.transform.FindChild ("Ctrl_MessagePanel/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction> ().clickAction (() => {
				WindowManager.close ("NewInfo");
				Menu.SubMenu.Friend.Friend.moveMessageBox = yesNo;
				menuCommon.subSceneChange ("Friend", false, false);
				return;
			});
			newInfo.transform.FindChild ("Ctrl_Friend/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction> ().clickAction (() => {
				WindowManager.close ("NewInfo");
				Menu.SubMenu.Friend.Friend.moveApproval = yesNo;
				menuCommon.subSceneChange ("Friend", false, false);
				return;
			});
			newInfo.transform.FindChild ("Ctrl_Scout/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction> ().clickAction (() => {
				WindowManager.close ("NewInfo");
				menuCommon.subSceneChange ("Scout", false, false);
				return;
			});
			newInfo.transform.FindChild ("Ctrl_Event/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction> ().clickAction (() => {
				WindowManager.close ("NewInfo");
				// The event row reopens news with a 0.25 second delay, the event title and its own
				// input handling.
				StartCoroutine (EventInfo (DataManager.staticInfoData.url_news, 0.25f, true, true));
				return;
			});
		}

		/// <summary>
		/// お知らせ画像戻りボタンのウィンドゥー
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="url_">URL</param>
		private IEnumerator EventInfo (string url_, float delay_ = 0f, bool fEvent = true, bool noTouch = true)
		{
			// Opens a web view window on url_ and waits for it to close. A "success" message
			// refreshes base info from the server before the coroutine ends; any other message
			// ends it at once.
			var wait = true;
			message = string.Empty;
			var title = StringIchuManager.getString (enStr.Home_Home_EventInfo_WindowTitle);
			// fEvent false selects the title used for the first-visit news.
			if (fEvent == false) {
				title = StringIchuManager.getString (30020U);
			}

			if (noTouch) {
				menuCommon.buttonActive (false);
				NoTouchManager.noTouchEnable (true);
			}

			yield return new WaitForSeconds (delay_);

			// The callback is stored on WindowManager and replaced on every call, so only the
			// latest window's messages reach this method.
			WindowManager.webViewCallBack = msg =>
			{
				Sys.Log(msg);
				message = msg;
			};
			WindowManager.boxOpenId21 ("webViewInfo", title,
				null, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>() {
				{1, () => {
					WindowManager.close("webViewInfo");
				}
				}
			},
				() =>
				{
					switch (message)
					{
						case "success":
							{
								// ネット接続してデータを更新
								Sys.Log("基盤情報取得");
								LoadingCtlManager.connectingDraw (true);
								// The success callback replaces basicInfoData, recalculates
								// products and ends the connection. It then updates the gift count
								// and releases the wait.
								NetworkManager.baseInfoAccess (
									(data, gZip) =>
									{
										Sys.Log("基盤情報取得完了！");
										DataManager.basicInfoData = data;
										// ProductData更新
										DataManager.calcNowProduct ();
										// 通信状態を非通信中に変更
										NetworkManager.end();
										_iconBtn.giftCount.text = DataManager.presentBoxCount().ToString();
										// ローディング画面終了
										LoadingCtlManager.connectingDraw (false);
										wait = false;
									},
									(e) =>
									{
										Action OkActFunc = null;
										Action CancelActFunc = null;
										// Error type 551 shows the error and moves to Title. This
										// path does not release wait.
										if (e.errorType == 551)
										{
											NetworkManager.end();
										
											ErrorManager.openErrorWindow (e, null, null, null
												, () => 
												{
													menuCommon.subSceneEndNextSceneIs ("Title");
													NoTouchManager.noTouchEnable (false);
													LoadingCtlManager.connectingDraw (false);
												});
											return;
										}
										// Wait is released on title-return OK and in the default
										// case. Reconnection retries the request, and a later
										// callback decides again.
										switch (ErrorManager.errorAction(e))
										{
											case ConstManager.kErrorActionTitleReturn:
												OkActFunc = () =>
												{
													NetworkManager.end();
													NoTouchManager.noTouchEnable (false);
													// ローディング画面終了
													LoadingCtlManager.connectingDraw (false);
													wait = false;
												};
												ErrorManager.openErrorWindow(e, OkActFunc, CancelActFunc);
												break;

											case ConstManager.kErrorActionReconnection:
												OkActFunc = () =>
												{
													NetworkManager.retryIdentity();
												};
												ErrorManager.openErrorWindow(e, OkActFunc, CancelActFunc);
												break;

											default:
												ErrorManager.openErrorWindow(e, OkActFunc, CancelActFunc);
												NoTouchManager.noTouchEnable (false);
												LoadingCtlManager.connectingDraw (false);
												wait = false;
												break;
										}
									},
									null
								);
								// This runs when the request is issued, before any response, so it
								// shows the count held before the refresh.
								_iconBtn.giftCount.text = DataManager.presentBoxCount().ToString();
								break;
							}
							
						default:
							Sys.Log("noSetting");
							wait = false;
							break;
					}
				}, url_);
			while (wait) {
				yield return null;
			}

			Sys.Log ("終了処理");

			// Immersive mode is reset through the Android plugin and input is restored only when
			// this call blocked it.
			if (noTouch) {
				AndroidPlugin android = new AndroidPlugin ();
				android.CallResetImmersiveMode ();
				menuCommon.buttonActive (true);
				NoTouchManager.noTouchEnable (false);
			}
		}

		/// <summary>
		/// 絆ポイント獲得ポップ表示
		/// </summary>
		/// <returns>The points.</returns>
		/// <param name="windowTitle_">windowタイトル</param>
		private IEnumerator Pointwindow (enStr windowTitle_)
		{
			// The body format depends on the title: support and good counts with their points, or
			// for the combined title both counts and the sum of points. An unknown title ends the
			// method without a window.
			NoTouchManager.noTouchEnable (true);
			menuCommon.buttonActive (false);
			var title = StringIchuManager.getString (windowTitle_);
			var body = string.Empty;
			var err = false;
			var windowEnd = false;
			switch (windowTitle_) {
			case enStr.Home_Home_Support_WindowTitle://　サポート
				body = string.Format (StringIchuManager.getString (enStr.Home_Home_Support_Window), DataManager.fripoData.support_passive_count, DataManager.fripoData.support_friend_point);
				break;
			case enStr.Home_Home_Torebian_WindowTitle://　トレビアン
				body = string.Format (StringIchuManager.getString (enStr.Home_Home_Torebian_Window), DataManager.fripoData.good_passive_count, DataManager.fripoData.good_friend_point);
				break;
			case enStr.Home_Home_SupportTorebian_WindowTitle://　サポートトレビアン
				body = string.Format (StringIchuManager.getString (enStr.Home_Home_SupportTorebian_Window), DataManager.fripoData.support_passive_count, DataManager.fripoData.good_passive_count, DataManager.fripoData.support_friend_point + DataManager.fripoData.good_friend_point);
				break;
			default:
				err = true;
				windowEnd = true;
				break;
			}
			if (!err) {
				WindowManager.boxOpenId12 ("NewInfo", title, body, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>() {
					{4, () => {
							WindowManager.close("NewInfo");
						}
					}
				},
					() => {
						windowEnd = true;
					}
				);
			}
			while (!windowEnd) {
				yield return null;
			}
		}

		/// <summary>
		/// デイリーミッション表示画面
		/// </summary>
		/// <returns>The mission window.</returns>
		private IEnumerator DailyMissionWindow ()
		{
			// Opens the mission window, then builds one row per quest in dailyData. Closing the
			// window restores touch and buttons.
			const string dailyMissionWindow = "DailyMission";
			WindowManager.boxOpenId31 (dailyMissionWindow, StringIchuManager.getString (enStr.Home_Home_DailyMission_WindowTitle)
				, ResourceManager.load ("Data/UI/Home/Home_LinkWinEx_Quest") as GameObject, WindowManager.scrollType.kScroll01, new Dictionary<int, Action> {
				{ 1, () => {
						WindowManager.close (dailyMissionWindow);
						menuCommon.buttonActive (true);
					}
				}
			}, () => {
				NoTouchManager.noTouchEnable (false);
				menuCommon.buttonActive (true);
				Sys.Log ("終了処理");
			});
			yield return null;
			// The daily reset runs after the window opens, before rows are filled.
			DataManager.dailyReset ();

			var daily = WindowManager.bodyObject (dailyMissionWindow);
			var link = daily.gameObject.transform.FindChild ("Ctrl_Link").gameObject;
			// obj is a single template row placed under the link object. Each quest fills it and
			// then clones the whole link object, so each clone keeps that quest's values.
			var obj = NGUITools.AddChild (link.transform.FindChild (_kScrollViewLinkObj).gameObject, daily.gameObject.transform.FindChild ("Parts/Obj01/Ctrl_DailyMission").gameObject);
			dailyData.ForEach (d_ => {
				switch (d_.reward_type) {
				case 1:
					// Card rewards name the card by string id 2000000 + chara_id × 1000 +
					// variation. For example, chara 12 variation 3 reads string 2012003.
					obj.transform.FindChild ("Reward_Panel/Label_RewardContent").gameObject.GetComponent<UILabel> ().text = string.Format (StringIchuManager.getString (17302U), StringIchuManager.getString ((uint)(2000000 + DataManager.cardInfoM (d_.reward_card_id.Value).chara_id * 1000 + DataManager.cardInfoM (d_.reward_card_id.Value).card_variation_id)), d_.reward_num, Util.itemNameUnit (d_.reward_type));
					break;
				default:
					obj.transform.FindChild ("Reward_Panel/Label_RewardContent").gameObject.GetComponent<UILabel> ().text = string.Format (StringIchuManager.getString (17302U), Util.itemName (d_.reward_type), d_.reward_num, Util.itemNameUnit (d_.reward_type));
					break;
				}
				// Non-card rewards show an item image path such as "Item02_05_1" for icon 5
				// variation 1; card rewards show the card icon and frame instead.
				if (d_.reward_card_id == null) {
					obj.transform.FindChild ("Ctrl_Item/Img_Item02").gameObject.transform.gameObject.SetActive (true);
					obj.transform.FindChild ("Ctrl_Item/Link_CardIcon").gameObject.transform.gameObject.SetActive (false);
					obj.transform.FindChild ("Ctrl_Item/Img_Item02").gameObject.GetComponent<UITexture> ().mainTexture = ResourceManager.load ("Data/Img/Item02/Item02_" + d_.reward_icon_id.ToString ("00") + "_" + d_.reward_icon_v_id) as Texture;
				} else {
					obj.transform.FindChild ("Ctrl_Item/Img_Item02").gameObject.transform.gameObject.SetActive (false);
					obj.transform.FindChild ("Ctrl_Item/Link_CardIcon").gameObject.transform.gameObject.SetActive (true);
					var file = ResourceManager.load2 (DataManager.cardIdToIconFileName (d_.reward_card_id.Value));
					obj.transform.FindChild ("Ctrl_Item/Link_CardIcon/CardIcon_Base/Img_Chr").gameObject.GetComponent<UITexture> ().mainTexture = file.LoadAsset (DataManager.cardIdToIconFileName (d_.reward_card_id.Value), typeof(Texture)) as Texture;
					obj.transform.FindChild ("Ctrl_Item/Link_CardIcon/CardIcon_Base/Frame").gameObject.GetComponent<UISprite> ().spriteName = DataManager.cardIdToIconFrameName (d_.reward_card_id.Value);
					// Color index 1 marks a card reward whose quest is already completed, 0
					// otherwise.
					obj.transform.FindChild ("Ctrl_Item/Link_CardIcon/CardIcon_Base").gameObject.GetComponent<WidgetColorContainerMaster> ().ApplyColorIndex = DataManager.basicInfoData.user.u_daily_quest.ContainsKey (d_.daily_quest_id.ToString ()) ? 1 : 0;
				}
				Sys.Log (d_.daily_quest_id + ":" + d_.daily_quest_object);
				obj.transform.FindChild ("MissionPanel/Label_Mission").gameObject.GetComponent<UILabel> ().text = Util.daliyJsonToString (d_.daily_quest_object);
				obj.transform.FindChild ("MissionDifficulty").gameObject.GetComponent<UISprite> ().spriteName = "Home_Difficulty_" + d_.daily_quest_difficulty;
				obj.transform.FindChild ("Ctrl_Clear").gameObject.SetActive (DataManager.basicInfoData.user.u_daily_quest.ContainsKey (d_.daily_quest_id.ToString ()));
				obj.transform.FindChild ("Achievement_Panel/Label_RewardContent").gameObject.GetComponent<UILabel> ().text = DataManager.dailyComplete (d_);
				NGUITools.AddChild (link, link.transform.FindChild (_kScrollViewLinkObj).gameObject).name = "Parts";
			});
			// The filled template and the parts source are hidden, leaving only the clones
			// visible.
			link.transform.FindChild (_kScrollViewLinkObj).gameObject.SetActive (false);
			daily.gameObject.transform.FindChild ("Parts").gameObject.SetActive (false);
		}

		/// <summary>
		/// アカウント連携 -> 引き継ぎ確認ウィンドゥー
		/// </summary>
		/// <returns>The conf window.</returns>
		private IEnumerator AssumptionConfWindow ()
		{
			// Offers the transfer prompt when the saved time is 0 or at least 20 days old. Both
			// buttons save the current time, so the prompt returns 20 days later.
			var wait = true;
			NoTouchManager.noTouchEnable (true);
			menuCommon.buttonActive (false);
			// The saved value is treated as milliseconds from the epoch.
			TimeManager.calcDiffDate (TimeManager.kEpochTime.AddMilliseconds (DataManager.requiredInfoData.unixNowTime), (dd, hh, mm) => {
				if (dd >= 20 || DataManager.requiredInfoData.unixNowTime == 0) {
					WindowManager.boxOpenId12 ("Assumption", StringIchuManager.getString (enStr.MenuCommon_Common_Inheriting_WindowTitle), StringIchuManager.getString (enStr.MenuCommon_Common_Inheriting_Window), WindowManager.scrollType.kScroll01, new Dictionary<int, Action>() {
						{8, () => {
								WindowManager.close("Assumption");
								DataManager.requiredInfoData.unixNowTime = TimeManager.virtualNowTime();
								DataManager.requiredInfoUpdate();
								DataManager.assFlag = true;
								// Accepting sets assFlag and simulates a click on the footer's Etc
								// button.
								GameObject.Find ("MenuCmn/UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_08Etc").SendMessage ("OnClick");
							}
						},
						{16, () => {
								DataManager.requiredInfoData.unixNowTime = TimeManager.virtualNowTime();
								DataManager.requiredInfoUpdate();
								WindowManager.close("Assumption");
							}
						}
					},
						() => {
							wait = false;
						}
					);
				} else {
					Sys.Log ("引き継ぎウィンドウの表示から" + dd + "日目");
					wait = false;
				}
			}, 0L);
			while (wait) {
				yield return null;
			}
			menuCommon.buttonActive (true);
			// Touch blocking stays on when assFlag is set, leaving input to the screen that the
			// footer click opens.
			if (!DataManager.assFlag) {
				NoTouchManager.noTouchEnable (false);
			}
		}

		/// <summary>
		/// 一行情報
		/// </summary>
		private void OneLineInfo ()
		{
			// Builds announce lines keyed "1", "2" and so on in insertion order. For example, 2
			// unfinished quests and no story give only {"1": the quest line with 2}.
			var dic = new Dictionary<string, string> ();
			var loginCnt = 0;
			var daily = 0;
			var mainStroy = DataManager.NextMainStoryOpen ();
			dailyData.ForEach (d_ => {
				if (DataManager.userData.u_daily_quest.ContainsKey (d_.daily_quest_id.ToString ()) == false) {
					daily++;
				}
			});
			// In custom debug mode, specific birthday years add diagnostic lines ahead of the
			// normal ones.
			if (DataManager.customDebug) {
				var tmp = DateTime.Parse (DataManager.userData.birthday);
				var yy = tmp.Year;
				if (yy == 1805) {
					loginCnt++;
					var current = string.Empty;
					var res = string.Empty;
					// The environment label comes from the request URL prefix; a prefix matching
					// none of them leaves the label empty.
					if (Regex.IsMatch (RequestBase.urlHead (), "^https://stg\\.")) {
						current = "stg";
					} else if (Regex.IsMatch (RequestBase.urlHead (), "^https://debug\\.")) {
						current = "debug";
					} else if (Regex.IsMatch (RequestBase.urlHead (), "^https://test\\.")) {
						current = "test";
					} else if (Regex.IsMatch (RequestBase.urlHead (), "^https://apple\\.")) {
						current = "apple";
					} else if (Regex.IsMatch (RequestBase.urlHead (), "^https://i-chu\\.")) {
						current = "prod";
					}
					res = RequestBase.kS3UrlHead;
					dic.Add (loginCnt.ToString (), string.Format ("環境:{0}  リソース:{1}", current, res));
				} else if (yy == 1665 || yy == 1666 || yy == 1667) {
					if (DataManager.userData.producer_name == "debug_user_a" || DataManager.userData.producer_name == "debug_user_b") {
						loginCnt++;
						if (DataManager.growthData != null) {
							dic.Add (loginCnt.ToString (), string.Format ("v:{0}  起動:{1}  表示:{2}  済:{3}"
							                           , DataManager.growthData.growthExecVersion
							                           , DataManager.growthData.appBootCount
							                           , DataManager.growthData.messageRequestCount
							                           , DataManager.growthData.reviewExecFlg
							                           ));
						} else {
							dic.Add (loginCnt.ToString (), string.Format ("growthData is null"));
						}
						loginCnt++;
						dic.Add (loginCnt.ToString (), string.Format ("起動トリガー:{0}  表示上限:{1}",PushManager.gwBootMaxCount,PushManager.gwDrawMaxCount));


					}
				}
			}
			if (daily > 0) {
				loginCnt++;
				dic.Add (loginCnt.ToString (), string.Format (StringIchuManager.getString (17402U), daily));
			}
			if (mainStroy != string.Empty) {
				loginCnt++;
				dic.Add (loginCnt.ToString (), mainStroy);
			}
			// The fallback line appears only when there is no story text and no unfinished daily
			// quest.
			if (mainStroy == string.Empty && daily == 0) {
				loginCnt++;
				dic.Add (loginCnt.ToString (), StringIchuManager.getString (17401U));
			}

			menuCommon.oneLineInfoEntry (dic, homeAnnouncePanel);
		}

		/// <summary>
		/// バナー自動スクロール
		/// </summary>
		/// <param name="scrollNum_">Scroll number.</param>
		/// <param name="obj_">Object.</param>
		private void MakeBanner (int scrollNum_, GameObject obj_)
		{
			// Called by the scroll wrapper for slot scrollNum_, counted from 1. It binds the
			// slot's texture and attaches the click action for the banner's transition type.
			Sys.Log ("MakeScroll:" + scrollNum_);
			BannerObj tmp;
			ushort key;
			try {
				// Slot 1 uses element 0. An out-of-range slot throws, and the catch below logs it,
				// leaving the slot unchanged.
				tmp = mainBannerObjList.ElementAt (scrollNum_ - 1);
				key = tmp.bData.banner_id;
				var url = tmp.bData.url;
				tmp.bannerObj = obj_.transform.FindChild ("Img_Banner01").gameObject;
				tmp.tex = tmp.bannerObj.GetComponent<UITexture> ();
				tmp.set ();

				//遷移関数の設定
				switch (tmp.bData.transition_type) {
				case 1:/* 内部ブラウザ*/
					Util.getComponentToObject<MenuButtonClickAction> (obj_).clickAction (() => {
							StartCoroutine (EventInfo (RequestBase.urlHead () + url, 0f, true, true));
						Sys.Log ("ActionURL  :" + url);
					});
					break;
				
				case 2:/* ショップ交換所 */
					Util.getComponentToObject<MenuButtonClickAction> (obj_).clickAction (() => {
						menuCommon.subSceneChange ("Scout", false, false);
						Sys.Log ("ActionScout:");
					});
					break;

				case 3:/* イベント */
					Util.getComponentToObject<MenuButtonClickAction> (obj_).clickAction (() => {
						NoTouchManager.noTouchEnable (true);
						menuCommon.subSceneChange ("Event", true, true);
						Sys.Log ("ActionEvent:");
					});
					break;
				
				case 4:/* ライブ */
					Util.getComponentToObject<MenuButtonClickAction> (obj_).clickAction (() => {
						NoTouchManager.noTouchEnable (true);
						LiveRapData.jampGuerrilla = true;
						menuCommon.subSceneChange( "Live", false, false);
						Sys.Log ("ActionGerira:");
					});
					break;

				case 5:/* ショップ */
					Util.getComponentToObject<MenuButtonClickAction> (obj_).clickAction (() => {
						NoTouchManager.noTouchEnable (true);
						menuCommon.subSceneChange( "Shop", false, false);
						Sys.Log ("ActionShop:");
					});
					break;
					
				case 6:
					Util.getComponentToObject<MenuButtonClickAction> (obj_).clickAction (() => {
						NoTouchManager.noTouchEnable (true);
						menuCommon.anotherEventTrans = true;
						EventRapData.sceneType = 4;
						menuCommon.subSceneChange ("Event", true, true);
						Sys.Log ("ActionElectionEvent:");
					});
					break;
				}
			} catch {
				Sys.Log ("自動バナーエラーキャッチ");
			}
		}

		/// <summary>
		/// イメージのダウンロード
		/// </summary>
		/// <returns>The load.</returns>
		private IEnumerator ImageDownLoad (ushort banakey_, string url_)
		{
			// Skipped entirely while _nowNetConect is set. Success stores the texture and calls
			// set, which replaces the placeholder; both outcomes end the connection.
			if (!_nowNetConect) {
				Sys.Log ("DownloadBanner:" + RequestBase.urlHead () + "/" + url_);
				NetworkManager.textureUrlDownLoad (RequestBase.urlHead () + "/" + url_,
					success_ => {
						//DLしたのをBannerObjに登録→セット
						bannarObjDic [banakey_].image = success_.texture;
						bannarObjDic [banakey_].set ();
						NetworkManager.end ();
					}
				,
					failed_ => {
						NetworkManager.end ();
					}
				);
				// The next banner starts only after this request releases the network.
				while (NetworkManager.isNetworkActive ()) {
					yield return null;
				}
			}
		}

		/// <summary>
		/// プレゼントボックス通信
		/// </summary>
		/// <returns>The box.</returns>
		private IEnumerator PresentBox ()
		{
			//serialCode チェック
			yield return StartCoroutine (GetSerialUrlSchemeAccess ());
			//serialCode 結果表示
			yield return StartCoroutine (Serialwindow ());
			//プレゼントボックス処理
			yield return StartCoroutine (PresentBoxUpdate ());
		}

		/// <summary>
		/// プレゼントボックス
		/// </summary>
		/// <returns>The box update.</returns>
		private IEnumerator PresentBoxUpdate ()
		{
			// Raises _nowNetConect and forces a disconnect before requesting the box. Success
			// stores u_box and moves to the PresentBox scene.
			NoTouchManager.noTouchEnable (true);
			menuCommon.buttonActive (false);
			LoadingCtlManager.connectingDraw (true);
			_nowNetConect = true;
			NetworkManager.forceDisConnect ();
			yield return null;
			NetworkManager.boxInfoAccess (
				data => {
					Sys.Log ("プレゼントボックス情報取得完了！");
					DataManager.basicInfoData.user.u_box = data.u_box;
					NetworkManager.end ();
					LoadingCtlManager.connectingDraw (false);
					menuCommon.subSceneChange ("PresentBox", false, false);
				},
				e => {
					// Error 551 goes to Title. Other errors follow the same title-return,
					// reconnection and default handling as the serial and base-info requests.
					if (e.errorType == 551) {
						NetworkManager.end ();
						ErrorManager.openErrorWindow (e, null, null, null,
							() => {
								menuCommon.subSceneEndNextSceneIs ("Title");
								NoTouchManager.noTouchEnable (false);
								LoadingCtlManager.connectingDraw (false);
							});
						return;
					}
					Action OkActFunc = null;
					Action CancelActFunc = null;
					switch (ErrorManager.errorAction (e)) {
					case ConstManager.kErrorActionTitleReturn:
						OkActFunc = () => {
							NetworkManager.end ();
							NoTouchManager.noTouchEnable (false);
							LoadingCtlManager.connectingDraw (false);
						};
						ErrorManager.openErrorWindow (e, OkActFunc, CancelActFunc);
						break;

					case ConstManager.kErrorActionReconnection:
						OkActFunc = () => {
							NetworkManager.retryIdentity ();
						};
						ErrorManager.openErrorWindow (e, OkActFunc, CancelActFunc);
						break;

					default:
						ErrorManager.openErrorWindow (e, OkActFunc, CancelActFunc);
						NoTouchManager.noTouchEnable (false);
						LoadingCtlManager.connectingDraw (false);
						break;
					}
				}
			);
		}

		/// <summary>
		///serialCodeによるカスタムURLスキームチェック（あれば獲得処理へ進む）
		///    serialCodeからシリアルデータを呼ぶメソッドをコールする
		/// </summary>
		/// <returns>The box.</returns>
		private IEnumerator GetSerialUrlSchemeAccess ()
		{
			// With no stored serial, this returns without blocking input.
			if (!DataManager.isSerialExists ()) {
				//serialCodeが無いためプレゼントボックスへ移行する
				yield break;
			}
			NoTouchManager.noTouchEnable (true);
			menuCommon.buttonActive (false);

			DataManager.serialLoad ();

			// Loaded serial data with no entries is deleted, and the method returns.
			if (DataManager.serialData.serialInfo.Count <= 0) {
				DataManager.serialDelete ();
				yield break;
			}
			LoadingCtlManager.connectingDraw (true);
			_nowNetConect = true;
			NetworkManager.forceDisConnect ();
			yield return null;
			// The request carries every stored serial entry. _serialData is cleared first so a
			// failed request leaves nothing for Serialwindow.
			var serialReq = new serialUrlSchemeRequest (DataManager.serialData.serialInfo);
			_serialData = null;
			NetworkManager.serialUrlSchemeAccess (
				serialReq,

				data => {
					Sys.Log ("シリアル（カスタムURLスキーム）通信完了");
					_serialData = data;
					NetworkManager.end ();
					LoadingCtlManager.connectingDraw (false);
					DataManager.serialDelete ();
				},
				e => {
					if (e.errorType == 551) {
						NetworkManager.end ();
						ErrorManager.openErrorWindow (e, null, null, null,
							() => {
								menuCommon.subSceneEndNextSceneIs ("Title");
								NoTouchManager.noTouchEnable (false);
								LoadingCtlManager.connectingDraw (false);
							});
						return;
					}
					Action OkActFunc = null;
					Action CancelActFunc = null;
					switch (ErrorManager.errorAction (e)) {
					case ConstManager.kErrorActionTitleReturn:
						OkActFunc = () => {
							NetworkManager.end ();
							NoTouchManager.noTouchEnable (false);
							LoadingCtlManager.connectingDraw (false);
						};
						ErrorManager.openErrorWindow (e, OkActFunc, CancelActFunc);
						break;

					case ConstManager.kErrorActionReconnection:
						OkActFunc = () => {
							NetworkManager.retryIdentity ();
						};
						ErrorManager.openErrorWindow (e, OkActFunc, CancelActFunc);
						break;

					default:
						ErrorManager.openErrorWindow (e, OkActFunc, CancelActFunc);
						NoTouchManager.noTouchEnable (false);
						LoadingCtlManager.connectingDraw (false);
						break;
					}
				}
			);

			// After the request ends the loading indicator is hidden and _nowNetConect is lowered,
			// which lets banner downloads resume.
			while (NetworkManager.isNetworkActive ()) {
				yield return null;
			}
			LoadingCtlManager.connectingDraw (false);
			_nowNetConect = false;
		}

		/// <summary>
		/// serialCodeメッセージ表示
		/// </summary>
		/// <returns>The serialwindow.</returns>
		private IEnumerator Serialwindow ()
		{
			// Shows each received result, then each rejected one, in key order, one window at a
			// time. It clears the data so results show once.
			if (_serialData == null) {
				yield break;
			}
			if (_serialData.get_list != null) {
				foreach (var getKey in _serialData.get_list.Keys) {
					yield return StartCoroutine (SerialwindowOpen (_serialData.get_list [getKey].serial_event_id, _serialData.get_list [getKey].status));
				}
			}
			if (_serialData.notget_list != null) {
				foreach (var notGetKey in _serialData.notget_list.Keys) {
					yield return StartCoroutine (SerialwindowOpen (_serialData.notget_list [notGetKey].serial_event_id, _serialData.notget_list [notGetKey].status));
				}
			}
			_serialData = null;
		}

		/// <summary>
		/// シリアルウィンドゥー表示
		/// </summary>
		/// <returns>The serialwindow open.</returns>
		private IEnumerator SerialwindowOpen (ushort serial_event_id_, byte status_)
		{
			var windowWait = true;
			// The event name string id is 650000 plus the event id; for example, event 12 reads
			// string 650012. Statuses 1, 2, 3 and 5 put that name into their format text. Status 4
			// has no name, and other values leave the text empty.
			var serialEventNameId = 650000 + serial_event_id_;
			var serialEventMsg = string.Empty;
			switch (status_) {
			case 1:
				serialEventMsg = string.Format (StringIchuManager.getString (enStr.Api_code_CustomUrl_000), StringIchuManager.getString ((uint)serialEventNameId));
				break;

			case 2:
				serialEventMsg = string.Format (StringIchuManager.getString (enStr.Api_code_CustomUrl_001), StringIchuManager.getString ((uint)serialEventNameId));
				break;

			case 3:
				serialEventMsg = string.Format (StringIchuManager.getString (enStr.Api_code_CustomUrl_002), StringIchuManager.getString ((uint)serialEventNameId));
				break;

			case 4:
				serialEventMsg = StringIchuManager.getString (enStr.Api_code_CustomUrl_003);
				break;

			case 5:
				serialEventMsg = string.Format (StringIchuManager.getString (enStr.Api_code_CustomUrl_004), StringIchuManager.getString ((uint)serialEventNameId));
				break;
			}
			WindowManager.boxOpenId12 ("get_list", StringIchuManager.getString (enStr.Api_code_CustomUrl_Tite_000), serialEventMsg, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>() {
				{4, () => {
						WindowManager.close ("get_list");
					}
				}
			},
				() => {
					windowWait = false;
				}
			);
			while (windowWait) {
				yield return null;
			}
		}


		/// <summary>
		/// Wraps one day cell of a login sheet. Its state methods set the date, stamps, cursor and
		/// item image, and itemName reports the last item set.
		/// </summary>
		private class loginBonusInfoCtl
		{
			private GameObject _parent;
			private GameObject _labelsDate;
			private UILabel _labelsDateText;
			private GameObject _imgItem;
			private UITexture _imgItemTexture;
			private GameObject _stamp;
			private GameObject _stamp2;
			private MenuGameObject _stamp2Anm;
			private GameObject _cursor;
			private string _itemName;

			private loginBonusInfoCtl ()
			{
			}

			/// <summary>
			/// Looks up the cell's child objects by fixed paths; the stamp animation drives the
			/// Ctrl_Stamp node.
			/// </summary>
			public loginBonusInfoCtl (GameObject parent_)
			{
				_parent = parent_;
				_labelsDate = parent_.transform.FindChild ("Ctrl_Panel/LabelS_Date").gameObject;
				_labelsDateText = _labelsDate.GetComponent<UILabel> ();
				_imgItem = parent_.transform.FindChild ("Ctrl_Panel/Img_Item").gameObject;
				_imgItemTexture = _imgItem.GetComponent<UITexture> ();
				_stamp = parent_.transform.FindChild ("Ctrl_Stamp/Stamp").gameObject;
				_stamp2 = parent_.transform.FindChild ("Ctrl_Panel/Stamp2").gameObject;
				_stamp2Anm = new MenuGameObject (parent_.transform.FindChild ("Ctrl_Stamp").gameObject, new List<string>{
				"Stamp_In",
				"Stamp_Off",
				"Stamp_On"
				});
				_cursor = parent_.transform.FindChild ("Ctrl_Panel/Cursor").gameObject;
			}

			public void off ()
			{
				_labelsDate.SetActive (false);
				_imgItem.SetActive (false);
				_stamp.SetActive (false);
				_stamp2.SetActive (false);
				_cursor.SetActive (false);
			}

			/// <summary>
			/// Claimed day: both stamps on, cursor off. Master data must hold an entry keyed by the
			/// day number as a string.
			/// </summary>
			public void haved (int days_)
			{
				_labelsDateText.text = days_.ToString ();
				_stamp.SetActive (true);
				_stamp2.SetActive (true);
				_cursor.SetActive (false);
				ItemImgSet (days_, DataManager.basicInfoData.master.m_loginbonus_item [days_.ToString()].reward_icon_id, DataManager.basicInfoData.master.m_loginbonus_item [days_.ToString()].reward_icon_v_id);
			}

			/// <summary>
			/// Current day: first stamp and cursor on, second stamp off, so its stamp animation can
			/// play.
			/// </summary>
			public void nowGet (int days_)
			{
				_labelsDateText.text = days_.ToString ();
				_stamp.SetActive (true);
				_stamp2.SetActive (false);
				_cursor.SetActive (true);
				//ここに画像を入れる
				ItemImgSet (days_, DataManager.basicInfoData.master.m_loginbonus_item [days_.ToString()].reward_icon_id, DataManager.basicInfoData.master.m_loginbonus_item [days_.ToString()].reward_icon_v_id);
			}

			public void future (int days_)
			{
				_labelsDateText.text = days_.ToString ();
				_stamp.SetActive (false);
				_stamp2.SetActive (false);
				_cursor.SetActive (false);
				ItemImgSet (days_, DataManager.basicInfoData.master.m_loginbonus_item [days_.ToString()].reward_icon_id, DataManager.basicInfoData.master.m_loginbonus_item [days_.ToString()].reward_icon_v_id);
			}

			/// <summary>
			/// Special variants read the item from the special table under key_, then by day
			/// number.
			/// </summary>
			public void spHaved(string key_, int days_) {
				_labelsDateText.text = days_.ToString ();
				_stamp.SetActive (true);
				_stamp2.SetActive (true);
				_cursor.SetActive (false);
				ItemImgSet (days_, DataManager.basicInfoData.master.m_loginbonus_special_item [key_] [days_.ToString()].reward_icon_id, DataManager.basicInfoData.master.m_loginbonus_special_item [key_] [days_.ToString()].reward_icon_v_id);
			}

			public void spNowGet(string key_, int days_) {
				_labelsDateText.text = days_.ToString ();
				_stamp.SetActive (true);
				_stamp2.SetActive (false);
				_cursor.SetActive (true);
				//ここに画像を入れる
				ItemImgSet (days_, DataManager.basicInfoData.master.m_loginbonus_special_item [key_] [days_.ToString()].reward_icon_id, DataManager.basicInfoData.master.m_loginbonus_special_item [key_] [days_.ToString()].reward_icon_v_id);
			}

			public void spFuture(string key_, int days_) {
				_labelsDateText.text = days_.ToString ();
				_stamp.SetActive (false);
				_stamp2.SetActive (false);
				_cursor.SetActive (false);
				ItemImgSet (days_, DataManager.basicInfoData.master.m_loginbonus_special_item [key_] [days_.ToString()].reward_icon_id, DataManager.basicInfoData.master.m_loginbonus_special_item [key_] [days_.ToString()].reward_icon_v_id);
			}

			/// <summary>
			/// Only drops references; the cell objects are destroyed by whoever destroys the sheet
			/// root.
			/// </summary>
			public void terminate ()
			{
				_labelsDate = null;
				_labelsDateText = null;
				_imgItem = null;
				_imgItemTexture = null;
				_stamp = null;
				_stamp2 = null;
				_stamp2Anm = null;
				_cursor = null;
			}

			/// <summary>
			/// The file name pads the icon id to two digits; for example, icon 3 variation 2 gives
			/// "Item01_03_2".
			/// </summary>
			private void ItemImgSet (int days_, byte iconId_, byte iconVariation_)
			{
				string	fileName = string.Format ("Item01_{0:00}_{1}", iconId_, iconVariation_);
				_imgItemTexture.mainTexture = ResourceManager.load ("Data/Img/Item01/" + fileName) as Texture2D;
				_itemName = Util.itemName (iconId_);
			}

			public GameObject parent {
				get {
					return _parent;
				}
			}

			public MenuGameObject anmObj {
				get {
					return _stamp2Anm;
				}
			}

			public string itemName {
				get {
					return _itemName;
				}
			}
		}

		/// <summary>
		/// One special login sheet. Calls must follow createGameObject, textureSet, partsSet,
		/// itemGet and terminate, since each uses objects set by the one before.
		/// </summary>
		private class spLoginBonusSheet {
			private SubMenuBase _parent;
			private SpLoginData _spLoginData;

			private GameObject _spLbBase;
			private GameObject _ctrlAnim;
			private MenuGameObject _spLbAnim;

			private List<loginBonusInfoCtl> _spDayList;
			private loginBonusInfoCtl _nowGet;

			private spLoginBonusSheet() {
			}

			public spLoginBonusSheet(SubMenuBase parent_, SpLoginData data_) {
				_parent = parent_;
				_spLoginData = data_;

				_spLbBase = null;
				_ctrlAnim = null;
				_spLbAnim = null;

				_spDayList = new List<loginBonusInfoCtl>();
				_nowGet = null;
			}

			/// <summary>
			/// Instantiates the sheet under the centre anchor, names it after the asset bundle and
			/// prepares its animation clips.
			/// </summary>
			public void createGameObject() {
				var centerObj = GameObject.Find ("Home/UI Root/UICamera/AnchorCenter");
				var tmp = ResourceManager.load ("Data/UI/Home/Home_LoginBonusSP") as GameObject;

				_spLbBase = NGUITools.AddChild (centerObj, tmp);
				_spLbBase.name = _spLoginData.assetBundleName;

				_ctrlAnim = _spLbBase.transform.FindChild ("Ctrl_Anim").gameObject;

				_spLbAnim = new MenuGameObject (_ctrlAnim, new List<string>{
					"FeedPage_Act",
					"FeedPage_In",
					"FeedPage_Off",
					"FeedPage_On",
					"FeedPage_Out"
				});
			}

			public void textureSet() {
				var loginImgObj = _ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_Scale/Img_LoginSPImg/").gameObject;
				var loginImg = loginImgObj.GetComponent<UITexture> ();

				var imgName = _spLoginData.assetBundleName;
				loginImg.mainTexture = ResourceManager.load2 (imgName).LoadAsset (imgName, typeof(Texture2D)) as Texture2D;
			}

			public IEnumerator partsSet() {
				// The layout node is picked by item count; for example, 7 items use "Ctrl_Link7".
				string partsName = string.Format ("Ctrl_Link{0}", DataManager.basicInfoData.master.m_loginbonus_special_item [_spLoginData.spLoginBonusId].Count);
				var ctrlLink = _ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_Scale/" + partsName).gameObject;
				var infoParts = ResourceManager.load ("Data/UI/Home/Home_LoginInfo") as GameObject;

				var loginMax = DataManager.basicInfoData.master.m_loginbonus_special_item [_spLoginData.spLoginBonusId].Count;

				_spDayList = new List<loginBonusInfoCtl> ();

				_nowGet = null;

				for (int i = 0; i < loginMax; i++) {
					var objName = string.Format ("Link_Obj{0:00}", i + 1);
					var partsTmp = ctrlLink.transform.FindChild (objName).gameObject;
					var tmp2 = NGUITools.AddChild (partsTmp, infoParts);
					tmp2.name = "Home_LoginInfo";
					_spDayList.Add (new loginBonusInfoCtl (tmp2));
					if (i < loginMax) {
						// Cells are marked as for the monthly sheet, using loginCount in place of
						// the day. _nowGet is set only when loginCount lies in 1 to loginMax.
						if (i < _spLoginData.loginCount - 1) {
							_spDayList [i].spHaved (_spLoginData.spLoginBonusId, i + 1);
							_parent.play (_spDayList [i].anmObj, "On");
						} else if (i == _spLoginData.loginCount - 1) {
							_spDayList [i].spNowGet (_spLoginData.spLoginBonusId, i + 1);
							_nowGet = _spDayList [i];
						} else {
							_spDayList [i].spFuture (_spLoginData.spLoginBonusId, i + 1);
						}
					} else {
						_spDayList [i].off ();
					}
					if (i % 3 == 0) {
						yield return 0;
					}
				}
				yield return 0;
			}
			/// <summary>
			/// Waits for a touch and one second, then plays the stamp In and waits for its
			/// callback. It waits another second and shows the item window, resuming after it
			/// closes.
			/// </summary>
			public IEnumerator itemGet() {
				var touchScreen = new MenuGameObject (_ctrlAnim.transform.FindChild ("Ctrl_Alpha/Ctrl_TouchScreen").gameObject, new List<string>{
					"LabelAlpha_Off",
					"LabelAlpha_On"
				});
				_parent.play (touchScreen, "On");
				while (Input.touchCount <= 0) {
					yield return 0;
				}
				_parent.play (touchScreen, "Off");
				float time = 0f;
				while (time < 1f) {
					time += TimeManager.deltaTime ();
					yield return 0;
				}

				var animWait = true;
				_parent.play (_nowGet.anmObj, "In", () => {
					animWait = false;
				});
				ResidentCueManager.commonSePlay ("17_1");
				while (animWait) {
					yield return 0;
				}
				_parent.play (_nowGet.anmObj, "On");
				time = 0f;
				while (time < 1f) {
					time += TimeManager.deltaTime ();
					yield return 0;
				}
				var windowWait = true;
				var getString = string.Format (StringIchuManager.getString (enStr.Home_Home_LoginGet_Window), _nowGet.itemName);
				WindowManager.boxOpenId12 (
					"sploginWindow",
					StringIchuManager.getString(enStr.Home_Home_SPLoginGet_WindowTitle),
					getString,
					WindowManager.scrollType.kScroll01,
					new Dictionary<int, Action> (){
						{4, () => {
							WindowManager.close("sploginWindow");
						}
						}
					},
					() => {
						windowWait = false;
					}
				);
				while (windowWait) {
					yield return 0;
				}
				yield return 0;
			}

			/// <summary>
			/// Clears the data and cells, yielding on every second cell, then destroys the sheet
			/// root.
			/// </summary>
			public IEnumerator terminate() {
				_parent = null;
				_spLoginData = null;
				_spLbAnim = null;
				_ctrlAnim = null;
				if (_spDayList != null) {
					for (var i = 0; i < _spDayList.Count; i++) {
						_spDayList [i].terminate ();
						if (i % 2 == 0) {
							yield return 0;
						}
					}
					_spDayList.Clear ();
					_spDayList = null;
				}
				if (_spLbBase != null) {
					UnityEngine.Object.Destroy (_spLbBase);
					_spLbBase = null;
				}
				yield return 0;
			}

			public MenuGameObject spLbAnim {
				get { return _spLbAnim; }
			}
		}

		/// <summary>
		/// One banner entry: master data, target texture and downloaded image. set is called
		/// whenever either changes.
		/// </summary>
		private class BannerObj
		{
			private BannerObj ()
			{
			}

			public BannerObj (BannerListData bannerData_)
			{
				bData = bannerData_;
			}

			/// <summary>
			/// Only a true argument releases anything; it also detaches the texture from its
			/// widget.
			/// </summary>
			public void Dispose (bool isDispose_)
			{
				if (isDispose_) {
					image = null;
					if (tex != null) {
						tex.mainTexture = null;
					}
					tex = null;
					bData = null;
				}
			}

			/// <summary>
			/// With a downloaded image, it is shown and the small loading indicator hidden;
			/// otherwise the placeholder is shown with the indicator. Nothing happens until a
			/// texture is bound.
			/// </summary>
			public void set ()
			{
				if (tex != null) {
					if (image != null) {
						LoadingCtlManager.connectingLightDraw(bannerObj, false);
						tex.mainTexture = image;
						downloaded = true;
					} else {
						LoadingCtlManager.connectingLightDraw(bannerObj, true);
						tex.mainTexture = ResourceManager.load ("Data/Img/Banner01/Banner01_00_000") as Texture;
						downloaded = false;
					}
				}
			}

			public BannerListData bData { get; private set; }

			public Texture2D image {
				private get { return _image; }
				set {
					_image = (value == null ? null : value);
				}
			}

			private Texture2D _image { get; set;}

			public UITexture tex {
				private get { return _tex; }
				set {
					_tex = (value == null ? null : value);
				}
			}

			private UITexture _tex { get; set;}

			public GameObject bannerObj { get; set; }

			/// <summary>
			/// True only while the downloaded image is on screen. The quiz callback uses it to
			/// decide whether downloads must restart.
			/// </summary>
			public bool downloaded { get; private set; }
		}
	}
}
