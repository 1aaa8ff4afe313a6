/*
 * Runs the startup sequence of two logo screens and a notice screen, each brought in or out with
 * white fades, then moves to the next scene. subAwake hides all three objects, subActive starts
 * the sequence coroutine, and the other framework hooks only log or do nothing.
 */
using UnityEngine;
using System.Collections;

using PrideRia;
using Scenes.Common;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Logo
{
	public sealed class Logo : IchuFramework
	{
		private GameObject _logoZalraria;
		private GameObject _logoMidevio;
		private GameObject _pleaseNote;

		protected override void subAwake()
		{
			Sys.Log ("subAwake");

			// GameObject.Find only sees active objects, so all three must exist and be active when
			// the scene wakes.
			_logoZalraria = GameObject.Find ("Logo/UI Root/UICamera/AnchorCenter/Logo");
			_logoMidevio = GameObject.Find ("Logo/UI Root/UICamera/AnchorCenter/LogoMidevio");
			_pleaseNote = GameObject.Find ("Logo/UI Root/UICamera/AnchorCenter/PleaseNote");
			_logoZalraria.SetActive (false);
			_logoMidevio.SetActive (false);
			_pleaseNote.SetActive (false);

		}

		protected override void subStart()
		{
		}
		
		protected override IEnumerator subActive()
		{
			// This coroutine is not yielded on, so subActive finishes after one frame while the
			// sequence keeps running.
			StartCoroutine(ProcessMain());
			yield return 0;
		}
		
		protected override void subUpdateStart()
		{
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

			_logoZalraria.SetActive (true);

			// The first logo stays up while this waits for stsIsMain. The steps after it add 4.5
			// seconds of waits plus fades with arguments 0.5, 1.5, 0.5 and 1.5.
			while(!stsIsMain ()) {
				yield return 0;
			}

			yield return new WaitForSeconds(1.5f);

			yield return StartCoroutine(FadeManager.whiteFadeOutSync(0.5f));
			_logoZalraria.SetActive (false);
			_logoMidevio.SetActive (true);

			Sys.Log("ロゴフェードアウト");
			Sys.Log("ロゴEpcシーンフェードイン");

			yield return StartCoroutine(FadeManager.whiteFadeInSync(1.5f));

			yield return new WaitForSeconds(1.5f);

			yield return StartCoroutine(FadeManager.whiteFadeOutSync(0.5f));
			_logoMidevio.SetActive (false);
			Sys.Log("ロゴフェードアウト");
			_pleaseNote.SetActive (true);

			yield return 0;

			yield return StartCoroutine(FadeManager.whiteFadeInSync(1.5f));

			yield return new WaitForSeconds(1.5f);

			moveNextScene();
		}

	}
}
