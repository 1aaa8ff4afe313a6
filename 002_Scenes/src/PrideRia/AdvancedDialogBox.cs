/*
 * Builds a dialog box from inspector-defined layout presets and drives its open and close hooks.
 * SetForm reads the setting params stored by ReflectSettingParams, so those must be set first. It
 * picks a DialogBoxType by index, skins the base sprite, and configures the body panel and its
 * scrollbar. It then creates the button, tag and decoration GameObjects and binds click actions by
 * button name. SetBody decides whether the body scrolls, which the open hooks use to reset the
 * scroll view. When SetWebView was called, a web view sized to the panel opens after the open
 * animation and is deleted when the close animation starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;

namespace PrideRia
{
	public class AdvancedDialogBox : AdvancedDialogBase
	{
		/// <summary>
		/// Public name constants; SetForm and ActivationButton match buttons by Button.Name,
		/// ShowBtnsName and the action dictionary keys rather than by these.
		/// </summary>
		public const string BUTTON_SET_1_NAME = "Ctrl_BtnSet01";
		public const string BUTTON_SET_2_NAME = "Ctrl_BtnSet02";
		public const string BUTTON_SET_3_NAME = "Ctrl_BtnSet03";
		
		public const string BUTTON_TAG_OK_NAME = "Window_TagOk";
		public const string BUTTON_TAG_CANCEL_NAME = "Window_TagCancel";
		public const string BUTTON_TAG_CLOSE_NAME = "Window_TagClose";
		public const string BUTTON_TAG_YES_NAME = "Window_TagYes";
		public const string BUTTON_TAG_NO_NAME = "Window_TagNo";
		public const string BUTTON_TAG_AGREE_NAME = "Window_TagAgree";
		public const string BUTTON_TAG_DISAGREE_NAME = "Window_TagDisagree";
		public const string BUTTON_TAG_LIST_NAME = "Window_TagList";
		public const string BUTTON_TAG_PROTOCOL_NAME = "Window_TagTos";

		/// <summary>
		/// Resources path instantiated in OnExecOnOpenAnimFinish; the prefab is expected to carry a
		/// WebViewController component.
		/// </summary>
		public const string WEB_VIEW_PREFAB_NAME = "DialogBoxParts_WebView";

		private GameObject         m_title;				//!< タイトル.
		private UIScrollView	   m_scrollView;		//!< ビュー.
		public	UIScrollBar			ScrollBar;			//!< ビューに表示されているスクロールバー.
		private	UIPanel				m_bodyPanel;		//!< ボディのUIパネル.
		public	Transform			TitleParent;		//!< タイトルのペアレント.
		public	Transform			BtnParent;			//!< ボタンのペアレント.
		public	Transform			DecorationParent;	//!< 装飾のペアレント.
		
		private DialogBoxSettingParams m_dialogBoxSettingParam;  //!< 設定情報.

		/// <summary>
		/// Becomes true only at the end of OnExecOnOpenAnimFinish, after any web view has been
		/// opened.
		/// </summary>
		public bool isEndOpen{get; private set;}			//!< 展開終了したかどうか.

		/// <summary>
		/// Written by SetBody through SetIsEnableScroll and read in OnExecOnOpenAnimStartNextFrame
		/// to decide whether to reset the scroll view.
		/// </summary>
		private bool						m_isEnableScroll = false;	//!< スクロールが可能か。
		/// <summary>
		/// Holds the same dictionary instance as the settings' BtnsNameAndAction, so ClearDelegate
		/// also empties the caller's dictionary.
		/// </summary>
		private Dictionary<string, Action>	m_dicBtnAction;				//!< ボタンに対応づいたデリゲートリスト.
		private bool						m_isEnableWebView;
		private string						m_url;
		private WebViewController			m_webViewCtrl;
		
		#region WebViewを表示するかどうかのフラグを立てる（利用前に必ずコールしてください）
		/*!
          @brief    WebViewの表示・非表示
          @param    url 表示したいページのアドレス
        */
		public void SetWebView(string url)
		{
			// Nothing here resets this flag except OnAwake, so once set, the web view opens on
			// this dialog's open.
			m_isEnableWebView = true;
			m_url = url;
			
		}
		#endregion
		
		#region ボタンの表示・非表示
		/*!
          @brief    ボタンの表示・非表示
          @param    isVisibleBtns ボタン毎の表示フラグ
        */
		public void SetVisibleBtns(bool[] isVisibleBtns)
		{
			// Flags map to BtnParent children by index, i.e. creation order in SetForm, so a
			// skipped button shifts later flags onto different buttons.
			for(int i = 0; i < isVisibleBtns.Length; i++)
			{
				if(BtnParent.childCount > i)
				{
					// Only alpha changes, so hidden buttons keep their colliders. Flags map to
					// children in creation order, and flags past childCount are ignored. Each
					// child's first child, when present, is expected to have a UISprite, such as its tag.
					BtnParent.GetChild(i).GetComponent<UISprite>().alpha = isVisibleBtns[i] ? 1f : 0f;
					if(BtnParent.GetChild(i).childCount > 0)
					{
						BtnParent.GetChild(i).GetChild(0).GetComponent<UISprite>().alpha = isVisibleBtns[i] ? 1f : 0f;
					}
				}
			}
		}
		#endregion
		
		#region ScrollViewのクリッピングを設定する。
		/*!
          @brief    ScrollViewのクリッピング設定。
          @param    クリップング設定。
        */	
		public void SetScrollViewClipping(UIDrawCall.Clipping clipType)
		{
			// Fetched lazily because this can be called before OnStart has cached the panel.
			if(m_bodyPanel == null)
			{
				m_bodyPanel = BodyParent.GetComponent<UIPanel>();
			}
			m_bodyPanel.clipping = clipType;
		}
		#endregion
		
		private int m_scrollViewPanelIndex;   //!< ScrollViewに設定されているパネルのInspectorのインデックス.

		/// <summary>
		/// Indexed by the settings' DialogBoxTypeIndex; SetForm asserts the index lies in
		/// 0..Length-1.
		/// </summary>
		public DialogBoxType[] DialogBoxKindAry;	//!< 表示タイプのリスト.
		
		public override void OnAwake()
		{
			// m_bodyPanel is cleared so OnStart or SetScrollViewClipping fetches it again from
			// BodyParent.
			DialogType          = enDialogType.Box;
			m_isEnableWebView   = false;
			m_bodyPanel         = null;
			isEndOpen           = false;
		}
		
		public override void OnStart()
		{
			// ビュー, ビューに付属してるウィジェットを取得.
			if(m_scrollView == null)
			{m_scrollView = BodyParent.GetComponent<UIScrollView>();}
			
			// ボディのパネルを取得.
			if(m_bodyPanel == null)
			{
				m_bodyPanel = BodyParent.GetComponent<UIPanel>();
			}
		}

		public override void OnUpdate()
		{
			
		}

		// 確実にデストロイしてほしいのでOnDestroyで処理.
		protected override void OnDestroy()
		{
			// 呼び元でデストロイしてるならこの処理はスルーされます。
			base.OnDestroy();
			// 登録したイベントをすべて削除.
			ClearDelegate();
			
			// ClearDelegate above empties the dictionary held in the settings too, so it cannot be
			// reused for another dialog after this one is destroyed.
			m_scrollView = null;
		}
		
		public override void OnExecOnOpenAnimStart()
		{
			
		}
		
		/// <summary>
		/// Runs a frame after the open animation starts, and only when SetBody found an enabled
		/// UIDragScrollView on the body.
		/// </summary>
		public override void OnExecOnOpenAnimStartNextFrame()
		{
			// スクロールの初期値を設定.
			if(m_isEnableScroll)
			{
				// The scroll view's first child is activated first so ResetPosition and
				// UpdateScrollbars measure its content; the scroll view needs at least one child.
				m_scrollView.transform.GetChild(0).gameObject.SetActive(true);
				m_scrollView.ResetPosition();
				m_scrollView.UpdatePosition();
				m_scrollView.UpdateScrollbars(true);
			}
		}
		
		/// <summary>
		/// The web view prefab becomes the body through SetBody, which also re-decides scrolling
		/// from that prefab.
		/// </summary>
		public override void OnExecOnOpenAnimFinish()
		{
			if(m_isEnableWebView)
			{
				GameObject	go          = Instantiate(Resources.Load(WEB_VIEW_PREFAB_NAME)) as GameObject;
				
				SetBody(go);
				
				m_webViewCtrl = go.GetComponent<WebViewController>();
				
				// Viewを取得
				UIPanel panel                   = m_scrollView.gameObject.GetComponent<UIPanel>();
				// The rect is taken from the scroll view panel, truncated to ints; e.g. a clip
				// region centred at (0, -20.6) with view size 600.4 x 400 gives CenterX 0, CenterY
				// -20, Width 600, Height 400.
				WebViewController.WebViewRect webRect;
				webRect.CenterX                 = (int)(panel.baseClipRegion.x);
				webRect.CenterY                 = (int)(panel.baseClipRegion.y);
				webRect.Width                   = (int)(panel.GetViewSize().x);
				webRect.Height                  = (int)(panel.GetViewSize().y);
				
				if(null == m_webViewCtrl.TargetUIRoot)
				{
					// The search starts at the grandparent, because t.parent is taken inside the
					// loop before the first check, so the UIRoot must sit above the direct parent.
					Transform t = null;
					UIRoot uiRoot = null;
					t = this.transform.parent;
					while(uiRoot == null)
					{
						t = t.parent;
						uiRoot = t.gameObject.GetComponent<UIRoot>();
					}
					m_webViewCtrl.TargetUIRoot = uiRoot;
				}
				
				m_webViewCtrl.Open(m_url, webRect, go);
			}
			
			isEndOpen = true;
		}
		
		/// <summary>
		/// If the controller is not assigned yet, the coroutine waits for OnExecOnOpenAnimFinish to
		/// assign it and deletes it then.
		/// </summary>
		public override void OnExecOnCloseAnimStart()
		{
			if(null != m_webViewCtrl)
			{
				m_webViewCtrl.Delete();
			}
			else
			{
				StartCoroutine(m_webViewCtrlDelete());
			}
		}

		public IEnumerator m_webViewCtrlDelete()
		{
			// Polls once per frame; it ends only after m_webViewCtrl has been assigned.
			while (m_webViewCtrl == null)
			{ 
				yield return 0;
			}

			m_webViewCtrl.Delete();

			yield return 0; 
		}

		
		public override void OnExecOnCloseAnimStartNextFrame()
		{
			
		}
		
		/// <summary>
		/// Requires ReflectSettingParams to have stored the settings; a null ClosedEvent is
		/// skipped.
		/// </summary>
		public override void OnExecOnCloseAnimFinish()
		{
			// 閉じる時のイベント.
			if(m_dialogBoxSettingParam.ClosedEvent != null)
			{
				m_dialogBoxSettingParam.ClosedEvent();
			}			
		}

		/*!
          @brief    表示タイプ毎のデータや Parts の表示設定を行います。
         */
		/* virtual */ public override void SetForm()
		{
			Sys.Assert(
				0 <= m_dialogBoxSettingParam.DialogBoxTypeIndex && m_dialogBoxSettingParam.DialogBoxTypeIndex < DialogBoxKindAry.Length,
				"指定したダイアログボックスタイプは定義されていません"
			);
			
			// 指定された表示タイプのデータを取得.
			DialogBoxType type = DialogBoxKindAry[m_dialogBoxSettingParam.DialogBoxTypeIndex];

			BaseSprite.atlas    = type.BaseSpriteAtlas;
			BaseSprite.spriteName = type.BaseSpriteName;
			BaseSprite.width    = type.BaseSpriteSize.Width;
			BaseSprite.height   = type.BaseSpriteSize.Height;	
			
			// Scroll settings are applied only when the type defines some; ScrollViewIndex is then
			// used without a range check, so it must be below ScrollViewParams.Length.
			if(type.ScrollViewParams.Length > 0)
			{
				int scrollViewIndex = m_dialogBoxSettingParam.ScrollViewIndex;
			
				DialogBoxType.ScrollViewParam scrollViewParam = type.ScrollViewParams[scrollViewIndex];
				// Viewを表示タイプ毎に更新
				UIPanel panel                   = BodyParent.GetComponent<UIPanel>();
				// ViewRect x, y, width and height are passed to SetRect in that order.
				panel.SetRect(
					scrollViewParam.ViewRect.x,
					scrollViewParam.ViewRect.y,
					scrollViewParam.ViewRect.width,
					scrollViewParam.ViewRect.height
					);
				panel.clipOffset    = new Vector2((float)scrollViewParam.Offset.X,     (float)scrollViewParam.Offset.Y);
				panel.clipSoftness  = new Vector2((float)scrollViewParam.Softness.X,   (float)scrollViewParam.Softness.Y);
				
				// スクロールバーを表示タイプ毎に更新.
				ScrollBar.transform.localPosition           = scrollViewParam.ScrollBarPos;
				ScrollBar.foregroundWidget.width            = scrollViewParam.ScrollBarSize.Width;
				ScrollBar.foregroundWidget.height           = scrollViewParam.ScrollBarSize.Height;
				ScrollBar.backgroundWidget.width            = scrollViewParam.ScrollBarSize.Width;
				ScrollBar.backgroundWidget.height           = scrollViewParam.ScrollBarSize.Height;
				
				// アトラスの更新.
				Transform tf = ScrollBar.gameObject.transform;
				
				// Every child of the scrollbar must have a UISprite; all get the atlas, the child
				// named exactly "ForeGround" gets the fore sprite, and every other child gets the
				// back sprite.
				for(int i = 0; i < tf.childCount; ++i)
				{
					GameObject child = tf.GetChild(i).gameObject;
					UISprite sprite = child.GetComponent<UISprite>();
					sprite.atlas = scrollViewParam.Atlas;
				
					/** スクロールバーの名前と合致するUISpriteにスプライトをセット **/
					if(child.name == "ForeGround")
					{
						sprite.spriteName = scrollViewParam.ForeSpriteName;
					}
					else
					{
						sprite.spriteName = scrollViewParam.BackSpriteName;
					}
				}
			}
			
			// タイトルを表示タイプ毎に更新.
			TitleParent.transform.localPosition = type.TitleElementPos;

			// ボタンを表示タイプ毎に更新.
			if(type.Buttons != null) {
				int buttonNum = type.Buttons.Length;
				
				/*! Spriteを探す処理で利用する.*/
				IEnumerator		itr;
				bool			isRet = false;
				
				for(int i = 0; i < buttonNum; ++i)
				{
					DialogBoxType.Button buttonInfo = type.Buttons[i];
				
					// Linear search of the atlas sprite list; isRet is false only when the
					// enumerator runs out, so false means no sprite with that name exists.
					itr = buttonInfo.Atlas.spriteList.GetEnumerator();
					isRet = false;
					while(isRet = itr.MoveNext())
					{
						if(buttonInfo.SpriteName == ((UISpriteData)itr.Current).name)
						{
							break;
						}
					}
					
					if(!isRet) {
						// 入力した名前と合致するスプライトが存在しなかった
						Sys.LogError(
							string.Format(
								"{0} という名前のスプライトは存在しません！({1})",
								buttonInfo.SpriteName,
								buttonInfo.Name
							)
						);
						// A button whose sprite is missing is logged and not created, so later
						// buttons take lower child indices.
						continue;
					}
				
					// Created under the sprite name, then renamed to Button.Name, which is the key
					// matched against ShowBtnsName and the action dictionary.
					GameObject go = new GameObject(
										buttonInfo.SpriteName,
										new Type[]{
											typeof(UISprite),
											typeof(BoxCollider),
											typeof(UIButtonScale),
											typeof(ButtonAction)
										}
									);
					go.transform.parent = BtnParent;
					go.name = buttonInfo.Name;
					go.transform.localPosition = buttonInfo.Position;
					go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					go.transform.localScale    = Vector3.one;
				
					UISprite		buttonSprite = go.GetComponent<UISprite>();
					buttonSprite.depth          = buttonInfo.Depth;
					buttonSprite.width          = buttonInfo.WidgetSize.Width;
					buttonSprite.height         = buttonInfo.WidgetSize.Height;
					buttonSprite.atlas          = buttonInfo.Atlas;
					buttonSprite.spriteName     = buttonInfo.SpriteName;
					buttonSprite.type           = buttonInfo.SpriteType;
					buttonSprite.flip           = buttonInfo.SpriteFlip;
					buttonSprite.color          = buttonInfo.SpriteColor;
					buttonSprite.autoResizeBoxCollider = true;
				
					// BoxColliderのサイズを調整するためにコンポーネントを取得.
					BoxCollider collider = go.GetComponent<BoxCollider>();
					// The collider gets the sprite's width and height with zero depth, so taps hit
					// the full widget area.
					collider.size = new Vector3((float)buttonSprite.width, (float)buttonSprite.height, 0f);

					//ボタンを非表示にしとく（SetAlphaでやらなかった理由は、ぱくりとか、ダイアログボックスとか考えたら遊びをもたせとくほうがいいから）
					go.SetActive(false);

					//設定情報の内容に基づいて、表示するボタンを決定。
					if(m_dialogBoxSettingParam.ShowBtnsName != null)
					{
						bool showBtn = false;
						for(int j = 0; j < m_dialogBoxSettingParam.ShowBtnsName.Length; j++)
						{
							if(m_dialogBoxSettingParam.ShowBtnsName[j] == go.name)
							{
								showBtn = true;
								break;
							}
						}
						if(showBtn)
						{
							go.SetActive(true);
						}
					}
					
					// タグが存在するならボタンの子として作成.
					if(buttonInfo.TagInfo.Valid)
					{
						itr = buttonInfo.TagInfo.Atlas.spriteList.GetEnumerator();
						isRet = false;
						while(isRet = itr.MoveNext())
						{
							if(buttonInfo.TagInfo.SpriteName == ((UISpriteData)itr.Current).name)
							{
								break;
							}
						}
						
						if(!isRet) {
							// 入力した名前と合致するスプライトが存在しなかった
							Sys.LogError(
								string.Format(
									"{0} という名前のスプライトは存在しません！({1}ボタンのタグ)",
									buttonInfo.TagInfo.SpriteName,
									buttonInfo.Name
								)
							);
							// A missing tag sprite skips only the tag; the button created above is
							// kept.
							continue;
						}
						
						GameObject tagObj = new GameObject(
												 "Tag",
												 new Type[]{
													typeof(UISprite)
												});
						tagObj.transform.parent        = go.transform;
						tagObj.transform.localPosition = buttonInfo.TagInfo.Position;
						tagObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
						tagObj.transform.localScale    = Vector3.one;
						UISprite tagSprite = tagObj.GetComponent<UISprite>();
					
						DialogBoxType.Button.Tag tag = buttonInfo.TagInfo;
						// One above the button's depth so the tag draws over the button.
						tagSprite.depth         = buttonInfo.Depth + 1;
						tagSprite.width         = tag.WidgetSize.Width;
						tagSprite.height        = tag.WidgetSize.Height;
						tagSprite.atlas         = tag.Atlas;
						tagSprite.spriteName    = tag.SpriteName;
						tagSprite.color         = tag.SpriteColor;
					}
				}
			}
			
			// 装飾品を表示タイプ毎に更新.
			if(type.Decorations != null) {
				// Same lookup and skip rule as buttons, but decorations go under DecorationParent
				// and get no collider or click handling.
				int decoNum = type.Decorations.Length;
			
				/*! Spriteを探す処理で利用する.*/
				IEnumerator		itr;
				bool			isRet = false;
			
				for(int i = 0; i < decoNum; ++i)
				{
					DialogBoxType.Decoration decorationInfo = type.Decorations[i];
				
					itr = decorationInfo.Atlas.spriteList.GetEnumerator();
					isRet = false;
					while(isRet = itr.MoveNext())
					{
						if(decorationInfo.SpriteName == ((UISpriteData)itr.Current).name)
						{
							break;
						}
					}
					
					if(!isRet) {
						// 入力した名前と合致するスプライトが存在しなかった
						Sys.LogError(
							string.Format(
								"{0} という名前のスプライトは存在しません！({1})",
								decorationInfo.SpriteName,
								decorationInfo.Name
							)
						);
						continue;
					}
				
					GameObject go = new GameObject(
										decorationInfo.SpriteName,
										new Type[]{
											typeof(UISprite)
										}
									);
					go.transform.parent = DecorationParent;
					go.name = decorationInfo.Name;
					go.transform.localPosition = decorationInfo.Position;
					go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					go.transform.localScale    = Vector3.one;
				
					UISprite		spriteComp = go.GetComponent<UISprite>();
					spriteComp.depth          = decorationInfo.Depth;
					spriteComp.width          = decorationInfo.WidgetSize.Width;
					spriteComp.height         = decorationInfo.WidgetSize.Height;
					spriteComp.atlas          = decorationInfo.Atlas;
					spriteComp.spriteName     = decorationInfo.SpriteName;
					spriteComp.type           = decorationInfo.SpriteType;
					spriteComp.flip           = decorationInfo.SpriteFlip;
					spriteComp.color          = decorationInfo.SpriteColor;
				}
			}
			
			// オフセットをリセット.
			Convenience.SetVector3(BodyParent.transform, 0f, 0f, 0f);
			
			// ボタンにイベントを設定させる.
			SetButtonEvent();
			
			// ボタンを有効化させる.
			ActivationButton();
		}
		
		/*!
          @brief    Bodyに表示させるオブジェクトを登録します。
          @param    bodyObj 表示させるオブジェクト。
         */
		/* virtual */ public override void SetBody(GameObject bodyObj)						
		{
			// Scrolling is enabled only when the body has an enabled UIDragScrollView; that
			// component is then attached to this dialog's scroll view and the scrollbar is shown.
			base.SetBody(bodyObj);
			
			// Bodyに表示するオブジェクトがDragScrollView? 
			UIDragScrollView dsv = bodyObj.GetComponent<UIDragScrollView>();
			// In the other branches the scrollbar's active state is left as it was; only the
			// scroll flag is cleared.
			if(dsv != null)
			{
				if(bodyObj.GetComponent<UIDragScrollView>().enabled == true)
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
			
			// Panelの深度の初期値を設定しなおす
			List<GameObject> panels = new List<GameObject>(); 
			// Collects objects with a UIPanel under the body, recursively.
			Convenience.GetChildObjectAtTypeRecursive("UIPanel", bodyObj, ref panels);
			
			// Each call adds AddDepth again, so setting the same object as body twice raises its
			// panels twice.
			foreach(GameObject child in panels)
			{
				UIPanel panel = child.GetComponent<UIPanel>();
				// どうせBodyは一番手前にくるので、深度は足しておk
				panel.depth += AddDepth;
			}
		}

		protected override void ReflectSettingParams(AdvancedDialogBase.DialogBaseSettingParams settingParams)
		{
			base.ReflectSettingParams(settingParams);

			// The base type is cast down, so settingParams must actually be a
			// DialogBoxSettingParams.
			m_dialogBoxSettingParam = (DialogBoxSettingParams)settingParams;
		}
		
		/*!
          @brief    ダイアログを閉じるアニメーションを開始させます。
         */
		/* virtual */ public override void Close()
		{
			// Only steps up to Display can switch to closing, so repeated Close calls
			// during or after the close animation do not restart it.
			if(m_step <= enStep.Display)
			{
				m_step = enStep.StartCloseDialogAnim;
			}
		}
		
		/*!
          @brief    タイトルに表示させるオブジェクトを登録します。
          @param    titleObj 表示させるオブジェクト。
         */
		public void SetTitle(GameObject titleObj)	
		{
			// The title object is activated and reparented, then its local transform is reset so
			// TitleElementPos from SetForm alone positions it.
			m_title = titleObj;
			m_title.SetActive(true);
			m_title.transform.parent = TitleParent;
			
			// オフセットをリセット.
			m_title.transform.localPosition = Vector3.zero;
			m_title.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			m_title.transform.localScale    = Vector3.one;
		}
		
		/*!
          @brief    ボタンを有効化させる。
         */
		private void ActivationButton()
		{
			// Without a dictionary no click events are set.
			if(m_dicBtnAction == null) {return;}
			
			// Every BtnParent child must have a ButtonAction, as those made in SetForm do;
			// children whose name has no entry get no event, and inactive ones are bound too.
			for(int i = 0; i < BtnParent.childCount; ++i) {
				var button = BtnParent.GetChild(i).GetComponent<ButtonAction>();
				Action action;
				if(m_dicBtnAction.TryGetValue(button.gameObject.name, out action)) {
					button.SetClickEvent(action);
				}
			}
		}
		
		/*!
          @brief    ボタンにイベントを設定する。
         */
		public void SetButtonEvent()
		{
			// Stores a reference, not a copy.
			m_dicBtnAction = m_dialogBoxSettingParam.BtnsNameAndAction;
		}
		
		public void SetIsEnableScroll(bool isEnable)
		{
			m_isEnableScroll = isEnable;
		}
		
		/*!
          @brief    設定しているデリゲートをクリアします。
         */
		public void ClearDelegate()
		{
			if(m_dicBtnAction == null) {return;}
			m_dicBtnAction.Clear();
		}

		public DialogBoxSettingParams GetSettingParams()
		{
			return m_dialogBoxSettingParam;
		}

		/// <summary>
		/// Needs m_scrollView, which OnStart caches.
		/// </summary>
		public void UpdateScrollView()
		{
			m_scrollView.UpdatePosition();
		}
		
		/// <summary>
		/// Filled by the caller and read through ReflectSettingParams, SetForm and the close hook.
		/// </summary>
		public class DialogBoxSettingParams : AdvancedDialogBase.DialogBaseSettingParams
		{
			/// <summary>
			/// Index into DialogBoxKindAry.
			/// </summary>
			public int DialogBoxTypeIndex;
			/// <summary>
			/// Button.Name values to activate; any name not listed stays inactive.
			/// </summary>
			public string[] ShowBtnsName;
			/// <summary>
			/// Keys are button GameObject names, i.e. Button.Name.
			/// </summary>
			public Dictionary<string, Action> BtnsNameAndAction;
			public Action ClosedEvent;
			/// <summary>
			/// Index into the chosen type's ScrollViewParams.
			/// </summary>
			public int ScrollViewIndex;
		}

		[System.Serializable()]
		public class DialogBoxType
		{
			/// <summary>
			/// 開発用の説明。<br />
			/// Scroll Viewは、エディタ上で Active 無効になります。<br />
			/// そのため、ここで入力する情報は検索用のもので、実質なんでも動きます。
			/// </summary>
			public string Brief;

			public UIAtlas		BaseSpriteAtlas;		  //!< ベースのスプライトが含まれたアトラス。 
			public string		BaseSpriteName;			  //!< ベースのスプライト名。
			public Size			BaseSpriteSize;			  //!< ベースのスプライトのサイズ。
			public ScrollViewParam[]	ScrollViewParams;			  //!< ScrollViewの設定リスト。

			public Vector3		TitleElementPos;		  //!< タイトルの初期オフセット値。

			/// <summary>
			/// Each Name becomes the GameObject name used for visibility and click binding.
			/// </summary>
			public Button[]		Buttons;                  //!< ボタン。(Gameオブジェクトの名前はそのままScriptに紐づいてるので変更しない。)
			public Decoration[]	Decorations;			  //!< 装飾品。

			/*!=========================================================================*/
			//! ボタンの構造体.
			[System.Serializable()]
			public class Button
			{
				public string	Name;			//!< ゲームオブジェクトの名前.
				public Vector3	Position;		//!< オフセット.
				public Size		WidgetSize;		//!< サイズ.
				public int		Depth;			//!< 深度値.

				public UIAtlas				  Atlas;			//!< スプライトのアトラス.
				public string				  SpriteName;		//!< スプライト名.
				public UIBasicSprite.Type	  SpriteType;		//!< 描画方法.
				public UIBasicSprite.Flip	  SpriteFlip;		//!< フリップ方法.
				public Color				  SpriteColor;      //!< カラー.

				public Tag	TagInfo;	//!< 新規、既読などの情報を乗せるタグ情報. 
			
				/*!=======================================================================*/
				//! タグの構造体.
				[System.Serializable()]
				public class Tag
				{
					/// <summary>
					/// When false, no tag object is created for the button.
					/// </summary>
					public bool		Valid;			//!< タグが有効ならtrue.	
					public Vector3	Position;		//!< オフセット.
					public Size		WidgetSize;		//!< サイズ.

					public UIAtlas				  Atlas;			//!< スプライトのアトラス.
					public string				  SpriteName;		//!< スプライト名.
					public Color				  SpriteColor;      //!< カラー.
				}
				/*!=======================================================================*/
			};
			
			/*!=========================================================================*/
			//! 装飾品の構造体.
			[System.Serializable()]
			public class Decoration
			{
				public string	Name;			//!< ゲームオブジェクトの名前.
				public Vector3	Position;		//!< オフセット.
				public int		Depth;			//!< 深度値.
				public Size		WidgetSize;		//!< サイズ.

				public UIAtlas				  Atlas;			//!< スプライトのアトラス.
				public string				  SpriteName;		//!< スプライト名.
				public UIBasicSprite.Type	  SpriteType;		//!< 描画方法.
				public UIBasicSprite.Flip	  SpriteFlip;		//!< フリップ方法.
				public Color				  SpriteColor;      //!< カラー.
			};			
			
			/*!=========================================================================*/
			//! スクロールビューのパラメータ構造体.
			[System.Serializable()]
			public class ScrollViewParam
			{
				public string Brief;		//!< 開発用の説明

				public UIAtlas	Atlas;                  //!< スクロールバーのアトラス.
				public string	ForeSpriteName;			//!< スクロールバーの前景スプライト名.
				public string	BackSpriteName;			//!< スクロールバーの背景スプライト名.

				public Pos2DInt	Offset;					//!< パネルのオフセット値.
				/// <summary>
				/// Passed to UIPanel.SetRect of the body panel in SetForm.
				/// </summary>
				public Rect		ViewRect;				//!< ビューのサイズ.
				/// <summary>
				/// Ints converted to float and applied as the panel's clipSoftness.
				/// </summary>
				public Pos2DInt	Softness;				//!< ビューの柔らかさ.

				public Vector3	ScrollBarPos;			//!< スクロールバーのオフセット値.
				public Size		ScrollBarSize;			//!< スクロールバーサイズ.
			};

			[System.Serializable()]
			public struct Pos2DInt
			{
				public int X;
				public int Y;
			};			
			[System.Serializable()]
			public struct Size
			{
				public int  Width;
				public int  Height;
			}
		};
	}
}
