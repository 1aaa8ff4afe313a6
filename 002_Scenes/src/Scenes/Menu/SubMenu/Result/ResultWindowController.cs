/*
 * Drives the modal windows shown after a song result: the reward window with twelve rank slots,
 * the maniac clear-condition list, the friend and jack request windows, the event-end notice and
 * the card and item over notices. Each flow is a pair of calls: an init method resets _step to the
 * flow's first state and builds the int-keyed action dictionary for its window, then the caller
 * polls the matching exec method until it returns true. A window key's action calls Close and sets
 * _next, and CloseAction, passed to every window open as its close callback, copies _next into
 * _step and sets _sequeEnd for kFinish. All flows share _kWindowKey and the _step, _next and
 * _sequeEnd fields, so only one flow can run at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static LSE;
using Common;
using Common.RapData;
using Common.Scroll;
using Common.Data.Client;
using Common.Data.Server.Common;
using Common.Network.Request;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Result {
    /// <summary>窓、結果ウィンドウ制御 </summary>
    public class ResultWindowController : MonoBehaviour {
        // 定数群
        private const string   _kReplaceStr     = "{0}";                            // 置き換え用文字列

        private const string   _kWindowResult   = "ResultWindow01";                 // 窓キー // 一つ前のシナリオの窓が残ることがあるのでリザルト専用キーを使用する
        /// <summary>
        /// Rank icon sprites are numbered by rank, 1 to 4 in the slots, while the song panel uses
        /// maxTotalRank as the number.
        /// </summary>
        private const string   _kIconRank       = "Result_WinIconRank_";            // ランクアイコン

        private const string   _kSpriteResultIconRank   = "Result_IconRank2_";      // ランクアイコンIDの参照先スプライト
        private const string   _kSpriteResultBaseItem   = "Result_BaseItem_";       // 土台アイテムの参照先スプライト
        private const string   _kSpriteResultBaseItemS  = "Result_BaseItemS_";      // 土台アイテムの参照先スプライト2 

        private const string   _kRootRankItem   = "Link_RankItem";                  // 報酬アイテムの親GameObject
        private const string   _kResultIconRank = "Result_IconRank";                // ランクアイコンパーツ。個別アイコン。

        /// <summary>
        /// The base item panel below the slots is written through these paths, by SetBaseItem and
        /// by each slot's click handler.
        /// </summary>
        private const string   _kBaseItemPath            = "BaseItem";                      // 土台GameObject
        private const string   _kBaseItemImgPath         = _kBaseItemPath + "/Img_Item";    // 報酬アイテム画像GameObject
        private const string   _kBaseItemTextRankPath    = _kBaseItemPath + "/Label_Rank";  // 報酬アイテムテキストのパス // ランク
        private const string   _kBaseItemTextScorePath   = _kBaseItemPath + "/Label_Score"; // 報酬アイテムテキストのパス // スコア、コンボ
        private const string   _kBaseItemTextItemPath    = _kBaseItemPath + "/Label_GuaraNum";  // 報酬アイテムテキストのパス // アイテム名
        private const string   _kBaseItemTextItemStringPath  = _kBaseItemPath + "/Label_Guara"; // 報酬アイテムテキストのパス // 個数

        private const string   _kGetPath           = "LabelS_Get";                    // ゲット文字GameObject
        private const string   _kGetTextPath       = "Label_GetTxt";                  // 報酬アイテムテキストのパス

        private const string   _kColliderName  = "BaseCollider";                    // 当たり判定のコライダー名

        private const string   _kCoinBaseItemVariDefault  = "0";                    // 報酬コインバリエーション // デフォルト
        private const string   _kCoinBaseItemVariSelect   = "1";                    // 報酬コインバリエーション // リザルトウィンドウ

        private const string _kSEGet = "6_2";                                       // 報酬出現時SE

        /// <summary>
        /// Slot count of the reward window: three reward types times _kDivBaseInt ranks, walked as
        /// indices 0 to 11; execRewardManiacWindow also reuses this value as a widget depth.
        /// </summary>
        private const int      _kMaxWindowLoop = 12;                                // ウィンドウ出現時ループ最大数
        /// <summary>
        /// Splits a slot index: index / 4 gives the type (CalcType) and index % 4 + 1 the rank 1 to
        /// 4 (CalcRank).
        /// </summary>
        private const int      _kDivBaseInt    = 4;                                 // 計算ベース
        private const int      _kItemTextureMax         = 9;                        // アイテムの最大数
        private const int      _kItemTextureVariMax     = 7;                        // アイテムのバリエーションの最大数
        /// <summary>
        /// These three type values are what CalcType returns for slot indices 0-3, 4-7 and 8-11.
        /// </summary>
        private const int      _kTyepScore     = 0;                                 // 報酬のタイプ スコア
        private const int      _kTyepCombo     = 1;                                 // 報酬のタイプ コンボ
        private const int      _kTyepTotal     = 2;                                 // 報酬のタイプ 総合
        private const double   _kCoinAnimatorPlayTime = 0.2;                        // コインアニメーションの再生間隔

        /// <summary>
        /// Every window in every flow opens under this one key, so WindowManager.bodyObject and
        /// close always reach whichever window is currently open.
        /// </summary>
        private const string _kWindowKey = "ResultFriend";                          // 標準窓に渡すキー

        private GameObject _prefScore;                                              // スコアウィンドウ
        private GameObject _prefOpenWindow;                                         // リザルト用標準ウィンドウ
        private GameObject _prefFriend;                                             // フレンドウィンドウ
        private GameObject _prefOpenWindowFriend;                                   // フレンド用標準ウィンドウ

        private Dictionary<int, System.Action> _dicScoreWindow;                     // スコアウィンドウ呼び出し
        private Dictionary<int, System.Action> _dicFriendWindow;                    // フレンド申請中断窓呼び出し
        private Dictionary<int, System.Action> _dicFriendWindowSubmited;            // フレンド申請確認窓呼び出し

        private System.Action                     _closeAction;                     // 共通で使っているクローズアクション

        private ResultConst.windowStatus _status;                                   // 窓のステータス

        #region 結果表示で使用する
        private ResultConst.windowStatus _submitRes;                                // 通信の結果を保存しておく

        private ResultConst.windowStatus        _nextStatus;                        // 次ステータス

        /// <summary>
        /// Large item textures keyed by the iconId and iconVId strings joined and parsed; filled by
        /// InitRewardWindow and emptied by every CloseAction.
        /// </summary>
        private Dictionary<int, UnityEngine.Texture2D>       _itemTextureList;      // アイテムのアイコン画像
        private List<Animator> _coinAnimator;                                       // コインアニメーター
        private bool           _coinAnimationPlay;                                  // コインアニメーションを再生するか
        private int            _coinAnimationCount;                                 // コインアニメーションでアニメーターを数えるカウンター
        private System.Diagnostics.Stopwatch _coinAnimationTimer;                   // コインアニメーションになるたびにタイマーを進める
        private double         _coinAnimatorPass;                                   // 経過時間計測
        private int            _coinAnimationMax;                                   // アニメーションの再生回数
        private GameObject _coinSelectObject;                                       // ユーザーが選択したもの

        /// <summary>
        /// The value each exec method returns; it turns true when CloseAction runs with _next at
        /// kFinish, or when a flow ends without a window (failed friend request, finished jack
        /// request, no item over).
        /// </summary>
        private bool     _sequeEnd;                                                 // 窓終了
        #endregion

        /// <summary>
        /// _step is the state each exec method switches on; _next is the state a window key's
        /// action queues, moved into _step by CloseAction when the window closes.
        /// </summary>
        private step _step;
        private step _next;

        public bool
            isOpen { get; set; }

        /// <summary>
        /// Set by initFriendWindow; when true that method returns before resetting _step and
        /// _sequeEnd, so the caller should check it before polling execFriendResult.
        /// </summary>
        public bool
            isFriend { get; set; }

        public ResultConst.windowStatus
            status{ get { return _status; } }

        /// <summary>
        /// Turns true inside the success callback of either network request; execJack ends on any
        /// result, so its caller reads this to tell success from failure.
        /// </summary>
        public bool
            success { get; private set; }

        /// <summary>
        /// Set by RequestErrorHandleAction for status 551 or a return-to-title error, from the
        /// callback run by the error window.
        /// </summary>
        public bool
            isAbort { get; set; }

        /// <summary> コンストラクタ </summary>
        public ResultWindowController () {
            // Loads the standard reward prefab and builds the action dictionaries of the reward
            // and over windows; each int key is registered with WindowManager and mapped to the
            // action run for it.
            _prefScore = Resources.Load<GameObject>("Data/UI/Result/Result_LinkWinX");
            
            _dicOpenReward = new Dictionary<int, System.Action>();
            // Key 1 closes the reward window and queues kFinish, so CloseAction ends the flow and
            // execRewardWindow then returns true.
            _dicOpenReward.Add(1, () =>
            {
                Close();

                _next = step.kFinish;
            });

            // Copies _nextStatus into the public status and clears isOpen.
            _closeAction = () => {
                isOpen = false;
                _status = _nextStatus;
            };

            _status = ResultConst.windowStatus.kNone;
            _nextStatus = ResultConst.windowStatus.kNone;

            _dicOpenOver = new Dictionary<int, System.Action>();
            // The over windows only close on key 4; overExec sets _next before opening each
            // window, which decides whether the item notice follows or the flow ends.
            _dicOpenOver.Add(4, () => {
                Close();
            });

            _listGetAnimation = new List<ResultWindowAnimator>();
            _windowDialog = null;
        }

        /// <summary>
        /// Returns the threshold data of the slot's type: CalcType maps indices 0-3 to score, 4-7
        /// to combo, 8-11 to total; any other type matches no case and returns null.
        /// </summary>
        private ResultRankData GetRankData(int key_) {
            ResultRankData ret = null;
            int keyArc = CalcType(key_);
            switch (keyArc) {
            case _kTyepScore:   {ret = _rewardDataBaseScore;  break;}
            case _kTyepCombo:   {ret = _rewardDataBaseCombo;  break;}
            case _kTyepTotal:   {ret = _rewardDataBaseTotal;  break;}
            }
            return ret;
        }

        /// <summary>
        /// Reads the threshold for the slot's rank, with CalcRank 1 to 4 mapped to c, b, a, s.
        /// Example: slot 5 is combo (5 / 4 = 1) at rank 2 (5 % 4 + 1), so it returns data_.b as
        /// text. An unmatched rank leaves 0 and gives "0".
        /// </summary>
        private string GetRankDataInt2Str(int key_, ResultRankData data_) {
            int ret = 0;
            int div = CalcRank(key_);
            switch (div) {
            case 1: {ret = data_.c; break;}
            case 2: {ret = data_.b; break;}
            case 3: {ret = data_.a; break;}
            case 4: {ret = data_.s; break;}
            }
            return ret.ToString();
        }

        /// <summary>
        /// Same rank mapping as GetRankDataInt2Str, returning the total-rank entry whose score,
        /// combo and perfect values fill a total slot's condition text; meant for slots 8-11, whose
        /// base data is _rewardDataBaseTotal.
        /// </summary>
        private ResultRankData.TotalRankData GetTotalRankData(int key_, ResultRankData data_) {
            ResultRankData.TotalRankData ret = null;
            int div = CalcRank(key_);
            switch (div) {
            case 1: {ret = data_.totalC; break;}
            case 2: {ret = data_.totalB; break;}
            case 3: {ret = data_.totalA; break;}
            case 4: {ret = data_.totalS; break;}
            }
            return ret;
        }

        /// <summary>
        /// Builds a slot's rank label through Util.getRankString; for slot indices 0-11 CalcRank is
        /// never 0, so the empty-string result only comes from other inputs.
        /// </summary>
        private string GetRankStr(int key_) {
            string ret = string.Empty;
            int div = CalcRank(key_);
            if (div != 0) {
                ret = Util.getRankString(div);
            }
            return ret;
        }

        #region リザルトで報酬表示
        /// <summary>
        /// Wraps the rank text in full-width angle brackets for the base item's rank label.
        /// </summary>
        private string _replaceRank = "＜{0}＞";                                    // 置き換え用文字列

        /// <summary>
        /// Threshold and reward data for the three reward types, filled by either initRewardWindow
        /// overload and read through GetRankData and GetReward.
        /// </summary>
        private ResultRankData             _rewardDataBaseScore;                    // 基準値
        private ResultRankData             _rewardDataBaseCombo;                    // 基準値
        private ResultRankData             _rewardDataBaseTotal;                    // 基準値
        private ResultRewardData           _rewardScore;                            // 基準値
        private ResultRewardData           _rewardCombo;                            // 基準値
        private ResultRewardData           _rewardTotal;                            // 基準値
        
        /// <summary>
        /// 結果リワード用にデータを初期化
        /// </summary>
        public void initRewardWindow()
        {
            // Prepares the reward window from the result just played: display values, thresholds
            // and rewards are copied from ResultRapData.data. Clicks stay disabled until
            // execRewardWindow has played the get animations, and _movedLive false keeps the
            // all-clear text from showing before them. songId and the max score and combo ranks
            // keep their defaults, as this path never reads them.
            ResultRewardWindowData data_ = new ResultRewardWindowData();
            data_.title              = ResultRapData.data.musicTitle;              // 楽曲名
            data_.teamName           = ResultRapData.data.teamName;                // チーム名
            data_.musicElement       = ResultRapData.data.musicElement;            // アイコンタイプ
            data_.usedLP             = ResultRapData.data.usedLP;                  // 消費LP
            data_.difficulty         = ResultRapData.data.difficulty;              // 難易度
            data_.difficultyRank     = ResultRapData.data.difficultyRank;          // 難易度Lv
            data_.highScore          = ResultRapData.data.highScore;               // ハイスコア
            data_.maxCombo           = ResultRapData.data.songMaxCombo;            // ハイコンボ
            data_.maxTotalRank       = ResultRapData.data.songMaxTotal;            // ランク

            _rewardDataBaseScore     = ResultRapData.data.dataBaseScore;           // 基準値
            _rewardDataBaseCombo     = ResultRapData.data.dataBaseCombo;           // 基準値
            _rewardDataBaseTotal     = ResultRapData.data.dataBaseTotal;           // 基準値
            _rewardScore             = ResultRapData.data.dataRewardScore;         // 基準値
            _rewardCombo             = ResultRapData.data.dataRewardCombo;         // 基準値
            _rewardTotal             = ResultRapData.data.dataRewardTotal;         // 基準値

            _clickEnabled            = false;                                      // クリック制限
            _movedLive               = false;                                      // 報酬がある場合つけるチェック

            InitRewardWindow(data_);
        }
        
        /// <summary>
        /// 指定データでリワードウィンドウを初期化
        /// </summary>
        /// <param name="data_">ウィンドウ表示データ</param>
        public void initRewardWindow(ResultWindowController.ResultRewardWindowData data_)
        {
            // RAPDataを初期化
            ResultRapData.data.rankRewardWindowItem = new Dictionary<byte, Dictionary<byte, ItemList>>();
            // The overload that takes ResultRewardWindowData prepares the window for a song not
            // just played. It first replaces rankRewardWindowItem with an empty dictionary, which
            // makes every ContainsKey check in execRewardWindow fail, so no slot counts as newly
            // obtained and only reward.isGet marks obtained slots. The song record found here by
            // id and difficulty feeds all six Result calls below.
            var songData = DataManager.songInData(data_.songId, data_.difficulty);

            _rewardDataBaseScore     = Result.getResultRankData(Result.eRankData.kScore, songData);
            _rewardDataBaseCombo     = Result.getResultRankData(Result.eRankData.kCombo, songData);
            _rewardDataBaseTotal     = Result.getResultRankData(Result.eRankData.kTotal, songData);
            // Rewards are computed against the player's best rank of each type; the nullable ranks
            // are passed on as they are.
            _rewardScore             = Result.getResultRewardData(Result.eRankData.kScore, songData, data_.maxScoreRank);
            _rewardCombo             = Result.getResultRewardData(Result.eRankData.kCombo, songData, data_.maxComboRank);
            _rewardTotal             = Result.getResultRewardData(Result.eRankData.kTotal, songData, data_.maxTotalRank);

            // Clicks work from the start, and _movedLive true makes execRewardWindow show the
            // all-clear state right at open, since no get animation runs.
            _clickEnabled = true;
            _movedLive    = true;
            InitRewardWindow(data_);
        }

        /// <summary>
        /// リワードウィンドウを実行
        /// </summary>
        public bool execRewardWindow () {
            // ウィンドウ実行
            switch(_step) {
                // execRewardWindow is polled until it returns true. kOpen opens and fills the
                // window in one call, kOpenInit finds the dialog Animator on the next call, and
                // kAnimation waits for the dialog to finish opening, then plays each newly
                // obtained slot in turn. After that the method parks in kWait and returns
                // _sequeEnd, which key 1 sets through CloseAction.
                case step.kOpen: {
                    WindowManager.boxOpenId33(_kWindowKey, string.Empty, _prefScore,
                                              WindowManager.scrollType.kScroll03clippingNone, _dicOpenReward, CloseAction);
                    _step = step.kOpenInit;
                    var body = WindowManager.bodyObject(_kWindowKey);
                    var labelPath = "LabelS_";
                    var ctrlbel = "Label_";
                    // ラベルのデータ
                    Util.getChildComp<UILabel>(body, ctrlbel + "Title").text        = _rewardWindowData.title;
                    Util.getChildComp<UILabel>(body, ctrlbel + "UnitName").text     = _rewardWindowData.teamName;
                    var spriteType = "CardIcon_Type_";
                    Util.getChildComp<UISprite>(body, "IconType").spriteName        = spriteType + Util.padInt2Str(_rewardWindowData.musicElement, 1);
                    Util.getChildComp<UILabel>(body, ctrlbel + "LPNum").text        = _rewardWindowData.usedLP.ToString();
                    // Difficulty icons are numbered from 0, so difficulty 1 uses Result_IconLv_0.
                    Util.getChildComp<UISprite>(body, "IconLv").spriteName          = "Result_IconLv_" + Util.padInt2Str(_rewardWindowData.difficulty - 1, 1);
                    // Ten level marks; mark i is shown when i is at most difficultyRank, so a rank
                    // of 7 lights marks 01-07 and hides 08-10.
                    for (var i = 1; i <= 10; i ++) {
                        Util.getChild(body, "Ctrl_LvMark/LvMark" + Util.padInt2Str(i, 2)).SetActive(i <= _rewardWindowData.difficultyRank);
                    }
                    Util.getChildComp<UILabel>(body, ctrlbel + "ScoreNum").text     = Util.padInt2Str(_rewardWindowData.highScore, 1);
                    Util.getChildComp<UILabel>(body, ctrlbel + "ComboNum").text     = Util.padInt2Str(_rewardWindowData.maxCombo, 1);
                    // A null maxTotalRank shows the rank icon numbered 0.
                    Util.getChildComp<UISprite>(body, "IconScoreRank").spriteName   = _kIconRank + Util.padInt2Str(_rewardWindowData.maxTotalRank ?? 0, 1);
                    // 報酬のアイテム
                    _animBaseItem = null;
                    _listGetAnimation.Clear();
                    var rootPath = _kRootRankItem;
                    var count = 0;
                    // Slot i is bound to type i / 4 and rank i % 4 + 1, so slot 0 is score C, slot
                    // 7 combo S and slot 11 total S.
                    for (var i = 0; i < _kMaxWindowLoop; i ++) {
                        int type = -1;  // arcなし
                        int div = 0;    // arcなし
                        ResultRewardData.ReusltRewardStruct reward = GetReward(i, out type, out div);
                        // パス
                        var jointPath = rootPath + Util.padInt2Str(i + 1, 2);
                        var rewardItem = jointPath + "/" + _kResultIconRank;
                        var ctrlItem = rewardItem + "/Ctrl_Item";
                        var ctrlRank = rewardItem + "/Ctrl_Rank";
                        var ctrlIcon = rewardItem + "/Ctrl_IconRank";
                        // テクスチャ取得
                        int iconTextureKey = int.Parse(Util.padInt2Str(reward.iconId, 1) + Util.padInt2Str(reward.iconVId, 1));
                        UnityEngine.Texture2D tex = _itemTextureList[iconTextureKey];
                        // 簡易アイテム
                        Util.getChildComp<UISprite> (body, ctrlItem + "/IconItemRank").spriteName = _kIconRank + Util.padInt2Str(div + 1, 1);
                        Util.getChildComp<UITexture>  (body, ctrlItem + "/Img_ItemS"   ).mainTexture = _listItemTexture[iconTextureKey];
                        Util.getChildComp<UILabel>    (body, ctrlItem + "/Label_ItemSNum").text = reward.num.ToString();
                        // 報酬を選択時のテキスト変更
                        string txt = string.Empty;
                        string txtType = string.Empty;
                        // カーソル
                        GameObject objectCursor = null;
                        var cursor = Util.getChild(body, ctrlItem + "/Cursor");
                        cursor.SetActive(false);
                        objectCursor = cursor;
                        var cursorToItem = Util.getChild(body, rewardItem + "/Ctrl_IconCursor");
                        cursorToItem.SetActive(false);
                        if (reward.isGet) {
                            objectCursor = cursorToItem;
                        }
                        // 獲得状態
                        int num = div + 1;
                        bool isGet = false;
                        switch (type) {
                        // Score slot: the condition text takes the score threshold of this rank,
                        // and a reward obtained in this play queues the slot for the get animation
                        // with its large texture and icon cursor.
                        case _kTyepScore: {
                            txt = StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoScore_Window);
                            txt = Util.replaceMulti(txt, new string[]{GetRankDataInt2Str(i, GetRankData(i))});
                            txtType = StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoItemAnnounce1_Window);
                            if (ResultRapData.data.rankRewardWindowItem.ContainsKey(1)) {
                                // The assignment inside the condition also records isGet for the
                                // S-rank count below.
                                if (isGet = ResultRapData.data.rankRewardWindowItem[1].ContainsKey((byte)num)) {
                                    _listGetAnimation.Add(new ResultWindowAnimator(Util.getChildComp<Animator>(body, rewardItem), tex, cursorToItem));
                                    objectCursor = cursorToItem;
                                }
                            }
                            break;}
                        case _kTyepCombo: {
                            txt = StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoCombo_Window);
                            txt = Util.replaceMulti(txt, new string[]{GetRankDataInt2Str(i, GetRankData(i))});
                            txtType = StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoItemAnnounce2_Window);
                            if (ResultRapData.data.rankRewardWindowItem.ContainsKey(2)) {
                                if (isGet = ResultRapData.data.rankRewardWindowItem[2].ContainsKey((byte)num)) {
                                    _listGetAnimation.Add(new ResultWindowAnimator(Util.getChildComp<Animator>(body, rewardItem), tex, cursorToItem));
                                    objectCursor = cursorToItem;
                                }
                            }
                            break;}
                        // Total slot: the condition text takes three values from the rank's total
                        // entry, in the order score, combo, perfect.
                        case _kTyepTotal: {
                            txt = StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoTotalRank_Window);
                            var data = GetTotalRankData(i, GetRankData(i));
                            txt = Util.replaceMulti(txt, new string[]{Util.padUint2Str(data.score, 1), Util.padUShort2Str(data.combo, 1), Util.padUShort2Str(data.perfect, 1)});
                            txtType = StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoItemAnnounce3_Window);
                            if (ResultRapData.data.rankRewardWindowItem.ContainsKey(3)) {
                                if (isGet = ResultRapData.data.rankRewardWindowItem[3].ContainsKey((byte)num)) {
                                    _listGetAnimation.Add(new ResultWindowAnimator(Util.getChildComp<Animator>(body, rewardItem), tex, cursorToItem));
                                    objectCursor = cursorToItem;
                                }
                            }
                            break;}
                        }
                        // リザルト報酬ゼロかどうか
                        if (num == 4) {
                            if (isGet || reward.isGet) {
                                count ++;
                            }
                        }
                        // イベント
                        var actionButton = Util.getComponentToObject<MenuButtonClickEventDelegate>(
                            Util.getChild(body, jointPath)
                       );
                        // The slot's click handlers are cleared before one is added, so reopening
                        // the window leaves a single handler per slot.
                        actionButton.onClick.Clear();
                        // A for loop has one i for all iterations, so the handler captures the
                        // copy idx; capturing i would give every slot the final value 12. The
                        // other captured locals are declared inside the loop body and are already
                        // one per slot.
                        int idx = i;
                        EventDelegate.Add(actionButton.onClick, () => {
                            // Clicks are ignored while the get animations run; _clickEnabled turns
                            // true in kAnimation, or at init on the overload path.
                            if (_clickEnabled == false) { return; }
                            ResidentCueManager.clickPlay();

                            // Clicking fills the base item panel with this slot's large texture,
                            // rank, announcement text, count and condition text.
                            Util.getChildComp<UITexture>(body, _kBaseItemImgPath).mainTexture       = _itemTextureList[iconTextureKey];
                            Util.getChildComp<UILabel>  (body, _kBaseItemTextRankPath).text         = Util.replaceMulti(_replaceRank, new string[]{GetRankStr(idx)});
                            Util.getChildComp<UILabel>  (body, _kBaseItemTextScorePath).text        = txtType;
                            Util.getChildComp<UILabel>  (body, _kBaseItemTextItemPath).text         = Util.padUint2Str(reward.num, 1);
                            string work = string.Empty;
                            // The unit suffix follows reward.type: 2 uses System_Coin, 3 and 6
                            // System_Mai, 4, 5 and 9 System_ko, 7 System_Pt, 8 System_Exp; type 1
                            // and any other type get no suffix.
                            switch (reward.type) {
                            case 1  : {work = string.Empty;                             break;}
                            case 2  : {work = StringIchuManager.getString(enStr.System_Coin); break;}
                            case 3  : 
                            case 6  : {work = StringIchuManager.getString(enStr.System_Mai);  break;}
                            case 4  : 
                            case 5  : 
                            case 9  : {work = StringIchuManager.getString(enStr.System_ko);   break;}
                            case 7  : {work = StringIchuManager.getString(enStr.System_Pt);   break;}
                            case 8  : {work = StringIchuManager.getString(enStr.System_Exp);  break;}
                            }
                            Util.getChildComp<UILabel>  (body, _kBaseItemTextItemStringPath).text     = work;
                            Util.getChildComp<UILabel>  (body, _kGetTextPath).text                  = txt;
                            Util.getChild(body, _kBaseItemImgPath).gameObject.SetActive(true);
                            Util.getChild(body, _kGetPath).SetActive(true);
                            // Base sprite variant 0 replaces variant 1, which SetAllClear may have
                            // set.
                            Util.getChildComp<UISprite> (body, _kBaseItemPath).spriteName           = _kSpriteResultBaseItem + "0";
                            // Only one cursor is lit at a time: the previously clicked slot's
                            // cursor is turned off unless it is this same one.
                            objectCursor.SetActive(true);
                            if (_clickObject != null && _clickObject.Equals(objectCursor) == false) {
                                _clickObject.SetActive(false);
                            }
                            _clickObject = objectCursor;
                        });

                        // 獲得済み
                        if (reward.isGet) {
                            // Rewards obtained before this play show their obtained state at once;
                            // new ones reach it through the kIn animation in ratorPlayAnimation.
                            Util.playAnimation(Util.getChildComp<Animator>(body, rewardItem), Util.AnimationKey.kOn);
                        }

                        // ランクアイコン
                        var icon = _kSpriteResultIconRank + Util.padInt2Str(div + 1, 1);
                        Util.getChildComp<UISprite>(body, ctrlRank + "/Icon").spriteName = icon;
                        Util.getChildComp<UISprite>(body, ctrlIcon + "/Icon").spriteName = icon;

                        // アイテムボタンの当たり判定をオンに
                        Util.getChildComp<BoxCollider>(body, jointPath).isTrigger = true;

                        // Every cursor starts hidden; a click or the get animation lights it
                        // later.
                        objectCursor.SetActive(false);
                    }
                    // Fixed here for this open and read by SetAllClear.
                    _allClear = count == 3;
                    // The base panel starts with the image and Get label hidden, showing only the
                    // description text until a slot is clicked.
                    SetBaseItem(body, false, 
                        string.Empty, 
                        string.Empty, 
                        string.Empty, 
                        StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoDescription_Window));
                    // 最初から報酬を受け取っていたら
                    if (_movedLive) {
                        SetAllClear();
                    }
                    // The base item Animator is fetched after the loop because ratorPlayAnimation
                    // reads it; creating the iterator runs none of its body until kAnimation calls
                    // MoveNext.
                    _animBaseItem = Util.getChildComp<Animator>(body, _kBaseItemPath + "/Ctrl_Item"); }
                    _animBaseItem.gameObject.SetActive(true);
                    // kOff puts the base item in its hidden state before any get animation.
                    Util.playAnimation(_animBaseItem, Util.AnimationKey.kOff);
                    _ratorAnimation = ratorPlayAnimation();
                    return false;
                // The dialog's Animator sits three parents above the body object and is read one
                // call after opening.
                case step.kOpenInit: {
                    var body = WindowManager.bodyObject(_kWindowKey);
                    _windowDialog =  body.transform.parent.parent.parent.
                                     GetComponent<Animator>();
                    _step = step.kAnimation; 
                    return false; }
                case step.kAnimation:{
                    // Waits for the dialog's open animation to reach normalized time 1, then
                    // advances the get animation one step per poll until the iterator is
                    // exhausted.
                    if (_windowDialog.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) { return false; }
                    if (_ratorAnimation.MoveNext())                                         { return false; }
                    // Clicks are enabled only after all get animations, and the all-clear text is
                    // set now so those animations no longer overwrite the base panel.
                    _clickEnabled = true;
                    SetAllClear();
                    break;}
            }
            // Every state that breaks out, and every later call in kWait or kFinish, ends here and
            // reports _sequeEnd.
            _step = step.kWait;
            return _sequeEnd;
        }

        /// <summary>
        /// Shows the all-clear message and switches the base sprite to variant 1, only when all
        /// three S-rank rewards are obtained.
        /// </summary>
        private void SetAllClear() {
            if (_allClear == false) {
                return;
            }
            var body = WindowManager.bodyObject(_kWindowKey);
            SetBaseItem(body, false,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        StringIchuManager.getString(enStr.MusicRewardInfo_MusicRewardInfoAllClear_Window));
            Util.getChildComp<UISprite>(body, _kBaseItemPath).spriteName = _kSpriteResultBaseItem + "1";
        }

        /// <summary>
        /// Plays the newly obtained slots one after another: each starts its slot's kIn animation,
        /// plays the get SE, puts its texture on the base item, replays the base item's kOn then
        /// kIn and lights the slot's cursor. After one yield it waits for the animations, then
        /// hides the cursor. With no new rewards it yields once and ends.
        /// </summary>
        private IEnumerator ratorPlayAnimation() {
            var obj = _animBaseItem.gameObject;
            var findObj = Util.getChildComp<UITexture>(obj, "Img_Item");
            for (int i = 0, max = _listGetAnimation.Count; i < max; i ++) {
                var animObj = _listGetAnimation[i];
                Util.playAnimation(animObj.anim, Util.AnimationKey.kIn);
                ResidentCueManager.menuSePlay(_kSEGet);
                findObj.mainTexture     = animObj.tex;
                Util.playAnimation(_animBaseItem, Util.AnimationKey.kOn);
                Util.playAnimation(_animBaseItem, Util.AnimationKey.kIn);
                animObj.cursor.SetActive(true);
                // One poll passes before the state is read, so the check below sees the animation
                // just started.
                yield return 0;
                AnimatorStateInfo ai;
                // The wait stops as soon as either the slot animation or the base item animation
                // reaches normalized time 1, not when both do.
                while ((ai = animObj.anim.GetCurrentAnimatorStateInfo(0) ).normalizedTime < 1.0f &&
                       _animBaseItem.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
                    yield return 0;
                }
                animObj.cursor.SetActive(false);
            }
            yield return 0;
        }

        #endregion

        #region 友人申請の処理 Result_FriendWindow.prefabを使用
        /// <summary>
        /// 友人申請結果を行う
        /// </summary>
        public void initFriendWindow() {
            // Prepares the friend request for the player met in this result. Key 8 queues the
            // request, key 16 finishes without sending, and the confirm window's key 4 finishes
            // after a successful request.
            _prefFriend = ResourceManager.load<GameObject>("Data/UI/Result/Result_LinkWinL");

            // 友人申請完了後は実行しない
            isFriend = ResultRapData.data.friendData.friend_status == (byte)global::Common.Define.FriendStatusType.FRIEND;
            if (isFriend) { return; }

            _dicOpenFriend = new Dictionary<int, System.Action>();
            _dicOpenFriend.Add(8, ()=> {
                Close();

                _next = step.kSubmit;
            });
            _dicOpenFriend.Add(16, ()=> {
                Close();

                _next = step.kFinish;
            });
            _dicOpenConfirm = new Dictionary<int, System.Action>();
            _dicOpenConfirm.Add(4, ()=> {
                Close();
                // 完了窓を挟んで終了
                _next = step.kFinish;
            });
            _messageFriend = Util.replaceMulti(StringIchuManager.getString(enStr.Result_Result_FriendRequestEnd_Window), new string[]{ResultRapData.data.friendData.player_name});
            _titleFriend = StringIchuManager.getString(enStr.Result_Result_FriendRequestEnd_WindowTitle);

            // The iterator is created here but sends nothing until execFriendResult first calls
            // MoveNext in kSubmit.
            _ratorSubmit = SubmitRequest();

            _step = step.kOpen;
            _sequeEnd = false;
        }

        /// <summary>
        /// ポイント取得窓の初期化
        /// </summary>
        public void initGetPointWindow() {

        }

        /// <summary>
        /// 申請結果ウィンドウの実行
        /// </summary>
        public bool execFriendResult () {

            // Polled until true. kOpen shows the player's card, name, rank, introduction and
            // friend points; key 8 moves to kSubmit, where the request iterator is advanced once
            // per call. Success opens the confirm window in kConfirm, while failure ends the flow
            // at once.
            switch(_step) {
                case step.kOpen: {
                    WindowManager.boxOpenId12(_kWindowKey, _titleFriend, _prefFriend, 
                                      WindowManager.scrollType.kScroll01clippingNone, _dicOpenFriend, CloseAction);
                    var body = WindowManager.bodyObject(_kWindowKey);
                    var prefix = "Link_Chr";
                    var pathIcon = prefix + "/CardIcon_Base";
                    // 数値上書き
                    Util.getChildComp<UITexture>(body, pathIcon + "/Img_Chr").mainTexture = ResourceManager.load2(DataManager.cardIdToIconFileName(ResultRapData.data.friendData.card.card_id)).LoadAsset(DataManager.cardIdToIconFileName(ResultRapData.data.friendData.card.card_id), typeof(Texture)) as Texture;
                    Util.getChildComp<UISprite>(body,  pathIcon + "/Frame").spriteName             = DataManager.cardIdToIconFrameName(ResultRapData.data.friendData.card.card_id);
                    Util.setUILabelTextFromString(body, "Label_Name",                        ResultRapData.data.friendData.player_name);
                    Util.setUILabelTextFromString(body, "Label_RankNum",                     Util.padInt2Str(ResultRapData.data.friendData.player_rank,        1));
                    Util.setUILabelTextFromString(body, "Label_SupTxt",                      ResultRapData.data.friendData.self_introduction);
                    Util.setUILabelTextFromString(body, "Label_FrePtNum",                    Util.padUShort2Str(ResultRapData.data.friendData.add_friend_point ?? 0, 1));
                    Util.setUILabelTextFromString(body, prefix + "/CardIcon_Info/Ctrl_ValueLabel/Label_Value", StringIchuManager.getString(enStr.System_LvEn) + Util.padUShort2Str(ResultRapData.data.friendData.card.card_level,   1));
                    // The friend point labels are hidden when add_friend_point is null or zero.
                    var isExist = (ResultRapData.data.friendData.add_friend_point ?? 0) != 0;
                    Util.getChild(body, "LabelS_FrePt").SetActive(isExist);
                    Util.getChild(body, "Label_FrePtNum").SetActive(isExist);
                    Util.getChild(body, "LabelS_FrePt2").SetActive(isExist);
                }
                break;
            case step.kSubmit: {
                // Only a value other than kWait ends the wait; while the network is active the
                // iterator yields kWait and nothing changes.
                if (_ratorSubmit.MoveNext() && _ratorSubmit.Current != response.kWait) {
                    if (_ratorSubmit.Current == response.kSuccess) {
                        _step = step.kConfirm;
                    } else {
                        // A failed request ends the flow without a confirm window; isAbort and
                        // success tell the caller what happened.
                        _sequeEnd = true;
                    }
                }
                return _sequeEnd; }
            // The confirm window replaces the friend window, and its key 4 queues kFinish.
            case step.kConfirm: {
                WindowManager.boxOpenId02(_kWindowKey, _titleFriend, _messageFriend, 
                                       WindowManager.scrollType.kScroll01, _dicOpenConfirm, CloseAction);
                break; }
            // kPoint opens the same confirm window as kConfirm.
            case step.kPoint: {
                WindowManager.boxOpenId02(_kWindowKey, _titleFriend, _messageFriend, 
                                       WindowManager.scrollType.kScroll01, _dicOpenConfirm, CloseAction);
                break;
                }
            }
            // After opening a window the flow waits in kWait until CloseAction sets the next step.
            _step = step.kWait;
            return _sequeEnd;
        }

        /// <summary>
        /// イベント終了ウィンドウ初期化
        /// </summary>
        public void initEventEnd() {
            // Prepares a single notice window whose key 4 closes it and queues kFinish.
            _dicOpenConfirm = new Dictionary<int, System.Action>();
            _dicOpenConfirm.Add(4, ()=> {
                Close();
                // 完了窓を挟んで終了
                _next = step.kFinish;
            });
            _step = step.kOpen;
            _sequeEnd = false;
        }

        /// <summary>
        /// Opens the event-end notice on the first call after initEventEnd, then parks in kNone and
        /// returns _sequeEnd until key 4 closes the notice.
        /// </summary>
        public bool openEventEndWindow() {
            switch (_step) {
            case step.kOpen: {
                WindowManager.boxOpenId02(_kWindowKey, 
                    StringIchuManager.getString(enStr.Result_Result_EventEnd_WindowTitle), StringIchuManager.getString(enStr.Result_Result_EventEnd_Window), 
                    WindowManager.scrollType.kScroll01clippingNone, _dicOpenConfirm, CloseAction);
                break;
            }
            }
            _step = step.kNone;
            return _sequeEnd;
        }

        /// <summary>
        /// サーバーにフレンド申請を送るイテレータ
        /// </summary>
        IEnumerator<response> SubmitRequest () {
            // Sends the friend request for the result's player, yields kWait each poll while
            // NetworkManager is active, then yields one final value. res starts as kFaild and only
            // the success callback changes it, so a request ended by the error handler yields
            // kFaild. The connecting indicator stays on for the whole request.
            LoadingCtlManager.connectingDraw(true);

            response res = response.kFaild;
            friendRequestRequest data = new friendRequestRequest(ResultRapData.data.friendData.player_id);
            NetworkManager.friendRequestAccess(data,
                                 ()=> {
                    res = response.kSuccess;
                    success = true;
                    // Ending the network here is what stops the isNetworkActive wait below.
                    NetworkManager.end();
                },
                RequestErrorHandleAction);
            while (NetworkManager.isNetworkActive()) { yield return response.kWait; }


            LoadingCtlManager.connectingDraw(false);
            yield return res;
        }
        #endregion

        /// <summary>
        /// Puts the status property back to kNone.
        /// </summary>
        public void resetStatus() {
            _status = ResultConst.windowStatus.kNone;
        }

        /// <summary>
        /// Common reset for both reward init overloads: back to kOpen with no pending end, no
        /// iterator, no clicked slot and no all-clear. It then loads the large (Item01) and small
        /// (Item02) texture of each of the twelve rewards, keyed by the iconId and iconVId strings
        /// joined and parsed. A texture that fails to load gets no entry under its key.
        /// </summary>
        private void InitRewardWindow(ResultWindowController.ResultRewardWindowData data_) {
            // 初期化
            _step = step.kOpen;
            _sequeEnd = false;
            _ratorAnimation = null;
            _clickObject = null;
            _allClear = false;

            _rewardWindowData = data_;

            // アイテムのテクスチャをリストにいれる
            _itemTextureList = new Dictionary<int, UnityEngine.Texture2D>();
            _listItemTexture = new Dictionary<int, UnityEngine.Texture2D>();
            for (var i = 0; i < _kMaxWindowLoop; i ++) {
                int keyArc  = -1;
                int divArc  = 0;
                ResultRewardData.ReusltRewardStruct reward     = GetReward(i, out keyArc, out divArc);
                // テクスチャ取得
                int key = int.Parse(Util.padInt2Str(reward.iconId, 1) + Util.padInt2Str(reward.iconVId, 1));
                if (_itemTextureList.ContainsKey(key) == false) {
                    // The file path pads iconId to two digits, unlike the dictionary key.
                    UnityEngine.Texture2D tex       = ResourceManager.load<UnityEngine.Texture2D>("Data/Img/Item01/Item01_" + Util.padInt2Str(reward.iconId, 2) + "_" + Util.padInt2Str(reward.iconVId, 1));
                    if (tex != null) {
                        _itemTextureList.Add(int.Parse(Util.padInt2Str(reward.iconId, 1) + Util.padInt2Str(reward.iconVId, 1)), tex);
                    }
                }
                if (_listItemTexture.ContainsKey(key) == false) {
                    UnityEngine.Texture2D itemnnS       = ResourceManager.load<UnityEngine.Texture2D>("Data/Img/Item02/Item02_" + Util.padInt2Str(reward.iconId, 2) + "_" + Util.padInt2Str(reward.iconVId, 1));
                    if (itemnnS != null) {
                        _listItemTexture.Add(int.Parse(Util.padInt2Str(reward.iconId, 1) + Util.padInt2Str(reward.iconVId, 1)), itemnnS);
                    }
                }
            }
        }

        /// <summary>
        /// Closes whatever window is open under the shared key.
        /// </summary>
        private void Close() {
            WindowManager.close(_kWindowKey);
        }

        /// <summary>
        /// 閉じると同時に登録していた処理を実行
        /// </summary>
        private void CloseAction() {
            // Close callback of every window here. When the key pressed queued kFinish it ends the
            // flow and turns off NoTouchManager's touch block. Both reward texture dictionaries
            // are emptied on every close, so reopening the reward window needs InitRewardWindow
            // first. Finally _step takes _next, handing the exec method the state chosen by the
            // key.
            if (_next == step.kFinish) {
                _sequeEnd = true;
                NoTouchManager.noTouchEnable(false); 
            }
            _itemTextureList.Clear();
            _listItemTexture.Clear();
            _step = _next;
        }

        /// <summary>
        /// ネットワークのエラーの処理
        /// </summary>
        /// <param name="e_">Error object.</param>
        protected void RequestErrorHandleAction(ErrorObject e_) {
            // Error handler for both network requests. Status 551 opens the error window with a
            // callback that aborts and ends the network. Otherwise ErrorManager picks the
            // reaction: return to title aborts and ends the network, reconnection retries and
            // leaves the network active so the request iterator keeps yielding kWait, and anything
            // else just ends the network. Once the network has ended, the iterator yields kFaild.
            if (e_.errorType == ConstManager.kNetworkStatusCode551) {
                ErrorManager.openErrorWindow(e_, null, null, null, 
                                      ()=> { 
                    isAbort = true;
                    NetworkManager.end();
                });
                return;
            }
            System.Action action;
            switch (ErrorManager.errorAction(e_)) {
            case ConstManager.kErrorActionTitleReturn: {
                action = ()=> { 
                    isAbort = true;
                    NetworkManager.end(); }; 
                break;}
            case ConstManager.kErrorActionReconnection:   {
                action = ()=> { NetworkManager.retryIdentity(); };
                break;}
            default: {
                // 閉じる
                action = ()=> { NetworkManager.end();       }; 
                break;}
            }
            ErrorManager.openErrorWindow(e_, action, null, null, null);
        }

        /// <summary> jackイベント時の窓の実行 </summary>
        public void initJack(ushort eventId_, long encounterNo_) {
            // Prepares the jack request for one event and encounter: key 8 queues the request and
            // key 16 finishes without sending. The ids are stored now and read when the request
            // iterator first runs.
            _dicOpenJack = new Dictionary<int, System.Action>();
            _dicOpenJack.Add(8, ()=> {
                Close();

                _next = step.kSubmit;
            });
            _dicOpenJack.Add(16, ()=> {
                Close();

                _next = step.kFinish;
            });

            _titleJack = StringIchuManager.getString(enStr.Event_Event_Jack_WindowTitle_01);
            _messageJack = StringIchuManager.getString(enStr.Event_Event_Jack_Window_01);

            _step = step.kOpen;
            _jackEventId = eventId_;
            _jackEncounterNo = encounterNo_;
            _ratorSubmit = SubmitJackRequest();
            _sequeEnd = false;
        }

        /// <summary> jackイベントウィンドウ実行 </summary>
        public bool execJack () {
            // Polled until true: opens the jack message window, then in kSubmit advances the
            // request iterator once per call. Any final result, success or failure, ends the flow;
            // the success property tells them apart.
            switch(_step) {
            case step.kOpen: {
                WindowManager.boxOpenId12(_kWindowKey, _titleJack, _messageJack, 
                                          WindowManager.scrollType.kScroll01clippingNone, _dicOpenJack, CloseAction);
                break; }
            case step.kSubmit: {
                if (_ratorSubmit.MoveNext() && _ratorSubmit.Current != response.kWait) {
                    _sequeEnd = true;
                }
                return _sequeEnd; }
            }
            _step = step.kWait;
            return _sequeEnd;
        }

        /// <summary> jackイベント報酬確認の共通通信のイテレータ </summary>
        IEnumerator<response> SubmitJackRequest () {
            // Same pattern as SubmitRequest, sending the stored event id and encounter number.
            LoadingCtlManager.connectingDraw(true);

            response res = response.kFaild;
            jackEventHelpRequest data = new jackEventHelpRequest (_jackEventId, _jackEncounterNo);
            NetworkManager.jackEventHelpAccess(data, () => {
                    res = response.kSuccess;
                    success = true;
                    NetworkManager.end();
                },
                RequestErrorHandleAction);
            while (NetworkManager.isNetworkActive()) { yield return response.kWait; }

            LoadingCtlManager.connectingDraw(false);
            yield return res;
        }

        /// <summary>
        /// ランクの基礎データをウィンドウに
        /// </summary>
        private ResultRewardData.ReusltRewardStruct GetReward(int key_, out int type_, out int div_) {
            // Resolves a slot index to its reward and reports its type and rank through the out
            // parameters. Example: slot 9 gives type 9 / 4 = 2 (total) and rank 9 % 4 + 1 = 2, so
            // reward b, with div_ = 1. div_ is the rank counted from 0 (c 0 to s 3), and callers
            // add 1 for sprite names and the rankRewardWindowItem key. Only slots 0-11 select
            // reward data.
            ResultRewardData win = null;
            int keyArc = CalcType(key_);
            switch (keyArc) {
            case _kTyepScore: {win = _rewardScore;  break;}
            case _kTyepCombo: {win = _rewardCombo;  break;}
            case _kTyepTotal: {win = _rewardTotal;  break;}
            }
            type_ = keyArc; // 完了窓用、スコアコンボ制御用にタイプを呼出し元へと渡す
            ResultRewardData.ReusltRewardStruct ret = null;
            keyArc = CalcRank(key_);
            switch (keyArc) {
            case 1: {ret = win.c; break;}
            case 2: {ret = win.b; break;}
            case 3: {ret = win.a; break;}
            case 4: {ret = win.s; break;}
            }
            div_ = keyArc - 1;

            return ret;
        }

        /// <summary>
        /// Slot index to type: 0-3 score, 4-7 combo, 8-11 total.
        /// </summary>
        private int CalcType(int i_) {
            return i_ / _kDivBaseInt;
        }

        /// <summary>
        /// Slot index to rank 1 to 4 (c, b, a, s); for example 6 gives 3.
        /// </summary>
        private int CalcRank(int i_) {
            return i_ % _kDivBaseInt + 1;
        }

        /// <summary>
        /// Writes the whole base item panel in one call: image and Get label visibility, three text
        /// labels and the condition text, with the unit label always cleared.
        /// </summary>
        private void SetBaseItem(GameObject pref_, bool active_, string textRank_, string txtScore_, string textItem_, string textGet_) {
            Util.getChild(pref_, _kBaseItemImgPath).SetActive(active_);
            Util.getChildComp<UILabel>(pref_, _kBaseItemTextRankPath).text      = textRank_;
            Util.getChildComp<UILabel>(pref_, _kBaseItemTextScorePath).text     = txtScore_;
            Util.getChildComp<UILabel>(pref_, _kBaseItemTextItemPath).text      = textItem_;
            Util.getChildComp<UILabel>(pref_, _kBaseItemTextItemStringPath).text      = string.Empty;
            Util.getChild(pref_, _kGetPath).SetActive(active_);
            Util.getChildComp<UILabel>(pref_, _kGetTextPath).text               = textGet_;
        }

        #region OverWindow オーバー時の完了窓の処理
        /// <summary> オーバー窓の初期化 </summary>
        /// <remarks> 全ての報酬確認が終了した後に使われる </remarks>
        public void overInit() {
            // Prepares the notices for cards or items over their limit; the flags in
            // ResultRapData.data decide at exec time which of them appear.
            _messageOverCard = StringIchuManager.getString(enStr.MenuCommon_Common_IchuOver04_Window);
            _messageOverItem = StringIchuManager.getString(enStr.MenuCommon_Common_ItemOver_Window);
            _titleOverCard = StringIchuManager.getString(enStr.MenuCommon_Common_IchuOver_WindowTitle);
            _titleOverItem = StringIchuManager.getString(enStr.MenuCommon_Common_ItemOver_WindowTitle);

            _step = step.kOverCard;
            _sequeEnd = false;
        }

        /// <summary> オーバー窓実行 </summary>
        public bool overExec () {
            // Polled until true. Card over opens the card notice and queues either kOverItem or
            // kFinish; without it the step moves to kOverItem and returns false, so the item check
            // runs on the next call. Item over opens the item notice and queues kFinish; without
            // it the flow ends at once. Example: both flags give card notice, close, item notice,
            // close, end; neither flag ends on the second call.
            switch(_step) {
            case step.kOverCard: {
                if (ResultRapData.data.isOverCard) {
                    WindowManager.boxOpenId02(_kWindowKey, 
                                           _titleOverCard, _messageOverCard, 
                                           WindowManager.scrollType.kScroll01clippingNone, _dicOpenOver, CloseAction);
                    if (ResultRapData.data.isOverItem) {
                        _next = step.kOverItem;
                    } else {
                        _next = step.kFinish;
                    }
                } else {
                    _step = step.kOverItem;
                    return false;
                    }
                break; }
            case step.kOverItem: {
                if (ResultRapData.data.isOverItem) {
                    WindowManager.boxOpenId12(_kWindowKey, 
                                              _titleOverItem, _messageOverItem, 
                                              WindowManager.scrollType.kScroll01clippingNone, _dicOpenOver, CloseAction);
                    _next = step.kFinish;
                } else {
                    _sequeEnd = true;
                }
                break; }
            }
            _step = step.kWait;
            return _sequeEnd;
        }
        #endregion

        #region 全ての初期データがある場合のクリアしない場合のリワードウィンドウ
        /// <summary>
        /// Prepares the maniac clear-condition list: key 1 only closes, and _next is preset to
        /// kFinish so closing ends the flow. One ManiacData is built per play type, the old style
        /// type only at Expert difficulty, and the type of this play is moved to row 0, which
        /// CreateManiacScrollView draws differently. Execution reads _rewardWindowData, so an
        /// initRewardWindow call must come first.
        /// </summary>
        public void initManiacReward() {
            _prefManiac = ResourceManager.load<GameObject>("Data/UI/Result/Result_LinkWinX_Maniac");
            _dicManiac = new Dictionary<int, System.Action>();
            _dicManiac.Add(1, Close);

            _step = step.kOpen;
            _next = step.kFinish;
            _listManiac = new List<ManiacData>();
            _listManiac.Add(new ManiacData(InGameRapData.maniacTypeEasy             , enStr.MenuCommon_Maniac_LiveTypeTitle01, enStr.MenuCommon_Maniac_LiveTypeClearInfo01        ));     // かんたん
            _listManiac.Add(new ManiacData(InGameRapData.maniacType32Notes          , enStr.MenuCommon_Maniac_LiveTypeTitle02, enStr.MenuCommon_Maniac_LiveTypeClearInfo02        ));     // 32分
            _listManiac.Add(new ManiacData(InGameRapData.maniacTypeCombo05          , enStr.MenuCommon_Maniac_LiveTypeTitle03, enStr.MenuCommon_Maniac_LiveTypeClearInfo03        ));     // コンボ5
            _listManiac.Add(new ManiacData(InGameRapData.maniacTypeCombo10          , enStr.MenuCommon_Maniac_LiveTypeTitle04, enStr.MenuCommon_Maniac_LiveTypeClearInfo04        ));     // コンボ10
            _listManiac.Add(new ManiacData(InGameRapData.maniacTypeCombo15          , enStr.MenuCommon_Maniac_LiveTypeTitle05, enStr.MenuCommon_Maniac_LiveTypeClearInfo05        ));     // コンボ15
            _listManiac.Add(new ManiacData(InGameRapData.maniacTypePerfect          , enStr.MenuCommon_Maniac_LiveTypeTitle06, enStr.MenuCommon_Maniac_LiveTypeClearInfo06        ));     // パーフェクトライブ
            _listManiac.Add(new ManiacData(InGameRapData.maniacTypeNoArcadeColor    , enStr.MenuCommon_Maniac_LiveTypeTitle07, enStr.MenuCommon_Maniac_LiveTypeClearInfo07        ));     // アーケードカラー無し
            if (ResultRapData.data.difficulty == ConstManager.kMusicDifficultyExpert) {
                _listManiac.Add(new ManiacData(InGameRapData.maniacTypeOldType          , enStr.MenuCommon_Maniac_LiveTypeTitle08, enStr.MenuCommon_Maniac_LiveTypeClearInfo08        ));     // オールドスタイルのみ
            }

            // 達成条件が画面上にある場合は先に表示設定する
            for (var idx = 0; idx < _listManiac.Count; idx ++) {
                if (_listManiac[idx].type == InGameRapData.maniacType) {
                    var work = _listManiac[idx];
                    // Remove then Insert at 0 keeps the other entries in order, and the break
                    // leaves the loop before the changed list is walked further; with no match the
                    // easy entry stays at row 0.
                    _listManiac.Remove(work);
                    _listManiac.Insert(0, work);
                    break;
                }
            }

            _sequeEnd = false;
        }

        /// <summary>
        /// Polled until true. kOpen opens the window and fills its song panel, kOpenInit builds the
        /// scroll list of conditions, kAnimation waits for the window to finish opening, kConfirm
        /// starts row 0's kIn animation, and kPoint waits for it to end before enabling the drag
        /// collider. The method then parks in kWait and returns _sequeEnd.
        /// </summary>
        public bool execRewardManiacWindow() {
            switch(_step) {
            case step.kOpen: {
                WindowManager.boxOpenId33(_kWindowKey, string.Empty, _prefManiac,
                                          WindowManager.scrollType.kScroll03clippingNone, _dicManiac, CloseAction);
                var body = Util.getChild(WindowManager.bodyObject(_kWindowKey), "Ctrl_ClearPanel");
                Util.getChildComp<UILabel>(body, "Label_Title")     .text = _rewardWindowData.title;
                Util.getChildComp<UILabel>(body, "Label_UnitName")  .text = _rewardWindowData.teamName;
                Util.getChildComp<UISprite>(body, "Ctrl_Type/IconType").spriteName = "CardIcon_Type_" + Util.padInt2Str(_rewardWindowData.musicElement, 1);
                Util.getChildComp<UILabel>(body, "Ctrl_Lp/Label_LPNum")  .text = _rewardWindowData.usedLP.ToString();
                Util.getChildComp<UISprite>(body, "IconLv")         .spriteName = "Result_IconLv_" + Util.padInt2Str(_rewardWindowData.difficulty - 1, 1);
                for (var i = 1; i <= 10; i ++) {
                    Util.getChild(body, "Ctrl_LvMark/LvMark" + Util.padInt2Str(i, 2)).SetActive(i <= _rewardWindowData.difficultyRank);
                }
                Util.getChildComp<UILabel>(body, "Label_ScoreNum")  .text = Util.padInt2Str(_rewardWindowData.highScore, 1);
                Util.getChildComp<UILabel>(body, "Label_ComboNum")  .text = Util.padInt2Str(_rewardWindowData.maxCombo, 1);
                Util.getChildComp<UISprite>(body, "IconScoreRank")  .spriteName = _kIconRank + Util.padInt2Str(_rewardWindowData.maxTotalRank ?? 0, 1);
                _step = step.kOpenInit;
                return false;
                }
            case step.kOpenInit: {
                var body = WindowManager.bodyObject(_kWindowKey);
                // emp only serves as the template for NGUITools.AddChild and is destroyed once
                // both children exist.
                GameObject emp = new GameObject();
                // The window's own scroll view is turned off; obj1 gets a UIPanel at depth 10 and
                // obj2 a UIWidget at depth 12 to host the custom list.
                body.transform.parent.GetComponent<UIScrollView>().enabled = false;
                var obj1 = NGUITools.AddChild(body.transform.parent.parent.gameObject, emp);
                obj1.AddComponent<UIPanel>().depth = 10;
                var obj2 = NGUITools.AddChild(obj1, emp);
                obj2.AddComponent<UIWidget>().depth = _kMaxWindowLoop;
                Object.Destroy(emp);
                var scroll = Util.getComponentToObject<ScrollViewCustomOmitVertical>(obj2);
                var parts = new Dictionary<byte, GameObject>();
                // Two row templates: the default key uses Obj_01 and key 2 uses Obj_02;
                // CreateManiacScrolViewBefore picks one per row.
                parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, Util.getChild(body, "Parts/Obj_01"));
                parts.Add(2, Util.getChild(body, "Parts/Obj_02"));
                scroll.parts = parts;
                scroll.ctrlPath = Util.getChild(body, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
                scroll.panelPath = scroll.ctrlPath.transform.parent.gameObject;
                // One row per ManiacData; create receives the fill callback and the template
                // chooser.
                scroll.max = _listManiac.Count;
                scroll.create(CreateManiacScrollView, CreateManiacScrolViewBefore);
                // スクロールビューの要素数に合わせてあたり判定を大きくする
                var panel = scroll.panelPath.GetComponent<UIPanel>();
                var col = Util.getComponentToObject<BoxCollider>(obj2);
                col.isTrigger = true;
                col.size = new Vector3(panel.width, panel.height, 0);
                col.center = scroll.panelPath.transform.parent.transform.localPosition;
                var dragController = Util.getComponentToObject<UIDragScrollView>(obj2);
                dragController.scrollView = panel.gameObject.GetComponent<UIScrollView>();
                _windowManiacCollider = col;
                _windowManiacCollider.enabled = false;
                scroll.init();
                _step = step.kAnimation; 
                return false; }
            case step.kAnimation: {
                if (WindowManager.isOpenEnd(_kWindowKey) == false) {
                    return false;
                }
                _step = step.kConfirm; 
                return false;}
            case step.kConfirm: {
                // _animManiac is set when CreateManiacScrollView builds row 0.
                Util.playAnimation(_animManiac, Util.AnimationKey.kIn);
                _step = step.kPoint;
                return false;}
            case step.kPoint: {
                // The test is <= 1, so the collider is enabled only once the normalized time has
                // passed 1.
                if (_animManiac.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f) {
                    return false;
                }
                _windowManiacCollider.enabled = true;
                break;}
            }
            _step = step.kWait;
            return _sequeEnd;
        }

        /// <summary>
        /// Template chooser: the row whose index plus one equals maniacTypeOldType gets template 2
        /// (Obj_02), every other row the default.
        /// </summary>
        private byte CreateManiacScrolViewBefore(int index_) {
            return index_ + 1 == InGameRapData.maniacTypeOldType ? (byte)2 : ScrollViewCustomOmitVertical.kDefaultPartsKey;
        }

        /// <summary>
        /// Fills one row from _listManiac. Later rows show their reward, a card with its frame or
        /// an item texture plus a count, and play kOn when the condition is already cleared; rows
        /// without a reward show neither icon. Row 0 keeps its Animator as _animManiac, shows an
        /// empty card icon without count labels, and is the only row without the mask.
        /// </summary>
        private void CreateManiacScrollView(GameObject obj_, int index_) {
            var data = _listManiac[index_];
            Util.setUILabelTextFromString(Util.getChild(obj_, "Label_PlayType"), data.title);
            Util.setUILabelTextFromString(Util.getChild(obj_, "Label_ClearTex"), data.text);
            var isCard = false;
            var isItem = false;
            var ctrlIcon = Util.getChild(obj_, "Ctrl_Icon");
            var cardIcon = Util.getChild(ctrlIcon, "Link_CardIcon");
            var itemIcon = Util.getChild(ctrlIcon, "Link_ItemIcon");
            var anim = ctrlIcon.GetComponent<Animator>();
            System.Action<Texture, string> setCardTex = (tex_, name_) => {
                var prefix = "CardIcon_Base";
                Util.getChildComp<UITexture>(cardIcon, prefix + "/Img_Chr")   .mainTexture = tex_;
                Util.getChildComp<UISprite> (cardIcon, prefix + "/Frame")     .spriteName = name_;
            };
            var labelPath = "Label_Value";
            if (index_ != 0) {
                GameObject controlIcon = null;
                if (data.isEmpty == false) {
                    if (data.isCard) {
                        setCardTex(data.tex, data.frameName);
                        controlIcon = cardIcon;
                    } else {
                        Util.getChildComp<UITexture>(itemIcon, "Img_Item").mainTexture = data.tex;
                        controlIcon = itemIcon;
                    }
                    // The count label is the System_GetItem_Unit5 text with the reward's num
                    // filled in.
                    Util.setUILabelTextFromString(controlIcon, labelPath, Util.replaceMulti(StringIchuManager.getString(enStr.System_GetItem_Unit5), new []{Util.padUint2Str(data.num, 1)}));
                    isCard = data.isCard;
                    isItem = data.isCard == false;
                }
                if (data.isClear) {
                    Util.playAnimation(anim, Util.AnimationKey.kOn);
                }
            } else if (index_ == 0) {
                _animManiac = anim;
                isCard = true;
                setCardTex(null, string.Empty);
                Util.getChild(cardIcon, labelPath).SetActive(false);
                Util.getChild(itemIcon, labelPath).SetActive(false);
            }
            Util.getChild(obj_, "Ctrl_Mask").SetActive(index_ != 0);
            cardIcon.SetActive(isCard);
            itemIcon.SetActive(isItem);
        }

        /// <summary>
        /// Per play type, gathers the localized title and clear text, the reward for this song,
        /// difficulty and type, and whether the player has cleared that condition. The song counts
        /// as normal when its id is in the normal difficulty table, special when in the special
        /// table, otherwise 0.
        /// </summary>
        private class ManiacData {
            public ManiacData(byte type_, enStr title_, enStr text_) {
                type = type_;
                title   = StringIchuManager.getString(title_);
                text    = StringIchuManager.getString(text_);

                var songId = Util.padUShort2Str(InGameRapData.outside.musicData.song_id, 1);
                var div = 0;
                if (DataManager.lowFrequencyData.m_song_difficulty_normal.ContainsKey(songId)) {
                    div = ConstManager.kMusicTypeNormal;
                } else if (DataManager.basicInfoData.master.m_song_difficulty_special.ContainsKey(songId)) {
                    div = ConstManager.kMusicTypeSpecial;
                }
                var reward = DataManager.getManiacReward(InGameRapData.outside.musicData.song_id, (byte)ResultRapData.data.difficulty, type_, div);
                // The old style type never shows a reward, whatever getManiacReward returns.
                if (type_ == InGameRapData.maniacTypeOldType) { reward = null; }
                isEmpty = reward == null;
                if (isEmpty == false) {
                    // The texture key is iconId padded to two digits, an underscore, then iconVId.
                    var key = Util.padInt2Str(reward.icon_id, 2) + "_" + Util.padInt2Str(reward.icon_v_id, 1);
                    tex = Util.getItemTexture(key, reward.type, reward.card_id);
                    // Reward type 1 is drawn as a card with a frame; any other type as an item
                    // icon.
                    isCard = reward.type == 1;
                    if (isCard) {
                        frameName = DataManager.cardIdToIconFrameName(reward.card_id ?? 0);
                    }
                    num = reward.num;
                }

                isClear = false;
                Dictionary<string, SongListData> song;
                SongListData successSongData;
                // isClear stays false unless the player's song record exists for this song and
                // this difficulty.
                if (Util.isGetDictionaryKey(DataManager.userData.u_song, Util.padUShort2Str(InGameRapData.outside.musicData.song_id, 1), out song)) {
                    if (Util.isGetDictionaryKey(song, Util.padInt2Str(ResultRapData.data.difficulty, 1), out successSongData)) {
                        var dataType = typeof(SongListData);
                        // The flag is read by reflection from the SongListData field named
                        // maniac_, then the padded type, then _clear_flag; a value of 1 means
                        // cleared.
                        isClear = (byte)dataType.
                                           GetField("maniac_" + Util.padByte2Str(type_, 1) + "_clear_flag").
                                           GetValue(successSongData) == 1;
                    }
                }
            }

            public byte     type        { get; private set; }
            public string   title       { get; private set; }
            public string   text        { get; private set; }
            // 報酬系
            public Texture  tex         { get; private set; }
            public string   frameName   { get; private set; }
            public bool     isCard      { get; private set; }
            public bool     isEmpty     { get; private set; }
            public bool     isClear     { get; private set; }
            public uint     num         { get; private set; }
        }

        #endregion
        /// <summary>
        /// One queued get animation: the slot Animator to play, the large texture shown on the base
        /// item, and the cursor lit while it plays.
        /// </summary>
        private class ResultWindowAnimator {
            public ResultWindowAnimator(Animator anim_, Texture2D tex_, GameObject cursor_) {
                tex = tex_;
                anim = anim_;
                cursor = cursor_;
            }
            public Texture2D tex {
                get; private set;
            }

            public Animator anim {
                get; private set;
            }

            public GameObject cursor {
                get; private set;
            }
        }

        /// <summary>
        /// Display values of the reward window. A null maxTotalRank shows rank icon 0; songId,
        /// maxScoreRank and maxComboRank are read only by the initRewardWindow overload that takes
        /// this class.
        /// </summary>
        public class ResultRewardWindowData {
            public ResultRewardWindowData() {}
            public ushort   songId              { get; set; }
            public string   title               { get; set; }
            public string   teamName            { get; set; }
            public int      musicElement        { get; set; }
            public int      usedLP              { get; set; }
            public int      difficulty          { get; set; }
            public int      difficultyRank      { get; set; }
            public int      highScore           { get; set; }
            public int      maxCombo            { get; set; }
            public int?     maxTotalRank        { get; set; }
            public int?     maxScoreRank        { get; set; }
            public int?     maxComboRank        { get; set; }
        }

        #region 簡易窓制御、通信の応答値
        /// <summary>
        /// Values yielded by the request iterators: kWait while the network is active, then one
        /// kSuccess or kFaild.
        /// </summary>
        private enum response
        {
            kWait,
            kSuccess,
            kFaild
        }
        #endregion

        #region 遷移ステータス
        /// <summary>
        /// States shared by all flows; each exec method handles only its own subset and answers any
        /// other state by returning _sequeEnd.
        /// </summary>
        enum step
        {
            kNone,              // 何もしない
            kSubmit,            // サーバーに情報を送信
            kOpen,              // 窓出現
            kOpenInit,          // 窓出現後初期化
            kAnimation,         // アニメーションを行う
            kConfirm,           // 確認窓
            kPoint,             // ポイント操作
            kWait,              // 終了まで待つ
            kOverCard,          // カードオーバー側の処理
            kOverItem,          // アイテムオーバー側の処理
            kFinish             // 終了 
        }
        #endregion

#region 初期実行以外の窓のコンポーネント
        /// <summary>
        /// Key maps of the friend window (8 send, 16 skip) and of the confirm windows (4 finish).
        /// </summary>
        Dictionary<int, System.Action>          _dicOpenFriend;                     // 標準窓の閉じるアクション登録
        Dictionary<int, System.Action>          _dicOpenConfirm;                    // 標準窓の閉じるアクション登録
#endregion
#region Result専用
        /// <summary>リザルトリワードウィンドウ </summary>
        Dictionary<int, System.Action>          _dicOpenReward;                     // 標準窓の閉じるアクション登録
        Dictionary<int, System.Action>          _dicOpenJack;                       // jack窓
        string         _messageFriend;                                              // 標準窓メッセージ
        string         _messageJack;                                                // jack失敗用標準窓メッセージ
        string         _titleFriend;                                                // 標準窓タイトル
        string         _titleJack;                                                  // 標準窓タイトル
        #region 共通通信系
        /// <summary>
        /// Shared by the friend and jack flows; whichever init ran last owns it.
        /// </summary>
        IEnumerator<response>                   _ratorSubmit;                       // リザルト結果要求
        #endregion

        IEnumerator                             _ratorAnimation;                    // アニメーション
        List<ResultWindowAnimator> _listGetAnimation;                               // 報酬アニメーション
        Animator                _animBaseItem;                                      // 報酬土台
        Dictionary<int, UnityEngine.Texture2D>  _listItemTexture;                   // 小さい窓に使用するテクスチャ
        /// <summary>
        /// The cursor last lit by a click, turned off when another slot is clicked.
        /// </summary>
        GameObject              _clickObject;                                       // クリックしたボタン
        Animator                _windowDialog;                                      // 窓のアニメーター
        bool                    _clickEnabled;                                      // クリック制限
        bool                    _allClear;                                          // 3つコンプリートしたかどうか
        /// <summary>
        /// True on the overload path, where the all-clear state is shown as the window opens.
        /// </summary>
        bool                    _movedLive;                                         // ムーブを行うかどうか
        ushort                  _jackEventId;                                       // jackにサーバー通信で送るイベントID
        long                    _jackEncounterNo;                                   // jackにサーバー通信で送る出会いNO
#endregion
#region オーバー窓系
        Dictionary<int, System.Action>          _dicOpenOver;   // オーバー窓の閉じるアクション登録
        string _messageOverCard;                // カードオーバー用メッセージ
        string _messageOverItem;                // アイテムオーバー用メッセージ
        string _titleOverCard;                  // カードオーバー用タイトル
        string _titleOverItem;                  // アイテムオーバー用タイトル
#endregion

#region クリア達成項目のリワードウィンドウ
        private GameObject
            _prefManiac;

        // ウィンドウ共通アクション
        private Dictionary<int, System.Action>
            _dicManiac;

        private List<ManiacData>
            _listManiac;

        // リザルト右側
        private Animator
            _animManiac;

        /// <summary>
        /// Drag collider built in kOpenInit and enabled in kPoint.
        /// </summary>
        private BoxCollider
            _windowManiacCollider;

        /// <summary>
        /// Set by InitRewardWindow and read by both the reward window and the maniac window.
        /// </summary>
        private ResultRewardWindowData
            _rewardWindowData;
#endregion
    }
}
