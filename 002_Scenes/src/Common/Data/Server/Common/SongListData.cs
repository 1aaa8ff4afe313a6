using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Per-difficulty song results. The max fields are null until the song has been played.
    /// </summary>
    public class SongListData
    {

        /// <summary>
        /// 楽曲
        /// </summary>
        public ushort song_id;
		
        /// <summary>
        /// 難易度
        /// </summary>
        public byte difficulty;
		
        /// <summary>
        /// クリアフラグ (取得済みフラグ)
        /// </summary>
        public byte clear_flag;
		
        /// <summary>
        /// 最大スコア値
        /// </summary>
        public System.Nullable<uint> max_score;
		
        /// <summary>
        /// 最大コンボ値
        /// </summary>
        public System.Nullable<ushort> max_combo;
		
        /// <summary>
        /// スコアランク
        /// </summary>
        public System.Nullable<byte> max_score_rank;
		
        /// <summary>
        /// コンボランク
        /// </summary>
        public System.Nullable<byte> max_combo_rank;
		
        /// <summary>
        /// 総合ランク
        /// </summary>
        public System.Nullable<byte> max_total_rank;
		
        /// <summary>
        /// マニアックプレイフラグ
        /// </summary>
        public byte maniac_play_flag;
		
        /// <summary>
        /// マニアック1クリアフラグ 
        /// </summary>
        public byte maniac_1_clear_flag;
		
        /// <summary>
        /// マニアック2クリアフラグ 
        /// </summary>
        public byte maniac_2_clear_flag;
		
        /// <summary>
        /// マニアック3クリアフラグ 
        /// </summary>
        public byte maniac_3_clear_flag;
		
        /// <summary>
        /// マニアック4クリアフラグ 
        /// </summary>
        public byte maniac_4_clear_flag;
		
        /// <summary>
        /// マニアック5クリアフラグ 
        /// </summary>
        public byte maniac_5_clear_flag;
		
        /// <summary>
        /// マニアック6クリアフラグ 
        /// </summary>
        public byte maniac_6_clear_flag;
		
        /// <summary>
        /// マニアック7クリアフラグ 
        /// </summary>
        public byte maniac_7_clear_flag;
		
        /// <summary>
        /// マニアック8クリアフラグ 
        /// </summary>
        public byte maniac_8_clear_flag;
		
        /// <summary>
        /// マニアックCOMPLETEクリアフラグ 
        /// </summary>
        public byte maniac_all_clear_flag;

    }

}
