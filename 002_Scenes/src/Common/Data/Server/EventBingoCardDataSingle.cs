/*
 * Pairs a string-keyed dictionary of EventBingoData.EventBingoUserCardData entries with a
 * StatusInfoData snapshot, as a plain container.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// The explicit parameterless constructor leaves both fields null.
    /// </summary>
    public class EventBingoCardDataSingle
    {

        /// <summary>
        /// ユーザービンゴカード
        /// </summary>
        public Dictionary< string, EventBingoData.EventBingoUserCardData > u_event_bingo_card;
		
        /// <summary>
        /// ステータス情報
        /// </summary>
        public Common.StatusInfoData u_status;

        //空のコンストラクタ追加
        public EventBingoCardDataSingle()
        {

        }

    }

}
