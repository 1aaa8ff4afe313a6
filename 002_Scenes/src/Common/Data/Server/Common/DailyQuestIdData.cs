using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Daily quest entry. week_object is a string that must be parsed, and reward_card_id is null
    /// when the reward is not a card.
    /// </summary>
    public class DailyQuestIdData
    {

        /// <summary>
        /// デイリークエストID
        /// </summary>
        public ushort daily_quest_id;
		
        /// <summary>
        /// デイリークエスト説明ID
        /// </summary>
        public uint  daily_quest_explanation_id;
		
        /// <summary>
        /// デイリークエスト難易度
        /// </summary>
        public byte daily_quest_difficulty;
		
        /// <summary>
        /// ソートNo
        /// </summary>
        public uint sort_no;
		
        /// <summary>
        /// 対象曜日種別
        /// </summary>
        public string week_object;
		
        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;
		
        /// <summary>
        /// クエスト対象
        /// </summary>
        public string daily_quest_object;
		
        /// <summary>
        /// 報酬個数
        /// </summary>
        public uint  reward_num;
		
        /// <summary>
        /// 報酬種別
        /// </summary>
        public byte reward_type;
		
        /// <summary>
        /// 報酬カードID
        /// </summary>
        public System.Nullable<ushort> reward_card_id;
		
        /// <summary>
        /// 報酬アイコンID
        /// </summary>
        public byte reward_icon_id;
		
        /// <summary>
        /// 報酬アイコンバージョンID
        /// </summary>
        public byte reward_icon_v_id;

    }

}
