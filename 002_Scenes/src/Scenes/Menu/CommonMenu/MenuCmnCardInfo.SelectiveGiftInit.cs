/*
 * Sets up the selective-gift card view inside MenuCmnCardInfo. Init runs the shared setup, then
 * reads card ids and selective-ticket counts from the parent object held in main. It builds a
 * one-entry status list from the first card id and sizes the parent's scroll range from that list.
 * It then loads a 512 image for each card id into a dictionary keyed by that id. main must be set
 * before Init is called, because each step after CmnInit reads from it.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;
using Common.Data;
using Common.Data.Client;

namespace Scenes.Menu.CommonMenu
{
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        /// <summary>
        /// 指名ガチャ用
        /// </summary>
        private partial class SelectiveGift : InfoCmn, ICardInfo
        {
            /// <summary>
            /// ユニットガチャの交換確認ウィンドウのキー
            /// </summary>
            private const string _kExchangeCheckWindowKey = "ScoutCheck";

            /// <summary>
            /// _cardImageは指名リストのカード画像の格納用
            /// </summary>
            private Dictionary<ushort, Texture> _cardImage;

            /// <summary>
            /// カードの状態リスト
            /// </summary>
            private List<FriendCardStatus> _cardStatusList;

            /// <summary>
            /// カードのリスト
            /// </summary>
            private List<ushort> _cardidList;

            /// <summary>
            /// ユニット名用のオブジェクト
            /// </summary>
            private GameObject _scoutObject;

            /// <summary>
            /// ステ-タスを見れるオブジェクト
            /// </summary>
            private GameObject _tab1Object;

            /// <summary>
            /// MAXアイコンのオブジェクト
            /// </summary>
            private GameObject _maxIcon;

            /// <summary>
            /// 交換確認ウィンドウのタイトル
            /// </summary>
            private string _exchangeCheckWindowTitle;

            /// <summary>
            /// 交換確認ウィンドウの本文
            /// </summary>
            private string _exchangeCheckWindowBody;

            /// <summary>
            /// 必要な指名交換チケット枚数
            /// </summary>
            private ushort _ticketNecessary;

            /// <summary>
            /// 所持している指名交換チケット枚数
            /// </summary>
            private ushort _possessionTicket;

            /// <summary>
            /// レベルMAX用
            /// </summary>
            private bool _levelMax;

            /// <summary>
            /// 好感度MAX用
            /// </summary>
            private bool _loveMax;

            /// <summary>
            /// chang用
            /// </summary>
            private bool _checkYes;

            /// <summary>
            /// 薄暗い部分用
            /// </summary>
            private List<GameObject> _hiddenObjectList;

            /// <summary>
            /// 所持状態
            /// </summary>
            private CardHaveState _cardHave;

            /// <summary>
            /// 交換状態
            /// </summary>
            private CardChangeState _cardChange;

            /// <summary>
            /// Initializes the <see cref = "SelectiveGift" /> class.
            /// </summary>
            public SelectiveGift()
            {
            }

            /// <summary>
            /// 親へのReferenceの設定用
            /// </summary>
            /// <value>
            /// The main.
            /// </value>
            public MenuCmnCardInfo main
            {
                get;
                set;
            }

            public void Init()
            {
                CmnInit();
                _cardImage = new Dictionary<ushort, Texture>();
                // Only main.cardid[0] is looked up, so an empty cardid list throws here. Any later
                // ids get an image in the loop below but no status entry.
                _cardStatusList = new List<FriendCardStatus>() {
                    DataManager.cardIdToScoutState(main.cardid[0])
                };
                // This assignment shares the parent's list instead of copying it, so later changes
                // to main.cardid are also seen through _cardidList.
                _cardidList = main.cardid;
                // The status list always holds exactly one entry at this point, so scrollMax
                // becomes 1 whatever the number of card ids.
                main.scrollMax = _cardStatusList.Count;
                // Both ticket counts are stored as values, so later changes on the parent are not
                // reflected in these fields.
                _ticketNecessary = main._needSelectiveTicket;
                _possessionTicket = main._possessionSelectiveTicket;
                foreach(var cardid in _cardidList) {
                    var path = DataManager.cardIdTo512ImgFileName(cardid);
                    // The as cast gives null when the loaded asset is not a Texture, and that null
                    // is then stored under the card id.
                    var texture = ResourceManager.load2(path).LoadAsset(path, typeof(Texture)) as Texture;
                    // Dictionary.Add throws on a repeated key, so a card id that appears twice
                    // ends the loop with an exception; for ids 10, 10 the second Add fails.
                    _cardImage.Add(cardid, texture);
                }
            }
        }
    }
}
