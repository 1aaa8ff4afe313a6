
/*
 * Holds a single int status_code, which stays 0 if never set.
 */
namespace Common.Data.Client
{
	public class ResponseStatusData
	{
		public int status_code;
	}
}
