using UnityEngine;

using Scenes.Menu.CommonMenu;

namespace Scenes.Menu
{
	namespace SubMenu
	{
		namespace ResultTest
		{
			/// <summary>
			/// Ctrl_RewardWindowスクリプト
			/// </summary>
			public sealed class Ctrl_RewardWindow : MenuButtonControl
			{
				/// <summary>
				/// 初期処理
				/// </summary>
				public override void subStart()
				{
					// 各種ボタン
					_buttonDic[	"RewardWindow"	] = new MenuButtonObject( "ResultTest/"+MenuCmnConst.kAnchorCenter+"/Result_03RewardWindow/Ctrl_RewardWindow/RewardWindow");
				}

				/// <summary>
				/// 破棄処理
				/// </summary>
				public override void subDestroy() {}
			}
		}
	}
}
