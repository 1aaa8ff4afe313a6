/*
 * Drives the title scene: subStart binds the title's animated UI objects, particle systems and tap
 * targets by hierarchy path, and subActive loads the Title, First, Etc and MenuCommon string
 * categories, removes any leftover Event scene, resets every animation and starts ProcessMain.
 * ProcessMain chains TitleProcess, StartCommon, ResourceDownloadProcess and EntryProcess, and
 * restarts the whole chain whenever one of them reports a retry through its callback. Once the
 * chain completes, it settles the tutorial step or shows the growth messages. It asks for the
 * voice download policy if that is still undecided, then moves to the next scene with a white
 * fade. subTerminate releases the same four string categories that activation loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;
using Scenes.Menu.SubMenu.Etc;


namespace Scenes.Title
{
    public partial class Title : IchuFramework
    {
        /// <summary>
        /// Both are components on the scene's root "Title" object, fetched in subStart.
        /// </summary>
        Scenes.Menu.SubMenu.Etc.Etc04UserSupport _userSupport;
        Scenes.Menu.SubMenu.Etc.Etc03Option _takeOver;

        private const uint sevenDays = 7u;

        /// <summary>
        /// Each MenuGameObject wraps one title element together with the animation names it can
        /// play; subStart builds them from an object path and a name list.
        /// </summary>
        private MenuGameObject _titleWarningkuma;
        private MenuGameObject _titleTouch;
        private MenuGameObject _titleInfo;
        private MenuGameObject _titleWarningTxt;
        private MenuGameObject _titleLogo;
        private MenuGameObject _titleBg;
        private MenuGameObject _titleStar;
        private GameObject _titleLogoEffect;
        /// <summary>
        /// _starPT01 to _starA02 sit under Title_Star, and _ringB03 to _ringPT3 sit under the logo
        /// effect's Ctrl_LogoEffect; ObjectAnimReset rewinds and stops all ten together.
        /// </summary>
        private ParticleSystem _starPT01;
        private ParticleSystem _starPT02;
        private ParticleSystem _starPT03;
        private ParticleSystem _starA01;
        private ParticleSystem _starA02;
        private ParticleSystem _ringB03;
        private ParticleSystem _ringA03;
        private ParticleSystem _ringPT;
        private ParticleSystem _ringPT2;
        private ParticleSystem _ringPT3;
        private int _waitCount;
        private string _filePath;

        public string m_debugUser = "デバッグ太郎";

        protected override void subAwake()
        {
        }

        protected override void subStart()
        {
            _userSupport = GameObject.Find("Title").GetComponent<Etc04UserSupport>();
            _takeOver = GameObject.Find("Title").GetComponent<Etc03Option>();

            // Every path starts at the "Title" root and passes through an anchor named in
            // TitleConst. GameObject.Find returns null for a path that is absent and the chained
            // call then throws, so the scene hierarchy must match these strings. The names are
            // given in In, Off, On, Out order.
            _titleWarningkuma = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Warningkuma", new List<string>() { TitleConst.kTitleWarningkumaIn, TitleConst.kTitleWarningkumaOff, TitleConst.kTitleWarningkumaOn, TitleConst.kTitleWarningkumaOut });
            _titleTouch = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Touch", new List<string>() { TitleConst.kTitleTouchIn, TitleConst.kTitleTouchOff, TitleConst.kTitleTouchOn, TitleConst.kTitleTouchOut });
            _titleInfo = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Info", new List<string>() { TitleConst.kTitleInfoIn, TitleConst.kTitleInfoOff, TitleConst.kTitleInfoOn, TitleConst.kTitleInfoOut });
            _titleWarningTxt = new MenuGameObject("Title/" + TitleConst.kAnchorCenter + "/Title_WarningTxt", new List<string>() { TitleConst.kTitleWarningTxtIn, TitleConst.kTitleWarningTxtOff, TitleConst.kTitleWarningTxtOn, TitleConst.kTitleWarningTxtOut });
            _titleLogo = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop + "/Title_Logo", new List<string>() { TitleConst.kTitleLogoIn, TitleConst.kTitleLogoOff, TitleConst.kTitleLogoOn, TitleConst.kTitleLogoOut });
            _titleBg = new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/Title_Bg", new List<string>() { TitleConst.kTitleBgIn, TitleConst.kTitleBgOff, TitleConst.kTitleBgOn, TitleConst.kTitleBgOut });
            // The star gets only In and Off names, which still covers the "Off" reset that
            // ObjectAnimReset plays.
            _titleStar = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_Star/Title_Star", new List<string>() { TitleConst.kTitleStarIn, TitleConst.kTitleStarOff });

            _starPT01 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_Star/Title_Star/TitleEF_RingPT01").GetComponent<ParticleSystem>();
            _starPT02 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_Star/Title_Star/TitleEF_RingPT02").GetComponent<ParticleSystem>();
            _starPT03 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_Star/Title_Star/TitleEF_RingPT03").GetComponent<ParticleSystem>();
            _starA01 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_Star/Title_Star/TitleEF_Ring_RingA01").GetComponent<ParticleSystem>();
            _starA02 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_Star/Title_Star/TitleEF_Ring_RingA02").GetComponent<ParticleSystem>();

            _titleLogoEffect = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_logoEffect");
            _ringB03 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_logoEffect/Ctrl_LogoEffect/TitleEF_Ring_RingB03").GetComponent<ParticleSystem>();
            _ringA03 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_logoEffect/Ctrl_LogoEffect/TitleEF_Ring_RingA03").GetComponent<ParticleSystem>();
            _ringPT = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_logoEffect/Ctrl_LogoEffect/TitleEF_RingPT").GetComponent<ParticleSystem>();
            _ringPT2 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_logoEffect/Ctrl_LogoEffect/TitleEF_RingPT2").GetComponent<ParticleSystem>();
            _ringPT3 = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_logoEffect/Ctrl_LogoEffect/TitleEF_RingPT3").GetComponent<ParticleSystem>();

            // The version and ID labels sit under Title_Info; _ctrlId keeps the ID GameObject as
            // well as its label.
            _labelVer = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/Title_Info/Ctrl_Ver/Label_Ver").GetComponent<UILabel>();
            _ctrlId = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/Title_Info/Ctrl_ID/Label_ID");
            _labelId = _ctrlId.GetComponent<UILabel>();

            // The route defaults to home, and _tapCount 0 means no tap has been accepted yet. All
            // three click handlers below act only at 0, so the first tap on any of them decides
            // _gotoSts. For example, tapping cache delete and then the background leaves
            // _kTapStsGoToCacheDelete with _tapCount 1.
            _gotoSts = _kTapStsGoToHome;
            _tapCount = 0;

            _resourceRecoveryButton = GameObject.Find("Title/" + TitleConst.kAnchorRightTop + "/Title_Btn01/Ctrl_Btn01");
            _resourceRecoveryButton.AddComponent<MenuButtonClickAction>().clickAction(() => {
                if (_tapCount == 0)
                {
                    _gotoSts = _kTapStsGoToResourceRecovery;
                    _tapCount++;
                }
            });
            // The button is hidden right after its handler is attached, so it takes taps only once
            // it is set active again.
            _resourceRecoveryButton.SetActive(false);

            _cacheDeleteButton = GameObject.Find("Title/" + TitleConst.kAnchorRightTop + "/Title_Btn02/Ctrl_Btn02");
            _cacheDeleteButton.AddComponent<MenuButtonClickAction>().clickAction(() => {
                if (_tapCount == 0)
                {
                    _gotoSts = _kTapStsGoToCacheDelete;
                    _tapCount++;
                }
            });
            _cacheDeleteButton.SetActive(false);

            // Tapping the background picks the home route; this target is never hidden here.
            GameObject.Find("Title/" + TitleConst.kAnchorTop + "/Title_Bg").AddComponent<MenuButtonClickAction>().clickAction(() => {
                if (_tapCount == 0)
                {
                    _gotoSts = _kTapStsGoToHome;
                    _tapCount++;
                }
            });

            // The error and entry flags are cleared on every start, so a new title pass begins
            // with none of them set.
            _error471 = false;
            _idError = false;
            _accountBan = false;
            _entry = false;
            // Recovery starts out enabled; MaintenanceCheck turns it off after an error.
            _resourceRecoveryActive = true;
            _titleMode = 0;

            // Each seasonal variant runs its own init after the common objects are bound.
            aprilFoolInit();
            sengokuInit();
            yumeCasInit();
            alInit();
            aprilFool2017Init();
        }

        protected override IEnumerator subActive()
        {
            // External strings are loaded only once; the callback clears stringLoad, and the loop
            // yields one frame at a time until it does.
            if (!StringIchuManager.updateDataLoad)
            {
                PrideRia.Sys.Log("タイトル外部string読み込み");
                bool stringLoad = true;
                StringIchuManager.resourceLoad(() => { stringLoad = false; });
                while (stringLoad)
                {
                    yield return 0;
                }
            }

            // subTerminate releases these four categories again.
            StringIchuManager.loadCategory(LSE.enCategory.Title);
            StringIchuManager.loadCategory(LSE.enCategory.First);
            StringIchuManager.loadCategory(LSE.enCategory.Etc);
            StringIchuManager.loadCategory(LSE.enCategory.MenuCommon);

            SceneTransitionManager sceneManager = SceneTransitionManager.GetInstance();
            // An Event scene that is still loaded is removed first, and activation waits for the
            // removal callback before resetting the title.
            if (sceneManager.IsExistScene(Scenes.Event.Event.kName))
            {
                bool removeWait = true;
                sceneManager.SetRequest(SceneTransitionManager.enRequestType.Remove, Scenes.Event.Event.kName, () => { removeWait = false; });
                while (removeWait)
                {
                    yield return 0;
                }
            }

            // Animations go to their Off state and the loading overlay and tips close before
            // ProcessMain starts. ProcessMain runs as a separate coroutine, so subActive finishes
            // one frame later without waiting for it.
            ObjectAnimReset();
            LoadingCtlManager.nowLoadingDraw(false);
            LoadingCtlManager.tipsEnd();
            StartCoroutine(ProcessMain());
            yield return 0;
        }

        protected override void subUpdateStart()
        {
        }

        protected override void subUpdate()
        {
        }

        protected override IEnumerator subTerminate()
        {
            StringIchuManager.clearCategoryIs(LSE.enCategory.Title);
            StringIchuManager.clearCategoryIs(LSE.enCategory.First);
            StringIchuManager.clearCategoryIs(LSE.enCategory.Etc);
            StringIchuManager.clearCategoryIs(LSE.enCategory.MenuCommon);
            PrideRia.Sys.Log("subTerminate");
            yield return 0;
        }

        protected override void subDestroy()
        {
        }

        /// <summary>
        /// タイトル演出アニメをリセット
        /// </summary>
        private void ObjectAnimReset()
        {
            // Runs on activation and again from every retry callback in ProcessMain, putting each
            // element back in its Off animation.
            _titleStar.play("Off", null);
            _titleWarningkuma.play("Off", null);
            _titleTouch.play("Off", null);
            _titleInfo.play("Off", null);
            _titleWarningTxt.play("Off", null);
            _titleLogo.play("Off", null);
            _titleBg.play("Off", null);

            _starPT01.time = 0;
            _starPT01.Stop();
            _starPT02.time = 0;
            _starPT02.Stop();
            _starPT03.time = 0;
            _starPT03.Stop();
            _starA01.time = 0;
            _starA01.Stop();
            _starA02.time = 0;
            _starA02.Stop();
            _ringB03.time = 0;
            _ringB03.Stop();
            _ringA03.time = 0;
            _ringA03.Stop();
            _ringPT.time = 0;
            _ringPT.Stop();
            _ringPT2.time = 0;
            _ringPT2.Stop();
            _ringPT3.time = 0;
            _ringPT3.Stop();
            _titleLogoEffect.SetActive(false);

            // The variant resets run unconditionally, whatever _titleMode holds.
            aprilFoolAnmReset();
            sengokuAnmReset();
            OneYearAnmReset();
            yumeCasReset();
            alReset();
            aprilFool2017AnmReset();
            TwoYearAnmReset();
        }

        private IEnumerator ProcessMain()
        {
            // processLoop doubles as the retry flag. In a do-while, continue jumps to the while
            // test, which is true after a retry, so the loop restarts at TitleProcess with the cue
            // list cleared.
            bool processLoop;
            do
            {
                // Cleared at the top of each pass, so a pass that reaches the end leaves the loop.
                processLoop = false;

                yield return StartCoroutine(TitleProcess());

                // The callback runs only when StartCommon wants a retry; it resets the animations
                // and sets the flag that the check below reads.
                yield return StartCoroutine(StartCommon(() => {
                    ObjectAnimReset();
                    processLoop = true;
                }));
                if (processLoop)
                {
                    SoundManager.removeAllCueList();
                    continue;
                }

                // Voice list creation is asynchronous; the loop waits frame by frame for its
                // callback.
                bool createWait = true;
                ResourceManager.createCharaAnyVoiceList(() => { createWait = false; });
                while (createWait)
                {
                    yield return 0;
                }

                DataManager.userPolicyCharaDataUpdate();

                // Debug-only branch. It needs customDebug on, a finished tutorial, and a specific
                // birthday year and producer name on the account. It then resets the voice policy
                // to undecided and deletes the stored character voices, so the policy dialog
                // further down appears again.
                if (DataManager.customDebug && DataManager.isTutorialEnd())
                {
                    DateTime birthday = DateTime.Parse(DataManager.userData.birthday);
                    if (birthday.Year == 1467 && DataManager.userData.producer_name == "応仁の乱")
                    {
                        PrideRia.Sys.Log("[Debug]ボイスデータ初期化", "green");
                        DataManager.userPolicyData.voice.policyDecision = 0;
                        DataManager.allCharaAllNonDownloadPolisyUpdate(false);
                        yield return StartCoroutine(charaVoiceDelete());
                    }
                }

                // In recovery mode the download scene is flagged and the coroutine ends here. This
                // skips the download and entry steps and everything after the loop.
                if (ResourceManager.resourcesRecoveryMode)
                {
                    SceneControlManager.gotoDownloadScene = true;
                    moveNextScene().fadeIsWhite();
                    yield break;
                }

                yield return StartCoroutine(ResourceDownloadProcess(() => {
                    ObjectAnimReset();
                    processLoop = true;
                }));
                if (processLoop)
                {
                    SoundManager.removeAllCueList();
                    continue;
                }

                DataManager.entryCustomControl();
                DataManager.customMenuBgCheck();

                // EntryProcess runs only when _entry is set, and it can also request a retry.
                if (_entry)
                {
                    yield return StartCoroutine(EntryProcess(() => {
                        ObjectAnimReset();
                        processLoop = true;
                    }));
                    if (processLoop)
                    {
                        SoundManager.removeAllCueList();
                        continue;
                    }
                }

                // No retry was requested to get here, so processLoop is false and the loop ends
                // after this frame.
                yield return 0;
            } while (processLoop);

            // For an unfinished tutorial the local tutorialId is chosen. Error 471 forces 1,
            // missing basic info gives 0, and otherwise the server's tutorial_id is mapped.
            if (!DataManager.isTutorialEnd())
            {
                if (_error471)
                {
                    DataManager.tutorialId = 1;
                }
                else if (DataManager.basicInfoData == null)
                {
                    DataManager.tutorialId = 0;
                }
                else
                {
                    // Server ids 0 and 1 map to themselves and 2 to 8 map to one higher, so local
                    // id 2 is never chosen here; for example, server 5 gives local 6. Any other
                    // value raises an assertion and leaves tutorialId unchanged.
                    switch (DataManager.basicInfoData.user.tutorial_id)
                    {
                        case 0: DataManager.tutorialId = 0; break;
                        case 1: DataManager.tutorialId = 1; break;
                        case 2: DataManager.tutorialId = 3; break;
                        case 3: DataManager.tutorialId = 4; break;
                        case 4: DataManager.tutorialId = 5; break;
                        case 5: DataManager.tutorialId = 6; break;
                        case 6: DataManager.tutorialId = 7; break;
                        case 7: DataManager.tutorialId = 8; break;
                        case 8: DataManager.tutorialId = 9; break;
                        default:
                            PrideRia.Sys.Assert(false, "tuto error");
                            break;
                    }
                }
            }
            else
            {
                // With the tutorial done, growth messages are shown unless a download scene is
                // already pending.
                DataManager.customMenuBgCheck();
                if (!SceneControlManager.gotoDownloadScene)
                {
                    yield return StartCoroutine(GrowthMessageCtrl());
                }
            }

            DataManager.createUniqueSdChrCache();

            // The voice policy is asked only after the tutorial and only while it is undecided
            // (0); players still in the tutorial get voiceTutorialSetting instead.
            if (DataManager.isTutorialEnd())
            {
                if (DataManager.userPolicyData.voice.policyDecision == 0)
                {
                    bool policyWait = true;
                    bool homeStoryVoiceDl = false;
                    bool ingameVoiceDl = false;

                    // Touch is blocked while the dialog is open; its callback reports both choices
                    // and ends the wait.
                    NoTouchManager.noTouchEnable(true);
                    VoiceCtlManager.openTitleVoiceDownloadConfirmation((homeStory, ingame) => {
                        homeStoryVoiceDl = homeStory;
                        ingameVoiceDl = ingame;
                        policyWait = false;
                    });
                    while (policyWait)
                    {
                        yield return 0;
                    }

                    // Each of the four answers selects one policy. Any answer short of both
                    // deletes stored voices, and refusing both also skips rebuilding the list. For
                    // example, home story yes with in-game no gives the home-story-only policy,
                    // deletes voices and rebuilds the list.
                    bool listReCreate = true;
                    if (homeStoryVoiceDl && ingameVoiceDl)
                    {
                        DataManager.allCharaAllDownloadPolisyUpdate(false);
                    }
                    else if (homeStoryVoiceDl)
                    {
                        DataManager.allCharaHomeStoryDownloadIngameNonDownloadPolisyUpdate(false);
                        yield return StartCoroutine(charaVoiceDelete());
                    }
                    else if (ingameVoiceDl)
                    {
                        DataManager.allCharaHomeStoryNonDownloadIngameDownloadPolisyUpdate(false);
                        yield return StartCoroutine(charaVoiceDelete());
                    }
                    else
                    {
                        DataManager.allCharaAllNonDownloadPolisyUpdate(false);
                        listReCreate = false;
                        yield return StartCoroutine(charaVoiceDelete());
                    }

                    // Storing decision 1 keeps this dialog from appearing on later starts.
                    DataManager.userPolicyData.voice.policyDecision = 1;
                    DataManager.userPolicyUpdate();
                    yield return 0;

                    PrideRia.Sys.Log("ボイスダウンロードポリシー決定！", "yellow");

                    // After the file list is rebuilt, recovery mode is switched on. The download
                    // scene is requested only when downloadCount is above 0, so with no files
                    // gotoDownloadScene ends false.
                    if (listReCreate)
                    {
                        PrideRia.Sys.Log("リスト再生成");
                        yield return StartCoroutine(DownLoadFileListCreate());
                        ResourceManager.resourcesRecoveryMode = true;
                        SceneControlManager.gotoDownloadScene = false;
                        if (ResourceManager.downloadCount > 0)
                        {
                            PrideRia.Sys.Log("downloadCount:" + ResourceManager.downloadCount);
                            PrideRia.Sys.Log("downloadSize:" + ResourceManager.downloadSize);
                            SceneControlManager.gotoDownloadScene = true;
                        }
                    }

                    NoTouchManager.noTouchEnable(false);
                }
            }
            else
            {
                DataManager.voiceTutorialSetting();
            }

            // Every path not ended by the recovery branch reaches this atlas load and white-fade
            // transition.
            AtlasManager.CommonAtlasTexLoad();
            moveNextScene().fadeIsWhite();
        }

        /// <summary>
        /// キャラボイスファイルを削除する
        /// </summary>
        private IEnumerator charaVoiceDelete()
        {
            // Any missing level of the policy data ends the coroutine at once, before the loading
            // overlay is shown.
            if (DataManager.userPolicyData == null || DataManager.userPolicyData.voice == null || DataManager.userPolicyData.voice.charaVoice == null)
            {
                yield break;
            }

            LoadingCtlManager.nowLoadingDraw(true);

            int count = 0;
            // Keys are copied into a list, so the loop does not enumerate the dictionary itself
            // across its yields. Each key is parsed as a ushort id to build its voice folder path,
            // and an existing folder is deleted with its contents.
            List<string> keyList = new List<string>(DataManager.userPolicyData.voice.charaVoice.Keys);
            foreach (string key in keyList)
            {
                if (System.IO.Directory.Exists(DataManager.voicePath(ushort.Parse(key))))
                {
                    PrideRia.Sys.Log("キャラID:" + key + "  ボイス削除", "yellow");
                    System.IO.Directory.Delete(DataManager.voicePath(ushort.Parse(key)), true);
                }

                // One frame is yielded after every 10 keys to spread deletion over frames. With 25
                // keys it yields after the 10th and 20th keys, then once more after the loop.
                count++;
                if (count == 10)
                {
                    count = 0;
                    yield return 0;
                }
            }

            // The overlay is hidden between two frame yields.
            yield return 0;
            LoadingCtlManager.nowLoadingDraw(false);
            yield return 0;
        }
    }
}
