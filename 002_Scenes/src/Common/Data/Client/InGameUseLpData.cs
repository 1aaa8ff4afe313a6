/*
 * A song id and a difficulty, typed the same as in InGameResultRequestData.
 */
namespace Common.Data.Client
{
	public class InGameUseLpData
	{	
		public ushort song_id;
		
		public byte		difficulty;
	}
}
