/*
 * Runs the title scene's start-up coroutines: the first-launch choice between a new account and a
 * data transfer, the recovery boxes for an ID failure and for a suspended account, the resource
 * list refresh, the maintenance check and the choice of title screen. Dialog steps open a
 * WindowManager box. Its button actions set local flags, and its close action clears a wait flag
 * that the coroutine polls once per frame; the flags then decide whether to loop back, continue or
 * finish. Network steps start a NetworkManager request and poll isNetworkActive until the success
 * or error handler ends it. Results leave through callbacks or through shared fields such as
 * _titleMode, _resourceRecoveryActive and SceneControlManager.gotoDownloadScene, which
 * ResourceDownloadProcess sets and EntryProcess reads to skip itself. The nested BoxId and
 * ErrorType classes name the WindowManager button ids and ErrorManager.errorAction results that
 * the code switches on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Scenes.Common;
using Scenes.Menu.SubMenu.Etc;
using LitJson;
using Common.Network.Request;
using Object = UnityEngine.Object;
using Common.Data.Client;
using Common.Data.Server;
using iChuCryptogram = Zalraria.lormedex.iChuCryptogram;
using PrideRia;

namespace Scenes.Title{
	/// <summary>タイトルシーン</summary>
	public partial class Title : IchuFramework{
		#region コルーチン

		#region メンテナンス関連

		/// <summary>ＩＤ取得失敗時処理</summary>
		private IEnumerator IdErrorProcess(Action<ErrorObject> callback_){
			// Only the box's close action sets this to false, and it is set back to true before
			// the box is shown again; otherwise the wait below would pass straight through on the
			// next pass.
			var windowWait = true;
			// Stays null unless a branch assigns NoError, and callback_ receives whatever this
			// holds when the loop ends.
			ErrorObject err = null;
			var mail = false;
			var dataInit = false;
			// Becomes true only after the inquiry path, which shows the same box again; every
			// other choice leaves the loop.
			var loop = false;
			do{
				loop = false;

				/*
				 * ユーザーの決定をここに
				 */
				#region ボックス表示
				{
					const string WINDOW_ID = "idError";
					var title = StringIchuManager.getString(LSE.enStr.First_First_TakeoverOKWindowTitle);
					var body = StringIchuManager.getString(LSE.enStr.First_First_TakeoverOKWindow);
					var scroll = WindowManager.scrollType.kScroll01;

					var functions = new Dictionary<int, Action>();

					// Inquiry button: marks the mail path, which runs the user support screens and
					// then reopens this box.
					Action window1 = () => {
						WindowManager.close(WINDOW_ID);
						dataInit = false;
						mail = true;
					};
					functions.Add(BoxId11.AttentionCheck, window1);

					// Initialisation button: leads to a yes/no confirmation before any local data
					// is deleted.
					Action window2 = () => {
						WindowManager.close(WINDOW_ID);
						dataInit = true;
						mail = false;
					};
					functions.Add(BoxId11.CenterCallBack, window2);

					// Shut button: ends with NoError and touches no data.
					Action window0 = () => {
						WindowManager.close(WINDOW_ID);
						dataInit = false;
						mail = false;
						err = new ErrorObject(ErrorManager.errorList.NoError);
					};
					functions.Add(BoxId11.CenterBack, window0);

					// Releases the wait loop below once the box has closed.
					Action windowClose = () => {
						windowWait = false;
					};

					WindowManager.boxOpenId11(
						WINDOW_ID,
						title, body, scroll,
						functions,
						windowClose
					);

				}
				#endregion

				while(windowWait){
					yield return 0;
				}

				// Mail path: the user support init runs before the mail screen, and afterwards
				// windowWait and loop are set so the do-while shows the box again.
				if(mail){
					mail = false;
					yield return StartCoroutine(_userSupport.etcSubInitInTitle());
					yield return StartCoroutine(_userSupport.etcMailtoTitle());
					windowWait = true;
					loop = true;
				} else if(dataInit){
					//ゲーム中の初期化処理
					dataInit = false;
					windowWait = true;
					var initFlg = false;

					#region ボックス表示
					{
						const string WINDOW_ID = "saveInit";
						var title = StringIchuManager.getString(LSE.enStr.First_First_InitializationWindowTitle);
						var body = StringIchuManager.getString(LSE.enStr.First_First_InitializationWindow);
						var scroll = WindowManager.scrollType.kScroll01;

						var functions = new Dictionary<int, Action>();

						// Only this yes action sets initFlg; the no action just closes the box.
						Action window1 = () => {
							initFlg = true;
							WindowManager.close(WINDOW_ID);
						};
						functions.Add(BoxId12.RightOkCheck, window1);

						Action window02 = () => {
							WindowManager.close(WINDOW_ID);
						};
						functions.Add(BoxId12.RightBack, window02);

						Action windowClose = () => {
							windowWait = false;
						};

						WindowManager.boxOpenId12(
							WINDOW_ID,
							title, body, scroll,
							functions, windowClose
						);

					}
					#endregion

					while(windowWait){
						yield return 0;
					}
					if(initFlg){
						initFlg = false;

						// Deletion and reload happen behind the loading overlay, which is hidden
						// again once the data managers have been reloaded.
						LoadingCtlManager.nowLoadingDraw(true);
						//ファイル消去
						string filePath = Application.persistentDataPath;
						// Each fileDelete is separated by a one-frame yield, so the work is spread
						// over several frames while the overlay is shown.
						yield return 0;
						DataManager.fileDelete(Application.persistentDataPath, new List<string>(){ "SaveData" }, null, true);
						yield return 0;
						DataManager.fileDelete(Application.persistentDataPath, new List<string>(){ "BackupData"}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "ComCacheData"}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "list"}, null, true);

						yield return 0;
						// Cue lists are removed before the sound directories are deleted below;
						// the kKumaVoiceFileName list is removed separately when checkCueList
						// still returns it.
						SoundManager.removeAllCueList();

						if(SoundManager.checkCueList(ConstManager.kKumaVoiceFileName) != null)
						{
							SoundManager.removeCueList(ConstManager.kKumaVoiceFileName);
						}

						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ ConstManager.kUnity4SoundDir}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ ConstManager.kSoundDir}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "adv"}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "ingame"}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "string"}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "updateString"}, null, true);
						yield return 0;

						// Both asset bundle directories are deleted as well.
						DataManager.fileDelete(filePath, new List<string>(){ "assetbundle"}, null, true);
						yield return 0;
						DataManager.fileDelete(filePath, new List<string>(){ "assetbundle5"}, null, true);
						yield return 0;
						// The string files were deleted above, so strings are loaded again, and
						// the coroutine waits for the completion callback before reloading the
						// rest.
						var stringLoad = true;
						Action stringLoadAfter = () => {
							stringLoad = false;
						};
						StringIchuManager.resourceLoad(stringLoadAfter);
						while(stringLoad){
							yield return 0;
						}

						//各dataを初期化
						DataManager.requiredInfoLoad(false);
						DataManager.optionLoad();
						DataManager.userPolicyLoad();
						DataManager.charaParamListLoad(null);
						DataManager.cardParamListLoad(null);
						DataManager.stageListLoad(null);

						DataManager.requiredListJsonDataLoad(null);
						DataManager.resourceListJsonDataLoad(null);
						DataManager.lowFrequencyDataLoad(null);

						DataManager.basicInfoData = null;

						LoadingCtlManager.nowLoadingDraw(false);
				}

					err = new ErrorObject(ErrorManager.errorList.NoError);
					loop = false;
				}
			}while(loop);
			// Invoked once, after the loop ends; err is still null only if the box closed without
			// one of the actions above setting it.
			callback_(err);
			yield return 0;
		}
		/// <summary>アカウント停止</summary>
		private IEnumerator accountErrorProcess(Action<ErrorObject> callback_){
			// Same pattern as IdErrorProcess without the initialisation path. The inquiry button
			// shows the support mail screens and then the suspension box again, while OK and shut
			// both end with NoError.
			var windowWait = true;
			ErrorObject err = null;
			var mail = false;
			var loop = false;
			do{
				loop = false;
				#region ボックス表示
				{
					const string WINDOW_ID = "accountBan";
					var title = StringIchuManager.getString(LSE.enStr.Api_code_Error_WindowTite_016);
					var body = StringIchuManager.getString(LSE.enStr.Api_code_API_Error_451_1);
					var scroll = WindowManager.scrollType.kScroll01;

					var functions = new Dictionary<int, Action>();

					Action window1 = () => {
						WindowManager.close(WINDOW_ID);
						mail = true;
					};
					functions.Add(BoxId11.AttentionCheck, window1);

					Action window02 = () => {
						WindowManager.close(WINDOW_ID);
						mail = false;
						err = new ErrorObject(ErrorManager.errorList.NoError);
					};
					functions.Add(BoxId11.CenterCheck, window02);

					Action window0 = () => {
						WindowManager.close(WINDOW_ID);
						mail = false;
						err = new ErrorObject(ErrorManager.errorList.NoError);
					};
					functions.Add(BoxId11.CenterBack, window0);

					Action windowClose = () => {
						windowWait = false;
					};

					WindowManager.boxOpenId11(
						WINDOW_ID,
						title, body, scroll,
						functions,
						windowClose
					);

				}
				#endregion

				while(windowWait){
					yield return 0;
				}

				// windowWait and loop are reset only here, so the box is redisplayed only after
				// the mail path.
				if(mail){
					mail = false;
					yield return StartCoroutine(_userSupport.etcSubInitInTitle());
					yield return StartCoroutine(_userSupport.etcMailtoTitle());
					windowWait = true;
					loop = true;
				}
			}while(loop);
			callback_(err);
			yield return 0;
		}
		#endregion


		/*
		 * 初回起動時処理
		 * 処理：新規データ作成orデータ引き継ぎ
		 */
		private IEnumerator EntryProcess(Action rebootDelegate_){
			// ResourceDownloadProcess sets gotoDownloadScene when downloadCount is above zero;
			// while it is true, nothing in this coroutine runs.
			if(SceneControlManager.gotoDownloadScene)	yield break;

			//ロゴ表示用atlasロード
			AtlasManager.CommonAtlasTexLoad();

			#region ユーザーに生成確認
			// outloop drives the outer loop: true returns to the new/transfer choice box, and
			// false lets the entry process finish.
			var windowWait = true;
			var newEntry = false;
			var takeOver = false;
			var outloop = false;

			// Every flag is reset at the top of each pass, so a previous choice cannot carry over
			// when the choice box is shown again.
			do{
				windowWait = true;
				newEntry = false;
				takeOver = false;
				outloop = false;

				/*
				 * ユーザーの決定をここに
				 */
				#region ボックス表示
				{
					const string WINDOW_ID = "first";
					var title = StringIchuManager.getString(LSE.enStr.First_First_SelectWindowTitle);
					var body = StringIchuManager.getString(LSE.enStr.First_First_NewSuccessionWindow);
					var scroll = WindowManager.scrollType.kScroll01;

					var functions = new Dictionary<int, Action>();

					Action window1 = () => {
						takeOver = true;
						newEntry = false;
						WindowManager.close(WINDOW_ID);
					};
					functions.Add(BoxId22.LeftLeftCheck, window1);

					Action window2 = () => {
						takeOver = false;
						newEntry = true;
						WindowManager.close(WINDOW_ID);
					};
					functions.Add(BoxId22.LeftRightCheck, window2);

					Action windowClose = () => {
						windowWait = false;
					};

					WindowManager.boxOpenId22(
						WINDOW_ID,
						title, body, scroll,
						functions,
						windowClose
					);

				}
				#endregion

				while(windowWait){
					yield return 0;
				}
				// New account: the terms box is shown with the rules URL and no body text.
				// Agreeing only closes it and lets the entry finish; disagreeing shows a notice
				// whose close sets outloop, which returns to the new/transfer choice.
				if(newEntry){
					#region 利用規約確認

					// Nothing in this block sets loop to true, so the terms box is shown once per
					// pass of the outer loop.
					var loop = false;
					var non = false;
					do{
						windowWait = true;
						loop = false;
						#region ボックス表示
						{
							const string WINDOW_ID = "newEntry";
							var title = StringIchuManager.getString(LSE.enStr.First_First_PolicyOKWindowTitle);
							var scroll = WindowManager.scrollType.kScroll01;

							var functions = new Dictionary<int, Action>();

							Action window0 = () => {
								//利用規約は表示しているのでアクションしません
								WindowManager.close(WINDOW_ID);
							};
							functions.Add(BoxId22.LeftBack, window0);

							Action window1 = () => {
								non = true;
								WindowManager.close(WINDOW_ID);
							};
							functions.Add(BoxId22.RightCheck, window1);

							Action windowClose = () => {
								windowWait = false;
							};

							WindowManager.boxOpenId22(
								WINDOW_ID,
								title, null, scroll,
								functions,
								windowClose, DataManager.staticInfoData.url_rules
							);

						}
						#endregion

						while(windowWait){
							yield return 0;
						}

						if(non){
							#region ボックス表示
							windowWait = true;
							non = false;
							{
								const string WINDOW_ID = "ok";
								var title = StringIchuManager.getString(LSE.enStr.First_First_PolicyDisagreeWindowTitle);
								var body = StringIchuManager.getString(LSE.enStr.First_First_PolicyDisagreeWindow);
								var scroll = WindowManager.scrollType.kScroll01;

								var functions = new Dictionary<int, Action>();

								Action window1 = () => {
									WindowManager.close(WINDOW_ID);
								};
								functions.Add(BoxId02.OkCheck, window1);

								Action windowClose = () => {
									windowWait = false;
									loop = false;
									outloop = true;
								};

								WindowManager.boxOpenId02(
									WINDOW_ID,
									title, body, scroll,
									functions,
									windowClose
								);

							}
							#endregion

							while(windowWait){
								yield return 0;
							}
						}
					}while(loop);
					#endregion
				} else if(takeOver){
					#region データ引き継ぎ処理
					// Transfer: titleTakeOver reports index 0 to go back to the choice box, or
					// index 1 with the entered public ID and password to send. Any other index
					// sets neither flag, so both loops end.
					var publicId = (uint)0;
					var pass = (string)null;
					var com = false;
					var comLoop = false;
					do{

						com = false;
						comLoop = false;
						Action<int, uint, string> afterFunc = (index_, publicId_, pass_) => {
							if(index_ == 0){
								outloop = true;
							} else if(index_ == 1){
								com = true;
								publicId = publicId_;
								pass = pass_;
							}
						};

						yield return StartCoroutine(_takeOver.titleTakeOver(afterFunc));

						#region データ引き継ぎ通信
						// Input is locked and the connecting indicator is shown while the password
						// request runs.
						if(com){
							Sys.Log("引き継ぎ通信!!");
							NoTouchManager.noTouchEnable(true);
							LoadingCtlManager.connectingDraw(true);
							ErrorObject err = null;

							Sys.Log("passwordAccess Start");
							var passwordData = new passwordInputRequest(publicId, pass);
							// A Retry action reopens the error window and repeats the same
							// request; the other cases call NetworkManager.end() so that the wait
							// loop below can finish.
							Action<ErrorObject> dataError = e_ => {
								switch(ErrorManager.errorAction(e_)){
									case ErrorType.Retry:
										LoadingCtlManager.connectingDraw(false);
										Action retry = () => {
											LoadingCtlManager.connectingDraw(true);
											NetworkManager.retryIdentity();
										};
										ErrorManager.openErrorWindow(e_, retry);
										break;
									case ErrorType.Ignore:
										// A wrong ID or password (458): the window's OK ends the request and shows the transfer input again.
										ErrorManager.openErrorWindow(e_, () => {
											comLoop = true;
											NetworkManager.end();
										});
										break;
									// Interruption and any action not listed keep the error in err
									// for the handling after the wait loop.
									case ErrorType.Interruption:
									default:
										err = e_;
										NetworkManager.end();
										break;
								}
							};
							// On success, err stays null and comLoop stays false, which selects
							// the success branch after the wait.
							NetworkManager.passwordInputAccess(
								passwordData, () => {
									Sys.Log("引き継ぎ　成功");
									NetworkManager.end();
								}, dataError
							);

							// With Ignore, end() is called only after comLoop is set in the
							// window's action, so comLoop is already true when this wait finishes.
							while(NetworkManager.isNetworkActive()){
								yield return 0;
							}
							NoTouchManager.noTouchEnable(false);
							LoadingCtlManager.connectingDraw(false);

							// err chooses the follow-up. UserTakeOverError_04, ApiErrorVersion and
							// the Reboot action end in rebootDelegate_, and ApiErrorVersion first
							// opens the store URL when staticInfoData exists. The Interruption
							// action sets comLoop so the transfer input is shown again.
							if(err != null){
								var reboot = false;
								LoadingCtlManager.connectingDraw(false);
								Action button01 = null;
								Action button02 = null;
								var errorWait = true;

								if(err.errorType == ErrorManager.errorList.UserTakeOverError_04){
									Action reTry = () => {
										reboot = true;
										errorWait = false;
									};
									ErrorManager.openErrorWindow(err, null, null, null, reTry);
								} else if(err.errorType == ErrorManager.errorList.ApiErrorVersion){
									button01 = () => {
										if(DataManager.staticInfoData != null){
											Application.OpenURL(DataManager.staticInfoData.url_store);
										}
										reboot = true;
										errorWait = false;
									};
									ErrorManager.openErrorWindow(err, button01, button02);
								}else{
									switch(ErrorManager.errorAction(err)){
										case ErrorType.Reboot:
											button01 = () => {
												reboot = true;
												errorWait = false;
											};
											ErrorManager.openErrorWindow(err, button01, button02);
											break;
										case ErrorType.Interruption:
											button01 = () => {
												reboot = false;
												errorWait = false;
												comLoop = true;
											};
											ErrorManager.openErrorWindow(err, button01, button02);
											break;
									}
								}

								// Waits for the error window's button action; reboot then decides
								// between restarting and another transfer pass.
								while(errorWait){
									yield return 0;
								}
								err = null;
								if(reboot){
									rebootDelegate_();
									yield break;
								}
							}else if(!comLoop){
								yield return StartCoroutine(_takeOver.takeOverSuccess());
								Sys.Log("欠損チェックを行う必要あり18");
								// lostFileCheck = 1 is saved through requiredInfoUpdate before
								// rebooting; TitleInfoCheck sets the same flag when title
								// resources are missing.
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();

								rebootDelegate_();
								yield break;
							}
						}
						#endregion
					}while(comLoop);
					#endregion
				}
			}while(outloop);
			#endregion
			yield return 0;
		}
		/// <summary>起動後のダウンロード処理</summary>
		private IEnumerator ResourceDownloadProcess(Action rebootDelegate_){
			// The list is downloaded when none is loaded, or when the latest revision is newer
			// than the saved one. For example, latest 120 against saved 118 downloads, while 118
			// against 118 reads the cached list.
			var downLoad = false;
			if(ResourceManager.resourceListJsonData == null){
				Sys.Log("[0001]リソースリスト未ダウンロード");
				downLoad = true;
			} else if(DataManager.latestResourceListRevision() > DataManager.requiredInfoData.revisionResource){
				Sys.Log("[0002]リソースリビジョンが古いため更新:[現在]:" + DataManager.latestResourceListRevision() + "    セーブ内:" + DataManager.requiredInfoData.revisionResource);
				downLoad = true;
			}else{
				Sys.Log("キャッシュからリソースリスト読み込み");
			}

			if(downLoad){
				Sys.Log("リソースリストダウンロード");
				var anyVoiceCacheRemake = false;
				// The downloaded bytes are decrypted to JSON text, parsed into
				// ResourceListJsonData and saved, and the character any-voice list is released so
				// that it can be rebuilt below.
				NetworkManager.resourceDownLoad(ConstManager.kResourceList, bin_ => {
					iChuCryptogram cipher = new iChuCryptogram();
					var encryptText = cipher.decryptStr(bin_);

					ResourceManager.resourceListJsonData = JsonMapper.ToObject<ResourceListJsonData>(encryptText);
					ResourceManager.releaseCharaAnyVoiceList();
					DataManager.resourceListJsonDataUpdate();
					anyVoiceCacheRemake = true;
				}, e_ => {
					// Errors open a window whose retry action repeats the request; the error type
					// name is passed as the fourth argument.
					Action retry = () => {
						NetworkManager.retryIdentity();
					};
					ErrorManager.openErrorWindow(e_, retry, null, e_.errorType.ToString());
				});

				while(NetworkManager.isNetworkActive()){
					yield return 0;
				}

				// Only the success handler sets anyVoiceCacheRemake, so a failed download skips
				// the rebuild; the rebuild is awaited through its callback before
				// userPolicyCharaDataUpdate runs.
				if(anyVoiceCacheRemake){
					var createWait = true;
					ResourceManager.createCharaAnyVoiceList(() => {createWait = false;});
					while(createWait){
						yield return 0;
					}
					DataManager.userPolicyCharaDataUpdate();
				}
			}
			// The download list is built whether or not the resource list changed;
			// gotoDownloadScene is then cleared, and set again only when downloadCount is above
			// zero.
			yield return StartCoroutine(DownLoadFileListCreate());
			SceneControlManager.gotoDownloadScene = false;
			if(ResourceManager.downloadCount > 0)
			{
				Sys.Log("downloadCount:" + ResourceManager.downloadCount);
				Sys.Log("downloadSize:" + ResourceManager.downloadSize);
				SceneControlManager.gotoDownloadScene = true;
			}
			yield return 0;
		}
		/// <summary>リソース取得用ダウンロード対象抽出</summary>
		private IEnumerator DownLoadFileListCreate(){
			#region ダウンロード対象抽出

			Sys.Log("<color=green>ダウンロード対象抽出</color>");
			// The light loading indicator is shown and the frame is allowed to end first, so the
			// indicator can be drawn before the list building starts.
			LoadingCtlManager.nowLoadingLightDraw(true);
			yield return new WaitForEndOfFrame();
			var wait = true;
			// Waits for the completion callback of ResourceManager's list builder, whose results
			// ResourceDownloadProcess reads through downloadCount and downloadSize.
			ResourceManager.downloadFileListCreateCoroutine(() => { wait = false; });
			while(wait){
				yield return 0;
			}
			LoadingCtlManager.nowLoadingLightDraw(false);
			yield return 0;

			// A full garbage collection runs after the list is built, and then one more frame
			// passes.
			System.GC.Collect();
			yield return 0;

			#endregion
		}
		/// <summary>最新のリソースダウンロード済みか</summary>
		private IEnumerator MaintenanceCheck(bool maintenanceCheckOnly, Action<bool> delegate_ = null, ErrorObject errObj_ = null){
			// Wraps MaintenanceCheckComProcess with input locked and the connecting indicator on,
			// and restores both after it finishes; the result reaches delegate_, not the caller.
			NoTouchManager.noTouchEnable(true);
			LoadingCtlManager.connectingDraw(true);

			yield return StartCoroutine(MaintenanceCheckComProcess(maintenanceCheckOnly, delegate_, errObj_));

			LoadingCtlManager.connectingDraw(false);
			NoTouchManager.noTouchEnable(false);
			yield return 0;
		}
		/// <summary>最新のリソースダウンロード済みか通信処理</summary>
		private IEnumerator MaintenanceCheckComProcess(bool maintenanceCheckOnly_ = false, Action<bool> delegate_ = null, ErrorObject errObj_ = null){
			// The value passed to delegate_; it becomes true only for UserTakeOverError_04 when
			// maintenanceCheckOnly_ is false.
			var maintenanceActive = false;

			ErrorObject err = null;
			err = null;
			LoadingCtlManager.connectingDraw(true);
			var data = new maintenanceCheckRequest();

			// A Retry action shows a window whose retry repeats the request; every other action
			// stores the error and ends the request so the wait loop finishes.
			Action<ErrorObject> dataError = e_ => {
				LoadingCtlManager.connectingDraw(false);
				Action retry = null;
				Action close = null;
				switch(ErrorManager.errorAction(e_)){
					case ErrorType.Retry:
						retry = () => {
							LoadingCtlManager.connectingDraw(true);
							NetworkManager.retryIdentity();
						};
						ErrorManager.openErrorWindow(e_, retry, close);
						break;
					case ErrorType.Ignore:
					default:
						err = e_;
						NetworkManager.end();
						break;
				}
			};
			// The success handler clears err.
			NetworkManager.maintenanceCheckAccess(data, () => {
				err = null;
			}, dataError);
			while(NetworkManager.isNetworkActive()){
				yield return 0;
			}
			LoadingCtlManager.connectingDraw(false);
			// Set to true after every check, and back to false whenever an error remains.
			_resourceRecoveryActive = true;
			// A caller-supplied errObj_ replaces the request result, so an earlier error is
			// handled here even if this request succeeded. For example, passing
			// UserTakeOverError_04 with maintenanceCheckOnly_ false shows the error window, waits
			// for its action and reports true.
			if(errObj_ != null){
				err = errObj_;
			}

			if(err != null){
				LoadingCtlManager.connectingDraw(false);
				var errorWait = true;
				// With maintenanceCheckOnly_ true, or for any other error, no window is shown and
				// delegate_ receives false.
				if(err.errorType == ErrorManager.errorList.UserTakeOverError_04 && !maintenanceCheckOnly_){
					ErrorManager.openErrorWindow(err, null, null, null, ()=>{errorWait = false;});
					while(errorWait){
						yield return 0;
					}
					maintenanceActive = true;
				}
				_resourceRecoveryActive = false;
			}
			yield return 0;
			if(delegate_ != null){
				delegate_(maintenanceActive);
			}
			yield break;
		}

		/// <summary>サーバー側からのお知らせ情報を取得</summary>
		private IEnumerator TitleInfoCheck(ErrorObject errObj_ = null){
			// Stays null when TitleInfoComProcess passes no data, which leads to the normal title
			// with mode 0.
			TitleInfoData response = null;

			NoTouchManager.noTouchEnable(true);
			LoadingCtlManager.connectingDraw(true);

			yield return StartCoroutine(TitleInfoComProcess((response_)=>{
				response = response_;
			}, errObj_));

			LoadingCtlManager.connectingDraw(false);
			NoTouchManager.noTouchEnable(false);

			yield return 0;
			if(response == null || response.m_title == null || response.m_title.Count <= 0){
				// イベント無し
				_titleMode = 0;
			}else{
				TitleInfoStatus currentInfo = null;
				// Each entry is checked against its op_date to ed_date window; when several are
				// active, the last one enumerated wins.
				foreach(var pair in response.m_title){
					if(TimeManager.dayActive(pair.Value.op_date, pair.Value.ed_date)){
						currentInfo = pair.Value;
					}
				}

				if(currentInfo == null){
					Sys.Log("通常タイトル");
					_titleMode = 0;	//通常通り
				}else{
					#region DLリソース確認
					List<string> strList;
					// Each known title_no lists the asset bundles its screen needs. The mode is
					// used only if titleResourceCheck returns true for that list; otherwise
					// lostFileCheck = 1 is saved and the normal title (0) is used. For example,
					// title_no 3 with Title_003_Common.ab present sets _titleMode to 3.
					switch(currentInfo.title_no){
						case 1:		//タイトル画面01
							strList = new List<string>();
							strList.Add("Title_001_01_Logo.ab");
							strList.Add("Title_001_02_Bg.ab");
							strList.Add("Title_001_08_Touch.ab");
							strList.Add("Title_001_11_LogoEffect.ab");
							strList.Add("Title_001_11_StarLogoEF.ab");
							if(ResourceManager.titleResourceCheck(strList)){
								Sys.Log("エイプリルフール");
								_titleMode = currentInfo.title_no;
							}else{
								Sys.Log("通常タイトル2");
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						case 2:	//タイトル画面02
							strList = new List<string>();
							strList.Add("Title_002_02_Chr.ab");
							strList.Add("Title_002_05_Bg.ab");
							strList.Add("Title_002_08_Logo.ab");
							strList.Add("Title_002_08_Touch.ab");
							strList.Add("Title_002_12_DropSakuraEF.ab");
							strList.Add("Title_002_18_CollaboEffect.ab");
							strList.Add("Title_002_18_LogoEffect.ab");
							strList.Add("Title_002_18_PlumLogoEF.ab");
							strList.Add("Title_002_18_StarLogoEF.ab");

							if(ResourceManager.titleResourceCheck(strList)){
								Sys.Log("イケメン戦国");
								_titleMode = currentInfo.title_no;
							}else{
								Sys.Log("通常タイトル3");
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						case 3:	//タイトル画面03
							strList = new List<string>();
							strList.Add("Title_003_Common.ab");
							if(ResourceManager.titleResourceCheck(strList)){
								Sys.Log("１周年記念");
								_titleMode = currentInfo.title_no;
							}else{
								Sys.Log("通常タイトル4");
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						case 4:	//タイトル画面04
							strList = new List<string>();
							strList.Add("Title_004.ab");
							if(ResourceManager.titleResourceCheck(strList)){
								Sys.Log("夢キャス");
								_titleMode = currentInfo.title_no;
							}else{
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						// For titles 5 to 7, a second list of sound files is checked, with false
						// as the second argument, after the bundle check passes; if either check
						// fails, the mode falls back to 0 with lostFileCheck set.
						case 5:
							strList = new List<string>();
							strList.Add("Title_005.ab");
							if(ResourceManager.titleResourceCheck(strList)){
								strList = new List<string>();
								strList.Add("Sound001_02_999_001.acb");
								strList.Add("Sound001_02_999_001.awb");
								if(ResourceManager.titleResourceCheck(strList, false)){
									Sys.Log("アルケミスト");
									_titleMode = currentInfo.title_no;
								}else{
									DataManager.requiredInfoData.lostFileCheck = 1;
									DataManager.requiredInfoUpdate();
									_titleMode = 0;	//保持リソースが足りないため例外
								}
							}else{
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						case 6:
							strList = new List<string>();
							strList.Add("Title_006.ab");
							if(ResourceManager.titleResourceCheck(strList)){
								strList = new List<string>();
								strList.Add("Sound001_02_999_001.acb");
								strList.Add("Sound001_02_999_001.awb");
								if(ResourceManager.titleResourceCheck(strList, false)){
									Sys.Log("エイプリルフール2017");
									_titleMode = currentInfo.title_no;
								}else{
									DataManager.requiredInfoData.lostFileCheck = 1;
									DataManager.requiredInfoUpdate();
									_titleMode = 0;	//保持リソースが足りないため例外
								}
							}else{
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						case 7:
							strList = new List<string>();
							strList.Add("Title_007.ab");
							if(ResourceManager.titleResourceCheck(strList)){
								strList = new List<string>();
								strList.Add("Sound004_000_001_01.acb");
								strList.Add("Sound004_000_001_01.awb");
								strList.Add("Sound006_02_001_01.acb");
								strList.Add("Sound006_02_001_01.awb");
								strList.Add("Sound002_01_999_002.acb");
								if(ResourceManager.titleResourceCheck(strList, false)){
									Sys.Log("2周年記念");
									_titleMode = currentInfo.title_no;
								}else{
									DataManager.requiredInfoData.lostFileCheck = 1;
									DataManager.requiredInfoUpdate();
									_titleMode = 0;	//保持リソースが足りないため例外
								}
							}else{
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
								_titleMode = 0;	//保持リソースが足りないため例外
							}
							break;
						// Unknown title numbers fall back to the normal title without touching
						// lostFileCheck.
						default:
							_titleMode = 0;
							Sys.Log("例外");
							break;
					}
					#endregion
				}
			}

			yield break;
		}
		#endregion

		#region 定義

		/// <summary>boxOpenId02のボタン</summary>
		private static class BoxId02{
			/// <summary>
			/// The id under which the notice box's OK action is registered.
			/// </summary>
			public const int OkCheck = WindowManager.kBtnCenterOk;
		}
		/// <summary>boxOpenId11のボタン（問い合わせ・初期化・OK・戻る）</summary>
		private static class BoxId11{
			/// <summary>
			/// Ids of the boxOpenId11 buttons: AttentionCheck is the FAQ button that starts the
			/// mail path, CenterCallBack the initialise button, CenterCheck the OK button and
			/// CenterBack the shut button.
			/// </summary>
			public const int AttentionCheck = WindowManager.kBtnFAQ;
			public const int CenterCallBack = WindowManager.kBtnInit;
			public const int CenterCheck = WindowManager.kBtnCenterOk;
			public const int CenterBack = WindowManager.kBtnShut;
		}
		/// <summary>boxOpenId12のボタン（はい・いいえ）</summary>
		private static class BoxId12{
			/// <summary>
			/// Yes and no buttons of the initialisation confirmation; only yes leads to the
			/// deletion.
			/// </summary>
			public const int RightOkCheck = WindowManager.kBtnYes;
			public const int RightBack = WindowManager.kBtnNo;
		}
		/// <summary>boxOpenId22のボタン（引き継ぎ・新規、規約の同意・不同意）</summary>
		private static class BoxId22{
			/// <summary>
			/// LeftLeftCheck and LeftRightCheck are the transfer and new buttons of the first box;
			/// in the terms box, LeftBack maps to kBtnAgree and RightCheck to kBtnDisagree.
			/// </summary>
			public const int LeftLeftCheck = WindowManager.kBtnTakeOver;
			public const int LeftRightCheck = WindowManager.kBtnNew;
			public const int LeftBack = WindowManager.kBtnAgree;
			public const int RightCheck = WindowManager.kBtnDisagree;
		}
		/// <summary>ErrorManager.errorActionの戻り値</summary>
		private static class ErrorType{
			/// <summary>
			/// Values that ErrorManager.errorAction returns. The switches above repeat the request
			/// on Retry, and in EntryProcess they call rebootDelegate_ on Reboot.
			/// </summary>
			public const int Interruption = ConstManager.kErrorActionTitleReturn;
			public const int Retry = ConstManager.kErrorActionReconnection;
			public const int Ignore = ConstManager.kErrorActionEtc;
			public const int Reboot = ConstManager.kErrorActionAppEnd;
		}

		#endregion
	}
}
