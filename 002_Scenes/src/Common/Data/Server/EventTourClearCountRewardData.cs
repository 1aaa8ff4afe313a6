/*
 * Extends EventRewadBase, inheriting the reward count, type, card ID and icon fields, and adds an
 * event ID, a reward ID and the needed clear count.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class EventTourClearCountRewardData : EventRewadBase
    {


        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// ツアー完走報酬ID
        /// </summary>
        public byte tour_clear_count_reward_id;
		
        /// <summary>
        /// ツアー完走回数
        /// </summary>
        public ushort need_tour_clear_count;

    }

}
