/*
 * Checks that the support screen's keyword chat opens the helpdesk page bare when no basic info is
 * loaded, and with a ci token once a player ID is set, then takes that token apart.
 */
using System;
using System.Linq;
using System.Reflection;
using Common.Data.Server;
using Scenes.Common;
using Scenes.Menu.SubMenu.Etc;
using UnityEngine;
using Xunit;

public class SupportTests
{
	const string kChat = "https://helpdesk.example/front/";

	[Fact]
	public void TheKeywordChatOpensWithTheUsersTokenAndWithoutOneBeforeLogin()
	{
		Game.Start();
		BasicInfoData keep = DataManager.basicInfoData;
		GameObject screen = new GameObject("Etc04UserSupport");
		Etc04UserSupport support = screen.AddComponent<Etc04UserSupport>();
		DataManager.basicInfoData = null;
		support.StartCoroutine(support.keyWordChatOpen());
		// One frame lets the coroutine run up to the URL open.
		Game.Frames(1);
		Assert.Equal(kChat, Application.openedURLs.Last());

		DataManager.basicInfoData = new BasicInfoData { user = new UserData { public_id = 123456789 } };
		support.StartCoroutine(support.keyWordChatOpen());
		Game.Frames(1);
		string url = Application.openedURLs.Last();
		Assert.StartsWith(kChat + "?ci=", url);
		// md5 of the id, md5 of the server clock (the salt), then the id sealed with the chat password.
		string token = Uri.UnescapeDataString(url.Substring(kChat.Length + 4));
		// A hex md5 is 32 characters, so the id's hash fills the token's start.
		Assert.Equal(Util.cnvMd5("123456789"), token.Substring(0, 32));
		MethodInfo open = typeof(DataManager).GetMethod("DecryptString", BindingFlags.NonPublic | BindingFlags.Static);
		// Characters 32 to 63 are the salt DecryptString takes; everything after them is the
		// sealed id.
		Assert.Equal("123456789", open.Invoke(null, new object[] { token.Substring(64), token.Substring(32, 32), "CHAT_KEY_PASSWORD_PLACEHOLDER" }));

		UnityEngine.Object.Destroy(screen);
		// Puts back the shared basic info so later tests see what they had.
		DataManager.basicInfoData = keep;
	}
}
