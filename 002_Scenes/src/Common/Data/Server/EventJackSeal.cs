using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// 追加情報として預ける型
    /// </summary>
    public class EventJackSeal
    {

        /// <summary>
        /// イベントID 
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// 持ってる印数
        /// </summary>
        public byte seal;

    }

}
