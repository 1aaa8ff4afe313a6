/*
 * Has the same fields as CardAlbumRewardListData: a ushort reward ID and a byte get_flag, with no
 * behaviour.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public  class UserCardAlbumRewardData
    {

        /// <summary>
        /// カード図鑑報酬
        /// </summary>
        public ushort card_album_reward_id;
		
        /// <summary>
        /// 取得フラグ
        /// </summary>
        public byte get_flag;

    }

}
