/*
 * One election event: its id, type, name, vote start, open and end dates, image and web URLs, and
 * a string-keyed map of choice ids.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class EventElectionData
    {
        public UInt16 election_id;
        public byte type;
        public string election_name;
        public byte ticket_picture_no;
        public DateTime vote_start_date;
        public DateTime op_date;
        public DateTime ed_date;
        public string img_url_before;
        public string img_url;
        public string web_url;
        public Dictionary<string, UInt16> choices_id;
    }
}
