/*
 * Wraps one card for detail and stat lookups. Setting currentCardNo fetches the owned-card record
 * from DataManager.haveCardList, then fetches the master record from DataManager.cardInfoM using
 * that record's card_id. The card properties read and write the master record. The stat methods
 * combine its base values with a growth table row and with the owned record's level and awake
 * flag. Both records start null, so any card property or stat call made before a card is set
 * dereferences null. FriendCardStatus overrides the virtual methods.
 */
using Common.Data.Server;
using Common.Data.Server.Common;
using System;

namespace Common.Data.Client
{
	public class CardStatus
	{
		public CardStatus(Scenes.Common.DataManager parent_)
		{
			_currentCardNo = null;
			parent = parent_;
			_currentCard = null;
			_currentHaveCard = null;
		}
		
		~CardStatus()
		{
			_currentCardNo = null;
			parent = null;
			_currentCard = null;
			_currentHaveCard = null;
		}
		
		/// <summary>
		/// Like every card property here, it passes straight through to the master record; a set
		/// writes into the object that cardInfoM returned.
		/// </summary>
		public ushort	card_id
		{
			get{
				return _currentCard.card_id;
			}
			set{
				_currentCard.card_id = value;
			}
		}
			
		public ushort	chara_id
		{
			get{
				return _currentCard.chara_id;
			}
			set{
				_currentCard.chara_id = value;
			}
		}
		
		public byte	card_variation_id
		{
			get{
				return _currentCard.card_variation_id;
			}
			set{
				_currentCard.card_variation_id = value;
			}
		}
		
		public uint	card_name_id
		{
			get{
				return _currentCard.card_name_id;
			}
			set{
				_currentCard.card_name_id = value;
			}
		}
		
		public byte	card_type
		{
			get{
				return _currentCard.card_type;
			}
			set{
				_currentCard.card_type = value;
			}
		}
		
		public byte	rarity
		{
			get{
				return _currentCard.rarity;
			}
			set{
				_currentCard.rarity = value;
			}
		}
		
		public ushort? skill_id
		{
			get{
				return _currentCard.skill_id;
			}
			set{
				_currentCard.skill_id = value;
			}
		}
		
		public ushort?	skill_leader_id
		{
			get{
				return _currentCard.skill_leader_id;
			}
			set{
				_currentCard.skill_leader_id = value;
			}
		}
		
		public ushort	card_level_max
		{
			get{
				return _currentCard.card_level_max;
			}
			set{
				_currentCard.card_level_max = value;
			}
		}
		
		public ushort	intimacy_max
		{
			get{
				return _currentCard.intimacy_max;
			}
			set{
				_currentCard.intimacy_max = value;
			}
		}
		
		
		public byte	awake_flag
		{
			get{
				return _currentCard.awake_flag;
			}
			set{
				_currentCard.awake_flag = value;
			}
		}
		public ushort? awake_card_id
		{
			get{
				return _currentCard.awake_card_id;
			}
			set{
				_currentCard.awake_card_id = value;
			}
		}
		
		public byte card_growth_group_id
		{
			get{
				return _currentCard.card_growth_group_id;
			}
			set{
				_currentCard.card_growth_group_id = value;
			}
		}
		public ushort? skill_up_rate
		{
			get{
				return _currentCard.skill_up_rate;
			}
			set{
				_currentCard.skill_up_rate = value;
			}
		}
		
		public uint? sale_coin
		{
			get{
				return _currentCard.sale_coin;
			}
			set{
				_currentCard.sale_coin = value;
			}
		}
		
		public uint? get_card_exp
		{
			get{
				return _currentCard.get_card_exp;
			}
			set{
				_currentCard.get_card_exp = value;
			}
		}
		public uint cool_base
		{
			get{
				return _currentCard.cool_base;
			}
			
			set{
				_currentCard.cool_base = value;
			}
		}
		
		public uint pop_base
		{
			get{
				return _currentCard.pop_base;
			}
			set{
				_currentCard.pop_base = value;
			}
		}
			
		public uint wild_base
		{
			get{
				return _currentCard.wild_base;
			}
			set{
				_currentCard.wild_base = value;
			}
		}
		
		public byte	story_love_count
		{
			get{
				return _currentCard.story_love_count;
			}
			set{
				_currentCard.story_love_count = value;
			}
		}
		
		public DateTime	op_date
		{
			get{
				return _currentCard.op_date;
			}
			set{
				_currentCard.op_date = value;
			}
		}
		
	
		public virtual uint hp()
		{
			return hpManual(_currentHaveCard.card_level);
		}
		public virtual uint wild()
		{
			return wildManual(_currentHaveCard.card_level);
		}
		public virtual uint cool()
		{
			return coolManual(_currentHaveCard.card_level);
		}
		public virtual uint pop()
		{
			return popManual(_currentHaveCard.card_level);
		}
		 	
		/// <summary>
		/// The growth table holds five values per level, so level L starts at (L-1)*5. Offset 1
		/// feeds HP, 2 wild, 3 pop and 4 cool; for example, level 3 reads index 11 here. Level 0
		/// gives a negative index. HP uses no base stat and no awake multiplier.
		/// </summary>
		public uint hpManual(int level_)
		{	
			return (uint)Scenes.Common.DataManager.growthTbl(_currentHaveCard.card_id)[(level_ - 1) * 5 + 1];
		} 
		
		public uint wildManual(int level_)
		{
			// The multiplier is 1.3 only when max_awake_flag is exactly 1; any other value keeps
			// 1.
			float c = _currentHaveCard.max_awake_flag != 1 ? 1f : 1.3f;
			float num = (float)wild_base;
			float num2 = Scenes.Common.DataManager.growthTbl((int)_currentHaveCard.card_id)[(level_ - 1) * 5 + 2];
			// Adding 0.9 before the truncating cast rounds up any fraction above 0.1. Example:
			// base 101, growth 0, awakened gives 131.3 + 0.9 = 132.2, which becomes 132.
			uint result = (uint)((num + num2) * c + 0.9f);
			return result;
		}
		
		public uint coolManual(int level_)
		{
			float c = _currentHaveCard.max_awake_flag != 1 ? 1f : 1.3f;
			float num = (float)cool_base;
			float num2 = Scenes.Common.DataManager.growthTbl((int)_currentHaveCard.card_id)[(level_ - 1) * 5 + 4];
			uint result = (uint)((num + num2) * c + 0.9f);
			return result;
		}
		
		public uint popManual(int level_)
		{
			float c = _currentHaveCard.max_awake_flag != 1 ? 1f : 1.3f;
			float num = (float)pop_base;
			float num2 = Scenes.Common.DataManager.growthTbl((int)_currentHaveCard.card_id)[(level_ - 1) * 5 + 3];
			uint result = (uint)((num + num2) * c + 0.9f);
			return result;
		}
		
		
		public long? currentCardNo
		{
			get{ 
				return _currentCardNo; 
			} 
			// The owned record must be fetched first, because its card_id picks the master record.
			// The key is the number's decimal string, so 1234 gives "1234". The number is stored
			// before the lookups, so a lookup that throws leaves the number changed while both
			// records keep their old values.
			set{ 
				_currentCardNo = value; 
				_currentHaveCard = Scenes.Common.DataManager.haveCardList[_currentCardNo.ToString()];
				_currentCard = Scenes.Common.DataManager.cardInfoM(_currentHaveCard.card_id);
			} 
		}
		
		public ushort currentCardId{
			// Write-only. It replaces only the master record, so the stat methods then mix this
			// card's base values with the previous owned card's level, growth row and awake flag.
			set{
				_currentCard = Scenes.Common.DataManager.cardInfoM(value);
			}
		}
		
		
		public virtual byte skill_level()
		{
			return _currentHaveCard.skill_level;
		}
		
		/// <summary>
		/// The base value is 0; FriendCardStatus returns its friend type instead.
		/// </summary>
		public virtual int uniqueValue(){
			return 0;
		}
		
		
		private Nullable<long> _currentCardNo = null;
		private Scenes.Common.DataManager parent;
		private HaveCardListData _currentHaveCard;
		private CardListData _currentCard;
	}
}
