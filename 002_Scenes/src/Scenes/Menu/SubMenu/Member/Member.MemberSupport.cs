/*
 * Sub-menu for choosing the support card. awake builds one confirmation window that shares the
 * root's server object. init and viewChangeProcess each install a coroutine in _rator and switch
 * _process to kRator. Opening shows the shared scroll list with a private copy of the owned-card
 * data, and backing out plays the Out animations before returning to interface 0. After the window
 * closes, the list is redrawn only if the submission succeeded.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		/// <summary>
		/// 詰所のサポート対象を決めるサブメニュー.
		/// </summary>
		private partial class MemberSupport : MemberSC
		{
			public const string kAnnounceKey = "MemberSupport";

			public const int kActionTypeClear = 0;
			public const int kActionTypeDecide = 1;

			public const int kGraduateTargetMax = 24;

			private ValueClass _valClass;

			private MemberSupportWindow _window;

			public ValueClass value { get { return _valClass; } set { _valClass = value; } }
					
			/// <summary>
			/// 一回のみ初期化.
			/// </summary>
			public override void awake( )
			{
				base.awake( );

				// サポート設定画面.
				_window = new MemberSupportWindow( );
				// The window submits through the same server instance the root uses, so results
				// and the abort state are shared.
				_window.server = root._server;
				_scWindow = _window;
				_window.main = root;

				_valClass = new ValueClass( );
			}

			/// <summary>
			/// サブメニュー初期化.
			/// </summary>
			public override void init( )
			{
				_rator = RatorInit( );
				_process = Process.kRator;
			}

			public override void update( )
			{
				base.update( );
				// The shared scroll list is updated here only while the process is kWindow.
				if( _process == Process.kWindow )
				{
					root._scrollViewList.update( );
				}
			}

			public override void viewChangeProcess( int type_ )
			{
				base.viewChangeProcess( type_ );
				// After the base handling, the coroutine is replaced and _process is set to kRator
				// so the back-to-top sequence runs next.
				_rator = RatorBackToTop( );
				_process = Process.kRator;
			}

			public override void backAction( )
			{
				if( _process == Process.kList )
				{
					root._scrollViewList.backAction( );
				}
			}

			public override void terminate( )
			{
				base.terminate( );
				_window = null;
			}

			/// <summary>
			/// サポート確認ウィンドウの初期化.
			/// </summary>
			public void windowInit( long cardNo_ )
			{
				_window.init( cardNo_ );
			}

			private IEnumerator<bool> RatorInit( )
			{
				ListActive( false );
				InitScrollViewList( );

				yield break;
			}

			private IEnumerator<bool> RatorBackToTop( )
			{
				ListAnimation( "Out" );
				root.PlayAnimation( root.menuCommon.announcePanel, "Out" );

				yield return false;
				// Waits until every running animation on the root has ended before it restores the
				// top interface and hides the list.
				while( !root.isAllAnmEnd( ) )
				{
					yield return false;
				}

				root.SetInterface( 0, true );
				ListActive( false );
			}

			private void InitScrollViewList( )
			{
				// 修正Dictionary作る.
				var extHaveList = new Dictionary<string, global::Common.Data.Server.Common.HaveCardListData>( );
				// The entries are copied into a new dictionary, so the list gets its own instance
				// rather than DataManager.haveCardList itself. Keys cannot repeat because they
				// come from a dictionary.
				foreach( var kv in DataManager.haveCardList )
				{
					extHaveList.Add( kv.Key, kv.Value );
				}

				root._scrollViewList.init( 6, this, extHaveList );
				_process = Process.kList;
			}

			protected override void WindowCloseEndActionView( )
			{
				if( _window.isSuccess )
				{
					// The redraw happens only after a successful submission, so the list shows the
					// new support card.
					root._scrollViewList.reDraw( );
				}

				base.WindowCloseEndActionView( );
			}

			/// <summary>
			/// 受け渡し用クラス
			/// </summary>
			public class ValueClass
			{

			}
		}
	}
}
