/*
 * One card album reward row with public fields only: op_date and ed_date bound it, and
 * reward_card_id is nullable, so check HasValue.
 */
using System;

namespace Common.Data.Server
{
    public class CardAlbumRewardListData
    {
        public UInt16 card_album_reward_id;
        public UInt32 card_album_reward_explanation_id;
        public byte card_album_reward_type;
        public UInt16 need_number;
        public DateTime op_date;
        public DateTime ed_date;
        public UInt32 reward_num;
        public byte reward_type;
        public Nullable<UInt16> reward_card_id;
        public byte reward_icon_id;
        public byte reward_icon_v_id;
    }
}
