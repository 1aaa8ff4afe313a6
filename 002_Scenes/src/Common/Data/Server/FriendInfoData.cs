/*
 * Combines the friend list with a message block holding flags, a nullable highest message number
 * and string-keyed messages.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class FriendInfoData
    {
        public FriendListData u_friend;
        public FriendMessageInfoData u_friend_message;
    }


    public class FriendMessageInfoData
    {
        public byte alert_flag;
        public byte delete_count_flag;
        /// <summary>
        /// Signed 64-bit like FriendMessageListData.message_no, so the two compare directly once
        /// HasValue is true.
        /// </summary>
        public Nullable<Int64> max_message_no;
        public Dictionary<string, FriendMessageListData> list;
    }


    public class FriendMessageListData
    {
        public Int64 message_no;
        public UInt32 partner_player_id;
        public string message;
		public DateTime in_date;

	}
}
