/*
 * Maps one byte step count to a byte disc cost, so both values range from 0 to 255.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class EventBingoStepUpNecessaryDisc
    {

        /// <summary>
        /// ステップ数
        /// </summary>
        public byte step_up;
		
        /// <summary>
        /// 消費するディスク個数
        /// </summary>
        public byte consume_disc;

    }

}
