/*
 * Voice playback fields. The constructor sets exists to false and all three names to null, the
 * same as their defaults.
 */
namespace Common.Data.Client
{
	public class PlayVoiceData
	{
		public PlayVoiceData()
		{
			this.exists = false;
			this.cueSheetName = null;
			this.cueSheetFullPath = null;
			this.cueName = null;
		}
	
		public bool exists { get; set; }
		
		public string cueSheetName { get; set; }
		
		public string cueSheetFullPath { get; set; }
		
		public string cueName { get; set; }
	}
}
