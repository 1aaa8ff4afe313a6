/*
 * An id string, a byte login count and an asset bundle name.
 */
using Common.Data.Client;
using Common.Data.Server;

namespace Common.Data.Client
{
	public class SpLoginData
	{
		public string	spLoginBonusId;
		
		public byte		loginCount;
		
		public string	assetBundleName;
	}
}
