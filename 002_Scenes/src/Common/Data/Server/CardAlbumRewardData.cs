/*
 * Pairs an item-event list (GetItemInfoListData) with the item save state (ItemSaveInfoData) as
 * plain public fields, with no logic of its own.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class CardAlbumRewardData
    {

        /// <summary>
        /// アイテムイベント情報
        /// </summary>
        public Common.GetItemInfoListData item_event_info;
		
        /// <summary>
        /// アイテム保存情報
        /// </summary>
        public Common.ItemSaveInfoData item_save_info;

    }

}
