/*
 * Builds the tour start request. A private parameterless constructor leaves the five-argument
 * constructor as the only public entry. That constructor sets url to the tour save endpoint,
 * serializes the event id, difficulty, tour type, unit number and unit HP into bodyJson, and tags
 * the request with apiAccessType.tourStart.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// ツアー開始APIのリクエストクラス
	/// </summary>
	public class tourStartRequest : RequestBase
	{
		/// <summary>
		/// normalConstructor の利用を強制したいためコンストラクタをprivateにしている
		/// </summary>
		private tourStartRequest() : base()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public tourStartRequest(
			ushort event_id_,
			byte event_tour_difficulty_,
			byte event_tour_type_,
			byte unit_no_,
			uint unit_hp_
			) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/tour/save.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.event_id = event_id_;
			param.event_tour_difficulty = event_tour_difficulty_;
			param.event_tour_type = event_tour_type_;
			param.unit_no = unit_no_;
			// The unit's HP is sent as an unsigned int exactly as the caller passes it; this class
			// does no range check.
			param.unit_hp = unit_hp_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.tourStart;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~tourStartRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort event_id;
			public byte event_tour_difficulty;
			public byte event_tour_type;
			public byte unit_no;
			public uint unit_hp;
		}
	}

}
