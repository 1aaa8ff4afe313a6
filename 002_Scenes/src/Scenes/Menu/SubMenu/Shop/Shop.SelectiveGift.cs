/*
 * Runs the selective gift ticket screen inside the shop: opening it, listing the user's owned and
 * currently active tickets in a recycled scroll view, sorting or reversing that list, and stepping
 * back between the ticket list, the per-ticket character selection and the card info view.
 * SelectiveGiftOpen loads master data, builds _viewlist with GifTickettList_Sort and hands it to
 * GiftScrollCreate, whose scroll view calls CallCreateScrollViewData for each row. Each row's
 * button calls OpenSelectiveGift_IchuSelect. _sceneStatus (_kTop, _kIchuSelect, _kIchuInfo)
 * records which view is up, and BackSelectiveGift and TerminateSelectiveGift use it to decide what
 * to undo. The sort button and toggle are rebound for the list by SetSortBtn and for character
 * selection by OpenSelectiveGift_IchuSelect, so every return to the list calls SetSortBtn again.
 * NoTouchManager blocks input while transitions animate.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PrideRia;
using UnityEngine;

using static LSE;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Data.Server;
using Common.Scroll;


namespace Scenes.Menu.SubMenu.Shop
{
	// シーン
	public sealed partial class Shop : SubMenuCommon
	{
		#region マカロンオープン
		/// <summary>
		/// Shows the loading indicator, requests event bingo data for _eventId, copies the three
		/// colour counts into _userMacaroon on success, then yields each frame while NetworkManager
		/// reports activity before hiding the indicator. A caller can yield on this coroutine to
		/// wait for the counts.
		/// </summary>
		private IEnumerator UserMacaroonUpdate()
		{
			// ローディング表示
			Scenes.Common.LoadingCtlManager.connectingDraw(true);

			// マカロンデータ取得
			NetworkManager.eventBingoGetDataAccess(

				// リクエスト生成
				new global::Common.Network.Request.eventBingoGetDataRequest(this._eventId),

				// 成功コールバック
				(global::Common.Data.Server.EventBingoData bin) =>
				{
					this._userMacaroon._Blue = bin.u_event_bingo.kumacaron_blue;
					this._userMacaroon._Red = bin.u_event_bingo.kumacaron_red;
					this._userMacaroon._Yellow = bin.u_event_bingo.kumacaron_yellow;
					// Ends the request once the counts are copied; the wait loop below keeps
					// yielding for as long as isNetworkActive returns true.
					NetworkManager.end();
				},

				// エラーコールバック
				(ErrorObject error_) =>
				{
					// Failures go to NetworkError and _userMacaroon keeps its previous values.
					this.NetworkError(error_);
				},

				null
			);
			
			// ネットワーク処理が終了するまで待ちます
			while (NetworkManager.isNetworkActive()) yield return 0;
		
			// ローディング非表示
			Scenes.Common.LoadingCtlManager.connectingDraw(false);
		}
		#endregion


		/// <summary>
		/// True only on the frame a press is released. When any touch exists, only the first touch
		/// is checked for the Ended phase; otherwise the result is whether mouse button 0 was
		/// released this frame.
		/// </summary>
		private bool IsTouchScreen ()
		{
			bool touch = false;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch(0).phase == TouchPhase.Ended;
			} else {
				touch = Input.GetMouseButtonUp(0);
			}
			return touch;
		}

		#region SelectiveGift
		/// <summary>
		/// Input stays blocked from the first line until the list panels have finished animating
		/// in.
		/// </summary>
		private IEnumerator SelectiveGiftOpen()
		{
			NoTouchManager.noTouchEnable(true);
			_sceneStatus = GiftSceneType._kTop;
			menuCommon.character.torkEnd();
			Util.getChildComp<UISprite>(_goTitle, "Title").spriteName = _kShopTitle_SelectiveGift;
			_selectiveGiftInfoData = DataManager.basicInfoData.master.m_go_ticket_exchange;
			_selectiveGiftDetailData = DataManager.basicInfoData.master.m_go_ticket_exchange_detail;
			// Starts true whenever ticket info exists; GifTickettList_Sort can only turn it false,
			// when no ticket is both owned and in period, and GiftScrollCreate then shows the
			// placeholder instead of rows.
			_isReplaceable = (_selectiveGiftTicketInfo != null);
			// Every open starts in normal order, so SetSortPanel below shows the unreversed
			// sprite.
			_isReverse = false;
			// Started, not awaited, so announcements are registered in parallel with the panel
			// animations.
			StartCoroutine(OneLineSetting());
			_boolSelectiveGift = true;
			if (!MenuCmn.subSceneChangeShop)
			{
				PlayAnimation(_mgoShopTop, _kAnimationOut, _kAnimationOff);
				PlayAnimation(_mgoShopProperty, _kAnimationOut, _kAnimationOut);
			}
			// The character's exit animation depends on its current state: In, On or MoveR use
			// Out, while MoveL or MoveIn use MoveOut. In any other state it is left alone.
			if (menuCommon.Charactor01.isAnmSts(_kAnimationIn) || menuCommon.Charactor01.isAnmSts(_kAnimationOn) || menuCommon.Charactor01.isAnmSts(_kAnimationMoveR))
			{
				PlayAnimation(menuCommon.Charactor01, _kAnimationOut);
			}
			else if (menuCommon.Charactor01.isAnmSts(_kAnimationMoveL) || menuCommon.Charactor01.isAnmSts(_kAnimationMoveIn))
			{
				PlayAnimation(menuCommon.Charactor01, _kAnimationMoveOut);
			}
			// Child lookups and the list build happen only after the old panels have fully
			// animated out.
			while (!isAllAnmEnd())
			{
				yield return 0;
			}

			// These paths must match the prefab; if a child is missing, FindChild returns null and
			// the following member access throws.
			_sortBtn = _mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_BtnSwitch").gameObject;
			_sortToggle = _mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_PanelSort/Ctrl_BtnSort").gameObject;
			_sortPanel = _mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_PanelSort/Ctrl_BtnSort/Panel").GetComponent<UISprite>();
			_sortLabel = _mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_PanelSort/PanelSort/Label_Sort").GetComponent<UILabel>();
			// Must run before GifTickettList_Sort because that method reads _nowSort, which is
			// reset to All on every open.
			SetSortPanel(Sort._kAll);

			_viewlist = this.GifTickettList_Sort();

			// Binds the sort button and toggle to the ticket-list handlers.
			SetSortBtn();
			GiftScrollCreate(_viewlist);
			_mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_Info").gameObject.SetActive(false);
			PlayAnimation(_mgoShopSelectiveGiftTop, _kAnimationIn);
			PlayAnimation(_mgoShopSelectiveGiftMenu, _kAnimationIn);
			PlayAnimation(menuCommon.announcePanel, _kAnimationIn);
			while (!isAllAnmEnd())
			{
				yield return 0;
			}
			NoTouchManager.noTouchEnable(false);
		}

		/// <summary>
		/// Rebuilds the ticket scroll view. Obj_02 is shown only when there is nothing to list. The
		/// parts dictionary and link object are registered once, on the first call. The row count
		/// comes from _viewlist, not list_, so every caller assigns _viewlist first.
		/// </summary>
		private void GiftScrollCreate (List<ShopSelectiveGiftInfo> list_)
		{
			GameObject obj2 = Util.getChild(_scrollviewSelectiveGift.gameObject, "Parts/Obj_02");
			obj2.SetActive(!_isReplaceable);

			if (!_scrollviewSelectiveGift.isExistsPartsData)
			{
				Dictionary<byte, GameObject> dictionary = new Dictionary<byte, GameObject>();
				dictionary.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, Util.getChild(_scrollviewSelectiveGift.gameObject, _kScrollViewPartsPath));
				GameObject gameObject2 = Util.getChild(_scrollviewSelectiveGift.gameObject, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
				_scrollviewSelectiveGift.setData(dictionary, gameObject2);
			}
			if (!_isReplaceable)
			{
				// With nothing to list, the existing rows are destroyed and the view is disabled
				// below.
				_scrollviewSelectiveGift.destruct();
			}
			else
			{
				_scrollviewSelectiveGift.init(_viewlist.Count);
				_scrollviewSelectiveGift.create(true);
			}
			_scrollviewSelectiveGift.enabled = _isReplaceable;
			_scrollviewSelectiveGift.isUpdateEnabled = _isReplaceable;
		}

		/// <summary>
		/// Stops the current announcement, waits three frames, registers both announcement texts
		/// under keys that later code plays by name, waits one more frame, then plays the list
		/// announcement.
		/// </summary>
		private IEnumerator OneLineSetting ()
		{
			base.menuCommon.oneLineInfoStop(null);
			yield return 0;
			yield return 0;
			yield return 0;
			base.menuCommon.oneLineInfoEntry(new Dictionary<string, string>
			{
				{
					"SelectiveGift_Top",
					StringIchuManager.getString(enStr.Shop_Shop_Announce_GorgeousTicket)
				},
				{
					"SelectiveGift_IchuSelect",
					StringIchuManager.getString(enStr.Shop_Shop_Announce_GorgeousTicket_SelectChr)
				}
			}, null);
			yield return 0;
			base.menuCommon.oneLineInfoPlay("SelectiveGift_Top", delegate
			{
			}, null);
		}

		/// <summary>
		/// Binds two handlers. The sort button opens a window with three choices, each resetting
		/// _nowSort, rebuilding and recreating the list, then closing the window. The toggle flips
		/// the order in place.
		/// </summary>
		private void SetSortBtn ()
		{
			Common.Util.getComponentToObject<MenuButtonClickAction>(this._sortBtn).clickAction(delegate
			{
				NoTouchManager.noTouchEnable(true);
				string wndId = "Shop_SelectiveSort";
				string message = PrideRia.StringManager.GetInstance().getString(12516u);
				object unityObject = Resources.Load("Data/UI/Shop/Shop_LinkWinM_01");
				GameObject linkWindow = unityObject as GameObject;
				int num = 2;
				// Only the window entry keyed 1 is given an action, which closes the window. The
				// next delegate re-enables touch.
				WindowManager.boxOpenId11(wndId, message, linkWindow, (WindowManager.scrollType)num, new Dictionary<int, Action>
				{

					{
						1,
						delegate
						{
							WindowManager.close("Shop_SelectiveSort");
						}
					}
				}, delegate
				{
					NoTouchManager.noTouchEnable(false);
				}, null);
				// The three choice buttons are looked up right after boxOpenId11 returns, so this
				// relies on the window body existing by then.
				MenuButtonClickAction component = Common.Util.getComponentToObject<MenuButtonClickAction>(WindowManager.bodyObject("Shop_SelectiveSort").transform.FindChild("Ctrl_BtnSort/Ctrl_Btn01").gameObject);
				MenuButtonClickAction component2 = Common.Util.getComponentToObject<MenuButtonClickAction>(WindowManager.bodyObject("Shop_SelectiveSort").transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject);
				MenuButtonClickAction component3 = Common.Util.getComponentToObject<MenuButtonClickAction>(WindowManager.bodyObject("Shop_SelectiveSort").transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject);
				component.clickAction(delegate
				{
					ResidentCueManager.clickPlay();
					Sys.Log("Sort:All");
					SetSortPanel(Sort._kAll);
					this._viewlist = this.GifTickettList_Sort();
					this.GiftScrollCreate(_viewlist);
					WindowManager.close("Shop_SelectiveSort");
				});
				component2.clickAction(delegate
				{
					ResidentCueManager.clickPlay();
					Sys.Log("Sort:Period");
					SetSortPanel(Sort._kPeriod);
					this._viewlist = this.GifTickettList_Sort();
					this.GiftScrollCreate(_viewlist);
					WindowManager.close("Shop_SelectiveSort");
				});
				component3.clickAction(delegate
				{
					ResidentCueManager.clickPlay();
					Sys.Log("Sort:Number");
					SetSortPanel(Sort._kNumber);
					this._viewlist = this.GifTickettList_Sort();
					this.GiftScrollCreate(_viewlist);
					WindowManager.close("Shop_SelectiveSort");
				});
			});
			// Reverses the current list in place instead of sorting it again. Because _isReverse
			// is flipped too, later rebuilds through GifTickettList_Sort keep the same direction.
			Common.Util.getComponentToObject<MenuButtonClickAction>(this._sortToggle).clickAction(delegate
			{
				ResidentCueManager.clickPlay();
				this._isReverse = !this._isReverse;
				this._viewlist.Reverse();
				this.GiftScrollCreate(this._viewlist);
				this._sortPanel.spriteName = ((!this._isReverse) ? "Shop_BtnSort_0" : "Shop_BtnSort_1");
			});
		}

		/// <summary>
		/// Stores the Sort value as a uint in _nowSort. That same number is used as the string id
		/// for the label, and it is the value GifTickettList_Sort compares against. The sprite
		/// shows the current _isReverse.
		/// </summary>
		private void SetSortPanel (Sort setSort_)
		{
			this._nowSort = (uint)setSort_;
			this._sortPanel.spriteName = ((!this._isReverse) ? "Shop_BtnSort_0" : "Shop_BtnSort_1");
			this._sortLabel.text = StringIchuManager.getString(this._nowSort);
		}

		/// <summary>
		/// Builds the display order. First it keeps tickets with count_ticket above zero whose
		/// master period is active, keyed by exchange id. It then orders them by id through a
		/// SortedDictionary, applies the count or end-date sort chosen by _nowSort with sort_no
		/// breaking ties, and finally reverses if _isReverse is set. With no qualifying ticket it
		/// returns an empty list and sets _isReplaceable false.
		/// </summary>
		private List<ShopSelectiveGiftInfo> GifTickettList_Sort ()
		{
			SortedDictionary<double, ShopSelectiveGiftInfo> sortedDictionary = new SortedDictionary<double, ShopSelectiveGiftInfo>();
			List<ShopSelectiveGiftInfo> list = new List<ShopSelectiveGiftInfo>();
			Dictionary<double, int> dictionary = new Dictionary<double, int>();
			Dictionary<string, ShopSelectiveGiftInfo> dictionary2 = new Dictionary<string, ShopSelectiveGiftInfo>();
			// Requires _selectiveGiftTicketInfo to be non-null; a null value throws here.
			using (Dictionary<string, ShopSelectiveGiftTicketInfo>.Enumerator enumerator = this._selectiveGiftTicketInfo.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, ShopSelectiveGiftTicketInfo> keyValuePair = enumerator.Current;
					bool flag2 = TimeManager.dayActive(this._selectiveGiftInfoData[keyValuePair.Value.go_ticket_exchange_id.ToString()].op_date, this._selectiveGiftInfoData[keyValuePair.Value.go_ticket_exchange_id.ToString()].ed_date);
					if (keyValuePair.Value.count_ticket > 0)
					{
						if (flag2)
						{
							// Keyed by the exchange id string, so Dictionary.Add throws
							// ArgumentException if two ticket entries share an id.
							dictionary2.Add(keyValuePair.Value.go_ticket_exchange_id.ToString(), this._selectiveGiftInfoData[keyValuePair.Value.go_ticket_exchange_id.ToString()]);
						}
					}
				}
			}
			if (dictionary2.Count<KeyValuePair<string, ShopSelectiveGiftInfo>>() == 0)
			{
				this._isReplaceable = false;
			}
			using (Dictionary<string, ShopSelectiveGiftInfo>.Enumerator enumerator2 = dictionary2.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					KeyValuePair<string, ShopSelectiveGiftInfo> keyValuePair2 = enumerator2.Current;
					// Repeated ids get fractional keys so both entries stay in the
					// SortedDictionary, in arrival order. For example, with id 5 seen three times,
					// the keys are 5, 5 + 0.1 × 1 = 5.1 and 5 + 0.1 × 2 = 5.2, and the counter for
					// 5 climbs to 3.
					if (sortedDictionary.ContainsKey((double)keyValuePair2.Value.go_ticket_exchange_id))
					{
						sortedDictionary.Add((double)keyValuePair2.Value.go_ticket_exchange_id + 0.1 * (double)dictionary[(double)keyValuePair2.Value.go_ticket_exchange_id], keyValuePair2.Value);
						Dictionary<double, int> dictionary3 = dictionary;
						Dictionary<double, int> dictionary4 = dictionary3;
						double key;
						double num = key = (double)keyValuePair2.Value.go_ticket_exchange_id;
						int num2 = dictionary4[key];
						dictionary3[num] = num2 + 1;
					}
					else
					{
						sortedDictionary.Add((double)keyValuePair2.Value.go_ticket_exchange_id, keyValuePair2.Value);
						dictionary.Add((double)keyValuePair2.Value.go_ticket_exchange_id, 1);
					}
				}
			}
			dictionary.Clear();
			dictionary = null;
			// Values of the SortedDictionary come out in ascending key order, so this is id order.
			// Any _nowSort other than the two compared below keeps it.
			list = sortedDictionary.Values.ToList<ShopSelectiveGiftInfo>();
			IOrderedEnumerable<ShopSelectiveGiftInfo> orderedEnumerable = null;
			// Ascending by the owned ticket count, read back from _selectiveGiftTicketInfo by id.
			// LINQ ordering is stable, and ThenBy(sort_no) settles equal counts.
			if (this._nowSort == 11034u)
			{
				orderedEnumerable = (from x in list
				orderby this._selectiveGiftTicketInfo[x.go_ticket_exchange_id.ToString()].count_ticket
				select x).ThenBy((ShopSelectiveGiftInfo x) => x.sort_no);
			}
			else if (this._nowSort == 11035u)
			{
				// Ascending by period end date, with sort_no breaking ties.
				orderedEnumerable = (from x in list
				orderby x.ed_date
				select x).ThenBy((ShopSelectiveGiftInfo x) => x.sort_no);
			}
			if (orderedEnumerable != null)
			{
				list = orderedEnumerable.ToList<ShopSelectiveGiftInfo>();
			}
			// Reversal runs after any sorting, so the reversed order is the exact mirror of the
			// sorted one.
			if (this._isReverse)
			{
				list.Reverse();
			}
			sortedDictionary.Clear();
			sortedDictionary = null;
			return list;
		}

		/// <summary>
		/// Per-frame work runs only while the character selection view is up; the list and card
		/// info views need none.
		/// </summary>
		private void processMain_SelectiveGift()
		{
			if (this._sceneStatus == GiftSceneType._kIchuSelect)
			{
				this.processMain_SelectiveGiftIchu();
			}
		}

		/// <summary>
		/// Steps back one level according to _sceneStatus. From _kTop it tears the screen down and
		/// returns to the shop. From _kIchuSelect it rebuilds the list and brings it back. From
		/// _kIchuInfo it closes card info and shows character selection again.
		/// </summary>
		private IEnumerator BackSelectiveGift()
		{
			switch (this._sceneStatus)
			{
			case GiftSceneType._kTop:
				this.TerminateSelectiveGift();
				this.SetSelectiveGiftTopIcon();
				PlayAnimation(menuCommon.Charactor01, _kAnimationMoveIn);
				PlayAnimation(this._mgoShopSelectiveGiftTop, _kAnimationOut);
				this._boolSelectiveGift = false;
				this._shopSelectiveGiftJump = false;
				break;
			case GiftSceneType._kIchuSelect:
				// The list is rebuilt before the panels leave, since counts may have changed
				// during selection. It uses the current _nowSort; the label is reset to All only
				// afterwards.
				this._viewlist = this.GifTickettList_Sort();
				this.GiftScrollCreate(_viewlist);
				PlayAnimation(this._mgoShopSelectiveGiftIchu, _kAnimationOut);
				PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationOut);
				while (!isAllAnmEnd())
				{
					yield return 0;
				}
				this.SetSortPanel(Sort._kAll);
				// Restores the list handlers, which OpenSelectiveGift_IchuSelect had replaced with
				// selection handlers.
				this.SetSortBtn();
				this.Terminate_ichuSelect();
				this._mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_Info").gameObject.SetActive(false);
				PlayAnimation(this._mgoShopSelectiveGiftTop, _kAnimationIn);
				PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationIn);
				this.menuCommon.oneLineInfoPlay("SelectiveGift_Top", delegate
				{
				}, null);
				this._sceneStatus = GiftSceneType._kTop;
				break;
			case GiftSceneType._kIchuInfo:
			{
				// Cleared by the callback InfoOut receives, so the loop below waits until that
				// callback has run and started the selection panels' animations.
				bool wait = true;
				Action ichupanelAnim = delegate
				{
					this.PlayAnimation(this._mgoShopSelectiveGiftIchu, _kAnimationIn);
					this.PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationIn);
					wait = false;
				};
				this._mcCradInfo.InfoOut(_kAnimationOut, ichupanelAnim);
				while (wait)
				{
					yield return 0;
				}
				while (!isAllAnmEnd())
				{
					yield return 0;
				}
				this._sceneStatus = GiftSceneType._kIchuSelect;
				break;
			}
			}
			yield break;
		}

		/// <summary>
		/// Leaves card info for either the ticket list (_kTop) or the shop top (_kShopTop). The
		/// callback passed to InfoOut prepares the target view, and the coroutine waits for that
		/// callback and then for every animation. Selection state is then terminated. For the shop
		/// top, the list and screen flags are also cleared before the shop panels animate in.
		/// </summary>
		private IEnumerator Cardinfo_To_TicketTop_ShopTop (GiftSceneType gotoScene_)
		{
			NoTouchManager.noTouchEnable(true);
			if (gotoScene_ != GiftSceneType._kTop && gotoScene_ != GiftSceneType._kShopTop)
			{
				Sys.Log("[ERROR：Shop] Transition unsupported");
			}
			else
			{
				bool wait = true;
				Action panelAnim = null;
				if (gotoScene_ == GiftSceneType._kShopTop)
				{
					PlayAnimation(menuCommon.announcePanel, _kAnimationOut);
					panelAnim = delegate
					{
						Util.getChildComp<UISprite>(_goTitle, "Title").spriteName = _kShopTitle_Top;
						wait = false;
					};
				}
				else
				{
					// Returning to the list: resets sort to All, rebinds the list handlers,
					// rebuilds and recreates the list, and replays the list announcement.
					panelAnim = delegate
					{
						SetSortPanel(Sort._kAll);
						SetSortBtn();
						this._sceneStatus = GiftSceneType._kTop;
						this._viewlist = this.GifTickettList_Sort();
						this.GiftScrollCreate(_viewlist);
						this._mgoShopSelectiveGiftMenu.gameObj.transform.FindChild("Ctrl_Info").gameObject.SetActive(false);
						PlayAnimation(this._mgoShopSelectiveGiftTop, _kAnimationIn);
						PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationIn);
						this.menuCommon.oneLineInfoPlay("SelectiveGift_Top", delegate
						{
						}, null);
						wait = false;
					};
				}
				this._mcCradInfo.InfoOut(_kAnimationOut, panelAnim);
				while (wait)
				{
					yield return 0;
				}
				while (!isAllAnmEnd())
				{
					yield return 0;
				}
				this.Terminate_ichuSelect();
				if (gotoScene_ == GiftSceneType._kShopTop)
				{
					if (this._viewlist != null)
					{
						this._viewlist.Clear();
						this._viewlist = null;
					}
					this._boolSelectiveGift = false;
					this._shopSelectiveGiftJump = false;
					PlayAnimation(menuCommon.Charactor01, _kAnimationMoveIn);
					PlayAnimation(this._mgoShopTop, _kAnimationIn);
				}
				while (!isAllAnmEnd())
				{
					yield return 0;
				}
				NoTouchManager.noTouchEnable(false);
			}
			yield break;
		}

		/// <summary>
		/// Tears down whichever view _sceneStatus names by starting its out-animations, without
		/// waiting for them. It then drops _viewlist, puts back the shop title sprite, hides the
		/// title object and clears both screen flags.
		/// </summary>
		private void TerminateSelectiveGift ()
		{
			this.menuCommon.oneLineInfoStop(null);
			switch (this._sceneStatus)
			{
			case GiftSceneType._kTop:
				this.PlayAnimation(this._mgoShopSelectiveGiftTop, _kAnimationOut);
				this.PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationOut);
				this.PlayAnimation(this.menuCommon.announcePanel, _kAnimationOut);
				break;
			case GiftSceneType._kIchuSelect:
				this.PlayAnimation(this._mgoShopSelectiveGiftIchu, _kAnimationOut);
				this.PlayAnimation(this._mgoShopSelectiveGiftMenu, _kAnimationOut);
				this.Terminate_ichuSelect();
				break;
			case GiftSceneType._kIchuInfo:
				this._mcCradInfo.InfoOut(_kAnimationOut, null);
				this.Terminate_ichuSelect();
				break;
			}
			if (this._viewlist != null)
			{
				this._viewlist.Clear();
				this._viewlist = null;
			}
			Util.getChildComp<UISprite>(this._goTitle, "Title").spriteName = _kShopTitle_Top;
			this._goTitle.SetActive(false);
			this._boolSelectiveGift = false;
			this._shopSelectiveGiftJump = false;
		}

		/// <summary>
		/// Returns true, and shows nothing, while the user's card count is below
		/// DataManager.userCardMax(). At or above it, touch is blocked, the card overflow window
		/// opens and false is returned. The first two callbacks switch to the Member scene with
		/// jump flag 1 or 2, the third goes back to the shop top, and only the fourth re-enables
		/// touch. fade_ is passed through to subSceneChange.
		/// </summary>
		public bool errorCheck (bool fade_ = false)
		{
			bool result = true;
			if (DataManager.userData.u_card.Count >= DataManager.userCardMax())
			{
				NoTouchManager.noTouchEnable(true);
				result = false;
				this.menuCommon.cardOverWindow(delegate
				{
					global::Common.RapData.MemberRapData.memberJumpFlag = 1;
					menuCommon.subSceneChange("Member", fade_, true);
				}, delegate
				{
					global::Common.RapData.MemberRapData.memberJumpFlag = 2;
					menuCommon.subSceneChange("Member", fade_, true);
				}, delegate
				{
					StartCoroutine(Cardinfo_To_TicketTop_ShopTop(GiftSceneType._kShopTop));
				}, delegate
				{
					NoTouchManager.noTouchEnable(false);
				});
			}
			return result;
		}

		/// <summary>
		/// Finds the scroll view by a path rooted at this object's name, sets it up as a vertical
		/// cycling view, and registers the row callbacks. It must run before GiftScrollCreate,
		/// which relies on _scrollviewSelectiveGift being set.
		/// </summary>
		private void SetScrollViewSelectiveGift ()
		{
			string path = base.gameObject.name + "/UI Root/UICamera/AnchorLeftTop/Shop_Gorgeous_List";
			this._scrollviewSelectiveGift = Util.getComponentToObject<ScrollViewCustomRebuilding>(GameObject.Find(path));
			this._scrollviewSelectiveGift.initialize(ScrollViewCustomRebuilding.typeVertical.kCycle);
			GameObject baseObject = Util.getChild(this._scrollviewSelectiveGift.gameObject, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
			this._scrollviewSelectiveGift.setBaseObject(baseObject, 1000, true);
			this._scrollviewSelectiveGift.callCreate = new Action<GameObject, int>(this.CallCreateScrollViewData);
			this._scrollviewSelectiveGift.callBefore = new Func<int, byte>(this.CallCreateScorllViewBefore);
		}

		/// <summary>
		/// Fills a row for _viewlist[index_]: the name, the end date formatted "yyyy/M/d H:mm"
		/// followed by "まで", and the owned count followed by "枚". Rows are reused, so the button's
		/// old onClick is cleared before a new EventDelegate is added. That delegate calls
		/// OpenSelectiveGift_IchuSelect by name with parameters set in its declared order: detail
		/// dictionary, id, name, count.
		/// </summary>
		private void CallCreateScrollViewData (GameObject obj_, int index_)
		{
			Util.getChildComp<UILabel>(obj_, "LabelS_TicketName").text = this._viewlist[index_].go_ticket_exchange_name;
			Util.getChildComp<UILabel>(obj_, "Ctrl_Period/LabelS_PeriodTime").text = this._viewlist[index_].ed_date.ToString("yyyy/M/d H:mm") + "まで";
			Util.getChildComp<UILabel>(obj_, "Ctrl_Possession/LabelS_PossessionValue").text = this._selectiveGiftTicketInfo[this._viewlist[index_].go_ticket_exchange_id.ToString()].count_ticket + "枚";
			GameObject gameObject = Util.getChild(obj_, "Ctrl_BtnGet");
			gameObject.GetComponent<UIWidget>().depth = -2;
			MenuButtonClickEventDelegate componentToObject = Util.getComponentToObject<MenuButtonClickEventDelegate>(gameObject);
			componentToObject.onClick.Clear();
			EventDelegate eventDelegate = new EventDelegate(this, "OpenSelectiveGift_IchuSelect");
			eventDelegate.parameters[0].value = this._selectiveGiftDetailData[this._viewlist[index_].go_ticket_exchange_id.ToString()];
			eventDelegate.parameters[1].value = this._viewlist[index_].go_ticket_exchange_id;
			eventDelegate.parameters[2].value = this._viewlist[index_].go_ticket_exchange_name;
			eventDelegate.parameters[3].value = this._selectiveGiftTicketInfo[this._viewlist[index_].go_ticket_exchange_id.ToString()].count_ticket;
			componentToObject.onClick.Add(eventDelegate);
		}

		/// <summary>
		/// Returns 1 for every index, so each row gets the same byte from the scroll view's
		/// callBefore.
		/// </summary>
		private byte CallCreateScorllViewBefore (int index_)
		{
			return 1;
		}

		/// <summary>
		/// Handles a row button press. If the ticket's master period is no longer active when
		/// clicked, it returns to title. Otherwise it resets the selection caches, stores the
		/// ticket id and count, loads every exchange entry into _exchangeData, starts
		/// OpenIchuSelect, and rebinds the sort button and toggle to the selection handlers.
		/// </summary>
		private void OpenSelectiveGift_IchuSelect (Dictionary<string, ShopSelectiveGiftExchangeInfo> info_, ushort ticketId_, string campaingnName_, int ticketNum_)
		{
			ResidentCueManager.clickPlay();
			if (!TimeManager.dayActive(DataManager.basicInfoData.master.m_go_ticket_exchange[ticketId_.ToString()].op_date, DataManager.basicInfoData.master.m_go_ticket_exchange[ticketId_.ToString()].ed_date))
			{
				StartCoroutine(forceTitleBack());
			}
			else
			{
				this._sceneStatus = GiftSceneType._kIchuSelect;
				this._cardInfoClass = new CardInfoClass();
				this._exchangeData = new ExchangeSelectiveGiftCardInfo();
				this._texCache = new Dictionary<string, Texture>();
				this._iconNameList = new List<string>();
				this._iconTargetList = new List<UITexture>();
				this._ticketId = ticketId_;
				this._selectiveTicketNum = ticketNum_;
				using (Dictionary<string, ShopSelectiveGiftExchangeInfo>.Enumerator enumerator = info_.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, ShopSelectiveGiftExchangeInfo> keyValuePair = enumerator.Current;
						this._exchangeData.setUp(keyValuePair.Value);
					}
				}
				this._exchangeData.viewUpdate();
				StartCoroutine(OpenIchuSelect(campaingnName_, ticketNum_));
				// Looked up only once and then kept; BackSelectiveGift and
				// Cardinfo_To_TicketTop_ShopTop call InfoOut on it.
				if (this._mcCradInfo == null)
				{
					this._mcCradInfo = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo").GetComponent<Scenes.Menu.CommonMenu.MenuCmnCardInfo>();
				}
				Util.getComponentToObject<MenuButtonClickAction>(this._sortBtn).clickAction(delegate
				{
					StartCoroutine(SortWindow_Select());
				});
				// In selection, the toggle reverses _exchangeData and resets _svControl instead of
				// touching _viewlist or _isReverse, so the list's own order survives the return.
				Util.getComponentToObject<MenuButtonClickAction>(this._sortToggle).clickAction(delegate
				{
					ResidentCueManager.clickPlay();
					this._exchangeData.reverse();
					this._svControl.reset();
					this._sortPanel.spriteName = ((!this._exchangeData.isReverse) ? "Shop_BtnSort_0" : "Shop_BtnSort_1");
				});
				menuCommon.oneLineInfoPlay("SelectiveGift_IchuSelect", delegate()
				{
				}, null);
				return;
			}
		}
		#endregion
	}
}
