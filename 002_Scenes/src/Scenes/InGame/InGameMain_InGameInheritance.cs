/*
 * Runs the rhythm-game scene as a state machine held in _step. init loads stage and RapData values
 * and sets kPrepare, and update, called each frame, does the work of exactly one step. The steps
 * run from loading effects through a server request, a white fade-in, the opening banner and SD
 * animations, and cue preloading, and on into play. Pause, game over, clear and the resume
 * countdown run as IEnumerator<bool> routines kept in _stepRoutine, and update advances them one
 * MoveNext per frame. Most step checks compare GetTotalSeconds against thresholds, alongside
 * starts, stops and resets of InGameCommon.inGameTimer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Common.RapData;


namespace Scenes.InGame
{
	public partial class InGameMain
	{
		private partial class InGameInheritance
		{
			protected const string _kFileHeaderOutput = "ICHUSCORE";					// 編集生成物ヘッダ

			// アクセサ
			public InGameMain.moveNext nextScene { get; set; }
			public IchuFramework framework { get; set; }
			public InGame.TextureClass textureClass { get; set; }
			public GameObject gameObject { get; set; }
			public InGameMain main { get; set; }
			/// <summary>
			/// Set-only; it writes _saManager, which init reads for the stage name, so it must be
			/// assigned before init runs.
			/// </summary>
			public StageAnimationManager saManager { set { _saManager = value; } }


			protected const string _kSpriteNameGrade = "InGame_Grade_";					// グレード画像名(共通)
			protected const string _kCueName = "1";										// 楽曲名
			/// <summary>
			/// The _kSE constants below are cue names passed either to _seAtom.Play or to
			/// ResidentCueManager.commonSePlay.
			/// </summary>
			protected const string _kSECueSheetName = "Sound002_01_003_001";			// SE名

			// SE名
			protected const string _kSETouchPerfect = "1";								// パーフェクト
			protected const string _kSETouchGreatGood = "2";				 			// 良い
			protected const string _kSETouchBadMiss = "3";								// 可
			/// <summary>
			/// Played by RatorGameCountDown, so it sounds both after a continue and when resuming
			/// from pause.
			/// </summary>
			protected const string _kSEContinue = "4";				  					// カウントダウン
			/// <summary>
			/// Played on _seAtom as soon as RatorGameFaild has paused the game.
			/// </summary>
			protected const string _kSEGameFailed = "5";								// 一定時間過ぎて-操作なしでゲームオーバー
			/// <summary>
			/// Chosen by RatorGameSuccess when the total combo count equals _maxScoreIcon, but not
			/// on a maniac perfect-type stage.
			/// </summary>
			protected const string _kSEFullCombo = "8_1";								// フルコンボ
			/// <summary>
			/// Chosen by RatorGameSuccess when the perfect count equals _maxScoreIcon; this check
			/// is made before the plain full-combo check.
			/// </summary>
			protected const string _kSEPerfectFullCombo = "8_2";						// パーフェクトフルコンボ
			/// <summary>
			/// Played through the common cue sheet after any full-combo animation, and
			/// RatorGameSuccess waits for the clear animation before moving to the result.
			/// </summary>
			protected const string _kSEClear = "19_1";									// クリア or ゲームオーバー
			/// <summary>
			/// Started in the fade-in callback and stopped when kSoundInit hands over to kPlay;
			/// before that its fade-out time is set to 0 once _kStartSpace seconds have passed.
			/// </summary>
			protected const string _kSEStartAudience = "12_1";							// スタート歓声

			protected const string _kSEJackMonitor = "9";								// モニター変更音
			protected const string _kSEJackDanceChange = "10";							// ダンスポジション変更

			protected const string _kSDCharName = "ChrSd";								// ChrSd
			protected const string _kSDCharNameCopy = "SdChr";							// SdChr

			protected const string _kDanceKeyEven = "E";								// 偶数組
			protected const string _kDanceKeyOdd = "O";									// 忌数組

			// NGUI
			protected const string _kUIBottomSkillIcon = "InGame_Skill_Icon";			// スキルアイコン
			protected const string _kUICenterCombo = "InGame_Combo";					// コンボ数
			protected const string _kUICenterTapGrade = "InGame_TapGrade";				// タップ成績
			protected const string _kUICenterSklChr = "InGame_SklChr";					// 個別スキル表示
			protected const string _kUICenterSklGrp = "InGame_SklGrp";					// 全体スキル表示
			protected const string _kUICenterMusicInfo = "InGame_MusicInfo";			// 楽曲情報垂れ幕(開始時)
			protected const string _kUICenterCount = "InGame_Count";					// カウントダウン
			protected const string _kUICenterPanel2 = "InGame_Panel2";					// センター
			protected const string _kUICenterTapScore = "InGame_TapScore";				// タップ誘導中央
			protected const string _kUICenterTapArea = "InGame_TapArea";				// タップ誘導カーソル(エリア)
			protected const string _kUICenterTapIcon = "InGame_TapIcon";				// タップ誘導カーソル(アイコン)
			protected const string _kUIRightPauseBtn = "InGame_PauseBtn";				// 右上
			protected const string _kUITopScoreGauge = "InGame_ScoreGauge";				// スコアゲージ
			protected const string _kUITopPopScore = "InGame_PopScore";					// スコアポップ
			protected const string _kUITopHpGauge = "InGame_HpGauge";					// Hpゲージ
			protected const string _kUITopPopHp = "InGame_PopHp";						// Hpポップ
			protected const string _kUITopPanel1 = "InGame_Panel1";						// トップ

			// 3D
			protected const string _k3DRailCircle = "3D_RailCircle";					// 強いサークル
			protected const string _k3DCircleEf = "3D_CircleEf";						// 華やかサークル
			protected const string _k3DTapArea = "3D_TapArea";							// タップエリア

			// エフェクト名
			protected const string _kEffectTouchEffectYellow = "InGame_TouchEf01Y";		// タッチエフェクト
			protected const string _kEffectTouchEffectBlue = "InGame_TouchEf01B";		// タッチエフェクト
			protected const string _kEffectTouchEffectRed = "InGame_TouchEf01R";		// タッチエフェクト
			protected const string _kEffectTouchEffectLoopYellow = "InGame_TouchLoopEFY";// タッチエフェクト[キラキラ]
			protected const string _kEffectTouchEffectLoopBlue = "InGame_TouchLoopEFB";	// タッチエフェクト
			protected const string _kEffectTouchEffectLoopRed = "InGame_TouchLoopEFR";	// タッチエフェクト
			// SpriteStudioパス
			protected const string _kSpriteStudioFullCombo = "InGame_fullcombo";		// フルコンボ
			protected const string _kSpriteStudioLiveClear = "InGame_LiveClear";		// クリア
			protected const string _kSpriteStudioMiss = "InGame_LiveMiss";				// ミス
			protected const string _kSpriteStudioPerfect = "InGame_perfect";			// パーフェクト

			// カットイン
			protected const string _kCutinSkillChr = "Cutin_Chr01";						// 個別スキルカットイン
			protected const string _kCutinSkillGrp = "Cutin_Grp01";						// 全体スキルカットイン

			/// <summary>
			/// Joined with "/" and a SpriteStudio prefab name to give a resource path; for example,
			/// RatorGameFaild loads this path plus "/InGame_LiveMiss".
			/// </summary>
			protected const string _kRePathSS = "Data/SS/InGame/InGame_Message/InGame_Message/Prefab"; // スプライトスタディオ親オブジェクトへのパス
			protected GameObject _anchorBottom;											// 下アンカー
			protected GameObject _anchorCenter;											// 中央アンカー (スケールで拡大した場合でもUIViewportから読み込むより計算的に楽になるため採用)
			protected GameObject _anchorLeftTop;										// 左上アンカー
			protected GameObject _anchorRightTop;										// 右上アンカー
			protected GameObject _anchorTop;											// 上アンカー
			protected GameObject _anchor3DCamera;										// 上アンカー
			protected GameObject _anchorEffect;											// エフェクトアンカー
			protected GameObject _anchorSpriteStudio;									// SpriteStudio
			protected GameObject _anchorCutinCenter;									// カットインアンカー
			protected GameObject _anchorLinkMonitor;									// モニター同期アンカー

			protected const string _kResourcesPath = "Data/UI/InGame";					// リソースパス
			protected const float _kBaseTime = 2.0f;									// サークル放出からノーツ開始時間までの時間[共通](判定は微妙に誤差出るかもしれんけど一応計算して出してる)
			/// <summary>
			/// In kSoundInit, the cheer is cut and play can begin only once GetTotalSeconds exceeds
			/// this 2.0 value.
			/// </summary>
			protected const float _kStartSpace = 2.0f;									// スタート位置からパネルに触れるまでの時間[固定値]
			protected const float _kStartInDegree = 90.0f;								// スタート位置からパネルに振りきるまでの時間[固定値]
			protected const float _kStartOutDegree = 115.0f;							// スタート位置からリリースされるまでの時間[固定値]
			protected const float _kEffectScaleStart = 1.320219f;						// サイズ開始Scale
			protected const float _kEffectTime = 0.167f;								// エフェクト時間
			protected const float _kEffectScaleRange = 3.0f;							// エフェクトサイズ変化率

			protected const double _kFavoCalc = 10.0;
			protected const int _kKissCalc = 2;
			protected const double _kFavoRatio = 0.5;
			protected const int _kMaxCharacter = 6;
			protected const byte _kInGameConsumeTypeFriendPt = 2;
			protected const int _kTextureSize = 512;
			protected const int _kTextureSizeWidth = 512;
			protected const int _kJacketWidth = 300;
			protected const int _kJacketHeight = 300;
			protected const double _kCircleEfMaxOffset = -0.5;
			protected const double _kCircleEfMaxDegree = 180.0;
			protected const int _kTimeTableSpan = 1;
			protected const int _kTimeTableDiv = 1000;

			// CSVデータ変更点
			protected const int _kPositionLeftOut = 0;									// 左側出
			protected const int _kPositionLeftIn = 1;									// 左側入り
			protected const int _kPositionRightIn = 2;									// 右側入り
			protected const int _kPositionRightOut = 3;									// 右側出
			protected const int _kPositionNone = -1;
			/// <summary>
			/// Count of the valid positions 0 to 3; _kPositionNone (-1) lies outside that range and
			/// so cannot be used as an index.
			/// </summary>
			protected const int _kPositionNum = 4;

			// 判定
			protected const int _kJudgeMiss = 0;										// ミス
			protected const int _kJudgeBad = 1;											// しょぼい
			protected const int _kJudgeGood = 2;										// そこそこ
			protected const int _kJudgeGreat = 3;										// すごい
			protected const int _kJudgePerfect = 4;										// とくとい
			/// <summary>
			/// Number of judge levels; the levels run from 0 (miss) up to 4 (perfect), so 5 fits as
			/// an array length indexed by judge.
			/// </summary>
			protected const int _kJudgeNum = 5;

			// 入力種別
			protected const int _kInputTypePush = 0;
			protected const int _kInputTypeWait = 1;
			protected const int _kInputTypeEnd = 2;
		
			/// <summary>曲ファイル名</summary>
			protected string _playName = string.Empty;
			/// <summary>開始演出用SD曲再生開始時間</summary>
			protected float _playTimeSpace = 2f;
			/// <summary>フレームワーク名</summary>
			protected string _stageName = string.Empty;

        	/// <summary>リズムゲーム開始時間 空の場合初期化で読み込み込み</summary>
        	protected float _totalTime;
        	/// <summary>初期化開始時間</summary>
        	protected float _stime;
			/// <summary>現在の開始までにかかる遅延時間の合計</summary>
			protected float _allDelay;
			/// <summary>削除時間</summary>
			protected float _deleteTime;
			/// <summary>スコアアイコン最大数</summary>
			protected int _maxScoreIcon;
			protected float _kRivision;
			/// <summary>スタート歓声SE</summary>
			protected CriAtomSource _seAtom;
			
			/// <summary>SE</summary>
        	protected Common.CueSheet _cuesheet;
			/// <summary>演奏開始時に有効/演奏中は終了時に終了する</summary>
			protected bool _play = false;
			

			// 現フレームのスコアゲージ
			protected InGameMain.InGameInheritance.ScoreManager _scoreGauge;
			// 現フレームのライフゲージ
			protected InGameMain.InGameInheritance.ToughnessManager _toughnessGauge;
			
			
			
			// ポーズ状態
			protected bool _pause = false;
			// 曲の演奏時間
			protected float _playTime;
			// フェニックスが終了しているかの真偽値
			protected bool _phoenixFin = false;

			// 判定文字
		    protected string[] _judgeSpriteName;
			// コンボ情報管理
			protected InGameMain.InGameInheritance.ComboManager _comboData;
			// エフェクト ループ系
			protected GameObject[][] _effectObjectLoopList;
			// スコアポイント
			protected InGameInheritance.ObjectScorePointLoop[] _scorePointList;
			// 判定
		    protected ObjectJudgeLoop[] _objectJudgeList;
			// 判定前エフェクト
			protected ObjectEffectLoop[] _objectEffectList;
			// カットイン
			protected InGameMain.InGameInheritance.CutinManager _cutin;
			// スキルデータ
			protected InGameMain.InGameInheritance.SkillManager _skm;
			// グループスキルデータ
			protected InGameMain.InGameInheritance.GroupSkillManager _gskm;
			// キャラ数
			protected int _charCount;
			// デッキ数
			protected int _deckCount;
			// フェードイン演出カウント
			protected int _fadeinCount = 0;
			// 開始エフェクトアニメータースナップ
			protected InGameConst.StartEffectStep _startEffectStep;
			// 開始エフェクトアニメータースナップ
			protected List<Animator> _startEffectCharAnimation = null;
			// 開始エフェクト : RuntimeAnimatorController
			protected RuntimeAnimatorController _startEffectSdChrRuntimeAnimatorControllerAction;
			// 開始エフェクト : RuntimeAnimatorController
			protected RuntimeAnimatorController _startEffectSdChrRuntimeAnimatorControllerStartAction;

			// 楽曲情報垂れ幕アニメーション
			protected InGameMain.InGameInheritance.ObjectAnimator _musicInfoAnimator;
			// 楽曲情報垂れ幕アニメーションカウンター
			protected int _musicInfoCounter = 0;
			// 楽曲情報垂れ幕アニメーション - 演出時間を楽曲情報が表示された瞬間から記録
			protected double _musincInfoPassTime = 0;
			// 楽曲情報垂れ幕アニメーション - 楽曲情報が表示された瞬間からの経過時間 (秒)
			protected double _musincInfoWaitTime = 4;


			/// <summary>前回選択されたキス相手のインデックス</summary>
			protected int[] _kissCharIndexList;

			/// <summary>
			/// Assigned through the saManager setter; init, the kFadeIn step and kSoundInit all
			/// call into it.
			/// </summary>
			protected StageAnimationManager _saManager;		
			// ウィンドウ
			protected InGameWindowPause _windowPause;
			/// <summary>
			/// Shared by the failed use-LP request, the pause exit, game over and kEndRequest; each
			/// caller runs init and setEndType before the window is shown.
			/// </summary>
			protected InGameWindowContinue _windowContinue;

			protected bool _windowContinued;
			/// <summary>
			/// Set true in kSoundInit on the frame the timer first starts and the cue is unpaused.
			/// </summary>
			protected bool _playGame;

			/// <summary>
			/// False while kSoundInit is preparing and true once it has switched to kPlay;
			/// RatorGameCountDownFromPause uses it to return either to kPlay or back to kSoundInit.
			/// </summary>
			protected bool _playSoundInitEnd;

			/// <summary>
			/// Selects which case update runs on each frame; every transition in this class is an
			/// assignment to it.
			/// </summary>
			protected InGameConst.Step _step;
			/// <summary>
			/// update calls MoveNext on this in kReadEffect, so it must be set before _step reaches
			/// that step.
			/// </summary>
			protected IEnumerator _preAnimation;
			
			// 特殊な部分
			protected KeepVariable _keep;
		    protected ObjectGameInterface _gameInterface;

			// 経過時間をここにキャッシュしておこうかな
			protected Vector2[][] _timeTable;	// CSVデータの生配列
			protected int _timeTableLimit;		// 配列の要素数?
			protected Quaternion[][] _timeTableQuaternion;
			
			// スキルのカットイン開始・終了のキーを取っておく
			protected int _skillScoreUpAnimationKey;

			// モニタ演出
			protected ObjectPlayAnimator _monitorAnimatorCharacter;
			protected Animator _monitorAnimatorBackground;
			protected ObjectPlayAnimator _monitorAnimatorStart;

			protected InGameInheritance.ObjectAnimator _objectCountDown;
			protected ObjectHide _hideCountDown;

			// コンテニュー作成
			protected bool _continePlay = false;

			// サーバーにクリア報告する奴作成
			protected InGameMain.InGameSubmitServer _submitServer;

			// フェード待ちをするフラグ
			protected bool _resultWaitFade;
			/// <summary>
			/// Shared by kMoveFade and kAbortScene so that the white fade-out in either step is
			/// started only once.
			/// </summary>
			protected bool _flgMoveFade;
			protected bool _boolEndVoiceEnd;
			protected bool _threadEnd;

			// スレッド
			protected System.Threading.Thread _thread;
			// お気に入り送るカードの情報を保存しとく
			protected List<long> _listFavoCardNo;

			/// <summary>楽曲クリア前フラグ</summary>
			protected byte _beforeClearFlg;

			/// <summary>今回のプレイ楽曲はマニアックのチャレンジモード？</summary>
			protected bool _isManiacOpen;
			/// <summary>他にあるゲームオーバーシーンを覆うゲームオブジェクト</summary>
			protected GameObject[] _gameOtherScenes;

			// イベント報酬ポイント関連保持クラス
			protected InGameEventPointClass _pointClass;

			// MOAトラッカなどにプレイ開始回数を送信するためのクラスを保持しておく
			protected InGameMain.InGameInheritance.IMoveObjectComprehension[] _moveObjectComprehension;

	        // アイコン操作
	        protected InGameMain.InGameInheritance.IMoveObjectIconManage _moveObjectIconManage;

	        // インプット操作
	        protected InGameMain.InGameInheritance.IMoveObjectInput _moveObjectInput;

			// ステージに設定するテクスチャのリスト
			protected Texture[] _materialTexture;

			// ステップ毎のコルーチン
			protected IEnumerator<bool> _stepRoutine;

			// スプライトスタディオ
			protected SpriteStduioManager _ssPerfect;
			protected SpriteStduioManager _ssFull;
			protected SpriteStduioManager _ssClear;
			protected ObjectPlayAnimator _musicInfoMaskAnimator;


			// StageAnimationKissをまとめたかったのでクラス作成
			protected StageAnimationKiss _kissController;
			/// <summary>
			/// isModeDangerous skips the continue window after a game over, and isTypePerfect stops
			/// a plain full combo from counting in RatorGameSuccess.
			/// </summary>
			protected InGameInheritance.ManiacManager _maniac;

			/// <summary>
			/// Zero or more lets kSoundInit start the timer and cue right away. A negative value
			/// first runs the timer until it reaches the magnitude; for example, -1.5 waits 1.5
			/// seconds, then the timer is reset and the value becomes 0.
			/// </summary>
			protected double _timingdelay;

			// インスペクター
			// 垂れ幕開始時間
			protected double _startEffectMusicInfoIn = 2;
			// 垂れ幕終了時間
			protected double _startEffectMusicInfoOut = 4;
			// キャラクター隠し
			protected float _startEffectHidePosition = 10000;
			protected int _kissIgnitionCount = 50;
			protected int _kissBasePoint = 1;
			protected int _kissIndex = -1;
			protected string _jacketFileName = string.Empty;	//ジャケット画像ファイル名

			/// <summary>
			/// Reads the stage name from _saManager, so saManager must be set first. It then loads
			/// RapData values and sets kPrepare, so the next update runs SetPrepare.
			/// </summary>
			public virtual void init()
			{
				// Turns off Unity immediate-mode GUI interaction for the scene.
				GUI.enabled = false;
				// 降りてくるやつ読み込ませる前に一旦クロスフェードから降りてくるやつをきすとけし
				UIDrawCall.ReleaseInactive();
				
	            // 曲ファイル名、フレームワーク名の取得
	            _stageName = _saManager.stageName;			
			
				// RapDataからの値をセット
	            RapDataInit();
				
	            _step = InGameConst.Step.kPrepare;

				// Cleared here so the result side does not treat this play as coming from an event
				// end.
				global::Common.RapData.ResultRapData.isFromEventEnd = false;
	        }


	        /// <summary>
	        /// Called once per frame; only the case for the current _step runs, so a step change
	        /// made here takes effect on the next frame.
	        /// </summary>
	        public virtual void update()
	        {
				switch (_step)
	            {
				// ゲームプレイ中処理
	            case InGameConst.Step.kPlay:
					GamePlay();
	                break;
// ゲーム初期化
	            case InGameConst.Step.kPrepare:
					SetPrepare();
	                break;

	            case InGameConst.Step.kInit:
					afterInit();
	                break;

				// エフェクトの読み込み待ち
				case InGameConst.Step.kReadEffect:
					// Advances the effect-loading iterator by one step per frame; when it
					// finishes, a full GC runs and the scene waits for the fade.
					if (!_preAnimation.MoveNext())
		            {
		                // 共通待ち処理終了したら演出ステップへ移行
		                GCCollectAll();
						_step = InGameConst.Step.kFadeWait;

		            }
					break;

				case InGameConst.Step.kFadeWait:
					// BeforeFadeOut is polled each frame. When it returns true, the use-LP request
					// is filled with the song id and difficulty from InGameRapData before kUseLp
					// starts polling it.
					if (BeforeFadeOut())
					{
						_step = InGameConst.Step.kUseLp;
						_submitServer.init(InGameSubmitServer.eType.kUseLp);
						_submitServer.useLp.song_id = InGameRapData.outside.musicData.song_id;
						_submitServer.useLp.difficulty = InGameRapData.outside.musicDifficultyData.difficulty;
					}
					break;

				case InGameConst.Step.kUseLp:
					// execSubmit is polled until it reports completion. Success continues to the
					// fade-in; failure sets the continue window to interruption and goes through
					// kMoveFade to kEndRequest, which shows it.
					if (_submitServer.execSubmit())
					{
						if (_submitServer.success)
						{
							_step = InGameConst.Step.kFadeIn;
						}
						else
						{
							_step = InGameConst.Step.kMoveFade;
							_windowContinue.init();
							_windowContinue.setEndType(InGameWindowContinue.endType.kInterruption);
						}
					}
					break;
				case InGameConst.Step.kFadeIn:
										
					// Counts how many move objects report their thread as ended; for example, 3
					// objects with 2 ended means this frame waits.
					int moveObjLen = _moveObjectComprehension.Length;
					int threadEndCounter = 0;
					
					for(int index = 0; index < moveObjLen; ++index)
					{
						threadEndCounter += _moveObjectComprehension[index].isThreadEnd ? 1 : 0;
					}
					
					
					// Fade-in starts only when every move object is done and it has not started
					// yet; _fadeinCount makes it a one-time start. With an empty array both counts
					// are 0, so it starts at once.
					if (_fadeinCount == 0 && threadEndCounter == moveObjLen)
					{
						
						_saManager.animationInit();
					
						_fadeinCount++;

						// When the 1-second white fade-in ends, the step becomes kStartEffect, SE
						// volume switches to the live setting, the audience cheer starts and the
						// other scenes are hidden.
						FadeManager.whiteFadeIn(()=>{
							_step = InGameConst.Step.kStartEffect;

							ResidentCueManager.getCommonCueSheet().volume((float)DataManager.optionData.seLiveVolume);
							// セットされた時点でSEを開始させる
							ResidentCueManager.commonSePlay(_kSEStartAudience);

							ActiveOtherScenes(false);

						}, 1f);
					
						// スタートタイマーを再開
						InGameCommon.inGameTimer.Start();
						// Stores the elapsed time at the moment the banner begins, taken just
						// after the timer starts.
						_musincInfoPassTime = GetTotalSeconds();

						// お互いのシーンが描画完了していたら、ローディングの描画を止める
						LoadingCtlManager.nowLoadingDraw(false);
						LoadingCtlManager.tipsEnd();
						
						_musicInfoAnimator.playAnimation((int)Util.AnimationKey.kIn);
					}
					break;
					
				// 開始SD演出
				case InGameConst.Step.kStartEffect:

						// タッチの処理をとる
						if ((UnityEngine.Input.touchCount > 0) || (UnityEngine.Input.GetMouseButtonDown(0)))
						{
							// A mouse click counts as Began, so it always sets skip. With touches,
							// only a touch in its Began phase sets skip true, and other phases set
							// it false.
							TouchPhase phase = (UnityEngine.Input.touchCount > 0) ? UnityEngine.Input.GetTouch(0).phase : TouchPhase.Began;
							_gameInterface.skip = phase == TouchPhase.Began;
						}
						
						// 時間出してアニメーション開始
						switch (_startEffectStep)
						{
						// アニメーションが進んでいれば
						case InGameConst.StartEffectStep.kMusicInfoIn:
							// Waits until elapsed time reaches _startEffectMusicInfoIn (2 by
							// default). If the banner is playing kOut, the start animation is
							// skipped ahead. Otherwise the banner is disabled on one frame and, on
							// a later frame once it reports disabled, the sub-step moves to
							// kMusicInfoOut.
							if (GetTotalSeconds() >= _startEffectMusicInfoIn)
							{
								// スキップ
								if (_musicInfoAnimator.playKey == Util.AnimationKey.kOut)
								{
									// スキップした板客お便最後まで飛ばす
									PlayStartEffectAnimation();
								}
								// アニメーションが停止しているなら、再生に移る
								else
								{
									if (_musicInfoAnimator.enabled)
									{
										_musicInfoAnimator.disable();
									}
									else
									{
										// 次のバーションに・・・
										_startEffectStep = InGameConst.StartEffectStep.kMusicInfoOut;
										
										// タイマーを進める
										InGameCommon.restart();
									}
								}
							}
							break;

						// アニメーションが進んでいれば
						case InGameConst.StartEffectStep.kMusicInfoOut:

							// Same pattern as kMusicInfoIn, with the _startEffectMusicInfoOut
							// threshold (4 by default). The kOut branch replays the banner and
							// mask in, and plays the interface out.
							if (GetTotalSeconds() >= _startEffectMusicInfoOut)
							{
								// スキップ
								if (_musicInfoAnimator.playKey == Util.AnimationKey.kOut)
								{
									_musicInfoAnimator.playAnimation((int)Util.AnimationKey.kIn);
									// マスクのアニメーションを出してやる
									_musicInfoMaskAnimator.play((int)Util.AnimationKey.kIn);
									
									_gameInterface.playAll((int)Util.AnimationKey.kOut);
								}
								// アニメーションが停止しているなら、再生に移る
								else
								{
									if (_musicInfoAnimator.enabled)
									{
										_musicInfoAnimator.disable();
									}
									else
									{
										// Starts the SD and monitor start animations and destroys
										// the earlier start animation. It also drops
										// _musicInfoAnimator, so nothing may use the banner
										// animator after this point.
										_startEffectStep = InGameConst.StartEffectStep.kPreInit;
										// タイマーをリセット
										InGameCommon.restart();
										
										// アニメーションを開始させて、カメラも動かす
										SetPlayStartAnimation(_startEffectCharAnimation);
										_monitorAnimatorStart.play((int)Util.AnimationKey.kIn);

										// 車両アニメーションを破棄する
										DestroyStartEffectAnimation();

										// 垂れ幕アニメーションは終了したので破棄しておく
										_musicInfoAnimator = null;
									}
								}
							}
							break;

						// アニメーションが進んでいれば
						case InGameConst.StartEffectStep.kPreInit:
							// SetStartAnimation is called on every frame that the monitor start
							// animation reports ended, so leaving kPreInit is up to that call.
							if (_monitorAnimatorStart.isEnd)
							{
								// 開始演出 II
								SetStartAnimation(_startEffectCharAnimation);
							}
							break;
						}
					break;
					
// サウンド初期化
	            case InGameConst.Step.kSoundInit:
					
					// 忌々しいアトムを出す
					if(SoundManager.instance != null)
					{
						// キューを発生させて演奏準備を行う
						if (_cuesheet.getPlayerState() == CriAtomExPlayer.Status.Stop)
	          			{
							// Returning here skips the rest of update for this frame, so the cue
							// is not prepared until the monitor character animation has ended.
							if (!_monitorAnimatorCharacter.isEnd) return;

							// 曲開始前はモザイク
							_saManager.kissInvisible();
							
							_playSoundInitEnd = false;
							// The cue is started and paused at once so it is ready. Its length
							// becomes _playTime, and the timer is reset and left stopped until the
							// player reports Playing.
							_cuesheet.play(_kCueName, true);
	              			_cuesheet.pause(true);
	              			_playTime = (float)_cuesheet.cueLength(_kCueName);

	              			InGameCommon.inGameTimer.Reset();
	              			InGameCommon.inGameTimer.Stop();
							
							// とりあえず、スキルのアニメーションを開始
							PlayGropSkillAnimation();

							//maniac用のBlindをPlayInista
							_gameInterface.maniacBlindPlayIn();
							

							// デバッグ変数
							if (isCustomDebug())
							{
								// Debug override of the play length.
								_playTime = -1000;	
							}
	          			}	// 曲再生開始待ち
						else if (_cuesheet.getPlayerState() == CriAtomExPlayer.Status.Playing)
	          			{
							// Runs while the cue player is Playing. The first frame with a stopped
							// timer starts the timer, unpauses the cue, enables the gauge
							// animations and sets _playGame. GamePlay then runs every frame in
							// this branch, even before _step becomes kPlay.
							if (_timingdelay >= 0)
							{
								// タイマーを再始動(ポーズからの再開でも使えるため)
	              				if (!InGameCommon.inGameTimer.IsRunning)
								{
	                  				InGameCommon.inGameTimer.Start();

									// キュー再開
									_cuesheet.pause(false);

									
									// 体力ゲージ演出終了が分からないので、ここで演出開始
									_gameInterface.animationEnabled();
									
									// 成功判定開始
									_playGame = true;
									
									//maniac用のblindをaddListはここ
									_gameInterface.maniacBlindAddList();
	              				}

							// 歓声SEを開始してしばらく経ったら
							if (GetTotalSeconds() > _kStartSpace)
							{
								// 歓声を殺す
		                		ResidentCueManager.getCommonCueSheet().setFadeOutTime(0f);
								// 終了も併せて行う
								if (_keep.groupSkillStartIgni)
								{
									// 演出を開始
									_keep.groupSkillStartIgniEnd = !_gskm.playAnimation(false);
								}
								
								if(_keep.groupSkillStartIgniEnd)
								{
			              			// ゲーム開始に切り替える
			              			_step = InGameConst.Step.kPlay;
									
									// Marks the sound setup as done, so a later resume from pause
									// returns straight to kPlay.
									_playSoundInitEnd = true;

									// 開始演出用のアニメーションをスタート
									EnabledAnimationList(_startEffectCharAnimation, InGame.isSDAnimationEnabled());
									
									//ダンスアニメーション
									PlayMonitorChar();

									// 歓声を殺す
									ResidentCueManager.commonSeStop(_kSEStartAudience);
								}
							}
						}
						
						// がめんパウズ中は実行しない
						GamePlay();
						
							// テスト用
							if (_timingdelay < 0)
							{
								// タイマーを再始動(ポーズからの再開でも使えるため)
	              				if (!InGameCommon.inGameTimer.IsRunning)
								{
	                  				// Negative-delay path: the timer runs alone while the cue
	                  				// stays paused, because the unpause above only happens when
	                  				// _timingdelay is at least 0.
	                  				InGameCommon.inGameTimer.Start();
	              				}
								
								// テスト
								if (GetTotalSeconds() >= (_timingdelay * -1))
								{
									// Once the wait reaches the delay magnitude, the timer is
									// cleared and _timingdelay becomes 0. The next frame then
									// takes the normal start path with the timer at zero.
									InGameCommon.inGameTimer.Reset();
	          						InGameCommon.inGameTimer.Stop();
									_timingdelay = 0;
								}
							}
						}
					}
	                break;
// コンティニュー処理
	            case InGameConst.Step.kContinue:
					// Each frame in the continued state goes to PlayContinue.
					PlayContinue();
	                break;
// ポーズ処理 コンティニューがyes
	            case InGameConst.Step.kPause:
					// DuringPause runs every frame while the pause window is open. execOpenWindow
					// reports when the window has closed, and exit decides between leaving through
					// the interruption window and resuming through the countdown routine.
					DuringPause();
					// ウィンドウ制御
					if (_windowPause.execOpenWindow())
					{
						// キャンセルされたら再開する
						if (_windowPause.exit)
						{
							_step = InGameConst.Step.kMoveFade;
							ActiveOtherScenes(true);

							_windowContinue.init();
							_windowContinue.setEndType(InGameWindowContinue.endType.kInterruption);
						}
						// リスタートの場合
						else
						{
							_stepRoutine = null;
							// The countdown routine is set before the step changes, because
							// kCountDownFromPause only calls MoveNext on _stepRoutine.
							_stepRoutine = RatorGameCountDownFromPause();
							_step = InGameConst.Step.kCountDownFromPause;
						}
					}
	                break;
// リザルト表示待ち
	            case InGameConst.Step.kResultWait:
					// Success goes to the result, and an abort goes to kAbortScene. Any other
					// outcome leaves _step unchanged, so execSubmit is called again next frame.
					if (_submitServer.execSubmit())
					{
						if (_submitServer.success)
						{
							InGameMoveResult();
						}
						// 中断の設定
						else if (_submitServer.isAbort)
						{
							_step = InGameConst.Step.kAbortScene;
						}
					}
	                break;

				case InGameConst.Step.kResultFade:
					if (!_resultWaitFade)
		            {
		                FadeManager.whiteFadeOut(() =>
		                {
		                    // The callback checks the flag again so that the cleanup and the scene
		                    // move run only once.
		                    if (_resultWaitFade)
		                    {
		                        return;
		                    }

		                    _resultWaitFade = true;


		                    // ローディングTipsを出す・・・
		                    LoadingCtlManager.nowLoadingDraw(true);

		                    LoadingCtlManager.tipsStart(2);

		                    _skm.releaseSkillVoice();

		                    // ステージ削除
		                    RemoveStage();

		                    GCCollectAll();

		                    // Hands control to the next scene with an empty argument after the
		                    // skill voices and the stage have been released.
		                    moveNextScene(string.Empty);
		                }, 1.0f);
		            }
					break;
				
// ポーズを押して降りる
				case InGameConst.Step.kMoveFade:
					if (!_flgMoveFade)
					{
						// Resets the time scale first, so the fade and the rest of the exit are
						// not slowed by a paused time scale.
						Time.timeScale = 1;
						_flgMoveFade = true;
						FadeManager.whiteFadeOut(() =>
						{
							framework.fadeOutCut = true;
							_step = InGameConst.Step.kEndRequest;
						}, 1f);
					}
					break;
				
// null禁止・・・
				case InGameConst.Step.kEndRequest:
					if (_windowContinue.execOpenWindow())
					{
						// Once the continue window closes, an abort goes to kAbortScene and
						// anything else goes to kRemoveScene.
						_step = _windowContinue.isAbort ? InGameConst.Step.kAbortScene : InGameConst.Step.kRemoveScene;
					}
					break;
// 決められた遅延時間と。。。ね
				case InGameConst.Step.kRemoveScene:

					// ゲーム設定を戻すようにしておく
					MoveHome();
					break;
				
				case InGameConst.Step.kAbortScene:
					// リスタートの場合
					if (!_windowPause.exit)
					{
						if (!_flgMoveFade)
						{
							ActiveOtherScenes(true);

							Time.timeScale = 1;
							_flgMoveFade = true;
							FadeManager.whiteFadeOut(() =>
							{
								framework.fadeOutCut = true;
								MoveTitle();
							}, 1f);
						}
					}
					else
					{
						// タイトルに戻す
						MoveTitle();
					}
					break;
				
				// These three steps share _stepRoutine, which must be set before _step changes.
				// The routine's yielded value is ignored here, so each routine sets _step itself
				// when it finishes.
				case InGameConst.Step.kGameFaild:
				case InGameConst.Step.kGameSuccess:
				case InGameConst.Step.kCountDownFromPause:
					_stepRoutine.MoveNext();
					break;
				}
	        }

			public void destroy()
			{



			}

			/// <summary>
			/// Drops the cue and SE references, stops and resets both game timers, and restores the
			/// effect flag and the start settings. It also clears string categories and returns SE
			/// volume from the live level to the normal level, then yields once.
			/// </summary>
			public IEnumerator subTerminate()
	        {

					// クリアを開始
					_cuesheet = null;
					_seAtom = null;
					
					// タイマーを初期化
					InGameCommon.inGameTimer.Stop();
					InGameCommon.inGameTimer.Reset();
					InGameCommon.inGameStopDuringTimer.Stop();
					InGameCommon.inGameStopDuringTimer.Reset();
					
					TachEffectCtrlManager.effectViewFlag = true;

					// ゲーム設定を戻すようにしておく
		            InGameStartSetting(false);

	
		            StringIchuManager.clearCategoryAll();
		            ResidentCueManager.getCommonCueSheet().volume((float)DataManager.optionData.seVolume);
		            yield return 0;
	        }

			// ゲームオーバー
			protected IEnumerator<bool> RatorGameFaild()
			{
				// オーバーライド!?
				bool ovrState = true;
	            // ゲームオーバー
				// 画面押しのけて再生させる
				ObjectPlayAnimator miss = new ObjectPlayAnimator(NGUITools.AddChild(_anchorSpriteStudio, Scenes.Common.ResourceManager.load<GameObject>(_kRePathSS + "/" + _kSpriteStudioMiss)).GetComponent<Animator>(), null);
				// ポーズを行う
				inGamePause();
				// visibleを解禁
				miss.obj.SetActive(true);
				
				// SEを鳴らす
				_seAtom.Play(_kSEGameFailed);
				// Before this first yield, the miss prefab has been loaded under the SpriteStudio
				// anchor, the game paused and the fail SE played. The loop below then yields each
				// frame until the miss animation ends.
				yield return false;

				// 移し待ち
				while (!miss.isEnd)
				{
					yield return false;
				}
				
				// オーバーライド!?
				_continePlay = ovrState;
				// この流れいい加減かいそうよほんと
				Action act = () => {

					// ゲーム終了なのでもうおわり・・・
					this.ActiveOtherScenes(true);
					// Giving up goes through kMoveFade to kEndRequest, with the continue window
					// set to the give-up end type.
					this._step = InGameConst.Step.kMoveFade;
					this._windowContinue.init();
					this._windowContinue.setEndType(InGameWindowContinue.endType.kGiveup);
				};
				
				// Stays true on the maniac dangerous path, so that path always ends the routine
				// without a continue.
				bool isBreak = true;
				// maniacの人じゃなきゃウィンドウ絶対見せる
				if (!_maniac.isModeDangerous)
				{
					// 表示する
					while (!_windowContinue.execOpenWindow())
					{
						yield return false;
					}
					
					// Because ovrState is true, this is true on abort or exit; the game continues
					// only when the window closes with neither set.
					isBreak = (_windowContinue.isAbort || (_windowContinue.exit == ovrState));
					if (_windowContinue.isAbort)
					{
						_step = InGameConst.Step.kAbortScene;
					}
					else if (_windowContinue.exit)
					{
						act();
					}
				}
				else
				{
					// 返事なんぞ聞かん・・・
					act();
				}
				
				// お役後免
				UnityEngine.Object.Destroy(miss.obj);
				// The miss object is destroyed on every path before the routine either ends or
				// continues.
				miss = null;
				
				
				// 終了するなら止める
				if(isBreak)yield break;
				
				// コンティニューしたらライフを最大にする
				_toughnessGauge.countUpNonAnimation(InGameRapData.toughness);
				_toughnessGauge.update(1);
				
				// カウントダウンを認識させる。。。
				IEnumerator<bool> ratorCountDown = RatorGameCountDown();
				// Drives the countdown routine inline, yielding once per frame until it finishes,
				// and only then restarts play.
				while (ratorCountDown.MoveNext())
				{
					yield return false;
				}
				
				// オーバーライド!?
				_windowContinue.init();
				// ゲーム再開
				_step = InGameConst.Step.kContinue;
				
				// ゲームを再開
				inGameReStart();
				
				// ゲジ化利用再度開始
				_hideCountDown.animatorDisable();
			}

			// ゲームクリア
			protected IEnumerator<bool> RatorGameSuccess()
			{
				// With _maxScoreIcon 500, perfect 500 picks perfect full combo. Perfect 480 with
				// totalCombo 500 picks full combo, unless the maniac type is perfect. In any other
				// case ss stays null and only the clear animation plays.
				string se = string.Empty;
				SpriteStduioManager ss = null;
				// ゲームが成功した場合、嵐質足する
				// パーフェクトリザルトは無いので要素数足りていない
				if (_comboData.perfect == _maxScoreIcon)
				{
					se = _kSEPerfectFullCombo;
					ss = _ssPerfect;
				}
				else if(!_maniac.isTypePerfect && _comboData.totalCombo == _maxScoreIcon)
				{
					se = _kSEFullCombo;
					ss = _ssFull;
				}
				yield return false;
				// ゲーム成功時にはフィニッシュスキルが出るかもしれないので序破急
				if (_gskm.isLastIgnitionSkill)
				{
					// Each loop pass yields once. fin is decided by the last-skill type, and
					// EndLastSkillAfter may change it before the next pass.
					bool fin = false;
					while (!fin)
					{
						// 攻撃型のフィニッシュスキル
						if (_gskm.isLastScoreUp)
						{
							// まだ終わらないなら積んでおきな・・・
							if (!_gskm.playAnimation(false))
							{
								// LastUpSkill is reached only after playAnimation(false) returns
								// false, and its result decides whether the loop ends.
								fin = LastUpSkill();
							}
							// 遅い事にはおかまざれす・・・
						}
						// フィニッシュスキル
						else if (_gskm.isLastScoreUpFullCombo)
						{
							// フルコンボってます
							// フルコンボは普通ダンスゲームに依存しないのでtypeマニアで設定チェック・・・
							if (_comboData.perfect == _maxScoreIcon || (!_maniac.isTypePerfect && _comboData.totalCombo == _maxScoreIcon))
							{
								if (!_gskm.playAnimation(false))
								{
									fin = LastUpSkill();
								}
							}
							else
							{
								// おしまい
								fin = true;
							}
						}
						// ファボアップスキルなら、順番に色を変更しろ・・・
						// but too 忙しいupdateしか呼ばれないので、ここに
						else if (_gskm.isLastFavorableUp)
						{
							// まだ終わらないなら積んでおきな・・・
							if (!_gskm.playAnimation(false))
							{
								fin = true;
							}
						}
						else
						{
							// おしまい
							fin = true;
						}
						// ラストスキルの後ろ付け手と
						fin = EndLastSkillAfter(fin);
						
						yield return false;
					}
				}
				
				// 笑顔にする
				_comboData.setFaceSmile();
				
				// 成功表示
				_gameInterface.playAll((int)Util.AnimationKey.kIn);
				
				// おとがめコンボも減らせ
				GameSuccessUIOther();

				// スコア見せる (戻す)
				// スコアアニメーションがいったん終わるので念のためチェック・・・
				if ((int)_comboData.animator.playKey == (int)Util.AnimationKey.kOut)
	            {
	                _comboData.animator.playAnimation((int)Util.AnimationKey.kIn);
	            }
				
				if ((int)_skm.animScore.playKey == (int)Util.AnimationKey.kOut)
	            {
	                _skm.animScore.playAnimation((int)Util.AnimationKey.kIn);
	            }
				
				// スキルのスコアアップ表示を消す
				// 全体スキルはそもそも消えてるので無視
				_skm.skillCtrl.SetActive(false);

				// Set by the leader voice callback; the final wait below needs both this and the
				// end of the clear animation.
				bool voiceEnd = false;
				Util.playLeaderVoice(InGameRapData.outside.unitData.leader_card_no, Util.voiceType.kInGameEnd, () =>
				{
					voiceEnd = true;
				});

				if (ss != null)
				{
					// The full-combo or perfect animation and its SE play first, and the clear
					// animation waits until isPlayEnd reports true.
					ss.play(false, true);
					_seAtom.Play(se);
					yield return false;

					while (!ss.isPlayEnd)
					{
						yield return false;
					}
				}
				_ssClear.play(false, true);
				ResidentCueManager.commonSePlay(_kSEClear);
				yield return false;
				// MoveResult runs only after the clear animation has ended and the leader voice
				// callback has fired.
				while (!_ssClear.isPlayEnd || !voiceEnd)
				{
					yield return false;
				}
				// リザルトへ移動
				MoveResult();
		}
		/// <summary>
			/// うてるかな
			/// </summary>
			/// <returns>
			/// The game count down.
			/// </returns>
			protected IEnumerator<bool> RatorGameCountDown()
			{
				// ReadyGoを再生
				_objectCountDown.playAnimation((int)Util.AnimationKey.kConta);
				// The score gauge is updated once as the countdown starts, and the continue SE
				// plays with it.
				_scoreGauge.update();
				
				_seAtom.Play(_kSEContinue);

				// カウントダウンの説歳を殺す
				_hideCountDown.animatorEnable();
				
				yield return false;
				// While the countdown animator still reports enabled, disable is called and the
				// routine yields, so the countdown's length depends on when disable turns it off.
				while (_objectCountDown.enabled)
				{
					// ここまでおんな。。。
					_objectCountDown.disable();
					yield return false;
				}
	            GCCollectAll();
				yield break;

			}

			// ゲーム再開のカウントダウン
			protected IEnumerator<bool> RatorGameCountDownFromPause()
			{
				// ReadyGoを再生
				IEnumerator<bool> ratorCountDown = RatorGameCountDown();
				// Runs the countdown inline before resetting the pause window and restarting play.
				while (ratorCountDown.MoveNext())
				{
					yield return false;
				}

				_windowPause.init();

				// ゲーム再開
				inGameReStart();
	            // Resumes into kPlay if sound setup had finished before the pause, and otherwise
	            // into kSoundInit to finish it.
	            _step = (_playSoundInitEnd) ? InGameConst.Step.kPlay : InGameConst.Step.kSoundInit;
			}
			
			/// <summary>
			/// Clears the pause, resets the time scale and the finger state, then seeks the cue
			/// before the timer restarts. The seek therefore uses the elapsed time held while
			/// paused, so audio and timer resume from the same point.
			/// </summary>
			private void inGameReStart()
			{
				_pause = false;
				Time.timeScale = 1;
				
				// 座標を再描画
				_moveObjectInput.resetFinger();
				
				// 音楽を再生を再開する前に少しだけ先に位置を発動させるんだ・・・っ！！
				_cuesheet.seekPlay(_kCueName, (float) GetTotalSeconds());
				
				// ゲームを再開
				InGameCommon.inGameTimer.Start();
			}
		}
	}
}
