/*
 * Holds the nested types of the shop screen: enums for shop kinds, sort keys, server error codes
 * and gift scene steps, plus a card list model and a scroll list wrapper for the selective gift
 * exchange. ExchangeSelectiveGiftCardInfo builds its visible list by filtering a copy of its
 * master card list by type, group and owned-state flags. It then sorts that copy either by
 * required tickets or through SortManager, and re-applies any reversal. setIconData dims or
 * decorates each icon according to the current sort label. ScrollViewControl attaches a card icon
 * template to the repeating list part and drives ScrollViewCustomOmitHorizontalRe through the
 * order construct, init, after and terminate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;
using Scenes.Common;
using PrideRia;

namespace Scenes.Menu.SubMenu.Shop
{
    /// <summary>
    /// ショップ画面
    /// </summary>
    public sealed partial class Shop : SubMenuCommon
    {
        private enum ShopType
        {
            _kDiscBuy = 1,
            _kIchuExtension = 2,
            _kSelectiveGift = 3,
            _kKumacaroon = 4,
        }

        private enum Sort
        {
            _kAll = 11020,
            _kPeriod = 11035,
            _kNumber = 11034,
        }

        /// <summary>
        /// ショップ通信のエラーコード（ErrorObject.errorType）
        /// </summary>
        private enum ERROR
        {
            /// <summary>
            /// Values are compared against ErrorObject.errorType from shop responses, so they must
            /// match the server codes exactly.
            /// </summary>
            NONEXISTENT = 459,                  // 準備中
            IRREGULAR_TIMING_ERROR = 461,
            LIMIT_OVER_ERROR = 465,             // 枠拡張の上限
            PARAMETER_ERROR = 468,              // 無効な署名
            DISK_SHORT = 471,                   // ディスク不足
            TIME_IS_OVER_ERROR = 551,
        }

        /// <summary>
        /// 景品ガシャ用情報
        /// </summary>
        private partial class ExchangeSelectiveGiftCardInfo
        {
            //--------------------------------------------------------------------------------
            /// <summary>
            /// フィルタリング関数
            /// </summary>
            /// <param name="mastar_">UIリスト用マスター</param>
            /// <returns></returns>
            //--------------------------------------------------------------------------------
            private List<CardListData> Extraction(List<CardListData> mastar_)
            {
                // Removals below act on this new list only, so master keeps every card and can be
                // filtered again on the next viewUpdate.
                List<CardListData> tmp = new List<CardListData>();      // 返却用リスト
                tmp.AddRange(master);        // マスターデータで初期化

                // 種類による絞り
                for (int i = 0; i < type.Length; i++)
                {
                    // Flag arrays are zero-based while card types start at 1, so type[0] false
                    // removes card_type 1. Capturing i in the lambda is fine because RemoveAll
                    // runs before the loop advances.
                    if (!type[i])
                        tmp.RemoveAll(data_ => data_.card_type == i + 1);
                }

                // グループによる絞り
                for (int i = 0; i < group.Length; i++)
                {
                    // group_id is nullable, so a card whose group is null never equals i + 1 and
                    // survives every group filter; group[2] false removes group_id 3.
                    if (!group[i])
                        tmp.RemoveAll(data_ => Scenes.Common.DataManager.cardIdToCharaInfo(data_.card_id).group_id == i + 1);
                }

                // 状態による絞り
                for (int i = 0; i < viewinfo.Length; i++)
                {
                    if (!viewinfo[i])
                    {
                        // Each cleared viewinfo flag from 0 to 5 removes one owned-state category,
                        // and indices past 5 match no case and filter nothing.
                        switch (i)
                        {
                            case 0: tmp.RemoveAll(data_ => DataManager.userData.u_card_album.Values.Any(alb => alb.card_id == data_.card_id)); break;
                            case 1: tmp.RemoveAll(data_ => DataManager.userData.u_card.Values.Any(uc => uc.card_id == data_.card_id)); break;
                            // Cases 2 and 3 look up the album entry for card_id + 1 rather than
                            // the card's own id, so card 100 is removed based on album entry 101's
                            // awake flags.
                            case 2: tmp.RemoveAll(data_ => DataManager.userData.u_card_album.Values.Where(alb => alb.card_id == data_.card_id + 1).Any(alb => alb.awake_flag == 1)); break;
                            case 3: tmp.RemoveAll(data_ => DataManager.userData.u_card_album.Values.Where(alb => alb.card_id == data_.card_id + 1).Any(alb => alb.max_awake_flag == 1)); break;
                            case 4: tmp.RemoveAll(data_ => DataManager.userData.u_card_album.Values.Where(alb => alb.card_id == data_.card_id).Any(alb => alb.card_level_max_flag == 1)); break;
                            case 5: tmp.RemoveAll(data_ => DataManager.userData.u_card_album.Values.Where(alb => alb.card_id == data_.card_id).Any(alb => alb.intimacy_max_flag == 1)); break;
                        }
                    }
                }

                return tmp;
            } // Extraction()

            //--------------------------------------------------------------------------------
            /// <summary>
            /// ソート変更紐づけ時
            /// </summary>
            //--------------------------------------------------------------------------------
            public void viewUpdate()
            {
                // Ticket sorting is handled locally because it needs exchangeMaster; every other
                // sort key is mapped through _kSortDic and handed to SortManager with the current
                // sortOrder.
                if (sortsprite == _kTicket)
                {
                    view = Sort_Ticket(Extraction(master));
                }
                else
                {
                    view = SortManager.instance.Sort(Extraction(master), _kSortDic[sortsprite], sortOrder, 0);
                }

                // The list is rebuilt fresh on each call, so a reversal toggled earlier by
                // reverse() has to be applied again here to persist across filter or sort changes.
                if (isReverse)
                    view.Reverse();
            } // viewUpdate()

            //--------------------------------------------------------------------------------
            /// <summary>
            /// チケット必要枚数ソート関数
            /// </summary>
            /// <param name="input_"></param>
            /// <returns></returns>
            //--------------------------------------------------------------------------------
            private List<CardListData> Sort_Ticket(List<CardListData> input_)
            {
                // Sorts in place by descending tickets: need_ticket bytes are promoted to int, so
                // a=3 and b=5 gives 2, a positive value that places a after b. List.Sort is
                // unstable, so cards with equal ticket counts may come out in any order.
                input_.Sort((a, b) => (exchangeMaster[b.card_id].need_ticket - exchangeMaster[a.card_id].need_ticket));

                return input_;
            } // Sort_Ticket()

            //--------------------------------------------------------------------------------
            /// <summary>
            /// リストの反転
            /// </summary>
            //--------------------------------------------------------------------------------
            public void reverse()
            {
                // Reverses the current view immediately and flips isReverse so the next viewUpdate
                // keeps the same direction.
                view.Reverse();
                isReverse = !isReverse;
            } // reverse()

            //--------------------------------------------------------------------------------
            /// <summary>
            /// 指定したIDのカードに必要なチケット枚数を返す
            /// </summary>
            /// <param name="cardid_"></param>
            /// <returns></returns>
            //--------------------------------------------------------------------------------
            public byte getNeedTicket(ushort cardid_)
            {
                return exchangeMaster[cardid_].need_ticket;
            } // getNeedTicket()

            //--------------------------------------------------------------------------------
            /// <summary>
            /// アイコンにデータを応用する関数
            /// </summary>
            /// <param name="iconObj_">アイコン本体</param>
            /// <param name="data_">アイコンの持つ情報</param>
            //--------------------------------------------------------------------------------
            public void setIconData(GameObject iconObj_, CardListData data_, CardAlbumListData albmData_)
            {
                GameObject icon = iconObj_.getChild("CardIcon_Info");

                // Sets the colour index on the base and three sub-icons together: true selects
                // index 1 (dimmed) and false selects index 0.
                Action<bool> LvMax = on_ => { int n = (on_ == false) ? 0 : 1; iconObj_.getChildComp<WidgetColorContainerMaster>("CardIcon_Base").ApplyColorIndex = n; icon.getChildComp<WidgetColorContainerMaster>("Ctrl_LoveMax/Icon").ApplyColorIndex = n; icon.getChildComp<WidgetColorContainerMaster>("Ctrl_ChangeMax/Icon").ApplyColorIndex = n; icon.getChildComp<WidgetColorContainerMaster>("Ctrl_SdChrLE/Base").ApplyColorIndex = n; };

                bool isMax = false;    // 対象アイコンが上限状態かを示す（上限状態は暗くする）

                // Because isMax starts true for unowned cards, the guarded checks below never read
                // flags from a null albmData_.
                isMax = (albmData_ == null);  // 未所持の場合上限状態に

                // The label for the current sort decides the decoration, and sort labels not
                // listed here leave the icon unchanged.
                switch (_kSortLabelDic[sortsprite])
                {
                    case LSE.enStr.MenuCommon_Common_Sort_LvMAX:
                        // A flag of 0 means the limit is not yet reached, so an owned card is
                        // dimmed until it is maxed.
                        if (!isMax) isMax = (albmData_.card_level_max_flag == byte.MinValue);
                        LvMax(isMax);
                        break;

                    case LSE.enStr.MenuCommon_Common_Sort_FavorabilityRatingMAX:
                        if (!isMax) isMax = (albmData_.intimacy_max_flag == byte.MinValue);
                        LvMax(isMax);
                        break;

                    // Type sorts dim every card of a different type, so under this label a
                    // card_type 2 card gets LvMax(true).
                    case LSE.enStr.MenuCommon_Common_Sort_Wild:
                        LvMax(!(data_.card_type == 1));
                        break;

                    case LSE.enStr.MenuCommon_Common_Sort_Pop:
                        LvMax(!(data_.card_type == 2));
                        break;

                    case LSE.enStr.MenuCommon_Common_Sort_Cool:
                        LvMax(!(data_.card_type == 3));
                        break;

                    case LSE.enStr.MenuCommon_Common_Sort_Group:
                        // Under group sort the value label is hidden and replaced by the group's
                        // logo, or by nothing when the group is null.
                        icon.getChild("Ctrl_ValueLabel").SetActive(false);
                        ushort? groupID = DataManager.cardIdToCharaInfo(data_.card_id).group_id;
                        if (groupID != null)
                        {
                            icon.getChild("Ctrl_UnitLogo").SetActive(true);
                            // The "000" format zero-pads the group id to three digits, so group 7
                            // loads "UnitLogo01_007".
                            string path = "UnitLogo01_" + ((ushort)groupID).ToString("000");
                            // The same path string serves both as the bundle passed to load2 and
                            // as the asset name inside it.
                            icon.getChildComp<UITexture>("Ctrl_UnitLogo/UnitLogo_Img").mainTexture = ResourceManager.load2(path).LoadAsset(path, typeof(Texture)) as Texture;
                        }
                        else
                        {
                            icon.getChild("Ctrl_UnitLogo").SetActive(false);
                        }
                        break;

                    case LSE.enStr.MenuCommon_Common_Sort_NeedTicket:
                        icon.getChild("Ctrl_Crown").SetActive(true);
                        icon.getChildComp<UISprite>("Ctrl_Crown/CrownIcon").spriteName = "MenuCmn_Item20";
                        // Shows the ticket count with the counter suffix, so a card needing 3
                        // tickets reads "3枚".
                        icon.getChildComp<UILabel>("Ctrl_Crown/Label_Crown").text = exchangeMaster[data_.card_id].need_ticket + "枚";
                        break;
                }
            } // setIconData()

            /// <summary>
            /// 終了処理
            /// </summary>
            public void terminate()
            {
                // After this runs, master is null, so a later viewUpdate would fail in
                // Extraction's AddRange; terminate must be the last call.
                if (master != null)
                {
                    master.Clear();
                    master = null;
                }
                if (view != null)
                {
                    view.Clear();
                    view = null;
                }
                if (exchangeMaster != null)
                {
                    exchangeMaster.Clear();
                    exchangeMaster = null;
                }
                _kSortDic.Clear();
                _kSortLabelDic.Clear();
            } // terminate()
        }

        /// <summary>
        /// ショップ景品ガシャのスクロール関連クラス
        /// </summary>
        private class ScrollViewControl
        {
            /// <summary>
            /// Panel height that the down button's base position below corresponds to.
            /// </summary>
            private const int _kBaseHeight = 460;         // リストパネル背景の基準高さ
            private const int _kBaseDownBtnY = -153;         // リストパネル下▽ボタンの基本座標
            /// <summary>
            /// Root menu object whose children (list panel, scroll bar, scroll view) are adjusted
            /// by after().
            /// </summary>
            private MenuGameObject _mgo;

            private ScrollViewCustomOmitHorizontalRe _omitRe;  // 繰り返し用

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="target_"></param>
            /// <param name="cardIconBaseAct_"></param>
            public ScrollViewControl(MenuGameObject target_, Action<GameObject, GameObject> cardIconBaseAct_)
            {
                _mgo = target_;
                // The scroll component on the root object does the recycling; this class only
                // configures and forwards calls to it.
                _omitRe = target_.gameObj.getComponentToObject<ScrollViewCustomOmitHorizontalRe>();

                // List_Contentにアイコンを設置
                GameObject parts = _mgo.gameObj.getChild("Parts/Obj01");     // 繰り返し用
                GameObject link = parts.getChild("Link_CardIcon01");
                // The icon prefabs go into the repeating template part, so every recycled list
                // cell is cloned with them.
                GameObject cardIconBase = NGUITools.AddChild(link, Resources.Load<GameObject>("Data/UI/CardIcon/CardIcon_Base"));
                cardIconBase.name = "CardIcon_Base";
                LoadingCtlManager.connectingLightDraw(cardIconBase, false);
                // Clones the character image as a backing layer, and dropping its depth by one
                // makes NGUI draw it behind the character image with a default card texture.
                GameObject back = NGUITools.AddChild(cardIconBase, cardIconBase.getChild("Img_Chr"));
                back.name = "Img_Back";
                back.GetComponent<UITexture>().depth -= 1;
                back.GetComponent<UITexture>().mainTexture = Resources.Load("Data/Img/Card01/Card01_000_000") as Texture;

                GameObject cardIconInfo = NGUITools.AddChild(link, Resources.Load<GameObject>("Data/UI/CardIcon/CardIcon_Info"));
                cardIconInfo.name = "CardIcon_Info";
                GameObject rarityObj = cardIconInfo.getChild("Ctrl_RarityMark");
                // Destroy is deferred to the end of the frame in Unity, so UIGridAssist and the
                // newly added ManualGrid briefly coexist on the rarity mark.
                UnityEngine.Object.Destroy(rarityObj.GetComponent<UIGridAssist>());
                rarityObj.getComponentToObject<ManualGrid>();

                // Lets the caller customise both template objects before the part is registered,
                // so later clones inherit the changes.
                cardIconBaseAct_(cardIconBase, cardIconInfo);
 
                // A single template is registered under the default key; terminate looks it up
                // with the same key.
                _omitRe.parts = new Dictionary<byte, GameObject>() { { ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey, parts } };
                _omitRe.ctrlPath = _mgo.gameObj.getChild("Ctrl_ScrollView/Scroll View/Ctrl_Link");
                _omitRe.panelPath = _omitRe.ctrlPath.transform.parent.gameObject;
                // Automatic updating stays off until the owner turns it on through scrollupdate.
                _omitRe.enableUpdate = false;

                _mgo.gameObj.SetActive(true);
            } // コンストラクタ

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="max"></param>
            /// <param name="callback"></param>
            /// <param name="enable_"></param>
            public void init(int max, ScrollViewCustomOmitHorizontalRe.retMethod callback, bool enable_ = true)
            {
                // callCreate and max must be set before init and create, since creating the cells
                // uses both.
                _omitRe.callCreate = callback;
                _omitRe.max = max;
                _omitRe.init();
                _omitRe.create(enable_);
            } // init()

            /// <summary>
            /// リセット
            /// </summary>
            public void reset()
            {
                _omitRe.reset();
            } // reset()

            /// <summary>
            /// スクロール処理
            /// </summary>
            /// <param name="isUp_"></param>
            public void scroll(bool isUp_)
            {
                // Each step moves the list by a fixed 5.0 units in the chosen direction.
                _omitRe.scrollUpDown(isUp_, 5.0f);
            } // scroll()

            /// <summary>
            /// スクロールの更新を行うか設定・取得
            /// </summary>
            public bool scrollupdate
            {
                set { _omitRe.enableUpdate = value; }
                get { return _omitRe.enableUpdate; }
            } // scrollupdate

            /// <summary>
            /// 座標リセット
            /// </summary>
            public void PosReset()
            {
                _omitRe.springSet();
            } // PosReset()

            /// <summary>
            /// ボタンや背景などの補正
            /// </summary>
            public void after()
            {
                // Reads the panel height as laid out by create, so this must be called after init.
                int panelHeight = (int)_omitRe.panelPath.GetComponent<UIPanel>().height;

                // リストの背景の高さを変更
                _mgo.gameObj.getChildComp<UISprite>("List_Panel/Ctrl_ListPanel/Base").height = panelHeight + 20;

                // 下▽ボタンの調整
                GameObject scrollbar = _mgo.gameObj.getChild("Ctrl_ScrollBar");
                UISprite upBtn = scrollbar.getChildComp<UISprite>("Ctrl_UpBtn/Up_Btn");
                // Both arrow buttons are made square by matching height to width.
                upBtn.height = upBtn.width;
                UISprite downBtn = scrollbar.getChildComp<UISprite>("Ctrl_Down/Down_Btn");
                downBtn.height = downBtn.width;
                Vector3 scPos = downBtn.transform.parent.localPosition;
                // The down button moves down by as much as the panel exceeds the base height: a
                // 500-high panel gives -153 - (500 - 460) = -193.
                scPos.y = _kBaseDownBtnY - (panelHeight - _kBaseHeight);
                downBtn.transform.parent.localPosition = scPos;

                if (!_omitRe.isEndAdjust)
                {
                    // When the list's end adjustment is not active, the scroll bar's fore and back
                    // sprites are each shortened by 24.
                    scrollbar.getChildComp<UISprite>("Fore").height -= 24;
                    scrollbar.getChildComp<UISprite>("Back").height -= 24;
                }
            } // after()

            //--------------------------------------------------------------------------------
            /// <summary>
            /// 終了処理
            /// </summary>
            //--------------------------------------------------------------------------------
            public void terminate()
            {
                // リストのサンプルを削除
                UnityEngine.Object.Destroy(_omitRe.parts[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey].getChild("Link_CardIcon01/CardIcon_Base"));
                // Removes the two template icons added by the constructor before the part map is
                // cleared and the scroller torn down.
                UnityEngine.Object.Destroy(_omitRe.parts[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey].getChild("Link_CardIcon01/CardIcon_Info"));
                _omitRe.parts.Clear();
                _omitRe.destruct(true);
            } // terminate()
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// ショップで画面を遷移させる際の区分を定義
        /// </summary>
        //--------------------------------------------------------------------------------
        private enum GiftSceneType
        {
            _kTop = 1,
            _kIchuSelect = 2,
            _kIchuInfo = 3,
            /// <summary>
            /// Lies well outside the 1 to 3 step range, so it is never confused with a gift
            /// sub-screen step.
            /// </summary>
            _kShopTop = 999,
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// ショップのサブ画面を実装するためのインタフェース
        /// </summary>
        //--------------------------------------------------------------------------------
        private interface IShop
        {
            /// <summary>
            /// Each sub-screen keeps a reference back to the owning Shop, and the interface fixes
            /// the init, update and destruct lifecycle calls.
            /// </summary>
            Shop main { get; set; }

            void update();
            void init();
            void destruct();
        }

        /// <summary>
        /// Holds one unsigned count per colour, kept as separate fields.
        /// </summary>
        private struct Macaroon
        {
            public uint _Red;
            public uint _Yellow;
            public uint _Blue;
        }
    }  // class Shop
} // namespace
