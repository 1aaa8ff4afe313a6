/*
 * Builds the bingo cardsave request. The constructor points url at the cardsave endpoint,
 * serializes the event id, bingo type and difficulty into bodyJson, and tags the request with
 * apiAccessType.eventBingoAdditional.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(ビンゴゲームイベント)_ビンゴ情報追加ボードAPI
	/// </summary>
	public class eventBingoAdditionalRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventBingoAdditionalRequest(
			ushort eventId_,
			byte bingoType_,
			byte bingoDifficulty_
		) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/bingo/cardsave.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.event_id = eventId_;
			// bingoType_ is sent under the JSON key place_id, because LitJson names keys after the
			// field, not the constructor parameter.
			param.place_id = bingoType_;
			param.bingo_difficulty = bingoDifficulty_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventBingoAdditional;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventBingoAdditionalRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort event_id;
			public byte place_id;
			public byte bingo_difficulty;
		}
	}
}
