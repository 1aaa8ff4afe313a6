/*
 * Runs the bingo event's pop-up dialogs and builds the bingo main screen. EventBingoWindow is a
 * step machine: init turns an openType into a first step, and open() is called again and again; it
 * opens the window for the current step and then drops back to kNone. Button handlers store a
 * follow-up step in _next and close the window, and CloseAction then copies _next into _step for
 * the next open() call. Server actions move to kSubmit, which polls server.submit() and closes
 * every key in _listWindowKey on success or abort. EventBingoMain.awake loads the screen objects,
 * clones three bingo panels into each scroll cell and wires panel and button clicks.
 */
using UnityEngine;
using System.Collections.Generic;

using Scenes.Common;
using Action = System.Action;

namespace Scenes.Event
{
	//==============================================================================
	/// <summary>
	/// メニューシーンクラス
	/// </summary>
	public partial class Event : Scenes.Menu.SubMenuCommon
	{
		//==============================================================================
		/// <summary>
		/// ビンゴイベントクラス
		/// </summary>
		private partial class EventBingo : IEvent
		{		
			//==============================================================================
			/// <summary>
			/// ビンゴイベントウィンドウクラス
			/// </summary>
			private partial class EventBingoWindow : EventWindowCommon {
				//==============================================================================
				/// <summary>
				/// ウィンドウ種類
				/// </summary>
				public enum openType {
					/// <summary>
					/// Public kinds of dialog a caller can ask for; init maps each to a step,
					/// except kNone and kSelectVenue, which have no case there and leave _step as
					/// it was.
					/// </summary>
					kNone,
					kRules,
					kResetCharge,
					kResetNoChage,
					kSelectVenue,
					kStepUp,
					kSelectDiffculty,
					kNoticeSetting,
					kDownLoad,
					kLpShortage,
					kDiscShortage,
					kDownLoadPrefab,
					kMovingConfirm,
					kMovingAlert,

				}
				//==============================================================================
				/// <summary>
				/// ウィンドウシークエンス
				/// </summary>
				private enum step {
					/// <summary>
					/// Internal sequence states read by open(); kSubmit, kAnimationCheck and
					/// kDownLoadPrefabRun are only reached from handlers or from other steps, never
					/// directly from init.
					/// </summary>
					kNone, 

					kSelectVenue,
					kSelectDifficulty, 

					kResetChargeConfirm, 
					kResetChargeShrotage, 
					kResetNoChargeConfirm, 
					kBingoStepUp, 

					kDownLoad, 
					kLpShortage,
					kBingoStepUpShortage,

					kNoticeSetting,
					kDownLoadPrefab,
					kDownLoadPrefabRun,

					kMovingConfirm,
					kMovingAlert,
					kRules,

					kSubmit, 
					kAnimationCheck,
					kFinish 
				}

				///==============================================================================
				/// <summary>
				/// コンストラクタ
				/// </summary>
				public EventBingoWindow() : base(_kWindowKey)
				{
					// Two bodies (difficulty select and music download) pass a prefab name instead
					// of a string id; open() reads those through .pref and the others through
					// .body.
					_wbdSelectDifficulty = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_07, "Event_BingoDifficulty_LinkWinM");
					_wbdResetCharge = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_01, LSE.enStr.Event_Event_Bingo_Window_01);
					_wbdResetShortage = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_02, LSE.enStr.Event_Event_Bingo_Window_02);
					_wbdResetNoCharge = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_03, LSE.enStr.Event_Event_Bingo_Window_03);
					_wbdBingoStepUp = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_04, LSE.enStr.Event_Event_Bingo_Window_04_New);
					_wbdBingoStepUpShortage = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_05, LSE.enStr.Event_Event_Bingo_Window_05);

					_wbdNoticeSetting = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_08, LSE.enStr.Event_Event_Bingo_Window_06);
					_wbdLpShortage = new windowBodyData( LSE.enStr.Live_Live_NoneLP_WindowTitel, LSE.enStr.Live_Live_NoneLP_Window);
					_wbdDownLoadPrefab = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_12, "Event_LinkWinW_BingoMusicDL");
					_wbdMovingConfirm = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_10, LSE.enStr.Event_Event_Bingo_Window_08);
					_wbdMovingAlert = new windowBodyData(LSE.enStr.Event_Event_Bingo_WindowTitle_09, LSE.enStr.Event_Event_Bingo_Window_07);

					// Button-id to handler tables handed to WindowManager. No-buttons and the shut
					// button always route to ClickActionShut, so cancelling behaves the same from
					// every dialog.
					_dicShut = new Dictionary<int, Action>();
					_dicShut.Add( WindowManager.kBtnShut, ClickActionShut);

					_dicResetChargeYesNo = new Dictionary<int, Action>();
					_dicResetChargeYesNo.Add(WindowManager.kBtnYes, ClickActionResetCharge);
					_dicResetChargeYesNo.Add(WindowManager.kBtnNo, ClickActionShut);

					_dicResetNoChargeYesNo = new Dictionary<int, Action>();
					_dicResetNoChargeYesNo.Add(WindowManager.kBtnYes, ClickActionResetNoCharge);
					_dicResetNoChargeYesNo.Add(WindowManager.kBtnNo, ClickActionShut);

					_dicBingoStepUp = new Dictionary<int, Action>();
					_dicBingoStepUp.Add(WindowManager.kBtnYes, ClickActionBingoStepUp);
					_dicBingoStepUp.Add(WindowManager.kBtnNo, ClickActionShut);

					_dicCenterOk = new Dictionary<int, Action>();
					_dicCenterOk.Add(WindowManager.kBtnCenterOk, ClickActionShut);
             
					_dicYesNo = new Dictionary<int, Action>();
					_dicYesNo.Add(WindowManager.kBtnYes, ClickActionYes);
					_dicYesNo.Add(WindowManager.kBtnNo, ClickActionShut);
             
					// The download dialog maps both No and the shut button to ClickActionShut;
					// only Yes moves on to kDownLoadPrefabRun.
					_dicDownLoadPrefabYesNoShut = new Dictionary<int, Action>();
					_dicDownLoadPrefabYesNoShut.Add(WindowManager.kBtnYes, ClickActionDownLoadYes);
					_dicDownLoadPrefabYesNoShut.Add(WindowManager.kBtnNo, ClickActionShut);
					_dicDownLoadPrefabYesNoShut.Add(WindowManager.kBtnShut, ClickActionShut);

					// Keys of windows that can lead to a server submit; AllClose closes exactly
					// these once the submit ends.
					_listWindowKey = new List<string>();
					// While _isFirst is false, closing a dialog with Shut ends the sequence
					// (kFinish) rather than returning to kNone.
					_isFirst = false;
				}
				//==============================================================================
				/// <summary>
				/// ビンゴイベントクラス
				/// </summary>
				public EventBingo main { get; set; }
				//==============================================================================
				/// <summary>
				/// サーバアクセスクラス
				/// </summary>
				public EventBingoServer server { get; set; }
				//==============================================================================
				/// <summary>
				/// マカロンに応じたテーマデータ文字列
				/// </summary>
				public string themeString { get; set; }
				//==============================================================================
				/// <summary>
				/// 選択しているマカロンの種類
				/// </summary>
				public byte selectVenus { get; private set; }
				//==============================================================================
				/// <summary>
				/// リセットに必要な応募券数
				/// </summary>
				public uint necessaryCoins	{ private get; set; }
				//==============================================================================
				/// <summary>
				/// ビンゴ開始に必要なディスク枚数
				/// </summary>
				public int stepupCost	{ private get; set; }
				//==============================================================================
				/// <summary>
				/// ビンゴ開始に選択したマカロンの種類
				/// </summary>
				public int targetVenus { private get; set; }
				//==============================================================================
				/// <summary>
				/// 楽曲特典で使用する楽曲ID
				/// </summary>
				public uint downloadSongNameId { private get; set; }

				/// <summary>
				/// Target step value that is shown in the step-up message and sent to the server by
				/// ClickActionBingoStepUp.
				/// </summary>
				public byte nextStep { private get; set; }

				//==============================================================================
				/// <summary>
				/// ウィンドウ種類
				/// </summary>
				/// <param name="type_"></param>
				public void init(openType type_)
				{
					// Only picks the first step; nothing opens until open() runs. Example:
					// kDiscShortage starts at kBingoStepUpShortage.
					switch(type_) {
						case openType.kRules:
							_step = step.kRules;
							break;
						case openType.kResetCharge:
							// Chooses between a confirm dialog and a shortage notice. Example:
							// necessaryCoins 50 with 30 coins held gives kResetChargeShrotage; 50
							// with 50 held gives the confirm dialog.
							if(necessaryCoins <= DataManager.userStatus.coin) _step = step.kResetChargeConfirm;
							else _step = step.kResetChargeShrotage;
							break;
						case openType.kResetNoChage:
							_step = step.kResetNoChargeConfirm;
							break;
						case openType.kStepUp:
							_step = step.kBingoStepUp;
							break;
						case openType.kDiscShortage:
							_step = step.kBingoStepUpShortage;
							break;
						case openType.kSelectDiffculty:
							_step = step.kSelectDifficulty; 
							break;
						case openType.kDownLoad:
							_step = step.kDownLoad;
							break;
						case openType.kLpShortage:
							_step = step.kLpShortage;
							break;
						case openType.kNoticeSetting:
							_step = step.kNoticeSetting;
							break;
						case openType.kDownLoadPrefab:
							_step = step.kDownLoadPrefab;
							break;
						case openType.kMovingConfirm:
							_step = step.kMovingConfirm;
							break;
						case openType.kMovingAlert:
							_step = step.kMovingAlert;
							break;
					}
					// Reset for each new dialog so that AllClose and the moving-confirm text carry
					// nothing over from an earlier one; themeString must be set again after init.
					_listWindowKey.Clear();
					themeString = null;
					base.init();
				}

				//==============================================================================
				/// <summary>
				/// ウィンドウ表示
				/// </summary>
				/// <returns></returns>
				public override bool open()
				{
					// Each branch opens at most one window and then falls through to reset _step
					// to kNone, so repeated calls do not open the same window twice. Branches that
					// return early keep their step so they can be polled again.
					switch(_step) {
						case step.kSubmit:
							// submit() returning false means the request is still running; _step
							// stays kSubmit and the next open() call polls again.
							if(server.submit()) {
								_step = step.kNone;
								// Success closes the dialogs and sets isEnter; an abort only
								// closes them. Neither sets _sequeEnd here.
								if( server.success ) {
									AllClose();
									isEnter = true;
								}
								else 
									if( server.isAbort ) {
									AllClose();
								}
								else {
									// On a response error the windows stay open and touch is
									// allowed again, so the user can press a button once more.
									NoTouchManager.touchPermit = true; // レスポンスエラー
								}
							}
							// Always false while submitting, so the caller keeps calling open().
							return false;
						case step.kSelectDifficulty: {
							// The window body comes from a prefab; its three difficulty buttons
							// are found under Ctrl_BtnSort after the window exists.
							WindowManager.boxOpenId11(_kWindowKey, _wbdSelectDifficulty.title, _wbdSelectDifficulty.pref, 
							                          WindowManager.scrollType.kScroll03clippingNone, _dicShut, CloseAction);

							GameObject objSortWindow = WindowManager.bodyObject(_kWindowKey);
							GameObject objBtnSort = Util.getChild(objSortWindow, "Ctrl_BtnSort");
							// Each button gets its own action object so the parameterless click
							// callback still carries its index: Ctrl_Btn01 to Ctrl_Btn03 send
							// difficulties 1 to 3.
							System.Action<string, int> clickAction = delegate(string name_, int index_)
							{
								var actionClass = new EventBingoWindowActionClass(this, index_);
								Util.attachClickEventToObject(Util.getChild(objBtnSort, name_), actionClass.actDifficulty);
							};
							clickAction("Ctrl_Btn01", 1);
							clickAction("Ctrl_Btn02", 2);
							clickAction("Ctrl_Btn03", 3);

							// Recorded so that AllClose can close this window after the set-bingo
							// submit.
							_listWindowKey.Add(_kWindowKey);

							// With _isFirst set, the step becomes kAnimationCheck to wait for the
							// window's open animation before touch is allowed again.
							if(_isFirst) {
								_step = step.kAnimationCheck;
								return false;
							}

							break;
						} 
						case step.kRules:
							OpenRulesWindow(_dicShut, CloseAction);
							break;
						case step.kResetChargeConfirm: 
							// The message body gets the required coin count and the held coin
							// count inserted, both formatted through padUint2Str.
							WindowManager.boxOpenId12(_kWindowKey, _wbdResetCharge.title, 
							                          Util.replaceMulti(_wbdResetCharge.body, Util.padUint2Str(necessaryCoins,1), Util.padUint2Str(DataManager.userStatus.coin,1)),
							                          WindowManager.scrollType.kScroll02, _dicResetChargeYesNo, CloseAction);
							_listWindowKey.Add(_kWindowKey);
							break;
						case step.kResetChargeShrotage: 
							WindowManager.boxOpenId12(_kWindowKey, _wbdResetShortage.title, 
							                          Util.replaceMulti(_wbdResetShortage.body, Util.padUint2Str(necessaryCoins,1), Util.padUint2Str(DataManager.userStatus.coin,1)),
							                          WindowManager.scrollType.kScroll02, _dicCenterOk, CloseAction);
							// This notice only has an OK button, so it never leads to a submit and
							// is not added to _listWindowKey.
							break;
						case step.kResetNoChargeConfirm: 
							WindowManager.boxOpenId12(_kWindowKey, _wbdResetNoCharge.title, _wbdResetNoCharge.body,
							                          WindowManager.scrollType.kScroll02, _dicResetNoChargeYesNo, CloseAction);
							_listWindowKey.Add(_kWindowKey);
							// Set in advance; the Yes handler sets _next to kFinish again through
							// SetResetData, and No replaces it through ClickActionShut.
							_next = step.kFinish;
							break;
						case step.kBingoStepUp: 
							// Inserts, in order, the disc cost, the target step and the player's
							// total discs into the message.
							WindowManager.boxOpenId12(_kWindowKey, _wbdBingoStepUp.title,
							                          Util.replaceMulti(_wbdBingoStepUp.body, Util.padInt2Str(stepupCost,1), Util.padByte2Str(nextStep,1), 
							                                            Util.padUint2Str(DataManager.userStatus.disc_total(),1)),
							                          WindowManager.scrollType.kScroll02, _dicBingoStepUp, CloseAction);
							_listWindowKey.Add(_kWindowKey);
							break;
						case step.kBingoStepUpShortage: 
							WindowManager.boxOpenId12(_kWindowKey, _wbdBingoStepUpShortage.title,
							                          Util.replaceMulti(_wbdBingoStepUpShortage.body, Util.padInt2Str(stepupCost,1), 
							                                            Util.padUint2Str(DataManager.userStatus.disc_total(),1)),
							                          WindowManager.scrollType.kScroll02, _dicYesNo, CloseAction);
							_listWindowKey.Add(_kWindowKey);
							break;
						// Polls until the window named by _checkKey reports that it has finished
						// opening, then allows touch and goes idle.
						case step.kAnimationCheck:
							if( WindowManager.isOpenEnd(_checkKey) ) {
								NoTouchManager.touchPermit = true;
								_step = step.kNone;
							}
							return false;
						case step.kDownLoad: 
							// The download window reports back through MusicDownloadClose, which
							// ends the sequence.
							ResourceManager.openIngameMusicDownloadWindow(downloadSongNameId,MusicDownloadClose, null,false,false);
							break;
						case step.kLpShortage: 
							WindowManager.boxOpenId12(_kWindowKey, _wbdLpShortage.title, _wbdLpShortage.body,
							                          WindowManager.scrollType.kScroll01clippingNone, _dicYesNo, CloseAction);
							break;
						case step.kNoticeSetting: 
							WindowManager.boxOpenId02(_kWindowKey, _wbdNoticeSetting.title, _wbdNoticeSetting.body,
							                          WindowManager.scrollType.kScroll01clippingNone, _dicCenterOk, CloseAction);
							break;
						case step.kDownLoadPrefab: {
							// After opening, the body is filled with the jacket texture and the
							// song title for downloadSongNameId.
							WindowManager.boxOpenId41(_kWindowKey, _wbdDownLoadPrefab.title, _wbdDownLoadPrefab.pref,
							                          WindowManager.scrollType.kScroll01clippingNone, _dicDownLoadPrefabYesNoShut, CloseAction);

							GameObject bodyObj = WindowManager.bodyObject(_kWindowKey);
							GameObject jacketObj = Util.getChild(bodyObj, "Ctrl_Jacket");
							// Sets the jacket's color container to index 1 before the texture is
							// assigned.
							jacketObj.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
							Util.getChildComp<UITexture>(jacketObj, "Img_Jacket").mainTexture = Util.getJacketTexture(downloadSongNameId);
							Util.setUILabelTextFromId(bodyObj, "Ctrl_Music/Music_Panel/Label_Music", downloadSongNameId);
							break;
						}
						// Reached only from the Yes button of the kDownLoadPrefab dialog, through
						// CloseAction.
						case step.kDownLoadPrefabRun: 
							ResourceManager.eventBingoMusicDownload(downloadSongNameId,MusicDownloadClose, null,false,false);
							break;
						case step.kMovingConfirm: 
							WindowManager.boxOpenId12(_kWindowKey, _wbdMovingConfirm.title,
							                          Util.replaceMulti(_wbdMovingConfirm.body, themeString),
							                          WindowManager.scrollType.kScroll01clippingNone, _dicYesNo, CloseAction);
							break;
						case step.kMovingAlert: 
							WindowManager.boxOpenId12(_kWindowKey, _wbdMovingAlert.title, _wbdMovingAlert.body,
							                          WindowManager.scrollType.kScroll01clippingNone, _dicCenterOk, CloseAction);
							break;
					}

					// Only windows opened here pass this point; the return value tells the caller
					// whether the sequence has finished.
					_step = step.kNone;
					return _sequeEnd;
				}
				//==============================================================================
				/// <summary>
				/// イベントバリュー
				/// </summary>
				/// <param name="act_"></param>
				private void ClickActionVenus(EventBingoWindowActionClass act_) {
					// Ignored while touch is locked, so the same press cannot be handled twice
					// during a transition.
					if(!NoTouchManager.touchPermit)  return;

					// Maps button index 0 to 2 onto kinds 1 to 3; any other index keeps the
					// previous selectVenus.
					switch(act_.index) {
						case 0: selectVenus = 1; break;
						case 1: selectVenus = 2; break;
						case 2: selectVenus = 3; break;
					}

					// Kept so that later submits (difficulty, reset, step-up) send the same kind.
					targetVenus = selectVenus;

					NoTouchManager.touchPermit = false;

					// Touch stays locked until kAnimationCheck sees this window fully open, and
					// only when _isFirst is set; otherwise open() does not reach kAnimationCheck.
					_checkKey = _kWindowKey;
					_step = step.kSelectDifficulty;
				}
				//==============================================================================
				/// <summary>
				/// イベントバリュー
				/// </summary>
				/// <param name="act_"></param>
				private void ClickActionDifficulty(EventBingoWindowActionClass act_) {
					// Plays the click sound, locks touch and then queues the submit; the next
					// open() call sends it.
					if(!NoTouchManager.touchPermit)  return;
					ResidentCueManager.clickPlay();
					NoTouchManager.touchPermit = false;
					_next = step.kFinish;
					_step = step.kSubmit;
					server.init(EventBingoServer.eType.kSetBingoData);
					// The index is the button's 1-based difficulty from the kSelectDifficulty
					// wiring.
					server.val.set.difficulty = act_.index;
					server.val.set.venus = targetVenus;
				}
				//==============================================================================
				/// <summary>
				/// EVENT LINK 中止窓
				/// </summary>
				private void ClickActionShut() {
					if(!NoTouchManager.touchPermit)  return;
					// Closes the window; CloseAction then moves to kNone while _isFirst is set, or
					// ends the sequence with kFinish.
					ClickActionUnification(_isFirst ? step.kNone : step.kFinish);
				}
				//==============================================================================
				/// <summary>
				/// リセット費用を使ってのリセット
				/// </summary>
				private void ClickActionResetCharge() {
					if(!NoTouchManager.touchPermit)  return;
					SetResetData(Event.EventBingo.EventBingoServer.eType.kSendReset);
					// Set after SetResetData, because server.init there runs first; setting the
					// coin count earlier would happen before the request is set up.
					server.val.set.conins = necessaryCoins;
				}
				//==============================================================================
				/// <summary>
				/// リセット費用を使わずにリセット
				/// </summary>
				private void ClickActionResetNoCharge() {
					if(!NoTouchManager.touchPermit)  return;	
					SetResetData(Event.EventBingo.EventBingoServer.eType.kSendReset);
				}
				//==============================================================================
				/// <summary>
				/// ビンゴをレベルアップしてビンゴ開始
				/// </summary>
				private void ClickActionBingoStepUp() {
					if(!NoTouchManager.touchPermit)  return;
					SetResetData(Event.EventBingo.EventBingoServer.eType.kBingStepUp);
					// Sent with the step-up request together with the kind that SetResetData fills
					// in.
					server.val.set.nextStep = (byte)nextStep;
				}

				private void ClickActionDownLoadYes() {
					// Closing the window lets CloseAction move _step to kDownLoadPrefabRun, and
					// open() then starts the download.
					ClickActionUnification(step.kDownLoadPrefabRun);
				}

				private void ClickActionYes() {
					// Marks the dialog as accepted before closing; the caller reads isEnter after
					// the sequence ends.
					isEnter = true;
					ClickActionUnification(step.kFinish);
				}

				private void ClickActionUnification(step step_) {
					// _next must be set before Close, because CloseAction reads it when the window
					// closes.
					_next = step_;
					Close();
				}
				//==============================================================================
				/// <summary>
				/// 終了処理
				/// </summary>
				private void CloseAction() {
					// Only kFinish ends the sequence; any other _next keeps it running with _step
					// set to that step.
					if(_next == step.kFinish) _sequeEnd = true;
					NoTouchManager.touchPermit = true;
					// Also unlocks touch, so the step that follows can accept input.
					_step = _next;
				}

				private void AllClose() {
					// Closes every recorded key in order; the list may hold the same key more than
					// once, because init is the only place that clears it.
					for(int i = 0; i < _listWindowKey.Count; i++) {
						Close(_listWindowKey[i]);
					}
				}
				//==============================================================================
				/// <summary>
				/// ビンゴやり直し、画面オープン
				/// </summary>
				/// <param name="type_"></param>
				private void SetResetData(Event.EventBingo.EventBingoServer.eType type_) {
					// Shared setup for the reset and step-up requests: starts the request, queues
					// kSubmit, makes kFinish the follow-up and locks touch until the response
					// arrives.
					server.init(type_);
					_step = step.kSubmit;
					_next = step.kFinish;
					server.val.set.venus = targetVenus;
					NoTouchManager.touchPermit = false;
				}

				//==============================================================================
				/// <summary>
				/// 楽曲ダウンロード終了処理
				/// </summary>
				/// <param name="val_"></param>
				private void MusicDownloadClose(bool val_) {
					// Passes the download window's result through as isEnter and ends the sequence
					// in every case.
					isEnter = val_;
					_sequeEnd = true;
				}

				//==============================================================================
				/// <summary>
				/// ウィンドウボタンアクションクラス
				/// </summary>
				private class EventBingoWindowActionClass {
					/// <summary>
					/// Links one button to its window and index so a parameterless click delegate
					/// can call the private handlers with that index.
					/// </summary>
					private EventBingoWindow _main;

					public EventBingoWindowActionClass(EventBingoWindow main_, int index_) {
						_main = main_;
						index = index_;
					}

					public int index { get; private set; }

					/// <summary>
					/// Forwards to ClickActionVenus with this object's index.
					/// </summary>
					public void actVenus() {
						_main.ClickActionVenus(this);
					}

					public void actDifficulty() {
						_main.ClickActionDifficulty(this);
					}
				}
			}
			//==============================================================================
			/// <summary>
			/// ビンゴイベントメインクラス
			/// </summary>
			private partial class EventBingoMain : EventBingoSC {
				public const string kAnnounceKey = "EventBingoMain";
				//==============================================================================
				/// <summary>
				/// ビンゴ画面ボタン
				/// </summary>
				private Scenes.Menu.MenuGameObject _mgoBingoBtn;
				//==============================================================================
				/// <summary>
				/// ビンゴ画面マカロンボタン
				/// </summary>
				private Scenes.Menu.MenuGameObject _mgoBingoProperty;
				//==============================================================================
				/// <summary>
				/// ビンゴ画面リスト
				/// </summary>
				private Scenes.Menu.MenuGameObject _mgoListBingo;

				private string[] _panelNameList;
				//==============================================================================
				/// <summary>
				/// アクションインデックス
				/// </summary>
				private const int _kActionIndexButtonRule = 0;
				/// <summary>
				/// Slots in _buttonList; their values are the array positions used by
				/// packButtonList and for enabling the macaron-change button.
				/// </summary>
				private const int _kActionIndexButtonReset = 1;
				private const int _kActionIndexButtonMacaronChange = 2;
				private const int _kActionIndexButtonMoveNext = 3;
				private const int _kActionIndexButtonMusicDecision = 4;
				private const int _kActionIndexButtonReward = 5;
				private const int _kActionIndexButtonLimit = 6;

				/// <summary>
				/// Type and category values stored on the panel view actions; slots 9 and 10 are
				/// the two extra view actions after the nine detail actions.
				/// </summary>
				private const int _kActionIndexTypeViewStep = 0;
				private const int _kActionIndexTypeViewDetail = 1;
				private const int _kActionIndexTypeViewSet = 2;
				private const int _kActionIndexViewStep = 9;
				private const int _kActionIndexViewSet = 10;

				//==============================================================================
				/// <summary>
				/// ビンゴデータ情報
				/// </summary>
				private BingoStruct[] _bingoDataStruct;

				private global::Common.Scroll.ScrollWrapCtrl _wrap;

				private GameObject _panelConditions;

				private Animator _arrowAnim;

				private bool _isDiscShortage = false;

				private bool _isAnnouneInit = false;

				private int _defaultPlaceId;
				//==============================================================================
				/// <summary>
				/// コンストラクタ
				/// </summary>
				public EventBingoMain()
				{
				}

				//==============================================================================
				/// <summary>
				/// 初期化
				/// </summary>
				public override void awake()
				{
					base.awake();

					// Download prompts from this screen use the prefab-based music download
					// dialog.
					_downloadType = EventBingoWindow.openType.kDownLoadPrefab;

					string[] animationNameList = root.GetAnimationNameList();

					_mgoBingoBtn = Util.getMenuGameObject( root.SetGameObjectFromResource( _kAnchorLeft, "Event_BingoBtn"), animationNameList );
					_mgoBingoProperty = Util.getMenuGameObject( root.SetGameObjectFromResource( _kAnchorRight, "Event_BingoProperty"), animationNameList );

					_mgoListBingo = Util.getMenuGameObject( root.SetGameObjectFromResource( _kAnchorCenter, "Event_ListBingo"), animationNameList );

					// Template instances that are copied into each scroll cell below and then
					// destroyed.
					GameObject[] panelList = new GameObject[]{
							root.SetGameObjectFromResource(_kAnchorCenter, "Event_ListBingoPanel1"),
							root.SetGameObjectFromResource(_kAnchorCenter, "Event_ListBingoPanel2"),
							root.SetGameObjectFromResource(_kAnchorCenter, "Event_ListBingoPanel3")
					} ;

					GameObject scrollPanel = Util.getChild(_mgoListBingo.gameObj, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
				
					// For each scroll cell, adds one copy of each of the three panels and keeps
					// the template's name, so later lookups by _panelNameList name can find the
					// copies.
					for( int i=0, max=scrollPanel.transform.childCount; i<max; i++ ) {
						for( int n=0; n < panelList.Length ; n++ ) {
							GameObject obj = NGUITools.AddChild( scrollPanel.transform.GetChild(i).gameObject, panelList[n] );
							obj.name = panelList[n].name;
							main._bingoPanel.setWidgetDeny( obj );
						}
					}

					// The templates are no longer needed once each cell holds its own copies.
					for( int i=0; i < panelList.Length ; i++ ) {
						GameObject.Destroy( panelList[i] );
					}

					_mgoList.AddRange(new Scenes.Menu.MenuGameObject[]{
							_mgoBingoBtn,
							_mgoBingoProperty,
							_mgoListBingo
					});

					// Must match the template names used above, because BingoStruct.name is used
					// to find the cloned panels by name.
					_panelNameList = new string[]{
							"Event_ListBingoPanel1",
							"Event_ListBingoPanel2",
							"Event_ListBingoPanel3"
					};

					// One entry per panel kind; index i pairs with _panelNameList[i].
					_bingoDataStruct = new BingoStruct[3];

					for( int i=0; i < _bingoDataStruct.Length; i++ ) {
						BingoStruct packData = new BingoStruct();
						packData.index = i;
						packData.name = _panelNameList[i];
						_bingoDataStruct[i] = packData;
					}
					
					// Eleven slots: 0 to 8 are detail actions numbered by index, 9 is the step
					// view and 10 is the set view.
					_viewActionList = new EventBingoMainActionClass[_kActionIndexViewSet + 1];

					for (int i = 0; i < _kActionIndexViewStep; i++)
					{
						var actionClass = new EventBingoMainActionClass(this);
						actionClass.type = _kActionIndexTypeViewStep;
						actionClass.category = _kActionIndexTypeViewDetail;
						actionClass.index = i;
						_viewActionList[i] = actionClass;
					}

					// Slots 9 and 10 take the category passed in and keep the default index.
					System.Action<int, int> clickAction = delegate(int index_, int type_)
					{
						var actionClass = new EventBingoMainActionClass(this);
						actionClass.type = _kActionIndexTypeViewStep;
						actionClass.category = type_;
						_viewActionList[index_] = actionClass;
					};

					clickAction(_kActionIndexViewStep, _kActionIndexTypeViewStep);
					clickAction(_kActionIndexViewSet, _kActionIndexTypeViewSet);

					// One callback per view action; the same array is passed to every cloned
					// panel, so every cell shares these actions.
					EventDelegate.Callback[] act = FuncToEventDelegateCallBack(_viewActionList.Length);

					for( int i=0, max=scrollPanel.transform.childCount; i < max ; i++ ) {
						for( int n=0, max2=_bingoDataStruct.Length; n < max2 ; n++ ) {
							GameObject obj = Util.getChild( scrollPanel.transform.GetChild(i).gameObject, _bingoDataStruct[n].name );
							// The third argument is passed as true for every panel.
							main._bingoPanel.setBingoPanelClickAction( obj, ref act, true );
						}
					}

					act = null;
				
					// Six slots, filled exactly once each by the six calls below, so the attach
					// loop meets no empty entry.
					_buttonList = new EventBingoSCButtonActionClass[6];

					System.Action<int, GameObject, string> packButtonList = delegate(int index_, GameObject parent_, string name_)
					{
						var actionClass = new EventBingoSCButtonActionClass(this);
						actionClass.obj = Util.getChild(parent_, name_);
						actionClass.index = index_;
						_buttonList[index_] = actionClass;
					};

					// Rule, reset and reward buttons live under the left button object; reset
					// reuses the ranking button name.
					packButtonList( _kActionIndexButtonRule, _mgoBingoBtn.gameObj, _kBtnNameRules );
					packButtonList( _kActionIndexButtonReset, _mgoBingoBtn.gameObj, _kBtnNameRanking );
					packButtonList( _kActionIndexButtonReward, _mgoBingoBtn.gameObj, _kBtnNameReward );

					// The property object reuses the same three child names for macaron change,
					// move next and music decision.
					packButtonList( _kActionIndexButtonMacaronChange, _mgoBingoProperty.gameObj, _kBtnNameRules );
					packButtonList( _kActionIndexButtonMoveNext, _mgoBingoProperty.gameObj, _kBtnNameReward );
					packButtonList( _kActionIndexButtonMusicDecision, _mgoBingoProperty.gameObj, _kBtnNameRanking );


					for( int i=0; i < _buttonList.Length ; i++ ) {
						Util.attachClickEventToObject(_buttonList[i].obj, _buttonList[i].click);
					}

					// The screen objects start out inactive.
					MgoListAvtive(false);

					// Macaron change is usable only until the event's exchange end date, compared
					// against TimeManager's virtual current time.
					_buttonList[_kActionIndexButtonMacaronChange].activate( TimeManager.virtualNowDate() <= main._eventData.exchange_ed_date);

					_isAnnouneInit = true;
				}

				public override void backAction()
				{
					// When the reward view is open, Back leaves that view instead of leaving the
					// screen; otherwise it moves to the event home.
					if(root._reward.isActive)
					{
						SetRator( RatorMoveBack() );
					}
					else
					{
						SetMoveOverData( Event.overStep.kHome );
					}
				}

				protected override void TerminateAddProcess()
				{
					// Copies the selected music, difficulty, unit and task from the bingo panel
					// into EventRapData's static fields so the values remain after this screen
					// ends.
					global::Common.RapData.EventRapData.eventMusic = main._bingoPanel.selectMusicData.data;
					global::Common.RapData.EventRapData.eventMusicDifficulty = main._bingoPanel.selectMusicData.detail;
					global::Common.RapData.EventRapData.bingoUnitData = main._bingoPanel.unitData;

					global::Common.RapData.EventRapData.bingoTaskType = main._bingoPanel.selectMusicData.taskType;
					global::Common.RapData.EventRapData.bingoTaskValue = main._bingoPanel.selectMusicData.taskValue;
				}

				//==============================================================================
				/// <summary>
				/// 更新
				/// </summary>
				public override void update()
				{
					base.update();

					// The reward view is updated every frame after the base update, whether it is
					// active or not.
					root._reward.update();
				}

				public void setMacaronPoint(uint red_, uint yellow_, uint blue_) {
					// Writes each count into the Label_ItemNum of Ctrl_Panel1, Ctrl_Panel2 and
					// Ctrl_Panel3 in the order red, yellow, blue.
					System.Action<string, uint> updateLabel = delegate(string name_, uint num_)
					{
						Util.setUILabelTextFromString(Util.getChild(_mgoBingoProperty.gameObj, name_+"/Label_ItemNum"), Util.padUint2Str(num_, 1));
					};
					updateLabel("Ctrl_Panel1", red_);
					updateLabel("Ctrl_Panel2", yellow_);
					updateLabel("Ctrl_Panel3", blue_);
				}
			}
		}
	}
}
