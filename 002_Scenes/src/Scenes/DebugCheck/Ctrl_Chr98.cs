/*
 * Menu button control with empty start and destroy hooks, adding nothing to its MenuButtonControl
 * base.
 */
using UnityEngine;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.DebugCheck
{
	/// <summary>
	///  オールキャラ 表示テスト
	/// </summary>
	public sealed class Ctrl_Chr98 : MenuButtonControl
	{
		public Ctrl_Chr98()
		{
		}
		
		// 派生先のStart
		public override void subStart() {
		}

		// 派生先のDestroy
		public override void subDestroy() {
		}
	}
}
