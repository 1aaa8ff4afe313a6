using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Clear state of a main story episode.
    /// </summary>
    public class MainEpisodeListData
    {

        /// <summary>
        /// チャプターID
        /// </summary>
        public ushort story_chapter_id;
		
        /// <summary>
        /// エピソードID
        /// </summary>
        public byte story_episode_id;
		
        /// <summary>
        /// クリアフラグ (取得済みフラグ)
        /// </summary>
        public byte clear_flag;

    }

}
