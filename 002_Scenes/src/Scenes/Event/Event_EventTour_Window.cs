/*
 * Runs the tour quest in the event scene through two nested classes: a server object that runs one
 * of four network coroutines (fetch tour info, reset, entry, HP recovery) and a window object that
 * shows modal dialogs one step at a time. EventTourWindow.init turns an open type into a starting
 * step. Each call to open() acts on the current step and then parks at kNone. Button callbacks,
 * stored in per-dialog dictionaries, either close the window or call SetSubmitData, which
 * initialises the server and switches to kSubmit; open() then pumps server.submit() until the
 * request ends. CloseAction runs when a dialog closes: it copies _next into _step and ends the
 * sequence on kFinish. NoTouchManager.touchPermit blocks taps while a request is in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Scenes.Common;
using Common;
using Common.Util;
using Common.Scroll;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Common.RapData;

namespace Scenes.Event
{
	public partial class Event
	{
		#region 通常クエスト
		/// <summary>
		/// Eventクラスのツアークエストクラス
		/// </summary>
		private partial class EventTour : IEvent
		{
			#region サーバー

			/// <summary>
			/// Eventイベント用ツアークエストサーバーオブジェクト
			/// </summary>
			private partial class EventTourServer : EventServerCommon
			{
				/// <summary>
				/// ツアーデーター
				/// </summary>
				public DataClass val { get; private set; }

				/// <summary>
				/// データー取得
				/// </summary>
				public EventTourData data { get { return val.get.data; } }

				/// <summary>
				/// データーが取得出来てるか
				/// </summary>
				public bool isData { get { return data != null; } }

				/// <summary>
				/// イベントツアーバナー
				/// </summary>
				public EventStoryBannerReadManager banner { get; set; }

				/// <summary>
				/// サーバーイベント種類
				/// </summary>
				public enum eType
				{
					/// <summary>
					/// Each value picks the coroutine that init stores in _ratorSubmit for the base
					/// class to run.
					/// </summary>
					kGetData, 
					kReset,
					kEntry,
					kRecover,
				}

				/// <summary>
				/// 初期化
				/// </summary>
				public void init(eType type_)
				{
					base.init();
					banner.resume(false);
					// A value outside these four cases leaves _ratorSubmit untouched by this
					// switch.
					switch(type_)
					{
					case eType.kGetData:
						_ratorSubmit = RatorGetData();
						break;
					case eType.kReset:
						_ratorSubmit = RatorReset();
						break;
					case eType.kEntry:
						_ratorSubmit = RatorEntry();
						break;
					case eType.kRecover:
						_ratorSubmit = RatorHpRecover();
						break;
					}	
				}

				/// <summary>
				/// サーバーイベント情報データクラス記述
				/// </summary>
				public class DataClass
				{
					// constractor
					public DataClass()
					{
						// Get holds results read back from the server and user data; Set holds
						// request parameters, which the caller must fill before init runs a
						// request.
						get = new Get();
						set = new Set();
					}

					/// <summary>
					/// ゲット系統データ
					/// </summary>
					public Get get { get; private set; }

					/// <summary>
					/// セット系統データ
					/// </summary>
					public Set set { get; private set; }

					/// <summary>
					/// クリア可能回数をユーザーデータから設定
					/// </summary>
					public void setClearCount()
					{
						//クリア回数がない場合はnull
						EventTourClearCountInfo ctInfo = null;
						// Defaults to 0 when the user's clear-count dictionary has no entry for
						// this event.
						ushort ctValue = 0;

		                // The dictionary key is the event id formatted with padUShort2Str(1);
		                // ctInfo is only read when the key is found.
		                if (DataManager.basicInfoData.user.u_event_tour_clear_count.isGetDictionaryKey<EventTourClearCountInfo>(set.eventId.padUShort2Str(1), out ctInfo))
		                    ctValue = ctInfo.tour_clear_count;

						// Overwrites any earlier value on every call, so the count always reflects
						// the current user data.
						get.clearCount = ctValue;
					}


					/// <summary>
					/// ゲーット系統データクラス
					/// </summary>
					public class Get
					{
						public Get()
						{
						}

						/// <summary>
						/// サーバーデーター
						/// </summary>
						public EventTourData data { get; set; }

						/// <summary>
						/// データが初回か
						/// </summary>
						public bool isFirst { get; set; }

						/// <summary>
						/// クリア可能回数
						/// </summary>
						public ushort clearCount { get; set; }

						/// <summary>
						/// ミュージックリスト
						/// </summary>
						public string[] musicList { get; set; }


						/// <summary>
						/// リセット処理
						/// </summary>
						public void reset()
						{
							// With data null, the server's isData reports false until a fetch
							// stores a tour again.
							data = null;
							isFirst = true;
						}

					}

					/// <summary>
					/// セット系統データクラス
					/// </summary>
					public class Set
					{
						public Set()
						{

						}

						/// <summary>
						/// イベントのＩＤ
						/// </summary>
						public ushort eventId { get; set; }

						/// <summary>
						/// ツアーのセーブデータ
						/// </summary>
						public EventTourSaveDataClass save{ get; set; }

						/// <summary>
						/// 難易度情報
						/// </summary>
						public int difficulty { get; set; }

						/// <summary>
						/// 属性
						/// </summary>
						public byte element { get; set; }

						/// <summary>
						/// ユニットナンバー
						/// </summary>
						public byte unitNo { get; set; }

					}
				}

				/// <summary>
				/// ツアーイベント情報データをアプリ内に設定
				/// </summary>
				public void setRapData()
				{
					// Takes the tour result left in EventRapData after a play and counts the
					// finished run against the clear count.
					val.get.data = EventRapData.tourEndData;
					val.get.clearCount -= 1;
					//クリア後はミュージックの提示がされない
					val.get.musicList = new string[0];
					// Cleared so the same end data cannot be applied a second time.
					EventRapData.tourEndData = null;
				}

				/// <summary>
				/// セッション、データの読み込み
				/// </summary>
				/// <returns>サーバー応答コード</returns>
				private IEnumerator<response> RatorGetData()
				{
					// The connecting indicator stays on until the network goes idle; it is turned
					// off just before the final result is yielded.
					LoadingCtlManager.connectingDraw(true);

					// Stays kFaild unless the success callback runs; the error path goes to
					// RequestErrorHandleAction and leaves it unchanged.
					response res = response.kFaild;

					var data = new tourInfoRequest(val.set.eventId);
					Action<EventTourData> act = success_ =>
					{
						// Resets first, so a response without song ids leaves data null and
						// isFirst true, meaning no tour is in progress.
						val.get.reset();

						if(success_.u_event_tour_start.song_ids != null)
						{
							val.get.data = success_;
							val.get.isFirst = false;
							// The comma-separated id string becomes one entry per song; for
							// example "11,12,13" gives three entries, and that count later sizes
							// the music list.
							val.get.musicList = success_.u_event_tour_start.song_ids.Split(',');

						}

						res = response.kSuccess;
						// The base class reads success once the coroutine finishes to decide how
						// the window continues.
						success = true;
					};
	          		NetworkManager.tourInfoAccess(data, act, RequestErrorHandleAction);
					// Yields kWait each step while any request is active; the callback has set res
					// by the time this loop exits.
					while (NetworkManager.isNetworkActive() == true)
						yield return response.kWait;
					LoadingCtlManager.connectingDraw(false);
					yield return res;
				}

				private IEnumerator<response> RatorReset()
				{
					LoadingCtlManager.connectingDraw(true);

					response res = response.kFaild;

					var data = new tourDeleteRequest(val.set.eventId);
					Action<CardUnitLockData> act = success_ =>
					{
						// The server response carries the card lock state after the tour is
						// deleted, and this applies it to local data.
						DataManager.cardUnitLockUpdate(success_);

						// Marks the saved tour as abandoned before the cached tour data is
						// cleared.
						val.set.save.updateTourGiveup();

						// Clears cached data so the next view treats the tour as not started.
						val.get.reset();
						res = response.kSuccess;
						success = true;
					};


          			NetworkManager.tourDeleteAccess(data, act, RequestErrorHandleAction);
					while (NetworkManager.isNetworkActive() == true)
						yield return response.kWait;
					LoadingCtlManager.connectingDraw(false);
					yield return res;
				}

				/// <summary>
				/// エントリー処理
				/// </summary>
				/// <returns>サーバー応答コード</returns>
				private IEnumerator<response> RatorEntry()
				{
					LoadingCtlManager.connectingDraw(true);

					response res = response.kFaild;

					// The request sends the difficulty cast to byte, plus the selected unit's
					// total HP read from DataManager.unitList under the unit number's string key.
					var data = new tourStartRequest(val.set.eventId, (byte)val.set.difficulty, val.set.element, val.set.unitNo, DataManager.groupTotalHp(DataManager.unitList[val.set.unitNo.padByte2Str(1)]));
					// The start response carries no payload, so the lock state is built locally
					// from the chosen unit.
					Action act = () =>
					{
						//カードロックをこのタイミングで更新
						CardUnitLockData lockData = new CardUnitLockData();
                        // Copies the unit's six card numbers and tags them with this event and
                        // unit, so those cards show as locked without another request.
                        UnitIdData uIdInfo = DataManager.unitList[val.set.unitNo.padByte2Str(1)];
                        lockData.card_no_1 = uIdInfo.card_no_1;
                        lockData.card_no_2 = uIdInfo.card_no_2;
                        lockData.card_no_3 = uIdInfo.card_no_3;
                        lockData.card_no_4 = uIdInfo.card_no_4;
                        lockData.card_no_5 = uIdInfo.card_no_5;
                        lockData.card_no_6 = uIdInfo.card_no_6;
                        lockData.event_id = val.set.eventId;
						lockData.unit_no = val.set.unitNo;

						DataManager.cardUnitLockUpdate(lockData);

						res = response.kSuccess;
						success = true;
					};
          			// On error the callback never runs and res stays kFaild.
          			NetworkManager.tourStartAccess(data, act, RequestErrorHandleAction);
					while (NetworkManager.isNetworkActive() == true)
						yield return response.kWait;
					act = null;
					LoadingCtlManager.connectingDraw(false);
					yield return res;
				}

				/// <summary>
				/// HP回復
				/// </summary>
				/// <returns>サーバー応答コード</returns>
				private IEnumerator<response> RatorHpRecover()
				{
					LoadingCtlManager.connectingDraw(true);

					response res = response.kFaild;

					Action<EventTourData.EventDiscData> act = success_ =>
					{
						// Applies the server's updated disc status, so later disc_total() reads
						// reflect what the recovery spent.
						DataManager.discUpdate(success_.u_status);

						res = response.kSuccess;
						success = true;
					};

					// Only the event id is sent; the cost is worked out by the server.
					var data = new tourHpRecoveryRequest(val.set.eventId);
          			NetworkManager.tourHpRecoveryAccess(data, act, RequestErrorHandleAction);
					while (NetworkManager.isNetworkActive() == true)
						yield return response.kWait;
					act = null;
					LoadingCtlManager.connectingDraw(false);
					yield return res;
				}

			}
			#endregion

			#region ウィンドウ

			/// <summary>
			/// ウィンドウ処理クラス
			/// </summary>
			private partial class EventTourWindow : EventWindowCommon
			{
				/// <summary>
				/// ウィンドウを識別するキー
				/// </summary>
				private const string _kWindowKey = "EventTour";

				/// <summary>
				/// ウィンドウ種類
				/// </summary>
				public enum openType
				{
					/// <summary>
					/// init maps each value to a step; kBeltHpRecover maps to kBeltOneLine and
					/// kTourClear maps to kClear.
					/// </summary>
					kTourReset,
					kTourStart,
					kRules,
					kMapHpRecover,
					kBeltHpRecover,
					kMapReset,
					kMapMusicInfo,
					kTourClear,
					kDifficultyContinue,
					kOpenMusicList,
				}
				/// <summary>
				/// 選択した難易度
				/// </summary>
				public int difficulty { get; private set; }

				/// <summary>
				/// Log線用外枠
				/// </summary>
				public EventTour main { get; set; }

				/// <summary>
				/// サーバー操作用
				/// </summary>
				public EventTourServer server { get; set; }

				/// <summary>
				/// 選択した楽曲データ
				/// </summary>
				public EventMusincData musicData { private get; set; }

				/// <summary>
				/// AP不足しているか
				/// </summary>
				public bool isShortage { get; private set; }

				/// <summary>
				/// ツアーのタップ
				/// </summary>
				private enum step
				{
					/// <summary>
					/// kSubmit, kNone, kOpenMusicListCreate and kFinish are set only from inside
					/// the class; kFinish (99) is used in _next to end the sequence.
					/// </summary>
					kSubmit,
					kNone,
					kTourReset,
					kTourStart,
					kRules,
					kDiscShortage,
					kMapHpRecover,
					kBeltOneLine,
					kMapReset,
					kMapMusicInfo,
					kClear,
					kDifficultyContinue,
					kOpenMusicList,
					kOpenMusicListCreate,
					kFinish = 99,
				}

				/// <summary>
				/// 選択した難易度
				/// </summary>
				public int selectDifficulty { get; set; }

				/// <summary>
				/// Window設定作成
				/// </summary>
				/// <param name="type_">ウィンドウ種類</param>
				public void init(openType type_)
				{
					// Picks the dialog that the first call to open() will show.
					switch(type_)
					{
					case openType.kTourReset:
						_step = step.kTourReset;
						break;
					case openType.kTourStart:
						_step = step.kTourStart;
						break;
					case openType.kRules:
						_step = step.kRules;
						break;
					case openType.kMapHpRecover:
						_step = step.kMapHpRecover;
						break;
					case openType.kBeltHpRecover:
						_step = step.kBeltOneLine;
						break;
					case openType.kMapReset:
						_step = step.kMapReset;
						break;
					case openType.kMapMusicInfo:
						_step = step.kMapMusicInfo;
						break;
					case openType.kTourClear:
						_step = step.kClear;
						break;
					case openType.kDifficultyContinue:
						_step = step.kDifficultyContinue;
						break;
					case openType.kOpenMusicList:
						_step = step.kOpenMusicList;
						break;
					}

					// Reset on every init, so an earlier shortage does not carry over.
					isShortage = false;

					//AP不足確認
					switch(type_)
					{
					case openType.kMapHpRecover:
						// Only the HP-recover dialog checks discs. With a total of 0 the step
						// switches to the shortage notice, and the same _disc value appears in
						// either dialog's body.
						_disc = DataManager.userStatus.disc_total();
						if(_disc < 1)
						{
							_step = step.kDiscShortage;
							isShortage = true;
						}
						break;
					}

					// Called after _step is chosen.
					base.init();
				}

				/// <summary>
				/// 次のウィンドウへの遷移用
				/// </summary>
				private step _next;

				/// <summary>
				/// 操作のタップ
				/// </summary>
				private step _step;

				/// <summary>
				/// ウィンドウの開始
				/// </summary>
				/// <returns>終了したか</returns>
				public override bool open()
				{
					switch(_step)
					{
					// While the request runs, submit() returns false and so does open(), keeping
					// the window in this step on later calls.
					case step.kSubmit:
						if(server.submit() == false)
							return false;

						// Success confirms through ClickActionYes, which skips the touch check
						// because taps are still blocked here. An abort closes with _next
						// unchanged. Any other failure re-enables taps and leaves the dialog open.
						if(server.success == true)
							ClickActionYes();
						else if(server.isAbort == true)
							Close();
						else
							NoTouchManager.touchPermit = true;
						// Parked so the finished request is not handled twice.
						_step = step.kNone;
						return false;
					case step.kTourReset:
						// Button 8 in _dicReset sends the reset request; button 16 closes.
						WindowManager.boxOpenId12(_kWindowKey, _wbdReset.title, _wbdReset.body, 
						                          WindowManager.scrollType.kScroll01clippingNone, _dicReset, CloseAction);
						break;

					case step.kTourStart:
						WindowManager.boxOpenId11(_kWindowKey, _wbdStart.title, _wbdStart.pref, 
						                          WindowManager.scrollType.kScroll01clippingNone, _dicShut, CloseAction);

						// Button index maps to difficulty: index 0 gives 1 and index 3 gives 4.
						// Each button gets its own ButtonActionClass so it keeps its own value.
						int[] list = new int[]{1, 2, 3, 4};
						SetDifficultyWindow(true, (index_)=>
						{
							var act = new ButtonActionClass(this);
							act.val = list[index_];
							return act.action;
						});
						break;

					case step.kRules:
						// The rules window has a single close button.
						OpenRulesWindow(_dicShut, CloseAction);
						break;

					case step.kDiscShortage:
						// Shown when no discs are left; the body shows the current total (0).
						WindowManager.boxOpenId12(_kWindowKey, _wbdDiscBuyNotice.title, 
						                          _wbdDiscBuyNotice.body.replaceMulti(_disc.padUShort2Str(1)), 
						                          WindowManager.scrollType.kScroll01clippingNone, _dicYesNo, CloseAction);
						break;

					case step.kMapHpRecover:
						// Button 8 in _dicDiscBuy sends the HP recovery request.
						WindowManager.boxOpenId12(_kWindowKey, _wbdRecover.title, _wbdRecover.body.replaceMulti(_disc.padUShort2Str(1)),
						                          WindowManager.scrollType.kScroll01clippingNone, _dicDiscBuy, CloseAction);
						break;

					case step.kBeltOneLine:
						// One-line notice shown after a recovery; closing it runs CloseAction.
						WindowManager.beltOpen(_kWindowKey, 
						                       WindowManager.beltWindowType.kMedium, WindowManager.textType.kBeltMedium,
						                       _beltHpRecoverAfter, CloseAction, 0);
						break;

					case step.kMapReset:
						WindowManager.boxOpenId12(_kWindowKey, _wbdMapReset.title, _wbdMapReset.body, 
						                          WindowManager.scrollType.kScroll01clippingNone, _dicReset, CloseAction);
						break;

							
					// Fills the music-info body after opening it; musicData must be set before
					// this step runs.
					case step.kMapMusicInfo:
							WindowManager.boxOpenId41(_kWindowKey, _wbdMapLiveInfo.title, _wbdMapLiveInfo.pref, WindowManager.scrollType.kScroll03clippingNone, _dicCenterShut, CloseAction);
		
							GameObject obj = WindowManager.bodyObject(_kWindowKey);
		
							// The jacket asset name uses the last five characters of the formatted
							// song id. An id shorter than five characters makes Substring throw
							// ArgumentOutOfRangeException.
							string id = musicData.info.song_name_id.padUint2Str(1);
							string jacketName = ConstManager.kJacketName + id.Substring(id.Length - 5, 5);
							obj.getChildComp<UITexture>("Ctrl_Jacket/Img_Jacket").mainTexture = ResourceManager.load2(jacketName).LoadAsset<Texture>(jacketName);
		
							obj.setUILabelTextFromId("Ctrl_Music/Music_Panel/Label_Music", musicData.info.song_name_id);
		
							GameObject infoObj = obj.getChild("Ctrl_MusicInfo");
							// The difficulty and song type pick sprite names by appending their
							// formatted numbers.
							infoObj.getChildComp<UISprite>("Ctrl_Difficulty/Difficulty").spriteName = "Event_Difficulty_BtnLv" + musicData.detail.difficulty.padByte2Str(1);
							infoObj.getChildComp<UISprite>("Ctrl_Type/Type_Panel/Type_Icon").spriteName = "CardIcon_Type_" + musicData.info.song_type.padByte2Str(1);
							infoObj.setUILabelTextFromString("Ctrl_LP/Label_LpValue", musicData.detail.need_lp.padUShort2Str(1));
		
							// Shows level marks 1 to 10 up to difficulty_detail; for example, a
							// value of 7 turns on marks 1–7 and hides 8–10.
							for(int i = 1; i <= 10; i++)
							{
								infoObj.getChild("Ctrl_LvMark/LvMark" + i.padInt2Str(2)).SetActive(i <= musicData.detail.difficulty_detail);
							}
							
							GameObject totalRankInfoObj = obj.getChild("Ctrl_TotalRankInfo");
							// A missing score, combo or perfect total is shown as 0.
							totalRankInfoObj.setUILabelTextFromString("Ctrl_Score/Score_Panel/Label_ScoreValue", _replaceScoreValue.replaceMulti((musicData.detail.total_s_base_value_score ?? 0u).padUint2Str(1)));
							totalRankInfoObj.setUILabelTextFromString("Ctrl_Combo/Combo_Panel/Label_ComboValue", _replaceComboValue.replaceMulti(((uint)(musicData.detail.total_s_base_value_combo ?? 0)).padUint2Str(1)));
							totalRankInfoObj.setUILabelTextFromString("Ctrl_Perfect/Perfect_Panel/Label_PerfectValue", _replacePerfectValue.replaceMulti(((uint)(musicData.detail.total_s_base_value_perfect ?? 0)).padUint2Str(1)));

							//ダウンロードが必要であればtrue
							bool isMusicDlStart = ResourceManager.ingameMusicFileCheck(musicData.info.song_name_id.padUint2Str(1)) == false;
							//ダウンロード状態判定
							GameObject dlIconObj = obj.getChild("Ctrl_MusicDl/Icon_MusicDl");
							// When the song is not downloaded yet, the jacket switches to colour
							// index 1 and the download icon is shown; otherwise the icon is
							// hidden.
							if(isMusicDlStart == true)
								obj.getChildComp<PrideRia.WidgetColorContainerMaster>("Ctrl_Jacket").ApplyColorIndex = 1;
							dlIconObj.SetActive(isMusicDlStart);
							break;

					case step.kClear:
						WindowManager.boxOpenId02(_kWindowKey, _wbdTourClear.title, 
						                          _wbdTourClear.body.replaceMulti(EventRapData.tourClearReward.point.padUint2Str(1)), 
						                          WindowManager.scrollType.kScroll01clippingNone, _dicCenterOk, CloseAction);
						break;

					case step.kDifficultyContinue:
						WindowManager.boxOpenId12(_kWindowKey, _wbdDifficultyContinue.title, 
						                          _wbdDifficultyContinue.body.replaceMulti(selectDifficulty.getDiffcultyName()), 
						                          WindowManager.scrollType.kScroll01clippingNone, _dicYesNo, CloseAction);
						break;

					case step.kOpenMusicList:
						// The list body is built on the next call, after the window exists.
						WindowManager.boxOpenId31(_kWindowKey, _wbdOpenMusicList.title, _wbdOpenMusicList.pref, WindowManager.scrollType.kScroll02, _dicShut, CloseAction);

						// Returns at once so the body can be built on the next call.
						_step = step.kOpenMusicListCreate;
						return false;

					case step.kOpenMusicListCreate:
						GameObject obj31 = WindowManager.bodyObject(_kWindowKey);
						// Waits, returning false, until the body has a parent and grandparent to
						// attach the drag panel to.
						if(obj31.transform.parent == null || obj31.transform.parent.parent == null)
							return false;

						// A temporary template object: NGUITools.AddChild instantiates copies of
						// it under the given parent.
						GameObject ctrlObj = new GameObject();
						
						GameObject panelObj = NGUITools.AddChild( obj31.transform.parent.parent.gameObject, ctrlObj );
						// The cloned panel has depth 8 and its drag widget has depth 10.
						panelObj.AddComponent<UIPanel>().depth = 8;
						
						GameObject dragPanelObj = NGUITools.AddChild( panelObj, ctrlObj );
						dragPanelObj.AddComponent<UIWidget>().depth = 10;
						
						UIPanel parentPanel = obj31.transform.parent.gameObject.GetComponent<UIPanel>();
						
						var dragScrollView = dragPanelObj.getComponentToObject<ScrollViewCustomOmitVertical>();
						// A trigger collider sized to the parent panel catches drags across the
						// whole list area. UIDragScrollView passes them on to the parent's
						// UIScrollView.
						var coll = dragPanelObj.getComponentToObject<BoxCollider>();
						coll.isTrigger = true;
						coll.size = new Vector3(parentPanel.width, parentPanel.height, 0);
						
						var dragScroll = dragPanelObj.getComponentToObject<UIDragScrollView>();
						dragScroll.scrollView = parentPanel.gameObject.GetComponent<UIScrollView>();

						Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
			
						// A single item template, Parts/Obj01, is registered under the default
						// key; CreateScrollViewObject fills each row.
						parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, obj31.getChild("Parts/Obj01"));
						
						dragScrollView.parts = parts;
						dragScrollView.ctrlPath = obj31.getChild("Ctrl_Link");
						dragScrollView.panelPath = obj31.transform.parent.gameObject;
						// The row count comes from musicList, which GetData or setRapData must
						// have set beforehand.
						dragScrollView.max = server.val.get.musicList.Length;
						dragScrollView.create(CreateScrollViewObject);
						
						dragScrollView.init();
						
						// Only the template is destroyed; the clones created from it stay in the
						// hierarchy.
						UnityEngine.Object.Destroy(ctrlObj);
						break;
					}


					// Stops the dialog from being rebuilt on the next call. The result only
					// becomes true after CloseAction sees kFinish.
					_step = step.kNone;

					return _sequeEnd;
				}
		

				/// <summary>
				/// サーバー通信処理開始
				/// </summary>
				/// <param name="type_">サーバー処理種類</param>
				private void SetSubmitData(EventTourServer.eType type_)
				{
					// Taps stay blocked until the kSubmit step resolves the request.
					NoTouchManager.touchPermit = false;

					server.init(type_);
					
					_step = step.kSubmit;

				}	

				//ここからボタンイベント用

				/// <summary>
				/// リセットにボタンアクション
				/// </summary>
				private void ClickActionReset()
				{
					// Ignores taps while a request is in flight.
					if(NoTouchManager.touchPermit == false)
						return;
					SetSubmitData(EventTourServer.eType.kReset);
				}

				/// <summary>
				/// AP回復にボタンアクション
				/// </summary>
				private void ClickActionHpRecover()
				{
					if(NoTouchManager.touchPermit == false)
						return;
					SetSubmitData(EventTourServer.eType.kRecover);
				}
		
				/// <summary>
				/// ウィンドウを閉じる
				/// </summary>
				private void ClickActionShut()
				{
					if(NoTouchManager.touchPermit == false)
						return;
					
					// Closing with kFinish ends the sequence without setting isEnter.
					ClickActionUnification(step.kFinish);

				}

				/// <summary>
				/// OKの処理
				/// </summary>
				private void ClickActionYes()
				{
					// No touch check here, because the kSubmit step calls this while taps are
					// blocked.
					isEnter = true;
		
					ClickActionUnification(step.kFinish);
				}

				/// <summary>
				/// はじめにの処理
				/// </summary>
				/// <param name="step_">このインスタンスの次の処理</param>
				private void ClickActionUnification(step step_)
				{
					// Close() leads to CloseAction, which moves _step to this value.
					_next = step_;
					Close();
				}
		
				/// <summary>
				/// モーダルウィンドウが終了したことを感知した時の処理
				/// </summary>
				private void CloseAction()
				{
					// Runs after any dialog closes. kFinish makes open() return true; any other
					// _next becomes the step shown on the next call.
					if(_next == step.kFinish)
					{
						_sequeEnd = true;
					}

					// Re-enables taps blocked by SetSubmitData.
					NoTouchManager.touchPermit = true;
					_step = _next;
				}

				/// <summary>
				/// ツアーエントリー用ボタン処理定義
				/// </summary>
				private class ButtonActionClass
				{
					/// <summary>
					/// 難易度情報
					/// </summary>
					public int val { get; set; }

					/// <summary>
					/// コールバックデリゲート
					/// </summary>
					private EventTourWindow _window;


					// constractor
					public ButtonActionClass(EventTourWindow window_)
					{
						// Keeps the owning window so a button press can report its value back to
						// it.
						_window = window_;
					}

					/// <summary>
					/// 各ボタンアクション
					/// </summary>
					public void action()
					{
						// Passes this instance so the window can read the stored difficulty.
						_window.ClickAction(this);
					}
				}

				/// <summary>
				/// コールバック処理
				/// </summary>
				/// <param name="act_">処理データ行</param>
				private void ClickAction(ButtonActionClass act_)
				{
					// Records the chosen difficulty, sets isEnter and closes, ending the sequence.
					ResidentCueManager.clickPlay();
					isEnter = true;
					difficulty = act_.val;
					
					ClickActionUnification(step.kFinish);
				}

				#region ウィンドウデーター
				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdReset = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_04, LSE.enStr.Event_Event_Tour_Window_07);

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdStart = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_01, "Event_LinkWinM_Difficulty");

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdRecover = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_05, LSE.enStr.Event_Event_Tour_Window_04_New);

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdDiscBuyNotice = new windowBodyData(LSE.enStr.Event_Event_Sign_WindowTitle_09, LSE.enStr.Event_Event_Tour_Window_06);

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdMapReset = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_03, LSE.enStr.Event_Event_Tour_Window_02);

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdMapLiveInfo = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_02, "Event_LinkWinW_TourMusicInfo");

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdTourClear = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_08, LSE.enStr.Event_Event_Tour_Window_11);

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdOpenMusicList = new windowBodyData(LSE.enStr.Event_Event_Tour_WindowTitle_11, "Event_LinkWinEx_TourSelectMusic");

				/// <summary>
				/// ユニットシナリオ選択ウィンドウ本体キー、そこに表示するデーター
				/// </summary>	
				private windowBodyData _wbdDifficultyContinue = new windowBodyData( LSE.enStr.Event_Event_Tour_WindowTitle_10, LSE.enStr.Event_Event_Tour_Window_09_New );

				#endregion

				#region ウィンドウ表示用ディクショナリー

				/// <summary>
				/// リセットウィンドウ用
				/// </summary>
				private Dictionary<int, Action> _dicReset;

				/// <summary>
				/// シャットボタンのみ
				/// </summary>
				private Dictionary<int, Action> _dicShut;

				/// <summary>
				/// はい・いいえボタン
				/// </summary>
				private Dictionary<int, Action> _dicYesNo;

				/// <summary>
				/// DiscOpenイベント
				/// </summary>
				private Dictionary<int, Action> _dicDiscBuy;

				/// <summary>
				/// シャットボタンのみ
				/// </summary>
				private Dictionary<int, Action> _dicCenterShut;

				/// <summary>
				/// OKボタンのみ
				/// </summary>
				private Dictionary<int, Action> _dicCenterOk;

				/// <summary>
				/// AP回復後通知
				/// </summary>
				private string _beltHpRecoverAfter = StringIchuManager.getString(LSE.enStr.Event_Event_Tour_BeltWindow01);

				/// <summary>
				/// スコアの値
				/// </summary>
				private string _replaceScoreValue = StringIchuManager.getString(LSE.enStr.Event_Event_Tour_ScoreValue);

				/// <summary>
				/// コンボの値
				/// </summary>
				private string _replaceComboValue = StringIchuManager.getString(LSE.enStr.Event_Event_Tour_ComboValue);

				/// <summary>
				/// パーフェクトの値
				/// </summary>
				private string _replacePerfectValue = StringIchuManager.getString(LSE.enStr.Event_Event_Tour_PerfectValue);
				#endregion

				#region ディスクデーター

				/// <summary>
				/// HP回復に必要なディスク数
				/// </summary>
				private ushort _disc;

				#endregion

				// constractor
				public EventTourWindow() : base(_kWindowKey)
				{
					// Keys are the button ids that WindowManager matches to each dialog's buttons;
					// 8 and 16 form a two-button pair.
					_dicReset = new Dictionary<int, Action>()
					{
						{ 8, ClickActionReset },
						{ 16, ClickActionShut },
					};

					_dicShut = new Dictionary<int, Action>()
					{
						{ 1, ClickActionShut },
					};

					// Button 8 confirms through ClickActionYes and button 16 closes.
					_dicYesNo = new Dictionary<int, Action>()
					{
						{ 8, ClickActionYes },
						{ 16, ClickActionShut },
					};

					_dicDiscBuy = new Dictionary<int, Action>()
					{
						{ 8, ClickActionHpRecover },
						{ 16, ClickActionShut },
					};

					_dicCenterShut = new Dictionary<int, Action>()
					{
						{ 1, ClickActionShut },
					};

					// A single centre button confirms through ClickActionYes.
					_dicCenterOk = new Dictionary<int, Action>()
					{
						{ 4, ClickActionYes },
					};
				}

			}
			#endregion
		}
		#endregion
	}
}
