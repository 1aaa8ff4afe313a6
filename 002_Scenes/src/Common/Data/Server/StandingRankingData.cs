/*
 * Same fields as EventRankingData yet a separate type, so values must be copied field by field
 * between the two.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class StandingRankingData
    {
        public UInt32 total_count;
		public Int64 score;
		public Nullable<UInt32> ranking;
		public Nullable<UInt32> self_page;
		public Dictionary<string, FriendListInfoData> ranking_list;
		
	}
}
