/*
 * Team screen sub-menu. It shows a wrapping scroll of teams on the left and mode buttons on the
 * right. awake instantiates card icons and a hidden mask panel into each scroll page. For every
 * page it keeps six slot actions, keyed by the page object's instance ID, and it builds the button
 * action array. update moves finished character animations to their idle state and advances the
 * active button's end animation. When the menu closes, terminatePrepare commits the team before
 * the base preparation, and terminate destroys the objects that awake created. RatorInit and
 * RatorListView drive the enter and list transitions through _rator and _process.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		/// <summary>
		/// 詰所のチームを名編集するサブメニュー.
		/// </summary>
		private partial class MemberTeam : MemberSC
		{
			public const string kAnnounceKeyMain = "MemberTeam";
			public const string kAnnounceKeyList = "MemberTeamList";

			private const string _kTitle = "Title_01Team01";
			private const string _kSdCharPath = "Ctrl_SdChr/Ctrl_SdChr{0}Pos";
			private const string _kSdCharMove = "Move_SdChrUI";
			private const string _kSdCharUnitLogo = "Ctrl_UnitLogo{0}";
			private const string _kSdAnimationAct01 = "SdChr_Act01";
			private const string _kSdAnimationOn = "SdChr_On";
			private const string _kSdAnimationChangeOut = "SdChr_ChangeOut";
			private const string _kSdAnimationChangeIn = "SdChr_ChangeIn";

			private const string _kSelectTeam = "Ctrl_SelectTeam";
			private const string _kSelectBasePath = "SelectBase{0}/Select{0}";

			// 編成上列ビュー.
			private const string _kTeamScrollViewObjPath = "Ctrl_ScrollView/Scroll View/Ctrl_Link";
			private const string _kTeamScrollViewLinkCardIconPath = "Ctrl_CardIcon/Link_CardIcon";
			private const string _kTeamTourPanelName = "Member_01TourTeamMask";

			public const int kBackTypeIn = 0;
			public const int kBackTypeCancel = 1;
			public const int kBackTypeOut = 2;

			//Main画面のアクションindex.

			//表示切替ボタン順
			protected const int _kActionIndexMain = 0;
			protected const int _kActionIndexPosition = 1;
			protected const int _kActionIndexLeader = 2;
			protected const int _kActionIndexDispersion = 3;
			//左右に並んでいる順番は別
			protected const int _kActionIndexAuto = 4;

			//別箇所で発動
			protected const int _kActionIndexChangeName = 5;
			protected const int _kActionIndexLimit = 6;

			private const int _kActionIndexRightButtonLimit = 4;

			private const string _kBtnNameMain = "Ctrl_Btn04";
			private const string _kBtnNamePosition = "Ctrl_Btn03";
			private const string _kBtnNameLeader = "Ctrl_Btn02";
			private const string _kBtnNameDispersion = "Ctrl_Btn06";
			private const string _kBtnNameAuto = "Ctrl_Btn01";

			private const string _kFukidashiCtrl = "Ctrl_Fuki";
			private const string _kFukidashiText = "LabelS_Description";

			private MenuGameObject _mgoLeft;
			private MenuGameObject _mgoRight;


			// 左回転右回転の矢印.
			private Animator _animArrow;

			protected global::Common.Scroll.ScrollWrapCtrl _warpUnit;
			private List<global::Common.Data.Server.UnitIdData> _unitList;
			private SpringPanel _scrollSpring;

			/// <summary>
			/// This is the starting index for the wrap scroll, taken from GetMainUnitNo and used in
			/// both unitListInit and RatorInit.
			/// </summary>
			private int _mainUnitNo;

			/// <summary>
			/// 表示ボタンパターン保存用.
			/// （横揺れなどの対策で一時的に変更します）.
			/// </summary>
			protected Dictionary<int, List<MemberTeamActionClass>> _actionList;

			/// <summary>
			/// アニメーション終了を監視する物.
			/// </summary>
			private List<Animator> _endAnimatorList;

			// スクロール位置監視用.
			private global::Common.Scroll.ScrollViewSliderClicker _slider;

			private ValueClass _valClass;
			/// <summary>
			/// サブメニュー中ボタンアクション保存用.
			/// </summary>
			protected MemberTeamButtonActionClass[] _buttonActionList;

			private MemberTeamButtonActionClass _buttonAction;

			private MemberTeamWindow _window;

			private GameObject _linkFukidasiObject;

			//編成位置プレビュー変更用.
			private CtrlBaseStrcut[] _ctrlBaseList;

			//センターにおちると.
			private bool _isCenter;

			// 選択中フラグ用.
			private bool _isFirstSelect;

			// 選択中時、押した際の次移行アクションキャッシュ用.
			private MemberTeamActionClass _selectBeforeAction;

			//　NewFlag解除フラグ.
			private bool _isNewFlgBreak;

			public ValueClass value { get { return _valClass; } set { _valClass = value; } }

			/// <summary>
			/// 一回のみ初期化.
			/// </summary>
			public override void awake( )
			{
				base.awake( );

				//共通アニメーションキー取得.
				string[] keyList = root.GetAnimationKey( );

				_mgoLeft = root._mainObject.getChild( "AnchorLeft/Member_01TeamMain" ).getMenuGameObject( keyList );
				_mgoRight = root._mainObject.getChild( "AnchorRight/Member_01Team" ).getMenuGameObject( keyList );

				// Registering both panels in _mgoList lets the base class handle them together
				// with its other menu objects.
				_mgoList.AddRange( new MenuGameObject[] { _mgoLeft, _mgoRight } );

				// 保存用ボタンアクション.
				_actionList = new Dictionary<int, List<MemberTeamActionClass>>( );

				_endAnimatorList = new List<Animator>( );

				// 最初に6個作る.
				_buttonActionList = new MemberTeamButtonActionClass[6];
				_buttonActionList[_kActionIndexChangeName] = new MemberTeamButtonActionClass( this, _kActionIndexChangeName );

				_animArrow = _mgoLeft.gameObj.getChildComp<Animator>( "Ctrl_Base" );

				// UnitidObjList作る.
				GameObject cardIconBase = (GameObject)Common.ResourceManager.load( "Data/UI/CardIcon/CardIcon_Base" );
				GameObject cardIconInfo = (GameObject)Common.ResourceManager.load( "Data/UI/CardIcon/CardIcon_Info" );
				GameObject linkList = _mgoLeft.gameObj.getChild( _kTeamScrollViewObjPath );
				GameObject prefTemp = (GameObject)Common.ResourceManager.load( "Data/UI/Member/Member_01TourTeamMask" );
				for( int i = 0, max = linkList.transform.childCount; i < max; i++ )
				{
					// Each child of the link object wraps one page, and the page itself is that
					// child's first child.
					GameObject linkChild = linkList.transform.GetChild( i ).transform.GetChild( 0 ).gameObject;

					GameObject prefTempObj = NGUITools.AddChild( linkChild, prefTemp );
					prefTempObj.SetActive( false );
					// The fixed name lets terminate find and destroy this instance by
					// _kTeamTourPanelName.
					prefTempObj.name = _kTeamTourPanelName;

					// Add throws on a duplicate key, so each page object may appear only once in
					// this loop.
					_actionList.Add( linkChild.GetInstanceID( ), new List<MemberTeamActionClass>( ) );
					List<MemberTeamActionClass> actionList = _actionList[linkChild.GetInstanceID( )];

					for( int j = 1; j <= 6; j++ )
					{
						string idx = j.padInt2Str( 2 );
						// The two-digit text from padInt2Str is appended to the slot path to
						// locate slot j.
						GameObject cardIconIndex = linkChild.getChild( _kTeamScrollViewLinkCardIconPath + idx );

						GameObject cardBaseObj = NGUITools.AddChild( cardIconIndex, cardIconBase );
						GameObject cardInfoObj = NGUITools.AddChild( cardIconIndex, cardIconInfo );

						// The fixed names let terminate find these objects with paths ending in
						// /CardIcon_Base and /CardIcon_Info.
						cardBaseObj.name = "CardIcon_Base";
						cardInfoObj.name = "CardIcon_Info";

						// ゴミを削除しとく.
						UnityEngine.Object.Destroy( cardInfoObj.getChildComp<PrideRia.UIGridAssist>( "Ctrl_RarityMark" ) );

						// 新規のRarityMarkをコンポーネント化.
						Common.ManualGrid manualGrid = cardInfoObj.getChild( "Ctrl_RarityMark" ).getComponentToObject<Common.ManualGrid>( );
						manualGrid.init( );

						// The slot number j starts at 1 and identifies the slot within the page
						// for the select step.
						MemberTeamActionClass act = new MemberTeamActionClass( this, StepAction.kSelect, j );

						// モデル開始のアニメーターを先にキャッシュする.
						act.anim = linkChild.getChildComp<Animator>( string.Format( _kSdCharPath, idx ) + "/" + _kSdCharMove );

						actionList.Add( act );
					}
					// Every page's rename button shares the single change-name action at index 5.
					_delegateList.Add( linkChild.getChild( "Ctrl_BtnRename/Btn" ).attachClickEventToObject( _buttonActionList[_kActionIndexChangeName].action ) );
				}

				_valClass = new ValueClass( );

				// Builds a button action for a right-panel object, registers its click handler in
				// _delegateList and stores it at the given index.
				System.Action<string, int> setBtn = delegate( string path_, int index_ )
				{
					MemberTeamButtonActionClass action = new MemberTeamButtonActionClass( this, index_ );
					action.obj = _mgoRight.gameObj.getChild( path_ );
					action.setSprite( "Text", "Member_Tag_ChangeEnd" );
					_delegateList.Add( action.obj.attachClickEventToObject( action.action ) );
					_buttonActionList[index_] = action;
				};

				setBtn( _kBtnNameAuto, _kActionIndexAuto );
				setBtn( _kBtnNameLeader, _kActionIndexLeader );
				setBtn( _kBtnNamePosition, _kActionIndexPosition );
				setBtn( _kBtnNameMain, _kActionIndexMain );
				setBtn( _kBtnNameDispersion, _kActionIndexDispersion );

				_linkFukidasiObject = (GameObject)Common.ResourceManager.load( "Data/UI/Member/Member_01Description" );

				// Only the position and leader buttons get warning balloons.
				_buttonActionList[_kActionIndexPosition].setFukidashi( LSE.enStr.Member_Member_PositionWarning );
				_buttonActionList[_kActionIndexLeader].setFukidashi( LSE.enStr.Member_Member_LeaderWarning );

				setBtn = null;
				_buttonAction = null;

				// チーム名編集画面.
				_window = new MemberTeamWindow( );
				_window.server = root._server;

				_mgoLeft.gameObj.SetActive( true );

				//NewFlag解除フラグ初期化
				_isNewFlgBreak = false;
			}

			/// <summary>
			/// サブメニュー初期化.
			/// </summary>
			public override void init( )
			{
				_rator = RatorInit( );
				_process = Process.kRator;
			}

			public override void backAction( )
			{
				if( _process == Process.kList )
				{
					root._scrollViewList.backAction( );
				}
				else
				{
					if( _process == Process.kInfo )
					{
						_rator = RatorReturnCardInfo( );
					}
					else
					{
						_rator = RatorBackAction( );
					}
					_process = Process.kRator;
				}
			}

			public override void update( )
			{
				base.update( );

				// After RemoveAt the later elements shift down. Decrementing i re-checks the same
				// index: removing index 0 of 3 sets i to -1, and the loop step brings it back to
				// 0, which is now the element that was second.
				for( int i = 0; i < _endAnimatorList.Count; i++ )
				{
					AnimatorStateInfo state = _endAnimatorList[i].GetCurrentAnimatorStateInfo( 0 );
					if( state.IsName( _kSdAnimationAct01 ) )
					{
						// A normalizedTime of 1 or more means the Act01 state has played through
						// at least once.
						if( _endAnimatorList[i].GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1 )
						{
							_endAnimatorList[i].Play( _kSdAnimationOn );
							_endAnimatorList.RemoveAt( i );
							i--;
						}
					}
				}

				if( _buttonAction != null )
				{
					// The active button action, if there is one, is polled every frame for the end
					// of its animation sequence.
					_buttonAction.isEndAnimationSeq( );
				}
			}

			public override IEnumerator<bool> terminatePrepare( )
			{
				// サーバアボートが立って無くて＆編成に問題が無ければ.
				if( !root._server.isAbort && !root._menuCardInfo.ReturnError( ) )
				{
					// コミットして設定して帰る.
					var rator = RatorSubmitTeamCommit( 0 );

					// The commit coroutine is driven here one step per yield. Its own yielded
					// values are discarded, and this coroutine always yields false.
					while( rator.MoveNext( ) )
					{
						yield return false;
					}
					rator.Dispose( );

					// 終わったら次へ.
					using( var ie = base.terminatePrepare( ) )
					{
						while( ie.MoveNext( ) )
						{
							yield return false;
						}
					}
				}
			}

			public override void terminate( )
			{
				// Button actions are released before their objects are destroyed.
				ButtonActionRelease( );

				string idx = string.Empty;
				GameObject link = _mgoLeft.gameObj.getChild( _kTeamScrollViewObjPath );
				for( int i = 0, max = link.transform.childCount; i < max; i++ )
				{
					GameObject linkChild = link.transform.GetChild( i ).transform.GetChild( 0 ).gameObject;

					for( int j = 1; j <= 6; j++ )
					{
						idx = j.padInt2Str( 2 );
						// These paths match the names given in awake, so only the icons that awake
						// instantiated are destroyed.
						UnityEngine.Object.Destroy( linkChild.getChild( _kTeamScrollViewLinkCardIconPath + idx + "/CardIcon_Base" ) );
						UnityEngine.Object.Destroy( linkChild.getChild( _kTeamScrollViewLinkCardIconPath + idx + "/CardIcon_Info" ) );
					}
					UnityEngine.Object.Destroy( linkChild.getChild( _kTeamTourPanelName ) );
				}
				_actionList.Clear( );
				_actionList = null;

				_buttonActionList = null;

				_buttonAction = null;
				_valClass = null;
				_window = null;

				base.terminate( );
			}

			/// <summary>
			/// ナットの列にユニットを表示する.
			/// </summary>
			public void unitListInit( )
			{
				_unitList = new List<global::Common.Data.Server.UnitIdData>( );
				_warpUnit = _mgoLeft.gameObj.GetComponent<global::Common.Scroll.ScrollWrapCtrl>( );

				_mainUnitNo = GetMainUnitNo( );

				// Six scroll parts are configured. UnitListCreate and WarpJustCenterAct are handed
				// over as callbacks for name changes and centering.
				_warpUnit.scrollMax = 6;
				_warpUnit.nameChangeAct = UnitListCreate;
				_warpUnit.centerJusteAct = WarpJustCenterAct;

				//チームごとに処理
				_warpUnit.init( _mainUnitNo, true );
				_warpUnit.checkName( true, null );

				GameObject invalidPanel0 = _mgoLeft.gameObj.getChild( "Ctrl_Base/ArrowL" );
				GameObject invalidPanel1 = _mgoLeft.gameObj.getChild( "Ctrl_Base/ArrowR" );
				string link = "Ctrl_ScrollView/Scroll View";
				UIScrollView scrollView = _mgoLeft.gameObj.getChildComp<UIScrollView>( link );
				_scrollSpring = scrollView.GetComponent<SpringPanel>( );
				string clink = link + "/Ctrl_Link";
				_mgoLeft.gameObj.getChildComp<UICenterOnChild>( clink ).onFinished = WarpCenter;

				// Sets up the scroll component on an arrow object: it gets the centering helper,
				// the scroll view and a power derived from partsSize, and right_ gives its
				// direction. ArrowL is passed true and ArrowR false.
				System.Action<GameObject, bool> action = ( obj_, right_ ) =>
				{
					ScrollViewScroll script = obj_.getComponentToObject<ScrollViewScroll>( );
					script.centerOnChild = _mgoLeft.gameObj.getChildComp<UICenterOnChild>( clink );
					script.scrollView = scrollView;
					script.setPow( _warpUnit.partsSize, right_ );
					script.Right = right_;
					script.reStart( );
					obj_.SetActive( true );
				};


				action( invalidPanel0, true );
				action( invalidPanel1, false );

				_ctrlBaseList = new CtrlBaseStrcut[2];
				_ctrlBaseList[0] = new CtrlBaseStrcut( invalidPanel0 );
				_ctrlBaseList[1] = new CtrlBaseStrcut( invalidPanel1 );

				scrollView.enabled = true;
				SetButtonListEnable( );
				action = null;

				// The scroll starts centered, and RatorInit sets this flag again.
				_isCenter = true;
			}

			public override void viewChangeProcess( int type_ )
			{
				// The coroutine is installed before the base call, so it is already in place
				// during the base handling.
				_rator = RatorViewChangeProcess( type_ );
				base.viewChangeProcess( type_ );
			}


			/// <summary>
			/// カードフィールド名の文字列解析ユーティリティ.
			/// </summary>
			public static string getUnitIdDataFieldName( int idx_ )
			{
				// The index is formatted with padInt2Str(1) and appended to the prefix card_no_.
				string fieldName = "card_no_" + idx_.padInt2Str( 1 );
				return fieldName;
			}

			public override void newFlgBreak( )
			{
				// The base new-flag clearing runs only while _isNewFlgBreak is true, and awake
				// starts it as false.
				if( _isNewFlgBreak )
				{
					base.newFlgBreak( );
				}
			}

			/// <summary>
			/// 初期化ルーチン.
			/// </summary>
			protected virtual IEnumerator<bool> RatorInit( )
			{
				ListActive( true );

				root.SetTitle( _kTitle );
				_animArrow.playAnimation( Util.AnimationKey.kOn );
				SetAnnounce( );

				// Each entry re-centers the wrap scroll on the main unit and refreshes the page
				// names.
				_warpUnit.init( _mainUnitNo, true );
				_warpUnit.checkName( true, null );

				//センターと違うモードだったら全部ボタンを無効化して無色に.
				SetButtonListEnable( );

				// Two frames pass before the In animations start.
				yield return false;
				yield return false;

				root.PlayAnimation( root.menuCommon.announcePanel, "In" );
				root.PlayAnimation( root.menuCommon.titlePanel, "In" );
				root.PlayAnimation( root.menuCommon.statusPanel, "In" );
				ListAnimation( "In" );
				root.menuCommon.footerPanelSlideCtrl( );

				yield return false;

				// Input is held until every root animation and the footer slide have both
				// finished.
				while( !root.isAllAnmEnd( ) || !root.menuCommon.isFooterAnimationEnd )
				{
					yield return false;
				}

				// Indices 0 to 4 run from main to auto; the change-name action at index 5 is left
				// unchanged.
				for( int i = 0; i <= _kActionIndexAuto; i++ )
				{
					_buttonActionList[i].isSecond = false;
				}

				// The window is attached only after the entry animations finish.
				_scWindow = _window;

				// 選択中フラグオフ.
				_isFirstSelect = false;
				_isCenter = true;
				_process = Process.kBreak;
			}

			// 一覧画面を表示・メニューに戻る処理.
			private IEnumerator<bool> RatorListView( )
			{
				ListAnimation( "Out" );
				while( !root.isAllAnmEnd( ) )
				{
					yield return false;
				}
				ListActive( false );

				// Once the Out animation has finished, the unit set list is prepared and the
				// shared list is opened on a private copy of the owned cards. Setting _process to
				// kList makes backAction forward to the list.
				root.SetUnitSetList( );

				// 修正Dictionary作る.
				var extHaveList = new Dictionary<string, global::Common.Data.Server.Common.HaveCardListData>( );
				foreach( var kv in DataManager.haveCardList )
				{
					extHaveList.Add( kv.Key, kv.Value );
				}

				root._scrollViewList.init( 0, this, extHaveList );
				_process = Process.kList;
			}
		}
	}
}
