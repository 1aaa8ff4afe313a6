/*
 * A reward entry with a type, a count and an optional card id, plus a list of items whose card_id
 * is a list rather than a single nullable id.
 */
using Common.Data.Server;
using System;
using System.Collections.Generic;

namespace Common.Data.Client
{
	public class ManiacRewardData
	{
		public List<ManiacRewardItemData> reward_list;
		
		public byte			icon_id;
		
		public byte			icon_v_id;
		
		public byte			type;
		
		public uint			num;
		
		public Nullable<ushort>		card_id;

		public class ManiacRewardItemData
		{
			public byte		type;
			
			public uint		num;

			public List<ushort>		card_id;
		}
	}
}
