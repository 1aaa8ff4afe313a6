/*
 * Sends profile edits (producer name, player name, self-introduction) to the server and preloads
 * card textures for the scout card view. Each of the three update coroutines follows the same
 * order: it blocks touch and shows the connecting indicator, then starts the request with success,
 * failure and in-progress callbacks. It then polls NetworkManager once per frame until the request
 * is no longer active, and finally restores the UI or, after a banned-word rejection, reopens the
 * matching input window. The failure callback hands its error to the code after the polling loop
 * through the captured local failedIn. Scout.Init copies the scout lists from main and loads one
 * texture per card id into a dictionary keyed by that id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data.Client;
using Common.Network.Request;

namespace Scenes.Menu.CommonMenu {
	public sealed partial class MenuCmnCardInfo : MonoBehaviour {

		private partial class Profile : InfoCmn, ICardInfo {

			/// <summary>
			/// Sends name_ as the new producer name. On success it updates the stored user data and
			/// the label, and on a banned word it reopens the name window.
			/// </summary>
			private IEnumerator ChangeProducerNameNetworkRequest(string name_) {

				// Input is blocked and the connecting indicator is shown before the request
				// starts; the code after the polling loop undoes both on every path except a
				// banned-word rejection, where only the indicator is hidden.
				Scenes.Common.NoTouchManager.noTouchEnable( true );
				Scenes.Common.LoadingCtlManager.connectingDraw( true );
				// Set only by the failure callback in its 457 branch, so after the loop a non-null
				// value always means a banned-word rejection.
				Scenes.Common.ErrorObject failedIn = null;

				ProducerNameRequest request = new ProducerNameRequest(name_);
				
				// The callbacks are success, failure and an in-progress callback that receives the
				// WWW and does nothing.
				Scenes.Common.NetworkManager.producerNameAccess( request,
					
					// プロデューサー名更新成功時
					new Action( () => {
						// Each success step ends with NetworkManager.end(), which lets the polling
						// loop below finish.
						PrideRia.Sys.Log ("プロデューサー名更新リクエスト完了");
						// プロデューサー名の変更
						Scenes.Common.DataManager.userData.producer_name = name_;

						// プロデューサー名
						uiProducerName.text = name_;

						// 通信終了
						Scenes.Common.NetworkManager.end();
					}),
					
					
					// プロデューサー名更新失敗時
					new Action<Scenes.Common.ErrorObject> (( failed_ ) => {

						// button02 is never assigned, so every error window opened here has a null
						// second button; button01 is filled only by the errorAction cases below.
						System.Action button01 = null;
						System.Action button02 = null;

						// The first window gets only a final callback; when it fires, a second
						// window for the same error opens with button01, which is still null on
						// this branch, and the request is ended.
						if(failed_.errorType == 551){	// 詐称疑惑
							Scenes.Common.ErrorManager.openErrorWindow( failed_, null, null, null,
							                                           () => {
							    Scenes.Common.ErrorManager.openErrorWindow( failed_, button01, null, null, null);
							    Scenes.Common.NetworkManager.end();
							});
						}else if(failed_.errorType == 457){	// NGワード
							// The error is kept for after the loop rather than shown now; the name
							// window is closed first so the error window is not opened over it.
							failedIn = failed_;
							Scenes.Common.WindowManager.close("Etc_NameEnter_WindowTitle");
							Scenes.Common.NetworkManager.end();
						}else{
							// Code 1 ends the request from the button, code 2 retries it through
							// retryIdentity, and any other code opens the window with no button
							// action.
							switch(Scenes.Common.ErrorManager.errorAction(failed_)){
							case 1:
								button01 = () => {
									Scenes.Common.NetworkManager.end();
								};
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							case 2:
								button01 = () => {
									Scenes.Common.NetworkManager.retryIdentity();
								};
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							default:
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							}
						}
					}),
					
					
					// 送信中の処理
					new Action<WWW>( ( waiting_ ) => {
					}) );
				
				// yield return 0 resumes on the next frame, so this polls once per frame until
				// end() or the manager clears the active state.
				while (Scenes.Common.NetworkManager.isNetworkActive ()) {
					yield return 0;
				}

				if(failedIn != null){
					if(failedIn.errorType == 457){
						Scenes.Common.LoadingCtlManager.connectingDraw( false );
						// The indicator is hidden first, and the error window appears 0.7 seconds
						// later.
						yield return new WaitForSeconds(0.7f);
						Scenes.Common.ErrorManager.openErrorWindow( failedIn, new Action( () => {
							PrideRia.Sys.Log ("NG!!!");
							// The button action restarts the producer-name input coroutine on main
							// with 0.5, so the user can enter a different name; the last callback
							// does nothing.
							main.StartCoroutine(this.ProducerNameChange(0.5f));
						}) , null, string.Empty, new Action(() => {
							// OK押下時(何もしない)
						}));
					}else{
						// Unreachable with the current failure callback, since failedIn is set
						// only for 457, but it restores the UI the same way as the success path.
						Scenes.Common.LoadingCtlManager.connectingDraw( false );
						Scenes.Common.NoTouchManager.noTouchEnable( false );
					}
				}else{
					Scenes.Common.LoadingCtlManager.connectingDraw( false );
					Scenes.Common.NoTouchManager.noTouchEnable( false );
				}
				PrideRia.Sys.Log ("リクエスト終了");
			}

			/// <summary>
			/// Same flow as ProducerNameChange, but for the player name: on success it updates
			/// player_name and uiName.
			/// </summary>
			private IEnumerator ChangeNameNetworkRequest(string name_) {
				Scenes.Common.NoTouchManager.noTouchEnable( true );
				Scenes.Common.LoadingCtlManager.connectingDraw( true );
				Scenes.Common.ErrorObject failedIn = null;

				// Uses playerNameRequest and playerNameAccess, and on success writes player_name
				// and uiName instead of the producer fields.
				playerNameRequest request = new playerNameRequest(name_);
				
				Scenes.Common.NetworkManager.playerNameAccess( request,
					
					// 名前変更成功時
					new Action( () => {
						PrideRia.Sys.Log ("名前変更更新リクエスト完了");
						// プレイヤー名の変更
						Scenes.Common.DataManager.userData.player_name = name_;

						// プレイヤー名
						uiName.text = name_;

						// 通信終了
						Scenes.Common.NetworkManager.end();
					}),
					
					
					// 名前変更失敗時
					new Action<Scenes.Common.ErrorObject> (( failed_ ) => {
						
						System.Action button01 = null;
						System.Action button02 = null;
						
						if(failed_.errorType == 551){	// 詐称疑惑
							Scenes.Common.ErrorManager.openErrorWindow( failed_, null, null, null,
							                                           () => {
								Scenes.Common.ErrorManager.openErrorWindow( failed_, button01, null, null, null);
								Scenes.Common.NetworkManager.end();
							});
						}else if(failed_.errorType == 457){	// NGワード
							failedIn = failed_;
							// Closes the same window key as the producer-name flow before storing
							// the error.
							Scenes.Common.WindowManager.close("Etc_NameEnter_WindowTitle");
							Scenes.Common.NetworkManager.end();
						}else{
							switch(Scenes.Common.ErrorManager.errorAction(failed_)){
							case 1:
								button01 = () => {
									Scenes.Common.NetworkManager.end();
								};
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							case 2:
								button01 = () => {
									Scenes.Common.NetworkManager.retryIdentity();
								};
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							default:
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							}
						}
					}),
					
					
					// 送信中の処理
					new Action<WWW>( ( waiting_ ) => {
					}) );
				
				while (Scenes.Common.NetworkManager.isNetworkActive ()) {
					yield return 0;
				}

				if(failedIn != null){
					if(failedIn.errorType == 457){
						Scenes.Common.LoadingCtlManager.connectingDraw( false );
						yield return new WaitForSeconds(0.7f);
						Scenes.Common.ErrorManager.openErrorWindow( failedIn, new Action( () => {
							PrideRia.Sys.Log ("NG!!!");
							// Reopens the input through NameChange rather than ProducerNameChange.
							main.StartCoroutine(this.NameChange(0.5f));
						}) , null, string.Empty, new Action(() => {
							// OK押下時(何もしない)
						}));
					}else{
						Scenes.Common.LoadingCtlManager.connectingDraw( false );
						Scenes.Common.NoTouchManager.noTouchEnable( false );
					}
				}else{
					Scenes.Common.LoadingCtlManager.connectingDraw( false );
					Scenes.Common.NoTouchManager.noTouchEnable( false );
				}
				PrideRia.Sys.Log ("リクエスト終了");
			}

			/// <summary>
			/// Same flow as the two name coroutines, applied to the self-introduction text: success
			/// writes self_introduction and uiIntroduction, and a 457 rejection closes the
			/// Etc_Introduction window and later reopens it through MyProfileWindow.
			/// </summary>
			private IEnumerator ChangeProfileNetworkRequest(string profile_) {
				Scenes.Common.NoTouchManager.noTouchEnable( true );
				Scenes.Common.LoadingCtlManager.connectingDraw( true );
				Scenes.Common.ErrorObject failedIn = null;

				profileRequest request = new profileRequest(profile_);
				
				Scenes.Common.NetworkManager.profileAccess( request,
					
					// プロフィール更新成功時
					new Action( () => {
						PrideRia.Sys.Log ("プロフィール更新リクエスト完了");
						// プロフィールの変更
						Scenes.Common.DataManager.userData.self_introduction = profile_;

						// ユーザプロフィール
						uiIntroduction.text = profile_;

						// 通信終了
						Scenes.Common.NetworkManager.end();
					}),
					
					
					// プロフィール更新失敗時
					new Action<Scenes.Common.ErrorObject> (( failed_ ) => {
						
						System.Action button01 = null;
						System.Action button02 = null;
						
						if(failed_.errorType == 551){	// 詐称疑惑
							Scenes.Common.ErrorManager.openErrorWindow( failed_, null, null, null,
							                                           () => {
								Scenes.Common.ErrorManager.openErrorWindow( failed_, button01, null, null, null);
								Scenes.Common.NetworkManager.end();
							});
						}else if(failed_.errorType == 457){	// NGワード
							failedIn = failed_;
							// The introduction window is closed here, unlike the name flows, which
							// close the name-entry window.
							Scenes.Common.WindowManager.close("Etc_Introduction");
							Scenes.Common.NetworkManager.end();
						}else{
							switch(Scenes.Common.ErrorManager.errorAction(failed_)){
							case 1:
								button01 = () => {
									Scenes.Common.NetworkManager.end();
								};
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							case 2:
								button01 = () => {
									Scenes.Common.NetworkManager.retryIdentity();
								};
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							default:
								Scenes.Common.ErrorManager.openErrorWindow(failed_, button01, button02, null, null);
								break;
							}
						}
					}),
					
					
					// 送信中の処理
					new Action<WWW>( ( waiting_ ) => {
					}) );
				
				while (Scenes.Common.NetworkManager.isNetworkActive ()) {
					yield return 0;
				}

				if(failedIn != null){
					if(failedIn.errorType == 457){
						Scenes.Common.LoadingCtlManager.connectingDraw( false );
						yield return new WaitForSeconds(0.7f);
						Scenes.Common.ErrorManager.openErrorWindow( failedIn, new Action( () => {
							PrideRia.Sys.Log ("NG!!!");
							// Reopens the profile editor on main after the banned-word error
							// window is confirmed.
							main.StartCoroutine(this.MyProfileWindow(0.5f));
						}) , null, string.Empty, new Action(() => {
							// OK押下時(何もしない)
						}));
					}else{
						Scenes.Common.LoadingCtlManager.connectingDraw( false );
						Scenes.Common.NoTouchManager.noTouchEnable( false );
					}
				}else{
					Scenes.Common.LoadingCtlManager.connectingDraw( false );
					Scenes.Common.NoTouchManager.noTouchEnable( false );
				}
				PrideRia.Sys.Log ("リクエスト終了");
			}
		}

		private partial class Scout : InfoCmn, ICardInfo {
			// 最大レアリティのON/OFF切り替え
			private GameObject _maxIcon;
			
			// カードステータスリスト
			private List<FriendCardStatus> cardStatusList;
			
			// Id格納配列
			private List<ushort> cardidList;
			
			// 一時画像格納
			private Dictionary<ushort, Texture> cardImage;

			public Scout(){
			}
			
			/// <summary>
			/// CmnInit runs first, then cardStatusList and cardidList take main's scout and cardid
			/// lists by reference, not as copies. scrollMax is set from the status list count, not
			/// the id count: with 5 statuses and 5 ids, scrollMax is 5. Every id's 512-size texture
			/// is then loaded synchronously here. A duplicate id in cardid makes Dictionary.Add
			/// throw ArgumentException, and calling Init again replaces the whole dictionary.
			/// </summary>
			public void Init(){
				// 個別表示の初期化
				CmnInit();
				
				// 一時画像格納
				cardImage = new Dictionary<ushort, Texture>();
				
				// カードステータスリスト
				cardStatusList = this.main.scout;

				// Id格納配列
				cardidList = this.main.cardid;

				// 取得したカードリストの数をスクロールMAXにする
				this.main.scrollMax = cardStatusList.Count;

				// 画像を事前に格納
				foreach (ushort cardid in cardidList) {
					// カードIDを範囲512の画像ファイル名に変換
					string file = Scenes.Common.DataManager.cardIdTo512ImgFileName( cardid );
					// ファイル名からリソースを参照
					Texture cardImg = Scenes.Common.ResourceManager.load2( file ).LoadAsset( file, typeof(Texture) ) as Texture;
					// Dictionaryに格納
					cardImage.Add( cardid, cardImg );
				}
			}
		}
	}
}
