using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Links an event to the card it grants and to that card's tap bonus. Here tap_bonus_value is a
    /// ushort, while the festival's field of the same name is a byte, so the two ranges differ.
    /// </summary>
    public class EventSpecialAttackCardData
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;
		
        /// <summary>
        /// 付与されるカードのカードID
        /// </summary>
        public ushort card_id;
		
        /// <summary>
        /// 全タッチ数ボーナスタップ数
        /// </summary>
        public ushort tap_bonus_value;

    }

}
