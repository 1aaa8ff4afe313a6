/*
 * Runs a timing-calibration scene as a step machine that subUpdate drives once per frame.
 * subActive must run first: it looks up the scene objects, builds the note data from the chart
 * asset through InGameInit and opens the two cue sheets. In the metronome phase the player makes
 * up to four taps. Their average lateness against beats at 2, 4, 6 and 8 seconds becomes
 * _delayAveTime. A test play then moves notes along circular arcs, shifted by that delay, and
 * grades taps per lane. TimingAdjustWindow shows the result dialogs, and each dialog's close
 * callback writes the next step back into _step.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using Zalraria.lormedex;
using Common.Data.Client;
using Scenes.Common;
using Scenes.Menu;
using Scenes.InGame;
using RapData = Common.RapData.MenuRapData;
namespace Scenes.TimingAdjust {
	/// <summary>
	/// タイミング調整メインクラス.
	/// </summary>
	public class TimingAdjust : IchuFramework {
		#region constant
		/// <summary>
		/// 楽曲ファイル名(再生時間を取得するため) 
		/// </summary>
		const string _kNamePlayName = "1";
		/// <summary>
		/// 楽曲ファイル名(ループ用) 
		/// </summary>
		const string _kNamePlayNameLoop = "2";
		/// <summary>
		/// メトロノームが鳴る間隔(妥協値) 
		/// </summary>
		const float _kStartSpaceTime = 2f;
		/// <summary>
		/// メトロノームが鳴る間隔(妥協値・半分) 
		/// </summary>
		const float _kMetoroSpaceTime = 0.5f;
		/// <summary>
		/// メトロノームの間隔(妥協値) 
		/// </summary>
		const float _kMetoroPushTime = 2f;
		/// <summary>
		/// メトロノームのメインパネル制限時間 
		/// </summary>
		const float _kMetoroTouchLimit = 8.3f;
		/// <summary>
		/// タップエリアの数.
		/// </summary>
		const int _kTouchMax = 4;
		/// <summary>
		/// 書き出し時のヘッダ情報. 
		/// </summary>
		const string _kFileHeaderOutput = "ICHUSCORE";
		/// <summary>
		/// インゲームのグレードスプライト名 
		/// </summary>
		const string _kSpriteNameGrade = "InGame_Grade_";
		/// <summary>
		/// 特殊演出のCueSheet名.
		/// </summary>
		const string _kSECueSheetName = "Sound002_01_003_001";
		/// <summary>
		/// 特殊演出CueSheet内のCue名.
		/// </summary>
		const string _kOneShotSE = "1";
		/// <summary>
		/// メインのルート.
		/// </summary>
		const string _kNameMainRoot = "TimingAdjust";
		/// <summary>
		/// 2Dをまとめたルート.
		/// </summary>
		const string _kNameUIRoot = "UI Root";
		/// <summary>
		/// UICameraとしてのGameObject.
		/// </summary>
		const string _kNameUICamera = "UICamera";
		/// <summary>
		/// 中央UIのルート.
		/// </summary>
		const string _kNameAnchorCenter = "AnchorCenter";
		/// <summary>
		/// 上UIのルート.
		/// </summary>
		const string _kNameAnchorTop = "AnchorTop";
		/// <summary>
		/// 楽曲チュートリアルのマスコット名 
		/// </summary>
		const string _kNameKuma = "TimingAdjust_kuma";
		/// <summary>
		/// メトロノームのタップルート.
		/// </summary>
		const string _kNameTapArea = "TimingAdjust_TapArea";
		/// <summary>
		/// タップエフェクトのリンク名.
		/// </summary>
		const string _kNameLinkTapEff = "Link_TapEff";
		/// <summary>
		/// ノーツエフェクトのプレファブ名.
		/// </summary>
		const string _kNameTouchEffect = "InGame_TouchEf";
		/// <summary>
		/// くまのGameObject名.
		/// </summary>
		const string _kNameCtrlKuma = "Ctrl_kuma";
		/// <summary>
		/// 3,2,1カウントのGameObject名.
		/// </summary>
		const string _kNameCtrlCount = "InGame_Count";
		/// <summary>
		/// タップエリアのGameObject名.
		/// </summary>
		const string _kNameCtrlTapArea = "Ctrl_TapArea";
		/// <summary>
		/// 3DのUIルート.
		/// </summary>
		const string _kNameUIRoot3D = "UI Root_3D"; 
		/// <summary>
		/// 3Dカメラ.
		/// </summary>
		const string _kNameCamera3D = "Camera_3D";
		/// <summary>
		/// ノーツカメラ.
		/// </summary>
		const string _kNameCameraEff = "Camera_Eff";
		/// <summary>
		/// 空洞を回転させるGameObject名.
		/// </summary>
		const string _kNameRailCircle = "3D_RailCircle";
		/// <summary>
		/// UIルートのpath.
		/// </summary>
		const string _kAnchorCenter = "TimingAdjust" + "/" + _kNameUIRoot + "/" + _kNameUICamera + "/" + _kNameAnchorCenter;
		/// <summary>
		/// 上のUIルートのpath.
		/// </summary>
		const string _kAnchorTop = "TimingAdjust" + "/" + _kNameUIRoot + "/" + _kNameUICamera + "/" + _kNameAnchorTop;
		/// <summary>
		/// くまのpath.
		/// </summary>
		const string _kCtrlKuma = _kAnchorCenter + "/" + _kNameKuma + "/" + _kNameCtrlKuma;
		/// <summary>
		/// カウントダウンのpath.
		/// </summary>
		const string _kCtrlCountDown = _kAnchorCenter + "/" + _kNameCtrlCount; 
		/// <summary>
		/// タップエリアのpath.
		/// </summary>
		const string _kCtrlTapArea = _kAnchorCenter + "/" + _kNameTapArea + "/" + _kNameCtrlTapArea;
		/// <summary>
		/// 画面タップのpath.
		/// </summary>
		const string _kCtrlTouchScreen = _kAnchorCenter + "/" + "TimingAdjust_TouchScreen" + "/" + "Ctrl_TouchScreen";
		/// <summary>
		/// 3D空洞のpath.
		/// </summary>
		const string _k3DRailCircle = "TimingAdjust" + "/" + _kNameUIRoot3D + "/" + _kNameCamera3D + "/" + _kNameRailCircle;
		/// <summary>
		/// タップ演出のpath.
		/// </summary>
		const string _kCameraTapEffect = "TimingAdjust/UI Root_3D/Camera_Eff";
		/// <summary>
		/// タップ演出の基準となる場所のpath.
		/// </summary>
		const string _kTapArea = "TimingAdjust/UI Root/UICamera/AnchorCenter/TimingAdjust_Tap";
		/// <summary>
		/// くまの吹き出しに文字を設定するためのパス
		/// </summary>
		const string _kPathKumaText = "Ctrl_Fukidasi/Fuki_Panel/Label_Description";
		/// <summary>
		/// どの位置のタップエリアなのかを判定するためのパス
		/// </summary>
		const string _kPathTapArea = "TimingAdjust" + "/" + _kNameUIRoot + "/" + _kNameUICamera + "/" + _kNameAnchorCenter + "/" + "TimingAdjust_Tap" + "/" + "TimingAdjust_TapArea" + "/" + "TapArea";
		/// <summary>
		/// 基準時間(調整用) 
		/// </summary>
		const float _kBaseTime = 2f;
		/// <summary>
		/// エフェクトの表示時間(調整用) 
		/// </summary>
		const float _kEffectTime = 0.167f;
		/// <summary>
		/// 左側円弧であり右側円弧である場所 
		/// </summary>
		const float _kStartInDegree = 90f;
		/// <summary>
		/// 左側上方には出ないが右側上方には出る場所 
		/// </summary>
		const float _kStartOutDegree = 115f;
		#endregion
		#region inspecter field
		/// <summary>
		/// 譜面データファイル.
		/// </summary>
		[SerializeField]
		private TextAsset asset;
		/// <summary>
		/// アイコンデータ.
		/// </summary>
		[SerializeField]
		private TextAsset iconAsset;
		#endregion
		#region private field
		/// <summary>
		/// 各UI制御クラス.
		/// </summary>
		private CtrlObject _ctrlKuma, 
		_ctrlCountDown,
		_ctrlTapArea,
		_ctrlTouchScreen;
		/// <summary>
		/// 中央UIルートGameObject.
		/// </summary>
		private GameObject _anchorCenter;
		/// <summary>
		/// タップエフェクトオブジェクト.
		/// </summary>
		private GameObject _goTap;
		/// <summary>
		/// タップ演出エリアGameObject.
		/// </summary>
		private GameObject _goTapArea;
		/// <summary>
		/// 各調整後タップルートのCtrlObject.
		/// </summary>
		private CtrlObject[] _ctrlTestPlayObject;
		/// <summary>
		/// 調整値変更ウインドウ.
		/// </summary>
		private TimingAdjustWindow _window;
		/// <summary>
		/// 非表示にしているオブジェクト郡.
		/// </summary>
		private GameObject[] _aryHideObject;
		/// <summary>
		/// 初回タップ時のエフェクト格納配列.
		/// </summary>
		private GameObject[] _aryFirstEffect;
		/// <summary>
		/// 画面初期化時からタップした時間格納配列.
		/// </summary>
		private float?[] _aryTouchTime;
		/// <summary>
		/// 止まった時間.
		/// </summary>
		private float _passTime;
		/// <summary>
		/// 結果配列から算出した平均タイム.
		/// </summary>
		private float _delayAveTime;
		/// <summary>
		/// 返却連続回数.
		/// </summary>
		private int _passTimeCount;
		/// <summary>
		/// 調整メトロ再生用のCueSheet.
		/// </summary>
		private CueSheet _cuesheet;
		/// <summary>
		/// 特殊演出作成用の効果音CueSheet.
		/// </summary>
		private CueSheet _cuesheetSe;
		/// <summary>
		/// 楽曲のトータル時間.
		/// </summary>
		private float _playTime;
		/// <summary>
		/// タイミング調整のカウンタ.
		/// </summary>
		private int _touchCounter;
		/// <summary>
		/// 現在の処理ステップ.
		/// </summary>
		private eStep _step;
		/// <summary>
		/// 待機後に遷移する次ステップ.
		/// </summary>
		private eStep _next;
		/// <summary>
		/// 各UIフラグ.
		/// </summary>
		private bool _resultClose, _metoroFailed, _longPress, _longPressDist;
		/// <summary>
		/// 長押し種別.
		/// </summary>
		private int _longPressType;
		/// <summary>
		/// 長押し計測stopwatch.
		/// </summary>
		private Stopwatch _longWatch;
		/// <summary>
		/// ステップ進行用の時間.
		/// </summary>
		private float _stime;
		/// <summary>
		/// ノーツ出現のディレイ.
		/// </summary>
		private float _allDelay;
		/// <summary>
		/// ノーツ削除時間.
		/// </summary>
		private float _deleteTime;
		/// <summary>
		/// 総スコア.
		/// </summary>
		private int _maxScoreIcon;
		/// <summary>
		/// ポジションのラベル別に定数類を格納.
		/// </summary>
		private Dictionary<InGameConst.Position, LineData> _linePosition;
		/// <summary>
		/// 進行タイムリスト.
		/// </summary>
		private List<float> _progressList;
		/// <summary>
		/// エディタから出力した譜面ファイルの中身を格納.
		/// </summary>
		private SortedDictionary<float, List<ObjectData>> _progressObject;
		/// <summary>
		/// 進行タイム配列.
		/// </summary>
		private float[] _progressAry;
		/// <summary>
		/// 進行タイムカウント.
		/// </summary>
		private int _progressCount;
		/// <summary>
		/// リストデータ. 
		/// </summary>
		private Dictionary<InGameConst.Position, MoveData[]> _moveList;
		/// <summary>
		/// ポジション別演出表示カウント.
		/// </summary>
		private Dictionary<InGameConst.Position, int> _moveListCount, _moveListMoveCount;
		/// <summary>
		/// グレードスプライト名格納配列.
		/// </summary>
		private string[] _judgeSpriteName;
		/// <summary>
		/// 移動要素用データリスト.
		/// </summary>
		private Dictionary<float, List<MoveData>> _moveDatatList;
		/// <summary>
		/// 判定オブジェクトリスト.
		/// </summary>
		private List<GameObject> _judgeObjectList;
		/// <summary>
		/// エフェクトオブジェクトリスト.
		/// </summary>
		private Dictionary<int, EffectData> _effectObjectList;
		/// <summary>
		/// エフェクトデータ数.
		/// </summary>
		private int _effectListCount, _effectListDelCount;
		/// <summary>
		/// エフェクトリスト.
		/// </summary>
		private EffectData[] _effectList;
		/// <summary>
		/// 判定配列.
		/// </summary>
		private Dictionary<InGameConst.Position, InGameMain.ObjectJudge> _objectJudgeList;
		/// <summary>
		/// 調整値.
		/// </summary>
		private float _kRivision;
		/// <summary>
		/// カードのキャラクターの個数.
		/// </summary>
		private int _charCount;
		#endregion private field

		#region private field
		/// <summary>
		/// ノーツテクスチャサイズ.
		/// </summary>
		private int _kTextureSize = 512;
		/// <summary>
		/// キャラクター別エフェクトリスト.
		/// </summary>
		private EffectSaveData[] _imageAry = new EffectSaveData[0];
		#endregion private field
		#region property
		/// <summary>
		/// Judgement windows in seconds, from widest to narrowest. InGameInit multiplies each one
		/// by _stime / 2 through CalcDiffCalc, so with _stime = 1.6 the outer window becomes 0.4
		/// and Perfect becomes 0.08. InputJudge tests them from Perfect outward.
		/// </summary>
		private float _jugdeRange = 0.5f;
		private float _jugdeRangeBad = 0.4f;
		private float _jugdeRangeGood = 0.3f;
		private float _jugdeRangeGreat = 0.2f;
		private float _jugdeRangePerfect = 0.1f;
		private int _kIconDepth = -1;
		/// <summary>
		/// Lane order used by every per-lane loop. Its index also picks the grade object, so index
		/// 0 (kLeftOut) is bound to Ctrl_Grade01_Pos and index 3 (kRightOut) to Ctrl_Grade04_Pos.
		/// </summary>
		private InGameConst.Position[] _el = {
			InGameConst.Position.kLeftOut, InGameConst.Position.kLeftIn,
			InGameConst.Position.kRightIn, InGameConst.Position.kRightOut
		};
		#endregion property

		#region class

		/// <summary>
			/// オブジェクト制御用クラス.
			/// </summary>
			private class CtrlObject {
				private IEnumerator _rator;
				/// <summary>
				/// Resolves the object by its full scene path and caches its Animator. If the path
				/// is not found, obj is null and the GetComponent call throws at construction.
				/// </summary>
				public CtrlObject(string path) {
					obj = GameObject.Find(path);
					animator = obj.GetComponent<Animator>();
					isAnimation = false;
				}
				public GameObject obj {
					get;
					private set;
				}
				public Animator animator {
					get;
					private set;
				}
				public bool isAnimation {
					get;
					private set;
				}
				private ObjectHide _hide {
					get;
					set;
				}
				/// <summary>
				/// Must be called every frame. The first call starts the clip and sets isAnimation.
				/// Later calls ignore key_ and only poll layer 0 until normalizedTime reaches 1,
				/// then clear the flag and run act_ once. While isAnimation is still true from an
				/// earlier clip, a call with a new key only polls, so callers use animStatusReset
				/// before switching clips.
				/// </summary>
				public void playAnimation(Util.AnimationKey key_, System.Action act_ = null) {
					if (!isAnimation) {
						// _hide exists only after setHide; this re-enables an animator that hide()
						// turned off.
						if (_hide != null) {
							_hide.animatorEnable();
						}
						Util.playAnimation(animator, key_);
						isAnimation = true;
					} else {
						if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
							isAnimation = false;
							if (act_ != null) {
								act_();
							}
						}
					}
				}
				public void setLabelString(string path_, LSE.enStr strId_) {
					Util.setUILabelTextFromId(obj, path_, strId_);
				}
				/// <summary>
				/// Must run before hide(); otherwise _hide is null. _ctrlKuma never gets this call.
				/// </summary>
				public void setHide() {
					_hide = new ObjectHide(obj, ObjectHide.HideType.kPosition, false);
				}
				public void hide() {
					_hide.animatorDisable();
				}
				public void animStatusReset() {
					isAnimation = false;
				}
			}
			/// <summary>
			/// Wraps the WindowManager dialogs, all under one key. Each open* method returns early
			/// while isOpen is set. close(next) only stores the next step. That step reaches
			/// main._step when WindowManager runs the dialog's close callback, so main must be
			/// assigned before any dialog opens.
			/// </summary>
			private class TimingAdjustWindow {
				/// <summary>ウインドウキー.</summary>
				private const string _windowKey = "TimingAdjust";
				/// <summary>キャンセルアクション.</summary>
				private System.Action _cancelAction;
				/// <summary>ステップ状態.</summary>
				private eStep _step;
				/// <summary>リトライ状態.</summary>
				private bool _retryClick;
				/// <summary>サイズ変更フラグ.</summary>
				private bool _sliderDist;
				/// <summary>調整値表示用ラベル.</summary>
				private UILabel _lblValue;
				/// <summary>
				/// Passed through EventDelegate parameters into ClickWindowAction. In the kResult
				/// step, kNone reopens the main adjustment window and each other value opens its
				/// matching dialog.
				/// </summary>
				public enum eAct {
					kNone = 0,
					kConfirm,
					kCancel,
					kRetry,
					kOk
				}
				/// <summary>
				/// Loads the window prefab and deactivates it before WindowManager receives it. The
				/// single _cancelAction instance is shared as the No handler of the cancel and
				/// retry dialogs.
				/// </summary>
				public TimingAdjustWindow(GameObject parent_) {
					window = Resources.Load<GameObject>("Data/UI/TimingAdjust/TimingAdjust_LinkWinW_Adjust");
					window.SetActive(false);
					title = StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjust_WindowTitle);
					actionType = eAct.kNone;
					_cancelAction = new System.Action(cancel);
				}
				public TimingAdjust main {
					get;
					set;
				}
				public float delay {
					get;
					set;
				}
				public bool isOpen {
					get;
					private set;
				}
				public eAct actionType {
					get;
					set;
				}
				private GameObject window {
					get;
					set;
				}
				private GameObject body {
					get;
					set;
				}
				private string title {
					get;
					set;
				}
				/// <summary>
				/// Builds the main adjustment window. The slider starts at delay and the labels
				/// come from string ids. The four buttons call ClickWindowAction by method name,
				/// and the plus and minus buttons call PressWindowAction with parameters[1] fixed
				/// to the direction. The close callback restores effectViewFlag and applies the
				/// step stored by close.
				/// </summary>
				public void open() {
					if (isOpen) {
						return;
					}
					isOpen = true;
					TachEffectCtrlManager.effectViewFlag = true;
					WindowManager.boxOpenId42("TimingAdjust", title, window, WindowManager.scrollType.kScroll03, new Dictionary<int, System.Action>(), new System.Action(() => {
						isOpen = false;
						main._step = _step;
						TachEffectCtrlManager.effectViewFlag = false;

					}), null);
					body = WindowManager.bodyObject("TimingAdjust");
					Util.setUILabelTextFromId(body, "LabelS_Adjust1",LSE.enStr.Etc_Etc_TerminalDetection_Window);
					Util.setUILabelTextFromId(body, "LabelS_Adjust2", LSE.enStr.Etc_Etc_TimingAdjustDescription_Window);
					Util.setUILabelTextFromId(body, "LabelS_Adjust3", LSE.enStr.Etc_Etc_TimingAdjustDefault_Window);
					Util.setUILabelTextFromId(body, "LabelS_Adjust4", LSE.enStr.Etc_Etc_TimingAdjustOK_Window);
					// The slider value is used directly as the delay in seconds. clickSliderBtn
					// clamps it to 0..1, so the adjustable delay stays within one second.
					Util.getChildComp<UISlider>(body, "Slider").value = delay;
					AddEventAction("Slider/Ctrl_Btn/Btn", eAct.kConfirm);
					AddEventAction("Ctrl_Btn/Ctrl_Btn02", eAct.kCancel);
					AddEventAction("Ctrl_Btn/Ctrl_Btn03", eAct.kRetry);
					AddEventAction("Ctrl_Btn/Ctrl_Btn01", eAct.kOk);
					string path = @"Slider/Ctrl_PlusMinus";
					// Handlers are resolved by method name on main, so renaming PressWindowAction
					// breaks the buttons without a compile error. Clearing onPress first keeps
					// handlers from stacking when the window reopens.
					System.Action<string, bool> actSetPress = new System.Action<string, bool>((name_, p_) => {
						MenuButtonClickEventDelegate d = Util.getComponentToObject<MenuButtonClickEventDelegate>(Util.getChild(body, path + "/" + name_));
						d.onPress.Clear();
						EventDelegate ee = new EventDelegate();
						ee.target = main;
						ee.methodName = "PressWindowAction";
						ee.parameters[1].value = p_;
						d.onPress.Add(ee);

					});
					actSetPress("Btn_Minus", false);
					actSetPress("Btn_Plus", true);
					_lblValue = Util.getChildComp<UILabel>(body, "AdjustValue_Panel/Label_Value");
					setLableValue(delay);
					UISlider slider = Util.getChildComp<UISlider>(body, "Slider");
					slider.isForegroundCallBack = true;
					// Keeps the value label in step with the slider while it is dragged.
					slider.foregroundCallBack = new System.Action(() => { 
						setLableValue(slider.value);
					});
					body.SetActive(true);
				}
				/// <summary>
				/// Returns 0 when the window is closed. Otherwise it rounds the slider value to
				/// three decimals by formatting and parsing it again, so 0.12345 becomes 0.123.
				/// Both calls use the current culture, so the round trip stays consistent.
				/// </summary>
				public float getDelay() {
					if (!isOpen) {
						return 0f;
					}
					return float.Parse(Util.getChildComp<UISlider>(body, "Slider").value.ToString("0.000"));
				}
				/// <summary>
				/// Only records the step. The actual change happens when WindowManager fires the
				/// close callback passed at open.
				/// </summary>
				public void close(eStep next_) {
					_step = next_;
					WindowManager.close("TimingAdjust");
				}
				/// <summary>
				/// Yes leaves through kDestructor. No runs cancel, which goes back to kResult with
				/// actionType kNone so the main window opens again.
				/// </summary>
				public void openCancel() {
					if (isOpen) {
						return;
					}
					TachEffectCtrlManager.effectViewFlag = true;
					isOpen = true;
					Dictionary<int, System.Action> dic = new Dictionary<int, System.Action>();
					dic.Add(WindowManager.kBtnYes, new System.Action(() => {
						close(eStep.kDestructor);
						TachEffectCtrlManager.effectViewFlag = false;
					}));
					dic.Add(WindowManager.kBtnNo, _cancelAction);
					WindowManager.boxOpenId12("TimingAdjust", title, StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustCancel_Window), WindowManager.scrollType.kScroll03, dic, new System.Action(() => {
						isOpen = false;
						main._step = _step;
						
					}), null);
				}
				/// <summary>
				/// Yes restarts the loop cue, resets the mascot text and returns to kKumaOpen for a
				/// new metronome run. _retryClick is cleared on every open, so only a Yes press
				/// plays the Out animations in the close callback.
				/// </summary>
				public void openRetry() {
					if (isOpen) {
						return;
					}
					TachEffectCtrlManager.effectViewFlag = true;
					_retryClick = false;
					isOpen = true;
					Dictionary<int, System.Action> dic = new Dictionary<int, System.Action>();
					dic.Add(WindowManager.kBtnYes, new System.Action(() => {
						main._cuesheet.play(_kNamePlayNameLoop);
						main._ctrlKuma.setLabelString(_kPathKumaText, LSE.enStr.Etc_Etc_TimingAdjustKuma01_Window);
						close(eStep.kKumaOpen);
						TachEffectCtrlManager.effectViewFlag = false;
						_retryClick = true;
					}));
					dic.Add(WindowManager.kBtnNo, _cancelAction);
					WindowManager.boxOpenId12("TimingAdjust", title, StringIchuManager.getString(LSE.enStr.Etc_Etc_ReTimingAdjust_Window), WindowManager.scrollType.kScroll03, dic, new System.Action(() => {
						// Resets each test-play object before playing Out, because a stale
						// isAnimation flag would turn the call into a poll.
						if (_retryClick) {
							for (int i = 0, max = main._ctrlTestPlayObject.Length; i < max; ++i) {
								main._ctrlTestPlayObject[i].animStatusReset();
								main._ctrlTestPlayObject[i].playAnimation(Util.AnimationKey.kOut);
							}
						}
						isOpen = false;
						main._step = _step;
						
					}), null);
				}
				/// <summary>
				/// The close callback saves delay into option data and persists it.
				/// ClickWindowAction copies the slider value into delay before this dialog opens.
				/// </summary>
				public void openOk() {
					if (isOpen) {
						return;
					}
					TachEffectCtrlManager.effectViewFlag = true;
					_retryClick = false;
					isOpen = true;
					Dictionary<int, System.Action> dic = new Dictionary<int, System.Action>();
					dic.Add(WindowManager.kBtnCenterOk, new System.Action(() => { 
						close(eStep.kDestructor); 
						TachEffectCtrlManager.effectViewFlag = false;
					}));
					WindowManager.boxOpenId02("TimingAdjust", title, StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustSave_Window), WindowManager.scrollType.kScroll03, dic, new System.Action(() => {
						DataManager.optionData.inGameAdjust = delay;
						DataManager.optionUpdate();
						isOpen = false;
						main._step = _step;
						
					}), null);
				}
				/// <summary>
				/// Loads the Tutorial string category needed for this dialog; openAdjustEnd clears
				/// it again. Yes and No store different values in inGameAdjustAutoSetting, and both
				/// continue to kAutoEnd.
				/// </summary>
				public void openAdjust() {
					if (isOpen) {
						return;
					}
					StringIchuManager.loadCategory(LSE.enCategory.Tutorial);
					TachEffectCtrlManager.effectViewFlag = true;
					_retryClick = false;
					isOpen = true;
					Dictionary<int, System.Action> dic = new Dictionary<int, System.Action>();
					dic.Add(WindowManager.kBtnYes, new System.Action(() => {
						DataManager.optionData.inGameAdjustAutoSetting = (int)Util.tutorialAdjustDecision.kOkTimingAdjust;
						DataManager.optionUpdate();
						close(eStep.kAutoEnd);
						TachEffectCtrlManager.effectViewFlag = false;
					}));
					dic.Add(WindowManager.kBtnNo, new System.Action(() => {
						DataManager.optionData.inGameAdjustAutoSetting = (int)Util.tutorialAdjustDecision.kOkSwichAdjust;
						DataManager.optionUpdate();
						close(eStep.kAutoEnd);
						TachEffectCtrlManager.effectViewFlag = false;
					}));
					WindowManager.boxOpenId12("TimingAdjust", StringIchuManager.getString(LSE.enStr.Etc_Etc_TutirialAdjust1_WindowTitle), StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window04), WindowManager.scrollType.kScroll03, dic, new System.Action(() => {
						isOpen = false;
						main._step = _step;
					}), null);
				}
				/// <summary>
				/// Final confirmation of the auto-adjust flow. OK moves on to kMove, and the close
				/// callback unloads the Tutorial strings.
				/// </summary>
				public void openAdjustEnd() {
					if (isOpen) {
						return;
					}
					TachEffectCtrlManager.effectViewFlag = true;
					_retryClick = false;
					isOpen = true;
					Dictionary<int, System.Action> dic = new Dictionary<int, System.Action>();
					dic.Add(WindowManager.kBtnCenterOk, new System.Action(() => {
						close(eStep.kMove);
						TachEffectCtrlManager.effectViewFlag = false;
					}));
					WindowManager.boxOpenId02("TimingAdjust", StringIchuManager.getString(LSE.enStr.Etc_Etc_TutirialAdjust2_WindowTitle), StringIchuManager.getString(LSE.enStr.Etc_Etc_TimingAdjustAdd06_Window), WindowManager.scrollType.kScroll03, dic, new System.Action(() => {
						StringIchuManager.clearCategoryIs(LSE.enCategory.Tutorial);
						isOpen = false;
						main._step = _step;
					}), null);
				}
				/// <summary>
				/// Clears onClick before adding, so repeated opens do not stack handlers. The
				/// target method is found by the name "ClickWindowAction", and act_ is its only
				/// parameter.
				/// </summary>
				private void AddEventAction(string btnPath_, eAct act_) {
					MenuButtonClickEventDelegate d = Util.getComponentToObject<MenuButtonClickEventDelegate>(Util.getChild(body, btnPath_));
					d.onClick.Clear();
					EventDelegate ee = new EventDelegate();
					ee.target = main;
					ee.methodName = "ClickWindowAction";
					ee.parameters[0].value = act_;
					d.onClick.Add(ee);
				}
				/// <summary>
				/// Both the cancel and retry dialogs use this No handler. kNone makes kResult
				/// reopen the main adjustment window.
				/// </summary>
				private void cancel() {
					close(eStep.kResult);
					actionType = eAct.kNone;
				}
				private void setLableValue(float delay_) {
					_lblValue.text = delay_.ToString("0.000");
				}
				/// <summary>
				/// Moves the slider by 0.001 per call and clamps it to 0..1. From 0.999, a plus
				/// press gives 1.0, and a further plus press leaves it at 1.
				/// </summary>
				public void clickSliderBtn(bool p_) {
					var comp = Util.getChildComp<UISlider>(body, "Slider");
					comp.value += 0.001f *(p_ ? 1 : -1);
					if (comp.value < 0) {
						comp.value = 0f;
					} else if (comp.value > 1) {
						comp.value = 1f;
				}
					setLableValue(comp.value);
				}
			}
		/// <summary>
		/// Normal order is kPre, kKumaOpen, kWait, kKumaClose, kCountDown, then kPlayMetorPre,
		/// kPlayMetor and kMetoroResult. After the result comes kWait, kKumaClose, kCountDown,
		/// kTestPlayPre, kTestPlay, kResult, and finally kDestructor leading to kMove or the kAuto
		/// branch.
		/// </summary>
		private enum eStep {
			kNone = 0,
			/// <summary>
			/// 初線.
			/// </summary>
			kPre,
			/// <summary>
			/// イニシャライズ.
			/// </summary>
			kInit,
			/// <summary>
			/// くま開く.
			/// </summary>
			kKumaOpen,
			/// <summary>
			/// くま閉じる.
			/// </summary>
			kKumaClose,
			/// <summary>
			/// カウントダウン.
			/// </summary>
			kCountDown,
			/// <summary>
			/// メトロノーム演奏　準備.
			/// </summary>
			kPlayMetorPre,
			/// <summary>
			/// メトロノーム演奏
			/// </summary>
			kPlayMetor,
			/// <summary>
			/// メトロ結果.
			/// </summary>
			kMetoroResult,
			/// <summary>
			/// メトロ失敗.
			/// </summary>
			kMetoroFailed,
			/// <summary>
			/// 確認演奏　準備.
			/// </summary>
			kTestPlayPre,
			/// <summary>
			/// 演奏.
			/// </summary>
			kTestPlay,
			/// <summary>
			/// 結果.
			/// </summary>
			kResult,
			/// <summary>
			/// 各破棄.
			/// </summary>
			kDestructor,
			/// <summary>
			/// Fades out and leaves the scene; reached from kDestructor or the end of the auto
			/// flow.
			/// </summary>
			kMove,
			/// <summary>
			/// Shows the tutorial adjustment choice; chosen in kDestructor when
			/// RapData.isMoveAdjust is set.
			/// </summary>
			kAuto,
			/// <summary>
			/// Shows the closing confirmation of the auto flow.
			/// </summary>
			kAutoEnd,
			/// <summary>
			/// Waits for a tap or click, then moves to _next.
			/// </summary>
			kWait,
		}
		#endregion class
		/// <summary>
		/// サブクラスAwake.
		/// </summary>
		protected override void subAwake() { }
		/// <summary>
		/// サブクラスStart.
		/// </summary>
		protected override void subStart() { }

		/// <summary>
		/// 画面クリアして表示直後の処理.
		/// </summary>
		/// <returns>The active.</returns>
		protected override IEnumerator subActive() {
			// TachEffectの停止
			TachEffectCtrlManager.effectViewFlag = false;
			// Loaded here and cleared in subDestroy.
			StringIchuManager.loadCategory(LSE.enCategory.Title);
			StringIchuManager.loadCategory(LSE.enCategory.Etc);

			// 本編必要オブジェクト.
			_anchorCenter = GameObject.Find(_kAnchorCenter);
			// Template note object. It must be fetched and hidden before InGameInit, which clones
			// it once per chart note.
			_goTap = Util.getChild(_anchorCenter, "TimingAdjust_Tap" + "/" + "TimingAdjust_TapIcon");
			_goTap.SetActive(false);


			// インゲーム系初期化
			InGameInit();


			// 各Ctrlオブジェクト取得
			_ctrlKuma = new CtrlObject(_kCtrlKuma);
			// setHide is called on these so hide() can be used later; _ctrlKuma is never hidden
			// this way.
			_ctrlCountDown = new CtrlObject(_kCtrlCountDown);
			_ctrlCountDown.setHide();
			_ctrlTapArea = new CtrlObject(_kCtrlTapArea);
			_ctrlTapArea.setHide();
			_ctrlTouchScreen = new CtrlObject(_kCtrlTouchScreen);
			_ctrlTouchScreen.setHide();
			// Objects shown together for the test play. kKumaClose plays In on them after a
			// metronome result, and the retry dialog plays Out on them.
			string[] testObjAry = {
				_kAnchorTop + "/" + "InGame_Panel1",
				_kAnchorCenter + "/" + "InGame_Panel2",
				_k3DRailCircle,
                _kAnchorCenter + "/" + "TimingAdjust_Tap" + "/" + "TimingAdjust_TapArea" + "/" + "TapArea01",
                _kAnchorCenter + "/" + "TimingAdjust_Tap" + "/" + "TimingAdjust_TapArea" + "/" + "TapArea02",
                _kAnchorCenter + "/" + "TimingAdjust_Tap" + "/" + "TimingAdjust_TapArea" + "/" + "TapArea03",
                _kAnchorCenter + "/" + "TimingAdjust_Tap" + "/" + "TimingAdjust_TapArea" + "/" + "TapArea04"
            };
			_ctrlTestPlayObject = new CtrlObject[testObjAry.Length];
			for (int i = 0, max = testObjAry.Length; i < max; ++i) {
				_ctrlTestPlayObject[i] = new CtrlObject(testObjAry[i]);
				_ctrlTestPlayObject[i].setHide();
			}
			// タップエリアのBoxCollider2Dを無効化.
			Util.getChildComp<BoxCollider2D>(_ctrlTapArea.obj, "TapArea01").enabled = false;

			// main must be set before any dialog opens, because the close callbacks write
			// main._step.
			_window = new TimingAdjustWindow(_anchorCenter);
			_window.main = this;
			// タップエフェクト.
			_aryFirstEffect = new GameObject[_kTouchMax];
			GameObject gobj = GameObject.Find(_kCameraTapEffect + "/" + _kNameLinkTapEff + "05");
			GameObject pref = Util.getChild(gobj, _kNameTouchEffect + "01R");
			// 必要なもの以外は非表示
			pref.SetActive(false);

			// タップエフェクトを追加で作成.
			for (int i = 0; i < _kTouchMax; ++i) {
				GameObject buff = (GameObject)NGUITools.AddChild(gobj, pref);
				_aryFirstEffect[i] = buff;
			}
			// 円ラインを非表示.
			for (int i = 1; i <= 2; ++i) {
				Util.getChild(_anchorCenter, "CircleLine" + Util.padInt2Str(i, 2)).SetActive(false);
			}
			// null means the beat was not tapped yet; InitRetry sets every entry back to null.
			_aryTouchTime = new float?[_kTouchMax];
			// ステップ更新.
			_step = eStep.kPre;
			// FadeManager停止.
			fadeCut = true;
			LoadingCtlManager.nowLoadingDraw(false);
			_passTime = 0f;
			// リザルトBOX閉じることフラグ.
			_resultClose = false;
			_metoroFailed = false;
			// イニシャライズ.
			_cuesheetSe = SoundManager.addCueList(_kSECueSheetName, true, DataManager.seDataPath(_kSECueSheetName));
			_cuesheet = SoundManager.addCueList("Sound001_01_999_999", false, DataManager.bgmDataPath("Sound001_01_999_999"));
			// The shared timer is reset here and started in the fade callback of kPre.
			InGameCommon.inGameTimer.Reset();
			_longWatch = new Stopwatch();
			_longPress = false;
			yield return 0;
		}

		/// <summary>
		/// サブクラスDestroy.
		/// </summary>
		protected override void subDestroy() {
			StringIchuManager.clearCategoryIs(LSE.enCategory.Title);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Etc);
		}
		
		/// <summary>
		/// サブクラスUpdate.
		/// </summary>
		protected override void subUpdate() {
			// Each case polls its condition or an animation callback. Many transitions happen
			// inside callbacks, so _step can change after the case body has already returned.
			switch (_step) {
			// Waits for SoundManager. Setting kNone stops this branch from repeating during the
			// fade. The fade callback then starts the timer and the loop cue and moves to
			// kKumaOpen. _playTime is taken from the length of cue _kNamePlayName and ends both
			// the metronome phase and the test play.
			case eStep.kPre: // ◆初線メニュー.
				if (SoundManager.instance != null) {
					FadeManager.whiteFadeIn(() => {
						_step = eStep.kKumaOpen;
						InGameCommon.inGameTimer.Start();
						_cuesheet.play(_kNamePlayNameLoop);
					}, 1f);
					_cuesheet.volume(1f);
					_playTime = _cuesheet.cueLength(_kNamePlayName);
					_ctrlKuma.setLabelString(_kPathKumaText, LSE.enStr.Etc_Etc_TimingAdjustKuma01_Window);
					_step = eStep.kNone;
				}
				break;
			case eStep.kKumaOpen: // ◆くま開く.
				// The mascot enters once _kBaseTime (2 s) has passed on the timer.
				_passTime = GetTotalSeconds();
				if (_passTime >= _kBaseTime) {
					// くま入る.
					_ctrlKuma.playAnimation(Util.AnimationKey.kIn, () => {
						_ctrlTapArea.animStatusReset();
						_ctrlTapArea.playAnimation(Util.AnimationKey.kDescription);
						_step = eStep.kWait;
						_next = eStep.kKumaClose;

						_metoroFailed = false;
						_passTimeCount = 0;
					});
				}
				break;
			case eStep.kKumaClose: // ◆くまを閉じる.
				// Uses kAout after a failed metronome run and kOut otherwise. Afterwards the music
				// is stopped, seeked to 0 and paused, so the pre-play step can resume it from a
				// known point. _resultClose decides whether the test-play objects or the metronome
				// tap area are shown next.
				_ctrlKuma.playAnimation(_metoroFailed ? Util.AnimationKey.kAout : Util.AnimationKey.kOut, new System.Action(() => { // 終了後、セリフ変更.
					_ctrlKuma.setLabelString(_kPathKumaText, LSE.enStr.Etc_Etc_TimingAdjustKuma02_Window);
					_step = eStep.kCountDown; // 終了後、カウントダウンへ.
					_cuesheet.stop();
					_cuesheet.seekPlay(_kNamePlayName, 0);
					_cuesheet.pause(true);
					if (_resultClose) {
						for (int i = 0, max = _ctrlTestPlayObject.Length; i < max; ++i) {
							_ctrlTestPlayObject[i].animStatusReset();
							_ctrlTestPlayObject[i].playAnimation(Util.AnimationKey.kIn);
						}
						_ctrlTouchScreen.animStatusReset();
						_ctrlTouchScreen.playAnimation(Util.AnimationKey.kOut);
					} else {
						_ctrlTapArea.animStatusReset();
						_ctrlTapArea.playAnimation(Util.AnimationKey.kAdjust);
					}
				}));
				break;
			case eStep.kCountDown: // ◆カウントダウン.
				// When the countdown ends, _resultClose chooses the test play or the metronome.
				// The common timer is restarted here and again when playback resumes.
				_ctrlCountDown.playAnimation(Util.AnimationKey.kInOut, new System.Action(() => {
					_step = _resultClose ? eStep.kTestPlayPre : eStep.kPlayMetorPre;
					_ctrlCountDown.hide();
					_passTime = 0;
					InGameCommon.restart();
					_cuesheet.volume(1f);
				}));
				break;
			case eStep.kPlayMetorPre: // ◆メトロ音再生前処理.
				// Resumes the paused cue 0.5 s after the countdown. The timer is restarted again,
				// so tap times are measured from that point.
				if (GetTotalSeconds() >= _kMetoroSpaceTime) { // カウント終了後.
					_cuesheet.pause(false);
					_cuesheet.volume(1f);
					InGameCommon.restart();
					_step = eStep.kPlayMetor;
				}
				break;
			case eStep.kPlayMetor: // ◆メトロ音を再生.
				// Ends when the player reports PlayEnd or the elapsed time reaches _playTime. It
				// then averages only the non-zero tap offsets. For offsets 0.12, 0.10, null and 0,
				// f is 0.22 and cnt is 2, giving 0.11. With no usable tap, _delayAveTime keeps its
				// previous value.
				if (_cuesheet.getPlayerState() == CriAtomExPlayer.Status.PlayEnd
					// ゲームあがってても ボタン押せば結果へは行けるようにしておく.
					|| GetTotalSeconds() >= _playTime) {
					_step = eStep.kMetoroResult;
					_passTime = GetTotalSeconds();
					_ctrlTapArea.hide();
					_resultClose = true;
					// 全体平均値取得.
					// 結果格納. リトライで配列の値が変更する可能性があるため.
					float f = 0f, cnt = 0;
					for (int i = 0, max = _aryTouchTime.Length; i < max; ++i) {
						if (_aryTouchTime[i].HasValue) {
							if (_aryTouchTime[i] != 0f) {
								f += _aryTouchTime[i].Value;
								++cnt;
							}
						}
					}
					if (cnt > 0) {
						// Rounds by formatting to three decimals, so 0.1234 becomes 0.123.
						_delayAveTime = float.Parse((f / cnt).ToString("0.000")); // 小数点第4位を四捨五入.
					}
					if (_delayAveTime < 0) { // マイナス値はあり得ないため, 0ディレイであると認識させる.
						_delayAveTime = 0f;
					}
					_cuesheet.stop();
				} else {
					// Only a new press counts: touch phase Began or a mouse button down.
					if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
						bool f = true;
						if (Input.touchCount > 0) {
							Touch touch = Input.GetTouch(0);
							f = touch.phase == TouchPhase.Began;
						}
						if (f) {
							// Records at most _kTouchMax (4) taps.
							if (_touchCounter < _kTouchMax) {
								float timeNow = GetTotalSeconds();
								Vector3 mousePos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
								Vector3 target = Camera.main.ScreenToWorldPoint(mousePos);
								// A tap counts only when it hits a collider at the touch point,
								// which is then cast to CircleCollider2D.
								CircleCollider2D cl2d = (CircleCollider2D)Physics2D.OverlapPoint(target);
								if (cl2d != null) {
									
									// Tap n (0-based) is expected at (n + 1) × 2 s, that is 2, 4,
									// 6 and 8 s. A second tap at 4.15 s stores 0.15. An early tap
									// gives a negative value, which is stored as 0 and then
									// skipped in the average.
									float buff = timeNow - (((_touchCounter + 1) * _kStartSpaceTime));
									_aryTouchTime[_touchCounter] = buff < 0 ? 0 : buff;
									// The post-increment shows this tap's effect and moves to the
									// next slot.
									_aryFirstEffect[_touchCounter++].SetActive(true);
									_cuesheetSe.play(_kOneShotSE); // 効果音再生.
								}
							} else {
								// A fifth tap before 8.3 s fails the run: the music stops and the
								// step becomes kMetoroFailed. After 8.3 s, extra taps are ignored.
								if (_kMetoroTouchLimit > GetTotalSeconds()) {
									_ctrlKuma.setLabelString(_kPathKumaText, LSE.enStr.Etc_Etc_TimingAdjustKuma03_Window);
									_cuesheet.stop();
									_step = eStep.kMetoroFailed;
								}
							}
						}
					}
				}
				break;
			case eStep.kMetoroResult: // ◆メトロ結果.
				// Two seconds after the result, the mascot enters and the touch-screen prompt
				// shows. kWait then leads to kKumaClose, and with _resultClose now true, on to the
				// test play.
				if ((GetTotalSeconds() - _passTime) >= _kBaseTime) {
					_ctrlKuma.playAnimation(Util.AnimationKey.kIn, new System.Action(() => {
							_metoroFailed = false;
							_ctrlTouchScreen.animStatusReset();
							_ctrlTouchScreen.playAnimation(Util.AnimationKey.kIn);
							_step = eStep.kWait;
							_next = eStep.kKumaClose;
					}));
				}
				break;
			case eStep.kMetoroFailed:
				if ((GetTotalSeconds() - _passTime) >= _kBaseTime) {
					// Plays the failure entrance. _metoroFailed makes kKumaClose use kAout,
					// InitRetry clears the taps and the music is rewound and paused. _resultClose
					// is still false, so the flow repeats the metronome.
					_ctrlKuma.playAnimation(Util.AnimationKey.kAin, new System.Action(() => {
							_metoroFailed = true;
							_passTime = 0f;
							InitRetry();
							_cuesheet.seekPlay(_kNamePlayName, 0);
							_cuesheet.pause(true);
							_step = eStep.kWait;
							_next = eStep.kKumaClose;
					}));
				}
				break;
			case eStep.kTestPlayPre: // ◆演奏前処理.
				// Rewinds and resumes the cue 0.5 s after the countdown, then restarts the timer
				// for the test play.
				if (GetTotalSeconds() >= _kMetoroSpaceTime) { // カウント終了後.
					_cuesheet.seekPlay(_kNamePlayName, 0f);
					_cuesheet.pause(false);
					InGameCommon.restart();
					_step = eStep.kTestPlay;
				}
				break;
			case eStep.kTestPlay: // ◆調整値を反映した演奏動作を確認.
				// Ends _kBaseTime after the song length. The measured average goes to the window
				// as its starting slider value, and kNone makes kResult open the main window.
				if (GetTotalSeconds() >= _playTime + _kBaseTime) {
						// リザルトへ.
						_window.delay = _delayAveTime;
						_window.actionType = TimingAdjustWindow.eAct.kNone;
						_step = eStep.kResult;
						_cuesheet.stop();
					
					return;
				}
				//ノーツ演出の非表示.

				foreach (InGameConst.Position val in _el) {
					for (int i = _moveListMoveCount[val], max = _moveList[val].Length; i < max; ++i) {
						MoveData data = _moveList[val][i];
						if (data == null) { // 存在しないデータになったら抜ける.
							break;
						}
						GameObject gobj = data.obj;
						InGameConst.Position position = (InGameConst.Position)data.position;
						if (data.progressTime >= _deleteTime) {
							// 削除処理.
							gobj.SetActive(false);
							SetGradeObject(position, InGameConst.Judge.kMiss);
							// Marks the slot at the lane pointer, that is the oldest unresolved
							// note, and relies on notes in a lane expiring in spawn order.
							_moveList[position][_moveListMoveCount[position]].isEnd = true;
							_moveListMoveCount[position]++;
						}
					}
				}
				// 演出開始用のタイムラインを取得
				float timeAry = 0;
				// Spawns at most one progress time per frame. Notes at time t appear when the
				// clock reaches t + _delayAveTime, and that moment is saved in data.times. For t =
				// 3.0 and a delay of 0.11, they spawn at 3.11 s.
				if (_progressCount < _progressAry.Length) {
					timeAry = _progressAry[_progressCount];
					if (GetTotalSeconds() >= timeAry + _delayAveTime) {
						_progressCount++;
						for (int j = 0; j < _moveDatatList[timeAry].Count; ++j) {
							// 移動演出の初期設定を行う
							MoveData data = _moveDatatList[timeAry][j];
							// buff is the lane's next free slot, so _moveList holds each lane's
							// notes in spawn order.
							int buff = _moveListCount[(InGameConst.Position)data.position];
							_moveListCount[(InGameConst.Position)data.position]++; ;
							data.obj.SetActive(true);
							data.times = timeAry + _delayAveTime;
							_moveList[(InGameConst.Position)data.position][buff] = data;
						}
					}
				}
				// グレード判定.
				if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
					int touchNum = Input.touchCount > 0 ? Input.touchCount : 1;
					bool combof = false;
					for (int i = 0; i < touchNum; ++i) {
						Vector3 mousePos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(i).position : Input.mousePosition;
						Vector3 target = Camera.main.ScreenToWorldPoint(mousePos);
						var col2d = Physics2D.OverlapPoint(target);
						var lastPos = InGameConst.Position.kNone;
						if (col2d != null) {
							if (col2d.GetType().Name == "BoxCollider2D") {
								BoxCollider2D box = (BoxCollider2D)col2d;
								bool flg = false;
								if (box && box.gameObject.name.IndexOf("TapArea") > -1) {
									flg = true;
								}
								if (flg) {
									for (int j = 0, max = _el.Length; j < max; ++j) {
										if (box.Equals(_linePosition[_el[j]].collider)) {
											lastPos = _el[j];
											break;
										}
									}
									InputJudge(lastPos, i, ref combof);
								}
							}
						}
					}
				}
				// 移動.
				foreach (InGameConst.Position val in _el) {
					// Movement pass. The angle is degree + degreePlus × elapsed, turned into a
					// point around the lane's circle centre. With degree 90, degreePlus 55 and 1 s
					// elapsed, the angle is 145°. progressTime is updated for the expiry pass and
					// for InputJudge.
					for (int i = _moveListMoveCount[val], max = _moveList[val].Length; i < max; ++i) {
						MoveData data = _moveList[val][i];
						if (data == null) { // 存在しないデータになったら抜ける
							break;
						}
						GameObject gobj = data.obj;
						InGameConst.Position position = (InGameConst.Position)data.position;
						LineData lineData = _linePosition[position];
						float circleX = 0;
						float circleY = 0;
						CalcCircleXY(ref circleX, ref circleY, lineData.radius, data.degree + lineData.degreePlus * (GetTotalSeconds() - data.times));
						gobj.transform.position = new Vector3(lineData.circleVec.x + ConvPoint(circleX), lineData.circleVec.y + ConvPoint(circleY), gobj.transform.position.z);
						data.progressTime = GetTotalSeconds() - data.times;
						_moveList[val][i] = data;
					}
				}
				// エフェクト表示演出
				for (int i = _effectListDelCount, max = _effectObjectList.Count; i < max; ++i) {
					EffectData data = _effectList[i];
					if (data == null) { // 存在しないデータになったら抜ける.
						break;
					}
					if (data.progressTime >= data.limit) {
						data.obj.SetActive(false);
						++_effectListDelCount;
					}
				}

				// 判定時のエフェクト.
				foreach (InGameConst.Position val in _el) {
					// Calls the lane's judge animation once per entry between its index and limit.
					for (int i = _objectJudgeList[val].index, max = _objectJudgeList[val].limit; i < max; ++i) {
						_objectJudgeList[val].playAnimation();
					}
				}
				break;
			case eStep.kResult: // ◆リザルト.
				// When no dialog is open, opens the one matching actionType. ClickWindowAction
				// sets actionType and closes to kResult, so the chosen dialog appears on the next
				// frame. While the main window is open and a +/- button is held longer than one
				// second, the slider moves 0.001 each frame.
				if (!_window.isOpen) {
					switch (_window.actionType) {
					case TimingAdjustWindow.eAct.kNone:
						_window.open();
						break;
					case TimingAdjustWindow.eAct.kCancel:
						_window.openCancel();
						break;
					case TimingAdjustWindow.eAct.kRetry:
						_window.openRetry();
						break;
					case TimingAdjustWindow.eAct.kOk:
						_window.openOk();
						break;
					default:
						break;
					}
				} else {
					if (_window.actionType == TimingAdjustWindow.eAct.kNone && _longPress) {
						if (_longWatch.Elapsed.TotalSeconds > 1d) {
							_window.clickSliderBtn(_longPressDist);
						}
					}
				}
				break;
			case eStep.kWait:
				// A touch advances only on phase Ended, while the mouse advances on button down.
				if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
					bool f = true;
					if (Input.touchCount > 0) {
						Touch touch = Input.GetTouch(0);
						f = touch.phase == TouchPhase.Ended;
					}
					if (f) {
						_step = _next;
					}
				}
				break;
			case eStep.kDestructor:
				// Chooses the tutorial auto-adjust dialogs when RapData.isMoveAdjust is set;
				// otherwise leaves the scene.
				_step = RapData.isMoveAdjust ? eStep.kAuto : eStep.kMove;
				break;
			case eStep.kAuto:
				if (!_window.isOpen) {
					_window.openAdjust();
				}
				break;
			case eStep.kAutoEnd:
				if (!_window.isOpen) {
					_window.openAdjustEnd();
				}
				break;
			case eStep.kMove:
				fadeIsWhite();
				this.moveNextScene();
				break;
			default:
				break;
			}
		}

		#region private method
		/// <summary>
		/// オブジェクトのアクティブを更新する.
		/// </summary>
		private void ObjectActive(GameObject[] ary_, bool f) {
			// Sets the active state of every object in ary_.
			for (int i = 0, max = ary_.Length; i < max; ++i) {
				ary_[i].SetActive(f);
			}
		}

		// ◆時間取得.
		private float GetTotalSeconds() {
			// The common timer through which every step threshold and note position in this class
			// is measured.
			return (float)InGameCommon.getCommonTime();
		}

		// ここからインゲーム.
		/// <summary>
		/// インゲーム初期化.
		/// </summary>
		private void InGameInit() {
			// 進行タイムリスト初期化
			_progressList = new List<float>();
			// 進行タイムごとのノーツ情報を初期化
			_progressObject = new SortedDictionary<float, List<ObjectData>>();

			// 復号してMemoryStreamに展開
			iChuCryptogram crypt = new iChuCryptogram();
			// Passes the asset bytes through decryptBin and reads the result. When the ASCII
			// header and the "data" tag both match, note lifetime, start delay and total score are
			// read in that order. If they do not match, those fields stay 0, but SetScore still
			// reads from the current stream position.
			using (MemoryStream mst = new MemoryStream(crypt.decryptBin(asset.bytes))) {
				// 展開したデータから譜面情報を取り出す
				using (BinaryReader br = new BinaryReader(mst)) {
					if (ByteToStr(br.ReadBytes(_kFileHeaderOutput.Length)) == _kFileHeaderOutput
					    && ByteToStr(br.ReadBytes("data".Length)) == "data") {
						// ヘッダー後にインゲーム情報が書かれているので、書き込んだ順に読み込む
						_stime = br.ReadSingle(); // ノーツ生存時間
						_allDelay = br.ReadSingle(); // 開始ディレイ時間
						_maxScoreIcon = br.ReadInt32(); // 総スコア
					}
					// 全ノーツ情報を整理して出力
					SetScore(br);
				}
			}
			// 進行タイムリストを確定
			_progressAry = _progressList.ToArray();
			_progressCount = 0;
			_progressList.Clear();
			_progressList = null;
			// ノーツの描画位置を割り出すために、
			GameObject gobj1 = GameObject.Find(_kAnchorCenter);
			// アンカーを生成してローカルスケールを取得して破棄する
			GameObject gobj = new GameObject();
			gobj.transform.parent = gobj1.transform;
			_kRivision = gobj.transform.localScale.x;
			UnityEngine.Object.Destroy(gobj);
			_linePosition = new Dictionary<InGameConst.Position, LineData>();

			// 本編処理 
			// ポジション別の定数値初期化
			for (int i = 0; i < 4; ++i) {
				InGameConst.Position position = (InGameConst.Position)i;
				LineData lineData = new LineData();
				string objStr = string.Empty;
				string colStr = string.Empty;
				float start = 0f;
				float degree = 0f;
				bool flg = false;
				float plusRotate = 180f;
				switch (position) {
				case InGameConst.Position.kLeftIn:
					objStr = "02";
					colStr = "02";
					start = 180f;
					degree = _kStartInDegree;
					break;
				case InGameConst.Position.kLeftOut:
					objStr = "01";
					colStr = "01";
					start = 180f;
					degree = _kStartOutDegree;
					break;
				case InGameConst.Position.kRightIn:
					objStr = "03";
					colStr = "02";
					degree = _kStartInDegree;
					flg = true;
					break;
				case InGameConst.Position.kRightOut:
					objStr = "04";
					colStr = "01";
					degree = 65f;
					flg = true;
					break;
				}
				GameObject tapObj = GameObject.Find(_kPathTapArea + objStr);
				GameObject mobj = Util.getChild(_anchorCenter, "CircleLine" + colStr);
				Vector2 circCenter = mobj.transform.GetComponent<CircleCollider2D>().center;
				float circRadius = mobj.GetComponent<CircleCollider2D>().radius;
				// Spawn point on the circle at the spawn angle. At 90° it is (0, r), the top of
				// the circle.
				float rad = (float)(circRadius * Math.Cos((Math.PI / 180) * degree));
				float sin = (float)(circRadius * Math.Sin((Math.PI / 180) * degree));
				lineData.radius = circRadius;
				lineData.start = new Vector3(ConvPoint(rad + circCenter.x), ConvPoint(sin + circCenter.y), 0f);
				Vector3 pos = tapObj.transform.position;
				// Angle of the tap object seen from the circle centre. Math.Atan gives −90..90°,
				// so the left lanes add 180°. A left tap area below the centre with ratio tan 20°
				// gives 200°, and a right one gives −20°.
				float end = (float)((Math.Atan((double)((pos.y - ConvPoint(circCenter.y)) / (pos.x - ConvPoint(circCenter.x))))) * 180 / Math.PI) + start;
				lineData.degree = degree;
				// Angular speed that takes a note from its spawn angle to the tap area in _stime
				// seconds. From 90° to 200° with _stime 2, it is 55°/s.
				lineData.degreePlus = (end - degree) / _stime;
				lineData.circleVec = new Vector3(ConvPoint(circCenter.x), ConvPoint(circCenter.y), 0f);
				lineData.end = tapObj.transform.position.normalized;
				lineData.collider = tapObj.GetComponent<BoxCollider2D>();
				_linePosition.Add(position, lineData);
			}
			// 表示リスト初期化
			_moveList = new Dictionary<InGameConst.Position, MoveData[]>();
			// 削除判定の開始時間を(ゲージ移動時刻が終了となる時刻より20%後るい位置)に設定
			_deleteTime = _stime + (0.2f * _stime);

			// 判定スプライト長さを調整
			float[] judgeRangeAry = {
				_jugdeRange, _jugdeRangeBad, _jugdeRangeGood, _jugdeRangeGreat, _jugdeRangePerfect};
			// Scales each window by _stime / 2 and writes it back to its own field through the
			// switch on index.
			for (int i = 0; i < judgeRangeAry.Length; ++i) {
				float f = CalcDiffCalc(judgeRangeAry[i]);
				switch (i) {
				case 0:
					_jugdeRange = f;
					break;
				case 1:
					_jugdeRangeBad = f;
					break;
				case 2:
					_jugdeRangeGood = f;
					break;
				case 3:
					_jugdeRangeGreat = f;
					break;
				case 4:
					_jugdeRangePerfect = f;
					break;
				}
			}
			_moveDatatList = new Dictionary<float, List<MoveData>>();
			// 判定オブジェクトの実体化
			_judgeObjectList = new List<GameObject>();
			// タップエリアのGameObjectを取得 この下にノーツがならぶ
			GameObject gobj2d = GameObject.Find(_kTapArea + "/" + _kNameTapArea);
			// エフェクトプレファブ作成用のGameObjectを用意
			List<GameObject> prefObjList = new List<GameObject>();
			// エフェクト関連のオブジェクトリストの初期化
			_effectObjectList = new Dictionary<int, EffectData>();
			_effectListCount = 0;
			_effectListDelCount = 0;
			_effectList = new EffectData[0];

			// A single effect prefab is cloned for every note. Its parent is chosen by lane value
			// among Link_TapEff01..04.
			prefObjList.Add(GameObject.Find(_kCameraTapEffect + "/" + _kNameLinkTapEff + "01" + "/" + _kNameTouchEffect + "01Y"));
			// エフェクトの親オブジェクト取得
			List<GameObject> objList = new List<GameObject>();
			for (int i = 0; i < 4; ++i) {
				objList.Add(GameObject.Find(_kCameraTapEffect + "/" + _kNameLinkTapEff + Util.padInt2Str((i + 1), 2)));
			}

			// 初期化後に非表示にするオブジェクト
			Dictionary<string, GameObject> hideList = new Dictionary<string, GameObject>();
			// Collects the source prefab so it can be hidden once all clones exist; the key only
			// serves as the dictionary key.
			hideList.Add(Util.padInt2Str(3, 1) + "0", GameObject.Find(_kCameraTapEffect + "/" + _kNameLinkTapEff + "01" + "/" + _kNameTouchEffect + "01" + "Y"));
			// 進行タイム別演出の基本情報格納
			foreach (KeyValuePair<float, List<ObjectData>> dic in _progressObject) {
				for (int i = 0; i < dic.Value.Count; ++i) {
					// ノーツオブジェクト
					GameObject noteObj = NGUITools.AddChild(gobj2d, _goTap);
					float key = dic.Key;
					ObjectData info = dic.Value[i];
					MoveData move = new MoveData();
					move.obj = noteObj;
					move.position = info.position;
					move.type = info.type;
					move.degree = _linePosition[(InGameConst.Position)info.position].degree;
					move.elements = 3;

					// 基本情報リストへ格納
					if (!_moveDatatList.ContainsKey(key)) {
						_moveDatatList.Add(key, new List<MoveData>());
					}
					List<MoveData> buffObj = _moveDatatList[key];
					buffObj.Add(move);
					_moveDatatList[key] = buffObj;
					// タップエフェクト格納
					EffectData effect = new EffectData();
					GameObject pref = NGUITools.AddChild(objList[move.position], prefObjList[0]);
					pref.SetActive(false);
					effect.obj = pref;
					_effectObjectList.Add(move.obj.GetInstanceID(), effect);
				}
			}
			foreach (GameObject hideObj in hideList.Values) {
				hideObj.SetActive(false);
			}
			hideList.Clear();
			hideList = null;

			_objectJudgeList = new Dictionary<InGameConst.Position, InGameMain.ObjectJudge>();

			// 判定などのリソース系初期化
			_moveListCount = new Dictionary<InGameConst.Position, int>();
			_moveListMoveCount = new Dictionary<InGameConst.Position, int>();
			// Grade sprite names are built as the prefix plus each Judge value's index.
			_judgeSpriteName = new string[5];
			for (int i = 0; i < Enum.GetNames(typeof(InGameConst.Judge)).Length; ++i) {
				_judgeSpriteName[i] = _kSpriteNameGrade + i.ToString();
			}
			UIPanel uiPanel = GameObject.Find(_kNameMainRoot + "/" + _kNameUIRoot).GetComponent<UIPanel>();
			for (int i = 0, max = _el.Length; i < max; ++i) {
				//判定オブジェクトの実体化（必要なレーン分表示して、判定内容に応じてスプライトを変える）
				// 判定オブジェクトは初期化段階で作成し、実際の判定時にスプライトを変更して更新する
				InGameConst.Position active = _el[i];
				string pKey = "Ctrl_Grade";
				string pValue = Util.padInt2Str(i + 1, 2);
				// Grade objects Ctrl_Grade01..04 are bound to lanes in _el order.
				GameObject go = GameObject.Find(_kAnchorCenter + "/" + "InGame_TapGrade" + "/" + pKey + pValue + "_Pos");
				GameObject gradeItem = Util.getChild(go, pKey + pValue);
				// Each lane holds one MoveData slot and one grade sprite per note of that lane in the chart.
				int laneCount = 0;
				// Counts every chart note of this lane. A lane with 12 notes gets 12 MoveData
				// slots and a judge sized 12, so spawning never writes past the array.
				foreach (List<MoveData> laneList in _moveDatatList.Values) {
					foreach (MoveData laneData in laneList) {
						if ((InGameConst.Position)laneData.position == active) {
							++laneCount;
						}
					}
				}
				_objectJudgeList[active] = new InGameMain.ObjectJudge(laneCount, go, gradeItem, uiPanel, ref _judgeSpriteName);
				_moveList[active] = new MoveData[laneCount];
				MoveData[] buff = _moveList[active];
				_moveListCount.Add(active, 0);
				_moveListMoveCount.Add(active, 0);
			}

			// One slot per note for tap effects, which InputJudge fills in sequence.
			_effectList = new EffectData[_effectObjectList.Count];
		}

		/// <summary>
		/// DataをStringにして返す
		/// </summary>
		/// <returns>過去譜面データ.</returns>
		/// <param name="chars_">過去譜面データ(Byte配列).</param>
		private string ByteToStr(Byte[] chars_) {
			// Decodes the header bytes as ASCII for comparison with the expected tags.
			return Encoding.GetEncoding("us-ascii").GetString(chars_);
		}

		#region score
		/// <summary>
		/// 出力した全ノーツ情報を整理して格納する.
		/// </summary>
		/// <param name="br_">BinaryReader.</param>
		private void SetScore(BinaryReader br_) {
			// Reads 12-byte records (int lane, int type, float time) until a read throws at the
			// end of the stream. The empty catch ends the loop and drops any partial last record.
			// Notes are then added in ascending time order, and the timeline is sorted.
			var sortList = new SortedDictionary<float, List<ObjectData>>();
			try {
				while (true) {
					InGameConst.Position ep = (InGameConst.Position)br_. ReadInt32();
					InGameConst.Type type = (InGameConst.Type)br_. ReadInt32();
					float x = br_.ReadSingle();
					SetList(ref sortList, x, ep, type);
				}
			} catch { }
			foreach (KeyValuePair<float, List<ObjectData>> i in sortList) {
				for (int j = 0; j < i.Value.Count; ++j) {
					SetProgress(i.Key, (InGameConst.Position)i.Value[j].position, i.Value[j].type);
				}
			}
			// 進行タイムのリストをソート
			_progressList.Sort();
		}

		/// <summary>
		/// ノーツ情報をリストに格納する.
		/// </summary>
		/// <param name="list_">ノーツ情報を格納するリスト.</param>
		/// <param name="x_">時間.</param>
		/// <param name="ep_">レーン番号.</param>
		/// <param name="type_">ノーツの性質.</param>
		private void SetList(ref SortedDictionary<float, List<ObjectData>> list_, float x_, InGameConst.Position ep_, InGameConst.Type type_) {
			// Moves the chart time to the spawn time: x + _allDelay − _stime. With x = 5,
			// _allDelay = 1 and _stime = 2, the note spawns at 4 s and reaches the tap area at 6
			// s. Equal times group notes under one key.
			x_ = x_ + _allDelay - _stime;
			if (!list_.ContainsKey(x_)) {
				list_.Add(x_, new List<ObjectData>());
			}
			List<ObjectData> buff = list_[x_];
			ObjectData obj = new ObjectData();

			obj.position = (int)ep_;
			obj.type = type_;
			buff.Add(obj);
			list_[x_] = buff;
		}

		/// <summary>
		/// 進行時間毎のレーン情報を格納する.
		/// </summary>
		/// <param name="fx_">進行タイム.</param>
		/// <param name="position_">レーン番号.</param>
		/// <param name="type_">ノーツの性質.</param>
		private void SetProgress(float fx_, InGameConst.Position position_, InGameConst.Type type_) {
			// Adds each distinct time once; the list is sorted after all notes are added.
			if (!_progressList.Contains(fx_)) {
				_progressList.Add(fx_);
			}
			ObjectData obj = new ObjectData();
			obj.type = type_;
			obj.position = (int)position_;
			// The new list is used only when the key is missing; otherwise the stored list is
			// fetched and extended.
			List<ObjectData> buff = new List<ObjectData>();
			if (!_progressObject.ContainsKey(fx_)) {
				_progressObject.Add(fx_, buff);
			}
			buff = _progressObject[fx_];
			buff.Add(obj);
			_progressObject[fx_] = buff;
		}
		#endregion score

		/// <summary>
		/// 調整値で実際のデータとのズレを調整した値を返す.
		/// </summary>
		/// <returns>調整済みの値.</returns>
		/// <param name="i_">調整前の値.</param>
		private float ConvPoint(float i_) {
			// Divides by the inverse parent scale found in InGameInit, turning local coordinates
			// into world units.
			return i_ / _kRivision;
		}

		/// <summary>
		/// カードのデータから格納用のデータを作成する.
		/// </summary>
		/// <param name="data_">取得カードデータ.</param>
		/// <param name="list_">格納するリスト.</param>
		private void SetCardData(CardStatus data_, ref List<Dictionary<InGameConst.cardInfoKey, int>> list_) {
			// Copies a card's fields into a key-value map and appends it to list_. The skill entry
			// joins the skill id (0 when null) and the skill level as text and parses the result,
			// so id 12 and level 3 read as 123 when width 1 adds no padding.
			CardStatus cs = data_;
			Dictionary<InGameConst.cardInfoKey, int> dic = new Dictionary<InGameConst.cardInfoKey, int>();
			dic.Add(InGameConst.cardInfoKey.kCardID, cs.card_id);
			dic.Add(InGameConst.cardInfoKey.kCardType, cs.card_type);
			dic.Add(InGameConst.cardInfoKey.kChrID, cs.chara_id);
			dic.Add(InGameConst.cardInfoKey.kVariation, cs.card_variation_id);
			dic.Add(InGameConst.cardInfoKey.kSkillID, int.Parse(Util.padInt2Str(Scenes.Common.Util.null2Num(cs.skill_id, 0),1)+Util.padInt2Str(cs.skill_level(),1)));
			dic.Add(InGameConst.cardInfoKey.kRarity, cs.rarity);
			dic.Add(InGameConst.cardInfoKey.kIntimacy, cs.intimacy_max);
			list_.Add(dic);
		}

		/// <summary>
		/// 円形ではなく単線にしたときの時間となるような計算を行う.
		/// </summary>
		/// <returns>計算時間.</returns>
		/// <param name="f_">ラジアン.</param>
		private float CalcDiffCalc(float f_) {
			// Multiplies by half the note lifetime; with _stime 2 the value is unchanged.
			return (_stime / 2) * f_;
		}

		/// <summary>
		/// 円の X Y を出す.
		/// </summary>
		/// <param name="x_">戻り値用レシーバ.</param>
		/// <param name="y_">戻り値用レシーバ.</param>
		/// <param name="radius_">円の半径.</param>
		/// <param name="degree_">度数.</param>
		private void CalcCircleXY(ref float x_, ref float y_, float radius_, float degree_) {
			// Polar to Cartesian with the angle in degrees, relative to the circle centre.
			x_ = (float)(radius_ * Math.Cos((Math.PI / 180) * degree_));
			y_ = (float)(radius_ * Math.Sin((Math.PI / 180) * degree_));
		}

		/// <summary>
		/// 判定時処理.
		/// </summary>
		/// <param name="index_">レーンポジション.</param>
		/// <param name="i_">配列CntとTouchCntの比較用.</param>
		/// <param name="combof_">コンボ使用済みフラグ.</param>
		private void InputJudge(InGameConst.Position index_, int i_, ref bool combof_) {
			// Only the oldest unresolved note of a lane is judged. A lane with every note resolved
			// returns at once. Push notes react only to Began. del = _stime − progressTime is
			// positive when early and negative when late.
			int cnt = _moveListMoveCount[index_];
			if (cnt >= _moveList[index_].Length) {
				return; // 配列失調エラー.
			}
			if (_moveList[index_][cnt] != null) {
				MoveData mo = _moveList[index_][cnt];
				TouchPhase tp = Input.touchCount > 0 ? Input.GetTouch(i_).phase : TouchPhase.Began;
				Vector3 mousePos = Input.touchCount > 0 ? (Vector3)Input.GetTouch(i_).position : Input.mousePosition;
				if (mo.type == InGameConst.Type.kPush && tp != TouchPhase.Began) { 
					return;
				}
				InGameConst.Judge judge = InGameConst.Judge.kMiss;
				float del = _stime - mo.progressTime;
				bool flg = false;
				// End notes and released Wait notes are always graded. Others are graded only
				// within the outer window. For example, progressTime 1.95 gives del 0.05, which is
				// Perfect under unscaled windows.
				if (del < _jugdeRange || mo.type == InGameConst.Type.kEnd || (mo.type == InGameConst.Type.kWait && tp == TouchPhase.Ended)) {
					if (del < _jugdeRangePerfect && del > _jugdeRangePerfect * -1) {
						judge = InGameConst.Judge.kPerfect;
					} else if (del < _jugdeRangeGreat && del > _jugdeRangeGreat * -1) {
						judge = InGameConst.Judge.kGreat;
					} else if (del < _jugdeRangeGood && del > _jugdeRangeGood * -1) {
						judge = InGameConst.Judge.kGood;
					} else if (del < _jugdeRangeBad) {
						judge = InGameConst.Judge.kBad;
					} else {
						if ( mo.type == InGameConst.Type.kEnd || (mo.type == InGameConst.Type.kWait && tp == TouchPhase.Ended)) {
							judge = InGameConst.Judge.kMiss;
						} else {
							// An early tap between the Bad and outer windows is ignored and leaves
							// the note unjudged.
							return;
						}
					}
					flg = true;
				}
				if (flg) {
					SetJugdeResut(mo, index_, judge, ref combof_);
					// Shows the note's own tap effect and queues it for the hiding pass.
					EffectData effect = _effectObjectList[mo.obj.GetInstanceID()];
						effect.obj.SetActive(true);
						effect.watchStart();
					_effectList[_effectListCount++] = effect;
					switch (judge){
					case InGameConst.Judge.kGreat:
					case InGameConst.Judge.kPerfect:
						_cuesheetSe.play(_kOneShotSE);
						break;
					case InGameConst.Judge.kBad:
					case InGameConst.Judge.kGood:
						_cuesheetSe.play("2");
						break;
					case InGameConst.Judge.kMiss:
						_cuesheetSe.play("3");
						break;
					}
				}
			}
		}

		/// <summary>
		/// 判定後の更新処理.
		/// </summary>
		/// <param name="mo_">基本情報.</param>
		/// <param name="index_">レーンポジション.</param>
		/// <param name="indexJudge_">判定用.</param>
		/// <param name="combof_">コンボ取得フラグ.</param>
		/// <param name="delete_">削除フラグ.</param>
		/// <param name="remove_">リムブフラグ.</param>
		private void SetJugdeResut(MoveData mo_, InGameConst.Position index_, InGameConst.Judge indexJudge_, ref bool combof_, bool delete_ = false, bool remove_ = false) {
			//一致した場合判定表示.
			SetGradeObject(index_, indexJudge_);
			// 削除処理.
			if (!remove_) {
				// Wait notes stay on screen after judgement unless delete_ is set. remove_ skips
				// removal entirely. Removing advances the lane pointer past the oldest note.
				if (mo_.type != InGameConst.Type.kWait || delete_) {
					mo_.obj.SetActive(false);
					_moveList[index_][_moveListMoveCount[index_]].isEnd = true;
					_moveListMoveCount[index_]++;
				}
			}
		}

		/// <summary>
		/// 判定別の処理.
		/// </summary>
		/// <param name="index_">レーンポジション.</param>
		/// <param name="indexJudge_">判定用.</param>
		private void SetGradeObject(InGameConst.Position index_, InGameConst.Judge indexJudge_) {
			// Adds one result of the given grade to the lane's judge.
			_objectJudgeList[index_].increment((int)indexJudge_);
		}

		/// <summary>
		/// PromptWindowBox ボタン押下部分.
		/// </summary>
		/// <param name="act_">Act.</param>
		private void ClickWindowAction(TimingAdjustWindow.eAct act_) {
			// Called by name from the window buttons. Confirm clears the previous run, takes the
			// rounded slider value as the new delay and goes straight to the countdown for another
			// test play. Other actions clear _resultClose, store the action and return to kResult
			// so the matching dialog opens next frame. Retry also clears the run, and OK copies
			// the slider value for saving.
			ResidentCueManager.clickPlay();
			switch (act_) {
			case TimingAdjustWindow.eAct.kConfirm:
				InitRetry();
				_delayAveTime = _window.getDelay();
				_window.actionType = TimingAdjustWindow.eAct.kNone;
				_resultClose = true;
				_window.close(eStep.kCountDown);
				break;
			default:
				_resultClose = false;
				if (act_ == TimingAdjustWindow.eAct.kRetry) {
					InitRetry();
				} else if (act_ == TimingAdjustWindow.eAct.kOk) {
					_window.delay = _window.getDelay();
				}
				_window.actionType = act_;
				_window.close(eStep.kResult);
				break;
			}
		}

		/// <summary>
		/// Called by name from the plus and minus buttons. A press starts the stopwatch that
		/// kResult uses for auto-repeat, and a second press while already held is ignored. A
		/// release plays the click, steps the slider once in direction p_ and resets the stopwatch.
		/// </summary>
		private void PressWindowAction(bool pressed_, bool p_) {
				if (_longPress && pressed_) {
					return;
				}
				_longPress = pressed_;
				_longPressDist = p_;
				if (!pressed_) {
					ResidentCueManager.clickPlay();
					_window.clickSliderBtn(p_);
					_longWatch.Reset();
				}
				else {
					_longWatch.Start();
				}
		}

		/// <summary>
		/// リトライ時の初期化(タップ関連).
		/// </summary>
		private void InitRetry() {
			// Clears metronome taps and their effects, lane judges, spawn and removal pointers,
			// effect counters and the spawn timeline position. Every lane slot is set back to null
			// so the expiry and movement passes stop at the start.
			_touchCounter = 0;
			for (int i = 0, max = _aryTouchTime.Length; i < max; ++i) {
				_aryTouchTime[i] = null;
				_aryFirstEffect[i].SetActive(false);
			}
			for (int i = 0, max = _el.Length; i < max; ++i) {
				_objectJudgeList[_el[i]].reset();
			}
			InitPositionData(ref _moveListCount);
			InitPositionData(ref _moveListMoveCount);
			_effectListCount = _effectListDelCount = 0;
			_progressCount = 0;
			Dictionary<InGameConst.Position, MoveData[]> buff = new Dictionary<InGameConst.Position, MoveData[]>(_moveList);
			foreach (KeyValuePair<InGameConst.Position, MoveData[]> key in buff) {
				for (int i = 0, max = key.Value.Length; i < max; ++i) {
					_moveList[key.Key][i] = null;
				}
			}
		}

		/// <summary>
		/// ポジション別の処理値を初期化
		/// </summary>
		/// <param name="dic_">処理値リスト.</param>
		private void InitPositionData(ref Dictionary<InGameConst.Position, int> dic_) {
			// Copies the keys first, because assigning through the indexer while enumerating Keys
			// would invalidate the enumerator.
			InGameConst.Position[] keys = new InGameConst.Position[dic_.Keys.Count];
			dic_.Keys.CopyTo(keys, 0);
			for(int i = 0, max = keys.Length; i < max; ++i) {
				dic_[keys[i]] = 0;
			}
		}
		#endregion private method
	}
}
