using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// A claimed event point reward.
    /// </summary>
    public class UserEventPointRewardData
    {

        /// <summary>
        /// イベント種別
        /// </summary>
        public byte event_type;
		
        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// イベントポイント報酬
        /// </summary>
        public ushort event_point_reward_id;

    }

}
