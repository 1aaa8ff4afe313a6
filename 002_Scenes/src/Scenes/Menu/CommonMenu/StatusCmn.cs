/*
 * Runs the status panel at the top right of the shared menu, and the windows that its two buttons
 * open. setup builds a StatusObject and wires the buttons. The status button opens a user-info
 * window, or a voice-policy summary under a flag and a birth-year check. The LP button opens the
 * LP recovery window. Update forwards per-frame work to statusObj according to _sts, and callers
 * poll islpSubEnd or islplpRecoveryEnd after starting a state. Every window coroutine blocks
 * touch, sets the parent's interruptFlg and isClickPanel, waits for the window's close callback,
 * runs a one-shot end action and then releases those flags.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using PrideRia;
using static LSE;

using Scenes.Common;
using Common.Network.Request;
using Common.Data.Server;


namespace Scenes.Menu.CommonMenu {
	public class StatusCmn : MonoBehaviour {
		/// <summary>
		/// Run once after either status window closes, then set to null, so a caller must assign it
		/// again before each opening.
		/// </summary>
		public System.Action statusWindowEndAction { get; set; }
		/// <summary>
		/// Run once at the end of the LP window when it did not lead to the shop, then set to null.
		/// </summary>
		public System.Action lpWindowEndAction { get; set; }
		/// <summary>
		/// When set, choosing the disc purchase button calls this instead of moving to the Shop
		/// sub-scene; it is set to null after the call.
		/// </summary>
		public System.Action lpWindowDiscBuyAction { get; set; }

		/// <summary>
		/// Update does nothing while this is false; the two end-polling methods set it back to
		/// false when they report completion.
		/// </summary>
		public bool active { get; set; }
		/// <summary>
		/// Holds one of the sts constants below; only stsDefaultUpdate and stsLpSub make Update do
		/// work.
		/// </summary>
		public int _sts { get; set; }

		private const int stsDefaultUpdate = 0;
		private const int stsLpSub = 2;
		private const int stsLpSubEnd = 3;
		private const int stsLpRecovery = 4;
		private const int stsLpRecoveryEnd = 5;

		/// <summary>
		/// These use-result values match the status codes LpRecoveryItemUse passes to its callback;
		/// the shown code compares the literal numbers instead.
		/// </summary>
		private const int _kUseSuccess = 0;
		private const int _kUseCancell = 1;
		private const int _kUseNg = 2;
		private const int _kUseError = 3;
		private const int _kUseTitleReturn = 4;

		/// <summary>
		/// Assigned in setup; the window coroutines dereference it, so setup must run before any
		/// window opens.
		/// </summary>
		private MenuCmn _parent { get; set; }
		public StatusObject statusObj { get; set; }
		/// <summary>
		/// True for the whole lifetime of any of the three window coroutines.
		/// </summary>
		public bool isClickPanel { get; set; }

		// Use this for initialization
		private void Awake() {
			Sys.Log ("Awake:StatusCmn");
			// Starts inactive in the default state with no end callbacks.
			active = false;
			statusWindowEndAction = null;
			lpWindowEndAction = null;
			_sts = stsDefaultUpdate;
		}

		private void Start() {
		}
		
		// Update is called once per frame
		private void Update() {
			if (active) {
				switch (_sts) {
					case stsDefaultUpdate:
						// Default state: the panel refreshes itself every frame while active.
						statusObj.statusUpdate ();
						break;
					case stsLpSub:
						// lpSubUpdate returns true when its work is done; moving to stsLpSubEnd
						// lets islpSubEnd report completion, and the end state then idles until
						// polled.
						if (statusObj.lpSubUpdate ()) {
							_sts = stsLpSubEnd;
						}
						break;
					case stsLpSubEnd:
						break;
					// The recovery states do no per-frame work here.
					case stsLpRecovery:
						break;
					case stsLpRecoveryEnd:
						break;
				}
			}
		}

		private void OnDestroy() {
			// Drops references so callbacks and the parent are not held after destruction.
			statusObj = null;
			_parent = null;
			statusWindowEndAction = null;
			lpWindowEndAction = null;
		}

		/// <summary>
		/// Starts the LP subtraction display; it only advances in Update while active is true, and
		/// completion is seen through islpSubEnd.
		/// </summary>
		public void lpSub(int sub_) {
			_sts = stsLpSub;
			statusObj.lpSubInit (sub_);
		}
		/// <summary>
		/// Returns true once the subtraction reached its end state and clears active; since _sts is
		/// not reset, later calls also return true.
		/// </summary>
		public bool islpSubEnd() {
			if (_sts == stsLpSubEnd) {
				active = false;
				return true;
			}
			return false;
		}


		/// <summary>
		/// Switches to the recovery state and starts the recovery display on statusObj.
		/// </summary>
		public void lpRecovery(int value_) {
			_sts = stsLpRecovery;
			statusObj.lpRevoberyInit (value_);
		}
		/// <summary>
		/// Reports true only when _sts equals stsLpRecoveryEnd, clearing active as it does.
		/// </summary>
		public bool islplpRecoveryEnd() {
			if (_sts == stsLpRecoveryEnd) {
				active = false;
				return true;
			}
			return false;
		}

		public void resetCheckRank() {
			statusObj._checkRank = 0;
		}

		// 初期化
		public void setup(MenuCmn parent_) {
			_parent = parent_;

			// objload
			string path = "MenuCmn/" + MenuCmnConst.kAnchorRightTop + "/MenuCmn_StatusPanel";
			List<string> list = new List<string> ();
			list.Add (MenuCmnConst.kStatusPanelOff);
			list.Add (MenuCmnConst.kStatusPanelIn);
			list.Add (MenuCmnConst.kStatusPanelOut);
			statusObj = new StatusObject (path, list);

			// バトンタッチ
			statusObj.statusPanel.button.clickAction (() => {
				// With customDebug on and basicInfoData present, the user's birthday string is
				// parsed and one specific year selects the voice-policy window; DateTime.Parse
				// throws if the string cannot be parsed. All other cases open the normal user-info
				// window.
				if (Common.DataManager.customDebug)
				{
					if (Common.DataManager.basicInfoData != null)
					{
						var birthday = DateTime.Parse(Common.DataManager.userData.birthday);
						var year = birthday.Year;
						if (year == 1467)
						{
							Sys.Log("status window00");
							StartCoroutine(userVoicPolicyInfoWindowOpen());
						}
						else
						{
							Sys.Log("status window01");
							StartCoroutine(userInfoWindowOpen());
						}
					}
					else
					{
						Sys.Log("status window02");
						StartCoroutine (userInfoWindowOpen ());
					}
				}
				else
				{
					Sys.Log("status window");
					StartCoroutine (userInfoWindowOpen ());
				}

			});

			// LP button tap starts the recovery window flow.
			statusObj.lpRecovery.button.clickAction (() => {
				Sys.Log ("lp window");
				StartCoroutine (lpWindowOpen ());
			});
		}

		//----------------

		// 同意文確認確認ウィンドウ表示
		public IEnumerator userVoicPolicyInfoWindowOpen() {
			Scenes.Common.NoTouchManager.noTouchEnable (true);
			_parent.interruptFlg = true;
			isClickPanel = true;

			// Builds the new-character entry: each setting shows O when its action value is 1,
			// otherwise X.
			Func<string> newCharaString = () => {
				string nh = Common.DataManager.userPolicyData.voice.finalHomeStoryVoiceCtrlAction == 1 ? "O" : "X";
				string ni = Common.DataManager.userPolicyData.voice.finalIngameVoiceCtrlAction == 1 ? "O" : "X";
				return string.Format("[新キャラ] {0}:{1}", nh, ni);
			};

			// Builds one character entry from charaVoice, keyed by the id as a string; for
			// example, home status 1 and in-game status 0 give "name O:X".
			Func<ushort, string, string> charaString = (charaId_, charaName_) => {
				string ch = Common.DataManager.userPolicyData.voice.charaVoice[charaId_.ToString()].homeStoryVoiceSts == 1 ? "O" : "X";
				string ci = Common.DataManager.userPolicyData.voice.charaVoice[charaId_.ToString()].ingameVoiceSts == 1 ? "O" : "X";
				return string.Format("{0} {1}:{2}", charaName_, ch, ci);
			};

			// Nine lines in total: the new-character entry plus ids 1 to 31 in rows of four, then
			// id 32 alone, which is 33 entries.
			var tmp =
				string.Format("{0}            {1}            {2}            {3}\n", newCharaString.Invoke(), charaString.Invoke(1, "[星夜]　"), charaString.Invoke(2, "[奏多]　"), charaString.Invoke(3, "[晃]　　"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(4, "[皐月]　　"), charaString.Invoke(5, "[睦月]　"), charaString.Invoke(6, "[ノア]　"), charaString.Invoke(7, "[レオン]"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(8, "[朝陽]　　"), charaString.Invoke(9, "[ラビ]　"), charaString.Invoke(10, "[リュカ]"), charaString.Invoke(11, "[虎彦]　"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(12, "[桃井君]　"), charaString.Invoke(13, "[アキヲ]"), charaString.Invoke(14, "[海部]　"), charaString.Invoke(15, "[輝]　　"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(16, "[楽]　　　"), charaString.Invoke(17, "[心さん]"), charaString.Invoke(18, "[一誠]　"), charaString.Invoke(19, "[双海]　"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(20, "[鷹通]　　"), charaString.Invoke(21, "[エヴァ]"), charaString.Invoke(22, "[澪]　　"), charaString.Invoke(23, "[蛮]　　"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(24, "[椿]　　　"), charaString.Invoke(25, "[十夜]　"), charaString.Invoke(26, "[巽]　　"), charaString.Invoke(27, "[葵]　　"));
			tmp += string.Format("{0}            {1}            {2}            {3}\n", charaString.Invoke(28, "[ルナ]　　"), charaString.Invoke(29, "[桃助]　"), charaString.Invoke(30, "[黒羽]　"), charaString.Invoke(31, "[朔空]　"));
			tmp += string.Format("{0}", charaString.Invoke(32, "[バベル]　"));

            bool windowWait = true;
			// Button 1 closes the window, and the close callback clears windowWait so the loop
			// below can finish.
			WindowManager.boxOpenId31("userInfoWindow", "ユーザーボイスポリシー確認", tmp, WindowManager.scrollType.kScroll01, new Dictionary<int, System.Action>{ { 1, () => WindowManager.close("userInfoWindow") } }, () => windowWait = false);
			GameObject tmpObj = WindowManager.bodyObject ("userInfoWindow");

			// Yields at least one frame before waiting for the close.
			yield return 0;
			while(windowWait) yield return 0;

			// The end action fires only after the window has closed, and only once.
			if (statusWindowEndAction != null) {
				statusWindowEndAction ();
				statusWindowEndAction = null;
			}

			// Restores parent input, the panel flag and touch in the reverse of the order they
			// were set.
			_parent.interruptFlg = false;
			isClickPanel = false;
			Scenes.Common.NoTouchManager.noTouchEnable (false);
			yield return 0;
		}

		// ユーザー情報確認ウィンドウ表示
		public IEnumerator userInfoWindowOpen() {
			Scenes.Common.NoTouchManager.noTouchEnable (true);
			_parent.interruptFlg = true;
			isClickPanel = true;

			bool windowWait = true;
			WindowManager.boxOpenId31("userInfoWindow", StringIchuManager.getString(enStr.MenuCommon_Common_UesrStatus_WindowTitle), (GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinM_UesrStatus"), WindowManager.scrollType.kScroll01, new Dictionary<int, System.Action>{ { 1, () => WindowManager.close("userInfoWindow") } }, () => windowWait = false);
			GameObject tmpObj = WindowManager.bodyObject ("userInfoWindow");

			// Labels are looked up one frame after the window is opened.
			yield return 0;

			UILabel label = null;

			label = tmpObj.transform.FindChild ("Ctrl_Status08_Pos/LabelS_Rank").GetComponent<UILabel> ();
			// The label's existing text is used as a format template, with {0} replaced by the
			// rank; this overwrites the template.
			label.text = string.Format (label.text, Common.DataManager.userStatus.player_rank);
			
			label = tmpObj.transform.FindChild ("Ctrl_Status08_Pos/LabelS_NextRankValue").GetComponent<UILabel> ();
			// Ranks up to 998 show the experience still needed, computed from rankStatus entries 0
			// and 1 with each difference clamped at zero. For example, start 1000, next 1500 and
			// player 1200 give required 500, progress 200, so 300 is shown. Ranks 999 to 9998 show
			// explimitOverManager.diff after updating it; 9999 and above show "-".
			if (Common.DataManager.userStatus.player_rank <= 998) {
				long startValue = Common.DataManager.rankStatus ((ushort)0).player_exp;
				long expValue = Common.DataManager.rankStatus ((ushort)1).player_exp;
				long requiredValue = (expValue - startValue) < 0 ? 0 : (expValue - startValue);
				long nowExpValue = (Common.DataManager.userStatus.player_exp - startValue) < 0 ? 0 : (Common.DataManager.userStatus.player_exp - startValue);
				long nowExpParValue = requiredValue - nowExpValue < 0 ? 0 : requiredValue - nowExpValue;
				label.text = nowExpParValue.ToString ();
			} else if (Common.DataManager.userStatus.player_rank <= 9998) {
				Common.DataManager.explimitOverManager.update (Common.DataManager.userStatus.player_rank, Common.DataManager.userStatus.player_exp);
				label.text = Common.DataManager.explimitOverManager.diff.ToString ();
			} else if (Common.DataManager.userStatus.player_rank >= 9999) {
				label.text = "-";
			}

			label = tmpObj.transform.FindChild ("Ctrl_Status01_Pos/LabelS_TicketValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.scout_ticket.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status02_Pos/LabelS_DiskValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.disc_total ().ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status03_Pos/LabelS_CoinValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.coin.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status04_Pos/LabelS_FriendPtValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.friend_point.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status05_Pos/LabelS_DrinkValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.recovery_item_full.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status06_Pos/LabelS_HalfDrinkValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.recovery_item_half.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status07_Pos/LabelS_IchuValue").GetComponent<UILabel> ();
			// Shows owned card count over the card limit, as in "120/300".
			label.text = Common.DataManager.userData.u_card.Count.ToString() + "/" + Common.DataManager.userCardMax();

			label = tmpObj.transform.FindChild ("Ctrl_Status09_Pos/LabelS_BadgeValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.badge.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status10_Pos/LabelS_CrownValue").GetComponent<UILabel> ();
			label.text = Common.DataManager.userStatus.crown.ToString ();

			label = tmpObj.transform.FindChild ("Ctrl_Status11_Pos/Label_UserID").GetComponent<UILabel> ();
			label.text = Common.DataManager.userData.public_id.ToString ();

			while(windowWait) yield return 0;

			if (statusWindowEndAction != null) {
				statusWindowEndAction ();
				statusWindowEndAction = null;
			}
			
			_parent.interruptFlg = false;
			isClickPanel = false;
			Scenes.Common.NoTouchManager.noTouchEnable (false);
			yield return 0;
		}

		// LP回復ウィンドウ表示
		public IEnumerator lpWindowOpen() {
			Scenes.Common.NoTouchManager.noTouchEnable (true);
			isClickPanel = true;
			// These locals are written by the button and result lambdas below and read after each
			// window closes.
			bool loop = true;
			bool gotoShop = false;
			int sts = 1;
			int recoverySts = 1;

			// loadObj
			GameObject tmpObj = GameObject.Find("MenuCmn/UI Root_EF/UICamera_NGUI/AnchorRightTop");
			// The recovery effect is created hidden under the effect anchor and only shown after a
			// successful use.
			GameObject eff = NGUITools.AddChild(tmpObj, Common.ResourceManager.load ("Data/Effect/MenuCmn/EF_LP_Recovery") as GameObject);
			eff.SetActive (false);

			_parent.interruptFlg = true;
			bool titleReturn = false;
			// The percentage shown in the completion message: 50 for the half item and 100 for the
			// full item or a disc.
			int par = 100;

			// Each pass resets sts to 0, so closing the window without pressing an item button
			// ends the loop.
			do {
				sts = 0;
				recoverySts = 1;
				bool windowWait = true;
				WindowManager.boxOpenId41("lpWindow", StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery_WindowTitle), (GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_Lp"), WindowManager.scrollType.kScroll01, new Dictionary<int, System.Action>{ { 1, () => WindowManager.close("lpWindow") } }, () => windowWait = false);
				yield return 0;

				GameObject obj = WindowManager.bodyObject("lpWindow");

				// Local load
				obj.transform.FindChild("Ctrl_Item1/Img_Item").GetComponent<UITexture>().mainTexture = Common.ResourceManager.load("Data/Img/Item02/Item02_05_1") as Texture;
				obj.transform.FindChild("Ctrl_Item2/Img_Item").GetComponent<UITexture>().mainTexture = Common.ResourceManager.load("Data/Img/Item02/Item02_04_1") as Texture;
				obj.transform.FindChild("Ctrl_Item3/Img_Item").GetComponent<UITexture>().mainTexture = Common.ResourceManager.load("Data/Img/Item02/Item02_03_1") as Texture;

				// Item buttons close the window and record the choice: half item 1, full item 2,
				// disc use 3, disc purchase 4.
				ItemUse(obj, "Ctrl_Item1", Common.DataManager.userStatus.recovery_item_half, () => { WindowManager.close("lpWindow"); sts = 1; } );
				ItemUse(obj, "Ctrl_Item2", Common.DataManager.userStatus.recovery_item_full, () => { WindowManager.close("lpWindow"); sts = 2; } );
				// Waits for the disc button setup to finish before waiting on the window.
				yield return StartCoroutine( IchuDiskUseBuy(obj, "Ctrl_Item3", Common.DataManager.userStatus.disc_total(), () => { WindowManager.close("lpWindow"); sts = 3; }, () => { WindowManager.close("lpWindow"); sts = 4; }) );

				while(windowWait) yield return 0;

				// The choice selects the item type sent to the server: half maps to type 2 and
				// full to type 1, the reverse of the choice numbers.
				switch (sts) {
					case 0: // close
						loop = false;
						break;
					case 1: // half
						// Result 0 records the percentage and ends the loop, 1 (cancel) ends it, 2
						// and 3 keep looping so the selection window reopens, and 4 ends it and
						// requests the title scene.
						yield return StartCoroutine (LpRecoveryItemUse (itemType_: 2, 
							callback_: (sts_) => {
								recoverySts = sts_;
								switch(sts_) {
								case 0:
									par = 50;
									loop = false; 
									break;
								case 1:
									loop = false;
									break;
								case 2:
									break;
								case 3:
									break;
								case 4:
									loop = false;
									titleReturn = true;
									break;
							}
						} ));
						break;
					case 2: // full
						yield return StartCoroutine (LpRecoveryItemUse (itemType_: 1, 
							callback_: (sts_) => {
								recoverySts = sts_;
								switch(sts_) {
								case 0:
									par = 100;
									loop = false; 
									break;
								case 1:
									loop = false;
									break;
								case 2:
									break;
								case 3:
									break;
								case 4:
									loop = false;
									titleReturn = true;
									break;
							}
						} ));
						break;
					case 3: // disk
						yield return StartCoroutine (LpRecoveryItemUse (itemType_: 3, 
							callback_: (sts_) => {
								recoverySts = sts_;
								switch(sts_) {
								case 0:
									par = 100;
									loop = false;
									break;
								case 1:
									loop = false;
									break;
								case 2:
									break;
								case 3:
									break;
								case 4:
									loop = false;
									titleReturn = true;
									break;
							}
						} ));
						break;
					case 4: // 購入
						gotoShop = true;
						loop = false;
						Sys.Log("disc buy");
						break;
					default:
						// Any other choice value is treated as an error.
						Sys.Assert(false, "item error");
						break;
				}
			} while(loop);
			
			yield return 0;

			// Without an override, the shop flag is set. If the Event scene exists, the screen is
			// white-faded, the background is cleared and the announce panel is hidden. Event is
			// then removed unless it is the current sub-scene, in which case
			// subSceneChangeShopInEvent is set instead.
			if (gotoShop) {
				if (lpWindowDiscBuyAction == null) {
					Sys.Log ("disc購入");
					MenuCmn.subSceneChangeShop = true;

					if (SceneTransitionManager.GetInstance ().IsExistScene (Scenes.Event.Event.kName)) {
						bool end = false;
						Scenes.Common.FadeManager.whiteFadeOut (() => {
							Scenes.Bg.CommonBg.bgClear (false);
							_parent.play (_parent.announcePanel, "Off");
							end = true;
						}, 1.0f);
						while (!end) yield return 0;

						MenuCmn.subSceneChangeShopInEvent = false;
						if (Common.MenuSceneInfo.currentSubScene != Scenes.Event.Event.kName) {
							SceneTransitionManager.GetInstance ().SetRequest (SceneTransitionManager.enRequestType.Remove, Scenes.Event.Event.kName, null);
						} else {
							MenuCmn.subSceneChangeShopInEvent = true;
						}
					}

					// Moves to the Shop sub-scene after any Event handling above.
					_parent.subSceneChange ("Shop", false, false);
				} else {
					lpWindowDiscBuyAction ();
					lpWindowDiscBuyAction = null;
				}
			} else {
				// 回復使用成功
				if (recoverySts == 0) {
					eff.SetActive (true);
					yield return 0;

					// Waits for one second of TimeManager time before the message.
					float time = 0;
					while (time < 1.0f)
					{
						time += Common.TimeManager.deltaTime();
						yield return 0;
					}

					bool beltWait = true;
					// The completion message is formatted with par, for example 50 after the half
					// item.
					var tmp = string.Format (StringIchuManager.getString(enStr.MenuCommon_Common_LPRecoveryEnd_BeltWindow), par);
					WindowManager.belt1LineScrollOpen ("recover", tmp, () => beltWait = false);
					while(beltWait) yield return 0;
				}


				if (lpWindowEndAction != null) {
					lpWindowEndAction ();
					lpWindowEndAction = null;
				}

				// Requested only when an error window chose the title-return action.
				if (titleReturn) {
					_parent.subSceneEndNextSceneIs("Title");
				}
			}

			// Releases parent input, the panel flag and touch on every exit path, shop included.
			_parent.interruptFlg = false;
			isClickPanel = false;
			Scenes.Common.NoTouchManager.noTouchEnable (false);
			yield return 0;
		}

		// LP回復アイテム使用確認ウィンドウ
		private IEnumerator LpRecoveryItemUse(int itemType_, System.Action<int> callback_) {
			/*
			 * 0:exe
			 * 1:close
			 * 2:knck
			 * 3:error
			 * 4:title
			 */
			string titleText = null;
			string bodyText = null;
			int returnSts = 0;

			// Picks the confirmation text by item type; a type other than 1, 2 or 3 leaves both
			// texts null.
			switch (itemType_) {
			case 2:
				titleText = StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery_WindowTitle);
				bodyText = StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery01_Window);
				break;
			case 1:
				titleText = StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery_WindowTitle);
				bodyText = StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery02_Window);
				break;
			case 3:
				titleText = StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery_WindowTitle);
				bodyText = StringIchuManager.getString(enStr.MenuCommon_Common_LPRecovery03_Window_New);
				break;
			}
			
			bool windowWait = true;
			// The confirm button leaves returnSts at 0, and the cancel button sets it to 1; both
			// close the window.
			WindowManager.boxOpenId12("lpWin000", titleText, bodyText, WindowManager.scrollType.kScroll01, new Dictionary<int, System.Action>{ 
				{ 2048, () => { Sys.Log ("exe"); WindowManager.close("lpWin000"); } }, 
				{ 64, () => { Sys.Log ("cancell"); returnSts = 1; WindowManager.close("lpWin000"); } } 
			}, () => windowWait = false);
			while(windowWait) yield return 0;

			// 回復アイテム使用 or LP回復
			if(returnSts == 1) {
				callback_ (returnSts);
			} else {
				// loading
				Scenes.Common.LoadingCtlManager.connectingDraw (true);
				yield return 0;
				ErrorObject err = null;

				// 「成功」と「失敗」の２種類のallback_を送る
				shopLpRecoveryRequest reqData = new shopLpRecoveryRequest((byte)itemType_);
				Scenes.Common.NetworkManager.shopLpRecoveryAccess(
					reqData
					, (ShopLpRecoveryData responseData) => { // success
						Sys.Log ("LP回復成功");
						// On success, local user status is updated from the reply, and the footer
						// disc count is refreshed if that label exists in the scene.
						Scenes.Common.DataManager.lpRecoveryItemUse(responseData.u_status);
				
						//フッターの「ディスク枚数」の表示も更新（UIは「共通UI生成「MenuCmn_ShopProperty.prefab」」)
						var discTotal = Scenes.Common.DataManager.userStatus.disc_total();
						var discTotalTxt = discTotal.ToString();
						GameObject obj = null;
						try {
							obj = GameObject.Find("UI Root/UICamera/AnchorRightTop/Shop_Property");
						} catch (Exception exception) {
							Sys.Log("LP回復後　ディスク枚数表示更新失敗");
						}
						if(obj != null) {
							obj.transform.FindChild("LabelS_PropertyNum").GetComponent<UILabel>().text = discTotalTxt;
						}

						returnSts = 0;
						err = null;
						Scenes.Common.NetworkManager.end();
					}
					, (Scenes.Common.ErrorObject e) => { // failure
							returnSts = 3;
							err = e;

							System.Action button01 = null;
							System.Action button02 = null;

							switch(Scenes.Common.ErrorManager.errorAction(e))
							{
							case Scenes.Common.ConstManager.kErrorActionReconnection:
							{
								Scenes.Common.LoadingCtlManager.connectingDraw (false);
								button01 = () => {
									Scenes.Common.NetworkManager.retryIdentity();
									Scenes.Common.LoadingCtlManager.connectingDraw (true);
								};
							
								Scenes.Common.ErrorManager.openErrorWindow(e, button01, button02);
							}
								break;
							default:
								Scenes.Common.NetworkManager.end();
							break;
							}
					}
				);
				while(Scenes.Common.NetworkManager.isNetworkActive()) yield return 0;
				Scenes.Common.LoadingCtlManager.connectingDraw (false);

				// エラーウィンドウ
				if (err != null) {
					bool errorWait = true;
					System.Action button01 = null;
					System.Action button02 = null;

					// 手持ちがない可能性が大なので詳しく調べてエラーをだす
					switch (Scenes.Common.ErrorManager.errorAction (err)) {
						case Scenes.Common.ConstManager.kErrorActionTitleReturn:
							button01 = () => { returnSts = 4; err = null; errorWait = false; };
							button02 = null;
							Scenes.Common.ErrorManager.openErrorWindow (err, button01, button02);
							break;
						case Scenes.Common.ConstManager.kErrorActionEtc:
							button01 = () => { returnSts = 2; err = null; errorWait = false; };
							Scenes.Common.ErrorManager.openErrorWindow (err, button01, button02);
							break;
					}
					while(errorWait) yield return 0;
				}

				callback_ (returnSts);
			}

			yield return 0;
		}

		//--------

		public void buttonActive(bool active_) {
			statusObj.statusPanel.button.enabled = active_;
			statusObj.lpRecovery.button.enabled = active_;
		}

		/// <summary>
		/// Shows the item count and enables the use button only when the count is above zero and LP
		/// is not full, using colour index 0 for enabled and 1 for greyed. Each call adds a
		/// MenuButtonClickAction component to the button.
		/// </summary>
		private void ItemUse(GameObject parent_, string path_, ushort count_, System.Action use_) {
			GameObject child = parent_.transform.FindChild (path_).gameObject;
			child.transform.FindChild ("LabelS_ItemNum").GetComponent<UILabel> ().text = count_.ToString ();
			
			if (count_ > 0 && !Common.LpManager.isLpFull()) {
				child.transform.FindChild ("Ctrl_BtnUse").GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
				child.transform.FindChild ("Ctrl_BtnUse").GetComponent<BoxCollider>().enabled = true;
				child.transform.FindChild ("Ctrl_BtnUse").gameObject.AddComponent<MenuButtonClickAction> ().clickAction (() => {
					if (use_ != null) {
						Common.ResidentCueManager.clickPlay ();
						use_ ();
					}
				});
			} else {
				child.transform.FindChild ("Ctrl_BtnUse").GetComponent<WidgetColorContainerMaster> ().ApplyColorIndex = 1;
				child.transform.FindChild ("Ctrl_BtnUse").GetComponent<BoxCollider>().enabled = false;
			}

		}

		/// <summary>
		/// With discs in hand, the use button is shown, greyed when LP is full, and the buy button
		/// is hidden. With zero discs, only the buy button is shown and wired. The coroutine yields
		/// one frame so the caller can wait on it.
		/// </summary>
		private IEnumerator IchuDiskUseBuy(GameObject parent_, string path_, ushort count_, System.Action use_, System.Action buy_) {
			GameObject child = parent_.transform.FindChild (path_).gameObject;
			child.transform.FindChild ("LabelS_ItemNum").GetComponent<UILabel> ().text = count_.ToString ();
			
			if(count_ > 0) {
				if (Common.LpManager.isLpFull ()) {
					child.transform.FindChild ("Ctrl_BtnUse").gameObject.SetActive(true);
					child.transform.FindChild ("Ctrl_BtnUse").GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
					child.transform.FindChild ("Ctrl_BtnUse").GetComponent<BoxCollider>().enabled = false;
					child.transform.FindChild ("Ctrl_BtnBuy").gameObject.SetActive(false);
				} else {
					child.transform.FindChild ("Ctrl_BtnUse").gameObject.SetActive(true);
					child.transform.FindChild ("Ctrl_BtnBuy").gameObject.SetActive(false);
					child.transform.FindChild ("Ctrl_BtnUse").gameObject.AddComponent<MenuButtonClickAction> ().clickAction (() => {
						if (use_ != null) {
							Common.ResidentCueManager.clickPlay ();
							use_ ();
						}
					});
				}

			} else {
				child.transform.FindChild ("Ctrl_BtnUse").gameObject.SetActive(false);
				child.transform.FindChild ("Ctrl_BtnBuy").gameObject.SetActive(true);
				child.transform.FindChild ("Ctrl_BtnBuy").gameObject.AddComponent<MenuButtonClickAction> ().clickAction (() => {
					if (buy_ != null) {
						Common.ResidentCueManager.clickPlay ();
						buy_ ();
					}
				});
				
			}

			yield return 0;
		}
	}	
}
