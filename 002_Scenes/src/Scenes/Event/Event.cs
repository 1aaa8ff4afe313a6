/*
 * Runs the event sub-menu scene by picking one handler object for the current event kind (stamp,
 * festival, jack, tour, election or bingo) and forwarding the scene lifecycle to it. subAwake
 * builds the title container and helper objects, and subStart chooses the handler from
 * EventRapData.sceneType and sets its main to this scene. subSceneInit waits for resources and
 * steps the handler's init, subSceneStartFunc starts a per-frame update loop, and
 * subSceneTerminate and subDestroy run the handler's cleanup. The private helpers hold the shared
 * UI state: the visible title, announcements, point-reward labels, story episode lists, boost
 * timer, ranking parameters and scene moves.
 */
using PrideRia;
using static LSE;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using Scenes.Common;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Ranking;
using Common.Scroll;

namespace Scenes.Event
{
    public partial class Event : SubMenuCommon
    {
        /// <summary>
        /// Scene name used as the ranking screen's back-scene and as the key when asking
        /// SceneTransitionManager to remove this scene.
        /// </summary>
        public static string kName = "Event";             //	このシーン名

        public static int kTourMapStateDefault = 0;
        public static int kTourMapStateAnimation = 1;
        public static int kTourMapStateClear = 2;

        public static string kTourClearSSName = "Ss_Tour_seiko";  //	ツアークリア成功時のエフェクト用のファイル
        public static string kAtlasNameBingo = "Event_Bingo";
        private const int _kStroyFixId = 3;

        private const string _kAnchorBottom = "AnchorBottom";
        private const string _kAnchorCenter = "AnchorCenter";
        private const string _kAnchorLeftTop = "AnchorLeftTop";
        private const string _kAnchorLeftBottom = "AnchorLeftBottom";
        private const string _kAnchorRightTop = "AnchorRightTop";
        private const string _kAnchorRightBottom = "AnchorRightBottom";
        private const string _kAnchorTop = "AnchorTop";
        private const string _kAnchorLeft = "AnchorLeft";
        private const string _kAnchorRight = "AnchorRight";

        private const string _kTitleNameTopJack = "TitleTopJack";
        private const string _kTitleNameTopFest = "TitleTopFest";
        private const string _kTitleNameTopTourTop = "TitleTopTour";
        private const string _kTitleNameTopTourUnit = "TitleTourTeam";
        private const string _kTitleNameTopTourWild = "TitleWildTour";
        private const string _kTitleNameTopTourPop = "TitlePopTour";
        private const string _kTitleNameTopTourCool = "TitleCoolTour";
        private const string _kTitleNameAchievementReward = "TitleAchievementReward";
        private const string _kTitleNameRankingReward = "TitleRankingReward";
        private const string _kTitleNameHistory = "TitleHistory";
        private const string _kTItleNameBingo = "TitleTopBingo";

        private const string _kBackgroundNameKey = "EventBackground";
        private const string _kBackgroundResourcePath = "Data/Img/MenuBg01";

        private const string _kEventStoryName = "Adv";
        private const string _kEventStoryNoId = "0";

        private const string _kNameRewardRulesRankingBtn = "Event_FestBtn";

        private const string _kMoveTargetRanking = "Ranking";

        //ボタンのラベル
        private const string _kBtnNameRules = "Ctrl_Btn1";
        private const string _kBtnNameRanking = "Ctrl_Btn2";
        private const string _kBtnNameReward = "Ctrl_Btn3";


        /// <summary>
        /// Dictionary key used by SetAnnounceTopString for its single announcement entry, both when
        /// registering it and when playing it.
        /// </summary>
        private const string _kAnnounceKey = "a";
        private const string _kResourcePath = "Data/UI/Event/";
        /// <summary>
        /// Colour indices given to ApplyColorIndex on story episode rows: normal for episodes the
        /// user has a record of, disabled for the rest.
        /// </summary>
        private const int _kColorIndexNormal = 0;
        private const int _kColorIndexDisable = 1;
        private const int _kWaitLimit = 10000; //!< サーバー待ちのタイムアウト(10秒)

        /// <summary>
        /// Handler for the current event kind, created in subStart; every lifecycle forward below
        /// dereferences it, so subStart must run before them.
        /// </summary>
        private IEvent _interface = null;

        private GameObject _goRootObject = null;
        /// <summary>
        /// Title child currently shown; SetTitle hides it before activating the next one, and
        /// subAwake resets it to null.
        /// </summary>
        private GameObject _goBeforeTitleObject = null;
        private GameObject _gameBoostTime = null;
        private UILabel _lblBoostTime = null;
        /// <summary>
        /// Boost format string, loaded from the string table on first use by SetBoostLabel and then
        /// reused.
        /// </summary>
        private string _stringBoost = null;
        /// <summary>
        /// Last touch-block state passed to NoTouchManager by ToggleTouch, used to skip repeated
        /// enable requests.
        /// </summary>
        private bool _boolActionActive = false;
        /// <summary>
        /// Read once from DataManager in subSceneInit; SetBoostLabel clears it once the remaining
        /// time formats as "0", and nothing shown sets it back.
        /// </summary>
        private bool _isBoost = false;

        private string _keyEventType = null;
        /// <summary>
        /// Padded id of the event chosen by GetEventData.
        /// </summary>
        private string _keyEventId = null;
        /// <summary>
        /// Padded story id set by SetEventStoryIdKey.
        /// </summary>
        private string _keyStoryId = null;
        /// <summary>
        /// Point rewards for the current event, ordered by SetEventPointInfo with unreached rewards
        /// first.
        /// </summary>
        List<EventPointRewardData> _rewardList = null;

        /// <summary>
        /// The user's received-reward records for the current event type and id, as returned by
        /// GetUserEventPointRewardData.
        /// </summary>
        Dictionary<string, UserEventPointRewardData> _userRewardGetList = null;
        MenuGameObject _mgoReward = null;
        MenuGameObject _mgoRewardBtn = null;

        // 報酬ボタンの受け取りが終わったかどうか
        private overStep _overStep = overStep.kNone;
        /// <summary>
        /// Set only after the handler's subStart has finished, and cleared in subDestroy.
        /// </summary>
        private static Event _instance = null;
        /// <summary>
        /// Maps each episode row's New marker animator to the key it should play; filled while
        /// SetEventStory builds rows and replayed by SetEventStoryAnimation.
        /// </summary>
        private Dictionary<Animator, Util.AnimationKey> _eventStoryNewList = null;
        /// <summary>
        /// Set by GetEventData when no event is running at the current virtual time;
        /// SetAnnounceTopString reads it to choose the end text.
        /// </summary>
        private bool _isEventEnd = false;
        private EventStoryBannerReadManager _bannerManager = null;
        private CardInfoClass _cardInfo = null;
        private EventMoveSupport _moveSupport = null;

        /// <summary>
        /// Shared with _moveSupport, which receives this same instance in subAwake.
        /// </summary>
        private EventMusincData _eventMusicInfo;

        private EventReawrd _reward = null;

        public Event()
        {
        }

        /// <summary>
        /// Runs before subStart, so every object the handler may touch (title, atlas, card info,
        /// move support, reward helper) already exists when the handler starts.
        /// </summary>
        public override void subAwake()
        {
            _goRootObject = Util.getChild(gameObject, _kRoot);

            // 他のシーンから戻ってきた時はタイトルは生成されていないので生成する
            _goTitle = NGUITools.AddChild(GameObject.Find("MenuCmn/" + MenuCmnConst.kTitlePanelLinkPath), Resources.Load<GameObject>("Data/UI/Event/Event_TitleName"));
            // Hides every title variant so that SetTitle can later show exactly one of them by
            // name.
            for (int i = 0, max = _goTitle.transform.childCount; i < max; i++)
            {
                _goTitle.transform.GetChild(i).gameObject.SetActive(false);
            }
            _goBeforeTitleObject = null;

            // テクスチャアトラス読み込み
            LoadEventAtlasTex(EventRapData.sceneType);

            _bannerManager = null;
            _cardInfo = new CardInfoClass();

            // Created before _moveSupport, because the move support takes this instance in its
            // constructor.
            _eventMusicInfo = new EventMusincData();

            _moveSupport = new EventMoveSupport(this, _eventMusicInfo);

            _reward = new EventReawrd(this);
        }

        public override void subStart()
        {
            // Turns the menu fade off while the event scene is active; subDestroy turns it back
            // on.
            menuCommon.fade = false;

            // 種類別で処理分岐
            switch (EventRapData.sceneType)
            {
                case EventRapData.kSceneTypeEventStamp:
                    _interface = new EventSign();
                    break;

                case EventRapData.kSceneTypeEventFestival:
                    _interface = new EventGroupFestival();
                    break;

                case EventRapData.kSceneTypeEventJack:
                    _interface = new EventJack();
                    break;

                case EventRapData.kSceneTypeEventTour:
                    _interface = new EventTour();
                    // Tour only: after the collabo state is initialised, an active collabo adds a
                    // hidden "Collabo_Top" entry under the title, copied from the first child of
                    // the collabo title asset, so it can be shown by name like the other title
                    // variants.
                    Collabo.Collabo.GetInstance().initActive(menuCommon, false);
                    if (Collabo.Collabo.GetInstance().isActive)
                    {
                        var objectCollabo = ((GameObject)ResourceManager.load2("Collabo_common").LoadAsset("Collabo_TitleName", typeof(GameObject))).transform.GetChild(0).gameObject;
                        var objiectCollaboTop = NGUITools.AddChild(_goTitle, objectCollabo);
                        objiectCollaboTop.name = "Collabo_Top";
                        objiectCollaboTop.SetActive(false);
                    }
                    break;

                case EventRapData.kSceneTypeEventElection:
                    _interface = new EventElection();
                    break;

                case EventRapData.kSceneTypeEventBingo:
                    _interface = new EventBingo();
                    break;

                default:
                    break;
            }

            // main is assigned before the handler's subStart so the handler can reach this scene
            // while it starts.
            _interface.main = this;
            _interface.subStart();

            _instance = this;

            // 下カメラを非表示
            _goRootObject.GetComponent<Camera>().enabled = false;

            // アニメーション再生 (非表示)
            play(menuCommon.titlePanel, _kAnimationOff);
            // Plays the off animation on the title and announce panels, so both start hidden.
            play(menuCommon.announcePanel, _kAnimationOff);
        }

        /// <summary>
        /// Steps: disable the one-line info bar, read the boost state, start loading the leader
        /// character in the background, wait while ResourceManager is still creating resources,
        /// show the title, then run the handler's init. The handler's enumerator is advanced by
        /// hand, so each value it yields only waits one frame here; yielded objects such as wait
        /// instructions are not honoured.
        /// </summary>
        public override IEnumerator subSceneInit()
        {
            menuCommon.oneLineGetObject().isActive = false;

            _isBoost = DataManager.isEventGfBoost();

            // The load is fire-and-forget; its completion and error callbacks do nothing.
            menuCommon.character.loadingAsync(DataManager.leaderCardInfo.card_id, () => { }, error => { });

            while (ResourceManager.isResourceCreate())
            {
                yield return 0;
            }

            // タイトルを表示
            _goTitle.SetActive(true);

            var rator = _interface.subSceneInit();
            while (rator.MoveNext()) yield return 0;

            yield return 0;
        }

        /// <summary>
        /// The update loop begins only now, after subSceneInit has finished.
        /// </summary>
        public override void subSceneStartFunc()
        {
            Sys.Log("サブシーン[イベント]スタート");

            StartCoroutine(ProcessMain());
        }

        public override void subDestroy()
        {
            Sys.Log("Event:Destroy");

            menuCommon.fade = true;

            // タイトルを削除
            Destroy(_goTitle);

            // The handler's subDestory below runs after this reset, so it sees 255 and not its own
            // scene kind.
            EventRapData.sceneType = 255;

            _interface.subDestory();

            _instance = null;
        }

        public override void backButtonAcitonFunc()
        {
            // Ignores back presses while the menu is busy with a click action; the handler is not
            // told about them either.
            if (menuCommon.isClickAction)
            {
                return;
            }

            // The handler handles the press first, then the base sub-menu behaviour runs.
            _interface.backButtonAcitonFunc();

            base.backButtonAcitonFunc();
        }

        /// <summary>
        /// Calls the handler's update once per frame with no exit condition; the loop stops only
        /// when Unity stops this component's coroutines, for example when the object is destroyed
        /// or disabled.
        /// </summary>
        private IEnumerator ProcessMain()
        {
            while (true)
            {
                _interface.update();
                yield return 0;
            }
        }

        public override void subSceneEndFunc()
        {
        }

        /// <summary>
        /// Event-specific cleanup finishes before the network connection is forced closed, so the
        /// handler can still use the network during its own terminate.
        /// </summary>
        public override IEnumerator subSceneTerminate()
        {
            // イベント用の後処理があれば行ってから切り替え
            var rator = _interface.subSceneTerminate();
            while (rator.MoveNext()) yield return 0;
            
            // ネットワークコネクションの切断
            NetworkManager.forceDisConnect();

            yield return 0;
        }

        /// <summary>
        /// titleName_ is the name of a child of the title container created in subAwake, such as
        /// one of the _kTitleName constants.
        /// </summary>
        private void SetTitle(string titleName_)
        {
            // 現状表示しているモノを非表示にする
            if (_goBeforeTitleObject != null)
            {
                _goBeforeTitleObject.SetActive(false);
            }

            _goBeforeTitleObject = _goTitle.getChild(titleName_);
            _goBeforeTitleObject.SetActive(true);
        }

        /// <summary>
        /// Looks the records up by event type, then by event id. When the user data, the type or
        /// the id is missing, it returns a new empty dictionary; otherwise it returns the stored
        /// dictionary itself, so changes to the result change the user data.
        /// </summary>
        private Dictionary<string, UserEventPointRewardData> GetUserEventPointRewardData(string type_, string eventId_)
        {
            var rewardList = new Dictionary<string, UserEventPointRewardData>();
            var userReward = DataManager.basicInfoData.user.u_event_point_reward;
            if (userReward != null)
            {
                if (userReward.ContainsKey(type_))
                {
                    if (userReward[type_].ContainsKey(eventId_))
                    {
                        rewardList = userReward[type_][eventId_];
                    }
                }
            }

            return rewardList;
        }

        /// <summary>
        /// Same two-level lookup as above, but on the master ranking-reward table; a missing level
        /// gives an empty dictionary.
        /// </summary>
        private Dictionary<string, EventRankingRewardData> GetEventRankingRewardData(string type_, string eventId_)
        {
            var rewardList = new Dictionary<string, EventRankingRewardData>();
            var userReward = DataManager.basicInfoData.master.m_event_ranking_reward;
            if (userReward != null)
            {
                if (userReward.ContainsKey(type_))
                {
                    if (userReward[type_].ContainsKey(eventId_))
                    {
                        rewardList = userReward[type_][eventId_];
                    }
                }
            }

            return rewardList;
        }

        /// <summary>
        /// タッチの制御
        /// </summary>
        private bool ToggleTouch(bool active_ = true)
        {
            // Returns true only when the block state was actually applied and the menu is not in a
            // click action. Example: with _boolActionActive false, ToggleTouch() enables the block
            // and returns true; a second ToggleTouch() changes nothing and returns false;
            // ToggleTouch(false) always applies unless a click panel is open.
            var isToggleSuccess = false;

            if (!menuCommon.status.isClickPanel)
            {
                // Applies when disabling, or when enabling while the block is not already on.
                if (active_ && !_boolActionActive || !active_)
                {
                    // While a click action is in progress, the block is kept on even if disabling
                    // was asked for.
                    if (menuCommon.isClickAction) { active_ = true; }
                    _boolActionActive = active_;
                    NoTouchManager.noTouchEnable(active_);

                    isToggleSuccess = true;
                }
            }

            // サブメニューが閉じれない状態だと押せないようにする
            if (menuCommon.isClickAction)
            {
                // The sub-menu cannot close during a click action, so the caller is told the
                // toggle failed even when the block state was written.
                isToggleSuccess = false;
            }

            return isToggleSuccess;
        }

        /// <summary>
        /// イベント報酬情報の設定
        /// </summary>
        private void SetEventPointInfo(GameObject ptObject_, string eventType_, string eventId_)
        {
            // The current event point total, used to split the rewards into reached and unreached.
            var point = getEventPoint(eventType_, eventId_);

            _rewardList = new List<EventPointRewardData>();
            var pointData = Util.GetEventPointRewardData(eventType_, eventId_);
            // OrderBy on a bool puts false before true and keeps the source order within each
            // group. Example: with 150 points and rewards at 100, 200 and 300 enumerated in that
            // order, the list becomes 200, 300, 100.
            foreach (var reward in pointData.Values.OrderBy(re => re.need_point <= point))
            {
                _rewardList.Add(reward);
            }

            _userRewardGetList = GetUserEventPointRewardData(eventType_, eventId_);
            SetEventPointSingle(ptObject_, eventType_, eventId_, getEventPoint(eventType_, eventId_));
        }

        /// <summary>
        /// Writes two labels under Ctrl_PtInfo: the current point total, and the points still
        /// needed for the cheapest reward above it. Example: 150 points with thresholds 100, 200
        /// and 300 gives next 200 and needed 50; at 300 or more, no threshold is higher and "-" is
        /// shown.
        /// </summary>
        private void SetEventPointSingle(GameObject ptObject_, string eventType_, string eventId_, uint point_)
        {
            var pointData = Util.GetEventPointRewardData(eventType_, eventId_);
            var path = "Ctrl_PtInfo";
            // 現在指しているポイント
            Util.setUILabelTextFromString(ptObject_.getChild(path + "/" + "Label_EarnValue"), Util.replaceMulti(StringIchuManager.getString(enStr.Event_Event_Info002), new[] { Util.padUint2Str(point_) }));

            // 次ポイント
            var next = Util.GetEnumeratorFirst(pointData.Values.Where(re => re.need_point > point_).OrderBy(re => re.need_point).GetEnumerator());

            uint nextNeeded = 0;
            if (next != null) { nextNeeded = next.need_point; }

            uint needPoint = 0;
            // nextNeeded stays 0 only when no threshold exceeds point_, because any need_point
            // greater than point_ is at least 1.
            if (nextNeeded != 0)
            {
                needPoint = nextNeeded - point_;
            }
            string needString = nextNeeded != 0 ? Util.padUint2Str(needPoint) : "-";
            Util.setUILabelTextFromString(ptObject_.getChild(path + "/" + "Label_NextValue"), Util.replaceMulti(StringIchuManager.getString(enStr.Event_Event_Info004), new[] { needString }));
        }

        /// <summary>
        /// Ends the sub-scene with "Title" as the next scene and turns off the fade. The stored
        /// callback later asks SceneTransitionManager to remove this scene by kName.
        /// </summary>
        private void MoveTitle()
        {
            menuCommon.subSceneEndNextSceneIs("Title");

            menuCommon.isFadeDisabled = true;

            SceneControlManager.eventToAdvEndAction = () =>
            {
                var manager = SceneTransitionManager.GetInstance();
                manager.SetRequest(SceneTransitionManager.enRequestType.Remove, Event.kName);
            };
        }

        private void SetMoveOver(overStep step_)
        {
            _overStep = step_;
        }

        /// <summary>
        /// Maps the step recorded by SetMoveOver to a destination. Lesson, grad and team go to
        /// "Member" with jump flag 1, 2 or 3; shop and buy-disc go to "Shop", and only buy-disc
        /// sets subSceneChangeShop; home uses _kBackHome. For kNone the target stays empty, but the
        /// character swap and subSceneChange still run.
        /// </summary>
        private void MoveOver()
        {
            string moveTarget = string.Empty;

            switch (_overStep)
            {
                case overStep.kLesson:
                case overStep.kGrad:
                case overStep.kTeam:
                    {
                        switch (_overStep)
                        {
                            case overStep.kLesson:
                                MemberRapData.memberJumpFlag = 1;
                                break;

                            case overStep.kGrad:
                                MemberRapData.memberJumpFlag = 2;
                                break;

                            case overStep.kTeam:
                                MemberRapData.memberJumpFlag = 3;
                                break;
                        }
                        moveTarget = "Member";
                    }
                    break;

                case overStep.kShop:
                case overStep.kBuyDisc:
                    moveTarget = "Shop";
                    MenuCmn.subSceneChangeShop = (_overStep == overStep.kBuyDisc);
                    break;

                case overStep.kHome:
                    moveTarget = _kBackHome;
                    break;

                default:
                    break;
            }

            // レッスンでの表示キャラクターを変更する
            MainCharacterChange(DataManager.cardInfo(DataManager.mainUnit.leader_card_no).card_id);

            // アニメーションさせてから動かす場合
            menuCommon.subSceneChange(moveTarget, true, true);
        }

        /// <summary>
        /// Each of the first three callbacks only records a step; moving to another scene happens
        /// in MoveOver, which is passed as the fourth callback.
        /// </summary>
        private void CallHaveFullWindow()
        {
            Action memberCall = () =>
            {
                SetMoveOver(overStep.kLesson);
            };
            Action gradCall = () =>
            {
                SetMoveOver(overStep.kGrad);
            };
            Action shopCall = () => { SetMoveOver(overStep.kShop); };

            menuCommon.cardOverWindow(memberCall, gradCall, shopCall, MoveOver);
        }

        /// <summary>
        /// Prepares support selection on the live data, then switches to the "Live" sub-scene
        /// without the fade-style options and with eventSceneRemove cleared.
        /// </summary>
        private void SetSupportMove()
        {
            // 遷移先のデータを設定
            EventRapData.liveObject.SetSupportSelect();
            menuCommon.eventSceneRemove = false;
            menuCommon.subSceneChange("Live", false, false);
        }

        /// <summary>
        /// The story name "Adv" ends the sub-scene with a callback that later removes this scene,
        /// as MoveTitle does. Any other name switches sub-scene directly with eventSceneRemove
        /// cleared.
        /// </summary>
        private void SetMoveTarget(string name_)
        {
            if (name_ == _kEventStoryName)
            {
                menuCommon.subSceneEndNextSceneIs(name_);

                SceneControlManager.eventToAdvEndAction = () =>
                {
                    var manager = SceneTransitionManager.GetInstance();
                    manager.SetRequest(SceneTransitionManager.enRequestType.Remove, Event.kName);
                };
            }
            else
            {
                menuCommon.eventSceneRemove = false;
                menuCommon.subSceneChange(name_, false, false);
            }
        }

        /// <summary>
        /// Registers one entry under key_ and plays that entry immediately.
        /// </summary>
        private void SetLineAnnounce(string key_, string text_)
        {
            var dic = new Dictionary<string, string>();
            dic.Add(key_, text_);

            menuCommon.oneLineInfoEntry(dic);
            menuCommon.oneLineInfoPlay(key_, null);
        }

        /// <summary>
        /// Shows the user's highest recorded episode plus one, newest first. Example: records for
        /// episodes 1 and 2 with clear flags 1 and 0 give maxEpisode 2, so master episodes 3, 2 and
        /// 1 are listed. Row 3 gets the disabled colour and no callback, row 2 plays kNew, row 1
        /// plays kClear, and act_ runs for rows 2 and 1.
        /// </summary>
        private void SetEventStory(MenuGameObject mgoStory_, string storyId_, Action<GameObject,int> act_)
        {
            var scrollView = Util.getComponentToObject<ScrollViewCustomOmitVertical>(mgoStory_.gameObj);
            var parts = new Dictionary<byte, GameObject>();
            parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, Util.getChild(mgoStory_.gameObj, _kScrollViewPartsPath));
            scrollView.parts = parts;
            scrollView.ctrlPath = Util.getChild(mgoStory_.gameObj, _kScrollViewPath);
            scrollView.panelPath = Util.getChild(mgoStory_.gameObj, "Ctrl_ScrollView/ScrollView");
            // Rebuilt on each call, so only rows created for this list are animated later.
            _eventStoryNewList = new Dictionary<Animator, Util.AnimationKey>();

            byte maxEpisode = 0;
            Dictionary<byte, byte> userStoryList = new Dictionary<byte, byte>();

            if (DataManager.userData.u_story_event_episode.Count > 0)
            {
                if (DataManager.userData.u_story_event_episode.ContainsKey(storyId_))
                {
                    // Sorting by descending id makes the first element the highest episode the
                    // user has a record of.
                    var userData = DataManager.userData.u_story_event_episode[storyId_].Values.OrderByDescending(re => re.story_event_episode_id);
                    var user = Util.GetEnumeratorFirst(userData.GetEnumerator());
                    if (user != null) maxEpisode = user.story_event_episode_id;

                    foreach (var data in userData)
                    {
                        userStoryList.Add(data.story_event_episode_id, data.clear_flag);
                    }
                }
            }

            // maxEpisode + 1 is computed as an int, so a byte maximum of 255 compares as 256 and
            // does not wrap to 0.
            var listData = DataManager.basicInfoData.master.m_story_event_episode[storyId_].Values.Where(re => re.story_event_episode_id <= maxEpisode + 1).OrderByDescending(re => re.story_event_episode_id);
            var episodeList = new List<EventStoryEpisodeListData>();
            foreach (var data in listData)
            {
                episodeList.Add(data);
            }

            var ctrlScale = "Ctrl_Scale";
            scrollView.max = episodeList.Count;
            // idx_ indexes episodeList, whose length was given to the scroll view as max just
            // above.
            scrollView.create((obj_, idx_) =>
            {
                var episodeId = episodeList[idx_].story_event_episode_id;
                obj_.getChildComp<UILabel>(ctrlScale + "/Ctrl_LabelS/Label_EpisodeNum").text = Util.padByte2Str(episodeId);
                var colorIndex = 0;
                if (!userStoryList.ContainsKey(episodeId))
                {
                    colorIndex = _kColorIndexDisable;
                }
                else
                {
                    // A clear_flag of 1 plays the clear animation; any other recorded value plays
                    // the new animation.
                    _eventStoryNewList.Add(obj_.getChildComp<Animator>(ctrlScale + "/Ctrl_New"), userStoryList[episodeId] != 1 ? Util.AnimationKey.kNew : Util.AnimationKey.kClear);
                }

                obj_.getChildComp<PrideRia.WidgetColorContainerMaster>(ctrlScale + "/Ctrl_Panel").ApplyColorIndex = colorIndex;
                obj_.getChildComp<PrideRia.UILabelColorContainerMaster>(ctrlScale + "/Ctrl_LabelS").ApplyColorIndex = colorIndex;

                // Only rows with a user record receive the caller's setup (for example a tap
                // handler) on their Ctrl_Scale child.
                if (colorIndex == _kColorIndexNormal)
                {
                    act_(obj_.getChild(ctrlScale), episodeId);
                }
            });

            scrollView.init();
        }

        /// <summary>
        /// Uses a fixed default banner texture loaded from Resources.
        /// </summary>
        private void SetEventStoryBannerLoadImage(GameObject story_)
        {
            SetEventStoryBannerImage(story_, ResourceManager.load("Data/Img/Banner01/Banner01_00_000") as Texture);
        }

        private void SetEventStoryBannerImage(GameObject story_, Texture tex_)
        {
            var bgColorTex = story_.getChildComp<UITexture>("Ctrl_BannerPanel/Img_Banner");
            bgColorTex.mainTexture = tex_;
        }

        private void PlayBGM()
        {
            menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
            menuCommon.bgm.play("1");
        }

        /// <summary>
        /// Plays each marker's key collected in SetEventStory; does nothing before SetEventStory
        /// has run.
        /// </summary>
        private void SetEventStoryAnimation()
        {
            if (_eventStoryNewList != null)
            {
                foreach (var anim in _eventStoryNewList)
                {
                    Util.playAnimation(anim.Key, anim.Value);
                }
            }
        }

        /// <summary>
        /// Needs both the label and its container to be assigned before it does anything. While
        /// boosting, it shows the remaining time in the cached format string, and it hides the
        /// container once the boost is over.
        /// </summary>
        private void SetBoostLabel()
        {
            if (_lblBoostTime == null || _gameBoostTime == null) { return; }

            if (_isBoost)
            {
                var time = Util.padUint2Str(DataManager.eventGfBoostTime());
                // The boost ends when the formatted time is "0", and it stays off for later calls
                // because nothing here sets it back.
                _isBoost = time != "0";
                if (_isBoost)
                {
                    if (string.IsNullOrEmpty(_stringBoost))
                    {
                        _stringBoost = StringIchuManager.getString(enStr.Event_Event_Festa009);
                    }
                    
                    _lblBoostTime.text = Util.replaceMulti(_stringBoost, new[] { time });
                }
            }

            _gameBoostTime.SetActive(_isBoost);
        }

        /// <summary>
        /// Builds the path as _kResourcePath + directory + "/" + name. Example: anchor
        /// "AnchorBottom", name "X", directory "Sub" loads "Data/UI/Event/Sub/X" and parents it
        /// under AnchorBottom. The instance is renamed to name_ so it can be found by that name
        /// later.
        /// </summary>
        private GameObject SetGameObjectFromResource(string anchor_, string name_, string directory_ = "")
        {
            if (directory_ != string.Empty)
            {
                directory_ += "/";
            }
            var obj = NGUITools.AddChild(Util.getChild(_goRootObject, anchor_), ResourceManager.load<GameObject>(_kResourcePath + directory_ + name_));
            obj.name = name_;
            return obj;
        }

        private void SetScrollViewAdjust2(GameObject rootAnchor_, GameObject rightBottomAnchor_, GameObject object_)
        {
            var adjust = object_.GetComponent<ScrollAdjust2>();
            adjust.rootAnchor = rootAnchor_;
            adjust.anchorRightBottom = rightBottomAnchor_;
        }

        /// <summary>
        /// Animation names in the order off, on, in, out.
        /// </summary>
        private string[] GetAnimationNameList()
        {
            var nameList = new[]
            {
                _kAnimationOff,
                _kAnimationOn,
                _kAnimationIn,
                _kAnimationOut
            };

            return nameList;
        }

        /// <summary>
        /// Picks the first event whose op_date..ed_date window includes the virtual current time.
        /// If none is running, it sets _isEventEnd and falls back to the event that ended most
        /// recently. Example: A ended yesterday and B runs until next week gives B; with B removed
        /// it gives A, with the end flag set.
        /// </summary>
        private T GetEventData<T>(Dictionary<string, T> data_) where T : EventDateInfo
        {
            T returnData = null;
            // Reset on every call, so the flag describes only this lookup.
            _isEventEnd = false;
            if (data_ != null)
            {
                var nowTime = TimeManager.virtualNowDate();

                var mainEvent = data_.Values.Where(re => re.op_date <= nowTime && nowTime <= re.ed_date);

                var main = Util.GetEnumeratorFirst(mainEvent.GetEnumerator());
                if (main != null)
                {
                    returnData = main;
                }
                else
                {
                    _isEventEnd = true;
                    var end = data_.Values.Where(re => re.ed_date < nowTime).OrderByDescending(re => re.ed_date);
                    
                    // イベント終了後、他にイベントがあるかを見る
                    main = Util.GetEnumeratorFirst(end.GetEnumerator());
                    if (main != null)
                    {
                        returnData = main;
                    }
                }
            }

            _keyEventId = Util.padUShort2Str(returnData.event_id);
            return returnData;
        }

        /// <summary>
        /// A null id is formatted as 0.
        /// </summary>
        private void SetEventStoryIdKey(int? id_)
        {
            _keyStoryId = Util.padInt2Str(!id_.HasValue ? 0 : id_.Value);
        }

        /// <summary>
        /// Relies on _isEventEnd from the last GetEventData call, so that call must come first.
        /// </summary>
        private void SetAnnounceTopString(string text_, string eventEndString_)
        {
            var data = new Dictionary<string, string>();
            if (!_isEventEnd)
            {
                data.Add(_kAnnounceKey, text_);
            }
            else
            {
                data.Add(_kAnnounceKey, eventEndString_);
            }

            menuCommon.oneLineInfoEntry(data);
            menuCommon.oneLineInfoPlay(_kAnnounceKey, null);
        }

        /// <summary>
        /// Keys are the padded argument indexes, so the entries are registered in argument order
        /// and then played automatically.
        /// </summary>
        private void SetAnnounceMultipleLine(params string[] args_)
        {
            var dic = new Dictionary<string, string>();
            for(int i = 0; i < args_.Length; i++)
            {
                dic.Add(Util.padInt2Str(i), args_[i]);
            }

            menuCommon.oneLineInfoEntry(dic);
            menuCommon.oneLineInfoAutoPlay(null);
        }

        /// <summary>
        /// Fills the string's two placeholders with the start and end times as "yyyy/MM/dd HH:mm";
        /// the "/" separator follows the current culture's date separator.
        /// </summary>
        private string GetAnnounceString(enStr text_, DateTime start_, DateTime end_)
        {
            return Util.replaceMulti(StringIchuManager.getString(text_), new[] { start_.ToString("yyyy/MM/dd HH:mm"), end_.ToString("yyyy/MM/dd HH:mm") });
        }

        // 他のシーンに行った時に、キャラクが切り替わらないようにする。
        private void MainCharacterChange(ushort cardId_)
        {
            // Loads synchronously, so the new character is set before MoveOver calls
            // subSceneChange.
            var character = GameObject.Find("MenuCmn").GetComponent<CharacterCmn>();
            character.characterObject.loadingCharacterSync(cardId_);
        }

        /// <summary>
        /// Writes static parameters for the ranking screen; backScene is set to this scene so the
        /// ranking screen can return here.
        /// </summary>
        private void SetRanknigData(byte type_, ushort id_, string name_)
        {
            RankingRapData.backScene = kName;
            RankingRapData.type = Ranking.eState.kEvent;
            RankingRapData.eventType = type_;
            RankingRapData.eventId = id_;
            RankingRapData.eventName = name_;
        }

        /// <summary>
        /// Chooses the master table for the given event kind and passes it to GetLastEventId; any
        /// other kind returns 0.
        /// </summary>
        public static ushort getLastEventId(byte eventType_)
        {
            ushort returnValue = 0;
            switch (eventType_)
            {
                case EventRapData.kSceneTypeEventFestival:
                    returnValue = GetLastEventId<EventGroupFestivalInfoData>(DataManager.basicInfoData.master.m_event_group_fes);
                    break;

                case EventRapData.kSceneTypeEventJack:
                    returnValue = GetLastEventId<EventJackInfoData>(DataManager.basicInfoData.master.m_event_jack);
                    break;

                case EventRapData.kSceneTypeEventTour:
                    returnValue = GetLastEventId<EventTourInfoData>(DataManager.basicInfoData.master.m_event_tour);
                    break;

                case 4:
                    returnValue = GetLastEventId<EventBingoInfoData>(DataManager.basicInfoData.master.m_event_bingo);
                    break;


                default:
                    break;
            }

            return returnValue;
        }
    }
}
