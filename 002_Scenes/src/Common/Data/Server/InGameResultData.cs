/*
 * Gathers in-game result data: reward info blocks for clear, difficulty, maniac, bingo, jack and
 * tour outcomes, updated daily quest, story and event point records, and saved item info. Nested
 * string-keyed maps stand for multi-level keys, up to three levels for event point rewards.
 * InGameRankReward, DailyQuestReward and EventTourClearReward each pair a GetItemInfoListData with
 * an id or a category and rank.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class InGameResultData
    {
        public GetItemInfoListData clear_reward_event_info;
		public Dictionary<string, Dictionary<string, InGameRankReward>> rank_reward_event_list;
		public GetItemInfoListData easy_hard_reward_event_info;
		public GetItemInfoListData expert_reward_event_info;
		public Dictionary<string, LoginQuestData> u_daily_quest;
		public Dictionary<string, DailyQuestReward> daily_quest_reward_event_info;
		public Dictionary<string, Dictionary<string, MainEpisodeListData>> u_story_episode_dummy;
		public Dictionary<string, Dictionary<string, UserEventPointData>> u_event_point;
		public Dictionary<string, EventReward> event_point_reward_event_info;
		/// <summary>
		/// Three nested string-keyed levels, so reading one entry needs a key at each level, and
		/// the indexer throws KeyNotFoundException when any of them is missing.
		/// </summary>
		public Dictionary<string, Dictionary<string, Dictionary<string, UserEventPointRewardData>>> u_event_point_reward;
		public Dictionary<string, Dictionary<string, UserEventStoryData>> u_story_event_episode;
		/// <summary>
		/// A nullable byte, unlike the plain flag bytes here, so check HasValue before reading it.
		/// </summary>
		public Nullable<byte> event_jack_defeat_flag;
		public Int64 event_jack_enter_no;
		public GetItemInfoListData event_jack_defeat_reward_event_info;
		public GetItemInfoListData event_jack_join_reward_event_info;
		public ItemSaveInfoData item_save_info;
		public GetItemInfoListData event_tour_all_s_clear_reward_event_info;
		public CardUnitLockData u_card_unit_lock;
		public Dictionary<string, EventReward> tour_clear_event_point_reward_event_info;
		public Dictionary<string, Dictionary<string, UserEventStoryData>> u_story_event_episode_tour_clear;
		public Dictionary<string, EventJackSeal> u_event_jack_seal;
		public byte maniac_clear_flag;
		public GetItemInfoListData maniac_reward_event_info;
		public GetItemInfoListData maniac_all_clear_reward_event_info;
		/// <summary>
		/// A single string rather than a list of ids.
		/// </summary>
		public string clear_square_ids;
		public GetItemInfoListData bingo_boost_reward_event_info;
		public GetItemInfoListData bingo_task_reward_event_info;
		public GetItemInfoListData bingo_bingo_reward_event_info;
		public byte event_bingo_open_flag;
		public GetItemInfoListData bingo_all_bingo_reward_event_info;
		public Dictionary<string, EventTourClearReward> event_tour_clear_count_reward_event_info;
		public UInt32 get_event_point;
		public UInt32 boost_event_point;
		public Dictionary<string, EventTourClearCountInfo> u_event_tour_clear_count;
		public byte consume_type;
    }


    /// <summary>
    /// Pairs a category byte and a rank byte, 0 to 255 each, with the reward info for that rank.
    /// </summary>
    public class InGameRankReward
    {
        public byte category;
        public byte rank;
        public GetItemInfoListData info;
    }


    public class DailyQuestReward
    {
        public UInt16 daily_quest_id;
        public GetItemInfoListData info;
    }


    public class EventReward
    {
        public UInt16 event_point_reward_id;
        private GetItemInfoListData info;
    }


    /// <summary>
    /// Pairs an event_point_reward_id with its reward info;
    /// event_tour_clear_count_reward_event_info holds these.
    /// </summary>
    public class EventTourClearReward
    {
        public UInt16 event_point_reward_id;
        public GetItemInfoListData info;
    }
}
