using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Special song difficulty data. Every rank field is nullable, and a null value means that rank
    /// has no threshold or reward.
    /// </summary>
    public class SpecialSongDifficultyData
    {

        /// <summary>
        /// 特殊楽曲ID
        /// </summary>
        public ushort song_id;
		
        /// <summary>
        /// 難易度
        /// </summary>
        public byte difficulty;
		
        /// <summary>
        /// 難易度詳細区分 0：ノーマル譜面、1：フレンド限定譜面
        /// </summary>
        public byte difficulty_detail;
		
        /// <summary>
        /// 必要ライフポイント
        /// </summary>
        public ushort need_lp;
		
        /// <summary>
        /// スコアC名称ID
        /// </summary>
        public System.Nullable<uint> score_c_explanation_id;
		
        /// <summary>
        /// スコアB名称ID
        /// </summary>
        public System.Nullable<uint> score_b_explanation_id;
		
        /// <summary>
        /// スコアA名称ID
        /// </summary>
        public System.Nullable<uint> score_a_explanation_id;
		
        /// <summary>
        /// スコアS名称ID
        /// </summary>
        public System.Nullable<uint> score_s_explanation_id;
		
        /// <summary>
        /// コンボC名称ID
        /// </summary>
        public System.Nullable<uint> combo_c_explanation_id;
		
        /// <summary>
        /// コンボB名称ID
        /// </summary>
        public System.Nullable<uint> combo_b_explanation_id;
		
        /// <summary>
        /// コンボA名称ID
        /// </summary>
        public System.Nullable<uint> combo_a_explanation_id;
		
        /// <summary>
        /// コンボS名称ID
        /// </summary>
        public System.Nullable<uint> combo_s_explanation_id;
		
        /// <summary>
        /// トータルC名称ID
        /// </summary>
        public System.Nullable<uint> total_c_explanation_id;
		
        /// <summary>
        /// トータルB名称ID
        /// </summary>
        public System.Nullable<uint> total_b_explanation_id;
		
        /// <summary>
        /// トータルA名称ID
        /// </summary>
        public System.Nullable<uint> total_a_explanation_id;
		
        /// <summary>
        /// トータルS名称ID
        /// </summary>
        public System.Nullable<uint> total_s_explanation_id;
		
        /// <summary>
        /// スコアC基礎値
        /// </summary>
        public System.Nullable<uint> score_c_base_value;
		
        /// <summary>
        /// スコアB基礎値
        /// </summary>
        public System.Nullable<uint> score_b_base_value;
		
        /// <summary>
        /// スコアA基礎値
        /// </summary>
        public System.Nullable<uint> score_a_base_value;
		
        /// <summary>
        /// スコアS基礎値
        /// </summary>
        public System.Nullable<uint> score_s_base_value;
		
        /// <summary>
        /// コンボC基礎値
        /// </summary>
        public System.Nullable<ushort> combo_c_base_value;
		
        /// <summary>
        /// コンボB基礎値
        /// </summary>
        public System.Nullable<ushort> combo_b_base_value;
		
        /// <summary>
        /// コンボA基礎値
        /// </summary>
        public System.Nullable<ushort> combo_a_base_value;
		
        /// <summary>
        /// コンボS基礎値
        /// </summary>
        public System.Nullable<ushort> combo_s_base_value;
		
        /// <summary>
        /// トータルC基礎値_score
        /// </summary>
        public System.Nullable<uint> total_c_base_value_score;
		
        /// <summary>
        /// トータルC基礎値_combo
        /// </summary>
        public System.Nullable<ushort> total_c_base_value_combo;
		
        /// <summary>
        /// トータルC基礎値_perfect
        /// </summary>
        public System.Nullable<ushort> total_c_base_value_perfect;
		
        /// <summary>
        /// トータルB基礎値_score
        /// </summary>
        public System.Nullable<uint> total_b_base_value_score;
		
        /// <summary>
        /// トータルB基礎値_combo
        /// </summary>
        public System.Nullable<ushort> total_b_base_value_combo;
		
        /// <summary>
        /// トータルB基礎値_perfect
        /// </summary>
        public System.Nullable<ushort> total_b_base_value_perfect;
		
        /// <summary>
        /// トータルA基礎値_score
        /// </summary>
        public System.Nullable<uint> total_a_base_value_score;
		
        /// <summary>
        /// トータルA基礎値_combo
        /// </summary>
        public System.Nullable<ushort> total_a_base_value_combo;
		
        /// <summary>
        /// トータルA基礎値_perfect
        /// </summary>
        public System.Nullable<ushort> total_a_base_value_perfect;
		
        /// <summary>
        /// トータルS基礎値_score
        /// </summary>
        public System.Nullable<uint> total_s_base_value_score;
		
        /// <summary>
        /// トータルS基礎値_combo
        /// </summary>
        public System.Nullable<ushort> total_s_base_value_combo;
		
        /// <summary>
        /// トータルS基礎値_perfect
        /// </summary>
        public System.Nullable<ushort> total_s_base_value_perfect;
		
        /// <summary>
        /// 音楽ファイル名
        /// </summary>
        public string music_file_name;
		
        /// <summary>
        /// エフェクトファイル名
        /// </summary>
        public string effect_file_name;
		
        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;
		
        /// <summary>
        /// スコアC報酬個数
        /// </summary>
        public System.Nullable<uint> score_c_reward_num;
		
        /// <summary>
        /// スコアC報酬種別
        /// </summary>
        public System.Nullable<byte> score_c_reward_type;
		
        /// <summary>
        /// スコアC報酬カードID
        /// </summary>
        public System.Nullable<ushort> score_c_reward_card_id;
		
        /// <summary>
        /// スコアC報酬アイコンID
        /// </summary>
        public System.Nullable<byte> score_c_reward_icon_id;
		
        /// <summary>
        /// スコアC報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> score_c_reward_icon_v_id;
		
        /// <summary>
        /// スコアB報酬個数
        /// </summary>
        public System.Nullable<uint> score_b_reward_num;
		
        /// <summary>
        /// スコアB報酬種別
        /// </summary>
        public System.Nullable<byte> score_b_reward_type;
		
        /// <summary>
        /// スコアB報酬カードID
        /// </summary>
        public System.Nullable<ushort> score_b_reward_card_id;
		
        /// <summary>
        /// スコアB報酬アイコンID
        /// </summary>
        public System.Nullable<byte> score_b_reward_icon_id;
		
        /// <summary>
        /// スコアB報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> score_b_reward_icon_v_id;
		
        /// <summary>
        /// スコアA報酬個数
        /// </summary>
        public System.Nullable<uint> score_a_reward_num;
		
        /// <summary>
        /// スコアA報酬種別
        /// </summary>
        public System.Nullable<byte> score_a_reward_type;
		
        /// <summary>
        /// スコアA報酬カードID
        /// </summary>
        public System.Nullable<ushort> score_a_reward_card_id;
		
        /// <summary>
        /// スコアA報酬アイコンID
        /// </summary>
        public System.Nullable<byte> score_a_reward_icon_id;
		
        /// <summary>
        /// スコアA報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> score_a_reward_icon_v_id;
		
        /// <summary>
        /// スコアS報酬個数
        /// </summary>
        public System.Nullable<uint> score_s_reward_num;
		
        /// <summary>
        /// スコアS報酬種別
        /// </summary>
        public System.Nullable<byte> score_s_reward_type;
		
        /// <summary>
        /// スコアS報酬カードID
        /// </summary>
        public System.Nullable<ushort> score_s_reward_card_id;
		
        /// <summary>
        /// スコアS報酬アイコンID
        /// </summary>
        public System.Nullable<byte> score_s_reward_icon_id;
		
        /// <summary>
        /// スコアS報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> score_s_reward_icon_v_id;
		
        /// <summary>
        /// コンボC報酬個数
        /// </summary>
        public System.Nullable<uint> combo_c_reward_num;
		
        /// <summary>
        /// コンボC報酬種別
        /// </summary>
        public System.Nullable<byte> combo_c_reward_type;
		
        /// <summary>
        /// コンボC報酬カードID
        /// </summary>
        public System.Nullable<ushort> combo_c_reward_card_id;
		
        /// <summary>
        /// コンボC報酬アイコンID
        /// </summary>
        public System.Nullable<byte> combo_c_reward_icon_id;
		
        /// <summary>
        /// コンボC報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> combo_c_reward_icon_v_id;
		
        /// <summary>
        /// コンボB報酬個数
        /// </summary>
        public System.Nullable<uint> combo_b_reward_num;
		
        /// <summary>
        /// コンボB報酬種別
        /// </summary>
        public System.Nullable<byte> combo_b_reward_type;
		
        /// <summary>
        /// コンボB報酬カードID
        /// </summary>
        public System.Nullable<ushort> combo_b_reward_card_id;
		
        /// <summary>
        /// コンボB報酬アイコンID
        /// </summary>
        public System.Nullable<byte> combo_b_reward_icon_id;
		
        /// <summary>
        /// コンボB報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> combo_b_reward_icon_v_id;
		
        /// <summary>
        /// コンボA報酬個数
        /// </summary>
        public System.Nullable<uint> combo_a_reward_num;
		
        /// <summary>
        /// コンボA報酬種別
        /// </summary>
        public System.Nullable<byte> combo_a_reward_type;
		
        /// <summary>
        /// コンボA報酬カードID
        /// </summary>
        public System.Nullable<ushort> combo_a_reward_card_id;
		
        /// <summary>
        /// コンボA報酬アイコンID
        /// </summary>
        public System.Nullable<byte> combo_a_reward_icon_id;
		
        /// <summary>
        /// コンボA報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> combo_a_reward_icon_v_id;
		
        /// <summary>
        /// コンボS報酬個数
        /// </summary>
        public System.Nullable<uint> combo_s_reward_num;
		
        /// <summary>
        /// コンボS報酬種別
        /// </summary>
        public System.Nullable<byte> combo_s_reward_type;
		
        /// <summary>
        /// コンボS報酬カードID
        /// </summary>
        public System.Nullable<ushort> combo_s_reward_card_id;
		
        /// <summary>
        /// コンボS報酬アイコンID
        /// </summary>
        public System.Nullable<byte> combo_s_reward_icon_id;
		
        /// <summary>
        /// コンボS報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> combo_s_reward_icon_v_id;
		
        /// <summary>
        /// トータルC報酬個数
        /// </summary>
        public System.Nullable<uint> total_c_reward_num;
		
        /// <summary>
        /// トータルC報酬種別
        /// </summary>
        public System.Nullable<byte> total_c_reward_type;
		
        /// <summary>
        /// トータルC報酬カードID
        /// </summary>
        public System.Nullable<ushort> total_c_reward_card_id;
		
        /// <summary>
        /// トータルC報酬アイコンID
        /// </summary>
        public System.Nullable<byte> total_c_reward_icon_id;
		
        /// <summary>
        /// トータルC報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> total_c_reward_icon_v_id;
		
        /// <summary>
        /// トータルB報酬個数
        /// </summary>
        public System.Nullable<uint> total_b_reward_num;
		
        /// <summary>
        /// トータルB報酬種別
        /// </summary>
        public System.Nullable<byte> total_b_reward_type;
		
        /// <summary>
        /// トータルB報酬カードID
        /// </summary>
        public System.Nullable<ushort> total_b_reward_card_id;
		
        /// <summary>
        /// トータルB報酬アイコンID
        /// </summary>
        public System.Nullable<byte> total_b_reward_icon_id;
		
        /// <summary>
        /// トータルB報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> total_b_reward_icon_v_id;
		
        /// <summary>
        /// トータルA報酬個数
        /// </summary>
        public System.Nullable<uint> total_a_reward_num;
		
        /// <summary>
        /// トータルA報酬種別
        /// </summary>
        public System.Nullable<byte> total_a_reward_type;
		
        /// <summary>
        /// トータルA報酬カードID
        /// </summary>
        public System.Nullable<ushort> total_a_reward_card_id;
		
        /// <summary>
        /// トータルA報酬アイコンID
        /// </summary>
        public System.Nullable<byte> total_a_reward_icon_id;
		
        /// <summary>
        /// トータルA報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> total_a_reward_icon_v_id;
		
        /// <summary>
        /// トータルS報酬個数
        /// </summary>
        public System.Nullable<uint> total_s_reward_num;
		
        /// <summary>
        /// トータルS報酬種別
        /// </summary>
        public System.Nullable<byte> total_s_reward_type;
		
        /// <summary>
        /// トータルS報酬カードID
        /// </summary>
        public System.Nullable<ushort> total_s_reward_card_id;
		
        /// <summary>
        /// トータルS報酬アイコンID
        /// </summary>
        public System.Nullable<byte> total_s_reward_icon_id;
		
        /// <summary>
        /// トータルS報酬アイコンIV　ID
        /// </summary>
        public System.Nullable<byte> total_s_reward_icon_v_id;
		
        /// <summary>
        /// マニアック1報酬対象
        /// </summary>
        public string maniac_1_reward_object;
		
        /// <summary>
        /// マニアック2報酬対象
        /// </summary>
        public string maniac_2_reward_object;
		
        /// <summary>
        /// マニアック3報酬対象
        /// </summary>
        public string maniac_3_reward_object;
		
        /// <summary>
        /// マニアック4報酬対象
        /// </summary>
        public string maniac_4_reward_object;
		
        /// <summary>
        /// マニアック5報酬対象
        /// </summary>
        public string maniac_5_reward_object;
		
        /// <summary>
        /// マニアック6報酬対象
        /// </summary>
        public string maniac_6_reward_object;
		
        /// <summary>
        /// マニアック7報酬対象
        /// </summary>
        public string maniac_7_reward_object;
		
        /// <summary>
        /// マニアック8報酬対象
        /// </summary>
        public string maniac_8_reward_object;

    }

}
