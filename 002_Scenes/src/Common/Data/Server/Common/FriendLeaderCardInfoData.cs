using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// The leader card shown for a friend.
    /// </summary>
    public class FriendLeaderCardInfoData
    {

        /// <summary>
        /// カードID
        /// </summary>
        public ushort  card_id;
		

        /// <summary>
        /// カードレベル
        /// </summary>
        public ushort  card_level;
		

        /// <summary>
        /// スキルレベル
        /// </summary>
        public byte  skill_level;
		

        /// <summary>
        /// 親愛度
        /// </summary>
        public ushort  intimacy;
		

        /// <summary>
        /// 限界突破フラグ
        /// </summary>
        public byte  max_awake_flag;
		

    }

}
