/*
 * Wraps a string-keyed map of EventRankingBorderList border entries.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class EventRankingBorderData
    {
        public Dictionary<string, EventRankingBorderList> borderpoint_list;
    }
}
