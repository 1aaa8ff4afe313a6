/*
 * Runs the scout sub-menu: subAwake builds four scene handlers that share this instance as root,
 * subStart resets the per-visit state, and subSceneStartFunc loads the looping voice and starts
 * ProcessMain alongside the texture-download and sync coroutines. ProcessMain picks the starting
 * scout entry and scene, then repeatedly yields the active handler's mainProcess while status
 * stays _kMainLoop. SceneTrans is the only place the active handler changes: it blocks touch,
 * plays out and in animations with an optional white fade, then restores input. ScoutAct checks
 * card and present-box room and the currency held, shows the matching window, and only starts
 * ScoutResultConnect from a confirm button callback. Both termination paths share CommonTerminate,
 * which stops the background managers, drops the network, and frees the stage and voice cue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Common.Data.Client;
using Common.Data.Server.Common;
using PrideRia;
using static LSE;

using Scenes.Common;
using Scenes.Menu.CommonMenu;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Menu.SubMenu.Scout
{
    public partial class Scout : SubMenuCommon
    {
        /// <summary>
        /// Draw count forced on the tutorial path in ProcessMain, where consumption becomes consume
        /// times this value; for example consume 5 gives 50.
        /// </summary>
        const int _kConsumptionMax = 10;
        /// <summary>
        /// Size of the handler array and bound of every loop over it; SceneTrans indexes the array
        /// by kScene value, so only scenes whose value is below 4 and filled in subAwake can become
        /// active.
        /// </summary>
        const byte _kSceneMax = 4;

        /// <summary>
        /// Indexed by (byte)kScene, so each handler sits at the slot of the scene it draws.
        /// </summary>
        private IScout[] _interfaces = new IScout[_kSceneMax];
        /// <summary>
        /// Active handler; stays null until the first SceneTrans assigns it, and while null
        /// ProcessMain yields a bare frame and subSceneEndFunc skips uiOut.
        /// </summary>
        private IScout _interface = null;

        //タイトルオブジェクト
        UnityEngine.GameObject _titleObject;

        //DownLoadTexture管理クラス
        private DlTexManager _dlTexManager;
        /// <summary>
        /// Runs SyncCheckProcess as its own coroutine; CommonTerminate stops it through endProcess
        /// and then drops the reference.
        /// </summary>
        private SyncNumManager _syncManager;

        //アニメーションマネージャー
        private StageAnimationManager _saManager;

        //MENU表示用カード情報
        private MenuCmnCardInfo _mcCradInfo;

        //ウィンドウ表示管理
        private bool _warningWindowDisplayed = false;

        //スカウト演出のスキップ要求
        private bool _isSkip = false;

        //くまの退場とその吹き出しまでの時間（30分の1秒単位）
        private int _gachaKuma_outTime;
        private int _gachaKuma_outMessageTime;

        //スカウト一覧データ
        private List<ScoutData> _scout;

        //スカウトコンテンツ遷移での情報数値
        private ScoutNowData _nowData;

        //ダンス画像(も兼ねるカード画像)の保存するフォルダの場所
        private string _danceFilePath;

        //報酬受取済み管理用
        private List<string> _rewardMaxKeyList;

        //取得リスト内のカード状態
        private List<FriendCardStatus> _cardState;

        //獲得報告差分管理
        private bool _getCardDiff = false;
        //NEWフラグ表示管理
        private List<bool> _newFlag;

        //獲得カードデータリスト
        Dictionary<string, ItemList> _getCardList;

        //獲得報酬リスト
        Dictionary<string, ItemList> _getRewardList;

        //スカウト演出ループボイス
        CueSheet _scoutOutputVoice = null;

        /// <summary>
        /// Stage起動アウェイク関数
        /// </summary>
        public override void subAwake()
        {
            // Folder path ends with a separator so file names can be appended directly; both parts
            // are MD5 forms of fixed words made by Util.cnvMd5.
            _danceFilePath = Application.persistentDataPath + "/" + Util.cnvMd5("ingame") + "/" + Util.cnvMd5("dance") + "/";

            // Each handler is stored at the slot of its scene value, which is how SceneTrans later
            // finds it.
            _interfaces[(byte)kScene.kSelect] = new Select();
            _interfaces[(byte)kScene.kEffect] = new Effect();
            _interfaces[(byte)kScene.kGetList] = new GetList();
            _interfaces[(byte)kScene.kConfirmList] = new ConfirmList();

            // root is set before awake so each handler can reach this instance while it
            // initialises.
            for (int i = 0; i < _kSceneMax; i++)
            {
                _interfaces[i].root = this;
                _interfaces[i].awake();
            }
        }

        /// <summary>
        /// Scout起動スタート
        /// </summary>
        public override void subStart()
        {
            Sys.Log("Scout:Start");

            // The card-info component is looked up only once and reused on later starts of this
            // sub-scene.
            if(_mcCradInfo == null)
            {
                _mcCradInfo = UnityEngine.GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo").GetComponent<MenuCmnCardInfo>();
            }

            // Each start replaces these collections, discarding state from the previous visit; the
            // scout list is filled later by ProcessMain from DataManager.scoutList.
            _scout = new List<ScoutData>();

            _newFlag = new List<bool>();

            _nowData = new ScoutNowData();

            _cardState = new List<FriendCardStatus>();
            _rewardMaxKeyList = new List<string>(); //報酬最大保持区リストの初期化

            // The title prefab is attached under the shared title link, placed at the parent's
            // origin at unit scale, and kept hidden until SceneTrans shows it for a list scene.
            _titleObject = NGUITools.AddChild(UnityEngine.GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title"), ResourceManager.load("Data/UI/Scout/Scout_TitleName") as GameObject);
            _titleObject.transform.localPosition = UnityEngine.Vector3.zero;
            _titleObject.transform.localScale = UnityEngine.Vector3.one;
            _titleObject.GetComponentInChildren<UISprite>().spriteName = "Scout_TitleName";
            _titleObject.SetActive(false);

            // Handlers are initialised after the shared state above is rebuilt, so init sees fresh
            // lists and now data.
            for (int i = 0; i < _kSceneMax; i++)
                _interfaces[i].init();
            // Cleared so subSceneStartFunc looks the voice cue up again instead of reusing a
            // released one.
            _scoutOutputVoice = null;
        }

        /// <summary>
        /// サブシーンがスタートをした瞬間
        /// </summary>
        public override void subSceneStartFunc()
        {
            Sys.Log("サブシーン[スカウト]スタート");
            // Touch stays blocked from here until the end of the first SceneTrans.
            NoTouchManager.noTouchEnable(true);

            this.menuCommon.buttonActive(false);
            menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
            menuCommon.bgm.play("1");
            // An already loaded cue is reused; otherwise it is loaded from the voice folder only
            // when both the .acb and .awb files exist, and if either is missing lostFileCheck is
            // set to 1 and requiredInfoUpdate is called, leaving the cue null.
            _scoutOutputVoice = SoundManager.checkCueList(ConstManager.kScoutOutputVoice);
            if (_scoutOutputVoice == null)
            {
                if (File.Exists(DataManager.addVoicePath() + ConstManager.kScoutOutputVoice + ".acb") && File.Exists(DataManager.addVoicePath() + ConstManager.kScoutOutputVoice + ".awb"))
                {
                    _scoutOutputVoice = SoundManager.addCueList(ConstManager.kScoutOutputVoice, false, DataManager.addVoicePath() + ConstManager.kScoutOutputVoice, 0);
                }
                else
                {
                    DataManager.requiredInfoData.lostFileCheck = 1;
                    DataManager.requiredInfoUpdate();
                }
            }
            // Per-visit result counters start from zero before any scout runs.
            _nowData.resultGetCount = 0;
            _nowData.growthGetLE = false;

            // New managers on every start; CommonTerminate signals them to stop and nulls them, so
            // they are never reused across visits.
            _dlTexManager = new DlTexManager();
            _syncManager = new SyncNumManager();

            // The three coroutines run side by side on this component; the two managers loop until
            // their endProcess flag is set.
            StartCoroutine(ProcessMain());
            StartCoroutine(_dlTexManager.DownloadProcess());
            StartCoroutine(_syncManager.SyncCheckProcess());
        }

        /// <summary>
        /// サブシーンが終了した瞬間
        /// </summary>
        public override void subSceneEndFunc()
        {
            // On sub-scene end, input is locked, the title and connecting indicator are hidden,
            // and the active handler's UI out animation is started without being waited on.
            NoTouchManager.noTouchEnable(true);

            this.menuCommon.buttonActive(false);
            _titleObject.SetActive(false);
            LoadingCtlManager.connectingDraw(false);
            if (_interface != null)
                StartCoroutine(_interface.uiOut());
        }

        /// <summary>
        /// デストロイ
        /// </summary>
        public override void subDestroy()
        {
        }

        /// <summary>
        /// サブシーンの終了の瞬間
        /// </summary>
        public override IEnumerator subSceneTerminate()
        {
            // The sub-scene out animation is started, then this coroutine finishes only when the
            // shared cleanup has.
            MoveSubSceneOutAnimation();
            yield return CommonTerminate();
        }
        /// <summary>
        ///	メインループ停止     
        /// </summary>
        public override IEnumerator sceneTerminate()
        {
            // Shared cleanup runs before the base class updates its state.
            yield return CommonTerminate();
            yield return base.sceneTerminate(); //基底クラスのステート更新
        }

        /// <summary>
        /// 共通終了関数
        /// </summary>
        private IEnumerator CommonTerminate()
        {
            // Handlers are terminated and the managers' stop flags set before the one-frame yield,
            // so their coroutines can see endProcess on the next frame before the references are
            // dropped.
            for (int i = 0; i < _kSceneMax; i++)
                _interfaces[i].terminate();

            if (_dlTexManager != null)
            {
                _dlTexManager.endProcess = true;
            }

            if (_syncManager != null)
            {
                _syncManager.endProcess = true;
            }

            // Any open connection is forced closed so no pending request completes after the scene
            // is torn down.
            if (NetworkManager.isNetworkActive())
            {
                NetworkManager.forceDisConnect();
            }
            // One frame passes between signalling the managers and releasing them.
            yield return null;

            _titleObject.SetActive(false);
            if (_dlTexManager != null)
            {
                // Only the download manager has its own Terminate; the sync manager is just
                // released.
                _dlTexManager.Terminate();
                _dlTexManager = null;
            }
            if (_syncManager != null)
            {
                _syncManager = null;
            }
            if (_saManager != null)
            {
                // The stage is removed only when a stage animation manager was assigned during
                // this visit.
                ResourceManager.removeStage();
                _saManager = null;
            }
            //スカウト演出ループボイスをメモリ解放
            if (SoundManager.checkCueList(ConstManager.kScoutOutputVoice))
            {
                // The cue is released only if the cue list still holds it, and a playing loop is
                // stopped before the list entry is removed.
                if (_scoutOutputVoice != null)
                {
                    _scoutOutputVoice.stop();
                    _scoutOutputVoice = null;
                }
                SoundManager.removeCueList(ConstManager.kScoutOutputVoice);
            }
        }

        /// <summary>
        /// 戻るボタンの有効化・無効化
        /// </summary>
        public override void buttonActive(bool active_)
        {

        }

        /// <summary>
        /// 戻るボタンが押された場合
        /// </summary>
        public override void backButtonAcitonFunc()
        {
            // Touch is blocked before delegating, and the active handler's backAction decides
            // where to go.
            NoTouchManager.noTouchEnable(true);
            _interface.backAction();
        }

        #region Process

        /// <summary>
        /// メインループ
        /// </summary>
        private IEnumerator ProcessMain()
        {
            // Each existing child of the title link is hidden one per frame, so N children take N
            // frames before the rest of the setup runs.
            foreach (UnityEngine.Transform tra in UnityEngine.GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title").transform)
            {
                tra.gameObject.SetActive(false);
                yield return null;
            }
            // タイトルだけ表示をＯＦＦ

            menuCommon.oneLineInfoEntry(new Dictionary<string, string>
            {
                { "Select",     StringIchuManager.getString(enStr.Scout_Scout_Announce) },
                { "GetList",    StringIchuManager.getString(enStr.Scout_Scout_Announce_List2) },
                { "ConfirmList",     StringIchuManager.getString(enStr.Scout_Scout_Announce_ConfirmScout) }
            });

            // If the stage resources are missing, every action of the error window leads to the
            // Title scene and ProcessMain ends here with status never set to _kMainLoop.
            if (!ResourceManager.scoutStageResourceCheck("Stage_Scout000"))
            {
                Action titleMove = () => menuCommon.subSceneEndNextSceneIs("Title");
                ErrorManager.openErrorWindow(new ErrorObject(800), titleMove, titleMove, null, titleMove);
                NoTouchManager.noTouchEnable(false);
                yield break;
            }

            // The select transition is created here but not started until later, so the tutorial
            // branch can replace it.
            IEnumerator defaultScene = SceneTrans(kScene.kSelect, false);
            _scout = DataManager.scoutList();
            // After the tutorial, the first entry is taken by group_id priority 4, then 3, then 2,
            // and otherwise 0; if no entry has group 0, Find leaves the data null.
            if (DataManager.isTutorialEnd())
            {
                if (_scout.Any(data_ => data_.group_id == 4))
                {
                    //スカウトコンテンツのスタートはゴールドがあればゴールドから
                    _nowData.data = _scout.Find(data_ => data_.group_id == 4);
                }
                else if (_scout.Any(data_ => data_.group_id == 3))
                {
                    //スカウトコンテンツのスタートはプレミアムがあればプレミアムから
                    _nowData.data = _scout.Find(data_ => data_.group_id == 3);
                }
                else if (_scout.Any(data_ => data_.group_id == 2))
                {
                    //スカウトコンテンツのスタートは平常がなければイベントのTOPから
                    _nowData.data = _scout.Find(data_ => data_.group_id == 2);
                }
                else
                {
                    //スカウトコンテンツのスタートは平常があれば平常から
                    _nowData.data = _scout.Find(data_ => data_.group_id == 0);
                }
            }
            else
            {
                //スカウトコンテンツのスタートはチュートリアルがあればチュートリアルから
                _nowData.data = _scout.Find(data_ => data_.scout_type == 5);
                // Before the tutorial ends, the entry with scout_type 5 is used; when tutorialId
                // is 6 the run is preset to ten point draws costing consume times ten (for example
                // consume 10 gives 100) and opens straight on the get list with a fade instead of
                // the select scene.
                if (DataManager.tutorialId == 6)
                {
                    _nowData.data = _scout.Find(data_ => data_.scout_type == 5);
                    _nowData.count = _kConsumptionMax;
                    _nowData.consumption = _nowData.data.consume * _kConsumptionMax;
                    _nowData.type = ScoutConsumptionType.kPoint;
                    defaultScene = SceneTrans(kScene.kGetList, false, true);
                }
            }
            // The first transition runs as its own coroutine; this loop only waits for animations
            // to finish through isAllAnmEnd.
            StartCoroutine(defaultScene);

            while (!isAllAnmEnd())
                yield return null;

            Sys.Log("アニメ終了");
            menuCommon.buttonActive(true);
            // Once status is _kMainLoop, each pass yields the active handler's mainProcess, or one
            // frame while no handler is set, until something else changes status.
            status = kStatus._kMainLoop;

            while (status == kStatus._kMainLoop)
            {
                yield return _interface == null ? null : _interface.mainProcess();
            }
            // Touch is locked when the main loop exits, and nothing here unlocks it again.
            NoTouchManager.noTouchEnable(true);   
        }

        /// <summary>
        ///  シーン遷移処理
        /// </summary>
        private IEnumerator SceneTrans(kScene setScene_, bool onlyAnim_ = false, bool fade_ = false, float fadetime_ = 0.2f)
        {
            // Both touch locks go on before anything else so no input can start a second
            // transition halfway through; they are lifted only at the end, and the kDefault path
            // leaves them set because subSceneChange takes over.
            NoTouchManager.touchPermit = false;
            NoTouchManager.noTouchEnable(true);

            this.menuCommon.buttonActive(false);

            // The white fade-out runs only when moving to a real scene; for kDefault the fade flag
            // is passed on to subSceneChange instead.
            if (fade_ && setScene_ != kScene.kDefault)
            {
                bool fadenow = true;
                FadeManager.whiteFadeOut(() => fadenow = false, fadetime_);
                yield return new WaitWhile(() => fadenow);
            }

            //演出終了
            if (_interface != null)
            {
                // Out order is UI out, then a wait for every animation, then actOut, so the
                // set-dressing never leaves while UI is still animating.
                yield return _interface.uiOut(); //UIのアウトアニメ
                yield return new WaitWhile(() => !isAllAnmEnd()); //アニメの終了待ち
                yield return _interface.actOut(); //お膳立てのアウトアニメ
            }

            //デフォルトなら即終了
            if (setScene_ == kScene.kDefault)
            {
                // Leaving the scout menu: the current handler has already played its out
                // animations, and control goes back home.
                this.menuCommon.buttonActive(false);
                this.menuCommon.subSceneChange(_kBackHome, fade_);
                yield break;
            }

            //演出開始
            _interface = _interfaces[(byte)setScene_];
            // The active handler is switched before actIn; the title is shown for list and info
            // scenes and hidden for the effect scene. For example, SceneTrans(kGetList, false,
            // true) fades out for 0.2s, plays the old handler's out animations, runs GetList
            // actIn, shows the title, then plays uiIn.
            yield return _interface.actIn(); //お膳立てのインアニメ
            switch (setScene_)
            {
                case kScene.kSelect:
                case kScene.kGetList:
                case kScene.kConfirmList:
                case kScene.kCardInfo:
                case kScene.kConfirmInfo:
                    _titleObject.SetActive(true);
                    break;
                case kScene.kEffect:
                    _titleObject.SetActive(false);
                    break;
                case kScene.kDefault:
                default:
                    break;
            }
            yield return _interface.uiIn(); //UIのインアニメ

            // The fade-in starts after uiIn and runs alongside the remaining animations; both must
            // finish before input returns.
            bool endFadenow = true;
            if (fade_)
            {
                FadeManager.whiteFadeIn(() => endFadenow = false, fadetime_);
            }
            yield return new WaitWhile(() => !isAllAnmEnd()); //アニメ終了待ち
            if (fade_)
            {
                yield return new WaitWhile(() => endFadenow); //アニメ終了待ち
            }
            //メニューボタンの表示
            this.menuCommon.buttonActive(true);
            NoTouchManager.noTouchEnable(false);
            NoTouchManager.touchPermit = true;
        }
        #endregion

        #region ScoutSystem

        /// <summary>
        ///  スカウト処理
        /// </summary>
        private void ScoutAct(ScoutData data_, ScoutConsumptionType type_, byte count_, int consumption_, bool fade_ = false, bool checkEnd_ = false)
        {
            // Input stays blocked until a window callback or a later step releases it.
            NoTouchManager.noTouchEnable(true);
            ResidentCueManager.clickPlay();

            bool presentBoxOverFlag = false; //プレゼントボックスオーバー調査用フラグ
            // Free room is unused card slots plus unused present-box slots against 200; for
            // example card max 300, 290 owned and 195 in the box gives 10 + 5 = 15.
            int presentBoxOverRest = DataManager.userCardMax() - DataManager.userData.u_card.Count + (200 - DataManager.presentBoxCount()); //プレゼントボックス容量残数

            GameObject overObj;

            // checkEnd_ skips the room check; it is true only for the retry from the over window's
            // third button.
            if (!checkEnd_)
            {
                //スカウト実行前にガチャ回数によりプレゼントボックスの容量を確認し、容量不足の場合はウィンドウを出して促す
                switch (type_)
                {
                    // Disc draws need count plus 5 free slots; for count 10, a room of 15 passes
                    // and 14 opens the over window.
                    case ScoutConsumptionType.kDisc:
                    case ScoutConsumptionType.kPaidDisk:
                        //通常品、プレミアム品は1連5回交換ガチャのためそれ以下でもオーバーの可能性がある
                        if (presentBoxOverRest < count_ + 5) presentBoxOverFlag = true;
                        break;
                    // Multi ticket draws need at least 16 free slots, while a single ticket draw
                    // skips the room check and only has to pass errorCheck.
                    case ScoutConsumptionType.kTicket:
                        //無料交換の場合
                        if (count_ > 1)
                        {
                            //10連は16以上ないと弾く(1連分の無料交換が残ってない場合は5交換以降と一緒のためありえない)
                            if (presentBoxOverRest < 16) presentBoxOverFlag = true;
                        }
                        else
                        {
                            //ならエラー出してスカウトやめさせる
                            if (!errorCheck(fade_)) return;
                        }
                        break;
                    // Point draws must pass errorCheck first; only multi draws are then checked
                    // against room, needing at least count slots.
                    case ScoutConsumptionType.kPoint:
                        if (errorCheck(fade_))
                        {
                            if (count_ > 1 && presentBoxOverRest < count_) presentBoxOverFlag = true;
                        }
                        else
                        {
                            //ならエラー出してスカウトやめさせる
                            return;
                        }
                        break;
                    default:
                        //本来はここには来ないけど、来たら何かバグってる可能性が高い
                        if (!errorCheck(fade_)) return;
                        break;
                }
                // The over window returns from ScoutAct at once; each button records its index and
                // closes, and the close callback acts on it: 1 opens the present box, 2 changes to
                // Member, 3 retries with checkEnd_ true, and a close without a button does
                // nothing.
                if (presentBoxOverFlag)
                {
                    string overKey = "cardOver";
                    int presentBoxOverResult = 0;
                    WindowManager.boxOpenId42(
                        overKey,
                        StringIchuManager.getString(enStr.Scout_Scout_PresentBox_Over_WindowTitle),
                        Resources.Load("Data/UI/Scout/Scout_LinkWinW_BoxOver") as GameObject,
                        WindowManager.scrollType.kScroll03,
                        null,
                        () =>
                        {
                            switch (presentBoxOverResult)
                            {
                                case 1:
                                    StartCoroutine(PresentBoxTrans(fade_)); //プレゼントボックスへ遷移
                                    break;
                                case 2:
                                    menuCommon.subSceneChange("Member", fade_); //メンバー編成へ遷移
                                    break;
                                case 3:
                                    ScoutAct(data_, type_, count_, consumption_, fade_, true); //カードを削除してからリトライ
                                    break;
                                default:
                                    //とりあえず何かの手違いでこっちにきても機能移行はさせない
                                    break;
                            }
                        });

                    overObj = WindowManager.bodyObject(overKey);
                    // Shows owned cards, card max, box count and the fixed box size "200" in that
                    // order in the format string.
                    Util.getChildComp<UILabel>(overObj, "LabelS_CardOver").text = string.Format(
                        StringIchuManager.getString(enStr.Scout_Scout_PresentBox_Over_Window),
                        DataManager.userData.u_card.Count.ToString(),
                        DataManager.userCardMax().ToString(),
                        DataManager.presentBoxCount().ToString(),
                        "200");

                    Action<int> BtnAct = (index_) =>
                    {
                        ResidentCueManager.clickPlay();
                        WindowManager.close(overKey);
                        presentBoxOverResult = index_;
                    };

                    // Buttons are found by child path on the opened window body and get their
                    // click actions only after the window exists.
                    Util.getChild(overObj, "Ctrl_Btn/Ctrl_Btn01").AddComponent<MenuButtonClickAction>().clickAction(() => BtnAct(1));
                    Util.getChild(overObj, "Ctrl_Btn/Ctrl_Btn02").AddComponent<MenuButtonClickAction>().clickAction(() => BtnAct(2));
                    Util.getChild(overObj, "Ctrl_Btn/Ctrl_Btn03").AddComponent<MenuButtonClickAction>().clickAction(() => BtnAct(3));

                    return;
                }
            }

            //ここからガチャ実行
            if (!OverItemsExists(type_, consumption_))
            {
                // When OverItemsExists is false, the title, body string and amount held are chosen
                // by consumption type and scout type, a shortage window is shown, and ScoutAct
                // returns without drawing.
                NoTouchManager.noTouchEnable(true);
                enStr _titleKey = enStr.Scout_Scout_NoFriendPt_WindowTitle;
                enStr _windowKey = enStr.Scout_Scout_NoFriendPt_Window;
                string hadStatus = string.Empty;

                switch (type_)
                {
                    case ScoutConsumptionType.kDisc:
                        _titleKey = enStr.Scout_Scout_NoIchuDisc_WindowTitle;
                        switch ((ScoutType)data_.scout_type)
                        {
                            case ScoutType._kRoyal:
                            case ScoutType._kEvent:
                                _windowKey = enStr.Scout_Scout_EventNoDisc_Shop_Window;
                                break;
                            case ScoutType._kStepup:
                                _windowKey = data_.stepcount == 0 ? enStr.Scout_Scout_NoIchuDisc_Shop_Event_Window : enStr.Scout_Scout_NoIchuDisc_Shop_Event_StepUp_Window;
                                break;
                            case ScoutType._kNormal:
                            case ScoutType._kPremium:
                            case ScoutType._kTutorial:
                            case ScoutType._kBadge:
                            default:
                                _windowKey = enStr.Scout_Scout_NoDisc_Shop_Window;
                                break;
                        }
                        hadStatus = DataManager.userStatus.disc_total().ToString();
                        break;
                    case ScoutConsumptionType.kTicket:
                        _titleKey = enStr.Scout_Scout_NoTicket_WindowTitle;
                        switch ((ScoutType)data_.scout_type)
                        {
                            case ScoutType._kRoyal:
                            case ScoutType._kEvent:
                                _windowKey = enStr.Scout_Scout_RoyalNoTicket_Window;
                                break;
                            case ScoutType._kPremium:
                            default:
                                _windowKey = enStr.Scout_Scout_NoTicket_Window;
                                break;
                        }
                        hadStatus = DataManager.userStatus.scout_ticket.ToString();
                        break;
                    case ScoutConsumptionType.kPoint:
                        _titleKey = enStr.Scout_Scout_NoFriendPt_WindowTitle;
                        _windowKey = enStr.Scout_Scout_NoFriendPt_Window;
                        hadStatus = DataManager.userStatus.friend_point.ToString();
                        break;
                    case ScoutConsumptionType.kBadge:
                        _titleKey = enStr.Scout_Scout_NoTicket_WindowTitle;
                        _windowKey = enStr.Scout_Scout_BadgeNoBadge_Window;
                        hadStatus = DataManager.userStatus.badge.ToString();
                        break;
                    case ScoutConsumptionType.kPaidDisk:
                        _titleKey = enStr.Scout_Scout_NoIchuDisc_WindowTitle;
                        switch ((ScoutType)data_.scout_type)
                        {
                            case ScoutType._kStepup:
                                _windowKey = data_.stepcount == 0 ? enStr.Scout_Scout_DiskScout_NoDisc_Event_Window : enStr.Scout_Scout_DiskScout_NoDisc_Event_StepUp_Window;
                                break;
                            default:
                                _windowKey = enStr.Scout_Scout_DiskScout_NoDisc_Window;
                                break;
                        }
                        hadStatus = DataManager.userStatus.disc_purchase.ToString();
                        break;
                }

                // Shared by the buttons so a second press on the same window is ignored.
                bool noTouch = false;
                string isNoHadwindowKey = "NoHad";
                // Disc types get a two-button window where the right button closes and re-enables
                // touch and the left flags a move that the close callback turns into a Shop
                // change; other types get an OK-only window that re-enables touch on close.
                if (type_ == ScoutConsumptionType.kDisc || type_ == ScoutConsumptionType.kPaidDisk)
                {
                    bool scMoveFlag = false;

                    //ステップアップの2段目以降は回数を表示しない
                    string noHadText;
                    // Later step-up steps format as (consumption, held); every other case formats
                    // as (count, consumption, held).
                    if (data_.scout_type == (byte)ScoutType._kStepup && data_.stepcount > 0)
                        noHadText = string.Format(StringIchuManager.getString(_windowKey), consumption_, hadStatus);
                    else
                        noHadText = string.Format(StringIchuManager.getString(_windowKey), count_, consumption_, hadStatus);

                    //交換ガチャ(回数指定)
                    WindowManager.boxOpenId12(
                        isNoHadwindowKey,
                        StringIchuManager.getString(_titleKey),
                        noHadText,
                        WindowManager.scrollType.kScroll03,
                        new Dictionary<int, System.Action>()
                        {
                            //RIGHT
                            { 0x40,
                                () => {
                                        if(!noTouch)
                                        {
                                            noTouch = true;
                                            NoTouchManager.noTouchEnable(false);
                                            WindowManager.close(isNoHadwindowKey);
                                        }
                                    }
                                },
                            //LEFT
                            { 0x200,
                                () => {
                                        if(!noTouch)
                                        {
                                            noTouch = true;
                                            scMoveFlag = true;
                                            WindowManager.close(isNoHadwindowKey);
                                        }
                                    }
                                },
                        },
                        () =>
                        {
                            if (scMoveFlag)
                            {
                                CommonMenu.MenuCmn.subSceneChangeShop = true;
                                menuCommon.subSceneChange("Shop", fade_);
                            }
                        }
                        );
                }
                else
                {
                    //交換ガチャポイント系
                    WindowManager.boxOpenId02(
                        isNoHadwindowKey,
                        StringIchuManager.getString(_titleKey),
                        string.Format(StringIchuManager.getString(_windowKey), count_, consumption_, hadStatus),
                        WindowManager.scrollType.kScroll03,
                        new Dictionary<int, System.Action>()
                        {
                            //OK
                            { 0x04,
                                () => {
                                        // OKはアクションだけです
                                        if(!noTouch)
                                        {
                                            noTouch = true;
                                            WindowManager.close(isNoHadwindowKey);
                                        }
                                    }
                                },
                        },
                        () => NoTouchManager.noTouchEnable(false)
                        );
                }
                return;
            }

            //交換ポイントの答え合わせ
            Action PurchaseConfirmation = () =>
            {
                //交換アイテムの所持数を取得
                string hadCount = string.Empty;
                // The amount held is read per consumption type; any type without its own case,
                // kPoint included, shows friend points.
                switch (type_)
                {
                    case ScoutConsumptionType.kDisc:
                        hadCount = DataManager.userStatus.disc_total().ToString();
                        break;
                    case ScoutConsumptionType.kTicket:
                        hadCount = DataManager.userStatus.scout_ticket.ToString();
                        break;
                    default:
                        hadCount = DataManager.userStatus.friend_point.ToString();
                        break;
                    case ScoutConsumptionType.kBadge:
                        hadCount = DataManager.userStatus.badge.ToString();
                        break;
                    case ScoutConsumptionType.kPaidDisk:
                        hadCount = DataManager.userStatus.disc_purchase.ToString();
                        break;
                }

                // Paid disc draws use the disc-scout strings, with the step-up variant only after
                // step 0; every other draw picks its strings by scout type.
                enStr _titleStr = enStr.Scout_Scout_Normal_WindowTitle;
                enStr _contentStr = enStr.Scout_Scout_Normal_FriendPt_Window;
                if (type_ == ScoutConsumptionType.kPaidDisk)
                {
                    _titleStr = enStr.Scout_Scout_DiskScout_WindowTitle;
                    _contentStr = data_.scout_type == (byte)ScoutType._kStepup
                        && data_.stepcount != 0
                        ? enStr.Scout_Scout_RestrictedDiskScout_StepUp_Window
                        : enStr.Scout_Scout_RestrictedDiskScout_Window;
                }
                else
                {
                    switch ((ScoutType)data_.scout_type)
                    {
                        case ScoutType._kNormal:
                            _titleStr = enStr.Scout_Scout_Normal_WindowTitle;
                            _contentStr = (type_ == ScoutConsumptionType.kTicket) ?
                                enStr.Scout_Scout_Normal_FriendPt_Window : enStr.Scout_Scout_Normal_FriendPt_Window;
                            break;
                        case ScoutType._kRoyal:
                            _titleStr = enStr.Scout_Scout_Royal_WindowTitle;
                            _contentStr = enStr.Scout_Scout_Royal_Window;
                            break;
                        case ScoutType._kPremium:
                            _titleStr = enStr.Scout_Scout_Premium_WindowTitle;
                            _contentStr = (type_ == ScoutConsumptionType.kTicket) ?
                                enStr.Scout_Scout_Premium_Tick_Window : enStr.Scout_Scout_Premium_FriendPt_Window;
                            break;
                        case ScoutType._kEvent:
                            _titleStr = enStr.Scout_Scout_Event_WindowTitle;
                            _contentStr = (type_ == ScoutConsumptionType.kTicket) ?
                                enStr.Scout_Scout_Event_Window_New : enStr.Scout_Scout_Event_Window_New;
                            break;
                        case ScoutType._kBadge:
                            _titleStr = enStr.Scout_Scout_Badge_WindowTitle;
                            _contentStr = enStr.Scout_Scout_Badge_Window;
                            break;
                        case ScoutType._kStepup:
                            if (data_.stepcount == 0)
                            {
                                _titleStr = enStr.Scout_Scout_Event_WindowTitle;
                                _contentStr = enStr.Scout_Scout_Event_Window_New;
                            }
                            else
                            {
                                _titleStr = enStr.Scout_Scout_StepUp_WindowTitle;
                                _contentStr = enStr.Scout_Scout_StepUpScout_Window01;
                            }
                            break;
                        default:
                            _titleStr = enStr.Scout_Scout_Normal_WindowTitle;
                            _contentStr = (type_ == ScoutConsumptionType.kTicket) ?
                                enStr.Scout_Scout_Normal_FriendPt_Window : enStr.Scout_Scout_Normal_FriendPt_Window;
                            break;
                    }
                }

                string siharaiWindowContentText;
                // A stepcount of 0 or below formats as (consumption, held), or (consumption,
                // explanation, held) for paid disc; a positive stepcount formats as (stepcount,
                // consumption, held), so step 2 costing 300 with 1000 held gives ("2", "300",
                // "1000").
                if (data_.stepcount >= 0)
                {
                    if (data_.stepcount == 0)
                    {
                        siharaiWindowContentText = type_ != ScoutConsumptionType.kPaidDisk
                            ? string.Format(StringIchuManager.getString(_contentStr), consumption_, hadCount)
                            : string.Format(StringIchuManager.getString(_contentStr), consumption_, StringIchuManager.getString(data_.scout_explanation_id), hadCount);
                    }
                    else
                    {
                        siharaiWindowContentText = string.Format(StringIchuManager.getString(_contentStr), data_.stepcount.ToString(), consumption_, hadCount);
                    }
                }
                else
                {
                    siharaiWindowContentText = type_ != ScoutConsumptionType.kPaidDisk
                        ? string.Format(StringIchuManager.getString(_contentStr), consumption_, hadCount)
                        : string.Format(StringIchuManager.getString(_contentStr), consumption_, StringIchuManager.getString(data_.scout_explanation_id), hadCount);
                }
                // Only the confirm button of this window starts ScoutResultConnect, passing
                // through the same data, count, type and consumption given to ScoutAct.
                window12Create(
                    "EventScout",
                    StringIchuManager.getString(_titleStr),
                    siharaiWindowContentText,
                    () =>
                    {
                        ResidentCueManager.clickPlay();
                        StartCoroutine(ScoutResultConnect(data_, count_, type_, consumption_));
                    });

                // During the tutorial, ScoutTutorial calls Util.enabledWindowNoButton on the
                // "EventScout" window one frame after the window was opened.
                if (!DataManager.isTutorialEnd())
                {
                    StartCoroutine(ScoutTutorial());
                }
            };

            //ここから本格的な処理開始
            if (type_ == ScoutConsumptionType.kDisc && data_.isPay && DataManager.isTutorialEnd())
            {
                // A disc draw on a paid scout after the tutorial first asks about using paid discs
                // when the paid-disc count covers disc_purchase_consume; confirming that window
                // leads to the usual confirmation, and otherwise it is shown directly.
                if (data_.disc_purchase_consume != null && DataManager.userStatus.disc_purchase >= data_.disc_purchase_consume)
                {
                    window12Create(
                        "DiskScout",
                        StringIchuManager.getString(enStr.Scout_Scout_DiskScoutCheck_WindowTitle),
                        string.Format(
                            StringIchuManager.getString(enStr.Scout_Scout_DiskScoutCheck_Window_New),
                            StringIchuManager.getString(data_.scout_explanation_id)),
                        () =>
                        {
                            ResidentCueManager.clickPlay();
                            PurchaseConfirmation();
                        });
                }
                else
                {
                    PurchaseConfirmation();
                }
            }
            else
            {
                PurchaseConfirmation();
            }
        }
        /// <summary>
        /// Yields one frame before calling Util.enabledWindowNoButton, so the call comes after
        /// window12Create has already run for "EventScout".
        /// </summary>
        private IEnumerator ScoutTutorial()
        {
            yield return null;
            Util.enabledWindowNoButton("EventScout");
        }

        #endregion
    }
}
