/*
 * Applies server responses to the in-memory user data held by the DataManager singleton, and keeps
 * a locally saved record of "new" markers and daily-quest progress. dataUpdate merges each
 * non-empty collection from a save payload into _basicInfoData.user. Before any merge, NewDataLoad
 * reads _newData or NewDataCreate builds it, and the merge records first-seen cards, album
 * entries, characters and songs there. _newData is written as JSON through ES2 to a path built
 * from Application.persistentDataPath and two MD5-converted names. dailyUpdate and dailyReset
 * clear the daily counters when the stored clear date fails TimeManager.isDate, and dailyComplete
 * formats progress from those counters.
 */
namespace Scenes.Common
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using UnityEngine;
	using PrideRia;
	using global::Common.Data.Server;
	using global::Common.Data.Server.Common;
	using global::Common.Data.Client;

	/// <summary>
	/// Data manager.
	/// </summary>
	public partial class DataManager : MonoBehaviour
	{
		/// <summary>
		/// ユーザーデータ全取得
		/// </summary>
		/// <param name="saveData_"></param>
		public static void dataUpdate(ItemSaveInfoData saveData_, UserEventSignData signData_ = null)
		{
			// Nothing is merged until tutorialId reaches 3 or the tutorial is over. The
			// isTutorialEnd checks inside further keep new markers from being recorded while the
			// tutorial is still running.
			if (tutorialId >= 3 || isTutorialEnd())
			{
				// Loads or creates _newData first, because every branch below reads or adds to its
				// dictionaries.
				DataManager.NewDataLoad();
				//サイン会
				if (signData_ != null)
				{
					Sys.Log("イベント　サイン会一覧更新");
					//null回避
					if (_instance._basicInfoData.user.u_event_sign == null)
					{
						// The sign map may be absent in the held user data, so it is created
						// before the entry is stored under its event_sign_id text.
						_instance._basicInfoData.user.u_event_sign = new Dictionary<string, UserEventSignData>();
					}
					//データを入れる
					_instance._basicInfoData.user.u_event_sign[signData_.event_sign_id.ToString()] = signData_;

					// Set in memory only; it reaches the save file only if a NewDataUpdate runs
					// afterwards.
					_instance._newData.newEvent = 1;
				}

				if (saveData_.u_status != null)
				{
					Sys.Log("ステータス更新有り");
					// Status is replaced as a whole object, not merged field by field.
					_instance._basicInfoData.user.u_status = saveData_.u_status;
				}

				if (saveData_.u_card != null && saveData_.u_card.Count > 0)
				{
					foreach (var card in saveData_.u_card)
					{
						// A card counts as new only when its key is absent from the owned cards
						// before this merge, so this check must come before the assignment below.
						// The marker is stored under the card_no text.
						if (!_instance._basicInfoData.user.u_card.ContainsKey(card.Key) && isTutorialEnd())
						{
							if (!_instance._newData.newCardNo.ContainsKey(card.Key))
							{
								_instance._newData.newCardNo.Add(card.Value.card_no.ToString(), 0);
							}
						}
						// Upsert: an existing entry with the same key is overwritten by the server
						// copy.
						_instance._basicInfoData.user.u_card[card.Key] = card.Value;
					}
					// Writes the markers once after the whole card batch.
					DataManager.NewDataUpdate();
					Sys.Log("カード更新有り");
				}

				if (saveData_.u_card_album != null && saveData_.u_card_album.Count > 0)
				{
					foreach (var card_album in saveData_.u_card_album)
					{
						// Same rule as cards: the entry is new only if the album lacked the key
						// before the merge, and the marker is stored under the card_id text.
						if (!_instance._basicInfoData.user.u_card_album.ContainsKey(card_album.Key) && isTutorialEnd())
						{
							if (!_instance._newData.newCard.ContainsKey(card_album.Key))
							{
								_instance._newData.newCard.Add(card_album.Value.card_id.ToString(), 0);
							}
						}
						_instance._basicInfoData.user.u_card_album[card_album.Key] = card_album.Value;
					}
					DataManager.NewDataUpdate();
					Sys.Log("アルバム更新有り");
				}

				if (saveData_.u_chara != null && saveData_.u_chara.Count > 0)
				{
					foreach (var chara in saveData_.u_chara)
					{
						// Newness here is judged only against the newChara markers, not against
						// the characters already owned.
						if (!_instance._newData.newChara.ContainsKey(chara.Key) && isTutorialEnd())
						{
							_instance._newData.newChara.Add(chara.Value.chara_id.ToString(), 0);
						}
						_instance._basicInfoData.user.u_chara[chara.Key] = chara.Value;

						// Saves once per character rather than once per batch, so a payload with
						// three characters writes the file three times.
						DataManager.NewDataUpdate();
					}
					Sys.Log("キャラ更新有り");
				}

				if (saveData_.u_card_album_reward != null && saveData_.u_card_album_reward.Count > 0)
				{
					foreach (var album_reward in saveData_.u_card_album_reward)
					{
						// Reward entries are overwritten without any new marker, and the file is
						// saved after each one.
						_instance._basicInfoData.user.u_card_album_reward[album_reward.Key] = album_reward.Value;
						DataManager.NewDataUpdate();
					}
					Sys.Log("アルバム報酬更新有り");
				}

				if (saveData_.u_song != null && saveData_.u_song.Count > 0)
				{
					//新規楽曲判定
					foreach (KeyValuePair<string, Dictionary<string, SongListData>> difficulty in saveData_.u_song)
					{
						// The payload is keyed first by difficulty and then by song; the nested
						// target maps are created on demand.
						var difficulty_id = difficulty.Key;
						var songs = difficulty.Value;
						foreach (var song in songs)
						{
							var song_id = song.Key;
							if (_instance._basicInfoData.user.u_song == null)
							{
								_instance._basicInfoData.user.u_song = new Dictionary<string, Dictionary<string, SongListData>>();
							}
							if (!_instance._basicInfoData.user.u_song.ContainsKey(difficulty_id))
							{
								_instance._basicInfoData.user.u_song[difficulty_id] = new Dictionary<string, SongListData>();
							}
							// The marker key joins the difficulty key, the song key and song_id
							// with underscores; e.g. difficulty "2", key "15" and song_id 15 give
							// "2_15_15".
							if (!_instance._newData.uniqueSongKey.ContainsKey(difficulty_id.ToString() + "_" + song_id.ToString() + "_" + song.Value.song_id.ToString()) && isTutorialEnd())
							{
								_instance._newData.uniqueSongKey.Add(difficulty_id.ToString() + "_" + song_id.ToString() + "_" + song.Value.song_id.ToString(), 0);
							}
							_instance._basicInfoData.user.u_song[difficulty_id][song_id] = song.Value;
						}
					}
					DataManager.NewDataUpdate();
					Sys.Log("新規楽曲有り");
				}
				if (saveData_.u_story_episode != null && saveData_.u_story_episode.Count > 0)
				{
					foreach (KeyValuePair<string, Dictionary<string, MainEpisodeListData>> difficulty in saveData_.u_story_episode)
					{
						// Main-story episodes are merged two levels deep, with no new markers and
						// no save.
						var em = difficulty.Key;
						var episodes = difficulty.Value;
						foreach (var episode in episodes)
						{
							var episode_id = episode.Key;
							if (_instance._basicInfoData.user.u_story_episode == null)
							{
								_instance._basicInfoData.user.u_story_episode = new Dictionary<string, Dictionary<string, MainEpisodeListData>>();
							}
							if (!_instance._basicInfoData.user.u_story_episode.ContainsKey(em))
							{
								_instance._basicInfoData.user.u_story_episode[em] = new Dictionary<string, MainEpisodeListData>();
							}

							_instance._basicInfoData.user.u_story_episode[em][episode_id] = episode.Value;
						}
					}
					Sys.Log("メインストーリー更新有り");
				}

				if (saveData_.u_story_love_episode != null && saveData_.u_story_love_episode.Count > 0)
				{
					// Love-story episodes are merged three levels deep (key, scene, episode),
					// creating each missing level first; no markers are set.
					foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, LoveEpisodeListData>>> difficulty in saveData_.u_story_love_episode)
					{
						var em = difficulty.Key;
						var scene = difficulty.Value;
						foreach (var scene_list in scene)
						{
							var scene_id = scene_list.Key;
							var episodes = scene_list.Value;
							foreach (var episode in episodes)
							{
								var episode_id = episode.Key;
								if (_instance._basicInfoData.user.u_story_love_episode == null)
								{
									_instance._basicInfoData.user.u_story_love_episode = new Dictionary<string, Dictionary<string, Dictionary<string, LoveEpisodeListData>>>();
								}
								if (!_instance._basicInfoData.user.u_story_love_episode.ContainsKey(em))
								{
									_instance._basicInfoData.user.u_story_love_episode[em] = new Dictionary<string, Dictionary<string, LoveEpisodeListData>>();
								}
								if (!_instance._basicInfoData.user.u_story_love_episode[em].ContainsKey(scene_id))
								{
									_instance._basicInfoData.user.u_story_love_episode[em][scene_id] = new Dictionary<string, LoveEpisodeListData>();
								}

								_instance._basicInfoData.user.u_story_love_episode[em][scene_id][episode_id] = episode.Value;
							}
						}
					}
					Sys.Log("恋愛ストーリー更新有り");
				}

				if (saveData_.u_box != null)
				{
					// Box numbers listed for deletion are removed before new entries are merged,
					// and each value, not the key, is used as the box key.
					if (saveData_.u_box.delete_count_box_no_list != null && saveData_.u_box.delete_count_box_no_list.Count > 0)
					{
						foreach (var value in saveData_.u_box.delete_count_box_no_list)
						{
							// Numbers not present in the local box list are skipped.
							if (_instance._basicInfoData.user.u_box.list != null && _instance._basicInfoData.user.u_box.list.Count > 0 && _instance._basicInfoData.user.u_box.list.ContainsKey(value.Value.ToString()))
							{
								_instance._basicInfoData.user.u_box.list.Remove(value.Value.ToString());
							}
						}
						Sys.Log("プレゼントボックスNO一覧(201個以上)");
					}

					// Same removal for the second delete list.
					if (saveData_.u_box.delete_day_box_no_list != null && saveData_.u_box.delete_day_box_no_list.Count > 0)
					{
						foreach (var value in saveData_.u_box.delete_day_box_no_list)
						{
							if (_instance._basicInfoData.user.u_box.list != null && _instance._basicInfoData.user.u_box.list.Count > 0 && _instance._basicInfoData.user.u_box.list.ContainsKey(value.Value.ToString()))
							{
								_instance._basicInfoData.user.u_box.list.Remove(value.Value.ToString());
							}
						}
						Sys.Log("プレゼントボックスNO一覧(15日経過) 更新有り");
					}

					// Merged after the deletions, so an entry that is both in a delete list and in
					// list ends up kept.
					if (saveData_.u_box.list != null && saveData_.u_box.list.Count > 0)
					{
						foreach (var box in saveData_.u_box.list)
						{
							_instance._basicInfoData.user.u_box.list[box.Key] = box.Value;
						}
						Sys.Log("プレゼントボックス一覧 更新有り");
					}
				}

				if (saveData_.u_election_ticket != null && saveData_.u_election_ticket.Count > 0)
				{
					foreach (var ticket in saveData_.u_election_ticket)
					{
						_instance._basicInfoData.user.u_election_ticket[ticket.Key] = ticket.Value;
					}
					Sys.Log("選挙権一覧 更新有り");
				}

				if (saveData_.u_go_ticket != null && saveData_.u_go_ticket.Count > 0)
				{
					foreach (var go_ticket in saveData_.u_go_ticket)
					{
						// Tickets whose key is missing from the master m_go_ticket_exchange table
						// are dropped.
						if (_instance._basicInfoData.master.m_go_ticket_exchange.ContainsKey(go_ticket.Key))
						{
							_instance._basicInfoData.user.u_go_ticket[go_ticket.Key] = go_ticket.Value;
						}
					}
					Sys.Log("ゴージャスチケット情報一覧 更新有り");
				}

				// Scans song lists for i from 1 to 4 and j in 1, 2 and 4 (3 is skipped). Every
				// song with a max_score is registered under j_i_song_id; e.g. j=2, i=1 and song_id
				// 7 give "2_1_7".
				for (int i = 1; i <= 4; ++i)
				{
					for (int j = 1; j <= 4; ++j)
					{
						if (j == 3) continue;

						var song_list = DataManager.SongTypeList(j, i);
						if (song_list.Any(e_ => e_.max_score != null))
						{
							// The list is fetched a second time and filtered, so only songs with a
							// non-null max_score are visited.
							var HighScoreList = DataManager.SongTypeList(j, i);
							var SortedHighScoreList = HighScoreList.Where(e_ => e_.max_score != null).ToList();

							foreach (var song in SortedHighScoreList)
							{

								if (!_instance._newData.uniqueSongKey.ContainsKey(j + "_" + i + "_" + song.song_id) && isTutorialEnd())
								{
									_instance._newData.uniqueSongKey.Add(j + "_" + i + "_" + song.song_id, 0);
									// Saves after each added key.
									DataManager.NewDataUpdate();
								}
							}
						}
					}
				}
				//リベレーションRPスカウト
				DataManager.ScoutFlagUpdate();
				//フッター
				Scenes.Menu.CommonMenu.MenuCmn.newfooterDataUpdate = true;
			}
		}

		/// <summary>
		/// LP関連
		/// </summary>
		/// <param name="data_"></param>
		public static void ingameLpSub(StatusInfoData data_)
		{
			//ステータスのLP更新
			_instance._basicInfoData.user.u_status.lp = data_.lp;
			// Only lp and lp_next_recovery_time are taken from data_, and the rest of u_status
			// keeps its values. LpManager.recoveryStart runs last, after both values are in place.
			Sys.Log("nowLP:" + data_.lp);
            //次回LP回復時間
			_instance._basicInfoData.user.u_status.lp_next_recovery_time = data_.lp_next_recovery_time;
			Sys.Log("LP next recovery time:" + data_.lp_next_recovery_time);
		
			//回復開始処理(エンドレス用)
			LpManager.recoveryStart();
		}

        /// <summary>
		/// LP回復アイテム使用
		/// </summary>
		/// <param name="data_"></param>
		public static void lpRecoveryItemUse(StatusInfoData data_)
		{
			//ステータスのLP更新
			_instance._basicInfoData.user.u_status.lp = data_.lp;
			Sys.Log("nowLP:" + data_.lp);
			//次回LP回復時間
			_instance._basicInfoData.user.u_status.lp_next_recovery_time = data_.lp_next_recovery_time;
			Sys.Log("LP next recovery time:" + data_.lp_next_recovery_time);

			// Besides LP, copies both disc counts and both recovery item counts; the other status
			// fields are left as they were.
			_instance._basicInfoData.user.u_status.disc_purchase = data_.disc_purchase;
			_instance._basicInfoData.user.u_status.disc_free = data_.disc_free;
			_instance._basicInfoData.user.u_status.recovery_item_half = data_.recovery_item_half;
			_instance._basicInfoData.user.u_status.recovery_item_full = data_.recovery_item_full;

			//回復開始処理(エンドレス用)
			LpManager.recoveryStart();
		}

		/// <summary>
		/// 所持ディスク
		/// </summary>
		/// <param name="data_"></param>
		public static void discUpdate(StatusInfoData data_)
		{
			// Replaces the whole status object with data_, so every status field takes the server
			// value, not just the discs.
			_instance._basicInfoData.user.u_status = data_;
		}

		/// <summary>
		/// new 情報初期化
		/// </summary>
		public static void NewDataLoad()
		{
			// The save location is persistentDataPath, then the MD5 form of kSaveDir, then the MD5
			// form of "newflag".
			var s_path = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir) + "/" + Util.cnvMd5("newflag");
			if (!System.IO.File.Exists(s_path))
			{
				//リソースがない場合作成する
				if (_instance._newData == null)
				{
					// Without a save file, an existing in-memory record is kept; a new one is
					// built only when none exists.
					NewDataCreate();
				}
				return;
			}
			else
			{
				try
				{
					var so_string = ES2.Load<String>(s_path + ConstManager.kEasySave2Setting);
					Sys.Log("ES2load :" + so_string);
					_instance._newData = LitJson.JsonMapper.ToObject<NewData>(so_string);
					// A record without difficulty_Count is in the older format. Its daily fields
					// are seeded and the upgraded record is saved at once; a failed save is only
					// logged.
					if (_instance._newData.difficulty_Count == null)
					{
						Sys.Log("旧セーブデータ検知：新セーブデータへ移行");
						_instance._newData.difficulty_Count = new Dictionary<string, byte>();
						_instance._newData.difficulty_Count.Add("0", 0);
						_instance._newData.max_Score = 0;
						_instance._newData.cumulative_Score = 0;
						_instance._newData.inGameClearTime = TimeManager.virtualNowDate();

						//新データ作成
						var so_string_ = LitJson.JsonMapper.ToJson(_instance._newData);
						Sys.Log("ES2make :" + so_string_);
						try
						{
							ES2.Save(so_string_, Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir) + "/" + Util.cnvMd5("newflag") + ConstManager.kEasySave2Setting);
						}
						catch
						{
							Sys.Log("NEWデータ保存失敗");
						}
					}
				}
				catch
				{
					// Any failure in loading or parsing discards the stored content and builds a
					// default record, which NewDataCreate also saves.
					Sys.Log("NEWデータロード失敗");
					NewDataCreate();
				}
				//NEWシール復旧
				_instance._newData.newStage.Keys.ToList().ForEach(k_ =>
				{
					// "0" is the placeholder key that NewDataCreate seeds into every dictionary,
					// so it is not a stage.
					if (k_ != "0")
					{
						if (_instance._stageData != null)
						{
							if (_instance._stageData.stageList.ContainsKey(k_))
							{
								_instance._stageData.stageList[k_].newflg = true;
							}
						}
					}
				});
				//パブリックIDと現在のユーザーのパブリックIDが違っていたら新規作成
				if (_instance._newData.public_id != DataManager.basicInfoData.user.public_id)
				{
					// A record stored for another public_id is replaced with a fresh one for the
					// current user.
					NewDataCreate();
				}
			}
		}

		/// <summary>
		/// new情報をデフォルトで作成
		/// </summary>
		static void NewDataCreate()
		{
			// Builds a default record, gives each marker dictionary one placeholder entry,
			// registers already-scored songs, then saves.
			_instance._newData = new NewData();
			_instance._newData.uniqueSongKey = new Dictionary<string, byte>();
			_instance._newData.newAlbum = new Dictionary<string, byte>();
			_instance._newData.newCard = new Dictionary<string, byte>();
			_instance._newData.newCardNo = new Dictionary<string, byte>();
			_instance._newData.newChara = new Dictionary<string, byte>();
			_instance._newData.newStage = new Dictionary<string, byte>();
			_instance._newData.difficulty_Count = new Dictionary<string, byte>();

			// Placeholder entries; NewDataLoad skips the "0" key when it restores stage flags.
			_instance._newData.uniqueSongKey.Add("0_0_00", 0);
			_instance._newData.newAlbum.Add("0", 0);
			_instance._newData.newCard.Add("0", 0);
			_instance._newData.newCardNo.Add("0", 0);
			_instance._newData.newChara.Add("0", 0);
			_instance._newData.newStage.Add("0", 0);
			_instance._newData.difficulty_Count.Add("0", 0);

			// Ties the record to the current user so NewDataLoad can detect a different account.
			_instance._newData.public_id = DataManager.userData.public_id;
			_instance._newData.oldMessage = 0;
            _instance._newData.oldApproval = 0;
			_instance._newData.newScout = 0;
			_instance._newData.newEvent = 0;

			_instance._newData.cumulative_Score = 0;
			_instance._newData.max_Score = 0;
			// Starts the daily window at TimeManager's current virtual time.
			_instance._newData.inGameClearTime = TimeManager.virtualNowDate();

			// Already-scored songs are registered only when _lowFrequencyData is loaded; otherwise
			// uniqueSongKey holds just the placeholder.
			if (_instance._lowFrequencyData != null)
			{
				for (int i = 1; i <= 4; ++i)
				{
					for (int j = 1; j <= 4; ++j)
					{
						if (j == 3) continue;
						var song_list = DataManager.SongTypeList(j, i);
						var count = song_list.Where(e_ => e_.max_score != null).Count();
						if (count > 0)
						{
							var highScoreList = DataManager.SongTypeList(j, i);
							var sortedHighScoreList = highScoreList.Where(e_ => e_.max_score != null).ToList();
							sortedHighScoreList.ForEach(song_ =>
								{
									// Uses the same j_i_song_id form as the scan at the end of
									// dataUpdate, so that scan finds these keys already present.
									_instance._newData.uniqueSongKey.Add(j + "_" + i + "_" + song_.song_id, 0);
								});
						}
					}
				}
			}

			string so_string = LitJson.JsonMapper.ToJson(_instance._newData);
			Sys.Log("ES2make :" + so_string);
			// A failed save is only logged; the in-memory record stays in use.
			try
			{
				ES2.Save(so_string, Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir) + "/" + Util.cnvMd5("newflag") + ConstManager.kEasySave2Setting);
			}
			catch
			{
				Sys.Log("NEWデータ保存失敗");
			}
		}

		/// <summary>
		/// newデータ更新
		/// </summary>
		public static void NewDataUpdate()
		{
			// Writes the current record to the save file and raises the footer refresh flag;
			// nothing happens when _newData is null.
			var s_path = Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir) + "/" + Util.cnvMd5("newflag");
			if (_instance._newData != null)
			{
				var so_string = LitJson.JsonMapper.ToJson(_instance._newData);
				ES2.Save(so_string, s_path + ConstManager.kEasySave2Setting);
				//右上のフッター更新
				Scenes.Menu.CommonMenu.MenuCmn.newfooterDataUpdate = true;
			}
		}

		/// <summary>
		/// デイリークエストが完了しているか
		/// </summary>
		/// <param name="dailyQuest_"></param>
		/// <returns></returns>
		public static string dailyComplete(DailyQuestIdData dailyQuest_)
		{
			// Parses the quest's JSON description. Its "type" chooses which counter is read, and
			// the result is "current/target".
			var jsonData = LitJson.JsonMapper.ToObject(dailyQuest_.daily_quest_object);

			switch ((int)jsonData["type"])
			{
				case 1:
					//曲ハイスコア
					return _instance._newData.max_Score + "/" + jsonData["score"].ToString();
				case 2:
					//特定の難易度合計でプレイ
					if (!_instance._newData.difficulty_Count.ContainsKey(jsonData["difficulty"].ToString()))
					{
						// A difficulty not yet counted gets a zero entry, giving e.g. "0/3". The
						// entry is added in memory only, not saved.
						_instance._newData.difficulty_Count.Add(jsonData["difficulty"].ToString(), 0);
					}
					return _instance._newData.difficulty_Count[jsonData["difficulty"].ToString()] + "/" + jsonData["count"].ToString();
				case 4:
					//スコア累計
					return _instance._newData.cumulative_Score + "/" + jsonData["score"].ToString();
				// Any other type value, 3 included, is treated as a login quest: it counts as done
				// once its id is in u_daily_quest.
				default:
					//ログインクエスト
					if (basicInfoData.user.u_daily_quest.ContainsKey(dailyQuest_.daily_quest_id.ToString()))
					{
						return "1/1";
					}
					return "0/1";
			}
		}

		/// <summary>
		/// スコア関連データを更新
		/// </summary>
		public static void dailyUpdate(byte difficulty_, uint score_)
		{
			// Reloads the record so this play is added to the stored counters.
			NewDataLoad();
			//デイリークエストの日付が日付が一致しない場合リセットする
			if (!TimeManager.isDate(_instance._newData.inGameClearTime.Month, _instance._newData.inGameClearTime.Day))
			{
				// When TimeManager.isDate returns false for the month and day of inGameClearTime,
				// all daily counters restart from zero and the clear time moves to now. This
				// happens before the current play is counted.
				_instance._newData.difficulty_Count = new Dictionary<string, byte>();
				_instance._newData.difficulty_Count.Add("0", 0);
				_instance._newData.max_Score = 0;
				_instance._newData.cumulative_Score = 0;
				_instance._newData.inGameClearTime = TimeManager.virtualNowDate();
			}
			//スコアが多かったら保存
			if (_instance._newData.max_Score < score_)
			{
				// e.g. max_Score 3000 with score_ 2500 stays 3000; score_ 3500 raises it to 3500.
				_instance._newData.max_Score = score_;
			}
			//累計スコアに足す

			_instance._newData.cumulative_Score += score_;

			if (!_instance._newData.difficulty_Count.ContainsKey(difficulty_.ToString()))
			{
				_instance._newData.difficulty_Count.Add(difficulty_.ToString(), 0);
			}
			// The per-difficulty count is a byte, so in the default unchecked context it wraps to
			// 0 after 255 plays of one difficulty.
			_instance._newData.difficulty_Count[difficulty_.ToString()]++;

			var so_string = LitJson.JsonMapper.ToJson(_instance._newData);
			Sys.Log("ES2make :" + so_string);
			try
			{
				// This save does not set the footer refresh flag, and a failure is only logged.
				ES2.Save(so_string, Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir) + "/" + Util.cnvMd5("newflag") + ConstManager.kEasySave2Setting);
			}
			catch
			{
				Sys.Log("NEWデータ保存失敗");
			}
		}


		/// <summary>
		/// 日付を跨いだ際の判定
		/// </summary>
		public static void dailyReset()
		{
			// Same date check as dailyUpdate, but the file is written only when a reset actually
			// happened.
			NewDataLoad();
			//デイリークエストの日付が日付が一致しない場合リセットする
			if (!TimeManager.isDate(_instance._newData.inGameClearTime.Month, _instance._newData.inGameClearTime.Day))
			{
				_instance._newData.difficulty_Count = new Dictionary<string, byte>();
				_instance._newData.difficulty_Count.Add("0", 0);
				_instance._newData.max_Score = 0;
				_instance._newData.cumulative_Score = 0;
				_instance._newData.inGameClearTime = TimeManager.virtualNowDate();

				var so_string = LitJson.JsonMapper.ToJson(_instance._newData);
				Sys.Log("ES2make :" + so_string);
				try
				{
					ES2.Save(so_string, Application.persistentDataPath + "/" + Util.cnvMd5(ConstManager.kSaveDir) + "/" + Util.cnvMd5("newflag") + ConstManager.kEasySave2Setting);
				}
				catch
				{
					Sys.Log("NEWデータ保存失敗");
				}
			}
		}

		/// <summary>
		/// カードユニットロック情報を更新
		/// </summary>
		/// <param name="data_"></param>
		public static void cardUnitLockUpdate(CardUnitLockData data_)
		{
			// Replaces the whole lock record with the server copy.
			_instance._basicInfoData.user.u_card_unit_lock = data_;
		}

		/// <summary>
		/// リストリセット
		/// </summary>
		public static void listReset()
		{
			// Drops the held chara parameter, card parameter and stage data references.
			charaParamData = null;
			cardParamData = null;
			stageData = null;
		}
	}
}
