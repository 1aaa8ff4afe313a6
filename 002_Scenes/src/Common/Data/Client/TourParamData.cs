
/*
 * Holds one string, typeString, which is null until assigned.
 */
namespace Common.Data.Client
{
	public class TourParamData
	{
		public string typeString;
	}
}
