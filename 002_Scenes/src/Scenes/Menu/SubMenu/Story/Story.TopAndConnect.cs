/*
 * Drives the story sub-menu's page transitions, data caches, server calls and banner preloading
 * for the partial Story class. Going back runs through backFunc: it plays the current page's "Out"
 * animation, waits on that animation's callback, moves _state to the parent page and starts
 * StorySelectManager again. Pages built at runtime are torn down by disabling each Link_Episode
 * button and destroying the children found by scene path. eventOpen checks the disc count and sets
 * _comFlag and _episodeOpenFlag on confirmation. episodeOpenConnect sends the unlock request and
 * merges the result into user data, and its success window starts openEpisode to rebuild the event
 * page. Banner bundles load through EnumratorLoadingEventBanner, which polls a static in-flight
 * counter and stops early when DisconnectBanner clears _isBannerLoading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Title;
using Common.Data.Server;
using Common.Network.Request;
using Common.Scroll;
using Common.Data.Server.Common;

namespace Scenes.Menu.SubMenu.Story
{
    public partial class Story : Scenes.Menu.SubMenuBase
    {
        //--------------------------- displayChange ---------------------------
        IEnumerator MovePanel(GameObject panel_, Action act_)
        {
            // Eases panel_ vertically toward y = 0, one step per frame, and then calls act_. While
            // |y| is above 40 it moves a flat 40 per frame. Inside that band it moves 15 * sin(|y|
            // / 40), which shrinks as y nears 0. Example from y = 100: 60, then 20, then sin(0.5)
            // * 15 ≈ 7.19 gives 12.81, then about 8.09, and so on until |y| is at most 1.
            float posY = panel_.transform.localPosition.y;
            float speed = 40.0f;
            while (posY != 0.0f)
            {
                if (posY > speed)
                {
                    posY -= speed;
                }
                else if (posY < -speed)
                {
                    posY += speed;
                }
                else
                {
                    float amountMovement = posY;
                    // The sine step is based on the distance left, so a negative y is mirrored to
                    // positive here; the sign is applied again below when moving toward 0.
                    if (amountMovement < 0.0f)
                    {
                        amountMovement = amountMovement * -1.0f;
                    }
                    float totalAmountMovement = speed;
                    float sin = SinChenger(amountMovement, totalAmountMovement);

                    float sinSpeed = sin * 15.0f;
                    // Because sin(x) is below x, the step inside the band is always under 15/40 of
                    // the distance left. y therefore approaches 0 from one side and never crosses
                    // it; the loop stops once it is within 1 unit.
                    if (posY <= 1.0f && posY >= -1.0f)
                    {
                        posY = 0.0f;
                        break;
                    }

                    if (posY > 0.0f)
                    {
                        posY -= sinSpeed;
                    }
                    else if (posY < 0.0f)
                    {
                        posY += sinSpeed;
                    }
                }

                panel_.transform.localPosition = new Vector3(0.0f, posY, 0f);
                // Yielding 0 resumes the coroutine on the next frame, so one movement step is
                // applied per frame.
                yield return 0;
            }
            // act_ is invoked without a null check, so callers have to pass a delegate.
            act_();
        }

        /// <summary>
        /// Returns the sine, in radians, of presentValue_ / maxValue_. MovePanel passes a distance
        /// of at most 40 over 40, so the argument stays within 0..1 and the result within 0..about
        /// 0.84. A maxValue_ of 0 makes the ratio infinite or NaN, and the result NaN rather than
        /// an exception.
        /// </summary>
        protected float SinChenger(float presentValue_, float maxValue_)
        {
            float sin = Mathf.Sin(presentValue_ / maxValue_);
            return sin;
        }
        //-----------------------------------------------------------------------

        #region CoroutineMethod
        IEnumerator WaitFrameAction(int wait_, Action act_)
        {
            // Waits wait_ frames, then calls act_. wait_ is a by-value copy, so counting it down
            // does not change the caller's variable. A wait_ of 0 or less calls act_ in the very
            // first step. Example: wait_ = 2 yields twice and fires on the third step.
            while (wait_ > 0)
            {
                wait_--;
                yield return 0;
            }
            act_();
        }

        /// <summary>
        /// Goes back one page. It blocks input, hides the title children, plays the current page's
        /// exit animation and waits for its completion callback. It then sets _state to the parent
        /// page and restarts StorySelectManager. Nothing runs unless status is kStatus._kMainLoop.
        /// </summary>
        IEnumerator backFunc()
        {
            NoTouchManager.noTouchEnable(true);
            if (status == kStatus._kMainLoop)
            {
                foreach (Transform child in _titleObject.transform)
                {
                    child.gameObject.SetActive(false);
                }

                // Each branch maps the current page to its parent. Love character and event
                // chapter return to top. Kids love chapter returns to love character, and the
                // other branches follow the same pattern.
                if (_state == StoryState.kLOVE_CHARA)
                {
                    bool wait = true;
                    // The exit animation starts only when the page is not already in its "Out" or
                    // "Off" state. The loop below ends when the Out callback clears wait.
                    if (!Story_Love1.isAnmSts("Out") && !Story_Love1.isAnmSts("Off"))
                    {
                        // announcePanel plays Out with no callback, so only Story_Love1 is waited
                        // on.
                        play(menuCommon.announcePanel, "Out", null);
                        play(Story_Love1, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kTOP;
                }
                else if (_state == StoryState.kLOVE_CHAPTER_KIDS)
                {
                    bool wait = true;
                    if (!Story_Love1_Kids.isAnmSts("Out") && !Story_Love1_Kids.isAnmSts("Off"))
                    {
                        play(menuCommon.announcePanel, "Out", null);
                        play(Story_Love1_Kids, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kLOVE_CHARA;
                }
                else if (_state == StoryState.kLOVE_CHAPTER)
                {
                    // Both move panels are hidden and the love chapter scroll view is destructed
                    // before the exit animations start.
                    _moveMainPanel.SetActive(false);
                    _moveMainPanel2nd.SetActive(false);

                    _love2ScrollView.destruct(true);
                    bool wait = true;
                    bool waitChara = true;
                    // The character slide-out and the panel exit run together, and the loop waits
                    // until both callbacks have fired.
                    if (!menuCommon.Charactor01.isAnmSts("MoveOut")) { play(menuCommon.Charactor01, "MoveOut", delegate() { waitChara = false; }); }
                    if (!Story_Love2.isAnmSts("Out") && !Story_Love2.isAnmSts("Off")) { play(Story_Love2, "Out", delegate() { wait = false; }); }
                    while (wait || waitChara)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kLOVE_CHARA;
                }
                else if (_state == StoryState.kLOVE_EPISODE)
                {
                    // The episode page has five fixed Link_Episode slots. Each slot has its button
                    // disabled and its generated children destroyed, and the three card icon
                    // clones are removed. All of this happens before makeLoveChapter runs and
                    // before Story_Love3 plays Out.
                    for (int i = 0; i < 5; i++)
                    {
                        // Objects are looked up by full scene path, "Story/", then
                        // kAnchorRightTop, then "/Story_Love3/Link_EpisodeN" with N from 1 to 5.
                        // Renaming these objects in the scene breaks the lookups.
                        if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>() != null)
                            GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>().enabled = false;
                        foreach (Transform child in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Link_Episode" + (i + 1).ToString()).transform)
                        {
                            GameObject.Destroy(child.gameObject);
                        }
                    }
                    // Find returns a single object, so only the first CardIcon_Base(Clone) under
                    // each slot is destroyed.
                    if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon1/CardIcon_Base(Clone)") != null)
                    {
                        GameObject.Destroy(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon1/CardIcon_Base(Clone)"));
                    }
                    if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon2/CardIcon_Base(Clone)") != null)
                    {
                        GameObject.Destroy(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon2/CardIcon_Base(Clone)"));
                    }
                    if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon3/CardIcon_Base(Clone)") != null)
                    {
                        GameObject.Destroy(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon3/CardIcon_Base(Clone)"));
                    }

                    makeLoveChapter();

                    bool wait = true;
                    if (!Story_Love3.isAnmSts("Out") && !Story_Love3.isAnmSts("Off"))
                    {
                        play(Story_Love3, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kLOVE_CHAPTER;
                }
                else if (_state == StoryState.kLOVE_EPISODE_KIDS)
                {
                    // Same sequence as the love chapter branch, but using the kids scroll view and
                    // the Story_Love2_Kids page, and returning to the kids chapter page.
                    _moveMainPanel.SetActive(false);
                    _moveMainPanel2nd.SetActive(false);

                    _love2KidsScrollView.destruct(true);
                    bool wait = true;
                    bool waitChara = true;
                    if (!menuCommon.Charactor01.isAnmSts("MoveOut")) { play(menuCommon.Charactor01, "MoveOut", delegate() { waitChara = false; }); }
                    if (!Story_Love2_Kids.isAnmSts("Out") && !Story_Love2_Kids.isAnmSts("Off")) { play(Story_Love2_Kids, "Out", delegate() { wait = false; }); }
                    while (wait || waitChara)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kLOVE_CHAPTER_KIDS;
                }
                else if (_state == StoryState.kEVENT_CHAPTER)
                {
                    bool wait = true;
                    if (!Story_Event1_New.isAnmSts("Out") && !Story_Event1_New.isAnmSts("Off"))
                    {
                        play(Story_Event1_New, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kTOP;
                }
                else if (_state == StoryState.kEVENT_EPISODE)
                {
                    bool wait = true;
                    bool waitChara = true;
                    if (!menuCommon.Charactor01.isAnmSts("MoveOut")) { play(menuCommon.Charactor01, "MoveOut", delegate() { waitChara = false; }); }
                    if (!Story_Event2_New.isAnmSts("Out") && !Story_Event2_New.isAnmSts("Off"))
                    {
                        play(Story_Event2_New, "Out", delegate() { wait = false; });
                    }
                    // Unlike the other two-animation branches, this condition holds only while
                    // both flags are set. The wait therefore ends as soon as either callback
                    // fires.
                    while (wait && waitChara != false)
                    {
                        yield return 0;
                    }

                    //----
                    foreach (Transform child in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link"))
                    {
                        if (child.gameObject.name == "Link_Obj")
                        {
                            foreach (Transform childr in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
                            {
                                UnityEngine.Object.Destroy(childr.gameObject);
                            }
                        }
                        else
                        {
                            UnityEngine.Object.Destroy(child.gameObject);
                        }
                        
                    }

                    _state = StoryState.kEVENT_CHAPTER;
                }
                else if (_state == StoryState.kMAIN_EPISODE)
                {
                    bool wait = true;
                    // Part 2 of the main story uses the Story_Main2_2nd page. part2 is the name
                    // suffix that makes the lookups below find that page instead of Story_Main2.
                    MenuGameObject main2 = Story_Main2;
                    string part2 = string.Empty;
                    if (_mainPartCount == 2)
                    {
                        main2 = Story_Main2_2nd;
                        part2 = "_2nd";
                    }
                    if (!main2.isAnmSts("Out") && !main2.isAnmSts("Off"))
                    {
                        play(main2, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }

                    // Here the episode slots are cleared after the Out animation has finished, the
                    // reverse of the order used in the love episode branch.
                    for (int i = 0; i < 5; i++)
                    {
                        if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2" + part2 + "/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>() != null)
                        {
                            GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2" + part2 + "/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>().enabled = false;
                        }
                        foreach (Transform child in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2" + part2 + "/Link_Episode" + (i + 1).ToString()).transform)
                        {
                            GameObject.Destroy(child.gameObject);
                        }
                    }
                    _state = StoryState.kMAIN_CHAPTER;
                }
                else if (_state == StoryState.kMAIN_CHAPTER)
                {
                    bool wait = true;
                    if (!Story_Main1.isAnmSts("Out") && !Story_Main1.isAnmSts("Off"))
                    {
                        play(Story_Main1, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }
                    // The part-selection page sits between top and main chapters only when there
                    // are more chapters than PART_1_COUNT. With PART_1_COUNT chapters or fewer,
                    // going back leads straight to kTOP.
                    if (_mainStoryChapter.Count > PART_1_COUNT)
                    {
                        _state = StoryState.kMAIN_PART;
                    }
                    else
                    {
                        _state = StoryState.kTOP;
                    }

                }
                else if (_state == StoryState.kMAIN_PART)
                {
                    bool wait = true;

                    if (!Story_Main0.isAnmSts("Out") && !Story_Main0.isAnmSts("Off"))
                    {
                        play(Story_Main0, "Out", delegate() { wait = false; });
                    }
                    while (wait)
                    {
                        yield return 0;
                    }
                    _state = StoryState.kTOP;
                }
                else
                {
                    // States with no branch above, kTOP among them, end the story menu by moving
                    // to kEND.
                    _state = StoryState.kEND;
                }

                Sys.Log("page:" + _state);

                // StorySelectManager is started afresh so that it acts on the updated _state.
                StartCoroutine(StorySelectManager());
            }
        }
        #endregion

        #region inTop
        /// <summary>
        /// Refreshes the New badges on the _main and _love objects from the current user data.
        /// </summary>
        private void makeStoryTop()
        {
            checkMainStoryNewFlag(_main.gameObject);
            checkLoveStoryNewFlag(_love.gameObject);
        }

        /// <summary>
        /// Shows the New icon (Ctrl_New) of obj_ when the user holds a love episode not yet
        /// cleared.
        /// </summary>
        private bool checkLoveStoryNewFlag(GameObject obj_)
        {
            // Walks the three nested dictionaries of the user's love episodes: character, then
            // chapter, then episode. One uncleared episode is enough to set the flag, but the
            // loops still run to the end. No entries gives false and plays NewIcon_Off. It reads
            // _userLoveStoryEpisode, so setStoryUserData has to have run first.
            bool newFlag = false;
            foreach (var chara in _userLoveStoryEpisode.Values)
            {
                foreach (var chapter in chara.Values)
                {
                    foreach (var episode in chapter.Values)
                    {
                        if (episode.clear_flag == 0)
                        {
                            newFlag = true;
                        }
                    }
                }
            }
            // obj_ needs a Ctrl_New child carrying an Animator with the states NewIcon_On and
            // NewIcon_Off.
            obj_.transform.FindChild("Ctrl_New").GetComponent<Animator>().Play(newFlag ? "NewIcon_On" : "NewIcon_Off");
            return newFlag;
        }
        #endregion

        #region clearScroolView
        /// <summary>
        /// Tears down every runtime-built story list in one pass. That covers the five episode
        /// slots of Story_Main2 and of Story_Love3, the event episode links, and the three love
        /// card icon clones. Only the Story_Main2 slots are cleared here, while backFunc picks
        /// Story_Main2_2nd when _mainPartCount is 2.
        /// </summary>
        void clearScroolView()
        {
            for (int i = 0; i < 5; i++)
            {
                if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>() != null)
                    GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>().enabled = false;
                foreach (Transform child in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1).ToString()).transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
            for (int i = 0; i < 5; i++)
            {
                if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>() != null)
                    GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Link_Episode" + (i + 1).ToString()).GetComponent<UIButton>().enabled = false;
                foreach (Transform child in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Link_Episode" + (i + 1).ToString()).transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
            foreach (Transform child in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link"))
            {
                if (child.gameObject.name == "Link_Obj")
                {
                    foreach (Transform childr in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
                    {
                        UnityEngine.Object.Destroy(childr.gameObject);
                    }
                }
                else
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }

            }
            if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon1/CardIcon_Base(Clone)") != null)
            {
                GameObject.Destroy(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon1/CardIcon_Base(Clone)"));
            }
            if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon2/CardIcon_Base(Clone)") != null)
            {
                GameObject.Destroy(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon2/CardIcon_Base(Clone)"));
            }
            if (GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon3/CardIcon_Base(Clone)") != null)
            {
                GameObject.Destroy(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3/Ctrl_Panel/Link_CardIcon3/CardIcon_Base(Clone)"));
            }
        }
        #endregion
        #region inMasterData
        /// <summary>
        /// Caches the story master tables from DataManager.lowFrequencyData: main chapters, main
        /// episodes, love card groups and love episodes. backFunc compares _mainStoryChapter.Count
        /// with PART_1_COUNT, so this has to run before going back from the main chapter page.
        /// </summary>
        private void setStoryMasterData()
        {
            _mainStoryChapter = DataManager.lowFrequencyData.m_story_chapter;
            _mainStoryEpisode = DataManager.lowFrequencyData.m_story_episode;
            _loveStoryCardGroup = DataManager.lowFrequencyData.m_story_love_cardgroup;
            _loveStoryEpisode = DataManager.lowFrequencyData.m_story_love_episode;
        }
        #endregion

        #region inUserData
        /// <summary>
        /// Caches the user's main and love story progress from DataManager.userData;
        /// checkLoveStoryNewFlag reads _userLoveStoryEpisode.
        /// </summary>
        private void setStoryUserData()
        {
            _userMainStoryEpisode = DataManager.userData.u_story_episode;
            _userLoveStoryEpisode = DataManager.userData.u_story_love_episode;
        }
        #endregion
        #region connect
        /// <summary>
        /// Sends the unlock request for _selectEventStoryID and _selectEventStoryEpisodeID. It then
        /// yields until NetworkManager reports no activity, plus one extra frame. Outcomes are
        /// handled inside the callbacks rather than returned to the caller.
        /// </summary>
        private IEnumerator episodeOpenConnect(Action<ErrorObject> failed_)
        {
            storyEventOpenRequest req = new storyEventOpenRequest(_selectEventStoryID, _selectEventStoryEpisodeID);
            NetworkManager.storyEventOpenAccess(req,
                delegate(StoryEventOpenData data)
                {
                    // The response's status goes to DataManager.discUpdate before the unlocked
                    // episodes are merged.
                    DataManager.discUpdate(data.u_status);

                    // 解放データ
                    foreach (string key in data.u_story_event_episode_event_point.Keys)
                    {
                        Dictionary<string, UserEventStoryData> dict = data.u_story_event_episode_event_point[key];
                        foreach (string key2 in dict.Keys)
                        {
                            // Entries are merged key by key into
                            // basicInfoData.user.u_story_event_episode. The outer map is created
                            // on first need, and each outer key gets its own inner map. An
                            // existing entry with the same inner key is overwritten. Response keys
                            // whose inner maps are empty add nothing, not even the outer key.
                            if (DataManager.basicInfoData.user.u_story_event_episode == null)
                            {
                                DataManager.basicInfoData.user.u_story_event_episode = new Dictionary<string, Dictionary<string, UserEventStoryData>>();
                            }

                            if (!DataManager.basicInfoData.user.u_story_event_episode.ContainsKey(key))
                            {
                                DataManager.basicInfoData.user.u_story_event_episode[key] = new Dictionary<string, UserEventStoryData>();
                            }
                            DataManager.basicInfoData.user.u_story_event_episode[key][key2] = dict[key2];
                        }
                    }
                    // The connecting indicator is hidden and the session ended before the success
                    // window opens.
                    LoadingCtlManager.connectingDraw(false);
                    NetworkManager.end();

                    // The title string is picked by enum offset: Story_StoryTitle_000101 is story
                    // 1, so _selectEventStoryID 3 uses the value two past it. OK closes the
                    // window, and the delegate passed after the button map starts openEpisode.
                    WindowManager.boxOpenId02("EventOpenSucces",
                        Common.StringIchuManager.getString(LSE.enStr.Story_Story_EventBuy_WindowTitle),
                        string.Format(Common.StringIchuManager.getString(LSE.enStr.Story_Story_EventBuy_Window), Common.StringIchuManager.getString(LSE.enStr.Story_StoryTitle_000101 + (_selectEventStoryID - 1)), _selectEventStoryEpisodeID),
                        default(WindowManager.scrollType),
                        new Dictionary<int, Action> { { WindowManager.kBtnCenterOk, delegate() { WindowManager.close("EventOpenSucces"); } } },
                        delegate() { StartCoroutine(openEpisode()); },
                        null, null);
                },
                delegate(ErrorObject e)
                {
                    // By default, retry calls NetworkManager.retryIdentity. Types 551 and 464 open
                    // a window with no retry whose last callback ends the session and returns to
                    // Title. Otherwise, errorAction 4 makes retry do nothing, and action 1 makes
                    // retry return to Title. Under action 1, error 453 also sets updateLow and
                    // calls requiredInfoUpdate before the window opens. Any other action keeps the
                    // default retry.
                    int action = ErrorManager.errorAction(e);
                    Action retryAction = delegate()
                    {
                        NetworkManager.retryIdentity();
                    };
                    if (e.errorType == 551 ||
                        e.errorType == 464)
                    {
                        ErrorManager.openErrorWindow(e, null, null, null,
                            delegate()
                            {
                                LoadingCtlManager.connectingDraw(false);
                                NetworkManager.end();
                                menuCommon.subSceneEndNextSceneIs("Title");
                            });
                    }
                    else
                    {
                        switch (action)
                        {
                            case 4: retryAction = delegate() { }; break;
                            case 1:
                                retryAction = delegate()
                                {
                                    LoadingCtlManager.connectingDraw(false);
                                    NetworkManager.end();
                                    menuCommon.subSceneEndNextSceneIs("Title");
                                };
                                if (e.errorType == 453)
                                {
                                    DataManager.requiredInfoData.updateLow = 1;
                                    DataManager.requiredInfoUpdate();
                                }
                                break;
                        }
                        ErrorManager.openErrorWindow(e, retryAction, null, e.errorType.ToString(), null);
                    }
                },

                null);
            // The request runs in the background; this coroutine resumes its caller only once the
            // network is idle and one more frame has passed.
            while (NetworkManager.isNetworkActive())
            {
                yield return 0;
            }
            yield return 0;
        }

        /// <summary>
        /// Fetches high-frequency data and yields until the network is idle, plus one frame. On
        /// success it updates item data, stamps TimeManager.lastHighCom with virtualNowTime,
        /// restarts LP recovery and sets _advMoveFlag before ending the session.
        /// </summary>
        private IEnumerator networkConnect(Action<ErrorObject> failed_)
        {
            NetworkManager.highInfoAccess(
                delegate(HighFrequencyData data)
                {
                    DataManager.dataUpdate(data.item_save_info, null);
                    TimeManager.lastHighCom = TimeManager.virtualNowTime();

                    LpManager.recoveryStart();
                    _advMoveFlag = true;

                    LoadingCtlManager.connectingDraw(false);
                    NetworkManager.end();
                },
                delegate(ErrorObject e)
                {
                    // Same error policy as episodeOpenConnect, except that only type 551 bypasses
                    // the errorAction switch and returns to Title.
                    int action = ErrorManager.errorAction(e);
                    Action retryAction = delegate()
                    {
                        NetworkManager.retryIdentity();
                    };
                    if (e.errorType == 551)
                    {
                        ErrorManager.openErrorWindow(e, null, null, null,
                            delegate()
                            {
                                LoadingCtlManager.connectingDraw(false);
                                NetworkManager.end();
                                menuCommon.subSceneEndNextSceneIs("Title");
                            });
                    }
                    else
                    {
                        switch (action)
                        {
                            case 4: retryAction = delegate() { }; break;
                            case 1:
                                retryAction = delegate()
                                {
                                    LoadingCtlManager.connectingDraw(false);
                                    NetworkManager.end();
                                    menuCommon.subSceneEndNextSceneIs("Title");
                                };
                                if (e.errorType == 453)
                                {
                                    DataManager.requiredInfoData.updateLow = 1;
                                    DataManager.requiredInfoUpdate();
                                }
                                break;
                        }
                        ErrorManager.openErrorWindow(e, retryAction, null, e.errorType.ToString(), null);
                    }
                },
                null);
            while (NetworkManager.isNetworkActive())
            {
                yield return 0;
            }
            yield return 0;
        }
        #endregion
        #region inForceDisconnectBanner
        /// <summary>
        /// Leaves the story selection page by playing Story_Sel's Out animation. When loveChara_ is
        /// true it also slides Charactor01 out, then calls act_ once the callbacks have cleared the
        /// flags. loveChara_ is reused as the second wait flag and is cleared by the MoveOut
        /// callback.
        /// </summary>
        private IEnumerator storyTopCtrl(Action act_, bool loveChara_ = false)
        {
            bool wait = true;
            if (!Story_Sel.isAnmSts("Out") && !Story_Sel.isAnmSts("Off"))
            {
                play(Story_Sel, "Out", delegate() { wait = false; });
            }

            if (loveChara_ && !menuCommon.Charactor01.isAnmSts("MoveOut"))
            {
                play(menuCommon.Charactor01, "MoveOut", delegate() { loveChara_ = false; });
            }
            while (wait || loveChara_)
            {
                yield return 0;
            }
            act_();
        }
        #region LoadingBanner
        /// <summary>
        /// Preloads every event banner with a non-zero banner id. It reports progress as a bool
        /// sequence to whatever advances it: true once the loads are requested, false while
        /// waiting, then a final true when all have finished. If DisconnectBanner clears
        /// _isBannerLoading first, the sequence ends without that final true.
        /// </summary>
        private IEnumerator<bool> EnumratorLoadingEventBanner()
        {
            _isBannerLoading = true;
            foreach (EventData data in DataManager.lowFrequencyData._event_info.Values)
            {
                // An event is loaded only when _event_info holds an entry keyed by that event's
                // event_name.
                if (DataManager.lowFrequencyData._event_info.ContainsKey(data.event_name))
                {
                    if (data.event_banner_id != 0)
                    {
                        ResourceLoad.bannerLoadAsync(data.event_banner_id);
                    }
                }
            }

            // This first true is yielded as soon as every load request is issued, before any of
            // them has completed.
            yield return true;

            bool breakFlag = false;
            while (true)
            {
                if (!_isBannerLoading)
                {
                    break;
                }

                if (!ResourceLoad.isAllLoad())
                {
                    // While loads are pending, each pass yields false twice: here, and again at
                    // the bottom of the loop.
                    yield return false;
                }
                else
                {
                    // Once everything is loaded, the light loading indicator is turned on for one
                    // step and off again before the final true.
                    LoadingCtlManager.nowLoadingLightDraw(true);
                    yield return false;
                    breakFlag = true;
                    LoadingCtlManager.nowLoadingLightDraw(false);
                    break;
                }
                yield return false;
            }

            // breakFlag tells a finished load apart from a stop caused by DisconnectBanner, which
            // leaves the loop without setting it.
            if (breakFlag)
            {
                yield return true;
            }
            yield break;
        }

        /// <summary>
        /// Banner bundles loaded by banner id, counting the loads still running.
        /// </summary>
        static class ResourceLoad
        {
            /// <summary>
            /// Number of banner loads started but not yet reported back. It is static, so all
            /// callers share it, and nothing here resets it.
            /// </summary>
            static int _loadingCount;

            /// <summary>
            /// Starts loading the banner bundle; id 0 is the placeholder Banner01_00_000.
            /// </summary>
            public static void bannerLoadAsync(ushort bannerId_)
            {
                // The counter goes up before the request and down in the load callback. The name
                // pads the id to at least three digits: id 7 gives Banner01_00_007, and id 1234
                // gives Banner01_00_1234.
                _loadingCount++;
                ResourceManager.loadAsync(string.Format("Banner01_00_{0:000}", bannerId_), delegate(AssetBundle ab) { _loadingCount--; });
            }

            /// <summary>
            /// Uses &lt;= 0 rather than == 0; with no loads started, this returns true immediately.
            /// </summary>
            public static bool isAllLoad()
            {
                return _loadingCount <= 0;
            }
        }

        /// <summary>
        /// Forces the network to disconnect and clears _isBannerLoading, so
        /// EnumratorLoadingEventBanner stops at its next check. Banner loads already counted are
        /// not undone here.
        /// </summary>
        private void DisconnectBanner()
        {
            NetworkManager.forceDisConnect();
            _isBannerLoading = false;
        }
        #endregion
        #endregion
        #region inEventOpen
        /// <summary>
        /// Offers to unlock an event story in exchange for discs, blocking input first. With at
        /// least eventStoryConsumptionDisc discs, a confirm window opens; otherwise a window
        /// offering the shop opens. Example: a cost of 3 with 3 discs held takes the confirm
        /// branch, since the test is &gt;=.
        /// </summary>
        private void eventOpen(string storyName_, int episodeCount_)
        {
            NoTouchManager.noTouchEnable(true);

            int haveDiscCount = discCountUpdate();
            if (haveDiscCount >= DataManager.eventStoryConsumptionDisc)
            {
                // yesPush records which button closed the window, because the decision below is
                // made in the delegate passed after the button map.
                bool yesPush = false;
                WindowManager.boxOpenId12("EventOpen",
                    Common.StringIchuManager.getString(LSE.enStr.Story_Story_EventOpen_WindowTitle),
                    string.Format(Common.StringIchuManager.getString(LSE.enStr.Story_Story_EventOpen_Window_New), DataManager.eventStoryConsumptionDisc, storyName_, episodeCount_, haveDiscCount),
                    default(WindowManager.scrollType),
                    new Dictionary<int, Action> {
                            { WindowManager.kBtnYes, delegate() { WindowManager.close("EventOpen"); yesPush = true; } },
                            { WindowManager.kBtnNo, delegate() { WindowManager.close("EventOpen"); } }
                    },
                    delegate()
                    {
                        if (yesPush)
                        {
                            // Yes sets _comFlag and _episodeOpenFlag and leaves input blocked; No
                            // only unblocks input.
                            _comFlag = true;
                            _episodeOpenFlag = true;
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    },
                    null, null);
            }
            else
            {
                bool yesPush = false;
                // This template takes its arguments in a different order from the confirm window:
                // story name, episode count, cost, then discs held.
                WindowManager.boxOpenId12("EventOpenError",
                    Common.StringIchuManager.getString(LSE.enStr.Story_Story_EventNoDisc_WindowTitle),
                    string.Format(Common.StringIchuManager.getString(LSE.enStr.Story_Story_EventNoDisc_Window), storyName_, episodeCount_, DataManager.eventStoryConsumptionDisc, haveDiscCount),
                    default(WindowManager.scrollType),
                    new Dictionary<int, Action> {
                            { WindowManager.kBtnYes, delegate() { yesPush = true; WindowManager.close("EventOpenError"); } },
                            { WindowManager.kBtnNo, delegate() { WindowManager.close("EventOpenError"); } }
                    },
                    delegate()
                    {
                        if (yesPush)
                        {
                            // Choosing Yes while short of discs moves to the Shop sub scene with
                            // input still blocked.
                            menuCommon.subSceneChange("Shop", false, false);
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    },
                    null, null);
            }

        }

        /// <summary>
        /// Rebuilds the event page after an unlock. It plays Story_Event2_New's Out, calls
        /// CallCreateEvent1 for each chapter, clears the old episode links and runs makeEventStory.
        /// It then refreshes the disc count and plays In, unblocking input when that finishes.
        /// </summary>
        IEnumerator openEpisode()
        {
            bool wait = true;
            if (!Story_Event2_New.isAnmSts("Out") && !Story_Event2_New.isAnmSts("Off"))
            {
                play(Story_Event2_New, "Out", delegate() { wait = false; });
            }
            while (wait)
            {
                yield return 0;
            }

            // Walks the last _eventChapterList.Count entries of _eventStory from oldest to newest,
            // passing a count that falls to 1. Example: 3 chapters and 5 stories give indices 2, 3
            // and 4 with i = 3, 2 and 1. _eventStory needs at least as many entries as
            // _eventChapterList.
            for (int i = _eventChapterList.Count; i > 0; i--)
            {
                CallCreateEvent1(_eventStory[_eventStory.Count - i], i);
            }

            foreach (Transform child in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link"))
            {
                if (child.gameObject.name == "Link_Obj")
                {
                    foreach (Transform childr in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
                    {
                        GameObject.Destroy(childr.gameObject);
                    }
                }
                else
                {
                    GameObject.Destroy(child.gameObject);
                }

            }

            // Destroy takes effect at the end of the frame, so waiting one frame lets the old
            // links go before makeEventStory adds new ones.
            yield return 0;
            makeEventStory();

            discCountUpdate();

            Story_Event2_New.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(true);

            // One more frame passes after Ctrl_Panel is enabled before the In animation starts.
            yield return 0;
            play(Story_Event2_New, "In", delegate()
            {
                NoTouchManager.noTouchEnable(false);
            });
        }
        #endregion
    }
}
