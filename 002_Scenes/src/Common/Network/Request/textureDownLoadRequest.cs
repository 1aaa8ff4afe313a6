namespace Common.Network.Request
{
	/// <summary>
	/// テクスチャのダウンロード (リソースURLヘッドからの相対パス)
	/// </summary>
	public class textureDownLoadRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public textureDownLoadRequest(string path_)
			: base()
		{
			//URL生成
			url = urlResourceHead() + path_;
			//アクセスタイプを設定
			accessType = AccessType.get;
			// A plain image file: no API headers, the reply is read as a texture.
			useHeaderData = false;
			resourceType = ResourceType.image;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~textureDownLoadRequest()
		{
		}
	}

}
