using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// group_ids is one string that holds several IDs, and it must be split before use.
    /// </summary>
    public  class EventBingoVenusData
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// 場所ID
        /// </summary>
        public byte place_id;
		
        /// <summary>
        /// 楽曲グループID
        /// </summary>
        public string group_ids;

    }

}
