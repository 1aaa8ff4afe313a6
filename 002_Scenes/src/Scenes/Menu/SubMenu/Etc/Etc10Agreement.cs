/*
 * Shows the terms of use from the server's url_rules address in a scrolling window and keeps this
 * sub-scene running until the user leaves it. The window's button 1 runs Closing, which closes the
 * window and calls backButtonAcitonFunc. That method sets _sceneMove, turns off the menu buttons
 * and switches to Etc.kRoot, which ends the wait loop in etcSubMain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static LSE;
using PrideRia;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Etc
{
	/// <summary>
	/// 利用規約
	/// </summary>
	public sealed class Etc10Agreement : EtcBase
	{
		const string _kWindowKey = "Etc";
		
		Dictionary<int, System.Action>	_openWindow;
		bool							_isOpen = false;
		
		protected System.Action			_actionClosing;
		protected System.Action			_actionClosed;
		
		public bool	isOpen
		{
			get {return _isOpen;}
			protected set {_isOpen = value;}
		}
		
		public override void	etcSubAwake			()
		{
		}
		
		public override void	etcSubStart			()
		{
			etcSceneName	= Etc.kAgreement;
		}
		
		public override void	etcSubDestroy		()
		{
		}
		
		public override IEnumerator	etcSubInit			()
		{
			yield return(0);
			
			// _sceneMove must start false, or the wait loop in etcSubMain would end on its first
			// check.
			_sceneMove	= false;
			_isOpen		= false;
			
			_actionClosing = new System.Action(Closing);
			_actionClosed  = new System.Action(Closed);
			
			_openWindow = new Dictionary<int, System.Action>();
			_openWindow.Add (1, _actionClosing);
		}

		public override IEnumerator	etcSubMain			()
		{
			yield return(0);
			
			Sys.Log("Option:Main");
			if(isOpen)
			{
				yield return(0);
			}

			string _url = "https://www.google.co.jp/";
			_url = DataManager.staticInfoData.url_rules;
			// Opens the window under key "Etc" with the url_rules address from server data. Closing
			// runs from the button map, and Closed runs as the close callback.
			WindowManager.boxOpenId21(_kWindowKey, StringIchuManager.getString(enStr.Etc_Etc_UserAgreement_WindowTitle), string.Empty, WindowManager.scrollType.kScroll02, _openWindow, _actionClosed, null, _url);
			isOpen		= true;

			while (!_sceneMove && parent.status == SubMenuBase.kStatus._kMainLoop)
			{
				yield return 0;
			}
		}
		
		public override IEnumerator etcSubTerminate	()
		{
			yield return(0);
		}
		
		private bool _sceneMove{get;set;}
		
		public override void backButtonAcitonFunc()
		{
			// Set before the scene change, so the waiting loop in etcSubMain stops on its next
			// frame.
			_sceneMove = true;
			
			parent.menuCommon.buttonActive(false);
			
			parent.etcSceneChange(Etc.kRoot);
		}
		
		protected void Closing()
		{
			if(!WindowManager.webViewOpenCheck)
			{
				WindowManager.close (_kWindowKey);

				backButtonAcitonFunc();

				// Touch blocking is turned off last, after the window is closed and the scene
				// change is requested.
				NoTouchManager.noTouchEnable(false);
			}
		}
		
		protected void Closed()
		{
			// _isOpen is cleared only when no web view remains open; otherwise it stays true.
			if(!WindowManager.webViewOpenCheck)
			{
				_isOpen = false;
			}
		}


	}
}
