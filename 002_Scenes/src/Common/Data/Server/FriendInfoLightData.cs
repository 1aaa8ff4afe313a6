/*
 * Light friend summary of counts and a new-request flag byte.
 */
using System;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class FriendInfoLightData
    {
        public byte message_count;
        public UInt16 friend_requested_count;
        public byte friend_requested_new_flag;

        /// <summary>
        /// friend_requested_new_flag の値
        /// </summary>
        public enum requested_new_flg
        {
            /// <summary>
            /// Only ON is defined, so any other flag value has no named member.
            /// </summary>
            ON = 1,
        }
    }
}
