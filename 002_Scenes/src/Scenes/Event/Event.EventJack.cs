/*
 * Sets up and drives the jack event screen. subStart loads three menus from resources and wires
 * the button actions, the window and server objects, the move-support callbacks, the scroll-view
 * rebuilder and the sticker manager. subSceneInit only starts the init sequence. update then runs
 * a per-frame state machine: it advances the current sequence, polls a server submit or an open
 * window, and releases touch at kBreak. After that switch it always updates the reward panel and
 * the animation manager, so subStart must run first.
 */
using UnityEngine;
using Common.Scroll;
using System.Collections;
using System;
using System.Collections.Generic;
using Common.Data.Server;
using Common.RapData;
using Scenes.Common;
using Scenes.Menu;
using static LSE;
namespace Scenes.Event
{
	public partial class Event
	{
		private partial class EventJack : IEvent
		{
			/// <summary>
			/// UIScrollView移動幅
			/// </summary>
			private const int _kViewLimit = 220;
			//----------------------------------------------
			// メニュー要素
			//----------------------------------------------
			/// <summary>
			/// リストボタン配置番号
			/// </summary>
			private const int _kActionIndexLog = 0;
			/// <summary>
			/// ルールボタン配置番号
			/// </summary>
			private const int _kActionIndexRule = 1;
			/// <summary>
			/// ランキングボタン配置番号
			/// </summary>
			private const int _kActionIndexRanking = 2;
			/// <summary>
			/// 報酬リストボタン配置番号
			/// </summary>
			private const int _kActionIndexReward = 3;
			/// <summary>
			/// 世界観ボタン配置番号
			/// </summary>
			private const int _kActionIndexSheet = 4;
			/// <summary>
			/// シート締切配置番号
			/// </summary>
			private const int _kActionIndexLimit = 5;

			/// <summary>
			/// リスト展開開始要素名
			/// </summary>
			private const byte _kPartsIndexSelf = 1;
			/// <summary>
			/// ログ展開終了要素名
			/// </summary>
			private const byte _kPartsIndexLogSelf = 2;
			/// <summary>
			/// ログ展開開始要素名
			/// </summary>
			private const byte _kPartsIndexNoData = 3;

			/// <summary>
			/// サポート可能ファンリスト展開終了要素名
			/// </summary>
			private const byte _kPartsIndexFriend = 4;
			/// <summary>
			/// サポート可能ファンリスト展開開始要素名
			/// </summary>
			private const byte _kPartsIndexLogFriend = 5;

			/// <summary>
			/// ウィンドウボタン挙動 未回復ボタン配置番号
			/// </summary>
			private const int _kWindowActionIndexFriendPt = 0;
			/// <summary>
			/// ウィンドウボタン挙動 LP回復薬ボタン配置番号
			/// </summary>
			private const int _kWindowActionIndexLp = 1;

			/// <summary>
			/// Child paths in the menu prefabs: the scroll content, base panel, animation and help
			/// nodes.
			/// </summary>
			private const string _kViewCtrlPath = "Ctrl_ScrollView/Scroll View/Ctrl_Link";
			private const string _kViewBasePanelPath = "Ctrl_Panel/Base_Panel";
			private const string _kCtrlAnim = "Ctrl_Anim";
			private const string _kCtrlHelp = "Ctrl_Help";

			private string _lblLimitTimeData;
			private string _lblLimitTimeLog;
			private string _lblLpHalf;
			private string _consumeString;
			private EventJackInfoData _eventData;

			//----------------------------------------------
			// オブジェクト
			//----------------------------------------------

			/// <summary>
			/// ボタンメニュー
			/// </summary>
			private MenuGameObject _mgoJackBtn;
			/// <summary>
			/// リスト本体
			/// </summary>
			private MenuGameObject _mgoJackList;
			/// <summary>
			/// シール交換メニュー
			/// </summary>
			private MenuGameObject _mgoJackSeal;
			/// <summary>
			/// リストプレハブ
			/// </summary>
			private List<MenuGameObject> _mgoList;

			//----------------------------------------------
			//呼び出し専用ウィンドウ
			//総選挙専用ウィンドウクラス
			private EventJackWindow _window;
			//総選挙専用サーバークラス
			private EventJackServer _server;
			//----------------------------------------------
			// ステート
			//----------------------------------------------
			private state _state;
			/// <summary>
			/// レーター格納アドレス
			/// </summary>
			private IEnumerator<bool> _rator;

			private ScrollViewCustomRebuilding _rebuilding;
			/// <summary>
			/// 初期化済みフラグ
			/// </summary>
			private bool _isInit;
			/// <summary>
			/// When true, the next WindowCloseAction only refreshes the sticker panel and clears
			/// this flag.
			/// </summary>
			private bool _isSealManager;

			/// <summary>
			/// kLog makes the back button run the back sequence instead of going home.
			/// </summary>
			private viewType _viewType;
			//----------------------------------------------
			// 送信するデータクラスパネル
			//----------------------------------------------
			private EventJackPanelData _panelDataClass;

			//----------------------------------------------
			// テクスチャリスト
			//----------------------------------------------
			private Dictionary<ushort, UnityEngine.Texture> _textList;

			private Dictionary<ushort, EventJackDownLoadInfo> _musicDlList;
			//----------------------------------------------
			// リスト展開順の配列情報（ボタン配置番号）
			//----------------------------------------------
			private ActionButtonClass[] _buttonActionList;
			//----------------------------------------------
			// リスト展開順の配列情報（ボタン配置番号）
			//----------------------------------------------
			private List<ActionViewClass> _viewActionList;

			//総選挙ゲーム内情報
			private EventJackInGameInfoData _jackInGameData;
			//シール交換メニュー呼び出しクラス
			private EventJackSealManager _sealManager;
			/// <summary>
			/// Set by WindowCloseAction from the window button pressed: half for the LP button,
			/// friend points otherwise.
			/// </summary>
			private jackComsumeType _consumeType;
			private EventJackAnimatorManager _animManager;
			private Transform _ctrlTrans;

			public Event main { get; set; }

			public void subStart()
			{
				this.main._keyEventType = Util.padByte2Str( ConstManager.kEventJack, 1 );

				this._eventData = this.main.GetEventData<EventJackInfoData>( DataManager.basicInfoData.master.m_event_jack );

				EventRapData.eventId = this._eventData.event_id;

				GameObject topRightObject = Util.getChild( this.main._goRootObject, _kAnchorRightTop );
				GameObject bottomRightObject = Util.getChild( this.main._goRootObject, _kAnchorRightBottom );

				this.main._reward.awake();

				string[] animationNameList = this.main.GetAnimationNameList();

				this._mgoJackBtn = Util.getMenuGameObject( this.main.SetGameObjectFromResource( _kAnchorLeftTop, "Event_JackBtn", "" ), animationNameList );

				this._mgoJackList = Util.getMenuGameObject( this.main.SetGameObjectFromResource( _kAnchorRightTop, "Event_JackList", "" ), animationNameList );
				this._mgoJackSeal = Util.getMenuGameObject( this.main.SetGameObjectFromResource( _kAnchorLeftBottom, "Event_JCSeal", "" ), animationNameList );

				this._mgoList = new List<MenuGameObject>( new MenuGameObject[] { this._mgoJackBtn, this._mgoJackList, this._mgoJackSeal, this.main._reward.mgoPoint, } );

				this.main.SetScrollViewAdjust2( topRightObject, bottomRightObject, this._mgoJackList.gameObj );

				this._lblLimitTimeData = StringIchuManager.getString( enStr.Event_Event_Jack003 );
				this._lblLimitTimeLog = StringIchuManager.getString( enStr.Event_Event_Jack006 );
				this._lblLpHalf = StringIchuManager.getString( enStr.Event_Event_Jack011 );

				// Five slots, 0 to 4: four buttons on the jack button menu and one on the sticker
				// menu.
				this._buttonActionList = new ActionButtonClass[5];
          	System.Action<int, string> setButton = (index_, path_) => { SetButtonActionData( this._mgoJackBtn.gameObj, path_, index_ ); };
          	setButton( 0, _kBtnNameRules );
          	setButton( 1, _kBtnNameRanking );
          	setButton( 2, _kBtnNameReward );
				setButton (3, "Ctrl_Btn4");
				this.SetButtonActionData( this._mgoJackSeal.gameObj, "Ctrl_Btn", 4 );

				Event.setBackground( 2, false );
				this._window = new EventJackWindow();
				this._window.url = this._eventData.web_url;
				this._server = new EventJackServer();
				this._server.val.set.eventId = this._eventData.event_id;
				this._isInit = false;

				// Replaces the shared move-support callbacks with this screen's handlers.
				this.main._moveSupport.cancel = new Action( this.MoveSupportCancel );
				this.main._moveSupport.success = new Action( this.MoveSupportSuccess );
				this.main._moveSupport.donwloadEnd = new Action( this.DownLoadEndAction );

				EventRapData.jackFromMove = true;

				GameObject view = Util.getChild( this._mgoJackList.gameObj, _kViewCtrlPath );
				this._rebuilding = this._mgoJackList.gameObj.GetComponent<ScrollViewCustomRebuilding>();
				// The list is rebuilt vertically in crush-and-build mode, with a 220 move width.
				// CreateScrollViewBefore runs before each build.
				this._rebuilding.initialize( ScrollViewCustomRebuilding.typeVertical.kCrushAndBuild );
				this._rebuilding.setBaseObject( view, _kViewLimit, false );
				this._rebuilding.isLineClick = true;
				this._rebuilding.callBefore = CreateScrollViewBefore;

				this._ctrlTrans = view.transform;
				this._sealManager = EventJackSealManager.getInstance();
				this._sealManager.setType( EventJackSealManager.type.kDefault );

				// Sticker-manager callbacks, in order: window close, error, shop move, no fourth
				// handler, and cancel close.
				this._sealManager.setAction( WindowCloseAction,
					  MoveError,
					  SealmanagerMoveShop,
					  null,
					  SealManagerCancelClose );
				// The sticker panel is enabled only while the event has not ended.
				EventJackSealManager.setSealData( this._mgoJackSeal.gameObj,
						  this._sealManager.isLevel1,
						  !this.main._isEventEnd );

				// The consume text has the window's point rate filled in.
				this._consumeString = Util.replaceMulti( StringIchuManager.getString( enStr.Event_Event_Jack016 ),
					new string[] { this._window.ptRate } );
				this._animManager = new EventJackAnimatorManager( this );

				EventRapData.jackDataUpdate = false;
			}
			/// <summary>
			/// Returns without yielding; the init sequence itself advances one step per update.
			/// </summary>
			public System.Collections.IEnumerator subSceneInit()
			{
				this.main.ToggleTouch( true );
				this.SetRator( this.RatorInit( true ) );
				this.main.menuCommon.buttonActive( true );
				yield break;
			}
			/// <summary>
			/// Without a fade, plays Out and waits for all animations to end. During a fade, it
			/// switches the title, status and announce panels off at once and clears the
			/// background.
			/// </summary>
			public System.Collections.IEnumerator subSceneTerminate()
			{
				this.main._goTitle.SetActive( false );
				if( FadeManager.isFadeActive == false )
				{
					this.MgoPlayAnimation( "Out" );
					yield return false;

					while( this.main.isAllAnmEnd() == false ) { yield return false; }
				}
				else
				{
					this.main.PlayAnimation( this.main.menuCommon.titlePanel, "Off" );
					this.main.PlayAnimation( this.main.menuCommon.statusPanel, "Off" );
					this.main.PlayAnimation( this.main.menuCommon.announcePanel, "Off" );
					Scenes.Bg.CommonBg.bgClear(false);
				}
			}
			/// <summary>
			/// Resets the shared jack flags, consume type and stage key.
			/// </summary>
			public void subDestory()
			{
				Scenes.Bg.CommonBg.bgClear(false);
				EventRapData.jackFromMove = false;
				EventRapData.jackConsumeType = jackComsumeType.kDefault;
				EventRapData.stageKey = null;
			}
			public void update()
			{
				switch( this._state )
				{
					// When the sequence ends, it is disposed and nulled but the state stays
					// kRator. Any sequence passed to SetRator must therefore change `_state`
					// itself before finishing.
					case state.kRator:
						{
							if( !this._rator.MoveNext() )
							{
								this._rator.Dispose();
								this._rator = null;
							}
						}
						break;
					// Polls the submit each frame until it reports done, then goes idle and either
					// handles the result or treats an abort as a connection error.
					case state.kSubmit:
						if( this._server.submit() )
						{
							this._state = state.kNone;
							if( !this._server.isAbort )
							{
								this.SubmitEndAction();
							}
							else
							{
								MoveError();
							}
						}
						break;

					// When the window reports done, a server abort leads to the error path.
					// Otherwise the state becomes kBreak, and a confirmed window also runs
					// WindowCloseAction, which may change the state again.
					case state.kWindow:
						if( this._window.open() )
						{
							if( !this._server.isAbort )
							{
								this._state = state.kBreak;
								if( this._window.isEnter )
								{
									WindowCloseAction();
								}
							}
							else
							{
								this.MoveError();
							}
						};
						break;
					// Releases touch once with ToggleTouch(false), then goes idle.
					case state.kBreak:
						{
							this.main.ToggleTouch( false );
							this._state = state.kNone;
						}
						break;

				}

				// These run every frame, whatever the state.
				this.main._reward.update();
				this._animManager.update();
			}
			/// <summary>
			/// While the reward panel is active, back returns from it. Otherwise the log view steps
			/// back and any other view goes home.
			/// </summary>
			public void backButtonAcitonFunc()
			{
				if( this.main.ToggleTouch(true) == false )
				{
					return;
				}

				if( this.main._reward.isActive == false )
				{
					if( this._viewType == viewType.kLog )
					{
						this.SetRator( this.RatorBackAction() );
					}
					else
					{
						this.main.SetMoveOver( overStep.kHome );
						this.main.MoveOver();
						this._state = state.kNone;
					}
				}
				else
				{
					this.SetRator( this.RatorMoveBack() );
				}
			}
			/// <summary>
			/// Replaces the current sequence without disposing the old one.
			/// </summary>
			private void SetRator( IEnumerator<bool> rator_ )
			{
				this._rator = rator_;
				this._state = state.kRator;
			}
			/// <summary>
			/// 通信エラー
			/// </summary>
			private void MoveError()
			{
				// If a fade is already running, it moves to the title at once; otherwise it does
				// so after a one-second white fade.
				if( FadeManager.isFadeActive == false )
				{
					FadeManager.whiteFadeOut( this.main.MoveTitle, 1.0f );
				}
				else
				{
					this.main.MoveTitle();
				}
				this._state = state.kNone;
			}
			private void WindowCloseAction()
			{
				if( this._isSealManager )
				{
					// Closing a window opened by the sticker manager refreshes the sticker panel and
					// returns. Any other window choice leads on to stamina use.
					EventJackSealManager.setSealData( this._mgoJackSeal.gameObj, this._sealManager.isLevel1, !this.main._isEventEnd );
					this._state = state.kBreak;
					this._isSealManager = false;
				}
				else
				{
					// The LP button helps at half LP. The other button spends friend points.
					this._consumeType = (this._window.actIndex == _kWindowActionIndexLp ? jackComsumeType.kHalf : jackComsumeType.kFriendPt );
					this.MoveConsumeLp();
				}
			}
		}
	}
}
