using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// A golden ticket exchange window, ordered by sort_no.
    /// </summary>
    public class ShopSelectiveGiftInfo
    {

        /// <summary>
        /// ゴールデンチケット引換ID
        /// </summary>
        public ushort go_ticket_exchange_id;
		
        /// <summary>
        /// 引換名称
        /// </summary>
        public string go_ticket_exchange_name;
		
        /// <summary>
        /// ソートNo
        /// </summary>
        public uint sort_no;
		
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
