using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Saved state after a change. Each dictionary holds only what was sent, so a null member means
    /// that part was not included.
    /// </summary>
    public class ItemSaveInfoData
    {

        /// <summary>
        /// プレイヤー
        /// </summary>
        public Common.StatusInfoData u_status;
		
        /// <summary>
        /// カード
        /// </summary>
        public Dictionary<string, Common.HaveCardListData> u_card;
		
        /// <summary>
        /// カード図鑑
        /// </summary>
        public Dictionary<string , Common.CardAlbumListData> u_card_album;
		
        /// <summary>
        /// キャラ
        /// </summary>
        public Dictionary< string ,Common.CharaListData > u_chara;
		
        /// <summary>
        /// カード図鑑報酬
        /// </summary>
        public Dictionary<string, Common.UserCardAlbumRewardData> u_card_album_reward;
		
        /// <summary>
        /// 楽曲
        /// </summary>
        public Dictionary<string , Dictionary<string , Common.SongListData >> u_song;
		
        /// <summary>
        /// 本編ストーリー
        /// </summary>
        public Dictionary<string, Dictionary<string, Common.MainEpisodeListData>> u_story_episode;
		
        /// <summary>
        /// 親愛ストーリー
        /// </summary>
        public Dictionary<string, Dictionary< string, Dictionary<string , Common.LoveEpisodeListData > >> u_story_love_episode;
		
        /// <summary>
        /// プレゼントボックス
        /// </summary>
        public Common.PresentBoxInfoData u_box;
		
        /// <summary>
        /// イベント選抜用投票券
        /// </summary>
        public Dictionary<string, EventElectionTicket> u_election_ticket;
		
        /// <summary>
        /// ビンゴイベント
        /// </summary>
        public EventBingoData.EventBingoUserData u_event_bingo;
		
        /// <summary>
        /// ゴールデンチケット
        /// </summary>
        public Dictionary<string, ShopSelectiveGiftTicketInfo> u_go_ticket;

    }

}
