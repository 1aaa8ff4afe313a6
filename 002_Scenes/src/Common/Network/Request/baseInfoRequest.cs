namespace Common.Network.Request
{
	/// <summary>
	/// 基盤情報
	/// </summary>
	public class baseInfoRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public baseInfoRequest()
			: base()
		{
			//URL生成
			url = urlHead() + "/api/info/basic.json";
			//アクセスタイプを設定
			accessType = AccessType.get;
			// The static info's emergency flag says whether the server sends this reply gzipped.
			if (Scenes.Common.DataManager.staticInfoData != null && Scenes.Common.DataManager.staticInfoData.emergency_flag != null
				&& Scenes.Common.DataManager.staticInfoData.emergency_flag.info_basic_gzip_flag != 0)
			{
				resourceType = ResourceType.gZipJson;
			}

			//APIタイプを設定
			apiType = (byte)apiAccessType.baseInfo;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~baseInfoRequest()
		{
		}
	}

}
