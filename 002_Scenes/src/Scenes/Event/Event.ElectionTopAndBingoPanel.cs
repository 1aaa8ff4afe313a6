/*
 * Drives two event screens: an election selection list and a bingo card. The election screens run
 * as per-frame step machines. Update reads the shared main._step, advances the current _rator
 * coroutine while the step is kRator, and releases the touch lock once the step reaches kBreak. A
 * second coroutine streams banner textures into the list entries on every update. Click callbacks
 * are bound to small holder objects that capture an index or choice id, so a later click routes
 * back to the owning screen. The bingo manager builds its per-difficulty task tables from master
 * data once, in its constructor, and then fills the nine panels, cursor animations and condition
 * text from whatever card data is assigned to bingoCardData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Scroll;
using Scenes.Common;
using Scenes.Menu;
using System.Linq;
using Common.Data.Server.Common;
using Common.Data.Server;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Scenes.Event
{
    public partial class Event : SubMenuCommon
    {

        private partial class EventElection : IEvent
        {
            /// <summary>
            /// Phases stored in main._step. In the update shown, only kRator and kBreak do
            /// anything: kRator advances the current coroutine, and kBreak releases touch and falls
            /// back to kNone. The other values leave the screen idle.
            /// </summary>
            private enum ElectionStep
            {
                kNone,
                kInit,
                kDestruct,
                kWindow,
                kRator,
                kBreak,
            }

            

            private partial class EventElectionSC : IEventElection
            {
                /// <summary>
                /// Values passed to SetAction. kRule comes from the rules button. kVote comes from
                /// a choice click, which has already stored the chosen id in _cid.
                /// </summary>
                protected enum act
                {
                    kRule,
                    kVote,
                }

                /// <summary>
                /// Entry coroutine for a voting screen; each yield false waits one update. It sorts
                /// the election's choice ids in ascending order, so values 7, 2 and 5 become 2, 5
                /// and 7 whatever the dictionary order was. It then sizes the horizontal list to
                /// match and plays the intro, and it ends by setting the step to kBreak.
                /// </summary>
                protected virtual IEnumerator<bool> RatorInit()
                {
                    var query = from re in main._useData.data.choices_id.Values orderby re select re;
                    _list = new List<ushort> ();

                    foreach (var tmp in query)
                    {
                        _list.Add(tmp);
                    }

                    root.SetTitle(_kTitleKeyVote);
                    main.SetTicketValue(main._useData.data);
                    main.SetVoteTitle();

                    // max is set from the sorted list before init and create run, in that order.
                    // An election with no choices gives a max of 0.
                    _omitHorizon.max = _list.Count;
                    _omitHorizon.init();
                    _omitHorizon.create(true);
                    SetHaveTicket();

                    // The list is built two updates before the shared panel animation and the "In"
                    // animation start.
                    yield return false;
                    yield return false;
                    main.PlayAnimationCommonPanel();

                    UiAnimation("In");
                    yield return false;

                    // Polls once per update until root reports that every animation has ended, so
                    // the announce text and the fade start only after "In" has finished.
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    main.SetAnnounceString(main._useData.announceKey);

                    // The white fade runs only while _isFadeEnd is still false. The loop below
                    // ends only when FadeEndAction or other code sets the flag, and menu buttons
                    // are re-enabled only on this path; a screen that finds the fade already ended
                    // skips both.
                    if (!main._isFadeEnd)
                    {
                        FadeManager.whiteFadeIn(main.FadeEndAction);

                        while (!main._isFadeEnd)
                        {
                            yield return false;
                        }

                        root.menuCommon.buttonActive(true);
                    }
                    

                    // The rules button is wired only after the intro and the fade have completed.
                    Util.attachClickEventToObject(Util.getChild(main._mgoVoteTitle.gameObj, "Ctrl_BtnRules"), RuleAction);

                    main._step = ElectionStep.kBreak;
                    yield break;
                }

                /// <summary>
                /// Plays the same animation key on the screen root, the vote title and the ticket
                /// panel together, so "In" and "Out" move all three at once. The caller waits on
                /// root.isAllAnmEnd for all of them.
                /// </summary>
                protected virtual void UiAnimation(string key_)
                {
                    root.PlayAnimation(_mgo, key_);
                    root.PlayAnimation(main._mgoVoteTitle, key_);
                    root.PlayAnimation(main._mgoTicketPanel, key_);
                }

                /// <summary>
                /// Empty virtual hook taking an object and an index; derived screens may override
                /// it.
                /// </summary>
                protected virtual void CallCreate(GameObject obj_,int index_)
                {
                }

                protected virtual void SetActionCallBack()
                {

                }
               

                /// <summary>
                /// Exit coroutine: plays "Out" on the three parts, waits until every animation has
                /// ended, then switches to interface 0 through main.SetInterface.
                /// </summary>
                IEnumerator<bool> RatorBackAction()
                {
                    UiAnimation("Out");

                    yield return false;

                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    main.SetInterface(0);

                    yield break;
                }

                void RuleAction()
                {
                    SetAction(act.kRule);
                }

                /// <summary>
                /// Clicks are dropped while main._useData.isBeging is false. Otherwise the id is
                /// stored in _cid before SetAction(kVote) is called.
                /// </summary>
                void ElectionClickAction(ushort cid_)
                {
                    if (!main._useData.isBeging)
                    {
                        return;
                    }

                    _cid = cid_;
                    SetAction(act.kVote);
                }
               
                /// <summary>
                /// Binds one choice id to a parameterless callback, so each list item routes its
                /// click to ElectionClickAction with its own id.
                /// </summary>
                protected class EventElectionActionData
                {
                    public EventElectionSC  main        { get; set; }
                  

                    public EventElectionActionData(EventElectionSC main_,ushort cid_)
                    {
                        main = main_;
                        _cid = cid_;
                    }
                    
                    public void action()
                    {
                        main.ElectionClickAction(_cid);
                    }

                    ushort _cid;
                }
                
            }

            /// <summary>
            /// Election selection screen that shows up to five elections as clickable panels.
            /// Choosing one plays the exit animation and hands over to the interface that matches
            /// the election's type.
            /// </summary>
            private class EventElectionTop : EventElectionSC
            {
                

                string _announceText;
                /// <summary>
                /// Banner download coroutine. It is set to null once it finishes, so update stops
                /// advancing it.
                /// </summary>
                IEnumerator<bool> _ratorLoad;
                /// <summary>
                /// One entry per created panel, in panel order, each holding its target texture and
                /// its url.
                /// </summary>
                List<EventElectionBannerData> _bannerList;
                

                public EventElectionTop()
                    : base()
                {
                }

                /// <summary>
                /// Builds one panel per election by cloning the Parts/Obj_01 template into the slot
                /// named from i + 1 through padInt2Str with width 2, capped at five panels. With
                /// fewer elections the loop breaks early and the remaining slots get no clone. The
                /// template is deactivated at the end, so only the clones stay visible.
                /// </summary>
                public override void awake()
                {
                    _mgo = main.GetMenuGameObject(_kAnchorLeftTop, "Election_Top");

                    _bannerList = new List<EventElectionBannerData>();
                    GameObject TicketPanel = Common.Util.getChild(_mgo.gameObj, "Parts/Obj_01");
                    int  iDataMax = main._electionList.Count;
                    for (int i = 0; i < 5; ++i)
                    {
                        if (i < iDataMax)
                        {
                            var eed = main._electionList[i];
                            var data = eed.data;
                            // The suffix derived from ticket_picture_no selects both the ticket
                            // icon sprite and the panel sprite for this election.
                            string eventApndx = Common.Util.padByte2Str(data.ticket_picture_no, 2);

                            GameObject obj = NGUITools.AddChild(Common.Util.getChild(_mgo.gameObj, "Ctrl_Link/Link_Obj" + Common.Util.padInt2Str(i + 1, 2)), TicketPanel);
                            eed.label = Common.Util.getChildComp<UILabel>(obj, "Label_TicketNum");
                            // The label is stored on the election entry as well as being filled
                            // here with the current vote ticket count.
                            eed.label.text = main.GetTicketString(main.GetVoteTicket(data));
                            Common.Util.getChildComp<UISprite>(obj, "IconTicket").spriteName = "Election_IconTicket" + eventApndx;
                            Common.Util.getChildComp<UISprite>(obj, "Panel01").spriteName = "Election_Panel" + eventApndx;

                            // The setting sprite suffix is 1 when the election's isBeging is true
                            // and 0 otherwise.
                            int nextApndx = eed.isBeging == true ? 1 : 0;
                            Common.Util.getChildComp<UISprite>(obj, "PanelSetting").spriteName = "Election_Setting_" + Common.Util.padInt2Str(nextApndx, 2);

                            // Each panel gets its own holder that captures i, so a click calls
                            // ElectionMoveAction with that panel's index into _electionList.
                            var tmpObject = new EventElectionTopActionData(this, i);
                            Common.Util.attachClickEventToObject(obj, tmpObject.action);
                            _bannerList.Add(new EventElectionBannerData(Common.Util.getChildComp<UITexture>(obj, "Ctrl_Banner/Img_Banner"), eed.url));
                        }
                        else
                        {
                            break;
                        }
                    }

                    _announceText = Common.StringIchuManager.getString(LSE.enStr.Election_Election_Announce_01);

                    TicketPanel.SetActive(false);
                }

                /// <summary>
                /// All setup completes synchronously inside awake, so there is never anything to
                /// wait for.
                /// </summary>
                public override bool isAwakeEnd()
                {
                    return true;
                }

                /// <summary>
                /// Creates both coroutines. _rator is advanced only while main._step is kRator,
                /// whereas _ratorLoad is advanced on every update regardless of the step.
                /// </summary>
                public override void init()
                {
                    base.init();

                    _rator = RatorInit();
                    _ratorLoad = RatorBannerLoad();
                }

                public override void update()
                {
                    switch (main._step)
                    {
                        case ElectionStep.kNone:
                            break;
                        case ElectionStep.kInit:
                            break;
                        case ElectionStep.kDestruct:
                            break;
                        case ElectionStep.kWindow:
                            break;
                        case ElectionStep.kRator:
                            // Once MoveNext reports the end, the iterator is disposed. By then,
                            // this screen's RatorInit has already moved the step to kBreak.
                            if (!_rator.MoveNext())
                            {
                                _rator.Dispose();
                            }
                            break;
                        case ElectionStep.kBreak:
                            // kBreak lasts one frame: it releases the touch lock that
                            // ElectionMoveAction took and drops back to kNone, leaving the screen
                            // idle until the next click.
                            root.ToggleTouch(false);
                            main._step = ElectionStep.kNone;
                            break;
                    }

                    // Nulling _ratorLoad after it finishes makes sure it is disposed only once and
                    // never advanced again.
                    if (null != _ratorLoad)
                    {
                        if (!_ratorLoad.MoveNext())
                        {
                            _ratorLoad.Dispose();
                            _ratorLoad = null;
                        }
                    }
                }


                /// <summary>
                /// Back from the election list goes to home through main.SetMoveHome.
                /// </summary>
                public override void backAction()
                {
                    main.SetMoveHome();
                }

               

                /// <summary>
                /// Intro for the list screen. It sets the selection title, plays "In" on the root
                /// object and shows the fixed announce key. If the shared fade has not ended yet,
                /// it runs the white fade and then enables the menu buttons. It ends by setting
                /// kBreak, so the next update releases touch.
                /// </summary>
                IEnumerator<bool> RatorInit()
                {
                    root.SetTitle(_kTitleKeySel);
                    main.PlayAnimationCommonPanel();

                    root.PlayAnimation(_mgo, "In");
                    yield return false;

                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    main.SetAnnounceString(_kAnnounceKey);

                    if (!main._isFadeEnd)
                    {
                        FadeManager.whiteFadeIn(main.FadeEndAction);

                        while (!main._isFadeEnd)
                        {
                            yield return false;
                        }

                        root.menuCommon.buttonActive(true);
                    }

                    main._step = ElectionStep.kBreak;
                    yield break;
                }

                /// <summary>
                /// Exit coroutine started by a panel click: plays "Out", waits until all animations
                /// have ended, then passes index_ (already mapped through TypeToIndex) to
                /// SetInterface.
                /// </summary>
                IEnumerator<bool> RatorDestruct(int index_)
                {
                    root.PlayAnimation(_mgo, "Out");

                    yield return false;


                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }


                    main.SetInterface(index_);
                    yield break;
                }

                /// <summary>
                /// ToggleTouch(true) acts as a gate: when it returns false, the click is dropped
                /// before anything changes. If the election type maps to an interface (TypeToIndex
                /// is not -1), the election becomes main._useData and the exit coroutine runs under
                /// kRator. Otherwise the step goes to kBreak, which releases the touch lock on the
                /// next update.
                /// </summary>
                void ElectionMoveAction(int index_)
                {
                    if (!root.ToggleTouch(true))
                    {
                        return;
                    }
                   

                    var edata = main._electionList[index_];

                    int val = main.TypeToIndex(edata.data.type);

                    if (val != -1)
                    {
                        // _useData has to be set before the hand-over, because the voting screen's
                        // RatorInit reads its choices, its ticket data and its announce key.
                        main._useData = edata;
                        _rator = RatorDestruct(val);
                        main._step = ElectionStep.kRator;
                        ResidentCueManager.clickPlay();
                    }
                    else
                    {
                        main._step = ElectionStep.kBreak;
                    }

                }


               

                /// <summary>
                /// Holds one panel index so that a parameterless click callback can call
                /// ElectionMoveAction with it.
                /// </summary>
                class EventElectionTopActionData
                {
                    public EventElectionTop  main        { get; set; }
                    int _index;

                    public EventElectionTopActionData(EventElectionTop main_,int index_)
                    {
                        main = main_;
                        _index = index_;
                    }

                    public void action()
                    {
                        main.ElectionMoveAction(_index);
                    }

                }

                /// <summary>
                /// Downloads banners one at a time through the shared main._server, skipping
                /// entries that are already loaded. Each submit is polled once per update until
                /// execSubmit returns true. On success the texture is applied and marked loaded. If
                /// isFdis is set instead, the coroutine stops, leaving that banner and every later
                /// one unloaded.
                /// </summary>
                IEnumerator<bool> RatorBannerLoad()
                {
                    for (int i = 0; i < _bannerList.Count; ++i)
                    {
                        var tmp = _bannerList[i];

                        if (tmp.isLoadEnd)
                        {
                            continue;
                        }

                        main._server.init(EventElectionSubmitServer.submitType.kBanner);
                        main._server.imgUrl = tmp.url;

                        while (true)
                        {
                            if (main._server.execSubmit())
                            {
                                break;
                            }
                            yield return false;
                        }
                        // NetworkManager.forceCall is cleared after each completed submit, before
                        // the result is checked.
                        NetworkManager.forceCall = null;

                        if (!main._server.isFdis)
                        {
                            tmp.texutre.mainTexture = main._server.bannerTexture;
                            tmp.isLoadEnd = true;
                        }
                        else
                        {
                            yield break;
                        }
                    }

                    yield break;
                }
            }

            /// <summary>
            /// Contract every election screen fulfils. awake builds objects, init prepares the
            /// coroutines, update runs once per frame, backAction answers a back request and
            /// isAwakeEnd reports whether awake's work is done.
            /// </summary>
            interface IEventElection
            {
                EventElection main { get; set; }

                void awake();

                void init();

                void update();

                void backAction();

                bool isAwakeEnd();
            }
        }





        public partial class EventBingoPanelManager
        {
            public const string kPanelPartsName1 = "Event_ListBingoPanel1";
            public const string kPanelPartsName2 = "Event_ListBingoPanel2";
            public const string kPanelPartsName3 = "Event_ListBingoPanel3";
            public const string kPanelFukidashiCtrlName = "Ctrl_Huki";
            /// <summary>
            /// Number of panels on one card. Panel controls use 1-based names through
            /// kPanelCtrlName, while card data and animation indexes are 0-based.
            /// </summary>
            public const int kPanelNum = 9;
            /// <summary>
            /// -1 means no panel is selected. With it, panelAnimation stops every cursor and
            /// displayConditionPanel shows the default text.
            /// </summary>
            public const int kPanelDefaultIndex = -1;
            public const string kPanelCtrlName = "Ctrl_Panel{0}";
            public const string kCtrlNameClearIcon = "Ctrl_ClearIcon";
            public const string kCtrlNameJacket = "Ctrl_Jachet";
            public const string kCtrlNameUnitLogo = "Ctrl_Unitlogo";
            public const string kCtrlNamePanelTheme = "PanelTheme";
            public const string kCtrlNameIcon = "Icon";
            public const string kCtrlNameCursor = "Cursor";
            private const string _kSettingBtnPath = "Ctrl_Setting/Ctrl_Btn1";
            /// <summary>
            /// The {0} is replaced by 0, 1 or 2 in the constructor, for step-up values 2, 3 and 5.
            /// </summary>
            private const string _kStepUpSpriteName = "Event_BgHuki_{0}";
            private const string _kCtrlNameStepUp = "Ctrl_BtnStepup";
            private const string _kTaskNameCombo = "combo_{0}_base_value";
            private const string _kTaskNameScore = "score_{0}_base_value";
            private const string _kTaskNamePerfect = "total_{0}_base_value_perfect";
            private const int _kDifficultyNum = 3;
            private const int _kNoChargeClearNum = 3;

            /// <summary>
            /// Task type ids as read from master task_type. They choose the theme label, the
            /// condition text format and which selection fields are filled.
            /// </summary>
            public const byte kTaskIdTypeNone = 0;
            public const byte kTaskIdTypeCount = 1;
            public const byte kTaskIdTypeRank = 2;
            public const byte kTaskIdTypeCombo = 3;
            public const byte kTaskIdTypeScore = 4;
            public const byte kTaskIdTypeNoMiss = 5;
            public const byte kTaskIdTypeRarity = 6;
            public const byte kTaskIdTypeMember = 7;
            public const byte kTaskIdTypeAll = 8;
            public const byte kTaskIdTypeTotal = 9;

            private const int _kApplyIndexNormal = 0;

            private const int _kApplyIndexDisable = 1;

            /// <summary>
            /// Base string id: adding a task's task_type gives that type's condition text id, so
            /// type 3 reads base plus 3.
            /// </summary>
            private const uint _taskStringNum = 35170;

            /// <summary>
            /// Controls whether the Ctrl_EventEnd object is shown.
            /// </summary>
            bool _isActivate;
            /// <summary>
            /// Index of the panel whose cursor animation is running, or -1 when none is.
            /// </summary>
            int _playAnimationIndex;
            Dictionary<System.Byte, string> _txtDifficultyList;
            Dictionary<System.Byte, string> _txtStepUpSpriteNameList;
            /// <summary>
            /// Task definitions keyed first by bingo_difficulty, then by task_id.
            /// </summary>
            Dictionary<System.Byte, Dictionary<System.Byte, EventBingoPanelManagerClassData>> _data;
            List<System.Byte> _taskGroupList;
            /// <summary>
            /// Step-up disc costs keyed by step_up, each entry linking to the next step.
            /// </summary>
            Dictionary<System.Byte, EventBingoPanelManagerStepUpDiscData> _stepUpData;
            Dictionary<System.Byte, string> _txtTaskName;
            Dictionary<System.UInt16, Texture> _textureJacket;
            Dictionary<System.UInt16, Texture> _textureGroup;
            string _txtDefaultString;
            EventBingoPanelManagerMusicData _musicTaskData;
            Type _songDataType;
            Dictionary<System.Byte, List<System.UInt16>> _musicTaskSongClearList;
            Dictionary<System.Byte, List<System.UInt16>> _musicTaskGroupClearList;


            /// <summary>
            /// Reads all master data up front: the per-difficulty task tables for eventId_, the
            /// step-up chain and the label strings. eventId_ must exist in m_event_bingo_task. A
            /// task_id repeated within one difficulty makes Dictionary.Add throw.
            /// </summary>
            public EventBingoPanelManager(bool activate_, string eventId_)
            {
                _isActivate = activate_;

                _txtDifficultyList = new Dictionary<byte, string>();
                _txtDifficultyList.Add(1, StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Mode1));
                _txtDifficultyList.Add(2, StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Mode2));
                _txtDifficultyList.Add(3, StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Mode3));

                _txtStepUpSpriteNameList = new Dictionary<byte, string>();
                _txtStepUpSpriteNameList.Add(2, Common.Util.replaceMulti(_kStepUpSpriteName, "0"));
                _txtStepUpSpriteNameList.Add(3, Common.Util.replaceMulti(_kStepUpSpriteName, "1"));
                _txtStepUpSpriteNameList.Add(5, Common.Util.replaceMulti(_kStepUpSpriteName, "2"));

                _data = new Dictionary<byte, Dictionary<byte, EventBingoPanelManagerClassData>>();
                foreach (var item in DataManager.basicInfoData.master.m_event_bingo_task[eventId_].Values)
                {
                    foreach (var inner in item.Values)
                    {
                        if (!_data.ContainsKey(inner.bingo_difficulty))
                        {
                            _data.Add(inner.bingo_difficulty, new Dictionary<byte, EventBingoPanelManagerClassData>());
                        }

                        // The task_object JSON fills the task's condition fields, such as count,
                        // score, rank, rarity and num, which are read later. Id, type and display
                        // text are then copied in from the master row.
                        var tmp = LitJson.JsonMapper.ToObject<EventBingoPanelManagerClassData>(inner.task_object);
                        tmp.taskId = inner.task_id;
                        tmp.taskType = inner.task_type;
                        tmp.text = StringIchuManager.getString(_taskStringNum + inner.task_type);

                        _data[inner.bingo_difficulty].Add(inner.task_id, tmp);
                    }
                }

                _taskGroupList = new List<byte>(){
                    kTaskIdTypeAll,
                    kTaskIdTypeTotal,
                };

                // Sorting by step_up lets each entry point at the next higher step. With step_up
                // values 1, 2 and 3, next becomes 2, 3 and 0, and 0 marks the last step for
                // stepUpNext.
                var query = from re in DataManager.basicInfoData.master.bingo_step_up_disc.Values orderby re.step_up select re;
                var list = new List<EventBingoStepUpNecessaryDisc>(query);

                _stepUpData = new Dictionary<byte, EventBingoPanelManagerStepUpDiscData>();
                for (int i = 0, max = list.Count; i < max; ++i)
                {
                    var tmp = new EventBingoPanelManagerStepUpDiscData();

                    if (i + 1 < max)
                    {
                        tmp.next = list[i + 1].step_up;
                    }
                    else
                    {
                        tmp.next = 0;
                    }

                    tmp.key = list[i].step_up;
                    tmp.val = list[i].consume_disc;
                    _stepUpData.Add(tmp.key, tmp);
                }

                _playAnimationIndex = kPanelDefaultIndex;

                _txtTaskName = new Dictionary<byte, string>();
                _txtTaskName.Add(kTaskIdTypeCount, StringIchuManager.getString(LSE.enStr.System_ClearTimes));
                _txtTaskName.Add(kTaskIdTypeRank, StringIchuManager.getString(LSE.enStr.System_RankEn));
                _txtTaskName.Add(kTaskIdTypeCombo, StringIchuManager.getString(LSE.enStr.System_Ui_Combo));
                _txtTaskName.Add(kTaskIdTypeScore, StringIchuManager.getString(LSE.enStr.System_Ui_Score));
                _txtTaskName.Add(kTaskIdTypeNoMiss, StringIchuManager.getString(LSE.enStr.System_NoMiss));
                _txtTaskName.Add(kTaskIdTypeRarity, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Rarity));
                _txtTaskName.Add(kTaskIdTypeMember, StringIchuManager.getString(LSE.enStr.System_TeamNo));
                _txtTaskName.Add(kTaskIdTypeAll, StringIchuManager.getString(LSE.enStr.System_Group));
                _txtTaskName.Add(kTaskIdTypeTotal, StringIchuManager.getString(LSE.enStr.System_Ui_Total));

                _textureGroup = new Dictionary<ushort, Texture>();
                _textureJacket = new Dictionary<ushort, Texture>();

                _txtDefaultString = StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_10);

                _musicTaskData = new EventBingoPanelManagerMusicData();

                _songDataType = typeof(SpecialSongDifficultyData);

                _musicTaskSongClearList = new Dictionary<byte, List<ushort>>();

                _musicTaskGroupClearList = new Dictionary<byte, List<ushort>>();

                selectMusicData = new SongData();

            }

            /// <summary>
            /// The Dictionary indexer throws if the card's stepUp has no master row.
            /// </summary>
            public EventBingoPanelManagerStepUpDiscData stepUpNow
            {
                get
                {
                    return this._stepUpData[this.bingoCardData.stepUp];
                }
            }

            /// <summary>
            /// Returns the following step's cost entry, or null on the last step, where next is 0.
            /// </summary>
            public EventBingoPanelManagerStepUpDiscData stepUpNext
            {
                get
                {
                    if (this._stepUpData[this.bingoCardData.stepUp].next != 0)
                    {
                        return this._stepUpData[this._stepUpData[this.bingoCardData.stepUp].next];
                    }
                    return null;
                }
            }

            public bool isPanelActive { get; set; }

            public bool isSettingActive { get; set; }

            public GameObject detailObject { get; set; }

            public GameObject stepUpFukidashiObject { get; set; }

            public SongData selectMusicData { get; private set; }

            public EventBingoUnitConditions[] unitData { get; private set; }

            public bool isInterfaceMain { get; set; }

            public EventBingoPanelManagerData bingoCardData { get; set; }

            /// <summary>
            /// Attaches list_[0] through list_[8] to panels 1 through 9. With useSetting_, the last
            /// element of list_ also goes to the setting button. list_ therefore needs at least
            /// nine entries.
            /// </summary>
            public void setBingoPanelClickAction(GameObject obj_, ref EventDelegate.Callback[] list_, bool useSetting_)
            {
                for (int i = 1; i <= kPanelNum; ++i)
                {
                    Common.Util.attachClickEventToObject(Common.Util.getChild(obj_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i, 2))), list_[i - 1]);
                }

                if (useSetting_)
                {
                    Common.Util.attachClickEventToObject(Common.Util.getChild(obj_, _kSettingBtnPath), list_[list_.Length - 1]);
                }
            }

            /// <summary>
            /// Refreshes the whole card view. Visibility flags come first; then, if bingoCardData
            /// is set, the difficulty label and each panel's theme, artwork and clear state are
            /// filled. A null act_ hides the step-up button and the sheet. With no card data, only
            /// the visibility changes are applied.
            /// </summary>
            public void setBingoPanelData(GameObject obj_, EventDelegate.Callback act_)
            {
                GameObject alertObject = Common.Util.getChild(obj_, "Ctrl_Setting");
                alertObject.SetActive(isSettingActive);

                for (int i = 1; i <= kPanelNum; ++i)
                {
                    Common.Util.getChild(obj_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i, 2))).SetActive(isPanelActive);
                }

                GameObject backGroundObject = Common.Util.getChild(obj_, _kCtrlNameStepUp);
                if (act_ != null)
                {
                    setupActive(obj_, true, act_);
                }
                backGroundObject.SetActive(act_ != null);

                GameObject sheetObject = Common.Util.getChild(obj_, "Ctrl_Sheet");
                sheetObject.SetActive(act_ != null);

                GameObject labelObject = Common.Util.getChild(obj_, "Ctrl_EventEnd");
                labelObject.SetActive(_isActivate);


                string ctrlName = "Label_Difficulty";
                var ttt = Common.Util.getChild(obj_, ctrlName);
                ttt.SetActive(isPanelActive);
                if (bingoCardData != null)
                {

                    // bingoCardData.difficulty must be 1, 2 or 3, the only keys the constructor
                    // adds.
                    Common.Util.setUILabelTextFromString(Common.Util.getChild(obj_, ctrlName), _txtDifficultyList[bingoCardData.difficulty]);

                    for (int i = 0; i < kPanelNum; ++i)
                    {
                        GameObject panelObject = Common.Util.getChild(obj_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i + 1, 2)));
                        var data = bingoCardData.getData(i);
                        // The panel's task id must exist in the task table for the card's
                        // difficulty, or the lookup throws.
                        EventBingoPanelManagerClassData cls = _data[bingoCardData.difficulty][data.task];

                        GameObject jacketObject = Common.Util.getChild(panelObject, kCtrlNameJacket);
                        GameObject unitLogoObject = Common.Util.getChild(panelObject, kCtrlNameUnitLogo);
                        GameObject clearIconObject = Common.Util.getChild(panelObject, kCtrlNameClearIcon);

                        unitLogoObject.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

                        bool isMusicType = false;
                        string labelString = string.Empty;

                        Texture textureObject;
                        // GetThemeTypeAndTexture decides whether the panel shows a group logo, a
                        // song jacket or neither. Only kGroup and kMusic assign the returned
                        // texture.
                        ThmeType ret = GetThemeTypeAndTexture(data, cls.taskType, out textureObject);
                        switch (ret)
                        {
                            case ThmeType.kGroup:
                                UITexture tmpTexture = Common.Util.getChildComp<UITexture>(unitLogoObject, "Img_Unitlogo");
                                tmpTexture.mainTexture = textureObject;
                                UITexture tmpShadoTexture = Common.Util.getChildComp<UITexture>(unitLogoObject, "Img_UnitlogoShadow");
                                tmpShadoTexture.mainTexture = textureObject;
                                break;

                            case ThmeType.kMusic:
                                UITexture jtmpTexture = Common.Util.getChildComp<UITexture>(jacketObject, "Img_Jacket");
                                jtmpTexture.mainTexture = textureObject;
                                isMusicType = true;
                                break;
                        }


                        // kNone leaves the theme label empty; any other theme shows the name for
                        // the task's type.
                        if (ret != ThmeType.kNone)
                        {
                            labelString = _txtTaskName[cls.taskType];
                        }
                        // The theme is hidden once the panel is cleared. The jacket stays visible
                        // for song tasks even after clearing, while the group logo hides.
                        Common.Util.getChild(panelObject, kCtrlNamePanelTheme).SetActive(!data.isClear);
                        Common.Util.setUILabelTextFromString(panelObject, "PanelTheme/Label_Theme", labelString);

                        //曲
                        jacketObject.SetActive(isMusicType);
                        //ユニット/ユニット名称
                        unitLogoObject.SetActive(!data.isClear && !isMusicType);

                        //完了
                        PlayClearAnimation(clearIconObject, data.isClear);

                    }
                }
            }

            /// <summary>
            /// Starts the cursor loop on panel index_ (0-based) and stops it on all the others, so
            /// index_ 4 starts Ctrl_Panel with number 5. A repeat call for the panel already
            /// running returns early. Passing -1 always reruns the loop and stops every cursor.
            /// </summary>
            public void panelAnimation(GameObject tmp_, int index_ = kPanelDefaultIndex)
            {
                if (_playAnimationIndex != kPanelDefaultIndex && _playAnimationIndex == index_)
                {
                    return;
                }


                for (int i = 1; i <= kPanelNum; ++i)
                {
                    UnityEngine.Animator tmp = Common.Util.getChildComp<UnityEngine.Animator>(tmp_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i, 2)) + "/" + kCtrlNameCursor);
                    Common.Util.playAnimation(tmp, i - 1 == index_ ? Scenes.Common.Util.AnimationKey.EVENT_BINGO_CIRCLE_START : Scenes.Common.Util.AnimationKey.EVENT_BINGO_CIRCLE_STOP);
                }

                _playAnimationIndex = index_;
            }

            /// <summary>
            /// Builds the condition text for panel idx_ and writes it to Label_GetTxt under
            /// detailObject, which must already be set. Progress values come from
            /// bingoCardData.parse by task id, falling back to a new JsonParseClass when the task
            /// has no entry there. When isInterfaceMain is true, it also fills selectMusicData with
            /// the song or group to play.
            /// </summary>
            public void displayConditionPanel(int idx_)
            {
                string tmpText = null;


                if (idx_ > -1)
                {
                    var data = bingoCardData.getData(idx_);
                    EventBingoPanelManagerClassData cls = _data[bingoCardData.difficulty][data.task];
                    EventBingoPanelManagerData.JsonParseClass parseData = new EventBingoPanelManagerData.JsonParseClass();
                    if (bingoCardData.parse.ContainsKey(cls.taskId))
                    {
                        parseData = bingoCardData.parse[cls.taskId];
                    }
                    string tmpDifficulty = Common.Util.getDiffcultyName(cls.difficulty);

                    // Task types outside the cases below keep this empty string.
                    tmpText = string.Empty;

                    switch (cls.taskType)
                    {
                        case kTaskIdTypeCount:
                            {
                                // Passes the difficulty name, the required count and the current
                                // count from parse data, in that order.
                                tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty, Common.Util.padByte2Str(cls.count, 1), Common.Util.padByte2Str(parseData.count, 1));
                            }
                            break;
                        case kTaskIdTypeRank:
                        case kTaskIdTypeCombo:
                        case kTaskIdTypeScore:
                        case kTaskIdTypeRarity:
                        case kTaskIdTypeMember:
                            {
                                // SetMusicTaskText fills _musicTaskData's score, combo and perfect
                                // values for this song and difficulty before any of them are read
                                // below.
                                SetMusicTaskText(cls.difficulty, data.taskData, cls.rank);

                                switch (cls.taskType)
                                {
                                    case kTaskIdTypeRank:
                                        tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty, _musicTaskData.score, _musicTaskData.combo, _musicTaskData.perfect);
                                        break;
                                    case kTaskIdTypeCombo:
                                        tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty, _musicTaskData.combo);
                                        break;
                                    case kTaskIdTypeScore:
                                        tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty, _musicTaskData.score);
                                        break;
                                    case kTaskIdTypeRarity:
                                        tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty, Common.Util.rarityName(cls.rarity), _musicTaskData.score, _musicTaskData.combo, _musicTaskData.perfect);
                                        break;
                                    case kTaskIdTypeMember:
                                        tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty, Common.Util.padByte2Str(cls.num, 1), _musicTaskData.score, _musicTaskData.combo, _musicTaskData.perfect);
                                        break;
                                }
                            }
                            break;

                        case kTaskIdTypeNoMiss:
                            {
                                tmpText = Common.Util.replaceMulti(cls.text, tmpDifficulty);
                            }
                            break;

                        case kTaskIdTypeAll:
                        case kTaskIdTypeTotal:
                            {
                                // For group tasks, taskData holds a group id, formatted as the
                                // m_group key.
                                string groupName = StringIchuManager.getString(DataManager.lowFrequencyData.m_group[Common.Util.padUShort2Str(data.taskData)].group_name_id);

                                switch (cls.taskType)
                                {
                                    case kTaskIdTypeAll:
                                        {
                                            tmpText = Common.Util.replaceMulti(cls.text, groupName);
                                        }
                                        break;
                                    case kTaskIdTypeTotal:
                                        {
                                            // Total tasks show the group name, the required score,
                                            // the current score and the difficulty name.
                                            tmpText = Common.Util.replaceMulti(cls.text, groupName, Common.Util.padUint2Str(cls.score), Common.Util.padUint2Str(parseData.score), tmpDifficulty);
                                        }
                                        break;
                                }
                            }
                            break;
                    }

                    // Only the main interface records a selection; elsewhere only the text
                    // changes. The shared selectMusicData is initialised before its fields are
                    // written.
                    if (isInterfaceMain)
                    {
                        this.selectMusicData.init();
                        this.selectMusicData.taskType = cls.taskType;
                        this.selectMusicData.isDataSet = !data.isClear;
                        this.selectMusicData.taskId = cls.taskId;
                        switch (cls.taskType)
                        {
                            case kTaskIdTypeAll:
                            case kTaskIdTypeTotal:
                                // Total tasks carry the difficulty to play, while All tasks pass
                                // the songs already cleared, taken from parse data. Both record
                                // the group id.
                                if (cls.taskType == kTaskIdTypeTotal)
                                {
                                    this.selectMusicData.songDifficulty = cls.difficulty;
                                }
                                else
                                {
                                    this.selectMusicData.clearedList.AddRange(parseData.clearIdList);
                                }
                                this.selectMusicData.songGroup = data.taskData;
                                break;

                            // Every other type, including count and no-miss tasks, treats taskData
                            // as an event song id and looks up its difficulty row and its song
                            // row. Both rows must exist in master data.
                            default:
                                string SSSS = Common.Util.padUShort2Str(data.taskData);

                                SpecialSongDifficultyData shmSongDifficultyData = DataManager.basicInfoData.master.m_song_difficulty_event[SSSS][Common.Util.padByte2Str(cls.difficulty)];
                                this.selectMusicData.isDecision = true;
                                this.selectMusicData.detail = shmSongDifficultyData;
                                this.selectMusicData.data = DataManager.basicInfoData.master.m_song_event[SSSS];
                                // isNeedDownLoad is true when ingameMusicFileCheck returns false
                                // for the song's name id.
                                this.selectMusicData.isNeedDownLoad = !ResourceManager.ingameMusicFileCheck(Common.Util.padUint2Str(this.selectMusicData.data.song_name_id));
                                // isConfirm is true only for member and rarity tasks, which also
                                // put cls.num or cls.rarity into taskValue.
                                this.selectMusicData.isConfirm = cls.taskType == kTaskIdTypeMember || cls.taskType == kTaskIdTypeRarity;

                                if (cls.taskType == kTaskIdTypeMember)
                                {
                                    this.selectMusicData.taskValue = cls.num;
                                }
                                else if (cls.taskType == kTaskIdTypeRarity)
                                {
                                    this.selectMusicData.taskValue = cls.rarity;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // A negative index shows the default text and leaves selectMusicData
                    // untouched.
                    tmpText = _txtDefaultString;
                }

                Common.Util.setUILabelTextFromString(Common.Util.getChild(detailObject, "Label_GetTxt"), tmpText);
            }
        }
    }
}
