/*
 * Runs the post-live result screen as a chain of pages. subSceneInit loads the shared panels,
 * character art, background and BGM, then builds an ordered list of IResult pages: score,
 * experience, favorability, and at most one event page chosen by eventType. It calls each page's
 * awake while building that list. ProcessMain, started by subSceneStartFunc, calls the current
 * page's update once per frame after setting the shared _skip flag from a new touch or mouse
 * press. A next or touch click calls the page's destruct; the page then waits for its Out
 * animations and either advances with SetNextInterface, which runs the next page's init, or
 * changes scene. Pages reach shared state through main: _skip, _isClick, the stopwatch, the random
 * source and _rator, the enumerator that reveals the next prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using System.Text;
using System.IO;
using System.Linq;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.InGame;

namespace Scenes.Menu.SubMenu.Result
{
	/// <summary>
	/// Sub-scene that owns the state shared by all result pages. The nested page classes read and
	/// write its private fields directly through their main property. The static _instance and
	/// _windowCtrl are set only in subStart, so getInstance and getWindow return null or a stale
	/// controller until subStart has run.
	/// </summary>
	public class Result : SubMenuCommon
	{
		#region const/panel
		
		/// <summary>
		/// Prefix for every result UI prefab loaded by the pages, for example _kResourceLoadPath +
		/// "/Result_Clear" loads "Data/UI/Result/Result_Clear".
		/// </summary>
		const String _kResourceLoadPath = "Data/UI/Result";
		
		/// <summary>
		/// Cue ids passed to ResidentCueManager; several constants share the same id string, so
		/// changing one does not change the others.
		/// </summary>
		const String _kSEResultUp = "6";
		
		const String _kSEUp = "6";
		
		const String _kSEMenuRankUp = "3";
		
		const String _kSEMenuCard = "4";
		
		const String _kSEMenuFavo = "6_3";
		
		const String _kSENewRecord = "10";
		
		const String _kSEGet = "6_2";
		
		/// <summary>
		/// Key under which the background is registered; CommonBg.load, draw and bgGameObject must
		/// all use the same key.
		/// </summary>
		const String _kBackgroundKey = "Result";
		
		const String _kBeltWindowKey = "result";
		
		/// <summary>
		/// BGM cue sheet name, also used as the key passed to DataManager.bgmDataPath to locate its
		/// data.
		/// </summary>
		const String _kBGMSound = "Sound001_02_003_003";
		
		/// <summary>
		/// Suffix appended to the face atlas name to choose the sprite shown by default, so the
		/// sprite is faceName + "_01".
		/// </summary>
		const String _kFaceSpriteDefault = "_01";
		
		/// <summary>
		/// Right-title sprite used by ResultJack when jackIsBreak is true; the next constant is
		/// used otherwise.
		/// </summary>
		const String _kJackBreakTitleSpriteSuccess = "Result_EventJackTitle_0";
		
		const String _kJackBreakTitleSpriteFailed = "Result_EventJackTitle_1";
		
		/// <summary>
		/// Prefix joined with a padded card type to form a card frame sprite name, used by both the
		/// favorability icons and the experience member cards.
		/// </summary>
		const String _kCardIconFrame = "CardIcon_Frame_";
		
		/// <summary>
		/// Heart sprite prefix; setHeart appends "1" for a lit heart and "0" for an unlit one.
		/// </summary>
		const String _kResultHeart = "Result_Heart_";
		
		/// <summary>
		/// Seconds each random count-up roll runs before the real number is shown; IsTimeWait ends
		/// the roll early when _skip is set.
		/// </summary>
		const Double _kWaitTime = 0.5;
		
		/// <summary>
		/// X offset that moves a record marker off screen; ResultScore restores the saved position
		/// once the marker's widget alpha reaches 1.
		/// </summary>
		const Single _kBlinkPosition = 5000f;
		
		#endregion
		
		/// <summary>
		/// Screen anchors found under the root object in subSceneInit; pages parent their prefabs
		/// to these, so they must be set before any page's awake runs.
		/// </summary>
		GameObject _goAnchorLeftTop;
		
		GameObject _goAnchorLeft;
		
		GameObject _goAnchorRight;
		
		GameObject _goAnchorRightBottom;
		
		GameObject _goAnchorRightTop;
		
		GameObject _goAnchorLeftBottom;
		
		/// <summary>
		/// Shared panels created in subSceneInit. Pages play In and Out on them, and ResultFavo
		/// destroys the left title and song panel when it leaves.
		/// </summary>
		MenuGameObject _mgoResultLeftTitle;
		
		MenuGameObject _mgoResultRightSocMusic;
		
		MenuGameObject _mgoResultMainChar;
		
		MenuGameObject _mgoResultNext;
		
		MenuGameObject _mgoResultTouchScreen;
		
		/// <summary>
		/// Event button panel (live or event choice). SetMoveEventBtn sets it for the group
		/// festival and jack pages; DestructEventObject checks it for null before animating it.
		/// </summary>
		MenuGameObject _mgoResultEventBtn;
		
		/// <summary>
		/// Animation state names handed to Util.getMenuGameObject for every MenuGameObject, built
		/// from the base class constants in subSceneInit.
		/// </summary>
		String[] _animList;
		
		/// <summary>
		/// True only in a frame where a new touch began or the mouse button went down. Page update
		/// loops repeat their whole state switch while it stays true, so any state that must stop
		/// for the frame clears it.
		/// </summary>
		Boolean _skip;
		
		/// <summary>
		/// Single stopwatch shared by all count-up rolls. Stopwatch.Start resumes from the time
		/// already elapsed, so watchReset must run between rolls or the next roll starts late.
		/// </summary>
		Stopwatch _watch;
		
		/// <summary>
		/// Random source used only to draw the throwaway digits shown while a number is rolling.
		/// </summary>
		System.Random _rdm;
		
		EventGetRewardWindow _eventGetWindow;
		
		/// <summary>
		/// Ordered pages; ProcessMain indexes it with _interfaceIdx. subSceneTerminate sets it to
		/// null, which is what ends ProcessMain's loop.
		/// </summary>
		List<IResult> _interfaceList;
		
		/// <summary>
		/// Index of the current page. It starts at -1 because SetNextInterface pre-increments
		/// before calling init.
		/// </summary>
		Int32 _interfaceIdx;
		
		/// <summary>
		/// Enumerator that reveals the next prompt (or the event buttons). Pages advance it one
		/// step per frame in their kNext state until it yields true.
		/// </summary>
		IEnumerator<bool> _rator;
		
		/// <summary>
		/// Blocks ClickNext, ClickShareBtn and the event buttons. ResultSC sets it in init and
		/// destruct, and each page clears it only on reaching its kWait state, so clicks count only
		/// while a page is idle.
		/// </summary>
		Boolean _isClick;
		
		/// <summary>
		/// Static so other code can reach the active result scene through getInstance.
		/// </summary>
		static Result _instance;
		
		static ResultWindowController _windowCtrl;
		
		/// <summary>
		/// BGM cue sheet created in subSceneInit and stopped and released in subSceneTerminate.
		/// </summary>
		CueSheet _cueBgm;
		
		#region DataClass
		
		/// <summary>
		/// Favorability change for one team member, taken from ResultRapData.data.favoMember.
		/// createDetail binds it to a card icon and builds the detail object that runs the heart
		/// and gauge animation; every other method dereferences _detail, so createDetail must run
		/// first.
		/// </summary>
		public class ResultFavoData
		{
			#region const
			
			/// <summary>
			/// Number of heart slots on each card icon; hearts are keyed 1 to 3.
			/// </summary>
			private const Int32 _kFavoMaxHeart = 3;
			
			/// <summary>
			/// Seconds the gauge animation takes to move from favoBefore to favoAfter.
			/// </summary>
			private const Double _kFavoPlayTime = 2.0;
			
			/// <summary>
			/// Vertical offset that hides the open animation object until moveOpenAnim(true) moves
			/// it back.
			/// </summary>
			private const Single _kFavoMoveOpenObject = 10000f;
			
			#endregion
			
			public ResultFavoData()
			{
			}
			
			/// <summary>
			/// Heart level before and after this play. titleAfter becomes the detail's endTitle and
			/// is applied in full when the animation finishes or is skipped.
			/// </summary>
			public Int32 titleBefore { get; set; }

			public Int32 titleAfter { get; set; }

			public Int32 favoBefore { get; set; }

			public Int32 favoAfter { get; set; }

			/// <summary>
			/// Per-level values; its length minus one is the highest level, and entries are read as
			/// the gauge divisor by limitValue.
			/// </summary>
			public Int32[] diffList { get; set; }
			
			/// <summary>
			/// Per-level base values; masterList[title] is subtracted from the raw favorability
			/// before the gauge fill is computed, so each level's gauge starts from its own base.
			/// </summary>
			public Int32[] masterList { get; set; }

			/// <summary>
			/// When true, every heart slot is hidden regardless of the level cap.
			/// </summary>
			public Boolean noHeart { get; set; }

			public Boolean storyOpen { get; set; }
			
			/// <summary>
			/// Card fields read here: kCardType for the frame sprite, and kChrID with kVariation
			/// for the character texture name.
			/// </summary>
			public Dictionary<InGameConst.cardInfoKey, Int32> cardStatus { get; set; }

			ResultFavoDataDetail _detail;
			
			/// <summary>
			/// Copies the level data before touching the UI because setHeart, setDefaultGauge and
			/// limitValue read title, endTitle and limitFavoList. key_ is the slot number (1 to 6)
			/// and names the effect prefabs in setHeartEffect.
			/// </summary>
			public void createDetail(GameObject info_, Int32 key_)
			{
				_detail = new ResultFavoDataDetail();
				
				_detail.title = this.titleBefore;
				_detail.endTitle = this.titleAfter;
				_detail.key = key_;
				// Highest reachable level. For example a diffList of length 4 gives 3, so all
				// three hearts can show; length 2 gives 1, so only Heart01 is active.
				_detail.limitFavoList = diffList.Length - 1;
				
				info_.getChildComp<UISprite>("CardIcon_Base/Frame").spriteName = _kCardIconFrame + cardStatus[InGameConst.cardInfoKey.kCardType].padInt2Str();
				// The same generated name is used as both the asset bundle name and the asset name
				// inside it.
				info_.getChildComp<UITexture>("CardIcon_Base/Img_Chr").mainTexture = ResourceManager.load2(ConstManager.kCard01Name + Util.concatChrId(cardStatus[InGameConst.cardInfoKey.kChrID], cardStatus[InGameConst.cardInfoKey.kVariation])).LoadAsset(ConstManager.kCard01Name + Util.concatChrId(cardStatus[InGameConst.cardInfoKey.kChrID], cardStatus[InGameConst.cardInfoKey.kVariation]), typeof(Texture2D)) as Texture2D;
				
				GameObject statusObject = info_.getChild("Result_CardIconInfo");
				_detail.maxObject = statusObject.getChild("Max");
				
				// Slot num is shown only when num is at most the level cap, and noHeart then hides
				// every slot.
				for (int i = 0 ; i < _kFavoMaxHeart ; ++i)
				{
					var num = i + 1;
					_detail.heart.Add(num, statusObject.getChild("Heart" + num.padInt2Str()));
					_detail.heart[num].SetActive(i < _detail.limitFavoList);
					
					if (noHeart)
					{
						_detail.heart[num].SetActive(false);
					}
				}
				// Must follow the loop, because setHeart indexes heart[1] to heart[3] and would
				// throw KeyNotFoundException on a missing key.
				_detail.setHeart();
				
				_detail.expList = diffList;
				_detail.masterList = masterList;
				_detail.gauge = statusObject.getChildComp<UISprite>("PanelGage/Gage");
				// Needs gauge, expList and masterList, which are assigned just above; calling it
				// earlier would dereference nulls.
				_detail.setDefaultGauge(favoBefore, favoAfter);
				
				_detail.animUp = statusObject.getChildComp<Animator>("Ctrl_Up");
				_detail.animOpen = statusObject.getChildComp<Animator>("Ctrl_Open");
				
				// Relies on key having been set at the top of this method.
				_detail.setHeartEffect();
				
				_detail.openActive = this.storyOpen;
			}
			
			/// <summary>
			/// Advances this member's animation by one state. It returns true once the detail's
			/// step is above zero, meaning the heart effect has finished or the member was already
			/// at its cap. ResultFavo stops its loop at the first member that returns false, so
			/// members start one after another.
			/// </summary>
			public Boolean play(Boolean skip_)
			{
				_detail.play(skip_);
				
				return _detail.step > 0;
			}

			/// <summary>
			/// Returns 1 when this member has reached its final state (step 2), else 0. ResultFavo
			/// adds these up to see whether every member has finished.
			/// </summary>
			public Int32 endPlay()
			{
				return _detail.step > 1 ? 1 : 0;
			}
			
			/// <summary>
			/// Hides the open animation by moving it up, which also records its original position
			/// for release to restore.
			/// </summary>
			public void init()
			{
				_detail.setMaxObject();
				
				_detail.moveOpenAnim(false);
			}
			
			/// <summary>
			/// Destroys the two heart effects and puts the open animation back where init found it.
			/// </summary>
			public void release()
			{
				_detail.release();
			}
			
			public void moveOpenAnim()
			{
				_detail.moveOpenAnim(true);
			}
			
			/// <summary>
			/// Per-member state machine behind ResultFavoData. The private _step drives play(); the
			/// public step tells the owner how far it has got: 0 before the effect finishes, 1
			/// while the gauge runs, 2 when done.
			/// </summary>
			class ResultFavoDataDetail
			{
				public ResultFavoDataDetail()
				{
					heart = new Dictionary<Int32, GameObject>();
					
					_watch = new Stopwatch();
					
					step = 0;
					
					_step = eStep.kPre;
					
					_openEffect = false;
					_openAnimationExec = false;
					_openAnimationIsPlay = false;
				}
				
				/// <summary>
				/// Order is kPre, then kEffect, kEffectWait, kGauge, kFinish, kWait. kPre jumps
				/// straight to kWait when the member is already at its cap.
				/// </summary>
				enum eStep
				{
					kPre,
					kEffect,
					kEffectWait,
					kGauge,
					kFinish,
					kWait
				}
				
				#region flag
				
				Int32 _favoStart;
				
				Int32 _favoEnd;
				
				/// <summary>
				/// Gauge units added per second, set by setDefaultGauge as (after - before) / 2.0.
				/// </summary>
				Double _plusValue;
				
				Int32 _titleStart;
				
				/// <summary>
				/// Set once the effect has finished and the gauge phase began; kFinish uses it to
				/// decide which state animUp ends in.
				/// </summary>
				Boolean _openEffect;
				
				/// <summary>
				/// Set when the open animation may be shown; moveOpenAnim(true) reads it.
				/// </summary>
				Boolean _openAnimationExec;
				
				/// <summary>
				/// Ensures the open animation is moved back on screen at most once.
				/// </summary>
				Boolean _openAnimationIsPlay;
				
				/// <summary>
				/// Position of the open animation before init moved it; release writes it back.
				/// </summary>
				Vector3 _originalVector;
				#endregion
				
				GameObject _heartEffect;
				
				GameObject _heartEffectSkip;
				
				Animator _heartAnimator;
				
				Stopwatch _watch;
				
				eStep _step;
				
				#region PublicProperty
				
				public Dictionary<Int32, GameObject> heart { get; set; }
				
				/// <summary>
				/// Slot number used in the effect prefab names; only this class reads it.
				/// </summary>
				public Int32 key { private get; set; }
				
				/// <summary>
				/// Progress seen by ResultFavoData: 0 before the effect ends, 1 during the gauge, 2
				/// when finished.
				/// </summary>
				public Int32 step { get; set; }

				public Int32 limitFavoList { get; set; }

				public Int32 title { get; set; }

				public Int32 endTitle { get; set; }
				
				public Int32 [] expList { get; set; }
				
				public Int32 [] masterList { get; set; }

				public Boolean openActive { get; set; }
				
				public GameObject maxObject { get; set; }
				
				public UISprite gauge { get; set; }
				
				public Animator animUp { get; set; }
				
				public Animator animOpen { get; set; }
				
				/// <summary>
				/// Divisor for the current level's gauge. Below the cap it reads the next level's
				/// entry, at the cap the current one, so the index stays inside expList. For
				/// example with a cap of 3, title 1 reads expList[2] and title 3 reads expList[3].
				/// </summary>
				private Int32 limitValue
				{
					get
					{
						return expList[title + ((title == limitFavoList) ? 0 : 1)];
					}
				}
				
				#endregion
				
				/// <summary>
				/// Instantiates the normal and skip heart effects under the right effect anchor,
				/// both inactive, named by the slot number padded to two digits. The animator taken
				/// from the normal effect is what kEffectWait polls.
				/// </summary>
				public void setHeartEffect()
				{
					GameObject anchor = GameObject.Find(MenuCmnConst.kEffectAnchorRight);
					_heartEffect = NGUITools.AddChild(anchor, Resources.Load<GameObject>("Data/Effect/Result/Result_Koukando" + key.padInt2Str(2)));
					_heartEffect.SetActive(false);
					
					_heartEffectSkip = NGUITools.AddChild(anchor, Resources.Load<GameObject>("Data/Effect/Result/Result_Koukando" + key.padInt2Str(2) + "Skip"));
					_heartEffectSkip.SetActive(false);
					
					_heartAnimator = _heartEffect.getChildComp<Animator>("Result_Koukando_Heart" + key.padInt2Str(2));
				}
				
				/// <summary>
				/// A skip forces kFinish unless already in kWait, so one skipped call jumps
				/// straight to the final values.
				/// </summary>
				public void play(Boolean skip_)
				{
					if (skip_)
					{
						_step = _step != eStep.kWait ? eStep.kFinish : eStep.kWait;
					}
					
					switch (_step)
					{
					case eStep.kPre:
						// Members already at their cap get no effect or gauge and are reported
						// finished at once.
						if (title >= limitFavoList)
						{
							step = 2;
							_step = eStep.kWait;
						}
						else
						{
							_step = eStep.kEffect;
						}
						break;
					case eStep.kEffect:
						_heartEffect.SetActive(true);
						ResidentCueManager.menuSePlay(_kSEMenuFavo);
						ResidentCueManager.commonSePlay(_kSENewRecord);
						_step = eStep.kEffectWait;
						break;
					case eStep.kEffectWait:
						// Waits until the heart effect has played 1.2 normalized cycles before
						// raising the gauge.
						if (_heartAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.2f)
						{
							animUp.playAnimation(Util.AnimationKey.kOn);
							
							this.step += 1;
							
							_step = eStep.kGauge;
							_openEffect = true;
							_watch.Start();
						}
						break;
					case eStep.kGauge:
						// The gauge value is the start plus the rate times elapsed time. For
						// example before 100, after 300: the rate is 100 per second, so at 0.5 s
						// the gauge is set for 150.
						Double time = _watch.Elapsed.TotalSeconds;
						if (time < _kFavoPlayTime)
						{
							Single gaugePlus = (Single)(_plusValue * time);
							
							setGauge(_favoStart + gaugePlus, limitValue);
							
							// When a level fills, title goes up; the next frame's setGauge
							// subtracts the new level's base, so the gauge restarts from that
							// level.
							if (gauge.fillAmount >= 1.0f)
							{
								++title;
								
								if (openActive)
								{
									animUp.playAnimation(Util.AnimationKey.kOff);
									if (!_openAnimationExec)
									{
										_openAnimationExec = true;
									}
								}
								
								setHeart();
							}
						}
						else
						{
							_step = eStep.kFinish;
						}
						break;
					case eStep.kFinish:
						// Snaps the level and gauge to their end values whether the two seconds
						// ran out or a skip arrived.
						title = endTitle;
						setGauge(_favoEnd, limitValue);
						_openAnimationExec = openActive;
						
						if (_openEffect)
						{
							if (openActive)
							{
								animUp.playAnimation(Util.AnimationKey.kOff);
							}
						}
						else
						{
							if (!openActive)
							{
								animUp.playAnimation(Util.AnimationKey.kOn);
							}
						}
						setHeart();
						setMaxObject();
						
						// At the cap, when favoEnd equals the level's base, the subtraction in
						// setGauge gives zero, so the gauge is forced full instead.
						if (endTitle > 0 && (_favoEnd == masterList[endTitle] && title >= limitFavoList))
						{
							gauge.fillAmount = 1.0f;
						}
						
						_step = eStep.kWait;
						step = 2;
						
						// A skip that arrived before the effect played shows the skip version of
						// the heart effect in place of the normal one.
						if (skip_ && (!_openEffect && title < limitFavoList))
						{
							_heartEffect.SetActive(false);
							_heartEffectSkip.SetActive(true);
						}
						break;
					default:
						break;
					}
				}
				
				/// <summary>
				/// With active_ false it saves the position, moves the object up out of view and
				/// loops its animation. With true it moves it back down only once, and only after
				/// _openAnimationExec is set and its widget alpha is not zero.
				/// </summary>
				public Boolean moveOpenAnim(Boolean active_)
				{
					Boolean ret = false;
					
					Transform tr = animOpen.gameObject.transform;
					
					if (!active_)
					{
						_originalVector = tr.localPosition;
						
						tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y + _kFavoMoveOpenObject, tr.localPosition.z);
						
						animOpen.playAnimation(Util.AnimationKey.kLoop);
					}
					else
					{
						if (_openAnimationExec && !_openAnimationIsPlay)
						{
							if (tr.gameObject.GetComponent<UIWidget>().alpha != 0.0f)
							{
								tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y - _kFavoMoveOpenObject, tr.localPosition.z);
								_openAnimationIsPlay = true;
							}
						}
					}
					
					return ret;
				}
				
				/// <summary>
				/// Lights hearts 1 up to title; for example title 2 shows hearts 1 and 2 lit and
				/// heart 3 unlit.
				/// </summary>
				public void setHeart()
				{
					for (int i = 1 ; i <= _kFavoMaxHeart ; i++)
					{
						heart[i].GetComponent<UISprite>().spriteName = _kResultHeart + (title >= i ? "1" : "0");
					}
				}
				
				/// <summary>
				/// At the cap it shows the max marker and hides the up and open animations; below
				/// the cap it does the reverse.
				/// </summary>
				public void setMaxObject()
				{
					var flag = title >= limitFavoList;
					
					maxObject.SetActive(flag);
					animOpen.gameObject.SetActive(!flag);
					animUp.gameObject.SetActive(!flag);
				}
				
				/// <summary>
				/// Stores the start and end values and the per-second rate; at the cap the gauge is
				/// shown full, otherwise at the starting value.
				/// </summary>
				public void setDefaultGauge(Int32 before_, Int32 after_)
				{
					_favoStart = before_;
					_favoEnd = after_;
					_plusValue = (after_ - before_) / _kFavoPlayTime;
					_titleStart = this.title;
					
					if (title >= limitFavoList)
					{
						gauge.fillAmount = 1.0f;
					}
					else
					{
						setGauge(_favoStart, limitValue);
					}
				}
				
				public void release()
				{
					GameObject.Destroy(_heartEffect);
					GameObject.Destroy(_heartEffectSkip);
					
					animOpen.gameObject.transform.localPosition = _originalVector;
				}
				
				/// <summary>
				/// The fill is computed from the value above the current level's base, with max_
				/// passed as the second argument to Util.calcFillAmount.
				/// </summary>
				void setGauge(Single i_, Single max_)
				{
					gauge.fillAmount = Util.calcFillAmount(i_ - masterList[title], max_);
				}
			}
		}
		
		#endregion
		
		/// <summary>
		/// Starts the per-frame driver; subSceneInit must already have filled _interfaceList,
		/// because ProcessMain calls init on page 0 at once.
		/// </summary>
		public override void subSceneStartFunc()
		{
			PrideRia.Sys.Log("サブシーン[リザルト]スタート");
			StartCoroutine(ProcessMain());
		}
		
		/// <summary>
		/// Runs before subSceneInit. It sets the static instance and a new window controller, which
		/// the pages' awake and init then use.
		/// </summary>
		public override void subStart()
		{
			_windowCtrl = new ResultWindowController();
			_eventGetWindow = menuCommon.gameObject.GetComponent<EventGetRewardWindow>();
			_instance = this;
		}
		
		/// <summary>
		/// Coroutine. It yields one frame only in the bingo case, after loading the bingo atlas, so
		/// ResultBingo.awake finds the atlas loaded.
		/// </summary>
		public override IEnumerator subSceneInit()
		{
			AtlasManager.ResultAtrasTexLoad();
			
			GameObject rootObject = GetRootObject();
			_goAnchorLeftTop = rootObject.getChild("AnchorLeftTop");
			_goAnchorRight = rootObject.getChild("AnchorRight");
			_goAnchorRightBottom = rootObject.getChild("AnchorRightBottom");
			_goAnchorRightTop = rootObject.getChild("AnchorRightTop");
			_goAnchorLeft = rootObject.getChild("AnchorLeft");
			_goAnchorLeftBottom = rootObject.getChild("AnchorLeftBottom");
			
			// Name list given to every MenuGameObject built in this scene and by the pages.
			_animList = new String[]
			{
				_kAnimationOff,
				_kAnimationOn,
				_kAnimationIn,
				_kAnimationOut,
				_kAnimationInOut
			};
			
			_mgoResultLeftTitle = Util.getMenuGameObject(NGUITools.AddChild(_goAnchorLeftTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_Clear")), _animList);
			_mgoResultRightSocMusic = Util.getMenuGameObject(NGUITools.AddChild(_goAnchorRightTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_SocMusic")), _animList);
			_mgoResultNext = Util.getMenuGameObject(NGUITools.AddChild(_goAnchorRightBottom, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_Next")), _animList);
			_mgoResultTouchScreen = Util.getMenuGameObject(NGUITools.AddChild(_goAnchorRightBottom, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_TouchScreen")), _animList);
			
			// Clears existing onClick listeners before adding, so each button fires only the
			// callback set here.
			Action<GameObject, EventDelegate.Callback> setClick = delegate(GameObject obj_, EventDelegate.Callback del_)
			{
				MenuButtonClickEventDelegate button = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_);
				button.onClick.Clear();
				EventDelegate.Add(button.onClick, del_);
			};
			
			// Both the next button and the touch-screen prompt advance through ClickNext.
			setClick(_mgoResultNext.gameObj.getChild("TxtNext"), ClickNext);
			setClick(_mgoResultTouchScreen.gameObj.getChild("Ctrl_Touch"), ClickNext);
			
			_mgoResultMainChar = Util.getMenuGameObject(GameObject.Find(MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01"), _animList);
			
			// chrPath names both the asset bundle and the body texture inside it; the face atlas
			// is loaded from the same bundle under faceName.
			String chrPath = ConstManager.kChr020Name + Util.concatChrId(global::Common.RapData.ResultRapData.data.id, global::Common.RapData.ResultRapData.data.variation);
			
			UITexture chrTexture = GameObject.Find(MenuCmnConst.kChrPath).GetComponent<UITexture>();
			chrTexture.mainTexture = ResourceManager.load2(chrPath).LoadAsset(chrPath, typeof(Texture2D)) as Texture2D;
			// The shadow reuses the body texture so its outline matches the character.
			GameObject.Find(MenuCmnConst.kChrShadowPath).GetComponent<UITexture>().mainTexture = chrTexture.mainTexture;
			
			String faceName = ConstManager.kChr021Name + Util.concatChrId(global::Common.RapData.ResultRapData.data.id, global::Common.RapData.ResultRapData.data.variation);
			UISprite face = GameObject.Find(MenuCmnConst.kChrPath + "_Face").GetComponent<UISprite>();
			face.atlas = ResourceManager.load2(chrPath).LoadAsset(faceName, typeof(UIAtlas)) as UIAtlas;
			face.spriteName = faceName + _kFaceSpriteDefault;
			
			_mgoResultRightSocMusic.gameObj.setUILabelTextFromString("Label_MusicTitle", global::Common.RapData.ResultRapData.data.musicTitle);
			_mgoResultRightSocMusic.gameObj.setUILabelTextFromString("Label_UnitName", global::Common.RapData.ResultRapData.data.teamName);
			
			setClick(_mgoResultRightSocMusic.gameObj.getChild("Btn_Sns"), ClickShareBtn);
			
			_watch = new Stopwatch();
			
			// Score, experience and favorability always come first in this order; eventType 1 to 4
			// appends one event page. With eventType 0 ResultFavo is the last page and leaves for
			// the Live scene itself.
			_interfaceList = new List<IResult>();
			_interfaceList.Add(GetInterfaceData<ResultScore>());
			_interfaceList.Add(GetInterfaceData<ResultExp>());
			_interfaceList.Add(GetInterfaceData<ResultFavo>());
			
			switch (global::Common.RapData.ResultRapData.data.eventType)
			{
			case 1:
				_interfaceList.Add(GetInterfaceData<ResultGroupFestival>());
				break;
			case 2:
				_interfaceList.Add(GetInterfaceData<ResultJack>());
				break;
			case 3:
				_interfaceList.Add(GetInterfaceData<ResultTour>());
				break;
			case 4:
				// The bingo atlas is loaded and one frame is yielded before ResultBingo is built,
				// because its awake sets up the bingo panels.
				AtlasManager.TargetAtlasTexLoad(Scenes.Event.Event.kAtlasNameBingo);
				yield return null;
				_interfaceList.Add(GetInterfaceData<ResultBingo>());
				break;
			}
			
			LoadingCtlManager.nowLoadingDraw(false);
			LoadingCtlManager.tipsEnd();
			
			// Loads the saved background image from persistent storage; LoadImage resizes the
			// texture to the image, so the screen-sized allocation is only a starting size.
			Texture2D bgTexture = new Texture2D(Screen.width, Screen.height);
			bgTexture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/resultBackground"));
			bgTexture.Apply();
			Scenes.Bg.CommonBg.load(_kBackgroundKey, global::Common.RapData.ResultRapData.data.resourceStagePath, bgTexture);
			
			Scenes.Bg.CommonBg.draw(_kBackgroundKey, 1f);
			
			// Scales the widget to a 1136-wide reference plus one pixel. For example a 568x320
			// screen gives an aspect of 2 and a 1137x641 widget.
			Single aspect = 1136f / Screen.width;
			UIWidget widget = Scenes.Bg.CommonBg.bgGameObject(_kBackgroundKey).getChildComp<UIWidget>("Bg_TexImg");
			widget.SetDimensions(Util.manualCeil(Screen.width * aspect) + 1, Util.manualCeil(Screen.height * aspect) + 1);
			
			// The image file is used once and deleted; a later init without a new file would throw
			// from File.ReadAllBytes.
			File.Delete(Application.persistentDataPath + "/resultBackground");
			
			// BGM cue 1 plays looped until subSceneTerminate stops it.
			_cueBgm = SoundManager.addCueList(_kBGMSound, false, DataManager.bgmDataPath(_kBGMSound), 0);
			_cueBgm.play("1", true);
			
			// Seeded from the current millisecond; only the throwaway rolling digits depend on it.
			_rdm = new System.Random(DateTime.Now.Millisecond);
			
			// Clicks start unblocked; each page's init sets _isClick again.
			_isClick = false;
			
			yield break;
		}
		
		public override void subDestroy()
		{
		}
		
		public override void subSceneEndFunc()
		{
		}
		
		/// <summary>
		/// Stops sound and the background, hides the title and announce panels after an event play,
		/// and destroys the next and touch prompts. Setting _interfaceList to null ends ProcessMain
		/// at its next loop check. The result and in-game data are released last.
		/// </summary>
		public override IEnumerator subSceneTerminate()
		{
			_cueBgm.stop();
			SoundManager.removeAllCueList();
			Scenes.Bg.CommonBg.bgClear(false);
			
			if (global::Common.RapData.InGameRapData.eventType != 0)
			{
				play(menuCommon.titlePanel, _kAnimationOff, null);
				play(menuCommon.announcePanel, _kAnimationOff, null);
			}
			
			GameObject.Destroy(_mgoResultNext.gameObj);
			GameObject.Destroy(_mgoResultTouchScreen.gameObj);
			
			_interfaceList = null;
			_cueBgm = null;
			
			global::Common.RapData.InGameRapData.releaseOutSide();
			global::Common.RapData.ResultRapData.releaseData();
			
			return base.subSceneTerminate();
		}
		
		/// <summary>
		/// Starts at page 0 and runs one page update per frame. _skip is set only for a touch in
		/// its Began phase or a mouse press this frame; a held touch does not set it. When touches
		/// exist their phase decides, even if the mouse was pressed too.
		/// </summary>
		IEnumerator ProcessMain()
		{
			_interfaceIdx = -1;
			SetNextInterface();
			
			while (_interfaceList != null)
			{
				_skip = false;
				
				if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
				{
					TouchPhase phase = Input.touchCount > 0 ? Input.GetTouch(0).phase : TouchPhase.Began;
					if (phase == TouchPhase.Began)
					{
						_skip = true;
					}
				}
				
				_interfaceList[_interfaceIdx].update();
				
				yield return 0;
			}
		}
		
		/// <summary>
		/// Copies the C, B, A and S thresholds for the chosen rank type from server data. The score
		/// and combo values are read through .Value, which throws InvalidOperationException when
		/// the nullable is empty. Any other type returns an empty ResultRankData.
		/// </summary>
		public static ResultRankData getResultRankData(eRankData type_, global::Common.Data.Server.Common.SpecialSongDifficultyData data_)
		{
			ResultRankData ret = new ResultRankData();
			
			switch (type_)
			{
			case eRankData.kScore:
				ret.c = (Int32)data_.score_c_base_value.Value;
				ret.b = (Int32)data_.score_b_base_value.Value;
				ret.a = (Int32)data_.score_a_base_value.Value;
				ret.s = (Int32)data_.score_s_base_value.Value;
				break;
			case eRankData.kCombo:
				ret.c = data_.combo_c_base_value.Value;
				ret.b = data_.combo_b_base_value.Value;
				ret.a = data_.combo_a_base_value.Value;
				ret.s = data_.combo_s_base_value.Value;
				break;
			case eRankData.kTotal:
				ret.totalC.set(data_.total_c_base_value_score, data_.total_c_base_value_combo, data_.total_c_base_value_perfect);
				ret.totalB.set(data_.total_b_base_value_score, data_.total_b_base_value_combo, data_.total_b_base_value_perfect);
				ret.totalA.set(data_.total_a_base_value_score, data_.total_a_base_value_combo, data_.total_a_base_value_perfect);
				ret.totalS.set(data_.total_s_base_value_score, data_.total_s_base_value_combo, data_.total_s_base_value_perfect);
				break;
			}
			
			return ret;
		}
		
		/// <summary>
		/// The reach flags grow with maxRank_: 1 reaches C, 2 adds B, 3 adds A, 4 adds S, and null
		/// reaches none. For example maxRank_ 3 marks C, B and A reached and S not reached.
		/// </summary>
		public static ResultRewardData getResultRewardData(eRankData type_, global::Common.Data.Server.Common.SpecialSongDifficultyData data_, Int32? maxRank_)
		{
			ResultRewardData ret = new ResultRewardData();
			
			Boolean reachC = maxRank_.HasValue && maxRank_.Value >= 1;
			Boolean reachB = maxRank_.HasValue && maxRank_.Value >= 2;
			Boolean reachA = maxRank_.HasValue && maxRank_.Value >= 3;
			Boolean reachS = maxRank_.HasValue && maxRank_.Value >= 4;
			
			switch (type_)
			{
			case eRankData.kScore:
				ret.c.set(data_.score_c_reward_type, data_.score_c_reward_card_id, data_.score_c_reward_num, data_.score_c_reward_icon_id, data_.score_c_reward_icon_v_id, reachC);
				ret.b.set(data_.score_b_reward_type, data_.score_b_reward_card_id, data_.score_b_reward_num, data_.score_b_reward_icon_id, data_.score_b_reward_icon_v_id, reachB);
				ret.a.set(data_.score_a_reward_type, data_.score_a_reward_card_id, data_.score_a_reward_num, data_.score_a_reward_icon_id, data_.score_a_reward_icon_v_id, reachA);
				ret.s.set(data_.score_s_reward_type, data_.score_s_reward_card_id, data_.score_s_reward_num, data_.score_s_reward_icon_id, data_.score_s_reward_icon_v_id, reachS);
				break;
			case eRankData.kCombo:
				ret.c.set(data_.combo_c_reward_type, data_.combo_c_reward_card_id, data_.combo_c_reward_num, data_.combo_c_reward_icon_id, data_.combo_c_reward_icon_v_id, reachC);
				ret.b.set(data_.combo_b_reward_type, data_.combo_b_reward_card_id, data_.combo_b_reward_num, data_.combo_b_reward_icon_id, data_.combo_b_reward_icon_v_id, reachB);
				ret.a.set(data_.combo_a_reward_type, data_.combo_a_reward_card_id, data_.combo_a_reward_num, data_.combo_a_reward_icon_id, data_.combo_a_reward_icon_v_id, reachA);
				ret.s.set(data_.combo_s_reward_type, data_.combo_s_reward_card_id, data_.combo_s_reward_num, data_.combo_s_reward_icon_id, data_.combo_s_reward_icon_v_id, reachS);
				break;
			case eRankData.kTotal:
				ret.c.set(data_.total_c_reward_type, data_.total_c_reward_card_id, data_.total_c_reward_num, data_.total_c_reward_icon_id, data_.total_c_reward_icon_v_id, reachC);
				ret.b.set(data_.total_b_reward_type, data_.total_b_reward_card_id, data_.total_b_reward_num, data_.total_b_reward_icon_id, data_.total_b_reward_icon_v_id, reachB);
				ret.a.set(data_.total_a_reward_type, data_.total_a_reward_card_id, data_.total_a_reward_num, data_.total_a_reward_icon_id, data_.total_a_reward_icon_v_id, reachA);
				ret.s.set(data_.total_s_reward_type, data_.total_s_reward_card_id, data_.total_s_reward_num, data_.total_s_reward_icon_id, data_.total_s_reward_icon_v_id, reachS);
				break;
			}
			
			return ret;
		}
		
		public static Result getInstance()
		{
			return _instance;
		}
		
		public ResultWindowController getWindow()
		{
			return _windowCtrl;
		}
		
		/// <summary>
		/// Leaves the result scene for the title scene; the friend-send abort, the event-end window
		/// and the jack abort path use it.
		/// </summary>
		private void MoveTitle()
		{
			menuCommon.subSceneEndNextSceneIs("Title");
		}
		
		/// <summary>
		/// Shows one reward window per entry and yields false each frame until that window's open
		/// returns true, then yields true once. An empty list yields true at once. Callers that
		/// loop on MoveNext spend one more frame on that final true.
		/// </summary>
		public static IEnumerator<bool> ratorRewardWindow(EventGetRewardWindow window_, List<global::Common.Data.Server.EventPointRewardData> list_, EventGetRewardWindow.titleType type_)
		{
			
			var title = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_WindowTitle);
			
			for (int i = 0, max = list_.Count ; i < max ; i++)
			{
				var tmp =list_[i];
				EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass(tmp);
				
				String bodyMessage = String.Empty;
				
				var needPoint = tmp.need_point.padUint2Str();
				
				// The body template depends on the reward type, with a bingo variant for each.
				// Type 1 fills point, rarity and character name; type 2 fills point and amount;
				// type 7 and other types add the item name, and other types also add its unit.
				switch (data.type)
				{
				case 1:
					bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Window_01);
					if (type_ == EventGetRewardWindow.titleType.kEventBingoReward)
					{
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_Window_11);
					}
					// A null card id is looked up as 0.
					var status = DataManager.cardIdToInfo(data.id ?? 0);
					bodyMessage = bodyMessage.replaceMulti(new String[]{needPoint, Util.rarityName(status.rarity), StringIchuManager.getString(DataManager.cardIdToCharaInfo(data.id ?? 0).chara_name_id)});
					break;
				case 2:
					bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Window_02);
					if (type_ == EventGetRewardWindow.titleType.kEventBingoReward)
					{
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_Window_12);
					}
					bodyMessage = bodyMessage.replaceMulti(new String[]{needPoint, data.num.padUint2Str()});
					break;
				case 7:
					if (type_ == EventGetRewardWindow.titleType.kEventBingoReward)
					{
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_Window_13);
						bodyMessage = bodyMessage.replaceMulti(new String[]{needPoint, data.num.padUint2Str()});
					}
					else
					{
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Window_04);
						bodyMessage = bodyMessage.replaceMulti(new String[]{needPoint, data.type.itemName(), data.num.padUint2Str()});
					}
					break;
				default:
					bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Window_05);
					if (type_ == EventGetRewardWindow.titleType.kEventBingoReward)
					{
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_Window_14);
					}
					bodyMessage = bodyMessage.replaceMulti(new String[]{needPoint, data.type.itemName(), data.num.padUint2Str(), data.type.itemNameUnit()});
					break;
				}
				
				window_.init(data, type_, bodyMessage, null, false);
				while(!window_.open())
				{
					yield return false;
				}
			}

			yield return true;
		}
		
		GameObject GetRootObject()
		{
			return gameObject.getChild(_kRoot);
		}
		
		/// <summary>
		/// main is set before awake because every awake reads main's anchors and _animList, so
		/// subSceneInit must have set those before building pages.
		/// </summary>
		T GetInterfaceData<T>() where T : class, IResult, new()
		{
			T ret = new T();
			ret.main = this;
			ret.awake();
			
			return ret;
		}
		
		/// <summary>
		/// Pre-increments the index, then runs the new page's init, then hides both prompts so the
		/// page can reveal its own through InitNextIcons.
		/// </summary>
		void SetNextInterface()
		{
			_interfaceList[++_interfaceIdx].init();
			
			_mgoResultNext.gameObj.SetActive(false);
			_mgoResultTouchScreen.gameObj.SetActive(false);
		}
		
		/// <summary>
		/// Stop then Reset returns the shared stopwatch to zero; Start alone would continue from
		/// the previous roll's elapsed time.
		/// </summary>
		void watchReset()
		{
			_watch.Stop();
			_watch.Reset();
		}
		
		/// <summary>
		/// True while isAllAnmEnd reports unfinished animations and no skip came this frame, so a
		/// tap ends any animation wait at once.
		/// </summary>
		Boolean IsAnimationWait()
		{
			return !isAllAnmEnd() && !_skip;
		}
		
		/// <summary>
		/// True for the first 0.5 s after the stopwatch starts, unless a skip arrived; a skip
		/// therefore ends any roll in the same frame.
		/// </summary>
		Boolean IsTimeWait()
		{
			return _watch.Elapsed.TotalSeconds < _kWaitTime && !_skip;
		}
		
		/// <summary>
		/// Only builds the enumerator: true chooses the next button, false the touch-screen prompt.
		/// It runs only when the page reaches kNext.
		/// </summary>
		void InitNextIcons(Boolean next_)
		{
			_rator = RatorNextIcons(next_ ? _mgoResultNext : _mgoResultTouchScreen, next_);
		}
		
		/// <summary>
		/// Each MoveNext call does one step. The first activates the prompt; the next plays In, or
		/// On when skipping; later ones wait for animations. Finally it starts the child animator
		/// (loop for next, On for touch) and yields true.
		/// </summary>
		IEnumerator<bool> RatorNextIcons(MenuGameObject mgo_, Boolean next_)
		{
			mgo_.gameObj.SetActive(true);
			yield return false;
			
			PlayAnimation(mgo_, _skip ? _kAnimationOn : _kAnimationIn);
			yield return false;
			
			while (IsAnimationWait())
			{
				yield return false;
			}
			
			mgo_.gameObj.transform.GetChild(0).GetComponent<Animator>().playAnimation(next_ ? Util.AnimationKey.kLoop : Util.AnimationKey.kOn);
			
			yield return true;
		}
		
		void MoveNext(String name_)
		{
			menuCommon.subSceneChange(name_, true, true);
		}
		
		/// <summary>
		/// Ignored while _isClick is set. It fills the share template with song title, difficulty,
		/// score, total rank (null read as 0) and live type, then hands it to ShareManager.
		/// </summary>
		void ClickShareBtn()
		{
			if (_isClick)
			{
				return;
			}
			
			String message = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Twitter_Result_01);
			message = message.replaceMulti(new String[]
			{
				global::Common.RapData.ResultRapData.data.musicTitle,
				Util.getDiffcultyName(global::Common.RapData.ResultRapData.data.difficulty),
				global::Common.RapData.ResultRapData.data.getScore.padInt2Str(),
				Util.getRankString(global::Common.RapData.ResultRapData.data.totalRank ?? 0),
				Util.getLiveTypeName(global::Common.RapData.ResultRapData.data.liveKind)
			});
			
			PrideRia.Sys.Log(message);
			
			ShareManager.inGameResultShare(message, null);
		}
		
		/// <summary>
		/// Ignored while a page is starting or leaving. Otherwise it asks the current page to
		/// destruct; that page's update then waits for the Out animations before moving on.
		/// </summary>
		void ClickNext()
		{
			if (_isClick)
			{
				return;
			}
			
			ResidentCueManager.clickPlay();
			
			_interfaceList[_interfaceIdx].destruct();
		}
		
		/// <summary>
		/// First page: rolls the five judgement counts, the score and the combo, then reveals the
		/// score, combo and total rank medals. Rows that set a new record get a blinking marker.
		/// </summary>
		class ResultScore : ResultSC
		{
			const Int32 _kScoreCommonIdx = 5;
			
			/// <summary>
			/// Nine digit sprites; rolls use an exclusive upper bound of 999,999,999, so they never
			/// need a tenth digit.
			/// </summary>
			const Int32 _kScoreNumLimit = 9;
			
			const Int32 _kScoreComboTextLimit = 3;
			
			MenuGameObject _mgoSocMusic;
			
			eAct _act;
			
			UIWidget _blinkWidget;
			
			IEnumerator<bool> _rator;
			
			UILabel[] _lblNormalList;
			
			UILabel _lblHighSocre;
			
			UILabel[] _lblComboList;
			
			UISprite[] _spriteScore;
			
			strCoins _structScore;
			
			strCoins _structCombo;
			
			strCoins _structTotal;
			
			/// <summary>
			/// Rows whose record marker still waits off screen; update moves each one back once its
			/// widget alpha reaches 1.
			/// </summary>
			List<strCoins> _blinkList;
			
			/// <summary>
			/// Builds the score panel: jacket texture, difficulty icon (difficulty - 1) and level
			/// marks. For example difficultyRank 7 shows LvMark01 to LvMark07 out of ten. All
			/// numbers start blank or hidden until RatorSetValue fills them.
			/// </summary>
			public override void awake()
			{
				_mgoSocMusic = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_SocScore")), main._animList);
				
				_mgoSocMusic.gameObj.getChildComp<UITexture>("Ctrl_Jacket/Img_Jacket").mainTexture = ResourceManager.load2(global::Common.RapData.ResultRapData.data.jacketFileName).LoadAsset(global::Common.RapData.ResultRapData.data.jacketFileName, typeof(Texture)) as Texture;
				
				GameObject socIconObj = null;
				
				socIconObj = _mgoSocMusic.gameObj.getChild("Ctrl_IconLv");
				socIconObj.getChildComp<UISprite>("IconLv").spriteName = "Result_IconLv_" + (global::Common.RapData.ResultRapData.data.difficulty - 1).padInt2Str();
				
				for (Int32 i = 1 ; i <= 10 ; ++i)
				{
					socIconObj.getChild("Ctrl_LvMark/LvMark" + i.padInt2Str(2)).SetActive(i <= global::Common.RapData.ResultRapData.data.difficultyRank);
				}
				
				// Labels for perfect, great, good, bad and miss, in the same order as the list in
				// RatorSetValue.
				_lblNormalList = new UILabel[5];
				
				for (Int32 i = 1 ; i <= 5 ; ++i)
				{
					_lblNormalList[i - 1] = _mgoSocMusic.gameObj.getChildComp<UILabel>("Ctrl_Score" + i.padInt2Str() + "/Label_Num");
					_lblNormalList[i - 1].text = string.Empty;
				}
				
				_spriteScore = new UISprite[_kScoreNumLimit];
				String parentName = "Ctrl_Score6";
				
				for (Int32 i = 1 ; i <= _kScoreNumLimit ; ++i)
				{
					_spriteScore[i - 1] = _mgoSocMusic.gameObj.getChildComp<UISprite>(parentName + "/Num_Score/Num_" + i.padInt2Str(2));
					_spriteScore[i - 1].gameObject.SetActive(false);
				}
				
				_lblHighSocre = _mgoSocMusic.gameObj.getChildComp<UILabel>(parentName + "/Label_HScoreNum");
				_lblHighSocre.text = string.Empty;
				
				// Builds one row's medal data: the rank sprite (null rank read as 0, icon set for
				// the total row), the medal icon and the record marker. The marker's animator is
				// disabled and the marker moved off screen, with its real position kept for
				// restoring.
				Func<GameObject, Int32?, Boolean, strCoins> calcCoins = delegate(GameObject obj_, Int32? rank_, Boolean total_)
				{
					strCoins ret = new strCoins();
					
					var rank = rank_ ?? 0;
					
					ret.mgoRank = Util.getMenuGameObject(obj_.getChild("Ctrl_Rank"), main._animList);
					ret.mgoCoin = Util.getMenuGameObject(obj_.getChild("Ctrl_Medal"), main._animList);
					
					var rankName = total_ ? "Result_IconRank_" : "Result_TxtRank_";
					ret.mgoRank.gameObj.getChildComp<UISprite>("Rank").spriteName = rankName + rank;
					ret.mgoCoin.gameObj.getChildComp<UISprite>("Icon").spriteName = "Result_IconRank2_" + rank;
					ret.blink = obj_.getChildComp<Animator>("Ctrl_Record");
					ret.blink.enabled = false;
					ret.blinkPosition = ret.blink.gameObject.transform.localPosition;
					ret.blink.gameObject.transform.localPosition = new Vector3(ret.blinkPosition.x + _kBlinkPosition, ret.blinkPosition.y, ret.blinkPosition.z);
					
					return ret;
				};
				
				// Combo row labels (current, maximum, slash), hidden until the combo stage.
				String parentName2 = "Ctrl_Score7";
				_lblComboList = new UILabel[3];
				String[] lblComboNameList = {
					"Label_ComboNum1",
					"Label_ComboNum2",
					"LabelS_Slash"
				};
				for (int i = 0; i < 3; i++)
				{
					_lblComboList[i] = _mgoSocMusic.gameObj.getChildComp<UILabel>(parentName2 + "/" + lblComboNameList[i]);
					_lblComboList[i].gameObject.SetActive(false);
				}
				
				_structScore = calcCoins(_mgoSocMusic.gameObj.getChild(parentName), global::Common.RapData.ResultRapData.data.scoreRank, false);
				_structCombo = calcCoins(_mgoSocMusic.gameObj.getChild(parentName2), global::Common.RapData.ResultRapData.data.comboRank, false);
				_structTotal = calcCoins(_mgoSocMusic.gameObj.getChild("Ctrl_Score8"), global::Common.RapData.ResultRapData.data.totalRank, true);
				
				_blinkList = new List<strCoins>();
			}
			
			/// <summary>
			/// Plays In on the title, song and character panels, prepares the reward window and the
			/// next button, and prepares the maniac reward window only when flagged. base.init runs
			/// last, setting kInitEnd and blocking clicks.
			/// </summary>
			public override void init()
			{
				SetInDefaultAnimation();
				
				_rator = RatorSetValue();
				
				main.getWindow().initRewardWindow();
				
				main.InitNextIcons(true);
				
				if (global::Common.RapData.ResultRapData.data.isManiacReward)
				{
					main.getWindow().initManiacReward();
				}
				
				base.init();
			}
			
			/// <summary>
			/// The do-while reruns the whole state switch in the same frame while _skip stays true,
			/// so one tap can pass several states at once; kWait, kDestruct and the reward states
			/// clear _skip to end the frame.
			/// </summary>
			public override void update()
			{
				do
				{
					// Record markers whose widget alpha reached 1 are moved back to their saved
					// position and dropped from the list.
					for (Int32 i = 0 ; i < _blinkList.Count ; ++i) {
						if (_blinkList[i].blink.GetComponent<UIWidget>().alpha == 1.0f) {
							_blinkList[i].blink.gameObject.transform.localPosition = _blinkList[i].blinkPosition;
							_blinkList.RemoveAt(i);
						}
					}
					
					switch (_step)
					{
					// Waits for the shared panels' In animations. After a skip they are replayed
					// with On so they end in their final pose before this panel comes in.
					case eStep.kInitEnd:
						if (!main.IsAnimationWait())
						{
							if (main._skip)
							{
								SetInDefaultAnimation();
							}
							
							main.PlayAnimation(_mgoSocMusic, GetInAnimation());
							_step = eStep.kUpdate;
							_act = eAct.kInWait;
						}
						break;
					case eStep.kUpdate:
						InnerUpdate();
						break;
					// Idle state: clicks are accepted again and the page waits for ClickNext.
					case eStep.kWait:
						main._isClick = false;
						main._skip = false;
						break;
					// Waits for the Out animations started by destruct, then starts the next page
					// before destroying this panel.
					case eStep.kDestruct:
						main._skip = false;
						if (main.isAllAnmEnd())
						{
							main.SetNextInterface();
							
							_step = eStep.kWait;
							
							GameObject[] delObjs =
							{
								_mgoSocMusic.gameObj
							};
							
							DestroyObjectList(delObjs);
						}
						break;
					default:
						break;
					}
				} while(main._skip);
			}
			
			/// <summary>
			/// Plays Out on the score panel and the next button; kDestruct waits for these.
			/// </summary>
			public override void destruct() 
			{
				main.PlayAnimation(_mgoSocMusic, "Out");
				main.PlayAnimation(main._mgoResultNext, "Out");
				
				base.destruct();
			}
			
			/// <summary>
			/// After the panel arrives, the three record markers start looping. The count-up
			/// enumerator then runs one step per call. When it finishes, the rank reward window
			/// runs if there are items, otherwise the maniac window if flagged, otherwise the next
			/// prompt.
			/// </summary>
			void InnerUpdate()
			{
				switch (_act)
				{
				case eAct.kInWait:
					if(!main.IsAnimationWait())
					{
						if(main._skip)
						{
							main.PlayAnimation(_mgoSocMusic, GetInAnimation());
						}
						strCoins[] objs =
						{
							_structScore,
							_structCombo,
							_structTotal
						};
						
						for(Int32 i = 0 ;i < objs.Length ;i++)
						{
							objs[i].blink.playAnimation(Util.AnimationKey.kLoop);
							objs[i].blink.enabled = true;
						}
						
						_act = eAct.kDisplay;
					}
					break;
				case eAct.kDisplay:
					// RatorSetValue only yields true at its very end, so Current stays false until
					// every row is done.
					_rator.MoveNext();
					if(_rator.Current)
					{
						if (global::Common.RapData.ResultRapData.data.rankRewardWindowItem.Count > 0)
						{
							_act = eAct.kReward;
						}
						else if (global::Common.RapData.ResultRapData.data.isManiacReward)
						{
							_act = eAct.kRewardManiac;
						}
						else
						{
							_act = eAct.kNext;
						}
					}
					break;
				case eAct.kReward:
					// Clearing _skip keeps the same tap from dismissing the window within this
					// frame's loop.
					main._skip = false;
					if (main.getWindow().execRewardWindow())
					{
						_act = eAct.kNext;
					}
					break;
				case eAct.kRewardManiac:
					main._skip = false;
					if (main.getWindow().execRewardManiacWindow())
					{
						_act = eAct.kNext;
					}
					break;
				case eAct.kNext:
					main._rator.MoveNext();
					if(main._rator.Current)
					{
						_step = eStep.kWait;
					}
					break;
				}
			}
			
			/// <summary>
			/// Shared panels enter with In, or On when skipping.
			/// </summary>
			void SetInDefaultAnimation()
			{
				main.PlayAnimation(main._mgoResultLeftTitle, GetInAnimation());
				main.PlayAnimation(main._mgoResultRightSocMusic, GetInAnimation());
				main.PlayAnimation(main._mgoResultMainChar, GetInAnimation());
			}
			
			/// <summary>
			/// Order is five judgement counts, score, score medal, combo, combo medal, total medal.
			/// Each roll plays a sound unless skipping, starts the stopwatch, shows random digits
			/// until IsTimeWait ends, then shows the real value and resets the watch. On a skip
			/// frame the rolls do not yield, so one step can finish every roll up to the next medal
			/// animation.
			/// </summary>
			IEnumerator<bool> RatorSetValue()
			{
				IEnumerator<bool> ratorConis = null;
				
				Int32 from = 0;
				// Exclusive upper bound, so judgement rolls show 0 to 998.
				Int32 toDefault = 999;
				
				Int32[] list =
				{
					global::Common.RapData.ResultRapData.data.perfect,
					global::Common.RapData.ResultRapData.data.great,
					global::Common.RapData.ResultRapData.data.good,
					global::Common.RapData.ResultRapData.data.bad,
					global::Common.RapData.ResultRapData.data.miss
				};
				
				// Digit sprite names for 0 to 9, indexed by Util.numVisibled when it draws the
				// score.
				String[] spriteNameList = new String[10];
				
				for (int i = 0 ; i <= 9 ; i++)
				{
					spriteNameList[i] = "Result_Num_" + i.padInt2Str();
				}
				
				for (int i = 0, max = list.Length ; i < max ; i++)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay(_kSEUp);
					}
					
					main._watch.Start();
					while(main.IsTimeWait())
					{
						_lblNormalList[i].text = main._rdm.Next(from, toDefault).padInt2Str();
						
						if (!main._skip)
						{
							yield return false;
						}
					}
					
					_lblNormalList[i].text = list[i].padInt2Str();
					
					main.watchReset();
					
					ResidentCueManager.commonSeStop();
					if (!main._skip)
					{
						yield return false;
					}
				}
				
				//score
				_lblHighSocre.text = global::Common.RapData.ResultRapData.data.highScoreBefore.padInt2Str();

				// Score rolls use up to nine digits.
				toDefault = 999999999;
				
				if(!main._skip)
				{
					ResidentCueManager.commonSePlay(_kSEUp);
				}
				
				main._watch.Start();
				while(main.IsTimeWait())
				{
					Util.numVisibled(main._rdm.Next(from, toDefault), 9, ref spriteNameList, ref _spriteScore);
					
					
					if (!main._skip)
					{
						yield return false;
					}
				}

				main.watchReset();
				
				ResidentCueManager.commonSeStop();
				
				Util.numVisibled(global::Common.RapData.ResultRapData.data.getScore, 9, ref spriteNameList, ref _spriteScore);
				
				ratorConis = RatorCoinsAnimation(_structScore);
				
				// A score above the previous high score plays the record sound unless skipping,
				// and queues the row's marker to come back.
				if (global::Common.RapData.ResultRapData.data.getScore > global::Common.RapData.ResultRapData.data.highScoreBefore)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay(_kSENewRecord);
					}
					_blinkList.Add(_structScore);
				}
				
				// Yields false even on the step that finishes the medal, so each medal takes at
				// least one frame.
				do
				{
					ratorConis.MoveNext();
					yield return false;
				}while(!ratorConis.Current);
				
				for (int i = 0, max = _lblComboList.Length ; i < max ; i++)
				{
					_lblComboList[i].gameObject.SetActive(true);
				}
				
				//combo
				
				var comobMax = global::Common.RapData.ResultRapData.data.perfect + global::Common.RapData.ResultRapData.data.great +
					global::Common.RapData.ResultRapData.data.good + global::Common.RapData.ResultRapData.data.bad +
						global::Common.RapData.ResultRapData.data.miss;
				
				// The maximum shown is the sum of all five judgements; a max combo equal to it
				// queues the combo record marker.
				_lblComboList[1].text = comobMax.padInt2Str();
				
				toDefault = 9999;
				
				if(!main._skip)
				{
					ResidentCueManager.commonSePlay(_kSEUp);
				}
				
				main._watch.Start();
				while(main.IsTimeWait())
				{
					_lblComboList[0].text = main._rdm.Next(from, toDefault).padInt2Str();

					if (!main._skip)
					{
						yield return false;
					}
				}

				main.watchReset();
				ResidentCueManager.commonSeStop();
				
				_lblComboList[0].text = global::Common.RapData.ResultRapData.data.maxCombo.padInt2Str();
				
				if (global::Common.RapData.ResultRapData.data.maxCombo == comobMax)
				{
					_blinkList.Add(_structCombo);
				}
				
				ratorConis = RatorCoinsAnimation(_structCombo);
				
				do
				{
					ratorConis.MoveNext();
					yield return false;
				}while(!ratorConis.Current);
				
				//total
				
				ratorConis = RatorCoinsAnimation(_structTotal);

				// Lifted comparison on nullable ranks: if either side is null it is false and no
				// marker is queued.
				if (global::Common.RapData.ResultRapData.data.totalRank >
					global::Common.RapData.ResultRapData.data.maxTotalRank)
				{
					_blinkList.Add(_structTotal);
				}
				
				do
				{
					ratorConis.MoveNext();
					yield return false;
				}while(!ratorConis.Current);
				
				yield return true;
			}
			
			/// <summary>
			/// Brings in the rank sprite, waits for it, then plays the medal's InOut (Off when
			/// skipping), waits again and yields true.
			/// </summary>
			IEnumerator<bool> RatorCoinsAnimation(strCoins coins_)
			{
				main.PlayAnimation(coins_.mgoRank, GetInAnimation());
				
				if(!main._skip)
				{
					ResidentCueManager.menuSePlay(_kSEResultUp);
				}
				yield return false;
				while(main.IsAnimationWait())
				{
					yield return false;
				}
				
				main.PlayAnimation(coins_.mgoCoin, GetInOutAnimation());
				yield return false;
				while(main.IsAnimationWait())
				{
					yield return false;
				}
				yield return true;
			}
			
			enum eAct
			{
				kInWait,
				kDisplay,
				kReward,
				kRewardManiac,
				kNext
			}
			
			/// <summary>
			/// Value type: the copies stored in _blinkList still hold the same Animator reference,
			/// so restoring the position moves the real marker.
			/// </summary>
			struct strCoins
			{
				public MenuGameObject mgoRank;
				public MenuGameObject mgoCoin;
				public Animator blink;
				public Vector3 blinkPosition;
			}
		}
		
		/// <summary>
		/// Bingo event page (eventType 4). It shows the sheet, reveals the cells cleared this play
		/// and any newly completed lines, rolls the point values, runs the reward windows, then
		/// moves to the Event scene.
		/// </summary>
		class ResultBingo : ResultSC
		{
			/// <summary>
			/// Cue sheet loaded in awake for the bingo sound and stopped in destruct.
			/// </summary>
			const String _kSECueSheetName = "Sound002_01_003_001";
			
			const String _kSEBingo = "8_2";
			
			eAct _act;
			
			List<UILabel> _lblList;
			
			IEnumerator<bool> _rator;
			
			MenuGameObject _mgoLeft;
			
			Scenes.Event.Event.EventBingoPanelManager _panelManager;
			
			GameObject _bingoObject;
			
			Animator _bingoEfefctAnimator;
			
			List<ResultBingoAnimator> _listAnimator;
			
			List<Animator> _listEffectAnimator;
			
			List<AnimatedAlpha> _listAlpha;
			
			ResutBingoCellsManager _cellsManage;
			
			CueSheet _cuesheet;
			
			/// <summary>
			/// Points of the colour matching the sheet's placeId, shown as the fifth rolled value.
			/// </summary>
			UInt32 _currentMacaron;
			
			/// <summary>
			/// Builds the title, points and sheet panels and finds the seven value labels.
			/// RatorEventResult fills the first six from its value list and the last with the
			/// points to the next reward.
			/// </summary>
			public override void awake()
			{
				SetEventTitleObject();
				
				_mgoRightTitle = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRightTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventBingoTitle")), main._animList);
				
				_mgoEventObject = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventBingo")), main._animList);
				
				_mgoLeft = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorLeft, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventBingoSheet")), main._animList);
				
				_lblList = new List<UILabel>();
				
				var p1 = "Ctrl_BonusPanel";
				var p2 = "Ctrl_ClearPanel";
				var p3 = "Ctrl_BingoPanel";
				var p4 = "Ctrl_GetItemPanel";
				var p5 = "Ctrl_TotalItemPanel1";
				
				var p5Obj = _mgoEventObject.gameObj.getChild(p5);
				var p7Obj = _mgoEventObject.gameObj.getChild("Ctrl_TotalItemPanel3");
				
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>(p1 + "/Bonus_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>(p2 + "/Clear_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>(p3 + "/Bingo_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>(p4 + "/GetItem_Panel/Label_Value"));
				_lblList.Add(p5Obj.getChildComp<UILabel>("Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_TotalItemPanel2/Label_Value"));
				_lblList.Add(p7Obj.getChildComp<UILabel>("Label_Value"));
				
				for (int i = 0 , max = _lblList.Count ; i < max ; i++)
				{
					_lblList[i].text = String.Empty;
				}
				
				// Panel manager for this event id; its card data and panel objects are set a few
				// lines below.
				_panelManager = new Scenes.Event.Event.EventBingoPanelManager(false, global::Common.RapData.ResultRapData.data.bingo.eventId.padUShort2Str());
				
				// Every sheet is hidden first; only the sheet for this placeId is re-enabled.
				var backPanel = _mgoLeft.gameObj.getChild("Link_BingoPanel");
				for (int i = 0 , max = backPanel.transform.childCount ; i < max ; i++)
				{
					backPanel.transform.GetChild(i).gameObject.SetActive(false);
				}
				
				String itemIconName = "MenuCmn_Item";
				
				String nameObject = null;

				// placeId picks the sheet object, the item icon suffix and the matching point
				// count.
				switch (global::Common.RapData.ResultRapData.data.bingo.bingoData.placeId)
				{
				case 1:
					nameObject = "Event_ListBingoPanel1";
					itemIconName += "17";
					_currentMacaron = global::Common.RapData.ResultRapData.data.bingo.macaron.kumacaron_red;
					break;
				case 2:
					nameObject = "Event_ListBingoPanel2";
					itemIconName += "18";
					_currentMacaron = global::Common.RapData.ResultRapData.data.bingo.macaron.kumacaron_yellow;
					break;
				case 3:
					nameObject = "Event_ListBingoPanel3";
					itemIconName += "19";
					_currentMacaron = global::Common.RapData.ResultRapData.data.bingo.macaron.kumacaron_blue;
					break;
				}
				
				var iconList = new String[]{p1, p2, p3, p4, p5};
				
				for (int i = 0 , max = iconList.Length ; i < max ; i++)
				{
					_mgoEventObject.gameObj.getChildComp<UISprite>(iconList[i] + "/Ctrl_Item/Item_Icon").spriteName = itemIconName;
				}
				
				UISprite totalSprite = p7Obj.getChildComp<UISprite>("Ctrl_Item/Item_Icon");
				// The next-reward icon shows only when a next reward exists.
				if (global::Common.RapData.ResultRapData.data.bingo.nextRewardData != null)
				{
					totalSprite.spriteName = "MenuCmn_Item" + global::Common.RapData.ResultRapData.data.bingo.nextRewardData.reward_icon_id.padByte2Str(2);
				}
				else
				{
					totalSprite.gameObject.SetActive(false);
				}
				
				_bingoObject = _mgoLeft.gameObj.getChild("Link_BingoPanel").getChild(nameObject);
				_bingoObject.SetActive(true);
				
				_panelManager.isPanelActive = true;
				_panelManager.isSettingActive = false;
				_panelManager.bingoCardData = global::Common.RapData.ResultRapData.data.bingo.bingoData;
				_panelManager.setBingoPanelData(_mgoLeft.gameObj.getChild("Link_BingoPanel").getChild(nameObject), null);
				
				_panelManager.stepUpFukidashiObject = _mgoLeft.gameObj.getChild("Ctrl_Huki");
				_panelManager.stepupAnimation(global::Common.RapData.ResultRapData.data.bingo.bingoData.stepUp);
				
				//ビンゴチェック
				_cellsManage = new ResutBingoCellsManager(this);
				// The cells manager, created just above, reads the card's cleared flags from
				// before this play; setClearBingoData then adds the cells cleared now and collects
				// the cells of lines completed by this play.
				_cellsManage.setClearBingoData(global::Common.RapData.ResultRapData.data.bingo.clearCells);
				
				_listEffectAnimator = new List<Animator>();
				
				_listAnimator = new List<ResultBingoAnimator>();
				var effect = ResourceManager.load<GameObject>("Data/UI/Event/Event_BingoEffect");
				// One animator set per cell cleared this play. Cell ids are 0-based strings while
				// panel names are 1-based with two digits, so "3" maps to Ctrl_Panel04.
				for (var i = 0 ; i < global::Common.RapData.ResultRapData.data.bingo.clearCells.Length ; i++)
				{
					var numName = (Int32.Parse(global::Common.RapData.ResultRapData.data.bingo.clearCells[i]) + 1).padInt2Str(2);
					
					ResultBingoAnimator anim = new ResultBingoAnimator();
					
					var panel = _bingoObject.getChild("Ctrl_Panel{0}".replaceMulti(new[] {numName}));
					
					anim.icon = panel.getChildComp<Animator>("Ctrl_ClearIcon/Icon");
					anim.jacket = panel.getChild("Ctrl_Jachet");
					anim.theme = panel.getChild("PanelTheme");
					anim.unitLogo = panel.getChild("Ctrl_Unitlogo");
					
					_listAnimator.Add(anim);
				}
				
				_listAlpha = new List<AnimatedAlpha>();
				
				// For each cell in a newly completed line, an effect is added under LinkEf_NN and
				// its cursor is hidden with alpha 0 and its animator disabled until the bingo
				// reveal.
				for (var i = 0 ; i < _cellsManage.bingoPanelList.Count ; i++)
				{
					var numName = (_cellsManage.bingoPanelList[i] + 1).padInt2Str(2);
					
					var panel = _bingoObject.getChild("Ctrl_Panel{0}".replaceMulti(new[] {numName}));
					
					_listEffectAnimator.Add(NGUITools.AddChild(_bingoObject.getChild("Ctrl_LinkBingoEffect").getChild("LinkEf_" + numName), effect).getChildComp<Animator>("Ctrl_Effect"));
					
					var alpha = panel.getChildComp<AnimatedAlpha>("Cursor");
					alpha.alpha = 0.0f;
					_listAlpha.Add(alpha);
					
					alpha.gameObject.GetComponent<Animator>().enabled = false;
				}

				// Bingo message effect under the 3D view, kept inactive until RatorEventResult
				// shows it.
				_bingoEfefctAnimator = NGUITools.AddChild(GameObject.Find(MenuCmnConst.k3DViewPath), Resources.Load<GameObject>("Data/Effect/Bingo/Bingo_Message")).GetComponent<Animator>();
				_bingoEfefctAnimator.gameObject.SetActive(false);
				
				// Values read by the Event scene after this page leaves: result origin, sheet
				// colour and whether the whole card is cleared.
				global::Common.RapData.EventRapData.bingoIsResult = true;
				global::Common.RapData.EventRapData.bingoPlaceId = global::Common.RapData.ResultRapData.data.bingo.bingoData.placeId;
				global::Common.RapData.EventRapData.bingoIsAllEnd = _cellsManage.isAllBingo();
			
				_cuesheet = SoundManager.addCueList(_kSECueSheetName, true, DataManager.seDataPath(_kSECueSheetName));
			}

			/// <summary>
			/// Goes straight to kUpdate, skipping kInitEnd, because RatorEventResult plays its own
			/// In animations. _act starts at its default first value, kRator. The touch-screen
			/// prompt is used instead of the next button.
			/// </summary>
			public override void init()
			{
				_rator = RatorEventResult();
				
				main.InitNextIcons(false);
				
				base.init();
				
				_step = eStep.kUpdate;
			}
			
			/// <summary>
			/// Runs RatorEventResult step by step. The enumerator sets _act itself: kAnimationWait
			/// before waiting on animations, kNext at its end. It is disposed once MoveNext returns
			/// false, and by then _act is kNext, so it is not stepped again.
			/// </summary>
			public override void update()
			{
				do
				{
					switch (_step)
					{
					case eStep.kUpdate:
						switch (_act)
						{
						case eAct.kRator:
							if (!_rator.MoveNext())
							{
								_rator.Dispose();
								_rator = null;
							}
							break;
						case eAct.kAnimationWait:
							if (!main.IsAnimationWait())
							{
								_act = eAct.kRator;
							}
							break;
						// Steps the touch prompt until the enumerator is exhausted, which is one
						// call after it yields true.
						case eAct.kNext:
							if (!main._rator.MoveNext())
							{
								_step = eStep.kWait;
							}
							break;
						default:
							break;
						}
						break;
					case eStep.kWait:
						main._isClick = false;
						main._skip = false;
						break;
					// After the Out animations, sets the Event scene mode to 5 and moves there;
					// this page never calls SetNextInterface.
					case eStep.kDestruct:
						main._skip = false;
						
						if (main.isAllAnmEnd())
						{
							GameObject[] desObjs =
							{
								_mgoRightTitle.gameObj,
								_mgoEventTitle.gameObj,
								_mgoEventObject.gameObj,
								_mgoLeft.gameObj
							};
							
							global::Common.RapData.EventRapData.sceneType = 5;
							main.MoveNext(Scenes.Event.Event.kName);
							
							_step = eStep.kWait;
							DestroyObjectList(desObjs.ToArray());
						}
						break;
					default:
						break;
					}
				} while (main._skip);
			}

			/// <summary>
			/// Plays Out animations and releases the lists, the message effect and the cue sheet;
			/// kDestruct waits for the animations before destroying the panels.
			/// </summary>
			public override void destruct()
			{
				DestructEventObject();
				
				main.PlayAnimation(_mgoLeft, "Out");
				
				_lblList.Clear();
				_lblList = null;
				
				_panelManager = null;
				
				GameObject.Destroy(_bingoEfefctAnimator.gameObject);
				
				_listAnimator.Clear();
				_listAnimator = null;
				
				_listEffectAnimator.Clear();
				_listEffectAnimator = null;
				
				_cellsManage = null;

				_cuesheet.stop();
				_cuesheet = null;
				
				base.destruct();
			}
			
			/// <summary>
			/// Brings in the title and points panels, then the sheet, waiting for animations in
			/// between through kAnimationWait. It then reveals each newly cleared cell, playing the
			/// bingo effects, rolling the values and showing the reward windows, and finally hands
			/// over to the next prompt.
			/// </summary>
			IEnumerator<bool> RatorEventResult()
			{
				var totalMacaron = Scenes.Event.Event.getEventPoint(Util.padByte2Str(4, 1), global::Common.RapData.ResultRapData.data.bingo.eventId.padUShort2Str(1));
				
				main.PlayAnimation(_mgoEventTitle, GetInAnimation());
				main.PlayAnimation(_mgoRightTitle, GetInAnimation());
				main.PlayAnimation(_mgoEventObject, GetInAnimation());
				_act = eAct.kAnimationWait;
				yield return false;
				main.PlayAnimation(_mgoLeft, GetInAnimation());
				_act = eAct.kAnimationWait;
				yield return false;
				
				for (int i = 0, max = _listAnimator.Count ; i < max ; i++)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("17_1");
					}
					
					// Icons jump to On when skipping; the jacket, theme and logo of a cleared cell
					// are hidden.
					_listAnimator[i].icon.playAnimation(main._skip ? Util.AnimationKey.kOn : Util.AnimationKey.kIn);
					_listAnimator[i].jacket.SetActive(false);
					_listAnimator[i].theme.SetActive(false);
					_listAnimator[i].unitLogo.SetActive(false);
					
					if(!main._skip)
					{
						yield return false;
					}
					
					// Without a skip, each cell waits until its icon animation passes one full
					// cycle.
					while (_listAnimator[i].icon.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f && !main._skip)
					{
						yield return false;
					}
				}
				
				// The bingo reveal runs only if this play completed at least one line.
				if (_cellsManage.bingoPanelList.Count > 0)
				{
					for (int i = 0, max = _listEffectAnimator.Count ; i < max ; i++)
					{
						_listEffectAnimator[i].playAnimation(Util.AnimationKey.kLoop);
						_listAlpha[i].alpha = 1.0f;
					}
					
					_bingoEfefctAnimator.gameObject.SetActive(true);
					
					yield return false;
					
					_cuesheet.play(_kSEBingo, true);
					
					// This wait ignores taps. Clearing _skip each frame lets update's do-while
					// end; otherwise it would keep stepping within one frame while the animator
					// cannot advance.
					while (_bingoEfefctAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f)
					{
						main._skip = false;
						yield return false;
					}
					_bingoEfefctAnimator.gameObject.SetActive(false);
				}
				
				var from = 0;
				var toDefault = 999999999;
				
				// Six values for the first six labels: boost, task, bingo, their sum, this
				// colour's points and the event total.
				uint[] valueList =
				{
					global::Common.RapData.ResultRapData.data.bingo.valBoost,
					global::Common.RapData.ResultRapData.data.bingo.valTask,
					global::Common.RapData.ResultRapData.data.bingo.valBingo,
					global::Common.RapData.ResultRapData.data.bingo.valBoost + global::Common.RapData.ResultRapData.data.bingo.valTask + global::Common.RapData.ResultRapData.data.bingo.valBingo,
					_currentMacaron,
					totalMacaron
				};
				
				for (int i = 0, max = valueList.Length ; i < max ; i++)
				{
					var to = toDefault;

					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					
					// The watch is reset before each roll so every roll gets its full 0.5 s.
					main.watchReset();
					main._watch.Start();
					while(main.IsTimeWait())
					{
						_lblList[i].text = main._rdm.Next(from, to).ToString();
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					_lblList[i].text = valueList[i].padUint2Str();
				}

				// "-" when there is no next reward; otherwise the next reward's need_point minus
				// the event total.
				var next = "-";
				if (global::Common.RapData.ResultRapData.data.bingo.nextRewardData != null)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					while(main.IsTimeWait())
					{
						_lblList[_lblList.Count - 1].text = main._rdm.Next(from, toDefault).ToString();
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					next = (global::Common.RapData.ResultRapData.data.bingo.nextRewardData.need_point - totalMacaron).padUint2Str();
				}

				
				_lblList[_lblList.Count - 1].text = next;
				
				EventGetRewardWindow window = main.menuCommon.GetComponent<EventGetRewardWindow>();
				
				// Reward windows for rewards gained this play, then the all-bingo reward with its
				// own text ids; _skip is cleared each frame so a tap does not close them within
				// the same frame.
				if (global::Common.RapData.ResultRapData.data.bingo.getRewardData != null)
				{
					var rewardRator = ratorRewardWindow(window, global::Common.RapData.ResultRapData.data.bingo.getRewardData, EventGetRewardWindow.titleType.kEventBingoReward);
					
					while (rewardRator.MoveNext())
					{
						main._skip = false;
						yield return false;
					}
					rewardRator.Dispose();
				}
				
				if (global::Common.RapData.ResultRapData.data.bingo.allBingoReward != null)
				{
					EventGetRewardWindow.EventGetRewardStringClass lblString = new EventGetRewardWindow.EventGetRewardStringClass();
					lblString.card = LSE.enStr.Event_Event_Bingo_Window_15;
					lblString.coins = LSE.enStr.Event_Event_Bingo_Window_16;
					lblString.friend = LSE.enStr.Event_Event_Bingo_Window_17;
					lblString.other = LSE.enStr.Event_Event_Bingo_Window_18;
					
					var get = Util.GetRewardItemList(window, EventGetRewardWindow.titleType.kEventBingoAllReward, lblString, global::Common.RapData.ResultRapData.data.bingo.allBingoReward);
					while(get.MoveNext())
					{
						main._skip = false;
						yield return false;
					}
					get.Dispose();
				}
				
				_act = eAct.kNext;

				yield break;
			}
			
			/// <summary>
			/// Parts of one cleared cell that the reveal animates or hides.
			/// </summary>
			class ResultBingoAnimator
			{
				public Animator icon { get; set; }
				public GameObject theme { get; set; }
				public GameObject unitLogo { get; set; }
				public GameObject jacket { get; set; }
				
				~ResultBingoAnimator()
				{
				}
			}
			
			/// <summary>
			/// 3x3 cleared-cell grid. Index i maps to row i / 3 and column i % 3, and the eight
			/// patterns cover three rows, three columns and two diagonals. The constructor records
			/// lines already complete; setClearBingoData finds the cells of lines that this play
			/// completed.
			/// </summary>
			class ResutBingoCellsManager
			{
				const Int32 _kPanelCellNum = 3;
				const Int32 _kPanelRowNum = 3;
				const Int32 _kPatternNum = 8;
				
				Result.ResultBingo _main;
				
				bool[][] _bingoCell;
				int[][] _bingoPattern;
				
				List<Int32> _existsBingo;
				List<Int32> _listBingoPanelNum;
				
				public ResutBingoCellsManager(Result.ResultBingo main_)
				{
					_main = main_;
					
					_existsBingo = new List<int>();
					_listBingoPanelNum = new List<int>();
					
					_bingoPattern = new int[_kPatternNum][];
					
					_bingoPattern[0] = new int[]{0,1,2};
					_bingoPattern[1] = new int[]{3,4,5};
					_bingoPattern[2] = new int[]{6,7,8};
					_bingoPattern[3] = new int[]{0,3,6};
					_bingoPattern[4] = new int[]{1,4,7};
					_bingoPattern[5] = new int[]{2,5,8};
					_bingoPattern[6] = new int[]{0,4,8};
					_bingoPattern[7] = new int[]{2,4,6};
					
					bool[] tmp1 = new bool[3];
					bool[] tmp2 = new bool[tmp1.Length];
					bool[] tmp3 = new bool[tmp1.Length];
					_bingoCell = new bool[][] { tmp1, tmp2, tmp3 };
					
					int row = 0;
					int cell = 0;
					
					// Loads the card state before this play from the panel manager, so ResultBingo
					// must set bingoCardData before creating this manager.
					for (int i = 0 ; i < 9 ; i++)
					{
						var data = _main._panelManager.bingoCardData.getData(i);
						GetRowCell(i, out row, out cell);
						
						_bingoCell[row][cell] = data.isClear;
					}
					
					// Records patterns already complete before this play, so they are not counted
					// as new.
					SetBingoCell(false);
				}
				
				/// <summary>
				/// Cell indices 0 to 8 from lines completed by this play, each listed once.
				/// </summary>
				public List<int> bingoPanelList
				{
					get
					{
						return _listBingoPanelNum;
					}
				}
				
				/// <summary>
				/// Marks each cleared index and collects the new lines; Int32.Parse throws
				/// FormatException for a non-numeric id.
				/// </summary>
				public void setClearBingoData(String[] data_)
				{
					int row = 0;
					int cell = 0;
					
					for (int i = 0, max = data_.Length ; i < max ; i++)
					{
						GetRowCell(Int32.Parse(data_[i]), out row, out cell);
						
						_bingoCell[row][cell] = true;
					}
					
					SetBingoCell(true);
				}
				
				/// <summary>
				/// True only when all nine cells are set; it stops at the first uncleared cell.
				/// </summary>
				public Boolean isAllBingo()
				{
					Boolean isClear = false;
					
					int row = 0;
					int cell = 0;
					
					for (int i = 0 ; i < 9 ; i++)
					{
						var data = _main._panelManager.bingoCardData.getData(i);
						
						GetRowCell(i, out row, out cell);
						
						if (!_bingoCell[row][cell])
						{
							isClear = false;
							break;
						}
						
						isClear = true;
					}
					
					return isClear;
				}
				
				/// <summary>
				/// For example index 7 gives column 1 and row 2.
				/// </summary>
				void GetRowCell(Int32 val_, out Int32 row_, out Int32 cell_)
				{
					cell_ = val_ % _kPanelCellNum;
					
					row_ = val_ / _kPanelRowNum;
				}
				
				/// <summary>
				/// A pattern counts only if all three of its cells are set. With after_ false,
				/// complete pattern numbers are recorded. With after_ true, cells of complete
				/// patterns not recorded earlier are collected without duplicates: if 0 was cleared
				/// before and 4 and 8 now, diagonal {0,4,8} adds cells 0, 4 and 8.
				/// </summary>
				void SetBingoCell(Boolean after_)
				{
					int row = 0;
					int cell = 0;
					
					Boolean isBingo = false;
					
					for (int i = 0 ; i < _kPatternNum ; i++)
					{
						isBingo = false;
						
						for (int j = 0, max = _bingoPattern[i].Length ; j < max ; j++)
						{
							GetRowCell(_bingoPattern[i][j], out row, out cell);
							
							if (!_bingoCell[row][cell])
							{
								isBingo = false;
								break;
							}
							
							isBingo = true;
						}
						
						if (isBingo)
						{
							if (!after_)
							{
								_existsBingo.Add(i);
							}
							else
							{
								if (!_existsBingo.Contains(i))
								{
									for (int j = 0, max = _bingoPattern[i].Length ; j < max ; j++)
									{
										if (!_listBingoPanelNum.Contains(_bingoPattern[i][j]))
										{
											_listBingoPanelNum.Add(_bingoPattern[i][j]);
										}
									}
								}
							}
						}
					}
				}
				
				~ResutBingoCellsManager()
				{
					
				}
			}
			
			private enum eAct
			{
				kRator,
				kAnimationWait,
				kNext,
				kNone
			}
		}
		
		/// <summary>
		/// Second page: counts the gained experience down into the rank gauge, with a rank-up
		/// effect and an unlock belt each time a rank fills, then counts up coins, brings in the
		/// member cards and shows the remaining belts and windows.
		/// </summary>
		class ResultExp : ResultSC
		{
			/// <summary>
			/// Seconds the experience count-down runs in total.
			/// </summary>
			const Double _kGageWaitTime = 2.0;
			
			const Double _kCoinWaitTime = 2.0;
			
			const Int32 _kRankNumDigit = 3;
			
			const Int32 _kCoinMemberNum = 3;
			
			const String _kRankNumSpriteName = "Result_NumRank_";
			
			MenuGameObject _mgoGet;
			
			MenuGameObject[] _mgoMemberCoin;
			
			eAct _act;
			
			IEnumerator<bool> _rator;
			
			GameObject _objectParticle;
			
			SpriteStduioManager _ssRankUp;
			
			UILabel _lblExpNum;
			
			UILabel _lblNextNum;
			
			UILabel _lblCoinNum;
			
			UISprite _spriteExpGauge;
			
			UILabel _lblRankNum;
			
			/// <summary>
			/// Gained experience; the displayed count falls from it.
			/// </summary>
			Int32 _expDispNum;
			
			/// <summary>
			/// Experience already inside the current rank; set to 0 after each rank-up.
			/// </summary>
			Int64 _expCurrentExp;
			
			/// <summary>
			/// Experience drained per second: gained / 2.0, so 500 gained drains at 250 per second.
			/// </summary>
			Int32 _expMinus;
			
			/// <summary>
			/// Index into expNextRankTable, which holds the experience each successive rank needs,
			/// starting from the current one.
			/// </summary>
			Int32 _expTableIndex;
			
			/// <summary>
			/// Lowest value the displayed count may reach while the current rank is filling. For
			/// example gained 500, current 100, table[0] 300: the limit is 500 - 200 = 300, the
			/// part left over after the rank-up. It is clamped at 0 when the gain does not fill the
			/// rank.
			/// </summary>
			Int64 _expDispLimit;
			
			/// <summary>
			/// Rank 9999 is treated as the top: experience shows 0, next shows "-" and the gauge is
			/// full, with no count-down state prepared. Otherwise next starts as table[0] minus
			/// current and the gauge as current over table[0].
			/// </summary>
			public override void awake()
			{
				_mgoGet = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_Get1")), main._animList);
				
				GameObject expObj = _mgoGet.gameObj.getChild("Ctrl_Exp");
				
				Func<String, String, UILabel> createComp = delegate(String path_, String val_)
				{
					UILabel ret = _mgoGet.gameObj.getChildComp<UILabel>(path_);
					ret.text = val_;
					
					return ret;
				};

				String expNum = String.Empty;
				String nextNum = String.Empty;
				Single gauge = 0.0f;
				
				if (global::Common.RapData.ResultRapData.data.expPastRank == 9999)
				{
					expNum = "0";
					nextNum = "-";
					gauge = 1.0f;
				}
				else
				{
					_expTableIndex = 0;
					
					var totalExp = (Int64)global::Common.RapData.ResultRapData.data.expNextRankTable[_expTableIndex];
					var current = (Int64)global::Common.RapData.ResultRapData.data.expCurrentExp;
					
					expNum = global::Common.RapData.ResultRapData.data.expGetExp.padInt2Str();
					nextNum = (totalExp - current).ToString();
					gauge = Util.calcFillAmount(current, totalExp);
					
					_expDispNum = global::Common.RapData.ResultRapData.data.expGetExp;
					_expCurrentExp = (Int64)global::Common.RapData.ResultRapData.data.expCurrentExp;
					_expMinus = (Int32)(global::Common.RapData.ResultRapData.data.expGetExp / _kGageWaitTime);
					
					_expDispLimit = (_expDispNum - (global::Common.RapData.ResultRapData.data.expNextRankTable[0] - _expCurrentExp));
					_expDispLimit = _expDispLimit >= 0L ? _expDispLimit : 0L;
				}
				
				_lblRankNum = createComp(expObj.name + "/Num_Rank/Label_RankNo", global::Common.RapData.ResultRapData.data.expPastRank.padInt2Str());
				
				// Rank-up particle effect and its player, played once per rank gained.
				_objectParticle = NGUITools.AddChild(GameObject.Find(MenuCmnConst.k3DViewPath), Resources.Load<GameObject>("Data/SS/Result/Result_Rankup/Result_Rankup/Prefab/Result_Rankup"));
				
				_ssRankUp = new SpriteStduioManager(_objectParticle);
				_ssRankUp.addParticle(_objectParticle.getChild("Rankup_Particle"));
				_ssRankUp.addParticle(_objectParticle.getChild("Rankup_Particle_kirakira"));
				
				_lblExpNum = createComp(expObj.name + "/Label_ExpNum", expNum);
				_lblNextNum = createComp(expObj.name + "/Label_NextNum", nextNum);
				_lblCoinNum = createComp("Ctrl_Coin/Label_CoinNum", "0");
				
				_spriteExpGauge = Util.getChildComp<UISprite>(expObj, "PanelGage/Gage");
				_spriteExpGauge.fillAmount = gauge;
				
				createComp = null;
				
				// Per member: index 0 is the character id, 1 the variation, 2 the frame type, 3
				// the back panel index; null entries are read as 0.
				var favoRankUpData = new Int32?[][]
				{
					global::Common.RapData.ResultRapData.data.expMemberScore,
					global::Common.RapData.ResultRapData.data.expMemberCombo,
					global::Common.RapData.ResultRapData.data.expMemberTotal
				};

				_mgoMemberCoin = new MenuGameObject[3];
				
				for (Int32 i = 0 ; i < 3 ; i++)
				{
					_mgoMemberCoin[i] = Util.getMenuGameObject(_mgoGet.gameObj.getChild("Ctrl_Member/Ctrl_PanelChr/Ctrl_PanelChr" + (i + 1).padInt2Str()), main._animList);
					
					var tmpObj = _mgoMemberCoin[i].gameObj;
					var favoRankUp = favoRankUpData[i][0] ?? 0;
					var chrIDStr = ConstManager.kCard01Name + Util.concatChrId((UInt16)favoRankUp, favoRankUpData[i][1] ?? 0);
					var iconObj = tmpObj.getChild("Link_Chr/CardIcon_Base");
					
					iconObj.getChildComp<UITexture>("Img_Chr").mainTexture = ResourceManager.load2(chrIDStr).LoadAsset(chrIDStr, typeof(Texture)) as Texture;
					iconObj.getChildComp<UISprite>("Frame").spriteName = _kCardIconFrame + (favoRankUpData[i][2] ?? 0).padInt2Str();
					
					tmpObj.getChildComp<UISprite>("Ctrl_Panel/Panel").spriteName = "Result_ChrBack" + (favoRankUpData[i][3] ?? 0).padInt2Str();
				}
				
				var anim = expObj.getChildComp<Animator>("LabelS_ExpUp");
				// The experience-up label shows only for ranks that DataManager marks as boosted.
				if (DataManager.isExpBoostRank((UInt16)global::Common.RapData.ResultRapData.data.expPastRank))
				{
					anim.gameObject.SetActive(true);
					anim.playAnimation(Util.AnimationKey.kOn);
				}
			}
			
			/// <summary>
			/// Builds the display enumerator, prepares the window controller for overExec, and
			/// selects the next button as this page's prompt.
			/// </summary>
			public override void init()
			{
				_rator = RatorDisplay();
				
				_windowCtrl.overInit();
				
				main.InitNextIcons(true);
				
				base.init();
			}
			
			/// <summary>
			/// Unlike the score page, kInitEnd does not wait for earlier animations; the panel
			/// starts In at once.
			/// </summary>
			public override void update()
			{
				do
				{
					switch (_step)
					{
					case eStep.kInitEnd:
						main.PlayAnimation(_mgoGet, GetInAnimation());
						
						_step = eStep.kUpdate;
						_act = eAct.kInWait;
						break;
					case eStep.kUpdate:
						InnerUpdate();
						break;
					case eStep.kWait:
						main._skip = false;
						main._isClick = false;
						break;
					// Waits for Out, starts the next page, then destroys this panel and the
					// particle object.
					case eStep.kDestruct:
						main._skip = false;
						if (main.isAllAnmEnd())
						{
							main.SetNextInterface();
							
							_step = eStep.kWait;
							
							GameObject[] delObjs =
							{
								_mgoGet.gameObj,
								_objectParticle
							};
							DestroyObjectList(delObjs);
						}
						break;
					}
				}while(main._skip);
			}

			/// <summary>
			/// Plays Out on the panel and the next button for kDestruct to wait on.
			/// </summary>
			public override void destruct()
			{
				main.PlayAnimation(_mgoGet, "Out");
				main.PlayAnimation(main._mgoResultNext, "Out");
				
				base.destruct();
			}
			
			void InnerUpdate()
			{
				switch (_act)
				{
				case eAct.kInWait:
					if(!main.IsAnimationWait())
					{
						if (main._skip)
						{
							main.PlayAnimation(_mgoGet, GetInAnimation());
						}
						
						_act = eAct.kDisplay;
					}
					break;
				case eAct.kDisplay:
					_rator.MoveNext();
					
					if(_rator.Current)
					{
						_act = eAct.kNext;
					}
					break;
					
				case eAct.kReward:

					break;
					
				case eAct.kNext:
					main._rator.MoveNext();
					if(main._rator.Current)
					{
						_step = eStep.kWait;
					}
					break;
				}
			}
			
			/// <summary>
			/// Runs once per frame. The count-down is skipped entirely at rank 9999. Each coin,
			/// card and belt step follows in sequence, and the enumerator yields true only after
			/// the final window finishes.
			/// </summary>
			IEnumerator<bool> RatorDisplay()
			{
				var beltEnd = false;
				
				if (global::Common.RapData.ResultRapData.data.expPastRank != 9999)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay(_kSEResultUp);
					}
					
					Boolean rankEnd = false;
					Boolean breaking = false;
					Int32 rank = global::Common.RapData.ResultRapData.data.expPastRank;
					Int32 beforeMinus = 0;
					Double skipTimePlus = 0d;
					
					main._watch.Start();
					while (!breaking)
					{
						var totalExp = (Int64)global::Common.RapData.ResultRapData.data.expNextRankTable[_expTableIndex];
						// Elapsed time plus any time added by skipping.
						var time = main._watch.Elapsed.TotalSeconds + skipTimePlus;
						
						Int32 minus = 0;
						Int64 dispExp = 0L;
						Int64 dispNext = 0L;
						
						// A skip shifts skipTimePlus by diff - time so the next frame's time
						// becomes about diff, the moment the count reaches the limit. In the else
						// branch the count shows the limit with 0 left, which reads as a rank-up
						// when the limit is above 0.
						if (main._skip)
						{
							Double diff = (Double)(_expDispNum - _expDispLimit) / (Double)_expMinus;
							skipTimePlus += diff - time;
							
							if (skipTimePlus >= time)
							{
								dispExp = 0L;
							}
							else
							{
								dispExp = _expDispLimit;
								dispNext = 0L;
								minus = (Int32)(_expMinus * diff);
							}
						}
						else
						{
							// Without a skip: count = gained - drained, and remaining = rank need
							// - current - drained since the last rank-up. For example gained 500,
							// current 100, table [300, 400]: at 0.8 s drained is 200, the count
							// reads 300 and the remaining reads 0.
							minus = (Int32)(_expMinus * time);
							dispExp = _expDispNum - minus;
							dispNext = totalExp - _expCurrentExp - (minus - beforeMinus);
							
							if (dispExp <= _expDispLimit)
							{
								dispExp = _expDispLimit;
								dispNext = dispNext > 0L ? dispNext : 0L;
							}
						}
						
						Boolean rankUp = false;
						
						// Stops after two seconds in total, including time added by skipping.
						breaking = time >= _kGageWaitTime;
						if (breaking || dispNext <= 0L || dispExp <= 0L)
						{
							// Remaining at 0 with experience still left is a rank-up. The watch
							// stops, and beforeMinus keeps the amount drained so far so the next
							// rank's remaining starts from its full table entry. With no further
							// table entry the last rank is reached.
							if (dispNext <= 0L && dispExp > 0L)
							{
								main._watch.Stop();
								
								beforeMinus = minus;
								
								if (global::Common.RapData.ResultRapData.data.expNextRankTable.Length > _expTableIndex + 1)
								{
									dispNext = global::Common.RapData.ResultRapData.data.expNextRankTable[_expTableIndex + 1];
									totalExp = dispNext;
									dispExp = _expDispLimit;
								}
								else
								{
									dispNext = 1L;
									totalExp = 1L;
									rankEnd = true;
									dispExp = 0L;
								}
								
								rankUp = true;
							}
							else
							{
								// Final frame: the count shows 0 and the remaining is computed
								// exactly. It is the sum of table[0..index] minus (current +
								// gained). In the example, 700 - 600 = 100. Exactly 0 means the
								// gain ended on a rank boundary and counts as one more rank-up.
								ResidentCueManager.commonSeStop();
								
								dispExp = 0L;
								
								Int64 total = 0L;
								for (Int32 i = 0 ; i <= _expTableIndex ; i++)
								{
									total += global::Common.RapData.ResultRapData.data.expNextRankTable[i];
								}
								
								dispNext = total - (global::Common.RapData.ResultRapData.data.expCurrentExp + _expDispNum);
								
								if (dispNext == 0L)
								{
									rankEnd = true;
									
									rankUp = true;
									
									if (global::Common.RapData.ResultRapData.data.expNextRankTable.Length > _expTableIndex + 1)
									{
										dispNext = global::Common.RapData.ResultRapData.data.expNextRankTable[_expTableIndex + 1];
										totalExp = dispNext;
									}
								}
							}
						}
						
						_lblExpNum.text = dispExp.ToString();
						_lblNextNum.text = dispNext.ToString();
						// The gauge shows the part already filled, one minus remaining over need.
						_spriteExpGauge.fillAmount = 1.0f - Util.calcFillAmount(dispNext, totalExp);
						
						if (rankUp)
						{
							// The rank shown goes up by one; reaching 9999 shows the top-rank
							// display and ends the loop after this rank-up.
							_lblRankNum.text = (rank = rank + 1).padInt2Str();

							if (rank == 9999)
							{
								_lblExpNum.text = "0";
								_lblNextNum.text = "-";
								_spriteExpGauge.fillAmount = 1.0f;
								breaking = true;
							}
							
							ResidentCueManager.commonSeStop();
							
							_ssRankUp.play(false, true);
							
							ResidentCueManager.menuSePlay(_kSEMenuRankUp);
							
							// Waits for the particles to end. _skip is cleared every frame so a
							// tap cannot shorten it and update's do-while ends each frame.
							while (!_ssRankUp.isPlayEnd)
							{
								main._skip = false;
								yield return false;
							}
							
							_ssRankUp.reset();

							Action act = delegate()
							{
								beltEnd = true;
							};
							
							// Shows the unlock belt text for the new rank and waits until its
							// close callback sets beltEnd.
							WindowManager.belt1LineScrollOpen(_kBeltWindowKey, global::Common.RapData.ResultRapData.data.rankUpOpen[rank], act);
							
							while (!beltEnd)
							{
								main._skip = false;
								yield return false;
							}
							beltEnd = false;

							// Moves to the next table entry and recomputes the limit, subtracting
							// every table entry after the first that has been filled. In the
							// example, index 1 gives 500 - 200 - 400 = -100, clamped to 0.
							if (!rankEnd)
							{
								_expTableIndex++;
								_expCurrentExp = 0L;
								
								var getExp = 0L;
								for (int i = 1 ; i <= _expTableIndex ; i++)
								{
									getExp += (Int64)global::Common.RapData.ResultRapData.data.expNextRankTable[i];
								}
								
								_expDispLimit = _expDispNum - (global::Common.RapData.ResultRapData.data.expNextRankTable[0] - global::Common.RapData.ResultRapData.data.expCurrentExp) - getExp;
								
								_expDispLimit = _expDispLimit >= 0L ? _expDispLimit : 0L;
								
								if(!main._skip)
								{
									ResidentCueManager.commonSePlay(_kSEResultUp);
								}
							}
							
							// Resumes without resetting, so time continues from where it stopped;
							// the example's next frame at 1.0 s shows 250 with 400 - 50 = 350
							// remaining.
							main._watch.Start();
						}
						
						yield return false;
						
						if (breaking)
						{
							ResidentCueManager.commonSeStop();
							
							break;
						}
					}
				}
				
				// Coins rise linearly for two seconds, for example 300 coins at 150 per second
				// shows 150 at 1 s, and the exact amount is written at the end or on a skip.
				var coinPlus = (Int32)(global::Common.RapData.ResultRapData.data.expGetCoin / _kCoinWaitTime);

				main.watchReset();
				
				Double wtime = 0.0;
				
				ResidentCueManager.commonSePlay(_kSEResultUp);
				
				main._watch.Start();
				while ((wtime = main._watch.Elapsed.TotalSeconds) < _kCoinWaitTime && !main._skip)
				{
					_lblCoinNum.text = ((Int32)(coinPlus * wtime)).padInt2Str();
					yield return false;
				}
				
				ResidentCueManager.commonSeStop();
				_lblCoinNum.text = global::Common.RapData.ResultRapData.data.expGetCoin.padInt2Str();
				
				// Member cards enter one at a time, each waiting for its animation.
				for (var i = 0 ; i < _mgoMemberCoin.Length ; i++)
				{
					main.PlayAnimation(_mgoMemberCoin[i], GetInAnimation());
					if(!main._skip)
					{
						ResidentCueManager.menuSePlay(_kSEMenuCard);
					}
					yield return false;
					while(main.IsAnimationWait())
					{
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
				}
			
				// An unlock belt opens only when musicClearOpen is not empty; the page waits for
				// its close callback.
				if (global::Common.RapData.ResultRapData.data.musicClearOpen != String.Empty)
				{
					Action act = delegate()
					{
						beltEnd = true;
					};
					
					beltEnd = false;
					WindowManager.belt2LineScrollOpen("belt", global::Common.RapData.ResultRapData.data.musicClearOpen, act);
					
					while (!beltEnd)
					{
						main._skip = false;
						yield return false;
					}
				}

				// Runs the window controller until overExec reports done, then the page yields
				// true.
				while(!_windowCtrl.overExec())
				{
					main._skip = false;
					yield return false;
				}
				
				yield return true;
			}
			
			enum eAct
			{
				kInWait,
				kDisplay,
				kReward,
				kNext
			}
		}
		
		/// <summary>
		/// Third page: shows favorability gained and animates each member's hearts and gauge. It
		/// then handles the story belt, the friend request or friend point reward and the event-end
		/// window, and finally either advances or goes back to Live.
		/// </summary>
		class ResultFavo : ResultSC
		{
			/// <summary>
			/// Six card icon slots; extra members are not shown and unused slots are hidden.
			/// </summary>
			const Int32 _kMaxMember = 6;
			
			eAct _act;
			
			MenuGameObject _mgoGet;
			
			Boolean _resultEnd;
			
			List<ResultFavoData> _dataList;
			
			/// <summary>
			/// Binds each member to its slot with key i + 1, then runs every member's init only
			/// after all details exist.
			/// </summary>
			public override void awake()
			{
				_mgoGet = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_Get2")), main._animList);
				
				_mgoGet.gameObj.setUILabelTextFromString("Label_LoveNum", global::Common.RapData.ResultRapData.data.favoGet.padInt2Str());
				
				_dataList = new List<ResultFavoData>();
				
				for (Int32 i = 0 ; i < _kMaxMember ; i++)
				{
					GameObject iconObj = _mgoGet.gameObj.getChild("Ctrl_CardIcon/Link_CardIcon" + (i + 1).padInt2Str());
					
					if (i < global::Common.RapData.ResultRapData.data.favoMember.Count)
					{
						iconObj.SetActive(true);
						
						ResultFavoData data = global::Common.RapData.ResultRapData.data.favoMember[i];
						data.createDetail(iconObj, i + 1);
						_dataList.Add(data);
					}
					else
					{
						iconObj.SetActive(false);
					}
				}
				
				for (Int32 i = 0 ; i < _dataList.Count ; i++)
				{
					_dataList[i].init();
				}
			}
			
			/// <summary>
			/// With no event this is the last page: it shows the touch-screen prompt and leaves for
			/// Live instead of advancing.
			/// </summary>
			public override void init()
			{
				_resultEnd = global::Common.RapData.ResultRapData.data.eventType == 0;
				
				main.InitNextIcons(!_resultEnd);
				
				base.init();
			}
			
			public override void update()
			{
				do
				{
					switch (_step)
					{
					case eStep.kInitEnd:
						main.PlayAnimation(_mgoGet, GetInAnimation());
						
						_step = eStep.kUpdate;
						_act = eAct.kInWait;
						break;
					case eStep.kUpdate:
						InnerUpdate();
						break;
					case eStep.kWait:
						main._isClick = false;
						main._skip = false;
						break;
					// Besides its own panel it destroys the shared left title and song panel,
					// which no later page uses.
					case eStep.kDestruct:
						main._skip = false;
						if (main.isAllAnmEnd())
						{
							List<GameObject> delObjs = new List<GameObject>();
							delObjs.Add(_mgoGet.gameObj);
							delObjs.Add(main._mgoResultLeftTitle.gameObj);
							delObjs.Add(main._mgoResultRightSocMusic.gameObj);
							
							if (!_resultEnd)
							{
								main.SetNextInterface();
							}
							else
							{
								main.MoveNext("Live");
							}
							
							_step = eStep.kWait;
							
							DestroyObjectList(delObjs.ToArray());
						}
						break;
					}
				} while (main._skip);
			}
			
			/// <summary>
			/// Plays Out on the shared and own panels and the matching prompt. The main character
			/// stays for eventType 1 and 3, whose pages keep it on screen. Every member detail is
			/// released, destroying its effects and restoring positions.
			/// </summary>
			public override void destruct()
			{
				main.PlayAnimation(main._mgoResultLeftTitle, "Out");
				main.PlayAnimation(main._mgoResultRightSocMusic, "Out");
				main.PlayAnimation(_mgoGet, "Out");
				
				if (!_resultEnd)
				{
					main.PlayAnimation(main._mgoResultNext, "Out");
				}
				else
				{
					main.PlayAnimation(main._mgoResultTouchScreen, "Out");
				}
				
				switch (global::Common.RapData.ResultRapData.data.eventType)
				{
				case 1:
				case 3:
					break;
				default:
					main.PlayAnimation(main._mgoResultMainChar, "Out");
					break;
				}
				
				for (Int32 i = 0 ; i < _dataList.Count ; i++)
				{
					_dataList[i].release();
				}
				
				_dataList.Clear();
				_dataList = null;
				
				base.destruct();
			}
			
			void InnerUpdate()
			{
				switch (_act)
				{
				// Once the panel is in, it prepares the friend window and plays the leader's
				// result voice.
				case eAct.kInWait:
					if (!main.IsAnimationWait())
					{
						if (main._skip)
						{
							main.PlayAnimation(_mgoGet, GetInAnimation());
						}
						
						_act = eAct.kDisplay;
						
						_windowCtrl.initFriendWindow();
						
						Util.playLeaderVoice(global::Common.RapData.ResultRapData.data.leaderCardNo, Util.voiceType.kInGameResult, null);
					}
					break;
				case eAct.kDisplay:
					// Each frame steps members in order and stops at the first one still before
					// its gauge, so each member's effect starts after the previous one's effect
					// ends. When skipping, the loop repeats in the same frame until all are done.
					// With no members it finishes at once because 0 >= 0.
					Boolean loop = main._skip;
					do
					{
						Int32 endCount = 0;
						
						for (Int32 i = 0 ; i < _dataList.Count ; i++)
						{
							if (!_dataList[i].play(main._skip))
							{
								break;
							}
							
							endCount += _dataList[i].endPlay();
						}
						
						if (endCount >= _dataList.Count)
						{
							ResidentCueManager.menuSeStop();
							ResidentCueManager.commonSeStop();
							
							// A non-empty loveStoryOpen shows the story belt before the friend
							// steps.
							_act = global::Common.RapData.ResultRapData.data.loveStoryOpen != String.Empty ? eAct.kOpenStory : eAct.kFriend;
							
							loop = false;
						}
					} while (loop);
					break;
				// Opens the belt once and waits in kNone, where the default case clears _skip,
				// until the close callback switches to kFriend.
				case eAct.kOpenStory:
					Action act = delegate()
					{
						_act = eAct.kFriend;
					};
					WindowManager.belt2LineScrollOpen("favo", global::Common.RapData.ResultRapData.data.loveStoryOpen, act);
					_act = eAct.kNone;
					break;
				// If already a friend or the friend list is full, the friend request is skipped:
				// the friend point window shows when a point amount is present, otherwise it goes
				// to the event-end check. Otherwise the friend request runs.
				case eAct.kFriend:
					Int32 friendCount = 0;
					if (DataManager.friendList(1) != null)
					{
						friendCount = DataManager.friendList(1).Count;
					}
					
					if (_windowCtrl.isFriend || friendCount >= DataManager.rankStatus(0).friend_max)
					{
						_act = global::Common.RapData.ResultRapData.data.friendData.add_friend_point.HasValue ? eAct.kGetFriendPoint : eAct.kEventEndPre;
						
						if (_act == eAct.kGetFriendPoint)
						{
							// The window data carries the friend point amount, with null read as
							// 0.
							EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass(7, 7, 1, (UInt32)(global::Common.RapData.ResultRapData.data.friendData.add_friend_point ?? 0), null);
							
							String bodyMessage = StringIchuManager.getString(LSE.enStr.Result_Result_Reward_Window);
							
							main._eventGetWindow.init(data, EventGetRewardWindow.titleType.kResultFavo, bodyMessage.replaceMulti(new String[]{data.num.padUint2Str()}), null, false);
						}
					}
					else
					{
						_act = eAct.kFriendSend;
					}
					break;
				// When the friend request finishes, an abort leaves for the title scene; otherwise
				// the page continues.
				case eAct.kFriendSend:
					if (_windowCtrl.execFriendResult())
					{
						if (_windowCtrl.isAbort)
						{
							main.MoveTitle();
						}
						else
						{
							_act = eAct.kEventEndPre;
						}
					}
					main._skip = false;
					break;
				case eAct.kGetFriendPoint:
					if (main._eventGetWindow.open())
					{
						_act = eAct.kEventEndPre;
					}
					main._skip = false;
					break;
				// A result reached from an ended event shows the event-end window and then returns
				// to the title scene; otherwise the prompt is revealed.
				case eAct.kEventEndPre:
					if (global::Common.RapData.ResultRapData.isFromEventEnd)
					{
						_act = eAct.kEventEnd;
						_windowCtrl.initEventEnd();
					}
					else
					{
						_act = eAct.kNext;
					}
					break;
				case eAct.kEventEnd:
					if (_windowCtrl.openEventEndWindow())
					{
						main.MoveTitle();
						_act = eAct.kNone;
					}
					main._skip = false;
					break;
				case eAct.kNext:
					main._rator.MoveNext();
					if (main._rator.Current)
					{
						_step = eStep.kWait;
					}
					break;
				default:
					main._skip = false;
					break;
				}
			}
			
			enum eAct
			{
				kInWait,
				kDisplay,
				kOpenStory,
				kFriend,
				kFriendSend,
				kGetFriendPoint,
				kEventEndPre,
				kEventEnd,
				kNext,
				kNone
			}
		}
		
		/// <summary>
		/// Group festival event page (eventType 1): rolls the point breakdown, shows reward windows
		/// and an optional story belt, then offers live and event buttons that decide the next
		/// scene.
		/// </summary>
		class ResultGroupFestival : ResultSC
		{
			eAct _act;
			
			List<UILabel> _lblList;
			
			UISprite _spriteIcon;
			
			IEnumerator<bool> _rator;
			
			Animator _boostAnim;
			
			/// <summary>
			/// Seven labels: SetValue fills the first six with points and the last with the points
			/// to the next reward.
			/// </summary>
			public override void awake()
			{
				SetEventTitleObject();
				
				_mgoRightTitle = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRightTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventGroupFestaTitle")), main._animList);
				
				_mgoEventObject = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventGroupFesta")), main._animList);
				
				_lblList = new List<UILabel>();

				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_ClearPanel/Clear_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_TapPanel/Tap_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_ScorePanel/Score_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_GroupPanel/Group_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_GetPtPanel/GetPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_TotalPtPanel/TotalPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_NextGetPanel/NextGet_Panel/Label_Value"));
				
				_spriteIcon = _mgoEventObject.gameObj.getChildComp<UISprite>("Ctrl_NextGetPanel/NextGet_Panel/Ctrl_Item/Item_Icon");
				
				_boostAnim = _mgoEventObject.gameObj.getChildComp<Animator>("Ctrl_GetPtPanel/LabelS_Cheer");
				
				for (Int32 i = 0 , max = _lblList.Count ; i < max ; i++)
				{
					_lblList[i].text = String.Empty;
				}
				
				// The next-reward icon shows only when a next reward exists.
				if (global::Common.RapData.ResultRapData.data.grfes.grpfesNextRewardData != null)
				{
					_spriteIcon.gameObject.SetActive(true);
					_spriteIcon.spriteName = "MenuCmn_Item" + global::Common.RapData.ResultRapData.data.grfes.grpfesNextRewardData.reward_icon_id.padByte2Str(2);
				}
				else
				{
					_spriteIcon.gameObject.SetActive(false);
				}
				
				SetMoveEventBtn();
			}
			
			/// <summary>
			/// main._rator becomes the event-button enumerator instead of a next prompt.
			/// _ratorRetBool is assigned after base.init because base.init sets it to null.
			/// </summary>
			public override void init()
			{
				SetInDefaultAnimation();
				
				_rator = SetValue();
				
				main._rator = RatorEventBtn();
				
				base.init();
				
				_ratorRetBool = ratorRewardWindow(main._eventGetWindow, global::Common.RapData.ResultRapData.data.grfes.grpfesGetRewardData, EventGetRewardWindow.titleType.kEventGrpFes);
			}
			
			public override void update()
			{
				do
				{
					switch (_step)
					{
					case eStep.kInitEnd:
						if (!main.IsAnimationWait())
						{
							if (main._skip)
							{
								SetInDefaultAnimation();
							}
							
							main.PlayAnimation(_mgoEventObject, GetInAnimation());
							
							_step = eStep.kUpdate;
							_act = eAct.kInWait;
						}
						break;
					case eStep.kUpdate:
						InnerUpdate();
						break;
					case eStep.kWait:
						main._isClick = false;
						main._skip = false;
						break;
					// After the Out animations, goes to the Event scene with mode 1 or to Live,
					// depending on which button was pressed.
					case eStep.kDestruct:
						main._skip = false;
						if (main.isAllAnmEnd())
						{
							GameObject[] delObjs =
							{
								_mgoRightTitle.gameObj,
								_mgoEventTitle.gameObj,
								_mgoEventObject.gameObj,
								main._mgoResultEventBtn.gameObj
							};
							
							MoveEventOrLive(1);
							
							_step = eStep.kWait;
							DestroyObjectList(delObjs.ToArray());
						}
						break;
					default:
						break;
					}
				} while (main._skip);
			}

			public override void destruct()
			{
				DestructEventObject();
				
				base.destruct();
			}
			
			void InnerUpdate()
			{
				switch (_act)
				{
				case eAct.kInWait:
					if (!main.IsAnimationWait())
					{
						if (main._skip)
						{
							main.PlayAnimation(_mgoEventObject, GetInAnimation());
						}
						
						_act = eAct.kDisplay;
					}
					break;
				// After the values, reward windows come first if any exist, otherwise the story
				// belt if its text is not empty, otherwise the buttons.
				case eAct.kDisplay:
					_rator.MoveNext();
					if (_rator.Current)
					{
						_act = eAct.kNext;
						
						if (global::Common.RapData.ResultRapData.data.grfes.grpfesGetRewardData.Count > 0)
						{
							_act = eAct.kReward;
						}
						
						if (_act != eAct.kReward && global::Common.RapData.ResultRapData.data.grfes.grpfesStoryOpen != String.Empty)
						{
							_act = eAct.kOpenStory;
						}
					}
					break;
				case eAct.kReward:
					main._skip = false;
					
					// Runs until the enumerator is exhausted, one call after it yields true; then
					// the story belt, if any, follows.
					if (!_ratorRetBool.MoveNext())
					{
						_act = eAct.kNext;
						
						if (global::Common.RapData.ResultRapData.data.grfes.grpfesStoryOpen != String.Empty)
						{
							_act = eAct.kOpenStory;
						}
					}
					break;
				// Opens the belt once; kNone then waits, clearing _skip, until the close callback
				// sets kNext.
				case eAct.kOpenStory:
					Action act = delegate()
					{
						_act = eAct.kNext;
					};
					WindowManager.belt1LineScrollOpen("grpfes", global::Common.RapData.ResultRapData.data.grfes.grpfesStoryOpen, act);
					_act = eAct.kNone;
					break;
				case eAct.kNext:
					main._rator.MoveNext();
					if (main._rator.Current)
					{
						_step = eStep.kWait;
					}
					break;
				default:
					main._skip = false;
					break;
				}
			}

			void SetInDefaultAnimation()
			{
				main.PlayAnimation(_mgoEventTitle, GetInAnimation());
				main.PlayAnimation(_mgoRightTitle, GetInAnimation());
			}
			
			/// <summary>
			/// Each label shows a value through the one-placeholder text template. Rolls run for
			/// 0.5 s unless skipped, then the real number is shown; the last label shows "-" or
			/// need_point minus the total.
			/// </summary>
			IEnumerator<bool> SetValue()
			{
				var from = 0;
				var toDefault = 9999999;
				var toTotal = 999999999;
				
				String disp = StringIchuManager.getString(LSE.enStr.Event_Event_Info002);
				
				int[] valueList =
				{
					(Int32)global::Common.RapData.ResultRapData.data.grfes.grpfesClearPoint,
					(Int32)global::Common.RapData.ResultRapData.data.grfes.grpfesTapPoint,
					(Int32)global::Common.RapData.ResultRapData.data.grfes.grpfesScorePoint,
					(Int32)global::Common.RapData.ResultRapData.data.grfes.grpfesGroupBounsPoint,
					(Int32)global::Common.RapData.ResultRapData.data.grfes.grpfesGetPoint,
					(Int32)global::Common.RapData.ResultRapData.data.grfes.grpfesTotalPoint
				};
				
				for (int i = 0, max = valueList.Length ; i < max ; i++)
				{
					var to = toDefault;
					
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					
					if (i == max)
					{
						to = toTotal;
					}
					
					while (main.IsTimeWait())
					{
						_lblList[i].text = disp.replaceMulti(new string[]{main._rdm.Next(from, to).ToString()});
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					_lblList[i].text = disp.replaceMulti(new string[]{valueList[i].padInt2Str()});
					
					// After the fourth value, the boost label plays when the play used a disc
					// boost.
					if (i == 3 && global::Common.RapData.InGameRapData.isDiscBoost)
					{
						_boostAnim.playAnimation(Util.AnimationKey.kOn);
					}
				}

				var next = "-";
				if (global::Common.RapData.ResultRapData.data.grfes.grpfesNextRewardData != null)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					
					while (main.IsTimeWait())
					{
						_lblList[_lblList.Count - 1].text = disp.replaceMulti(new String[]{main._rdm.Next(from, toDefault).ToString()});
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					next = (global::Common.RapData.ResultRapData.data.grfes.grpfesNextRewardData.need_point - global::Common.RapData.ResultRapData.data.grfes.grpfesTotalPoint).padUint2Str();
				}

				
				_lblList[_lblList.Count - 1].text = disp.replaceMulti(new string[]{next});
			
				yield return true;
			}
			
			enum eAct
			{
				kInWait,
				kDisplay,
				kReward,
				kOpenStory,
				kNext,
				kNone,
			}
		}
		
		/// <summary>
		/// Live jack event page (eventType 2). It swaps in the boss art, shows the success or
		/// failure panel with remaining time and score, and rolls the points. Reward windows, the
		/// help window and the seal result window follow, then live and event buttons decide the
		/// next scene.
		/// </summary>
		class ResultJack : ResultSC
		{
			eAct _act;
			
			/// <summary>
			/// State entered after the panels arrive: the success effect when the boss was broken,
			/// the character speech directly otherwise.
			/// </summary>
			eAct _actInit;
			
			Boolean _breakOpenEnd = false;
			
			List<UILabel> _lblList;
			
			UISprite _spriteIcon;
			
			GameObject _objectSuccess;
			
			GameObject _objectFailed;
			
			GameObject _objectDakkan;
			
			SpriteStduioManager _ssSuccess;
			
			IEnumerator<bool> _rator = null;
			
			/// <summary>
			/// SetValue stores RatorDisplay here and sets kNextRator, which swaps it in as the
			/// running enumerator.
			/// </summary>
			IEnumerator<bool> _nextRator;
			
			eAct _nextAct;
			
			Animator _bossGaugeAnim;
			
			MenuGameObject _mgoJackBonus;
			
			Scenes.Event.Event.EventJackSealManager _sealManager;
			
			/// <summary>
			/// Both success and failure panels start hidden and get their own card icon copy; init
			/// shows the one that applies. The seal manager is a shared instance marked as used
			/// from the result, and its level change status is set before its result data only on
			/// first contact.
			/// </summary>
			public override void awake()
			{
				SetEventTitleObject();
				
				_mgoRightTitle = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRightTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventLiveJackTitle")), main._animList);
				
				_mgoEventObject = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventLiveJack")), main._animList);
				
				_mgoJackBonus = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorLeftBottom, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventLiveJack2")), main._animList);
				
				_lblList = new List<UILabel>();
				
				var p1 = "Ctrl_GetPtPanel";
				
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_Cheer/GetPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_GetBack/GetPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>(p1 + "/GetPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_TotalPtPanel/TotalPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_NextGetPanel/NextGet_Panel/Label_Value"));
				
				for (Int32 i = 0 , max = _lblList.Count ; i < max ; i++)
				{
					_lblList[i].text = String.Empty;
				}
				
				_spriteIcon = _mgoEventObject.gameObj.getChildComp<UISprite>("Ctrl_NextGetPanel/NextGet_Panel/Ctrl_Item/Item_Icon");
				
				_objectSuccess = _mgoEventObject.gameObj.getChild("Ctrl_JackPanel/Success_Panel");
				_objectFailed = _mgoEventObject.gameObj.getChild("Ctrl_JackPanel/Failure_Panel");
				
				_objectSuccess.SetActive(false);
				_objectFailed.SetActive(false);
				
				var cardIcon = main.GetIconBase();
				NGUITools.AddChild(_objectSuccess.getChild("Link_CardIcon"), cardIcon).name = "CardIcon_Base";
				NGUITools.AddChild(_objectFailed.getChild("Link_CardIcon"), cardIcon).name = "CardIcon_Base";
				
				_objectDakkan = NGUITools.AddChild(GameObject.Find(MenuCmnConst.k3DViewPath), ResourceManager.load("Data/SS/Jack/LiveDakkan/SS_Jack_DakkanMessage/Prefab/Jack_Dakkan") as GameObject);
				
				_ssSuccess = new SpriteStduioManager(_objectDakkan);
				_ssSuccess.addParticle(_objectDakkan.getChild("Jack_DakkanPTKirakira"));
				_ssSuccess.addParticle(_objectDakkan.getChild("Jack_Dakkan_PTStar"));
				
				SetMoveEventBtn();
				
				_sealManager = Scenes.Event.Event.EventJackSealManager.getInstance();
				Scenes.Event.Event.EventJackSealManager.isResult = true;
				
				if (global::Common.RapData.ResultRapData.data.jack.jackIsFirstContact)
				{
					_sealManager.setLevelUpDownStatus();
				}
				
				_sealManager.setJackResultData(_mgoJackBonus.gameObj, global::Common.RapData.ResultRapData.data.jack.jackIsFirstContact);

				// When friends were used, the bubble shows the friend point rate.
				if (global::Common.RapData.ResultRapData.data.jack.isConsumeFriend)
				{
					var huki = _mgoEventObject.gameObj.getChild(p1 + "/Ctrl_JCHuki");
					huki.GetComponent<Animator>().playAnimation(Util.AnimationKey.kOn);
					huki.setUILabelTextFromString("Label_FriendPt", StringIchuManager.getString(LSE.enStr.System_GetItem_Unit5).replaceMulti(new String[]{Scenes.Event.Event.getJackFriendPtRateString()}));
				}
			}

			/// <summary>
			/// Replaces the main character's texture, shadow and face atlas with the boss art, then
			/// fills the panel for break or failure.
			/// </summary>
			public override void init()
			{
				SetInDefaultAnimation();
				
				_rator = SetValue();
				
				if (global::Common.RapData.ResultRapData.data.jack.jackNextRewardData != null)
				{
					_spriteIcon.gameObject.SetActive(true);
					_spriteIcon.spriteName = "MenuCmn_Item" + global::Common.RapData.ResultRapData.data.jack.jackNextRewardData.reward_icon_id.padByte2Str(2);
				}
				else
				{
					_spriteIcon.gameObject.SetActive(false);
				}
				
				var bossTexture = GameObject.Find(MenuCmnConst.kChrPath).GetComponent<UITexture>();
				bossTexture.mainTexture = global::Common.RapData.ResultRapData.data.jack.jackBossTexture;
				GameObject.Find(MenuCmnConst.kChrShadowPath).GetComponent<UITexture>().mainTexture = bossTexture.mainTexture;
				
				var bossFace = GameObject.Find(MenuCmnConst.kChrPath + "_Face").GetComponent<UISprite>();
				bossFace.atlas = global::Common.RapData.ResultRapData.data.jack.jackBossAtlas;
				
				String wasteChr = global::Common.RapData.ResultRapData.data.jack.jackStringSuccess;
				String title = _kJackBreakTitleSpriteSuccess;
				
				_actInit = eAct.kSuccessEffect;
				
				GameObject iconObj = null;
				GameObject breakObj = null;
				
				var thisTime = String.Empty;
				var thisLabel = String.Empty;
				// Remaining time text: days when at least one day remains; otherwise hh:mm rounded
				// up one minute, so 1:59 shows 02:00 and 0:05 shows 00:06. A zero time without
				// help shows 00:00. When days are 0 the day part stays empty.
				TimeManager.calcDiffFutureDate(global::Common.RapData.ResultRapData.data.jack.jackEncounterDate,
				                               delegate (UInt32 days_, UInt32 hour_, UInt32 minute_) 
				                               {
					var latestHour = hour_;
					var latestMinute = minute_;
					
					if (days_ != 0)
					{
						thisTime = days_.padUint2Str();
						thisLabel = StringIchuManager.getString(LSE.enStr.System_Day);
					}
					else
					{
						if (minute_ == 59)
						{
							hour_++;
							minute_ = 0;
						}
						else
						{
							minute_++;
						}
						
						if (latestHour == 0 && latestMinute == 0 && !global::Common.RapData.ResultRapData.data.jack.jackEncounterHelp)
						{
							minute_ = hour_ = 0;
						}
						
						StringBuilder sb = new StringBuilder();
						sb.Append(hour_.padUint2Str(2) + ":");
						sb.Append(minute_.padUint2Str(2));
						
						thisLabel = sb.ToString();
					}
				}, 0L);
				
				global::Common.RapData.ResultRapData.data.jack.jackRemainingTime = StringIchuManager.getString(LSE.enStr.Event_Event_Jack003).replaceMulti(new[] {thisTime, thisLabel});
				
				// On failure the failure title is used and the speech starts at once. The gauge
				// shows the boss score dealt so far, the label the score still needed, and the
				// help window is prepared.
				if (!global::Common.RapData.ResultRapData.data.jack.jackIsBreak)
				{
					wasteChr = global::Common.RapData.ResultRapData.data.jack.jackStringFailed;
					title = _kJackBreakTitleSpriteFailed;
					_actInit = eAct.kCharTalk;
					
					iconObj = _objectFailed.getChild("Link_CardIcon").getChild("CardIcon_Base");
					breakObj = _objectFailed.getChild("Ctrl_Panel").getChild("Base_Panel");
					
					breakObj.getChildComp<UILabel>("Label_LimitTimeValue").text = global::Common.RapData.ResultRapData.data.jack.jackRemainingTime;
					
					var gaugeObj = breakObj.getChild("Ctrl_Gauge");
					gaugeObj.getChildComp<UISprite>("Gauge").fillAmount = Util.calcFillAmount(global::Common.RapData.ResultRapData.data.jack.jackEncounter.score, global::Common.RapData.ResultRapData.data.jack.jackBossInfo.boss_score);
					gaugeObj.getChildComp<UILabel>("Label_RemainingValue").text = (global::Common.RapData.ResultRapData.data.jack.jackBossInfo.boss_score - global::Common.RapData.ResultRapData.data.jack.jackEncounter.score).padUint2Str();
					
					_windowCtrl.initJack(global::Common.RapData.ResultRapData.data.jack.jackEventId, global::Common.RapData.ResultRapData.data.jack.jackEncounter.jack_enter_no);
					
					bossFace.spriteName = bossFace.atlas.spriteList[0].name;
				}
				else
				{
					iconObj = _objectSuccess.getChild("Link_CardIcon").getChild("CardIcon_Base");
					breakObj = _objectSuccess.getChild("Ctrl_Panel").getChild("Base_Panel");
					
					// On success the face uses the fourth sprite of the boss atlas, on failure the
					// first.
					bossFace.spriteName = bossFace.atlas.spriteList[3].name;
				}
				
				breakObj.getChildComp<UILabel>("Label_Name").text = global::Common.RapData.ResultRapData.data.jack.jackEncounter.player_name;
				breakObj.getChildComp<UILabel>("Label_Difficulty").text = Util.getDiffcultyName(global::Common.RapData.ResultRapData.data.jack.jackEncounter.difficulty);
				breakObj.getChildComp<UILabel>("Label_MusicName").text = global::Common.RapData.ResultRapData.data.musicTitle;
				
				iconObj.getChildComp<UITexture>("Img_Chr").mainTexture = ResourceManager.load2(DataManager.cardIdToIconFileName(global::Common.RapData.ResultRapData.data.jack.jackEncounter.leader_card_id)).LoadAsset(DataManager.cardIdToIconFileName(global::Common.RapData.ResultRapData.data.jack.jackEncounter.leader_card_id), typeof(Texture)) as Texture;
				iconObj.getChildComp<UISprite>("Frame").spriteName = DataManager.cardIdToIconFrameName(global::Common.RapData.ResultRapData.data.jack.jackEncounter.leader_card_id);
				
				_objectSuccess.SetActive(global::Common.RapData.ResultRapData.data.jack.jackIsBreak);
				_objectFailed.SetActive(!global::Common.RapData.ResultRapData.data.jack.jackIsBreak);
				
				GameObject.Find(MenuCmnConst.kChrFukidashi).getChildComp<UILabel>("LabelS_Message").text = wasteChr;
				
				_mgoRightTitle.gameObj.getChildComp<UISprite>("Event_Title").spriteName = title;
				
				// Sets the Event scene mode, hides the title panel and uses the event buttons as
				// the prompt; base.init runs last.
				global::Common.RapData.EventRapData.sceneType = 2;
				main.PlayAnimation(main.menuCommon.titlePanel, "Off");
				
				main._rator = RatorEventBtn();
				_breakOpenEnd = false;
				base.init();
			}

			public override void update()
			{
				do
				{
					switch (_step)
					{
					case eStep.kInitEnd:
						if (!main.IsAnimationWait())
						{
							if (main._skip)
							{
								SetInDefaultAnimation();
							}
							
							main.PlayAnimation(_mgoEventObject, GetInAnimation());
							main.PlayAnimation(_mgoJackBonus, GetInAnimation());
							
							_step = eStep.kUpdate;
							_act = eAct.kInWait;
						}
						break;
					case eStep.kUpdate:
						InnerUpdate();
						break;
					case eStep.kWait:
						main._isClick = false;
						main._skip = false;
						break;
					// After the Out animations it leaves by button choice with mode 2 and releases
					// the shared seal manager before destroying the panels.
					case eStep.kDestruct:
						main._skip = false;
						
						if (main.isAllAnmEnd())
						{
							GameObject[] delObjs =
							{
								_mgoRightTitle.gameObj,
								_mgoEventTitle.gameObj,
								_mgoEventObject.gameObj,
								_objectDakkan,
								main._mgoResultEventBtn.gameObj,
								_mgoJackBonus.gameObj
							};
							
							MoveEventOrLive(2);
							
							_step = eStep.kWait;
							
							Scenes.Event.Event.EventJackSealManager.dispose();
							DestroyObjectList(delObjs);
						}
						break;
					default:
						break;
					}
				} while (main._skip);
			}

			public override void destruct()
			{
				DestructEventObject();
				main.PlayAnimation(_mgoJackBonus, "Out");
				
				base.destruct();
			}

			/// <summary>
			/// After the panels arrive, it plays the success effect once and waits for it, or shows
			/// the speech bubble. The value and window enumerators then run step by step. The seal
			/// manager is updated every frame afterwards with the current skip flag.
			/// </summary>
			void InnerUpdate()
			{
				switch (this._act)
				{
				case eAct.kInWait:
					if (!main.IsAnimationWait())
					{
						if (main._skip)
						{
							main.PlayAnimation(_mgoEventObject, GetInAnimation());
							main.PlayAnimation(_mgoJackBonus, GetInAnimation());
						}
						
						_act = _actInit;
					}
					break;
				case eAct.kSuccessEffect:
					main._skip = false;
					
					if (!_ssSuccess.isPlay)
					{
						_ssSuccess.play(false, true);
						ResidentCueManager.menuSePlay("3");
					}
					else
					{
						if (_ssSuccess.isPlayEnd)
						{
							_act = eAct.kCharTalk;
						}
					}
					break;
				case eAct.kCharTalk:
					GameObject.Find(MenuCmnConst.kChrFukidashi).GetComponent<Animator>().playAnimation(Util.AnimationKey.kIn);
					
					_act = eAct.kRator;
					break;
				case eAct.kNext:
					main._rator.MoveNext();
					if (main._rator.Current)
					{
						_step = eStep.kWait;
					}
					break;
				case eAct.kNone:
					main._skip = false;
					break;
					
				// Each enumerator sets _act before finishing, so the disposed one is not stepped
				// again.
				case eAct.kRator:
					if (!_rator.MoveNext())
					{
						_rator.Dispose();
						_rator = null;
					}
					break;
					
				case eAct.kNextRator:
					_rator = _nextRator;
					_nextRator = null;
					_act = eAct.kRator;
					break;
				default:
					main._skip = false;
					break;
				}
				
				_sealManager.resultProcess(main._skip);
			}
			
			void SetInDefaultAnimation()
			{
				main.PlayAnimation(_mgoEventTitle, GetInAnimation());
				main.PlayAnimation(_mgoRightTitle, GetInAnimation());
				main.PlayAnimation(main._mgoResultMainChar, GetInAnimation());
			}
			
			/// <summary>
			/// Starts the seal animation, rolls the four point values and the next-reward value,
			/// then hands over to RatorDisplay.
			/// </summary>
			IEnumerator<bool> SetValue()
			{
				_sealManager.play();
				
				var from = 0;
				var toDefault = 9999999;
				var toTotal = 999999999;
				
				String disp = StringIchuManager.getString(LSE.enStr.Event_Event_Info002);
				
				int[] valueList =
				{
					(Int32)global::Common.RapData.ResultRapData.data.jack.jackGetPoint,
					(Int32)global::Common.RapData.ResultRapData.data.jack.jackCrushingPoint,
					(Int32)global::Common.RapData.ResultRapData.data.jack.jackSumPoint,
					(Int32)global::Common.RapData.ResultRapData.data.jack.jackTotalPoint
				};
				
				for (int i = 0, max = valueList.Length ; i < max ; i++)
				{
					var to = toDefault;
					
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					
					if (i == max)
					{
						to = toTotal;
					}
					
					while (main.IsTimeWait())
					{
						_lblList[i].text = disp.replaceMulti(new string[]{main._rdm.Next(from, to).ToString()});
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					_lblList[i].text = disp.replaceMulti(new string[]{valueList[i].padInt2Str()});
				}
				
				var next = "-";
				if (global::Common.RapData.ResultRapData.data.jack.jackNextRewardData != null)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					
					while (main.IsTimeWait())
					{
						_lblList[_lblList.Count - 1].text = disp.replaceMulti(new String[]{main._rdm.Next(from, toDefault).ToString()});
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					next = (global::Common.RapData.ResultRapData.data.jack.jackNextRewardData.need_point - global::Common.RapData.ResultRapData.data.jack.jackTotalPoint).padUint2Str();
				}
				
				_lblList[_lblList.Count - 1].text = disp.replaceMulti(new string[]{next});
				
				_act = eAct.kNextRator;
				_nextRator = RatorDisplay();
				
				yield break;
			}
			
			/// <summary>
			/// Same scheme as ratorRewardWindow without a point requirement: the text is chosen by
			/// reward type, and each window is shown until open returns true, for the break
			/// rewards.
			/// </summary>
			IEnumerator<bool> RatorBreakWindow(List<global::Common.Data.Server.Common.ItemList> list_)
			{
				for (int i = 0, max = list_.Count ; i < max ; i++)
				{
					var tmp = list_[i];
					var vari = Util.GetItemListVariation(tmp.type, tmp.num);
					EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass(tmp.type, tmp.type, vari, tmp.num, tmp.id);
					
					String bodyMessage = String.Empty;
					
					switch (data.type)
					{
					case 1:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_07);
						var status = DataManager.cardIdToInfo(data.id ?? 0);
						bodyMessage = bodyMessage.replaceMulti(new String[]{Util.rarityName(status.rarity), StringIchuManager.getString(DataManager.cardIdToCharaInfo(data.id ?? 0).chara_name_id)});
						break;
					case 2:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_08);
						bodyMessage = bodyMessage.replaceMulti(new String[]{data.num.padUint2Str()});
						break;
					case 7:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_10);
						bodyMessage = bodyMessage.replaceMulti(new String[]{data.num.padUint2Str()});
						break;
					default:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_15);
						bodyMessage = bodyMessage.replaceMulti(new String[]{data.type.itemName(), data.num.padUint2Str(), data.type.itemNameUnit()});
						break;
					}
					
					main._eventGetWindow.init(data, EventGetRewardWindow.titleType.kEventJackBreak, bodyMessage, null, false);
					while(!main._eventGetWindow.open())
					{
						yield return false;
					}
				}
				
				yield return true;
			}
			
			/// <summary>
			/// Same as RatorBreakWindow but for join rewards, with its own text ids and window
			/// title.
			/// </summary>
			IEnumerator<bool> RatorJoinWindow(List<global::Common.Data.Server.Common.ItemList> list_)
			{
				for (int i = 0, max = list_.Count ; i < max ; i++)
				{
					var tmp = list_[i];
					var vari = Util.GetItemListVariation(tmp.type, tmp.num);
					EventGetRewardWindow.EventGetRewardClass data = new EventGetRewardWindow.EventGetRewardClass(tmp.type, tmp.type, vari, tmp.num, tmp.id);
					
					String bodyMessage = String.Empty;
					
					switch (data.type)
					{
					case 1:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_11);
						var status = DataManager.cardIdToInfo(data.id ?? 0);
						bodyMessage = bodyMessage.replaceMulti(new String[]{Util.rarityName(status.rarity), StringIchuManager.getString(DataManager.cardIdToCharaInfo(data.id ?? 0).chara_name_id)});
						break;
					case 2:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_12);
						bodyMessage = bodyMessage.replaceMulti(new String[]{data.num.padUint2Str()});
						break;
					case 7:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_14);
						bodyMessage = bodyMessage.replaceMulti(new String[]{data.num.padUint2Str()});
						break;
					default:
						bodyMessage = StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_16);
						bodyMessage = bodyMessage.replaceMulti(new String[]{data.type.itemName(), data.num.padUint2Str(), data.type.itemNameUnit()});
						break;
					}

					
					main._eventGetWindow.init(data, EventGetRewardWindow.titleType.kEventJackJoin, bodyMessage, null, false);
					while(!main._eventGetWindow.open())
					{
						yield return false;
					}
				}
				
				yield return true;
			}
			
			/// <summary>
			/// Runs the gained, break and join reward windows in that order, clearing _skip each
			/// frame so taps do not close them within one frame. After a help encounter the jack
			/// window runs, and an abort leaves for the title scene. The seal result window comes
			/// last.
			/// </summary>
			IEnumerator<bool> RatorDisplay()
			{
				Queue<IEnumerator<bool>> que = new Queue<IEnumerator<bool>>();
				que.Enqueue(ratorRewardWindow(main._eventGetWindow, global::Common.RapData.ResultRapData.data.jack.jackGetRewardData, EventGetRewardWindow.titleType.kEventGrpFes));
				que.Enqueue(RatorBreakWindow(global::Common.RapData.ResultRapData.data.jack.jackBreakRewardData));
				que.Enqueue(RatorJoinWindow(global::Common.RapData.ResultRapData.data.jack.jackJoinRewardData));
				
				while (que.Count > 0)
				{
					var rator = que.Dequeue();
					while (rator.MoveNext())
					{
						main._skip = false;
						yield return false;
					}
					rator.Dispose();
					rator = null;
					
					main._skip = false;
				}

				if (global::Common.RapData.ResultRapData.data.jack.jackEncounterHelp)
				{
					while (!_windowCtrl.execJack())
					{
						main._skip = false;
						yield return false;
					}
					
					if (_windowCtrl.isAbort)
					{
						main.MoveTitle();
						_act = eAct.kNone;
						yield break;
					}
				}

				_sealManager.initJackResult();

				while (!_sealManager.openResult(_mgoJackBonus.gameObj))
				{
					main._skip = false;
					yield return false;
				}

				_act = eAct.kNext;
				yield break;
			}
			
			enum eAct
			{
				kInWait,
				kSuccessEffect,
				kCharTalk,
				kNext,
				kNone,
				kRator,
				kNextRator,
			}
		}
		
		/// <summary>
		/// Tour event page (eventType 3): rolls the point list, shows reward windows and an
		/// optional story belt, then shows the touch prompt and goes to the Event scene with mode
		/// 3.
		/// </summary>
		class ResultTour : ResultSC
		{
			eAct _act;
			
			List<UILabel> _lblList;
			
			UISprite _spriteIcon;
			
			IEnumerator<bool> _rator;
			
			Animator _boostAnim;
			
			public override void awake()
			{
				SetEventTitleObject();
				
				_mgoRightTitle = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRightTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventTourTitle")), main._animList);
				
				_mgoEventObject = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRight, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventTour")), main._animList);
				
				_lblList = new List<UILabel>();
				
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_ClearPanel/Clear_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_TapPanel/Tap_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_ScorePanel/Score_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_BonusPanel/Bonus_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_GetPtPanel/GetPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_TotalPtPanel/TotalPt_Panel/Label_Value"));
				_lblList.Add(_mgoEventObject.gameObj.getChildComp<UILabel>("Ctrl_NextGetPanel/NextGet_Panel/Label_Value"));
				
				_spriteIcon = _mgoEventObject.gameObj.getChildComp<UISprite>("Ctrl_NextGetPanel/NextGet_Panel/Ctrl_Item/Item_Icon");
				
				_boostAnim = _mgoEventObject.gameObj.getChildComp<Animator>("Ctrl_GetPtPanel/LabelS_Cheer");
				
				for (Int32 i = 0 , max = _lblList.Count ; i < max ; i++)
				{
					_lblList[i].text = String.Empty;
				}
				
				if (global::Common.RapData.ResultRapData.data.tour.nextReward != null)
				{
					_spriteIcon.gameObject.SetActive(true);
					_spriteIcon.spriteName = "MenuCmn_Item" + global::Common.RapData.ResultRapData.data.tour.nextReward.reward_icon_id.padByte2Str(2);
				}
				else
				{
					_spriteIcon.gameObject.SetActive(false);
				}
				
				UISprite typeIcon = _mgoEventObject.gameObj.getChildComp<UISprite>("Ctrl_TapPanel/Tap_Panel/Ctrl_TypeIcon/Type_Icon");
				// Type icon from the tour's in-game element value, padded to one digit.
				typeIcon.spriteName = "CardIcon_Type_" + global::Common.RapData.EventRapData.tourInGameData.elements.padByte2Str(1);
			}
			
			/// <summary>
			/// Uses the touch-screen prompt; _ratorRetBool is assigned after base.init because
			/// base.init sets it to null.
			/// </summary>
			public override void init()
			{
				SetInDefaultAnimation();
				
				_rator = SetValue();
				
				main.InitNextIcons(false);
				
				base.init();
				
				_ratorRetBool = ratorRewardWindow(main._eventGetWindow, global::Common.RapData.ResultRapData.data.tour.getRewardData, EventGetRewardWindow.titleType.kEventGrpFes);
			}
			
			public override void update()
			{
				do
				{
					switch (_step)
					{
					case eStep.kInitEnd:
						if (!main.IsAnimationWait())
						{
							if (main._skip)
							{
								SetInDefaultAnimation();
							}
							
							main.PlayAnimation(_mgoEventObject, GetInAnimation());
							
							_step = eStep.kUpdate;
							_act = eAct.kInWait;
						}
						break;
					case eStep.kUpdate:
						InnerUpdate();
						break;
					case eStep.kWait:
						main._isClick = false;
						main._skip = false;
						break;
					case eStep.kDestruct:
						main._skip = false;
						if (main.isAllAnmEnd())
						{
							GameObject[] delObjs =
							{
								_mgoRightTitle.gameObj,
								_mgoEventTitle.gameObj,
								_mgoEventObject.gameObj
							};
							
							global::Common.RapData.EventRapData.sceneType = 3;
							main.MoveNext(Scenes.Event.Event.kName);
							
							_step = eStep.kWait;
							DestroyObjectList(delObjs.ToArray());
						}
						break;
					default:
						break;
					}
				} while (main._skip);
			}
			
			public override void destruct()
			{
				DestructEventObject();
				
				base.destruct();
			}
			
			void InnerUpdate()
			{
				switch (_act)
				{
				case eAct.kInWait:
					if (!main.IsAnimationWait())
					{
						if (main._skip)
						{
							main.PlayAnimation(_mgoEventObject, GetInAnimation());
						}
						
						_act = eAct.kDisplay;
					}
					break;
				case eAct.kDisplay:
					_rator.MoveNext();
					if (_rator.Current)
					{
						_act = eAct.kNext;
						
						if (global::Common.RapData.ResultRapData.data.tour.getRewardData.Count > 0)
						{
							_act = eAct.kReward;
						}
						
						if (_act != eAct.kReward && global::Common.RapData.ResultRapData.data.tour.storyOpen != String.Empty)
						{
							_act = eAct.kOpenStory;
						}
					}
					break;
				case eAct.kReward:
					main._skip = false;
					
					if (!_ratorRetBool.MoveNext())
					{
						_act = eAct.kNext;
						
						if (global::Common.RapData.ResultRapData.data.tour.storyOpen != String.Empty)
						{
							_act = eAct.kOpenStory;
						}
					}
					break;
				case eAct.kOpenStory:
					Action act = delegate()
					{
						_act = eAct.kNext;
					};
					WindowManager.belt1LineScrollOpen("tour", global::Common.RapData.ResultRapData.data.tour.storyOpen, act);
					_act = eAct.kNone;
					break;
				case eAct.kNext:
					main._rator.MoveNext();
					if (main._rator.Current)
					{
						_step = eStep.kWait;
					}
					break;
				default:
					main._skip = false;
					break;
				}
			}
			
			void SetInDefaultAnimation()
			{
				main.PlayAnimation(_mgoEventTitle, GetInAnimation());
				main.PlayAnimation(_mgoRightTitle, GetInAnimation());
			}
			
			IEnumerator<bool> SetValue()
			{
				var from = 0;
				var toDefault = 9999999;
				var toTotal = 999999999;
				
				String disp = StringIchuManager.getString(LSE.enStr.Event_Event_Info002);
				
				// Values come straight from the tour's point list, one label per entry in order.
				int[] valueList = global::Common.RapData.ResultRapData.data.tour.pointList.ToArray();
				
				for (int i = 0, max = valueList.Length ; i < max ; i++)
				{
					var to = toDefault;
					
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					
					if (i == max)
					{
						to = toTotal;
					}
					
					while (main.IsTimeWait())
					{
						_lblList[i].text = disp.replaceMulti(new string[]{main._rdm.Next(from, to).ToString()});
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					_lblList[i].text = disp.replaceMulti(new string[]{valueList[i].padInt2Str()});
					
					if (i == 3 && global::Common.RapData.InGameRapData.isDiscBoost)
					{
						_boostAnim.playAnimation(Util.AnimationKey.kOn);
					}
				}
				
				var next = "-";
				if (global::Common.RapData.ResultRapData.data.tour.nextReward != null)
				{
					if(!main._skip)
					{
						ResidentCueManager.commonSePlay("6");
					}
					main.watchReset();
					main._watch.Start();
					
					while (main.IsTimeWait())
					{
						_lblList[_lblList.Count - 1].text = disp.replaceMulti(new String[]{main._rdm.Next(from, toDefault).ToString()});
						
						yield return false;
					}
					
					ResidentCueManager.commonSeStop();
					
					next = (global::Common.RapData.ResultRapData.data.tour.nextReward.need_point - global::Common.RapData.ResultRapData.data.tour.totalPoint).padUint2Str();
				}
				
				_lblList[_lblList.Count - 1].text = disp.replaceMulti(new string[]{next});
				
				yield return true;
			}
			
			enum eAct
			{
				kInWait,
				kDisplay,
				kReward,
				kOpenStory,
				kNext,
				kNone,
			}
		}
		
		/// <summary>
		/// Base for every page: holds the page step, the event panels, the reward enumerator and
		/// the live or event choice. init and destruct set the step and block clicks, so overrides
		/// call them.
		/// </summary>
		class ResultSC : IResult
		{
			protected eStep _step;
			
			protected MenuGameObject _mgoEventTitle;
			
			protected MenuGameObject _mgoRightTitle;
			
			protected MenuGameObject _mgoEventObject;
			
			/// <summary>
			/// Reward window enumerator used by the group festival and tour pages; init resets it
			/// to null.
			/// </summary>
			protected IEnumerator<bool> _ratorRetBool;
			
			/// <summary>
			/// Set by the event buttons before ClickNext; MoveEventOrLive reads it.
			/// </summary>
			Boolean _isNextMoveEvent;
			
			public Result main { get; set; }
			
			public virtual void awake()
			{
				main._mgoResultEventBtn = null;
			}
			
			/// <summary>
			/// kInitEnd plus _isClick true blocks clicks until the page reaches kWait.
			/// </summary>
			public virtual void init()
			{
				_step = eStep.kInitEnd;
				main._isClick = true;
				_ratorRetBool = null;
			}
			
			public virtual void update()
			{
			}
			
			/// <summary>
			/// kDestruct makes update wait for the Out animations; clicks stay blocked until the
			/// next page is idle.
			/// </summary>
			public virtual void destruct()
			{
				_step = eStep.kDestruct;
				main._isClick = true;
			}
			
			/// <summary>
			/// "On" jumps to the final pose when skipping; "In" plays the entry.
			/// </summary>
			protected String GetInAnimation()
			{
				return main._skip ? "On" : "In";
			}
			
			/// <summary>
			/// Skipping uses "Off" so the medal does not stay on screen.
			/// </summary>
			protected String GetInOutAnimation()
			{
				return main._skip ? "Off" : "InOut";
			}
			
			protected void DestroyObjectList(GameObject[] list_)
			{
				for (int i = 0, max = list_.Length ; i < max ; i++)
				{
					GameObject.Destroy(list_[i]);
				}
			}
			
			protected void SetEventTitleObject()
			{
				_mgoEventTitle = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorLeftTop, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventClear")), main._animList);
			}
			
			/// <summary>
			/// Plays Out on the event panels, the main character and the touch prompt, and on the
			/// event button only when one was created.
			/// </summary>
			protected void DestructEventObject()
			{
				main.PlayAnimation(_mgoEventTitle, "Out");
				main.PlayAnimation(_mgoRightTitle, "Out");
				main.PlayAnimation(_mgoEventObject, "Out");
				main.PlayAnimation(main._mgoResultMainChar, "Out");
				main.PlayAnimation(main._mgoResultTouchScreen, "Out");
				
				if (main._mgoResultEventBtn != null)
				{
					main.PlayAnimation(main._mgoResultEventBtn, "Out");
				}
			}
			
			/// <summary>
			/// Creates the event button panel and binds its live and event buttons; each clears old
			/// listeners first.
			/// </summary>
			protected void SetMoveEventBtn()
			{
				main._mgoResultEventBtn = Util.getMenuGameObject(NGUITools.AddChild(main._goAnchorRightBottom, ResourceManager.load<GameObject>(_kResourceLoadPath + "/Result_EventBtn")), main._animList);
				
				Action<String, EventDelegate.Callback> setClick = delegate(String name_, EventDelegate.Callback callback_)
				{
					MenuButtonClickEventDelegate button = Util.getComponentToObject<MenuButtonClickEventDelegate>(main._mgoResultEventBtn.gameObj.getChild(name_));
					button.onClick.Clear();
					EventDelegate.Add(button.onClick, callback_);
				};
				
				setClick("Ctrl_Btn_Live", ActionMoveLive);
				setClick("Ctrl_Btn_Event", ActionMoveEvent);
			}
			
			/// <summary>
			/// Reveals the event buttons one step per call and yields true after their In animation
			/// ends or a skip arrives.
			/// </summary>
			protected IEnumerator<bool> RatorEventBtn()
			{
				main._mgoResultEventBtn.gameObj.SetActive(true);
				yield return false;
				
				main.PlayAnimation(main._mgoResultEventBtn, GetInAnimation());
				yield return false;
				
				while (main.IsAnimationWait())
				{
					yield return false;
				}
				
				yield return true;
			}
			
			/// <summary>
			/// The event button sets the Event scene mode; the live button resets eventType to 0
			/// and goes to Live.
			/// </summary>
			protected void MoveEventOrLive(Byte type_)
			{
				String sceneName = "Live";
				
				if (_isNextMoveEvent)
				{
					global::Common.RapData.EventRapData.sceneType = type_;
					sceneName = Scenes.Event.Event.kName;
				}
				else
				{
					global::Common.RapData.InGameRapData.eventType = 0;
				}
				
				main.MoveNext(sceneName);
			}
			
			void ActionMoveEvent()
			{
				ActionMoveSet(true);
			}
			
			void ActionMoveLive()
			{
				ActionMoveSet(false);
			}
			
			/// <summary>
			/// Ignored while clicks are blocked. The choice is stored before ClickNext because the
			/// page's kDestruct reads it later.
			/// </summary>
			void ActionMoveSet(Boolean next_)
			{
				if (main._isClick)
				{
					return;
				}
				
				_isNextMoveEvent = next_;
				
				main.ClickNext();
			}
			
			/// <summary>
			/// Page steps: kInitEnd until entry animations start, kUpdate while content plays,
			/// kWait while idle, kDestruct while Out animations finish.
			/// </summary>
			protected enum eStep
			{
				kInitEnd,
				kUpdate,
				kWait,
				kDestruct
			}
		}
		
		/// <summary>
		/// Page contract: awake once while subSceneInit builds the list, init when the page becomes
		/// current, update every frame, destruct when the next click arrives.
		/// </summary>
		interface IResult
		{
			Result main { get; set; }
			
			void awake();
			
			void init();
			
			void update();
			
			void destruct();
		}
		
		/// <summary>
		/// Selects which threshold and reward fields getResultRankData and getResultRewardData
		/// read.
		/// </summary>
		public enum eRankData
		{
			kScore,
			kCombo,
			kTotal
		}
	}
}
