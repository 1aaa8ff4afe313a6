using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// An event point reward tier. The reward fields come from EventRewadBase, and need_point is
    /// the point total required to reach this tier.
    /// </summary>
    public class EventPointRewardData : EventRewadBase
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
        /// イベントポイント報酬ID
        /// </summary>
        public ushort event_point_reward_id;
		
        /// <summary>
        /// 必要ポイント
        /// </summary>
        public uint need_point;

    }

}
