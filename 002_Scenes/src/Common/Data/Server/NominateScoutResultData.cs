/*
 * Carries the item event info and saved item info of a nominate scout.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class NominateScoutResultData
	{
        public GetItemInfoListData item_event_info;
		public ItemSaveInfoData item_save_info;
		
	}
}
