/*
 * Shared in-game building blocks. These are: the scene delegate and ClassType; the IInGameMain
 * contract; two pools of judge sprites, each sprite playing an open animation then a close
 * animation; the tutorial window step machine; static helpers in InGameCommon; and
 * InGameFirstRead. ObjectJudge plays a fixed array of sprites strictly in queue order, moves
 * finished ones off-screen, and deactivates them in batches of five. ObjectJudgeLoop cycles five
 * sprites as a ring and drops each one from its active list when its close animation ends.
 * InGameFirstRead starts the texture and stage loading that InGame.subActive waits for when
 * classType is kDefault.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

namespace Scenes.InGame {
	public partial class InGameMain {
		public delegate void moveNext(string name_ = "");

		public enum ClassType
		{
		  kDefault,
		  kTutorial,
		  kTimingAdjust
		};

		private interface IInGameMain {
			moveNext nextScene { get; set; }

			Scenes.Common.IchuFramework framework { get; set; }

			InGame.TextureClass textureClass { get; set; }

			UnityEngine.GameObject gameObject { get; set; }

			InGameMain main { get; set; }

			Scenes.Common.StageAnimationManager saManager { set; }

			void init();

			void update();

			System.Collections.IEnumerator subTerminate();

			void destroy();

			void onApplicationPause(bool pause_);
		};

		public class ObjectJudge {
			/// <summary>
			/// One judge sprite. playAnimation is called every frame. The first call starts state
			/// 0; when that ends, the next call starts state 1 (close). When the close ends, it
			/// asks the owner to advance.
			/// </summary>
			private class ObjectJudgeData {
				private UISprite _sprite;
				private bool _close;

				public ObjectJudgeData(GameObject obj_)
				{
					obj = obj_;
					anim = new ObjectPlayAnimator(obj.GetComponent<Animator>());
					hide = new ObjectHide(obj_, ObjectHide.HideType.kPosition);
					isAnimation = false;
					_sprite = Scenes.Common.Util.getChildComp<UISprite>(obj_, "Grade");
					_close = false;
					// Sets isCacheParent on every descendant widget of the clone, not on the clone
					// itself.
					InGameCommon.reflexDisableUIRect(this.obj);
				}

				public ObjectJudge main { get; set; }

				public GameObject obj { get; private set; }

				private ObjectPlayAnimator anim { get; set; }

				private ObjectHide hide { get; set; }

				private bool isAnimation { get; set; }

				public void init()
				{
					InGameCommon.reflexSetUIPanel(obj, main._panel);
				}

				public void @set(string judge_)
				{
					_sprite.spriteName = judge_;
				}

				public void playAnimation()
				{
					if (isAnimation == false) {
						hide.animatorEnable();
						anim.play(_close ? 1 : 0);
						isAnimation = true;
					} else {
						if (anim.isEnd == true) {
							if (_close == false) {
								isAnimation = false;
								_close = true;
							} else {
								// moveNext parks the sprite at the owner's current index, which is
								// the oldest one still playing. Because index then advances, the
								// owner's loop stops visiting that entry until reset.
								main.moveNext();
							}
						}
					}
				}

				public void reset()
				{
					hide.animatorDisable();
					isAnimation = false;
					_close = false;
				}
			};

			private int _maxLen;

			private int _current;

			private string[] _spriteList;

			private int _i;

			private int _max;

			private bool _allPlay;

			private UIPanel _panel;

			private GameObject[] _viewDeleteObject;

			private int _viewIdx;

			private bool _create;

			private Vector3 _vec3;

			private int _disp;

			/// <summary>
			/// Clones original_ len_ times under parent_ and deactivates the template. Every
			/// clone's widgets are pinned to panel_. nextDisp then activates the first window of up
			/// to five clones.
			/// </summary>
			public ObjectJudge(int len_, GameObject parent_, GameObject original_, UIPanel panel_, ref string[] spriteList_)
			{
				_disp = 5;
				this.obj = new ObjectJudgeData[len_];
				_maxLen = len_;
				original_.SetActive(false);
				_panel = panel_;
				for (int i = 0; i < len_; i++) {
					this.obj[i] = new ObjectJudgeData(NGUITools.AddChild(parent_, original_));
					this.obj[i].main = this;
					this.obj[i].init();
				}

				this.index = 0;
				this.limit = 0;
				_current = 0;
				_spriteList = spriteList_;
				_viewDeleteObject = new GameObject[_disp];
				_viewIdx = 0;
				_create = true;
				// Parking position: keeps the template's x and moves y to 50000, so finished
				// sprites leave view before they are deactivated in a batch.
				_vec3 = new Vector3(original_.transform.localPosition.x, 50000.0f, 0f);
				nextDisp();
			}

			public int index { get; private set; }

			public int limit { get; private set; }

			/// <summary>
			/// True while at least one sprite queued by increment has not finished its close
			/// animation.
			/// </summary>
			public bool isRestPlay {
				get {
					return this.index < limit;
				}
			}

			private ObjectJudgeData[] obj { get; set; }

			public void moveNext()
			{
				_viewDeleteObject[_viewIdx] = this.obj[this.index].obj;
				_viewDeleteObject[_viewIdx].transform.localPosition = _vec3;
				_viewIdx++;
				this.index++;
				nextDisp();
			}

			public void increment(int judge_)
			{
				this.limit++;
				// limit and _current grow together. More than len_ calls without reset index past
				// the array and throw.
				this.obj[_current++].@set(_spriteList[judge_]);
			}

			public void playAnimation()
			{
				// Only the entries from index to limit minus one get a frame, so a sprite starts
				// only after increment queues it.
				for (_i = this.index; _i < limit; _i++) {
					this.obj[_i].playAnimation();
				}
			}

			public void reset()
			{
				for (_i = 0; _i < _maxLen; _i++) {
					this.obj[_i].reset();
				}

				this.index = 0;
				this.limit = 0;
				_current = 0;
				_create = true;
				nextDisp();
			}

			public bool playAllAnimation()
			{
				if (_allPlay == false) {
					// limit is raised to len_ only on the first call. The method returns true on
					// the call that finds every sprite closed, and that call also resets the pool.
					this.limit = _maxLen;
					_allPlay = true;
				}

				playAnimation();
				bool ret = false;
				if (this.index == limit) {
					reset();
					ret = true;
				}

				return ret;
			}

			public void allDisp(bool active_)
			{
				foreach(var ctx in this.obj) {
					ctx.obj.SetActive(active_);
				}

				if (active_ == false) {
					// Hiding everything marks the window for re-activation on the next nextDisp
					// call.
					_create = true;
				}
			}

			/// <summary>
			/// Once all _disp parking slots are full, every parked sprite is deactivated at once.
			/// Then the next window is activated.
			/// </summary>
			public void nextDisp()
			{
				// Example with len_ 20 and limit 0: the constructor activates clones 0 to 4. After
				// five moveNext calls, parking slot 4 is filled, so the five parked clones are
				// deactivated. Clones from index 5 up to min(limit + 5, 20) are then activated.
				if (_viewDeleteObject[_disp - 1] != null) {
					for (int i = 0; i < _disp; i++) {
						if (_viewDeleteObject[i] != null) {
							_viewDeleteObject[i].SetActive(false);
							_viewDeleteObject[i] = null;
						}
					}

					_viewIdx = 0;
					_create = true;
				}

				if (_create == true) {
					_i = this.index;
					// The window end is clamped to the array length, so the last batch may hold
					// fewer than five.
					_max = ((limit + _disp) <= _maxLen) ? limit + _disp : _maxLen;
					while (this._i < this._max) {
						this.obj[_i].obj.SetActive(true);
						this._i++;
					}

					_create = false;
				}
			}
		};

		/// <summary>
		/// Uses only five clones, reused in ring order. Any number of judgements can be shown,
		/// provided no more than five are playing at once.
		/// </summary>
		public class ObjectJudgeLoop {
			private class ObjectJudgeLoopData {
				private UISprite _sprite;
				private bool _close;
				private bool _ret;

				public ObjectJudgeLoopData(GameObject obj_)
				{
					obj = obj_;
					anim = new ObjectPlayAnimator(this.obj.GetComponent<Animator>());
					hide = new ObjectHide(obj_, ObjectHide.HideType.kPosition);
					isAnimation = false;
					_sprite = Scenes.Common.Util.getChildComp<UISprite>(obj_, "Grade");
					_close = false;
				}

				public ObjectJudgeLoop main { get; set; }

				public GameObject obj { get; private set; }

				private ObjectPlayAnimator anim { get; set; }

				private ObjectHide hide { get; set; }

				private bool isAnimation { get; set; }

				public void init()
				{
					InGameCommon.reflexSetUIPanel(this.obj, main._panel);
				}

				public void @set(string judge_)
				{
					_sprite.spriteName = judge_;
				}

				/// <summary>
				/// Returns true only on the frame the close animation ends. The entry resets itself
				/// at that point, so it can be queued again.
				/// </summary>
				public bool playAnimation()
				{
					_ret = false;
					if (!isAnimation) {
						hide.animatorEnable();
						anim.play(_close ? 1 : 0);
						isAnimation = true;
					} else {
						if (anim.isEnd) {
							if (_close == false) {
								isAnimation = false;
								_close = true;
							} else {
								_ret = true;
								reset();
							}
						}
					}

					return _ret;
				}

				public void reset()
				{
					hide.animatorDisable();
					isAnimation = false;
					_close = false;
				}
			};

			private const int _kDisplayIdx = 5;

			private string[] _spriteList;

			private UIPanel _panel;

			private List<ObjectJudgeLoopData> _list;

			private int _idx;

			private int _i;

			private int _max;

			public ObjectJudgeLoop(GameObject parent_, GameObject original_, UIPanel panel_, ref string[] spriteList_)
			{
				obj = new ObjectJudgeLoopData[_kDisplayIdx];
				_panel = panel_;
				_list = new List<ObjectJudgeLoopData>(_kDisplayIdx);
				for (int i = 0; i < _kDisplayIdx; i++) {
					obj[i] = new ObjectJudgeLoopData(NGUITools.AddChild(parent_, original_));
					obj[i].main = this;
					obj[i].init();
				}

				_idx = 0;
				original_.SetActive(false);
				_spriteList = spriteList_;
			}

			public bool isAllEnd {
				get {
					// _max is the list count left after the last playAnimation pass, so this is
					// true once that pass removed every entry.
					return _max < 1;
				}
			}

			public bool isRestPlay {
				get {
					// True when nothing is queued.
					return _list.Count < 1;
				}
			}

			private ObjectJudgeLoopData[] obj { get; set; }

			public void increment(int judge_)
			{
				obj[_idx].@set(_spriteList[judge_]);
				_list.Add(obj[_idx++]);
				// Wraps to slot 0 after slot 4.
				if (_idx >= _kDisplayIdx) {
					_idx = 0;
				}
			}

			public void playAnimation()
			{
				_i = 0;
				_max = _list.Count;
				while (_i < _max) {
					if (_list[_i].playAnimation()) {
						// Decrementing _i before the shared increment keeps the loop on the
						// element that shifted into the removed position. _max shrinks to match
						// the list.
						_list.RemoveAt(_i--);
						_max--;
					}

					_i++;
				}
			}
		};

		private partial class InGameTutorial : InGameInheritance, InGameMain.IInGameMain
		{
			private partial class InGameTutorialWindow
			{
				public enum eStyle {
					kSkip,
					kAdjustConfirm
				}

				private enum eStep {
					kOpen,
					kConfirm,
					kFinish,
					kAdjustConfirm,
					kAdjustAuto,
					kAdjustNotice,
					kWait
				}

				private struct windowString
				{
					public string body;
					public string title;
				};

				/// <summary>
				/// Clears the end flag and picks the first step: kOpen for the skip dialog,
				/// kAdjustConfirm for the timing questions.
				/// </summary>
				public void init(eStyle style_)
				{
					_sequeEnd = false;
					skip = false;
					switch (style_) {
						case eStyle.kSkip:
							_step = eStep.kOpen;
							break;

						case eStyle.kAdjustConfirm:
							_step = eStep.kAdjustConfirm;
							break;
					}
				}

				/// <summary>
				/// Called repeatedly. It opens the window for the current step, then parks in kWait
				/// so the window is not reopened. A button handler stores the next step and closes
				/// the window; CloseAction then moves _step on, so the following call opens the
				/// next window. Flow: adjust confirm Yes finishes with isNextAdjust true; No goes
				/// to the auto question; either auto answer stores and saves the setting, then
				/// shows the notice, which finishes with isNextAdjust false.
				/// </summary>
				public bool execCloseSequence()
				{
					switch (_step) {
						case eStep.kOpen:
							Scenes.Common.WindowManager.boxOpenId12(_kWindowKey, _title, _messageSkip, Scenes.Common.WindowManager.scrollType.kScroll01, _actionOpen, CloseAction, null, null);
							break;

						case eStep.kConfirm:
							Scenes.Common.WindowManager.boxOpenId12(_kWindowKey, _title, _messageConfirm, Scenes.Common.WindowManager.scrollType.kScroll01, _actionConfirm, CloseAction, null, null);
							break;

						case eStep.kAdjustConfirm:
							Scenes.Common.WindowManager.boxOpenId12(_kWindowKey, _adjustConfirm.title, _adjustConfirm.body, Scenes.Common.WindowManager.scrollType.kScroll01, _actAdjustConfirm, CloseAction, null, null);
							break;

						case eStep.kAdjustAuto:
							Scenes.Common.WindowManager.boxOpenId12(_kWindowKey, _adjustAuto.title, _adjustAuto.body, Scenes.Common.WindowManager.scrollType.kScroll01, _actAdjustAuto, CloseAction, null, null);
							break;

						case eStep.kAdjustNotice:
							Scenes.Common.WindowManager.boxOpenId02(_kWindowKey, _adjustNotice.title, _adjustNotice.body, Scenes.Common.WindowManager.scrollType.kScroll01, _actAdjustNotice, CloseAction, null, null);
							break;

						case eStep.kWait:
							break;
					}

					_step = eStep.kWait;
					return _sequeEnd;
				}

				private void Close()
				{
					Scenes.Common.WindowManager.close(_kWindowKey);
				}

				private void CloseAction()
				{
					// Only reaching kFinish ends the sequence. Every other step just advances.
					if (_next == eStep.kFinish) {
						_sequeEnd = true;
					}

					_step = _next;
				}

				private void ActAdjustConfirmNo()
				{
					ActClick(eStep.kAdjustAuto);
				}

				private void ActAdjustConfirmYes()
				{
					isNextAdjust = true;
					ActClick(eStep.kFinish);
				}

				private void ActAdjustAutoNo()
				{
					Scenes.Common.DataManager.optionData.inGameAdjustAutoSetting = 0;
					Scenes.Common.DataManager.optionUpdate();
					ActClick(eStep.kAdjustNotice);
				}

				private void ActAdjustAutoYes()
				{
					Scenes.Common.DataManager.optionData.inGameAdjustAutoSetting = 1;
					Scenes.Common.DataManager.optionUpdate();
					ActClick(eStep.kAdjustNotice);
				}

				private void ActAdjustAutoNotice()
				{
					isNextAdjust = false;
					ActClick(eStep.kFinish);
				}

				private void ActClick(eStep step_)
				{
					_next = step_;
					Close();
				}
			};

			private enum eTutorial
			{
				kPrepare,
				kInit,
				kFadeIn,
				kKumaDescriptOpen,
				kKumaDescript,
				kKumaDescriptClose,
				kFall,
				kPlayTrial,
				kClickEffect,
				kEndTutorial,
				kSkip,
				kDestroy,
				kSubmitInit,
				kSubmit,
				kTimingAdjust,
				kWaitTIme,
				kWait
			};

			private enum eTapSupport
			{
				kFirst,
				kFirstBit,
				kSlow,
				kSlowBit
			};

			private enum eClickStep
			{
				k1st,
				k2nd,
				k3rd,
				k4th,
				k5th,
				k6th,
				k7th,
				k8th,
				k9th,
				k10th,
				k11th,
				k12th,
				k13th,
				k14th,
				k15th,
				k16th,
				k17th,
				k18th
			};
		};
	}

	public static class InGameCommon {
		/// <summary>
		/// Per-device folder under persistentDataPath, named by the MD5 helper applied to "ingame".
		/// </summary>
		public static string resourcePath = Application.persistentDataPath + "/" + Scenes.Common.Util.cnvMd5("ingame");

		/// <summary>
		/// Shared play clock. restart zeroes and starts it, and getCommonTime reads it in seconds.
		/// </summary>
		public static System.Diagnostics.Stopwatch inGameTimer = new System.Diagnostics.Stopwatch();

		public static System.Diagnostics.Stopwatch inGameStopDuringTimer = new System.Diagnostics.Stopwatch();

		/// <summary>
		/// Shared scratch reference reused by both recursive helpers. It is cleared before each
		/// descent.
		/// </summary>
		private static UIRect _rect;

		private static UIWidget _widget;

		private static string[] _playKey;

		public static double getCommonTime()
		{
			return inGameTimer.Elapsed.TotalSeconds;
		}

		public static double getStopDuringTime()
		{
			return inGameStopDuringTimer.Elapsed.TotalSeconds;
		}

		public static void restart()
		{
			inGameTimer.Reset();
			inGameTimer.Start();
		}

		/// <summary>
		/// Visits every descendant depth first, but not obj_ itself.
		/// </summary>
		public static void reflexDisableUIRect(GameObject obj_)
		{
			_widget = null;
			for (int i = 0; i < obj_.transform.childCount; i++) {
				_widget = obj_.transform.GetChild(i).gameObject.GetComponent<UIWidget>();
				if (_widget != null) {
					_widget.isCacheParent = true;
				}

				_widget = null;
				reflexDisableUIRect(obj_.transform.GetChild(i).gameObject);
			}
		}

		/// <summary>
		/// Forces each descendant widget to use panel_, instead of a panel found from its parents.
		/// </summary>
		public static void reflexSetUIPanel(GameObject obj_, UIPanel panel_)
		{
			_widget = null;
			for (int i = 0; i < obj_.transform.childCount; i++) {
				_widget = obj_.transform.GetChild(i).gameObject.GetComponent<UIWidget>();
				if (_widget != null) {
					_widget.isPanelSetManul = true;
					_widget.panelManual = panel_;
				}

				_widget = null;
				InGameCommon.reflexSetUIPanel(obj_.transform.GetChild(i).gameObject, panel_);
			}
		}

		public static string[] getPlayAnimationKeyArray()
		{
			// Built once and cached. Slot i is filled from the enum value equal to i, so this
			// assumes the enum values run 0 to count minus 1. Unlisted keys lose their leading 'k'
			// characters; for example, kFoo would become "Foo".
			if (_playKey == null) {
				string name = string.Empty;
				_playKey = new string[Enum.GetNames(typeof(Scenes.Common.Util.AnimationKey)).Length];
				for (int i = 0, max = _playKey.Length; i < max; i++) {
					switch ((Scenes.Common.Util.AnimationKey)i) {
						case Scenes.Common.Util.AnimationKey.kIn:
							name = "In";
							break;

						case Scenes.Common.Util.AnimationKey.kOut:
							name = "Out";
							break;

						case Scenes.Common.Util.AnimationKey.kOff:
							name = "Off";
							break;

						case Scenes.Common.Util.AnimationKey.kOn:
							name = "On";
							break;

						case Scenes.Common.Util.AnimationKey.kLoop:
							name = "Loop";
							break;

						case Scenes.Common.Util.AnimationKey.kOpen:
							name = "Open";
							break;

						case Scenes.Common.Util.AnimationKey.kClose:
							name = "Close";
							break;

						case Scenes.Common.Util.AnimationKey.kMoveIn:
							name = "MoveIn";
							break;

						case Scenes.Common.Util.AnimationKey.kMoveL:
							name = "MoveL";
							break;

						case Scenes.Common.Util.AnimationKey.kMoveOut:
							name = "MoveOut";
							break;

						case Scenes.Common.Util.AnimationKey.kMoveR:
							name = "MoveR";
							break;

						case Scenes.Common.Util.AnimationKey.kInOut:
							name = "InOut";
							break;

						case Scenes.Common.Util.AnimationKey.kDmg:
							name = "Dmg";
							break;

						case Scenes.Common.Util.AnimationKey.kAdjust:
							name = "Adjust";
							break;

						case Scenes.Common.Util.AnimationKey.kDescription:
							name = "Description";
							break;

						case Scenes.Common.Util.AnimationKey.kAin:
							name = "A_In";
							break;

						case Scenes.Common.Util.AnimationKey.kAoff:
							name = "A_Off";
							break;

						case Scenes.Common.Util.AnimationKey.kAon:
							name = "A_On";
							break;

						case Scenes.Common.Util.AnimationKey.kAOut:
							name = "A_Out";
							break;

						case Scenes.Common.Util.AnimationKey.kOnSkill:
							name = "OnSkill";
							break;

						case Scenes.Common.Util.AnimationKey.kUp:
							name = "Up";
							break;

						case Scenes.Common.Util.AnimationKey.kJackInOut:
							name = "Jack_InOut";
							break;

						default:
							name = ((Scenes.Common.Util.AnimationKey)i).ToString().TrimStart('k');
							break;
					}

					_playKey[i] = name;
				}
			}

			return _playKey;
		}

		public static UIPanel getRootUIPanel()
		{
			// Looks up the panel by its scene path and sets activeReflx on it before returning it.
			UIPanel panel = GameObject.Find("InGame/UI Root").GetComponent<UIPanel>();
			panel.activeReflx = true;
			return panel;
		}
	};

	public class InGameFirstRead : MonoBehaviour {
		public void loadTexture()
		{
			// The flag is cleared before the coroutine starts, so subActive for kDefault waits
			// until every member texture is loaded.
			global::Common.RapData.InGameRapData.isTextureLoadEnd = false;
			StartCoroutine(InGame.loadMemberTexture());
		}

		public void loadInGameStage()
		{
			// Small live mode selects the "_L" stage variant. The manager is stored for subActive
			// to pick up.
			string adjust = (InGame.getLiveModeSmall() == false) ? string.Empty : "_L";
			string stageName = "Stage" + Scenes.Common.Util.padInt2Str(global::Common.RapData.InGameRapData.stageId, 3) + adjust;
			global::Common.RapData.InGameRapData.saManager = new Scenes.Common.StageAnimationManager();
			global::Common.RapData.InGameRapData.saManager.isInGame = true;
			global::Common.RapData.InGameRapData.saManager.addStage(stageName);
			global::Common.RapData.InGameRapData.saManager.animationOff = true;
			PrideRia.SceneTransitionManager transitionManager = PrideRia.SceneTransitionManager.GetInstance();
			// Asks the transition manager to remove the Event scene once the stage load has begun.
			transitionManager.SetRequest(PrideRia.SceneTransitionManager.enRequestType.Remove, Scenes.Event.Event.kName);
		}
	};
}
