/*
 * Builds and drives the right-hand card lists of the member submenu. The base class
 * MemberScrollViewListSC filters the owned-card dictionary by character flags, sorts the result
 * through SortManager into fixSortData, and fills each scroll cell with icon marks and touch
 * handlers. Two subclasses add selection rules: the Graduate list collects cards into graduateList
 * with coin and badge totals, and the Lesson list first picks one card and then up to 12 target
 * cards. Each scroll cell gets one action object, keyed by GameObject instance ID in
 * main._viewActionList and overwritten on every refill. awake must run before init, and every
 * selection change re-runs RegenerateSelect to redraw numbers, masks, costs and buttons.
 */
using PrideRia;
using Scenes.Common;
using Common.Data.Client;
using Common.Data.Server.Common;
using SerializeStructServer = Common.Data.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0108
namespace Scenes.Menu.SubMenu.Member
{
    public partial class Member : SubMenuCommon
    {

        private partial class MemberScrollViewList
        {
            private partial class MemberScrollViewListGraduate : MemberScrollViewListSC, IMemberScrollViewList
            {
                /// <summary>
                /// Recomputes everything derived from graduateList after it changes. It first
                /// redraws selection numbers and masks with a limit of 24 and badges on, then asks
                /// DataManager.memberSell for the coin total, then rebuilds the badge total from
                /// zero so repeated calls don't accumulate. Example: two selected non-material
                /// cards of rarity 5 and 7, with sr_num 1 and le_num 3, give totalBadge 1 + 3 = 4.
                /// </summary>
                private void RegenerateSelect()
                {
                    SetSelectNumberReset(_use.value.graduateList, 24, true);
                    _use.value.totalCoin = DataManager.memberSell(_use.value.graduateList);
                    _use.value.totalBadge = 0;
                    // GetCardNoBadge also returns 0 without a badge master, so this guard only
                    // skips a loop that would add zeros.
                    if(_badgeMaster != null)
                    {
                        for (int i = 0, iMax = _use.value.graduateList.Count; i < iMax; i++)
                        {
                            _use.value.totalBadge += GetCardNoBadge(_use.value.graduateList[i]);
                        }
                    }
                    // Writes both totals into the right panel; totalBadge is a sum of ushort
                    // counts, so it is never negative when cast to uint.
                    Util.setUILabelTextFromString(_mgoRightPanel.gameObj, "Ctrl_Info02/LabelS_CostCoinValue", Util.padUint2Str(_use.value.totalCoin, 1));
                    Util.setUILabelTextFromString(_mgoRightPanel.gameObj, "Ctrl_Info01/Label_BadgeValue", Util.padUint2Str((uint)_use.value.totalBadge, 1));
                    ButtonSwtichActive();
                }

                /// <summary>
                /// Entries 0 and 1 of _buttonActionList are enabled only while at least one card is
                /// selected; an empty graduateList disables both.
                /// </summary>
                private void ButtonSwtichActive()
                {
                    bool isC = _use.value.graduateList.Count > 0;
                    _buttonActionList[0].active(isC);
                    _buttonActionList[1].active(isC);
                }

                /// <summary>
                /// The base redraws the long-pressed cell first. Then that card is taken out of the
                /// selection if it was in it, so a card returning from the detail view always comes
                /// back unselected and the totals are recomputed without it.
                /// </summary>
                public override void detailCallBack(long cno_)
                {
                    base.detailCallBack(cno_);
                    if(_use.value.graduateList.Contains(_longPressAct.cardNo))
                    {
                        _use.value.graduateList.Remove(_longPressAct.cardNo);
                    }
                    RegenerateSelect();
                }

                /// <summary>
                /// Each explicit IMemberScrollViewList member below only forwards to the same-named
                /// member inherited from MemberScrollViewListSC, so callers holding the interface
                /// read and write the shared base state.
                /// </summary>
                void IMemberScrollViewList.extCommit()
                {
                    extCommit();
                }

                void IMemberScrollViewList.toggleOrder()
                {
                    toggleOrder();
                }

                MemberScrollViewList IMemberScrollViewList.main
                {
                    get
                    {
                        return main;
                    }

                    set
                    {
                        main = value;
                    }
                }

                Dictionary<string, HaveCardListData> IMemberScrollViewList.have
                {
                    get
                    {
                        return have;
                    }

                    set
                    {
                        have = value;
                    }
                }

                int IMemberScrollViewList.sortIndex
                {
                    get
                    {
                        return sortIndex;
                    }

                    set
                    {
                        sortIndex = value;
                    }
                }

                /// <summary>
                /// The interface exposes fixSortData read-only; only extraction in the base class
                /// replaces the list.
                /// </summary>
                List<HaveCardListData> IMemberScrollViewList.fixSortData
                {
                    get
                    {
                        return fixSortData;
                    }
                }

                MenuGameObject IMemberScrollViewList.mgo
                {
                    get
                    {
                        return mgo;
                    }
                }

                MemberScrollViewList.MemberScrollViewListExtract IMemberScrollViewList.extract
                {
                    get
                    {
                        return extract;
                    }
                }

                MemberScrollViewListWindow.openType IMemberScrollViewList.openType
                {
                    get
                    {
                        return openType;
                    }
                }

                int IMemberScrollViewList.count
                {
                    get
                    {
                        return count;
                    }

                    set
                    {
                        count = value;
                    }
                }
            }

            /// <summary>
            /// Lesson picker with two steps. In the kSelect step a tap picks the card to train and
            /// moves on to the target screen. In the kTarget step taps toggle cards in a working
            /// list capped at 12, and that list is copied into getLessonTargetList only when Decide
            /// is pressed.
            /// </summary>
            private class MemberScrollViewListLesson : MemberScrollViewListSC, IMemberScrollViewList
            {
                /// <summary>
                /// Title keys passed to root.SetTitle: the first is used while step is 0, the
                /// second for any nonzero step.
                /// </summary>
                private const string _kTitleSelect = "Title_02Lesson02";
                private const string _kTitleDecide = "Title_02Lesson03";
                /// <summary>
                /// Indices into _buttonActionList; _kMSLessonButtonIndexLimit sizes the array, so
                /// adding a button means raising it.
                /// </summary>
                protected const int _kMSLessonButtonIndexClear = 0;
                protected const int _kMSLessonButtonIndexDecide = 1;
                private const int _kMSLessonButtonIndexLimit = 2;
                protected MemberLesson _use;
                private List<ushort> _existsList;
                /// <summary>
                /// Working copy of the target card numbers, created by init only in the kTarget
                /// step. Because it is a separate list, Clear can discard edits without touching
                /// getLessonTargetList until Decide.
                /// </summary>
                private List<long?> _saveSelectList;

                public MemberScrollViewListLesson()
                {
                }

                /// <summary>
                /// The setter casts to MemberLesson, so any other IMember implementation throws
                /// InvalidCastException here.
                /// </summary>
                public IMember useClass
                {
                    set { _use = (MemberLesson)value; }
                }

                /// <summary>
                /// Must run before init, which reads _buttonActionList. Ctrl_Btn02 becomes Clear
                /// with type 1 and Ctrl_Btn01 becomes Decide with type 2; these type values are the
                /// cases matched in the button ClickAction.
                /// </summary>
                public override void awake()
                {
                    Awake("Member_02LessonList");
                    _existsList = new List<ushort>();
                    _buttonActionList = new MemberScrollViewLisInnerButtonActionClass[ _kMSLessonButtonIndexLimit];
                    SetRightButtonAction( "Ctrl_Btn02", _kMSLessonButtonIndexClear, 1);
                    SetRightButtonAction( "Ctrl_Btn01", _kMSLessonButtonIndexDecide, 2);
                }

                public override void init()
                {
                    // Any nonzero step uses the decide title and shows both buttons; step 0 hides
                    // them.
                    Init(_use.value.step != 0 ? _kTitleDecide : _kTitleSelect);
                    bool isM = _use.value.step != 0 ? true : false;
                    _buttonActionList[_kMSLessonButtonIndexClear].obj.SetActive(isM);
                    _buttonActionList[_kMSLessonButtonIndexDecide].obj.SetActive(isM);
                    // Step 0 shows a cost of 0. Any other step asks DataManager.memberLesson for
                    // the chosen card and the current number of stored targets.
                    root.SetCoinInfo(_mgoRightPanel.gameObj, (uint)(_use.value.step != 0 ? DataManager.memberLesson(_use.value.getCardNo, _use.value.getLessonTargetList.Count) : 0));
                    // Only the kTarget step copies the stored targets into the working list and
                    // sets the button state. Later code that touches _saveSelectList runs in this
                    // step.
                    if(_use.value.step == (int)LessonProcess.kTarget)
                    {
                        _saveSelectList = new List<long?>(_use.value.getLessonTargetList);
                        ButtonSwtichActive();
                    }
                }

                /// <summary>
                /// After the base fills the cell, decides whether the card is "soft", meaning
                /// masked and not clickable. In the kSelect step the nested flag tests mask a card
                /// when its character is a material, when it is a mob at max level, or when it is
                /// neither mob nor material at max level with skill level 10. Example: such a card
                /// at skill 9 stays clickable.
                /// </summary>
                public override void createCallBack(GameObject obj_, int index_)
                {
                    base.createCallBack(obj_, index_);
                    HaveCardListData haveData = fixSortData[index_];
                    CardStatus cardData = DataManager.cardInfo(haveData.card_no);
                    SerializeStructServer.CharaInfoListData charaData = DataManager.charaInfoM(cardData.chara_id);

                    MemberScrollViewLisInnerActionClass viewAct = main._viewActionList[obj_.GetInstanceID()];
                    bool isSoft = true;

                    if (_use.value.step == (int)LessonProcess.kSelect)
                    {
                        if (charaData.material_chara_flag != 1)
                        {
                            if (charaData.mob_chara_flag != 1 || cardData.card_level_max != haveData.card_level)
                            {
                                if (charaData.mob_chara_flag != 0 || charaData.material_chara_flag != 0 || cardData.card_level_max != haveData.card_level || haveData.skill_level != 10)
                                {
                                    isSoft = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the target step favourites keep isSoft true. Other cards are masked
                        // only when unselected and either leader, support, or the list already
                        // holds 12.
                        if (!viewAct.isFavo)
                        {
                            isSoft = isSetSelectNumberTarget(_saveSelectList, viewAct, 12, false);
                        }
                    }

                    // The base cleared the click handler, so only cards that are neither soft nor
                    // tour-locked get type 0 and a handler back. Tour-locked cards stay masked
                    // even when otherwise eligible.
                    if (!isSoft && !viewAct.isTour)
                    {
                        viewAct.type = 0;
                        Util.attachClickEventToObject(viewAct.obj, viewAct.action);
                    }
                    else
                    {
                        // mask() and tour() act on the cell that SetIconDefault bound to
                        // root._cardInfo during base.createCallBack, so they must follow it.
                        root._cardInfo.mask();
                        if (viewAct.isTour)
                        {
                            root._cardInfo.tour();
                        }
                    }
                }

                /// <summary>
                /// From the kSelect step Back leaves to kCharaKanri and passes true; from any other
                /// step it returns to kLessonCardTarget and passes false.
                /// </summary>
                public override void backAction()
                {
                    int value = _use.value.step != (int)LessonProcess.kSelect ? (int)MemberConfig.kAction.kLessonCardTarget : (int)MemberConfig.kAction.kCharaKanri;
                    main.Destruct(value, value == (int)MemberConfig.kAction.kCharaKanri);
                }

                public override void initAnimationAfter()
                {
                    root.menuCommon.oneLineInfoPlay(_use.value.step != (int)LessonProcess.kSelect ? "MemberLessonTarget" : "MemberLessonSelect", null, null);
                }

                /// <summary>
                /// Base cleanup runs first. _existsList.Clear assumes awake already created the
                /// list; the working list may still be null if the kTarget step never ran.
                /// </summary>
                public override void destruct()
                {
                    base.destruct();
                    _use = null;
                    _existsList.Clear();
                    _existsList = null;
                    if(_saveSelectList != null)
                    {
                        _saveSelectList.Clear();
                    }
                    _saveSelectList = null;
                }

                /// <summary>
                /// A tap is ignored whenever root.ToggleTouch(true) returns false. Type 0 is only
                /// assigned in createCallBack to clickable cells.
                /// </summary>
                protected override void ClickAction(MemberScrollViewLisInnerActionClass act_)
                {
                    if (!root.ToggleTouch(true))
                    {
                        return;
                    }
                    int actionIndex = act_.type;
                    switch (actionIndex)
                    {
                        case 0: // TargetAction
                            if (_use.value.step == (int)LessonProcess.kSelect)
                            {
                                // The picked card is stored on the shared lesson data before the
                                // view is torn down, so the target screen can read it.
                                _use.value.getCardNo = act_.cardNo;
                                main.Destruct( (int)MemberConfig.kAction.kLessonCardTarget, false);
                                ResidentCueManager.clickPlay();
                            }
                            else 
                            {
                                // A tap on a selected card removes it and a tap on any other card
                                // adds it, so one list holds each card number at most once.
                                // RegenerateSelect then renumbers, re-masks and recomputes the
                                // cost.
                                main._process = ViewProcess.kBreak;
                                if (!_saveSelectList.Contains(act_.cardNo))
                                {
                                    _saveSelectList.Add(act_.cardNo);
                                }
                                else
                                {
                                    _saveSelectList.Remove(act_.cardNo);
                                }
                                RegenerateSelect();

                                ResidentCueManager.clickPlay();
                            }
                            break;
                        default:
                            break;
                    }
                }

                /// <summary>
                /// Clear empties only the working list, so the stored targets survive until Decide.
                /// Decide replaces the contents of getLessonTargetList in place, keeping the list
                /// object held by _use, and then returns to the kLessonCardTarget view.
                /// </summary>
                protected override void ClickAction(MemberScrollViewLisInnerButtonActionClass act_)
                {
                    if (!root.ToggleTouch(true))
                    {
                        return;
                    }
                    switch (act_.type)
                    {
                        case 1: // CancelAction
                            _saveSelectList.Clear();
                            RegenerateSelect();
                            ResidentCueManager.cancellPlay();
                            main._process = ViewProcess.kBreak;
                            break;
                        case 2: // DecideAction
                            _use.value.getLessonTargetList.Clear();
                            _use.value.getLessonTargetList.AddRange(_saveSelectList);
                            main.Destruct((int)MemberConfig.kAction.kLessonCardTarget, false);
                            ResidentCueManager.clickPlay();
                            break;
                        default:
                            break;
                    }
                }

                /// <summary>
                /// Same redraw as the Graduate list but with a limit of 12 and no badges. The cost
                /// follows the working count; example: choosing a third target calls memberLesson
                /// with the picked card and 3.
                /// </summary>
                private void RegenerateSelect()
                {
                    SetSelectNumberReset(_saveSelectList, 12, false);
                    root.SetCoinInfo(_mgoRightPanel.gameObj, DataManager.memberLesson(_use.value.getCardNo, _saveSelectList.Count));

                    ButtonSwtichActive();
                }

                /// <summary>
                /// Clear and Decide are enabled only while the working list is non-empty.
                /// </summary>
                private void ButtonSwtichActive()
                {
                    bool isC = _saveSelectList.Count > 0;
                    _buttonActionList[_kMSLessonButtonIndexClear].active(isC);
                    _buttonActionList[_kMSLessonButtonIndexDecide].active(isC);
                }

                /// <summary>
                /// Only the kTarget step has a working list, so only then is the long-pressed card
                /// dropped from it and the totals recomputed.
                /// </summary>
                public override void detailCallBack(long cno_)
                {
                    base.detailCallBack(cno_);
                    if (_use.value.step == (int)LessonProcess.kTarget)
                    {
                        if(_saveSelectList.Contains(_longPressAct.cardNo))
                        {
                            _saveSelectList.Remove(_longPressAct.cardNo);
                        }
                        RegenerateSelect();
                    }
                }

                void IMemberScrollViewList.extCommit()
                {
                    extCommit();
                }

                void IMemberScrollViewList.toggleOrder()
                {
                    toggleOrder();
                }

                MemberScrollViewList IMemberScrollViewList.main
                {
                    get
                    {
                        return main;
                    }

                    set
                    {
                        main = value;
                    }
                }

                Dictionary<string, HaveCardListData> IMemberScrollViewList.have
                {
                    get
                    {
                        return have;
                    }

                    set
                    {
                        have = value;
                    }
                }

                int IMemberScrollViewList.sortIndex
                {
                    get
                    {
                        return sortIndex;
                    }

                    set
                    {
                        sortIndex = value;
                    }
                }

                List<HaveCardListData> IMemberScrollViewList.fixSortData
                {
                    get
                    {
                        return fixSortData;
                    }
                }

                MenuGameObject IMemberScrollViewList.mgo
                {
                    get
                    {
                        return mgo;
                    }
                }

                MemberScrollViewList.MemberScrollViewListExtract IMemberScrollViewList.extract
                {
                    get
                    {
                        return extract;
                    }
                }

                MemberScrollViewListWindow.openType IMemberScrollViewList.openType
                {
                    get
                    {
                        return openType;
                    }
                }

                int IMemberScrollViewList.count
                {
                    get
                    {
                        return count;
                    }

                    set
                    {
                        count = value;
                    }
                }
            }

            private partial class MemberScrollViewListSC
            {
                /// <summary>
                /// Values stored in longType and matched as cases 0 and 1 in LongPressAction;
                /// createCallBack assigns the normal type to every new cell.
                /// </summary>
                protected const int _kLongPressTypeNormal = 0;
                protected const int _kLongPressTypeAlbum = 1;

                /// <summary>
                /// Filter state created in Awake and committed by extCommit. extraction applies it
                /// only for type 0.
                /// </summary>
                protected MemberScrollViewListExtract _extract;

                protected MenuGameObject _mgoRightPanel;

                protected UISprite _sortOrderSprite;

                protected UILabel _sortOrderLabel;

                /// <summary>
                /// Last filter type passed to extraction; extCommit and toggleOrder rebuild with it
                /// so the same kind of list stays on screen.
                /// </summary>
                protected int _extractionIndex;

                /// <summary>
                /// Keeps the delegates returned when the right-side buttons are wired in
                /// SetRightButtonAction.
                /// </summary>
                protected List<MenuButtonClickEventDelegate> _delegateList;

                /// <summary>
                /// Cell of the most recent long press, set at the end of LongPressAction;
                /// detailCallBack depends on it.
                /// </summary>
                protected MemberScrollViewLisInnerActionClass _longPressAct;

                /// <summary>
                /// Allocated by each subclass's awake before SetRightButtonAction fills it by
                /// index.
                /// </summary>
                protected MemberScrollViewLisInnerButtonActionClass[] _buttonActionList;

                /// <summary>
                /// Awake resets this to null, and while it is null every badge count is 0.
                /// </summary>
                protected SerializeStructServer.BadgeListData _badgeMaster;


                public MemberScrollViewListSC()
                {

                }

                public MemberScrollViewList main
                {
                    get;
                    set;
                }

                public Dictionary<string, HaveCardListData> have
                {
                    get;
                    set;
                }

                /// <summary>
                /// Sorted list that index_ in createCallBack, SetIconDefault and SetIconInfo
                /// indexes into. Each extraction replaces it.
                /// </summary>
                public List<HaveCardListData> fixSortData
                {
                    get;
                    protected set;
                }

                public int sortIndex
                {
                    get;
                    set;
                }

                public MemberScrollViewListExtract extract
                {
                    get { return _extract; }
                }

                public MenuGameObject mgo
                {
                    get { return _mgoRightPanel; }
                }

                public MemberScrollViewListWindow.openType openType
                {
                    get;
                    protected set;
                }

                /// <summary>
                /// Number of cards produced by the last extraction.
                /// </summary>
                public int count
                {
                    get;
                    set;
                }

                public virtual void awake() { }

                public virtual void init() { }

                /// <summary>
                /// Rebuilds fixSortData for filter type_. Type 0 keeps cards whose character passes
                /// ExtDataIchu, narrows them further through _extract.ext and marks the window as
                /// kExt. Type 1 keeps mob characters and type 2 keeps material characters. Other
                /// values leave query null before AddExtQuery. The LINQ query is deferred, so all
                /// filters run during the foreach.
                /// </summary>
                public virtual void extraction(int type_)
                {
                    List<HaveCardListData> tmpData = new List<HaveCardListData>();
                    IEnumerable<HaveCardListData> query = null;
                    // kSort is the default window type, and only type 0 switches it to kExt.
                    openType = MemberScrollViewListWindow.openType.kSort;
                    switch (type_)
                    {
                        case 0:
                            query =
                                from re in have.Values
                                where ExtDataIchu(DataManager.cardNoToCharaInfo(re.card_no))
                                select re;

                            _extract.ext(ref query);
                            openType = MemberScrollViewListWindow.openType.kExt;
                            break;
                        case 1:
                            query =
                                from re in have.Values
                                where ExtDataMob(DataManager.cardNoToCharaInfo(re.card_no))
                                select re;
                            break;
                        case 2:
                            query =
                                from re in have.Values
                                where ExtDataMaterial(DataManager.cardNoToCharaInfo(re.card_no))
                                select re;
                            break;
                        default:
                            break;
                    }
                    // Subclasses can wrap the query here before it is enumerated, because nothing
                    // has been evaluated yet.
                    AddExtQuery(ref query);
                    foreach (HaveCardListData re in query)
                    {
                        tmpData.Add(re);
                    }
                    // Sorts by this list's own sort slot, using its sort key and order byte.
                    fixSortData = SortManager.instance.Sort(tmpData, sortData.sort, sortData.order, 5011);
                    count = fixSortData.Count;
                    tmpData.Clear();
                    tmpData = null;
                    main.LinkPanelActive(type_);
                    // The sort button's sprite is named from the order byte, and the label text is
                    // looked up in the sort window's string table by sort key.
                    _sortOrderSprite.spriteName = "Member_BtnSort_" + Util.padByte2Str(sortData.order, 1);
                    _sortOrderLabel.text =  main._sortWindow.sortString[sortData.sort];
                    // Stored last so that extCommit and toggleOrder repeat the same filter.
                    _extractionIndex = type_;
                }

                /// <summary>
                /// Fills one scroll cell from fixSortData[index_]. Cells are reused, so the action
                /// object keyed by the cell's instance ID is created once, together with its single
                /// long-press hookup. Later calls overwrite its position, card number and status
                /// flags. The click handler is cleared at the end, so each subclass decides
                /// clickability itself.
                /// </summary>
                public virtual void createCallBack(GameObject obj_, int index_)
                {
                    GameObject pLinkObj = Util.getChild(obj_, _kMSLinkObjectName);
                    GameObject pBase = Util.getChild(pLinkObj, "CardIcon_Base");
                    GameObject pInfo = Util.getChild(pLinkObj, "CardIcon_Info");
                    HaveCardListData haveData = fixSortData[index_];
                    main.SetBaseFrameTexture(pBase, haveData.card_no);
                    SetIconDefault(pInfo, pBase, index_);
                    MemberScrollViewLisInnerActionClass viewAct = null;
                    int objId = obj_.GetInstanceID();
                    if (!main._viewActionList.ContainsKey(objId))
                    {
                        viewAct = new MemberScrollViewLisInnerActionClass(this);
                        main._viewActionList.Add(objId, viewAct);
                        viewAct.longType = _kLongPressTypeNormal;
                        Util.attachLongPressEventToObject(pLinkObj, viewAct.longPress);
                    }
                    else
                    {
                        viewAct = main._viewActionList[objId];
                    }

                    viewAct.obj = pLinkObj;
                    viewAct.pbase = pBase;
                    viewAct.pinfo = pInfo;
                    viewAct.index = index_;
                    viewAct.cardNo = haveData.card_no;
                    // Status flags come from root's tour-lock and leader lists, the favourite flag
                    // (1 means favourite) and the user's support card number. isMask later reads
                    // them.
                    viewAct.isTour = root._tourLockList.Contains(viewAct.cardNo);
                    viewAct.isFavo = haveData.favorite_flag == 1;
                    viewAct.isLeader = root._unitCardNoLeaderList.Contains(viewAct.cardNo);
                    viewAct.isSupport = (long?)haveData.card_no == DataManager.userStatus.support_card_no;
                    SetIconInfo(index_);
                    IconTextureRead(pBase, haveData.card_id);
                    Util.attachClickEventToObject(pLinkObj, null);
                }

                /// <summary>
                /// Clear() empties the shared dictionary and list objects themselves, not just this
                /// reference. The panel is hidden before its reference is dropped, so this requires
                /// Awake to have set _mgoRightPanel.
                /// </summary>
                public virtual void destruct()
                {
                    main = null;
                    if(have != null)
                    {
                        have.Clear();
                    }
                    have = null;
                    if(fixSortData != null)
                    {
                        fixSortData.Clear();
                    }
                    _mgoRightPanel.gameObj.SetActive(false);
                    fixSortData = null;
                    _extract = null;
                    _mgoRightPanel = null;
                    _longPressAct = null;
                    _buttonActionList = null;
                    _badgeMaster = null;
                }

                /// <summary>
                /// Default Back leaves with action 0 and true; the Lesson list overrides it.
                /// </summary>
                public virtual void backAction()
                {
                    main.Destruct(0, true);
                }

                public virtual void initAnimationAfter()
                {

                }

                /// <summary>
                /// Copies the sort window's confirmed setting into this list's slot, commits the
                /// filter, then rebuilds with the current filter type.
                /// </summary>
                public void extCommit()
                {
                    sortData = main._sortWindow.fixSort;
                    _extract.commit();
                    extraction(_extractionIndex);
                }

                /// <summary>
                /// Reads the sort entry, flips order so that 0 becomes 1 and any nonzero value
                /// becomes 0, writes it back through sortData into root._sortList, and then
                /// rebuilds the list.
                /// </summary>
                public void toggleOrder()
                {
                    SortStruct sData = sortData;
                    sData.order = sortData.order != 0 ? (byte)0 : (byte)1;
                    sortData = sData;
                    extraction(_extractionIndex);
                }

                /// <summary>
                /// Rebuilds the long-pressed cell. createCallBack receives the cell root, which is
                /// the parent of the link object stored in obj, at its stored index. Requires a
                /// prior long press.
                /// </summary>
                public virtual void detailCallBack(long cno_)
                {
                    createCallBack(_longPressAct.obj.transform.parent.gameObject, _longPressAct.index);
                }

                public virtual void afterActive() { }

                public virtual IEnumerator<bool> tutorial() { yield break; }

                public virtual void reDraw() { }

                protected Member root
                {
                    get { return main._main; }
                }

                /// <summary>
                /// Each list owns one slot of root._sortList chosen by sortIndex, so different
                /// lists keep separate sort settings.
                /// </summary>
                protected SortStruct sortData
                {
                    get { return root._sortList[sortIndex]; }
                    set { root._sortList[sortIndex] = value; }
                }

                /// <summary>
                /// Creates the filter and delegate list, then finds the right panel under
                /// AnchorRightTop using root's animation keys. The filter and sort-toggle buttons
                /// are wired to the shared main._actionClassList actions, and their delegates are
                /// recorded in main._actionMenuButtonClickList. The sort-toggle path is reused to
                /// fetch the sprite that extraction renames.
                /// </summary>
                protected void Awake(string key_)
                {
                    _extract = new MemberScrollViewListExtract();
                    _delegateList = new List<MenuButtonClickEventDelegate>();
                    string[] t_goAnmKeyArr = root.GetAnimationKey();
                    _mgoRightPanel = Util.getMenuGameObject(Util.getChild(root._mainObject, "AnchorRightTop/" + key_), t_goAnmKeyArr);
                    {
                        Action<int, string> initist = new Action<int, string>(
                            (int index_, string path_) =>
                            {
                                main._actionMenuButtonClickList.Add(
                                    Util.attachClickEventToObject(Util.getChild(_mgoRightPanel.gameObj, path_), main._actionClassList[index_].action)
                                );
                            }
                        );
                        initist((int)MemberConfig.kButtonActionClass.extraction, "Ctrl_Btn04");
                        {
                            string path = "Ctrl_PanelSort/Ctrl_BtnSort/Btn_Sort_0";
                            initist((int)MemberConfig.kButtonActionClass.sortToggle, path);
                            _sortOrderSprite = Util.getChildComp<UISprite>(_mgoRightPanel.gameObj, path);
                            _sortOrderLabel = Util.getChildComp<UILabel>(_mgoRightPanel.gameObj, "Ctrl_PanelSort/SortPanel/LabelS_Sort");
                        }
                        initist = null;
                    }
                    _badgeMaster = null;
                }

                /// <summary>
                /// Sets the title, builds the list with filter ext_ (0 by default), then shows the
                /// filter tabs at the material level.
                /// </summary>
                protected void Init(string title_, int ext_ = 0)
                {
                    root.SetTitle(title_);
                    extraction(ext_);
                    SetExtTablDisplay((int)ListMemberProcess.kMaterial);
                }

                /// <summary>
                /// Binds root._cardInfo to this cell and draws the marks every cell shows. Later
                /// _cardInfo calls in SetIconInfo and the subclasses draw on whichever cell was
                /// bound last, so this binding must come first.
                /// </summary>
                protected void SetIconDefault(GameObject pinfo_, GameObject pbase_, int index_)
                {
                    HaveCardListData haveData = fixSortData[index_];
                    CardStatus cardData = DataManager.cardInfo(haveData.card_no);

                    root._cardInfo.set(pinfo_, pbase_, false);
                    root._cardInfo.rankMark(cardData.rarity);
                    root._cardInfo.intimacy(cardData.card_type, cardData.card_id, haveData.intimacy);
                    root._cardInfo.maxChange(cardData.card_type, haveData.max_awake_flag);
                    root._cardInfo.unitSet(haveData.card_no);
                    root._cardInfo.favo(haveData.favorite_flag);
                    root._cardInfo.newGet(DataManager.newCradNo(haveData.card_no));
                    root._cardInfo.support(DataManager.userStatus.support_card_no == haveData.card_no);
                    root._cardInfo.uniqueSd(cardData.rarity, cardData.card_id);
                }

                /// <summary>
                /// Shows the one extra value that matches the active sort key. The three level
                /// sorts share the level display, and any sort key not listed shows nothing.
                /// </summary>
                protected virtual void SetIconInfo(int index_)
                {
                    HaveCardListData haveData = fixSortData[index_];
                    CardStatus cardData = DataManager.cardInfo(haveData.card_no);
                    SerializeStructServer.CharaInfoListData charaData = DataManager.charaInfoM(cardData.chara_id);

                    switch (sortData.sort)
                    {
                        case (int)LessonSortType.kLevelDown:
                        case (int)LessonSortType.kGraduateMaxLevelUp:
                        case (int)LessonSortType.kGraduateMaxLevelDown:
                            // Level
                            {
                                root._cardInfo.level(haveData.card_level);
                            }
                            break;
                        case (int)LessonSortType.kRarity: // Rarity
                            {
                                root._cardInfo.rarity(cardData.card_type, cardData.rarity);
                            }
                            break;
                        case (int)LessonSortType.kType: // Type
                            {
                                root._cardInfo.type(cardData.card_type);
                            }
                            break;
                        case (int)LessonSortType.kPlan: // Wild
                            {
                                root._cardInfo.wild(cardData.wild());
                            }
                            break;
                        case (int)LessonSortType.kPopular: // Pop
                            {
                                root._cardInfo.pop(cardData.pop());
                            }
                            break;
                        case (int)LessonSortType.kAllRound: // Cool
                            {
                                root._cardInfo.cool(cardData.cool());
                            }
                            break;
                        case (int)LessonSortType.kPhysical: // HP
                            {
                                root._cardInfo.hp(cardData.hp());
                            }
                            break;
                        case (int)LessonSortType.kSkill: // Skill
                            {
                                root._cardInfo.skill(haveData.skill_level, cardData.skill_id);
                            }
                            break;
                        case (int)LessonSortType.kIntimacy: // Intimacy
                            {
                                root._cardInfo.intimacyValue(haveData.intimacy);
                            }
                            break;
                        case (int)LessonSortType.kSchoolYear: // Group
                            {
                                root._cardInfo.group(charaData.group_id);
                            }
                            break;
                        default:
                            break;
                    }
                }

                /// <summary>
                /// Shows the default icon, then removes any queued load entry equal to a new one
                /// for this texture and card. A nonzero card ID with no finished texture is queued
                /// and the loading light is turned on; a cached texture is assigned at once. Card
                /// ID 0 keeps the default icon with the light off.
                /// </summary>
                protected void IconTextureRead(GameObject cbase_, ushort cardId_)
                {
                    UITexture cIconTex = Util.getChildComp<UITexture>(cbase_, "Img_Chr");
                    cIconTex.mainTexture = main._texDefaultIcon;
                    MemberScrollViewListIconData md = new MemberScrollViewListIconData();
                    md.tex = cIconTex;
                    md.cardId = cardId_;
                    if (main._texListIconData.Contains(md))
                    {
                        main._texListIconData.Remove(md);
                    }
                    bool isOn = false;
                    if (cardId_ != 0)
                    {
                        if (!main._texFinList.ContainsKey(cardId_))
                        {
                            main._texListIconData.Add(md);
                            isOn = true;
                        }
                        else
                        {
                            cIconTex.mainTexture = main._texFinList[cardId_];
                        }
                    }
                    GameObject idObject = cIconTex.gameObject.transform.parent.gameObject;
                    // The loading light is found under the icon's parent, beside the icon texture.
                    Util.getChild(idObject, LoadingCtlManager.kConnectingLightName).SetActive(isOn);
                }

                protected virtual void ClickAction(MemberScrollViewLisInnerActionClass act_) { }

                protected virtual void ClickAction(MemberScrollViewLisInnerButtonActionClass act_) { }

                /// <summary>
                /// State for one reused scroll cell. It routes taps and long presses back to the
                /// owning list's ClickAction and LongPressAction.
                /// </summary>
                public class MemberScrollViewLisInnerActionClass
                {
                    private MemberScrollViewListSC _main;

                    public MemberScrollViewLisInnerActionClass(MemberScrollViewListSC main_)
                    {
                        _main = main_;
                    }

                    public long? cardNo
                    {
                        get;
                        set;
                    }

                    public int type
                    {
                        get;
                        set;
                    }

                    public GameObject obj
                    {
                        get;
                        set;
                    }

                    public int index
                    {
                        get;
                        set;
                    }

                    public int longType
                    {
                        get;
                        set;
                    }

                    public ushort cardId
                    {
                        get;
                        set;
                    }

                    public GameObject pbase
                    {
                        get;
                        set;
                    }

                    public GameObject pinfo
                    {
                        get;
                        set;
                    }

                    public bool isTour
                    {
                        get;
                        set;
                    }

                    public bool isFavo
                    {
                        get;
                        set;
                    }

                    public bool isLeader
                    {
                        get;
                        set;
                    }

                    public bool isSupport
                    {
                        get;
                        set;
                    }

                    /// <summary>
                    /// True for tour-locked, leader, favourite or support cards;
                    /// SetSelectNumberReset skips such cells. Comparing isSupport with true gives
                    /// the same result as isSupport alone.
                    /// </summary>
                    public bool isMask
                    {
                        get
                        {
                            bool isT = true;
                            return (isTour || isLeader || isFavo || isSupport == isT)? isT : false;
                        }
                    }

                    public void action()
                    {
                        _main.ClickAction(this);
                    }

                    public void longPress()
                    {
                        _main.LongPressAction(this);
                    }

                    ~MemberScrollViewLisInnerActionClass()
                    {
                    }
                }

                protected partial class MemberScrollViewLisInnerButtonActionClass
                {
                    private MemberScrollViewListSC _main;

                    private WidgetColorContainerMaster _widget;

                    private GameObject _obj;

                    private bool _isActive;

                    public MemberScrollViewLisInnerButtonActionClass(MemberScrollViewListSC main_)
                    {
                        _main = main_;
                        _isActive = true;
                    }

                    public int type
                    {
                        get;
                        set;
                    }

                    public GameObject obj
                    {
                        get { return _obj; }
                        // Setting obj also caches its WidgetColorContainerMaster component, so obj
                        // must be set before anything reads _widget.
                        set { _obj = value; _widget = _obj.GetComponent<WidgetColorContainerMaster>(); }
                    }
                }

                /// <summary>
                /// Returns 0 without a badge master, for material characters, or for any rarity
                /// other than 5 to 8. Rarities 5, 6, 7 and 8 each read one count from the badge
                /// master; example: rarity 6 returns ur_num.
                /// </summary>
                protected ushort GetCardNoBadge(long? cno_)
                {
                    ushort badgeNum = 0;
                    // NULL Check
                    if (_badgeMaster != null)
                    {
                        SerializeStructServer.CharaInfoListData charaInfo = DataManager.cardNoToCharaInfo(cno_);
                        // Material Check
                        if (charaInfo.material_chara_flag == 0)
                        {
                            uint rarity = DataManager.cardInfo(cno_).rarity;
                            switch (rarity)
                            {
                                case 5:
                                    badgeNum = _badgeMaster.sr_num;
                                    break;
                                case 6:
                                    badgeNum = _badgeMaster.ur_num;
                                    break;
                                case 7:
                                    badgeNum = _badgeMaster.le_num;
                                    break;
                                case 8:
                                    badgeNum = _badgeMaster.gr_num;
                                    break;
                            }
                        }
                    }
                    return badgeNum;
                }

                /// <summary>
                /// Empty by default; see extraction.
                /// </summary>
                protected virtual void AddExtQuery(ref IEnumerable<HaveCardListData> query_)
                {

                }

                /// <summary>
                /// Turns on the material tab panel when level_ is at least kMaterial, and the
                /// all-tab panel when it is at least kAll, for every entry in main._goExtPanelList.
                /// This relies on the numeric order of ListMemberProcess.
                /// </summary>
                protected void SetExtTablDisplay(int level_ = (int)ListMemberProcess.kMaterial)
                {
                    for (int i = 0; i < main._goExtPanelList.Length; i++)
                    {
                        main._goExtPanelList[i].material.SetActive((level_ >= (int)ListMemberProcess.kMaterial));
                        main._goExtPanelList[i].all.SetActive((level_ >= (int)ListMemberProcess.kAll));
                    }
                }

                /// <summary>
                /// Keeps characters that are neither mob nor material. A character with both flags
                /// set passes both of the next two filters.
                /// </summary>
                protected bool ExtDataIchu(SerializeStructServer.CharaInfoListData info_)
                {
                    return info_.mob_chara_flag == 0 && info_.material_chara_flag == 0;
                }

                protected bool ExtDataMob(SerializeStructServer.CharaInfoListData info_)
                {
                    return info_.mob_chara_flag == 1;
                }

                protected bool ExtDataMaterial(SerializeStructServer.CharaInfoListData info_)
                {
                    return info_.material_chara_flag == 1;
                }

                /// <summary>
                /// Draws the selection state on the bound cell and returns true when the cell
                /// should be masked. A selected card shows its 1-based position and returns false;
                /// example: list [A, B, C] and card B shows 2. An unselected card returns false
                /// only if it is neither leader nor support and the list is below limit_. Badges
                /// are drawn only when isGraduate_ is set.
                /// </summary>
                protected bool isSetSelectNumberTarget(List<long?> list_, MemberScrollViewLisInnerActionClass act_, int limit_, bool isGraduate_)
                {
                    bool cNecC = true;
                    int idx = list_.IndexOf(act_.cardNo);

                    if (idx > -1)
                    {
                        root._cardInfo.selectNumber(true, idx + 1);
                        if(isGraduate_)
                        {
                            root._cardInfo.badge(GetCardNoBadge(act_.cardNo));
                        }
                        cNecC = false;
                    }
                    else
                    {
                        root._cardInfo.selectNumber(false, 0);
                        if (isGraduate_)
                        {
                            root._cardInfo.badge(0);
                        }
                        if (!act_.isLeader && !act_.isSupport && list_.Count != limit_ )
                        {
                            cNecC = false;
                        }
                    }
                    return cNecC;
                }

                /// <summary>
                /// Walks every tracked cell except those whose isMask is true, rebinding _cardInfo
                /// with the true flag and restoring the click handler. A cell is masked and made
                /// unclickable only when it is unselected, ineligible, and the list is full.
                /// Example with limit 12: at 11 selected every such cell stays clickable, and the
                /// 12th pick masks all unselected ones.
                /// </summary>
                protected void SetSelectNumberReset(List<long?> list_, int limit_, bool isGraduage_)
                {
                    int stockCount = list_.Count;
                    // Reset to All
                    foreach (MemberScrollViewLisInnerActionClass re in main._viewActionList.Values)
                    {
                        if(re.isMask)
                        {
                            continue;
                        }
                        root._cardInfo.set(re.pinfo, re.pbase, true);
                        bool isS = !isSetSelectNumberTarget(list_, re, limit_, isGraduage_);
                        Util.attachClickEventToObject(re.obj, re.action);
                        if (!isS && stockCount == limit_)
                        {
                            root._cardInfo.mask();
                            Util.attachClickEventToObject(re.obj, null);
                        }
                    }
                }

                /// <summary>
                /// Creates a button action with the given type, binds its object under the right
                /// panel, wires its click and stores it at idx_. Needs Awake's panel and delegate
                /// list, and a _buttonActionList large enough for idx_.
                /// </summary>
                protected void SetRightButtonAction(string path_, int idx_, int type_)
                {
                    MemberScrollViewLisInnerButtonActionClass act = new MemberScrollViewLisInnerButtonActionClass(this);
                    act.type = type_;
                    act.obj = Util.getChild(_mgoRightPanel.gameObj, path_);
                    _delegateList.Add(Util.attachClickEventToObject(act.obj, act.action));
                    _buttonActionList[idx_] = act;
                }

                /// <summary>
                /// Ignored when root.ToggleTouch(true) returns false. Normal cells open the card
                /// detail, passing 0 for a null card number, and album cells open the album detail
                /// by card ID. Either way the view's process becomes kRator. The cell is remembered
                /// so that detailCallBack can redraw it afterwards.
                /// </summary>
                private void LongPressAction(MemberScrollViewLisInnerActionClass act_)
                {
                    if (!root.ToggleTouch(true))
                    {
                        return;
                    }
                    switch (act_.longType)
                    {
                        case 0:
                            main._rator = main.RatorViewDetail( (act_.cardNo == null) ? 0 : (long)act_.cardNo );
                            break;
                        case 1:
                            main._rator = main.RatorViewDetailAlbum(act_.cardId);
                            break;
                    }
                    main._process = MemberScrollViewList.ViewProcess.kRator;
                    ResidentCueManager.clickPlay();
                    _longPressAct = act_;
                }
            }
        }
    }
}
#pragma warning restore
