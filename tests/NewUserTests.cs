using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Common.Network.Request;
using LitJson;
using Scenes.Common;
using Xunit;

public class NewUserTests
{
	[Theory]
	[InlineData("アイチュウ太郎", null, 1)]
	[InlineData("Ｐｒｏ taro", null, 1)]
	[InlineData("あいうえおかきくけこさ", null, 1)]
	[InlineData("あいうえおかきくけこ♪", null, 2)]
	[InlineData("ﾀﾛｳ", null, 2)]
	[InlineData(" たろう", null, 2)]
	[InlineData("たろう　", null, 2)]
	[InlineData("たろう♪", "♪", 1)]
	public void NameCheckTakesKanaKanjiAndLettersTenAtATime(string name, string accepted, int result)
	{
		// 1 accepts; 2 refuses a character or a space at either end. Past ten characters the next ten are checked, so length is the input field's limit.
		Assert.Equal(result, InputCheck.Check(name, accepted == null ? null : new List<string> { accepted }));
	}

	[Fact]
	public void TheNameIsCheckedByTheServerThenThePlayerRegistered()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/player/ngword.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((ok, fail) => NetworkManager.ngWordCheckAccess(new ngWordCheckRequest("アイチュウ"), ok, fail)));
			Assert.Equal("アイチュウ", (string)JsonMapper.ToObject(server.requests[0].body)["player_name"]);

			// A refused name: the tutorial asks for another one.
			server.On("/api/player/ngword.json", r => (200, "{\"status_code\":457}"));
			ErrorObject refused = Game.Request((ok, fail) => NetworkManager.ngWordCheckAccess(new ngWordCheckRequest("NG"), ok, fail));
			Assert.Equal(457, refused.errorType);
			Assert.Equal(ErrorManager.eErrorAction.kContinue, ErrorManager.errorAction(refused));

			server.On("/api/player/regist.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((ok, fail) => NetworkManager.playerEntryAccess(new playerEntryRequest("アイチュウ", 2000, 2, 29), ok, fail)));
			JsonData entry = JsonMapper.ToObject(server.requests.Last().body);
			Assert.Equal(("アイチュウ", 2000, 2, 29), ((string)entry["player_name"], (int)entry["year"], (int)entry["month"], (int)entry["day"]));

			// The server not answering: the tutorial offers to send again.
			server.On("/api/player/regist.json", r => (500, ""));
			ErrorObject lost = Game.Request((ok, fail) => NetworkManager.playerEntryAccess(new playerEntryRequest("アイチュウ", 2000, 2, 29), ok, fail));
			Assert.Equal(504, lost.errorType);
			Assert.Equal(ErrorManager.eErrorAction.kRetry, ErrorManager.errorAction(lost));
		}
	}

	[Fact]
	public void TheFirstCardAndTheTutorialStepAreSent()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/player/card.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((ok, fail) => NetworkManager.cardEntryAccess(new cardEntryRequest(1001), ok, fail)));
			Assert.Equal(1001, (int)JsonMapper.ToObject(server.requests[0].body)["card_id"]);

			// A card taken twice (409) ends the app once its error window closes.
			server.On("/api/player/card.json", r => (200, "{\"status_code\":409}"));
			ErrorObject twice = Game.Request((ok, fail) => NetworkManager.cardEntryAccess(new cardEntryRequest(1001), ok, fail));
			Assert.Equal(ConstManager.kErrorActionAppEnd, ErrorManager.errorAction(twice));
			Assert.True(twice.appEnd);

			server.On("/api/player/tutorial.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":50}}}}");
			TutorialUpdateData update = null;
			Assert.Null(Game.Request((ok, fail) => NetworkManager.tutorialAccess(new tutorialRequest(2), d => { update = d; ok(); }, fail)));
			Assert.Equal(2, (int)JsonMapper.ToObject(server.requests.Last().body)["tutorial_id"]);
			Assert.Equal(50u, update.item_event_info.get_item_list["1"].num);

			// Any other error sends the player back to Title.
			server.On("/api/player/tutorial.json", r => (200, "{\"status_code\":452}"));
			ErrorObject failed = Game.Request((ok, fail) => NetworkManager.tutorialAccess(new tutorialRequest(2), d => ok(), fail));
			Assert.Equal(452, failed.errorType);
			Assert.Equal(ErrorManager.eErrorAction.kAbort, ErrorManager.errorAction(failed));
		}
	}

	[Fact]
	public void TheTakeOverSendsIdAndPasswordAndAWrongOneLeavesTheInputOpen()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/transfer/input.json", "{\"status_code\":200}");
			Assert.Null(Game.Request((ok, fail) => NetworkManager.passwordInputAccess(new passwordInputRequest(123456789, "TESTCODE"), ok, fail)));
			JsonData sent = JsonMapper.ToObject(server.requests[0].body);
			Assert.Equal((123456789, "TESTCODE"), ((int)sent["public_id"], (string)sent["transfer_code"]));

			server.On("/api/transfer/input.json", r => (200, "{\"status_code\":458}"));
			ErrorObject wrong = Game.Request((ok, fail) => NetworkManager.passwordInputAccess(new passwordInputRequest(123456789, "WRONG"), ok, fail));
			Assert.Equal(458, wrong.errorType);
			Assert.Equal(ErrorManager.eErrorAction.kContinue, ErrorManager.errorAction(wrong));
		}
	}
}
