using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 選挙の総好感度倍率取得APIのリクエストクラス
	/// </summary>
	public class eventGfBoostRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private eventGfBoostRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventGfBoostRequest(
			byte event_type_,
			ushort event_id_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/boost.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The event type and id are both serialized into the body below.
			param.event_type = event_type_;
			param.event_id = event_id_;
			// The body looks like {"event_type":N,"event_id":N}.
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventGfBoost;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventGfBoostRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The field names become JSON keys. Renaming a field breaks the request to the boost
			/// endpoint.
			/// </summary>
			public byte event_type;
			public ushort event_id;
		}
	}

}
