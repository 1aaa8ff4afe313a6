/*
 * Runs the scout type selection step of the Scout scene along with two helpers. DlTexManager shows
 * a bundled placeholder in each registered UI texture and, in a coroutine, downloads the real
 * images one at a time. SyncNumManager compares the user's disc and crown counts each frame and
 * rewrites its registered labels when a count changes. Select binds the type buttons, a banner
 * list window and a confirm-list link, and reaches the owning Scout through root to read
 * root._scout, write root._nowData and start coroutines. Both background loops run until their
 * endProcess flag is set.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PrideRia;
using static LSE;

namespace Scenes.Menu.SubMenu.Scout {
	public partial class Scout : SubMenuCommon {
		//画像ダウンロードマネージャ
		private class DlTexManager {
			/// <summary>
			/// Chooses which bundled placeholder image GetResourcePath loads while the real image
			/// is still pending.
			/// </summary>
			public enum kTexType {
				kBanner01,
				kBanner02,
				kCard01,
			}

			private static readonly string _kResourcesPath = "Data/Img/";
			private static readonly string _kBanner01	= "Banner01/Banner01_00_000";
			private static readonly string _kBanner02	= "Banner02/Banner02_00_000";
			private static readonly string _kCard01		= "Card01/Card01_000_000";

			/// <summary>
			/// While true, DownloadProcess idles each frame and starts no new download; actIn sets
			/// it back to false to resume.
			/// </summary>
			public bool stopProcess { private get; set; }
			/// <summary>
			/// Ends the download loop; it is also checked right after each download returns, before
			/// any dictionary is touched.
			/// </summary>
			public bool endProcess { private get; set; }
			/// <summary>
			/// Maps a relative URL to its downloaded texture; a null value marks the URL as still
			/// pending, and failed URLs are removed so they are never fetched again.
			/// </summary>
			private Dictionary<string, Texture2D> _texData;
			/// <summary>
			/// Every UITexture registered for a URL; SetUITexData adds without a duplicate check,
			/// so one texture can appear more than once.
			/// </summary>
			private Dictionary<string, List<UITexture>> _target;
			/// <summary>
			/// The distinct textures ever registered, kept so Terminate can blank their
			/// mainTexture.
			/// </summary>
			private List<UITexture> _targetLog;
			public DlTexManager() {
				_texData	= new Dictionary<string, Texture2D>();
				_target		= new Dictionary<string, List<UITexture>>();
				_targetLog	= new List<UITexture>();
				endProcess	= false;
				stopProcess	= false;
			}
		/// <summary>
		/// Drops all URL data and clears mainTexture on every logged texture that is still
		/// non-null, so targets stop showing downloaded images.
		/// </summary>
		public void Terminate() {
				_texData.Clear();
				_texData = null;
				_target.Clear();
				_target = null;
				if( _targetLog.Where( tex_ => tex_ != null ).Any() ) {
					foreach( var t in _targetLog.Where( tex_ => tex_ != null ) ) {
						t.mainTexture = null;
					}
				}
				_targetLog.Clear();
				_targetLog = null;
			}
			/// <summary>
			/// Registers a texture under a URL, shows the placeholder for loadType_ and, if the URL
			/// has not finished downloading, turns on the loading light that DownloadProcess later
			/// turns off.
			/// </summary>
			public void SetUITexData( string url_, UITexture tex_, kTexType loadType_ ) {
				if( !_texData.ContainsKey( url_ ) ) {
					_texData.Add( url_, null );
				}
				if( !_target.ContainsKey( url_ ) ) {
					_target.Add( url_, new List<UITexture>() );
				}
				if( !_targetLog.Contains( tex_ ) ) {
					// Removes a single null entry, the first one found, before logging the new
					// texture.
					if( _targetLog.Contains( null ) ) {
						_targetLog.Remove( null );
					}
					_targetLog.Add( tex_ );
				}
				_target[url_].Add( tex_ );
				tex_.enabled	= true;
				// The placeholder is set on every call, including for a URL that already has its
				// texture.
				tex_.mainTexture = Resources.Load( GetResourcePath( loadType_ ) ) as Texture;
				if( _texData[url_] == null ) {
					Scenes.Common.LoadingCtlManager.connectingLightDraw( tex_.gameObject, true );
				}
			}
			/// <summary>
			/// 登録された画像を1枚ずつダウンロードして貼る。stopProcess の間は止まり、endProcess で終わる
			/// </summary>
			public IEnumerator DownloadProcess() {
				while( !endProcess ) {
					// 止めている間と他の通信中は待つ
					if( stopProcess || Scenes.Common.NetworkManager.isNetworkActive() ) {
						yield return null;
						continue;
					}
					// Takes the first pending URL in dictionary order; with nothing pending it
					// just waits a frame and checks again.
					string url_ = _texData.Where( d_ => d_.Value == null ).Select( d_ => d_.Key ).FirstOrDefault();
					if( url_ == null ) {
						yield return null;
						continue;
					}
					Texture2D tex = null;
					// The request URL is the server head from RequestBase.urlHead(), then "/",
					// then the registered relative path. Both callbacks call NetworkManager.end(),
					// which the polling loop below relies on to finish waiting.
					Scenes.Common.NetworkManager.textureUrlDownLoad( global::Common.Network.Request.RequestBase.urlHead() + "/" + url_,
						success_ => {
							tex = success_.texture;
							Scenes.Common.NetworkManager.end();
						},
						failed_ => {
							Scenes.Common.NetworkManager.end();
						} );
					while( Scenes.Common.NetworkManager.isNetworkActive() ) {
						yield return null;
					}
					// Terminate が入れ物を片付けた後なら何もしない
					if( endProcess ) {
						yield break;
					}
					// 取れなかった画像は見本のまま、もう取りに行かない
					if( tex == null ) {
						_texData.Remove( url_ );
					}
					else {
						_texData[url_] = tex;
					}
					// The loading light is cleared on both outcomes; only a successful download
					// replaces the placeholder, and destroyed or null targets are skipped.
					foreach( var t in _target[url_].Where( tex_ => tex_ != null ) ) {
						if( tex != null ) {
							t.mainTexture = tex;
						}
						Scenes.Common.LoadingCtlManager.connectingLightDraw( t.gameObject, false );
					}
				}
			}
			/// <summary>
			/// Unknown values fall back to the Banner01 placeholder path.
			/// </summary>
			private static string GetResourcePath( kTexType type_ ) {
				switch( type_ ) {
					case kTexType.kBanner01:	return _kResourcesPath + _kBanner01;
					case kTexType.kBanner02:	return _kResourcesPath + _kBanner02;
					case kTexType.kCard01:		return _kResourcesPath + _kCard01;
				}
				return _kResourcesPath + _kBanner01;
			}
		}
		/// <summary>
		/// Keeps registered labels showing the current disc and crown counts from
		/// DataManager.userStatus.
		/// </summary>
		private class SyncNumManager {
			public enum kSyncType {
				kDiscFree,
				kDiscPurchase,
				kDiscTotal,
				kCrown,
			}
			/// <summary>
			/// Labels registered per count type; each label is stored once per type.
			/// </summary>
			private Dictionary<kSyncType, List<UILabel>> _targetCache;
			/// <summary>
			/// The value each type's labels currently show, compared against the live value every
			/// frame.
			/// </summary>
			private Dictionary<kSyncType, ushort> _ushortCache;

			public SyncNumManager() {
				_targetCache = new Dictionary<kSyncType, List<UILabel>>();
				_ushortCache = new Dictionary<kSyncType, ushort>();
			}

			/// <summary>
			/// The first registration of a type snapshots its current value; each new label is
			/// filled with the cached value right away.
			/// </summary>
			public void AddSyncTarget( UILabel target_, kSyncType setNum_ ) {
				if( !_targetCache.ContainsKey( setNum_ ) ) {
					_targetCache.Add( setNum_, new List<UILabel>() );
					_ushortCache.Add( setNum_, SetNum( setNum_ ) );
				}
				if( !_targetCache[setNum_].Contains( target_ ) ) {
					_targetCache[setNum_].Add( target_ );
					target_.text = _ushortCache[setNum_].ToString();
				}
			}

			/// <summary>
			/// Every frame each cached value is compared with SetNum. For example, if disc_free
			/// goes from 10 to 12, the cache becomes 12 and every non-null label of that type reads
			/// "12" that same frame.
			/// </summary>
			public IEnumerator SyncCheckProcess() {
				while( !endProcess ) {
					if( 0 < _targetCache.Count ) {
						int max_	= _ushortCache.Count;
                        for( int i = 0; i < max_; ++i ) {
							if( _ushortCache.ElementAt( i ).Value != SetNum( _ushortCache.ElementAt( i ).Key ) ) {
								_ushortCache[_ushortCache.ElementAt( i ).Key] = SetNum( _ushortCache.ElementAt( i ).Key );
								var t	= from target in _targetCache[_ushortCache.ElementAt( i ).Key]
												where target != null
												select target;
								if( t.Any() ) {
                                    foreach( var comp in t ) {
										comp.text	= _ushortCache[_ushortCache.ElementAt( i ).Key].ToString();
									}
								}
							}
						}
					}
					yield return null;
				}
			}

			public bool endProcess { private get; set; }
			/// <summary>
			/// Reads the live count for a type; kDiscTotal comes from disc_total() and any unlisted
			/// type gives 0.
			/// </summary>
			private ushort SetNum( kSyncType type_ ) {
				switch( type_ ) {
					case kSyncType.kDiscFree:		return Scenes.Common.DataManager.userStatus.disc_free;
					case kSyncType.kDiscPurchase:	return Scenes.Common.DataManager.userStatus.disc_purchase;
					case kSyncType.kDiscTotal:		return Scenes.Common.DataManager.userStatus.disc_total();
					case kSyncType.kCrown:			return Scenes.Common.DataManager.userStatus.crown;
				}
				return 0;
			}
		}
		private sealed partial class Select : IScout {
			/// <summary>
			/// The owning Scout, whose coroutines, scout list and current selection this step uses.
			/// </summary>
			public Scout root { get; set; }
			/// <summary>
			/// Number of select view slots; a slot index doubles as the group id and SelectView
			/// value.
			/// </summary>
			private const int _kSelectViewMax = 5;
			private bool _tutorialEnd;
			private MenuGameObject _typeSelect;
			private MenuGameObject[] _selectVeiw;
			private Animator[] _typeBtnAnim;
			private BoxCollider[] _typeBtnCollider;
			private bool _noTouch;

			/// <summary>
			/// Builds the select views and type selector, then binds every button under the
			/// selector's Ctrl_Pos.
			/// </summary>
			public void awake() {
				_selectVeiw		= new MenuGameObject[_kSelectViewMax];
                for( int i = 0; i < _kSelectViewMax; ++i ) {
					// The "00" format gives Scout_Type01 through Scout_Type05 for slots 0 to 4.
					_selectVeiw[i]	= new MenuGameObject( "Scout/" + CommonMenu.MenuCmnConst.kAnchorLeftTop+"/Scout_Type"
														 + ( i + 1 ).ToString( "00" ),
														 new List<string>{ "Cmn_Slide01_Off",
																			"Cmn_Slide01_On",
																			"Cmn_Slide01_In",
																			"Cmn_Slide01_Out" } );
				}
				_typeSelect		= new MenuGameObject( "Scout/" + CommonMenu.MenuCmnConst.kAnchorLeftTop+"/Scout_TypeSelect",
													 new List<string>{ "Cmn_Slide01_Off",
																		"Cmn_Slide01_On",
																		"Cmn_Slide01_In",
																		"Cmn_Slide01_Out" } );

				_typeBtnAnim	= new Animator[_kSelectViewMax];
				_typeBtnCollider= new BoxCollider[_kSelectViewMax];
				//スカウトタイプ
				Action<GameObject, int, string> BindClickTypeBtn = delegate( GameObject obj_, int n_, string colname_ ) {
						_typeBtnAnim[ n_ ] =
										Scenes.Common.Util.getChildComp<Animator>( obj_.gameObject, "Select_Cursor" );
						_typeBtnCollider[ n_ ] =
										Scenes.Common.Util.getChildComp<BoxCollider>( obj_.gameObject, colname_ );
                        SelectView selectNum = (SelectView)n_;
                        _typeBtnCollider[n_].gameObject.
						AddComponent<MenuButtonClickAction>().clickAction( () => {
							Scenes.Common.NoTouchManager.noTouchEnable( true );
							// The click sound plays only while the cursor parameter is zero or
							// above.
							if( 0 <= _typeBtnAnim[ (int)selectNum ].GetInteger( kAnimationNameConstant.kParamSelectCursor ) ) {
								Scenes.Common.ResidentCueManager.clickPlay();
							}
							root._nowData.data		= root._scout.Find( data_ => data_.group_id == (byte)selectNum );
							root.StartCoroutine( MakeSelect( selectNum ) );
                        });
					};
				// Buttons map to slots 01→0, 02→4, 03→2 and 04→3. Slot 1 is never bound, so its
				// entries stay null, and actIn skips null colliders.
				foreach( Transform child in _typeSelect.gameObj.transform.FindChild( "Ctrl_Pos" ) ) {
					switch( child.name ) {
						case "Ctrl_01Btn": BindClickTypeBtn( child.gameObject, 0, "Btn_Standing" );	break;
						case "Ctrl_02Btn": BindClickTypeBtn( child.gameObject, 4, "Btn_Premium" );	break;
						case "Ctrl_03Btn": BindClickTypeBtn( child.gameObject, 2, "Btn_Special" );	break;
						case "Ctrl_04Btn": BindClickTypeBtn( child.gameObject, 3, "Btn_Event" );	break;
						default: PrideRia.Sys.Log( "NoBtnObject" ); break;
					}
				}
				//導入案内
				Scenes.Common.Util.getChild( _typeSelect.gameObj, "Ctrl_Pos/Ctrl_05Btn" )
					.AddComponent<MenuButtonClickAction>().clickAction( () => {
						Scenes.Common.NoTouchManager.noTouchEnable( true );
						root.StartCoroutine( BannerWindow() );
					});
				// Opens the confirm list scene with a 0.2 second transition argument.
				Scenes.Common.Util.getChild( _typeSelect.gameObj, "Ctrl_Pos/Ctrl_06Btn/Btn_Event" )
					.AddComponent<MenuButtonClickAction>().clickAction( () => {
						Scenes.Common.NoTouchManager.noTouchEnable( true );
						Scenes.Common.ResidentCueManager.clickPlay();
						root.StartCoroutine( root.SceneTrans( kScene.kConfirmList, false, false, 0.2f ) );
					});
			}

			/// <summary>
			/// Going back returns to the default scene with the same transition settings as the
			/// confirm list button.
			/// </summary>
			public void backAction() {
				root.StartCoroutine( root.SceneTrans(  kScene.kDefault, false, false, 0.2f ) );
			}

			/// <summary>
			/// Plays the Out animation set on the type selector and on all five select views.
			/// </summary>
			public void init() {
				Action< MenuGameObject > BaseMenuChange = delegate( MenuGameObject menu_ ) {
						root.PlayAnimation( menu_, "Out",
												   "Out",
												   "Off",
												   "MoveOut" );
					};
				BaseMenuChange( _typeSelect );
                for( int i = 0; i < _kSelectViewMax; ++i ) {
					BaseMenuChange( _selectVeiw[i] );
				}
			}

			public void terminate() {
			}
			/// <summary>
			/// Reloads the scout list before any slot is checked, so the button states match the
			/// current data.
			/// </summary>
			public IEnumerator actIn() {
				root._scout	= Scenes.Common.DataManager.scoutList();
				root._titleObject.SetActive( true );
				root.menuCommon.oneLineInfoPlay( "Select", (Action)( () => {} ) );
				for( int i = 0; i < _kSelectViewMax; ++i ) {
					//スカウトの存在確認
					if( _typeBtnCollider[i] != null ) {
						//スカウトカラー対応
						var widgetColor = _typeBtnCollider[i].gameObject.GetComponent<WidgetColorContainerMaster>();
						// A slot with at least one scout of its group gets color index 0 and an
						// enabled collider. An empty slot gets index 1 and cannot be tapped.
						widgetColor.ApplyColorIndex = root._scout.Any( data_ => (int)data_.group_id == i ) ? 0 : 1;

						_typeBtnCollider[i].enabled	= root._scout.Any( data_ => (int)data_.group_id == i ) ? true : false;
					}
				}
				// Resumes banner downloads.
				root._dlTexManager.stopProcess = false;
				//GrowthMessage対応
				if( root._nowData.growthGetLE ) {
					root._nowData.growthGetLE = false;
					PrideRia.Sys.Log("GrowthMessageフラグ");
					Scenes.Common.DataManager.growthMessageReviewRequest( "GM_ScoutListReview" );
				}

				// Opens the current group with a spring of 0 once the tutorial is done and 1580
				// during it, the same value BannerWindow gives a Normal type scout.
				yield return root.StartCoroutine( MakeSelect( (SelectView)root._nowData.data.group_id,
																	Scenes.Common.DataManager.isTutorialEnd() ? 0 : 1580 ) );
			}
			public IEnumerator actOut() {
				yield return null;
			}
			/// <summary>
			/// Fills a scrolling window with one banner per listed scout; tapping a banner closes
			/// the window and opens that scout's group.
			/// </summary>
			private IEnumerator BannerWindow() {
				// Resets the tap guard that Banner01Create's click handler checks.
				_noTouch	= false;

				// ウィンドウを開く
				string windowKeyStr = "BannerListWindow";
				// Button index 1 closes the window and re-enables touch; the close callback also
				// clears _noTouch so banners can be tapped again next time.
				Scenes.Common.WindowManager.boxOpenId31( windowKeyStr,
														 Scenes.Common.StringIchuManager.getString( enStr.Scout_Scout_List_WindowTitle ),
														 Scenes.Common.ResourceManager.load( "Data/UI/Scout/Scout_LinkWinX_List" )
														 as GameObject,
														 Scenes.Common.WindowManager.scrollType.kScroll03, new Dictionary<int, Action>{ { 1, () => {
														 		Scenes.Common.WindowManager.close( windowKeyStr );
														 		Scenes.Common.NoTouchManager.noTouchEnable( false );
														 } } }, () => {
															_noTouch = false;
															PrideRia.Sys.Log( "終了処理" );
														});

				// Waits one frame before reading the window body through bodyObject.
				yield return null;

				var list_ = Scenes.Common.WindowManager.bodyObject( windowKeyStr );
				var ctrlLink	= Scenes.Common.Util.getChild( list_, "Ctrl_ScrollView/ScrollView/Ctrl_Link" );
				//個数足りない為スクロールしない為無駄な1つ足し
				NGUITools.AddChild( Scenes.Common.Util.getChild( ctrlLink, "Link_Obj01" ),
									Scenes.Common.Util.getChild( list_, "Parts/Obj_01" ) ).name = "Obj_01";
				// badgeCnt starts at 1, so the first Badge scout in sort order gets the Badge1
				// title and every later one gets Badge2.
				int badgeCnt	= 1;
				int spCnt		= 0;
				int eventCnt	= 0;
				int stepCnt		= 0;
                // Sorting by sort_no fixes both the banner order and the running counters. For
                // example, three Event scouts get springs 0, 1 and 2 in that order.
                foreach( global::Common.Data.Client.ScoutData data_ in root._scout.OrderBy( scout_ => scout_.sort_no ) ) {
					enStr titleName	= enStr.None;
					int spring		= 0;
					switch( (SelectView)data_.group_id ) {
						case SelectView._kNormal: {
							switch( (ScoutType)data_.scout_type ) {
								case ScoutType._kPremium:
									titleName	= enStr.Scout_Scout_Title_Premium;
									spring		= 0;
									break;
								case ScoutType._kRoyal:
									titleName	= enStr.Scout_Scout_Title_Royal;
									spring		= 800;
									break;
								case ScoutType._kBadge:
									titleName	= badgeCnt == 1 ? enStr.Scout_Scout_Title_Badge1
												  : enStr.Scout_Scout_Title_Badge2;
									spring		= 1200;
									badgeCnt++;
									break;
								case ScoutType._kNormal:
									titleName	= enStr.Scout_Scout_Title_Normal;
									spring		= 1580;
									break;
							}
							break;
						}
						case SelectView._kSpecial: {
							titleName	= (enStr)data_.scout_explanation_id;
							spring		= spCnt;
							spCnt++;
							break;
						}
						case SelectView._kEvent: {
							titleName	= (enStr)data_.scout_explanation_id;
							spring		= eventCnt;
							eventCnt++;
							break;
						}
						case SelectView._kRecommend: {
							titleName	= (enStr)data_.scout_explanation_id;
							spring		= stepCnt;
							stepCnt++;
							break;
						}
					}
					//文字があれば配置する
					if( titleName != enStr.None && data_.stepcount != 0 ) {
						// A scout with a zero stepcount is skipped even when it has a title. Each
						// banner is a clone of Link_Obj01, which now contains the copied Obj_01,
						// so Banner01Create finds its parts under "Obj_01/".
						Banner01Create( windowKeyStr,
										 NGUITools.AddChild( ctrlLink, Scenes.Common.Util.getChild( ctrlLink, "Link_Obj01" ) ), data_, spring );
					}
				}
				// GridでObj_01を並ばせる
				ctrlLink.GetComponent<UIGrid>().enabled = true;
				//個数足りない為スクロールしない為無駄な1つ削除
				Scenes.Common.Util.getChild( ctrlLink, "Link_Obj01" ).SetActive( false );
				// The Parts source object is hidden as well, so only the cloned banners stay
				// visible.
				Scenes.Common.Util.getChild( list_, "Parts/Obj_01" ).SetActive( false );
			}
			/// <summary>
			/// Sets the banner's name label and registers its image URL with a Banner01
			/// placeholder. The click handler stores this scout as the current selection and opens
			/// its group with the given spring.
			/// </summary>
			private void Banner01Create( string windowKey_, GameObject obj, global::Common.Data.Client.ScoutData data_,
										 int spring_ ) {
				Scenes.Common.Util.getChildComp<UILabel>( obj, "Obj_01/Ctrl_ScoutName/Label_ScoutName" ).text
							= Scenes.Common.StringIchuManager.getString( data_.scout_explanation_id );
				//処理成功したら画像を差し替える
				root._dlTexManager.SetUITexData( data_.img_url_small,
				                                Scenes.Common.Util.getChildComp<UITexture>( obj, "Obj_01/Ctrl_Banner/Img_Banner01" ),
				                                DlTexManager.kTexType.kBanner01 );

				//クリック処理
				Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>( obj ).clickAction( () => {
					// Only the first tap is accepted until the window's close callback clears
					// _noTouch.
					if( !_noTouch ) {
						_noTouch	= true;
						
						Scenes.Common.NoTouchManager.noTouchEnable( true );
						Scenes.Common.ResidentCueManager.clickPlay();
						
						Scenes.Common.WindowManager.close( windowKey_ );
						root._nowData.data		= data_;
						root.StartCoroutine( MakeSelect( (SelectView)data_.group_id, spring_ ) );
					}
				});
			}
			/// <summary>
			/// Binds a button that opens a web view window titled windowTitle_ for url_, passed as
			/// the last argument.
			/// </summary>
			private void WebViewWindowSetting( GameObject btnTarget_, enStr windowTitle_, string url_ ) {
				Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>( btnTarget_ ).clickAction( () => {
					// A new flag for each click, so the close button closes each opened window
					// only once.
					bool noTouch	= false;	//連続入力防止
					
					Scenes.Common.NoTouchManager.noTouchEnable( true );
					Scenes.Common.ResidentCueManager.clickPlay();

					var windowKey	= "web";
					Scenes.Common.WindowManager.boxOpenId21( windowKey,
								Scenes.Common.StringIchuManager.getString( windowTitle_ ),
								"", // top_message
								Scenes.Common.WindowManager.scrollType.kScroll02,
								new Dictionary<int, Action>{ { 1, () => {	//Botton indexなので0オリジンなので1が消すボタン
										if( !noTouch ) {
											noTouch	= true;
											Scenes.Common.WindowManager.close( windowKey );
										}
								} } },
								() => {
									// Touch is re-enabled in the close callback, after the window
									// is gone.
									Scenes.Common.NoTouchManager.noTouchEnable( false );
								}
								, null 
								, url_
							);
				});
			}
			private partial class ScoutBtn {
				private MenuButtonClickEventDelegate clickAct;
				private WidgetColorContainerMaster widgetColor;
				private string spriteTypeName;
				private Dictionary<int,UISprite> timesDic;
				private Dictionary<int,UISprite> consumptionDic;
				/// <summary>
				/// The private constructor means ScoutBtn can only be created from inside the
				/// class.
				/// </summary>
				private ScoutBtn() {
				}
			}
		}
	}
}
