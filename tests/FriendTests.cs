using System;
using Common.Data.Server.Common;
using Scenes.Common;
using Scenes.Menu.SubMenu.Friend;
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
		using (Dialogs dialogs = new Dialogs())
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
			start("kFriendSearch");
			Inner.Set(value, "publicId", 999999u);
			Assert.False(dialogs.Refused(submit));
			Assert.Null(Inner.Get(value, "getSearchData"));
		}
		DataManager.friendData = null;
	}
}
