/*
 * Pairs an unsigned range maximum with a signed 64-bit border point.
 */
using System;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class EventRankingBorderList
    {
        public UInt32 range_max;
		public Int64 borderpoint;
		
	}
}
