/*
 * Links a character and card group to one card id and an optional second card id.
 */
using System;

namespace Common.Data.Server
{
    public class LoveStoryChapterListData
	{
		public UInt16 chara_id;
		public UInt16 cardgroup_id;
		public UInt16 card_id_1;
		public Nullable<UInt16> card_id_2;
		
	}
}
