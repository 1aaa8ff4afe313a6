using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// ツアーを強制終了APIのリクエストクラス
	/// </summary>
	public class tourDeleteRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private tourDeleteRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public tourDeleteRequest(
			ushort event_id_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/tour/delete.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The id is copied before serialization. Later changes to the object are not sent.
			param.event_id = event_id_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.tourDelete;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~tourDeleteRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The JSON key "event_id" comes from this field name.
			/// </summary>
			public ushort event_id;
		}
	}

}
