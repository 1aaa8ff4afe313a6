using System;
using System.Collections;
using System.Collections.Generic;
using Common.Adv;
using Common.Network.Request;
using Common.RapData;
using LitJson;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class NewUserTests
{
	/// <summary>
	/// The tutorial's story scene: the Adv root with its Adv on Main (where the tutorial's script objects find it)
	/// and the screen objects that its start and its script engine look up, started as the frame loop starts it
	/// and then kept out of the loop, whose update would fetch and play the script. Connect starts the scene's
	/// request for the step its fields hold, as its update does once the script asks for it and the network is
	/// free. Dispose removes the scene and lifts the touch block its start set.
	/// </summary>
	internal sealed class TutorialStory : IDisposable
	{
		public readonly Adv adv;
		readonly GameObject _root = new GameObject("Adv");
		readonly int _distinction = StoryRapData._selectDistinctionData;

		public TutorialStory()
		{
			Game.Start();
			Game.CommonMarks();
			Game.NetworkFree();
			StoryRapData._selectDistinctionData = 0;
			const string kView = "UI Root_3D/Camera_SS1/View/";
			foreach (string path in new[] { "Main", "UI Root/UICamera/Btn_Setting", "UI Root/UICamera/Btn_Off", "UI Root_Chr/UICamera/AnchorCenter", "Adv_Chr",
				"AdvUI Root/UICamera/AnchorCenter/Adv_Cut01/Ctrl_Cut", "AdvUI Root/UICamera/AnchorCenter/Adv_Cut02/Ctrl_Cut",
				kView + "Adv_Effect27_kirakiraF", kView + "Adv_Effect28_kirakiraB", kView + "Adv_Effect29_FlowerB", kView + "Adv_Effect30_FireB", kView + "Adv_Effect31_donyoriF", kView + "Adv_Effect32_donyoriB",
				kView + "story_clear/PT_story_clear/story_clear_Star1", kView + "story_clear/PT_story_clear/story_clear_Star2", kView + "story_clear/PT_story_clear/story_clear_kirakira", kView + "story_clear/PT_story_clear/InGame_Mask" })
			{
				Transform at = _root.transform;
				foreach (string name in path.Split('/'))
				{
					Transform next = at.Find(name) ?? new GameObject(name).transform;
					next.SetParent(at, false);
					at = next;
				}
			}
			_root.transform.Find(kView + "story_clear").gameObject.AddComponent<Script_SpriteStudio_PartsRoot>();
			adv = _root.transform.Find("Main").gameObject.AddComponent<Adv>();
			adv.enabled = false;
			try
			{
				Inner.Call(adv, "Start");
			}
			catch (System.Reflection.TargetInvocationException)
			{
				// The start stops at the story's strings, which the Common scene's string database holds and which is
				// not written; the script engine and the touch block are made before them.
			}
		}

		public void Connect()
		{
			Game.NetworkFree();
			adv.StartCoroutine((IEnumerator)Inner.Call(adv, "networkConnect", (Action<ErrorObject>)(e => { })));
		}

		public void Dispose()
		{
			// The engine's finalizer reads the reward list that only a finished story sets.
			GC.SuppressFinalize(Inner.Get(adv, "_scriptEmgin"));
			UnityEngine.Object.DestroyImmediate(_root);
			NoTouchManager.noTouchEnable(false);
			StoryRapData._selectDistinctionData = _distinction;
			Game.NetworkFree();
		}
	}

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
		using (TutorialStory story = new TutorialStory())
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
		using (TitleTests.Windows windows = new TitleTests.Windows())
		using (TutorialStory story = new TutorialStory())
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
			windows.Tap("error504", "01:Ok");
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
