/*
 * Sub-scene of the Etc menu whose only work is in etcSubStart, which sets etcSceneName to
 * Etc.kDiskCheck and logs a line. The other hooks are empty, and each of its three coroutines
 * yields once and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PrideRia;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Etc
{
	/// <summary>
	/// ディスク容量確認
	/// </summary>
	public sealed class Etc07DiskCheck : EtcBase
	{
		public override void	etcSubAwake			()
		{
		}

		public override void	etcSubStart			()
		{
			etcSceneName	= Etc.kDiskCheck;
			Sys.Log("Option:Init");
		}

		public override void	etcSubDestroy		()
		{
		}
		
		public override IEnumerator	etcSubInit			()
		{
			yield return(0);
		}
		
		public override IEnumerator	etcSubMain			()
		{
			yield return(0);
		}
		
		public override IEnumerator etcSubTerminate	()
		{
			yield return(0);
		}
	}
}
