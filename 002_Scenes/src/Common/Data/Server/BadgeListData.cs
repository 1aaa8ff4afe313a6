using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Badge entry with per-rarity card counts and a validity window from op_date to ed_date.
    /// </summary>
    public class BadgeListData
    {

        /// <summary>
        /// バッチID
        /// </summary>
        public ushort badge_id;
		
        /// <summary>
        /// SR枚数
        /// </summary>
        public ushort sr_num;
		
        /// <summary>
        /// UR枚数
        /// </summary>
        public ushort ur_num;
		
        /// <summary>
        /// LE枚数
        /// </summary>
        public ushort le_num;
		
        /// <summary>
        /// GR枚数
        /// </summary>
        public ushort gr_num;
		
        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;

    }

}
