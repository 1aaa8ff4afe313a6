/*
 * A string-keyed map of pair entries. Each entry holds pair and my text, sheet and voice values,
 * plus myFace.
 */
using System.Collections.Generic;
namespace Common.Data.Client
{
	public class PairSerifData
	{
		public Dictionary<string, PairInData> pair;
	}
	
	public class PairInData
	{
		public ushort	pairId;
		public string	pairString;
		public string	pairQsheet;
		public uint		pairVoice;
		public string	myString;
		public string	myQsheet;
		public uint		myVoice;
		public uint		myFace;
	}
}
