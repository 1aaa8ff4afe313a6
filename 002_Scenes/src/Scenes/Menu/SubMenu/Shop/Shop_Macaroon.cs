/*
 * Runs the shop's bear-macaroon exchange screen. It hides the normal shop panels, loads the
 * player's red, yellow and blue macaroon counts, and fills a recycled vertical scroll list with
 * the exchange entries of the latest macaroon bingo event. Each entry's trade button calls
 * ExchangeMacaroonCheck by name through an NGUI EventDelegate. That method compares costs with
 * holdings and chains dialogs through MacaroonPresentBoxCheck into the ExchangeMacaroonResult
 * coroutine, which sends the exchange, records item types that hit a holding limit, refreshes the
 * counts and starts the capsule effect. The effect shows one reward window per received item. The
 * dialogs share _macaroonWindowKey, and touch blocking set for the transition and the exchange is
 * released when each flow finishes or fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Data.Server;
using Common.Data.Server.Common;
using Scenes.Common;
using Scenes.Event;
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu.SubMenu.Shop
{
	//--------------------------------------------------
	//	くまゃろん関係
	//--------------------------------------------------
	public sealed partial class Shop : SubMenuCommon
	{
		//	くまゃろん関連ウィンドウのキー
		private string _macaroonWindowKey { get; set; }

		//	交換で入手したアイテムリスト
		private Dictionary<string, ItemList> _getItemList { get; set; }

		//	上限に引っかかったアイテムのリスト
		private List<string> _itemLimitList { get; set; }

		//	所持くまゃろん数ラベル
		private UILabel _macaroonRedLabel { get; set; }
		/// <summary>
		/// The three count labels are looked up in macaroonOpen under Ctrl_Item1 to Ctrl_Item3 of
		/// the macaroon property panel and rewritten by ExchangeMacaroonResult after each exchange,
		/// so that coroutine needs macaroonOpen to have run first.
		/// </summary>
		private UILabel _macaroonYelloLabel { get; set; }
		private UILabel _macaroonBlueLable { get; set; }

		//----------------------------------------
		/// <summary>
		/// Open_MacaroonBox時のダイアログ第二弾.
		/// </summary>
		public void extendMemberNoDisc()
		{
			// The message takes the held card count, the card maximum and _disc_total in that
			// order, matching its placeholders; the title takes only _disc_total.
			string[] strs = new string[]{ DataManager.haveCardCount.ToString()
								,DataManager.userCardMax().ToString()
								,_disc_total.ToString() };
			string message = StringIchuManager.getString(LSE.enStr.Shop_Shop_LimitUp_NoIchuDisc_Window).replaceMulti(strs);
			string title = StringIchuManager.getString(LSE.enStr.Shop_Shop_NoIchuDisc_WindowTitle).replaceMulti(new string[]{_disc_total.ToString()});
			// yesFlag is captured by the button lambdas and read in the closing callback, so only
			// the Yes button leads into shopOpen; closing any other way turns touch blocking off
			// instead.
			bool yesFlag = false;
		    WindowManager.boxOpenId12(_kWindowKey, title, message, WindowManager.scrollType.kScroll01
		         , new Dictionary<int, System.Action>() {
		             { WindowManager.kBtnYes, () => {
						yesFlag = true;
		                WindowManager.close(_kWindowKey);
		            } }
		            , { WindowManager.kBtnNo, () => {
		                WindowManager.close(_kWindowKey);
		            } }
		        }, () => {
					if( yesFlag == true )
					{
						StartCoroutine( shopOpen() );
					}
					else
					{
						NoTouchManager.noTouchEnable(false);
					}
					PrideRia.Sys.Log("終了処理");
				}
		    );
		}

		//----------------------------------------

		//----------------------------------------
		//
		//	くまゃろんウィンドウ表示
		//
		//----------------------------------------
		IEnumerator macaroonOpen()
		{
			// Touch stays blocked for the whole transition; both ways out of this coroutine, the
			// early jump to the title and the normal end, turn it back off.
			NoTouchManager.noTouchEnable(true);

			shopMacaroonOpen = true;

			// When subSceneChangeShop is set, the top and property panels are not shown, so their
			// out animations are skipped; either way the loop below waits until every running
			// animation has ended.
			if(!MenuCmn.subSceneChangeShop)
			{
				PlayAnimation( _mgoShopTop, _kAnimationOut, new string[] {_kAnimationOut, _kAnimationOff} );
				PlayAnimation( _mgoShopProperty, _kAnimationOut, new string[] {_kAnimationOff, _kAnimationOut} );
			}
			while(!isAllAnmEnd())
			{
				yield return 0;
			}

			Util.getChildComp<UISprite>(_goTitle, "Title").spriteName = _kShopTitle_Macaroon;

			ushort bingoId = Event.Event.getLastEventId((int)LSE.Event.Type.kBingoMacaroon);
			// The event id comes from the bingo master row of the latest macaroon bingo event;
			// MacaroonBoxScrollCreate and the exchange request both read it from _eventId.
			_eventId = DataManager.basicInfoData.master.m_event_bingo[ Event.Event.getLastEventId((int)LSE.Event.Type.kBingoMacaroon).ToString() ].event_id;

			//	マカロンを更新
			yield return StartCoroutine(UserMacaroonUpdate());

			// UserMacaroonUpdate runs first; if shopTitleBackFlag is set afterwards, the screen is
			// abandoned for the Title scene and the flag is reset so a later open is not
			// redirected.
			if(shopTitleBackFlag)
			{
				menuCommon.subSceneEndNextSceneIs("Title");
				shopTitleBackFlag = false;
				NoTouchManager.noTouchEnable(false);
				yield break;
			}

			//	くまゃろん
			_macaroonRedLabel = Util.getChildComp<UILabel>(_mgoShopMacaroonProperty.gameObj, "Ctrl_Item1/LabelS_PropertyNum");
			_macaroonYelloLabel = Util.getChildComp<UILabel>(_mgoShopMacaroonProperty.gameObj, "Ctrl_Item2/LabelS_PropertyNum");
			_macaroonBlueLable = Util.getChildComp<UILabel>(_mgoShopMacaroonProperty.gameObj, "Ctrl_Item3/LabelS_PropertyNum");

			_macaroonRedLabel.text = _userMacaroon._Red.ToString();
			_macaroonYelloLabel.text = _userMacaroon._Yellow.ToString();
			_macaroonBlueLable.text = _userMacaroon._Blue.ToString();

			_boolMacaroon = true;

			// The list is built before the in animations start, so the panel slides in already
			// filled.
			MacaroonBoxScrollCreate();

			PlayAnimation( _mgoShopMacaroon, _kAnimationIn, new string[] {} );
			PlayAnimation( _mgoShopMacaroonProperty, _kAnimationIn, new string[] {} );


			while(!isAllAnmEnd())
			{
				yield return 0;
			}

			NoTouchManager.noTouchEnable(false);
			yield return 0;
		}

		//----------------------------------------
		//
		//	くまゃろんボックス
		//
		//----------------------------------------
		private void MacaroonBoxScrollCreate()
		{
			// Entries are first keyed by a double built from sort_no so that several entries can
			// share one sort_no; sortNumCount counts how many entries with each sort_no have been
			// stored.
			SortedDictionary<double, EventBingoExchangeInfo>	exchangeSortList	= new SortedDictionary<double, EventBingoExchangeInfo>();
			Dictionary<double, int>								sortNumCount		= new Dictionary<double, int>();

			_exchangeInfo = DataManager.basicInfoData.master.m_event_bingo_exchange;
			_exchangeList = new Dictionary<string, EventBingoExchangeInfo>();

			// The event's exchange table is read by the string keys "1" up to its Count, so it
			// must use consecutive keys from 1; a gap makes the dictionary indexer throw
			// KeyNotFoundException.
			for(int i = 1; i <= _exchangeInfo[ _eventId.ToString() ].Count; i++)
			{
				_exchangeList.Add( i.ToString(), _exchangeInfo[ _eventId.ToString() ][ i.ToString() ] );
			}

			foreach(KeyValuePair<string, EventBingoExchangeInfo> exchange in _exchangeList)
			{
				//	SortNoが同じのが大量にあるので、小数点でかぶらないようにする
				if( exchangeSortList.ContainsKey( exchange.Value.sort_no ) )
				{
					// Example: three entries with sort_no 4 get the keys 4, 4.1 and 4.2, because
					// the count is 1 after the first entry is stored under the plain value.
					exchangeSortList.Add( exchange.Value.sort_no + 0.1 * sortNumCount[exchange.Value.sort_no], exchange.Value );
					sortNumCount[exchange.Value.sort_no]++; 
					continue;
				}
				exchangeSortList.Add( exchange.Value.sort_no, exchange.Value );
				sortNumCount.Add( exchange.Value.sort_no, 1 );
			}
			sortNumCount.Clear();
			sortNumCount = null;

			{
				var comName = this.gameObject.name + "/UI Root/UICamera/AnchorRightTop/Shop_Buy";
				var comName2 = this.gameObject.name + "/UI Root/UICamera/AnchorRightTop/Shop_TradeBingo";
				var comName3 = "Ctrl_ScrollView/ScrollView";

				var comName4 = comName3 + "/Ctrl_Link";

				var comName5 = comName2 + "/" + comName4;

				//	なぜかデフォルトであります
				GameObject.Destroy(GameObject.Find(comName5).GetComponent<PrideRia.UIGridAssist>());

				//	既に存在してたらリビルド
				if(_scrollviewMacaroonBox != null)
				{
					// On a reopen the existing scroll view is torn down and refilled below with
					// the template and anchor it already has, instead of being set up again.
					_scrollviewMacaroonBox.destruct();
				}
				//	無かったら作成する
				else
				{
					// On the first build, ScrollViewCustomRebuilding is fetched or added on
					// Shop_TradeBingo, Parts/Obj_01 is registered as row template 1, and Ctrl_Link
					// is set as the anchor the rows are placed from.
					_scrollviewMacaroonBox = GameObject.Find(comName2).getComponentToObject<global::Common.Scroll.ScrollViewCustomRebuilding>();
					_scrollviewMacaroonBox.initialize(global::Common.Scroll.ScrollViewCustomRebuilding.typeVertical.kLight);

					//	위젯 파츠 스크립트 설정
					Dictionary<byte, GameObject> widgetParts = new Dictionary<byte, GameObject>();
					widgetParts.Add(1, GameObject.Find(comName2 + "/Parts/Obj_01"));

					//	스크톨할 때의 위치 지정, 첫 위치, 꼭 들어가야 증식합니다.
					_scrollviewMacaroonBox.setData(widgetParts, GameObject.Find(comName2 + "/" + comName4));
				}

				// exchangeInfo receives the entries in ascending key order; exchangeInfoTmp serves
				// only as the swap slot of the sort below.
				EventBingoExchangeInfo[] exchangeInfo = new EventBingoExchangeInfo[exchangeSortList.Values.Count];
				EventBingoExchangeInfo[] exchangeInfoTmp = new EventBingoExchangeInfo[exchangeSortList.Values.Count];
				exchangeSortList.Values.CopyTo( exchangeInfo, 0 );

				//エラーのつぶし方がよくわからない、バブルでソートしてみたら行けました。
				for (int i = 0; i < exchangeSortList.Count - 1; i++)
				{
				    // Each pass moves the smallest remaining sort_no down to position i; because
				    // it swaps only on a strictly smaller sort_no, entries with equal sort_no keep
				    // the order their fractional keys gave them.
				    for (int j = exchangeSortList.Count - 1; i < j; j--)
				    {
				        if (exchangeInfo[j].sort_no < exchangeInfo[j - 1].sort_no)
				        {
				            exchangeInfoTmp[i] = exchangeInfo[j];
				            exchangeInfo[j] = exchangeInfo[j - 1];
				            exchangeInfo[j - 1] = exchangeInfoTmp[i];
				        }
				    }
				}

				string[] spriteNums = _kSpriteNameShopNum.getStringArrayFromNum();

				//	更新部分の挙動
				System.Action<GameObject, int> callCreate = (GameObject obj_, int index_ ) => {

					//	商品素材画像
					Texture texture = ResourceManager.load<Texture>("Data/Img/Item02/Item02_" + exchangeInfo[index_].icon_id.padInt2Str(2) + "_" + exchangeInfo[index_].icon_v_id.padInt2Str(1) );
					// The icon path is Item02_ plus icon_id padded to two digits and icon_v_id
					// padded to one; when that texture does not load, the fixed Item02_99_1 image
					// is shown instead.
					if(texture != null)
					{
						obj_.getChildComp<UITexture>("Img_Item").mainTexture = texture;
					}
					else
					{
						obj_.getChildComp<UITexture>("Img_Item").mainTexture = ResourceManager.load<Texture>("Data/Img/Item02/Item02_99_1");
					}

					//	商品名称
					obj_.getChildComp<UILabel>("Label_Info").text = StringIchuManager.getString(exchangeInfo[index_].bingo_string_id);
					// Costs are written in red, yellow, blue order, the same Ctrl_Item1 to
					// Ctrl_Item3 layout used for the held counts.
					obj_.getChildComp<UILabel>("Ctrl_Item1/Label_ItemNum").text = exchangeInfo[index_].consume_kumacaron_red.ToString();
					obj_.getChildComp<UILabel>("Ctrl_Item2/Label_ItemNum").text = exchangeInfo[index_].consume_kumacaron_yellow.ToString();
					obj_.getChildComp<UILabel>("Ctrl_Item3/Label_ItemNum").text = exchangeInfo[index_].consume_kumacaron_blue.ToString();

					//	購入ボタンイベントセット
					GameObject c_buyButton	=
						 Util.getChild(obj_, "Ctrl_BtnTrade");
					//	サムネイルより納得付くように下げとく
					c_buyButton.GetComponent<UIWidget>().depth	= -2;
					// The trade button calls ExchangeMacaroonCheck by name, and parameters 0 to 4
					// follow that method's argument order, so the signature and these indices must
					// change together.
					MenuButtonClickEventDelegate menuBtnDelegate	= c_buyButton.getComponentToObject<MenuButtonClickEventDelegate>();
					EventDelegate eventDelegate = new EventDelegate(this, "ExchangeMacaroonCheck" );
					eventDelegate.parameters[0].value = exchangeInfo[index_].exchange_id;
					eventDelegate.parameters[1].value = exchangeInfo[index_].consume_kumacaron_red;
					eventDelegate.parameters[2].value = exchangeInfo[index_].consume_kumacaron_yellow;
					eventDelegate.parameters[3].value = exchangeInfo[index_].consume_kumacaron_blue;
					eventDelegate.parameters[4].value = exchangeInfo[index_].bingo_string_id;

					menuBtnDelegate.onClick.Add( eventDelegate );				

					GameObject c_infoButton = Util.getChild(obj_, "BtnInfo");
					UISprite c_infoButtonSprite = c_infoButton.GetComponent<UISprite>();
					c_infoButtonSprite.enabled = true;
					MenuButtonClickEventDelegate menuBtnDelegateInfo	= c_infoButton.getComponentToObject<MenuButtonClickEventDelegate>();
					// The info button passes its own BoxCollider and the entry's web_url to
					// infoBtnCallback.
					EventDelegate eventDelegateInfo = new EventDelegate(this, "infoBtnCallback" );
					eventDelegateInfo.parameters[0].value = c_infoButton.GetComponent<BoxCollider>();
					eventDelegateInfo.parameters[1].value = exchangeInfo[index_].web_url;

					menuBtnDelegateInfo.onClick.Add( eventDelegateInfo );
				};
				// The scroll view keeps callCreate and calls it for each row it fills, with index_
				// into the sorted exchangeInfo array; the closure keeps that array alive, so
				// clearing the local variable below does not detach it.
				_scrollviewMacaroonBox.callCreate = callCreate;
				// init takes the row count and create(true) then builds the rows, so callCreate
				// must be assigned before these two calls.
				_scrollviewMacaroonBox.init(exchangeSortList.Count);
				_scrollviewMacaroonBox.create(true);
				callCreate = null;

				exchangeSortList.Clear();
				exchangeSortList = null;
			}
		}

		//----------------------------------------
		/// <summary>
		/// 交換条件をチェックするメソッド
		/// </summary>
		private void ExchangeMacaroonCheck(byte exchangeId_, uint nmacaroonR_, uint nmacaroonY_, uint nmacaroonB_, uint bingStringId_)
		{
			// All three colors must cover their costs; otherwise a shortage dialog shows the
			// needed and held counts and nothing is sent.
			bool checkYes = false;
			if( _userMacaroon._Red >= nmacaroonR_
				&& _userMacaroon._Blue >= nmacaroonB_
				&& _userMacaroon._Yellow >= nmacaroonY_			)
			{
				_macaroonWindowKey = "MacaroonExchangeCheck";
				// The placeholders take the item name from bingStringId_, then the required red,
				// yellow and blue counts, then the held ones.
				WindowManager.boxOpenId12(_macaroonWindowKey, StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_Exchange_WindowTitle)
						, StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_Exchange_Window).replaceMulti(StringIchuManager.getString(bingStringId_)
								, nmacaroonR_.ToString(), nmacaroonY_.ToString(), nmacaroonB_.ToString()
								, _userMacaroon._Red.ToString(), _userMacaroon._Yellow.ToString(), _userMacaroon._Blue.ToString()), WindowManager.scrollType.kScroll01
						, new Dictionary<int, System.Action>() {
							{ WindowManager.kBtnYes, () => {
								WindowManager.close(_macaroonWindowKey);
								checkYes = true;
							} }
							, { WindowManager.kBtnNo, () => {
								WindowManager.close(_macaroonWindowKey);
								checkYes = false;
							} }
						}, () => {
							// The closing callback runs after either button, and only a Yes moves
							// on to the present box check.
							if(checkYes)
							{
								MacaroonPresentBoxCheck(exchangeId_, nmacaroonR_, nmacaroonY_, nmacaroonB_);
							}
						}
					);
			}
			else
			{
				// The shortage dialog has a single OK button and no closing callback, so the flow
				// ends here; no touch blocking was set on this path.
				_macaroonWindowKey = "MacaroonShortage";
				//	入手不可能
				WindowManager.boxOpenId12(_macaroonWindowKey, StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_NoMacaroon_WindowTitle)
					, StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_NoMacaroon_Window)
							.replaceMulti(nmacaroonR_.ToString(), nmacaroonY_.ToString(), nmacaroonB_.ToString()
								, _userMacaroon._Red.ToString(), _userMacaroon._Yellow.ToString(), _userMacaroon._Blue.ToString()), WindowManager.scrollType.kScroll01
					, new Dictionary<int, System.Action>() {
						{ WindowManager.kBtnCenterOk, () => {
							WindowManager.close(_macaroonWindowKey);

						} }
					}, null
				);
			}
		}

		//----------------------------------------
		//
		//	プレゼントボックスに空きがあるかチェック
		//
		//----------------------------------------
		private void MacaroonPresentBoxCheck(byte exchangeId_, uint consume_red_, uint consume_yellow_, uint consume_blue_)
		{
			// When presentBoxCount reports 180 or more, the exchange waits for the player to
			// confirm in a dialog; below that it starts at once.
			if(DataManager.presentBoxCount() >= 180)
			{
				_macaroonWindowKey = "MacaroonPresentCheck";
				string title = StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_BoxCheck_WindowTitle);
				string message = StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_BoxCheck_Window);

				bool checkYes = false;
				WindowManager.boxOpenId12(_macaroonWindowKey, title, message, WindowManager.scrollType.kScroll01
					, new Dictionary<int, System.Action>() {
						{ WindowManager.kBtnYes, () => {
							WindowManager.close(_macaroonWindowKey);
							checkYes = true;
						} }
						, { WindowManager.kBtnNo, () => {
							WindowManager.close(_macaroonWindowKey);
							checkYes = false;
						} }
					}, () => {
						if(checkYes)
						{
							StartCoroutine(ExchangeMacaroonResult(exchangeId_, consume_red_, consume_yellow_, consume_blue_));
						}
					}
				);
			}
			else
			{
				StartCoroutine(ExchangeMacaroonResult(exchangeId_, consume_red_, consume_yellow_, consume_blue_));
			}
		}

		//----------------------------------------
		//
		//	処理
		//
		//----------------------------------------
		IEnumerator ExchangeMacaroonResult(byte exchangeId_, uint consume_red_, uint consume_yellow_, uint consume_blue_)
		{
			// Any network access still running is force-disconnected, checking once per frame, so
			// the exchange request starts on an idle NetworkManager.
			while(NetworkManager.isNetworkActive())
			{
				NetworkManager.forceDisConnect();
				yield return 0;
			}

			NoTouchManager.noTouchEnable(true);
			LoadingCtlManager.connectingDraw(true);

			// _getItemList is cleared before sending, so a null after the wait below means the
			// success callback never set it.
			_getItemList = null;
			NetworkManager.eventBingoExchangeAccess(
				new global::Common.Network.Request.eventBingoExchangeRequest(_eventId, exchangeId_, consume_red_, consume_yellow_, consume_blue_)
				, bin => {
					//	こっちで更新しているが他でもしている
					//	成功したら保存データの更新
					DataManager.dataUpdate(bin.item_save_info, null);
					// Only set on success; on error _getItemList stays null and the effects below
					// are skipped.
					_getItemList = bin.item_event_info.get_item_list;
				}
				, error_ => {
					NetworkError(error_);
				}
				, null
			);

			// Polls each frame until NetworkManager is idle; _getItemList then tells success from
			// failure.
			while(NetworkManager.isNetworkActive())
			{
				yield return 0;
			}
			LoadingCtlManager.connectingDraw(false);
			if(_getItemList == null)
			{
				// On failure, touch and the menu buttons are turned back on here; on success,
				// ExchangeMacaroonProduction does it after its last item.
				NoTouchManager.noTouchEnable(false);
				menuCommon.buttonActive(true);
				yield break;
			}
			yield return 0;

			//--------------	ここから演出関係	--------------

			//	制限に引っかかったアイテムをリストに格納
			//	今後判別で使う為の処置
			_itemLimitList = new List<string>();
			// Each received item whose type and amount fail Util.itemLimitCheck is recorded by its
			// type number as a string, which is how RewordWindow looks types up to decide on the
			// limit warning.
			foreach(KeyValuePair<string, ItemList> item in _getItemList)
			{
				//	限界数をチェック
				if( !Util.itemLimitCheck(item.Value.type, item.Value.num, null) )
				{
					//	余ったものをリストに格納
					_itemLimitList.Add( item.Value.type.ToString() );
				}
			}

			//	マカロンを更新
			yield return StartCoroutine(UserMacaroonUpdate());

			//	くまゃろん
			_macaroonRedLabel.text = _userMacaroon._Red.ToString();
			_macaroonYelloLabel.text = _userMacaroon._Yellow.ToString();
			_macaroonBlueLable.text = _userMacaroon._Blue.ToString();

			// マカロン合計数を切り替える
			Event.Event.setBingoMacaronPoint(_userMacaroon._Red,_userMacaroon._Yellow,_userMacaroon._Blue);

			// The production is started rather than awaited, so this coroutine ends while the
			// effect keeps touch blocked until it completes.
			StartCoroutine( ExchangeMacaroonProduction() );
		}

		//----------------------------------------
		//
		//	演出
		//
		//----------------------------------------
		IEnumerator ExchangeMacaroonProduction()
		{
			//	カプセルトイ + アイコンを回してるだけ
			for(int i = 1; i <= _getItemList.Count; i++ )
			{
				//	親側のカプセルトイを作成
				GameObject _kumaObject = NGUITools.AddChild(
					GameObject.Find( MenuCmnConst.k3DViewPath	)
					, ResourceManager.load<GameObject>(	"Data/Effect/Bingo/Bingo_Capsule_Ensyutu"	)
				);
				// Each received item, taken by key "1" up to Count, gets a capsule effect and an
				// icon effect under the 3D view, then its reward window, and both objects are
				// destroyed before the next item.
				_kumaObject.SetActive(true);

				GameObject kumaItemObject;
				// Cards get their icon texture from the card's asset bundle and a frame material
				// chosen by card_type; a card_type other than the three listed element values
				// leaves the prefab's frame unchanged.
				if(_getItemList[i.ToString()].type == ConstManager.kItemEventInfoCard)
				{
					//	カード
					kumaItemObject = NGUITools.AddChild(
						GameObject.Find( MenuCmnConst.k3DViewPath	)
						, ResourceManager.load<GameObject>(	"Data/Effect/Bingo/Bingo_Capsule_CardIcon"	)
					);
					kumaItemObject.getChildComp<MeshRenderer>("Card_Icon01").sharedMaterial.mainTexture = ResourceManager.load2(DataManager.cardIdToIconFileName(_getItemList[i.ToString()].id.Value)).LoadAsset(DataManager.cardIdToIconFileName(_getItemList[i.ToString()].id.Value), typeof(Texture)) as Texture;

					switch(DataManager.cardInfoM(_getItemList[i.ToString()].id.Value).card_type)
					{
						case ConstManager.kElementWild:
							kumaItemObject.getChildComp<MeshRenderer>("Card_Icon01/IconWaku01").sharedMaterial = ResourceManager.load("Data/Effect/Lesson/Sources/Materials/Lesson_Icon_WakuR") as Material;
							break;
						case ConstManager.kElementPop:
							kumaItemObject.getChildComp<MeshRenderer>("Card_Icon01/IconWaku01").sharedMaterial = ResourceManager.load("Data/Effect/Lesson/Sources/Materials/Lesson_Icon_WakuY") as Material;
							break;
						case ConstManager.kElementCool:
							kumaItemObject.getChildComp<MeshRenderer>("Card_Icon01/IconWaku01").sharedMaterial = ResourceManager.load("Data/Effect/Lesson/Sources/Materials/Lesson_Icon_WakuB") as Material;
							break;
					};
				}
				else
				{
					//	アイテム
					byte vari = _getItemList[i.ToString()].type.GetItemListVariation(_getItemList[i.ToString()].num);
					kumaItemObject = NGUITools.AddChild(
						GameObject.Find( MenuCmnConst.k3DViewPath	)
						, ResourceManager.load<GameObject>(	"Data/Effect/Bingo/Bingo_Capsule_ItemIcon"	)
					);
					// Other items use the Item02 image of their type padded to two digits, with
					// the variation GetItemListVariation derives from the amount.
					kumaItemObject.getChildComp<MeshRenderer>("Item_Icon01").sharedMaterial.mainTexture = ResourceManager.load<Texture>(	"Data/Img/Item02/Item02_" + _getItemList[i.ToString()].type.padInt2Str(2) + "_" + vari	);
				}
				kumaItemObject.SetActive(true);

				Animator anim = _kumaObject.GetComponent<Animator>();
				Animator cardItemAnim = kumaItemObject.GetComponent<Animator>();

				// changeKumaAnimation is advanced by hand, one MoveNext per frame; only its end
				// matters here, not the bool values it yields.
				var kumaAnim = changeKumaAnimation(anim, cardItemAnim, _getItemList[i.ToString()].type);
				while(kumaAnim.MoveNext() )
				{
					yield return 0;
				}

				//	演出終わったらウィンドウ表示
				var rewordWindow = RewordWindow(new Dictionary<string, ItemList>() { { "1", _getItemList[i.ToString()] } });
				// RewordWindow reads keys "1" up to Count, so the single item is wrapped in a
				// one-entry dictionary under key "1".
				while(rewordWindow.MoveNext() )
				{
					yield return 0;
				}

				Destroy(_kumaObject);
				Destroy(kumaItemObject);
			}

			// Touch and the menu buttons, turned off for the exchange, are released only after
			// every item has been shown.
			NoTouchManager.noTouchEnable(false);
			menuCommon.buttonActive(true);
		}

		//----------------------------------------
		//
		//	くまアニメーション切り替え
		//
		//----------------------------------------
		private IEnumerator<bool> changeKumaAnimation(Animator anim_, Animator itemAnim_, byte itemType_)
		{
			// The item effect's state names differ only by Card or Item, so the same three phases
			// drive both prefabs.
			string itemString = string.Empty;
			if(itemType_ == ConstManager.kItemEventInfoCard)
			{
				itemString = "Card";
			}
			else
			{
				itemString = "Item";
			}

			//　四角の状態で停止
			anim_.Play("EF_BingoCapsule01");
			// Phase 01 runs until animEndCheckFunc reports its end; a touch on any frame jumps
			// both animators to phase 03 and ends the sequence at once, skipping the later phases
			// and the final wait.
			itemAnim_.Play("Bingo_" + itemString + "01");

			//　タッチしたら終了
			while(true)
			{
				//　タッチした時に演出終了
				if (IsTouchScreen())
				{
					// カプセル演出終了
					anim_.Play("EF_BingoCapsule03");
					itemAnim_.Play("Bingo_" + itemString + "03");
					yield break;
				}

				//　アニメーションが終まで一定フレーム待機
				if (false == animEndCheckFunc(anim_))
				{
					yield return false;
				}
				else
				{
					//　アニメーション終了
					break;
				}
			}

			//　箱が開いていく演出
			anim_.Play("EF_BingoCapsule02");
			// Phase 02 opens the capsule and, after one frame, is waited on or skipped by touch in
			// the same way as phase 01.
			itemAnim_.Play("Bingo_" + itemString + "02");

			//　一呼吸
			yield return false;

			//　タッチしたら終了
			while(true)
			{
				//　タッチした時に演出終了
				if (IsTouchScreen())
				{
					// カプセル演出終了
					anim_.Play("EF_BingoCapsule03");
					itemAnim_.Play("Bingo_" + itemString + "03");
					yield break;
				}

				//　アニメーションが終まで一定フレーム待機
				if (false == animEndCheckFunc(anim_))
				{
					yield return false;
				}
				else
				{
					//　アニメーション終了
					break;
				}
			}

			//　くまさんの出現演出
			itemAnim_.Play("Bingo_" + itemString + "03");
			// Phase 03 shows the item, and five more frames pass before the final true, so the
			// reward window opens just after the reveal.
			anim_.Play("EF_BingoCapsule03");

			//　一定時間待つ
			for (int i = 0; i < 5; i++)
			{
				yield return false;
			}

			yield return true;
		}

		//----------------------------------------
		//
		//	くまゃろんが手に入るウィンドウ表示
		//
		//----------------------------------------
		IEnumerator<bool> RewordWindow( Dictionary<string, ItemList> list_)
		{
			// The reward window component is fetched from menuCommon's game object and reused for
			// every entry of list_, which must be keyed "1" up to Count.
			var getWindow = ((Component)menuCommon).gameObject.GetComponent<EventGetRewardWindow>();
			string title = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_WindowTitle);
			for(int i = 1; i < list_.Count + 1; i++)
			{
				var tmp = list_[i.ToString()];
				byte vari = tmp.type.GetItemListVariation(tmp.num);
				// The item type is passed as both of the first two arguments, and the variation
				// comes from GetItemListVariation on the amount.
				EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass( tmp.type, tmp.type, vari, tmp.num, tmp.id );
				string bodyMessage = string.Empty;

				// The body text depends on the type: cards name the rarity and character, scout
				// items show only the amount, type 7 shows the name and amount, and all other
				// types add the unit after the amount.
				switch(data.type)
				{
					//	カード
					case ConstManager.kItemEventInfoCard:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_GetItem01_Window);
						// GetValueOrDefault gives 0 when the id is null, so card entries are
						// expected to carry an id.
						global::Common.Data.Client.CardStatus status = DataManager.cardIdToInfo(data.id.GetValueOrDefault());
						bodyMessage = bodyMessage.replaceMulti(Util.rarityName(status.rarity)
							, StringIchuManager.getString(DataManager.cardIdToCharaInfo(data.id.GetValueOrDefault()).chara_name_id)
							, data.num.ToString()
							);
					break;

					//	チケット、ジュエル
					case ConstManager.kItemEventInfoScout:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_GetItem02_Window);
						bodyMessage = bodyMessage.replaceMulti(data.num.padUint2Str(1));
					break;

					//	ブロマイドカード専用
					case 7:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_GetItem04_Window);
						bodyMessage = bodyMessage.replaceMulti(Util.itemName(data.type),  data.num.padUint2Str(1));
					break;

					//	その他全般
					default:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Shop_Shop_Macaroon_GetItem03_Window);
						bodyMessage = bodyMessage.replaceMulti(Util.itemName(data.type), data.num.padUint2Str(1), Util.itemNameUnit(data.type));
					break;

				}
				getWindow.init( data, EventGetRewardWindow.titleType.kEventBingoMacaroon, bodyMessage , null, false);
				// getWindow.open is called once per frame until it returns true.
				while(!getWindow.open())
				{
					yield return false;
				}

				// The limit warning is matched by type only, so every received entry of a type
				// that hit its limit in this exchange gets the warning.
				bool numMax = _itemLimitList.Contains(data.type.ToString());
				if(numMax)
				{
					var overWindow = GetItemOverWindow( data.type );
					while(overWindow.MoveNext() )
					{
						yield return false;
					}
				}

			}
			yield return true;
		}

		//----------------------------------------
		//
		//	所持上限を超えた時のウィンドウ
		//
		//----------------------------------------
		IEnumerator<bool> GetItemOverWindow(byte itemType_)
		{
			// openWindow stays true until the dialog's closing callback clears it, which holds the
			// caller's reward loop at the current entry.
			bool openWindow = true;

			_macaroonWindowKey = "MacaroonGetItemOver";
			Dictionary<int, System.Action> ok = new Dictionary<int, System.Action>() {
				{ WindowManager.kBtnCenterOk, () => {
					WindowManager.close(_macaroonWindowKey);
				} }
			};

			string macaroonWindowTitle = string.Empty;
			string macaroonWindowBody = string.Empty;
			// Cards and other items use different title and body texts for the over-limit warning.
			if(itemType_ == ConstManager.kItemEventInfoCard)
			{
				macaroonWindowTitle = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_IchuOver_WindowTitle);
				macaroonWindowBody = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_IchuOver01_Window);
			}
			else
			{
				macaroonWindowTitle = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ItemOver_WindowTitle);
				macaroonWindowBody = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ItemOver_Window);
			}

			WindowManager.boxOpenId12(_macaroonWindowKey, macaroonWindowTitle, macaroonWindowBody, WindowManager.scrollType.kScroll01
				, ok, () => {
					openWindow = false;
				}
			);

			while(openWindow)
			{
				yield return false;
			}
			yield return true;
		}
	}
}
