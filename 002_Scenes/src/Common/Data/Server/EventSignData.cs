/*
 * Carries sign event user entries, grid and random reward info, and saved item info;
 * SignRewardData holds the random reward's string-keyed item list and its icon ids.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class EventSignData
    {
        public Dictionary<string, UserEventSignData> u_event_sign;
        public GetItemInfoListData reward_grid_event_info;
        public SignRewardData reward_random_event_info;
        public ItemSaveInfoData item_save_info;
    }

    public class SignRewardData
    {
        public Dictionary<string, ItemList> get_item_list;
        public byte reward_random_icon_id;
        public byte reward_random_icon_v_id;
    }
}
