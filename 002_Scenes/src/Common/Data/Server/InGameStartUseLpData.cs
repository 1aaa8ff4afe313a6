/*
 * Holds an updated user status together with a hash string.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class InGameStartUseLpData
    {
        public StatusInfoData u_status;
        public string hash;
    }
}
