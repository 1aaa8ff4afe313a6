using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// A ranking reward band that starts at rank range_min. When range_max is null the band has no
    /// upper limit, so the reward covers every rank from range_min downward.
    /// </summary>
    public class EventRankingRewardData : EventRewadBase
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
        /// イベントランキング報酬ID
        /// </summary>
        public ushort event_ranking_reward_id;
		
        /// <summary>
        /// 順位範囲下限
        /// </summary>
        public uint range_min;
		
        /// <summary>
        /// 順位範囲上限
        /// </summary>
        public System.Nullable<uint> range_max;

    }

}
