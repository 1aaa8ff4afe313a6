/*
 * Builds the bingo reset request. The constructor sets url to the reset endpoint, serializes the
 * event id, bingo type and coin cost into bodyJson, and tags the request with
 * apiAccessType.eventBingoReset.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(ビンゴゲームイベント)_リセットAPI
	/// </summary>
	public class eventBingoResetRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventBingoResetRequest(
			ushort eventId_,
			byte bingoType_,
			uint consumeCoin_
		) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/bingo/reset.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.event_id = eventId_;
			param.place_id = bingoType_;
			// The coin cost goes out unchanged as consume_coin, next to place_id, which is taken
			// from bingoType_.
			param.consume_coin = consumeCoin_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventBingoReset;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventBingoResetRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort event_id;
			public byte place_id;
			public uint consume_coin;
		}
	}
}
