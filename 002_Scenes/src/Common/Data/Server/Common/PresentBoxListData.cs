using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// A present entry. id and card_level may be null.
    /// </summary>
    public class PresentBoxListData
    {

        /// <summary>
        /// BOX番号
        /// </summary>
        public long box_no;
		
        /// <summary>
        /// 到着日時
        /// </summary>
        public DateTime in_date;
		
        /// <summary>
        /// 個数
        /// </summary>
        public uint num;
		
        /// <summary>
        /// 習得タイプ
        /// </summary>
        public byte type;
		
        /// <summary>
        /// アイテムID
        /// </summary>
        public System.Nullable<ushort> id;
		
        /// <summary>
        /// カードレベル
        /// </summary>
        public System.Nullable<ushort> card_level;
		
        /// <summary>
        /// メッセージタイトル
        /// </summary>
        public string message_title;
		
        /// <summary>
        /// メッセージ詳細
        /// </summary>
        public string message_detail;

    }

}
