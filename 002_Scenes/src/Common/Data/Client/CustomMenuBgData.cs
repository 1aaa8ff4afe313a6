/*
 * Menu background settings keyed by string. Each entry has an id, an open rank, week and hour
 * strings, a start/end DateTime pair and an ingameInfluence byte.
 */
using System;
using System.Collections.Generic;
using Common.Data.Server;
namespace Common.Data.Client
{
	public class CustomMenuBgData
	{
		public Dictionary<string, CustomMenuBgStatus> menuBgDic;
	}
	
	public class CustomMenuBgStatus
	{
		public ushort bgId;
		public ushort openRank;
		public string week_object;
		public string hour_object;
		public DateTime st_date;
		public DateTime ed_date;
		public string abNormal;
		public string abLight;
		public byte ingameInfluence;
	}
}
