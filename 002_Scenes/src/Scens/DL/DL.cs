/*
 * Runs the resource download scene. Setup fills two scroll pages with eleven character slots each
 * and prepares the title and download voice cue sheets. It then builds a Group for group 1, plus
 * one for each other character group numbered up to 100 that loads without error, when the
 * download voice is present. MakeScroll lays out one group on a scroll page whenever the wrap
 * control asks for it. DLMainProcess starts the download, drives the percentage gauge from its
 * callbacks, reloads parameter lists, plays the closing animations and waits for the close button
 * before moving on. subTerminate and subDestroy release the cue sheets and lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Scroll;
using PrideRia;
using static LSE;
using Scenes.Common;
using Scenes.Menu;
using UnityEngine;

/// <summary>
/// DL
/// </summary>
namespace Scens.DL
{
    /// <summary>
    /// DL
    /// </summary>
    public class DL : IchuFramework
    {
        /// <summary>
        /// Scene object paths are built by joining strings onto this root, so renaming a node in
        /// the UI hierarchy means changing these prefixes.
        /// </summary>
        private static readonly string _kUiCamera = "DL/UI Root/UICamera/";
        private static readonly string _kAnchorRight = _kUiCamera + "AnchorRight/";

        private static readonly string _kAnchorLeft = _kUiCamera + "AnchorLeft/";
        private static readonly string _kAnchorCenter = _kUiCamera + "AnchorCenter/";
        private static readonly string _kScrollview = _kAnchorCenter + "DL_ScrollView/";

        /// <summary>
        /// Path of one character instance relative to a page object; {0:00} pads the slot number,
        /// so slot 3 gives Link_SdChr03.
        /// </summary>
        private static readonly string _kCtrlSdChr = "Ctrl_Obj01/Ctrl_LinkSdChr/Link_SdChr{0:00}/DL_SdChr(Clone)";

        /// <summary>
        /// Slots without a character are parked at this local position, 1000 units up, instead of
        /// being deactivated.
        /// </summary>
        private static readonly Vector3 _kDisPos = new Vector3(0f, 1000f, 0f);

        private const int _kMaxVoice = 5;
        private const bool _kAnim = false;
        /// <summary>
        /// Only character groups whose numeric key is at most this value are listed; MoveGage also
        /// uses this value as its 100 percent cap.
        /// </summary>
        private const int _kMaxSearchGroup = 100;

        /// <summary>
        /// Group 1 is always listed first. It loads its logo and character images from built-in
        /// Resources rather than downloaded bundles, and it uses the title voice cue.
        /// </summary>
        public const ushort _kFFgroupId = 1;

        /// <summary>
        /// Wrap scroll component on the DL root object; it is handed MakeScroll as its page-fill
        /// callback and the group count as scrollMax.
        /// </summary>
        private Common.Scroll.ScrollWrapCtrl _wrap { get; set; }
        private GameObject _parts { get; set; }
        private GameObject _ctrlLink { get; set; }
        private GameObject _closeBtn { get; set; }

        private UILabel _parText { get; set; }
        private UISprite _gageSprite { get; set; }
        private Animator _gageAnim { get; set; }
        private Animator _btnAnim { get; set; }
        private UILabel _byteText { get; set; }
        private GameObject _byteTextObject { get; set; }
        private GameObject _finishTextObject { get; set; }

        private float _gage { get; set; }

        /// <summary>
        /// Parallel lists read by AnimeCheck: the counter at each index belongs to the animator at
        /// the same index.
        /// </summary>
        private List<Animator> _anime { get; set; }
        private List<int> _animCnt { get; set; }

        /// <summary>
        /// One entry per scroll page, in page order; MakeScroll indexes it with the 1-based page
        /// number minus one.
        /// </summary>
        private List<Group> _groupData { get; set; }

        private int _nowVoice;

        public CueSheet _titleCue { get; set; }
        public CueSheet _charaDownLoadVoiceCue { get; set; }

        /// <summary>
        /// Creates the lists that subActive, MakeScroll and the download loop use later.
        /// </summary>
        protected override void subAwake()
        {
            _anime = new List<Animator>();
            _animCnt = new List<int>();

            _groupData = new List<Group>();
        }

        /// <summary>
        /// Caches gauge, button and scroll objects by full hierarchy path; a lookup followed by
        /// GetComponent throws if its node is missing.
        /// </summary>
        protected override void subStart()
        {
            _parText = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Label_Percent").GetComponent<UILabel>();
            _gageSprite = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Gage").GetComponent<UISprite>();

            _closeBtn = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim2/Ctrl_BtnClose");

            _gageAnim = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1").GetComponent<Animator>();
            _btnAnim = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim2").GetComponent<Animator>();

            _byteTextObject = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Label_Byte");
            _finishTextObject = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/LabelS_Finish");
            _byteText = GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Label_Byte").GetComponent<UILabel>();

            _ctrlLink = GameObject.Find(_kScrollview + "Ctrl_ScrollView/ScrollView/Ctrl_Link");

            _parts = GameObject.Find(_kScrollview + "Parts/Ctrl_Obj01");

            _wrap = GameObject.Find("DL").GetComponent<ScrollWrapCtrl>();
        }

        protected override IEnumerator subActive()
        {
            // Hides the template parts object so that only the copies under the scroll pages show.
            _parts.SetActive(false);

            // Adds the DL_SdChr prefab into slots 01 to 11 of pages 0 and 1, 22 instances in
            // total; MakeScroll later fills or parks them.
            for (int gCnt = 0; gCnt < 2; gCnt++)
            {
                for (int sCnt = 1; sCnt <= 11; sCnt++)
                {
                    NGUITools.AddChild(
                        GameObject.Find(string.Format(_kScrollview + "Ctrl_ScrollView/ScrollView/Ctrl_Link/" + gCnt + "/Ctrl_Obj01/Ctrl_LinkSdChr/Link_SdChr{0:00}", sCnt))
                            .gameObject, Resources.Load("Data/UI/DL/DL_SdChr") as GameObject);
                }
            }

            // Waits one frame after creating the slots before text categories and cues load.
            yield return null;

            StringIchuManager.loadCategory(enCategory.ChrName);
            StringIchuManager.loadCategory(enCategory.DataDl);

            // Reuses the title voice cue sheet if it is already registered; otherwise it registers
            // the sheet without a file path.
            _titleCue = SoundManager.checkCueList(ConstManager.kTitleVoice);
            if (_titleCue == null)
            {
                _titleCue = SoundManager.addCueList(ConstManager.kTitleVoice, false, null);
            }

            // The download voice is used only when no voice update is pending and both its .acb
            // and .awb files are on disk. If either file is missing, the required-info record is
            // flagged with lostFileCheck = 1 and saved.
            if (!ResourceManager.isDownloadVoiceUpdate())
            {
                _charaDownLoadVoiceCue = SoundManager.checkCueList(ConstManager.kDownloadVoice);

                if (_charaDownLoadVoiceCue == null)
                {
                    if (File.Exists(DataManager.addVoicePath() + ConstManager.kDownloadVoice + ".acb") &&
                        File.Exists(DataManager.addVoicePath() + ConstManager.kDownloadVoice + ".awb"))
                    {
                        _charaDownLoadVoiceCue = SoundManager.addCueList(ConstManager.kScoutOutputVoice, false, DataManager.addVoicePath() + ConstManager.kDownloadVoice);
                    }
                    else
                    {
                        _charaDownLoadVoiceCue = null;
                        DataManager.requiredInfoData.lostFileCheck = 1;
                        DataManager.requiredInfoUpdate();
                    }
                }
            }
            else
            {
                _charaDownLoadVoiceCue = null;
            }

            // Group 1 is added unconditionally, so the list holds at least one entry from here on.
            _groupData.Add(new Group(_kFFgroupId, this));

            // Other groups are built only when character parameters are loaded and the download
            // voice cue exists, because their characters play that cue.
            if (DataManager.charaParamData != null && _charaDownLoadVoiceCue != null)
            {
                // Keys are parsed as integers: "12" passes the 100 limit, and "1" is skipped below
                // because group 1 is already in the list.
                foreach (
                    string sGroup in DataManager.lowFrequencyData.m_chara_group.Keys.Where(group => int.Parse(@group) <= _kMaxSearchGroup))
                {
                    if (sGroup != _kFFgroupId.ToString())
                    {
                        Group tmp = new Group(ushort.Parse(sGroup), this);
                        // Yields a frame after each group so that loading logos and textures is
                        // spread over frames; a group whose constructor set errorFlag is dropped.
                        yield return null;
                        if (!tmp.errorFlag)
                            _groupData.Add(tmp);
                    }
                }
            }

            // Wires the arrows, or lays out the single-page case, before the wrap control receives
            // the page count and the MakeScroll callback.
            MakeTeamList();
            // With only one group, the wrap control is told not to move.
            _wrap.setDontMoveFlag(_groupData.Count == 1);
            _wrap.nameChangeAct = MakeScroll;
            _wrap.scrollMax = _groupData.Count;

            // Resets the gauge to 0％ and shows the (0/total) byte counter; the finish label stays
            // hidden until MoveGage reaches 100.
            _gage = 0;
            _gageSprite.fillAmount = 0;
            _parText.text = "0％";
            _byteText.text = string.Format("({0}/{1})", 0, ResourceManager.downloadSize);
            _finishTextObject.SetActive(false);
            _byteTextObject.SetActive(true);

            yield return 0;
        }

        /// <summary>
        /// Starts the download coroutine; subUpdate itself does nothing per frame.
        /// </summary>
        protected override void subUpdateStart()
        {
            StartCoroutine(DLMainProcess());
        }

        protected override void subUpdate()
        {
            
        }

        /// <summary>
        /// ダウンロード開始の合図。
        /// </summary>
        /// <returns></returns>
        private IEnumerator DLMainProcess()
        {
            // Keeps the screen awake during the download; the finish and error callbacks restore
            // the system setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // The spinner animations run in unscaled time, so Time.timeScale does not affect them.
            GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Ctrl_Ten").GetComponent<Animator>().Play("Downlording_Loop");
            GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Ctrl_Ten").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

            GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Ctrl_Star").GetComponent<Animator>().Play("Star_Loop");
            GameObject.Find(_kAnchorCenter + "DL_Gage/Ctrl_Anim1/Ctrl_Star").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

            yield return 0;

            //=============DLファイルがなくなるまでループ=====================//
            bool wait = true;
            uint endCount = 0;
            uint totalSize = ResourceManager.downloadSize;
            // Running total of bytes from files that have finished, captured and updated by the
            // callbacks below.
            uint completeSize = 0;
            float lastProgress = 0;

            // The four callbacks are, in order: finish, error, one file finished with its size,
            // and progress of the file currently loading with its size.
            ResourceManager.download(
                // 終了
                () =>
                {
                    // Only this callback clears wait, which ends the polling loop below. It also
                    // stores the latest resource list revision and resets lostFileCheck to 0.
                    wait = false;
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;

                    //ダウンロード終了時に取得しているリソースリストのリビジョンを更新する
                    DataManager.requiredInfoData.revisionResource =
                        DataManager.latestResourceListRevision();
                    DataManager.requiredInfoData.lostFileCheck = 0;
                    DataManager.requiredInfoUpdate();
                },
                // エラー
                e_ =>
                {
                    // The error callback restores the sleep setting and leaves wait as it is.
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                },
                // バッファ完了
                size_ =>
                {
                    // Adds the finished file's size to the running total and redraws the gauge;
                    // for example, 400 of 1000 bytes sets _gage to 0.4 and the label to 40％.
                    endCount++;
                    completeSize += size_;
                    float prevGage = _gage;

                    _gage = completeSize/(float) ResourceManager.downloadSize;

                    // 後半の加算処理と重複しないように、終了メッセージ時に掛かる値を相殺する。
                    lastProgress = 0;
                    MoveGage(completeSize);
                },
                // 現在読み込み中だったもの
                (www_, size_) =>
                {
                    uint addSize = 0;

                    // Estimates the bytes done in the current file from its request progress. A
                    // 200-byte file at progress 0.5 adds 100, so with 400 already complete the
                    // gauge shows 500 of 1000, or 50％.
                    addSize = (uint) (size_*www_.progress);

                    // 加減算して、現在ロード中のファイルのサイズと進行度だけ動かして進捗表記するようにする。
                    uint currentComplete = addSize + completeSize;
                    _gage = currentComplete/(float) ResourceManager.downloadSize;
                    MoveGage(currentComplete);
                },
                false);

            // Runs AnimeCheck once per frame until the finish callback clears wait.
            do
            {
                AnimeCheck();
                yield return null;
            } while (wait);

            yield return 0;

            // Reloads the character, card and stage parameter lists after the download has
            // finished.
            DataManager.charaParamListLoad(null);
            DataManager.cardParamListLoad(null);
            DataManager.stageListLoad(null);

            // Each step below sets wait, starts Play and polls until the callback clears wait, so
            // the gauge-out animation, the button-in animation and the close click happen strictly
            // in order.
            wait = true;
            StartCoroutine(Play(_gageAnim, "ScaleGage_Out", () =>
            {
                wait = false;
            }));

            do
            {
                yield return null;
            } while (wait);

            // Forces a garbage collection and waits for the end of the frame before the button
            // frame animates in.
            System.GC.Collect();
            yield return new WaitForEndOfFrame();

            // ボタンフレームのインアニメ
            wait = true;
            StartCoroutine(Play(_btnAnim, "Btn_In", () =>
            {
                wait = false;
                ResidentCueManager.windowOpenPlay();
            }));

            do
            {
                yield return null;
            } while (wait);

            wait = true;
            // Adds a click action to the close button; the scene waits here until that button is
            // pressed.
            _closeBtn.AddComponent<MenuButtonClickAction>().clickAction(() =>
            {
                ResidentCueManager.clickPlay();
                wait = false;
            });

            do
            {
                yield return null;
            } while (wait);

            // 次シーン
            moveNextScene().fadeIsBlack();
        }

        /// <summary>
        /// Clears the text categories and the title BGM cue list. It then stops and unregisters the
        /// title and download voice cues, but only those this scene still holds.
        /// </summary>
        protected override IEnumerator subTerminate()
        {
            StringIchuManager.clearCategoryIs(enCategory.ChrName);
            StringIchuManager.clearCategoryIs(enCategory.DataDl);

            //ダウンロードシステムではsoundmanagerのbgmをremoveラストだとまずいのでここでremove
            SoundManager.removeCueList(ConstManager.kTitleBgm);

            if (_titleCue != null)
            {
                _titleCue.stop();
                _titleCue = null;

                //ボイスを削除 BGMのボイスも同時に削除される
                if (SoundManager.checkCueList(ConstManager.kTitleVoice) != null)
                {
                    SoundManager.removeCueList(ConstManager.kTitleVoice);
                }
            }

            if (_charaDownLoadVoiceCue != null)
            {

                _charaDownLoadVoiceCue.stop();
                _charaDownLoadVoiceCue = null;

                //ボイスを削除 SEのボイスも同時に削除される
                if (SoundManager.checkCueList(ConstManager.kDownloadVoice) != null)
                {
                    SoundManager.removeCueList(ConstManager.kDownloadVoice);
                }
            }
            yield return 0;
        }

        /// <summary>
        /// Empties and releases the animator, counter and group lists when the scene is destroyed.
        /// </summary>
        protected override void subDestroy()
        {
            //============ダウンロードシーン専用スクリプト============//
            if (_anime != null)
            {
                _anime.Clear();
                _anime = null;
            }

            if (_animCnt != null)
            {
                _animCnt.Clear();
                _animCnt = null;
            }

            if (_groupData != null)
            {
                _groupData.Clear();
                _groupData = null;
            }
        }

        /// <summary>
        /// プレイヤーチームリストの生成
        /// </summary>
        private void MakeTeamList()
        {
            GameObject scrollO = GameObject.Find(_kScrollview + "Ctrl_ScrollView/ScrollView");
            // With more than one group, both arrow buttons are wired to the same scroll view,
            // centring component and spring panel. They differ only in the direction flag passed
            // to setPow.
            if (_groupData.Count > 1)
            {
                // Width in pixels passed to the arrow controls for centring and for the scroll
                // distance.
                float screenW = 925.0f;

                // A menu sound plays whenever a page snaps to the centre.
                _wrap.centerJusteAct = () => { ResidentCueManager.menuSePlay(4); };

                _wrap.setActive(true);
                ScrollViewScroll ctrl = GameObject.Find(_kAnchorLeft + "DL_BtnL/Ctrl_BtnL").transform.gameObject.getComponentToObject<ScrollViewScroll>();
                ctrl.centerOnChild = _ctrlLink.GetComponent<UICenterOnChild>();
                ctrl.scrollView = scrollO.GetComponent<UIScrollView>();
                ctrl.springpanel = scrollO.GetComponent<SpringPanel>();
                ctrl.setPixelCenter(screenW);
                ctrl.setPow(screenW, false);

                //矢印ボタンイベント設定
                ctrl = GameObject.Find(_kAnchorRight + "DL_BtnR/Ctrl_BtnR").transform.gameObject.getComponentToObject<ScrollViewScroll>();
                ctrl.centerOnChild = _ctrlLink.GetComponent<UICenterOnChild>();
                ctrl.scrollView = scrollO.GetComponent<UIScrollView>();
                ctrl.springpanel = scrollO.GetComponent<SpringPanel>();
                ctrl.setPixelCenter(screenW);
                ctrl.setPow(screenW, true);
            }
            else
            {
                //矢印ボタン非表示
                GameObject.Find(_kAnchorLeft + "DL_BtnL/Ctrl_BtnL").transform.gameObject.SetActive(false);
                GameObject.Find(_kAnchorRight + "DL_BtnR/Ctrl_BtnR").transform.gameObject.SetActive(false);

                // With a single group, the arrows are hidden, the page colliders are disabled, and
                // page 0 is filled directly with group 1, since the wrap control is not activated
                // in this case.
                foreach (Transform linkTrans in _ctrlLink.transform)
                {
                    linkTrans.gameObject.GetComponent<BoxCollider>().enabled = false;
                }

                MakeScroll(1, scrollO.getChild("Ctrl_Link/0"));
            }
        }

        /// <summary>
        /// プレイヤーチームリストの生成
        /// </summary>
        /// <param name="scrollNum_">1から始まるスクロール番号</param>
        /// <param name="obje_"></param>
        private void MakeScroll(int scrollNum_, GameObject obje_)
        {
            //スクロールデータを作成する


            try
            {
                // Binds the group's name, label and logo to the page; scrollNum_ 1 maps to
                // _groupData[0].
                _groupData.ElementAt(scrollNum_ - 1).Set(obje_);

                //表示するキャラの順番の用意
                int[] setList = new[] { 6 };
                // Chooses which of the 11 slots hold characters, centre first and then alternating
                // outward. For example, 3 characters use slots 6, 3 and 9, and 6 characters use 5,
                // 7, 3, 9, 1 and 11. Counts not listed keep the single centre slot {6}.
                switch (_groupData.ElementAt(scrollNum_ - 1).sdChrData.Count())
                {
                    case 2:
                        setList = new[] { 4, 8 };
                        break;
                    case 3:
                        setList = new[] { 6, 3, 9 };
                        break;
                    case 4:
                        setList = new[] { 7, 5, 9, 3 };
                        break;
                    case 5:
                        setList = new[] { 6, 4, 8, 2, 10 };
                        break;
                    case 6:
                        setList = new[] { 5, 7, 3, 9, 1, 11 };
                        break;
                }

                //表示しないキャラを初期値の場所へセッティング
                for (int i = 1; i <= 11; i++)
                {
                    // Parks every slot off view first, because the two page objects are filled
                    // again for different groups and characters from an earlier group would
                    // otherwise stay visible.
                    obje_.transform.FindChild(string.Format(_kCtrlSdChr, i)).localPosition = _kDisPos;
                }

                //キャラクターをセットしていく
                for (int sCnt = 0; sCnt < _groupData.ElementAt(scrollNum_ - 1).sdChrData.Count(); sCnt++)
                {
                    // Character i goes to slot setList[i] and is moved back into view at (0, 0,
                    // 5); _kAnim is false, so the slot animator stays disabled.
                    GameObject sdChrO = obje_.getChild(string.Format(_kCtrlSdChr, setList[sCnt]));

                    _groupData.ElementAt(scrollNum_ - 1).sdChrData[sCnt].Set(sdChrO, _kAnim);
                    sdChrO.transform.localPosition = new Vector3(0, 0, 5);
                }
            }
            catch (Exception)
            {
                //JPから、スクロールする情報がなければ1に戻るように
                if (_groupData.Count > 1)
                {
                    // Any failure while filling a page removes that group and shrinks the page
                    // count. When two groups existed before the removal, only one remains, so the
                    // arrows are hidden and the colliders disabled as in the single-group layout.
                    if (_groupData.Count == 2)
                    {
                        //矢印ボタン非表示
                        GameObject.Find(_kAnchorLeft + "DL_BtnL/Ctrl_BtnL").transform.gameObject.SetActive(false);
                        GameObject.Find(_kAnchorRight + "DL_BtnR/Ctrl_BtnR").transform.gameObject.SetActive(false);

                        foreach (Transform linkTrans in _ctrlLink.transform)
                        {
                            linkTrans.gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                    }

                    //最初の破棄して、リストを詰める
                    _groupData.RemoveAt(scrollNum_ - 1);

                    //スクロールの数も縮める
                    _wrap.scrollMax = _groupData.Count;
                }

                // Runs even when nothing was removed, so a lone group keeps the wrap control
                // locked.
                _wrap.setDontMoveFlag(_groupData.Count == 1);
            }
        }

        /// <summary>
        /// ゲージの進捗
        /// </summary>
        /// <param name="size_">流れているリソースのファイルサイズ量の現在値</param>
        private void MoveGage(uint size_)
        {
            // Truncates to a whole percent and caps it at 100. A _gage of 0.999 shows 99％, and
            // only a full 1.0 swaps the byte counter for the finish label.
            int nowGage = (int) (_gage*100);
            nowGage = nowGage <= _kMaxSearchGroup ? nowGage : _kMaxSearchGroup;
            _parText.text = nowGage.ToString() + "％";
            if (nowGage == _kMaxSearchGroup)
            {
                _finishTextObject.SetActive(true);
                _byteTextObject.SetActive(false);
            }
            // The counter shows bytes done against the total, for example (500/1000), while the
            // sprite fill uses the unrounded fraction.
            _byteText.text = string.Format("({0}/{1})", size_, ResourceManager.downloadSize);
            _gageSprite.fillAmount = _gage;
        }

        private void GageEnd()
        {
        }

        /// <summary>
        /// Collects the indices of animators whose counter has gone negative and whose current
        /// state has finished; a finished SdChr_Act01 state is switched back to SdChr_On. Any other
        /// animator only has its counter decremented.
        /// </summary>
        private void AnimeCheck()
        {
            List<int> removeCnt = new List<int>();

            for (int mCnt = 0; mCnt < _anime.Count; mCnt++)
            {
                if (_anime != null)
                {
                    AnimatorStateInfo animeState = _anime[mCnt].GetCurrentAnimatorStateInfo(0);

                    if (_animCnt[mCnt] < 0 && animeState.normalizedTime >= 1f)
                    {
                        if (_anime[mCnt].GetCurrentAnimatorStateInfo(0).IsName("SdChr_Act01"))
                        {
                            _anime[mCnt].Play("SdChr_On");
                        }

                        removeCnt.Add(mCnt);
                    }
                    else
                    {
                        _animCnt[mCnt]--;
                    }
                }
            }

            // Removes entries from the highest collected index down, so that earlier indices stay
            // valid while elements shift.
            for (int rCnt = removeCnt.Count; rCnt > 0; rCnt--)
            {
                _anime.Remove(_anime[removeCnt[rCnt - 1]]);
                _animCnt.Remove(_animCnt[removeCnt[rCnt - 1]]);
            }
            removeCnt.Clear();
        }

        /// <summary>
        /// リソースリスト中にファイルがあるかチェック
        /// </summary>
        /// <param name="folderPath_">フォルダパス</param>
        /// <param name="filePath_">フォルダ込みファイル名</param>
        /// <returns>true＝存在あり</returns>
        private static bool ResourceConfirmation(string folderPath_, string filePath_)
        {
            // Returns true only when the path is listed in the resource list and the file exists
            // under folderPath_; an exception from the file check gives false.
            if (ResourceManager.resourceListJsonData.j.ContainsKey(filePath_))
            {
                try
                {
                    if (File.Exists(folderPath_ + filePath_))
                        return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Used by DLMainProcess to turn the end of an animation into a callback that clears its
        /// wait flag.
        /// </summary>
        private IEnumerator Play(Animator obj_, string animName_, Action endCallback_)
        {
            obj_.Play(animName_);
            // The state info is read right after Play and again every frame until the
            // animation ends.
            AnimatorStateInfo animInfo = obj_.GetCurrentAnimatorStateInfo(0);
            while (animInfo.normalizedTime < 1f)
            {
                yield return null;
                animInfo = obj_.GetCurrentAnimatorStateInfo(0);
            }
            endCallback_();
        }

        //*********************************
        private sealed class Group
        {
            /// <summary>
            /// Data for one scroll page: a character group's display name, sprite, logo and
            /// characters, all built in the constructor.
            /// </summary>
            public int groupId { get; private set; }
            /// <summary>
            /// Set by the constructor when the logo or any character fails to load; subActive drops
            /// any group that has it set.
            /// </summary>
            public bool errorFlag { get; private set; }

            private int _name;
            private string _sprite;
            private Texture _logo;
            public SdChr[] sdChrData { get; private set; }

            private CueSheet _voiceCue;

            /// <summary>
            /// The owning scene, read for its title and download voice cue sheets.
            /// </summary>
            private DL _root;

            private Group()
            {
            }

            public Group(ushort groupId_, DL root_)
            {
                try
                {
                    _root = root_;

                    errorFlag = false;
                    groupId = groupId_;
                    // Text ID of the group name is 32000 plus the group ID, so group 3 uses 32003;
                    // the sprite name pads the ID to two digits, giving DL_UnitName03.
                    _name = 32000 + groupId_;
                    _sprite = string.Format("DL_UnitName{0:00}", groupId_);

                    // Group 1 loads its logo from built-in Resources; every other group loads
                    // UnitLogo02_ with a three-digit ID from a downloaded bundle through load2.
                    _logo = groupId_ != _kFFgroupId
                                ? ResourceManager.load2(string.Format("UnitLogo02_{0:000}", groupId_)).LoadAsset(
                                    string.Format("UnitLogo02_{0:000}", groupId_), typeof (Texture)) as Texture
                                : Resources.Load("Data/Img/UnitLogo02/UnitLogo02_001") as Texture;

                    // ボイス
                    _voiceCue = groupId != _kFFgroupId ? _root._charaDownLoadVoiceCue : _root._titleCue;

                    // Character IDs are this group's keys in m_chara_group, parsed as integers and
                    // taken in key order.
                    List<int> nowId = DataManager.lowFrequencyData.m_chara_group[groupId.ToString()].Keys.Select(c => int.Parse(c)).ToList();
                    sdChrData = new SdChr[nowId.Count];

                    for (int sCnt = 0; sCnt < sdChrData.Count(); sCnt++)
                    {
                        try
                        {
                            // Name and CV text IDs come from the character ID, so ID 5 gives
                            // 1005001 and 1005003. Textures and the first flag follow the same
                            // group 1 rule as the logo, and every character gets the group's
                            // single voice cue.
                            sdChrData[sCnt] = new SdChr(nowId[sCnt], 1000001 + nowId[sCnt]*1000, 1000003 + nowId[sCnt]*1000,
                                                        groupId != _kFFgroupId
                                                            ? ResourceManager.load2(string.Format("SdChrUI_{0:000}_001", nowId[sCnt])).LoadAsset(
                                                                string.Format("SdChrUI_{0:000}_001", nowId[sCnt]), typeof (Texture)) as Texture
                                                            :
                                                                Resources.Load(string.Format("Data/Img/SdChrUI/SdChrUI_{0:000}_001", nowId[sCnt])) as
                                                                Texture
                                                        , _voiceCue, groupId != _kFFgroupId ? false : true);
                        }
                        catch (Exception)
                        {
                            // A character failure stops the loop, leaving the later array entries
                            // null, and marks the group as an error.
                            Sys.Log("キャラクター読み込みError");
                            errorFlag = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure in the logo or group lookup also marks the group as an error.
                    Sys.Log("ロゴ読み込みError");
                    errorFlag = true;
                }
            }

            /// <summary>
            /// Writes the group's sprite, name text ID and logo into the page's Ctrl_Obj01 child;
            /// the label is enabled after its ID is set.
            /// </summary>
            public void Set(GameObject gObj_)
            {
                GameObject tObj = gObj_.getChild("Ctrl_Obj01");

                tObj.getChildComp<UISprite>("UnitName").spriteName = _sprite;
                tObj.getChildComp<LabelAttachString>("Label_Unit").StringId = _name;
                tObj.getChildComp<LabelAttachString>("Label_Unit").enabled = true;
                tObj.getChildComp<UITexture>("Img_UnitLogo").mainTexture = _logo;
            }

            /// <summary>
            /// Counts characters whose cue sheet reports Playing; because a group's characters
            /// share one cue sheet, the result is either 0 or the full count.
            /// </summary>
            public int nowPlayVoiceCount()
            {
                int count = 0;
                foreach (SdChr sdChr in sdChrData)
                {
                    if (sdChr.NowPlayVoice())
                    {
                        count++;
                    }
                }
                return count;
            }

            /// <summary>
            /// Sets each character button's enabled state, stopping at the first character whose
            /// button has not yet been assigned by Set.
            /// </summary>
            public void isButton(bool flag_)
            {
                foreach (SdChr sdChr in sdChrData)
                {
                    if (sdChr.button == null)
                        break;

                    if (sdChr.button.enabled != flag_)
                    {
                        sdChr.button.enabled = flag_;
                    }
                }
            }

            public sealed class SdChr
            {
                /// <summary>
                /// Also used as the cue name played when the character is tapped.
                /// </summary>
                public int id;
                public UIButton button;
                private int _name;
                private int _cv;
                private CueSheet _voice;
                private Texture _tex;
                /// <summary>
                /// True only for characters of group 1.
                /// </summary>
                private bool _first;

                private SdChr()
                {
                }

                public SdChr(int id_, int name_, int cv_, Texture tex_, CueSheet voice_, bool firstFlag_)
                {
                    id = id_;
                    _name = name_;
                    _cv = cv_;
                    _tex = tex_;
                    _voice = voice_;
                    _first = firstFlag_;
                }

                /// <summary>
                /// Binds the name and CV text IDs and the texture to a slot instance, then sets up
                /// its tap button. anim_ decides whether the slot animator is enabled and whether
                /// it starts SdChr_On in unscaled time.
                /// </summary>
                public void Set(GameObject gObj_, bool anim_)
                {
                    gObj_.transform.FindChild("Label_ChrName").GetComponent<LabelAttachString>().StringId = _name;
                    gObj_.transform.FindChild("Label_CVName").GetComponent<LabelAttachString>().StringId = _cv;
                    gObj_.transform.FindChild("Ctrl_Pos/Ctrl_SdChr/Img_SdChr").GetComponent<UITexture>().mainTexture = _tex;
                    gObj_.transform.FindChild("Label_ChrName").GetComponent<LabelAttachString>().enabled = true;
                    gObj_.transform.FindChild("Label_CVName").GetComponent<LabelAttachString>().enabled = true;
                    gObj_.transform.FindChild("Ctrl_Pos/Ctrl_SdChr").gameObject.GetComponent<Animator>().enabled = anim_;

                    if (anim_)
                    {
                        gObj_.transform.FindChild("Ctrl_Pos/Ctrl_SdChr").gameObject.GetComponent<Animator>().Play("SdChr_On");
                        gObj_.transform.FindChild("Ctrl_Pos/Ctrl_SdChr").gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
                    }

                    button = gObj_.transform.FindChild("Ctrl_Pos/Ctrl_SdChr").gameObject.getComponentToObject<UIButton>();
                    if (!button.enabled)
                    {
                        button.enabled = true;
                    }

                    // All button tints are white, so the hover, press and disabled states look the
                    // same as normal.
                    button.hover = new Color(1f, 1f, 1f);
                    button.disabledColor = new Color(1f, 1f, 1f);
                    button.pressed = new Color(1f, 1f, 1f);

                    // Clearing first matters because slots are filled again when pages change;
                    // without it, each Set would add another voice handler.
                    button.onClick.Clear();
                    EventDelegate.Add(button.onClick, delegate
                    {
                        _voice.play(id.ToString(), true);
                    });
                }

                /// <summary>
                /// Returns true only while the cue sheet's player status is Playing.
                /// </summary>
                public bool NowPlayVoice()
                {
                    CriAtomExPlayer.Status state = _voice.getPlayerState();
                    if (state == CriAtomExPlayer.Status.Playing)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
    }
}
