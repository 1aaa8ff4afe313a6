using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// イベント選抜用の投票券を渡す型
    /// イベントIDと持っている投票券数を格納
    /// </summary>
    public class EventElectionTicket
    {

        /// <summary>
        /// イベント選抜ID
        /// </summary>
        public ushort election_id;
		
        /// <summary>
        /// 選抜投票券
        /// </summary>
        public int count_ticket;

    }

}
