using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Clear state of a story event episode.
    /// </summary>
    public class UserEventStoryData
    {

        /// <summary>
        /// ストーリーイベントID
        /// </summary>
        public ushort story_event_id;
		
        /// <summary>
        /// ストーリーエピソードID
        /// </summary>
        public byte story_event_episode_id;
		
        /// <summary>
        /// クリアフラグ (取得済みフラグ)
        /// </summary>
        public byte clear_flag;

    }

}
