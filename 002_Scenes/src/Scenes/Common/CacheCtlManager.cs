/*
 * Runs the cache deletion flow as a chain of coroutines on one MonoBehaviour. First it fetches the
 * downloaded-data summary through a callback. If nothing is cached, it shows a notice and ends.
 * Otherwise it shows a selection window with three radio toggles (story, voice, live), whose state
 * is kept in a byte bitmask. Button clicks are queued as a single pending action and run by the
 * coroutine loop on a later frame, with touch blocked in between. A chosen deletion goes through a
 * confirm window, a progress window that deletes files one per frame, and a completion window, and
 * the caller's callback runs at the end.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using static LSE;

namespace Scenes.Common
{
	public class CacheCtlManager : MonoBehaviour
	{
		/// <summary>
		/// Bits of the selection mask buttonSts. Story matches data category 1, voice category 2
		/// and live category 3, both in the size labels and in the delete targets.
		/// </summary>
		const byte _kStoryButtonBit = 1 << 0;
		const byte _kLoveVoiceButtonBit = 1 << 1;
		const byte _kLiveButtonBit = 1 << 2;


		/// <summary>
		/// Only the first instance to wake is stored. openCacheClearWindow runs its coroutines on
		/// that instance, so one must have woken before that call.
		/// </summary>
		static CacheCtlManager _instance;
		void Awake()
		{
			PrideRia.Sys.Log("Awake:CacheCtlManager");
			if( _instance == null ) {
				_instance = this;
			}
		}

		// Use this for initialization
		void Start () {
		}
	
		// Update is called once per frame
		void Update () {
		}

		void OnDestroy()
		{
		}

		#region オブジェクト初期化
		/// <summary>
		/// _instance is dereferenced directly here. callback_ runs once the flow finishes, whether
		/// it ended at the empty-cache notice, at a cancel, or after deleting.
		/// </summary>
		public static void openCacheClearWindow( Action callback_ = null )
		{
			_instance.StartCoroutine( _instance.CacheClear( callback_ ) );
		}
		#endregion

		/// <summary>
		/// Holds eachTimeData for the whole flow and releases it before calling callback_ on both
		/// exit paths. Every wait is a per-frame poll of a flag that a window callback sets.
		/// </summary>
		IEnumerator CacheClear( Action callback_ )
		{
			EachTimeDownLoadCtl eachTimeData = null;
			bool eachWait = true;
			// Creation is asynchronous. The loop below yields one frame at a time until the
			// callback has stored the result and cleared eachWait.
			ResourceManager.eachTimeDataCreate(
				( EachTimeDownLoadCtl eachTimeData_ ) => {
					eachTimeData = eachTimeData_;
					eachWait = false; } );
			while( eachWait ) {yield return 0; }

			//ダウンロードしているデータがない場合は、了承ウィンドウを出して終わり
			if( eachTimeData.totalSize() == 0 ) {
				PrideRia.Sys.Log( "キャッシュ削除対象がない", "yellow" );
				bool nonfileWait = true;
				WindowManager.boxOpenId02( "NonFileWindow", 
				                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteCheck_WindowTitle ),
				                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDelete_Not_Window ),
				                    WindowManager.scrollType.kScroll03,
				                    new Dictionary<int, Action>() {
					{ WindowManager.kBtnCenterOk, () => { WindowManager.close("NonFileWindow"); } },
				},
				                    () => { 
					GC.Collect();
					PrideRia.Sys.Log( "終了処理:NonFileWindow" ); 
					nonfileWait = false; } );
				while( nonfileWait ) { yield return 0; }

				if( eachTimeData != null ) {
					eachTimeData.release();
					eachTimeData = null;
				}
				if( callback_ != null ) {
					callback_();
				}
				yield break;
			}



			// wait stays true until the selection window's close callback fires. After the loop it
			// tells whether the window still has to be closed.
			bool wait = true;
			WindowManager.boxOpenId42( "cacheClearSelect",
			                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteSelect_WindowTitle ),
			                    (GameObject)Resources.Load( "Data/UI/Loading/Loading_LinkWinW_CacheDeleteSelect" ),
			                    WindowManager.scrollType.kScroll03,
			                    null,
			                    () => { wait = false; } );
			// Waits one frame after opening before looking up the window body and its buttons.
			yield return 0;
			bool loop = true;
			bool isDelete = false;

			// Starts at 0, so every radio is off and deleteCtl below disables the delete button
			// until something is picked.
			byte buttonSts = 0;
			// Holds at most one queued click. Each click handler stores its action only if none is
			// pending and blocks touch. The main loop runs that action, clears it and unblocks
			// touch, so further clicks in the meantime are dropped.
			Action buttonAction = null;

			GameObject body = WindowManager.bodyObject( "cacheClearSelect" );
			yield return 0;
			GameObject cancellButton = body.transform.FindChild( "Ctrl_Btn/Ctrl_Btn03" ).gameObject;
			GameObject allSelectButton = body.transform.FindChild( "Ctrl_Btn/Ctrl_Btn02_0" ).gameObject;
			GameObject selectClearButton = body.transform.FindChild( "Ctrl_Btn/Ctrl_Btn02_1" ).gameObject;
			GameObject cacheClearButton = body.transform.FindChild( "Ctrl_Btn/Ctrl_Btn01" ).gameObject;

			GameObject storyInfo = body.transform.FindChild( "Ctrl_StoryInfo/Ctrl_Radio/Btn_Radio" ).gameObject;
			UISprite storySprite = storyInfo.GetComponent<UISprite>();
			UILabel storyDataSizeLabel = body.transform.FindChild( "Ctrl_StoryInfo/LabelS_Story" ).gameObject.GetComponent<UILabel>();
			// Each label shows one category's total size converted with Util.byte2Mega. Category 1
			// is story, 2 is voice and 3 is live.
			string storyTmp = string.Format( StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteSelect_Story_New ), Util.byte2Mega(eachTimeData.category(1).totalSize));
			storyDataSizeLabel.text = storyTmp;

			GameObject loveInfo = body.transform.FindChild( "Ctrl_VoiceInfo/Ctrl_Radio/Btn_Radio" ).gameObject;
			UISprite loveSprite = loveInfo.GetComponent<UISprite>();
			UILabel loveDataSizeLabel = body.transform.FindChild( "Ctrl_VoiceInfo/LabelS_Voice" ).gameObject.GetComponent<UILabel>();
			string loveTmp = string.Format( StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteSelect_Voice_New ), Util.byte2Mega(eachTimeData.category(2).totalSize));
			loveDataSizeLabel.text = loveTmp;

			GameObject liveInfo = body.transform.FindChild( "Ctrl_LiveInfo/Ctrl_Radio/Btn_Radio" ).gameObject;
			UISprite liveSprite = liveInfo.GetComponent<UISprite>();
			UILabel liveDataSizeLabel = body.transform.FindChild( "Ctrl_LiveInfo/LabelS_Live" ).gameObject.GetComponent<UILabel>();
			string liveTmp = string.Format( StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteSelect_Live_New ), Util.byte2Mega(eachTimeData.category(3).totalSize));
			liveDataSizeLabel.text = liveTmp;

			PrideRia.WidgetColorContainerMaster cacheClearColor = cacheClearButton.GetComponent<PrideRia.WidgetColorContainerMaster>();
			BoxCollider cacheClearCllider = cacheClearButton.GetComponent<BoxCollider>();

			// Shows the clear-selection button only when all three bits are set (mask value 7);
			// otherwise it shows select-all.
			Action selectCtl = () => {
				if( buttonSts == (_kLoveVoiceButtonBit|_kStoryButtonBit|_kLiveButtonBit) ) {
					selectClearButton.SetActive( true );
					allSelectButton.SetActive( false );
				} else {
					selectClearButton.SetActive( false );
					allSelectButton.SetActive( true );
				}
			};

			// The delete button is colored as enabled (index 0) and clickable only while at least
			// one category is selected.
			Action deleteCtl = () => {
				if( buttonSts > 0 ) {
					cacheClearColor.ApplyColorIndex = 0;
					cacheClearCllider.enabled = true;
				} else {
					cacheClearColor.ApplyColorIndex = 1;
					cacheClearCllider.enabled = false;
				}
			};

			// Flips one bit and picks the sprite from that bit's new state. Example: with
			// buttonSts 5 (story and live), pressing voice (2) gives 7, shows "Loading_RadioBtn_1"
			// and swaps in the clear-selection button.
			Action<UISprite,byte> buttonCtl = ( sprite_, keyDef_ ) => { 
				buttonSts ^= keyDef_;
				sprite_.spriteName = ( buttonSts & keyDef_ ) == 0 ? "Loading_RadioBtn_0" : "Loading_RadioBtn_1" ;
				selectCtl();
				deleteCtl();
			};

			// Sets the bit regardless of its current state. It does not refresh the other buttons,
			// so callers run selectCtl and deleteCtl after setting all three.
			Action<UISprite,byte> buttonON = ( sprite_, keyDef_ ) => { 
				buttonSts |= keyDef_;
				sprite_.spriteName = "Loading_RadioBtn_1" ;
			};

			Action<UISprite,byte> buttonOFF = ( sprite_, keyDef_ ) => { 
				// keyDef_ ^ 0xff is a mask with every bit but keyDef_ set. For live (4) that is
				// 0xFB, and 7 & 0xFB = 3, which clears only the live bit.
				buttonSts &= (byte)(keyDef_ ^ 0xff);
				sprite_.spriteName = "Loading_RadioBtn_0" ;
			};

			// Cancel only ends the loop. isDelete stays false, so control goes straight to the
			// cleanup after the loop.
			cancellButton.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						loop = false;
					};
				}
			});

			allSelectButton.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						buttonON( storySprite, _kStoryButtonBit );
						buttonON( loveSprite, _kLoveVoiceButtonBit );
						buttonON( liveSprite, _kLiveButtonBit );
						selectCtl();
						deleteCtl();
					};
				}
			});

			selectClearButton.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						buttonOFF( storySprite, _kStoryButtonBit );
						buttonOFF( loveSprite, _kLoveVoiceButtonBit );
						buttonOFF( liveSprite, _kLiveButtonBit );
						selectCtl();
						deleteCtl();
					};
				}
			});

			// Only sets isDelete. The loop checks it in the same pass, right after running this
			// action.
			cacheClearButton.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						isDelete = true;
					};
				}
			});

			storyInfo.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						buttonCtl( storySprite, _kStoryButtonBit );
					};
				}
			});
			loveInfo.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						buttonCtl( loveSprite, _kLoveVoiceButtonBit );
					};
				}
			});
			liveInfo.AddComponent<Menu.MenuButtonClickAction>().clickAction( () => {
				if( buttonAction == null ) {
					NoTouchManager.noTouchEnable( true );
					buttonAction = () => {
						ResidentCueManager.clickPlay();
						buttonCtl( liveSprite, _kLiveButtonBit );
					};
				}
			});

			deleteCtl();

			// Each pass runs at most one queued click, then handles a pending delete, then yields
			// a frame.
			while( loop ) {
				if( buttonAction != null ) {
					buttonAction();
					buttonAction = null;
					NoTouchManager.noTouchEnable( false );
				}
				// Touch stays blocked while the selection window closes and the whole delete
				// sequence runs. Because the close callback has set wait to false, the cleanup
				// block after the loop is skipped.
				if( isDelete ) {
					NoTouchManager.noTouchEnable( true );
					yield return 0;
					WindowManager.close( "cacheClearSelect" );
					while( wait ) { yield return 0; }

					//プログレスバー処理開始
					yield return StartCoroutine( CacheDeleteCtl( buttonSts, eachTimeData ) );


					isDelete = false;
					loop = false;
					NoTouchManager.noTouchEnable( false );
				}
				yield return 0;
			}

			// wait is still true here only when the loop ended by cancel, so the selection window
			// is closed and awaited here.
			if( wait ) {
				WindowManager.close( "cacheClearSelect" );
				while( wait ) { yield return 0; }
				NoTouchManager.noTouchEnable( false );
			}
			if( eachTimeData != null ) {
				eachTimeData.release();
				eachTimeData = null;
			}
			if( callback_ != null ) {
				callback_();
			}
			
			yield return 0;
		}

		/// <summary>
		/// Runs confirm, delete with progress, an optional voice flag update, then completion. A
		/// "No" answer in the confirm window returns before any file is touched, and the caller
		/// then goes through its usual cleanup.
		/// </summary>
		IEnumerator CacheDeleteCtl( byte buttonSts_, EachTimeDownLoadCtl eachTimeData_ ) 
		{
			//　削除してもよろしいでしょうか的な確認ウィンドウを出す
			bool cancell = true;
			yield return StartCoroutine( CacheDeleteCheckWindowOpen( buttonSts_, 
			                                                        ( bool cancell_ ) => { cancell = cancell_; },
			                                                        eachTimeData_ ) );
			yield return 0;
			if( cancell == true ) { yield break; }

			//削除中ウィンドウを出す
			yield return StartCoroutine( CacheDeleteWindowOpen( eachTimeData_ ) );

			//ボイスを削除したら、ダウンロードフラグも切る
			if( (buttonSts_ & _kLoveVoiceButtonBit) != 0 ) {
				yield return 0;
				DataManager.allCharaAllNonDownloadPolisyUpdate(true);
				yield return 0;
			}

			//削除したよウィンドウを出す
			yield return StartCoroutine( CacheDeleteAfterWindowOpen() );
			yield return 0;
		}

		/// <summary>
		/// Marks obj[1], obj[2] and obj[3] as delete targets from the mask and sums their file
		/// counts into totalFileCount, both of which CacheDeleteWindowOpen reads. The body text
		/// lists the chosen category names in story, voice, live order. The answer reaches the
		/// caller through delegate_ only after the window has closed: true for No, false for Yes.
		/// </summary>
		IEnumerator CacheDeleteCheckWindowOpen( byte buttonSts_, Action<bool> delegate_, EachTimeDownLoadCtl eachTimeData_ ) 
		{

			bool cancell = true;

			string deleteType = string.Empty;
			// Reset before summing, so running this again on the same data does not add to a
			// previous total.
			eachTimeData_.totalFileCount = 0;
			if( (buttonSts_ & _kStoryButtonBit) != 0 ) {
				deleteType += StringIchuManager.getString( enStr.MenuCommon_Common_Cache_Story );
				eachTimeData_.totalFileCount += eachTimeData_.categoryFileCount( 1 ); 
				eachTimeData_.obj[1].deleteTarget = true;
			} else {
				eachTimeData_.obj[1].deleteTarget = false;
			}
			if( (buttonSts_ & _kLoveVoiceButtonBit) != 0 ) {
				deleteType += StringIchuManager.getString( enStr.MenuCommon_Common_Cache_Voice_New );
				eachTimeData_.totalFileCount += eachTimeData_.categoryFileCount( 2 ); 
				eachTimeData_.obj[2].deleteTarget = true;
			} else {
				eachTimeData_.obj[2].deleteTarget = false;
			}
			if( (buttonSts_ & _kLiveButtonBit) != 0 ) {
				deleteType += StringIchuManager.getString( enStr.MenuCommon_Common_Cache_Live );
				eachTimeData_.totalFileCount += eachTimeData_.categoryFileCount( 3 ); 
				eachTimeData_.obj[3].deleteTarget = true;
			} else {
				eachTimeData_.obj[3].deleteTarget = false;
			}
			string 	bodyText = string.Format( StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteCheck_New_Window ), deleteType );
			bool wait = true;
			WindowManager.boxOpenId22( "cacheClearCheck", 
			                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteCheck_WindowTitle ),
			                    bodyText,
			                    WindowManager.scrollType.kScroll01,
			                    new Dictionary<int, Action>() {
				{ WindowManager.kBtnNo, () => { cancell = true; WindowManager.close( "cacheClearCheck" ); } },
				{ WindowManager.kBtnYes, () => { cancell = false; WindowManager.close( "cacheClearCheck" ); } },
			},
			                    () => { wait = false; } );

			while( wait ) { yield return 0; }

			yield return 0;
			delegate_( cancell );

		}

		/// <summary>
		/// Shows 0% for two seconds, then deletes every path of each targeted category, one file
		/// per frame, updating the file count and gauge after each one. It then shows 100% for two
		/// seconds and closes the window.
		/// </summary>
		IEnumerator CacheDeleteWindowOpen( EachTimeDownLoadCtl eachTimeData_ ) 
		{
			bool wait = true;
			WindowManager.boxOpenId42( "cacheClear",
			                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteNow_WindowTitle ),
			                    (GameObject)Resources.Load( "Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL" ),
			                    WindowManager.scrollType.kScroll03,
			                    null,
			                    () => { wait = false; } );
			yield return 0;


			GameObject body = WindowManager.bodyObject( "cacheClear" );
			UILabel dlLabel = body.transform.FindChild( "LabelS_DL_Txt" ).gameObject.GetComponent<UILabel>();
			dlLabel.text = StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteNow_Window );		

			GameObject warning = body.transform.FindChild( "Ctrl_Gage/LabelS_DL_Warning" ).gameObject;
			warning.SetActive( false );
			UILabel delText = body.transform.FindChild( "Ctrl_Gage/LabelS_DL1" ).gameObject.GetComponent<UILabel>();
			delText.text = StringIchuManager.getString( enStr.MenuCommon_Common_VoiceDelete );		

			UILabel delFileCount = body.transform.FindChild( "Ctrl_Gage/Label_Byte" ).gameObject.GetComponent<UILabel>();
			delFileCount.text = string.Format( StringIchuManager.getString( enStr.MenuCommon_Common_VoiceDelete_File ), 0, eachTimeData_.totalFileCount );
			UISprite gage = body.transform.FindChild( "Ctrl_Gage/Gage" ).gameObject.GetComponent<UISprite>();			
			gage.fillAmount = 0.0f;
			UILabel parcent = body.transform.FindChild( "Ctrl_Gage/Label_Percent" ).gameObject.GetComponent<UILabel>();
			parcent.text = "0%";
			yield return new WaitForSeconds(2.0f);

			int completeCount = 0;
			float completeCountF = 0.0f;
			// A float total gives a fractional ratio. Example: with 40 files, after 10 deletions
			// parF is 0.25, so the gauge fills a quarter and the label reads "25%". The ratio is
			// capped at 1.
			float totalCountF = eachTimeData_.totalFileCount;
			foreach( KeyValuePair<int, EachTimeDownLoadObject> pair in eachTimeData_.obj ) {
				if( pair.Value.deleteTarget == false ) {
					PrideRia.Sys.Log( "skip:" + pair.Key );
					continue;
				}
				for( int i = 0; i < pair.Value.path.Count; i++ ) {
					File.Delete( pair.Value.path[i] );				
					completeCount++;
					completeCountF = completeCount;
					delFileCount.text = string.Format( StringIchuManager.getString( enStr.MenuCommon_Common_VoiceDelete_File ), completeCount, eachTimeData_.totalFileCount );

					float parF = completeCountF / totalCountF;
					parF = parF > 1.0f ? 1.0f : parF;
					gage.fillAmount = parF;
					int par = (int)( parF * 100.0f );
					parcent.text = par.ToString() + "%";
					yield return 0;
				}
			}

			// Set to full after the loop, so the window always ends at 100%, even when no file was
			// deleted.
			gage.fillAmount = 1.0f;
			parcent.text = "100%";
			yield return new WaitForSeconds(2.0f);

			WindowManager.close( "cacheClear" );
			while( wait ) { yield return 0; }
			yield return 0;
		}

		/// <summary>
		/// Shows the completion notice and returns only after its OK button has closed it.
		/// </summary>
		IEnumerator CacheDeleteAfterWindowOpen() 
		{
			bool wait = true;
			WindowManager.boxOpenId02( "cacheClearAfter", 
			                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteCompletion_WindowTitle ),
			                    StringIchuManager.getString( enStr.MenuCommon_Common_CacheDeleteCompletion_Window ),
			                    WindowManager.scrollType.kScroll01,
			                    new Dictionary<int, Action>() {
				{ WindowManager.kBtnCenterOk, () => { WindowManager.close("cacheClearAfter"); } },
			},
			                    () => { wait = false; } );


			while( wait ) { yield return 0; }
			yield return 0;
		}
	}
}
