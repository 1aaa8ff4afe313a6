/*
 * Wraps a single ushort chara_id and holds no other state.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class CharaListData
    {

        /// <summary>
        /// キャラ
        /// </summary>
        public ushort chara_id;

    }

}
