/*
 * Carries the item event info and saved item info of a love story result.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class LoveStoryResultData
    {
        public GetItemInfoListData item_event_info;
        public ItemSaveInfoData item_save_info;
    }
}
