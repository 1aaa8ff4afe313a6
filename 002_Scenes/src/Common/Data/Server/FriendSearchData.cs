/*
 * Holds search_result as a two-level string-keyed map of friend list entries.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class FriendSearchData
    {
        public Dictionary<string, Dictionary<string, FriendListInfoData>> search_result;
    }
}
