using Common.Data.Server;
using Common.Network.Request;
using Scenes.Common;
using Xunit;

public class EventElectionTests
{
	[Fact]
	public void AVoteReturnsTheTicketsLeftAndARefusedVoteFails()
	{
		Game.Start();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/event/election.json", "{\"status_code\":200,\"u_election_ticket\":{\"1\":{\"election_id\":1,\"count_ticket\":3}}}");
			ErrorObject error;
			EventElectionTicketData tickets = Game.Reply<EventElectionTicketData>((ok, fail) => NetworkManager.eventElectionVoteResponseAccess(new eventElectionVoteRequest(1, 7, 2), ok, fail), out error);
			Assert.Equal("{\"election_id\":1,\"choices_id\":7,\"num\":2}", server.requests[0].body);
			Assert.Equal(3, tickets.u_election_ticket["1"].count_ticket);

			// More votes than tickets held: the server's 471, on which the election screen goes back to the title (action 1).
			server.On("/api/event/election.json", r => (200, "{\"status_code\":471}"));
			tickets = Game.Reply<EventElectionTicketData>((ok, fail) => NetworkManager.eventElectionVoteResponseAccess(new eventElectionVoteRequest(1, 7, 99), ok, fail), out error);
			Assert.Null(tickets);
			Assert.Equal(73, error.apiType);
			Assert.Equal(1, ErrorManager.errorAction(error));
		}
	}
}
