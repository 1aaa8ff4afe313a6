/*
 * Prepares and drives one live performance from inside the nested InGameInheritance class of
 * InGameMain. RapDataInit fills the static InGameRapData from the selected song, unit and friend
 * card, then loads the string categories that the title and credit lookups need. The setup helpers
 * (SetLoopEffectObject, the score readers and the animation helpers) build the lane effects, read
 * the note chart and stage the start animation. The result helpers copy server response data into
 * reward lists and local card state. Many helpers share outer scratch fields such as _keep, _step
 * and _pause, so their call order matters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scenes.Common;
using Scenes.InGame;
using Common.Data;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
		///// 継承用
		private partial class InGameInheritance {
			// MonoBehavior外からここを呼ぶ
			protected void MoveTitle() {
				// Goes through MoveGameEnd, so the stage is torn down and the time scale reset
				// before the title scene takes over.
				MoveGameEnd("Title");
			}
			private void MoveGameEnd(string next_) {
				// The stage UI roots are removed first, then the scene change is requested, and
				// only after that are the clock and step reset.
				RemoveStage();
				// 次のシーンへ移動
				moveNextScene(next_);
				// A pause sets Time.timeScale to 0, so restoring it here keeps a frozen clock from
				// carrying into the next scene.
				Time.timeScale = 1;
				_step = InGameConst.Step.kNone;
			}
			protected void RapDataInit()
			{
				// ライブ開始時の情報設定
				if( InGameRapData.outside.musicData == null )
				{
					// Each missing input falls back to a default: song 1, the main unit, and the
					// easy chart of the chosen song.
					InGameRapData.outside.musicData = DataManager.songInfo(1);
				}

				if( InGameRapData.outside.unitData == null )
				{
					InGameRapData.outside.unitData = DataManager.mainUnit;
				}

				if( InGameRapData.outside.musicDifficultyData == null )
				{
					// This must come after the musicData fallback, because it reads song_id from
					// musicData.
					InGameRapData.outside.musicDifficultyData = DataManager.songInData( InGameRapData.outside.musicData.song_id, ConstManager.kMusicDifficultyEasy );
				}

				// 曲属性
				InGameRapData.musicElement = InGameRapData.outside.musicData.song_type;
				// 曲ID
				InGameRapData.musicId = (int)InGameRapData.outside.musicData.song_name_id;
				// グループスキルID取得
				InGameRapData.groupId = DataManager.nowLeaderCardGroupId(InGameRapData.outside.unitData) ?? 0;

				// スキル所有キャラの属性を取得するためにDictionaryに代入
				// Dictionaryの配列にして、キーから値（Dic）が取れるようにする
				List<global::Common.Data.Client.CardStatus> cardList = DataManager.unitMemberList(InGameRapData.outside.unitData);
				// One dictionary per card, in unit order, with the friend card appended last, so
				// an index into this list is also a member slot.
				List<Dictionary<InGameConst.cardInfoKey, int>> cardInfo = new List<Dictionary<InGameConst.cardInfoKey, int>>();
				global::Common.Data.Client.CardStatus leaderCard = DataManager.nowLeaderCardInfo(InGameRapData.outside.unitData);
				int cardListCount = cardList.Count;
				// Refilled by SetCardData with the card numbers of owned cards; the friend card is
				// only added when it has a currentCardNo.
				_listFavoCardNo = new List<long>();

				for (int n = 0; n < cardListCount; n++) {
					global::Common.Data.Client.CardStatus card = cardList[n];
					SetCardData(card, ref cardInfo);
					// leaderIndex is the leader's position in cardList, which is also its index in
					// cardInfo, because the friend is appended after the loop.
					if (card.card_id == leaderCard.card_id) {
						UInt16? skillId = card.skill_leader_id;
						// A leader card with no skill_leader_id gives a groupSkillId of 0.
						InGameRapData.groupSkillId = Common.Util.null2Num(skillId == null?null:(int?)skillId, 0);
						InGameRapData.leaderIndex = n;
					}
				}
				// フレンドカードを末端に追加する
				SetCardData(InGameRapData.outside.cardStatusFriend, ref cardInfo);
				// The friend card is already the last entry here, so cardInfo holds cardList.Count
				// + 1 dictionaries.
				InGameRapData.cardInfo = cardInfo;
				InGameRapData.basePoint = new Dictionary<int, int>();

				// Creates keys 3, 2 and 1 with value 0 so that the indexer writes below always
				// find an entry; 3 is cool, 2 is pop and 1 is the sexy/wild stat.
				int[] keyArray = new int[] { 3, 2, 1 };
				for (int idx = 0; idx < keyArray.Length; idx++) {
					InGameRapData.basePoint.Add(keyArray[idx], 0);
				}
				//これを実行
				InGameRapData.basePoint[3] = (int)(DataManager.groupTotalCool(InGameRapData.outside.unitData) + InGameRapData.outside.cardStatusFriend.cool());	// クール
				// Each stat is the unit total plus the friend card's own value, cast to int.
				InGameRapData.basePoint[2] = (int)(DataManager.groupTotalPop(InGameRapData.outside.unitData) + InGameRapData.outside.cardStatusFriend.pop());	// ポップ
				InGameRapData.basePoint[1] = (int)(DataManager.groupTotalWild(InGameRapData.outside.unitData) + InGameRapData.outside.cardStatusFriend.wild());	// セクシー
				// Toughness is built the same way, from the unit HP total plus the friend's hp().
				InGameRapData.toughness = (int)(DataManager.groupTotalHp(InGameRapData.outside.unitData) + InGameRapData.outside.cardStatusFriend.hp());	// 耐久値

				// グループスキル発動条件
				InGameRapData.enableGroupSkill = DataManager.isGroupFullMember(InGameRapData.outside.unitData, null);

				// 文字列をセット
				StringIchuManager.loadCategory(LSE.enCategory.Music);
				// Every category is loaded before the getString calls below, which look up title
				// and credit strings by id.
				StringIchuManager.loadCategory(LSE.enCategory.Composer);
				StringIchuManager.loadCategory(LSE.enCategory.Lyrics);
				StringIchuManager.loadCategory(LSE.enCategory.Arrange);
				StringIchuManager.loadCategory(LSE.enCategory.System);
				StringIchuManager.loadCategory(LSE.enCategory.InGame);
				StringIchuManager.loadCategory(LSE.enCategory.MenuCommon);
				StringIchuManager.loadCategory(LSE.enCategory.Result);
				StringIchuManager.loadCategory(LSE.enCategory.CardName);
				StringIchuManager.loadCategory(LSE.enCategory.ChrName);
				StringIchuManager.loadCategory(LSE.enCategory.Home);
				StringIchuManager.loadCategory(LSE.enCategory.Shop);

				// Title, lyricist, composer and arranger are all looked up by the id fields of the
				// song entry.
				InGameRapData.musicTitle = StringIchuManager.getString(InGameRapData.outside.musicData.song_name_id);
				InGameRapData.musicLyrics = StringIchuManager.getString(InGameRapData.outside.musicData.lyricist_name_id);
				InGameRapData.musicComposition = StringIchuManager.getString(InGameRapData.outside.musicData.composer_name_id);
				InGameRapData.musicArrangement = StringIchuManager.getString(InGameRapData.outside.musicData.arranger_name_id);
				// The chart file name and the dance effect file name both come from the chosen
				// difficulty entry, not from the song entry.
				InGameRapData.scoreName = InGameRapData.outside.musicDifficultyData.music_file_name;
				InGameRapData.danceName = InGameRapData.outside.musicDifficultyData.effect_file_name;
				// Copies the saved cut-in option from the player's option data, cast to the
				// ConstManager enum.
				InGameRapData.optionCutin = ( ConstManager.optionCutin )DataManager.optionData.liveCutIn;

			}
			// RapDataに各部の情報を格納する
			protected void SetCardData( global::Common.Data.Client.CardStatus data_, ref List<Dictionary<InGameConst.cardInfoKey, int>> list_ )
			{
				// Builds one flat dictionary of int values per card, keyed by
				// InGameConst.cardInfoKey, so later code can read card fields without the
				// CardStatus object.
				global::Common.Data.Client.CardStatus data = data_;
				// Every key below is added once to a new dictionary, so Add cannot meet a
				// duplicate here.
				Dictionary<InGameConst.cardInfoKey, int> cData = new Dictionary<InGameConst.cardInfoKey, int>();
				// カードID
				cData.Add( InGameConst.cardInfoKey.kCardID, (int)data.card_id );
				// カードタイプ
				cData.Add( InGameConst.cardInfoKey.kCardType, (int)data.card_type );
				// キャラID
				cData.Add( InGameConst.cardInfoKey.kChrID, (int)data.chara_id );
				// Variation
				cData.Add( InGameConst.cardInfoKey.kVariation, (int)data.card_variation_id );
				// スキルID
				cData.Add( InGameConst.cardInfoKey.kSkillID, int.Parse( Util.padInt2Str( Util.null2Num(data.skill_id, 0), 1 ) + Util.padInt2Str( data.skill_level(), 2 ) ) );
				// レアリティ
				cData.Add( InGameConst.cardInfoKey.kRarity, (int)data.rarity );
				// 仲良し度
				// 現在の仲良し度
				// 仲良し度マスター
				if( data.currentCardNo != null ) {
					// Intimacy keys exist only for owned cards; the current value comes from
					// haveCardList, keyed by the card number as a string, and the cap comes from
					// the card data.
					cData.Add( InGameConst.cardInfoKey.kIntimacy, (int)DataManager.haveCardList[ (data.currentCardNo ?? 0).ToString() ].intimacy );
					cData.Add( InGameConst.cardInfoKey.kIntimacyMax, (int)data.intimacy_max );
					// 衣装違いカードの衣装違いを判定する部分がない
					// なので今回はこのまま
					_listFavoCardNo.Add( data.currentCardNo ?? 0 );
				}

				// Appends to the list the caller passes, so the order of calls decides the order
				// of cardInfo.
				list_.Add( cData );
			}
			// 所有スキルを配列で返却する
			protected int GetCharElement( int index_ ) {
				// Reads the card type stored by SetCardData for that slot and passes it to
				// _gskm.skillAll; index_ must be a valid cardInfo index.
				return _gskm.skillAll( InGameRapData.cardInfo[index_][InGameConst.cardInfoKey.kCardType] );
			}
			// 演出の使用リスト作成
			protected IEnumerator PreAnimationEffect()
			{
				// The function list is read before the particles, and kissActive(false) hides that
				// controller while loading.
				_saManager.readFunctionList();
				_kissController.kissActive(false);
				// Coroutine: it advances the particle loader one step per frame until that loader
				// is done, then waits each frame until _maniac reports isPlayBlindEnd.
				IEnumerator<bool> rator = _saManager.readParticle();
				while(rator.MoveNext()) {
					yield return null;
				}
				while(_maniac.isPlayBlindEnd()==false) {
					yield return null;
				}
				yield break;
			}
			// 指定したシーンへ移動
			protected void moveNextScene( string name_ = "" ) {
				// With the default argument, an empty name is passed on to nextScene.
				nextScene( name_ );
			}
			// お気に入りポイント情報の取得、配列格納
			protected void SetFavoPoint(ref Dictionary<string, InGameResultLovePointData> lovePoint_, long? key_, int favoL_, int favoM_) {
				// A null key means there is no card for that slot, so nothing is recorded.
				if (key_ == null) {
					return;
				}
				InGameResultLovePointData more = new InGameResultLovePointData();
				more.card_no = (long)key_;
				// The leader card receives favoL_ and every other card receives favoM_, decided by
				// comparing key_ with the unit's leader_card_no.
				more.intimacy = (ushort)(InGameRapData.outside.unitData.leader_card_no == key_ ? favoL_ : favoM_);
				// Dictionary.Add throws if the same card number is recorded twice in lovePoint_.
				lovePoint_.Add(key_.ToString(), more);
				HaveCardListData temp_hclDataInGameResult = DataManager.haveCardList[more.card_no.ToString()];
				ushort max = DataManager.cardInfo(key_).intimacy_max;
				// The local owned-card intimacy is clamped to the card's maximum: with 90 current,
				// 20 gained and a max of 100, the stored value becomes 100, not 110.
				if (temp_hclDataInGameResult.intimacy + more.intimacy > max) {
					temp_hclDataInGameResult.intimacy = max;
				} else {
					temp_hclDataInGameResult.intimacy += more.intimacy;
				}
			}
			// 次回ログイン時配布アイテムの取得
			protected List<ItemList> GetResponseItemList(byte type_) {
				// Keeps only the items of the requested type and orders them by seq, so the
				// returned list follows the server's sequence.
				IEnumerable<ItemList> allRewardList = _submitServer.responseResult.clear_reward_event_info.get_item_list.Values.Where(re => re.type == type_).OrderBy(re => re.seq);
				List<ItemList> itemList = new List<ItemList>();
				foreach (ItemList item in allRewardList) {
					itemList.Add(item);
				}
				return itemList;
			}
			// アシストカードの情報を取得
			protected int?[] SetResponseCardItem(ushort? cardId_, int type_) {
				// A null cardId_ is looked up as card id 0.
				global::Common.Data.Client.CardStatus cardInfo = DataManager.cardIdToInfo(cardId_ ?? 0);
				// Always returns four entries in this order: chara id, variation id, card type,
				// then the caller's type_.
				int?[] rewardItemIdList = new int?[] {cardInfo.chara_id, cardInfo.card_variation_id, cardInfo.card_type, type_};
				return rewardItemIdList;
			}
			// 獲得ランキング報酬の情報を取得
			protected void SetRankRewardData(byte key_) {
				// The byte key is turned into the string key that the response dictionary uses.
				string keyString = Util.padByte2Str(key_, 1);
				if (_submitServer.responseResult.rank_reward_event_list.ContainsKey(keyString)) {
					Dictionary<byte, ItemList> temp = new Dictionary<byte, ItemList>();
					foreach (InGameRankReward resp in _submitServer.responseResult.rank_reward_event_list[keyString].Values) {
						if (resp.info.get_item_list != null && resp.info.get_item_list.Count > 0) {
							// Only the item stored under "1" is taken for each rank, and ranks
							// with an empty or null item list are skipped; a repeated rank would
							// make Add throw.
							temp.Add(resp.rank, resp.info.get_item_list["1"]);
						}
					}
					if (temp.Count > 0) {
						// A window entry is added only when at least one rank had items; Add
						// throws if key_ was already recorded.
						ResultRapData.data.rankRewardWindowItem.Add(key_, temp);
					}
				}
			}
			/// <summary>
			/// アプリケーションが一時停止から復帰時に呼ばれる
			/// </summary>
			/// <param name="pauseStatus_">アプリケーションのステータス</param>
			public virtual void onApplicationPause( bool pauseStatus_ )
			{
				// アプリケーションがアクティブ
				if( pauseStatus_ == true && _playGame == true && _pause == false ) {
					// Pauses only when the app is going to the background while a live is playing
					// and not already paused; the step is set before inGamePause runs.
					_step = InGameConst.Step.kPause;
					inGamePause();
				}
			}
			// ステージから削除動作
			protected void RemoveStage() {
				// UIRoot系の削除
				ResourceManager.removeStage();
			}
			// 通信ログ出力
			protected string catNewLine( string before_, string after_ ) {
				// Joins with a newline only when before_ is not empty: ("a", "b") gives "a\nb",
				// and ("", "b") gives "b".
				return before_ + ( !( before_ != string.Empty) ? string.Empty : "\n") + after_;
			}
			// ステージのモニター描画
			protected void SetMonitorChrTexture( Texture tex_, UIAtlas atlas_ ) {
				// Both UI parts are found under the current stage's monitor link path, so the
				// stage must be loaded before this is called.
				string linkMonitorPath5 = _saManager.stagePath.linkMonitorPath;
				UITexture texture = GameObject.Find( linkMonitorPath5 + "/Monitor_Chr01/Ctrl_Chr" + "/Img_Chr" ).GetComponent<UITexture>();
				texture.mainTexture = tex_;
				UISprite sprite = GameObject.Find( linkMonitorPath5 + "/Monitor_Chr01/Ctrl_Chr" + "/Img_Face" ).GetComponent<UISprite>();
				sprite.atlas = atlas_;
				// The face sprite passed on is the first sprite name in the given atlas, together
				// with the current difficulty.
				_comboData.setMonitorFace( sprite, InGameRapData.outside.musicDifficultyData.difficulty, sprite.atlas.spriteList[0].name );
			}
			// 出力するステージ演出を取得
			protected Dictionary<int, string> GetSdPosition( string key_, int count_ ) {
				// Maps slot numbers 1..n to two-digit position names, placing the cards around the
				// centre: "E" is used for even and "O" for odd character counts, as given by
				// GetPositionKeyEvenOdd.
				Dictionary<int, string> target = new Dictionary<int, string>();
				switch( key_ ) {
				case "E":
					switch( count_ ) {
					case 6: target.Add( 1, "01" ); target.Add( 2, "02" ); target.Add( 3, "03" ); target.Add( 4, "04" ); target.Add( 5, "05" ); target.Add( 6, "06" ); break; // それぞれの位置にカードを表示
					// Four cards use positions 02-05 and two cards use 03-04, so an even group
					// stays centred; other even counts return an empty map.
					case 4: target.Add( 1, "02" ); target.Add( 2, "03" ); target.Add( 3, "04" ); target.Add( 4, "05" );                                                // 02-05
					break;
					case 2: target.Add( 1, "03" ); target.Add( 2, "04" );                                                                                             // (3-4)
					break;
					}
				break;
				case "O":
					switch( count_ ) {
					case 5: target.Add( 1, "01" ); target.Add( 2, "02" ); target.Add( 3, "03" ); target.Add( 4, "04" ); target.Add( 5, "05" ); break; // それぞれの位置にカードを表示
					case 3: target.Add( 1, "02" ); target.Add( 2, "03" ); target.Add( 3, "04" ); break;                                                // 02-04
					// Any odd count other than 5 or 3, including 1, falls to the single centre
					// position 03.
					default: target.Add( 1, "03" ); break;                                                                                            // (3)
					}
				break;
				}
				return target;
			}
			// 主演出のAnimationEventを一括で追加する
			protected void SetDanceAnimation( List<Animator> anim_ ) {
				// _keep.i is a shared counter field, and each loop that uses it resets it to 0
				// first.
				_keep.i = 0;
				while( _keep.i < anim_.Count ) {
					anim_[_keep.i].runtimeAnimatorController = _startEffectSdChrRuntimeAnimatorControllerAction;
					// The animators get the start-effect controller but stay disabled until
					// EnabledAnimationList turns them on.
					anim_[_keep.i].enabled = false;
					_keep.i++;
				}
			}
			// 「floor」アニメーションを再生
			protected void PlayMonitorChar() {
				// ここでアニメーションが立ち上がる
				_monitorAnimatorCharacter.playOptional(0);
			}
			// 指定したキャラをスタートエフェクトに合わせて配置する
			protected void CharPositionChange( Animator action_, bool disp_ = false ) {
				// Moves the grandparent object on y by _startEffectHidePosition: false subtracts
				// it and true adds it back, so with y = 0 and a value of 10, false gives -10 and a
				// later true gives 0 again.
				int ch = disp_ == true ? -1 : 1;
				_keep.vec.x = action_.transform.parent.parent.transform.localPosition.x;
				_keep.vec.y = action_.transform.parent.parent.transform.localPosition.y - _startEffectHidePosition * ch;
				_keep.vec.z = action_.transform.parent.parent.transform.localPosition.z;
				// Writes through the shared _keep.vec; it does not touch _keep.i, so
				// SetPlayStartAnimation can call this inside its loop.
				action_.transform.parent.parent.transform.localPosition = _keep.vec;
			}
			// 報酬情報
			protected void GetEventReward( string type_, string id_, uint totalPoint_, ref List<EventPointRewardData> rewardList_, ref EventPointRewardData nextReward_ ) {
				// Holds every reward defined for this event type and id, keyed like the server's
				// event_point_reward_event_info.
				Dictionary<string, EventPointRewardData> allRewardList = Util.GetEventPointRewardData( type_, id_ );

				if (_submitServer.responseResult.event_point_reward_event_info.Count > 0) {
					// 獲得報酬のリスト作成
					foreach (KeyValuePair<string, EventReward> reward in _submitServer.responseResult.event_point_reward_event_info)
					{
						// Only rewards that the response reports and that the local table also
						// defines go into rewardList_.
						if (allRewardList.ContainsKey(reward.Key)) rewardList_.Add(allRewardList[reward.Key]);
					}
				}

				// 次回報酬リストの作成
				var _nextRewardList = allRewardList.Values.Where( re => re.need_point > totalPoint_ ).OrderBy( re => re.need_point );
				// nextReward_ becomes the first reward whose need_point is strictly above the
				// total: with needs of 100, 200 and 300 and a total of 200, that is the 300
				// reward.
				nextReward_ = Util.GetEnumeratorFirst( _nextRewardList.GetEnumerator() );
			}
			// ゲームスタート時のライブシーンのコントローラを制御する
			protected void InGameStartSetting( bool deactive_ ) {
				string path = "InGame";
				// noUpdate is set on the live scene's three UI roots and on the common system
				// root.
				GameObject.Find( path + "/UI Root" ).GetComponent<UIRoot>().noUpdate = deactive_;
				GameObject.Find( path + "/UI Root_3D" ).GetComponent<UIRoot>().noUpdate = deactive_;
				GameObject.Find( path + "/UI Root_Cutin" ).GetComponent<UIRoot>().noUpdate = deactive_;
				// The two stage roots are only set when deactive_ is true; a false call does not
				// clear them here.
				if( deactive_ ) {
					GameObject.Find( _saManager.stagePath.uiRoot3D ).GetComponent<UIRoot>().noUpdate = deactive_;
					GameObject.Find( _saManager.stagePath.uiRoot3DMonitor ).GetComponent<UIRoot>().noUpdate = deactive_;
				}
				GameObject.Find( "Common/UI RootSystem" ).GetComponent<UIRoot>().noUpdate = deactive_;
			}
			protected void ActiveOtherScenes(bool active_) {
				if (_gameOtherScenes==null) {
					// The three objects are found once and cached; later calls only toggle them.
					_gameOtherScenes = new GameObject[3];
				}
				if (_gameOtherScenes[0] == null) {
					// 配列に突っ込む
					_gameOtherScenes[0] = GameObject.Find( "Common/UI Root_System3D" );
					_gameOtherScenes[1] = GameObject.Find( "Common/UI Root" ); // 左メニューと説明ウィンドウの表示
					_gameOtherScenes[2] = GameObject.Find( "CommonBg/UI Root" );
				}
				for( int idx = 0; idx < _gameOtherScenes.Length; idx++ ) {
					// Every cached object is toggled, so all three must exist when they are first
					// looked up.
					_gameOtherScenes[idx].SetActive( active_ );
				}
			}
			protected void GCCollectAll() {
				// ガーベージコレクタ実行
				GC.Collect(2, GCCollectionMode.Forced);
				GC.WaitForPendingFinalizers();
			}
			// go_をparant_の子供にしてから、go_の情報をorign_と同期する
			protected GameObject AddChildManual( GameObject parent_, GameObject go_, GameObject orign_ ) {
				Transform t = go_.transform;
				// After reparenting, the layer, local position, local scale and name are copied;
				// rotation is not copied.
				t.parent = parent_.transform;
				go_.layer = parent_.layer;															// GameObjectのレイヤーを親に合わせる
				t.localPosition = orign_.transform.localPosition;							// 座標
				t.localScale = orign_.transform.localScale;									// スケール
				go_.name = orign_.name;																	// GameObjectの名前
				return go_;
			}
			// 現位置セットを取得
			protected string GetPositionKeyEvenOdd()
			{
				string target = string.Empty;
				// The parity of _charCount chooses the key for GetSdPosition: 6 gives "E" and 5
				// gives "O".
				switch( _charCount % 2 ) {
				case 0: target = "E"; break;
				case 1: target = "O"; break;
				}
				return target;
			}
			// 判定配置オブジェクトの作成
			protected void SetLoopEffectObject() {
				// 4つループエフェクトを作る項目をセット (ObjectScorePointLoop.cs > ScorePointLoop)
				_objectJudgeList = new ObjectJudgeLoop[ 4 ];
				// Four lanes, and each lane gets a judge display, a score pop, a tap effect and
				// three loop effects.
				_scorePointList = new ObjectScorePointLoop[ 4 ];
				_objectEffectList = new ObjectEffectLoop[ 4 ];
				_effectObjectLoopList = new GameObject[ 4 ][];
				// インゲームのタッチエフェクトを作るものをセット
				GameObject[] _effectPrefabList = new GameObject[3];
				// Index 0, 1 and 2 load the R, Y and B variants, and the same index is used for
				// the loop effects below.
				GameObject[] _loopEffectPrefabList = new GameObject[3];
				string[] keys = new string[] { "R", "Y", "B" };
				for( int idx = 0, len = _effectPrefabList.Length; idx < len; idx++ ) {
					_effectPrefabList[idx] = ResourceManager.load<GameObject>( "Data/Effect/InGame/InGame_TouchEf01" + keys[idx] );
					_loopEffectPrefabList[idx] = ResourceManager.load<GameObject>( "Data/Effect/InGame/InGame_TouchLoopEF" + keys[idx] );
				}
				// 判定スプライト名
				_judgeSpriteName = new string[5];
				for( int jds_index = 0; jds_index < 5; jds_index++ ) {
					// Grade sprite names are _kSpriteNameGrade followed by the padded index 0 to
					// 4.
					_judgeSpriteName[jds_index] = _kSpriteNameGrade + Util.padInt2Str( jds_index, 1 );
				}
				UIPanel rootUiPanel = InGameCommon.getRootUIPanel();
				// 判定ペコーンオブジェクト作成
				// 得点・オブジェクトループ作成
				GameObject linkTapEff = null;
				for( int idx = 0; idx < 4; idx++ ) {
					string number = Util.padInt2Str( idx + 1, 2 );

					// Lane positions use one-digit names such as Ctrl_Pos1, while the pop, grade
					// and loop objects use the two-digit number.
					GameObject effectPos = Util.getChild( _anchorCenter, "InGame_TapScore/" + "Ctrl_Pos" + Util.padInt2Str( idx + 1, 1 ) );
					GameObject effectFab = Util.getChild( effectPos, "Ctrl_Pop" + number );

					_scorePointList[idx] = new ObjectScorePointLoop( effectPos, effectFab, rootUiPanel );
					_scorePointList[idx].main = this;
					// The template object is destroyed after ObjectScorePointLoop is built from
					// it.
					GameObject.Destroy( effectFab );

					// ペコーン作成
					GameObject effectPosJudge = Util.getChild( _anchorCenter, "InGame_TapGrade/" + "Ctrl_Grade" + number + "_Pos" );
					GameObject effectObjectJudge = Util.getChild( effectPosJudge, "Ctrl_Grade" + number );

					_objectJudgeList[idx] = new ObjectJudgeLoop( effectPosJudge, effectObjectJudge, rootUiPanel, ref _judgeSpriteName );
					
					linkTapEff = Util.getChild( _anchorEffect, "Link_TapEff0" + Util.padInt2Str( idx + 1, 1 ) );
					_objectEffectList[idx] = new ObjectEffectLoop( _effectPrefabList, linkTapEff );
					_effectObjectLoopList[idx] = new GameObject[3];

					for( int ii = 0; ii < 3; ii++ ) {
						_effectObjectLoopList[idx][ii] = NGUITools.AddChild( linkTapEff, _loopEffectPrefabList[ii] );
						// Loop effects start hidden; SetEventEffectLoop turns them on per lane and
						// colour.
						_effectObjectLoopList[idx][ii].SetActive( false );
						if( InGame.getLiveModeUnderMedium() == true ) {
							// In the medium-or-lower live mode, the TouchLoopPT child of each loop
							// effect stays hidden.
							Util.getChild( _effectObjectLoopList[idx][ii], "TouchLoopPT" ).SetActive( false );
						}
					}
				}
				_effectPrefabList = null;
			}
			// snoファイル読み込む
			protected void SetScoreDataTextAsset( string filePath_, ref List<MoveObjectDataClass> modc_ ) {
				Zalraria.lormedex.iChuCryptogram _icc = new Zalraria.lormedex.iChuCryptogram();
				// Chart data bundled as a TextAsset is decrypted and then parsed without latency
				// adjustment.
				byte[] _bytes = _icc.decryptBin( Resources.Load<TextAsset>( filePath_ ).bytes, true );
				SetScoreData(ref _bytes, ref modc_, false);
			}
			protected void SetScoreDataFileStream(string fileName_, ref List<MoveObjectDataClass> modc_) {
				using (FileStream fs = new FileStream(fileName_, FileMode.Open, FileAccess.Read)) {
					Zalraria.lormedex.iChuCryptogram _icc = new Zalraria.lormedex.iChuCryptogram();
					byte[] _bytes = _icc.decryptBin(fs);
					// Chart data read from a file stream is parsed with diff_ set to true, so the
					// sound latency is added to every note time.
					SetScoreData(ref _bytes, ref modc_, true);
				}
			}
			private void SetScoreData(ref byte[] bytes_, ref List<MoveObjectDataClass> modc_, bool diff_) {
				// Only the file-stream path adds the latency value reported by SoundManager; the
				// TextAsset path uses 0.
				float diffTime = diff_ == true ? SoundManager.instance.latencyGetMilliseconds() : 0f;

				using( System.IO.MemoryStream ms = new MemoryStream( bytes_ ) ) {
					using( BinaryReader br = new BinaryReader( ms ) ) {
						// The header is checked first; if it does not match, no notes are added
						// and _stime and _allDelay keep their earlier values.
						if( ByteToStr( br.ReadBytes( _kFileHeaderOutput.Length ) ) == _kFileHeaderOutput &&
						    ByteToStr( br.ReadBytes( "data".Length ) ) == "data" ) {
							_stime = _maniac.getSpeedRevision(br.ReadSingle() );	// 曲の激しさ
							_allDelay = br.ReadSingle();	// 曲の開始タイミング
							_maxScoreIcon = br.ReadInt32();	// 最大スコアの数
							try {
								// Reads fixed-size records (an int, an int and a float) until
								// BinaryReader runs past the end of the stream; the catch ends the
								// loop there.
								while( true ) {
									MoveObjectDataClass mod = new MoveObjectDataClass();
									mod.position = _maniac.getPositionReverse(br.ReadInt32());	// 発射方向（0,1,2,3,4）
									mod.type = br.ReadInt32();	// アイコンのタイプ
									// Note time is the raw time plus the start delay, minus the
									// speed value, plus latency: 10 + 1.5 - 2 + 0 gives 9.5.
									mod.times = br.ReadSingle() + _allDelay - _stime + diffTime;	// アイコンが表示されるタイミング
									// same is set before the Add, so it reflects whether an equal
									// entry was already in modc_.
									mod.same = modc_.Contains( mod );
									modc_.Add( mod );
								}
							} catch {
							}
						}
					}
				}
				// 動かなくなる時間
				_deleteTime = _stime + 0.2f * _stime;
			}
			protected virtual void inGamePause() {
				// Guarding on _pause means a second pause does not stop the timer and sound again.
				if(_pause) {
					return;
				}
				InGameCommon.inGameTimer.Stop();
				_cuesheet.stop( "1" );
				// Freezes Time-based updates until MoveGameEnd or a resume sets timeScale back.
				Time.timeScale = 0;
				_pause = true;
			}
			// 各判定判定数の取得をし、配列に格納する
			protected virtual void SetGradeObject( int index_, int indexJudge_ ) {
				// Adds one count of the given grade to the judge display of lane index_.
				_objectJudgeList[index_].increment(indexJudge_);
			}
			// ゲーム経過時間(秒) を取得
			protected virtual double GetTotalSeconds() {
				// Elapsed time of InGameCommon.inGameTimer, which inGamePause stops.
				return InGameCommon.inGameTimer.Elapsed.TotalSeconds;
			}
			/// <summary>
			/// Empty in this class; an overriding class can supply its own handling.
			/// </summary>
			protected virtual void SetOtherObject( int index_, int num_ ) {
			}
			protected virtual void SetEventEffect( int index_, int id_, bool event_, int boost_ ) {
				// The base version ignores event_ and boost_ and only counts id_ on the lane's tap
				// effect.
				_objectEffectList[index_].increment(id_);
			}
			// イベント結果の変数を格納
			protected virtual void SetEventResultValue() {
			}
			// イベント結果を変数に格納
			protected virtual void SetEventResultResponse() {
			}
			// スタート演出の開始
			protected virtual void SetStartAnimation( List<Animator> anim_ ) {
				// Controllers are assigned before the monitor plays, and the step moves to
				// kSoundInit last.
				SetDanceAnimation( anim_ );
				PlayMonitorAnimation();
				_step = InGameConst.Step.kSoundInit;
			}
			// AnimationEventの有効無効の切り換え
			protected virtual void EnabledAnimationList( List<Animator> anim_, bool active_ = true ) {
				// Reuses the shared _keep.i counter; the loop sets every animator in the list to
				// the same enabled state.
				_keep.i = 0;
				while( _keep.i < anim_.Count ) {
					anim_[_keep.i].enabled = active_;
					_keep.i++;
				}
			}
			// Waitを入れる
			protected virtual bool BeforeFadeOut() {
				// The base version always returns true.
				return true;
			}
			// コレオグラフの位置を変え、再生状態にする
			protected virtual void SetPlayStartAnimation( List<Animator> list_ ) {
				// アニメーションの切り替え
				_keep.i = 0;
				while( _keep.i < list_.Count ) {
					// Each character is moved back by the hide offset, then its start action is
					// played from the start of layer 0.
					CharPositionChange(list_[_keep.i], true);
					list_[_keep.i].Play( "StartAction_Act01", 0, 0f );
					_keep.i++;
				}
			}
			// movieテクスチャの再生
			protected virtual void PlayMonitorAnimation() {
				// アニメーションの切り替え
				_monitorAnimatorBackground.Play( _monitorAnimatorBackground.runtimeAnimatorController.name + "_01" );

				_monitorAnimatorCharacter.play(0);

				// The start animator's object is destroyed once the monitor playback has begun.
				GameObject.Destroy( _monitorAnimatorStart.anim.gameObject );
			}
			// エフェクトの開始
			protected virtual void SetEventEffectLoop( int idx_, int elements_, bool event_, int boost_, bool active_ ) {
				// idx_ selects one of four lanes and elements_ one of the three colour loop
				// effects.
				_effectObjectLoopList[idx_][elements_].SetActive( active_ );
			}
		}
	}
}
