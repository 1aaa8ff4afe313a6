using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Scenes.Common;
using Xunit;

public class SongSelectTests
{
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
			TimeManager.virtualNowTimeSet((long)(Now - TimeManager.kEpochTime).TotalMilliseconds);
			// The new-song marks and the resource list (no music downloaded), as the title's data step loads them.
			DataManager.NewDataLoad();
			ResourceManager.resourceListJsonData = new ResourceListJsonData { j = new Dictionary<string, ResourceListInfo>() };

			Dictionary<int, Dictionary<int, List<JacketData>>> list = DataManager.jacketListDic();
			Assert.Equal(new ushort[] { 102, 101 }, list[1][1].Select(j => j.songId));
			Assert.Equal(new ushort[] { 101 }, list[1][2].Select(j => j.songId));
			Assert.Null(list[1][3]);
			// Specials list every difficulty they have; guerrilla songs join them, marked.
			Assert.Equal(new ushort[] { 202 }, list[2][4].Select(j => j.songId));
			Assert.Equal(new ushort[] { 202, 301 }, list[2][2].Select(j => j.songId));
			Assert.Equal(new[] { false, true }, list[2][2].Select(j => j.guerrillaFlg));
			Assert.Equal(10, list[1][2][0].needLp);

			// A day on, the song that opens then is listed too.
			TimeManager.virtualNowTimeSet((long)(Now.AddDays(2) - TimeManager.kEpochTime).TotalMilliseconds);
			Assert.Equal(new ushort[] { 102, 101, 103 }, DataManager.jacketListDic()[1][1].Select(j => j.songId));

			// The move to play reads the chosen song and difficulty from the same tables.
			Assert.Equal(1000101u, DataManager.songInfo(101).song_name_id);
			Assert.Equal(15, DataManager.songInData(101, 3).need_lp);
			Assert.Null(DataManager.songInData(102, 2));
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
	public void SupportListComesFromTheServerAndTheChosenOneBecomesThePlaysFriendCard()
	{
		Game.Start();
		// A request the test before ended may still be winding down.
		Game.NetworkFree();
		LowFrequencyData low = DataManager.lowFrequencyData;
		DataManager.lowFrequencyData = new LowFrequencyData { m_card = new Dictionary<string, CardListData> { { "55", new CardListData { card_id = 55, chara_id = 3 } } } };
		try
		{
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/game/support.json", "{\"status_code\":200,\"support_list\":{\"1\":{\"77\":{\"player_id\":77,\"player_name\":\"Rin\",\"friend_status\":1,\"card\":{\"card_id\":55,\"card_level\":30,\"skill_level\":2}}},"
					+ "\"2\":{\"91\":{\"player_id\":91,\"player_name\":\"Sou\",\"friend_status\":0,\"card\":{\"card_id\":55,\"card_level\":10,\"skill_level\":1}}}}}");
				List<FriendListInfoData> supports = null;
				ErrorObject failed = null;
				// As the song screen asks: the supports of every group in one list.
				Action ask = () => NetworkManager.inGameSupportAccess(d =>
				{
					supports = d.support_list.Values.SelectMany(g => g.Values).ToList();
					NetworkManager.end();
				}, e => failed = e);
				ask();
				Assert.True(Game.RunUntil(() => supports != null || failed != null));
				Assert.Null(failed);
				Assert.Equal(new[] { "Rin", "Sou" }, supports.Select(f => f.player_name));
				FriendCardStatus friend = DataManager.supportStatus(supports[0]);
				Assert.Equal(3, friend.chara_id);
				Assert.Equal(2, friend.skill_level());
				Assert.Equal(1, friend.uniqueValue());

				// An error status gives no list.
				Game.Frames(2);
				server.On("/api/game/support.json", r => (200, "{\"status_code\":500}"));
				supports = null;
				ask();
				Assert.True(Game.RunUntil(() => supports != null || failed != null));
				NetworkManager.end();
				Assert.Equal(500, failed.errorType);
				Assert.Null(supports);
			}
		}
		finally
		{
			DataManager.lowFrequencyData = low;
			Game.Frames(2);
		}
	}

	static SpecialSongListData Song(ushort id, uint sort, DateTime? opens = null, DateTime? ends = null, ushort rank = 0, string week = "1111111", string hours = null)
	{
		return new SpecialSongListData
		{
			song_id = id, song_name_id = 1000000u + id, sort_no = sort, song_type = 1,
			song_open_type = (byte)(rank > 0 ? 1 : 0), song_open_value = rank,
			op_date = opens ?? Now.AddYears(-1), ed_date = ends ?? Now.AddYears(1),
			week_object = week, hour_object = hours ?? new string('1', 24),
		};
	}

	static Dictionary<string, SpecialSongListData> Songs(params SpecialSongListData[] songs)
	{
		return songs.ToDictionary(s => s.song_id.ToString());
	}

	/// <summary>Difficulties 1..count of each song, 5 LP a step.</summary>
	static Dictionary<string, Dictionary<string, SpecialSongDifficultyData>> Difficulties(params (ushort id, int count)[] songs)
	{
		return songs.ToDictionary(s => s.id.ToString(), s => Enumerable.Range(1, s.count).ToDictionary(d => d.ToString(),
			d => new SpecialSongDifficultyData { song_id = s.id, difficulty = (byte)d, need_lp = (ushort)(5 * d) }));
	}
}
