using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// One bingo exchange entry, with the cost in each of the three kumacaron colors. Entries are
    /// ordered by sort_no.
    /// </summary>
    public class EventBingoExchangeInfo
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// 交換ID
        /// </summary>
        public byte exchange_id;
		
        /// <summary>
        /// ソートNo
        /// </summary>
        public uint sort_no;
		
        /// <summary>
        /// アイコンID
        /// </summary>
        public byte icon_id;
		
        /// <summary>
        /// アイコンバージョンID
        /// </summary>
        public byte icon_v_id;
		
        /// <summary>
        /// ビンゴ名称
        /// </summary>
        public uint bingo_string_id;
		
        /// <summary>
        /// 赤色消費するクマロン個数
        /// </summary>
        public uint consume_kumacaron_red;
		
        /// <summary>
        /// 黄色消費するクマロン個数
        /// </summary>
        public uint consume_kumacaron_yellow;
		
        /// <summary>
        /// 青色消費するクマロン個数
        /// </summary>
        public uint consume_kumacaron_blue;
		
        /// <summary>
        /// WebURL
        /// </summary>
        public string web_url;

    }

}
