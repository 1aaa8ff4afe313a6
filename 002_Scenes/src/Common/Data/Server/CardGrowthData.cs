using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Growth response. exp_rate is a ushort rate, and its scale is not defined here.
    /// </summary>
    public class CardGrowthData
    {

        /// <summary>
        /// 成長タイプ
        /// </summary>
        public byte card_growth_type;
		
        /// <summary>
        /// 経験値倍率
        /// </summary>
        public ushort exp_rate;
		
        /// <summary>
        /// アイテム保存情報
        /// </summary>
        public Common.ItemSaveInfoData item_save_info;
		
        /// <summary>
        /// ユニットカードデータ
        /// </summary>
        public Dictionary<string, UnitIdData> u_card_unit;

    }

}
