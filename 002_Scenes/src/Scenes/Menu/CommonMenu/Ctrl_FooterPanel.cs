/*
 * Manages the bottom footer's navigation buttons. subStart registers eight named destination
 * buttons and an open/close toggle in the shared button dictionary, each bound by absolute scene
 * path. onButtonIs later marks one destination as selected by swapping sprites. Each destination
 * gets its button object, a NewIcon child and the button object again. Live, Member and Shop also
 * get an extra child that starts disabled. onButtonIs reads the entries subStart creates, so it
 * only works after subStart has run.
 */
namespace Scenes.Menu.CommonMenu
{
	/// --------------------------------------------------------
	/// CommonMenu・トップフッターパネルオブジェクトの制御
	/// プレゼンター
	/// --------------------------------------------------------
	public sealed class Ctrl_FooterPanel : Scenes.Menu.MenuButtonControl
	{
		//--------------------
		// コンストラクタ
		//--------------------
		public Ctrl_FooterPanel() : base()
		{
		}

		/// <summary>
		/// The keys here are the names onButtonIs compares against. The "Member" entry is bound to
		/// the Btn_04Ichu object, so the key and the scene name differ. closeOpenButton has no
		/// NewIcon path and onButtonIs never touches it.
		/// </summary>
		public override void subStart()
		{
			//--------------------
			// ホームボタン
			//--------------------
			this._buttonDic[@"Home"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_01Home", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_01Home/NewIcon01",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_01Home"); 

			//--------------------
			// ストーリーボタン
			//--------------------
			this._buttonDic[@"Story"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_02Story", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_02Story/NewIcon02",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_02Story"); 

			//--------------------
			// LIVEボタン
			//--------------------
			this._buttonDic[@"Live"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_03Live", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_03Live/NewIcon03",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_03Live", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_03Live/CheerIcon");
			// Live's extra child is CheerIcon; it starts disabled through extraBandEnable(false)
			// until other code turns it on.
			this._buttonDic[@"Live"].extraBandEnable(false);

			//--------------------
			// メンバーボタン
			//--------------------
			this._buttonDic[@"Member"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu/NewIcon04",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_04Ichu/LessonFair"); 
			// Member's extra child is LessonFair, disabled at setup the same way as Live's.
			this._buttonDic[@"Member"].extraBandEnable(false);

			//--------------------
			// スカウトボタン
			//--------------------
			this._buttonDic[@"Scout"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_05Scout", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_05Scout/NewIcon05",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_05Scout"); 

			//--------------------
			// ショップボタン
			//--------------------
			this._buttonDic[@"Shop"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_06Shop", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_06Shop/NewIcon06",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_06Shop",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_06Shop/CheerFair"); 
			// Shop's extra child is CheerFair, also disabled at setup.
			this._buttonDic[@"Shop"].extraBandEnable(false);

			//--------------------
			// フレンズボタン
			//--------------------
			this._buttonDic[@"Friend"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_07Friend", 
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_07Friend/NewIcon07",
																@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_07Friend"); 

			//--------------------
			// そのほかボタン
			//--------------------
			this._buttonDic[@"Etc"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_08Etc", 
															@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_08Etc/NewIcon08",
															@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_08Etc"); 

			//--------------------
			// 開閉ボタン
			//--------------------
			this._buttonDic[@"closeOpenButton"] = new MenuButtonObject(	@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_09CloseOpen", 
																		null,
																		@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorBottom + @"/MenuCmn_FooterPanel/Ctrl_FooterPanel/Btn_09CloseOpen"); 
		}

		/// <summary>
		/// Each destination shows its _1 sprite when btnName_ equals its key exactly and its _0
		/// sprite otherwise, so at most one is highlighted. For example, onButtonIs("Story") gives
		/// Btn02 MenuCmn_Btn02_1 and the other seven their _0 sprite. A name matching no key, such
		/// as "closeOpenButton", leaves all eight at _0.
		/// </summary>
		public void onButtonIs(string btnName_)
		{
			PrideRia.Sys.Log(@"btnName=" + btnName_);

			this._buttonDic[@"Home"].changeSprite((btnName_ == @"Home") ? @"MenuCmn_Btn01_1" : @"MenuCmn_Btn01_0");
			this._buttonDic[@"Story"].changeSprite((btnName_ == @"Story") ? @"MenuCmn_Btn02_1" : @"MenuCmn_Btn02_0");
			this._buttonDic[@"Live"].changeSprite((btnName_ == @"Live") ? @"MenuCmn_Btn03_1" : @"MenuCmn_Btn03_0");
			this._buttonDic[@"Member"].changeSprite((btnName_ == @"Member") ? @"MenuCmn_Btn04_1" : @"MenuCmn_Btn04_0");
			this._buttonDic[@"Scout"].changeSprite((btnName_ == @"Scout") ? @"MenuCmn_Btn05_1" : @"MenuCmn_Btn05_0");
			this._buttonDic[@"Shop"].changeSprite((btnName_ == @"Shop") ? @"MenuCmn_Btn06_1" : @"MenuCmn_Btn06_0");
			this._buttonDic[@"Friend"].changeSprite((btnName_ == @"Friend") ? @"MenuCmn_Btn07_1" : @"MenuCmn_Btn07_0");
			this._buttonDic[@"Etc"].changeSprite((btnName_ == @"Etc") ? @"MenuCmn_Btn08_1" : @"MenuCmn_Btn08_0");
		}

		public override void subDestroy(){}
	}
}
