using System.Collections.Generic;

namespace Common.Network.Request
{
	/// <summary>
	/// シリアルコードアクセスキーURLリクエスト
	/// </summary>
	public class serialUrlSchemeRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public serialUrlSchemeRequest
			(
			List<string> seriallist_
			)
			: base()
		{
			//URL生成
			url = urlHead() + "/api/serial/urlscheme.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The list reference is serialized right away. An empty list gives "serial_list":[],
			// and a null list gives "serial_list":null.
			param.serial_list = seriallist_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.SerialUrlScheme;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~serialUrlSchemeRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The JSON key is "serial_list". It differs from the constructor argument name, so
			/// keep this field name as it is.
			/// </summary>
			public List<string> serial_list;
		}
	}
}
