/*
 * Carries user status, a bonus flag byte and present box info.
 */
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class IosVerifyData
    {
        public StatusInfoData u_status;
        public byte bonus_flag;
        public PresentBoxInfoData u_box;
    }
}
