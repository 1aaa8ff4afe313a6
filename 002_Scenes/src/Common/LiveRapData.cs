/*
 * Keeps live-menu selection state. Some values are instance fields reached through the first
 * LiveRapData to wake; others are plain static fields that need no instance at all. The
 * constructor sets eventId to 0 and liveMenuSpeed to 2. Awake claims the shared instance, zeroes
 * lpCount and rebuilds the JaketName list of ten jacket names. After construction, eventId,
 * eventFlag and eventType change only through setEventData or setEventID, because their property
 * setters are private and empty. SendId and SendSupportInfo keep their values in static fields, so
 * every object of either class shares one set of values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Scenes.Event;

using Common.Data.Server;
using Common.Data.Server.Common;

namespace Common
{
    namespace LiveRapData
    {
        public class LiveRapData : MonoBehaviour
        {
            /// <summary>
            /// Runs when Unity creates the component, before Awake, and on every LiveRapData rather
            /// than only the shared one.
            /// </summary>
            public LiveRapData()
            {
                // Set to 0 rather than left null, so eventId holds a value even before
                // setEventData runs.
                _eventId = (ushort)(0); //!< イベントID
                _liveMenuSpeed = 2;
            }

            private int _lpCount;

            //イベント
            private System.Nullable<ushort> _eventId;

            private byte _liveMenuSpeed;

            private static LiveRapData _instance = null;

            /// <summary>
            /// The loop bound in Awake, so JaketName ends up with exactly ten entries.
            /// </summary>
            private const uint MusicIndex = 10;
            /// <summary>
            /// Static and shared by all objects. It is read and written only through the instance
            /// property _ChooseFriendName.
            /// </summary>
            private static string ChooseFriendName = string.Empty;

            // ステージ設定の値を読み込む
            public static List<string> JaketName = new List<string>();
            public static List<string> JaketName_Easy = new List<string>();
            public static List<string> JaketName_Normal = new List<string>();
            public static List<string> JaketName_Hard = new List<string>();
            public static List<string> JaketName_Expart = new List<string>();

            /// <summary>
            /// Unlike the lists around them, the four level dictionaries have no initializer and
            /// stay null until assigned.
            /// </summary>
            public static Dictionary<string, int> JaketName_Easy_Lv;
            public static Dictionary<string, int> JaketName_Normal_Lv;
            public static Dictionary<string, int> JaketName_Hard_Lv;
            public static Dictionary<string, int> JaketName_Expart_Lv;

            public static List<string> FriendName = new List<string>();
            public static List<string> GuestName = new List<string>();
            public static List<int> FriendLv = new List<int>();
            public static List<int> FriendPt = new List<int>();
            public static List<int> MyLv = new List<int>();

            public static List<int> TypeNum1 = new List<int>();
            public static List<int> TypeNum2 = new List<int>();
            public static List<int> TypeNum3 = new List<int>();
            public static List<int> SkillIconId = new List<int>();

            // 設定変更用
            public static List<int> FriendRank = new List<int>();
            public static List<int> FriendIconID_Ch = new List<int>();
            public static List<int> FriendIconID_Va = new List<int>();

            // ページ戻し、フレンドリスト表示等に使用
            private static bool PageNext = false;

            private static float SwipeStart = 0;
            private static float SwipeEnd = 0;
            private static bool SwipeMove = false;

            // 隠れ系イベント発生判定
            private static int StageState = 0;

            private static int DeckState = 0;

            //ジャンプ、ゲリラからの遷移かどうか
            private bool _jampSupport;
            private bool _jampGuerrilla;

            /// <summary>
            /// Only the first component claims _instance and resets lpCount. The jacket list below
            /// is rebuilt on every component's Awake.
            /// </summary>
            void Awake()
            {
                PrideRia.Sys.Log("Awake:MenuRapData");

                if (_instance == null)
                {
                    _instance = this;
                    _instance._lpCount = 0;
                }

                // 楽曲登録
                JaketName.Clear();
                for (short i = 0; i < MusicIndex; i++)
                {
                    // The D3 format pads to three digits, so i = 0 gives "Jacket_001" and i = 9
                    // gives "Jacket_010".
                    JaketName.Add("Jacket_" + (i + 1).ToString("D3"));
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

            static public int lpCount
            {
                get { return _instance._lpCount; }
                set { _instance._lpCount = value; }
            }

            // 設定変更用
            public class SendId
            {
                static int StageID;
                static int JaketId;
                static int gameLv;
                static int StarNum;

                public int _StageID
                {
                    get { return StageID; }
                    set { StageID = value; }
                }

                public int _JaketId
                {
                    get { return JaketId; }
                    set { JaketId = value; }
                }
                public int _gameLv
                {
                    get { return gameLv; }
                    set { gameLv = value; }
                }
                public int _StarNum
                {
                    get { return StarNum; }
                    set { StarNum = value; }
                }

            }
            // 設定選択で選択した情報を次のシーンに持っていく
            public class SendSupportInfo
            {
                private static string FriendLv = string.Empty;
                private static UITexture FriendIcon;
                private static UISprite FriendFrame;
                private static int FriendHp;
                private static string FriendSkilltype1 = string.Empty;
                private static string FriendSkilltype2 = string.Empty;
                private static string FriendSkilltype3 = string.Empty;

                public UITexture _FriendIcon
                {
                    get { return FriendIcon; }
                    set { FriendIcon = value; }
                }
                public UISprite _FriendFrame
                {
                    get { return FriendFrame; }
                    set { FriendFrame = value; }
                }
                public string _FriendLv
                {
                    get { return FriendLv; }
                    set { FriendLv = value; }
                }
                public int _FriendHp
                {
                    get { return FriendHp; }
                    set { FriendHp = value; }
                }
                public string _FriendSkilltype1
                {
                    get { return FriendSkilltype1; }
                    set { FriendSkilltype1 = value; }
                }
                public string _FriendSkilltype2
                {
                    get { return FriendSkilltype2; }
                    set { FriendSkilltype2 = value; }
                }
                public string _FriendSkilltype3
                {
                    get { return FriendSkilltype3; }
                    set { FriendSkilltype3 = value; }
                }
            }

            /// <summary>
            /// An instance property over a static field, so any LiveRapData reference reads and
            /// writes the same name, not only _instance.
            /// </summary>
            public string _ChooseFriendName
            {
                get { return ChooseFriendName; }
                set { ChooseFriendName = value; }
            }

            static public bool _PageNext
            {
                get { return PageNext; }
                set { PageNext = value; }
            }

            static public float _SwipeStart
            {
                get { return SwipeStart; }
                set { SwipeStart = value; }
            }

            static public float _SwipeEnd
            {
                get { return SwipeEnd; }
                set { SwipeEnd = value; }
            }

            static public bool _SwipeMove
            {
                get { return SwipeMove; }
                set { SwipeMove = value; }
            }

            static public int _StageState
            {
                get { return StageState; }
                set { StageState = value; }
            }

            static public int _DeckState
            {
                get { return DeckState; }
                set { DeckState = value; }
            }

            static public bool jampSupport
            {
                get { return _instance._jampSupport; }
                set { _instance._jampSupport = value; }
            }

            static public bool jampGuerrilla
            {
                get { return _instance._jampGuerrilla; }
                set { _instance._jampGuerrilla = value; }
            }

            /// <summary>
            /// Requires _instance to be set. The type is read after setEventType runs on the same
            /// manager, and the id lookup uses that same type, so eventId and eventType are filled
            /// from one type value.
            /// </summary>
            static public void setEventData()
            {
                //時間取得
                EventTimeManager.getInstance().setEventType();
                _instance._eventType = EventTimeManager.getInstance().type;
                _instance._eventId = Scenes.Event.Event.getLastEventId(_instance._eventType);
                _instance._eventFlag = EventTimeManager.getInstance().isOpen;
            }

            /// <summary>
            /// Updates only eventId. eventType and eventFlag keep their values from the last
            /// setEventData, so eventId can afterwards belong to a different type than eventType
            /// reports.
            /// </summary>
            static public void setEventID(byte eventType_)
            {
                _instance._eventId = Scenes.Event.Event.getLastEventId(eventType_);
            }

            static public System.Nullable<ushort> eventId
            {
                get { return _instance._eventId; }
                // The private setter has an empty body, so any assignment through the property is
                // discarded. Code in this class writes the backing field directly instead, as
                // setEventData does.
                private set { ; }
            }

            static public bool eventFlag
            {
                get { return _instance._eventFlag; }
                private set { ; }
            }

            static public byte eventType
            {
                get { return _instance._eventType; }
                private set { ; }
            }

            /// <summary>
            /// No code in this class writes _liveMenuSpeed after the constructor, so this reads 2.
            /// </summary>
            static public byte liveMenuSpeed
            {
                get { return _instance._liveMenuSpeed; }
                private set { ; }
            }

            private bool _eventFlag;
            private byte _eventType;
        }
    }
}
