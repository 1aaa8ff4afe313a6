/*
 * Runs the shop's selective-gift card exchange screen. It hides the gift menu and builds a
 * scrolling list of exchangeable cards. Picking a card opens its info panel, and confirming sends
 * the exchange request and then shows one reward window per received item. Card icons load lazily:
 * SetIcon shows a placeholder and queues a name/target pair, and each call of
 * processMain_SelectiveGiftIchu resolves at most one queued pair into a shared texture cache. The
 * sort/filter window edits copies of the exchange data's flag arrays, and only its finish button
 * writes them back, rebuilds the view and reinitialises the list.
 */
namespace Scenes.Menu.SubMenu.Shop
{
    using global::Common;
    using global::Common.Data.Client;
    using global::Common.Data.Server;
    using global::Common.Data.Server.Common;
    using global::Common.Network.Request;
    using global::Common.Scroll;
    using PrideRia;
    using Scenes.Common;
    using Scenes.Menu.CommonMenu;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public sealed partial class Shop : SubMenuCommon
    {
        /// <summary>
        /// Locks input and shows the light loading indicator for the whole transition, so taps
        /// cannot land while panels animate. The scroll list is fully built before the labels are
        /// filled and before the in-animations start.
        /// </summary>
        private IEnumerator OpenIchuSelect(string campaingnName_, int ticketNum_)
        {
            NoTouchManager.noTouchEnable(true);
            LoadingCtlManager.nowLoadingLightDraw(true);
            base.PlayAnimation(this._mgoShopSelectiveGiftTop, _kAnimationOut, new string[0]);
            base.PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationOut, new string[0]);
            // Waits one frame per pass until both out-animations started above have finished.
            while (!base.isAllAnmEnd())
            {
                yield return 0;
            }
            yield return base.StartCoroutine(this.CreateScrollView_IchuSelect());
            Util.getChildComp<UILabel>(this._mgoShopSelectiveGiftIchu.gameObj, "List_Panel/Ctrl_ListPanel/Ctrl_ListTitle/LabelS_Title").text = campaingnName_;
            this._mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_Info").gameObject.SetActive(true);
            Util.getChildComp<UILabel>(this._mgoShopSelectiveGiftMenu.gameObj, "Ctrl_Info/LabelS_Ticket").text = StringIchuManager.getString(LSE.enStr.Shop_Shop_GorgeousChange_GorgeousTicket);
            // The ticket count is passed as a string into the localized unit format.
            Util.getChildComp<UILabel>(this._mgoShopSelectiveGiftMenu.gameObj, "Ctrl_Info/LabelS_TicketValue").text = string.Format(StringIchuManager.getString(LSE.enStr.System_GetItem_Unit2), ticketNum_.ToString());
            // Shows the label for the exchange data's current sort sprite; a fresh
            // ExchangeSelectiveGiftCardInfo starts on _kAll.
            this._sortLabel.text = StringIchuManager.getString((uint) this._exchangeData.GetSortStringId());
            base.PlayAnimation(this._mgoShopSelectiveGiftIchu, _kAnimationIn, new string[0]);
            base.PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationIn, new string[0]);
            while (!base.isAllAnmEnd())
            {
                yield return 0;
            }
            LoadingCtlManager.nowLoadingLightDraw(false);
            NoTouchManager.noTouchEnable(false);
        }

        /// <summary>
        /// Creates the scroll control and wires its up/down buttons. It sizes the list from
        /// view.Count with Callback as the item filler, then yields one frame before PosReset so
        /// the reset runs after the list has had a frame to lay out.
        /// </summary>
        private IEnumerator CreateScrollView_IchuSelect()
        {
            // Hides every child of an item's info object and re-enables only the value label.
            // Callback switches the love-max and unique SD markers on but never off, so this
            // hide-all step is what turns them off.
            this._svControl = new ScrollViewControl(this._mgoShopSelectiveGiftIchu, (b, info) => {
                foreach (Transform transform in info.transform)
                {
                    transform.gameObject.SetActive(false);
                }
                Util.getChild(info, _kCardInfoValueLabel).SetActive(true);
            });
            // Up and down buttons play menu cue 4 and scroll by one step, true for up and false
            // for down.
            Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._mgoShopSelectiveGiftIchu.gameObj, "Ctrl_ScrollBar/Ctrl_UpBtn")).clickAction(delegate {
                ResidentCueManager.menuSePlay(4);
                this._svControl.scroll(true);
            });
            Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._mgoShopSelectiveGiftIchu.gameObj, "Ctrl_ScrollBar/Ctrl_Down")).clickAction(delegate {
                ResidentCueManager.menuSePlay(4);
                this._svControl.scroll(false);
            });
            this._svControl.after();
            // The same init call is repeated by the sort window's finish button, which rebuilds
            // the list after filtering.
            this._svControl.init(this._exchangeData.view.Count, new ScrollViewCustomOmitHorizontalRe.retMethod(this.Callback), true);
            yield return 0;
            this._svControl.PosReset();
        }

        /// <summary>
        /// Fills one list item from view[index_]. Indices at or past view.Count leave the item
        /// untouched. The steps are: replace the click handler, request the icon, set frame and
        /// colour, apply owned-card state, show the unique SD marker, and finally pass everything
        /// to setIconData.
        /// </summary>
        private void Callback(GameObject obj_, int index_)
        {
            if (index_ < this._exchangeData.view.Count)
            {
                // card is captured by the click closure below, so a click always refers to the
                // card this item was last filled with.
                CardListData card = this._exchangeData.view[index_];
                CardAlbumListData cardData = null;
                GameObject cardIcon01 = Util.getChild(obj_, "Link_CardIcon01");
                MenuButtonClickEventDelegate component = Util.getComponentToObject<MenuButtonClickEventDelegate>(cardIcon01);
                // Clearing before adding keeps exactly one handler on a reused item; otherwise a
                // click would also fire handlers for cards it showed earlier.
                component.onClick.Clear();
                // On click, both panels animate out and the scene status switches to card info.
                // The info panel opens with the card's required and owned ticket counts. Its
                // confirm callback starts the exchange request with the same card id and required
                // count.
                component.onClick.Add(new EventDelegate(delegate {
                    base.PlayAnimation(this._mgoShopSelectiveGiftIchu, _kAnimationOut, new string[0]);
                    base.PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationOut, new string[0]);
                    this._sceneStatus = GiftSceneType._kIchuInfo;
                    this._mcCradInfo.selectiveGiftIn(card.card_id, this._exchangeData.getNeedTicket(card.card_id), (ushort) this._selectiveTicketNum, () => {
                        base.StartCoroutine(this.SelectiveGiftResultConnect(this._ticketId, card.card_id, this._exchangeData.getNeedTicket(card.card_id)));
                    }, null, null);
                }));
                GameObject cardIconBase = Util.getChild(cardIcon01, _kCardIconBase);
                // SetIcon applies a cached texture at once, or otherwise shows a placeholder and
                // queues the load.
                base.StartCoroutine(this.SetIcon(DataManager.cardIdToIconImgFileName(card.card_id), Util.getChildComp<UITexture>(cardIconBase, "Img_Chr")));
                Util.getChild(cardIconBase, "Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(card.card_id);
                cardIconBase.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
                GameObject cardIconInfo = Util.getChild(cardIcon01, _kCardIconInfo);
                this._cardInfoClass.set(cardIconInfo, cardIconBase, false);
                // Only owned cards have an album entry, looked up by the key
                // padUShort2Str(card_id, 1). For unowned cards cardData stays null and is passed
                // to setIconData as null.
                if (DataManager.isHadCard(card.card_id))
                {
                    this._cardInfoClass.maxChange(card.card_type, DataManager.userData.u_card_album[Util.padUShort2Str(card.card_id, 1)].max_awake_flag);
                    cardData = DataManager.userData.u_card_album[Util.padUShort2Str(card.card_id, 1)];
                    // A flag of 1 shows the love-max marker with a sprite suffixed by card_type,
                    // e.g. card_type 2 gives "CardIcon_LoveMaxIcon_2".
                    if (cardData.intimacy_max_flag == 1)
                    {
                        Util.getChild(cardIconInfo, _kCardInfoLoveMax).SetActive(true);
                        Util.getChildComp<UISprite>(cardIconInfo, "Ctrl_LoveMax/Icon").spriteName = "CardIcon_LoveMaxIcon_" + card.card_type;
                    }
                }
                this._cardInfoClass.albumNo(card.card_id);
                // For unique SD characters, rarity 7 shows the LE marker and rarity 8 the GR
                // marker; any other rarity shows neither.
                if (DataManager.cardIdToIsUniqueSdChr(card.card_id) && (card.rarity == 7))
                {
                    Util.getChild(cardIconInfo, _kCardInfoUniqueSdLE).SetActive(true);
                }
                else if (DataManager.cardIdToIsUniqueSdChr(card.card_id) && (card.rarity == 8))
                {
                    Util.getChild(cardIconInfo, _kCardInfoUniqueSdGR).SetActive(true);
                }
                this._exchangeData.setIconData(cardIcon01, card, cardData);
            }
        }

        /// <summary>
        /// On a cache hit the texture is assigned immediately and nothing is queued. On a miss the
        /// target gets the connecting indicator and a bundled placeholder texture. The name and
        /// target are then appended to two parallel lists, which must stay equal in length and
        /// order because processMain_SelectiveGiftIchu pairs them by position.
        /// </summary>
        private IEnumerator SetIcon(string iconName_, UITexture target_)
        {
            if (this._texCache.ContainsKey(iconName_))
            {
                target_.mainTexture = this._texCache[iconName_];
            }
            else
            {
                LoadingCtlManager.connectingLightDraw(target_.gameObject, true);
                target_.enabled = true;
                target_.mainTexture = Resources.Load("Data/Img/Card01/Card01_000_000") as Texture;
                this._iconNameList.Add(iconName_);
                this._iconTargetList.Add(target_);
                yield return 0;
            }
        }

        /// <summary>
        /// Handles one queued pair per call. If the head target appears again later in the queue,
        /// the head is dropped unloaded, because a later pair will overwrite that same texture.
        /// Example: queue [(a,T1),(b,T2),(c,T1)]: call one drops (a,T1), call two loads b into T2,
        /// call three loads c into T1.
        /// </summary>
        private void processMain_SelectiveGiftIchu()
        {
            if ((this._iconNameList.Count > 0) && (this._iconTargetList.Count > 0))
            {
                // Targets are compared by reference, so only the same UITexture counts as a
                // repeat.
                if (this._iconTargetList.Count<UITexture>(target => target == this._iconTargetList.First<UITexture>()) > 1)
                {
                    this._iconNameList.RemoveAt(0);
                    this._iconTargetList.RemoveAt(0);
                }
                else
                {
                    string iconName = this._iconNameList.First<string>();
                    this._iconNameList.RemoveAt(0);
                    UITexture iconTarget = this._iconTargetList.First<UITexture>();
                    this._iconTargetList.RemoveAt(0);
                    if (!this._texCache.ContainsKey(iconName))
                    {
                        // Each name is loaded from its asset bundle once. Later SetIcon calls for
                        // that name hit the cache and skip the queue.
                        this._texCache.Add(iconName, ResourceManager.load2(iconName).LoadAsset(iconName, typeof(Texture2D)) as Texture2D);
                    }
                    iconTarget.mainTexture = this._texCache[iconName];
                    // Hides the indicator SetIcon showed; dropped duplicates leave it on until
                    // their later entry reaches this line.
                    LoadingCtlManager.connectingLightDraw(iconTarget.gameObject, false);
                }
            }
        }

        /// <summary>
        /// Locks input and force-disconnects any active request, one frame per attempt, then shows
        /// the connecting indicator and sends the exchange. Success updates saved item data and
        /// stores the received item list; errors go to NetworkError. After the network goes idle
        /// and one more frame passes, the reward windows and return to the top run only if
        /// _shopProgressImpossible is false. Otherwise this coroutine ends without releasing the
        /// input lock.
        /// </summary>
        private IEnumerator SelectiveGiftResultConnect(ushort ticketId_, ushort cardId_, byte needNum_)
        {
            NoTouchManager.noTouchEnable(true);
            while (NetworkManager.isNetworkActive())
            {
                NetworkManager.forceDisConnect();
                yield return 0;
            }
            LoadingCtlManager.connectingDraw(true);
            Action<ShopSelectiveGiftExchange> onSuccessResponse = delegate (ShopSelectiveGiftExchange bin_) {
                DataManager.dataUpdate(bin_.item_save_info, null);
                this._getItemList_SelectiveGift = bin_.item_event_info.get_item_list;
            };
            Action<ErrorObject> onErrorResponse = error_ => this.NetworkError(error_);
            NetworkManager.shopSelectiveGitfExchangeAccess(new shopSelectiveGiftExchangeRequest(ticketId_, cardId_, needNum_), onSuccessResponse, onErrorResponse, null);
            while (NetworkManager.isNetworkActive())
            {
                yield return 0;
            }
            LoadingCtlManager.connectingDraw(false);
            yield return 0;
            if (!this._shopProgressImpossible)
            {
                // Waits for every reward window to finish before starting the return transition,
                // which itself is started without waiting.
                yield return base.StartCoroutine(this.RewordWindow_SelectiveGift(this._getItemList_SelectiveGift));
                base.StartCoroutine(this.Cardinfo_To_TicketTop_ShopTop(GiftSceneType._kTop));
            }
        }

        /// <summary>
        /// Reads list_ by the string keys "1" to "n", where n is list_.Count. For example, two
        /// items are read as "1" then "2". Any other key numbering makes the Dictionary indexer
        /// throw. Each window yields false every frame until open() returns true, and the
        /// enumerator ends by yielding true.
        /// </summary>
        private IEnumerator<bool> RewordWindow_SelectiveGift(Dictionary<string, ItemList> list_)
        {
            EventGetRewardWindow getWindow = base.menuCommon.gameObject.GetComponent<EventGetRewardWindow>();
            int num = 1;
            int num2 = list_.Count + 1;
            while (num < num2)
            {
                ItemList tmp = list_[num.ToString()];
                byte vari = Util.GetItemListVariation(tmp.type, tmp.num);
                EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass(tmp.type, tmp.type, vari, tmp.num, tmp.id);
                string bodyMessage = string.Empty;
                ushort? rewardId = data.id;
                // A null reward id is treated as card id 0. The card master entry is fetched
                // before the type check, so non-card rewards look it up too.
                CardListData cardData = DataManager.cardInfoM((rewardId == null) ? ((ushort) 0) : rewardId.Value);
                byte type = data.type;
                // Only type 1 gets a message. Other types are logged and their window opens with
                // an empty body.
                if (type != 1)
                {
                    Sys.Log("[ERROR:Shop] Exchange SelectiveGift Not Card");
                }
                else
                {
                    bodyMessage = StringIchuManager.getString(LSE.enStr.Shop_Shop_GorgeousGetCard_Window);
                    ushort? statusId = data.id;
                    CardStatus status = DataManager.cardIdToInfo((statusId == null) ? ((ushort) 0) : statusId.Value);
                    string[] strArray = new string[3];
                    strArray[0] = Util.rarityName(status.rarity);
                    // Builds the card-name string id as 2000000 + chara_id * 1000 +
                    // card_variation_id, e.g. chara 12 with variation 3 gives 2012003.
                    strArray[1] = PrideRia.StringManager.GetInstance().getString((2000000u + (cardData.chara_id * 1000u)) + cardData.card_variation_id);
                    ushort? charaCardId = data.id;
                    strArray[2] = StringIchuManager.getString(DataManager.cardIdToCharaInfo((charaCardId == null) ? ((ushort) 0) : charaCardId.Value).chara_name_id);
                    // Fills the message template with the rarity name, the card name and the
                    // character name, in that order.
                    bodyMessage = Util.replaceMulti(bodyMessage, strArray);
                }
                getWindow.init(data, EventGetRewardWindow.titleType.kSelectiveGiftReward, bodyMessage, null, false);
                while (!getWindow.open())
                {
                    yield return false;
                }
                num++;
            }
            yield return true;
        }

        /// <summary>
        /// Releases the scroll control, exchange data, texture cache and icon queues and nulls
        /// them. Only the cache is null-checked, so the two queue lists must still exist when this
        /// runs. Afterwards, Callback, SetIcon and processMain_SelectiveGiftIchu cannot run until
        /// these fields are set up again.
        /// </summary>
        private void Terminate_ichuSelect()
        {
            this._svControl.terminate();
            this._svControl = null;
            this._exchangeData.terminate();
            this._exchangeData = null;
            if (this._texCache != null)
            {
                this._texCache.Clear();
                this._texCache = null;
            }
            this._iconNameList.Clear();
            this._iconNameList = null;
            this._iconTargetList.Clear();
            this._iconTargetList = null;
        }

        /// <summary>
        /// Shows the ticket error box, where button id 4 closes it, and waits for its close
        /// callback to clear wait. Only then does it tear down the selective gift screen, route the
        /// menu to the Title scene, and release input and the connecting indicator.
        /// </summary>
        private IEnumerator forceTitleBack()
        {
            Action button01 = null;
            bool wait = true;
            button01 = () => WindowManager.close("TicketError");
            Dictionary<int, Action> btnDic = new Dictionary<int, Action>();
            btnDic.Add(4, button01);
            WindowManager.boxOpenId02("TicketError", StringIchuManager.getString(LSE.enStr.Api_code_Error_WindowTite_007), StringIchuManager.getString(LSE.enStr.Api_code_API_Error_461_3), WindowManager.scrollType.kScroll01, btnDic, () => wait = false, null, null);
            while (wait)
            {
                yield return 0;
            }
            this.TerminateSelectiveGift();
            base.menuCommon.subSceneEndNextSceneIs("Title");
            NoTouchManager.noTouchEnable(false);
            LoadingCtlManager.connectingDraw(false);
            btnDic.Clear();
            btnDic = null;
        }

        /// <summary>
        /// Opens the sort/filter window under the key "sortwidnow", where button 1 closes it. Its
        /// close callback clears windowOpen. The do-while yields at least one frame before
        /// checking, and input is released only after the window has closed.
        /// </summary>
        private IEnumerator SortWindow_Select()
        {
            bool windowOpen = true;
            string windowKeyStr = "sortwidnow";
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(1, () => WindowManager.close(windowKeyStr));
            WindowManager.boxOpenId33(windowKeyStr, string.Empty, (GameObject) ResourceManager.load("Data/UI/Member/Member_LinkWinX_08Sort"), WindowManager.scrollType.kScroll03, dictionary, delegate {
                windowOpen = false;
                Sys.Log("終了処理");
            });
            this.SortWindowSetting(windowKeyStr, delegate {
                WindowManager.close(windowKeyStr);
            });
            do
            {
                yield return null;
            }
            while (windowOpen);
            NoTouchManager.noTouchEnable(false);
        }

        /// <summary>
        /// Sets up the sort/filter body: reward rows shown, rarity rows hidden. ToArray copies the
        /// exchange data's flag arrays, so toggles change only the copies until the finish button
        /// assigns them back. Closing any other way discards the edits.
        /// </summary>
        private void SortWindowSetting(string body_, Action End_)
        {
            Action<string, string, bool[], int> settingWindow = null;
            GameObject body = WindowManager.bodyObject(body_);
            Util.getChild(body, "Ctrl_Reward").SetActive(true);
            Util.getChild(body, "Ctrl_Rarity").SetActive(false);
            List<WidgetColorContainerMaster> colorlist = new List<WidgetColorContainerMaster>();
            // Binds one toggle: colour index 0 when its flag is on and 1 when off. A click flips
            // that flag in the given array and recolours. Every widget is recorded in colorlist so
            // the clear button can recolour them all.
            settingWindow = delegate (string parent_, string child_, bool[] boo_, int n_) {
                GameObject obj2 = Util.getChild(body, parent_);
                WidgetColorContainerMaster wid = Util.getChildComp<WidgetColorContainerMaster>(obj2, child_);
                wid.ApplyColorIndex = !boo_[n_] ? 1 : 0;
                colorlist.Add(wid);
                obj2.AddComponent<MenuButtonClickAction>().clickAction(delegate {
                    ResidentCueManager.clickPlay();
                    bool[] flagArray1 = boo_;
                    int num2 = n_;
                    flagArray1[num2] = !flagArray1[num2];
                    wid.ApplyColorIndex = !boo_[n_] ? 1 : 0;
                });
            };
            bool[] type = this._exchangeData.type.ToArray<bool>();
            int index = 0;
            while (index < type.Length)
            {
                // Index 0 maps to "Ctrl_Type/Ctrl_Type01" and "Type_1". With the constructor's
                // arrays this binds 3 type, 9 group and 6 reward toggles.
                settingWindow("Ctrl_Type/Ctrl_Type" + (index + 1).ToString("00"), "Type_" + (index + 1), type, index);
                index++;
            }
            bool[] group = this._exchangeData.group.ToArray<bool>();
            index = 0;
            while (index < group.Length)
            {
                settingWindow("Ctrl_Group/Ctrl_Group" + (index + 1).ToString("00"), "Img_UnitLogo01", group, index);
                index++;
            }
            bool[] array = this._exchangeData.viewinfo.ToArray<bool>();
            index = 0;
            while (index < array.Length)
            {
                settingWindow("Ctrl_Reward/Ctrl_Reward" + (index + 1).ToString("00"), "Icon", array, index);
                index++;
            }
            UISprite sortSprite = Util.getChildComp<UISprite>(body, "Ctrl_Sort/Ctrl_SortBtn/Txt");
            sortSprite.spriteName = this._exchangeData.sortsprite;
            // Clear sets every copied flag on, recolours all recorded widgets to 0 and resets the
            // sort sprite to all. Like the toggles, nothing is committed until finish.
            body.transform.FindChild("Ctrl_ClearBtn").gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate {
                ResidentCueManager.clickPlay();
                for (int i = 0; i < type.Length; i++)
                {
                    type[i] = true;
                }
                for (int i = 0; i < group.Length; i++)
                {
                    group[i] = true;
                }
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = true;
                }
                foreach (WidgetColorContainerMaster local1 in colorlist)
                {
                    local1.ApplyColorIndex = 0;
                }
                sortSprite.spriteName = "MenuCmn_Sort_All";
            });
            // The picker only changes sortSprite; the choice is committed by the finish button.
            Util.getChild(body, "Ctrl_Sort/Ctrl_SortBtn").AddComponent<MenuButtonClickAction>().clickAction(() => this.SortWindow_IchuSelect(sortSprite));
            // Commits the sort sprite and updates the menu's sort label. It then writes the three
            // arrays back before viewUpdate, reinitialises the list with the new view count and
            // calls End_ to close the window. GetSortStringId throws if the chosen sprite is not
            // one of the eight sort constants.
            Util.getChild(body, "Ctrl_FinishBtn").AddComponent<MenuButtonClickAction>().clickAction(delegate {
                ResidentCueManager.clickPlay();
                this._exchangeData.sortsprite = sortSprite.spriteName;
                Util.getChildComp<LabelAttachString>(this._mgoShopSelectiveGiftMenu.gameObj, "Ctrl_PanelSort/PanelSort/Label_Sort").StringId = this._exchangeData.GetSortStringId();
                Util.getChildComp<LabelAttachString>(this._mgoShopSelectiveGiftMenu.gameObj, "Ctrl_PanelSort/PanelSort/Label_Sort").enabled = true;
                this._exchangeData.type = type;
                this._exchangeData.group = group;
                this._exchangeData.viewinfo = array;
                this._exchangeData.viewUpdate();
                this._svControl.init(this._exchangeData.view.Count, new ScrollViewCustomOmitHorizontalRe.retMethod(this.Callback), true);
                End_();
            });
        }

        /// <summary>
        /// Opens a picker with eight buttons, Btn01 to Btn08. Each copies its own text sprite name
        /// into sprite_ and closes the picker.
        /// </summary>
        private void SortWindow_IchuSelect(UISprite sprite_)
        {
            int num;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(1, () => WindowManager.close("Shop_SelectiveSort"));
            WindowManager.boxOpenId21("Shop_SelectiveSort", PrideRia.StringManager.GetInstance().getString(12516), UnityEngine.Resources.Load("Data/UI/Shop/Shop_LinkWinL_02") as GameObject, WindowManager.scrollType.kScroll02, dictionary);
            GameObject window = WindowManager.bodyObject("Shop_SelectiveSort");
            for (num = 1; num <= 8; num++)
            {
                // str is declared inside the loop, so each click closure captures its own button
                // suffix rather than the final loop value.
                string str = num.ToString("00");
                Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn" + str).AddComponent<MenuButtonClickAction>().clickAction(delegate {
                    ResidentCueManager.clickPlay();
                    sprite_.spriteName = Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn" + str + "/Btn" + str + "_Text").GetComponent<UISprite>().spriteName;
                    WindowManager.close("Shop_SelectiveSort");
                });
            }
        }

        private partial class ExchangeSelectiveGiftCardInfo
        {
            /// <summary>
            /// Exchange entries keyed by card id; setUp fills it in step with master.
            /// </summary>
            private Dictionary<ushort, ShopSelectiveGiftExchangeInfo> exchangeMaster;
            private List<CardListData> master;
            private byte sortOrder;
            /// <summary>
            /// Maps sort sprite names to sort codes 1 to 6 and 9. _kTicket has no entry here,
            /// though it has one in the label map.
            /// </summary>
            private readonly Dictionary<string, byte> _kSortDic;
            /// <summary>
            /// Maps every sort sprite name, including _kTicket, to its label string id;
            /// GetSortStringId reads it.
            /// </summary>
            private readonly Dictionary<string, LSE.enStr> _kSortLabelDic;
            private static readonly string _kAll = "MenuCmn_Sort_All";
            private static readonly string _kLvMax = "MenuCmn_Sort_LvMax";
            private static readonly string _kMaxGood = "MenuCmn_Sort_MaxGoodFeeling";
            private static readonly string _kWild = "MenuCmn_Sort_Wild";
            private static readonly string _kPop = "MenuCmn_Sort_Pop";
            private static readonly string _kCool = "MenuCmn_Sort_Cool";
            private static readonly string _kGroup = "MenuCmn_Sort_Group";
            private static readonly string _kTicket = "MenuCmn_Sort_NeedTicket";

            /// <summary>
            /// Starts with 3 type, 9 group and 6 reward flags, all switched on by AllExtractionSet.
            /// The sort order is 1, the sprite is _kAll and the order is not reversed.
            /// </summary>
            public ExchangeSelectiveGiftCardInfo()
            {
                Dictionary<string, byte> dictionary = new Dictionary<string, byte>();
                dictionary.Add(_kAll, 1);
                dictionary.Add(_kLvMax, 2);
                dictionary.Add(_kMaxGood, 3);
                dictionary.Add(_kWild, 4);
                dictionary.Add(_kPop, 5);
                dictionary.Add(_kCool, 6);
                dictionary.Add(_kGroup, 9);
                this._kSortDic = dictionary;
                Dictionary<string, LSE.enStr> dictionary2 = new Dictionary<string, LSE.enStr>();
                dictionary2.Add(_kAll, LSE.enStr.MenuCommon_Common_Sort_All);
                dictionary2.Add(_kLvMax, LSE.enStr.MenuCommon_Common_Sort_LvMAX);
                dictionary2.Add(_kMaxGood, LSE.enStr.MenuCommon_Common_Sort_FavorabilityRatingMAX);
                dictionary2.Add(_kWild, LSE.enStr.MenuCommon_Common_Sort_Wild);
                dictionary2.Add(_kPop, LSE.enStr.MenuCommon_Common_Sort_Pop);
                dictionary2.Add(_kCool, LSE.enStr.MenuCommon_Common_Sort_Cool);
                dictionary2.Add(_kGroup, LSE.enStr.MenuCommon_Common_Sort_Group);
                dictionary2.Add(_kTicket, LSE.enStr.MenuCommon_Common_Sort_NeedTicket);
                this._kSortLabelDic = dictionary2;
                this.exchangeMaster = new Dictionary<ushort, ShopSelectiveGiftExchangeInfo>();
                this.master = new List<CardListData>();
                this.view = new List<CardListData>();
                this.type = new bool[3];
                this.group = new bool[9];
                this.viewinfo = new bool[6];
                this.sortOrder = 1;
                this.sortsprite = _kAll;
                this.isReverse = false;
                this.AllExtractionSet(true);
            }

            /// <summary>
            /// Cards currently shown in the scroll list; its item count and Callback indices refer
            /// to this list.
            /// </summary>
            public List<CardListData> view { get; private set; }

            public string sortsprite { get; set; }

            public bool[] type { get; set; }

            public bool[] group { get; set; }

            public bool[] viewinfo { get; set; }

            public bool isReverse { get; private set; }

            /// <summary>
            /// Appends the card's master data to master, then adds the entry by card id. A repeated
            /// card id makes Dictionary.Add throw after master has already grown.
            /// </summary>
            public void setUp(ShopSelectiveGiftExchangeInfo input_)
            {
                this.master.Add(DataManager.cardInfoM(input_.card_id));
                this.exchangeMaster.Add(input_.card_id, input_);
            }

            /// <summary>
            /// Sets every type, group and reward flag to the given state.
            /// </summary>
            private void AllExtractionSet(bool isAllState_)
            {
                int index = 0;
                while (index < this.type.Length)
                {
                    this.type[index] = isAllState_;
                    index++;
                }
                index = 0;
                while (index < this.group.Length)
                {
                    this.group[index] = isAllState_;
                    index++;
                }
                index = 0;
                while (index < this.viewinfo.Length)
                {
                    this.viewinfo[index] = isAllState_;
                    index++;
                }
            }

            /// <summary>
            /// Returns the label id for the current sort sprite as an int, e.g. _kAll gives
            /// MenuCommon_Common_Sort_All. Any sprite name outside the eight constants throws
            /// KeyNotFoundException.
            /// </summary>
            public int GetSortStringId()
            {
                return (int) this._kSortLabelDic[this.sortsprite];
            }
        }
    }
}
