/*
 * Turns a finished song into result data. MoveResult copies the judgement counts, score and song
 * details into ResultRapData.data and grades score, combo and total against the difficulty's
 * thresholds. It splits the earned intimacy between the unit's cards and builds each card's heart
 * progress and any newly opened episode labels. It then fills the kResult server submission and
 * merges the play into the locally held song record. The last step switches the scene to
 * InGameConst.Step.kResultWait. MoveHome hands the scene off through MoveGameEnd with "Home".
 */
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.RapData;
using Scenes.Common;
using System.Collections.Generic;
using System.Linq;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
		private partial class InGameInheritance{
			#region メソッド
			/// <summary>
			/// Must run once, after play ends: it reads the final _comboData and _scoreGauge values
			/// and writes the shared ResultRapData.data object and _submitServer.result that later
			/// steps consume.
			/// </summary>
			protected void MoveResult(){
				//他のシーンを有効化
				ActiveOtherScenes(true);
				//コンボ数の最大値を確定する
				_comboData.maxCombo = _comboData.count;
				//デバッグ時は全てパーフェクト扱いにする
				if(isCustomDebug()){
					// In custom debug, perfect and maxCombo both become the note total
					// (_maxScoreIcon). The ranks, intimacy and full-combo flag below are all
					// computed from these overwritten values.
					_comboData.perfect = _maxScoreIcon;
					_comboData.maxCombo = _comboData.perfect;
				}
				//リザルト画面で使用するための値をここで設定しておく
				ResultRapData.data.perfect      = _comboData.perfect;
				ResultRapData.data.great        = _comboData.great;
				ResultRapData.data.good         = _comboData.good;
				ResultRapData.data.bad          = _comboData.bad;
				ResultRapData.data.miss         = _comboData.miss;
				ResultRapData.data.maxCombo     = _comboData.maxCombo;
				// comboLimit is the note total, which is the same value the full-combo check below
				// compares against.
				ResultRapData.data.comboLimit   = _maxScoreIcon;
				ResultRapData.data.getScore     = _scoreGauge.currentScore;
				ResultRapData.data.musicTitle   = InGameRapData.musicTitle;      //曲名
				ResultRapData.data.teamName     = StringIchuManager.getString( Util.getSongNameIDtoGroupeNameID( InGameRapData.outside.musicData.song_name_id ) );  //楽曲のユニット名
				ResultRapData.data.musicElement = InGameRapData.musicElement;    //属性
				ResultRapData.data.usedLP       = InGameRapData.outside.musicDifficultyData.need_lp;  //使用LP
				ResultRapData.data.difficulty   = InGameRapData.outside.musicDifficultyData.difficulty;     //レベル
				ResultRapData.data.difficultyRank = InGameRapData.outside.musicDifficultyData.difficulty_detail;  //難易度
				ResultRapData.data.id           = InGameRapData.cardInfo[InGameRapData.leaderIndex][InGameConst.cardInfoKey.kChrID];         //登場キャラ（リーダー）
				ResultRapData.data.variation    = InGameRapData.cardInfo[InGameRapData.leaderIndex][InGameConst.cardInfoKey.kVariation];      //衣装（リーダー）
				ResultRapData.data.jacketFileName = _jacketFileName;
				ResultRapData.data.liveKind		= InGameRapData.liveKind;
				SpecialSongDifficultyData song_difficult = InGameRapData.outside.musicDifficultyData;
				// These three calls give the per-difficulty thresholds: s/a/b/c cut-offs for score
				// and combo, and score/combo/perfect minimums for each total grade.
				ResultRapData.data.dataBaseScore = Scenes.Menu.SubMenu.Result.Result.getResultRankData( Scenes.Menu.SubMenu.Result.Result.eRankData.kScore, song_difficult );
				ResultRapData.data.dataBaseCombo = Scenes.Menu.SubMenu.Result.Result.getResultRankData( Scenes.Menu.SubMenu.Result.Result.eRankData.kCombo, song_difficult );
				ResultRapData.data.dataBaseTotal = Scenes.Menu.SubMenu.Result.Result.getResultRankData( Scenes.Menu.SubMenu.Result.Result.eRankData.kTotal, song_difficult );
				bool isContainsKeySongId = false;
				// The user record is a two-level string map, song id then difficulty, with keys
				// made by the padding helpers. Both levels are checked so a song or difficulty
				// never played skips the record lookup.
				if( DataManager.userData.u_song.ContainsKey( Util.padUShort2Str(InGameRapData.outside.musicData.song_id, 1) ) ){
					isContainsKeySongId = DataManager.userData.u_song[ Util.padUShort2Str(InGameRapData.outside.musicData.song_id, 1) ].ContainsKey( Util.padInt2Str( InGameRapData.outside.musicDifficultyData.difficulty, 1 ) );
				}
				//ハイスコア等の記録
				if( isContainsKeySongId ){
					SongListData song_record = DataManager.userData.u_song[ Util.padUShort2Str(InGameRapData.outside.musicData.song_id, 1) ][ Util.padInt2Str( InGameRapData.outside.musicDifficultyData.difficulty, 1 ) ];
					// These are the stored bests from before this play. The rewards further down
					// are looked up from these ranks, not from the ranks earned now.
					ResultRapData.data.highScore   = (int)song_record.max_score.GetValueOrDefault(0);		//ハイスコア
					ResultRapData.data.maxScoreRank = song_record.max_score_rank.GetValueOrDefault(0);	    //スコア最高ランク
					ResultRapData.data.maxComboRank = song_record.max_combo_rank.GetValueOrDefault(0); 	    //最大コンボ数のランク
					ResultRapData.data.maxTotalRank = song_record.max_total_rank.GetValueOrDefault(0);	    //累計ランクのランク
				}
				else{
					// With no stored record the previous bests count as zero, and the null ranks
					// are passed through Util.null2Num with 0 just below.
					ResultRapData.data.highScore    = 0;
					ResultRapData.data.maxScoreRank = null;
					ResultRapData.data.maxComboRank = null;
					ResultRapData.data.maxTotalRank = null;
				}
				ResultRapData.data.maxScoreRank = Util.null2Num( ResultRapData.data.maxScoreRank, 0 );
				ResultRapData.data.maxComboRank = Util.null2Num( ResultRapData.data.maxComboRank, 0 );
				ResultRapData.data.maxTotalRank = Util.null2Num( ResultRapData.data.maxTotalRank, 0 );
				/* 更新前のハイスコア */
				ResultRapData.data.highScoreBefore = ResultRapData.data.highScore;
				/* 今回のランキング計算 */
				/* SCORE */
				if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseScore.s ){
					// Ranks run 4 (S) down to 0 (below C), and the first threshold reached wins.
					// For example, with s=900000 and a=700000, a score of 750000 fails the s test,
					// passes the a test, and gets 3.
					ResultRapData.data.scoreRank = 4;
				}
				else if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseScore.a ){
					ResultRapData.data.scoreRank = 3;
				}
				else if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseScore.b ){
					ResultRapData.data.scoreRank = 2;
				}
				else if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseScore.c ){
					ResultRapData.data.scoreRank = 1;
				}
				else{
					ResultRapData.data.scoreRank = 0;
				}
				/* COMBO */
				if( ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseCombo.s ){
					// The combo grade uses the same 4..0 ladder, but it is tested with maxCombo,
					// which was set from the final combo count above.
					ResultRapData.data.comboRank = 4;
				}
				else if( ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseCombo.a ){
					ResultRapData.data.comboRank = 3;
				}
				else if( ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseCombo.b ){
					ResultRapData.data.comboRank = 2;
				}
				else if( ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseCombo.c ){
					ResultRapData.data.comboRank = 1;
				}
				else{
					ResultRapData.data.comboRank = 0;
				}
				/* TOTAL | default */
				ResultRapData.data.totalRank = 1;
				// A total grade needs score, max combo and perfect count to all meet that grade's
				// minimums. Because every path through this chain assigns a value, the default of
				// 1 set just before is always replaced.
				if( ResultRapData.data.getScore  >= ResultRapData.data.dataBaseTotal.totalS.score && 
				    ResultRapData.data.maxCombo  >= ResultRapData.data.dataBaseTotal.totalS.combo && 
				    ResultRapData.data.perfect   >= ResultRapData.data.dataBaseTotal.totalS.perfect ){
					ResultRapData.data.totalRank = 4;
				}
				else if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseTotal.totalA.score && 
				         ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseTotal.totalA.combo && 
				         ResultRapData.data.perfect  >= ResultRapData.data.dataBaseTotal.totalA.perfect ){
					ResultRapData.data.totalRank = 3;
				}
				else if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseTotal.totalB.score && 
				         ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseTotal.totalB.combo && 
				         ResultRapData.data.perfect  >= ResultRapData.data.dataBaseTotal.totalB.perfect ){
					ResultRapData.data.totalRank = 2;
				}
				else if( ResultRapData.data.getScore >= ResultRapData.data.dataBaseTotal.totalC.score && 
				         ResultRapData.data.maxCombo >= ResultRapData.data.dataBaseTotal.totalC.combo && 
				         ResultRapData.data.perfect  >= ResultRapData.data.dataBaseTotal.totalC.perfect ){
					ResultRapData.data.totalRank = 1;
				}
				else{
					ResultRapData.data.totalRank = 0;
				}
				/* ランキングの報酬 */
				ResultRapData.data.dataRewardScore = Scenes.Menu.SubMenu.Result.Result.getResultRewardData( Scenes.Menu.SubMenu.Result.Result.eRankData.kScore, song_difficult, ResultRapData.data.maxScoreRank );
				ResultRapData.data.dataRewardCombo = Scenes.Menu.SubMenu.Result.Result.getResultRewardData( Scenes.Menu.SubMenu.Result.Result.eRankData.kCombo, song_difficult, ResultRapData.data.maxComboRank );
				ResultRapData.data.dataRewardTotal = Scenes.Menu.SubMenu.Result.Result.getResultRewardData( Scenes.Menu.SubMenu.Result.Result.eRankData.kTotal, song_difficult, ResultRapData.data.maxTotalRank );
				/* 付与する親愛度の算出 */
		
				//親愛度の基礎値から1引いた値をキスハート数とする
				int kiss_point = _kissBasePoint - 1;
        
				//パーフェクトの数 / kFavoCalc で親愛度を計算し、キスハート数 * 2の値を足し、スキルで獲得できる親愛度を補正して、切り捨てをする
				int favo_calc_all = Util.manualFloor( ( Util.manualFloor( _comboData.perfect / _kFavoCalc ) + kiss_point * 2 ) * _gskm.skillFavoRevise() );
				//分配する値を保持するための変数
				int distribute_all = 0;
				// Both shares stay 0 until set. With more than one card, the others each get
				// floor(half of the total / (cards - 1)) and the first share takes whatever
				// remains. For example, total 100 with 5 cards: half is 50, 50 * (1/4) floors to
				// 12, and the first share is 100 - 12*4 = 52. The shares always add up to
				// favo_calc_all.
				int distribute_first = 0;
				if( _charCount > 1 ){
					//親愛度を配布するキャラの数をdouble型に直して、その後1引く
					double favo_char_cnt = _charCount - 1;
					//親愛度を半分にして切り捨てる
					int distribute_before_clac = Util.manualFloor(favo_calc_all * 0.5);
					//上記で算出した親愛度をキャラ数 - 1で割って切り捨てることで全体から配布する親愛度を算出する
					distribute_all = Util.manualFloor( distribute_before_clac * ( 1 / favo_char_cnt ) );
					//1P目に配布する親愛度は親愛度を算出した際に差分が発生するので処理をする
					//本来の親愛度 - 全体から配布する親愛度 * ローカルに居るキャラ数で1P目に配布する親愛度を算出する
					distribute_first = favo_calc_all - ( distribute_all * (int)favo_char_cnt);
				}
				else {
					//ローカルで1人でプレイした場合は1P目に獲得した親愛度を割り振り切ってあげる
					distribute_first = favo_calc_all;
				}
				//親愛度を付与するカードの情報を詰める配列
				Dictionary<string, InGameResultLovePointData> get_intimacy_list = new Dictionary<string, InGameResultLovePointData>();
				//1P目に配布する親愛度
				SetFavoPoint( ref get_intimacy_list, InGameRapData.outside.unitData.card_no_1, distribute_first, distribute_all );
				//2P目
				SetFavoPoint( ref get_intimacy_list, InGameRapData.outside.unitData.card_no_2, distribute_first, distribute_all );
				//3P目
				SetFavoPoint( ref get_intimacy_list, InGameRapData.outside.unitData.card_no_3, distribute_first, distribute_all );
				//4P目
				SetFavoPoint( ref get_intimacy_list, InGameRapData.outside.unitData.card_no_4, distribute_first, distribute_all );
				//5P目
				SetFavoPoint( ref get_intimacy_list, InGameRapData.outside.unitData.card_no_5, distribute_first, distribute_all );
				//6P目
				SetFavoPoint( ref get_intimacy_list, InGameRapData.outside.unitData.card_no_6, distribute_first, distribute_all );
				//リザルトシーンに渡す親愛度データ用のList
				ResultRapData.data.favoMember = new List<Scenes.Menu.SubMenu.Result.Result.ResultFavoData>();
				// Episode labels that open in this play are joined with newlines into this string.
				// open_check stops the same label from being added twice when several cards share
				// it.
				ResultRapData.data.loveStoryOpen = string.Empty;		//恋愛エピソード解放のラベル
				List<string> open_check = new List<string>(); //重複チェック
				// Builds one ResultFavoData per card in cardInfo order. The leaderIndex card gets
				// the larger first share, and every other card gets distribute_all.
				for( int i = 0; i < _charCount; i++ ){
					ushort card_id = (ushort)InGameRapData.cardInfo[i][InGameConst.cardInfoKey.kCardID];
					string chr_id = Util.padInt2Str( InGameRapData.cardInfo[i][InGameConst.cardInfoKey.kChrID], 1 );
					//キャラの現在の親愛度で開放されている恋愛エピソードを絞る
					ushort intimacyMax = (ushort)InGameRapData.cardInfo[i][InGameConst.cardInfoKey.kIntimacyMax];
					// Only episodes that open at or below this card's intimacy cap are kept,
					// sorted by the intimacy they need, so masterList rises from the 0 baseline
					// added next.
					IOrderedEnumerable<LoveStoryEpisodeListData> masterEnumerable =
						DataManager.lowFrequencyData.m_story_love_episode [chr_id] [Util.padUShort2Str( DataManager.cardIdToCardGroup( card_id ), 1 )].Values.Where (re => re.open_intimacy <= intimacyMax).OrderBy (re => re.open_intimacy);
					//開放に必要な親愛度のリスト
					List<int> masterList = new List<int>();
					masterList.Add (0); //初期値
					foreach( LoveStoryEpisodeListData re in masterEnumerable ){
						masterList.Add( re.open_intimacy );
					}
					Scenes.Menu.SubMenu.Result.Result.ResultFavoData param = new Scenes.Menu.SubMenu.Result.Result.ResultFavoData();
					// When no episode is reachable, the cap becomes the only threshold so the
					// heart gauge still has one segment, and noHeart records that there is no
					// episode.
					if( masterList.Count < 2 ){
						masterList.Add( intimacyMax );
						param.noHeart = true;	//恋愛エピソード開放されてない
					}
					int[] masterArray = new int[masterList.Count];
					masterList.CopyTo( masterArray, 0 );
					// diffArray[0] stays 0 and each later entry is the gap between neighbouring
					// thresholds. For example, masterArray [0,100,250] gives diffArray
					// [0,100,150].
					int[] diffArray = new int[masterList.Count];
					for( int j = 0; j < masterArray.Length - 1; j++ ){
						diffArray[j + 1] = masterArray[j + 1] - masterArray[j];
					}
					//プラス計算する親愛度
					int favo_point = i == InGameRapData.leaderIndex? distribute_first : distribute_all;
					int master_intimacy = InGameRapData.cardInfo[i][InGameConst.cardInfoKey.kIntimacy];
					// A card that is already at its cap gains nothing, so its title and gauge stay
					// where they are.
					if( master_intimacy >= intimacyMax ){
						favo_point = 0;
					}
					//プラス計算後の称号
					int length = 0;
					// Scans from the top threshold down and stops at the highest one reached after
					// adding points. Index 0 is the 0 baseline, so length stays 0 when none is
					// reached. For example, intimacy 90 plus 20 reaches 100, giving length 1.
					for( int j = masterArray.Length -1; j > 0; j-- ){
						//最初にサイズ-1で＋チェックをして、順に減らしていく
						if( InGameRapData.cardInfo[i][InGameConst.cardInfoKey.kIntimacy] + favo_point >= masterArray[j] ){
							length = j;
							break;
						}
					}
					param.titleBefore = length;
					param.titleAfter = length;
					//プラス計算前の称号を計算する（プラス計算後の称号から、プラス計算前の親愛度で届かない分を減算する）
					for( int j = length; j > 0; j-- ){
						if( master_intimacy < masterArray[j] ){
							param.titleBefore -= 1;
						}
					}
					//ハート絶対値Max
					param.diffList = diffArray;
					//ハート進捗Max
					param.masterList = masterArray;
					//プラス計算前の親愛度
					param.favoBefore = master_intimacy;
					//プラス計算後の親愛度
					param.favoAfter = master_intimacy + favo_point <= intimacyMax? master_intimacy + favo_point : intimacyMax;
					//カード情報
					param.cardStatus = new Dictionary<InGameConst.cardInfoKey, int>(InGameRapData.cardInfo[i]);
          
					// The episode label is taken from the owned card's stored intimacy in
					// haveCardList, keyed by this card's number as a string, not from the
					// favoAfter computed above.
					long lfcNo = _listFavoCardNo[i];
					string openLabel = DataManager.loveEpisodeOpenLabelString( card_id, DataManager.haveCardList[ lfcNo.ToString() ].intimacy );
					param.storyOpen = openLabel != string.Empty;
					if( !open_check.Contains(openLabel) && openLabel != string.Empty ){
						open_check.Add( openLabel );
						ResultRapData.data.loveStoryOpen += ( ResultRapData.data.loveStoryOpen != string.Empty )? "\n" + openLabel : openLabel;
					}
					ResultRapData.data.favoMember.Add(param);
				}
				// favoGet is the whole amount before it is split between cards.
				ResultRapData.data.favoGet = favo_calc_all;
				ResultRapData.data.friendData = InGameRapData.outside.friendData; //デッキにいるサポートキャラID
				ResultRapData.data.cardStatusFriend = InGameRapData.outside.cardStatusFriend;
				ResultRapData.data.resourceStagePath = "MenuBg_2000";
				//サーバーに送る情報を設定する
				_submitServer.init( InGameSubmitServer.eType.kResult );
				_submitServer.result.song_id = InGameRapData.outside.musicData.song_id;
				_submitServer.result.difficulty = InGameRapData.outside.musicDifficultyData.difficulty;
				// Rank 0 (below C) is sent as null. Only ranks 1 to 4 are sent as numbers.
				_submitServer.result.score_rank = ( ResultRapData.data.scoreRank != 0 )? (byte?)ResultRapData.data.scoreRank : null;
				_submitServer.result.combo_rank = ( ResultRapData.data.comboRank != 0 )? (byte?)ResultRapData.data.comboRank : null;
				_submitServer.result.total_rank = ( ResultRapData.data.totalRank != 0 )? (byte?)ResultRapData.data.totalRank : null;
				_submitServer.result.max_score = _scoreGauge.currentScore;
				_submitServer.result.max_combo = (ushort)_comboData.maxCombo;
				
				//マニアック発生でフルコンボフラグの処理変更
				if( _maniac.isTypePerfect == true ){
					_submitServer.result.full_combo_flag = ( _comboData.perfect != _maxScoreIcon )? (byte)0 : (byte)1;
				}
				else{
					_submitServer.result.full_combo_flag = ( _comboData.totalCombo != _maxScoreIcon )? (byte)0 : (byte)1;
				}
				
				_submitServer.result.hash = InGameRapData.requestHash;
				
				_submitServer.result.get_intimacy_list = get_intimacy_list;
				_submitServer.result.perfect = (ushort)_comboData.perfect;
				_submitServer.result.great = (ushort)_comboData.great;
				_submitServer.result.good = (ushort)_comboData.good;
				_submitServer.result.bad = (ushort)_comboData.bad;
				_submitServer.result.miss = (ushort)_comboData.miss;
				_submitServer.result.kiss = (ushort)kiss_point;
				_submitServer.result.event_jack_score = null;
				_submitServer.result.event_point = null;
				_submitServer.result.place_id = null;
				// A maniacType of 255 is sent as 0.
				_submitServer.result.maniac_type = (InGameRapData.maniacType != 255)? InGameRapData.maniacType : (byte)0;

				// Ensures an entry for this song and difficulty exists in basicInfoData's user
				// song map, creating the inner map and an empty SongListData as needed, so the
				// lookup below cannot fail on a first play.
				string song = Util.padUShort2Str(_submitServer.result.song_id, 1);
				string diff = Util.padByte2Str( _submitServer.result.difficulty, 1 );
				if( DataManager.basicInfoData.user.u_song.ContainsKey( song ) ){
					if( !DataManager.basicInfoData.user.u_song[ song ].ContainsKey( diff ) ){
						DataManager.basicInfoData.user.u_song[ song ].Add( diff, new SongListData() );			
					}
				}
				else{
					DataManager.basicInfoData.user.u_song.Add( song, new Dictionary<string, SongListData>() );
					DataManager.basicInfoData.user.u_song[ song ].Add( diff, new SongListData() );	
				}
				SongListData song_detail = DataManager.basicInfoData.user.u_song[ song ][ diff ];
				//クリアした事があるのかどうか。クリアフラグをここで保存することでリザルトから楽曲選択へいく際に使用する（クリア、エクストリーム等の判別）
				_beforeClearFlg = song_detail.clear_flag;
				
				//マニアックの処理
				if( _maniac.isManiacMode && song_detail.maniac_play_flag == 0 ){
					//パーフェクト
					if( _maniac.isTypePerfect ){
						song_detail.maniac_play_flag = ( _comboData.totalCombo != _comboData.perfect ) ? (byte)0 : (byte)1;
					}
					//デンジャラス
					else if( _maniac.isTypeDangerous ){
						song_detail.maniac_play_flag = 1;
					}
					//その他
					else{
						song_detail.maniac_play_flag = ( ResultRapData.data.totalRank == 4 ) ? (byte)1 : (byte)0;
					}
				}

				//更新前の累計ランクを保持
				byte song_max_total_rank = song_detail.max_total_rank.GetValueOrDefault(0);
				song_detail.clear_flag = 1;
				// Each stored best keeps the larger of the old and new values, with a missing old
				// value treated as 0. On a tie the new value is written.
				song_detail.max_combo = ( song_detail.max_combo ?? 0 ) > _submitServer.result.max_combo ? song_detail.max_combo : _submitServer.result.max_combo;
				song_detail.max_combo_rank = ( song_detail.max_combo_rank ?? 0 ) > ( _submitServer.result.combo_rank ?? 0 ) ? song_detail.max_combo_rank : _submitServer.result.combo_rank;
				song_detail.max_score = ( song_detail.max_score ?? 0 ) > _submitServer.result.max_score ? song_detail.max_score : (uint?)_submitServer.result.max_score;
				song_detail.max_score_rank = ( song_detail.max_score_rank ?? 0 ) > ( _submitServer.result.score_rank ?? 0 ) ? song_detail.max_score_rank : _submitServer.result.score_rank;
				song_detail.max_total_rank = ( song_detail.max_total_rank ?? 0 ) > ( _submitServer.result.total_rank ?? 0 ) ? song_detail.max_total_rank : _submitServer.result.total_rank;
				//登録前に計算
				_isManiacOpen = (song_max_total_rank != 4 && (song_detail.max_total_rank??0) == 4);
                //親愛度加算のアニメーション用にリザルト情報をここで保存しておく
                ResultRapData.data.highScore  = (int)(song_detail.max_score ?? 0); 	                             //ハイスコア
                ResultRapData.data.songMaxCombo = (int)(song_detail.max_combo ?? 0); 	                             //最大コンボ数
                ResultRapData.data.songMaxTotal = (int?)song_detail.max_total_rank;                            //累計ランクのランク
                ResultRapData.data.leaderCardNo = InGameRapData.outside.unitData.leader_card_no;             //リーダー共鳴カードNo.
                SetEventResultValue();
                ResultRapData.data.eventType = InGameRapData.eventType;
                // Setting the step is the final action, after all result and submission data has
                // been written.
                _step = InGameConst.Step.kResultWait;
			}
			/// <summary>
			/// Ends the game scene with the "Home" destination through MoveGameEnd.
			/// </summary>
			protected void MoveHome(){
				MoveGameEnd( "Home" );
			}
			#endregion
		}
	}
}
