using PrideRia;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void EntryLoadsCommonAndHandsOnToTitle()
	{
		Game.Start();
		Assert.Equal("Entry", Game.loaded[0]);
		Assert.Contains("Common", Game.loaded);
		Assert.True(GameObject.Find("Common").activeSelf);

		// What Entry's coroutine asks once Common is up (it stops before, at the fade the scene would draw).
		SceneControlManager.endSceneIs("Entry").gotoNextScene();
		// Entry goes, Title is loaded, then (menu frame rate set) made the active scene.
		Assert.True(Game.RunUntil(() => Application.targetFrameRate == 30 && GameObject.Find("Title") != null));
		Assert.Null(GameObject.Find("Entry"));
		Assert.True(SceneTransitionManager.GetInstance().IsExistScene("Title"));

		// Leave the shared game as the other tests find it: Common alone.
		SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.kCrossFade, "Title");
		Assert.True(Game.RunUntil(() => !SceneTransitionManager.GetInstance().IsExistScene("Title")));
	}
}
