using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Four text IDs for what a character says at game start and at result. They are IDs, not the
    /// text itself.
    /// </summary>
    public  class EventCollaboJackCharaWord
    {

        /// <summary>
        /// ゲーム開始時のセリフ（初回）
        /// </summary>
        public uint game_start_first;
		
        /// <summary>
        /// ゲーム開始時のセリフ（2回目以降）
        /// </summary>
        public uint game_start_next_later;
		
        /// <summary>
        /// リザルト成功時のセリフ
        /// </summary>
        public uint game_result_success;
		
        /// <summary>
        /// リザルト失敗時のセリフ
        /// </summary>
        public uint game_result_failure;

    }

}
