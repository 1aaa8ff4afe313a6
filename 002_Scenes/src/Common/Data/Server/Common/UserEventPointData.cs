using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Event point totals, with the tour clear points kept separately.
    /// </summary>
    public class UserEventPointData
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
        /// イベントポイント
        /// </summary>
        public uint event_point;
		
        /// <summary>
        /// ツアー完走報酬獲得ポイント
        /// </summary>
        public uint tour_clear_event_point;

    }

}
