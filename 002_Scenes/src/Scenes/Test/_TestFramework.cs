/*
 * IchuFramework subclass that logs the name of each lifecycle hook when it is called, and
 * otherwise does nothing, which shows the order in which the framework calls them.
 */
using UnityEngine;
using System.Collections;
using PrideRia;
using Scenes.Common;

namespace Scenes.Test
{
	public sealed class _TestFramework : IchuFramework
	{
		protected override void subAwake()
		{
			Sys.Log("subAwake");
		}
		
		protected override void subStart()
		{
			Sys.Log("subStart");
		}

		protected override IEnumerator subActive()
		{
			Sys.Log("subActive");
			
			// ProcessMain is started without waiting for it; it yields once and ends.
			StartCoroutine(ProcessMain());
			
			yield return 0;
		}

		protected override void subUpdateStart()
		{
			Sys.Log("subUpdateStart");
		}

		protected override void subUpdate()
		{
			
		}

		protected override IEnumerator subTerminate()
		{
			Sys.Log("subTerminate");
 
			yield return 0;
		}
		
		protected override void subDestroy()
		{
			Sys.Log("subDestroy");
		}
		
		private IEnumerator ProcessMain()
		{
			yield return 0;
		}
	}
}
