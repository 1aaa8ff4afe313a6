/*
 * Holds a single user status object.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class ShopLpRecoveryData
    {
        public StatusInfoData u_status;
    }
}
