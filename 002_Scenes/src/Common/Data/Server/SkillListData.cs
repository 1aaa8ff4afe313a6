/*
 * Master row for one skill: id, text ids and a byte maximum level.
 */
using System;

namespace Common.Data.Server
{
    public class SkillListData
	{
        public UInt16 skill_id;
		public UInt32 skill_name_id;
		public UInt32 skill_explanation_id;
		public byte skill_level_max;
		
	}
}
