using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data.Client;
using LitJson;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Scout;
using UnityEngine;
using Xunit;

public class ScoutTests
{
	[Fact]
	public void ADrawStoresTheCardsMarksTheNewOnesAndSpendsTheDiscsAStepUpKeepsItsStepAndARefusedDrawGoesBackToTheTitle()
	{
		Game.Start();
		Game.CommonMarks();
		string next = MenuSceneInfo.nextScene;
		GameObject menu = null, scene = null;
		// The scout's title art, which its start puts on the menu's title panel.
		Resources.assets["Data/UI/Scout/Scout_TitleName"] = new GameObject("Scout_TitleName", typeof(UISprite));
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// The common menu as its first setup leaves the music channel the draw stops, the footer's
				// buttons, the title panel, and the card info panel the scout's start looks up.
				menu = new GameObject("MenuCmn");
				MenuCmn common = menu.AddComponent<MenuCmn>();
				common.enabled = false;
				Inner.Set(common, "bgm", new MenuCmn.SoundCtl(),
					"_ctrlFooterPanel", Game.At(menu, MenuCmnConst.kAnchorBottom + "/MenuCmn_FooterPanel/Ctrl_FooterPanel", typeof(Ctrl_FooterPanel)).GetComponent<Ctrl_FooterPanel>());
				Game.At(menu, MenuCmnConst.kTitlePanelLinkPath);
				new GameObject("MenuCmn_CardInfo").transform.SetParent(Game.At(menu, MenuCmnConst.kAnchorCenter).transform, false);
				scene = new GameObject("Scout");
				Scout scout = scene.AddComponent<Scout>();
				// Its start makes the draw's lists and stops at the screens not handed in; the menu brings
				// it in, and the entry makes the picture loader that a draw stops.
				Game.Frames(1);
				scout.getDelegateObject();
				Inner.Set(scout, "_dlTexManager", Activator.CreateInstance(Inner.T(typeof(Scout), "DlTexManager"), true));

				// 50 of the 100 discs for a draw of card 301, new to the player and of the growth-limit rarity.
				server.On("/api/scout/result.json", "{\"status_code\":200," + Reply(4, 301, 50) + "}");
				Draw(scout, server, new ScoutData { scout_id = 5, scout_type = 1, scout_distribution_id = 1 }, 50);
				JsonData body = JsonMapper.ToObject(server.requests[0].body);
				Assert.Equal((5, 1, 1, 1, 50), ((int)body["scout_id"], (int)body["scout_distribution_id"], (int)body["scout_count"], (int)body["consume_type"], (int)body["consume"]));
				Assert.Equal(new[] { true }, (List<bool>)Inner.Get(scout, "_newFlag"));
				Assert.True((bool)Inner.Get(Inner.Get(scout, "_nowData"), "growthGetLE"));
				Assert.Equal(1, Inner.Get(Inner.Get(scout, "_nowData"), "resultGetCount"));
				Assert.Equal(301, DataManager.hardCardInfo(4).card_id);
				Assert.True(DataManager.newCradNo(4));
				Assert.Equal((4, 50), (DataManager.haveCardCount, DataManager.userStatus.disc_total()));

				// The second step of a step-up draws card 101, already held, and keeps the step reached.
				server.On("/api/scout/stepupresult.json", "{\"status_code\":200,\"u_scout_stepup\":{\"6\":{\"2\":{\"scout_id\":6,\"scout_stepup_id\":2,\"stepup_count\":2}}}," + Reply(5, 101, 0) + "}");
				Draw(scout, server, new ScoutData { scout_id = 6, scout_type = 7, scout_distribution_id = 2, stepcount = 2 }, 50);
				body = JsonMapper.ToObject(server.requests[1].body);
				Assert.Equal((6, 2, 2, 50), ((int)body["scout_id"], (int)body["scout_stepup_id"], (int)body["stepup"], (int)body["consume"]));
				Assert.Equal(new[] { false }, (List<bool>)Inner.Get(scout, "_newFlag"));
				Assert.Equal(2, DataManager.userData.u_scout_stepup["6"]["2"].stepup_count);
				Assert.Equal((5, 0), (DataManager.haveCardCount, DataManager.userStatus.disc_total()));

				// With no discs left the server refuses the next draw: its window's OK takes the player back
				// to the title, and nothing was drawn or spent.
				server.On("/api/scout/result.json", "{\"status_code\":471}");
				Draw(scout, server, new ScoutData { scout_id = 5, scout_type = 1, scout_distribution_id = 1 }, 50, dialogs);
				Assert.Equal("Title", MenuSceneInfo.nextScene);
				Assert.True(Game.RunUntil(() => scout.isSceneEnd));
				Assert.Equal(new[] { false }, (List<bool>)Inner.Get(scout, "_newFlag"));
				Assert.Equal((5, 0), (DataManager.haveCardCount, DataManager.userStatus.disc_total()));
			}
		}
		finally
		{
			MenuSceneInfo.nextScene = next;
			Resources.assets.Remove("Data/UI/Scout/Scout_TitleName");
			UnityEngine.Object.Destroy(scene);
			UnityEngine.Object.Destroy(menu);
			// The draw's move to the effect screen blocks touches until it has come in.
			NoTouchManager.touchPermit = true;
			NoTouchManager.noTouchEnable(false);
			Game.Frames(1);
		}
	}

	/// <summary>The server's reply to a one-card draw: the card drawn, no bonus, and the card, album entry and status saved.</summary>
	static string Reply(int cardNo, int cardId, int discs)
	{
		return "\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":1,\"type\":1,\"id\":" + cardId + "}}},\"reward_item_event_info\":{\"get_item_list\":{}}," +
			"\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"disc_free\":" + discs + ",\"scout_ticket\":3,\"card_max\":10}," +
			"\"u_card\":{\"" + cardNo + "\":{\"card_no\":" + cardNo + ",\"card_id\":" + cardId + ",\"card_level\":1,\"skill_level\":1}},\"u_card_album\":{\"" + cardId + "\":{\"card_id\":" + cardId + "}}}";
	}

	/// <summary>
	/// The confirm window's yes: one draw of that scout paid with discs, until the scene has the reply (a
	/// refusal: until the OK of its error window is pressed).
	/// </summary>
	static void Draw(Scout scout, LocalServer server, ScoutData data, int consume, Dialogs refused = null)
	{
		Game.NetworkFree();
		int sent = server.requests.Count;
		object discs = Enum.ToObject(Inner.T(typeof(Scout), "ScoutConsumptionType"), 1);
		scout.StartCoroutine((IEnumerator)Inner.Call(scout, "ScoutResultConnect", data, (byte)1, discs, consume));
		Assert.True(Game.RunUntil(() => server.requests.Count > sent));
		refused?.Press("01:Ok");
		Game.NetworkFree();
	}
}
