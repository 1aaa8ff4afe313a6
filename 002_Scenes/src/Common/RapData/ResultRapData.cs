/*
 * Holds the outcome of a finished live: a static data property lazily creates one
 * EventRapDataClass on the first ResultRapData instance to wake, and releaseData drops it so the
 * next read starts from an empty object. EventRapDataClass gathers song, judgement, rank, reward,
 * experience and member results, plus per-event sub-objects for the grfes, jack, tour and bingo
 * event kinds. The grfes, jack and bingo sub-objects are created on first access, while tour stays
 * null until a caller assigns it. A separate isFromEventEnd flag is kept beside the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Menu.SubMenu.Result;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;

namespace Common.RapData
{
    public class ResultRapData : MonoBehaviour
    {
        private static ResultRapData _instance;

        /// <summary>
        /// The first instance registers itself as the static backing store; later instances leave
        /// _instance unchanged, and no field is reset here.
        /// </summary>
        void Awake()
        {
            PrideRia.Sys.Log("Awake:ResultRapData");
            if (_instance == null)
            {
                _instance = this;
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnDestroy()
        {
        }

        #region Method

        #endregion

        #region Field

        /// <summary>
        /// Plain flag with no logic attached; it keeps its value until overwritten, and releaseData
        /// does not touch it.
        /// </summary>
        private bool _isFromEventEnd;

        /// <summary>
        /// Null until data is first read, and again after releaseData.
        /// </summary>
        private EventRapDataClass _result;

        #endregion

        #region Property

        public static bool isFromEventEnd
        {
            get { return _instance._isFromEventEnd; }
            set { _instance._isFromEventEnd = value; }
        }

        /// <summary>
        /// Creates the result on first read, so callers never get null, but a result left from a
        /// previous live is returned as is until releaseData clears it; like every static accessor
        /// here it throws if no instance has woken.
        /// </summary>
        public static EventRapDataClass data
        {
            get
            {
                if (_instance._result == null)
                {
                    _instance._result = new EventRapDataClass();
                }
                return _instance._result;
            }
        }

        /// <summary>
        /// Only drops the reference; the next read of data builds a fresh EventRapDataClass with
        /// every field at its default.
        /// </summary>
        public static void releaseData()
        {
            _instance._result = null;
        }
        #endregion

        /// <summary>
        /// Point breakdown for the tour event kind; the single-value point properties are filled
        /// per song and then copied into pointList by set.
        /// </summary>
        public class EventResultTourData
        {
            public List<int>        pointList         { get; set; }
            public uint             totalPoint        { get; set; }
            public List<EventPointRewardData> getRewardData  { get; set; }
            public EventPointRewardData nextReward { get; set; }
            public string storyOpen   { get; set; }
            public int basePoint   { get; set; }
            public int touchPoint   { get; set; }
            public int scorePoint   { get; set; }
            public int getPoint   { get; set; }
            public int eventPoint   { get; set; }

            public EventResultTourData()
            {
                // pointList starts empty and set appends five values per call in the order
                // basePoint, touchPoint, scorePoint, eventPoint, getPoint, which is not the
                // declaration order; after two songs it holds 10 entries and the second song's
                // touchPoint is at index 6.
                pointList = new List<int>();
            }

            /// <summary>
            /// １曲終了ごとにポイントを積み上げる
            /// </summary>
            public void set()
            { 
                //获取分数
                pointList.AddRange(new int[]{basePoint, touchPoint, scorePoint, eventPoint ,getPoint});
            }
        }

        /// <summary>
        /// Point and reward breakdown for the grfes event kind, all as unsigned values with no
        /// derived fields; the reward list and next reward stay null until assigned.
        /// </summary>
        public class EventResultGrfesData
        {
            public uint grpfesClearPoint { get; set; }
            public uint grpfesTapPoint { get; set; }
            public uint grpfesScorePoint { get; set; }
            public uint grpfesGetPoint { get; set; }
            public uint grpfesTotalPoint { get; set; }
            public uint grpfesGroupBounsPoint { get; set; }
            public EventPointRewardData grpfesNextRewardData { get; set; }
            public List<EventPointRewardData> grpfesGetRewardData { get; set; }
            public string grpfesStoryOpen { get; set; }

            ~EventResultGrfesData()
            {
            }
        }

        /// <summary>
        /// Result data for the jack event kind, mixing points, boss display assets, reward lists
        /// and encounter details; nothing is initialised, so reference-typed members are null until
        /// a caller sets them.
        /// </summary>
        public class EventResultJackData
        {
            public uint jackGetPoint { get; set; }
            public uint jackTotalPoint { get; set; }
            public EventPointRewardData jackNextRewardData { get; set; }
            public List<EventPointRewardData> jackGetRewardData { get; set; }
            public UnityEngine.Texture  jackBossTexture { get; set; }
            public UIAtlas jackBossAtlas { get; set; }
            public bool                 jackIsBreak { get; set; }
            public string               jackStringSuccess { get; set; }
            public string               jackStringFailed { get; set; }
            public string jackRemainingTime { get; set; }
            public EventJackBossInfoData jackBossInfo { get; set; }
            public EventJackInGameInfoData jackEncounter { get; set; }
            public List<ItemList>       jackBreakRewardData { get; set; }
            public List<ItemList>       jackJoinRewardData { get; set; }
            public ushort               jackEventId { get; set; }
            public bool                 jackEncounterHelp { get; set; }
            public DateTime             jackEncounterDate { get; set; }
            public bool                 jackIsFirstContact { get; set; }
            public uint jackCrushingPoint { get; set; }
            public uint jackSumPoint { get; set; }
            // 救助成功時のフラグ
            public bool isConsumeFriend { get; set; }
        }

        /// <summary>
        /// Result data for the bingo event kind; only the three val counters have explicit initial
        /// values, and the finalizer clears the four reward references.
        /// </summary>
        public class EventResultBingoData
        {
            public Scenes.Event.Event.EventBingoPanelManager.EventBingoPanelManagerData bingoData { get; set; }
            public ushort               eventId { get; set; }
            public string[]             clearCells { get; set; }  // マカロンを獲得したセル

            /// <summary>
            /// マカロンの情報（獲得・未獲得を含む）
            /// </summary>
            public EventBingoData.EventBingoUserData macaron { get; set; }
            public List<ItemList>       allBingoReward { get; set; }
            public List<ItemList>       bingoPointReward { get; set; }
            public EventPointRewardData nextRewardData { get; set; }
            public List<EventPointRewardData> getRewardData { get; set; }
            /// <summary>
            /// valBoost, valTask and valBingo are plain public fields rather than properties and
            /// start at 0.
            /// </summary>
            public uint valBoost = 0;
            public uint valTask = 0;
            public uint valBingo = 0;
            ~EventResultBingoData()
            {
                allBingoReward = null;
                bingoPointReward = null;
                nextRewardData = null;
                getRewardData = null;
            }
        }

        /// <summary>
        /// Per-live result record that the static data property creates and releaseData discards;
        /// callers fill and read its members, and apart from lazily creating event sub-objects it
        /// does no work of its own.
        /// </summary>
        public class EventRapDataClass
        {
            public UnityEngine.Texture2D resourceScreen;

            public int id               { get; set; }   // 曲ID
            public int variation        { get; set; }
            public int score            { get; set; }
            public int perfect          { get; set; }
            public int great            { get; set; }
            public int good             { get; set; }
            public int bad              { get; set; }
            public int miss             { get; set; }
            public int maxCombo { get; set; }
            public int comboLimit { get; set; }
            /// <summary>
            /// The rank values are nullable, so readers must handle a missing value rather than
            /// assume 0.
            /// </summary>
            public int? comboRank       { get; set; }
            public int? scoreRank       { get; set; }
            public int highScore        { get; set; }
            public int highScoreBefore  { get; set; }
            public int getScore         { get; set; }
            public int? totalRank       { get; set; }
            public int songMaxCombo     { get; set; }
            public int difficulty       { get; set; }
            public int difficultyRank   { get; set; }
            public int leaderId         { get; set; }
            public int ledeerIdVar      { get; set; }
            public string jacketFileName { get; set; }
            public string musicTitle    { get; set; }
            public int musicElement     { get; set; }


            public string teamName      { get; set; }

            /// <summary>
            /// 消費したLPの値
            /// </summary>
            public int usedLP           { get; set; }

            /// <summary>
            /// ライブ種別（not define）
            /// </summary>
            public byte liveKind        { get; set; }

            /// <summary>
            /// The three ResultRankData and three ResultRewardData members follow the same score,
            /// combo and total split as the first key of rankRewardWindowItem.
            /// </summary>
            public ResultRankData dataBaseScore { get; set; }
            public ResultRankData dataBaseCombo { get; set; }
            public ResultRankData dataBaseTotal { get; set; }
            public ResultRewardData dataRewardScore { get; set; }
            public ResultRewardData dataRewardCombo { get; set; }
            public ResultRewardData dataRewardTotal { get; set; }
            public int? maxScoreRank { get; set; }
            public int? maxComboRank { get; set; }
            public int? maxTotalRank { get; set; }
            public bool addMemberFull { get; set; }
            public FriendListInfoData friendData { get; set; }
            public FriendCardStatus cardStatusFriend { get; set; }

            /// <summary>
            /// ステージリソースのパス
            /// </summary>
            public string               resourceStagePath { get; set; }

            /// <summary>
            /// 全プレイ中のランキング報酬アイテムリスト
            /// 1st Key:0：ハイスコア 1：コンボ 2：トータル
            /// 2nd Key:0：世界規模 1：フレンド
            /// </summary>
            public Dictionary<byte, Dictionary<byte, ItemList>> rankRewardWindowItem { get; set; }

            /// <summary>
            /// songMaxTotal is nullable like the rank values, unlike songMaxCombo.
            /// </summary>
            public int? songMaxTotal { get; set; }
            public int expRank       { get; set; }

            public int expPastRank { get; set; }

            public int expGetExp { get; set; }

            public long expCurrentExp { get; set; }

            /// <summary>
            /// expNextRankTable and the exp member arrays start null and their lengths are not
            /// checked here, so readers must guard their indexes.
            /// </summary>
            public long[] expNextRankTable { get; set; }

            public int expCurrentCoin { get; set; }

            public int expGetCoin { get; set; }

            /// <summary>
            /// Arrays of nullable ints, so both the array and each element may be null.
            /// </summary>
            public int? [] expMemberCombo { get; set; }

            public int? [] expMemberScore { get; set; }

            public int? [] expMemberTotal { get; set; }

            public string[] expStoryList { get; set; }

            public string[] expMusicList { get; set; }

            public int favoGet { get; set; }

            public List<Result.ResultFavoData> favoMember { get; set; }

            public long? leaderCardNo { get; set; }

            public string loveStoryOpen { get; set; }

            public Dictionary<int, string> rankUpOpen { get; set; }

            public string musicClearOpen { get; set; }

            // カード・アイテムの上限フラグ
            public bool isOverCard { get; set; }
            public bool isOverItem { get; set; }

            // 管理報酬フラグ
            public bool isManiacReward { get; set; }

            public Dictionary<string, ItemList> maniacRewardAll { get; set; }

            public byte eventType { get; set; }

            // グランフェスイベントのポイント情報
            private EventResultGrfesData _grfes;
            /// <summary>
            /// Created on first read, so the getter never returns null; the object then lives as
            /// long as this record.
            /// </summary>
            public EventResultGrfesData grfes
            {
                get
                {
                    if (_grfes == null)
                    {
                        _grfes = new EventResultGrfesData();
                    }
                    return _grfes;
                }
            }

            // ジャックイベントのポイント情報
            private EventResultJackData _jack;
            /// <summary>
            /// Same lazy creation as grfes.
            /// </summary>
            public EventResultJackData jack
            {
                get
                {
                    if (_jack == null)
                    {
                        _jack = new EventResultJackData();
                    }
                    return _jack;
                }
            }

            // 総選挙イベントのポイント情報
            private EventResultTourData _tour;
            /// <summary>
            /// Unlike the other event sub-objects, tour has a setter and no lazy creation, so it is
            /// null until assigned and readers must check for null.
            /// </summary>
            public EventResultTourData tour
            {
                get { return _tour; }
                set { _tour = value; }
            }

            // 神スコアチャレンジ情報
            private EventResultBingoData _bingo;
            /// <summary>
            /// Lazily created like grfes and jack; there is no setter, so the object can be filled
            /// but not replaced.
            /// </summary>
            public EventResultBingoData bingo
            {
                get
                {
                    if (_bingo == null)
                    {
                        _bingo = new EventResultBingoData();
                    }
                    return _bingo;
                }
            }

            /// <summary>
            /// 終了処理
            /// </summary>
            ~EventRapDataClass()
            {
                // Runs only when the garbage collector finalises the record and just clears the
                // four event sub-object references.
                _grfes = null;
                _jack = null;
                _tour = null;
                _bingo = null;
            }
        }
    }
}
