/*
 * Master row per player rank: experience, lp_max, friend_max, good_max_number and rank_rate.
 */
using System;

namespace Common.Data.Server
{
    public class PlayerRankListData
	{
        public UInt16 player_rank;
		public Int64 player_exp;
		public UInt16 lp_max;
		public byte friend_max;
		public byte good_max_number;
		public UInt16 rank_rate;
		
	}
}
