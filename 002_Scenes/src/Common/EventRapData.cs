/*
 * Holds event-scene state that several scenes share. The values live on a Unity component and are
 * reached through static properties, each of which reads or writes a field of the first
 * EventRapData whose Awake ran. That first Awake sets the starting values that must differ from
 * the C# defaults. Components that wake later leave the static reference alone, so their own
 * fields are never reached. Nothing may touch a property before that first Awake, because every
 * accessor dereferences _instance. Tour, jack and bingo values are only carried here; the class
 * runs no checks on them.
 */
using System;
using System.Collections.Generic;

using Scenes.Event;

using Common.Data.Server;
using Common.Data.Server.Common;

namespace Common
{
    namespace RapData
    {
        /// <summary>
        /// It is a MonoBehaviour, so it must sit on a GameObject for Awake to run and fill the
        /// static reference.
        /// </summary>
        public class EventRapData : UnityEngine.MonoBehaviour
        {
            /// <summary>
            /// The one object behind every static property below. Awake sets it once, and nothing
            /// in this class clears or replaces it.
            /// </summary>
            private static EventRapData _instance = null;

            private bool _eventNow;
            private byte _scenetType; //Live時のイベントシロップ(GiftBox)からかギフトからかの切り分け用の値 0:初期状態 1:GiftBox 2:Gift
            private Common.Data.Server.Common.SpecialSongListData _eventMusic;
            private Common.Data.Server.Common.SpecialSongDifficultyData _eventMusicDifficulty;

            private EventTourInfoData _tourInfoData;
            /// <summary>
            /// This is a value type, so the tourInGameData property hands out a copy. To change one
            /// member, read the struct into a local, edit the local and assign the whole struct
            /// back. Assigning a member straight through the property does not compile.
            /// </summary>
            public struct strTourInGameData
            {
                public byte elements;
                public ushort baseRate;
                public ushort damageRate;
                public int hpMax;
                public int hpCurrent;
            };
            private strTourInGameData _tourInGameData;
            private int _tourMapState;

            //追加
            private bool _jackFromMove;
            private Scenes.Event.Event.jackComsumeType _jackConsumeType;
            private bool _jackDataUpdate;


            //追加
            private bool _tourIsAnimation;      //最後のマス目から来たフラグ
            private bool _tourIsEndFinal;       //最終ボス死亡フラグ（プレゼン中用）
            private bool _tourIsEnd;             //マラソン終了フラグ

            private EventTourData _tourEndData;

            private List<Common.Data.Server.Common.ItemList> _tourRankReward;
            /// <summary>
            /// This is a reference type, so the object returned by tourClearReward is shared by
            /// every reader. Edits made to it are seen by all of them without reassigning the
            /// property.
            /// </summary>
            public class TourClearRewardData
            {
                /// <summary>
                /// The list is created up front, so clear() and Add calls never meet a null list on
                /// a fresh object.
                /// </summary>
                public TourClearRewardData()
                {
                    this.clearReward = new List<EventPointRewardData>();
                }
                //スキップ、報酬画面、ユーザーデータで使うようのメンバー
                public List<Common.Data.Server.EventPointRewardData> clearReward { get; set; }
                public string clearStory { get; set; }
                public uint point { get; set; }

                /// <summary>
                /// Empties the existing list in place rather than replacing it, so any caller
                /// holding that list also sees it empty. Afterwards point is 0 and clearStory is
                /// string.Empty, whereas a newly built object leaves clearStory null.
                /// </summary>
                public void clear()
                {
                    this.clearReward.Clear();
                    this.point = 0;
                    this.clearStory = string.Empty;
                }
            };
            private TourClearRewardData _tourClearReward;
            private List<Common.Data.Server.Common.ItemList> _tourClearCountReward;

            private bool _unitLock;     //編成画面ロックフラグ
            private string _stageKey;   //一時ステージ保存
            private int _fixStage;      //固定ステージ用

            private bool _isNotPlusHp;  //マウントしてのスキル判定

            /// <summary>
            /// Nullable, so the "no id" state is null, which Awake sets explicitly. Null is
            /// distinct from every ushort value, including 0.
            /// </summary>
            private System.Nullable<ushort> _eventId;

            private bool _isActiveCancel;

            //追加
            private int _bingoPlaceId;
            private bool _bingoIsResult;
            private bool _bingoIsAllEnd;
            private Event.EventBingoPanelManager.EventBingoUnitConditions[] _bingoUnitData;
            private byte _bingoTaskType;
            private byte _bingoTaskValue;

            /// <summary>
            /// Only the first component to wake becomes the shared instance. It sets just the
            /// fields whose start value is not the C# default, or objects that readers expect to be
            /// non-null. Flags such as _eventNow, lists such as _tourRankReward and references such
            /// as _tourInfoData keep their defaults of false, 0 or null.
            /// </summary>
            void Awake()
            {
                PrideRia.Sys.Log("Awake:EventRapData");

                if (_instance == null)
                {
                    _instance = this;

                    _instance._scenetType = 0;

                    //追加
                    _instance._fixStage = -1;

                    //追加
                    _instance._jackFromMove = false;

                    _instance._isNotPlusHp = false;

                    _instance._eventId = null;

                    _instance._isActiveCancel = false;

                    // A new struct has every member at zero, the same as the field's default. This
                    // line makes that starting state explicit.
                    _instance._tourInGameData = new strTourInGameData();
                    // Written without the _instance prefix, which is the same object here because
                    // _instance was just set to this.
                    _tourClearReward = new TourClearRewardData();

                    // The tour map starts in Event's default state constant rather than at 0.
                    _tourMapState = Event.kTourMapStateDefault;

                }
            }
            void Start()
            {

            }
            void Update()
            {

            }
            void OnDestroy()
            {

            }

            static public byte sceneType
            {
                get { return _instance._scenetType; }
                set { _instance._scenetType = value; }
            }
            static public bool eventOpen
            {
                get { return _instance._eventNow; }
                set { _instance._eventNow = value; }
            }

            static public Scenes.Menu.SubMenu.Live.Live liveObject
            {
                get { return _instance._live; }
                set { _instance._live = value; }
            }

            private Scenes.Menu.SubMenu.Live.Live _live;
            static public SpecialSongListData eventMusic
            {
                get { return _instance._eventMusic; }
                set { _instance._eventMusic = value; }
            }
            static public SpecialSongDifficultyData eventMusicDifficulty
            {
                get { return _instance._eventMusicDifficulty; }
                set { _instance._eventMusicDifficulty = value; }
            }
            //追加
            static public bool jackFromMove
            {
                get { return _instance._jackFromMove; }
                set { _instance._jackFromMove = value; }
            }
            static public Event.jackComsumeType jackConsumeType
            {
                get { return _instance._jackConsumeType; }
                set { _instance._jackConsumeType = value; }
            }
            static public bool jackDataUpdate
            {
                get { return _instance._jackDataUpdate; }
                set { _instance._jackDataUpdate = value; }
            }

            /// <summary>
            /// Hands out a copy of the struct (see strTourInGameData). Changes reach the stored
            /// value only through the setter.
            /// </summary>
            static public strTourInGameData tourInGameData
            {
                get { return _instance._tourInGameData; }
                set { _instance._tourInGameData = value; }
            }

            //追加
            static public EventTourInfoData tourInfoData
            {
                get { return _instance._tourInfoData; }
                set { _instance._tourInfoData = value; }
            }

            static public bool tourIsEndFinal
            {
                get { return _instance._tourIsEndFinal; }
                set { _instance._tourIsEndFinal = value; }
            }

            static public bool tourIsEnd
            {
                get { return _instance._tourIsEnd; }
                set { _instance._tourIsEnd = value; }
            }

            static public int tourMapState
            {
                get { return _instance._tourMapState; }
                set { _instance._tourMapState = value; }
            }

            static public EventTourData tourEndData
            {
                get { return _instance._tourEndData; }
                set { _instance._tourEndData = value; }
            }

            static public List<Common.Data.Server.Common.ItemList> tourRankReward
            {
                get { return _instance._tourRankReward; }
                set { _instance._tourRankReward = value; }
            }

            /// <summary>
            /// The setter can swap in another object or null. After null is stored, calling clear()
            /// on the getter's result throws a NullReferenceException.
            /// </summary>
            static public TourClearRewardData tourClearReward
            {
                get { return _instance._tourClearReward; }
                set { _instance._tourClearReward = value; }
            }

            static public List<Common.Data.Server.Common.ItemList> tourClearCountReward
            {
                get { return _instance._tourClearCountReward; }
                set { _instance._tourClearCountReward = value; }
            }
            static public int bingoPlaceId
            {
                get { return _instance._bingoPlaceId; }
                set { _instance._bingoPlaceId = value; }
            }
            static public bool bingoIsResult
            {
                get { return _instance._bingoIsResult; }
                set { _instance._bingoIsResult = value; }
            }
            static public bool bingoIsAllEnd
            {
                get { return _instance._bingoIsAllEnd; }
                set { _instance._bingoIsAllEnd = value; }
            }
            static public Event.EventBingoPanelManager.EventBingoUnitConditions[] bingoUnitData
            {
                get { return _instance._bingoUnitData; }
                set { _instance._bingoUnitData = value; }
            }

            static public byte bingoTaskType
            {
                get { return _instance._bingoTaskType; }
                set { _instance._bingoTaskType = value; }
            }
            static public byte bingoTaskValue
            {
                get { return _instance._bingoTaskValue; }
                set { _instance._bingoTaskValue = value; }
            }
            static public bool unitLock
            {
                get { return _instance._unitLock; }
                set { _instance._unitLock = value; }
            }
            static public string stageKey
            {
                get { return _instance._stageKey; }
                set { _instance._stageKey = value; }
            }
            static public int fixStage
            {
                get { return _instance._fixStage; }
                set { _instance._fixStage = value; }
            }
            static public bool isNotPlusHp
            {
                get { return _instance._isNotPlusHp; }
                set { _instance._isNotPlusHp = value; }
            }

            /// <summary>
            /// This id is separate from InGameRapData.eventId and LiveRapData.eventId. Nothing in
            /// these classes copies one into another.
            /// </summary>
            static public System.Nullable<ushort> eventId
            {
                get { return _instance._eventId; }
                set { _instance._eventId = value; }
            }

            static public bool isActiveCancel
            {
                get { return _instance._isActiveCancel; }
                set { _instance._isActiveCancel = value; }
            }

            //sceneTypeの値
            public const byte kSceneTypeEventStamp = Scenes.Common.ConstManager.kEventSceneTypeSign;
            /// <summary>
            /// Each of these is a const copied from ConstManager, so its value is compiled into any
            /// code that reads it.
            /// </summary>
            public const byte kSceneTypeEventFestival = Scenes.Common.ConstManager.kEventSceneTypeGrpFes;
            public const byte kSceneTypeEventJack = Scenes.Common.ConstManager.kEventSceneTypeJack;
            public const byte kSceneTypeEventTour = Scenes.Common.ConstManager.kEventSceneTypeTour;
            public const byte kSceneTypeEventElection = Scenes.Common.ConstManager.kEventSceneTypeElection;
            public const byte kSceneTypeEventBingo = Scenes.Common.ConstManager.kEventSceneTypeBingo;
        }
    }
}
