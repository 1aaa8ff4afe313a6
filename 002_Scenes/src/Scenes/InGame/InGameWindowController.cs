/*
 * Runs the in-game pause and continue dialogs as a small state machine over
 * InGameConst.ContinueStatus, which callers poll through continueStatus. Button handlers are kept
 * in dictionaries keyed by button type. Each handler closes the shared window and writes the next
 * status. Pressing positive on a first prompt moves to kSecond and remembers where to return;
 * positive on the second prompt goes back there, and negative ends in kFinish. setPauseWindow must
 * run before openPauseWindow, and setCountAnimator must run before playCountDown or
 * isPlayEndCountDown.
 */
using Common = Scenes.Common;

using System.Collections.Generic;
using InGameWindow = Scenes.Common.WindowManager;

namespace Scenes.InGame
{
	internal class InGameWindowController
	{
        /// <summary>
        /// ウィンドウを開いているか
        /// </summary>
        /// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
        public bool isOpen {
            get;
            set;
        }

        /// <summary>
        /// Window key shared by every dialog here; CloseWindow and the close action both address
        /// the window through it.
        /// </summary>
        private const string _kWindowContinue = "inGameWindow01";

		private Dictionary<int, System.Action>	_dicContinueFirst;
		private Dictionary<int, System.Action>	_dicContinueSecond;
		private Dictionary<int, System.Action>	_dicPause;

		private string			_continueTitle	= string.Empty;
		private string			_pauseTitle		= string.Empty;
		private string			_pauseMusicTitle= string.Empty;
		private string			_giveupTitle	= string.Empty;

		private ObjectPlayAnimator	_countAnimator;
		private System.Action		_closeAction;

		private InGameConst.ContinueStatus	_continueStatus;
		/// <summary>
		/// Status that a positive answer on the second prompt returns to; it is set to kFirst from
		/// the continue flow or kPause from the pause flow.
		/// </summary>
		private InGameConst.ContinueStatus	_continueReturn;
		private bool						_continueCoutDown;
		private bool						_pauseEnd;

		public InGameWindowController(string title_)
		{
			this.isOpen = false;
			// コンテニュー確認関連
            this._dicContinueFirst = new Dictionary<int, System.Action>();
            // Negative on the first continue prompt closes the window and sets kContinue.
            this._dicContinueFirst.Add(
				(int)Common.DefaultDialog.ButtonContentsType.NegativeButton,		// NO PUSH
				( ) =>
				{
					this.CloseWindow();

					// ゲームオーバー
					this._continueStatus = InGameConst.ContinueStatus.kContinue;
				}
			);
            this._dicContinueFirst.Add(
				(int)Common.DefaultDialog.ButtonContentsType.PositiveButton,		// YES PUSH
				( ) =>
				{
					this.CloseWindow();

					// 第二の確認に対応
					this._continueStatus = InGameConst.ContinueStatus.kSecond;
					// Remembered so that positive on the second prompt comes back to the first
					// continue prompt.
					this._continueReturn = InGameConst.ContinueStatus.kFirst;
				}
			);
            this._dicContinueSecond = new Dictionary<int, System.Action>();
            this._dicContinueSecond.Add(
				(int)Common.DefaultDialog.ButtonContentsType.NegativeButton,		// NO PUSH
				( ) =>
				{
					this.CloseWindow();

					// ゲームオーバー
					this._continueStatus = InGameConst.ContinueStatus.kFinish;
				}
			);
            // Positive on the second prompt restores whatever _continueReturn holds, so the same
            // handler serves both the continue and the pause flows.
            this._dicContinueSecond.Add(
				(int)Common.DefaultDialog.ButtonContentsType.PositiveButton,		// YES PUSH
				( ) =>
				{
					this.CloseWindow();

					// 第一の確認に戻る
					this._continueStatus = this._continueReturn;
				}
			);

			this._continueStatus = InGameConst.ContinueStatus.kIdle;

            // 閉じる時の状態
            this._closeAction = ( ) =>
            {
				// Runs when the window closes. It clears isOpen so openPauseWindow can open again,
				// and turns unscaled-time animation back off, undoing what openPauseWindow turned
				// on.
				this.isOpen = false;

				Common.WindowManager.animatorUnscaledTimeEnable( _kWindowContinue, false );
			};

			
			// WindowTitle
			this._continueTitle			= title_;
		}

		/// <summary>
		/// コンテニュー用カウントダウンアニメーション設定
		/// </summary>
		/// <param name="path_"></param>
		public void setCountAnimator( string path_ )
		{
			this._countAnimator = new ObjectPlayAnimator(
				UnityEngine.GameObject.Find( path_ ).GetComponent< UnityEngine.Animator >()
			);
			// With UnscaledTime the countdown keeps advancing even while Time.timeScale is 0.
			this._countAnimator.anim.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
			// The countdown object starts inactive. isPlayEndCountDown deactivates it again once
			// the animation ends.
			this._countAnimator.obj.SetActive( false );
		}

		/// <summary>
		/// カウントダウン開始
		/// </summary>
		public void playCountDown( )
		{
			// カウントダウンスタート
			this._countAnimator.play( ObjectPlayAnimator.kInOut );

			// 状態変更
			this._continueStatus	= InGameConst.ContinueStatus.kCountDown;
			// The flag stays true until isPlayEndCountDown sees the animation finish;
			// continueCountDown exposes it.
			this._continueCoutDown	= true;
		}

		/// <summary>
		/// カウントダウン待ち
		/// </summary>
		/// <returns></returns>
		public bool isPlayEndCountDown( )
		{
			bool ret = false;

			// isEnd is true once layer 0's normalized time reaches 1.0. Until then this returns
			// false, so callers poll it each frame.
			if( this._countAnimator.isEnd )
			{
				ret = true;

				this._continueCoutDown = false;

				this._countAnimator.obj.SetActive( false );
			}

			return ret;
		}

		/// <summary>
		/// ポーズウィンドウを開く
		/// </summary>
		public void openPauseWindow( )
		{
			// A second call while the window is open does nothing; isOpen is only cleared by
			// _closeAction.
			if( this.isOpen )
				return;

			this.isOpen = true;

			this._continueStatus = InGameConst.ContinueStatus.kPause;

			// 諦める確認ウィンドウ
			InGameWindow
				.boxOpenId12(
					_kWindowContinue,
					this._pauseTitle,
					this._pauseMusicTitle,
					InGameWindow.scrollType.kScroll01,
					this._dicPause,
					_closeAction,
					null,
					null
				);

			// アニメーション
			InGameWindow.animatorUnscaledTimeEnable( _kWindowContinue, true );

			// あきらめる確認
			this._giveupTitle = this._pauseTitle;
		}

		/// <summary>
		/// ポーズ時のタイトル設定
		/// </summary>
		/// <param name="title_"></param>
		/// <param name="musicTitle_"></param>
		public void setPauseWindow( string title_, string musicTitle_ )
		{
            // The handlers are rebuilt on every call. openPauseWindow passes _dicPause to the
            // window, so this must have run first.
            this._dicPause = new Dictionary<int, System.Action>();
            this._dicPause.Add(
				(int)Common.DefaultDialog.ButtonContentsType.CloseButton,
				( ) =>
				{
					// The close button sets kLift.
					this.CloseWindow();

					// カウントダウンされて、切る
					this._continueStatus = InGameConst.ContinueStatus.kLift;
				}
			);
            this._dicPause.Add(
				(int)Common.DefaultDialog.ButtonContentsType.PositiveButton,
				( ) =>
				{
					this.CloseWindow();

					// あきらめる確認
					this._continueStatus = InGameConst.ContinueStatus.kSecond;
					// Positive goes to the second prompt and remembers kPause, so positive there
					// reopens the pause state.
					this._continueReturn = InGameConst.ContinueStatus.kPause;
				}
			);
			
            this._pauseTitle		= title_;
            this._pauseMusicTitle	= musicTitle_;
		}

		/// <summary>
		/// コンティニュー処理初期化
		/// </summary>
		public void initStatus( )
		{
			// Resets the flow to kIdle, the same state the constructor sets.
			this._continueStatus = InGameConst.ContinueStatus.kIdle;
		}

		/// <summary>
		/// コンテニュー開始
		/// </summary>
		public void startContinue( )
		{
			// コンティニューウィンドウをオープン
			this._continueStatus = InGameConst.ContinueStatus.kFirst;
		}


		/// <summary>
		/// ウィンドウをクローズ
		/// </summary>
		private void CloseWindow( )
		{
            // Every button handler calls this before changing status.
            Common.WindowManager.close( _kWindowContinue );
        }

        /// <summary>
        /// 現在のコンティニュー状態
        /// </summary>
        /// <value>The continue status.</value>
        public InGameConst.ContinueStatus continueStatus
		{
			get
			{
				return _continueStatus;
			}
		}

		/// <summary>
		/// True from playCountDown until isPlayEndCountDown reports the end.
		/// </summary>
		public bool continueCountDown
		{
			get
			{
				return _continueCoutDown;
			}
		}

		public bool pauseEnd
		{
			get
			{
				return _pauseEnd;
			}
		}
	}

}
