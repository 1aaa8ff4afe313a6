using System;
using System.Collections;
using Common.Data.Server;
using Scenes.Common;
using Scenes.Event;
using Xunit;

public class EventBingoTests
{
	[Fact]
	public void TheBingoServerBuildsTheCardsResetsAndStepsUpAndAStepUpWithoutDiscsGoesBackToTheTitle()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"u_status\":{\"coin\":1000,\"disc_free\":6}}}");
		const string kCard = "{\"1\":{\"place_id\":1,\"bingo_difficulty\":2,\"step_up\":1,\"task_ids\":\"1,2,3,4,5,6,7,8,9\",\"song_group_ids\":\"10,11,12,13,14,15,16,17,18\",\"clear_square_ids\":\"0,4\",\"task_value_object\":\"{\\\"2\\\":{\\\"score\\\":1500,\\\"count\\\":3,\\\"clear_song_id\\\":[10,11]}}\"}}";
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				server.On("/api/event/bingo/info.json", "{\"status_code\":200,\"u_event_bingo\":{\"kumacaron_red\":2},\"u_event_bingo_card\":" + kCard + "}");
				server.On("/api/event/bingo/cardsave.json", "{\"status_code\":200,\"u_event_bingo_card\":" + kCard.Replace("\"step_up\":1", "\"step_up\":2") + ",\"u_status\":{}}");
				server.On("/api/event/bingo/reset.json", "{\"status_code\":200,\"u_event_bingo_card\":{},\"u_status\":{\"coin\":900}}");
				server.On("/api/event/bingo/stepup.json", "{\"status_code\":200,\"u_event_bingo_card\":" + kCard.Replace("\"step_up\":1", "\"step_up\":3") + ",\"u_status\":{\"disc_free\":4}}");
				// The bingo screen's server as its start makes it; its windows set each request up after init and poll it, once a frame.
				Type serverType = Inner.T(typeof(Event), "EventBingo+EventBingoServer");
				object bingo = Inner.New(serverType);
				object set = Inner.Get(Inner.Get(bingo, "val"), "set");
				IDictionary cards = (IDictionary)Inner.Get(Inner.Get(Inner.Get(bingo, "val"), "get"), "cardData");
				Inner.Set(set, "eventId", (ushort)3);
				Action<string, object[]> submit = (kind, values) =>
				{
					Inner.Call(bingo, "init", Enum.Parse(Inner.T(serverType, "eType"), kind));
					Inner.Set(set, values);
					Assert.True(Game.RunUntil(() => (bool)Inner.Call(bingo, "submit")));
				};

				submit("kGetData", new object[0]);
				Assert.Equal("{\"event_id\":3}", server.requests[0].body);
				Assert.Equal(2u, ((EventBingoData)Inner.Get(bingo, "data")).u_event_bingo.kumacaron_red);
				// The card panel of place 1: nine tasks, the cleared squares, the task values.
				Event.EventBingoPanelManager.EventBingoPanelManagerData card = (Event.EventBingoPanelManager.EventBingoPanelManagerData)cards[1];
				Assert.Equal((2, 1, 1), (card.difficulty, card.placeId, card.stepUp));
				Assert.True(card.getData(0).isClear && card.getData(4).isClear && !card.getData(1).isClear);
				Assert.Equal(11, card.getData(1).taskData);
				Assert.Equal(1500u, card.parse[2].score);
				Assert.Equal(new ushort[] { 10, 11 }, card.parse[2].clearIdList);

				submit("kSetBingoData", new object[] { "venus", 1, "difficulty", 2 });
				Assert.Equal("{\"event_id\":3,\"place_id\":1,\"bingo_difficulty\":2}", server.requests[1].body);
				Assert.Equal(2, ((Event.EventBingoPanelManager.EventBingoPanelManagerData)cards[1]).stepUp);
				// A paid reset takes the coins and drops the place's card.
				submit("kSendReset", new object[] { "venus", 1, "conins", 100u });
				Assert.Equal("{\"event_id\":3,\"place_id\":1,\"consume_coin\":100}", server.requests[2].body);
				Assert.Equal(900u, DataManager.userStatus.coin);
				Assert.False(cards.Contains(1));
				submit("kBingStepUp", new object[] { "venus", 1, "nextStep", (byte)3 });
				Assert.Equal("{\"event_id\":3,\"place_id\":1,\"step_up\":3}", server.requests[3].body);
				Assert.Equal(4, DataManager.userStatus.disc_free);
				Assert.Equal(3, ((Event.EventBingoPanelManager.EventBingoPanelManagerData)cards[1]).stepUp);

				// A step-up without the discs it needs: 471, whose window sends the bingo screen back to the title.
				server.On("/api/event/bingo/stepup.json", r => (200, "{\"status_code\":471}"));
				Inner.Call(bingo, "init", Enum.Parse(Inner.T(serverType, "eType"), "kBingStepUp"));
				Assert.True(dialogs.Refused(bingo));
			}
		}
		finally
		{
			DataManager.basicInfoData = saved;
			Game.Frames(2);
		}
	}
}
