/*
 * Master row for one story chapter: id, name text id and open date.
 */
using System;

namespace Common.Data.Server
{
    public class MainStoryChapterListData
	{
        public UInt16 story_chapter_id;
		public UInt32 story_chapter_name_id;
		public DateTime op_date;
		
	}
}
