using System;
using System.Collections;
using Common.Data.Server;
using PrideRia;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class EventSignTests
{
	[Fact]
	public void AMoveIsAllowedOnceInEachWindowOfTheDay()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		long clock = TimeManager.virtualNowTime();
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"public_id\":1,\"tutorial_id\":8,\"u_status\":{},\"u_song\":{},\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"up_date\":\"2020-01-01 10:00:00\"}}},\"master\":{}}");
		// Moves are allowed once in each window of the day (9:00-12:00 and 18:00-21:00 here); the last one was at 10:00.
		const string kWindows = "[[9,3],[18,3]]";
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 11, 59, 0)));
		Assert.False(TimeManager.signAdvanceOk(kWindows));
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 12, 0, 0)));
		Assert.False(TimeManager.signAdvanceOk(kWindows));
		TimeManager.nextSignAdvanceTime(kWindows, (hour, minute) => Assert.Equal((6, 0), (hour, minute)));
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, 18, 0, 0)));
		Assert.True(TimeManager.signAdvanceOk(kWindows));
		TimeManager.virtualNowTimeSet(clock);
		DataManager.basicInfoData = saved;
	}

	[Fact]
	public void TheStartButtonSendsTheMoveOfTheWindowAgainAfterARefusalAndThenNoMore()
	{
		OnSignScreen(18, (sign, buttons, server, dialogs) =>
		{
			BoxCollider noTouch = GameObject.Find("Common").GetComponent<BoxCollider>();
			// The server refuses the first try (471): its error window, once closed, lets the screen go and the move stays open.
			server.On("/api/event/sign/forward.json", r => (200, "{\"status_code\":471}"));
			buttons.Find("Ctrl_Btn01").gameObject.SendMessage("OnClick");
			dialogs.Press("01:Ok");
			Assert.True(Game.RunUntil(() => !noTouch.enabled));
			Assert.Equal(2, DataManager.userData.u_event_sign["1"].grid);
			Assert.True((bool)Inner.Get(Inner.Get(sign, "_sdata"), "moveOk"));

			server.On("/api/event/sign/forward.json", "{\"status_code\":200,\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_count\":1,\"forward_count\":3,\"up_date\":\"2020-01-01 18:00:00\"}},\"reward_grid_event_info\":{\"get_item_list\":{}},\"reward_random_event_info\":{\"get_item_list\":{}},\"item_save_info\":{\"u_status\":{\"disc_free\":7}}}");
			buttons.Find("Ctrl_Btn01").gameObject.SendMessage("OnClick");
			Assert.True(Game.RunUntil(() => DataManager.userData.u_event_sign["1"].grid == 3 && !(bool)Inner.Get(Inner.Get(sign, "_sdata"), "moveOk")));
			Game.NetworkFree();
			Assert.Equal(2, server.requests.Count);
			Assert.Equal("{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_flag\":0}", server.requests[1].body);
			Assert.Equal(3, DataManager.userData.u_event_sign["1"].forward_count);
			Assert.Equal(7, DataManager.userStatus.disc_free);
			Assert.Equal((byte)3, Inner.Get(Inner.Get(sign, "_sdata"), "grid"));

			// The walk to the square stops at the characters, which the board's build makes from the
			// downloaded files; the window's move is spent, so the button sends no other.
			buttons.Find("Ctrl_Btn01").gameObject.SendMessage("OnClick");
			Game.Frames(5);
			Game.NetworkFree();
			Assert.Equal(2, server.requests.Count);
		});
	}

	[Fact]
	public void TheVipButtonsWindowSendsTheVipMoveAndStoresTheReplyUntilNoneIsLeft()
	{
		// 11:00: no normal move until 18:00, so the VIP button takes the move.
		OnSignScreen(11, (sign, buttons, server, dialogs) =>
		{
			server.On("/api/event/sign/forward.json", "{\"status_code\":200,\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_count\":2,\"forward_count\":3,\"up_date\":\"2020-01-01 11:00:00\"}},\"reward_grid_event_info\":{\"get_item_list\":{}},\"reward_random_event_info\":{\"get_item_list\":{}},\"item_save_info\":{\"u_status\":{\"disc_free\":5}}}");
			buttons.Find("Ctrl_Btn04").gameObject.SendMessage("OnClick");
			dialogs.Press("02:Yes");
			Assert.True(Game.RunUntil(() => DataManager.userData.u_event_sign["1"].grid == 3 && AdvancedDialogManager.GetInstance().GetDialogCount() == 0));
			Game.NetworkFree();
			Assert.Equal("{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_flag\":1}", Assert.Single(server.requests).body);
			Assert.Equal(2, DataManager.userData.u_event_sign["1"].vip_forward_count);
			Assert.Equal(5, DataManager.userStatus.disc_free);
			Assert.Equal((byte)0, Inner.Get(Inner.Get(sign, "_sdata"), "vipCount"));

			// With none left the button opens nothing.
			buttons.Find("Ctrl_Btn04").gameObject.SendMessage("OnClick");
			Assert.Equal(0, AdvancedDialogManager.GetInstance().GetDialogCount());
		});
	}

	[Fact]
	public void AMoveOntoARewardSquareShowsItsRewardOnceAndThenLetsTheScreenGo()
	{
		OnSignScreen(18, (sign, buttons, server, dialogs) =>
		{
			BoxCollider noTouch = GameObject.Find("Common").GetComponent<BoxCollider>();
			// Square 3 gives 100 coins; the walk's characters and the squares, which the board's build
			// makes from the downloaded files, and the reward window's body are handed in.
			object sdata = Inner.Get(sign, "_sdata");
			((System.Collections.Generic.Dictionary<string, EventSignRewardGrid>)Inner.Get(sdata, "RewardGrid"))["3"] =
				new EventSignRewardGrid { event_sign_id = 1, event_sign_sheet_id = 1, grid = 3, reward_type = 2, reward_num = 100, reward_icon_id = 2, self_reward_flg = true };
			((System.Collections.Generic.Dictionary<int, GameObject>)Inner.Get(sdata, "posDic"))[3] = Game.At(buttons.parent.gameObject, "Grid03");
			Inner.Set(sign, "_moveChr", Game.At(buttons.parent.gameObject, "Event_Sign_SdChr_Move(Clone)"), "sdchrDic", new System.Collections.Generic.Dictionary<string, Animator>
			{
				{ "Link_Chr01", Game.At(buttons.parent.gameObject, "Chr01", typeof(Animator)).GetComponent<Animator>() },
				{ "Link_Chr02", Game.At(buttons.parent.gameObject, "Chr02", typeof(Animator)).GetComponent<Animator>() },
			});
			Game.At(buttons.gameObject, "Ctrl_MoveTime/Label_MoveDate", typeof(UILabel));
			Game.At(buttons.gameObject, "Ctrl_MoveTime/Label_MoveTime", typeof(UILabel));
			GameObject body = new GameObject("MenuCmn_LinkWinM_GetItem");
			Game.At(body, "LabelS_GetValue", typeof(UILabel));
			Game.At(body, "LabelS_GetText", typeof(UILabel));
			Game.At(body, "Img_Item", typeof(UITexture));
			Game.At(body, "Link_CardIcon");
			body.SetActive(false);
			Resources.assets["Data/UI/MenuCmn/MenuCmn_LinkWinM_GetItem"] = body;
			Inner.Set(sign, "_getWindow", new GameObject("Event_Sign_GetRewardWindow", typeof(Scenes.Menu.CommonMenu.EventGetRewardWindow)).GetComponent<Scenes.Menu.CommonMenu.EventGetRewardWindow>());
			Resources.assets.Remove("Data/UI/MenuCmn/MenuCmn_LinkWinM_GetItem");
			try
			{
				server.On("/api/event/sign/forward.json", "{\"status_code\":200,\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":3,\"vip_forward_count\":1,\"forward_count\":3,\"up_date\":\"2020-01-01 18:00:00\"}},\"reward_grid_event_info\":{\"get_item_list\":{}},\"reward_random_event_info\":{},\"item_save_info\":{\"u_status\":{\"coin\":100}}}");
				buttons.Find("Ctrl_Btn01").gameObject.SendMessage("OnClick");

				// The walk ends on square 3 and its reward window opens; its OK ends the move and lets the screen go.
				dialogs.Press("01:Ok");
				Assert.True(Game.RunUntil(() => !noTouch.enabled));
				Assert.Equal(0, AdvancedDialogManager.GetInstance().GetDialogCount());
				Assert.Single(server.requests);
			}
			finally
			{
				UnityEngine.Object.Destroy(body);
			}
		});
	}

	/// <summary>
	/// The sign screen at this hour of 1 January 2020, on square 2 of a 10-square sheet, moved at 10:00
	/// in the 9:00-12:00 window, one of two VIP moves used: its buttons with the click actions its start
	/// gives them, its board as it reads it from DataManager and its main routine as its init starts
	/// it, with the Common scene's windows. Runs test on the sign part, its buttons, a local server and
	/// the windows, then puts everything back.
	/// </summary>
	static void OnSignScreen(int hour, Action<object, Transform, LocalServer, Dialogs> test)
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		LowFrequencyData savedLow = DataManager.lowFrequencyData;
		long clock = TimeManager.virtualNowTime();
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"master\":{" +
			"\"m_event_sign\":{\"event_sign_id\":1,\"forward_period\":\"[[9,3],[18,3]]\",\"vip_forward_max_count\":2,\"op_date\":\"2020-01-01 00:00:00\",\"ed_date\":\"2020-01-31 00:00:00\"}," +
			"\"m_event_sign_sheet\":{\"1\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"sheet_grid_count\":10}}},\"m_event_sign_reward_grid\":{\"1\":{\"1\":{}}}}," +
			"\"user\":{\"public_id\":1,\"tutorial_id\":8,\"u_status\":{},\"u_song\":{},\"u_event_sign\":{\"1\":{\"event_sign_id\":1,\"event_sign_sheet_id\":1,\"grid\":2,\"vip_forward_count\":1,\"forward_count\":2,\"up_date\":\"2020-01-01 10:00:00\"}}}}");
		DataManager.lowFrequencyData = new LowFrequencyData();
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 1, 1, hour, 0, 0)));
		GameObject reward = new GameObject("Event_Sign_GetRewardWindow", typeof(Scenes.Menu.CommonMenu.EventGetRewardWindow));
		Resources.assets["Data/UI/Event/Event_Sign_GetRewardWindow"] = reward;
		GameObject scene = new GameObject("Event");
		object sign = null;
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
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
				test(sign, buttons.transform, server, dialogs);
			}
		}
		finally
		{
			Resources.assets.Remove("Data/UI/Event/Event_Sign_GetRewardWindow");
			UnityEngine.Object.Destroy(reward);
			UnityEngine.Object.Destroy(scene);
			Component window = sign == null ? null : (Component)Inner.Get(sign, "_getWindow");
			if (window != null)
			{
				UnityEngine.Object.Destroy(window.gameObject);
			}
			NoTouchManager.noTouchEnable(false);
			TimeManager.virtualNowTimeSet(clock);
			DataManager.basicInfoData = saved;
			DataManager.lowFrequencyData = savedLow;
			Game.Frames(2);
		}
	}
}
