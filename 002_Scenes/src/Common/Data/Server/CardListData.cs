/*
 * Master row for a single card with public fields only; many fields are nullable, so readers must
 * test HasValue before reading their values.
 */
using System;

namespace Common.Data.Server
{
    public class CardListData
	{
		public UInt16 card_id;
		public UInt16 chara_id;
		public byte card_variation_id;
		public UInt32 card_name_id;
		public byte card_type;
		public byte rarity;
		public Nullable<UInt16> skill_id;
		public Nullable<UInt16> skill_leader_id;
		public UInt16 card_level_max;
		public UInt16 intimacy_max;
		public byte awake_flag;
		public Nullable<UInt16> awake_card_id;
		/// <summary>
		/// Same name and byte type as CardLevelListData.card_growth_group_id.
		/// </summary>
		public byte card_growth_group_id;
		public Nullable<UInt16> skill_up_rate;
		public Nullable<UInt32> sale_coin;
		public Nullable<UInt32> get_card_exp;
		public UInt32 wild_base;
		public UInt32 pop_base;
		public UInt32 cool_base;
		public byte story_love_count;
		public Nullable<DateTime> nominate_scout_start_date;
		public Nullable<UInt16> crown_consume;
		public DateTime op_date;

	}
}
