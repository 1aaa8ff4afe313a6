/*
 * Runs the voice-data download and delete dialogs as coroutines on one MonoBehaviour instance.
 * Static entry points start MainProcess on the instance stored in Awake. MainProcess builds
 * per-character target data through ResourceManager into an EachTimeDownLoadCtl. It then lets the
 * user pick categories as bit flags, asks for confirmation, runs VoiceDownload or VoiceDelete, and
 * saves the matching download policy. A separate start-up flow collects home and in-game voice
 * data for every character and loops through a choice window, an optional selection window and a
 * confirm window until the user settles, then reports two booleans. Every window is opened through
 * WindowManager, and each coroutine waits for that window's close callback by polling a local flag
 * once per frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


using Common.Data.Client;

namespace Scenes.Common
{
    /// <summary>
    /// タイトルボイスダウンロード
    /// </summary>
    public partial class VoiceCtlManager : MonoBehaviour
    {
        /// <summary>
        /// Selection bits are combined into one byte: home voice is 1, in-game (live) voice is 2
        /// and card story is 4, so all three together is 7. VoiceDownload and the delete branch of
        /// MainProcess map these bits to categories 6, 7 and 1, in that order.
        /// </summary>
        private const byte _kHomeButtonBit   = (1);
        private const byte _kLiveButtonBit   = (2);
        private const byte _kCardButtonBit   = (4);

        /// <summary>一括ダウンロード</summary>
        private const int _kWindowTypeBulk = 1;
        /// <summary>キャラ別</summary>
        private const int _kWindowTypeChara = 2;
        /// <summary>キャラ別ボイス　ホームストーリー</summary>
        private const int _kWindowTypeCharaHomeVoiceOnly = 3;
        /// <summary>キャラ別ボイス　ゲーム</summary>
        private const int _kWindowTypeCharaIngameVoiceOnly = 4;

        /// <summary>一括削除</summary>
        private const int _kWindowTypeDeleteBulk = 5;
        /// <summary>キャラ別</summary>
        private const int _kWindowTypeDeleteChara = 6;
        /// <summary>キャラ別ボイス　ホーム削除</summary>
        private const int _kWindowTypeDeleteCharaHomeVoiceOnly = 7;
        /// <summary>キャラ別ボイス　ゲーム削除</summary>
        private const int _kWindowTypeDeleteCharaIngameVoiceOnly = 8;

        /// <summary>インスタンス</summary>
        private static VoiceCtlManager _instance;


        #region メインシーケンス
        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            PrideRia.Sys.Log("Awake:VoiceCtlManager");

            // Only the first instance that wakes is kept, and later instances leave _instance
            // unchanged. Every static entry point dereferences _instance, so calling one before
            // any Awake has run throws a NullReferenceException.
            if (_instance == null)
            {
                _instance = this;
            }
        }

        /// <summary>
        /// ボイス一括ダウンロードウィンドウ
        /// </summary>
        /// <param name="endDelegate_">終了時Delegate</param>
        /// <param name="loveVoiceFiles_">ラブボイスのファイル名</param>
        public static void openVoiceBulkDownloadWindow(Action<bool> endDelegate_, Dictionary<ushort, List<string>> loveVoiceFiles_ = null )
        {
            // Bulk windows pass 0 as the character ID because MainProcess takes its targets from
            // every key of ResourceManager.charaAnyVoiceList instead. The coroutine belongs to the
            // stored instance, so Unity stops it if that object is destroyed or deactivated.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeBulk, 0, endDelegate_, loveVoiceFiles_));
        }

        /// <summary>
        /// ボイスキャラ一括ダウンロードウィンドウ
        /// </summary>
        /// <param name="charaId_">ダウンロード対象キャラ</param>
        /// <param name="endDelegate_">終了時Delegate</param>
        /// <param name="loveVoiceFiles_">ラブボイスのファイル名</param>
        public static void openVoiceCharaDownloadWindow(ushort charaId_, Action<bool> endDelegate_, Dictionary<ushort, List<string>> loveVoiceFiles_ = null)
        {
            // loveVoiceFiles_ is passed on only for types 1 and 2, where MainProcess hands it to
            // charaAnyVoiceDataCreate. The other entry points never supply it.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeChara, charaId_, endDelegate_, loveVoiceFiles_));
        }

        /// <summary>
        /// ホームボイスのみダウンロード
        /// </summary>
        /// <param name="charaId_">キャラID</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        public static void openHomeVoiceOnlyDownloadWindow(ushort charaId_, Action<bool> endDelegate_ )
        {
            // Type 3 skips the category selection window in MainProcess. The selection is fixed to
            // the home bit and goes straight to confirmation.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeCharaHomeVoiceOnly, charaId_, endDelegate_));
        }

        /// <summary>
        /// ゲームボイスのみダウンロード
        /// </summary>
        /// <param name="charaId_">キャラID</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        public static void openIngameVoiceOnlyDownloadWindow(ushort charaId_, Action<bool> endDelegate_)
        {
            // Type 4 works like the home-only case but fixes the selection to the live bit, which
            // becomes category 7 in VoiceDownload.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeCharaIngameVoiceOnly, charaId_, endDelegate_));
        }

        /// <summary>
        /// ボイス一括削除ウィンドウ
        /// </summary>
        /// <param name="endDelegate_">終了時Delegate</param>
        public static void openVoiceBulkDeleteWindow(Action<bool> endDelegate_)
        {
            // Type 5 gathers delete data for every character and shows the selection window, with
            // its delete button in place of the download button.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeDeleteBulk, 0, endDelegate_));
        }

        /// <summary>
        /// ボイスキャラ一括削除ウィンドウ
        /// </summary>
        /// <param name="charaId_">削除対象キャラ</param>
        /// <param name="endDelegate_">終了時Delegate</param>
        public static void openVoiceCharaDeleteWindow(ushort charaId_, Action<bool> endDelegate_ )
        {
            // Type 6 gathers delete data for this one character. After deletion it updates both
            // per-character policies and calls userPolicyUpdate.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeDeleteChara, charaId_, endDelegate_));
        }

        /// <summary>
        /// ホームボイスのみ削除
        /// </summary>
        /// <param name="charaId_">キャラID</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        public static void openHomeVoiceOnlyDeleteWindow(ushort charaId_, Action<bool> endDelegate_)
        {
            // Type 7 goes straight to confirmation with only the home bit set. Deletion then
            // touches only category 6.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeDeleteCharaHomeVoiceOnly, charaId_, endDelegate_));
        }

        /// <summary>
        /// ゲームボイスのみ削除
        /// </summary>
        /// <param name="charaId_">キャラID</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        public static void openIngameVoiceOnlyDeleteWindow(ushort charaId_, Action<bool> endDelegate_)
        {
            // Type 8 goes straight to confirmation with only the live bit set. Deletion then
            // touches only category 7.
            _instance.StartCoroutine(_instance.MainProcess(_kWindowTypeDeleteCharaIngameVoiceOnly, charaId_, endDelegate_));
        }

        /// <summary>
        /// ホームボイスが存在するか
        /// </summary>
        /// <param name="charaId_">キャラID</param>
        /// <returns>true:存在する false:しない</returns>
        public static bool isHomeVoiceExists( ushort charaId_ )
        {
            // Category 6 is the one this class pairs with the home button bit, both in the
            // selection window's size label and in the download list.
            return ResourceManager.charaVoiceCategoryFileExists(6, charaId_);
        }

        /// <summary>
        /// ゲームボイスが存在するか
        /// </summary>
        /// <param name="charaId_">キャラID</param>
        /// <returns>true:存在する false:しない</returns>
        public static bool isIngameVoiceExists(ushort charaId_)
        {
            // Category 7 is the one paired with the live button bit throughout this class.
            return ResourceManager.charaVoiceCategoryFileExists(7, charaId_);
        }

        /// <summary>
        /// チェンジボイスDL
        /// </summary>
        /// <param name="changeVoice_">チェンジボイス</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        public static void changeVoiceDownload( PlayVoiceData changeVoice_, Action endDelegate_ )
        {
            //DL済みは何もしない
            if (changeVoice_.exists == false && changeVoice_.cueSheetFullPath != null)
            {
                // Download starts only when the voice is not yet present and has a cue sheet path.
                // Otherwise the else branch calls endDelegate_ at once, in the same frame and
                // before this method returns.
                _instance.StartCoroutine(_instance.ChageVoiceDownloadProcess(changeVoice_, endDelegate_));
            }
            else
            {
                endDelegate_();
            }
        }

        /// <summary>
        /// チェンジボイスダウンロード処理
        /// </summary>
        /// <param name="changeVoice_">チェンジボイス</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        /// <returns>無し</returns>
        private IEnumerator ChageVoiceDownloadProcess( PlayVoiceData changeVoice_, Action endDelegate_ )
        {
            PrideRia.Sys.Log("チェンジボイスダウンロード処理.:" + changeVoice_.cueSheetName );

            // ResourceManager's completion callback clears this flag, and the loop below checks it
            // once per frame. The callback receives no result, so endDelegate_ runs the same way
            // whatever happened to the files.
            bool dlWait = true;
            List<string> files_ = new List<string>();
            // Each cue sheet is requested as two files: the name with ".acb" and the same name
            // with ".awb". Both go in one list handed to changeVoiceDownload.
            files_.Add(changeVoice_.cueSheetName +  ".acb");
            files_.Add(changeVoice_.cueSheetName + ".awb");
            ResourceManager.changeVoiceDownload(
                files_,
                () => {
                    dlWait = false;
                    return;
                }
                );

            while (dlWait)
            {
                yield return 0;
            }
           
            yield return 0;

            endDelegate_();
        }

        /// <summary>
        /// ダウンロード・削除の流れ（対象作成→種類選択→確認→実行→ポリシー保存）
        /// </summary>
        /// <param name="type_">ウィンドウ種別</param>
        /// <param name="charaId_">キャラID（一括は0）</param>
        /// <param name="endDelegate_">終了Delegate（キャンセルしたか）</param>
        /// <param name="loveVoiceFiles_">ラブボイスのファイル名</param>
        private IEnumerator MainProcess(int type_, ushort charaId_, Action<bool> endDelegate_, Dictionary<ushort, List<string>> loveVoiceFiles_ = null)
        {
            // The three categories are created up front because the selection window's size
            // labels, the delete flags and the download list all look them up later by these IDs.
            EachTimeDownLoadCtl eachTime = new EachTimeDownLoadCtl();
            eachTime.categoryCreate(6);
            eachTime.categoryCreate(7);
            eachTime.categoryCreate(1);

            //対象データ作成（一括は全キャラ分）
            LoadingCtlManager.nowLoadingLightDraw(true);
            // For the two bulk types, the character keys are copied into a new list, so the loop
            // walks a snapshot of the dictionary's keys. Every other type gets a one-element list;
            // for example, type 6 with charaId_ 12 gives [12].
            List<ushort> charaIds = (type_ == _kWindowTypeBulk || type_ == _kWindowTypeDeleteBulk) ? new List<ushort>(ResourceManager.charaAnyVoiceList.Keys) : new List<ushort> { charaId_ };
            foreach (ushort id in charaIds)
            {
                // The flag is declared inside the loop body, so each iteration's done closure
                // captures its own variable. The next character's data-create starts only after
                // the previous one has reported done.
                bool eachWait = true;
                Action done = () => { eachWait = false; };
                // Download types 1 and 2 share the full data-create, and delete types 5 and 6
                // share the full delete data-create. The single-category types each call their own
                // home or in-game variant.
                switch (type_)
                {
                    case _kWindowTypeBulk:
                    case _kWindowTypeChara:
                        ResourceManager.charaAnyVoiceDataCreate(id, eachTime, done, loveVoiceFiles_);
                        break;
                    case _kWindowTypeCharaHomeVoiceOnly:
                        ResourceManager.charaHomeVoiceDataCreate(id, eachTime, done);
                        break;
                    case _kWindowTypeCharaIngameVoiceOnly:
                        ResourceManager.charaIngameVoiceDataCreate(id, eachTime, done);
                        break;
                    case _kWindowTypeDeleteBulk:
                    case _kWindowTypeDeleteChara:
                        ResourceManager.charaAnyVoiceDeleteDataCreate(id, eachTime, done);
                        break;
                    case _kWindowTypeDeleteCharaHomeVoiceOnly:
                        ResourceManager.charaHomeVoiceDeleteDataCreate(id, eachTime, done);
                        break;
                    case _kWindowTypeDeleteCharaIngameVoiceOnly:
                        ResourceManager.charaIngameVoiceDeleteDataCreate(id, eachTime, done);
                        break;
                }
                while (eachWait)
                {
                    yield return 0;
                }
            }
            // The light loading indicator turned on before the loop stays up until every
            // character's data has been built.
            LoadingCtlManager.nowLoadingLightDraw(false);

            //種類選択（ホームだけ・ゲームだけは選択窓なし）
            bool cancell = true;
            byte buttonSts = 0;
            // For types 3, 4, 7 and 8 the selection is fixed and cancell is cleared, so no
            // selection window appears. Types 1, 2, 5 and 6 reach the default branch, where
            // cancell becomes the inverse of VoiceSelect's isExec and buttonSts becomes its final
            // bits.
            switch (type_)
            {
                case _kWindowTypeCharaHomeVoiceOnly:
                case _kWindowTypeDeleteCharaHomeVoiceOnly:
                    buttonSts = _kHomeButtonBit;
                    cancell = false;
                    break;
                case _kWindowTypeCharaIngameVoiceOnly:
                case _kWindowTypeDeleteCharaIngameVoiceOnly:
                    buttonSts = _kLiveButtonBit;
                    cancell = false;
                    break;
                default:
                    // Yielding the nested coroutine suspends MainProcess until VoiceSelect has
                    // closed its window and called back.
                    yield return StartCoroutine(VoiceSelect(eachTime, type_, charaId_, (isExec_, buttonSts_) => { cancell = !isExec_; buttonSts = buttonSts_; }));
                    break;
            }

            //確認
            if (!cancell)
            {
                // Confirmation runs only if selection did not cancel. Its callback overwrites
                // cancell, so a decline here also skips execution and the policy update.
                yield return StartCoroutine(VoiceCheck(type_, charaId_, buttonSts, (cancell_) => { cancell = cancell_; }));
            }

            //実行
            if (!cancell)
            {
                // Types 5 through 8 are the delete types, so this single comparison picks the
                // branch. Any new type numbered above 8 would also land here.
                if (type_ >= _kWindowTypeDeleteBulk)
                {
                    // Home, live and card bits select categories 6, 7 and 1, as in VoiceDownload.
                    int[] categories = { 6, 7, 1 };
                    // Each category's deleteTarget is set from its bit, including an explicit
                    // false for unselected ones. File counts are added only for selected ones. For
                    // example, buttonSts 5 (home and card) marks categories 6 and 1, leaves 7
                    // unmarked, and adds the file counts of 6 and 1.
                    byte[] bits = { _kHomeButtonBit, _kLiveButtonBit, _kCardButtonBit };
                    for (int i = 0; i < categories.Length; i++)
                    {
                        eachTime.category(categories[i]).deleteTarget = (buttonSts & bits[i]) != 0;
                        if (eachTime.category(categories[i]).deleteTarget)
                        {
                            // The sum is added onto whatever totalFileCount already holds.
                            // VoiceDelete uses this value as the denominator for its progress.
                            eachTime.totalFileCount += eachTime.categoryFileCount(categories[i]);
                        }
                    }
                    yield return StartCoroutine(VoiceDelete(eachTime));
                }
                else
                {
                    // The raw bits are passed on, and VoiceDownload turns them into the category
                    // list itself.
                    yield return StartCoroutine(VoiceDownload(eachTime, buttonSts));
                }
                // The policy is saved only on the non-cancelled path, after the delete or download
                // coroutine has fully finished, including its end-of-process window.
                polisySaveDataUpdate(type_, buttonSts, charaId_);
            }

            // Release runs on every path, cancelled or not. endDelegate_ then gets true when the
            // user cancelled at selection or declined at confirmation.
            eachTime.release();
            endDelegate_(cancell);
        }

        /// <summary>
        /// ダウンロードポリシーのセーブデータ更新
        /// </summary>
        /// <param name="type_">ウィンドウ種別</param>
        /// <param name="paramSts_">選択ボタンの状態</param>
        /// <param name="charaId_">キャラID</param>
        private static void polisySaveDataUpdate(int type_, int paramSts_, ushort charaId_ = 0)
        {
            // Only the home and live bits affect the bulk cases. A bulk run with just the card bit
            // (buttonSts 4) matches none of the inner branches and changes no policy. Among the
            // cases shown, only types 2 and 6 call userPolicyUpdate after their two per-character
            // updates.
            switch (type_)
            {
                case _kWindowTypeBulk:
                    {
                        // Both bits set selects the all-voice policy call. For example, buttonSts
                        // 7 counts as home and live together here, because the card bit is
                        // ignored.
                        bool homeOn = (paramSts_ & _kHomeButtonBit) > 0;
                        bool ingameOn = (paramSts_ & _kLiveButtonBit) > 0;
                        if (homeOn && ingameOn)
                        {
                            PrideRia.Sys.Log("全キャラボイス一括ダウンロード", "yellow");
                            DataManager.allCharaAllDownloadPolisyUpdate(true);
                        }
                        else if (homeOn)
                        {
                            PrideRia.Sys.Log("全キャラ\u3000ホームストーリーボイス一括ダウンロード", "yellow");
                            DataManager.allCharaHomeStoryDownloadIngameNochangePolisyUpdate(true);
                        }
                        else if (ingameOn)
                        {
                            PrideRia.Sys.Log("全キャラ\u3000インゲームボイス一括ダウンロード", "yellow");
                            DataManager.allCharaHomeStoryNonchangeIngameDownloadPolisyUpdate(true);
                        }
                    }
                    break;

                case _kWindowTypeChara:
                    PrideRia.Sys.Log("キャラ別ボイス一括ダウンロード：" + charaId_, "yellow");
                    // The character-wide case passes false to both per-character updates, while
                    // the single-category cases below pass true to just one of them.
                    DataManager.selectCharaHomeStoryDownloadIngameNochangePolisyUpdate(charaId_, false);
                    DataManager.selectCharaHomeStoryNochangeIngameDownloadPolisyUpdate(charaId_, false);
                    DataManager.userPolicyUpdate();
                    break;

                case _kWindowTypeCharaHomeVoiceOnly:
                    PrideRia.Sys.Log("キャラ別ホームストーリーボイスダウンロード：" + charaId_, "yellow");
                    DataManager.selectCharaHomeStoryDownloadIngameNochangePolisyUpdate(charaId_, true);
                    break;

                case _kWindowTypeCharaIngameVoiceOnly:
                    PrideRia.Sys.Log("キャラ別インゲームボイスダウンロード：" + charaId_, "yellow");
                    DataManager.selectCharaHomeStoryNochangeIngameDownloadPolisyUpdate(charaId_, true);
                    break;

                case _kWindowTypeDeleteBulk:
                    {
                        // Mirrors the bulk download case with the non-download policy calls. Both
                        // bits together come first, then home alone, then live alone.
                        bool homeOn = (paramSts_ & _kHomeButtonBit) > 0;
                        bool ingameOn = (paramSts_ & _kLiveButtonBit) > 0;
                        if (homeOn && ingameOn)
                        {
                            PrideRia.Sys.Log("全キャラボイス一括削除", "green");
                            DataManager.allCharaAllNonDownloadPolisyUpdate(true);
                        }
                        else if (homeOn)
                        {
                            PrideRia.Sys.Log("全キャラ\u3000ホームストーリーボイス一括削除", "green");
                            DataManager.allCharaHomeStoryNonDownloadIngameNochangePolisyUpdate(true);
                        }
                        else if (ingameOn)
                        {
                            PrideRia.Sys.Log("全キャラ\u3000インゲームボイス一括削除", "green");
                            DataManager.allCharaHomeStoryNonchangeIngameNonDownloadPolisyUpdate(true);
                        }
                    }
                    break;

                case _kWindowTypeDeleteChara:
                    PrideRia.Sys.Log("キャラ別ボイス一括削除：", "green");
                    // These are the delete counterparts of the type 2 calls: false to both
                    // per-character non-download updates, followed by userPolicyUpdate.
                    DataManager.selectCharaHomeStoryNonDownloadIngameNochangePolisyUpdate(charaId_, false);
                    DataManager.selectCharaHomeStoryNochangeIngameNonDownloadPolisyUpdate(charaId_, false);
                    DataManager.userPolicyUpdate();
                    break;

                case _kWindowTypeDeleteCharaHomeVoiceOnly:
                    PrideRia.Sys.Log("キャラ別ホームストーリーボイス削除：" + charaId_, "green");
                    DataManager.selectCharaHomeStoryNonDownloadIngameNochangePolisyUpdate(charaId_, true);
                    break;

                case _kWindowTypeDeleteCharaIngameVoiceOnly:
                    PrideRia.Sys.Log("キャラ別インゲームボイス削除：" + charaId_, "green");
                    DataManager.selectCharaHomeStoryNochangeIngameNonDownloadPolisyUpdate(charaId_, true);
                    break;
            }
        }

        /// <summary>
        /// ボイス種類選択ウィンドウ
        /// </summary>
        /// <param name="eachTime_">ダウンロード・削除するデータ</param>
        /// <param name="dlType_">ウィンドウ種別</param>
        /// <param name="charaId_">キャラID</param>
        /// <param name="callback_">終了デリゲート（実行するか、選択ボタンの状態）</param>
        /// <returns></returns>
        private IEnumerator VoiceSelect( EachTimeDownLoadCtl eachTime_, int dlType_, ushort charaId_, Action<bool, byte> callback_ )
        {
            // Type 1 (bulk download) gets its title from the default branch. Only types 2, 5 and 6
            // have their own titles, matching the types MainProcess sends here.
            string title = null;
            switch (dlType_)
            {
                case _kWindowTypeChara:
                    title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ChrVoiceDL_WindowTitle);
                    break;

                case _kWindowTypeDeleteBulk:
                    title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllVoiceDeleteSelect_WindowTitle);
                    break;

                case _kWindowTypeDeleteChara:
                    title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_ChrVoiceDelete_WindowTitle);
                    break;

                default:
                    title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllVoiceDLSelect_WindowTitle);
                    break;
            }

            // The window's close callback clears this flag. After the button loop ends, the method
            // closes the window only if this flag is still set, then waits for it to clear.
            bool wait = true;
            // The window name "voiceDl" must match the later bodyObject and close calls. The body
            // content is the prefab loaded from Resources at this path.
            WindowManager.boxOpenId42(
                "voiceDl",
                title,
                Resources.Load("Data/UI/Loading/Loading_LinkWinW_Voice_Dl_Delete") as GameObject,
                WindowManager.scrollType.kScroll03,
                null,
                () =>
                {
                    wait = false;
                    return;
                },
                null
            );

            // One frame is yielded before asking WindowManager for the body object of the window
            // just opened.
            yield return 0;

            bool loop = true;
            bool isExec = false;
            byte buttonSts = 0;
            Action buttonAction = null;

            GameObject body = WindowManager.bodyObject("voiceDl");
            yield return 0;

            //ボタン類
            GameObject downloadButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn01_0").gameObject;
            GameObject deleteButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn01_1").gameObject;
            GameObject allSelectButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn02_0").gameObject;
            GameObject selectClearButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn02_1").gameObject;
            GameObject cancellButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn03").gameObject;

            //ホームボイス
            GameObject homeInfo = body.transform.FindChild("Ctrl_HomeInfo/Ctrl_Radio/Btn_Radio").gameObject;
            UISprite homeSprite = homeInfo.GetComponent<UISprite>();
            UILabel homeDataSizeLabel = body.transform.FindChild("Ctrl_HomeInfo/LabelS_Home").gameObject.GetComponent<UILabel>();
            // The label's current text serves as the format string, with the category size in
            // megabytes replacing its placeholder. The result overwrites the text, so the template
            // is used once per window instance.
            string homeTmp = string.Format(homeDataSizeLabel.text, Util.byte2Mega(eachTime_.category(6).totalSize));
            homeDataSizeLabel.text = homeTmp;

            //ゲームボイス
            GameObject liveInfo = body.transform.FindChild("Ctrl_LiveInfo/Ctrl_Radio/Btn_Radio").gameObject;
            UISprite liveSprite = liveInfo.GetComponent<UISprite>();
            UILabel liveDataSizeLabel = body.transform.FindChild("Ctrl_LiveInfo/LabelS_Live").gameObject.GetComponent<UILabel>();
            // The same template pattern is used for the live row, filled with category 7's total
            // size.
            string liveTmp = string.Format(liveDataSizeLabel.text, Util.byte2Mega(eachTime_.category(7).totalSize));
            liveDataSizeLabel.text = liveTmp;

            //カードストーリー
            GameObject cardInfo = body.transform.FindChild("Ctrl_StoryInfo/Ctrl_Radio/Btn_Radio").gameObject;
            UISprite cardSprite = cardInfo.GetComponent<UISprite>();
            UILabel cardDataSizeLabel = body.transform.FindChild("Ctrl_StoryInfo/LabelS_Story").gameObject.GetComponent<UILabel>();
            // The card-story row shows category 1's size. This row exists only in this window, not
            // in the start-up selection window.
            string cardTmp = string.Format(cardDataSizeLabel.text, Util.byte2Mega(eachTime_.category(1).totalSize));
            cardDataSizeLabel.text = cardTmp;

            //題名
            GameObject allChrVoiceDl = body.transform.FindChild("LabelS_AllChr_VoiceDL").gameObject;
            UILabel allChrVoiceDlLabel = allChrVoiceDl.GetComponent<UILabel>(); 

            GameObject chrVoiceDl = body.transform.FindChild("LabelS_Chr_VoiceDL").gameObject;
            UILabel chrVoiceDlLabel = chrVoiceDl.GetComponent<UILabel>();

            GameObject allChrVoiceDelete = body.transform.FindChild("LabelS_AllChr_VoiceDelete").gameObject;
            UILabel allChrVoiceDeleteLabel = allChrVoiceDelete.GetComponent<UILabel>();

            GameObject chrVoiceDelete = body.transform.FindChild("LabelS_Chr_VoiceDelete").gameObject;
            UILabel chrVoiceDeleteLabel = chrVoiceDelete.GetComponent<UILabel>();

            //表示切替
            GameObject currentRightButton = null ;
            // Type 2 keeps the download button and swaps the all-character heading for the
            // per-character one. The label's text is read as a format string and the character's
            // name is inserted into it.
            if (dlType_ == _kWindowTypeChara)
            {
                currentRightButton = downloadButton;

                // The character-name string category is loaded before the name lookup by
                // chara_name_id.
                StringIchuManager.loadCategory(LSE.enCategory.ChrName);
                string charaNameTmp = StringIchuManager.getString(DataManager.charaInfoM(charaId_).chara_name_id);

                //キャラの指定が必要なタイトルにする
                chrVoiceDl.SetActive(true);
                allChrVoiceDl.SetActive(false);
                // A frame passes between activating the per-character heading and reading its text
                // as the format template.
                yield return 0;
                string charaTextTmp = string.Format(chrVoiceDlLabel.text, charaNameTmp );
                chrVoiceDlLabel.text = charaTextTmp;
            }
            else if( dlType_ == _kWindowTypeDeleteBulk )
            {
                // Bulk delete hides the download button and shows the delete button, which becomes
                // the button whose enabled state tracks the selection. The heading switches to the
                // delete wording.
                currentRightButton = deleteButton;
                downloadButton.SetActive(false);
                deleteButton.SetActive(true);

                allChrVoiceDelete.SetActive(true);
                allChrVoiceDl.SetActive(false);
            }
            else if (dlType_ == _kWindowTypeDeleteChara)
            {
                //対象キャラのみで文言注意をかえる
                StringIchuManager.loadCategory(LSE.enCategory.ChrName);
                string charaNameTmp = StringIchuManager.getString(DataManager.charaInfoM(charaId_).chara_name_id);

                // Per-character delete combines both changes: it swaps in the delete button and
                // inserts the character name into the delete heading's template.
                currentRightButton = deleteButton;
                downloadButton.SetActive(false);
                deleteButton.SetActive(true);
                chrVoiceDelete.SetActive(true);
                allChrVoiceDl.SetActive(false);

                yield return 0;
                string charaTextTmp = string.Format(chrVoiceDeleteLabel.text, charaNameTmp);
                chrVoiceDeleteLabel.text = charaTextTmp;
            }
            else
            {
                // Type 1, and any other value, keeps the download button as the action button with
                // the default headings.
                currentRightButton = downloadButton;
            }

            // Only the action button chosen above is greyed out or enabled. Color index 0 is used
            // while something is selected and index 1 otherwise, and the collider is toggled so
            // taps are blocked while nothing is selected.
            PrideRia.WidgetColorContainerMaster buttonColor
                = currentRightButton.GetComponent<PrideRia.WidgetColorContainerMaster>();
            BoxCollider buttonCllider = currentRightButton.GetComponent<BoxCollider>();
               
            Action rightButtonEnableCtl = () =>
            {
                // Any nonzero selection enables the action button, so even the card bit alone (4)
                // is enough.
                if (buttonSts > 0)
                {
                    buttonColor.ApplyColorIndex = 0;
                    buttonCllider.enabled = true;
                }
                else
                {
                    buttonColor.ApplyColorIndex = 1;
                    buttonCllider.enabled = false;
                }
                return;
            };

            Action selectCtl = () =>
            {
                // 7 means all three bits are set, and only then is select-all swapped for clear.
                // For example, buttonSts 3 (home and live) still shows select-all.
                if (buttonSts == 7)
                {
                    selectClearButton.SetActive(true);
                    allSelectButton.SetActive(false);
                }
                else
                {
                    selectClearButton.SetActive(false);
                    allSelectButton.SetActive(true);
                }
                return;
            };

            Action<UISprite, byte> buttonCtl = (sprite_, keyDef_) =>
            {
                // XOR flips one bit, and the radio sprite follows the new state. Starting from 1,
                // toggling live gives 3; toggling home then gives 2 and shows home as off.
                buttonSts ^= keyDef_;
                if ((buttonSts & keyDef_) != 0)
                {
                    sprite_.spriteName = "Loading_RadioBtn_1";
                }
                else
                {
                    sprite_.spriteName = "Loading_RadioBtn_0";
                }
                selectCtl();
                rightButtonEnableCtl();
                return;
            };

            Action<UISprite,byte> buttonON = (sprite_, keyDef_) =>
            {
                // buttonON and buttonOFF set or clear a bit without refreshing the shared buttons.
                // The select-all and clear actions call selectCtl and rightButtonEnableCtl
                // themselves after all their bit changes.
                buttonSts |= keyDef_;
                sprite_.spriteName = "Loading_RadioBtn_1";
                return;
            };

            Action<UISprite, byte> buttonOFF = (sprite_, keyDef_) =>
            {
                // XOR with 0xff yields the complement mask. For example, key 2 gives 0xFD, so the
                // AND clears only that bit.
                buttonSts &= (byte)(keyDef_ ^ 0xff);
                sprite_.spriteName = "Loading_RadioBtn_0";
                return;
            };

            //ボタンアクションのセットアップ
            cancellButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    // Each click handler only queues an action while none is pending. The loop at
                    // the end runs the queued action, clears it and then yields, so at most one
                    // click takes effect per frame and a second click in the same frame is
                    // dropped.
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            // Cancel ends the loop with isExec still false, which MainProcess
                            // reads as cancelled.
                            loop = false;
                            return;
                        };
                    }
                    return;
                }
            );

            allSelectButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            // Select-all sets all three bits to 7 and turns all three radio
                            // sprites on. The refresh calls that follow then show the clear button
                            // and enable the action button.
                            buttonON(homeSprite, _kHomeButtonBit);
                            buttonON(liveSprite, _kLiveButtonBit);
                            buttonON(cardSprite, _kCardButtonBit);

                            selectCtl();
                            rightButtonEnableCtl();
                            return;
                        };
                    }
                    return;
                }
            );            
            
            selectClearButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            // Clear drops the selection back to 0, which shows select-all again
                            // and disables the action button.
                            buttonOFF(homeSprite, _kHomeButtonBit);
                            buttonOFF(liveSprite, _kLiveButtonBit);
                            buttonOFF(cardSprite, _kCardButtonBit);

                            selectCtl();
                            rightButtonEnableCtl();
                            return;
                        };
                    }
                    return;
                }
            );

            //ダウンロード・削除ボタン
            currentRightButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            // Executing sets isExec and ends the loop. The current bits reach
                            // MainProcess through the callback after the window has closed.
                            ResidentCueManager.clickPlay();
                            isExec = true;
                            loop = false;
                            return;
                        };
                    }
                    return;
                }
            );
            deleteButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        // When the delete button is also the action button, it carries two click
                        // components that queue the same action. Whichever runs first queues it,
                        // and the other sees an action already pending.
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            isExec = true;
                            loop = false;
                            return;
                        };
                    }
                    return;
                }
            );

            //ホームヴォイスON／OFF
            homeInfo.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            // The three radio rows all go through buttonCtl, so each toggle also
                            // refreshes the select-all/clear swap and the action button state.
                            buttonCtl(homeSprite, _kHomeButtonBit);
                            return;
                        };
                    }
                    return;
                }
            );

            liveInfo.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            buttonCtl(liveSprite, _kLiveButtonBit);
                            return;
                        };
                    }
                    return;
                }
            );

            cardInfo.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            buttonCtl(cardSprite, _kCardButtonBit);
                            return;
                        };
                    }
                    return;
                }
            );
            //初期化
            rightButtonEnableCtl();            

            // The loop ends only through the cancel or execute actions. Select, clear and toggle
            // actions keep the window open.
            while (loop)
            {
                if (buttonAction != null)
                {
                    buttonAction();
                    buttonAction = null;
                }
                yield return 0;
            }


            // If the window already closed some other way, the flag is already clear and no second
            // close is issued.
            if (wait)
            {
                WindowManager.close("voiceDl");
                while(wait)
                {
                    yield return 0;
                }
            }
            // The callback runs only after the window's close callback has fired, so MainProcess
            // never sees the result while the window is still on screen.
            callback_(isExec, buttonSts);

            yield break;
        }

        /// <summary>
        /// 全て選択されたかチェック
        /// </summary>
        /// <param name="dlType_"></param>
        /// <param name="charaId_"></param>
        /// <param name="buttonSts_"></param>
        /// <param name="callback_"></param>
        /// <returns></returns>
        private IEnumerator VoiceCheck( int dlType_, ushort charaId_, int buttonSts_, Action<bool> callback_ )
        {           
            // One frame passes before the confirmation text is built.
            yield return 0;

            // Cancel is the default, so if the window closes without either button handler
            // running, the result counts as cancelled.
            bool cancell = true;
            string deleteType = string.Empty;
            int count = 0;
            // The selected category names are joined with newlines, and count is used only to
            // decide whether a separator is needed. For example, buttonSts 5 gives the home
            // string, then "\n", then the card string.
            if ((buttonSts_ & _kHomeButtonBit) != 0)
            {
                deleteType += StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_09);
                count++;
            }

            if ((buttonSts_ & _kLiveButtonBit) != 0)
            {
                if ( count > 0 )
                {
                    deleteType += "\n";
                }
                deleteType += StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_10);
                count++;
            }

            if ((buttonSts_ & _kCardButtonBit) != 0)
            {
                if (count > 0)
                {
                    deleteType += "\n";
                }
                deleteType += StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_14);
                count++;
            }

            string title = null;
            string bodyText = null;
            // Bulk download and any unlisted type share the first branch. Character types format
            // the name as the first argument and the category list as the second, and all three
            // per-character delete types share one title and body.
            switch (dlType_)
            {
                case _kWindowTypeBulk:
                default:
                    {
                        title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllVoiceDLSelect_WindowTitle);
                        bodyText = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllChr_VoiceDL_Window), deleteType);
                    }
                    break;

                case _kWindowTypeChara:
                case _kWindowTypeCharaHomeVoiceOnly:
                case _kWindowTypeCharaIngameVoiceOnly:
                    {
                        StringIchuManager.loadCategory(LSE.enCategory.ChrName);
                        string charaNameTmp = StringIchuManager.getString(DataManager.charaInfoM(charaId_).chara_name_id);
                        title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDLCheck_WindowTitle);
                        bodyText = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Chr_VoiceDL_Type_Window), charaNameTmp, deleteType);
                    }
                    break;

                case _kWindowTypeDeleteBulk:
                    {
                        title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllVoiceDeleteSelect_WindowTitle);
                        bodyText = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllChr_VoiceDelete_Window), deleteType);
                    }
                    break;

                case _kWindowTypeDeleteChara:
                case _kWindowTypeDeleteCharaHomeVoiceOnly:
                case _kWindowTypeDeleteCharaIngameVoiceOnly:
                    {
                        StringIchuManager.loadCategory(LSE.enCategory.ChrName);
                        string charaNameTmp = StringIchuManager.getString(DataManager.charaInfoM(charaId_).chara_name_id);
                        title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_AllVoiceDeleteSelect_WindowTitle);
                        bodyText = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Chr_VoiceDelete_Type_Window), charaNameTmp, deleteType);
                    }
                    break;
            }

            bool wait = true;

            // The handler keyed 1<<3 proceeds and the one keyed 1<<4 cancels;
            // OpenVoiceDlCheckWindow uses the same pairing. Both close the window, and the close
            // callback then clears wait.
            WindowManager.boxOpenId12(
                "voiceCheck",
                title,
                bodyText,
                WindowManager.scrollType.kScroll01,
                new Dictionary<int, Action>
                {
                    { 
                        (1<<4),()=>{
                            cancell = true;

                            WindowManager.close("voiceCheck");
                            return;
                        }
                    },
                    {
                        (1<<3),()=>{
                            cancell = false;
                            WindowManager.close("voiceCheck");
                            return;
                        }
                    }
                    
                },
                ()=>{
                    wait = false;
                    return;
                },
                null
                );
            while(wait)
            {
                yield return 0;
            }

            // After the close callback, one more frame passes before the result is reported.
            yield return 0;

            callback_(cancell);
            yield break;
        }
        #endregion 

        #region ダウンロード処理
        /// <summary>
        /// ボイスDL処理
        /// </summary>
        /// <param name="eachTimeData_">ダウンロードするデータ</param>
        /// <param name="buttonSts_">ホームボイス・ゲームボイス・カードストーリーどれか</param>
        private IEnumerator VoiceDownload( EachTimeDownLoadCtl eachTimeData_, int buttonSts_ )
        {

            // The name "voiceDL" differs in case from the selection window's "voiceDl". It must
            // match the bodyObject and close calls within this method.
            bool wait = true;
            WindowManager.boxOpenId42(
                "voiceDL",
                StringIchuManager.getString(12505),
                Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL") as GameObject,
                WindowManager.scrollType.kScroll03,
                null,
                ()=> {
                    wait = false;
                    return;
                },
                null
            );

            yield return 0;

            GameObject body = WindowManager.bodyObject("voiceDL");

            // Bits become category IDs in the order home, live, card. For example, buttonSts 3
            // gives [6, 7], and buttonSts 4 gives [1]. After the list is built,
            // ResourceManager.downloadSize is read as the total for every progress display.
            List<int> param = new List<int>();
            if ( (buttonSts_ & _kHomeButtonBit ) != 0)
            {
                param.Add(6);
            }
            if ((buttonSts_ & _kLiveButtonBit ) != 0)
            {
                param.Add(7);
            }
            if ((buttonSts_ & _kCardButtonBit ) != 0)
            {
                param.Add(1);
            }
            ResourceManager.charaVoiceDownloadListCreate(eachTimeData_, param);

            //ダウンロード済みのサイズを表示
            UILabel dlBytes = body.transform.FindChild("Ctrl_Gage/Label_Byte").gameObject.GetComponent<UILabel>();

            // The size label starts at 0 of the total and is rewritten from the progress
            // callbacks.
            dlBytes.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), 0, ResourceManager.downloadSize );


            //進捗具合を表示
            UISprite gage = body.transform.FindChild("Ctrl_Gage/Gage").gameObject.GetComponent<UISprite>();
            gage.fillAmount = 0;

            //進捗パーセントを表示
            UILabel parcent = body.transform.FindChild("Ctrl_Gage/Label_Percent").gameObject.GetComponent<UILabel>();
            parcent.text = "0%";

            //ダウンロード中の表示
            body.transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().Play("Downlording_Loop");
            body.transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            body.transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().Play("Star_Loop");
            body.transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

            // The window stays on screen with its initial values for two seconds before the
            // download request is made.
            yield return new WaitForSeconds(2);

            // Device sleep is disabled while files download and set back to the system setting
            // only after the completion callback fires.
            UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
            uint totalSize = ResourceManager.downloadSize;


            uint completeSize = 0;


            float par = 0;
            int parValue = 0;
            bool dlFlag = true;
            float lastProgress = 0;

            // Four callbacks are passed: completion clears dlFlag, the second takes one argument
            // and ignores it, the third runs per finished file with its size, and the fourth
            // reports in-flight progress of the current file.
            ResourceManager.download(
                () => {
                    PrideRia.Sys.Log("DL完了");
                    dlFlag = false;
                    return;
                },
                (e_) => {
                    return;
                },
                (uint fileSize_) => {
                    //一つのファイルエラー発生→DL完了最終進捗はエラーファイル分DL出来ていないのでここは未通過
                    completeSize += fileSize_;

                    //$$Main\nデータ　$$File　まで
                    dlBytes.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), completeSize, ResourceManager.downloadSize );

                    // Progress is completed bytes over the total, capped at 1. For example, 50 of
                    // 200 gives 0.25, shown as 25%. A total of 0 also ends at 1: a positive count
                    // gives infinity and 0/0 gives NaN, and neither passes the < 1 test.
                    par = completeSize / (float)ResourceManager.downloadSize;
                    par = par < 1 ? par : 1;

                    parValue = (int)(par*100);
                    parValue = parValue <= 100 ? parValue : 100;

                    gage.fillAmount = par;
                    parcent.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDLData), parValue);
                    return;
                }, 
                ( www_ , size_) => {

                    //$$Main\nデータ　$$File　まで
                    //1ファイル進捗状況を計算 [ファイルサイズ　*　進捗状況]
                    float work = (float)size_ * www_.progress;                    
                    //1ファイルの進捗状況を加算 [加算済み＋現在進捗状況]
                    uint tmp = (uint)work + completeSize;
                    dlBytes.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), tmp, ResourceManager.downloadSize);                    



                    //進捗ゲージ
                    par = completeSize / (float)ResourceManager.downloadSize;

                    //100%超えるな
                    par = par < 1 ? par : 1;

                    //進捗パーセント                    
                    parValue = (int)(par * 100);
                    parValue = parValue <= 100 ? parValue : 100;

                    gage.fillAmount = par;
                    parcent.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDLData),parValue);
                    return;
                }
            );

            // The coroutine waits here until the completion callback runs, polling once per frame.
            while (dlFlag)
            {
                yield return 0;
            }

            UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;

            // The gauge and percentage are forced to full on completion, whatever the last
            // computed fraction was.
            gage.fillAmount = 1;
            parcent.text = "100%";
            yield return new WaitForSeconds(2);

            // The progress window is closed after a two-second pause, and the end-of-process
            // window opens only once its close callback has fired.
            WindowManager.close("voiceDL");

            while(wait)
            {
                yield return 0;
            }

            bool endWait = true;

            //ダウンロード完了にゲーム参照させない部分の表示
            WindowManager.boxOpenId02(
                "VoiceEndWindow",
                StringIchuManager.getString(12541),
                StringIchuManager.getString(12077),
                WindowManager.scrollType.kScroll02,
                new Dictionary<int, Action>()
                {
                    { 
                        (1<<2),()=>{
                            WindowManager.close("VoiceEndWindow");
                            return;
                        }
                    }
                },
                ()=>{

                    System.GC.Collect();

                    PrideRia.Sys.Log("終了処理:VoiceEndWindow");
                    endWait = false;
                    return;
                },
                null
                );

 
            while(endWait)
            {
                yield return 0;
            }
            yield return 0;
        }
        #endregion 

 
        #region ボイス削除処理
        /// <summary>
        /// Deletes every file path of each category that MainProcess flagged with deleteTarget.
        /// Each cue is dropped from SoundManager, the file is removed, and the count is shown
        /// against totalFileCount. It reuses the download progress prefab under the name
        /// "voiceDelete" and replaces its texts with delete wording.
        /// </summary>
        private IEnumerator VoiceDelete(EachTimeDownLoadCtl eachTimeData_)
        {
            bool wait = true;
            WindowManager.boxOpenId42(
                "voiceDelete",
                PrideRia.StringManager.GetInstance().getString(12526),
                Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL") as GameObject,
                WindowManager.scrollType.kScroll03,
                null,
                () =>
                {
                    wait = false;
                    return;
                },
                null
            );

            yield return 0;

            GameObject body = WindowManager.bodyObject("voiceDelete");

            //ダウンロード済みのサイズを表示
            UILabel dlLabel = body.transform.FindChild("LabelS_DL_Txt").gameObject.GetComponent<UILabel>();
            dlLabel.text = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDeleteNow_Window);

            //ゲージ付近の文字
            GameObject warning = body.transform.FindChild("Ctrl_Gage/LabelS_DL_Warning").gameObject;
            // The warning label from the shared prefab is hidden, and the byte label is reused as
            // a file counter.
            warning.SetActive(false);
            UILabel delText = body.transform.FindChild("Ctrl_Gage/LabelS_DL1").gameObject.GetComponent<UILabel>();
            delText.text = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDelete);

            UILabel delFileCount = body.transform.FindChild("Ctrl_Gage/Label_Byte").gameObject.GetComponent<UILabel>();
            delFileCount.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDelete_File), 0, eachTimeData_.totalFileCount );

            //進捗具合を表示
            UISprite gage = body.transform.FindChild("Ctrl_Gage/Gage").gameObject.GetComponent<UISprite>();
            gage.fillAmount = 0;

            //進捗パーセントを表示
            UILabel parcent = body.transform.FindChild("Ctrl_Gage/Label_Percent").gameObject.GetComponent<UILabel>();
            parcent.text = "0%";

            //ダウンロード中の表示
            body.transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().Play("Downlording_Loop");
            body.transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            body.transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().Play("Star_Loop");
            body.transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

            yield return null;

            // Sleep is disabled before the two-second pause, and re-enabled only after the final
            // pause at the end of the deletion.
            UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
            yield return new WaitForSeconds(2);

            int completeCount = 0;
            float completeCountF = 0;
            // Storing the total as a float makes the division below floating point. For example,
            // 12 of 30 files gives 0.4 and shows 40%.
            float totalCountF = eachTimeData_.totalFileCount;


            // Categories not flagged for deletion, such as category 7 when only home and card were
            // chosen, are skipped with a log line.
            foreach (var pair in eachTimeData_.obj)
            {
                if (!pair.Value.deleteTarget)
                {
                    PrideRia.Sys.Log("skip:" + pair.Key);
                    continue;
                }
                for (int i = 0; i < pair.Value.path.Count; i++)
                {
                    PrideRia.Sys.Log("delete file name:" + System.IO.Path.GetFileNameWithoutExtension(pair.Value.path[i]));
                    // The cue is removed by the file name without its extension, before the file
                    // itself is deleted. File.Delete does not throw when the file is already
                    // absent.
                    SoundManager.removeCueList(System.IO.Path.GetFileNameWithoutExtension(pair.Value.path[i]));
                    System.IO.File.Delete(pair.Value.path[i]);

                    completeCount++;
                    completeCountF = completeCount;

                    delFileCount.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDelete_File), completeCount, eachTimeData_.totalFileCount);

                    //進捗ゲージ
                    float parF = completeCountF / totalCountF;

                    //100%超えるな
                    parF = 1 < parF ? 1 : parF;

                    //進捗パーセント
                    gage.fillAmount = parF;

                    int par = (int)(parF * 100);
                    parcent.text = par.ToString() + "%";

                    //10個ごとに画面を更新する
                    if (i % 10 == 0)
                    {
                        yield return 0;
                    }
                }
            }

            // The display is forced to full after the loop, then held for two seconds before sleep
            // is restored and the window closes.
            gage.fillAmount = 1;
            parcent.text = "100%";
            yield return new WaitForSeconds(2);

            UnityEngine.Screen.sleepTimeout = SleepTimeout.SystemSetting;
            WindowManager.close("voiceDelete");

            while (wait)
            {
                yield return 0;
            }

            bool deleteEndWait = true;


            //対象キャラのみではない
            //すべての語尾（ホーム・ライブ）削除しました
            WindowManager.boxOpenId02(
                "deleteEnd",
                PrideRia.StringManager.GetInstance().getString(12508), //ゲーム内で再生されるキャラクターボイスを削除しました（ス
                PrideRia.StringManager.GetInstance().getString(12019),
                WindowManager.scrollType.kScroll02,
                new Dictionary<int, Action>()
                {
                    { 
                        (1<<2),()=>{
                            WindowManager.close("deleteEnd");
                            return;
                        }
                    }
                },
                ()=>{
                    deleteEndWait = false;
                    return;
                },
                null
                );


 
            while(deleteEndWait)
            {
                yield return 0;
            }

            yield return 0;
        }
        #endregion
        
        #region 起動時ダウンロード窓
        /// <summary>
        /// 起動時ボイスダウンロード窓を表示
        /// </summary>
        /// <param name="endDelegate_">終了デリゲート</param>
        public static void openTitleVoiceDownloadConfirmation(Action<bool,bool> endDelegate_)
        {
            // endDelegate_ receives whether home voices and whether in-game voices should be
            // downloaded. Nothing is downloaded here; the caller acts on the two flags.
            _instance.StartCoroutine(_instance.OpenTitleVoiceDownloadConfirmation(endDelegate_));
        }

        /// <summary>
        /// 起動時ボイスダウンロード窓を表示
        /// </summary>
        /// <param name="endDelegate_">終了デリゲート</param>
        /// <returns></returns>
        private IEnumerator OpenTitleVoiceDownloadConfirmation(Action<bool,bool> endDelegate_)
        {
            bool homeStoryVoiceDl = false;
            bool ingameVoiceDl = false;

            bool selectVoice = false;
            bool cancell = false;
            bool loop = false;

            EachTimeDownLoadCtl eachTime = new EachTimeDownLoadCtl();

            LoadingCtlManager.nowLoadingLightDraw(true);
            // All the closures capture this one variable, which is reset before each request.
            // Characters are processed one after another, each waiting for its done callback.
            bool eachWait = true;
            foreach (KeyValuePair<ushort, List<string>> pair in ResourceManager.charaAnyVoiceList)
            {
                eachWait = true;
                // Home and in-game data for every character in charaAnyVoiceList is gathered into
                // one EachTimeDownLoadCtl, which the windows use to show total and per-category
                // sizes.
                ResourceManager.charaHomeAndIngameVoiceDataCreate(
                    pair.Key, eachTime,
                    () => {
                        eachWait = false;
                    }
                );
                while (eachWait)
                {
                    yield return 0;
                }
            }



            LoadingCtlManager.nowLoadingLightDraw(false);


            // Each pass resets cancell and selectVoice but not loop. If the selection window is
            // cancelled, loop becomes true and confirmation is skipped. Otherwise the confirm
            // window sets loop to repeat on no and stop on yes. For example, "all", then yes,
            // reports (true, true).
            do
            {
                cancell = false;
                selectVoice = false;

                // The first window sets both flags to true for download-all, sets only selectVoice
                // for choose, and sets nothing for later. Its values are written into the outer
                // variables through the callback.
                yield return StartCoroutine(OpenTitleVoiceDownloadWindow(eachTime, (homeStory_, ingame_, select_) => {
                    homeStoryVoiceDl = homeStory_;
                    ingameVoiceDl = ingame_;
                    selectVoice = select_;
                    }
                ));

                //ボイス選択はあり？
                if (selectVoice)
                {
                    yield return StartCoroutine(OpenVoiceSelectWindow(eachTime,
                        (homeStory_, ingame_, cancell_) =>
                        {
                            //キャンセルしたら最初の窓に戻る
                            bool retry = true;
                            homeStoryVoiceDl = homeStory_;
                            ingameVoiceDl = ingame_;
                            cancell = cancell_;
                            // retry is always true, so this sets loop equal to cancell: a cancel
                            // reopens the first window, and a download choice leaves the decision
                            // to the confirm window.
                            loop = (cancell == retry);
                        }
                    ));
                }

                //キャンセルしていたら飛ばす
                if (!cancell)
                {
                    // Confirmation also runs for the later choice with both flags false, in which
                    // case the window shows the no-download text.
                    yield return StartCoroutine(OpenVoiceDlCheckWindow(homeStoryVoiceDl, ingameVoiceDl,
                        (yesno_) =>
                        {
                            // yesNo true stops the loop and the current flags are reported. false
                            // restarts from the first window, which sets the flags afresh.
                            loop = (yesno_ ? false : true);
                        }
                    ));
                }

            } while (loop);

            // The collected data is released once, after the loop, and the reference is cleared
            // before the flags are reported.
            if (eachTime != null)
            {
                eachTime.release();
                eachTime = null;
            }

            endDelegate_(homeStoryVoiceDl, ingameVoiceDl);
            yield break;
        }




        /// <summary>
        /// タイトル画面で表示する、ボイスダウンロードのウィンドウ
        /// </summary>
        /// <param name="eachTime_">ダウンロードするデータ</param>
        /// <param name="endDelegate_">終了Delegate</param>
        private IEnumerator OpenTitleVoiceDownloadWindow(EachTimeDownLoadCtl eachTime_, Action<bool, bool, bool> endDelegate_)
        {
            bool wait = true;

            // The first start-up window has three buttons: download everything, choose categories,
            // and download later.
            WindowManager.boxOpenId42(
                "titleVoiceDl",
                PrideRia.StringManager.GetInstance().getString(12544),
                Resources.Load("Data/UI/Loading/Loading_LinkWinW_VoiceDl_Select") as GameObject,
                WindowManager.scrollType.kScroll03,
                null,
                () =>
                {
                    wait = false;
                    return;
                },
                null
            );

            yield return 0;

            GameObject body = WindowManager.bodyObject("titleVoiceDl");

            Action buttonAction = null;
            bool loop = true;
            bool homeStoryVoiceDl = false;
            bool ingameVoiceDl = false;
            bool selectVoice = false;

            string tmpButton00txt = null;

            GameObject button00 = body.transform.FindChild("Ctrl_All_Dl").gameObject;
            UILabel button00Label = button00.transform.FindChild("LabelS_All_Dl").gameObject.GetComponent<UILabel>();
            tmpButton00txt = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_01);
            // The download-everything label's format string gets the combined size of the
            // collected data in megabytes.
            button00Label.text = string.Format(tmpButton00txt, Util.byte2Mega(eachTime_.totalSize()));

            GameObject button01 = body.transform.FindChild("Ctrl_Select_Dl").gameObject;
            UILabel button01Label = button01.transform.FindChild("LabelS_Select_Dl").gameObject.GetComponent<UILabel>();
            button01Label.text = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_02);

            GameObject button02 = body.transform.FindChild("Ctrl_Not_Dl").gameObject;
            UILabel button02Label = button02.transform.FindChild("LabelS_Not_Dl").gameObject.GetComponent<UILabel>();
            button02Label.text = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_03);

            yield return 0;

            //全てDL
            button00.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    // Same single-pending-action pattern as VoiceSelect, except that a rejected
                    // click is logged here.
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            PrideRia.Sys.Log("全てDL", "yellow");
                            ResidentCueManager.clickPlay();
                            homeStoryVoiceDl = true;
                            ingameVoiceDl = true;
                            loop = false;
                            return;
                        };
                    }
                    else
                    {
                        PrideRia.Sys.Log("他ボタン処理中", "green");
                    }
                    return;
                }
            );

            //選んでDL
            button01.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        // Choosing leaves both download flags false and sets selectVoice, so the
                        // caller opens the category selection window next.
                        buttonAction = () =>
                        {
                            PrideRia.Sys.Log("選んでDL", "yellow");
                            ResidentCueManager.clickPlay();
                            selectVoice = true;
                            loop= false;
                            return;
                        };
                    }
                    else
                    {
                        PrideRia.Sys.Log("他ボタン処理中", "green");
                    }
                    return;
                }
            );

            //時間を置いてDL
            button02.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            // Later leaves all three results false, which the caller passes to the
                            // confirm window as a no-download choice.
                            PrideRia.Sys.Log("キャンセル", "yellow");
                            ResidentCueManager.clickPlay();
                            loop = false;
                            return;
                        };
                    }
                    else
                    {
                        PrideRia.Sys.Log("他ボタン処理中", "green");
                    }
                    return;
                }
            );



            while (loop)
            {
                if (buttonAction != null)
                {
                    buttonAction();
                    buttonAction = null;
                }
                yield return 0;
            }

            // This window is closed unconditionally once the loop ends, and the coroutine then
            // waits for its close callback before reporting.
            WindowManager.close("titleVoiceDl");

            while (wait)
            {
                yield return 0;
            }

            endDelegate_(homeStoryVoiceDl, ingameVoiceDl, selectVoice);

            yield break;
        }

        /// <summary>
        /// ボイスDL種類選択の窓を表示
        /// </summary>
        /// <param name="eachTime_">各種ボイスの情報</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        private IEnumerator OpenVoiceSelectWindow(EachTimeDownLoadCtl eachTime_, Action<bool, bool, bool> endDelegate_)
        {
            bool wait = true;
            // A two-category version of the selection window, with home and in-game rows only.
            // Results are reported as two booleans plus a cancel flag instead of raw bits.
            WindowManager.boxOpenId42(
                "voiceSelect",
                StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_TypeSelect_WindowTitle),
                Resources.Load("Data/UI/Loading/Loading_LinkWinW_VoiceDl_SelectType") as GameObject,
                WindowManager.scrollType.kScroll03,
                null,
                () =>
                {
                    wait = false;
                    return;
                },
                null
            );

            yield return 0;

            GameObject body = WindowManager.bodyObject("voiceSelect");

            yield return 0;

            //ボタン類
            GameObject cancellButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn03").gameObject;
            GameObject allSelectButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn02_0").gameObject;
            GameObject selectClearButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn02_1").gameObject;
            GameObject downloadButton = body.transform.FindChild("Ctrl_Btn/Ctrl_Btn01_0").gameObject;

            //ホームボイス
            GameObject homeInfo = body.transform.FindChild("Ctrl_HomeInfo/Ctrl_Radio/Btn_Radio").gameObject;
            UISprite homeSprite = homeInfo.GetComponent<UISprite>();
            UILabel homeDataSizeLabel = body.transform.FindChild("Ctrl_HomeInfo/LabelS_Home").gameObject.GetComponent<UILabel>();
            string homeTmp = string.Format(homeDataSizeLabel.text, Util.byte2Mega(eachTime_.category(6).totalSize));
            homeDataSizeLabel.text = homeTmp;

            //ゲームボイス
            GameObject ingameInfo = body.transform.FindChild("Ctrl_LiveInfo/Ctrl_Radio/Btn_Radio").gameObject;
            UISprite ingameSprite = ingameInfo.GetComponent<UISprite>();
            UILabel ingameDataSizeLabel = body.transform.FindChild("Ctrl_LiveInfo/LabelS_Live").gameObject.GetComponent<UILabel>();
            string ingameTmp = string.Format(ingameDataSizeLabel.text, Util.byte2Mega(eachTime_.category(7).totalSize));
            ingameDataSizeLabel.text = ingameTmp;

            PrideRia.WidgetColorContainerMaster downloadColor = downloadButton.GetComponent<PrideRia.WidgetColorContainerMaster>();
            BoxCollider downloadCllider = downloadButton.GetComponent<BoxCollider>();

            bool loop = true;
            byte buttonSts = 0;
            Action buttonAction = null;

            yield return 0;

            bool homeStoryVoiceDl = false;
            bool ingameVoiceDl = false;
            bool cancell = false;

            Action selectCtl = () =>
            {
                // With only the home and live bits available here, 0x3 is the full selection that
                // swaps select-all for clear.
                if (buttonSts == 0x3)
                {
                    selectClearButton.SetActive(true);
                    allSelectButton.SetActive(false);
                }
                else
                {
                    selectClearButton.SetActive(false);
                    allSelectButton.SetActive(true);
                }
                return;
            };

            // The download button is enabled only while at least one of the two bits is set, and
            // is greyed out with its collider off otherwise.
            Action deleteCtl = () =>
            {
                if (buttonSts > 0)
                {
                    downloadColor.ApplyColorIndex = 0;
                    downloadCllider.enabled = true;
                }
                else
                {
                    downloadColor.ApplyColorIndex = 1;
                    downloadCllider.enabled = false;
                }
                return;
            };

            Action<UISprite, byte> buttonCtl = (sprite_, keyDef_) =>
            {
                buttonSts ^= keyDef_;
                if ((buttonSts & keyDef_) != 0)
                {
                    sprite_.spriteName = "Loading_RadioBtn_1";
                }
                else
                {
                    sprite_.spriteName = "Loading_RadioBtn_0";
                }
                selectCtl();
                deleteCtl();
                return;
            };

            Action<UISprite, byte> buttonON = (sprite_, keyDef_) =>
            {
                buttonSts |= keyDef_;
                sprite_.spriteName = "Loading_RadioBtn_1";
                return;
            };

            Action<UISprite, byte> buttonOFF = (sprite_, keyDef_) =>
            {
                buttonSts &= (byte)(keyDef_ ^ 0xff);
                sprite_.spriteName = "Loading_RadioBtn_0";
                return;
            };

            //ボタンアクションのセットアップ
            cancellButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            // Cancel still reports the current selection bits as booleans, but the
                            // caller treats cancell as a request to go back to the first window.
                            cancell = true;
                            loop = false;
                            return;
                        };
                    }
                    return;
                }
            );

            allSelectButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            // Select-all here sets only the home and live bits, giving 3, which
                            // matches the check in selectCtl.
                            buttonON(homeSprite, _kHomeButtonBit);
                            buttonON(ingameSprite, _kLiveButtonBit);

                            selectCtl();
                            deleteCtl();
                            return;
                        };
                    }
                    return;
                }
            );

            selectClearButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            buttonOFF(homeSprite, _kHomeButtonBit);
                            buttonOFF(ingameSprite, _kLiveButtonBit);

                            selectCtl();
                            deleteCtl();
                            return;
                        };
                    }
                    return;
                }
            );

            //ダウンロードボタン
            downloadButton.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            cancell = false;
                            loop = false;
                            return;
                        };
                    }
                    return;
                }
            );


            //ホームヴォイスON／OFF
            homeInfo.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            buttonCtl(homeSprite, _kHomeButtonBit);
                            return;
                        };
                    }
                    return;
                }
            );

            ingameInfo.AddComponent<Scenes.Menu.MenuButtonClickAction>().clickAction(
                () =>
                {
                    if (null == buttonAction)
                    {
                        buttonAction = () =>
                        {
                            ResidentCueManager.clickPlay();
                            buttonCtl(ingameSprite, _kLiveButtonBit);
                            return;
                        };
                    }
                    return;
                }
            );

            // The initial call disables the download button because no bit is set yet.
            deleteCtl();

            while (loop)
            {
                if (buttonAction != null)
                {
                    buttonAction();
                    buttonAction = null;
                }
                yield return 0;
            }

            if (wait)
            {
                WindowManager.close("voiceSelect");
                while (wait)
                {
                    yield return 0;
                }
            }

            yield return 0;

            // Bits become the two flags. For example, buttonSts 2 gives home false and in-game
            // true, and buttonSts 3 gives both true.
            homeStoryVoiceDl = ((buttonSts & _kHomeButtonBit) == 0 ? false : true);
            ingameVoiceDl = ((buttonSts & _kLiveButtonBit) == 0 ? false : true);

            endDelegate_(homeStoryVoiceDl, ingameVoiceDl, cancell);
            yield break;
        }

        /// <summary>
        /// 全て選択されたかチェックする窓を表示
        /// </summary>
        /// <param name="homeStoryDl_">ホームボイスをダウンロードするか</param>
        /// <param name="ingameDl_">ゲームボイスをダウンロードするか</param>
        /// <param name="endDelegate_">終了デリゲート</param>
        /// <returns></returns>
        private IEnumerator OpenVoiceDlCheckWindow(bool homeStoryDl_, bool ingameDl_, Action<bool> endDelegate_)
        {
            string bodyString = null;
            // Both flags pick one text, exactly one flag formats a shared template with the chosen
            // category's string, and neither picks the no-download text. The comparison with true
            // is the same as testing ingameDl_ itself.
            if (homeStoryDl_ && ingameDl_ == true)
            {
                bodyString = PrideRia.StringManager.GetInstance().getString(12065); //ゲーム内で再生されるキャラクターボイス(カードストーリー含む)をダウンロードしますか?
            }
            else if (homeStoryDl_ || ingameDl_)
            {
                string tmpString = null;
                // Home is checked first, but this branch only runs when exactly one flag is set,
                // so only one string is ever chosen.
                if (homeStoryDl_) tmpString = PrideRia.StringManager.GetInstance().getString(11511);
                else if (ingameDl_) tmpString = PrideRia.StringManager.GetInstance().getString(11512);

                bodyString = string.Format(PrideRia.StringManager.GetInstance().getString(12066 ), tmpString);
            }
            else
            {
                bodyString = PrideRia.StringManager.GetInstance().getString(12064);                
            }

            bool deleteEndWait = true;
            // yesNo starts false, so a close without either button handler counts as no, and the
            // start-up flow loops again.
            bool yesNo = false;

            WindowManager.boxOpenId12(
                "checkEnd",
                PrideRia.StringManager.GetInstance().getString(12504),
                bodyString,
                WindowManager.scrollType.kScroll02,
                new Dictionary<int, Action>()
                {
                    { 
                        (1<<3),()=>{
                            // The 1<<3 handler answers yes and the 1<<4 handler answers no. Both
                            // close the window, and its close callback then ends the wait.
                            yesNo = true;
                            WindowManager.close("checkEnd");
                            return;
                        }
                    },
                     { 
                        (1<<4),()=>{
                            yesNo = false;
                            WindowManager.close("checkEnd");
                            return;
                        }
                    }
                },
                () => {
                    deleteEndWait = false;
                    return;
                },
                null
                );



            while (deleteEndWait)
            {
                yield return 0;
            }


            // The answer is reported only after the close callback has fired, so the caller's next
            // window never overlaps this one.
            endDelegate_(yesNo);
            yield break;
        }

        #endregion

        private struct StructResponse
        {
            public string sts;
        }
    }
}
