/*
 * Registers the top-anchored character block as one button under the key "Character", which
 * CharacterObject looks up to attach its click handler; teardown does nothing here.
 */
namespace Scenes.Menu.CommonMenu
{
	/// --------------------------------------------------------
	/// CommonMenu・キャラクターオブジェクトの制御
	/// プレゼンター
	/// --------------------------------------------------------
	public sealed class Ctrl_Chr : Scenes.Menu.MenuButtonControl
	{
		//--------------------
		// コンストラクタ
		//--------------------
		public Ctrl_Chr() : base()
		{
		}

		public override void subStart()
		{
			//--------------------
			// キャラクターボタン
			//--------------------
			this._buttonDic[@"Character"] = new MenuButtonObject(@"MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorTop + @"/MenuCmn_Chr01/Ctrl_Chr", null, null);
		}

		public override void subDestroy(){}
	}
}
