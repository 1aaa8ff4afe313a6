/*
 * Checks result-screen helpers that need no scene. The first test covers rank thresholds and
 * rewards read from a song's score fields, and the friend window's isFriend flag taken from the
 * result data's friend entry. The second covers DataManager.updateManiacClear's new-clear and
 * all-clear flags on one song record. Each test sets the static data it reads and clears it at the
 * end.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Define;
using Common.RapData;
using LitJson;
using Scenes.Common;
using Scenes.Menu.SubMenu.Result;
using Xunit;

public class ResultTests
{
	[Fact]
	public void RankRewardsAreGotUpToTheBestRankAndAFriendIsNotAskedAgain()
	{
		Game.Start();
		// Fields are built for ranks c, b, a and s in that order: i from 0 to 3 gives bases 10000
		// to 40000, reward nums 5 to 20 and icon_v_id 0 to 3, so s has num 20 and icon 3.
		string json = "{" + string.Join(",", "cbas".Select((r, i) => $"\"score_{r}_base_value\":{(i + 1) * 10000},\"score_{r}_reward_type\":2,\"score_{r}_reward_num\":{(i + 1) * 5},\"score_{r}_reward_icon_id\":3,\"score_{r}_reward_icon_v_id\":{i}")) + "}";
		SpecialSongDifficultyData song = JsonMapper.ToObject<SpecialSongDifficultyData>(json);
		ResultRankData rank = Result.getResultRankData(Result.eRankData.kScore, song);
		Assert.Equal(new[] { 10000, 20000, 30000, 40000 }, new[] { rank.c, rank.b, rank.a, rank.s });
		ResultRewardData reward = Result.getResultRewardData(Result.eRankData.kScore, song, 2);
		// With 2 passed, c and b are got and a and s are not; with null, none are got.
		Assert.Equal(new[] { true, true, false, false }, new[] { reward.c.isGet, reward.b.isGet, reward.a.isGet, reward.s.isGet });
		Assert.Equal(20u, reward.s.num);
		Assert.Equal(3, reward.s.iconVId);
		Assert.False(Result.getResultRewardData(Result.eRankData.kScore, song, null).c.isGet);

		ResultWindowController window = new ResultWindowController();
		ResultRapData.data.friendData = new FriendListInfoData { friend_status = (byte)FriendStatusType.FRIEND, player_name = "A" };
		window.initFriendWindow();
		Assert.True(window.isFriend);
		ResultRapData.data.friendData.friend_status = (byte)FriendStatusType.NONE;
		window.initFriendWindow();
		Assert.False(window.isFriend);
		ResultRapData.releaseData();
	}

	[Fact]
	public void ManiacClearIsNewOnceAndTheExpertAllClearNeedsAllEight()
	{
		Game.Start();
		SongListData record = new SongListData();
		DataManager.basicInfoData = new BasicInfoData { user = new UserData { u_song = new Dictionary<string, Dictionary<string, SongListData>> { { "12", new Dictionary<string, SongListData> { { "4", record } } } } } };
		// Each of types 1 to 7 is new the first time; repeating type 7 returns false.
		for (byte type = 1; type <= 7; type++)
		{
			Assert.True(DataManager.updateManiacClear(12, 4, type, 1));
		}
		Assert.False(DataManager.updateManiacClear(12, 4, 7, 1));
		Assert.Equal(0, record.maniac_all_clear_flag);
		// A type 8 with 0 is not a clear, and the all-clear flag only becomes 1 after type 8 is
		// cleared with 1.
		Assert.False(DataManager.updateManiacClear(12, 4, 8, 0));
		Assert.Equal(0, record.maniac_8_clear_flag);
		Assert.True(DataManager.updateManiacClear(12, 4, 8, 1));
		Assert.Equal(1, record.maniac_all_clear_flag);
		DataManager.basicInfoData = null;
	}
}
