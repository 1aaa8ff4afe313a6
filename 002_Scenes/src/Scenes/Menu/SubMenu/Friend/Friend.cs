using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using PrideRia;

using Common.Network.Request;
using Common.Data.Server;
using Common.Data.Server.Common;

namespace Scenes.Menu.SubMenu.Friend
{
    /// <summary>
    /// Sub-scene controller that owns the six screen objects, the shared server, view and display
    /// helpers, and the sort setting of each screen; the nested classes reach its private members
    /// through their main or root references, so most of the state below is shared between them.
    /// </summary>
    public sealed class Friend :SubMenuCommon
    {
        /// <summary>
        /// Anchor names are joined with a panel name by GetMenuGameObject to find panels under the
        /// root object, for example "AnchorRightTop/Friend_Top".
        /// </summary>
        private const string _kAnchorRightTop = "AnchorRightTop";
        private const string _kAnchorLeftTop = "AnchorLeftTop";
        private const string _kAnchorCenter = "AnchorCenter";
        /// <summary>
        /// Display cap for the sent and received request counters on the top screen and the fixed
        /// maximum shown for the message box; with 120 pending requests GetFriendNum reports 99.
        /// </summary>
        private const int _kMaxFriend = 99;
        private const byte _kMaxMessageBox = 99;
        /// <summary>
        /// Screen indexes into _interfaceList and _sortData; FriendTop stores these same values in
        /// its buttons, so a click on the list button switches to index 1.
        /// </summary>
        private const int _kInterfaceIndexTop = 0;
        private const int _kInterfaceIndexList = 1;
        private const int _kInterfaceIndexSearch = 2;
        private const int _kInterfaceIndexRequest = 3;
        private const int _kInterfaceIndexApproval = 4;
        private const int _kInterfaceIndexMessage = 5;
        /// <summary>
        /// Length of _interfaceList, and also the bound of the loop in subStart that fills
        /// _sortData.
        /// </summary>
        private const int _kInterfaceIndexLimit = 6;
        /// <summary>
        /// Sound key passed to commonSePlay when a Tresbien icon is clicked.
        /// </summary>
        private const string _kSECommonTres = "9";
        /// <summary>
        /// Voice number passed to kumaVoicePlay once the Tresbien animation starts in
        /// FriendActionInclusion.RatorTresbien.
        /// </summary>
        private const int _kPlayVoiceTres = 109;
        /// <summary>
        /// Sort numbers 8 to 12 are named here; 1 to 7 appear as literals in the switches of
        /// setViewCommonIconStatus and FriendScrollViewSC.init, and the sort window offers the keys
        /// 1 to 12 together.
        /// </summary>
        private const byte _kSortNoRank = 8;
        private const byte _kSortNoLogin = 9;
        private const byte _kSortNoFriend = 10;
        private const byte _kSortNoUsed = 11;
        private const byte _kSortNoSupport = 12;

        /// <summary>
        /// Set from outside before the scene opens so that subSceneInit starts on the message box
        /// instead of the top screen; subSceneInit clears both flags once it has read them, and
        /// moveApproval wins when both are set.
        /// </summary>
        public static bool moveMessageBox;
        public static bool moveApproval;
        /// <summary>
        /// These three counters are written only by the light friend-info request
        /// (RatorGetFriendListCountLight), which getFriendDataList starts.
        /// </summary>
        public static byte newMessage;
        public static ushort newApproval;
        public static bool isNewApproval;

        // メイン
        private GameObject _mainObject;

        // 共通
        private GameObject _goBeforeTitleObject;
        /// <summary>
        /// True while a user action holds the touch lock; ToggleTouch(true) refuses to take the
        /// lock again while it is set, which is how concurrent clicks are dropped.
        /// </summary>
        private bool _boolActionActive;
            

        /// <summary>
        /// All six screens, created once in subSceneInit; _interface is the one ProcessMain updates
        /// and is replaced only through SetInterface.
        /// </summary>
        private IFriend[] _interfaceList;
        private IFriend _interface;
        /// <summary>
        /// Single request runner; FriendActionInclusion hands this same instance to every window,
        /// so a window's submit and a screen's submit read and write the same value object.
        /// </summary>
        private FriendSubmitServer _server;
        private FriendScrollView _view;
        /// <summary>
        /// One SortData per screen index; the scroll panels read it through sortIndex, and the sort
        /// window and order button write it.
        /// </summary>
        private SortData[] _sortData;
        private FriendCardInfoClass _cardInfo;
        private FriendActionInclusion _inclusion;
        private FriendDisplayInclusion _display;
        /// <summary>
        /// Card detail panel of the common menu, located in subSceneInit; its IsActive() decides
        /// whether back actions close the detail first.
        /// </summary>
        private Scenes.Menu.CommonMenu.MenuCmnCardInfo _detailInfo;

        /// <summary>
        /// Set in subStart and returned by getInstance, so it refers to the last Friend that ran
        /// subStart.
        /// </summary>
        private static Friend _instance;

        public Friend()
        {
        }

        /// <summary>
        /// Starts the per-frame loop; the loop stops when subSceneTerminate nulls _interface.
        /// </summary>
        public override void subSceneStartFunc()
        {
            PrideRia.Sys.Log("サブシーン[フレンド]スタート");
            StartCoroutine(ProcessMain());
        }

        /// <summary>
        /// Caches the root object, instantiates the title prefab under the common title panel with
        /// every child hidden so SetTitle can later show exactly one, and resets each screen's sort
        /// to last login with order 1.
        /// </summary>
        public override void subStart()
        {
            _instance = this;
            _mainObject = Common.Util.getChild(gameObject, _kRoot);

            _goTitle = NGUITools.AddChild(GameObject.Find("MenuCmn/" + CommonMenu.MenuCmnConst.kTitlePanelLinkPath), Common.ResourceManager.load<GameObject>("Data/UI/Friend/Friend_TitleName"));

            // Hides every title child now; SetTitle turns on one at a time and remembers it in
            // _goBeforeTitleObject.
            for(int i = 0, end = _goTitle.transform.childCount; i < end; i++)
            {
                _goTitle.transform.GetChild(i).gameObject.SetActive(false);
            }

            _goBeforeTitleObject = null;
            // Six entries, one per screen index from 0 to 5, matching _kInterfaceIndexLimit.
            _sortData = new SortData[6];
            for(int i = 0; i < _kInterfaceIndexLimit; i++)
            {
                // Default sort is last login with order 1, the same order the sort window assigns
                // when the user picks last login again.
                _sortData[i] = new SortData(_kSortNoLogin, 1);
            }
        }

        public override void subDestroy()
        {
            PrideRia.Sys.Log("Shop:Destroy");
        }


        /// <summary>
        /// Drives the current screen once per frame; because _interface is re-read each pass, a
        /// SetInterface call inside update() takes effect on the next frame.
        /// </summary>
        private IEnumerator ProcessMain()
        {
            // Ends when _interface becomes null, which subSceneTerminate does after destroying
            // everything.
            while(_interface != null)
            {
                _interface.update();
                yield return false;
            }
            yield break;
        }

        /// <summary>
        /// Plays the out animations of the current screen and of the sub-scene, waits for them and
        /// for the detail panel to close if it was open, then destroys the screens, view and
        /// display and drops every reference.
        /// </summary>
        public override IEnumerator subSceneTerminate()
        {
            _interface.uiOut();
            MoveSubSceneOutAnimation();
            bool end = true;
            Action act = null;

            // If the detail panel is showing, end stays false until InfoOut calls back, so the
            // loop below also waits for the detail out animation.
            if(_detailInfo.IsActive())
            {
                end = false;
                act = () => {end = true;};

                _detailInfo.InfoOut(_kAnimationOut, act);

            }

            // Waits on both conditions: the menu animations from uiOut and
            // MoveSubSceneOutAnimation, and the detail panel callback.
            while(!isAllAnmEnd() || !end)
            {
                yield return null;
            }

            // Every screen, the scroll view and the display cache are destroyed before the
            // references are nulled, because destroy() uses their own fields.
            for(int i = 0; i < _interfaceList.Length; i++)
            {
                _interfaceList[i].destroy();
            }

            _view.destroy();
            _display.destroy();
            _interfaceList = null;
            _interface = null;
            _server = null;
            _cardInfo = null;
            _inclusion = null;
            _display = null;
            _detailInfo = null;
            _view = null;
            _goTitle.SetActive(false);
            // Clearing the cached friend data means the next visit loads it again through the
            // kFriendData request.
            Common.DataManager.friendData = null;
            // Releases the action lock, then switches the no-touch state back on, the same call
            // ToggleTouch(true) makes while an action runs.
            ToggleTouch(false);
            Common.NoTouchManager.noTouchEnable(true);
            yield break;
        }

        /// <summary>
        /// Takes the touch lock, starts the music, creates the six screens (each awake() runs
        /// here), picks the first screen, then builds the helpers, the announcement texts and the
        /// detail panel reference.
        /// </summary>
        public override IEnumerator subSceneInit()
        {
            ToggleTouch(true);

            menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
            menuCommon.bgm.play("1");
            // Each GetInterfaceData call sets main and runs awake(), so every screen has found its
            // UI objects before any of them is initialised.
            _interfaceList = new IFriend[_kInterfaceIndexLimit]; 
            _interfaceList[_kInterfaceIndexTop] = GetInterfaceData<FriendTop>();
            _interfaceList[_kInterfaceIndexList] = GetInterfaceData<FriendList>();
            _interfaceList[_kInterfaceIndexSearch] = GetInterfaceData<FriendSearch>();
            _interfaceList[_kInterfaceIndexRequest] = GetInterfaceData<FriendRequest>();
            _interfaceList[_kInterfaceIndexApproval] = GetInterfaceData<FriendApproval>();
            _interfaceList[_kInterfaceIndexMessage] = GetInterfaceData<FriendMessage>();
            // Starts on the top screen unless a flag from outside asks for the approval list or
            // the message box.
            int index = _kInterfaceIndexTop;

            if(moveApproval)
            {
                index = _kInterfaceIndexApproval;
            }
            else if(moveMessageBox)
            {
                index = _kInterfaceIndexMessage;
            }

            // A screen entered directly has not had the top screen load the full friend data, so
            // isGetList makes its RatorInit request kFriendData first.
            if(index != _kInterfaceIndexTop)
            {
                _interfaceList[index].isGetList = true;
            }

            // SetInterface only stores the screen's RatorInit; nothing of it runs until
            // ProcessMain's first update, which is why _server, _view and the others created below
            // are ready when it does.
            SetInterface(index);
            moveApproval = false;
            moveMessageBox = false;

            _server = new FriendSubmitServer();
            _cardInfo = new FriendCardInfoClass();
            _view = new FriendScrollView(this);
            _inclusion = new FriendActionInclusion(this);
            _display = new FriendDisplayInclusion(this);
            // Announcement text keyed by each screen's kAnnounceKey; screens later show theirs
            // with oneLineInfoPlay(kAnnounceKey); the top screen's text is empty.
            Dictionary<string, string> announceList = new Dictionary<string, string>();
            announceList.Add(FriendTop.kAnnounceKey, string.Empty);
            announceList.Add(FriendList.kAnnounceKey, Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_Announce_FriendList));
            announceList.Add(FriendSearch.kAnnounceKey, Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_Announce_FriendSearch));
            announceList.Add(FriendRequest.kAnnounceKey, Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_Announce_FriendRequest));
            announceList.Add(FriendApproval.kAnnounceKey, Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_Announce_FriendPending));
            announceList.Add(FriendMessage.kAnnounceKey, Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_Announce_MessageBox));

            menuCommon.oneLineInfoEntry(announceList, null);
            // The detail panel lives under the common menu's center anchor, outside this
            // sub-scene's root.
            _detailInfo = GameObject.Find("MenuCmn/" + CommonMenu.MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo").GetComponent<Scenes.Menu.CommonMenu.MenuCmnCardInfo>();

            yield return false;
            
            // Hides the list panel and registers the row part objects with the recycling scroll
            // view.
            _view.deactivate();

            bool wait = false;

            // ケモの生成
            menuCommon.character.createSceneTorkAsync(8001,
                () => 
                {
                    wait = false;
                }
            );

            while(wait) yield return null;
        }

        /// <summary>
        /// Back is ignored while an action holds the touch lock; otherwise the current screen
        /// decides what back means.
        /// </summary>
        public override void backButtonAcitonFunc()
        {
            if(!ToggleTouch(true)) return;
                
            _interface.backButton();
        }

        /// <summary>
        /// Steps subSceneTerminate by hand, waiting one frame per step, so that the termination
        /// work runs inside this enumerator.
        /// </summary>
        public override IEnumerator sceneTerminate()
        {
            IEnumerator rator = subSceneTerminate();

            while(rator.MoveNext())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Returns the instance stored by the latest subStart, which can be null before any has
        /// run.
        /// </summary>
        public static Friend getInstance() { return _instance; }

        /// <summary>
        /// Coroutine for other callers: sends the light friend-info request with its own
        /// FriendSubmitServer, which fills newApproval, newMessage and isNewApproval, and returns
        /// to the title if the request was aborted.
        /// </summary>
        public IEnumerator getFriendDataList()
        {
            FriendSubmitServer server = new FriendSubmitServer();

            server.init(FriendSubmitServer.submitType.kFriendListLight);

            // submit() advances the request one step per call and returns true when it has
            // finished, successful or not.
            while(!server.submit())
            {
                yield return false;
            }

            if(server.isAbort)
            {
                MoveTitle();
                
                // After MoveTitle, waits _kWaitLimit frames before the coroutine ends.
                for(int i = 0; i < _kWaitLimit; i++)
                {
                    yield return false;
                }
            }
        }

        /// <summary>
        /// main must be assigned before awake(), because the awake overrides call
        /// main.GetMenuGameObject and other members of the owner.
        /// </summary>
        private T GetInterfaceData<T>() where T : class, IFriend, new ()
        {
            T ret = new T();
            ret.main = this;
            ret.awake();
            return ret;
        }

        private string[] GetAnimationKey()
        {
            // The order of these four keys is the order getMenuGameObject receives for the off,
            // on, in and out animations.
            return new string[] {_kAnimationOff, _kAnimationOn, _kAnimationIn, _kAnimationOut};
        }

        /// <summary>
        /// Takes (true) or releases (false) the action lock and returns true only when the lock was
        /// changed by this call and no click action is pending in the common menu. Nothing changes
        /// while menuCommon.status.isClickPanel is set. Taking while free sets _boolActionActive
        /// and no-touch on and returns true; taking again returns false, which makes click handlers
        /// return early. Releasing sets both false, except that a pending isClickAction forces the
        /// stored value to true and the result to false.
        /// </summary>
        private bool ToggleTouch(bool active_)
        {
            bool ret = false;

            if(!menuCommon.status.isClickPanel)
            {
                // Reads as (active_ && !_boolActionActive) || !active_: a take only goes through
                // when the lock is free, and a release always goes through.
                if(active_ && !_boolActionActive || !active_)
                {
                    // A pending click action in the common menu keeps the lock on even during a
                    // release.
                    if(menuCommon.isClickAction)
                    {
                        active_ = true;
                    }

                    _boolActionActive = active_;
                    Common.NoTouchManager.noTouchEnable(active_);

                    ret = true;
                }
            }

            // Reports failure whenever the common menu has a click action pending, even if the
            // state was written above.
            if(menuCommon.isClickAction)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Switches screens by storing the new one and queuing its RatorInit; the work starts on
        /// the next update, and the old screen's state is left as it was.
        /// </summary>
        private void SetInterface(int index_)
        {
            _interface = _interfaceList[index_];
            _interface.init();
        }

        /// <summary>
        /// Hides the previously shown title child and shows the child named titleName_, such as
        /// "TitleList"; getChild must find that name or SetActive on the result fails.
        /// </summary>
        private void SetTitle(string titleName_)
        {
            if(_goBeforeTitleObject != null)
            {
                _goBeforeTitleObject.SetActive(false);
            }

            _goBeforeTitleObject = Common.Util.getChild(_goTitle, titleName_);
            _goBeforeTitleObject.SetActive(true);
            _goTitle.SetActive(true);
        }

        /// <summary>
        /// Looks up anchor_/name_ under the root, for example "AnchorCenter/Friend_Search", and
        /// wraps it with the four animation keys.
        /// </summary>
        private MenuGameObject GetMenuGameObject(string anchor_, string name_)
        { 
            return Common.Util.getMenuGameObject(Common.Util.getChild(_mainObject, anchor_+ "/" + name_), GetAnimationKey()); 
        }

        /// <summary>
        /// Target of the EventDelegate built by name in FriendSearch.awake ("OnPressAction"), so
        /// renaming this method breaks long press on the search result; it forwards to the current
        /// screen.
        /// </summary>
        private void OnPressAction(bool press_)
        {
            _interface.onPress(press_);
        }

        /// <summary>
        /// Finds the newest message whose number is above the stored max_message_no and puts it in
        /// _server.value.messageUpdateNo, returning true when such a message exists. Example:
        /// stored max 40 and messages 38, 41, 45 give 45 first, messageUpdateNo becomes 45 and the
        /// result is true. With no newer message the field keeps the stored max, or 0 when it is
        /// null.
        /// </summary>
        private bool SetMessageBoxNo()
        {
            // A null max_message_no compares as long.MinValue, so every message counts as newer.
            var query = from re in Common.DataManager.messageInfo().list.Values
                     where re.message_no > (Common.DataManager.messageInfo().max_message_no ?? long.MinValue)
                     orderby re.message_no descending
                     select re;
            FriendMessageListData get_num = Common.Util.GetEnumeratorFirst<FriendMessageListData>(query.GetEnumerator());
            // Sets the stored maximum first so the field holds a defined value even when no newer
            // message is found.
            _server.value.messageUpdateNo = Common.DataManager.messageInfo().max_message_no != null ? (long)Common.DataManager.messageInfo().max_message_no : 0L;

            bool ret = false;

            if(get_num != null && _server.value.messageUpdateNo != get_num.message_no)
            {
                _server.value.messageUpdateNo = get_num.message_no;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Value type: reading it through a property or a local gives a copy, so writes go through
        /// the array element, as in _sortData[i].order = ....
        /// </summary>
        private struct SortData
        {
            public byte sort;
            public byte order;
            public SortData(byte sort_, byte order_)
            {
                this.sort = sort_;
                this.order = order_;
            }
        }

        /// <summary>
        /// Writes the friend-specific values onto the card icon through TypeValue; each writer pads
        /// the number to a string and passes its own slot argument, and hp also prefixes _kLblHP.
        /// </summary>
        private class FriendCardInfoClass : Common.CardInfoClass
        {
            public FriendCardInfoClass() { }
            public override void hp(uint val_) { TypeValue(_kLblHP + Common.Util.padUint2Str(val_), 4); }

            public void friendDuring(uint val_) { TypeValue(Common.Util.padUint2Str(val_), 9); }
            public void friendUseCount(int val_) { TypeValue(Common.Util.padInt2Str(val_), 6); }
            public void supportUseCount(int val_) { TypeValue(Common.Util.padInt2Str(val_), 7); }
        }

        /// <summary>
        /// Runs one user action to its end: either a confirm window on kWindow, or a request
        /// coroutine that moves between kRator and kSubmit. Callers call init(), set extra fields
        /// on val, then poll update() each frame until it returns true and read isEnter to see
        /// whether the action went through.
        /// </summary>
        private class FriendActionInclusion
        {
            private Friend _main;
            private eState _state;
            private IEnumerator<bool> _rator;
            private FriendWindowSC _window;
            /// <summary>
            /// Seven action types share one FriendWindow instance, so init() reconfigures it each
            /// time; the search, Tresbien and decide actions have no entry because they only run a
            /// request.
            /// </summary>
            private Dictionary<ActionType, FriendWindowSC> _windowList;
            private bool _isEnd;
            private bool _isSubmitEnd;
            private bool _isWindowEnd;

            public FriendActionInclusion(Friend main_)
            {
                _main = main_;

                val = new FriendActionInclusionDataClass();

                _windowList = new Dictionary<ActionType, FriendWindowSC>();
                _windowList.Add(ActionType.kFriendMessage, new FriendWindowMessageBox());

                FriendWindow sc = new FriendWindow();
                _windowList.Add(ActionType.kFriendRelease, sc);
                _windowList.Add(ActionType.kFriendDeny, sc);
                _windowList.Add(ActionType.kFriendCancel, sc);
                _windowList.Add(ActionType.kFriendRequest, sc);
                _windowList.Add(ActionType.kCopy, sc);
                _windowList.Add(ActionType.kDelete, sc);
                _windowList.Add(ActionType.kDeleteAll, sc);
                            
                // Every window submits through the owner's server, so results land in the same
                // value object the screens read.
                foreach(FriendWindowSC window in _windowList.Values)
                {
                    window.server = _main._server;
                }
            }

            /// <summary>
            /// Parameters for the next action. init() copies sendId and sendMessageId into the
            /// server and then clears them together with obj, so ids must be added before init()
            /// and obj set after it; publicId is not cleared.
            /// </summary>
            public FriendActionInclusionDataClass val{get;set;} 
            /// <summary>
            /// True when the request path reached EndFunc or the window reported isEnter; == binds
            /// tighter than ||, so this is _isSubmitEnd || (_isWindowEnd == true).
            /// </summary>
            public bool isEnter
            {
                get
                {
                    bool end = true;
                    return _isSubmitEnd || _isWindowEnd == end;
                }
            }
            /// <summary>
            /// One frame of the action; returns _isEnd, which callers treat as finished.
            /// </summary>
            public bool update()
            {
                switch(_state)
                {
                    // Steps the request coroutine; the coroutine itself moves the state to
                    // kSubmit, and on success control comes back here to resume it after its
                    // yield.
                    case eState.kRator:
                        if(!_rator.MoveNext())
                        {
                            _rator.Dispose();
                            _rator = null;
                        }
                        break;

                    case eState.kSubmit:
                        // On a finished but failed request the action ends with _isSubmitEnd still
                        // false, so isEnter stays false and callers skip their success callback.
                        if(_main._server.submit())
                        {
                            if(_main._server.success)
                            {
                                _state = eState.kRator;
                            }
                            else
                            {
                                _isEnd = true;
                            }
                        }
                        break;

                    case eState.kWindow:
                        // openWindow() returns true when the window sequence has ended; the
                        // window's own isEnter becomes the result of the action.
                        if(_window.openWindow())
                        {
                            if(!_main._server.isAbort)
                            {
                                _isWindowEnd = _window.isEnter;
                                _isEnd = true;
                            }
                            else
                            {
                                // On an aborted request the state parks in kNone and _isEnd is not
                                // set here.
                                _state = eState.kNone;
                            }
                        }
                        break;
                }

                return _isEnd;
            }

            /// <summary>
            /// Prepares a new action: picks the window for window-based types, sets the state
            /// (kWindow by default, kRator for the three request-only types), copies id lists into
            /// the server, stores playerId_ and resets val and the end flags. playerId_ defaults to
            /// 0 for actions that do not target a player.
            /// </summary>
            public void init(ActionType type_, uint playerId_ = 0)
            {
                // Only window-based types have an entry in _windowList; looking up a request-only
                // type there would throw, hence the skip.
                switch(type_)
                {
                    case ActionType.kFriendSearch:
                    case ActionType.kTresbien:
                    case ActionType.kFriendDecide:
                        break;

                    default:
                        _window = _windowList[type_];
                        break;
                }

                _state = eState.kWindow;

                switch(type_)
                {
                    // The message window sends to messagePublicId, filled here from val.sendId,
                    // which callers fill before calling init().
                    case ActionType.kFriendMessage:
                        ((FriendWindowMessageBox)_window).init(FriendWindowMessageBox.openType.kSend); 
                        _main._server.value.copy(val.sendId, _main._server.value.messagePublicId);
                        break;

                    case ActionType.kFriendRelease:
                        ((FriendWindow)_window).init(FriendWindow.openType.KRelease);
                        break;

                    // Request-only types replace the default kWindow with their coroutine.
                    case ActionType.kTresbien:
                        _rator = RatorTresbien();
                        _state = eState.kRator;
                        break;

                    case ActionType.kFriendDecide:
                        _rator = RatorFriendApprovalDecide();
                        _state = eState.kRator;
                        break;
                
                    case ActionType.kFriendDeny:
                        ((FriendWindow)_window).init(FriendWindow.openType.KDeny);
                        break;

                    case ActionType.kFriendCancel:
                        ((FriendWindow)_window).init(FriendWindow.openType.kCancel);
                        break;

                    case ActionType.kFriendSearch:
                        _rator = RatorFriendSearch();
                        _state = eState.kRator;
                        break;

                    case ActionType.kFriendRequest:
                        ((FriendWindow)_window).init(FriendWindow.openType.kRequest);
                        break;

                    case ActionType.kCopy:
                        ((FriendWindow)_window).init(FriendWindow.openType.kCopy);
                        break;

                    // Single and all-delete both copy val.sendMessageId; they differ only in the
                    // window text and in how many ids the caller added.
                    case ActionType.kDelete:
                        ((FriendWindow)_window).init(FriendWindow.openType.kDelete);
                        _main._server.value.copy(val.sendMessageId, _main._server.value.messageId);
                        break;

                    case ActionType.kDeleteAll:
                        ((FriendWindow)_window).init(FriendWindow.openType.kDeleteAll);
                        _main._server.value.copy(val.sendMessageId, _main._server.value.messageId);
                        break;
                }

                // Set after the switch, so the window or coroutine reads it later when the request
                // is actually built.
                _main._server.value.playerId = playerId_;
                val.init();
                _isEnd = false;
                _isSubmitEnd = false;
                _isWindowEnd = false;
            }

            public void destroy()
            {
                _windowList.Clear();
                _windowList = null;
            }

            /// <summary>
            /// First step starts the Tresbien request and hands the frames to kSubmit; after
            /// success it plays the Tresbien animation on the clicked row (val.obj), shows the
            /// points returned by the server, plays the voice and waits until the animation's
            /// normalized time reaches 1 before ending.
            /// </summary>
            private IEnumerator<bool> RatorTresbien()
            {
                _main._server.init(FriendSubmitServer.submitType.kTresbien);
                _state = eState.kSubmit;
                yield return false;

                // val.obj is the row the user clicked; the click handlers set it after init(),
                // because init() clears it.
                UnityEngine.Animator animTres = Common.Util.getChildComp<UnityEngine.Animator>(val.obj, "Ctrl_Tresbien");
                Common.Util.playAnimation(animTres, Common.Util.AnimationKey.kOn);
                // tresbienPt was written by the request's success callback, so it holds the points
                // for this click.
                Common.Util.setUILabelTextFromString(Common.Util.getChild(animTres.gameObject, "Ctrl_FrePt/Label_PtNum"), Common.Util.padUShort2Str(_main._server.value.tresbienPt));
                yield return false;
                Common.ResidentCueManager.kumaVoicePlay(_kPlayVoiceTres);

                while(animTres.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                {
                    yield return false;
                }

                EndFunc();
                yield break;
            }

            /// <summary>
            /// The whole action is the request: start it, wait through kSubmit, then end.
            /// </summary>
            private IEnumerator<bool> RatorFriendApprovalDecide()
            {
                _main._server.init(FriendSubmitServer.submitType.kFriendDecide);
                _state = eState.kSubmit;
                yield return false;
                EndFunc();
                yield break;
            }

            private IEnumerator<bool> RatorFriendSearch()
            {
                _main._server.init(FriendSubmitServer.submitType.kFriendSearch);
                // publicId is read here, when the coroutine first runs, so the value FriendSearch
                // sets after init() is the one sent.
                _main._server.value.publicId = val.publicId;

                _state = eState.kSubmit;
                yield return false;
                EndFunc();
                yield break;
            }

            /// <summary>
            /// Marks the request path as finished so isEnter reports true.
            /// </summary>
            private void EndFunc()
            {
                _state = eState.kNone;
                _isEnd = true;
                _isSubmitEnd = true;
            }

            private enum eState
            {
                kNone = 0,
                kRator,
                kWindow,
                kSubmit
            }

            /// <summary>
            /// Argument holder filled by screens and cleared by FriendActionInclusion.init().
            /// </summary>
            public class FriendActionInclusionDataClass
            {
                public FriendActionInclusionDataClass()
                {
                    sendId = new List<uint>();
                    sendMessageId = new List<long>();
                }

                public List<uint> sendId {get;set;}
                public List<long> sendMessageId {get;set;}
                public uint publicId{get;set;}
                public GameObject obj{get;set;}

                public void init()
                {
                    sendId.Clear();
                    sendMessageId.Clear();
                    obj = null;
                }
            }

            public enum ActionType
            {
                kNone = 0,
                kFriendMessage,                
                kFriendRelease,
                kTresbien,
                kFriendDecide,
                kFriendDeny,
                kFriendCancel,
                kFriendSearch,
                kFriendRequest,
                kCopy,
                kDelete,
                kDeleteAll,
            }
        } 

        /// <summary>
        /// Received-request screen: optionally loads the full friend data, sends the approval-list
        /// update, then hands the frames to the scroll view.
        /// </summary>
        private class FriendApproval : FriendSC
        {
            public const string kAnnounceKey = "FriendApproval";
            public FriendApproval() : base() {}

            public override void awake()
            {
                base.awake();
            }

            /// <summary>
            /// All list screens delegate back to the view, which closes the detail panel first when
            /// it is open.
            /// </summary>
            public override void backButton()
            {
                main._view.backAction();
            }

            /// <summary>
            /// Each yield after setting kSubmit lets FriendSC.update run the request;
            /// SubmitCallBack sets kRator again so execution continues after the yield.
            /// </summary>
            protected override IEnumerator<bool> RatorInit()
            {
                if(isGetList)
                {
                    main._server.init(FriendSubmitServer.submitType.kFriendData);

                    _state = eState.kSubmit;
                    yield return false;

                    // Cleared so that a later return to this screen does not load the full data
                    // again.
                    isGetList = false;
                }

                main.SetTitle("TitleApproval");
                main._server.init(FriendSubmitServer.submitType.kFriendApprovalUpdate);

                _state = eState.kSubmit;
                yield return false;
                main.menuCommon.footerPanelSlideCtrl();

                // From here FriendSC.update only forwards frames to _view in state kView.
                main._view.init(FriendScrollView.kInterfaceIndexApproval); 
                _state = eState.kView;              
                yield break;
            }
        }

        /// <summary>
        /// Fills a row object from a FriendListInfoData and binds its buttons to copies of the
        /// row's action object, one copy per button type; also caches card textures by card id for
        /// the life of the scene.
        /// </summary>
        private class FriendDisplayInclusion
        {
            /// <summary>
            /// Button action types stored in FriendDisplayInclusionActionClass.type; every
            /// ClickAction handler switches on these to choose the FriendActionInclusion action.
            /// </summary>
            public const int kButtonActionTypeMessage = 0;
            public const int kButtonActionTypeTresbien = 1;
            public const int kButtonActionTypeRelease = 2;
            public const int kButtonActionTypeRequestCancel = 3;
            public const int kButtonActionTypeApprovalDecide = 4;
            public const int kButtonActionTypeApprovalDeny = 5;
            public const int kButtonActionTypeSearchRequest = 6;
            public const int kButtonActionTypeMessageDelete = 7;

            /// <summary>
            /// Child object names of the row buttons, used both to attach clicks and to show or
            /// hide buttons.
            /// </summary>
            public const string kButtonCtrlMessage = "Ctrl_BtnMessage";
            public const string kButtonCtrlIcon = "Ctrl_BtnIcon";
            public const string kButtonCtrlRelease = "Ctrl_BtnRelease";
            public const string kButtonCtrlDecide = "Ctrl_BtnApproval";
            public const string kButtonCtrlDeny = "Ctrl_BtnDenial";
            public const string kButtonCtrlCancel = "Ctrl_BtnCancel";
            public const string kButtonCtrlRequest = "Ctrl_BtnRequest";
            public const string kButtonCtrlDelete = "Ctrl_BtnDelete";

            private Friend _main;
            /// <summary>
            /// Card id to texture; entries are added on first load and kept until destroy().
            /// </summary>
            private Dictionary<ushort, Texture> _textList;
            public FriendDisplayInclusion(Friend main_)
            {
                _main = main_;
                _textList = new Dictionary<ushort, Texture>();
            }

            public void destroy()
            {
                _textList.Clear();
                _textList = null;
            }

            /// <summary>
            /// Copies ids into the row's action object, sets the card image and the name, rank,
            /// profile and last-login labels, then the icon status for the sort in use.
            /// </summary>
            public void setViewCommonData(FriendDisplayInclusionActionClass ac_, FriendListInfoData info_, byte sort_)
            {
                GameObject obj = ac_.obj;
                ac_.playerId = info_.player_id;
                ac_.publicId = info_.public_id;

                SetCharacterTexture(ac_.pbase, info_.card.card_id);
                Common.Util.setUILabelTextFromString(Common.Util.getChild(obj, "Label_Name"), info_.player_name);
                Common.Util.setUILabelTextFromString(Common.Util.getChild(obj, "Label_RankNum"), Common.Util.padUShort2Str(info_.player_rank));
                Common.Util.setUILabelTextFromString(Common.Util.getChild(obj, "Label_Profile"),  info_.self_introduction);

                int year = 0;
                string text = string.Empty;

                // calcDiffDate fills a number and a unit text for the time since last login; the
                // number goes into its own label and the text is substituted into the date string.
                Common.TimeManager.calcDiffDate(ref year, ref text, info_.last_login);
                Common.Util.setUILabelTextFromString(Common.Util.getChild(obj, "Label_DateNum"), Common.Util.padInt2Str(year));
                Common.Util.setUILabelTextFromString(Common.Util.getChild(obj, "Label_Date"), Common.Util.replaceMulti(Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_LabelS_Date), text));
                setViewCommonIconStatus(ac_, info_, sort_);
            }

            /// <summary>
            /// Shows on the card icon the value that matches the current sort, so sorting by wild
            /// shows wild and sorting by friend period shows days; the rank mark is set for every
            /// sort.
            /// </summary>
            public void setViewCommonIconStatus(FriendDisplayInclusionActionClass ac_, FriendListInfoData info_, byte sort_)
            {
                _main._cardInfo.set(ac_.ibase, ac_.pbase, false);
                global::Common.Data.Client.FriendCardStatus pkt = Common.DataManager.friendStatus(info_);
                _main._cardInfo.rankMark(pkt.rarity);

                switch(sort_)
                {
                    case 1 :
                        _main._cardInfo.rarity(pkt.card_type, pkt.rarity);
                        _main._cardInfo.level(info_.card.card_level);
                        break;

                    case 2 :
                    case 3 :
                    case Friend._kSortNoRank :
                    case Friend._kSortNoLogin :
                        _main._cardInfo.level(info_.card.card_level);
                        break;

                    case 4 :
                        _main._cardInfo.wild(pkt.wild());
                        break;

                    case 5 :
                        _main._cardInfo.pop(pkt.pop());
                        break;

                    case 6 :
                        _main._cardInfo.cool(pkt.cool());
                        break;

                    case 7 :
                        _main._cardInfo.hp(pkt.hp());
                        break;

                    case Friend._kSortNoFriend :
                        // A missing friend_duration counts as 0 seconds before conversion to days,
                        // with 9999u passed as the second argument to secondToDay.
                        _main._cardInfo.friendDuring(Common.TimeManager.secondToDay(info_.friend_duration ?? 0, 9999u));
                        break;

                    case Friend._kSortNoUsed :
                        _main._cardInfo.friendUseCount(info_.support_active_count);
                        break;

                    case Friend._kSortNoSupport :
                        _main._cardInfo.supportUseCount(info_.support_passive_count);
                        break;
                }
            }

            /// <summary>
            /// Binds each button to its own copy of act_ carrying that button's type, so one shared
            /// click handler can tell which button fired; the release button is wired only when
            /// isRelease_ is true.
            /// </summary>
            public void setViewListData(FriendDisplayInclusionActionClass act_, bool isRelease_)
            {
                Action<int, string> setCallback = (int type_, string name_) =>
                {
                    FriendDisplayInclusionActionClass tmp = new FriendDisplayInclusionActionClass(act_, type_);
                    Common.Util.attachClickEventToObject(Common.Util.getChild(tmp.obj, name_), tmp.action);
                };

                setCallback(kButtonActionTypeMessage, kButtonCtrlMessage);
                setCallback(kButtonActionTypeTresbien, kButtonCtrlIcon);

                if(isRelease_)
                {
                    setCallback(kButtonActionTypeRelease, kButtonCtrlRelease);
                }

                setCallback = null;
            }

            /// <summary>
            /// Sets the Tresbien icon. If this player already sent one (active flag WAIT) the click
            /// is removed, and the sprite becomes variant 2 when the partner has also sent one,
            /// otherwise variant 1. If not yet sent, the sprite is variant 0 and, when no sends are
            /// left today, the click is removed and the icon greyed.
            /// </summary>
            public void setViewListTresbienStatus(FriendDisplayInclusionActionClass val_, FriendListInfoData info_, bool isTrsibien_)
            {
                GameObject icon = Common.Util.getChild(val_.obj, kButtonCtrlIcon);
                UISprite sp = Common.Util.getChildComp<UISprite>(icon, "BtnIcon");
                WidgetColorContainer wcc = sp.gameObject.GetComponent<WidgetColorContainer>();
                // Colour is reset to normal first because rows are recycled and may carry the
                // disabled colour from another friend.
                wcc.ApplyColorIndex = (int)WidgetColorContainer.colorIndex.NORMAL;

                if(info_.good_active_flag == (byte)FriendListInfoData.active_flg.WAIT)
                {
                    Common.Util.attachClickEventToObject(icon, null);
                    string name = "Friend_IconKuma_1";

                    if(info_.good_passive_flag == (byte)FriendListInfoData.active_flg.WAIT)
                    {
                        name = "Friend_IconKuma_2";
                    }

                    sp.spriteName = name;
                }
                else
                {
                    sp.spriteName = "Friend_IconKuma_0"; 

                    if(!isTrsibien_)
                    {
                        Common.Util.attachClickEventToObject(icon, null);
                        wcc.ApplyColorIndex = (int)WidgetColorContainer.colorIndex.DISABLE;
                    }
                }

                playNoticeAnimation(val_, info_, true);
            }

            /// <summary>
            /// Today's remaining Tresbien sends: the rank's good_max_number minus the count already
            /// used today, which can be 0 or less; callers only test it for &gt; 0 or print it.
            /// </summary>
            public int getTresbienCount()
            {
                return Common.DataManager.rankStatus((int)PlayerStatusInfoData.data_index.FRIEND_TREATMENT).good_max_number - Common.DataManager.todayTorebianCount();
            }

            /// <summary>
            /// The notice animation is turned off first, then on only when isActivate_ is true, the
            /// partner has sent (passive WAIT) and this player has not (active NOT_APPLY); release
            /// mode passes false to keep it off.
            /// </summary>
            public void playNoticeAnimation(FriendDisplayInclusionActionClass val_, FriendListInfoData info_, bool isActivate_)
            {
                UnityEngine.Animator notice = Common.Util.getChildComp<UnityEngine.Animator>(val_.obj, "Ctrl_Notice");
                Common.Util.playAnimation(notice, Common.Util.AnimationKey.kOff);

                if(isActivate_ && info_.good_passive_flag == (byte)FriendListInfoData.active_flg.WAIT &&
                    info_.good_active_flag == (byte)FriendListInfoData.active_flg.NOT_APPLY)
                {
                    Common.Util.playAnimation(notice, Common.Util.AnimationKey.kOn);
                }
            }

            /// <summary>
            /// Received requests get an approve button and a deny button, each with its own type.
            /// </summary>
            public void setViewApprovalData(FriendDisplayInclusionActionClass act_)
            {
                Action<int, string> setCallback = (int type_, string name_) =>
                {
                    FriendDisplayInclusionActionClass tmp = new FriendDisplayInclusionActionClass(act_, type_);
                    Common.Util.attachClickEventToObject(Common.Util.getChild(tmp.obj, name_), tmp.action);
                };

                setCallback(kButtonActionTypeApprovalDecide, kButtonCtrlDecide);
                setCallback(kButtonActionTypeApprovalDeny, kButtonCtrlDeny);
                setCallback = null;
            }

            public void setViewRequestData(FriendDisplayInclusionActionClass act_)
            {
                FriendDisplayInclusionActionClass tmp = new FriendDisplayInclusionActionClass(act_, kButtonActionTypeRequestCancel);
                Common.Util.attachClickEventToObject(Common.Util.getChild(tmp.obj, kButtonCtrlCancel), tmp.action);
            }

            public void setViewSearchGuestData(FriendDisplayInclusionActionClass act_)
            {
                FriendDisplayInclusionActionClass tmp = new FriendDisplayInclusionActionClass(act_, kButtonActionTypeSearchRequest);
                Common.Util.attachClickEventToObject(Common.Util.getChild(tmp.obj, kButtonCtrlRequest), tmp.action);
            }

            public void setViewMessageData(FriendDisplayInclusionActionClass act_)
            {
                Action<int, string> setCallback = (int type_, string name_) =>
                {
                    FriendDisplayInclusionActionClass tmp = new FriendDisplayInclusionActionClass(act_, type_);
                    Common.Util.attachClickEventToObject(Common.Util.getChild(tmp.obj, name_), tmp.action);
                };

                setCallback(kButtonActionTypeMessage, kButtonCtrlMessage);
                setCallback(kButtonActionTypeMessageDelete, kButtonCtrlDelete);
                setCallback = null;
            }

            /// <summary>
            /// Hides the six button controls listed in names and re-shows the row itself; callers
            /// then enable only the buttons that fit the friend status.
            /// </summary>
            public void resetDisplayObject(GameObject obj_)
            {
                string[] names = new string[]{kButtonCtrlMessage, kButtonCtrlIcon, kButtonCtrlDecide, kButtonCtrlDeny, kButtonCtrlCancel, kButtonCtrlRequest};

                for(int i = 0; i < names.Length; i++)
                {
                    Common.Util.getChild(obj_, names[i]).SetActive(false);
                }

                obj_.SetActive(true);
            }

            /// <summary>
            /// Warms the texture cache for every entry so rows built by the scroll view find
            /// textures already loaded.
            /// </summary>
            public void setTextureData(List<FriendListInfoData> data_)
            {
                for(int i = 0; i < data_.Count; i++)
                {
                    GetCardTexture(data_[i].card.card_id);
                }
            }

            private void SetCharacterTexture(GameObject obj_, ushort cardId_, bool isSave_ = true)
            {
                Texture tex = GetCardTexture(cardId_);
                Common.Util.getChildComp<UITexture>(obj_, "Img_Chr").mainTexture = tex;
                Common.Util.getChildComp<UISprite>(obj_, "Frame").spriteName = Common.DataManager.cardIdToIconFrameName(cardId_);
            }

            /// <summary>
            /// Loads the icon texture from its asset bundle on first use and caches it. If the
            /// bundle cannot be loaded, null is returned and nothing is cached, so the load is
            /// tried again next time.
            /// </summary>
            private Texture GetCardTexture(ushort cardId_)
            {
                Texture ret = null;

                if(!_textList.ContainsKey(cardId_))
                {
                    string name = Common.DataManager.cardIdToIconFileName(cardId_);
                    AssetBundle objectBundle = Common.ResourceManager.load2(name);

                    if(objectBundle != null)
                    {
                        ret = objectBundle.LoadAsset(name, typeof(Texture)) as Texture;
                        _textList.Add(cardId_, ret);
                    }
                }
                else
                {
                    ret = _textList[cardId_];
                }

                return ret;
            }

            /// <summary>
            /// Per-row state handed to click and long-press handlers; the copy constructor takes
            /// obj, icon bases, playerId, anim, index, messageId and click from the original and
            /// sets a new type.
            /// </summary>
            public class FriendDisplayInclusionActionClass
            {
                public FriendDisplayInclusionActionClass()
                {
                }

                public FriendDisplayInclusionActionClass(FriendDisplayInclusionActionClass orign_, int type_)
                {
                    obj = orign_.obj;
                    pbase = orign_.pbase;
                    ibase = orign_.ibase;
                    playerId = orign_.playerId;
                    anim = orign_.anim;
                    index = orign_.index;
                    type = type_;
                    messageId = orign_.messageId;
                    click = orign_.click;
                }

                public GameObject obj{get;set;}
                public GameObject pbase{get;set;}
                public GameObject ibase{get;set;}
                public uint playerId{get;set;}
                public uint publicId{get;set;}
                public long messageId{get;set;}
                public int index{get;set;}
                public int type{get;set;}
                public delgActionClick click{get;set;}
                public delgActionLongPress longAction{get;set;}
                public UnityEngine.Animator anim{get;set;}
                /// <summary>
                /// The handler receives this object, so it reads type, playerId and obj from the
                /// copy bound to the button.
                /// </summary>
                public void action(){ click(this); }
                public void longPress(){ longAction(this); }
                /// <summary>
                /// Rows without an Animator skip the animation.
                /// </summary>
                public void animPlay(Common.Util.AnimationKey key_)
                {
                    if(anim != null)
                    {
                        Common.Util.playAnimation(anim, key_);
                    }
                }

                public delegate void delgActionClick(FriendDisplayInclusionActionClass main_);
                public delegate void delgActionLongPress(FriendDisplayInclusionActionClass main_);
            }
        }

        /// <summary>
        /// Friend list screen: sends the list-view update, then hands the frames to the scroll
        /// view.
        /// </summary>
        private class FriendList : FriendSC
        {
            public const string kAnnounceKey = "FriendList";
            public FriendList() : base() {}

            public override void awake()
            {
                base.awake();
            }

            public override void backButton()
            {
                main._view.backAction();
            }

            protected override IEnumerator<bool> RatorInit()
            {
                main.SetTitle("TitleList");
                main._server.init(FriendSubmitServer.submitType.kFriendListUpdate);

                _state = eState.kSubmit;
                yield return false;
                main.menuCommon.footerPanelSlideCtrl();

                main._view.init(FriendScrollView.kInterfaceIndexList);
                _state = eState.kView;
                yield break;
            }
        }

        /// <summary>
        /// Message box screen: when entered directly it loads the full friend data and works out
        /// the newest message number, then sends the message-box update only when that number is
        /// non-zero.
        /// </summary>
        private class FriendMessage : FriendSC
        {
            public const string kAnnounceKey = "FriendMessage";
            public FriendMessage() : base() {}

            public override void awake()
            {
                base.awake();
            }

            public override void backButton()
            {
                main._view.backAction();
            }


            protected override IEnumerator<bool> RatorInit()
            {
                if(isGetList)
                {
                    main._server.init(FriendSubmitServer.submitType.kFriendData);

                    _state = eState.kSubmit;
                    yield return false;
                    main.SetMessageBoxNo();

                    isGetList = false;
                }

                main.SetTitle("TitleBox");

                // messageUpdateNo is 0 when no message number is stored, so no update request is
                // sent in that case.
                if(main._server.value.messageUpdateNo != 0)
                {
                    main._server.init(FriendSubmitServer.submitType.kMessageBoxUpdate);
                    _state = eState.kSubmit;
                }

                // When no request was queued the state is still kRator, so this yield just waits
                // one frame.
                yield return false;

                main.menuCommon.footerPanelSlideCtrl();

                main._view.init(FriendScrollView.kInterfaceIndexMessage);
                _state = eState.kView;                
                yield break;
            }
        }

        /// <summary>
        /// Sent-request screen: sends no request of its own and shows the request list already
        /// loaded by the top screen or by an earlier kFriendData request.
        /// </summary>
        private class FriendRequest : FriendSC
        {
            public const string kAnnounceKey = "FriendRequest";
            public FriendRequest() : base() {}

            public override void awake()
            {
                base.awake();
            }

            public override void backButton()
            {
                main._view.backAction();
            }

            protected override IEnumerator<bool> RatorInit()
            {
                main.SetTitle("TitleRequest");
                yield return false;

                main.menuCommon.footerPanelSlideCtrl();

                main._view.init(FriendScrollView.kInterfaceIndexRequest);
                _state = eState.kView;
                yield break;
            }
        }

        /// <summary>
        /// Shared state machine of the six screens: kRator steps a coroutine, kSubmit polls the
        /// shared server, kAction polls FriendActionInclusion, kView forwards to the scroll view
        /// and kBreak releases the touch lock. Subclasses override RatorInit, backButton,
        /// ClickAction and the callbacks.
        /// </summary>
        private class FriendSC : IFriend
        {
            public FriendSC() : base() {}

            protected IEnumerator<bool> _rator;
            protected eState _state;
            protected MenuGameObject _mgo;
            protected FriendWindowSC _window;
            protected FriendActionClass[] _actionClassList;
            protected List<MenuButtonClickEventDelegate> _delegateList;

            public Friend main{get;set;}
            public bool isBreak { get; set; }
            public bool isGetList { get;set; }

            /// <summary>
            /// Creates the delegate list that destroy() walks; subclasses call this before adding
            /// their own buttons.
            /// </summary>
            public virtual void awake()
            {
                isBreak = false;
                _delegateList = new List<MenuButtonClickEventDelegate>();
            }

            /// <summary>
            /// Queues RatorInit; SetInterface calls this each time the screen becomes current.
            /// </summary>
            public virtual void init()
            {
                SetRator(RatorInit());
            }

            public virtual void update()
            {
                switch(_state)
                {
                    // When the coroutine ends it is disposed and dropped; the coroutines set a new
                    // state before ending so this case is not re-entered.
                    case eState.kRator :
                        if(!_rator.MoveNext())
                        {
                            _rator.Dispose();
                            _rator = null;
                        }
                        break;

                    case eState.kBack :
                        break;

                    case eState.kView :
                        main._view.update();
                        break;

                    // When the action ends without abort the next frame releases the lock through
                    // kBreak, and ActionCallBack runs only when the action went through; an
                    // aborted request returns to the title.
                    case eState.kAction :
                        if(main._inclusion.update())
                        {
                            if(!main._server.isAbort)
                            {
                                _state = eState.kBreak;

                                if(main._inclusion.isEnter)
                                {
                                    ActionCallBack();
                                }
                            }
                            else
                            {
                                main.MoveTitle();
                                _state = eState.kNone;
                            }
                        }
                        break;

                    // Polls the request started by the coroutine; on success SubmitCallBack
                    // resumes the coroutine, on abort the scene returns to the title.
                    case eState.kSubmit :
                        if(main._server.submit())
                        {
                            if(main._server.isAbort)
                            {
                                main.MoveTitle();
                                _state = eState.kNone;
                            }
                            else
                            {
                                SubmitCallBack();
                            }
                        }
                        break;

                    // Releases the touch lock taken by the click and leaves the screen idle until
                    // the next input.
                    case eState.kBreak :
                        main.ToggleTouch(false);
                        _state = eState.kNone;
                        break;
                }
            }

            /// <summary>
            /// Default back plays the out animations and returns to the top screen; FriendTop
            /// overrides this to leave the sub-scene.
            /// </summary>
            public virtual void backButton()
            {
                SetRator(RatorBackAction());
            }

            public virtual void destroy()
            {
                _actionClassList = null;

                for(int i = 0; i < _delegateList.Count; i++)
                {
                    _delegateList[i].destroy();
                }

                // Each MenuButtonClickEventDelegate is destroyed before the list is cleared, so no
                // click stays attached to this screen.
                _delegateList.Clear();
                _delegateList = null;
                _mgo = null;
                _window = null;
            }

            public virtual void uiOut()
            {
                main._view.uiOut();
            }

            public virtual void terminate()
            {
            }

            public virtual void onPress(bool press_)
            {
            }

            /// <summary>
            /// Plays the screen and announcement out animations, waits until all menu animations
            /// end, hides the screen and switches to the top screen.
            /// </summary>
            protected virtual IEnumerator<bool> RatorBackAction()
            {
                main.PlayAnimation(_mgo, _kAnimationOut);
                main.PlayAnimation(main.menuCommon.announcePanel, _kAnimationOut);
                yield return false;

                while(!main.isAllAnmEnd()){ yield return false; }
                
                _mgo.gameObj.SetActive(false);
                main.SetInterface(_kInterfaceIndexTop);
                _state = eState.kNone;
                yield break;
            }

            protected virtual IEnumerator<bool> RatorInit()
            {
                yield break;
            }

            /// <summary>
            /// Replaces any running coroutine with rator_ and moves to kRator.
            /// </summary>
            protected void SetRator(IEnumerator<bool> rator_)
            { 
                _rator = rator_ ;
                _state = eState.kRator;
            }

            protected virtual void ClickAction(FriendActionClass act_){}
            protected virtual void ActionCallBack(){}
            /// <summary>
            /// Resumes the coroutine that started the request.
            /// </summary>
            protected virtual void SubmitCallBack()
            {
                _state = eState.kRator;
            }

            protected enum eState
            {
                kNone = 0,
                kRator,
                kBack,
                kView,
                kAction,
                kSubmit,
                kBreak
            }

            /// <summary>
            /// Ties a button to a screen: action() calls the screen's ClickAction with this object,
            /// so the screen reads index to see which button fired.
            /// </summary>
            protected class FriendActionClass
            {
                public FriendActionClass(FriendSC main_, int index_)
                {
                    _main = main_;
                    index = index_;
                }

                public int index{set;get;}
                public void action(){ _main.ClickAction(this); }

                private FriendSC _main;
            }
        }

        /// <summary>
        /// ID search screen: shows the player's own public id with a copy button, searches by a
        /// typed id and shows one result row whose buttons depend on the friend status; a long
        /// press on that row opens the detail panel.
        /// </summary>
        private class FriendSearch : FriendSC
        {
            public const string kAnnounceKey = "FriendSearch";
            private const int _kActionIndexSearch = 0;
            private const int _kActionIndexCopy = 1;
            private const int _kActionIndexMax = 2;

            /// <summary>
            /// A press becomes a long press after 1 second, provided the pointer is still within 10
            /// units of where it started on each axis.
            /// </summary>
            private const float _kLongPressTime = 1f;
            private const float _kDiffPosiotn = 10f;

            private const string _kObjectNameSearch = "Ctrl_BtnSearch" ;
            private const string _kObjectNameCopy = "Ctrl_BtnCopy" ;
            private GameObject _goFriendData;
            private FriendDisplayInclusion.FriendDisplayInclusionActionClass _acResultObject;
            private FriendDisplayInclusion.FriendDisplayInclusionActionClass _act;
            private UIInput _txtSearchId;
            private UILabel _txtFriendStatus;
            private FriendListInfoData _searchResultData;
            private Action _callBackAction;
            private MenuButtonClickEventDelegate _searchResultButtonAction;

            private IEnumerator<bool> _ratorLongPress;
            private Vector3 _vecBefore;

            public FriendSearch() : base() {}

            /// <summary>
            /// Builds the search and copy buttons, shows the own id, prepares the result row by
            /// cloning the icon prefabs into it, and routes presses on the row's card icon to
            /// onPress.
            /// </summary>
            public override void awake()
            {
                base.awake();
                _mgo = main.GetMenuGameObject(_kAnchorCenter, "Friend_Search");
                _actionClassList = new FriendActionClass[_kActionIndexMax];
                string[] objectNames = new string[]{_kObjectNameSearch, _kObjectNameCopy};
                int[] indexs = new int[]{_kActionIndexSearch, _kActionIndexCopy};
 
                for(int i = 0; i < _kActionIndexMax; i++)
                {
                    _actionClassList[i] = new FriendActionClass(this, indexs[i]);
                    _delegateList.Add(Common.Util.attachClickEventToObject(Common.Util.getChild(_mgo.gameObj, objectNames[i]), _actionClassList[i].action));
                }

                Common.Util.setUILabelTextFromString(Common.Util.getChild(_mgo.gameObj, "Ctrl_PlayerId/Label_PlayerIdNum"), Common.Util.padUint2Str(Common.DataManager.userData.public_id));
                _txtSearchId = Common.Util.getChildComp<UIInput>(_mgo.gameObj, "Ctrl_FriendId");
                _txtSearchId.defaultText = Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_LabelS_FriendIdNum_Default);
                _goFriendData = Common.Util.getChild(_mgo.gameObj, "Ctrl_Friend");

                GameObject ibase = main.GetIconInfo();
                GameObject pbase = main.GetIconBase();

                _acResultObject = new FriendDisplayInclusion.FriendDisplayInclusionActionClass();
                _acResultObject.obj = _goFriendData.gameObject;
                GameObject pobj = Common.Util.getChild(_goFriendData.gameObject, "Link_CardIcon");

                // Clones a prefab under the row's Link_CardIcon and gives the clone the prefab's
                // name, so later lookups by that name find it.
                var fromPref = new Func<GameObject, GameObject>(obj_ =>
                {
                    GameObject ret = NGUITools.AddChild(pobj, obj_);
                    ret.name = obj_.name;
                    return ret; 
                });

                _acResultObject.ibase = fromPref(ibase);
                _acResultObject.pbase = fromPref(pbase);
                _acResultObject.click = ClickAction;
                fromPref = null;
                // The result row stays hidden until a search returns data.
                _acResultObject.obj.SetActive(false);

                _txtFriendStatus = Common.Util.getChildComp<UILabel>(_mgo.gameObj, "LabelS_FriendInfo");

                // Clears any onPress handlers on the card icon and adds one that calls
                // Friend.OnPressAction by name, which forwards to the current screen's onPress.
                EventDelegate ed = new EventDelegate(main, "OnPressAction");
                MenuButtonClickEventDelegate mbc = Common.Util.getComponentToObject<MenuButtonClickEventDelegate>(Common.Util.getChild(_acResultObject.obj, "Link_CardIcon"));
                mbc.onPress.Clear();
                EventDelegate.Add(mbc.onPress, ed);
                _delegateList.Add(mbc);
            }

            /// <summary>
            /// On press, records the start position and starts the long-press coroutine; on release
            /// it disposes the coroutine, so a press shorter than 1 second triggers nothing.
            /// </summary>
            public override void onPress(bool press_)
            {
                if(press_)
                {
                    // Uses the first touch when there is one and the mouse position otherwise,
                    // with z set to 0 for touches.
                    _vecBefore = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition;
                    _ratorLongPress = RatorLongPressAction();
                }
                else
                {
                    if(_ratorLongPress != null)
                    {
                        _ratorLongPress.Dispose();
                    }

                    _ratorLongPress = null;
                }
            }

            /// <summary>
            /// Runs the normal state machine first, then one step of the long-press timer, which
            /// keeps counting even while the base state is idle.
            /// </summary>
            public override void update()
            {
                base.update();

                if(_ratorLongPress != null)
                {
                    if(!_ratorLongPress.MoveNext())
                    {
                        _ratorLongPress.Dispose();
                        _ratorLongPress = null;
                    }
                }
            }

            /// <summary>
            /// With the detail panel open, back closes it and brings the search screen back instead
            /// of leaving the screen.
            /// </summary>
            public override void backButton()
            {
                if(!main._detailInfo.IsActive())
                {
                    base.backButton();
                }
                else
                {
                    SetRator(RatorBackDetailAction());
                }
            }

            public override void uiOut()
            {
                main.PlayAnimation(_mgo, _kAnimationOut);
            }

            /// <summary>
            /// Destroys the icon clones made in awake(), then stops any long-press timer before the
            /// base class releases the buttons.
            /// </summary>
            public override void destroy()
            {
                GameObject dobj = Common.Util.getChild(_goFriendData, "Link_CardIcon");

                for(int i = 0; i < dobj.transform.childCount; i++)
                {
                    UnityEngine.Object.Destroy (dobj.transform.GetChild(i).gameObject);
                }

                _acResultObject = null;
                _act = null;
                _txtSearchId = null;
                _txtFriendStatus = null;
                _searchResultData = null;
                _callBackAction = null;
                
                if(_searchResultButtonAction != null)
                {
                    _searchResultButtonAction.destroy();
                }

                _searchResultButtonAction = null;
                
                if(_ratorLongPress != null)
                {
                    _ratorLongPress.Dispose();
                    _ratorLongPress = null;
                }

                base.destroy();
            }

            /// <summary>
            /// Resets the input and hides any earlier result, slides in the screen and
            /// announcement, waits for them and the footer, then shows the announcement and
            /// releases the lock through kBreak.
            /// </summary>
            protected override IEnumerator<bool> RatorInit()
            {
                _mgo.gameObj.SetActive(true);
                main.SetTitle("TitleSearch");

                _txtSearchId.value = string.Empty;

                _goFriendData.SetActive(false);
                _txtFriendStatus.gameObject.SetActive(false);

                yield return false;
                main.menuCommon.footerPanelSlideCtrl();

                main.PlayAnimation(_mgo, _kAnimationIn);
                main.PlayAnimation(main.menuCommon.announcePanel, _kAnimationIn);
                
                yield return false;

                while(!main.isAllAnmEnd() || !main.menuCommon.isFooterAnimationEnd)
                { 
                    yield return false;
                }

                main.menuCommon.oneLineInfoPlay(kAnnounceKey, null);
                _state = eState.kBreak;
                yield break;
            }

            /// <summary>
            /// Counts real frame time until 1 second has passed, then compares the pointer with the
            /// start. Example: start (100, 200) and now (108, 195) is within 10 on both axes and
            /// opens the detail; now (115, 200) does not. The detail also needs the touch lock, and
            /// the screen's coroutine is replaced by RatorMoveDetail.
            /// </summary>
            protected IEnumerator<bool> RatorLongPressAction()
            {
                float delta = 0;

                while(delta < _kLongPressTime)
                {
                    delta += Time.deltaTime;
                    yield return false;
                }

                Vector3 nowPos = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition;

                if(!(nowPos.x <= _vecBefore.x + _kDiffPosiotn && nowPos.x >= _vecBefore.x - _kDiffPosiotn && nowPos.y <= _vecBefore.y + _kDiffPosiotn && nowPos.y >= _vecBefore.y - _kDiffPosiotn))
                {
                    yield break;
                }

                if(!main.ToggleTouch(true)){ yield break; }
                SetRator(RatorMoveDetail());

                Common.ResidentCueManager.clickPlay();
            }

            /// <summary>
            /// Hides the search screen, then opens the detail panel for the result with buttons
            /// chosen by status: message for a friend, cancel for a sent request, approve plus deny
            /// for a received request, and request for anyone else.
            /// </summary>
            private IEnumerator<bool> RatorMoveDetail()
            {
                main.PlayAnimation(_mgo, _kAnimationOut);
                yield return false;

                while(!main.isAllAnmEnd()){ yield return false; }

                byte anmKey = FriendDisplayInclusion.kButtonActionTypeMessage;
                byte? btnKey = null;

                switch(_searchResultData.friend_status)
                {
                    case (byte)FriendListInfoData.friend_status_type.FRIEND :
                        anmKey = FriendDisplayInclusion.kButtonActionTypeMessage;
                        break;

                    case (byte)FriendListInfoData.friend_status_type.REQUEST :
                        anmKey = FriendDisplayInclusion.kButtonActionTypeRequestCancel;
                        break;

                    case (byte)FriendListInfoData.friend_status_type.APPROVAL :
                        anmKey = FriendDisplayInclusion.kButtonActionTypeApprovalDecide;
                        btnKey = FriendDisplayInclusion.kButtonActionTypeApprovalDeny;
                        break;

                    case (byte)FriendListInfoData.friend_status_type.OTHERS :
                        anmKey = FriendDisplayInclusion.kButtonActionTypeSearchRequest;
                        break;
                }

                // Copies of the result row's action object carry the button type, so the detail
                // panel's buttons go through the same ClickAction as the row's.
                FriendDisplayInclusion.FriendDisplayInclusionActionClass showObject = new FriendDisplayInclusion.FriendDisplayInclusionActionClass(_acResultObject, anmKey);
                Action submitAction = null;

                if(btnKey != null)
                {
                    submitAction = new FriendDisplayInclusion.FriendDisplayInclusionActionClass(_acResultObject, btnKey.Value).action;
                }

                main._detailInfo.FriendInfoIn(8020, _searchResultData, showObject.action, submitAction, null, null, null);

                _state = eState.kBreak;
            }

            /// <summary>
            /// Closes the detail panel, waits for its callback, then slides the search screen back
            /// in and releases the lock.
            /// </summary>
            protected IEnumerator<bool> RatorBackDetailAction()
            {
                bool end = false;
                Action act = () => { end = true;};
                main._detailInfo.InfoOut(_kAnimationOut, act);
                yield return false;
                while(!end)
                {
                    yield return false;
                }

                main.PlayAnimation(_mgo, _kAnimationIn);
                yield return false; 

                while(!main.isAllAnmEnd()){ yield return false;}
                _state = eState.kBreak;
                yield break;
            }

            /// <summary>
            /// Runs the callback chosen by the last click once, then clears it so a later action
            /// cannot repeat it.
            /// </summary>
            protected override void ActionCallBack()
            {
                if(_callBackAction != null)
                {
                    _callBackAction();
                }

                _callBackAction = null;
            }
            /// <summary>
            /// Resets the result row and shows the buttons and status text that match
            /// friend_status; an unmatched status leaves every button hidden and the text from the
            /// initial enStr value.
            /// </summary>
            private void SetSearchData()
            {
                main._display.resetDisplayObject(_acResultObject.obj);
                List<string> targetObjectName = new List<string>();
                LSE.enStr str = LSE.enStr.Adv_Adv_GetNum;

                switch(_searchResultData.friend_status)
                {
                    case (byte)FriendListInfoData.friend_status_type.FRIEND :
                        targetObjectName.Add(FriendDisplayInclusion.kButtonCtrlMessage);
                        targetObjectName.Add(FriendDisplayInclusion.kButtonCtrlIcon);

                        // Friends get message and Tresbien buttons but no release button on the
                        // search screen.
                        main._display.setViewListData(_acResultObject, false);
                        main._display.setViewListTresbienStatus(_acResultObject, _searchResultData, Common.DataManager.isTorebianPossible());

                        str = LSE.enStr.Friend_Friend_Label_Search_Friend;
                        break;

                    case (byte)FriendListInfoData.friend_status_type.REQUEST :
                        targetObjectName.Add(FriendDisplayInclusion.kButtonCtrlCancel);
                        main._display.setViewRequestData(_acResultObject);

                        str = LSE.enStr.Friend_Friend_Label_Search_Pending;
                        break;

                    case (byte)FriendListInfoData.friend_status_type.APPROVAL :
                        targetObjectName.Add(FriendDisplayInclusion.kButtonCtrlDecide);
                        targetObjectName.Add(FriendDisplayInclusion.kButtonCtrlDeny);

                        main._display.setViewApprovalData(_acResultObject);
                        str = LSE.enStr.Friend_Friend_Label_Search_Wait;
                        break;

                    case (byte)FriendListInfoData.friend_status_type.OTHERS :
                        targetObjectName.Add(FriendDisplayInclusion.kButtonCtrlRequest);
                        main._display.setViewSearchGuestData(_acResultObject);

                        str = LSE.enStr.Friend_Friend_Label_Search_Others;
                        break;
                }

                for(int i = 0; i < targetObjectName.Count; i++)
                {
                    Common.Util.getChild(_acResultObject.obj, targetObjectName[i]).SetActive(true);
                }

                _txtFriendStatus.text = Common.StringIchuManager.getString(str);
                _txtFriendStatus.gameObject.SetActive(true);
            }

            /// <summary>
            /// Reads the result written by the search request; no match hides the row and the
            /// status text.
            /// </summary>
            private void CallBackActionSearch()
            {
                _searchResultData = main._server.value.getSearchData;

                if(_searchResultData == null)
                {
                    _goFriendData.SetActive(false);
                    _txtFriendStatus.gameObject.SetActive(false);
                    return;
                }

                // Passes sort 2, for which setViewCommonIconStatus shows the card level.
                main._display.setViewCommonData(_acResultObject, _searchResultData, 2);
                SetSearchData();
            }

            /// <summary>
            /// Changes the local copy of the result to match the finished action and redraws it.
            /// Example: a request sent to someone in OTHERS turns the status into REQUEST, so the
            /// row now shows the cancel button. If the detail panel was open it is closed.
            /// </summary>
            private void CallBackActionResult()
            {
                string key = Common.Util.padUint2Str(_searchResultData.public_id);

                switch(_act.type)
                {
                    case FriendDisplayInclusion.kButtonActionTypeTresbien :
                        _searchResultData.good_active_flag = (byte)FriendListInfoData.active_flg.WAIT;
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeRelease :
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeRequestCancel :
                    case FriendDisplayInclusion.kButtonActionTypeApprovalDeny :
                        _searchResultData.friend_status = (byte)FriendListInfoData.friend_status_type.OTHERS;
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeApprovalDecide :
                        _searchResultData.friend_status = (byte)FriendListInfoData.friend_status_type.FRIEND;
                        break;
                    
                    case FriendDisplayInclusion.kButtonActionTypeSearchRequest :
                        _searchResultData.friend_status = (byte)FriendListInfoData.friend_status_type.REQUEST;
                        break;
                }
                _act = null;
                SetSearchData();

                if(main._detailInfo.IsActive())
                {
                    SetRator(RatorBackDetailAction());
                }
            }

            /// <summary>
            /// Handles the copy and search buttons; both need the touch lock.
            /// </summary>
            protected override void ClickAction(FriendActionClass act_)
            {
                if(!main.ToggleTouch(true)){ return; }

                switch(act_.index)
                {
                    // Copies the own public id to the clipboard, then shows the copy notice window
                    // through FriendActionInclusion.
                    case _kActionIndexCopy :
                        string str = Common.Util.padUint2Str(Common.DataManager.userData.public_id);
                        AndroidPlugin.CallClipboardCopy(str);
                        
                        main._inclusion.init(FriendActionInclusion.ActionType.kCopy);
                        _state = eState.kAction;
                        break;

                    case _kActionIndexSearch :
                        // An empty field releases the lock through kBreak instead of searching.
                        if(_txtSearchId.value != string.Empty)
                        {
                            main._inclusion.init(FriendActionInclusion.ActionType.kFriendSearch);
                            // publicId is set after init() because init() does not clear it and
                            // the search coroutine reads it only when it runs.
                            main._inclusion.val.publicId = uint.Parse(_txtSearchId.value);
                            _callBackAction = CallBackActionSearch;
                            _state = eState.kAction;
                        }
                        else
                        {
                            _state = eState.kBreak;
                        }

                        Common.ResidentCueManager.clickPlay();
                        break;
                }
            }

            /// <summary>
            /// Handles the result row's buttons. Each maps to a FriendActionInclusion action; the
            /// message recipient is added before init() and the Tresbien row after it, matching
            /// what init() clears, and CallBackActionResult later updates the shown status.
            /// </summary>
            private void ClickAction(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
            {
                if(!main.ToggleTouch(true)){ return; }

                switch(act_.type)
                {
                    case FriendDisplayInclusion.kButtonActionTypeSearchRequest :
                        main._inclusion.init(FriendActionInclusion.ActionType.kFriendRequest, act_.playerId);
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeRequestCancel :
                        main._inclusion.init(FriendActionInclusion.ActionType.kFriendCancel, act_.playerId);
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeApprovalDeny :
                        main._inclusion.init(FriendActionInclusion.ActionType.kFriendDeny, act_.playerId);
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeApprovalDecide :
                        main._inclusion.init(FriendActionInclusion.ActionType.kFriendDecide, act_.playerId);
                        Common.ResidentCueManager.clickPlay();
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeMessage :
                        main._inclusion.val.sendId.Add(act_.playerId);
                        main._inclusion.init(FriendActionInclusion.ActionType.kFriendMessage);
                        break;

                    case FriendDisplayInclusion.kButtonActionTypeTresbien :
                        main._inclusion.init(FriendActionInclusion.ActionType.kTresbien, act_.playerId);
                        main._inclusion.val.obj = act_.obj;
                        Common.ResidentCueManager.commonSePlay(Friend._kSECommonTres);

                        break;
                }

                _act = act_;
                _callBackAction = CallBackActionResult;
                _state = eState.kAction;
            }
        }

        /// <summary>
        /// Runs one server request at a time: init() picks the coroutine for the request type, and
        /// the base class steps _ratorSubmit through submit() and exposes success and isAbort. Each
        /// coroutine shows the connecting indicator, sends the request with a success callback that
        /// writes local data and flips its result to kSuccess, yields kWait while the network is
        /// busy, then hides the indicator and yields the result.
        /// </summary>
        private class FriendSubmitServer : Common.ServerConnectingBase
        {
            public FriendSubmitServer() : base()
            {
                value = new FriendSubmitServerValueCalss();
            }

            public FriendSubmitServerValueCalss value{get;set;}

            /// <summary>
            /// base.init() comes first so the new coroutine starts from fresh base state;
            /// getSearchData is cleared on every init, so a search result is only valid until the
            /// next request.
            /// </summary>
            public void init(submitType type_)
            {
                base.init();

                switch(type_)
                {
                    case submitType.kFriendData :
                        _ratorSubmit = RatorGetFriendDataList();
                        break;

                    case submitType.kMessageSend :
                        _ratorSubmit = RatorSendMessage();
                        break;

                    case submitType.kTresbien :
                        _ratorSubmit = RatorTresbien();
                        break;

                    case submitType.kFriendRelease :
                        _ratorSubmit = RatorFriendListRelease();
                        break;

                    case submitType.kFriendDecide :
                        _ratorSubmit = RatorApprovalDecide();
                        break;

                    case submitType.kFriendDeny :
                        _ratorSubmit = RatorApprovalDeny();
                        break;

                    case submitType.kFriendRequestCancel :
                        _ratorSubmit = RatorRequestCancel();
                        break;

                    case submitType.kFriendSearch :
                        _ratorSubmit = RatorSeach();
                        break;

                    case submitType.kFriendRequest :
                        _ratorSubmit = RatorRequest();
                        break;

                    case submitType.kMessageDelete :
                        _ratorSubmit = RatorMessageDelete();
                        break;

                    case submitType.kFriendListUpdate :
                        _ratorSubmit = RatorFriendListViewUpdate();
                        break;

                    case submitType.kFriendApprovalUpdate :
                        _ratorSubmit = RatorFriendApprovalViewUpdate();
                        break;

                    case submitType.kMessageBoxUpdate :
                        _ratorSubmit = RatorMessageBoxViewUpdate();
                        break;

                    case submitType.kFriendListLight :
                        _ratorSubmit = RatorGetFriendListCountLight();
                        break;
                }

                value.getSearchData = null;
            }

            /// <summary>
            /// Stores the full friend data in DataManager.friendData; the screens and the list
            /// panels read every friend list from it.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorGetFriendDataList()
            {
                Common.LoadingCtlManager.connectingDraw(true);

                // Stays kFaild unless the success callback runs; the error handler does not change
                // it.
                Common.ServerConnectingBase.response ret = Common.ServerConnectingBase.response.kFaild;

                var act = new Action<FriendInfoData>(success_ =>
                {
                    Common.DataManager.friendData = success_;
                    ret = Common.ServerConnectingBase.response.kSuccess;
                });

                Common.NetworkManager.friendInfoAccess(act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }

            /// <summary>
            /// Sends the typed text, with multi-line text passed through replaceMultiLineText, to
            /// every public id in messagePublicId.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorSendMessage()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendMessagePostRequest data = new friendMessagePostRequest(
                    Common.Util.replaceMultiLineText(value.messageText),
                    value.messagePublicId
                    );

                Common.NetworkManager.friendMessagePostAccess(data,
                    () => 
                    {
                        res = Common.ServerConnectingBase.response.kSuccess;
                        success = true;
                        Common.NetworkManager.end();
                    }
                , RequestErrorHandleAction,
                    null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Sends a Tresbien to playerId. On success it saves the returned item data, keeps the
            /// points earned for the animation, updates today's remaining count and marks the
            /// friend's local entry as sent so the icon is disabled on the next redraw.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorTresbien()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendGoodRequest data = new friendGoodRequest(value.playerId);

                var act = new Action<FriendGoodData>(res_ =>
                {
                    Common.DataManager.dataUpdate(res_.item_save_info, null);
                    value.tresbienPt = res_.get_friend_point;
                    Common.DataManager.todayTorebianCountUpdate(res_.good_rest_number);
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;

                    string key = Common.Util.padUint2Str(value.playerId);

                    if(Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).ContainsKey(key))
                    {
                        Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW)[key].good_active_flag = (byte)FriendListInfoData.active_flg.WAIT;
                        // isTresbien is true when the partner has also sent one; it is only
                        // updated when the friend is in the local FOLLOW list.
                        value.isTresbien = Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW)[key].good_passive_flag == (byte)FriendListInfoData.active_flg.WAIT;
                    }

                    Common.NetworkManager.end();
                });

                Common.NetworkManager.friendGoodAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;
                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Removes the friend on the server and, on success, from the local FOLLOW list.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorFriendListRelease()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendRemoveRequest data = new friendRemoveRequest(value.playerId);

                Action act = () =>
                {
                    RemoveFriendData((int)FriendListInfoData.friend_type.FOLLOW);
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendRemoveAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Approves a received request; on success the entry moves from the received list to
            /// FOLLOW.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorApprovalDecide()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendOkRequest data = new friendOkRequest(value.playerId);

                Action act = () =>
                {
                    RemoveApprovalData(true);
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendOkAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Denies a received request; on success the entry is dropped from the received list.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorApprovalDeny()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendNgRequest data = new friendNgRequest(value.playerId);

                Action act = () =>
                {
                    RemoveApprovalData(false);
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendNgAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Cancels a sent request; on success it is dropped from the local REQUEST list.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorRequestCancel()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendRequestCancelRequest data = new friendRequestCancelRequest(value.playerId);

                Action act = () =>
                {
                    RemoveFriendData((int)FriendListInfoData.friend_type.REQUEST);
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendRequestCancelAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Searches by public id. The callback assigns the first entry of each outer group in
            /// turn, so with one group the result is its first entry and with several the last
            /// group's first entry remains; no entries leave getSearchData null.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorSeach()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendSearchRequest data = new friendSearchRequest(value.publicId);

                var act = new Action<FriendSearchData>(data_ =>
                {
                    foreach(var data0 in data_.search_result.Values)
                    {
                        foreach(var data1 in data0.Values)
                        {
                            value.getSearchData = data1;
                            break;
                        }
                    }

                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                });

                Common.NetworkManager.friendSearchAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Sends a friend request; the local lists are not changed here.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorRequest()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendRequestRequest data = new friendRequestRequest(value.playerId);

                Action act = () =>
                {
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendRequestAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Deletes the listed message ids; on success each id present in the local message list
            /// is removed, using its decimal string as the key.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorMessageDelete()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendMessageRemoveRequest data = new friendMessageRemoveRequest(value.messageId);

                Action act = () =>
                {
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                    var friendList = Common.DataManager.messageInfo().list;

                    for(int i = 0; i < value.messageId.Count; i++)
                    {
                        string key = value.messageId[i].ToString();
                        if(friendList.ContainsKey(key))
                        {
                            friendList.Remove(key);
                        }
                    }
                };

                Common.NetworkManager.friendMessageRemoveAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// List-view update carrying the current virtual time; only success is recorded here.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorFriendListViewUpdate()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendListCheckRequest data = new friendListCheckRequest(Common.TimeManager.virtualNowDate());

                Action act = () =>
                {
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendListCheckAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            private IEnumerator<Common.ServerConnectingBase.response> RatorFriendApprovalViewUpdate()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendPassiveListCheckRequest data = new friendPassiveListCheckRequest(Common.TimeManager.virtualNowDate());

                Action act = () =>
                {
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendPassiveListCheckAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;

                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Sends messageUpdateNo, which SetMessageBoxNo set to the newest message number.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorMessageBoxViewUpdate()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;
                friendMessageCheckRequest data = new friendMessageCheckRequest(value.messageUpdateNo);

                Action act = () =>
                {
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                };

                Common.NetworkManager.friendMessageCheckAccess(data, act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }
                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Light request that only refreshes the static counters read by other parts of the
            /// menu.
            /// </summary>
            private IEnumerator<Common.ServerConnectingBase.response> RatorGetFriendListCountLight()
            {
                Common.LoadingCtlManager.connectingDraw(true);
                Common.ServerConnectingBase.response res = Common.ServerConnectingBase.response.kFaild;

                var act = new Action<FriendInfoLightData>(success_ =>
                {
                    Friend.newApproval = success_.friend_requested_count;
                    Friend.newMessage = success_.message_count;
                    Friend.isNewApproval = success_.friend_requested_new_flag == (byte)FriendInfoLightData.requested_new_flg.ON;
                    res = Common.ServerConnectingBase.response.kSuccess;
                    success = true;
                });

                Common.NetworkManager.friendInfoLightAccess(act, RequestErrorHandleAction, null);

                while(Common.NetworkManager.isNetworkActive())
                {
                    yield return Common.ServerConnectingBase.response.kWait;
                }

                act = null;
                Common.LoadingCtlManager.connectingDraw(false);
                yield return res;
            }

            /// <summary>
            /// Removes playerId from the received-request list and, when approving, adds the same
            /// entry to FOLLOW first; a missing list or key leaves everything unchanged.
            /// </summary>
            private void RemoveApprovalData(bool isDecide_)
            {
                Dictionary<string, FriendListInfoData> list = Common.DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST_PASSIVE);

                if(list != null)
                {
                    string key = Common.Util.padUint2Str(value.playerId);

                    if(list.ContainsKey(key))
                    {
                        if(isDecide_)
                        {
                            Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).Add(key, list[key]);
                        }

                        list.Remove(key);
                    }
                }
            }

            /// <summary>
            /// Removes playerId from the list index_ if both list and key exist.
            /// </summary>
            private void RemoveFriendData(int index_)
            {
                Dictionary<string, FriendListInfoData> list = Common.DataManager.friendList(index_);
                string key = Common.Util.padUint2Str(value.playerId);

                if(list != null && list.ContainsKey(key))
                {
                    list.Remove(key);
                }
            }

            public enum submitType
            {
                kNone = 0,
                kFriendData,
                kMessageSend,
                kFriendRelease,
                kTresbien,
                kFriendDecide,
                kFriendDeny,
                kFriendRequestCancel,
                kFriendSearch,
                kFriendRequest,
                kMessageDelete,
                kFriendListUpdate,
                kFriendApprovalUpdate,
                kMessageBoxUpdate,
                kFriendListLight
            }

            /// <summary>
            /// Parameters and results shared by every request on this server; values stay until
            /// overwritten, except getSearchData, which init() clears.
            /// </summary>
            public class FriendSubmitServerValueCalss
            {
                public FriendSubmitServerValueCalss()
                {
                    messagePublicId = new List<uint>();
                    messageId = new List<long>();
                }

                public List<uint> messagePublicId {get;set;}
                public List<long> messageId {get;set;}
                public string messageText{get;set;}
                public uint publicId {get;set;}
                public uint playerId {get;set;}
                public long messageUpdateNo {get;set;}
                public ushort tresbienPt {get;set;}
                public bool isTresbien {get;set;}
                public FriendListInfoData getSearchData {get;set;}

                /// <summary>
                /// Replaces the contents of to_ with the items of val_, in order; an empty val_
                /// leaves to_ empty.
                /// </summary>
                public void copy<T>(List<T> val_, List<T> to_) where T : struct
                {
                    to_.Clear();

                    for(int i = 0; i < val_.Count; i++)
                    {
                        to_.Add(val_[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Top screen: loads the full friend data, shows counts and new-item icons for each list,
        /// and on a button click slides out and switches to the matching screen; back returns to
        /// Home.
        /// </summary>
        private class FriendTop : FriendSC
        {
            public const string kAnnounceKey = "FriendTop";
            private const int _kActionIndexList = 0;
            private const int _kActionIndexSearch = 1;
            private const int _kActionIndexRequest = 2;
            private const int _kActionIndexApproval = 3;
            private const int _kActionIndexMessage = 4;
            private const int _kActionIndexMax = 5;

            private const string _kObjectNameList = "Ctrl_BtnList";
            private const string _kObjectNameSearch = "Ctrl_BtnSearch";
            private const string _kObjectNameRequest = "Ctrl_BtnRequest";
            private const string _kObjectNameApproval = "Ctrl_BtnWait";
            private const string _kObjectNameMessage = "Ctrl_BtnBox";

            public FriendTop() : base() {}

            /// <summary>
            /// Each button's index is the screen index it opens, taken from the Friend constants;
            /// the list shows the rank's friend maximum and the message box shows 99.
            /// </summary>
            public override void awake()
            {
                base.awake();
                _mgo = main.GetMenuGameObject(_kAnchorRightTop, "Friend_Top");
                _actionClassList = new FriendActionClass[_kActionIndexMax];
                string[] objectNames = new string[]{_kObjectNameList, _kObjectNameSearch, _kObjectNameRequest, _kObjectNameApproval, _kObjectNameMessage};
                int[] indexs = new int[]{_kInterfaceIndexList, _kInterfaceIndexSearch, _kInterfaceIndexRequest, _kInterfaceIndexApproval, _kInterfaceIndexMessage};
 
                for(int i = 0; i < _kActionIndexMax; i++)
                {
                    _actionClassList[i] = new FriendActionClass(this, indexs[i]);
                    _delegateList.Add(Common.Util.attachClickEventToObject(Common.Util.getChild(_mgo.gameObj, objectNames[i]), _actionClassList[i].action));
                }

                SetNumMax(_kObjectNameList, Common.DataManager.rankStatus((int)PlayerStatusInfoData.data_index.FRIEND_TREATMENT).friend_max);
                SetNumMax(_kObjectNameMessage, _kMaxFriend);
            }

            public override void uiOut()
            {
                main.PlayAnimation(_mgo, _kAnimationOut);
            }

            /// <summary>
            /// Requests kFriendData each time the top screen opens, then works out the counters and
            /// new icons from the fresh data before the in animations.
            /// </summary>
            protected override IEnumerator<bool> RatorInit()
            {
                _mgo.gameObj.SetActive(true);
                main.SetTitle("TitleTop");
                main._server.init(FriendSubmitServer.submitType.kFriendData);

                _state = eState.kSubmit;
                yield return false;

                IEnumerable<FriendListInfoData> query = null;
                // A friend is new when it joined after the list was last viewed; a null date
                // counts as DateTime.MinValue on either side, so a friend with no join date is
                // never new, and any join date beats a null viewed date.
                query = Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).Values.Where(re => 
                        {
                            return (re.friend_in_date == null ? DateTime.MinValue: re.friend_in_date) > (Common.DataManager.friendData.u_friend.friend_list_date == null ? DateTime.MinValue: Common.DataManager.friendData.u_friend.friend_list_date);
                        });
                SetFriendData(_kObjectNameList, (int)FriendListInfoData.friend_type.FOLLOW, ref query);

                // A null query makes SetFriendData skip the new icon, which the request list does
                // not use.
                query = null;

                // 申請中リストは常に閲覧したかのチェックいらず
                SetFriendData(_kObjectNameRequest, (int)FriendListInfoData.friend_type.REQUEST, ref query);

                // Same test for received requests, against the date the received list was last
                // viewed.
                query = Common.DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST_PASSIVE).Values.Where(re => 
                    {
                        return (re.friend_request_passive_in_date == null ? DateTime.MinValue: re.friend_request_passive_in_date) > (Common.DataManager.friendData.u_friend.friend_request_passive_list_date == null ? DateTime.MinValue : Common.DataManager.friendData.u_friend.friend_request_passive_list_date);
                    });

                SetFriendData(_kObjectNameApproval, (int)FriendListInfoData.friend_type.REQUEST_PASSIVE, ref query);

                GameObject obj = Common.Util.getChild(_mgo.gameObj, _kObjectNameMessage);
                Common.Util.setUILabelTextFromString(obj, "Label_Num", Common.Util.padInt2Str(Common.DataManager.messageInfo().list.Count));

                // SetMessageBoxNo also prepares messageUpdateNo for the message box screen.
                PlayAnimationNewIcon(_kObjectNameMessage, main.SetMessageBoxNo());

                main.menuCommon.footerPanelSlideCtrl();

                main.PlayAnimation(_mgo, _kAnimationIn);
                main.PlayAnimation(main.menuCommon.titlePanel, _kAnimationIn);
                main.PlayAnimation(main.menuCommon.statusPanel, _kAnimationIn);
                main.SetTopCharAnimation();
                yield return false;

                // Waits for both the menu animations and the footer slide before enabling buttons
                // and starting the character's talk.
                while(!main.isAllAnmEnd() || !main.menuCommon.isFooterAnimationEnd)
                { 
                    yield return false;
                }

                main.menuCommon.buttonActive(true);
                main.menuCommon.character.torkStart();
                main.menuCommon.oneLineInfoPlay(kAnnounceKey, null);
                _state = eState.kBreak;
                yield break;
            }

            /// <summary>
            /// Back from the top screen leaves for the Home sub-scene instead of going to another
            /// friend screen.
            /// </summary>
            protected override IEnumerator<bool> RatorBackAction()
            {
                main.menuCommon.subSceneChange("Home", false);
                _state = eState.kNone;
                yield break;
            }

            /// <summary>
            /// Slides out this screen and the character, waits, ends the character's talk and
            /// switches to screen val_.
            /// </summary>
            protected IEnumerator<bool> RatorTerminate(int val_)
            {
                uiOut();
                main.PlayAnimation(main.menuCommon.Charactor01, _kAnimationOut);
                yield return false;

                while(!main.isAllAnmEnd()){ yield return false;}
                main.menuCommon.character.torkEnd();
                main.SetInterface(val_);
                _state = eState.kNone;
                yield break;
            }
            protected override void ClickAction(FriendActionClass act_)
            {
                if(!main.ToggleTouch(true)){ return; }

                SetRator(RatorTerminate(act_.index));
                Common.ResidentCueManager.clickPlay();
            }

            /// <summary>
            /// Shows or hides the NEW icon when a query is given, and always writes the count
            /// label.
            /// </summary>
            private void SetFriendData(string name_, int type_, ref IEnumerable<FriendListInfoData> query_)
            {
                if(query_ != null)
                {
                    // Count() runs the Where filter over the whole list each time it is called.
                    PlayAnimationNewIcon(name_, (query_.Count() > 0));
                }

                Common.Util.setUILabelTextFromString(Common.Util.getChild(_mgo.gameObj, name_ + "/Label_Num"), Common.Util.padInt2Str(GetFriendNum(type_)));
            }

            private void PlayAnimationNewIcon(string name_, bool val_)
            {
                Common.Util.playAnimation(Common.Util.getChildComp<Animator>(_mgo.gameObj, name_ + "/NewIcon"), val_ ? Common.Util.AnimationKey.kOn : Common.Util.AnimationKey.kOff);
            }

            /// <summary>
            /// FOLLOW is shown uncapped; both request lists are capped at 99, so 150 pending shows
            /// as 99. A null list counts as 0.
            /// </summary>
            private int GetFriendNum(int type_)
            {
                int ret = 0;
                switch(type_)
                {
                    case (int)FriendListInfoData.friend_type.FOLLOW :
                        if(Common.DataManager.friendList(type_) != null)
                        {
                            ret = Common.DataManager.friendList(type_).Count;
                        }
                        break;

                    case (int)FriendListInfoData.friend_type.REQUEST :
                    case (int)FriendListInfoData.friend_type.REQUEST_PASSIVE :
                        if(Common.DataManager.friendList(type_) != null)
                        {
                            ret = Common.DataManager.friendList(type_).Count;

                            if(ret > _kMaxFriend)
                            {
                                ret = _kMaxFriend;
                            }
                        }
                        break;
                }

                
                return ret;
            }

            private void SetNumMax(string name_, int limit_)
            {
                Common.Util.setUILabelTextFromString(Common.Util.getChild(_mgo.gameObj, name_ + "/Label_NumMax"), Common.Util.padInt2Str(limit_));
            }
        }

        /// <summary>
        /// Owns the scroll list shared by the four list screens: it swaps between four panels,
        /// rebuilds rows through a recycling ScrollViewCustomRebuilding, and runs its own small
        /// state machine for coroutines, actions and the sort window, which the screens drive by
        /// calling update() in their kView state.
        /// </summary>
        private class FriendScrollView
        {
            /// <summary>
            /// Panel indexes into _interfaceList; these differ from the Friend screen indexes,
            /// which the panels use as sortIndex instead.
            /// </summary>
            public static int kInterfaceIndexList = 0;
            public static int kInterfaceIndexRequest = 1;
            public static int kInterfaceIndexApproval = 2;
            public static int kInterfaceIndexMessage = 3;
            private const int _kInterfaceIndexMax = 4;
            private const string _kCtrlLinkPath = "Ctrl_ScrollView/ScrollView/Ctrl_Link";
            /// <summary>
            /// Keys of the row part objects registered in deactivate(); CallBeforeAction returns
            /// the current panel's key to choose the part for a row.
            /// </summary>
            private const byte _kViewPartsList = 1;
            private const byte _kViewPartsRequest = 2;
            private const byte _kViewPartsApproval = 3;
            private const byte _kViewPartsMessage = 4;

            private const int _kIndexTypeCommonActionOrder = 0;
            private const int _kIndexTypeCommonActionSort = 1;

            /// <summary>
            /// Creates the four panels, sets the scroll view to a vertical cycle with the base row
            /// object, registers CallBeforeAction, and builds the row action map, the sort window
            /// and the note label reference.
            /// </summary>
            public FriendScrollView(Friend main_)
            {
                _main = main_;
                _interfaceList = new IFriendScrollView[_kInterfaceIndexMax];

                _interfaceList[kInterfaceIndexList] = GetInterfaceData<FriendScrollViewList>(kInterfaceIndexList); 
                _interfaceList[kInterfaceIndexRequest] = GetInterfaceData<FriendScrollViewRequest>(kInterfaceIndexRequest);
                _interfaceList[kInterfaceIndexApproval] = GetInterfaceData<FriendScrollViewApproval>(kInterfaceIndexApproval);
                _interfaceList[kInterfaceIndexMessage] = GetInterfaceData<FriendScrollViewMessage>(kInterfaceIndexMessage);

                _mgo = _main.GetMenuGameObject(_kAnchorLeftTop, "Friend_List");
                _rebuliding = _mgo.gameObj.gameObject.GetComponent<global::Common.Scroll.ScrollViewCustomRebuilding>();
                _rebuliding.initialize(global::Common.Scroll.ScrollViewCustomRebuilding.typeVertical.kCycle);
                GameObject pref = Common.Util.getChild(_mgo.gameObj, _kCtrlLinkPath);
                // Rows are laid out from the Ctrl_Link object with 110 passed as the spacing
                // argument.
                _rebuliding.setBaseObject(pref, 110, false);
                _rebuliding.callBefore = CallBeforeAction;
                _mgo.gameObj.SetActive(true);

                _viewActionList = new Dictionary<int, FriendDisplayInclusion.FriendDisplayInclusionActionClass>();
                _sortWindow = new FriendScrollViewWindow();

                _noteObject = Common.Util.getChildComp<UILabel>(_mgo.gameObj, "Label_Notes");
            }

            /// <summary>
            /// Hides the panel and gives the scroll view one part object per panel key; each part's
            /// Link_CardIcon gets the icon base and info objects through SetIconBaseInfo.
            /// </summary>
            public void deactivate()
            {
                _mgo.gameObj.SetActive(false);
                GameObject obj = Common.Util.getChild(_mgo.gameObj, "Parts");

                Dictionary<byte, GameObject> dic = new Dictionary<byte, GameObject>();
                dic.Add(_interfaceList[kInterfaceIndexList].useKey, Common.Util.getChild(obj, _interfaceList[kInterfaceIndexList].usePartName));
                dic.Add(_kViewPartsRequest, Common.Util.getChild(obj, "Obj_02"));
                dic.Add(_kViewPartsApproval, Common.Util.getChild(obj, "Obj_03"));
                dic.Add(_kViewPartsMessage, Common.Util.getChild(obj, "Obj_04"));

                foreach(GameObject gobj in dic.Values)
                {
                    _main.SetIconBaseInfo(Common.Util.getChild(gobj, "Link_CardIcon"));
                }

                _rebuliding.setData(dic, Common.Util.getChild(_mgo.gameObj, _kCtrlLinkPath));
            }

            /// <summary>
            /// Switches to panel index_, rebuilds its rows from scratch, and starts the in
            /// animation; scrolling updates are on only when the panel has data.
            /// </summary>
            public void init(int index_)
            {
                _interface = _interfaceList[index_];

                InitViewInterface(true);

                _rator = RatorInit(_interface.isBeing);
                _state = viewStatus.kRator;
            }

            /// <summary>
            /// Back closes the detail panel when it is open, otherwise leaves the list for the top
            /// screen.
            /// </summary>
            public void backAction()
            {
                if(_main._detailInfo.IsActive())
                {
                    _rator = RatorBackDetailAction();
                }
                else
                {
                    _rator = RatorBackAction();
                }

                _state = viewStatus.kRator;
            }

            public void uiOut()
            {
                _main.PlayAnimation(_mgo, _kAnimationOut);
                _main.PlayAnimation(_interface.mgo, _kAnimationOut);
            }

            /// <summary>
            /// Clears rows, destroys the panels, then destroys the icon clones under every part's
            /// Link_CardIcon before terminating the scroll view.
            /// </summary>
            public void destroy()
            {
                DataClear();

                _viewActionList = null;
                _sortWindow = null;

                for(int i = 0; i < _interfaceList.Length; i++)
                {
                    _interfaceList[i].destroy();
                }

                foreach(GameObject obj in _rebuliding.parts.Values)
                {
                    GameObject dobj = Common.Util.getChild(obj, "Link_CardIcon");

                    for(int i = 0; i < dobj.transform.childCount; i++)
                    {
                        UnityEngine.Object.Destroy (dobj.transform.GetChild(i).gameObject);
                    }
                }

                _rebuliding.terminate();
            }

            public void update()
            {
                switch(_state)
                {
                    // Each coroutine sets the next state itself before finishing.
                    case viewStatus.kRator :
                        if(!_rator.MoveNext())
                        {
                            _rator.Dispose();
                            _rator = null;
                        }
                        break;

                    // Same pattern as FriendSC: after a completed action the lock is released
                    // through kBraek, and the panel's callback runs only when the action went
                    // through.
                    case viewStatus.kAction :
                        if(_main._inclusion.update())
                        {
                            if(!_main._server.isAbort)
                            {
                                _state = viewStatus.kBraek;

                                if(_main._inclusion.isEnter)
                                {
                                    _interface.actionEndCallBack();
                                }
                            }
                            else
                            {
                                _main.MoveTitle();
                                _state = viewStatus.kNone;
                            }
                        }
                        break;

                    // When the sort window closes after a choice, the chosen sort is stored with
                    // order 1 for sort 3 and last login and 0 for the others, and the rows are
                    // rebuilt from the top; closing without a choice only releases the lock.
                    case viewStatus.kWindow :
                        if(_sortWindow.openWindow())
                        {
                            bool isInit = _sortWindow.isEnter;

                            if(isInit)
                            {
                                _main._sortData[_interface.sortIndex].sort = _sortWindow.index;

                                byte order = 0;

                                switch(_sortWindow.index)
                                {
                                    case 3 :
                                    case Friend._kSortNoLogin :
                                        order = 1;
                                        break;
                                }

                                _main._sortData[_interface.sortIndex].order = order;
                                InitViewInterface(isInit);
                            }
                            _state = viewStatus.kBraek;
                        }
                        break;

                    case viewStatus.kBraek :
                        _main.ToggleTouch(false);
                        _state = viewStatus.kNone;
                        break;
                }
            }

            /// <summary>
            /// Shows the panel, sets the note text, lets the panel refresh after activation, slides
            /// in the title, list, panel and announcement, waits for them and the footer, then
            /// enables buttons and releases the lock.
            /// </summary>
            private IEnumerator<bool> RatorInit(bool active_)
            {
                _mgo.gameObj.SetActive(true);
                _interface.mgo.gameObj.SetActive(true);
                _rebuliding.isUpdateEnabled = active_;
                _noteObject.text = _interface.textNote;

                yield return false;
                _interface.activeAfter();
                yield return false;

                _main.PlayAnimation(_main.menuCommon.titlePanel, _kAnimationIn);
                _main.PlayAnimation(_mgo, _kAnimationIn);
                _main.PlayAnimation(_interface.mgo, _kAnimationIn);
                _main.PlayAnimation(_main.menuCommon.announcePanel, _kAnimationIn);
                yield return false;

                while(!_main.isAllAnmEnd() || !_main.menuCommon.isFooterAnimationEnd)
                { 
                    yield return false;
                }

                _main.menuCommon.buttonActive(true);
                _main.menuCommon.oneLineInfoPlay(_interface.announceKey, null);
                _state = viewStatus.kBraek;
                yield return false;
            }

            /// <summary>
            /// Slides everything out, switches to the top screen, resets the panel and clears rows;
            /// after SetInterface this view is no longer updated because only list screens in kView
            /// call update().
            /// </summary>
            private IEnumerator<bool> RatorBackAction()
            {
                _main.PlayAnimation(_mgo, _kAnimationOut);
                _main.PlayAnimation(_interface.mgo, _kAnimationOut);
                _main.PlayAnimation(_main.menuCommon.announcePanel, _kAnimationOut);
                yield return false;

                while(!_main.isAllAnmEnd()){ yield return false; }

                _main.SetInterface(_kInterfaceIndexTop);
                _interface.terminate();
                DataClear();
                yield break;
            }

            /// <summary>
            /// Hides the list and panel, asks the panel to open the detail, and waits until the
            /// detail panel reports its in animation finished through DetailAnimEnd.
            /// </summary>
            private IEnumerator<bool> RatorDetailAction()
            {
                _isDetailAnimEnd = false;

                _main.PlayAnimation(_mgo, _kAnimationOut);
                _main.PlayAnimation(_interface.mgo, _kAnimationOut);
                yield return false;

                while(!_main.isAllAnmEnd()){ yield return false; }

                _interface.detailBefore();

                yield return false;

                while(!_isDetailAnimEnd){ yield return false; }

                _state = viewStatus.kBraek;
                yield break;
            }

            /// <summary>
            /// Closes the detail panel, waits for its callback, slides the list and panel back in
            /// and releases the lock.
            /// </summary>
            private IEnumerator<bool> RatorBackDetailAction()
            {
                bool end = false;
                Action act = () => { end = true;};
                _main._detailInfo.InfoOut(_kAnimationOut, act);

                while(!end)
                {
                    yield return false;
                }

                _main.PlayAnimation(_mgo, _kAnimationIn);
                _main.PlayAnimation(_interface.mgo, _kAnimationIn);
                yield return false; 

                while(!_main.isAllAnmEnd()){ yield return false;}
                _state = viewStatus.kBraek;
                yield break;
            }

            /// <summary>
            /// Re-reads the panel's data, forgets old row bindings and rebuilds the rows; reset_ is
            /// passed to create(), and the list after an action passes false.
            /// </summary>
            private void InitViewInterface(bool reset_)
            {
                _interface.init();
                _viewActionList.Clear();

                _rebuliding.init(_interface.dataMax);
                _rebuliding.callCreate = _interface.callCreate;
                _rebuliding.create(reset_);
            }

            /// <summary>
            /// Only the friend list panel gets isEnabledUse, which lets the sort window show the
            /// friend-period sort.
            /// </summary>
            private T GetInterfaceData<T>(int index_) where T : class, IFriendScrollView, new ()
            {
                T ret = new T();
                ret.view = this;
                ret.isEnabledUse = index_ == kInterfaceIndexList;
                ret.awake();
                return ret;
            }

            /// <summary>
            /// Handles the order and sort buttons under the touch lock. The order button flips
            /// order between 1 and 0 (default 1 becomes 0) and rebuilds; the sort button opens the
            /// sort window.
            /// </summary>
            private void ClickAction(FriendScrollViewCommonClass act_)
            {
                if(!_main.ToggleTouch(true)){ return; }

                switch(act_.type)
                {
                    case _kIndexTypeCommonActionOrder :
                        // SortData is a struct, so the copy is only read; the new order is written
                        // through the array element.
                        SortData sort = _main._sortData[_interface.sortIndex];
                        _main._sortData[_interface.sortIndex].order = (byte)(sort.order != 1 ? 1 : 0);
                        InitViewInterface(true);
                        _state = viewStatus.kBraek;

                        Common.ResidentCueManager.clickPlay();
                        break;

                    case _kIndexTypeCommonActionSort :
                        _sortWindow.init(_interface.isEnabledUse);
                        _state = viewStatus.kWindow;
                        break;
                }

                return;
            }

            private void DataClear()
            {
                _viewActionList.Clear();
                _rebuliding.destruct();
            }

            private void DetailAnimEnd()
            {
                _isDetailAnimEnd = true;
            }

            /// <summary>
            /// Every row uses the current panel's part, whatever its index.
            /// </summary>
            private byte CallBeforeAction(int index_)
            {
                return _interface.useKey;
            }

            /// <summary>
            /// Sort choice window: opens once per init(), offers the keys 1 to 12 as buttons, and
            /// records the chosen key in index with isEnter set; the close button ends without a
            /// choice.
            /// </summary>
            private class FriendScrollViewWindow : FriendWindowSC
            {
                private const string _kWindowKey = "FriendScrollViewWindow";
                private step _step;
                private step _next;
                private FriendWindowSC.windowBodyData _wbdSortWindow;
                private Dictionary<int, System.Action> _dicShut;
                private bool _isFriend;

                public FriendScrollViewWindow()
                {
                    _wbdSortWindow = new FriendWindowSC.windowBodyData(LSE.enStr.MenuCommon_Common_Sort_WindowTitle, "Friend_LinkWinX");
                    _dicShut = new Dictionary<int, System.Action>();
                    // Key 1 in this map runs ClickActionShut, which closes the window without a
                    // choice.
                    _dicShut.Add(1, ClickActionShut);
                }

                public byte index { get; private set; }

                public void init(bool isFrinedList_)
                {
                    Init();
                    _step = step.kSort;
                    _isFriend = isFrinedList_;
                }

                /// <summary>
                /// Called each frame; opens the window only in step kSort, then drops to kNone and
                /// reports _sequeEnd, which becomes true when CloseAction sees kFinish.
                /// </summary>
                public override bool openWindow()
                {
                    switch(_step)
                    {
                        case step.kSort :
                            Scenes.Common.WindowManager.boxOpenId31(_kWindowKey, _wbdSortWindow.title, _wbdSortWindow.pref, Scenes.Common.WindowManager.scrollType.kScroll03, _dicShut, CloseAction);
                            var obj = Common.WindowManager.bodyObject(_kWindowKey);

                            byte[] keys = new byte[]{1,2,3,4,5,6,7,8,9,10,11,12};

                            for(int i = 0; i < keys.Length; i++)
                            {
                                // Buttons are found by two-digit names, so key 10 (i = 9) binds
                                // "Ctrl_BtnSort/Ctrl_Btn10".
                                GameObject targetObj = Common.Util.getChild(obj, "Ctrl_BtnSort/Ctrl_Btn" + Common.Util.padInt2Str(i + 1, 2));

                                // The friend-period sort is hidden outside the friend list panel.
                                if(!_isFriend && keys[i] == _kSortNoFriend)
                                {
                                    targetObj.SetActive(false);
                                    continue;
                                }
                                
                                FriendScrollViewWindowClass ac = new FriendScrollViewWindowClass(this, keys[i]);
                                Common.Util.attachClickEventToObject(targetObj, ac.action);
                            }

                            break;
                    }

                    _step = step.kNone;
                    return _sequeEnd;
                }

                private void ClickActionUnification(step step_)
                {
                    _next = step_;
                    Close();
                }

                /// <summary>
                /// Ignored while touches are not permitted; otherwise closes the window and ends
                /// the sequence.
                /// </summary>
                private void ClickActionShut()
                {
                    if(!Common.NoTouchManager.touchPermit){ return; }
                    ClickActionUnification(step.kFinish);
                }

                private void Close()
                {
                    Scenes.Common.WindowManager.close(_kWindowKey);
                }

                /// <summary>
                /// Called after the window closes; kFinish ends the sequence and touches are
                /// permitted again.
                /// </summary>
                private void CloseAction()
                {
                    if(_next == step.kFinish)
                    {
                        _sequeEnd = true;
                    }

                    _step = _next;
                    Common.NoTouchManager.touchPermit = true;
                }

                private enum step
                {
                    kNone = 0,
                    kSort,
                    kFinish
                }

                private class FriendScrollViewWindowClass
                {
                    private FriendScrollViewWindow _main;

                    public FriendScrollViewWindowClass(FriendScrollViewWindow main_, byte index_)
                    {
                        _main = main_;
                        index = index_;
                    }

                    public byte index{get; private set;}

                    /// <summary>
                    /// Stores the key before closing, and isEnter is set even when ClickActionShut
                    /// returned early without closing.
                    /// </summary>
                    public void action()
                    {
                        _main.index = index;
                        _main.ClickActionShut();
                        _main.isEnter = true;
                        Common.ResidentCueManager.clickPlay();
                    }
                }
            }

            private enum viewStatus
            {
                kNone = 0,
                kRator,
                kAction,
                kWindow,
                kBraek
            }

            /// <summary>
            /// Received-request panel: rows come from the REQUEST_PASSIVE list and carry approve
            /// and deny buttons; after an action the row plays its out animation and the list is
            /// rebuilt.
            /// </summary>
            public class FriendScrollViewApproval : FriendScrollViewSC
            {
                private const string _kButtonSpriteNameOn = "Friend_TextOnOff_1";
                private const string _kButtonSpriteNameOff = "Friend_TextOnOff_0";

                public FriendScrollViewApproval() : base(){}

                public override void awake()
                {
                    base.awake();
                    Awake("Friend_Menu2", _kInterfaceIndexApproval, "Obj_03", _kViewPartsApproval, LSE.enStr.Friend_Friend_LabelS_HitFriendNotes, FriendApproval.kAnnounceKey); 
                    SetFriendMax(Common.DataManager.rankStatus((int)PlayerStatusInfoData.data_index.FRIEND_TREATMENT).friend_max);
                }

                /// <summary>
                /// Base init clears _data first, so a missing list leaves an empty panel; the count
                /// label shows the number of friends, not of requests.
                /// </summary>
                public override void init()
                {
                    base.init();
                    Dictionary<string, FriendListInfoData> dic = Common.DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST_PASSIVE);

                    if(dic != null)
                    {
                        _data = Common.SortManager.instance.Sort<FriendListInfoData>(dic, sortData.sort, sortData.order, 8030);
                    }

                    _dataMax = _data.Count;
                    root._display.setTextureData(_data);

                    SetFriendNum(Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).Count);
                    NoticeLabelView();
                }

                public override void callCreate(GameObject obj_, int index_)
                {
                    base.callCreate(obj_, index_);
                    int key = obj_.GetInstanceID();
                    // The base callCreate has already created or reused the row's action object
                    // under this instance id.
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass val = view._viewActionList[key];
                    display.setViewApprovalData(val);
                }

                /// <summary>
                /// Runs after an approve or deny went through; without the detail panel the clicked
                /// row animates out before the rebuild, with it the list is rebuilt and the detail
                /// closed.
                /// </summary>
                public override void actionEndCallBack()
                {
                    if(_callObject == null)
                    {
                        return;
                    }

                    if(!root._detailInfo.IsActive())
                    {
                        switch(_callObject.type)
                        {
                            case FriendDisplayInclusion.kButtonActionTypeApprovalDecide :   
                            case FriendDisplayInclusion.kButtonActionTypeApprovalDeny :
                                SetRator(RatorPanelAnimation(_callObject));
                                break;
                        }
                    }
                    else
                    {
                        view.InitViewInterface(false);
                        view.backAction();
                    }

                    _callObject = null;
                }

                /// <summary>
                /// Detail panel for a received request gets approve as the first button and deny as
                /// the second.
                /// </summary>
                public override void detailBefore()
                {
                    SetDetailBeforeData(8040, FriendDisplayInclusion.kButtonActionTypeApprovalDecide, FriendDisplayInclusion.kButtonActionTypeApprovalDeny);
                }

                /// <summary>
                /// Approve plays the click sound here, while deny's feedback comes from its confirm
                /// window.
                /// </summary>
                protected override void ClickAction(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }

                    switch(act_.type)
                    {
                        case FriendDisplayInclusion.kButtonActionTypeApprovalDecide :
                            inclusion.init(FriendActionInclusion.ActionType.kFriendDecide, act_.playerId);
                            Common.ResidentCueManager.clickPlay();
                            break;

                        case FriendDisplayInclusion.kButtonActionTypeApprovalDeny :
                            inclusion.init(FriendActionInclusion.ActionType.kFriendDeny, act_.playerId);
                            break;
                    }

                    view._state = viewStatus.kAction;
                    _callObject = act_;
                }
            }

            /// <summary>
            /// Friend list panel: rows carry message and Tresbien buttons, or release buttons in
            /// release mode; the panel has a mode toggle and a message-all button.
            /// </summary>
            public class FriendScrollViewList : FriendScrollViewSC
            {
                private const int _kButtonIndexMode = 0;
                private const int _kButtonIndexSend = 1;
                private const string _kButtonSpriteNameOn = "Friend_TextOnOff_1";
                private const string _kButtonSpriteNameOff = "Friend_TextOnOff_0";
                public const string kCtrlNoticeName = "Ctrl_Notice";

                private bool _isModeRelease;
                private bool _isTresbien;

                private UISprite _modeSprite;

                public FriendScrollViewList() : base(){}

                public override void awake()
                {
                    base.awake();
                    Awake("Friend_Menu1", _kInterfaceIndexList, "Obj_01", _kViewPartsList, LSE.enStr.Friend_Friend_LabelS_FriendNotes, FriendList.kAnnounceKey); 
                    SetFriendMax(Common.DataManager.rankStatus((int)PlayerStatusInfoData.data_index.FRIEND_TREATMENT).friend_max);

                    // Two header buttons, indexed by _kButtonIndexMode and _kButtonIndexSend, each
                    // bound to its own inner action object.
                    _buttonDataList = new FriendScrollViewInnerButtonActionClass[2];

                    Action<int, string> setButton = (int index_, string name_) =>
                    {
                        FriendScrollViewInnerButtonActionClass data = new FriendScrollViewInnerButtonActionClass(this);
                        data.obj = Common.Util.getChild(mgo.gameObj, name_);
                        data.type = index_;
                        _delegateList.Add(Common.Util.attachClickEventToObject(data.obj , data.action));
                        _buttonDataList[index_] = data;
                    };

                    setButton(_kButtonIndexMode, "Ctrl_BtnOnOff");
                    setButton(_kButtonIndexSend, "Ctrl_BtnAll");

                    _modeSprite = Common.Util.getChildComp<UISprite>(_buttonDataList[_kButtonIndexMode].obj, "Text");

                    setButton = null;
                    _isModeRelease = false;
                }

                /// <summary>
                /// Loads and sorts FOLLOW, refreshes the Tresbien count, and enables the
                /// message-all button only when there are friends.
                /// </summary>
                public override void init()
                {
                    base.init();

                    Dictionary<string, FriendListInfoData> dic = Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW);

                    if(dic != null)
                    {
                        _data = Common.SortManager.instance.Sort<FriendListInfoData>(dic, sortData.sort, sortData.order, 8010);
                    }

                    _dataMax = _data.Count;
                    root._display.setTextureData(_data);

                    SetFriendNum(Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).Count);
                    SetTresbienCount();

                    _buttonDataList[_kButtonIndexSend].active(isBeing);
                    NoticeLabelView();
                }

                /// <summary>
                /// Applies the current mode to the recycled row, binds its buttons with release
                /// included, and sets the Tresbien icon from today's remaining count.
                /// </summary>
                public override void callCreate(GameObject obj_, int index_)
                {
                    base.callCreate(obj_, index_);
                    int key = obj_.GetInstanceID();
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass val = view._viewActionList[key];
                    SwitchButton(val);
                    display.setViewListData(val, true);
                    display.setViewListTresbienStatus(val, _data[index_], _isTresbien);
                }

                /// <summary>
                /// After a Tresbien, the count and every shown row's icon are refreshed; after a
                /// release the row animates out and the list is rebuilt, or with the detail open
                /// the list is rebuilt and the detail closed.
                /// </summary>
                public override void actionEndCallBack()
                {
                    if(_callObject == null)
                    {
                        return;
                    }

                    switch(_callObject.type)
                    {
                        case FriendDisplayInclusion.kButtonActionTypeTresbien :
                            SetTresbienCount();
                            activeAfter();
                            break;

                        case FriendDisplayInclusion.kButtonActionTypeRelease :
                            if(!root._detailInfo.IsActive())
                            {
                                SetRator(RatorPanelAnimation(_callObject));
                            }
                            else
                            {
                                view.InitViewInterface(false);
                                view.backAction();
                            }
                            break;
                    }

                    _callObject = null;
                }

                /// <summary>
                /// Redraws the Tresbien icon of every bound row; it replaces the base version, so
                /// textures are not warmed here.
                /// </summary>
                public override void activeAfter()
                {
                    foreach(FriendDisplayInclusion.FriendDisplayInclusionActionClass val in view._viewActionList.Values)
                    {
                        display.setViewListTresbienStatus(val, _data[val.index], _isTresbien);
                    }
                }

                /// <summary>
                /// Leaving the list resets release mode so the next visit starts in normal mode.
                /// </summary>
                public override void terminate()
                {
                    _isModeRelease = false;
                    SwitchModeRightButton();
                }

                /// <summary>
                /// Detail panel for a friend gets message and release buttons.
                /// </summary>
                public override void detailBefore()
                {
                    SetDetailBeforeData(8010, FriendDisplayInclusion.kButtonActionTypeMessage, FriendDisplayInclusion.kButtonActionTypeRelease);
                }

                /// <summary>
                /// Message adds the recipient before init(); Tresbien sets the row object after
                /// init() so the animation can find the row; release plays the click sound before
                /// its confirm window.
                /// </summary>
                protected override void ClickAction(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }

                    switch(act_.type)
                    {
                        case FriendDisplayInclusion.kButtonActionTypeMessage :
                            inclusion.val.sendId.Add(act_.playerId);
                            inclusion.init(FriendActionInclusion.ActionType.kFriendMessage);
                            break;

                        case FriendDisplayInclusion.kButtonActionTypeTresbien :
                            inclusion.init(FriendActionInclusion.ActionType.kTresbien, act_.playerId);
                            inclusion.val.obj = act_.obj;
                            Common.ResidentCueManager.commonSePlay(Friend._kSECommonTres);
                            break;

                        case FriendDisplayInclusion.kButtonActionTypeRelease :
                            inclusion.init(FriendActionInclusion.ActionType.kFriendRelease, act_.playerId);
                            Common.ResidentCueManager.clickPlay();
                            break;
                    }

                    _callObject = act_;
                    view._state = viewStatus.kAction;
                }

                /// <summary>
                /// Mode toggles release mode on all bound rows and releases the lock through
                /// kBraek; send collects every friend's id and opens one message window for all.
                /// </summary>
                protected override void ClickAction(FriendScrollViewInnerButtonActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }

                    switch(act_.type)
                    {
                        case _kButtonIndexMode :
                            _isModeRelease =! _isModeRelease;

                            foreach(FriendDisplayInclusion.FriendDisplayInclusionActionClass val in view._viewActionList.Values)
                            {
                                SwitchButton(val);
                            }

                            SwitchModeRightButton();
                            Common.ResidentCueManager.clickPlay();
               
                            view._state = viewStatus.kBraek;
                            break;

                        // The inner button is ignored while disabled, which init() does when the
                        // list is empty.
                        case _kButtonIndexSend :
                            // Sends to every friend in the list data, not only the created rows.
                            for(int i = 0; i < _data.Count; i++)
                            {
                                inclusion.val.sendId.Add(_data[i].player_id);
                            }

                            inclusion.init(FriendActionInclusion.ActionType.kFriendMessage);
                            view._state = viewStatus.kAction;
                            break;
                    }
                }

                /// <summary>
                /// A remaining count of 0 or less turns Tresbien off for every row; the label shows
                /// the raw count.
                /// </summary>
                private void SetTresbienCount()
                {
                    int cnt = display.getTresbienCount();
                    _isTresbien = cnt > 0;
                    Common.Util.setUILabelTextFromString(Common.Util.getChild(_statusObject, "Label_TresbienNum"), Common.Util.padInt2Str(cnt));
                }

                /// <summary>
                /// Release mode hides message and Tresbien and shows release; the notice animation
                /// is allowed only outside release mode.
                /// </summary>
                private void SwitchButton(FriendDisplayInclusion.FriendDisplayInclusionActionClass val_)
                {
                    Common.Util.getChild(val_.obj, FriendDisplayInclusion.kButtonCtrlMessage).SetActive(!_isModeRelease);
                    Common.Util.getChild(val_.obj, FriendDisplayInclusion.kButtonCtrlIcon).SetActive(!_isModeRelease);
                    Common.Util.getChild(val_.obj, FriendDisplayInclusion.kButtonCtrlRelease).SetActive(_isModeRelease);
                    display.playNoticeAnimation(val_, _data[val_.index], !_isModeRelease);
                }

                private void SwitchModeRightButton()
                {
                    _modeSprite.spriteName = _isModeRelease ? _kButtonSpriteNameOff : _kButtonSpriteNameOn;
                }
            }

            /// <summary>
            /// Message box panel: builds one row per message from a friend, with a per-row delete
            /// and a delete-all button.
            /// </summary>
            public class FriendScrollViewMessage : FriendScrollViewSC
            {
                private const int _kButtonIndexAllDelete = 0;
                public FriendScrollViewMessage() : base(){}

                public override void awake()
                {
                    base.awake();
                    Awake("Friend_Menu3", _kInterfaceIndexMessage, "Obj_04", _kViewPartsMessage, LSE.enStr.Friend_Friend_LabelS_NotesReception, FriendMessage.kAnnounceKey); 
                    SetFriendMax(_kMaxFriend);
                    _buttonDataList = new FriendScrollViewInnerButtonActionClass[1];

                    FriendScrollViewInnerButtonActionClass data = new FriendScrollViewInnerButtonActionClass(this);
                    data.obj = Common.Util.getChild(mgo.gameObj, "Ctrl_BtnDelete");
                    _delegateList.Add(Common.Util.attachClickEventToObject(data.obj , data.action));
                    data.type = _kButtonIndexAllDelete;
                    _buttonDataList[_kButtonIndexAllDelete] = data;
                }

                public override void init()
                {
                    base.init();

                    Dictionary<string, FriendListInfoData> friendList = Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW);
                    Dictionary<string, FriendMessageListData> messageList = Common.DataManager.messageInfo().list;

                    // Inner join on the partner id, so messages from players not in FOLLOW get no
                    // row; rows are ordered by partner id before the configured sort.
                    var query = from re in messageList.Values
                        join rem in friendList.Values
                            on re.partner_player_id equals rem.player_id
                        orderby re.partner_player_id
                        select re;

                    List<FriendListInfoData> dataList = new List<FriendListInfoData>();

                    if(query.Count() > 0)
                    {
                        foreach(FriendMessageListData fr in query)
                        {
                            // Each row is a new FriendListInfoData copied from the friend, with
                            // the message text placed in self_introduction, the message number in
                            // uniqueKey and the message time in last_login, so the shared row
                            // labels show the message and its age.
                            FriendListInfoData data = new FriendListInfoData();
                            FriendListInfoData dataRequest = friendList[Common.Util.padUint2Str(fr.partner_player_id)];

                            data.friend_status = dataRequest.friend_status;
                            data.player_id = dataRequest.player_id;
                            data.public_id = dataRequest.public_id;
                            data.player_name = dataRequest.player_name;
                            data.in_date = dataRequest.in_date;
                            data.player_rank = dataRequest.player_rank;
                            data.friend_in_date = dataRequest.friend_in_date;
                            data.friend_duration = dataRequest.friend_duration;
                            data.support_active_count = dataRequest.support_active_count;
                            data.support_passive_count = dataRequest.support_passive_count;
                            data.friend_request_passive_in_date = dataRequest.friend_request_passive_in_date;
                            data.add_friend_point = dataRequest.add_friend_point;
                            data.good_active_flag = dataRequest.good_active_flag;
                            data.good_passive_flag = dataRequest.good_passive_flag;
                            data.ranking = dataRequest.ranking;
                            data.score = dataRequest.score;
                            data.card = dataRequest.card;
                            data.song = dataRequest.song;
                            data.self_introduction = fr.message;
                            data.uniqueKey = fr.message_no;
                            data.last_login = Common.TimeManager.calcSecond(fr.in_date);

                            dataList.Add(data);
                        }

                        _data = Common.SortManager.instance.Sort<FriendListInfoData>(dataList, sortData.sort, sortData.order, 8050);
                        _dataMax = _data.Count;
                    }

                    // With no messages _data stays as cleared by the base init and _dataMax stays
                    // 0.
                    root._display.setTextureData(_data);

                    SetFriendNum(_dataMax);
                    NoticeLabelView();
                    // Delete-all is usable only when there is at least one row.
                    _buttonDataList[_kButtonIndexAllDelete].active(_dataMax > 0);
                }

                public override void callCreate(GameObject obj_, int index_)
                {
                    base.callCreate(obj_, index_);
                    int key = obj_.GetInstanceID();
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass val = view._viewActionList[key];
                    // Stores the message number so delete sends the right id.
                    val.messageId = _data[index_].uniqueKey;
                    root._display.setViewMessageData(val);
                }

                /// <summary>
                /// A null _callObject means the delete-all button ran, since it does not set one,
                /// so every row animates out; otherwise only the clicked row does.
                /// </summary>
                public override void actionEndCallBack()
                {
                    if(_callObject == null)
                    {
                        SetRator(RatorPanelAnimationAll());
                    }
                    else
                    {
                        SetRator(RatorPanelAnimation(_callObject));
                    }

                    _callObject = null;
                }

                /// <summary>
                /// Detail panel for a message gets a single message button.
                /// </summary>
                public override void detailBefore()
                {
                    SetDetailBeforeData(8050, FriendDisplayInclusion.kButtonActionTypeMessage);
                }

                protected override void ClickAction(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }

                    switch(act_.type)
                    {
                        case FriendDisplayInclusion.kButtonActionTypeMessage :
                            inclusion.val.sendId.Add(act_.playerId);
                            inclusion.init(FriendActionInclusion.ActionType.kFriendMessage);
                            break;

                        case FriendDisplayInclusion.kButtonActionTypeMessageDelete :
                            inclusion.val.sendMessageId.Add(act_.messageId);
                            inclusion.init(FriendActionInclusion.ActionType.kDelete);
                            break;
                    }

                    view._state = viewStatus.kAction;
                    _callObject = act_;
                }

                /// <summary>
                /// Adds every row's message number, then starts the delete-all confirm; init()
                /// copies the list into the server.
                /// </summary>
                protected override void ClickAction(FriendScrollViewInnerButtonActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }
                    
                    for(int i = 0; i < _data.Count; i++)
                    {
                        inclusion.val.sendMessageId.Add(_data[i].uniqueKey);
                    }

                    inclusion.init(FriendActionInclusion.ActionType.kDeleteAll);
                    view._state = viewStatus.kAction;
                }

                /// <summary>
                /// Plays the out animation on every bound row and waits on the last one visited,
                /// then rebuilds the list.
                /// </summary>
                private IEnumerator<bool> RatorPanelAnimationAll()
                {
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass tmp = null;

                    foreach(FriendDisplayInclusion.FriendDisplayInclusionActionClass val in view._viewActionList.Values)
                    {
                        val.animPlay(Common.Util.AnimationKey.kOut);
                        tmp = val;
                    }

                    yield return false;
                    while(tmp.anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                    {
                        yield return false;
                    }

                    view.InitViewInterface(false);

                    view._state = viewStatus.kBraek;
                    yield break;
                }
            }

            /// <summary>
            /// Sent-request panel: rows come from the REQUEST list and carry a cancel button.
            /// </summary>
            public class FriendScrollViewRequest : FriendScrollViewSC
            {
                public FriendScrollViewRequest() : base(){}

                public override void awake()
                {
                    base.awake();
                    Awake("Friend_Menu2", _kInterfaceIndexRequest, "Obj_02", _kViewPartsRequest, LSE.enStr.Friend_Friend_LabelS_RequestNotes, FriendRequest.kAnnounceKey); 
                    SetFriendMax(Common.DataManager.rankStatus((int)PlayerStatusInfoData.data_index.FRIEND_TREATMENT).friend_max);
                }

                public override void init()
                {
                    base.init();

                    Dictionary<string, FriendListInfoData> dic = Common.DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST);

                    if(dic != null)
                    {
                        _data = Common.SortManager.instance.Sort<FriendListInfoData>(dic, sortData.sort, sortData.order, 8030);
                    }

                    _dataMax = _data.Count;
                    root._display.setTextureData(_data);

                    SetFriendNum(Common.DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).Count);
                    NoticeLabelView();
                }

                public override void callCreate(GameObject obj_, int index_)
                {
                    base.callCreate(obj_, index_);
                    int key = obj_.GetInstanceID();
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass val = view._viewActionList[key];
                    root._display.setViewRequestData(val);
                }

                public override void actionEndCallBack()
                {
                    if(_callObject == null)
                    {
                        return;
                    }

                    if(!root._detailInfo.IsActive())
                    {
                        SetRator(RatorPanelAnimation(_callObject));
                    }
                    else
                    {
                        view.InitViewInterface(false);
                        view.backAction();
                    }
                    _callObject = null;
                }

                public override void detailBefore()
                {
                    SetDetailBeforeData(8030, FriendDisplayInclusion.kButtonActionTypeRequestCancel);
                }

                /// <summary>
                /// The only row button is cancel, which goes through its confirm window.
                /// </summary>
                protected override void ClickAction(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }

                    root._inclusion.init(FriendActionInclusion.ActionType.kFriendCancel, act_.playerId);
                    view._state = viewStatus.kAction;
                    _callObject = act_;
                }
            }

            /// <summary>
            /// Shared panel logic: sorted data, the sort label and order sprite, row binding by
            /// instance id, the detail and panel-out coroutines, and the friend-count labels.
            /// </summary>
            public class FriendScrollViewSC :IFriendScrollView
            {
                protected const string kOrderSpriteNameAsc = "Friend_BtnSort_1";
                protected const string kOrderSpriteNameDesc = "Friend_BtnSort_0";

                /// <summary>
                /// Rows for the current sort; index_ in callCreate indexes this list.
                /// </summary>
                protected List<FriendListInfoData> _data;
                protected int _dataMax;
                
                /// <summary>
                /// Row clicked or long-pressed last; the action-end callbacks and detail setup read
                /// it and clear it.
                /// </summary>
                protected FriendDisplayInclusion.FriendDisplayInclusionActionClass _callObject;

                //データ表示用
                protected UILabel _sortText;
                protected UISprite _orderSprite;
                protected GameObject _statusObject;

                protected List<MenuButtonClickEventDelegate> _delegateList;
                protected FriendScrollViewInnerButtonActionClass[] _buttonDataList;

                public FriendScrollViewSC(){}

                public FriendScrollView view { get; set; }
                public MenuGameObject mgo{get;set;}
                public int dataMax { get { return _dataMax; } }
                public byte useKey { get; private set; }
                public string usePartName { get; private set; }
                public string textNote { get; private set; }
    
                public bool isBeing{ get { return _dataMax > 0; } }
                public int sortIndex{ get; private set; }
                public bool isEnabledUse { get; set; }
                public string announceKey { get; private set; }

                public virtual void awake(){}
                /// <summary>
                /// Clears the data and sets the order sprite and sort label from this panel's
                /// SortData; subclasses then refill _data.
                /// </summary>
                public virtual void init()
                {
                    _data.Clear();
                    _dataMax = 0;
                    // Any non-zero order shows the ascending sprite.
                    _orderSprite.spriteName = sortData.order != 0 ? kOrderSpriteNameAsc : kOrderSpriteNameDesc;
                    string name = string.Empty;

                    switch(sortData.sort)
                    {
                        case 1 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Rarity); break;
                        case 2 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Lv); break;
                        case 3 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Type); break;
                        case 4 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Wild); break;
                        case 5 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Pop); break;
                        case 6 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Cool); break;
                        case 7 : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Hp); break;
                        case Friend._kSortNoRank : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_Rank); break;
                        case Friend._kSortNoLogin : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_LastLogin); break;
                        case Friend._kSortNoFriend : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_FriendPeriod); break;
                        case Friend._kSortNoUsed : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_UseCount); break;
                        case Friend._kSortNoSupport : name = Common.StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Sort_SupportCount);  break;
                    }

                    _sortText.text = name;
                }

                /// <summary>
                /// Rows are recycled, so each row object is keyed by its instance id: the first
                /// time it gets a new action object and a long-press hook, later calls reuse that
                /// object and refresh its fields for the new index.
                /// </summary>
                public virtual void callCreate(GameObject obj_, int index_)
                {
                    GameObject pobj = Common.Util.getChild(obj_, "Link_CardIcon");
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass val = null;
                    int key = obj_.GetInstanceID();

                    if(!view._viewActionList.ContainsKey(key))
                    {
                        val = new FriendDisplayInclusion.FriendDisplayInclusionActionClass();
                        view._viewActionList.Add(key, val);
                        // The long-press hook is attached only once per row object, which is why
                        // it is inside the new-object branch.
                        Common.Util.attachLongPressEventToObject(pobj, val.longPress);
                        val.longAction = LongPress;
                    }
                    else
                    {
                        val = view._viewActionList[key];
                    }

                    val.obj = obj_;
                    val.ibase = Common.Util.getChild(pobj, "CardIcon_Info");
                    val.pbase = Common.Util.getChild(pobj, "CardIcon_Base");
                    val.index = index_;
                    val.anim = obj_.GetComponent<UnityEngine.Animator>();
                    // Row clicks reach the panel's own ClickAction override through this delegate.
                    val.click = ClickAction;

                    display.setViewCommonData(val, _data[index_], sortData.sort);
                    // Plays the row's on animation, which resets it after an out animation from a
                    // previous use.
                    val.animPlay(Common.Util.AnimationKey.kOn);
                }

                public virtual void actionEndCallBack(){}
                public virtual void activeAfter()
                {
                    root._display.setTextureData(_data);
                }

                public virtual void terminate(){}

                /// <summary>
                /// Destroys the delegates of the header and sort buttons; row delegates belong to
                /// the scroll view.
                /// </summary>
                public virtual void destroy()
                {
                    _data.Clear();
                    _data = null;

                    for(int i = 0; i < _delegateList.Count; i++)
                    {
                        _delegateList[i].destroy();
                    }

                    _delegateList.Clear();
                    _delegateList = null;
                    _buttonDataList = null;
                }

                public virtual void detailBefore(){}

                /// <summary>
                /// root, inclusion and display give the panel access to the owner's members through
                /// the view.
                /// </summary>
                protected Friend root { get { return view._main; } }
                protected FriendActionInclusion inclusion { get { return view._main._inclusion; } }
                protected FriendDisplayInclusion display { get { return view._main._display; } }
                /// <summary>
                /// Returns a copy of the SortData; writes must go through
                /// root._sortData[sortIndex].
                /// </summary>
                protected SortData sortData { get { return root._sortData[sortIndex]; } }

                /// <summary>
                /// Common setup for the four panels: stores the sort index, part, key, note and
                /// announcement, finds the sort controls, and binds the order button and, if
                /// present, the sort button.
                /// </summary>
                protected void Awake(string name_, int sortIndex_, string partsName_, byte partsKey_, LSE.enStr text_, string announceKey_)
                {
                    sortIndex = sortIndex_;
                    mgo = root.GetMenuGameObject(_kAnchorRightTop, name_);

                    _data = new List<FriendListInfoData>();
                    _delegateList = new List<MenuButtonClickEventDelegate>();
                    usePartName = partsName_;
                    useKey = partsKey_;
                    announceKey = announceKey_;
                    textNote = Common.StringIchuManager.getString(text_);

                    GameObject ctrlObject = Common.Util.getChild(mgo.gameObj, "Ctrl_PanelSort");
                    GameObject orderObject = Common.Util.getChild(ctrlObject, "Ctrl_BtnSort");
                    _sortText = Common.Util.getChildComp<UILabel>(ctrlObject, "Label_Sort");
                    _orderSprite = Common.Util.getChildComp<UISprite>(orderObject, "Panel");

                    // 共通処理まとめ
                    Action<GameObject, int> attachEvent = (obj_, index_) =>
                    {
                        // Each common button gets an action object carrying its type, which
                        // FriendScrollView.ClickAction switches on.
                        FriendScrollViewCommonClass data = new FriendScrollViewCommonClass(view, index_);
                        _delegateList.Add(Common.Util.attachClickEventToObject(obj_, data.action));
                    };

                    attachEvent(orderObject, _kIndexTypeCommonActionOrder);

                    GameObject subObject = Common.Util.getChild(mgo.gameObj, "Ctrl_BtnSort");

                    // The sort button is optional; panels without one only offer the order toggle.
                    if(subObject != null)
                    {
                        attachEvent (subObject, _kIndexTypeCommonActionSort);
                    }
                }

                protected virtual void ClickAction(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_){}
                protected virtual void ClickAction(FriendScrollViewInnerButtonActionClass act_){}
                /// <summary>
                /// Long press on a row takes the lock, remembers the row and runs the view's detail
                /// coroutine, which calls detailBefore.
                /// </summary>
                protected virtual void LongPress(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
                {
                    if(!root.ToggleTouch(true)){ return; }

                    _callObject = act_;
                    SetRator(view.RatorDetailAction());
                    Common.ResidentCueManager.clickPlay();
                }

                protected void SetRator(IEnumerator<bool> rator_)
                { 
                    view._rator = rator_ ;
                    view._state = viewStatus.kRator;
                }

                protected void SetFriendMax(int num_)
                {
                    _statusObject = Common.Util.getChild(mgo.gameObj, "Ctrl_Status");
                    Common.Util.setUILabelTextFromString(Common.Util.getChild(_statusObject, "Label_Num2"), Common.Util.padInt2Str(num_));
                }

                protected void SetFriendNum(int num_)
                {
                    Common.Util.setUILabelTextFromString(Common.Util.getChild(_statusObject, "Label_Num1"), Common.Util.padInt2Str(num_));
                }

                /// <summary>
                /// Plays the out animation on one row, waits until its normalized time reaches 1,
                /// then rebuilds the list and releases the lock.
                /// </summary>
                protected IEnumerator<bool> RatorPanelAnimation(FriendDisplayInclusion.FriendDisplayInclusionActionClass act_)
                {
                    act_.animPlay(Common.Util.AnimationKey.kOut);
                    yield return false;

                    while(act_.anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                    {
                        yield return false;
                    }

                    view.InitViewInterface(false);

                    view._state = viewStatus.kBraek;
                    yield break;
                }

                /// <summary>
                /// Opens the detail panel for _callObject with up to two buttons, each a copy of
                /// the row's action object with its own type, and calls DetailAnimEnd when the
                /// panel has come in.
                /// </summary>
                protected void SetDetailBeforeData(int index_, int type1_, int? type2_ = null)
                {
                    FriendDisplayInclusion.FriendDisplayInclusionActionClass val = new FriendDisplayInclusion.FriendDisplayInclusionActionClass(_callObject, type1_);
                    Action submitAction = null;

                    if(type2_ != null)
                    {
                        FriendDisplayInclusion.FriendDisplayInclusionActionClass val2 = new FriendDisplayInclusion.FriendDisplayInclusionActionClass(_callObject, (byte)type2_);
                        submitAction = val2.action;
                    }

                    root._detailInfo.FriendInfoIn(index_, _callObject.publicId, val.action, submitAction, null, null, view.DetailAnimEnd);
                }

                /// <summary>
                /// The empty-list note is visible only when the panel has no rows.
                /// </summary>
                protected void NoticeLabelView()
                {
                    view._noteObject.gameObject.SetActive(!isBeing);
                }

                /// <summary>
                /// Header button of a panel: action() calls the panel's ClickAction only while
                /// active, and active() also sets the button colour through the widget found when
                /// obj is assigned.
                /// </summary>
                protected class FriendScrollViewInnerButtonActionClass
                {
                    public FriendScrollViewInnerButtonActionClass(FriendScrollViewSC main_)
                    {
                        _main = main_;
                        _isActive = true;
                    }

                    public int type{get;set;}
                    /// <summary>
                    /// Assigning obj also looks up the colour widget, which may be null; active()
                    /// then only changes the flag.
                    /// </summary>
                    public UnityEngine.GameObject obj{get{ return _obj;} set{ _obj = value; _widget = _obj.GetComponent<PrideRia.WidgetColorContainerMaster>();}}

                    private FriendScrollViewSC _main;
                    private PrideRia.WidgetColorContainerMaster _widget;
                    private UnityEngine.GameObject _obj;
                    private bool _isActive;

                    public void action()
                    {
                        if(_isActive)
                        {
                            _main.ClickAction(this);
                        }
                    }

                    public void active(bool val_)
                    {
                        _isActive = val_;
                        
                        if(_widget != null)
                        {
                            _widget.ApplyColorIndex = val_ ? (int)WidgetColorContainerMaster.colorIndex.NORMAL : (int)WidgetColorContainerMaster.colorIndex.DISABLE;
                        }
                    }
                }
            }

            /// <summary>
            /// Binds a common button to the view with its type, so both order and sort buttons
            /// share FriendScrollView.ClickAction.
            /// </summary>
            private class FriendScrollViewCommonClass
            {
                private FriendScrollView _main;
                public FriendScrollViewCommonClass(FriendScrollView main_, int type_)
                {
                    _main = main_;
                    type = type_;
                }

                public int type{ get; private set; }
                public void action(){ _main.ClickAction(this); }
            }

            /// <summary>
            /// Contract between FriendScrollView and its four panels.
            /// </summary>
            private interface IFriendScrollView
            {
                FriendScrollView view{ set; }
                MenuGameObject mgo { get; set; }
                int dataMax { get; }
                byte useKey { get; }
                string usePartName { get; }
                string textNote { get; }
                bool isBeing { get; }
                int sortIndex { get; }
                bool isEnabledUse { get; set; }
                string announceKey { get; }

                void awake();
                void init();
                void terminate();
                void destroy();
                void callCreate(GameObject obj_, int index_);
                void actionEndCallBack();
                void activeAfter();
                void detailBefore();
            }

            private Friend _main;
            protected MenuGameObject _mgo;
            private IFriendScrollView[] _interfaceList;
            private IFriendScrollView _interface;
            private FriendScrollViewWindow _sortWindow;
            private viewStatus _state;
            private IEnumerator<bool> _rator;
            /// <summary>
            /// Row action objects keyed by the row's GetInstanceID; cleared on each rebuild so
            /// recycled rows are bound again.
            /// </summary>
            private Dictionary<int, FriendDisplayInclusion.FriendDisplayInclusionActionClass> _viewActionList;
            private global::Common.Scroll.ScrollViewCustomRebuilding _rebuliding;
            /// <summary>
            /// Set by DetailAnimEnd when the detail panel has come in; RatorDetailAction waits on
            /// it.
            /// </summary>
            private bool _isDetailAnimEnd;

            private UILabel _noteObject;
        }

        /// <summary>
        /// Confirm and notice window shared by release, deny, cancel, request, copy and both
        /// deletes. init() picks the text and button map; openWindow() is polled each frame and
        /// opens the window or polls a request, and the sequence ends when CloseAction sees
        /// kFinish.
        /// </summary>
        private class FriendWindow : FriendWindowSC
        {
            public enum openType
            {
                kNone = 0,
                KRelease,
                KDeny,
                kCancel,
                kRequest,
                kCopy,
                kDelete,
                kDeleteAll,
                kSubmit
            }
 
            private enum step
            {
                kNone = 0,
                kRelease,
                kDenyConfirm,
                kRequestCancelConfirm,
                kRequestConfirm,
                kCopy,
                kDeleteConfirm,
                kSubmit,
                kFinish
            }

            private const string _kWindowKey = "FriendWindow";
            private step _step;
            private step _next;

            private FriendWindowSC.windowBodyData _wdb;
            private FriendWindowSC.windowBodyData _wbdRelease;
            private FriendWindowSC.windowBodyData _wbdDeny;
            private FriendWindowSC.windowBodyData _wbdCancel;
            private FriendWindowSC.windowBodyData _wbdRequest;
            private FriendWindowSC.windowBodyData _wbdCopy;
            private FriendWindowSC.windowBodyData _wbdDelete;
            private FriendWindowSC.windowBodyData _wbdDeleteAll;

            private Dictionary<int, System.Action> _dicAction;
            private Dictionary<int, System.Action> _dicCenter;
            private Dictionary<int, System.Action> _dicOkCancel;
            private Dictionary<int, System.Action> _dicOkCancelDeny;
            private Dictionary<int, System.Action> _dicOkCancelRequest;
            private Dictionary<int, System.Action> _dicOkCancelDelete;

            public FriendWindow()
            {
                _wbdRelease = new FriendWindowSC.windowBodyData(LSE.enStr.Friend_Friend_FriendCancel_WindowTitle, LSE.enStr.Friend_Friend_FriendCancel_Window);
                _wbdDeny = new FriendWindowSC.windowBodyData(LSE.enStr.Friend_Friend_RequestDenial_WindowTitle, LSE.enStr.Friend_Friend_RequestDenial_Window);
                _wbdCancel = new FriendWindowSC.windowBodyData(LSE.enStr.Friend_Friend_RequestCancel_WindowTitle, LSE.enStr.Friend_Friend_RequestCancel_Window);
                _wbdRequest = new FriendWindowSC.windowBodyData(LSE.enStr.Result_Result_FriendRequestEnd_WindowTitle, LSE.enStr.Friend_Friend_RequestSend_Window);
                _wbdCopy = new FriendWindowSC.windowBodyData(LSE.enStr.Friend_Friend_ClipboardCopy_WindowTitle, LSE.enStr.Friend_Friend_ClipboardCopy_Window);
                _wbdDelete = new FriendWindowSC.windowBodyData(LSE.enStr.Friend_Friend_Delete_WindowTitle, LSE.enStr.Friend_Friend_MessageDelete_Window);
                _wbdDeleteAll = new FriendWindowSC.windowBodyData(LSE.enStr.Friend_Friend_Delete_WindowTitle, LSE.enStr.Friend_Friend_AllMessageDelete_Window);

                // Each map pairs button keys with handlers: 64 runs ClickActionShut to close and
                // 2048 runs the matching submit; _dicCenter's key 4 closes and accepts.
                _dicOkCancel = new Dictionary<int, System.Action>();
                _dicOkCancel.Add(64, ClickActionShut);
                _dicOkCancel.Add(2048, ClickActionSubmitRelase);

                _dicOkCancelDeny = new Dictionary<int, System.Action>();
                _dicOkCancelDeny.Add(64, ClickActionShut);
                _dicOkCancelDeny.Add(2048, ClickActionSubmitApprovalDeny);

                _dicOkCancelRequest = new Dictionary<int, System.Action>();
                _dicOkCancelRequest.Add(64, ClickActionShut);
                _dicOkCancelRequest.Add(2048, ClickActionSubmitRequestCancel);

                _dicCenter = new Dictionary<int, System.Action>();
                _dicCenter.Add(4, ClickActionCenterShut);

                _dicOkCancelDelete = new Dictionary<int, System.Action>();
                _dicOkCancelDelete.Add(64, ClickActionShut);
                _dicOkCancelDelete.Add(2048, ClickActionSubmitMessageDelete);
            }

            /// <summary>
            /// Sets the first step and the text and buttons; the request type starts the request at
            /// once and shows its result afterwards.
            /// </summary>
            public void init(openType type_)
            {
                Init();

                switch(type_)
                {
                    case openType.KRelease :
                        _step = step.kRelease;
                        _wdb = _wbdRelease;
                         _dicAction = _dicOkCancel;
                        break;

                    case openType.KDeny :
                        _step = step.kDenyConfirm;
                        _wdb = _wbdDeny;
                        _dicAction = _dicOkCancelDeny;
                        break;

                    case openType.kCancel :
                        _step = step.kRequestCancelConfirm;
                        _wdb = _wbdCancel;
                        _dicAction = _dicOkCancelRequest;
                        break;

                     case openType.kRequest :
                         // A friend request sends before any window opens, then shows the result
                         // window with one button.
                         server.init(FriendSubmitServer.submitType.kFriendRequest);
                         _step = step.kSubmit;
                         _next = step.kRequestConfirm;
                         _wdb = _wbdRequest;
                         _dicAction = _dicCenter;

                        break;

                    // Copy shows its notice directly with the center button.
                    case openType.kCopy :
                        _step = step.kCopy;
                        break;

                    case openType.kDelete :
                        _step = step.kDeleteConfirm;
                        _wdb = _wbdDelete;
                        _dicAction = _dicOkCancelDelete;
                        break;

                    case openType.kDeleteAll :
                        _step = step.kDeleteConfirm;
                        _wdb = _wbdDeleteAll;
                        _dicAction = _dicOkCancelDelete;
                        break;
                }
            }

            /// <summary>
            /// Opens windows once per step and polls a running request; returns _sequeEnd, which
            /// stays false until the window closes with kFinish.
            /// </summary>
            public override bool openWindow()
            {
                switch(_step)
                {
                    case step.kSubmit :
                        // On success a confirm flow accepts and closes its window, while a request
                        // moves on to show its result window. On a failed request without abort,
                        // touches are permitted again and the step goes idle with the confirm
                        // window still open so the user can answer again; a failed friend request
                        // ends the sequence.
                        if(server.submit())
                        {
                            if(server.success)
                            {
                                if(_next != step.kRequestConfirm)
                                {
                                    isEnter = true;
                                    ClickActionUnification(_next);
                                }
                                else
                                {
                                    _step = _next;
                                }
                            }
                            else
                            {
                                if(server.isAbort)
                                {
                                    _sequeEnd = true;
                                }
                                else
                                {
                                    Common.NoTouchManager.touchPermit = true;

                                    if(_next == step.kRequestConfirm)
                                    {
                                        _sequeEnd = true;
                                    }

                                    _step = step.kNone;
                                }
                            }
                        }
                        // The submit step returns false here instead of _sequeEnd, and keeps its
                        // step so polling continues.
                        return false;

                    case step.kRelease :
                    case step.kDenyConfirm :
                    case step.kRequestCancelConfirm :
                    case step.kRequestConfirm :
                    case step.kDeleteConfirm :
                        // Each confirm step opens the window once, then the step drops to kNone.
                        Common.WindowManager.boxOpenId12(_kWindowKey, _wdb.title, _wdb.body, Common.WindowManager.scrollType.kScroll01, _dicAction, CloseAction, null);
                        break;

                    case step.kCopy :
                        Common.WindowManager.boxOpenId02(_kWindowKey, _wbdCopy.title, _wbdCopy.body, Common.WindowManager.scrollType.kScroll01, _dicCenter, CloseAction, null);
                        break;
                }

                _step = step.kNone;
                return _sequeEnd;
            }

            /// <summary>
            /// Submit buttons are ignored while a request is in flight, because RequestAfter turns
            /// touchPermit off.
            /// </summary>
            private void ClickActionSubmitRelase()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }

                RequestAfter(FriendSubmitServer.submitType.kFriendRelease);
            }

            private void ClickActionSubmitApprovalDeny()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }

                RequestAfter(FriendSubmitServer.submitType.kFriendDeny);
            }

            private void ClickActionSubmitRequestCancel()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }

                RequestAfter(FriendSubmitServer.submitType.kFriendRequestCancel);
            }

            private void ClickActionSubmitMessageDelete()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }

                RequestAfter(FriendSubmitServer.submitType.kMessageDelete);
            }

            /// <summary>
            /// Accepts without checking touchPermit, then closes.
            /// </summary>
            private void ClickActionCenterShut()
            {
                isEnter = true;
                ClickActionUnification(step.kFinish);
            }

            private void ClickActionUnification(step step_)
            {
                _next = step_;
                Close();
            }

            private void ClickActionShut()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }
                ClickActionUnification(step.kFinish);
            }

            private void Close()
            {
                Scenes.Common.WindowManager.close(_kWindowKey);
            }

            /// <summary>
            /// Called after the window has closed; kFinish ends the sequence, any other step is
            /// opened by the next openWindow call.
            /// </summary>
            private void CloseAction()
            {
                if(_next == step.kFinish)
                {
                    _sequeEnd = true;
                }

                _step = _next;

                Common.NoTouchManager.touchPermit = true;
            }

            /// <summary>
            /// Starts the request for the confirmed action, blocks further window input and moves
            /// to the submit step; on success the window closes with kFinish.
            /// </summary>
            private void RequestAfter(FriendSubmitServer.submitType type_)
            {
                server.init(type_);
                _next = step.kFinish;
                _step = step.kSubmit;
                Common.NoTouchManager.touchPermit = false;
            }
        }

        /// <summary>
        /// Message input window: opens the input box, sends the text through the shared server when
        /// it is not blank, then shows a result window; the recipients are already in
        /// messagePublicId.
        /// </summary>
        private class FriendWindowMessageBox : FriendWindowSC
        {
            public enum openType
            {
                kNone = 0,
                kSend,
                kSubmit
            }

            private enum step
            {
                kNone = 0,
                kSend,
                kResult,
                kSubmit,
                kFinish
            }

            private const string _kWindowKey = "FriendMessageBox";
            private step _step;
            private step _next;
            private windowBodyData _wbdMessageBox;
            private windowBodyData _wbdMessageBoxResult;
            private UIInput _input;
            private string _defaultText;
            private Dictionary<int, System.Action> _dicShutCenter;
            private Dictionary<int, System.Action> _dicCenter;

            public FriendWindowMessageBox()
            {
                _wbdMessageBox = new windowBodyData(LSE.enStr.Friend_Friend_MessageInput_WindowTitle, "Friend_LinkWinM");
                _defaultText = Common.StringIchuManager.getString(LSE.enStr.Friend_Friend_LabelS_Message_Default);

                // Key 1 closes without sending and key 1024 tries to send; in the result window
                // key 4 closes.
                _dicShutCenter = new Dictionary<int, System.Action>();
                _dicShutCenter.Add(1, ClickActionShut);
                _dicShutCenter.Add(1024, ClickActionSubmit);


                _wbdMessageBoxResult = new windowBodyData(LSE.enStr.Friend_Friend_MessageInput_WindowTitle, LSE.enStr.Friend_Friend_MessageSendOk_Window);
                _dicCenter = new Dictionary<int, System.Action>();
                _dicCenter.Add(4, ClickActionShut);
            }

            public void init(openType type_)
            {
                Init();

                switch(type_)
                {
                    case openType.kSend :
                        _step = step.kSend;
                        break;

                }
            }

            /// <summary>
            /// Same polling pattern as FriendWindow: on success the input window closes and
            /// CloseAction moves to kResult, the next call opens the result, and its button ends
            /// the sequence.
            /// </summary>
            public override bool openWindow()
            {
                switch(_step)
                {
                    case step.kSubmit :
                        if(server.submit())
                        {
                            if(server.success)
                            {
                                ClickActionUnification(_next);
                            }
                            else
                            {
                                // An aborted send ends the sequence; any other failure keeps the
                                // input window open and permits touches again.
                                if(server.isAbort)
                                {
                                    _sequeEnd = true;
                                }
                                else
                                {
                                    _step = step.kNone;
                                    Common.NoTouchManager.touchPermit = true;
                                }
                            }
                        }
                        return false;

                    case step.kSend :
                        Common.WindowManager.boxOpenId11(_kWindowKey, _wbdMessageBox.title, _wbdMessageBox.pref, Common.WindowManager.scrollType.kScroll03, _dicShutCenter, CloseAction);
                        var obj = Common.WindowManager.bodyObject(_kWindowKey);
                        // The input and its placeholder text are set each time the window opens.
                        _input = Common.Util.getChildComp<UIInput>(obj, "Ctrl_Message");
                        _input.defaultText = _defaultText;

                        // 改行設定したとき改行を消す。
                        if(InputCheck.isHtcDevice())
                        {
                            // Sendに戻す
                            obj.transform.FindChild("Ctrl_Message").GetComponent<UIInput>().onReturnKey = UIInput.OnReturnKey.Submit;
                            // On devices flagged by the check above, the input label is limited to
                            // one line and shrinks its content instead of overflowing.
                            obj.transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().maxLineCount = 1;
                            obj.transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ShrinkContent;
                        }
                        break;

                    case step.kResult :
                        Common.WindowManager.boxOpenId02(_kWindowKey, _wbdMessageBoxResult.title, _wbdMessageBoxResult.body, Common.WindowManager.scrollType.kScroll01, _dicCenter, CloseAction, null);
                        break;
                }

                _step = step.kNone;
                return _sequeEnd;
            }

            /// <summary>
            /// Sends only when the text is non-empty and stringCheck calls back with success,
            /// checked against a half-width and a full-width space; otherwise the window just
            /// closes.
            /// </summary>
            private void ClickActionSubmit()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }

                bool ret = false;
                
                ret = _input.value.Length > 0 ;
                if(ret)
                {
                    ret = false;
                    // ret becomes true only if stringCheck invokes this callback.
                    Action act = () => { ret = true;};
                    Common.Util.stringCheck(_input.value, act, null, new List<string>(){" ", "　"});
                }

                if(ret)
                {
                    // Starts the send request before moving to kSubmit; touches stay blocked until
                    // the request ends or the window closes.
                    server.init(FriendSubmitServer.submitType.kMessageSend);
                    server.value.messageText = _input.value;
                    _next = step.kResult;
                    _step = step.kSubmit;
                    Common.NoTouchManager.touchPermit = false;
                }
                else
                {
                    ClickActionUnification(step.kFinish);
                }
            }

            private void ClickActionUnification(step step_)
            {
                _next = step_;
                Close();
            }

            private void ClickActionShut()
            {
                if(!Common.NoTouchManager.touchPermit){ return; }
                ClickActionUnification(step.kFinish);
            }

            private void Close()
            {
                Scenes.Common.WindowManager.close(_kWindowKey);
            }

            /// <summary>
            /// Called when the window has closed: kFinish ends the sequence, any other step is
            /// opened by the next openWindow call, and touches are permitted again.
            /// </summary>
            private void CloseAction()
            {
                if(_next == step.kFinish)
                {
                    _sequeEnd = true;
                }

                _step = _next;
                Common.NoTouchManager.touchPermit = true;
            }
        }

        /// <summary>
        /// Base of the three windows: isEnter reports whether the user accepted, _sequeEnd whether
        /// the sequence is over, and server is set by FriendActionInclusion.
        /// </summary>
        private class FriendWindowSC
        {
            public FriendWindowSC(){}
            public bool isEnter{get;set;}
            public FriendSubmitServer server{get;set;}

            public virtual bool openWindow(){ return false; }

            /// <summary>
            /// Subclasses call this at the start of each init so results from the previous use do
            /// not carry over.
            /// </summary>
            protected void Init()
            {
                isEnter = false;
                _sequeEnd = false;
            }

            protected bool _sequeEnd;

            /// <summary>
            /// Window content: either a prefab body loaded from Data/UI/Friend/ or a text body
            /// taken from the string table, with an empty title for the prefab-only form.
            /// </summary>
            protected struct windowBodyData
            {
                public string title;
                public string body;
                public GameObject pref;

                public windowBodyData(LSE.enStr title_, string file_)
                {
                    title = Common.StringIchuManager.getString(title_);
                    pref = Common.ResourceManager.load<GameObject>("Data/UI/Friend/" + file_);
                    body = string.Empty;
                }

                public windowBodyData(string file_)
                {
                    title = string.Empty;
                    pref = Common.ResourceManager.load<GameObject>("Data/UI/Friend/" + file_);
                    body = string.Empty;
                }

                public windowBodyData(LSE.enStr title_, LSE.enStr body_)
                {
                    title = Common.StringIchuManager.getString(title_);
                    pref = null;
                    body = Common.StringIchuManager.getString(body_);
                }
            }
        }

        /// <summary>
        /// Contract between Friend and its six screens; Friend calls awake once, init on each
        /// switch and update every frame.
        /// </summary>
        private interface IFriend
        {
            bool isBreak { get; set; }
            Friend main { get; set; }
            bool isGetList { get; set;}
            void awake();
            void init();
            void update();
            void terminate();
            void uiOut();
            void destroy();
            void backButton();
            void onPress(bool press_);
        }
    }
}
