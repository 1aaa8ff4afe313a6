using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// One episode of a story event. When story_event_open_value is null no value is given for the
    /// open condition, and story_event_open_type decides how that case is read.
    /// </summary>
    public class EventStoryEpisodeListData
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
        /// エピソード名称ID
        /// </summary>
        public uint story_event_episode_name_id;
		
        /// <summary>
        /// 開放条件タイプ
        /// </summary>
        public byte story_event_open_type;
		
        /// <summary>
        /// 開放条件値
        /// </summary>
        public System.Nullable<uint> story_event_open_value;

    }

}
