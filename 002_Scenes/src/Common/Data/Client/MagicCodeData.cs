/*
 * Four string codes, for the font, string, low and resource-list files.
 */
namespace Common.Data.Client
{
	public class MagicCodeData
	{
		public string fontFileMagicCode;
		public string stringFileMagicCode;
		public string lowMagicCode;
		public string resourcesListFileMagicCode;
	}
}
