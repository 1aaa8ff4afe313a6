/*
 * Builds the collabo quiz answer request. The constructor sets url to the answer endpoint,
 * serializes the question id and the chosen answer's string id into bodyJson, and tags the request
 * with apiAccessType.EventCollaboSengokuAnswer.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(コラボクイズゲームイベント)_回答API
	/// </summary>
	public class eventCollaboSengokuAnswerRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventCollaboSengokuAnswerRequest(
			byte questionId_,
			uint answerStrId_
			)
			: base()
		{
			//URL生成
			url = urlHead() + "/api/event/collaboquiz/answer.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// question_id is a byte, so sending ids above 255 would need this field and the
			// constructor parameter widened.
			param.question_id = questionId_;
			param.answer_str_id = answerStrId_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.EventCollaboSengokuAnswer;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventCollaboSengokuAnswerRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public byte question_id;
			public uint answer_str_id;
		}
	}
}
