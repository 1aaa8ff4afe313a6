/*
 * Plain fields: a version string, two uint counters and a byte flag.
 */
namespace Common.Data.Client
{
	public class GrowthData
	{
		public string growthExecVersion;
		public uint messageRequestCount;
		public byte reviewExecFlg;
		public uint appBootCount;
	}
}
