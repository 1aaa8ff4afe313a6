/*
 * Builds the live test submenu. Four button controls each register one named button under its
 * scene path. The Live submenu finds these controls and links their clicks to page changes or to
 * leaving for InGame. It also creates a hidden title object. _pageCount is the only page state:
 * nextPage and the back button change it, and PageCtrl turns each value into panel animations or a
 * return to Home. subStart must run before subSceneStartFunc, because the coroutine and PageCtrl
 * use the objects created there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Scenes.Menu.CommonMenu;
using PrideRia;

namespace Scenes.Menu.SubMenu.LiveTest
{
	/*============================================================
		各ボタン制御
	============================================================*/
	public sealed class Ctrl_AlbumPos : MenuButtonControl
	{
		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subStart(){
			// ボタンが使う情報を登録
			_buttonDic["Album"] = new MenuButtonObject("LiveTest/"+MenuCmnConst.kAnchorCenter+"/Live_01Album/Ctrl_AlbumPos/Album", null, null);
		}
		// --------------------------------------------------------------------------------------------- 
	    /// <summary>
	    /// サブメニュー終了時の処理
	    /// </summary>
		public override void subDestroy()
		{
			return;
		}
	}
	// ==================================================================================
	public sealed class Ctrl_BtnStartPos : MenuButtonControl
	{
		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subStart(){
			// ボタンが使う情報を登録
			_buttonDic["Btn_Start"] = new MenuButtonObject("LiveTest/"+MenuCmnConst.kAnchorBottom+"/Live_04BtnStart/Ctrl_BtnStartPos/Btn_Start", null, null);
		}
		// --------------------------------------------------------------------------------------------- 
	    /// <summary>
	    /// サブメニュー終了時の処理
	    /// </summary>
		public override void subDestroy()
		{
			return;
		}
	}
	// ==================================================================================
	public sealed class Ctrl_FriendListPos : MenuButtonControl
	{
		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subStart(){
			// ボタンが使う情報を登録
			_buttonDic["FriendList"] = new MenuButtonObject("LiveTest/"+MenuCmnConst.kAnchorTop+"/Live_03FriendList/Ctrl_FriendListPos/FriendList", null, null);
		}
		// --------------------------------------------------------------------------------------------- 
	    /// <summary>
	    /// サブメニュー終了時の処理
	    /// </summary>
		public override void subDestroy()
		{
			return;
		}
	}
	// ==================================================================================
	public sealed class Ctrl_Window : MenuButtonControl
	{
		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subStart(){
			// ボタンが使う情報を登録
			_buttonDic["Window"] = new MenuButtonObject("LiveTest/"+MenuCmnConst.kAnchorCenter+"/Live_02Window/Ctrl_Window/Window", null, null);
		}
		// --------------------------------------------------------------------------------------------- 
	    /// <summary>
	    /// サブメニュー終了時の処理
	    /// </summary>
		public override void subDestroy()
		{
			return;
		}
	}


	/*============================================================
		ライブ画面サブクラス
	============================================================*/
	public sealed class Live : SubMenuBase
	{
		// -----------------------------------------------
		// ■getter
		//------------------------------------------------------
		public MenuGameObject Live_04BtnStart	{ get; private set; }		// スタートボタン
		/// <summary>
		/// The number in each name is one more than the page that shows it: pagePanelChange plays
		/// On for the 01 panels on page 0, the 02 panel on page 1, the 03 panels on page 2, and the
		/// 04 panels, including the start button, on page 3.
		/// </summary>
		public MenuGameObject Live_01Album		{ get; private set; }		// アルバム
		public MenuGameObject Live_01Info		{ get; private set; }		// アルバム情報
		public MenuGameObject Live_02Window		{ get; private set; }		// ウィンドウ
		public MenuGameObject Live_04Info		{ get; private set; }		// チーム情報
		public MenuGameObject Live_01LvPanel	{ get; private set; }		// レベルパネル
		public MenuGameObject Live_03SortBtn	{ get; private set; }		// ソートボタン
		public MenuGameObject Live_03FriendList	{ get; private set; }		// フレンド一覧
		public MenuGameObject Live_03ScrollBar	{ get; private set; }		// スクロールバー
		public MenuGameObject Live_04TeamPanel	{ get; private set; }		// チームパネル

		private Ctrl_AlbumPos		_albumPos		{ get; set; }
		private Ctrl_BtnStartPos	_btnStartPos	{ get; set; }
		private Ctrl_FriendListPos	_friendListPos	{ get; set; }
		private Ctrl_Window			_window			{ get; set; }
		/// <summary>
		/// Created in subStart, shown by page 0 in PageCtrl, and hidden again by subSceneEndFunc
		/// and ProcessMain.
		/// </summary>
		private GameObject			_titleObject	{ get; set; }		// タイトル表示オブジェクト
		private UISprite			_titleSprite	{ get; set; }		// タイトル表示スプライト
		/// <summary>
		/// -1 means go back to Home and 0 to 3 are pages; PageCtrl sends any other value to the
		/// assert.
		/// </summary>
		private int					_pageCount		{ get; set; }		// ページ数

		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subSceneStartFunc(){
			PrideRia.Sys.Log("サブシーン[ライブ]スタート" );
			// The coroutine runs on this component, so it stops if the component's GameObject is
			// deactivated or destroyed.
			StartCoroutine( ProcessMain() );
		}
		
		//------------------------------------------------------------
		// サブメニュー開始時処理
		//------------------------------------------------------------
		public override void subStart()
		{
			PrideRia.Sys.Log("Live:Start");
			
			// ==================================
			// ■ライブ用のオブジェクト情報の入力
			// ==================================
			Live_04BtnStart		= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorBottom + "/Live_04BtnStart", createCurrentNames());
			Live_01Album		= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorCenter + "/Live_01Album", createCurrentNames());
			Live_01Info			= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorCenter + "/Live_01Info", createCurrentNames());
			Live_02Window		= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorCenter + "/Live_02Window", createCurrentNames());
			Live_04Info			= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorCenter + "/Live_04Info", createCurrentNames());
			Live_01LvPanel		= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorTop + "/Live_01LvPanel", createCurrentNames());
			Live_03SortBtn		= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorTop + "/Live_03SortBtn", createCurrentNames());
			Live_03FriendList	= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorTop + "/Live_03FriendList", createCurrentNames());
			Live_03ScrollBar	= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorTop + "/Live_03ScrollBar", createCurrentNames());
			Live_04TeamPanel	= new MenuGameObject("LiveTest/" + MenuCmnConst.kAnchorTop + "/Live_04TeamPanel", createCurrentNames());

			// ボタン制御の取得
			_albumPos = GameObject.Find("LiveTest/" + MenuCmnConst.kAnchorCenter + "/Live_01Album/Ctrl_AlbumPos").GetComponent<Ctrl_AlbumPos>();
			_btnStartPos = GameObject.Find("LiveTest/" + MenuCmnConst.kAnchorBottom + "/Live_04BtnStart/Ctrl_BtnStartPos").GetComponent<Ctrl_BtnStartPos>();
			_friendListPos = GameObject.Find("LiveTest/" + MenuCmnConst.kAnchorTop + "/Live_03FriendList/Ctrl_FriendListPos").GetComponent<Ctrl_FriendListPos>();
			_window = GameObject.Find("LiveTest/" + MenuCmnConst.kAnchorCenter + "/Live_02Window/Ctrl_Window").GetComponent<Ctrl_Window>();

			// ボタンのコールバック関数の登録（ページ送り）
			_albumPos.buttonIs("Album").button.clickAction(nextPage);
			_window.buttonIs("Window").button.clickAction(nextPage);
			_friendListPos.buttonIs("FriendList").button.clickAction(nextPage);
			// スタートボタンでインゲームへ
			_btnStartPos.buttonIs("Btn_Start").button.clickAction(()=>{
				menuCommon.buttonActive(false);
				status = kStatus._kThisMenuEnd;
				menuCommon.subSceneEndNextSceneIs("InGame");
			});

			// タイトル表示の生成
			GameObject titlePrefab = Resources.Load<GameObject>("Data/UI/LiveTest/Live_TitleName");
			GameObject titleParent = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title");
			_titleObject = UnityEngine.Object.Instantiate<GameObject>(titlePrefab);
			// Assigning transform.parent keeps the world position, so the local position and scale
			// are reset next to line the title up with Link_Title.
			_titleObject.transform.parent = titleParent.transform;
			_titleObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			_titleObject.transform.localScale = new Vector3(1f, 1f, 1f);
			_titleSprite = _titleObject.GetComponentInChildren<UISprite>();
			_titleObject.SetActive(false);
		}

		/// <summary>
		/// 画面フラグのリストを作成
		/// </summary>
		private List<string> createCurrentNames()
		{
			List<string> currentNames = new List<string>();
			currentNames.Add ("LiveTest_Off");
			currentNames.Add ("LiveTest_On");
			return currentNames;
		}
		
		// --------------------------------------------------------------------------------------
		/// <summary>
		/// サブメニュー終了時の処理
		/// </summary>
		public override void subSceneEndFunc()
		{
			// Only hides the title; the instance is not destroyed here.
			_titleObject.SetActive(false);
		}
		
		//------------------------------------------------------------
		// バックボタン時処理
		//------------------------------------------------------------
		public override void backButtonAcitonFunc()
		{
			PrideRia.Sys.Log("page:"+_pageCount);
			// Back goes 3 to 2, 2 straight to 0 (skipping 1), 1 to 0, and 0 to -1, which PageCtrl
			// treats as a return to Home.
			if(_pageCount == 2){
				_pageCount = 0;
			}else{
				_pageCount -= 1;
			}
			PageCtrl();
		}

		/// <summary>
		/// ページ送りを一つ増やす
		/// </summary>
		private void nextPage(){
			_pageCount += 1;
			PageCtrl();
		}

		/// <summary>
		/// ページ数毎の演出
		/// </summary>
		private void PageCtrl(){
			switch(_pageCount){
				// Disables the buttons and switches to the Home submenu.
				case -1:
					// ホームへ戻る
					menuCommon.buttonActive(false);
					menuCommon.subSceneChange("Home", false, false);
					break;
				// Page 0 also restores the shared menu panels. If the whole footer is in and the
				// footer is not closed, it slides the footer out. If the whole footer is off, it
				// brings it in already closed. Either way the footer ends closed and
				// closeOpenButton shows MenuCmn_Btn09_1.
				case 0:
					_titleSprite.spriteName = "Live_TitleName01";
					_titleObject.SetActive(true);
					if(menuCommon.allFooterPanel.isAnmSts("In") && !menuCommon.footerPanel.isAnmSts("Close")){
						footerOut();
					}else if(menuCommon.allFooterPanel.isAnmSts("Off")){
						PrideRia.Sys.Log("フッタアニメ2！");
						play(menuCommon.allFooterPanel, "In", null);
						menuCommon.footerPanel.play("Close", null);
						menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
					}
					play(menuCommon.titlePanel, "In", null);
					play(menuCommon.announcePanel, "In", null);
					// The status panel is played In only if it is not already in.
					if(!menuCommon.statusPanel.isAnmSts("In")){
						play(menuCommon.statusPanel, "In", null);
					}
					// Charactor01 is played Out only when it is in, and is set Off once that
					// animation finishes.
					if(menuCommon.Charactor01.isAnmSts("In")){
						play(menuCommon.Charactor01, "Out", ()=>{
							menuCommon.Charactor01.play("Off", null);
						});
					}
					play(menuCommon.fuki01, "Off", null);
					pagePanelChange("On", "Off", "Off", "Off");
					break;
				// Pages 1 to 3 differ only in the title sprite and which panel group is On, and
				// each closes the footer if it is open; page 1 keeps page 0's title sprite.
				case 1:
					_titleSprite.spriteName = "Live_TitleName01";
					pagePanelChange("Off", "On", "Off", "Off");
					if(menuCommon.footerPanel.isAnmSts("Open")){
						footerOut();
					}
					break;
				case 2:
					_titleSprite.spriteName = "Live_TitleName02";
					pagePanelChange("Off", "Off", "On", "Off");
					if(menuCommon.footerPanel.isAnmSts("Open")){
						footerOut();
					}
					break;
				case 3:
					_titleSprite.spriteName = "Live_TitleName03";
					pagePanelChange("Off", "Off", "Off", "On");
					if(menuCommon.footerPanel.isAnmSts("Open")){
						footerOut();
					}
					break;
				default:
					// An out-of-range count asserts and changes no panels.
					PrideRia.Sys.Assert(false, "ページ範囲外");
					break;
			}
		}

		/// <summary>
		/// 各ページのパネルの表示切り替え
		/// </summary>
		private void pagePanelChange(string albumAnm, string windowAnm, string friendAnm, string teamAnm){
			// Each argument drives one page group: three album objects, the single window, three
			// friend list objects, and three team objects including the start button.
			play(Live_01Album, albumAnm, null);
			play(Live_01Info, albumAnm, null);
			play(Live_01LvPanel, albumAnm, null);
			play(Live_02Window, windowAnm, null);
			play(Live_03SortBtn, friendAnm, null);
			play(Live_03FriendList, friendAnm, null);
			play(Live_03ScrollBar, friendAnm, null);
			play(Live_04TeamPanel, teamAnm, null);
			play(Live_04BtnStart, teamAnm, null);
			play(Live_04Info, teamAnm, null);
		}

		/// <summary>
		/// フッターをしまって閉じる
		/// </summary>
		private void footerOut(){
			PrideRia.Sys.Log("フッタアニメ！");
			// The footer is set to Close and the button sprite is changed only in the callback,
			// after the Out animation has finished.
			play(menuCommon.footerPanel, "Out", ()=>{
				menuCommon.footerPanel.play("Close", null);
				menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
			});
		}
		
		// --------------------------------------------------------------------------------------
		/// <summary>
		/// サブメニュー終了時の処理
		/// </summary>
		public override void subDestroy()
		{
			return;
		}
		// ---------------------------------------------------
		/// <summary>
		/// ボタン操作の可否
		/// </summary>
		public override void buttonActive(bool active_)
		{
			// Covers only the four button controls; the MenuGameObject panels are not touched.
			_albumPos.buttonActive(active_);
			_window.buttonActive(active_);
			_friendListPos.buttonActive(active_);
			_btnStartPos.buttonActive(active_);
		}

		//------------------------------------------------------------------------------------------------------
		// 以下メインプロセス
		//------------------------------------------------------------------------------------------------------
		private IEnumerator ProcessMain()
		{
			// Resets the page and hides the title, so every start of the coroutine begins at page
			// 0.
			_pageCount = 0;
			_titleObject.SetActive(false);
			yield return 0;

			PageCtrl();
			// Buttons stay disabled until isAllAnmEnd reports that the animations started by
			// PageCtrl are done.
			while(isAllAnmEnd() == false){
				yield return 0;
			}
			menuCommon.buttonActive(true);
			
			//------------------------------------------------------------
			// シーンの描画ループ
			//------------------------------------------------------------
			status = kStatus._kMainLoop;
			
			// The loop runs until something changes status, such as the start button setting
			// _kThisMenuEnd.
			while( status == kStatus._kMainLoop ){			
				yield return 0;
			}
		}
	}
}
