using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Common.Adv;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using LitJson;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Story;
using UnityEngine;
using Xunit;

public class StoryTests
{
	static void Str(BinaryWriter w, string s)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(s);
		w.Write(bytes.Length);
		w.Write(bytes);
	}

	[Fact]
	public void ScriptFileIsReadAsLittleEndianRecordsAndPastTheEndSetsTheFlag()
	{
		string path = Path.GetTempFileName();
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write((short)0x0101); Str(w, "chr01"); w.Write(3); w.Write(-2);
			w.Write((short)0x0B03); Str(w, "こんにちは");
			w.Write((short)0x0A02); w.Write(1500);
			w.Write((short)0x0A04);
			w.Write((byte)7);
		}
		ReadBinary script = new ReadBinary(path);
		File.Delete(path);
		Assert.True(script.binaryCheck());
		Assert.Equal(0x0101, script.conversion2Bytes());
		Assert.Equal("chr01", script.conversionString(script.conversion4Bytes()));
		Assert.Equal(3, script.conversion4Bytes());
		Assert.Equal(-2, script.conversion4Bytes());
		Assert.Equal(0x0B03, script.conversion2Bytes());
		Assert.Equal("こんにちは", script.conversionString(script.conversion4Bytes()));
		Assert.Equal(0x0A02, script.conversion2Bytes());
		Assert.Equal(1500, script.conversion4Bytes());
		Assert.Equal(0x0A04, script.conversion2Bytes());
		Assert.False(script.getEndFlag());

		// One byte is left: the short read fails without moving on, so the byte still reads.
		Assert.Equal(-1, script.conversion2Bytes());
		Assert.True(script.getEndFlag());
		Assert.Equal(7, script.conversion1Bytes());
		Assert.Equal(0, script.conversion1Bytes());

		// A jump past the end is ignored; a jump back lands on the record.
		int end = script.getOffset();
		script.changeOffset(end);
		Assert.Equal(end, script.getOffset());
		script.changeOffset(0);
		Assert.Equal(0x0101, script.conversion2Bytes());
	}

	// The engine's constructor needs the Adv scene's objects, so its readers run on an engine
	// made without it; they touch only the script and the download list.
	[Fact]
	public void EngineTakesTheDownloadsThenStopsAtTheDeclarationsAndDispatchesTheBody()
	{
		Game.Start();
		string path = Path.GetTempFileName();
		long declarations, body;
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write((short)0x0E01);
			w.Write((short)0x0E02); Str(w, "Pro_001.ab");
			w.Write((short)0x0E03);
			declarations = w.BaseStream.Position;
			w.Write((short)0x0001);
			body = w.BaseStream.Position;
			w.Write((short)0x0A02); w.Write(1500);
			w.Write((short)0x0E04);
		}
		ReadBinary script = new ReadBinary(path);
		File.Delete(path);
		ResourceListJsonData list = ResourceManager.resourceListJsonData;
		// A producer file named by a script is never fetched, even when the resource list has it.
		ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo> { { "Pro_001.ab", new ResourceListInfo { b = 10 } } } };
		ScriptEngin engine = (ScriptEngin)RuntimeHelpers.GetUninitializedObject(typeof(ScriptEngin));
		Func<string, FieldInfo> field = name => typeof(ScriptEngin).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		Func<string, object[], object> call = (name, args) => typeof(ScriptEngin).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, args);
		field("_readBinary").SetValue(engine, script);
		field("_resourceDLFlag").SetValue(engine, true);
		try
		{
			call("resourceDownload", new object[] { null });
			Assert.Equal(declarations, script.getOffset());
			Assert.False((bool)field("_resourceDLFlag").GetValue(engine));

			script.changeOffset((int)body);
			Assert.True((bool)call("readData", new object[] { script.conversion2Bytes() }));
			Assert.Equal(1.5f, (float)field("_readWait").GetValue(engine));

			// A resource that failed to load stops the story at the load check.
			field("_errorCnt").SetValue(engine, 1);
			field("_isActive").SetValue(engine, true);
			call("readData", new object[] { script.conversion2Bytes() });
			Assert.False((bool)field("_isActive").GetValue(engine));
			Assert.True((bool)field("_scriptErrorFlag").GetValue(engine));
		}
		finally
		{
			ResourceManager.resourceListJsonData = list;
		}
	}

	[Fact]
	public void ALineThatEndsInAnInlineCodeIsShownWholeAndKeptInTheBacklog()
	{
		using (AdvScene scene = new AdvScene(1))
		{
			// The message panel that the text class finds, made as the engine's declarations make that
			// class; then the line's record, read and run as the engine's loop runs it, a tap each frame.
			GameObject root = GameObject.Find("Adv");
			const string kPanel = "UI Root/UICamera/AnchorBottom/Adv_MessagePanel/";
			Game.At(root, "UI Root/UICamera/AnchorBottom/Adv_MessagePanel_Pro");
			UILabel message = Game.At(root, kPanel + "Ctrl_Panel/MessagePanel/LabelS_Message", typeof(UILabel)).GetComponent<UILabel>();
			Game.At(root, kPanel + "Ctrl_Panel/Ctrl_NamePlanel/LabelS_Name", typeof(UILabel));
			Game.At(root, kPanel + "Ctrl_Pos/Ctrl_Btn", typeof(Animator));
			Game.At(root, kPanel + "Ctrl_Pos/Ctrl_Btn/Btn_Next", typeof(BoxCollider));
			ScriptEngin engine = (ScriptEngin)Inner.Get(scene.adv, "_scriptEmgin");
			ScriptExecutionManagement sem = (ScriptExecutionManagement)Inner.Get(engine, "_sem");
			ScriptText text = new ScriptText();
			text.setTextClass();
			text.setScriptExecutionManagement(sem);
			text.SetEngin(engine);
			Inner.Set(engine, "_scriptText", text);
			sem.setScriptObject(text);
			string path = Path.GetTempFileName();
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write((short)0x0B03); Str(w, "よろしく#<br>");
			}
			ReadBinary script = new ReadBinary(path);
			File.Delete(path);
			Inner.Set(engine, "_readBinary", script);
			Assert.True((bool)Inner.Call(engine, "readData", script.conversion2Bytes()));
			for (int i = 0; i < 3; i++)
			{
				sem.setIsTap(true);
				sem.update();
			}
			Assert.Equal("よろしく\n", message.text);
			Assert.Equal("よろしく\n", sem.getBackLog().Last().getText());
		}
	}

	/// <summary>The scene's completion step as its update starts it once the script has ended; the error it reports back, if any.</summary>
	static ErrorObject Complete(AdvScene scene, int kind, int classification, int chapter, int story)
	{
		StoryRapData._selectDistinctionData = kind;
		StoryRapData._selectClassificationData = classification;
		StoryRapData._selectChapterData = chapter;
		StoryRapData._selectStoryData = story;
		ErrorObject failed = null;
		scene.adv._netFlag = true;
		scene.Connect(e => failed = e);
		Assert.True(Game.RunUntil(() => !scene.adv._netFlag || failed != null));
		return failed;
	}

	[Fact]
	public void TheStoryScenesEndReportsAFirstClearStoresItAndItsRewardsAndAnErrorsWindowGoesBackToTheTitle()
	{
		Game.Start();
		int[] picked = { StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData };
		bool back = StoryRapData._storyBackFlag;
		byte growth = AdvRapData.growthMessage;
		string next = MenuSceneInfo.nextScene;
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			// A story other than the tutorial's: the engine makes its setting and off buttons.
			using (AdvScene scene = new AdvScene(1))
			{
				UserData user = DataManager.userData;
				user.u_story_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, MainEpisodeListData>>>("{\"2\":{\"4\":{\"clear_flag\":1},\"5\":{\"clear_flag\":0}}}");
				user.u_story_love_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, LoveEpisodeListData>>>>("{\"7\":{\"3\":{\"2\":{\"clear_flag\":0}}}}");
				user.u_story_event_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, UserEventStoryData>>>("{\"40\":{\"1\":{\"clear_flag\":0}}}");
				// Chapter 2 has five episodes: clearing the last one asks for the growth message.
				DataManager.lowFrequencyData.m_story_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, MainStoryEpisodeListData>>>("{\"2\":{\"1\":{},\"2\":{},\"3\":{},\"4\":{},\"5\":{}}}");
				AdvRapData.growthMessage = 0;
				string reply = "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":50,\"type\":2}}},\"item_save_info\":{\"u_status\":{\"disc_free\":150}}}";
				server.On("/api/story/main.json", reply).On("/api/story/love.json", reply);
				server.On("/api/story/event.json", r => (200, "{\"status_code\":452}"));

				Assert.Null(Complete(scene, 1, 1, 2, 5));
				Assert.Equal("{\"story_chapter_id\":2,\"story_episode_id\":5}", server.requests[0].body);
				Assert.Equal(1, user.u_story_episode["2"]["5"].clear_flag);
				Assert.Equal(150u, DataManager.userStatus.disc_free);
				Assert.Equal(1, AdvRapData.growthMessage);
				ScriptEngin engine = (ScriptEngin)Inner.Get(scene.adv, "_scriptEmgin");
				Assert.Equal(50u, engine.get_item_list["1"].num);
				Assert.True((bool)Inner.Get(engine, "_firstFlag"));

				// A story cleared before is not reported again.
				Assert.Null(Complete(scene, 1, 1, 2, 4));
				Assert.Single(server.requests);
				Assert.False((bool)Inner.Get(engine, "_firstFlag"));

				Assert.Null(Complete(scene, 2, 7, 3, 2));
				Assert.Equal("{\"chara_id\":7,\"cardgroup_id\":3,\"story_love_episode_id\":2}", server.requests[1].body);
				Assert.Equal(1, user.u_story_love_episode["7"]["3"]["2"].clear_flag);

				// An error status is handed back for the way to the title, and the story stays open under its window
				// until the window's button ends the request and takes the way to the title.
				Assert.Equal(452, Complete(scene, 3, 1, 40, 1).errorType);
				Assert.Equal("{\"story_event_id\":40,\"story_event_episode_id\":1}", server.requests[2].body);
				Assert.Equal(0, user.u_story_event_episode["40"]["1"].clear_flag);
				Assert.True(scene.adv._netFlag);
				Assert.True(NetworkManager.isNetworkActive());
				dialogs.Press("error452", "01:Ok");
				Assert.False(scene.adv._netFlag);
				Assert.Equal("Title", MenuSceneInfo.nextScene);
				Game.NetworkFree();
			}
		}
		finally
		{
			(StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData) = (picked[0], picked[1], picked[2], picked[3]);
			StoryRapData._storyBackFlag = back;
			AdvRapData.growthMessage = growth;
			MenuSceneInfo.nextScene = next;
		}
	}

	[Fact]
	public void TheStoryMenusEventOpenPaysAddsTheEpisodeToThoseHeldAndItsWindowRebuildsTheEpisodePage()
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		int[] picked = { StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData };
		bool footer = MenuCmn.newfooterDataUpdate;
		LoadingCtlManager loading = GameObject.Find("Common").GetComponentInChildren<LoadingCtlManager>();
		object light = Inner.Get(loading, "_connectingLight");
		BoxCollider blocker = GameObject.Find("Common").GetComponent<BoxCollider>();
		bool blocked = blocker.enabled;
		// The menu root that the sub scene's start takes MenuCmn from, with the title link and the parts that the
		// menu's setup finds up to the leader and the announce panel, which the episode page's step plays; the Common
		// scene's loading light that the event list puts on its banners; the story title that the start loads; and
		// the panels that the start finds under the story root, with the event list's and the episode page's parts.
		GameObject menu = new GameObject("MenuCmn", typeof(MenuCmn), typeof(CharacterCmn)), scene = new GameObject("Story"), title = new GameObject("Story_TitleName");
		string announce = MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel", leader = MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01/";
		foreach (string path in new[] { MenuCmnConst.kAnchorBottom + "/MenuCmn_FooterPanel/Ctrl_FooterPanel", MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title",
			MenuCmnConst.kAnchorCenter + "/MenuCmn_Card", announce + "/Ctrl_Announce/AnnouncePanel/Ctrl_Announce" })
		{
			Game.At(menu, path);
		}
		Game.At(menu, announce, typeof(Animator));
		Game.At(menu, announce + "/Ctrl_Announce/AnnouncePanel/Ctrl_Announce/LabelS_Announce", typeof(UILabel));
		Game.At(menu, leader, typeof(Animator));
		Game.At(menu, leader + "Ctrl_Chr", typeof(Ctrl_Chr), typeof(Scenes.Menu.MenuButtonClickAction), typeof(BoxCollider));
		Game.At(menu, leader + "Ctrl_Chr/Img_Chr", typeof(UITexture));
		Game.At(menu, leader + "Ctrl_Chr/Img_ChrShadow", typeof(UITexture));
		Game.At(menu, leader + "Ctrl_Chr/Img_Chr_Face", typeof(UISprite));
		Game.At(menu, leader + "Ctrl_Fuki01Pos/Ctrl_Fuki01", typeof(Animator));
		Game.At(menu, leader + "Ctrl_Fuki01Pos/Ctrl_Fuki01/LabelS_Message", typeof(UILabel));
		Inner.Set(loading, "_connectingLight", new GameObject("Loading_ConnectingLight"));
		Resources.assets["Data/UI/Story/Story_TitleName"] = title;
		Game.At(title, "TtileEvent");
		const string kTop = "UI Root/UICamera/AnchorRightTop/", kList = kTop + "Story_Event1_New/", kPage = kTop + "Story_Event2_New/";
		foreach (string panel in new[] { "Sel", "Main0", "Main1", "Main2", "Main2_2nd", "Love1", "Love2", "Love3", "Love2_Kids", "Event1_New", "Event2_New" })
		{
			Game.At(scene, kTop + "Story_" + panel, typeof(Animator));
		}
		foreach (string path in new[] { "Story_Event_Panel/Ctrl_Panel/Story_Event_Panel/Img_Banner", "Story_Love_Panel", "Story_Main_Panel", "Story_Main_Panel_2nd",
			"Story_Sel/Ctrl_BtnMain", "Story_Sel/Ctrl_BtnLove", "Story_Sel/Ctrl_BtnEvent", "Story_Event2_New/Ctrl_Panel/Img_Banner", "Story_Event2_New/Parts/Obj_01/Ctrl_Buy" })
		{
			Game.At(scene, kTop + path, path.EndsWith("Img_Banner") ? new[] { typeof(UITexture) } : new Type[0]);
		}
		Game.At(scene, kTop + "Story_Event1_New", typeof(BoxCollider));
		Game.At(scene, kList + "Parts/Obj_01/Panel");
		Game.At(scene, kList + "Parts/Obj_01/Ctrl_Banner/Img_Banner", typeof(UITexture));
		Game.At(scene, kList + "Parts/Obj_01/Ctrl_Info/Info_Panel", typeof(UISprite));
		Game.At(scene, kList + "Parts/Obj_01/Ctrl_Info/ValuePanel/Label_EventOpenNum", typeof(UILabel));
		Game.At(scene, kList + "Ctrl_ScrollView/ScrollView", typeof(UIPanel));
		Game.At(scene, kList + "Ctrl_ScrollView/ScrollView/Ctrl_Link", typeof(UIGrid));
		Game.At(scene, kList + "Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj");
		Game.At(scene, kPage + "Ctrl_Disk/Panel/Label_Value", typeof(UILabel));
		Game.At(scene, kPage + "Parts/Obj_01/Ctrl_Label", typeof(PrideRia.UILabelColorContainerMaster)).GetComponent<PrideRia.UILabelColorContainerMaster>().UILabelColor = new PrideRia.UILabelColorContainer.UILabelColors[0];
		Game.At(scene, kPage + "Parts/Obj_01/Ctrl_Label/LabelS_EpisodeNum", typeof(UILabel));
		Game.At(scene, kPage + "Parts/Obj_01/Ctrl_Panel", typeof(PrideRia.WidgetColorContainerMaster)).GetComponent<PrideRia.WidgetColorContainerMaster>().WidgetColor = new Color[0];
		Game.At(scene, kPage + "Ctrl_ScrollView/ScrollView", typeof(UIScrollView));
		Game.At(scene, kPage + "Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj");
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// Event 40 is on sale with two episodes; the first is held. No other event is held, for the menu's event clock.
				BasicMaster master = DataManager.basicInfoData.master;
				(master.m_event_jack, master.m_event_group_fes) = (new Dictionary<string, EventJackInfoData>(), new Dictionary<string, EventGroupFestivalInfoData>());
				(master.m_event_tour, master.m_event_bingo) = (new Dictionary<string, EventTourInfoData>(), new Dictionary<string, EventBingoInfoData>());
				master.m_story_event = JsonMapper.ToObject<Dictionary<string, EventStoryListData>>("{\"40\":{\"story_event_id\":40,\"sale_flag\":1}}");
				master.m_story_event_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, EventStoryEpisodeListData>>>("{\"40\":{\"1\":{},\"2\":{}}}");
				DataManager.userData.u_story_event_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, UserEventStoryData>>>("{\"40\":{\"1\":{\"clear_flag\":1}}}");
				server.On("/api/shop/storyevent.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":70},\"u_story_event_episode_event_point\":{\"40\":{\"2\":{\"story_event_id\":40}}}}");
				// The menu's setup; the sub scene's start as SubMenuBase.Start runs it, with its panels' animations; then
				// the event list as the event chapter step builds it.
				Game.Frames(1);
				try
				{
					Inner.Call(menu.GetComponent<MenuCmn>(), "app1stSetup");
				}
				catch (TargetInvocationException)
				{
					// The setup stops at the status panel, which is not handed in; the leader and the announce panel are made before it.
				}
				Story story = scene.AddComponent<Story>();
				Assert.True(Game.RunUntil(() => story.status == Scenes.Menu.SubMenuBase.kStatus._kReady && story.isAllAnmEnd()));
				Inner.Call(story, "makeEventList");
				GameObject row = scene.transform.Find(kList + "Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj(Clone)").gameObject;
				Assert.Equal("Story_InfoPanel02", row.transform.Find("Obj_01/Ctrl_Info/Info_Panel").GetComponent<UISprite>().spriteName);
				// The event's row opens its episode page: episode 2 is for sale, episode 1 held.
				row.SendMessage("OnClick");
				Transform rows = scene.transform.Find(kPage + "Ctrl_ScrollView/ScrollView/Ctrl_Link");
				Func<string> page = () => string.Join(",", rows.Cast<Transform>().Where(r => r.name != "Link_Obj")
					.Select(r => r.Find("Obj_01/Ctrl_Label/LabelS_EpisodeNum").GetComponent<UILabel>().text + (r.Find("Obj_01/Ctrl_Buy").gameObject.activeSelf ? " for sale" : "")));
				Assert.True(Game.RunUntil(() => page() == "2 for sale,1" && story.isAllAnmEnd() && !blocker.enabled));

				// Episode 2's row asks in its window; its yes asks the menu's loop for the open step, which runs here as that loop runs it.
				rows.Cast<Transform>().First(r => r.name != "Link_Obj").gameObject.SendMessage("OnClick");
				dialogs.Press("EventOpen", "02:Yes");
				Assert.True((bool)Inner.Get(story, "_comFlag") && (bool)Inner.Get(story, "_episodeOpenFlag"));
				story.StartCoroutine((IEnumerator)Inner.Call(story, "episodeOpenConnect", (Action<ErrorObject>)(e => { })));
				Assert.True(Game.RunUntil(() => DataManager.userData.u_story_event_episode["40"].ContainsKey("2")));
				Assert.Equal("{\"story_event_id\":40,\"story_event_episode_id\":2}", Assert.Single(server.requests).body);
				Assert.Equal(70, DataManager.userStatus.disc_free);
				Assert.Equal(1, DataManager.userData.u_story_event_episode["40"]["1"].clear_flag);

				// The success window's OK: the page is made again with both episodes held, the discs left and the touch given back.
				Assert.True(blocker.enabled);
				dialogs.Press("EventOpenSucces", "01:Ok");
				Assert.True(Game.RunUntil(() => page() == "2,1" && story.isAllAnmEnd() && !blocker.enabled));
				Assert.Equal("70", scene.transform.Find(kPage + "Ctrl_Disk/Panel/Label_Value").GetComponent<UILabel>().text);
				Assert.Equal("Story_InfoPanel01", row.transform.Find("Obj_01/Ctrl_Info/Info_Panel").GetComponent<UISprite>().spriteName);
			}
		}
		finally
		{
			(StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData) = (picked[0], picked[1], picked[2]);
			MenuCmn.newfooterDataUpdate = footer;
			Inner.Set(loading, "_connectingLight", light);
			blocker.enabled = blocked;
			Resources.assets.Remove("Data/UI/Story/Story_TitleName");
			UnityEngine.Object.Destroy(scene);
			UnityEngine.Object.Destroy(menu);
			UnityEngine.Object.Destroy(title);
			Game.Frames(2);
		}
	}
}
