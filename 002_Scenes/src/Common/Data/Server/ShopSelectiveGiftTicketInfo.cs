/*
 * Pairs a ushort exchange ID with a byte ticket count, so the number of held tickets ranges from 0
 * to 255.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class ShopSelectiveGiftTicketInfo
    {

        /// <summary>
        /// ゴールデンチケット引換ID
        /// </summary>
        public ushort go_ticket_exchange_id;
		
        /// <summary>
        /// 持っているゴールデンチケット枚数。
        /// </summary>
        public byte count_ticket;

    }

}
