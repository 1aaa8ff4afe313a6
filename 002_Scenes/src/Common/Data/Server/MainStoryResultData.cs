/*
 * Carries item event info, saved item info and a two-level string-keyed map of user song entries.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class MainStoryResultData
    {
        public GetItemInfoListData item_event_info;
        public ItemSaveInfoData item_save_info;
        public Dictionary<string, Dictionary<string, SongListData>> u_song;
    }
}
