using Common.Adv;
using Common.Data.Client;
using Scenes.Common;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TheStorysTutorialStepsEndItsOpeningKeepTheCardsRewardsAndTheNewBasicInfoAndARefusedOneGoesBackToTitle()
	{
		Game.Start();
		RequiredInfoData required = DataManager.requiredInfoData;
		var kept = (required.public_id, required.revisionBasic, MenuSceneInfo.nextScene);
		required.public_id = 0;
		// The low info the title read before the story; the last step replaces the basic info.
		using (new SignedInPlayer())
		using (Dialogs windows = new Dialogs())
		using (AdvScene story = new AdvScene(0))
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/player/tutorial.json", "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":50,\"type\":2}}},\"item_save_info\":{}}");
			server.On("/api/info/basic.json", TitleTests.kBasic);
			ScriptEngin engine = (ScriptEngin)Inner.Get(story.adv, "_scriptEmgin");
			// After the registration the first step ends the story's opening.
			story.adv._tutoFlag = 21;
			story.Connect();
			Assert.True(Game.RunUntil(() => !engine.getActive()));
			// After the card the second step's rewards are kept for the story's end, then the new player's basic info is read.
			story.adv._tutoFlag = 31;
			story.Connect();
			Assert.True(Game.RunUntil(() => story.adv._tutoFlag == 32 && story.adv._comFlag));
			story.Connect();
			Assert.True(Game.RunUntil(() => DataManager.requiredInfoData.public_id == 123456789));
			Assert.Equal(new[] { "{\"tutorial_id\":1}", "{\"tutorial_id\":2}" }, new[] { server.requests[0].body, server.requests[1].body });
			Assert.Equal("/api/info/basic.json", server.requests[2].path);
			Assert.Equal(50u, engine.get_item_list["1"].num);
			Assert.Equal((123456789u, 12), (DataManager.basicInfoData.user.public_id, (int)required.revisionBasic));

			// A step the server refuses: its window's button goes back to Title.
			server.On("/api/player/tutorial.json", r => (200, "{\"status_code\":452}"));
			story.adv._tutoFlag = 21;
			story.Connect();
			windows.Press("error452", "01:Ok");
			Assert.Equal("Title", MenuSceneInfo.nextScene);
		}
		(required.public_id, required.revisionBasic, MenuSceneInfo.nextScene) = kept;
		DataManager.requiredInfoUpdate();
	}
}
