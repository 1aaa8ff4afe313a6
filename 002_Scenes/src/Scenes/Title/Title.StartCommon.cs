/*
 * Runs the title screen's startup data sync and its resource-repair dialog as Unity coroutines on
 * the partial Title class. StartCommon first raises missing local revision numbers. It then
 * fetches low-frequency, basic and high-frequency data in that order: each step starts a
 * NetworkManager request, polls isNetworkActive until a callback calls NetworkManager.end, and
 * then stores the result in DataManager and saves requiredInfoData. Failures go through
 * ErrorManager windows, and a path that ends in a reboot calls the caller's rebootDelegate_ and
 * stops the coroutine. The fields _idError, _accountBan, _entry and _error471 carry outcomes out
 * of the network callbacks. ResourceRecoveryProcess drives a chain of windows that lets the player
 * pick one of two resource checks, and sets ResourceManager.resourcesRecoveryMode when a download
 * is needed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using PrideRia;
using Common.Data.Server;
using LitJson;
using Scenes.Common;
using Scenes.Menu;
using com.adjust.sdk;

namespace Scenes.Title
{
	public partial class Title : IchuFramework
	{
        #region common
        /// <summary>
        /// Hides IchuFramework's member of the same name. Each reboot path calls rebootDelegate_
        /// directly, so a caller that can reach a reboot has to pass it; the null default only
        /// suits callers for whom no reboot occurs. Locals such as rebootf_ and errObj_ are shared
        /// by all three fetch steps and the error blocks after them.
        /// </summary>
        new protected IEnumerator StartCommon(System.Action rebootDelegate_ = null)
		{
            // The indicator stays on across all three fetches; each error block hides it before
            // opening a window, and the final step hides it on success.
            LoadingCtlManager.connectingDraw(true);
            bool rebootf_ = false;
            ErrorObject errObj_ = null;

			// A revisionLow of 0 or less is raised to 1 and updateLow is set to 1, which forces
			// the low-frequency fetch below because its condition tests updateLow == 1. The change
			// is saved at once with requiredInfoUpdate.
			if(DataManager.requiredInfoData != null && DataManager.requiredInfoData.revisionLow <= 0)
			{
				DataManager.requiredInfoData.revisionLow = 1;
				DataManager.requiredInfoData.updateLow = 1;
				DataManager.requiredInfoUpdate();
				yield return null;
			}
			// Same floor for revisionBasic; no flag is needed because the basic-info request below
			// is sent on every run.
			if(DataManager.requiredInfoData != null && DataManager.requiredInfoData.revisionBasic <= 0)
			{
				DataManager.requiredInfoData.revisionBasic = 1;
				DataManager.requiredInfoUpdate();
				yield return null;
			}
			// Static config is fetched only while none is loaded; the callback reports whether the
			// player must reboot, and that result is copied into rebootf_.
			if(DataManager.staticInfoData == null)
			{
                yield return StartCoroutine(TitleStaticConfigAccess(false, (reboot_) => {
                    rebootf_ = reboot_;
                }));
			}
            if(rebootf_)
            {
                rebootDelegate_();
                yield break;
            }

            // While resourcesRecoveryMode is on, all data fetches are skipped and the coroutine
            // ends with the indicator hidden.
            if(ResourceManager.resourcesRecoveryMode)
            {
                LoadingCtlManager.connectingDraw(false);
                yield break;
            }

            PrideRia.Sys.Log("低更新頻度情報取得:ok");
            // Fetched when no low-frequency data is cached, when updateLow is 1 (including after
            // the revision floor above), or when no public_id is stored yet.
            if(DataManager.lowFrequencyData == null || DataManager.requiredInfoData.updateLow == 1 || DataManager.requiredInfoData.public_id == 0)
            {
                PrideRia.Sys.Log("低更新頻度情報取得");
                // The callbacks run while the polling loop below waits, so their results come back
                // through these locals.
                string jsondata_ = null;
                bool gZip_ = false;
                yield return null;
                // Success stores the JSON and ends the request. Retry leaves the request active
                // and reconnects from the error window. Continue only shows the window, so the
                // polling loop keeps waiting in both of those cases.
                NetworkManager.lowInfoAccess(
                    (string data_, bool gzip_) =>
                    {
                        jsondata_ = data_;
                        gZip_ = gzip_;
                        NetworkManager.end();
                    },
                    (ErrorObject e) =>
                    {
                        LoadingCtlManager.connectingDraw(false);
                        System.Action firstScene = null;
                        System.Action secondScene = null;
                        switch(ErrorManager.errorAction(e))
                        {
                            case ErrorManager.eErrorAction.kRetry:
                                firstScene = () =>
                                {
                                    LoadingCtlManager.connectingDraw(true);
                                    NetworkManager.retryIdentity();
                                };
                                ErrorManager.openErrorWindow(e, firstScene, secondScene);
                                break;
                            case ErrorManager.eErrorAction.kContinue:
                                ErrorManager.openErrorWindow(e, firstScene, secondScene);
                                break;
                            // Abort and any other action store the error for the handling block
                            // after the wait, then end the request so the polling loop exits.
                            case ErrorManager.eErrorAction.kAbort:
                            default:
                                errObj_ = e;
                                NetworkManager.end();
                                break;
                        }
                    },
                    null);
                while(NetworkManager.isNetworkActive()) yield return null;

                //データセット完了待ち
                if(jsondata_ != null)
                {
                    yield return null;
                    // LitJson maps the JSON text onto LowFrequencyData. The string is dropped
                    // right after, and the yield returns split parsing, storing and saving across
                    // separate frames.
                    LowFrequencyData lowData_ = JsonMapper.ToObject<LowFrequencyData>(jsondata_);
                    jsondata_ = null;
                    yield return null;
                    DataManager.lowFrequencyData = lowData_;
                    DataManager.lowFrequencyDataUpdate();
                    yield return null;
                    Sys.Log("低更新頻度："
                        + "[新ver]" + (ushort)DataManager.lowFrequencyData.low_revision
                        + "[旧ver]" + DataManager.requiredInfoData.revisionLow);
                    // Records the server's low_revision as the local revisionLow and clears
                    // updateLow so that flag no longer forces the fetch. The ushort cast keeps
                    // only the low 16 bits, e.g. a low_revision of 70000 would be stored as 4464.
                    DataManager.requiredInfoData.revisionLow = (ushort)DataManager.lowFrequencyData.low_revision;
                    DataManager.requiredInfoData.updateLow = 0;
                    DataManager.requiredInfoUpdate();
                    yield return null;
                }
                else if(errObj_ != null)
                {
                    // Reached when no data arrived and the callback stored an error. In each case
                    // below only a window callback sets wait_ to false, so the coroutine stays in
                    // the loop until the player answers.
                    LoadingCtlManager.connectingDraw(false);
                    System.Action firstScene = null;
                    System.Action secondScene = null;
                    bool wait_ = true;
                    // For this error type the window gets no button actions; the reboot comes from
                    // the fifth argument, the last callback openErrorWindow takes.
                    if(errObj_.errorType == (int)LSE.enError.LS_Common_Error_Column0_2)
                    {
                        ErrorManager.openErrorWindow(
                            errObj_,
                            null,
                            null,
                            null,
                            () =>
                            {
                                rebootf_ = true;
                                wait_ = false;
                            });
                    }
                    //ver表記ありの場合
                    else if(errObj_.errorType == (int)LSE.enError.LS_Common_Error_Column5_2)
                    {
                        // Opens the store page from the static config when it is loaded, then asks
                        // for a reboot either way.
                        firstScene = () =>
                        { 
                            if(DataManager.staticInfoData != null)
                            {
                                Application.OpenURL(DataManager.staticInfoData.url_store);
                            }
                            rebootf_ = true;
                            wait_ = false;
                        };

                        ErrorManager.openErrorWindow(errObj_, firstScene, secondScene, null, null);
                    }
                    else
                    {
                        // Only kAbort is handled. kRetry and kContinue never store into errObj_,
                        // so they cannot arrive here.
                        switch(ErrorManager.errorAction(errObj_))
                        {
                            case ErrorManager.eErrorAction.kAbort:
                                firstScene = () =>
                                { 
                                    rebootf_ = true;
                                    wait_ = false;
                                };
                                ErrorManager.openErrorWindow(errObj_, firstScene, secondScene);
                                break;
                        }
                    }
                    while(wait_) yield return null;
                    // Cleared so the basic-info step below starts with no error left over from
                    // this one.
                    errObj_ = null;
                    if(rebootf_)
                    {
                        rebootDelegate_();
                        yield break;
                    }
                }
            }

            Sys.Log("基板情報取得");
            // Both flags are reset before the request because the error callback below only ever
            // sets them to true.
            _idError = false;
            _entry = false;
            {
                // Stays null on any error, which selects the error block after the wait instead of
                // the data-storing block.
                BasicInfoData ret_ = null;
                NetworkManager.baseInfoAccess(
                    (BasicInfoData data_, bool gZip_) =>
                    {
                        ret_ = data_;
                        NetworkManager.end();
                    },
                    (ErrorObject e) =>
                    {
                        // The same registration error means two things depending on local state.
                        // With no stored public_id the player is new and _entry is set; with one
                        // stored, the ID is treated as already in use and _idError is set. Both
                        // end the request without a window and leave the follow-up to later steps.
                        if(e.errorType == (int)LSE.enError.LS_Registration_Error_Type2)
                        {
                            if(DataManager.requiredInfoData != null && DataManager.requiredInfoData.public_id == 0)
                            {
                                Sys.Log("ユーザー未登録");
                                _entry = true;
                            }
                            else
                            {
                                _idError = true;
                                Sys.Log("同じIDが使用されている");
                            }
                            NetworkManager.end();
                        }
                        //カード情報未登録
                        else if(e.errorType == (int)LSE.enError.LS_Registration_Error_Column0)
                        {
                            Sys.Log("カード未登録");
                            // Flags the unregistered card and resets tutorialId to the first
                            // tutorial step, then ends the request without a window.
                            _error471 = true;
                            DataManager.tutorialId = (int)enTutorialProcessType.kInit;
                            NetworkManager.end();
                        }
                        //アカウント停止
                        else if(e.errorType == (int)LSE.enError.LS_Common_Error_Column0_1)
                        {
                            // Only flags the ban here; the window and the reboot decision come
                            // from accountErrorProcess after the wait.
                            Sys.Log("アカウント停止");
                            _accountBan = true;
                            NetworkManager.end();
                        }
                        else
                        {
                            System.Action firstScene = null;
                            System.Action secondScene = null;
                            
                            // Same retry and continue handling as the low-frequency request; every
                            // other action stores the error and ends the request.
                            switch(ErrorManager.errorAction(e))
                            {
                                case ErrorManager.eErrorAction.kRetry:
                                    firstScene = () =>
                                    {
                                        LoadingCtlManager.connectingDraw(true);
                                        NetworkManager.retryIdentity();
                                    };
                                    ErrorManager.openErrorWindow(e, firstScene, secondScene);
                                    break;
                                
                                case ErrorManager.eErrorAction.kContinue:
                                    ErrorManager.openErrorWindow(e, firstScene, secondScene);
                                    break;

                                default:
                                    errObj_ = e;
                                    NetworkManager.end();
                                    break;
                            }
                        }
                    },
                    null);

                while(NetworkManager.isNetworkActive()) yield return null;
                //returnData==nullエラー
                if(ret_ != null)
                {
                    yield return null;
                    DataManager.basicInfoData = ret_;
                    // calcNowProduct runs right after basicInfoData is replaced, so it works on
                    // the new data.
                    DataManager.calcNowProduct();

                    Sys.Log("基盤情報："
                        + "[新ver]" + DataManager.basicInfoData.master.basic_revision
                        + "[旧ver]" + DataManager.requiredInfoData.revisionBasic);
                    // Unlike revisionLow, basic_revision is stored without a cast.
                    DataManager.requiredInfoData.revisionBasic = DataManager.basicInfoData.master.basic_revision;
                    // public_id is taken from the server only when none is stored, so an existing
                    // ID is never overwritten; requiredInfoUpdate then saves it together with the
                    // new revisionBasic.
                    if(DataManager.requiredInfoData.public_id == 0 && DataManager.basicInfoData != null && DataManager.basicInfoData.user != null)
                    {
                        DataManager.requiredInfoData.public_id = DataManager.basicInfoData.user.public_id;
                    }
                    DataManager.requiredInfoUpdate();

                    //新規データロード
                    DataManager.NewDataLoad();

                    DataManager.tutorialId = DataManager.basicInfoData.user.tutorial_id;

                    yield return null;

                    Sys.Log("グロースプッシュ新規登録用タグ送信,adjustチュートリアル突破送信");
                    // While newUserPushFlag is 0 the new-user tag is sent. The flag is set to 1
                    // and saved inside the callback, so later runs skip this while the saved flag
                    // stays 1.
                    if(DataManager.requiredInfoData.newUserPushFlag == 0)
                    {
                        DateTime inDate = ret_.user.in_date;
                        TimeManager.calcDiffDate(
                            inDate,
                            (uint dd, uint hh, uint mm) =>
                            {
                                string day_ = null;

                                // Whole days since in_date are bucketed into the tag value: dd 0
                                // gives "1", dd 6 gives "7", and dd 7 or more gives "8", so the
                                // value is always between 1 and 8.
                                if(dd >= 7)
                                {
                                    day_ = 8u.ToString();
                                }
                                else
                                {
                                    day_ = (dd+1).ToString();
                                }

                                DataManager.GrowthPushTrackEvent("newUser", day_);
                                DataManager.requiredInfoData.newUserPushFlag = 1;
                                DataManager.requiredInfoUpdate();

                                // Sent in the same callback as the GrowthPush tag, so it is
                                // guarded by the same newUserPushFlag.
                                AdjustEvent adjustEvent_ = new AdjustEvent("ADJUST_EVENT_TOKEN");
                                Adjust.trackEvent(adjustEvent_);
                            }
                        );
                    }
                    yield return null;
                }
                else if(errObj_ != null)
                {
                    // Same handling as the low-frequency error block; here errObj_ is set only by
                    // the default branch of the basic-info callback.
                    LoadingCtlManager.connectingDraw(false);
                    System.Action firstScene = null;
                    System.Action secondScene = null;
                    bool wait_ = true;
                    if(errObj_.errorType == (int)LSE.enError.LS_Common_Error_Column0_2)
                    {
                        ErrorManager.openErrorWindow(
                            errObj_,
                            null,
                            null,
                            null,
                            () =>
                            {
                                rebootf_ = true;
                                wait_ = false;
                            });
                    }
                    //ver表記ありの場合
                    else if(errObj_.errorType == (int)LSE.enError.LS_Common_Error_Column5_2)
                    {
                        firstScene = () =>
                        { 
                            if(DataManager.staticInfoData != null)
                            {
                                Application.OpenURL(DataManager.staticInfoData.url_store);
                            }
                            rebootf_ = true;
                            wait_ = false;
                        };

                        ErrorManager.openErrorWindow(errObj_, firstScene, secondScene, null, null);
                    }
                    else
                    {
                        switch(ErrorManager.errorAction(errObj_))
                        {
                            case ErrorManager.eErrorAction.kAbort:
                                firstScene = () =>
                                { 
                                    rebootf_ = true;
                                    wait_ = false;
                                };
                                ErrorManager.openErrorWindow(errObj_, firstScene, secondScene);
                                break;
                        }
                    }
                    while(wait_) yield return null;
                    errObj_ = null;
                    if(rebootf_)
                    {
                        rebootDelegate_();
                        yield break;
                    }
                }
            }

            Sys.Log("同一IDエラーチェック");
            // Set by the basic-info callback for a registration error when a public_id is stored.
            // The Etc atlas is loaded before IdErrorProcess runs.
            if(_idError)
            {
                AtlasManager.TargetAtlasTexLoad("Etc");
                LoadingCtlManager.connectingDraw(false);
                _idError = false;
                yield return StartCoroutine(IdErrorProcess((err_) => {
                    // A result whose errorType equals kInitial (0) asks for a reboot; a null
                    // result or any other type lets the sequence continue.
                    if(err_ != null && err_.errorType == (int)enErrorType.kInitial)
                    {
                        rebootf_ = true;
                    }
                }));
                if(rebootf_)
                {
                    rebootDelegate_();
                    yield break;
                }
            }
            Sys.Log("アカウント停止エラーチェック");
            // Cleared before accountErrorProcess runs so the second ban check after the
            // high-frequency request does not repeat it.
            if(_accountBan)
            {	
                _accountBan = false;
                LoadingCtlManager.connectingDraw(false);
                yield return StartCoroutine(accountErrorProcess((err_) => {
                    if(err_ != null && err_.errorType == (int)enErrorType.kInitial)
                    {
                        rebootf_ = true;
                    }
                }));
                if(rebootf_)
                {
                    rebootDelegate_();
                    yield break;
                }
            }
            PrideRia.Sys.Log("高更新頻度情報取得");
            // _idError is cleared again because the high-frequency callback reuses it. _entry
            // keeps the basic-info result: ProcessMain reads it to open the new-user entry.
            _idError = false;
            NetworkManager.highInfoAccess(
                (data) =>
                {
                    // fripoData is filled only while it is null, so it keeps the first payload;
                    // highFrequencyData is replaced on every successful fetch.
                    if(DataManager.fripoData == null) DataManager.fripoData = data;
                    DataManager.highFrequencyData = data;
                    DataManager.dataUpdate(data.item_save_info, null);
                    // lastHighCom records the virtual time of this fetch before
                    // LpManager.recoveryStart runs.
                    TimeManager.lastHighCom = TimeManager.virtualNowTime();
                    LpManager.recoveryStart();

                    NetworkManager.end();
                },
                (ErrorObject e) =>
                {
                    // A registration error here always sets _idError; unlike the basic-info
                    // callback it does not look at public_id. Other errors go to handleError,
                    // where retry keeps the request active and any other action ends it from the
                    // error window.
                    if(e.errorType == (int)LSE.enError.LS_Registration_Error_Type2)
                    {
                        _idError = true;
                        Sys.Log("同じIDが使用されている");
                        logError(e,null);
                        NetworkManager.end();
                    }
                    else
                    {
                        logError(e,null);
                        handleError(e);
                    }
                },
                null);

                while(NetworkManager.isNetworkActive()) yield return null;

                // With customDebug on, the year of the user's birthday selects a test case. 1777
                // injects a Registration_Error_Column4 error unless one is already pending, and
                // 1778 clears ResourceManager.resourceListJsonData. The birthday must be a date
                // string DateTime.Parse accepts, or it throws.
                if(DataManager.customDebug && DataManager.basicInfoData != null)
                {
                    DateTime bDay_ = System.DateTime.Parse(DataManager.userData.birthday);
                    int YY_ = bDay_.Year;
                    if(YY_ == 1777)
                    {
                        if(errObj_ == null) errObj_ = new ErrorObject((int)LSE.enError.LS_Registration_Error_Column4);
                    }
                    else if(YY_ == 1778)
                    {
                        ResourceManager.resourceListJsonData = null;
                    }
                };
                // The high-frequency callbacks never store into errObj_, so in this step only the
                // debug injection above leads into this block.
                if(errObj_ != null)
                {
                    LoadingCtlManager.connectingDraw(false);
                    System.Action firstScene = null;
                    System.Action secondScene = null;
                    bool wait_ = true;
                    
                    if(errObj_.errorType == (int)LSE.enError.LS_Common_Error_Column0_2)
                    {
                        ErrorManager.openErrorWindow(
                            errObj_,
                            null,
                            null,
                            null,
                            () =>
                            {
                                rebootf_ = true;
                                wait_ = false;
                            });
                    }
                    //ver表記ありの場合
                    else if(errObj_.errorType == (int)LSE.enError.LS_Common_Error_Column5_2)
                    {
                        firstScene = () =>
                        { 
                            if(DataManager.staticInfoData != null)
                            {
                                Application.OpenURL(DataManager.staticInfoData.url_store);
                            }
                            rebootf_ = true;
                            wait_ = false;
                        };

                        ErrorManager.openErrorWindow(errObj_, firstScene, secondScene, null, null);
                    }
                    else if(errObj_.errorType == (int)LSE.enError.LanternError350)
                    {
                        // LanternError350 is checked only in this block; its first window action
                        // asks for a reboot without opening any page.
                        firstScene = () =>
                        { 
                            rebootf_ = true;
                            wait_ = false;
                        };

                        ErrorManager.openErrorWindow(errObj_, firstScene, secondScene, null, null);
                    }
                    else
                    {
                        switch(ErrorManager.errorAction(errObj_))
                        {
                            case ErrorManager.eErrorAction.kAbort:
                                firstScene = () =>
                                { 
                                    rebootf_ = true;
                                    wait_ = false;
                                };
                                ErrorManager.openErrorWindow(errObj_, firstScene, secondScene);
                                break;
                        }
                    }
                    while(wait_) yield return null;
                    errObj_ = null;
                    if(rebootf_)
                    {
                        rebootDelegate_();
                        yield break;
                    }
                }

                Sys.Log("同一IDエラー");
                // Set by the high-frequency callback and handled like the earlier check, but
                // without loading the Etc atlas.
                if(_idError)
                {
                    LoadingCtlManager.connectingDraw(false);
                    _idError = false;
                    yield return StartCoroutine(IdErrorProcess((err_) => {
                        if(err_ != null && err_.errorType == (int)enErrorType.kInitial)
                        {
                            rebootf_ = true;
                        }
                    }));
                    if(rebootf_)
                    {
                        rebootDelegate_();
                        yield break;
                    }
                }
                Sys.Log("アカウント停止エラー");
                // The high-frequency callbacks do not set _accountBan, and the earlier check
                // cleared it after handling.
                if(_accountBan)
                {	
                    _accountBan = false;
                    LoadingCtlManager.connectingDraw(false);
                    yield return StartCoroutine(accountErrorProcess((err_) => {
                        if(err_ != null && err_.errorType == (int)enErrorType.kInitial)
                        {
                            rebootf_ = true;
                        }
                    }));
                    if(rebootf_)
                    {
                        rebootDelegate_();
                        yield break;
                    }
                }

                // Runs ReceiptsManager.connectionCheck only when requiredInfoData exists and
                // blocks until its callback fires. An error is shown in a window with no actions
                // and does not stop the sequence.
                if(DataManager.requiredInfoData != null) {
                    ErrorObject checkErr_ = null;
                    bool checkWait_ = true;
                    ReceiptsManager.connectionCheck((ErrorObject err_) =>
                    {
                        if (err_ != null)
                        {
                            ErrorManager.openErrorWindow(err_, null,null,null,null);
                        }
                        checkErr_ = err_;
                        checkWait_ = false;
                    });
                    while(checkWait_) yield return null;
                }

                // The random seed comes from the last network access time through an int cast, so
                // it changes with each server contact.
                int seedRandNum = (int)NetworkManager.lastAccessTime;
                Util.setRandomSeed(seedRandNum);

                // Success exit: the indicator shown at the start is hidden here.
                LoadingCtlManager.connectingDraw(false);
            yield return null;
		}
        #endregion

        /// <summary>
        /// delegate_ is called only on the early exits: maintenance, or a cancel in the first,
        /// choice or nothing-missing window. The normal end returns without it and leaves
        /// resourcesRecoveryMode as the result: set after the select_ 0 path or when files are
        /// found missing.
        /// </summary>
        public IEnumerator ResourceRecoveryProcess(System.Action delegate_)
        {
            int select_ = 0;
            bool maintenance_ = false;
            // When MaintenanceCheck reports maintenance, the flow ends at once through delegate_.
            yield return StartCoroutine(MaintenanceCheck(false, (maintenanceActive_) => {
                maintenance_ = maintenanceActive_;
            }, null));
            if(maintenance_)
            {
                delegate_();
                yield break;
            }

            bool wait_ = true;
            bool cancel_ = false;
            bool back_ = false;
            bool fullListWait_ = false;
            bool listWait_ = false;
            bool lack_ = false;

            // The action keyed 16 marks a cancel before closing. The close callback releases the
            // wait in either case, so the outcome is read from cancel_ afterwards.
            WindowManager.boxOpenId12(
                "recovery000",
                StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_WindowTitle01),
                StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_Window01),
                WindowManager.scrollType.kScroll01,
                new Dictionary<int, System.Action>()
                {
                    { 8, () => { WindowManager.close("recovery000"); } },
                    { 16, () =>
                        {
                            cancel_ = true;
                            WindowManager.close("recovery000");
                        }
                    },
                },
                () => { wait_ = false; },
                null,
                null);
            while(wait_) yield return null;
            if(cancel_)
            {
                delegate_();
                yield break;
            }

            // Repeats while a confirmation window is backed out of, reopening the choice window.
            // The flags are reset at the top of each pass so the previous answer does not carry
            // over.
            do
            {
                back_ = false;
                wait_ = true;
                cancel_ = false;
                // The choice window is built from a prefab loaded through Resources and gets no
                // keyed actions; its buttons are wired below instead.
                WindowManager.boxOpenId42(
                    "recovery001",
                    StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_WindowTitle05),
                    (GameObject)Resources.Load("Data/UI/Title/Title_LinkWinW_ResourceSelect"),
                    WindowManager.scrollType.kScroll02,
                    new Dictionary<int, System.Action>(),
                    () => { wait_ = false; },
                    null);
                // Waits one frame before looking up the window body and attaching the click
                // handlers.
                yield return null;

                GameObject body_ = WindowManager.bodyObject("recovery001");
                // Btn01 sets select_ to 1 (the recoveryFileListCreate path), Btn02 sets it to 0
                // (the fullRecoveryFileListCreate path) and Btn03 cancels; each one closes the
                // window, which ends the wait.
                body_.transform.FindChild("Ctrl_Btn/Ctrl_Btn01").gameObject.AddComponent<MenuButtonClickAction>().clickAction(() =>
                {
                    ResidentCueManager.clickPlay();
                    select_ = 1;
                    WindowManager.close("recovery001");
                });
                body_.transform.FindChild("Ctrl_Btn/Ctrl_Btn02").gameObject.AddComponent<MenuButtonClickAction>().clickAction(() =>
                {
                    ResidentCueManager.clickPlay();
                    select_ = 0;
                    WindowManager.close("recovery001");
                });
                body_.transform.FindChild("Ctrl_Btn/Ctrl_Btn03").gameObject.AddComponent<MenuButtonClickAction>().clickAction(() =>
                {
                    ResidentCueManager.clickPlay();
                    cancel_ = true;
                    WindowManager.close("recovery001");
                });

                while(wait_) yield return null;
                if(cancel_)
                {
                    delegate_();
                    yield break;
                }

                wait_ = true;
                cancel_ = false;
                switch(select_)
                {
                    case 0:
                        WindowManager.boxOpenId12(
                            "recovery002",
                            StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_WindowTitle03),
                            StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_Window03),
                            WindowManager.scrollType.kScroll01,
                            new Dictionary<int, System.Action>()
                            {
                                { 8, () => { WindowManager.close("recovery002"); } },
                                { 16, () =>
                                    {
                                        back_ = true;
                                        WindowManager.close("recovery002");
                                    }
                                },
                            },
                            () => { wait_ = false; },
                            null,
                            null);
                        while(wait_) yield return null;
                        // break leaves only the switch; with back_ true the do-while reopens the
                        // choice window.
                        if(back_) break;

                        LoadingCtlManager.nowLoadingLightDraw(true);
                        fullListWait_ = true;
                        // The full list is built asynchronously and its callback ends the wait;
                        // recovery mode is then set without checking downloadSize.
                        ResourceManager.fullRecoveryFileListCreate(() => { fullListWait_ = false; });
                        while(fullListWait_) yield return null;
                        LoadingCtlManager.nowLoadingLightDraw(false);
                        PrideRia.Sys.Log("size:" + ResourceManager.downloadSize);
                        ResourceManager.resourcesRecoveryMode = true;
                        break;

                    case 1:
                        WindowManager.boxOpenId12(
                            "recovery003",
                            StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_WindowTitle02),
                            StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_Window02),
                            WindowManager.scrollType.kScroll01,
                            new Dictionary<int, System.Action>()
                            {
                                { 8, () => { WindowManager.close("recovery003"); } },
                                { 16, () =>
                                    {
                                        back_ = true;
                                        WindowManager.close("recovery003");
                                    }
                                },
                            },
                            () => { wait_ = false; },
                            null,
                            null);
                        while(wait_) yield return null;
                        if(back_) break;

                        lack_ = false;
                        LoadingCtlManager.nowLoadingLightDraw(true);
                        listWait_ = true;
                        ResourceManager.recoveryFileListCreate(() => { listWait_ = false; });
                        while(listWait_) yield return null;
                        LoadingCtlManager.nowLoadingLightDraw(false);
                        PrideRia.Sys.Log("size:" + ResourceManager.downloadSize);
                        // A downloadSize of 0 leads to the nothing-missing window, and any nonzero
                        // size sets recovery mode.
                        lack_ = ResourceManager.downloadSize != 0;
                        if(lack_)
                        {
                            PrideRia.Sys.Log("xxx欠損有り");
                            ResourceManager.resourcesRecoveryMode = true;
                        }
                        else
                        {
                            wait_ = true;
                            cancel_ = false;
                            // The action keyed 4 sets cancel_, which leads to delegate_. Otherwise
                            // the method ends with recovery mode left as it was.
                            WindowManager.boxOpenId02(
                                "recovery004",
                                StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_WindowTitle04),
                                StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Resource_Window04),
                                WindowManager.scrollType.kScroll01,
                                new Dictionary<int, System.Action>()
                                {
                                    { 4, () =>
                                        {
                                            cancel_ = true;
                                            WindowManager.close("recovery004");
                                        }
                                    },
                                },
                                () => { wait_ = false; },
                                null,
                                null);
                            while(wait_) yield return null;
                            if(cancel_)
                            {
                                delegate_();
                                yield break;
                            }
                        }
                        break;

                    default:
                        // The buttons only ever set select_ to 0 or 1, so reaching this assert
                        // means an unexpected value.
                        PrideRia.Sys.Assert(false, "recoveryError");
                        break;
                }
            } while(back_);

            yield return null;
        }

        /// <summary>
        /// 通信エラーをログに残す
        /// </summary>
        private void logError(ErrorObject error_, string message_)
        {
            // message_ is appended after a space only when it is non-null. StartCommon passes
            // null, so only apiType and errorType are logged there.
            Sys.Log("通信エラー apiType:" + error_.apiType + " errorType:" + error_.errorType + (message_ != null ? " " + message_ : ""));
        }

        /// <summary>
        /// 高更新頻度情報取得のエラー処理。リトライはエラー表示から再接続し、それ以外はエラー表示を閉じると
        /// 通信を終える。
        /// </summary>
        private void handleError(ErrorObject error_)
        {
            // Hides the indicator; the retry action shows it again before reconnecting.
            LoadingCtlManager.connectingDraw(false);
            switch(ErrorManager.errorAction(error_))
            {
                case ErrorManager.eErrorAction.kRetry:
                    ErrorManager.openErrorWindow(error_, () =>
                    {
                        LoadingCtlManager.connectingDraw(true);
                        NetworkManager.retryIdentity();
                    });
                    break;
                default:
                    // The same end_ is passed as the first action and as the fifth callback, so
                    // either one ends the request and releases the polling loop in StartCommon.
                    System.Action end_ = () => { NetworkManager.end(); };
                    ErrorManager.openErrorWindow(error_, end_, null, null, end_);
                    break;
            }
        }

        /// <summary>
        /// IdErrorProcess・accountErrorProcessの結果。kInitialはNoErrorと同じ0で、再起動を求める。
        /// </summary>
        private enum enErrorType
        {
            /// <summary>
            /// Compared against the errorType that IdErrorProcess and accountErrorProcess report to
            /// StartCommon.
            /// </summary>
            kInitial,
        }

        /// <summary>
        /// チュートリアルの進行。kInitは最初のステップ。
        /// </summary>
        private enum enTutorialProcessType
        {
            /// <summary>
            /// Written into DataManager.tutorialId when the basic-info request reports an
            /// unregistered card.
            /// </summary>
            kInit,
        }
	}
}
