namespace Common.Network.Request
{
	/// <summary>
	/// リソースファイルのダウンロード (リソースURLヘッドからの相対パス)
	/// </summary>
	public class resourceDownLoadRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public resourceDownLoadRequest(string path_)
			: base()
		{
			//URL生成
			url = urlResourceHead() + path_;
			//アクセスタイプを設定
			accessType = AccessType.get;
			// A plain file from the resource server: no API headers, the reply is the raw bytes.
			useHeaderData = false;
			resourceType = ResourceType.binary;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~resourceDownLoadRequest()
		{
		}
	}

}
