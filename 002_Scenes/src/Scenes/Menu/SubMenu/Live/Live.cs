/*
 * Runs the live submenu as a chain of steps: choose a song from a ring of nine jackets, choose a
 * support player fetched from the server, choose a team and stage, then hand everything to the
 * in-game scene. subSceneStartFunc starts ProcessMain, which loads resources, shows the first step
 * through LiveCtrl and then polls once per frame for queued jacket moves, preview playback, server
 * fetches and event widgets until status leaves the main loop. Button, tap and swipe handlers
 * registered in subStart change _liveState with liveStateUpdate and start LiveCtrl, which plays
 * the in/out animations and fills the data for the new step. Flags such as _isTap, _comFlag,
 * _musicFlag and _jacketMoveCnt carry requests from those handlers to the main loop. Entry through
 * SetSupportSelect skips song selection and starts at support selection with the event's song.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.LiveRapData;
using Common.Scroll;
using Common.RapData;


namespace Scenes.Menu.SubMenu.Live
{
    public partial class Live : SubMenuCommon
    {
		/// <summary>
		/// ライブ画面の状態。liveStateUpdate はこの順に進める
		/// </summary>
		private enum LiveStateType
		{
			/// <summary>
			/// LiveCtrl handles this state by disabling the menu buttons and changing the sub-scene
			/// back to home.
			/// </summary>
			kBackHome,
			kSelectMusic,
			kSelectSupport,
			kSelectTeam,
			/// <summary>
			/// Last step: LiveCtrl copies the selection into InGameRapData, starts stage loading
			/// and ends this menu.
			/// </summary>
			kMoveInGame,
		}

		// -----------------------------------------------
		// ■getter
		//------------------------------------------------------
		public MenuGameObject JacketCtrl		{ get; private set; }		// ジャケット(Link_01～09)
		public MenuGameObject Live_SelBase		{ get; private set; }		// 楽曲選択の台
		public MenuGameObject Live_SelLvMark	{ get; private set; }		// 難易度マーク・タップ
		public MenuGameObject Live_SelBtnL		{ get; private set; }		// 左ボタン
		public MenuGameObject Live_SelBtnR		{ get; private set; }		// 右ボタン
		public MenuGameObject Live_SelBtnLv		{ get; private set; }		// 難易度ボタン
		public MenuGameObject Live_SelBtnMode	{ get; private set; }		// 通常／スペシャル切替
		public MenuGameObject Live_SupPanelList	{ get; private set; }		// サポート一覧
		public MenuGameObject Live_SupOrder		{ get; private set; }		// サポート並び
		public MenuGameObject Live_PreUnit		{ get; private set; }		// チーム
		public MenuGameObject Live_PreStart		{ get; private set; }		// スタートボタン

		/// <summary>
		/// Current step, read by every handler's guard and by the main loop to decide which
		/// per-frame checks run; LiveCtrl reads it but never changes it.
		/// </summary>
		private LiveStateType	_liveState;
		private GameObject		_titleObject;				// タイトル表示オブジェクト
		/// <summary>
		/// Set when a tap starts a transition so that other taps, the back button and the handlers
		/// ignore input; cleared on entering song selection, when the support list finishes
		/// animating in, and on the LP-shortage, cancelled-download and failed-fetch paths.
		/// </summary>
		private bool			_isTap;						// タップ処理中
		private bool			_support;					// イベント画面から来たライブ
		/// <summary>
		/// Set when a support is chosen, so moving to team selection and back neither destroys nor
		/// rebuilds the list; cleared by song selection and SupportSelectMove so a new song gets a
		/// fresh list.
		/// </summary>
		private bool			_suportSaveFlag;			// サポート一覧を作り直さない
		private bool			_spFlag;					// スペシャル(ゲリラ)楽曲の一覧
		private bool			_musicFlag;					// 試聴待ち中
		/// <summary>
		/// cueClear resets this, so every new selection restarts the preview countdown in the main
		/// loop.
		/// </summary>
		private float			_waitingTime;				// 試聴までの待ち時間
		private bool			_songSelectFlag;
		private bool			_isFirstCall;
		private bool			_inGameSelect;
		/// <summary>
		/// When true after the event-entry fetch, ProcessMain ends before reaching its main loop.
		/// </summary>
		private bool			_isMainte;
		/// <summary>
		/// Checked every frame by the main loop, which sends the player to the title scene and
		/// clears it.
		/// </summary>
		private bool			_resorceCrash;
		/// <summary>
		/// Raised by SupportSelectMove; the main loop runs networkConnect once and lowers it, so
		/// the fetch runs as part of the ProcessMain coroutine.
		/// </summary>
		private bool			_comFlag;					// サポート一覧の通信を1回行う
		/// <summary>
		/// Set by the tap handler; the main loop opens the LP window once and clears it, but only
		/// during song selection.
		/// </summary>
		private bool			_boolLpTarinai;				// LP不足
		private bool			_lbPush;					// 左へ送る
		private bool			_rbPush;					// 右へ送る
		/// <summary>
		/// Each left/right press or swipe adds one; the main loop consumes one per frame through
		/// moveJacketCntrol, so several quick presses advance several songs.
		/// </summary>
		private int				_jacketMoveCnt;				// 残りのジャケット送り回数
		/// <summary>
		/// Values are indexes into the current _sList list, wrapped around, so a list shorter than
		/// nine repeats songs; null when the list is empty, which makes taps and moves do nothing.
		/// </summary>
		private int[]			_jacketViewList;			// Link_01～09 に並べた楽曲の番号。[4] が中央
		/// <summary>
		/// Rebuilt from DataManager.jacketListDic on every makeMusicSelect call; the outer key is 2
		/// when _spFlag is set and 1 otherwise, the inner key is _diff.
		/// </summary>
		private Dictionary<int, Dictionary<int, List<JacketData>>> _sList;	// [1:通常 2:スペシャル][難易度]
		/// <summary>
		/// Filled by networkConnect and turned into list entries by makeFriendSelect.
		/// </summary>
		private List<FriendListInfoData> _supportList;		// サポート候補
		/// <summary>
		/// Assigned in makeStageSelect; its scroll position is the team number used as the unit key
		/// in kMoveInGame and for the bingo check.
		/// </summary>
		private ScrollWrapCtrl	_teamWrap;					// チーム選択
		/// <summary>
		/// Cycled by the difficulty button; the event entry path overwrites it with the event
		/// song's difficulty.
		/// </summary>
		private int				_diff = ConstManager.kMusicDifficultyEasy;
		/// <summary>
		/// Song to centre the ring on; makeMusicSelect snaps it to the song actually centred, which
		/// is the list's first entry when the id is not found.
		/// </summary>
		private int				_musicID;
		private int				_needLp;
		/// <summary>
		/// Maniac choices; reset every time song selection is entered and copied to InGameRapData
		/// when the live starts.
		/// </summary>
		private bool			_selectManiac;
		private int				_maniacType;
		private int				_maniacSpeed;
		/// <summary>
		/// Snapshot of difficulty, song and speed that SupportSelectMove takes when _selectManiac
		/// is set.
		/// </summary>
		private int				_lastManiacDiffculty;
		private int				_lastManiacMusicID;
		private int				_lastManiacSpeed;

        /// <summary>
        /// Applies the current _liveState: plays the in/out animations of each panel for that step,
        /// fills its data and, for the interactive steps, waits until every animation ends before
        /// turning the no-touch mode off. act_ runs only in the support step, after its animations
        /// end. Callers set _liveState first and then start this coroutine.
        /// </summary>
        private IEnumerator LiveCtrl(Action act_ = null)
        {
            // Unless the support list is being kept, its entries go first: the children under
            // Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj are destroyed while the
            // _kScrollViewLinkObj child itself stays, and every other child of the scroll view is
            // destroyed.
            if (!_suportSaveFlag)
            {
                foreach (Transform titleCount in Live_SupPanelList.gameObj.transform.FindChild(_kScrollViewPath))
                {
                    if (titleCount.name == _kScrollViewLinkObj)
                    {
                        foreach (Transform link in Live_SupPanelList.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
                        {
                            UnityEngine.Object.Destroy(link.gameObject);
                        }
                    }
                    else
                    {
                        UnityEngine.Object.Destroy(titleCount.gameObject);
                    }
                }
            }
            // Cleared on every call and set again only at the end of the team step, so it stays
            // true from team selection until the next LiveCtrl call.
            MenuCmn.subSceneChangeLiveStart = false;
            switch (_liveState)
            {
                            // ライブ休止中戻る
                case LiveStateType.kBackHome:
                    menuCommon.buttonActive(false);
                    menuCommon.subSceneChange(_kBackHome, false);
                    break;
                            // 楽曲選択
                case LiveStateType.kSelectMusic:
                    _songSelectFlag = false;
                    _isTap = false;
                    // The animators of Link_01 to Link_09 are stopped while textures are swapped;
                    // only the parent JacketCtrl animator is enabled again afterwards.
                    for (int i = 1; i < 10; i++)
                    {
                        JacketCtrl.gameObj.transform.FindChild("Link_0" + i + "/3D_Jacket").GetComponent<Animator>().enabled = false;
                    }
                    // Waits for the ring to be rebuilt, so the panels below animate in with the
                    // new textures and with _musicID already centred.
                    yield return StartCoroutine(this.makeMusicSelect());
                    JacketCtrl.gameObj.GetComponent<Animator>().enabled = true;
                    // A song chosen from here needs a new support list, so the next support step
                    // clears and rebuilds it.
                    _suportSaveFlag = false;
                    // If the whole footer is in and its inner panel is not closed, the inner panel
                    // slides out and is marked closed; if the footer is fully off, it is brought
                    // in already closed. Either way the footer ends up visible but collapsed, with
                    // the open button sprite to match.
                    if (menuCommon.allFooterPanel.isAnmSts(_kAnimationIn) && !menuCommon.footerPanel.isAnmSts(_kAnimationClose))
                    {
                        PrideRia.Sys.Log("フッタアニメ！");
                        play(menuCommon.footerPanel, _kAnimationOut, () =>
                        {
                            menuCommon.footerPanel.play(_kAnimationClose);
                            menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                        });
                    }
                    else if(menuCommon.allFooterPanel.isAnmSts(_kAnimationOff))
                    {
                        PrideRia.Sys.Log("フッタアニメ2！");
                        play(menuCommon.allFooterPanel, _kAnimationIn);
                        menuCommon.footerPanel.play(_kAnimationClose);
                        menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                    }

                    play(menuCommon.titlePanel, _kAnimationIn);
                    play(menuCommon.announcePanel, _kAnimationIn);
                    if (!menuCommon.statusPanel.isAnmSts(_kAnimationIn))
                    {
                        play(menuCommon.statusPanel, _kAnimationIn);
                    }
                    play(Live_SelBase, _kAnimationIn);
                    play(Live_SelBtnL, _kAnimationIn);
                    play(Live_SelBtnR, _kAnimationIn);
                    play(Live_SelBtnLv, _kAnimationIn);
                    play(Live_SelBtnMode, _kAnimationIn);
                    // The centre tap collider is enabled only in this animation's end callback,
                    // which also restarts the preview countdown and permits touch; the collider is
                    // disabled again below until then.
                    play(Live_SelLvMark, _kAnimationIn, () =>
                    {
                        Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = true;
                        cueClear();
                        _musicFlag = true;
                        _isFirstCall = false;
                        NoTouchManager.touchPermit  = true;
                    });
                    // Support and team panels animate out only when still on screen, so on a first
                    // entry where they are already off nothing plays.
                    if (!Live_SupPanelList.isAnmSts(_kAnimationOff) && !Live_SupPanelList.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SupPanelList, _kAnimationOut);
                    }
                    if (!Live_SupOrder.isAnmSts(_kAnimationOff) && !Live_SupOrder.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SupOrder, _kAnimationOut);
                    }
                    if (!Live_PreStart.isAnmSts(_kAnimationOff) && !Live_PreStart.isAnmSts(_kAnimationOut))
                    {
                        play(Live_PreStart, _kAnimationOut);
                    }
                    if (!Live_PreUnit.isAnmSts(_kAnimationOff) && !Live_PreUnit.isAnmSts(_kAnimationOut))
                    {
                        play(Live_PreUnit, _kAnimationOut);
                    }
                    menuCommon.oneLineInfoEntry( new Dictionary<string, string>() { { "10", StringIchuManager.getString(LSE.enStr.Live_Live_Announce_MusicSelect) } });
                    menuCommon.oneLineInfoPlay("10", () => { } );
                    _titleObject.SetActive(true);
                    _titleObject.transform.FindChild("TitleSel").transform.gameObject.SetActive(true);
					// Title sprite reflects the list mode: the special title when _spFlag is set,
					// the normal one otherwise.
					if (_spFlag)
                    {
                        _titleObject.transform.FindChild("TitleSel").transform.GetComponent<UISprite>().spriteName = "Live_Title_3";
                    }
                    else
                    {
                        _titleObject.transform.FindChild("TitleSel").transform.GetComponent<UISprite>().spriteName = "Live_Title_0";
                    }
                    Live_SelLvMark.gameObj.transform.FindChild("IconDL").gameObject.SetActive(false);
                    play(JacketCtrl, _kAnimationIn);
					// Maniac choices and event song data from an earlier pass are dropped, so a
					// song picked here is later classed by mode, not as an event live.
					_maniacType = 0;
					_maniacSpeed = 0;
					_selectManiac = false;
                    Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = false;
                    EventRapData.eventMusic = null;
					EventRapData.eventMusicDifficulty = null;
					InGameRapData.jackEncounter = null;
                    // One frame passes before polling, then isAllAnmEnd is checked once per frame
                    // until every animation has finished.
                    yield return 0;
                    while(!this.isAllAnmEnd())
                    {
                        yield return 0;
                    }
                    NoTouchManager.noTouchEnable(false);
                    break;
                    
                // サポート選択
                case LiveStateType.kSelectSupport:
                    EventRapData.isActiveCancel = false;
                    if (menuCommon.allFooterPanel.isAnmSts(_kAnimationIn) && !menuCommon.footerPanel.isAnmSts(_kAnimationClose))
                    {
                        PrideRia.Sys.Log("フッタアニメ！");
                        play(menuCommon.footerPanel, _kAnimationOut, () =>
                        {
                            menuCommon.footerPanel.play(_kAnimationClose);
                            menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                        });
                    }
                    else if (menuCommon.allFooterPanel.isAnmSts(_kAnimationOff))
                    {
                        PrideRia.Sys.Log("フッタアニメ2！");
                        play(menuCommon.allFooterPanel, _kAnimationIn);
                        menuCommon.footerPanel.play(_kAnimationClose);
                        menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                    }
                    play(menuCommon.titlePanel, _kAnimationIn);
                    play(menuCommon.announcePanel, _kAnimationIn);
                    if (!menuCommon.statusPanel.isAnmSts(_kAnimationIn))
                    {
                        play(menuCommon.statusPanel, _kAnimationIn);
                    }
                    // The character slides out if it is in or anywhere other than off, and is
                    // forced to off when that finishes.
                    if (menuCommon.Charactor01.isAnmSts(_kAnimationIn) || !menuCommon.Charactor01.isAnmSts(_kAnimationOff))
                    {
                        play(menuCommon.Charactor01, _kAnimationOut, () =>
                        {
                            menuCommon.Charactor01.play(_kAnimationOff);
                        });
                    }
                    play(menuCommon.fuki01, _kAnimationOff);
                    if (!Live_SelBase.isAnmSts(_kAnimationOff) && !Live_SelBase.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBase, _kAnimationOut);
                    }
                    if (!Live_SelBtnL.isAnmSts(_kAnimationOff) && !Live_SelBtnL.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnL, _kAnimationOut);
                    }
                    if (!Live_SelBtnR.isAnmSts(_kAnimationOff) && !Live_SelBtnR.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnR, _kAnimationOut);
                    }
                    if (!Live_SelBtnLv.isAnmSts(_kAnimationOff) && !Live_SelBtnLv.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnLv, _kAnimationOut);
                    }
                    if (!Live_SelBtnMode.isAnmSts(_kAnimationOff) && !Live_SelBtnMode.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnMode, _kAnimationOut);
                    }
                    if (!Live_SelLvMark.isAnmSts(_kAnimationOff) && !Live_SelLvMark.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelLvMark, _kAnimationOut);
                    }
                    if (!Live_SupPanelList.isAnmSts(_kAnimationIn))
                    {
                        // Once the list is fully in, this callback releases _isTap and re-enables
                        // buttons and touch.
                        play(Live_SupPanelList, _kAnimationIn, () =>
                        {
                            _isTap = false;
                            menuCommon.buttonActive(true);
                            NoTouchManager.touchPermit = true;
                        });
                    }
                    if (!Live_SupOrder.isAnmSts(_kAnimationIn))
                    {
                        play(Live_SupOrder, _kAnimationIn);
                    }
                    if (!Live_PreStart.isAnmSts(_kAnimationOff) && !Live_PreStart.isAnmSts(_kAnimationOut))
                    {
                        play(Live_PreStart, _kAnimationOut);
                    }
                    if (!Live_PreUnit.isAnmSts(_kAnimationOff) && !Live_PreUnit.isAnmSts(_kAnimationOut))
                    {
                        play(Live_PreUnit, _kAnimationOut);
                    }
                    if (!JacketCtrl.isAnmSts(_kAnimationOff) && !JacketCtrl.isAnmSts(_kAnimationOut))
                    {
                        play(JacketCtrl, _kAnimationOff);
                    }
                    menuCommon.oneLineInfoEntry( new Dictionary<string, string>() { { "11", StringIchuManager.getString(LSE.enStr.Live_Live_Announce_SupportSelect) } });
                    menuCommon.oneLineInfoPlay("11", () => { } );
                    _titleObject.SetActive(true);
                    _titleObject.transform.FindChild("TitleSel").transform.gameObject.SetActive(true);
                    _titleObject.transform.FindChild("TitleSel").transform.GetComponent<UISprite>().spriteName = "Live_Title_1";
                    // The list is rebuilt only when it was cleared above; makeFriendSelect is not
                    // waited for and adds one entry per frame.
                    if (!_suportSaveFlag)
                    {
                        StartCoroutine(this.makeFriendSelect());
                    }
                    menuCommon.buttonActive(true);
                    // Live kind: event whenever an event song is set; otherwise normal mode gives
                    // normal, and special mode reads the centred jacket's guerrillaFlg to choose
                    // guerrilla or special. This relies on _sList and _jacketViewList left by the
                    // last makeMusicSelect.
                    if (EventRapData.eventMusic == null)
                    {
                        if (_spFlag)
                        {
                            if (!_sList[2][_diff][_jacketViewList[4]].guerrillaFlg)
                            {
                                InGameRapData.liveKind = (int)LSE.LiveKind.LIVE_KIND_SPECIAL;
                            }
                            else
                            {
                                InGameRapData.liveKind = (int)LSE.LiveKind.LIVE_KIND_GUERRILA;
                            }
                        }
                        else
                        {
                            InGameRapData.liveKind = (int)LSE.LiveKind.LIVE_KIND_NORMAL;
                        }
                    }
                    else
                    {
                        InGameRapData.liveKind = (int)LSE.LiveKind.LIVE_KIND_EVENT;
                    }
                    
                    yield return 0;
                    while (!this.isAllAnmEnd())
                    {
                        yield return 0;
                    }
                    if (act_ != null)
                    {
                        act_();
                    }
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                    Scenes.Common.NoTouchManager.touchPermit = true;
                    break;

                // スタジオ選択
                case LiveStateType.kSelectTeam:
                    // Every visible support entry plays its close animation as the list leaves.
                    foreach (Transform titleCount in Live_SupPanelList.gameObj.transform.FindChild(_kScrollViewPath))
                    {
                        foreach (Transform link in titleCount)
                        {
                            if (link.gameObject.activeInHierarchy)
                            {
                                link.GetComponent<Animator>().Play("Cmn_ClosePanel_On");
                            }
                        }
                    }

                    Event.Event.execOutClass(Event.Event.outClass.kLive);
                    List<StageStatus> tmp = DataManager.stageList(false);
                    // Backgrounds are preloaded for every stage in the list, or only for the event
                    // stage when EventRapData.stageKey is set; stageNo 3, for example, loads
                    // Live_Stage1030 and MenuBg_1030.
                    if(!string.IsNullOrEmpty(EventRapData.stageKey))
                    {
                        tmp.Clear();
                        tmp.Add(DataManager.stageData.stageList[EventRapData.stageKey]);
                    }

                    for (int i = 0; i < tmp.Count; i++)
                    {
                        Bg.CommonBg.load(string.Format("Live_Stage1{0:00}0", tmp[i].stageNo),
                            string.Format("MenuBg_1{0:00}0", tmp[i].stageNo));
                    }
                    // A random stage is appended and the fixed pair Live_Stage1999 and MenuBg_1999
                    // is loaded for that entry.
                    tmp.Add(makeRandomStage());
                    Bg.CommonBg.load(string.Format("Live_Stage1999", tmp[tmp.Count - 1].stageNo), string.Format("MenuBg_1999", tmp[tmp.Count - 1].stageNo));

                    if (menuCommon.allFooterPanel.isAnmSts(_kAnimationIn) && !menuCommon.footerPanel.isAnmSts(_kAnimationClose))
                    {
                        play(menuCommon.footerPanel, _kAnimationOut, () =>
                        {
                            menuCommon.footerPanel.play(_kAnimationClose);
                            menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                        });
                    }
                    else if (menuCommon.allFooterPanel.isAnmSts(_kAnimationOff))
                    {
                        play(menuCommon.allFooterPanel, _kAnimationIn);
                        menuCommon.footerPanel.play(_kAnimationClose);
                        menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                    }

                    play(menuCommon.titlePanel, _kAnimationIn);
                    play(menuCommon.announcePanel, _kAnimationIn);
                    if (!menuCommon.statusPanel.isAnmSts(_kAnimationIn))
                    {
                        play(menuCommon.statusPanel, _kAnimationIn);
                    }
                    if (menuCommon.Charactor01.isAnmSts(_kAnimationIn) || !menuCommon.Charactor01.isAnmSts(_kAnimationOff))
                    {
                        play(menuCommon.Charactor01, _kAnimationOut, () =>
                        {
                            menuCommon.Charactor01.play(_kAnimationOff);
                        });
                    }
                    // makeStageSelect sets up the team scroller, picks InGameRapData.stageId and
                    // registers announcement "12", so it has to run before oneLineInfoPlay("12")
                    // below.
                    makeStageSelect();
                    yield return 0;
                    play(menuCommon.fuki01, _kAnimationOff);
                    if (!Live_SelBase.isAnmSts(_kAnimationOff) && !Live_SelBase.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBase, _kAnimationOut);
                    }
                    if (!Live_SelBtnL.isAnmSts(_kAnimationOff) && !Live_SelBtnL.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnL, _kAnimationOut);
                    }
                    if (!Live_SelBtnR.isAnmSts(_kAnimationOff) && !Live_SelBtnR.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnR, _kAnimationOut);
                    }
                    if (!Live_SelBtnLv.isAnmSts(_kAnimationOff) && !Live_SelBtnLv.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnLv, _kAnimationOut);
                    }
                    if (!Live_SelBtnMode.isAnmSts(_kAnimationOff) && !Live_SelBtnMode.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelBtnMode, _kAnimationOut);
                    }
                    if (!Live_SelLvMark.isAnmSts(_kAnimationOff) && !Live_SelLvMark.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SelLvMark, _kAnimationOut);
                    }
                    if (!Live_SupPanelList.isAnmSts(_kAnimationOff) && !Live_SupPanelList.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SupPanelList, _kAnimationOut);
                    }
                    if (!Live_SupOrder.isAnmSts(_kAnimationOff) && !Live_SupOrder.isAnmSts(_kAnimationOut))
                    {
                        play(Live_SupOrder, _kAnimationOut);
                    }
                    if (!Live_PreStart.isAnmSts(_kAnimationIn))
                    {
                        play(Live_PreStart, _kAnimationIn, () =>
                        {
                            menuCommon.buttonActive(true);
                        });
                    }
                    if (!Live_PreUnit.isAnmSts(_kAnimationIn))
                    {
                        // Once the team panel is fully in, jackDispChange runs.
                        play(Live_PreUnit, _kAnimationIn, () =>
                        {
                            jackDispChange();
                        });
                    }
                    if (!JacketCtrl.isAnmSts(_kAnimationOff) && !JacketCtrl.isAnmSts(_kAnimationOut))
                    {
                        play(JacketCtrl, _kAnimationOut);
                    }
                    menuCommon.oneLineInfoPlay("12", () => { } );
                    _titleObject.SetActive(true);
                    _titleObject.transform.FindChild("TitleSel").transform.gameObject.SetActive(true);
                    _titleObject.transform.FindChild("TitleSel").transform.GetComponent<UISprite>().spriteName = "Live_Title_2";
                    
                    // The cheer widget's visibility is recomputed on entry; the main loop
                    // afterwards only refreshes its label.
                    updateCheerTime(true, false);
                    MenuCmn.subSceneChangeLiveStart = true;
                    yield return 0;
                    while (!this.isAllAnmEnd())
                    {
                        yield return 0;
                    }
                    // Team selection waits for every animation and then a 0.2 second white fade-in
                    // before input is allowed.
                    yield return StartCoroutine(FadeManager.whiteFadeInSync(0.2f));
                    NoTouchManager.noTouchEnable(false);
                    NoTouchManager.touchPermit = true;
                    break;
                // インゲームへ：選んだ楽曲・難易度・チームとマニアック設定を渡し、ステージを読み始める
                case LiveStateType.kMoveInGame:
                    menuCommon.buttonActive(false);
                    cueClear();
                    // The song id is narrowed to ushort for both lookups.
                    InGameRapData.outside.musicData = DataManager.songInfo((ushort)_musicID);
                    InGameRapData.outside.musicDifficultyData = DataManager.songInData((ushort)_musicID, _diff);
                    // The team's scroll position is turned into the string key of
                    // DataManager.unitList with Util.padInt2Str.
                    InGameRapData.outside.unitData = DataManager.unitList[Util.padInt2Str(_teamWrap.getScrollPos())];
                    InGameRapData.maniacType = (byte)_maniacType;
                    InGameRapData.maniacSpeedRevision = _maniacSpeed;
                    // Stage loading starts before the menu is marked ended and the next scene is
                    // named.
                    GameObject.Find("Common/Util").GetComponent<InGame.InGameFirstRead>().loadInGameStage();
                    status = kStatus._kThisMenuEnd;
                    menuCommon.subSceneEndNextSceneIs("InGame");
                    break;
                default:
                    // Any state outside the three pages, kBackHome and kMoveInGame asserts.
                    PrideRia.Sys.Assert(false, "ページ範囲外");
                    break;
            }
        }

		/// <summary>
		/// Runs for the whole visit: waits for the leader character and resources, hides the title
		/// panel entries, prepares event data, shows the first step, then loops once per frame
		/// until status leaves _kMainLoop, and finally turns the no-touch mode back on.
		/// </summary>
		private IEnumerator ProcessMain()
		{
			// The leader card loads with empty callbacks; the wait below polls ResourceManager
			// instead.
			menuCommon.character.loadingAsync(DataManager.leaderCardInfo.card_id, () =>
			{
			}, (ErrorObject e_) =>
			{
			});//キャラ読み込み処理
			while (ResourceManager.isResourceCreate())
			{
				yield return 0;
			}
            menuCommon.bgm.stop();
            // Every entry of the shared title panel is hidden, one per frame.
            foreach (Transform titleCount in GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title").transform)
			{
				titleCount.gameObject.SetActive(false);
				yield return 0;
			}

			LiveRapData.setEventData();
			getGroupFesInfo();
			PrideRia.Sys.Log("!!!!!!!!!!!!!!! isBoost:" + DataManager.isEventGfBoost());
			// Normal entry shows song selection directly. Event entry, where SetSupportSelect
			// already set kSelectSupport, takes song and difficulty from EventRapData and fetches
			// supports; networkConnect starts LiveCtrl itself on success.
			if (!_support)
			{
				_liveState = LiveStateType.kSelectMusic;
				yield return StartCoroutine(this.LiveCtrl());
			}
			else //イベント時用
			{
				_diff = EventRapData.eventMusicDifficulty.difficulty;

                _isFirstCall = false;
				_musicID = EventRapData.eventMusic.song_id;
				LoadingCtlManager.connectingDraw(true);
				_suportSaveFlag = false;
				ErrorObject e = null;
				yield return StartCoroutine(this.networkConnect((ErrorObject e_) =>
				{
					e = e_;
				}));
				// Only the title-return error action leaves the screen; on any other error
				// networkConnect has already stepped the state back and processing goes on.
				if (e != null && ErrorManager.errorAction(e) == ConstManager.kErrorActionTitleReturn)
				{
					menuCommon.subSceneEndNextSceneIs("Title");

					yield break;
				}
				LoadingCtlManager.connectingDraw(false);

				if (_isMainte)
                {
                    yield break;
                }
                _diff = EventRapData.eventMusicDifficulty.difficulty;

                cueClear();
                // Starts the preview countdown for the event song.
                _musicFlag = true;
			}
			yield return 0;

			_inGameSelect = false;
			while (!this.isAllAnmEnd())
			{
				yield return 0;
			}
			menuCommon.buttonActive(true);
            cueClear();
            status = kStatus._kMainLoop;
            NoTouchManager.noTouchEnable(false);
            // Each pass handles at most one queued fetch, one jacket move and the preview timer,
            // then syncs the per-state widgets.
            while (status == kStatus._kMainLoop)
            {                
				if (_resorceCrash)
                {
					menuCommon.subSceneEndNextSceneIs("Title");
					_resorceCrash = false;
                }

                if (_comFlag)
                {
                    PrideRia.Sys.Log("******* MainLoop _pageCount:" + _liveState);
                    ErrorObject e = null;

                    // Besides reporting the error, networkConnect shows the support step on
                    // success and steps back on failure; this loop only handles the title-return
                    // case and the indicator.
                    yield return StartCoroutine(this.networkConnect((ErrorObject e_) =>
                    {
                        e = e_;
                    }));
                    if (e != null && ErrorManager.errorAction(e) == ConstManager.kErrorActionTitleReturn)
                    {
                        menuCommon.subSceneEndNextSceneIs("Title");
                    }

                    LoadingCtlManager.connectingDraw(false);
                    _comFlag = false;
                }

                // One queued move per frame; each call rebuilds the ring around the neighbouring
                // song.
                if (_jacketMoveCnt > 0)
                {
                    moveJacketCntrol();
                }
                // The preview starts once _waitingTime reaches the current frame's deltaTime plus
                // 2 s; at 60 fps, deltaTime about 0.0167, it fires at about 2.017 s of accumulated
                // time. Any selection change calls cueClear, which restarts the count.
                if (_musicFlag)
                {
                    _waitingTime += Time.deltaTime;
                    if (_waitingTime >= Time.deltaTime + 2.0f)
                    {
                        _waitingTime = 0.0f;
                        _musicFlag = false;
                        playMusic();
                    }
                }
                // The centre tap collider is forced every frame to match the state, so it only
                // takes taps during song selection.
                if(_liveState == LiveStateType.kSelectMusic)
                {
                    Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = false;
                }
                // If the support list's scroll bar alpha is anything but 1 during support
                // selection, it is reset to 1 with bar size 0.2 and the loop waits an extra frame.
                if (_liveState == LiveStateType.kSelectSupport && Live_SupPanelList.gameObj.transform.FindChild(_kScrollBarPath).GetComponent<UIScrollBar>().alpha != 1.0f)
                {
                    Live_SupPanelList.gameObj.transform.FindChild(_kScrollBarPath).GetComponent<UIScrollBar>().alpha = 1.0f;
                    Live_SupPanelList.gameObj.transform.FindChild(_kScrollBarPath).GetComponent<UIScrollBar>().barSize = 0.2f;
                    yield return 0;
                }
                // Bingo colouring runs only for event entry and only in team selection, checking
                // the team under the scroller each frame.
                if(_liveState == LiveStateType.kSelectTeam && isBingo() && _support)
                {
                    startColorCheck(_teamWrap.getScrollPos());
                }
                if (_liveState == LiveStateType.kSelectTeam && isCheerEvent())
                {
                    updateCheerTime(false, false);
                }
                // Releasing the primary mouse button clears both direction flags during song
                // selection.
                if (Input.GetMouseButtonUp(0) && _liveState == LiveStateType.kSelectMusic)
                {
                    _lbPush = false;
                    _rbPush = false;
                }
                if (_liveState == LiveStateType.kSelectMusic && _boolLpTarinai)
                {
                    _boolLpTarinai = false;
                    menuCommon.lpWindowOpen(null);
                }
                yield return 0;
            }
            NoTouchManager.noTouchEnable(true);
		}

		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subStart()
		{
			// Creates the MenuGameObject wrappers for every panel and registers every input
			// handler once; each handler checks _isTap and _liveState itself, so handlers stay
			// registered across states and ignore input outside their step.
			PrideRia.Sys.Log("Live:Start");
			EventRapData.liveObject = this;

			// ==================================
			// ■ライブ用のオブジェクト情報の入力
			// ==================================
			JacketCtrl			= new MenuGameObject("Live/" + MenuCmnConst.kAnchorCenter + "/JacketCtrl", createCurrentNames());
			Live_SelBase		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorCenter + "/Live_SelBase", createCurrentNames());
			Live_SelLvMark		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorCenter + "/Live_SelLvMark", createCurrentNames());
			Live_SelBtnL		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorLeft + "/Live_SelBtnL", createCurrentNames());
			Live_SelBtnR		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorRight + "/Live_SelBtnR", createCurrentNames());
			Live_SelBtnLv		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorRightBottom + "/Live_SelBtnLv", createCurrentNames());
			Live_SelBtnMode		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorRightTop + "/Live_SelBtnMode", createCurrentNames());
			Live_SupPanelList	= new MenuGameObject("Live/" + MenuCmnConst.kAnchorTop + "/Live_SupPanelList", createCurrentNames());
			Live_SupOrder		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorTop + "/Live_SupOrder", createCurrentNames());
			Live_PreUnit		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorTop + "/Live_PreUnit", createCurrentNames());
			Live_PreStart		= new MenuGameObject("Live/" + MenuCmnConst.kAnchorBottom + "/Live_PreStart", createCurrentNames());

			// ジャケット送り（左右ボタンの長押しとスワイプ）
			Action moveL = () => { _lbPush = true; _rbPush = false; _jacketMoveCnt++; };
			// Both buttons use one action for _StartAct and _Act; each call sets the direction and
			// queues one move. The swipe actions are passed as (moveR, moveL).
			Action moveR = () => { _rbPush = true; _lbPush = false; _jacketMoveCnt++; };
			LiveButtonCtr btnL = Live_SelBtnL.gameObj.getComponentToObject<LiveButtonCtr>();
			btnL._StartAct = moveL;
			btnL._Act = moveL;
			LiveButtonCtr btnR = Live_SelBtnR.gameObj.getComponentToObject<LiveButtonCtr>();
			btnR._StartAct = moveR;
			btnR._Act = moveR;

			// 中央のジャケットをタップで楽曲決定
			LiveCtr tap = Live_SelLvMark.gameObj.getChild("Ctrl_Tap").getComponentToObject<LiveCtr>();
			tap.setSwipeAction(moveR, moveL);
			// Ignored during a transition, outside song selection or with an empty list. An LP
			// shortage only raises _boolLpTarinai for the main loop. Otherwise the download window
			// opens: a cancelled download releases _isTap, a song with clearFlg set opens the
			// maniac window, and any other song goes straight to support selection; _isTap stays
			// set on those last two paths.
			tap.setTapAction(() => {
				if(_isTap || _liveState != LiveStateType.kSelectMusic || _jacketViewList == null){
					return;
				}
				_isTap = true;
				JacketData music = _sList[_spFlag ? 2 : 1][_diff][_jacketViewList[4]];
				if(DataManager.userStatus.lp < music.needLp){
					_boolLpTarinai = true;
					_isTap = false;
					return;
				}
				ResidentCueManager.clickPlay();
				ResourceManager.openMusicDownloadWindow(music, (bool end_) => {
					music.alreadyDownloaded = end_;
					if(!end_){
						_isTap = false;
					}else if(music.clearFlg){
						makeManiacWindow(music);
					}else{
						SupportSelectMove(music);
					}
				});
			});

			// 難易度と通常／スペシャルの切り替え
			Live_SelBtnLv.gameObj.getComponentToObject<MenuButtonClickAction>().clickAction(() => {
				if(_isTap || _liveState != LiveStateType.kSelectMusic){
					return;
				}
				// For any _diff from 1 up to kMusicDifficultyExpert this steps up by one and wraps
				// Expert back to 1; the ring is rebuilt around the same _musicID, falling back to
				// the first song when that song is missing at the new difficulty.
				_diff = (_diff % ConstManager.kMusicDifficultyExpert) + 1;
				cueClear();
				StartCoroutine(makeMusicSelect());
				_musicFlag = true;
			});
			Live_SelBtnMode.gameObj.getComponentToObject<MenuButtonClickAction>().clickAction(() => {
				if(_isTap || _liveState != LiveStateType.kSelectMusic){
					return;
				}
				// Flipping the mode reruns LiveCtrl for song selection, which rebuilds the ring
				// from the other list and swaps the title sprite.
				_spFlag = !_spFlag;
				StartCoroutine(LiveCtrl());
			});

			// スタートボタンでインゲームへ
			Live_PreStart.gameObj.getChild("Btn_Start").getComponentToObject<MenuButtonClickAction>().clickAction(() => {
				if(_isTap || _liveState != LiveStateType.kSelectTeam){
					return;
				}
				_isTap = true;
				// liveStateUpdate moves on to the in-game step and LiveCtrl then performs the
				// hand-off.
				liveStateUpdate();
				StartCoroutine(LiveCtrl());
			});

			// タイトル表示の生成
			_titleObject = NGUITools.AddChild(GameObject.Find("MenuCmn/" + MenuCmnConst.kTitlePanelLinkPath), Resources.Load<GameObject>("Data/UI/Live/Live_TitleName"));
			_titleObject.SetActive(false);
		}

		/// <summary>
		/// 画面フラグのリストを作成
		/// </summary>
		private List<string> createCurrentNames()
		{
			// A new list on every call, so each wrapper gets its own copy of the three animation
			// state names.
			return new List<string>{ "Live_Off", "Live_In", "Live_Out" };
		}

		//------------------------------------------------------------
		// サブシーン開始時処理（ホームのゲリラバナーからはスペシャル一覧で始める）
		//------------------------------------------------------------
		public override void subSceneStartFunc()
		{
			PrideRia.Sys.Log("サブシーン[ライブ]スタート");
			// The guerrilla jump flag is consumed here, so only the entry that set it opens in
			// special mode.
			_spFlag = LiveRapData.jampGuerrilla;
			LiveRapData.jampGuerrilla = false;
			StartCoroutine(ProcessMain());
		}

		public override void subSceneEndFunc()
		{
			cueClear();
			_titleObject.SetActive(false);
			// Clearing _support makes the next visit start at song selection unless
			// SetSupportSelect is called again before it.
			_support = false;
		}

		//------------------------------------------------------------
		// バックボタン時処理：1つ前の状態へ
		//------------------------------------------------------------
		public override void backButtonAcitonFunc()
		{
			// Ignored while a transition runs; otherwise the preview stops, the state steps back
			// one and LiveCtrl shows it.
			if(_isTap){
				return;
			}
			cueClear();
			liveStateUpdate(false);
			StartCoroutine(LiveCtrl());
		}

		/// <summary>
		/// イベント画面から：イベント楽曲のサポート選択から始め、イベントの種類とIDをインゲームへ渡す
		/// </summary>
		public void SetSupportSelect()
		{
			// Has to run before the sub-scene starts: ProcessMain reads _support to pick the event
			// path, and getGroupFesInfo then leaves these event values untouched.
			_support = true;
			_liveState = LiveStateType.kSelectSupport;
			InGameRapData.eventType = Event.EventTimeManager.getInstance().type;
			InGameRapData.eventId = EventRapData.eventId;
		}

		/// <summary>
		/// 楽曲を決めてサポート選択へ（サポート一覧の通信はメインループで行う）
		/// </summary>
		private void SupportSelectMove(JacketData musicInfo_)
		{
			// The screen does not change yet: _comFlag makes the main loop fetch supports, and
			// networkConnect starts LiveCtrl for the advanced state only when the fetch succeeds.
			_musicID = musicInfo_.songId;
			_needLp = musicInfo_.needLp;
			if(_selectManiac){
				_lastManiacDiffculty = _diff;
				_lastManiacMusicID = _musicID;
				_lastManiacSpeed = _maniacSpeed;
			}
			cueClear();
			_suportSaveFlag = false;
			liveStateUpdate();
			_comFlag = true;
		}

		/// <summary>
		/// 楽曲一覧を作り、_musicID を中央にしてジャケット9枚を並べる
		/// </summary>
		private IEnumerator makeMusicSelect()
		{
			// The full jacket dictionary is fetched again on every call, so mode and difficulty
			// changes always read current data.
			_sList = DataManager.jacketListDic();
			List<JacketData> list = _sList[_spFlag ? 2 : 1][_diff];
			if(list == null || list.Count == 0){
				_jacketViewList = null;
				yield break;
			}
			// Position of _musicID in the list, or 0 when it is absent, since FindIndex returns
			// -1.
			int center = Math.Max(list.FindIndex(music_ => music_.songId == _musicID), 0);
			_jacketViewList = new int[9];
			for(int i = 0; i < _jacketViewList.Length; i++){
				// Slots 0 to 8 hold centre-4 to centre+4 wrapped both ways; the inner % can be
				// negative, so adding Count and taking % again keeps it in range. Count 5 with
				// center 0 gives 1,2,3,4,0,1,2,3,4.
				_jacketViewList[i] = ((center + i - 4) % list.Count + list.Count) % list.Count;
				JacketData jacket = list[_jacketViewList[i]];
				// Each texture is loaded synchronously from the bundle named after the jacket.
				JacketCtrl.gameObj.transform.FindChild("Link_0" + (i + 1) + "/3D_Jacket").GetComponent<Renderer>().material.mainTexture
					= ResourceManager.load2(jacket.jacketName).LoadAsset(jacket.jacketName, typeof(Texture)) as Texture;
			}
			// _musicID is snapped to the centred song, so an id that was not found becomes the
			// first song.
			_musicID = list[center].songId;
			_needLp = list[center].needLp;
			Live_SelLvMark.gameObj.transform.FindChild("IconDL").gameObject.SetActive(!list[center].alreadyDownloaded);
			yield return 0;
		}

		/// <summary>
		/// ジャケットを1つ送る（_lbPush なら左、それ以外は右）
		/// </summary>
		private void moveJacketCntrol()
		{
			// The counter drops even when the list is empty, so queued moves are discarded rather
			// than piling up.
			_jacketMoveCnt--;
			if(_jacketViewList == null){
				return;
			}
			List<JacketData> list = _sList[_spFlag ? 2 : 1][_diff];
			// Left takes the previous index, adding Count-1 to avoid a negative value; right takes
			// the next. With Count 5 and centre index 0, left gives 4 and right gives 1.
			// makeMusicSelect then recentres the ring on that song.
			_musicID = list[(_jacketViewList[4] + (_lbPush ? list.Count - 1 : 1)) % list.Count].songId;
			cueClear();
			StartCoroutine(makeMusicSelect());
			_musicFlag = true;
		}

		/// <summary>
		/// 選択中の楽曲を試聴する
		/// </summary>
		private void playMusic()
		{
			SpecialSongListData song = DataManager.songInfo((ushort)_musicID);
			if(song == null){
				return;
			}
			// The cue number is three digits of song_name_id's decimal form ending two places
			// before the end: 1234567 gives "345", so 345. Fewer than five digits make Substring
			// throw.
			string name = song.song_name_id.ToString();
			int songNum = int.Parse(name.Substring(name.Length - 5, 3));
			menuCommon.bgm.addCueList(string.Format(ConstManager.kSelectSongDataList, songNum), false, DataManager.songSelect(songNum));
			menuCommon.bgm.play("1");
		}

		/// <summary>
		/// 試聴を止め、待ち時間を戻す
		/// </summary>
		private void cueClear()
		{
			// Besides stopping the preview, resetting the wait makes the main loop count a full
			// delay again.
			menuCommon.bgm.stop();
			_waitingTime = 0.0f;
		}

		/// <summary>
		/// サポート一覧を取得する。成功ならサポート選択を表示し、失敗は end_ に渡して楽曲選択へ戻す
		/// </summary>
		private IEnumerator networkConnect(Action<ErrorObject> end_)
		{
			// Fetches support candidates and polls NetworkManager once per frame until it is idle.
			// On success _supportList becomes the values of every inner dictionary of
			// support_list, flattened. end_ receives the error, null on success, before the screen
			// reacts: success starts LiveCtrl for the current state, failure steps back and
			// releases _isTap. Callers hide the connecting indicator.
			ErrorObject err = null;
			LoadingCtlManager.connectingDraw(true);
			NetworkManager.inGameSupportAccess((InGameSupportData data_) => {
				err = null;
				_supportList = new List<FriendListInfoData>();
				foreach(Dictionary<string, FriendListInfoData> list in data_.support_list.Values){
					_supportList.AddRange(list.Values);
				}
				NetworkManager.end();
			}, (ErrorObject e_) => {
				err = e_;
				RequestErrorHandleAction(e_);
			});
			while(NetworkManager.isNetworkActive()){
				yield return 0;
			}
			end_(err);
			if(err == null){
				StartCoroutine(LiveCtrl());
			}else{
				liveStateUpdate(false);
				_isTap = false;
			}
		}

		/// <summary>
		/// サポート一覧を並べる。タップでサポートを決めてチーム選択へ
		/// </summary>
		private IEnumerator makeFriendSelect()
		{
			// Each support becomes a copy of the _kScrollViewLinkObj template under the scroll
			// view with a copy of the parts panel inside, one per frame; the templates are shown
			// while copying and hidden afterwards so only the copies remain visible.
			GameObject link = Live_SupPanelList.gameObj.transform.FindChild(_kScrollViewPath).gameObject;
			GameObject linkObj = link.transform.FindChild(_kScrollViewLinkObj).gameObject;
			GameObject parts = Live_SupPanelList.gameObj.transform.FindChild(_kScrollViewPartsPath).gameObject;
			linkObj.SetActive(true);
			foreach(FriendListInfoData data in _supportList){
				GameObject contentObj = NGUITools.AddChild(NGUITools.AddChild(link, linkObj), parts);
				contentObj.setUILabelTextFromString("Label_Name", data.player_name);
				contentObj.setUILabelTextFromString("Label_RankNum", Util.padUShort2Str(data.player_rank, 1));
				// Copied into a local so each click handler keeps its own entry.
				FriendListInfoData support = data;
				contentObj.getComponentToObject<MenuButtonClickAction>().clickAction(() => {
					if(_isTap || _liveState != LiveStateType.kSelectSupport){
						return;
					}
					_isTap = true;
					ResidentCueManager.clickPlay();
					InGameRapData.outside.friendData = support;
					InGameRapData.outside.cardStatusFriend = DataManager.supportStatus(support);
					// Keeps the list for a later return from team selection.
					_suportSaveFlag = true;
					liveStateUpdate();
					StartCoroutine(LiveCtrl());
				});
				yield return 0;
			}
			linkObj.SetActive(false);
			parts.SetActive(false);
		}

		/// <summary>
		/// チーム選択（メインのチームから）とライブのステージ（固定ステージが無ければランダム）を決め、チーム選択の案内を入れる
		/// </summary>
		private void makeStageSelect()
		{
			_teamWrap = Live_PreUnit.gameObj.GetComponent<ScrollWrapCtrl>();
			// The scroller holds 6 teams and starts on the main team.
			_teamWrap.scrollMax = 6;
			_teamWrap.init(DataManager.mainUnit.unit_no);
			// A fixed stage wins when EventRapData.fixStage is 0 or more; otherwise a random
			// stage's number times ten, so stageNo 3 gives 30.
			InGameRapData.stageId = (EventRapData.fixStage >= 0) ? EventRapData.fixStage : makeRandomStage().stageNo * 10;
			menuCommon.oneLineInfoEntry(new Dictionary<string, string>() { { "12", StringIchuManager.getString(LSE.enStr.Live_Live_Announce_UnitSelect) } });
		}

		/// <summary>
		/// ランダムステージ：開放済みのステージから1つ
		/// </summary>
		private StageStatus makeRandomStage()
		{
			List<StageStatus> list = DataManager.stageList(false);
			// With int arguments Random.Range excludes the upper bound, so any index from 0 to
			// Count-1 can come out; an empty list makes the indexing fail.
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// ビンゴのお題（7:人数 それ以外:レアリティ）にチームが合うかをスタートボタンの色で示す
		/// </summary>
		private void startColorCheck(int unitNo_)
		{
			// unitNo_ is 1-based, hence the -1; the button gets colour index 0 when the compared
			// field equals bingoTaskValue and 1 otherwise.
			Event.Event.EventBingoPanelManager.EventBingoUnitConditions unit = EventRapData.bingoUnitData[unitNo_ - 1];
			byte value = (EventRapData.bingoTaskType == 7) ? unit.memberCount : unit.rarity;
			Live_PreStart.gameObj.getChildComp<PrideRia.WidgetColorContainerMaster>("Btn_Start").ApplyColorIndex = (value == EventRapData.bingoTaskValue) ? 0 : 1;
		}

		/// <summary>
		/// 応援(GFブースト)の残り時間（分）を表示する。off_ なら隠す
		/// </summary>
		private void updateCheerTime(bool init_, bool off_)
		{
			GameObject cheer = Live_PreUnit.gameObj.getChild("Ctrl_Cheer");
			// Visibility is recomputed only on init or off; the main loop's plain refresh calls
			// only update the label of an already visible widget.
			if(init_ || off_){
				cheer.SetActive(!off_ && isCheerEvent());
			}
			if(cheer.activeSelf){
				cheer.setUILabelTextFromString("LabelS_Time", DataManager.eventGfBoostTime().ToString());
			}
		}

		/// <summary>
		/// 周年記念ライブ開催中は通常のライブもイベントのライブとして数える（イベント画面からのライブはそのまま）
		/// </summary>
		private void getGroupFesInfo()
		{
			// Event entry keeps the type and id set by SetSupportSelect. Otherwise they come from
			// LiveRapData during a group festival and are cleared to 0 and null at any other time,
			// so no earlier event's values carry over.
			if(_support){
				return;
			}
			bool groupFes = LiveRapData.eventFlag && LiveRapData.eventType == ConstManager.kEventGroupFestival;
			InGameRapData.eventType = groupFes ? LiveRapData.eventType : (byte)0;
			InGameRapData.eventId = groupFes ? LiveRapData.eventId : null;
		}

		private bool isJackEvent()
		{
			return LiveRapData.eventFlag && LiveRapData.eventType == ConstManager.kEventJack;
		}

		/// <summary>
		/// ジャック開催中で封印がレベル1を越えていれば強敵が出る
		/// </summary>
		private bool isFormidableEnemy()
		{
			return isJackEvent() && !Event.Event.EventJackSealManager.getInstance().isLevel1;
		}

		private bool isCheerEvent()
		{
			return DataManager.isEventGfBoost();
		}

		/// <summary>
		/// UIButton類
		/// </summary>
		private UIButton makeUIButton(GameObject object_, Action act_)
		{
			// Adds UIButton when missing and clears onClick, so calling again replaces the action
			// instead of adding a second one; hover, pressed and disabled colours are set to white
			// and both sprite names are emptied.
			if(object_.GetComponent<UIButton>() == null){
				object_.AddComponent<UIButton>();
			}
			UIButton button = object_.GetComponent<UIButton>();
			button.onClick.Clear();
			button.hover = new Color(1f, 1f, 1f);
			button.disabledColor = new Color(1f, 1f, 1f);
			button.pressed = new Color(1f, 1f, 1f);
			button.pressedSprite = string.Empty;
			button.normalSprite = string.Empty;
			EventDelegate.Add(button.onClick, () => { act_(); });
			return button;
		}
    }
}
