using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Common.Network.Request;
using LitJson;
using Scenes.Common;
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
			server.On("/api/shop/androidcheck.json", "{\"status_code\":200,\"token\":\"T1\"}");
			int before = AndroidJavaClass.calls.Count;
			Game.NetworkFree();
			GameObject scene = new GameObject("Shop");
			// The delegate the buy list gives a product's button: store id, discs, product id, bonus.
			EventDelegate buy = new EventDelegate(scene.AddComponent<Shop>(), "Buy");
			buy.parameters[0].value = "disc_120";
			buy.parameters[1].value = (ushort)120;
			buy.parameters[2].value = (ushort)3;
			buy.parameters[3].value = false;
			buy.Execute();
			Assert.True(Game.RunUntil(PaymentManager.paymentFinish));
			Game.NetworkFree();
			List<AndroidJavaClass.Call> store = AndroidJavaClass.calls.Skip(before).ToList();
			Assert.Equal(new object[] { "disc_120", "T1" }, store.Single(c => c.methodName == "SetBuy").args);
			Assert.Equal(new[] { "/api/shop/androidcheck.json" }, server.requests.Select(r => r.path));
			Assert.Equal(3, (int)JsonMapper.ToObject(server.requests[0].body)["product_id"]);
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
		DataManager.staticInfoData = new StaticInfoData { emergency_flag = new StaticInfoEmergencyData { purchase_integrate_flag = 1 } };
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			{
				Assert.Null(Check());
				Assert.Empty(server.requests);

				// One purchase pending in the store: the plug-in joins the purchase data and the signatures.
				AndroidJavaClass.answers["IsPurchase"] = true;
				AndroidJavaClass.answers["PurchaseCount"] = 1;
				AndroidJavaClass.answers["GetPurchase"] = "#{\"0\":\"{\\\"orderId\\\":\\\"GPA.1\\\",\\\"purchaseToken\\\":\\\"tok\\\"}\"}#{\"0\":\"c2ln\"}";
				int before = AndroidJavaClass.calls.Count;
				server.On("/api/shop/androidverify.json", "{\"status_code\":468}");
				Assert.Equal(468, Check().errorType);
				JsonData body = JsonMapper.ToObject(server.requests[0].body);
				Assert.Equal("{\"orderId\":\"GPA.1\",\"purchaseToken\":\"tok\"}", (string)body["purchase_data"]);
				Assert.Equal("c2ln", (string)body["signature"]);
				Assert.DoesNotContain(AndroidJavaClass.calls.Skip(before), c => c.methodName == "ConsumePuarchase");
				Assert.Equal(100, DataManager.userStatus.disc_total());

				server.On("/api/shop/androidverify.json", "{\"status_code\":200,\"purchase_token\":\"tok\",\"u_status\":{\"disc_purchase\":120}}");
				Assert.Null(Check());
				Assert.Equal(new object[] { "tok" }, AndroidJavaClass.calls.Last(c => c.methodName == "ConsumePuarchase").args);
				Assert.Equal(220, DataManager.userStatus.disc_total());
			}
		}
		finally
		{
			AndroidJavaClass.answers.Clear();
			DataManager.staticInfoData = config;
		}
	}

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
	public void LpIsBoughtAndComesBackOnTheVirtualClock()
	{
		Game.Start();
		long clock = TimeManager.virtualNowTime();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/shop/lp.json", "{\"status_code\":471}");
			Assert.Equal(ConstManager.kNetworkStatusCode471, Game.Request((done, failed) => NetworkManager.shopLpRecoveryAccess(new shopLpRecoveryRequest(1), d => done(), failed)).errorType);
			Assert.Equal(10, DataManager.userStatus.lp);

			// Half a recovery for 5 discs; 30 s to the next LP, then one every 300 s.
			server.On("/api/shop/lp.json", "{\"status_code\":200,\"u_status\":{\"lp\":35,\"lp_next_recovery_time\":30,\"disc_free\":95}}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.shopLpRecoveryAccess(new shopLpRecoveryRequest(1), d =>
			{
				DataManager.lpRecoveryItemUse(d.u_status);
				done();
			}, failed)));
			Assert.Equal((35, 95), (DataManager.userStatus.lp, DataManager.userStatus.disc_total()));

			long now = 1700000000000;
			TimeManager.virtualNowTimeSet(now);
			LpManager.recoveryStart();
			// (seconds passed, LP then, seconds to the next LP)
			foreach ((int passed, int lp, int next) in new[] { (20, 35, 10), (700, 38, 210) })
			{
				TimeManager.virtualNowTimeSet(now += passed * 1000L);
				LpManager.recoveryReStart();
				Game.Frames(1);
				Assert.Equal((lp, next), (DataManager.userStatus.lp, LpManager.minutes * 60 + LpManager.second));
			}
			TimeManager.virtualNowTimeSet(now += 5000000L);
			LpManager.recoveryReStart();
			Assert.True(LpManager.isLpFull());
			Assert.Equal(50, DataManager.userStatus.lp);
		}
		TimeManager.virtualNowTimeSet(clock);
	}

	[Fact]
	public void SlotsAndGiftTicketsAreExchangedOnTheServer()
	{
		Game.Start();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/shop/cardmax.json", "{\"status_code\":200,\"u_status\":{\"card_max\":15,\"disc_free\":50}}");
			ShopMemberAddData slots = null;
			Assert.Null(Game.Request((done, failed) => NetworkManager.shopMemberAddAccess(d =>
			{
				slots = d;
				done();
			}, failed)));
			Assert.Equal((15, 50), (slots.u_status.card_max, slots.u_status.disc_total()));

			// Two tickets for card 201; a ticket kind the master doesn't list is not kept.
			server.On("/api/shop/goticketexchange.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"type\":1,\"num\":1,\"id\":201}}}," +
				"\"item_save_info\":{\"u_go_ticket\":{\"1\":{\"go_ticket_exchange_id\":1,\"count_ticket\":1},\"9\":{\"go_ticket_exchange_id\":9,\"count_ticket\":5}}," +
				"\"u_card\":{\"4\":{\"card_no\":4,\"card_id\":201,\"card_level\":1,\"skill_level\":1}}}}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.shopSelectiveGitfExchangeAccess(new shopSelectiveGiftExchangeRequest(1, 201, 2), d =>
			{
				DataManager.dataUpdate(d.item_save_info, null);
				done();
			}, failed)));
			JsonData body = JsonMapper.ToObject(server.requests.Last().body);
			Assert.Equal((1, 201, 2), ((int)body["go_ticket_exchange_id"], (int)body["card_id"], (int)body["consume_go_ticket"]));
			Assert.Equal(1, DataManager.userData.u_go_ticket["1"].count_ticket);
			Assert.False(DataManager.userData.u_go_ticket.ContainsKey("9"));
			Assert.Equal(201, DataManager.hardCardInfo(4).card_id);
		}
	}

	[Theory]
	[InlineData("2000-03-15", true)]
	[InlineData("2000-03-16", false)]
	public void TheGuardianConsentIsAskedUntilTheTwentiethBirthday(string birthday, bool over20)
	{
		Game.Start();
		long clock = TimeManager.virtualNowTime();
		using (new SignedInPlayer())
		{
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2020, 3, 15, 12, 0, 0)));
			DataManager.userData.birthday = birthday;
			Assert.Equal(over20, DataManager.isUserAge20Over());
		}
		TimeManager.virtualNowTimeSet(clock);
	}
}
