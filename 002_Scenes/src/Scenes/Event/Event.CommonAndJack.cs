/*
 * Nested helpers of the Event scene that load event banners, run step-driven popup windows, fetch
 * the jack event's data, check a live can start, handle server errors and track jack seals. Most
 * long-running work is an IEnumerator that the owner advances once per frame: the banner loader,
 * the server fetchers and the pre-live check all yield while NetworkManager reports activity or a
 * window is still open. The window classes share one pattern: init picks a step, open shows the
 * window once and then returns _sequeEnd, button handlers set _next and close the window, and
 * CloseAction moves _next into _step and ends the sequence. Callers therefore poll open() until it
 * returns true, then read isEnter or actIndex to learn the choice.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using PrideRia;

using Common.Data;
using Common.Network;
using Common.Network.Request;
using Common.Data.Server;

using Scenes.Common;

namespace Scenes.Event
{
	public partial class Event : Scenes.Menu.SubMenuCommon
	{
		/// <summary>
		/// Downloads one banner image into a UITexture; the owner calls init, then update every
		/// frame, and uses resume(false) to pause and cut the connection.
		/// </summary>
		private class EventStoryBannerReadManager
		{
			private string _url;
			private UITexture _tex;

			private IEnumerator<bool> _rator;

			private bool _disconnect;
			private bool _resume;

			public bool isEnable
			{
				get;
				private set;
			}

			public EventStoryBannerReadManager( string id_ )
			{
				// An id of "0" disables the loader: init then creates no coroutine, so update does
				// nothing and the resource banner stays on screen.
				isEnable	= ( id_ != "0" );

				_rator	= null;
			}

			public void init( string url_, GameObject obj_ )
			{
				_url	= url_;
				_tex	= Util.getChildComp<UITexture>( obj_, "Ctrl_BannerPanel/Img_Banner" );

				// The resource banner is set first, so something is shown while the download runs,
				// when it fails, or when the loader is disabled.
				_tex.mainTexture	= (Texture)ResourceManager.load( "Data/Img/Banner01/Banner01_00_000" );

				// Starting unpaused lets the first MoveNext begin the download at once instead of
				// waiting in the pause loop.
				_resume	= true;

				if( isEnable )
				{
					_rator	= RatorUpdate();
				}
			}

			/// <summary>
			/// Waits while paused, requests the image, then yields false until the network is idle;
			/// if resume(false) arrived meanwhile, the do-while loops back and waits, then requests
			/// again. Example: resume(false) mid-download disconnects, the loop sees !_resume and
			/// parks; resume(true) later triggers a fresh request.
			/// </summary>
			private IEnumerator<bool> RatorUpdate()
			{
				Action<WWW> act		= ( WWW www_ )=>
																{
																	// A response that lands after disconnect() is
																	// ignored, so a cancelled download cannot replace
																	// the texture.
																	if( !_disconnect )
																	{
																		_tex.mainTexture	= www_.texture;
																	}
																};
				// Download errors are swallowed; the resource banner simply remains.
				Action<ErrorObject> error	= ( ErrorObject obj_ )=>	{	};

				do
				{
					while( !_resume )
					{
						yield return false;
					}

					NetworkManager.textureUrlDownLoad( RequestBase.urlHead() + "/" + _url, act, error );

					// This waits on NetworkManager's global activity flag, so any other active
					// request also keeps the coroutine waiting.
					while( NetworkManager.isNetworkActive() )
					{
						yield return false;
					}
				}
				while( !_resume );

				yield break;
			}

			public void disconnect()
			{
				_disconnect	= true;

				NetworkManager.forceDisConnect();
			}

			public void resume( bool val_ )
			{
				// Passing true clears _disconnect so the next download's callback may apply its
				// texture again.
				_resume	= val_;

				if( !val_ )
				{
					disconnect();
				}
				else
				{
					_disconnect	= false;
				}
			}

			public void update()
			{
				// Each call advances the coroutine one step; once it finishes it is disposed and
				// nulled so later calls are no-ops.
				if( _rator != null )
				{
					if( !_rator.MoveNext() )
					{
						_rator.Dispose();

						_rator	= null;
					}
				}
			}
		}

		#region windowクラス
		/// <summary>
		/// Base for popup windows identified by _winKey; subclasses choose a step in init and poll
		/// open() until the flow reports it has ended.
		/// </summary>
		private class EventWindowCommon
		{
			/// <summary>
			/// Window content: the three constructors give title plus prefab, prefab alone, or
			/// title plus body text; prefabs load from _kResourcePath followed by the file name.
			/// </summary>
			protected struct windowBodyData
			{
				public string		title;
				public string		body;
				public GameObject	pref;

				public windowBodyData( LSE.enStr title_, string file_ )
				{
					title	= StringIchuManager.getString( title_ );
					pref	= ResourceManager.load<GameObject>( _kResourcePath + file_ );
					body	= string.Empty;
				}

				public windowBodyData( string file_ )
				{
					title	= string.Empty;
					pref	= ResourceManager.load<GameObject>( _kResourcePath + file_ );
					body	= string.Empty;
				}

				public windowBodyData( LSE.enStr title_, LSE.enStr body_ )
				{
					title	= StringIchuManager.getString( title_ );
					pref	= null;
					body	= StringIchuManager.getString( body_ );
				}
			}

			public bool isEnter
			{
				get;
				set;
			}

			public string url
			{
				get;
				set;
			}

			/// <summary>
			/// Becomes true when the window flow has ended; open() returns it to the polling
			/// caller.
			/// </summary>
			protected bool _sequeEnd;

			private string _winKey;
			private string _eventTitle;

			protected windowBodyData _wbdDiscShortage	= new windowBodyData( LSE.enStr.Event_Event_Sign_WindowTitle_09, LSE.enStr.Event_Event_Tour_Window_06 );

			public EventWindowCommon( string key_ )
			{
				_winKey		= key_;
				_eventTitle	= StringIchuManager.getString( LSE.enStr.Event_Event_WindowTitle_01 );
			}

			/// <summary>
			/// Must run before each reuse, since a leftover _sequeEnd of true would make the next
			/// open() report an ended flow at once.
			/// </summary>
			public virtual void init()
			{
				isEnter		= false;
				_sequeEnd	= false;
			}

			public virtual bool open()
			{
				// Opens nothing and reports the flow as unfinished.
				return( false );
			}

			protected void OpenRulesWindow( Dictionary<int, Action> shut_, Action close_ )
			{
				WindowManager.boxOpenId21( _winKey, _eventTitle, string.Empty, WindowManager.scrollType.kScroll02, shut_, close_, null, url );
			}

			/// <summary>
			/// An empty or null key_ falls back to this window's key; the body's replacement slot
			/// is filled with 0 as formatted by Util.padUShort2Str.
			/// </summary>
			protected void OpenDiscShortageWindow( Dictionary<int, Action> action_, Action clolse_, string key_ = null )
			{
				if( string.IsNullOrEmpty( key_ ) )
				{
					key_	= _winKey;
				}

				WindowManager.boxOpenId12( key_, _wbdDiscShortage.title, Util.replaceMulti( _wbdDiscShortage.body,
																new string[1]{Util.padUShort2Str( 0, 1 )} ), WindowManager.scrollType.kScroll01clippingNone, action_, clolse_ );
			}

			protected void Close()
			{
				WindowManager.close( _winKey );
			}
			protected void Close( string key_ )
			{
				WindowManager.close( key_ );
			}

			/// <summary>
			/// Marks the flow as both entered and ended in one call.
			/// </summary>
			protected void BeltCloseAction()
			{
				isEnter		= true;
				_sequeEnd	= true;
			}

			/// <summary>
			/// Binds the four difficulty buttons, in Easy, Normal, Hard, Expert order, to func_(0)
			/// through func_(3); in tour mode the tour label is shown and the select label hidden,
			/// otherwise the select label shows text_.
			/// </summary>
			protected void SetDifficultyWindow( bool isTour_, System.Func<int, EventDelegate.Callback> func_, string text_ = "" )
			{
				GameObject obj	= WindowManager.bodyObject( _winKey );

				string[] kTourNames	= new string[]{"Btn_Easy", "Btn_Normal", "Btn_Hard", "Btn_Expert"};

				for( int i = 0; i < kTourNames.Length; i++ )
				{
					Util.attachClickEventToObject( Util.getChild( obj, "Ctrl_Btn/" + kTourNames[i] ), func_( i ) );
				}

				UILabel label	= Util.getChildComp<UILabel>( obj, "Label_SelectDifficulty" );
				if( !isTour_ )
				{
					label.text	= text_;
				}

				label.gameObject.SetActive( !isTour_ );

				Util.getChild( obj, "LabelS_TourSelect" ).SetActive( isTour_ );
			}
		}
		#endregion

		#region ジャック
		private partial class EventJack : IEvent
		{
		#region window

			/// <summary>
			/// Jack window for either the rules or the friend-point cost choice; a button click
			/// sets _next to kFinish and closes, and CloseAction then ends the sequence so the next
			/// open() returns true.
			/// </summary>
			private class EventJackWindow : EventWindowCommon
			{
				private const string _kWindowKey	= "EventJack";

				private enum step
				{
					kNone			= 0,
					kRules,
					kConsume,
					kFinish,
				}

				public enum openType
				{
					kRules = 0,
					kConsume,
				}

				/// <summary>
				/// Wraps one choice button with its index; an inactive button is drawn with color
				/// index 1 and ignores clicks.
				/// </summary>
				private class ButtonActionClass
				{
				#region 変数
					private EventJackWindow _main;

					private WidgetColorContainerMaster _widget;

					private bool _active	= false;
				#endregion
				#region プロパティ
					public int index
					{
						get;
						private set;
					}
				#endregion

					public ButtonActionClass( EventJackWindow main_, GameObject obj_, int index_ )
					{
				#region 変数
						_main	= main_;

						index	= index_;

						_widget	= obj_.GetComponent<WidgetColorContainerMaster>();
				#endregion
					}

					public void active( bool val_ )
					{
						_active	= val_;

						if( _widget != null )
						{
							_widget.ApplyColorIndex	= ( _active ) ? 0 : 1;
						}
					}

					public void action()
					{
						if( _active )
						{
							_main.ClickAction( this );
						}
					}
				}

				/// <summary>
				/// Key 1 maps the window's close button to ClickActionShut when handed to
				/// WindowManager.
				/// </summary>
				private Dictionary<int, Action>	_dicShut;

				private windowBodyData	_wbdDifficultySelect;
				private windowBodyData	_wbdConsumeSelect;

				private step	_step	= step.kNone;
				private step	_next	= step.kNone;

		#region プロパティ
				public openType type
				{
					get;
					private set;
				}

				/// <summary>
				/// Write-only; it must be set before open() in consume mode, because the
				/// friend-point cost is looked up from it.
				/// </summary>
				public byte difficulty
				{
					private get;
					set;
				}
				
				public int actIndex
				{
					get;
					private set;
				}

				public string ptRate
				{
					get;
					private set;
				}
		#endregion

				public EventJackWindow() : base( _kWindowKey )
				{
					_wbdConsumeSelect	= new windowBodyData( LSE.enStr.Event_Event_Jack_WindowTitle_20, "Event_LinkWinM_JCPtSelect" );

					_dicShut	= new Dictionary<int, Action>();
					_dicShut.Add( 1, ClickActionShut );

					// The point-rate text is computed once, when the window object is built.
					ptRate		= getJackFriendPtRateString();
				}

				public void init( openType type_ )
				{
					switch( type_ )
					{
						case	openType.kRules:	_step	= step.kRules;		break;
						case	openType.kConsume:	_step	= step.kConsume;	break;
					}

					type	= type_;

					base.init();
				}

				public override bool open ()
				{
					switch( _step )
					{
						case	step.kRules:	OpenRulesWindow( _dicShut, CloseAction );	break;

						case	step.kConsume:
							WindowManager.boxOpenId11( _kWindowKey, _wbdConsumeSelect.title, _wbdConsumeSelect.pref, WindowManager.scrollType.kScroll02clippingNone, _dicShut, CloseAction );

							GameObject body	= WindowManager.bodyObject( _kWindowKey );

							// Cost is compared with the user's friend points. Example: need 300
							// and friend_point 250 give notEnough true, so Label_Text5 takes color
							// index 1 and button index 0 is disabled.
							uint need	= getJackConsumeFriendPt( difficulty );

							string text	= Util.padUint2Str( need, 1 );

							Util.setUILabelTextFromString( body, "Label_Text1", Util.replaceMulti( StringIchuManager.getString( LSE.enStr.Event_Event_Jack_Window_20_1 ), new string[]{ text } ) );

							Util.setUILabelTextFromString( body, "Label_Text3", Util.replaceMulti( StringIchuManager.getString( LSE.enStr.Event_Event_Jack_Window_20_3 ), new string[]{ ptRate } ) );

							GameObject obj	= Util.getChild( body, "Label_Text5" );
							Util.setUILabelTextFromString( obj, Util.replaceMulti( StringIchuManager.getString( LSE.enStr.System_GetItem_Unit1 ), new string[]{ Util.padUint2Str( DataManager.basicInfoData.user.u_status.friend_point, 1 ) } ) );

							bool notEnough	= ( DataManager.basicInfoData.user.u_status.friend_point < need );

							if( notEnough )
							{
								obj.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex	= 1;
							}

							Action<string, int, bool> act	= ( path_, index_, active_ )=>
							{
								GameObject obj2		= Util.getChild( body, path_ );
								ButtonActionClass dat	= new ButtonActionClass( this, obj2, index_ );
								dat.active( active_ );

								Util.attachClickEventToObject( obj2, dat.action );
							};

							// Button index 0 is enabled only with enough points, index 1 always;
							// ClickAction stores the index in actIndex for the caller.
							act( _kBtnNameRules, 0, !notEnough );
							act( _kBtnNameRanking, 1, true );

							break;
					}

					// Clearing the step keeps repeated polling calls from reopening the window;
					// the return stays false until CloseAction sets _sequeEnd.
					_step	= step.kNone;

					return( _sequeEnd );
				}

				/// <summary>
				/// A choice records its index and sets isEnter before finishing, which is how
				/// callers tell a choice from a plain close.
				/// </summary>
				private void ClickAction( ButtonActionClass act_ )
				{
					ResidentCueManager.clickPlay();

					actIndex	= act_.index;

					isEnter	= true;

					ClickActionUnification( step.kFinish );
				}

				/// <summary>
				/// Finishes without setting isEnter, so the caller sees the window as cancelled.
				/// </summary>
				private void ClickActionShut()
				{
					ResidentCueManager.clickPlay();
					ClickActionUnification( step.kFinish );
				}

				private void ClickActionUnification( step step_ )
				{
					_next	= step_;
					Close();
				}

				/// <summary>
				/// WindowManager close callback: re-enables touch input and moves to _next; if no
				/// handler set _next, _step becomes kNone and _sequeEnd stays false.
				/// </summary>
				private void CloseAction()
				{
					if( _next == step.kFinish )
					{
						_sequeEnd	= true;
					}

					NoTouchManager.touchPermit	= true;

					_step	= _next;
				}
			}
		#endregion
		#region server
			/// <summary>
			/// Fetches jack event data for val.set.eventId; init(kGetData) stores the fetch
			/// coroutine in _ratorSubmit for the owner to step.
			/// </summary>
			private class EventJackServer : EventServerCommon
			{
				public class DataClass
				{
					public class Get
					{
						public List<EventJackInGameInfoData> data
						{
							get;
							set;
						}
						public List<EventJackLogInfoData> log
						{
							get;
							set;
						}

						public uint totalDefat
						{
							get;
							set;
						}

						public Get()
						{
							data	= new List<EventJackInGameInfoData>();
							log		= new List<EventJackLogInfoData>();
						}

						/// <summary>
						/// Clears both lists; totalDefat is not cleared but is overwritten on each
						/// successful fetch.
						/// </summary>
						public void reset()
						{
							data.Clear();
							log.Clear();
						}
					}

					public class Set
					{
						public ushort eventId
						{
							get;
							set;
						}
					}

				#region プロパティ
					public Get @get
					{
						get;
						private set;
					}

					public Set @set
					{
						get;
						private set;
					}
				#endregion

					public DataClass()
					{
						@get	= new Get();
						@set	= new Set();
					}
				}
				
				public enum eType
				{
					kGetData = 0,
				}

				public DataClass val
				{
					get;
					private set;
				}

				public EventJackServer()
				{
					val	= new DataClass();
				}

				public void init( eType type_ )
				{
					base.init();

					switch( type_ )
					{
						case	eType.kGetData:
							_ratorSubmit	= RatorGetData();
							break;
					}
				}

				/// <summary>
				/// Shows the connecting indicator, sends the request, yields kWait while the
				/// network is busy, hides the indicator and yields the result; res stays kFaild
				/// unless the success callback ran.
				/// </summary>
				private IEnumerator<response> RatorGetData()
				{
					LoadingCtlManager.connectingDraw( true );

					response res		= response.kFaild;

					jackEventInfoRequest data	= new jackEventInfoRequest( val.set.eventId );

					Action<EventJackData>	act	= ( success_ )=> {
						val.get.reset();
						// Entries are sorted by seq ascending; the log is sorted by up_date
						// descending.
						val.get.data.AddRange( success_.info.list.Values.OrderBy( re=>re.seq ).ToList() );
						val.get.log.AddRange( success_.log.list.Values.OrderByDescending( re=>re.up_date ).ToList() );
						val.get.totalDefat	= success_.info.total_defeat_count;

						res		= response.kSuccess;
						success	= true;
					};

					NetworkManager.jackEventDataAccess( data, act, RequestErrorHandleAction );

					while( NetworkManager.isNetworkActive() )
					{
						yield return response.kWait;
					}

					LoadingCtlManager.connectingDraw( false );

					yield return res;
				}
			}
		#endregion

			private enum state
			{
				kNone = 0,

				kRator,
				kSubmit,

				kWindow,

				kBreak
			}

			private enum viewType
			{
				kDefault	= 0,
				kLog,
				kNoData,
			}

			#region local class
			private partial class EventJackPanelData
			{
				/// <summary>
				/// Fills the panel's display strings. For a nonzero day count, times holds the days
				/// and label the days caption; otherwise times stays empty and label holds hh:mm.
				/// Non-history times are rounded up one minute: 1h59m shows 02:00 and 0h10m shows
				/// 00:11.
				/// </summary>
				private void Create( string playerName_, int diffculty_, ushort songId_, ushort cardId_, DateTime startTime_, bool history_ )
				{
					playerName		= playerName_;
					diffcultyName	= Util.getDiffcultyName( diffculty_ );
					musicName		= StringIchuManager.getString( DataManager.songInfo( songId_ ).song_name_id );

					string times	= string.Empty;
					string label	= string.Empty;
					Action<uint, uint, uint> action	= ( days_, hour_, minute_ )=>
																						{
																							if( days_ != 0 )
																							{
																								times	= Util.padUint2Str( days_, 1 );
																								label	= _lblDays;
																							}
																							else
																							{
																								if( !history_ )
																								{
																									if( minute_ == 59 )
																									{
																										hour_ ++;
																										minute_	= 0;
																									}
																									else
																									{
																										minute_ ++;
																									}
																								}
																								
																								var sb = new System.Text.StringBuilder();
																								sb.Append( Util.padUint2Str( hour_, 2 ) + ":" );
																								sb.Append( Util.padUint2Str( minute_, 2 ) );
																								label		= sb.ToString();
																							}
																						};
					// History entries measure elapsed time from startTime_ up to _baseTime; others
					// measure time remaining from _baseTime until startTime_.
					if( history_ )
					{
						TimeManager.calcDiffDate( _baseTime, startTime_, action );
					}
					else
					{
						TimeManager.calcDiffFutureDate( _baseTime, startTime_, action );
					}

					this.times		= times;
					this.label		= label;

					cardId			= cardId_;
				}
			}
			#endregion
			#region 非表示ジャック情報
			/// <summary>
			/// Download flag paired with an int-keyed map of GameObjects; clear() resets both.
			/// </summary>
			private class EventJackDownLoadInfo
			{
				public bool isDownLoad
				{
					get;
					private set;
				}

				public Dictionary<int, GameObject> list
				{
					get;
					set;
				}

				public EventJackDownLoadInfo( bool val_ )
				{
					isDownLoad	= val_;
					list		= new Dictionary<int, GameObject>();
				}

				public void clear()
				{
					isDownLoad	= false;
					list.Clear();
				}
			}
			#endregion

			// クリックアクション
			protected class ActionBase
			{
				protected EventJack	_main;
				public ActionBase( EventJack main_ )
				{
					_main	= main_;
				}

				public int type
				{
					get;
					set;
				}
			}
			/// <summary>
			/// Button wrapper that starts active; while inactive it is drawn with color index 1 and
			/// its clicks are dropped.
			/// </summary>
			protected class ActionButtonClass : ActionBase
			{
				private WidgetColorContainerMaster	_wiget;

				bool	_active	= false;

				public ActionButtonClass( EventJack main_, GameObject obj_ ) : base( main_ )
				{
					_wiget	= obj_.GetComponent<WidgetColorContainerMaster>();
					active( true );
				}

				public void active( bool val_ )
				{
					_active	= val_;

					if( _wiget != null )
					{
						_wiget.ApplyColorIndex	= val_ ? 0 : 1;
					}
				}

				public void action()
				{
					if( _active )
					{
						_main.ClickAction( this );
					}
				}
			}
			/// <summary>
			/// Clicks always forward to EventJack together with the stored index.
			/// </summary>
			protected class ActionViewClass : ActionBase
			{
				public int index
				{
					get;
					set;
				}

				public ActionViewClass( EventJack main_ ) : base( main_ )
				{

				}

				public void action()
				{
					_main.ClickAction( this );
				}
			}
		}
		#endregion

		#region サブ
		/// <summary>
		/// Checks that a live can start, covering card space, LP and the song file, and then
		/// invokes success or cancel.
		/// </summary>
		private class EventMoveSupport
		{
		#region window
			public enum consumeType
			{
				kDefault = 0,

				kLpHalf,

				kFriendPt,
			}

			/// <summary>
			/// LP-shortage yes/no dialog; keys 8 and 16 map the yes and close buttons.
			/// </summary>
			private class EventMoveSupportWindow : EventWindowCommon
			{
				private const string _kWindowKey	= "MoveSupport";

				private enum step
				{
					kNone	= 0,
					kLp,
					kFinish,
				}

				public enum openType
				{
					kLp = 0,
				}

				private windowBodyData	_wbdLpShortage;

				private Dictionary<int, Action>	_dicYesNo;

				private step	_step	= step.kNone;
				private step	_next	= step.kNone;

				public EventMoveSupportWindow() : base( _kWindowKey )
				{
					_wbdLpShortage		= new windowBodyData( LSE.enStr.Live_Live_NoneLP_WindowTitel, LSE.enStr.Live_Live_NoneLP_Window );

					_dicYesNo = new Dictionary<int, Action>();
					_dicYesNo.Add( 8, ClickActionYes );
					_dicYesNo.Add( 16, ClickActionShut );
				}

				public void init( openType type_ )
				{
					base.init();

					switch( type_ )
					{
						case	openType.kLp:	_step	= step.kLp;		break;
					}
				}

				public bool open()
				{
					switch( _step )
					{
						case	step.kLp:	WindowManager.boxOpenId12( _kWindowKey, _wbdLpShortage.title, _wbdLpShortage.body, WindowManager.scrollType.kScroll01clippingNone, _dicYesNo, CloseAction );	break;
					}

					_step	= step.kNone;

					return( _sequeEnd );
				}

				private void ClickActionYes()
				{
					isEnter	= true;

					ClickActionUnification( step.kFinish );
				}

				private void ClickActionShut()
				{
					ClickActionUnification( step.kFinish );
				}

				private void ClickActionUnification( step step_ )
				{
					_next	= step_;
					Close();
				}

				private void CloseAction()
				{
					if( _next == step.kFinish )
					{
						_sequeEnd	= true;
					}

					_step	= _next;
				}
			}
		#endregion

			private Event						_main;

			private EventMusincData				_data;

			private EventMoveSupportWindow		_window	= new EventMoveSupportWindow();

			public Action cancel
			{
				get;
				set;
			}

			public Action success
			{
				get;
				set;
			}

			public Action donwloadEnd
			{
				get;
				set;
			}

			public consumeType	type
			{
				get;
				set;
			}

			public bool isPlaySe
			{
				get;
				private set;
			}

			public EventMoveSupport( Event main_, EventMusincData data_ )
			{
				_main	= main_;
				_data	= data_;

				type	= consumeType.kDefault;
			}

			/// <summary>
			/// Coroutine yielding false while waiting. With a full card box it shows that window
			/// and then yields false forever, never finishing. On LP shortage it runs the dialog,
			/// opens LP recovery after yes, and then calls cancel either way. Otherwise it checks
			/// the song file, offers a download if missing, and calls success or cancel.
			/// </summary>
			public IEnumerator<bool> update()
			{
				bool isEnd		= false;

				//カード空き	不足	ウインドウ表示	終了
				if( DataManager.userData.u_card.Count >= DataManager.userCardMax() )
				{
					_main.CallHaveFullWindow();

					while( true )
					{
						yield return false;
					}
				}

				//スタミナ	不足	スタミナ不足ウインドウ表示
				if( IsNotEnough() )
				{
					_window.init( EventMoveSupportWindow.openType.kLp );

					while( !_window.open() )
					{
						yield return false;
					}

					//決定(スタミナ不足ウインドウ)	スタミナ回復	終了
					if( _window.isEnter )
					{
						Action act	= ()=>{
							isEnd	= true;
						};

						_main.menuCommon.lpWindowOpen( act );

						while( !isEnd )
						{
							yield return false;
						}
					}

					// Called even after LP recovery, so the caller must start the check again to
					// proceed.
					cancel();

					yield break;
				}

				//楽曲データがない	ダウンロードウインドウ表示
				//楽曲データがある	モーダルなし	次の画面へ
				bool isNeed	= !ResourceManager.ingameMusicFileCheck( Util.padUint2Str( _data.info.song_name_id, 1 ) );
				isPlaySe	= false;
				if( isNeed )
				{
					bool isLoad		= false;

					Action<bool>	act	= ( val_ )=>{
						isLoad	= val_;

						isEnd	= true;
					};

					ResourceManager.openIngameMusicDownloadWindow( _data.info.song_name_id, act, null, false );

					while( !isEnd )
					{
						yield return false;
					}

					//決定(ダウンロードウインドウ)	楽曲ロード	次の画面へ
					if( isLoad )
					{
						// donwloadEnd is optional; success and cancel are invoked without a null
						// check, so both must be set before update runs.
						if( donwloadEnd != null )
						{
							donwloadEnd();
						}

						success();
					}
					//キャンセル(ダウンロードウインドウ)	終了
					else
					{
						cancel();
					}
				}
				else
				{
					// isPlaySe is true only when no download was needed.
					isPlaySe	= true;
					success();
				}

				yield break;
			}

			/// <summary>
			/// Only kDefault and kLpHalf compare LP; kFriendPt never counts as short here.
			/// </summary>
			private bool IsNotEnough()
			{
				bool unenogh	= false;

				switch( type )
				{
					case	consumeType.kDefault:
						unenogh	= ( DataManager.userStatus.lp < _data.detail.need_lp );
						break;

					case	consumeType.kLpHalf:
						unenogh	= ( DataManager.userStatus.lp < Util.lpHalf( _data.detail.need_lp ) );
						break;
				}

				return( unenogh );
			}
		}
		#endregion

		/// <summary>
		/// Base for submit coroutines: _ratorSubmit yields response values, and success, isAbort
		/// and bannerTexture report the outcome.
		/// </summary>
		private class EventCommonSubmitServer
		{
			protected enum response
			{
				kFaild,
				kSuccess,
				kWait,
			}
			protected bool _seqEnd;
			protected IEnumerator<response>	_ratorSubmit;

			public bool success
			{
				get;
				protected set;
			}

			public bool isAbort
			{
				get;
				set;
			}

			public string imgUrl
			{
				get;
				set;
			}

			public Texture2D bannerTexture
			{
				get;
				protected set;
			}

			public EventCommonSubmitServer()
			{
			}

			public virtual void init()
			{
				_seqEnd			= false;
				_ratorSubmit	= null;
				success			= false;
				isAbort			= false;
				bannerTexture	= null;
				_fdis			= false;

				// Resetting also forces any connection still open to drop before a new request
				// starts.
				NetworkManager.forceDisConnect();
			}

			/// <summary>
			/// Error type 551 opens an error window whose close callback aborts and ends the
			/// network session. Otherwise errorAction 1 aborts and ends, 2 retries the request, and
			/// any other value just ends the session.
			/// </summary>
			protected void RequestErrorHandleAction( ErrorObject e_ )
			{
				Action closeAction = null;
				if( e_.errorType == 551 )
				{
					ErrorManager.openErrorWindow( e_, null, null, null,
						() =>
						{
							isAbort	= true;
							NetworkManager.end();
						}
					);
					return;
				}

				switch ( ErrorManager.errorAction( e_ ) )
				{
				case 1:
					closeAction = () =>
								{
									isAbort	= true;
									NetworkManager.end();
								};
					break;
				case 2:
					closeAction = () =>
								{
									NetworkManager.retryIdentity();
								};
					break;
				default:
					closeAction = () =>
								{
									NetworkManager.end();
								};
					break;
				}

				ErrorManager.openErrorWindow( e_, closeAction, null, null );
			}

			/// <summary>
			/// Downloads imgUrl into bannerTexture; the texture is kept only if
			/// BannerForceDisconnect has not been called, and an error leaves the result as kFaild.
			/// </summary>
			protected IEnumerator<response> GetEventStoryTexture()
			{
				response res		= response.kFaild;

				NetworkManager.textureUrlDownLoad( RequestBase.urlHead() + "/" + imgUrl,
					( WWW success_ )=>{
						if( !_fdis )
						{
							bannerTexture	= success_.texture;
							res				= response.kSuccess;
						}
					},
					( ErrorObject error_ )=>{
					}
				);

				while( NetworkManager.isNetworkActive() )
				{
					yield return response.kWait;
				}

				yield return res;
			}

			protected bool _fdis;
			public bool isFdis { get { return( _fdis ); }}

			protected void BannerForceDisconnect()
			{
				_fdis	= true;
			}
		}

		private class EventServerCommon : ServerConnectingBase
		{
		}

		#region その他クラス
		public partial class EventJackSealManager
		{
			// field field field
			#region staticField
			private static EventJackSealManager	_instance	= null;
			#endregion

			#region field
			/// <summary>
			/// Window and server helpers, each built with a reference back to this manager.
			/// </summary>
			private EventJackSealWindow	_window;
			private EventJackSealServer	_sever;

			private int		_sealCount;
			private bool	_isSealReset;

			private Action	_success;
			private Action	_abort;
			private Action	_cancel;
			private Action	_moveShop;

			public const string kJackSealObjectName	= "Event_JCSeal";
			public const string kJackAtlasName		= "Event_Jc";

			private type					_type;

			private Animator				_rAnim		= null;

			private bool					_isAdd		= false;
			private bool					_isStart	= false;
			private bool					_play		= false;

			private const int				_kSealLevelBorder			= 10;
			private const string			_kLevelStringKey1			= "1";
			private const string			_kLevelStringKey2			= "2";
			private const string			_kCtrlPanelName				= "Ctrl_BossGaugePanel";
			private levelStagingState		_levelStagingState			= levelStagingState.kNone;
			#endregion

			public static bool isResult
			{
				get;
				set;
			}

			#region static method
			/// <summary>
			/// Lazily creates the single shared instance; dispose() drops it so the next call
			/// builds a new one.
			/// </summary>
			public static EventJackSealManager getInstance()
			{
				if( _instance == null )
				{
					_instance	= new EventJackSealManager();
				}
				return( _instance );
			}
			#endregion

			#region method
			private EventJackSealManager()
			{
				// window
				_window		= new EventJackSealWindow( this );
				// The server is bound to the last jack event id found when the instance is
				// created.
				_sever		= new EventJackSealServer( this, getLastEventId( ConstManager.kEventJack ) );

				SetLevelStatus();

				_play		= false;

				_levelStagingState	= levelStagingState.kNone;
			}
			/// <summary>
			/// An eventId of 0 means the last jack event; the count is read from the user's seal
			/// map under the id formatted by Util.padUShort2Str, and is 0 when there is no entry.
			/// </summary>
			public static int getSealCount( ushort eventId = 0 )
			{
				int count = 0;
				if( eventId == 0 )
				{
					eventId = getLastEventId( ConstManager.kEventJack );
				}

				string evetnIdKey			= Util.padUShort2Str( eventId, 1 );
				EventJackSeal sealData = null;
				if( Util.isGetDictionaryKey<EventJackSeal>( DataManager.userData.u_event_jack_seal, evetnIdKey, out sealData ) )
				{
					count						= sealData.seal;
				}

				return( count );
			}
			public static void dispose()
			{
				if( _instance != null )
				{
					_instance.release();
				}
				// isResult is cleared even when no instance existed.
				isResult	= false;
				_instance	= null;
			}
			#region common method

			public static void setSealData( GameObject obj_, bool isLevel1_, bool isBtn_ = false )
			{
				// The button panel is shown only when both isLevel1_ and isBtn_ are true.
				Util.getChild( obj_, "Ctrl_Btn" ).SetActive( !isLevel1_ ? false : isBtn_ );
				SetSealLevelData( obj_, isLevel1_ );
				SetSealObjectData( obj_, isLevel1_ );
			}
			#endregion
			#endregion
		}
		#endregion
	}
}
