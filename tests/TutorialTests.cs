using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TutorialStepIsReportedAndTheTutorialEndsAtStepEight()
	{
		Game.Start();
		Assert.False(DataManager.isTutorialEnd());
		DataManager.basicInfoData = new BasicInfoData { user = new UserData { tutorial_id = 7 } };
		Assert.False(DataManager.isTutorialEnd());
		// An earlier test may have left its last request winding down.
		Game.NetworkFree();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/player/tutorial.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":2,\"type\":1,\"id\":101}}},\"item_save_info\":{}}");
			TutorialUpdateData got = null;
			ErrorObject failed = null;
			NetworkManager.tutorialAccess(new tutorialRequest(7), d => got = d, e => failed = e);
			Assert.True(Game.RunUntil(() => got != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			Assert.Null(failed);
			Assert.Equal("{\"tutorial_id\":7}", server.requests[0].body);
			Assert.Equal((ushort)101, got.item_event_info.get_item_list["1"].id);
			DataManager.userData.tutorial_id++;
			Assert.True(DataManager.isTutorialEnd());

			server.On("/api/player/tutorial.json", r => (200, "{\"status_code\":452}"));
			got = null;
			NetworkManager.tutorialAccess(new tutorialRequest(8), d => got = d, e => failed = e);
			Assert.True(Game.RunUntil(() => got != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			Assert.Null(got);
			Assert.Equal(452, failed.errorType);
		}
		DataManager.basicInfoData = null;
	}
}
