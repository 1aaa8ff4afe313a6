/*
 * Runs the Tour event screens as a base scene class and two subclasses. EventTourSC holds the
 * state enum, default action hooks and the click-action objects; each action object forwards to
 * its owner's ClickAction overload. EventTourTop loads the top screen and wires its buttons into
 * _actionButtonList. Its clicks either open main._window, with the clicked button kept in
 * _callBackAction for WindowCloseAction, or start an IEnumerator<bool> coroutine through SetRator;
 * these coroutines yield false each step while animations or fades run, then call
 * main.SetInterface or set a move target. EventTourUnitSelect is interface slot 1 and builds the
 * unit carousel and card icon cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Scroll;
using Common.Data.Server;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Event
{
    public partial class Event
    {
        /////////////////////////////////////////////////////////////////////////////
        ///
        /// クラス:EventTour
        /// 
        /// scene:Tour イベントクラス
        /// 
        /////////////////////////////////////////////////////////////////////////////
        private partial class EventTour : IEvent
        {
            //////////////////////////////////////////////////////////////////////
            ///
            /// クラス:EventTourSC
            /// 
            /// scene:Tour シーンクラス
            /// 
            //////////////////////////////////////////////////////////////////////
            private partial class EventTourSC : IEventTour
            {
                /////////////////////////////
                ///
                /// enum:eState
                /// 
                /// ステート
                /// 
                /////////////////////////////
                protected enum eState
                {
                    kNone,

                    /// <summary>
                    /// kRator is set by the top screen's SubmitEndAction, kWindow whenever a click
                    /// opens main._window, and kBreak at the end of most init and move coroutines;
                    /// kNone is set when control passes to another scene, interface or error fade.
                    /// </summary>
                    kRator,
                    kSubmit,
                    kWindow,
                    kBreak,
                    kView,
                }
                
                /////////////////////////////
                ///
                /// 関数:MoveError
                /// 
                /// 遷移エラー
                /// 
                /////////////////////////////
                protected void MoveError()
                {
                    // Starts a one-second white fade-out with root.MoveTitle as its completion
                    // callback; _state is cleared at once, without waiting for the fade to finish.
                    Scenes.Common.FadeManager.whiteFadeOut(root.MoveTitle, 1.0f);
                    _state = eState.kNone;
                }
                
                /////////////////////////////
                ///
                /// 関数:SubmitEndAction
                /// 
                /// サブミット処理終了アクション
                /// 
                /////////////////////////////
                protected virtual void SubmitEndAction()
                {
                    // Default ends at kNone; EventTourTop overrides this to kRator instead.
                    _state = eState.kNone;
                }
                
                /////////////////////////////
                ///
                /// 関数:WindowCloseAction
                /// 
                /// ウィンドウ終了アクション
                /// 
                /////////////////////////////
                protected virtual void WindowCloseAction()
                {
                }
                
                /////////////////////////////
                ///
                /// 関数:ClickAction
                /// 
                /// クリック時のアクション
                /// 
                /////////////////////////////
                protected virtual void ClickAction(ActionViewClass act_)
                {
                }
                
                /////////////////////////////
                ///
                /// 関数:ClickAction
                /// 
                /// クリック時のアクション
                /// 
                /////////////////////////////
                protected virtual void ClickAction(ActionButtonClass act_)
                {
                }

                /////////////////////////////
                ///
                /// 関数:MoveSupportCancel
                /// 
                /// 支援者撤退時遷移処理
                /// 
                /////////////////////////////
                protected virtual void MoveSupportCancel()
                {
                    // By default a support cancel only returns the state to kBreak;
                    // MoveSupportSuccess below has an empty default body.
                    _state = eState.kBreak;
                }

                /////////////////////////////
                ///
                /// 関数:MoveSupportSuccess
                /// 
                /// 支援者選択後遷移処理
                /// 
                /////////////////////////////
                protected virtual void MoveSupportSuccess()
                {
                }

                /////////////////////////////
                ///
                /// クラス:ActionBase
                /// 
                /// クリックされた時のアクションクラス
                /// 
                /////////////////////////////
                protected class ActionBase
                {
                    /// <summary>
                    /// Owning scene; the subclasses' action() methods call its ClickAction
                    /// overloads, so the scene's override decides what a click does.
                    /// </summary>
                    protected EventTourSC _main;
                    /// <summary>
                    /// Action id; EventTourTop stores its _kActionIndex constants here and switches
                    /// on them in ClickAction and WindowCloseAction.
                    /// </summary>
                    public int type { get; set; }
                    public ActionBase(EventTourSC main_) { _main = main_; }
                }

                /////////////////////////////
                ///
                /// クラス:ActionButtonClass : ActionBase
                /// 
                /// クリックされた時のアクションクラス
                /// 
                /////////////////////////////
                protected class ActionButtonClass : ActionBase
                {
                    /// <summary>
                    /// Buttons start active, so clicks pass through until active(false) is called.
                    /// </summary>
                    public ActionButtonClass(EventTourSC main_) : base(main_) { _isActive = true; }
                    /// <summary>
                    /// Write-only: caches the color container and BoxCollider from the given
                    /// object. Either may be missing, which is why active() and coliderEnabled()
                    /// null-check them.
                    /// </summary>
                    public GameObject obj
                    {
                        set
                        {
                            _widget = value.GetComponent<PrideRia.WidgetColorContainerMaster>();
                            _colider = value.GetComponent<BoxCollider>();
                        }
                    }
                    private PrideRia.WidgetColorContainerMaster _widget;
                    private bool _isActive;
                    private BoxCollider _colider;
                    /// <summary>
                    /// While inactive, a click is dropped without reaching the scene.
                    /// </summary>
                    public void action() { if (_isActive) { _main.ClickAction(this); } }
                    public void active(bool active_)
                    {
                        _isActive = active_;
                        // Color index 0 marks an active button, 1 an inactive one; the color is
                        // skipped when no container was cached.
                        if(_widget != null) { _widget.ApplyColorIndex = (_isActive ? 0 : 1); }
                    }
                    public void coliderEnabled(bool val_)
                    {
                        // Changes only the collider; _isActive and the color stay as they were.
                        if (_colider != null) { _colider.enabled = val_; }
                    }
                }
                /////////////////////////////
                ///
                /// クラス:ActionViewClass : ActionBase
                /// 
                /// クリックされた時のアクションクラス
                /// 
                /////////////////////////////
                protected class ActionViewClass : ActionBase
                {
                    public ActionViewClass(EventTourSC main_) : base(main_) { }
                    /// <summary>
                    /// Position of the story entry this view stands for; EventTourTop copies it
                    /// into StoryRapData._selectStoryData on click.
                    /// </summary>
                    public int index { get; set; }
                    public void action() { _main.ClickAction(this); }
                }
            }

            //////////////////////////////////////////////////////////////////////
            ///
            /// クラス:EventTourTop
            /// 
            /// scene:Tour シーンTOP
            /// 
            //////////////////////////////////////////////////////////////////////
            private class EventTourTop : EventTourSC
            {
                /// <summary>
                /// These indexes are also the slots of _actionButtonList, which awake creates with
                /// 7 entries (0 to 6); _kActionIndexLimit equals that count.
                /// </summary>
                private const int _kActionIndexStart = 0;
                private const int _kActionIndexContinue = 1;
                private const int _kActionIndexReset = 2;
                private const int _kActionIndexRules = 3;
                private const int _kActionIndexRanking = 4;
                private const int _kActionIndexReward = 5;
                private const int _kActionIndexCollabo = 6;
                private const int _kActionIndexLimit = 7;
                /// <summary>
                /// Children of Event_TourStart: Ctrl_1st holds the first-play start button (Btn00),
                /// Ctrl_2nd holds reset (Btn00) and continue (Btn01).
                /// </summary>
                private const string _kNameCtrl1st = "Ctrl_1st";
                private const string _kNameCtrl2nd = "Ctrl_2nd";
                private const string _kNameCtrlBtn00 = "Ctrl_Btn00";
                private const string _kNameCtrlBtn01 = "Ctrl_Btn01";

                private MenuGameObject _mgoStart;
                private MenuGameObject _mgoBtn;
                private MenuGameObject _mgoStory;
                private MenuGameObject _mgoClearCount;
                /// <summary>
                /// Gates the one-time part of RatorInit (user data, story setup, reward point
                /// info); RatorMoveBack reruns RatorInit after it is true and so skips that part.
                /// </summary>
                private bool _isInitEnd;

                public EventTourTop()
                {
                }

                /// <summary>
                /// Read-only access to the clear-count panel, which is also handed to root._reward
                /// in awake.
                /// </summary>
                public MenuGameObject mgoClearCount { get { return _mgoClearCount; } }

                public override void awake()
                {
                    base.awake();
                    string[] animationTag = root.GetAnimationNameList();
                    // Each panel is loaded under an anchor with the shared animation names, then
                    // all are put into _mgoList so PlayMgoListAnimation moves them together,
                    // including the reward point panel owned by root._reward.
                    _mgoStart = root.SetGameObjectFromResource(_kAnchorCenter, "Event_TourStart").getMenuGameObject(animationTag);
                    _mgoBtn = root.SetGameObjectFromResource(_kAnchorLeftTop, _kNameRewardRulesRankingBtn).getMenuGameObject(animationTag);
                    _mgoStory = root.SetGameObjectFromResource(_kAnchorRightTop, "Event_Story").getMenuGameObject(animationTag);
                    _mgoClearCount = root.SetGameObjectFromResource(_kAnchorLeftBottom, "Event_TourClearCount").getMenuGameObject(animationTag);
                    _mgoList.AddRange(new MenuGameObject[] { _mgoStart, _mgoBtn, _mgoStory, root._reward.mgoPoint, _mgoClearCount });

                    // Collabo builds its own objects under the center anchor and may rewrite
                    // animationTag via ref; its event button joins _mgoList only when it was
                    // created.
                    Collabo.Collabo.GetInstance().getTourMenuGameObject(root._goRootObject.getChild(_kAnchorCenter), ref animationTag);
                    if (Collabo.Collabo.GetInstance().mgoEventBtn != null)
                    {
                        _mgoList.Add(Collabo.Collabo.GetInstance().mgoEventBtn);
                    }

                    // Shares the same clear-count panel with the reward list so both act on one
                    // object.
                    root._reward.mgoClearCount = _mgoClearCount;
                    root.SetScrollViewAdjust2(main._anchorRightTop, main._anchorRightBottom, _mgoStory.gameObj);

                    // The story key must be set first, because the banner manager is constructed
                    // from root._keyStoryId.
                    root.SetEventStoryIdKey(main._eventData.story_event_id);
                    root._bannerManager = new EventStoryBannerReadManager(root._keyStoryId);

                    if (root._bannerManager.isEnable)
                    {
                        // Banner image URL is looked up in the master story event table by the
                        // same key.
                        root._bannerManager.init(DataManager.basicInfoData.master.m_story_event[root._keyStoryId].img_url, _mgoStory.gameObj);
                    }

                    // Wraps a button object in an ActionButtonClass tagged with the index and
                    // stores it in that slot; the array it writes to is created on the next
                    // statement, before the first call.
                    System.Action<int, GameObject> createButton = (index_, obj_) =>
                    {
                        var actBtn = new ActionButtonClass(this);
                        actBtn.type = index_;
                        obj_.attachClickEventToObject(actBtn.action);
                        _actionButtonList[index_] = actBtn;
                    };
                    _actionButtonList = new ActionButtonClass[7];

                    // Start and reset live in different control groups but share the Btn00 name,
                    // so the group prefix is what tells them apart.
                    createButton(_kActionIndexStart, _mgoStart.gameObj.getChild(_kNameCtrl1st + "/" + _kNameCtrlBtn00));

                    createButton(_kActionIndexReset, _mgoStart.gameObj.getChild(_kNameCtrl2nd + "/" + _kNameCtrlBtn00));

                    createButton(_kActionIndexContinue, _mgoStart.gameObj.getChild(_kNameCtrl2nd + "/" + _kNameCtrlBtn01));

                    createButton(_kActionIndexRules, _mgoBtn.gameObj.getChild(_kBtnNameRules));

                    createButton(_kActionIndexRanking, _mgoBtn.gameObj.getChild(_kBtnNameRanking));

                    createButton(_kActionIndexReward, _mgoBtn.gameObj.getChild(_kBtnNameReward));

                    // The collabo slot (6) is filled only when Collabo is active; otherwise it
                    // stays null.
                    if (Collabo.Collabo.GetInstance().isActive)
                    {
                        createButton(_kActionIndexCollabo, Collabo.Collabo.GetInstance().getBtnObject());
                    }

                    // Ensures the first RatorInit runs the full setup.
                    _isInitEnd = false;
                }

                public override void init()
                {
                    // First entry shows the top announcement; the return from the reward list
                    // calls RatorInit(false) instead.
                    SetRator(RatorInit(true));
                }

                public override void update()
                {
                    base.update();
                    // Boost label and reward list are refreshed every frame after the base update.
                    main.main.SetBoostLabel();
                    root._reward.update();
                }

                public override void backAction()
                {
                    // With the reward list open, back closes it and rebuilds the top; otherwise it
                    // moves over to home and clears the state.
                    if (root._reward.isActive)
                    {
                        SetRator(RatorMoveBack());
                    }
                    else
                    {
                        root.SetMoveOver(overStep.kHome);
                        root.MoveOver();
                        _state = eState.kNone;
                    }
                }

                private IEnumerator<bool> RatorInit(bool isAnnouce_)
                {
                    // Collabo supplies the title, given the default top title name.
                    root.SetTitle(Collabo.Collabo.GetInstance().getTourTitle(_kTitleNameTopTourTop));

                    if (!_isInitEnd)
                    {
                        // If the event is still open and GetUserData returns false, the coroutine
                        // pauses one step and then continues with the setup.
                        if (!root._isEventEnd && !GetUserData())
                        {
                            yield return false;
                        }
                        // A key of "0" means the event has no story; only a real key sets up the
                        // story list and StoryRapData selection, with the chapter falling back to
                        // 0 when story_event_id is null.
                        if (root._keyStoryId != "0" )
                        {
                            root.SetEventStory(_mgoStory, root._keyStoryId, CraeteEventStoryAction);
                            global::Common.RapData.StoryRapData._selectDistinctionData = 3;
                            global::Common.RapData.StoryRapData._selectClassificationData = 1;
                            global::Common.RapData.StoryRapData._selectChapterData = main._eventData.story_event_id ?? 0;
                            global::Common.RapData.StoryRapData.eventReturn = 3;
                        }
                        main.SetRewardDataPtInfo();
                    }
                    // Checked on every pass, not only the first, so the story panel stays hidden
                    // for "0".
                    if (root._keyStoryId == "0")
                    {
                        _mgoStory.gameObj.SetActive(false);
                    }

                    // Story animation, start buttons and boost label are refreshed on every pass,
                    // including the return from the reward list.
                    root.SetEventStoryAnimation();
                    SetStartButton();
                    SetBoostObject();

                    if (isAnnouce_)
                    {
                        root.SetAnnounceTopString(
                            root.GetAnnounceString(LSE.enStr.Event_Event_Announce_TourTop, main._eventData.op_date, main._eventData.ed_date)
                            , StringIchuManager.getString(LSE.enStr.Event_Event_Announce_EventEnd));
                    }
                    root._reward.ctrlClearCount.SetActive(false);
                    root.PlayAnimation(root.menuCommon.announcePanel, "In");
                    root.PlayAnimation(root.menuCommon.titlePanel, "In");
                    root.PlayAnimation(root.menuCommon.statusPanel, "In");

                    MenuGameObject mgoc = null;
                    // On the return from the reward list, a clear-count panel in "On" status is
                    // set to "In" and passed as the extra argument below; on the first pass the
                    // array holds a single null.
                    if (!isAnnouce_ && _mgoClearCount._animSts == "On" )
                    {
                        mgoc = _mgoClearCount;
                        _mgoClearCount.setAnimSts("In");
                    }

                    PlayMgoListAnimation("In", new MenuGameObject[] { mgoc });

                    // Yields once so the In animations start, then waits until every animation and
                    // the footer slide are done.
                    root.menuCommon.footerPanelSlideCtrl();
                    yield return false;
                    while (!root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd) { yield return false; }

                    // If a white fade still covers the screen, fades in over one second and waits
                    // for its callback.
                    if (Scenes.Common.FadeManager.isFadeActive)
                    {
                        bool isEnd = false;
                        System.Action act = () => { isEnd = true; };
                        Scenes.Common.FadeManager.whiteFadeIn(act, 1.0f);
                        while (!isEnd) { yield return false; }
                    }

                    // Setup finished; later calls skip the one-time part and the scene waits at
                    // kBreak for input.
                    _isInitEnd = true;
                    _state = eState.kBreak;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorMoveUnitSelect
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorMoveUnitSelect()
                {
                    // Animates the top panels out and waits, then switches to interface 1 and
                    // passes it the difficulty chosen in the window; the cast relies on slot 1
                    // holding EventTourUnitSelect.
                    PlayMgoListAnimation("Out");
                    yield return false;
                    while (!root.isAllAnmEnd()) { yield return false; }

                    main.SetInterface(1);
                    ((EventTourUnitSelect)main._interfaceList[1]).difficulty = main._window.difficulty;

                    _state = eState.kBreak;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorMoveRanking
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorMoveRanking()
                {
                    // After the out animation, ranking data is filled from this event's id and
                    // name and the move target is set; kNone follows because the scene is being
                    // left.
                    PlayMgoListAnimation("Out");
                    yield return false;
                    while (!root.isAllAnmEnd()) { yield return false; }

                    root.SetRanknigData(3, main._eventData.event_id, main._eventData.event_name);
                    root.SetMoveTarget(_kMoveTargetRanking);

                    _state = eState.kNone;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorMoveMap
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorMoveMap()
                {
                    // Unlike the other moves, the map move first fades to white and waits for the
                    // callback, then plays the out animation and switches to interface 2.
                    bool isEnd = false;
                    System.Action act = () => { isEnd = true; };
                    Scenes.Common.FadeManager.whiteFadeOut(act, 1.0f);
                    while (!isEnd) { yield return false; }

                    PlayMgoListAnimation("Out");
                    yield return false;
                    while (!root.isAllAnmEnd()) { yield return false; }

                    main.SetInterface(2);

                    _state = eState.kBreak;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorMoveReward
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorMoveReward()
                {
                    // The point and clear-count panels are passed to the Out call together with
                    // the list; root._reward.isActive then becomes true, which backAction uses to
                    // pick the close path.
                    PlayMgoListAnimation("Out", root._reward.mgoPoint, _mgoClearCount);
                    yield return false;
                    while (!root.isAllAnmEnd()) { yield return false; }

                    root._reward.isActive = true;

                    _state = eState.kNone;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorMoveBack
                /// 
                /// 報酬リスト終了処理
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorMoveBack()
                {
                    // Steps the reward list's own close coroutine and then RatorInit(false) one
                    // MoveNext per outer step, disposing each; isActive is cleared only after both
                    // finish, so backAction keeps taking the reward branch until then.
                    var rator = root._reward.ratorMoveTop();
                    while (rator.MoveNext()) { yield return false; }
                    rator.Dispose();

                    rator = RatorInit(false);
                    while (rator.MoveNext()) { yield return false; }
                    rator.Dispose();

                    root._reward.isActive = false;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:SetStartButton
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private void SetStartButton()
                {
                    //1回しか挑戦できないイベントで2回ボタンが表示されていた現象に対応
                    _mgoStart.gameObj.getChild(_kNameCtrl1st).SetActive(!root._isEventEnd && main._server.val.get.isFirst);
                    // Exactly one group shows while the event is open: Ctrl_1st when isFirst is
                    // true, Ctrl_2nd otherwise; once the event has ended both hide and only the
                    // end label shows.
                    _mgoStart.gameObj.getChild(_kNameCtrl2nd).SetActive(!root._isEventEnd && !main._server.val.get.isFirst);
                    _mgoStart.gameObj.getChild("Ctrl_EndLabel").SetActive(root._isEventEnd);
                }

                /////////////////////////////
                ///
                /// 関数:CtreateEventStoryAction
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private void CraeteEventStoryAction(GameObject obj_, int index_)
                {
                    // Called for each story entry created by SetEventStory; the view action keeps
                    // its index and is held in _actionViewList.
                    var act = new ActionViewClass(this);
                    act.index = index_;
                    obj_.attachClickEventToObject(act.action);
                    _actionViewList.Add(act);
                }

                /////////////////////////////
                ///
                /// 関数:CollaboCallBack
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private void CollaboCallBack(bool val_)
                {
                    // Whatever val_ holds, the end of the collabo quiz returns the scene to
                    // kBreak.
                    _state = eState.kBreak;
                }

                /////////////////////////////
                ///
                /// 関数:SetBoostObject
                /// 
                /// ブーストゲームオブジェクトをset
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private void SetBoostObject()
                {
                    // Boost widgets are taken from whichever control group is in use (Ctrl_1st
                    // when isFirst, else Ctrl_2nd), the main scene's references are repointed to
                    // them and the label is redrawn.
                    string tagCtrlEnd = (main._server.val.get.isFirst ? _kNameCtrl1st : _kNameCtrl2nd);

                    var temp = _mgoStart.gameObj.getChild(tagCtrlEnd);
                    main.main._gameBoostTime = temp.getChild("Ctrl_LimitTime");
                    main.main._lblBoostTime = main.main._gameBoostTime.getChildComp<UILabel>("Label_Limit");
                    main.main.SetBoostLabel();
                }

                #region actionクラスをoverride
                protected override void SubmitEndAction()
                {
                    // On the top screen the end of a submit resumes the coroutine state instead of
                    // kNone.
                    _state = eState.kRator;
                }
                
                protected override void WindowCloseAction()
                {
                    // _callBackAction is the last clicked button, set at the end of ClickAction,
                    // and is cleared here before dispatching.
                    var  tag = _callBackAction.type;
                    _callBackAction = null;
                    switch (tag)
                    {
                        // After the reset window closes, the buttons and boost label are
                        // refreshed, the touch lock released, and a Start click is replayed, which
                        // opens the start window and makes _callBackAction the Start button.
                        case _kActionIndexReset:
                            SetStartButton();
                            SetBoostObject();
                            root.ToggleTouch(false);
                            ClickAction(_actionButtonList[_kActionIndexStart]);
                            break;

                        // Closing the start window moves to unit select; other types, such as
                        // rules, need nothing after closing.
                        case _kActionIndexStart:
                            SetRator(RatorMoveUnitSelect());
                            break;
                    }

                }

                protected override void ClickAction(ActionButtonClass act_)
                {
                    // If ToggleTouch(true) returns false, the click is ignored and _callBackAction
                    // is left as it was.
                    if (!root.ToggleTouch(true)) { return; }
                    switch (act_.type)
                    {
                        // Start and reset share one path, differing only in the window open type,
                        // and both wait in kWindow.
                        case _kActionIndexStart:
                        case _kActionIndexReset:
                            if (act_.type == _kActionIndexReset)
                            {
                                main._window.init(EventTourWindow.openType.kTourReset);
                            }
                            else
                            {
                                main._window.init(EventTourWindow.openType.kTourStart);
                            }
                            _state = eState.kWindow;
                            break;

                        case _kActionIndexContinue:

                            // Continue goes straight to the map with a click sound, without a
                            // window.
                            ResidentCueManager.clickPlay();
                            SetRator(RatorMoveMap());
                            break;

                        case _kActionIndexCollabo:

                            // Collabo quiz gets CollaboCallBack for its end and its coroutine is
                            // driven by this scene.
                            Collabo.Collabo.GetInstance().initTourCollaboQuiz(CollaboCallBack);
                            SetRator(Collabo.Collabo.GetInstance().rator);
                            break;

                        case _kActionIndexRules:
                            main._window.init(EventTourWindow.openType.kRules);
                            _state = eState.kWindow;
                            break;

                        case _kActionIndexRanking:

                            ResidentCueManager.clickPlay();
                            SetRator(RatorMoveRanking());
                            break;

                        case _kActionIndexReward:

                            ResidentCueManager.clickPlay();
                            SetRator(RatorMoveReward());
                            break;
                    }
                    // Recorded for every handled type, even those that open no window;
                    // WindowCloseAction reads it later.
                    _callBackAction = act_;
                }

                protected override void ClickAction(ActionViewClass act_)
                {
                    // A story entry selects its index in StoryRapData and moves to the event story
                    // scene.
                    if (!root.ToggleTouch(true)) { return; }
                    ResidentCueManager.clickPlay();
                    global::Common.RapData.StoryRapData._selectStoryData = act_.index;
                    root.SetMoveTarget(_kEventStoryName);
                }
                #endregion

                /// <summary>
                /// Same wiring as the createButton lambda in awake: tags a new ActionButtonClass
                /// with index_ and stores it in that slot.
                /// </summary>
                private void SetButtonAction(int index_, GameObject obj_)
                {
                    var actBtn = new ActionButtonClass(this);
                    actBtn.type = index_;
                    obj_.attachClickEventToObject(actBtn.action);
                    _actionButtonList[index_] = actBtn;
                }
            }

            /////////////////////////////
            ///
            /// クラス:EventTourUnitSelect
            /// 
            /// ユニット選択
            /// 
            /////////////////////////////
            private partial class EventTourUnitSelect : EventTourSC
            {
                /// <summary>
                /// Path under Event_TourPreUnit of the panel with the difficulty label and element
                /// icon.
                /// </summary>
                private const string _kTourPanelPath = "Ctrl_Tour/Tour_Panel";
                /// <summary>
                /// Each unit has card slots 1 to 6, read by field name via reflection in
                /// unitListInit.
                /// </summary>
                private const int _kUnitMax = 6;

                private MenuGameObject _mgoUnit;
                private MenuGameObject _mgoStart;

                private ScrollWrapCtrl _warpUnit;

                private List<UnitIdData> _unitList;
                private System.Type _unitClassType;
                private List<string[]> _linkNameList;
                /// <summary>
                /// Number of units that have a leader card, counted in unitListInit; it decides
                /// whether the scroll arrows appear.
                /// </summary>
                private int _currentunitMax;

                private SpringPanel _scrollSpring;

                private byte[] _elementList = new byte[] { 1, 2, 3 };
                /// <summary>
                /// Element read from main._save in RatorInit and used to build the CardIcon_Type
                /// sprite name.
                /// </summary>
                private byte _fixElement;

                /// <summary>カードのテクスチャリスト</summary>
                private Dictionary<ushort, Texture> _textureList;

                public EventTourUnitSelect()
                {
                }

                /// <summary>
                /// Written by EventTourTop right after switching to this interface; read in
                /// RatorInit for the difficulty label.
                /// </summary>
                public int difficulty { private get; set; }

                public override void awake()
                {
                    base.awake();
                    string[] tag = root.GetAnimationNameList();
                    _mgoUnit = root.SetGameObjectFromResource(_kAnchorCenter, "Event_TourPreUnit").getMenuGameObject(tag);
                    _mgoStart = root.SetGameObjectFromResource(_kAnchorRightBottom, "Event_TourUnitSelect").getMenuGameObject(tag);

                    _mgoList.AddRange(new MenuGameObject[] { _mgoUnit, _mgoStart });

                    // The start button's action keeps the default type 0 and is not stored in any
                    // list; only its click hook refers to it.
                    var createButton = new ActionButtonClass(this);
                    _mgoStart.gameObj.getChild("Btn_Start").attachClickEventToObject(createButton.action);

                    // Stays null until unitListInit sets it to UnitIdData for the reflection
                    // lookups.
                    _unitClassType = null;
                }

                public override void init()
                {
                    // Each entry replays the in animation, title and labels.
                    SetRator(RatorInit());
                }

                public override void backAction()
                {
                    // Back returns to interface 0 after the out animation.
                    SetRator(RatorBackAction());
                }

                /// <summary>
                /// Builds the unit carousel from DataManager.unitList, keeping only units with a
                /// leader card, and loads icon textures for their cards.
                /// </summary>
                public void unitListInit()
                {
                    _unitClassType = typeof(UnitIdData);
                    _unitList = new List<UnitIdData>();
                    _warpUnit = _mgoUnit.gameObj.GetComponent<ScrollWrapCtrl>();

                    _textureList = new Dictionary<ushort, Texture>();

                    // card_no and card_id are reused across iterations; unitCnt and heraldIndex
                    // count only kept units.
                    long? card_no = null;
                    ushort card_id = 0;
                    int unitCnt = 0;
                    int heraldIndex = 0;
                    foreach (var unit in DataManager.unitList.Values)
                    {
                        if (unit.leader_card_no != null)
                        {
                            unitCnt++;
                            _unitList.Add(unit);

                            if (unit.main_unit_flag == 1)
                            {
                                // heraldIndex is 1-based among kept units: if the first unit has
                                // no leader and the third has main_unit_flag 1, unitCnt is 2
                                // there, so heraldIndex is 2. It stays 0 if none is flagged, and
                                // the last flagged one wins.
                                heraldIndex = unitCnt;
                            }

                            for (int cardIndex = 1; cardIndex <= _kUnitMax; cardIndex++)
                            {
                                // Reads the card_no field for this slot by name; empty slots are
                                // null and skipped.
                                card_no = (long?)_unitClassType.GetField("card_no_" + cardIndex.padInt2Str(1)).GetValue(unit);
                                if (card_no != null)
                                {
                                    card_id = DataManager.cardInfo(card_no).card_id;
                                    // Loads the icon only for a card_id not yet in the cache.
                                    if (!_textureList.ContainsKey(card_id))
                                    {
                                        _textureList.Add(card_id, ResourceManager.load2(DataManager.cardIdToIconFileName(card_id)).LoadAsset(DataManager.cardIdToIconFileName(card_id), typeof(Texture)) as Texture);
                                    }
                                }
                            }
                        }
                    }

                    //リンク表示用リスト
                    string lp = "Link_Chr";
                    // Entry i lists link names for i+1 members; odd counts use the O suffix set
                    // and even counts the E set, both centered on 03/04.
                    _linkNameList = new List<string[]>();
                    _linkNameList.Add(new string[] { lp + "03O" }); //1人
                    _linkNameList.Add(new string[] { lp + "03E", lp + "04E" }); //2人
                    _linkNameList.Add(new string[] { lp + "02O", lp + "03O", lp + "04O" }); //3人
                    _linkNameList.Add(new string[] { lp + "02E", lp + "03E", lp + "04E", lp + "05E" }); //4人
                    _linkNameList.Add(new string[] { lp + "01O", lp + "02O", lp + "03O", lp + "04O", lp + "05O" }); //5人
                    _linkNameList.Add(new string[] { lp + "01E", lp + "02E", lp + "03E", lp + "04E", lp + "05E", lp + "06E" }); //6人

                    // Scroll size equals the kept unit count; UnitListCreate fills items when
                    // names change and centering plays menu sound 1.
                    _currentunitMax = unitCnt;
                    _warpUnit.scrollMax = unitCnt;
                    _warpUnit.nameChangeAct = UnitListCreate;
                    _warpUnit.centerJusteAct = () => { ResidentCueManager.menuSePlay(1); };
                    // Carousel starts at heraldIndex, then item names are checked once.
                    _warpUnit.init(heraldIndex, true);
                    _warpUnit.checkName(true, null);

                    GameObject lBtn = _mgoUnit.gameObj.getChild("Btn_L");
                    GameObject rBtn = _mgoUnit.gameObj.getChild("Btn_R");

                    string scrollPath = "Ctrl_ScrollView/ScrollView";
                    UIScrollView scrollView = _mgoUnit.gameObj.getChildComp<UIScrollView>(scrollPath);
                    _scrollSpring = scrollView.GetComponent<SpringPanel>();

                    // Arrows and dragging appear only with two or more units; with zero or one,
                    // both arrows are hidden and the scroll view is disabled.
                    if (_currentunitMax > 1)
                    {
                        System.Action<GameObject, bool> setArrow = (obj_, right_) =>
                        {
                            // Each arrow gets a ScrollViewScroll that centers on Ctrl_Link in the
                            // same scroll view and steps by the carousel's partsSize, with right_
                            // set as passed.
                            var scrollCtrl = obj_.getComponentToObject<ScrollViewScroll>();
                            scrollCtrl.centerOnChild = _mgoUnit.gameObj.getChildComp<UICenterOnChild>(scrollPath + "/Ctrl_Link");
                            scrollCtrl.scrollView = scrollView;
                            scrollCtrl.setPow(_warpUnit.partsSize, right_);
                            scrollCtrl.Right = right_;
                            obj_.SetActive(true);
                        };
                        setArrow(lBtn, true);
                        setArrow(rBtn, false);
                        scrollView.enabled = true;
                    }
                    else
                    {
                        lBtn.SetActive(false);
                        rBtn.SetActive(false);
                        scrollView.enabled = false;
                    }
                }

                /////////////////////////////
                ///
                /// 関数:RatorInit
                /// 
                /// 演出
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorInit()
                {
                    // Sets the title and a team announcement, then fills the difficulty label from
                    // the value set by the top screen.
                    root.SetTitle(_kTitleNameTopTourUnit);
                    root.SetLineAnnounce("a", StringIchuManager.getString(LSE.enStr.Event_Event_Announce_TourTeam));

                    GameObject tour = _mgoUnit.gameObj.getChild(_kTourPanelPath);
                    tour.getChildComp<UILabel>("Mode_Panel/Label_Difficulty").text = Util.getDiffcultyName(difficulty);

                    // Element comes from main._save; padByte2Str(_fixElement, 1) forms the icon
                    // sprite name suffix.
                    _fixElement = main._save.get();
                    tour.getChildComp<UISprite>("IconType").spriteName = "CardIcon_Type_" + Util.padByte2Str(_fixElement, 1);

                    PlayMgoListAnimation("In");

                    // Same wait as the top screen: one yield so animations start, then until all
                    // animations and the footer slide end.
                    root.menuCommon.footerPanelSlideCtrl();
                    yield return false;
                    while (!root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd) { yield return false; }

                    // A white fade left over from a transition is faded back in before input is
                    // allowed.
                    if (Scenes.Common.FadeManager.isFadeActive)
                    {
                        bool isEnd = false;
                        System.Action act = () => { isEnd = true; };
                        Scenes.Common.FadeManager.whiteFadeIn(act, 1.0f);
                        while (!isEnd) { yield return false; }
                    }

                    _state = eState.kBreak;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorBackAction
                /// 
                /// 演出
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorBackAction()
                {
                    // Animates out and waits before switching, so the next interface starts on a
                    // clear screen; kNone since control leaves here.
                    PlayMgoListAnimation("Out");
                    yield return false;
                    while (!root.isAllAnmEnd()) { yield return false; }

                    main.SetInterface(0);

                    _state = eState.kNone;
                    yield break;
                }

                /////////////////////////////
                ///
                /// 関数:RatorMoveMap
                /// 
                /// 
                /// 
                /// <param name="">
                /// <return>	
                /// 
                /////////////////////////////
                private IEnumerator<bool> RatorMoveMap()
                {
                    // Like the top screen's map move, but also sets main._isOpenMusicList after
                    // switching to interface 2, and ends in kNone rather than kBreak.
                    bool isEnd = false;
                    System.Action act = () => { isEnd = true; };
                    Scenes.Common.FadeManager.whiteFadeOut(act, 1.0f);
                    while (!isEnd) { yield return false; }

                    PlayMgoListAnimation("Out");
                    yield return false;
                    while (!root.isAllAnmEnd()) { yield return false; }

                    main.SetInterface(2);
                    main._isOpenMusicList = true;

                    _state = eState.kNone;
                    yield break;
                }
            }
        }
    }
}
