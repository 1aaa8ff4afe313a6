/*
 * Carries an updated user status together with event boost time data.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class EventGfBoostData
	{
		public StatusInfoData u_status;
		public EventBoostTimeData u_event_boost_time;
		
	}
}
