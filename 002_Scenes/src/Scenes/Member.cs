/*
 * Drives a team-editing screen and the top menu of a member screen. MemberTeam keeps per-page slot
 * actions in _actionList, keyed by the instance ID of each scroll page's first child, and keeps
 * its action buttons in _buttonActionList. It looks up unit data in DataManager.unitList by the
 * padded current scroll position. Button presses toggle every slot between select, position-swap
 * and leader modes, and a button's fukidashi is animated by polling. MemberTeamWindow opens one
 * dialog per init call; openWindow is then polled until CloseAction marks the sequence finished,
 * or until a name change has been submitted to the server. MemberTop wires its buttons to
 * index-carrying action objects and starts its init rator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Common;

namespace Scenes
{
	namespace Menu
	{
		namespace SubMenu
		{
			namespace Member
			{
				public partial class Member : SubMenuCommon
				{
					private partial class MemberTeam : MemberSC
					{
						/*
						 *	アクション.
						 */
						
						private int GetMainUnitNo(){
							// Filters the unit list to entries whose main_unit_flag is 1 and
							// returns the unit_no of the entry Util.GetEnumeratorFirst yields; the
							// initial 0 is always overwritten by that call.
							int unit_no = 0;
							// メンバ【サブ】がサポート表示の場合はメンバ【メイン】を持ってくる.
							var list = Scenes.Common.DataManager.unitList.Values.Where( re => re.main_unit_flag == 1 );
							unit_no = Util.GetEnumeratorFirst( list.GetEnumerator() ).unit_no;
							
							return unit_no;
						}
						
						/// <summary>
						/// The warp scroller's centre object is a wrapper, and its first child is
						/// the object whose instance ID keys _actionList and whose name label is
						/// set. SwitchChangeAction, CardInfoFavoAction and WindowClosedChangeName
						/// all rely on this child order.
						/// </summary>
						protected UnityEngine.GameObject GetCurrentCenterObject(){
							return _warpUnit
								.getCenterObject()
									.transform.GetChild( 0 ).gameObject;
						}
						
						/// <summary>
						/// Walks one card icon's hierarchy: Ctrl_CardIcon under obj_, then
						/// "Link_CardIcon" with key_ appended under that, then the Info and Base
						/// children of the link. Each output holds whatever Util.getChild returns
						/// for its name.
						/// </summary>
						private void GetCardInfoObject( UnityEngine.GameObject obj_,
							string key_,
							out UnityEngine.GameObject ctrl_,
							out UnityEngine.GameObject link_,
							out UnityEngine.GameObject pbase_,
							out UnityEngine.GameObject pinfo_ ){
							
							ctrl_ = Util.getChild( obj_, "Ctrl_CardIcon" );
						
							link_ = Util.getChild( ctrl_, "Link_CardIcon" + key_ );
								
							pinfo_ = Util.getChild( link_,  "CardIcon_Info" );
							pbase_ = Util.getChild( link_,  "CardIcon_Base" );
						}
						
						/// <summary>
						/// After a window closes, every page in the scroll loop is rebuilt. For
						/// each sibling wrapper of the centre object, it takes the first action
						/// entry registered for that page's inner child and passes that entry's
						/// unit number and unit object to UnitListCreate. Afterwards it may queue
						/// the support notice through SupportNotice(false).
						/// </summary>
						private void WindowClosedActionMain(){
							UnityEngine.GameObject m_obj = GetCurrentCenterObject();
							UnityEngine.GameObject u_obj = _warpUnit.getCenterObject().transform.parent.gameObject; // ScrollCtrlLoop.
							for ( int i = 0, l = u_obj.transform.childCount; i < l; ++i ){
								UnityEngine.GameObject prev_g = u_obj.transform.GetChild(i).gameObject
								                                     .transform.GetChild(0).gameObject;
								
								var act = _actionList[ prev_g.GetInstanceID() ][0];
								act = _actionList[ prev_g.GetInstanceID() ][0];
							
								UnitListCreate(act.unitNo, act.unitObject );
							}
							
							SupportNotice( false );
						}
						
						/// <summary>
						/// Only stores the rator from RatorTeamDispersion and switches _process to
						/// kRator, so the dispersion work runs when the process loop steps that
						/// rator. WindowClosedActionAuto follows the same pattern with
						/// RatorTeamAuto.
						/// </summary>
						private void WindowClosedActionDispersion(){
							_rator = RatorTeamDispersion();
							_process = Process.kRator;
						}
						
						private void WindowClosedActionAuto(){
							_rator = RatorTeamAuto();
							_process = Process.kRator;
						}
						
						/// <summary>
						/// Writes the confirmed name into the unit entry at the current scroll
						/// position and refreshes the visible label. It uses the same
						/// padInt2Str(pos, 1) key as SetButtonListEnable and
						/// SetTeamDispersionButton.
						/// </summary>
						private void WindowClosedChangeName(){
							DataManager.unitList[Common.Util.padInt2Str(_warpUnit.getScrollPos(),1)].unit_name = _window.inputTeamName;
							SetUnitName( GetCurrentCenterObject(), _window.inputTeamName );
						}
						
						/// <summary>
						/// Switches between normal mode (val_ true) and a swap or leader mode
						/// started by button type idx_ (val_ false). Control bases follow val_.
						/// Every action button except the one whose type is idx_ follows val_ too,
						/// so the pressed button stays usable to end the mode. Each of the centre
						/// page's six slots then gets a new StepAction and a refreshed card info
						/// selection.
						/// </summary>
						private void SwitchChangeAction( bool val_, int idx_ ){
							for ( int i = 0; i < _ctrlBaseList.Length; ++i ){
								_ctrlBaseList[i].active( val_ );
							}
							
							// Covers indices 0 through 4, so _buttonActionList must hold at least
							// five entries.
							for ( int i = 0; i <= 4; ++i ){
								if( _buttonActionList[i].type != idx_ ) { 
									_buttonActionList[i].active( val_ ); 
								}
							}
							
							int inId  = GetCurrentCenterObject().GetInstanceID();

							bool lockon = false;
							bool next = false;
							// Slots are counted 1 to 6 while _actionList is zero-based, hence i-1;
							// the centre page's list needs at least six entries. next is true when
							// the slot's member field holds no card.
							for ( int i = 1; i <= 6; ++i ){
								var dat = _actionList[inId][i-1];
								root._cardInfo.set( dat.pinfo, dat.pbase, true );
								
								next = GetCardNoFromActionClass( dat ) == null;
								if ( val_ == false ){
									// For idx_ 1, every slot becomes a position target and is
									// locked on. For any other idx_, slots enter leader mode:
									// filled slots are locked on and empty ones are masked.
									if( idx_ == 1 ) {
										lockon = ( val_ == false );
										dat.type = StepAction.kPosition;
									}
									else{
										lockon = ( next == false );
										if ( next == true ){ root._cardInfo.mask(); }
										dat.type = StepAction.kLeader;
									}
								}else{
									dat.type = StepAction.kSelect;
									lockon = next;
								}
								root._cardInfo.select( lockon );
							}
						}
						
						/// <summary>
						/// Runs when the scroller settles exactly on a page. It plays menu SE 1,
						/// re-evaluates the buttons for the unit now in the centre, and clears the
						/// flag WarpCenter set.
						/// </summary>
						private void WarpJustCenterAct(){
							Common.ResidentCueManager.menuSePlay( 1 );
							SetButtonListEnable();
							_isCenter = false;
						}
						
						private void WarpCenter(){
							_isCenter = true;
						}
						
						/// <summary>
						/// Buttons 1 to 4 are enabled only when the centre unit's unit_no differs
						/// from root._tourLockUnitNo; button 0 is left as it is. Only when the
						/// buttons are enabled is the dispersion button re-checked, because it also
						/// depends on the leader.
						/// </summary>
						private void SetButtonListEnable(){
							bool enable = root._tourLockUnitNo != DataManager.unitList[Common.Util.padInt2Str(_warpUnit.getScrollPos(),1)].unit_no;
							for ( int i = 1; i <= 4; ++i ){
								if ( i == 0 ){ continue; }
								_buttonActionList[i].active( enable );
							}
							
							if ( enable == true ) {
								SetTeamDispersionButton();
							}
						}
						
						private void SetTeamDispersionButton(){
							// Dispersion needs a leader. With a leader_card_no the button gets
							// colour index 0 and button 3's action; without one it gets colour
							// index 1 and a null click handler.
							bool enable = ( DataManager.unitList[Util.padInt2Str(_warpUnit.getScrollPos(),1)].leader_card_no != null );

							int				idx		= 0;
							EventDelegate.Callback	func	= _buttonActionList[3].action;
							if ( enable == false ){
								idx		= 1;
								func	= null;
							}
							
							_mgoRight.gameObj
								.getChildComp<PrideRia.WidgetColorContainerMaster>( _kBtnNameDispersion )
									.ApplyColorIndex = idx;
								
							Util.attachClickEventToObject( _mgoRight.gameObj.getChild( _kBtnNameDispersion ), func );
						}

						/// <summary>
						/// Reads one slot's card number by reflection. getUnitIdDataFieldName turns
						/// memberIndex into a field name on root._unitDataType, and that field's
						/// value on data_ is cast to long?. When no data_ is given, the entry for
						/// act_.unitNo is used. A null result means the slot is empty.
						/// </summary>
						private long? GetCardNoFromActionClass( MemberTeamActionClass act_, global::Common.Data.Server.UnitIdData data_ = null ){
							if ( data_ == null ){
								data_ = DataManager.unitList[Util.padInt2Str(act_.unitNo,1)];
							}
							return (long?)root._unitDataType.GetField( getUnitIdDataFieldName( act_.memberIndex ) ).GetValue( data_ );
						}

						/// <summary>
						/// Scans the centre page's slots in order and refreshes the card info and
						/// icon of the first slot holding cno_. Empty slots are compared as 0.
						/// </summary>
						private void CardInfoFavoAction( long cno_ ){
							int inId  = GetCurrentCenterObject().GetInstanceID();
							
							MemberTeamActionClass dat = null;
							for ( int i = 0; i < _actionList[inId].Count; ++i ){
								dat = _actionList[inId][i];
								
								long cno = GetCardNoFromActionClass( dat ) ?? 0;
								if ( cno == cno_ ){
									root._cardInfo.set( dat.pinfo, dat.pbase, false );
									SetIconDisplay( cno_ );
									break;
								}
							}
						}

						/// <summary>
						/// Ends the active button mode. The held button's isSecond decides the mode
						/// passed to SwitchChangeAction, the sprite shown and whether scroll-view
						/// dragging is enabled. The fukidashi is then destroyed and the reference
						/// cleared, so a repeated call does nothing.
						/// </summary>
						private void ButtonActionRelease(){
							if ( _buttonAction != null ){
								SwitchChangeAction( _buttonAction.isSecond, _buttonAction.type );
								_buttonAction.spriteChange();
								_warpUnit.scrollView.GetComponent<UIScrollView>().enabled = _buttonAction.isSecond;
								_buttonAction.fukidashiDestruct();
								_buttonAction = null;
							}
						}
						
						/// <summary>
						/// Sets the leader to the first non-null card among the member fields
						/// listed in list_, starting at idx_; idx_ is advanced past each field
						/// read. Example: list {2,1,3} with member 2 empty and member 1 filled
						/// takes member 1's card and leaves idx_ at 2. If every remaining field is
						/// empty the leader becomes null. idx_ must be a valid index on entry.
						/// </summary>
						private void SetRefLeaderChange( global::Common.Data.Server.UnitIdData data_, List<int> list_, ref int idx_ ){
							long? result = (long?)root._unitDataType.GetField( getUnitIdDataFieldName( list_[idx_++] ) ).GetValue( data_ );
							if ( result != null ){
								data_.leader_card_no = result;
							}
							else{
								if ( idx_ < list_.Count ){
									SetRefLeaderChange( data_, list_, ref idx_ );
								}
								else{
									data_.leader_card_no = null;
								}
							}
						}

						/// <summary>
						/// Team numbers 1 to 6 map to default names; any other value, 0 included,
						/// yields an empty string.
						/// </summary>
						protected string GetDefaultTeamName( byte val_ ){
							string str = string.Empty;
							
							switch( val_ ){
								case 1: str = "チームA"; break;
								case 2: str = "チームB"; break;
								case 3: str = "チームC"; break;
								case 4: str = "チームD"; break;
								case 5: str = "チームE"; break;
								case 6: str = "チームF"; break;
							}
							return str;
						}
						
						/// <summary>
						/// Acts only while the support info window is marked UNFINISHED and the
						/// user has a non-zero support card. With auto_ false the notice replaces
						/// _rator under kRator; with auto_ true it goes into _ratorNext under
						/// kRatorNext.
						/// </summary>
						private void SupportNotice( bool auto_ = false ){
							if ( DataManager.optionData.supportInfoWindowFinishLooking == global::Common.Data.Server.Defines.SupportInfoWindowFinishLooking.UNFINISHED
								 && DataManager.userStatus.support_card_no != 0 ){
								if ( auto_ == false ){
									_rator = RatorSupportNotice();
									_process = Process.kRator;
								}
								else{
									_ratorNext = RatorSupportNotice();
									_process = Process.kRatorNext;
								}
							}
						}
						
						private void AddButtonAction ( string path_, int index_ ){
							// Builds the button wrapper, binds it to the child at path_, and
							// stores it at index_. setSprite records the current "Text" sprite as
							// the original and Member_Tag_ChangeEnd as the alternate. The click
							// delegate is kept in _delegateList.
							var cs = new MemberTeamButtonActionClass( this, index_ );
							cs.obj = Util.getChild( _mgoRight.gameObj, path_ );
							cs.setSprite( "Text", "Member_Tag_ChangeEnd");
							_delegateList.Add(Util.attachClickEventToObject( cs.obj, cs.action) );

							_buttonActionList[index_] = cs;
						}
						
						/*
						 *	サブクラス.
						 */
						
						// コントロールベース管理用.
						private struct CtrlBaseStrcut
						{
							private UISprite _sprite;
							private UnityEngine.BoxCollider _collider;
							
							/// <summary>
							/// Caches both components so that active hides the sprite and disables
							/// its collider together; obj_ is expected to carry a UISprite and a
							/// BoxCollider.
							/// </summary>
							public CtrlBaseStrcut( UnityEngine.GameObject obj_ ){
								_sprite = obj_.GetComponent<UISprite>();
								_collider = obj_.GetComponent<UnityEngine.BoxCollider>();
							}
							
							public void active( bool val_ ){
								_sprite.enabled = val_;
								_collider.enabled = val_;
							}
						}
						
						/// <summary>
						/// データ管理.
						/// </summary>
						/// <description>
						/// 配列ごとに管理したかったけど・・・
						/// </description>
						public class ValueClass
						{
							/// <summary>
							/// Unit総合データNo.
							/// </summary>
							public int		giveUnitDataNo;
							
							/// <summary>
							/// Unit総合データのIndexNo.
							/// </summary>
							public int		giveUnitDataIndex;
							
							
							/// <summary>
							/// Unit本体.
							/// </summary>
							public UnityEngine.GameObject	unitObject;
							
							
							/// <summary>
							/// 取得したカードのNo.
							/// </summary>
							public long? getCardNo;
						}
						
						/// <summary>
						/// 状態のアクションクラス.
						/// </summary>
						protected class MemberTeamActionClass
						{
							private MemberTeam _main;
							
							/// <summary>
							/// One card slot on a page. memberIndex is fixed at creation, and type
							/// is rewritten by SwitchChangeAction as the mode changes. A slot
							/// starts non-auto with its SE enabled.
							/// </summary>
							public MemberTeamActionClass( MemberTeam main_, StepAction type_, int index_ ){
								_main = main_;
								memberIndex = index_;
								type = type_;
								isAuto = false;
								isSePlay = true;
							}
							
							/// <summary>
							/// タイプ (ステップ).
							/// </summary>
							public StepAction type	{ get; set; }

							/// <summary>
							/// 取得データ上の位置情報 (メンバNo.1,2,3).
							/// </summary>
							public int		memberIndex	{ get; private set; }

							/// <summary>
							/// Backs unitNo and stays 0 until setUnitNum is called.
							/// </summary>
							int				_num;
							/// <summary>
							/// 現在のキャラの位置情報.
							/// </summary>
							public int		unitNo		{ get{ return _num; } }

							/// <summary>
							/// メンバSDオブジェクト.
							/// </summary>
							public UnityEngine.GameObject	unitObject	{ get; set; }

							/// <summary>
							/// メンバペアネームオブジェクト.
							/// </summary>
							public UnityEngine.GameObject pbase	{ get; set; }
							public UnityEngine.GameObject pinfo	{ get; set; }

							/// <summary>
							/// メンバリーダーオブジェクト.
							/// </summary>
							public UnityEngine.GameObject	leaderObject	{ get; set; }

							/// <summary>
							/// スチル.
							/// </summary>
							public UITexture				sdTexture		{ get; set; }

							/// <summary>
							/// スチル.
							/// </summary>
							public UITexture				gpTexture		{ get; set; }
							
							/// <summary>
							/// キャラ動作.
							/// </summary>
							public UnityEngine.Animator		anim			{ get; set; }
							
							/// <summary>
							/// 自動編成メンバのマーク.
							/// </summary>
							public bool						isAuto			{ get; set; }
							
							/// <summary>
							/// SEを鳴らすかどうか.
							/// </summary>
							public bool						isSePlay		{ get; set; }
							
							public void setUnitNum( int num_ ){
								_num = num_;
							}

							public void action(){
								_main.ClickAction( this );
							}
							
							/// <summary>
							/// A long press shows info only in select mode. type is switched to
							/// kInfo just for the ClickAction call and then restored, so the slot
							/// stays selectable; in other modes the press is ignored.
							/// </summary>
							public void longPress(){
								if ( type == StepAction.kSelect ){
									type = StepAction.kInfo;
									_main.ClickAction( this );
									type = StepAction.kSelect;
								}
							}
							
							/// <summary>
							/// A tap is ignored for the tour-locked unit, and it acts only while
							/// animator layer 0 is in the _kSdAnimationOn state. The animator is
							/// then queued in _endAnimatorList and the act animation is played.
							/// Common SE 9 sounds unless isSePlay was cleared beforehand; isSePlay
							/// is re-enabled afterwards, so clearing it mutes only one tap.
							/// </summary>
							public void actionSd(){
								// Tutorial及びSkip_on.
								if ( _main.root._tourLockUnitNo == unitNo ){ return; }
								
								if( anim.GetCurrentAnimatorStateInfo(0).IsName(_kSdAnimationOn ) ){
									_main._endAnimatorList.Add( anim );
									if ( isSePlay == true ){
										Common.ResidentCueManager.commonSePlay( 9 );
									}
									anim.Play( _kSdAnimationAct01 );
									isSePlay = true;
								}
							}

							~MemberTeamActionClass(){
							}
						}
						
						/// <summary>
						/// ボタンアクション動作クラス.
						/// </summary>
						protected class MemberTeamButtonActionClass
						{
							private UnityEngine.GameObject		_obj;
							private UISprite					_sprite;
							private string						_orgName;
							private string						_chgName;
							
							/// <summary>
							/// 簡易説明.
							/// </summary>
							private UnityEngine.GameObject		_fukiObj;
							private string						_fukidashiText;
							private System.Diagnostics.Stopwatch _watch;
							
							/// <summary>
							/// 簡易説明の動作が終わったかどうか.
							/// </summary>
							private bool						_isFukidashiEnd;
							
							/// <summary>
							/// メインのポインタ.
							/// </summary>
							private MemberTeam _main;
							
							/// <summary>
							/// ボタンの色NOを変えるコンポーネント(Dispersionのみ).
							/// </summary>
							private PrideRia.WidgetColorContainerMaster _widget;
							
							/// <summary>
							/// Wraps one action button. type is fixed at creation, and isSecond
							/// starts false.
							/// </summary>
							public MemberTeamButtonActionClass( MemberTeam main_, int type_ ){
								_main = main_;
								type = type_;
								isSecond = false;
							}
							
							/// <summary>
							/// リーダーチェンジ動作に使う（ScrollViewのドラッグを制御）.
							/// </summary>
							public int type { get; private set; }
							
							/// <summary>
							/// リーダーチェンジボタン押下の有無.
							/// </summary>
							public bool	isSecond { get; set; }
							
							/// <summary>
							/// 簡易説明のポインタ.
							/// </summary>
							public UnityEngine.GameObject linkObject{ get; private set; }
							
							/// <summary>
							/// NoticeのObject(フェードアウト用).
							/// </summary>
							public UnityEngine.GameObject noticeObject{ get; set; }

							public UnityEngine.Animator animFuki{ get; private set; }

							/// <summary>
							/// Setting obj also caches the object's WidgetColorContainerMaster, so
							/// obj must be set before active or setSprite is used.
							/// </summary>
							public UnityEngine.GameObject obj{
								get{ return _obj;  }
								set{
									_obj = value;
									_widget = _obj.GetComponent< PrideRia.WidgetColorContainerMaster >();
								}
							}

							/// <summary>
							/// Enabled means colour index 0 with the click bound to action;
							/// disabled means colour index 1 with a null handler.
							/// </summary>
							public void active( bool val_ ){
								int idx				= 0;
								EventDelegate.Callback	func	= action;
								if ( val_ == false ){
									idx		= 1;
									func	= null;
								}
								
								_widget.ApplyColorIndex = idx;

								Util.attachClickEventToObject( _obj, func );
							}
							
							public void action(){
								_main.ClickAction( this, true );
							}
							
							public void setSprite( string path_, string name_ ){
								_sprite = _obj.getChildComp<UISprite>(path_);
								_orgName = _sprite.spriteName;
								_chgName = name_;
							}

							/// <summary>
							/// isSecond false shows the alternate sprite from setSprite; isSecond
							/// true restores the original one.
							/// </summary>
							public void spriteChange(){
								string selectSpriteName = _orgName;
								if ( isSecond == false ){
									selectSpriteName = _chgName;
								}
								_sprite.spriteName = selectSpriteName;
							}
							
							/// <summary>
							/// Fetches the text once and creates a new stopwatch. It must be called
							/// before playFukidashi, which starts _watch.
							/// </summary>
							public void setFukidashi( LSE.enStr enc_ ){
								_fukidashiText = StringIchuManager.getString( enc_ );
								_watch = new System.Diagnostics.Stopwatch();
							}
							
							/// <summary>
							/// Instantiates pref_ under Link_Description and finds its animator.
							/// Around the label update, the text child's LabelAttachString is
							/// destroyed both before and after. The In animation is then played, a
							/// click is wired to play Out, _isFukidashiEnd is cleared and timing
							/// starts.
							/// </summary>
							public void playFukidashi( UnityEngine.GameObject pref_ ){ 
								UnityEngine.GameObject	lnk = Util.getChild( _obj, "Link_Description" );
								
								_fukiObj = NGUITools.AddChild( lnk, pref_ ); 
								animFuki = _fukiObj.getChildComp<UnityEngine.Animator>( _kFukidashiCtrl );

								string k = _kFukidashiText;
								// アタッチされているインスタンスから取得させるため.
								UnityEngine.Object.Destroy( animFuki.gameObject.getChildComp<PrideRia.LabelAttachString>( k ) );
								animFuki.gameObject.setUILabelTextFromString( k, _fukidashiText );
								UnityEngine.Object.Destroy( animFuki.gameObject.getChildComp<PrideRia.LabelAttachString>( k ) );
								
								Util.playAnimation( animFuki, Util.AnimationKey.kIn );
								Util.attachClickEventToObject( animFuki.gameObject, ClickFukidashi );
								_isFukidashiEnd = false;
								
								// 計測開始.
								_watch.Start();
							}
							
							/// <summary>
							/// Polled each frame until the fukidashi ends. In Fuki_On, Out is
							/// played once at least 1.5 seconds have elapsed since playFukidashi.
							/// In Fuki_Off, the end is detected when normalizedTime reaches 1.0,
							/// which calls FukidashiEnd and stops further polling work.
							/// </summary>
							public void isEndAnimationSeq(){
								if ( _isFukidashiEnd == false ){
									// 表示してからの秒数が1.5秒かどうか.
									if ( animFuki.GetCurrentAnimatorStateInfo(0).IsName( "Fuki_On" ) ){
										if ( _watch.Elapsed.TotalSeconds >= 1.5 ){
											Util.playAnimation( animFuki, Util.AnimationKey.kOut );
										}
									}
									// 終了アニメーションは、時間ではな終了を感知するようにした.
									else if ( animFuki.GetCurrentAnimatorStateInfo(0).IsName( "Fuki_Off" ) ){
										if ( animFuki.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ){
											FukidashiEnd();
										}
									}
								}
							}
							
							/// <summary>
							/// FukidashiEnd runs first because it uses animFuki.gameObject, which
							/// lies under _fukiObj and is gone after DestroyImmediate.
							/// </summary>
							public void fukidashiDestruct(){
								FukidashiEnd();
								UnityEngine.Object.DestroyImmediate( _fukiObj );
							}

							private void ClickFukidashi(){
								Util.playAnimation( animFuki, Util.AnimationKey.kOut );
							}
							
							/// <summary>
							/// The reset makes the next playFukidashi measure from zero; the click
							/// is also detached so a late tap cannot replay Out.
							/// </summary>
							private void FukidashiEnd(){
								_watch.Stop();
								_watch.Reset();
								Util.attachClickEventToObject( animFuki.gameObject, null );
								_isFukidashiEnd = true;
							}

							~MemberTeamButtonActionClass(){
							}
						}

						
						/// <summary>
						/// ウィンドウ管理クラス.
						/// </summary>
						private class MemberTeamWindow : MemberWindowSC
						{
							/*
							 *	定数.
							 */
							
							private const string _kWindowKey = "MemberTeam";
							
							/*
							 *	列挙.
							 */
							
							/// <summary>
							/// 外部呼び出し用ステップ列挙.
							/// </summary>
							public enum openType
							{
								// Belt.
								kBelt,
								// Dispersion.
								kDispersion,
								// Dispersion Error.
								kDispersionError,
								// Auto.
								kAuto,
								// ChangeName.
								kChangeName,
								// SupportNotice.
								kSuportNotice,
							}
							
							/// <summary>
							/// ステップ列挙.
							/// </summary>
							private enum step
							{
								/// <summary>
								/// openWindow opens nothing in this step; it is set after each
								/// window has been opened.
								/// </summary>
								kNone,
								
								// Belt.
								kBelt,
								// Dispersion.
								kDispersion,
								// Dispersion Error.
								kDispersionError,
								// Auto.
								kAuto,
								// ChangeName.
								kChangeName,
								// SupportNotice.
								kSupportNotice,
								
								// サーバー.
								kSubmit,
								
								// 終了（透過）.
								kFinish,
							}
							
							/*
							 *	プロパティ.
							 */
							
							private step _step;
							/// <summary>
							/// The step that CloseAction copies into _step once WindowManager
							/// reports the window closed.
							/// </summary>
							private step _next;

							// ボタンアクション.
							private windowBodyData _wbdDispersion;
							private windowBodyData _wbdDispersionError;
							private windowBodyData _wbdAuto;
							private windowBodyData _wbdChangeName;
							
							private	SortStruct _sort;

							
							/// <summary>
							/// Map window button ids (1, 4, 8, 16) to handlers for the
							/// WindowManager open calls.
							/// </summary>
							private Dictionary<int, Action> _dicShut;
							private Dictionary<int, Action> _dicSortShut;
							private Dictionary<int, Action> _dicYesNo;
							private Dictionary<int, Action> _dicCenterOk;
							private Dictionary<int, Action> _dicCenterOkShut;

							private string _beltText;
							
							/// <summary>
							/// ウィンドウ.
							/// </summary>
							private string _windowKey = string.Empty;
						
							/// <summary>
							/// Builds each dialog's title and body data and the button maps. Before
							/// the tutorial ends, the shut button maps to a handler that does
							/// nothing; this choice is made once, when the window object is
							/// created.
							/// </summary>
							public MemberTeamWindow(){
								_wbdDispersion = new windowBodyData( LSE.enStr.Member_Member_Dissolution_WindowTitle, LSE.enStr.Member_Member_Dissolution_Window );
								_wbdDispersionError = new windowBodyData( LSE.enStr.Member_Member_DissolutionError_WindowTitle, LSE.enStr.Member_Member_DissolutionError_Window );
								_wbdAuto = new windowBodyData( LSE.enStr.Member_Member_AutoOrchestrate_WindowTitle, "Member_LinkWinW_04" );
								_wbdChangeName = new windowBodyData( LSE.enStr.Member_Member_TeamNameChange_WindowTitle, "Member_LinkWinM_06" );
								
								_dicShut = new Dictionary<int, Action>();
								_dicShut.Add( 1, DataManager.isTutorialEnd() ? ClickActionShut : (Action)ClickActionShutTutorial );

								_dicYesNo = new Dictionary<int, Action>();
								_dicYesNo.Add( 8, ClickActionYes );
								_dicYesNo.Add( 16, ClickActionShut );

								_dicCenterOk = new Dictionary<int, Action>();
								_dicCenterOk.Add( 4, ClickActionShut );

								_dicCenterOkShut = new Dictionary<int, Action>();
								_dicCenterOkShut.Add( 4, ClickActionChangeName );
								_dicCenterOkShut.Add( 1, ClickActionShut );
							}
							
							/*
							 *	・エレメント一致の有無.
							 */
							public int entElement { get; set; }
							
							public string inputTeamName { get; private set; }
							
							/*
							 *	アクション.
							 */
							
							public void init( openType type_ ){
								// An openType with no case leaves _step unchanged before Init
								// runs.
								switch( type_ ){
									case openType.kBelt:	_step = step.kBelt;	break;
									case openType.kDispersion:_step = step.kDispersion;	break;
									case openType.kDispersionError:_step = step.kDispersionError;	break;
									case openType.kAuto:	_step = step.kAuto;	break;
									case openType.kChangeName:	_step = step.kChangeName;	break;
									case openType.kSuportNotice:	_step = step.kSupportNotice;	break;
								}
								
								Init();
							}
							
							public void init( string text_ ){
								// Stores the belt text before init so that openWindow's kBelt case
								// shows it.
								_beltText = text_;
								init( openType.kBelt );
							}
							
							/// <summary>
							/// Polled until it returns true. In kSubmit it waits for server.submit,
							/// then finishes on success (taking the server's name) or abort; on NG
							/// it only restores touch. It returns false in that state. Every other
							/// step opens its window once and resets _step to kNone, so later polls
							/// don't reopen it, and then reports _sequeEnd.
							/// </summary>
							override
							public bool openWindow(){
								switch( _step ){
									case step.kSubmit:
										if( server.submit() == true ){
											// OK.
											if( server.success == true ){
												isEnter = true;
												inputTeamName = server.text;
												ClickActionUnification( step.kFinish );
											}
											// Abort.
											else if( server.isAbort == true ){
												ClickActionUnification( step.kFinish );
											}
											// NG.
											else{
												Common.NoTouchManager.touchPermit = true;
											}
											_step = step.kNone;
										}
										return false;
									case step.kBelt:
										Common.WindowManager.belt1LineScrollOpen( _kWindowKey, _beltText, CloseActionBelt );
										break;
									case step.kDispersion:
										Common.WindowManager.boxOpenId12( _kWindowKey, _wbdDispersion.title , _wbdDispersion.body, Common.WindowManager.scrollType.kScroll02, _dicYesNo, CloseAction );
										break;
									case step.kDispersionError:
										Common.WindowManager.boxOpenId02( _kWindowKey, _wbdDispersionError.title , _wbdDispersionError.body, Common.WindowManager.scrollType.kScroll02, _dicCenterOk, CloseAction );
										break;
									case step.kAuto:
									{
										Common.WindowManager.boxOpenId41( _kWindowKey, _wbdAuto.title , _wbdAuto.pref, Common.WindowManager.scrollType.kScroll03clippingNone, _dicShut, CloseAction );
										UnityEngine.GameObject obj = Common.WindowManager.bodyObject( _kWindowKey );
										
										// Binds Ctrl_Btn01 to Ctrl_Btn03 to action objects
										// carrying 1 to 3; the chosen number ends up in
										// entElement.
										for( int j = 1; j <= 3; ++j ){
											MemberTeamWindowActionClass cs = new MemberTeamWindowActionClass( this, j );
											Util.attachClickEventToObject( Util.getChild( obj, "Ctrl_Btn" + Util.padInt2Str( j, 2 ) ), cs.action );
										}
										break;
									}
									case step.kChangeName:
									{
										Common.WindowManager.boxOpenId11( _kWindowKey, _wbdChangeName.title , _wbdChangeName.pref, Common.WindowManager.scrollType.kScroll01, _dicCenterOkShut, CloseAction );
										UnityEngine.GameObject obj = Common.WindowManager.bodyObject( _kWindowKey );

										obj.setUILabelTextFromId( "LabelS_Text", LSE.enStr.Member_Member_TeamNameChange_Window11 );
										// On HTC devices the input's return key submits.
										if ( InputCheck.isHtcDevice() == true ){
											obj.getChildComp<UIInput>( "Ctrl_NamePanel" ).onReturnKey = UIInput.OnReturnKey.Submit;
										}
										break;
									}
									case step.kSupportNotice:
										Common.WindowManager.boxOpenId12( _kWindowKey, StringIchuManager.getString( LSE.enStr.Member_Member_Support02_WindowTitle ), StringIchuManager.getString( LSE.enStr.Member_Member_Support02_Window ), Common.WindowManager.scrollType.kScroll01, _dicCenterOk, CloseAction );
										break;
								}

								_step = step.kNone;
								return _sequeEnd;
							}

							private void ClickActionYes(){
		 						// 解散呼び出し元へ.
								isEnter = true;
								ClickActionUnification( step.kFinish );
							}
							
							/// <summary>
							/// Records the chosen auto option (1 to 3) in entElement, sets isEnter
							/// and closes toward finish.
							/// </summary>
							private void ClickActionAutoTeam( int idx_ ){
		 						isEnter = true;
								entElement = idx_;
		 						Common.ResidentCueManager.clickPlay();
								ClickActionUnification( step.kFinish );
							}
							
							/// <summary>
							/// Ignored while touch is blocked. ret becomes true only if stringCheck
							/// invokes its first callback. A passing name different from the
							/// default TeamName1 text starts a kTeamNameReg submit and blocks touch
							/// until openWindow resolves it; the default name closes without a
							/// submit. A failing name leaves the window open.
							/// </summary>
							private void ClickActionChangeName(){
								if( Common.NoTouchManager.touchPermit == false ){ return; }
								
								string name = Common.WindowManager.bodyObject( _kWindowKey ).getChildComp<UILabel>( "Ctrl_NamePanel/LabelS_TeamName" ).text;
								bool ret = false;
								Action func = ()=>{
									ret = true;    
								};
								name.stringCheck( func, null, null );
								if ( ret == true ){
									if ( name != StringIchuManager.getString( LSE.enStr.Member_Member_TeamName1 ) ){
										server.init( MemberSubmitServer.submitType.kTeamNameReg );
										server.text = name;
										// 押せませんネー.
										Common.NoTouchManager.touchPermit = false;
										_step = step.kSubmit;
									}else{
			 							ClickActionUnification( step.kFinish );
									}
								}
							}
							
							/// <summary>
							/// Closing is two-phase: the target step is stored here, and
							/// CloseAction applies it when WindowManager calls back.
							/// </summary>
							private void ClickActionUnification( step step_ ){
								_next = step_;
								Close();
							}
							
							private void ClickActionShut(){
								if( Common.NoTouchManager.touchPermit == false ){ return; }
								ClickActionUnification( step.kFinish );
							}
							
							private void ClickActionShutTutorial(){
								// 触らせへんで・・・
							}
							
							private void Close(){
								Common.WindowManager.close( _kWindowKey );
							}
							
							/// <summary>
							/// On kFinish it marks the sequence ended so openWindow returns true,
							/// and restores touch.
							/// </summary>
							private void CloseAction(){
								if( _next == step.kFinish ){
									_sequeEnd = true;
									Common.NoTouchManager.touchPermit = true;
								}

								_step = _next;
							}

							/// <summary>
							/// The belt has no buttons, so closing it always counts as an entered
							/// finish.
							/// </summary>
							private void CloseActionBelt(){
								_next = step.kFinish;
								isEnter = true;
								CloseAction();
							}
							
							/// <summary>
							/// Carries a button index into ClickActionAutoTeam, since the click
							/// callback takes no arguments.
							/// </summary>
							private class MemberTeamWindowActionClass
							{
								private MemberTeamWindow _main;
								
								private int _idx;
								
								public MemberTeamWindowActionClass( MemberTeamWindow main_, int idx_ ){
									_main = main_;
									_idx = idx_;
								}
								
								public void action(){
									_main.ClickActionAutoTeam( _idx );
								}
							}
						}
						
						/// <summary>
						/// アクションの種類.
						/// </summary>
						protected enum StepAction{
							/// <summary>
							/// Slot modes set by SwitchChangeAction; kInfo is used only briefly
							/// during a long press.
							/// </summary>
							kNone,
							kSelect,
							kPosition,	// 交換.
							kLeader,	// リーダー交換.
							kInfo,		// キャラ情報.
						}
					}

					/// ////////////////////////////////////////////////////////////////
					/// /* メン・バー画面(TOP)の処理プログラム.  */////////////////////
					/// ////////////////////////////////////////////////////////////////
					private partial class MemberTop : MemberSC
					{
						/*
						 *	定数.
						 */
						
						private const string _kTitle = "Title_00Top";
						
						/*
						 *	プロパティ.
						 */
						
						private MenuGameObject _mgo;

						/*
						 *	New Icon.
						 */
						public const string kAnnounceKey = "MemberTop";
						/// <summary>
						/// クリックイベントを起こしたときにNewIconの表示を合わせるために必要.
						/// </summary>
						private	List<clickStrcut>	_newIconList;	// All.
						
						/// <summary>
						/// アルバムは他と個別で必要.(MemberAlbum.cs)
						/// </summary>
						private	clickStrcut	_newIconalbum;
						
						/// <summary>
						/// グループは他と表示されるタイミングが違うカナ？（Ｘ７：ＮＧ）
						/// </summary>
						private	clickStrcut	_newIconGroup;

						public MemberTop ()
						{}

						override
						public void awake(){
							base.awake();
							string[] animationKeyList = root.GetAnimationKey() ;
							_mgo = Util.getMenuGameObject(root._mainObject.getChild("AnchorRightTop/Member_Top"), animationKeyList );
							_mgoList.AddRange(new MenuGameObject[]{_mgo});
							
							_delegateList = new List<MenuButtonClickEventDelegate>();
							
							List<clickStrcut>	list = new List<clickStrcut>();
							list.Add(new clickStrcut( "Btn_01Team", 1 ));
							list.Add(new clickStrcut( "Btn_02Lesson", 2 ));
							list.Add(new clickStrcut( "Btn_03Change", 3 ));
							list.Add(new clickStrcut( "Btn_04Graduate", 4 ));
							list.Add(new clickStrcut( "Btn_05Affiliation", 5 ));
							list.Add(new clickStrcut( "Btn_08Support", 8 ));

							_newIconList = new List<clickStrcut>();
							_newIconList.AddRange( list );
							
							list.Add(new clickStrcut( "Btn_06Album", 6 ));
							// Count-1 picks the entry just added, here the album and then the
							// group.
							_newIconalbum = list[ list.Count-1 ];
							list.Add(new clickStrcut( "Btn_07Group", 7 ));
							_newIconGroup = list[ list.Count-1 ];

							for(int i = 0, l = list.Count; i < l; ++i){
								MemberTopActionClass cs = new MemberTopActionClass(this, list[i].index);
								_delegateList.Add(Util.attachClickEventToObject(_mgo.gameObj.getChild(list[i].name), cs.action));
							}
							
							list = null;
						}
						
						override
						public void init(){
							// Initialisation runs through RatorInit under kRator instead of
							// finishing in this call.
							_rator = RatorInit();
							_process = Process.kRator;
						}
						
						override
						public void backAction(){
							// Back from the top menu goes straight to the home screen.
							root.MoveHome();
						}
					}
				}
			}
		}
	}
}
