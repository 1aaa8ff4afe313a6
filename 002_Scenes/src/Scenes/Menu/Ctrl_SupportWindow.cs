using UnityEngine;

using Scenes.Menu.CommonMenu;

namespace Scenes.Menu
{
	namespace SubMenu
	{
		namespace ResultTest
		{
			/// <summary>
			/// Ctrl_SupportWindowスクリプト
			/// </summary>
			public sealed class Ctrl_SupportWindow : MenuButtonControl
			{
				/// <summary>
				/// 初期処理
				/// </summary>
				public override void subStart()
				{
					// 各種ボタン
					_buttonDic[	"SupportWindow"	] = new MenuButtonObject( "ResultTest/"+MenuCmnConst.kAnchorCenter+"/Result_06SupportWindow/Ctrl_SupportWindow/SupportWindow");
				}
				
				/// <summary>
				/// 破棄処理
				/// </summary>
				public override void subDestroy() {}
			}
		}
	}
}
