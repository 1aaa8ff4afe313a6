using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// ツアー完走カウントを保存しておくクラス
    /// ツアー完走報酬の取得判定のため、必要
    /// </summary>
    public class EventTourClearCountInfo
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// ツアー完走回数
        /// </summary>
        public ushort tour_clear_count;

    }

}
