/*
 * Builds the sign board forward request. A private parameterless constructor leaves the
 * parameterized constructor as the only public way to create one. That constructor sets url to the
 * forward endpoint, serializes the sign id, sheet id, grid and VIP flag into bodyJson, and tags
 * the request with apiAccessType.signEvent.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// サインボードイベントForwardAPIのリクエストクラス
	/// </summary>
	public class signEventRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private signEventRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public signEventRequest(
			ushort event_sign_id_,
			byte event_sign_sheet_id_,
			byte grid_,
			byte vip_forward_flag_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/sign/forward.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.event_sign_id = event_sign_id_;
			param.event_sign_sheet_id = event_sign_sheet_id_;
			param.grid = grid_;
			// The VIP flag is a byte sent as given; the constructor does not limit it to 0 or 1.
			param.vip_forward_flag = vip_forward_flag_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.signEvent;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~signEventRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort event_sign_id;
			public byte event_sign_sheet_id;
			public byte grid;
			public byte vip_forward_flag;
		}
	}

}
