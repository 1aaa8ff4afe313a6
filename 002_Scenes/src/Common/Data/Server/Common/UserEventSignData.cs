using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Progress on a sign sheet.
    /// </summary>
    public class UserEventSignData
    {

        /// <summary>
        /// イベントSIGN-RETRO-ID
        /// </summary>
        public ushort event_sign_id;
		
        /// <summary>
        /// SIGN-RETROシートID
        /// </summary>
        public byte event_sign_sheet_id;
		
        /// <summary>
        /// マス目
        /// </summary>
        public byte grid;
		
        /// <summary>
        /// VIP前進回数
        /// </summary>
        public byte vip_forward_count;
		
        /// <summary>
        /// 最終更新日時
        /// </summary>
        public DateTime up_date;
		
        /// <summary>
        /// 前進回数
        /// </summary>
        public ushort forward_count;

    }

}
