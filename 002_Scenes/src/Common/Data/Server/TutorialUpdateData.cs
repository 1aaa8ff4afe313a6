/*
 * Carries item event info and saved item info for a tutorial update.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class TutorialUpdateData
    {
        public GetItemInfoListData item_event_info;
        public ItemSaveInfoData item_save_info;
    }
}
