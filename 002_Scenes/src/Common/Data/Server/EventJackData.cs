/*
 * Models jack event state in two halves: info holds a total defeat count and a string-keyed map of
 * in-game entries, while log holds a string-keyed map of log entries. Entries in both halves carry
 * their own string-keyed join_list of participants with player id, name and score. The two join
 * types have identical fields but are separate classes.
 */
using System;
using System.Collections.Generic;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
    public class EventJackData
    {
        public EventJackInGameData info;
        public EventJackLogData log;
    }


    public class EventJackInGameData
    {
        public UInt32 total_defeat_count;
        public Dictionary<string, EventJackInGameInfoData> list;
    }


    public class EventJackInGameInfoData
    {
        public UInt16 seq;
        public UInt32 enter_player_id;
        /// <summary>
        /// Signed 64-bit, the same type as InGameResultData.event_jack_enter_no.
        /// </summary>
        public Int64 jack_enter_no;
        public string player_name;
        public UInt16 leader_card_id;
        public UInt16 song_id;
        public byte difficulty;
        public UInt16 stage_id;
        public UInt32 score;
        public DateTime escape_date;
        public byte help_flag;
        public Dictionary<string, EventJackInGameJoinData> join_list;
        public byte event_jack_boss_id;
    }


    public class EventJackInGameJoinData
    {
        public UInt32 player_id;
        public string player_name;
        public UInt32 score;
    }


    public class EventJackLogData
    {
        public Dictionary<string, EventJackLogInfoData> list;

    }


    public class EventJackLogInfoData
    {
        public UInt16 seq;
        public string player_name;
        public UInt16 leader_card_id;
        public UInt16 song_id;
        public byte difficulty;
        public DateTime up_date;
        public string result_text;
        public Dictionary<string, EventJackLogJoinData> join_list;
        public byte result_status;
        public UInt32 enter_player_id;
    }


    /// <summary>
    /// Same three fields as EventJackInGameJoinData, but a distinct type, so one cannot be assigned
    /// to the other.
    /// </summary>
    public class EventJackLogJoinData
    {
        public UInt32 player_id;
        public string player_name;
        public UInt32 score;
    }
}
