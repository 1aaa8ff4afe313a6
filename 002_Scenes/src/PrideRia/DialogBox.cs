/*
 * Builds and runs a dialog box with up to three button sets, a scrollable body and an optional
 * embedded web page. When settings are reflected, the params are stored and the button sets are
 * shown or hidden and relabelled by swapping tag sprite names. Callbacks from the params are
 * copied into per-button delegate fields, and click handlers are then wired by reading those
 * sprite names back. SetForm lays the frame out from one serialized DialogBoxType entry picked by
 * index. The OnExec hooks react to animation stages: the scroll view is reset a frame after the
 * open animation starts, the web view is created when it finishes and deleted when closing begins,
 * and ClosedEvent fires once closing finishes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrideRia
{
	public class DialogBox : DialogBase
	{
		// 各ダイアログ間で統一するボタン名定義
		public const string BUTTON_SET_1_NAME = "Ctrl_BtnSet01";
		public const string BUTTON_SET_2_NAME = "Ctrl_BtnSet02";
		public const string BUTTON_SET_3_NAME = "Ctrl_BtnSet03";
		/// <summary>
		/// Tag sprite names. SetButtonType and SetTopButtonType write them into each button's tag
		/// UISprite, and ActivationButton finds them again by substring, so a renamed sprite must
		/// still contain its key word (Yes, No, Ok, Cancel, Close, List, Tos, Agree, Disagree)
		/// after its first character.
		/// </summary>
		public const string BUTTON_TAG_OK_NAME = "Window_TagOk";
		public const string BUTTON_TAG_CANCEL_NAME = "Window_TagCancel";
		public const string BUTTON_TAG_CLOSE_NAME = "Window_TagClose";
		public const string BUTTON_TAG_YES_NAME = "Window_TagYes";
		public const string BUTTON_TAG_NO_NAME = "Window_TagNo";
		public const string BUTTON_TAG_AGREE_NAME = "Window_TagAgree";
		public const string BUTTON_TAG_DISAGREE_NAME = "Window_TagDisagree";
		public const string BUTTON_TAG_LIST_NAME = "Window_TagList";
		public const string BUTTON_TAG_PROTOCOL_NAME = "Window_TagTos";
		// WebViewPrefabパス
		public const string WEB_VIEW_PREFAB_NAME = "DialogBoxParts_WebView";

		// ボタンタイプ列挙
		public enum enButtonType
		{
			/// <summary>
			/// None leaves both the one-button set and the two-button set hidden, and
			/// SetButtonEvent assigns no callback for it.
			/// </summary>
			None,
			Ok,
			YesNo,
			Agree,
			Close,
			Acknowledge,
		};
		// 補足ボタンタイプ列挙
		public enum enTopButtonType
		{
			/// <summary>
			/// None hides the third button set; List and Protocol show it with different tag
			/// sprites and route its click to OnList or OnProtocol.
			/// </summary>
			None,
			List,
			Protocol,
		};

		private GameObject			m_title;
		/// <summary>
		/// The scroll view and body panel are read from BodyParent in OnStart when not already set;
		/// SetScrollViewClipping may fetch the panel earlier on demand.
		/// </summary>
		private UIScrollView		m_scrollView = null;
		public UIScrollBar			ScrollBar = null;
		private UIPanel				m_bodyPanel = null;
		/// <summary>
		/// Roots of button sets 1 to 3; SetForm writes indices 0, 1 and 2, so the array needs at
		/// least three entries.
		/// </summary>
		public Transform[]			BtnCtrl = null;
		/// <summary>
		/// Btn1_1 is the single button of set 1, Btn2_1 and Btn2_2 the first and second buttons of
		/// set 2, and BtnTop the button of set 3.
		/// </summary>
		public ButtonBehaviour Btn1_1 = null;
		public ButtonBehaviour Btn2_1 = null;
		public ButtonBehaviour Btn2_2 = null;
		public ButtonBehaviour BtnTop = null;
		public Transform			TitleParent = null;

		/// <summary>
		/// ButtonEvent is positional: entry 0 goes to the first button (Ok, Close, Yes, Agree or
		/// acknowledge OK) and entry 1 to the second, as SetButtonEvent maps them.
		/// </summary>
		public class DialogBoxSettingParams : DialogBaseSettingParams
		{
			/// <summary>
			/// Index into DialogBoxKindAry; SetForm asserts it lies in 0 to Length-1.
			/// </summary>
			public int													DialogBoxTypeIndex = 0;
			/// <summary>
			/// Has no initializer, so it starts as None, which hides both main button sets unless
			/// set.
			/// </summary>
			public enButtonType											ButtonType;
			public enTopButtonType										TopButtonType = enTopButtonType.None;
			public List<DelegateMethodType.DelegateCallback_NoReturnArg0>	ButtonEvent;
			public DelegateMethodType.DelegateCallback_NoReturnArg0			TopButtonEvent = null;
			public DelegateMethodType.DelegateCallback_NoReturnArg0			ClosedEvent = null;
		}
		/// <summary>
		/// Stored by ReflectSettingParams; every setup step and click handler reads it, so none of
		/// them may run before settings are reflected.
		/// </summary>
		private DialogBoxSettingParams	m_dialogBoxSettingParam;

		// スクロール有効フラグ
		private bool					m_isEnableScroll = false;

		// イベント処理コールバック関数宣言
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnYes;
		/// <summary>
		/// Together with OnYes above, these are filled by the SetEvent methods and read by the
		/// OnPressUp handlers; which one fires for a given button depends on the ButtonType at
		/// click time.
		/// </summary>
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnNo;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnAgreeYes;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnAgreeNo;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnAcknowledgeOk;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnAcknowledgeCancel;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnOk;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnClose;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnList;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnProtocol;
		private DelegateMethodType.DelegateCallback_NoReturnArg0 OnAcknowledge;

		// Web表示
		bool						m_isEnableWebView = false;
		/// <summary>
		/// Stored by SetWebView with the web view flag and read only when the open animation
		/// finishes, so SetWebView must be called before then.
		/// </summary>
		string						m_url;
		/// <summary>
		/// Created in OnExecOnOpenAnimFinish and deleted in OnExecOnCloseAnimStart.
		/// </summary>
		WebViewController			m_webViewCtrl;

		// ダイアログボックスタイプ定義
		public DialogBoxType[]		DialogBoxKindAry;

		//--------------- 共通処理 Start ---------------//
		public override void OnAwake()
		{
			// Clears the web view flag and the cached panel, so OnStart reads the panel from
			// BodyParent again.
			DialogType = enDialogType.Box;
			m_isEnableWebView = false;
			m_bodyPanel = null;
		}

		public override void OnStart()
		{
			// Looked up only when unset, so a reference assigned earlier is kept.
			if (m_scrollView == null)
			{
				m_scrollView = BodyParent.GetComponent<UIScrollView>();
			}
			if (m_bodyPanel == null)
			{
				m_bodyPanel = BodyParent.GetComponent<UIPanel>();
			}
		}

		public override void OnUpdate()
		{
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Drops every click callback so the destroyed dialog holds no references to the
			// callers' handlers.
			ClearDelegate();
			m_scrollView = null;
		}

		public override void OnExecOnOpenAnimStart()
		{
		}

		public override void OnExecOnOpenAnimStartNextFrame()
		{
			// スクロールバー開始
			if (m_isEnableScroll == true)
			{
				// Runs only when SetBody found an enabled UIDragScrollView on the body: the scroll
				// view's first child is activated, then the position is reset, updated and the
				// scrollbars refreshed immediately.
				m_scrollView.transform.GetChild(0).gameObject.SetActive(true);
				m_scrollView.ResetPosition();
				m_scrollView.UpdatePosition();
				m_scrollView.UpdateScrollbars(true);
			}
		}

		public override void OnExecOnOpenAnimFinish()
		{
			// Web表示が有効な場合はWebView取得
			if (m_isEnableWebView == true)
			{
				// The prefab is loaded by name from Resources and placed as the body, which also
				// runs SetBody's scroll and depth setup on it.
				Object asset = Resources.Load(WEB_VIEW_PREFAB_NAME) as Object;
				GameObject web = Instantiate(asset) as GameObject;
				SetBody(web);
				m_webViewCtrl = web.GetComponent<WebViewController>();
					
				// This is BodyParent's panel, the same one SetForm sized with ScrollViewRect,
				// because OnStart took the scroll view from BodyParent.
				UIPanel bodyPanel = m_scrollView.gameObject.GetComponent<UIPanel>();
				// bodyPanelから表示エリアのレクトを作成
				
				WebViewController.WebViewRect viewRect;
				// The centre comes from the clip region offset and the size from the panel's view
				// size, each truncated to int; a view size of 600.7 by 400.2 gives a 600 by 400
				// rect.
				viewRect.CenterX = (int)bodyPanel.baseClipRegion.x;
				viewRect.CenterY = (int)bodyPanel.baseClipRegion.y;
				viewRect.Width = (int)bodyPanel.GetViewSize().x;
				viewRect.Height = (int)bodyPanel.GetViewSize().y;

				m_webViewCtrl.Open(m_url, viewRect, web);
			}
		}

		public override void OnExecOnCloseAnimStart()
		{
			// Web表示が有効な場合はWebViewオブジェクトを削除
			if (m_isEnableWebView == true)
			{
				// The web view is removed as soon as closing begins, not at the end of the close
				// animation.
				m_webViewCtrl.Delete();
			}
		}

		public override void OnExecOnCloseAnimStartNextFrame()
		{

		}

		public override void OnExecOnCloseAnimFinish()
		{
			// Runs after the close animation, not when Close is requested.
			if (m_dialogBoxSettingParam.ClosedEvent != null)
			{
				m_dialogBoxSettingParam.ClosedEvent();
			}
		}

		/// <summary>
		/// Copies one DialogBoxType layout onto the frame: background size and sprite, body panel
		/// rect, scrollbar placement and size, title anchor, and the positions of the three button
		/// sets and their buttons.
		/// </summary>
		public override void SetForm()
		{
			// ダイアログボディに設定されているUIPanelコンポーネント
			UIPanel bodyPanel = BodyParent.GetComponent<UIPanel>();
			// ダイアログボックスタイプのデータを取得
			int boxTypeIndex = m_dialogBoxSettingParam.DialogBoxTypeIndex;
			// An out-of-range index fails the assert; with three layouts configured, valid indices
			// are 0 to 2.
			Sys.Assert(0 <= boxTypeIndex && boxTypeIndex < DialogBoxKindAry.Length, "指定したダイアログボックスタイプは定義されていません");
			DialogBoxType boxType = DialogBoxKindAry[boxTypeIndex];

			// その他レイアウトセット
			BaseSprite.width = boxType.BaseSpriteWidth;
			BaseSprite.height = boxType.BaseSpriteHeight;
			bodyPanel.SetRect(boxType.ScrollViewRect.x, boxType.ScrollViewRect.y, boxType.ScrollViewRect.width, boxType.ScrollViewRect.height);
			ScrollBar.transform.localPosition = boxType.ScrollBarPos;
			// The scrollbar's foreground and background widgets both get the same width and
			// height.
			ScrollBar.foregroundWidget.width = boxType.ScrollBarSize.Width;
			ScrollBar.foregroundWidget.height = boxType.ScrollBarSize.Height;
			ScrollBar.backgroundWidget.width = boxType.ScrollBarSize.Width;
			ScrollBar.backgroundWidget.height = boxType.ScrollBarSize.Height;
			TitleParent.transform.localPosition = boxType.TitleElementPos;
			ScrollBar.transform.localPosition = boxType.ScrollBarPos;
			BtnCtrl[0].localPosition = boxType.Ctrl_BtnSet01Pos;
			Btn1_1.transform.localPosition = boxType.BtnSet01_Btn01Pos;
			BtnCtrl[1].localPosition = boxType.Ctrl_BtnSet02Pos;
			Btn2_1.transform.localPosition = boxType.BtnSet02_Btn01Pos;
			Btn2_2.transform.localPosition = boxType.BtnSet02_Btn02Pos;
			BtnCtrl[2].localPosition = boxType.Ctrl_BtnSet03Pos;
			BtnTop.transform.localPosition = boxType.BtnSet03_Btn01Pos;

			BaseSprite.spriteName = boxType.BaseSpriteName;

			// BodyParent is set back to zero after the layout is applied.
			Convenience.SetVector3(BodyParent.transform, 0.0f, 0.0f, 0.0f);
		}

		/// <summary>
		/// Places the body through the base class, then decides scrolling from the body's own
		/// UIDragScrollView and shifts the depth of its panels.
		/// </summary>
		public override void SetBody(GameObject bodyObj)
		{
			base.SetBody(bodyObj);

			UIDragScrollView dragScrollView = bodyObj.GetComponent<UIDragScrollView>();
			// Scrolling is on only when the body carries an enabled UIDragScrollView, which is
			// then linked to this dialog's scroll view while the scrollbar is shown; a missing or
			// disabled component turns it off, so each new body overrides the previous setting.
			if (dragScrollView != null)
			{
				if (dragScrollView.enabled == true)
				{
					bodyObj.GetComponent<UIDragScrollView>().scrollView = m_scrollView;
					ScrollBar.gameObject.SetActive(true);
					SetIsEnableScroll(true);
				}
				else
				{
					SetIsEnableScroll(false);
				}
			}
			else
			{
				SetIsEnableScroll(false);
			}

			List<GameObject> depthAddObjects = new List<GameObject>();
			// 表示順を調整するために上書きした表示順の値を加算する
			Convenience.GetChildObjectAtTypeRecursive("UIPanel", bodyObj, ref depthAddObjects);
			// The depth is added, not set, so nested panels keep their order relative to each
			// other: depths 0 and 2 with AddDepth 10 become 10 and 12. Passing the same object
			// twice would add it twice.
			foreach (GameObject target in depthAddObjects)
			{
				UIPanel targetPanel = target.GetComponent<UIPanel>();
				targetPanel.depth += AddDepth;
			}
		}

		protected override void ReflectSettingParams(DialogBaseSettingParams settingParams)
		{
			base.ReflectSettingParams(settingParams);
			// The cast requires a DialogBoxSettingParams instance; the base part is applied first.
			m_dialogBoxSettingParam = (DialogBoxSettingParams)settingParams;

			// ボタン系解析反映
			SetButtonType();
			SetTopButtonType();
			SetButtonEvent();
			SetTopButtonEvent();
			// Runs last because it wires clicks by reading the tag sprite names that SetButtonType
			// and SetTopButtonType have just written.
			ActivationButton();
		}

		public override void Close()
		{
			// Close only starts the close animation while the dialog is at or before
			// Display. Calls made once closing has begun change nothing.
			if (m_step <= DialogBase.enStep.Display)
			{
				// クローズアニメーション開始
				m_step = DialogBase.enStep.StartCloseDialogAnim;
			}
		}

		/// <summary>
		/// Activates the title, reparents it under TitleParent and resets its local position,
		/// rotation and scale, so it sits exactly on the anchor SetForm positioned.
		/// </summary>
		public void SetTitle(GameObject titleObj)
		{
			m_title = titleObj;
			m_title.SetActive(true);
			m_title.transform.parent = TitleParent;
			m_title.transform.localPosition = Vector3.zero;
			m_title.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
			m_title.transform.localScale = Vector3.one;
		}
		//--------------- 共通処理 End ---------------//

		private void ActivationButton()
		{
			// 大ボタンの群を作成
			List<string> btnElemList = new List<string>();
			// Each set root is searched under DialogObj, and every UIButtonScale inside it is
			// classified by its Tag sprite name.
			btnElemList.Add(BUTTON_SET_1_NAME);
			btnElemList.Add(BUTTON_SET_2_NAME);
			btnElemList.Add(BUTTON_SET_3_NAME);

			foreach (string btnElem in btnElemList)
			{
				GameObject btnSetObj = null;
				// A set that is not found leaves btnSetObj null and is skipped.
				Convenience.GetChildObjectAtNameRecursive(btnElem, DialogObj, out btnSetObj);
				if (btnSetObj != null)
				{
					List<GameObject> btnObjList = new List<GameObject>();
					Convenience.GetChildObjectAtTypeRecursive("UIButtonScale", btnSetObj, ref btnObjList);

					for (int i = 0; i < btnObjList.Count; i++)
					{
						GameObject tagObj = null;
						Convenience.GetChildObjectAtNameRecursive("Tag", btnObjList[i], out tagObj);
						UISprite tag = tagObj.GetComponent<UISprite>();
						// Substring tests that need a position above 0, tried in this order with
						// the first hit winning; each assigns the click to a fixed button field,
						// not to the scanned object. Window_TagYes has Yes at index 10, so it
						// wires Btn2_1.
						if (tag.spriteName.IndexOf("Yes") > 0)
						{
							Btn2_1.SetClickEvent(OnPressUp2_1);
						}
						else if (tag.spriteName.IndexOf("No") > 0)
						{
							Btn2_2.SetClickEvent(OnPressUp2_2);
						}
						else if (tag.spriteName.IndexOf("Cancel") > 0)
						{
							Btn2_2.SetClickEvent(OnPressUp2_2);
						}
						else if (tag.spriteName.IndexOf("Ok") > 0)
						{
							// Ok appears in two layouts: in set 2 it is the Acknowledge OK button
							// on Btn2_1, elsewhere the single button Btn1_1.
							if (btnElem == BUTTON_SET_2_NAME)
							{
								Btn2_1.SetClickEvent(OnPressUp2_1);
							}
							else
							{
								Btn1_1.SetClickEvent(OnPressUp1_1);
							}
						}
						else if (tag.spriteName.IndexOf("Close") > 0)
						{
							Btn1_1.SetClickEvent(OnPressUp1_1);
						}
						else if (tag.spriteName.IndexOf("List") > 0)
						{
							BtnTop.SetClickEvent(OnPressUpTop);
						}
						else if (tag.spriteName.IndexOf("Tos") > 0)
						{
							BtnTop.SetClickEvent(OnPressUpTop);
						}
						else if (tag.spriteName.IndexOf("Agree") > 0)
						{
							Btn2_1.SetClickEvent(OnPressUp2_1);
						}
						else if (tag.spriteName.IndexOf("Disagree") > 0)
						{
							Btn2_2.SetClickEvent(OnPressUp2_2);
						}
					}
					btnObjList.Clear();
					btnObjList = null;
				}
			}
		}

		private void SetButtonType()
		{
			// Only direct children of DialogObj are checked by name. Tags are rewritten through
			// the first child of Btn_01 and Btn_02, then the needed set is shown and the other
			// hidden; set 3 is left to SetTopButtonType.
			Transform dialogTrans = DialogObj.transform;
			enButtonType buttonType = m_dialogBoxSettingParam.ButtonType;

			// Ok and Close share set 1 and differ only in the tag written to Btn_01.
			if (buttonType == enButtonType.Ok ||
				buttonType == enButtonType.Close)
			{
				for (int i = 0; i < dialogTrans.childCount; i++)
				{
					GameObject btnObj = dialogTrans.GetChild(i).gameObject;
					if (btnObj.name == BUTTON_SET_1_NAME)
					{
						if (buttonType == enButtonType.Ok)
						{
							for (int b = 0; b < btnObj.transform.childCount; b++)
							{
								GameObject buttonObj = btnObj.transform.GetChild(b).gameObject;
								if (buttonObj.name == "Btn_01")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_OK_NAME;
								}
							}
						}
						else if (buttonType == enButtonType.Close)
						{
							for (int b = 0; b < btnObj.transform.childCount; b++)
							{
								GameObject buttonObj = btnObj.transform.GetChild(b).gameObject;
								if (buttonObj.name == "Btn_01")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_CLOSE_NAME;
								}
							}
						}
						btnObj.SetActive(true);
					}
					else if (btnObj.name == BUTTON_SET_2_NAME)
					{
						btnObj.SetActive(false);
					}
				}
			}
			else if (buttonType == enButtonType.YesNo || 
					 buttonType == enButtonType.Agree ||
					 buttonType == enButtonType.Acknowledge)
			{
				// YesNo, Agree and Acknowledge share set 2: Btn_01 gets Yes, Agree or Ok and
				// Btn_02 gets No, Disagree or Cancel.
				for (int i = 0; i < dialogTrans.childCount; i++)
				{
					GameObject btnObj = dialogTrans.GetChild(i).gameObject;
					if (btnObj.name == BUTTON_SET_1_NAME)
					{
						btnObj.SetActive(false);
					}
					else if (btnObj.name == BUTTON_SET_2_NAME)
					{
						if (buttonType == enButtonType.YesNo)
						{
							for (int b = 0; b < btnObj.transform.childCount; b++)
							{
								GameObject buttonObj = btnObj.transform.GetChild(b).gameObject;
								if (buttonObj.name == "Btn_01")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_YES_NAME;
								}
								else if (buttonObj.name == "Btn_02")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_NO_NAME;
								}
							}
						}
						else if (buttonType == enButtonType.Agree)
						{
							for (int b = 0; b < btnObj.transform.childCount; b++)
							{
								GameObject buttonObj = btnObj.transform.GetChild(b).gameObject;
								if (buttonObj.name == "Btn_01")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_AGREE_NAME;
								}
								else if (buttonObj.name == "Btn_02")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_DISAGREE_NAME;
								}
							}
						}
						else if (buttonType == enButtonType.Acknowledge)
						{
							for (int b = 0; b < btnObj.transform.childCount; b++)
							{
								GameObject buttonObj = btnObj.transform.GetChild(b).gameObject;
								if (buttonObj.name == "Btn_01")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_OK_NAME;
								}
								else if (buttonObj.name == "Btn_02")
								{
									buttonObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = BUTTON_TAG_CANCEL_NAME;
								}
							}
						}
						btnObj.SetActive(true);
					}
				}
			}
			else
			{
				// None, or any other value, hides both main button sets.
				for (int i = 0; i < dialogTrans.childCount; i++)
				{
					GameObject btnObj = dialogTrans.GetChild(i).gameObject;
					if (btnObj.name == BUTTON_SET_1_NAME)
					{
						btnObj.SetActive(false);
					}
					else if (btnObj.name == BUTTON_SET_2_NAME)
					{
						btnObj.SetActive(false);
					}
				}
			}
		}

		private void SetTopButtonType()
		{
			// Only the first direct child named as set 3 is handled, then the loop stops; Btn_01
			// is found recursively beneath it and its first child's sprite becomes the List or Tos
			// tag. Any other top type hides that set.
			Transform dialogTrans = DialogObj.transform;
			enTopButtonType TopButtonType = m_dialogBoxSettingParam.TopButtonType;

			if (TopButtonType == enTopButtonType.List ||
				TopButtonType == enTopButtonType.Protocol)
			{
				for (int i = 0; i < dialogTrans.childCount; i++)
				{
					GameObject btnObj = dialogTrans.GetChild(i).gameObject;
					if (btnObj.name == BUTTON_SET_3_NAME)
					{
						GameObject buttonObj = null;
						Convenience.GetChildObjectAtNameRecursive("Btn_01", btnObj, out buttonObj);
						if (TopButtonType == enTopButtonType.List)
						{
							buttonObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = BUTTON_TAG_LIST_NAME;
						}
						else
						{
							buttonObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = BUTTON_TAG_PROTOCOL_NAME;
						}
						btnObj.SetActive(true);
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < dialogTrans.childCount; i++)
				{
					GameObject btnObj = dialogTrans.GetChild(i).gameObject;
					if (btnObj.name == BUTTON_SET_3_NAME)
					{
						btnObj.SetActive(false);
						break;
					}
				}
			}
		}

		public void SetButtonEvent()
		{
			// Entries beyond the first two are ignored, a missing second entry leaves that
			// callback as it was, a null list assigns nothing, and None assigns nothing.
			List<DelegateMethodType.DelegateCallback_NoReturnArg0> eventAry = m_dialogBoxSettingParam.ButtonEvent;

			if (eventAry != null)
			{
				switch (m_dialogBoxSettingParam.ButtonType)
				{
					case enButtonType.Ok:
						if (eventAry.Count >= 1)
						{
							SetEventOk(eventAry[0]);
						}
						break;
					case enButtonType.Close:
						if (eventAry.Count >= 1)
						{
							SetEventClose(eventAry[0]);
						}
						break;
					case enButtonType.YesNo:
						if (eventAry.Count >= 1)
						{
							SetEventYes(eventAry[0]);
						}
						if (eventAry.Count >= 2)
						{
							SetEventNo(eventAry[1]);
						}
						break;
					case enButtonType.Agree:
						if (eventAry.Count >= 1)
						{
							SetEventAgree(eventAry[0]);
						}
						if (eventAry.Count >= 2)
						{
							SetEventDisagree(eventAry[1]);
						}
						break;
					case enButtonType.Acknowledge:
						if (eventAry.Count >= 1)
						{
							SetEventAcknowledgeOk(eventAry[0]);
						}
						if (eventAry.Count >= 2)
						{
							SetEventAcknowledgeCancel(eventAry[1]);
						}
						break;
				}
			}
		}

		public void SetTopButtonEvent()
		{
			// The single top callback is assigned only for List or Protocol; a null callback keeps
			// the existing one.
			DelegateMethodType.DelegateCallback_NoReturnArg0 topBtnEvent = m_dialogBoxSettingParam.TopButtonEvent;

			if (topBtnEvent != null)
			{
				switch (m_dialogBoxSettingParam.TopButtonType)
				{
					case enTopButtonType.List:
						SetEventList(topBtnEvent);
						break;
					case enTopButtonType.Protocol:
						SetEventProtocol(topBtnEvent);
						break;
				}
			}
		}

		private void OnPressUp2_1()
		{
			// Dispatch uses the ButtonType at click time, so this button fires Yes, Agree or
			// acknowledge OK, and nothing for Ok, Close or None.
			if (m_dialogBoxSettingParam.ButtonType == enButtonType.YesNo)
			{
				if (OnYes != null)
				{
					OnYes();
				}
			}
			else if (m_dialogBoxSettingParam.ButtonType == enButtonType.Agree)
			{
				if (OnAgreeYes != null)
				{
					OnAgreeYes();
				}
			}
			else if (m_dialogBoxSettingParam.ButtonType == enButtonType.Acknowledge)
			{
				if (OnAcknowledgeOk != null)
				{
					OnAcknowledgeOk();
				}
			}
		}

		private void OnPressUp2_2()
		{
			// Mirrors OnPressUp2_1 for the second button: No, Disagree or acknowledge Cancel.
			if (m_dialogBoxSettingParam.ButtonType == enButtonType.YesNo)
			{
				if (OnNo != null)
				{
					OnNo();
				}
			}
			else if (m_dialogBoxSettingParam.ButtonType == enButtonType.Agree)
			{
				if (OnAgreeNo != null)
				{
					OnAgreeNo();
				}
			}
			else if (m_dialogBoxSettingParam.ButtonType == enButtonType.Acknowledge)
			{
				if (OnAcknowledgeCancel != null)
				{
					OnAcknowledgeCancel();
				}
			}
		}

		private void OnPressUp1_1()
		{
			// Only Ok and Close have a single-button callback; for other types this click does
			// nothing.
			if (m_dialogBoxSettingParam.ButtonType == enButtonType.Ok)
			{
				if (OnOk != null)
				{
					OnOk();
				}
			}
			else if (m_dialogBoxSettingParam.ButtonType == enButtonType.Close)
			{
				if (OnClose != null)
				{
					OnClose();
				}
			}
		}

		private void OnPressUpTop()
		{
			// With TopButtonType None the click does nothing.
			if (m_dialogBoxSettingParam.TopButtonType == enTopButtonType.List)
			{
				if (OnList != null)
				{
					OnList();
				}
			}
			else if (m_dialogBoxSettingParam.TopButtonType == enTopButtonType.Protocol)
			{
				if (OnProtocol != null)
				{
					OnProtocol();
				}
			}
		}

		public void SetIsEnableScroll(bool isEnable)
		{
			// Read in OnExecOnOpenAnimStartNextFrame; a later SetBody overwrites it.
			m_isEnableScroll = isEnable;
		}

		public void ClearDelegate()
		{
			// Called from OnDestroy; afterwards clicks do nothing until the SetEvent methods
			// assign new callbacks.
			if (OnYes != null)
			{
				OnYes = null;
			}
			if (OnNo != null)
			{
				OnNo = null;
			}
			if (OnAgreeYes != null)
			{
				OnAgreeYes = null;
			}
			if (OnAgreeNo != null)
			{
				OnAgreeNo = null;
			}
			if (OnAcknowledgeOk != null)
			{
				OnAcknowledgeOk = null;
			}
			if (OnAcknowledgeCancel != null)
			{
				OnAcknowledgeCancel = null;
			}
			if (OnOk != null)
			{
				OnOk = null;
			}
			if (OnClose != null)
			{
				OnClose = null;
			}
			if (OnList != null)
			{
				OnList = null;
			}
			if (OnProtocol != null)
			{
				OnProtocol = null;
			}
			if (OnAcknowledge != null)
			{
				OnAcknowledge = null;
			}
		}

		public void SetWebView(string url)
		{
			// Only records the request; the web view is built in OnExecOnOpenAnimFinish.
			m_isEnableWebView = true;
			m_url = url;
		}

		public void SetVisibleBtnFor1Btn(bool isVisibleBtn)
		{
			// Sets the alpha of the button sprite and of its first child, the tag, to 1 or 0; the
			// GameObject stays active.
			if (isVisibleBtn == true)
			{
				Btn1_1.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				GameObject topBtnTag = Btn1_1.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{
				Btn1_1.gameObject.GetComponent<UISprite>().alpha = 0.0f;
				GameObject topBtnTag = Btn1_1.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 0.0f;
			}
		}

		public void SetVisibleBtnFor2Btn(bool isVisibleBtn1, bool isVisibleBtn2)
		{
			// Each of the two buttons is shown or hidden independently, the same way as the single
			// button.
			if (isVisibleBtn1 == true)
			{
				Btn2_1.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				GameObject topBtnTag = Btn2_1.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{
				Btn2_1.gameObject.GetComponent<UISprite>().alpha = 0.0f;
				GameObject topBtnTag = Btn2_1.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 0.0f;
			}

			if (isVisibleBtn2 == true)
			{
				Btn2_2.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				GameObject topBtnTag = Btn2_2.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{
				Btn2_2.gameObject.GetComponent<UISprite>().alpha = 0.0f;
				GameObject topBtnTag = Btn2_2.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 0.0f;
			}
		}

		public void SetVisibleBtnForTopBtn(bool isVisibleBtn)
		{
			// Same alpha toggle for the set 3 button and its tag.
			if (isVisibleBtn == true)
			{
				BtnTop.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				GameObject topBtnTag = BtnTop.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 1.0f;
			}
			else
			{
				BtnTop.gameObject.GetComponent<UISprite>().alpha = 0.0f;
				GameObject topBtnTag = BtnTop.gameObject.transform.GetChild(0).gameObject;
				topBtnTag.GetComponent<UISprite>().alpha = 0.0f;
			}
		}

		public void SetScrollViewClipping(UIDrawCall.Clipping clipType)
		{
			// May run before OnStart, so the panel is fetched on demand here.
			if (m_bodyPanel == null)
			{
				m_bodyPanel = BodyParent.GetComponent<UIPanel>();
			}
			m_bodyPanel.clipping = clipType;
		}

		public DialogBoxSettingParams GetSettingParams()
		{
			// Returns the stored object itself, so changes made through it are seen by the click
			// handlers, which read ButtonType and TopButtonType from it on each click.
			return m_dialogBoxSettingParam;
		}

		public void UpdateScrollView()
		{
			// Uses the scroll view cached in OnStart.
			m_scrollView.UpdatePosition();
		}

		public void SetEventYes(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			// Each SetEvent method replaces the single stored callback for its button; calling one
			// after settings are reflected overrides what SetButtonEvent assigned.
			OnYes = del;
		}

		public void SetEventNo(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnNo = del;
		}

		public void SetEventAgree(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnAgreeYes = del;
		}

		public void SetEventDisagree(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnAgreeNo = del;
		}

		public void SetEventOk(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnOk = del;
		}

		public void SetEventList(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnList = del;
		}

		public void SetEventProtocol(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnProtocol = del;
		}

		public void SetEventClose(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnClose = del;
		}

		public void SetEventAcknowledgeOk(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnAcknowledgeOk = del;
		}

		public void SetEventAcknowledgeCancel(DelegateMethodType.DelegateCallback_NoReturnArg0 del)
		{
			OnAcknowledgeCancel = del;
		}

		/// <summary>
		/// Serializable so entries of DialogBoxKindAry can be edited as data; SetForm applies the
		/// one chosen by DialogBoxTypeIndex.
		/// </summary>
		[System.Serializable]
		public class DialogBoxType
		{
			public string	Brief;							// "0:一文"

			// 背景オブジェクト定義
			public int		BaseSpriteWidth;				// "幅"
			public int		BaseSpriteHeight;				// "高"

			// スクロールオブジェクト定義
			public Rect		ScrollViewRect;					// "スクロールビュー座標定義"

			// スクロールバー配置
			public Vector3	ScrollBarPos;					// "スクロールバー配置"
			/// <summary>
			/// Applied to both the scrollbar's foreground and background widgets.
			/// </summary>
			public Convenience.Size	ScrollBarSize;			// "スクロールバーサイズ"

			// タイトル配置
			public Vector3	TitleElementPos;				// "タイトル配置"

			// コントロールボタンセット配置情報
			public Vector3	Ctrl_BtnSet01Pos;				// "コントロールボタンセット01配置"
			/// <summary>
			/// Set 1's root and button map to BtnCtrl[0] and Btn1_1, set 2's to BtnCtrl[1], Btn2_1
			/// and Btn2_2, and set 3's to BtnCtrl[2] and BtnTop.
			/// </summary>
			public Vector3	BtnSet01_Btn01Pos;				// "ボタンセット1のボタン01配置"
			public Vector3	Ctrl_BtnSet02Pos;				// "コントロールボタンセット02配置"
			public Vector3	BtnSet02_Btn01Pos;				// "ボタンセット2のボタン01配置"
			public Vector3	BtnSet02_Btn02Pos;				// "ボタンセット2のボタン02配置"
			public Vector3	Ctrl_BtnSet03Pos;				// "コントロールボタンセット03配置"
			public Vector3	BtnSet03_Btn01Pos;				// "ボタンセット3のボタン01配置"

			/// <summary>
			/// Given to BaseSprite by SetForm after the layout is applied.
			/// </summary>
			public string	BaseSpriteName;					// "ベーススプライト"
		}
	}
}
