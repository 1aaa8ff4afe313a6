/*
 * Declares the basic payload: BasicInfoData pairs a BasicMaster of master tables with UserData.
 * Nearly all collections are string-keyed dictionaries, many nested two or three levels deep, so a
 * lookup walks each key level in turn. Several leaf records repeat their parent's id fields, such
 * as scout_id, event_sign_id and loginbonus_special_id, so entries in different maps can be
 * matched by value. The file holds only field declarations, no logic.
 */
using Common.Data.Server.Common;
using System;
namespace Common.Data.Server
{
	public class BasicInfoData
	{
		public BasicMaster master;
		public UserData user;
	}
	
	public class BasicMaster
	{
		public ushort basic_revision;
		public System.Collections.Generic.Dictionary<string, BadgeListData>					m_badge;
		public System.Collections.Generic.Dictionary<string, BannerListData>					m_banner;
		public System.Collections.Generic.Dictionary<string, Common.ProductListData>					m_product;
		/// <summary>
		/// Goes two key levels down to ScoutDistributionIdData. Each leaf repeats scout_id, so it
		/// can be joined to the m_scout entry that has the same id.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, ScoutDistributionIdData>>	m_scout_distribution;
		public System.Collections.Generic.Dictionary<string, ScoutIdData>						m_scout;
		/// <summary>
		/// Step-up leaves carry scout_id plus both a string scout_distribution_ids and a single
		/// byte scout_distribution_id.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, ScoutStepUpData>> m_scout_stepup;
		/// <summary>
		/// Special, guerrilla and event songs reuse the same list and per-difficulty record types,
		/// with the difficulties one key level deeper.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, SpecialSongListData>				m_song_special;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, SpecialSongDifficultyData>>m_song_difficulty_special;
		public System.Collections.Generic.Dictionary<string, SpecialSongListData>				m_song_guerrilla;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, SpecialSongDifficultyData>>	m_song_difficulty_guerrilla;
		public System.Collections.Generic.Dictionary<string, DailyQuestIdData>				m_daily_quest;
		/// <summary>
		/// A single object, not a map, unlike the special login bonus tables next to it.
		/// </summary>
		public LoginBonusMonthInfoData															m_loginbonus;
		public System.Collections.Generic.Dictionary<string, SpecialLoginBonusData>				m_loginbonus_special;
		public System.Collections.Generic.Dictionary<string, LoginDaysData>						m_loginbonus_item;
		/// <summary>
		/// Goes two key levels down. Each SpecialLoginDaysData leaf repeats loginbonus_special_id,
		/// which matches SpecialLoginBonusData in m_loginbonus_special.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, SpecialLoginDaysData>>	m_loginbonus_special_item;
		/// <summary>
		/// A single EventSignInfoData. Its sheets and reward grids sit at two and three key levels.
		/// Each leaf repeats event_sign_id, and the grids also repeat event_sign_sheet_id, so
		/// entries can be matched back.
		/// </summary>
		public EventSignInfoData																m_event_sign;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventSignSheetData>>					m_event_sign_sheet;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventSignRewardGrid>>>	m_event_sign_reward_grid;
		public System.Collections.Generic.Dictionary<string, SpecialSongListData>				m_song_event;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, SpecialSongDifficultyData>>	m_song_difficulty_event;
		public System.Collections.Generic.Dictionary<string, EventGroupFestivalInfoData>		m_event_group_fes;
		/// <summary>
		/// Goes three key levels down to EventSpecialAttackCardData.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventSpecialAttackCardData>>>	m_event_boost_card;
		public System.Collections.Generic.Dictionary<string, EventJackInfoData>					m_event_jack;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventJackBossInfoData>>>	m_event_jack_boss;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventPointRewardData>>>	m_event_point_reward;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventRankingRewardData>>>	m_event_ranking_reward;
		public System.Collections.Generic.Dictionary<string, EventStoryListData>				m_story_event;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventStoryEpisodeListData>>	m_story_event_episode;
		public System.Collections.Generic.Dictionary<string, EventTourInfoData>					m_event_tour;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventTourSong>>>	m_event_tour_song;
		public System.Collections.Generic.Dictionary<string, EventTourPlace>					m_event_tour_place;
		/// <summary>
		/// A plain ushort among the maps; it stays 0 if never set.
		/// </summary>
		public ushort disc_bonus_value;
		public EventCollaboJackInfo																m_event_collaboration;
		public EventCollaboOpenDate																m_event_collaboquiz_date;
		public System.Collections.Generic.Dictionary<string, EventElectionData>					m_election;
		public System.Collections.Generic.Dictionary<string, EventBingoInfoData>					m_event_bingo;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventBingoVenusData>>				m_event_bingo_place;
		/// <summary>
		/// Bingo tasks sit three key levels deep and exchanges two; the difficulty and step-up disc
		/// maps are one level deep.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventBingoTaskData>>>	m_event_bingo_task;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventBingoExchangeInfo>>			m_event_bingo_exchange;
		public System.Collections.Generic.Dictionary<string, EventBingoDifficultyInfo>			bingo_song_difficulty;
		public System.Collections.Generic.Dictionary<string, EventBingoStepUpNecessaryDisc>		bingo_step_up_disc;
		public BingoBonusKumacaron																bingo_bonus_kumacaron;
		public System.Collections.Generic.Dictionary<string, GrowthCampaign>						card_growth_campaign;
		public ushort exp_bonus_rank;
		/// <summary>
		/// Goes two key levels down to clear count reward records.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, EventTourClearCountRewardData>>	m_event_tour_clear_count_reward;
		public EventJackConfingData																event_jack_config;
		/// <summary>
		/// Exchange entries sit one key level deep and their details two.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, ShopSelectiveGiftInfo>				m_go_ticket_exchange;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, ShopSelectiveGiftExchangeInfo>>		m_go_ticket_exchange_detail;
		public System.Collections.Generic.Dictionary<string, EventSignUseItemList>				m_event_sign_useitem_list;
	}
	
	/// <summary>
	/// op_date and ed_date are DateTime values, which hold DateTime.MinValue if never set.
	/// </summary>
	public class BannerListData
	{
		public ushort banner_id;
		public byte type;
		public byte transition_type;
		public string url;
		public System.DateTime op_date;
		public System.DateTime ed_date;
		public string img_url;
	}
	
	public class LoginBonusMonthInfoData
	{
		public byte month;
	}

	public class SpecialLoginBonusData
	{
		public ushort loginbonus_special_id;
		public string image_file_name;
	}

	public class LoginDaysData
	{
		public byte login_count;
		public byte reward_icon_id;
		public byte reward_icon_v_id;
	}
	
	/// <summary>
	/// vip_forward_max_count is a byte, so it holds at most 255.
	/// </summary>
	public class EventSignInfoData
	{
		public ushort event_sign_id;
		public string forward_period;
		public uint reset_time;
		public byte vip_forward_max_count;
		public System.DateTime op_date;
		public System.DateTime ed_date;
		public string web_url;
	}
	
	/// <summary>
	/// Shares event_sign_id with EventSignInfoData; sheet_grid_count is a ushort.
	/// </summary>
	public class EventSignSheetData
	{
		public ushort event_sign_id;
		public byte event_sign_sheet_id;
		public ushort sheet_grid_count;
	}
	
	/// <summary>
	/// grid is a byte from 0 to 255. reward_card_id is nullable, and self_reward_flg is a bool
	/// rather than a byte flag.
	/// </summary>
	public class EventSignRewardGrid
	{
		public ushort event_sign_id;
		public byte event_sign_sheet_id;
		public byte grid;
		public uint reward_num;
		public byte reward_type;
		public System.Nullable<ushort> reward_card_id;
		public byte reward_icon_id;
		public byte reward_icon_v_id;
		public bool self_reward_flg;
		public ushort reward_group_id;
	}
	
	/// <summary>
	/// The items of one sign reward group, keyed from "0".
	/// </summary>
	public class EventSignUseItemList
	{
		public System.Collections.Generic.Dictionary<string, ItemList> useitem_list;
	}
	
	/// <summary>
	/// Has the same fields as LoginDaysData plus loginbonus_special_id, which ties it to
	/// SpecialLoginBonusData.
	/// </summary>
	public class SpecialLoginDaysData 
	{
		public ushort loginbonus_special_id;
		public byte login_count;
		public byte reward_icon_id;
		public byte reward_icon_v_id;
	}
	
	/// <summary>
	/// consume is a non-nullable ushort while the other four costs are nullable; ScoutData carries
	/// the same set.
	/// </summary>
	public class ScoutDistributionIdData
	{
		public ushort scout_id;
		public byte scout_distribution_id;
		public string url;
		public uint scout_explanation_id;
		public ushort consume;
		public System.Nullable<ushort> ticket_consume;
		public System.Nullable<ushort> continue_consume;
		public System.Nullable<ushort> first_consume;
		public System.Nullable<ushort> disc_purchase_consume;
		public System.DateTime op_date;
		public System.DateTime ed_date;
		public string img_url;
		public string img_url_small;
		public string web_url;
	}
	
	/// <summary>
	/// Distribution and step-up records share its scout_id.
	/// </summary>
	public class ScoutIdData
	{	
		public ushort scout_id;
		public byte scout_type;
		public uint sort_no;
		public byte group_id;
	}
	
	public class ScoutStepUpData
	{
		public ushort scout_id;
		public byte scout_stepup_id;
		public string scout_distribution_ids;
		public byte scout_distribution_id;
		public byte consume_type;
		public byte consume_type_once;
		public string scout_explanation;
		public System.DateTime op_date;
		public System.DateTime ed_date;
	}

	/// <summary>
	/// Player state, with nearly every map string-keyed. u_status and u_box use the same types as
	/// AndroidVerifyData. u_card values are HaveCardListData, the type CardStatus looks up by card
	/// number string.
	/// </summary>
	public class UserData
	{
		public uint	player_id; 
		public uint public_id; 
		public string player_name; 
		public string producer_name; 
		public string birthday; 
		public string self_introduction; 
		public byte	tutorial_id; 
		public System.DateTime	in_date; 
		/// <summary>
		/// Nullable, so the ranking can be absent.
		/// </summary>
		public Nullable<uint> ranking; 
		public byte transfer_code_flag;
		public StatusInfoData	u_status;
		/// <summary>
		/// Goes two key levels down to BasicScoutIdData, which holds scout_id and
		/// scout_distribution_id, the same pair a ScoutDistributionIdData carries.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, BasicScoutIdData>>	u_scout_first;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, BasicScoutStepUpData>> u_scout_stepup;
		public System.Collections.Generic.Dictionary<string, CharaListData>					u_chara;
		public System.Collections.Generic.Dictionary<string, HaveCardListData>					u_card;
		public System.Collections.Generic.Dictionary<string, CardAlbumListData>					u_card_album;
		public System.Collections.Generic.Dictionary<string, UserCardAlbumRewardData>			u_card_album_reward;
		public System.Collections.Generic.Dictionary<string, UnitIdData>						u_card_unit;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, SongListData>>					u_song;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, MainEpisodeListData>> 				u_story_episode;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, LoveEpisodeListData>>> u_story_love_episode;
		public System.Collections.Generic.Dictionary<string, LoginQuestData>					u_daily_quest;
		/// <summary>
		/// A single login count, while special bonuses keep one SpecialLoginBonusIdData per key.
		/// </summary>
		public LoginBonusInfoData																u_loginbonus;
		public System.Collections.Generic.Dictionary<string, SpecialLoginBonusIdData>			u_loginbonus_special;
		/// <summary>
		/// login_count here is a ushort, unlike the byte counts in the other login bonus records.
		/// </summary>
		public LoginJustData																	u_loginbonus_just;
		public PresentBoxInfoData																u_box;
		public System.Collections.Generic.Dictionary<string, UserEventSignData>					u_event_sign;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, UserEventPointData>>			u_event_point;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, UserEventPointRewardData>>> u_event_point_reward;
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, UserEventStoryData>>			u_story_event_episode;
		public CardUnitLockData																	u_card_unit_lock;
		public EventBoostTimeData																u_event_boost_time;
		public System.Collections.Generic.Dictionary<string, EventJackSeal>			u_event_jack_seal;
		public System.Collections.Generic.Dictionary<string, EventElectionTicket>				u_election_ticket;
		public System.Collections.Generic.Dictionary<string, EventTourClearCountInfo>			u_event_tour_clear_count;
		public System.Collections.Generic.Dictionary<string, ShopSelectiveGiftTicketInfo>			u_go_ticket;
	}
	
	public class LoginBonusInfoData
	{
		public byte login_count;
	}
	
	/// <summary>
	/// Pairs a special bonus id with a byte login count for that bonus.
	/// </summary>
	public class SpecialLoginBonusIdData
	{
		public ushort loginbonus_special_id;
		public byte login_count;
	}
	
	public class LoginQuestData
	{
		public ushort daily_quest_id;
	}
	
	public class LoginJustData
	{
		public ushort login_count;
	}
	
	
	/// <summary>
	/// Holds the same two ids as ScoutDistributionIdData and is stored under u_scout_first.
	/// </summary>
	public class BasicScoutIdData
	{
		public ushort scout_id;
		public byte scout_distribution_id;
	}
	
	
}
