namespace Scenes
{
	namespace Title
	{
		using UnityEngine;
		using System;
		using System.Threading;
		using System.Collections;
		using System.Collections.Generic;
		using Common;

		public partial class Title : Common.IchuFramework
		{
			private IEnumerator TitleInfoComProcess(Action<global::Common.Data.Server.TitleInfoData> response_ = null, ErrorObject errObj_ = null)
			{
				global::Common.Data.Server.TitleInfoData resData = null;
				ErrorObject err = null;

				LoadingCtlManager.connectingDraw(true);

				global::Common.Network.Request.titleInfoRequest data = new global::Common.Network.Request.titleInfoRequest();
				NetworkManager.titleInfoeAccess(data,
				(resData_) =>
				{
					resData = resData_;
				},
				(e_) =>
				{
					LoadingCtlManager.connectingDraw(false);

					Action errRetry = null;
					Action cancel = null;

					int r = ErrorManager.errorAction(e_);

					switch (r)
					{
						case 2:
							errRetry = () =>
							{
								LoadingCtlManager.connectingDraw(true);

								NetworkManager.retryIdentity();
							};
							ErrorManager.openErrorWindow(e_, errRetry, cancel);
							break;
						default:
							err = e_;
							NetworkManager.end();
							break;
					}
				});

				while (NetworkManager.isNetworkActive())
				{
					yield return 0;
				}

				LoadingCtlManager.connectingDraw(false);

				if (errObj_ != null)
				{
					err = errObj_;
				}

				if (err != null)
				{
					resData = null;
				}

				yield return 0;

				if (response_ != null)
				{
					response_(resData);
				}

				yield break;
			}

			private IEnumerator GrowthMessageCtrl()
			{
				if (DataManager.growthData != null)
				{
					PushManager.gwGrowthErrorFlg = false;

					if (DataManager.customDebug)
					{
						DateTime dbgTmp = DateTime.Parse(DataManager.userData.birthday);
						int yy = dbgTmp.Year;
						if (yy == 1667)
						{
							DataManager.growthData.growthExecVersion = "0";
						}

						if (yy == 1665 || yy == 1666 || yy == 1667)
						{
							if (DataManager.userData.producer_name == "TestProducer01")
							{
								DataManager.GrowthPushSetTag("Custom_Test_User_Tag_u5", "1");
								Growthbeat.GetInstance().SetLoggerSilent(false);
							}
						}
					}

					if (Info.appVersion != DataManager.growthData.growthExecVersion)
					{
						DataManager.growthDataInit();
						DataManager.growthData.growthExecVersion = Info.appVersion;
						DataManager.growthUpdate();
						PushManager.gwBootAddFlg = false;
						yield return 0;
					}

					if (!PushManager.gwBootAddFlg)
					{
						if (DataManager.customDebug)
						{
							DateTime dbgTmp = DateTime.Parse(DataManager.userData.birthday);
							int yy = dbgTmp.Year;
							if (yy == 1666)
							{
								DataManager.growthData.appBootCount = PushManager.gwBootMaxCount;
							}
							else
							{
								DataManager.growthData.appBootCount += 1;
							}
						}
						else
						{
							DataManager.growthData.appBootCount += 1;
						}
						if (DataManager.growthData.appBootCount > PushManager.gwBootMaxCount)
						{
							DataManager.growthData.appBootCount = 1;
						}

						DataManager.growthUpdate();
						yield return 0;

						DataManager.GrowthPushSetTag("GM_LaunchCount", DataManager.growthData.appBootCount.ToString());
						DataManager.GrowthPushSetTag("GM_EvalutionDrawCount", DataManager.growthData.messageRequestCount.ToString());
						DataManager.GrowthPushSetTag("GM_EvalutionFlg", DataManager.growthData.reviewExecFlg.ToString());

						DataManager.GrowthPushTrackEvent("GM_TitleHomeGM");

						PushManager.gwBootAddFlg = true;
					}
				}
				else
				{
					PushManager.gwGrowthErrorFlg = true;
				}

				yield return 0;
			}

			public IEnumerator TitleProcess()
			{
				ResourceManager.resourcesRecoveryMode = false;
				//タイトルで必要なキューシート削除 
				SoundManager.removeCueList(ConstManager.kTitleVoice);
				SoundManager.removeCueList(ConstManager.kTitleBgm);
				SoundManager.removeDynamicLockCueSheetAll();

				yield return 0;
				AppManager.isGoToEvent = false;
				CueSheet cueOpening0 = SoundManager.addCueList(ConstManager.kTitleVoice);

				CueSheet cueOpening1 = null;
				CueSheet cueBgm = SoundManager.addCueList(ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath(ConstManager.kTitleBgm));

				yield return 0;

				ResidentCueManager.resouceCueload();

				ResidentCueManager.kumaVoiceCueload();

				_labelVer.text = string.Format(_labelVer.text, Info.appVersion);

				if (DataManager.basicInfoData != null)
				{
					_labelId.text = string.Format(_labelId.text, DataManager.userData.public_id);
				}
				else if (DataManager.requiredInfoData != null && DataManager.requiredInfoData.public_id != 0)
				{
					_labelId.text = string.Format(_labelId.text, DataManager.requiredInfoData.public_id);
				}
				else
				{
					_ctrlId.SetActive(false);
				}

				int _showEndCount = 0;
				_titleWarningkuma.play("In", () => _showEndCount++);
				_titleWarningTxt.play("In", () => _showEndCount++);

				this.StartCoroutine(_titleWarningkuma.anmProcess());
				this.StartCoroutine(_titleWarningTxt.anmProcess());

				while (_showEndCount != 2)
				{
					yield return 0;
				}

				bool anmFlag = true;
				float time = 0.0f;
				while (anmFlag)
				{
					if ((Input.touchCount > 0) || (time >= 8.0f))
					{
						anmFlag = false;
					}
					time += TimeManager.deltaTime();
					yield return 0;
				}

				_showEndCount = 0;
				_titleWarningkuma.play("Out", () => _showEndCount++);
				_titleWarningTxt.play("Out", () => _showEndCount++);
				this.StartCoroutine(_titleWarningkuma.anmProcess());
				this.StartCoroutine(_titleWarningTxt.anmProcess());

				while (_showEndCount != 2)
				{
					yield return 0;
				}
				
				AtlasManager.AllAtlasUnLoad();
				ResourceManager.cacheClear();

#if !UNITY_EDITOR

				if (DataManager.chacheDirExists("list") ||
					DataManager.chacheDirExists("ComCacheData") ||
					DataManager.chacheDirExists("adv") ||
					DataManager.chacheDirExists("assetbundle") ||
					DataManager.chacheDirExists("ingame") ||
					DataManager.chacheDirExists(ConstManager.kUnity4SoundDir) ||
					DataManager.chacheDirExists("string") ||
					DataManager.chacheDirExists("stringUpdate"))
				{
					PrideRia.Sys.Log("=========================================キャッシュファイル有り=========================");
					LoadingCtlManager.nowLoadingDraw(true);
					yield return 0;

					_waitCount = 0;
					_filePath = Application.temporaryCachePath;
					bool deleteFlag = true;
					WindowManager.boxOpenId02("cache", StringIchuManager.getString(LSE.enStr.Api_code_Error_WindowTite_026), StringIchuManager.getString(LSE.enStr.Api_code_Error_994), WindowManager.scrollType.kScroll03, null, () => deleteFlag = false);
					yield return 0;

					Thread commonThrExe = new Thread(new ThreadStart(this.ComCacheDataDeleteAsync));
					Thread listThrExe = new Thread(new ThreadStart(this.ListDeleteAsync));
					Thread soundThrExe = new Thread(new ThreadStart(this.SoundDeleteAsync));
					Thread advThrExe = new Thread(new ThreadStart(this.AdvDeleteAsync));
					Thread IngameThrExe = new Thread(new ThreadStart(this.IngameDeleteAsync));
					Thread stringThrExe = new Thread(new ThreadStart(this.StringDeleteAsync));
					Thread stringUpdateThrExe = new Thread(new ThreadStart(this.StringUpdateDeleteAsync));
					Thread assetbundleThrExe = new Thread(new ThreadStart(this.AssetbundleDeleteAsync));

					commonThrExe.Start();
					listThrExe.Start();
					soundThrExe.Start();
					advThrExe.Start();
					IngameThrExe.Start();
					stringThrExe.Start();
					stringUpdateThrExe.Start();
					assetbundleThrExe.Start();

					while (_waitCount < 8)
					{
						yield return 0;
					}

					bool stringLoadEnd = true;
					StringIchuManager.resourceLoad(() => stringLoadEnd = false);

					while (stringLoadEnd)
					{
						yield return 0;
					}

					//リソース再ダウンロード
					DataManager.charaParamListLoad();
					DataManager.cardParamListLoad();
					DataManager.stageListLoad();

					// 招待チェック前に必要なデータだけ取得 //
					DataManager.requiredListJsonDataLoad();
					DataManager.resourceListJsonDataLoad();

					DataManager.lowFrequencyDataLoad();
					yield return 0;

					WindowManager.close("cache");

					while (deleteFlag)
					{
						yield return 0;
					}

					yield return 0;

					LoadingCtlManager.nowLoadingDraw(false);
				}
#endif

				DataManager.staticInfoData = null;

				bool skip_ = false;
				PrideRia.Sys.Log("静的情報取得:ok");

				yield return StartCoroutine(TitleStaticConfigAccess(true, (_skip_) => skip_ = _skip_));
				yield return 0;

				if (!skip_)
				{
					yield return StartCoroutine(MaintenanceCheck(true));
				}
				yield return StartCoroutine(TitleInfoCheck());

				IEnumerator excuteLoop = null;
				IEnumerator endLoop = null;
				Action TitleTouchOffCallback = null;
				Action TitleTouchOpenCallback = null;
				IEnumerator EpEndLoop = null;

				switch (_titleMode)
				{
					case (uint)ModeType.kNormalTitle:
						excuteLoop = DefaultTitleStartProcess();
						endLoop = DefaultTitleEndProcess();
						TitleTouchOffCallback = () => _titleTouch.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_titleTouch.play("On");
							this.StartCoroutine(_titleTouch.anmProcess());
						};
						EpEndLoop = DefaultTitleButtonEndProcess();
						break;
					case (uint)ModeType.kAprilFool:
						excuteLoop = aprilFoolTitleStartProcess();
						endLoop = aprilFoolTitleEndProcess();
						TitleTouchOffCallback = () => _aprilTouchAnm.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_aprilTouchAnm.play("On");
							this.StartCoroutine(_aprilTouchAnm.anmProcess());
						};
						EpEndLoop = aprilFoolButtonEndProcess();
						break;
					case (uint)ModeType.kSengokuEvent:
						excuteLoop = sengokuTitleStartProcess();
						endLoop = sengokuTitleEndProcess();
						TitleTouchOffCallback = () => _sengokuTouchAnm.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_sengokuTouchAnm.play("On");
							this.StartCoroutine(_sengokuTouchAnm.anmProcess());
						};
						EpEndLoop = sengokuButtonEndProcess();
						break;
					case (uint)ModeType.kOneYear:
						excuteLoop = OneYearTitleStartProcess();
						endLoop = OneYearTitleEndProcess();
						TitleTouchOffCallback = () => _oneYearTouch.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_oneYearTouch.play("On");
							this.StartCoroutine(_oneYearTouch.anmProcess());
						};
						EpEndLoop = OneYearButtonEndProcess();
						break;
					case (uint)ModeType.kYumeCas:
						excuteLoop = yumeCasTitleStartProcess();
						endLoop = yumeCasTitleEndProcess();
						TitleTouchOffCallback = () => _yumeCasTouchAnm.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_yumeCasTouchAnm.play("On");
							this.StartCoroutine(_yumeCasTouchAnm.anmProcess());
						};
						EpEndLoop = yumeCasButtonEndProcess();
						break;
					case (uint)ModeType.kAl:
						excuteLoop = alTitleStartProcess();
						endLoop = alTitleEndProcess();
						TitleTouchOffCallback = () => _alTouchAnm.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_alTouchAnm.play("On");
							this.StartCoroutine(_alTouchAnm.anmProcess());
						};
						EpEndLoop = alButtonEndProcess();
						break;
					case (uint)ModeType.kAprilFool2017:
						excuteLoop = aprilFool2017TitleStartProcess();
						endLoop = aprilFool2017TitleEndProcess();
						TitleTouchOffCallback = () => _af2017TouchAnm.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_af2017TouchAnm.play("On");
							this.StartCoroutine(_af2017TouchAnm.anmProcess());
						};
						EpEndLoop = aprilFool2017ButtonEndProcess();
						break;
					case (uint)ModeType.kTwoYears:
						excuteLoop = TwoYearTitleStartProcess();
						endLoop = TwoYearTitleEndProcess();
						TitleTouchOffCallback = () => _twoYearTouchAnm.play("Off");
						TitleTouchOpenCallback = () =>
						{
							_twoYearTouchAnm.play("On");
							this.StartCoroutine(_twoYearTouchAnm.anmProcess());
						};
						EpEndLoop = TwoYearButtonEndProcess();
						break;
				}

				yield return StartCoroutine(excuteLoop);

				int ranKeyData = UnityEngine.Random.Range(0, 3);
				ranKeyData = (ranKeyData < 0) ? -ranKeyData : ranKeyData;
				ranKeyData += 4;

				bool loopFlag = false;
				while (true)
				{
					loopFlag = false;

					_tapCount = 0;
					if (ResourceManager.resourceListJsonData != null && DataManager.lowFrequencyData != null)
					{
						if (_resourceRecoveryActive)
						{
							_resourceRecoveryButton.SetActive(true);
						}

						if (ResourceManager.ResourceFileCheck(ConstManager.kiChuAtlasTexName))
						{
							AtlasManager.TargetAtlasTexLoad("MenuCmn");
							_cacheDeleteButton.SetActive(true);
						}
					}

					while (_tapCount == 0)
					{
						yield return 0;
					}

					_tapCount = 0;
					_resourceRecoveryButton.SetActive(false);
					_cacheDeleteButton.SetActive(false);

					switch (_gotoSts)
					{
						case (int)GotoScreenType.kCacheDelete:
							TitleTouchOffCallback();
							yield return StartCoroutine(CacheDeleteProcess(() => loopFlag = true));
							TitleTouchOpenCallback();
							break;
						case (int)GotoScreenType.kResourceRecovery:
							TitleTouchOffCallback();
							yield return StartCoroutine(ResourceRecoveryProcess(() => loopFlag = true));
							TitleTouchOpenCallback();
							break;
						case (int)GotoScreenType.kGoto:
							#region ボイスの処理
							if (_titleMode == (uint)ModeType.kOneYear)
							{
								if (_oneYearBeforeVoiceFileName != _oneYearCurrentVoiceFileName)
								{
									if (_oneYearBeforeVoiceFileName != null)
									{
										SoundManager.removeCueList(_oneYearBeforeVoiceFileName);
									}
									cueOpening1 = SoundManager.addCueList(_oneYearCurrentVoiceFileName, false, _oneYearCurrentVoicePath + _oneYearCurrentVoiceFileName);
									_oneYearBeforeVoiceFileName = _oneYearCurrentVoiceFileName;
								}
								cueOpening1.play("1", true);
								loopFlag = true;
							}
							else if (_titleMode == (uint)ModeType.kTwoYears)
							{
								cueOpening1 = SoundManager.checkCueList(ConstManager.kTitleCallVoice);
								if (cueOpening1 == null) cueOpening1 = SoundManager.addCueList(ConstManager.kTitleCallVoice, false, DataManager.addVoicePath() + ConstManager.kTitleCallVoice);
								cueOpening1.play(_twoYearCueId, true);
								_twoYearFaceGameObject.SetActive(!_twoYearFaceGameObject.activeSelf);
								loopFlag = true;
							}
							#endregion
							break;
						default:
							_gotoSts = (int)GotoScreenType.kTap;
							break;
					}

					if (loopFlag) { continue; }

					if (_gotoSts == (int)GotoScreenType.kTap)
					{
						#region ボイスが残っていたらタイトルの通常のボイスに戻す
						if (_titleMode == (uint)ModeType.kOneYear)
						{
							if (_oneYearBeforeVoiceFileName != null)
							{
								SoundManager.removeCueList(_oneYearBeforeVoiceFileName);
							}
						}
						else if (_titleMode == (uint)ModeType.kTwoYears)
						{
							if (SoundManager.checkCueList(ConstManager.kTitleCallVoice) != null)
							{
								SoundManager.removeCueList(ConstManager.kTitleCallVoice);
							}
						}
						#endregion

						#region ボイスの処理
						List<global::Common.Data.Server.CharaInfoListData> charaList = null;

						void jdumpCharaList()
						{
							if (charaList != null)
							{
								charaList.Clear();
								charaList = null;
							}
						}

						if (_titleMode == (uint)ModeType.kAl)
						{
							bool isAdd = true;
							List<ushort> tmpList = new List<ushort>();
							tmpList.Add((ushort)(uint)CharaList.HAKU3);
							tmpList.Add((ushort)(uint)CharaList.RYUJO3);
							tmpList.Add((ushort)(uint)CharaList.AIEST3);
							charaList = DataManager.voiceCharaList(isAdd, tmpList);
						}
						else
						{
							charaList = DataManager.voiceCharaList(true);
						}
						try
						{
							if (charaList != null && charaList.Count > 0)
							{
								if (ResidentCueManager.kumaVoiceIsActive())
								{
									if (_titleMode == (uint)ModeType.kTwoYears) //ツヴァイイベント
									{
										charaList.Clear();
										charaList = new List<global::Common.Data.Server.CharaInfoListData>();
									}
									
									global::Common.Data.Server.CharaInfoListData tmpCharaData = new global::Common.Data.Server.CharaInfoListData();
									tmpCharaData.chara_id = (ushort)ConstManager.Enum.custom_Voice_Call.Chara_id;
									charaList.Add(tmpCharaData);
								}

								int randomValue = UnityEngine.Random.Range(0, charaList.Count);
								randomValue = (randomValue < 0) ? -randomValue : randomValue;
								global::Common.Data.Server.CharaInfoListData selectChara = charaList[randomValue];
								if (selectChara.chara_id == (ushort)ConstManager.Enum.custom_Voice_Call.Chara_id)
								{
									ResidentCueManager.kumaVoicePlay((int)ConstManager.Voice_Id.Call_Title);
								}
								else
								{
									string voiceFilePath = DataManager.addVoicePath();
									string voiceFileName = ConstManager.kTitleCallVoice;
									cueOpening1 = SoundManager.addCueList(voiceFileName, false, voiceFilePath + voiceFileName);
									cueOpening1.play(selectChara.chara_id.ToString(), true);
								}
							}
							else
							{
								cueOpening0.play(ranKeyData.ToString(), true);
							}
						}
						catch (SystemException e)
						{
							cueOpening0.play(ranKeyData.ToString(), true);
						}
						finally
						{
							jdumpCharaList();
						}
						#endregion

						yield return StartCoroutine(endLoop);
					}
					else
					{
						//タップアニメ再生終了
						yield return StartCoroutine(EpEndLoop);
					}
					break;
				}

				bool skillLoading = true;
				ResourceManager.settingSkillFiles(() => skillLoading = false);

				while (skillLoading)
				{
					yield return 0;
				}

				yield break;
			}

			/// <summary>
			/// タイトルの種類。値はサーバーの title_no (TitleInfoCheck)。
			/// </summary>
			private enum ModeType
			{
				kNormalTitle = 0,
				kAprilFool = 1,
				kSengokuEvent = 2,
				kOneYear = 3,
				kYumeCas = 4,
				kAl = 5,
				kAprilFool2017 = 6,
				kTwoYears = 7,
			}

			/// <summary>
			/// タップ後の行き先。値はタップ処理が _gotoSts に書く値。
			/// </summary>
			private enum GotoScreenType
			{
				kTap = _kTapStsGoToHome,
				kResourceRecovery = _kTapStsGoToResourceRecovery,
				kCacheDelete = _kTapStsGoToCacheDelete,
				kGoto = _kTapStsVoicePlay,
			}

			/// <summary>
			/// アルケミスト版タイトルでボイスを鳴らすキャラ。
			/// </summary>
			private enum CharaList
			{
				HAKU3,
				RYUJO3,
				AIEST3,
			}
		}


	}// namespace Title
}// namespace Scenes
