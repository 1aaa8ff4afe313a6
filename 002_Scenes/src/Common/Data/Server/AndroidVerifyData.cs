/*
 * A purchase token together with a user status, a present box and a bonus flag.
 */
using Common.Data.Server.Common;
using Common.Data.Client;
namespace Common.Data.Server
{
	public class AndroidVerifyData
	{
		public string	purchase_token;
		
		public StatusInfoData	u_status;
		
		public byte		bonus_flag;
		
		public PresentBoxInfoData	u_box;	
	}
}
