using Scenes.Menu;

namespace Scenes.DebugCheck
{
	/// <summary>
	/// 電話オールキャラ配置表示
	/// </summary>
	public sealed class Ctrl_PhonePos98 : MenuButtonControl
	{
		/// <summary>
		/// Empty test screen; the base MenuButtonControl supplies all behaviour.
		/// </summary>
		public Ctrl_PhonePos98()
		{
			
		}

		/// <summary>
		/// 派生先のStart
		/// </summary>
		public override void subStart() {
		}

		/// <summary>
		/// 派生先のDestroy
		/// </summary>
		public override void subDestroy() {
		}
	}
}
