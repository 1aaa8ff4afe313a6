/*
 * Nested helpers of the member screen's card scroll list. Two list variants share one base class
 * and its cell callbacks: the support variant shows the current support card in a fixed slot and
 * locks that card's cell, and the team variant picks or removes a card for one slot of a team
 * unit. Selections are written back through the screen's `MemberSupport` or `MemberTeam` object,
 * and then the list is closed with the action type. A filter class keeps a working and a saved
 * copy of its exclusion lists, and only the saved copy filters. The window class sets up the sort
 * and filter windows, and its `init` restores the filter before each opening.
 */
using PrideRia;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
    //===========================================================================
    //===========================================================================
    //===========================================================================
    public partial class Member : SubMenuCommon
    {
        //=======================================================================
        //=======================================================================
        //=======================================================================
        private partial class MemberScrollViewList
        {
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            private partial class MemberScrollViewListSC
            {
                //---------------------------------------------------------------
                protected partial class MemberScrollViewLisInnerButtonActionClass
                {
                    //-----------------------------------------------------------
                    public void action()
                    {
                        // Inactive buttons swallow the click, so the owning list's `ClickAction`
                        // only ever sees buttons that `active(true)` has enabled.
                        if(_isActive){_main.ClickAction(this);}
                    }

                    //-----------------------------------------------------------
                    public void active(Boolean val_)
                    {
                        // Keeps the enabled flag and the widget colour in step: color index 0 when
                        // enabled, 1 when disabled, so a greyed button is also a dead one.
                        _isActive = val_;
                        _widget.ApplyColorIndex = val_? 0:1;
                    }
                }
            }

            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            private class MemberScrollViewListSupport : MemberScrollViewListSC, IMemberScrollViewList
            {
                //---------------------------------------------------------------
                private MemberSupport _use;
                /// <summary>
                /// Action wrapper for the fixed support slot in the right panel, not for a scroll
                /// cell, so it is never in `_viewActionList` and `reDraw` does not touch its flags.
                /// </summary>
                private MemberScrollViewLisInnerActionClass _supportIcon;
                /// <summary>
                /// The delegate returned by the click attachment is kept only so `destruct` can
                /// clear its `onClick` list and detach the long-press handler.
                /// </summary>
                private MenuButtonClickEventDelegate _supportIconDelegate;

                //---------------------------------------------------------------
                public MemberScrollViewListSupport() : base()
                {
                }

                //---------------------------------------------------------------
                public IMember useClass
                {
                    // Only a `MemberSupport` may be passed; any other `IMember` makes this cast
                    // throw `InvalidCastException`.
                    set{_use = (MemberSupport)value;}
                }

                //---------------------------------------------------------------
                public override void awake()
                {
                    // Base setup has to run first, because the right panel object used on the next
                    // line comes from it.
                    Awake("Member_08SupportList");
                    // The support slot is looked up by its child path under the right panel; the
                    // icon parts built below are added as its children.
                    GameObject _support = Common.Util.getChild(this._mgoRightPanel.gameObj, "Ctrl_Support/Link_Card01");

                    _supportIcon = new MemberScrollViewLisInnerActionClass(this);
                    _supportIcon.obj = _support;
                    // The icon base and the info overlay are added as children of the slot, which
                    // is why `destruct` destroys every child of `_supportIcon.obj`.
                    _supportIcon.pbase = NGUITools.AddChild(_support, root.GetIconBase());
                    _supportIcon.pinfo = NGUITools.AddChild(_support, root.GetIconInfo());
                    _supportIcon.longType = _kLongPressTypeNormal;
                    // A plain click on the support slot is routed to `longPress`, so a tap opens
                    // the same detail path that a long press opens on a list cell;
                    // `detailCallBack` then recognises `_supportIcon` as the pressed action.
                    _supportIconDelegate = Common.Util.attachClickEventToObject(_supportIcon.obj, _supportIcon.longPress);
                }

                //---------------------------------------------------------------
                public override void init()
                {
                    base.Init("Title_08Support");

                    // Labels in the extraction tab clip their text instead of growing.
                    SetExtTablDisplay((Int32)UILabel.Overflow.ClampContent);
                    // Draws the slot from the current `support_card_no` each time the list is
                    // initialised.
                    SetSupportIcon();
                }

                //---------------------------------------------------------------
                public override void initAnimationAfter()
                {
                    this.root.menuCommon.oneLineInfoPlay("MemberSupport");
                }

                //---------------------------------------------------------------
                public override void destruct()
                {
                    // The base teardown runs before the support slot's own parts are released.
                    base.destruct();

                    _supportIconDelegate.onClick.Clear();
                    _supportIconDelegate = null;

                    // The child count is read once. `Object.Destroy` is deferred to the end of the
                    // frame, so `GetChild(i)` still finds every original child while the loop
                    // runs.
                    Int32 _childCnt = _supportIcon.obj.transform.childCount;
                    for(Int32 _childIdx=0; _childIdx<_childCnt; _childIdx++)
                    {
                        UnityEngine.Object.Destroy(_supportIcon.obj.transform.GetChild(_childIdx).transform.gameObject);
                    }

                    // Dropping `_use` means `ClickAction` would fail if a click arrived after
                    // teardown.
                    _use = null;
                }

                //---------------------------------------------------------------
                public override void createCallBack(GameObject obj_, Int32 index_)
                {
                    // The base builds the cell first. The action is then found by the instance ID
                    // of the cell object, which is the key `_viewActionList` uses, and the support
                    // lock is applied on top.
                    base.createCallBack(obj_, index_);
                    MemberScrollViewLisInnerActionClass _act = this.main._viewActionList[obj_.GetInstanceID()];
                    SetIconMask(_act);
                }
                //---------------------------------------------------------------
                public override void reDraw()
                {
                    // Full refresh after the support card may have changed. Every visible cell's
                    // `isSupport` is recomputed, its icon is redrawn and it is masked again, and
                    // then the fixed slot is redrawn.
                    foreach(MemberScrollViewLisInnerActionClass _act in this.main._viewActionList.Values)
                    {
                        MemberScrollViewLisInnerActionClass __act = _act;
                        Int64? __cardNo = _act.cardNo;
                        // A cell counts as the support card only when it has a card number equal
                        // to `support_card_no`. For example, cardNo 1200 against support 1200 is
                        // true, and a null cardNo is always false.
                        __act.isSupport = (__cardNo == DataManager.userStatus.support_card_no && __cardNo.HasValue);
                        SetIconDefault(_act.pinfo, _act.pbase, _act.index);
                        SetIconInfo(_act.index);
                        // Runs after the cell is redrawn, so the mask and the click binding
                        // reflect the freshly computed `isSupport`.
                        SetIconMask(_act);
                    }

                    SetSupportIcon();
                }

                //---------------------------------------------------------------
                public override void detailCallBack(Int64 cno_)
                {
                    // A long press on the fixed support slot redraws the list cell that holds the
                    // support card instead of opening the base detail.
                    if(_longPressAct.Equals(_supportIcon))
                    {
                        // Finds the cells currently flagged as the support card, which `reDraw`
                        // keeps to at most the cells sharing `support_card_no`.
                        var _hit = this.main._viewActionList.Values.Where(re => {Boolean _isSupport = true; return re.isSupport == _isSupport;});
                        if(_hit.Count() > 0)
                        {
                            MemberScrollViewLisInnerActionClass _act = Common.Util.GetEnumeratorFirst(_hit.GetEnumerator());
                            // The parent of the action's object is passed, because
                            // `createCallBack` looks the action up by the instance ID of the
                            // object it receives. If no cell is flagged, nothing happens.
                            createCallBack(_act.obj.transform.parent.gameObject, _act.index);
                        }
                    }
                    else{base.detailCallBack(cno_);}
                }

                //---------------------------------------------------------------
                override protected void ClickAction(MemberScrollViewLisInnerActionClass act_)
                {
                    // `ToggleTouch(true)` returning false means touch is already locked, so the
                    // click is dropped; this stops double taps from opening the window twice.
                    if(!root.ToggleTouch(true)){return;}

                    // `cardNo.Value` throws if the clicked cell has no card number. The window is
                    // initialised with the card first and only then shown.
                    _use.windowInit(act_.cardNo.Value);
                    _use.viewFromWindow();
                }

                //---------------------------------------------------------------
                private void SetSupportIcon()
                {
                    // Reads `support_card_no` directly, so the slot always shows the server-side
                    // support card and not a list selection.
                    Int64 _cno = DataManager.userStatus.support_card_no;
                    root.SetCharacterTextureAndSdFromNo(_cno, null);

                    CardStatus _card = DataManager.cardInfo(_cno);
                    // Points the shared `_cardInfo` drawer at the slot's info and base objects;
                    // the rank, level and sd calls that follow draw into that target.
                    root._cardInfo.set(_supportIcon.pinfo, _supportIcon.pbase, false);
                    root._cardInfo.rankMark(_card.rarity);
                    // The level comes from the owned-card dictionary keyed by the card number as a
                    // string. A support card missing from `haveCardList` throws
                    // `KeyNotFoundException` here.
                    root._cardInfo.level(DataManager.haveCardList[_cno.ToString()].card_level);
                    root._cardInfo.uniqueSd(_card.rarity, _card.card_id);
                    root.SetBaseIconFrameTexture(_supportIcon.pbase, _cno);

                    // The number is stored on the slot's action as well, keeping the slot's
                    // `cardNo` in step with the card just drawn.
                    _supportIcon.cardNo = DataManager.userStatus.support_card_no;
                }

                //---------------------------------------------------------------
                private void SetIconMask(MemberScrollViewLisInnerActionClass val_)
                {
                    // By default a cell's click runs its own `action`.
                    EventDelegate.Callback _cb = val_.action;
                    // The current support card is greyed through the shared `_cardInfo` and gets a
                    // null callback, so tapping it does nothing. `mask` acts on the icon that
                    // `_cardInfo` last drew, so this call must follow the cell's drawing.
                    if(val_.isSupport)
                    {
                        root._cardInfo.mask();
                        _cb = null;
                    }
                    Common.Util.attachClickEventToObject(val_.obj, _cb);
                }
                /// <summary>
                /// The `IMemberScrollViewList` members below are explicit forwards to members
                /// inherited from `MemberScrollViewListSC`, letting callers drive either list
                /// variant through the interface.
                /// </summary>
                void IMemberScrollViewList.extCommit(){extCommit();}
                void IMemberScrollViewList.toggleOrder(){toggleOrder();}
                //---------------------------------------------------------------
                MemberScrollViewList IMemberScrollViewList.main
                {
                    get { return this.main;}
                    set{this.main = value;}
                }
                Dictionary<string, HaveCardListData> IMemberScrollViewList.have
                {
                    get { return this.have;}
                    set{this.have = value;}
                }
                Int32 IMemberScrollViewList.sortIndex
                {
                    get { return this.sortIndex;}
                    set{this.sortIndex = value;}
                }

                List<HaveCardListData> IMemberScrollViewList.fixSortData
                {
                    get { return this.fixSortData;}
                }
                MenuGameObject IMemberScrollViewList.mgo
                {
                    get { return this.mgo;}
                }
                MemberScrollViewList.MemberScrollViewListExtract IMemberScrollViewList.extract
                {
                    get { return this.extract;}
                }
                MemberScrollViewList.MemberScrollViewListWindow.openType IMemberScrollViewList.openType
                {
                    get { return this.openType;}
                }
                //---------------------------------------------------------------
                Int32 IMemberScrollViewList.count
                {
                    get { return this.count;}
                    set{this.count = value;}
                }
            }

            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            private class MemberScrollViewListTeam : MemberScrollViewListSC, IMemberScrollViewList
            {
                //---------------------------------------------------------------
                private const string _kTitle = "Title_01Team02";

                /// <summary>
                /// The team editor object. It supplies the unit number and slot index being edited
                /// and receives the chosen card through `getCardNo`.
                /// </summary>
                private MemberTeam _use;
                /// <summary>
                /// Card IDs already placed in the edited unit; `createCallBack` masks any cell
                /// whose card ID is in this list, so one character cannot fill two slots.
                /// </summary>
                private List<UInt16> _existsList;

                //---------------------------------------------------------------
                public MemberScrollViewListTeam() : base()
                {
                }

                //---------------------------------------------------------------
                public IMember useClass{set{_use = (MemberTeam)value;}}

                //---------------------------------------------------------------
                public override void awake()
                {
                    Awake("Member_01TeamList");

                    _existsList = new List<UInt16>();
                    // Exactly two bottom buttons exist. Slot 0 cancels and slot 1 removes the card
                    // from the slot; `init` enables or disables slot 1.
                    _buttonActionList = new MemberScrollViewLisInnerButtonActionClass[2];
                    SetRightButtonAction("Ctrl_Btn02", 0, (Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamCancell);
                    SetRightButtonAction("Ctrl_Btn01", 1, (Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamDelete);
                }

                //---------------------------------------------------------------
                public override void init()
                {
                    // `_use` must be set through `useClass` before `init`, because everything
                    // below reads `_use.value`.
                    base.Init(_kTitle);

                    // The list is rebuilt on every `init`, so IDs from an earlier unit never leak
                    // into this one.
                    _existsList.Clear();
                    // The unit is looked up by its number converted with `padInt2Str(1)`; a number
                    // with no entry in `unitList` throws `KeyNotFoundException`.
                    UnitIdData _setUnitData = DataManager.unitList[_use.value.giveUnitDataNo.padInt2Str(1)];
                    Int64? _no = 0;
                    UInt16 _cId = 0;
                    // Unit slots are fields 1 to 6 of `UnitIdData`, read by reflection through
                    // their names. Empty slots are null and are skipped.
                    for(Int32 _idx=1; _idx<=6; _idx++)
                    {
                        _no = (Int64?)root._unitDataType.GetField(MemberTeam.getUnitIdDataFieldName(_idx)).GetValue(_setUnitData);
                        if(_no.HasValue)
                        {
                            _cId = DataManager.cardInfo(_no).card_id;
                            // Each card ID is added once, even when two slots hold cards with the
                            // same ID.
                            if(!_existsList.Contains(_cId))
                            {
                                _existsList.Add(_cId);
                            }
                        }
                    }

                    // The remove button starts enabled only if the slot being edited currently
                    // holds a card.
                    Boolean _isActive = ((Int64?)root._unitDataType.GetField(MemberTeam.getUnitIdDataFieldName(_use.value.giveUnitDataIndex)).GetValue(_setUnitData)).HasValue;
                    // On the main unit, the remove button stays enabled only when more than one
                    // slot is filled. With 1 filled slot `_lv` is 1 and the button is disabled;
                    // with 3 it is enabled. This keeps the main unit from being emptied. Other
                    // units skip this check.
                    if(_isActive && _setUnitData.main_unit_flag == 1)
                    {
                        Int32 _lv = 0;
                        for(Int32 _idx=1; _idx<=6; _idx++)
                        {
                            _lv += ((Int64?)root._unitDataType.GetField(MemberTeam.getUnitIdDataFieldName(_idx)).GetValue(_setUnitData)).HasValue? 1:0;
                        }
                        _isActive = _lv>1;
                    }

                    //取外ボタンは1
                    _buttonActionList[1].active(_isActive);
                }

                //---------------------------------------------------------------
                public override void initAnimationAfter()
                {
                    // Plays the one-line info text for the team list once the opening animation
                    // has finished.
                    this.root.menuCommon.oneLineInfoPlay("MemberTeamList");
                }

                //---------------------------------------------------------------
                public override void backAction()
                {
                    // The back key closes the list with the cancel type, the same result as the
                    // cancel button but without its sound.
                    this.main.Destruct((Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamCancell);
                }

                //---------------------------------------------------------------
                public override void destruct()
                {
                    // `_existsList` is set to null here, so `awake` has to run again before this
                    // instance can be initialised and used.
                    base.destruct();
                    _use = null;
                    _existsList.Clear();
                    _existsList = null;
                }

                //---------------------------------------------------------------
                public override void createCallBack(GameObject obj_, Int32 index_)
                {
                    base.createCallBack(obj_, index_);
                    // The cell index is taken as a position in `fixSortData`, the sorted and
                    // filtered list the cells are built from.
                    HaveCardListData _data = fixSortData[index_];
                    // Cards whose ID is already in the unit, and every cell while
                    // `_extractionIndex` is 2, are shown masked and are given no click handler.
                    if(_existsList.Contains(_data.card_id) || _extractionIndex == 2)
                    {
                        root._cardInfo.mask();
                    }
                    else
                    {
                        MemberScrollViewLisInnerActionClass _act = this.main._viewActionList[obj_.GetInstanceID()];
                        // Selectable cells are tagged `kTeamFromData`, so `ClickAction` knows to
                        // write the card into the slot.
                        _act.type = (Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamFromData;
                        Common.Util.attachClickEventToObject(_act.obj, _act.action);
                    }
                }

                //---------------------------------------------------------------
                override protected void ClickAction(MemberScrollViewLisInnerActionClass act_)
                {
                    // A locked touch drops the click; otherwise the touch lock stays on while the
                    // list closes.
                    if(!root.ToggleTouch(true)){return;}

                    switch(act_.type)
                    {
                    case (Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamFromData:

                        // The chosen card number is handed to the team editor through `getCardNo`.
                        // Other action types pass through untouched and just close the list.
                        _use.value.getCardNo = act_.cardNo;
                        ResidentCueManager.clickPlay();
                        break;
                    }
                    // The list closes with the action's type for every click that got past the
                    // touch lock, so the window side learns which action ended it.
                    this.main.Destruct(act_.type);
                }

                //---------------------------------------------------------------
                override protected void ClickAction(MemberScrollViewLisInnerButtonActionClass act_)
                {
                    if(!root.ToggleTouch(true)){return;}

                    switch(act_.type)
                    {
                    case (Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamDelete:

                        // Remove clears the edited slot by setting its reflected field to null on
                        // the unit object held in `DataManager.unitList`. It also hands a null
                        // card back through `getCardNo`.
                        UnitIdData _setUnitData = DataManager.unitList[_use.value.giveUnitDataNo.padInt2Str(1)];
                        root._unitDataType.GetField(MemberTeam.getUnitIdDataFieldName(_use.value.giveUnitDataIndex)).SetValue(_setUnitData, null);
                        _use.value.getCardNo = null;

                        ResidentCueManager.clickPlay();
                        break;

                    case (Int32)MemberScrollViewListWindow.MemberScrollViewListWindowActionType.kTeamCancell:

                        // Cancel changes no data and only plays the cancel sound before closing.
                        ResidentCueManager.cancellPlay();
                        break;
                    }
                    this.main.Destruct(act_.type);
                }

                /// <summary>
                /// Explicit interface forwards to the inherited members, the same as in the support
                /// variant.
                /// </summary>
                void IMemberScrollViewList.extCommit(){extCommit();}
                void IMemberScrollViewList.toggleOrder(){toggleOrder();}
                //---------------------------------------------------------------
                MemberScrollViewList IMemberScrollViewList.main
                {
                    get { return this.main;}
                    set{this.main = value;}
                }
                Dictionary<string, HaveCardListData> IMemberScrollViewList.have
                {
                    get { return this.have;}
                    set{this.have = value;}
                }
                Int32 IMemberScrollViewList.sortIndex
                {
                    get { return this.sortIndex;}
                    set{this.sortIndex = value;}
                }

                List<HaveCardListData> IMemberScrollViewList.fixSortData
                {
                    get { return this.fixSortData;}
                }
                MenuGameObject IMemberScrollViewList.mgo
                {
                    get { return this.mgo;}
                }
                MemberScrollViewList.MemberScrollViewListExtract IMemberScrollViewList.extract
                {
                    get { return this.extract;}
                }
                MemberScrollViewList.MemberScrollViewListWindow.openType IMemberScrollViewList.openType
                {
                    get { return this.openType;}
                }
                //---------------------------------------------------------------
                Int32 IMemberScrollViewList.count
                {
                    get { return this.count;}
                    set{this.count = value;}
                }
            }

            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            private class MemberScrollViewListExtract
            {
                //---------------------------------------------------------------
                private List<Byte> _extElementsList;
                /// <summary>
                /// Each filter keeps two copies. The working lists (`_ext…`) are changed by the set
                /// methods, while the saved lists (`_extSave…`) are what `ext` filters with. `load`
                /// and `commit` copy between the two.
                /// </summary>
                private List<UInt16> _extGroupList;
                private List<Byte> _extRarityList;

                private List<Byte> _extSaveElementsList;
                private List<UInt16> _extSaveGroupList;
                private List<Byte> _extSaveRarityList;

                //---------------------------------------------------------------
                #region コンストラクタ

                //[Note]最大属性3種のリストを初期値としてもたせる
                public MemberScrollViewListExtract()
                {
                    _extElementsList = new List<byte>(3);
                    _extGroupList = new List<ushort>();
                    _extRarityList = new List<byte>();

                    _extSaveElementsList = new List<byte>(3);
                    _extSaveGroupList = new List<ushort>();
                    _extSaveRarityList = new List<byte>();
                }
                #endregion // コンストラクタ

                //---------------------------------------------------------------
                public void ext(ref IEnumerable<HaveCardListData> data_)
                {
                    // The filter is applied lazily through `Where`. The predicates read the saved
                    // lists when the caller enumerates `data_`, not when `ext` runs, so a `commit`
                    // made before enumeration changes the result.
                    data_ = data_.Where
                    (
                        re =>
                        ExtElementType(re)
                        && ExtGroup(re)
                        && ExtRarity(re)
                    );
                }
                //---------------------------------------------------------------
                public Boolean setExtElement(Int32 val_)
                {
                    // Toggles the element type in the working list and returns true if it was
                    // added, false if it was removed.
                    return GetExtListByte(_extElementsList, val_);
                }

                //---------------------------------------------------------------
                public Boolean setExtGroup(Int32 val_)
                {
                    // The same toggle as `GetExtListByte`, for the `UInt16` group list.
                    Boolean _isAdd = false;
                    Byte _val = (Byte)val_;
                    if(!_extGroupList.Contains(_val))
                    {
                        _extGroupList.Add(_val);
                        _isAdd = true;
                    }
                    else
                    {
                        _extGroupList.Remove(_val);
                    }
                    return _isAdd;
                }

                //---------------------------------------------------------------
                public Boolean setExtRarity(Int32 val_)
                {
                    return GetExtListByte(_extRarityList, val_);
                }
                //---------------------------------------------------------------
                public Boolean getExtElement(Int32 val_){return _extElementsList.Contains((Byte)val_);}
                /// <summary>
                /// The get methods report the working lists, so they show choices that have not yet
                /// been committed.
                /// </summary>
                public Boolean getExtGroup(Int32 val_){return _extGroupList.Contains((UInt16)val_);}
                public Boolean getExtRarity(Int32 val_){return _extRarityList.Contains((Byte)val_);}

                //---------------------------------------------------------------
                public void load()
                {
                    // `load` replaces the working lists with the last committed ones, discarding
                    // any toggles made since then.
                    _extElementsList.Clear();
                    _extElementsList.AddRange(_extSaveElementsList);
                    
                    _extGroupList.Clear();
                    _extGroupList.AddRange(_extSaveGroupList);

                    _extRarityList.Clear();
                    _extRarityList.AddRange(_extSaveRarityList);
                }

                //---------------------------------------------------------------
                public void commit()
                {
                    // `commit` copies the working lists into the saved ones, which is the moment a
                    // new filter takes effect for `ext`.
                    _extSaveElementsList.Clear();
                    _extSaveElementsList.AddRange(_extElementsList);

                    _extSaveGroupList.Clear();
                    _extSaveGroupList.AddRange(_extGroupList);

                    _extSaveRarityList.Clear();
                    _extSaveRarityList.AddRange(_extRarityList);
                }

                //---------------------------------------------------------------
                public void reset()
                {
                    // `reset` clears only the working lists; the saved filter stays active until
                    // `commit` runs.
                    _extElementsList.Clear();
                    _extGroupList.Clear();
                    _extRarityList.Clear();
                }

                //---------------------------------------------------------------
                //---------------------------------------------------------------
                //---------------------------------------------------------------
                private CharaInfoListData GetCharaInfo(Int64? no_)
                {
                    return DataManager.cardNoToCharaInfo(no_);
                }

                //---------------------------------------------------------------
                private CardStatus GetCardStatus(Int64? no_)
                {
                    return DataManager.cardInfo(no_);
                }

                //---------------------------------------------------------------
                private Boolean ExtElementType(HaveCardListData data_)
                {
                    // Returns false when the card's `card_type` matches any saved element. For
                    // example, saved {2} and a card with type 2 gives false, so the card is
                    // dropped.
                    CardStatus _cardStatus = GetCardStatus(data_.card_no);
                    Boolean _isAdd = true;
                    for(Int32 _idx=0, _cnt=_extSaveElementsList.Count; _idx<_cnt; _idx++)
                    {
                        if(_cardStatus.card_type == _extSaveElementsList[_idx])
                        {
                            _isAdd = false;
                            break;
                        }
                    }
                    return _isAdd;
                }
                //---------------------------------------------------------------
                private Boolean ExtGroup(HaveCardListData data_)
                {
                    CharaInfoListData _charaInfo = GetCharaInfo(data_.card_no);
                    Boolean _isAdd = true;
                    for(Int32 _idx=0, _cnt=_extSaveGroupList.Count; _idx<_cnt; _idx++)
                    {
                        // A card with a null `group_id` is compared as group 0, so a saved group
                        // of 0 also drops cards that have no group.
                        if((_charaInfo.group_id??0) == _extSaveGroupList[_idx])
                        {
                            _isAdd = false;
                            break;
                        }
                    }
                    return _isAdd;
                }

                //---------------------------------------------------------------
                private Boolean ExtRarity(HaveCardListData data_)
                {
                    CardStatus _cardStatus = GetCardStatus(data_.card_no);
                    Boolean _isAdd = true;
                    for(Int32 _idx=0, _cnt=_extSaveRarityList.Count; _idx<_cnt; _idx++)
                    {
                        // The card is dropped when its rarity equals any saved rarity value.
                        if(_cardStatus.rarity == _extSaveRarityList[_idx])
                        {
                            _isAdd = false;
                            break;
                        }
                    }
                    return _isAdd;
                }

                //---------------------------------------------------------------
                //[Note]INPUTにあるデータが既に登録済みである場合はリスト削除
                private Boolean GetExtListByte(List<Byte> list_, Int32 val_)
                {
                    // For example, with list {1}, passing 1 removes it and returns false, while
                    // passing 2 adds it and returns true. The value is cast to `Byte` first.
                    Boolean _isAdd = false;
                    Byte _val = (Byte)val_;
                    if(!list_.Contains(_val))
                    {
                        list_.Add(_val);
                        _isAdd = true;
                    }
                    else
                    {
                        list_.Remove(_val);
                    }
                    return _isAdd;
                }

                //---------------------------------------------------------------
                ~MemberScrollViewListExtract()
                {
                }
            }

            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            public class MemberScrollViewListIconData
            {
                //---------------------------------------------------------------
                public UITexture tex{ get; set;}
                /// <summary>
                /// Not part of equality; `Equals` compares only `tex`.
                /// </summary>
                public UInt16 cardId{ get; set;}

                //---------------------------------------------------------------
                public MemberScrollViewListIconData()
                {
                }

                //---------------------------------------------------------------
                public override bool Equals(object obj)
                {
                    Boolean _isRetval = false;
                    // Any object that is not a `MemberScrollViewListIconData`, including null, is
                    // unequal.
                    MemberScrollViewListIconData _tex = obj as MemberScrollViewListIconData;
                    if(_tex != null)
                    {
                        // Two entries are equal when they hold the same texture, using Unity's
                        // `==` for `UnityEngine.Object`, so two destroyed or missing textures also
                        // compare equal.
                        _isRetval = tex == _tex.tex;
                    }

                    return _isRetval;
                }

                ~MemberScrollViewListIconData()
                {
                    // The finalizer only drops the texture reference; it does not destroy the
                    // texture.
                    tex  = null;
                }
            }

            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            private class MemberScrollViewListActionClass
            {
                //---------------------------------------------------------------
                private MemberScrollViewList _main;

                //---------------------------------------------------------------
                #region プロパティ
                
                //---------------------------------------------------------------
                public MemberScrollViewList.ActionType type{get; set;}
                /// <summary>
                /// A value carried with the action for the owning list's `ClickAction` to read;
                /// this class only stores it.
                /// </summary>
                public Int32 extraction{get; set;}
                #endregion // プロパティ
                //---------------------------------------------------------------
                public MemberScrollViewListActionClass(MemberScrollViewList main_)
                {
                    _main = main_;
                }

                //---------------------------------------------------------------
                public void action()
                {
                    // All behaviour lives in the owning list; this wrapper only lets a click
                    // callback carry its `type` and `extraction` back to it.
                    _main.ClickAction(this);
                }

                //---------------------------------------------------------------
                ~MemberScrollViewListActionClass()
                {
                }
            }

            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            //-------------------------------------------------------------------
            private partial class MemberScrollViewListWindow
            {
                //---------------------------------------------------------------
                private const string _kWindowKeyExt = "MemberScrollViewListWindowExt";
                /// <summary>
                /// The two keys name the filter window and the sort window.
                /// </summary>
                private const string _kWindowKeySort = "MemberScrollViewListWindowSort";

                private String _windowKey = String.Empty;
                /// <summary>
                /// Reset to false by `init` on every opening.
                /// </summary>
                private Boolean _sequeEnd;

                private step _step;
                /// <summary>
                /// `_step` is chosen by `init` from the open type; `_next` is kept beside it for
                /// the step to move to.
                /// </summary>
                private step _next;
                private windowBodyData _wbdExtract;
                private windowBodyData _wbdSort;
                private windowBodyData _wbdAlbum;

                private SortStruct _sort;
                /// <summary>
                /// The filter passed in by `init`; `load` is called on it at every opening.
                /// </summary>
                private MemberScrollViewListExtract _extract;

                private Dictionary<Int32, Action> _dicShut;
                /// <summary>
                /// Each map sends key 1 to a close handler. The plain one uses `ClickActionShut`,
                /// and the sort map uses `ClickActionShutFromExt`.
                /// </summary>
                private Dictionary<Int32, Action> _dicSortShut;

                private List<MemberScrollViewListWindowActionClass> _actionClassList;

                private UISprite _spriteSortBtnText;
                private Dictionary<Int32, String> _sortSpriteName;

                /// <summary>
                /// True only when the window was opened for filtering (`openType.kExt`); `init`
                /// sets it on every opening.
                /// </summary>
                private Boolean _isFromExt;
                //---------------------------------------------------------------
                #region プロパティ

                public Dictionary<Int32, String> sortString { get; set;}
                /// <summary>
                /// Labels for the album display switch, keyed 0 to 7; key 0 is the "all" entry, so
                /// this map starts at 0 while `sortString` starts at 1.
                /// </summary>
                public Dictionary<Int32, String> sortAlbumString { get; set;}
                /// <summary>
                /// Cleared by `init` on every opening.
                /// </summary>
                public Boolean isCommit { get; set;}
                /// <summary>
                /// Returns the sort settings passed to the last `init`.
                /// </summary>
                public SortStruct fixSort{get{return _sort;}}
                #endregion // プロパティ

                //---------------------------------------------------------------
                #region コンストラクタ
                public MemberScrollViewListWindow()
                {
                //Extract
                    _wbdExtract = new windowBodyData("Member_LinkWinX_08Sort");

                //Sort
                    _wbdSort = new windowBodyData(LSE.enStr.MenuCommon_Common_Sort_WindowTitle, "Member_LinkWinX_01");
                 
                //Album
                    _wbdAlbum = new windowBodyData(LSE.enStr.MenuCommon_Common_DisplaySwitch_WindowTitle, "Member_LinkWinL_02");

                    _dicShut = new Dictionary<int, Action>();
                    // Only key 1 is registered, so the window's close action must arrive as 1 to
                    // reach `ClickActionShut`.
                    _dicShut.Add(1, ClickActionShut);
                    _dicSortShut = new Dictionary<int, Action>();
                    _dicSortShut.Add(1, ClickActionShutFromExt);

                    _actionClassList = new List<MemberScrollViewListWindowActionClass>();

                    sortString = new Dictionary<int, string>();
                    // Sort labels are keyed 1 to 12, and `_sortSpriteName` uses the same keys, so
                    // one sort index selects both its label and its button sprite.
                    sortString.Add(1, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Rarity));
                    sortString.Add(2, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Lv));
                    sortString.Add(3, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Type));
                    sortString.Add(4, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Wild));
                    sortString.Add(5, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Pop));
                    sortString.Add(6, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Cool));
                    sortString.Add(7, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Hp));
                    sortString.Add(8, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Skill));
                    sortString.Add(9, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_FavorabilityRating));
                    sortString.Add(10, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Group));
                    sortString.Add(11, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Get));
                    sortString.Add(12, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Using));

                    _sortSpriteName = new Dictionary<int, string>();
                    // Each sprite name is the shared `MenuCmn_Sort_` prefix plus a suffix,
                    // matching `sortString` key for key.
                    String _s = "MenuCmn_Sort_";
                    _sortSpriteName.Add(1, _s + "Rarity");
                    _sortSpriteName.Add(2, _s + "Level");
                    _sortSpriteName.Add(3, _s + "Type");
                    _sortSpriteName.Add(4, _s + "Wild");
                    _sortSpriteName.Add(5, _s + "Pop");
                    _sortSpriteName.Add(6, _s + "Cool");
                    _sortSpriteName.Add(7, _s + "Hp");
                    _sortSpriteName.Add(8, _s + "Skill");
                    _sortSpriteName.Add(9, _s + "GoodFeeling");
                    _sortSpriteName.Add(10, _s + "Group");
                    _sortSpriteName.Add(11, _s + "GetOrder");
                    _sortSpriteName.Add(12, _s + "SetCard");

                    sortAlbumString = new Dictionary<int, string>();
                    sortAlbumString.Add(0, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_All));
                    sortAlbumString.Add(1, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_LvMAX));
                    sortAlbumString.Add(2, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_FavorabilityRatingMAX));
                    sortAlbumString.Add(3, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Wild));
                    sortAlbumString.Add(4, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Pop));
                    sortAlbumString.Add(5, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Cool));
                    sortAlbumString.Add(6, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Change));
                    sortAlbumString.Add(7, StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_GetOK));
                }
                #endregion // コンストラクタ

                //---------------------------------------------------------------
                public void init(openType type_, MemberScrollViewListExtract extract_, SortStruct sort_)
                {
                    // Cleared first so that only an extraction opening sets it again.
                    _isFromExt = false;

                    // Each open type selects its starting step; a value outside the three cases
                    // leaves `_step` as it was from the previous opening.
                    switch(type_)
                    {
                    case openType.kExt:
                        _step = step.kExt;
                        _isFromExt = true;
                        break;

                    case openType.kSort:
                        _step = step.kSort;
                        break;

                    case openType.kAlbum:
                        _step = step.kAlbum;
                        break;
                    }

                    _sort = sort_;
                    _extract = extract_;
                    // Restores the filter's working lists from the last commit, so toggles
                    // abandoned in an earlier opening do not reappear.
                    _extract.load();
                    isCommit = false;
                    _sequeEnd = false;

                    // Touch input is re-enabled once the window state has been reset.
                    NoTouchManager.touchPermit = true;
                }
            }
        }
    }
}
