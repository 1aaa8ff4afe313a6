/*
 * Drives the map screen of the event tour mode: one city object per tour stop, the user's SD
 * character standing on the current stop, the HP gauge, the action buttons and the scrolling song
 * list. awake builds the UI once, setMapCity spawns the cities, and init then picks one of three
 * coroutines from RapData.EventRapData.tourMapState. Those states are plain entry, a move from the
 * previous stop to the current one, or the tour-clear sequence. The animation and clear coroutines
 * run RatorInit to its end inside themselves before their own steps. Leaving through
 * RatorBackAction resets tourMapState to default and hands control to another interface of the
 * parent Event menu. EventTourWindow.CreateScrollViewObject fills one row of the tour song list
 * from the same server and master data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using Common.Data.Server;
using Common.Scroll;
using Scenes.Common;
using Scenes.Menu;
using Scenes.Menu.SubMenu;
using Scenes.Menu.CommonMenu;

using Util = Scenes.Common.Util;
using DM = Scenes.Common.DataManager;
using CE = Common.Data.Server.Common;
using LC = Scenes.Menu.CommonMenu.MenuCmnConst;
using RapData = Common.RapData;

namespace Scenes.Event
{
    public partial class Event : SubMenuCommon
    {
        private partial class EventTour : IEvent
        {
            private partial class EventTourWindow : EventWindowCommon
            {
                /// <summary>
                /// Fills one song row at index_ of the server music list: title, LP cost, jacket,
                /// group name and type icon. It also sets the ten level marks, all read from the
                /// event master tables keyed by song id and by the tour's difficulty.
                /// </summary>
                private void CreateScrollViewObject(GameObject obj_, int index_)
                {
                    string musicId = server.val.get.musicList[index_];
                    // The difficulty is turned into the padded string key that both the
                    // second-level lookup below and the map's RatorInit use for master tables.
                    string diff = Util.padByte2Str(server.data.u_event_tour_start.event_tour_difficulty);
                    CE.SpecialSongListData ssld = DM.basicInfoData.master.m_song_event[musicId];
                    CE.SpecialSongDifficultyData ssdd = DM.basicInfoData.master.m_song_difficulty_event[musicId][diff];
                    Util.setUILabelTextFromId(obj_, "Label_Music", ssld.song_name_id);
                    Util.setUILabelTextFromString(obj_, "Label_LP", Util.padUShort2Str(ssdd.need_lp));
                    Util.getChildComp<UITexture>(obj_, "Ctrl_Jacket/Img_Jacket").mainTexture = Util.getJacketTexture(ssld.song_name_id);
                    Util.setUILabelTextFromId(obj_, "Ctrl_Unit/Label_UnitName", Util.getSongNameIDtoGroupeNameID(ssld.song_name_id));
                    Util.getChildComp<UISprite>(obj_, "Ctrl_Type/TypeIcon").spriteName = "CardIcon_Type_" + Util.padByte2Str(ssld.song_type);
                    // Marks up to difficulty_detail get their numbered sprite and the rest get the
                    // empty base sprite. For example, difficulty_detail 7 lights LvMark01 to
                    // LvMark07 and leaves LvMark08 to LvMark10 on Event_TuLvMarkBase.
                    for (int i = 1; i <= 10; i++)
                    {
                        Util.getChildComp<UISprite>(obj_, "Ctrl_LvMark/LvMark" + Util.padInt2Str(i, 2)).spriteName = i > ssdd.difficulty_detail ? "Event_TuLvMarkBase" : "Event_TuLvMark" + Util.padInt2Str(i, 2);
                    }
                }
            }
            private partial class EventTourMap : EventTourSC
            {
                /// <summary>
                /// These hide the base class's gauge sprite prefixes, so the inherited gauge code
                /// uses the tour's HP bar and mark sprites.
                /// </summary>
                private new const string _kHpGaugeSpriteNameBar = "Event_TuHpBar_";
                private new const string _kHpGaugeSpriteNameMark = "Event_TuHpMark_";
                /// <summary>
                /// Format strings for Util.replaceMulti. {0} is the city count and {1} is the
                /// 1-based city index, selecting the anchor under the map for each city.
                /// </summary>
                private const string _kCityNameReplaceRoot = "LinkCtiy{0}";
                private const string _kCityNameReplaceLink = "LinkCtiy{0}_{1}";
                private const string _kCityNameObject = "Event_City";
                private const string _kMapSdName = "Event_UISdChr";
                private const string _kCtrlClear = "Ctrl_Clear";
                private const string _kSdChrUIPath = "Ctrl_Move/Ctrl_ChrAnim/Img_SdChrUI";
                private const int _kApplyColorIndexEnable = 0;
                private const int _kApplyColorIndexDisable = 1;
                private const double _kWaitSecond = 1.0;
                private const int _kFirstStepIndex = 0;
                /// <summary>
                /// Slots of _actionButtonList. _kActionIndexLimit is the array size, so valid slots
                /// are 0 to 2.
                /// </summary>
                private const int _kActionIndexHpRecover = 0;
                private const int _kActionIndexRest = 1;
                private const int _kActionIndexNextLive = 2;
                private const int _kActionIndexLimit = 3;
                /// <summary>
                /// Declared view types of the action buttons: live versus info.
                /// </summary>
                private const int _kActionViewTypeLive = 0;
                private const int _kActionViewTypeInfo = 1;
                private MenuGameObject _mgoMapHp;
                private MenuGameObject _mgoMapBtn;
                private MenuGameObject _mgoMapMusicList;
                private MenuGameObject _mgoMapMusicCity;
                private MenuGameObject _mgoMapMusicMask;
                /// <summary>
                /// Switches the button bar, song list, city panel and mask between phases such as
                /// init, list in/out and terminate. Its isListActive decides what back does.
                /// </summary>
                private EventTourObjectSwitch _mgoManagerClass;
                /// <summary>
                /// One entry per tour stop, created by setMapCity. Index 0 is the first city, and
                /// the length is the number of stops.
                /// </summary>
                private EventTourMapCityAnimation[] _listCityObject;
                private GameObject _sdObject;
                private GameObject _cheerObject;
                /// <summary>
                /// Built only by RatorInit in the animation state when there is a previous city.
                /// RatorSdAnimation relies on it being set.
                /// </summary>
                private EventTourMapMove _moveClass;
                private EventTourHpGauge _hpGauge;
                /// <summary>
                /// Index of the stop the user is at. It comes from song_no_status, or it is the
                /// last city after a clear.
                /// </summary>
                private int _currentPosition;
                private string _damageString;
                /// <summary>
                /// When set, RatorInit first fades to white and waits instead of setting the
                /// background directly. RatorInit clears it again.
                /// </summary>
                private bool _isAgain;
                /// <summary>
                /// When set, RatorInit skips the whole map rebuild and only slides the song list
                /// back in.
                /// </summary>
                private bool _isLive;
                /// <summary>
                /// Set by update on any touch during the move animation. RatorSdAnimation clears it
                /// after init and then checks it at each step to jump to the end.
                /// </summary>
                private bool _isAnimationSkip;
                /// <summary>
                /// Maps event_tour_type (1, 2, 3) to the title shown by RatorInit. A type outside
                /// these keys would throw on lookup.
                /// </summary>
                private Dictionary<byte, string> _titleList;
                private ActionViewMusicList _callMusicList;
                /// <summary>
                /// Loads the HP, button, song list, city and mask prefabs into their screen
                /// anchors. It wires the action buttons, the HP gauge and the move-support
                /// callbacks, and fills the title table. It runs before init.
                /// </summary>
                public override void awake()
                {
                    base.awake();
                    String[] children = root.GetAnimationNameList();
                    _mgoMapHp = Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorLeftTop, "Event_TourHp"), children);
                    _mgoMapBtn = Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorBottom, "Event_TourBtn"), children);
                    _mgoMapMusicList = Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorRight, "Event_ListTourMusic"), children);
                    _mgoMapMusicCity = Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorLeft, "Event_TourCity"), children);
                    _mgoMapMusicMask = Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorLeft, "Event_TourMask"), children);
                    // Objects in _mgoList are animated together by PlayMgoListAnimation. The
                    // button, list, city and mask objects are left to _mgoManagerClass instead.
                    _mgoList.AddRange(new MenuGameObject[] { main._mgoMap, _mgoMapHp, root._reward.mgoPoint });
                    _mgoManagerClass = new EventTourObjectSwitch(this, _mgoMapBtn, _mgoMapMusicList, _mgoMapMusicCity, _mgoMapMusicMask);
                    root.SetScrollViewAdjust2(Util.getChild(root._goRootObject, _kAnchorRight), Util.getChild(root._goRootObject, _kAnchorRightBottom), _mgoMapMusicList.gameObj);
                    _damageString = StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Damage);
                    _actionButtonList = new EventTourSC.ActionButtonClass[_kActionIndexLimit];
                    // The HP recover button gets its object from the HP gauge below. The other two
                    // bind to their button children.
                    Action<int> onetouch = (index_) => { _actionButtonList[index_] = new ActionButtonClass(this) { type = index_ }; };
                    Action<int, GameObject> ontouch = (index, go) => { onetouch(index); _actionButtonList[index].obj = go; Util.attachClickEventToObject(go, _actionButtonList[index].action); };
                    // Indexed by the action slot numbers, so slot 1 binds Ctrl_Btn02 and slot 2
                    // binds Ctrl_Btn03.
                    String[] btns = new String[] { "Ctrl_Btn01", "Ctrl_Btn02", "Ctrl_Btn03" };
                    onetouch(_kActionIndexHpRecover);
                    ontouch(_kActionIndexRest, Util.getChild(_mgoMapBtn.gameObj, btns[_kActionIndexRest]));
                    ontouch(_kActionIndexNextLive, Util.getChild(_mgoMapBtn.gameObj, btns[_kActionIndexNextLive]));
                    // The cheer icon sits on the next-live button. update toggles it from the
                    // boost status.
                    _cheerObject = Util.getChild(_mgoMapBtn.gameObj, btns[2] + "/CheerIcon");
                    _hpGauge = new EventTourHpGauge(_mgoMapHp.gameObj, this);
                    _isAgain = false;
                    _isLive = false;
                    // Callbacks for the download/move flow handled by the root menu. They route
                    // its cancel, success and download-end back into this map.
                    root._moveSupport.cancel = this.MoveSupportCancel;
                    root._moveSupport.success = this.MoveSupportSuccess;
                    root._moveSupport.donwloadEnd = this.DownloadEndAction;
                    _titleList = new Dictionary<byte, String>();
                    _titleList.Add(1, _kTitleNameTopTourWild);
                    _titleList.Add(2, _kTitleNameTopTourPop);
                    _titleList.Add(3, _kTitleNameTopTourCool);
                    _isAnimationSkip = false;
                }
                /// <summary>
                /// Picks the opening coroutine. The animation and clear states each run RatorInit
                /// inside themselves, so RatorInit runs exactly once in every branch.
                /// </summary>
                public override void init()
                {
                    if (RapData.EventRapData.tourMapState == Event.kTourMapStateAnimation)
                    {
                        SetRator(RatorSdAnimation());
                    }
                    else if (RapData.EventRapData.tourMapState == Event.kTourMapStateClear)
                    {
                        SetRator(RatorTourClear());
                    }
                    else
                    {
                        SetRator(RatorInit());
                    }
                }
                /// <summary>
                /// With the song list closed, back leaves the map for interface 0. With it open,
                /// back only closes the list.
                /// </summary>
                public override void backAction()
                {
                    if (!_mgoManagerClass.isListActive)
                    {
                        SetRator(this.RatorBackAction(0));
                    }
                    else
                    {
                        SetRator(RatorBackActionList());
                    }
                }
                /// <summary>
                /// Plays the out animations and yields once so they start before isAllAnmEnd is
                /// polled. Otherwise the first check could see no running animation and finish at
                /// once.
                /// </summary>
                public override IEnumerator<Boolean> terminate()
                {
                    base.PlayMgoListAnimation("Out", main._mgoMap);
                    _mgoManagerClass.switching(EventTourObjectSwitch.phase.kListOut);
                    yield return false;
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }
                    _state = eState.kNone;
                    yield break;
                }
                /// <summary>
                /// Touch detection only matters while the move animation plays and the skip flag is
                /// not yet set. Once set, the flag stays set until RatorSdAnimation clears it.
                /// </summary>
                public override void update()
                {
                    if (RapData.EventRapData.tourMapState == Event.kTourMapStateAnimation && !_isAnimationSkip)
                    {
                        this._isAnimationSkip = Input.touchCount > 0;
                    }
                    base.update();
                    // The check on activeInHierarchy keeps a hidden icon from being switched back
                    // on. Once the boost ends the icon is turned off and no longer re-evaluated.
                    if (_cheerObject.activeInHierarchy)
                    {
                        _cheerObject.SetActive(DataManager.isEventGfBoost());
                    }
                }
                /// <summary>
                /// Creates type_ city instances, one per tour stop, each under its own anchor.
                /// type_ must be at least 1, because the SD character is parented to the first
                /// city.
                /// </summary>
                public void setMapCity(int type_)
                {
                    var prefab = ResourceManager.load<GameObject>("Data/UI/Event/Event_City");
                    _listCityObject = new EventTourMapCityAnimation[type_];
                    String padType = Util.padInt2Str(type_);
                    // The root anchor name uses the city count, so a different stop count selects
                    // a different layout on the map.
                    GameObject city = Util.getChild(main._mgoMap.gameObj, Util.replaceMulti(_kCityNameReplaceRoot, new string[] { padType }));
                    for (int i = 0; i < type_; i++)
                    {
                        // Each city goes under LinkCtiy{count}_{index}, with the index from
                        // Util.padInt2Str(i + 1, 2). Its texture is City_ with the index padded to
                        // width 3.
                        _listCityObject[i] =
                            new EventTourMapCityAnimation(NGUITools.AddChild(Util.getChild(city, Util.replaceMulti(_kCityNameReplaceLink, new string[] { padType, Util.padInt2Str(i + 1, 2) })), prefab));
                        _listCityObject[i].gameObject.name = _kCityNameObject;
                        String resrcName = "City_" + Util.padInt2Str(i + 1, 3);
                        _listCityObject[i].texture.mainTexture = ResourceManager.load2(resrcName).LoadAsset(resrcName, typeof(Texture)) as Texture;
                    }
                    _sdObject = NGUITools.AddChild(_listCityObject[0].parent, ResourceManager.load<GameObject>("Data/UI/Event/Event_UISdChr"));
                }
                /// <summary>
                /// Builds the map state from server data unless returning from a live. It then
                /// plays the in animations and fades in if a white fade is showing. Finally it
                /// either breaks out to normal input or opens the song list window.
                /// </summary>
                private IEnumerator<bool> RatorInit()
                {
                    bool isEnd = false;
                    Action act = () => { isEnd = true; };
                    if (!_isLive)
                    {
                        if (!_isAgain)
                        {
                            Event.setBackground(200, false);
                        }
                        else
                        {
                            // A repeated entry starts from a white fade. The fade-in near the end
                            // of this coroutine then runs, because FadeManager.isFadeActive is
                            // true.
                            FadeManager.whiteFadeOut(act);
                            while (!isEnd)
                            {
                                yield return false;
                            }
                        }
                        // If user data is not ready, this yields one frame and then continues with
                        // the setup.
                        if (!GetUserData())
                        {
                            yield return false;
                        }
                        // The scroll view gets one part template, its link and panel objects, and
                        // a row count equal to the server music list length. CreateMusicList fills
                        // the rows.
                        ScrollViewCustomOmitVertical omit = _mgoMapMusicList.gameObj.GetComponent<ScrollViewCustomOmitVertical>();
                        Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
                        parts.Add(ScrollViewCustomDirectionVertical.kDefaultPartsKey, Util.getChild(omit.gameObject, "Parts/Obj_01"));
                        omit.parts = parts;
                        omit.ctrlPath = Util.getChild(omit.gameObject, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
                        omit.panelPath = omit.ctrlPath.transform.parent.gameObject;
                        omit.max = main._server.val.get.musicList.Length;
                        omit.init(); omit.create(this.CreateMusicList);
                        _isAgain = false;
                        // After a clear the character stands on the last city. Otherwise
                        // song_no_status is the stop to play next.
                        if (RapData.EventRapData.tourMapState == Event.kTourMapStateClear)
                            _currentPosition = _listCityObject.Length - 1;
                        else
                            _currentPosition = main._server.data.u_event_tour_start.song_no_status;
                        // The SD character's texture comes from the leader card of the unit locked
                        // for the tour.
                        String loadKey = DM.cardNoToSdChrUiFileName(DM.unitList[Util.padByte2Str(DM.basicInfoData.user.u_card_unit_lock.unit_no)].leader_card_no);
                        Util.getChildComp<UITexture>(_sdObject, _kSdChrUIPath).mainTexture = ResourceManager.load2(loadKey).LoadAsset(loadKey, typeof(Texture)) as Texture;
                        // idx is where the character is drawn at first. In the animation state it
                        // starts one city back, so RatorSdAnimation can walk it forward. For
                        // example, _currentPosition 3 gives idx 2, with a move from city 2 to city
                        // 3.
                        int idx = _currentPosition;
                        if (Event.kTourMapStateAnimation == RapData.EventRapData.tourMapState && idx > 0)
                        {
                            --idx;
                            // The move is only built when a next city exists. If _currentPosition
                            // equals the city count, _moveClass stays unset.
                            if (_currentPosition < _listCityObject.Length)
                                _moveClass = new EventTourMapMove(_listCityObject[idx].parent, _listCityObject[idx + 1].parent, _sdObject);
                        }
                        String dkey = Util.padByte2Str(main._server.data.u_event_tour_start.event_tour_difficulty);
                        // Per-stop song settings for this event and difficulty, keyed by the
                        // 1-based stop number as a string.
                        Dictionary<string, EventTourSong> songTmp = DM.basicInfoData.master.m_event_tour_song[root._keyEventId][Util.padByte2Str(main._server.data.u_event_tour_start.event_tour_difficulty)];
                        for (int i = 0, max = _listCityObject.Length; i < max; ++i)
                        {
                            // Cities from the starting city onward are marked to apply, and only
                            // the starting city plays the on animation.
                            _listCityObject[i].isApplay = (i >= idx);
                            _listCityObject[i].play(idx == i ? EventTourMapCityAnimation.playKey.kNOn : EventTourMapCityAnimation.playKey.kNOff);
                            String key = Util.padInt2Str(i + 1);
                            Util.getChildComp<UISprite>(_listCityObject[i].gameObject, "City_Pedestal").spriteName = "Event_TuPedestal" + Util.padByte2Str(main._server.data.u_event_tour_start.event_tour_difficulty, 2);
                            GameObject damage = Util.getChild(_listCityObject[i].gameObject, "Ctrl_Damage");
                            // The damage label appears only when the rounded rate is not 1. With
                            // damage_rate 200 the rate is 2, and the label shows the damage text
                            // with 2 substituted.
                            int rate = Util.manualCeil(songTmp[key].damage_rate / 100);
                            bool dvis = (rate != 1);
                            if (dvis)
                            {
                                Util.setUILabelTextFromString(damage, "Damage_Panel/Label_Damage", Util.replaceMulti(_damageString, new string[] { Util.padInt2Str(rate) }));
                            }
                            damage.SetActive(dvis);
                            GameObject rankObj = Util.getChild(_listCityObject[i].gameObject, "Ctrl_Clear/Rank_S");
                            // Rank icons appear on stops before song_no_status, or on every stop
                            // once the tour is cleared.
                            rankObj.SetActive(i < main._server.data.u_event_tour_start.song_no_status || RapData.EventRapData.tourMapState == Event.kTourMapStateClear);
                            // The rank is 0 when the stop has no song record or its total_rank is
                            // null. That gives sprite Event_TuIconRank_ followed by the padded 0.
                            byte r = (main._server.data.u_event_tour_song.ContainsKey(key) && main._server.data.u_event_tour_song[key].total_rank != null) ?
                                main._server.data.u_event_tour_song[key].total_rank.Value : (byte)0;
                            rankObj.GetComponent<UISprite>().spriteName = "Event_TuIconRank_" + Util.padByte2Str(r);
                        }
                        // Snaps the character onto the starting city's anchor. RatorSdAnimation
                        // later moves it through _moveClass.
                        _sdObject.transform.parent = _listCityObject[idx].parent.transform;
                        _sdObject.transform.localPosition = Vector3.zero;
                        _hpGauge.set(main._server.data.u_event_tour_start.unit_remaining_hp);
                        root._reward.ctrlClearCount.SetActive(true);
                        _mgoManagerClass.switching(EventTourObjectSwitch.phase.kInit);
                        // Copies the current city into the switcher, so _currentPosition must be
                        // below the city count here.
                        _mgoManagerClass.copy(_listCityObject[_currentPosition]);
                    }
                    else
                    {
                        // Returning from a live keeps the built map and only brings the song list
                        // back.
                        _mgoManagerClass.switching(EventTourObjectSwitch.phase.kListIn);
                    }
                    root.SetTitle(_titleList[main._server.data.u_event_tour_start.event_tour_type]);
                    root.PlayAnimation(root.menuCommon.titlePanel, "In");
                    root.PlayAnimation(root.menuCommon.statusPanel, "In");
                    root.PlayAnimation(root.menuCommon.announcePanel, "Out");
                    root.menuCommon.footerPanelSlideCtrl();
                    PlayMgoListAnimation("In");
                    yield return false;
                    // Waits for the menu animations and the footer slide, so that the fade-in and
                    // input start only after everything is in place.
                    while (!root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd)
                    {
                        yield return false;
                    }
                    if (FadeManager.isFadeActive)
                    {
                        FadeManager.whiteFadeIn(act);
                        isEnd = false;
                        while (!isEnd)
                        {
                            yield return false;
                        }
                    }
                    _isLive = false;
                    // Only the default state hands over control here. The animation and clear
                    // coroutines set _state themselves after RatorInit returns.
                    if (RapData.EventRapData.tourMapState == Event.kTourMapStateDefault)
                    {
                        _state = eState.kBreak;
                        // A pending request to open the song list opens the window right away, and
                        // the request flag is cleared so it fires only once.
                        if (this.main._isOpenMusicList)
                        {
                            main._window.init(EventTourWindow.openType.kOpenMusicList);
                            _state = eState.kWindow;
                            main._isOpenMusicList = false;
                            yield break;
                        }
                    }
                    yield break;
                }
                /// <summary>
                /// Fades to white, plays every out animation and destroys the switcher's objects.
                /// It then resets the map state and background and switches the parent menu to
                /// interface interfaceIndex_. Pass 0 for a plain back and 1 for unit select.
                /// </summary>
                private IEnumerator<bool> RatorBackAction(Int32 interfaceIndex_ = 0)
                {
                    bool isEnd = false;
                    Action act = () => { isEnd = true; };
                    FadeManager.whiteFadeOut(act);
                    while (!isEnd)
                    {
                        yield return false;
                    }
                    PlayMgoListAnimation("Out");
                    root.PlayAnimation(this.main._mgoMap, "Out");
                    // The switcher's terminate phase must start before the wait so its out
                    // animations are included in isAllAnmEnd.
                    _mgoManagerClass.switching(EventTourObjectSwitch.phase.kTerminate);
                    yield return false;
                    while (!root.isAllAnmEnd())
                    {
                        yield return false;
                    }
                    _mgoManagerClass.destroy();
                    // Only after a clear is the event point display refreshed, before the state is
                    // reset to default.
                    if (RapData.EventRapData.tourMapState == Event.kTourMapStateClear)
                    {
                        root._reward.setEventPoint();
                    }
                    RapData.EventRapData.tourMapState = kTourMapStateDefault;
                    Event.setBackground(3, false);
                    // _state is set to none only after the interface switch, so this screen is
                    // done once the next one is chosen.
                    main.SetInterface(interfaceIndex_);
                    _state = eState.kNone;
                    yield break;
                }
                /// <summary>
                /// Runs RatorInit, waits up to one second, then plays the character's out, move and
                /// in animations while walking it from the previous city to the current one. A
                /// touch at any point jumps everything to its end state.
                /// </summary>
                private IEnumerator<bool> RatorSdAnimation()
                {
                    // RatorInit is driven here frame by frame, yielding false each step, so this
                    // coroutine stays in control for its whole run.
                    IEnumerator<bool> rator = RatorInit();
                    while (rator.MoveNext())
                    {
                        yield return false;
                    }
                    rator.Dispose();
                    // Touches made during init are discarded, so only a touch after the map is
                    // shown skips the move.
                    this._isAnimationSkip = false;
                    Stopwatch watch = new Stopwatch();
                    watch.Start();
                    while (watch.Elapsed.TotalSeconds < _kWaitSecond && !this._isAnimationSkip)
                    {
                        yield return false;
                    }
                    watch.Reset();
                    // True once the animator's base layer has played its current state through at
                    // least once, since a normalizedTime of 1 is one full cycle.
                    Func<Animator, bool> func = (anim_) => anim_.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
                    Animator anim = _sdObject.GetComponent<Animator>();
                    Util.playAnimation(anim, Util.AnimationKey.kOut);
                    // Needs _currentPosition of at least 1 and a built _moveClass. That holds only
                    // when RatorInit saw a previous city and a next city.
                    int idx = _currentPosition - 1;
                    // One frame passes after each playAnimation before the animator is read. Until
                    // it updates, GetCurrentAnimatorStateInfo still reports the old state, which
                    // may already be finished.
                    if (!_isAnimationSkip)
                    {
                        yield return false;
                    }
                    while (!func(anim) && !_isAnimationSkip)
                    {
                        yield return false;
                    }
                    Util.playAnimation(anim, Util.AnimationKey.kMove);
                    if (!_isAnimationSkip)
                    {
                        yield return false;
                    }
                    _listCityObject[idx].play(EventTourMapCityAnimation.playKey.kSOut);
                    _listCityObject[idx + 1].play(EventTourMapCityAnimation.playKey.kSIn);
                    if (!_isAnimationSkip)
                    {
                        yield return false;
                    }
                    watch.Start();
                    // _moveClass.move gets the elapsed seconds and returns true when the walk is
                    // done. The old city's clear mark is hidden on every frame of the walk.
                    while (!_moveClass.move(watch.Elapsed.TotalSeconds) && !_isAnimationSkip)
                    {
                        _listCityObject[idx].disableClear();
                        yield return false;
                    }
                    watch.Stop(); watch = null;
                    if (!this._isAnimationSkip)
                    {
                        Util.playAnimation(anim, Util.AnimationKey.kIn);
                        yield return false;
                    }
                    while (!func(anim) && !_isAnimationSkip)
                    {
                        yield return false;
                    }
                    Util.playAnimation(anim, Util.AnimationKey.kLoop);
                    // After a skip the animations may be anywhere, so both cities and the
                    // character are forced to their final states.
                    if (_isAnimationSkip)
                    {
                        _listCityObject[idx].skip(EventTourMapCityAnimation.playKey.kNOn);
                        _listCityObject[idx + 1].skip(EventTourMapCityAnimation.playKey.kSOn);
                        _moveClass.skip();
                    }
                    func = null;
                    // Returning to default makes a later init take the plain path, and kBreak
                    // hands input back to the map.
                    RapData.EventRapData.tourMapState = kTourMapStateDefault;
                    _state = eState.kBreak;
                    yield break;
                }
                /// <summary>
                /// Shows the tour-clear animation and sound over the rebuilt map. It then runs the
                /// reward windows and the story in order, asks whether to continue at the same
                /// difficulty, and leaves to unit select (1) or the first interface (0).
                /// </summary>
                private IEnumerator<Boolean> RatorTourClear()
                {
                    main._server.setRapData();
                    main.SetRewardDataPtInfo();
                    var d = this.main._server.val.get;
                    // The local clear count is incremented first, and the new value is the number
                    // put into the clear-count reward texts below.
                    var stringCount = Util.padUShort2Str((d.clearCount = (ushort)(d.clearCount + 1)));
                    GameObject obj = NGUITools.AddChild(
                        GameObject.Find(LC.k3DViewPath),
                        ResourceManager.load("Data/SS/Tour/Tour_Seiko_Message/Ss_TourSeiko_Message/Prefab/Ss_Tour_seiko") as GameObject
                    );
                    obj.name = Event.kTourClearSSName;
                    // One frame passes between adding the clear object and wrapping it in
                    // SpriteStduioManager.
                    yield return false;
                    SpriteStduioManager ss = new SpriteStduioManager(obj);
                    CueSheet cuesheet = SoundManager.addCueList(_kSECueSheetName, true, DM.seDataPath(_kSECueSheetName));
                    // The map is rebuilt under the clear animation. In this state RatorInit places
                    // the character on the last city and shows every rank.
                    IEnumerator<Boolean> rator = RatorInit();
                    while (rator.MoveNext())
                        yield return false;
                    rator.Dispose();
                    Stopwatch watch = new Stopwatch();
                    watch.Start();
                    // A fixed one-second pause after the map appears before the clear animation
                    // and its sound start.
                    while (watch.Elapsed.TotalSeconds < 1.0)
                        yield return false;
                    ss.play(false, true);
                    cuesheet.play(_kSETourClear, true);
                    while (!ss.isPlayEnd)
                        yield return false;
                    main.SetRewardDataPtInfo();
                    main._window.init(EventTourWindow.openType.kTourClear);
                    _state = eState.kWindow;
                    yield return false;
                    // Reward steps are queued in a fixed order: clear reward, rank reward,
                    // clear-count reward, then story. Each is run to its end before the next
                    // begins.
                    List<IEnumerator<Boolean>> list = new List<IEnumerator<bool>>();
                    if (RapData.EventRapData.tourClearReward.clearReward.Count > 0)
                    {
                        list.Add(Scenes.Menu.SubMenu.Result.Result.ratorRewardWindow(root.menuCommon.GetComponent<EventGetRewardWindow>(), RapData.EventRapData.tourClearReward.clearReward, EventGetRewardWindow.titleType.kEventGrpFes));
                    }
                    if (RapData.EventRapData.tourRankReward.Count > 0)
                    {
                        var setString = new EventGetRewardWindow.EventGetRewardStringClass()
                        {
                            card = LSE.enStr.Event_Event_Tour_Window_08,
                            coins = LSE.enStr.Event_Event_Tour_Window_09,
                            friend = LSE.enStr.Event_Event_Tour_Window_10,
                            other = LSE.enStr.Event_Event_Tour_Window_12
                        };
                        list.Add(Util.GetRewardItemList(root.menuCommon.GetComponent<EventGetRewardWindow>(), EventGetRewardWindow.titleType.kEventTourClear,
                                                    setString, RapData.EventRapData.tourRankReward));
                    }
                    if (null != RapData.EventRapData.tourClearCountReward)
                    {
                        var setString = new EventGetRewardWindow.EventGetRewardStringClass()
                        {
                            replaceCard = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Window_05_New), new string[] { stringCount }),
                            replaceCoins = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Window_06_New), new string[] { stringCount }),
                            replaceFriend = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Window_07_New), new string[] { stringCount }),
                            replaceOther = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(StringIchuManager.getString(LSE.enStr.Event_Event_Tour_Window_08_New), new string[] { stringCount })
                        };
                        var reward = RapData.EventRapData.tourClearCountReward;
                        var title = StringIchuManager.getString(LSE.enStr.Event_Event_Tour_WindowTitle_09);
                        list.Add(Util.GetRewardItemList(root.menuCommon.GetComponent<EventGetRewardWindow>(), title, setString, reward));
                    }
                    if (!String.IsNullOrEmpty(RapData.EventRapData.tourClearReward.clearStory))
                    {
                        list.Add(RatorEventStoryClear());
                    }
                    for (int i = 0; i < list.Count; ++i)
                    {
                        while (list[i].MoveNext())
                            yield return false;
                        list[i].Dispose();
                    }
                    list.Clear();
                    // The clear reward is cleared only after its window has been shown.
                    RapData.EventRapData.tourClearReward.clear();
                    main._window.init(EventTourWindow.openType.kDifficultyContinue);
                    // Preselects the difficulty just cleared. open() is polled until it returns
                    // true, and isEnter then holds the choice.
                    main._window.selectDifficulty = main._server.data.u_event_tour_start.event_tour_difficulty;
                    while (!main._window.open())
                        yield return false;
                    int interfaceIndex = 0;
                    // Continuing passes the same difficulty to the unit select interface at index
                    // 1 of the parent's interface list.
                    if (main._window.isEnter)
                    {
                        (main._interfaceList[1] as EventTourUnitSelect).difficulty = main._server.data.u_event_tour_start.event_tour_difficulty;
                        interfaceIndex = 1;
                    }
                    // Tour values are reset and the unit lock is replaced with empty lock data
                    // before leaving. The next tour starts with no locked unit.
                    main._server.val.get.reset();
                    DM.cardUnitLockUpdate(new CE.CardUnitLockData());
                    rator = RatorBackAction(interfaceIndex);
                    while (rator.MoveNext())
                        yield return false;
                    _state = eState.kNone;
                    // The clear-count reward is nulled only after the back action, because the
                    // window above reads it through RatorTourClear's list.
                    RapData.EventRapData.tourClearCountReward = null;
                    yield break;
                }
                /// <summary>
                /// Opens the one-line story belt with the clear story and yields false until its
                /// close callback fires. It yields true once at the end.
                /// </summary>
                private IEnumerator<Boolean> RatorEventStoryClear()
                {
                    bool ret = false;
                    WindowManager.belt1LineScrollOpen("map", RapData.EventRapData.tourClearReward.clearStory, () =>
                    {
                        ret = true;
                    });
                    while (!ret)
                        yield return false;
                    yield return true;
                }
            }
        }
    }
}
