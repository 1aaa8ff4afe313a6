using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Album entry with byte flags that are read as 0 or 1.
    /// </summary>
    public class CardAlbumListData
    {

        /// <summary>
        /// カード
        /// </summary>
        public ushort card_id;
		
        /// <summary>
        /// カードレベルMAXフラグ
        /// </summary>
        public byte card_level_max_flag;
		
        /// <summary>
        /// 親愛度MAXフラグ
        /// </summary>
        public byte intimacy_max_flag;
		
        /// <summary>
        /// 覚醒フラグ
        /// </summary>
        public byte awake_flag;
		
        /// <summary>
        /// 限界突破フラグ
        /// </summary>
        public byte max_awake_flag;

    }

}
