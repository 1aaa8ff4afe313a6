
/*
 * Four ushort revisions, a uuid string, unixNowTime as a long, byte flags and a uint public_id.
 */
namespace Common.Data.Client
{
	public class RequiredInfoData
	{
		public ushort	revisionLow;
		public ushort	revisionBasic;
		public ushort	revisionResource;
		public ushort	revisionString;
		public string	uuid;
		public long		unixNowTime;
		public byte		lostFileCheck;
		public byte		updateLow;
		public uint		public_id;
		public byte		newUserPushFlag;
		public byte		stringRefresh1_2_15;
	}
}
