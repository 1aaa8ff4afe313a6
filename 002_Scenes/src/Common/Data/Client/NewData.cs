/*
 * Holds six string-to-byte maps, a difficulty count map, single counters and flags, score totals
 * and a clear time. A DateTime that is never set holds DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
namespace Common.Data.Client
{
	public class NewData
	{
		public uint			public_id;
		
		public Dictionary<string, byte>	newStage;
		
		public Dictionary<string, byte>		uniqueSongKey;
		
		public Dictionary<string, byte>	newCardNo;
		
		public Dictionary<string, byte>	newChara;
		
		public Dictionary<string, byte>	newCard;
		
		public Dictionary<string, byte>	newAlbum;
		
		public byte			oldMessage;
		
		public ushort		oldApproval;
		
		public byte			newScout;
		
		public ushort		newEvent;
		
		public Dictionary<string, byte>	difficulty_Count;
		
		public uint			cumulative_Score;
		
		public uint			max_Score;
		
		public DateTime	inGameClearTime;
	}
}
