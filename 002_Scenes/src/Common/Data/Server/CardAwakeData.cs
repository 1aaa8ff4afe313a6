/*
 * Holds the item save state and a dictionary of UnitIdData keyed by string, as public fields with
 * no behaviour of its own.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class CardAwakeData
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
