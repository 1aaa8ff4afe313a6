/*
 * A string-keyed map whose values each hold one string and six numeric fields.
 */
using System.Collections.Generic;
namespace Common.Data.Client
{
	public class ResourceListJsonData
	{
		public Dictionary<string, ResourceListInfo> j;
	}
	
	public class ResourceListInfo
	{
		public string a;
		public uint	 b;
		public byte	 c;
		public byte	 d;
		public byte	 e;
		public ushort f;
		public ushort g;
	}
}
