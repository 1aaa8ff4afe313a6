/*
 * Holds a byte difficulty level and a dictionary from string keys to int boss IDs for one boss
 * sheet.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class EventJackConfigBossSheetData
    {

        /// <summary>
        /// ジャック対戦ボスの難易度
        /// </summary>
        public byte level;
		
        /// <summary>
        /// ジャック対戦ボスリスト(こちらはIDが入ってる)
        /// </summary>
        public Dictionary<string, int> event_jack_boss_ids;

    }

}
