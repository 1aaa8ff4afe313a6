using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Bingo event settings. exchange_ed_date is separate from ed_date, so exchanges can close at a
    /// different time than play does.
    /// </summary>
    public class EventBingoInfoData : EventDateInfo
    {

        /// <summary>
        /// 交換期限日時
        /// </summary>
        public DateTime exchange_ed_date;
		
        /// <summary>
        /// WebURL
        /// </summary>
        public string web_url;
		
        /// <summary>
        /// ステップアップのリセット消費クマロン枚数
        /// </summary>
        public uint reset_consume_coin;
		
        /// <summary>
        /// 表示するカードのカードID
        /// </summary>
        public ushort view_card_id;

    }

}
