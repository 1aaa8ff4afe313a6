namespace Common.Network.Request
{
	/// <summary>
	/// 低更新頻度情報
	/// </summary>
	public class lowInfoRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public lowInfoRequest()
			: base()
		{
			//URL生成
			url = urlHead() + "/api/info/low.json";
			//アクセスタイプを設定
			accessType = AccessType.get;
			// The static info's emergency flag says whether the server sends this reply gzipped.
			if (Scenes.Common.DataManager.staticInfoData != null && Scenes.Common.DataManager.staticInfoData.emergency_flag != null
				&& Scenes.Common.DataManager.staticInfoData.emergency_flag.info_low_gzip_flag != 0)
			{
				resourceType = ResourceType.gZipJson;
			}

			//APIタイプを設定
			apiType = (byte)apiAccessType.lowInfo;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~lowInfoRequest()
		{
		}
	}

}
