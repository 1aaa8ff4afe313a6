/*
 * Answers status questions for the shared static DataManager and keeps the state behind the game's
 * NEW badges: card experience bounds, tutorial and first-install checks, unread or unlocked
 * content for songs, members, stories, home, stages and the shop, and the paths to audio and voice
 * files. Every method reads or writes fields of the single _instance, chiefly _newData for
 * seen-state, _basicInfoData and _lowFrequencyData for server and master data, and _stageData for
 * stages. The New/new... checks only read that state; the Add.../...Clear/HomeNewUpdate methods
 * mark content as seen and then call NewDataUpdate so the change is sent. stageListLoad must fill
 * _stageData before stageList or NewStageClear run, and customMenuBgCheck must run before
 * isCustomMenuBg or isAprilFoolIngame.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Common.Data.Server;
using Common.Data.Client;
using Common.Data.Server.Common;
using LitJson;
using PrideRia;

namespace Scenes.Common{
	public partial class DataManager : MonoBehaviour {

		/// <summary>
		/// Passes the callback the experience values at the start of the card's current level and
		/// of the next level, taken from growthTbl with a stride of 5 per level. Level 3 reads
		/// indexes 10 and 15. At max level both values come from the current level's index and the
		/// first argument is true.
		/// </summary>
		public static void cardNoToNowExp(long? menber_,Action<bool,uint,uint> exp_){
			CardStatus cheker = cardInfo(menber_);
			HaveCardListData mem = hardCardInfo(menber_);
			string goal = mem.card_level.ToString();
			bool isMaxExp = false;
			uint bExp;
			uint nExp;
			if(cardNoIsLevelMax(menber_) == true){
				bExp = (uint)growthTbl(cheker.card_id)[(mem.card_level - 1) * 5];
				nExp = (uint)growthTbl(cheker.card_id)[(mem.card_level - 1) * 5];
				isMaxExp = true;
				}else{
				bExp = (uint)growthTbl(cheker.card_id)[(mem.card_level - 1) * 5];
				nExp = (uint)growthTbl(cheker.card_id)[(mem.card_level + 1 - 1) * 5];
				}
			exp_(isMaxExp,bExp,nExp);
		}

		//チュートリアルが一通り終わったかどうか
		public static bool isTutorialEnd(){
			// The tutorial counts as finished once basic info is loaded and tutorial_id has
			// reached 8 or more.
			return (_instance._basicInfoData != null && !(userData.tutorial_id < 8));
		}

		//初回インストールかどうか
		public static bool isFirstDownload(){
			// Returns true when resources have never been fetched (revision 0) or when the
			// tutorial is still unfinished.
			Sys.Assert(requiredInfoData != null, "requiredInfoData is null");

			//アセットファイル
			if(requiredInfoData.revisionResource == 0){
				return true;
			}
			
			if(isTutorialEnd() == false){//完了していないならば
				return true;
			}
			
			return false;
		}

		public static bool isUserAge20Over(){
			return (TimeManager.playerAge(_instance._basicInfoData.user.birthday) >= 20);
		}

		//NEW判定----------------------
		//NEW ライブの曲種類判定
		public static bool NewLive(){
			// Returns true when the normal-song list for difficulty 1 is empty.
			if (SongTypeList(1,1).Count == 0){
				return true;
			}

			// For difficulties 1 to 3, each listed song is checked at its own difficulty and,
			// below 3, also at the next one up. Any combination with no seen key gives NEW.
			for(var a = 1; a <= 3; a++){
				foreach(SongListData b in SongTypeList(1,a)){
					if(nonNewSong(b.song_id,1,(byte)a) == true){
						return true;
					}

					if (a < 3){
						if(nonNewSong(b.song_id,1,(byte)(a + 1)) == true){
							return true;
						}
					}
				}
			}

			// Normal master songs not yet in the difficulty-1 list count as NEW once their unlock
			// condition is met: the player's rank for open type 1, or the story condition given by
			// the two open values for open type 2. Other open types are ignored.
			foreach(SpecialSongListData song_ in _instance._lowFrequencyData.m_song_normal.Values.ToList()){
				if(SongTypeList(1,1).Any(s_ => s_.song_id == song_.song_id)){
					continue;
				}
				byte open_type = _instance._lowFrequencyData.m_song_normal[song_.song_id.ToString()].song_open_type;
				switch(open_type){
					case 1://ランク開放の場合
						ushort? open_value = _instance._lowFrequencyData.m_song_normal[song_.song_id.ToString()].song_open_value;
						if(open_value != null && open_value.Value <= _instance._basicInfoData.user.u_status.player_rank){
							return true;
						}
						break;
					case 2://条件項目開放の場合
						if(storyClearIs(	_instance._lowFrequencyData.m_song_normal[song_.song_id.ToString()].song_open_value,
						                  	_instance._lowFrequencyData.m_song_normal[song_.song_id.ToString()].song_open_value_2
						)){
							return true;
						}
						break;
				}
			}

			return false;
		}

		public static bool NewMember(){
			// Cleared lists keep a placeholder "0" entry (see NewCardClear), so only a count above
			// 1 means a real unseen card.
			if(_instance._newData.newCard.Count > 1){
				return true;
			}
			if(_instance._newData.newCardNo.Count > 1){
				return true;
			}
			if(_instance._basicInfoData.user.u_card_album_reward.Values.Any(alb => alb.get_flag == 0)){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks master story episodes in dictionary order and skips those the user has cleared.
		/// Only the first uncleared episode decides: it gives NEW if its rank or song-clear
		/// condition is met, or if its open type is neither 1 nor 2. Otherwise nonBlockade stops
		/// both loops.
		/// </summary>
		public static bool NewStory(){
			bool nonBlockade = false;
			foreach(string infra_ in _instance._lowFrequencyData.m_story_episode.Keys.ToList()){
				if(nonBlockade == true){break;}
				foreach(string act_ in _instance._lowFrequencyData.m_story_episode[infra_].Keys.ToList()){
					if(nonBlockade == true){break;}
					if(		_instance._basicInfoData.user.u_story_episode.ContainsKey(infra_) == true
					   &&	_instance._basicInfoData.user.u_story_episode[infra_].ContainsKey(act_) == true
					   &&	_instance._basicInfoData.user.u_story_episode[infra_][act_].clear_flag == 1){
						continue;
					}
					byte open_type_ = _instance._lowFrequencyData.m_story_episode[infra_][act_].story_open_type;
					switch(open_type_){
						case 1:
							ushort? open_value = _instance._lowFrequencyData.m_story_episode[infra_][act_].story_open_value;
							if(open_value != null && _instance._basicInfoData.user.u_status.player_rank >= open_value.Value){
								return true;
							}
							nonBlockade = true;
							break;
						case 2:
							if(SongClear(
								_instance._lowFrequencyData.m_story_episode[infra_][act_].story_open_value.ToString(),
								_instance._lowFrequencyData.m_story_episode[infra_][act_].story_open_value_2.ToString()
							)==true){
								return true;
							}
							nonBlockade = true;
							break;
						default:
							return true;
					}
				}
			}

			// After the main stories, any love episode in the user's data with clear_flag 0 also
			// counts as NEW.
			foreach(string infra_ in _instance._basicInfoData.user.u_story_love_episode.Keys.ToList()){
				foreach(string act_ in _instance._basicInfoData.user.u_story_love_episode[infra_].Keys.ToList()){
					foreach(string ep_ in _instance._basicInfoData.user.u_story_love_episode[infra_][act_].Keys.ToList()){
						if(_instance._basicInfoData.user.u_story_love_episode[infra_][act_][ep_].clear_flag == 0){
							return true;
						}
					}
				}
			}

			return false;
		}

		//HOME画面NEWマーク判定
		//0:総合　1：メッセージ　２：フレンド申請　３：ショップ　４：お知らせ
		public static bool NewHome(byte type_ = 0){
			// Set inside the banner lambdas, because ForEach cannot return from the method.
			bool eve = false;
			switch(type_){
				case 0:
					// Type 0 combines all the other checks and returns at the first hit. Message
					// and approval counts are compared with the values HomeNewUpdate last stored.
					if(_instance._newData.oldMessage < Scenes.Menu.SubMenu.Friend.Friend.newMessage){
						return true;
					}
					if(_instance._newData.oldApproval < Scenes.Menu.SubMenu.Friend.Friend.newApproval){
						return true;
					}
					if(_instance._newData.newScout == 1){
						return true;
					}
					// A banner counts as news when it is inside its active period and its id is
					// above the highest banner id already seen.
					_instance._basicInfoData.master.m_banner.Values.ToList().Where(val_ => TimeManager.dayActive(val_.op_date,val_.ed_date)).ToList().ForEach(val_ => {
						if(val_.banner_id > _instance._newData.newEvent){
							eve = true;
						}
					});
					return eve;
				case 1:
					if(_instance._newData.oldMessage < Scenes.Menu.SubMenu.Friend.Friend.newMessage){
						return true;
					}
					break;
				case 2:
					// This branch compares against newApproval cast to byte, while case 0 compares
					// the value without a cast.
					if(_instance._newData.oldApproval < (byte)Scenes.Menu.SubMenu.Friend.Friend.newApproval){
						return true;
					}
					break;
				case 3:
					if(_instance._newData.newScout == 1){
						return true;
					}
					break;
				case 4:
					_instance._basicInfoData.master.m_banner.Values.ToList().Where(val_ => TimeManager.dayActive(val_.op_date,val_.ed_date)).ToList().ForEach(val_ => {
						if(val_.banner_id > _instance._newData.newEvent){
							eve = true;
						}
					});
					return eve;
			}
			return false;
		}

		//曲のNEW判定
		public static bool nonNewSong(ushort songid_,byte type_,byte diff_,bool maniac_ = false){
			// Keys look like type_difficulty_songId, with _M appended for maniac. Type 1,
			// difficulty 2, song 30 gives "1_2_30". The parameter order differs from
			// AddNonNewSong.
			string songKey = type_.ToString() + "_" + diff_.ToString() + "_" + songid_.ToString();
			if(maniac_ == true){
				songKey += "_M";
			}
			// Returns true when no stored key contains the built key, meaning the song has not
			// been seen. The match is by substring, so a stored "1_2_30_M" also matches a lookup
			// for "1_2_30".
			return !(_instance._newData.uniqueSongKey.Keys.ToList().Where(uni_ => uni_.Contains(songKey)).Count() > 0);
		}

		//stageデータからnewマークの有無
		public static bool newStage(byte stageid_){
			// Keys of newStage, newCard and newCardNo are parsed as numbers, so each key must be
			// numeric or Parse throws.
			return _instance._newData.newStage.Keys.Any(uni_ => byte.Parse(uni_) == stageid_);
		}
		//cardNoからNEWマーク検査
		public static bool newCradid(ushort cardid_){
			return _instance._newData.newCard.Keys.Any(uni_ => ushort.Parse(uni_) == cardid_);
		}
		public static bool newCradNo(long cardNo_){
			return _instance._newData.newCardNo.Keys.Any(uni_ => long.Parse(uni_) == cardNo_);
		}
		public static bool newAlbumSimple(){
			return _instance._basicInfoData.user.u_card_album_reward.Values.Any(alb => alb.get_flag == 0);
		}

		public static bool newCardidSimple() {
			// Same placeholder rule as NewMember: one entry means nothing is new.
			return _instance._newData.newCard.Count > 1;
		}

		public static bool newCharaidSimple() {
			return _instance._newData.newChara.Count > 1;
		}

		public static bool newCardNoSimple() {
			return _instance._newData.newCardNo.Count > 1;
		}

		/// <summary>
		/// Returns true when the user holds at least one ticket whose exchange entry is in its
		/// active period. The exchange id must exist in m_go_ticket_exchange, or the indexer
		/// throws.
		/// </summary>
		public static bool newShopSelectiveGift(){
			foreach (var g in _instance._basicInfoData.user.u_go_ticket){
				if (g.Value.count_ticket > 0){
					bool isActive = TimeManager.dayActive(_instance._basicInfoData.master.m_go_ticket_exchange[g.Value.go_ticket_exchange_id.ToString()].op_date,
					                                      _instance._basicInfoData.master.m_go_ticket_exchange[g.Value.go_ticket_exchange_id.ToString()].ed_date);
					if (isActive){
						return true;
					}
				}
			}
			return false;
		}


		//----------------------
		//各NEW判定データ更新!
		//曲種類判定
		public static void AddNonNewSong(byte type_,ushort songid_,byte diff_,bool maniac_ = false){
			string songKey = type_.ToString() + "_" + diff_.ToString() + "_" + songid_.ToString();
			if(maniac_ == true){
				songKey += "_M";
			}
			// Adds each key only once and sends an update only when something was added, so
			// repeated calls do not resend.
			if(!_instance._newData.uniqueSongKey.ContainsKey(songKey)){
				_instance._newData.uniqueSongKey.Add(songKey,(byte)0);
				//送信データを更新
				NewDataUpdate();
			}
		}

		//スカウトNEWフラグ更新
		public static void ScoutFlagUpdate(){
			// Before the tutorial ends, newScout is left unchanged. After it, the flag is 1 when
			// no free scout has been used or when a new day has started since the last one.
			if(isTutorialEnd() == true){
				if(userStatus.last_free_scout_date != null){
					if(TimeManager.isOverDay(userStatus.last_free_scout_date.Value)){
						_instance._newData.newScout = 1;
					}else{
						_instance._newData.newScout = 0;
					}
				}else{
					_instance._newData.newScout = 1;
				}
			}
		}

		//各クリア時にメニュー画面を開かれたと判定（マークを消去する）
		//ステージ
		public static void NewStageClear(byte stageid_){
			// The stage entry in _stageData must exist for any id found in newStage, because the
			// indexer throws otherwise. Nothing is sent when the stage was not marked new.
			if(_instance._newData.newStage.ContainsKey(stageid_.ToString())){
				_instance._newData.newStage.Remove(stageid_.ToString());
				_instance._stageData.stageList[stageid_.ToString()].newflg = false;
				//送信データを更新
				NewDataUpdate();
			}
		}
		//アルバム
		public static void NewAlbumClear(ushort rewardid_){
			if(_instance._newData.newAlbum.ContainsKey(rewardid_.ToString())){
				_instance._newData.newAlbum.Remove(rewardid_.ToString());
				//送信データを更新
				NewDataUpdate();
			}
		}
		//カードルーレット
		public static void NewCardClear(){
			// Resets to the single "0" placeholder instead of an empty dictionary. The Count > 1
			// checks rely on this.
			_instance._newData.newCard.Clear();
			_instance._newData.newCard.Add("0",0);
			//送信データを更新
			NewDataUpdate();
		}
		//アイドル
		public static void NewCharaClear(){
			_instance._newData.newChara.Clear();
			_instance._newData.newChara.Add("0",0);
			//送信データを更新
			NewDataUpdate();
		}
		//メンバー詳細
		public static void NewCardNoClear(){
			_instance._newData.newCardNo.Clear();
			_instance._newData.newCardNo.Add("0",0);
			//送信データを更新
			NewDataUpdate();
		}

		//----------
		//ホーム画面NEWカウント更新
		public static void HomeNewUpdate(){
			// Records the current message and approval counts and the highest active banner id as
			// seen, which makes NewHome return false until they grow again.
			_instance._newData.oldMessage = Scenes.Menu.SubMenu.Friend.Friend.newMessage;
			_instance._newData.oldApproval = Scenes.Menu.SubMenu.Friend.Friend.newApproval;
			ScoutFlagUpdate();
			//お知らせ
			_instance._basicInfoData.master.m_banner.Values.ToList().Where(val_ => TimeManager.dayActive(val_.op_date,val_.ed_date)).ToList().ForEach(val_ => {
				if(val_.banner_id > _instance._newData.newEvent){
					_instance._newData.newEvent = val_.banner_id;
				}
			});
			//送信データを更新
			NewDataUpdate();
		}


		/// <summary>
		/// Builds jacket lists keyed by song type, then by difficulty, with SongListBuilder. Type 1
		/// holds normal songs. Type 2 holds both special and guerrilla songs. Each list is sorted
		/// by sort_no.
		/// </summary>
		public static Dictionary<int,Dictionary<int,List<JacketData>>> jacketListDic(){
			// Both song types are given difficulty slots 1 to 4 set to null, so every key exists
			// before the builder fills lists through the shared ret reference.
			Dictionary<int,Dictionary<int,List<JacketData>>> ret = new Dictionary<int,Dictionary<int, List<JacketData>>>();//主軸ディクショナリー
			SongListBuilder builder = new SongListBuilder();
			builder.ret = ret;
			Action<int,Dictionary<string,SpecialSongListData>,Dictionary<string,Dictionary<string,SpecialSongDifficultyData>>,bool> lastDarf = builder.addSongs;

			ret[1] = new Dictionary<int,List<JacketData>>();
				ret[1][1] = null;
				ret[1][2] = null;
				ret[1][3] = null;
				ret[1][4] = null;
			ret[2] = new Dictionary<int,List<JacketData>>();
				ret[2][1] = null;
				ret[2][2] = null;
				ret[2][3] = null;
				ret[2][4] = null;

			lastDarf(1,_instance._lowFrequencyData.m_song_normal,_instance._lowFrequencyData.m_song_difficulty_normal,false);
			Action<int> lastFilter = builder.sortSongs;
			lastFilter(1);

			// Guerrilla songs are added under type 4 into the type 2 lists, so only type 2 is sorted.
			lastDarf(2,_instance._basicInfoData.master.m_song_special,_instance._basicInfoData.master.m_song_difficulty_special,true);
			lastDarf(4,_instance._basicInfoData.master.m_song_guerrilla,_instance._basicInfoData.master.m_song_difficulty_guerrilla,true);
			lastFilter(2);

			return ret;
		}

		public static void stageListLoad(Action<bool,string> result_ = null){
			List<string> path = new List<string>{"list","stageDataList"};
			// The first callback parses the saved JSON. The second runs when the file cannot be
			// accessed and leaves _stageData null. result_ is optional and may be null.
			fileAccessNoBuckup(_instance._filePath,path,ConstManager.kStageDataList,path_ => {
				string buf = null;
				try{
					buf = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
					_instance._stageData = JsonMapper.ToObject<StageData>(buf);
					if(result_ != null){
						result_(true,path_);
					}
				}catch(SystemException){
					// A file that fails to load or parse is deleted so it is not read again, and
					// the caller gets false.
					if(System.IO.File.Exists(path_) == true){
						System.IO.File.Delete(path_);
					}
					Sys.Log("ステージファイル欠損");
					_instance._stageData = null;
					if(result_ != null){
						result_(false,path_);
					}
				}
			},path_ => {
				_instance._stageData = null;
				if(result_ != null){
					result_(false,path_);
				}
			},true,true);
		}

		public static List<StageStatus> stageList(bool rankCheckOnly_ = false){
			List<StageStatus> ret = new List<StageStatus>();
			Action<KeyValuePair<string,StageStatus>> serNewData;
			string uniKey = UnityEngine.Application.persistentDataPath + "/"
								+ Util.cnvMd5(ConstManager.kSaveDir) + "/"
								+ Util.cnvMd5("stageNew");

			// Without new-data, every stage's new flag is cleared. Otherwise a stage shows NEW
			// only if its key is in newStage and its stageNo is below 7.
			if(_instance._newData == null){
				serNewData = pair => {
					pair.Value.newflg = false;
				};
			}else{
				serNewData = pair => {
					Sys.Log("pair.Value.stageNo:" + pair.Value.stageNo);
					if(_instance._newData.newStage.ContainsKey(pair.Key)){
						pair.Value.newflg = (pair.Value.stageNo < 7 ? true : false);
					}else{
						pair.Value.newflg = false;
					}
				};
			}

			// Returns stages open at the player's rank. rankCheckOnly_ skips the time-window
			// check. newflg is written on the shared StageStatus objects, not on copies.
			foreach(KeyValuePair<string,StageStatus> pair in _instance._stageData.stageList){
				if(userStatus.player_rank >= pair.Value.openRank){
				    if (rankCheckOnly_ == true) {
				        serNewData(pair);
				        ret.Add(pair.Value);
				        continue;
				    }
					if(TimeManager.stageOpenCheck(pair.Value) == true){
						serNewData(pair);
						ret.Add(pair.Value);
					}
				}
			}
			return ret;
		}

		/**
		 * 条件を満たしたメニュー画面のBGがあったらカスタムBGに差し替えること
		 */
		public static void customMenuBgCheck() {
			// Cleared first, so any early return leaves no custom background selected.
			_instance._currentCustomMenuBgData = null;
			if (_instance._customMenuBgData == null) return;
			if (_instance._customMenuBgData.menuBgDic == null) return;
			if (_instance._basicInfoData == null) {
				Sys.Log("basicInfoData is null");
				return;
			}
			if (_instance._basicInfoData.user == null) {
				Sys.Log("basicInfoData.user is null");
				return;
			}
			if (_instance._basicInfoData.user.u_status == null) {
				Sys.Log("basicInfoData.user.u_status is null");
				return;
			}

			// There is no break, so of the entries whose two asset bundles exist, whose rank is
			// reached and which are in their open period, the last one enumerated is kept.
			foreach (var status in _instance._customMenuBgData.menuBgDic) {
				List<string> filenameList = new List<string>();
				filenameList.Add(status.Value.abNormal + ".ab");
				filenameList.Add(status.Value.abLight + ".ab");
				if (!ResourceManager.customMenuBgResourceCheck(filenameList)) continue;
				if (DataManager.userStatus.player_rank < status.Value.openRank) continue;
				if (!TimeManager.customMenuBgOpenCheck(status.Value)) continue;
				_instance._currentCustomMenuBgData = status.Value;
			}
		}

		public static bool isCustomMenuBg() {
			return (_instance._currentCustomMenuBgData == null) ? false : true;
		}

		/// <summary>
		/// True only when a custom background is selected and its ingameInfluence is 1.
		/// </summary>
		public static bool isAprilFoolIngame() {
			if (!isCustomMenuBg()) return false;
			return (_instance._currentCustomMenuBgData.ingameInfluence == 1) ? true : false;
		}

		public static string bgmPath(int num_){
			return _instance._bgmPath + string.Format(ConstManager.kBgmDataList,num_);
		}

		public static string sePath(){
			return _instance._sePath;
		}

		public static string kumaVoicePath(){
			return _instance._kumaVoicePath;
		}

		public static string voicePath(ushort charaId_){
			// The folder name is the MD5 of "chr" plus the id padded to three digits (chara 7
			// gives "chr007"), placed under the voice base path and followed by a slash.
			return StringBuildManager.GetBuild()
				.Append(_instance._voiceBasePath)
				.Append(Util.cnvMd5(StringBuildManager.GetBuild().AppendFormat("chr{0:000}",charaId_).ToString())) + "/";
		}

		public static string addVoicePath() {
			// Same layout as voicePath, but the folder is the MD5 of "add".
			return StringBuildManager.GetBuild()
				.Append(_instance._voiceBasePath)
				.Append(Util.cnvMd5(StringBuildManager.GetBuild().Append("add").ToString())) + "/";
		}

		public static bool isAddDirectoryVoice(string cueSheetName_) {
			// Cue sheets starting with this prefix are read from the folder given by addVoicePath.
			return cueSheetName_.StartsWith("Sound004_000");
		}

		/** @deprecated */
		public static string voicePath(long? cardNum_){
			// Resolves the card number to its character and reuses the folder layout from the
			// ushort overload.
			Sys.Assert(cardNum_ != null, "cardNum_ is null");
			return voicePath(cardNoToCharaInfo(cardNum_).chara_id);
		}

		public static string cardIdToVoicePath(ushort cardId_) {
			return voicePath(cardIdToCharaInfo(cardId_).chara_id);
		}

		public static string songIngame(int songNum_){
			return _instance._songInGameBasePath + string.Format(ConstManager.kIngameSongDataList,songNum_);
		}

		public static string songSelect(int songNum_){
			return _instance._songSelectBasePath + string.Format(ConstManager.kSelectSongDataList,songNum_);
		}

		/// <summary>
		/// The two selectors pick which cue sheet and cue name to read from the card's parameters.
		/// An empty sheet name returns exists false with every field null.
		/// </summary>
		private static PlayVoiceData CardParamRef(ushort cardId_, Func<CardParamInfoData, string> cueSheetName_, Func<CardParamInfoData, string> cueName_) {
			PlayVoiceData ret = new PlayVoiceData();
			CardParamInfoData param = cardIdToCardParamIfoData(cardId_);
			ret.cueSheetName = cueSheetName_(param);
			if(ret.cueSheetName == string.Empty){
				ret.exists = false;
				ret.cueSheetName = null;
				ret.cueSheetFullPath = null;
				ret.cueName = null;
			}else{
				ret.cueSheetFullPath = cardIdToVoicePath(cardId_) + ret.cueSheetName;
				// The voice counts as present only when both the .acb and .awb files are on disk.
				// Only then is the cue name resolved. Otherwise the path is nulled again.
				if(System.IO.File.Exists(ret.cueSheetFullPath + ".acb")
					&& System.IO.File.Exists(ret.cueSheetFullPath + ".awb")){
					ret.exists = true;
					ret.cueName = cueName_(param);
				}else{
					ret.exists = false;
					ret.cueName = null;
					ret.cueSheetFullPath = null;
				}
			}
			return ret;
		}

		public static PlayVoiceData cardNoToInGameStartVoice(long? cardNo_){
			return cardIdToInGameStartVoice(cardInfo(cardNo_).card_id);
		}

		public static PlayVoiceData cardIdToInGameStartVoice(ushort cardId_){
			// The start-voice cue name is stored as a number and turned into a string for
			// PlayVoiceData.
			Func<CardParamInfoData,string> fstr = param => param.live_start_qSheet;
			Func<CardParamInfoData,string> fint = param => param.live_start_qName.ToString();
			return CardParamRef(cardId_, fstr, fint);
		}

		/// <summary>
		/// Maps the card number to its card id and delegates to the card-id version.
		/// </summary>
		public static List<PlayVoiceData> cardNoToInGameSkillVoice(long? cardNo_){
			return cardIdToInGameSkillVoice(cardInfo(cardNo_).card_id);
		}
	}
}
