namespace Common.Network.Request
{
	/// <summary>
	/// 静的情報 (APIとリソースの接続先、緊急フラグ)
	/// </summary>
	public class staticConfigRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public staticConfigRequest()
			: base()
		{
			//URL生成
			url = urlHead() + "/api/info/static.json";
			//アクセスタイプを設定
			accessType = AccessType.get;

			//APIタイプを設定
			apiType = (byte)apiAccessType.staticConfig;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~staticConfigRequest()
		{
		}
	}

}
