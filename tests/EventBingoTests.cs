/*
 * Drives the event bingo logic against a local server. One test works the bingo screen's inner
 * server object through fetch, card save, paid reset and step-up. It checks each request body and
 * how each reply fills the card dictionary and the user status, then checks that a 471 reply takes
 * the refusal path. The other test builds just enough of the shop scene to run its macaron
 * exchange rows. A row the held macarons cannot cover only shows a notice, while one they cover
 * sends the exchange and rereads the counts. Private types and members are reached through Inner,
 * and both tests restore the shared data, assets and clock they change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using LitJson;
using Scenes.Common;
using Scenes.Event;
using Scenes.Menu.SubMenu.Shop;
using UnityEngine;
using Xunit;

public class EventBingoTests
{
	[Fact]
	public void TheBingoServerBuildsTheCardsResetsAndStepsUpAndAStepUpWithoutDiscsGoesBackToTheTitle()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		// The player starts with 1000 coins and 6 free discs. The reset reply lowers coins to 900,
		// and the step-up reply sets discs to 4.
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"u_status\":{\"coin\":1000,\"disc_free\":6}}}");
		// kCard is one card for place 1 at step 1, with nine task ids, nine song groups, squares 0
		// and 4 cleared, and a JSON string of task values keyed by task 2. The card save and
		// step-up replies reuse it with step_up rewritten to 2 and 3.
		const string kCard = "{\"1\":{\"place_id\":1,\"bingo_difficulty\":2,\"step_up\":1,\"task_ids\":\"1,2,3,4,5,6,7,8,9\",\"song_group_ids\":\"10,11,12,13,14,15,16,17,18\",\"clear_square_ids\":\"0,4\",\"task_value_object\":\"{\\\"2\\\":{\\\"score\\\":1500,\\\"count\\\":3,\\\"clear_song_id\\\":[10,11]}}\"}}";
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// Each path answers with its fixed reply until it is replaced. The reset reply
				// carries an empty card map, after which place 1 is gone from the cards.
				server.On("/api/event/bingo/info.json", "{\"status_code\":200,\"u_event_bingo\":{\"kumacaron_red\":2},\"u_event_bingo_card\":" + kCard + "}");
				server.On("/api/event/bingo/cardsave.json", "{\"status_code\":200,\"u_event_bingo_card\":" + kCard.Replace("\"step_up\":1", "\"step_up\":2") + ",\"u_status\":{}}");
				server.On("/api/event/bingo/reset.json", "{\"status_code\":200,\"u_event_bingo_card\":{},\"u_status\":{\"coin\":900}}");
				server.On("/api/event/bingo/stepup.json", "{\"status_code\":200,\"u_event_bingo_card\":" + kCard.Replace("\"step_up\":1", "\"step_up\":3") + ",\"u_status\":{\"disc_free\":4}}");
				// The bingo screen's server as its start makes it; its windows set each request up after init and poll it, once a frame.
				Type serverType = Inner.T(typeof(Event), "EventBingo+EventBingoServer");
				object bingo = Inner.New(serverType);
				object set = Inner.Get(Inner.Get(bingo, "val"), "set");
				IDictionary cards = (IDictionary)Inner.Get(Inner.Get(Inner.Get(bingo, "val"), "get"), "cardData");
				// Event id 3 is set once and appears in every request body below.
				Inner.Set(set, "eventId", (ushort)3);
				// submit acts as a window would: init with the request kind, set the fields given
				// as name and value pairs, then poll submit each frame until it returns true.
				Action<string, object[]> submit = (kind, values) =>
				{
					Inner.Call(bingo, "init", Enum.Parse(Inner.T(serverType, "eType"), kind));
					Inner.Set(set, values);
					Assert.True(Game.RunUntil(() => (bool)Inner.Call(bingo, "submit")));
				};

				submit("kGetData", new object[0]);
				Assert.Equal("{\"event_id\":3}", server.requests[0].body);
				Assert.Equal(2u, ((EventBingoData)Inner.Get(bingo, "data")).u_event_bingo.kumacaron_red);
				// The card panel of place 1: nine tasks, the cleared squares, the task values.
				Event.EventBingoPanelManager.EventBingoPanelManagerData card = (Event.EventBingoPanelManager.EventBingoPanelManagerData)cards[1];
				Assert.Equal((2, 1, 1), (card.difficulty, card.placeId, card.stepUp));
				Assert.True(card.getData(0).isClear && card.getData(4).isClear && !card.getData(1).isClear);
				// Square 1 reads 11, the second entry of song_group_ids, so a square's taskData
				// comes from the song group list at the same index.
				Assert.Equal(11, card.getData(1).taskData);
				// parse holds kCard's task values by task id: task 2 has score 1500 and clear
				// songs 10 and 11.
				Assert.Equal(1500u, card.parse[2].score);
				Assert.Equal(new ushort[] { 10, 11 }, card.parse[2].clearIdList);

				// The card save sends place and difficulty, and its reply's card at step 2
				// replaces place 1's entry.
				submit("kSetBingoData", new object[] { "venus", 1, "difficulty", 2 });
				Assert.Equal("{\"event_id\":3,\"place_id\":1,\"bingo_difficulty\":2}", server.requests[1].body);
				Assert.Equal(2, ((Event.EventBingoPanelManager.EventBingoPanelManagerData)cards[1]).stepUp);
				// A paid reset takes the coins and drops the place's card.
				submit("kSendReset", new object[] { "venus", 1, "conins", 100u });
				// The coin amount goes out as consume_coin, and the reply's coin value of 900
				// replaces the 1000 held.
				Assert.Equal("{\"event_id\":3,\"place_id\":1,\"consume_coin\":100}", server.requests[2].body);
				Assert.Equal(900u, DataManager.userStatus.coin);
				Assert.False(cards.Contains(1));
				// The step-up reply sets free discs to 4 and puts place 1's card back at step 3.
				submit("kBingStepUp", new object[] { "venus", 1, "nextStep", (byte)3 });
				Assert.Equal("{\"event_id\":3,\"place_id\":1,\"step_up\":3}", server.requests[3].body);
				Assert.Equal(4, DataManager.userStatus.disc_free);
				Assert.Equal(3, ((Event.EventBingoPanelManager.EventBingoPanelManagerData)cards[1]).stepUp);

				// A step-up without the discs it needs: 471, whose window sends the bingo screen back to the title.
				server.On("/api/event/bingo/stepup.json", r => (200, "{\"status_code\":471}"));
				Inner.Call(bingo, "init", Enum.Parse(Inner.T(serverType, "eType"), "kBingStepUp"));
				// Only init is called here, because Refused does the polling that submit did
				// above.
				Assert.True(dialogs.Refused(bingo));
			}
		}
		finally
		{
			DataManager.basicInfoData = saved;
			// Two frames let the objects and windows closed above finish going before the next
			// test.
			Game.Frames(2);
		}
	}

	[Fact]
	public void TheShopsMacaronRowExchangesWhatTheMacaronsCoverAndOnlyTellsOfAShortage()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		// kTrade is the exchange panel's path under the shop root, and kRow is the parts path
		// where a row's labels, image and buttons sit.
		const string kTrade = "UI Root/UICamera/AnchorRightTop/Shop_TradeBingo/", kRow = kTrade + "Parts/Obj_01/";
		// The resource list the title loads, with no bundle downloaded.
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo>() };
		// The shop's panels that its start finds under the scene root, its title, and the macaron list with a row's parts.
		GameObject scene = new GameObject("Shop"), title = new GameObject("Shop_TitleName");
		foreach (string path in new[] { "AnchorRightTop/Shop_Top_New", "AnchorRightTop/Shop_Buy", "AnchorRightTop/Shop_Property", "AnchorRightTop/Shop_GorgeousMenu", "AnchorLeftTop/Shop_Gorgeous_List" })
		{
			Game.At(scene, "UI Root/UICamera/" + path);
		}
		Game.At(title, "Title", typeof(UISprite));
		// The title object is registered in the asset table at the shop title's path, and finally
		// removes it again.
		Resources.assets["Data/UI/Shop/Shop_TitleName"] = title;
		// held collects the three macaron count labels in item order. The info reply makes them
		// red 2, then 0 for the one the reply leaves out, then blue 1.
		UILabel[] held = Enumerable.Range(1, 3).Select(i => Game.At(scene, "UI Root/UICamera/AnchorRightTop/Shop_PropertyBingo/Ctrl_Item" + i + "/LabelS_PropertyNum", typeof(UILabel)).GetComponent<UILabel>()).ToArray();
		Game.At(scene, kTrade.TrimEnd('/'), typeof(BoxCollider));
		Game.At(scene, kTrade + "Ctrl_ScrollView/ScrollView", typeof(UIPanel)).GetComponent<UIPanel>().SetRect(0, 0, 600, 800);
		// The grid holds the Link_Obj template as child 0. The rows the shop adds follow as
		// children 1 and 2, in sort_no order.
		Transform rows = Game.At(scene, kTrade + "Ctrl_ScrollView/ScrollView/Ctrl_Link", typeof(UIGrid)).transform;
		Game.At(scene, kTrade + "Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj", typeof(UIWidget), typeof(BoxCollider), typeof(UIDragScrollView));
		foreach (string label in new[] { "Label_Info", "Ctrl_Item1/Label_ItemNum", "Ctrl_Item2/Label_ItemNum", "Ctrl_Item3/Label_ItemNum" })
		{
			Game.At(scene, kRow + label, typeof(UILabel));
		}
		Game.At(scene, kRow + "Img_Item", typeof(UITexture));
		Game.At(scene, kRow + "Ctrl_BtnTrade", typeof(UIWidget));
		Game.At(scene, kRow + "BtnInfo", typeof(UISprite));
		Shop shop = scene.AddComponent<Shop>();
		long clock = TimeManager.virtualNowTime();
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// Event 3 runs from 1 to 10 January 2020 and has two exchanges: id 2 for 1 red
				// macaron at sort 1, and id 4 for 5 blue at sort 2.
				DataManager.basicInfoData.master.m_event_bingo = JsonMapper.ToObject<Dictionary<string, EventBingoInfoData>>(
					"{\"3\":{\"event_id\":3,\"op_date\":\"2020-01-01 00:00:00\",\"ed_date\":\"2020-01-10 00:00:00\"}}");
				DataManager.basicInfoData.master.m_event_bingo_exchange = JsonMapper.ToObject<Dictionary<string, Dictionary<string, EventBingoExchangeInfo>>>(
					"{\"3\":{\"1\":{\"exchange_id\":2,\"sort_no\":1,\"consume_kumacaron_red\":1},\"2\":{\"exchange_id\":4,\"sort_no\":2,\"consume_kumacaron_blue\":5}}}");
				// The clock is placed inside the event period, on 5 January.
				TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 5)));
				server.On("/api/event/bingo/info.json", "{\"status_code\":200,\"u_event_bingo\":{\"kumacaron_red\":2,\"kumacaron_blue\":1}}");
				server.On("/api/event/bingo/exchange.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{}},\"item_save_info\":{\"u_status\":{\"coin\":10500}}}");
				// The shop's start as the menu calls it, then the macaron step that the top list's macaron row starts.
				shop.subStart();
				shop.StartCoroutine((IEnumerator)Inner.Call(shop, "macaroonOpen"));
				// Waiting for the third label to read 1 means the info reply has been applied to
				// all three labels.
				Assert.True(Game.RunUntil(() => held[2].text == "1"));
				Assert.Equal(new[] { "2", "0", "1" }, held.Select(l => l.text));
				// Before any row is clicked, only the info request has gone out, carrying just the
				// event id.
				Assert.Equal("{\"event_id\":3}", Assert.Single(server.requests).body);

				// The second row wants 5 blue of the 1 held: its window only tells so.
				rows.GetChild(2).Find("View_Object/Ctrl_BtnTrade").gameObject.SendMessage("OnClick");
				// Pressing OK on the shortage window sends nothing, as the three-entry request
				// list below confirms.
				dialogs.Press("MacaroonShortage", "01:Ok");
				// The first row wants 1 red of the 2: asked, exchanged, stored, and the macarons read again.
				server.On("/api/event/bingo/info.json", "{\"status_code\":200,\"u_event_bingo\":{\"kumacaron_red\":1,\"kumacaron_blue\":1}}");
				rows.GetChild(1).Find("View_Object/Ctrl_BtnTrade").gameObject.SendMessage("OnClick");
				dialogs.Press("MacaroonExchangeCheck", "02:Yes");
				Assert.True(Game.RunUntil(() => held[0].text == "1"));
				Assert.Equal(new[] { "/api/event/bingo/info.json", "/api/event/bingo/exchange.json", "/api/event/bingo/info.json" }, server.requests.Select(r => r.path));
				// The exchange body carries red, yellow and blue amounts, with 0 wherever the
				// exchange consumes none.
				Assert.Equal("{\"event_id\":3,\"exchange_id\":2,\"consume_kumacaron_red\":1,\"consume_kumacaron_yellow\":0,\"consume_kumacaron_blue\":0}", server.requests[1].body);
				// The coin total comes from the reply's item_save_info and is stored in the user
				// status.
				Assert.Equal(10500u, DataManager.userStatus.coin);
			}
		}
		finally
		{
			// The clock, resource list and asset entry are restored, the shop's static macaron
			// flag is cleared, and the title object the shop made is destroyed along with the
			// test's own objects.
			TimeManager.virtualNowTimeSet(clock);
			ResourceManager.resourceListJsonData = resources;
			Resources.assets.Remove("Data/UI/Shop/Shop_TitleName");
			Shop.shopMacaroonOpen = false;
			UnityEngine.Object.Destroy((GameObject)Inner.Get(shop, "_goTitle"));
			UnityEngine.Object.Destroy(title);
			UnityEngine.Object.Destroy(scene);
			Game.Frames(2);
		}
	}
}
