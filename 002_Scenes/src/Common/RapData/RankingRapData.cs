/*
 * Carries ranking-screen parameters (state, song, difficulty, live and event identifiers, event
 * name and the scene to return to) as static properties backed by the first RankingRapData
 * instance to wake. Callers write these values and read them back later; nothing here validates
 * them or sets defaults beyond the field defaults.
 */
using UnityEngine;
using Common.Data.Server;

namespace Common.RapData
{
    public class RankingRapData : MonoBehaviour
    {
        private static RankingRapData _instance;

        void Awake()
        {
            PrideRia.Sys.Log("Awake:AdvRapData");
            // Awake resets no fields here, so a value written earlier stays until it is
            // overwritten; a later duplicate instance is ignored.
            if (_instance == null)
            {
                _instance = this;
            }
        }

        #region Property

        public static Scenes.Menu.SubMenu.Ranking.Ranking.eState type
        {
            // Every static accessor here dereferences _instance, so use before the first Awake
            // throws NullReferenceException.
            get { return _instance._type; }
            set { _instance._type = value; }
        }

        public static string backScene
        {
            get { return _instance._backScene; }
            set { _instance._backScene = value; }
        }

        public static ushort songId
        {
            get { return _instance._songId; }
            set { _instance._songId = value; }
        }

        public static int difficulty
        {
            get { return _instance._difficulty; }
            set { _instance._difficulty = value; }
        }

        public static byte liveType
        {
            get { return _instance._liveType; }
            set { _instance._liveType = value; }
        }

        public static byte eventType
        {
            get { return _instance._eventType; }
            set { _instance._eventType = value; }
        }

        public static ushort eventId
        {
            get { return _instance._eventId; }
            set { _instance._eventId = value; }
        }

        public static string eventName
        {
            get { return _instance._eventName; }
            set { _instance._eventName = value; }
        }

        #endregion

        #region Field

        private Scenes.Menu.SubMenu.Ranking.Ranking.eState _type;
        private ushort _songId;
        private int _difficulty;
        // 呼び出し元を記録しておく
        private string _backScene;
        // ライブ種別
        private byte _liveType;
        // イベント種別
        private byte _eventType;
        // イベントID
        private ushort _eventId;
        // イベント名
        private string _eventName;

        #endregion
    }
}
