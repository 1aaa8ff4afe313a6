/*
 * Builds the bingo step-up request. The constructor sets url to the stepup endpoint, serializes
 * the event id, bingo type and step value into bodyJson, and tags the request with
 * apiAccessType.eventBingoStepUp.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(ビンゴゲームイベント)_ステップアップAPI
	/// </summary>
	public class eventBingoStepUpRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventBingoStepUpRequest(
			ushort eventId_,
			byte bingoType_,
			byte stepUp_
		) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/bingo/stepup.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.event_id = eventId_;
			// As in the other bingo requests, the bingo type travels under the key place_id.
			param.place_id = bingoType_;
			param.step_up = stepUp_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventBingoStepUp;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventBingoStepUpRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort event_id;
			public byte place_id;
			public byte step_up;
		}
	}
}
