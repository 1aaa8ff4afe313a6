/*
 * Builds the request that exchanges tickets for a chosen card. The constructor sets url to the
 * goticketexchange endpoint, serializes the exchange id, card id and ticket count into bodyJson,
 * and tags the request with apiAccessType.shopSelectiveGiftExchange.
 */
namespace Common.Network.Request
{
    /// <summary>
    /// 選択ギフトの交換を行うAPIのリクエストクラス
    /// </summary>
    public class shopSelectiveGiftExchangeRequest : RequestBase
    {
        public shopSelectiveGiftExchangeRequest(
            ushort goTicketExchangeId_,
            ushort cardId_,
            byte consumeGoTicket_
        )
            : base()
        {
            //URL生成
            url = urlHead() + "/api/shop/goticketexchange.json";
            //アクセスタイプを設定
            accessType = (byte)0;

            //パラメータを設定する
            RequestParam param = new RequestParam();
            param.go_ticket_exchange_id = goTicketExchangeId_;
            param.card_id = cardId_;
            // The consumed ticket count is a byte, so at most 255 tickets can be requested in one
            // exchange.
            param.consume_go_ticket = consumeGoTicket_;
            bodyJson = LitJson.JsonMapper.ToJson(param);

            //APIタイプを設定
            apiType = (byte)apiAccessType.shopSelectiveGiftExchange;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~shopSelectiveGiftExchangeRequest()
        {
        }

        /// <summary>
        /// リクエストパラメータ
        /// </summary>
        private class RequestParam
		{
			public ushort go_ticket_exchange_id;
			public ushort card_id;
			/// <summary>
			/// The JSON keys come from these field names, so renaming a field changes what the
			/// server receives.
			/// </summary>
			public byte consume_go_ticket;
        }
    }
}
