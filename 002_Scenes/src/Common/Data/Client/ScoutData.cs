/*
 * Carries in one object the scout fields that BasicInfoData splits across ScoutIdData and
 * ScoutDistributionIdData. It adds explanation text and the isFirst, isFree, isPay, isCompensation
 * and stepcount values. Of the cost fields, only consume is non-nullable.
 */
using System;
using Common.Data.Server;
namespace Common.Data.Client
{
	public class ScoutData
	{
		public ushort scout_id;
		
		public byte scout_type;
		
		public uint sort_no;
		
		public byte group_id;
		
		public byte scout_distribution_id;
		
		public string url;
		
		public uint scout_explanation_id;
		
		public string scout_explanation;
		
		public ushort consume;
		
		public Nullable<ushort> ticket_consume;
		
		public Nullable<ushort> continue_consume;
		
		public Nullable<ushort> first_consume;
		
		public Nullable<ushort> disc_purchase_consume;
		
		public string img_url;
		
		public string img_url_small;
		
		public string web_url;
		
		public byte isFirst;
		
		public bool isFree;
		
		public bool isPay;
		
		public bool isCompensation;
		
		public int stepcount;
	}
}
