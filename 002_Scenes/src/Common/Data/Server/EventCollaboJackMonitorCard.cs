using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// The explicit empty constructor keeps a public parameterless constructor in place, which
    /// deserializers need to create the object.
    /// </summary>
    public class EventCollaboJackMonitorCard
    {

        /// <summary>
        /// コラボキャラID
        /// </summary>
        public ushort collabo_chara_id;
		
        /// <summary>
        /// コラボモニターカードID
        /// </summary>
        public ushort collabo_monitor_card_id;
		
        /// <summary>
        /// モニター画像
        /// </summary>
        public string monitor_chara_resource;
		
        /// <summary>
        /// モニター画像用アトラス
        /// </summary>
        public string monitor_chara_atlas;

        //空のコンストラクタ追加
        public EventCollaboJackMonitorCard()
        {

        }

    }

}
