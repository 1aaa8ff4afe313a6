using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using Scenes.Common;
using Scenes.Menu.SubMenu.Ranking;
using Xunit;

public class RankingTests
{
	[Fact]
	public void TheRankingSubmitListsTiesWithTheOwnEntryFirstAndStaysOnAnEventRankingError()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		(Ranking.eState kind, byte eventType, ushort eventId) rap = (RankingRapData.type, RankingRapData.eventType, RankingRapData.eventId);
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"public_id\":30}}");
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				server.On("/api/ranking/normal.json", "{\"status_code\":200,\"total_count\":45,\"score\":900,\"ranking\":2,\"ranking_list\":{\"a\":{\"public_id\":30,\"ranking\":2},\"b\":{\"public_id\":20,\"ranking\":2},\"c\":{\"public_id\":10,\"ranking\":1},\"d\":{\"public_id\":40}}}");
				server.On("/api/ranking/event.json", "{\"status_code\":200,\"total_count\":1,\"score\":0,\"ranking_list\":{\"a\":{\"public_id\":10,\"ranking\":1,\"score\":500}}}");
				// The ranking screen's submit as its init makes it (page 1), set up and stepped once a
				// frame for the kind the caller left in RankingRapData.
				object submit = null;
				Func<Func<bool>> start = () =>
				{
					submit = Inner.New(Inner.T(typeof(Ranking), "RankingSubmitServer"));
					Inner.Set(submit, "page", 1u);
					Inner.Call(submit, "init");
					return () => (bool)Inner.Call(submit, "execSubmit");
				};

				// The total ranking: by rank, the player's own entry first among equal ranks, unranked
				// entries left out; the own rank and score for the status panel, and a next page.
				RankingRapData.type = Ranking.eState.kTotal;
				Assert.True(Game.RunUntil(start()));
				Assert.Equal("{\"ranking_type\":1,\"song_id\":null,\"difficulty\":null,\"offset\":1,\"limit\":20}", server.requests[0].body);
				Assert.True((bool)Inner.Get(submit, "success"));
				Assert.Equal(new uint[] { 10, 30, 20 }, ((List<FriendListInfoData>)Inner.Get(submit, "rankingList")).Select(re => re.public_id));
				Assert.Equal(("2", "900"), ((string)Inner.Get(submit, "userRanking"), (string)Inner.Get(submit, "userScore")));
				Assert.False((bool)Inner.Get(submit, "lastPage"));

				// An event ranking where the player has no rank and no score: shown as "-", not joined.
				RankingRapData.type = Ranking.eState.kEvent;
				RankingRapData.eventType = 1;
				RankingRapData.eventId = 5;
				Assert.True(Game.RunUntil(start()));
				Assert.Equal("{\"event_type\":1,\"event_id\":5,\"offset\":1,\"limit\":20}", server.requests[1].body);
				Assert.Equal(500, ((List<FriendListInfoData>)Inner.Get(submit, "rankingList")).Single().score);
				Assert.False((bool)Inner.Get(submit, "isJoin"));
				Assert.True((bool)Inner.Get(submit, "lastPage"));

				// An event that has no ranking: the server's 460 opens the error window; its OK ends the
				// submit without success or an abort, so the ranking screen stays.
				server.On("/api/ranking/event.json", r => (200, "{\"status_code\":460}"));
				RankingRapData.eventId = 999;
				start();
				Assert.False(dialogs.Refused(submit, "execSubmit"));
			}
		}
		finally
		{
			(RankingRapData.type, RankingRapData.eventType, RankingRapData.eventId) = rap;
			DataManager.basicInfoData = saved;
		}
	}
}
