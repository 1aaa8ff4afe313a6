/*
 * Drives the resource download path against a LocalServer at kHost. Each test saves the static
 * ResourceManager and DataManager state it overwrites and points base_url_resource at kHost. It
 * then loads a resource list, places files under persistentDataPath and runs frames with
 * Game.RunUntil until the callbacks fire. A list-creating call must run before a download, because
 * downloadCount and downloadSize come from it. The tests cover fetching the list after a 504 and a
 * retry, what the download skips, writes and deletes, the DL screen up to its close button, repair
 * size checks, and restoring a bundle header from its two-letter mark.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Common.Data.Client;
using Common.Data.Server;
using LitJson;
using Scenes.Common;
using UnityEngine;
using Xunit;
using Zalraria.lormedex;

public class DataDownloadTests
{
	const string kHost = "https://res.example";

	/// <summary>Where the code keeps a listed file: md5 folder names, and an md5 file name but for type 4 and 104.</summary>
	static string Local(string folder, string name, bool md5Name = true)
	{
		return Application.persistentDataPath + "/" + Util.cnvMd5(folder) + "/" + (md5Name ? Util.cnvMd5(name) : name);
	}

	static void Put(string path, int size)
	{
		// WriteAllBytes does not create folders, so the md5 folder is made first; the file is all
		// zeros because only its length is compared.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, new byte[size]);
	}

	[Fact]
	public void TheResourceListDecidesWhatIsFetchedAndTheDownloadWritesIt()
	{
		Game.Start();
		ResourceListJsonData keepList = ResourceManager.resourceListJsonData;
		StaticInfoData keepStatic = DataManager.staticInfoData;
		BasicInfoData keepBasic = DataManager.basicInfoData;
		RequiredInfoData required = DataManager.requiredInfoData;
		(ushort revision, byte lost) keepRequired = (required.revisionResource, required.lostFileCheck);
		DataManager.staticInfoData = new StaticInfoData { base_url_resource = kHost + "/" };
		DataManager.basicInfoData = null;
		required.revisionResource = 1;
		required.lostFileCheck = 0;
		// The sealed master's length is listed as its size b, so the fetched file matches the
		// list.
		byte[] master = new iChuCryptogram().cryptStr("{\"m_song\":1}");
		// A newer master, a missing and a present texture, a development-only file and a withdrawn one (d 255).
		string list = "{\"j\":{"
			+ "\"Master01.bin\":{\"a\":\"master\",\"b\":" + master.Length + ",\"c\":1,\"d\":0,\"e\":1,\"f\":0,\"g\":2},"
			+ "\"Tex001.ab\":{\"a\":\"tex\",\"b\":64,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Tex002.ab\":{\"a\":\"tex\",\"b\":32,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Dev001.ab\":{\"a\":\"tex\",\"b\":16,\"c\":3,\"d\":0,\"e\":0,\"f\":0,\"g\":1},"
			+ "\"Old001.ab\":{\"a\":\"tex\",\"b\":8,\"c\":3,\"d\":255,\"e\":1,\"f\":0,\"g\":1}}}";
		// Tex002 is already present at its listed 32 bytes, so it is not fetched. Old001 is
		// present so that its removal can be checked.
		Put(Local("tex", "Tex002.ab"), 32);
		Put(Local("tex", "Old001.ab"), 8);
		using (LocalServer server = new LocalServer(kHost))
		{
			// The list is not there yet: the request fails with the code's transport error.
			Game.NetworkFree();
			ErrorObject failed = null;
			bool got = false;
			// No route is registered yet, so the request ends in the error callback instead of the
			// success one.
			NetworkManager.resourceDownLoad(ConstManager.kResourceList, bin =>
			{
				ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>(new iChuCryptogram().decryptStr(bin));
				got = true;
			}, e => failed = e);
			Assert.True(Game.RunUntil(() => failed != null));
			Assert.Equal(504, failed.errorType);
			Assert.False(got);

			// Retried as the error window's button does, now that the host has it.
			server.On("/bin5finalfix/aResourceList.bin", new iChuCryptogram().cryptStr(list));
			// retryIdentity sends the failed request again; the wait also needs the network to be
			// idle before the next step.
			NetworkManager.retryIdentity();
			Assert.True(Game.RunUntil(() => got && !NetworkManager.isNetworkActive()));

			bool listed = false;
			// Counted: Master01, Tex001 (missing) and the withdrawn Old001. Tex002 matches its
			// size and Dev001 has e 0, so neither is counted. That gives 3 files of master.Length
			// + 64 + 8 bytes.
			ResourceManager.downloadFileListCreateCoroutine(() => listed = true);
			Assert.True(Game.RunUntil(() => listed));
			Assert.Equal(3u, ResourceManager.downloadCount);
			Assert.Equal((uint)master.Length + 64 + 8, ResourceManager.downloadSize);

			server.On("/bin5finalfix/master/Master01.bin", master);
			server.On("/bin5finalfix/tex/Tex001.ab", Enumerable.Repeat((byte)7, 64).ToArray());
			bool done = false;
			uint counted = 0;
			// The third callback adds up the sizes reported as progress; the sum is checked after
			// two more frames.
			ResourceManager.download(() => done = true, e => { }, size => counted += size);
			Assert.True(Game.RunUntil(() => done));
			Game.Frames(2);
			// The progress total equals downloadSize, so Old001's 8 bytes are reported even though
			// it is deleted and never requested.
			Assert.Equal((uint)master.Length + 64 + 8, counted);
			// The master is kept through ES2 under its local path plus kEasySave2Setting as the
			// decrypted text, not as the sealed bytes.
			Assert.Equal("{\"m_song\":1}", ES2.Load<string>(Local("master", "Master01.bin") + ConstManager.kEasySave2Setting));
			Assert.Equal(64, new FileInfo(Local("tex", "Tex001.ab")).Length);
			Assert.False(File.Exists(Local("tex", "Old001.ab")));
			// server.requests records every path asked for; none of the three skipped entries may
			// appear there.
			Assert.DoesNotContain(server.requests, r => r.path.EndsWith("Tex002.ab") || r.path.EndsWith("Dev001.ab") || r.path.EndsWith("Old001.ab"));
		}
		ResourceManager.resourceListJsonData = keepList;
		DataManager.staticInfoData = keepStatic;
		DataManager.basicInfoData = keepBasic;
		(required.revisionResource, required.lostFileCheck) = keepRequired;
	}

	[Fact]
	public void TheDownloadScreenShowsItsCloseButtonOnceTheFilesAreIn()
	{
		Game.Start();
		ResourceListJsonData keepList = ResourceManager.resourceListJsonData;
		StaticInfoData keepStatic = DataManager.staticInfoData;
		BasicInfoData keepBasic = DataManager.basicInfoData;
		LowFrequencyData keepLow = DataManager.lowFrequencyData;
		RequiredInfoData required = DataManager.requiredInfoData;
		(ushort revision, byte lost) keepRequired = (required.revisionResource, required.lostFileCheck);
		DataManager.staticInfoData = new StaticInfoData { base_url_resource = kHost + "/" };
		DataManager.basicInfoData = null;
		DataManager.lowFrequencyData = JsonMapper.ToObject<LowFrequencyData>("{\"m_resource_scene\":{}}");
		required.revisionResource = 1;
		required.lostFileCheck = 0;
		ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>("{\"j\":{"
			+ "\"Dl001.ab\":{\"a\":\"dl\",\"b\":16,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1}}}");
		bool listed = false;
		uint countAtCallback = 0;
		// The count is read inside the callback, so it must already be set when the callback runs.
		ResourceManager.downloadFileListCreateCoroutine(() => { countAtCallback = ResourceManager.downloadCount; listed = true; });
		Assert.True(Game.RunUntil(() => listed));
		Assert.Equal(1u, ResourceManager.downloadCount);
		// The callback already sees the count.
		Assert.Equal(1u, countAtCallback);

		// The gage, its labels and animations, and the close button that the screen's start finds under its root.
		const string kGage = "UI Root/UICamera/AnchorCenter/DL_Gage/";
		// Game.At builds each path of the screen's hierarchy under this object, adding the given
		// component.
		GameObject scene = new GameObject("DL");
		foreach (string label in new[] { "Ctrl_Anim1/Label_Percent", "Ctrl_Anim1/Label_Byte" })
		{
			Game.At(scene, kGage + label, typeof(UILabel));
		}
		Game.At(scene, kGage + "Ctrl_Anim1/Gage", typeof(UISprite));
		Game.At(scene, kGage + "Ctrl_Anim1/LabelS_Finish");
		foreach (string anim in new[] { "Ctrl_Anim1", "Ctrl_Anim2", "Ctrl_Anim1/Ctrl_Ten", "Ctrl_Anim1/Ctrl_Star" })
		{
			Game.At(scene, kGage + anim, typeof(Animator));
		}
		GameObject close = Game.At(scene, kGage + "Ctrl_Anim2/Ctrl_BtnClose");
		Scens.DL.DL screen = scene.AddComponent<Scens.DL.DL>();
		// The screen's own steps only, its start and the main process that its fade-in starts.
		screen.enabled = false;
		// subStart runs before any server exists. subUpdateStart runs inside the server's scope,
		// so the Dl001 request can be answered.
		Inner.Call(screen, "subStart");
		try
		{
			using (LocalServer server = new LocalServer(kHost))
			{
				server.On("/bin5finalfix/dl/Dl001.ab", new byte[16]);
				Inner.Call(screen, "subUpdateStart");
				// The files come in, the gage leaves and the button frame comes in: then the close button waits for its tap.
				Assert.True(Game.RunUntil(() => close.GetComponent<Scenes.Menu.MenuButtonClickAction>() != null));
			}
			// The file is stored under md5 names for both folder and file, at the 16 bytes served.
			Assert.Equal(16, new FileInfo(Local("dl", "Dl001.ab")).Length);
		}
		finally
		{
			Object.Destroy(scene);
			ResourceManager.resourceListJsonData = keepList;
			DataManager.staticInfoData = keepStatic;
			DataManager.basicInfoData = keepBasic;
			DataManager.lowFrequencyData = keepLow;
			(required.revisionResource, required.lostFileCheck) = keepRequired;
			// After the fields are restored, requiredInfoUpdate is called and two frames run
			// before the test ends.
			DataManager.requiredInfoUpdate();
			Game.Frames(2);
		}
	}

	[Fact]
	public void RepairFetchesMissingFilesAndFilesOfAnotherSize()
	{
		Game.Start();
		ResourceListJsonData keepList = ResourceManager.resourceListJsonData;
		ResourceListJsonData keepRequired = ResourceManager.requiredListJsonData;
		ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>("{\"j\":{"
			+ "\"Rep001.ab\":{\"a\":\"rep\",\"b\":12,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Rep002.ab\":{\"a\":\"rep\",\"b\":12,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Rep003.bin\":{\"a\":\"rep\",\"b\":12,\"c\":1,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Rep004.ab\":{\"a\":\"rep\",\"b\":20,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Rep005.acb\":{\"a\":\"rep\",\"b\":40,\"c\":4,\"d\":0,\"e\":1,\"f\":0,\"g\":1}}}");
		// Rep001 is 10 bytes against 12 listed, so it is fetched. Rep002 matches and is skipped.
		// Rep003 is type 1 and not measured, so it is skipped although it is 5 bytes. Rep004 is
		// missing and fetched. Rep005 is type 4, stored under its plain name at 39 against 40, and
		// fetched. That makes 3 files of 12 + 20 + 40 = 72 bytes.
		Put(Local("rep", "Rep001.ab"), 10);
		Put(Local("rep", "Rep002.ab"), 12);
		Put(Local("rep", "Rep003.bin"), 5);
		Put(Local("rep", "Rep005.acb", false), 39);
		bool listed = false;
		ResourceManager.recoveryFileListCreate(() => listed = true);
		Assert.True(Game.RunUntil(() => listed));
		// Rep001 and Rep005 are of another size, Rep004 is missing; the decrypted master Rep003 is not measured.
		Assert.Equal(3u, ResourceManager.downloadCount);
		Assert.Equal(12u + 20 + 40, ResourceManager.downloadSize);

		// The required files (font and the first sound sheet) are checked the same way, on the list thread.
		ResourceManager.requiredListJsonData = JsonMapper.ToObject<ResourceListJsonData>("{\"j\":{"
			+ "\"Font.ab\":{\"a\":\"required\",\"b\":30,\"c\":104,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Sound001_01_001_001.acb\":{\"a\":\"required\",\"b\":30,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1},"
			+ "\"Sound001_01_001_001.awb\":{\"a\":\"required\",\"b\":50,\"c\":3,\"d\":0,\"e\":1,\"f\":0,\"g\":1}}}");
		// Font.ab is type 104, so it sits under its plain name; at 30 bytes it matches and is
		// skipped. The acb is 29 against 30 and the awb is missing, so the count is 2 and the size
		// 30 + 50.
		Put(Local("required", "Font.ab", false), 30);
		Put(Local("required", "Sound001_01_001_001.acb"), 29);
		listed = false;
		uint sizeAtCallback = 0;
		ResourceManager.requiredFileListCreate(() => { sizeAtCallback = ResourceManager.downloadSize; listed = true; });
		// SpinWait polls for up to 5000 ms without running frames, because this list completes on
		// its own thread instead of in the frame loop.
		Assert.True(SpinWait.SpinUntil(() => listed && ResourceManager.downloadCount == 2, 5000));
		Assert.Equal(30u + 50, ResourceManager.downloadSize);
		// The caller reads the size once its callback has run.
		Assert.Equal(30u + 50, sizeAtCallback);
		ResourceManager.resourceListJsonData = keepList;
		ResourceManager.requiredListJsonData = keepRequired;
	}

	[Theory]
	[InlineData("sF", "UnityFS", 26)]
	[InlineData("ru", "UnityRaw", 28)]
	[InlineData("wu", "UnityWeb", 28)]
	[InlineData("Un", "Un", 0)]
	public void ABundleGetsItsHeaderBackByItsTwoLetterMark(string mark, string header, int headerLength)
	{
		// Example: mark "sF" followed by bytes 1 to 40 makes 42 bytes. The result must start with
		// "UnityFS", and from offset 26 on it must equal the input.
		byte[] data = Encoding.ASCII.GetBytes(mark).Concat(Enumerable.Range(1, 40).Select(i => (byte)i)).ToArray();
		// A copy is taken first, so the comparison still holds if the call writes into data
		// itself.
		byte[] before = (byte[])data.Clone();
		byte[] opened = ResourceManager.assetBundleDecryption(data);
		Assert.Equal(header, Encoding.ASCII.GetString(opened, 0, header.Length));
		// Only the header is written over; the bundle's own bytes after it stay.
		Assert.Equal(before.Skip(headerLength), opened.Skip(headerLength));
	}
}
