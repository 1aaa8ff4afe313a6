using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// One gained item. id and card_level are null for items that are not cards.
    /// </summary>
    public class ItemList
    {

        /// <summary>
        /// 枝番
        /// </summary>
        public byte seq;
		
        /// <summary>
        /// 個数
        /// </summary>
        public uint num;
		
        /// <summary>
        /// 報酬タイプ
        /// </summary>
        public byte type;
		
        /// <summary>
        /// カードレベル
        /// </summary>
        public System.Nullable<ushort> card_level;
		
        /// <summary>
        /// カードID
        /// </summary>
        public System.Nullable<ushort> id;

    }

}
