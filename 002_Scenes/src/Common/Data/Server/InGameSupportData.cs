/*
 * Holds support_list, a two-level string-keyed map of friend list entries.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class InGameSupportData
    {
        public Dictionary<string, Dictionary<string, FriendListInfoData>> support_list;
    }
}
