using System;
using System.Linq;
using Common.Data.Server;
using Common.Network.Request;
using LitJson;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StaticConfigComesFromTheServerAndAnErrorStatusFails()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/static.json", "{\"status_code\":200,\"base_url_resource\":\"https://res.example/\",\"url_store\":\"https://store.example/app\",\"emergency_flag\":{\"purchase_integrate_flag\":1}}");
			StaticInfoData got = null;
			Assert.Null(Game.Request((ok, fail) => NetworkManager.staticConfigAccess(d => { got = d; ok(); }, fail)));
			Assert.Equal("https://res.example/", got.base_url_resource);
			Assert.Equal(1, got.emergency_flag.purchase_integrate_flag);
			Assert.Equal("/api/info/static.json", server.requests[0].path);

			server.On("/api/info/static.json", r => (200, "{\"status_code\":452}"));
			ErrorObject failed = Game.Request((ok, fail) => NetworkManager.staticConfigAccess(d => ok(), fail));
			Assert.Equal(452, failed.errorType);
			Assert.Equal((int)apiAccessType.staticConfig, failed.apiType);
		}
	}

	[Fact]
	public void LowBasicAndHighInfoAreReadAndAnIdInUseFailsTheHighInfo()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/low.json", "{\"status_code\":200,\"low_revision\":7}");
			server.On("/api/info/basic.json", "{\"status_code\":200,\"master\":{\"basic_revision\":12},\"user\":{\"public_id\":123456789,\"tutorial_id\":3,\"birthday\":\"2000-01-02\"}}");
			server.On("/api/info/high.json", "{\"status_code\":200,\"message_count\":2,\"u_ticker\":{\"1\":\"news\"}}");

			string low = null;
			bool gzip = true;
			Assert.Null(Game.Request((ok, fail) => NetworkManager.lowInfoAccess((s, z) => { low = s; gzip = z; ok(); }, fail)));
			Assert.False(gzip);
			Assert.Equal(7, JsonMapper.ToObject<LowFrequencyData>(low).low_revision);

			BasicInfoData basic = null;
			Assert.Null(Game.Request((ok, fail) => NetworkManager.baseInfoAccess((d, z) => { basic = d; ok(); }, fail)));
			Assert.Equal(12, basic.master.basic_revision);
			Assert.Equal(123456789u, basic.user.public_id);
			Assert.Equal(3, basic.user.tutorial_id);

			HighFrequencyData high = null;
			Assert.Null(Game.Request((ok, fail) => NetworkManager.highInfoAccess(d => { high = d; ok(); }, fail)));
			Assert.Equal(2, high.message_count);
			Assert.Equal("news", high.u_ticker["1"]);
			Assert.Equal(new[] { "/api/info/low.json", "/api/info/basic.json", "/api/info/high.json" }, server.requests.Select(r => r.path));

			// Title reads 456 on the high info as the same ID in use on another device.
			server.On("/api/info/high.json", r => (200, "{\"status_code\":456}"));
			ErrorObject failed = Game.Request((ok, fail) => NetworkManager.highInfoAccess(d => ok(), fail));
			Assert.Equal((int)LSE.enError.LS_Registration_Error_Type2, failed.errorType);
		}
	}

	[Theory]
	[InlineData(451, (int)LSE.enError.LS_Common_Error_Column0_1, ErrorManager.eErrorAction.kContinue)]
	[InlineData(456, (int)LSE.enError.LS_Registration_Error_Type2, ErrorManager.eErrorAction.kContinue)]
	[InlineData(471, (int)LSE.enError.LS_Registration_Error_Column0, ErrorManager.eErrorAction.kAbort)]
	[InlineData(461, ErrorManager.errorList.ApiErrorVersion, ErrorManager.eErrorAction.kAbort)]
	public void BasicInfoStatusesReachTheAccountVersionAndErrorChecks(int status, int checkedAs, int action)
	{
		// Title bans on 451, asks for a new user or reports the ID in use on 456 and restarts the tutorial on 471 without a window; 461 goes to the store page.
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/basic.json", r => (200, "{\"status_code\":" + status + "}"));
			ErrorObject failed = Game.Request((ok, fail) => NetworkManager.baseInfoAccess((d, z) => ok(), fail));
			Assert.Equal(checkedAs, failed.errorType);
			Assert.Equal((int)apiAccessType.baseInfo, failed.apiType);
			Assert.Equal(action, ErrorManager.errorAction(failed));
		}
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
	public void TheFirstSettingPassOffersTheRetryOnceAfterAServerErrorOfTheStaticConfigAndThenStoresIt()
	{
		Game.Start();
		Game.CommonMarks();
		StaticInfoData keepStatic = DataManager.staticInfoData;
		string keepScene = AppManager.startSceneName;
		DataManager.staticInfoData = null;
		// The white fill and the start-up panel with its retry button, where the Common scene's fade and loading managers find them.
		GameObject common = GameObject.Find("Common");
		Func<string, GameObject> mark = path =>
		{
			Transform at = common.transform;
			foreach (string name in path.Split('/'))
			{
				Transform next = at.Find(name) ?? new GameObject(name).transform;
				next.SetParent(at, false);
				at = next;
			}
			return at.gameObject;
		};
		mark("UI Root/UICamera/FadeLayerSys00").AddComponent<GUITexture>().gameObject.AddComponent<Fade>();
		FadeManager fader = common.GetComponentInChildren<FadeManager>();
		object keepFade = Inner.Get(fader, "_fade");
		Inner.Call(fader, "Start");
		const string kPanel = "UI RootSystem/UICamera/AnchorCenter/Loading_Startup/";
		GameObject retry = mark(kPanel + "Ctrl_Retry/Ctrl_Btn");
		mark(kPanel + "Ctrl_Startup");
		mark(kPanel + "Ctrl_Percent/Percent");
		foreach (string sprite in new[] { "Ctrl_Base/Ctrl_Gage/Bar", "Ctrl_Percent/Value_1", "Ctrl_Percent/Value_10", "Ctrl_Percent/Value_100" })
		{
			mark(kPanel + sprite).AddComponent<UISprite>();
		}
		LoadingCtlManager loading = common.GetComponentInChildren<LoadingCtlManager>();
		object keepStartUp = Inner.Get(loading, "_startUp");
		Inner.Set(loading, "_startUp", Inner.New(keepStartUp.GetType()));
		Inner.Call(Inner.Get(loading, "_startUp"), "setup");
		using (LocalServer server = new LocalServer())
		{
			int asked = 0;
			server.On("/api/info/static.json", r => ++asked == 1 ? (500, "") : (200, "{\"status_code\":200,\"base_url_resource\":\"https://res.example/\"}"));
			GameObject setting = new GameObject("IchuSetting");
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
