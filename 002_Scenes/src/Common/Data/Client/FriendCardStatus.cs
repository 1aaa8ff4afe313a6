/*
 * A card stat source built from values passed to the constructor rather than from an owned card.
 * The level, card id, skill level, friend type and awake flag are stored once. The overridden
 * methods use only these plus DataManager.growthTbl and DataManager.cardInfoM. The inherited
 * properties and *Manual methods still read the base records, which stay null unless currentCardNo
 * or currentCardId is set.
 */
using Common.Data.Server;
using Scenes.Common;
namespace Common.Data.Client
{
	public class FriendCardStatus : CardStatus
	{
		public FriendCardStatus(DataManager parent_, ushort cardId_, ushort cardLevel_, byte skillLevel_, byte friendType_, byte _friendMaxAwake)
			: base(parent_)
		{
			_cardLevel = cardLevel_;
			_cardId = cardId_;
			_skillLevel = skillLevel_;
			_friendType = friendType_;
			_maxAwakeFlag = _friendMaxAwake;
		}
		
		~FriendCardStatus()
		{
		}
		
		
		public override uint hp()
		{	
			return (uint)Scenes.Common.DataManager.growthTbl(_cardId)[(_cardLevel - 1) * 5 + 1];
		} 
		
		public override uint wild()
		{	
			// Uses the same formula as CardStatus.wildManual: 1.3 only for flag 1, growth offset
			// 2, and 0.9 added before truncation. Level 1 reads index 2.
			float num = _maxAwakeFlag != 1 ? 1f : 1.3f;
			float num2 = (float)Scenes.Common.DataManager.cardInfoM(_cardId).wild_base;
			float num3 = Scenes.Common.DataManager.growthTbl((int)_cardId)[(_cardLevel - 1) * 5 + 2];
			uint result = (uint)((num2 + num3) * num + 0.9f);
			
			return result;
		}
		
		public override uint cool()
		{
			float num = _maxAwakeFlag != 1 ? 1f : 1.3f;
			float num2 = (float)Scenes.Common.DataManager.cardInfoM(_cardId).cool_base;
			float num3 = Scenes.Common.DataManager.growthTbl((int)_cardId)[(_cardLevel - 1) * 5 + 4];
			uint result = (uint)((num2 + num3) * num + 0.9f);
		
			return result;
		}
		
		public override uint pop()
		{
			float num = _maxAwakeFlag != 1 ? 1f : 1.3f;
			float num2 = (float)Scenes.Common.DataManager.cardInfoM(_cardId).pop_base;
			float num3 = Scenes.Common.DataManager.growthTbl((int)_cardId)[(_cardLevel - 1) * 5 + 3];
			uint result = (uint)((num2 + num3) * num + 0.9f);
			
			return result;
		} 
		

		public override byte skill_level()
		{
			return _skillLevel;
		}
		
		public override int uniqueValue(){
			return _friendType;
		}
		
		private ushort _cardLevel;
		
		private ushort _cardId;
		
		private byte _skillLevel;
		
		private byte _friendType;
		
		private byte _maxAwakeFlag;
	}
}
