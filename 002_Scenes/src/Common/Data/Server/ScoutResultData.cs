/*
 * Carries the scout's item event info, separate reward item info, and saved item info.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class ScoutResultData
    {
        public GetItemInfoListData item_event_info;
        public GetItemInfoListData reward_item_event_info;
        public ItemSaveInfoData item_save_info;
	}
}
