using System;
using System.Linq;
using Common.Data.Server.Common;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.SubMenu.Friend;
using UnityEngine;
using Xunit;

public class FriendTests
{
	[Fact]
	public void TheFriendScreensSubmitsStoreTheFriendDataFindAPlayerAgreeAndStayOnAnUnknownId()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/friend.json", "{\"status_code\":200,\"u_friend\":{\"good_rest_number\":2,\"list\":{\"1\":{\"11\":{\"player_id\":11,\"public_id\":111}},\"3\":{\"7\":{\"player_id\":7,\"public_id\":77}}}},\"u_friend_message\":{\"max_message_no\":5,\"list\":{\"5\":{\"message_no\":5,\"partner_player_id\":11,\"message\":\"m\"}}}}");
			server.On("/api/friend/search.json", "{\"status_code\":200,\"search_result\":{\"1\":{\"12\":{\"player_id\":12,\"public_id\":123456}}}}");
			server.On("/api/friend/agree.json", "{\"status_code\":200}");
			// The screens' submit class, stepped once a frame as the top screen's init and the action inclusion do.
			Type type = Inner.T(typeof(Friend), "FriendSubmitServer");
			object submit = Inner.New(type);
			object value = Inner.Get(submit, "value");
			Func<string, Func<bool>> start = kind =>
			{
				Inner.Call(submit, "init", Enum.Parse(Inner.T(type, "submitType"), kind));
				return () => (bool)Inner.Call(submit, "submit");
			};

			// The top screen's load: the friend data that the lists, likes and messages read from DataManager.
			Assert.True(Game.RunUntil(start("kFriendData")));
			Assert.True((bool)Inner.Get(submit, "success"));
			Assert.Equal(111u, DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW)["11"].public_id);
			Assert.True(DataManager.isTorebianPossible());
			Assert.Equal("m", DataManager.messageInfo().list["5"].message);

			// The search button: the id typed is set after the init; the first player found is kept for the result card.
			Func<bool> search = start("kFriendSearch");
			Inner.Set(value, "publicId", 123456u);
			Assert.True(Game.RunUntil(search));
			Assert.Equal("{\"public_id\":123456}", server.requests[1].body);
			Assert.Equal(12u, ((FriendListInfoData)Inner.Get(value, "getSearchData")).player_id);

			// Agree on a pending request: the requester moves from the passive requests to the friends.
			Inner.Set(value, "playerId", 7u);
			Assert.True(Game.RunUntil(start("kFriendDecide")));
			Assert.Equal("{\"player_id\":7}", server.requests[2].body);
			Assert.True(DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).ContainsKey("7"));
			Assert.Empty(DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST_PASSIVE));

			// An id nobody has: the server's 460 opens the error window; its OK ends the search without
			// a result or an abort, so the search screen stays.
			server.On("/api/friend/search.json", r => (200, "{\"status_code\":460}"));
			search = start("kFriendSearch");
			Inner.Set(value, "publicId", 999999u);
			SubmitPastErrorWindow(search);
			Assert.False((bool)Inner.Get(submit, "success"));
			Assert.False((bool)Inner.Get(submit, "isAbort"));
			Assert.Null(Inner.Get(value, "getSearchData"));
		}
		DataManager.friendData = null;
	}

	/// <summary>
	/// Steps a submit whose request fails into the error window, presses the window's OK and steps
	/// the submit to its end. The Common scene's dialog box that the window manager makes the window
	/// from is not written: a box whose medium type 12 has an OK button, with its frame, filter and
	/// title, body and button parents, kept inactive as a prefab; and a label for the texts. Both go
	/// again after.
	/// </summary>
	internal static void SubmitPastErrorWindow(Func<bool> submit)
	{
		AdvancedDialogManager dialogs = AdvancedDialogManager.GetInstance();
		GameObject root = new GameObject("DialogBox");
		root.SetActive(false);
		Func<string, Transform> part = name =>
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(root.transform, false);
			return go.transform;
		};
		AdvancedDialogBox box = root.AddComponent<AdvancedDialogBox>();
		box.DialogAnimator = root.AddComponent<Animator>();
		box.BaseSprite = root.AddComponent<UISprite>();
		box.FilterObj = part("Filter").gameObject;
		box.FilterObj.AddComponent<UIPanel>();
		box.FilterAnimator = box.FilterObj.AddComponent<Animator>();
		box.FilterColors = box.FilterObj.AddComponent<WidgetColorContainer>();
		box.FilterColors.WidgetColor = new Color[0];
		box.TitleParent = part("Title");
		box.BodyParent = part("Body");
		box.BtnParent = part("Btn");
		UIAtlas atlas = root.AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "Window_Btn" });
		box.DialogBoxKindAry = new AdvancedDialogBox.DialogBoxType[(int)WindowManager.boxWindowType.kMedium12 + 1];
		box.DialogBoxKindAry[(int)WindowManager.boxWindowType.kMedium12] = new AdvancedDialogBox.DialogBoxType
		{
			ScrollViewParams = new AdvancedDialogBox.DialogBoxType.ScrollViewParam[0],
			Buttons = new[] { new AdvancedDialogBox.DialogBoxType.Button { Name = "01:Ok", Atlas = atlas, SpriteName = "Window_Btn", TagInfo = new AdvancedDialogBox.DialogBoxType.Button.Tag() } },
		};
		dialogs.DialogBoxPrefab = box;
		GameObject text = new GameObject("DialogPartText");
		dialogs.PartText = text.AddComponent<AdvancedDialogPartText>();
		dialogs.PartText.LabelObj = new GameObject("Label", typeof(UILabel));
		dialogs.PartText.LabelObj.transform.SetParent(text.transform, false);
		dialogs.PartText.LabelObj.SetActive(false);
		dialogs.PartText.LabelParams = Enumerable.Range(0, (int)WindowManager.textType.kBoxTitle + 1).Select(i => new AdvancedDialogPartText.UILabelParams()).ToArray();
		try
		{
			int handle = 0;
			bool ended = false;
			Assert.True(Game.RunUntil(() => (ended = submit()) || dialogs.GetLatestDialogHandle(out handle) && ((AdvancedDialogBox)dialogs.GetDialogByHandle(handle)).isEndOpen));
			Assert.False(ended);
			((AdvancedDialogBox)dialogs.GetDialogByHandle(handle)).BtnParent.Find("01:Ok").gameObject.SendMessage("OnClick");
			Assert.True(Game.RunUntil(submit));
			Assert.Equal(0, dialogs.GetDialogCount());
		}
		finally
		{
			dialogs.DialogBoxPrefab = null;
			UnityEngine.Object.Destroy(text);
			dialogs.PartText = null;
			UnityEngine.Object.Destroy(root);
			Game.Frames(2);
		}
	}
}
