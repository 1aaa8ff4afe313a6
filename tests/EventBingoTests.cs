using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
using Scenes.Event;
using Xunit;

public class EventBingoTests
{
	[Fact]
	public void InfoCardSaveResetStepUpAndExchangeAndAStepUpWithoutDiscs()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"u_status\":{}}}");
		const string kCard = "{\"1\":{\"place_id\":1,\"bingo_difficulty\":2,\"step_up\":1,\"task_ids\":\"1,2,3,4,5,6,7,8,9\",\"song_group_ids\":\"10,11,12,13,14,15,16,17,18\",\"clear_square_ids\":\"0,4\",\"task_value_object\":\"{\\\"2\\\":{\\\"score\\\":1500,\\\"count\\\":3,\\\"clear_song_id\\\":[10,11]}}\"}}";
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/event/bingo/info.json", "{\"status_code\":200,\"u_event_bingo\":{\"kumacaron_red\":2},\"u_event_bingo_card\":" + kCard + "}");
			server.On("/api/event/bingo/cardsave.json", "{\"status_code\":200,\"u_event_bingo_card\":" + kCard + ",\"u_status\":{}}");
			server.On("/api/event/bingo/reset.json", "{\"status_code\":200,\"u_event_bingo_card\":{},\"u_status\":{\"coin\":900}}");
			server.On("/api/event/bingo/stepup.json", "{\"status_code\":200,\"u_event_bingo_card\":" + kCard + ",\"u_status\":{\"disc_free\":4}}");
			server.On("/api/event/bingo/exchange.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{}},\"item_save_info\":{}}");
			ErrorObject error;
			EventBingoData bingo = Game.Reply<EventBingoData>((ok, fail) => NetworkManager.eventBingoGetDataAccess(new eventBingoGetDataRequest(3), ok, fail), out error);
			Assert.Equal("{\"event_id\":3}", server.requests[0].body);
			Assert.Equal(2u, bingo.u_event_bingo.kumacaron_red);

			// The card panel the bingo screen builds from the card: nine tasks, cleared squares, the task values.
			Event.EventBingoPanelManager.EventBingoPanelManagerData card = new Event.EventBingoPanelManager.EventBingoPanelManagerData();
			card.init(bingo.u_event_bingo_card["1"]);
			Assert.Equal((2, 1, 1), (card.difficulty, card.placeId, card.stepUp));
			Assert.True(card.getData(0).isClear && card.getData(4).isClear && !card.getData(1).isClear);
			Assert.Equal(11, card.getData(1).taskData);
			Assert.Equal(1500u, card.parse[2].score);
			Assert.Equal(new ushort[] { 10, 11 }, card.parse[2].clearIdList);

			Game.Reply<EventBingoCardDataSingle>((ok, fail) => NetworkManager.eventBingoAdditionalAccess(new eventBingoAdditionalRequest(3, 1, 2), ok, fail), out error);
			Assert.Equal("{\"event_id\":3,\"place_id\":1,\"bingo_difficulty\":2}", server.requests[1].body);
			DataManager.uStatusUpdate(Game.Reply<EventBingoCardDataSingle>((ok, fail) => NetworkManager.eventBingoResetAccess(new eventBingoResetRequest(3, 1, 100), ok, fail), out error).u_status);
			Assert.Equal("{\"event_id\":3,\"place_id\":1,\"consume_coin\":100}", server.requests[2].body);
			Assert.Equal(900u, DataManager.userStatus.coin);
			DataManager.uStatusUpdate(Game.Reply<EventBingoCardDataSingle>((ok, fail) => NetworkManager.eventBingoStepUpAccess(new eventBingoStepUpRequest(3, 1, 2), ok, fail), out error).u_status);
			Assert.Equal("{\"event_id\":3,\"place_id\":1,\"step_up\":2}", server.requests[3].body);
			Assert.Equal(4, DataManager.userStatus.disc_free);
			EventBingoExchange exchange = Game.Reply<EventBingoExchange>((ok, fail) => NetworkManager.eventBingoExchangeAccess(new eventBingoExchangeRequest(3, 2, 1, 0, 0), ok, fail), out error);
			Assert.Equal("{\"event_id\":3,\"exchange_id\":2,\"consume_kumacaron_red\":1,\"consume_kumacaron_yellow\":0,\"consume_kumacaron_blue\":0}", server.requests[4].body);
			Assert.Empty(exchange.item_event_info.get_item_list);

			// A step-up without the discs it needs: 471, on which the bingo screen returns to the title (action 1).
			server.On("/api/event/bingo/stepup.json", r => (200, "{\"status_code\":471}"));
			Assert.Null(Game.Reply<EventBingoCardDataSingle>((ok, fail) => NetworkManager.eventBingoStepUpAccess(new eventBingoStepUpRequest(3, 1, 3), ok, fail), out error));
			Assert.Equal(78, error.apiType);
			Assert.Equal(1, ErrorManager.errorAction(error));
		}
		DataManager.basicInfoData = saved;
	}
}
