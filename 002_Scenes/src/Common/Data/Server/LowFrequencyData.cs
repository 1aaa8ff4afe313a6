/*
 * Bundles the master tables under one low_revision number. Each table is a string-keyed map of row
 * objects, and tables grouped by parent ids nest two or three levels deep.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class LowFrequencyData
    {
        public int low_revision;
        public Dictionary<string, ResourceListData> m_resource_scene;
        public Dictionary<string, PlayerRankListData> m_player_rank;
        /// <summary>
        /// Resolves to ProductListData in the Common.Data.Server.Common namespace, the same type
        /// ShopInfoMasterData.m_product uses.
        /// </summary>
        public Dictionary<string, Common.ProductListData> m_product;
        public Dictionary<string, LoginJustItemListData> m_loginbonus_just;
        public Dictionary<string, GroupListData> m_group;
        public Dictionary<string, CharaInfoListData> m_chara;
        public Dictionary<string, Dictionary<string, CharaGroupListData>> m_chara_group;
        public Dictionary<string, CardListData> m_card;
        public Dictionary<string, CardAlbumRewardListData> m_card_album_reward;
        public Dictionary<string, SkillListData> m_skill;
        public Dictionary<string, LeaderSkillListData> m_skill_leader;
        public Dictionary<string, SpecialSongListData> m_song_normal;
        public Dictionary<string, Dictionary<string, SpecialSongDifficultyData>> m_song_difficulty_normal;
        public Dictionary<string, MainStoryChapterListData> m_story_chapter;
        public Dictionary<string, Dictionary<string, MainStoryEpisodeListData>> m_story_episode;
        public Dictionary<string, Dictionary<string, LoveStoryChapterListData>> m_story_love_cardgroup;
        /// <summary>
        /// Three levels of string keys, one more than m_story_love_cardgroup, so each lookup needs
        /// three keys.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<string, LoveStoryEpisodeListData>>> m_story_love_episode;
        public Dictionary<string, object> m_tutorial_card_id;
        /// <summary>
        /// Events keyed by event_name.
        /// </summary>
        public Dictionary<string, EventData> _event_info = new Dictionary<string, EventData>();
    }
}
