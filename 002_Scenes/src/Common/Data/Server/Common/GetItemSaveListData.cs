using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Single-record variant of the saved state.
    /// </summary>
    public class GetItemSaveListData
    {

        /// <summary>
        /// プレイヤー
        /// </summary>
        public StatusInfoData u_status;
		
        /// <summary>
        /// キャラ
        /// </summary>
        public CharaListData u_chara;
		
        /// <summary>
        /// カード
        /// </summary>
        public HaveCardListData u_card;
		
        /// <summary>
        /// カード図鑑
        /// </summary>
        public CardAlbumListData u_card_album;
		
        /// <summary>
        /// カード図鑑報酬
        /// </summary>
        public UserCardAlbumRewardData u_card_album_reward;
		
        /// <summary>
        /// 楽曲
        /// </summary>
        public SongListData u_song;
		
        /// <summary>
        /// 本編ストーリー
        /// </summary>
        public MainEpisodeListData u_story_episode;
		
        /// <summary>
        /// プレゼントボックス
        /// </summary>
        public PresentBoxListData u_box;

    }

}
