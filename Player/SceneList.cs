// The scene list of the build: the scene files are not here, so each scene the code loads is its root
// object, named after the scene, carrying the classes that scene's root carries. What the code finds
// by path under a root (UI, cameras, art) is not written.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SceneList
{
	/// <summary>
	/// Scene name -> the classes on its root. Every root carries PrideRia.RootScene, which registers
	/// the scene with the transition manager (and, in the first scene, creates that manager).
	/// </summary>
	public static readonly Dictionary<string, Type[]> roots = new Dictionary<string, Type[]>
	{
		{ "Entry", new[] { typeof(Scenes.Entry.Entry) } },
		{ "Common", new[] { typeof(Scenes.Common.AllocMem) } },
		{ "SceneAdd", new[] { typeof(Scenes.SceneAdd.SceneAdd) } },
		{ "Logo", new[] { typeof(Scenes.Logo.Logo) } },
		{ "MainMenu", new[] { typeof(Scenes.Menu.MainMenu) } },
		{ "Title", new[] { typeof(Scenes.Title.Title), typeof(Scenes.Menu.SubMenu.Etc.Etc03Option) } },
		{ "DL", new[] { typeof(Scens.DL.DL) } },
		{ "CommonBg", new[] { typeof(Scenes.Bg.CommonBg) } },
		{ "MenuCmn", new[] { typeof(Scenes.Menu.CommonMenu.MenuCmn), typeof(Scenes.Menu.CommonMenu.CharacterCmn), typeof(Scenes.Menu.CommonMenu.StatusCmn) } },
		{ "Home", new[] { typeof(Scenes.Menu.SubMenu.Home.Home) } },
		{ "Result", new[] { typeof(Scenes.Menu.SubMenu.Result.Result) } },
		{ "Live", new[] { typeof(Scenes.Menu.SubMenu.Live.Live) } },
		{ "Story", new[] { typeof(Scenes.Menu.SubMenu.Story.Story) } },
		{ "Scout", new[] { typeof(Scenes.Menu.SubMenu.Scout.Scout) } },
		{ "Member", new[] { typeof(Scenes.Menu.SubMenu.Member.Member) } },
		{ "Friend", new[] { typeof(Scenes.Menu.SubMenu.Friend.Friend) } },
		{ "Ranking", new[] { typeof(Scenes.Menu.SubMenu.Ranking.Ranking) } },
		{ "Etc", new[] { typeof(Scenes.Menu.SubMenu.Etc.Etc) } },
		{ "Shop", new[] { typeof(Scenes.Menu.SubMenu.Shop.Shop) } },
		{ "PresentBox", new[] { typeof(Scenes.Menu.SubMenu.PresentBox.PresentBox) } },
		{ "Event", new[] { typeof(Scenes.Event.Event) } },
		{ "Tutorial", new[] { typeof(Scenes.Menu.TutorialMenu.Tutorial) } },
		{ "Adv", new Type[0] },
		{ "InGame", new[] { typeof(Scenes.InGame.InGame) } },
		{ "TimingAdjust", new[] { typeof(Scenes.TimingAdjust.TimingAdjust) } },
		{ "99_DebugRoot", new[] { typeof(Scenes.DebugRoot.DebugRoot) } },
		{ "98_DebugCheck", new[] { typeof(Scenes.DebugCheck.DebugCheck) } },
		{ "AdvCheck", new[] { typeof(AdvCheck) } },
		{ "LiveTest", new[] { typeof(Scenes.Menu.SubMenu.LiveTest.Live) } },
		{ "StoryTest", new[] { typeof(Scenes.Menu.SubMenu.StoryTest.Story) } },
		{ "ResultTest", new[] { typeof(Scenes.Menu.SubMenu.ResultTest.Result) } },
		{ "InGamePerformance3rd", new[] { typeof(Scenes.InGame.InGamePerformance) } },
		{ "STM_Scene01", new[] { typeof(PrideRia.Sample.STM_Scene01) } },
		{ "STM_Scene02", new[] { typeof(PrideRia.Sample.STM_Scene02) } },
		{ "STM_Scene03", new[] { typeof(PrideRia.Sample.STM_Scene03) } },
		{ "STM_Scene04", new[] { typeof(PrideRia.Sample.STM_Scene04) } },
	};

	/// <summary>
	/// The resident managers and data holders of the Common scene, each on a child of the root named
	/// after its class (the code finds "Common/SoundManager/…" that way).
	/// </summary>
	static readonly Type[] kCommonChildren =
	{
		typeof(Scenes.Common.StringBuildManager), typeof(Scenes.Common.AppManager), typeof(Scenes.Common.SceneControlManager), typeof(Scenes.Common.MenuSceneInfo),
		typeof(Scenes.Common.NetworkManager), typeof(Scenes.Common.DataManager), typeof(Scenes.Common.ResourceManager),
		typeof(Scenes.Common.SoundManager), typeof(Scenes.Common.FadeManager), typeof(Scenes.Common.NoTouchManager),
		typeof(Scenes.Common.LoadingCtlManager), typeof(Scenes.Common.Info), typeof(Scenes.Common.StringIchuManager),
		typeof(PrideRia.StringManager), typeof(Scenes.Common.StringA2Manager),
		typeof(Scenes.Common.ErrorManager), typeof(Scenes.Common.WindowManager), typeof(PrideRia.AdvancedDialogManager),
		typeof(Scenes.Common.TimeManager), typeof(Scenes.Common.LpManager), typeof(PaymentManager), typeof(ReceiptsManager),
		typeof(Scenes.Common.AtlasManager), typeof(Scenes.Common.ResidentCueManager), typeof(Scenes.Common.VoiceCtlManager),
		typeof(Scenes.Common.CacheCtlManager), typeof(Scenes.Common.ShareManager), typeof(Scenes.Common.SortManager),
		typeof(Scenes.Common.TachEffectCtrlManager), typeof(Common.Util.SsUtil),
		typeof(Common.RapData.InGameRapData), typeof(Common.RapData.HomeRapData), typeof(Common.RapData.MenuRapData),
		typeof(Common.RapData.StoryRapData), typeof(Common.RapData.AdvRapData), typeof(Common.RapData.EventRapData),
		typeof(Common.RapData.ResultRapData), typeof(Common.RapData.MemberRapData), typeof(Common.LiveRapData.LiveRapData),
		typeof(Common.RapData.RankingRapData),
	};

	/// <summary>Makes the scene's root object and its classes, as loading the scene file does.</summary>
	public static GameObject Load(string name)
	{
		Type[] classes;
		if (!roots.TryGetValue(name, out classes))
		{
			throw new ArgumentException("No scene named " + name + " in the scene list.");
		}
		GameObject root = new GameObject(name);
		root.AddComponent<PrideRia.RootScene>();
		foreach (Type type in classes)
		{
			root.AddComponent(type);
		}
		if (name == "Common")
		{
			foreach (Type type in kCommonChildren)
			{
				GameObject child = new GameObject(type.Name);
				child.transform.SetParent(root.transform, false);
				child.AddComponent(type);
			}
			// The scene hands Info its app version text; that asset is not here, so a blank one.
			root.transform.Find("Info").GetComponent<Scenes.Common.Info>().appVersionTextAsset = new TextAsset { text = "", bytes = new byte[0] };
			GameObject util = new GameObject("Util");
			util.transform.SetParent(root.transform, false);
			util.AddComponent<Scenes.InGame.InGameFirstRead>();
			util.AddComponent<Common.Scroll.ScrollViewCreateLinkObject>();
		}
		if (name == "Adv")
		{
			// The story scene's Adv sits on its child Main, where the script engine and the name entry find it.
			GameObject main = new GameObject("Main");
			main.transform.SetParent(root.transform, false);
			main.AddComponent<Common.Adv.Adv>();
		}
		return root;
	}
}
