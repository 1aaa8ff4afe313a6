/*
 * A ranking snapshot: total count, score, nullable ranking and self_page, and a string-keyed map
 * of friend list entries.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class EventRankingData
    {
        public UInt32 total_count;
		public Int64 score;
		public Nullable<UInt32> ranking;
		public Nullable<UInt32> self_page;
		public Dictionary<string, FriendListInfoData> ranking_list;
		
	}
}
