/*
 * Wraps a string-keyed map of EventElectionTicket entries and nothing else.
 */
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class EventElectionTicketData
    {
        public Dictionary<string, EventElectionTicket> u_election_ticket;
    }
}
