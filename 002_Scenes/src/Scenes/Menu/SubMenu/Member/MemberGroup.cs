/*
 * Drives a member album screen with three steps: a top list of groups, one group's character
 * panels, and a scrollable list of one character's cards, which can open a card info popup. Clicks
 * pick an IEnumerator<bool> coroutine and store it in _rator with _process set to Process.kRator.
 * Most coroutines end by setting _process to kBreak (or kInfo) and _gstep to the step reached.
 * _cardIdInCard maps each character id to its card wrappers. RatorInit builds it, and the group,
 * panel and card builders read it. Icon textures queue in _texListIconData, which RatorLoadTexture
 * drains while _isTexRead is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Server;
using Scenes.Common;
using Common.Scroll;
using PrideRia;
using Common.Data.Client;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		private partial class MemberGroup : MemberSC
		{
			/// <summary>
			/// Caches a control's sprite and collider so that both can be switched together.
			/// </summary>
			private struct CtrlBaseStrcut
			{
				private UISprite	_sprite;
				private BoxCollider _collider; 
				public CtrlBaseStrcut(GameObject obj_)
				{
					_sprite		= obj_.GetComponent<UISprite>();
					_collider	= obj_.GetComponent<BoxCollider>();
				}
				/// <summary>
				/// Passing false hides the sprite and also turns off the collider, so the hidden
				/// control no longer takes clicks.
				/// </summary>
				public void active(bool val_)
				{
					_sprite.enabled		= val_;
					_collider.enabled	= val_;
				}
			}
			/// <summary>
			/// Ties a group index to a click callback. ClickAction keeps this object in
			/// _actionClass, and RatorViewDetail later reads index from it to set up _warpUnit.
			/// </summary>
			private class MemberGroupActionClass
			{
				private Member.MemberGroup _main;
				public MemberGroupActionClass(Member.MemberGroup main_,int index_)
				{
					_main   = main_;
					this.index = index_;
				}
				public int index
				{
					get;
					set;
				}
				public void action()
				{
					_main.ClickAction( this );
				}
			}
			private class MemberGroupDataClass
			{
				private Member.MemberGroup _main;
				/// <summary>
				/// Collects the group's character ids ordered by sort_no. It takes the display name
				/// from m_group, keyed by the group id passed through Util.padInt2Str with width 1.
				/// </summary>
				public MemberGroupDataClass(Member.MemberGroup main_,int groupId_,Animator anim_)
				{
					_main   = main_;
					groupId = groupId_;

					IEnumerable<CharaInfoListData> charaCharaData;
		
					charaCharaData  = DataManager.lowFrequencyData.m_chara.Values.Where( re => re.group_id == groupId_).OrderBy( re => re.sort_no );
					list            = new List<ushort>();
					foreach( var d in charaCharaData )
					{
						list.Add( d.chara_id );
					}
					groupName		= StringIchuManager.getString( DataManager.lowFrequencyData.m_group[Util.padInt2Str(groupId_,1)].group_name_id );

					this.anim		= anim_;
				}

				public List<ushort> list
				{
					get;
					private set;
				}
				public int	groupId
				{
					get;
					private set;
				}
				public string groupName
				{
					get;
					private set;
				}
				public Animator anim
				{
					get;
					private set;
				}
			}
			

			/// <summary>
			/// Click payload for panels and cards. ClickAction uses type 0 to open the card list of
			/// chardId and type 1 to open the info popup of cardNo. CallCreate always sets type 1.
			/// </summary>
			private class MemberGroupActionClassPanel
			{
				private Member.MemberGroup _main;
				public MemberGroupActionClassPanel(Member.MemberGroup main_)
				{
					_main = main_;
				}
				public ushort chardId
				{
					get;
					set;
				}
				public ushort cardNo
				{
					get;
					set;
				}
				public int type
				{
					get;
					set;
				}

				public void action()
				{
					_main.ClickAction( this );
				}
			}

			private class MemberGroupCharaClass
			{
				/// <summary>
				/// Takes a snapshot of one card at construction time. A card with no u_card_album
				/// entry counts as not max-awakened, and a null group_id becomes 0. isNew stays
				/// writable because RatorBackCharaList clears it later.
				/// </summary>
				public MemberGroupCharaClass( ushort cardId_ )
				{
					cardId	= cardId_;
					isGet	= DataManager.isHadCard( cardId_ );
					isNew	= DataManager.newCradid( cardId_ );

					var padNum = Util.padUShort2Str( cardId_ , 1);

					isMax = false;
					if ( DataManager.userData.u_card_album.ContainsKey( padNum )  )
					{
						isMax = DataManager.userData.u_card_album[padNum].max_awake_flag == 1;
					}

					ushort? tmp	= DataManager.cardIdToCharaInfo( cardId ).group_id;
					groupId		= tmp ?? (ushort)0;
				}

				public ushort cardId
				{
					get;
					private set;
				}
				public bool isGet
				{
					get;
					private set;
				}
				public bool isNew
				{
					get;
					set;
				}
				public bool isMax
				{
					get;
					private set;
				}
				public ushort groupId
				{
					get;
					private set;
				}
			}

			/// <summary>
			/// Hides an arrow by moving it to kXPosition on the local y axis and disabling its
			/// Animator, instead of deactivating the GameObject. Showing it puts y back to 0 and
			/// turns the Animator on again.
			/// </summary>
			private class MemberGroupArrowClass
			{
				private const float		kXPosition = 10000.0f;
				private Animator 		_anim;
				private Transform 		_trans;
				public MemberGroupArrowClass(Animator anim_)
				{ 
					_anim	= anim_;
					_trans	= anim_.gameObject.transform;
				}
				public bool isOff
				{
					get;
					set;
				}
				/// <summary>
				/// Always plays kOn first, then applies val_. Passing true therefore starts the
				/// arrow hidden, with the on state already set for when play() shows it.
				/// </summary>
				public void initialize( bool val_ )
				{
					Util.playAnimation( _anim, Util.AnimationKey.kOn );
					isOff = val_;
					SetX();
				}
				public void play()
				{
					isOff = !isOff;
					SetX();
				}
				private void SetX()
				{
					var pos	= _trans.localPosition;
					if( isOff )
					{
						pos.y = kXPosition;
					}
					else
					{
						pos.y = 0.0f;
					}
					_trans.localPosition = pos;

					_anim.enabled = !isOff;
				}
			}

			/// <summary>
			/// kTop is the group list, kView is the character panels of one group, and kList is a
			/// character's card list. Only the coroutines set it, as each transition finishes.
			/// </summary>
			private enum groupStep
			{
				kTop = 0,
				kView,
				kList,
			}
			/// <summary>
			/// Heavy texture loading runs only while _texList is empty, so later entries skip it.
			/// Each texture load yields once, which spreads the loading over frames under the light
			/// loading indicator.
			/// </summary>
			IEnumerator< bool > RatorInit()
			{
				if( _texList.Count < 1 )
				{
					LoadingCtlManager.nowLoadingLightDraw( true );
					// Loads 9 unit logos named with i+1 padded to width 3. GroupListCreate reads
					// them with its 1-based group index minus one.
					for( int i = 0; i < 9; i++ )
					{
						string tmpFileName = Util.replaceMulti( "UnitLogo02_{0}" , new string[]
						{
							Util.padInt2Str( (i + 1 ) , 3 ),
						});

						_texList.Add( root.GetAssetBandleTexture( tmpFileName ) );
						yield return false;
					}
					for( int i = 0; i < _groupData.Count; i ++ )
					{
						for( int x = 0; x < _groupData[ i ].list.Count; x ++ )
						{
							_panelTexList.Add( _groupData[ i ].list[ x ] , root.GetAssetBandleTexture( "ChrPanel01_" + Util.padInt2Str( _groupData[ i ].list[ x ] , 3 ) ) );
							yield return false;
						}
					}

					LoadingCtlManager.nowLoadingLightDraw( false );
				}

				// Cleared on every entry so that card lists and new flags are rebuilt from current
				// data.
				_cardIdInCard.Clear();

				var tmp		= TimeManager.virtualNowDate();
				// Joins cards to their characters and drops mob and material characters and cards
				// whose op_date is after the virtual now. Ordering by card_id makes every
				// per-character list ascending by card id.
				var query	= (IEnumerable< CardListData >)DataManager.lowFrequencyData.m_card.Values.Join( DataManager.lowFrequencyData.m_chara.Values ,
																re => re.chara_id ,
																rej => rej.chara_id ,
																( re , rej ) => new { re , rej } ).Where( a => a.rej.mob_chara_flag == 0 && a.rej.material_chara_flag == 0 && a.re.op_date <= tmp ).OrderBy( a=> a.re.card_id ).Select( a => a.re );

				foreach( var data in query )
				{
					if( !_cardIdInCard.ContainsKey( data.chara_id ) )
					{
						_cardIdInCard.Add( data.chara_id , new List<MemberGroupCharaClass>() );
					}
					_cardIdInCard[ data.chara_id ].Add( new MemberGroupCharaClass( data.card_id ) );
				}

				_mgoLeftTop.gameObj.SetActive( true );

				yield return false;

				var tmpList = new List< MemberGroupCharaClass >();

				for( int x = 0; x < _groupData.Count; x ++ )
				{
					var g		= _groupData[ x ];

					tmpList.Clear();

					for( int i = 0; i < g.list.Count ; i ++ )
					{
						// A character with no released card gets an empty list. The later lookups
						// in GroupListCreate and RatorCardInfo then find every group character as
						// a key.
						if( !_cardIdInCard.ContainsKey( g.list[ i ] ) )
						{
							_cardIdInCard.Add( g.list[ i ] , new List<MemberGroupCharaClass>() );
						}
						tmpList.AddRange( _cardIdInCard[ g.list[ i ] ] );
					}

					// The group badge turns on when any card of the group's characters is new and
					// carries this group's id. For example, if only card 205 of chara 11 in group
					// 2 is new, group 2 plays kOn and the others play kOff.
					var query1	= (IEnumerable< MemberGroupCharaClass >)tmpList.Where( re => re.groupId == g.groupId && re.isNew == true );

					Util.AnimationKey tmpKey = Util.AnimationKey.kOff;
					if( query1.Count() > 0 )
					{
						tmpKey = Util.AnimationKey.kOn;
					}

					Util.playAnimation( g.anim , tmpKey );
				}
				yield return false;

				// list終わり

				root.SetTitle( _kTitle );
				root.PlayAnimation( root.menuCommon.announcePanel , "In" );
				root.PlayAnimation( _mgoLeftTop,"In" );
				root.menuCommon.footerPanelSlideCtrl();
				yield return false;

				// Waits for all root animations and for the footer slide before the top list takes
				// input.
				while( ( !root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd) )
				{
					yield return false;
				}

				SetAnnounceKey( kAnnounceKeyTop );

				_process    = Process.kBreak;
				_gstep      = groupStep.kTop;
				yield break;
			}
			/// <summary>
			/// Plays out the list and the announce panel and then deactivates the list. Unlike the
			/// other coroutines, it does not set _process or _gstep.
			/// </summary>
			IEnumerator< bool > RatorBackToTop()
			{
				ListAnimation( "Out" );
				root.PlayAnimation( root.menuCommon.announcePanel , "Out" );

				yield return false;

				while( ( !root.isAllAnmEnd() ) )
				{
					yield return false;
				}

				root.SetInterface( 0 , false );

				ListActive( false );
			    yield break;
			}

			/// <summary>
			/// Opens the group picked by ClickAction. It shows the right panel first and
			/// deactivates the left top only after its out animation ends. It ends with yield
			/// return false rather than yield break, so the enumerator yields once more after
			/// setting kBreak.
			/// </summary>
			IEnumerator< bool > RatorViewDetail()
			{
				_mgoRight.gameObj.SetActive( true );

				yield return false;

				Util.playAnimation( _animArrow , Util.AnimationKey.kOn );

				root.PlayAnimation( _mgoLeftTop , "Out" );

				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				_mgoLeftTop.gameObj.SetActive( false );

				_warpUnit.init( this._actionClass.index , true );

				_warpUnit.checkName( true , null );
				_warpUnit.enabled = true;

				root.PlayAnimation( _mgoRight , "In" );

				root.menuCommon.footerPanelSlideCtrl();

				SetAnnounceKey( kAnnounceKeyList );

				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				_gstep      = groupStep.kView;
				_process    = Process.kBreak;

			    yield return false;
			}
			/// <summary>
			/// id is a character id, and _cardList shares the list stored in _cardIdInCard. Setting
			/// _buttonAction.type to 0 shows all cards. _cardOnAnimator is cleared before
			/// SetScrollViewData because CallCreate adds the animators of new cards while it builds
			/// items. A frame later they are all played kOn.
			/// </summary>
			IEnumerator< bool > RatorCardInfo( ushort id )
			{
				root.PlayAnimation( _mgoRight , "Out" );

				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				_mgoCenter.gameObj.SetActive( true );
				
				_cardList = _cardIdInCard[ id ];

				_buttonAction.type = 0;

				_cardOnAnimator.Clear();

				SetScrollViewData( 0 , false );

				// Holds RatorLoadTexture back until the in animation has finished, then releases
				// it below.
				_isTexRead = false;

				yield return false;

				for( int i = 0; i < _cardOnAnimator.Count; i ++ )
				{
					Util.playAnimation( _cardOnAnimator[ i ] , Util.AnimationKey.kOn );
				}

				// After a position reset, the left arrow starts hidden and the right arrow starts
				// shown.
				_arrowLeft.initialize( true );
				_arrowRight.initialize( false );

				_horizontal.enableUpdate	= true;
				_horizontal.positionReset();

				yield return false;

				root.PlayAnimation( _mgoCenter , "In" );

				root.menuCommon.footerPanelSlideCtrl();

				yield return false;
				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}
				_isTexRead = true;

				SetAnnounceKey( kAnnounceKeyGetList );

				_process    = Process.kBreak;
				_gstep      = groupStep.kList;
				// Marks that a card list was viewed, so that going back to the character view may
				// clear the new flags.
				_isNewFlgBreak	= true;
			    yield break;
			}
			/// <summary>
			/// id_ receives a card id (cardNo). The popup reports that it has opened through act,
			/// which sets the local end flag this loop polls. The coroutine then releases touch and
			/// moves to kInfo instead of kBreak.
			/// </summary>
			IEnumerator< bool > RatorCharaInfo( ushort id_ )
			{
				root.PlayAnimation( _mgoCenter , "Out" );

				yield return false;
				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				bool end = false;

				Action act = () => { end = true; };
				root._menuCardInfo.InfoInID( 5060 , id_ , 1 , null , null , null , null , act );

				while( !end )
				{
					yield return false;
				}

				act = null;

				root.ToggleTouch( false );

				_process = Process.kInfo;
			    yield break;
			}
			/// <summary>
			/// Closes the info popup, waits for its completion callback, then brings the card list
			/// back in.
			/// </summary>
			IEnumerator< bool > RatorViewBack()
			{
				bool end = false;

				Action act = () => { end = true; };
				root._menuCardInfo.InfoOut( "Out" , act );

				while( !end )
				{
					yield return false;
				}

				root.PlayAnimation( _mgoCenter , "In" );

				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				_process = Process.kBreak;
			    yield break;
			}
			/// <summary>
			/// Goes back from kView to kTop. The left top is reactivated before the right panel
			/// leaves, so that both can animate.
			/// </summary>
			IEnumerator< bool > RatorBackListTop()
			{
				_mgoLeftTop.gameObj.SetActive( true );

				root.PlayAnimation( _mgoRight , "Out" );
				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				_mgoRight.gameObj.SetActive( false );

				root.PlayAnimation( _mgoLeftTop , "In" );

				root.menuCommon.footerPanelSlideCtrl();

				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				SetAnnounceKey( kAnnounceKeyTop );

				_gstep      = groupStep.kTop;
				_process    = Process.kBreak;

			    yield break;
			}
			/// <summary>
			/// Goes back from kList to kView. If a card list was viewed and
			/// DataManager.newCardidSimple() is true, it clears isNew on every wrapper and the
			/// stored new cards, then refreshes the names in _warpUnit.
			/// </summary>
			IEnumerator< bool > RatorBackCharaList()
			{
				_mgoRight.gameObj.SetActive( true );

				root.PlayAnimation( _mgoCenter , "Out" );
				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				_mgoCenter.gameObj.SetActive( false );

				_horizontal.positionReset();

				if( _isNewFlgBreak )
				{
					if( DataManager.newCardidSimple() )
					{
						foreach( var val in  _cardIdInCard.Values )
						{
							for( int i = 0; i < val.Count; i ++ )
							{
								val[ i ].isNew = false;
							}
						}
						DataManager.NewCardClear();

						_warpUnit.checkName( true , null );
					}
				}

				root.PlayAnimation( _mgoRight , "In" );

				root.menuCommon.footerPanelSlideCtrl();

				yield return false;

				while( !root.isAllAnmEnd() )
				{
					yield return false;
				}

				SetAnnounceKey( kAnnounceKeyList );

				_gstep      = groupStep.kView;
				_process    = Process.kBreak;

			    yield break;
			}
			/// <summary>
			/// Never ends. It is meant to be stepped every frame and handles at most one queued
			/// icon per step, in first-in order. Loaded textures are cached in _texFinList by card
			/// id, so repeated cards reuse them. Each icon's connecting light is hidden once its
			/// texture is set.
			/// </summary>
			IEnumerator< bool > RatorLoadTexture()
			{
				MemberScrollViewList.MemberScrollViewListIconData tmp = null;
				while( true )
				{
					// 読み込みしたデータがあるかどうか
					if( _texListIconData.Count > 0 && _isTexRead )
					{
						tmp = _texListIconData[ 0 ];

						if( !_texFinList.ContainsKey( tmp.cardId ) )
						{
							_texFinList.Add( tmp.cardId , root.GetAssetBandleTexture( DataManager.cardIdTo512ImgFileName( tmp.cardId ) ) );
						}
						tmp.tex.mainTexture = _texFinList[ tmp.cardId ];

						Util.getChild( tmp.tex.gameObject.transform.parent.gameObject , LoadingCtlManager.kConnectingLightName ).SetActive( false );
						_texListIconData.RemoveAt( 0 );
					}

					yield return false;
				}
			}

			/// <summary>
			/// When ToggleTouch(true) returns false, the click is dropped with no sound and no
			/// state change.
			/// </summary>
			private void ClickAction( MemberGroupActionClass act_ )
			{
				if( !root.ToggleTouch( true ) )
				{
					return;
				}

				_actionClass	= act_;
				_rator			= RatorViewDetail();
				_process		= Process.kRator;

				ResidentCueManager.clickPlay();
			}
			private void ClickAction( MemberGroupActionClassPanel act_ )
			{
				// Character panels respond only while _isCenter is true. WarpCenter sets it and
				// WarpJustCenterAct clears it. A type outside 0 and 1 still sets kRator but leaves
				// _rator as it was.
				if( act_.type == 0 && !_isCenter )
				{
					return;
				}
				if( !root.ToggleTouch( true ) )
				{
					return;
				}

				switch( act_.type )
				{
					case 0:
						_rator = RatorCardInfo( act_.chardId );
						break;
					case 1:
						_rator = RatorCharaInfo( act_.cardNo );
						break;
				}

				ResidentCueManager.clickPlay();
				_process = Process.kRator;
			}
			/// <summary>
			/// Switches the filter between 0 (all cards) and 1 (owned cards only) and rebuilds the
			/// scroll in place. No coroutine is involved, so _process goes straight to kBreak.
			/// </summary>
			protected override void ClickAction( MemberSC.MemberSCButtonActionClass act_ )
			{
				if( !root.ToggleTouch( true ) )
				{
					return;
				}

				act_.type = ( act_.type == 0 ) ? 1 : 0;

				SetScrollViewData( act_.type , true );

				_horizontal.positionReset();

				ResidentCueManager.clickPlay();
				_process = Process.kBreak;
			}
			/// <summary>
			/// idx_ is 1-based. Each group shows up to 6 panels. A group with 4 characters fills
			/// panels 1 to 4 and hides 5 and 6. A character the player does not own gets no click
			/// callback and color index 1.
			/// </summary>
			private void GroupListCreate( int idx_ , GameObject obj_ )
			{
				var baseObj		= Util.getChild( obj_ , "Parts/Obj01" );
				var groupData	= _groupData[ idx_ - 1 ];

				Util.setUILabelTextFromString( baseObj , "Ctrl_Info/GroupInfo_Panel/LabelS_GroupName" , groupData.groupName );
				Util.setUILabelTextFromString( baseObj , "Ctrl_Info/GroupInfo_Panel/LabelS_GroupInfo" , _groupInfoString[ groupData.groupId ] );

				int count		= groupData.list.Count;
				int instanceId	= baseObj.GetInstanceID();

				for( int i = 0; i < 6; i ++ )
				{
					var panelObj	= Util.getChild( baseObj , Util.replaceMulti( kCtrlPanelName , new string[]
					{
						Util.padInt2Str( ( i + 1 ) , 1 ),
					}));
					var panelAction	= _panelActionList[ instanceId ][ i ];

					if( i < count )
					{
						ushort charaId	= groupData.list[ i ];
						var imgObj		= Util.getChild( panelObj , "Img_ChrPanel" );

						imgObj.GetComponent<UITexture>().mainTexture = _panelTexList[ charaId ];

						EventDelegate.Callback callback	= panelAction.action;
						int colorIndex					= 0;
						if( !DataManager.isHadChara( charaId ) )
						{
							callback	= null;
							colorIndex	= 1;
						}

						panelAction.chardId = charaId;

						imgObj.GetComponent<WidgetColorContainer>().ApplyColorIndex = colorIndex;

						Util.attachClickEventToObject( panelObj , callback );
						panelObj.SetActive( true );

						// The panel's new icon turns on when any card of this character is still
						// flagged new.
						var newQuery = _cardIdInCard[ charaId ].Where( re => re.isNew == true );

						Util.AnimationKey tmpKey = Util.AnimationKey.kOff;
						if( newQuery.Count() > 0 )
						{
							tmpKey = Util.AnimationKey.kOn;
						}

						Util.playAnimation( Util.getChildComp<Animator>( panelObj , "Ctrl_New/NewIcon" ) , tmpKey );
					}
					else
					{
						panelObj.SetActive( false );
					}
				}

				Util.getChildComp<UITexture>( baseObj , "Img_UnitLogo" ).mainTexture = _texList[ idx_ - 1 ];

				// Reassigned on every call, so _slider holds the slider of the group built most
				// recently.
				_slider = Util.getComponentToObject<ScrollViewSliderClicker>( obj_ );
				_slider.getColliderInit();
			}
			private void WarpJustCenterAct()
			{
				ResidentCueManager.menuSePlay( 1 );
				_isCenter = false;
			}
			private void WarpCenter()
			{
				_isCenter = true;
			}
			private void SetAnnounceKey( string key_ )
			{
				root.menuCommon.oneLineInfoPlay( key_ , null , null );
			}
			/// <summary>
			/// Scroll items are recycled, so each item GameObject keeps one action object keyed by
			/// its instance id and reuses it. The texture resets to _defaultTex, and any pending
			/// load for this item is taken off the queue first.
			/// </summary>
			private void CallCreate( GameObject obj_ , int index_ )
			{
				int instanceId = obj_.GetInstanceID();
				if( !_cardActionList.ContainsKey( instanceId ) )
				{
					_cardActionList.Add( instanceId , new MemberGroupActionClassPanel( this ) );
				}

				var charaData	= _cardListExt[ index_ ];
				var cardAction	= _cardActionList[ instanceId ];

				cardAction.type		= 1;
				cardAction.cardNo	= charaData.cardId;

				EventDelegate.Callback callback = null;

				var ctrlObj		= Util.getChild( obj_ , _kCtrlName );
				var cardTex		= Util.getChildComp<UITexture>( ctrlObj , _kCtrlNameImgCard );
				cardTex.mainTexture = _defaultTex;

				var iconData	= new MemberScrollViewList.MemberScrollViewListIconData();
				iconData.tex	= cardTex;
				iconData.cardId	= cardAction.cardNo;

				if( _texListIconData.Contains( iconData ) )
				{
					_texListIconData.Remove( iconData );
				}

				// Only owned cards are clickable and load art. A cached texture is applied at once
				// and the loading light stays off. Otherwise the icon is queued and the light
				// stays on until RatorLoadTexture fills it.
				bool isLoading = charaData.isGet;
				if( charaData.isGet )
				{
					callback = cardAction.action;
					if( !_texFinList.ContainsKey( iconData.cardId ) )
					{
						_texListIconData.Add( iconData );
					}
					else
					{
						cardTex.mainTexture	= _texFinList[ iconData.cardId ];
						isLoading			= false;
					}
				}

				var maxIcon		= Util.getChild( ctrlObj , "MaxChang_Icon" );
				var sdIcon		= Util.getChild( ctrlObj , "SdChr_Icon" );
				// When the card is max-awakened, the max slot shows the max sprite and the SD slot
				// carries the unique icon. Otherwise the max slot is reused for the unique icon
				// and the SD slot is hidden.
				var uniqueIcon	= sdIcon;
				if( charaData.isMax )
				{
					maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
					maxIcon.SetActive( true );
				}
				else
				{
					uniqueIcon = maxIcon;
					sdIcon.SetActive( false );
				}
				SetUniquSdIcon( uniqueIcon , iconData.cardId , charaData.isGet );

				var newAnim = Util.getChildComp<Animator>( ctrlObj , "NewIcon" );
				Util.AnimationKey tmpKey = Util.AnimationKey.kOff;
				if( charaData.isNew )
				{
					tmpKey = Util.AnimationKey.kOn;
					_cardOnAnimator.Add( newAnim );
				}
				Util.playAnimation( newAnim , tmpKey );

				Util.getChild( ctrlObj , LoadingCtlManager.kConnectingLightName ).SetActive( isLoading );

				Util.attachClickEventToObject( obj_.transform.parent.gameObject , callback );

				Util.setUILabelTextFromString( obj_ , "Ctrl_ID/LabelS_Text" , "No." + Util.padUShort2Str( charaData.cardId , 4 ) );
			}
			/// <summary>
			/// Shows the icon only for an owned card that is a unique SD character of rarity 7 or
			/// 8. Any other rarity hides it.
			/// </summary>
			private void SetUniquSdIcon( GameObject target_ , ushort cardId_ , bool isGet_ )
			{
				bool isUnique = DataManager.cardIdToIsUniqueSdChr( cardId_ );
				if( !isGet_ )
				{
					isUnique = false;
				}

				if( isUnique )
				{
					CardStatus status	= DataManager.cardIdToInfo( cardId_ );
					string spriteName	= string.Empty;
					switch( status.rarity )
					{
						case 7:
							spriteName = "CardIcon_SdChrLE";
							break;
						case 8:
							spriteName = "CardIcon_SdChrGR";
							break;
					}

					if( spriteName != string.Empty )
					{
						target_.GetComponent<UISprite>().spriteName = spriteName;
					}
					else
					{
						isUnique = false;
					}
				}

				target_.SetActive( isUnique );
			}
			/// <summary>
			/// ext_ 0 keeps every card in _cardList order, ascending by card_id from RatorInit. Any
			/// other value keeps only owned cards, sorted by card id. The scroll size follows the
			/// filtered count.
			/// </summary>
			private void SetScrollViewData( int ext_ , bool enable_ )
			{
				_cardListExt.Clear();

				if( ext_ == 0 )
				{
					_cardListExt.AddRange( _cardList );
				}
				else
				{
					var query = _cardList.Where( re => re.isGet == true ).OrderBy( re => re.cardId );
					_cardListExt.AddRange( query );
				}

				_horizontal.max = _cardListExt.Count;
				_horizontal.init();
				_horizontal.create( enable_ );
			}
		}

		private partial class MemberLesson : MemberSC
		{
			#region CONST

			public const string kAnnounceKeySelect		= "MemberLessonSelect";
			public const string kAnnounceKeyView		= "MemberLessonView";
			public const string kAnnounceKeyTarget		= "MemberLessonTarget";
			public const string kAnnounceKeyDecide		= "MemberLessonDecide";

			/// <summary>
			/// Step values for the lesson flow. The action type and index constants below share the
			/// same int space, so they are compared as plain numbers.
			/// </summary>
			public const int kLessonStepTargetSelect	= 0;
			public const int kLessonStepLessonView		= 1;
			public const int kLessonStepTargetDecide	= 2;
			public const int kLessonStepTop				= 3;

			public const int kLessonTargetMax			= 12;

			public const int kActionTypeSelect			= 0;
			public const int kActionTypeClear			= 1;
			public const int kActionTypeDecide			= 2;
			public const int kActionTypeBegin			= 3;
			public const int kActionTypeBackToSelect	= 4;
			public const int kActionTypeBackToView		= 5;
			public const int kActionTypeBackToStart		= 6;

			public const int kMaxSkillLevel				= 10;

			protected const int _kActionIndexClear		= 0;
			protected const int _kActionIndexBegin		= 1;

			private const int _kActionIndexLimit		= 2;

			private const string _kCtrlNameMyself		= "Ctrl_Myself";
			private const string _kLinkNameCardIcon 	= "Link_CardIcon";
			private const string _kTitle				= "Title_02Lesson01";
			#endregion
			private MenuGameObject							_mgoLeft;
			private MenuGameObject							_mgoRight;

			protected Member.MemberLesson.ValueClass		_valClass;
			private UITexture								_myselfTex;
			private List< MemberLessonActionClass >			_actionList;
			private MemberLessonWindow						_window;

			protected MemberSC.MemberSCButtonActionClass	_scBtnAction;

			public									MemberLesson ()
			{
			}
			/// <summary>
			/// Reads and writes _valClass directly, with no checks.
			/// </summary>
			public Member.MemberLesson.ValueClass value
			{
				get
				{
					return _valClass;
				}
				set
				{
					_valClass = value;
				}
			}
		}
	}
}
