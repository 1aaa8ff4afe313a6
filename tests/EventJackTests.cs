using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using Common.RapData;
using Scenes.Common;
using Scenes.Event;
using Scenes.Menu.SubMenu.Result;
using Xunit;

public class EventJackTests
{
	[Fact]
	public void TheJackServerSortsTheListsTheSealServerStoresTheLevelUpAndAJackThatIsOverKeepsTheScreen()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		long clock = TimeManager.virtualNowTime();
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"master\":{\"m_event_jack\":{"
			+ "\"4\":{\"event_id\":4,\"op_date\":\"2019-12-01 00:00:00\",\"ed_date\":\"2019-12-10 00:00:00\"},"
			+ "\"5\":{\"event_id\":5,\"op_date\":\"2020-01-01 00:00:00\",\"ed_date\":\"2020-01-10 00:00:00\"}}},"
			+ "\"user\":{\"u_status\":{\"disc_free\":5},\"u_event_jack_seal\":{\"4\":{\"event_id\":4,\"seal\":3},\"5\":{\"event_id\":5,\"seal\":4}}}}");
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 5)));
		Event.EventJackSealManager.dispose();
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				server.On("/api/event/jack/info.json", "{\"status_code\":200,\"info\":{\"total_defeat_count\":3,\"list\":{\"a\":{\"seq\":2,\"jack_enter_no\":77},\"b\":{\"seq\":1,\"jack_enter_no\":76}}},"
					+ "\"log\":{\"list\":{\"c\":{\"seq\":1,\"result_status\":1,\"up_date\":\"2020-01-02 00:00:00\"},\"d\":{\"seq\":2,\"result_status\":2,\"up_date\":\"2020-01-04 00:00:00\"}}}}");
				server.On("/api/event/jack/levelup.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":1},\"u_event_jack_seal\":{\"4\":{\"event_id\":4,\"seal\":3},\"5\":{\"event_id\":5,\"seal\":12}}}");
				// The jack screen's server as its start makes it and its update polls it, once a frame.
				Type serverType = Inner.T(typeof(Event), "EventJack+EventJackServer");
				object jack = Inner.New(serverType);
				object kGetData = Enum.Parse(Inner.T(serverType, "eType"), "kGetData");
				Inner.Set(Inner.Get(Inner.Get(jack, "val"), "set"), "eventId", (ushort)5);
				Inner.Call(jack, "init", kGetData);
				Assert.True(Game.RunUntil(() => (bool)Inner.Call(jack, "submit")));
				Assert.True((bool)Inner.Get(jack, "success"));
				Assert.Equal("{\"event_id\":5}", server.requests[0].body);
				object got = Inner.Get(Inner.Get(jack, "val"), "get");
				// Encounters by seq, the log newest first.
				Assert.Equal(new long[] { 76, 77 }, ((List<EventJackInGameInfoData>)Inner.Get(got, "data")).Select(d => d.jack_enter_no));
				Assert.Equal(new byte[] { 2, 1 }, ((List<EventJackLogInfoData>)Inner.Get(got, "log")).Select(l => l.result_status));
				Assert.Equal(3u, Inner.Get(got, "totalDefat"));

				// The seal window's server, made by the seal manager for the latest started jack.
				Event.EventJackSealManager seals = Event.EventJackSealManager.getInstance();
				Assert.True(seals.isLevel1);
				object seal = Inner.Get(seals, "_sever");
				Inner.Call(seal, "init", Enum.Parse(Inner.T(seal.GetType(), "type"), "kLevelUp"));
				Assert.True(Game.RunUntil(() => (bool)Inner.Call(seal, "submit")));
				Assert.Equal("{\"event_id\":5}", server.requests[1].body);
				Assert.Equal(1, DataManager.userStatus.disc_free);
				Assert.Equal(12, Event.EventJackSealManager.getSealCount());
				Assert.False(seals.isLevel1);

				// Info for a jack that is over: 469, whose window ends the request and leaves the screen as it is.
				server.On("/api/event/jack/info.json", r => (200, "{\"status_code\":469}"));
				Inner.Set(Inner.Get(Inner.Get(jack, "val"), "set"), "eventId", (ushort)4);
				Inner.Call(jack, "init", kGetData);
				Assert.False(dialogs.Refused(jack));
			}
		}
		finally
		{
			Event.EventJackSealManager.dispose();
			TimeManager.virtualNowTimeSet(clock);
			DataManager.basicInfoData = saved;
			Game.Frames(2);
		}
	}

	[Fact]
	public void TheResultsHelpWindowAsksForHelpOnYesAndSendsNothingOnNo()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		// The resource list the title loads, with no bundle downloaded.
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo>() };
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// The dialog box's body is a scroll view panel, whose clipping the window turns off.
				PrideRia.AdvancedDialogManager.GetInstance().DialogBoxPrefab.BodyParent.gameObject.AddComponent<UIPanel>();
				server.On("/api/event/jack/help.json", "{\"status_code\":200}");
				// The result's window controller as its start makes it, and the reward window that its score step, which
				// comes first, sets up from the ranks the play left.
				ResultWindowController window = new ResultWindowController();
				ResultRapData.data.dataRewardScore = ResultRapData.data.dataRewardCombo = ResultRapData.data.dataRewardTotal = new ResultRewardData();
				window.initRewardWindow();
				// The jack step's help window for the encounter the play ended, polled once a frame as the step does.
				Func<string, bool> help = button =>
				{
					window.initJack(5, 77);
					Assert.False(window.execJack());
					dialogs.Press(button);
					Assert.True(Game.RunUntil(window.execJack));
					return window.success;
				};
				Assert.False(help("03:No"));
				Assert.Empty(server.requests);
				Assert.True(help("02:Yes"));
				Assert.Equal("{\"event_id\":5,\"event_jack_enter_no\":77}", Assert.Single(server.requests).body);
			}
		}
		finally
		{
			ResourceManager.resourceListJsonData = resources;
			ResultRapData.releaseData();
		}
	}
}
