/*
 * Has the same shape as CardAwakeData: the item save state plus a string-keyed UnitIdData
 * dictionary, stored as bare public fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class CardSaleData
    {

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
