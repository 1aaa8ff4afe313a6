using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// task_object is a string whose format depends on task_type.
    /// </summary>
    public  class EventBingoTaskData
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// ビンゴ難易度ID
        /// </summary>
        public byte bingo_difficulty;
		
        /// <summary>
        /// タスクID
        /// </summary>
        public byte task_id;
		
        /// <summary>
        /// タスク種別
        /// </summary>
        public byte task_type;
		
        /// <summary>
        /// タスク対象
        /// </summary>
        public string task_object;

    }

}
