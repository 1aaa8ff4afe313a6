using Common.Network.Request;
using LitJson;
using Scenes.Common;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void NameProducerNameAndIntroductionGoToTheServerAndARefusedNameFails()
	{
		Game.Start();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/player/name.json", "{\"status_code\":200}");
			server.On("/api/player/producer.json", "{\"status_code\":200}");
			server.On("/api/player/profile.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.playerNameAccess(new playerNameRequest("Mika"), done, failed)));
			Assert.Null(Game.Request((done, failed) => NetworkManager.producerNameAccess(new ProducerNameRequest("Ren"), done, failed)));
			Assert.Null(Game.Request((done, failed) => NetworkManager.profileAccess(new profileRequest("Hello"), done, failed)));
			Assert.Equal("Mika", (string)JsonMapper.ToObject(server.requests[0].body)["player_name"]);
			Assert.Equal("Ren", (string)JsonMapper.ToObject(server.requests[1].body)["producer_name"]);
			Assert.Equal("Hello", (string)JsonMapper.ToObject(server.requests[2].body)["self_introduction"]);

			// The screen's check stops a name that starts with a space; the server refuses an empty one.
			Assert.Equal(2, InputCheck.Check(" Mika"));
			server.On("/api/player/name.json", "{\"status_code\":457}");
			ErrorObject error = Game.Request((done, failed) => NetworkManager.playerNameAccess(new playerNameRequest(""), done, failed));
			Assert.Equal(ConstManager.kNetworkStatusCode457, error.errorType);
		}
	}
}
