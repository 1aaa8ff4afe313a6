using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// One friend entry. The nullable fields are absent for states where they do not apply, and
    /// ranking may also arrive as 0.
    /// </summary>
    public class FriendListInfoData
    {

        /// <summary>
        /// フレンド承認状態
        /// </summary>
        public byte friend_status;
		
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public uint player_id;
		
        /// <summary>
        /// パブリックID
        /// </summary>
        public uint public_id;
		
        /// <summary>
        /// プレイヤー名
        /// </summary>
        public string player_name;
		
        /// <summary>
        /// コメント
        /// </summary>
        public string self_introduction;
		
        /// <summary>
        /// 登録日時
        /// </summary>
        public DateTime in_date;
		
        /// <summary>
        /// プレイヤーランク
        /// </summary>
        public ushort player_rank;
		
        /// <summary>
        /// 最終ログイン日
        /// </summary>
        public uint last_login;
		
        /// <summary>
        /// フレンドになった日時
        /// </summary>
        public System.Nullable< DateTime> friend_in_date;
		
        /// <summary>
        /// フレンド期間(分)
        /// </summary>
        public System.Nullable<uint> friend_duration;
		
        /// <summary>
        /// アクティブサポート回数
        /// </summary>
        public ushort support_active_count;
		
        /// <summary>
        /// パッシブサポート回数
        /// </summary>
        public ushort support_passive_count;
		
        /// <summary>
        /// フレンド承認したデータを自分が申請した日時
        /// </summary>
        public DateTime? friend_request_passive_in_date;
		
        /// <summary>
        /// フレンド申請状態の場合の、申請時に付加するフレンドポイント
        /// </summary>
        public System.Nullable< ushort> add_friend_point;
		
        /// <summary>
        /// 自分がいいねしたフラグ
        /// </summary>
        public byte good_active_flag;
		
        /// <summary>
        /// 自分がいいねされたフラグ
        /// </summary>
        public byte good_passive_flag;
		
        /// <summary>
        /// ユーザランキング順位　※ユーザランキングに含まれない場合は、0
        /// </summary>
        public  Nullable< uint> ranking;
		
        /// <summary>
        /// ユーザランキングスコア　※ユーザランキングに含まれない場合は、0
        /// </summary>
        public long score;
		
        /// <summary>
        /// ユーザを特定する番号
        /// </summary>
        public long uniqueKey;
		
        /// <summary>
        /// フレンドリーダーカード情報
        /// </summary>
        public FriendLeaderCardInfoData card;
		
        /// <summary>
        /// クリア実績情報
        /// </summary>
        public Dictionary<string, FriendClearSongListData> song;

        /// <summary>
        /// friend_status の値 (the field holds the name friend_status, so the values stand here)
        /// </summary>
        public enum friend_status_type
        {
            OTHERS = 0,
            FRIEND = 1,
            REQUEST = 2,
            APPROVAL = 3,
        }

        /// <summary>
        /// good_active_flag / good_passive_flag の値
        /// </summary>
        public enum active_flg
        {
            NOT_APPLY = 0,
            WAIT = 1,
        }

        /// <summary>
        /// DataManager.friendList のリスト番号
        /// </summary>
        public enum friend_type
        {
            FOLLOW = 1,
            REQUEST = 2,
            REQUEST_PASSIVE = 3,
        }

    }

}
