/*
 * Builds the bingo exchange request. The constructor sets url to the exchange endpoint and
 * serializes the event id, a byte exchange id and three consumption amounts into bodyJson. It then
 * tags the request with apiAccessType.eventBingoExchange.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 戦闘服_サルイベント(ビンゴゲームイベント)_くま告白交換API
	/// </summary>
	public class eventBingoExchangeRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public eventBingoExchangeRequest(
			ushort eventid_,
			byte exchangeid_,
			uint consume_kumacaron_red_,
			uint consume_kumacaron_yellow_,
			uint consume_kumacaron_blue_
		) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/bingo/exchange.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.event_id = eventid_;
			param.exchange_id = exchangeid_;
			// The three consumption amounts go out as unsigned ints exactly as passed. The
			// constructor makes no check against the player's holdings.
			param.consume_kumacaron_red = consume_kumacaron_red_;
			param.consume_kumacaron_yellow = consume_kumacaron_yellow_;
			param.consume_kumacaron_blue = consume_kumacaron_blue_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.eventBingoExchange;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventBingoExchangeRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort event_id;
			/// <summary>
			/// exchange_id is a byte, so only ids from 0 to 255 can be sent.
			/// </summary>
			public byte exchange_id;
			public uint consume_kumacaron_red;
			public uint consume_kumacaron_yellow;
			public uint consume_kumacaron_blue;
		}
	}
}
