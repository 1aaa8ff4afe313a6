using System;
using System.Collections.Generic;
using Common.Network.Request;
using LitJson;
using Scenes.Common;
using Xunit;

public class NewUserTests
{
	[Theory]
	[InlineData("たろう　", null, 2)]
	[InlineData("Ｐｒｏ 太郎", null, 1)]
	[InlineData("あいうえおかきくけこ♪", null, 2)]
	[InlineData("たろう♪", "♪", 1)]
	public void NameCheckTakesKanaKanjiAndLettersTenAtATime(string name, string accepted, int result)
	{
		// 1 accepts; 2 refuses a space at either end or a character outside kana, kanji and letters, also past the first ten characters, unless the input allows it.
		Assert.Equal(result, InputCheck.Check(name, accepted == null ? null : new List<string> { accepted }));
	}

	[Fact]
	public void TheNameIsCheckedByTheServerAndARefusedOneAsksForAnother()
	{
		using (AdvScene story = new AdvScene(0))
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/player/ngword.json", r => (200, r.body.Contains("NG") ? "{\"status_code\":457}" : "{\"status_code\":200}"));
			int accepted = 0, refused = 0;
			story.adv._tutoFlag = 1;
			story.adv._tAct = () => accepted++;
			story.adv._fAct = () => refused++;
			story.adv._teamName = "たろう";
			story.Connect();
			Assert.True(Game.RunUntil(() => accepted == 1));
			Assert.Equal("たろう", (string)JsonMapper.ToObject(server.requests[0].body)["player_name"]);

			// A refused name (457): the input asks for another.
			story.adv._teamName = "NG";
			story.Connect();
			Assert.True(Game.RunUntil(() => refused == 1));
			Assert.Equal(1, accepted);
		}
	}

	[Fact]
	public void ThePlayerIsRegisteredUnderANewIdAfterARetryAndTheFirstCardThenEachGoesOnToItsTutorialStep()
	{
		Game.Start();
		string uuid = DataManager.requiredInfoData.uuid;
		using (Dialogs windows = new Dialogs())
		using (AdvScene story = new AdvScene(0))
		using (LocalServer server = new LocalServer())
		{
			int asked = 0;
			server.On("/api/player/regist.json", r => ++asked == 1 ? (500, "") : (200, "{\"status_code\":200}"));
			server.On("/api/player/card.json", "{\"status_code\":200}");
			story.adv._tutoFlag = 2;
			story.adv._teamName = "たろう";
			story.adv._year = 2000;
			story.adv._month = 2;
			story.adv._day = 29;
			story.Connect();
			// The server not answering: the window's button sends it again.
			windows.Press("error504", "01:Ok");
			Assert.True(Game.RunUntil(() => story.adv._tutoFlag == 21 && story.adv._comFlag));
			JsonData entry = JsonMapper.ToObject(server.requests[1].body);
			Assert.Equal(("たろう", 2000, 2, 29), ((string)entry["player_name"], (int)entry["year"], (int)entry["month"], (int)entry["day"]));
			Assert.NotEqual(uuid, DataManager.requiredInfoData.uuid);

			story.adv._tutoFlag = 3;
			story.adv._cardID = 1001;
			story.Connect();
			Assert.True(Game.RunUntil(() => story.adv._tutoFlag == 31));
			Assert.Equal(1001, (int)JsonMapper.ToObject(server.requests[2].body)["card_id"]);
			Game.NetworkFree();
		}
		DataManager.requiredInfoData.uuid = uuid;
		DataManager.requiredInfoUpdate();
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
