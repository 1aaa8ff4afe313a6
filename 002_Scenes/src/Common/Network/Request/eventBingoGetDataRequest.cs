using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(ビンゴゲームイベント)_ビンゴ情報取得API
	/// </summary>
	public class eventBingoGetDataRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventBingoGetDataRequest(
			ushort eventId_
		) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/bingo/info.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The argument eventId_ becomes the JSON key "event_id".
			param.event_id = eventId_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventBingoGetData;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventBingoGetDataRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// This field name is the JSON key the bingo info endpoint reads.
			/// </summary>
			public ushort event_id;
		}
	}
}
