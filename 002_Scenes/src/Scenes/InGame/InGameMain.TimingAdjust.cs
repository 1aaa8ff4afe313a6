/*
 * Sets up and drives a timing-adjustment sequence inside InGameMain. AfterInit hides most gameplay
 * UI, loads a metronome chart, builds fixed score, skill and input objects, and leaves the step at
 * kFade. The coroutines yield false while they wait on timers, animations and screen taps.
 * RatorStart and RatorMetroFailed each end by stepping RatorSubStart, which primes the cue sheet
 * during a countdown, clears the touch samples and then yields true; RatorMetroResult leads into
 * RatorTestPlay. The nested window class is a step machine for the result, cancel, retry, save and
 * auto-setting dialogs. Its slider buttons call back into pressWindowAction, and its confirm and
 * save buttons write the chosen delay to the main object or to the option data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Common.RapData;

namespace Scenes.InGame {
	//
	// 二重起動音源調整
	//
	public partial class InGameMain {
		//==========================================
		private partial class InGameTimingAdjust : InGameInheritance, IInGameMain {

			//==========================================
			// 初期化後
			//==========================================
			private	void	AfterInit() {
				Scenes.Common.Util.getChild(_anchorRightTop, _kUIRightPauseBtn).SetActive(false);
				Scenes.Common.Util.getChild(_anchorBottom, _kUIBottomSkillIcon).SetActive(false);
				string[] aryNonActive = { _kUICenterCombo, _kUICenterMusicInfo, _kUICenterSklChr, _kUICenterSklGrp, _kUICenterTapScore } ;
				foreach(var item in aryNonActive) {
					Scenes.Common.Util.getChild(_anchorCenter, item).SetActive( false ) ;
				}
				{
					int	cnt = 0 ;
					while( cnt < _anchorTop.transform.childCount ) {
						// Only the top-anchor children named _kUITopPanel1 or _kUICenterPanel2
						// stay active; every other child is deactivated, with the name compared on
						// each pass.
						_anchorTop.transform.GetChild( cnt ).gameObject.SetActive( _anchorTop.transform.GetChild( cnt ).name == _kUITopPanel1 || _anchorTop.transform.GetChild( cnt ).name == _kUICenterPanel2 ) ;
						++cnt ;
					}
				}
				// The stage monitor is looked up by its scene path, and its two backdrops and two
				// cut-in children are hidden.
				GameObject	obj = GameObject.Find(_saManager.stagePath.linkMonitorPath) ;
				Scenes.Common.Util.getChild(obj, "Monitor_BG01").SetActive( false  ) ;
				Scenes.Common.Util.getChild(obj, "Monitor_BG02").SetActive( false  ) ;
				Scenes.Common.Util.getChild(obj, "Monitor_Cutin_Grp01").SetActive( false  ) ;
				Scenes.Common.Util.getChild(obj, "Monitor_Cutin_Chr01").SetActive( false  ) ;

				_keep = new KeepVariable() ;

				_adjustInterface = new List<ObjectPlayAnimator>() ;
				// Wraps the animators of tap areas 3D_TapArea/Area01 through Area04, with the
				// index padded to two digits. The rail circle is then appended as a fifth entry,
				// and every entry plays state 1.
				for( int ii = 1 ; ii <= 4 ; ++ii ) {
					_adjustInterface.Add( new ObjectPlayAnimator(Scenes.Common.Util.getChildComp<Animator>( _anchor3DCamera, "3D_TapArea/Area" + Scenes.Common.Util.padInt2Str( ii, 2 ) ), null  ) ) ;
				}
				_adjustInterface.Add( new ObjectPlayAnimator(Scenes.Common.Util.getChildComp<Animator>( _anchor3DCamera, _k3DRailCircle ), null  ) ) ;
				for( int ii = 0 ; ii < _adjustInterface.Count ; ++ii ) {
					_adjustInterface[ii].play( 1 ) ;
				}

				List<MoveObjectDataClass>	mdcList = new List<MoveObjectDataClass>() ;
				// mdcList is filled from the metronome text asset and passed to
				// InitScorePositionData below, after which the local reference is dropped.
				SetScoreDataTextAsset("Documents/InGame/TimingAdjust/metronome", ref mdcList);

				_charCount = 1 ;

				_gskm = new GroupSkillManager(0);									// グループスキル初期化
				_gskm.enable = false ;
				_gskm.parent = this ;
				_gskm.setLastIgnitionSkill() ;
				_gskm.setCutinObject( "UnitLogo02_" + Scenes.Common.Util.padInt2Str(1, 3) ) ;

				_moveObjectIconManage = new MoveObjectIconManageTimingAdjust() ;
				_moveObjectIconManage.create( this ) ;
				// The event handler is attached before init, so icon events already go to
				// SetEventEffectAction once the manager is initialised.
				_moveObjectIconManage.eventAct = new Action<int, MoveObjectIconManage.MoveObjectIconImageData>(SetEventEffectAction);
				_moveObjectIconManage.init() ;
				InitScorePositionData<MoveObjectComprehensionTimingAdjust>(mdcList);

				_moveObjectInput = new MoveObjectInputTimingAdjust() ;
				_moveObjectInput.create( this ) ;

				mdcList = null;

				// コンボボード初期化
				_comboData = new ComboManager(this) ;
				_comboData.setPanel( this.gameObject.GetComponent<UIPanel>() ) ;
				_comboData.isJackBreak = false ;

				SetLoopEffectObject();

				for(int ii=0;ii<_scorePointList.Length;++ii ) {
					_scorePointList[ii].disabled() ;
				}

				// Fixed base points of 1500 for keys 1 to 3 are published to InGameRapData, and
				// the same dictionary is handed to the score manager below.
				Dictionary<int, int>	basePoint = new Dictionary<int, int>() ;
				basePoint.Add( 1, 1500 ) ;
				basePoint.Add( 2, 1500 ) ;
				basePoint.Add( 3, 1500 ) ;
				global::Common.RapData.InGameRapData.basePoint = basePoint ;

				// Score thresholds are set locally; the S value (4000) becomes the gauge maximum,
				// which falls back to 0 only if that nullable is empty.
				global::Common.Data.Server.Common.SpecialSongDifficultyData	sdd = new global::Common.Data.Server.Common.SpecialSongDifficultyData() ;
				sdd.score_s_base_value = 4000 ;
				sdd.score_c_base_value = 3000 ;
				sdd.score_b_base_value = 2000 ;
				sdd.score_a_base_value = 1000 ;
				_scoreGauge = new ScoreManager(this) ;
				_scoreGauge.max = sdd.score_s_base_value ?? 0 ;
				_scoreGauge.basePoint = global::Common.RapData.InGameRapData.basePoint ;
				_scoreGauge.musicElement = 1 ;
				_scoreGauge.gskm = _gskm ;
				_scoreGauge.setSocrePosition(sdd);
				_scoreGauge.init() ;
				
				// スキルゲージの初期化
				_toughnessGauge = new ToughnessManager( this );
				_toughnessGauge.max = 10 ;
				_toughnessGauge.gskm = _gskm ;
				_toughnessGauge.init() ;

				// スキル管理初期化
				_skm = new SkillManager() ;
				_skm.main = this ;
				_skm.setPath();
				_skm.toughnessGauge = _toughnessGauge;
				_skm.set(0,55,Common.ConstManager.rare.kN);
				_skm.init() ;

				_gameInterface = new InGameInheritance.ObjectGameInterface( this ) ;

				// カウントダウンのオブジェクトを作成
				_objectCountDown = new ObjectAnimator(Scenes.Common.Util.getChildComp<Animator>( _anchorCenter, _kUICenterCount), Scenes.Common.Util.AnimationKey.kOff);
				// The countdown hide uses position hiding; RatorSubStart and RatorTestPlay call
				// animatorEnable on it around the countdown.
				_hideCountDown = new ObjectHide( _objectCountDown.animator.gameObject, ObjectHide.HideType.kPosition ) ;

				string sAdjustPath = "Data/UI/TimingAdjust" ;
				{
					// Each prefab under Data/UI/TimingAdjust is instantiated as a child of the
					// center anchor, and its named control animator is wrapped. The kuma instance
					// also exposes the speech-bubble label whose text the coroutines swap.
					_adjustKuma = new ObjectPlayAnimator(Scenes.Common.Util.getChildComp<Animator>( NGUITools.AddChild( _anchorCenter, Scenes.Common.ResourceManager.load<GameObject>( sAdjustPath + "/TimingAdjust_kuma" ) ), "Ctrl_kuma" ), null  ) ;

					//	口のコメント変更
					_adjustKumaText = Scenes.Common.Util.getChildComp<UILabel>(_adjustKuma.obj, "Ctrl_Fukidasi/Fuki_Panel/Label_Description" ) ;
				}
				{
					_adjustTouchScreen  = new ObjectPlayAnimator(Scenes.Common.Util.getChildComp<Animator>( NGUITools.AddChild( _anchorCenter, Scenes.Common.ResourceManager.load<GameObject>( sAdjustPath + "/TimingAdjust_TouchScreen" ) ), "Ctrl_TouchScreen" ), null  ) ;
					// RatorMetroResult enables this hide when it shows the touch prompt and
					// disables it once the kuma reply starts.
					_adjustTouchScreenHide = new ObjectHide(_adjustTouchScreen.obj, ObjectHide.HideType.kPosition);
				}
				{
					_adjustTapArea       = new ObjectPlayAnimator(Scenes.Common.Util.getChildComp<Animator>( NGUITools.AddChild( _anchorCenter, Scenes.Common.ResourceManager.load<GameObject>( sAdjustPath + "/TimingAdjust_TapArea" ) ), "Ctrl_TapArea" ), null  ) ;
				}

				// This cue sheet is rewound to cue "1" at position 0 by RatorSubStart and
				// RatorTestPlay.
				_cuesheet = SoundManager.addCueList("Sound001_01_999_999", false, DataManager.bgmDataPath("Sound001_01_999_999")) ;		// 二重起動音源調整用

				_seAtom = SoundManager.addCueList(_kSECueSheetName, true, DataManager.seDataPath(_kSECueSheetName)).getAtom();
				_seAtom.volume = 1.0f ;

				// インプットムーブオブジェクトの取得
				_moveObjectInputAdjust = (MoveObjectInputTimingAdjust)_moveObjectInput ;
				// The cast assumes _moveObjectInput is the MoveObjectInputTimingAdjust created
				// above. _adjustTapArea must already exist, because its object is passed to
				// adjustCreate.
				_moveObjectInputAdjust.adjustCreate( _adjustTapArea.obj ) ;
				
				// 初期化
				_aryTouchTime = new Nullable<float>[4] ;
				
				// The four touch-time slots start as null; RatorSubStart refills them with empty
				// values at each metronome start.
				for( int ii = 0 ; ii < _aryTouchTime.Length ; ++ii ) {
					_aryTouchTime[ii] = null ;
				}

				_window = new InGameTimingAdjustWindow(this);

				// Measures how long a slider plus or minus button is held; pressWindowAction
				// starts it on press and resets it on release.
				_longWatch   = new System.Diagnostics.Stopwatch();

				_longPress = false;

				_adjustStep = eAdjustStep.kFade ;
			}
			
			//---------------------------------------
			// SubFadeIn
			//---------------------------------------
			private	IEnumerator<bool>	RatorStart( bool wait_ ) {
				// With wait_ set, this waits until GetTotalSeconds reaches 2.0; otherwise it
				// pauses for one step only.
				_isStart = true ;
				_adjustKumaText.text = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustKuma01_Window) ;
				if( wait_ ) {
					while( GetTotalSeconds() < 2.0d ) {
						yield return false ;
					}
				}else {
					yield return false ;
				}

				// Each animation is started, given one yield, and then polled until isEnd reports
				// true.
				_adjustKuma.play( 0 ) ;
				yield return false ;
				while( _adjustKuma.isEnd == false  ) {
					yield return false ;
				}
				
				{
					_gameInterface.animationEnabled() ;
				}

				_adjustTapArea.play( 14 ) ;
				yield return false ;

				// Blocks until the input object reports a screen tap.
				while( _moveObjectInputAdjust.adjustScreenClick() == false ) {
					yield return false ;
				}

				_adjustKuma.play( 1 ) ;
				yield return false ;
				while( _adjustKuma.isEnd == false  ) {
					yield return false ;
				}

				// RatorSubStart is stepped here rather than chained. Current is false before the
				// first MoveNext, so the loop keeps stepping it until it yields true at its end,
				// and one more false is yielded before the loop exits.
				_ratorSub = null ;
				_ratorSub = RatorSubStart() ;
				while( _ratorSub.Current == false ) {
					_ratorSub.MoveNext() ;
					yield return false ;
				}
				yield break ;
			}
			//---------------------------------------
			// メトロ考慮値が外れている場合（50ms以上）
			//---------------------------------------
			private	IEnumerator<bool>	RatorMetroFailed() {
				//============================================
				// カーソルが横に動きます
				//============================================
				while( GetTotalSeconds() < 0.5d ) {
					// Waits half a second, plays kuma states 15 and then 18 around a screen tap,
					// and restarts the metronome through RatorSubStart the same way RatorStart
					// does.
					yield return false ;
				}
				_adjustKuma.play( 15 ) ;
				yield return false ;
				while( _adjustKuma.isEnd == false   ) {
					yield return false ;
				}
				while( _moveObjectInputAdjust.adjustScreenClick() == false ) {
					yield return false ;
				}
				_adjustKuma.play( 18 ) ;
				yield return false ;
				while( _adjustKuma.isEnd == false  ) {
					yield return false ;
				}
				_ratorSub = null ;
				_ratorSub = RatorSubStart() ;
				while( _ratorSub.Current == false ) {
					_ratorSub.MoveNext() ;
					yield return false ;
				}
				yield break ;
			}
			//---------------------------------------
			// メトロノームスタート
			//---------------------------------------
			private	IEnumerator<bool>	RatorSubStart() {
				// Shows countdown state 5, then rewinds cue "1" to 0 and pauses it, so the sound
				// is primed but silent during the countdown.
				_objectCountDown.playAnimation( 5 ) ;
				_hideCountDown.animatorEnable() ;
				_adjustTapArea.play( 13 ) ;

				_cuesheet.stop() ;
				_cuesheet.seekPlay( "1", 0 ) ;
				_cuesheet.pause( true ) ;
				yield return false ;

				// disable is called again on every step for as long as the countdown still reports
				// enabled.
				while( _objectCountDown.enabled == true  ) {
					_objectCountDown.disable() ;
					yield return false;
				}
				_hideCountDown.animatorEnable() ;

				// カウントダウン後音楽を再生
				InGameCommon.restart() ;

				//============================================
				// 考慮値初期化後開始
				//============================================
				while( GetTotalSeconds() < 0.5d ) {
					yield return false ;
				}
				// The cue is unpaused only after the 0.5 s wait, and InGameCommon.restart is
				// called again right after it, so that call lines up with the moment the music
				// resumes.
				_cuesheet.pause( false ) ;
				InGameCommon.restart() ;

				_adjustStep = eAdjustStep.kPlayMetor ;

				_moveObjectInputAdjust.adjustEffectDeactive() ;

				// 初期化
				_delayAveTime = 0.0f ;
				// The average is zeroed and the four touch slots are filled with empty nullables,
				// so each metronome run starts without earlier taps.
				for( int ii = 0 ; ii < _aryTouchTime.Length ; ++ii ) {
					_aryTouchTime[ii] = new Nullable<float>() ;
				}
				// This is the only true yield in these coroutines; the Current == false loops in
				// RatorStart and RatorMetroFailed use it as their end signal.
				yield return true ;
			}
			//---------------------------------------
			// メトロ考慮値を画面に反映
			//---------------------------------------
			private	IEnumerator<bool>	RatorMetroResult() {
				
				// Swaps the kuma text and plays tap area state 4, then waits 2 s. After that it
				// runs kuma state 0, the touch-screen prompt, a tap and kuma state 1.
				_adjustKumaText.text = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustKuma02_Window) ;

				_adjustTapArea.play( 4 ) ;
				//============================================
				// くまステップ
				//============================================
				while( GetTotalSeconds() < 2.0d ) {
					yield return false ;
				}
				_adjustKuma.play( 0 ) ;
				yield return false ;
				while( _adjustKuma.isEnd == false  ) {
					yield return false ;
				}
				_adjustTouchScreenHide.animatorEnable() ;
				_adjustTouchScreen.play( 0 ) ;
				while( _moveObjectInputAdjust.adjustScreenClick() == false ) {
					yield return false ;
				}

				_adjustKuma.play( 1 ) ;
				yield return false ;
				// The touch screen's hide is disabled right after kuma state 1 starts, before
				// waiting for that animation to end.
				_adjustTouchScreenHide.animatorDisable() ;
				while( _adjustKuma.isEnd == false  ) {
					yield return false ;
				}

				// RatorTestPlay's body does not run until the first MoveNext below. This loop uses
				// MoveNext's return value rather than Current, so it runs the test play to
				// completion.
				IEnumerator<bool>	rator = RatorTestPlay() ;
				{
					_gameInterface.playAll(0);
				}
				_isUI = true ;
				while( rator.MoveNext() == true ) {
					yield return false ;
				}
				yield break ;
			}
			//---------------------------------------
			// テストプレイ
			//---------------------------------------

			private	IEnumerator<bool>	RatorTestPlay() {

				// Repeats RatorSubStart's countdown and cue priming without the tap area
				// animation, and ends by setting kAdjustPlay instead of yielding true.
				_objectCountDown.playAnimation( 5 ) ;
				_hideCountDown.animatorEnable() ;

				_cuesheet.stop() ;
				_cuesheet.seekPlay( "1", 0 ) ;
				_cuesheet.pause( true ) ;
				yield return false ;

				while( _objectCountDown.enabled == true  ) {
					_objectCountDown.disable() ;
					yield return false;
				}

				// カウントダウン後音楽を再生
				InGameCommon.restart() ;

				//============================================
				// 考慮値初期化後開始
				//============================================
				while( GetTotalSeconds() < 0.5d ) {
					yield return false ;
				}
				InGameCommon.restart() ;

				_isCutPlay = false ;

				// ウィンドウへ
				_adjustStep = eAdjustStep.kAdjustPlay ;
				yield break ;
			}

			/// <summary>
			/// Makes a coroutine the active sequence: the step switches to kRator, the new
			/// enumerator replaces the old one, and InGameCommon.restart is called at the hand-off.
			/// </summary>
			private void SetRator( IEnumerator<bool>	enumrator_ ) {
				_adjustStep = eAdjustStep.kRator ;
				_rator = null ;
				_rator = enumrator_ ;
				InGameCommon.restart() ;
			}

			private void	MoveObjectReset() {
				// Each entry is cast to MoveObjectComprehensionTimingAdjust before reset, matching
				// the type AfterInit passes to InitScorePositionData.
				for( int ii = 0 ; ii < _moveObjectComprehension.Length ; ++ii ) {
					((MoveObjectComprehensionTimingAdjust)_moveObjectComprehension[ii]).reset() ;
				}
			}

			//---------------------------------------
			// 再生位置のスライダー変更
			//---------------------------------------
			public void pressWindowAction( bool pressed_, bool p_ ) {

				// StopPush
				if( _longPress == true ) {
					// While a long press is active, further presses are ignored; a release always
					// passes through.
					if( pressed_ == true )	return ;
				}
				_longPress = pressed_;
				_longPressDist = p_;

				// On release, the slider moves one step in direction p_ (true is plus) and the
				// stopwatch is cleared; on press, the stopwatch starts. For example, tapping
				// Btn_Plus starts the watch on press, then on release steps +0.001 on the label
				// and resets the watch.
				if( pressed_ == false ) {
					ResidentCueManager.clickPlay() ;
					_window.clickSliderBtn(p_);
					_longWatch.Reset();
				} else {
					_longWatch.Start();
				}
			}

			//------------------------------------------
			// ウィンドウクラス
			//------------------------------------------
			private partial class InGameTimingAdjustWindow {

				/// <summary>
				/// Every dialog opens under this one key, so Close shuts whichever of them is
				/// showing.
				/// </summary>
				private const string _windowKey = "TimingAdjust" ;
				private const float _kSliderReviseValue = 0.5f ;

				private InGameTimingAdjust _main ;

				private UILabel _lblValue;
				private UISlider _slider;

				private	string	_title ;
				private Dictionary<int,Action>	_actAdjustResult ;
				private Dictionary<int,Action>	_actAdjustCancel ;
				private Dictionary<int,Action>	_actAdjustRetry ;
				private Dictionary<int,Action>	_actAdjustEntry ;
				private Dictionary<int,Action>	_actAdjustAuto ;
				private Dictionary<int,Action>	_actAdjustAutoEnd ;

				private	windowBody	_actAdjustResultData ;
				private	windowBody	_actAdjustCancelData ;
				private	windowBody	_actAdjustRetryData ;
				private	windowBody	_actAdjustEntryData ;
				private	windowBody	_actAdjustAutoData ;
				private	windowBody	_actAdjustAutoEndData ;

				/// <summary>
				/// Becomes true only when CloseAction sees kFinish; execOpen returns it to the
				/// caller.
				/// </summary>
				private bool _sequeEnd ;

				/// <summary>
				/// _step is the state execOpen acts on. _next is set by a button before Close, and
				/// CloseAction copies it into _step.
				/// </summary>
				private	eStep		_step ;
				private eStep		_next ;

				/// <summary>
				/// _delay is used on two scales: as a slider position from 0 to 1 in init and
				/// BtnNo, and as the displayed offset from -1 to 1 after setLableValue converts it
				/// with (v - 0.5) * 2.
				/// </summary>
				private float		_delay ;
			
				/// <summary>
				/// Holds the inverse of init's first_ argument and chooses whether LabelS_Adjust1
				/// or LabelS_Adjust5 is shown.
				/// </summary>
				private bool		_first ;

				//---------------------------------------
				// ウィンドウクラスコンストラクタ
				//---------------------------------------
				public InGameTimingAdjustWindow( InGameTimingAdjust main_){
					// Builds each dialog's body and button-to-action map. The auto-setting dialogs
					// are built only when MenuRapData.isMoveAdjust is true at construction, and
					// the Tutorial string category is loaded first.
					_title = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjust_WindowTitle) ;

					_actAdjustResultData = new windowBody() ;
					// The result dialog is built from a prefab rather than a text body.
					_actAdjustResultData.pref = Resources.Load<GameObject>("Data/UI/TimingAdjust/TimingAdjust_LinkWinW_Adjust") ;
					
					_actAdjustCancelData = new windowBody() ;
					_actAdjustCancelData.body = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustCancel_Window) ;
					_actAdjustCancel = new Dictionary<int, Action> {					// 再調整はしない
						{ WindowManager.kBtnNo, BtnNo },						// いいえ
						{ WindowManager.kBtnYes,    BtnActionRemove } ,				// はい
					};

					_actAdjustRetryData = new windowBody() ;
					_actAdjustRetryData.body = StringIchuManager.getString(LSE.enStr.Etc_Etc_ReTimingAdjust_Window) ;
					_actAdjustRetry = new Dictionary<int, Action> {						// リトライは行わない
						{ WindowManager.kBtnNo, BtnNo },						// いいえ
						{ WindowManager.kBtnYes,    BtnActionRetryOk } ,			// はい
					};

					_actAdjustEntry = new Dictionary<int, Action> {						// ウィンドウ終了
						{ WindowManager.kBtnCenterOk,     BtnActionRemove } ,				// はい
					} ;

					_actAdjustEntryData = new windowBody() ;
					_actAdjustEntryData.body = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustSave_Window) ;

					if( MenuRapData.isMoveAdjust == true ) {
						StringIchuManager.loadCategory( LSE.enCategory.Tutorial ) ;
						_actAdjustAuto = new Dictionary<int, Action> {						// AUTOON
							{ WindowManager.kBtnYes, BtnActionAutoYes } ,			// はい
							{ WindowManager.kBtnNo, BtnActionAutoNo },				// いいえ
						};
						_actAdjustAutoData = new windowBody() ;
						_actAdjustAutoData.body = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window04) ;

						_actAdjustAutoEnd = new Dictionary<int, Action> {						// ウィンドウ終了
							{ WindowManager.kBtnCenterOk,     BtnActionRemove } ,				// はい
						} ;

						_actAdjustAutoEndData = new windowBody() ;
						_actAdjustAutoEndData.body = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustAdd06_Window) ;
					}

					this._main = main_ ;
				}

				public retType	type {set; get;}

				//---------------------------------------
				// init
				//---------------------------------------
				public void init( float delay_, bool first_ ) {
					{
						// first_ is stored inverted.
						_first = !first_ ;
					}

					_sequeEnd	= false ;

					_step		= eStep.kResult ;
					// Maps a delay offset onto the slider range: for example, 0.2 gives 0.2 / 2 +
					// 0.5 = 0.6, and offsets from -1 to 1 cover 0 to 1.
					_delay		= delay_ / 2.0f + 0.5f ;

					type = retType.kNone ;
				}

				//---------------------------------------
				// update
				//---------------------------------------
				public bool execOpen() {
					// Called repeatedly. Each case opens its dialog once, then _step becomes
					// kWait, which has no case, so later calls do nothing until CloseAction
					// installs the next step.
					switch( _step ) {
						case eStep.kResult :
							TachEffectCtrlManager.effectViewFlag = true;
							WindowManager.boxOpenId42( _windowKey, _title, _actAdjustResultData.pref, WindowManager.scrollType.kScroll03, _actAdjustResult, CloseAction) ;
							GameObject tmp = WindowManager.bodyObject( _windowKey) ;
							Scenes.Common.Util.setUILabelTextFromId(tmp,"LabelS_Adjust1",LSE.enStr.Etc_Etc_TerminalDetection_Window);
							Scenes.Common.Util.setUILabelTextFromId(tmp,"LabelS_Adjust2",LSE.enStr.Etc_Etc_TimingAdjustDescription_Window);
							Scenes.Common.Util.setUILabelTextFromId(tmp,"LabelS_Adjust3",LSE.enStr.Etc_Etc_TimingAdjustDefault_Window);
							Scenes.Common.Util.setUILabelTextFromId(tmp,"LabelS_Adjust4",LSE.enStr.Etc_Etc_TimingAdjustOK_Window);

							Scenes.Common.Util.getChildComp<UISlider>(tmp, "Slider").value	= _delay;

							Action<string, EventDelegate.Callback> eventBtn =
							(path_,action_)=>Scenes.Common.Util.getChildComp<UIEventListener>(tmp, path_).onClick = (go) => {action_();};
							eventBtn( "Slider/Ctrl_Btn/Btn", BtnActionConfirm) ;
							eventBtn( "Ctrl_Btn/Ctrl_Btn02", BtnActionCancel) ;
							eventBtn( "Ctrl_Btn/Ctrl_Btn03", BtnActionRetry) ;
							eventBtn( "Ctrl_Btn/Ctrl_Btn01", BtnActionEntry) ;

							Action<string, bool> sliderBtn =
							(path_,p_) => Scenes.Common.Util.getChildComp<UIEventListener>(tmp, "Slider/Ctrl_PlusMinus/" + path_ ).onPress = (go, p) => { _main.pressWindowAction( p, p_ ); } ;
							// Minus and plus forward their press and release to pressWindowAction,
							// with false for minus and true for plus.
							sliderBtn( "Btn_Minus",false) ;
							sliderBtn( "Btn_Plus" ,true ) ;

							_lblValue = Scenes.Common.Util.getChildComp<UILabel>(tmp, "AdjustValue_Panel/Label_Value");
							_slider = Scenes.Common.Util.getChildComp<UISlider>(tmp, "Slider");							_slider.value = _delay;
							_slider.isForegroundCallBack = true;
							_slider.foregroundCallBack = () =>{
								setLableValue(_slider.value);
							};
							// At this point _delay is still a slider position; setLableValue turns
							// it into the label value and overwrites _delay, so 0.6 becomes 0.200.
							setLableValue(_delay);
								Scenes.Common.Util.getChild(tmp, "LabelS_Adjust1" ).SetActive(!_first);
								Scenes.Common.Util.getChild(tmp, "LabelS_Adjust5" ).SetActive(_first);
							{
								// kResult returns early and skips the kWait assignment, so the
								// next call runs kResultAfter once.
								_step = eStep.kResultAfter;
							}
						return false ;

						case eStep.kResultAfter :
						{
							UnityEngine.Transform	trThumb = Scenes.Common.Util.getChild(_slider.gameObject, "Thumb").transform ;
							// Resets the thumb's local y and z to 0 and keeps its x.
							trThumb.localPosition = new Vector3( trThumb.localPosition.x, 0, 0 ) ;
						}
						break ;

						case eStep.kCancelConfirm :
							WindowManager.boxOpenId12( _windowKey, _title, _actAdjustCancelData.body, WindowManager.scrollType.kScroll03, _actAdjustCancel, CloseAction) ;
						break ;

						case eStep.kRetryConfirm :
							WindowManager.boxOpenId12( _windowKey, _title, _actAdjustRetryData.body, WindowManager.scrollType.kScroll03, _actAdjustRetry, CloseAction) ;
						break ;

						case eStep.kEntry :
							WindowManager.boxOpenId02( _windowKey, _title, _actAdjustEntryData.body, WindowManager.scrollType.kScroll03, _actAdjustEntry, CloseAction) ;
						break ;

						case eStep.kAutoAdjustConfirm :
							WindowManager.boxOpenId12( _windowKey, StringIchuManager.getString(LSE.enStr.Etc_Etc_TutirialAdjust1_WindowTitle), _actAdjustAutoData.body, WindowManager.scrollType.kScroll03, _actAdjustAuto, CloseAction) ;
						break ;
						
						case eStep.kAutoAdjustEnd :
							WindowManager.boxOpenId02( _windowKey, StringIchuManager.getString(LSE.enStr.Etc_Etc_TutirialAdjust2_WindowTitle), _actAdjustAutoEndData.body, WindowManager.scrollType.kScroll03, _actAdjustAutoEnd, CloseAction) ;
						break ;
					}
					_step = eStep.kWait ;
					return _sequeEnd ;
				}
				
				//----------------------------
				// ボタン
				//----------------------------
				public void clickSliderBtn( bool p_ ) {
					// One step is 0.0005 of the slider, which is 0.001 on the label scale; the
					// result is clamped to the range 0 to 1.
					_slider.value = _slider.value + 0.5f * (p_ == true ? 1 : -1 ) * 0.001f ;
					if( _slider.value < 0.0f ) {
						_slider.value = 0.0f ;
					} else if( _slider.value > 1.0f ) {
						_slider.value = 1.0f ;
					}
					setLableValue(_slider.value);
				}
				//----------------------------
				// ボタン
				//----------------------------
				private void BtnActionConfirm() {
					ResidentCueManager.clickPlay();
					// _delay holds the label-scale value here, and it becomes the main object's
					// average delay.
					_main._delayAveTime = _delay;
					type = retType.kConfirm;
					BtnActionClose();
				}
				// ボタン
				private void BtnActionRemove() {
					// In the first-time flow, removing diverts into the auto-setting question and
					// clears the flag. The next remove, from the auto-end dialog, then finishes
					// with kRemove.
					if( MenuRapData.isMoveAdjust == true ) {
						_next = eStep.kAutoAdjustConfirm ;
						Close() ;
						MenuRapData.isMoveAdjust = false ;
					} else {
						type = retType.kRemove;
						BtnActionClose();
					}
				}
				// ボタン
				private void BtnActionRetryOk() {
					type = retType.kRetry;
					BtnActionClose();
				}
				// ボタン
				private void BtnActionCancel() {
					// Cancel and retry only open their confirmation dialogs. There, Yes on cancel
					// removes, Yes on retry finishes with kRetry, and No reopens the result
					// dialog.
					ResidentCueManager.clickPlay();
					_next = eStep.kCancelConfirm;
					Close();
				}
				// ボタン
				private void BtnActionRetry() {
					ResidentCueManager.clickPlay();
					_next = eStep.kRetryConfirm;
					Close();
				}
				// ボタン
				private void BtnActionEntry() {
					ResidentCueManager.clickPlay();
					_next = eStep.kEntry;
					// The label-scale delay is written to the option data and saved before the
					// save notice opens.
					DataManager.optionData.inGameAdjust = _delay;
					DataManager.optionUpdate();
					Close();
				}
				// ボタン
				private void BtnActionClose() {
					_next = eStep.kFinish;
					Close();
				}
				// ボタン
				private void BtnNo() {
					// Reopening the result dialog needs _delay back on the slider scale, because
					// kResult assigns it to the slider; for example, 0.200 becomes 0.6.
					_delay = _delay / 2.0f + 0.5f ;
					_next = eStep.kResult;
					Close();
				}
				private void BtnActionAutoYes() {
					BtnActionAuto(1);
				}
				private void BtnActionAutoNo() {
					BtnActionAuto(0);
				}
				/// <summary>
				/// The setting is stored as 1 or 0 and saved, and the flow then moves on to the
				/// auto-end notice.
				/// </summary>
				private void BtnActionAuto( byte onOff_ ) {
					DataManager.optionData.inGameAdjustAutoSetting = onOff_ ;
					DataManager.optionUpdate() ;
					_next = eStep.kAutoAdjustEnd ;
					Close() ;
				}

				private void Close() {
					WindowManager.close( _windowKey ) ;
				}

				/// <summary>
				/// Registered as the close callback of every dialog; it copies _next into _step,
				/// which is why each button sets _next before calling Close.
				/// </summary>
				private void CloseAction() {
					if( _next == eStep.kFinish ) {
						_sequeEnd = true ;
					}
					TachEffectCtrlManager.effectViewFlag = false;
					_step = _next ;
				}

				private void setLableValue(float delay_){
					delay_ = delay_- 0.5f ;
					// The value is formatted to three decimals and parsed back, so _delay is
					// rounded to 0.001; for example, slider 0.6004 gives 0.2008, shown as "0.201".
					_lblValue.text =( delay_ * 2.0f).ToString("0.000");
					_delay = float.Parse(_lblValue.text);
				}
			}
		}
		//==========================================
	}
}
