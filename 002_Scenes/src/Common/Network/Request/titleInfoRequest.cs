using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// タイトル情報
	/// </summary>
	public class titleInfoRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public titleInfoRequest()
			: base()
		{
			//URL生成
			url = urlHead() + "/api/info/title.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//APIタイプを設定
			apiType = (byte)apiAccessType.titleInfo;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~titleInfoRequest()
		{
		}
	}

}
