/*
 * Runs a debug menu scene. From it a tester can open the title, menu, in-game, tutorial and story
 * scenes, view device details, trigger SNS shares, and delete local save, cache, list and resource
 * files. subActive runs first as a coroutine: it loads string categories, builds the song,
 * difficulty, stage, character and story-type tables, gives fontless labels a default font, and
 * sets the starting panel visibility. subUpdateStart then fills the title and device labels and
 * registers click handlers on the buttons. These handlers share the selection indexes held in
 * fields and switch panels by turning GameObjects on and off. Scene changes go through
 * moveNextScene, after AppManager.isDebugStart and any story or in-game data the next scene reads
 * have been set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;
using System;

namespace Scenes.DebugRoot
{
    /// <summary>
    /// Fills the framework hooks. subActive is the coroutine that prepares data and panels.
    /// subUpdateStart wires the buttons, and its handlers read state that subActive set up, so it
    /// depends on subActive having run. subAwake, subStart, subUpdate and subDestroy are empty.
    /// </summary>
    public sealed class DebugRoot : IchuFramework
    {
        /// <summary>
        /// Pattern for a character-name string ID. SetCharName fills it with the current character
        /// key, padded to two digits by Util.padInt2Str, and parses the result as a uint to pass to
        /// StringIchuManager.getString.
        /// </summary>
        private const string _kChrNumStr = "10{0}001";
        /// <summary>
        /// Highest rarity in the skill-voice check. The rarity arrows cycle _chrRare through the
        /// inclusive range 3 to 8 and wrap at both ends.
        /// </summary>
        private const int _kChrRareLimit = 8;
        /// <summary>
        /// Lowest rarity in the cycle. A character change also resets the rarity to this value
        /// before the card list is rebuilt.
        /// </summary>
        private const int _kChrRareMin = 3;

        /// <summary>
        /// Background texture. subActive sets its depth during setup and leaves it at 0.
        /// </summary>
        public UITexture m_bgTexture;                                  //!< 背景テクスチャ

        //--------------------------
        //	セレクトルート
        //--------------------------
        public GameObject m_selectRoot;                                // セレクトルート.

        //--------------------------
        // タイトル
        //--------------------------
        public GameObject m_iChu;                                      // iチュウ文字.

        //--------------------------
        // 各画面に遷移する用
        //--------------------------
        public GameObject m_appStart;                                  // アプリ.
        public GameObject m_advStart;                                  // アドベンチャー.
        public GameObject m_ingameStart;                               // ゲーム.
        public GameObject m_menuStart;                                 // メニュー.

        //---------------------------
        // その他遷移
        //---------------------------
        public GameObject m_etc;                                       // その他

        //---------------------------
        // ターゲットファイルのurlくっつけ
        //---------------------------
        public GameObject m_bId;                                       // バックアップid.

        //--------------------------
        // リソースの一気にDL
        //--------------------------
        public GameObject m_resourceDL;                                // リソースDL.

        //--------------------------
        // アイチュウアプリ 通信環境切り替え
        //--------------------------
        public GameObject m_comType;                                   // 通信タイプ.

        //--------------------------
        // タイトルの処理を飛ばす
        //--------------------------
        public GameObject m_titleCallTest;                             // タイトルの処理を飛ばす.

        //--------------------------
        // stringの出力先切り替え
        //--------------------------
        public GameObject m_stringType;                                // stringのDL切り替え.

        //--------------------------
        //  アイチュウアプリ ステージ切り替え
        //--------------------------
        public GameObject m_stageType;                                 // ステージ切り替え.

        //--------------------------
        // チェック
        //--------------------------
        public GameObject m_checkSceneStart;                           // チェック画面へ.

        //--------------------------
        // ダウンロード
        //--------------------------
        public GameObject m_DL;                                        //!< dl.
        /// <summary>
        /// Progress node placed next to the download object. Nothing in this class reads it.
        /// </summary>
        public GameObject m_PAR;                                       //!< 進捗ノード.

        //--------------------------
        //  その他
        //--------------------------
        public GameObject m_etcRoot;                                   // その他のルート.
        //--------------------------
        // メール
        //--------------------------
        public GameObject m_mail;                                      // メール

        //--------------------------
        // その他のルート
        //--------------------------
        public GameObject m_systemInfo;                                // 端末情報.

        //--------------------------
        // 通信テスト
        //--------------------------
        public GameObject m_downLoad;                                  // 通信テスト.

        //--------------------------
        // SNS共有
        //--------------------------
        public GameObject m_share00;                                   // SNS共有（スカウト）.
        public GameObject m_share01;                                   // SNS共有（ランキング）.
        public GameObject m_share02;                                   // SNS共有（インゲームリザルト）.

        //--------------------------
        // セーブデータ削除
        //--------------------------
        public GameObject m_saveDel;                                   // セーブデータ削除.

        //--------------------------
        // キャッシュ削除
        //--------------------------
        public GameObject m_cacheDel;                                  // キャッシュ削除.

        //--------------------------
        // リスト削除
        //--------------------------
        public GameObject m_listDel;                                   // リスト削除.

        //--------------------------
        // リソース削除
        //--------------------------
        public GameObject m_resourceDel;                               // リソース削除.

        //--------------------------
        // その他のルートに戻る
        //--------------------------
        public GameObject m_etcReturn;                                 // その他ルートに戻る.

        //--------------------------
        // 端末情報ページ
        //--------------------------
        public GameObject m_infoPage;                                  // 端末情報ページ.
        public GameObject m_osName;                                    // ハードウェア.
        public GameObject m_deviceName;                                // デバイス.
        public GameObject m_sRam;                                      // システムメモリ.
        public GameObject m_vRam;                                      // ビデオメモリ.

        //--------------------------
        // 端末情報ページから戻る
        //--------------------------
        public GameObject m_infoReturn;                                // 端末情報ページから戻る.

        //--------------------------
        // インゲーム用テスト
        //--------------------------
        public GameObject m_songTest;                                  //!< インゲーム用テスト.
        //--------------------------
        // インゲーム用----戻る
        //--------------------------
        public GameObject m_songReturn;                                //!< ゲームへ戻る.
        //--------------------------
        // インゲーム用----カーソル左
        //--------------------------
        public GameObject m_songCurL;                                  //!< 曲選択カーソル左.
        //--------------------------
        // インゲーム用----カーソル右
        //--------------------------
        public GameObject m_songCurR;                                  //!< 曲選択カーソル右.
        //--------------------------
        // インゲーム用----難易度カーソル左
        //--------------------------
        public GameObject m_diffCurL;                                  //!< 難易度選択カーソル左.
        //--------------------------
        // インゲーム用----難易度カーソル右
        //--------------------------
        public GameObject m_diffCurR;                                  //!< 難易度選択カーソル右.
        //--------------------------
        // インゲーム用----ステージ
        //--------------------------
        public GameObject m_stageCurL;                                 //!< ステージ左.
        public GameObject m_stageCurR;                                 //!< ステージ右.
        //--------------------------
        // インゲーム用----再生ボタン
        //--------------------------
        public GameObject m_play;                                      //!< 曲を流す.
        /// <summary>
        /// Tutorial button. Its handler needs DataManager.basicInfoData, like the play button does.
        /// </summary>
        public GameObject m_tutorial;

        //--------------------------
        // インゲーム用----データのパス
        //--------------------------
        public UILabel songLabel;                                      //!< 選択した曲名.
        public UILabel diffLabel;                                      //!< 選択した難易度.
        public UILabel stageLabel;                                     //!< 選択したステージ.
        /// <summary>
        /// Text asset whose contents are put in brackets after the fixed build text in the title
        /// label, in subUpdateStart.
        /// </summary>
        public TextAsset m_version;                                    //!< VERSIONファイル.

        /// <summary>
        /// Song selection for the in-game test. The song cursor buttons step it with back and next,
        /// and the song label shows the current entry's name after each step.
        /// </summary>
        private listData<songData> _songData = null;
        /// <summary>
        /// Difficulty selection, stepped by the difficulty cursors. It holds the four entries built
        /// in subActive.
        /// </summary>
        private listData<diffData> _diffData = null;
        /// <summary>
        /// Stage selection, stepped by the stage cursors. It holds the six stage entries built in
        /// subActive.
        /// </summary>
        private listData<stageData> _stageData = null;

        /// <summary>
        /// Root folder for the cache, list and resource deletions. subActive sets it to
        /// Application.persistentDataPath, so any value set before that is replaced.
        /// </summary>
        public string _filePath;

        //--------------------------
        // 通信関係切り替えフラグ
        //--------------------------
        private bool _comFlg;
        //--------------------------
        // String種類切り替え
        //--------------------------
        private int _stringType;

        //--------------------------
        // true: 処理中
        //--------------------------
        private bool _wait;

        //--------------------------
        // スキルボイステスト----データ
        //--------------------------
        public GameObject m_ingameDebugMode;            // スキルボイスチェック用デバッグモード.
        public GameObject m_ingameDebugSelect;          // スキルボイスチェック用デバッグセレクト.
        public GameObject m_ingameDebug;                // スキルボイスチェック用デバッグ切り替え.
        public GameObject m_ingameDebugText;            // スキルボイスチェック用デバッグ切り替え反映用テキスト.
        public GameObject m_ingameDebugJudgeMode;       // スキルボイスチェック用デバッグ判定モード.
        public GameObject m_ingameDebugJudgeModeText;   // スキルボイスチェック用デバッグ判定モード反映用テキスト.
        public GameObject m_ingameDebugJumpMode;        // スキルボイスチェック用デバッグジャンプモード.
        public GameObject m_ingameDebugJumpModeText;    // スキルボイスチェック用デバッグジャンプモード反映用テキスト.
        public GameObject m_ingameDebugSkillMode;       // スキルボイスチェック用デバッグスキル発動モード.
        public GameObject m_ingameDebugSkillModeText;   // スキルボイスチェック用デバッグスキル発動モード反映用テキスト.
        public GameObject m_ingameDebugSkillVoiceArrowLeft;     // スキルボイスチェック用デバッグキャラ名矢印左.
        public GameObject m_ingameDebugSkillVoiceArrowRight;    // スキルボイスチェック用デバッグキャラ名矢印右.
        public GameObject m_ingameDebugSkillVoiceText;  // スキルボイスチェック用デバッグキャラ名反映用テキスト.
        public GameObject m_ingameDebugSkillVoice1;     // スキルボイスチェック用デバッグスキルボイス再生用ボタン1.
        public GameObject m_ingameDebugSkillVoice2;     // スキルボイスチェック用デバッグスキルボイス再生用ボタン2.
        public GameObject m_ingameDebugSkillVoice3;     // スキルボイスチェック用デバッグスキルボイス再生用ボタン3.
        public GameObject m_ingameDebugSkillVoiceRareArrowLeft;     // スキルボイスチェック用デバッグカードレアリティ矢印左.
        public GameObject m_ingameDebugSkillVoiceRareArrowRight;    // スキルボイスチェック用デバッグカードレアリティ矢印右.
        public GameObject m_ingameDebugSkillVoiceRareText;  // スキルボイスチェック用デバッグカードレアリティ反映用テキスト.
        public GameObject m_ingameDebugSkillVoiceNameArrowLeft;     // スキルボイスチェック用デバッグカード名矢印左.
        public GameObject m_ingameDebugSkillVoiceNameArrowRight;    // スキルボイスチェック用デバッグカード名矢印右.
        public GameObject m_ingameDebugSkillVoiceNameText;  // スキルボイスチェック用デバッグカード名反映用テキスト.
        public GameObject m_ingameDebugReturn;          // スキルボイスチェック用デバッグ戻る.
        public GameObject m_ingameDebugAutoMode;            // 全任せくんチェック用デバッグモード.
        public GameObject m_ingameDebugAutoModeText;        // 全任せくんチェック用デバッグ切り替え反映用テキスト.
        private bool _debugSwitch;                      // スキルボイスチェック用デバッグ切り替え.
        private bool _fileStart;                        // 歌詞ファイルのデータ.
        /// <summary>
        /// Position in _chrKeyList of the character whose skill voices are being checked. The
        /// character arrows wrap it between 0 and _chrIdxLimit.
        /// </summary>
        private int _chrIdx;                            // キャラ選択用インデックス.
        /// <summary>
        /// Highest valid _chrIdx, inclusive. The right arrow wraps back to 0 when _chrIdx equals
        /// this value.
        /// </summary>
        private int _chrIdxLimit;                       // キャラ選択用インデックスの上限.
        private int _chrRare;                           // カードのレアリティ用.
        /// <summary>
        /// Position of the selected card within the list for the current character and rarity. It
        /// goes back to 0 whenever the character or rarity changes.
        /// </summary>
        private int _chrNameIdx;                        // カード選択用インデックス.
        /// <summary>
        /// Highest valid _chrNameIdx, set to the card count minus one. When it is 0 only one card
        /// exists, so the card arrows are hidden.
        /// </summary>
        private int _chrNameLimit;                      // カード選択用インデックスの上限.
        /// <summary>
        /// Character keys that _chrIdx indexes. Each key selects an entry in _chrList and is padded
        /// into _kChrNumStr to build the name string ID.
        /// </summary>
        private List<int> _chrKeyList;                  // キャラIDデータ.
        /// <summary>
        /// Character name string IDs.
        /// </summary>
        private List<uint> _chrKeyNameList;             // キャラ名データ.
        /// <summary>
        /// Maps a card-name string ID from _chrList to the card ID that
        /// DataManager.cardIdToInGameSkillVoice takes.
        /// </summary>
        private Dictionary<uint, ushort> _chrCardIdList;// カード名とカードID.
        /// <summary>
        /// Nested lookup: character key, then rarity, then a list of card-name string IDs. Both act
        /// and SetCardName index it as _chrList[_chrKeyList[_chrIdx]][_chrRare].
        /// </summary>
        private Dictionary<int, Dictionary<int, List<uint>>> _chrList;    // カード名リスト.
        /// <summary>
        /// Skill voice entries for the selected card, returned by DataManager. SetCardName replaces
        /// this list each time it runs.
        /// </summary>
        private List<global::Common.Data.Client.PlayVoiceData> _voiceDataList;    // ボイス再生用リスト.
        /// <summary>
        /// Cue sheets for the selected card's voices, filled in step with _voiceCueNameList. Index
        /// i of both lists describes the same voice, and the three play buttons use indexes 0, 1
        /// and 2.
        /// </summary>
        private List<CueSheet> _voiceList;              // CueSheetのパスリスト.
        /// <summary>
        /// Cue names that pair with _voiceList by index. A name is added only after its sheet has
        /// been added, so the two lists stay the same length.
        /// </summary>
        private List<string> _voiceCueNameList;         // Cueの名前リスト.
        /// <summary>
        /// Number of voice entries returned for the current card. This can exceed the number of
        /// cues added, because entries with no registered sheet and no path are skipped.
        /// </summary>
        private int _voiceCount;

        //--------------------------
        // Advテスト----データ
        //--------------------------
        public GameObject m_advTest;                    // アドベンチャーテスト.
        //--------------------------
        // Advテスト----戻る
        //--------------------------
        public GameObject m_advReturn;                  // アドベンチャーの戻るボタン.
        //--------------------------
        // Advテスト----タイプカーソル左
        //--------------------------
        public GameObject m_typeCurL;                   // タイプ左.
        //--------------------------
        // Advテスト----タイプカーソル右
        //--------------------------
        public GameObject m_typeCurR;                   // タイプ右.
        //--------------------------
        // Advテスト----キャラクターカーソル左
        //--------------------------
        public GameObject m_charCurL;                   // キャラクター左.
        //--------------------------
        // Advテスト----キャラクターカーソル右
        //--------------------------
        public GameObject m_charCurR;                   // キャラクター右.
        //--------------------------
        // Advテスト----チャプターカーソル左
        //--------------------------
        public GameObject m_chapterCurL;                // チャプター左.
        //--------------------------
        // Advテスト----チャプターカーソル右
        //--------------------------
        public GameObject m_chapterCurR;                // チャプター右.
        //--------------------------
        // Advテスト----ストーリーカーソル左
        //--------------------------
        public GameObject m_storyCurL;                  // ストーリー左.
        //--------------------------
        // Advテスト----ストーリーカーソル右
        //--------------------------
        public GameObject m_storyCurR;                  // ストーリー右.
        //--------------------------
        // Advテスト----プレイボタン
        //--------------------------
        public GameObject m_advPlay;                    // アドベンチャー再生ボタン.

        //--------------------------
        // Advテスト----データのパス
        //--------------------------
        public UILabel typeLabel;                       // 選択したタイプ.
        public UILabel charLabel;                       // 選択したキャラクター.
        public UILabel chapterLabel;                    // 選択したチャプター.
        public UILabel storyLabel;                      // 選択したストーリー.

        /// <summary>
        /// Story target table built in subActive. Index 0 holds ID 0, indexes 1 to 27 hold IDs 1 to
        /// 27, and indexes 28 to 54 hold IDs 201 to 227, so Count is 55. Index 27 is the last entry
        /// below the 200 range, which is why the chapter and story rules compare _advChara with 27.
        /// </summary>
        private List<charaData> _charaList;             // キャラクターIDカウント.
        /// <summary>
        /// Story type names. _advType indexes this list, and the story start data receives _advType
        /// + 1.
        /// </summary>
        private List<string> _typeList;                 // タイプリストカウント.
        /// <summary>
        /// Selected story type, from 0 to 2. Types 0 and 2 pin the character to index 0; type 1
        /// lets the character cursors move from index 1 upward.
        /// </summary>
        private int _advType;                           // タイプカウント.
        /// <summary>
        /// Index into _charaList, not a character ID. The play button converts it to an ID through
        /// _charaID.
        /// </summary>
        private int _advChara;                          // キャラクターカウント.
        /// <summary>
        /// Selected chapter, up to CHAPTER_MAX. It may be 0 only while _advChara is below 27, and a
        /// chapter of 0 forces the story to 1.
        /// </summary>
        private int _advChapterCnt;                     // チャプターカウント.
        /// <summary>
        /// Selected story number, starting at 1. Its upper bound is STORY_MAX, or EVENTSTORY_MAX
        /// when _advType is 2, and it is forced to 1 when the chapter is 0 or _advChara is at least
        /// 27.
        /// </summary>
        private int _advStoryCnt;                       // ストーリーカウント.

        /// <summary>
        /// The chapter cursors wrap between this value and the minimum chapter. Example: with the
        /// chapter at 99, pressing right goes to 0 for a character index below 27, or to 1
        /// otherwise.
        /// </summary>
        private const int CHAPTER_MAX = 99;             // チャプター最大数.
        /// <summary>
        /// Story count for the main and romance types, so their stories cycle 1, 2, 3.
        /// </summary>
        private const int STORY_MAX = 3;                // ストーリー最大数.
        /// <summary>
        /// Story count for the event type (_advType 2), so its stories cycle 1 to 5.
        /// </summary>
        private const int EVENTSTORY_MAX = 5;           // イベントストーリー最大数.

        /// <summary>
        /// No work is done at awake. All setup is in subActive.
        /// </summary>
        protected override void subAwake()
        {

        }

        /// <summary>
        /// Empty. Button wiring happens in subUpdateStart, not here.
        /// </summary>
        protected override void subStart()
        {

        }

        /// <summary>
        /// サブ初期化
        /// </summary>
        protected override System.Collections.IEnumerator subActive()
        {
            // Loads the string categories that the labels and lookups below need: music, character
            // names, common menu text and card names. SetCharName and SetCardName call getString
            // on the ChrName and CardName IDs.
            Scenes.Common.StringIchuManager.loadCategory(LSE.enCategory.Music);
            Scenes.Common.StringIchuManager.loadCategory(LSE.enCategory.ChrName);
            Scenes.Common.StringIchuManager.loadCategory(LSE.enCategory.MenuCommon);
            Scenes.Common.StringIchuManager.loadCategory(LSE.enCategory.CardName);

            // Fixed test tables. Each list is wrapped in a listData below, and the labels show
            // each wrapper's getData().name, so these display names are what the cursors show.
            List<songData> song = new List<songData>();
            song.Add(new songData(1, 31, 100101, "music_001_", "music_006_", "dance_001"));
            song.Add(new songData(14, 34, 101401, "music_004_", "music_009_", "dance_014"));
            song.Add(new songData(28, 35, 102801, "music_005_", "music_010_", "dance_028"));
            List<diffData> diff = new List<diffData>();
            diff.Add(new diffData(1, "イージー"));
            diff.Add(new diffData(2, "ノーマル"));
            diff.Add(new diffData(3, "ハード"));
            diff.Add(new diffData(4, "エキスパート"));
            List<stageData> stage = new List<stageData>();
            stage.Add(new stageData(60, "ドーム"));
            stage.Add(new stageData(10, "教室"));
            stage.Add(new stageData(20, "体育館"));
            stage.Add(new stageData(30, "橋上"));
            stage.Add(new stageData(40, "屋内"));
            stage.Add(new stageData(50, "野外"));


            // Gathers every UILabel on this object, its children and its parents.
            // GetComponentsInChildren and GetComponentsInParent also return components on this
            // object itself, so a label can appear more than once; setting its font again does no
            // harm.
            var _list = new List<UILabel>(this.gameObject.GetComponents<UILabel>());
            _list.AddRange(new List<UILabel>(this.gameObject.GetComponentsInChildren<UILabel>()));
            _list.AddRange(new List<UILabel>(this.gameObject.GetComponentsInParent<UILabel>()));

            // Only labels with no bitmap font get the shared default font. Labels that already
            // have a font keep it.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i].bitmapFont == null)
                {
                    _list[i].bitmapFont = Scenes.Common.ResourceManager.iChuFont01;
                }
            }

            // The listData wrappers must exist before the labels below read getData, and before
            // any cursor handler calls back or next.
            _songData = new listData<songData>(song);
            _diffData = new listData<diffData>(diff);
            _stageData = new listData<stageData>(stage);

            // Writes the backup ID to the log, then shows an ID from the same Info.createBackupID
            // call on the backup ID label.
            PrideRia.Sys.Log("backUPid:" + Scenes.Common.Info.createBackupID());

            // The backup ID label is the text component on m_bId itself.
            m_bId.GetComponent<UILabel>().text = Common.Info.createBackupID();

            this.songLabel.text = this._songData.getData().name;
            this.diffLabel.text = this._diffData.getData().name;
            this.stageLabel.text = this._stageData.getData().name;

            // The depth is first raised to 80 and set to 0 again further down in this same method,
            // before the first yield, so only the value 0 is in effect once setup finishes.
            this.m_bgTexture.depth = 80;

            // Starting panel state: the top select menu is visible, and the "other", device-info
            // and in-game test panels are hidden. The panel handlers toggle these same objects to
            // move between panels.
            this.m_selectRoot.SetActive(true);

            this.m_etcRoot.SetActive(false);
            this.m_infoPage.SetActive(false);

            this.m_songTest.SetActive(false);

            this.m_bgTexture.depth = 0;

            // Resets the state flags on every activation. _wait left false lets the app-start and
            // string buttons proceed.
            this._comFlg = false;
            this._stringType = 0;
            this._wait = false;

            // The stage switch button starts hidden.
            this.m_stageType.SetActive(false);

            // Entry 0 (ID 0) stands for the story types with no character choice. The loop then
            // adds IDs 1 to 27 on the first pass and 201 to 227 on the second, 54 more entries in
            // all.
            _charaList = new List<charaData>();
            _charaList.Add(new charaData(0));
            // The outer loop runs twice: pass 0 adds i as is, and pass 1 adds i + 200. Because the
            // inner bound is exclusive, i runs from 1 to 27.
            for (uint j = 0; j < 2; j++)
            {
                for (uint i = 1; i < 28; i++)
                {
                    if (j == 0)
                    {
                        _charaList.Add(new charaData(i));
                    }
                    else
                    {
                        _charaList.Add(new charaData(i + 200));
                    }
                }
            }
            // Order matters: _advType 0, 1 and 2 index these names, and _advType 2 is the event
            // type with the larger story count.
            _typeList = new List<string>();
            _typeList.Add("メインストーリー");
            _typeList.Add("恋愛ストーリー");
            _typeList.Add("イベントストーリー");

            this.m_advTest.SetActive(false);

            // Initial story selection is type 0, character index 1, chapter 1, story 1. The type
            // cursors later pin the character to 0 for types 0 and 2.
            this._advType = 0;
            this._advChara = 1;
            this._advChapterCnt = 1;
            this._advStoryCnt = 1;

            // Every file deletion that uses _filePath reads this folder.
            this._filePath = Application.persistentDataPath;

            // The skill-voice debug selector starts hidden.
            this.m_ingameDebugSelect.SetActive(false);

            // Hides the loading indicator and ends the tips display, then yields once so the
            // framework coroutine finishes after setup.
            LoadingCtlManager.nowLoadingDraw(false);
            LoadingCtlManager.tipsEnd();
            yield return 0;
        }

        /// <summary>
        /// Fills the labels, then registers the click handlers. Each handler is a closure over this
        /// instance, so it reads the field values at click time, not the values at registration.
        /// </summary>
        protected override void subUpdateStart()
        {

            //---------------
            // タイトル
            //---------------
            this.m_iChu.GetComponent<UILabel>().text = "iChu β版 ver 0.26.4(" + this.m_version.text + ")";

            //---------------
            // アップデート
            //---------------
            this.m_osName.GetComponent<UILabel>().text = "OS:" + Info.osVersion;
            // Device details shown on the info page, taken from Info. Memory values get an "(MB)"
            // suffix.
            this.m_deviceName.GetComponent<UILabel>().text = "device:" + Info.deviceModel;
            this.m_sRam.GetComponent<UILabel>().text = "systemRAM:" + Info.systemMemory + "(MB)";
            this.m_vRam.GetComponent<UILabel>().text = "VRAM:" + Info.graphicsMemory + "(MB)";

            //---------------
            // アプリ
            //---------------
            this.m_appStart.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Only leaves for the title while nothing is in progress. isDebugStart is cleared
                // so the normal flow runs, and the fade goes to white.
                if (!this._wait)
                {
                    AppManager.isDebugStart = false;
                    this.moveNextScene("Title").fadeIsWhite();
                }
            });

            //---------------
            // アドベンチャー遷移
            //---------------
            this.m_advStart.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Opens the story test panel by hiding the select, other and info panels and the
                // in-game test panel. Only m_advTest remains active.
                this.m_selectRoot.SetActive(false);
                this.m_etcRoot.SetActive(false);
                this.m_infoPage.SetActive(false);

                this.m_advTest.SetActive(true);

                this.m_songTest.SetActive(false);
            });

            //---------------
            // インゲーム遷移
            //---------------
            this.m_ingameStart.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Opens the in-game test panel. It uses the same hide pattern as the story panel
                // but leaves m_songTest active instead.
                this.m_selectRoot.SetActive(false);
                this.m_etcRoot.SetActive(false);
                this.m_infoPage.SetActive(false);

                this.m_advTest.SetActive(false);

                this.m_songTest.SetActive(true);
            });

            //---------------
            // メニュー遷移
            //---------------
            this.m_menuStart.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Goes to the menu scene with isDebugStart cleared, without a fade setting.
                AppManager.isDebugStart = false;
                this.moveNextScene("MenuCmn");
            });

            //---------------
            // その他
            //---------------
            this.m_etc.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Switches from the top select menu to the "other" menu. The return button
                // reverses both toggles.
                this.m_etcRoot.SetActive(true);
                this.m_selectRoot.SetActive(false);
            });

            //---------------
            // リソースの一括DL
            //---------------
            this.m_resourceDL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Looks up the AllocMem component on the GameObject named "Common" and flips its
                // show flag on each click.
                AllocMem dm = GameObject.Find("Common").GetComponent<AllocMem>();
                if (dm.show)
                {
                    dm.show = false;
                }
                else
                {
                    dm.show = true;
                }
            });

            //---------------
            // 通信環境を切り替え
            //---------------
            this.m_comType.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Toggles AppManager.debugComType between 0 and 1 and updates the button label to
                // match. Any value other than 0 is treated as the second case and set back to 0.
                UILabel label = this.m_comType.GetComponent<UILabel>();
                if (AppManager.debugComType == 0)
                {
                    AppManager.debugComType = 1;
                    label.text = "通信：テスト";
                }
                else
                {
                    AppManager.debugComType = 0;
                    label.text = "通信：ステージング";
                }
            });

            //---------------
            // タイトルの処理を飛ばす
            //---------------
            this.m_titleCallTest.GetComponent<DebugClickAction>().clickAction(() =>
            {
                UILabel label = this.m_titleCallTest.GetComponent<UILabel>();
            });

            //---------------
            // string出力先切り替え
            //---------------
            this.m_stringType.GetComponent<DebugClickAction>().clickAction(() =>
            {
                UILabel label = this.m_stringType.GetComponent<UILabel>();
                if (!this._wait)
                {
                }

            });

            //---------------
            // ステージの切り替え
            //---------------
            this.m_stageType.GetComponent<DebugClickAction>().clickAction(() =>
            {
                UILabel label = this.m_stageType.GetComponent<UILabel>();
            });

            //---------------
            // チェック画面へ遷移
            //---------------
            this.m_checkSceneStart.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Goes to the check scene with a black fade. No flags are changed first.
                this.moveNextScene("98_DebugCheck").fadeIsBlack();
            });

            //---------------
            // その他-メール
            //---------------
            this.m_mail.GetComponent<DebugClickAction>().clickAction(() =>
            {
            });

            //---------------
            // その他-端末情報
            //---------------
            this.m_systemInfo.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // The info page hides the other-menu buttons one by one; returning from the info
                // page reactivates the root and these buttons.
                this.m_selectRoot.SetActive(false);
                // Only m_infoPage is left active. m_infoReturn later turns the "other" root and
                // these buttons back on.
                this.m_etcRoot.SetActive(false);
                this.m_downLoad.SetActive(false);
                this.m_share00.SetActive(false);
                this.m_share01.SetActive(false);
                this.m_share02.SetActive(false);
                this.m_saveDel.SetActive(false);
                this.m_cacheDel.SetActive(false);
                this.m_listDel.SetActive(false);
                this.m_resourceDel.SetActive(false);

                this.m_infoPage.SetActive(true);

            });

            //---------------
            // その他-通信テスト
            //---------------
            this.m_downLoad.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Hides the top menu, the "other" root and each "other" button, and opens no
                // panel. m_infoReturn re-enables them.
                this.m_selectRoot.SetActive(false);
                this.m_etcRoot.SetActive(false);
                this.m_downLoad.SetActive(false);
                this.m_share00.SetActive(false);
                this.m_share01.SetActive(false);
                this.m_share02.SetActive(false);
                this.m_saveDel.SetActive(false);
                this.m_cacheDel.SetActive(false);
                this.m_listDel.SetActive(false);
                this.m_resourceDel.SetActive(false);
            });

            //---------------
            // その他-SNS共有（スカウト）
            //---------------
            this.m_share00.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Calls the scout share with an empty string. The ranking and result shares get a
                // fixed debug message.
                ShareManager.scoutShare(string.Empty);
            });

            //---------------
            // その他-SNS共有（ランキング）
            //---------------
            this.m_share01.GetComponent<DebugClickAction>().clickAction(() =>
            {
                ShareManager.rankingShare("デバッグルートからコールされました。");
            });

            //---------------
            // その他-SNS共有（インゲームリザルト）
            //---------------
            this.m_share02.GetComponent<DebugClickAction>().clickAction(() =>
            {
                ShareManager.inGameResultShare("デバッグルートからコールされました。");
            });

            //---------------
            // その他-セーブデータ削除
            //---------------
            this.m_saveDel.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Opens a Yes/No confirmation under ID "dbg". Both buttons close it by that same
                // ID, so the ID must match the one passed to boxOpenId32.
                string windowId = "dbg";
                string title = "【デバッグ】本体セーブデータ削除確認";
                string message = "アイチュウ用セーブデータを削除します。\nセーブデータには下記が含まれます。\n・ユーザーUUID\n・オプション設定\n\n※注意※\nセーブデータを削除すると新規ユーザー扱いとなり、\n以前のユーザー情報は使用不可能になります。";
                int scrollType = 0;

                // Maps WindowManager button constants to actions. Each key may be added only once,
                // as Dictionary.Add throws on a duplicate.
                Dictionary<int, System.Action> btnList = new Dictionary<int, Action>();
                // Yes confirms the deletion and No cancels it; each action closes the
                // window by the same ID it was opened with.
                btnList.Add(WindowManager.kBtnYes, () =>
                {
                    //セーブデータを削除
                    string path = Application.persistentDataPath;
                    // Deletes the "SaveData" entry under the persistent data folder.
                    List<string> delete = new List<string>();
                    delete.Add("SaveData");
                    DataManager.fileDelete(path, delete);

                    // A second call removes the "BackupData" entry from the same folder, so both
                    // the save and its backup are gone before the required info is reloaded.
                    path = Application.persistentDataPath;
                    delete = new List<string>();
                    delete.Add("BackupData");
                    DataManager.fileDelete(path, delete);
                    // Reloads required info with false after the files are removed. The window is
                    // closed last.
                    DataManager.requiredInfoLoad(false);
                    WindowManager.close("dbg");
                });
                btnList.Add(WindowManager.kBtnNo, () =>
                {
                    WindowManager.close("dbg");
                });

                //boxOpenId32
                WindowManager.boxOpenId32(windowId, title, message, (WindowManager.scrollType)scrollType, btnList);

            });

            //---------------
            // その他-キャッシュ削除
            //---------------
            this.m_cacheDel.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Cache deletion confirmation under its own ID, "dbg2". Distinct IDs keep each
                // debug window's close call from reaching another window.
                string windowId = "dbg2";
                string title = "【デバッグ】通信キャッシュ削除確認";
                string message = "通信キャッシュを削除します。\n通信キャッシュには下記が含まれます。\n\n・静的情報取得キャッシュ\n・低更新頻度情報取得キャッシュ\n・基盤情報取得キャッシュ\n";
                int scrollType = 0;

                Dictionary<int, System.Action> btnList = new Dictionary<int, Action>();
                btnList.Add(WindowManager.kBtnYes, () =>
                {
                    // Uses _filePath, which subActive set, to delete "ComCacheData". The in-memory
                    // cache is then reset so it matches the removed file.
                    string path = _filePath;
                    DataManager.fileDelete(path, new List<string>() { "ComCacheData" });
                    DataManager.comCacheReset();
                    WindowManager.close("dbg2");
                });
                btnList.Add(WindowManager.kBtnNo, () =>
                {
                    WindowManager.close("dbg2");
                });

                //boxOpenId32
                WindowManager.boxOpenId32(windowId, title, message, (WindowManager.scrollType)scrollType, btnList);

            });

            //---------------
            // その他-リスト削除
            //---------------
            this.m_listDel.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // List deletion confirmation under ID "dbg3".
                string windowId = "dbg3";
                string title = "【デバッグ】リスト削除確認";
                string message = "内部リストデータを削除します。\n内部リストデータには下記が含まれます。\n\n・カードパラメータ\n・キャラクターパラメータ\n・各キャラソロ会話\n・各キャラペア会話\n・ステージデータ\n・スキルデータ\n";
                int scrollType = 0;

                Dictionary<int, System.Action> btnList = new Dictionary<int, Action>();
                btnList.Add(WindowManager.kBtnYes, () =>
                {
                    // Logs the folder and deletes "list" from it, then calls DataManager.listReset
                    // so memory matches the cleared files.
                    PrideRia.Sys.Log("path:" + _filePath);
                    string path = _filePath;
                    DataManager.fileDelete(path, new List<string>() { "list" });
                    DataManager.listReset();
                    WindowManager.close("dbg3");
                });
                btnList.Add(WindowManager.kBtnNo, () =>
                {
                    WindowManager.close("dbg3");
                });

                //boxOpenId32
                WindowManager.boxOpenId32(windowId, title, message, (WindowManager.scrollType)scrollType, btnList);

            });

            //---------------
            // その他-リソース削除
            //---------------
            this.m_resourceDel.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Resource deletion confirmation under ID "dbg4".
                string windowId = "dbg4";
                string title = "【デバッグ】リソース削除確認";
                string message = "内部リソースデータを削除します。\n内部リソースデータには下記が含まれます。\n\n・全サウンド（BGM、SE、VOICE）\n・ADVスクリプト\n・InGame 譜面、演出データ\n・外部stringファイル\n・アセットバンドル（テクスチャやシーン）\n";
                int scrollType = 0;

                Dictionary<int, System.Action> btnList = new Dictionary<int, Action>();
                btnList.Add(WindowManager.kBtnYes, () =>
                {
                    // Clears the sound manager's cue list first, then deletes the sound, adv,
                    // ingame, string, updateString, assetbundle5 and required entries under
                    // _filePath one call at a time.
                    SoundManager.removeAllCueList();
                    PrideRia.Sys.Log("path:" + _filePath);
                    string path = _filePath;
                    DataManager.fileDelete(path, new List<string>() { "sound" });
                    DataManager.fileDelete(path, new List<string>() { "adv" });
                    DataManager.fileDelete(path, new List<string>() { "ingame" });
                    DataManager.fileDelete(path, new List<string>() { "string" });
                    DataManager.fileDelete(path, new List<string>() { "updateString" });
                    DataManager.fileDelete(path, new List<string>() { "assetbundle5" });
                    DataManager.fileDelete(path, new List<string>() { "required" });
                    WindowManager.close("dbg4");
                });
                btnList.Add(WindowManager.kBtnNo, () =>
                {
                    WindowManager.close("dbg4");
                });

                //boxOpenId32
                WindowManager.boxOpenId32(windowId, title, message, (WindowManager.scrollType)scrollType, btnList);
            });

            //---------------
            // その他のルートに戻る
            //---------------
            this.m_etcReturn.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Returns from the "other" menu to the top select menu.
                this.m_selectRoot.SetActive(true);
                this.m_etcRoot.SetActive(false);
            });

            //---------------
            // 端末情報ページから戻る
            //---------------
            this.m_infoReturn.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Reverses the hiding done by the device-info and connection-test handlers. It
                // shows the "other" root and its buttons again and hides the info page, while the
                // top menu stays hidden.
                this.m_selectRoot.SetActive(false);
                this.m_etcRoot.SetActive(true);
                this.m_downLoad.SetActive(true);
                this.m_share00.SetActive(true);
                this.m_share01.SetActive(true);
                this.m_share02.SetActive(true);
                this.m_saveDel.SetActive(true);
                this.m_cacheDel.SetActive(true);
                this.m_listDel.SetActive(true);
                this.m_resourceDel.SetActive(true);
                this.m_infoPage.SetActive(false);
            });

            //---------------
            // ゲームデバッグ-ゲームへ戻る
            //---------------
            this.m_songReturn.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Returns to the top menu from the in-game test by resetting all five panels. The
                // story test's return button uses the same five toggles.
                this.m_selectRoot.SetActive(true);
                this.m_etcRoot.SetActive(false);
                this.m_infoPage.SetActive(false);
                this.m_advTest.SetActive(false);
                this.m_songTest.SetActive(false);
            });

            //---------------
            // ゲームデバッグ-曲選択カーソル（左）
            //---------------
            this.m_songCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Steps the song selection back, then shows the new current name. The right cursor
                // and the difficulty and stage cursors follow the same step-then-relabel pattern.
                this._songData.back();

                this.songLabel.text = this._songData.getData().name;
            });

            //---------------
            // ゲームデバッグ-曲選択カーソル（右）
            //---------------
            this.m_songCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                this._songData.next();

                this.songLabel.text = this._songData.getData().name;
            });

            //---------------
            // ゲームデバッグ-難易度カーソル（左）
            //---------------
            this.m_diffCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                this._diffData.back();

                this.diffLabel.text = this._diffData.getData().name;
            });

            //---------------
            // ゲームデバッグ-難易度カーソル（右）
            //---------------
            this.m_diffCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                this._diffData.next();

                this.diffLabel.text = this._diffData.getData().name;
            });

            //---------------
            // ゲームデバッグ-ステージカーソル（左）
            //---------------
            this.m_stageCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                this._stageData.back();

                this.stageLabel.text = this._stageData.getData().name;
            });

            //---------------
            // ゲームデバッグ-ステージカーソル（右）
            //---------------
            this.m_stageCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                this._stageData.next();

                this.stageLabel.text = this._stageData.getData().name;
            });

            //---------------
            // ゲームデバッグ-曲再生
            //---------------
            this.m_play.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Without basicInfoData the game cannot start. An error window with a single OK
                // button is shown instead; OK deletes the SaveData entry, reloads required info
                // and closes "ingameStart".
                if (Common.DataManager.basicInfoData == null)
                {
                    string windowId = "ingameStart";
                    string title = "【デバッグ】起動エラー";
                    string message = "一度本編をホーム画面まで進めてください。";
                    int scrollType = 0;

                    Dictionary<int, System.Action> btnList = new Dictionary<int, Action>();
                    // Only the centre OK key is registered, so this window has one button.
                    btnList.Add(WindowManager.kBtnCenterOk, () =>
                    {
                        //セーブデータを削除
                        string path = Application.persistentDataPath;
                        List<string> delete = new List<string>();
                        delete.Add("SaveData");
                        DataManager.fileDelete(path, delete);
                        DataManager.requiredInfoLoad(false);
                        WindowManager.close("ingameStart");
                    });

                    //boxOpenId32
                    WindowManager.boxOpenId32(windowId, title, message, (WindowManager.scrollType)scrollType, btnList);
                }
                else
                {
                    // With basic info present, this branch turns the loading indicator on.
                    LoadingCtlManager.nowLoadingDraw(true);
                }


            });

            //---------------
            // チュートリアル
            //---------------
            this.m_tutorial.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Same guard and error window as the play button, under the same "ingameStart" ID.
                if (DataManager.basicInfoData == null)
                {
                    string windowId = "ingameStart";
                    string title = "【デバッグ】起動エラー";
                    string message = "一度本編をホーム画面まで進めてください。";
                    int scrollType = 0;

                    Dictionary<int, System.Action> btnList = new Dictionary<int, Action>();
                    btnList.Add(WindowManager.kBtnCenterOk, () =>
                    {
                        //セーブデータを削除
                        string path = Application.persistentDataPath;
                        List<string> delete = new List<string>();
                        delete.Add("SaveData");
                        DataManager.fileDelete(path, delete);
                        DataManager.requiredInfoLoad(false);
                        WindowManager.close("ingameStart");
                    });

                    //boxOpenId32
                    WindowManager.boxOpenId32(windowId, title, message, (WindowManager.scrollType)scrollType, btnList);
                }
                else
                {
                    //---------------
                    // ゲームデバッグ-曲再生
                    //---------------
                    LoadingCtlManager.nowLoadingDraw(true);
                    // Marks the in-game run as a tutorial and sets isDebugStart before
                    // moveNextScene, so the flags are in place when the InGame scene loads.
                    global::Common.RapData.InGameRapData.tutorial = true;
                    AppManager.isDebugStart = true;
                    this.moveNextScene("InGame");
                }
            });

            //---------------
            // アドベンチャーデバッグ-ゲームへ戻る
            //---------------
            this.m_advReturn.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Returns to the top menu from the story test with the same five panel toggles
                // used by the in-game return.
                this.m_selectRoot.SetActive(true);
                this.m_etcRoot.SetActive(false);
                this.m_infoPage.SetActive(false);
                this.m_advTest.SetActive(false);
                this.m_songTest.SetActive(false);
            });

            //---------------
            // アドベンチャーデバッグ-タイプ選択カーソル（左）
            //---------------
            this.m_typeCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Wraps the type index downward within 0 to 2. Example: from 0, left goes to 2
                // (event).
                if (_advType <= 0)
                {
                    _advType = 2;
                }
                else
                {
                    _advType--;
                }
                this.typeLabel.text = _typeList[_advType];

                // Types 0 and 2 use character index 0 and chapter 1. Type 1 starts at character
                // index 1 and chapter 0. The story always resets to 1, and all three labels are
                // refreshed.
                if (_advType == 0 || _advType == 2)
                {
                    _advChara = 0;
                    _advChapterCnt = 1;
                }
                else
                {
                    _advChara = 1;
                    _advChapterCnt = 0;
                }

                // Resetting the story here keeps it within both STORY_MAX and EVENTSTORY_MAX after
                // a type change.
                _advStoryCnt = 1;
                this.charLabel.text = _charaList[_advChara]._name;
                this.chapterLabel.text = _advChapterCnt.ToString();
                this.storyLabel.text = _advStoryCnt.ToString();
            });

            //---------------
            // アドベンチャーデバッグ-タイプ選択カーソル（右）
            //---------------
            this.m_typeCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Wraps the type index upward: from 2, right goes to 0. The character, chapter and
                // story reset follows the same rules as the left cursor.
                if (_advType >= 2)
                {
                    _advType = 0;
                }
                else
                {
                    _advType++;
                }
                typeLabel.text = _typeList[_advType];

                if (_advType == 0 || _advType == 2)
                {
                    _advChara = 0;
                    _advChapterCnt = 1;
                }
                else
                {
                    _advChara = 1;
                    _advChapterCnt = 0;
                }

                _advStoryCnt = 1;
                this.charLabel.text = _charaList[_advChara]._name;
                this.chapterLabel.text = _advChapterCnt.ToString();
                this.storyLabel.text = _advStoryCnt.ToString();
            });

            //---------------
            // アドベンチャーデバッグ-キャラ選択カーソル（左）
            //---------------
            this.m_charCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Steps the character index down within 1 to 54, wrapping to _charaList.Count - 1
                // (54) below 1. For types 0 and 2 the index is then forced back to 0, so the
                // cursor has no effect there.
                if (_advChara <= 1)
                {
                    _advChara = _charaList.Count - 1;
                }
                else
                {
                    _advChara--;
                }

                // Types 0 and 2 always use the entry with ID 0, whatever the step above produced.
                if (_advType == 0 || _advType == 2)
                {
                    _advChara = 0;
                }

                // Chapter 0 is allowed only below index 27. Example: moving from index 27 to 28
                // (ID 201) with chapter 0 sets chapter and story to 1.
                if (_advChapterCnt == 0 && _advChara >= 27)
                {
                    _advStoryCnt = 1;
                    _advChapterCnt = 1;
                    this.chapterLabel.text = _advChapterCnt.ToString();
                    this.storyLabel.text = _advStoryCnt.ToString();
                }

                this.charLabel.text = _charaList[_advChara]._name;
            });

            //---------------
            // アドベンチャーデバッグ-キャラ選択カーソル（右）
            //---------------
            this.m_charCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Steps the character index up, wrapping from 54 back to 1. Index 0 is reached
                // only through the type cursors.
                if (_advChara >= _charaList.Count - 1)
                {
                    _advChara = 1;
                }
                else
                {
                    _advChara++;
                }

                if (_advType == 0 || _advType == 2)
                {
                    _advChara = 0;
                }

                if (_advChapterCnt == 0 && _advChara >= 27)
                {
                    _advStoryCnt = 1;
                    _advChapterCnt = 1;
                    this.chapterLabel.text = _advChapterCnt.ToString();
                    this.storyLabel.text = _advStoryCnt.ToString();
                }

                this.charLabel.text = _charaList[_advChara]._name;
            });

            //---------------
            // アドベンチャーデバッグ-チャプター選択カーソル（左）
            //---------------
            this.m_chapterCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Characters below index 27 (including index 0) may select chapter 0. Others start
                // at 1.
                int minCount = 1;
                if (this._advChara < 27)
                {
                    minCount = 0;
                }

                // Wraps below the minimum to CHAPTER_MAX. Example: character index 5 at chapter 0
                // goes to 99; character index 30 at chapter 1 also goes to 99.
                if (this._advChapterCnt <= minCount)
                {
                    this._advChapterCnt = CHAPTER_MAX;
                }
                else
                {
                    this._advChapterCnt--;
                }

                // Chapter 0, or any character index 27 and above, allows only story 1, so the
                // story is reset and its label refreshed.
                if (this._advChapterCnt == 0 || this._advChara >= 27)
                {
                    this._advStoryCnt = 1;
                    this.storyLabel.text = this._advStoryCnt.ToString();
                }

                this.chapterLabel.text = this._advChapterCnt.ToString();
            });

            //---------------
            // アドベンチャーデバッグ-チャプター選択カーソル（右）
            //---------------
            this.m_chapterCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                int minCount = 1;
                if (this._advChara < 27)
                {
                    minCount = 0;
                }

                // Wraps above 99 to the minimum, which is 0 or 1 depending on the character index.
                if (this._advChapterCnt >= CHAPTER_MAX)
                {
                    this._advChapterCnt = minCount;
                }
                else
                {
                    this._advChapterCnt++;
                }

                if (this._advChapterCnt == 0 || this._advChara >= 27)
                {
                    this._advStoryCnt = 1;
                    this.storyLabel.text = this._advStoryCnt.ToString();
                }

                this.chapterLabel.text = this._advChapterCnt.ToString();
            });

            //---------------
            // アドベンチャーデバッグ-ストーリー選択カーソル（左）
            //---------------
            this.m_storyCurL.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Wraps below 1 to the type's story count. Example: event type at story 1 goes to
                // 5; other types go to 3.
                if (this._advStoryCnt <= 1)
                {
                    if (_advType != 2)
                    {
                        this._advStoryCnt = STORY_MAX;
                    }
                    else
                    {
                        this._advStoryCnt = EVENTSTORY_MAX;
                    }

                }
                else
                {
                    this._advStoryCnt--;
                }

                // Applied after the step, so for chapter 0 or character index 27 and above the
                // story stays at 1 whichever way the cursor moves.
                if (this._advChapterCnt == 0 || this._advChara >= 27)
                {
                    this._advStoryCnt = 1;
                }

                this.storyLabel.text = this._advStoryCnt.ToString();
            });

            //---------------
            // アドベンチャーデバッグ-ストーリー選択カーソル（右）
            //---------------
            this.m_storyCurR.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Upper bound for the story cursor: 5 for the event type, 3 otherwise.
                int count = 0;
                if (_advType != 2)
                {
                    count = STORY_MAX;
                }
                else
                {
                    count = EVENTSTORY_MAX;
                }

                // Wraps past the bound back to 1. Example: main story at 3 goes to 1.
                if (this._advStoryCnt >= count)
                {
                    this._advStoryCnt = 1;
                }
                else
                {
                    this._advStoryCnt++;
                }

                // Same clamp to 1 as the left cursor for chapter 0 or character index 27 and
                // above.
                if (this._advChapterCnt == 0 || _advChara >= 27)
                {
                    this._advStoryCnt = 1;
                }

                this.storyLabel.text = this._advStoryCnt.ToString();
            });

            //---------------
            // アドベンチャーデバッグ-再生
            //---------------
            this.m_advPlay.GetComponent<DebugClickAction>().clickAction(() =>
            {
                //ADVデバッグ用
                global::Common.RapData.StoryRapData._selectDistinctionData = _advType + 1;
                // The character entry's ID, not the list index, is passed on. Example: index 28
                // gives ID 201. isDebugStart is set before the scene change so the Adv scene sees
                // these values.
                global::Common.RapData.StoryRapData._selectClassificationData = (int)this._charaList[_advChara]._charaID;
                global::Common.RapData.StoryRapData._selectChapterData = this._advChapterCnt;
                global::Common.RapData.StoryRapData._selectStoryData = this._advStoryCnt;
                AppManager.isDebugStart = true;
                this.moveNextScene("Adv");
            });

            //ここから
            //キャラクターボタンの挙動
            Action act = () =>
                {
                    // Rebuilds the card selection after the character or rarity changes. It starts
                    // at the first card and sets the limit from the list size for the current
                    // character and rarity, so _chrIdx and _chrRare must already be up to date.
                    this._chrNameIdx = 0;                                                       // 選択番号を0に戻す
                    // Example: with three cards for this character and rarity, the limit is 2 and
                    // _chrNameIdx can take the values 0, 1 and 2.
                    this._chrNameLimit = this._chrList[_chrKeyList[this._chrIdx]][this._chrRare].Count - 1;  // 選択番号の上限を決める
                    // With a single card (limit 0) both card arrows are hidden. Otherwise they are
                    // shown.
                    if (this._chrNameLimit == 0)
                    {
                        this.m_ingameDebugSkillVoiceNameArrowLeft.SetActive(false);
                        this.m_ingameDebugSkillVoiceNameArrowRight.SetActive(false);
                    }
                    else
                    {
                        this.m_ingameDebugSkillVoiceNameArrowLeft.SetActive(true);
                        this.m_ingameDebugSkillVoiceNameArrowRight.SetActive(true);
                    }
                    SetCardName();                                                              // カードの名前を設定する
                };
            //レアリティボタンを押したときの挙動
            Action actRare = () =>
            {
                // Resets the rarity to 3 and refreshes its label. It runs before act on a
                // character change, so act looks up the card list at rarity 3.
                this._chrRare = _kChrRareMin;           // レアリティを3に戻す
                SetRareName();                      // レアリティの名前を設定する
            };
            // Wraps the character index downward from 0 to _chrIdxLimit. It then updates the name,
            // resets the rarity, and rebuilds the card list in that order.
            this.m_ingameDebugSkillVoiceArrowLeft.GetComponent<DebugClickAction>().clickAction(() =>
            {
                if (this._chrIdx == 0)
                {
                    this._chrIdx = this._chrIdxLimit;
                }
                else
                {
                    this._chrIdx--;
                }
                // SetCharName reads _chrIdx, so it runs after the index update. actRare must run
                // before act because act indexes _chrList by _chrRare.
                SetCharName();
                actRare();
                act();
            });

            this.m_ingameDebugSkillVoiceArrowRight.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Wraps the character index upward from _chrIdxLimit back to 0, then performs the
                // same three refresh steps as the left arrow.
                if (this._chrIdx == this._chrIdxLimit)
                {
                    this._chrIdx = 0;
                }
                else
                {
                    this._chrIdx++;
                }
                SetCharName();
                actRare();
                act();
            });

            //レアリティボタン
            this.m_ingameDebugSkillVoiceRareArrowLeft.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Cycles the rarity down within 3 to 8. Example: from 3 it goes to 8. act then
                // rebuilds the card list for the new rarity and resets the card index to 0.
                if (this._chrRare == _kChrRareMin)
                {
                    this._chrRare = _kChrRareLimit;
                }
                else
                {
                    this._chrRare--;
                }
                SetRareName();
                act();
            });

            this.m_ingameDebugSkillVoiceRareArrowRight.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Cycles the rarity up: from 8 back to 3. The label and card list are then
                // refreshed as with the left arrow.
                if (this._chrRare == _kChrRareLimit)
                {
                    this._chrRare = _kChrRareMin;
                }
                else
                {
                    this._chrRare++;
                }
                SetRareName();
                act();
            });
            //カード名
            this.m_ingameDebugSkillVoiceNameArrowLeft.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Steps the card index down, wrapping from 0 to _chrNameLimit. SetCardName then
                // shows the card's name and reloads its voice cues.
                if (this._chrNameIdx == 0)
                {
                    this._chrNameIdx = this._chrNameLimit;
                }
                else
                {
                    this._chrNameIdx--;
                }
                SetCardName();

            });

            this.m_ingameDebugSkillVoiceNameArrowRight.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Steps the card index up, wrapping from _chrNameLimit to 0, and reloads the
                // card's name and voices.
                if (this._chrNameIdx == this._chrNameLimit)
                {
                    this._chrNameIdx = 0;
                }
                else
                {
                    this._chrNameIdx++;
                }
                SetCardName();
            });

            //再生ボタン
            this.m_ingameDebugSkillVoice1.GetComponent<DebugClickAction>().clickAction(() =>
            {
                // Plays the first voice cue collected by SetCardName, using the sheet and cue name
                // at the same index. The second and third buttons use indexes 1 and 2.
                _voiceList[0].play(_voiceCueNameList[0]);
            });

            this.m_ingameDebugSkillVoice2.GetComponent<DebugClickAction>().clickAction(() =>
            {
                _voiceList[1].play(_voiceCueNameList[1]);
            });

            this.m_ingameDebugSkillVoice3.GetComponent<DebugClickAction>().clickAction(() =>
            {
                _voiceList[2].play(_voiceCueNameList[2]);
            });

            //ここまで
        }
        /// <summary>
        /// No per-frame work. Everything happens in the click handlers.
        /// </summary>
        protected override void subUpdate()
        {

        }

        /// <summary>
        /// Nothing is released when the scene is destroyed.
        /// </summary>
        protected override void subDestroy()
        {

        }

        //ここから
        /// <summary>
        /// デバッグ切り替えボタン----初期値
        /// </summary>
        private void SetInGameDebugDefault()
        {
            // Shows "有効" or "無効" on the debug switch label, according to _debugSwitch, and gives
            // each state its own top gradient colour.
            if (_debugSwitch)
            {
                m_ingameDebugText.GetComponent<UILabel>().text = "有効";
                m_ingameDebugText.GetComponent<UILabel>().gradientTop = new Color(156f / 255f, 238f / 255f, 63f / 255f, 255f);
            }
            else
            {
                m_ingameDebugText.GetComponent<UILabel>().text = "無効";
                m_ingameDebugText.GetComponent<UILabel>().gradientTop = new Color(68f / 255f, 68f / 255f, 68f / 255f, 255f);
            }
        }

        /// <summary>
        /// キャラ名をセットする
        /// </summary>
        private void SetCharName()
        {
            // Builds the character's name string ID from _kChrNumStr and the current key in
            // _chrKeyList padded to two digits, parses it as a uint, and shows the looked-up
            // string.
            m_ingameDebugSkillVoiceText.GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(uint.Parse(Scenes.Common.Util.replaceMulti(_kChrNumStr, new string[] { Util.padInt2Str(_chrKeyList[_chrIdx], 2) })));
        }

        /// <summary>
        /// レアリティの名前をセットする
        /// </summary>
        private void SetRareName()
        {
            // Rarity text comes from Util.rarityName. _chrRare stays within 3 to 8, so the cast to
            // byte keeps its value.
            this.m_ingameDebugSkillVoiceRareText.GetComponent<UILabel>().text = Scenes.Common.Util.rarityName((byte)_chrRare);
        }

        /// <summary>
        /// カードの名前をセットする
        /// </summary>
        private void SetCardName()
        {
            // Any SystemException raised by the lookups below is caught and ignored, and the
            // method returns. Work done before the failing line is kept: if the card ID lookup
            // throws, the name label is already updated while the voice lists still hold the
            // previous card's cues.
            try
            {
                // Reads the card-name string ID for the current character, rarity and card index,
                // and shows its text.
                m_ingameDebugSkillVoiceNameText.GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(_chrList[_chrKeyList[_chrIdx]][_chrRare][_chrNameIdx]);
                // The same string ID is the key into _chrCardIdList. The card ID found there
                // selects the card's skill voice entries.
                _voiceDataList = DataManager.cardIdToInGameSkillVoice(_chrCardIdList[_chrList[_chrKeyList[_chrIdx]][_chrRare][_chrNameIdx]]);
                // New lists are created on each call, so cues from the previously selected card
                // are never mixed with this one.
                _voiceList = new List<CueSheet>();
                _voiceCueNameList = new List<string>();
                // Every voice entry is visited, but only entries that end up with a cue sheet
                // produce a play target.
                _voiceCount = _voiceDataList.Count;
                for (int i = 0; i < _voiceCount; i++)
                {
                    // Reuses a cue sheet that is already registered under this name, so a sheet is
                    // not added twice.
                    CueSheet cue = SoundManager.checkCueList(_voiceDataList[i].cueSheetName);
                    // When no sheet is registered, one is added from the full path if a path is
                    // given. With no path the entry is skipped by continue, which also skips its
                    // cue name and keeps the two lists paired by index.
                    if (cue == null)
                    {
                        // addCueList is given the sheet name, false and the full path, and the
                        // returned sheet is kept for playback.
                        if (!string.IsNullOrEmpty(_voiceDataList[i].cueSheetFullPath))
                            _voiceList.Add(SoundManager.addCueList(_voiceDataList[i].cueSheetName, false, _voiceDataList[i].cueSheetFullPath));
                        else
                            continue;
                    }
                    else
                        _voiceList.Add(cue);
                    
                    // The cue name is added only after its sheet, so _voiceList[i] and
                    // _voiceCueNameList[i] always belong to the same voice entry.
                    _voiceCueNameList.Add(_voiceDataList[i].cueName);
                }
            }
            catch (SystemException)
            { }
        }
        //ここまで
    }
}
