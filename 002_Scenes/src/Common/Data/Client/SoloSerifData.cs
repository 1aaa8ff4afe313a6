/*
 * A string-keyed map of entries, each with an id, a screen id, text, a sheet name, a voice id, a
 * face byte and a tag.
 */
using System.Collections.Generic;

namespace Common.Data.Client
{
	public class SoloSerifData
	{
		public Dictionary<string, SoloInData> serif;
	}
	
	public class SoloInData
	{
		public uint	id;
		public uint	screenId;
		public string serif;
		public string qSheet;
		public uint	voiceId;
		public byte	face;
		public string tag;
	}
}
