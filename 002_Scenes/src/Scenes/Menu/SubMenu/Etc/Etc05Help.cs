/*
 * Shows a help window for the Etc submenu, loads the help URL from static data into it, and
 * returns to the Etc root when the window is closed. etcSubInit must run before etcSubMain,
 * because it builds the callback map that is handed to the window. etcSubMain then waits each
 * frame until backButtonAcitonFunc sets _sceneMove or the parent leaves its main loop.
 */
namespace Scenes.Menu.SubMenu.Etc
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public sealed class Etc05Help : EtcBase
	{
		#region Constants
		protected const string _kWindowKey = "Etc";
		#endregion

		#region Variables
		private Dictionary<int, Action> _openWindow = null;
		private bool _isOpen = false;
		protected Action _actionClosing;
		protected Action _actionClosed;
		public bool isOpen
		{
			get { return _isOpen; }
			protected set { _isOpen = value; }
		}
		
		#endregion

		#region Accessor
		
		#endregion

		#region Unity Functions
		public override void etcSubAwake()
		{

		}

		public override void etcSubStart()
		{
			etcSceneName = Etc.kHelp;
		}

		public override void etcSubDestroy()
		{

		}

		public override IEnumerator etcSubInit()
		{
			yield return 0;
			_sceneMove = false;
			_isOpen = false;

			_actionClosing = Closing;
			_actionClosed = Closed;

			_openWindow = new Dictionary<int, Action>();
			// Closing is registered under key 1, so the window calls it with that key. It only
			// closes the window and leaves for the root when no web view is open.
			_openWindow.Add(1, _actionClosing);
		}

		public override IEnumerator etcSubMain()
		{
			yield return 0;
			PrideRia.Sys.Log("Option:Main");
			if (isOpen)
			{
				yield return 0;
			}
			String _url = Common.DataManager.staticInfoData.url_help;
			Common.WindowManager.boxOpenId21(	_kWindowKey,
												Common.StringIchuManager.getString(LSE.enStr.Etc_Etc_Help_WindowTitle),
												String.Empty,
												Common.WindowManager.scrollType.kScroll02,
												_openWindow,
												_actionClosed,
												null,
												_url
												);
			isOpen = true;
			// The coroutine stays alive here, so the submenu keeps running until a scene change
			// starts.
			while (!_sceneMove && (parent.status == SubMenuBase.kStatus._kMainLoop))
			{
				yield return 0;
			}
		}

		public override IEnumerator etcSubTerminate()
		{
			yield return 0;
		}
		#endregion

		#region Functions
		private bool _sceneMove
		{
			get; set;
		}

		public override void backButtonAcitonFunc()
		{
			// This is set first, so the wait loop in etcSubMain ends on its next frame.
			_sceneMove = true;
			parent.menuCommon.buttonActive(false);
			parent.etcSceneChange(Etc.kRoot);
		}

		protected void Closing()
		{
			if (!Common.WindowManager.webViewOpenCheck)
			{
				Common.WindowManager.close(_kWindowKey);
				backButtonAcitonFunc();
				Common.NoTouchManager.noTouchEnable(false);
			}
		}

		protected void Closed()
		{
			// A close while a web view is showing leaves _isOpen true.
			if (!Common.WindowManager.webViewOpenCheck)
			{
				_isOpen = false;
			}
		}

		#endregion
	}
}
