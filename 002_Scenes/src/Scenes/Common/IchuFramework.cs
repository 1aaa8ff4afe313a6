/*
 * Base scene class whose Update drives a fixed life cycle: first setup, subActive, a fade-in,
 * subUpdateStart once and then subUpdate every frame. After moveNextScene it runs a fade-out,
 * subTerminate and the scene change. Steps that take time set the status to _kWait, and the
 * coroutine or fade callback they started sets the next status when it finishes. Subclasses fill
 * in the abstract sub hooks and may override the virtual ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;

namespace Scenes.Common {

	public abstract class IchuFramework : IchuSetting {
		//------------------
		//
		public bool fadeCut { get; set; }
		public bool fadeOutCut { get; set; }
		//------------------
		enum _kFrameworkStatus {
			_kNone = 1,
			_kInit,
			_kActive,
			_kFadeIn,
			_kStart,
			_kMain,
			_kFadeOut,
			_kTerminate,
			_kSceneMove,
			_kWait
		}
		/// <summary>
		/// Stays at its default value until Start sets _kInit; Update reads it every frame from
		/// then on.
		/// </summary>
		private _kFrameworkStatus _kSts { get; set; }
		//------------------
		//
		protected IchuFramework(){
		}
		//--------------------------------------------------
		//
		private void Awake()
		{
			subAwake();
		}
		//
		private void Start()
		{
			_kSts = _kFrameworkStatus._kInit;
			fadeCut = false;
			fadeOutCut = false;
			subStart();
		}
		//
		private void Update()
		{
			switch(_kSts) {
			case _kFrameworkStatus._kInit:
				// Setting1st yields once before changing the status, so the _kWait set just after
				// this call does not overwrite it.
				StartCoroutine(Setting1st());
				_kSts = _kFrameworkStatus._kWait;
				break;
			case _kFrameworkStatus._kActive:
				StartCoroutine(ActiveFunc());
				_kSts = _kFrameworkStatus._kWait;
				break;
			case _kFrameworkStatus._kFadeIn:
				// The fade callback fires on a later frame, once the fade's frames have run. The
				// _kWait assignment below therefore happens first, and the callback then moves the
				// status on to _kStart.
				FadeIn(delegate {
					_kSts = _kFrameworkStatus._kStart;
				});
				_kSts = _kFrameworkStatus._kWait;
				break;
			case _kFrameworkStatus._kStart:
				subUpdateStart();
				_kSts = _kFrameworkStatus._kMain;
				break;
			case _kFrameworkStatus._kMain:
				subUpdate();
				break;
			case _kFrameworkStatus._kFadeOut:
				FadeOut(delegate {
					_kSts = _kFrameworkStatus._kTerminate;
				});
				_kSts = _kFrameworkStatus._kWait;
				break;
			case _kFrameworkStatus._kTerminate:
				StartCoroutine(TerminateFunc());
				_kSts = _kFrameworkStatus._kWait;
				break;
			case _kFrameworkStatus._kSceneMove:
				GoToNextScene();
				_kSts = _kFrameworkStatus._kWait;
				break;
			case _kFrameworkStatus._kWait:
				break;
			default:
				Sys.Assert(false, "[error]IchuFramework ステータス想定外エラー");
				break;
			}
		}
		//
		private void OnDestroy()
		{
			subDestroy();
		}
		//--------------------------------------------------
		//
		public IchuFramework moveNextScene()
		{
			return moveNextScene(null);
		}
		public IchuFramework moveNextScene(string nextScene_)
		{
			MenuSceneInfo.nextScene = nextScene_;
			// When fadeOutCut is set, the fade-out is skipped once and the flag is cleared.
			// Returning this lets calls be chained.
			_kSts = fadeOutCut ? _kFrameworkStatus._kTerminate : _kFrameworkStatus._kFadeOut;
			fadeOutCut = false;
			return this;
		}
		//
		public void fadeIsBlack()
		{
			FadeManager.setFadeColorBlack();
		}
		public void fadeIsWhite()
		{
			FadeManager.setFadeColorWhite();
		}
		//--------------------------------------------------
		protected abstract void subAwake();
		protected abstract void subStart();
		protected abstract void subUpdate();
		protected abstract void subDestroy();
		//
		protected bool stsIsMain()
		{
			return _kFrameworkStatus._kMain == _kSts;
		}
		//--------------------------------------------------
		private IEnumerator Setting1st()
		{
			yield return 0;
			//
			yield return StartCoroutine(iChuSettingFunc());
			//
			if(AppManager.is1stSettingEnd) {
				_kSts = _kFrameworkStatus._kActive;
			}else{
				_kSts = _kFrameworkStatus._kWait;
			}
			//
			yield return 0;
		}
		//
		private IEnumerator ActiveFunc()
		{
			yield return StartCoroutine(subActive());
			yield return 0;
			//
			_kSts = (fadeCut ? _kFrameworkStatus._kStart : _kFrameworkStatus._kFadeIn);
			//
			yield return 0;
		}
		//
		private IEnumerator TerminateFunc()
		{
			yield return StartCoroutine(subTerminate());
			yield return 0;
			//
			_kSts = _kFrameworkStatus._kSceneMove;
			//
			yield return 0;
		}
		//
		private void FadeIn(Action endDelegate_)
		{
			// Fades use the colour FadeManager last recorded and last half a second.
			FadeManager.autoFadeIn(endDelegate_, 0.5f);
		}
		//
		private void FadeOut(Action endDelegate_)
		{
			FadeManager.autoFadeOut(endDelegate_, 0.5f);
		}
		//
		private void GoToNextScene()
		{
			// Passes the runtime class name of the subclass to SceneControlManager.endSceneIs
			// before asking for the next scene.
			string className = this.GetType().Name;
			Sys.Log(string.Empty + className);
			//
			SceneControlManager
				.endSceneIs(className)
				.gotoNextScene(null);
		}
		//
		protected virtual IEnumerator subActive()
		{
			yield return 0;
		}
		//
		protected virtual void subUpdateStart(){
		}
		//
		protected virtual IEnumerator subTerminate()
		{
			yield return 0;
		}
	}
}
