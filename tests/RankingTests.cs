using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Scenes.Common;
using Scenes.Menu.SubMenu.Ranking;
using Xunit;

public class RankingTests
{
	[Fact]
	public void TotalRankingListsTiesWithTheOwnEntryFirstAndAnEventRankingErrorIsShown()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"public_id\":30}}");
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/ranking/normal.json", "{\"status_code\":200,\"total_count\":45,\"score\":900,\"ranking\":2,\"ranking_list\":{\"a\":{\"public_id\":30,\"ranking\":2},\"b\":{\"public_id\":20,\"ranking\":2},\"c\":{\"public_id\":10,\"ranking\":1},\"d\":{\"public_id\":40}}}");
			ErrorObject error;
			StandingRankingData total = Game.Reply<StandingRankingData>((ok, fail) => NetworkManager.standingRankingAccess(new standingRankingRequest(1, null, null, 1, 20), ok, fail), out error);
			Assert.Equal("{\"ranking_type\":1,\"song_id\":null,\"difficulty\":null,\"offset\":1,\"limit\":20}", server.requests[0].body);
			Assert.Equal(2u, total.ranking);
			Assert.Equal(45u, total.total_count);

			// The ranking screen's list: by rank, the player's own entry first among equal ranks, unranked entries left out.
			Type submit = typeof(Ranking).GetNestedType("RankingSubmitServer", BindingFlags.NonPublic);
			object sequence = Activator.CreateInstance(submit);
			submit.GetMethod("SetRankingList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sequence, new object[] { total.ranking_list });
			List<FriendListInfoData> list = (List<FriendListInfoData>)submit.GetProperty("rankingList").GetValue(sequence);
			Assert.Equal(new uint[] { 10, 30, 20 }, list.Select(re => re.public_id));

			server.On("/api/ranking/event.json", "{\"status_code\":200,\"total_count\":1,\"score\":0,\"ranking_list\":{\"a\":{\"public_id\":10,\"ranking\":1,\"score\":500}}}");
			EventRankingData ranking = Game.Reply<EventRankingData>((ok, fail) => NetworkManager.eventRankingAccess(new eventRankingRequest(1, 5, 1, 20), ok, fail), out error);
			Assert.Equal("{\"event_type\":1,\"event_id\":5,\"offset\":1,\"limit\":20}", server.requests[1].body);
			Assert.Null(ranking.ranking);
			Assert.Equal(500, ranking.ranking_list["a"].score);

			// An event that has no ranking: the server's 460, on which the ranking screen stays (action 3).
			server.On("/api/ranking/event.json", r => (200, "{\"status_code\":460}"));
			ranking = Game.Reply<EventRankingData>((ok, fail) => NetworkManager.eventRankingAccess(new eventRankingRequest(1, 999, 1, 20), ok, fail), out error);
			Assert.Null(ranking);
			Assert.Equal(460, error.errorType);
			Assert.Equal(42, error.apiType);
			Assert.Equal(3, ErrorManager.errorAction(error));
		}
		DataManager.basicInfoData = saved;
	}
}
