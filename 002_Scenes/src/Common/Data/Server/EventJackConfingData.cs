/*
 * Gathers the jack settings: string-keyed dictionaries of boss sheets and friend-point costs, a
 * ushort event-point rate and an int divisor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// recover_divisor is a plain int that may hold zero or a negative value, so any caller that
    /// divides by it must guard against zero.
    /// </summary>
    public  class EventJackConfingData
    {

        /// <summary>
        /// ジャックボスシート
        /// </summary>
        public Dictionary<string, EventJackConfigBossSheetData> boss_sheet;
		
        /// <summary>
        /// ジャックフレンド戦プレイに消費するフレンドポイント
        /// </summary>
        public Dictionary<string, EventJackConfigConsumeFriendPoint> consume_friend_point;
		
        /// <summary>
        /// 稼いだフレンドポイント日のイベントポイント
        /// </summary>
        public ushort fp_event_point_rate;
		
        /// <summary>
        /// ライフ回復にかかる分母
        /// </summary>
        public int  recover_divisor;

    }

}
