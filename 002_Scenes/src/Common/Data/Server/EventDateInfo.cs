using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Base class for timed events, giving an ID, a name and the op_date to ed_date window. The
    /// DateTime kind depends on the deserializer, so compare values against the same clock the
    /// server used.
    /// </summary>
    public  class EventDateInfo
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;
		
        /// <summary>
        /// イベント名
        /// </summary>
        public string event_name;

    }

}
