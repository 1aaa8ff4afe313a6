using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// プレイヤー
    /// </summary>
    public class StatusInfoData
    {

        /// <summary>
        /// プレイヤー経験値
        /// </summary>
        public long player_exp;
		
        /// <summary>
        /// プレイヤーランク
        /// </summary>
        public ushort player_rank;
		
        /// <summary>
        /// 有償ディスク枚数
        /// </summary>
        public ushort disc_purchase;
		
        /// <summary>
        /// 無償ディスク枚数
        /// </summary>
        public ushort disc_free;
		
        /// <summary>
        /// ライフ回復半個
        /// </summary>
        public ushort recovery_item_half;
		
        /// <summary>
        /// ライフ回復全個
        /// </summary>
        public ushort recovery_item_full;
		
        /// <summary>
        /// クマロン
        /// </summary>
        public uint coin;
		
        /// <summary>
        /// スカウトポイント
        /// </summary>
        public ushort scout_ticket;
		
        /// <summary>
        /// バッジ
        /// </summary>
        public uint badge;
		
        /// <summary>
        /// 王冠
        /// </summary>
        public ushort crown;
		
        /// <summary>
        /// 最大枚数
        /// </summary>
        public ushort card_max;
		
        /// <summary>
        /// カード図鑑報酬取得最大カード枚数
        /// </summary>
        public ushort card_max_album_reward;
		
        /// <summary>
        /// フレンドポイント
        /// </summary>
        public uint friend_point;
		
        /// <summary>
        /// 最終ログイン日時
        /// </summary>
        public DateTime? last_login_date;
		
        /// <summary>
        /// 最終無料スカウト日時
        /// </summary>
        public DateTime? last_free_scout_date;
		
        /// <summary>
        /// ペイドディスクスカウト最終実施日時
        /// </summary>
        public DateTime? last_disc_purchase_scout_date;
		
        /// <summary>
        /// ライフ
        /// </summary>
        public ushort lp;
		
        /// <summary>
        /// ライフ_次回回復時間
        /// </summary>
        public ushort lp_next_recovery_time;
		
        /// <summary>
        /// ライフ_回復時間
        /// </summary>
        public ushort lp_recovery_time;
		
        /// <summary>
        /// サポートカードNo
        /// </summary>
        public long support_card_no;

        /// <summary>
        /// ディスク総数
        /// </summary>
        public ushort disc_total()
        {
            // The sum is cast to ushort and wraps past 65535, so for example 65000 plus 1000 gives
            // 464.
            return (ushort)(disc_purchase + disc_free);
        }
    }

}
