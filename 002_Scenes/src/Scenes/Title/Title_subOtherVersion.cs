/*
 * Title-scene steps and seasonal effect helpers of the partial Title class.
 * TitleProcessEndRelease_NoYosen and TitleProcessUpdate work through the shared _titleMode. The
 * release handler shows the recovery or cache-delete button for mode 1 or 2, and the update counts
 * the mode back down to 0. At 0 it either steps into recovery mode or leaves through
 * TitleNextLoad. NetworkProcessUpdate and EntryProcessUpdate are coroutines that pass control on
 * through their downSituation callback. EntryProcessUpdate stores the session, user, news and
 * items from the entry response first. The seasonal helpers find effect objects by fixed paths,
 * collect this object's child particle systems, and choose a voice file for the title effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{
	/// <summary>
	/// Another version's title steps and seasonal helpers, moved here from Title_sub*.cs: nothing
	/// calls them, and they use names that exist nowhere in this program. Left out of the build.
	/// </summary>
	public partial class Title
	{
        //リリーストリガー終了
		private void TitleProcessEndRelease_NoYosen()
		{
			// Mode 1 shows only the resource-recovery button and mode 2 only the cache-delete
			// button, and then only while _resourceRecoveryActive is true; every other case hides
			// both.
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
			// In mode 2 or 1 each call steps one mode down, so two calls from mode 2 return to 0;
			// only at mode 0 does a call decide between entering recovery mode and moving on.
			switch(_titleMode)
			{
				case 1:
				case 2:
					_titleMode--;
					break;

				case 0:
					// Only goto status 1 or 2 with recovery active enters mode 1; any other
					// status, or recovery switched off, leaves the title through TitleNextLoad.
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
			// The star animation turns on only once _idleStartCount has reached 0.2; the warning,
			// touch, info and warning-text animations switch every time.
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

			// EntryProcessUpdate's response callback sets _error471 on status 471; in that case
			// input is re-enabled, all cue lists are cleared and the SetUp scene is requested
			// instead of calling downSituation.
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
			// The three steps run strictly in order, each awaited before the next starts.
			yield return StartCoroutine (NewVersionCheck());

			yield return StartCoroutine (DownLoadFileListCreate());

			yield return StartCoroutine (ResourceRecoveryListCreate());
		}

		private IEnumerator EntryProcessUpdate(System.Action downSituation)
		{
			// The wait loop below polls downloadEnd, which only the response callback sets;
			// serverCallFail then tells success from failure.
			bool downloadEnd = false, serverCallFail = false;
			idleStop();

			NoTouchManager.noTouchEnable(true);

			// The entry packet has to be built before entryPost is read for the request.
			DataManager.createEntryHttpPacket();
			HttpManager.createRequest("EntryRequest",
							   DataManager.entryHttpData.entryPost,
							   NetConstants.kHostPact15,
							   (int)Enums.enComnectKind.Normal,
							   (response, statusCode) => {

				HttpManager.EntryResponse sData = (HttpManager.EntryResponse)response;

			    // Only status 200 with a non-null body counts as success: the session id is stored
			    // and saved before the user, news and item data are copied in.
			    if ( ( statusCode == 200 ) && ( sData != null ) ) {
			    	DataManager.authInfoData.auth.session_id = sData.session_id;
			    	DataManager.authInfoUpdate();

			    	DataManager.userData = sData.user;

			        DataManager.pushStack(DataManager.regNewsInfo(sData.news, false));

					downloadEnd = true;
					serverCallFail = false;

					if ( _accountBan ) {
						_accountBan = false;
					}
					_idError = false;

					DataManager.itemData = sData.item;
			    }else if(statusCode == 471) {
					_error471 = true;

					downSituation();
				}else{
					// On a failing body, code 1 marks a ban, code 2 changes nothing, and any other
					// code clears the stored ids and session and flags an id error; a null body
					// sets none of these flags.
					if (sData != null) {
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

				// Every path that did not mark success reaches here, so any response, status 471
				// included, ends the wait and counts as a failure.
				if ( !downloadEnd ) {
					downloadEnd = true;
					serverCallFail = true;
				}

			});

			while (!downloadEnd) {
				yield return 0;
			}

			// On failure the title idles again with input re-enabled before the ban or id-error
			// handling, each of which ends the coroutine without calling downSituation.
			if ( serverCallFail ) {
				NoTouchManager.noTouchEnable(false);

				idleStart(downSituation);

				//アカウントがBANされた場合
				if ( _accountBan ) {
					// An event is sent through AdjustManager, then an external URL carrying
					// AdjustManager.GoogleAdId() is opened.
					AdjustManager.adjustEvent();
					Application.OpenURL("https://g.adjust.com/TRACKER_TOKEN?campaign=default_campaign&adgroup=default_adgroup&creative=default_creative&gclid=" + AdjustManager.GoogleAdId());

					_accountBan = false;
                    yield break;
                } else if ( _idError ) {
					_idError = false;
					string msg = "IDの取得に失敗しました。";
					Dlg.kInstance.setConfirmation(Dlg.enType.Warning, Dlg.enButton.Ok, msg, null);

					// The first loop waits for the dialog to appear and the second for it to
					// close, so the coroutine ends only after the player dismisses it.
					while ( !Dlg.kInstance.IsAlive ) {
	                    yield return null;
	                }

					while ( Dlg.kInstance.IsAlive ) {
	                    yield return null;
	                }

                    yield break;
                }
            }else{
				// On success the story step finishes first; a saved kPrefKeyName key then selects
				// initRank, otherwise initGiftData.
				yield return StartCoroutine(gameStory());

				NoTouchManager.noTouchEnable(false);
			
				if ( PlayerPrefs.HasKey(kPrefKeyName) ) {
					initRank();
				}else{
					initGiftData();
				}
			}
			downSituation();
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
			_titleWarningTxt.play(TitleConst.kTitleWarningTxtOff, null);

		}


        /// <summary>
        /// OneYearTitle演出用GameObject初期化
        /// </summary>
        private void OneYearStarLogoEFGameObjectInit()
        {
            // GameObject.Find returns null for a path not in the scene, so each of these fields
            // can end up null.
            _oneYearStarLogo01GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre");
            _oneYearStarLogo02GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre");
            _oneYearStarLogo03GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF03_Position" + "/Title_LogoEF03_Anm/TitleEF03_Pre");
            _oneYearStarLogo04GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF04_Position" + "/Title_LogoEF04_Anm/TitleEF04_Pre");
        }

        /// <summary>
        /// OneYearTitle演出用GameObject初期化
        /// </summary>
        private void OneYearEffectGameObjectInit()
        {
            // Effects 01 to 03 are the three rings under logo 01, 04 to 06 the three under logo
            // 02, 07 and 08 the first ring under logos 03 and 04; the logo effect sits under the
            // anchor without the _Negative suffix.
            _oneYearEffect01GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre/RingPT01");
            _oneYearEffect02GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre/RingPT02");
            _oneYearEffect03GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre/RingPT03");
            _oneYearEffect04GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre/RingPT01");
            _oneYearEffect05GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre/RingPT02");
            _oneYearEffect06GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre/RingPT03");
            _oneYearEffect07GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF03_Position" + "/Title_LogoEF03_Anm/TitleEF03_Pre/RingPT01");
            _oneYearEffect08GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF04_Position" + "/Title_LogoEF04_Anm/TitleEF04_Pre/RingPT01");
            _oneYearEffectLogo = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_LogoEffect");
        }

        /// <summary>
        /// OneYearTitle演出エフェクトパーティクル初期化
        /// </summary>
        private void OneYearEffectInitialize()
        {
            // A fresh list gets one entry per direct child of this object, in child order, holding
            // that child's ParticleSystem, or null where the child has none.
            _oneYearParticle = new List<ParticleSystem>();
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _oneYearParticle.Add(Child.GetComponent<ParticleSystem>());
            }
        }

        /// <summary>
        /// 演出時のボイスを決定する
        /// </summary>
        private void OneYearCurrentVoiceInit()
        {
            _oneYearCurrentVoicePath = PathData.charaVoicePath(1024);
            _oneYearCurrentVoiceFileName = null;
            _oneYearBeforeVoiceFileName = null;
            // Only the text before the first slash of kPlayVoiceCharaId is used.
            var PathVoiceCharaId = DataManager.kPlayVoiceCharaId.Split('/');
            var PathList = FileIO.FileList(_oneYearCurrentVoicePath);
            // Each candidate joins 778, that id segment, a group number 002, 003 or 004, and a
            // random number padded to three digits; with segment 005 and a random 2, the first
            // candidate is 778005002002.
            var RandomIdArray = new List<string> { string.Format("778" + PathVoiceCharaId[0] + "002" + RandomSaveData.GetInstance().randomIntValue(1, 2).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "003" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "004" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")) };
            var ExtensionId = "acb";
            // Both loops stop at the first file whose name splits into a candidate stem and the
            // acb extension, so the file-list order decides between matching candidates.
            foreach (var __Current in PathList)
            {
                foreach (var __Random in RandomIdArray)
                {
                    var SubPath = __Current.Split('.');
                    if (SubPath[1] == ExtensionId && SubPath[0] == __Random)
                    {
                        _oneYearCurrentVoiceFileName = SubPath[0];
                        break;
                    }
                }
                if (_oneYearCurrentVoiceFileName != null)
                {
                    break;
                }
            }

            // 演出ボイスファイル名初期化
            _oneYearCurrentVoiceFileName = _oneYearCurrentVoiceFileName ?? string.Format("778001001001");
            // With no match the fixed default name stands, and the previous-name field starts
            // equal to the current one.
            _oneYearBeforeVoiceFileName = _oneYearCurrentVoiceFileName;
        }


        /// <summary>
        /// 演出時のボイスを決定する
        /// </summary>
        private void YumeCasCurrentVoiceInit()
        {
            // The candidate names, the search and the default are the same as in
            // OneYearCurrentVoiceInit, and the result goes into the same _oneYear fields.
            _oneYearCurrentVoicePath = PathData.charaVoicePath(1024);
            _oneYearCurrentVoiceFileName = null;
            _oneYearBeforeVoiceFileName = null;
            var PathVoiceCharaId = DataManager.kPlayVoiceCharaId.Split('/');
            var PathList = FileIO.FileList(_oneYearCurrentVoicePath);
            var RandomIdArray = new List<string> { string.Format("778" + PathVoiceCharaId[0] + "002" + RandomSaveData.GetInstance().randomIntValue(1, 2).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "003" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "004" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")) };
            var ExtensionId = "acb";
            foreach (var __Current in PathList)
            {
                foreach (var __Random in RandomIdArray)
                {
                    var SubPath = __Current.Split('.');
                    if (SubPath[1] == ExtensionId && SubPath[0] == __Random)
                    {
                        _oneYearCurrentVoiceFileName = SubPath[0];
                        break;
                    }
                }
                if (_oneYearCurrentVoiceFileName != null)
                {
                    break;
                }
            }

            // 演出ボイスファイル名初期化
            _oneYearCurrentVoiceFileName = _oneYearCurrentVoiceFileName ?? string.Format("778001001001");
            _oneYearBeforeVoiceFileName = _oneYearCurrentVoiceFileName;
        }

        /// <summary>
        /// 金賞エフェクトパーティクル初期化
        /// </summary>
        private void YumeCasEffectInitialize()
        {
            // The child scan is the same as in OneYearEffectInitialize, filling _yumeCasParticle
            // instead.
            _yumeCasParticle = new List<ParticleSystem>();
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _yumeCasParticle.Add(Child.GetComponent<ParticleSystem>());
            }
        }


        /// <summary>
        /// 2周年演出用のGameObject初期化
        /// </summary>
        private void TwoYearGameObjectInit()
        {
            // The drop-rose and star objects are found under kAnchorTopLeft3d, the logo effect
            // under kAnchorLeftTop3d and the face under kAnchorLeftTop.
            _twoYearDropRoseEFGameObject = GameObject.Find("Title/" + TitleConst.kAnchorTopLeft3d + "/TitleMySpot_Position/TitleMySpot_Anm/YearsEFFlour/DropRose");
            _twoYearEffStarGameObject = GameObject.Find("Title/" + TitleConst.kAnchorTopLeft3d + "_Negative/TitleEF_Position/TitleEF_Anm/TitleEF_Effect");
            _twoYearEffectLogoGameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleLogo_Position/TitleLogo_Anm/TitleLogoEf_Position/TitleLogoEffect_Anm");
            _twoYearFaceGameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop + "/Ctrl_TitleFace/Title_Sazamechan");
        }

        /// <summary>
        /// 2周年デモ演出エフェクトパーティクル初期化
        /// </summary>
        private void TwoYearEffectInitialize()
        {
            // The child scan is the same as in OneYearEffectInitialize, filling _twoYearParticle.
            _twoYearParticle = new List<ParticleSystem>();
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _twoYearParticle.Add(Child.GetComponent<ParticleSystem>());
            }
        }


        /// <summary>
        /// エイプリルフール2017エフェクトパーティクル初期化
        /// </summary>
        private void AprilFool2017EffectInitialize()
        {
            // The child scan is the same as in OneYearEffectInitialize, filling _af2017Particle.
            _af2017Particle = new List<ParticleSystem>();
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _af2017Particle.Add(Child.GetComponent<ParticleSystem>());
            }
        }
	}
}
