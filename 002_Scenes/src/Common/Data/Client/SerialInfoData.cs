/*
 * A single string list, null until assigned.
 */
using System.Collections.Generic;
namespace Common.Data.Client
{
	public class SerialInfoData
	{
		public List<string> serialInfo;

	}
}
