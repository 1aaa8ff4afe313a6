/*
 * Runs the main bingo screen of an event: a wrap scroll of up to three bingo card places, a row of
 * action buttons and the popup windows they open. EventBingoSC is a small state machine whose
 * update() steps a coroutine (kRator), waits for a window (kWindow), or calls
 * root.ToggleTouch(false) for one frame (kBreak). EventBingoMain fills in RatorInit, both
 * ClickAction overloads and WindowClosedAction. A click either starts a coroutine through SetRator
 * or opens a window and stores itself in _callActionClass, which WindowClosedAction reads when the
 * window closes with enter. Card data comes from main._server.val.get.cardData keyed by place id 1
 * to 3, and is treated as absent once the event has ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Scroll;
using Common.RapData;
using Scenes.Common;
using PrideRia;
using FadeManager = Scenes.Common.FadeManager;

/// <summary>
/// イベントトップ画面
/// </summary>
namespace Scenes.Event
{
	public partial class Event : Menu.SubMenuCommon
	{
        private partial class EventBingo : IEvent
        {
            private partial class EventBingoMain : EventBingoSC
            {
                /// <summary>
                /// Picks the starting place and wires up the wrap scroll, its callbacks and the two
                /// arrow buttons. Coming back from a result it uses EventRapData.bingoPlaceId.
                /// Otherwise it uses the first place from 1 to 3 that has card data, and falls back
                /// to 1. Example: cards only at places 2 and 3 give venus = 2. It sets _wrap and
                /// _arrowAnim, which the non-fade branch of RatorInit later relies on.
                /// </summary>
                private void WrapScrollViewInit()
                {
                    _wrap = _mgoListBingo.gameObj.GetComponent<ScrollWrapCtrl>();

                    int venus = 1;
                    if (EventRapData.bingoIsResult)
                    {
                        venus = EventRapData.bingoPlaceId;
                    }
                    else
                    {
                        for (int idx = 1; idx <= 3; ++idx)
                        {
                            if (GetBingoPanelData(idx) != null)
                            {
                                venus = idx;
                                break;
                            }
                        }
                    }
                    _defaultPlaceId = venus;
                    // The result flag is cleared here, so the result place is used only for this
                    // entry; later entries fall back to the first place that has a card.
                    EventRapData.bingoIsResult = false;

                    // After the event ends the scroll has a single page, so only one place can be
                    // shown; otherwise it has _kScrollNum-sized three pages.
                    _wrap.scrollMax = root._isEventEnd ? 1 : 3;
                    // The wrap scroll calls WrapScrollViewCreate to build a page for a place
                    // index, and WrapScrollViewCenterJust when a page reaches the center.
                    _wrap.nameChangeAct = WrapScrollViewCreate;
                    _wrap.centerJusteAct = WrapScrollViewCenterJust;
                    _wrap.init(venus);
                    _wrap.checkName(true);

                    // When centering finishes, WrapScrollViewOnFinished sets _isCenter back to
                    // true, and both ClickAction overloads need that flag before they respond.
                    var centerChild = _mgoListBingo.gameObj.getChildComp<UICenterOnChild>("Ctrl_ScrollView/ScrollView/Ctrl_Link");
                    centerChild.onFinished = WrapScrollViewOnFinished;

                    var ctrlHead = _mgoListBingo.gameObj.getChild("Ctrl_Base");
                    var chArrowL = ctrlHead.getChild("ArrowL");
                    var chArrowR = ctrlHead.getChild("ArrowR");
                    var scrollView = centerChild.transform.parent.gameObject.GetComponent<UIScrollView>();
                    // Gives each arrow a ScrollViewScroll that shares the centering component and
                    // scroll view, and passes the page size from _wrap. The bool goes to both
                    // setPow and Right, and reStart is called after the fields are set.
                    System.Action<GameObject, bool> ScrollViewPow = (obj_, right_) =>
                    {
                        var com = obj_.getComponentToObject<ScrollViewScroll>();
                        com.centerOnChild = centerChild;
                        com.scrollView = scrollView;
                        com.setPow(_wrap.partsSize, right_);
                        com.Right = right_;
                        com.reStart();
                        obj_.SetActive(true);
                    };
                    ScrollViewPow(chArrowL, true);
                    ScrollViewPow(chArrowR, false);

                    // After the event ends the arrow header is hidden and dragging is turned off,
                    // matching the single page set for scrollMax.
                    ctrlHead.SetActive(!root._isEventEnd);
                    scrollView.enabled = !root._isEventEnd;
                    _arrowAnim = ctrlHead.GetComponent<Animator>();
                }

                /// <summary>
                /// Builds one scroll page for a 1-based place index. It hides every child of the
                /// page, then shows the child named _panelNameList[index_ - 1] and fills it with
                /// that place's card data. Example: index 2 shows _panelNameList[1]. It also writes
                /// this page's data into the shared bingoCardData. That data can belong to a page
                /// that is not centered, and WrapScrollViewOnFinished sets it back to the centered
                /// place.
                /// </summary>
                private void WrapScrollViewCreate(int index_, GameObject object_)
                {
                    for (int idx = 0, cnt = object_.transform.childCount; idx < cnt; ++idx)
                    {
                        object_.transform.GetChild(idx).gameObject.SetActive(false);
                    }

                    int arrayIdx = index_ - 1;
                    var parent = object_.getChild(_panelNameList[arrayIdx]);
                    parent.SetActive(true);
                    var curPanelData = GetBingoPanelData(index_);
                    main._bingoPanel.bingoCardData = curPanelData;
                    SetCurrentPanelActive();
                    // After the event ends no click handler is passed. While it runs, the panel
                    // click goes to the view action in slot 9, whose category decides the
                    // ClickAction branch.
                    EventDelegate.Callback callback = null;
                    if (!root._isEventEnd)
                    {
                        callback = _viewActionList[9].click;
                    }
                    main._bingoPanel.setBingoPanelData(parent, callback);

                    var colliderList = object_.getComponentToObject<ScrollViewSliderClicker>();
                    // The collider list is given the 0-based array index, not the place id.
                    colliderList.setColiderList(arrayIdx);
                }

                /// <summary>
                /// Runs when the scroll settles on a new page. It plays a sound, closes the
                /// condition panel (-1) and resets the panel animation of the first sibling that is
                /// not the center page. It then refreshes the buttons and step-up display for the
                /// new scroll position and clears the music selection. Setting _isCenter to false
                /// makes clicks ignored until WrapScrollViewOnFinished.
                /// </summary>
                private void WrapScrollViewCenterJust()
                {
                    ResidentCueManager.menuSePlay(1);
                    main._bingoPanel.displayConditionPanel(-1);

                    var centerObj = _wrap.getCenterObject();

                    for (int idx = 0, cnt = centerObj.transform.parent.childCount; idx < cnt; ++idx)
                    {
                        var childObj = centerObj.transform.parent.GetChild(idx).gameObject;
                        // Only the first non-center sibling is reset, because the loop breaks
                        // after it.
                        if (!childObj.Equals(centerObj))
                        {
                            main._bingoPanel.panelAnimation(GetActivePanelObject(childObj), -1);
                            break;
                        }
                    }

                    int idc = _wrap.getScrollPos();
                    BulkReset(idc);
                    main._bingoPanel.selectMusicData.init();

                    _isCenter = false;
                }
                /// <summary>
                /// Re-enables clicks and points the shared card data back at the centered place,
                /// since building neighbouring pages may have overwritten it.
                /// </summary>
                private void WrapScrollViewOnFinished()
                {
                    _isCenter = true;
                    main._bingoPanel.bingoCardData = GetBingoPanelData(_wrap.getScrollPos());
                }

                /// <summary>
                /// Returns tmp_ when it is given. Otherwise it looks up the card for place index_,
                /// but only while the event is running. The result is null when the event has ended
                /// or the key is missing. Example: running, and cardData holds only key 1: index 1
                /// gives that card and index 2 gives null.
                /// </summary>
                private EventBingoPanelManager.EventBingoPanelManagerData GetBingoPanelData(int index_, EventBingoPanelManager.EventBingoPanelManagerData tmp_ = null)
                {
                    var lp = tmp_;
                    if (lp == null && !root._isEventEnd && main._server.val.get.cardData.ContainsKey(index_))
                    {
                        lp = main._server.val.get.cardData[index_];
                    }
                    return lp;
                }

                /// <summary>
                /// Refreshes the button states for place idx_. The step-up display, however, reads
                /// the current scroll position rather than idx_.
                /// </summary>
                private void BulkReset(int idx_)
                {
                    SetResetNextButtonActive(idx_);
                    SetStepUpAnimation();
                }

                /// <summary>
                /// Buttons 3 and 1 are active only when the place has a card and the event is
                /// running. Button 4 gets the same value, because GetPanelActive leaves an
                /// already-false value false and passes true through while the event runs. Example:
                /// running with no card turns all three off.
                /// </summary>
                private void SetResetNextButtonActive(int index_, EventBingoPanelManager.EventBingoPanelManagerData tmp_ = null)
                {
                    EventBingoPanelManager.EventBingoPanelManagerData lp = GetBingoPanelData(index_, tmp_);
                    var active = GetPanelActive(lp != null);
                    _buttonList[3].activate(active);
                    _buttonList[1].activate(active);
                    _buttonList[4].activate(GetPanelActive(active));
                }

                /// <summary>
                /// The panel shows when a card exists and the event is running; otherwise the
                /// settings view shows. After the event ends both are false. Example: running with
                /// no card gives panel false and settings true.
                /// </summary>
                private void SetCurrentPanelActive()
                {
                    var isActive = main._bingoPanel.bingoCardData != null;
                    var isPanelActive = GetPanelActive(isActive);
                    var isSettingActive = GetPanelActive(!isPanelActive);
                    main._bingoPanel.isPanelActive = isPanelActive;
                    main._bingoPanel.isSettingActive = isSettingActive;
                }

                /// <summary>
                /// Forces every active flag to false once the event has ended, and passes val_
                /// through otherwise.
                /// </summary>
                private bool GetPanelActive(bool val_)
                {
                    return (root._isEventEnd ? false : val_);
                }

                private void SetStepUpAnimation()
                {
                    var bingoCardData = GetBingoPanelData(_wrap.getScrollPos());
                    // Without a card the step-up level shown is 0.
                    main._bingoPanel.stepupAnimation(bingoCardData != null ? bingoCardData.stepUp : (byte)0);
                }


                /// <summary>
                /// Plays the list's Out animation and yields once before polling isAllAnmEnd, then
                /// hides the lists. It then switches the menu to the select interface and hands it
                /// the centered card, with the panel shown and settings hidden.
                /// </summary>
                private IEnumerator<bool> RatorMoveNext()
                {
                    MgoListPlayAnimation("Out");

                    yield return false;
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    MgoListAvtive(false);

                    main.SetInterface(main._kInterfaceIndexSelect);
                    main._bingoPanel.bingoCardData = GetBingoPanelData(_wrap.getScrollPos());
                    main._bingoPanel.isPanelActive = true;
                    main._bingoPanel.isSettingActive = false;
                }

                /// <summary>
                /// Runs the same Out sequence, then goes idle and turns on the reward view, which
                /// takes over the screen.
                /// </summary>
                private IEnumerator<bool> RatorMoveReward()
                {
                    MgoListPlayAnimation("Out");

                    yield return false;
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    MgoListAvtive(false);
                    _state = eState.kNone;
                    root._reward.isActive = true;
                }

                /// <summary>
                /// Returns from the reward view. It drains the reward's ratorMoveTop, then re-runs
                /// RatorInit with _isAnnouneInit false so the title is set instead of the
                /// announcement lines, and finally turns the reward view off. Each inner enumerator
                /// is stepped to the end, yielding false once per step, and disposed afterwards.
                /// </summary>
                private IEnumerator<bool> RatorMoveBack()
                {
                    var ratorCheck = root._reward.ratorMoveTop();
                    while (ratorCheck.MoveNext()) { yield return false; }
                    ratorCheck.Dispose();

                    _isAnnouneInit = false;
                    ratorCheck = RatorInit();
                    while (ratorCheck.MoveNext()) { yield return false; }
                    ratorCheck.Dispose();

                    root._reward.isActive = false;
                }

                /// <summary>
                /// Fades out the announcement panel and the lists, waits for all animations, then
                /// goes idle and asks the common menu to change to the Shop sub-scene with the
                /// macaroon flag set and eventSceneRemove cleared.
                /// </summary>
                private IEnumerator<bool> RatorMoveShop()
                {
                    root.PlayAnimation(root.menuCommon.announcePanel, "Out");
                    MgoListPlayAnimation("Out");

                    yield return false;
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }

                    MgoListAvtive(false);
                    _state = eState.kNone;
                    Menu.CommonMenu.MenuCmn.subSceneChangeShopMacaroon = true;
                    root.menuCommon.eventSceneRemove = false;
                    root.menuCommon.subSceneChange("Shop");
                }

                /// <summary>
                /// Returns the first child that is active in the hierarchy, which is the panel that
                /// WrapScrollViewCreate turned on; returns null when none is active.
                /// </summary>
                private GameObject GetActivePanelObject(GameObject tmp_)
                {
                    var lp = (GameObject)null;
                    for (int idx = 0, cnt = tmp_.transform.childCount; idx < cnt; ++idx)
                    {
                        var childObj = tmp_.transform.GetChild(idx).gameObject;
                        if (childObj.activeInHierarchy)
                        {
                            lp = childObj;
                            break;
                        }
                    }
                    return lp;
                }

                /// <summary>
                /// Entry coroutine for this screen. It shows the lists, registers the move-support
                /// callbacks and sets up either the announcement lines or the title. On the first
                /// entry, which runs under an active fade, it builds the scroll from scratch. On a
                /// return it only replays animations on the pages that already exist. It then plays
                /// the In animations, waits for them and the footer, and may fade in and open a
                /// notice window.
                /// </summary>
                protected override IEnumerator<bool> RatorInit()
                {
                    MgoListAvtive(true);

                    root._moveSupport.cancel = MoveSupportCancel;
                    root._moveSupport.success = MoveSupportSuccess;

                    if (_isAnnouneInit)
                    {
                        // During the event, key a holds the period from op_date to ed_date and key
                        // b the exchange end. After the event only key a is filled, with the
                        // exchange end. Dates use the yyyy/MM/dd HH:mm format.
                        var line = new Dictionary<string, string>();
                        if (!root._isEventEnd)
                        {
                            line.Add("a", StringIchuManager.getString(LSE.enStr.Event_Event_Announce_Bingo).replaceMulti(new string[] { main._eventData.op_date.ToString("yyyy/MM/dd HH:mm"), main._eventData.ed_date.ToString("yyyy/MM/dd HH:mm") }));
                            line.Add("b", StringIchuManager.getString(LSE.enStr.Event_Event_Announce_Bingo_Exchange).replaceMulti(new string[] { main._eventData.exchange_ed_date.ToString("yyyy/MM/dd HH:mm") }));
                        }
                        else
                        {
                            line.Add("a", StringIchuManager.getString(LSE.enStr.Event_Event_Announce_BingoEventEnd).replaceMulti(new string[] { main._eventData.exchange_ed_date.ToString("yyyy/MM/dd HH:mm") }));
                        }
                        root.menuCommon.oneLineInfoEntry(line);
                    }
                    else
                    {
                        root.SetTitle(_kTItleNameBingo);
                    }

                    main._bingoPanel.isInterfaceMain = true;
                    main._bingoPanel.detailObject = _mgoBingoBtn.gameObj.getChild("Ctrl_Panel");
                    main._bingoPanel.displayConditionPanel(-1);
                    main._bingoPanel.stepUpFukidashiObject = _mgoListBingo.gameObj.getChild("Ctrl_Huki");

                    main._bingoPanel.detailObject.SetActive(true);
                    // Yields one frame after turning on the detail object before the scroll is
                    // built.
                    yield return false;

                    // The fade flag marks the first entry here: the scroll is created, the
                    // macaroon counts are shown, and the buttons and panel follow _defaultPlaceId.
                    if (FadeManager.isFadeActive)
                    {
                        WrapScrollViewInit();
                        setMacaronPoint(main._server.data.u_event_bingo.kumacaron_red,
                            main._server.data.u_event_bingo.kumacaron_yellow, main._server.data.u_event_bingo.kumacaron_blue);
                        BulkReset(_defaultPlaceId);
                        main._bingoPanel.bingoCardData = GetBingoPanelData(_defaultPlaceId);
                        SetCurrentPanelActive();
                    }
                    else
                    {
                        // Return path: _wrap is still the one built on an earlier entry, so only
                        // animations and the move button are refreshed.
                        var centerObj = _wrap.getCenterObject();
                        main._bingoPanel.panelAnimation(GetActivePanelObject(centerObj), -1);

                        // Here button 4 follows only whether a card is set, without the event-end
                        // check that GetPanelActive adds elsewhere.
                        var btActive = (main._bingoPanel.bingoCardData != null);
                        if (main._bingoPanel.bingoCardData != null)
                        {
                            main._bingoPanel.stepupAnimation(main._bingoPanel.bingoCardData.stepUp);
                        }
                        _buttonList[4].activate(btActive);

                        main._bingoPanel.selectMusicData.init();


                        // Walks every page and every panel child under it. For each active panel
                        // the place id is read from the last character of its name. Example: a
                        // name ending in 2 replays the clear animation with place 2's card.
                        // int.Parse throws if that character is not a digit.
                        var cp = centerObj.transform.parent.gameObject;
                        GameObject tgo = null;
                        for (int idx = 0, cnt = cp.transform.childCount; idx < cnt; ++idx)
                        {
                            for (int idx2 = 0, cnt2 = cp.transform.GetChild(idx).gameObject.transform.childCount; idx2 < cnt2; ++idx2)
                            {
                                tgo = cp.transform.GetChild(idx).GetChild(idx2).gameObject;
                                if (tgo.activeInHierarchy)
                                {
                                    var str = tgo.name;
                                    var id = int.Parse(str.Substring(str.Length - 1, 1));
                                    main._bingoPanel.replayClearAnimation(tgo, GetBingoPanelData(id));
                                }
                            }
                        }
                    }

                    // The detail object stays visible only while the event is running.
                    main._bingoPanel.detailObject.SetActive(!root._isEventEnd);

                    _arrowAnim.playAnimation(Util.AnimationKey.kOn);

                    yield return false;
                    MgoListPlayAnimation("In");
                    root.PlayAnimation(root.menuCommon.titlePanel, "In");
                    root.PlayAnimation(root.menuCommon.statusPanel, "In");
                    root.PlayAnimation(root.menuCommon.announcePanel, "In");

                    root.menuCommon.footerPanelSlideCtrl();

                    yield return false;

                    // Waits until both the menu animations and the footer slide have finished.
                    while (!root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd)
                    {
                        yield return false;
                    }

                    // Auto-play starts only when the announcement lines were entered earlier in
                    // this run.
                    if (_isAnnouneInit)
                    {
                        root.menuCommon.oneLineInfoAutoPlay(null);
                    }

                    // Clicks are allowed from here on, even while the fade-in below is still
                    // running.
                    _isCenter = true;

                    if (FadeManager.isFadeActive)
                    {
                        bool end = false;
                        System.Action act = () =>
                        {
                            end = true;
                        };
                        // Fades in from white over 1.0 and waits until the callback sets end.
                        FadeManager.whiteFadeIn(act, 1.0f);

                        while (!end){ yield return false; }

                        // This one-shot flag is cleared and a notice window opens. The state
                        // becomes kWindow, so update waits for that window. yield break skips the
                        // final steps, leaving _isAnnouneInit and the kBreak state unchanged.
                        if (EventRapData.bingoIsAllEnd)
                        {
                            EventRapData.bingoIsAllEnd = false;
                            main._window.init(EventBingoWindow.openType.kNoticeSetting);
                            _state = eState.kWindow;
                            yield break;
                        }
                    }

                    // Later runs of RatorInit will fill the announcement lines. kBreak makes the
                    // next update call ToggleTouch(false) and go idle.
                    _isAnnouneInit = true;
                    _state = eState.kBreak;
                }

                /// <summary>
                /// update calls this only when a window closed with enter and the server did not
                /// abort, after it has already set kBreak. The action that opened the window is
                /// taken and cleared. With no stored action the state simply stays kBreak.
                /// </summary>
                protected override void WindowClosedAction()
                {
                    if (_callActionClass == null)
                    {
                        _state = eState.kBreak;
                        return;
                    }
                    var type = _callActionClass;
                    _callActionClass = null;

                    switch (type.type)
                    {
                        case _kClassTypeView:
                            {
                                var click_ = (EventBingoMain.EventBingoMainActionClass)type;
                                // cardData is indexed directly here, so a card has to exist at the
                                // centered place or the lookup throws.
                                main._bingoPanel.bingoCardData = main._server.val.get.cardData[_wrap.getScrollPos()];
                                switch (click_.category)
                                {
                                    // Step-up confirmed: with enough discs the step-up display and
                                    // panel setup are refreshed. With too few, control moves to
                                    // the disc purchase step using the flag saved when the click
                                    // happened.
                                    case 0:
                                        if (!_isDiscShortage)
                                        {
                                            SetStepUpAnimation();
                                            main._bingoPanel.setupActive(GetActivePanelObject(_wrap.getCenterObject()), false, null);
                                        }
                                        else
                                            SetMoveOverData(overStep.kBuyDisc);
                                        break;
                                    case 1:
                                        break;
                                    // After a difficulty change the centered page is rebuilt and
                                    // its buttons refreshed.
                                    case 2:
                                        var idx = _wrap.getScrollPos();
                                        WrapScrollViewCreate(_wrap.getScrollPos(), _wrap.getCenterObject());
                                        BulkReset(idx);
                                        break;
                                }
                            }
                            break;
                        case _kClassTypeButton:
                            {
                                var click_ = (EventBingoSCButtonActionClass)type;
                                switch (click_.index)
                                {
                                    // After a reset the centered page is rebuilt, its animation
                                    // cleared, the buttons refreshed and the condition panel
                                    // closed.
                                    case 1:
                                        {
                                            var idx = _wrap.getScrollPos();
                                            var obj = _wrap.getCenterObject();
                                            WrapScrollViewCreate(idx, obj);
                                            main._bingoPanel.panelAnimation(GetActivePanelObject(obj), -1);
                                            BulkReset(idx);
                                            main._bingoPanel.displayConditionPanel(-1);
                                            break;
                                        }
                                    case 2:
                                        break;
                                    case 3:
                                        break;
                                    case 4:
                                        // SetMoveOverData replaces the kBreak set by update with
                                        // kNone.
                                        SetMoveOverData(overStep.kTeam);
                                        break;
                                }
                            }
                            break;
                    }
                }

                /// <summary>
                /// Handles clicks on panel parts. Clicks are ignored while a page is still
                /// centering or when root.ToggleTouch() returns false. Category 0 asks to step up
                /// and compares the total discs with the next step's cost. Example: 30 discs
                /// against a cost of 50 opens the shortage window. Category 1 shows a condition
                /// panel without a window. Category 2 opens difficulty selection.
                /// </summary>
                protected override void ClickAction(EventBingoSC.EventBingoSCActionClass act_)
                {
                    if (!_isCenter)
                    {
                        return;
                    }
                    if (!root.ToggleTouch())
                    {
                        return;
                    }

                    var click = (EventBingoMain.EventBingoMainActionClass)act_;
                    switch (click.category)
                    {
                        case 0:
                            main._bingoPanel.bingoCardData = GetBingoPanelData(_wrap.getScrollPos());
                            // Kept so WindowClosedAction can choose between setting up the step
                            // and moving to the disc purchase.
                            _isDiscShortage = (DataManager.userStatus.disc_total() < main._bingoPanel.stepUpNext.val);
                            main._window.init(!_isDiscShortage ? EventBingoWindow.openType.kStepUp : EventBingoWindow.openType.kDiscShortage);
                            main._window.targetVenus = _wrap.getScrollPos();
                            main._window.stepupCost = main._bingoPanel.stepUpNext.val;
                            main._window.nextStep = main._bingoPanel.stepUpNext.key;
                            _state = eState.kWindow;
                            // Stored so WindowClosedAction knows which click opened the window;
                            // category 1 opens none and stores nothing.
                            _callActionClass = act_;

                            break;
                        case 1:
                            ResidentCueManager.clickPlay();
                            main._bingoPanel.displayConditionPanel(act_.index);
                            _state = eState.kBreak;
                            main._bingoPanel.panelAnimation(GetActivePanelObject(_wrap.getCenterObject()), act_.index);
                            break;
                        case 2:
                            main._window.init(EventBingoWindow.openType.kSelectDiffculty);
                            main._window.targetVenus = _wrap.getScrollPos();
                            _state = eState.kWindow;
                            _callActionClass = act_;
                            break;
                    }
                }

                /// <summary>
                /// Button indexes: 0 rules, 1 reset, 2 shop, 3 next, 4 move, 5 reward. The same
                /// gating as the view clicks applies. After the switch every button click is stored
                /// in _callActionClass, including those that start a coroutine instead of opening a
                /// window.
                /// </summary>
                protected override void ClickAction(EventBingoSC.EventBingoSCButtonActionClass act_)
                {
                    if (!_isCenter)
                    {
                        return;
                    }
                    if (!root.ToggleTouch())
                    {
                        return;
                    }

                    switch (act_.index)
                    {
                        case 0:
                            {
                                main._window.init(EventBingoWindow.openType.kRules);
                                _state = eState.kWindow;
                                break;
                            }
                        case 1:
                            // Opens the no-charge reset window when the panel reports a free
                            // reset, and the paid reset window otherwise.
                            main._window.init(!main._bingoPanel.isNoChargeReset() ? EventBingoWindow.openType.kResetCharge : EventBingoWindow.openType.kResetNoChage);
                            main._window.targetVenus = _wrap.getScrollPos();
                            _state = eState.kWindow;
                            break;
                        case 2:
                            ResidentCueManager.clickPlay();
                            SetRator(RatorMoveShop());
                            break;
                        case 3:
                            ResidentCueManager.clickPlay();
                            SetRator(RatorMoveNext());
                            // Going to the select screen through Next clears the total-score
                            // condition flag and the music selection.
                            main._isConditionsTypeTotalScore = false;
                            main._bingoPanel.selectMusicData.init();
                            break;
                        // The state is set to kWindow first, and a branch that starts a coroutine
                        // replaces it with kRator. With no selection a moving alert opens. With a
                        // selection that is not yet decided, the select screen opens and the
                        // total-score flag is set when taskType is 9. With a decided selection the
                        // song is stored, then move support starts or a confirmation is asked for.
                        case 4:
                            {
                                var data = main._bingoPanel.selectMusicData;
                                _state = eState.kWindow;
                                if (data.isDataSet)
                                {
                                    if (data.isDecision)
                                    {
                                        root._eventMusicInfo.set(data.data.song_id, data.detail.difficulty);

                                        if (data.isConfirm)
                                        {
                                            string title = null;
                                            // taskType 7 checks member counts; any other type
                                            // checks rarity.
                                            if (data.taskType == 7)
                                            {
                                                title = "memberCount";
                                            }
                                            else
                                            {
                                                title = "rarity";
                                            }

                                            // Reads the chosen field by reflection from each
                                            // unit's condition data. If any unit matches
                                            // taskValue, move support starts directly; if none
                                            // match, a confirmation window shows the theme text.
                                            // The unboxing cast needs the field to be declared as
                                            // byte.
                                            var type = typeof(EventBingoPanelManager.EventBingoUnitConditions);
                                            var check = false;
                                            for (int idx = 0; idx < main._bingoPanel.unitData.Length; ++idx)
                                            {
                                                if (data.taskValue == (byte)type.GetField(title).GetValue(main._bingoPanel.unitData[idx]))
                                                {
                                                    check = true;
                                                    break;
                                                }
                                            }
                                            if (!check)
                                            {
                                                main._window.init(EventBingoWindow.openType.kMovingConfirm);
                                                main._window.themeString = main._bingoPanel.getThemeText(data.taskType);
                                            }
                                            else
                                            {
                                                // The move-support coroutine reports back through
                                                // the cancel and success callbacks registered in
                                                // RatorInit.
                                                SetRator(root._moveSupport.update());
                                            }
                                        }
                                        else
                                        {
                                            SetRator(root._moveSupport.update());
                                        }
                                    }
                                    else
                                    {
                                        ResidentCueManager.clickPlay();
                                        SetRator(RatorMoveNext());
                                        main._isConditionsTypeTotalScore = (data.taskType == 9);
                                    }
                                }
                                else
                                {
                                    main._window.init(EventBingoWindow.openType.kMovingAlert);
                                }
                            }
                            break;
                        case 5:
                            ResidentCueManager.clickPlay();
                            SetRator(RatorMoveReward());
                            break;
                    }
                    _callActionClass = act_;
                }

                /// <summary>
                /// Stores a view action with the given category in slot index_; its click reaches
                /// the view ClickAction overload.
                /// </summary>
                private void SetViewAction(int index_, int type_)
                {
                    var act = new EventBingoMainActionClass(this);
                    act.type = _kClassTypeView;
                    act.category = type_;
                    _viewActionList[index_] = act;
                }


                /// <summary>
                /// Stores a button action for the child name_ of parent_. Setting obj also caches
                /// its color widget, which activate uses.
                /// </summary>
                private void SetButtonAction(int index_, GameObject parent_, string name_)
                {
                    var act = new EventBingoSCButtonActionClass(this);
                    act.obj = parent_.getChild(name_);
                    act.index = index_;
                    _buttonList[index_] = act;
                }

                /// <summary>
                /// category picks the branch: 0 step-up, 1 condition panel, 2 difficulty.
                /// </summary>
                private class EventBingoMainActionClass : EventBingoSCActionClass 
                {
                    public EventBingoMainActionClass(EventBingoSC main_) : base(main_) { }

                    public int category { get; set; }
                }

                private struct BingoStruct
                {
                    public int index;
                    public string name;
                    public bool data;
                }
            }

            /// <summary>
            /// Base state machine shared by bingo sub-screens. Subclasses fill in RatorInit,
            /// ClickAction, WindowClosedAction and TerminateAddProcess.
            /// </summary>
            private class EventBingoSC : IEventBingo
            {
                /// <summary>
                /// Values stored in each action's type, which WindowClosedAction uses to decide how
                /// to cast it.
                /// </summary>
                protected const int _kClassTypeView = 0;
                protected const int _kClassTypeButton = 1;
                protected const int _kScrollNum = 3;

                /// <summary>
                /// kNone is idle; kRator steps _rator each frame; kWindow polls the window; kBreak
                /// calls ToggleTouch(false) once and goes idle.
                /// </summary>
                protected enum eState
                {
                    kNone,
                    kRator,
                    kWindow,
                    kBreak,
                }

                protected class EventBingoScActionBase
                {
                    public EventBingoScActionBase(int type_)
                    {
                        type = type_;
                    }

                    public int type { get; set; }
                }

                /// <summary>
                /// Always tagged as a view action; click forwards it to the owner's view
                /// ClickAction overload.
                /// </summary>
                protected class EventBingoSCActionClass : EventBingoScActionBase
                {
                    EventBingoSC _main;
                    public EventBingoSCActionClass(EventBingoSC main_) : base(_kClassTypeView)
                    {
                        _main = main_;
                    }

                    public int index { get; set; }
                    
                    public void click()
                    {
                        _main.ClickAction(this);
                    }
                }

                /// <summary>
                /// Always tagged as a button action and starts active; click is ignored while it is
                /// inactive.
                /// </summary>
                protected class EventBingoSCButtonActionClass : EventBingoScActionBase
                {
                    EventBingoSC _main;
                    WidgetColorContainerMaster _widget;
                    GameObject _obj;
                    public EventBingoSCButtonActionClass(EventBingoSC main_) : base(_kClassTypeButton)
                    {
                        _main = main_;
                        isActive = true;
                    }
                    public int index { get; set; }
                    public bool isActive { get; private set; }
                    public int val { get; set; }
                    public GameObject obj
                    {
                        get
                        {
                            return _obj;
                        }
                        set
                        {
                            _obj = value;
                            _widget = _obj.GetComponent<WidgetColorContainerMaster>();
                        }
                    }

                    public void click()
                    {
                        if (isActive)
                            _main.ClickAction(this);
                    }

                    /// <summary>
                    /// Active buttons use color index 0 and inactive ones index 1. Without a widget
                    /// only the flag changes.
                    /// </summary>
                    public void activate(bool val_)
                    {
                        if (_widget != null)
                            _widget.ApplyColorIndex = val_ ? 0 : 1;
                        isActive = val_;
                    }
                }

                protected List<Menu.MenuGameObject> _mgoList;
                protected EventBingoSCButtonActionClass[] _buttonList;
                protected EventBingoSCActionClass[] _viewActionList;
                protected IEnumerator<bool> _rator;
                protected eState _state;
                /// <summary>
                /// The action that opened the current window. WindowClosedAction takes it and
                /// clears it.
                /// </summary>
                protected EventBingoScActionBase _callActionClass;
                /// <summary>
                /// Gate for both ClickAction overloads, cleared during scroll centering.
                /// </summary>
                protected bool _isCenter;
                protected EventBingoWindow.openType _windowCallType;
                protected EventBingoSCActionClass _callAction;
                protected EventBingoWindow.openType _downloadType;

                public EventBingo main { get; set; }

                public virtual void awake()
                {
                    _mgoList = new List<Menu.MenuGameObject>();
                }

                public virtual void init()
                {
                    SetRator(RatorInit());
                }

                /// <summary>
                /// Called every frame. In kRator it advances the coroutine, and when the coroutine
                /// ends it is disposed and cleared while _state is left as it is.
                /// </summary>
                public virtual void update()
                {
                    switch (_state)
                    {
                        case eState.kRator:
                            if (!_rator.MoveNext())
                            {
                                _rator.Dispose();
                                _rator = null;
                            }
                            break;
                        // open() returning true means the window is done. If the server aborted,
                        // the screen fades out to the title. Otherwise kBreak is set before
                        // WindowClosedAction runs, so that action can override it.
                        case eState.kWindow:
                            if (main._window.open())
                            {
                                if (!main._server.isAbort)
                                {
                                    _state = eState.kBreak;
                                    if (main._window.isEnter)
                                    {
                                        WindowClosedAction();
                                    }
                                }
                                else
                                {
                                    _state = eState.kNone;
                                    FadeManager.whiteFadeOut(root.MoveTitle);
                                }
                            }
                            break;
                        case eState.kBreak:
                            root.ToggleTouch(false);
                            _state = eState.kNone;
                            break;
                    }
                }
                public virtual void backAction()
                {

                }

                /// <summary>
                /// Fades the lists out, waits for every animation, runs the subclass hook, then
                /// marks the move to live and goes idle.
                /// </summary>
                public virtual IEnumerator<bool> terminate()
                {
                    MgoListPlayAnimation("Out");
                    yield return false;
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }
                    TerminateAddProcess();
                    main._isMoveLive = true;
                    _state = eState.kNone;
                }
                public virtual void destroy()
                {

                }

                /// <summary>
                /// The outer Event screen reached through the bingo owner.
                /// </summary>
                protected Event root { get { return main.main; } }

                /// <summary>
                /// Replaces the current coroutine, which update starts stepping on the next frame.
                /// </summary>
                protected void SetRator(IEnumerator<bool> rator_)
                {
                    _rator = rator_;
                    _state = eState.kRator;
                }

                protected void MgoListPlayAnimation(string key_)
                {
                    for (int idx = 0; idx < _mgoList.Count; ++idx)
                    {
                        root.PlayAnimation(_mgoList[idx], key_);
                    }
                }

                protected void MgoListAvtive(bool active_)
                {
                    for (int idx = 0; idx < _mgoList.Count; ++idx)
                    {
                        _mgoList[idx].gameObj.SetActive(active_);
                    }
                }

                /// <summary>
                /// Collects the click handlers of the first length_ view actions, so those slots
                /// must already be filled.
                /// </summary>
                protected EventDelegate.Callback[] FuncToEventDelegateCallBack(int length_)
                {
                    var ret = new EventDelegate.Callback[length_];
                    for (int idx = 0; idx < ret.Length; ++idx)
                    {
                        ret[idx] = _viewActionList[idx].click;
                    }
                    return ret;
                }

                /// <summary>
                /// Hands the step to the outer screen's move-over handling and goes idle.
                /// </summary>
                protected void SetMoveOverData(overStep state_)
                {
                    root.SetMoveOver(state_);                   
                    root.MoveOver();
                    _state = eState.kNone;
                }

                virtual protected IEnumerator<bool> RatorInit()
                {
                    yield break;
                }

                virtual protected void ClickAction(EventBingoSCActionClass act_)
                {

                }
                virtual protected void ClickAction(EventBingoSCButtonActionClass act_)
                {

                }

                /// <summary>
                /// Move support was cancelled, so the next update releases the touch lock.
                /// </summary>
                virtual protected void MoveSupportCancel()
                {
                    _state = eState.kBreak;
                }
                /// <summary>
                /// Passes the current card and the user's bingo data to the in-game side through
                /// InGameRapData before starting the supported move.
                /// </summary>
                virtual protected void MoveSupportSuccess()
                {
                    if (root._moveSupport.isPlaySe)
                    {
                        ResidentCueManager.clickPlay();
                    }
                    InGameRapData.bingoData = main._bingoPanel.bingoCardData;
                    InGameRapData.bingoMacaron = main._server.data.u_event_bingo;
                    root.SetSupportMove();
                    _state = eState.kNone;
                }
                virtual protected void WindowClosedAction()
                {

                }
                virtual protected void TerminateAddProcess()
                {

                }

                /// <summary>
                /// Puts the machine in kBreak so the next update releases the touch lock and goes
                /// idle.
                /// </summary>
                protected void LpWindowClose()
                {
                    _state = eState.kBreak;
                }
            }
        }
    }

}
