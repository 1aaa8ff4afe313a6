/*
 * Answers questions about the player's units (six-slot card line-ups with a leader) and songs by
 * reading the shared _instance's _basicInfoData and _lowFrequencyData. Unit helpers walk the fixed
 * slots card_no_1 to card_no_6, skip empty slots, and resolve each card number through lookups
 * such as cardInfo to sum stats, count members or check group completeness. The removal and swap
 * helpers edit the UnitIdData objects stored in unitList in place, so the changes are seen by
 * every later reader of unitList. Song helpers join the user's per-song, per-difficulty records
 * with the normal, special, event and guerrilla master tables, checked in that order. Most methods
 * index dictionaries directly, so the data must be loaded before they are called.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using PrideRia;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;

namespace Scenes.Common {

public partial class DataManager : MonoBehaviour {

	/// <summary>
	/// Looks up the card's master status and the owned copy, then reads the skill master with the
	/// skill id as a string key; true only when the owned skill level equals that skill's
	/// skill_level_max.
	/// </summary>
	public static  bool cardNoIsSkillMax( long? cardNo_ )
	{
		CardStatus cardStatus_ = cardInfo( cardNo_ );
		HaveCardListData hardCard = hardCardInfo( cardNo_ );
		string key = cardStatus_.skill_id.ToString();
		return hardCard.skill_level == _instance._lowFrequencyData.m_skill[ key ].skill_level_max;
	}

	// マックスのレベルかどうか
	public static bool cardNoIsLevelMax( long? cardNo_ )
	{
		// Both lookups use the same card number; the owned level is compared to the master maximum
		// with exact equality.
		CardStatus cardStatus_ = cardInfo( cardNo_ );
		HaveCardListData hardCard = hardCardInfo( cardNo_ );
		return cardStatus_.card_level_max == hardCard.card_level;
	}

	
	public static Dictionary< string , UnitIdData > unitList
	{
		get
		{
			// The keys are unit numbers held as strings; the values are the live unit objects,
			// which the editing methods below change directly.
			return _instance._basicInfoData.user.u_card_unit;
		}
	}
	
	// danger
	public static UnitIdData mainUnit
	{
		get
		{
			// Returns the first unit whose flag is 1, in the dictionary's enumeration order, or
			// null when no unit has the flag.
			foreach( var unit in unitList )
			{
				if( unit.Value.main_unit_flag == 1 )
				{
					return unit.Value;
				}
			}
			return null;
		}
	}
	
	public static int mainUnitIndexNum
	{
		get
		{
			// Same search as mainUnit, but returns the unit's key parsed as an int, so a
			// non-numeric key makes int.Parse throw a FormatException; 0 is returned when no unit
			// is flagged.
			foreach( var unit in unitList )
			{
				if( unit.Value.main_unit_flag == 1 )
				{
					return int.Parse( unit.Key );
				}
			}
			return 0;
		}
	}
	
	// danger
	public static CardStatus leaderCardInfo
	{
		get
		{
			// Writes into the single shared _cardStatus object and returns it instead of a new
			// instance, so a later call here or to nowLeaderCardInfo overwrites currentCardNo for
			// anyone still holding the returned object.
			_instance._cardStatus.currentCardNo = mainUnit.leader_card_no;
			Sys.Log("メインユニットカード:" + _instance._cardStatus.currentCardNo );
			return _instance._cardStatus;
		}
	}
	
	public static bool leaderIsVoiceIchu()
	{
		// The leader's chara id becomes the string key into m_chara.
		string key = leaderCardInfo.chara_id.ToString();
		//モブキャラか素材キャラなら一抽しないようにしない
		if( _instance._lowFrequencyData.m_chara[ key ].mob_chara_flag == 0 &&
			_instance._lowFrequencyData.m_chara[ key ].material_chara_flag == 0 
		   )
		{
			// True only when the chara is flagged as neither mob nor material; a value other than
			// 0 in either flag gives false.
			return true;
		}
		return false;
	}
	
	public static bool cardNoVoiceIchu( long? cardNo_ )
	{
		// Same rule as leaderIsVoiceIchu, but applied to any card number through its chara
		// parameter data.
		CharaParamInfoData charaInfo = cardNoToCharaParamIfoData( cardNo_ );

		string key = charaInfo.chara_id.ToString();
		//モブキャラか素材キャラなら一抽しないようにしない
		if( _instance._lowFrequencyData.m_chara [ key ].mob_chara_flag == 0 &&
			_instance._lowFrequencyData.m_chara [ key ].material_chara_flag == 0
		   )
		{
			return true;
		}
		return false;
	}

	public static bool isMaterialCard( long? cardNo_ )
	{
		// Only a material flag of exactly 1 counts; the mob flag is not checked here.
		CharaParamInfoData charaInfo = cardNoToCharaParamIfoData( cardNo_ );
		string key = charaInfo.chara_id.ToString();
		if( _instance._lowFrequencyData.m_chara [ key ].material_chara_flag == 1 )
		{
			return true;
		}
		return false;
	}

	// 演出用のキャラリストを取得する。 maybe.
	// timecheck :  true ok
	// pinpoint : not NULL 指定charaIdを取得する false
	
	public static List<CharaInfoListData> voiceCharaList(bool timeCheck_ = true, List<ushort> pinpointChrId_ = null )
	{
		// Returns null rather than an empty list whenever the data is missing, the voice files are
		// missing, an exception occurs or nothing matches, so callers must check for null.
		if( _instance._lowFrequencyData == null )
		{
			return null;
		}

		// モブキャラは除く
		StringBuilder buildPath = StringBuildManager.GetBuild();
		// The path is the voice folder plus the title-call name; both the .acb and the .awb file
		// must exist on disk, or no list is built.
		buildPath.Append( addVoicePath() );
		buildPath.Append( ConstManager.kTitleCallVoice );

		if( !System.IO.File.Exists( buildPath.ToString() + ".acb") ||
			!System.IO.File.Exists( buildPath.ToString() + ".awb")     )
		{
			return null;
		}

		List<CharaInfoListData> returnList = new List<CharaInfoListData>();
		try {
			// Exceptions thrown anywhere in this loop, for example while reading a chara entry,
			// are caught below and turn the whole result into null.
			foreach( var key in _instance._lowFrequencyData.m_chara )
			{
				if( _instance._lowFrequencyData.m_chara.ContainsKey( key.Key  ))
				{
					//Pinpoint指定されている場合は処理を分ける
					if( pinpointChrId_ != null )
					{
						// With a pinpoint list, a chara is kept only if its chara_id equals one of
						// the listed ids; for example, with the list [3, 8], a chara with id 5 is
						// skipped.
						bool oKNum = false;
						for( int i = 0 ; i < pinpointChrId_.Count ; i++ )
						{
							if( _instance._lowFrequencyData.m_chara[key.Key].chara_id == pinpointChrId_[i] )
							{
								oKNum = true;
								break;
							}
						}
						if( oKNum == false )
						{
							continue;
						}
					}

					//モブキャラか素材キャラなら一抽しないようにしない
					if( _instance._lowFrequencyData.m_chara[key.Key].mob_chara_flag   == 0 &&
						_instance._lowFrequencyData.m_chara[key.Key].material_chara_flag == 0 
					   )
					{
						// With timeCheck_ true, a chara is added only once
						// TimeManager.overStartDay accepts its op_date; with false, every non-mob,
						// non-material chara is added.
						if( timeCheck_ != false )
						{
							if( TimeManager.overStartDay( key.Value.op_date ) )
							{
								returnList.Add( key.Value );
							}
						}
						else
						{
							returnList.Add( key.Value );
						}
					}
				}	
			}
		}catch( SystemException )
		{
			return null;
		}
		// An empty result is turned into null, matching the early returns above.
		return returnList.Count <= 0 ? null : returnList;
		
	}
	
	public static List<CharaInfoListData> voiceCharaListNonVoiceCheck()
	{
		if( _instance._lowFrequencyData == null )
		{
			return null;
		}
		
		// Same mob and material filter as voiceCharaList, but with no check for voice files, no
		// pinpoint list and no date check.
		List<CharaInfoListData> returnList = new List<CharaInfoListData>();
		try {

			foreach( var key in _instance._lowFrequencyData.m_chara )
			{
				if( _instance._lowFrequencyData.m_chara.ContainsKey( key.Key  ) &&
				    _instance._lowFrequencyData.m_chara[key.Key].mob_chara_flag   == 0 &&
				    _instance._lowFrequencyData.m_chara[key.Key].material_chara_flag == 0 
				   )
				{
					returnList.Add( key.Value );
				}	
			}
		}catch( SystemException )
		{
			return null;
		}
		return returnList.Count <= 0 ? null : returnList;
		
	}

	public static CardStatus nowLeaderCardInfo( UnitIdData current_ )
	{
		// Uses the same shared _cardStatus object as leaderCardInfo, so the two calls overwrite
		// each other's card number.
		_instance._cardStatus.currentCardNo = current_.leader_card_no;
		return _instance._cardStatus;
	}
	
	public static ushort? nowLeaderCardGroupId( UnitIdData current_ )
	{
		// The group id is nullable; a leader whose chara has no group gives null.
		return cardNoToCharaInfo( current_.leader_card_no ).group_id;
		
	}
	
	public static bool isGroupFullMember( UnitIdData current_, Action<int> result_ = null )
	{
		// A leader without a group id means the unit cannot be a full group, so the method returns
		// false and result_ is not called.
		ushort? group_id_ = cardNoToCharaInfo( current_.leader_card_no ).group_id;
		if( group_id_ == null )
		{
			return false;
		}
		bool retVal = false;
		string str = cardNoToCharaInfo( current_.leader_card_no ).group_id.ToString();
		// The group must exist in m_chara_group; the next line indexes it directly after the
		// assertion.
		Sys.Assert( _instance._lowFrequencyData.m_chara_group.ContainsKey( str ), "dic key nothing" );
		Dictionary< string , CharaGroupListData > group_ = _instance._lowFrequencyData.m_chara_group[ str ];
		
		// The keys of this dictionary act as a set of the group's members that are still missing;
		// the bool values are never read.
		Dictionary<string, bool> menber = new Dictionary<string, bool>();
		foreach( var Key in group_ )
		{
			//中身なんでもいいからキー
			menber.Add( Key.Key , false );
		}
		
		// Each slot's chara_id is turned into a string and removed from the missing set if it is
		// there; ids from outside the group and repeated ids change nothing.
		Action< ushort > checkMenber = ( cardId_ ) =>
		{
			string key = cardId_.ToString();
			if( menber.ContainsKey( key ) )
			{
				menber.Remove( key );
			}
		};

		if( current_.card_no_1 != null )
		{
			checkMenber( cardInfo( current_.card_no_1 ).chara_id );
		}
		
		if( current_.card_no_2 != null )
		{
			checkMenber( cardInfo( current_.card_no_2 ).chara_id );
		}
		
		if( current_.card_no_3 != null )
		{
			checkMenber( cardInfo( current_.card_no_3 ).chara_id );
		}
		
		if( current_.card_no_4 != null )
		{
			checkMenber( cardInfo( current_.card_no_4 ).chara_id );
		}
		
		
		if( current_.card_no_5 != null )
		{
			checkMenber( cardInfo( current_.card_no_5 ).chara_id );
		}
		
		if( current_.card_no_6 != null )
		{
			checkMenber( cardInfo( current_.card_no_6 ).chara_id );
		}
		
		// Example: a group with four members and a unit that holds three of them leaves one key,
		// so the method returns false and result_ receives 1.
		if( menber.Count == 0 )
		{
			retVal = true;
		}
		
		if( result_ != null )
		{
			result_( menber.Count );
		}
		
		menber.Clear();
		menber = null;
		return retVal;
	}
	
	// ユニットのhp合計値
	public static uint groupTotalHp( UnitIdData current_ )
	{
		// The lambda captures ret, so each occupied slot's hp is added to it as GroupCheck walks
		// the slots; an empty unit gives 0.
		uint ret = 0;
		GroupCheck( current_, ( CardStatus card ) => {
			ret += card.hp();
		});
		return ret;
	}
	
	//　総ワイルド数
	public static uint groupTotalWild( UnitIdData current_ )
	{
		uint ret = 0;
		GroupCheck( current_, ( CardStatus card ) => {
			ret += card.wild();
		});
		return ret;
	}
	
	// 全ポピュラー数
	public static uint groupTotalPop( UnitIdData current_ )
	{
		uint ret = 0;
		GroupCheck( current_, ( CardStatus card ) => {
			ret += card.pop();
		});
		return ret;
	}
	
	// 全カッコウよさ数
	public static uint groupTotalCool( UnitIdData current_ )
	{
		uint ret = 0;
		GroupCheck( current_, ( CardStatus card ) =>
		           {
			ret += card.cool();
		});
		return ret;
	}
	
	// 　総数取るのに使ってる
	static void GroupCheck( UnitIdData current_ ,Action<CardStatus> delegate_ )
	{
		// Slots are visited in order 1 to 6, and empty ones are skipped; the leader field itself
		// is not visited, so the leader counts only if it also sits in a slot.
		if( current_.card_no_1 != null )
		{
			delegate_( cardInfo( current_.card_no_1 ) );
		}
		
		if( current_.card_no_2 != null )
		{
			delegate_( cardInfo( current_.card_no_2 ) );
		}
		
		if( current_.card_no_3 != null )
		{
			delegate_( cardInfo( current_.card_no_3 ) );
		}
		
		if( current_.card_no_4 != null )
		{
			delegate_( cardInfo( current_.card_no_4 ) );
		}
		
		if( current_.card_no_5 != null )
		{
			delegate_( cardInfo( current_.card_no_5 ) );
		}
		
		if( current_.card_no_6 != null )
		{
			delegate_( cardInfo( current_.card_no_6 ) );
		}
	}

	public static List<CardStatus> unitMemberList( UnitIdData current_ )
	{
		List<CardStatus> member = new List<CardStatus>();
		Action<long?> addAct = ( long? no ) =>
		{
			// Unlike leaderCardInfo, each member gets its own new CardStatus bound to _instance,
			// so the entries do not share state.
			CardStatus tmpNo = new CardStatus( _instance );
			tmpNo.currentCardNo = no;
			member.Add( tmpNo );
		};
		
		if( current_.card_no_1 != null )
		{
			addAct( current_.card_no_1 );
		}
		
		if( current_.card_no_2 != null )
		{
			addAct( current_.card_no_2 );
		}
		
		if( current_.card_no_3 != null )
		{
			addAct( current_.card_no_3 );
		}
		
		if( current_.card_no_4 != null )
		{
			addAct( current_.card_no_4 );
		}
		
		if( current_.card_no_5 != null )
		{
			addAct( current_.card_no_5 );
		}
		
		if( current_.card_no_6 != null )
		{
			addAct( current_.card_no_6 );
		}
		return member;
	}

	public static int unitMemberCount( UnitIdData current_ )
	{
		// Counts occupied slots only, from 0 to 6; the leader field is not counted on its own.
		int count = 0;
		if( current_.card_no_1 != null )
		{
			count++;
		}
		
		if( current_.card_no_2 != null )
		{
			count++;
		}
		
		if( current_.card_no_3 != null )
		{
			count++;
		}
		
		if( current_.card_no_4 != null )
		{
			count++;
		}
		
		if( current_.card_no_5 != null )
		{
			count++;
		}
		
		if( current_.card_no_6 != null )
		{
			count++;
		}
		return count;
	}

	public static int unitIchuCount( UnitIdData current_ )
	{
		int count = 0;
		// The null check runs first, so cardNoVoiceIchu is never called for an empty slot.
		if( current_.card_no_1 != null && cardNoVoiceIchu( current_.card_no_1 )  )
		{
			count++;
		}
		
		if( current_.card_no_2 != null && cardNoVoiceIchu( current_.card_no_2 )  )
		{
			count++;
		}
		
		if( current_.card_no_3 != null && cardNoVoiceIchu( current_.card_no_3 )  )
		{
			count++;
		}
		
		if( current_.card_no_4 != null && cardNoVoiceIchu( current_.card_no_4 )  )
		{
			count++;
		}
		
		if( current_.card_no_5 != null && cardNoVoiceIchu( current_.card_no_5 )  )
		{
			count++;
		}
		
		if( current_.card_no_6 != null && cardNoVoiceIchu( current_.card_no_6 )  )
		{
			count++;
		}
		return count;
	}
	
	//　編成使用できるキャラかどうか
	public static List<ushort> unitMemberInCharaList( ushort charaId_ ,UnitIdData current_ )
	{
		
		List<ushort> member = new List<ushort>();
		// Skips the leader's own card and collects the card_id, not the card number, of every
		// other slot holding the given chara; two such cards give two entries, possibly with the
		// same id.
		if( current_.card_no_1 != null && 
		   current_.card_no_1 != current_.leader_card_no  &&
		   cardInfo( current_.card_no_1 ).chara_id == charaId_ )
		{
			member.Add( cardInfo( current_.card_no_1 ).card_id );
		}
		
		if( current_.card_no_2 != null && 
		   current_.card_no_2 != current_.leader_card_no && 
		   cardInfo( current_.card_no_2 ).chara_id == charaId_ )
		{
			member.Add( cardInfo( current_.card_no_2 ).card_id );
		}
		
		if( current_.card_no_3 != null && 
		   current_.card_no_3 != current_.leader_card_no &&
		   cardInfo( current_.card_no_3 ).chara_id  == charaId_ )
		{
			member.Add( cardInfo( current_.card_no_3 ).card_id );
		}
		
		if( current_.card_no_4 != null &&
		   current_.card_no_4 != current_.leader_card_no &&
		   cardInfo( current_.card_no_4 ).chara_id  == charaId_ )
		{
			member.Add( cardInfo( current_.card_no_4 ).card_id );
		}
		
		if( current_.card_no_5 != null &&
		   current_.card_no_5 != current_.leader_card_no &&
		   cardInfo( current_.card_no_5 ).chara_id  == charaId_ )
		{
			member.Add( cardInfo( current_.card_no_5 ).card_id );
		}
		
		if( current_.card_no_6 != null &&
		   current_.card_no_6 != current_.leader_card_no &&
		   cardInfo( current_.card_no_6 ).chara_id  == charaId_ )
		{
			member.Add( cardInfo( current_.card_no_6 ).card_id );
		}
		
		return member;
	}
	
	
//------------------------------------
//	ユニット編成じゃない時
//------------------------------------
	
	public static bool allUnitMemberRemove( long cardNum_ ) 
	{
		// Applies unitMemberRemove to every unit and always returns true, whether or not the card
		// was found.
		foreach ( var unit in unitList ) 
		{
			//unitにメンバーがいるかチェック
			unitMemberRemove( unit.Value, cardNum_);
		}
		return true;
	}
	
	public static bool unitMemberRemove( UnitIdData unit_, long cardNum_)
	{
		// UnitIdData is a reference type, since mainUnit can return null, so tmp is the same
		// object as unit_ and every change lands in the stored unit.
		UnitIdData tmp = unit_;
		
		// リーダーのカード削除
		if ( tmp.leader_card_no == cardNum_ && tmp.leader_card_no != null ) {
			tmp.leader_card_no = null;
		}

		// 1枚目のカード削除
		if ( tmp.card_no_1 == cardNum_ && tmp.card_no_1 != null ) {
			tmp.card_no_1 = null;
		}

		// 2枚目のカード削除
		if ( tmp.card_no_2 == cardNum_ && tmp.card_no_2 != null ) {
			tmp.card_no_2 = null;
		}

		// 3枚目のカード削除
		if ( tmp.card_no_3 == cardNum_ && tmp.card_no_3 != null ) {
			tmp.card_no_3 = null;
		}

		// 4枚目のカード削除
		if ( tmp.card_no_4 == cardNum_ && tmp.card_no_4 != null ) {
			tmp.card_no_4 = null;
		}

		// 5枚目のカード削除
		if ( tmp.card_no_5 == cardNum_ && tmp.card_no_5 != null ) {
			tmp.card_no_5 = null;
		}

		// 6枚目のカード削除
		if ( tmp.card_no_6 == cardNum_ && tmp.card_no_6 != null ) {
			tmp.card_no_6 = null;
		}

		// ユニットリーダーがいない且つメンバーが一枚以上存在する場合
		// 誰かいるけどリーダーがいないことあるんだよ
		if ( (tmp.leader_card_no == null ) && unitMemberCount( tmp ) > 0 ) {

		// 4枚目が存在する場合
		if ( tmp.card_no_4 != null ) {
				tmp.leader_card_no = tmp.card_no_4;
			}
			// 3枚目が存在する場合
			else if ( tmp.card_no_3 != null ) {
				tmp.leader_card_no = tmp.card_no_3;
			}
			// 5枚目が存在する場合
			else if ( tmp.card_no_5 != null ) {
				tmp.leader_card_no = tmp.card_no_5;
			}
			// 2枚目が存在する場合
			else if ( tmp.card_no_2 != null ) {
				tmp.leader_card_no = tmp.card_no_2;
			}
			// 6枚目が存在する場合
			else if ( tmp.card_no_6 != null ) {
				tmp.leader_card_no = tmp.card_no_6;
			}
			// 1枚目が存在する場合
			else if ( tmp.card_no_1 != null ) {
				tmp.leader_card_no = tmp.card_no_1;
			}
		}
		// Always returns true; if the unit becomes empty, the leader is left null.
		return true;
	}
	
	//白紙からユニットチェンジをするために使用するメソッド
	public static bool allUnitMemberChange( long removeCardNo_, long addCardNo_ ) 
	{
		// Replaces every occurrence of the old card number, in the leader field and in all six
		// slots of every unit, in place; no leader is chosen again and the result is always true.
		foreach( var unit in unitList )
		{
			UnitIdData tmp = unit.Value;
			if( tmp.leader_card_no == removeCardNo_ && tmp.leader_card_no != null) {
				tmp.leader_card_no = addCardNo_;
			}
			if( tmp.card_no_1 == removeCardNo_ && tmp.card_no_1 != null){
				tmp.card_no_1 = addCardNo_;
			}
			if( tmp.card_no_2 == removeCardNo_ && tmp.card_no_2 != null){
				tmp.card_no_2 = addCardNo_;
			}
			if( tmp.card_no_3 == removeCardNo_ && tmp.card_no_3 != null){
				tmp.card_no_3 = addCardNo_;
			}
			if( tmp.card_no_4 == removeCardNo_ && tmp.card_no_4 != null){
				tmp.card_no_4 = addCardNo_;
			}
			if( tmp.card_no_5 == removeCardNo_ && tmp.card_no_5 != null){
				tmp.card_no_5 = addCardNo_;
			}
			if( tmp.card_no_6 == removeCardNo_ && tmp.card_no_6 != null){
				tmp.card_no_6 = addCardNo_;
			}
		}
		return true;
	}


	public static int unitCharaVariationCount( UnitIdData current_ )
	{

		// Only the keys are used, as a set of distinct chara ids; the stored 0 values are never
		// read.
		Dictionary< ushort , int > charaCount = new Dictionary< ushort , int >();
		
		// Adds the chara id of each occupied slot that passes cardNoVoiceIchu; the returned bool
		// is always true and is ignored.
		bool IchuCount( long? cardNo_ )
		{
			if( cardNo_ != null && cardNoVoiceIchu( cardNo_ ) )
			{
				if( charaCount.ContainsKey( cardNoToCharaInfo( cardNo_ ).chara_id ) != true )
				{
					charaCount[ cardNoToCharaInfo( cardNo_ ).chara_id ] = 0;
				}
				
			}
			return true;
		}
		
		IchuCount( current_.card_no_1 );
		IchuCount( current_.card_no_2 );
		IchuCount( current_.card_no_3 );
		IchuCount( current_.card_no_4 );
		IchuCount( current_.card_no_5 );
		IchuCount( current_.card_no_6 );
		
		// Example: slots holding chara 5, chara 5, chara 7 and one mob card give 2.
		return charaCount.Count;
	}


	//----------------------------

	static Dictionary< string , Dictionary< string , SongListData > > SongDic()
	{

		// Outer key is the song id as a string; the inner key is the difficulty as a string.
		return _instance._basicInfoData.user.u_song;
	}
	
	// 通常譜面List
	public static List< SongListData > normalSongList( int diffcult_ )
	{
		return SongTypeList( 1 , diffcult_ );
	}

	// 特殊譜面List
	public static List< SongListData > specialSongList( int diffcult_ )
	{
		return SongTypeList( 2 , diffcult_ );
	}

	/// <summary>
	/// 譜面リストを取得する
	/// type: * 1 or 2 or 3 or 4
	///			1 :通常譜面
	///			2 :特定譜面
	///			3 :イベント譜面
	///			4 :ゲリラ譜面
	///		DifficultyType : 1 ~ 4 (強さの順)
	///			
	/// </summary>
	/// <returns>The type list.</returns>
	/// <param name="diffcult_">Difficulty type.</param>
	public static List< SongListData > SongTypeList( int type_ ,int diffcult_ )
	{

		List< SongListData > retSongList = new List< SongListData>();

		Dictionary< string , SpecialSongListData > search = null;

		switch( type_ )
		{
		case 1:
			// Normal songs come from the low-frequency data, while the other three types come from
			// the master data.
			search = _instance._lowFrequencyData.m_song_normal;
			break;
		case 2:
			search = _instance._basicInfoData.master.m_song_special;
			break;
		case 3:
			search = _instance._basicInfoData.master.m_song_event;
			break;
		case 4:
			search = _instance._basicInfoData.master.m_song_guerrilla;
			break;
		default:
			break;
		}

		// Walks the user's own song records and keeps one only when its song id is in the chosen
		// table and a record exists for the difficulty; for example, type 1 and difficulty 3 add
		// u_song["12"]["3"] when song "12" is a normal song.
		foreach( var key in SongDic() )
		{
			if( search.ContainsKey( key.Key ) )
			{
				string difficultyType = diffcult_.ToString();
				if( key.Value.ContainsKey( difficultyType ) )
				{
					retSongList.Add( key.Value[difficultyType] );
				}
			}
		}
		return retSongList;
	} 
	
	// UserDataに入ってないんです
	
	//  曲の基礎データ
	public static SpecialSongListData songInfo( ushort id_ )
	{
		string key = id_.ToString();

		// The tables are tried in the order normal, special, event, guerrilla, and the first one
		// holding the id wins; null when none holds it.
		if( _instance._lowFrequencyData.m_song_normal.ContainsKey( key ) )
		{
			return _instance._lowFrequencyData.m_song_normal[ key ];
		}
		else if ( _instance._basicInfoData.master.m_song_special.ContainsKey( key ) )
		{
			return _instance._basicInfoData.master.m_song_special[ key ];
		}
		else if( _instance._basicInfoData.master.m_song_event.ContainsKey( key ) )
		{
			return _instance._basicInfoData.master.m_song_event[ key ];
		}
		else if( _instance._basicInfoData.master.m_song_guerrilla.ContainsKey( key ))
		{
			return _instance._basicInfoData.master.m_song_guerrilla[ key ];
		}
		return null;
	}

	public static SpecialSongDifficultyData songInData( ushort id_ ,int diffcult_ )
	{
		string key = id_.ToString();
		string diffcult  = diffcult_.ToString();

		// The first table holding the song id decides the result: if that table lacks the
		// difficulty, null is returned and the later tables are not checked.
		if( _instance._lowFrequencyData.m_song_difficulty_normal.ContainsKey( key ) )
		{
			if( _instance._lowFrequencyData.m_song_difficulty_normal[ key ].ContainsKey( diffcult ) )
			{
				return _instance._lowFrequencyData.m_song_difficulty_normal[ key ][ diffcult ];
			}
			return null;
		}
		else if ( _instance._basicInfoData.master.m_song_difficulty_special.ContainsKey( key ) )
		{
			if( _instance._basicInfoData.master.m_song_difficulty_special[ key ].ContainsKey( diffcult ) )
			{
				return _instance._basicInfoData.master.m_song_difficulty_special[ key ][ diffcult ];
			}
			return null;
		}
		else if( _instance._basicInfoData.master.m_song_difficulty_event.ContainsKey( key ) )
		{
			if( _instance._basicInfoData.master.m_song_difficulty_event[ key ].ContainsKey( diffcult ) )
			{
				return _instance._basicInfoData.master.m_song_difficulty_event[ key ][ diffcult ];
			}
			return null;
		}
		else if( _instance._basicInfoData.master.m_song_difficulty_guerrilla.ContainsKey( key ) )
		{
			if( _instance._basicInfoData.master.m_song_difficulty_guerrilla[ key ].ContainsKey( diffcult ) )
			{
				return _instance._basicInfoData.master.m_song_difficulty_guerrilla[ key ][ diffcult ];
			}
			return null;
		}
		return null;
	}
	// 曲クリア報酬
	public static SpecialSongDifficultyData songReward( ushort id_ , int diffcult_ )
	{
		// Reward data is the same record that songInData returns for the song and difficulty.
		return songInData( id_ , diffcult_ );
	}


	
	public static SongListData haveSong( ushort id_,byte difficulty_ )
	{
		// The byte difficulty becomes the string key, for example 2 becomes "2"; null is returned
		// for an unknown song, a missing difficulty or an entry that is null.
		string song = id_.ToString();
		string diffculty = difficulty_.ToString();
		if( userData.u_song.ContainsKey( song ) != true )
		{
			return null;
		}
		
		if( userData.u_song[ song ].ContainsKey( diffculty ) != true )
		{
			return null;
		}
		
		if( userData.u_song[ song ][ diffculty ] != null )
		{
			return userData.u_song[ song ][ diffculty ];
		}
		return null;
	}
	

	static bool SongClear( string songId_ , string diffculty_ )
	{
		// True only when the user has a record for this song and difficulty and its clear_flag is
		// 1; the && order stops the lookups as soon as a key is missing.
		if( userData.u_song.ContainsKey( songId_ ) &&
			userData.u_song[ songId_ ].ContainsKey( diffculty_ ) &&
			userData.u_song[ songId_ ][ diffculty_ ].clear_flag == 1
		  )
		{
			return true;
		}
		return false;
	}

	public static UserData userData
	{
		get
		{
			// The same user object that unitList and SongDic read from.
			return _instance._basicInfoData.user;
		}
	}
}
}
