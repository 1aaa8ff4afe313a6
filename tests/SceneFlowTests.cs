using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Common.RapData;
using PrideRia;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class SceneFlowTests
{
	/// <summary>
	/// Runs body with each scene load making only the scene's root (RootScene), so that SceneControl
	/// and the transition manager run without the scenes' own code; then removes those scenes and puts
	/// back the scene list, the frame rate and the menu's scene names. body gets the names loaded.
	/// </summary>
	public static void WithBareScenes(Action<List<string>> body)
	{
		Game.Start();
		Action<string, bool> hook = Application.loadLevelHook;
		int rate = Application.targetFrameRate;
		string subScene = MenuSceneInfo.currentSubScene, nextScene = MenuSceneInfo.nextScene;
		List<string> names = new List<string>();
		Application.loadLevelHook = (name, additive) =>
		{
			names.Add(name);
			new GameObject(name).AddComponent<RootScene>();
		};
		try
		{
			body(names);
		}
		finally
		{
			Application.loadLevelHook = hook;
			SceneTransitionManager manager = SceneTransitionManager.GetInstance();
			manager.SetRequest(SceneTransitionManager.enRequestType.Remove, names.Distinct().ToList());
			Assert.True(Game.RunUntil(() => names.All(n => !manager.IsExistScene(n))));
			Application.targetFrameRate = rate;
			MenuSceneInfo.currentSubScene = subScene;
			MenuSceneInfo.nextScene = nextScene;
		}
	}

	/// <summary>
	/// Leaves `from` through gotoNextScene and waits until `to` is the active scene and `from` is gone.
	/// The menu is loaded beforehand (SceneAdd's part) and only activated by a move; any other scene
	/// must be loaded by the move itself.
	/// </summary>
	public static void Move(string from, string to)
	{
		SceneTransitionManager manager = SceneTransitionManager.GetInstance();
		manager.SetRequest(SceneTransitionManager.enRequestType.Remove, to);
		if (to == "MenuCmn")
		{
			manager.SetRequest(SceneTransitionManager.enRequestType.Load, to);
		}
		manager.SetRequest(SceneTransitionManager.enRequestType.Load, from);
		Assert.True(Game.RunUntil(() => manager.IsExistScene(from) && manager.IsExistScene(to) == (to == "MenuCmn") && GameObject.Find(to) == null));
		Application.targetFrameRate = 50;	// a rate no move sets, so that the move's own shows
		SceneControlManager.endSceneIs(from).gotoNextScene();
		// A root is up (found) from its load until its RootScene starts, registers it and parks it.
		Assert.True(Game.RunUntil(() => manager.IsExistScene(to) && GameObject.Find(to) != null && !manager.IsExistScene(from)));
	}

	[Fact]
	public void TitleGoesToDownloadWhenAskedElseHomeOnceTheTutorialIsDone()
	{
		WithBareScenes(_ =>
		{
			SceneControlManager.gotoDownloadScene = true;
			try
			{
				Move("Title", "DL");
			}
			finally
			{
				SceneControlManager.gotoDownloadScene = false;
			}
			Assert.Equal(60, Application.targetFrameRate);

			DataManager.basicInfoData = new BasicInfoData { user = new UserData { tutorial_id = 8 } };
			MenuSceneInfo.currentSubScene = null;
			try
			{
				Move("Title", "MenuCmn");
			}
			finally
			{
				DataManager.basicInfoData = null;
			}
			Assert.Equal("Home", MenuSceneInfo.currentSubScene);
			Assert.Equal(30, Application.targetFrameRate);
		});
	}

	[Theory]
	[InlineData(0, "Adv", null, 1)]
	[InlineData(2, "Adv", null, 2)]
	[InlineData(3, "MenuCmn", "Home", 0)]
	[InlineData(6, "MenuCmn", "Scout", 0)]
	[InlineData(8, "MenuCmn", "Home", 0)]
	public void AnUnfinishedTutorialResumesAtItsStepFromTitle(byte step, string scene, string subScene, int story)
	{
		// Step 1 (the tutorial play) turns on multi-touch through the UI camera, which the scene content would hold.
		Game.Start();
		byte id = DataManager.tutorialId;
		var story0 = (StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData);
		WithBareScenes(_ =>
		{
			DataManager.tutorialId = step;
			MenuSceneInfo.currentSubScene = null;
			int picked;
			try
			{
				Move("Title", scene);
				picked = StoryRapData._selectStoryData;
			}
			finally
			{
				DataManager.tutorialId = id;
				(StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData) = story0;
			}
			Assert.Equal(subScene, MenuSceneInfo.currentSubScene);
			if (subScene == null)
			{
				Assert.Equal(story, picked);
			}
			Assert.Equal(30, Application.targetFrameRate);
		});
	}

	[Fact]
	public void AStoryGoesBackToTitleTheStoryMenuOrTheNextTutorialStep()
	{
		Game.Start();
		byte id = DataManager.tutorialId;
		WithBareScenes(_ =>
		{
			MenuSceneInfo.nextScene = "Title";
			Move("Adv", "Title");

			DataManager.tutorialId = 2;
			try
			{
				MenuSceneInfo.nextScene = null;
				MenuSceneInfo.currentSubScene = null;
				Move("Adv", "MenuCmn");
				Assert.Equal(3, DataManager.tutorialId);
				Assert.Equal("Home", MenuSceneInfo.currentSubScene);
			}
			finally
			{
				DataManager.tutorialId = id;
			}

			DataManager.basicInfoData = new BasicInfoData { user = new UserData { tutorial_id = 8 } };
			try
			{
				Move("Adv", "MenuCmn");
				Assert.Equal("Story", MenuSceneInfo.currentSubScene);
				Assert.False(AppManager.isGoToEvent);

				MenuSceneInfo.nextScene = "Event";
				MenuSceneInfo.currentSubScene = null;
				Move("Adv", "MenuCmn");
				Assert.Equal("Story", MenuSceneInfo.currentSubScene);
				Assert.True(AppManager.isGoToEvent);
			}
			finally
			{
				DataManager.basicInfoData = null;
				AppManager.isGoToEvent = false;
			}
			Assert.Equal(30, Application.targetFrameRate);
		});
	}

	[Theory]
	[InlineData("Logo", "Title")]
	[InlineData("MainMenu", "Logo")]
	public void TheStartScenesHandOn(string from, string to)
	{
		WithBareScenes(_ => Move(from, to));
	}

	class RootMessages : MonoBehaviour
	{
		public int posts, pres;

		void PostActiveSceneRoot()
		{
			posts++;
		}

		void PreInactiveSceneRoot()
		{
			pres++;
		}
	}

	[Fact]
	public void RequestsLoadOnceActivateInactivateWithTheirMessagesAndRemove()
	{
		WithBareScenes(loaded =>
		{
			SceneTransitionManager manager = SceneTransitionManager.GetInstance();
			int done = 0;
			manager.SetRequest(SceneTransitionManager.enRequestType.Load, "Home", () => done++);
			// A scene that is up already is not loaded again, and its request still finishes.
			manager.SetRequest(SceneTransitionManager.enRequestType.kOnlyLoad, "Home", () => done++);
			Assert.True(Game.RunUntil(() => done == 2));
			GameObject root = manager.GetRootSceneObj("Home");
			Assert.False(root.activeSelf);
			Assert.Single(loaded, "Home");
			RootMessages messages = root.AddComponent<RootMessages>();

			manager.SetRequest(SceneTransitionManager.enRequestType.Activate, "Home");
			manager.SetRequest(SceneTransitionManager.enRequestType.kOnlyChange, "Home", () => done++);
			Assert.True(Game.RunUntil(() => done == 3));
			Assert.True(root.activeSelf);
			Assert.Equal(1, messages.posts);

			manager.SetRequest(SceneTransitionManager.enRequestType.kLoadWithMenu, "Home", () => done++);
			Assert.True(Game.RunUntil(() => done == 4));
			Assert.False(root.activeSelf);
			Assert.Equal(1, messages.pres);
			Assert.True(manager.IsExistScene("Home"));

			manager.SetRequest(SceneTransitionManager.enRequestType.kCrossFade, "Home", () => done++);
			Assert.True(Game.RunUntil(() => done == 5));
			Assert.False(manager.IsExistScene("Home"));
			Assert.True(root == null);
		});
	}
}
