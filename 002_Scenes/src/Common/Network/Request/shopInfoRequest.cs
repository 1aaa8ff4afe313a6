using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// ショップ情報を取得できるAPIのリクエストクラス
	/// </summary>
	public class shopInfoRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public shopInfoRequest()
			: base()
		{
			//URL生成
			url = urlHead() + "/api/info/shop.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//APIタイプを設定
			apiType = (byte)apiAccessType.shopInfo;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~shopInfoRequest()
		{
		}
	}

}
