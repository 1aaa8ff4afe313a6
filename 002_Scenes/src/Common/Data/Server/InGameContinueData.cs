/*
 * Holds a single user status object and nothing else.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class InGameContinueData
    {
        public StatusInfoData u_status;
    }
}
