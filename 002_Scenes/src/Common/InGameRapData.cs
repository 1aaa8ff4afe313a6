using UnityEngine;
using System;
using System.Collections.Generic;

using Common.Data.Client;
using Common.Data.Server.Common;

using Scenes.InGame;
using Scenes.Common;

namespace Common
{
    namespace RapData
    {
        /// <summary>
        /// Singleton carrying one live's data into gameplay and on to results; static accessors
        /// throw if read before Awake.
        /// </summary>
        public class InGameRapData : MonoBehaviour
        {
            private static InGameRapData _instance = null;

            private int _score;

            private List<Dictionary<InGameConst.cardInfoKey, int>> _cardInfo;
            private int _leader;
            private int _leaderIndex;

            /// <summary>
            /// Keyed by element, one base value each; null until assigned.
            /// </summary>
            private Dictionary<int, int> _basePoint;    //エレメンツ別の値

            private int _musicId;
            private int _musicElement;
            private string _musicTitle;
            private string _musicLyrics;
            private string _musicComposition;
            private string _musicArrangement;

            private string _scoreName;
            private string _danceName;

            private int _toughness;

            private int _groupSkillId;  //グループスキル用ID
            private ushort _groupId;    //グループID

            private bool _enableGroupSkill; //グループスキル有効フラグ

            private int _stageId;
            private ConstManager.optionCutin _optionCutin;
            //追加
            private byte _eventType;
            private System.Nullable<ushort> _eventId;
            private System.Nullable<byte> _eventBossId;

            //チュートリアル判定
            private bool _tutorial;

            private string _requestHash;

            /// <summary>
            /// Set before the live so the result screen knows which difficulty was cleared.
            /// </summary>
            private byte _liveKind; //リザルトに帰ってきたときにクリアしたライブがどの難易度だったかを記憶しておく

            private bool _isTextureLoadEnd; //開始前にテクスチャのロードが終わったかどうか
                                            //下の２つはイベント用の追加データではなくJack遭遇関連
            private Scenes.InGame.InGame.TextureClass _textureClass;
            private StageAnimationManager _saManager;

            //リザルトに持っていくデータ一覧
            private Common.Data.Server.EventJackInGameInfoData _jackEncounter;  //GetInGameInfoのイベントジャック情報
            private DateTime _jackFirstEncounterTime;   //ジャック遭遇時間

            private bool _voiceEnd;
            /// <summary>
            /// Bundle of objects handed across scenes; created lazily by outside and dropped by
            /// releaseOutSide.
            /// </summary>
            public class InGameRapDataOutSideClass
            {
                public List<CardStatus> cardStatusMember { get; set; }
                public FriendCardStatus cardStatusFriend { get; set; }
                public SpecialSongListData musicData { get; set; }
                public SpecialSongDifficultyData musicDifficultyData { get; set; }
                public Common.Data.Server.UnitIdData unitData { get; set; }
                public FriendListInfoData friendData { get; set; }
                public UnityEngine.Texture2D renderTex  { get; set; }

                /// <summary>
                /// Finalizer runs on the garbage collector's thread at an unspecified time, and the
                /// list it clears may still be referenced elsewhere.
                /// </summary>
                ~InGameRapDataOutSideClass()
                {
                    if (cardStatusMember != null)
                    {
                        cardStatusMember.Clear();
                    }
                    renderTex = null;
                    return;
                }
            }

            private bool _isDiscBoost;

            //ライブクラス調音子用（エンヴィ２ｗは別パック)
            private Scenes.InGame.InGameMain.ClassType _classType;
            private byte _maniacType;
            private int _maniacSpeedRevision;

            //イベント用追加
            private Scenes.Event.Event.EventBingoPanelManager.EventBingoPanelManagerData _bingoData;
            private Common.Data.Server.EventBingoData.EventBingoUserData _bingoMacaron;
            private InGameRapDataOutSideClass _outside;


            void Awake()
            {
                PrideRia.Sys.Log("Awake:InGameRapData");

                // Only the first instance sets the starting stage id of 60; later instances keep
                // the existing state.
                if (_instance == null)
                {
                    _instance = this;

                    _instance._stageId = 60;
                }
            }

            static public int score
            {
                get { return _instance._score; }
                set { _instance._score = value; }
            }

            static public List<Dictionary<Scenes.InGame.InGameConst.cardInfoKey, int>> cardInfo
            {
                get { return _instance._cardInfo; }
                set { _instance._cardInfo = value; }
            }
            static public int leader
            {
                get { return _instance._leader; }
                set { _instance._leader = value; }
            }
            static public int leaderIndex
            {
                get { return _instance._leaderIndex; }
                set { _instance._leaderIndex = value; }
            }

            static public Dictionary<int, int> basePoint
            {
                get { return _instance._basePoint; }
                set { _instance._basePoint = value; }
            }

            static public int musicId
            {
                get { return _instance._musicId; }
                set { _instance._musicId = value; }
            }
            static public int musicElement
            {
                get { return _instance._musicElement; }
                set { _instance._musicElement = value; }
            }
            static public string musicTitle
            {
                get { return _instance._musicTitle; }
                set { _instance._musicTitle = value; }
            }
            static public string musicLyrics
            {
                get { return _instance._musicLyrics; }
                set { _instance._musicLyrics = value; }
            }
            static public string musicComposition
            {
                get { return _instance._musicComposition; }
                set { _instance._musicComposition = value; }
            }
            static public string musicArrangement
            {
                get { return _instance._musicArrangement; }
                set { _instance._musicArrangement = value; }
            }
            static public string scoreName
            {
                get { return _instance._scoreName; }
                set { _instance._scoreName = value; }
            }
            static public string danceName
            {
                get { return _instance._danceName; }
                set { _instance._danceName = value; }
            }
            static public int toughness
            {
                get { return _instance._toughness; }
                set { _instance._toughness = value; }
            }
            static public int groupSkillId
            {
                get { return _instance._groupSkillId; }
                set { _instance._groupSkillId = value; }
            }
            static public ushort groupId
            {
                get { return _instance._groupId; }
                set { _instance._groupId = value; }
            }

            static public bool enableGroupSkill
            {
                get { return _instance._enableGroupSkill; }
                set { _instance._enableGroupSkill = value; }
            }

            static public int stageId
            {
                get { return _instance._stageId; }
                set { _instance._stageId = value; }
            }
            static public ConstManager.optionCutin optionCutin
            {
                get { return _instance._optionCutin; }
                set { _instance._optionCutin = value; }
            }
            //追加
            static public byte eventType
            {
                get { return _instance._eventType; }
                set { _instance._eventType = value; }
            }

            static public System.Nullable<ushort> eventId
            {
                get { return _instance._eventId; }
                set { _instance._eventId = value; }
            }

            static public System.Nullable<byte> eventBossId
            {
                get { return _instance._eventBossId; }
                set { _instance._eventBossId = value; }
            }
            static public bool tutorial
            {
                get { return _instance._tutorial; }
                set { _instance._tutorial = value; }
            }

            static public string requestHash
            {
                get { return _instance._requestHash; }
                set { _instance._requestHash = value; }
            }


            static public byte liveKind
            {
                get { return _instance._liveKind; }
                set { _instance._liveKind = value; }
            }

            static public bool isTextureLoadEnd
            {
                get { return _instance._isTextureLoadEnd; }
                set { _instance._isTextureLoadEnd = value; }
            }

            static public Scenes.InGame.InGame.TextureClass textureClass
            {
                get { return _instance._textureClass; }
                set { _instance._textureClass = value; }
            }

            static public StageAnimationManager saManager
            {
                get { return _instance._saManager; }
                set { _instance._saManager = value; }
            }

            static public Common.Data.Server.EventJackInGameInfoData jackEncounter
            {
                get { return _instance._jackEncounter; }
                set { _instance._jackEncounter = value; }
            }
            static public System.DateTime jackFirstEncounterTime
            {
                get { return _instance._jackFirstEncounterTime; }
                set { _instance._jackFirstEncounterTime = value; }
            }
            static public bool voiceEnd
            {
                get { return _instance._voiceEnd; }
                set { _instance._voiceEnd = value; }
            }

            static public Scenes.InGame.InGameMain.ClassType classType
            {
                get { return _instance._classType; }
                set { _instance._classType = value; }
            }

            static public bool isDiscBoost
            {
                get { return _instance._isDiscBoost; }
                set { _instance._isDiscBoost = value; }
            }

            static public byte maniacType
            {
                get { return _instance._maniacType; }
                set { _instance._maniacType = value; }
            }

            static public int maniacSpeedRevision
            {
                get { return _instance._maniacSpeedRevision; }
                set { _instance._maniacSpeedRevision = value; }
            }

            static public Scenes.Event.Event.EventBingoPanelManager.EventBingoPanelManagerData bingoData
            {
                get { return _instance._bingoData; }
                set { _instance._bingoData = value; }
            }
            static public Common.Data.Server.EventBingoData.EventBingoUserData bingoMacaron
            {
                get { return _instance._bingoMacaron; }
                set { _instance._bingoMacaron = value; }
            }

            /// <summary>
            /// Never returns null: an empty bundle is created on first access and again after each
            /// releaseOutSide.
            /// </summary>
            static public InGameRapDataOutSideClass outside
            {
                get{
                    if (_instance._outside == null)
                    {
                        _instance._outside = new InGameRapDataOutSideClass();
                    }
                    return _instance._outside;
                }
            }

            /// <summary>
            /// Only drops the reference; the next read of outside builds a new empty bundle, so
            /// anything stored before is lost to later readers.
            /// </summary>
            static public void releaseOutSide()
            {
                _instance._outside = null;   //生存時間を1フレームに。
            }

            // マニアックチャレンジの種類（プレート順 1～8、maniac_N_clear_flag の N）
            public const byte maniacTypeEasy          = 1;
            public const byte maniacType32Notes       = 2;
            public const byte maniacTypeCombo05       = 3;
            public const byte maniacTypeCombo10       = 4;
            public const byte maniacTypeCombo15       = 5;
            public const byte maniacTypePerfect       = 6;
            public const byte maniacTypeNoArcadeColor = 7;
            public const byte maniacTypeOldType       = 8;
        }
    }
}
