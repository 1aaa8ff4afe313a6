using System;
using System.Reflection;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Scenes.Common;
using Scenes.Menu.SubMenu.Friend;
using Xunit;

public class FriendTests
{
	[Fact]
	public void FriendDataSearchAndAgreeUpdateTheListsAndAnUnknownIdIsNotFound()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/info/friend.json", "{\"status_code\":200,\"u_friend\":{\"good_rest_number\":2,\"list\":{\"1\":{\"11\":{\"player_id\":11,\"public_id\":111}},\"3\":{\"7\":{\"player_id\":7,\"public_id\":77}}}},\"u_friend_message\":{\"max_message_no\":5,\"list\":{\"5\":{\"message_no\":5,\"partner_player_id\":11,\"message\":\"m\"}}}}");
			server.On("/api/friend/search.json", "{\"status_code\":200,\"search_result\":{\"1\":{\"12\":{\"player_id\":12,\"public_id\":123456}}}}");
			server.On("/api/friend/agree.json", "{\"status_code\":200}");
			ErrorObject error;

			// What the friend screen stores from the friend info and reads back through DataManager.
			DataManager.friendData = Game.Reply<FriendInfoData>((ok, fail) => NetworkManager.friendInfoAccess(ok, fail), out error);
			Assert.Equal(111u, DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW)["11"].public_id);
			Assert.Empty(DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST));
			Assert.True(DataManager.isTorebianPossible());
			Assert.Equal("m", DataManager.messageInfo().list["5"].message);

			FriendSearchData found = Game.Reply<FriendSearchData>((ok, fail) => NetworkManager.friendSearchAccess(new friendSearchRequest(123456), ok, fail), out error);
			Assert.Equal("{\"public_id\":123456}", server.requests[1].body);
			Assert.Equal(12u, found.search_result["1"]["12"].player_id);

			Game.Reply<bool>((ok, fail) => NetworkManager.friendOkAccess(new friendOkRequest(7), () => ok(true), fail), out error);
			Assert.Null(error);
			Assert.Equal("{\"player_id\":7}", server.requests[2].body);
			// The screen's own step after the agree: the requester moves from the passive requests to the friends.
			Type submit = typeof(Friend).GetNestedType("FriendSubmitServer", BindingFlags.NonPublic);
			object sequence = Activator.CreateInstance(submit);
			object value = submit.GetProperty("value").GetValue(sequence);
			value.GetType().GetProperty("playerId").SetValue(value, 7u);
			submit.GetMethod("RemoveApprovalData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sequence, new object[] { true });
			Assert.True(DataManager.friendList((int)FriendListInfoData.friend_type.FOLLOW).ContainsKey("7"));
			Assert.Empty(DataManager.friendList((int)FriendListInfoData.friend_type.REQUEST_PASSIVE));

			// An id nobody has: the server's 460, on which the search screen stays (action 3).
			server.On("/api/friend/search.json", r => (200, "{\"status_code\":460}"));
			found = Game.Reply<FriendSearchData>((ok, fail) => NetworkManager.friendSearchAccess(new friendSearchRequest(999999), ok, fail), out error);
			Assert.Null(found);
			Assert.Equal(460, error.errorType);
			Assert.Equal(29, error.apiType);
			Assert.Equal(3, ErrorManager.errorAction(error));
		}
		DataManager.friendData = null;
	}
}
