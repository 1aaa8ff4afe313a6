using System.Collections.Generic;
using System.Linq;
using Common.Data.Server.Common;
using Common.Network.Request;
using LitJson;
using Scenes.Common;
using Xunit;

public class PresentBoxTests
{
	[Fact]
	public void TakingAllThatFitsClaimsThemAndTakesThemOutOfTheBox()
	{
		Game.Start();
		using (new SignedInPlayer())
		using (LocalServer server = new LocalServer())
		{
			// A card, 100 coins and 9950 discs (100 held: over the 9999 limit).
			server.On("/api/info/box.json", "{\"status_code\":200,\"u_box\":{\"list\":{" +
				"\"1\":{\"box_no\":1,\"type\":1,\"num\":1,\"id\":201},\"2\":{\"box_no\":2,\"type\":2,\"num\":100},\"3\":{\"box_no\":3,\"type\":3,\"num\":9950}}}}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.boxInfoAccess(d =>
			{
				DataManager.basicInfoData.user.u_box = d.u_box;
				done();
			}, failed)));
			Dictionary<string, PresentBoxListData> box = DataManager.userData.u_box.list;
			// The box's views: cards only, and the other gifts by type.
			Assert.Equal(new long[] { 1 }, SortManager.instance.Sort(box.Values.ToList(), 1, 2, 0).Select(p => p.box_no));
			Assert.Equal(new long[] { 3, 2 }, SortManager.instance.Sort(box.Values.ToList(), 2, 0, 0).Select(p => p.box_no));

			List<long> claim = box.Values.Where(p => Util.itemLimitCheck(p.type, p.num, p.id)).Select(p => p.box_no).ToList();
			Assert.Equal(new long[] { 1, 2 }, claim);
			server.On("/api/box/get.json", "{\"status_code\":200,\"get_box_no_list\":{\"0\":1,\"1\":2},\"item_save_info\":{" +
				"\"u_status\":{\"player_rank\":1,\"disc_free\":100,\"coin\":10100,\"card_max\":10},\"u_card\":{\"4\":{\"card_no\":4,\"card_id\":201,\"card_level\":1,\"skill_level\":1}}}}");
			Assert.Null(Game.Request((done, failed) => NetworkManager.presentBoxGetAccess(new presentBoxGetRequest(claim), d =>
			{
				DataManager.dataUpdate(d.item_save_info, null);
				foreach (object no in d.get_box_no_list.Values)
				{
					box.Remove(no.ToString());
				}
				done();
			}, failed)));
			Assert.Equal("[1,2]", JsonMapper.ToObject(server.requests.Last().body)["box_no_list"].ToJson());
			Assert.Equal(new[] { "3" }, box.Keys);
			Assert.Equal((10100u, 4), (DataManager.userStatus.coin, DataManager.haveCardCount));

			// The one left, claimed alone, is refused: it stays in the box.
			server.On("/api/box/get.json", "{\"status_code\":471}");
			Assert.Equal(ConstManager.kNetworkStatusCode471, Game.Request((done, failed) => NetworkManager.presentBoxGetAccess(new presentBoxGetRequest(new List<long> { 3 }), d => done(), failed)).errorType);
			Assert.Single(box);
		}
	}
}
