/*
 * Pairs an item-event list with the item save state, the same two fields that CardAlbumRewardData
 * carries.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class EventBingoExchange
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
