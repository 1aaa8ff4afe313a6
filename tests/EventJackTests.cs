using System;
using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
using Scenes.Event;
using Xunit;

public class EventJackTests
{
	[Fact]
	public void InfoHelpAndLevelUpAndTheSealsOfTheLatestJack()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		long clock = TimeManager.virtualNowTime();
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"master\":{\"m_event_jack\":{"
			+ "\"4\":{\"event_id\":4,\"op_date\":\"2019-12-01 00:00:00\",\"ed_date\":\"2019-12-10 00:00:00\"},"
			+ "\"5\":{\"event_id\":5,\"op_date\":\"2020-01-01 00:00:00\",\"ed_date\":\"2020-01-10 00:00:00\"}}},\"user\":{\"u_status\":{}}}");
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/event/jack/info.json", "{\"status_code\":200,\"info\":{\"total_defeat_count\":3,\"list\":{\"a\":{\"seq\":2,\"jack_enter_no\":77,\"help_flag\":0}}},\"log\":{\"list\":{\"b\":{\"seq\":1,\"result_status\":1}}}}");
			server.On("/api/event/jack/help.json", "{\"status_code\":200}");
			server.On("/api/event/jack/levelup.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":1},\"u_event_jack_seal\":{\"4\":{\"event_id\":4,\"seal\":3},\"5\":{\"event_id\":5,\"seal\":12}}}");
			ErrorObject error;
			EventJackData jack = Game.Reply<EventJackData>((ok, fail) => NetworkManager.jackEventDataAccess(new jackEventInfoRequest(5), ok, fail), out error);
			Assert.Equal("{\"event_id\":5}", server.requests[0].body);
			Assert.Equal(3u, jack.info.total_defeat_count);
			Assert.Equal(77, jack.info.list["a"].jack_enter_no);
			Assert.Equal(1, jack.log.list["b"].result_status);

			Game.Reply<bool>((ok, fail) => NetworkManager.jackEventHelpAccess(new jackEventHelpRequest(5, 77), () => ok(true), fail), out error);
			Assert.Null(error);
			Assert.Equal("{\"event_id\":5,\"event_jack_enter_no\":77}", server.requests[1].body);

			// What the seal window stores from a level-up; the seal count read back is the latest started jack's.
			EventJackLevelUp level = Game.Reply<EventJackLevelUp>((ok, fail) => NetworkManager.eventJackLevelUpAccess(new eventJackLevelUpRequest(5), ok, fail), out error);
			DataManager.discUpdate(level.u_status);
			DataManager.userData.u_event_jack_seal = level.u_event_jack_seal;
			Assert.Equal(1, DataManager.userStatus.disc_free);
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 5)));
			Assert.Equal(12, Event.EventJackSealManager.getSealCount());
			Assert.Equal(3, Event.EventJackSealManager.getSealCount(4));

			// Info for a jack that is over: 469, on which the jack screen stays (action 3).
			server.On("/api/event/jack/info.json", r => (200, "{\"status_code\":469}"));
			jack = Game.Reply<EventJackData>((ok, fail) => NetworkManager.jackEventDataAccess(new jackEventInfoRequest(4), ok, fail), out error);
			Assert.Null(jack);
			Assert.Equal(51, error.apiType);
			Assert.Equal(3, ErrorManager.errorAction(error));
		}
		TimeManager.virtualNowTimeSet(clock);
		DataManager.basicInfoData = saved;
	}
}
