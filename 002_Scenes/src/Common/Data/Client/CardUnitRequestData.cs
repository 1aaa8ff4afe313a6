/*
 * Unit request fields: a number, a name, a main flag, and a leader plus six slots held as nullable
 * card numbers, the long type CardStatus.currentCardNo uses.
 */
using System;
using Common.Data.Client;
using Common.Data.Server;
namespace Common.Data.Client
{
	public class CardUnitRequestData
	{
		public byte unit_no;
		public string unit_name;
		public Nullable<long> leader_card_no;
		public Nullable<long> card_no_1;
		public Nullable<long> card_no_2;
		public Nullable<long> card_no_3;
		public Nullable<long> card_no_4;
		public Nullable<long> card_no_5;
		public Nullable<long> card_no_6;
		public byte main_unit_flag;
	}
}
