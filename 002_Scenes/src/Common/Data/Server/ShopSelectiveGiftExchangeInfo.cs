using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// need_ticket is a byte, so one exchange can require at most 255 tickets.
    /// </summary>
    public class ShopSelectiveGiftExchangeInfo
    {

        /// <summary>
        /// ゴールデンチケット引換ID
        /// </summary>
        public ushort go_ticket_exchange_id;
		
        /// <summary>
        /// カードID
        /// </summary>
        public ushort card_id;
		
        /// <summary>
        /// 必要枚数
        /// </summary>
        public byte need_ticket;

    }

}
