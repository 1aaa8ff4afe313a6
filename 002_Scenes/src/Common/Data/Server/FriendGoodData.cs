/*
 * Carries friend points gained, the remaining good count and saved item info.
 */
using System;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class FriendGoodData
    {
        public UInt16 get_friend_point;
        public byte good_rest_number;
        public ItemSaveInfoData item_save_info;
    }
}
