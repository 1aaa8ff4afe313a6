/// <summary>
/// サーバーから返ってくるエラータイプ
/// </summary>

namespace PrideRia
{
	namespace NetworkDefine
	{
		/// <summary>
		/// OK is 0, so a default-initialized ErrorType reads as no error.
		/// </summary>
		public enum ErrorType
		{
			OK = 0,				// 正常
			Other,				// その他(ダイアログだけ)
			ReturnToTitle,		// タイトルに戻る
			OpenURL,			// URLを開く
			TimeOut				// タイムアウト時
		}
	}
}
