/*
 * Runs the network calls behind a scout draw, a tutorial step and the present box, then handles
 * server errors, the card-slot limit check, the single-card result panel and the scout card list
 * screen. Each connect coroutine raises the download stop flag and forces any active connection
 * closed frame by frame. Only then does it show the connecting indicator and send its request.
 * Success callbacks end the network and start the next scene, and failures go through ErrorAct. A
 * scout result is written into _nowData, which CreateCardImage reads for the title styling and
 * ConfirmList.actIn reads for the growth flag. ConfirmList fills a scroll view from card master
 * data and loads icon textures one per mainProcess call through a queue that SetIcon fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Common.Scroll;
using Common.RapData;

namespace Scenes.Menu.SubMenu.Scout
{
	public partial class Scout : SubMenuCommon
	{
		#region フィールド

		/// <summary>
		/// Holds the latest scout result. The success action in ScoutResultConnect fills it,
		/// CreateCardImage reads data from it, and ConfirmList.actIn consumes growthGetLE.
		/// </summary>
		private class ScoutNowData
		{
			public ScoutNowData()
			{
			}

			//スカウト内容
			public int resultGetCount { get; set; }
			/// <summary>
			/// Replaced with the ScoutData passed to ScoutResultConnect on each successful result.
			/// </summary>
			public ScoutData data { get; set; }
			public int count { get; set; }
			public int consumption { get; set; }
			public ScoutConsumptionType type { get; set; }
			/// <summary>
			/// Set to true when a result contains a card that was not owned before and has rarity 7
			/// or more. ConfirmList.actIn resets it to false after requesting the review message.
			/// </summary>
			public bool growthGetLE { get; set; }
		}

		#endregion

		#region 接続メソッド

		/// <summary>
		/// 結果画面への接続
		/// </summary>
		/// <returns>コルーチン</returns>
		/// <param name="data_">Data.</param>
		/// <param name="count_">Count.</param>
		/// <param name="type_">Type.</param>
		/// <param name="consume_">Consume.</param>
		private IEnumerator ScoutResultConnect(ScoutData data_, byte count_, ScoutConsumptionType type_, int consume_)
		{
			//DLタイマを止める
			_dlTexManager.stopProcess = true;

			// Waits one frame after raising stopProcess before touching the network.
			yield return null;

			//ネットワーク関連のコンポーネントがアクティブだったら無効にしてネットワークを切る
			while (NetworkManager.isNetworkActive())
			{
				// forceDisConnect is repeated every frame until isNetworkActive reports false, so
				// the new request only starts once the previous connection is gone.
				NetworkManager.forceDisConnect();
				yield return null;
			}

			//ローカル処理用共通アクション
			System.Action<GetItemInfoListData, GetItemInfoListData, ItemSaveInfoData> SsuccessComAct = (GetItemInfoListData iteminfo_, GetItemInfoListData rewardinfo_, ItemSaveInfoData itemsaveinfo_) =>
			{
				// Both result endpoints share this action. It stops the menu BGM, blocks touch,
				// rebuilds the per-card lists and stores the request parameters into _nowData.
				this.menuCommon.bgm.stop();

				//用意できるまでメニュー全体でタッチできないようにしておく
				NoTouchManager.noTouchEnable(true);

				// Cleared so each list lines up with the new result. _cardState and _newFlag gain
				// exactly one entry per received card, in key order.
				_rewardMaxKeyList.Clear();
				_newFlag.Clear();
				_cardState.Clear();

				// The loop below reads this list by the string keys "1" up to its count.
				_getCardList = iteminfo_.get_item_list;

				//カード所持枠のカード数を取得カード数込みで比較してはじめて越えているかどうかがわかるので
				_getCardDiff = DataManager.userCardMax() - (DataManager.userData.u_card.Count + _getCardList.Count) < 0;

				// Example: with 10 cards the keys "1" to "10" are read. The slot check above
				// compares owned plus received against the limit: with max 100, 95 owned and 10
				// received, 100 - 105 = -5 < 0, so _getCardDiff is true.
				for (int i = 1; i < _getCardList.Count + 1; i++)
				{
					// isHadCard is evaluated before dataUpdate, so _newFlag reflects ownership
					// before this draw.
					_cardState.Add(DataManager.cardIdToScoutState(_getCardList[i.ToString()].id.Value));
					_newFlag.Add(!DataManager.isHadCard(_getCardList[i.ToString()].id.Value));
					// One qualifying card is enough. The flag is never cleared inside this loop.
					if ((!DataManager.isHadCard(_getCardList[i.ToString()].id.Value)) && (DataManager.cardInfoM(_getCardList[i.ToString()].id.Value).rarity >= 7))
					{
						//成長限界に至ってはもう持たないとしているので1枚でも取得すればOK
						_nowData.growthGetLE = true;
					}
				}

				// The reward list may be null or empty, which the next check allows for.
				_getRewardList = rewardinfo_.get_item_list;

				// Only the keys of entries for which itemLimitCheck returns false are kept.
				if ((_getRewardList != null) && (_getRewardList.Any()))
				{
					//必要分のカードだけ取得してバリューの報酬情報はキーで一致する取得したカード情報と組み合わせて追加直前で再判定するから必要なし
					_rewardMaxKeyList.AddRange(_getRewardList.Where((KeyValuePair<string, ItemList> item) => { return !Util.itemLimitCheck(item.Value.type, item.Value.num, item.Value.id); }).Select(d_ => d_.Key));
				}

				//結果の獲得枚数を把握しそれによってシーンの状態も変わる
				_nowData.resultGetCount = itemsaveinfo_.u_card.Count;
				// Must stay after the loop. Updating first would make every received card count as
				// already owned, and the new flags and growth flag would be lost.
				DataManager.dataUpdate(itemsaveinfo_);

				// These parameters are only stored on success, so a failed request leaves the
				// previous _nowData untouched.
				_nowData.data = data_;
				_nowData.count = count_;
				_nowData.type = type_;
				_nowData.consumption = consume_;
			};

			//通信開始
			LoadingCtlManager.connectingDraw(true);

			//通常とステアップでアクセスが異なる
			if (data_.scout_type == 7)
			{
				// scout_type 7 goes to the step-up endpoint with the current stepcount. consume_
				// is cast to ushort, so only values from 0 to 65535 pass unchanged.
				NetworkManager.stepupResultAccess(new stepupResultRequest(data_.scout_id, data_.scout_distribution_id, (byte)data_.stepcount, (byte)type_, count_, (ushort)consume_), (stepupResultData bin) =>
				{
					// The effect-scene transition is started before the shared action updates the
					// data.
					StartCoroutine(SceneTrans(kScene.kEffect, false, true));
					//ローカル処理用共通アクション

					SsuccessComAct(bin.item_event_info, bin.reward_item_event_info, bin.item_save_info);
					// The stored step-up state is only replaced when stepcount is above zero.
					if (data_.stepcount > 0)
					{
						DataManager.userData.u_scout_stepup = bin.u_scout_stepup;
					}

					//通信終了
					LoadingCtlManager.connectingDraw(false);
					// Once end() runs, the wait loop at the bottom of this coroutine can finish.
					NetworkManager.end();
				}, (ErrorObject e_) =>
				{
					// Failures never reach SsuccessComAct. ErrorAct decides whether to retry, end
					// or leave for Title.
					ErrorAct(e_);
				});
			}
			else
			{
				// This is the regular endpoint. It passes no step count, and it routes to tutorial
				// step 5 instead of the effect scene while the tutorial is unfinished.
				NetworkManager.scoutResultAccess(new scoutResultRequest(data_.scout_id, data_.scout_distribution_id, count_, (byte)type_, (ushort)consume_), (ScoutResultData bin) =>
				{
					//独立させる
					StartCoroutine(DataManager.isTutorialEnd() ? SceneTrans(kScene.kEffect, false, true) : TutorialConnect(5));

					//ローカル処理用共通アクション
					SsuccessComAct(bin.item_event_info, bin.reward_item_event_info, bin.item_save_info);

					// ScoutFlagUpdate runs only for a draw with zero consumption.
					if (consume_ == 0)
					{
						DataManager.ScoutFlagUpdate();
					}

					//通信終了
					LoadingCtlManager.connectingDraw(false);
					NetworkManager.end();
				}, (ErrorObject e_) =>
				{
					ErrorAct(e_);
				});
			}

			// Keeps the coroutine alive until the request ends, so a caller that yields on it
			// resumes after the success or error path.
			while (NetworkManager.isNetworkActive())
			{
				yield return null;
			}
		}

		/// <summary>
		/// チュートリアル更新接続
		/// </summary>
		/// <param name="tutorialId_">Tutorial identifier.</param>
		/// <returns></returns>
		private IEnumerator TutorialConnect(byte tutorialId_)
		{
			//DLタイマを止める
			_dlTexManager.stopProcess = true;

			//ネットワーク関連のコンポーネントを無効にしてネットワークを切る
			do
			{
				// Unlike the other connect methods, this do-while calls forceDisConnect at least
				// once even when no connection is active.
				NetworkManager.forceDisConnect();
				yield return null;
			} while (NetworkManager.isNetworkActive());

			//通信開始
			LoadingCtlManager.connectingDraw(true);
			// Nothing waits after this call, so the coroutine ends as soon as the request is
			// issued.
			NetworkManager.tutorialAccess(new tutorialRequest(tutorialId_), (TutorialUpdateData bin) =>
			{
				//データ格納
				DataManager.dataUpdate(bin.item_save_info);
				// The user data counter and the DataManager counter are each advanced by one per
				// completed step.
				DataManager.userData.tutorial_id++;
				DataManager.tutorialId++;
				// Step 6 maps to kScene value 6 and every other step to value 1. For example, the
				// call with 5 from ScoutResultConnect transitions to (kScene)1.
				StartCoroutine(SceneTrans((kScene)(tutorialId_ != 6 ? 1 : 6), false, true));

				//通信終了
				LoadingCtlManager.connectingDraw(false);
				NetworkManager.end();
			}, (ErrorObject e_) =>
			{
				ErrorAct(e_);
			});
		}

		/// <summary>
		/// プレゼント情報取得
		/// </summary>
		/// <param name="fade_">If set to <c>true</c> fade_.</param>
		/// <returns></returns>
		private IEnumerator PresentBoxTrans(bool fade_)
		{
			// This uses the same stop-then-disconnect sequence as ScoutResultConnect before the
			// box request.
			_dlTexManager.stopProcess = true;

			yield return null;

			while (NetworkManager.isNetworkActive())
			{
				NetworkManager.forceDisConnect();
				yield return null;
			}

			LoadingCtlManager.connectingDraw(true);
			// On success the fetched u_box replaces the stored one before the PresentBox sub-scene
			// opens with the given fade flag.
			NetworkManager.boxInfoAccess((PresentBoxInfoResponseData data) =>
			{
				Sys.Log("プレゼントボックス情報取得完了！");
				DataManager.basicInfoData.user.u_box = data.u_box;

				//通信終了
				NetworkManager.end();
				// The indicator is hidden before the sub-scene change starts.
				LoadingCtlManager.connectingDraw(false);
				menuCommon.subSceneChange("PresentBox", fade_);

			}, (ErrorObject e) =>
			{
				ErrorAct(e);
			});
		}

		#endregion

		#region エラー処理メソッド

		/// <summary>
		/// サーバーから返ってきたエラーを処理する
		/// </summary>
		private void ErrorAct(ErrorObject e_)
		{
			// no stays null on every path, so the error windows below never get a No action.
			Action yes = null;
			Action no = null;

			// Error type 551 gets its own window. Its callback ends the network, leaves for Title,
			// re-enables touch and hides the indicator.
			if (e_.errorType == 551)
			{
				//カード数オーバー専用
				ErrorManager.openErrorWindow(e_, callback: () =>
				{
					NetworkManager.end();
					this.menuCommon.subSceneEndNextSceneIs("Title");
					NoTouchManager.noTouchEnable(false);
					LoadingCtlManager.connectingDraw(false);
				});
			}
			else
			{
				// Other errors branch on errorAction: 1 leaves for Title, 2 retries the request,
				// and 3 or any unknown value just closes the window.
				switch (ErrorManager.errorAction(e_))
				{
					case 1:     /* エラー表示、未対応エラーはTitleシーンのみでこれが発生することはないので、なにかするならタイトルに直に飛ばす必要あり */
						yes = () =>
						{
							NetworkManager.end();
							this.menuCommon.subSceneEndNextSceneIs("Title");
							NoTouchManager.noTouchEnable(false);
							LoadingCtlManager.connectingDraw(false);
						};
						ErrorManager.openErrorWindow(e_, yes, no);
						break;
					case 2:    /* リトライ */
						yes = () =>
						{
							// A retry does not release the touch block or the connecting
							// indicator. The retried request's own callbacks handle those.
							NetworkManager.retryIdentity();
						};
						ErrorManager.openErrorWindow(e_, yes, no);
						break;
					case 3:    /* エラー表示、ウインドウのしまるボタン可動時 */
					default:
						// The scene stays where it is, but the network is ended and touch and
						// indicator are restored.
						ErrorManager.openErrorWindow(e_, button00_: () =>
						{
							NetworkManager.end();
							NoTouchManager.noTouchEnable(false);
							LoadingCtlManager.connectingDraw(false);
						});
						break;
				}
			}
		}

		/// <summary>
		/// 所持カードがいっぱいならエラーとして処理続行不可とする
		/// </summary>
		/// <returns>問題がなければtrue</returns>
		public bool errorCheck(bool fade_ = false)
		{
			// Returns false when the owned count has reached the limit. For example, 100 cards
			// with a limit of 100 fails, while 99 passes.
			var ret = true;
			//所持枠を上限までいっぱい使っていたら取得失敗なので
			//結果画面への遷移をやめてアナウンスを表示する
			if (DataManager.userData.u_card.Count >= DataManager.userCardMax())
			{
				//contentWindow系の時点でタッチを無効にする
				NoTouchManager.noTouchEnable(true);
				// The result is returned right away while the window stays open, so the caller
				// must stop when it gets false.
				ret = false;
				// The first two callbacks open Member with memberJumpFlag 1 or 2, the third opens
				// Shop, and the last only re-enables touch.
				this.menuCommon.cardOverWindow(() =>
				{
					MemberRapData.memberJumpFlag = 1;
					this.menuCommon.subSceneChange("Member", fade_);
				}, () =>
				{
					MemberRapData.memberJumpFlag = 2;
					this.menuCommon.subSceneChange("Member", fade_);
				}, () =>
				{
					this.menuCommon.subSceneChange("Shop", fade_);
				}, () =>
				{
					NoTouchManager.noTouchEnable(false);
				});
			}

			return ret;
		}

		#endregion

		#region スカウト結果画面共通処理

		/// <summary>
		/// カード情報から画像名作り、ロードして該当するオブジェクトに張る
		/// </summary>
		/// <param name="cardid_">Cardid.</param>
		public void CreateCardImage(ushort cardid_)
		{
			// The panel is looked up by its full hierarchy path on every call.
			var tObject = GameObject.Find("Scout/UI Root Render/ReCamera/AnchorCenter/Render_CardImg");
			var tImageName = DataManager.cardIdTo512ImgFileName(cardid_);

			// The asset is loaded from whatever load2 returns for the file name, under that same
			// name, as a Texture2D.
			tObject.transform.FindChild("Ctrl_Card/Img_Card").GetComponent<UITexture>().mainTexture = ResourceManager.load2(tImageName).LoadAsset(tImageName, typeof(Texture2D)) as Texture2D;

			// Each label takes a string id from the character or card master record of cardid_,
			// with the offsets applied exactly as written.
			tObject.transform.FindChild("Ctrl_Info/Ctrl_Name/Label_ChrName").GetComponent<UILabel>().text = StringIchuManager.getString(DataManager.cardIdToCharaInfo(cardid_).chara_name_id);
			tObject.transform.FindChild("Ctrl_Info/Ctrl_Cv/Label_ChrCv").GetComponent<UILabel>().text = StringIchuManager.getString(DataManager.cardIdToCharaInfo(cardid_).profile_text_id + 1);
			tObject.transform.FindChild("Ctrl_Info/Ctrl_Illust/Label_Illustrator").GetComponent<UILabel>().text = StringIchuManager.getString(5000000 + DataManager.cardInfoM(cardid_).card_name_id);
			tObject.transform.FindChild("Ctrl_Info/Ctrl_Card/Label_CardName").GetComponent<UILabel>().text = StringIchuManager.getString(DataManager.cardInfoM(cardid_).card_name_id);

			string tTitleImageName = "Scout_Title";
			Color tFrontC;
			Color tShadowC;

			// Picks a title sprite suffix and gradient colours by scout type. For example, a
			// premium scout gives "Scout_Title2" with front (152,224,255) and shadow (17,102,162).
			// Unlisted types fall into the normal branch and get "Scout_Title3".
			switch ((ScoutType)_nowData.data.scout_type)
			{
				case ScoutType._kEvent:
				case ScoutType._kStepup:
					tTitleImageName += "1";
					tFrontC = new Color32(255, 182, 182, 255);
					tShadowC = new Color32(126, 6, 6, 255);
					break;
				case ScoutType._kPremium:
				case ScoutType._kCrown:
					tTitleImageName += "2";
					tFrontC = new Color32(152, 224, 255, 255);
					tShadowC = new Color32(17, 102, 162, 255);
					break;
				default:
				case ScoutType._kNormal:
					tTitleImageName += "3";
					tFrontC = new Color32(217, 255, 156, 255);
					tShadowC = new Color32(82, 179, 0, 255);
					break;
				case ScoutType._kRoyal:
					tTitleImageName += "4";
					tFrontC = new Color32(254, 167, 0, 255);
					tShadowC = new Color32(170, 25, 0, 255);
					break;
				case ScoutType._kBadge:
					tTitleImageName += "5";
					tFrontC = new Color32(226, 213, 254, 255);
					tShadowC = new Color32(55, 14, 161, 255);
					break;
			}

			tObject.transform.FindChild("Ctrl_Info/Title").GetComponent<UISprite>().spriteName = tTitleImageName;
			tObject.transform.FindChild("Ctrl_Info/Label_Title").GetComponent<UILabel>().gradientBottom = tFrontC;
			tObject.transform.FindChild("Ctrl_Info/Label_Title").GetComponent<UILabel>().effectColor = tShadowC;
			// The title text uses the scout's explanation id, except for scout_type 99, which
			// always uses 27115.
			tObject.transform.FindChild("Ctrl_Info/Label_Title").GetComponent<UILabel>().text = StringIchuManager.getString((uint)(_nowData.data.scout_type != 99 ? _nowData.data.scout_explanation_id : 27115));
		}
		#endregion

		#region 共通関数

		/// <summary>
		/// ウィンドウタイプ:12のウィンドウを作る（プロフィールイラスト取得ウィンドウは処理が特殊のため使用しない）
		/// </summary>
		/// <param name="windowName_">Window name.</param>
		/// <param name="titleName_">Title name.</param>
		/// <param name="windowBody_">Window body.</param>
		/// <param name="yes_">Yes.</param>
		/// <param name="no_">No.</param>
		/// <param name="close_">Close.</param>
		private void window12Create(string windowName_, string titleName_, string windowBody_, Action yes_, Action no_ = null, Action close_ = null)
		{
			//二重タッチ対策
			var noTouch = false;

			// Touch stays blocked while the window is open. Only the No path re-enables it here,
			// so after Yes the re-enable is left to yes_ or what it starts.
			NoTouchManager.noTouchEnable(true);

			WindowManager.boxOpenId12(windowName_, titleName_, windowBody_, WindowManager.scrollType.kScroll03, new Dictionary<int, Action>
			{
				{
				WindowManager.kBtnYes,() =>
				{
					// noTouch is captured by both button closures, so only the first press of
					// either button acts and later presses are ignored.
					if (!noTouch)
					{
						noTouch = true;
						// yes_ is called without a null check, so callers must always pass it.
						yes_();
						WindowManager.close(windowName_);
					}
				}
				},
				{
				WindowManager.kBtnNo,() =>
				{
					if (!noTouch)
					{
						noTouch = true;
						if (no_ != null)
						{
							no_();
						}
						NoTouchManager.noTouchEnable(false);
						WindowManager.close(windowName_);
					}
				}
				}
			}, () =>
			{
				// close_ is optional and runs from the window's own close callback.
				Sys.Log("終了処理");
				if (close_ != null)
				{
					close_();
				}
			});
		}

		/// <param name="type_">Type.</param>
		/// <param name="consumption_">Consumption.</param>
		private bool OverItemsExists(ScoutConsumptionType type_, int consumption_)
		{
			// Compares the balance for the chosen currency with the cost. For example, 3 tickets
			// against a cost of 5 returns false. Unlisted consumption types always return false.
			switch (type_)
			{
				case ScoutConsumptionType.kDisc:
					return (DataManager.userStatus.disc_total() >= consumption_);
				case ScoutConsumptionType.kTicket:
					return (DataManager.userStatus.scout_ticket >= consumption_);
				case ScoutConsumptionType.kPoint:
					return DataManager.userStatus.friend_point >= consumption_;
				case ScoutConsumptionType.kBadge:
					// The badge count is widened to long before the comparison.
					return (long)(DataManager.userStatus.badge) >= consumption_;
				case ScoutConsumptionType.kPaidDisk:
					return DataManager.userStatus.disc_purchase >= consumption_;
				default:
					return false;
			}
		}

		#endregion

		#region サブシーンステート

		/// <summary>
		/// スカウトメインクラス
		/// </summary>
		private sealed partial class ConfirmList : IScout
		{
			/// <summary>
			/// _confirmScroll is the card list panel anchored top left, and _confirmProperty is the
			/// sort and info panel anchored top right.
			/// </summary>
			MenuGameObject _confirmScroll;
			MenuGameObject _confirmProperty;

			ConfirmData _confirmData;
			ScrollViewControl _svControl;
			
			/// <summary>
			/// _iconNameList and _iconTargetList are parallel queues. SetIcon appends to both and
			/// mainProcess removes the head of both together.
			/// </summary>
			List<string> _iconNameList;
			List<UITexture> _iconTargetList;
			/// <summary>
			/// Holds every texture target that ever got a placeholder, without duplicates, so
			/// actOut can clear their textures.
			/// </summary>
			List<UITexture> _removeTexList;

			//テクスチャをインスタンスに保存する
			Dictionary<string, Texture> _texCache;

			/// <summary>
			/// 参照元を差し込む
			/// </summary>
			/// <value>The root.</value>
			public Scout root { get; set; }

			/// <summary>
			/// 初期化、Awake相当の処理
			/// </summary>
			public void awake()
			{
				//ステートデータの生成
				_confirmData = new ConfirmData();

				//オブジェクトモデルの生成
				_confirmScroll = new MenuGameObject
				(
					"Scout/" + MenuCmnConst.kAnchorLeftTop + "/Scout_List_New",
					new List<string>
					{
					"Cmn_Slide01_Off",
					"Cmn_Slide01_In",
					"Cmn_Slide01_Out",
					}
				);

				Util.getCreateLinkObject().SetRe(500, Util.getChild(_confirmScroll.gameObj, "Ctrl_ScrollView/Scroll View/Ctrl_Link"), true);

				// When the scroll view copies one slot object to another, the texture and its
				// shader are copied together.
				_svControl = new ScrollViewControl(_confirmScroll, (GameObject from, GameObject that) =>
				{
					that.GetComponent<UITexture>().mainTexture = from.GetComponent<UITexture>().mainTexture;
					that.GetComponent<UITexture>().shader = from.GetComponent<UITexture>().shader;
				});

				//オブジェクトの構築
				var panel01 = Util.getChild(_confirmScroll.gameObj, "Link_Panel/Scout_ListPanel01");
				// Panel 01 is shown first and panel 02 hidden. The two tab buttons below swap
				// them.
				var panel02 = Util.getChild(_confirmScroll.gameObj, "Link_Panel/Scout_ListPanel02");

				panel01.SetActive(true);
				panel02.SetActive(false);

				Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(_confirmScroll.gameObj, "Ctrl_ScrollBar/Ctrl_UpBtn")).clickAction(() =>
					{
						_svControl.scroll(true);
					});

				Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(_confirmScroll.gameObj, "Ctrl_ScrollBar/Ctrl_Down")).clickAction(() =>
					{
						_svControl.scroll(false);
					});

				// Each tab switch sets the rarity tab, rebuilds the view, re-initialises the
				// scroll view with the new count, and resets the position to the top.
				Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(_confirmScroll.gameObj, "Link_Panel/Scout_ListPanel01/Ctrl_Tab/Ctrl_Tab02")).clickAction(() =>
					{
						panel01.SetActive(false);
						panel02.SetActive(true);
						//スクロールを更新させる
						_confirmData.tab = ConstManager.rare.kSR;
						_confirmData.viewUpdate();
						_svControl.init(_confirmData.view.Count, callback, true);
						_svControl.PosReset();
					});
								
				Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(_confirmScroll.gameObj, "Link_Panel/Scout_ListPanel02/Ctrl_Tab/Ctrl_Tab01")).clickAction(() =>
					{
						panel01.SetActive(true);
						panel02.SetActive(false);
						//スクロールを更新させる
						_confirmData.tab = ConstManager.rare.kLR;
						_confirmData.viewUpdate();
						_svControl.init(_confirmData.view.Count, callback, true);
						_svControl.PosReset();

					});
				
				//オブジェクトモデルの生成
				_confirmProperty = new MenuGameObject
					(
						"Scout/" + MenuCmnConst.kAnchorRightTop + "/Scout_ScoutProperty",
						new List<string>
						{
							"Cmn_Slide02_Off",
							"Cmn_Slide02_In",
							"Cmn_Slide02_Out",
						}
						);

				var sortToggle = Util.getChild(_confirmProperty.gameObj, "Ctrl_PanelSort/Ctrl_BtnSort/Btn_Sort_0");
				sortToggle.GetComponent<UISprite>().spriteName = "Scout_BtnSort_1";
				// The button flips sortOrder between 0 and 1, rebuilds the list, and updates the
				// sprite and the sort label to match.
				Util.getComponentToObject<MenuButtonClickAction>(sortToggle).clickAction(() =>
							 {
								 //専用アクションを実行する
								 _confirmData.sortOrder = (byte)(_confirmData.sortOrder == 1 ? 0 : 1);
								 _confirmData.viewUpdate();
								 _svControl.init(_confirmData.view.Count, callback, true);
								 sortToggle.GetComponent<UISprite>().spriteName = (_confirmData.sortOrder == 1) ? "Scout_BtnSort_1" : "Scout_BtnSort_2";
								 Util.getChildComp<LabelAttachString>(_confirmProperty.gameObj, "Ctrl_PanelSort/SortPanel/LabelS_Sort").StringId = _confirmData.GetSortStringId();
							 });

				// 絞り込みウィンドウ
				Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(_confirmProperty.gameObj, "Ctrl_Btn04")).clickAction(() =>
				{
					// Touch is blocked before the sort window coroutine starts on root.
					NoTouchManager.noTouchEnable(true);
					ResidentCueManager.clickPlay();
					root.StartCoroutine(SortWindow());
				});
				
				Util.getChildComp<LabelAttachString>(_confirmProperty.gameObj, "Ctrl_PanelSort/SortPanel/LabelS_Sort").StringId = _confirmData.GetSortStringId();
				Util.getChildComp<LabelAttachString>(_confirmProperty.gameObj, "Ctrl_PanelSort/SortPanel/LabelS_Sort").enabled = true;

				// The icon queues and cache are created empty here. They are refilled during use
				// and cleared again in actOut.
				_iconNameList = new List<string>();
				_iconTargetList = new List<UITexture>();
				_removeTexList = new List<UITexture>();
				_texCache = new Dictionary<string, Texture>();
			}

			/// <summary>
			/// 戻る処理
			/// </summary>
			public void backAction()
			{
				// Back first closes an open card info panel. Only when none is open does it return
				// to the select scene.
				if (root._mcCradInfo.IsActive())
				{
					root._mcCradInfo.InfoOut("Out", () =>
					{
					});
				}
				else
				{
					root.StartCoroutine(root.SceneTrans(kScene.kSelect, false, false));
				}
			}

			/// <summary>
			/// 初期位置を決める
			/// </summary>
			public void init()
			{
				// Both panels start in their out state until uiIn plays them in.
				Action<MenuGameObject> setup = (MenuGameObject target_) =>
				{
					//閉じておき
					PlayOut(target_);
				};

				setup(_confirmScroll);
				setup(_confirmProperty);
			}

			/// <summary>
			/// 読み込み待ちのアイコン画像を1件ずつ読み込んで設定する
			/// </summary>
			/// <returns>The process.</returns>
			public IEnumerator mainProcess()
			{
				// Handles at most one queued icon per call, and yields one frame either way.
				if (_iconNameList.Count > 0 && _iconTargetList.Count > 0)
				{
					// If the head target appears again later in the queue, the head entry is
					// dropped without loading. For example, target A queued with "x" and then "y"
					// skips "x" on this call and loads "y" on the next.
					if (_iconTargetList.Count(d_ => d_ == _iconTargetList.First()) > 1)
					{
						_iconNameList.RemoveAt(0);
						_iconTargetList.RemoveAt(0);
					}
					else
					{
						var name = _iconNameList.First();
						_iconNameList.RemoveAt(0);
						var target = _iconTargetList.First();
						_iconTargetList.RemoveAt(0);

						// Each texture name is loaded once and then served from _texCache until
						// actOut clears it.
						if (!_texCache.ContainsKey(name))
						{
							_texCache.Add(name, ResourceManager.load2(name).LoadAsset(name, typeof(Texture2D)) as Texture2D);
						}

						target.mainTexture = _texCache[name];
						// This hides the loading indicator that SetIcon showed on the target.
						LoadingCtlManager.connectingLightDraw(target.gameObject, false);
						yield return null;
					}
				}
				else
				{
					yield return null;
				}
			}

			/// <summary>
			/// 画像をセットする
			/// </summary>
			/// <param name="setIconName_">Set icon name.</param>
			/// <param name="target_">Target.</param>
			private void SetIcon(string setIconName_, UITexture target_)
			{
				// A cached name is applied at once. Otherwise the target gets the indicator and a
				// placeholder texture and waits in the queue for mainProcess.
				if(_texCache.ContainsKey(setIconName_))
				{
					target_.mainTexture = _texCache[setIconName_];
				}
				else
				{
					LoadingCtlManager.connectingLightDraw(target_.gameObject, true);
					//画像の読み込みタイミングによって画像の表示状態が変わるのでようにする
					//表示系をOFFで表示しないようにした場合二回目以降の画像設定前にアナウンス強制OFFすると表示できない
					target_.enabled = true;
					target_.mainTexture = Resources.Load("Data/Img/Card01/Card01_000_000") as Texture;
					_iconNameList.Add(setIconName_);
					_iconTargetList.Add(target_);
					if(!_removeTexList.Contains(target_))
					{
						_removeTexList.Add(target_);
					}
				}
			}

			/// <summary>
			/// 初期化終了処理、Destroy相当
			/// </summary>
			public void terminate()
			{
			}

			/// <summary>
			/// 登場アクション
			/// </summary>
			/// <returns></returns>
			public IEnumerator actIn()
			{
				// i counts candidate cards so that the loop yields one frame after every 6 of
				// them.
				int i = 0;

				// The master list is rebuilt from all card master records each time the screen
				// enters.
				_confirmData.mastar.Clear();
				_confirmData.view.Clear();

				var wait = new WaitForEndOfFrame();

                // Material and mob characters are skipped. Only rarity 5 or 7 cards with a start
                // date are considered, and a card is added only once that time is reached.
                foreach (var data_ in DataManager.lowFrequencyData.m_card.Values)
                {
                    //必要分のカードだけ取得する
                    //素材キャラとモブキャラは除外する
                    if ((DataManager.cardIdToCharaInfo(data_.card_id).material_chara_flag == 1) ||
                        (DataManager.cardIdToCharaInfo(data_.card_id).mob_chara_flag == 1))
                    {
                        continue;
                    }

                    switch (data_.rarity)
                    {
                        case 5:
                        case 7:
                            if (data_.nominate_scout_start_date != null)
                            {
                                if (TimeManager.isOverMilliSecond(data_.nominate_scout_start_date.Value))
                                {
                                    _confirmData.mastar.Add(data_);
                                }
                                //多すぎて飽和しないように
                                if (++i > 5) { i = 0; yield return wait; }
                            }
                            break;

                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        default:
                            break;
                    }
                }

                root.menuCommon.oneLineInfoPlay("ConfirmList", () =>
				{
				});

				// The crown balance is shown in the property panel.
				Util.getChildComp<UILabel>(_confirmProperty.gameObj, "Ctrl_Info01/LabelS_IchuValue").text = DataManager.userStatus.crown.ToString();

                //スクロールがあるのでさらに1フレーム待つ
				yield return null;
				
				//必要なスロット数を数えてScrollViewControlを初期化
				_confirmData.viewUpdate();
				//View側のデータソースを渡してスクロールさせる
				_svControl.init(_confirmData.view.Count, callback, false);

				//1フレーム分は待たないと　カードの並びが変わることがある
				yield return null;

				// Scrolling updates are turned on only after the view was initialised and a frame
				// has passed.
				_svControl.scrollupdate = true;
				_svControl.PosReset();

				//成長限界のGet時フラグチェック
				if(root._nowData.growthGetLE)
				{
					root._nowData.growthGetLE = false;
					Sys.Log("GrowthMessageフラグ");
					DataManager.growthMessageReviewRequest("GM_ScoutListReview", false);
				}

				yield return null;
			}

			/// <summary>
			/// スタートアクション
			/// </summary>
			/// <returns></returns>
			public IEnumerator uiIn()
			{
				// Both panels are played in together, and scrolling is re-enabled in case it was
				// off.
				root.PlayAnimation(_confirmScroll, "In", "In");
				root.PlayAnimation(_confirmProperty, "In", "In");

				//スクロールさせるために有効化しておき
				_svControl.scrollupdate = true;
				
				yield return null;
			}

			/// <summary>
			/// 終了アクション
			/// </summary>
			public IEnumerator actOut()
			{
				// Pending icon loads are dropped and the cache emptied, so the next entry loads
				// its textures again.
				_iconNameList.Clear();
				_iconTargetList.Clear();
				_texCache.Clear();

				//GameObject.Destroyは破棄コールがあるまで寝てるから無理にしても画像は解放しないと
				for(int i=0; i<_removeTexList.Count; i++)
				{
					((UITexture)_removeTexList[i]).mainTexture = null;
				}
				// The textures on every placeholder target were set to null first, and only then
				// is the tracking list emptied.
				_removeTexList.Clear();

				yield return null;
			}

			/// <summary>
			/// 退場アクション
			/// </summary>
			/// <returns></returns>
			public IEnumerator uiOut()
			{
				// 一覧と情報を下げ、カード詳細が開いていれば閉じる
				PlayOut(_confirmScroll);
				// The card info panel is closed along with the two panels if it is still open.
				PlayOut(_confirmProperty);
				if (root._mcCradInfo.IsActive())
				{
					root._mcCradInfo.InfoOut("Out");
				}
				yield return null;
			}
		}

		#endregion

	}
}
