using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server.Common;
using LitJson;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Home;
using Scenes.Menu.SubMenu.PresentBox;
using UnityEngine;
using Xunit;

public class PresentBoxTests
{
	const string kMenu = "PresentBox/UI Root/UICamera/AnchorRightTop/PresentBox_Menu/";
	const string kList = "PresentBox/UI Root/UICamera/AnchorLeftTop/PresentBox_ScrollView/";

	[Fact]
	public void HomeFetchesTheBoxAndTheScreensButtonsClaimWhatFitsOrAllAndTakeItOffTheList()
	{
		InTheMenu(server =>
		{
			// 100 coins, 9950 discs (100 held: over the 9999 limit) and 50 coins, listed oldest first.
			server.On("/api/info/box.json", "{\"status_code\":200,\"u_box\":{\"list\":{" +
				"\"1\":{\"box_no\":1,\"type\":2,\"num\":100,\"in_date\":\"2030-01-01 00:00:00\"}," +
				"\"2\":{\"box_no\":2,\"type\":3,\"num\":9950,\"in_date\":\"2030-01-03 00:00:00\"}," +
				"\"3\":{\"box_no\":3,\"type\":2,\"num\":50,\"in_date\":\"2030-01-02 00:00:00\"}}}}");
			Home home = new GameObject("Home").AddComponent<Home>();
			// Its start stops at the panels not handed in; its buttons' controls as it finds them.
			Game.Frames(1);
			Inner.Set(home, "_iconBtn", At<Home_IconBtn>("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn"),
				"_eventBanner", At<Home_EventBanner>("Home/" + MenuCmnConst.kAnchorRight + "/Home_EventBanner"),
				"_bannerList", At<Home_BannerList>("Home/" + MenuCmnConst.kAnchorRight + "/Home_BannerList"));
			home.getDelegateObject();
			Game.NetworkFree();
			home.StartCoroutine((IEnumerator)Inner.Call(home, "PresentBoxUpdate"));
			Assert.True(Game.RunUntil(() => MenuSceneInfo.nextSubScene == "PresentBox"));
			Game.NetworkFree();
			Assert.Equal(new[] { "1", "2", "3" }, DataManager.userData.u_box.list.Keys.OrderBy(k => k));

			PresentBox box = Open();
			Assert.Equal(new[] { "1", "3", "2" }, List(box));

			// The get button claims what fits under the limits; what the server gave leaves the box and the list.
			server.On("/api/box/get.json", "{\"status_code\":200,\"get_box_no_list\":{\"0\":1,\"1\":3},\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"disc_free\":100,\"coin\":10150,\"card_max\":10}}}");
			Tap(box, "Ctrl_BtnGet");
			Assert.Equal("[1,3]", JsonMapper.ToObject(server.requests.Last().body)["box_no_list"].ToJson());
			Assert.Equal(new[] { "2" }, DataManager.userData.u_box.list.Keys);
			Assert.Equal(10150u, DataManager.userStatus.coin);

			// Taking all sends the discs over the limit too; with the box empty the screen shows its empty part.
			server.On("/api/box/get.json", "{\"status_code\":200,\"get_box_no_list\":{\"0\":2},\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"disc_free\":9999,\"coin\":10150,\"card_max\":10}}}");
			Tap(box, "Ctrl_BtnAll");
			Assert.Equal("[2]", JsonMapper.ToObject(server.requests.Last().body)["box_no_list"].ToJson());
			Assert.Empty(DataManager.userData.u_box.list);
			Assert.Empty(List(box));
			Assert.True(GameObject.Find(kList + "Parts/Obj_02").activeSelf);
			Assert.Equal(9999, DataManager.userStatus.disc_total());
		});
	}

	[Fact]
	public void ARefusedClaimLeavesTheBoxAsItWasAndGoesBackToTheTitle()
	{
		InTheMenu(server =>
		{
			using (Dialogs dialogs = new Dialogs())
			{
				// The box as the basic info left it: 100 coins, which fit.
				DataManager.userData.u_box = JsonMapper.ToObject<PresentBoxInfoData>("{\"list\":{\"1\":{\"box_no\":1,\"type\":2,\"num\":100,\"in_date\":\"2030-01-01 00:00:00\"}}}");
				PresentBox box = Open();

				// The server refuses the get button's claim; its window's OK takes the player back to the title.
				server.On("/api/box/get.json", "{\"status_code\":471}");
				GameObject.Find(kMenu + "Ctrl_BtnGet").SendMessage("OnClick");
				dialogs.Press("01:Ok");
				Assert.Equal("[1]", JsonMapper.ToObject(server.requests.Last().body)["box_no_list"].ToJson());
				Assert.Equal("Title", MenuSceneInfo.nextScene);
				Assert.True(Game.RunUntil(() => box.isSceneEnd));
				Assert.Equal(new[] { "1" }, DataManager.userData.u_box.list.Keys);
				Assert.Equal(new[] { "1" }, List(box));
				Assert.Equal(10000u, DataManager.userStatus.coin);
			}
		});
	}

	[Fact]
	public void ATouchOnARowsGetButtonClaimsThatRowsGift()
	{
		InTheMenu(server =>
		{
			// 100 coins and 50 coins, listed oldest first; each row's get button has a collider, which the list tests touches against.
			DataManager.userData.u_box = JsonMapper.ToObject<PresentBoxInfoData>("{\"list\":{" +
				"\"1\":{\"box_no\":1,\"type\":2,\"num\":100,\"in_date\":\"2030-01-01 00:00:00\"}," +
				"\"3\":{\"box_no\":3,\"type\":2,\"num\":50,\"in_date\":\"2030-01-02 00:00:00\"}}}");
			At(kList + "Parts/Obj_01/Ctrl_BtnGet", typeof(BoxCollider));
			GameObject camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
			try
			{
				// The box's start; the list's rows are made a batch a frame, before the menu's change of screen ends and the box's entry lists the gifts.
				PresentBox box = Screen().AddComponent<PresentBox>();
				Game.Frames(1);
				box.getDelegateObject();
				Assert.True(Game.RunUntil(() => GameObject.Find("Common/Util").GetComponent<Common.Scroll.ScrollViewCreateLinkObject>().isEnd));
				box.subSceneStartFunc();
				Assert.True(Game.RunUntil(() => box.status == SubMenuBase.kStatus._kMainLoop));

				// A touch on the first row's get button: the row hands the click to the list, which finds the button under the touch.
				server.On("/api/box/get.json", "{\"status_code\":200,\"get_box_no_list\":{\"0\":1},\"item_save_info\":{\"u_status\":{\"player_rank\":1,\"disc_free\":100,\"coin\":10100,\"card_max\":10}}}");
				Transform rows = GameObject.Find(kList + "Ctrl_ScrollView/ScrollView/Ctrl_Link").transform;
				Input.mousePosition = rows.position;
				rows.GetChild(0).gameObject.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => (bool)Inner.Call(box, "ExclusionCheck")));
				Assert.Equal("[1]", JsonMapper.ToObject(Assert.Single(server.requests).body)["box_no_list"].ToJson());
				Assert.Equal(new[] { "3" }, List(box));
			}
			finally
			{
				Input.mousePosition = Vector3.zero;
				UnityEngine.Object.Destroy(camera);
			}
		});
	}

	/// <summary>
	/// Runs a job for a signed-in player and a local server with the common menu and the Common scene's
	/// parts that the box's path uses; puts back what the job changed.
	/// </summary>
	static void InTheMenu(Action<LocalServer> job)
	{
		Game.Start();
		Game.CommonMarks();
		string next = MenuSceneInfo.nextSubScene, nextScene = MenuSceneInfo.nextScene;
		// The Common scene's now-loading mark, which the list shows while it is rebuilt.
		LoadingCtlManager loading = GameObject.Find("Common").GetComponentInChildren<LoadingCtlManager>();
		Inner.Set(loading, "_nowLoading", new GameObject("Loading_NowLoading"));
		// No bundles downloaded: the gifts' pictures come from the built-in resources.
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo>() };
		// The box's title art, which its start puts on the menu's title panel.
		GameObject title = new GameObject("PresentBox_TitleName");
		Resources.assets["Data/UI/PresentBox/PresentBox_TitleName"] = title;
		GameObject menu = null;
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			{
				menu = Menu();
				job(server);
			}
		}
		finally
		{
			MenuSceneInfo.nextSubScene = next;
			MenuSceneInfo.nextScene = nextScene;
			ResourceManager.resourceListJsonData = resources;
			UnityEngine.Object.Destroy((GameObject)Inner.Get(loading, "_nowLoading"));
			Inner.Set(loading, "_nowLoading", null);
			UnityEngine.Object.Destroy(GameObject.Find("/Home"));
			UnityEngine.Object.Destroy(GameObject.Find("/PresentBox"));
			UnityEngine.Object.Destroy(menu);
			UnityEngine.Object.Destroy(title);
			Resources.assets.Remove("Data/UI/PresentBox/PresentBox_TitleName");
			Game.Frames(1);
		}
	}

	/// <summary>The box as the menu brings it in: its start, then its entry, which lists the gifts.</summary>
	static PresentBox Open()
	{
		PresentBox box = Screen().AddComponent<PresentBox>();
		Game.Frames(1);
		box.getDelegateObject();
		box.subSceneStartFunc();
		Assert.True(Game.RunUntil(() => box.status == SubMenuBase.kStatus._kMainLoop));
		return box;
	}

	/// <summary>Taps one of the screen's buttons and runs frames until the screen has done what the tap asked.</summary>
	static void Tap(PresentBox box, string button)
	{
		GameObject.Find(kMenu + button).SendMessage("OnClick");
		Assert.True(Game.RunUntil(() => (bool)Inner.Call(box, "ExclusionCheck")));
	}

	static List<string> List(PresentBox box)
	{
		return ((Dictionary<string, PresentBoxListData>)Inner.Get(box, "_pbList")).Keys.ToList();
	}

	/// <summary>
	/// The common menu as its first setup leaves what the box's path uses: the footer's buttons, the
	/// one-line announce and the title panel.
	/// </summary>
	static GameObject Menu()
	{
		GameObject root = new GameObject("MenuCmn");
		MenuCmn menu = root.AddComponent<MenuCmn>();
		menu.enabled = false;
		At("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel/Ctrl_Announce/AnnouncePanel/Ctrl_Announce/LabelS_Announce", typeof(UILabel));
		At("MenuCmn/" + MenuCmnConst.kTitlePanelLinkPath);
		Inner.Set(menu, "_ctrlFooterPanel", At<Ctrl_FooterPanel>("MenuCmn/" + MenuCmnConst.kAnchorBottom + "/MenuCmn_FooterPanel/Ctrl_FooterPanel"),
			"_announceObject", new AnnounceObject("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel/Ctrl_Announce/AnnouncePanel/Ctrl_Announce/",
				"MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel/Ctrl_Announce/AnnouncePanel/Ctrl_Announce/LabelS_Announce", null));
		return root;
	}

	/// <summary>The present box screen's objects that its start finds by path.</summary>
	static GameObject Screen()
	{
		At(kMenu.TrimEnd('/'), typeof(Animator));
		At(kMenu + "Ctrl_PanelSort/Ctrl_BtnSort", typeof(MenuButtonClickAction));
		At(kMenu + "Ctrl_PanelSort/Ctrl_BtnSort/Panel", typeof(UISprite));
		foreach (string button in new[] { "Ctrl_BtnSwitch", "Ctrl_BtnGet", "Ctrl_BtnAll" })
		{
			At(kMenu + button, typeof(MenuButtonClickAction));
		}
		At(kMenu + "Ctrl_Info1/LabelS_CoinNum", typeof(UILabel));
		At(kMenu + "Ctrl_Info2/LabelS_DiskNum", typeof(UILabel));
		At(kMenu + "Ctrl_PanelSort/PanelSort/Label_Sort", typeof(LabelAttachString));
		At(kList.TrimEnd('/'), typeof(Animator), typeof(UIDragScrollView), typeof(BoxCollider));
		At(kList + "Parts/Obj_02");
		At(kList + "ScrollBar");
		At(kList + "Ctrl_ScrollView/ScrollView", typeof(UIPanel)).GetComponent<UIPanel>().SetRect(0, 0, 600, 800);
		At(kList + "Ctrl_ScrollView/ScrollView/Ctrl_Link", typeof(UIGrid));
		At(kList + "Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj", typeof(UIWidget), typeof(BoxCollider), typeof(UIDragScrollView));
		// A gift's row: its name, text, picture, time left and get button.
		At(kList + "Parts/Obj_01", typeof(Animator));
		foreach (string label in new[] { "LabelS_Name", "LabelS_Text", "Ctrl_Labels/LabelS_Time1", "Ctrl_Labels/LabelS_TimeNum", "Ctrl_Labels/LabelS_Time2" })
		{
			At(kList + "Parts/Obj_01/" + label, typeof(UILabel));
		}
		At(kList + "Parts/Obj_01/Ctrl_Labels", typeof(UILabelColorContainerMaster));
		At(kList + "Parts/Obj_01/Img_Item", typeof(UITexture));
		At(kList + "Parts/Obj_01/Ctrl_BtnGet");
		return GameObject.Find("/PresentBox");
	}

	/// <summary>The object at this path under the root named first (made where missing), with these components added.</summary>
	static GameObject At(string path, params Type[] components)
	{
		int cut = path.IndexOf('/');
		return Game.At(GameObject.Find("/" + path.Substring(0, cut)) ?? new GameObject(path.Substring(0, cut)), path.Substring(cut + 1), components);
	}

	static T At<T>(string path) where T : Component
	{
		return At(path, typeof(T)).GetComponent<T>();
	}
}
