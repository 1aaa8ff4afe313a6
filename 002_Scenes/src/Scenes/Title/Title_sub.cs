using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;

namespace Scenes.Title
{
    public partial class Title
    {
        /// <summary>
        /// Counts down the hidden recovery/cache-delete sub-modes. Zero is the normal title, and
        /// TitleProcessUpdate drops it by one each time it runs, so mode 2 passes through 1 before
        /// coming back to 0.
        /// </summary>
        int _titleMode;

        //リリーストリガー終了
		private void TitleProcessEndRelease_NoYosen()
		{
			// The recovery button shows only in mode 1 and the cache-delete button only in mode 2,
			// and both need _resourceRecoveryActive. So at most one of the two is visible at a
			// time.
			TitleProcessEndRelease();
			if ( ( _titleMode == 1 ) && _resourceRecoveryActive ) {
				_resourceRecoveryButton.SetActive(true);
			}else{
				_resourceRecoveryButton.SetActive(false);
			}
			if ( ( _titleMode == 2 ) && _resourceRecoveryActive ) {
				_cacheDeleteButton.SetActive(true);
			}else{
				_cacheDeleteButton.SetActive(false);
			}
			isActiveForAnyTriggerComponentOff(1);
		}


		private void TitleProcessUpdate()
		{
			// Modes 1 and 2 only step down here and never start the next load. A tap while a side
			// button is up therefore closes that sub-mode instead of going on.
			switch(_titleMode)
			{
				case 1:
				case 2:
					_titleMode--;
					break;

				case 0:
					// _gotoSts is set by the button click handlers. Status 1 or 2 opens the
					// sub-mode, and any other status, including a background tap (0), plays 10002
					// and goes on to the next load.
					if ( ( _gotoSts == 1 || _gotoSts == 2 ) && _resourceRecoveryActive ) {
						isActiveForAnyTriggerComponentOff(1);
						_titleMode++;
						SoundManager.playSe(10001);
					}else{
						SoundManager.playSe(10002);
						TitleNextLoad();
					}
					break;
			}

		}

		private void NetworkProcessStartRelease()
		{
			// The star animation only turns on once the idle counter has reached 0.2. Before that
			// the star stays in whatever state it was reset to.
			if(0.2f <= _idleStartCount)
			{
				_titleStar.play(TitleConst.kTitleStarOn, null);
			}

			_titleWarningkuma.play(TitleConst.kTitleWarningkumaOff, null);
			_titleTouch.play(TitleConst.kTitleTouchOff, null);
			_titleInfo.play(TitleConst.kTitleInfoOn, null);
			_titleWarningTxt.play(TitleConst.kTitleWarningTxtOn, null);

		}

		private IEnumerator NetworkProcessUpdate(System.Action downSituation)
		{
			//情報通信
			yield return StartCoroutine(AccessHttp());

			// Status 471 sends the player to the SetUp scene instead of calling back. Touch is
			// unlocked and all queued cues are removed first, so nothing carries over into the
			// other scene.
			if(_error471 ) {
				PrideRia.Sys.Log("エラー471対応開始");
				NoTouchManager.noTouchEnable(false);
				SoundManager.removeAllCueList();
				SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.ChangeOtherScene, "Scenes/SetUp/SetUp");
			}else{
				downSituation();
			}
		}

		private IEnumerator ResourceDownloadProcessUpdate()
		{
			// These steps must run in this order, because each list is built after the version
			// check and uses the results of the step before it.
			yield return StartCoroutine (NewVersionCheck());

			yield return StartCoroutine (DownLoadFileListCreate());

			yield return StartCoroutine (ResourceRecoveryListCreate());
		}

		private IEnumerator EntryProcessUpdate(System.Action downSituation)
		{
			// Both flags are set from inside the HTTP callback, and the coroutine polls
			// downloadEnd below.
			bool downloadEnd = false, serverCallFail = false;
			idleStop();

			NoTouchManager.noTouchEnable(true);

			DataManager.createEntryHttpPacket();
			HttpManager.createRequest("EntryRequest",
							   DataManager.entryHttpData.entryPost,
							   NetConstants.kHostPact15,
							   (int)Enums.enComnectKind.Normal,
							   (response, statusCode) => {

				HttpManager.EntryResponse sData = (HttpManager.EntryResponse)response;

			    if ( ( statusCode == 200 ) && ( sData != null ) ) {
			    	DataManager.authInfoData.auth.session_id = sData.session_id;
			    	DataManager.authInfoUpdate();

			    	DataManager.userData = sData.user;

			        DataManager.pushStack(DataManager.regNewsInfo(sData.news, false));

					downloadEnd = true;
					serverCallFail = false;

					// A successful sign-in clears any earlier ban and ID-error state, so the flags
					// from a previous attempt never stay set.
					if ( _accountBan ) {
						_accountBan = false;
					}
					_idError = false;

					DataManager.itemData = sData.item;
			    }else if(statusCode == 471) {
					_error471 = true;

					downSituation();
				}else{
					if (sData != null) {
						// Code 1 marks a ban, and code 2 leaves every flag as it is. Any other
						// code clears the stored ID data and session so that the next attempt
						// starts with no ID.
						if ( sData.code == 1 ) {

							_accountBan = true;
							_idError = false;
						}else if ( sData.code == 2 ) {
						}else{
							DataManager.idDataInit();
							AuthInfoManager.sessionIdEmpty();

							if ( _accountBan ) {
								_accountBan = false;
							}
							_idError = true;
						}
					}
				}

				// This runs for every response that was not a success, so that the poll loop below
				// always ends. A failure with null data ends up here with no flag set.
				if ( !downloadEnd ) {
					downloadEnd = true;
					serverCallFail = true;
				}

			});

			while (!downloadEnd) {
				yield return 0;
			}

			if ( serverCallFail ) {
				NoTouchManager.noTouchEnable(false);

				// Restarts the idle loop so the player can tap again after a failure.
				idleStart(downSituation);

				//アカウントがBANされた場合
				if ( _accountBan ) {
					AdjustManager.adjustEvent();
					Application.OpenURL("https://g.adjust.com/TRACKER_TOKEN?campaign=default_campaign&adgroup=default_adgroup&creative=default_creative&gclid=" + AdjustManager.GoogleAdId());

					_accountBan = false;
                    // On a ban this leaves without calling downSituation, so ProcessMain does not
                    // loop back to the title.
                    yield break;
                } else if ( _idError ) {
					_idError = false;
					string msg = "IDの取得に失敗しました。";
					Dlg.kInstance.setConfirmation(Dlg.enType.Warning, Dlg.enButton.Ok, msg, null);

					// The wait has two parts: first until the dialog exists, then until it is
					// closed. Waiting only on IsAlive being false would end before the dialog has
					// even opened.
					while ( !Dlg.kInstance.IsAlive ) {
	                    yield return null;
	                }

					while ( Dlg.kInstance.IsAlive ) {
	                    yield return null;
	                }

                    yield break;
                }
            }else{
				// The rank is initialised when kPrefKeyName is already saved. Otherwise the gift
				// data is initialised.
				yield return StartCoroutine(gameStory());

				NoTouchManager.noTouchEnable(false);
			
				if ( PlayerPrefs.HasKey(kPrefKeyName) ) {
					initRank();
				}else{
					initGiftData();
				}
			}
			// This is reached on success and on a failure where neither ban nor ID error is set.
			// ProcessMain treats the call as a request to go back to the title.
			downSituation();
		}

		private IEnumerator GrowthMessageCtrl()
		{
			bool messageEnd = false;
			// The flag is true only while a request is running. If it is still set on entry, the
			// request is skipped rather than sent twice.
			if(!LocalSaveData.GetInstance().GetGrowthMessageFlag())
			{
				LocalSaveData.GetInstance().SetGrowthMessageFlag(true);

				DataManager.createActionInfoHttpPacket();
				LocalSaveData.GetInstance().SetGrowthFlagProgress(true);

				// The progress flag stays true until the response comes in. Only after that is the
				// message flag cleared at the end.
				httpConnect(LSE.enGrowthMessage.Action, (response) => {

					currentGrowthMessage = (HttpManager.ActionInfoResponse)response;

					LocalSaveData.GetInstance().SetGrowthFlagProgress(false);
					messageEnd = true;
				});

				while(!messageEnd)
				{
					yield return 0;
				}

				LocalSaveData.GetInstance().SetGrowthMessageFlag(false);
			}
			yield return 0;
		}

		private void EntryProcessStartRelease()
		{
			if(0.2f <= _idleStartCount)
			{
				_titleStar.play(TitleConst.kTitleStarOn, null);
			}

			_titleWarningkuma.play(TitleConst.kTitleWarningkumaOff, null);
			_titleTouch.play(TitleConst.kTitleTouchOff, null);
			_titleInfo.play(TitleConst.kTitleInfoOn, null);
			// This matches NetworkProcessStartRelease, except that the warning text is switched
			// off instead of on.
			_titleWarningTxt.play(TitleConst.kTitleWarningTxtOff, null);

		}

		private UILabel _labelVer;
		private GameObject _ctrlId;
		private UILabel _labelId;
		private bool _error471;
		private bool _idError;
		private bool _accountBan;
		private bool _entry;
		private bool _resourceRecoveryActive;
		private int _tapCount;
		private int _gotoSts;

		private GameObject _resourceRecoveryButton;
		private GameObject _cacheDeleteButton;

		/// <summary>
		/// These values are written to _gotoSts by the tap handlers. 0 means go home, 1 resource
		/// recovery, 2 cache delete.
		/// </summary>
		private const int _kTapStsGoToHome 				= 0;
		private const int _kTapStsGoToResourceRecovery 	= 1;
		private const int _kTapStsGoToCacheDelete		= 2;
		private const int _kTapStsVoicePlay				= 3;
	}
}
