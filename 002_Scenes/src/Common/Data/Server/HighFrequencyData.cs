/*
 * Counters for support, good, messages and friend requests, with a string-to-string ticker map and
 * saved item info.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class HighFrequencyData
    {
        public UInt16 support_passive_count;
        public UInt16 support_friend_point;
        public UInt16 good_passive_count;
        public UInt16 good_friend_point;
        public byte message_count;
        public UInt16 friend_requested_count;
        public Dictionary<string, string> u_ticker;
        public ItemSaveInfoData item_save_info;
    }
}
