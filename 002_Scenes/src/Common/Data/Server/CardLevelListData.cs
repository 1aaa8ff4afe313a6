/*
 * One row of a card growth table, pairing a group and a level with experience and stat values.
 */
using System;

namespace Common.Data.Server
{
    public class CardLevelListData
	{
        public byte card_growth_group_id;
		public UInt16 card_level;
		public UInt32 card_exp;
		public byte hp;
		public UInt16 wild;
		public UInt16 pop;
		public UInt16 cool;
		
	}
}
