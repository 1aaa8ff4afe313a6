/*
 * Confirmation window that swaps the support card, run as a small state machine. init puts the
 * window in kConfirm. In that step openWindow opens a yes/no box comparing the current and the
 * candidate card. Yes prepares a support submission and moves to kSubmit, where openWindow polls
 * the server until the request ends. Closing goes through ClickActionUnification, which stores the
 * next step; CloseAction, registered with the box, applies that step and sets _sequeEnd when the
 * step is kFinish.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		private partial class MemberSupport : MemberSC
		{
			private class MemberSupportWindow : MemberWindowSC
			{
				private const string _kWindowKey = "MemberSupport";

				private enum step
				{
					kNone,
					kConfirm,
					kSubmit,
					kFinish,
				}

				public Member main { get; set; }

				/// <summary>
				/// _step is what openWindow acts on next, and _next holds the step to take after
				/// the box closes.
				/// </summary>
				private step _step;
				private step _next;
				private windowBodyData _wbdSupportConfirm;
				private Dictionary<int, System.Action> _dicYesNo;

				private long _cardNo;

				public bool isSuccess { get; private set; }

				/// <summary>
				/// コンストラクタ.
				/// </summary>
				public MemberSupportWindow( )
				{
					// サポート確定.
					_wbdSupportConfirm = new windowBodyData( LSE.enStr.Member_Member_Support01_WindowTitle, "Member_LinkWinM_09Support" );

					// The integer keys are the button ids passed to the box; they map to the Yes
					// and Shut handlers.
					_dicYesNo = new Dictionary<int, System.Action>( )	{
						{ 8, ClickActionYes },
						{ 16, ClickActionShut }
					};
				}

				/// <summary>
				/// 初期化.
				/// </summary>
				public void init( long cardNo_ )
				{
					_step = step.kConfirm;
					_cardNo = cardNo_;
					Init( );
					isEnter = true;
					// Resetting isSuccess on each init keeps an earlier success from causing
					// another list redraw.
					isSuccess = false;
				}

				/// <summary>
				/// ウィンドウを開く.
				/// </summary>
				public override bool openWindow( )
				{
					switch( _step )
					{
					case step.kSubmit:
						// submit returning false means the request is still running. The early
						// return false keeps _step at kSubmit, so the next call polls again.
						if( server.submit( ) )
						{
							if( server.success )
							{
								ClickActionUnification( step.kFinish );
								isSuccess = true;
							}
							else
							{
								if( server.isAbort )
								{
									ClickActionUnification( step.kFinish );
								}
								else
								{
									// On a failure without abort, the box stays open and touch is
									// allowed again. _step becomes kNone, so the user has to press
									// Yes again to retry.
									NoTouchManager.touchPermit = true;
								}
							}
							_step = step.kNone;
						}
						return false;

					case step.kConfirm:
						WindowManager.boxOpenId12( _kWindowKey, _wbdSupportConfirm.title, _wbdSupportConfirm.pref, WindowManager.scrollType.kScroll03, _dicYesNo, CloseAction );
						GameObject body = WindowManager.bodyObject( _kWindowKey );

						// サポートカードIデコ.
						main.SetBaseIconFrameTexture( body.getChild( "Link_BaseCardIcon/CardIcon_Base" ), DataManager.userStatus.support_card_no );
						main.SetBaseIconFrameTexture( body.getChild( "Link_SwitchCardIcon/CardIcon_Base" ), _cardNo );

						body.getChildComp<Animator>( "Arrow" ).playAnimation( Util.AnimationKey.kOn );

						// 文章はコードから.
						string msg = StringIchuManager.getString( LSE.enStr.Member_Member_Support01_Window );
						global::Common.Data.Client.CardStatus cardData = DataManager.cardInfo( _cardNo );
						msg = msg.replaceMulti( cardData.rarity.rarityName( ),
												DataManager.hardCardInfo( _cardNo ).card_level.padUShort2Str( 1 ),
												StringIchuManager.getString( DataManager.charaInfoM( cardData.chara_id ).chara_name_id ) );
						body.getChild( "Label_Text" ).setUILabelTextFromString( msg );
						break;
					}
					// Resetting to kNone makes the box open only once per init. The return value
					// reports whether the close action has ended the sequence.
					_step = step.kNone;
					return _sequeEnd;
				}

				/// <summary>
				/// はい.
				/// </summary>
				private void ClickActionYes( )
				{
					// Taps are ignored while touch is blocked, which prevents a second submission
					// while one is in flight.
					if( !NoTouchManager.touchPermit )
					{
						return;
					}

					server.init( MemberSubmitServer.submitType.kSupport );
					server.support.cardNo = _cardNo;
					_step = step.kSubmit;
					// Touch stays blocked until the failure branch or CloseAction allows it again.
					NoTouchManager.touchPermit = false;
				}

				private void ClickActionUnification( step step_ )
				{
					// The step is stored rather than applied at once; CloseAction copies it into
					// _step after the window closes.
					_next = step_;
					Close( );
				}

				private void ClickActionShut( )
				{
					if( !NoTouchManager.touchPermit )
					{
						return;
					}
					ClickActionUnification( step.kFinish );
				}

				private void Close( )
				{
					WindowManager.close( _kWindowKey );
				}

				private void CloseAction( )
				{
					// Only kFinish ends the sequence. Any other stored step just becomes the next
					// step that openWindow handles.
					if( _next == step.kFinish )
					{
						_sequeEnd = true;
					}
					_step = _next;
					NoTouchManager.touchPermit = true;
				}
			}
		}
	}
}
