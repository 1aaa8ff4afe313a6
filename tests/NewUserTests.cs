using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using Scenes.Common;
using UnityEngine;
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
	public void TheTakeOverSendsIdAndCodeAndAWrongCodeOpensTheInputAgainUntilTheRightOneRestartsTheTitle()
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		byte lostFileCheck = DataManager.requiredInfoData.lostFileCheck;
		// The input window's body, with the ID and code fields its decide button reads.
		GameObject body = new GameObject("Etc_LinkWinM_TakeOverInput");
		body.SetActive(false);
		Game.At(body, "Ctrl_Id", typeof(UIInput));
		Game.At(body, "Ctrl_Pass", typeof(UIInput));
		Resources.assets["Data/UI/Etc/Etc_LinkWinM_TakeOverInput"] = body;
		// The title scene from the scene list, activated after it registers and parks on its first frame; the Title stays out of
		// the frame loop, whose update would run the setting pass and the start chain.
		GameObject root = SceneList.Load("Title");
		Scenes.Title.Title title = root.GetComponent<Scenes.Title.Title>();
		title.enabled = false;
		Game.Frames(1);
		root.SetActive(true);
		try
		{
			Inner.Call(title, "subStart");
		}
		catch (TargetInvocationException)
		{
			// The start stops at the title art, after it has found the take-over windows' class on the scene's root.
		}
		try
		{
			using (Dialogs windows = new Dialogs())
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/transfer/input.json", r => (200, r.body.Contains("WRONG") ? "{\"status_code\":458}" : "{\"status_code\":200}"));
				bool rebooted = false;
				title.StartCoroutine((IEnumerator)Inner.Call(title, "EntryProcess", (Action)(() => rebooted = true)));
				windows.Press("first", "15:Takeover");
				TakeOver(windows, "123456789", "WRONG");
				// A wrong code (458): its window, then the input again, and nothing kept.
				windows.Press("error458", "01:Ok");
				windows.Opened("takeOver");
				Assert.False(rebooted);
				Assert.Equal(lostFileCheck, DataManager.requiredInfoData.lostFileCheck);

				TakeOver(windows, "123456789", "TESTCODE");
				windows.Press("takeOver", "01:Ok");
				Assert.True(Game.RunUntil(() => rebooted));
				// The next start checks the files for what the taken-over account lacks.
				Assert.Equal(1, DataManager.requiredInfoData.lostFileCheck);
				Assert.Equal(new[] { "WRONG", "TESTCODE" }, server.requests.Select(r => (string)JsonMapper.ToObject(r.body)["transfer_code"]));
				Assert.All(server.requests, r => Assert.Equal((123456789, DataManager.requiredInfoData.uuid), ((int)JsonMapper.ToObject(r.body)["public_id"], r.headers["X-Uuid"])));
				Game.NetworkFree();
			}
		}
		finally
		{
			Resources.assets.Remove("Data/UI/Etc/Etc_LinkWinM_TakeOverInput");
			UnityEngine.Object.Destroy(body);
			PrideRia.SceneTransitionManager manager = PrideRia.SceneTransitionManager.GetInstance();
			manager.SetRequest(PrideRia.SceneTransitionManager.enRequestType.Remove, "Title");
			Assert.True(Game.RunUntil(() => !manager.IsExistScene("Title")));
			DataManager.requiredInfoData.lostFileCheck = lostFileCheck;
			DataManager.requiredInfoUpdate();
		}
	}

	/// <summary>Types the ID and code into the title's take-over input once it has opened and presses its decide button.</summary>
	static void TakeOver(Dialogs windows, string id, string code)
	{
		windows.Opened("takeOver");
		GameObject input = WindowManager.bodyObject("takeOver");
		input.transform.Find("Ctrl_Id").GetComponent<UIInput>().value = id;
		input.transform.Find("Ctrl_Pass").GetComponent<UIInput>().value = code;
		windows.Press("takeOver", "04:Decide");
	}
}
