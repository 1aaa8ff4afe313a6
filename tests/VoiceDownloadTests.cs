/*
 * Two tests run the resource manager and the user voice policy against a small resource list built
 * by hand, then put back the shared static state they replaced. The first builds the per-character
 * voice list and collects one character's home-voice sheets. It then downloads them from a local
 * server into the md5-named voice folder and checks that the saved policy marks them wanted, and
 * unwanted again after deletion. The second writes sheets straight to disk to show that a song
 * counts as present only when both its .acb and .awb exist.
 */
using System.Collections.Generic;
using System.IO;
using Common.Data.Client;
using Common.Data.Server;
using LitJson;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class VoiceDownloadTests
{
	/// <summary>
	/// Both the static info's resource base and the local server use this host, so the first test's
	/// downloads are answered locally.
	/// </summary>
	const string kHost = "https://res.example";

	/// <summary>Voice and sound sheets (type 4) keep their own names on disk, under an md5 folder.</summary>
	static string Local(string name)
	{
		return Application.persistentDataPath + "/" + Util.cnvMd5("voice") + "/" + name;
	}

	[Fact]
	public void AHomeVoiceDownloadFetchesTheCharactersSheetsAndMarksThePolicy()
	{
		Game.Start();
		ResourceListJsonData keepList = ResourceManager.resourceListJsonData;
		StaticInfoData keepStatic = DataManager.staticInfoData;
		DataManager.staticInfoData = new StaticInfoData { base_url_resource = kHost + "/" };
		ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>("{\"j\":{"
			+ "\"Sound004_005_004.acb\":{\"a\":\"voice\",\"b\":16,\"c\":4,\"d\":6,\"e\":1,\"f\":5,\"g\":1},"
			+ "\"Sound004_005_004.awb\":{\"a\":\"voice\",\"b\":24,\"c\":4,\"d\":6,\"e\":1,\"f\":5,\"g\":1},"
			+ "\"Sound001_02_005_005.acb\":{\"a\":\"voice\",\"b\":8,\"c\":4,\"d\":7,\"e\":1,\"f\":5,\"g\":1},"
			+ "\"Sound004_006_004.acb\":{\"a\":\"voice\",\"b\":8,\"c\":4,\"d\":6,\"e\":1,\"f\":6,\"g\":1}}}");
		// Clears any character voice list left from earlier use, so the list is rebuilt from the
		// four entries above.
		ResourceManager.releaseCharaAnyVoiceList();
		bool built = false;
		ResourceManager.createCharaAnyVoiceList(() => built = true);
		Assert.True(Game.RunUntil(() => built));
		// The voice prompt was answered; characters new to the policy take the last chosen actions (2: not downloaded).
		DataManager.userPolicyLoad();
		VoiceDownload voice = DataManager.userPolicyData.voice;
		(byte, byte, byte) keepPolicy = (voice.policyDecision, voice.finalHomeStoryVoiceCtrlAction, voice.finalIngameVoiceCtrlAction);
		(voice.policyDecision, voice.finalHomeStoryVoiceCtrlAction, voice.finalIngameVoiceCtrlAction) = ((byte)1, (byte)2, (byte)2);
		// Removing characters 5 and 6 from the policy makes them new to it, so the update gives
		// them the last chosen actions set just above.
		voice.charaVoice?.Remove("5");
		voice.charaVoice?.Remove("6");
		DataManager.userPolicyCharaDataUpdate();
		Assert.False(VoiceCtlManager.isHomeVoiceExists(5));

		EachTimeDownLoadCtl eachTime = new EachTimeDownLoadCtl();
		bool made = false;
		ResourceManager.charaHomeVoiceDataCreate(5, eachTime, () => made = true);
		Assert.True(Game.RunUntil(() => made));
		// Of the four sheets, only the Sound004_005_004 pair lands in category 6. The entry with d
		// 7 and the one with f 6 are left out.
		Assert.Equal(new[] { "Sound004_005_004.acb", "Sound004_005_004.awb" }, eachTime.category(6).path);
		ResourceManager.charaVoiceDownloadListCreate(eachTime, new List<int> { 6 });
		// The two sheets' sizes, 16 + 24, give the 40 bytes counted for download.
		Assert.Equal(2u, ResourceManager.downloadCount);
		Assert.Equal(40u, ResourceManager.downloadSize);

		using (LocalServer server = new LocalServer(kHost))
		{
			server.On("/bin5finalfix/voice/Sound004_005_004.acb", new byte[16]);
			server.On("/bin5finalfix/voice/Sound004_005_004.awb", new byte[24]);
			bool done = false;
			ResourceManager.download(() => done = true, e => { }, size => { });
			Assert.True(Game.RunUntil(() => done));
		}
		Assert.Equal(24, new FileInfo(Local("Sound004_005_004.awb")).Length);
		Assert.True(VoiceCtlManager.isHomeVoiceExists(5));
		// Only home voices were fetched, so character 5's in-game voices are still missing.
		Assert.False(VoiceCtlManager.isIngameVoiceExists(5));

		// The window saves a home-only download as this character's home voices allowed.
		DataManager.selectCharaHomeStoryDownloadIngameNochangePolisyUpdate(5);
		DataManager.userPolicyLoad();
		Assert.True(DataManager.isHomeStoryVoiceDownload(ResourceManager.resourceListJsonData.j["Sound004_005_004.acb"]));
		Assert.False(DataManager.isIngameVoiceDownload(ResourceManager.resourceListJsonData.j["Sound001_02_005_005.acb"]));
		Assert.Equal(2, DataManager.userPolicyData.voice.charaVoice["6"].homeStoryVoiceSts);
		Assert.Equal(2, DataManager.userPolicyData.voice.finalHomeStoryVoiceCtrlAction);

		// Deleting lists the sheets on disk, and the policy marks them no longer wanted.
		EachTimeDownLoadCtl deleting = new EachTimeDownLoadCtl();
		made = false;
		ResourceManager.charaHomeVoiceDeleteDataCreate(5, deleting, () => made = true);
		Assert.True(Game.RunUntil(() => made));
		// Deletion lists full local paths, while the download list holds bare names.
		Assert.Equal(new[] { Local("Sound004_005_004.acb"), Local("Sound004_005_004.awb") }, deleting.category(6).path);
		DataManager.selectCharaHomeStoryNonDownloadIngameNochangePolisyUpdate(5);
		Assert.False(DataManager.isHomeStoryVoiceDownload(ResourceManager.resourceListJsonData.j["Sound004_005_004.acb"]));

		// Later tests see the original resource list, static info and policy again. Characters 5
		// and 6 are dropped once more before the policy is saved.
		ResourceManager.releaseCharaAnyVoiceList();
		ResourceManager.resourceListJsonData = keepList;
		DataManager.staticInfoData = keepStatic;
		voice = DataManager.userPolicyData.voice;
		(voice.policyDecision, voice.finalHomeStoryVoiceCtrlAction, voice.finalIngameVoiceCtrlAction) = keepPolicy;
		voice.charaVoice.Remove("5");
		voice.charaVoice.Remove("6");
		DataManager.userPolicyUpdate();
	}

	[Fact]
	public void ASongCountsAsDownloadedOnlyWithBothItsSheets()
	{
		Game.Start();
		ResourceListJsonData keepList = ResourceManager.resourceListJsonData;
		// Song name id 10012 plays the sheet Sound003_01_100_001 (.acb and .awb).
		ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>("{\"j\":{"
			+ "\"Sound003_01_100_001.acb\":{\"a\":\"voice\",\"b\":16,\"c\":4,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Sound003_01_100_001.awb\":{\"a\":\"voice\",\"b\":32,\"c\":4,\"d\":0,\"e\":1,\"f\":0,\"g\":1}}}");
		// The md5 voice folder may not exist yet, so it is created before the sheet is written
		// into it.
		Directory.CreateDirectory(Application.persistentDataPath + "/" + Util.cnvMd5("voice"));
		File.WriteAllBytes(Local("Sound003_01_100_001.acb"), new byte[16]);
		Assert.False(ResourceManager.ingameMusicFileCheck("10012"));
		// What the download window is opened for: the missing .awb alone.
		ResourceManager.musicDownLoadListInit();
		ResourceManager.musicDownLoadListAdd(10012u);
		// The result is 32, the .awb alone; the 16-byte .acb already on disk is not counted.
		Assert.Equal(32u, ResourceManager.musicDownLoadReady());
		Assert.Equal(1u, ResourceManager.downloadCount);

		// With both there, nothing is fetched and the caller goes on at once.
		File.WriteAllBytes(Local("Sound003_01_100_001.awb"), new byte[32]);
		Assert.True(ResourceManager.ingameMusicFileCheck("10012"));
		bool? ready = null;
		// The callback has already run with true when the call returns, since nothing needs
		// fetching.
		ResourceManager.openIngameMusicDownloadWindow(10012, ok => ready = ok);
		Assert.True(ready);
		Assert.Equal(0u, ResourceManager.downloadCount);
		// Only the resource list is put back; both sheets stay in the voice folder.
		ResourceManager.resourceListJsonData = keepList;
	}
}
