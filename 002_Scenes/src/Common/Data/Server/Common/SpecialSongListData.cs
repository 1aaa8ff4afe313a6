using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Special song entry that appears according to its open type, weekday, hour and date window.
    /// </summary>
    public class SpecialSongListData
    {

        /// <summary>
        /// 特殊楽曲ID
        /// </summary>
        public ushort song_id;
		
        /// <summary>
        /// 楽曲グループID
        /// </summary>
        public ushort group_id;
		
        /// <summary>
        /// 楽曲名称ID
        /// </summary>
        public uint song_name_id;
		
        /// <summary>
        /// 作曲者名称ID
        /// </summary>
        public uint composer_name_id;
		
        /// <summary>
        /// 作詞者名称ID
        /// </summary>
        public uint lyricist_name_id;
		
        /// <summary>
        /// 編曲者名称ID
        /// </summary>
        public uint arranger_name_id;
		
        /// <summary>
        /// 楽曲タイプ
        /// </summary>
        public byte song_type;
		
        /// <summary>
        /// 楽曲出現条件タイプ
        /// </summary>
        public byte song_open_type;
		
        /// <summary>
        /// 楽曲出現条件値
        /// </summary>
        public System.Nullable<ushort> song_open_value;

        /// <summary>
        /// 楽曲出現条件値2
        /// </summary>
        public System.Nullable<ushort> song_open_value_2;
		
        /// <summary>
        /// 出現するNORMALの難易度
        /// </summary>
        public byte song_open_difficulty;
		
        /// <summary>
        /// ソートNo
        /// </summary>
        public uint sort_no;
		
        /// <summary>
        /// 対象曜日種別
        /// </summary>
        public string week_object;
		
        /// <summary>
        /// 対象時間種別
        /// </summary>
        public string hour_object;
		
        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;

    }

}
