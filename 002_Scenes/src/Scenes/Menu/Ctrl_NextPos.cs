using UnityEngine;

using Scenes.Menu.CommonMenu;

namespace Scenes.Menu
{
	namespace SubMenu
	{
		namespace ResultTest
		{
			/// <summary>
			/// Ctrl_NextPosスクリプト
			/// </summary>
			public sealed class Ctrl_NextPos : MenuButtonControl
			{
				/// <summary>
				/// 初期処理
				/// </summary>
				public override void subStart()
				{
					// 各種ボタン
					_buttonDic[	"Next"	] = new MenuButtonObject( "ResultTest/"+MenuCmnConst.kAnchorRightBottom+"/Result_Next/Ctrl_NextPos/Next");
				}
				
				/// <summary>
				/// 破棄処理
				/// </summary>
				public override void subDestroy() {}
			}
		}
	}
}
