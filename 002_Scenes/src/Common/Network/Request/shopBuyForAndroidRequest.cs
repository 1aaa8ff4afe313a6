using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// Android購入検証APIのリクエストクラス
	/// </summary>
	public class shopBuyForAndroidRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private shopBuyForAndroidRequest()
			: base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public shopBuyForAndroidRequest(string purchase_data_,string signature_)
			: base()
		{
			//URL生成
			url = urlHead() + "/api/shop/androidverify.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			// The body is serialized here, inside the constructor, so both values must be set
			// before this point. Changing them on the object afterwards would not reach the
			// request.
			param.purchase_data = purchase_data_;
			param.signature = signature_;
			// LitJson builds the body from the public fields of RequestParam, such as
			// {"purchase_data":"...","signature":"..."}. A null argument is written as a JSON
			// null.
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.shopBuyForAndroid;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~shopBuyForAndroidRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			/// <summary>
			/// These field names are the JSON keys the verify endpoint reads. Renaming a field
			/// changes the request that is sent.
			/// </summary>
			public string purchase_data;
			public string signature;
		}
	}

}
