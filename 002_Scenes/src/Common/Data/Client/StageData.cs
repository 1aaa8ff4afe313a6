/*
 * A string-keyed stage map. Each entry has numbers, a rank, a string id, a new flag, week and hour
 * strings, and a start/end DateTime pair.
 */
using System;
using System.Collections.Generic;
using Common.Data.Server;

namespace Common.Data.Client
{
	public class StageData
	{
		public Dictionary<string, StageStatus> stageList;
	}
	
	public class StageStatus
	{
		public ushort stageNo;
		public ushort variationCount;
		public ushort openRank;
		public uint stringId;
		public bool newflg;
		public string week_object;
		public string hour_object;
		public DateTime	st_date;
		public DateTime	ed_date;
		
	}		
}
