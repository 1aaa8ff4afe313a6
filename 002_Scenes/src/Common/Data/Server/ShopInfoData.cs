/*
 * Wraps a master block whose only member is the string-keyed product table, the same type
 * LowFrequencyData uses.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class ShopInfoData
	{
		public ShopInfoMasterData master;
	}

    public class ShopInfoMasterData
    {
        public Dictionary<string, Common.ProductListData> m_product;
    }
}
