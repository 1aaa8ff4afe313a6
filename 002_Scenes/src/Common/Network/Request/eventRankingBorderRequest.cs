using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// イベントランキングの順位ボーダー情報取得APIのリクエストクラス
	/// </summary>
	public class eventRankingBorderRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private eventRankingBorderRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventRankingBorderRequest(
			byte event_type_,
			ushort event_id_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/borderpoint.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The event type is sent next to the id, so the same id can be asked about for
			// different event kinds.
			param.event_type = event_type_;
			param.event_id = event_id_;
			// The body looks like {"event_type":N,"event_id":N}.
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventRankingBorder;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventRankingBorderRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The field names become the JSON keys. Type widths limit the values to byte and
			/// ushort ranges.
			/// </summary>
			public byte event_type;
			public ushort event_id;
		}
	}

}
