using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Reward fields shared by the reward classes. reward_card_id is null when the reward is not a
    /// card.
    /// </summary>
    public  class EventRewadBase
    {

        /// <summary>
        /// 報酬個数
        /// </summary>
        public uint reward_num;
		
        /// <summary>
        /// 報酬種別
        /// </summary>
        public byte reward_type;
		
        /// <summary>
        /// 報酬カードID
        /// </summary>
        public System.Nullable<ushort> reward_card_id;
		
        /// <summary>
        /// 報酬アイコンID
        /// </summary>
        public byte reward_icon_id;
		
        /// <summary>
        /// 報酬アイコンバージョンID
        /// </summary>
        public byte reward_icon_v_id;

    }

}
