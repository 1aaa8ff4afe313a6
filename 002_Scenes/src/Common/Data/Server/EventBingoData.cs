using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Bingo state. The empty constructors keep parameterless creation available for deserializers.
    /// The card fields are strings that need parsing.
    /// </summary>
    public class EventBingoData
    {

        /// <summary>
        /// イベントビンゴ
        /// </summary>
        public EventBingoUserData u_event_bingo;
		
        /// <summary>
        /// ユーザビンゴカード
        /// </summary>
        public  Dictionary< string, EventBingoUserCardData > u_event_bingo_card;


        //空のコンストラクタ追加
        public EventBingoData()
        {

        }


        /// <summary>
        /// ビンゴデータ
        /// </summary>
        public class EventBingoUserData
        {

            /// <summary>
            /// 赤クマロン
            /// </summary>
            public uint kumacaron_red;
			
            /// <summary>
            /// 黄クマロン
            /// </summary>
            public uint kumacaron_yellow;
			
            /// <summary>
            /// 青クマロン
            /// </summary>
            public uint kumacaron_blue;


            //空のコンストラクタ追加
            public EventBingoUserData()
            {

            }

        }


        /// <summary>
        /// ビンゴカードデータ
        /// </summary>
        public class EventBingoUserCardData
        {

            /// <summary>
            /// 場所ID
            /// </summary>
            public byte place_id;
			
            /// <summary>
            /// ビンゴ難易度ID
            /// </summary>
            public byte bingo_difficulty;
			
            /// <summary>
            /// ステップ数
            /// </summary>
            public byte step_up;
			
            /// <summary>
            /// タスクIDリスト
            /// </summary>
            public string task_ids;
			
            /// <summary>
            /// 楽曲グループIDリスト
            /// </summary>
            public string song_group_ids;
			
            /// <summary>
            /// クリアマス
            /// </summary>
            public string clear_square_ids;
			
            /// <summary>
            /// タスク値
            /// </summary>
            public string task_value_object;



            //空のコンストラクタ追加
            public EventBingoUserCardData()
            {

            }

        }

    }

}
