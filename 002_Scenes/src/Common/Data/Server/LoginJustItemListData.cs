/*
 * Maps a login count to a reward_icon_id and a reward_icon_v_id.
 */
using System;


namespace Common.Data.Server
{
    public class LoginJustItemListData
	{
        public UInt16 login_count;
		public byte reward_icon_id;
		public byte reward_icon_v_id;
		
	}
}
