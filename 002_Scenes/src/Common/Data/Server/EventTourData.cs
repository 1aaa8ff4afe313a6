/*
 * Groups tour start info with a string-keyed map of tour songs; the nested EventDiscData holds
 * only a user status.
 */
using System;
using System.Collections.Generic;
using Common.Data.Server.Common;

namespace Common.Data.Server
{
	public class EventTourData
	{
		public EventTourInfo u_event_tour_start;
		public Dictionary<string, EventTourSongInfo> u_event_tour_song;

		public class EventTourInfo
		{
			public UInt16 event_id;
			public byte event_tour_difficulty;
			public byte event_tour_type;
			public UInt32 unit_hp;
			public UInt32 unit_remaining_hp;
			public byte song_no_status;
			/// <summary>
			/// A single string, not a list; splitting it into separate ids is left to readers.
			/// </summary>
			public string song_ids;
		}

		public class EventTourSongInfo
		{
			public byte event_tour_song_no;
			public UInt16 song_id;
			public byte difficulty;
			public Nullable<byte> total_rank;
		}

		public class EventDiscData
		{
			public StatusInfoData u_status;
		}
	}
}
