/*
 * Result fields for one play of a song at a difficulty: score, combo, per-judgement counts, ranks
 * and event values; the nullable ones may be absent. get_intimacy_list maps string keys to card
 * number and intimacy pairs, and card_no uses CardStatus.currentCardNo's long type.
 */
using Common.Data.Server;
using System;
using System.Collections.Generic;
namespace Common.Data.Client
{
	public class InGameResultRequestData
	{	
		public ushort song_id;
		
		public byte difficulty;

		public int max_score;
			
		public ushort max_combo;
		
		public Nullable<byte> score_rank;
		
		public Nullable<byte> combo_rank;
		
		public Nullable<byte> total_rank;
		
		public byte full_combo_flag;
		
		public Dictionary<string, InGameResultLovePointData> get_intimacy_list;
		
		public string hash;
		
		public ushort kiss;
		
		public ushort miss;

		public ushort bad;
		
		public ushort good;
		
		public ushort great;
		
		public ushort perfect;
		
		public Nullable<uint> event_point;
		
		public Nullable<uint> event_jack_score;
		
		public Nullable<uint> event_tour_unit_hp;
		
		public byte maniac_type;
		
		public Nullable<int> place_id;
		
	}
	
	public class InGameResultLovePointData
	{	
		public long card_no;
		
		public ushort intimacy;
	}
	
		
}
