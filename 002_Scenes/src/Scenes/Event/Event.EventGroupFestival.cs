/*
 * Runs part of a group-festival event screen: taps on its buttons and story entries, step-by-step
 * screen transitions, choosing the current event song and its jacket, and a repeated check of the
 * song's open status that rewrites countdown labels. Handlers record progress in `_state`: kRator
 * through SetRator, kWindow for a pending window, kBreak, or kNone. The nested window class shows
 * one of three things: the rules, a difficulty choice, or a belt notice. When it closes,
 * WindowCloseAction reads its `isBelt`, `type` and `difficult`. It then either refreshes the
 * screen after a white fade or starts the support move with the chosen song and difficulty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Common.Scroll;
using Common.RapData;
using Common.Data.Server;
using Scenes.Common;
using static LSE;

namespace Scenes.Event
{
	public partial class Event
	{
		private partial class EventGroupFestival : IEvent
		{
			/// <summary>
			/// Holds the event song picked by SetEventMusic and a difficulty detail; init clears
			/// both so a new search starts from null.
			/// </summary>
			private class MusicData
			{
				public MusicData() { }
				public global::Common.Data.Server.Common.SpecialSongListData data { get; set; }
				public global::Common.Data.Server.Common.SpecialSongDifficultyData detail { get; set; }
				public void init()
				{
					data = null;
					detail = null;
				}
			}
			/// <summary>
			/// Keeps the owning screen so a click callback can route back to its ClickAction
			/// overloads; `type` picks the branch in the button overload.
			/// </summary>
			protected class ActionBase
			{
				protected EventGroupFestival _main; public ActionBase(EventGroupFestival main_) { _main = main_; }
				public int type { get; set; }
			}
			/// <summary>
			/// `active` starts true; setting it false makes clicks do nothing without detaching the
			/// handler from the object.
			/// </summary>
			protected class ActionButtonClass : ActionBase { public ActionButtonClass(EventGroupFestival main_) : base(main_) { active = true; } public bool active { get; set; } public void action() { if(active){_main.ClickAction(this);} } }
			/// <summary>
			/// Carries the story index that the click writes into StoryRapData before moving to the
			/// story screen.
			/// </summary>
			protected class ActionViewClass : ActionBase { public ActionViewClass(EventGroupFestival main_) : base(main_) { } public int index { get; set; } public void action() { _main.ClickAction(this); } }

			/// <summary>
			/// Runs the reward panel's move-to-top sequence to its end, then the screen's init
			/// sequence with false, yielding false once per step. Only after both finish does it
			/// hide the reward panel and set kBreak. Each inner enumerator is disposed once it
			/// finishes.
			/// </summary>
			private System.Collections.Generic.IEnumerator<bool> RatorMoveBack()
			{
				IEnumerator<bool> rator = main._reward.ratorMoveTop();
				while( rator.MoveNext() ) { yield return false; }
				rator.Dispose();

				rator = RatorInit( false );
				while( rator.MoveNext() ) { yield return false; }
				rator.Dispose();

				main._reward.isActive = false;
				this._state = state.kBreak;
			}

			/// <summary>
			/// Starts the Out animation and yields once before polling isAllAnmEnd, so the ranking
			/// move waits until every animation has ended.
			/// </summary>
			private System.Collections.Generic.IEnumerator<bool> RatorMoveRanking()
			{
				MgoPlayAnimation("Out");
				yield return false;

				while( main.isAllAnmEnd() == false )
				{
					yield return false;
				}

				// ランキング画面へ移行
				main.SetRanknigData( 1, this._eventData.event_id, this._eventData.event_name );
				main.SetMoveTarget( _kMoveTargetRanking );

				// The screen goes idle here because control passes to the ranking move target.
				this._state = state.kNone;
			}

			/// <summary>
			/// A belt notice closes into a one-second white fade that calls Refresh, with the state
			/// set to idle meanwhile. Otherwise only the kNext (difficulty) window acts: it stores
			/// the current song id and the chosen difficulty, then runs the move-support update as
			/// a sequence. Closing the rules window does nothing here.
			/// </summary>
			private void WindowCloseAction()
			{
				if (this._window.isBelt)
				{
					FadeManager.whiteFadeOut(Refresh, 1.0f);
					this._state = state.kNone;
				}
				else
				{
					switch (this._window.type)
					{
						case EventGroupFestivalWindow.openType.kNext:
							{
								this.main._eventMusicInfo.set(this._musicData.data.song_id, (byte)this._window.difficult);
								this.SetRator(this.main._moveSupport.update());
							}
							break;
					}
				}
			}
			private void ClickAction( ActionViewClass act_ )
			{
				if( this.main.ToggleTouch(true) == false )
				{
					return;
				}

				StoryRapData._selectStoryData = act_.index;
				ResidentCueManager.clickPlay();
				this.main.SetMoveTarget( _kEventStoryName );
			}
			/// <summary>
			/// Rules and next-live open a window through _window.init and kWindow. Ranking and
			/// reward play the click sound and start their sequences. Any other type does nothing,
			/// although ToggleTouch(true) has already been called.
			/// </summary>
			private void ClickAction( ActionButtonClass act_ )
			{
				if( this.main.ToggleTouch(true) == false )
				{
					return;
				}

				switch( act_.type )
				{
					case _kActionIndexRule:
						{
							this._window.init(EventGroupFestivalWindow.openType.kRules);
							this._state = state.kWindow;
						}
						break;
					case _kActionIndexRanking:
						ResidentCueManager.clickPlay();
						this.SetRator( this.RatorMoveRanking() );
						break;
					case _kActionIndexReward:
						ResidentCueManager.clickPlay();
						this.SetRator( this.RatorMoveReward() );
						break;
					case _kActionIndexMoveNext:
						{
							this._window.init(EventGroupFestivalWindow.openType.kNext);
							this._state = state.kWindow;
						}
						break;
				}
			}
			/// <summary>
			/// Each story object gets its own ActionViewClass, so its click carries that object's
			/// index.
			/// </summary>
			private void CraeteEventStoryAction( GameObject obj_, int index_ )
			{
				ActionViewClass act = new ActionViewClass( this ) { index = index_ };
				Util.attachClickEventToObject( obj_, act.action );
			}

			private void MoveSupportCancel()
			{
				this._state = state.kBreak;
			}
			/// <summary>
			/// Reads the song info and difficulty that WindowCloseAction put into _eventMusicInfo,
			/// before switching to the support move.
			/// </summary>
			private void MoveSupportSuccess()
			{
				// セッション保存
				EventRapData.eventMusic = this.main._eventMusicInfo.info;
				EventRapData.eventMusicDifficulty = this.main._eventMusicInfo.detail;
				this.main.SetSupportMove();
				this._state = state.kNone;
			}
			private void DownLoadEndAction()
			{
				this.SetMusicDLIcon( false );
			}

			/// <summary>
			/// Scans the event songs. The first one whose time status is 2 is taken and ends the
			/// scan. Songs with status 3 are ranked by a combined wait value, and the smallest one
			/// is kept; because of the strict &lt; test, the earlier song wins a tie. If no
			/// status-2 song is found, the nearest status-3 song is used, or null if there is none.
			/// </summary>
			private void SetEventMusic()
			{
				this._musicData.init();

				{
					int total = 0;
					int min = int.MaxValue;
					bool isBreak = false;
					global::Common.Data.Server.Common.SpecialSongListData near = null;
					foreach (var song in DataManager.basicInfoData.master.m_song_event.Values)
					{
						TimeManager.eventTime(this._eventData, song, (status_, days_, hour_, minute_) =>
						{
							if( status_ == 2 ) { this._musicData.data = song; }
							else if( status_ == 3 )
							{
								// With days equal, hours weigh 100 against minutes of at most 59,
								// so 1h30 gives 130 and beats 2h05, which gives 205.
								total = days_ * _kWaitLimit + hour_ * 100 + minute_;
								if( total < min ) { near = song; min = total; }
							}
						} );

						if( this._musicData.data != null ) { isBreak = true; break; }
					}
					if( !isBreak ) { this._musicData.data = near; }
				}
			}
			/// <summary>
			/// The jacket name is ConstManager.kJacketName plus the last five characters of the
			/// padded song_name_id, so the padded id must be at least five characters long or
			/// Substring throws. The download icon is shown when ingameMusicFileCheck returns
			/// false. Nothing happens when no song was chosen.
			/// </summary>
			private void SetEventMusicJacket()
			{
				if( this._musicData.data != null )
				{
					// ジャケットサムネイル設定
					string musicId = Util.padUint2Str( this._musicData.data.song_name_id, 1 );
					string jacketName = ConstManager.kJacketName + musicId.Substring( musicId.Length - 5, 5 );
					Util.getChildComp<UITexture>( this._mgoSelectMusic.gameObj, "Ctrl_SelectMusic/Frame/Ctrl_ImgJacket/Img_Jacket" ).mainTexture = ResourceManager.load2( jacketName ).LoadAsset( jacketName, typeof( Texture ) ) as Texture;
					this.SetMusicDLIcon( !ResourceManager.ingameMusicFileCheck( Util.padUint2Str( this._musicData.data.song_name_id, 1 ) ) );
				}
			}
			/// <summary>
			/// The jacket is grayed while the download icon shows; DownLoadEndAction calls this
			/// with false to restore white.
			/// </summary>
			private void SetMusicDLIcon( bool active_ )
			{
				// ダウンロードアイコン
				Util.getChild( this._mgoSelectMusic.gameObj, "Ctrl_SelectMusic/Frame/Music_DL" ).SetActive( active_ );
				Util.getChildComp<UITexture>( this._mgoSelectMusic.gameObj, "Ctrl_SelectMusic/Frame/Ctrl_ImgJacket/Img_Jacket" ).color = active_ ? Color.gray : Color.white;
			}
			/// <summary>
			/// Reloads the event data, then reruns init with the main screen's event-end flag.
			/// </summary>
			private void Refresh()
			{
				this._eventData = this.main.GetEventData<EventGroupFestivalInfoData>(DataManager.basicInfoData.master.m_event_group_fes);
				this.SetRator(RatorInit(main._isEventEnd));
			}
			/// <summary>
			/// On the first call, `_eventMusicStatus` is 0, so the status is only recorded. Later
			/// calls set ret when the status has changed. An unchanged status refreshes which
			/// messages are visible and the countdown text. A changed status skips that refresh
			/// and, after the callback, opens a belt window for the new status and turns off
			/// further updates.
			/// </summary>
			private void UpdateMusicOpen()
			{
				bool ret = false;
				TimeManager.eventTime( this._eventData, this._musicData.data, ( status_, days_, hour_, minute_ ) =>
				{
					if( this._eventMusicStatus == 0 )
					{
						this._eventMusicStatus = status_;
					}
					else
					{
						ret = ( this._eventMusicStatus != status_ );
					}

					this._eventMusicStatus = status_;

					if( ret == false )
					{
						bool goOpenActive = false;
						// kUnionLinkOK always hides the open message. The other statuses start
						// with it allowed, and kTimeCount may take that back.
						bool enableDayParameter = ( status_ == (int)eventStatus.kUnionLinkOK ) ? false : true;
						switch( status_ )
						{
							case (int)eventStatus.kNoEvent: break;
							case (int)eventStatus.kNormal: break;
							case (int)eventStatus.kEventEnd:
							{
								this._stringMusicNotice = this._stringMusicClose;
								this._lblMusicNotice = this._goCloseMessage.GetComponent<UILabel>();
							}
							break;
							case (int)eventStatus.kTimeCount:
							{
								this._stringMusicNotice = this._stringMusicOpen;
								this._lblMusicNotice = Util.getChildComp<UILabel>(this._goOpenMessage,"Label_OpneMessage");
								goOpenActive = true;
								
								// 秒切捨て判定
								if (days_ != (byte)0 || hour_ != (byte)0 || minute_ != (byte)0)
								{
									DateTime now = TimeManager.virtualNowDate();
									DateTime date = now.AddDays(days_);
									if (date.AddHours(hour_).AddMinutes(minute_) >= _eventData.ed_date)
									{
										enableDayParameter = false;
									}
								}
								else
								{
									enableDayParameter = false;
								}
							}
							break;
							case (int)eventStatus.kUnionLinkOK:
							{
								// Marks the whole event as ended, which below hides the live
								// button and shows the end message.
								this.main._isEventEnd = true;
								goOpenActive = true;
							}
							break;
						}

						this._goCloseMessage.SetActive( !goOpenActive );
						if( enableDayParameter )
						{
							this._goOpenMessage.SetActive( goOpenActive );
						}
						else
						{
							this._goOpenMessage.SetActive( false );
						}
						this._goCurtain.SetActive(goOpenActive);
						this._goEventLiveButton.SetActive( !this.main._isEventEnd );
						this._goEventEndMessage.SetActive(this.main._isEventEnd);
					}

					// `_lblMusicNotice` is assigned in this method only in the kEventEnd and
					// kTimeCount branches, so it must already point to a label when text is
					// written.
					if( this.main._isEventEnd == false )
					{
						string sendMessage = string.Empty;
						if( days_ != 0 && ret == false )
						{
							sendMessage = Util.replaceMulti( this._stringMusicNotice, new string[] { Util.padByte2Str( days_, 2 ), StringIchuManager.getString( enStr.System_Day ) } );
						}
						else
						{
							if( ret == false )
							{
								// Minutes are rounded up by one: 0h05 shows 00:06, and 1h59 shows
								// 02:00. After a status change, the label shows 00:00.
								if( minute_ == 59 ) { ++hour_; minute_ = 0; }
								else { ++minute_; }
							}
							else { hour_ = 0; minute_ = 0; }
							string hourLabel = Util.padByte2Str( hour_, 2 ) + ":";
							string minuteLabel = Util.padByte2Str( minute_, 2 );
							sendMessage = Util.replaceMulti( this._stringMusicNotice, new string[] { hourLabel, minuteLabel } );
						}

						this._lblMusicNotice.text = sendMessage;
					}
				} );

				// Touch is unlocked with ToggleTouch(true) before the notice window opens, and
				// `_isEnableUpdate` is cleared so the status is not polled again while it is
				// shown.
				if( ret )
				{
					this.main.ToggleTouch( true );
					this._window.init( this._eventMusicStatus );
					this._state = state.kWindow;
					this._isEnableUpdate = false;
				}
			}
			/// <summary>
			/// The instance flagged isLiveNext_ is also kept in _actLiveNext, the only reference to
			/// it after it is attached.
			/// </summary>
			private void SetButtonAction( int idx_, GameObject obj_, bool isLiveNext_ )
			{
				ActionButtonClass a = new ActionButtonClass(this) { type = idx_ };
				Util.attachClickEventToObject( obj_, a.action );
				if( isLiveNext_ ) { this._actLiveNext = a; }
			}

			/// <summary>
			/// An init overload prepares a step. open() then shows that step's window once, resets
			/// _step to kNone, and returns _sequeEnd. In this class, _sequeEnd is set only by
			/// CloseAction when the next step is kFinish.
			/// </summary>
			private class EventGroupFestivalWindow : EventWindowCommon
			{
				private const string _kWindowKey = "EventGroupFestival";

				public enum openType
				{
					kRules,
					kNext,
				}
				private enum step
				{
					kNone,
					kRules,
					kNext,
					kBelt,
					kFinish,
				}

				public bool isBelt { get; private set; }
				public openType type { get; private set; }
				public int difficult { get; private set; }
				/// <summary>
				/// Maps window button 1 to the shut handler; it is passed to both the rules and
				/// difficulty windows.
				/// </summary>
				private Dictionary<int, Action> _dicShut;
				private windowBodyData _wbdDifficultySelect;
				private string[] _lpList;
				private step _step;
				private step _next;
				private string _beltTxt;

				public EventGroupFestivalWindow() : base( _kWindowKey )
				{
					this._wbdDifficultySelect = new windowBodyData( enStr.Event_Event_Festa_WindowTitle_01, "Event_LinkWinM_Difficulty" );
					this._dicShut = new Dictionary<int, Action>();
					this._dicShut.Add(1, this.ClickActionShut);
				}

				/// <summary>
				/// Fills four need_lp strings for difficulties 1 to 4 of the given song, in the
				/// same order as the Easy to Expert button indices, to fill the difficulty label.
				/// </summary>
				public void setLpList( ushort id_ )
				{
					int[] diffList = new int[] { 1, 2, 3, 4 };

					this._lpList = new string[diffList.Length];
					for( int i = 0; i < diffList.Length; i++ )
					{
						this._lpList[i] = Util.padUShort2Str( DataManager.basicInfoData.master.m_song_difficulty_event[Util.padUShort2Str(id_,1)][Util.padInt2Str(diffList[i],1)].need_lp, 1 );
					}
				}

				public void init( openType type_ )
				{
					switch( type_ )
					{
						case openType.kRules: this._step = step.kRules; break;
						case openType.kNext: this._step = step.kNext; break;
					}

					this.difficult = 0;
					this.isBelt = false;
					this.type = type_;
					base.init();
				}

				/// <summary>
				/// A status other than the three handled leaves `_beltTxt` null.
				/// </summary>
				public void init(int status_)
				{
					string beltStr = null;
					switch (status_)
					{
						case (int)eventStatus.kEventEnd:
							beltStr = StringIchuManager.getString(enStr.Event_Event_Festa005);
							break;
						case (int)eventStatus.kTimeCount:
							beltStr = StringIchuManager.getString(enStr.Event_Event_Festa006);
							break;
						case (int)eventStatus.kUnionLinkOK:
							beltStr = StringIchuManager.getString(enStr.Event_Event_Festa008);
							break;
					}

					this._beltTxt = beltStr;
					this._step = step.kBelt;
					this.isBelt = true;
					base.init();
				}

				public override bool open()
				{
					switch( this._step )
					{
						case step.kRules:
						{
							this.OpenRulesWindow( this._dicShut, this.CloseAction );
						}
						break;
						case step.kBelt:
						{
							WindowManager.beltOpen( _kWindowKey, WindowManager.beltWindowType.kMedium, WindowManager.textType.kBeltMedium, this._beltTxt, this.BeltCloseAction );
						}
						break;
						case step.kNext:
						{
							WindowManager.boxOpenId11( _kWindowKey, this._wbdDifficultySelect.title, this._wbdDifficultySelect.pref, WindowManager.scrollType.kScroll01clippingNone, this._dicShut, this.CloseAction );

							GameObject obj = WindowManager.bodyObject( _kWindowKey );
							// Each difficulty button gets its own ButtonAction: Easy 1, Normal 2,
							// Hard 3, Expert 4.
							Action<string, int> act = ( key_, index_ ) => { Util.attachClickEventToObject( Util.getChild( obj, "Ctrl_Btn/" + key_ ), ( new ButtonAction( this, index_ ) ).action ); };
							act( "Btn_Easy", 1 );
							act( "Btn_Normal", 2 );
							act( "Btn_Hard", 3 );
							act( "Btn_Expert", 4 );

							Util.getChildComp<UILabel>( obj, "Label_SelectDifficulty" ).text = Util.replaceMulti( StringIchuManager.getString( enStr.Event_Event_Festa_Window_01 ), this._lpList );
						}
						break;
					}

				  // Resetting to kNone means later calls only return the end flag, without opening
				  // the window again.
				  this._step = step.kNone;
					return this._sequeEnd;
				}

				private void ClickActionShut()
				{
					if( NoTouchManager.touchPermit == false ) { return; }
					this.ClickActionUnification( step.kFinish );
				}

				private void ClickActionUnification( step step_ )
				{
					this._next = step_;
					this.Close();
				}

				/// <summary>
				/// Moves to whatever step the click chose; a kFinish choice ends the sequence so
				/// open() returns true.
				/// </summary>
				private void CloseAction()
				{
					if( this._next == step.kFinish ) { this._sequeEnd = true; }
					NoTouchManager.touchPermit = true;
					this._step = this._next;
				}

				private class ButtonAction
				{
					public int index { get; private set; }
					public EventGroupFestivalWindow _main;
					public ButtonAction( EventGroupFestivalWindow main_, int index_ ) { this._main = main_; this.index = index_; }
					public void action()
					{
						this._main.ClickAction( this );
					}
				}
				/// <summary>
				/// Sets isEnter and the difficulty before closing; both the shut button and a
				/// difficulty button close with kFinish.
				/// </summary>
				private void ClickAction( ButtonAction act_ )
				{
					if( NoTouchManager.touchPermit == false ) { return; }

					ResidentCueManager.clickPlay();
					this.isEnter = true;
					this.difficult = act_.index;
					this.ClickActionUnification( step.kFinish );
				}
			}

			private enum state
			{
				kNone,
				kRator,
				kWindow,
				kBreak,
			}
		}
	}
}
