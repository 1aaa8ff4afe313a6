/*
 * Holds user status and a two-level string-keyed map of user event story entries.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class StoryEventOpenData
    {
        public StatusInfoData u_status;
        public Dictionary<string, Dictionary<string, UserEventStoryData>> u_story_event_episode_event_point;
    }
}
