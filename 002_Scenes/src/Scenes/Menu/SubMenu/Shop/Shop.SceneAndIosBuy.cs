using System;
using System.Collections;
using UnityEngine;
using PrideRia;
using Common.Network.Request;
using Common.Data.Server;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Scroll;
using Common.RapData;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Menu.SubMenu.Shop
{
	public sealed partial class Shop : SubMenuCommon
	{
		//-----------------------------------------------------------------
		//	プロセスメイン:
		//-----------------------------------------------------------------

		IEnumerator ProcessMain()
		{
			// ショップTop画面のBackボタンでタイトルに戻って来た時
			// モーションの存在しないTopへのアニメを発生させないようにする
			if( shopTitleBackFlag == true ){
				
				shopTitleBackFlag = false;
				
				menuCommon.subSceneEndNextSceneIs("Title");
				
				yield break;
			}

			PlayAnimation( menuCommon.titlePanel,		_kAnimationIn,	new string[]{ _kAnimationIn } );//NOTOUCH
			PlayAnimation( menuCommon.announcePanel,	_kAnimationOut,	new string[]{ _kAnimationOff } );
			PlayAnimation( menuCommon.statusPanel,		_kAnimationIn,	new string[]{ _kAnimationIn } );//NOTOUCH
			menuCommon.footerPanelSlideCtrl();
			
			if( _shopJump == true )
			{
				PlayAnimation( _mgoShopProperty,		_kAnimationIn,		new string[]{ _kAnimationIn } );//NOTOUCH
				base.StartCoroutine(shopOpen());
			}
			else if( _shopMacaroonJump == true )
			{
				PlayAnimation( _mgoShopTop,				_kAnimationOff,		new string[]{ } );
				PlayAnimation( _mgoShopProperty,		_kAnimationOff,		new string[]{ } );
				yield return StartCoroutine(macaroonOpen());
			}
			else if( _shopSelectiveGiftJump == true )
			{
				yield return StartCoroutine(SelectiveGiftOpen());
			}
			else
			{
				PlayAnimation( _mgoShopTop,				_kAnimationIn,		new string[]{ _kAnimationIn } );
				PlayAnimation( _mgoShopBuy,				_kAnimationOff,		new string[]{ _kAnimationOff } );
				PlayAnimation( _mgoShopProperty,		_kAnimationIn,		new string[]{ _kAnimationIn } );//NOTOUCH
			}

			_shopJump = false;

			while( true == isAllAnmEnd() == false )
			{
				yield return 0;
			}
			
			menuCommon.buttonActive( true );

			NoTouchManager.noTouchEnable( false );
			
			status = kStatus._kMainLoop;

			while( status == kStatus._kMainLoop )	// ゲーム中ループ
			{

				SubUpdate();
				
				yield return 0;
			}
			
			if( isSceneEnd == true )
			{
				NoTouchManager.noTouchEnable( true );
			}
		}

		void	SubUpdate()
		{

			if( shopBuyOpen == true || shopMacaroonOpen == true )
			{
				StartCoroutine(leaderVoiceCtrl());
			}
			else if( _boolSelectiveGift == true)
			{
				processMain_SelectiveGift();
			}	
		}

		IEnumerator leaderVoiceCtrl()
		{
			bool wait = true;
			menuCommon.character.torkEnd();
			
			if( shopBuyOpen == false && shopMacaroonOpen == false && _shopMacaroonJump == false) //一番初めのオープン時
			{
				menuCommon.character.createSceneTorkAsync( 7001, delegate() 
				{
					wait = false;
				});
			}
			else
			{
				if( shopMacaroonOpen == true || _shopMacaroonJump == true ) //マカロンBOXのオープン時
				{
					menuCommon.character.createSceneTorkAsync( 7003, delegate()
					{
						wait = false;
					});
					
					shopMacaroonOpen = false;
				}
				else
				{
					menuCommon.character.createSceneTorkAsync( 7002, delegate()//パーソナライズボックスオープン時orBackボタンを押した時
					{
						wait = false;
					});

					shopBuyOpen = false;
					shopMacaroonOpen = false;
					
				}
			}
			
			while( wait == true )
			{
				yield return 0;
			}
			
			menuCommon.character.torkStart();
			
		}
		
		//-----------------------------------------------------------------
		//	サブシーンの終了処理:
		//-----------------------------------------------------------------

		public override IEnumerator subSceneTerminate()
		{
			menuCommon.character.torkEnd();

			if( _changeScene == true ){ PlayAnimation( menuCommon.Charactor01,	_kAnimationOut, new string[]{ } ); }
			
			PlayAnimation( _mgoShopTop,			_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
			PlayAnimation( _mgoShopProperty,	_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
			if(_boolBuyDisc == true)	{ PlayAnimation( _mgoShopBuy,	_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } ); }
			if(_boolMacaroon == true)	{
				PlayAnimation( _mgoShopMacaroon,			_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
				PlayAnimation( _mgoShopMacaroonProperty,	_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
			}
			if(_boolSelectiveGift == true) {
				TerminateSelectiveGift();
			}
			
			MoveSubSceneOutAnimation();
			
			if( FadeManager.isFadeActive == true )
			{
				PlayAnimation( menuCommon.statusPanel,		_kAnimationOut, new string[]{ } );
				PlayAnimation( menuCommon.announcePanel,	_kAnimationOut, new string[]{ } );
				PlayAnimation( menuCommon.titlePanel,		_kAnimationOut, new string[]{ } );
				PlayAnimation( menuCommon.Charactor01,		_kAnimationMoveOut, new string[]{ } );
			}

			while( true == isAllAnmEnd() == false )
			{
				yield return 0;
			}

			if(_musterCher != null){
				bool wait = true;

				menuCommon.character.loadingAsync( DataManager.leaderCardInfo.card_id, delegate()
				{
					wait = false;
				});

				while( wait == true )	{ yield return 0; }

				wait = true;

				ErrorObject error = null;
				menuCommon.character.loadingSoloJsonAsync( DataManager.leaderCardInfo.card_id, delegate()
				{
					wait = false;
				}, delegate ( ErrorObject e_)
				{
					error = e_;
				} );

				while( wait == true )	{ yield return 0; }

				menuCommon.Charactor01.play( _kAnimationOut );

				while( true == isAllAnmEnd() == false )
				{
					yield return 0;
				}
			}

			_boolBuyDisc				= false;
			_boolMacaroon				= false;
			_boolSelectiveGift			= false;
			_shopMacaroonJump			= false;
			_shopSelectiveGiftJump		= false;
			MenuCmn.subSceneChangeShopSelectiveGift	= false;

			_goTitle.SetActive( false );

			if( _scrollviewTop != null )
			{
				_scrollviewTop.destruct();
			}

			if( _scrollview != null )
			{
				_scrollview.destruct();
			}

			if( _scrollviewMacaroonBox != null )
			{
				_scrollviewMacaroonBox.destruct();
			}

			if( _scrollviewSelectiveGift != null )
			{
				_scrollviewSelectiveGift.destruct();
			}

			DataManager.terminateFairCallback();

			yield return 0;
		}

		//-----------------------------------------------------------------
		//	サブシーンの終了（外部から呼び出し）:
		//-----------------------------------------------------------------

		public override void	subDestroy()
		{
			Sys.Log( "Shop:Destroy" );
		}

		//-----------------------------
		//	バックボタン
		//-----------------------------
		public override void backButtonAcitonFunc()
		{
			NoTouchManager.noTouchEnable( true );
			
			if(_boolBuyDisc)//Buyシーンからの戻り
			{
				StartCoroutine(backButtonAnim());
				
				StartCoroutine(leaderVoiceCtrl());
			}
			else if(_boolMacaroon && !_changeScene)//マカロンBOXシーンからの戻り
			{
				UISprite _title = Util.getChildComp<UISprite>( _goTitle, "Title" );
				_title.spriteName = _kShopTitle_Top;
				
				StartCoroutine(backButtonAnim());
				
				StartCoroutine(leaderVoiceCtrl());
			}
			else if(_boolSelectiveGift)//SelectiveGiftシーンからの戻り
			{
				StartCoroutine(backButtonAnim());
			}
			else//ショップTopからの戻り
			{
				if( _changeScene == false ){ menuCommon.subSceneChange( _kBackHome );}
			}

			base.backButtonAcitonFunc();
		}
		
		IEnumerator backButtonAnim()
		{
			if( _shopMacaroonJump == true )
			{
				StartCoroutine(gotoEventPage());
				
				yield break;
			}

			if(_boolBuyDisc == true)	{ PlayAnimation( _mgoShopBuy,	_kAnimationOut,	new string[]{ } ); }
			if(_boolMacaroon == true)	{
				PlayAnimation( _mgoShopMacaroon,			_kAnimationOut,	new string[]{ } );
				PlayAnimation( _mgoShopMacaroonProperty,	_kAnimationOut,	new string[]{ } );
			}
			if(_boolSelectiveGift == true) {
				yield return StartCoroutine(BackSelectiveGift());
			}

			while( true == isAllAnmEnd() == false )
			{
				yield return 0;
			}
			
			if(_boolMacaroon == true && _shopMacaroonJump == false)	{ PlayAnimation( _mgoShopProperty,	_kAnimationIn,	new string[]{ _kAnimationIn } ); }
			
			_boolBuyDisc	= false;
			_boolMacaroon	= false;
			
			if(!_boolSelectiveGift) {
				PlayAnimation( _mgoShopTop,			_kAnimationIn,				new string[]{} );
				PlayAnimation( _mgoShopProperty,	_kAnimationIn,				new string[]{} );
			}

			NoTouchManager.noTouchEnable( false );

			yield return 0;
		}

		IEnumerator gotoEventPage()
		{
			NoTouchManager.noTouchEnable( true );
			_changeScene = true;

			PlayAnimation( _mgoShopMacaroon,			_kAnimationOut,	new string[]{ } );
			PlayAnimation( _mgoShopMacaroonProperty,	_kAnimationOut,	new string[]{ } );
			
			while( true == isAllAnmEnd() == false )
			{
				yield return 0;
			}

			_shopMacaroonJump	= false;
			_boolMacaroon		= false;

			EventRapData.sceneType	= 5;
			menuCommon.eventSceneRemove = false;
			menuCommon.subSceneChange( "Event", false );
		}

		IEnumerator fromBingoEvent()
		{
			bool wait = true;
			ErrorObject error = null;

			_musterCher = menuCommon.character;

			menuCommon.character.loadingAsync( Event.Event.getBingoViewCardId(), delegate()
			{
				wait = false;
			});

			while( wait == true )	{ yield return 0; }

			wait = true;

			menuCommon.character.loadingSoloJsonAsync( Event.Event.getBingoViewCardId(), delegate()
			{
				wait = false;
			}, delegate ( ErrorObject e_)
			{
				error = e_;
			} );

			while( wait == true )	{ yield return 0; }
			
			//コレクション服
			wait = true;
			menuCommon.character.createSceneTorkAsync( 7003, delegate()
			{
				wait = false;
			});
			
			while( wait == true )
			{
				yield return 0;
			}
			
			menuCommon.character.torkStart();
		}

		//-----------------------------------------------------------------
		//	ネットワークエラー:
		//-----------------------------------------------------------------
		private void NetworkError( ErrorObject e_ )
		{
			switch( ErrorManager.errorAction( e_ ) )
			{
			case 1:
				_shopProgressImpossible = true;
				Action _tmp07 = delegate()
				{
					if ( _boolSelectiveGift ) { TerminateSelectiveGift(); }
					NetworkManager.end();
					menuCommon.subSceneEndNextSceneIs("Title");	
					NoTouchManager.noTouchEnable( false );
					LoadingCtlManager.connectingDraw( false );
				};
				Action button01	= null;
				
				ErrorManager.openErrorWindow( e_, _tmp07, button01, null, delegate() {} );
				break;
			case 2:	// retryIdentity処理
				Action retryTmp1 = delegate()
				{
					NetworkManager.retryIdentity();
				};
				ErrorManager.openErrorWindow( e_, retryTmp1, null, null, null );
				break;
			default:
				Action _tmp01	= delegate() 
				{
					NetworkManager.end();
					NoTouchManager.noTouchEnable( false );
					LoadingCtlManager.connectingDraw( false );
				};
				ErrorManager.openErrorWindow( e_, null, null, null, _tmp01 );
				break;	
			}

		}


		//表示のディスク枚数を更新する num_→購入したディスク枚数
		//*****disk_total()とディスク枚数は購入後に更新するので注意！*****
		ushort _disc_total
		{
			get{
				return DataManager.userStatus.disc_total();
			}
		}
		
		ushort _card_max
		{
			get{
				return DataManager.userStatus.card_max;
			}
		}
		
		ushort _card_max_album_reward
		{
			get{
				return DataManager.userStatus.card_max_album_reward;
			}
		}
		
		public void		SetDiscNum( ushort num_ = 0 ){
			string _string = string.Empty;
			
			if(num_ == 0){
				//枚数の初期化
				ushort _num = DataManager.userStatus.disc_total();
				_string = _num.ToString();
				
				UILabel _label = Util.getChildComp<UILabel>( _mgoShopProperty.gameObj, "LabelS_PropertyNum" );
				_label.text = _string;
			} else{
				//枚数の更新
				DataManager.userStatus.disc_purchase += num_;
				_string = DataManager.userStatus.disc_total().ToString();
				
				UILabel _label = Util.getChildComp<UILabel>( _mgoShopProperty.gameObj, "LabelS_PropertyNum" );
				_label.text = _string;
			}
			//Growth
			DataManager.GrowthPushTrackEvent( "DiskNuber", _string );
		}
		
		void	setButtonClickAction( GameObject gameObject_, string pass_, Action callback_ = null )
		{
			if( gameObject_.transform.FindChild( pass_ ).GetComponent<MenuButtonClickAction>() == null )
			{
				(gameObject_.transform.FindChild( pass_ )).gameObject.AddComponent<MenuButtonClickAction>();
			}
			
			if( callback_ != null )
			{
				gameObject_.transform.FindChild( pass_ ).GetComponent<MenuButtonClickAction>().clickAction( callback_ );
			}
		}
		
		//購入処理
		//購入枚数 disc_にはUInt16を適切型のみ 65535以上の数字に指定しない、をお願いします
		void	Buy( string product_, UInt16 disc_ , UInt16 productId_ ,bool bonus_)
		{
			
			Sys.Log( product_ );
			Sys.Log( product_ );
			
			var _limit = _kWaitLimit;

			buyDiscAdd = disc_;
			
			if(_disc_total + buyDiscAdd >= _limit)
			{
				discBuyLimitOver();
			}
			else
			{
				oldDiscNum = DataManager.userStatus.disc_total();
#if UNITY_ANDROID
				StartCoroutine(buyDiscForAndroid(product_, productId_, bonus_));
#elif UNITY_IPHONE
				StartCoroutine(buyDiscForiOS(product_, productId_, bonus_));
#endif
			}
			
		}
		
		/// <summary>
		/// 「詳細」ボタンコールバック
		/// </summary>
		void	infoBtnCallback(BoxCollider collider_, string url_)
		{
			NoTouchManager.noTouchEnable( true );
			collider_.enabled	= false;

			Sys.Log("詳細ボタンコールバック");
			DataManager.shopItemInfoOpen(url_,delegate()
			{
				collider_.enabled	= true;
				NoTouchManager.noTouchEnable( false );
			});
		}
		
		IEnumerator buyDiscForiOS(string product_, ushort productId_ , bool bonus_)
		{
			//整合性がしっかりしてるか
			if(DataManager.purchaseIntegrateFlag)
			{
				Sys.Log("前");
				StartCoroutine(shopBuyDiscForiOS(product_, productId_, bonus_));
			}
			else
			{
				Sys.Log("後");
				PaymentManager.paymentStartForiOS(product_, productId_, false, false, null);
				
				Sys.Log("PaymentManager.paymentStart(product_);");
				
				while(!PaymentManager.paymentFinish())
				{
					yield return 0;
				}
				
				Sys.Log("while(PaymentManager.paymentFinish()){yield return 0;}");
				
				if(PaymentManager.paymentCompleteCheck())
				{
					Sys.Log("if(PaymentManager.paymentCompleteCheck())");
					
					SetDiscNum();
					discBuySuccess(bonus_);
				}
				else if(PaymentManager.titleBackCheck())
				{
					Sys.Log("else if(PaymentManager.titleBackCheck())");
					
					shopBuyOpen = false;
					_boolBuyDisc = false;
					
					PlayAnimation( _mgoShopTop,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopBuy,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopProperty,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					
					PlayAnimation( _mgoShopMacaroon,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopMacaroonProperty,_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );

					menuCommon.Charactor01.play( _kAnimationOut );
					menuCommon.subSceneEndNextSceneIs("Title");
				}
				else if( PaymentManager.etcErrorCheck() == true && PaymentManager.etcErrorCode() == 461 ) {
					shopBuyOpen = false;
					_boolBuyDisc = false;
					
					PlayAnimation( _mgoShopTop,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopBuy,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopProperty,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					
					PlayAnimation( _mgoShopMacaroon,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopMacaroonProperty,_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );

					menuCommon.Charactor01.play( _kAnimationOut );
					menuCommon.subSceneEndNextSceneIs("Title");
				}
			}
			
			Sys.Log("buyDisc(string product_) 終了");
			
			yield return 0;
		}

		IEnumerator buyDiscForAndroid(string product_, ushort productId_, bool bonus_)
		{
			//整合性がしっかりしてるか
			if(DataManager.purchaseIntegrateFlag)
			{
				Sys.Log("前");
				StartCoroutine(shopBuyDiscForAndroid(product_, productId_, bonus_));
			}
			else
			{
				Sys.Log("後");
				PaymentManager.paymentStartForAndroid(product_, productId_, false, false, null);
				
				Sys.Log("PaymentManager.paymentStartForAndroid(product_);");
				
				while(!PaymentManager.paymentFinish())
				{
					yield return 0;
				}
				
				Sys.Log("while(PaymentManager.paymentFinish()){yield return 0;}");
				
				if(PaymentManager.paymentCompleteCheck())
				{
					Sys.Log("if(PaymentManager.paymentCompleteCheck())");
					
					SetDiscNum();
					discBuySuccess(bonus_);
				}
				else if(PaymentManager.titleBackCheck())
				{
					Sys.Log("else if(PaymentManager.titleBackCheck())");
					
					shopBuyOpen = false;
					_boolBuyDisc = false;
					
					PlayAnimation( _mgoShopTop,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopBuy,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopProperty,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					
					PlayAnimation( _mgoShopMacaroon,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopMacaroonProperty,_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );

					menuCommon.Charactor01.play( _kAnimationOut );
					menuCommon.subSceneEndNextSceneIs("Title");
				}
				else if( PaymentManager.etcErrorCheck() == true && PaymentManager.etcErrorCode() == 461 ) {
					shopBuyOpen = false;
					_boolBuyDisc = false;
					
					PlayAnimation( _mgoShopTop,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopBuy,				_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopProperty,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					
					PlayAnimation( _mgoShopMacaroon,		_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );
					PlayAnimation( _mgoShopMacaroonProperty,_kAnimationOut,	new string[]{ _kAnimationOff, _kAnimationOut } );

					menuCommon.Charactor01.play( _kAnimationOut );
					menuCommon.subSceneEndNextSceneIs("Title");
				}
			}
			
			Sys.Log("buyDiscForAndroid(string product_) 終了");
			
			yield return 0;
		}

		// IDの更新
		IEnumerator shopProductIdUpdate()
		{
			shopTitleBackFlag = false;

			yield return 0;

			LoadingCtlManager.connectingDraw( true );
			shopInfoRequest shopInfo = new shopInfoRequest();
			
			ErrorObject err = null;
			
			NetworkManager.shopInfoAccess(
				shopInfo,
				delegate( ShopInfoData resData_ )
				{
					NetworkManager.end();
				},
				delegate( ErrorObject error_ )
				{
					LoadingCtlManager.connectingDraw( false );
					
					err = error_;
					
					Action rebAct	= delegate()
					{
						LoadingCtlManager.connectingDraw( true );
						NetworkManager.retryIdentity();
					};
					if( ErrorManager.errorAction( err ) == 2 )
					{
						ErrorManager.openErrorWindow( err, rebAct, null, null, null );
						err = null;
						return;
					}
					NetworkManager.end();
				}
			);
			
			while( NetworkManager.isNetworkActive() == true )
			{
				yield return 0;
			}
			
			LoadingCtlManager.connectingDraw( false );
			
			if( err != null )
			{
				if( err.errorType == 551 )
				{
					bool tmpWait		= true;
					ErrorManager.openErrorWindow( err, null, null, null, delegate()
					{
						tmpWait = false;
					} );
					
					while( tmpWait	== true )	{ yield return 0; }
					
					shopTitleBackFlag	= true;
				}
				else if( err.errorType == 459 )
				{
					bool tmpWait		= true;
					ErrorManager.openErrorWindow( err, delegate()
					{
						tmpWait = false;
					}, null, null, null );
					
					while( tmpWait	== true )	{ yield return 0; }
					
					shopTitleBackFlag	= true;
				}
				else
				{
					if( ErrorManager.errorAction( err ) == 1 )
					{
						bool tmpWait		= true;
						ErrorManager.openErrorWindow( err, delegate()
						{
							tmpWait = false;
						}, null, null, null );
						
						while( tmpWait	== true )	{ yield return 0; }
						
						shopTitleBackFlag	= true;
					}
					else
					{
						bool tmpWait		= true;
						ErrorManager.openErrorWindow( err, delegate()
						{
							tmpWait = false;
						}, null, null, null );
						
						while( tmpWait	== true )	{ yield return 0; }
						
						shopTitleBackFlag	= true;
					}
				}
			}

			LoadingCtlManager.connectingDraw( false );
		}

		public IEnumerator shopBuyDiscForiOS(string product_, ushort productId_ , bool bonus_){
			NoTouchManager.noTouchEnable( true );
			LoadingCtlManager.connectingDraw( true );
			
			iOSPlugin iosPlugin = new iOSPlugin();
			
			yield return StartCoroutine(shopBuyCheckiOSAccess(product_, productId_));
			if(_shopBuyCheckiOSSuccess)
			{
				iosPlugin.RestoreTransaction();
				
				while(!iosPlugin.IsRestoreTransactionEnd())
				{
					yield return 0;
				}
				
				if(iosPlugin.GetTransactionCount() <= 0)
				{
					iosPlugin.StartBuyProduct(product_);
					
					while(!iosPlugin.IsBuyProductEnd())
					{
						yield return 0;
					}
				}
				iosPlugin.StartPaymentProcess();
				while(!iosPlugin.IsPaymentProcessEnd())
				{
					yield return 0;
				}
				
				getReceiptCount = iosPlugin.GetTransactionCount();
				
				if(getReceiptCount > 0)
				{
					_shopBuyiOSSuccess = false;
					
					string receipt_ = iosPlugin.GetTransactionsReceipt();
					
					yield return StartCoroutine(shopBuyReceiptCheckIosRequest(receipt_));
					
					if(_shopBuyiOSSuccess)
					{
						iosPlugin.FinishTransactions();
					}
					
					yield return 0;
				}
				
				int getSaveReceiptCount = iosPlugin.GetSavedataTransactionCount();
				Sys.Log("getSaveReceiptCount : " + getSaveReceiptCount);
				while(getSaveReceiptCount > 0)
				{
					_shopBuyiOSSuccess = false;
					
					string saveReceipt = iosPlugin.GetSavedataTransactionReceipt(getSaveReceiptCount);

					yield return StartCoroutine(shopBuyReceiptCheckIosRequest(saveReceipt));
					
					if(_shopBuyiOSSuccess)
					{
						iosPlugin.FinishSavedataTransaction(getSaveReceiptCount);
					}
					
					getSaveReceiptCount -= 1;
				}
				
				if(_shopBuyiOSSuccess)
				{
					SetDiscNum();
					discBuySuccess(bonus_);
				}
			}
			
			_shopBuyCheckiOSSuccess = false;
			_shopBuyiOSSuccess = false;
			ReceiptCnsumption = false;
			
			if(shopTitleBackFlag){
				menuCommon.subSceneEndNextSceneIs("Title");
				shopTitleBackFlag = false;
			}
			
			Sys.Log("shopBuyDiscForiOS End");
			
			NoTouchManager.noTouchEnable( false );
			LoadingCtlManager.connectingDraw( false );

			yield return 0;
		}

		public IEnumerator	shopBuyCheckiOSAccess( string product_ , ushort productId_ )
		{
			ErrorObject err = null;
			shopBuyCheckForIosRequest iosRequest = new shopBuyCheckForIosRequest( productId_ , false );

			NetworkManager.shopBuyCheckForIosAccess(
				iosRequest,
				delegate ()
				{
					_shopBuyCheckiOSSuccess = true;
					NetworkManager.end();
				},
				delegate( ErrorObject	failed_ )
				{
					err = failed_;
					
					Action r_act = null;
					r_act = delegate()
					{
						NetworkManager.retryIdentity();
						
					};
					if( ErrorManager.errorAction( err ) == 2 )
					{
						ErrorManager.openErrorWindow( err, r_act, null, null,null );
						err = null;
						return;
					}
					NetworkManager.end();
				},
				delegate ( WWW www ) {
				}
			);
			while( NetworkManager.isNetworkActive() == true )
			{
				yield return 0;
			}
			
			Action button01			= null;
			bool openErrWindowFlag	= false;
			
			button01 = delegate()
			{
				shopTitleBackFlag	= true;
				openErrWindowFlag	= false;
			};
			
			if( err != null )
			{
				openErrWindowFlag = true;
				if ( err.errorType	== 459 )
				{
					ErrorManager.openErrorWindow( err, button01, null, null, null );
				}
				else if ( err.errorType == 551 )
				{
					ErrorManager.openErrorWindow( err, null	, null, null, button01 );
				}
				else if( err.errorType == 461 ) {
					ErrorManager.openErrorWindow( err, button01, null, null, null );
				}
				else
				{
					switch( ErrorManager.errorAction( err ))
					{
					case 1:
						ErrorManager.openErrorWindow( err, button01, null, null, null );
						break;
					case 4:
						ErrorManager.openErrorWindow( err, button01, null, null, null );
						break;
					}
				}
			}

			while( openErrWindowFlag == true )
			{
				yield return 0;
			}
		}

		public IEnumerator	shopBuyReceiptCheckIosRequest( string receipt_ )
		{
			ErrorObject err = null;
			shopBuyReceiptCheckForIosRequest iosRequest = new shopBuyReceiptCheckForIosRequest( receipt_ );

			NetworkManager.shopBuyReceiptCheckForIosAccess(
				iosRequest,
				delegate ( IosVerifyData	success_ )
				{
					DataManager.discUpdate( success_.u_status );
					
					if( success_.bonus_flag == 1 )
					{
						DataManager.updatePresentBox( success_.u_box );		// プレゼントボックス情報を更新
					}
					
					_shopBuyiOSSuccess = true;
					ReceiptCnsumption = true;
					NetworkManager.end();
				},
				delegate( ErrorObject	failed_ )
				{
					err = failed_;
					
					Action r_act = null;
					r_act = delegate()
					{
						NetworkManager.retryIdentity();
						
					};
					if( ErrorManager.errorAction( err ) == 2 )
					{
						ErrorManager.openErrorWindow( err, r_act, null, null, null );
						err = null;
						return;
					}
					NetworkManager.end();
				},
				delegate ( WWW www ) {
				}
			);
			while( NetworkManager.isNetworkActive() == true )
			{
				yield return 0;
			}
			
			Action button01			= null;
			bool openErrWindowFlag	= false;
			
			button01 = delegate()
			{
				shopTitleBackFlag	= true;
				openErrWindowFlag	= false;
			};
			
			if( err != null )
			{
				openErrWindowFlag = true;
				if ( err.errorType	== 459 )
				{
					Sys.Log( "Shop.cs 準備中です" );
					ErrorManager.openErrorWindow( err, button01, null, null, null );
				}
				else if ( err.errorType	== 467 )
				{
					Sys.Log( "Shop.cs 無効なレシートを受信しました" );
					ErrorManager.openErrorWindow( err, button01, null, null, null );
				}
				else if ( err.errorType == 551 )
				{
					ErrorManager.openErrorWindow( err, null	, null, null, button01 );
				}
				else
				{
					switch( ErrorManager.errorAction( err ))
					{
					case 1:
						ErrorManager.openErrorWindow( err, button01, null, null, null );
						NetworkManager.end();
						break;
					case 4:
						ErrorManager.openErrorWindow( err, button01, null, null, null );
						break;
					}
				}
			}
			
			while( openErrWindowFlag == true )
			{
				yield return 0;
			}
		}
	}
}
