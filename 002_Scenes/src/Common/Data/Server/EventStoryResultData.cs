/*
 * Carries the item event info and saved item info for a story result.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class EventStoryResultData
    {
        public GetItemInfoListData item_event_info;
		public ItemSaveInfoData item_save_info;
		
	}
}
