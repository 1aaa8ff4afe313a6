/*
 * Covers song select. It checks how the jacket list is built from the song masters against the
 * virtual clock, the player's rank and clears. It runs a whole jacket tap, from the LP window
 * through the support request to the hand-off to InGame. It checks that the footer's live mark
 * follows the rank. The static helpers at the end build the object paths the menu, song screen and
 * LP window look up, register fake downloaded bundles, and build song and difficulty masters
 * relative to Now. Each test keeps every static it touches and puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using Common.Scroll;
using PrideRia;
using Scenes.Bg;
using Scenes.Common;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Live;
using UnityEngine;
using Xunit;

public class SongSelectTests
{
	/// <summary>
	/// The fixed virtual now; Song's default open window runs from a year before it to a year
	/// after.
	/// </summary>
	static readonly DateTime Now = new DateTime(2017, 6, 14, 12, 0, 0);

	[Fact]
	public void SongListHoldsTheSongsAndDifficultiesOpenOnTheVirtualClock()
	{
		Game.Start();
		long clock = TimeManager.virtualNowTime();
		LowFrequencyData low = DataManager.lowFrequencyData;
		BasicInfoData basic = DataManager.basicInfoData;
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		try
		{
			// Sorts and gates: 102 sorts before 101. 103 opens a day after Now, 104 ended a day
			// before, and 105 needs rank 50 against the player's 10. Only 101 has more than one
			// difficulty.
			DataManager.lowFrequencyData = new LowFrequencyData
			{
				m_group = new Dictionary<string, GroupListData>(),
				m_song_normal = Songs(Song(101, 2), Song(102, 1), Song(103, 3, opens: Now.AddDays(1)), Song(104, 4, ends: Now.AddDays(-1)), Song(105, 5, rank: 50)),
				m_song_difficulty_normal = Difficulties((101, 4), (102, 1), (103, 1), (104, 1), (105, 1)),
			};
			DataManager.basicInfoData = new BasicInfoData
			{
				master = new BasicMaster
				{
					// Wednesday is closed for 201; 202 is open at noon only.
					m_song_special = Songs(Song(201, 1, week: "1110111"), Song(202, 2, hours: new string('0', 12) + "1" + new string('0', 11))),
					m_song_difficulty_special = Difficulties((201, 4), (202, 4)),
					m_song_guerrilla = Songs(Song(301, 3)),
					m_song_difficulty_guerrilla = Difficulties((301, 2)),
					m_song_event = new Dictionary<string, SpecialSongListData>(),
					m_song_difficulty_event = Difficulties(),
				},
				user = new UserData
				{
					u_status = new StatusInfoData { player_rank = 10 },
					// Easy of 101 is cleared, which opens its Normal; Hard waits for Normal.
					u_song = new Dictionary<string, Dictionary<string, SongListData>> { { "101", new Dictionary<string, SongListData> { { "1", new SongListData { clear_flag = 1 } } } } },
				},
			};
			// The virtual clock takes milliseconds since kEpochTime.
			TimeManager.virtualNowTimeSet((long)(Now - TimeManager.kEpochTime).TotalMilliseconds);
			// The new-song marks and the resource list (no music downloaded), as the title's data step loads them.
			DataManager.NewDataLoad();
			ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo>() };

			// Keyed first by list kind (1 normal, 2 special) and then by difficulty, each entry a
			// list of jackets.
			Dictionary<int, Dictionary<int, List<JacketData>>> list = DataManager.jacketListDic();
			// Worked case: of the five normal songs only 101 and 102 pass the date and rank
			// checks, ordered by sort_no, 1 then 2.
			Assert.Equal(new ushort[] { 102, 101 }, list[1][1].Select(j => j.songId));
			Assert.Equal(new ushort[] { 101 }, list[1][2].Select(j => j.songId));
			// A difficulty with no open song is null, not an empty list.
			Assert.Null(list[1][3]);
			// Specials list every difficulty they have; guerrilla songs join them, marked.
			Assert.Equal(new ushort[] { 202 }, list[2][4].Select(j => j.songId));
			Assert.Equal(new ushort[] { 202, 301 }, list[2][2].Select(j => j.songId));
			// Guerrilla song 301 has difficulties 1 and 2 and is listed after the special, with
			// its flag set.
			Assert.Equal(new[] { false, true }, list[2][2].Select(j => j.guerrillaFlg));
			// needLp comes from Difficulties: 5 LP a step, so Normal, step 2, is 10.
			Assert.Equal(10, list[1][2][0].needLp);

			// A day on, the song that opens then is listed too.
			TimeManager.virtualNowTimeSet((long)(Now.AddDays(2) - TimeManager.kEpochTime).TotalMilliseconds);
			// Two days on, 103 has opened and, with sort_no 3, comes last.
			Assert.Equal(new ushort[] { 102, 101, 103 }, DataManager.jacketListDic()[1][1].Select(j => j.songId));

		}
		finally
		{
			DataManager.lowFrequencyData = low;
			DataManager.basicInfoData = basic;
			ResourceManager.resourceListJsonData = resources;
			TimeManager.virtualNowTimeSet(clock);
		}
	}

	[Fact]
	public void TheJacketTapWantsTheLpThenAsksForTheSupportsAndTheStartButtonHandsThePickToInGame()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		long clock = TimeManager.virtualNowTime();
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		StageData stages = DataManager.stageData;
		string nextScene = MenuSceneInfo.nextScene;
		Live keepLive = EventRapData.liveObject;
		// Tuples keep the play and menu statics so finally can restore all of them in one
		// deconstructing assignment.
		var keepPlay = (InGameRapData.stageId, InGameRapData.liveKind, InGameRapData.eventType, InGameRapData.eventId, InGameRapData.saManager, EventRapData.sceneType);
		var keepMenu = (MenuCmn.subSceneChangeShop, MenuCmn.subSceneChangeShopMacaroon, MenuCmn.subSceneChangeLiveStart, MenuCmn.newfooterDataUpdate);
		GameObject menu = new GameObject("MenuCmn"), scene = new GameObject("Live"), bg = new GameObject("CommonBg");
		// The Common scene's fade layer, which the team page fades in with.
		GameObject common = GameObject.Find("Common");
		FadeManager fader = common.GetComponentInChildren<FadeManager>();
		object keepFade = Inner.Get(fader, "_fade");
		// The fade layer is built, then the fader's private Start is run again so it picks up the
		// new layer; its old _fade is kept to put back.
		Game.At(common, "UI Root/UICamera/FadeLayerSys00", typeof(GUITexture), typeof(Fade));
		Inner.Call(fader, "Start");
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				// Song 101 needs 15 LP at Easy; 102 needs 5 at Easy, where it is cleared, and 10 at Normal. The player has 10 LP.
				LowFrequencyData low = DataManager.lowFrequencyData;
				low.m_group = new Dictionary<string, GroupListData>();
				low.m_song_normal = Songs(Song(101, 1), Song(102, 2));
				low.m_song_difficulty_normal = Difficulties((101, 1), (102, 2));
				// Raised from the 5 that Difficulties gives, so 101 at Easy needs more LP than the
				// player's 10.
				low.m_song_difficulty_normal["101"]["1"].need_lp = 15;
				// Both supports in the server answer carry card 55, so the friend card handed to
				// play is expected to have chara_id 3.
				low.m_card["55"] = new CardListData { card_id = 55, chara_id = 3 };
				low.m_story_episode = new Dictionary<string, Dictionary<string, MainStoryEpisodeListData>>();
				BasicMaster master = DataManager.basicInfoData.master;
				// The chained assignment shares one empty dictionary among the three masters;
				// nothing here writes to it.
				master.m_song_difficulty_special = master.m_song_difficulty_guerrilla = master.m_song_difficulty_event = Difficulties();
				master.m_song_event = new Dictionary<string, SpecialSongListData>();
				NoCampaignEventOrLoveStory(master);
				// Clearing 102 at Easy opens its Normal, so 102 is the only song left at Normal.
				DataManager.userData.u_song["102"] = new Dictionary<string, SongListData> { { "1", new SongListData { clear_flag = 1 } } };
				// The only stage listed is number 3; the hand-off below is expected to carry
				// stageId 30.
				DataManager.stageData = new StageData { stageList = new Dictionary<string, StageStatus> { { "3", new StageStatus { stageNo = 3 } } } };
				TimeManager.virtualNowTimeSet((long)(Now - TimeManager.kEpochTime).TotalMilliseconds);
				// The downloaded jackets, the leader's picture and the stage backgrounds, with the atlas and backgrounds the screen takes out of them.
				ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo>() };
				// Jackets are registered with no asset; only the atlas and the backgrounds hand an
				// object in.
				Bundle("Jacket_00101.ab");
				Bundle("Jacket_00102.ab");
				Bundle("Chr02x_001_000.ab", "Chr021_001_000", new GameObject("Atlas", typeof(UIAtlas)));
				Bundle("MenuBg_1030.ab", "MenuBg_1030", new GameObject("MenuBg"));
				Bundle("MenuBg_1999.ab", "MenuBg_1999", new GameObject("MenuBg"));
				// Two support groups with one player each; the second player's name is the row
				// picked below.
				server.On("/api/game/support.json", "{\"status_code\":200,\"support_list\":{\"1\":{\"77\":{\"player_id\":77,\"player_name\":\"Rin\",\"friend_status\":1,\"card\":{\"card_id\":55,\"card_level\":30,\"skill_level\":2}}},"
					+ "\"2\":{\"91\":{\"player_id\":91,\"player_name\":\"Sou\",\"friend_status\":0,\"card\":{\"card_id\":55,\"card_level\":10,\"skill_level\":1}}}}}");

				MenuMarks(menu);
				LiveMarks(scene, bg);
				LpWindow();
				// Live is added after every path it looks up exists; the frame lets its Awake and
				// Start run.
				Live live = scene.AddComponent<Live>();
				Game.Frames(1);
				// As the menu starts it: its own setup, the screen's delegate and the screen's start.
				Inner.Call(menu.GetComponent<MenuCmn>(), "app1stSetup");
				live.getDelegateObject();
				live.subSceneStartFunc();
				// The screen is ready for taps once its status reaches the main loop.
				Assert.True(Game.RunUntil(() => live.status == SubMenuBase.kStatus._kMainLoop));
				GameObject tap = scene.transform.Find(kCenter + "Live_SelLvMark/Ctrl_Tap").gameObject;

				// 101 in the middle wants 15 LP: the LP window, and no request; its shut button closes it.
				tap.SendMessage("OnClick");
				// Exactly one dialog and the LP window fully open, while the empty request list
				// below shows the shortage was caught before any request.
				Assert.True(Game.RunUntil(() => AdvancedDialogManager.GetInstance().GetDialogCount() == 1 && WindowManager.isOpenEnd("lpWindow")));
				Assert.Empty(server.requests);
				dialogs.Press("lpWindow", "00:Shut");
				// The next tap waits until the window is gone and the menu no longer reports an
				// interrupt.
				Assert.True(Game.RunUntil(() => AdvancedDialogManager.GetInstance().GetDialogCount() == 0 && !menu.GetComponent<MenuCmn>().interruptFlg));

				// At Normal only 102 is open; its 10 LP are there, so the supports are asked for and listed.
				scene.transform.Find("UI Root/UICamera/AnchorRightBottom/Live_SelBtnLv").gameObject.SendMessage("OnClick");
				// Two frames let the level change settle before the jacket is tapped again.
				Game.Frames(2);
				tap.SendMessage("OnClick");
				Transform rows = scene.transform.Find(kTop + "Live_SupPanelList/Ctrl_ScrollView/ScrollView/Ctrl_Link");
				// Four labels are a name and a rank for each of the two rows. The wait also needs
				// every animation done, so the rows can take a click.
				Assert.True(Game.RunUntil(() => rows.GetComponentsInChildren<UILabel>().Length == 4 && live.isAllAnmEnd()));
				Assert.Equal("/api/game/support.json", Assert.Single(server.requests).path);
				Assert.Equal(0, AdvancedDialogManager.GetInstance().GetDialogCount());
				// The click goes to the row object, the name label's parent.
				GameObject sou = rows.GetComponentsInChildren<UILabel>().First(l => l.text == "Sou").transform.parent.gameObject;

				// The second row, then the start button with the main team.
				sou.SendMessage("OnClick");
				// Picking a support sets the live-start flag and starts a fade to the team page;
				// the start button is pressed only after that fade ends.
				Assert.True(Game.RunUntil(() => MenuCmn.subSceneChangeLiveStart && live.isAllAnmEnd() && FadeManager.isFadeActive));
				Assert.True(Game.RunUntil(() => !FadeManager.isFadeActive));
				scene.transform.Find("UI Root/UICamera/AnchorBottom/Live_PreStart/Btn_Start").gameObject.SendMessage("OnClick");
				// The hand-off is done when the next scene is InGame and the song screen reports
				// its end.
				Assert.True(Game.RunUntil(() => MenuSceneInfo.nextScene == "InGame" && live.isSceneEnd));
				// Worked hand-off: song 102 at difficulty 2, the main team (unit 1), the picked
				// support with card 55's chara 3, a normal live on stage 30.
				Assert.Equal(102, InGameRapData.outside.musicData.song_id);
				Assert.Equal(2, InGameRapData.outside.musicDifficultyData.difficulty);
				Assert.Equal(1, InGameRapData.outside.unitData.unit_no);
				Assert.Equal("Sou", InGameRapData.outside.friendData.player_name);
				Assert.Equal(3, InGameRapData.outside.cardStatusFriend.chara_id);
				Assert.Equal((byte)LSE.LiveKind.LIVE_KIND_NORMAL, InGameRapData.liveKind);
				Assert.Equal(30, InGameRapData.stageId);
				// The start button adds no request; the support list is still the only one.
				Assert.Single(server.requests);
				// The stage the play will show starts loading.
				Game.Frames(2);
			}
		}
		finally
		{
			UnityEngine.Object.Destroy(scene);
			UnityEngine.Object.Destroy(menu);
			// Destroyed at once and CommonBg's static instance cleared, so the next test's
			// background doesn't find this one.
			UnityEngine.Object.DestroyImmediate(bg);
			Inner.Set(typeof(CommonBg), "_instance", null);
			// The UI Root built under Common for the fade layer is removed at once; the fader then
			// gets its old _fade back.
			UnityEngine.Object.DestroyImmediate(common.transform.Find("UI Root").gameObject);
			Inner.Set(fader, "_fade", keepFade);
			// Assets handed to the bundle stub are destroyed and the table emptied, so no bundle
			// outlives the test.
			foreach (UnityEngine.Object asset in AssetBundle.assets.Values)
			{
				UnityEngine.Object.Destroy(asset);
			}
			AssetBundle.assets.Clear();
			// Remove returns false for a path that was never registered, so a test that failed
			// early still cleans up.
			foreach (string path in new[] { "Data/UI/Live/Live_TitleName", "Data/UI/MenuCmn/MenuCmn_LinkWinW_Lp", "Data/Effect/MenuCmn/EF_LP_Recovery" })
			{
				UnityEngine.Object asset;
				if (Resources.assets.Remove(path, out asset))
				{
					UnityEngine.Object.Destroy(asset);
				}
			}
			ResourceManager.cacheClear();
			// The bundle files live under the hashed "live" folder that Bundle writes, so deleting
			// it removes every file this test made.
			if (Directory.Exists(Application.persistentDataPath + "/" + Util.cnvMd5("live")))
			{
				Directory.Delete(Application.persistentDataPath + "/" + Util.cnvMd5("live"), true);
			}
			ResourceManager.resourceListJsonData = resources;
			DataManager.stageData = stages;
			TimeManager.virtualNowTimeSet(clock);
			MenuSceneInfo.nextScene = nextScene;
			EventRapData.liveObject = keepLive;
			(InGameRapData.stageId, InGameRapData.liveKind, InGameRapData.eventType, InGameRapData.eventId, InGameRapData.saManager, EventRapData.sceneType) = keepPlay;
			(MenuCmn.subSceneChangeShop, MenuCmn.subSceneChangeShopMacaroon, MenuCmn.subSceneChangeLiveStart, MenuCmn.newfooterDataUpdate) = keepMenu;
			// Releases the play data the hand-off filled in.
			InGameRapData.releaseOutSide();
			Game.Frames(2);
		}
	}

	[Fact]
	public void TheFooterLiveMarkStaysOffForASongAboveThePlayersRankAndLightsOnceTheRankOpensIt()
	{
		Game.Start();
		bool keepUpdate = MenuCmn.newfooterDataUpdate;
		GameObject menu = new GameObject("MenuCmn");
		try
		{
			using (new SignedInPlayer())
			{
				// Song 101 is played at its three difficulties; 102 opens at rank 5. The player is rank 1.
				DataManager.lowFrequencyData.m_song_normal = Songs(Song(101, 1), Song(102, 2, rank: 5));
				// Emptied so the menu's marks find no story episodes.
				DataManager.lowFrequencyData.m_story_episode = new Dictionary<string, Dictionary<string, MainStoryEpisodeListData>>();
				BasicMaster master = DataManager.basicInfoData.master;
				NoCampaignEventOrLoveStory(master);
				DataManager.userData.public_id = 31;
				// One cleared entry per difficulty, keyed "1" to "3" as the difficulty.
				DataManager.userData.u_song["101"] = Enumerable.Range(1, 3).ToDictionary(d => d.ToString(), d => new SongListData { song_id = 101, difficulty = (byte)d, clear_flag = 1, max_score = 1000 });
				// The new marks as the title's data step builds them for a player new to the device, played songs seen; the footer.
				DataManager.NewDataLoad();
				MenuMarks(menu);
				GameObject footer = menu.transform.Find("UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel/Ctrl_FooterPanel").gameObject;
				// _ctrlFooterPanel is private; pointing it at the built footer makes MenuCmn
				// update this footer's marks.
				Inner.Set(menu.GetComponent<MenuCmn>(), "_ctrlFooterPanel", footer.GetComponent<Ctrl_FooterPanel>());
				Animator mark = footer.transform.Find("Btn_03Live/NewIcon03").GetComponent<Animator>();
				// Setting the flag and running one frame is how the test asks for a new footer
				// pass; each check sets it again.
				MenuCmn.newfooterDataUpdate = true;
				Game.Frames(1);
				// Off: 101 has been played and 102 needs rank 5 while the player is rank 1.
				Assert.True(mark.GetCurrentAnimatorStateInfo(0).IsName("NewIcon_Off"));

				// Rank 5 equals 102's song_open_value, which opens the song, and the mark is
				// expected to turn on.
				DataManager.userStatus.player_rank = 5;
				MenuCmn.newfooterDataUpdate = true;
				Game.Frames(1);
				Assert.True(mark.GetCurrentAnimatorStateInfo(0).IsName("NewIcon_On"));
			}
		}
		finally
		{
			UnityEngine.Object.Destroy(menu);
			MenuCmn.newfooterDataUpdate = keepUpdate;
			Game.Frames(2);
		}
	}

	/// <summary>
	/// Path prefixes shared by the tests and the helpers below.
	/// </summary>
	const string kCenter = "UI Root/UICamera/AnchorCenter/", kTop = "UI Root/UICamera/AnchorTop/";

	/// <summary>
	/// The menu scene's root with its character and status parts, and what its setup finds: footer
	/// buttons, title and announce panels, the leader picture and speech frame, the status panel.
	/// </summary>
	static void MenuMarks(GameObject menu)
	{
		// The three menu components are added first; the paths they look up are built under the
		// same root after them.
		menu.AddComponent<MenuCmn>();
		menu.AddComponent<CharacterCmn>();
		menu.AddComponent<StatusCmn>();
		const string kFooter = "UI Root/UICamera/AnchorBottom/MenuCmn_FooterPanel", kTitle = "UI Root/UICamera/AnchorLeftTop/MenuCmn_TitlePanel";
		const string kAnnounce = "UI Root/UICamera/AnchorLeftTop/MenuCmn_AnnouncePanel", kChr = kTop + "MenuCmn_Chr01";
		const string kStatus = "UI Root/UICamera/AnchorRightTop/MenuCmn_StatusPanel", kPanel = kStatus + "/Ctrl_StatusPanel/StatusPanel";
		Game.At(menu, kFooter, typeof(Animator));
		Game.At(menu, kFooter + "/Ctrl_FooterPanel", typeof(Animator), typeof(Ctrl_FooterPanel));
		// Each button also gets a NewIcon child named from its first two characters, so "03Live"
		// gives NewIcon03, the mark the footer test reads.
		string[] buttons = { "01Home", "02Story", "03Live", "04Ichu", "05Scout", "06Shop", "07Friend", "08Etc", "09CloseOpen" };
		foreach (string button in buttons)
		{
			Game.At(menu, kFooter + "/Ctrl_FooterPanel/Btn_" + button, typeof(MenuButtonClickAction), typeof(BoxCollider), typeof(UISprite));
			Game.At(menu, kFooter + "/Ctrl_FooterPanel/Btn_" + button + "/NewIcon" + button.Substring(0, 2), typeof(Animator));
		}
		Game.At(menu, kTitle, typeof(Animator));
		Game.At(menu, kTitle + "/Ctrl_Title", typeof(Ctrl_Title));
		Game.At(menu, kTitle + "/Ctrl_Title/TitlePanel/Btn_Back", typeof(MenuButtonClickAction), typeof(BoxCollider));
		Game.At(menu, kTitle + "/Ctrl_Title/TitlePanel/Link_Title");
		Game.At(menu, kAnnounce, typeof(Animator));
		Game.At(menu, kAnnounce + "/Ctrl_Announce/AnnouncePanel/Ctrl_Announce", typeof(Animator));
		Game.At(menu, kAnnounce + "/Ctrl_Announce/AnnouncePanel/Ctrl_Announce/LabelS_Announce", typeof(UILabel));
		Game.At(menu, kCenter + "MenuCmn_Card");
		Game.At(menu, "UI Root_EF/UICamera_NGUI/AnchorRightTop");
		Game.At(menu, kChr, typeof(Animator));
		Game.At(menu, kChr + "/Ctrl_Chr", typeof(Ctrl_Chr), typeof(MenuButtonClickAction), typeof(BoxCollider));
		Game.At(menu, kChr + "/Ctrl_Chr/Img_Chr", typeof(UITexture));
		Game.At(menu, kChr + "/Ctrl_Chr/Img_ChrShadow", typeof(UITexture));
		Game.At(menu, kChr + "/Ctrl_Chr/Img_Chr_Face", typeof(UISprite));
		Game.At(menu, kChr + "/Ctrl_Fuki01Pos/Ctrl_Fuki01", typeof(Animator));
		Game.At(menu, kChr + "/Ctrl_Fuki01Pos/Ctrl_Fuki01/LabelS_Message", typeof(UILabel));
		Game.At(menu, kStatus, typeof(Animator));
		Game.At(menu, kPanel, typeof(MenuButtonClickAction), typeof(BoxCollider));
		Game.At(menu, kPanel + "/Btn_LpRecovery", typeof(MenuButtonClickAction), typeof(BoxCollider));
		Game.At(menu, kPanel + "/IconExp", typeof(Animator));
		// Both gauge sprites sit under their bases; the LP label goes under the LP gauge itself.
		foreach (string gauge in new[] { "/ExpGauge_Base/ExpGauge", "/LpGauge_Base/LpGauge" })
		{
			Game.At(menu, kPanel + gauge, typeof(UISprite));
		}
		foreach (string label in new[] { "/Label_RankNo", "/Label_LpNo", "/Label_LpBase", "/LpGauge_Base/LpGauge/Label_Lp" })
		{
			Game.At(menu, kPanel + label, typeof(UILabel));
		}
	}

	/// <summary>
	/// What the song screen finds under its root: the nine jackets, the level mark, the buttons, the
	/// support list with its row parts, the team carousel and the start button; its title piece; and
	/// the background layer with its slots.
	/// </summary>
	static void LiveMarks(GameObject scene, GameObject bg)
	{
		const string kSupport = kTop + "Live_SupPanelList", kUnit = kTop + "Live_PreUnit", kStart = "UI Root/UICamera/AnchorBottom/Live_PreStart";
		Game.At(scene, kCenter + "JacketCtrl", typeof(Animator));
		// i runs 1 to 9, giving Link_01 to Link_09; each jacket renderer gets a material so it has
		// one to change.
		for (int i = 1; i < 10; i++)
		{
			Game.At(scene, kCenter + "JacketCtrl/Link_0" + i + "/3D_Jacket", typeof(Animator), typeof(Renderer)).GetComponent<Renderer>().material = new Material((Shader)null);
		}
		foreach (string panel in new[] { kCenter + "Live_SelBase", kCenter + "Live_SelLvMark", "UI Root/UICamera/AnchorLeft/Live_SelBtnL", "UI Root/UICamera/AnchorRight/Live_SelBtnR",
			"UI Root/UICamera/AnchorRightBottom/Live_SelBtnLv", "UI Root/UICamera/AnchorRightTop/Live_SelBtnMode", kSupport, kTop + "Live_SupOrder", kUnit, kStart })
		{
			Game.At(scene, panel, typeof(Animator));
		}
		Game.At(scene, kCenter + "Live_SelLvMark/Ctrl_Tap", typeof(BoxCollider));
		Game.At(scene, kCenter + "Live_SelLvMark/IconDL");
		Game.At(scene, kSupport + "/Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj");
		Game.At(scene, kSupport + "/Parts/Obj_01", typeof(Animator));
		Game.At(scene, kSupport + "/Parts/Obj_01/Label_Name", typeof(UILabel));
		Game.At(scene, kSupport + "/Parts/Obj_01/Label_RankNum", typeof(UILabel));
		Game.At(scene, kSupport + "/ScrollBar", typeof(UIScrollBar));
		// The team carousel gets its scroll view and two links by hand, with a part size of 100.
		ScrollWrapCtrl team = Game.At(scene, kUnit, typeof(ScrollWrapCtrl)).GetComponent<ScrollWrapCtrl>();
		team.scrollView = Game.At(scene, kUnit + "/ScrollView", typeof(UIPanel), typeof(SpringPanel));
		team.link01 = Game.At(scene, kUnit + "/ScrollView/0", typeof(BoxCollider));
		team.link02 = Game.At(scene, kUnit + "/ScrollView/1", typeof(BoxCollider));
		team.partsSize = 100;
		Game.At(scene, kUnit + "/Ctrl_Cheer");
		Game.At(scene, kUnit + "/Ctrl_LP/LabelS_LPNum", typeof(UILabel));
		Game.At(scene, kUnit + "/Ctrl_FriendPt");
		Game.At(scene, kStart + "/Btn_Start/Ctrl_JCHuki", typeof(Animator));
		Game.At(scene, kStart + "/Btn_Start/LabelS_JCStrong", typeof(Animator));
		Game.At(scene, kStart + "/Btn_LvUp");
		// The title piece is kept inactive and registered under the path the song screen loads it
		// from; finally removes it.
		GameObject title = new GameObject("Live_TitleName");
		Game.At(title, "TitleSel", typeof(UISprite));
		title.SetActive(false);
		Resources.assets["Data/UI/Live/Live_TitleName"] = title;
		Game.At(bg, "BgCache");
		Game.At(bg, "UI Root/UICamera", typeof(Camera));
		// Three background slots, BgLink_00 to BgLink_02, made before CommonBg is added so it can
		// find them.
		for (int i = 0; i < 3; i++)
		{
			Game.At(bg, "UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_0" + i, typeof(UIPanel));
		}
		bg.AddComponent<CommonBg>();
	}

	/// <summary>
	/// The LP window's parts as the status part opens it: the window's body with the three recovery
	/// items, and the recovery effect.
	/// </summary>
	static void LpWindow()
	{
		GameObject body = new GameObject("MenuCmn_LinkWinW_Lp");
		// Items 1 to 3, each with picture, count, use button and buy button.
		for (int i = 1; i < 4; i++)
		{
			Game.At(body, "Ctrl_Item" + i + "/Img_Item", typeof(UITexture));
			Game.At(body, "Ctrl_Item" + i + "/LabelS_ItemNum", typeof(UILabel));
			// An empty color list for each use button.
			Game.At(body, "Ctrl_Item" + i + "/Ctrl_BtnUse", typeof(WidgetColorContainerMaster), typeof(BoxCollider)).GetComponent<WidgetColorContainerMaster>().WidgetColor = new Color[0];
			Game.At(body, "Ctrl_Item" + i + "/Ctrl_BtnBuy");
		}
		// Kept inactive and registered with the recovery effect; finally removes both.
		body.SetActive(false);
		Resources.assets["Data/UI/MenuCmn/MenuCmn_LinkWinW_Lp"] = body;
		Resources.assets["Data/Effect/MenuCmn/EF_LP_Recovery"] = new GameObject("EF_LP_Recovery");
	}

	/// <summary>
	/// A bundle as the resource list names it (type 6, kept as downloaded) and as the device keeps it,
	/// a file of a few bytes; the named asset taken out of it is handed in.
	/// </summary>
	static void Bundle(string file, string assetName = null, UnityEngine.Object asset = null)
	{
		ResourceManager.resourceListJsonData.j[file] = new ResourceListInfo { a = "live", c = 6 };
		// The device path is two hashed parts: the "live" folder and the file name. Finally
		// deletes the whole hashed "live" folder.
		string path = Application.persistentDataPath + "/" + Util.cnvMd5("live") + "/" + Util.cnvMd5(file);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, new byte[4]);
		// Jackets pass no asset, so only named assets go into the bundle stub.
		if (asset != null)
		{
			AssetBundle.assets[assetName] = asset;
		}
	}

	static SpecialSongListData Song(ushort id, uint sort, DateTime? opens = null, DateTime? ends = null, ushort rank = 0, string week = "1111111", string hours = null)
	{
		// Defaults open the song from a year before Now to a year after, on all 7 days and all 24
		// hours. A rank above 0 sets open type 1 with that rank as its value; for example, rank 50
		// gives type 1 and value 50. A rank of 0 gives type 0.
		return new SpecialSongListData
		{
			song_id = id, song_name_id = 1000000u + id, sort_no = sort, song_type = 1,
			song_open_type = (byte)(rank > 0 ? 1 : 0), song_open_value = rank,
			op_date = opens ?? Now.AddYears(-1), ed_date = ends ?? Now.AddYears(1),
			week_object = week, hour_object = hours ?? new string('1', 24),
		};
	}

	/// <summary>No growth campaign and no event in the master, and no love story episode of the player, as the menu's marks read them.</summary>
	static void NoCampaignEventOrLoveStory(BasicMaster master)
	{
		master.card_growth_campaign = new Dictionary<string, GrowthCampaign>();
		master.m_event_jack = new Dictionary<string, EventJackInfoData>();
		master.m_event_group_fes = new Dictionary<string, EventGroupFestivalInfoData>();
		master.m_event_tour = new Dictionary<string, EventTourInfoData>();
		master.m_event_bingo = new Dictionary<string, EventBingoInfoData>();
		DataManager.userData.u_story_love_episode = new Dictionary<string, Dictionary<string, Dictionary<string, LoveEpisodeListData>>>();
	}

	static Dictionary<string, SpecialSongListData> Songs(params SpecialSongListData[] songs)
	{
		// Keyed by song id as text; two songs with one id would make ToDictionary throw.
		return songs.ToDictionary(s => s.song_id.ToString());
	}

	/// <summary>Difficulties 1..count of each song, 5 LP a step.</summary>
	static Dictionary<string, Dictionary<string, SpecialSongDifficultyData>> Difficulties(params (ushort id, int count)[] songs)
	{
		// Worked case: (101, 4) gives key "101" holding "1" to "4" at 5, 10, 15 and 20 LP. With no
		// songs the result is empty, which is how the tests clear the special, guerrilla and event
		// difficulty masters.
		return songs.ToDictionary(s => s.id.ToString(), s => Enumerable.Range(1, s.count).ToDictionary(d => d.ToString(),
			d => new SpecialSongDifficultyData { song_id = s.id, difficulty = (byte)d, need_lp = (ushort)(5 * d) }));
	}
}
