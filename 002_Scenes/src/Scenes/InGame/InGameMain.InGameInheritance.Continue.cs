/*
 * Runs the in-game "continue" prompt as a small state machine, and also holds helper types for
 * tour touch effects and for queued move-object records. The caller builds an InGameWindowContinue
 * once, calls init(), then calls execOpenWindow() every frame until it returns true. Each window
 * step opens a WindowManager box whose button actions, stored in int-keyed dictionaries, close the
 * box and write the following step into _next. Server traffic and purchases run as
 * IEnumerator<response> coroutines that yield kWait until they finish and are advanced one step
 * per execOpenWindow call. setEndType() redirects the machine to sending an end request instead of
 * a continue.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Common;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Common.Network.Response;
using Common.RapData;
using Common.Scroll;

using Scenes.Common;
using ProductListData = Common.Data.Server.Common.ProductListData;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
		private partial class InGameInheritance
        {
            public partial class ObjectEventTourEffect
            {
                // エフェクトを制御するデータ
                private partial class ObjectEventTourEffectData
                {
                    /// <summary>
                    /// コンストラクタ
                    /// </summary>
                    /// <param name="obj_">オブジェクト</param>
                    /// <param name="key_">子オブジェクトキー名</param>
                    public ObjectEventTourEffectData(GameObject obj_, string key_)
                    {
                        // Finds the two animators and the particle system under obj_ by joining
                        // fixed prefixes with key_; for example, key_ "X" looks up
                        // "InGame_TouchEf01Xa_Tour", "InGame_TouchEf01Xb_Tour" and
                        // "InGame_TouchPt01X_Tour".
                        this.obj = obj_;
                        this._effectAnimationA = Util.getChildComp<Animator>(obj_, "InGame_TouchEf01" + key_ + "a_Tour");
                        this._effectAnimationB = Util.getChildComp<Animator>(obj_, "InGame_TouchEf01" + key_ + "b_Tour");
                        this._ptSystem = Util.getChildComp<ParticleSystem>(obj_, "InGame_TouchPt01" + key_ + "_Tour");
                        // The object starts hidden because playEffect uses activeInHierarchy to
                        // tell its first call (activate only) from later calls (check progress).
                        this.obj.SetActive(false);
                    }
                    /// <summary>
                    /// オブジェクト
                    /// </summary>
                    public GameObject obj { get; private set; }
                    /// <summary>
                    /// エフェクト再生
                    /// </summary>
                    public bool playEffect()
                    {
                        // The first call, while the object is inactive in the hierarchy, only
                        // activates it and returns false. Later calls return true once animator A
                        // on layer 0 has played through at least once. Animator B and the
                        // particles are not checked.
                        this._ret = false;
                        if (!this.obj.activeInHierarchy)
                        {
                            this.obj.SetActive(true);
                        }
                        else
                        {
                            // normalizedTime counts completed passes, so 0.5 is halfway through
                            // the first pass and 1.0 or more means the first pass has ended.
                            this._ret = (this._effectAnimationA.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) ? true : false;
                        }
                        return this._ret;
                    }
                    /// <summary>
                    /// エフェクトをリプレイする
                    /// </summary>
                    public void replayEffect()
                    {
                        // Restarts the particles and both animators at normalized time 0 on layer
                        // 0, so playEffect reports false again until animator A completes another
                        // pass.
                        this._ptSystem.Play();
                        this._effectAnimationA.Play(0, 0, 0.0f);
                        this._effectAnimationB.Play(0, 0, 0.0f);
                    }
                }
            }
            /// <summary>
            /// InGameメインで使用する変数群
            /// </summary>
            protected class KeepVariable
            {
                /// <summary>
                /// Plain shared scratch values with no logic of their own; any code holding the
                /// instance may read or write them.
                /// </summary>
                public Vector3 vec = new Vector3();
                public int i = 0;
                public double times;
                public bool groupSkillStartIgni = false;
                public bool groupSkillStartIgniEnd = false;
            }
            
            /// <summary>
            /// 移動オブジェクト用データ(登録用)
            /// </summary>
            protected class MoveObjectDataClass
            {
                /// <summary>
                /// Time value compared by Equals; two records with the same times are treated as
                /// the same entry.
                /// </summary>
                public double times { set; get; }              // 演算時間
                public int position { set; get; }              // 上下ライン位置
                public int type { set; get; }                   // 添付データの種類

                public double progress { set; get; }            // 同時ブロック配置時間

                public int timeKey { set; get; }                // 同連鎖類でのキー
                public int waitImageIdx { set; get; }           // 待機中画像インデックス
                public bool push { set; get; }                 // 押されたフラグ

                /// <summary>
                /// Icon data attached to this move object.
                /// </summary>
                public MoveObjectIconManage.MoveObjectIconData data { set; get; }

                /// <summary>
                /// Set to true by Equals on the instance whose Equals was called, when the times
                /// match; it is never cleared here.
                /// </summary>
                public bool same { set; get; }

                /// <summary>
                /// Set by Equals on both records when their times match: true for equal types or
                /// for a kPush/kWait pair.
                /// </summary>
                public bool sync { set; get; }

                /// <summary>
                /// Compares only times, but also has side effects: on a match it marks this record
                /// as same and writes the shared sync result into both records. The argument must
                /// be a non-null MoveObjectDataClass, because any other type makes the cast throw.
                /// When the times differ, neither record's flags are touched.
                /// </summary>
                public override bool Equals(object obj)
                {
                    MoveObjectDataClass mod = (MoveObjectDataClass)obj;
                    bool ret = (mod.times == this.times);
                    if (ret)
                    {
                        this.same = true;
                        // Example: this.type kPush and mod.type kWait give sync false at first,
                        // then true from the pair check below; kPush against any other
                        // non-matching type stays false.
                        this.sync = (mod.type == this.type) ? true : false;
                        if (!this.sync)
                        {
                            this.sync = ((mod.type == (int)InGameConst.Type.kPush &&
                                        this.type == (int)InGameConst.Type.kWait)
                                        ||
                                        (mod.type == (int)InGameConst.Type.kWait &&
                                        this.type == (int)InGameConst.Type.kPush)
                                        );
                        }
                        // Only mod.sync is copied back to the other record; mod.same keeps its
                        // earlier value.
                        mod.sync = this.sync;
                    }
                    return ret;
                }
            }

            /// <summary>
            /// InGame途中から再開するかどうかのError＆保存用ウィンドウ
            /// </summary>
            public partial class InGameWindowContinue
            {
                /// <summary>
                /// タグ
                /// </summary>
                private const string _kWindowKey = "WindowContinue";
                /// <summary>
                /// 表示窓調整用
                /// </summary>
                private const string _kNameLinkObject = "Link_Obj";
                /// <summary>
                /// ボリュームテキスト用
                /// </summary>
                private const string _kSpriteNameShopNum = "Loading_ShopNum_";
                /// <summary>
                /// Not read by any of the code in this class section.
                /// </summary>
                private const int _kProductIcon = 3;
                private const int _kProductPriceDigs = 5;


                /// <summary>
                /// シーケンス終了
                /// </summary>
                private bool _sequeEnd;
                /// <summary>
                /// 現在のステップ
                /// </summary>
                private step _step;
                /// <summary>
                /// Step chosen by a button action. The open steps below switch _step to kWait and
                /// leave the next move to whatever consumes _next.
                /// </summary>
                private step _next;


                /// <summary>
                /// 初回ディスプレイタップ時
                /// </summary>
                private Dictionary<int, System.Action> _dicOpenFirst;
                /// <summary>
                /// Each table maps an int key used by WindowManager to an action. Every action
                /// except the shop guard first closes the window and then sets _next.
                /// </summary>
                private Dictionary<int, System.Action> _dicOpenConfirm;
                private Dictionary<int, System.Action> _dicOpenNoDisc;
                private Dictionary<int, System.Action> _dicOpenAgree;
                private Dictionary<int, System.Action> _dicOpenOppose;
                /// <summary>
                /// CPショップを開く
                /// </summary>
                private Dictionary<int, System.Action> _dicOpenShop;


                // 商品パーツデータ
                private Dictionary<byte, GameObject> _parts;
                // ソートされた商品群
                private ProductListData[] _sortedProduct;
                // キープ用（xとyのみ）
                private Vector3 _keepVec;
                /// <summary>
                /// メッセージ文
                /// </summary>
                private string _messageConfirm;
                private string _messageDisc;
                private string _messageNoDisc;
                private string _messageAgree;
                private string _messageOppose;
                /// <summary>
                /// タイトル
                /// </summary>
                private string _titleOpen;
                private string _titleConfirm;
                private string _titleAgree;
                private string _titleShop;

                private IEnumerator<response> _ratorContinue;
                private IEnumerator<response> _ratorDiscBuy;
                private inGameContinueRequest _requestContinue;
                private IEnumerator<response> _rator;
                /// <summary>
                /// Shop body prefab, loaded once in the constructor and handed to the shop window
                /// each time it opens.
                /// </summary>
                private GameObject _objectShop;
                /// <summary>
                /// Filled on the first frame of kDiscBuy; the scroll view setup on the second frame
                /// depends on these objects.
                /// </summary>
                private GameObject _objectCtrlLink;
                private GameObject _objectLinkObject;
                private ScrollViewCustomOmitVertical _omit;
                /// <summary>
                /// Computed once in the constructor from DataManager.isUserAge20Over. It decides
                /// whether the buy button leads to the consent window or to the refusal window.
                /// </summary>
                private bool _isAgree;
                /// <summary>
                /// Splits kDiscBuy into two calls: the first opens the shop window, and the second
                /// builds the scroll view inside the body that now exists.
                /// </summary>
                private bool _is1fLater;
                private string _product;
                private ushort _productId;
                private bool _buySuccess;
                /// <summary>
                /// While true, the shop's close action is ignored. It is cleared after a purchase
                /// fails, after a list rebuild succeeds, and when the continue submission ends.
                /// </summary>
                private bool _actionDisable;
                /// <summary>
                /// End type picked by setEndType: 2 for kInterruption, 3 otherwise.
                /// </summary>
                private byte _byteEndType;
                private IEnumerator<response> _ratorEnd;
                private string[] _spriteArray;

                /// <summary>
                /// The remaining continue count. openStep reads it, a successful continue request
                /// lowers it by one, and a successful purchase reloads it from the user status.
                /// </summary>
                public int disc { private get; set; }

                /// <summary>
                /// 処理終了
                /// </summary>
                public bool exit { get; private set; }
                /// <summary>
                /// 生成キャンセル有無
                /// </summary>
                public bool isAbort { get; set; }
                /// <summary>
                /// With continues left the player is offered to continue directly; with none, the
                /// flow starts at the window offering to buy more continues.
                /// </summary>
                private step openStep
                {
                    // Example: disc 3 gives kOpen and disc 0 gives kOpenNoDisc. The confirm
                    // window's back action reads this again, so a purchase made meanwhile is taken
                    // into account.
                    get
                    {
                        // disc of 0 or less goes to kOpenNoDisc.
                        return (this.disc > 0) ? step.kOpen : step.kOpenNoDisc;
                    }
                }
                /// <summary>
                /// コンストラクタ
                /// </summary>
                public InGameWindowContinue()
                {
                    // Builds the transition tables. Open: key 16 goes to confirm, key 8 sends the
                    // continue. Confirm: key 16 returns to openStep, key 8 finishes and sets exit.
                    // NoDisc: key 8 goes to consent or refusal depending on age, key 16 goes to
                    // confirm. Agree: key 8 goes to the shop, key 16 goes to refusal. Oppose: key
                    // 4 returns to NoDisc. Shop: key 1 goes to confirm.
                    this._dicOpenFirst = new Dictionary<int, System.Action>();
                    this._dicOpenFirst.Add(16, () =>
                        {
                            this.Close();
                            this._next = step.kConfirm;
                        });
                    this._dicOpenFirst.Add(8, () =>
                        {
                            this.Close();
                            this._next = step.kSubmitContinue;
                        });
                    this._dicOpenConfirm = new Dictionary<int, System.Action>();
                    this._dicOpenConfirm.Add(16, () =>
                        {
                            this.Close();
                            this._next = this.openStep;
                        });
                    this._dicOpenConfirm.Add(8, () =>
                        {
                            this.Close();
                            this._next = step.kFinish;
                            this.exit = true;
                        });
                    this._dicOpenNoDisc = new Dictionary<int, Action>();
                    this._dicOpenNoDisc.Add(8, () =>
                        {
                            this.Close();
                            this._next = (this._isAgree) ? step.kDiscAgree : step.kDiscOppose;
                        });
                    this._dicOpenNoDisc.Add(16, () =>
                        {
                            this.Close();
                            this._next = step.kConfirm;
                        });
                    this._dicOpenAgree = new Dictionary<int, Action>();
                    this._dicOpenAgree.Add(8, () =>
                        {
                            this.Close();
                            this._next = step.kDiscBuy;
                        });
                    this._dicOpenAgree.Add(16, () =>
                        {
                            this.Close();
                            this._next = step.kDiscOppose;
                        });
                    this._dicOpenOppose = new Dictionary<int, Action>();
                    this._dicOpenOppose.Add(4, () =>
                        {
                            this.Close();
                            this._next = step.kOpenNoDisc;
                        });
                    this._dicOpenShop = new Dictionary<int, System.Action>();
                    this._dicOpenShop.Add(1, () =>
                        {
                            // Guard against leaving the shop while actions are disabled; the
                            // action returns before Close runs, so the window stays open.
                            if (this._actionDisable)
                                return;
                            this.Close();
                            this._next = step.kConfirm;
                        });
                    // The prefab and all localized titles and messages are fetched once here and
                    // reused every time a window opens.
                    this._objectShop = Resources.Load<GameObject>("Data/UI/Loading/Loading_LinkWinL_Shop");
                    this._messageConfirm = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Really_Window);
                    this._messageDisc = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Continue_Window_New);
                    this._messageNoDisc = StringIchuManager.getString(LSE.enStr.InGame_Ingame_ContinueNoDisc_Window);
                    this._messageAgree = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_GuardianConsent_Window);
                    this._messageOppose = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_GetConsent_Window);
                    this._titleOpen = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Continue_WindowTitle);
                    this._titleConfirm = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Really_WindowTitle);
                    this._titleAgree = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_GuardianConsent_WindowTitle);
                    this._titleShop = StringIchuManager.getString(LSE.enStr.InGame_Ingame_ItemShop_WindowTitle);
                    this._isAgree = DataManager.isUserAge20Over();
                    this._parts = new Dictionary<byte, GameObject>();
                    this._keepVec = new Vector3();
                    // Fills _sortedProduct ahead of time, so the shop can build its list on its
                    // first opening; kReBuildSubmit calls it again after refreshing the shop data.
                    this.CreateProductList();
                    this._spriteArray = Util.getStringArrayFromNum(_kSpriteNameShopNum);
                }
                /// <summary>
                /// 初期化
                /// </summary>
                public void init()
                {
                    // Must run before each prompt session. It picks the first window from the
                    // current disc value and starts a fresh continue coroutine, because a finished
                    // enumerator cannot be replayed.
                    this._step = this.openStep;
                    this._sequeEnd = false;
                    this.exit = false;
                    this._ratorContinue = this.SubmitServerContinue();
                    this._is1fLater = false;
                    this._actionDisable = false;
                }
                /// <summary>
                /// 処理終了タイプのセット
                /// </summary>
                /// <param name="type_"></param>
                public void setEndType(endType type_)
                {
                    // Skips the windows entirely: the next execOpenWindow call goes straight to
                    // kSubmitEnd and polls the new end coroutine.
                    this._byteEndType = (type_ == endType.kInterruption) ? (byte)2 : (byte)3;
                    this._step = step.kSubmitEnd;
                    this._ratorEnd = this.SubmitServerEnd();
                }
                /// <summary>
                /// 窓開き
                /// </summary>
                public bool execOpenWindow()
                {
                    // Called once per frame. Window steps open their box once and then fall to the
                    // shared exit, which sets kWait, so a box is never reopened on the next frame.
                    // Network steps return early so that they keep polling. The return value is
                    // true only after a continue or end submission has finished.
                    switch (this._step)
                    {
                        // 開き
                        case step.kOpen:
                            // The remaining disc count is inserted into the message before the box
                            // opens, and the close callback is CloseAction.
                            WindowManager.boxOpenId12(_kWindowKey,
                                                        this._titleOpen, Util.replaceMulti(this._messageDisc, Util.padInt2Str(this.disc, 1)),
                                                        WindowManager.scrollType.kScroll01,
                                                        this._dicOpenFirst, this.CloseAction, null, null);
                            WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);
                            break;
                        // 開き（コンテニューを制限した時）
                        case step.kOpenNoDisc:
                            // Same layout as kOpen, but with the no-disc message and the table
                            // that leads to consent or to confirm.
                            WindowManager.boxOpenId12(_kWindowKey,
                                                        this._titleOpen, Util.replaceMulti(this._messageNoDisc, Util.padInt2Str(this.disc, 1)),
                                                        WindowManager.scrollType.kScroll01,
                                                        this._dicOpenNoDisc, this.CloseAction, null, null);
                            WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);
                            break;
                        // 開き（同意ディスプレイ）
                        case step.kDiscAgree:
                            WindowManager.boxOpenId12(_kWindowKey,
                                                        this._titleAgree, this._messageAgree,
                                                        WindowManager.scrollType.kScroll01,
                                                        this._dicOpenAgree, this.CloseAction, null, null);
                            WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);
                            break;
                        // 開き（非同意かき集めディスプレイ）
                        case step.kDiscOppose:
                            WindowManager.boxOpenId12(_kWindowKey,
                                                        this._titleAgree, this._messageOppose,
                                                        WindowManager.scrollType.kScroll01,
                                                        this._dicOpenOppose, this.CloseAction, null, null);
                            WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);
                            break;
                        // 確認
                        case step.kConfirm:
                            WindowManager.boxOpenId12(_kWindowKey,
                                                        this._titleConfirm, this._messageConfirm,
                                                        WindowManager.scrollType.kScroll01,
                                                        this._dicOpenConfirm, this.CloseAction, null, null);
                            WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);
                            break;
                        // 商店
                        case step.kDiscBuy:
                            if (!this._is1fLater)
                            {
                                // The close callback runs when the shop closes. After a successful
                                // purchase it first sets _next to kSubmitContinue, so the continue
                                // is sent without asking again.
                                WindowManager.boxOpenId21(_kWindowKey,
                                                            this._titleShop, this._objectShop,
                                                            WindowManager.scrollType.kScroll02,
                                                            this._dicOpenShop,
                                                            () =>
                                                            {
                                                                // 購買に成功したらここからContinueを再開する
                                                                if (this._buySuccess)
                                                                {
                                                                    this._next = step.kSubmitContinue;
                                                                }
                                                                this.CloseAction();
                                                            });
                                WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);
                                GameObject windowBody = WindowManager.bodyObject(_kWindowKey);
                                {
                                    // Clearing first is needed because Dictionary.Add throws on a
                                    // duplicate key, and the shop can be opened more than once.
                                    this._parts.Clear();
                                    this._parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, Util.getChild(windowBody, "Parts/Obj_01"));
                                    this._parts.Add(2, Util.getChild(windowBody, "Parts/Obj_02"));
                                    this._parts.Add(3, Util.getChild(windowBody, "Parts/Obj_03"));

                                    this._objectCtrlLink = Util.getChild(windowBody, "Ctrl_Link");
                                    this._objectLinkObject = Util.getChild(this._objectCtrlLink, _kNameLinkObject);
                                }
                                this._is1fLater = true;
                                // Returns without reaching the shared kWait assignment, so _step
                                // stays kDiscBuy and the next call takes the else branch.
                                return false;
                            }
                            else
                            {
                                // Builds an overlay under the window's grandparent: a UIPanel at
                                // depth 8 holding a UIWidget at depth 10, which carries the
                                // omitting scroll view, a trigger collider and a drag forwarder.
                                GameObject windowBody = WindowManager.bodyObject(_kWindowKey);
                                // 初期化用削除オブジェクト
                                GameObject tempGameObject = new GameObject();
                                GameObject parentGameObject = NGUITools.AddChild(windowBody.transform.parent.parent.gameObject, new GameObject());
                                parentGameObject.AddComponent<UIPanel>().depth = 8;
                                GameObject gameObject = NGUITools.AddChild(parentGameObject, tempGameObject);
                                gameObject.AddComponent<UIWidget>().depth = 10;
                                NGUITools.Destroy(tempGameObject);
                                UIPanel parent = windowBody.transform.parent.gameObject.GetComponent<UIPanel>();
                                ScrollViewCustomOmitVertical omit = Util.getComponentToObject<ScrollViewCustomOmitVertical>(gameObject);
                                BoxCollider collider = Util.getComponentToObject<BoxCollider>(gameObject);
                                collider.isTrigger = true;
                                // Example: a parent panel 600 wide and 400 high gives a collider
                                // size of (600, 400, 0), which covers the whole visible list area
                                // for drags.
                                this._keepVec.x = parent.width;
                                this._keepVec.y = parent.height;
                                this._keepVec.z = 0.0f;
                                collider.size = this._keepVec;
                                UIDragScrollView drag = Util.getComponentToObject<UIDragScrollView>(gameObject);
                                // Drags on the overlay are forwarded to the window's own
                                // UIScrollView, so the list scrolls even though the overlay sits
                                // on top.
                                drag.scrollView = parent.gameObject.GetComponent<UIScrollView>();
                                // 情報
                                omit.parts = this._parts;
                                omit.ctrlPath =  Util.getChild(windowBody, "Ctrl_Link");
                                omit.panelPath = windowBody.transform.parent.gameObject;

                                this._omit = omit;
                                // The reference is saved first because CreateWindowScrollView,
                                // which runs next, fills the list through _omit.
                                this.CreateWindowScrollView();
                                // Reset so that the next visit to the shop repeats the two-call
                                // setup.
                                this._is1fLater = false;
                            }
                            break;
                        // 継続送信
                        case step.kSubmitContinue:
                            // Advances the coroutine once per frame. The first value other than
                            // kWait ends the sequence whether it is kSuccess or kFaild, because
                            // the value itself is not examined here.
                            if (this._ratorContinue.MoveNext() && this._ratorContinue.Current != response.kWait)
                            {
                                this._sequeEnd = true;
                                this._step = step.kWait;
                                this._actionDisable = false;
                            }
                            return this._sequeEnd;
                        case step.kDiscBuyConnect:
                            // On success the window is closed and disc is reloaded, and the shop's
                            // close callback then moves on to kSubmitContinue. kFaild re-enables
                            // the shop buttons, and kOneMoreTime triggers a reload of the shop
                            // list. When isAbort is set, the result is ignored, and the flow goes
                            // to finish.
                            if (this._ratorDiscBuy.MoveNext() && this._ratorDiscBuy.Current != response.kWait)
                            {
                                if (!this.isAbort)
                                {
                                    if (this._ratorDiscBuy.Current == response.kSuccess)
                                    {
                                        this._buySuccess = true;
                                        this.Close();
                                        this.disc = DataManager.userStatus.disc_total();
                                    }
                                    else if (this._ratorDiscBuy.Current == response.kFaild)
                                    {
                                        this._actionDisable = false;
                                    }
                                    // Only kOneMoreTime rebuilds the list; kSuccess and kFaild
                                    // both wait for the next user action.
                                    this._step = (this._ratorDiscBuy.Current == response.kOneMoreTime) ? step.kReBuildInit : step.kWait;
                                }
                                else
                                {
                                    this._next = step.kFinish;
                                    this.Close();
                                }
                            }
                            return this._sequeEnd;
                        // 終了送信
                        case step.kSubmitEnd:
                            // The result is not examined; any value other than kWait marks the
                            // sequence as ended.
                            if (this._ratorEnd.MoveNext() && this._ratorEnd.Current != response.kWait)
                            {
                                this._sequeEnd = true;
                            }
                            return this._sequeEnd;
                        case step.kReBuildInit:
                            // Starts the shop data request. Polling it begins on the next call, in
                            // kReBuildSubmit.
                            this._rator = this.SubmitShopInfoAccess();
                            this._step = step.kReBuildSubmit;
                            return false;
                        case step.kReBuildSubmit:
                            // Advanced exactly once per call. On success the product list and the
                            // scroll view are rebuilt from the new data; on any other final value
                            // the prompt is aborted and finishes.
                            this._rator.MoveNext();
                            if (this._rator.Current != response.kWait)
                            {
                                if (this._rator.Current == response.kSuccess)
                                {
                                    this.CreateProductList();
                                    this.CreateWindowScrollView();
                                    this._actionDisable = false;
                                    this._step = step.kWait;
                                }
                                else
                                {
                                    this.isAbort = true;
                                    this.Close();
                                    this._next = step.kFinish;
                                }
                            }
                            // Always returns false, because these steps never end the prompt
                            // themselves.
                            return false;
                        // 処理待ち
                        default:
                            break;
                    }
                    // Every case that breaks ends here, so a window opened this frame is not
                    // opened again while the step is kWait.
                    this._step = step.kWait;
                    return this._sequeEnd;
                }
                // 通信
                private IEnumerator<response> SubmitServerContinue()
                {
                    // Starts as kFaild, so if only the error handler runs, the coroutine yields
                    // kFaild after the network goes idle.
                    response res = response.kFaild;

                    LoadingCtlManager.connectingDraw(true);

                    // The second argument is a random ushort from Util.manualRand, seeded with the
                    // common in-game time, and the hash comes from InGameRapData.
                    this._requestContinue = new inGameContinueRequest(1, (ushort)Util.manualRand(InGameCommon.getCommonTime()), InGameRapData.requestHash);
                    NetworkManager.inGameContinueAccess(this._requestContinue, (success_) =>
                        {
                            res = response.kSuccess;
                            // なんちゃって
                            this.disc -= 1;
                            DataManager.discUpdate(success_.u_status);
                            NetworkManager.end();
                        }, this.RequestErrorHandleAction);
                    // Yields kWait on every frame while the request is active; the indicator is
                    // hidden only after the network goes idle.
                    while (NetworkManager.isNetworkActive())
                    {
                        yield return response.kWait;
                    }

                    LoadingCtlManager.connectingDraw(false);

                    yield return res;
                }
				
	            /// <summary>
	            /// Buys the selected product. The integrated path asks the server for a token, runs
	            /// the purchase through the plugin, and then posts every receipt to the server. The
	            /// other path hands the purchase to PaymentManager and turns its outcome into
	            /// kSuccess, kFaild or kOneMoreTime.
	            /// </summary>
	            private IEnumerator<response> SubmitServerBuyDiscAndroid()
	            {
		            if(DataManager.purchaseIntegrateFlag) 
		            { 
		                LoadingCtlManager.connectingDraw(true);

		                response ret = response.kFaild;
		                // Requests a token for _productId; the success callback stores it and sets
		                // success.
		                shopBuyCheckForAndroidRequest androidRequest = new shopBuyCheckForAndroidRequest(this._productId, true);
            
		                string token = string.Empty;
		                bool success = false;

		                NetworkManager.shopBuyCheckForAndroidAccess(androidRequest, (success_) =>
		                    {
			                    token = success_.token;
                                success = true;
			                    NetworkManager.end();

		                    }, this.RequestErrorHandleAction);

		                while (NetworkManager.isNetworkActive())
		                {
			                yield return response.kWait;
		                }

                        // A caller that stops at the first value other than kWait ends the flow
                        // here; the lines after this yield run only if the enumerator is advanced
                        // again.
                        if (!success)
                        {
                            LoadingCtlManager.connectingDraw(false);
                            yield return ret;
                        }

                        LoadingCtlManager.connectingDraw(false);


                        AndroidPlugin plugin = new AndroidPlugin();

		                // Purchase count from before the buy. An unchanged count after syncing
		                // means no new purchase was recorded, and the coroutine yields kFaild.
		                int reciptMax = plugin.PurchaseCount();

		                plugin.SetBuy(this._product, token);
		                // Waits, yielding kWait each frame, while the plugin is still syncing the
		                // purchase.
		                while (plugin.IsSync())
		                {
			                yield return response.kWait;
		                }

		                if (reciptMax == plugin.PurchaseCount())
		                {
                            LoadingCtlManager.connectingDraw(false);
                        
                            
			                yield return response.kFaild;
		                }
		                if (plugin.IsPurchase())
		                {
			                int receiptCount = plugin.PurchaseCount();

			                // The purchase string is split with GetBetweenStrings into a receipt
			                // part, with backslashes removed, and a signature part. Both parts are
			                // then read by receipt index.
			                string syomei = plugin.GetPurchase();
			                string kakin = syomei;

			                string aaa = GetBetweenStrings("#{", "#", kakin);
			                syomei = kakin.Replace(aaa, "");
			                string bbb = GetBetweenStrings("#{", "}", syomei);
			                kakin = aaa;
			                kakin = kakin.Replace("\\", "");
			                syomei = bbb;

			                // Indices are visited from receiptCount-1 down to 0. For example, a
			                // count of 2 looks up the entries whose keys start with "\"1\":\"" and
			                // then "\"0\":\"" in both parts.
			                while (receiptCount > 0)
			                {
				                receiptCount--;
				                string kakin_ = GetBetweenStrings("\"" + receiptCount.ToString() + "\":\"", "}", kakin);
				                string syomei_ = GetBetweenStrings("\"" + receiptCount.ToString() + "\":\"", "\"", syomei);


				                // The closing brace is added back because the receipt lookup stops
				                // at "}" and drops that character.
				                shopBuyForAndroidRequest data = new shopBuyForAndroidRequest(kakin_ + "}", syomei_);

				                // Each receipt is sent and waited on before the next one starts,
				                // so only one request is active at a time. On success the callback
				                // updates the disc, adds the bonus box when bonus_flag is 1, and
				                // consumes the purchase token.
				                NetworkManager.shopBuyForAndroidAccess(data, (success_) =>
					                {
						                // 購入分コインを加算
						                DataManager.discUpdate(success_.u_status);

						                // ボーナスを加算
						                if (success_.bonus_flag == 1)
						                {
							                DataManager.updatePresentBox(success_.u_box);
						                }

						                // 消費
						                AndroidPlugin plugin_ = new AndroidPlugin();
						                plugin_.ConsumePuarchase(success_.purchase_token);

						                NetworkManager.end();

					                }, this.RequestErrorHandleAction);

				                while (NetworkManager.isNetworkActive())
				                {
					                yield return response.kWait;
				                }

			                }
		                }
		                // Reached after all receipts are posted, and also when IsPurchase returned
		                // false. kSuccess is yielded in both cases.
		                yield return response.kSuccess;
		            }
		            else
		            {
                        PrideRia.Sys.Log("後");
                        // The PaymentManager path starts the payment with the product string and
                        // id, then polls it each frame.
                        PaymentManager.paymentStartForAndroid(this._product, this._productId, true, false);
                        PrideRia.Sys.Log("PaymentManager.paymentStartForAndroid(product_);");
                        // Yields kWait until PaymentManager reports that it has finished. The
                        // checks below are tried in order, and the first one that matches decides
                        // the result.
                        while (!PaymentManager.paymentFinish())
                        {
                            yield return response.kWait;
                        }
                        PrideRia.Sys.Log("while(PaymentManager.paymentFinish()){yield return 0;}");
                        // 成功
                        if (PaymentManager.paymentCompleteCheck())
                        {
                            PrideRia.Sys.Log("if(PaymentManager.paymentCompleteCheck())");
                            yield return response.kSuccess;
                        }
                        // 中断（以降はifで判断して4xxはリトライかどうか決める）
                        else if (PaymentManager.titleBackCheck())
                        {
                            PrideRia.Sys.Log("else if(PaymentManager.titleBackCheck())");
                            // Setting isAbort makes kDiscBuyConnect ignore the kFaild result and
                            // send the prompt to finish.
                            this.isAbort = true;
                            yield return response.kFaild;
                        }
                        // エラー
                        else if (PaymentManager.etcErrorCheck())
                        {
                            // Only error code 461 produces kOneMoreTime, which execOpenWindow
                            // turns into a reload of the shop list; any other error code here
                            // yields kFaild.
                            if (PaymentManager.etcErrorCode() == 461)
                            {
                                yield return response.kOneMoreTime;
                            }
                            else
                            {
                                yield return response.kFaild;
                            }
                        }
                        // 定義しないエラー
                        else
                        {
                            yield return response.kFaild;
                        }
                    }
                    // Logged only if the enumerator is advanced past its final result.
                    PrideRia.Sys.Log("buyDiscForAndroid(string product_) 終了");
                }
	        }
        }
    }
}
