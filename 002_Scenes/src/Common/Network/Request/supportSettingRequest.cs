using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// サポートカード設定APIのリクエストクラス
	/// </summary>
	public class supportSettingRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public supportSettingRequest(long cardNo_)
			: base()
		{
			//URL生成
			url = urlHead() + "/api/card/support.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The argument cardNo_ is sent under the key "card_no", taken from the field name.
			param.card_no = cardNo_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.supportSetting;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~supportSettingRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// card_no is a long, so the full 64-bit card number is carried.
			/// </summary>
			public long card_no;
		}
	}

}
