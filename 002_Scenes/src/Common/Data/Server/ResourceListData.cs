/*
 * Describes one scene resource by id, name, type and revision number.
 */
using System;


namespace Common.Data.Server
{
    public class ResourceListData
	{
        public byte scene_id;
		public string scene_name;
		public byte scene_type;
		public UInt16 revision;
	}
}
