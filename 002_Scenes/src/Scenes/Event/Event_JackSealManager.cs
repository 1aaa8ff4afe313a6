/*
 * Drives the jack event's seal sheet. A seal count from getSealCount is split into two levels at
 * _kSealLevelBorder, and the panels, boss icons and result animations are drawn from that split.
 * open, or corutine stepping it each frame, polls the nested window's state machine until the
 * sequence ends, then fires at most one of the callbacks stored by setAction. A level-up request
 * runs through the nested server class, whose success handler stores the new seal data and calls
 * SetLevelStatus. On the result scene, setLevelUpDownStatus sets the staging state read by
 * initJackResult, setJackResultData and openResult, and setJackResultData captures the animator
 * used by play and resultProcess.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Event  {
	public partial class Event {
		public partial class EventJackSealManager {
			/// <summary>
			/// True while the seal count is below _kSealLevelBorder; only SetLevelStatus assigns
			/// it.
			/// </summary>
			public bool			isLevel1	{ 
				get;
				private set; 
			}

			/// <summary>
			/// Rebuilds the level state from getSealCount(0): _isSealReset is true for any non-zero
			/// count, and isLevel1 holds below the border. It is called again after a successful
			/// level-up response, so later windows see the server's count.
			/// </summary>
			private void SetLevelStatus() {
				_sealCount		= getSealCount(0);
				_isSealReset	= _sealCount != 0;
				isLevel1		= _sealCount < _kSealLevelBorder;
			}

			///==========================================================
			/// JCシールリザルトのレベルデータ調整
			///==========================================================
			private static void SetSealLevelData(GameObject obj_, bool isLevel1_) {
				GameObject ctrl1 = Util.getChild(obj_, "Ctrl_PanelLv1");
				GameObject ctrl2 = Util.getChild(obj_, "Ctrl_PanelLv2");

				ctrl1.SetActive(isLevel1_);
				ctrl2.SetActive(!isLevel1_);
			}

			///==========================================================
			/// JCシールリザルトのシールデータ調整
			///==========================================================
			private static void SetSealObjectData(GameObject obj_, bool isLevel1_, Action<int, Animator> act_ = null, bool isMax_ = false) {
				int val		= getSealCount(0);
				int offset  = val;
				string str  = "1"; 

				// Level 1 lights the first val icons. Level 2 subtracts the border, and isMax_
				// forces offset to twice the border so every icon is lit. For example, with a
				// border of 5, a count of 7 on level 2 gives an offset of 2, which lights Icon01
				// and Icon02.
				if (!isLevel1_ || isMax_) {
					offset	= val - _kSealLevelBorder;
					str		= "2"; 

					if (isMax_) {
						offset	= _kSealLevelBorder * 2;
					}
				}

				// The level label uses the same "1" or "2" that selects the boss sheet below.
				Util.setUILabelTextFromString(obj_, "Label_Lv", 
												Util.replaceMulti(StringIchuManager.getString(LSE.enStr.System_JcLv), 
												new string[] { str })
				);

				string pfcs = null;

				// isResult picks between the event-scene and the result-scene boss icon prefab.
				if (!isResult) {
					pfcs = "Data/UI/Event/Event_JCBossLv";
				}
				else {
					pfcs = "Data/UI/Result/Result_Event_JCBossLv";
				}

				GameObject pref_	= ResourceManager.load<GameObject>(pfcs);
				// Boss ids are keyed by zero-based slot as a string, so "0" belongs to Icon01, and
				// each stored value is shifted down by one below.
				Dictionary<string, int> dic = DataManager.basicInfoData.master.event_jack_config.boss_sheet[str].event_jack_boss_ids;

				GameObject parent_  = Util.getChild(obj_, "Ctrl_IconBase");
				for (int i = 1; i <= _kSealLevelBorder; ++i) {
					// Icon i is lit when its zero-based slot is below offset.
					bool isFlg		= i - 1 < offset;

					GameObject go	= Util.getChild(obj_, "Ctrl_Icon/Icon" + Util.padInt2Str(i, 2));
					go.SetActive(isFlg);

					// The callback receives the one-based icon number and that icon's Animator,
					// and only for lit icons; setJackResultData uses it to pick out the newly
					// added seal.
					if (isFlg && act_ != null) {
						act_(i, go.GetComponent<Animator>());
					}

					int boss_id = dic[Util.padInt2Str(i - 1, 1)] - 1;

					string linkPath = Util.replaceMulti("Icon{0}/Link_JCSealIcon", new string[] { Util.padInt2Str(i, 2) });
					GameObject addLinkObj = Util.getChild(parent_, linkPath);

					//まずは削除
					if (addLinkObj.transform.childCount > 0) {
						// The child count is read once and index 0 is removed on each pass.
						// DestroyImmediate detaches the child at once, so the next child moves to
						// index 0; a deferred Destroy would hit the same child again and again.
						for (int j = 0, length = addLinkObj.transform.childCount; j < length; ++j) {
							UnityEngine.Object.DestroyImmediate(addLinkObj.transform.GetChild(0).gameObject);
						}
					}

					//１回取得中ボスの場合は表示
					if (boss_id > 0 && !isFlg) {
						//ここで作る
						GameObject tmp = NGUITools.AddChild(addLinkObj, pref_);
						// Boss markers are rebuilt only on unlit slots whose shifted id is above
						// zero, and the label shows that shifted id.
						Util.setUILabelTextFromString(tmp, "Icon/Label_Boss", Util.padInt2Str(boss_id, 1));
					}
				}
			}

			/// <summary>
			/// Stores the outcome callbacks that open reads; middle_ goes to the window and runs
			/// when its result step opens. success_ and shop_ are invoked with no null check, so
			/// they must be set before open reaches those outcomes.
			/// </summary>
			public void setAction(Action success_, Action abort_, Action shop_, Action middle_ = null, Action cancel_ = null) {
				_success			= success_;
				_abort				= abort_;
				_cancel				= cancel_;
				_moveShop			= shop_;
				_window.callBack	= middle_;
			}

			/// <summary>
			/// Wraps open for StartCoroutine, yielding once per poll until the window sequence
			/// ends.
			/// </summary>
			public IEnumerator corutine() {
				var rator		= open();
				while (rator.MoveNext()) {
					yield return false;
				}
			}

			public void setType(type type_) {
				_type	= type_;
			}

			public IEnumerator<bool> open() {
				// Resets the window to its default entry step, which is the check step when
				// setType chose kCheck.
				_window.init(EventJackSealWindow.openType.kDefault);

				while (!_window.open()) {
					yield return false;
				}

				// Outcomes are checked in priority order: a confirmed level-up first, then a
				// chosen trip to the shop, then a server abort. Anything else is a plain close and
				// runs the optional cancel.
				if (_window.isEnter) {
					_success();
				} else {

					if (_window.isShortage) {
						_moveShop();
					} else if (_sever.isAbort) {
						_abort();
					} else {
						if (_cancel != null) {
							_cancel();
						}
					}
				}
			}

			//アニメーションで呼ぶのはリザルトシーンのみ
			public void resultProcess(bool skip_) {
				// Runs only when setJackResultData marked a seal as added and play found its
				// animator. The first call starts the in animation; later calls wait for it to
				// end, or for skip_, then play the get animation once and clear _play so nothing
				// repeats.
				if (_isAdd && _play) {
					if (!_isStart) {
						Util.playAnimation(_rAnim, Util.AnimationKey.kIn);
						_isStart = true;
					} else {
						if (_rAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f || skip_) {
							Util.playAnimation(_rAnim, Util.AnimationKey.kGet);
							_play = false;
						}
					}
				}
			}

			public bool isBossConfirm() {
				// Looks up the slot just after the filled ones. A level-2 count of border+2 gives
				// val 2 and key "2", which SetSealObjectData uses for Icon03.
				string str = isLevel1 ? "1" : "2";

			    int val = _sealCount;
					
				if (!isLevel1) {
					val -= _kSealLevelBorder;
				}
					    
				int bossId = DataManager.basicInfoData.master.event_jack_config.boss_sheet[str].event_jack_boss_ids[Util.padInt2Str(val, 1)] - 1;
				
				// After the minus-one shift, an id of 0 or lower is not treated as a boss.
				return bossId > 0;
			}

			public void setJackResultData(GameObject obj_, bool isAdd_) {
				// A level change suppresses the add animation, so every lit icon only plays its on
				// state.
				_isAdd					= _levelStagingState != levelStagingState.kNone ? false : isAdd_;

				//レベルを跨いで上昇してる場合は変更する
				var isLevel1_ = isLevel1;
				// When a level was crossed, the sheet from before the change is drawn. After a
				// level-up isLevel1 is false, so level 1 is shown full; after a level-down it is
				// true, so level 2 is shown with isMax_ lighting every icon.
				if (_levelStagingState != levelStagingState.kNone) {
					isLevel1_	= !isLevel1_;	
				}

				// index is the one-based icon of the newest seal, and -1 matches no icon. With a
				// border of 5 and a count of 7, index becomes 2, so Icon02's animator is kept for
				// resultProcess while Icon01 plays on.
				int index			= !_isAdd ? -1 : _instance._sealCount;

				if (!isLevel1_) {
					index -= _kSealLevelBorder;
				}

				// Cleared so that play leaves _play false when no icon matches index.
				_rAnim = null;

				Action<int, Animator> act = delegate(int index_, Animator anim_) {
					if (index != index_) {
						Util.playAnimation(anim_, Util.AnimationKey.kOn);
					} else {
						_rAnim = anim_;
					}
				};

				SetSealLevelData(obj_, isLevel1_);
				SetSealObjectData(Util.getChild(obj_, _kCtrlPanelName), isLevel1_, act, _levelStagingState == levelStagingState.kLevelDown);
			}

			///==========================================================
			/// リザルトのレベル上下判定
			///===========================================================
			public void setLevelUpDownStatus() {
				// A count of exactly the border means the count just reached level 2, and a count
				// of zero means the sheet was reset. Any other count leaves the staging state
				// unchanged.
				if (_sealCount == _kSealLevelBorder) {
					_levelStagingState	= levelStagingState.kLevelUp;
				} else if (_sealCount == 0) {
					_levelStagingState	= levelStagingState.kLevelDown;
				}
			}

			public void play() {
				_play = _rAnim != null;
			}

			public void initJackResult() {
				// Only a level change needs a window on the result scene, and the window starts at
				// the matching result step.
				if (_levelStagingState != levelStagingState.kNone) {
					EventJackSealWindow.openType open = EventJackSealWindow.openType.kLevelDown; 
						
					if (_levelStagingState == levelStagingState.kLevelUp) {
						open = EventJackSealWindow.openType.kLevelUp;
					}

					_window.init(open);
				}
			}

			/// <summary>
			/// Returns true at once when no level change is staged. Otherwise it polls the window
			/// on each call and, once the window ends, redraws the panel for the current level
			/// without animation callbacks.
			/// </summary>
			public bool openResult(GameObject obj_) {
				bool res = true;

				if (_levelStagingState != levelStagingState.kNone) {
					res = _window.open();

					if (res) {
						SetSealLevelData(obj_, isLevel1);
						SetSealObjectData(Util.getChild(obj_, _kCtrlPanelName), isLevel1);
					}
				}

				return res;
			}

			public void release() {
				GC.SuppressFinalize(this);
				_window = null;
				_sever	= null;
			}

			/// <summary>
			/// Window state machine polled by open each frame. Each step opens its window once and
			/// clears _step; button handlers and closeAction choose what comes next. _sequeEnd
			/// becomes true only when closeAction runs with _next at kFinish.
			/// </summary>
			class EventJackSealWindow : EventWindowCommon {
				const string			_kWindowKey				= "EventJackSealManager";
				const string			_kWindowKeyShortage		= "DiscShortage";

				const string			_kPathLinkSheet			= "Link_Sheet";

				private EventJackSealManager								_main;

				private windowBodyData										_wbdLevelUpConfirm;
				private windowBodyData										_wbdLevelUpResult;
				private windowBodyData										_wbdLevelUpCheck;

				private windowBodyData										_wbdResultLevelUp;
				private windowBodyData										_wbdResultLevelDown;

				/// <summary>
				/// Button handlers for each window layout, keyed by the button id the window
				/// manager reports.
				/// </summary>
				private Dictionary<int, Action>								_dicYesNo;
				private Dictionary<int, Action>								_dicCenterOk;
				private Dictionary<int, Action>								_dicShortageYesNo;

				//==========================================================
				// 外部用プロパティ
				//==========================================================
				public Action	callBack {
					get;
					set;
				}

				public bool isShortage {
					get;
					private set;
				}

				private GameObject _seal;

				//==========================================================
				// process制御
				//==========================================================
				enum step {
					kNone	= 0,
					kConfirm,
					kResult,
					kCheck,
					kShortage,

					kResultLevelDown,
					kResultLevelUp,
					kSubmit,	//サーバーへ通信
					kFinish,	//終了
				}

				public enum openType {
					kDefault	= 0,
					kLevelUp	,
					kLevelDown	,
				}


				/// <summary>
				/// _step is the step open acts on next; _next is where closeAction moves once the
				/// current window closes.
				/// </summary>
				private step	_step;
				private step	_next;
				
				public EventJackSealWindow(EventJackSealManager main_) : base(_kWindowKey){
					_wbdLevelUpConfirm	= new windowBodyData(
						LSE.enStr.Event_Event_Jack_WindowTitle_17, "Event_LinkWinW_JCSheetLvUp"
					);

					_wbdLevelUpResult	= new windowBodyData(
						LSE.enStr.Event_Event_Jack_WindowTitle_18, "Event_LinkWinW_JCSheetLvUp_2"
					);
						
					_wbdLevelUpCheck	= new windowBodyData(
						LSE.enStr.Event_Event_Jack_WindowTitle_19, "Event_LinkWinM_JCSheet"
					);

					_wbdResultLevelUp	= new windowBodyData(
						LSE.enStr.Event_Event_Jack_WindowTitle_22, LSE.enStr.Event_Event_Jack_Window_22
					);

					_wbdResultLevelDown	= new windowBodyData(
						LSE.enStr.Event_Event_Jack_WindowTitle_21, LSE.enStr.Event_Event_Jack_Window_21
					);

					_dicYesNo					= new Dictionary<int, Action>();
					_dicYesNo.Add(16, ClickActionShut);
					_dicYesNo.Add(8, ClickActionYes);	
			
					_dicCenterOk				= new Dictionary<int, Action>();
					_dicCenterOk.Add(4, ClickActionShut);

					_dicShortageYesNo			= new Dictionary<int, Action>();
					_dicShortageYesNo.Add(8, ClickActionYesShortage);
					_dicShortageYesNo.Add(16, CloseShortage);

					_seal	= ResourceManager.load<GameObject>("Data/UI/Event/Event_JCSeal");

					_main	= main_;
				}
				~EventJackSealWindow() {
				}

				
				/// <summary>
				/// Picks the entry step, then clears the abort and shortage flags left by an
				/// earlier run before the base reset.
				/// </summary>
				public void init(openType type_) {
					switch (type_) {
						case openType.kDefault:
							_step = _main._type == EventJackSealManager.type.kCheck ? step.kCheck : step.kConfirm;
							break;

						case openType.kLevelDown:
							_step = step.kResultLevelDown;
							break;

						case openType.kLevelUp:
							_step = step.kResultLevelUp;
							break;
					}

					_main._sever.isAbort	= false;
					isShortage				= false;

					base.init();
				}

				public override bool open() {
					switch (_step) {
						// The submit step returns straight from the switch, so _step stays kSubmit
						// and the server is polled every frame until submit reports done. On
						// success the window closes with isEnter set and _next still at kResult
						// from ClickActionYes. An abort closes toward kFinish, and any other
						// failure re-enables touch and leaves the confirm window up for another
						// try.
						case step.kSubmit: {
								if(_main._sever.submit()) {
									if(_main._sever.success) {
										Close();
										isEnter	= true;
									} else {
										if (_main._sever.isAbort) {
											_next = step.kFinish;
											Close();
										} else {
											NoTouchManager.touchPermit = true;
										}
									}
									_step = step.kNone;
								}
							}

							return false;

						case step.kConfirm: {
								WindowManager.boxOpenId42(
									_kWindowKey,
									_wbdLevelUpConfirm.title, _wbdLevelUpConfirm.pref,
									WindowManager.scrollType.kScroll01clippingNone,
									_dicYesNo, closeAction
								);

								GameObject			body		= WindowManager.bodyObject(_kWindowKey);
								GameObject			ctrlSheet	= Util.getChild(body, "Ctrl_Sheet");

								Func<string, GameObject> act = delegate(string path_) {
									GameObject go	= NGUITools.AddChild(Util.getChild(ctrlSheet, path_), _seal);
									sheetObjectReset(go);
									return go;
								};

								// Both level sheets are drawn side by side, and setSealData fills
								// each one for its level.
								GameObject lvGo1	= act("Link_SheetLv1");
								GameObject lvGo2	= act("Link_SheetLv2");

								Event.EventJackSealManager.setSealData(lvGo1, true, false);
								Event.EventJackSealManager.setSealData(lvGo2, false, false);

								string	key			= "Label_Text3";

								GameObject go1		= Util.getChild(body, "Ctrl_pattern1");
								GameObject go2		= Util.getChild(body, "Ctrl_pattern2");

								string	str			= Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_17_3), 
																		new string[]{Util.padUShort2Str(DataManager.userStatus.disc_total(), 1)}
														);
								// A non-zero count selects the second pattern, which also shows
								// the current count; a zero count uses the first pattern. In both
								// cases the disc total fills Label_Text3.
								if (_main._isSealReset) {
									Util.setUILabelTextFromString(go2, "Label_Text2", 
													Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_17_2), 
													new string[]{Util.padInt2Str(_main._sealCount, 1)})
									);
									Util.setUILabelTextFromString(go2, key, str);
								} else {
									Util.setUILabelTextFromString(go1, key, str);
								} 
								
								go1.SetActive(!_main._isSealReset);
								go2.SetActive(_main._isSealReset);

							}
							break;

						case step.kResult: {
								WindowManager.boxOpenId12(
									_kWindowKey,
									_wbdLevelUpResult.title, _wbdLevelUpResult.pref, 
									WindowManager.scrollType.kScroll01clippingNone,
									_dicCenterOk, closeAction
								);

								GameObject	obj		= WindowManager.bodyObject(_kWindowKey);

								// After a level-up the result shows the level 2 sheet. callBack
								// then lets the caller run its own result processing as this
								// window opens.
								GameObject	lvGo	= NGUITools.AddChild(Util.getChild(obj, _kPathLinkSheet), _seal);

								Event.EventJackSealManager.setSealData(lvGo, false, false);
								sheetObjectReset(lvGo);

								//ポップする時のリザルト処理
								if (callBack != null) {
									callBack();
								} 
							}
							break;

						case step.kCheck: {
								WindowManager.boxOpenId12(
									_kWindowKey,
									_wbdLevelUpCheck.title, _wbdLevelUpCheck.pref, 
									WindowManager.scrollType.kScroll01clippingNone,
									_dicCenterOk, closeAction
								);

								GameObject	obj		= WindowManager.bodyObject(_kWindowKey);

								GameObject	lvGo	= NGUITools.AddChild(Util.getChild(obj, _kPathLinkSheet), _seal);
								sheetObjectReset(lvGo);

								string		str		= "1";
								int			offset  = _main._sealCount;

								// The check text shows the level as a full-width digit together
								// with the count within that level.
								if (!_main.isLevel1) {
									str			= "2";
									offset		-= _kSealLevelBorder;
								}

								switch (str) {
									case "1":
										str	= "１";
										break;
									case "2":
										str	= "２";
										break;
								}

								Event.EventJackSealManager.setSealData(lvGo, _main.isLevel1, false);

								Util.setUILabelTextFromString(obj, "Label_Text", 
												Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Jack_Window_19),
												new string[]{str, Util.padInt2Str(offset, 1)}));

							}
							break;

						case step.kResultLevelUp: {
								WindowManager.boxOpenId02(
									_kWindowKey,
									_wbdResultLevelUp.title, _wbdResultLevelUp.body,
									WindowManager.scrollType.kScroll01clippingNone,
									_dicCenterOk, closeAction
								);
							}
							break;

						case step.kResultLevelDown: {
								WindowManager.boxOpenId02(
									_kWindowKey,
									_wbdResultLevelDown.title, _wbdResultLevelDown.body,
									WindowManager.scrollType.kScroll01clippingNone,
									_dicCenterOk, closeAction
								);
							}
							break;

						case step.kShortage: {
								OpenDiscShortageWindow(
									_dicShortageYesNo, null, _kWindowKeyShortage
								);
							}
							break;
					}

					// Clearing the step stops the same window from opening again on the next poll.
					_step = step.kNone;

					return _sequeEnd;
				}

				private void ClickActionYes() {
					// Taps are ignored while touch is blocked, such as during the server request.
					if (!NoTouchManager.touchPermit) {
						return;
					}

					//リソース不足判定OK
					if (DataManager.userStatus.disc_total() < 1) {
						_step	= step.kShortage;
						return;
					}

					//リザルト判定
					_main._sever.init(EventJackSealServer.type.kLevelUp);
					_step		= step.kSubmit;
					_next		= step.kResult;

					// Touch stays blocked until closeAction or a failed submit allows it again.
					NoTouchManager.touchPermit = false;
				}

				///==========================================================
				/// コールバック処理
				///==========================================================
				private void ClickActionShut() {
					if (!NoTouchManager.touchPermit) {
						return;
					}

					ClickActionUnification(step.kFinish);
				}

				private void ClickActionUnification(step step_) {
					_next	= step_;
					Close();
				}

				private void closeAction() {
					// Only a finish target ends the sequence. Any other target, such as kResult
					// after a successful submit, opens its window on the next poll.
					if (_next == step.kFinish) {
						_sequeEnd = true;
					}

					NoTouchManager.touchPermit= true;
					_step = _next;
				}

				private void sheetObjectReset(GameObject obj_) {
					obj_.GetComponent<Animator>().enabled	= false;
					obj_.transform.localPosition			= Vector3.zero;
				}

				///==========================================================
				/// 不足時のコールバック処理
				///==========================================================
				private void ClickActionYesShortage() {
					// Marks the shop route so the manager's open calls the shop action, then
					// closes the shortage window and the main window toward finish.
					isShortage	= true;
					CloseShortage();
					ClickActionUnification(step.kFinish);
				}

				/// <summary>
				/// Closes only the shortage window and leaves the confirm window open.
				/// </summary>
				private void CloseShortage() {
					Close(_kWindowKeyShortage);
				}

				private void CloseActionShortage() {
					if (isShortage) {
						Close();
					}
				}
			}

			private class EventJackSealServer : EventServerCommon{
				private ushort			_eventId;
				private EventJackSealManager	_main;

				public enum type {
					kLevelUp,
				}

				public EventJackSealServer(EventJackSealManager main_, ushort eventId_) {
					_eventId		= eventId_;
					_main			= main_;
				}
				~EventJackSealServer() {
				}

				/// <summary>
				/// Prepares a fresh request enumerator for submit to step through.
				/// </summary>
				public void init(type type_) {
					base.init();

					switch (type_) {
						case type.kLevelUp:
							_ratorSubmit	= RatorLevelUp();
							break;
					}
				}

				private IEnumerator<ServerConnectingBase.response> RatorLevelUp() {
					LoadingCtlManager.connectingDraw(true);

					// res stays kFaild unless the success handler runs, so an error yields failure
					// after the wait.
					ServerConnectingBase.response	res		= ServerConnectingBase.response.kFaild;
					string							key		= Util.padUShort2Str(_eventId, 1);

					global::Common.Network.Request.eventJackLevelUpRequest	req;

					req				= new global::Common.Network.Request.eventJackLevelUpRequest(
										_eventId
					);

					Action<global::Common.Data.Server.EventJackLevelUp>			act;

					act				= delegate(global::Common.Data.Server.EventJackLevelUp success_) {
										DataManager.discUpdate(success_.u_status);
										DataManager.userData.u_event_jack_seal = success_.u_event_jack_seal;
										// Recomputing the level here keeps isLevel1 and the counts
										// in step with the stored seal data before the result
										// window draws.
										_main.SetLevelStatus();
										res	= ServerConnectingBase.response.kSuccess;
									};

					NetworkManager.eventJackLevelUpAccess(
						req, act, this.RequestErrorHandleAction
					);

					// Reports kWait on every step while any network access is active.
					while (NetworkManager.isNetworkActive()) {
						yield return ServerConnectingBase.response.kWait;
					}

					LoadingCtlManager.connectingDraw(false);
					yield return res;
				}
			}

			/// <summary>
			/// Level change found on the result scene, set by setLevelUpDownStatus.
			/// </summary>
			private enum levelStagingState {
				kNone	= 0,
				kLevelUp	,
				kLevelDown	,
			}

			/// <summary>
			/// kCheck makes the default window open at the check step instead of the confirm step.
			/// </summary>
			public enum type {
				kDefault	= 0,
				kCheck		,
			}
		}
	}
}
