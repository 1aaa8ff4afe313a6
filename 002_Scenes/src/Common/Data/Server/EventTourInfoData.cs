using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Tour event settings, with fields from EventDateInfo. There are up to five places, and a null
    /// place ID means that slot is unused.
    /// </summary>
    public  class EventTourInfoData : EventDateInfo
    {

        /// <summary>
        /// ツアー出演地ID_1
        /// </summary>
        public System.Nullable<ushort> event_tour_place_id_1;
		
        /// <summary>
        /// ツアー出演地ID_2
        /// </summary>
        public System.Nullable<ushort> event_tour_place_id_2;
		
        /// <summary>
        /// ツアー出演地ID_3
        /// </summary>
        public System.Nullable<ushort> event_tour_place_id_3;
		
        /// <summary>
        /// ツアー出演地ID_4
        /// </summary>
        public System.Nullable<ushort> event_tour_place_id_4;
		
        /// <summary>
        /// ツアー出演地ID_5
        /// </summary>
        public System.Nullable<ushort> event_tour_place_id_5;
		
        /// <summary>
        /// EventPoint基礎値_1
        /// </summary>
        public uint base_event_point_1;
		
        /// <summary>
        /// EventPoint基礎値_2
        /// </summary>
        public uint base_event_point_2;
		
        /// <summary>
        /// EventPoint基礎値_3
        /// </summary>
        public uint base_event_point_3;
		
        /// <summary>
        /// EventPoint基礎値_4
        /// </summary>
        public uint base_event_point_4;
		
        /// <summary>
        /// EventPoint基礎値_5
        /// </summary>
        public uint base_event_point_5;
		
        /// <summary>
        /// EventPoint基礎値_6
        /// </summary>
        public uint base_event_point_6;
		
        /// <summary>
        /// EventPoint基礎値_7
        /// </summary>
        public uint base_event_point_7;
		
        /// <summary>
        /// EventPoint基礎値_8
        /// </summary>
        public uint base_event_point_8;
		
        /// <summary>
        /// EventPoint基礎値_9
        /// </summary>
        public uint base_event_point_9;
		
        /// <summary>
        /// EventPoint基礎値_10
        /// </summary>
        public uint base_event_point_10;
		
        /// <summary>
        /// タイプ別タップボーナス値
        /// </summary>
        public byte type_tap_bonus_value;
		
        /// <summary>
        /// スコアボーナス開始値_1
        /// </summary>
        public System.Nullable<int> score_bonus_start_1;
		
        /// <summary>
        /// スコアボーナスポイント_1
        /// </summary>
        public System.Nullable<int> score_bonus_point_1;
		
        /// <summary>
        /// スコアボーナス開始値_2
        /// </summary>
        public System.Nullable<int> score_bonus_start_2;
		
        /// <summary>
        /// スコアボーナスポイント_2
        /// </summary>
        public System.Nullable<int> score_bonus_point_2;
		
        /// <summary>
        /// スコアボーナス開始値_3
        /// </summary>
        public System.Nullable<int> score_bonus_start_3;
		
        /// <summary>
        /// スコアボーナスポイント_3
        /// </summary>
        public System.Nullable<int> score_bonus_point_3;
		
        /// <summary>
        /// スコアボーナス開始値_4
        /// </summary>
        public System.Nullable<int> score_bonus_start_4;
		
        /// <summary>
        /// スコアボーナスポイント_4
        /// </summary>
        public System.Nullable<int> score_bonus_point_4;
		
        /// <summary>
        /// スコアボーナス開始値_5
        /// </summary>
        public System.Nullable<int> score_bonus_start_5;
		
        /// <summary>
        /// スコアボーナスポイント_5
        /// </summary>
        public System.Nullable<int> score_bonus_point_5;
		
        /// <summary>
        /// スコアボーナス開始値_6
        /// </summary>
        public System.Nullable<int> score_bonus_start_6;
		
        /// <summary>
        /// スコアボーナスポイント_6
        /// </summary>
        public System.Nullable<int> score_bonus_point_6;
		
        /// <summary>
        /// スコアボーナス開始値_7
        /// </summary>
        public System.Nullable<int> score_bonus_start_7;
		
        /// <summary>
        /// スコアボーナスポイント_7
        /// </summary>
        public System.Nullable<int> score_bonus_point_7;
		
        /// <summary>
        /// スコアボーナス開始値_8
        /// </summary>
        public System.Nullable<int> score_bonus_start_8;
		
        /// <summary>
        /// スコアボーナスポイント_8
        /// </summary>
        public System.Nullable<int> score_bonus_point_8;
		
        /// <summary>
        /// スコアボーナス開始値_9
        /// </summary>
        public System.Nullable<int> score_bonus_start_9;
		
        /// <summary>
        /// スコアボーナスポイント_9
        /// </summary>
        public System.Nullable<int> score_bonus_point_9;
		
        /// <summary>
        /// スコアボーナス開始値_10
        /// </summary>
        public System.Nullable<int> score_bonus_start_10;
		
        /// <summary>
        /// スコアボーナスポイント_10
        /// </summary>
        public System.Nullable<int> score_bonus_point_10;
		
        /// <summary>
        /// 紐付くストーリーイベントのID
        /// </summary>
        public System.Nullable<short> story_event_id;
		
        /// <summary>
        /// WebURL
        /// </summary>
        public string web_url;

    }

}
