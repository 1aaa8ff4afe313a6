using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// メンテナンスチェック
	/// </summary>
	public class maintenanceCheckRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public maintenanceCheckRequest()
			: base()
		{
			//URL生成
			url = urlHead() + "/api/info/maintecheck.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//APIタイプを設定
			apiType = (byte)apiAccessType.maintenanceCheck;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~maintenanceCheckRequest()
		{
		}
	}

}
