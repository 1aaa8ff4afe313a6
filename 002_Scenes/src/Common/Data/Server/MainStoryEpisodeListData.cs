/*
 * One episode of a story chapter, with an open type and two nullable open values.
 */
using System;

namespace Common.Data.Server
{
    public class MainStoryEpisodeListData
	{
        public UInt16 story_chapter_id;
		public byte story_episode_id;
		public UInt32 story_episode_name_id;
		public byte story_open_type;
		public Nullable<UInt16> story_open_value;
		public Nullable<UInt16> story_open_value_2;
		
	}
}
