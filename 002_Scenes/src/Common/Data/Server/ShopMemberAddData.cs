/*
 * Holds a single user status object with no other fields.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class ShopMemberAddData
    {
        public StatusInfoData u_status;
    }
}
