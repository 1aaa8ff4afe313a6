using System;
using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
using Xunit;

public class EventSignTests
{
	[Fact]
	public void ForwardStoresTheSquareAndTheNextMoveWaitsForTheNextWindow()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		LowFrequencyData savedLow = DataManager.lowFrequencyData;
		long clock = TimeManager.virtualNowTime();
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"public_id\":1,\"tutorial_id\":8,\"u_status\":{},\"u_song\":{}},\"master\":{}}");
		DataManager.lowFrequencyData = new LowFrequencyData();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/event/sign/forward.json", "{\"status_code\":200,\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"forward_count\":3,\"up_date\":\"2020-01-01 10:00:00\"}},\"reward_grid_event_info\":{\"get_item_list\":{}},\"reward_random_event_info\":{\"get_item_list\":{}},\"item_save_info\":{\"u_status\":{\"disc_free\":5}}}");
			ErrorObject error;
			EventSignData move = Game.Reply<EventSignData>((ok, fail) => NetworkManager.signEventAccess(new signEventRequest(1, 1, 3, 0), ok, fail), out error);
			Assert.Equal("{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_flag\":0}", server.requests[0].body);
			DataManager.dataUpdate(move.item_save_info, move.u_event_sign["1"]);
			Assert.Equal(3, DataManager.userData.u_event_sign["1"].grid);
			Assert.Equal(5, DataManager.userStatus.disc_free);

			// Moves are allowed once in each window of the day (9:00-12:00 and 18:00-21:00 here); the last one was at 10:00.
			const string kWindows = "[[9,3],[18,3]]";
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 11, 59, 0)));
			Assert.False(TimeManager.signAdvanceOk(kWindows));
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 12, 0, 0)));
			Assert.False(TimeManager.signAdvanceOk(kWindows));
			TimeManager.nextSignAdvanceTime(kWindows, (hour, minute) => Assert.Equal((6, 0), (hour, minute)));
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 18, 0, 0)));
			Assert.True(TimeManager.signAdvanceOk(kWindows));

			// A VIP move without the item: the server's 471 fails the move and nothing is stored.
			server.On("/api/event/sign/forward.json", r => (200, "{\"status_code\":471}"));
			move = Game.Reply<EventSignData>((ok, fail) => NetworkManager.signEventAccess(new signEventRequest(1, 1, 4, 1), ok, fail), out error);
			Assert.Null(move);
			Assert.Equal(471, error.errorType);
			Assert.Equal(72, error.apiType);
		}
		TimeManager.virtualNowTimeSet(clock);
		DataManager.basicInfoData = saved;
		DataManager.lowFrequencyData = savedLow;
	}
}
