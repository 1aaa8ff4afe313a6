/*
 * Drives the rhythm game's inner classes, reached by nested type name through Inner, without
 * loading the play scene. Play builds the play logic from an InGameMain and gives it a
 * ManiacManager and a GroupSkillManager. Score, Combo and Toughness build gauges around it,
 * filling by name the screen parts their init or constructor would look up, under a root object
 * each test destroys. The server tests point InGameSubmitServer and the continue window at a
 * LocalServer and read the static DataManager and InGameRapData, which their finally blocks put
 * back. Chart and ReadChart write an encrypted chart file and read it with the play's own loader.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using Scenes.Common;
using Scenes.InGame;
using UnityEngine;
using Xunit;
using Zalraria.lormedex;

public class RhythmPlayTests
{
	/// <summary>
	/// Main is the outer type; every nested class below is looked up under it by a "+"-joined name.
	/// </summary>
	static readonly Type Main = typeof(InGameMain);

	[Fact]
	public void PlayStartSpendsLpForAHashThatTheResultSendsBack()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData before = DataManager.basicInfoData;
		// LP starts at 30 and the server answers 20, so reading 20 afterwards shows the reply was
		// applied.
		DataManager.basicInfoData = new BasicInfoData { user = new UserData { u_status = new StatusInfoData { lp = 30 } } };
		try
		{
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/game/lp.json", "{\"status_code\":200,\"u_status\":{\"lp\":20,\"lp_next_recovery_time\":180},\"hash\":\"9f2c41\"}");
				server.On("/api/game/result.json", "{\"status_code\":200}");
				object submit = Inner.New(Inner.T(Main, "InGameSubmitServer"));
				// One submit object is reused: init with eType value 1 sets up the LP request and
				// value 0 the result request, filling useLp or result for the test to edit.
				Inner.Call(submit, "init", Enum.ToObject(Inner.T(Main, "InGameSubmitServer+eType"), 1));
				InGameUseLpData useLp = (InGameUseLpData)Inner.Get(submit, "useLp");
				useLp.song_id = 101;
				useLp.difficulty = 2;
				// execSubmit is polled once a frame until it reports done.
				Assert.True(Game.RunUntil(() => (bool)Inner.Call(submit, "execSubmit")));
				Assert.True((bool)Inner.Get(submit, "success"));
				Assert.Equal("9f2c41", InGameRapData.requestHash);
				Assert.Equal(20, DataManager.userStatus.lp);
				Assert.Contains("\"song_id\":101", server.requests[0].body);

				// The result screen's request carries the hash the start was given.
				Inner.Call(submit, "init", Enum.ToObject(Inner.T(Main, "InGameSubmitServer+eType"), 0));
				InGameResultRequestData result = (InGameResultRequestData)Inner.Get(submit, "result");
				result.song_id = 101;
				// The hash is copied from the static requestHash, which the LP reply set, so the
				// result body carries what the start was given.
				result.hash = InGameRapData.requestHash;
				Assert.True(Game.RunUntil(() => (bool)Inner.Call(submit, "execSubmit")));
				Assert.True((bool)Inner.Get(submit, "success"));
				Assert.Equal("/api/game/result.json", server.requests[1].path);
				Assert.Contains("\"hash\":\"9f2c41\"", server.requests[1].body);

				// A refused start leaves the hash and the LP as they were; its 500 window's OK goes back to the title.
				server.On("/api/game/lp.json", r => (200, "{\"status_code\":500}"));
				Inner.Call(submit, "init", Enum.ToObject(Inner.T(Main, "InGameSubmitServer+eType"), 1));
				using (Dialogs dialogs = new Dialogs())
				{
					Assert.True(dialogs.Refused(submit, "execSubmit", "error500"));
				}
				// Both values still match the first, successful start.
				Assert.Equal("9f2c41", InGameRapData.requestHash);
				Assert.Equal(20, DataManager.userStatus.lp);
			}
		}
		finally
		{
			DataManager.basicInfoData = before;
			// requestHash is static, so it is cleared for later tests.
			InGameRapData.requestHash = null;
			Game.Frames(2);
		}
	}

	[Fact]
	public void ChartNotesTakeItsDelayAndSpeedAndTheTimingOffset()
	{
		Game.Start();
		OptionData option = DataManager.optionData;
		double adjust = option.inGameAdjust;
		byte auto = option.inGameAdjustAutoSetting;
		option.inGameAdjust = 0.25;
		// Auto adjustment is off, so the fixed 0.25 offset is the one the reader adds.
		option.inGameAdjustAutoSetting = 0;
		string path = Path.GetTempFileName();
		try
		{
			// Three notes, the last two at the same time, then a record cut short by the end of the file.
			string header = (string)Inner.Get(Inner.T(Main, "InGameInheritance"), "_kFileHeaderOutput");
			byte[] chart = Chart(header, (0, 0, 10f), (3, 1, 12f), (2, 2, 12f));
			// Six zero bytes are half of one 12-byte record (two ints and a float); the whole
			// chart is encrypted with cryptBin before it is written.
			File.WriteAllBytes(path, new iChuCryptogram().cryptBin(chart.Concat(new byte[6]).ToArray()));
			object play = Play();
			IList notes = ReadChart(play, path);
			// Only three notes come back, so the partial record is skipped.
			Assert.Equal(new[] { 0, 3, 2 }, notes.Cast<object>().Select(n => (int)Inner.Get(n, "position")));
			Assert.Equal(new[] { 0, 1, 2 }, notes.Cast<object>().Select(n => (int)Inner.Get(n, "type")));
			// Chart time plus the start delay 1.5, less the travel time 2, plus the offset 0.25.
			Assert.Equal(new[] { 9.75, 11.75, 11.75 }, notes.Cast<object>().Select(n => (double)Inner.Get(n, "times")));
			// The two notes at time 12 are marked same; the first, at time 10, is not.
			Assert.Equal(new[] { false, true, true }, notes.Cast<object>().Select(n => (bool)Inner.Get(n, "same")));
			// _stime 2 is the chart's speed field and _maxScoreIcon 3 is the count of notes read.
			Assert.Equal(2f, Inner.Get(play, "_stime"));
			Assert.Equal(3, Inner.Get(play, "_maxScoreIcon"));
			Assert.Equal(2.4f, Inner.Get(play, "_deleteTime"));

			// Mirror play reverses the lanes; another header gives no notes.
			InGameRapData.maniacType = (byte)InGameConst.ManiacType.kMirror;
			// Lanes map to 3 minus the lane: 0 becomes 3, 3 becomes 0 and 2 becomes 1.
			Assert.Equal(new[] { 3, 0, 1 }, ReadChart(Play(), path).Cast<object>().Select(n => (int)Inner.Get(n, "position")));
			// The header's last character is replaced with F and the file rewritten; a chart with
			// that header yields no notes.
			File.WriteAllBytes(path, new iChuCryptogram().cryptBin(Chart(header.Remove(header.Length - 1) + "F", (0, 0, 10f))));
			Assert.Empty(ReadChart(Play(), path));
		}
		finally
		{
			File.Delete(path);
			option.inGameAdjust = adjust;
			option.inGameAdjustAutoSetting = auto;
			InGameRapData.maniacType = 0;
		}
	}

	/// <summary>
	/// Each row gives revision, difficulty, travel time and expected result. On difficulty 4, +3
	/// turns 2 into 1.54 and +9 into 0.6, while -3 turns 1 into 1.33 and -9 into 2. On difficulty
	/// 1, +9 stops at 1.2.
	/// </summary>
	[Theory]
	[InlineData(0, 4, 2f, 2f)]
	[InlineData(3, 4, 2f, 1.54f)]
	[InlineData(9, 4, 2f, 0.6f)]
	[InlineData(-3, 4, 1f, 1.33f)]
	[InlineData(-9, 4, 1f, 2f)]
	[InlineData(9, 1, 2f, 1.2f)]
	public void ManiacSpeedMovesTheTravelTimeTowardTheDifficultysBound(int revision, byte difficulty, float time, float expected)
	{
		Game.Start();
		// The maniac type and the revision are set in static play data before the ManiacManager is
		// made; the finally block resets both.
		InGameRapData.maniacType = (byte)InGameConst.ManiacType.kMirror;
		InGameRapData.maniacSpeedRevision = revision;
		InGameRapData.outside.musicDifficultyData = new SpecialSongDifficultyData { difficulty = difficulty };
		try
		{
			object maniac = Inner.New(Inner.T(Main, "InGameInheritance+ManiacManager"));
			// Compared to three decimal places, since the expected values are rounded.
			Assert.Equal(expected, (float)Inner.Call(maniac, "getSpeedRevision", time), 3);
		}
		finally
		{
			InGameRapData.maniacType = 0;
			InGameRapData.maniacSpeedRevision = 0;
			InGameRapData.releaseOutSide();
		}
	}

	[Fact]
	public void ScoreWeighsTheSongsElementAndMultipliesByJudgeLongEndSyncAndCombo()
	{
		Game.Start();
		GameObject root = new GameObject("RhythmPlayTests");
		try
		{
			object score = Score(Play(), root);
			// Base: the song's element (1) at 0.8, the others at 0.3.
			Assert.Equal(110000.0, Inner.Get(score, "_baseValue"));
			// Each call counts one note and returns getScore, the last note's points. A note
			// element of 1 is not the song's element under Note's numbering, so no element bonus
			// applies.
			Func<InGameConst.Judge, int, bool, double, int> up = (judge, type, same, combo) =>
			{
				Inner.Call(score, "countUp", judge, Note(type, 12.0, same, 1), combo, 0);
				return (int)Inner.Get(score, "getScore");
			};
			// Against Perfect's 1375, Bad gives 0.4, Good 0.8 and Great 0.88; Miss gives nothing.
			Assert.Equal(new[] { 0, 550, 1100, 1210, 1375 }, new[] { InGameConst.Judge.kMiss, InGameConst.Judge.kBad, InGameConst.Judge.kGood, InGameConst.Judge.kGreat, InGameConst.Judge.kPerfect }.Select(j => up(j, 0, false, 1.0)));
			// A long note's end ×1.2, a note of the song's element ×1.1, the combo's revise (1.35 from 800).
			Assert.Equal(1650, up(InGameConst.Judge.kPerfect, 2, false, 1.0));
			// A note element of 0 is the song's element 1: 1375 × 1.1 = 1512.5, kept as 1512.
			Inner.Call(score, "countUp", InGameConst.Judge.kPerfect, Note(0, 12.0, false, 0), 1.0, 0);
			Assert.Equal(1512, Inner.Get(score, "getScore"));
			// A combo revise of 1.35 gives 1375 × 1.35 = 1856.25, kept as 1856.
			Assert.Equal(1856, up(InGameConst.Judge.kPerfect, 0, false, 1.35));
			// Two notes at one time: the second gets ×1.2 when the first was Good or better.
			Assert.Equal(1375, up(InGameConst.Judge.kPerfect, 0, true, 1.0));
			// The first same note scores plain 1375 and the next 1650; a Bad scores 550, and the
			// same note after it gets no bonus.
			Assert.Equal(1650, up(InGameConst.Judge.kPerfect, 0, true, 1.0));
			up(InGameConst.Judge.kBad, 0, true, 1.0);
			Assert.Equal(1375, up(InGameConst.Judge.kPerfect, 0, true, 1.0));
			// _currentScore is the sum of every counted note; the Miss adds 0.
			Assert.Equal(550 + 1100 + 1210 + 1375 + 1650 + 1512 + 1856 + 1375 + 1650 + 550 + 1375, Inner.Get(score, "_currentScore"));
		}
		finally
		{
			UnityEngine.Object.Destroy(root);
			Game.Frames(1);
		}
	}

	[Fact]
	public void ComboRunsOnGreatAndPerfectAndBreaksOnGoodBadMiss()
	{
		Game.Start();
		GameObject root = new GameObject("RhythmPlayTests");
		try
		{
			object combo = Combo(Play(), root);
			// Perfect and Great both extend the combo, so three in a row give 3.
			foreach (InGameConst.Judge j in new[] { InGameConst.Judge.kPerfect, InGameConst.Judge.kGreat, InGameConst.Judge.kGreat })
			{
				Inner.Call(combo, "set", j);
			}
			Assert.Equal(3, Inner.Get(combo, "count"));
			foreach (InGameConst.Judge j in new[] { InGameConst.Judge.kGood, InGameConst.Judge.kPerfect, InGameConst.Judge.kBad, InGameConst.Judge.kPerfect, InGameConst.Judge.kMiss })
			{
				Inner.Call(combo, "set", j);
				// Good, Bad and Miss reset the count to 0; a Perfect after them starts again at 1.
				Assert.Equal(j == InGameConst.Judge.kPerfect ? 1 : 0, Inner.Get(combo, "count"));
			}
			Assert.Equal(3, Inner.Get(combo, "maxCombo"));
			// The tallies count every judge: two of the five Perfects and Greats came in the
			// second loop.
			Assert.Equal(new[] { 1, 1, 1, 2, 3 }, new[] { "miss", "bad", "good", "great", "perfect" }.Select(n => (int)Inner.Get(combo, n)));
			// totalCombo is 5, the number of Great and Perfect judges.
			Assert.Equal(5, Inner.Get(combo, "totalCombo"));
			// The score's combo revise rises in bands of the running combo.
			int[] counts = { 49, 50, 99, 100, 200, 400, 600, 799, 800 };
			// At the counts shown, the revise is 1.0 below 50, 1.1 from 50, 1.15 at 100, 1.2 at
			// 200, 1.25 at 400, 1.3 at 600 to 799 and 1.35 at 800.
			Assert.Equal(new[] { 1.0, 1.1, 1.1, 1.15, 1.2, 1.25, 1.3, 1.3, 1.35 }, counts.Select(c => { Inner.Set(combo, "count", c); return (double)Inner.Get(combo, "comboRevise"); }));

			// Perfect play: a Great breaks it too, though it is tallied as a Great.
			InGameRapData.maniacType = (byte)InGameConst.ManiacType.kPerfect;
			// A fresh counter is made so the perfect-play rule starts from zero.
			combo = Combo(Play(), root);
			Inner.Call(combo, "set", InGameConst.Judge.kPerfect);
			Inner.Call(combo, "set", InGameConst.Judge.kGreat);
			Assert.Equal(0, Inner.Get(combo, "count"));
			Assert.Equal(1, Inner.Get(combo, "great"));
		}
		finally
		{
			InGameRapData.maniacType = 0;
			UnityEngine.Object.Destroy(root);
			Game.Frames(1);
		}
	}

	[Fact]
	public void HpLosesTheJudgesDamageDownToZeroAndHealsUpToItsMax()
	{
		Game.Start();
		GameObject root = new GameObject("RhythmPlayTests");
		try
		{
			object hp = Toughness(Play(), root, 5);
			Func<InGameConst.Judge, int> down = j => { Inner.Call(hp, "countDown", j); return (int)Inner.Get(hp, "toughness"); };
			// At max 5, Perfect, Great and Good cost nothing, Miss costs 2 and Bad 1: 5, 5, 5, 3,
			// 2. The next Miss stops at 0 and the Bad after it stays at 0.
			Assert.Equal(new[] { 5, 5, 5, 3, 2, 0, 0 }, new[] { InGameConst.Judge.kPerfect, InGameConst.Judge.kGreat, InGameConst.Judge.kGood, InGameConst.Judge.kMiss, InGameConst.Judge.kBad, InGameConst.Judge.kMiss, InGameConst.Judge.kBad }.Select(down));
			Assert.Equal(0, Inner.Get(hp, "parsent"));
			Inner.Call(hp, "countUp", 3);
			// Healing 3 from 0 gives 3 of 5, shown as 60 percent; healing 9 stops at the max of 5.
			Assert.Equal(60, Inner.Get(hp, "parsent"));
			Inner.Call(hp, "countUp", 9);
			Assert.Equal(5, Inner.Get(hp, "toughness"));

			// Perfect play costs HP below Perfect too, more on harder songs, at most 4 a note.
			InGameRapData.maniacType = (byte)InGameConst.ManiacType.kPerfect;
			InGameRapData.outside.musicDifficultyData = new SpecialSongDifficultyData { difficulty = 2 };
			hp = Toughness(Play(), root, 20);
			// On difficulty 2 with a max of 20, Great costs 2, Good 3, and Bad and Miss 4 each.
			Assert.Equal(new[] { 20, 18, 15, 11, 7 }, new[] { InGameConst.Judge.kPerfect, InGameConst.Judge.kGreat, InGameConst.Judge.kGood, InGameConst.Judge.kBad, InGameConst.Judge.kMiss }.Select(down));
			// Dangerous play sets the team's HP to 1.
			InGameRapData.maniacType = (byte)InGameConst.ManiacType.kDangerous;
			Assert.Equal(1, Inner.Call(Inner.Get(Play(), "_maniac"), "getToughness", 500));
		}
		finally
		{
			InGameRapData.maniacType = 0;
			InGameRapData.releaseOutSide();
			UnityEngine.Object.Destroy(root);
			Game.Frames(1);
		}
	}

	[Fact]
	public void GroupSkillsRaiseTheirElementScoreAndHpByTheirEffect()
	{
		Game.Start();
		// The table is written at the path built from Util.cnvMd5 of each part, under the
		// persistent data path.
		string dir = Path.Combine(Application.persistentDataPath, Util.cnvMd5("list"), Util.cnvMd5("skillDataList"));
		string path = Path.Combine(dir, Util.cnvMd5("groupSkill.bytes"));
		GameObject root = new GameObject("RhythmPlayTests");
		try
		{
			// Records as the downloaded table holds them: id, name, type, ignition, condition kind, condition, time, effect.
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(ms))
			{
				foreach ((int id, int type, double effect) in new[] { (1, 4, 20.0), (2, 13, 10.0), (3, 1, 50.0), (4, 19, 15.0), (5, 14, 10.0) })
				{
					// Each record is five ints (id, name, type, ignition set to 1, condition kind)
					// then three doubles (condition, time, effect).
					w.Write(id); w.Write(0); w.Write(type); w.Write(1); w.Write(0);
					w.Write(0.0); w.Write(0.0); w.Write(effect);
				}
			}
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(path, new iChuCryptogram().cryptBin(ms.ToArray()));
			// Dropping the manager's instance makes the next skill read the table just written.
			GroupSkillDataManager.instanceRemove();
			InGameRapData.enableGroupSkill = true;
			Func<int, object> skill = id => Inner.New(Inner.T(Main, "InGameInheritance+GroupSkillManager"), id);

			// Skill 1, effect 20, gives ×1.2 to wild and leaves pop at 1.0.
			Assert.Equal(new[] { 1.2, 1.0 }, new[] { ConstManager.kElementWild, ConstManager.kElementPop }.Select(e => (double)Inner.Call(skill(1), "skillBoost", e)));
			Assert.Equal(1.1, (double)Inner.Call(skill(2), "skillScoreUp"), 9);
			// Skill 5, effect 10, turns 1000 into 1100.
			Assert.Equal(1100, Inner.Call(skill(5), "getLastScoreUpAfter", 1000));
			// Base up: the song's element counts half again in the score's base value.
			object play = Play();
			Inner.Set(play, "_gskm", skill(3));
			// 100000 × 0.8 × 1.5 + 15000 + 15000 = 150000.
			Assert.Equal(150000.0, Inner.Get(Score(play, root), "_baseValue"));
			// Recovery, once its HP condition has ignited it (which plays the screen's cut-in), heals 15% of the max, once.
			object recovery = skill(4);
			Inner.Set(recovery, "ignition", InGameConst.SkillIgnition.kIgnition);
			// 15% of the max of 200 is 30 the first time, then 0.
			Assert.Equal(new[] { 30, 0 }, new[] { 200, 200 }.Select(max => (int)Inner.Call(recovery, "skillToughnessAgain", max)));
			// With the group skill off (the team not full) nothing changes.
			InGameRapData.enableGroupSkill = false;
			Assert.Equal(1.0, Inner.Call(skill(1), "skillBoost", ConstManager.kElementWild));
		}
		finally
		{
			InGameRapData.enableGroupSkill = false;
			// The file and the instance are both removed so later tests do not pick up this table.
			File.Delete(path);
			GroupSkillDataManager.instanceRemove();
			UnityEngine.Object.Destroy(root);
			Game.Frames(1);
		}
	}

	[Fact]
	public void ContinueSendsThePlayHashAndTakesTheDiscsLeft()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData before = DataManager.basicInfoData;
		object products = DataManager.nowValidProduct;
		DataManager.basicInfoData = new BasicInfoData
		{
			master = new BasicMaster { m_product = new System.Collections.Generic.Dictionary<string, ProductListData>() },
			user = new UserData { birthday = "1990-04-01", u_status = new StatusInfoData { disc_free = 3 } },
		};
		// The window lists the disc products on sale, as the title's basic info step counts them.
		DataManager.calcNowProduct();
		InGameRapData.requestHash = "9f2c41";
		try
		{
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/game/continue.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":2}}");
				object window = Inner.New(Inner.T(Main, "InGameInheritance+InGameWindowContinue"));
				// The window starts with 3 discs, matching disc_free, and the server answers 2.
				Inner.Set(window, "disc", 3);
				IEnumerator continued = (IEnumerator)Inner.Call(window, "SubmitServerContinue");
				// The coroutine is stepped by hand, once a frame, until it yields something other
				// than kWait.
				Assert.True(Game.RunUntil(() => continued.MoveNext() && continued.Current.ToString() != "kWait"));
				Assert.Equal("kSuccess", continued.Current.ToString());
				Assert.Contains("\"hash\":\"9f2c41\"", server.requests[0].body);
				Assert.Contains("\"type\":1", server.requests[0].body);
				Assert.Equal(2, Inner.Get(window, "disc"));
				Assert.Equal(2, DataManager.userStatus.disc_free);

				// An error status takes no disc; its 452 window's OK goes back to the title.
				server.On("/api/game/continue.json", r => (200, "{\"status_code\":452}"));
				using (Dialogs dialogs = new Dialogs())
				{
					continued = (IEnumerator)Inner.Call(window, "SubmitServerContinue");
					// The wait ends on a result or when the error452 window opens, so the window
					// can be pressed before stepping on.
					Assert.True(Game.RunUntil(() => (continued.MoveNext() && continued.Current.ToString() != "kWait") || dialogs.IsOpen("error452")));
					dialogs.Press("error452", "01:Ok");
					Assert.True(Game.RunUntil(() => continued.MoveNext() && continued.Current.ToString() != "kWait"));
				}
				Assert.Equal("kFaild", continued.Current.ToString());
				Assert.True((bool)Inner.Get(window, "isAbort"));
				// The disc count in the window and in the status both stay at 2.
				Assert.Equal(2, Inner.Get(window, "disc"));
				Assert.Equal(2, DataManager.userStatus.disc_free);
			}
		}
		finally
		{
			Inner.Set(Inner.Get(typeof(DataManager), "_instance"), "_nowValidProduct", products);
			DataManager.basicInfoData = before;
			InGameRapData.requestHash = null;
			Game.Frames(2);
		}
	}

	[Fact]
	public void ContinueWithNoDiscsLeftOffersMoreBeforeAskingToQuit()
	{
		Game.Start();
		Game.CommonMarks();
		BasicInfoData before = DataManager.basicInfoData;
		object products = DataManager.nowValidProduct;
		DataManager.basicInfoData = new BasicInfoData
		{
			master = new BasicMaster { m_product = new System.Collections.Generic.Dictionary<string, ProductListData>() },
			user = new UserData { birthday = "1990-04-01", u_status = new StatusInfoData() },
		};
		DataManager.calcNowProduct();
		try
		{
			using (Dialogs dialogs = new Dialogs())
			{
				// The play's continue window, polled once a frame as the play does: No on its first window asks whether to
				// quit, and No there goes back to the window that offers more discs.
				object window = Inner.New(Inner.T(Main, "InGameInheritance+InGameWindowContinue"));
				Inner.Set(window, "disc", 0);
				// With 0 discs, init leads the window to the step that offers more discs.
				Inner.Call(window, "init");
				// execOpenWindow returns false while a window is still open.
				Assert.False((bool)Inner.Call(window, "execOpenWindow"));
				dialogs.Press("03:No");
				Assert.Equal("kConfirm", Inner.Get(window, "_step").ToString());
				Assert.False((bool)Inner.Call(window, "execOpenWindow"));
				dialogs.Press("03:No");
				Assert.Equal("kOpenNoDisc", Inner.Get(window, "_step").ToString());
				Assert.False((bool)Inner.Get(window, "exit"));
			}
		}
		finally
		{
			Inner.Set(Inner.Get(typeof(DataManager), "_instance"), "_nowValidProduct", products);
			DataManager.basicInfoData = before;
			Game.Frames(2);
		}
	}

	/// <summary>The play logic as InGame's scene makes it, with the maniac rules and group skill its prepare and init steps make.</summary>
	static object Play()
	{
		// _class holds the play logic that InGameMain made.
		object play = Inner.Get(new InGameMain(null, 0, InGameMain.ClassType.kDefault), "_class");
		// The maniac manager and a group skill with id 0 are set by field name for the tests to
		// replace or read.
		Inner.Set(play, "_maniac", Inner.New(Inner.T(Main, "InGameInheritance+ManiacManager")), "_gskm", Inner.New(Inner.T(Main, "InGameInheritance+GroupSkillManager"), 0));
		return play;
	}

	/// <summary>A note; its icon's element counts one below the song's numbering.</summary>
	static object Note(int type, double times, bool same, int element)
	{
		object note = Inner.New(Inner.T(Main, "InGameInheritance+MoveObjectDataClass"));
		object icon = Inner.New(Inner.T(Main, "InGameInheritance+MoveObjectIconManage+MoveObjectIconData"));
		Inner.Set(icon, "element", element);
		// The icon data carries the element that the score's element bonus checks.
		Inner.Set(note, "type", type, "times", times, "same", same, "data", icon);
		return note;
	}

	/// <summary>
	/// The score gauge as the play's init step makes it, for a team of 100000 wild and 50000 pop
	/// and cool on a wild song; init() takes its digits and animator from the screen, made here bare.
	/// </summary>
	static object Score(object play, GameObject root)
	{
		object score = Inner.New(Inner.T(Main, "InGameInheritance+ScoreManager"), play);
		Type sync = Inner.T(Main, "InGameInheritance+ScoreManager+syncStr");
		// Eight sync entries are made, as many as the eight score digit sprites.
		IList syncData = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(sync));
		for (int i = 0; i < 8; i++)
		{
			syncData.Add(Activator.CreateInstance(sync));
		}
		// The team's base points per element and a revise of 1.0 for each element are set before
		// calcBaseValue reads them.
		Inner.Set(score, "max", 100000u, "basePoint", new System.Collections.Generic.Dictionary<int, int> { { 1, 100000 }, { 2, 50000 }, { 3, 50000 } },
			"musicElement", 1, "gskm", Inner.Get(play, "_gskm"), "elementBasePointRevise", new System.Collections.Generic.Dictionary<int, double> { { 1, 1.0 }, { 2, 1.0 }, { 3, 1.0 } },
			"_numList", Sprites(root, 8), "_spriteArray", "InGame_ScoreNum_".getStringArrayFromNum(), "_syncData", syncData, "_anim", Anim(root));
		Inner.Call(score, "calcBaseValue");
		return score;
	}

	/// <summary>The combo counter without the monitor's face; its constructor takes its digits from the screen, given here.</summary>
	static object Combo(object play, GameObject root)
	{
		object combo = Inner.Bare(Inner.T(Main, "InGameInheritance+ComboManager"));
		Inner.Set(combo, "_main", play, "_limit", 100, "_comboSprite", Sprites(root, 4), "_comboSpriteString", Sprites(root, 1)[0], "_grid", Grid(root, 4, false),
			"_spriteArrayNormal", "InGame_ComboNum_".getStringArrayFromNum(), "_spriteArrayNext", "InGame_ComboNum2_".getStringArrayFromNum());
		return combo;
	}

	/// <summary>The HP gauge at max; init() takes its digits, animators and colours from the screen, given here.</summary>
	static object Toughness(object play, GameObject root, int max)
	{
		object hp = Inner.New(Inner.T(Main, "InGameInheritance+ToughnessManager"), play);
		Inner.Set(hp, "max", max, "_current", max, "gskm", Inner.Get(play, "_gskm"), "magnification", 1, "_spriteArray", "InGame_HpNum_".getStringArrayFromNum(),
			"_numList", Sprites(root, 3), "_grid", Grid(root, 3, false), "_skillNum", Sprites(root, 4), "_gridSkill", Grid(root, 4, true), "_skillSign", Sprites(root, 1)[0],
			"_skillAnimator", Anim(root), "_dmgAnimator", Anim(root), "_wcMaster", Child(root).AddComponent<PrideRia.WidgetColorContainerMaster>());
		return hp;
	}

	static GameObject Child(GameObject parent)
	{
		GameObject child = new GameObject();
		child.transform.parent = parent.transform;
		return child;
	}

	static UISprite[] Sprites(GameObject root, int count)
	{
		return Enumerable.Range(0, count).Select(i => Child(root).AddComponent<UISprite>()).ToArray();
	}

	static object Grid(GameObject root, int digits, bool sign)
	{
		GameObject grid = Child(root);
		grid.AddComponent<UIGrid>();
		for (int i = 0; i < digits; i++)
		{
			Child(grid);
		}
		return Inner.New(Inner.T(Main, "InGameInheritance+ObjectNumGrid"), grid, sign);
	}

	static object Anim(GameObject root)
	{
		Animator animator = Child(root).AddComponent<Animator>();
		// An empty controller lets the animator wrapper be built without any clips.
		animator.runtimeAnimatorController = new RuntimeAnimatorController();
		return Inner.New(Inner.T(Main, "InGameInheritance+ObjectAnimator"), animator, Util.AnimationKey.kOff);
	}

	static IList ReadChart(object play, string path)
	{
		// The list is typed to the note class so the loader can add the notes it reads.
		IList notes = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(Inner.T(Main, "InGameInheritance+MoveObjectDataClass")));
		Inner.Call(play, "SetScoreDataFileStream", path, notes);
		return notes;
	}

	/// <summary>A chart: header, "data", speed 2, start delay 1.5, the note count, then (lane, type, time) records.</summary>
	static byte[] Chart(string header, params (int lane, int type, float time)[] notes)
	{
		MemoryStream ms = new MemoryStream();
		using (BinaryWriter w = new BinaryWriter(ms))
		{
			// Layout: header plus "data" as ASCII, then speed and start delay as floats, then the
			// note count as an int.
			w.Write(Encoding.ASCII.GetBytes(header + "data"));
			w.Write(2f);
			w.Write(1.5f);
			w.Write(notes.Length);
			foreach ((int lane, int type, float time) in notes)
			{
				// Each record is lane and type as ints and time as a float, 12 bytes in all.
				w.Write(lane);
				w.Write(type);
				w.Write(time);
			}
		}
		return ms.ToArray();
	}
}
