using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Data.Client;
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
        /// Moves the screen to the page held in _liveState and returns once that page's animations
        /// have ended. act_ is called only on the support page, after its animations finish.
        /// </summary>
        private IEnumerator LiveCtrl(Action act_ = null)
        {
            // When the support selection is not being kept, the list is emptied before rebuilding.
            // The child named _kScrollViewLinkObj is kept and only its link objects are destroyed;
            // every other child is destroyed outright.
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
            // Only the team page sets this back to true, so every other page leaves it false.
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
                    // Jacket animators Link_01 to Link_09 are turned off while the selection is
                    // rebuilt. The bound keeps i a single digit, which the "Link_0" prefix relies
                    // on; the parent animator is turned back on afterwards.
                    for (int i = 1; i < 10; i++)
                    {
                        JacketCtrl.gameObj.transform.FindChild("Link_0" + i + "/3D_Jacket").GetComponent<Animator>().enabled = false;
                    }
                    yield return StartCoroutine(this.makeMusicSelect());
                    JacketCtrl.gameObj.GetComponent<Animator>().enabled = true;
                    _suportSaveFlag = false;
                    // If the footer is shown but not closed, it slides out and then closes. If the
                    // whole footer is off, it is brought in already closed. Either way the toggle
                    // button shows the closed sprite.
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
                    // The tap collider, cue reset, preview flag and touch permit are applied only
                    // once the level mark has finished animating in. Until then the collider stays
                    // disabled by the line further down.
                    play(Live_SelLvMark, _kAnimationIn, () =>
                    {
                        Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = true;
                        cueClear();
                        _musicFlag = true;
                        _isFirstCall = false;
                        NoTouchManager.touchPermit  = true;
                    });
                    // Out is started only for panels that are not already off or leaving, so a
                    // panel is never restarted mid-animation.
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
					_maniacType = 0;
					_maniacSpeed = 0;
					_selectManiac = false;
                    Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = false;
                    // Clearing the event music here makes the support page treat the next pick as
                    // a non-event live.
                    EventRapData.eventMusic = null;
					EventRapData.eventMusicDifficulty = null;
					InGameRapData.jackEncounter = null;
                    // One frame is yielded so that animations started this frame register before
                    // isAllAnmEnd is polled.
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
                    // Charactor01 is sent out and then forced to Off whenever it is in or still
                    // moving.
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
                    // The friend list is rebuilt only when it was cleared at the top of this
                    // method. It runs as a separate coroutine and is not awaited, so the animation
                    // wait below does not cover it.
                    if (!_suportSaveFlag)
                    {
                        StartCoroutine(this.makeFriendSelect());
                    }
                    menuCommon.buttonActive(true);
                    // The live kind depends on what is set when this page opens. Event music wins;
                    // otherwise _spFlag chooses special or guerrilla from the _sList[2] entry at
                    // _jacketViewList[4] for the current _diff, and without it the live is normal.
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
                    // Every visible link in the support list plays its close animation before the
                    // team page opens.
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
                    // A non-empty event stage key replaces the whole stage list with that one
                    // stage, so only it and the random stage get loaded.
                    if(!string.IsNullOrEmpty(EventRapData.stageKey))
                    {
                        tmp.Clear();
                        tmp.Add(DataManager.stageData.stageList[EventRapData.stageKey]);
                    }

                    for (int i = 0; i < tmp.Count; i++)
                    {
                        // {0:00} pads stageNo to two digits. Stage 3 loads "Live_Stage1030" and
                        // "MenuBg_1030"; stage 12 loads "Live_Stage1120".
                        Bg.CommonBg.load(string.Format("Live_Stage1{0:00}0", tmp[i].stageNo),
                            string.Format("MenuBg_1{0:00}0", tmp[i].stageNo));
                    }
                    // The random stage is always appended last, after the loop above. Its asset
                    // names are fixed at 999, so the format arguments have no placeholder to fill
                    // and are ignored.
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
                    // The stage selection is built first, and a frame passes before the other
                    // panels start leaving.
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
                    
                    // Refreshes the cheer time when this page opens; the main loop keeps updating
                    // it while a cheer event is on.
                    updateCheerTime(true, false);
                    MenuCmn.subSceneChangeLiveStart = true;
                    yield return 0;
                    while (!this.isAllAnmEnd())
                    {
                        yield return 0;
                    }
                    // Touch stays blocked until the white fade-in has finished.
                    yield return StartCoroutine(FadeManager.whiteFadeInSync(0.2f));
                    NoTouchManager.noTouchEnable(false);
                    NoTouchManager.touchPermit = true;
                    break;
                default:
                    // Any state outside the three pages and kBackHome asserts.
                    PrideRia.Sys.Assert(false, "ページ範囲外");
                    break;
            }
        }

		/// <summary>
		/// Entry coroutine for the screen. It waits for resources, opens the first page or the
		/// event path, and then runs the per-frame loop until status changes.
		/// </summary>
		private IEnumerator ProcessMain()
		{
			// Loading the leader character is started without waiting on its result; the loop
			// below waits for resource creation to finish instead.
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
            // Hides the shared title links one per frame.
            foreach (Transform titleCount in GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title").transform)
			{
				titleCount.gameObject.SetActive(false);
				yield return 0;
			}

			LiveRapData.setEventData();
			getGroupFesInfo();
			PrideRia.Sys.Log("!!!!!!!!!!!!!!! isBoost:" + DataManager.isEventGfBoost());
			// Without _support the screen starts on music select. With it, the event song and
			// difficulty are used directly and the server is contacted first.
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
				// An error that leads to the title screen ends this coroutine before the main loop
				// starts.
				if (e != null && ErrorManager.errorAction(e) == ErrorManager.enAction.kToTitle)
				{
					menuCommon.subSceneEndNextSceneIs("Title");

					yield break;
				}
				LoadingCtlManager.connectingDraw(false);

				// Under maintenance the coroutine stops here and the main loop never runs.
				if (_isMainte)
                {
                    yield break;
                }
                // The difficulty is read again from the event data after the connection.
                _diff = EventRapData.eventMusicDifficulty.difficulty;

                cueClear();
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
            while (status == kStatus._kMainLoop)
            {                
				// A resource crash sends the player to Title once; the flag is cleared so this
				// does not repeat.
				if (_resorceCrash)
                {
					menuCommon.subSceneEndNextSceneIs("Title");
					_resorceCrash = false;
                }

                // _comFlag asks for one server round-trip. Unlike at startup, the loop keeps
                // running after an error that leads to the title screen.
                if (_comFlag)
                {
                    PrideRia.Sys.Log("******* MainLoop _pageCount:" + _liveState);
                    ErrorObject e = null;

                    yield return StartCoroutine(this.networkConnect((ErrorObject e_) =>
                    {
                        e = e_;
                    }));
                    if (e != null && ErrorManager.errorAction(e) == ErrorManager.enAction.kToTitle)
                    {
                        menuCommon.subSceneEndNextSceneIs("Title");
                    }

                    LoadingCtlManager.connectingDraw(false);
                    _comFlag = false;
                }

                if (_jacketMoveCnt > 0)
                {
                    moveJacketCntrol();
                }
                if (_musicFlag)
                {
                    _waitingTime += Time.deltaTime;
                    // The preview waits for the current frame's deltaTime plus 2.0 seconds, so the
                    // delay shifts slightly with frame rate. At 60 fps that is about 2.017 s of
                    // idle time before playMusic runs once and _musicFlag is cleared.
                    if (_waitingTime >= Time.deltaTime + 2.0f)
                    {
                        _waitingTime = 0.0f;
                        _musicFlag = false;
                        playMusic();
                    }
                }
                // The level mark is tappable only on the music select page.
                if(_liveState == LiveStateType.kSelectMusic)
                {
                    Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    Live_SelLvMark.gameObj.transform.FindChild("Ctrl_Tap").GetComponent<BoxCollider>().enabled = false;
                }
                // The support scroll bar is forced visible with a 0.2 bar size. The alpha check
                // means this runs only when something else has changed it.
                if (_liveState == LiveStateType.kSelectSupport && Live_SupPanelList.gameObj.transform.FindChild(_kScrollBarPath).GetComponent<UIScrollBar>().alpha != 1.0f)
                {
                    Live_SupPanelList.gameObj.transform.FindChild(_kScrollBarPath).GetComponent<UIScrollBar>().alpha = 1.0f;
                    Live_SupPanelList.gameObj.transform.FindChild(_kScrollBarPath).GetComponent<UIScrollBar>().barSize = 0.2f;
                    yield return 0;
                }
                if(_liveState == LiveStateType.kSelectTeam && isBingo() && _support)
                {
                    startColorCheck(_teamWrap.getScrollPos());
                }
                if (_liveState == LiveStateType.kSelectTeam && isCheerEvent())
                {
                    updateCheerTime(false, false);
                }
                // Releasing the mouse clears the left and right button hold flags on music select.
                if (Input.GetMouseButtonUp(0) && _liveState == LiveStateType.kSelectMusic)
                {
                    _lbPush = false;
                    _rbPush = false;
                }
                // The LP window opens once each time the flag is raised on music select.
                if (_liveState == LiveStateType.kSelectMusic && _boolLpTarinai)
                {
                    _boolLpTarinai = false;
                    menuCommon.lpWindowOpen(null);
                }
                yield return 0;
            }
            // Touch is blocked again once the loop exits.
            NoTouchManager.noTouchEnable(true);
		}
    }
}
