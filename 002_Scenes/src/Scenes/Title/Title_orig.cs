/*
 * Prepares and runs the title screen. It deletes tutorial voice files that are no longer needed.
 * It downloads, decrypts and saves the required-resource list, then downloads the files it names
 * while showing progress, with a retry at each failure. It fetches the static config in retry
 * loops. It plays the title's In and Out animations for both the default and the April Fool
 * layouts. All of these are coroutines: they wait by polling shared flags or
 * NetworkManager.isNetworkActive() once per frame, and they share DataManager.staticInfoData and
 * the ResourceManager lists. RequiredProcess finishes by loading the font that the title labels
 * need, and the April Fool start routine destroys any earlier April Fool objects before it builds
 * new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;

using Zalraria.lormedex;
using LitJson;
using Common.Data.Server;
using Common.Data.Client;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Title {
    public partial class Title : Scenes.Common.IchuFramework {
        /// <summary>
        /// Removes the .acb and .awb voice pair for each of voice paths 1, 2 and 3. Each file is
        /// checked with Exists first, so a file that is already gone is skipped without error, and
        /// each deletion logs its own numbered message (001 to 006).
        /// </summary>
        IEnumerator tutorialHomeStoryVoiceDelete() {

			// チュートリアルで使うボイスを削除
			if (System.IO.File.Exists(DataManager.voicePath(1) + "Sound004_001_002_01.acb")) {
				System.IO.File.Delete(DataManager.voicePath(1) + "Sound004_001_002_01.acb");
				Sys.Log("不要ファイル削除001", "yellow");
			}
			if (System.IO.File.Exists(DataManager.voicePath(1) + "Sound004_001_002_01.awb")) {
				System.IO.File.Delete(DataManager.voicePath(1) + "Sound004_001_002_01.awb");
				Sys.Log("不要ファイル削除002", "yellow");
			}
			if (System.IO.File.Exists(DataManager.voicePath(2) + "Sound004_002_002_01.acb")) {
				System.IO.File.Delete(DataManager.voicePath(2) + "Sound004_002_002_01.acb");
				Sys.Log("不要ファイル削除003", "yellow");
			}
			if (System.IO.File.Exists(DataManager.voicePath(2) + "Sound004_002_002_01.awb")) {
				System.IO.File.Delete(DataManager.voicePath(2) + "Sound004_002_002_01.awb");
				Sys.Log("不要ファイル削除004","yellow");
			}
			if (System.IO.File.Exists(DataManager.voicePath(3) + "Sound004_003_002_01.acb")) {
				System.IO.File.Delete(DataManager.voicePath(3) + "Sound004_003_002_01.acb");
				Sys.Log("不要ファイル削除005", "yellow");
			}
			if (System.IO.File.Exists(DataManager.voicePath(3) + "Sound004_003_002_01.awb")) {
				System.IO.File.Delete(DataManager.voicePath(3) + "Sound004_003_002_01.awb");
				Sys.Log("不要ファイル削除006", "yellow");
			}
    		// Yields one frame so that callers can run this through StartCoroutine and wait for
    		// it.
    		yield return 0;
    	}

    	/// <summary>
    	/// Same pattern as the home-story cleanup, but only for the voicePath(1) pair, logging
    	/// messages 007 and 008.
    	/// </summary>
    	IEnumerator tutorialIngameVoiceDelete() {
    		
			// チュートリアルで使うボイスを削除
			if (System.IO.File.Exists(DataManager.voicePath(1) + "Sound004_001_013_03.acb")) {
				System.IO.File.Delete(DataManager.voicePath(1) + "Sound004_001_013_03.acb");
				Sys.Log("不要ファイル削除007", "yellow");
			}
			if (System.IO.File.Exists(DataManager.voicePath(1) + "Sound004_001_013_03.awb")) {
				System.IO.File.Delete(DataManager.voicePath(1) + "Sound004_001_013_03.awb");
				Sys.Log("不要ファイル削除008", "yellow");
			}

			yield return 0;
    	}

    	////////////////////////////////////////////////////////////////////////////////
		//==------------------------------------------------------------------------==
        #region TitleProcess
        ////////////////////////////////////////////////////////////////////////////////
        //==------------------------------------------------------------------------==

		// 必須リソースプロセス
		IEnumerator RequiredProcess() {
			// Records whether the white fill and the startup screen are shown, so that the
			// download branch draws them at most once and the closing block hides them only if
			// they were drawn.
			bool readyDraw = false;

			// 起動直後にリストが無いと
			if (ResourceManager.requiredListJsonData == null) {

				Sys.Log("画面準備1");
				// 白いの出してコネクティングも出す
				FadeManager.whiteFillDraw();
				// One frame passes between drawing the white fill and drawing the startup screen.
				yield return 0;

				LoadingCtlManager.startUpDraw(true);
				readyDraw = true;

				// リストダウンロード (なぜかここでリトライだとAPI通信エラーになる謎)
				yield return StartCoroutine(RequiredStaticCom((Action clickAction_) => {
					LoadingCtlManager.errorDraw(true);
					LoadingCtlManager.buttonRetryAction(clickAction_);
				}));
				LoadingCtlManager.buttonRetryAction(null);

				// 前提ファイルリストのDLリトライを抜けるためのwhileフラグ
				bool loop = false;

				// reqErr is written only by the error callback. The do-while repeats only when the
				// retry button sets loop to true.
				ErrorObject reqErr = null;
				do {
					reqErr = null;
					loop = false;

					LoadingCtlManager.connectingDraw(true);
					// On success the bytes are decrypted into JSON text, mapped to
					// ResourceListJsonData, kept in ResourceManager and written to local storage.
					NetworkManager.resourceDownLoad(ConstManager.kRequiredList,
					(byte[] bin_) => {

						// 復号
						iChuCryptogram cryptogram = new iChuCryptogram();
						string jsonText = cryptogram.decryptStr(bin_);

						// Json化
						ResourceManager.requiredListJsonData = JsonMapper.ToObject<ResourceListJsonData>(jsonText);
						// HDDに保存
						DataManager.requiredListJsonDataUpdate();
					},
					(ErrorObject e_) => {
						reqErr = e_;
					});

					// On failure the connecting indicator gives way to the error panel. Only the
					// retry callback clears errWait, so the coroutine stays in the loop below
					// until the button is pressed; pressing it restarts the request.
					if (reqErr != null) {
						yield return 0;
						bool errWait = true;
						LoadingCtlManager.connectingDraw(false);
						LoadingCtlManager.errorDraw(true);
						
						LoadingCtlManager.buttonRetryAction(() => {
							LoadingCtlManager.startUpDraw(true);

							NetworkManager.end();

							loop = true;
							errWait = false;
						});

						while (errWait) {
							yield return 0;
						}
					}
					// Polls each frame until NetworkManager reports no active request before it
					// decides whether to loop again.
					while (NetworkManager.isNetworkActive()) {
						yield return 0;
					}
				} while(loop);

				LoadingCtlManager.connectingDraw(false);  
			}

            // requiredFileListCreate reports completion through a callback; downloadSize is read
            // only after that callback has cleared checkWait.
            bool checkWait = true;
			// 前提ファイルリストを生成
			ResourceManager.requiredFileListCreate(() => {
                checkWait = false;
			});
            while (checkWait) {
                yield return 0;
            }
			// 現在のダウンロードサイズを取得
			if (ResourceManager.downloadSize > 0) {
				LoadingCtlManager.connectingDraw(true);

				// 起動描画出てなかったら出す
				if (!readyDraw) {
					FadeManager.whiteFillDraw();
					yield return 0;

					LoadingCtlManager.startUpDraw(true);
					readyDraw = true;
					yield return 0;
				}

				// static_configが通信してなかったら通信しに行く
				if (DataManager.staticInfoData == null) {
					yield return StartCoroutine(RequiredStaticCom((Action clickAction_) => {
						LoadingCtlManager.errorDraw(true);
						LoadingCtlManager.buttonRetryAction(clickAction_);
					}));
					LoadingCtlManager.buttonRetryAction(null);
				}

				// Keeps the screen awake during the download; the completion callback restores the
				// system setting.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

				// 前提ファイルのダウンロードをする
				bool wait = true;
				// completeSize adds up the sizes of finished files, and the per-request callback
				// adds the in-flight share. Example: totalSize 1000, completeSize 400, current
				// file 200 at progress 0.5 gives 100 + 400 = 500, which is 50%.
				uint totalSize = ResourceManager.downloadSize;
				
				uint completeSize = 0;
				float tmpSize = 0f;
				float lastProgress = 0f;
				float tmpPar;
				ResourceManager.download(() => {
					Screen.sleepTimeout = SleepTimeout.SystemSetting;

					wait = false;
				},
				(ErrorObject e_) => {
				},
				(uint size_) => {

					// Called per finished file, so the bar moves only by whole file sizes here.
					completeSize += size_;
					tmpPar = ((float)completeSize / (float)totalSize) * 100;
					LoadingCtlManager.percentValue(tmpPar);
				},
				(WWW www_, uint size_) => {

					tmpSize = 0;
					// tmpSize is the part of the current file received so far; it is cast to uint
					// before being added, so fractions of a byte are dropped.
					tmpSize = ((float)size_ * www_.progress);
					uint tmp = ((uint)tmpSize) + completeSize;
					tmpPar = ((float)tmp / (float)totalSize) * 100;
					LoadingCtlManager.percentValue(tmpPar);

				},
				true, (Action clickAction_) => {
					LoadingCtlManager.connectingDraw(false);
					LoadingCtlManager.errorDraw(true);

					tmpPar = ((float)completeSize / (float)totalSize) * 100;
					LoadingCtlManager.percentValue(tmpPar);
					LoadingCtlManager.buttonRetryAction(clickAction_);
				}, false);

				while (wait) {
					yield return 0;
				}

				// 100%メモリを描画したタイミングで少し待たせる
				float time = 0.0f;
				while (time < 1.5f) {
					time += TimeManager.deltaTime();
					yield return 0;
				}

				// 次ゲーム側実行でもう一度スタティックコンフィグをする
				DataManager.staticInfoData = null;
			}
			else {
				Sys.Log("必須ファイルダウンロード不要");
			}

			// Shows 100% for one frame before hiding the startup and connecting screens, and only
			// when this coroutine drew them.
			if (readyDraw) {
				LoadingCtlManager.percentValue(100);
				yield return 0;

				LoadingCtlManager.startUpDraw(false);
				LoadingCtlManager.connectingDraw(false);
			}
			// Cleared on both branches, so any config fetched in this routine is discarded before
			// the title goes on.
			DataManager.staticInfoData = null;

			// フォントロード
			AssetBundle font_tmp = ResourceManager.loadFont();
			ResourceManager.settingFont(font_tmp);

			GameObject.Find("Title/UI Root/UICamera/AnchorBottom/Title_Info/Ctrl_Info/LabelS_info").GetComponent<UILabel>().bitmapFont = ResourceManager.seuratCapieProB;
			GameObject.Find("Title/UI Root/UICamera/AnchorBottom/Title_Info/Ctrl_Ver/Label_Ver").GetComponent<UILabel>().bitmapFont = ResourceManager.seuratCapieProB;
			GameObject.Find("Title/UI Root/UICamera/AnchorBottom/Title_Info/Ctrl_ID/Label_ID").GetComponent<UILabel>().bitmapFont = ResourceManager.seuratCapieProB;
			yield return 0;
		}

		/// <summary>
		/// Fetches the static config, looping until it succeeds. errorDelegate_ receives an Action
		/// that restarts the request; the caller decides how the user triggers it, for example
		/// through a retry button.
		/// </summary>
		private IEnumerator RequiredStaticCom(Action<Action> errorDelegate_) {

			// static_configのリトライを抜けるためのwhileフラグ
			bool staticWait = false;

			ErrorObject err = null;
			do {
				LoadingCtlManager.connectingDraw(true);
					
				staticWait = false;
				err = null;

				// static_configが通信してなかったら通信する
				NetworkManager.staticConfigAccess((StaticInfoData data) => {

					// レビュー確認アップデート対応
					if (DataManager.staticInfoData == null) {
						DataManager.staticInfoData = data;

						if (DataManager.staticInfoData.apple_review_change_flag == 1) {
							staticWait = true;
						}
					} else {
						if (DataManager.staticInfoData.apple_review_change_flag == 1) {
							DataManager.staticInfoData = data;
							DataManager.staticInfoData.apple_review_change_flag = 1;
						} else {
							DataManager.staticInfoData = data;
						}

						staticWait = false;
					}

					NetworkManager.end();
				} , (ErrorObject e) => {
					err = e;
				});

				// Only the retry action clears errWait, and it also sets staticWait so the
				// do-while sends the request again.
				if (err != null) {
					bool errWait = true;
					LoadingCtlManager.connectingDraw(false);
					errorDelegate_(() => {
						// リトライしたらコネクティングに戻しwhileを続行させる
						LoadingCtlManager.startUpDraw(true);
						NetworkManager.end();
						staticWait = true;
						errWait = false;
					});

					while (errWait) {
						yield return 0;
					}
				}
				// Waits for the network to go idle before the loop condition is tested.
				while (NetworkManager.isNetworkActive()) {
					yield return 0;
				}
			} while (staticWait);
			yield return 0;
		}

        /// <summary>
        /// A title-side variant of the static-config loop. Errors are sorted by
        /// ErrorManager.errorAction into return-to-title, retry or close, and delegate_ is finally
        /// given reboot, which only the return-to-title path sets.
        /// </summary>
        private IEnumerator TitleStaticConfigAccess( bool errorSkip_ = false, Action<bool> delegate_ = null ) {

            // static_configのリトライを抜けるためのwhileフラグ
            bool staticWait = false;

            // リブートが必要かのフラグ
            bool reboot = false;

            do {
                staticWait = false;

                // Same review-flag handling as in RequiredStaticCom: a first response with flag 1
                // forces one more fetch, and later responses keep flag 1.
                Action<StaticInfoData> resSuccessAction = ( data ) => {

                    // レビュー確認アップデート対応
                    if ( DataManager.staticInfoData == null ) {

                        DataManager.staticInfoData = data;

                        if ( DataManager.staticInfoData.apple_review_change_flag == 1 ) {
                            staticWait = true;
                        }
                    }
                    else {

                        if ( DataManager.staticInfoData.apple_review_change_flag == 1 ) {
                            DataManager.staticInfoData = data;
                            DataManager.staticInfoData.apple_review_change_flag = 1;
                        } else {
                            DataManager.staticInfoData = data;
                        }

                        staticWait = false;
                    }

                    NetworkManager.end();
                };

                Action<ErrorObject> resErrorAction = ( e ) => {

                    LoadingCtlManager.connectingDraw( false );

                    Action retryAction = null;
                    Action closeAction = null;

                    // TitleTop: the window's retry button marks a reboot and ends the loop. With
                    // errorSkip_, the same happens at once and no window is shown.
                    switch ( ErrorManager.errorAction( e ) ) {
                        case eErrorActionState.TitleTop:

                            retryAction = () => {
                                reboot = true;
                                staticWait = false;
                                NetworkManager.end();
                            };

                            // エラーをスルーするモードを使用する場合はこちらをtrue
                            if ( errorSkip_ ) {
                                reboot = true;
                                staticWait = false;
                                NetworkManager.end();
                            }
                            break;
                            

                        // Retry: the button redraws the connecting indicator and calls
                        // retryIdentity; staticWait is not changed here.
                        case eErrorActionState.Retry: 
                            retryAction = () => {
                                LoadingCtlManager.connectingDraw(true);
                                NetworkManager.retryIdentity();
                            };
                            break;

                        // Close: ends the loop. No close action is attached, so closeAction stays
                        // null.
                        case eErrorActionState.Close:
                            staticWait = false;
                            break;
                    }

                    // With errorSkip_, no error window opens for any of the three states.
                    if ( !errorSkip_ ) {
                        ErrorManager.openErrorWindow( e, retryAction, closeAction );
                    }
                };

                NetworkManager.staticConfigAccess( resSuccessAction, resErrorAction );

                while ( NetworkManager.isNetworkActive() ) {
                    yield return 0;
                }
            } while ( staticWait );
            yield return 0;

            // delegate_ is optional; reboot stays false unless the TitleTop path ran.
            if ( delegate_ != null ) {
                delegate_( reboot );
            }
        }

        // 通常のタイトルバックを準備
        IEnumerator DefaultTitleStartProcess() {
            // 終わったアニメーション数
            int anmCount = 0;

            // 再起動した場合一度消してから新しく生成する必要がある
            SoundManager.removeCueList( ConstManager.kTitleBgm );
            // The cue sheet is removed and added again so that a restart builds a fresh one; one
            // frame passes before it plays.
            CueSheet bgm = SoundManager.addCueList( ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath( ConstManager.kTitleBgm ), 0 );
            yield return 0;

            bgm.play( "1", true );

            // Only _titleInfo's In animation reports completion, so the wait below ends when that
            // single animation finishes; the others run on their own coroutines.
            anmCount = 0;

            _starPT01.Play();
            _starPT02.Play();
            _starPT03.Play();
            _starA01.Play();
            _starA02.Play();
            _titleStar.gameObj.SetActive( true );

            _titleLogoEffect.SetActive( true );

            _titleWarningkuma.play( "Off" );
            _titleWarningTxt.play( "Off" );

            _titleTouch.play( "In" );
            _titleInfo.play( "In", new Action( () => { anmCount++; } ) );
            _titleLogo.play( "In" );
            _titleBg.play( "In" );
            _titleStar.play( "In" );

            StartCoroutine( _titleTouch.anmProcess() );
            StartCoroutine( _titleInfo.anmProcess() );
            StartCoroutine( _titleLogo.anmProcess() );
            StartCoroutine( _titleBg.anmProcess() );
            StartCoroutine( _titleStar.anmProcess() );

            while ( anmCount < 1 ) {
                yield return 0;
            }

            // The star object is turned off once the info animation has finished, even though its
            // In animation was started with the others.
            _titleStar.gameObj.SetActive( false );
            yield return 0;
        }

        // 通常のタイトルバックを終了して次の準備
        IEnumerator DefaultTitleEndProcess() {

            // 終わったアニメーション数
            int anmCount = 0;

            _titleStar.gameObj.SetActive( false );

            // Each of the four Out animations adds one to anmCount when it finishes, and the wait
            // below needs all four. An animation whose callback never runs would leave this
            // coroutine waiting forever.
            _titleTouch.play( "Out", new Action( () => {anmCount++;} ));
            _titleInfo.play( "Out", new Action( () => {anmCount++;} ));
            _titleLogo.play( "Out", new Action( () => {anmCount++;} ));
            _titleBg.play( "Out", new Action( () => {anmCount++;} ));

            StartCoroutine( _titleTouch.anmProcess() );
            StartCoroutine( _titleInfo.anmProcess() );
            StartCoroutine( _titleLogo.anmProcess() );
            StartCoroutine( _titleBg.anmProcess() );

            // 終わったアニメ数分待機
            while ( anmCount < 4 ) {
                yield return 0;
            }

            yield return 0;
        }

        // 通常のタイトルバックをInformation系統に切り替える時
        IEnumerator DefaultTitleButtonEndProcess() {
            // 終わったアニメーション数
            int anmCount = 0;

            // Star and touch prompt are hidden at once instead of animated out. Only info and
            // background play Out, so the wait counts to 2, and the logo stays as it is.
            _titleStar.gameObj.SetActive( false );
            _titleTouch.gameObj.SetActive( false );
            _titleInfo.play( "Out", new Action( () => {anmCount++;} ));
            _titleBg.play( "Out", new Action( () => {anmCount++;} ));
            StartCoroutine( _titleInfo.anmProcess() );
            StartCoroutine( _titleBg.anmProcess() );

            // 終わったアニメ数分待機
            while ( anmCount < 2 ) {
                yield return 0;
            }

            yield return 0;
        }

        #endregion



        ////////////////////////////////////////////////////////////////////////////////
        // エイプリルフール関連メソッド
        ////////////////////////////////////////////////////////////////////////////////
        #region aprilFool
        void aprilFoolInit() {
            // Only drops the references; aprilFoolObjectDestroy is what removes the scene objects
            // and then calls this.
            _aprilLogoAnm = null;
            _aprilBgAnm = null;
            _aprilTouchAnm = null;
            _aprilStar = null;
            _aprilStarPT01 = null;
            _aprilStarPT02 = null;
            _aprilStarPT03 = null;
            _aprilStarA01 = null;
            _aprilStarA02 = null;
            _aprilStarEffect = null;
            _aprilLogoEffect = null;
            _aprilRingB03 = null;
            _aprilRingA03 = null;
            _aprilRingPT = null;
            _aprilRingPT2 = null;
            _aprilRingPT3 = null;
        }
        /// <summary>
        /// Plays "Off" on each April Fool animator whose wrapper and GameObject both still exist;
        /// if none have been built, this does nothing.
        /// </summary>
        void aprilFoolAnmReset() {
            // ロゴ
            if( _aprilLogoAnm != null && _aprilLogoAnm.gameObj != null ){
            	_aprilLogoAnm.play( "Off" );
            }
            // バック
            if( _aprilBgAnm != null && _aprilBgAnm.gameObj != null ){
            	_aprilBgAnm.play( "Off" );
            }
            // Touch
            if( _aprilTouchAnm != null && _aprilTouchAnm.gameObj != null ){
            	_aprilTouchAnm.play( "Off" );
            }
            // Star
            if( _aprilStar != null && _aprilStar.gameObj != null ){
            	_aprilStar.play( "Off" );
            }
        }

        /// <summary>
        /// Destroys each April Fool object that exists, one frame apart. The particle fields point
        /// at components under the two effect roots, so they go with their parents, and
        /// aprilFoolInit then clears every reference.
        /// </summary>
        IEnumerator aprilFoolObjectDestroy() {
            // ロゴ
            if( _aprilLogoAnm != null && _aprilLogoAnm.gameObj != null ){
                UnityEngine.Object.Destroy( _aprilLogoAnm.gameObj );
                yield return 0;
            }
            // バック
            if( _aprilBgAnm != null && _aprilBgAnm.gameObj != null ){
                UnityEngine.Object.Destroy( _aprilBgAnm.gameObj );
                yield return 0;
            }
            // Touch
            if( _aprilTouchAnm != null && _aprilTouchAnm.gameObj != null ){
                UnityEngine.Object.Destroy( _aprilTouchAnm.gameObj );
                yield return 0;
            }
            // Star
            if( _aprilStar != null && _aprilStar.gameObj != null ){
                UnityEngine.Object.Destroy( _aprilStar.gameObj );
                yield return 0;
            }
            // Effect
            if( _aprilStarEffect != null ){
                UnityEngine.Object.Destroy( _aprilStarEffect );
                yield return 0;
            }
            // Effect
            if( _aprilLogoEffect != null ){
                UnityEngine.Object.Destroy( _aprilLogoEffect );
                yield return 0;
            }
            aprilFoolInit();
        }
        
        // エイプリルフールのタイトルバックを準備
        IEnumerator aprilFoolTitleStartProcess() {
            // 終わったアニメーション数
            int anmCount = 0;

            // 再起動した場合一度消してから新しく生成する必要がある（キャッシュ取得だとキレイに消えないものがあったため）
            SoundManager.removeCueList( ConstManager.kTitleBgm );
            // Same cue-sheet rebuild as the default start, followed by removal of any April Fool
            // objects left from an earlier run.
            CueSheet bgm = SoundManager.addCueList( ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath( ConstManager.kTitleBgm ), 0 );
            yield return 0;

            yield return StartCoroutine( aprilFoolObjectDestroy() );

            // Parents are found by anchor path under the Title root; each prefab is loaded from
            // its own bundle through load2 and added as a child, one frame apart.
            GameObject aprilLogoParent = GameObject.Find( "Title/" + TitleConst.kAnchorLeftTop + "/" );
            GameObject aprilBgParent = GameObject.Find( "Title/" + TitleConst.kAnchorTop + "/" );
            GameObject aprilTouchParent = GameObject.Find( "Title/" + TitleConst.kAnchorBottom + "/" );
            GameObject aprilEf = GameObject.Find( "Title/" + TitleConst.kAnchorLeftTop3d + "/" );

            GameObject aprilLogo = NGUITools.AddChild( aprilLogoParent, ResourceManager.load2( "Title_001_01_Logo" ).LoadAsset( "Title_001_01_Logo", typeof( GameObject )) as GameObject );
            yield return 0;
            GameObject aprilBg = NGUITools.AddChild( aprilBgParent, ResourceManager.load2( "Title_001_02_Bg" ).LoadAsset( "Title_001_02_Bg", typeof( GameObject )) as GameObject );
            yield return 0;

            GameObject aprilTouch = NGUITools.AddChild( aprilTouchParent, ResourceManager.load2( "Title_001_08_Touch" ).LoadAsset( "Title_001_08_Touch", typeof( GameObject )) as GameObject );
            yield return 0;
            GameObject aprilStarEf = NGUITools.AddChild( aprilEf, ResourceManager.load2( "Title_001_11_StarLogoEF" ).LoadAsset( "Title_001_11_StarLogoEF", typeof( GameObject )) as GameObject );
            yield return 0;
        	GameObject aprilLogoEf = NGUITools.AddChild( aprilEf, ResourceManager.load2( "Title_001_11_LogoEffect" ).LoadAsset( "Title_001_11_LogoEffect", typeof( GameObject )) as GameObject );
            yield return 0;

            // Each wrapper gets its In, Off, On and Out clip names; the star gets only In and Off.
            _aprilLogoAnm = new MenuGameObject( aprilLogo, new List<string>() { "Title_001_Logo_In", "Title_001_Logo_Off", "Title_001_Logo_On", "Title_001_Logo_Out" } );
            _aprilBgAnm = new MenuGameObject( aprilBg, new List<string>() { "Title_001_Bg_In", "Title_001_Bg_Off", "Title_001_Bg_On", "Title_001_Bg_Out" } );
            _aprilTouchAnm = new MenuGameObject( aprilTouch, new List<string>() { "Title_001_Touch_In", "Title_001_Touch_Off", "Title_001_Touch_On", "Title_001_Touch_Out" } );

            _aprilStar = new MenuGameObject( aprilStarEf.transform.FindChild( "Ctrl_Pos/Title_Star" ).gameObject, new List<string>() { "Title_001_Star_In", "Title_001_Star_Off" } );

            _aprilStarEffect = aprilStarEf;

            // Particle systems are looked up by fixed child paths inside the star and logo effect
            // prefabs; if any path is missing, FindChild returns null and the next access throws.
            _aprilStarPT01 = aprilStarEf.transform.FindChild( "Ctrl_Pos/Title_Star/TitleEF_RingPT01" ).gameObject.GetComponent<ParticleSystem>();
            _aprilStarPT02 = aprilStarEf.transform.FindChild( "Ctrl_Pos/Title_Star/TitleEF_RingPT02" ).gameObject.GetComponent<ParticleSystem>();
            _aprilStarPT03 = aprilStarEf.transform.FindChild( "Ctrl_Pos/Title_Star/TitleEF_RingPT03" ).gameObject.GetComponent<ParticleSystem>();
            _aprilStarA01 = aprilStarEf.transform.FindChild( "Ctrl_Pos/Title_Star/TitleEF_Ring_RingA01" ).gameObject.GetComponent<ParticleSystem>();
            _aprilStarA02 = aprilStarEf.transform.FindChild( "Ctrl_Pos/Title_Star/TitleEF_Ring_RingA02" ).gameObject.GetComponent<ParticleSystem>();

            _aprilLogoEffect = aprilLogoEf;

            _aprilRingB03 = _aprilLogoEffect.transform.FindChild( "Ctrl_LogoEffect/TitleEF_Ring_RingB03" ).gameObject.GetComponent<ParticleSystem>();
            _aprilRingA03 = _aprilLogoEffect.transform.FindChild( "Ctrl_LogoEffect/TitleEF_Ring_RingA03" ).gameObject.GetComponent<ParticleSystem>();

            _aprilRingPT = _aprilLogoEffect.transform.FindChild( "Ctrl_LogoEffect/TitleEF_RingPT" ).gameObject.GetComponent<ParticleSystem>();
            _aprilRingPT2 = _aprilLogoEffect.transform.FindChild( "Ctrl_LogoEffect/TitleEF_RingPT2" ).gameObject.GetComponent<ParticleSystem>();
            _aprilRingPT3 = _aprilLogoEffect.transform.FindChild( "Ctrl_LogoEffect/TitleEF_RingPT3" ).gameObject.GetComponent<ParticleSystem>();

            // A tap on the April Fool background sets _gotoSts to 0 and counts the tap only while
            // _tapCount is 0, so later taps are ignored.
            _aprilBgAnm.gameObj.AddComponent<MenuButtonClickAction>().clickAction( () => {
            	if( _tapCount == 0 ){
            		_gotoSts = 0;
            		_tapCount++;
            	}
            	
            });

            // 初期は未表示
            _aprilLogoEffect.SetActive( false );
            _aprilStar.gameObj.SetActive( false );
           	yield return 0;	// 一フレーム待たなくてはならない要素があるのでここに一フレ待機

            // From here the sequence matches the default start, with the April Fool objects in
            // place of the default ones; only _titleInfo's In animation is counted.
            bgm.play( "1", true );

            _aprilStarPT01.Play();
            _aprilStarPT02.Play();
            _aprilStarPT03.Play();
            _aprilStarA01.Play();
            _aprilStarA02.Play();
            _aprilStar.gameObj.SetActive( true );

            _aprilLogoEffect.SetActive( true );

            _titleWarningkuma.play( "Off" );
            _titleWarningTxt.play( "Off" );

            _aprilLogoAnm.play( "In" );
            _aprilBgAnm.play( "In" );
            _aprilTouchAnm.play( "In" );
            _titleInfo.play( "In" , new Action( () => { anmCount++; }));
            _aprilStar.play( "In" );

            StartCoroutine( _aprilLogoAnm.anmProcess() );
            StartCoroutine( _aprilBgAnm.anmProcess() );
            StartCoroutine( _aprilTouchAnm.anmProcess() );
            StartCoroutine( _titleInfo.anmProcess() );
            StartCoroutine( _aprilStar.anmProcess() );

            while ( anmCount < 1 ) {
                yield return 0;
            }

            _aprilStar.gameObj.SetActive( false );
            yield return 0;
        }

        // エイプリルフールのタイトルバックを終了して次の準備
        IEnumerator aprilFoolTitleEndProcess() {

            // 終わったアニメーション数
            int anmCount = 0;            

            _aprilStar.gameObj.SetActive( false );

            // Waits until all four Out animations report completion; unlike the default end
            // routine, it ends without an extra frame after the wait.
            _aprilTouchAnm.play( "Out" , new Action( () => {anmCount++;} ));
            _titleInfo.play( "Out", new Action( () => {anmCount++;} ));
            _aprilLogoAnm.play( "Out", new Action( () => {anmCount++;} ) );
            _aprilBgAnm.play( "Out", new Action( () => {anmCount++;} ));

            StartCoroutine( _aprilTouchAnm.anmProcess() );
            StartCoroutine( _titleInfo.anmProcess() );
            StartCoroutine( _aprilLogoAnm.anmProcess() );
            StartCoroutine( _aprilBgAnm.anmProcess() );

            // 終わったアニメ数分待機
            while ( anmCount < 4 ) {
                yield return 0;
            }
        }

        // エイプリルフールのタイトルバックをInformation系統に切り替える時
        IEnumerator aprilFoolButtonEndProcess() {
            // 終わったアニメーション数
            int anmCount = 0;

            // As in the default button end, touch and star are hidden at once and only info and
            // background are counted, so the wait is for 2.
            _aprilStar.gameObj.SetActive( false );
            _aprilTouchAnm.gameObj.SetActive( false );
            _titleInfo.play( "Out", new Action( () => {anmCount++;} ));
            _aprilBgAnm.play( "Out", new Action( () => {anmCount++;} ));
            StartCoroutine( _titleInfo.anmProcess() );
            StartCoroutine( _aprilBgAnm.anmProcess() );

            // 終わったアニメ数分待機
            while ( anmCount < 2 ) {
                yield return 0;
            }

            yield return 0;
        }
        #endregion

        #region 戦国図鑑
        // 戦国図鑑メソッド
        void sengokuInit() {
            // Only clears the references to the sengoku title objects and their particle systems;
            // no object is destroyed here.
            _sengokuChrAnm          = null;
            _sengokuBgAnm           = null;
            _sengokuTouchAnm        = null;
            _sengokuLogoAnm         = null;
            _sengokuStar            = null;

            _sengokuDropSakuraEffect = null;
            _sengokuCollaboEffect   = null;
            _sengokuLogoEffect      = null;
            _sengokuPlumLogoEffect  = null;
            _sengokuStarEffect      = null;

            _collaboRingB03         = null;
            _collaboRingA03         = null;
            _collaboRingPT          = null;
            _collaboRingPT2         = null;
            _collaboRingPT3         = null;

            _logoRingB03            = null;
            _logoRingA03            = null;
            _logoRingPT             = null;
            _logoRingPT2            = null;
            _logoRingPT3            = null;

            _plumRingPT01           = null;
            _plumRingPT02           = null;
            _plumRingPT03           = null;

            _starRingPT01           = null;
            _starRingPT02           = null;
            _starRingPT03           = null;

            _dropSakura             = null;

            
        }

        #endregion

        /// <summary>
        /// ErrorManager.errorActionの戻り値（静的情報取得のエラー処理）
        /// </summary>
        private static class eErrorActionState {
            /// <summary>
            /// Int constants that match the ConstManager action codes, so the switch in
            /// TitleStaticConfigAccess can use them as case labels: return to title, reconnect and
            /// app end.
            /// </summary>
            public const int TitleTop = ConstManager.kErrorActionTitleReturn;
            public const int Retry = ConstManager.kErrorActionReconnection;
            public const int Close = ConstManager.kErrorActionAppEnd;
        }
    }
}
