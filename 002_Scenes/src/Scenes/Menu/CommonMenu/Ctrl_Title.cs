/*
 * Registers the back button of the left-top title panel under the key "Btn_Back" with no NewIcon
 * or second path, so other code can find it in the shared button dictionary; teardown does
 * nothing.
 */
namespace Scenes.Menu.CommonMenu
{
	/// --------------------------------------------------------
	/// CommonMenu・タイトルパネルオブジェクトの制御
	/// プレゼンター
	/// --------------------------------------------------------
	public sealed class Ctrl_Title : Scenes.Menu.MenuButtonControl
	{
		//--------------------
		// コンストラクタ
		//--------------------
		public Ctrl_Title() : base()
		{
		}

		public override void subStart()
		{
			//--------------------
			// 戻るボタン
			//--------------------
			this._buttonDic[@"Btn_Back"] = new MenuButtonObject(@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorLeftTop + @"/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Btn_Back", null, null);
		}

		public override void subDestroy(){}
	}
}
