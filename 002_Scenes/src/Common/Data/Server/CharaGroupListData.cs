/*
 * Pairs a group id with a character id, one pair per row.
 */
using System;

namespace Common.Data.Server
{
    public class CharaGroupListData
	{
        public UInt16 group_id;
		public UInt16 chara_id;
		
	}
}
