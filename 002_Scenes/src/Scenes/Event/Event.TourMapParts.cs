/*
 * Drives a tour map screen: a switch object plays In/Out/Off animations on the button, list, city
 * and mask objects, a mover slides a transform between two map points, a gauge object shows HP,
 * and a city animation object maps enum keys to animator states. The base class update works as a
 * per-frame state machine. SetRator stores an IEnumerator<bool> and selects kRator so that update
 * advances it once per frame. kSubmit and kWindow poll the server and the window until they report
 * completion, then call the overridable SubmitEndAction, WindowCloseAction or MoveError. Handlers
 * reach shared data through main and root, and _actionButtonList[0] gets its object and click
 * binding from the gauge constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;
using Server = Common.Data.Server;

namespace Scenes.Event
{
	public partial class Event : SubMenuCommon
	{
		private partial class EventTour : IEvent
		{
			private partial class EventTourMap : EventTourSC
			{
				/// <summary>
				/// 曲を選びオブジェクトのアニメーションを管理する司令塔
				/// </summary>
				private class EventTourObjectSwitch
				{
					/// <summary>
					/// 状態
					/// </summary>
					public enum phase
					{
						kInit,
						kBtnIn,
						kBtnOut,
						kListIn,
						kListOut,
						kTerminate,
					}
					private EventTourMap _main;
					/// <summary>
					/// City prefab instance created and owned by this switch; copy fills it and
					/// destroy undoes copy's depth raise.
					/// </summary>
					private EventTourMapCityAnimation _mapAnimation;
					/// <summary>
					/// Instantiates the city prefab under the city object's
					/// Ctrl_Link/Link_Event_City node and hides the child named by _kCtrlClear on
					/// that instance.
					/// </summary>
					public EventTourObjectSwitch(EventTourMap main_, MenuGameObject btn_, MenuGameObject list_, MenuGameObject city_, MenuGameObject mask_)
					{
						btn = btn_;
						list = list_;
						city = city_;
						mask = mask_;		
						_main = main_;
						_mapAnimation = new EventTourMapCityAnimation(NGUITools.AddChild(Util.getChild(city.gameObj, "Ctrl_Link/Link_Event_City"),
							ResourceManager.load<GameObject>("Data/UI/Event/Event_City")));
						Util.getChild(_mapAnimation.gameObject, _kCtrlClear).SetActive(false);
					}
					/// <summary>
					/// Plays the animations for the requested phase, then records whether the list
					/// counts as active. The paired phases share a branch and pick "In" or "Out"
					/// from the phase. The list phases animate list, city and mask together so the
					/// three stay in step.
					/// </summary>
					public void switching(phase phase_)
					{
						string key;
						switch (phase_)
						{
							case phase.kInit:
								// 各オブジェクト初期配置
								_main.root.PlayAnimation(btn, "In");
								_main.root.PlayAnimation(list, "Off");
								_main.root.PlayAnimation(city, "Off");
								_main.root.PlayAnimation(mask, "Off");
								break;
							case phase.kBtnIn:	// UI入時のモード切替アニメーション
							case phase.kBtnOut:
								key = (phase_ == phase.kBtnIn) ? "In" : "Out";
								_main.root.PlayAnimation(btn, key);
								break;
							case phase.kListIn:	// リスト切替アニメーション
							case phase.kListOut:
								key = (phase_ == phase.kListIn) ? "In" : "Out";
								_main.root.PlayAnimation(list, key);
								_main.root.PlayAnimation(city, key);
								_main.root.PlayAnimation(mask, key);
								break;
							case phase.kTerminate:
								_main.root.PlayAnimation(btn, "Off");
								break;
						}

						// isListActive is false for kInit, kBtnIn and kTerminate. It is true for
						// kBtnOut, kListOut and, through default, kListIn, so it turns true as
						// soon as the button starts leaving.
						switch (phase_)
						{
							case phase.kInit:
							case phase.kBtnIn:
							case phase.kTerminate:
								isListActive = false;
								break;
							case phase.kBtnOut:
							case phase.kListOut:
							default:
								isListActive = true;
								break;
						}
					}
					/// <summary>
					/// Takes on another city animation's texture, damage panel and pedestal; copy
					/// also raises widget depths by kDepthPoint. It then forces colour index 0 and
					/// jumps straight into S_On with the clear panel at its end frame.
					/// </summary>
					public void copy(EventTourMapCityAnimation map_)
					{
						_mapAnimation.copy(map_);
						_mapAnimation.widgetColor.ApplyColorIndex = 0;
						_mapAnimation.skip(EventTourMapCityAnimation.playKey.kSOn);
					}
					/// <summary>
					/// Lowers the same widgets by kDepthPoint, reversing the raise done by copy;
					/// each destroy is meant to balance one copy.
					/// </summary>
					public void destroy()
					{
						_mapAnimation.depth(false);
					}
					public bool isListActive { get; private set; }
					private MenuGameObject btn { get; set; }
					private MenuGameObject list { get; set; }
					private MenuGameObject city { get; set; }
					private MenuGameObject mask { get; set; }
				}
				/// <summary>
				/// Slides a transform by the start-to-end offset over _kTimes units, then reparents
				/// it under the end object.
				/// </summary>
				private class EventTourMapMove
				{
					/// <summary>
					/// Duration in the same units as move's argument; progress is times_ / _kTimes.
					/// </summary>
					private const double _kTimes = 2;
					private Vector3 _vec;
					private Vector3 _tmpVector;
					private GameObject _end;
					private Transform _sdTransform;
					public EventTourMapMove(GameObject start_, GameObject end_, GameObject sdObject_)
					{
						Vector3 start, end;
						start = start_.transform.localPosition;
						end = end_.transform.localPosition;

						// Only x and y of the offset are stored, so the slide never changes the
						// transform's local z away from 0.
						_vec.x = end.x - start.x;
						_vec.y = end.y - start.y;

						_end = end_;
						_sdTransform = sdObject_.transform;
					}

					/// <summary>
					/// Returns true once the move has finished. A value of zero or less returns
					/// false without touching the transform. Example: an offset of (100, 40) with
					/// times_ 1 gives fraction 0.5 and local position (50, 20); times_ 2 or more
					/// reparents and returns true.
					/// </summary>
					public bool move(double times_)
					{
						if (times_ <= 0)
						{
							return false;
						}

						bool isLast = times_ >= _kTimes;
						if (!isLast)
						{
							float mathTimes = (float)(times_ / _kTimes);
							_tmpVector.Set((float)((_vec.x) * mathTimes), (float)((_vec.y) * mathTimes), 0);
						}
						else
						{
							_tmpVector.Set(0, 0, 0);
							// Reparenting comes before the zero position is written, so the zero
							// places the object on the end object rather than on the old parent's
							// origin.
							_sdTransform.transform.parent = _end.transform;
						}

						_sdTransform.localPosition = _tmpVector;
						return isLast;
					}

					/// <summary>
					/// Jumps straight to the finished state, the same as move with times_ at or
					/// above _kTimes.
					/// </summary>
					public void skip()
					{
						_tmpVector.Set(0, 0, 0);
						_sdTransform.transform.parent = _end.transform;
						_sdTransform.localPosition = _tmpVector;
					}
				}

				/// <summary>
				/// HPゲージと回復ボタンをコントロールするくん
				/// </summary>
				private class EventTourHpGauge
				{
					private EventTourMap _main;
					private GameObject _rootObject;
					private GameObject _btn;

					/// <summary>
					/// Writes into _actionButtonList[0], so that entry must already exist. It binds
					/// the HP panel's Ctrl_Btn as that button's object and click target.
					/// </summary>
					public EventTourHpGauge(GameObject obj_, EventTourMap main_)
					{
						_rootObject = Util.getChild(obj_, "Ctrl_HpPanel");
						_main = main_;
						_btn = Util.getChild(_rootObject, "Ctrl_Btn");
						main_._actionButtonList[0].obj = _btn;
						Util.attachClickEventToObject(_btn, main_._actionButtonList[0].action);
					}

					/// <summary>
					/// Last HP passed to set; MoveSupportSuccess uses it as the live's current HP.
					/// </summary>
					public uint hp { get; set; }

					/// <summary>
					/// Shows the HP value and unit_hp as the maximum, fills the bar, then picks a
					/// tier from the fill amount: tier 0 above 0.75, 1 up to 0.75, 2 up to 0.5, 3
					/// up to 0.25. For example, a fill of 0.3 is above 0.25 but not above 0.5, so
					/// it gets tier 2 and sprite names ending in the padded 2.
					/// </summary>
					public void set(uint hp_)
					{
						uint hpMax = _main.main._server.data.u_event_tour_start.unit_hp;

						GameObject hpValue = Util.getChild(_rootObject, "Ctrl_HpValue");
						Util.getChildComp<UILabel>(hpValue, "Label_HpValue").text = Util.padUint2Str(hp_);
						Util.getChildComp<UILabel>(hpValue, "Label_HpMax").text = Util.padUint2Str(hpMax);

						// HPゲージ
						GameObject ctrlGauge = Util.getChild(_rootObject, "Ctrl_HpGauge/Ctrl_Gauge/Ctrl_Color");
						UISprite hpBar = Util.getChildComp<UISprite>(ctrlGauge, "Bar");

						const float persentFull = 1;
						const float persentThreeFourths = 0.75f;
						const float persentHalf = 0.5f;
						const float persentOneFourths = 0.25f;
						const int hpGaugeFull = 0;
						const int hpGaugeThreeFourths = 1;
						const int hpGaugeHalf = 2;
						const int hpGaugeOneFourths = 3;

						float divHp = hpMax;
						float hpFillAmount = Util.calcFillAmount((float)hp_, divHp);
						hpBar.fillAmount = hpFillAmount;
						int hpCount = hpGaugeFull;

						// Thresholds are tested from the lowest up, so each fill lands in the
						// smallest bracket that contains it.
						if (hpFillAmount <= persentOneFourths)
						{
							hpCount = hpGaugeOneFourths;
						}
						else if (hpFillAmount <= persentHalf)
						{
							hpCount = hpGaugeHalf;
						}
						else if (hpFillAmount <= persentThreeFourths)
						{
							hpCount = hpGaugeThreeFourths;
						}

						string hpCountName = Util.padInt2Str(hpCount);
						hpBar.spriteName = _kHpGaugeSpriteNameBar + hpCountName;
						Util.getChildComp<UISprite>(ctrlGauge, "Mark").spriteName = _kHpGaugeSpriteNameMark + hpCountName;

						// HPゲージ内のアニメーション
						Animator anim = ctrlGauge.GetComponent<Animator>();
						Util.AnimationKey hpGaugeAnimationKey = Util.AnimationKey.kOff;
						// Only the lowest tier loops the warning animation, and the same key
						// drives the recovery button's warning below.
						if (hpCount == hpGaugeOneFourths)
						{
							hpGaugeAnimationKey = Util.AnimationKey.kLoop;
						}
						Util.playAnimation(anim, hpGaugeAnimationKey);

						// 回復ボタン
						GameObject ctrlBtn = Util.getChild(_rootObject, "Ctrl_Btn");
						Util.playAnimation(Util.getChildComp<Animator>(ctrlBtn, "Btn_Hp/Btn_HpWarning"), hpGaugeAnimationKey);
						// The recovery button stays active only while the gauge is below full.
						_main._actionButtonList[0].active(hpFillAmount < persentFull);

						hp = hp_;
					}
				}

				/// <summary>
				/// マップの曲切替時アニメーションくん
				/// </summary>
				private class EventTourMapCityAnimation
				{
					/// <summary>
					/// Amount that depth adds to or removes from each layered widget.
					/// </summary>
					public const int kDepthPoint = 100;

					/// <summary>
					/// 台座の名前
					/// </summary>
					public const string kNameCityPedestal = "City_Pedestal";

					/// <summary>
					/// ダメージパネルの名前
					/// </summary>
					public const string kNameCtrlDamage = "Ctrl_Damage";

					/// <summary>
					/// ダメージパネル
					/// </summary>
					public const string kNameDamagePanel = "Damage_Panel";

					/// <summary>
					/// ダメージラベル
					/// </summary>
					public const string kNameLabelDamage = "Label_Damage";

					/// <summary>
					/// Values index both _keyList and _playKeyList, so their order must match
					/// _keyList.
					/// </summary>
					public enum playKey
					{
						kNOn,
						kNOff,
						kSIn,
						kSOn,
						kSOut
					}

					private GameObject _ctrlImgObject;
					private bool _isCAnimation;
					/// <summary>
					/// Suffixes in playKey order.
					/// </summary>
					private string[] _keyList = { "N_On", "N_Off", "S_In", "S_On", "S_Out" };
					private string[] _playKeyList;
					private Animator _animator;
					private Animator _animatorClear;

					/// <summary>
					/// Builds each full state name from the animator controller's name, so a
					/// controller named X yields X_N_On through X_S_Out. It starts the image at
					/// colour index 1.
					/// </summary>
					public EventTourMapCityAnimation(GameObject obj_)
					{
						gameObject = obj_;
						_playKeyList = new string[System.Enum.GetNames(typeof(playKey)).Length];
						_animator = obj_.GetComponent<Animator>();
						string name = _animator.runtimeAnimatorController.name;
						for (int i = 0, max = _playKeyList.Length; i < max; ++i)
						{
							_playKeyList[i] = name + "_" + _keyList[i];
						}
						_ctrlImgObject = Util.getChild(obj_, "Ctrl_Img");
						texture = Util.getChildComp<UITexture>(_ctrlImgObject, "Img_City");
						widgetColor = _ctrlImgObject.GetComponent<WidgetColorContainerMaster>();
						widgetColor.ApplyColorIndex = 1;
						_animatorClear = Util.getChildComp<Animator>(obj_, "Ctrl_ClearPanel");
					}

					/// <summary>
					/// Restarts the mapped state from time 0 on layer 0, then sets the clear panel
					/// and colour for that key.
					/// </summary>
					public void play(playKey key_)
					{
						_animator.Play(_playKeyList[(int)key_], 0, 0);

						switch (key_)
						{
							case playKey.kNOn:
								// When isApplay is false, the clear panel turns On with colour 1;
								// when true, the panel turns Off with colour 0.
								if (!isApplay)
								{
									Util.playAnimation(_animatorClear, Util.AnimationKey.kOn);
									widgetColor.ApplyColorIndex = 1;
								}
								else 
								{
									Util.playAnimation(_animatorClear, Util.AnimationKey.kOff);
									widgetColor.ApplyColorIndex = 0;
								}
								break;
							case playKey.kSIn:
							case playKey.kSOn:
								widgetColor.ApplyColorIndex = 0;
								Util.playAnimation(_animatorClear, Util.AnimationKey.kOff);
								break;
							// Covers kNOff and kSOut. kSOut also starts the clear panel's In clip
							// and flags it so that disableClear can finish it.
							default:
								widgetColor.ApplyColorIndex = 1;
								if (key_ == playKey.kSOut)
								{
									Util.playAnimation(_animatorClear, Util.AnimationKey.kIn);
									widgetColor.ApplyColorIndex = 1;
									_isCAnimation = true;
								}
								break;
						}
					}

					/// <summary>
					/// When a flagged In clip's normalized time reaches 1, switches the clear panel
					/// to On and drops the flag. Otherwise it does nothing, so it can be polled.
					/// </summary>
					public void disableClear()
					{
						if (_isCAnimation)
						{
							if (_animatorClear.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
							{
								Util.playAnimation(_animatorClear, Util.AnimationKey.kOn);
								_isCAnimation = false;
							}
						}
					}

					/// <summary>
					/// Jumps to the state and puts the clear panel at an end frame: OnEnd for kNOn,
					/// InEnd for every other key. It also cancels any pending disableClear.
					/// </summary>
					public void skip(playKey key_)
					{
						_animator.Play(_playKeyList[(int)key_], 0, 0);
						Util.playAnimation(_animatorClear, (key_ != playKey.kNOn) ? Util.AnimationKey.kInEnd : Util.AnimationKey.kOnEnd);
						_isCAnimation = false;
					}

					/// <summary>
					/// Raises depth first, then copies the texture, the damage panel's visibility
					/// (the source's activeInHierarchy), the damage label text and the pedestal
					/// sprite name.
					/// </summary>
					public void copy(EventTourMapCityAnimation data_)
					{
						depth(true);
						texture.mainTexture = data_.texture.mainTexture;
						GameObject topDet = Util.getChild(gameObject, kNameCtrlDamage);
						topDet.SetActive(Util.getChild(data_.gameObject, kNameCtrlDamage).activeInHierarchy);
						Util.setUILabelTextFromString(topDet, "Damage_Panel/Label_Damage", Util.getChildComp<UILabel>(data_.gameObject, "Ctrl_Damage/Damage_Panel/Label_Damage").text);
						Util.getChildComp<UISprite>(gameObject, kNameCityPedestal).spriteName = Util.getChildComp<UISprite>(data_.gameObject, kNameCityPedestal).spriteName;
					}

					/// <summary>
					/// Adds kDepthPoint to the pedestal, damage panel, damage label and city
					/// texture, or subtracts it; a pedestal at depth 5 becomes 105 with true.
					/// </summary>
					public void depth(bool plus_)
					{
						int toggle = kDepthPoint * (plus_ ? 1 : -1);
						string detpk = kNameCtrlDamage + "/" + kNameDamagePanel;
						Util.getChildComp<UIWidget>(gameObject, kNameCityPedestal).depth += toggle;
						Util.getChildComp<UIWidget>(gameObject, detpk).depth += toggle;
						Util.getChildComp<UIWidget>(gameObject, detpk + "/" + kNameLabelDamage).depth += toggle;
						texture.gameObject.GetComponent<UIWidget>().depth += toggle;
					}

					public GameObject gameObject { get; private set; }
					/// <summary>
					/// Reading this on an object without a parent throws NullReferenceException.
					/// </summary>
					public GameObject parent
					{
						get
						{
							return gameObject.transform.parent.gameObject;
						}
					}
					public UITexture texture { get; set; }
					public WidgetColorContainerMaster widgetColor { get; set; }
					/// <summary>
					/// Only play reads this, and only for kNOn.
					/// </summary>
					public bool isApplay { private get; set; }
				}
				/// <summary>
				/// One clickable music entry. It keeps the entry object, jacket widget and song id
				/// so that ClickAction and DownloadEndAction can reach them.
				/// </summary>
				private class ActionViewMusicList : ActionViewClass
				{
					public ActionViewMusicList(EventTourSC main_) : base(main_)
					{
					}
					public GameObject obj { get; private set; }
					public WidgetColorContainer widget { get; private set; }
					public ushort id { get; private set; }
					public void set(GameObject obj_, WidgetColorContainer widget_, ushort id_)
					{
						obj = obj_;
						widget = widget_;
						id = id_;
					}
				}

				// リストに切り替える
				private IEnumerator<bool> RatorEventMoveMusicList()
				{
					// The HP button's collider is turned off before the transition so it can't be
					// pressed mid-animation.
					_actionButtonList[0].coliderEnabled(false);
					_mgoManagerClass.switching(EventTourObjectSwitch.phase.kBtnOut);
					// Each switching call is followed by a yield, so a frame passes before
					// isAllAnmEnd is polled.
					yield return false;

					while (!root.isAllAnmEnd())
					{
						yield return false;
					}

					_mgoManagerClass.switching(EventTourObjectSwitch.phase.kListIn);
					yield return false;

					while (!root.isAllAnmEnd())
					{
						yield return false;
					}

					// kBreak stops update from advancing this iterator; update has no kBreak case,
					// so nothing else runs until a handler changes the state.
					_state = eState.kBreak;
					yield break;
				}

				// 戻す
				private IEnumerator<bool> RatorBackActionList()
				{
					// Mirrors RatorEventMoveMusicList in reverse: the collider is re-enabled
					// first, then the list leaves and the button returns.
					_actionButtonList[0].coliderEnabled(true);
					_mgoManagerClass.switching(EventTourObjectSwitch.phase.kListOut);
					yield return false;

					while (!root.isAllAnmEnd())
					{
						yield return false;
					}

					_mgoManagerClass.switching(EventTourObjectSwitch.phase.kBtnIn);
					yield return false;

					while (!root.isAllAnmEnd())
					{
						yield return false;
					}

					_state = eState.kBreak;
					yield break;
				}

				/// <summary>
				/// 曲リストの1選択オブジェクトを作る
				/// </summary>
				/// <param name="obj_"></param>
				/// <param name="index_"></param>
				private void CreateMusicList(GameObject obj_, int index_)
				{
					// index_ selects the song key from the server's music list; the difficulty
					// entry is looked up with the padded tour difficulty.
					string songData = main._server.val.get.musicList[index_];
					var songBunki = DataManager.basicInfoData.master.m_song_event[songData];
					var songLP = DataManager.basicInfoData.master.m_song_difficulty_event[songData][Util.padByte2Str(main._server.data.u_event_tour_start.event_tour_difficulty)];
					GameObject jacketObject = Util.getChild(obj_, "Img_Jacket");
					// dlFile is true when the in-game music file check fails, which shows the
					// download icon and sets jacket colour 1.
					bool dlFile = !ResourceManager.ingameMusicFileCheck(Util.padUint2Str(songBunki.song_name_id));
					WidgetColorContainer widget = jacketObject.GetComponent<WidgetColorContainer>();
					SetJacketDLIcon(obj_, widget, dlFile);

					// ジャケット
					jacketObject.GetComponent<UITexture>().mainTexture = Util.getJacketTexture(songBunki.song_name_id);

					// 曲名
					Util.setUILabelTextFromId(obj_, "Label_MusicTitle", songBunki.song_name_id);

					// LPコスト
					Util.setUILabelTextFromString(obj_, "Label_LPNum", Util.padUShort2Str(songLP.need_lp));

					// ユニット名
					Util.setUILabelTextFromId(obj_, "Ctrl_Unit/Label_UnitName", Util.getSongNameIDtoGroupeNameID(songBunki.song_name_id));

					// Each call creates a separate action with type idx_ that captures this
					// entry's object, widget and song id, and adds it to _actionViewList.
					System.Action<GameObject, int> act = (o_, idx_) =>
					{
						ActionViewMusicList action = new ActionViewMusicList(this);
						action.type = idx_;
						action.index = index_;
						action.set(obj_, widget, songBunki.song_id);
						Util.attachClickEventToObject(o_
							, action.action);
						_actionViewList.Add(action);
					};
					// Type 0 goes to the _kBtnNameRules button and type 1 to _kBtnNameRanking;
					// ClickAction switches on these types.
					act(Util.getChild(obj_, _kBtnNameRules), 0);
					act(Util.getChild(obj_, _kBtnNameRanking), 1);
				}

				private void DownloadEndAction()
				{
					// Acts on the entry last set by ClickAction, so _callMusicList must already be
					// set.
					SetJacketDLIcon(_callMusicList.obj, _callMusicList.widget, false);
				}

				private void SetJacketDLIcon(GameObject obj_, WidgetColorContainer widget_, bool val_)
				{
					Util.getChild(obj_, "IconDownload").SetActive(val_);
					// Icon shown gives colour 1; icon hidden gives colour 0.
					widget_.ApplyColorIndex = !val_ ? 0 : 1;
				}

				protected override void WindowCloseAction()
				{
					// With no pending button, update has just set kBreak; only the clear map state
					// switches to kRator to resume the stored iterator.
					if (_callBackAction == null)
					{
						if (global::Common.RapData.EventRapData.tourMapState == kTourMapStateClear)
						{
							_state = eState.kRator;
						}
						return;
					}

					// The pending action is cleared before use so a later window close can't run
					// it again.
					ActionButtonClass act = _callBackAction;
					_callBackAction = null;

					// A shortage sends the user to the buy-disc overlay and leaves the map idle.
					if (main._window.isShortage)
					{
						root.SetMoveOver(overStep.kBuyDisc);
						root.MoveOver();
						_state = eState.kNone;
						return;
					}

					// Type 0 refreshes the gauge to full unit_hp and opens the belt recovery
					// window; type 1 starts RatorBackAction(0). Other types do nothing here.
					switch (act.type)
					{
						case 0:
							_hpGauge.set(main._server.data.u_event_tour_start.unit_hp);
							main._window.init(EventTourWindow.openType.kBeltHpRecover);
							_state = eState.kWindow;
							break;
						case 1:
							SetRator(RatorBackAction(0));
							break;
					}
				}

				protected override void SubmitEndAction()
				{
					// Resumes the stored iterator and refreshes reward point info after a
					// successful submit.
					_state = eState.kRator;
					main.SetRewardDataPtInfo();
				}

				protected override void MoveSupportSuccess()
				{
					if (root._moveSupport.isPlaySe)
					{
						ResidentCueManager.clickPlay();
					}
					root.SetSupportMove();

					_isLive = true;

					global::Common.RapData.EventRapData.unitLock = true;
					global::Common.RapData.EventRapData.isNotPlusHp = true;
					// お助け回避
					global::Common.RapData.EventRapData.isActiveCancel = true;

					// The next song is song_no_status + 1, so a status of 2 makes the field name
					// event_tour_place_id_ followed by padInt2Str(3).
					int readySongIndex = main._server.data.u_event_tour_start.song_no_status + 1;
					string difficulty = Util.padByte2Str(main._server.data.u_event_tour_start.event_tour_difficulty);
					string currentSong = Util.padInt2Str(readySongIndex);
					string currentPosition = string.Empty;
					int stage = 0;

					// 今回挑む曲のステージ番号などを取得
					var eventTourInfoType = typeof(Server.EventTourInfoData);
					var eventTourInfoData = DataManager.basicInfoData.master.m_event_tour[root._keyEventId];
					// Fields are read by name through reflection. An unknown name makes GetField
					// return null and throws, and the ushort unbox needs the field to be a ushort.
					currentPosition = Util.padUShort2Str((ushort)eventTourInfoType.GetField("event_tour_place_id_" + Util.padInt2Str(readySongIndex)).GetValue(eventTourInfoData));

					var eventTourPlaceType = typeof(Server.EventTourPlace);
					var eventTourPlaceData = DataManager.basicInfoData.master.m_event_tour_place[currentPosition];
					// The stage field comes from the difficulty; the (int)(uint) cast needs the
					// boxed value to be a uint.
					stage = (int)(uint)eventTourPlaceType.GetField("stage_id_" + Util.padInt2Str(main._server.data.u_event_tour_start.event_tour_difficulty)).GetValue(eventTourPlaceData);

					// A stage of 137 gives 13.7, floored to 13, and that becomes the stage key.
					string stageKey = Util.padInt2Str(Util.manualFloor(stage / 10d));

					global::Common.RapData.EventRapData.stageKey = stageKey;
					global::Common.RapData.EventRapData.fixStage = stage;
					root._eventMusicInfo.set(root._eventMusicInfo.info.song_id, main._server.data.u_event_tour_start.event_tour_difficulty);
					global::Common.RapData.EventRapData.eventMusic = root._eventMusicInfo.info;
					global::Common.RapData.EventRapData.eventMusicDifficulty = root._eventMusicInfo.detail;

					// ライブが決まった。
					var tmpTourInGameData = global::Common.RapData.EventRapData.tourInGameData;
					tmpTourInGameData.elements = global::Common.RapData.EventRapData.eventMusic.song_type;

					// ポイント倍率を取得
					var songData = DataManager.basicInfoData.master.m_event_tour_song[root._keyEventId][difficulty][currentSong];
					tmpTourInGameData.baseRate = songData.point_bonus_rate;
					tmpTourInGameData.damageRate = songData.damage_rate;

					// HP
					tmpTourInGameData.hpMax = (int)main._server.data.u_event_tour_start.unit_hp;
					tmpTourInGameData.hpCurrent = (int)_hpGauge.hp;

					global::Common.RapData.EventRapData.tourInGameData = tmpTourInGameData;

					global::Common.RapData.EventRapData.tourInfoData = DataManager.basicInfoData.master.m_event_tour[root._keyEventId];
					global::Common.RapData.EventRapData.tourEndData = main._server.data;
					// True when the current position is the last city.
					global::Common.RapData.EventRapData.tourIsEndFinal = _currentPosition == _listCityObject.Length - 1;

					_state = eState.kNone;
				}

				/// <summary>
				/// 選択肢をタッチ
				/// </summary>
				/// <param name="act_"></param>
				protected override void ClickAction(ActionViewClass act_)
				{
					// A false result from ToggleTouch drops the touch.
					if (!root.ToggleTouch())
					{
						return;
					}

					// The cast throws InvalidCastException for any other view type.
					_callMusicList = (ActionViewMusicList)act_;

					// Music info is set before either branch so both the support flow and the info
					// window see the chosen song.
					root._eventMusicInfo.set(_callMusicList.id, main._server.data.u_event_tour_start.event_tour_difficulty);

					switch (act_.type)
					{
						// Type 0 runs the move-support iterator; type 1 opens the music info
						// window.
						case 0:
							SetRator(root._moveSupport.update());
							break;
						case 1:
							main._window.init(EventTourWindow.openType.kMapMusicInfo);
							_state = eState.kWindow;
							break;
					}
				}

				/// <summary>
				/// コントローラをタッチ
				/// </summary>
				/// <param name="act_"></param>
				protected override void ClickAction(ActionButtonClass act_)
				{
					if (!root.ToggleTouch())
					{
						return;
					}

					// kWindow is set before the switch; case 2 then replaces it with kRator
					// through SetRator.
					_state = eState.kWindow;

					switch (act_.type)
					{
						// HP回復
						case 0:
							main._window.init(EventTourWindow.openType.kMapHpRecover);
							break;

						// リセット
						case 1:
							main._window.init(EventTourWindow.openType.kMapReset);
							break;

						// 曲リストで選ぶよ
						case 2:
							ResidentCueManager.clickPlay();
							SetRator(RatorEventMoveMusicList());
							break;
					}
					// Stored for WindowCloseAction, which clears it and acts on its type.
					_callBackAction = act_;
				}
			}

			private partial class EventTourSC : IEventTour
			{
				/// <summary>
				/// Objects that active toggles and PlayMgoListAnimation animates.
				/// </summary>
				protected List<MenuGameObject> _mgoList;
				protected IEnumerator<bool> _rator;
				protected eState _state;
				protected ActionButtonClass[] _actionButtonList;
				protected List<ActionViewClass> _actionViewList;
				protected ActionButtonClass _callBackAction;

				public EventTourSC()
				{
				}

				public Event.EventTour main { get; set; }

				public virtual void awake()
				{
					_mgoList = new List<MenuGameObject>();
					_actionViewList = new List<ActionViewClass>();
				}

				public virtual void init()
				{
				}

				public virtual void update()
				{
					// Runs one step of the current state each frame; kNone and kBreak do nothing.
					switch (_state)
					{
						// ナンチャッテコルーチン
						case eState.kRator:
							// When MoveNext returns false, the iterator is disposed and released.
							if (!_rator.MoveNext())
							{
								_rator.Dispose();
								_rator = null;
							}
							break;
						// サーバ送信
						case eState.kSubmit:
							// Polled until submit returns true; an abort goes to MoveError instead
							// of SubmitEndAction.
							if (main._server.submit())
							{
								_state = eState.kNone;
								if (!main._server.isAbort)
								{
									SubmitEndAction();
									root._bannerManager.resume(true);
								}
								else
								{
									MoveError();
								}
							}
							break;
						// ウィンドウ開くアニメーション
						case eState.kWindow:
							// Polled until the window finishes. kBreak is set before
							// WindowCloseAction runs so that the handler can replace it.
							if (main._window.open())
							{
								if (!main._server.isAbort)
								{
									root._bannerManager.resume(true);
									_state = eState.kBreak;
									if (main._window.isEnter)
									{
										WindowCloseAction();
									}
								}
								else
								{
									MoveError();
								}
							}
							break;
						// Disables touch for one frame, then goes idle.
						case eState.kView:
							root.ToggleTouch(false);
							_state = eState.kNone;
							break;
					}

					// Banners update every frame whatever the state.
					root._bannerManager.update();
				}

				/// <summary>
				/// 戻るボタン起動時
				/// </summary>
				public virtual void backAction()
				{
				}

				/// <summary>
				/// このセクションを終了します
				/// </summary>
				/// <returns></returns>
				public virtual IEnumerator<bool> terminate()
				{
					yield break;
				}

				/// <summary>
				/// オブジェクトの有効/無効を切り替えます
				/// </summary>
				/// <param name="active_"></param>
				public void active(bool active_)
				{
					for (int max = _mgoList.Count, i = 0; i < max; ++i)
					{
						_mgoList[i].gameObj.SetActive(active_);
					}
				}

				protected Event root
				{
					get
					{
						return main.main;
					}
				}

				/// <summary>
				/// Replaces any current iterator without disposing it.
				/// </summary>
				protected void SetRator(IEnumerator<bool> rator_)
				{
					_rator = rator_;
					_state = eState.kRator;
				}

				/// <summary>
				/// Plays key_ on every listed object except those passed in args_.
				/// </summary>
				protected void PlayMgoListAnimation(string key_, params MenuGameObject[] args_)
				{
					List<MenuGameObject> passList = new List<MenuGameObject>(args_);
					for (int i = 0; i < _mgoList.Count; ++i)
					{
						if (!passList.Contains(_mgoList[i]))
						{
							root.PlayAnimation(_mgoList[i], key_);
						}
					}
				}

				/// <summary>
				/// When no data is held yet, this queues a kGetData request and switches to
				/// kSubmit; the same call then returns false.
				/// </summary>
				protected bool GetUserData()
				{
					if (!main._server.isData)
					{
						main._server.init(EventTourServer.eType.kGetData);
						_state = eState.kSubmit;
					}
					return main._server.isData;
				}
			}
		}
	}
}
