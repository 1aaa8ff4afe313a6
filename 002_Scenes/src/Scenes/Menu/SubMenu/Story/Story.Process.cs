/*
 * Drives the story sub-menu through coroutines. ProcessMain hides the shared title links and picks
 * the starting screen: it keeps `_state` when returning from a story (`_storyBackFlag`) and
 * otherwise resets it to kTOP. It then starts StorySelectManager, which builds the screen for the
 * current `_state` by hiding every title child, showing the matching one, filling lists and
 * starting animations; an unknown state opens an error window that leads back to Title. After the
 * animations finish, ProcessMain enables the menu buttons. It then polls `_comFlag` and
 * `_advMoveFlag` every frame until `status` leaves `_kMainLoop`. ProcessGoToEvent is a separate
 * short path that hands control to the Event scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Story
{
    public partial class Story : SubMenuBase 
    {
        /// <summary>
        /// Builds the screen for `_state`. ProcessMain starts this without yielding on it and then
        /// polls isAllAnmEnd before enabling buttons, so the setAnimation call near the end of most
        /// branches comes before that wait matters.
        /// </summary>
        private IEnumerator StorySelectManager()
        {
            Scenes.Menu.CommonMenu.MenuCmn commonMenu_ = menuCommon;
            // Registers the character-select announcement under key "2"; only the kLOVE_CHARA
            // branch plays key "2", while the kids and event branches register and play their own
            // text under "11".
            commonMenu_.oneLineInfoEntry(new Dictionary<string, string>() { { "2", Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_LoveStory_Announce_CharacterSelect) } });

            // Every title child is hidden first, so exactly the one activated by the branch below
            // is visible, whatever state was shown before.
            foreach (Transform menuCommonTransform in _titleObject.transform)
            {
                menuCommonTransform.gameObject.SetActive(false);
            }

            switch (_state)
            {
                // Leaves the story menu for Home with the menu buttons off; the loop above has
                // already hidden all title children.
                case StoryState.kEND:
                    {
                        menuCommon.buttonActive(false);
                        menuCommon.subSceneChange("Home");
                    }
                    break;
                case StoryState.kTOP:
                    {
                        // The top screen starts from scratch: banner dropped, scroll view cleared,
                        // selection title shown, and the leader character restored and awaited
                        // before the top list is built.
                        DisconnectBanner();
                        clearScroolView();
                        _titleObject.SetActive(true);
                        _titleObject.transform.FindChild("TtileSel").transform.gameObject.SetActive(true);
                        yield return StartCoroutine(characterChangeLeader(0, false));
                        menuCommon.footerPanelSlideCtrl();
                        makeStoryTop();
                        _moveEventPanel.SetActive(false);
                        _moveLovePanel.SetActive(false);
                        _moveMainPanel.SetActive(false);
                        _moveMainPanel2nd.SetActive(false);

                        // Sets eventFlag when any key of m_story_event_episode has sale_flag 1 in
                        // m_story_event, stopping at the first hit; each such key is looked up
                        // directly in m_story_event.
                        bool eventFlag = false;
                        foreach (var k in Scenes.Common.DataManager.basicInfoData.master.m_story_event_episode.Keys)
                        {
                            if (Scenes.Common.DataManager.basicInfoData.master.m_story_event[k].sale_flag == 1)
                            {//イベントが開催中
                                eventFlag = true;
                            }
                            if (eventFlag) { break; }
                        }


                        // The event button is hidden only when both tests fail: a user with 0
                        // event episodes and no event on sale sees no button, while a user with 3
                        // episodes and no event on sale still sees it.
                        if (Scenes.Common.DataManager.basicInfoData.user.u_story_event_episode.Count == 0 && !eventFlag)
                        {// ユーザーの話数情報がゼロかつイベント未開催の場合
                            GameObject.Find("Story/" + CommonMenu.MenuCmnConst.kAnchorRightTop).transform.FindChild("Story_Sel/Ctrl_BtnEvent").gameObject.SetActive(false);
                        }
                        else
                        {
                            GameObject.Find("Story/" + CommonMenu.MenuCmnConst.kAnchorRightTop).transform.FindChild("Story_Sel/Ctrl_BtnEvent").gameObject.SetActive(true);
                        }
                        // Leader voice runs to completion and one frame passes before setAnimation
                        // starts the screen's animations.
                        yield return StartCoroutine(leaderVoiceCtrl());
                        yield return 0;
                        setAnimation();
                        // Both stored scroll offsets are zeroed, so lists built after returning to
                        // the top begin at the origin.
                        _scrollVector.Set(0, 0, 0);
                        _scrollVectorPart2.Set(0, 0, 0);
                    }
                    break;
                case StoryState.kMAIN_PART:
                    {
                        _titleObject.transform.FindChild("TtileMain").transform.gameObject.SetActive(true);

                        // Ends the character's talk before the main-part list is built; the leader
                        // is not changed here, unlike at the top.
                        menuCommon.character.torkEnd();
                        makeMainPart();
                        _moveEventPanel.SetActive(false);
                        _moveLovePanel.SetActive(false);
                        _moveMainPanel.SetActive(false);
                        _moveMainPanel2nd.SetActive(false);
                        yield return StartCoroutine(leaderVoiceCtrl());
                        yield return 0;
                        setAnimation();
                    }
                    break;
                case StoryState.kMAIN_CHAPTER:
                    {
                        _titleObject.transform.FindChild("TtileMain").transform.gameObject.SetActive(true);
                        makeMainList();
                        _moveEventPanel.SetActive(false);
                        _moveLovePanel.SetActive(false);
                        _moveMainPanel.SetActive(false);
                        _moveMainPanel2nd.SetActive(false);
                        yield return StartCoroutine(leaderVoiceCtrl());
                        yield return 0;
                        setAnimation();    
                    }
                    break;

                case StoryState.kMAIN_EPISODE:
                    {
                        // The episode list is rebuilt only when coming back from a story;
                        // otherwise it is left as built before. Order matters: the story number is
                        // set, then _newFlag is computed, then makeMainStory runs.
                        if (global::Common.RapData.StoryRapData._storyBackFlag)
                        {// 戻ってきたフラグ
                            setMainStoryNum();
                            _newFlag = checkMainStoryNewFlag();
                            makeMainStory();
                        }
                        _titleObject.transform.FindChild("TtileMain").transform.gameObject.SetActive(true);
                        yield return StartCoroutine(leaderVoiceCtrl());
                        yield return 0;
                        setAnimation();    
                    }
                    break;
                case StoryState.kLOVE_CHARA:
                    {
                        _titleObject.transform.FindChild("TtileLove").transform.gameObject.SetActive(true);
                        yield return 0;

                        // Plays the announcement registered as key "2" at the start of this
                        // method.
                        menuCommon.oneLineInfoPlay("2", () => { });

                        makeLoveChara();
                        // Waits for the character effect coroutine and one more frame before
                        // animating.
                        yield return StartCoroutine(makeLoveCharaEffect());
                        yield return 0;
                        setAnimation();
                        _scrollVector.Set(0, 0, 0);

                    }
                    break;
                case StoryState.kLOVE_CHAPTER:
                    {
                        _titleObject.transform.FindChild("TtileLove").transform.gameObject.SetActive(true);
                        // On return the leader is switched to `_selectChara`, cast to ushort, and
                        // awaited before the chapter list is rebuilt.
                        if (global::Common.RapData.StoryRapData._storyBackFlag)
                        {// 戻ってきたフラグ
                            yield return StartCoroutine(characterChangeLeader((ushort)_selectChara, true));
                            makeLoveChapter();
                        }
                        {
                            // 3D描く
                            bool rwait = true;

                            // The callback clears rwait, and the loop yields one frame at a time;
                            // the coroutine does not move on until the scene callback has run.
                            menuCommon.character.createSceneTorkAsync(2011, () => { rwait = false; });
                            while (rwait) { yield return 0; }
                        }
                        setAnimation();                        
                        _moveEventPanel.SetActive(false);
                        _moveLovePanel.SetActive(false);
                        _moveMainPanel.SetActive(false);
                        _moveMainPanel2nd.SetActive(false);
                    }
                    break;
                case StoryState.kLOVE_CHAPTER_KIDS:
                    {
                        _titleObject.transform.FindChild("TtileLove").transform.gameObject.SetActive(true);
                        yield return 0;
                        // Registers the kids-select text under key "11" right before playing it.
                        menuCommon.oneLineInfoEntry(new Dictionary<string, string>() { { "11", Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_LoveStory_Announce_KidsSelect) } });
                        menuCommon.oneLineInfoPlay("11", () => { });
                        makeLoveCharaKids();
                        // Same wait pattern as kLOVE_CHARA, using the kids effect.
                        yield return StartCoroutine(makeLoveCharaKidsEffect());
                        yield return 0;
                        setAnimation();
                        _scrollVector.Set(0, 0, 0);

                    }
                    break;
                case StoryState.kLOVE_EPISODE:
                    {
                        if (global::Common.RapData.StoryRapData._storyBackFlag)
                        {// 戻ってきたフラグ
                            // On return, the leader is restored and new flags are checked before
                            // the love story list is rebuilt.
                            yield return StartCoroutine(characterChangeLeader((ushort)_selectChara, true));
                            checkLoveChapterNewFlag();
                            makeLoveStory();
                        }
                        _titleObject.transform.FindChild("TtileLove").transform.gameObject.SetActive(true);
                        yield return 0;
                        setAnimation();
                    }
                    break;
                case StoryState.kLOVE_EPISODE_KIDS:
                    {
                        if (global::Common.RapData.StoryRapData._storyBackFlag)
                        {// 戻ってきたフラグ
                            // On return, the leader is restored and new flags are checked before
                            // the kids chapter list is rebuilt.
                            yield return StartCoroutine(characterChangeLeader((ushort)_selectChara, true));
                            checkLoveChapterNewFlag();
                            makeLoveKidsChapter();
                        }                        
                        {
                            // 3D描く
                            bool rwait = true;

                            // Same callback wait as kLOVE_CHAPTER, for a different scene id.
                            menuCommon.character.createSceneTorkAsync(2012, () => { rwait = false; });
                            while (rwait) { yield return 0; }
                        }


                        _titleObject.transform.FindChild("TtileLove").transform.gameObject.SetActive(true);
                        yield return 0;
                        // Talk starts only after the 3D scene is ready and one further frame has
                        // passed.
                        menuCommon.character.torkStart();
                        setAnimation();
                    }
                    break;

                case StoryState.kEVENT_CHAPTER:
                    {
                        _titleObject.transform.FindChild("TtileEvent").transform.gameObject.SetActive(true);
                        yield return 0;
                        menuCommon.oneLineInfoEntry(new Dictionary<string, string>() { { "11", Scenes.Common.StringIchuManager.getString(LSE.enStr.Story_EventStory_Announce_EventSelect) } });
                        menuCommon.oneLineInfoPlay("11", () => { });
						
						// Unlike the other branches, setAnimation runs here before the list is
						// built.
						discCountUpdate();
                        setAnimation();
                        makeEventList();
                        // The banner loader is started without waiting and only when no load is in
                        // progress, so a second loader is not started on top of a running one.
                        if (!_isBannerLoading)
                        {
							// Runs alongside this coroutine, so the event screen appears before
							// its banners finish loading.
							StartCoroutine(EnumratorLoadingEventBanner());
                        }
                    }
                    break;
                case StoryState.kEVENT_EPISODE:
                    {
                        if (global::Common.RapData.StoryRapData._storyBackFlag)
                        {// 戻ってきたフラグ
                            // The event episode list is rebuilt only on return; otherwise the
                            // existing list stays.
                            makeEventStory();
                        }
                        _titleObject.transform.FindChild("TtileEvent").transform.gameObject.SetActive(true);
                        yield return 0;
						discCountUpdate();
                        setAnimation();
                        // Voice control is started without yield here, so this method finishes
                        // without waiting for it.
                        StartCoroutine(leaderVoiceCtrl());
                    }
                    break;
                default:
                    {
                        // Any state not handled above opens error 800; its button closes the
                        // network and ends the sub-scene toward Title.
                        Common.ErrorObject e_ = new Common.ErrorObject(800);
                        Action button01 = () =>
                        {
                            Common.NetworkManager.end();
                            menuCommon.subSceneEndNextSceneIs("Title");
                            return;
                        };
                        Common.ErrorManager.openErrorWindow(e_, button01);
                    }
                    break;
            }
            // One last frame before the coroutine finishes.
            yield return 0;
        }

        /// <summary>
        /// Calls to this override do nothing; button state in this file goes through
        /// menuCommon.buttonActive instead.
        /// </summary>
        public override void buttonActive(bool active_)
        {
            // ここで使用しないよ
        }

		/// <summary>
		/// Waits one frame, clears the global go-to-event flag, passes StoryRapData.eventReturn to
		/// EventRapData.sceneType, turns fading off, then switches to the Event sub-scene.
		/// </summary>
		private IEnumerator ProcessGoToEvent()
        {

            yield return 0;

            Scenes.Common.AppManager.isGoToEvent = false;
            global::Common.RapData.EventRapData.sceneType = global::Common.RapData.StoryRapData.eventReturn;
            menuCommon.fade = false;
            menuCommon.subSceneChange(Scenes.Event.Event.kName);
        }

        /// <summary>
        /// Main coroutine of the menu: it sets up the first screen, waits for animations, and then
        /// loops once per frame handling communication and ADV requests.
        /// </summary>
        private IEnumerator ProcessMain()
        {
            // Hides each child of the shared title link panel, one child per frame.
            foreach (Transform tra in GameObject.Find("MenuCmn/"+CommonMenu.MenuCmnConst.kAnchorLeftTop+"/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title").transform)
            {
                tra.gameObject.SetActive(false);
                yield return 0;
            }
            // When returning, `_state` is kept so StorySelectManager rebuilds the screen that was
            // left, and the selection title and leader are restored first.
            if (global::Common.RapData.StoryRapData._storyBackFlag)
            {// 戻ってきたフラグ
                _titleObject.SetActive(true);
                _titleObject.transform.FindChild("TtileSel").transform.gameObject.SetActive(true);
                clearScroolView();
                menuCommon.footerPanelSlideCtrl();
                yield return StartCoroutine(characterChangeLeader(0, false));
            }
            else
            {
                // A fresh entry always starts at the top screen.
                _state = StoryState.kTOP;
            }
            yield return 0;
            // Started without yield; the loop below waits on isAllAnmEnd instead.
            StartCoroutine(StorySelectManager());
            yield return 0;
            while (!isAllAnmEnd()) { yield return 0; }
            PrideRia.Sys.Log("アニメ終了");
            // Buttons are enabled only after all animations have ended.
            menuCommon.buttonActive(true);

            status = kStatus._kMainLoop;
            // Runs until `status` changes, for example to `_kThisMenuEnd` when an ADV move is
            // requested.
            while (status == kStatus._kMainLoop)
            {
                // A communication request drops the banner, waits a frame, and waits until no
                // other network work is active before showing the connecting indicator.
                if (_comFlag)
                {
                    DisconnectBanner();
                    yield return 0;
                    while (Scenes.Common.NetworkManager.isNetworkActive()) { yield return 0; }

                    Scenes.Common.LoadingCtlManager.connectingDraw(true);

                    // The chosen connection coroutine passes its error through the callback into
                    // e; it stays null when there is no error.
                    Common.ErrorObject e = null;
                    if (_episodeOpenFlag)
                    {// 解放確定ボタンへ
                        yield return StartCoroutine(episodeOpenConnect((Common.ErrorObject e_) => { e = e_; }));
                    }
                    else
                    {// 通常通信
                        yield return StartCoroutine(networkConnect((Common.ErrorObject e_) => { e = e_; }));
                    }
                    // Both flags are cleared after the request whatever its outcome, so each
                    // request is handled once.
                    _comFlag = false;
                    _episodeOpenFlag = false;
                    if (e != null)
                    {
                        // Only an errorAction result of 1 ends the menu toward Title; any other
                        // result keeps the loop running.
                        if (Common.ErrorManager.errorAction(e) == 1)
                        {
                            menuCommon.subSceneEndNextSceneIs("Title");
                        }
                    }
                }

                if (_advMoveFlag)
                {
                    // The flag is cleared and `status` is changed, so the loop ends after this
                    // frame's yield while the sub-scene moves to Adv.
                    _advMoveFlag = false;
                    status = kStatus._kThisMenuEnd;
                    menuCommon.subSceneEndNextSceneIs("Adv");
                }
                yield return 0;
            }
            // Runs once the main loop has ended.
            Scenes.Common.NoTouchManager.noTouchEnable(true);
        }

        // 物おき
        public MenuGameObject Story_Sel { get; private set; } // スクロールオブジェクト
        /// <summary>
        /// These scroll objects can be read from outside but are set only within this class.
        /// </summary>
        public MenuGameObject Story_Main1 { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Main2 { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Love1 { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Love2 { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Love3 { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Main0 { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Main2_2nd { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Love2_Kids { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Love1_Kids { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Event1_New { get; private set; } // スクロールオブジェクト
        public MenuGameObject Story_Event2_New { get; private set; } // スクロールオブジェクト
        UIButton _main { get; set; }
        UIButton _love { get; set; }
        UIButton _event { get; set; }

        /// <summary>
        /// Parent of the TtileSel, TtileMain, TtileLove and TtileEvent titles; all its children are
        /// hidden at the start of every StorySelectManager run.
        /// </summary>
        GameObject _titleObject { get; set; }

        List<GameObject> _loveChara { get; set; }             // ラヴストーリーキャラリスト：TOP-KEY、CHAPTER-OBJ
        List<GameObject> _loveCharaKids { get; set; }             // ラヴストーリーキャラリスト：TOP-KEY、CHAPTER-OBJ
        List<GameObject> _eventStory { get; set; }            // イベントストーリー：TOP-KEY、EPISODE-OBJ

        GameObject _loveCharaLink { get; set; }              // ラヴストーリーキャラリンクパネル
        GameObject _loveCharaKidsLink { get; set; }              // ラヴストーリーキャラリンクパネル
        GameObject _loveCharaObj { get; set; }               // ラヴストーリーキャラオブジェ
        GameObject _loveCharaKidsObj { get; set; }               // ラヴストーリーキャラオブジェ
        GameObject _eventStoryLink { get; set; }             // イベントストーリーリンクパネル
        GameObject _eventStoryObj { get; set; }              // イベントストーリーオブジェ
        /// <summary>
        /// The four move panels are switched off by the top, main, and love chapter branches.
        /// </summary>
        GameObject _moveMainPanel { get; set; }              // メインストーリー移動パネル
        GameObject _moveLovePanel { get; set; }              // ラブストーリー移動パネル
        GameObject _moveEventPanel { get; set; }             // イベントストーリー移動パネル
        GameObject _moveMainPanel2nd { get; set; }              // メインストーリー移動パネル

        /// <summary>
        /// Chooses the StorySelectManager branch; ProcessMain keeps it on return and sets kTOP
        /// otherwise.
        /// </summary>
        StoryState _state { get; set; }                      // 今いる場所はドコだ
        /// <summary>
        /// Passed to characterChangeLeader as a ushort when a love story screen is restored.
        /// </summary>
        int _selectChara { get; set; }                       // 今どのキャラ導？
        int _selectGroupeID { get; set; }
        int _chapterNum { get; set; }                       
        int _episodeNum { get; set; }                   
        int _selectChapterNum { get; set; }                  // 今どのチャプター？
        bool _newFlag { get; set; }                          // new　いりますか
        bool _compFlag { get; set; }                        
        /// <summary>
        /// Polled each frame by ProcessMain and cleared after the request finishes.
        /// </summary>
        bool _comFlag { get; set; }                          // 通信フラグドン
        /// <summary>
        /// Polled each frame by ProcessMain; setting it ends the menu and moves to Adv.
        /// </summary>
        bool _advMoveFlag { get; set; }                      // ADVにいこうフラグ
    }
}
