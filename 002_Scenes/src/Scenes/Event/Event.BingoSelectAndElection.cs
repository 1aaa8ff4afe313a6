/*
 * Supports two event screens: song lists and focus colors for bingo song selection, and the data,
 * window, server call and screen lifecycle for elections. Bingo song lists come back either
 * filtered by cell group and cleared songs or unfiltered, depending on the cell's task type, while
 * a widget helper moves color index 0 to whichever registered object has focus. For elections,
 * subStart must run before subSceneInit: it builds up to five election entries at one virtual
 * time, registers their announcements and creates the interface objects. subSceneInit then waits
 * for those interfaces, preloads textures and picks the first interface, which update drives from
 * then on.
 */
using System.Linq;

namespace Scenes.Event
{
    /// <summary>
    /// イベント画面①（イベントの選択）.
    /// </summary>
    public partial class Event : Scenes.Menu.SubMenuCommon
    {
        #region EventBingo

        /// <summary>
        /// ビンゴイベント.
        /// </summary>
        private partial class EventBingo : Event.IEvent
        {
            /// <summary>
            /// 選曲.
            /// </summary>
            private partial class EventBingoSelect : Event.EventBingo.EventBingoSC
            {
                #region EventBingoSelectMusicListClass

                /// <summary>
                /// 選曲に使用する曲情報リスト.
                /// </summary>
                private partial class EventBingoSelectMusicListClass
                {
                    /// <summary>
                    /// 曲情報のデータ型.
                    /// </summary>
                    public struct SongData
                    {
                        /// <summary>
                        /// 一般情報.
                        /// </summary>
                        public global::Common.Data.Server.Common.SpecialSongListData data;

                        /// <summary>
                        /// 詳細情報.
                        /// </summary>
                        public global::Common.Data.Server.Common.SpecialSongDifficultyData detail;
                    }

                    /// <summary>
                    /// マスへのアクセス詠唱.
                    /// </summary>
                    /// <returns>対象の一覧.</returns>
                    /// <param name="val_">マス値.</param>
                    /// <param name="difficulty_">難易度.</param>
                    /// <param name="data_">マスデータ.</param>
                    public System.Collections.Generic.List<SongData> getData(byte val_, byte difficulty_, EventBingoPanelManager.SongData data_)
                    {
                        // Both switch branches assign ret before the return, so the null value is
                        // only the starting state.
                        System.Collections.Generic.List<SongData> ret = null;

                        // Task types kTaskIdTypeAll and kTaskIdTypeTotal share the filtering
                        // branch below. Any other task type returns the stored list for the given
                        // cell value and difficulty with no filtering.
                        switch (data_.taskType)
                        {
                            case EventBingoPanelManager.kTaskIdTypeAll:
                            case EventBingoPanelManager.kTaskIdTypeTotal:
                                // 曲条件.

                                if (data_.taskType == EventBingoPanelManager.kTaskIdTypeTotal)
                                {
                                    // For the Total type the cell's own songDifficulty replaces
                                    // the caller's difficulty, so the argument is ignored.
                                    // Example: a caller passes 2 and the cell has songDifficulty
                                    // 4, so the lookup uses _listData[val_][4]. For the All type
                                    // the caller's value is kept.
                                    difficulty_ = data_.songDifficulty;
                                }

                                // グループ指定と、未クリアの曲に絞り込み
                                var creList = from re in _listData[val_][difficulty_] where re.data.group_id == data_.songGroup && !data_.clearedList.Contains(re.data.song_id) select re;
                                // The LINQ query is deferred and runs only when the new List
                                // enumerates it. The list keeps entries whose group_id equals
                                // songGroup and whose song_id is not in clearedList, and it can be
                                // empty. It is a fresh list, so later changes to clearedList do
                                // not alter it.
                                ret = new System.Collections.Generic.List<SongData>(creList);

                                break;
                            default:
                                // This returns the stored List object itself, not a copy. A caller
                                // that adds to or removes from it changes _listData.
                                ret = _listData[val_][difficulty_];

                                break;
                        }

                        return ret;
                    }
                }

                #endregion

                #region EventBingoSelectWidgetClass

                /// <summary>
                /// ウィジェットを管理するクラス.
                /// </summary>
                private class EventBingoSelectWidgetClass
                {
                    #region WidgetData

                    /// <summary>
                    /// ウィジェットのデータ.
                    /// </summary>
                    public struct WidgetData
                    {
                        /// <summary>
                        /// ウィジェット.
                        /// </summary>
                        public PrideRia.WidgetColorContainerMaster widget;

                        /// <summary>
                        /// ジャケット部分のカラーコンテナ.
                        /// </summary>
                        public PrideRia.WidgetColorContainer jacket;

                        /// <summary>
                        /// ダウンロードが必要か.
                        /// </summary>
                        public bool isNeedDownLoad;

                        /// <summary>
                        /// ウィジェット.
                        /// </summary>
                        /// <param name="index_">親になるウィジェットのカラーインデックス.</param>
                        public void apply(int index_)
                        {
                            // The container takes the given index as is. widgetSet passes 0 for
                            // the focused object and 1 for the one losing focus.
                            widget.ApplyColorIndex = index_;
                            // While a download is pending the jacket is held at index 1 whatever
                            // index_ is. Example: apply(0) with isNeedDownLoad true gives widget 0
                            // and jacket 1. Once releaseNeedDownLoad clears the flag, the jacket
                            // follows index_.
                            jacket.ApplyColorIndex = isNeedDownLoad ? 1 : index_;
                        }
                    }

                    #endregion

                    /// <summary>
                    /// ウィジェットのデータ.
                    /// Denyにも親のゲームオブジェクトから順に登録.
                    /// </summary>
                    private System.Collections.Generic.List<WidgetData> _widgetList;

                    /// <summary>
                    /// ウィジェットに対応するアンカーのインデックス.
                    /// </summary>
                    private System.Collections.Generic.Dictionary<UnityEngine.GameObject, int> _indexList;

                    /// <summary>
                    /// フォーカス位置のオブジェ.
                    /// </summary>
                    private UnityEngine.GameObject _currentObject;

                    /// <summary>
                    /// コンストラクタ.
                    /// </summary>
                    public EventBingoSelectWidgetClass()
                    {
                        // 初期化.
                        _widgetList = new System.Collections.Generic.List<WidgetData>();
                        _indexList = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, int>();
                        // With no current object, isFirst, isEnd and currentIndex cannot be used,
                        // because they look up _currentObject in _indexList. widgetSet must be
                        // called first.
                        _currentObject = null;
                    }

                    /// <summary>
                    /// 最初かどうか（ジャケットは含まない）.
                    /// </summary>
                    public bool isFirst { get { return _indexList[_currentObject] == 0; } }

                    /// <summary>
                    /// _currentObjectは最後か（ジャケットは含まない）.
                    /// </summary>
                    public bool isEnd { get { return _indexList[_currentObject] == _indexList.Count - 1; } }

                    /// <summary>
                    /// 現在のオブジェのIndex.
                    /// </summary>
                    public int currentIndex { get { return _indexList[_currentObject]; } }

                    /// <summary>
                    /// 初期化.
                    /// </summary>
                    public void init()
                    {
                        // Deny registrations are removed while _widgetList still holds the
                        // containers. Clearing the list first would leave no way to reach them.
                        for (int i = 0; i < _widgetList.Count; i++)
                        {
                            _widgetList[i].widget.removeDeny();
                        }

                        // Both collections are cleared together so that the positions stored in
                        // _indexList keep matching _widgetList positions.
                        _widgetList.Clear();
                        _indexList.Clear();
                        _currentObject = null;
                    }

                    /// <summary>
                    /// 追加.
                    /// Denyに登録するオブジェから順に渡す.
                    /// </summary>
                    /// <param name="obj_">ゲームオブジェクト.</param>
                    public void add(UnityEngine.GameObject obj_)
                    {
                        // WidgetData is a struct, so the widget field is set on this local before
                        // it is added. The copy stored in the list then carries the component.
                        WidgetData data = new WidgetData();
                        data.widget = obj_.GetComponent<PrideRia.WidgetColorContainerMaster>();
                        _widgetList.Add(data);
                        // The stored value is the position of the entry just added. Example: the
                        // third add stores 2. Adding the same GameObject twice throws, because
                        // Dictionary.Add rejects duplicate keys.
                        _indexList.Add(obj_, _widgetList.Count - 1);
                        // New containers start at index 1, the same value widgetSet gives an
                        // unfocused widget.
                        data.widget.ApplyColorIndex = 1;
                    }

                    /// <summary>
                    /// ジャケット部分の追加.
                    /// </summary>
                    /// <param name="unitName_">ウィジェット.</param>
                    /// <param name="jacket_">Denyに登録するジャケットウィジェット.</param>
                    /// <param name="needDownLoad_">ダウンロードが必要か.</param>
                    public void deny(UnityEngine.GameObject unitName_, UnityEngine.GameObject jacket_, bool needDownLoad_)
                    {
                        // deny always works on the most recently added entry, so it must follow
                        // the add call for that widget. With an empty list lastIndex is -1 and the
                        // indexer throws. Count() here is the LINQ extension.
                        int lastIndex = _widgetList.Count() - 1;

                        // addDeny is called on the container referenced by the list entry. The
                        // widget field holds a component reference, so this needs no write-back.
                        _widgetList[lastIndex].widget.addDeny(unitName_.GetComponent<UIWidget>());

                        // The struct is copied out so that the jacket and the download flag can be
                        // set. The copy is written back at the end, and without that the list
                        // entry would keep a null jacket.
                        WidgetData data = _widgetList[lastIndex];
                        var ui = jacket_.GetComponent<UIWidget>();

                        // The jacket's UIWidget is denied on the same container, after the
                        // unit-name widget.
                        _widgetList[lastIndex].widget.addDeny(ui);

                        data.jacket = jacket_.GetComponent<PrideRia.WidgetColorContainer>();
                        // The jacket starts at index 1, matching its container's start.
                        data.jacket.ApplyColorIndex = 1;
                        data.isNeedDownLoad = needDownLoad_;
                        // Write-back of the struct copy. Only from here on does apply see the
                        // jacket and isNeedDownLoad.
                        _widgetList[lastIndex] = data;
                    }

                    /// <summary>
                    /// ダウンロード終了でジャケットカラーインデックスを戻す（スクロールで呼ばれた時に選択曲とグレー表示にならないように）.
                    /// </summary>
                    /// <param name="index_">ウィジェットデータの位置.</param>
                    public void releaseNeedDownLoad(int index_)
                    {
                        // index_ is a _widgetList position, the same numbering as currentIndex and
                        // the values in _indexList.
                        WidgetData data = _widgetList[index_];
                        data.isNeedDownLoad = false;
                        // The jacket is set to 0 at once whatever the container's focus state is.
                        // The next apply call on this entry overrides it with the parent's index.
                        data.jacket.ApplyColorIndex = 0;
                        // The struct must be written back. Otherwise the stored flag stays true,
                        // and apply would keep forcing the jacket to 1.
                        _widgetList[index_] = data;
                    }

                    /// <summary>
                    /// カレントオブジェのセット.
                    /// </summary>
                    public void widgetSet(UnityEngine.GameObject obj_)
                    {
                        // With no previous focus, nothing is reset and only the new object is
                        // colored.
                        if (_currentObject != null)
                        {
                            // Setting the object that already has focus is a no-op, so its colors
                            // are not reapplied.
                            if (_currentObject.Equals(obj_))
                            {
                                return;
                            }

                            // A struct copy is enough here, because apply only writes to the
                            // referenced components and changes no field of the struct.
                            WidgetData data = _widgetList[_indexList[_currentObject]];

                            // The widget losing focus goes back to index 1.
                            data.apply(1);
                        }

                        _currentObject = obj_;
                        // obj_ must have been registered through add, or the dictionary lookup
                        // throws. Example: when focus moves from entry 0 to entry 1, entry 0 gets
                        // apply(1) and entry 1 gets apply(0).
                        _widgetList[_indexList[obj_]].apply(0);
                    }
                }

                #endregion
                
                #region EventBingoSelectActionClass

                /// <summary>
                /// アクション.
                /// </summary>
                private class EventBingoSelectActionClass : EventBingoSC.EventBingoSCActionClass
                {
                    /// <param name="main_">Main.</param>
                    public EventBingoSelectActionClass(EventBingoSC main_) : base(main_)
                    {

                    }

                    /// <summary>
                    /// ダウンロードが必要か.
                    /// </summary>
                    public bool isNeedDownLoad { get; set; }
                    
                    /// <summary>
                    /// ジャケットのオブジェクト.
                    /// </summary>
                    public UnityEngine.GameObject jacketObject { get; set; }
                }

                #endregion
            }

            /// <summary>
            /// IEventBingoインターフェース.
            /// </summary>
            private interface IEventBingo
            {
                /// <summary>
                /// EventBingoエントリ.
                /// </summary>
                EventBingo main { get; set; }

                /// <summary>
                /// awake.
                /// </summary>
                void awake();

                /// <summary>
                /// init.
                /// </summary>
                void init();

                /// <summary>
                /// update.
                /// </summary>
                void update();

                /// <summary>
                /// backAction.
                /// </summary>
                void backAction();

                /// <summary>
                /// terminate.
                /// </summary>
                /// <returns>待機コール.</returns>
                System.Collections.Generic.IEnumerator<bool> terminate();

                /// <summary>
                /// destroy.
                /// </summary>
                void destroy();
            }
        }

        #endregion

        #region EventElection

        /// <summary>
        /// エレクション.
        /// </summary>
        private partial class EventElection : Event.IEvent
        {
            #region EventElectionUseData

            /// <summary>
            /// サーバから貰った情報に追加情報を付けたもの.
            /// </summary>
            private class EventElectionUseData
            {
                /// <param name="data_">管理情報.</param>
                /// <param name="time_">現在の時間.</param>
                public EventElectionUseData(global::Common.Data.Server.EventElectionData data_, System.DateTime time_)
                {
                    // The raw server record is kept so that later code can read election_id, type,
                    // choices and names from it.
                    data = data_;

                    // True only when both op_date and vote_start_date are at or before time_.
                    // Example: op_date 10:00, vote_start_date 12:00 and time_ 11:00 give false.
                    // That selects the pre-vote text, which has the vote start date inserted as
                    // yyyy/MM/dd HH:mm, and the before-vote image.
                    isBeging = data_.op_date <= time_ && time_ >= data_.vote_start_date;

                    // The branch picks both the announcement text and the image URL, so the two
                    // always agree on whether voting has started.
                    if (isBeging)
                    {
                        // 掲示キー.
                        announceText = Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Announce_02);

                        // Once voting has started, the image comes from img_url.
                        url = data.img_url;
                    }
                    else
                    {
                        // 掲示キー.
                        announceText = Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Announce_03);

                        // 投票開始前.
                        announceText = Scenes.Common.Util.replaceMulti(announceText, data.vote_start_date.ToString("yyyy/MM/dd HH:mm"));

                        // Before voting starts, the image comes from img_url_before.
                        url = data.img_url_before;
                    }

                    // The key is the shared prefix with the election id appended, so each election
                    // gets its own key in subStart's announcement dictionary. The general
                    // announcement uses the bare prefix. Two entries with the same election_id
                    // would make that dictionary's Add throw.
                    announceKey = _kAnnounceKey + data.election_id;

                    web_url = data.web_url;

                    // Starts empty. subSceneInit fills it, keyed by each choice value in
                    // choices_id.
                    textureList = new System.Collections.Generic.Dictionary<ushort, UnityEngine.Texture>();
                }

                /// <summary>
                /// エレクション振り分けデータ.
                /// </summary>
                public global::Common.Data.Server.EventElectionData data { get; set; }

                /// <summary>
                /// 投票が開始しているか.
                /// </summary>
                public bool isBeging { get; set; }

                /// <summary>
                /// 掲示情報.
                /// </summary>
                public string announceText { get; private set; }

                /// <summary>
                /// 掲示情報.
                /// </summary>
                public string announceKey { get; private set; }

                /// <summary>
                /// ラベル.
                /// </summary>
                public UILabel label { get; set; }

                /// <summary>
                /// レジストのキー.
                /// </summary>
                public string url { get; set; }

                /// <summary>
                /// ウェブURL
                /// </summary>
                public string web_url { get; set; }

                /// <summary>
                /// テクスチャのインデックス.
                /// </summary>
                public System.Collections.Generic.Dictionary<ushort, UnityEngine.Texture> textureList { get; set; }
            }

            #endregion

            #region EventElectionBannerData

            /// <summary>
            /// バナーのデータ.
            /// </summary>
            private class EventElectionBannerData
            {
                /// <summary>
                /// コンストラクタ.
                /// </summary>
                /// <param name="texture_">モニタ対象のテクスチャ.</param>
                /// <param name="url_">要求URL.</param>
                public EventElectionBannerData(UITexture texture_, string url_)
                {
                    // The constructor records the target texture and URL.
                    texutre = texture_;
                    url = url_;
                    // Starts false, meaning no load callback has been recorded yet.
                    isLoadEnd = false;
                }

                /// <summary>
                /// モニタ対象のテクスチャ.
                /// </summary>
                public UITexture texutre { get; set; }
                
                /// <summary>
                /// 要求URL.
                /// </summary>
                public string url { get; set; }

                /// <summary>
                /// ロードコール確認用.
                /// </summary>
                public bool isLoadEnd { get; set; }
            }

            #endregion

            #region EventElectionSubmitServer

            /// <summary>
            /// サーバからの値を受け取るコール.
            /// </summary>
            private class EventElectionSubmitServer : EventCommonSubmitServer
            {
                /// <summary>
                /// Selects which request sequence init builds.
                /// </summary>
                public enum submitType
                {
                    /// <summary>
                    /// 投票.
                    /// </summary>
                    kVote,

                    /// <summary>
                    /// バナー更新.
                    /// </summary>
                    kBanner
                }

                public EventElectionSubmitServer()
                {

                }

                /// <summary>
                /// Reset to false by init. execSubmit sets it true only when the sequence ends with
                /// kSuccess.
                /// </summary>
                public bool success { get; set; }

                /// <summary>
                /// electionId, choicesId and num are read when the vote iterator first runs, at the
                /// first execSubmit call. They must be set by then.
                /// </summary>
                public ushort electionId { get; set; }

                public ushort choicesId { get; set; }

                public int num { get; set; }

                /// <summary>
                /// セット.
                /// </summary>
                /// <param name="type_">送信型.</param>
                public void init(submitType type_)
                {
                    // The base class's init runs before a new sequence is chosen.
                    base.init();

                    switch (type_)
                    {
                        case submitType.kVote:
                            // This only creates the iterator. No request is built or sent until
                            // execSubmit calls MoveNext.
                            _ratorSubmit = SubmitElectionVote();
                            break;
                        case submitType.kBanner:
                            // The banner sequence also installs BannerForceDisconnect as the
                            // network manager's force call before it starts.
                            Scenes.Common.NetworkManager.forceCall = BannerForceDisconnect;
                            _ratorSubmit = GetEventStoryTexture();
                            break;
                    }

                    // Cleared so that a result from an earlier submit cannot carry over into this
                    // one.
                    success = false;
                }

                /// <summary>
                /// 送信処理を進める.
                /// </summary>
                /// <returns>終了したか.</returns>
                public bool execSubmit()
                {
                    // Each call moves the sequence one step, so the caller polls this every frame
                    // until it returns true.
                    _ratorSubmit.MoveNext();

                    // Any value other than kWait ends the exchange.
                    if (_ratorSubmit.Current != response.kWait)
                    {
                        // 通信終了.
                        _seqEnd = true;
                        // Only kSuccess counts as success. kFaild, or any other final value,
                        // leaves success false.
                        success = _ratorSubmit.Current == response.kSuccess;
                    }

                    // Stays false while the sequence yields kWait.
                    return _seqEnd;
                }

                /// <summary>
                /// 投票処理.
                /// </summary>
                /// <returns>コールで通信確認.</returns>
                private System.Collections.Generic.IEnumerator<response> SubmitElectionVote()
                {
                    // The connecting indicator is on for the whole exchange and turned off after
                    // the network goes idle.
                    Scenes.Common.LoadingCtlManager.connectingDraw(true);

                    // Failure is the default. Only the success callback changes it, so the error
                    // path and a missing callback both end in kFaild.
                    response res = response.kFaild;
                    
                    // The request is built from the properties as they are at the first MoveNext,
                    // not at init.
                    var req = new global::Common.Network.Request.eventElectionVoteRequest(electionId, 
                                                                                           choicesId, 
                                                                                           num);

                    // On success, every ticket entry in the response overwrites the matching key
                    // in the user's ticket data. Keys not in the response are left unchanged.
                    var getServer = new System.Action<global::Common.Data.Server.EventElectionTicketData>((success_) =>
                        {
                            // 成功.
                            res = response.kSuccess;
                            
                            foreach(var re in success_.u_election_ticket)
                            {
                                Scenes.Common.DataManager.userData.u_election_ticket[re.Key] = re.Value;
                            }

                            return;

                        } );

                    // Errors are routed to RequestErrorHandleAction, and res stays kFaild.
                    Scenes.Common.NetworkManager.eventElectionVoteResponseAccess(req, 
                        getServer, 
                        RequestErrorHandleAction);

                    // While a request is in flight, each poll yields kWait, so execSubmit keeps
                    // returning false.
                    while (Scenes.Common.NetworkManager.isNetworkActive())
                    {
                        yield return response.kWait;
                    }

                    // Runs once on both success and failure, after the network goes idle.
                    Scenes.Common.LoadingCtlManager.connectingDraw(false);

                    // The last value yielded is the result that execSubmit turns into success.
                    yield return res;
                }
            }

            #endregion

            #region EventElectionWindow

            /// <summary>
            /// エレクションウィンドウ.
            /// </summary>
            private partial class EventElectionWindow
            {
                /// <summary>
                /// ウィンドウのキー.
                /// </summary>
                private const string _kWindowKey = "EventElection";

                /// <summary>
                /// チケット.
                /// </summary>
                private int _ticketVal;

                /// <summary>
                /// _voteText and _resultText are both read once from the string table in the
                /// constructor.
                /// </summary>
                private string _voteText;

                private string _resultText;

                /// <summary>
                /// エレクションのID.
                /// </summary>
                private ushort _electionId;

                private ushort _characterId;

                private ushort _groupId;

                private ushort _choiceId;

                /// <summary>
                /// 投票で使う値を入れるリスト.
                /// </summary>
                private System.Collections.Generic.List<EventElectionWindowVoteData> _dataList;

                /// <summary>
                /// 比較用のリスト.
                /// </summary>
                private int[] _diffcultyList;

                /// <summary>
                /// Allocated in the constructor with _kLimitIndex + 1 elements, which is 5.
                /// </summary>
                private char[] _valChar;

                /// <summary>
                /// 最大長.
                /// </summary>
                private int _limitLen;

                /// <summary>
                /// Sets the size of _valChar, which is one larger than this value.
                /// </summary>
                private const int _kLimitIndex = 4;
                private const uint _kElectionStringBase = 700000;
                private const int _kPlayVoiceThreshold = 200;

                /// <summary>
                /// キューシート.
                /// </summary>
                private Scenes.Common.CueSheet _cuesheet;

                /// <summary>
                /// スライド.
                /// </summary>
                private bool _sequeEnd;
                
                /// <summary>
                /// ステップ.
                /// </summary>
                private step _step;

                /// <summary>
                /// キャンセルコールのアドレス格納用.
                /// </summary>
                private step _next;

                /// <summary>
                /// 通信終了時に戻すステップ.
                /// </summary>
                private step _submitEnd;

                /// <summary>
                /// ボタンの属性に対応するアクション. Shut, Center, OK.
                /// </summary>
                private System.Collections.Generic.Dictionary<int, System.Action> _dicShutCenterOk;

                /// <summary>
                /// ボタンの属性に対応するアクション. YesNo.
                /// </summary>
                private System.Collections.Generic.Dictionary<int, System.Action> _dicYesNo;

                /// <summary>
                /// ボタンの属性に対応するアクション. CenterOk.
                /// </summary>
                private System.Collections.Generic.Dictionary<int, System.Action> _dicCenterOk;

                /// <summary>
                /// ボタンの属性に対応するアクション. Shut.
                /// </summary>
                private System.Collections.Generic.Dictionary<int, System.Action> _dicShut;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdSlot;

                /// <summary>
                /// ウィンドウの本体データ 紹介前.
                /// </summary>
                private windowBodyData _wbdSlotPrepare;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdCharacterSet;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdCharacterFin;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdGroupSet;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdGroupFin;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdEtcSet;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdEtcFin;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdRules;

                /// <summary>
                /// ウィンドウの本体データ.
                /// </summary>
                private windowBodyData _wbdShortage;

                /// <summary>
                /// OKがYesのときか.
                /// </summary>
                public bool yes { get; set; }

                /// <summary>
                /// サインのテキスト.
                /// </summary>
                public string voteTarget { get; set; }

                /// <summary>
                /// サインの枚数.
                /// </summary>
                public int voteNum { get; set; }
                
                /// <summary>
                /// サーバコール構造体.
                /// </summary>
                public EventElectionSubmitServer server { get; set; }

                /// <summary>
                /// オープンのタイプ.
                /// </summary>
                public OpenType openType { get; private set; }

                /// <summary>
                /// 要求URL.
                /// </summary>
                public string url { get; set; }

                /// <summary>
                /// チケットの番号.
                /// </summary>
                public byte ticketNo { get; set; }

                public UnityEngine.Texture texture { get; set; }

                /// <summary>
                /// コンストラクタ.
                /// </summary>
                public EventElectionWindow()
                {
                    // ボタンの属性に対応するアクション.
                    _dicShutCenterOk = new System.Collections.Generic.Dictionary<int, System.Action>();
                    // In this set, CenterOk leads to ClickActionPrepare and Shut closes through
                    // ClickActionShut.
                    _dicShutCenterOk.Add(Scenes.Common.WindowManager.kBtnCenterOk, ClickActionPrepare);    // 準備中へ行く.
                    _dicShutCenterOk.Add(Scenes.Common.WindowManager.kBtnShut, ClickActionShut);    // シャットボタンはShutに行く.

                    _dicYesNo = new System.Collections.Generic.Dictionary<int, System.Action>();
                    // Yes goes to ClickActionCenterYes and No closes through ClickActionShut.
                    _dicYesNo.Add(Scenes.Common.WindowManager.kBtnYes, ClickActionCenterYes);
                    _dicYesNo.Add(Scenes.Common.WindowManager.kBtnNo, ClickActionShut);

                    _dicCenterOk = new System.Collections.Generic.Dictionary<int, System.Action>();
                    // In this set, CenterOk closes through ClickActionShut instead of going to the
                    // prepare handler.
                    _dicCenterOk.Add(Scenes.Common.WindowManager.kBtnCenterOk, ClickActionShut);

                    _dicShut = new System.Collections.Generic.Dictionary<int, System.Action>();
                    // A set with only the Shut button, which also closes.
                    _dicShut.Add(Scenes.Common.WindowManager.kBtnShut, ClickActionShut);

                    // データとタイトルの作成.
                    _wbdSlot = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_02, 
                        "Election_LinkWinW_Vote");

                    _wbdCharacterSet = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_03, 
                        "Election_LinkWinM_Set_Chr");

                    _wbdCharacterFin = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_04, 
                        "Election_LinkWinM_Fin_Chr");

                    // The rules body is built from a title string only. The other bodies below
                    // also pass a prefab name, and _wbdSlotPrepare passes a second string id.
                    _wbdRules = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_Rule);
                    _wbdShortage = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_01, 
                        "Election_LinkWinM_Ticket");

                    _wbdGroupSet = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_03, 
                        "Election_LinkWinM_Set_Group");

                    _wbdGroupFin = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_04, 
                        "Election_LinkWinM_Fin_Group");

                    _wbdEtcSet = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_03, 
                        "Election_LinkWinM_Set_Etc");

                    _wbdEtcFin = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_04, 
                        "Election_LinkWinM_Fin_Etc");

                    // The pre-vote slot body takes its body text from a string id rather than a
                    // prefab name.
                    _wbdSlotPrepare = new windowBodyData(LSE.enStr.Election_Election_WindowTitle_05, LSE.enStr.Election_Election_Window_05);

                    // Starts empty for the vote values.
                    _dataList = new System.Collections.Generic.List<EventElectionWindowVoteData>();

                    // Sized _kLimitIndex + 1, which is 5.
                    _valChar = new char[_kLimitIndex + 1];

                    // The vote and result texts are read here, so the Election string category
                    // must be loaded before the window is built. subStart loads it first.
                    _voteText = Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Window_03);
                    _resultText = Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Window_04);

                    // The voice cue sheet is registered when the window is constructed, from the
                    // election voice data path.
                    _cuesheet = Scenes.Common.SoundManager.addCueList(Scenes.Common.DataManager.electionVoiceDataPath(), false);
                }

                /// <summary>
                /// 初期化.
                /// </summary>
                /// <param name="type_">ウィンドウのタイプ.</param>
                /// <param name="electionId_">エレクションの名前.</param>
                /// <param name="choicesId_">インデックス.</param>
                public void init(OpenType type_, ushort electionId_, ushort choicesId_)
                {
                    // Forwards all three values to Init.
                    Init(type_, electionId_, choicesId_);
                }

                /// <summary>
                /// 初期化.
                /// </summary>
                /// <param name="type_">ウィンドウのタイプ.</param>
                public void init(OpenType type_)
                {
                    // With no election or choice, both ids are passed as 0.
                    Init(type_, 0, 0);
                }
            }

            #endregion

            #region step定数

            /// <summary>
            /// アナウンスのキー.
            /// </summary>
            private const string _kAnnounceKey = "EventElection";

            /// <summary>
            /// タイトルキー.
            /// </summary>
            private const string _kTitleKeySel = "TitleSel";

            /// <summary>
            /// タイトルキー.
            /// </summary>
            private const string _kTitleKeyVote = "TitleVote";

            /// <summary>
            /// キャラ選挙.
            /// </summary>
            private const byte _kElectionTypeCharacter = 1;

            /// <summary>
            /// ユニット選挙.
            /// </summary>
            private const byte _kElectionTypeGroup = 2;

            /// <summary>
            /// その他.
            /// </summary>
            private const byte _kElectionTypeEtc = 3;

            /// <summary>
            /// トップ画面のインデックス.
            /// </summary>
            private const int _kInterfaceTop = 0;

            /// <summary>
            /// キャラ選挙のインデックス.
            /// </summary>
            private const int _kInterfaceCharacter = 1;

            /// <summary>
            /// The four interface indices are slots in _interfaceList. TypeToIndex maps election
            /// types 1, 2 and 3 to slots 1, 2 and 3, and slot 0 is the top screen.
            /// </summary>
            private const int _kInterfaceGroup = 2;

            private const int _kInterfaceEtc = 3;

            /// <summary>
            /// 要素数.
            /// </summary>
            private const int _kInterfaceLimit = 4;

            #endregion

            /// <summary>
            /// ベース投票パネル.
            /// </summary>
            private Scenes.Menu.MenuGameObject _mgoVoteTitle;
            
            /// <summary>
            /// チケット.
            /// </summary>
            private Scenes.Menu.MenuGameObject _mgoTicketPanel;

            /// <summary>
            /// ウィンドウ.
            /// </summary>
            private EventElectionWindow _window;

            /// <summary>
            /// サーバ.
            /// </summary>
            private EventElectionSubmitServer _server;

            /// <summary>
            /// インターフェースリスト.
            /// </summary>
            private IEventElection[] _interfaceList;

            /// <summary>
            /// 現在のインターフェース.
            /// </summary>
            private IEventElection _interface;

            /// <summary>
            /// フェードが終わっているか.
            /// </summary>
            private bool _isFadeEnd;

            /// <summary>
            /// エレクションが1つだけか.
            /// </summary>
            private bool _isOne;

            /// <summary>
            /// 現在の時間.
            /// </summary>
            private System.DateTime _currentTime;

            /// <summary>
            /// エレクションの情報を入れるリスト.
            /// </summary>
            private System.Collections.Generic.List<EventElectionUseData> _electionList;
            
            /// <summary>
            /// The election being shown. subSceneInit sets it only when there is exactly one
            /// election, and SetVoteTitle reads it.
            /// </summary>
            private EventElectionUseData _useData;
            
            /// <summary>
            /// アナウンステキスト.
            /// </summary>
            private string _announceTextStart;

            /// <summary>
            /// アナウンステキスト.
            /// </summary>
            private string _announceTextYet;
            
            /// <summary>
            /// ステップ.
            /// </summary>
            private ElectionStep _step;

            /// <summary>
            /// ユニット名ベース.
            /// </summary>
            private string _baseUnitName = "{0}" + Scenes.Common.Util.itemNameUnit(11);

            /// <summary>
            /// The owning Event screen. Interfaces reach it through this object after
            /// GetInterfaceData sets their main.
            /// </summary>
            public Event main { get; set; }

            /// <summary>
            /// サブメインの初期化処理.
            /// </summary>
            public void subStart()
            {
                // Both string categories are loaded before any getString call below.
                // subSceneTerminate clears them.
                Scenes.Common.StringIchuManager.loadCategory(LSE.enCategory.Election);
                Scenes.Common.StringIchuManager.loadCategory(LSE.enCategory.ElectionMessage);

                // プレハブを生成.

                // タイトル.
                _mgoVoteTitle = this.GetMenuGameObject(_kAnchorLeftTop, "Election_VoteTitle");

                // チケット.
                _mgoTicketPanel = this.GetMenuGameObject(_kAnchorRightTop, "Election_TicketPanel");
                
                // タイトルの貼り変え.
                UnityEngine.Object.Destroy(main._goTitle);

                // The old title object was destroyed just above. The election title prefab is
                // created under the common title panel and stored back into main._goTitle.
                main._goTitle = NGUITools.AddChild(UnityEngine.GameObject.Find("MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kTitlePanelLinkPath), 
                                                     UnityEngine.Resources.Load<UnityEngine.GameObject>("Data/UI/Event/Election/Election_TitleName"));

                // Every child of the new title is hidden immediately after creation.
                for(int i = 0, n = main._goTitle.transform.childCount; i < n; ++i)
                {
                    main._goTitle.transform.GetChild(i).gameObject.SetActive(false);
                }

                // Cleared so that main no longer holds a previous title object.
                main._goBeforeTitleObject = null;

                Event.setBackground(4, false);

                main.menuCommon.fade = false;

                // mainエレクション配下のものを使用する.
                var eventElect = Scenes.Common.DataManager.basicInfoData.master.m_election;

                // 現在の時間（開始時間などもこの時間を基準に変動する）.
                _currentTime = Scenes.Common.TimeManager.virtualNowDate();

                // 開催対象のもの（現在時間をすぎたもの）だけ絞り込む.
                var refine = from re in eventElect.Values 
                             where re.op_date <= _currentTime 
                             orderby re.op_date, re.election_id 
                             select re;

                // 対象のエクスポート.
                System.Collections.Generic.Dictionary<string, string> dicAnnounceText = new System.Collections.Generic.Dictionary<string, string>();
                // The general announcement is stored under the bare key. Each election adds its
                // own key below.
                dicAnnounceText.Add(_kAnnounceKey, Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Announce_01));
                
                _electionList = new System.Collections.Generic.List<EventElectionUseData>();
                // Counts the elections taken from the sorted query.
                int cnt = 0;

                // Count() runs the deferred query once, and the foreach runs it again, both
                // against the same _currentTime.
                if (refine.Count() > 0)
                {
                    foreach (var re in refine)
                    {
                        // The pre-increment stops the loop at the sixth item, so at most five
                        // elections are kept. They are the earliest by op_date, then by
                        // election_id. Example: seven open elections keep only the first five.
                        if (++cnt > 5)
                        {
                            break;
                        }

                        // Every entry is built with the same _currentTime, so they all agree on
                        // whether voting has started.
                        var useData = new EventElectionUseData(re, _currentTime);
                        dicAnnounceText.Add(useData.announceKey, useData.announceText);
                        _electionList.Add(useData);
                    }
                }
                
                // With zero elections this is false, so the top interface is shown.
                _isOne = _electionList.Count == 1;

                // Registers every announcement key gathered above, so SetAnnounceString can play
                // any of them later.
                main.menuCommon.oneLineInfoEntry(dicAnnounceText);

                // インターフェースの初期化.
                _interfaceList = new IEventElection[_kInterfaceLimit];
                // Each slot is created, given main and awakened in slot order. subSceneInit later
                // waits for all of them to report awake end.
                _interfaceList[_kInterfaceTop] = GetInterfaceData<EventElectionTop>();
                _interfaceList[_kInterfaceCharacter] = GetInterfaceData<EventElectionCharacter>();
                _interfaceList[_kInterfaceGroup] = GetInterfaceData<EventElectionGroup>();
                _interfaceList[_kInterfaceEtc] = GetInterfaceData<EventElectionEtc>();

                // Both announcement variants are kept, whether or not voting has started.
                _announceTextStart = Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Announce_02);
                _announceTextYet = Scenes.Common.StringIchuManager.getString(LSE.enStr.Election_Election_Announce_03);

                // ウィンドウの初期化.
                _window = new EventElectionWindow();

                _server = new EventElectionSubmitServer();

                // The window shares the screen's server object, so both drive the same submit
                // state.
                _window.server = _server;

                // メインで処理させるか.
                main.menuCommon.anotherEventTrans = false;
            }

            /// <summary>
            /// 画面開始初期化.
            /// </summary>
            /// <returns>コルーチン.</returns>
            public System.Collections.IEnumerator subSceneInit()
            {
                main.ToggleTouch(true);

                // 音楽開始
                main.PlayBGM();

                // Used by the wait loop below, which checks every interface.
                int len = _interfaceList.Length;

                bool end = false;

                // 初期化終了待ち.
                do
                {
                    // A pass starts as finished and stops at the first interface not yet awake. In
                    // that case one frame is yielded and every interface is checked again.
                    end = true;

                    for (int i = 0; i < len; i++)
                    {
                        if (!_interfaceList[i].isAwakeEnd())
                        {
                            end = false;
                            break;
                        }
                    }

                    if (!end)
                    {
                        yield return false;
                    }
                }
                while (!end);

                // テクスチャ.
                Scenes.Common.LoadingCtlManager.nowLoadingLightDraw(true);

                // lkey and ekey are reused across iterations. Only the Etc type sets ekey.
                string lkey = string.Empty;
                string ekey = string.Empty;

                int cnt = 0;

                for (int i = 0; i < _electionList.Count; i++)
                {
                    var tmp = _electionList[i].data;
                    // The per-election counter resets, so yielding is paced within each election's
                    // choices.
                    cnt = 0;

                    // One texture is loaded per choice value, and that value is also the key in
                    // textureList.
                    foreach (var v in tmp.choices_id.Values)
                    {
                        // 投票対象のテクスチャを事前に読み込んでおく.
                        if (tmp.type == _kElectionTypeCharacter)
                        {
                            // キャラクターパネル from ChrPanel01_{0}.
                            lkey = Scenes.Common.Util.replaceMulti("ChrPanel01_{0}", Scenes.Common.Util.padUShort2Str(v, 3));
                        }
                        else if (tmp.type == _kElectionTypeGroup)
                        {
                            // ユニットジャケット from UnitPanel01_{0}.
                            lkey = Scenes.Common.Util.replaceMulti("UnitPanel01_{0}", Scenes.Common.Util.padUShort2Str(v, 3));
                        }
                        else if (tmp.type == _kElectionTypeEtc)
                        {
                            // バナー from ElectionBanner_{0}{1}.
                            string table = Scenes.Common.Util.padByte2Str(tmp.ticket_picture_no, 2);
                            // The banner asset name combines the election's ticket picture number
                            // with the choice value.
                            lkey = Scenes.Common.Util.replaceMulti("ElectionBanner_{0}{1}", table,
                                Scenes.Common.Util.padUShort2Str(v, 3));
                            // Banner textures come from a bundle named by the picture number
                            // alone, and lkey picks the asset inside it.
                            ekey = "ElectionBanners_" + table;
                        }

                        if (tmp.type != _kElectionTypeEtc)
                        {
                            // Character and group textures use lkey as both the bundle name and
                            // the asset name. Two choices with the same value would make Add
                            // throw.
                            _electionList[i].textureList.Add(v, Scenes.Common.ResourceManager.load2(lkey).LoadAsset(lkey, typeof(UnityEngine.Texture)) as UnityEngine.Texture);
                        }
                        else
                        {
                            // The Etc type loads from the shared banner bundle.
                            _electionList[i].textureList.Add(v, Scenes.Common.ResourceManager.load2(ekey).LoadAsset(lkey, typeof(UnityEngine.Texture)) as UnityEngine.Texture);
                        }

                        // One frame is yielded after every fifth texture. Example: 12 choices
                        // yield after the 5th and 10th loads.
                        if (++cnt % 5 == 0)
                        {
                            yield return false;
                        }
                    }
                }

                // The loading indicator is turned off once every election's textures are in.
                Scenes.Common.LoadingCtlManager.nowLoadingLightDraw(false);
                
                // 最初のインターフェース.
                if (!_isOne)
                {
                    // With zero or several elections, the top selection screen comes first.
                    SetInterface(_kInterfaceTop);
                }
                else
                {
                    // With exactly one election it is selected at once, and its type chooses the
                    // interface, so the top screen is skipped.
                    _useData = _electionList[0];
                    SetInterface(TypeToIndex(_useData.data.type));
                }

                // Reset so that FadeEndAction can mark the next fade as finished.
                _isFadeEnd = false;

                yield break;
            }

            /// <summary>
            /// サブメイン終了.
            /// </summary>
            public void subDestory()
            {
                // Clears the common background.
                Scenes.Bg.CommonBg.bgClear(false);

                // The vote title object is destroyed here.
                UnityEngine.Object.Destroy(_mgoVoteTitle.gameObj);
            }

            /// <summary>
            /// アップデート.
            /// </summary>
            public void update()
            {
                // ステップ.
                _interface.update();
            }

            /// <summary>
            /// 画面終了コール.
            /// </summary>
            /// <returns>コルーチン.</returns>
            public System.Collections.IEnumerator subSceneTerminate()
            {
                // ステータスを退かせる.
                main.PlayAnimation(main.menuCommon.statusPanel, "Out");

                // 最上部を退かせる.
                main.PlayAnimation(main.menuCommon.titlePanel, "Out");

                // 掲示板を退かす.
                main.PlayAnimation(main.menuCommon.announcePanel, "Out");

                // Yields once so the Out animations start before isAllAnmEnd is checked.
                yield return 0;

                // Waits frame by frame until every animation on main reports finished.
                while (!main.isAllAnmEnd())
                {
                    yield return 0;
                }

                // Releases the string categories that subStart loaded.
                Scenes.Common.StringIchuManager.clearCategoryIs(LSE.enCategory.Election);
                Scenes.Common.StringIchuManager.clearCategoryIs(LSE.enCategory.ElectionMessage);

                // The window is torn down only after the animations finish.
                _window.destruct();

                yield break;
            }

            /// <summary>
            /// 戻るボタンが押されたら.
            /// </summary>
            public void backButtonAcitonFunc()
            {
                // The back press is forwarded only when ToggleTouch(true) returns true. Otherwise
                // it is dropped.
                if (!main.ToggleTouch(true))
                {
                    return;
                }

                // The current interface decides what back does.
                _interface.backAction();
            }

            /// <summary>
            /// メニュー画面へ戻るとき.
            /// </summary>
            /// <returns>コルーチン.</returns>
            public System.Collections.IEnumerator backInAnimation()
            {
                // Returning to the menu plays no animation of its own.
                yield break;
            }

            /// <summary>
            /// インターフェースリストを得る.
            /// </summary>
            /// <returns>総称.</returns>
            /// <typeparam name="T">得たい型.</typeparam>
            private T GetInterfaceData<T>() where T : class, Event.EventElection.IEventElection, new()
            {
                var ret = new T();
                // main is set before awake so that awake can already reach this screen.
                ret.main = this;
                ret.awake();
                return ret;
            }

            /// <summary>
            /// インターフェースをセットする.
            /// </summary>
            private void SetInterface(int index_)
            {
                // init runs each time an interface is selected, not only the first time.
                _interface = _interfaceList[index_];
                _interface.init();
                // Each switch restarts the step at kRator.
                _step = Event.EventElection.ElectionStep.kRator;
            }

            #region 参照だけのメソッド群

            /// <summary>
            /// AnchorRightBottomを設定するための関数.
            /// </summary>
            /// <param name="obj_">宛先のObj.</param>
            private void SetAdjust2Object(UnityEngine.GameObject obj_)
            {
                // obj_ must carry a ScrollAdjust2 component.
                var adjust = obj_.GetComponent<global::Common.Scroll.ScrollAdjust2>();

                // The root anchor is the left-top anchor under main's root, and the right-bottom
                // anchor comes from the same root.
                adjust.rootAnchor = Scenes.Common.Util.getChild(main._goRootObject, _kAnchorLeftTop);
                adjust.anchorRightBottom = Scenes.Common.Util.getChild(main._goRootObject, _kAnchorRightBottom);
            }

            /// <summary>
            /// 共通パネルアニメ.
            /// </summary>
            private void PlayAnimationCommonPanel()
            {
                // The title, status and announcement panels slide in together, mirroring the Out
                // animations in subSceneTerminate, and the footer slide follows.
                main.PlayAnimation(main.menuCommon.titlePanel, "In");
                main.PlayAnimation(main.menuCommon.statusPanel, "In");
                main.PlayAnimation(main.menuCommon.announcePanel, "In");
                main.menuCommon.footerPanelSlideCtrl();
            }

            /// <summary>
            /// フェードが終了した.
            /// </summary>
            private void FadeEndAction()
            {
                // Set when a fade finishes, and reset in subSceneInit.
                _isFadeEnd = true;
            }

            /// <summary>
            /// オブジェを作成する.
            /// </summary>
            /// <returns>メニューゲームオブジェクト.</returns>
            /// <param name="parent_">親の名前.</param>
            /// <param name="name_">作るオブジェの名前.</param>
            private Scenes.Menu.MenuGameObject GetMenuGameObject(string parent_, string name_)
            {
                // The animation names are passed in this order to build the MenuGameObject.
                var anm = new string[] { "Off", "On", "In", "Out" };

                // The object is created under the named parent from the Election resources.
                var obj = main.SetGameObjectFromResource(parent_, name_, "Election");

                return Scenes.Common.Util.getMenuGameObject(obj, anm);
            }

            /// <summary>
            /// セットアナウンス文字列.
            /// </summary>
            private void SetAnnounceString(string key_)
            {
                // Plays the one-line announcement registered under key_ in subStart.
                main.menuCommon.oneLineInfoPlay(key_, null);
            }

            /// <summary>
            /// タイトルのセット.
            /// </summary>
            private void SetVoteTitle()
            {
                // _useData must be set before this call, because the title is taken from its
                // election_name.
                Scenes.Common.Util.setUILabelTextFromString(_mgoVoteTitle.gameObj, "Label_Title", _useData.data.election_name);
            }

            /// <summary>
            /// 所持チケット数を得る.
            /// </summary>
            /// <returns>チケット数.</returns>
            private int GetVoteTicket(global::Common.Data.Server.EventElectionData data_)
            {
                // Looks up the user's tickets by election_id converted to a string with width
                // argument 1.
                global::Common.Data.Server.EventElectionTicket ticket;

                // An election with no ticket entry counts as 0 tickets.
                int val = 0;

                if (Scenes.Common.Util.isGetDictionaryKey(Scenes.Common.DataManager.userData.u_election_ticket,
                                                          Scenes.Common.Util.padUShort2Str(data_.election_id, 1), out ticket))
                {
                    // Only count_ticket is read from the entry.
                    val = ticket.count_ticket;
                }

                return val;
            }

            /// <summary>
            /// チケットのテキストをセットする.
            /// </summary>
            /// <param name="data_">エレクション情報.</param>
            private void SetTicketValue(global::Common.Data.Server.EventElectionData data_)
            {
                // テキスト.
                Scenes.Common.Util.setUILabelTextFromString(_mgoTicketPanel.gameObj, "Panel/Label_TicketNum", GetTicketString(GetVoteTicket(data_)));

                // スプライト.
                Scenes.Common.Util.getChildComp<UISprite>(_mgoTicketPanel.gameObj, "Panel/IconTicket").spriteName = "Election_IconTicket" + Scenes.Common.Util.padByte2Str(data_.ticket_picture_no, 2);
            }

            /// <summary>
            /// チケットのテキストを得る.
            /// </summary>
            /// <returns>テキスト.</returns>
            /// <param name="val_">枚数.</param>
            private string GetTicketString(int val_)
            {
                // Puts the formatted count into the "{0}" slot of the unit-name base.
                return Scenes.Common.Util.replaceMulti(_baseUnitName, Scenes.Common.Util.padInt2Str(val_));
            }

            /// <summary>
            /// タイプからインデックスを得る.
            /// </summary>
            /// <returns>インデックス.</returns>
            /// <param name="type_">タイプ.</param>
            private int TypeToIndex(byte type_)
            {
                // Types 1, 2 and 3 map to interface slots 1, 2 and 3. Any other type returns -1.
                int ret = -1;

                if (type_ == _kElectionTypeCharacter)
                {
                    ret = _kInterfaceCharacter;
                }
                else if (type_ == _kElectionTypeGroup)
                {
                    ret = _kInterfaceGroup;
                }
                else if (type_ == _kElectionTypeEtc)
                {
                    ret = _kInterfaceEtc;
                }

                return ret;
            }

            /// <summary>
            /// ホームへ戻る.
            /// </summary>
            private void SetMoveHome()
            {
                // A move to home is requested and started.
                main.SetMoveOver(overStep.kHome);
                main.MoveOver();
                // The step is set to kNone afterward.
                _step = ElectionStep.kNone;
            }

            #endregion
        }

        #endregion
    }
}
