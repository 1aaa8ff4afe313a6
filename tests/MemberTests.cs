using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using LitJson;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Member;
using UnityEngine;
using Xunit;

public class MemberTests
{
	/// <summary>
	/// The member screen's submit sequence (Member.MemberSubmitServer) of one kind, its fields set as the
	/// screen sets them ("graduate.totalCoin" = value), ready for the screen to step it once a frame.
	/// </summary>
	static ServerConnectingBase Begin(string kind, params (string path, object value)[] fields)
	{
		Type type = typeof(Member).GetNestedType("MemberSubmitServer", BindingFlags.NonPublic);
		ServerConnectingBase server = (ServerConnectingBase)Activator.CreateInstance(type);
		type.GetMethod("init").Invoke(server, new[] { Enum.Parse(type.GetNestedType("submitType"), kind) });
		foreach ((string path, object value) in fields)
		{
			string[] names = path.Split('.');
			object holder = type.GetProperty(names[0]).GetValue(server);
			holder.GetType().GetProperty(names[1]).SetValue(holder, value);
		}
		return server;
	}

	/// <summary>The sequence stepped once a frame until it ends; its success.</summary>
	static bool Submit(string kind, params (string path, object value)[] fields)
	{
		ServerConnectingBase server = Begin(kind, fields);
		Assert.True(Game.RunUntil(server.submit));
		return server.success;
	}

	static JsonData Body(LocalServer server, string path)
	{
		return JsonMapper.ToObject(server.requests.Last(r => r.path == path).body);
	}

	[Fact]
	public void TeamLessonAwakenGraduateAlbumAndSupportGoToTheServerAndBack()
	{
		Game.Start();
		Game.CommonMarks();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/card/unit.json", "{\"status_code\":200}");
			Assert.True(Submit("kTeam"));
			Assert.Equal(2, (int)Body(server, "/api/card/unit.json")["u_card_unit"]["1"]["card_no_3"]);

			// Lesson: card 1 (rarity 1, level 3) with one material costs 3 x 100 coins.
			server.On("/api/card/growth.json", "{\"status_code\":200,\"card_growth_type\":2,\"exp_rate\":150,\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"coin\":9700,\"card_max\":10},\"u_card\":{\"1\":{\"card_no\":1,\"card_id\":101,\"card_exp\":30,\"card_level\":4,\"skill_level\":1}}}}");
			Assert.True(Submit("kLesson", ("lesson.cardNo", (long?)1), ("lesson.targetList", new List<long?> { 3 })));
			Assert.Equal(300, (int)Body(server, "/api/card/growth.json")["coin"]);
			Assert.Equal(4, DataManager.hardCardInfo(1).card_level);
			Assert.Equal(9700u, DataManager.userStatus.coin);

			// Awakening card 1 with card 3 costs 5000 (rarity 1); the awakened card takes its place in the team.
			server.On("/api/card/awake.json", "{\"status_code\":200,\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"coin\":4700,\"card_max\":10},\"u_card\":{\"4\":{\"card_no\":4,\"card_id\":102,\"card_level\":1,\"skill_level\":1}}}}");
			Assert.True(Submit("kChange", ("change.baseCard", 1UL), ("change.materialCard", 3UL), ("change.awakeCardId", (ushort)102)));
			Assert.Equal(5000, (int)Body(server, "/api/card/awake.json")["coin"]);
			Assert.Equal(4, DataManager.unitList["1"].leader_card_no);
			Assert.Equal(4, DataManager.unitList["1"].card_no_4);

			server.On("/api/card/sale.json", "{\"status_code\":200,\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"coin\":4800,\"card_max\":10}}}");
			Assert.True(Submit("kGraduate", ("graduate.graduateList", new List<long?> { 2 }), ("graduate.totalCoin", 100u)));
			Assert.Equal(2, (int)Body(server, "/api/card/sale.json")["sale_card_no_list"][0]);
			Assert.Equal(4800u, DataManager.userStatus.coin);

			// The album reward is marked taken; its slots count towards the card limit.
			server.On("/api/card/albumreward.json", "{\"status_code\":200,\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"card_max\":10,\"card_max_album_reward\":5}}}");
			Assert.True(Submit("kAlbum", ("album.rewardId", (ushort)1)));
			Assert.Equal(1, DataManager.userData.u_card_album_reward["1"].get_flag);
			Assert.Equal(15, DataManager.userCardMax());

			server.On("/api/card/support.json", "{\"status_code\":200,\"support_card_no\":4}");
			Assert.True(Submit("kSupport", ("support.cardNo", 4L)));
			Assert.Equal(4, DataManager.userStatus.support_card_no);
		}
	}

	[Fact]
	public void ARefusedGraduationEndsAtTheErrorWindowAndChangesNothing()
	{
		Game.Start();
		Game.CommonMarks();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		using (Dialogs windows = new Dialogs())
		{
			server.On("/api/card/sale.json", "{\"status_code\":471}");
			ServerConnectingBase sale = Begin("kGraduate", ("graduate.graduateList", new List<long?> { 3 }), ("graduate.totalCoin", 100u));
			// A refused sale (471) shows the sale table's window for it, keyed error403; its OK aborts the sequence.
			Assert.True(windows.Refused(sale, "submit", "error403"));
			Assert.Equal(10000u, DataManager.userStatus.coin);
			Assert.Equal(3, DataManager.haveCardList.Count);
		}
	}

	[Fact]
	public void TheLockButtonOfTheCardShownSendsItsOtherFavouriteFlag()
	{
		Game.Start();
		Game.CommonMarks();
		BoxCollider touchBlock = GameObject.Find("Common").GetComponent<BoxCollider>();
		GameObject screen = new GameObject("MenuCmn_CardInfo");
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/card/favorite.json", "{\"status_code\":200}");
				// Card 3 shown in the card info, and its lock button as the card's scroll set finds it.
				MenuCmnCardInfo main = screen.AddComponent<MenuCmnCardInfo>();
				main.enabled = false;
				Inner.Set(main, "nowInfo", true);
				GameObject lockButton = new GameObject("MenuCmn_Btn04(Clone)");
				lockButton.transform.SetParent(screen.transform, false);
				new GameObject("Btn_04").transform.SetParent(lockButton.transform, false);
				object tab = Inner.New(Inner.T(typeof(MenuCmnCardInfo), "InfoCmn+MenuObj"));
				Inner.Set(Inner.Get(tab, "btn3"), "game", lockButton, "sName", "Btn_04");
				object card = Inner.New(Inner.T(typeof(MenuCmnCardInfo), "CardNo"));
				Inner.Call(card, "CmnInit");
				((IDictionary)Inner.Get(card, "tabManager"))[0] = tab;
				Inner.Set(card, "main", main, "cardNoList", new List<long> { 3 });

				// The card info's frame wires the lock button to the favourite request; then the tap.
				Inner.Call(card, "Update", 0);
				lockButton.transform.Find("Btn_04").gameObject.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => server.requests.Count == 1 && !NetworkManager.isNetworkActive() && !touchBlock.enabled));
				JsonData body = Body(server, "/api/card/favorite.json");
				Assert.Equal((3, 1), ((int)body["card_no"], (int)body["favorite_flag"]));
			}
		}
		finally
		{
			UnityEngine.Object.Destroy(screen);
			Game.Frames(2);
		}
	}

	[Fact]
	public void EachGrowthGroupReadsItsLevelTableAndOthersFallThrough()
	{
		Game.Start();
		using (new SignedInPlayer())
		{
			int[][] tables = { A001.cardLevelTbl, A002.cardLevelTbl, A003.cardLevelTbl, A004.cardLevelTbl, A005.cardLevelTbl, A006.cardLevelTbl, A007.cardLevelTbl };
			for (byte group = 1; group <= 8; group++)
			{
				DataManager.cardInfoM(301).card_growth_group_id = group;
				Assert.Same(group <= 7 ? tables[group - 1] : null, DataManager.growthTbl(301));
			}
			// Card 1 is level 3 of table A001: its experience runs from level 3's entry to level 4's.
			DataManager.cardNoToNowExp(1, (max, from, to) =>
			{
				Assert.False(max);
				Assert.Equal((uint)A001.cardLevelTbl[10], from);
				Assert.Equal((uint)A001.cardLevelTbl[15], to);
			});
		}
	}

	[Fact]
	public void TheLessonStageLoadsAgainAfterTheLessonRemovedIt()
	{
		Game.Start();
		// The lesson's stage bundle as the resource list names it (type 6) and as the device keeps it; its prefab is handed in.
		string file = Member.kLessonStageName + ".ab";
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo> { { file, new ResourceListInfo { a = "stage", c = 6 } } } };
		string path = Application.persistentDataPath + "/" + Util.cnvMd5("stage") + "/" + Util.cnvMd5(file);
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
		System.IO.File.WriteAllBytes(path, new byte[4]);
		AssetBundle.assets[Member.kLessonStageName] = new GameObject(Member.kLessonStageName);
		try
		{
			// The lesson result adds the stage, waits for it and removes it when it leaves; the next lesson adds it again.
			for (int i = 0; i < 2; i++)
			{
				StageAnimationManager stage = new StageAnimationManager();
				stage.addStage(Member.kLessonStageName);
				Assert.True(Game.RunUntil(() => stage.isAdd));
				ResourceManager.removeStage();
			}
		}
		finally
		{
			AssetBundle.assets.Remove(Member.kLessonStageName);
			ResourceManager.resourceListJsonData = resources;
			Game.Frames(2);
		}
	}

	[Fact]
	public void CardsSortByRarityLevelAndTeamAndTheAlbumIsCounted()
	{
		Game.Start();
		using (new SignedInPlayer())
		{
			SortManager sort = SortManager.instance;
			Dictionary<string, HaveCardListData> cards = DataManager.haveCardList;
			// The default for key 1 is rarity down (card 2 is rarity 5), then card id and number down.
			Assert.Equal(new long[] { 2, 3, 1 }, sort.Sort(cards, 1, 2, 0).Select(c => c.card_no));
			Assert.Equal(0, sort.nowSortState());
			// Level up: level 1 cards first, the lower rarity first among them.
			Assert.Equal(new long[] { 3, 2, 1 }, sort.Sort(cards, 2, 1, 0).Select(c => c.card_no));
			Assert.Equal(1, sort.nowSortState());
			// Cards in a team first.
			Assert.Equal(new long[] { 2, 1, 3 }, sort.Sort(cards, 12, 2, 0).Select(c => c.card_no));

			List<CardListData> album = new List<CardListData> { DataManager.cardInfoM(101), DataManager.cardInfoM(201), new CardListData() };
			SortManager.SortAlbumCount count = SortManager.GetAlbumCount(album);
			Assert.Equal((1, 1, 1, 0, 1), (count.lvMax, count.intimacyMax, count.wild, count.pop, count.cool));
		}
	}
}
