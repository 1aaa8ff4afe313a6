using System;
using System.Collections;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class TitleTests
{
	internal const string kBasic = "{\"status_code\":200,\"master\":{\"basic_revision\":12,\"m_product\":{},\"m_song_special\":{},\"m_song_guerrilla\":{}},\"user\":{\"public_id\":123456789,\"tutorial_id\":3,\"birthday\":\"2000-01-02\",\"in_date\":\"2020-01-01 00:00:00\",\"u_status\":{\"player_rank\":1,\"lp\":1},\"u_song\":{}}}";

	sealed class Run
	{
		public bool rebooted, ended;
	}

	/// <summary>
	/// Runs the title's start chain as ProcessMain starts it, on the Title scene's root with its Title, with
	/// no static info, this public ID stored and the server answering the static, low and high info and this
	/// basic info; then puts back the data the chain writes. The Title stays out of the frame loop: its start
	/// looks up the title art and its update runs the setting pass, which the chain does not need. body gets
	/// the title, the server and the run (rebooted, ended).
	/// </summary>
	static void StartCommon(uint publicId, string basic, Action<Scenes.Title.Title, LocalServer, Run> body)
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		RequiredInfoData required = DataManager.requiredInfoData;
		var keptRequired = (required.public_id, required.revisionLow, required.updateLow, required.revisionBasic, required.newUserPushFlag);
		var kept = (DataManager.staticInfoData, DataManager.lowFrequencyData, DataManager.basicInfoData, DataManager.highFrequencyData, DataManager.fripoData, DataManager.tutorialId);
		required.public_id = publicId;
		DataManager.staticInfoData = null;
		GameObject root = new GameObject("Title");
		Scenes.Title.Title title = root.AddComponent<Scenes.Title.Title>();
		title.enabled = false;
		Run run = new Run();
		try
		{
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/info/static.json", "{\"status_code\":200,\"base_url_resource\":\"https://res.example/\",\"url_store\":\"https://store.example/app\"}");
				server.On("/api/info/low.json", "{\"status_code\":200,\"low_revision\":7,\"m_song_normal\":{},\"m_player_rank\":{\"1\":{\"player_rank\":1,\"lp_max\":50}}}");
				server.On("/api/info/basic.json", basic);
				server.On("/api/info/high.json", "{\"status_code\":200,\"message_count\":2,\"item_save_info\":{},\"u_ticker\":{\"1\":\"news\"}}");
				title.StartCoroutine(Ended((IEnumerator)Inner.Call(title, "StartCommon", (Action)(() => run.rebooted = true)), run));
				body(title, server, run);
				Game.NetworkFree();
			}
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(root);
			(required.public_id, required.revisionLow, required.updateLow, required.revisionBasic, required.newUserPushFlag) = keptRequired;
			DataManager.requiredInfoUpdate();
			// A cache of revision 0 counts as none when it is next read.
			DataManager.lowFrequencyData = kept.Item2 ?? new LowFrequencyData();
			DataManager.lowFrequencyDataUpdate();
			(DataManager.staticInfoData, DataManager.lowFrequencyData, DataManager.basicInfoData, DataManager.highFrequencyData, DataManager.fripoData, DataManager.tutorialId) = kept;
		}
	}

	static IEnumerator Ended(IEnumerator routine, Run run)
	{
		yield return routine;
		run.ended = true;
	}

	[Fact]
	public void TheStartChainKeepsTheStaticLowBasicAndHighInfoAndTakesTheServersId()
	{
		StartCommon(0, kBasic, (title, server, run) =>
		{
			Assert.True(Game.RunUntil(() => run.ended));
			Assert.False(run.rebooted);
			Assert.Equal(new[] { "/api/info/static.json", "/api/info/low.json", "/api/info/basic.json", "/api/info/high.json" }, server.requests.Select(r => r.path));
			Assert.Equal("https://res.example/", DataManager.staticInfoData.base_url_resource);
			Assert.Equal((7, 7, 0), (DataManager.lowFrequencyData.low_revision, (int)DataManager.requiredInfoData.revisionLow, (int)DataManager.requiredInfoData.updateLow));
			Assert.Equal((12, 123456789u, 3), ((int)DataManager.requiredInfoData.revisionBasic, DataManager.requiredInfoData.public_id, (int)DataManager.tutorialId));
			Assert.Equal("news", DataManager.highFrequencyData.u_ticker["1"]);
		});
	}

	[Theory]
	[InlineData(456, 0u, "_entry")]
	[InlineData(471, 1u, "_error471")]
	public void ANewPlayerOrOneWithoutACardGoesOnToTheEntryOrTheTutorialStart(int status, uint publicId, string flag)
	{
		// 456 before the player has an ID asks for the new-user entry; 471 sends the player back to the tutorial's start.
		// The high info that follows is read into the player's data, held here from an earlier start.
		Game.Start();
		using (new SignedInPlayer())
		{
			StartCommon(publicId, "{\"status_code\":" + status + "}", (title, server, run) =>
			{
				Assert.True(Game.RunUntil(() => run.ended));
				Assert.False(run.rebooted);
				Assert.True((bool)Inner.Get(title, flag));
				Assert.Contains(server.requests, r => r.path == "/api/info/high.json");
			});
		}
	}

	[Theory]
	[InlineData(451, "accountBan", "00:Shut")]
	[InlineData(456, "idError", "00:Shut")]
	[InlineData(461, "unknownError", "01:Ok")]
	public void ABanAnIdInUseOrAnOldVersionStopsTheStartAtItsWindowWhichRestartsTheTitle(int status, string window, string button)
	{
		// The version's window opens the store page first; it is the unknown-error window, as the basic info's error table
		// has no 461 row, and its closing also asks the app to quit.
		int opened = Application.openedURLs.Count;
		using (Dialogs windows = new Dialogs())
		{
			StartCommon(1, "{\"status_code\":" + status + "}", (title, server, run) =>
			{
				windows.Press(window, button);
				Assert.True(Game.RunUntil(() => run.rebooted));
				Assert.DoesNotContain(server.requests, r => r.path == "/api/info/high.json");
				Assert.Equal(status == 461 ? new[] { "https://store.example/app" } : new string[0], Application.openedURLs.Skip(opened));
			});
		}
		Application.quitRequested = false;
	}

	[Fact]
	public void MaintenanceIsReportedAs551AndNotRetried()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/maintecheck.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((ok, fail) => NetworkManager.maintenanceCheckAccess(new maintenanceCheckRequest(), ok, fail)));

			server.On("/api/info/maintecheck.json", r => (200, "{\"status_code\":551}"));
			ErrorObject failed = Game.Request((ok, fail) => NetworkManager.maintenanceCheckAccess(new maintenanceCheckRequest(), ok, fail));
			Assert.Equal(ErrorManager.errorList.UserTakeOverError_04, failed.errorType);
			Assert.NotEqual(ErrorManager.eErrorAction.kRetry, ErrorManager.errorAction(failed));
			Assert.Equal(2, server.requests.Count(r => r.path == "/api/info/maintecheck.json"));
		}
	}

	[Fact]
	public void AReplyThatIsNotTheServersJsonLetsTheNetworkGoSoTheNextCheckIsSentAndAnswered()
	{
		// A page in place of the server's JSON (a network's sign-in page, status 200) ends that request
		// without a callback; the network is let go, not held against every later request.
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/maintecheck.json", r => (200, "<html>sign in</html>"));
			Game.NetworkFree();
			NetworkManager.maintenanceCheckAccess(new maintenanceCheckRequest(), () => { }, e => { });
			Assert.True(Game.RunUntil(() => server.requests.Count == 1));
			Game.NetworkFree();

			server.On("/api/info/maintecheck.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((ok, fail) => NetworkManager.maintenanceCheckAccess(new maintenanceCheckRequest(), ok, fail)));
			Assert.Equal(2, server.requests.Count(r => r.path == "/api/info/maintecheck.json"));
		}
	}

	[Fact]
	public void TheFirstSettingPassOffersTheRetryOnceAfterAServerErrorOfTheStaticConfigAndThenStoresIt()
	{
		Game.Start();
		Game.CommonMarks();
		StaticInfoData keepStatic = DataManager.staticInfoData;
		string keepScene = AppManager.startSceneName;
		DataManager.staticInfoData = null;
		// The white fill and the start-up panel with its retry button, where the Common scene's fade and loading managers find them.
		GameObject common = GameObject.Find("Common");
		Game.At(common, "UI Root/UICamera/FadeLayerSys00", typeof(GUITexture), typeof(Fade));
		FadeManager fader = common.GetComponentInChildren<FadeManager>();
		object keepFade = Inner.Get(fader, "_fade");
		Inner.Call(fader, "Start");
		const string kPanel = "UI RootSystem/UICamera/AnchorCenter/Loading_Startup/";
		GameObject retry = Game.At(common, kPanel + "Ctrl_Retry/Ctrl_Btn");
		Game.At(common, kPanel + "Ctrl_Startup");
		Game.At(common, kPanel + "Ctrl_Percent/Percent");
		foreach (string sprite in new[] { "Ctrl_Base/Ctrl_Gage/Bar", "Ctrl_Percent/Value_1", "Ctrl_Percent/Value_10", "Ctrl_Percent/Value_100" })
		{
			Game.At(common, kPanel + sprite, typeof(UISprite));
		}
		LoadingCtlManager loading = common.GetComponentInChildren<LoadingCtlManager>();
		object keepStartUp = Inner.Get(loading, "_startUp");
		Inner.Set(loading, "_startUp", Inner.New(keepStartUp.GetType()));
		Inner.Call(Inner.Get(loading, "_startUp"), "setup");
		using (LocalServer server = new LocalServer())
		{
			int asked = 0;
			server.On("/api/info/static.json", r => ++asked == 1 ? (500, "") : (200, "{\"status_code\":200,\"base_url_resource\":\"https://res.example/\"}"));
			GameObject setting = new GameObject("SettingPass");
			IchuSetting pass = setting.AddComponent<IchuSetting>();
			pass.StartCoroutine(pass.iChuSettingFunc());
			// The server error shows the panel's retry; its tap asks again and the reply is kept.
			Assert.True(Game.RunUntil(() => retry.activeInHierarchy));
			Assert.Null(DataManager.staticInfoData);
			retry.SendMessage("OnClick");
			Assert.True(Game.RunUntil(() => DataManager.staticInfoData != null));
			UnityEngine.Object.DestroyImmediate(setting);
			Assert.Equal("https://res.example/", DataManager.staticInfoData.base_url_resource);
			Assert.False(retry.activeInHierarchy);
			Assert.Equal(2, server.requests.Count(r => r.path == "/api/info/static.json"));
			Game.NetworkFree();
		}
		UnityEngine.Object.DestroyImmediate(common.transform.Find("UI Root").gameObject);
		UnityEngine.Object.DestroyImmediate(common.transform.Find("UI RootSystem").gameObject);
		Inner.Set(fader, "_fade", keepFade);
		Inner.Set(loading, "_startUp", keepStartUp);
		DataManager.staticInfoData = keepStatic;
		AppManager.startSceneName = keepScene;
	}
}
