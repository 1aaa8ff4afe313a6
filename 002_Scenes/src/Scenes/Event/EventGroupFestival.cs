/*
 * Runs the top screen of a group festival event. subStart builds the panels, button actions and
 * callbacks once, and subSceneInit starts RatorInit. From then on, update drives a small state
 * machine that steps coroutines, waits on the info window or releases the touch lock, and each
 * frame it also ticks the banner, the reward screen and the boost label. The reward screen's point
 * panel is kept in _mgoList, so it animates with this screen, and RatorMoveReward leaves it on
 * screen while hiding the rest. Touch is locked when a transition starts and unlocked when the
 * state reaches kBreak.
 */
using Common.Data.Server;
using Common.RapData;
using PrideRia;
using Scenes.Bg;
using Scenes.Common;
using Scenes.Event;
using Scenes.Menu;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FadeManager = Scenes.Common.FadeManager;



namespace Scenes.Event
{
    public partial class Event
    {
        /// /////////////////////////////////////////////////////////////////////////////////
        /// <summary>合同フェス内の情報を保持するクラス</summary>
        private partial class EventGroupFestival : IEvent
        {
            /// <summary>
            /// Child paths inside the select-music panel; the jacket frame sits under the
            /// select-music control.
            /// </summary>
            private const string _kPathCtrlSelectMusic = "Ctrl_SelectMusic";
            private const string _kPathJacket = _kPathCtrlSelectMusic + "/Frame";
            /// <summary>
            /// Values stored in ActionButtonClass.type to tell the buttons apart.
            /// </summary>
            private const int _kActionIndexRule = 0;
            private const int _kActionIndexRanking = 1;
            private const int _kActionIndexReward = 2;
            private const int _kActionIndexMoveNext = 3;
            private const int _kActionIndexLimit = 4;
            /// <summary>
            /// Statuses of TimeManager.eventTime. kUnionLinkOK is not one it reports.
            /// </summary>
            private enum eventStatus
            {
                kNoEvent = ConstManager.kEventBefore,
                kNormal = ConstManager.kEventOpenSongOpen,
                kTimeCount = ConstManager.kEventOpenSongClose,
                kEventEnd = ConstManager.kEventEnd,
                /// <summary>
                /// Takes the value one above kEventEnd.
                /// </summary>
                kUnionLinkOK,
            }
            //
            private string _stringMusicOpen;
            private string _stringMusicClose;
            private string _stringMusicNotice;
            //
            private EventGroupFestivalInfoData _eventData;
            //
            private MenuGameObject _mgoSelectMusic;
            private MenuGameObject _mgoFesBtn;
            private MenuGameObject _mgoStory;
            //
            private GameObject _goCurtain;
            private GameObject _goOpenMessage;
            private GameObject _goCloseMessage;
            private GameObject _goEventLiveButton;
            private GameObject _goEventEndMessage;
            private UILabel _lblMusicNotice;
            //
            private List<MenuGameObject> _mgoList;
            //
            private state _state;
            /// <summary>
            /// Coroutine stepped by update while _state is kRator.
            /// </summary>
            private IEnumerator<bool> _rator;
            //
            private EventGroupFestivalWindow _window;

            /// <summary>
            /// Keeps the one-time story and reward setup in RatorInit from running again when the
            /// screen is re-entered.
            /// </summary>
            private bool _isInit;
            /// <summary>
            /// Set to false once the event has ended.
            /// </summary>
            private bool _isEnableUpdate;
            /// <summary>
            /// Status of the event song; only value 2 enables the live button.
            /// </summary>
            private int _eventMusicStatus;
            
            private MusicData _musicData;

            private ActionButtonClass _actLiveNext;  // ライブボタンサイドで動作させる、Nextボタンに紐付いたAction

            public EventGroupFestival()
            {
            }

            public Event main { get; set; }

            public void subStart()
            {
                // Event type key for this kind of event; together with _keyEventId it selects this
                // event's reward master entries.
                main._keyEventType = Util.padByte2Str(1, 1);
                _eventData = main.GetEventData<EventGroupFestivalInfoData>(DataManager.basicInfoData.master.m_event_group_fes);
                EventRapData.eventId = _eventData.event_id;
                GameObject ctrlAnchorRT = Util.getChild(main._goRootObject, _kAnchorRightTop);
                GameObject ctrlAnchorRB = Util.getChild(main._goRootObject, _kAnchorRightBottom);
                // The reward part is woken before its point panel is read into _mgoList.
                main._reward.awake();
                string[] anmNameList = main.GetAnimationNameList();
                _mgoSelectMusic = Util.getMenuGameObject(main.SetGameObjectFromResource(_kAnchorCenter, "Event_SelectMusic"), anmNameList);
                _mgoFesBtn = Util.getMenuGameObject(main.SetGameObjectFromResource(_kAnchorLeftTop, _kNameRewardRulesRankingBtn), anmNameList);
                _mgoStory = Util.getMenuGameObject(main.SetGameObjectFromResource(_kAnchorRightTop, "Event_Story"), anmNameList);
                // Panels that enter and leave together. The reward point panel is included so it
                // animates with this screen.
                _mgoList = new List<MenuGameObject>()
                {
                    _mgoSelectMusic,
                    _mgoFesBtn,
                    _mgoStory,
                    main._reward.mgoPoint,
                };
                main.SetScrollViewAdjust2(ctrlAnchorRT, ctrlAnchorRB, _mgoStory.gameObj);
                //---
                main.SetEventStoryIdKey((int?)_eventData.story_event_id);
                main._bannerManager = new EventStoryBannerReadManager(main._keyStoryId);
                // The banner is only set up when the manager reports it enabled, using the story
                // master's image URL.
                if(main._bannerManager.isEnable)
                {
                    main._bannerManager.init(DataManager.basicInfoData.master.m_story_event[main._keyStoryId].img_url, _mgoStory.gameObj);
                }
                //------
                Event.setBackground(1, false);
                //--------
                _window = new EventGroupFestivalWindow
                {
                    url = _eventData.web_url
                };
                // Curtain, messages, live button and end label are all found inside the
                // select-music panel created above.
                _goCurtain = _mgoSelectMusic.gameObj.getChild(_kPathJacket + "/Ctrl_CloseCurtain");
                _goOpenMessage = _mgoSelectMusic.gameObj.getChild(_kPathJacket + "/Ctrl_CloseCurtain/Ctrl_Message");
                _goCloseMessage = _mgoSelectMusic.gameObj.getChild(_kPathCtrlSelectMusic + "/Label_CloseMessage");
                _goEventLiveButton = _mgoSelectMusic.gameObj.getChild("Ctrl_Btn");
                _goEventEndMessage = _mgoSelectMusic.gameObj.getChild("Ctrl_EndLabel");
                main._gameBoostTime = _mgoSelectMusic.gameObj.getChild("Ctrl_LimitTime");
                main._lblBoostTime = main._gameBoostTime.getChildComp<UILabel>("Label_Limit");

                // Creates one ActionButtonClass per button, sets its type index and attaches its
                // click. The live button's instance is kept so RatorInit can enable it only while
                // the song is open.
                Action<int, GameObject, bool> SetAction = delegate(int idx_, GameObject obj_, bool isLiveNext_)
                {
                    ActionButtonClass act = new ActionButtonClass(this);
                    act.type = idx_;
                    obj_.attachClickEventToObject(act.action);
                    
                    if(isLiveNext_)
                    {
                        _actLiveNext = act;
                    }
                };
                SetAction(_kActionIndexRule, _mgoFesBtn.gameObj.getChild(_kBtnNameRules), false);
                SetAction(_kActionIndexRanking, _mgoFesBtn.gameObj.getChild(_kBtnNameRanking), false);
                SetAction(_kActionIndexReward, _mgoFesBtn.gameObj.getChild(_kBtnNameReward), false);
                SetAction(_kActionIndexMoveNext, _goEventLiveButton, true);
                _stringMusicOpen = StringIchuManager.getString(LSE.enStr.Event_Event_Festa003);
                _stringMusicClose = StringIchuManager.getString(LSE.enStr.Event_Event_Festa004);
                _musicData = new MusicData();
                // Callbacks through which the move support flow reports cancel, success and
                // download end back to this screen.
                main._moveSupport.cancel = MoveSupportCancel;
                main._moveSupport.success = MoveSupportSuccess;
                main._moveSupport.donwloadEnd = DownLoadEndAction;
                // Makes RatorInit run its one-time setup on the first entry.
                _isInit = false;
            }
            public IEnumerator subSceneInit()
            {
                // Locks touch; RatorInit ends in kBreak, which releases it.
                main.ToggleTouch(true);
                SetRator(RatorInit());
                main.menuCommon.buttonActive(true);
                yield break;
            }
            public IEnumerator subSceneTerminate()
            {
                main._goTitle.SetActive(false);
                // Without a fade, the panels slide out and the coroutine waits for them. During a
                // fade they are switched off at once and the background is cleared.
                if(!FadeManager.isFadeActive)
                {
                    MgoPlayAnimation("Out");
                    yield return false;
                    while(!main.isAllAnmEnd())
                    {
                        yield return false;
                    }
                }
                else
                {
                    main.PlayAnimation(main.menuCommon.titlePanel, "Off");
                    main.PlayAnimation(main.menuCommon.statusPanel, "Off");
                    main.PlayAnimation(main.menuCommon.announcePanel, "Off");
                    CommonBg.bgClear(false);
                }
                yield break;
            }
            public void subDestory()
            {
                CommonBg.bgClear(false);
            }
            public void update()
            {
                // Per-frame state machine. The banner, reward and boost updates after the switch
                // run in every state.
                switch(_state)
                {
                case state.kNone:
                    // While idle, the song open state is refreshed each frame.
                    UpdateMusicOpen();
                    break;
                case state.kRator:
                    // The coroutines here set _state before finishing, so this branch does not run
                    // again with a null _rator.
                    if(!_rator.MoveNext())
                    {
                        _rator.Dispose();
                        _rator = null;
                    }
                    break;
                case state.kWindow:
                    // open returns true once the window has closed; only a confirm (isEnter) runs
                    // WindowCloseAction.
                    if(_window.open())
                    {
                        _state = state.kBreak;
                        if(_window.isEnter)
                        {
                            WindowCloseAction();
                        }
                    }
                    break;
                case state.kBreak:
                    // Releases the touch lock one frame after a transition finishes.
                    main.ToggleTouch(false);
                    _state = state.kNone;
                    break;
                }
                main._bannerManager.update();
                // The reward screen's own state machine runs alongside this one.
                main._reward.update();
                //--------
                main.SetBoostLabel();
            }
            public void backButtonAcitonFunc()
            {
                // A false result means touch is already locked, so the back press is ignored.
                if(!main.ToggleTouch(true))
                {
                    return;
                }
                // When the reward screen is open, back returns to this screen; otherwise the scene
                // moves to home.
                if(main._reward.isActive)
                {
                    SetRator(RatorMoveBack());
                }
                else
                {
                    main.SetMoveOver(overStep.kHome);
                    main.MoveOver();
                    _state = state.kNone;
                }
            }
            private void SetRator(IEnumerator<bool> rator_)
            {
                // Replaces any running coroutine, which is first stepped on the next update.
                _rator = rator_;
                _state = state.kRator;
            }
            private void MgoPlayAnimation(string key_, params MenuGameObject[] args_)
            {
                // Panels passed in args_ are excluded. With no arguments, every panel in _mgoList
                // plays key_.
                List<MenuGameObject> argsList = new List<MenuGameObject>();
                if(args_ != null)
                {
                    argsList.AddRange(args_);
                }
                for(int i = 0; i < _mgoList.Count; i++)
                {
                    if(!argsList.Contains(_mgoList[i]))
                    {
                        main.PlayAnimation(_mgoList[i], key_);
                    }
                }
            }
            private IEnumerator<bool> RatorInit(bool announce_ = true)
            {
                main.SetTitle(_kTitleNameTopFest);
                main.PlayBGM();
                // One-time setup: the story panel and the story navigation data used on return,
                // then the reward data for this event.
                if(!_isInit)
                {
                    if(main._keyStoryId != "0")
                    {
                        main.SetEventStory(_mgoStory, main._keyStoryId, CraeteEventStoryAction);
                        StoryRapData._selectDistinctionData = 3;
                        StoryRapData._selectClassificationData = 1;
                        StoryRapData._selectChapterData = (int)(_eventData.story_event_id ?? 0);
                        StoryRapData.eventReturn = 1;
                    }
                    main._reward.init(main._keyEventType, main._keyEventId);
                    _isInit = true;
                }
                // A story id of "0" hides the story panel on every entry, not only the first.
                if(main._keyStoryId == "0")
                {
                    _mgoStory.gameObj.SetActive(false);
                }
                if(announce_)
                {
                    main.SetAnnounceTopString(main.GetAnnounceString(LSE.enStr.Event_Event_Announce_GroupFestival, _eventData.op_date, _eventData.ed_date), StringIchuManager.getString(LSE.enStr.Event_Event_Announce_EventEnd));
                }
                main.SetEventStoryAnimation();
                main.PlayAnimation(main.menuCommon.statusPanel, "In");
                main.PlayAnimation(main.menuCommon.titlePanel, "In");
                main.PlayAnimation(main.menuCommon.announcePanel, "In");
                MgoPlayAnimation("In");
                main.menuCommon.footerPanelSlideCtrl();
                yield return false;
                while(!main.isAllAnmEnd() || !main.menuCommon.isFooterAnimationEnd)
                {
                    yield return false;
                }
                // After the event has ended, updates are disabled and the music and jacket setup
                // is skipped.
                _isEnableUpdate = !main._isEventEnd;
                if(!main._isEventEnd)
                {
                    SetEventMusic();
                    SetEventMusicJacket();
                    _window.setLpList(_musicData.data.song_id);
                }
                UpdateMusicOpen();

                _actLiveNext.active = _eventMusicStatus == 2; // 2OPENなら有効

                // When entering through a fade, the white fade-in must finish before the state
                // reaches kBreak and touch is released.
                if(FadeManager.isFadeActive)
                {
                    bool isEnd = false;
                    Action act = delegate()
                    {
                        isEnd = true;
                    };
                    FadeManager.whiteFadeIn(act, 1.0f);
                    while(!isEnd)
                    {
                        yield return false;
                    }
                }
                _state = state.kBreak;
                yield break;
            }
            
            /// リワードボタン
            private IEnumerator<bool> RatorMoveReward()
            {
                // Every panel except the reward point panel slides out, leaving that panel on
                // screen for the reward view.
                MgoPlayAnimation("Out", main._reward.mgoPoint);
                yield return false;
                while(!main.isAllAnmEnd())
                {
                    yield return false;
                }
                // Setting isActive also makes the back button return to this screen.
                main._reward.isActive = true;
                // Ends in kNone, not kBreak, so this coroutine does not release the touch lock
                // itself.
                _state = state.kNone;
                yield break;
            }

        }
    }
}
