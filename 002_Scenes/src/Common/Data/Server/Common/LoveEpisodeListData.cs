using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Clear state of a love episode.
    /// </summary>
    public class LoveEpisodeListData
    {

        /// <summary>
        /// キャラID
        /// </summary>
        public ushort chara_id;
		
        /// <summary>
        /// カードグループID
        /// </summary>
        public ushort cardgroup_id;
		
        /// <summary>
        /// エピソードID
        /// </summary>
        public byte story_love_episode_id;
		
        /// <summary>
        /// クリアフラグ (取得済みフラグ)
        /// </summary>
        public byte clear_flag;

    }

}
