using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// One jack boss entry for a given event and difficulty. appearance_weight is a relative
    /// weight, not a percentage. For example, weights of 3 and 1 give the first boss three chances
    /// in four. A weight of zero gives that boss no share.
    /// </summary>
    public class EventJackBossInfoData
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// 難易度
        /// </summary>
        public byte difficulty;
		
        /// <summary>
        /// イベントジャックボスID
        /// </summary>
        public byte event_jack_boss_id;
		
        /// <summary>
        /// 出現確率の重み
        /// </summary>
        public ushort appearance_weight;
		
        /// <summary>
        /// ボス撃破するのに必要なスコア
        /// </summary>
        public uint boss_score;
		
        /// <summary>
        /// ボスと遭遇する間隔時間
        /// </summary>
        public ushort remaining_time;
		
        /// <summary>
        /// 撃破サポートユーザに設定されたカード
        /// </summary>
        public ushort monitor_card_id;

    }

}
