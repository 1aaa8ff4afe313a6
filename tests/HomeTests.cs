using System.Collections;
using Common.Data.Server;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Home;
using UnityEngine;
using Xunit;

public class HomeTests
{
	[Fact]
	public void ASerialCodeFromTheUrlSchemeIsSentOnceByTheHomeAndItsResultKept()
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		Application.absoluteURL = "liberapp://open?Yf8u=ABCDEFGH12345678";
		Util.urlSchemeCall();
		// The same launch URL seen again on resume, and a code of the wrong length, add nothing.
		Util.urlSchemeCall();
		Application.absoluteURL = "liberapp://open?Yf8u=ABCDEFGH1234567";
		Util.urlSchemeCall();
		Application.absoluteURL = string.Empty;
		// The menu the home finds at MenuCmn, with the footer panel whose buttons it turns off while it asks.
		GameObject menu = new GameObject("MenuCmn"), footer = Game.At(menu, MenuCmnConst.kAnchorBottom + "/MenuCmn_FooterPanel/Ctrl_FooterPanel");
		Inner.Set(menu.AddComponent<MenuCmn>(), "_ctrlFooterPanel", footer.AddComponent<Ctrl_FooterPanel>());
		GameObject scene = new GameObject("Home");
		Home home = scene.AddComponent<Home>();
		try
		{
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/serial/urlscheme.json", "{\"status_code\":200,\"get_list\":{\"1\":{\"serial_event_id\":12,\"serial\":\"ABCDEFGH12345678\",\"status\":1}}}");
				// The home's serial step, as its entry after the tutorial and its present box button run it.
				Game.Frames(1);
				home.StartCoroutine((IEnumerator)Inner.Call(home, "GetSerialUrlSchemeAccess"));
				Assert.True(Game.RunUntil(() => Inner.Get(home, "_serialData") != null && !(bool)Inner.Get(home, "_nowNetConect")));
				Assert.Equal("{\"serial_list\":[\"ABCDEFGH12345678\"]}", Assert.Single(server.requests).body);
				Assert.Equal(1, ((SerialUrlSchemeData)Inner.Get(home, "_serialData")).get_list["1"].status);
				Assert.False(DataManager.isSerialExists());

				// With the code sent, the next visit asks nothing.
				home.StartCoroutine((IEnumerator)Inner.Call(home, "GetSerialUrlSchemeAccess"));
				Game.Frames(2);
				Assert.Single(server.requests);
			}
		}
		finally
		{
			DataManager.serialDelete();
			Object.Destroy(scene);
			Object.Destroy(menu);
			Game.Frames(2);
		}
	}

	[Fact]
	public void ASuccessFromTheNewsPageOnTheFirstVisitRefreshesTheBaseInfoWhenItsWindowIsShut()
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		GameObject scene = new GameObject("Home");
		// The home's icon buttons with the gift count.
		const string kIcons = "UI Root/UICamera/AnchorRightTop/Home_IconBtn";
		for (int i = 1; i < 6; i++)
		{
			Game.At(scene, kIcons + "/Ctrl_Btn0" + i + "Pos/Ctrl_Btn0" + i + "/Ctrl_Icon/Btn_Icon0" + i + "/NewIcon" + i);
		}
		UILabel gifts = Game.At(scene, kIcons + "/Ctrl_Btn01Pos/Ctrl_Btn01/Ctrl_Icon/Btn_Icon01/LabelS_Gift", typeof(UILabel)).GetComponent<UILabel>();
		Home home = scene.AddComponent<Home>();
		Inner.Set(home, "_iconBtn", Game.At(scene, kIcons, typeof(Home_IconBtn)).GetComponent<Home_IconBtn>());
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				server.On("/api/info/basic.json", TitleTests.kBasic);
				dialogs.WebView();
				// The news window as the home's entry opens it on the first visit; its page reports success.
				Game.Frames(1);
				home.StartCoroutine((IEnumerator)Inner.Call(home, "EventInfo", "https://game-api.example/news", 0f, false, false));
				dialogs.Opened("webViewInfo");
				Assert.Single(Object.FindObjectsOfType<WebViewObject>()).callback("success");
				dialogs.Press("webViewInfo", "00:Shut");
				Assert.True(Game.RunUntil(() => DataManager.basicInfoData.user.public_id == 123456789 && !NetworkManager.isNetworkActive()));
				Assert.Equal("0", gifts.text);
			}
		}
		finally
		{
			Object.Destroy(scene);
			Game.Frames(2);
		}
	}
}
