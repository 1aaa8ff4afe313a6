using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(コラボクイズゲームイベント)_問題文取得API
	/// </summary>
	public class eventCollaboSengokuQuestionRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventCollaboSengokuQuestionRequest() : base()
		{
			//URL生成
			url = urlHead() + "/api/event/collaboquiz/question.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//APIタイプを設定
			apiType = (byte)apiAccessType.EventCollaboSengokuQuestion;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventCollaboSengokuQuestionRequest()
		{
		}
	}
}
