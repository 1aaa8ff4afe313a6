namespace Common.Network.Request
{
	/// <summary>
	/// テクスチャのダウンロード (完全なURL)
	/// </summary>
	public class textureUrlDownLoadRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public textureUrlDownLoadRequest(string url_)
			: base()
		{
			//URL生成
			url = url_;
			//アクセスタイプを設定
			accessType = AccessType.get;
			// A plain image file: no API headers, the reply is read as a texture.
			useHeaderData = false;
			resourceType = ResourceType.image;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~textureUrlDownLoadRequest()
		{
		}
	}

}
