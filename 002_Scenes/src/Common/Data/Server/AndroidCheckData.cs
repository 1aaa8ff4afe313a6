
/*
 * Carries one string field, token.
 */
namespace Common.Data.Server
{
	public class AndroidCheckData
	{
		public string	token;
	}
}
