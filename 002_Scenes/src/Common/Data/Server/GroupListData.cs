/*
 * Master row for one group: id, name text id and sort number.
 */
using System;

namespace Common.Data.Server
{
    public class GroupListData
	{
        public UInt16 group_id;
		public UInt32 group_name_id;
		public UInt32 sort_no;
		
	}
}
