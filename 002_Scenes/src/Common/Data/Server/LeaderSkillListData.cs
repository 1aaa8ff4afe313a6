/*
 * Master row for one leader skill: id plus name and explanation text ids.
 */
using System;

namespace Common.Data.Server
{
    public class LeaderSkillListData
	{
        public UInt16 skill_leader_id;
		public UInt32 skill_leader_name_id;
		public UInt32 skill_leader_explanation_id;
		
	}
}
