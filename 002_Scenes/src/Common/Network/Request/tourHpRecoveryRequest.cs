using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// ツアーHP回復APIのリクエストクラス
	/// </summary>
	public class tourHpRecoveryRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private tourHpRecoveryRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public tourHpRecoveryRequest(
			ushort event_id_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/tour/hp.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The body is fixed at construction as {"event_id":N}.
			param.event_id = event_id_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.tourHpRecovery;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~tourHpRecoveryRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The field name is the JSON key the HP endpoint reads.
			/// </summary>
			public ushort event_id;
		}
	}

}
