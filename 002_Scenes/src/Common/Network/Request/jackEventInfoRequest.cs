using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// じゃっくイベント情報取得APIのリクエストクラス
	/// </summary>
	public class jackEventInfoRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private jackEventInfoRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public jackEventInfoRequest(
			ushort event_id_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/jack/info.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The body is built once, in the constructor. Setting event_id later would not change
			// bodyJson.
			param.event_id = event_id_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.jackEventInfo;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~jackEventInfoRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The JSON key is "event_id", taken from this field name. Renaming the field breaks
			/// the request body.
			/// </summary>
			public ushort event_id;
		}
	}

}
