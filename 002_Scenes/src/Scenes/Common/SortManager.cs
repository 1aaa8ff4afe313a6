/*
 * Sorts card, friend or support, present-box and album lists for scenes. It is one Unity component
 * that callers reach through the static instance. Each public Sort overload leads to
 * DataArrangement, which checks the list's exact runtime type and copies each item's sort keys
 * into a private SortCardListData record. It then hands the records to Com_Sort, Sup_Sort,
 * Fri_Sort or Alb_Sort and maps the sorted records back to the original objects by a key field.
 * Present-box lists skip the records and are ordered directly with LINQ. The sorters write the
 * direction they applied into nowSort, which nowSortState reports afterwards, so it only reflects
 * the most recent sort; AutoSelect reuses the records and Com_Sort to fill a unit's six slots in
 * DataManager.unitList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Common.Data.Server.Common;
using Common.Data.Client;
using Common.Data.Server;
namespace Scenes.Common
{
	/// <summary>
	/// Unity component holding only the last sort direction as state; callers reach it through the
	/// static instance property rather than a direct reference.
	/// </summary>
	public sealed class SortManager : MonoBehaviour{

        /// <summary>
        /// Set by the first Awake to run and returned by instance; it stays null until that Awake
        /// has run.
        /// </summary>
        static SortManager _instance;
		//ソートチェック
		private byte nowSort;

		//---------------------------------------------
		//ソート方向
		//---------------------------------------------
		private const byte kDescending = 0;
		private const byte kAscending = 1;
		/// <summary>
		/// kNone asks each sorter for its per-key default direction instead of a fixed one; the
		/// Sort overloads that take no method pass it.
		/// </summary>
		private const byte kNone = 2;

		//---------------------------------------------
		//カード一覧 ソート項目
		//---------------------------------------------
		private const byte kCom_CardID = 1;
		/// <summary>
		/// Ids 1 to 7 are shared by card, friend and support lists, and DataArrangement always
		/// routes them to Com_Sort. Id 1 sorts by rarity first, not by card id.
		/// </summary>
		private const byte kCom_Level = 2;
		private const byte kCom_Type = 3;
		private const byte kCom_ValueWild = 4;
		private const byte kCom_ValuePop = 5;
		private const byte kCom_ValueCool = 6;
		private const byte kCom_ValueHp = 7;
		private const byte kCom_Skill = 8;
		private const byte kCom_Intimacy = 9;
		private const byte kCom_Group = 10;
		private const byte kCom_uni_no = 11;
		private const byte kCom_used = 12;

		//---------------------------------------------
		//サポート一覧 ソート項目
		//---------------------------------------------
		private const byte kSup_Skill = 8;
		/// <summary>
		/// Support and friend ids reuse the values 8 and up, so one number means different keys per
		/// sorter: 8 is skill in Com_Sort and Sup_Sort but rank in Fri_Sort. The scene number
		/// passed to Sort chooses which sorter reads it.
		/// </summary>
		private const byte kSup_Rank = 9;
		private const byte kSup_FriendPoint = 10;

		//---------------------------------------------
		//フレンド一覧 ソート項目
		//---------------------------------------------
		private const byte kFri_Rank = 8;
		private const byte kFri_Lastlogin = 9;
		private const byte kFri_Duration = 10;
		private const byte kFri_ActiveCount = 11;
		private const byte kFri_PassiveCount = 12;
		
		//---------------------------------------------
		//アルバム用リストソートのenum
		//---------------------------------------------
		private enum _kAlbumSort
				{
					//アルバム表記順（デフォルト）
					All = 1,
					//レベル
					Level = 2,
					//絆
					Intimacy = 3,
					//ワイルドカウント
					Wild = 4,
					//ポップカウント
					Pop = 5,
					//クールカウント
					Cool = 6,
					//改変画像所持数
					Change = 7,
					//所持一覧表示順
					IsHad = 8,
					//同キャラ順
					Group = 9,
					//最大レアリティ
					Crown = 10,
				};
		//---------------------------------------------
		//カード一覧 ソート用アクセサ
		//---------------------------------------------
		private sealed class SortCardListData
		{
			/// <summary>
			/// Key used to map a sorted record back to its item: card_no for owned cards, uniqueKey
			/// or public_id for friends, or the list position in the index-returning overload. The
			/// album path leaves it at 0 and matches on com_cardid instead.
			/// </summary>
			public long		uni_no;
			public ushort	com_cardid;
			/// <summary>
			/// Rarity, used as the first tie-break after the main key in most Com_Sort orders.
			/// </summary>
			public ushort	com_reality;
			public ushort	com_level;
			public byte		com_type;
			public uint		com_wild;
			public uint		com_pop;
			public uint		com_cool;
			public uint		com_hp;
			/// <summary>
			/// Skill category id, or 9999 when the card has no skill, so skill-less cards come
			/// after every smaller category id in ascending order.
			/// </summary>
			public int		it_skill;
			public ushort	it_rank;
			public ushort	icu_intimacy;
			/// <summary>
			/// Group id, or 9999 when the character has none, which places such cards last in an
			/// ascending group sort.
			/// </summary>
			public ushort  	icu_groupid;
			/// <summary>
			/// Set to 1 when the card number appears in any of the six slots of any unit in
			/// DataManager.unitList, otherwise 0.
			/// </summary>
			public ushort	icu_used;
			public ushort	sup_friendpoint;
			public uint		fri_lastlogin;
			public uint		fri_duration;
			public ushort	fri_activecount;
			public ushort	fri_passivecount;
			public ushort	alb_;
			public ushort	alb_kamax;
			/// <summary>
			/// True when the album card has no awake_card_id.
			/// </summary>
			public bool		alb_change;
			/// <summary>
			/// Result of DataManager.isHadCard for the card id; the album sorts order on it
			/// directly.
			/// </summary>
			public bool		alb_havecard;
			/// <summary>
			/// crown_consume, or 0 when it is null or when the card id is 0.
			/// </summary>
			public ushort	scout_crown;
		};

		/// <summary>
		/// Totals returned by GetAlbumCount; each field counts album entries that meet one
		/// condition, not a maximum value.
		/// </summary>
		public sealed class SortAlbumCount
		{
			/// <summary>
			/// Entries whose card_level_max_flag is exactly 1.
			/// </summary>
			public int lvMax;
			/// <summary>
			/// Entries whose intimacy_max_flag is exactly 1.
			/// </summary>
			public int intimacyMax;
			//--------cardtype
			public int wild;
			public int cool;
			public int pop;
			//--------
			public int change;
		};
		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			PrideRia.Sys.Log("Awake : SortManager");
			// Only the first SortManager registers itself. A later one fails the assertion and
			// leaves _instance pointing at the first.
			PrideRia.Sys.Assert(_instance == null,"SoundManager.Awake(), _instance != null");
			if(_instance == null)
			{
				_instance = this;
			}
		}
		/// <summary>
		/// カード一覧 ソート処理(全シーン対象)
		/// </summary>
		/// <param name="dic_">Dic_.</param>
		/// <param name="id_">Id_.</param> 
		/// <param name="method_">Method.</param>
		/// <param name="Scene_">Current Scene Num.</param>

		public List<T> Sort<T>(Dictionary<string,T> dic_,byte id_,byte method_ ,int Scene_) where T : class
		{
            // Copies the values into a new list, so the dictionary itself is never reordered; the
            // input order is the dictionary's enumeration order.
            List<T> lis_ = dic_.Values.ToList<T>();
			return Sort(lis_,id_,method_,Scene_);
		}
		
		public List<T> Sort<T>(Dictionary<string, T> dic_, byte id_, byte method_) where T : class
		{
			// Scene 0 takes the default branch in DataArrangement, so friend lists use Sup_Sort
			// for ids 8 and up.
			return Sort(dic_, id_, method_, 0);
		}
		
		public List<T> Sort<T>(Dictionary<string,T> dic_,byte id_) where T : class
		{
            // No direction and no scene are given, so this uses kNone and scene 0.
            return Sort(dic_.Values.ToList<T>(), id_);
		}
		
		public List<T> Sort<T>(List<T> lis_, byte id_,byte method_,int Scene_) where T : class
		{
			// Returns a new list holding the same objects and leaves the input list's order as it
			// was. An element type that is not handled gives an empty list.
			return DataArrangement(lis_,id_,method_,Scene_);
		}
		
		public List<T> Sort<T>(List<T> lis_, byte id_, int Scene_) where T : class
		{
			// An int third argument binds to this overload rather than to the byte-method overload
			// below, because int is an exact match; passing a byte selects the index-returning
			// overload instead.
			return Sort(lis_, id_, kNone, Scene_);
		}
		
		public List<T> Sort<T>(List<T> lis_, byte id_) where T : class
		{
			return Sort(lis_, id_, kNone, 0);
		}
		
		/// <summary>
		/// Returns positions in lis_ in sorted order instead of the items. Only CardListData lists
		/// produce entries; any other type gives an empty list.
		/// </summary>
		public List<uint> Sort<T>(List<T> lis_, byte id_, byte method_) where T : class
		{
			return DataArrangement(lis_,id_,method_);
		}
		
        /// <summary>
		/// カード一覧 ソートデータ設定処理(全シーン対象)
		/// </summary>
		/// <returns>The arrangement.</returns>
		/// <param name="lis_">Lis.</param>
		/// <param name="id_">Identifier.</param>
		/// <param name="method_">Method.</param>
		private List<T> DataArrangement<T>(List<T> lis_,byte id_,byte method_,int Scene_) where T : class
		{
			// Temporary sort records, one per input item, which are dropped after the results are
			// mapped back.
			List<SortCardListData> slis_ = new List<SortCardListData>();
			// Result list. It stays empty when lis_ is none of the four handled list types,
			// because each block tests the exact runtime type and a class derived from List would
			// not match.
			List<T> res_ = new List<T>();

			// HaveCardListData用のソート設定
			if( lis_.GetType() == typeof(List<HaveCardListData>) )
			{
				// Snapshot of every unit, scanned once per card to set icu_used.
				List<UnitIdData> listunit_ = DataManager.unitList.Values.ToList<UnitIdData>();
				foreach (HaveCardListData dat_ in (List<HaveCardListData>)((object)lis_))
				{
					SortCardListData adat_ = new SortCardListData();
					CardStatus adat2_ = DataManager.cardInfo(dat_.card_no);
					CharaInfoListData cri_ = DataManager.cardNoToCharaInfo(dat_.card_no);

					adat_.com_cardid	= dat_.card_id;
					adat_.uni_no		= dat_.card_no;
					adat_.com_reality	= adat2_.rarity;
					adat_.com_level		= dat_.card_level;
					adat_.com_type		= adat2_.card_type;
					adat_.com_wild		= adat2_.wild();
					adat_.com_pop		= adat2_.pop();
					adat_.com_cool		= adat2_.cool();
					adat_.com_hp		= adat2_.hp();
					adat_.it_skill		= adat2_.skill_id != null ? SkillDataManager.getInstance().getCagetoryID(adat2_.skill_id.Value) : 9999;
					adat_.icu_intimacy	= dat_.intimacy;
					adat_.icu_groupid	= cri_.group_id != null ? (ushort)cri_.group_id : (ushort)9999;
					// Cleared first, then set to 1 when the card number equals any of the six
					// slots of any unit; for example, card_no 42 held in card_no_3 of one unit
					// gives 1.
					adat_.icu_used		= 0;

					foreach( UnitIdData dat2_ in listunit_ )
					{
						if( (adat_.uni_no == dat2_.card_no_1) || (adat_.uni_no == dat2_.card_no_2) || (adat_.uni_no == dat2_.card_no_3)||
							(adat_.uni_no == dat2_.card_no_4) || (adat_.uni_no == dat2_.card_no_5)||
							(adat_.uni_no == dat2_.card_no_6))
						{
							adat_.icu_used = 1;
						}
					}
					slis_.Add (adat_);
				}
                // Maps each sorted record back to the item with the same card_no. The scan
                // compares every record with every item, and the output follows record order.
                foreach (SortCardListData sdat_ in Com_Sort(slis_, id_, method_))
				{
					foreach (HaveCardListData dat_ in (List<HaveCardListData>)((object)lis_))
					{
						if(sdat_.uni_no == dat_.card_no)
						{
							res_.Add ((T)((object)dat_));
						}
                    }
                }
			}

			// FriendListInfoData用のソート設定
			if( lis_.GetType() == typeof(List<FriendListInfoData>) )
			{
				foreach (FriendListInfoData dat_ in (List<FriendListInfoData>)((object)lis_))
				{
					// If any friend has no support status, the whole unsorted input list is
					// returned at once and the records built so far are dropped.
					if(DataManager.supportStatus(dat_) == null)
						return lis_;

					FriendCardStatus adat2_ = DataManager.supportStatus(dat_);
					SortCardListData adat_ = new SortCardListData();
					// Scene 8050 keys friends by uniqueKey and every other scene by public_id. The
					// mapping loop below makes the same choice, so the two must change together.
					adat_.uni_no		    = Scene_ == 8050 ? dat_.uniqueKey : dat_.public_id;
					adat_.com_cardid	    = dat_.card.card_id;
					adat_.com_reality	    = adat2_.rarity;
					adat_.com_level		    = dat_.card.card_level;
					adat_.com_type		    = adat2_.card_type;
					adat_.com_wild		    = adat2_.wild();
					adat_.com_pop		    = adat2_.pop();
					adat_.com_cool		    = adat2_.cool();
					adat_.com_hp		    = adat2_.hp();
					adat_.it_skill		    = adat2_.skill_id != null ? SkillDataManager.getInstance().getCagetoryID(adat2_.skill_id.Value) : 9999;
					adat_.it_rank		    = dat_.player_rank;
					// A null friend point or a null duration becomes 0, so such friends sort as
					// the lowest.
					adat_.sup_friendpoint   = dat_.add_friend_point != null ? (ushort)dat_.add_friend_point : (ushort)0;
					adat_.fri_lastlogin     = dat_.last_login;					// 最終ログイン日時
					adat_.fri_duration	    = dat_.friend_duration != null ? (uint)dat_.friend_duration : 0;	// 日数
					adat_.fri_activecount   = dat_.support_active_count;		// サポートした回数（自分がサポートされた回数）
					adat_.fri_passivecount  = dat_.support_passive_count;		// サポートされた回数（自分がサポートした回数）

					slis_.Add (adat_);
				}
				
                // The scene decides which sorter reads ids 8 and above. These six scenes use
                // Fri_Sort, 5060 leaves the records in input order, and any other scene, including
                // 0, uses Sup_Sort. Ids 1 to 7 always go to Com_Sort.
                switch (Scene_)
				{
                    case 8010:
                    case 8011:
                    case 8020:
                    case 8030:
                    case 8040:
                    case 8050:
                        switch (id_)
						{
                            case kCom_CardID:
                            case kCom_Level:
                            case kCom_Type:
                            case kCom_ValueWild:
                            case kCom_ValuePop:
                            case kCom_ValueCool:
                            case kCom_ValueHp:
                                slis_ = Com_Sort(slis_, id_, method_);
                                break;
                            default:
                                slis_ = Fri_Sort(slis_, id_, method_);
                                break;
                        }
                    	break;
                    // No sort for this scene, so the mapping loop returns the friends in their
                    // input order.
                    case 5060:
                        break;
                    default:
                        switch (id_)
						{
                            case kCom_CardID:
                            case kCom_Level:
                            case kCom_Type:
                            case kCom_ValueWild:
                            case kCom_ValuePop:
                            case kCom_ValueCool:
                            case kCom_ValueHp:
                                slis_ = Com_Sort(slis_, id_, method_);
                                break;
                            default:
                                slis_ = Sup_Sort(slis_, id_, method_);
                                break;
                        }
                        break;
				}
				
				// Rebuilds the result in record order, using the same scene-dependent key that was
				// chosen when the records were filled.
				foreach( SortCardListData sdat_ in slis_ )
				{
					foreach (FriendListInfoData dat_ in (List<FriendListInfoData>)((object)lis_))
					{
						if(Scene_ == 8050 ?
						   sdat_.uni_no == dat_.uniqueKey : sdat_.uni_no == dat_.public_id)
						{
							res_.Add ((T) ((object) dat_));
						}
					}
				}
			}
			
			// PresentBoxListData用のソート設定
			if( lis_.GetType() == typeof(List<PresentBoxListData>) )
			{
				// Present boxes are ordered directly with LINQ and returned from inside the
				// switch. An id outside 0 to 2, or a method outside 0 to 2, falls through and
				// returns the empty res_.
				var sdata_ = (List<PresentBoxListData>)((object)lis_);
				
				switch (method_)
				{
					case kAscending:
						nowSort = 1;
						switch (id_) {
							case 0:
								// Id 0 orders every entry by in_date, converted through
								// TimeManager.epochTimeGet.
								return 
									(List<T>)(object)sdata_.OrderBy(s => TimeManager.epochTimeGet(s.in_date)).ToList();
							case 1:
								// Id 1 keeps only type 1 entries, ordered by the master rarity
								// looked up from each entry's id and then by id, so the result can
								// be shorter than the input.
								return 
									(List<T>)(object)sdata_.Where(s => s.type == 1)
										.OrderBy(s => DataManager.cardInfoM((ushort)s.id).rarity)
											.ThenBy(s => s.id)
												.ToList();

							case 2:
								// Id 2 keeps only entries whose type is not 1, ordered by type and
								// then by date.
								return 
									(List<T>)(object)sdata_.Where(s => s.type != 1)
										.OrderBy(s => s.type)
											.ThenBy(s => TimeManager.epochTimeGet(s.in_date))
												.ToList();
								
						}
						break;
					case kDescending:
						nowSort = 0;
						switch (id_) {
							case 0:
								return 
									(List<T>)(object)sdata_.OrderByDescending(s => TimeManager.epochTimeGet(s.in_date)).ToList();
							case 1:
								return 
									(List<T>)(object)sdata_.Where(s => s.type == 1)
										.OrderByDescending(s => DataManager.cardInfoM((ushort)s.id).rarity)
										.ThenByDescending(s => s.id)
										.ToList();
							case 2:
								return 
									(List<T>)(object)sdata_.Where(s => s.type != 1)
										.OrderByDescending(s => s.type)
										.ThenByDescending(s => TimeManager.epochTimeGet(s.in_date))
										.ToList();
								
						}
						break;
					// kNone gives the same orders as kAscending for each id and records 1.
					case kNone:
						switch (id_) {
							case 0:
								nowSort = 1;
								return 
									(List<T>)(object)sdata_.OrderBy(s => TimeManager.epochTimeGet(s.in_date)).ToList();
							case 1:
								nowSort = 1;
								return 
									(List<T>)(object)sdata_.Where(s => s.type == 1)
										.OrderBy(s => DataManager.cardInfoM((ushort)s.id).rarity)
										.ThenBy(s => s.id)
										.ToList();
							case 2:
								nowSort = 1;
								return
									(List<T>)(object)sdata_.Where(s => s.type != 1)
										.OrderBy(s => s.type)
										.ThenBy(s => TimeManager.epochTimeGet(s.in_date))
										.ToList();
						}
						break;
				}
				
			 	
			}
			
			// CardListData用のソート設定
			if( lis_.GetType() == typeof(List<CardListData>) )
			{
				// Album records. Entries with card_id 0 get fixed values (level 0, intimacy 1,
				// group 9999) instead of album lookups.
				foreach (CardListData dat_ in (List<CardListData>)((object)lis_))
				{
					SortCardListData adat_ = new SortCardListData();
					adat_.alb_havecard = (DataManager.isHadCard(dat_.card_id));
					adat_.com_cardid = dat_.card_id;
					if (dat_.card_id != 0) {
						// Card types 1, 2 and 3 set exactly one of wild, pop or cool to 1; any
						// other type leaves all three at 0. Alb_Sort orders on these flags, not on
						// stat values.
						switch (dat_.card_type) {
						case 1:
							adat_.com_wild = 1;
							adat_.com_pop = 0;
							adat_.com_cool = 0;
							break;
						case 2:
							adat_.com_wild = 0;
							adat_.com_pop = 1;
							adat_.com_cool = 0;
							break;
						case 3:
							adat_.com_wild = 0;
							adat_.com_pop = 0;
							adat_.com_cool = 1;
							break;
						}
						
						// Album level and intimacy flags are read only for owned cards, so unowned
						// cards sort as 0 on both.
						adat_.com_level = (ushort)(adat_.alb_havecard ? DataManager.userData.u_card_album[dat_.card_id.ToString()].card_level_max_flag : 0);
						adat_.icu_intimacy = (ushort)(adat_.alb_havecard ? DataManager.userData.u_card_album[dat_.card_id.ToString()].intimacy_max_flag : 0);
						// The group id falls back to 9999 when the character info has none.
						adat_.icu_groupid = (ushort)(DataManager.cardIdToCharaInfo(dat_.card_id).group_id!=null ? DataManager.cardIdToCharaInfo(dat_.card_id).group_id : 9999);
						
						adat_.alb_change = (dat_.awake_card_id != null ? false : true);
						adat_.scout_crown = (ushort)(dat_.crown_consume != null ? (byte)dat_.crown_consume : 0);
						
					} else {
						adat_.com_level = 0;
						adat_.com_wild = 0;
						adat_.com_pop = 0;
						adat_.com_cool = 0;
						adat_.icu_intimacy = 1;
						adat_.icu_groupid = 9999;
						adat_.alb_change = false;
						adat_.scout_crown = 0;
				
					}
					slis_.Add (adat_);
				}
				
				foreach( SortCardListData sdat_ in Alb_Sort(slis_,id_,method_) )
				{
					foreach (CardListData dat_ in (List<CardListData>)((object)lis_))
					{
						// Album records map back by com_cardid rather than uni_no, which stays 0
						// on this path.
						if(sdat_.com_cardid == dat_.card_id)
						{
							res_.Add ((T)((object)dat_));
						}
					}
				}
			}

			// Clearing the records does not affect res_, which holds the original objects.
			slis_.Clear();
			slis_ = null;
			
			return res_;
		}
		
		/// <summary>
		/// カード一覧 ソートデータ設定処理
		/// </summary>
		/// <returns>The arrangement.</returns>
		/// <param name="lis_">Lis.</param>
		/// <param name="id_">Identifier.</param>
		/// <param name="method_">Method.</param>
		private List<uint> DataArrangement<T>(List<T> lis_,byte id_,byte method_) where T : class
		{
			List<SortCardListData> slis_ = new List<SortCardListData>();
			List<uint> res_ = new List<uint>();

            if (lis_.GetType() == typeof(List<CardListData>))
			{
				// Position counter: each record's uni_no is the item's index in lis_, and those
				// indices are what this method returns.
				long ino_ = 0;
				foreach (CardListData dat_ in (List<CardListData>)((object)lis_))
				{
					SortCardListData adat_ = new SortCardListData();
					adat_.uni_no = ino_;
					adat_.alb_havecard = (DataManager.isHadCard(dat_.card_id));
					// Unowned cards keep the default fields, card id 0 and every flag 0 or false,
					// so they group together in Alb_Sort.
					if (adat_.alb_havecard)
					{
						adat_.com_cardid = dat_.card_id;
						if (dat_.card_id != 0)
						{
							switch (dat_.card_type)
							{
								case 1:
									adat_.com_wild = 1;
									adat_.com_pop = 0;
									adat_.com_cool = 0;
									break;
								case 2:
									adat_.com_wild = 0;
									adat_.com_pop = 1;
									adat_.com_cool = 0;
									break;
								case 3:
									adat_.com_wild = 0;
									adat_.com_pop = 0;
									adat_.com_cool = 1;
									break;
							}
						
							adat_.com_level = (ushort)DataManager.userData.u_card_album[dat_.card_id.ToString()].card_level_max_flag;
							adat_.icu_intimacy = (ushort)DataManager.userData.u_card_album[dat_.card_id.ToString()].intimacy_max_flag;
						
							// Group id and crown are not filled here, and neither is rarity, so
							// the Group and Crown album sorts fall back to card id order on this
							// path.
							adat_.alb_change = (dat_.awake_card_id != null ? false : true);
						}
						else
						{
							adat_.com_level = 0;
							adat_.com_wild = 0;
							adat_.com_pop = 0;
							adat_.com_cool = 0;
							adat_.icu_intimacy = 1;
							adat_.alb_change = false;
						}
					}
					ino_++;
					slis_.Add (adat_);
				}
                foreach (SortCardListData sdat_ in Alb_Sort(slis_, id_, method_))
				{
					// Example: with three cards where only index 2 is owned, IsHad with kAscending
					// puts owned cards first and keeps the tied unowned cards in order, giving 2,
					// 0, 1.
					res_.Add ((uint)sdat_.uni_no);
				}
			}
			return res_;
		}

		/// <summary>
		/// Com_Sort
		/// </summary>
		/// <returns>The arrangement.</returns>
		/// <param name="lis_">Lis.</param>
		/// <param name="id_">Identifier.</param>
		/// <param name="method_">Method.</param>
		private List<SortCardListData> Com_Sort(List<SortCardListData> list_,byte id_,byte method_)
		{
			// slis refers to the same list as list_. The fixed-direction branches sort list_ in
			// place with a comparer and return that same instance, while the kNone branches build
			// a new list with LINQ.
			List<SortCardListData> slis = list_;
			switch (method_) {
				case kDescending:
					nowSort = 0;
					switch (id_) {
						case kCom_CardID:
							// kCom_CardID orders by rarity, then card id, then uni_no.
							list_.Sort(CompareDescendingRarity);
							return list_;
						case kCom_Level:
							list_.Sort(CompareDescendingLevel);
							return list_;
						case kCom_Type:
							list_.Sort(CompareDescendingType);
							return list_;
						case kCom_ValueWild:
							list_.Sort(CompareDescendingValueWild);
							return list_;
						case kCom_ValuePop:
							list_.Sort(CompareDescendingValuePop);
							return list_;
						case kCom_ValueCool:
							list_.Sort(CompareDescendingValueCool);
							return list_;
						case kCom_ValueHp:
							list_.Sort(CompareDescendingValueHp);
							return list_;
						case kCom_Skill:
							list_.Sort(CompareDescendingSkill);
							return list_;
						case kCom_Intimacy:
							list_.Sort(CompareDescendingIntimacy);
							return list_;
						case kCom_Group:
							list_.Sort(CompareDescendingGroup);
							return list_;
						case kCom_uni_no:
							list_.Sort(CompareDescendingUni_no);
							return list_;
						case kCom_used:
							list_.Sort(CompareDescendingused);
							return list_;
					}
					// An id that is not listed falls out of the switch and returns an unsorted
					// copy, although nowSort has already been set.
					break;
				case kAscending:
					nowSort = 1;
					switch (id_) {
						case kCom_CardID:
							list_.Sort(CompareAscendingRarity);
							return list_;
						case kCom_Level:
							list_.Sort(CompareAscendingLevel);
							return list_;
						case kCom_Type:
							list_.Sort(CompareAscendingType);
							return list_;
						case kCom_ValueWild:
							list_.Sort(CompareAscendingValueWild);
							return list_;
						case kCom_ValuePop:
							list_.Sort(CompareAscendingValuePop);
							return list_;
						case kCom_ValueCool:
							list_.Sort(CompareAscendingValueCool);
							return list_;
						case kCom_ValueHp:
							list_.Sort(CompareAscendingValueHp);
							return list_;
						case kCom_Skill:
							list_.Sort(CompareAscendingSkill);
							return list_;
						case kCom_Intimacy:
							list_.Sort(CompareAscendingIntimacy);
							return list_;
						case kCom_Group:
							list_.Sort(CompareAscendingGroup);
							return list_;
						case kCom_uni_no:
							list_.Sort(CompareAscendinguni_no);
							return list_;
						case kCom_used:
							list_.Sort(CompareAscendingUsed);
							return list_;
					}
					break;
				// kNone picks a default direction per key and records it: descending for rarity,
				// level, the four stats, intimacy, uni_no and used; ascending for type, skill and
				// group.
				case kNone:
					switch (id_) {
						case kCom_CardID:
							nowSort = 0;
							// This default also breaks rarity ties by type before card id, which
							// CompareDescendingRarity does not.
							return 
								slis.OrderByDescending(s => s.com_reality)
									.ThenByDescending(s => s.com_type)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_Level:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.com_level)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_Type:
							nowSort = 1;
							return 
								slis.OrderBy(s => s.com_type)
									.ThenBy(s => s.com_reality)
										.ThenBy(s => s.com_cardid)
											.ThenBy(s => s.uni_no)
												.ToList();
						case kCom_ValueWild:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.com_wild)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_ValuePop:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.com_pop)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_ValueCool:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.com_cool)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_ValueHp:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.com_hp)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_Skill:
							nowSort = 1;
							return 
								slis.OrderBy(s => s.it_skill)
									.ThenBy(s => s.com_reality)
										.ThenBy(s => s.com_cardid)
											.ThenBy(s => s.uni_no)
												.ToList();
						case kCom_Intimacy:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.icu_intimacy)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
						case kCom_Group:
							nowSort = 1;
							return 
								slis.OrderBy(s => s.icu_groupid)
									.ThenBy(s => s.com_reality)
										.ThenBy(s => s.com_cardid)
											.ThenBy(s => s.uni_no)
												.ToList();
						// Orders by uni_no alone, with no other keys.
						case kCom_uni_no:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.uni_no)
										.ToList();
						case kCom_used:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.icu_used)
									.ThenByDescending(s => s.com_reality)
										.ThenByDescending(s => s.com_cardid)
											.ThenByDescending(s => s.uni_no)
												.ToList();
					}
					// Unknown ids under kNone leave nowSort unchanged.
					break;
			}
			// Returns a copy in the original order when the method or the id is not handled.
			return slis.ToList();
		}

		/// <summary>
		/// Sup_Sort
		/// </summary>
		/// <returns>The arrangement.</returns>
		/// <param name="lis_">Lis.</param>
		/// <param name="id_">Identifier.</param>
		/// <param name="method_">Method.</param>
		private List<SortCardListData> Sup_Sort(List<SortCardListData> list_,byte id_,byte method_)
		{
			// Only ids 8 to 10 are sorted here; any other id returns a copy in input order. Ties
			// fall back to uni_no, which is public_id or uniqueKey as set by DataArrangement.
			List<SortCardListData> slis = list_;
			switch (method_) {
				case kAscending:
					nowSort = 1;
					switch (id_) {
						case kSup_Skill:
							return 
								slis.OrderBy(s => s.it_skill)
										.ThenBy(s => s.uni_no)
											.ToList();
						case kSup_Rank:
							return 
								slis.OrderBy(s => s.it_rank)
										.ThenBy(s => s.uni_no)
											.ToList();
						// Ties on friend point are broken by level, then rarity, then uni_no, all
						// in the same direction.
						case kSup_FriendPoint:
							return 
								slis.OrderBy(s => s.sup_friendpoint)
										.ThenBy(s => s.com_level)
											.ThenBy(s => s.com_reality)
												.ThenBy(s => s.uni_no)
													.ToList();
					}
					break;
				case kDescending:
					nowSort = 0;
					switch (id_) {
						case kSup_Skill:
							return 
								slis.OrderByDescending(s => s.it_skill)
									.ThenByDescending(s => s.uni_no)
										.ToList();
						case kSup_Rank:
							return 
								slis.OrderByDescending(s => s.it_rank)
									.ThenByDescending(s => s.uni_no)
										.ToList();
						case kSup_FriendPoint:
							return 
								slis.OrderByDescending(s => s.sup_friendpoint)
									.ThenByDescending(s => s.com_level)
										.ThenByDescending(s => s.com_reality)
											.ThenByDescending(s => s.uni_no)
												.ToList();
					}
					break;
				// Defaults are skill ascending, and rank and friend point descending.
				case kNone:
					switch (id_) {
						case kSup_Skill:
							nowSort = 1;
							return 
								slis.OrderBy(s => s.it_skill)
										.ThenBy(s => s.uni_no)
											.ToList();
						case kSup_Rank:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.it_rank)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kSup_FriendPoint:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.sup_friendpoint)
										.ThenByDescending(s => s.com_level)
											.ThenByDescending(s => s.com_reality)
												.ThenByDescending(s => s.uni_no)
													.ToList();
					}
					break;
			}
			return slis.ToList();
		}

		/// <summary>
		/// Fri_Sort
		/// </summary>
		/// <returns>The arrangement.</returns>
		/// <param name="lis_">Lis.</param>
		/// <param name="id_">Identifier.</param>
		/// <param name="method_">Method.</param>
		private List<SortCardListData> Fri_Sort(List<SortCardListData> list_,byte id_,byte method_)
		{
			// Sorts ids 8 to 12; unknown ids return an unsorted copy.
			List<SortCardListData> slis = list_;
			switch (method_) {
				case kAscending:
					nowSort = 1;
					switch (id_) {
						case kFri_Rank:
							return 
								slis.OrderBy(s => s.it_rank)
										.ThenBy(s => s.uni_no)
											.ToList();
						// Last login pairs each direction with the opposite tie-break on uni_no:
						// ascending login uses descending uni_no, and descending login uses
						// ascending uni_no.
						case kFri_Lastlogin:
							return 
								slis.OrderBy(s => s.fri_lastlogin)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_Duration:
							return 
								slis.OrderBy(s => s.fri_duration)
										.ThenBy(s => s.uni_no)
											.ToList();
						case kFri_ActiveCount:
							return 
								slis.OrderBy(s => s.fri_activecount)
										.ThenBy(s => s.uni_no)
											.ToList();
						case kFri_PassiveCount:
							return 
								slis.OrderBy(s => s.fri_passivecount)
										.ThenBy(s => s.uni_no)
											.ToList();
					}
					break;
				case kDescending:
					nowSort = 0;
					switch (id_) {
						case kFri_Rank:
							return 
								slis.OrderByDescending(s => s.it_rank)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_Lastlogin:
							return 
								slis.OrderByDescending(s => s.fri_lastlogin)
										.ThenBy(s => s.uni_no)
											.ToList();
						case kFri_Duration:
							return 
								slis.OrderByDescending(s => s.fri_duration)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_ActiveCount:
							return 
								slis.OrderByDescending(s => s.fri_activecount)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_PassiveCount:
							return 
								slis.OrderByDescending(s => s.fri_passivecount)
										.ThenByDescending(s => s.uni_no)
											.ToList();
					}
					break;
				case kNone:
					
					// Defaults are last login ascending with nowSort 1, and rank, duration and
					// both support counts descending.
					switch (id_) {
						case kFri_Rank:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.it_rank)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_Lastlogin:
							nowSort = 1;
							return 
								slis.OrderBy(s => s.fri_lastlogin)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_Duration:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.fri_duration)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_ActiveCount:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.fri_activecount)
										.ThenByDescending(s => s.uni_no)
											.ToList();
						case kFri_PassiveCount:
							nowSort = 0;
							return 
								slis.OrderByDescending(s => s.fri_passivecount)
										.ThenByDescending(s => s.uni_no)
											.ToList();
					}
					break;
			}
			return slis.ToList();
		}

        /// <summary>
        /// Alb_Sort
        /// </summary>
        /// <returns>The arrangement.</returns>
        /// <param name="list_">Lis.</param>
        /// <param name="id_">Identifier.</param>
        /// <param name="method_">Method.</param>
		private List<SortCardListData> Alb_Sort(List<SortCardListData> list_, byte id_, byte method_)
		{
				// id_ is read as _kAlbumSort. Values outside 1 to 10 return an unsorted copy, and
				// so does a kNone method, which also leaves nowSort unchanged.
				_kAlbumSort id = (_kAlbumSort)id_;
				List<SortCardListData> slis = list_;
				switch (method_) {
					case kAscending:
						nowSort = 1;
	                    switch (id) {
												// Under kAscending, All sorts card id upward. Level,
												// Intimacy, the type flags, Change and IsHad put the
												// larger value or true first, with card id upward as
												// the tie-break, and kDescending reverses both
												// parts.
												case _kAlbumSort.All :
														return
																slis.OrderBy(s => s.com_cardid)
																		.ToList();
												
												case _kAlbumSort.Level :
														return
																slis.OrderByDescending(s => s.com_level)
																		.ThenBy(s => s.com_cardid)
																				.ToList();
												
												case _kAlbumSort.Intimacy :
														return
																slis.OrderByDescending(s => s.icu_intimacy)
																	.ThenBy(s => s.com_cardid)
                                			.ToList();
												
												// Example: entries A (type 3), B (type 1) and C
												// (type 2) become B, C, A, because wild leads, pop
												// comes second and cool comes third.
												case _kAlbumSort.Wild :
														return
																slis.OrderByDescending(s => s.com_wild)
																		.ThenByDescending(s => s.com_pop)
																			.ThenByDescending(s => s.com_cool)
																					.ThenBy(s => s.com_cardid)
																						.ToList();
												
												case _kAlbumSort.Pop :
														return
																slis.OrderByDescending(s => s.com_pop)
																		.ThenByDescending(s => s.com_wild)
																			.ThenByDescending(s => s.com_cool)
																					.ThenBy(s => s.com_cardid)
																						.ToList();
												
												case _kAlbumSort.Cool :
														return
																slis.OrderByDescending(s => s.com_cool)
																		.ThenByDescending(s => s.com_wild)
																			.ThenByDescending(s => s.com_pop)
																					.ThenBy(s => s.com_cardid)
																						.ToList();
												
												case _kAlbumSort.Change :
														return
																slis.OrderByDescending(s => s.alb_change)
																	.ThenBy(s => s.com_cardid)
                                 					.ToList();
												
                                case _kAlbumSort.IsHad:
                                    return
                                        slis.OrderByDescending(s => s.alb_havecard)
                                            .ThenBy(s => s.com_cardid)
                                                .ToList();
												
                                // Ascends by group id, then rarity, then card id. On the album
                                // paths com_reality is never filled, so it stays 0 and card id
                                // settles the ties.
                                case _kAlbumSort.Group:
                                    return
                                        slis.OrderBy(s => s.icu_groupid)
                                            .ThenBy(s => s.com_reality)
                                                .ThenBy(s => s.com_cardid)
                                                    .ThenByDescending(s => s.com_cardid)
                                            .ToList();

                                // Ascends by scout_crown, which is 0 for entries without
                                // crown_consume, then by card id.
                                case _kAlbumSort.Crown:
                                    return
                                        slis.OrderBy(s => s.scout_crown)
                                            .ThenBy(s => s.com_cardid)
                                                .ToList();
                        				
						}

						break;
					
                    case kDescending:
						nowSort = 0;
						switch (id) {
												case _kAlbumSort.All :
														return
																slis.OrderByDescending(s => s.com_cardid)
																		.ToList();
												
												// Lower level flags come first here, with card id
												// descending.
												case _kAlbumSort.Level :
														return
																slis.OrderBy(s => s.com_level)
																		.ThenByDescending(s => s.com_cardid)
																				.ToList();
												
												case _kAlbumSort.Intimacy :
														return
																slis.OrderBy(s => s.icu_intimacy)
																	.ThenByDescending(s => s.com_cardid)
                                                .ToList();
												
												case _kAlbumSort.Wild :
														return
																slis.OrderBy(s => s.com_wild)
																		.ThenBy(s => s.com_pop)
																			.ThenBy(s => s.com_cool)
																					.ThenByDescending(s => s.com_cardid)
																						.ToList();
												
												case _kAlbumSort.Pop :
														return
																slis.OrderBy(s => s.com_pop)
																		.ThenBy(s => s.com_wild)
																			.ThenBy(s => s.com_cool)
																					.ThenByDescending(s => s.com_cardid)
																						.ToList();
												
												case _kAlbumSort.Cool :
														return
																slis.OrderBy(s => s.com_cool)
																		.ThenBy(s => s.com_wild)
																			.ThenBy(s => s.com_pop)
																					.ThenByDescending(s => s.com_cardid)
																						.ToList();
												
												case _kAlbumSort.Change :
														return
																slis.OrderBy(s => s.alb_change)
																	.ThenByDescending(s => s.com_cardid)
                                 					.ToList();
												
												case _kAlbumSort.IsHad :
														return
																slis.OrderBy(s => s.alb_havecard)
																	.ThenByDescending(s => s.com_cardid)
                                 					.ToList();
												
                                case _kAlbumSort.Group:
                                    return
                                        slis.OrderByDescending(s => s.icu_groupid)
                                            .ThenByDescending(s => s.com_reality)
                                                .ThenByDescending(s => s.com_cardid)
                                                    .ThenBy(s => s.com_cardid)
                                            .ToList();

                                case _kAlbumSort.Crown:
                                    return
                                        slis.OrderByDescending(s => s.scout_crown)
                                            .ThenByDescending(s => s.com_cardid)
                                                .ToList();
						}
						break;
	            }
				return slis.ToList();
		}
        #region HaveCardList CompareTo
        /// <summary>
		/// Have : Card_No
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingRarity(SortCardListData x, SortCardListData y)
		{
			//Rarity
			if(x.com_reality < y.com_reality){
				// Returns 1 when x has the lower rarity, so List.Sort puts higher rarity first.
				// For example, rarity 5 against 3 gives -1, so the 5 comes first. Ties go to card
				// id, then uni_no, both descending.
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}

			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}

			//UniqueKey
			if(x.uni_no < y.uni_no){
				// List.Sort is not stable, so this last uni_no key is what fixes the order of
				// otherwise equal records; it returns 0 only when uni_no is also equal.
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : Level
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingLevel(SortCardListData x, SortCardListData y)
		{
			//Level
			if(x.com_level < y.com_level){
				// Level descending, with rarity, card id and uni_no descending as tie-breaks.
				return 1;
			}else if(x.com_level > y.com_level){
				return -1;
			}

			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : Type
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingType(SortCardListData x, SortCardListData y)
		{
			//Type
			if(x.com_type < y.com_type){
				// Type descending, so a higher card_type comes first, followed by the same rarity,
				// card id and uni_no tie-breaks.
				return 1;
			}else if(x.com_type > y.com_type){
				return -1;
			}

			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : ValueWild
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingValueWild(SortCardListData x, SortCardListData y)
		{
			//Wild
			if(x.com_wild < y.com_wild){
				// Wild stat descending, then rarity, card id and uni_no.
				return 1;
			}else if(x.com_wild > y.com_wild){
				return -1;
			}

			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : ValuePop
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingValuePop(SortCardListData x, SortCardListData y)
		{
			//Pop
			if(x.com_pop < y.com_pop){
				// Pop stat descending, then rarity, card id and uni_no.
				return 1;
			}else if(x.com_pop > y.com_pop){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : ValueCool
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingValueCool(SortCardListData x, SortCardListData y)
		{
			//Cool
			if(x.com_cool < y.com_cool){
				// Cool stat descending, then rarity, card id and uni_no.
				return 1;
			}else if(x.com_cool > y.com_cool){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : ValueHp
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingValueHp(SortCardListData x, SortCardListData y)
		{
			//HP
			if(x.com_hp < y.com_hp){
				// HP descending, then rarity, card id and uni_no.
				return 1;
			}else if(x.com_hp > y.com_hp){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : Skill
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingSkill(SortCardListData x, SortCardListData y)
		{
			//Skill
			if(x.it_skill < y.it_skill){
				// Skill category descending, so the 9999 no-skill value comes first.
				return 1;
			}else if(x.it_skill > y.it_skill){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : Intimacy
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingIntimacy(SortCardListData x, SortCardListData y)
		{
			//Intimacy
			if(x.icu_intimacy < y.icu_intimacy){
				// Intimacy descending, then rarity, card id and uni_no.
				return 1;
			}else if(x.icu_intimacy > y.icu_intimacy){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : Group
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingGroup(SortCardListData x, SortCardListData y)
		{
			//Group
			if(x.icu_groupid < y.icu_groupid){
				// Group id descending, so the 9999 no-group value comes first.
				return 1;
			}else if(x.icu_groupid > y.icu_groupid){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}

		/// <summary>
		/// Have : Uni_No
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingUni_no(SortCardListData x, SortCardListData y)
		{
			//UniqueKey
			if(x.uni_no < y.uni_no){
				// Orders by uni_no alone, largest first.
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// Have : used
		/// </summary>
		/// <param name="x">The first card.</param>
		/// <param name="y">The second card.</param>
		private static int CompareDescendingused(SortCardListData x, SortCardListData y)
		{
			//Used
			if(x.icu_used < y.icu_used){
				// Cards in a unit (icu_used 1) come before unused ones, then by rarity, card id
				// and uni_no.
				return 1;
			}else if(x.icu_used > y.icu_used){
				return -1;
			}
			
			//Rarity
			if(x.com_reality < y.com_reality){
				return 1;
			}else if(x.com_reality > y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid < y.com_cardid){
				return 1;
			}else if(x.com_cardid > y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no < y.uni_no){
				return 1;
			}else if(x.uni_no > y.uni_no){
				return -1;
			}
			
			return 0;
		}
		
        private static int CompareAscendingRarity(SortCardListData x, SortCardListData y)
		{
			//Rarity
			if(x.com_reality > y.com_reality){
				// Mirror of CompareDescendingRarity: returns 1 when x is larger, so smaller rarity
				// comes first; for example, 3 against 5 gives -1. Ties go to card id and uni_no
				// ascending.
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingLevel(SortCardListData x, SortCardListData y)
		{
			//Level
			if(x.com_level > y.com_level){
				// Level ascending, then rarity, card id and uni_no ascending.
				return 1;
			}else if(x.com_level < y.com_level){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingType(SortCardListData x, SortCardListData y)
		{
			//Type
			if(x.com_type > y.com_type){
				// Type ascending, then rarity, card id and uni_no ascending.
				return 1;
			}else if(x.com_type < y.com_type){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingValueWild(SortCardListData x, SortCardListData y)
		{
			//Wild
			if(x.com_wild > y.com_wild){
				// Wild stat ascending, with the same ascending tie-breaks.
				return 1;
			}else if(x.com_wild < y.com_wild){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingValuePop(SortCardListData x, SortCardListData y)
		{
			//Pop
			if(x.com_pop > y.com_pop){
				// Pop stat ascending, with the same ascending tie-breaks.
				return 1;
			}else if(x.com_pop < y.com_pop){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingValueCool(SortCardListData x, SortCardListData y)
		{
			//Cool
			if(x.com_cool > y.com_cool){
				// Cool stat ascending, with the same ascending tie-breaks.
				return 1;
			}else if(x.com_cool < y.com_cool){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingValueHp(SortCardListData x, SortCardListData y)
		{
			//HP
			if(x.com_hp > y.com_hp){
				// HP ascending, with the same ascending tie-breaks.
				return 1;
			}else if(x.com_hp < y.com_hp){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingSkill(SortCardListData x, SortCardListData y)
		{
			//Skill
			if(x.it_skill > y.it_skill){
				// Skill category ascending, so the 9999 no-skill cards come last.
				return 1;
			}else if(x.it_skill < y.it_skill){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingIntimacy(SortCardListData x, SortCardListData y)
		{
			//Intimacy
			if(x.icu_intimacy > y.icu_intimacy){
				// Intimacy ascending, with the same ascending tie-breaks.
				return 1;
			}else if(x.icu_intimacy < y.icu_intimacy){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingGroup(SortCardListData x, SortCardListData y)
		{
			//Group
			if(x.icu_groupid > y.icu_groupid){
				// Group id ascending, so the 9999 no-group cards come last.
				return 1;
			}else if(x.icu_groupid < y.icu_groupid){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendinguni_no(SortCardListData x, SortCardListData y)
		{
			//UniqueKey
			if(x.uni_no > y.uni_no){
				// Orders by uni_no alone, smallest first.
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
        private static int CompareAscendingUsed(SortCardListData x, SortCardListData y)
		{
			//Used
			if(x.icu_used > y.icu_used){
				// Unused cards come first, then cards in a unit, with ascending tie-breaks.
				return 1;
			}else if(x.icu_used < y.icu_used){
				return -1;
			}
			
			//Rarity
			if(x.com_reality > y.com_reality){
				return 1;
			}else if(x.com_reality < y.com_reality){
				return -1;
			}
			
			//CardID
			if(x.com_cardid > y.com_cardid){
				return 1;
			}else if(x.com_cardid < y.com_cardid){
				return -1;
			}
			
			//UniqueKey
			if(x.uni_no > y.uni_no){
				return 1;
			}else if(x.uni_no < y.uni_no){
				return -1;
			}
			
			return 0;
		}
		#endregion
		/// <summary>
		/// Have : unit
		/// </summary>
		/// <param name="unitno_">Unitno.</param>
		/// <param name="id_">The sort by of list</param>
		public void AutoSelect(byte unitno_,uint id_){
				// Picks up to six cards for the unit whose unit_no equals unitno_, writes them
				// into that unit's slots in DataManager.unitList, and clears the slots it could
				// not fill.
				List<HaveCardListData> lis_ = DataManager.haveCardList.Values.ToList<HaveCardListData>();
				List<SortCardListData> slis_ = new List<SortCardListData>();
				string unitName = string.Empty;
				bool isEnd = false;
				// Card ids already placed, indexed by pick order, used to reject a second card
				// with the same card id.
				long[] cardNo=new long[6];
				// Count of cards placed so far, which also selects the next slot.
				int i = 0;
				bool isOverlap = false;

				foreach (HaveCardListData dat_ in lis_){

						CharaInfoListData cri_ = DataManager.cardNoToCharaInfo(dat_.card_no);
						// Cards whose material_chara_flag is 1 are left out of the candidate
						// records.
						if(cri_.material_chara_flag == 1)
							continue;

						CardStatus cri = DataManager.cardInfo(dat_.card_no);
						CharaInfoListData cardc_ = DataManager.cardNoToCharaInfo(dat_.card_no);

						SortCardListData adat_ = new SortCardListData();
						adat_.com_cardid		= dat_.card_id;
						adat_.uni_no		= dat_.card_no;
						adat_.com_reality	= cri.rarity;
						adat_.com_level		= dat_.card_level;
						adat_.com_type		= cri.card_type;
						adat_.com_wild		= cri.wild();
						adat_.com_pop		= cri.pop();
						adat_.com_cool		= cri.cool();
						adat_.com_hp		= cri.hp();
						adat_.it_skill		= cri.skill_id != null ? SkillDataManager.getInstance().getCagetoryID(cri.skill_id.Value) : 9999;
						adat_.icu_intimacy	= dat_.intimacy;
						adat_.icu_groupid = cardc_.group_id != null ? (ushort)cardc_.group_id : (ushort)9999;

						slis_.Add (adat_);
				}

				// id_ values 1, 2 and 3 rank by wild, pop and cool descending; any other value
				// keeps the haveCardList enumeration order.
				switch (id_) {
					case 1:
						slis_ = Com_Sort(slis_,kCom_ValueWild,kDescending);
						break;
					case 2:
						slis_ = Com_Sort(slis_,kCom_ValuePop,kDescending);
						break;
					case 3:
						slis_ = Com_Sort(slis_,kCom_ValueCool,kDescending);
						break;
				}



				//採用する編成の選択
				foreach (KeyValuePair<string ,UnitIdData> _unit_ in DataManager.unitList )
				{
					// If several units match unitno_, the last one enumerated is used.
					if(_unit_.Value.unit_no==unitno_)
					{
						unitName = _unit_.Key;
					}
				}

				// Walks the candidates in ranked order and finds the owned card with the same
				// card_no; isEnd stops further picks once the sixth card is placed.
				foreach (SortCardListData sdat_ in slis_)
				{
						foreach (HaveCardListData dat_ in lis_)
						{

								CharaInfoListData cri_ = DataManager.cardNoToCharaInfo(dat_.card_no);
								// This pass skips any non-zero material flag, stricter than the
								// test against 1 above.
								if(cri_.material_chara_flag != 0)
									continue;

								if (sdat_.uni_no == dat_.card_no && !isEnd) {

										// Compares against cardNo from index 0 through i, where
										// index i holds whatever id was last written there.
										if(i!=0)
										for(int j=0;j<i+1;j++)
										{
												if(cardNo[j] == (int)dat_.card_id && !isEnd)
												{
														isOverlap = true;
														break;
												}
												else
													isOverlap=false;
										}

										// Written even when the card is a duplicate; i only
										// advances on acceptance, so the next accepted card
										// overwrites this entry.
										cardNo[i] = (int)dat_.card_id;

										if(isOverlap == false)
										{
											// Slots fill in pick order: the first card goes to
											// card_no_4 and becomes leader, then card_no_3, 5, 2,
											// 6 and 1. For example, picks A to F give A to 4 and
											// leader, B to 3, C to 5, D to 2, E to 6 and F to 1.
											switch (i) {
												case 0:
													DataManager.unitList [unitName].card_no_4 = dat_.card_no;
													DataManager.unitList [unitName].leader_card_no = dat_.card_no;
													break;
												case 1:
													DataManager.unitList [unitName].card_no_3 = dat_.card_no;
													break;
												case 2:
													DataManager.unitList [unitName].card_no_5 = dat_.card_no;
													break;
												case 3:
													DataManager.unitList [unitName].card_no_2 = dat_.card_no;
													break;
												case 4:
													DataManager.unitList [unitName].card_no_6 = dat_.card_no;
													break;
												case 5:
													DataManager.unitList [unitName].card_no_1 = dat_.card_no;
													isEnd = true;
													break;
											}
										i++;
										}
										else
											isOverlap = false;
								}
						}
				}

				//カードが選択できず、Nullで埋める場合
				for(int j=i;j<6;j++)
				{
						// Slots that were not reached are set to null in the same slot order; for
						// example, after four picks, card_no_6 and card_no_1 become null.
						switch (j) {
							case 0:
								// With no picks at all, the leader is cleared as well.
								DataManager.unitList [unitName].card_no_4 = null;
								DataManager.unitList [unitName].leader_card_no = null;
								break;
							case 1:
								DataManager.unitList [unitName].card_no_3 = null;
				 				break;
							case 2:
								DataManager.unitList [unitName].card_no_5 = null;
								break;
							case 3:
								DataManager.unitList [unitName].card_no_2 = null;
								break;
							case 4:
								DataManager.unitList [unitName].card_no_6 = null;
								break;
							case 5:
								DataManager.unitList [unitName].card_no_1 = null;
								break;
						}
				}

		}

        /// <summary>
        /// Direction the latest sort applied on this instance, 0 for descending and 1 for
        /// ascending. Calls that returned a copy under kNone leave it unchanged.
        /// </summary>
        public byte nowSortState()
        {
            return nowSort;
        }

		/// <summary>
		/// Looks up the album entry for each non-zero card id in u_card_album, using the id's
		/// string form, and counts the entries that meet each condition.
		/// </summary>
		public static SortAlbumCount GetAlbumCount(List<CardListData> cardlist_)
		{
				var list_cat_ = new List<CardAlbumListData>();
				for(var i=0;i<cardlist_.Count;i++)
				{
						if(cardlist_[i].card_id != 0)
						list_cat_.Add(DataManager.userData.u_card_album[cardlist_[i].card_id.ToString()]);
				}

				var c_ = new SortAlbumCount();

				// A flag is counted only when it equals exactly 1.
				c_.lvMax = list_cat_.Where(d_ => d_.card_level_max_flag == 1).Count();
				c_.intimacyMax = list_cat_.Where(d_ => d_.intimacy_max_flag == 1).Count();

				// card_type 1, 3 and 2 are counted as wild, cool and pop, the same mapping
				// DataArrangement uses for the album flags.
				c_.wild = list_cat_.Where(d_ => DataManager.cardInfoM(d_.card_id).card_type == 1).Count();
				c_.cool = list_cat_.Where(d_ => DataManager.cardInfoM(d_.card_id).card_type == 3).Count();
				c_.pop = list_cat_.Where(d_ => DataManager.cardInfoM(d_.card_id).card_type == 2).Count();

				// Counts entries whose awake_flag is 1.
				c_.change = list_cat_.Where(d_ => d_.awake_flag == 1).Count();
				return c_;
		}
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static SortManager instance
		{
			// Null until a SortManager's Awake has run.
			get { return _instance; }
		}
    }
}
