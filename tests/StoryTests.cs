using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
	public void TheStoryScenesEndReportsAFirstClearStoresItAndItsRewardsAndAnErrorLeavesItOpen()
	{
		Game.Start();
		int[] picked = { StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData };
		bool back = StoryRapData._storyBackFlag;
		byte growth = AdvRapData.growthMessage;
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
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

				// An error status is handed back for the way to the title, and the story stays open.
				Assert.Equal(452, Complete(scene, 3, 1, 40, 1).errorType);
				Assert.Equal("{\"story_event_id\":40,\"story_event_episode_id\":1}", server.requests[2].body);
				Assert.Equal(0, user.u_story_event_episode["40"]["1"].clear_flag);
				Assert.True(scene.adv._netFlag);
				// The error window that would end the request is the Common scene's, not written here.
				NetworkManager.forceDisConnect();
			}
		}
		finally
		{
			(StoryRapData._selectDistinctionData, StoryRapData._selectClassificationData, StoryRapData._selectChapterData, StoryRapData._selectStoryData) = (picked[0], picked[1], picked[2], picked[3]);
			StoryRapData._storyBackFlag = back;
			AdvRapData.growthMessage = growth;
		}
	}

	[Fact]
	public void TheStoryMenusEventOpenPaysAndAddsTheEpisodeToThoseHeld()
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		GameObject scene = new GameObject("Story");
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			{
				DataManager.userData.u_story_event_episode = JsonMapper.ToObject<Dictionary<string, Dictionary<string, UserEventStoryData>>>("{\"40\":{\"1\":{\"clear_flag\":1}}}");
				server.On("/api/shop/storyevent.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":70},\"u_story_event_episode_event_point\":{\"40\":{\"2\":{\"story_event_id\":40}}}}");
				// Episode 2 of event 40 as its row's tap picks it, and the step the menu's loop runs once the window's yes is pressed.
				Story story = scene.AddComponent<Story>();
				Inner.Set(story, "_selectEventStoryID", (ushort)40, "_selectEventStoryEpisodeID", (byte)2);
				story.StartCoroutine((IEnumerator)Inner.Call(story, "episodeOpenConnect", (Action<ErrorObject>)(e => { })));
				Assert.True(Game.RunUntil(() => DataManager.userData.u_story_event_episode["40"].ContainsKey("2")));
				Assert.Equal("{\"story_event_id\":40,\"story_event_episode_id\":2}", Assert.Single(server.requests).body);
				Assert.Equal(70, DataManager.userStatus.disc_free);
				Assert.Equal(1, DataManager.userData.u_story_event_episode["40"]["1"].clear_flag);
				// The success window is the Common scene's, not written here.
				NetworkManager.forceDisConnect();
			}
		}
		finally
		{
			UnityEngine.Object.Destroy(scene);
			Game.Frames(2);
		}
	}
}
