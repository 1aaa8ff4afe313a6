using UnityEngine;

using Scenes.Menu.CommonMenu;

namespace Scenes.Menu
{
	namespace SubMenu
	{
		namespace ResultTest
		{
			/// <summary>
			/// Ctrl_InfoWindowスクリプト
			/// </summary>
			public sealed class Ctrl_InfoWindow : MenuButtonControl
			{
				/// <summary>
				/// 初期処理
				/// </summary>
				public override void subStart()
				{
					// 各種ボタン
					_buttonDic[	"InfoWindow"	] = new MenuButtonObject( "ResultTest/"+MenuCmnConst.kAnchorCenter+"/Result_02Window/Ctrl_InfoWindow/InfoWindow");
				}

				/// <summary>
				/// 破棄処理
				/// </summary>
				public override void subDestroy() {}
			}
		}
	}
}
