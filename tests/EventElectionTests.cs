/*
 * Runs the election vote request object against a local server. A vote of 2 sends its election,
 * choice and count, then stores the ticket count the reply returns while leaving other elections
 * untouched. A refused vote of 99 changes nothing stored.
 */
using System;
using Common.Data.Server;
using Scenes.Common;
using Scenes.Event;
using Xunit;

public class EventElectionTests
{
	[Fact]
	public void TheVoteServerStoresTheTicketsLeftAndARefusedVoteGoesBackToTheTitle()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		BasicInfoData saved = DataManager.basicInfoData;
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"u_status\":{},\"u_election_ticket\":{\"1\":{\"election_id\":1,\"count_ticket\":5},\"2\":{\"election_id\":2,\"count_ticket\":8}}}}");
		try
		{
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				server.On("/api/event/election.json", "{\"status_code\":200,\"u_election_ticket\":{\"1\":{\"election_id\":1,\"count_ticket\":3}}}");
				// The election screen's server as its vote window sets it up and polls it, once a frame.
				Type serverType = Inner.T(typeof(Event), "EventElection+EventElectionSubmitServer");
				object vote = Inner.New(serverType);
				// send re-inits the request as a vote and sets election 1, choice 7 and the count
				// each time, so the two calls differ only in num.
				Action<int> send = num =>
				{
					Inner.Call(vote, "init", Enum.Parse(Inner.T(serverType, "submitType"), "kVote"));
					Inner.Set(vote, "electionId", (ushort)1, "choicesId", (ushort)7, "num", num);
				};
				send(2);
				Assert.True(Game.RunUntil(() => (bool)Inner.Call(vote, "execSubmit")));
				Assert.True((bool)Inner.Get(vote, "success"));
				Assert.Equal("{\"election_id\":1,\"choices_id\":7,\"num\":2}", server.requests[0].body);
				// Election 1 drops from 5 to the reply's 3, and election 2, which the reply leaves
				// out, keeps its 8.
				Assert.Equal((3, 8), (DataManager.userData.u_election_ticket["1"].count_ticket, DataManager.userData.u_election_ticket["2"].count_ticket));

				// More votes than tickets held: the server's 471, whose window sends the election screen back to the title.
				server.On("/api/event/election.json", r => (200, "{\"status_code\":471}"));
				send(99);
				Assert.True(dialogs.Refused(vote, "execSubmit"));
				// The refused vote leaves election 1 at the 3 stored by the earlier reply.
				Assert.Equal(3, DataManager.userData.u_election_ticket["1"].count_ticket);
			}
		}
		finally
		{
			DataManager.basicInfoData = saved;
			Game.Frames(2);
		}
	}
}
