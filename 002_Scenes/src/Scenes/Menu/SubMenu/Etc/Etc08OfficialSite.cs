/*
 * Sub-scene of the Etc menu that only sets etcSceneName to Etc.kOfficialSite in etcSubStart. Awake
 * and destroy are empty, and the init, main and terminate coroutines each yield a single time and
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Scenes.Common;

namespace Scenes.Menu.SubMenu.Etc
{
	/// <summary>
	/// 公式サイト
	/// </summary>
	public sealed class Etc08OfficialSite : EtcBase
	{
		public override void	etcSubAwake			()
		{
		}

		public override void	etcSubStart			()
		{
			etcSceneName	= Etc.kOfficialSite;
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
