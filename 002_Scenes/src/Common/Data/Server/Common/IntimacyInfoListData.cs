/*
 * Pairs one HaveCardListData with one LoveEpisodeListData, both reached through the Common prefix,
 * with no logic.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class IntimacyInfoListData
    {

        /// <summary>
        /// カード
        /// </summary>
        public Common.HaveCardListData u_card;
		
        /// <summary>
        /// 親愛ストーリー
        /// </summary>
        public Common.LoveEpisodeListData u_story_love_episode;

    }

}
