/*
 * One episode row within a character's card group, with its name text id, opening intimacy and mic
 * flag.
 */
using System;

namespace Common.Data.Server
{
    public class LoveStoryEpisodeListData
	{
		public UInt16 chara_id;
		public UInt16 cardgroup_id;
		public byte story_love_episode_id;
		public UInt32 story_love_episode_name_id;
		public UInt16 open_intimacy;
		public byte mic_flag;
		
	}
}
