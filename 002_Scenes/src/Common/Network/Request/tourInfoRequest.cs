using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// ツアー情報を取得できるAPIのリクエストクラス
	/// </summary>
	public class tourInfoRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private tourInfoRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public tourInfoRequest(
			ushort event_id_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/tour/info.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The id is copied before serialization. The body is never rebuilt after construction.
			param.event_id = event_id_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.tourInfoGet;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~tourInfoRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The JSON key "event_id" comes from this field name, so renaming the field changes
			/// the request.
			/// </summary>
			public ushort event_id;
		}
	}

}
