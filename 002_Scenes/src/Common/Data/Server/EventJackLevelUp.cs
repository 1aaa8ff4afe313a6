/*
 * Carries an updated user status and a string-keyed map of EventJackSeal entries.
 */
using System.Collections.Generic;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class EventJackLevelUp
    {
        public StatusInfoData u_status;
        public Dictionary<string, EventJackSeal> u_event_jack_seal;
    }
}
