/*
 * Checks three things about the player's options: options saved when the option screen closes
 * survive a reload, the setting pass sets the live volumes once for this version, and the
 * terms-of-use entry opens its web view on the rules address. The option tests keep a JSON copy of
 * the options and write it back at the end. The terms test puts back the static info in a finally
 * block. This keeps the shared game state the same for the tests that follow.
 */
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using LitJson;
using Scenes.Common;
using Scenes.Menu.SubMenu.Etc;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void OptionsSavedOnLeavingTheScreenComeBackAfterAReload()
	{
		Game.Start();
		// The copy is serialized rather than referenced because the fields below are changed on
		// the live object; the restore rebuilds a separate object from this text.
		string keep = JsonMapper.ToJson(DataManager.optionData);
		DataManager.optionData.textSpeed = 3;
		DataManager.optionData.liveFpsSetting = 1;
		DataManager.optionData.bgmVolume = 0.4;
		DataManager.optionData.inGameAdjust = -0.05;
		// The option screen saves as it leaves (its out animation needs the Etc screen, which is not here).
		GameObject screen = new GameObject("Etc03Option");
		Etc03Option option = screen.AddComponent<Etc03Option>();
		// The coroutine is started and the screen destroyed with no frame run in between. The
		// reload below can therefore only see the new values if the save happens in the part of
		// etcSubTerminate that runs at once.
		option.StartCoroutine(option.etcSubTerminate());
		Object.Destroy(screen);

		// textSpeed is changed in memory after the save, so the assert of 3 proves optionLoad
		// replaced it from storage rather than leaving the in-memory value.
		DataManager.optionData.textSpeed = 1;
		DataManager.optionLoad();
		Assert.Equal(3, DataManager.optionData.textSpeed);
		Assert.Equal(1, DataManager.optionData.liveFpsSetting);
		Assert.Equal(0.4, DataManager.optionData.bgmVolume);
		Assert.Equal(-0.05, DataManager.optionData.inGameAdjust);

		// Writes the original options back and saves them, so the stored file doesn't carry this
		// test's values into later tests.
		DataManager.optionData = JsonMapper.ToObject<OptionData>(keep);
		DataManager.optionUpdate();
	}

	[Fact]
	public void TheFirstStartOfThisVersionSetsTheLiveVolumesOnce()
	{
		Game.Start();
		string keep = JsonMapper.ToJson(DataManager.optionData);
		// With dataUpdateOption at 0 the pass treats this version's update as not yet done; the
		// wait below ends when it flips to 1.
		DataManager.optionData.dataUpdateOption = 0;
		DataManager.optionData.bgmLiveVolume = 1;
		DataManager.optionData.voiceLiveVolume = 0.2;
		DataManager.optionData.bgmVolume = 0.3;
		// Saved before the pass runs, so the pass meets these values whether it reads memory or
		// storage.
		DataManager.optionUpdate();

		// The setting pass every scene runs first, up to the options.
		GameObject setting = new GameObject("SettingPass");
		IchuSetting pass = setting.AddComponent<IchuSetting>();
		pass.StartCoroutine(pass.iChuSettingFunc());
		Assert.True(Game.RunUntil(() => DataManager.optionData.dataUpdateOption == 1));
		Object.Destroy(setting);
		// One frame lets the destroyed pass object go away before the options are read back from
		// storage, so the asserts test what was saved, not just memory.
		Game.Frames(1);
		DataManager.optionLoad();
		Assert.Equal(1, DataManager.optionData.dataUpdateOption);
		// Both live volumes go from 1 and 0.2 to 0.75, while bgmVolume keeps its 0.3: only the
		// live volumes are set.
		Assert.Equal(0.75, DataManager.optionData.bgmLiveVolume);
		Assert.Equal(0.75, DataManager.optionData.voiceLiveVolume);
		Assert.Equal(0.3, DataManager.optionData.bgmVolume);

		DataManager.optionData = JsonMapper.ToObject<OptionData>(keep);
		DataManager.optionUpdate();
	}

	[Fact]
	public void TheTermsOfUseEntryShowsTheTermsOfUseInItsWindow()
	{
		Game.Start();
		StaticInfoData staticInfo = DataManager.staticInfoData;
		GameObject screen = new GameObject("Etc");
		try
		{
			using (Dialogs windows = new Dialogs())
			{
				windows.WebView();
				DataManager.staticInfoData = new StaticInfoData { url_top = "https://top.example/", url_rules = "https://rules.example/" };
				// Etc is present for the agreement screen to find but disabled, so Unity runs
				// neither its Start nor its Update.
				screen.AddComponent<Etc>().enabled = false;
				Etc10Agreement agreement = screen.AddComponent<Etc10Agreement>();
				Game.Frames(1);
				agreement.StartCoroutine(agreement.etcSubInit());
				Game.Frames(2);
				agreement.StartCoroutine(agreement.etcSubMain());
				windows.Opened("Etc");
				// Single() also requires exactly one web view; its address must be url_rules, not
				// url_top.
				Assert.Equal("https://rules.example/", Object.FindObjectsOfType<WebViewObject>().Single().url);
				WindowManager.close("Etc");
			}
		}
		finally
		{
			// Runs even when an assert fails, so the static info and the screen never leak into
			// the next test.
			DataManager.staticInfoData = staticInfo;
			Object.Destroy(screen);
			Game.Frames(2);
		}
	}
}
