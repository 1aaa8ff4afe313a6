/*
 * Records a byte difficulty and a ushort clear count for one song entry, with no logic of its own.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class FriendClearSongListData
    {

        /// <summary>
        /// クリアした難易度
        /// </summary>
        public byte difficulty;
		
        /// <summary>
        /// クリア回数
        /// </summary>
        public ushort clear_count;

    }

}
