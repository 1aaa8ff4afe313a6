/*
 * Exercises the debug entry points. A story started in debug mode returns to the debug root. The
 * debug root's story, tutorial and menu buttons each load their scene and set its frame rate and
 * shared data. A server debug flag makes ended stages count as open only for birthdays before
 * 1800. Each test changes static game state, such as AppManager flags, story selections, the
 * string database, the virtual clock and DataManager data, and restores it in a finally block so
 * later tests on the same running game find it as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Data.Client;
using Common.Data.Server;
using Common.RapData;
using PrideRia;
using Scenes.Common;
using Scenes.DebugRoot;
using UnityEngine;
using Xunit;

public class DebugTests
{
	[Fact]
	public void AStoryStartedFromTheDebugRootComesBackToIt()
	{
		SceneFlowTests.WithBareScenes(_ =>
		{
			// The flag is reset in finally so that a failed move cannot leave later tests starting
			// in debug mode.
			AppManager.isDebugStart = true;
			try
			{
				SceneFlowTests.Move("Adv", "99_DebugRoot");
			}
			finally
			{
				AppManager.isDebugStart = false;
			}
			// Coming back to the debug root leaves the frame rate at 30.
			Assert.Equal(30, Application.targetFrameRate);
		});
	}

	[Fact]
	public void TheDebugRootsTutorialPlayStoryAndMenuChoicesLoadInGameAdvAndTheMenu()
	{
		SceneFlowTests.WithBareScenes(names =>
		{
			// The debug root's scene: its root with the screen objects the scene file wires to its fields.
			Action<string, bool> bare = Application.loadLevelHook;
			// Every scene but the debug root still loads through the bare hook. The debug root
			// also gets one child object for each public, non-string field that DebugRoot
			// declares, and the field is set from that child.
			Application.loadLevelHook = (name, additive) =>
			{
				if (name != "99_DebugRoot")
				{
					bare(name, additive);
					return;
				}
				names.Add(name);
				GameObject root = SceneList.Load(name);
				foreach (FieldInfo field in typeof(DebugRoot).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => f.FieldType != typeof(string)))
				{
					// The child is named after its field, which is the path the click helper below
					// uses to find it.
					GameObject screen = new GameObject(field.Name, typeof(UILabel), typeof(DebugClickAction));
					screen.transform.SetParent(root.transform, false);
					// The field type picks the value. A GameObject field takes the child itself, a
					// TextAsset field takes an empty text, and any other type takes the component
					// of that type on the child, added if the child lacks it.
					field.SetValue(root.GetComponent<DebugRoot>(), field.FieldType == typeof(GameObject) ? screen : field.FieldType == typeof(TextAsset) ? new TextAsset { text = "" } : screen.GetComponent(field.FieldType) ?? screen.AddComponent(field.FieldType));
				}
			};
			// The Common scene's fade layer, loading mark and tips, and its string database (not here, so a blank one).
			Game.CommonMarks();
			GameObject marks = new GameObject("Marks");
			marks.transform.SetParent(GameObject.Find("Common").transform, false);
			Func<string, GameObject> mark = name =>
			{
				GameObject o = new GameObject(name);
				o.transform.SetParent(marks.transform, false);
				return o;
			};
			FadeManager fade = GameObject.Find("Common/FadeManager").GetComponent<FadeManager>();
			LoadingCtlManager loading = GameObject.Find("Common/LoadingCtlManager").GetComponent<LoadingCtlManager>();
			GameObject layer = mark("FadeLayerSys00");
			layer.AddComponent<GUITexture>();
			Inner.Set(fade, "_fade", layer.AddComponent<Scenes.Common.Fade>());
			Inner.Set(loading, "_nowLoading", mark("Loading_NowLoading"), "_tips01", mark("Loading_Tips01"), "_tips02", mark("Loading_Tips02"), "_tips03", mark("Loading_Tips03"));
			StringManager.GetInstance().StringDatabaseForInit = new TextAsset { bytes = new byte[0] };
			// The list is copied, not referenced, so later changes to the live list do not alter
			// what finally puts back.
			List<int> categories = new List<int>((List<int>)Inner.Get(StringManager.GetInstance(), "m_sRequestList"));
			// The first pass has run and kept its camera, as after the start.
			bool keep = AppManager.isCamera00Keep, settled = AppManager.is1stSettingEnd, tutorial = InGameRapData.tutorial;
			int[] story = { StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData };
			// Marking the first pass done, with its camera kept, lets the debug root start as it
			// would after boot.
			AppManager.isCamera00Keep = AppManager.is1stSettingEnd = true;
			SceneTransitionManager manager = SceneTransitionManager.GetInstance();
			// A move is complete when the old scene is gone, the new one is registered and its
			// root object exists. For the debug root, stsIsMain must also return true, so clicks
			// reach a ready screen. With from null, only the arrival is checked.
			Action<string, string> moved = (from, to) => Assert.True(Game.RunUntil(() => !manager.IsExistScene(from) && manager.IsExistScene(to) && GameObject.Find(to) is GameObject root
				&& (to != "99_DebugRoot" || (bool)Inner.Call(root.GetComponent<DebugRoot>(), "stsIsMain"))));
			Action<string> click = button => GameObject.Find("99_DebugRoot/" + button).SendMessage("OnClick");
			try
			{
				using (new SignedInPlayer())
				{
					// Load and then Activate, sent as two requests, bring the debug root up as the
					// active scene.
					manager.SetRequest(SceneTransitionManager.enRequestType.Load, "99_DebugRoot");
					manager.SetRequest(SceneTransitionManager.enRequestType.Activate, "99_DebugRoot");
					moved(null, "99_DebugRoot");
					// Clicking m_storyCurR and then m_advPlay leaves the selection at 1, 1, 1, 2,
					// which the assertion after the move reads back.
					click("m_storyCurR");
					click("m_advPlay");
					moved("99_DebugRoot", "Adv");
					Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData });
					Assert.Equal(30, Application.targetFrameRate);

					// After a debug start, ending Adv leads back to the debug root rather than
					// onward.
					SceneControlManager.endSceneIs("Adv").gotoNextScene();
					moved("Adv", "99_DebugRoot");
					click("m_tutorial");
					moved("99_DebugRoot", "InGame");
					Assert.True(InGameRapData.tutorial);
					// InGame runs at the in-game rate from Util.ingameFrameRate, not at the menu's
					// 30.
					Assert.Equal(Util.ingameFrameRate(), Application.targetFrameRate);

					// Started again as the start scene, before any menu sub scene was set.
					MenuSceneInfo.currentSubScene = null;
					// The debug root is brought up again with no sub scene chosen, so its menu
					// button must open MenuCmn on Home.
					manager.SetRequest(SceneTransitionManager.enRequestType.Load, "99_DebugRoot");
					manager.SetRequest(SceneTransitionManager.enRequestType.Activate, "99_DebugRoot");
					moved(null, "99_DebugRoot");
					click("m_menuStart");
					moved("99_DebugRoot", "MenuCmn");
					Assert.Equal("Home", MenuSceneInfo.currentSubScene);
				}
			}
			finally
			{
				// Every static value changed above is restored, and the screen objects set into
				// the fade and loading managers are cleared.
				AppManager.isCamera00Keep = keep;
				AppManager.is1stSettingEnd = settled;
				AppManager.isDebugStart = false;
				InGameRapData.tutorial = tutorial;
				StoryRapData._selectDistinctionData = story[0];
				StoryRapData._selectClassificationData = story[1];
				StoryRapData._selectChapterData = story[2];
				StoryRapData._selectStoryData = story[3];
				StringManager.GetInstance().StringDatabaseForInit = null;
				Inner.Set(StringManager.GetInstance(), "m_sRequestList", categories);
				Inner.Set(fade, "_fade", null);
				Inner.Set(loading, "_nowLoading", null, "_tips01", null, "_tips02", null, "_tips03", null);
				// Destroying the Marks parent also removes the fade layer, loading mark and tips
				// created under it.
				UnityEngine.Object.Destroy(marks);
			}
		});
	}

	[Fact]
	public void TheServerDebugSwitchOpensEveryStageForBirthYearsBefore1800()
	{
		Game.Start();
		long now = TimeManager.virtualNowTime();
		StaticInfoData staticInfo = DataManager.staticInfoData;
		// The virtual clock is fixed at 1 June 2017 so that stage dates compare against a known
		// now.
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2017, 6, 1)));
		try
		{
			// This stage ended in February, before the clock; the stage checked next spans it and
			// is open.
			StageStatus ended = new StageStatus { st_date = new DateTime(2017, 1, 1), ed_date = new DateTime(2017, 2, 1) };
			Assert.True(TimeManager.stageOpenCheck(new StageStatus { st_date = new DateTime(2017, 5, 1), ed_date = new DateTime(2017, 7, 1) }));
			// With the birthday set but no debug flag, the ended stage stays closed.
			DataManager.basicInfoData = new BasicInfoData { user = new UserData { birthday = "1799-12-31" } };
			Assert.False(TimeManager.stageOpenCheck(ended));

			DataManager.staticInfoData = new StaticInfoData { emergency_flag = new StaticInfoEmergencyData { custom_debug_flag = 1 } };
			Assert.True(TimeManager.stageOpenCheck(ended));
			// Moving the same user's birthday to 1 January 1800 closes the stage again, so only
			// earlier birthdays pass.
			DataManager.userData.birthday = "1800-01-01";
			Assert.False(TimeManager.stageOpenCheck(ended));
		}
		finally
		{
			DataManager.staticInfoData = staticInfo;
			// basicInfoData was not saved before the test, so it is set back to null.
			DataManager.basicInfoData = null;
			TimeManager.virtualNowTimeSet(now);
		}
	}
}
