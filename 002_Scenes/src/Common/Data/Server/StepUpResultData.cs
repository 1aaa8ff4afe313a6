/*
 * Carries step-up scout state as a two-level string-keyed map, plus item event, reward and saved
 * item info.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class stepupResultData
	{
		public Dictionary<string, Dictionary<string, BasicScoutStepUpData>> u_scout_stepup;
		public GetItemInfoListData item_event_info;
		public GetItemInfoListData reward_item_event_info;
		public ItemSaveInfoData item_save_info;
        
	}
}
