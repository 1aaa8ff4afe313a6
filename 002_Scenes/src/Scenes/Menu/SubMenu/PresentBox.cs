/*
 * Runs the present box sub-menu: it lists the player's gift box entries in a sorted scroll view,
 * counts down each entry's time limit and sends claim requests. subStart binds the scene objects
 * and registers CallCreate with the scroll view, so it must run before subSceneStartFunc, which
 * resets state and starts ProcessMain. ProcessMain builds the list through ViewUpdate, plays the
 * in-animations and then loops once per frame. Each pass refreshes the countdown of every built
 * row and handles any pending flag set by a button. A claim goes through PresentGetConect, drops
 * the returned box numbers from the user's box list and rebuilds the view. The flags share one
 * rule through ExclusionCheck: no new request is accepted while another is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


using Common.Network;
using Common.Network.Request;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;

using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Title;

using PrideRia;

namespace Scenes.Menu.SubMenu
{
	namespace PresentBox
	{
		public sealed partial class PresentBox : SubMenuCommon
		{
			public PresentBox () {}

			#region Common

			/// <summary>
			/// The sort button's current sprite is its only toggle state: the click handler reads
			/// it to pick the next sort order.
			/// </summary>
			static readonly string SpriteSort0 = "PresentBox_BtnSort_0";
			static readonly string SpriteSort1 = "PresentBox_BtnSort_1";
			
			public override void subStart() {
				Sys.Log("PresentBox:Start");

				// Cleared so subSceneStartFunc finds no earlier list to clear on the first start.
				this._scrollChild = null;

				// MenuObject
				this._menu = new MenuGameObject(
				                                "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu",
				                                new List<string>() { 
				                                	MenuCmnConst.kPresentBoxSideButtonOff,
				                                	MenuCmnConst.kPresentBoxSideButtonIn,
				                                	MenuCmnConst.kPresentBoxSideButtonOut
				                                });

				// Like _menu, this takes the names of its off, in and out animation states;
				// ProcessMain and subSceneTerminate play the in and out ones.
				this._scrollView = new MenuGameObject(
				                                      "PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView",
				                                      new List<string>() { 
				                                      	MenuCmnConst.kPresentBoxScrollOff,
				                                      	MenuCmnConst.kPresentBoxScrollIn,
				                                      	MenuCmnConst.kPresentBoxScrollOut
				                                      });

				this._panelSort = new MenuButtonObject(
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_PanelSort/Ctrl_BtnSort",
				                                       0,null,
				                                       new List<string>() { 
				                                       	"PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_PanelSort/Ctrl_BtnSort/Panel"
				                                       });

				this._btnSwitch = new MenuButtonObject(
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_BtnSwitch",null,
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_BtnSwitch/Text");
				this._btnGet = new MenuButtonObject(
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_BtnGet",null,
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_BtnGet");
				this._btnAll = new MenuButtonObject(
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_BtnAll",null,
				                                       "PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu/Ctrl_BtnAll");

				// 一時アイテムパーツ
				this._partsObj02 = GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView/Parts/Obj_02");

				// 生成されらObjを取得するコンポーネント
				GameObject link = GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView/Ctrl_ScrollView/ScrollView/Ctrl_Link");
				// スクロールビューク制御コンポーネント
				this._scrollviewCustom = Util.getComponentToObject<ScrollViewCustom>(link);
				// Initialised as a vertical grid before its parts and callbacks are assigned.
				this._scrollviewCustom.initialize(ScrollViewCustom.gridType.kVertical);
				// Every row is built from the single Obj_01 template, stored under the default
				// parts key.
				this._scrollviewCustom.parts = new Dictionary<byte, GameObject>()
					{
						{ ScrollViewCustomOmitVertical.kDefaultPartsKey, GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView/Parts/Obj_01")}
					};

				// CallCreate fills in each row the scroll view creates. CallDelete is empty, so
				// itemObject entries stay in _obj until ViewUpdate replaces the dictionary.
				this._scrollviewCustom.callCreate = new ScrollViewCustom.retMethod(this.CallCreate);
				this._scrollviewCustom.callDelete = new ScrollViewCustom.retMethod(this.CallDelete);
			  	
				// 生成終わったキーをためこむリスト
				this._listDisplayObjectKey = new List<string>();
			  		
				// 子供をメニューから参照できるようにする
				GameObject.Find("Common/Util").GetComponent<ScrollViewCreateLinkObject>().Set(250, link);

				// スクロールバーオブジェクト
				this._gameScrollBar = GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView/ScrollBar");
				
				// スクロールビュー
				this._dragScrollView = GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView").GetComponent<UIDragScrollView>();
				// ScrollViewCreate toggles the drag component and this collider, so dragging is
				// turned off while the box is empty.
				this._scorollBoxCollider = GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorLeftTop + "/PresentBox_ScrollView").GetComponent<BoxCollider>();


				// ステータスコンテンツ実体
				GameObject statusCnt = GameObject.Find("PresentBox/" + MenuCmnConst.kAnchorRightTop + "/PresentBox_Menu");
				
				// 各ラベル
				this._coinNum = Util.getChildComp<UILabel>(statusCnt, "Ctrl_Info1/LabelS_CoinNum");
				this._diskNum = Util.getChildComp<UILabel>(statusCnt, "Ctrl_Info2/LabelS_DiskNum");
				this._sortLabel = Util.getChildComp<LabelAttachString>(statusCnt, "Ctrl_PanelSort/PanelSort/Label_Sort");


				// 初期化
				this._nowSort = (byte)PresentBoxSort._kDay;
				// The view starts sorted by _kDay with order 1.
				this._nowSortOrder = 1;

				// ボタン処理
				this._panelSort.button.clickAction(() => {
					ResidentCueManager.clickPlay();
					
					// Flips the sprite and rebuilds with the matching order: SpriteSort0 leads to
					// order 1, any other sprite leads to order 0. The sort kind stays as it is.
					if(this._panelSort.spriteName(0) == SpriteSort0) {
						this._panelSort.changeSprite(0,SpriteSort1);
						
						this.StartCoroutine(this.ViewUpdate(this._nowSort, 1));
					}
					else {
						this._panelSort.changeSprite(0,SpriteSort0);
						
						this.StartCoroutine(this.ViewUpdate(this._nowSort, 0));
					}
				});

				// 交換所ボタン
				this._btnSwitch.button.clickAction(() => {
					// Button handlers only raise a flag that ProcessMain handles on its next pass.
					// ExclusionCheck drops the click while any flag is still set, so at most one
					// request is ever pending.
					if(this.ExclusionCheck()) {
						ResidentCueManager.clickPlay();
						
						// In ProcessMain this flag moves the list to the next sort kind.
						_windowOpen = true;
					}
				});

				// アイテム取得ボタン
				this._btnGet.button.clickAction(() => {
					if(this.ExclusionCheck()) {
						ResidentCueManager.clickPlay();
						
						// Claims only the entries that pass Util.itemLimitCheck.
						_itemOnlyAllGet = true;
					}
				});
				
				// 定数超えアイテム取得ボタン
				this._btnAll.button.clickAction(() => {
					if(this.ExclusionCheck()) {
						ResidentCueManager.clickPlay();
						
						// Claims every listed entry with no limit check.
						_itemAllGet = true;
					}
				});

				// タイトルオブジェクト作成
				// タイトルを読み込み
				GameObject title = (GameObject)Resources.Load("Data/UI/PresentBox/PresentBox_TitleName");
				
				// タイトル設置パネル
				GameObject titlePanel = GameObject.Find("MenuCmn/" + MenuCmnConst.kTitlePanelPath + "/Link_Title/");
				
				// 生成して親を設定
				this._titleObject = UnityEngine.Object.Instantiate(title) as GameObject;
				this._titleObject.transform.parent     = titlePanel.transform;
				// Resetting the local position and scale puts the instance at the panel's origin
				// at native size after re-parenting.
				this._titleObject.transform.localPosition = new Vector3(0f,0f,0f);
				this._titleObject.transform.localScale    = new Vector3(1f,1f,1f);
				
				// Kept hidden until ProcessMain shows it.
				this._titleObject.SetActive(false);


				// ハッシュ初期化
				this._obj = new Dictionary<string, itemObject>();

				// 未取得のみ取得に入れるもの
				this._endGTData = new List<PresentBoxListData>();
			}

			public override void subSceneStartFunc() {
				Sys.Log("サブシーン[その他]スタート");

				// その他等で使う、ゲーム内の処理に使うもの---------------------------

				if(this._scrollChild != null) {
					// Drops the list left from an earlier visit before a new one is made below.
					this._scrollChild.Clear();
					this._scrollChild = null;
				}

				this._panelSort.changeSprite(0,SpriteSort0);

				// Clearing every flag stops a request left pending from a previous visit from
				// running when the sub-scene starts again.
				this._windowOpen = false;
				this._getItem = false;
				this._itemOnlyAllGet = false;
				this._itemAllGet = false;

				this._getItemKey = null;
				
				// Coin and disk counts are read live from DataManager through the _coin and _disk
				// properties.
				this._coinNum.text = this._coin.ToString();
				this._diskNum.text = this._disk.ToString();
				
				// ゲーム、ゲーム外で使う部分の取得--------------------------------
				
				this._scrollChild = new List<GameObject>();
				
				// メニューの下の大枠を停止
				this.menuCommon.oneLineInfoStop(null);
				
				// Everything after this point happens inside the coroutine, spread over later
				// frames.
				this.StartCoroutine(this.ProcessMain());
			}
			
			public override void subDestroy() {
				Sys.Log("PresentBox:Destroy");
			}
			#endregion

			#region バックボタンアクション
			/// <summary>
			/// Touch and menu buttons are turned off before the scene change so no further input
			/// arrives during the transition home.
			/// </summary>
			public override void backButtonAcitonFunc() {
				// 音を鳴らす
				ResidentCueManager.cancellPlay();

				// タッチを防ぐ
				NoTouchManager.noTouchEnable(true);
				this.menuCommon.buttonActive(false);
				// ホームへ行く
				this.menuCommon.subSceneChange(_kBackHome,false,false);
			}
			#endregion

			#region 関数
			/// <summary>
			/// メインループ。ボタンが立てたフラグを1つずつ処理する
			/// </summary>
			IEnumerator ProcessMain() {
				// ViewUpdate turns touch back on when it finishes, so it is turned off again below
				// until the in-animations end.
				NoTouchManager.noTouchEnable(true);

				// タイトル表示
				this._titleObject.SetActive(true);

				// 一覧作成
				yield return this.StartCoroutine(this.ViewUpdate(this._nowSort, this._nowSortOrder));

				NoTouchManager.noTouchEnable(true);
				this.play(this._scrollView, _kAnimationIn);
				this.play(this._menu, _kAnimationIn);

				// アニメーション終了まで待機
				yield return new WaitWhile(() => { return !this.isAllAnmEnd(); });

				this.menuCommon.buttonActive(true);
				NoTouchManager.noTouchEnable(false);

				// The loop below runs once per frame until code elsewhere changes status.
				status = kStatus._kMainLoop;

				while(status == kStatus._kMainLoop) {
					// 表示中のプレゼントの受取期限
					for(int i = 0;i < this._listDisplayObjectKey.Count;i ++) {
						// The key is checked because _obj can be replaced by a rebuild while keys
						// are still listed.
						if(this._obj.ContainsKey(this._listDisplayObjectKey[i])) this._obj[this._listDisplayObjectKey[i]].timeUpdate();
					}

					// 表示切替（全て→アイチュウ→アイテム）
					if(this._windowOpen) {
						// (sort + 1) % 3 cycles through the three PresentBoxSort values; for
						// example _nowSort 2 (_kItem) goes to 0 (_kDay). The sort order is kept.
						yield return this.StartCoroutine(this.ViewUpdate((this._nowSort + 1) % 3, this._nowSortOrder));
						this._windowOpen = false;
					}

					// 受け取るプレゼントを集める
					this._endGTData.Clear();
					if(this._getItem) {
						// If the key is no longer in _pbList, nothing is added; the flags are
						// still cleared below and no request is sent.
						if(this._pbList.ContainsKey(this._getItemKey)) this._endGTData.Add(this._pbList[this._getItemKey]);
					}
					else if(this._itemOnlyAllGet) {
						// 所持上限を超えないものだけ
						this._endGTData.AddRange(this._pbList.Values.Where(p_ => Util.itemLimitCheck(p_.type, p_.num, p_.id)));
					}
					else if(this._itemAllGet) {
						this._endGTData.AddRange(this._pbList.Values);
					}

					if(this._getItem || this._itemOnlyAllGet || this._itemAllGet) {
						// An empty selection, such as when every entry fails the limit check,
						// sends nothing but still clears the flags.
						if(this._endGTData.Count > 0) {
							NoTouchManager.noTouchEnable(true);
							// Only the success callback of PresentGetConect sets _itemRes, so a
							// null value afterwards means the claim failed and the list is left as
							// it was.
							this._itemRes = null;

							yield return this.StartCoroutine(this.PresentGetConect(this._endGTData.Select(p_ => p_.box_no).ToList()));

							// 受け取ったものを一覧から外して作り直す
							if(this._itemRes != null) {
								if(this._itemRes.get_box_no_list != null) {
									// Only the box numbers the server reports as received are
									// removed, converted to strings to match the box list's keys;
									// any other entries stay listed.
									foreach(object no_ in this._itemRes.get_box_no_list.Values) {
										DataManager.userData.u_box.list.Remove(no_.ToString());
									}
								}
								yield return this.StartCoroutine(this.ViewUpdate(this._nowSort, this._nowSortOrder));
							}
						}

						this._getItemKey = null;
						this._getItem = false;
						this._itemOnlyAllGet = false;
						this._itemAllGet = false;
					}

					// Waits one frame between passes.
					yield return null;
				}
			}

			/// <summary>
			/// Sets up the scroll view for the given keys. With entries, it enables scrolling and
			/// stores a copy of the keys for CallCreate. With none, it shows the Obj_02 part and
			/// hides the scroll bar. Both paths then init the scroll view and call delegate_.
			/// </summary>
			public IEnumerator ScrollViewCreate(List<string> keys_,Action delegate_) {
				if(this._pbList != null && this._pbList.Count > 0) {
					
					// スクロール化するときのスクロールビュー処理
					this._scrollviewCustom.max = this._pbList.Count;
					this._scrollviewCustom.enabled = true;
					this._dragScrollView.enabled = true;
					this._scorollBoxCollider.enabled = true;
					
					// スクロール化するリストをコンポーネントに登録をかける
					List<string> keys = keys_;
					// The copy has to be taken before the caller's list is emptied below.
					// ViewUpdate passes a fresh list, so the keys of _pbList are not affected.
					this._createKeys = new List<string>(keys);
					// Emptied so that CallCreate registers again only the rows it builds for this
					// list.
					this._listDisplayObjectKey.Clear();
					
					if(keys != null) {
						keys.Clear();
						keys = null;
					}
					
					// 一点待ち(やらないと読み取れない)
					yield return null;
					
					// 表示パーツ「アイテムカードなし」を非アクティブ
					this._partsObj02.SetActive(false);
					
					// スクロールバーを表示
					this._gameScrollBar.SetActive(true);
				}
				else {
					// In the empty case _createKeys is left as it was, and max 0 means no rows are
					// built from it.
					this._scrollviewCustom.max = 0;
					this._scrollviewCustom.enabled = false;
					this._dragScrollView.enabled = false;
					this._scorollBoxCollider.enabled = false;
					
					// 表示パーツ「アイテムカードなし」をアクティブ
					this._partsObj02.SetActive(true);
					
					// スクロールバー非アクティブ化
					this._gameScrollBar.SetActive(false);
				}
				
				// セットアップ
				this._scrollviewCustom.init();
				
				// Called with no null check, so callers must pass a delegate; ViewUpdate passes an
				// empty lambda.
				delegate_();
				
				// 一点待ち(終了)(確実に終わらせる必要があるため)
				yield return null;
			}
			
			/// <summary>
			/// Sends one claim request for the given box numbers and yields until the network
			/// manager is idle again. On success it stores the response in _itemRes and applies its
			/// item_save_info. Errors are routed by type or by ErrorManager.errorAction to an error
			/// window, a return to Title or a retry.
			/// </summary>
			IEnumerator PresentGetConect(List<long> presentNoList_) {
				LoadingCtlManager.connectingDraw(true);
				// Yields one frame after turning the connecting indicator on and before the
				// request is sent.
				yield return null;
				
				// アイテムをかき集めるのだ
				NetworkManager.presentBoxGetAccess(new presentBoxGetRequest(presentNoList_), 
				                                   (GetPresentData bin_) => { 
					this._itemRes = bin_;
					DataManager.dataUpdate(this._itemRes.item_save_info,null);
					NetworkManager.end();
				},
				                                   (ErrorObject e_)      => {
					// Error type 551 is handled separately from the errorAction switch and always
					// leads to Title once its window closes.
					if(e_.errorType == 551) {
						// 完全にエラー
						NetworkManager.end();
						ErrorManager.openErrorWindow(e_,null,null,null,() => { this.menuCommon.subSceneEndNextSceneIs("Title");
						                                                       NoTouchManager.noTouchEnable(false);
						                                                       LoadingCtlManager.connectingDraw(false); });
					}
					else {
						switch(ErrorManager.errorAction(e_)) {
						case 1:
							// タイトルへ戻る
							NetworkManager.end();
							ErrorManager.openErrorWindow(e_,() => { this.menuCommon.subSceneEndNextSceneIs("Title");
								                                    NoTouchManager.noTouchEnable(false);
								                                    LoadingCtlManager.connectingDraw(false); },null,null,null);
							break;
						case 2:
							// 通信リトライ
							ErrorManager.openErrorWindow(e_,() => { NetworkManager.retryIdentity(); },null,null,null);
							break;
						default:
							// 完全にエラー
							ErrorManager.openErrorWindow(e_,null,null,null,null);
							NoTouchManager.noTouchEnable(false);
							LoadingCtlManager.connectingDraw(false);
							break;
						} 
					}
				}, null);
				
				// データが帰ってくるまで待機
				yield return new WaitWhile(() => {
					// Both the success path and the error paths that call end lead out of this
					// wait.
					return NetworkManager.isNetworkActive();
				});
				
				LoadingCtlManager.connectingDraw(false);
			}
			
			/// <summary>
			/// Stores the sort kind and order, clears the old rows and builds _pbList from the
			/// user's box list. It then drives ScrollViewCreate to completion and refreshes the
			/// coin and disk labels. Touch is off while it runs and back on when it ends.
			/// </summary>
			IEnumerator ViewUpdate(int sort_,int method_,Action enddel_ = null,bool reset = true) {
				// 表示Sort後投稿しておく(生成に対して)
				this._nowSort      = (byte)sort_;
				this._nowSortOrder = (byte)method_;
				
				// 画面更新終了するまでタッチを防ぐ
				LoadingCtlManager.nowLoadingDraw(false);
				
				NoTouchManager.noTouchEnable(true);
				
				// 初期化
				if(this._obj != null) {
					this._obj.Clear();
				}
				
				this._obj    = new Dictionary<string, itemObject>();

				// 表示するソート後データ作成
				this._pbList = new Dictionary<string, PresentBoxListData>();
				// Entries are added in the order SortManager returns. The inner loop finds the box
				// list key whose text equals each entry's box_no.
				foreach(PresentBoxListData p_ in SortManager.instance.Sort<PresentBoxListData>(Enumerable.ToList<PresentBoxListData>(DataManager.userData.u_box.list.Values),this._nowSort,this._nowSortOrder,0) ) {
					foreach(string k_ in DataManager.userData.u_box.list.Keys) {
						if(k_ == p_.box_no.ToString()) this._pbList.Add(k_,DataManager.userData.u_box.list[k_]);
					}
				}

				// 削除して画面を元にもどしておく
				this._scrollviewCustom.destruct();

				yield return null;
				
				//生成開始(「バトルデッキ画面」参照)
				IEnumerator rator = this.ScrollViewCreate(Enumerable.ToList<string>(this._pbList.Keys), () => {
				});
				
				// Steps the nested coroutine by hand: each frame the predicate calls MoveNext,
				// which runs ScrollViewCreate to its next yield, and the wait ends when it
				// finishes.
				yield return new WaitWhile(() => { return rator.MoveNext(); });
				
				if(enddel_ != null) {
					// 処理途中　カードが選ばれた判定
					enddel_();
				}
				
				// Refreshed here because a claim may have changed the coin and disk counts.
				this._coinNum.text = this._coin.ToString();
				this._diskNum.text = this._disk.ToString();
				
				yield return null;
				
				NoTouchManager.noTouchEnable(false);
				
				LoadingCtlManager.nowLoadingDraw(false);
			}

			/// <summary>
			/// 排他チェック(falseで弾く)
			/// </summary>
			/// <returns><c>true</c>, if check was excluted, <c>false</c> otherwise.</returns>
			bool ExclusionCheck() {
				// Returns true only when all four request flags are false, which means nothing is
				// pending.
				if(!this._windowOpen && 
				   !this._getItem && 
				   !this._itemOnlyAllGet && 
				   !this._itemAllGet) return true;

				return false;
			}

			public override void subSceneEndFunc() {}
			
			/// <summary>
			/// Plays the out-animations and waits for them to finish. It then hides the title and
			/// tears down the rows before touch is turned back on.
			/// </summary>
			public override IEnumerator subSceneTerminate() {
				this.play(this._scrollView,_kAnimationOut);
				this.play(this._menu,_kAnimationOut);
				this.MoveSubSceneOutAnimation();

				yield return null;

				// アニメーション終了まで待機
				yield return new WaitWhile(() => { return !this.isAllAnmEnd(); });

				this.menuCommon.oneLineInfoStop(null);

				// タイトル消す
				this._titleObject.SetActive(false);
				
				// 終了共通
				this.CommonTerminate();
				
				yield return null;
				
				NoTouchManager.noTouchEnable(false);
			}
			
			/// <summary>
			/// Tears down the rows without playing any animation.
			/// </summary>
			public override IEnumerator sceneTerminate() {
				// 終了共通
				this.CommonTerminate();
				
				yield return null;
			}
			
			/// <summary>
			/// Destroys any objects held in _scrollChild, then destructs the scroll view rows.
			/// </summary>
			void CommonTerminate() {
				// オブジェクト消す
				if(this._scrollChild != null) {
					for(int i = 0;i < this._scrollChild.Count;i ++) {
						UnityEngine.Object.Destroy(this._scrollChild[i]);
					}
					this._scrollChild.Clear();
					this._scrollChild = null;
				}
				
				this._scrollviewCustom.destruct();
			}

			#region Creater/Delete
			/// <summary>
			/// index_ selects the key from _createKeys, and that key pairs the new row with its
			/// data in _pbList. The row gets a countdown, a title, a detail text and either a card
			/// icon (type 1) or an item image. Its claim button is wired to ItemGet with the key.
			/// </summary>
			void CallCreate(GameObject obj_,int index_) {
				Sys.Log("index[" + index_ + "]");
				
				// itemObjectを生成
				this._obj[this._createKeys[index_]] = new itemObject(this._createKeys[index_],
				                                                     obj_,
				                                                     this._pbList[this._createKeys[index_]] );
				
				// 生成の瞬間に止める
				obj_.GetComponent<Animator>().enabled = false;
				
				string key                     = this._createKeys[index_];
				GameObject      cloneObj       = this._obj[this._createKeys[index_]].obj;
				PresentBoxListData     boxCloneData   = this._pbList[key];

				// Starts the countdown labels right away so a new row never shows stale text.
				this._obj[this._createKeys[index_]].timeInit();

				// 名前
				Util.getChildComp<UILabel>(cloneObj,"LabelS_Name").text = boxCloneData.message_title;

				// ここから詳細
				bool noneDetailFlg = false;

				// JSONからの詳細
				if(boxCloneData.message_detail != null) {
					Util.getChildComp<UILabel>(cloneObj,"LabelS_Text").text = boxCloneData.message_detail;
					// This flag is set when the server sends a detail text, which skips the
					// generated detail in both branches below.
					noneDetailFlg = true;
				}

				// カード
				if(boxCloneData.type == 1) {
					// CL詳細
					if(!noneDetailFlg) {
						Util.getChildComp<UILabel>(cloneObj,"LabelS_Text").text = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_Reward_014),
						                                                                        Util.rarityName(DataManager.cardInfoM((ushort)boxCloneData.id).rarity),
						                                                                        StringIchuManager.getString(DataManager.cardInfoM((ushort)boxCloneData.id).card_name_id),
						                                                                        StringIchuManager.getString(DataManager.cardIdToCharaInfo((ushort)boxCloneData.id).chara_name_id));
					}

					// アイコン
					GameObject icon = NGUITools.AddChild(Util.getChild(cloneObj,_kLinkCardIcon),(GameObject)Resources.Load("Data/UI/CardIcon/CardIcon_Base"));

					// カード要素RECollection付加文字
					icon.name = _kCardIconBase;

					// アイコン生成-----------
					Util.getChildComp<UITexture>(icon,"Img_Chr").mainTexture = ResourceManager.load2(DataManager.cardIdToIconFileName((ushort)boxCloneData.id)).LoadAsset(DataManager.cardIdToIconFileName((ushort)boxCloneData.id),typeof(Texture)) as Texture;
					// The card's icon texture and frame sprite are both looked up from the card
					// id.
					Util.getChildComp<UISprite>(icon,"Frame").spriteName = DataManager.cardIdToIconFrameName((ushort)boxCloneData.id);
				}
				// カード以外
				else {
					if(!noneDetailFlg) {
						Util.getChildComp<UILabel>(cloneObj,"LabelS_Text").text = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_Reward_015),
						                                                                        Util.itemName(boxCloneData.type),
						                                                                        boxCloneData.num,
						                                                                        Util.itemNameUnit( boxCloneData.type) );
					}

					// アイテムの画像
					int itemKey =  0;
					switch(boxCloneData.type) {
					case 11:
						// Type 11 picks its image from the election ticket's picture number:
						// ticket_picture_no 2 gives itemKey 11 + 2 - 1 = 12.
						itemKey = boxCloneData.type + DataManager.basicInfoData.master.m_election[boxCloneData.id.ToString()].ticket_picture_no - 1;
						break;
					default:
						itemKey = boxCloneData.type;
						break;
					}

					// {0:00} pads to two digits, so itemKey 5 gives "Item02_05_1" and 12 gives
					// "Item02_12_1".
					string fileName = string.Format("Item02_{0:00}_{1}",itemKey,1);
					Sys.Log("fileName:" + fileName + "     day:" + boxCloneData.in_date);
					Util.getChildComp<UITexture>(cloneObj,"Img_Item").mainTexture = ResourceManager.load("Data/Img/Item02/" + fileName) as Texture2D;
				}

				// 取得ボタンを押した時のイベントを登録
				MenuButtonClickEventDelegate delegate_   = Util.getComponentToObject<MenuButtonClickEventDelegate>(Util.getChild(cloneObj,"Ctrl_BtnGet"));
				// NGUI's EventDelegate finds ItemGet by its name on this object; parameters[0]
				// passes the row's key to it on each click.
				EventDelegate                event_      = new EventDelegate(this,"ItemGet");
				
				event_.parameters[0].value = key;
				
				delegate_.onClick.Add(event_);

				// 表示済みのキーを登録
				this._listDisplayObjectKey.Add(key);
			}
			
			void CallDelete(GameObject obj_,int index_) {}
			
			/// <summary>
			/// Marks this row's entry for claiming. Like the menu buttons, it is dropped while
			/// another request is pending.
			/// </summary>
			void ItemGet(string key_) {
				if(this.ExclusionCheck()) {
					this._getItemKey = key_;
					this._getItem = true;
				}
			}
			#endregion

			#endregion

			#region obj
			/// <summary>
			/// Holds one built row together with its data, and keeps the row's time-limit labels
			/// and colour up to date.
			/// </summary>
			sealed class itemObject {
				itemObject() {}

				public itemObject(string key_,GameObject obj_,PresentBoxListData data_) {
					this.key        = key_;
					this.obj        = obj_;
					
					Util.getChildComp<UILabel>(obj_ , "Ctrl_Labels/LabelS_Time1").text = StringIchuManager.getString(LSE.enStr.PresentBox_Present_Time1);
					
					this.timeValue  = Util.getChildComp<UILabel>(obj_ , "Ctrl_Labels/LabelS_TimeNum");
					this.timeType   = Util.getChildComp<UILabel>(obj_ , "Ctrl_Labels/LabelS_Time2");

					this._pbData     = data_;

					this._timeColor =  Util.getChildComp<UILabelColorContainerMaster>(obj_,"Ctrl_Labels");
				}
				
				~itemObject() {
					this.key        = null;
					this.obj        = null;
					this.timeValue  = null;
					this.timeType   = null;

					this._pbData    = null;

					this._timeColor =  null;
				}
				
				#region 定数
				/// <summary>
				/// Colour indexes passed to the label colour container.
				/// </summary>
				const int _kBlack = 0;
				const int _kRed   = 1;
				#endregion

				#region プロパティ
				public string       key       { get; set; }
				public GameObject   obj       { get; set; }
				public UILabel      timeValue { get; set; }
				public UILabel      timeType  { get; set; }

				PresentBoxListData _pbData    = null;

				UILabelColorContainerMaster _timeColor = null;

				#endregion

				// 変数
				uint _day     = 0;
				/// <summary>
				/// Together with _day, these cache the values last shown, so labels are rewritten
				/// only when a value changes.
				/// </summary>
				uint _hour    = 0;
				uint _minutes = 0;

				#region 関数
				/// <summary>
				/// Zeroing the cache makes the following timeUpdate call treat any non-zero value
				/// as new and write the labels.
				/// </summary>
				public void timeInit() {
					this._day     = 0;
					this._hour    = 0;
					this._minutes = 0;

					this.timeValue.text = "0";
					this.timeType.text = "日";

					this._timeColor.ApplyColorIndex = _kRed;

					this.timeUpdate();
				}

				public void timeUpdate() {
					// 時間が記録されたもの
					DateTime time = TimeManager.dateTimeAddMiriSecond(this._pbData.in_date,5184000000L);

					uint tmpDay     = 0;
					uint tmpHour    = 0;
					uint tmpMinutes = 0;


					// ↑を過ぎると終日にいかない。１ループだけ通りその後更新しない
					if(!TimeManager.inEndDay(time)) {
						if(this._minutes != 0) {
							this._minutes = 0;
							this.timeValue.text = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_TimeNum),this._day.ToString());
							
							if(this.timeType.text != "分") this.timeType.text = "分";
							this._timeColor.ApplyColorIndex = _kRed;
						}
						return;
					}

					// 期限指定
					TimeManager.calcDiffFutureDate(time,(uint day,uint hour,uint minutes) => {
						tmpDay     = day;
						tmpHour    = hour;
						tmpMinutes = minutes;
					},60000);



					// The largest non-zero unit wins. For example, 2 days 5 hours shows "2" with
					// 日, 0 days 4 hours shows "4" with 時, and 0/0/30 shows "30" with 分.
					if(tmpDay > 0) {
						if(tmpDay != this._day) {
							// ３日以下でかつ
							this._day = tmpDay;
							this.timeValue.text = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_TimeNum),this._day.ToString());

							if(this.timeType.text != "日") this.timeType.text = "日";
							// More than three days left is shown in black, otherwise red; for
							// example, 4 days is black and 3 days is red.
							this._timeColor.ApplyColorIndex = ( this._day > 3 ) ? _kBlack : _kRed;
						}
					}
					else if(tmpHour > 0) {
						if(tmpHour != this._hour) {
							this._hour = tmpHour;
							this.timeValue.text = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_TimeNum),this._hour.ToString());

							if (this.timeType.text != "時") this.timeType.text = "時";
							this._timeColor.ApplyColorIndex = _kRed;
						}
					}
					else if(tmpMinutes > 0) {
						if(tmpMinutes != this._minutes) {
							// 時は分に移行
							this._minutes = tmpMinutes;
							this.timeValue.text = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_TimeNum),this._minutes.ToString());

							if(this.timeType.text != "分") this.timeType.text = "分";
							this._timeColor.ApplyColorIndex = _kRed;
						}
					}
				}
				#endregion
			}
			#endregion
			
			/// <summary>
			/// The values 0 to 2 are passed to SortManager and cycled by the (sort + 1) % 3 step in
			/// ProcessMain.
			/// </summary>
			private enum PresentBoxSort {
				_kDay  = 0,
				_kIchu,
				_kItem,
			}

			#region 変数
			UILabel                       _coinNum;
			UILabel                       _diskNum;

			MenuGameObject                _menu       = null;
			MenuGameObject                _scrollView = null;

			MenuButtonObject               _panelSort;
			MenuButtonObject               _btnSwitch;
			MenuButtonObject               _btnGet;
			MenuButtonObject               _btnAll;

			GameObject                    _titleObject		     = null;

			List<GameObject>              _scrollChild		     = null;

			LabelAttachString _sortLabel;

			/// <summary>
			/// Set only by the success callback of PresentGetConect and cleared before each
			/// request.
			/// </summary>
			GetPresentData _itemRes = null;
			/// <summary>
			/// Keyed by box_no as text, the same keys used by _obj, _createKeys and the box list.
			/// </summary>
			Dictionary<string,PresentBoxListData> _pbList = null;
			List<PresentBoxListData>              _endGTData = null;
			Dictionary<string,itemObject>     _obj  = null;

			ScrollViewCustom                 _scrollviewCustom       = null;
			GameObject                       _partsObj02             = null;
			List<string>                     _createKeys             = null;
			/// <summary>
			/// Keys of the rows built by CallCreate since the last ScrollViewCreate.
			/// </summary>
			List<string>                     _listDisplayObjectKey   = null;
			GameObject                       _gameScrollBar          = null;

			/// <summary>
			/// These four flags are one-shot requests raised by buttons or ItemGet and cleared by
			/// ProcessMain once handled.
			/// </summary>
			bool _windowOpen   = false;
			bool _getItem      = false;
			bool _itemOnlyAllGet = false;
			bool _itemAllGet = false;

			/// <summary>
			/// Key of the single entry marked by ItemGet.
			/// </summary>
			string _getItemKey = null;

			byte _nowSort      = 0;
			byte _nowSortOrder = 0;

			UIDragScrollView _dragScrollView    = null;
			BoxCollider      _scorollBoxCollider = null;

			uint _coin {
				get { return DataManager.userStatus.coin; }
			}

			/// <summary>
			/// The sum is cast to ushort, which keeps only its low 16 bits; a total of 70000 would
			/// show as 4464.
			/// </summary>
			ushort _disk {
				get { return (ushort)(DataManager.userStatus.disc_free + DataManager.userStatus.disc_purchase); }
			}
			#endregion
		}



	}
}
