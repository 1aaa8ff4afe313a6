/*
 * Per-character parameters in a string-keyed map. Each entry pairs string sheet names with uint
 * names for scount, change, phone, dl and title, and carries eight day strings, each with its own
 * tag string. Only fields, no logic.
 */
using System.Collections.Generic;

namespace Common.Data.Client
{
	public class CharaParamData
	{
		public Dictionary<string, CharaParamInfoData> charaParam;
	}
	
	public class CharaParamInfoData
	{
		public ushort	chara_id;
		public string scount_qSheet;
		public uint	scount_qName;
		public string change_qSheet;
		public uint	change_qName;
		public string phone_qSheet;
		public uint	phone_qName;
		public string dl_qSheet;
		public uint	dl_qName;
		public string title_qSheet;
		public uint	title_qName;
		public string day1;
		public string day1tag;
		public string day2;
		public string day2tag;
		public string day3;
		public string day3tag;
		public string day4;
		public string day4tag;
		public string day5;
		public string day5tag;
		public string day6;
		public string day6tag;
		public string day7;
		public string day7tag;
		public string day8;
		public string day8tag;
	}
}
