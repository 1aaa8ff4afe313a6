/*
 * An empty class with no fields and no methods.
 */
using Common.Data.Server;
namespace Common.Data
{
	public class NowCardData
	{

	}
}
