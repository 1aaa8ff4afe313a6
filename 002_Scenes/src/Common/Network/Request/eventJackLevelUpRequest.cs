using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// じゃっくイベント必要Pt軽減APIのリクエストクラス
	/// </summary>
	public class eventJackLevelUpRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventJackLevelUpRequest(
			ushort eventId_
		)
			: base()
		{
			//URL生成
			url = urlHead() + "/api/event/jack/levelup.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The body is built once, in the constructor, as {"event_id":N}.
			param.event_id = eventId_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventJackLevelUp;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventJackLevelUpRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// This field name is the JSON key the level-up endpoint reads.
			/// </summary>
			public ushort event_id;
		}
	}
}
