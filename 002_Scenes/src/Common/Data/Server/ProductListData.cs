using UnityEngine;

namespace Common.Data.Server
{
	/// <summary>
	/// One shop product row from the server. The byte and ushort fields cap the ID at 255 and the
	/// price and count at 65535.
	/// </summary>
	public class ProductListData
	{
		public byte product_id;						// 商品ID
		public string platform_product_id;			// プラットフォーム商品ID
		public byte icon_v_id;						// アイコン表示ID
		public ushort price;						// 価格
		public ushort num;							// 個数
		public uint sort_no;						// 並び順
		public byte special_shop_flag;				// 特別ショップフラグ
	}
}
