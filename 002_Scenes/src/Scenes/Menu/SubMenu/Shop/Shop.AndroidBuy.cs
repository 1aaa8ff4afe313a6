/*
 * Runs the shop's purchase screens: the Android disc purchase, the flow that opens the shop with a
 * guardian-consent step, the result windows with analytics, and the purchase of member-slot
 * extensions. An Android purchase goes from a server pre-check that returns a token, to the
 * AndroidPlugin, to polling until the plugin stops syncing, then to sending each receipt and
 * signature to the server and consuming the returned token. Network callbacks and error-window
 * buttons write shared fields (_androidToken, the success, failure and consume flags,
 * shopTitleBackFlag), and shopBuyDiscForAndroid reads and resets them. Each network coroutine
 * waits while Net.isNetworkActive, then while its error window is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using PrideRia;
using Scenes.Common;
using com.adjust.sdk;

using ICM = LSE.enStr;
using MenuCmn = Scenes.Menu.CommonMenu.MenuCmn;
using Net = Scenes.Common.NetworkManager;
using DM = Scenes.Common.DataManager;
using Err = Scenes.Common.ErrorManager;
using WM = Scenes.Common.WindowManager;
using ED = Common.Data.Server;
using RQ = Common.Network.Request;
using scType = Scenes.Common.WindowManager.scrollType;
using Common.Define;

namespace Scenes.Menu.SubMenu.Shop
{
	/// <summary>
	/// ショップ
	/// </summary>
	public sealed partial class Shop : SubMenuCommon
	{
		#region variable
		/// <summary>
		/// Runs one Android purchase from start to finish, with touch blocked and the connecting
		/// indicator shown. The success window opens only when no receipt call set the failure flag
		/// and the last consume returned true. The three flags are cleared after every run, whether
		/// or not the pre-check succeeded, so the next purchase starts clean.
		/// </summary>
		public IEnumerator shopBuyDiscForAndroid(string product_, ushort productId_, bool bonus_)
		{
			NoTouchManager.noTouchEnable(true);
			LoadingCtlManager.connectingDraw(true);
			Sys.Log("shopBuyDiscForAndroid Start");

			//　購入確認アクセス
			yield return StartCoroutine(shopBuyCheckAndroidAccess(product_, productId_));
			// Only the pre-check's success callback sets this flag, so when the pre-check fails
			// the plugin is never called.
			if (_shopBuyCheckAndroidSuccess)
			{
				//　AndroidPlugin初期呼び出し
				AndroidPlugin androidPlugin = new AndroidPlugin();
				// Passes the product string and the token stored by the pre-check to the plugin.
				// The next coroutine waits until the plugin's IsSync returns false.
				androidPlugin.SetBuy(product_, _androidToken);
				//　課金成功後、Android課金が終了している事を見る処理
				yield return StartCoroutine(shopBuyAndroidIsSync(androidPlugin));
				//　成功してのデータ渡し、向こう側に消費のお願い
				yield return StartCoroutine(receiptCheckAndroid(androidPlugin));
				//　失敗フラグ（こちらに来ることがあるという例）と課金トークンを消費成功しているかを見る。
				if (!_shopBuyAndroidBadSuccess && _androidBoolToken)
				{
					SetDiscNum(0);
					discBuySuccess(bonus_);
				}
			}
			// 現在確認しているのか
			_shopBuyCheckAndroidSuccess = false;
			// 失敗フラグ（こちらに来ることがあるという例）
			_shopBuyAndroidBadSuccess = false;
			// トークン消費が出来たか
			_androidBoolToken = false;


			//　戻る許可処理
			if (shopTitleBackFlag)
			{
				// An error-window button set this flag, so the sub scene ends toward Title, and
				// the flag is cleared so it cannot fire a second time.
				menuCommon.subSceneEndNextSceneIs("Title");
				shopTitleBackFlag = false;
			}
			// Input and the indicator are released here on both the success path and the failure
			// path.
			NoTouchManager.noTouchEnable(false);
			LoadingCtlManager.connectingDraw(false);
			yield return 0;
		}

		/// <summary>
		/// Sends the pre-check request built from the product id (the second constructor argument
		/// is false) and stores the returned token in _androidToken. The callbacks run
		/// asynchronously, so the coroutine polls the network state and then handles any error that
		/// is left over.
		/// </summary>
		public IEnumerator shopBuyCheckAndroidAccess(string product_, ushort prodcutId_)
		{
			Sys.Log("shopBuyCheckAndroidAccess Start");

			ErrorObject err = null;
			
			var androidRequest = new RQ.shopBuyCheckForAndroidRequest(prodcutId_, false);
			NetworkManager.shopBuyCheckForAndroidAccess(androidRequest, success_ =>
			{
				Sys.Log("Android購入前チェック　成功");

				_androidToken = success_.token;

				_shopBuyCheckAndroidSuccess = true;
				Net.end();
			}, failed_ =>
			{
				Sys.Log("Android購入前チェック　失敗");

				err = failed_;
				Action action = null;
				action = () =>
				{
					Net.retryIdentity();
				};
		
				// For error action 2 a window opens with Net.retryIdentity as its action, and err
				// is cleared so the handling below skips it. For any other action the session ends
				// and err is kept for that handling.
				if (ErrorManager.errorAction(err) == 2)
				{
					ErrorManager.openErrorWindow(err, action);
					err = null;
				}
				else
				{
					Net.end();
				}
			}, www_ => { });
	
			// Yields one frame at a time while the network manager reports it is active.
			while (Net.isNetworkActive())
			{
				yield return 0;
			}

			// エラーウィンドウ とりあえず閉じる
			Action button01 = null;
			// button01 is the only code that clears this flag. The wait loop below therefore holds
			// the coroutine until that button runs. The button also sets shopTitleBackFlag, which
			// the caller acts on.
			bool openErrWindowFlag = false;
			button01 = () =>
			{
				shopTitleBackFlag = true;
				openErrWindowFlag = false;
			};
			if(err != null)
			{
				openErrWindowFlag = true;
				// NONEXISTENT and IRREGULAR_TIMING_ERROR pass button01 as the second argument, and
				// TIME_IS_OVER_ERROR passes it as the fifth. Any other type falls through to
				// errorAction: code 1 uses button01 and code 4 passes no actions.
				if (err.errorType == (int)Shop.ERROR.NONEXISTENT)
				{
					Sys.Log("Shop.cs 準備中です");
					ErrorManager.openErrorWindow(err, button01);
				}
				else if (err.errorType == (int)Shop.ERROR.TIME_IS_OVER_ERROR)
				{
					ErrorManager.openErrorWindow(err, null, null, null, button01);
				}
				else if (err.errorType == (int)Shop.ERROR.IRREGULAR_TIMING_ERROR)
				{
					ErrorManager.openErrorWindow(err, button01);
				}
				else
				{
					//　onlyを発動させない
					switch (Err.errorAction(err))
					{
						case 1:
							ErrorManager.openErrorWindow(err, button01);
							break;
						case 4:
							ErrorManager.openErrorWindow(err, null,null,null, null);
							break;
					}
				}
			}
			while (openErrWindowFlag)
			{
				yield return 0;
			}
		}

		public IEnumerator shopBuyAndroidIsSync(AndroidPlugin androidPlugin_)
		{
			Sys.Log("shopBuyAndroidIsSync Start");
			// Polls once per frame with no time limit.
			while (androidPlugin_.IsSync())
			{
				yield return 0;
			}
		}

		/// <summary>
		/// When the plugin reports a purchase, reads the receipt count and one combined string,
		/// then splits that string into a purchase part and a signature part. Each receipt is then
		/// sent to the server in turn, and the coroutine waits for each send to finish before the
		/// next.
		/// </summary>
		public IEnumerator receiptCheckAndroid(AndroidPlugin androidPlugin_)
		{
			Sys.Log("receiptCheckAndroid Start");

			//　購入確認＋同期処理
			if (androidPlugin_.IsPurchase())
			{
				int receiptCount = androidPlugin_.PurchaseCount();
				Sys.Log(receiptCount);

				string kakin = androidPlugin_.GetPurchase();
				string syomei = kakin;

				Sys.Log("//////////////////////");

				// The purchase part is the text between the first "#{" and the next "#". Removing
				// it from the whole string leaves the text that the signature part is cut from. If
				// a delimiter is missing, GetBetweenStrings may return its whole input.
				string purchaseStr = GetBetweenStrings("#{", "#", kakin);
				syomei = kakin.Replace(purchaseStr, string.Empty);

				string signatureStr = GetBetweenStrings("#{", "}", syomei);
				kakin = purchaseStr;
				// Backslashes are stripped so the entry keys searched for below match plain
				// quotes.
				kakin = kakin.Replace("\\", string.Empty);
				syomei = signatureStr;
				Sys.Log("/-/-/-/-/--/-//");

				Sys.Log("/-/-/-/-/--/-//");
				Sys.Log(syomei);
				
				Sys.Log("/*-*-/*-/*-//*-/*-/*--*//*-/*-/*-/////");
				Sys.Log("//////////////////////");

				// The count is decremented before use, so the indices run from count-1 down to 0.
				// For example, a count of 3 looks up the keys "2", then "1", then "0".
				while (receiptCount > 0)
				{
					receiptCount--;

					// The purchase entry ends at the next "}" and the signature ends at the next
					// quote, because GetBetweenStrings searches for the end marker only after the
					// key.
					string kakin_ = GetBetweenStrings("\"" + receiptCount.ToString() + "\":\"", "}", kakin);
					string syomei_ = GetBetweenStrings("\"" + receiptCount.ToString() + "\":\"", "\"", syomei);

					Sys.Log("!!!!!!!!!!!!!!!");
					Sys.Log("");
					Sys.Log(receiptCount);
					Sys.Log("");
					Sys.Log("!----------!");
					Sys.Log(syomei_);
					Sys.Log("!!!!!!!!!!!!!!!");

					// The "}" is appended again because GetBetweenStrings leaves out the end
					// marker.
					yield return StartCoroutine(shopBuyAndroidAccess(kakin_ + "}", syomei_));
				}
			}

			yield return true;
		}

		/// <summary>
		/// Sends one receipt and its signature. On success the disc status is updated, the present
		/// box is updated when bonus_flag is 1, and the returned purchase token is consumed through
		/// a new AndroidPlugin. With several receipts, _androidBoolToken holds the last consume
		/// result, and _shopBuyAndroidBadSuccess stays set once any call fails, because only the
		/// caller resets them.
		/// </summary>
		public IEnumerator shopBuyAndroidAccess(string purchase_data_, string signature_)
		{
			Sys.Log("shopBuyAndroidAccess Start");
			
			ErrorObject err = null;
			
			var androidRequest = new RQ.shopBuyForAndroidRequest(purchase_data_, signature_);
			_bonusFlag = false;

			NetworkManager.shopBuyForAndroidAccess(androidRequest, success_ =>
			{
				Sys.Log("Android購入開始　成功");

				DataManager.discUpdate(success_.u_status);

				if (success_.bonus_flag == 1)
				{
					DataManager.updatePresentBox(success_.u_box);
				}

				Sys.Log("tttttttooooooooookkkkkkkkkeeeeeeeeeennnnnnnn");
				Sys.Log("tttttttooooooooookkkkkkkkkeeeeeeeeeennnnnnnn");

				AndroidPlugin androidPlugin = new AndroidPlugin();
				_androidBoolToken =	androidPlugin.ConsumePuarchase(success_.purchase_token);

				Net.end();
			}, failed_ =>
			{
				err = failed_;
				Sys.Log("Android購入開始 失敗");

				Action action = null;
				action = () =>
				{
					Net.retryIdentity();
				};
				
				// This is the same retry rule as the pre-check: action 2 opens a retry window and
				// clears err.
				if (ErrorManager.errorAction(err) == 2)
				{
					ErrorManager.openErrorWindow(err, action);
					err = null;
				}
				else
				{
					// The failure flag is set only here, on a failure that is not retried. This is
					// what makes the caller skip the success window.
					Net.end();
					//登録のみ
					_shopBuyAndroidBadSuccess = true;
				}
			}, www_ => { });
			
			while (NetworkManager.isNetworkActive())
			{
				yield return 0;
			}

			// エラーウィンドウ とりあえず閉じる
			Action button01 = null;
			bool openErrWindowFlag = false;
			button01 = () =>
			{
				shopTitleBackFlag = true;
				openErrWindowFlag = false;
			};
			if(err != null)
			{
				openErrWindowFlag = true;
				// These branches match the pre-check's handling, plus a PARAMETER_ERROR branch
				// that also uses button01.
				if (err.errorType == (int)Shop.ERROR.NONEXISTENT)
				{
					Sys.Log("Shop.cs 準備中です");
					ErrorManager.openErrorWindow(err, button01);
				}
				else if (err.errorType == (int)Shop.ERROR.PARAMETER_ERROR)
				{
					Sys.Log("Shop.cs 無効な署名を受信しました");
					ErrorManager.openErrorWindow(err, button01);
				}
				else if (err.errorType == (int)Shop.ERROR.TIME_IS_OVER_ERROR)
				{
					ErrorManager.openErrorWindow(err, null, null, null, button01);
				}
				else
				{
					//　onlyを発動させない
					switch (Err.errorAction(err))
					{
						case 1:
							ErrorManager.openErrorWindow(err, button01);
							break;
						case 4:
							ErrorManager.openErrorWindow(err, null,null,null, null);
							break;
					}
				}

			}

			while (openErrWindowFlag)
			{
				yield return 0;
			}
		}


		/// <summary>
		/// Returns the text between the first str1 and the first str2 after it. For example, ("#{",
		/// "#", "x#{ab#c") finds start 1, removes 3 characters to leave "ab#c", finds "#" at 2, and
		/// returns "ab".
		/// </summary>
		public string GetBetweenStrings ( string str1, string str2, string orgStr )
		{
			int start;
			// orgStr's Length is read outside the try, so a null orgStr throws here instead of
			// falling back.
			int to = orgStr.Length;
			int index = str1.Length;

			// When str1 is absent, IndexOf gives -1 and the Remove below drops str1.Length-1
			// leading characters instead of throwing.
			start = orgStr.IndexOf ( str1 );
			string returnStr = string.Empty;

			try
			{
				// str1のIndex取得
				returnStr = orgStr.Remove ( 0, start + index );
				int itop = returnStr.IndexOf ( str2 );
				// When str2 is not found, Remove(-1) throws and the catch returns the whole
				// orgStr.
				returnStr = returnStr.Remove ( itop );
			}
			catch ( System.Exception )
			{
				return orgStr;
			}

			return returnStr;
		}



		/// <summary>
		/// UIButton類
		/// </summary>
		UIButton makeUIButton(GameObject object_, System.Action act_)
		{
			// Adds the UIButton component only if it is missing, so reusing the same object keeps
			// one component.
			if (object_.GetComponent<UIButton>() == null)
			{
				object_.AddComponent<UIButton>();
			}
			UIButton ub = object_.GetComponent<UIButton>();

			// Clearing onClick first keeps repeated calls from stacking handlers. The state colors
			// are set to white and the sprite names to empty, so pressing gives no visual change.
			ub.onClick.Clear();
			ub.hover = new Color(1, 1, 1);
			ub.disabledColor = new Color(1, 1, 1);
			ub.pressed = new Color(1, 1, 1);
			ub.pressedSprite = string.Empty;
			ub.normalSprite = string.Empty;
			EventDelegate.Add(ub.onClick, () => { act_(); });

			return ub;
		}
		#endregion

		/// <summary>
		/// Marks the buy screen as open, tracks the shop event with Adjust, and moves the top panel
		/// out unless subSceneChangeShop is set. It then waits for the animations, refreshes the
		/// product ids, and builds the scroll before any in-animation. Users aged 20 or over have
		/// input released at once. Everyone else gets the guardian-consent window first.
		/// </summary>
		private IEnumerator shopOpen()
		{
			NoTouchManager.noTouchEnable(true);
			
			shopBuyOpen = true;

			//Adjust
			AdjustEvent adjustShop = new AdjustEvent("ADJUST_EVENT_TOKEN_SHOP");
			Adjust.trackEvent(adjustShop);
						
			// 前画面をおろす処理
			if (!MenuCmn.subSceneChangeShop)
				PlayAnimation(_mgoShopTop, _kAnimationOut, _kAnimationOut, _kAnimationOff);
			while (!isAllAnmEnd())
			{
				yield return 0;
			}

			yield return StartCoroutine(shopProductIdUpdate());

			// The product-id update can set this flag through an error button. The coroutine then
			// goes to Title and stops here.
			if (shopTitleBackFlag)
			{
				menuCommon.subSceneEndNextSceneIs("Title");
				shopTitleBackFlag = false;
				yield break;
			}

			// スクロールが先にできたほうがよい。
			ScrollCreate();

			// ジャンプ先で処理しているので通りません。
			if(!_shopJump)
				PlayAnimation(_mgoShopBuy, _kAnimationIn, _kAnimationIn, _kAnimationOn);

			_boolBuyDisc = true;

			if (DM.isUserAge20Over())
			{
				shopBuyOpen = false;
				NoTouchManager.noTouchEnable(false);
			}
			else
			{
				string bodyAgree = StringIchuManager.getString(ICM.MenuCommon_Common_GuardianConsent_Window);
				string titleAgree = StringIchuManager.getString(ICM.MenuCommon_Common_GuardianConsent_WindowTitle);
				bool btnNoFlag = false;
				// btnNoFlag is captured by the lambdas and set only by the No button. The end
				// lambda reads it to choose between NoAgree and releasing input.
				WindowManager.boxOpenId12(_kWindowKey, titleAgree, bodyAgree, scType.kScroll01, new Dictionary<int, Action>()
				{
					{ WindowManager.kBtnYes, () => { _boolBuyDisc = true;WindowManager.close(_kWindowKey);} },
					{ WindowManager.kBtnNo, () => { btnNoFlag = true; WindowManager.close(_kWindowKey); } }
				},
				() =>
				{
					if (btnNoFlag)
					{
						NoAgree();
					}
					else
					{
						shopBuyOpen = false;
						NoTouchManager.noTouchEnable(false);
					}
					Sys.Log("終了処理");
				},
				null
				);
			}

			yield return 0;
		}

		/// <summary>
		/// お母さんの許可を得ずに押しちゃった．の処理
		/// </summary>
		void NoAgree()
		{
			// Shows the consent-required window, and its end lambda starts agreeNoAnim to back out
			// of the buy screen.
			string body = StringIchuManager.getString(ICM.MenuCommon_Common_GetConsent_Window);
			string title = StringIchuManager.getString(ICM.MenuCommon_Common_GuardianConsent_WindowTitle);
			WindowManager.boxOpenId02("agree", title,  body, scType.kScroll01, new Dictionary<int, Action>() 
			{ 
				{
					WindowManager.kBtnCenterOk,
					() => { WindowManager.close("agree"); }
				}
			},
			() => 
			{
				StartCoroutine (agreeNoAnim());
			},
			null
			);
			// _boolBuyDisc is cleared as soon as the window opens, not when it closes.
			_boolBuyDisc = false;
		}

		/// <summary>
		/// Reverses shopOpen: moves the buy panel out, waits for the animations, clears
		/// shopBuyOpen, brings the top panel back in, and releases input.
		/// </summary>
		IEnumerator agreeNoAnim()
		{
			// 前画面をアウトする処理
			PlayAnimation(_mgoShopBuy, _kAnimationOut);
			while (!isAllAnmEnd())
			{
				yield return 0;
			}
			shopBuyOpen = false;

			PlayAnimation(_mgoShopTop, _kAnimationIn);

			// 汎用
			NoTouchManager.noTouchEnable(false);

			Sys.Log("終了処理");
			yield return 0;
		}

		/// <summary>
		/// ディスク数がオーバー時
		/// </summary>
		public void discBuyLimitOver()
		{

			// Shows the limit window. In this method, only its end lambda releases input.
			string body = StringIchuManager.getString(ICM.Shop_Shop_LimitOver_Window);
			string title = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitNG_WindowTitle);
			WindowManager.boxOpenId12(_kWindowKey, title, body, scType.kScroll01, new Dictionary<int, Action>() 
			{ 
				{
					WindowManager.kBtnCenterOk,
					() => { WindowManager.close(_kWindowKey); }
				}
			},()=> 
			{ 
				// 汎用
				NoTouchManager.noTouchEnable(false);

				Sys.Log("終了処理");
			},
			null
			);

		}

		/// <summary>
		/// ディスク積みの処理をキャンセル
		/// </summary>
		public void discBuyCancel()
		{

			// Shows the cancel window, and input is released when the window ends.
			string body = StringIchuManager.getString(ICM.MenuCommon_Common_PurchaseCancel_Window);
			string title = StringIchuManager.getString(ICM.Api_code_Error_WindowTite_010);
			WindowManager.boxOpenId02(_kWindowKey, title, body, scType.kScroll01, new Dictionary<int, Action>()
			{
				{ 
					WindowManager.kBtnCenterOk,
					() => { WindowManager.close(_kWindowKey);}
				}
			}, () => 
			{ 
				// 汎用
				NoTouchManager.noTouchEnable(false);

				Sys.Log("終了処理");
			},
			null
			);

		}

		/// <summary>
		/// ディスク積み終わった時
		/// </summary>
		public void discBuySuccess(bool bonus_ = false)
		{

			// Plays the purchase sound and shows the result window. The count shown is the new
			// disc total minus oldDiscNum. For example, 10 before and 15 after gives "5". A
			// difference of 0 falls back to buyDiscAdd.
			ResidentCueManager.commonSeStop();
			ResidentCueManager.commonSePlay(SOUND_COMMON.PURCHASE);

			newDiscNum = DataManager.userStatus.disc_total();
			ushort subDiskNum = (ushort)(newDiscNum - oldDiscNum);

			string[] shopWord = new string[2] { "aa", string.Empty };
			if (subDiskNum != 0 )
			{
				shopWord[0] = subDiskNum.ToString();
			}
			else
			{
				shopWord[0] = buyDiscAdd.ToString();
			}
			// The bonus flag picks the bonus text. Both texts get shopWord, whose second entry is
			// empty.
			string body = !bonus_ ? StringIchuManager.getString(ICM.MenuCommon_Common_Purchase_Window).replaceMulti(shopWord)
					: StringIchuManager.getString(ICM.MenuCommon_Common_PurchaseBonus_Window).replaceMulti(shopWord);
			string title = StringIchuManager.getString(ICM.MenuCommon_Common_PurchaseCheck_WindowTitle);

			WindowManager.boxOpenId02(_kWindowKey, title, body, scType.kScroll01, new Dictionary<int, Action>() 
			{ 
				{
					WindowManager.kBtnCenterOk,
					() => { WindowManager.close(_kWindowKey); }
				}
			},
			() => 
			{
				// 汎用
				NoTouchManager.noTouchEnable(false);

				Sys.Log("終了処理");
			},
			null
			);

			// Products are sorted by sort_no and searched for the first one whose num equals
			// buyDiscAdd. If none matches, the method returns before any analytics are sent.
			var sortList = from re in DataManager.nowValidProduct.Values
						   orderby re.sort_no
						   select re;
			var ll = new List<ED.Common.ProductListData>();
			foreach (var re in sortList)
			{
				ll.Add(re);
			}

			ED.Common.ProductListData[] tmpLLArr = new ED.Common.ProductListData[ll.Count];
			ll.CopyTo(tmpLLArr, 0);
			int layNum = 0;

			for (; layNum < tmpLLArr.Length; layNum++)
			{
				if (buyDiscAdd == tmpLLArr[layNum].num)
				{
					break;
				}
			}
			if (layNum >= tmpLLArr.Length) return;
			Sys.Log(tmpLLArr[layNum].num);
			Sys.Log(tmpLLArr[layNum].price);
			//Adjust
			if (tmpLLArr[layNum].num == 1)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_1", tmpLLArr[layNum].price);
			}
			else if (tmpLLArr[layNum].num == 5)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_5", tmpLLArr[layNum].price);
			}
			else if (tmpLLArr[layNum].num == 16)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_16", tmpLLArr[layNum].price);
			}
			else if (tmpLLArr[layNum].num == 33)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_33", tmpLLArr[layNum].price);
			}
			else if (tmpLLArr[layNum].num == 52)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_52", tmpLLArr[layNum].price);
			}
			else if (tmpLLArr[layNum].num == 87)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_87", tmpLLArr[layNum].price);
			}
			else if (tmpLLArr[layNum].num == 143)
			{
				adjustPurchase("ADJUST_EVENT_TOKEN_PURCHASE_143", tmpLLArr[layNum].price);
			}
			DataManager.GrowthPushTrackEvent("Payment", tmpLLArr[layNum].price.ToString());

		}

		/// <summary>
		/// Sends an Adjust event for the given token, with the price as revenue in JPY.
		/// </summary>
		private void adjustPurchase(string token_, double price_)
		{
			AdjustEvent adjustPurchase = new AdjustEvent(token_);
			adjustPurchase.setRevenue(price_, "JPY");
			Adjust.trackEvent(adjustPurchase);

		}


		/// <summary>
		/// アイチュウ枠拡張購入
		/// </summary>
		public void extendMemberBuy()
		{
			// Blocks input and asks for confirmation, with _disc_total inserted into the text. Yes
			// starts shopMemberAccess and leaves input blocked for that coroutine. No releases
			// input.
			NoTouchManager.noTouchEnable(true);
			string body = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitUp_Window_New).replaceMulti(new string[] { _disc_total.ToString() });
			string title = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitUp_WindowTitle).replaceMulti(new string[] { _disc_total.ToString() });
			bool yesFlag = false;

			WindowManager.boxOpenId12(_kWindowKey, title, body, scType.kScroll01, new Dictionary<int, Action>() 
			{
				{ WindowManager.kBtnYes, () => { yesFlag = true; WindowManager.close(_kWindowKey); } },
				{ WindowManager.kBtnNo, () => { WindowManager.close(_kWindowKey);} }
			},
			() =>
			{
				if (yesFlag)
				{
					// 通信処理に入る
					Sys.Log("kExtendConnect Start");
					StartCoroutine(shopMemberAccess());
					Sys.Log("kExtendConnect end");
				}
				else
				{
					NoTouchManager.noTouchEnable(false);
				}
				Sys.Log("終了処理");
			},
			null
			);

		}



		/// <summary>
		/// アイチュウ拡張購入時処理
		/// </summary>
		public IEnumerator shopMemberAccess()
		{
			// Requests a member-slot extension. On success it copies the purchased discs, free
			// discs and card_max into the user status, then shows the new limit. It uses the same
			// wait-then-handle-error pattern as the purchase coroutines, with its own buttons.
			NoTouchManager.noTouchEnable(true);
			LoadingCtlManager.connectingDraw(true);

			ErrorObject err = null;
			bool openErrWindowFlag = false;

			Sys.Log("shopMemberAccess Start");
			NetworkManager.shopMemberAddAccess(success_ =>
			{
				Sys.Log("アイチュウ枠拡張処理　成功");
				DataManager.userData.u_status.disc_purchase = success_.u_status.disc_purchase;
				DataManager.userData.u_status.disc_free = success_.u_status.disc_free;
				DataManager.userData.u_status.card_max = success_.u_status.card_max;

				//　色々設定して飛ばす
				ushort addROMmemberMinus = (ushort)(_card_max + _card_max_album_reward);
				string[] extendWord = new string[2] { "aa", "bb" };
				ushort calcu = 5;
				extendWord[0] = (addROMmemberMinus - calcu).ToString();
				extendWord[1] = addROMmemberMinus.ToString();
				string body = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitUpOK_Window).replaceMulti(extendWord);
				string title = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitUpOK_WindowTitle).replaceMulti(extendWord);
				WindowManager.boxOpenId02(_kWindowKey, title, body, scType.kScroll01, new Dictionary<int, Action>()
				{
					{
						WindowManager.kBtnCenterOk,
						() => { WindowManager.close(_kWindowKey); }
					}
				},
				() =>
				{
					Sys.Log("終了処理");
					NoTouchManager.noTouchEnable(false);
				},
				null
				);

				SetDiscNum(0);
				Net.end();
			}, failed_ =>
			{
				Sys.Log("アイチュウ枠拡張処理　失敗");

				err = failed_;

				Action action = null;
				action = () =>
				{
					Net.retryIdentity();
				};

				if (ErrorManager.errorAction(err) == 2)
				{
					ErrorManager.openErrorWindow(err, action);
					err = null;
				}
				else
				{
					Net.end();
				}
			}, www_ => { });

			while (Net.isNetworkActive())
			{
				yield return 0;
			}

			// エラーウィンドウ とりあえず閉じる
			Action button01 = null;
			Action button03 = null;
			// button01 ends the sub scene toward Title, plays every panel and the character out,
			// and then releases input. button03 only clears the wait flag and releases input.
			button01 = () =>
			{
				menuCommon.subSceneEndNextSceneIs("Title");
				PlayAnimation(_mgoShopTop, _kAnimationOut, _kAnimationOff, _kAnimationOut);
				PlayAnimation(_mgoShopBuy, _kAnimationOut, _kAnimationOff, _kAnimationOut);
				PlayAnimation(_mgoShopProperty, _kAnimationOut, _kAnimationOff, _kAnimationOut);
				menuCommon.Charactor01.play(_kAnimationOut);
				menuCommon.subSceneEndNextSceneIs("Title");
				openErrWindowFlag = false;
				// 汎用
				NoTouchManager.noTouchEnable(false);
			};
			button03 = () =>
			{
				openErrWindowFlag = false;
				NoTouchManager.noTouchEnable(false);
			};
			Sys.Log("--err Check--");
			if (err != null)
			{
				Sys.Log("err : " + err);
				Sys.Log("err.errorType : " + err.errorType);
				openErrWindowFlag = true;
				// DISK_SHORT uses button03. LIMIT_OVER_ERROR opens its own "ExtendError" window,
				// whose end lambda calls button03. TIME_IS_OVER_ERROR and error actions 1 and 4
				// use button01.
				if (err.errorType == (int)Shop.ERROR.DISK_SHORT)
				{
					Sys.Log("Shop.cs ディスク不足");
					ErrorManager.openErrorWindow(err, null, null, null, button03);
				}
				else if (err.errorType == (int)Shop.ERROR.LIMIT_OVER_ERROR)
				{
					Sys.Log("Shop.cs 上限に達しています");

					#region 変更申請ウィンドウ
					string body = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitNG_Window);
					string title = StringIchuManager.getString(ICM.Shop_Shop_IchuMember_LimitNG_WindowTitle);
					WindowManager.boxOpenId02("ExtendError", title, body, scType.kScroll01, new Dictionary<int, Action>() 
					{ 
						{
							WindowManager.kBtnCenterOk,
							() => { WindowManager.close("ExtendError"); }
						}
					},
						() =>
						{
							Sys.Log("ExtendError終了処理");
							button03();
						},
					null
					);
					#endregion
				}
				else if (err.errorType == (int)Shop.ERROR.TIME_IS_OVER_ERROR)
				{
					ErrorManager.openErrorWindow(err, null, null, null, button01);
				}
				else
				{
					// カードの増加に失敗しましてみたいな奴
					//　onlyを発動させない
					switch (Err.errorAction(err))
					{
						case 1:
							ErrorManager.openErrorWindow(err, null, null, null, button01);
							break;
						case 4:
							ErrorManager.openErrorWindow(err, null, null, null, button01);
							break;
					}
				}

			}

			while (openErrWindowFlag)
			{
				yield return 0;
			}

			// The indicator is hidden only after any error window has cleared the wait flag. On
			// success, the result window's end lambda releases input.
			LoadingCtlManager.connectingDraw(false);
		}


	}
}
