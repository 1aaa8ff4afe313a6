using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// An owned card. card_no is the unique instance number and card_id is the card type.
    /// </summary>
    public class HaveCardListData
    {

        /// <summary>
        /// カードNo
        /// </summary>
        public long card_no;
		
        /// <summary>
        /// カードID
        /// </summary>
        public ushort card_id;
		
        /// <summary>
        /// 経験値
        /// </summary>
        public uint card_exp;
		
        /// <summary>
        /// カードレベル
        /// </summary>
        public ushort card_level;
		
        /// <summary>
        /// スキルレベル
        /// </summary>
        public byte skill_level;
		
        /// <summary>
        /// 親愛度
        /// </summary>
        public ushort intimacy;
		
        /// <summary>
        /// お気に入りフラグ
        /// </summary>
        public byte favorite_flag;
		
        /// <summary>
        /// 限界突破フラグ
        /// </summary>
        public byte max_awake_flag;

    }

}
