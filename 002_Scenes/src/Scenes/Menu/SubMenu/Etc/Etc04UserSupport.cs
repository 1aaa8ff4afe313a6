/*
 * Runs the support sub-screen. It opens a window that links to an FAQ web view and a keyword chat
 * page, and holds a small form: five radio buttons, a checkbox and a send button that builds a
 * mailto URL from the chosen subject, player data and device data. There are two entry paths, each
 * needing its init first: etcSubInit then etcSubMain inside the menu, or etcSubInitInTitle then
 * etcMailtoTitle on the title screen. Button handlers write the shared fields subjectType,
 * necessary and checkBox. A per-frame polling loop reads subjectType to redraw the radio sprites
 * and to derive sendMail, and sendMail gates the send handler.
 */
namespace Scenes.Menu.SubMenu.Etc
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Common;
	using static LSE;
	using PrideRia;
	using UnityEngine;

	// サッポート
	public sealed class Etc04UserSupport
		: EtcBase
	{
		// キー名
		protected const string _kWindowKey = "faq";

		// サポートウィンドウのキー名
		private const string _kSupportWindowKey = "userSupport";


		// 開く時のアクション
		private Dictionary<int, Action> _openWindow = null;


		// 開いているか
		private bool _isOpen = false;

		// 閉じる時のアクション
		protected Action _actionClosing = null;

		// 閉じた時のアクション
		protected Action _actionClosed = null;
		/// <summary>
		/// Set by backButtonAcitonFunc to end the polling loop in etcSubMain. Each init resets it
		/// to false.
		/// </summary>
		private bool _sceneMove
		{
			get;
			set;
		}

		/// <summary> 開いているか. </summary>
		public bool isOpen
		{
			get
			{
				return _isOpen;
			}

			protected set
			{
				_isOpen = value;
			}
		}
		/// <summary>
		/// Selected mail subject. -1 means nothing is chosen and sending stays disabled. Radio
		/// buttons 1 to 5 set it to 0 to 4, and it is passed to getMailTypeSubject.
		/// </summary>
		public int subjectType;
		/// <summary>
		/// One of two strings that the checkbox toggles. It fills one placeholder of the mail body.
		/// </summary>
		public string necessary;
		/// <summary>
		/// Checkbox state. When true, the sprite is Etc_CheckBox_0 and necessary holds "要". The
		/// toggle handler keeps these three values in step.
		/// </summary>
		public bool checkBox;

		public int raidoBtn;

		/// <summary>
		/// Recomputed every frame by the polling loop from subjectType: true for 0 to 4, false
		/// otherwise. The send handler does nothing while it is false.
		/// </summary>
		public bool sendMail = false;

		/// <summary>
		/// 起動.
		/// </summary>
		public override void etcSubAwake()
		{
		}

		/// <summary>
		/// 開始.
		/// </summary>
		public override void etcSubStart()
		{
			// Tags this sub-screen with the Etc.kUserSupport identifier.
			etcSceneName = Etc.kUserSupport;

		}

		/// <summary>
		/// 破棄.
		/// </summary>
		public override void etcSubDestroy()
		{
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override IEnumerator etcSubInit()
		{
			yield return 0;
			// Fields are reset after one yielded frame, so a reopened screen starts with no
			// subject chosen, the checkbox checked and sending off.
			_sceneMove = false;
			_isOpen = false;
			// The closing delegates are assigned before the dictionary is built. The dictionary
			// stores the delegate value current at that moment, not the field, so reassigning
			// _actionClosing later does not change what button 1 runs.
			_actionClosing = Closing;
			_actionClosed = Closed;
			subjectType = -1;
			necessary = "要";
			checkBox = true;
			sendMail = false;
			//フォルダ開くアクション
			_openWindow = new Dictionary<int, Action>()
			{
				{ 1, _actionClosing }
			};
		}

		//タイトル画面用初期化
		public IEnumerator etcSubInitInTitle()//メール送信部分のみ取り出し
		{
			yield return 0;
			_sceneMove = false;
			_isOpen = false;
			// Same reset as etcSubInit, except the FAQ window's button 1 is bound to
			// ClosingInTitle. That handler only closes the FAQ window and does not navigate back
			// or touch NoTouchManager.
			_actionClosing = ClosingInTitle;
			_actionClosed = Closed;
			subjectType = -1;
			necessary = "要";
			checkBox = true;
			sendMail = false;
			//フォルダ開くアクション
			_openWindow = new Dictionary<int, Action>()
			{
				{ 1, _actionClosing }
			};
		
		}

		/// <summary>
		/// メイン.
		/// </summary>
		public override IEnumerator etcSubMain()
		{
			// 画面生成
			var settingButton = (GameObject)Scenes.Common.ResourceManager.load("Data/UI/Etc/Etc_LinkWinX");
			// Loads the window body prefab and opens the support window with it. Button 1 closes
			// the window and then leaves through backButtonAcitonFunc. The close callback only
			// logs.
			settingButton.SetActive(true);
			WindowManager.boxOpenId31(_kSupportWindowKey, StringIchuManager.getString(enStr.Etc_Etc_Question_WindowTitle), settingButton, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>(){
				{1, () => {WindowManager.close(_kSupportWindowKey); backButtonAcitonFunc();}},
			}, 
			() =>
			{
				Sys.Log("終了処理");
			}
			, null);

			// Re-fetched by key, so the handlers and the polling loop below work on the object
			// WindowManager reports as the window body.
			settingButton = WindowManager.bodyObject(_kSupportWindowKey);
			// Closes the support window first. webOpenFAQ then opens the FAQ web window after its
			// delay.
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn1").transform.gameObject, () =>
			{
				ResidentCueManager.clickPlay();
				Sys.Log("しつもん");
				WindowManager.close(_kSupportWindowKey);
				StartCoroutine(webOpenFAQ());
			});

			// キーワード回答
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn3").transform.gameObject, ()=>
			{
				ResidentCueManager.clickPlay();
				Sys.Log("キーワード回答");
				// Opens the keyword chat page externally and leaves the support window open.
				StartCoroutine(keyWordChatOpen());
			});

			//以下アプリ上で必要事項記入するやつ
			//ラジオボタン押したとき
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1").transform.gameObject, ()=>{
				// Radio handlers only store the index. The polling loop redraws the sprites on the
				// next frame.
				ResidentCueManager.clickPlay();
				subjectType = 0;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 1;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 2;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 3;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 4;
			});
			//チェックボックス押したとき
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_CheckBox").transform.gameObject, ()=>{
				// Toggle. Checked to unchecked sets "不要", plays the click sound and shows sprite
				// _1. Unchecked to checked restores "要", plays the cancel sound and shows sprite
				// _0.
				if (checkBox) {
					necessary = "不要";
					ResidentCueManager.clickPlay();
					settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_CheckBox/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_CheckBox_1";
					checkBox = false;
				}else {
					necessary = "要";
					ResidentCueManager.cancellPlay();
					settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_CheckBox/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_CheckBox_0";
					checkBox = true;
				}
			});
			//メール送信ボタンを押した時
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn2").transform.gameObject, ()=>{
				Sys.Log("めーるそうしん");
				// Ignored until a subject is chosen, because sendMail is only true while
				// subjectType is 0 to 4.
				if (sendMail) {
					ResidentCueManager.clickPlay();
					string MAILTO = "support@helpdesk.example";
					string MAIL_SUB = Scenes.Common.Util.getMailTypeSubject(subjectType);
					
					global::Common.Data.Client.OptionData opt_ = DataManager.optionData;
					
					string opt_s = "";
					// Joins twelve option values as one string with no separators, each converted
					// through string concatenation. For example, three values 1, 0 and 2 would
					// become "102".
					opt_s = opt_s + opt_.liveCutIn + opt_.liveSetting + opt_.liveFpsSetting + opt_.liveDanceAnimSetting + opt_.liveEventEffectSetting
						+ opt_.liveVoiceCutInSetting + opt_.liveSkillProductionSetting + opt_.liveIconTapSetting + opt_.inGameAdjustAutoSetting + opt_.backGroundAnimSetting
							+ opt_.textSpeed + opt_.producerView;
					
					// Six values, in order, fill the placeholders of the System_Question_Mail_New
					// template through replaceMulti. Reordering them moves data into the wrong
					// fields of the mail.
					string[] arryParams = new string[] { DataManager.userData.player_name, DataManager.userData.public_id.ToString(), Info.deviceModel, Info.osVersion, necessary, opt_s };
					var MAIL_BODY = Scenes.Common.Util.replaceMulti(StringIchuManager.getString(enStr.System_Question_Mail_New), arryParams);
					// Subject and body are escaped only after the body is fully built. This keeps
					// spaces, newlines and "&" from breaking the mailto query string.
					MAIL_SUB = System.Uri.EscapeDataString(MAIL_SUB);
					MAIL_BODY = System.Uri.EscapeDataString(MAIL_BODY);
					// Hands the URL to the OS mail handler. Nothing here waits for or confirms an
					// actual send.
					Application.OpenURL("mailto:" + MAILTO + "?subject=" + MAIL_SUB + "&body=" + MAIL_BODY);

				}
			});
			// Runs once per frame until the back button sets _sceneMove or the parent leaves its
			// main-loop status.
			while(_sceneMove == false && parent.status == SubMenuBase.kStatus._kMainLoop) 
			{
				//ラジオボタンが押されたかどうかの確認
				if (settingButton != null) {
					// Redraws all five radio sprites every frame: the chosen index gets _1 and the
					// rest get _0. For example, subjectType 2 lights RadioBtn3. The default case,
					// including -1, turns sending off.
					switch (subjectType) 
					{
					case 0:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 1:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 2:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 3:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 4:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						sendMail = true;
						break;
					default:
						sendMail = false;
						break;
					}
					if (sendMail) {
						// Switches the send button to color index 1 once sending is allowed. This
						// loop does not set it back.
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn2").gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
					}
				}
				yield return 0;
			}
		}

		/// <summary>
		/// タイトル画面用サポートウィンドウを表示し、閉じられるまで待機
		/// @param yield return loop
		/// @return none
		/// @retval none
		/// </summary>
		public IEnumerator etcMailtoTitle()
		{
			// Title-screen variant of etcSubMain. The loop runs until windowWait is cleared, which
			// happens in one of two ways. Button 1 sets isEnd before closing, and the close
			// callback clears windowWait only when isEnd is set. The FAQ button passes a callback
			// that clears it.
			var settingButton = (GameObject)Scenes.Common.ResourceManager.load("Data/UI/Etc/Etc_LinkWinX");
			settingButton.SetActive(true);
			bool windowWait = true;
			bool isEnd = false;
			WindowManager.boxOpenId31(_kSupportWindowKey, StringIchuManager.getString(enStr.Etc_Etc_Question_WindowTitle), settingButton, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>(){
				{1, () => {isEnd = true;WindowManager.close(_kSupportWindowKey);}},
			}, 
			() =>
			{
				if(isEnd == true)
				{
					isEnd = false;
					windowWait = false;
				}
			}
			, null);
			// Waits one frame before reading the body object back from WindowManager.
			yield return 0;

			settingButton = WindowManager.bodyObject(_kSupportWindowKey);
			// Closes the support window. The lambda given to webOpenFAQinTitle becomes the FAQ
			// window's closed action, so closing the FAQ window ends this coroutine's wait.
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn1").transform.gameObject, delegate() {
				ResidentCueManager.clickPlay();
				Sys.Log("しつもん");
				WindowManager.close(_kSupportWindowKey);
				StartCoroutine(webOpenFAQinTitle(()=>{
					windowWait = false;
				}));
			});

			// キーワード回答
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn3").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				Sys.Log("キーワード回答");
				StartCoroutine(keyWordChatOpen());
			});

			//ラジオボタン押したとき
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 0;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 1;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 2;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 3;
			});
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5").transform.gameObject, ()=>{
				ResidentCueManager.clickPlay();
				subjectType = 4;
			});
			//チェックボックス押したとき
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_CheckBox").transform.gameObject, ()=>{
				if (checkBox) {
					necessary = "不要";
					ResidentCueManager.clickPlay();
					settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_CheckBox/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_CheckBox_1";
					checkBox = false;
				}else {
					necessary = "要";
					ResidentCueManager.cancellPlay();
					settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_CheckBox/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_CheckBox_0";
					checkBox = true;
				}
			});
			//メール送信ボタンを押した時
			makeUIButton(settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn2").transform.gameObject, ()=>{
				Sys.Log("めーるそうしん");
				if (sendMail) {
					ResidentCueManager.clickPlay();
					string MAILTO = "support@helpdesk.example";
					string MAIL_SUB = Scenes.Common.Util.getMailTypeSubject(subjectType);
					string[] arryParams;
					string MAIL_BODY;
					// When basic user data is absent, the player name becomes "-". The id comes
					// from requiredInfoData when it is nonzero, otherwise a fixed fallback id is
					// used. This path fills five placeholders of the System_Question_Mail template
					// and adds no options string.
					if (Common.DataManager.basicInfoData == null || Common.DataManager.basicInfoData.user == null) {
						string dataPlayerId;
						if (Common.DataManager.requiredInfoData != null && Common.DataManager.requiredInfoData.public_id != 0) {
							dataPlayerId = Common.DataManager.requiredInfoData.public_id.ToString();
						} else {
							dataPlayerId = "800012484";
						}
						arryParams =  new string[] { "-", dataPlayerId, Info.deviceModel, Info.osVersion, necessary };
						MAIL_BODY = Scenes.Common.Util.replaceMulti(StringIchuManager.getString(enStr.System_Question_Mail), arryParams);
						MAIL_SUB = System.Uri.EscapeDataString(MAIL_SUB);
						// The storage-check line is appended before escaping, so it is encoded
						// together with the rest of the body.
						MAIL_BODY += "\n[st]: " + AndroidPlugin.CallStorageCheck();
						MAIL_BODY = System.Uri.EscapeDataString(MAIL_BODY);
						Application.OpenURL("mailto:" + MAILTO + "?subject=" + MAIL_SUB + "&body=" + MAIL_BODY);
					} else {
						// Normal path with loaded user data. It uses the same five-value layout
						// and template as the fallback path.
						arryParams = new string[] { DataManager.userData.player_name, DataManager.userData.public_id.ToString(), Info.deviceModel, Info.osVersion, necessary };
						MAIL_BODY = Scenes.Common.Util.replaceMulti(StringIchuManager.getString(enStr.System_Question_Mail), arryParams);
						MAIL_SUB = System.Uri.EscapeDataString(MAIL_SUB);
						MAIL_BODY += "\n[st]: " + AndroidPlugin.CallStorageCheck();
						MAIL_BODY = System.Uri.EscapeDataString(MAIL_BODY);
						Application.OpenURL("mailto:" + MAILTO + "?subject=" + MAIL_SUB + "&body=" + MAIL_BODY);
					}
					
				}
			});
			// Unlike etcSubMain, this loop does not check _sceneMove or the parent status. Only
			// windowWait ends it.
			while(windowWait == true) 
			{
				//ラジオボタンが押されたかどうかの確認
				if (settingButton != null) {
					switch (subjectType) 
					{
					case 0:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 1:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 2:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 3:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						sendMail = true;
						break;
					case 4:
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn1/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn2/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn3/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn4/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_0";
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_RadioBtn5/Panel").gameObject.GetComponent<UISprite>().spriteName = "Etc_RadioBtn_1";
						sendMail = true;
						break;
					default:
						sendMail = false;
						break;
					}
					if (sendMail) {
						settingButton.transform.FindChild("Ctrl_Link/Link_Obj/Ctrl_Btn2").gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
					}
				}
				yield return 0;
			}
		}

		/// <summary>
		/// 終了.
		/// </summary>
		public override IEnumerator etcSubTerminate()
		{
			// Nothing to release; it just yields one frame.
			yield return 0;
		}

		/// <summary>
		/// バックボタン押した時の動作.
		/// </summary>
		public override void backButtonAcitonFunc()
		{
			// _sceneMove is set first so the etcSubMain polling loop exits. Menu buttons are
			// disabled before the switch to the Etc root screen.
			_sceneMove = true;
			parent.menuCommon.buttonActive(false);
			parent.etcSceneChange(Etc.kRoot);
		}

		/// <summary>
		/// Closing アクション.
		/// </summary>
		protected void Closing()
		{

			// Acts only when WindowManager reports no open web view. It then closes the FAQ
			// window, returns to the Etc root and turns the no-touch guard off.
			if (WindowManager.webViewOpenCheck == false)
			{
				WindowManager.close(_kWindowKey);
				backButtonAcitonFunc();
                NoTouchManager.noTouchEnable(false);
			}

		}
		protected void ClosingInTitle()
		{
			// Same web-view condition as Closing, but it only closes the FAQ window.
			if (WindowManager.webViewOpenCheck == false)
			{
				WindowManager.close(_kWindowKey);
			}
		}

		/// <summary>
		/// Closed アクション.
		/// </summary>
		protected void Closed()
		{
			// Clears the open flag only when no web view is reported open.
			if (WindowManager.webViewOpenCheck == false)
			{
				_isOpen = false;
			}
		}
		
		/// <summary>
		/// Adds a UIButton if the object has none. onClick is cleared before the new action is
		/// added, so calling this again on the same object replaces the old handler instead of
		/// stacking it. Hover, pressed and disabled colors are set to white and sprite swaps are
		/// blanked.
		/// </summary>
		private UIButton makeUIButton(GameObject object_, Action act_)
		{
			if (object_.GetComponent<UIButton>() == null)
			{
				object_.AddComponent<UIButton>();
			}
			UIButton button = object_.GetComponent<UIButton>(); 
			button.onClick.Clear();
			button.hover = new Color(1f, 1f, 1f);
			button.disabledColor = new Color(1f, 1f, 1f);
			button.pressed = new Color(1f, 1f, 1f);
			button.pressedSprite = string.Empty;
			button.normalSprite = string.Empty;
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(()=>
			                                                             {
				act_.Invoke();
			}));
			return(button);
		}

		/// <summary>
		/// FAQを開く.
		/// </summary>
		public IEnumerator webOpenFAQ()
		{
			// This is an "if", not a loop. If the parent's animations are still running, it waits
			// exactly one frame and then continues regardless.
			if(parent.isAllAnmEnd() == false)
			{
				yield return 0;
			}
			// After a fixed 0.7-second delay, the FAQ window opens with the FAQ URL from static
			// info. It uses _openWindow and _actionClosed, both set by init.
			yield return new WaitForSeconds (0.7f);

			string _url = DataManager.staticInfoData.url_faq;
			WindowManager.boxOpenId21(_kWindowKey, StringIchuManager.getString(enStr.Etc_Etc_Question_WindowTitle), string.Empty, WindowManager.scrollType.kScroll02, _openWindow, _actionClosed, null, _url);
		}
		
		/// <summary>
		/// キーワード回答ページを開く.
		/// </summary>
		public IEnumerator keyWordChatOpen()
		{
			yield return 0;

			// Appends the ci query parameter only when keyWordChatUID returns non-null. An empty
			// string would still be appended.
			string publicId = DataManager.keyWordChatUID();
			string url =  "https://helpdesk.example/front/";
			if (publicId != null) {
				url += "?ci="; 
				url += publicId;
			}
			Sys.Log("url:" + url, "green");
			Application.OpenURL(url);
		}

		/// <summary>
		/// FAQを開く(タイトル画面用).
		/// </summary>
		public IEnumerator webOpenFAQinTitle(Action callback_)
		{
			// Always waits one frame plus 0.7 seconds, with no animation check. callback_ replaces
			// _actionClosed as the FAQ window's closed action.
			yield return 0;

			yield return new WaitForSeconds (0.7f);
			string _url = DataManager.staticInfoData.url_faq;
			WindowManager.boxOpenId21(_kWindowKey, StringIchuManager.getString(enStr.Etc_Etc_Question_WindowTitle), string.Empty, WindowManager.scrollType.kScroll02, _openWindow, callback_, null, _url);
		}
	}
}
