/*
 * Builds and drives the shop sub-menu, including the disc purchase list, the top menu buttons and
 * the entry points to the gorgeous and macaroon exchanges. subAwake links and prepares the one-row
 * gorgeous scroll view, and subStart caches the panel objects and creates a hidden title.
 * subSceneInit then calls Init, which resets the static purchase flags shared with the purchase
 * flow, rebuilds the top menu, reads the user's gorgeous tickets and picks the sub-shop to open
 * from the MenuCmn jump flags. After that it sets the gorgeous "new" icon. ScrollCreate fills the
 * buy list from DataManager.nowValidProduct, and subSceneStartFunc starts BGM, ProcessMain and the
 * character animation.
 */
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network;
using Common.Scroll;
using PrideRia;
using Scenes.Common;
using Scenes.Event;
using Scenes.Menu.CommonMenu;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Animator = UnityEngine.Animator;
using Util = Scenes.Common.Util;
using ProductListData = Common.Data.Server.Common.ProductListData;

namespace Scenes.Menu.SubMenu.Shop
{
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// ショップシーン
    /// </summary>
    ////////////////////////////////////////////////////
    public sealed partial class Shop : SubMenuCommon
    {
        private const string _kShopBuy = "Shop_Buy";
        private const string _kShopTop = "Shop_Top";
        private const string _kShopTop_New = "Shop_Top_New";

        private const string _kSpriteNameShopNum = "Shop_Num_";

        /// <summary>
        /// Full scene path of the top menu; ScrollCreate_Top prefixes it with this object's name
        /// before looking it up with GameObject.Find.
        /// </summary>
        private const string _kShopTopPath = "UI Root/UICamera/AnchorRightTop/Shop_Top_New";
        private const string _kShopBuyPath = "UI Root/UICamera/AnchorRightTop/Shop_Buy";

        private const string _kShopLabelSFairPath = "UI Root/UICamera/AnchorRightTop/Shop_Top/Ctrl_Btn1/LabelS_Fair";

        private const int _kProductIcon = 3;

        /// <summary>
        /// Number of price digit sprites per row; ScrollCreate looks up Num_Price children for the
        /// indexes 1 through this value and renders the price across them.
        /// </summary>
        private const int _kProductPriceDigs = 5;

        private const string _kShopMacaroon = "Shop_TradeBingo";      //マカロン
        private const string _kShopMacaroonPath = "UI Root/UICamera/AnchorRightTop/Shop_TradeBingo";

        private const string _kBackgroundNameKey = "EventBackground_Shop";

        private const string _kShopSelectiveGiftTop = "Shop_Gorgeous_List";
        private const string _kShopSelectiveGiftIchu = "Shop_GorgeousChange_List";
        private const string _kShopSelectiveGiftTopPath = "UI Root/UICamera/AnchorLeftTop/Shop_Gorgeous_List";
        private const string _kShopSelectiveGiftIchuPath = "UI Root/UICamera/AnchorLeftTop/Shop_GorgeousChange_List";
        /// <summary>
        /// Relative path of the link object inside the buy scroll view, passed to setData together
        /// with the part prefabs.
        /// </summary>
        private const string _kCtrlLinkPath = "Ctrl_ScrollView/ScrollView/Ctrl_Link";

        private const string _kShopTitle_Top = "Shop_Title_1";
        private const string _kShopTitle_Macaroon = "Shop_Title_2";
        private const string _kShopTitle_SelectiveGift = "Shop_Title_3";

        private ushort _eventId;                                                // API受け取り用
        private Macaroon _userMacaroon;                                         // ユーザマカロン総数
        private Macaroon _needMacaroon;                                         // イベント消費マカロン数
        private Dictionary<string, Dictionary<string, EventBingoExchangeInfo>> _exchangeInfo;       // イベント交換情報
        private Dictionary<string, EventBingoExchangeInfo> _exchangeList;                           // イベント交換一覧

        private MenuGameObject _mgoShopTop;          //通常ショップ
        private MenuGameObject _mgoShopTop_New;      //通常ショップ
        private MenuGameObject _mgoShopBuy;           //ディスク交換ショップ
        private MenuGameObject _mgoShopProperty;
        private MenuGameObject _mgoShopSelectiveGiftTop;          //ゴージャスショップ

        private ScrollViewCustomRebuilding _scrollview;
        private ScrollViewCustomRebuilding _scrollviewMacaroonBox;      //マカロン
        private ScrollViewCustomRebuilding _scrollviewTop;

        /// <summary>
        /// Static, so its value is visible outside this instance; Init clears it on every fresh
        /// entry to the shop.
        /// </summary>
        public static bool
          _extendConnect;                                               // 拡張来たよフラグ

        // ２．１追加分
        private bool
          _shopJump;                                                    // ショップジャンプ判定

        /// <summary>
        /// These static purchase-state flags are all reset to false by Init, so results from an
        /// earlier shop visit do not carry into a new one.
        /// </summary>
        public static bool
          _shopBuyCheckiOSSuccess;                                      // iOS通信::領収書情報送信チェックが成功した

        public static bool
          _shopBuyiOSSuccess;                                           // iOS通信::発注完了が成功した

        public static int
          getReceiptCount;                                              // 仕入れカウント（失敗した分の再度処理開始のため）

        public static bool
          ReceiptCnsumption;                                            // 仕入れ再発防止フラグ（一度処理に入ったら棄却しない）

        public static bool
          _shopBuyCheckAndroidSuccess;                                  // Android通信::領収書情報送信チェックが成功した

        public static bool
          _shopBuyAndroidBadSuccess;                                    // Android通信::発注完了が成功した

        public static string
          _androidToken;                                                // 認証コード

        public static bool
          _androidBoolToken;                                            // 認証で受け取ったかどうか

        public static bool
          _bonusFlag;                                                   // 特別商品のボーナス表記フラグ

        public static ushort
          buyDiscAdd;

        public static ushort
          newDiscNum;
        public static ushort
          oldDiscNum;
        /// <summary>
        /// Cleared by Init on each fresh entry.
        /// </summary>
        public static bool shopBuyOpen;

        /// <summary>
        /// When true, subSceneInit skips Init and the icon update so the current shop state is
        /// kept; Init sets it back to false, so it only suppresses one re-entry.
        /// </summary>
        public static bool shopTitleBackFlag = false;

        //ディスク交換フラグ
        private bool
          _boolBuyDisc;

        //マカロン
        private bool
          _boolMacaroon;

        //ゴージャス
        private bool
          _boolSelectiveGift;

        /// <summary>
        /// Set to "Shop" by Init.
        /// </summary>
        public string _kWindowKey;

        //ふぇありぃ
        private GameObject _fairTxtObject;

        //マカロン用
        private bool
          _shopMacaroonJump;                                            // マカロンジャンプ判定

        /// <summary>
        /// Reset to false by Init.
        /// </summary>
        private bool _changeScene;                                      // リスタート防止

        private MenuGameObject _mgoShopMacaroon;
        private MenuGameObject _mgoShopMacaroonProperty;

        private CharacterCmn _musterCher;
        /// <summary>マカロンの通信</summary>
        public static bool shopMacaroonOpen;

        private Animator _selectiveGiftIconAnim;                        // ゴージャスアイコンオープンアニメーション

        public static bool shopSelectiveGiftOpen;

        private Dictionary<string, ShopSelectiveGiftTicketInfo> _selectiveGiftTicketInfo;       // ゴージャスチケット所持情報
        private bool
          _shopSelectiveGiftJump;                       // ゴージャスジャンプ判定

        private ScrollViewCustomRebuilding _scrollviewSelectiveGift;
        private MenuGameObject _mgoShopSelectiveGiftMenu;
        private ScrollViewCustomOmitVertical _scrollviewSelectiveGift_Ichu;
                                                                        // 一段スク
        private MenuGameObject _mgoShopSelectiveGiftIchu;
        /// <summary>
        /// Reset to false by Init on each fresh entry.
        /// </summary>
        private bool
          _shopProgressImpossible;                      // ショップ起動中は制御不可

        //　アイコン関連
        private GiftSceneType _sceneStatus;                             // 1.一段画面 2.二段画面
        private GameObject _sortBtn;
        private GameObject _sortToggle;
        private UISprite _sortPanel;
        private UILabel _sortLabel;
        private uint _nowSort;                                   // スクロールビューアイコンを所有期限からソートする
        private List<ShopSelectiveGiftInfo> _viewlist;      // VIEWに返すリスト
        private bool _isReplaceable;                                    // 入れ替え可能かどうか
        private bool _isReverse;
        private Dictionary<string, ShopSelectiveGiftInfo> _selectiveGiftInfoData;
        private Dictionary<string, Dictionary<string, ShopSelectiveGiftExchangeInfo>> _selectiveGiftDetailData;
        private ScrollViewControl _svControl;
        private CardInfoClass _cardInfoClass;
        private Dictionary<string, Texture> _texCache;
        private ExchangeSelectiveGiftCardInfo _exchangeData;
        private Scenes.Menu.CommonMenu.MenuCmnCardInfo _mcCradInfo;
        private int _selectiveTicketNum;
        private ushort _ticketId;
        private Dictionary<string, ItemList> _getItemList_SelectiveGift;
        private List<string> _iconNameList;
        private List<UITexture> _iconTargetList;

        // アニメーション終了判定
        private Func<Animator, bool> animEndCheckFunc = (anim_) =>
        {
            // normalizedTime reaches 1 when the current state on layer 0 finishes its first pass;
            // for a looping state it keeps growing past 1, so this also returns true after the
            // first loop.
            return anim_.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
        };

        /// <summary>
        /// Runs before subStart and subSceneInit, so the one-row gorgeous list is linked and
        /// configured before any shop screen is built.
        /// </summary>
        public override void subAwake()
        {
            //アンカー：一段
            //一段スクロールビュー用に一度おいていたものをリンクのみ受け渡し
            _mgoShopSelectiveGiftIchu = Scenes.Common.Util.getMenuGameObject(name + "/" + _kShopSelectiveGiftIchuPath, _kAnimationOff, _kAnimationOn, _kAnimationIn, _kAnimationOut);

            // The child path here uses "Scroll View" with a space, unlike _kCtrlLinkPath, so it
            // must match this prefab's own hierarchy.
            Scenes.Common.Util.getCreateLinkObject().SetRe(
              999,
              Scenes.Common.Util.getChild(_mgoShopSelectiveGiftIchu.gameObj,
              "Ctrl_ScrollView/Scroll View/Ctrl_Link"), true
            );
            // Must follow the link registration above, because the scroll view setup expects the
            // link object to be handed over already.
            SetScrollViewSelectiveGift();
        }

        //画面更新するものを追加した場合、必ず追加すること
        public override IEnumerator subSceneInit()
        {
            //ショップタイトルから戻る場合は初期化しない
            if (!shopTitleBackFlag)
            {
                // Init builds the top menu, whose create callback assigns _selectiveGiftIconAnim.
                // It also loads _selectiveGiftTicketInfo, and SetSelectiveGiftTopIcon below needs
                // both.
                Init();
                // Yielding a plain value in a Unity coroutine waits one frame before the icon is
                // set.
                yield return false;

                SetSelectiveGiftTopIcon();
            }

            // Yielding the base coroutine makes this one wait until the common sub-scene
            // initialisation finishes.
            yield return base.subSceneInit();
        }

        // Init
        private void Init()
        {
            _kWindowKey = "Shop";
            // The title was created inactive in subStart and is only shown here.
            _goTitle.SetActive(true);

            _extendConnect = false; // 拡張来たよフラグ
            _shopBuyCheckAndroidSuccess = false;
            _shopBuyCheckiOSSuccess = false;
            _shopBuyAndroidBadSuccess = false;
            _shopBuyiOSSuccess = false;
            _androidBoolToken = false;
            shopBuyOpen = false; // ディスク交換開けた時のショップ起動フラグ

            // 通信フラグリセット
            ReceiptCnsumption = false;

            shopTitleBackFlag = false;       //ショップタイトルバックフラグ（要リセット）

            // マカロンスクロールビューのオープンフラグ
            shopMacaroonOpen = false;

            //通信記録後のエラーで再度課金できない問題の対処用
            _shopProgressImpossible = false;

            // 共通
            _changeScene = false;

            // ショップトップのスクロールビュー作成
            ScrollCreate_Top();

            // ショップボタン上のディスク枚数文字列設定
            SetDiscNum(0);

            // 拡張：ゴージャス交換所持枚数用
            _selectiveGiftTicketInfo = new Dictionary<string, ShopSelectiveGiftTicketInfo>();
            // Replaces the empty dictionary created just above with the user's ticket map;
            // SetSelectiveGiftTopIcon checks the result for null before iterating.
            _selectiveGiftTicketInfo = Scenes.Common.DataManager.basicInfoData.user.u_go_ticket;

            // サブシーン切り替え

            _shopMacaroonJump = MenuCmn.subSceneChangeShopMacaroon;

            _shopSelectiveGiftJump = MenuCmn.subSceneChangeShopSelectiveGift;

            //　ヘッダーのタイトル画像を設定
            Util.getChildComp<UISprite>(_goTitle, "Title").spriteName = _kShopTitle_Top;

            //　イベントからの跳躍か通常の跳躍かを判定する
            if (_shopMacaroonJump)
            {
                //　マカロン演出跳躍
                StartCoroutine(fromBingoEvent());
            }

            else
            {
                //　通常跳躍
                //ふぇありぃ音声
                StartCoroutine(leaderVoiceCtrl());
            }

            //マカロンショップジャンプの確認
            if (MenuCmn.subSceneChangeShopMacaroon)
            {
                Sys.Log("まかろん");
                _boolMacaroon = true;
            }

            else if (_shopSelectiveGiftJump)
            {
                Sys.Log("ごーじゃす");
                _boolSelectiveGift = true;
            }

            else if (MenuCmn.subSceneChangeShop)
            {
                Sys.Log("ばい");
                _boolBuyDisc = true;
            }

            else
            {
                Sys.Log("とっぷ");
            }

            // Taken directly from MenuCmn.subSceneChangeShop, so it can be true even when the
            // macaroon or gorgeous branch won above.
            _shopJump = MenuCmn.subSceneChangeShop;
        }

        /// <summary>
        /// ゴージャスアイコンを設定する
        /// </summary>
        private void SetSelectiveGiftTopIcon()
        {
            // The icon shows "new" if at least one ticket has a positive count and its exchange
            // master entry is inside its op_date..ed_date period. For example, three tickets with
            // counts 0, 2 and 1, where only the third is in period, give NewIcon_On.
            bool existFlag = false;

            if (_selectiveGiftTicketInfo != null)
            {
                foreach (KeyValuePair<string, ShopSelectiveGiftTicketInfo> data in _selectiveGiftTicketInfo)
                {
                    if (data.Value.count_ticket > 0 &&
                        TimeManager.dayActive(DataManager.basicInfoData.master.m_go_ticket_exchange[data.Value.go_ticket_exchange_id.ToString()].op_date,
                                              DataManager.basicInfoData.master.m_go_ticket_exchange[data.Value.go_ticket_exchange_id.ToString()].ed_date))
                    {
                        existFlag = true;
                        break;
                    }
                }
            }

            // アイコン変更
            if (existFlag)
            {
                // _selectiveGiftIconAnim is assigned in the case 3 branch of ScrollCreate_Top's
                // create callback, so the top menu must have been built first.
                _selectiveGiftIconAnim.GetComponent<Animator>().Play("NewIcon_On");
            }
            else
            {
                _selectiveGiftIconAnim.GetComponent<Animator>().Play("NewIcon_Off");
            }
        }

        // 通常ショップメニューの作成
        private void ScrollCreate_Top()
        {
            // パスをつくる
            string objPath = this.name + "/" + _kShopTopPath;
            //リンクの設定
            string linkMPath = "Ctrl_ScrollView/ScrollView";
            string linkPath = linkMPath + "/Ctrl_Link";
            string fullPath = objPath + "/" + linkPath;
            // 
            if (_scrollviewTop != null)
            {
                _scrollviewTop.destruct();
            }
            else
            {
                _scrollviewTop = Util.getComponentToObject<ScrollViewCustomRebuilding>(GameObject.Find(objPath));

                _scrollviewTop.initialize(ScrollViewCustomRebuilding.typeVertical.kLight);
                _scrollviewTop.isLineClick = true;
                // ここではパーツをセットするだけ
                Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
                // 使うやつ分繰り返してください
                parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, GameObject.Find(objPath + "/Parts/Obj_01"));
                // Together with the default key, keys 2 to 4 give one prefab per row, because
                // _callBefore below maps row index i to key i + 1.
                parts.Add(2, GameObject.Find(objPath + "/Parts/Obj_02"));
                parts.Add(3, GameObject.Find(objPath + "/Parts/Obj_03"));
                parts.Add(4, GameObject.Find(objPath + "/Parts/Obj_04"));
                _scrollviewTop.setData(parts, GameObject.Find(objPath + "/" + linkPath));
            }

            // A zero id from getLastEventId is treated as no event, which hides the macaroon
            // button.
            bool eventExistence = Event.Event.getLastEventId(4) != 0;

            if (eventExistence)
            {
                string eventStr = Event.Event.getLastEventId(4).ToString();

                // The event button is kept only between the event's op_date and its
                // exchange_ed_date, so it disappears once the exchange period closes even if the
                // event id still exists.
                bool dateExistence = TimeManager.dayActive(DataManager.basicInfoData.master.m_event_bingo[eventStr].op_date,
                                        DataManager.basicInfoData.master.m_event_bingo[eventStr].exchange_ed_date);

                if (!dateExistence)
                {
                    //イベント交換所に時間外制御されたらイベントボタンを消す
                    eventExistence = false;
                }
            }

            // Rows are created by index, so reducing the count from 4 to 3 drops only the last row
            // (macaroon). For example, with no active event init(3) creates indexes 0 to 2, which
            // reach cases 1 to 3.
            int dispNumber = 4;

            if (!eventExistence)
            {
                dispNumber--;
            }

            _scrollviewTop.init(dispNumber);

            // Called by the scroll view for each row. The switch on index + 1 picks that row's
            // click action and any extra labels.
            Action<GameObject, int> _callCreate = (obj_, index_) => {

                EventDelegate evnt = null;

                //ボタンのアニメーションをTOPで制御
                switch (index_ + 1)
                {
                    // Disc exchange opens the purchase flow through the shopOpen coroutine after
                    // blocking touches and playing the click sound.
                    case 1: // ディスク交換

                        evnt = new EventDelegate(() =>
                        {
                            NoTouchManager.noTouchEnable(true);
                            ResidentCueManager.clickPlay();
                            // 情報取得用コルーチンへ
                            StartCoroutine(shopOpen());
                        });

                        // 【お得ゲームキャンペーンバナー】部分の制御
                        // お得ゲーム期間中チェック～
                        // アンカー
                        _fairTxtObject = Util.getChild(obj_, "Ctrl_Btn1/LabelS_Fair");

                        // ふぇありぃ状態をショップトップ画面中に確認しなおす
                        _fairTxtObject.SetActive(DataManager.isFairOpen());
                        // ふぇありぃ値をショップトップ画面に反映
                        DataManager.settingFairCallback((active_) =>
                        {
                            _fairTxtObject.SetActive(active_);
                        });

                        break;

                    // Member extension needs at least one disc in _disc_total. Otherwise the
                    // no-disc path runs; unlike the other buttons, this one plays no click sound
                    // here.
                    case 2: // メンバー拡張

                        evnt = new EventDelegate(() =>
                        {
                            NoTouchManager.noTouchEnable(true);

                            ushort buyNum = 1;

                            if (_disc_total >= buyNum)
                            {
                                extendMemberBuy();
                            }
                            else
                            {
                                extendMemberNoDisc();
                            }
                        });
                        break;

                    case 3: // ゴージャス

                        evnt = new EventDelegate(() =>
                        {
                            NoTouchManager.noTouchEnable(true);
                            ResidentCueManager.clickPlay();
                            // 情報取得用コルーチンへ
                            StartCoroutine(SelectiveGiftOpen());
                        });

                        // Kept so SetSelectiveGiftTopIcon can switch this button's new-icon
                        // animation.
                        _selectiveGiftIconAnim = Util.getChildComp<Animator>(obj_, "Ctrl_Btn3/NewIcon02");

                        break;

                    case 4: // マカロン

                        evnt = new EventDelegate(() =>
                        {
                            NoTouchManager.noTouchEnable(true);
                            ResidentCueManager.clickPlay();
                            // 情報取得用コルーチンへ
                            StartCoroutine(macaroonOpen());
                        });

                        // This row only exists when the active-period check above passed, so the
                        // event id and its master entry are looked up again for the label text.
                        string eventStr = Event.Event.getLastEventId(4).ToString();

                        bool dateExistence = TimeManager.dayActive(DataManager.basicInfoData.master.m_event_bingo[eventStr].op_date,
                                                DataManager.basicInfoData.master.m_event_bingo[eventStr].exchange_ed_date);

                        if (dateExistence)
                        {
                            DateTime period = DataManager.basicInfoData.master.m_event_bingo[eventStr].exchange_ed_date;

                            // Only minutes are zero-padded: an end time of 9:05 on 3 July shows
                            // "7/3"-style month/day unpadded as "7/3" and the hour as "9:05".
                            string minute = string.Empty;
                            if (period.Minute < 10)
                            {
                                minute = "0" + period.Minute.ToString();
                            }
                            else
                            {
                                minute = period.Minute.ToString();
                            }

                            string date = period.Month + "/" + period.Day.ToString();
                            string hour = period.Hour + ":" + minute;

                            if (!obj_.activeSelf)
                            {
                                obj_.SetActive(true);
                            }

                            //文字設定
                            obj_.transform.FindChild("Ctrl_Btn4/LabelS_Title").GetComponent<UILabel>().text = StringIchuManager.getString(LSE.enStr.Shop_Shop_Top_Macaroon);

                            // The period text is built by passing the date and hour strings into
                            // the localized format string.
                            Util.getChildComp<UILabel>(obj_, "Ctrl_Btn4/LabelS_Period").text = string.Format(StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_Period), date, hour);
                        }

                        break;
                }

                if (evnt != null)
                {
                    // The click handler is attached to the component on the row's parent object,
                    // not on the row object itself.
                    MenuButtonClickEventDelegate clickDelegate = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_.transform.parent.gameObject);
                    clickDelegate.onClick.Add(evnt);

                }

                // Every row is activated, including cases that set no delegate.
                obj_.SetActive(true);
            };

            // Maps row index 0..3 to part key 1..4, so each top button row uses its own prefab.
            Func<int, byte> _callBefore = (index_ => (byte)(index_ + 1));

            _scrollviewTop.callCreate = _callCreate;
            _scrollviewTop.callBefore = _callBefore;
            _scrollviewTop.create(true);

            // The scroll view keeps its own references to the callbacks; only the local variables
            // are cleared.
            _callBefore = null;
            _callCreate = null;
        }

        // ショップメニューの作成
        private void ScrollCreate()
        {
            // リスト
            // ソートをする
            // 見出し番号が被った場合は、リストに追加してスキップ、先にあるほうを再度処理
            SortedDictionary<double, ProductListData> buyList = new SortedDictionary<double, ProductListData>();

            // Counts how often each sort_no has been seen so duplicate numbers can get distinct
            // dictionary keys.
            Dictionary<double, int> _repeatList = new Dictionary<double, int>();

            foreach (var data in DataManager.nowValidProduct)
            {
                if (buyList.ContainsKey(data.Value.sort_no))
                {
                    // Duplicates are offset by 0.1 per earlier occurrence. For example, three
                    // products with sort_no 5 get the keys 5, 5.1 and 5.2, so the SortedDictionary
                    // accepts all three and keeps them in arrival order.
                    buyList.Add((data.Value.sort_no + ((double)0.1 * _repeatList[data.Value.sort_no])), data.Value);
                    _repeatList[data.Value.sort_no]++;
                }
                else
                {
                    buyList.Add(data.Value.sort_no, data.Value);
                    _repeatList.Add(data.Value.sort_no, 1);
                }
            }

            // 一度変数を空にする
            _repeatList.Clear();
            _repeatList = null;

            // バブルソート
            //とりあえず最初はバブルソートで。
            {
                // Same pattern as the top menu: destruct and reuse if it already exists, otherwise
                // look it up, initialise it and register three part prefabs keyed to match
                // _callBefore.
                if (_scrollview != null)
                {
                    _scrollview.destruct();
                }
                else
                {
                    _scrollview = Scenes.Common.Util.getChildComp<ScrollViewCustomRebuilding>(gameObject, _kShopBuyPath);
                    _scrollview.initialize(ScrollViewCustomRebuilding.typeVertical.kLight);

                    // ここではパーツをセットするだけ
                    Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
                    // 使うやつ分繰り返してください
                    parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, Scenes.Common.Util.getChild(_scrollview.gameObject, _kScrollViewPartsPath));
                    parts.Add(2, Scenes.Common.Util.getChild(_scrollview.gameObject, "Parts/Obj_02"));
                    parts.Add(3, Scenes.Common.Util.getChild(_scrollview.gameObject, "Parts/Obj_03"));
                    _scrollview.setData(parts, Scenes.Common.Util.getChild(_scrollview.gameObject, _kCtrlLinkPath));
                }
                ProductListData[] list = new ProductListData[buyList.Values.Count];
                ProductListData[] tmp = new ProductListData[buyList.Values.Count];
                // Values are copied in ascending key order from the SortedDictionary.
                buyList.Values.CopyTo(list, 0);

                // 重い並び替え処理。御免。
                for (int i = 0; i < buyList.Count - 1; ++i)
                {
                    for (int j = buyList.Count - 1; i < j; j--)
                    {
                        if (list[j].sort_no < list[j - 1].sort_no)
                        {
                            tmp[i] = list[j];
                            list[j] = list[j - 1];
                            list[j - 1] = tmp[i];
                        }
                    }
                }

                // Digit sprite names used by numVisibled to draw the price.
                string[] spriteArray = Scenes.Common.Util.getStringArrayFromNum(_kSpriteNameShopNum);
                _scrollview.init(buyList.Count);

                Action<GameObject, int> _callCreate = (obj_, index_) =>
                {
                    //アイコン
                    var texture_ = ResourceManager.load<Texture>("Data/Img/Item02/Item02_" + Scenes.Common.Util.padInt2Str(list[index_].icon_id, 2) + "_" + Scenes.Common.Util.padInt2Str(list[index_].icon_v_id, 1));
                    if (texture_ != null)
                    {
                        Scenes.Common.Util.getChildComp<UITexture>(obj_, "Img_Item").mainTexture = texture_;
                    }
                    else
                    {
                        Scenes.Common.Util.getChildComp<UITexture>(obj_, "Img_Item").mainTexture = ResourceManager.load<Texture>("Data/Img/Item02/Item02_03_1");
                    }

                    //ディスク数
                    Scenes.Common.Util.getChildComp<UILabel>(obj_, "LabelS_DiskNum").text = Scenes.Common.Util.padInt2Str(list[index_].num, 1);

                    //値段
                    List<UISprite> _listSpr = new List<UISprite>();
                    // Collects the digit sprites in index order, and numVisibled then writes the
                    // price across that many digits.
                    for (int i = 1; i <= _kProductPriceDigs; i++)
                    {
                        _listSpr.Add(Scenes.Common.Util.getChildComp<UISprite>(obj_, "Num_Price/Num_" + Scenes.Common.Util.padInt2Str(i, 1)));
                    }
                    UISprite[] numSpriteArray = _listSpr.ToArray();
                    Scenes.Common.Util.numVisibled(list[index_].price, _kProductPriceDigs, ref spriteArray, ref numSpriteArray);
                    //BUY時にスクロールビューのボタンを無効にする
                    var clickBtnBuy = Scenes.Common.Util.getChild(obj_, "Ctrl_BtnBuy");
                    // Lowers the buy button's depth as the existing comment states, in order to
                    // disable taps on it.
                    clickBtnBuy.GetComponent<UIWidget>().depth = -2; //ボタンタップ無効のため。depthを下げる
                    MenuButtonClickEventDelegate menu_btn = Scenes.Common.Util.getComponentToObject<MenuButtonClickEventDelegate>(clickBtnBuy);
                    // Binds the row to the Buy method by name with four parameters in order:
                    // platform product id, disc count, product id, and whether a bonus reward
                    // exists. Their order must match Buy's parameters.
                    var _delegate = new EventDelegate(this, "Buy");
                    _delegate.parameters[0].value = list[index_].platform_product_id;
                    _delegate.parameters[1].value = list[index_].num;
                    _delegate.parameters[2].value = list[index_].product_id;
                    _delegate.parameters[3].value = list[index_].bonus_reward_object == null ? false : true;
                    menu_btn.onClick.Add(_delegate);

                    // The info button is enabled only when a product has both a bonus reward and a
                    // web URL. Its callback receives the button's collider and the URL.
                    if (list[index_].bonus_reward_object != null && list[index_].web_url != null)
                    {
                        //アンカー
                        var btnInfo = Scenes.Common.Util.getChild(obj_, "BtnInfo");
                        UISprite bSprite = btnInfo.GetComponent<UISprite>();
                        bSprite.enabled = true;
                        var menu_btn2 = Scenes.Common.Util.getComponentToObject<MenuButtonClickEventDelegate>(btnInfo);
                        var _delegate2 = new EventDelegate(this, "infoBtnCallback");
                        _delegate2.parameters[0].value = btnInfo.GetComponent<BoxCollider>();
                        _delegate2.parameters[1].value = list[index_].web_url;
                        menu_btn2.onClick.Add(_delegate2);
                    }
                    // Bonus products show their bonus text when a string id is set; otherwise both
                    // the label and Panel4 are hidden.
                    if (list[index_].bonus_reward_object != null)
                    {
                        var infoLabel = Scenes.Common.Util.getChild(obj_, "Label_Info");
                        if (list[index_].bonus_string_id != null)
                        {
                            var txt_ = infoLabel.GetComponent<UILabel>();
                            txt_.text = StringIchuManager.getString((uint)list[index_].bonus_string_id);
                        }
                        else
                        {
                            var txtSprite = Scenes.Common.Util.getChild(obj_,"Panel4");
                            infoLabel.SetActive(false);
                            txtSprite.SetActive(false);
                        }
                    }

                };
                // Chooses the row prefab key: 1 for no bonus, 2 for a bonus with
                // special_panel_flag 1, and 3 for any other bonus.
                Func<int, byte> _callBefore = ((index_) => { if (list[index_].bonus_reward_object == null) return 1; else if (list[index_].special_panel_flag == 1) return 2; else return 3; });

                _scrollview.callCreate = _callCreate;
                _scrollview.callBefore = _callBefore;
                _scrollview.create(true);

                _callBefore = null;
                _callCreate = null;
            }
            // Cleared once the rows are created; the callbacks keep using the sorted array rather
            // than the dictionary.
            buyList.Clear();
            buyList = null;
        }

        /// <summary>
        /// Entry point when the shop starts. It sets BGM and starts the main coroutine, refreshes
        /// the disc count, then moves the character unless a gorgeous jump is pending.
        /// </summary>
        public override void subSceneStartFunc()
        {
            Sys.Log("サブシーン[ショップ]スタート");
            // The cue is added to the BGM list before playback of cue "1" is requested.
            menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
            menuCommon.bgm.play("1");

            //共通
            StartCoroutine(ProcessMain());
            string disc_total = DataManager.userStatus.disc_total().ToString();
            GameObject _goShopProperty = null;
            try
            {
                // GameObject.Find returns null when nothing matches, so the null check below is
                // what skips the label update.
                _goShopProperty = GameObject.Find("UI Root/UICamera/AnchorRightTop/Shop_Property");
            }
            catch (System.Exception)
            {
                PrideRia.Sys.Log("LP回復後　ディスク枚数表示更新失敗");
            }

            if (_goShopProperty != null)
            {
                (_goShopProperty.transform.FindChild("LabelS_PropertyNum")).GetComponent<UILabel>().text = disc_total;
            }


            //ゴージャスショップジャンプの確認
            if (_shopSelectiveGiftJump)
            {
                return;
            }

            // A character that is entering, on screen or moved right slides left; one that is
            // leaving, out or off moves in. Any other state is left as is.
            if (this.menuCommon.Charactor01.isAnmSts(_kAnimationIn) ||
                this.menuCommon.Charactor01.isAnmSts(_kAnimationOn) ||
                this.menuCommon.Charactor01.isAnmSts(_kAnimationMoveR))
            {
                PlayAnimation(this.menuCommon.Charactor01, _kAnimationMoveL);
            }
            else if (this.menuCommon.Charactor01.isAnmSts(_kAnimationMoveOut) ||
              this.menuCommon.Charactor01.isAnmSts(_kAnimationOut) ||
              this.menuCommon.Charactor01.isAnmSts(_kAnimationOff))
            {
                PlayAnimation(this.menuCommon.Charactor01, _kAnimationMoveIn);
            }
        }

        // 初期確保
        //新規
        public override void subStart()
        {
            Sys.Log("Shop:Start");

            string[] anim = { _kAnimationOff, _kAnimationOn, _kAnimationIn, _kAnimationOut };
            var anchor = name + "/" + _kAnchorRightTop;
            _mgoShopTop = Util.getMenuGameObject(anchor + "/Shop_Top_New", anim);
            _mgoShopTop.gameObj.SetActive(true);
            _mgoShopBuy = Util.getMenuGameObject(anchor + "/Shop_Buy", anim);
            _mgoShopProperty = Util.getMenuGameObject(anchor + "/Shop_Property", anim);
            _mgoShopMacaroon = Util.getMenuGameObject(anchor + "/Shop_TradeBingo", anim);
            _mgoShopMacaroonProperty = Util.getMenuGameObject(anchor + "/Shop_PropertyBingo", anim);
            //アンカー
            _mgoShopSelectiveGiftTop = Util.getMenuGameObject(name + "/" + _kShopSelectiveGiftTopPath, anim);
            _mgoShopSelectiveGiftMenu = Util.getMenuGameObject(name + "/UI Root/UICamera/AnchorRightTop/Shop_GorgeousMenu", anim);

            string MenuCmnName = "MenuCmn";
            _goTitle = NGUITools.AddChild(GameObject.Find(MenuCmnName + "/" + MenuCmnConst.kTitlePanelLinkPath),
                Resources.Load<GameObject>("Data/UI/Shop/Shop_TitleName"));
            _goTitle.SetActive(false);
            // Nulling the scroll views makes the first ScrollCreate and ScrollCreate_Top calls do
            // the full lookup and part setup instead of destruct.
            _scrollview = null;
            _scrollviewTop = null;

        }

    }
}
