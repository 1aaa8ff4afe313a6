/*
 * Master row for one character; group_id is nullable and may hold no value.
 */
using System;

namespace Common.Data.Server
{
    public class CharaInfoListData
	{
        public UInt16 chara_id;
		public Nullable<UInt16> group_id;
		public UInt32 chara_name_id;
		public UInt32 profile_text_id;
		public byte mob_chara_flag;
		public byte material_chara_flag;
		public UInt32 sort_no;
		public DateTime op_date;
		
	}
}
