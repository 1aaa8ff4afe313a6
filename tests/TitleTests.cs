using Common.Data.Server;
using Scenes.Common;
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
			ErrorObject failed;
			StaticInfoData got = Game.Reply<StaticInfoData>((ok, ng) => NetworkManager.staticConfigAccess(ok, ng), out failed);
			Assert.Null(failed);
			Assert.Equal("https://res.example/", got.base_url_resource);
			Assert.Equal(1, got.emergency_flag.purchase_integrate_flag);
			Assert.Equal("/api/info/static.json", server.requests[0].path);

			server.On("/api/info/static.json", "{\"status_code\":452}");
			Game.Reply<StaticInfoData>((ok, ng) => NetworkManager.staticConfigAccess(ok, ng), out failed);
			Assert.Equal(452, failed.errorType);
		}
	}
}
