using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// じゃっくイベント救援実行APIのリクエストクラス
	/// </summary>
	public class jackEventHelpRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private jackEventHelpRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public jackEventHelpRequest(
			ushort event_id_,
			long event_jack_enter_no_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/jack/help.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The enter number is a long, so ids larger than the int range still travel intact in
			// the JSON body.
			param.event_id = event_id_;
			param.event_jack_enter_no = event_jack_enter_no_;
			// The body looks like {"event_id":N,"event_jack_enter_no":N}. Both values are fixed
			// when the request is constructed.
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.jackEventHelp;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~jackEventHelpRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// The field names here are the JSON keys the help endpoint reads. They must match the
			/// server's names exactly.
			/// </summary>
			public ushort event_id;
			public long event_jack_enter_no;
		}
	}

}
