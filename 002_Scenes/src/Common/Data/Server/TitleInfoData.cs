/*
 * Wraps a string-keyed title table; each entry gives title and bgm numbers with open and end
 * dates.
 */
using System;
using Common.Data.Server.Common;
using System.Collections.Generic;

namespace Common.Data.Server
{
    public class TitleInfoData
	{
        public Dictionary<string, TitleInfoStatus> m_title;
	}


    public class TitleInfoStatus
	{
        public UInt16 title_id;
		public UInt16 title_no;
		public UInt16 bgm_no;
		public DateTime op_date;
		public DateTime ed_date;
		
	}
}
