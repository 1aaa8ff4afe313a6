using Common.Data.Server;
using Common.Network.Request;
using LitJson;
using Scenes.Common;
using Xunit;

public class ScoutTests
{
	// One card 301 drawn: the server's save info holds the new card and the discs left.
	const string kDraw = "\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":1,\"type\":1,\"id\":301}}}," +
		"\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"disc_free\":50,\"scout_ticket\":3,\"card_max\":10}," +
		"\"u_card\":{\"4\":{\"card_no\":4,\"card_id\":301,\"card_level\":1,\"skill_level\":1}},\"u_card_album\":{\"301\":{\"card_id\":301}}}";

	[Fact]
	public void ADrawAddsTheCardsAndSpendsTheDiscsOrTickets()
	{
		Game.Start();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/scout/result.json", "{\"status_code\":200," + kDraw + "}");
			ScoutResultData got = null;
			// What the scout's result callback does with the reply: new-card check first, then the update.
			bool isNew = false;
			Assert.Null(Game.Request((done, failed) => NetworkManager.scoutResultAccess(new scoutResultRequest(5, 1, 1, 1, 50), d =>
			{
				got = d;
				isNew = !DataManager.isHadCard(d.item_event_info.get_item_list["1"].id.Value);
				DataManager.dataUpdate(d.item_save_info);
				done();
			}, failed)));
			JsonData body = JsonMapper.ToObject(server.requests[0].body);
			Assert.Equal(5, (int)body["scout_id"]);
			Assert.Equal(50, (int)body["consume"]);
			Assert.True(isNew);
			Assert.Equal(301, DataManager.hardCardInfo(4).card_id);
			Assert.Equal(4, DataManager.haveCardCount);
			Assert.Equal(50, DataManager.userStatus.disc_total());

			// A step-up draw also keeps the step reached; a nominated draw maps into the same result.
			server.On("/api/scout/stepupresult.json", "{\"status_code\":200,\"u_scout_stepup\":{\"5\":{\"2\":{\"scout_id\":5,\"scout_stepup_id\":2,\"stepup_count\":3}}}," + kDraw + "}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.stepupResultAccess(new stepupResultRequest(5, 2, 2, 1, 1, 50), d =>
			{
				DataManager.userData.u_scout_stepup = d.u_scout_stepup;
				done();
			}, failed)));
			Assert.Equal(3, DataManager.userData.u_scout_stepup["5"]["2"].stepup_count);
			server.On("/api/scout/nominate.json", "{\"status_code\":200," + kDraw.Replace("\"scout_ticket\":3", "\"scout_ticket\":2") + "}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.nominateScoutResultAccess(new nominateScoutResultRequest(301, 1), d =>
			{
				got = d;
				DataManager.dataUpdate(d.item_save_info);
				done();
			}, failed)));
			Assert.Equal((ushort?)301, got.item_event_info.get_item_list["1"].id);
			Assert.Equal(2, DataManager.userStatus.scout_ticket);
		}
	}

	[Fact]
	public void TooFewDiscsFailsAndGrantsNothing()
	{
		Game.Start();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/scout/result.json", "{\"status_code\":471}");
			ErrorObject error = Game.Request((done, failed) => NetworkManager.scoutResultAccess(new scoutResultRequest(5, 1, 10, 1, 500), d => done(), failed));
			Assert.Equal(ConstManager.kNetworkStatusCode471, error.errorType);
			Assert.Equal(15, error.apiType);
			Assert.Equal(3, DataManager.haveCardCount);
			Assert.Equal(100, DataManager.userStatus.disc_total());
		}
	}
}
