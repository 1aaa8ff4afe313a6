using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Group festival event settings, with the ID, the open and end dates and the name coming from
    /// EventDateInfo. The ten base event point fields are separate numbered fields, not an array,
    /// so any code that picks one by index has to map numbers 1 to 10 onto the fields by hand. The
    /// per-rarity tap bonus fields are bytes and cannot go above 255. Each per-difficulty, per-rank
    /// score bonus may be null, and a null value means no bonus is set for that rank, so callers
    /// must handle null rather than read it as zero.
    /// </summary>
    public  class EventGroupFestivalInfoData : EventDateInfo
    {


        /// <summary>
        /// グルフェステーマID
        /// </summary>
        public ushort target_group_id;
		
        /// <summary>
        /// グルフェDamageレート
        /// </summary>
        public ushort target_group_rate;
		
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
        /// EventPointボーナスレート
        /// </summary>
        public ushort base_event_point_rate;
		
        /// <summary>
        /// 全タッチ数ボーナスタップ数
        /// </summary>
        public byte tap_bonus_value;
		
        /// <summary>
        /// スコアボーナス色_N
        /// </summary>
        public byte tap_bonus_value_n;
		
        /// <summary>
        /// スコアボーナス色_HN
        /// </summary>
        public byte tap_bonus_value_hn;
		
        /// <summary>
        /// スコアボーナス色_R
        /// </summary>
        public byte tap_bonus_value_r;
		
        /// <summary>
        /// スコアボーナス色_RR
        /// </summary>
        public byte tap_bonus_value_rr;
		
        /// <summary>
        /// スコアボーナス色_SR
        /// </summary>
        public byte tap_bonus_value_sr;
		
        /// <summary>
        /// スコアボーナス色_UR
        /// </summary>
        public byte tap_bonus_value_ur;
		
        /// <summary>
        /// スコアボーナス色_LE
        /// </summary>
        public byte tap_bonus_value_le;
		
        /// <summary>
        /// スコアボーナス色_GR
        /// </summary>
        public byte tap_bonus_value_gr;
		
        /// <summary>
        /// EASYスコアボーナスC
        /// </summary>
        public System.Nullable<ushort> score_bonus_easy_score_c;
		
        /// <summary>
        /// EASYスコアボーナスB
        /// </summary>
        public System.Nullable<ushort> score_bonus_easy_score_b;
		
        /// <summary>
        /// EASYスコアボーナスA
        /// </summary>
        public System.Nullable<ushort> score_bonus_easy_score_a;
		
        /// <summary>
        /// EASYスコアボーナスS
        /// </summary>
        public System.Nullable<ushort> score_bonus_easy_score_s;
		
        /// <summary>
        /// NORMALスコアボーナスC
        /// </summary>
        public System.Nullable<ushort> score_bonus_normal_score_c;
		
        /// <summary>
        /// NORMALスコアボーナスB
        /// </summary>
        public System.Nullable<ushort> score_bonus_normal_score_b;
		
        /// <summary>
        /// NORMALスコアボーナスA
        /// </summary>
        public System.Nullable<ushort> score_bonus_normal_score_a;
		
        /// <summary>
        /// NORMALスコアボーナスS
        /// </summary>
        public System.Nullable<ushort> score_bonus_normal_score_s;
		
        /// <summary>
        /// HardスコアボーナスC
        /// </summary>
        public System.Nullable<ushort> score_bonus_hard_score_c;
		
        /// <summary>
        /// HARDスコアボーナスB
        /// </summary>
        public System.Nullable<ushort> score_bonus_hard_score_b;
		
        /// <summary>
        /// HARDスコアボーナスA
        /// </summary>
        public System.Nullable<ushort> score_bonus_hard_score_a;
		
        /// <summary>
        /// HARDスコアボーナスS
        /// </summary>
        public System.Nullable<ushort> score_bonus_hard_score_s;
		
        /// <summary>
        /// EXPERTスコアボーナスC
        /// </summary>
        public System.Nullable<ushort> score_bonus_expert_score_c;
		
        /// <summary>
        /// EXPERTスコアボーナスB
        /// </summary>
        public System.Nullable<ushort> score_bonus_expert_score_b;
		
        /// <summary>
        /// EXPERTスコアボーナスA
        /// </summary>
        public System.Nullable<ushort> score_bonus_expert_score_a;
		
        /// <summary>
        /// EXPERTスコアボーナスS
        /// </summary>
        public System.Nullable<ushort> score_bonus_expert_score_s;
		
        /// <summary>
        /// 紐付くストーリーイベントのID
        /// </summary>
        public System.Nullable<ushort> story_event_id;
		
        /// <summary>
        /// WebURL
        /// </summary>
        public string web_url;
		
        /// <summary>
        /// 初級グループ称号ボーナス
        /// </summary>
        public ushort group_bonus_easy;
		
        /// <summary>
        /// 中級グループ称号ボーナス
        /// </summary>
        public ushort group_bonus_normal;
		
        /// <summary>
        /// 上級グループ称号ボーナス
        /// </summary>
        public ushort group_bonus_hard;
		
        /// <summary>
        /// 超級グループ称号ボーナス
        /// </summary>
        public ushort group_bonus_expert;

    }

}
