/*
 * Exercises shop flows against LocalServer's canned answers and the AndroidJavaClass stub, which
 * records each plug-in call and answers from a table. The flows are the store buy button, the
 * receipt check at the title, LP recovery paid with discs on the virtual clock, the slot
 * extension, the gift-ticket exchange, and the age check for guardian consent. The call record is
 * shared across tests, so a test notes its length first and skips past it to see only its own
 * calls. Statics a test changes, such as the static info, the clock, the plug-in answers and the
 * touch blocker, are put back in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using LitJson;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Shop;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void TheBuyButtonWithTheUnpaidStoreVerifiesNothingAndGrantsNothing()
	{
		Game.Start();
		Game.CommonMarks();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			// The check hands back token T1. The purchase started in the store stub must carry it:
			// SetBuy is expected with exactly ("disc_120", "T1").
			server.On("/api/shop/androidcheck.json", "{\"status_code\":200,\"token\":\"T1\"}");
			// Recorded calls accumulate over the whole run; only those after this index belong to
			// this test.
			int before = AndroidJavaClass.calls.Count;
			Game.NetworkFree();
			GameObject scene = new GameObject("Shop");
			// The delegate the buy list gives a product's button: store id, discs, product id, bonus.
			EventDelegate buy = new EventDelegate(scene.AddComponent<Shop>(), "Buy");
			// The disc count 120 and the product id 3 are different numbers on purpose: the
			// request body must carry product_id 3, not the 120 discs.
			buy.parameters[0].value = "disc_120";
			buy.parameters[1].value = (ushort)120;
			buy.parameters[2].value = (ushort)3;
			buy.parameters[3].value = false;
			buy.Execute();
			Assert.True(Game.RunUntil(PaymentManager.paymentFinish));
			Game.NetworkFree();
			List<AndroidJavaClass.Call> store = AndroidJavaClass.calls.Skip(before).ToList();
			Assert.Equal(new object[] { "disc_120", "T1" }, store.Single(c => c.methodName == "SetBuy").args);
			// Only the check request is sent; no verify request follows, because the store never
			// reports a completed purchase here.
			Assert.Equal(new[] { "/api/shop/androidcheck.json" }, server.requests.Select(r => r.path));
			Assert.Equal(3, (int)JsonMapper.ToObject(server.requests[0].body)["product_id"]);
			// With nothing bought there is nothing to consume. The payment is not complete and the
			// disc total stays at 100, the same figure the receipt test starts from.
			Assert.DoesNotContain(store, c => c.methodName == "ConsumePuarchase");
			Assert.False(PaymentManager.paymentCompleteCheck());
			Assert.Equal(100, DataManager.userStatus.disc_total());
			UnityEngine.Object.Destroy(scene);
		}
	}

	[Fact]
	public void TheTitleReceiptCheckSendsPendingPurchasesAndConsumesOnlyWhatTheServerTook()
	{
		Game.Start();
		Game.CommonMarks();
		StaticInfoData config = DataManager.staticInfoData;
		// The emergency data holds only purchase_integrate_flag set to 1, and the test runs the
		// receipt check with it set. The original static info is put back in finally.
		DataManager.staticInfoData = new StaticInfoData { emergency_flag = new StaticInfoEmergencyData { purchase_integrate_flag = 1 } };
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			{
				// With no plug-in answers set, the check sees nothing pending: no error and no
				// request.
				Assert.Null(Check());
				Assert.Empty(server.requests);

				// One purchase pending in the store: the plug-in joins the purchase data and the signatures.
				AndroidJavaClass.answers["IsPurchase"] = true;
				AndroidJavaClass.answers["PurchaseCount"] = 1;
				// The answer joins two '#'-led parts, purchase data by index then signatures by
				// index. The asserts below expect entry "0" of each to be sent as purchase_data
				// and signature.
				AndroidJavaClass.answers["GetPurchase"] = "#{\"0\":\"{\\\"orderId\\\":\\\"GPA.1\\\",\\\"purchaseToken\\\":\\\"tok\\\"}\"}#{\"0\":\"c2ln\"}";
				int before = AndroidJavaClass.calls.Count;
				server.On("/api/shop/androidverify.json", "{\"status_code\":468}");
				// A 468 from verify comes back as the error's errorType; the purchase is then
				// neither consumed nor credited, so the discs stay at 100.
				Assert.Equal(468, Check().errorType);
				JsonData body = JsonMapper.ToObject(server.requests[0].body);
				Assert.Equal("{\"orderId\":\"GPA.1\",\"purchaseToken\":\"tok\"}", (string)body["purchase_data"]);
				Assert.Equal("c2ln", (string)body["signature"]);
				Assert.DoesNotContain(AndroidJavaClass.calls.Skip(before), c => c.methodName == "ConsumePuarchase");
				Assert.Equal(100, DataManager.userStatus.disc_total());

				// A 200 that names the purchase token: ConsumePuarchase is expected with "tok",
				// and disc_purchase 120 on top of the 100 gives the 220 checked below.
				server.On("/api/shop/androidverify.json", "{\"status_code\":200,\"purchase_token\":\"tok\",\"u_status\":{\"disc_purchase\":120}}");
				Assert.Null(Check());
				Assert.Equal(new object[] { "tok" }, AndroidJavaClass.calls.Last(c => c.methodName == "ConsumePuarchase").args);
				Assert.Equal(220, DataManager.userStatus.disc_total());
			}
		}
		finally
		{
			// Cleared so later tests see no pending purchase from the stub.
			AndroidJavaClass.answers.Clear();
			DataManager.staticInfoData = config;
		}
	}

	/// <summary>
	/// Runs one receipt check and returns its error, or null when the check reports none. It waits
	/// for both the callback and an idle network, so the next step starts with no request still in
	/// flight.
	/// </summary>
	static ErrorObject Check()
	{
		Game.NetworkFree();
		bool called = false;
		ErrorObject error = null;
		ReceiptsManager.connectionCheck(e =>
		{
			error = e;
			called = true;
		});
		Assert.True(Game.RunUntil(() => called && !NetworkManager.isNetworkActive()));
		return error;
	}

	[Fact]
	public void TheLpWindowsDiscButtonBuysLpThatComesBackOnTheVirtualClock()
	{
		Game.Start();
		Game.CommonMarks();
		long clock = TimeManager.virtualNowTime();
		GameObject status = new GameObject("StatusCmn");
		StatusCmn lpWindow = status.AddComponent<StatusCmn>();
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// The LP window's disc button (sts 3): the step asks in its own window, sends, and answers the
				// LP window 0 (done) or 2 (an error shown, choose again).
				Func<string[], int> useDiscs = buttons =>
				{
					// -1 marks "no answer yet"; the LP window only answers 0 or 2 here.
					int result = -1;
					Game.NetworkFree();
					// LpRecoveryItemUse is private, so it is started through Inner with item 3,
					// the disc button, and a callback that stores the answer.
					lpWindow.StartCoroutine((IEnumerator)Inner.Call(lpWindow, "LpRecoveryItemUse", 3, (Action<int>)(s => result = s)));
					foreach (string button in buttons)
					{
						dialogs.Press(button);
					}
					Assert.True(Game.RunUntil(() => result != -1));
					return result;
				};
				server.On("/api/shop/lp.json", "{\"status_code\":465}");
				// On a 465 two windows are pressed: the confirm, then the error. The step answers
				// 2, and LP and discs stay at 10 and 100.
				Assert.Equal(2, useDiscs(new[] { "10:Ok", "01:Ok" }));
				Assert.Equal((10, 100), (DataManager.userStatus.lp, DataManager.userStatus.disc_total()));

				// Half a recovery for 5 discs; 30 s to the next LP, then one every 300 s.
				server.On("/api/shop/lp.json", "{\"status_code\":200,\"u_status\":{\"lp\":35,\"lp_next_recovery_time\":30,\"disc_free\":95}}");
				// One confirm press, answer 0. The request names recovery_type 3, and the server's
				// status gives LP 35 and 95 free discs, so the total drops from 100 to 95.
				Assert.Equal(0, useDiscs(new[] { "10:Ok" }));
				Assert.Equal(3, (int)JsonMapper.ToObject(server.requests.Last().body)["recovery_type"]);
				Assert.Equal((35, 95), (DataManager.userStatus.lp, DataManager.userStatus.disc_total()));

				// A fixed start for the virtual clock, advanced by whole seconds below.
				long now = 1700000000000;
				TimeManager.virtualNowTimeSet(now);
				// Starts the countdown from the server's lp_next_recovery_time of 30 s.
				LpManager.recoveryStart();
				// (seconds passed, LP then, seconds to the next LP)
				foreach ((int passed, int lp, int next) in new[] { (20, 35, 10), (700, 38, 210) })
				{
					// Worked case: after 20 s LP is still 35 with 10 s left. After 720 s in all,
					// LP comes at 30, 330 and 630 s, giving 38, and the next is at 930 s, 210 s
					// away.
					TimeManager.virtualNowTimeSet(now += passed * 1000L);
					LpManager.recoveryReStart();
					Game.Frames(1);
					// The countdown is kept as minutes and seconds; minutes × 60 + seconds turns
					// it back into seconds to compare.
					Assert.Equal((lp, next), (DataManager.userStatus.lp, LpManager.minutes * 60 + LpManager.second));
				}
				// A resume after more than 18 hours (65556 s) fills the LP.
				TimeManager.virtualNowTimeSet(now += 65556000L);
				LpManager.recoveryReStart();
				// 50 is the full LP the test expects after the long resume.
				Assert.Equal(50, DataManager.userStatus.lp);
				// A further long gap must neither push LP past 50 nor leave it reported as not
				// full.
				TimeManager.virtualNowTimeSet(now += 5000000L);
				LpManager.recoveryReStart();
				Assert.True(LpManager.isLpFull());
				Assert.Equal(50, DataManager.userStatus.lp);
			}
		}
		finally
		{
			// Runs even on a failed assert, so the status object and the real clock always come
			// back.
			UnityEngine.Object.Destroy(status);
			TimeManager.virtualNowTimeSet(clock);
		}
	}

	[Fact]
	public void TheSlotButtonAndTheGiftTicketExchangeStoreWhatTheServerGave()
	{
		Game.Start();
		Game.CommonMarks();
		// The shop's panels that its start finds under the scene root, and the title it loads.
		GameObject scene = new GameObject("Shop");
		foreach (string path in new[] { "AnchorRightTop/Shop_Top_New", "AnchorRightTop/Shop_Buy", "AnchorRightTop/Shop_TradeBingo",
			"AnchorRightTop/Shop_PropertyBingo", "AnchorRightTop/Shop_GorgeousMenu", "AnchorLeftTop/Shop_Gorgeous_List" })
		{
			Game.At(scene, "UI Root/UICamera/" + path);
		}
		UILabel discs = Game.At(scene, "UI Root/UICamera/AnchorRightTop/Shop_Property/LabelS_PropertyNum").AddComponent<UILabel>();
		// The title piece the shop loads at start, registered as a resource and removed in
		// finally.
		Resources.assets["Data/UI/Shop/Shop_TitleName"] = new GameObject("Shop_TitleName");
		Shop shop = scene.AddComponent<Shop>();
		BoxCollider blocker = GameObject.Find("Common").GetComponent<BoxCollider>();
		// The blocker's state is kept so finally can restore it.
		bool blocked = blocker.enabled;
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// The sub scene's start as SubMenuBase.Start calls it (the menu is not written), and the init the
				// menu runs; the init stops at the top list, which is not handed in.
				shop.subStart();
				shop.StartCoroutine(shop.subSceneInit());
				Game.Frames(1);

				// The slot row's button with discs in hand: No sends nothing, Yes buys 5 slots.
				server.On("/api/shop/cardmax.json", "{\"status_code\":200,\"u_status\":{\"card_max\":15,\"disc_free\":50}}");
				// The first press answers No, and the single request asserted below proves No sent
				// nothing. The second call answers Yes, then Ok closes the result.
				shop.extendMemberBuy();
				dialogs.Press("03:No");
				shop.extendMemberBuy();
				dialogs.Press("02:Yes");
				dialogs.Press("01:Ok");
				Game.NetworkFree();
				Assert.Equal(new[] { "/api/shop/cardmax.json" }, server.requests.Select(r => r.path));
				// Both values come from the server's status: 15 slots and 50 free discs.
				Assert.Equal((15, 50), (DataManager.userStatus.card_max, DataManager.userStatus.disc_total()));
				// The disc label on screen shows the new total as text.
				Assert.Equal("50", discs.text);

				// The card list's confirm: two tickets for card 201; a ticket kind the master doesn't list is not kept.
				server.On("/api/shop/goticketexchange.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"type\":1,\"num\":1,\"id\":201}}}," +
					"\"item_save_info\":{\"u_go_ticket\":{\"1\":{\"go_ticket_exchange_id\":1,\"count_ticket\":1},\"9\":{\"go_ticket_exchange_id\":9,\"count_ticket\":5}}," +
					"\"u_card\":{\"4\":{\"card_no\":4,\"card_id\":201,\"card_level\":1,\"skill_level\":1}}}}");
				// SelectiveGiftResultConnect is private. It is called with exchange id 1, card 201
				// and 2 tickets, the three values the request body must carry.
				shop.StartCoroutine((IEnumerator)Inner.Call(shop, "SelectiveGiftResultConnect", (ushort)1, (ushort)201, (byte)2));
				// The private result list being set marks that the answer has been handled.
				Assert.True(Game.RunUntil(() => Inner.Get(shop, "_getItemList_SelectiveGift") != null));
				Game.NetworkFree();
				JsonData body = JsonMapper.ToObject(server.requests.Last().body);
				Assert.Equal((1, 201, 2), ((int)body["go_ticket_exchange_id"], (int)body["card_id"], (int)body["consume_go_ticket"]));
				// Ticket kind 1 is stored with the server's count of 1.
				Assert.Equal(1, DataManager.userData.u_go_ticket["1"].count_ticket);
				Assert.False(DataManager.userData.u_go_ticket.ContainsKey("9"));
				// The card the server returned is stored under its card_no 4 with card_id 201.
				Assert.Equal(201, DataManager.hardCardInfo(4).card_id);
			}
		}
		finally
		{
			// The exchange keeps touch blocked until after its reward window, which needs the menu.
			blocker.enabled = blocked;
			Resources.assets.Remove("Data/UI/Shop/Shop_TitleName");
			// The title piece the shop made from the registered resource is destroyed here, so it
			// doesn't outlive the test.
			UnityEngine.Object.Destroy((GameObject)Inner.Get(shop, "_goTitle"));
			UnityEngine.Object.Destroy(scene);
			Game.Frames(2);
		}
	}

	/// <summary>
	/// The virtual now is set to noon on the first birthday's twentieth anniversary. That birthday
	/// counts as over 20, and a birthday one day later does not.
	/// </summary>
	[Theory]
	[InlineData("2000-03-15", true)]
	[InlineData("2000-03-16", false)]
	public void TheGuardianConsentIsAskedUntilTheTwentiethBirthday(string birthday, bool over20)
	{
		Game.Start();
		long clock = TimeManager.virtualNowTime();
		using (new SignedInPlayer())
		{
			// epochTimeGet turns the date into the millisecond value the virtual clock takes.
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 3, 15, 12, 0, 0)));
			DataManager.userData.birthday = birthday;
			Assert.Equal(over20, DataManager.isUserAge20Over());
		}
		TimeManager.virtualNowTimeSet(clock);
	}
}
