using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// One song on a tour. event_id is a byte here but a ushort in EventDateInfo, so IDs above 255
    /// do not fit this field.
    /// </summary>
    public class EventTourSong
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public byte event_id;
		
        /// <summary>
        /// ツアー用難易度
        /// </summary>
        public byte event_tour_difficulty;
		
        /// <summary>
        /// ライブ番号
        /// </summary>
        public byte event_tour_song_no;
		
        /// <summary>
        /// 難易度
        /// </summary>
        public byte difficulty;
		
        /// <summary>
        /// ダメージ計算用のレート
        /// </summary>
        public ushort damage_rate;
		
        /// <summary>
        /// スコアボーナスレート
        /// </summary>
        public ushort point_bonus_rate;

    }

}
