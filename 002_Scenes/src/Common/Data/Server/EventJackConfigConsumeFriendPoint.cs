/*
 * Maps one byte difficulty to a ushort friend-point cost, so a cost can be at most 65535.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Serves as the value type of EventJackConfingData.consume_friend_point.
    /// </summary>
    public class EventJackConfigConsumeFriendPoint
    {

        /// <summary>
        /// ジャック対戦ボスの難易度
        /// </summary>
        public byte difficulty;
		
        /// <summary>
        /// ジャック対戦で消費するフレンドポイント
        /// </summary>
        public ushort friend_point;

    }

}
