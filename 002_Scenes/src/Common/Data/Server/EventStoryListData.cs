using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// A story event entry for a list, with its sale flag and an image URL that may be null or
    /// empty.
    /// </summary>
    public class EventStoryListData
    {

        /// <summary>
        /// ストーリーイベントID
        /// </summary>
        public ushort story_event_id;
		
        /// <summary>
        /// 販売フラグ
        /// </summary>
        public byte sale_flag;
		
        /// <summary>
        /// 画像URL
        /// </summary>
        public string img_url;

    }

}
