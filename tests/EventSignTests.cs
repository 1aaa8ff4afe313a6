using System;
using System.Collections;
using System.Linq;
using Common.Data.Server;
using Common.Network.Request;
using PrideRia;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class EventSignTests
{
	[Fact]
	public void TheNextMoveWaitsForTheNextWindowAndAVipMoveWithoutTheItemFails()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		long clock = TimeManager.virtualNowTime();
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"public_id\":1,\"tutorial_id\":8,\"u_status\":{},\"u_song\":{},\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"up_date\":\"2020-01-01 10:00:00\"}}},\"master\":{}}");
		using (LocalServer server = new LocalServer())
		{
			// Moves are allowed once in each window of the day (9:00-12:00 and 18:00-21:00 here); the last one was at 10:00.
			const string kWindows = "[[9,3],[18,3]]";
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 11, 59, 0)));
			Assert.False(TimeManager.signAdvanceOk(kWindows));
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 12, 0, 0)));
			Assert.False(TimeManager.signAdvanceOk(kWindows));
			TimeManager.nextSignAdvanceTime(kWindows, (hour, minute) => Assert.Equal((6, 0), (hour, minute)));
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 18, 0, 0)));
			Assert.True(TimeManager.signAdvanceOk(kWindows));

			// A VIP move without the item: the server's 471 fails the move and nothing is stored.
			server.On("/api/event/sign/forward.json", r => (200, "{\"status_code\":471}"));
			ErrorObject error;
			EventSignData move = Game.Reply<EventSignData>((ok, fail) => NetworkManager.signEventAccess(new signEventRequest(1, 1, 4, 1), ok, fail), out error);
			Assert.Null(move);
			Assert.Equal(471, error.errorType);
			Assert.Equal(72, error.apiType);
		}
		TimeManager.virtualNowTimeSet(clock);
		DataManager.basicInfoData = saved;
	}

	[Fact]
	public void TheVipButtonsWindowSendsTheVipMoveAndStoresTheReplyUntilNoneIsLeft()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		LowFrequencyData savedLow = DataManager.lowFrequencyData;
		long clock = TimeManager.virtualNowTime();
		// Square 2 of a 10-square sheet, moved at 10:00 in the 9:00-12:00 window, one of two VIP moves used.
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"master\":{" +
			"\"m_event_sign\":{\"event_sign_id\":1,\"forward_period\":\"[[9,3],[18,3]]\",\"vip_forward_max_count\":2,\"op_date\":\"2020-01-01 00:00:00\",\"ed_date\":\"2020-01-31 00:00:00\"}," +
			"\"m_event_sign_sheet\":{\"1\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"sheet_grid_count\":10}}},\"m_event_sign_reward_grid\":{\"1\":{\"1\":{}}}}," +
			"\"user\":{\"public_id\":1,\"tutorial_id\":8,\"u_status\":{},\"u_song\":{},\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":2,\"vip_forward_count\":1,\"forward_count\":2,\"up_date\":\"2020-01-01 10:00:00\"}}}}");
		DataManager.lowFrequencyData = new LowFrequencyData();
		// 11:00: no normal move until 18:00, so the VIP button takes the move.
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 11, 0, 0)));
		AdvancedDialogManager dialogs = AdvancedDialogManager.GetInstance();
		GameObject box = DialogBox(dialogs, "02:Yes", "03:No", "12:FAQ");
		GameObject reward = new GameObject("Event_Sign_GetRewardWindow", typeof(Scenes.Menu.CommonMenu.EventGetRewardWindow));
		Resources.assets["Data/UI/Event/Event_Sign_GetRewardWindow"] = reward;
		GameObject scene = new GameObject("Event");
		object sign = null;
		try
		{
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/event/sign/forward.json", "{\"status_code\":200,\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_count\":2,\"forward_count\":3,\"up_date\":\"2020-01-01 11:00:00\"}},\"reward_grid_event_info\":{\"get_item_list\":{}},\"reward_random_event_info\":{\"get_item_list\":{}},\"item_save_info\":{\"u_status\":{\"disc_free\":5}}}");
				// The sign screen's buttons with the click actions its start gives them, its board as
				// it reads it from DataManager, and its main routine as its init starts it.
				GameObject buttons = new GameObject("Event_SignBtn");
				buttons.transform.SetParent(scene.transform, false);
				foreach (string name in new[] { "Ctrl_Btn01", "Ctrl_Btn04" })
				{
					new GameObject(name, typeof(Scenes.Menu.MenuButtonClickAction)).transform.SetParent(buttons.transform, false);
				}
				Type signType = Inner.T(typeof(Scenes.Event.Event), "EventSign");
				sign = Inner.New(signType);
				Scenes.Event.Event main = scene.AddComponent<Scenes.Event.Event>();
				Inner.Set(sign, "main", main, "_sBtn", buttons, "_sdata", Inner.New(Inner.T(signType, "SignData")));
				main.StartCoroutine((IEnumerator)Inner.Call(sign, "mainProcess"));

				buttons.transform.Find("Ctrl_Btn04").gameObject.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => dialogs.GetDialogCount() == 1 && WindowManager.isOpenEnd("EventSignWindow")));
				int handle;
				dialogs.GetLatestDialogHandle(out handle);
				((AdvancedDialogBox)dialogs.GetDialogByHandle(handle)).BtnParent.Find("02:Yes").gameObject.SendMessage("OnClick");
				Assert.True(Game.RunUntil(() => DataManager.userData.u_event_sign["1"].grid == 3 && dialogs.GetDialogCount() == 0));
				Game.NetworkFree();
				Assert.Equal("{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_flag\":1}", Assert.Single(server.requests).body);
				Assert.Equal(2, DataManager.userData.u_event_sign["1"].vip_forward_count);
				Assert.Equal(5, DataManager.userStatus.disc_free);
				Assert.Equal((byte)0, Inner.Get(Inner.Get(sign, "_sdata"), "vipCount"));

				// With none left the button opens nothing.
				buttons.transform.Find("Ctrl_Btn04").gameObject.SendMessage("OnClick");
				Assert.Equal(0, dialogs.GetDialogCount());
			}
		}
		finally
		{
			Resources.assets.Remove("Data/UI/Event/Event_Sign_GetRewardWindow");
			dialogs.DialogBoxPrefab = null;
			UnityEngine.Object.Destroy(dialogs.PartText.gameObject);
			dialogs.PartText = null;
			UnityEngine.Object.Destroy(box);
			UnityEngine.Object.Destroy(reward);
			UnityEngine.Object.Destroy(scene);
			Component window = sign == null ? null : (Component)Inner.Get(sign, "_getWindow");
			if (window != null)
			{
				UnityEngine.Object.Destroy(window.gameObject);
			}
			TimeManager.virtualNowTimeSet(clock);
			DataManager.basicInfoData = saved;
			DataManager.lowFrequencyData = savedLow;
			Game.Frames(2);
		}
	}

	/// <summary>
	/// The Common scene's dialog box and text part that the window manager makes its windows from, which
	/// are not written: a box whose medium type 13 has these buttons, with its frame, filter and title,
	/// body and button parents, kept inactive as a prefab; and a label for the texts.
	/// </summary>
	static GameObject DialogBox(AdvancedDialogManager dialogs, params string[] buttonNames)
	{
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
		box.DialogBoxKindAry = new AdvancedDialogBox.DialogBoxType[(int)WindowManager.boxWindowType.kMedium13 + 1];
		box.DialogBoxKindAry[(int)WindowManager.boxWindowType.kMedium13] = new AdvancedDialogBox.DialogBoxType
		{
			ScrollViewParams = new AdvancedDialogBox.DialogBoxType.ScrollViewParam[0],
			Buttons = buttonNames.Select(n => new AdvancedDialogBox.DialogBoxType.Button { Name = n, Atlas = atlas, SpriteName = "Window_Btn", TagInfo = new AdvancedDialogBox.DialogBoxType.Button.Tag() }).ToArray(),
		};
		dialogs.DialogBoxPrefab = box;
		GameObject text = new GameObject("DialogPartText");
		dialogs.PartText = text.AddComponent<AdvancedDialogPartText>();
		dialogs.PartText.LabelObj = new GameObject("Label", typeof(UILabel));
		dialogs.PartText.LabelObj.transform.SetParent(text.transform, false);
		dialogs.PartText.LabelObj.SetActive(false);
		dialogs.PartText.LabelParams = Enumerable.Range(0, (int)WindowManager.textType.kBoxTitle + 1).Select(i => new AdvancedDialogPartText.UILabelParams()).ToArray();
		return root;
	}
}
