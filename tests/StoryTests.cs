using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Common.Adv;
using Common.Data.Client;
using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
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
		GC.SuppressFinalize(engine);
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
	public void CompletionIsReportedForEachStoryKindAndAnErrorStatusFails()
	{
		Game.Start();
		// An earlier test may have left its last request winding down.
		Game.NetworkFree();
		using (LocalServer server = new LocalServer())
		{
			string reply = "{\"status_code\":200,\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":1,\"num\":50,\"type\":2}}},\"item_save_info\":{}}";
			server.On("/api/story/main.json", reply).On("/api/story/love.json", reply);
			server.On("/api/story/event.json", r => (200, "{\"status_code\":452}"));
			MainStoryResultData main = null;
			LoveStoryResultData love = null;
			EventStoryResultData ev = null;
			ErrorObject failed = null;
			NetworkManager.mainStoryResultAccess(new mainStoryResultRequest(2, 5), d => main = d, e => failed = e);
			Assert.True(Game.RunUntil(() => main != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			NetworkManager.loveStoryResultAccess(new loveStoryResultRequest(7, 3, 2), d => love = d, e => failed = e);
			Assert.True(Game.RunUntil(() => love != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			Assert.Null(failed);
			Assert.Equal(50u, main.item_event_info.get_item_list["1"].num);
			Assert.NotNull(love.item_save_info);
			Assert.Equal("{\"story_chapter_id\":2,\"story_episode_id\":5}", server.requests[0].body);
			Assert.Equal("{\"chara_id\":7,\"cardgroup_id\":3,\"story_love_episode_id\":2}", server.requests[1].body);

			NetworkManager.eventStoryResultAccess(new eventStoryResultRequest(40, 1), d => ev = d, e => failed = e);
			Assert.True(Game.RunUntil(() => ev != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			Assert.Null(ev);
			Assert.Equal(452, failed.errorType);
			Assert.Equal("/api/story/event.json", server.requests[2].path);
		}
	}
}
