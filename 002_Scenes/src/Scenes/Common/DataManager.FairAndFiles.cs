/*
 * Static helpers on the DataManager singleton: they read and update `_instance` data for
 * home-screen notices, the event GF boost, the product fair status, cache files, card growth
 * tables, maniac rewards, shop products and the present box. The fair status in `_instance._fair`
 * is shared by several methods. `calcNowProduct` calls `initFair`, which rescans the product
 * master and resets the status. `updateFair` then advances that status on each call and reports it
 * to both the caller and any stored listener. File paths are built on one StringBuilder from a
 * root plus MD5-converted segments, checking existence level by level.
 */
namespace Scenes.Common
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Collections;
	using System.Linq;
	using System.Text;
	using global::Common.Data.Server;

	public partial class DataManager : MonoBehaviour {

		// 次の開放メインストーリー
		public static string NextMainStoryOpen()
		{
			// Walks chapters and episodes in dictionary enumeration order and returns text for the
			// first episode that still needs attention: an open-condition message or the episode
			// announcement. Any exception during the walk returns the fixed message in the catch
			// block.
			try
			{
				foreach(var chapterKey in _instance._lowFrequencyData.m_story_episode.Keys)
				{
					foreach(var episodeKey in _instance._lowFrequencyData.m_story_episode[chapterKey].Keys)
					{
						var s = _instance._lowFrequencyData.m_story_episode[chapterKey][episodeKey];

						// Keys above `_kMainStoryMax` count as the second part, with the chapter
						// number rebased; for example, if `_kMainStoryMax` were 10, chapter id 12
						// is announced as part 2, chapter 2.
						int age = 1;
						int tyapter = s.story_chapter_id;
						// A non-numeric chapter key makes int.Parse throw, which ends in the catch
						// block.
						if(int.Parse(chapterKey) > _kMainStoryMax)
						{
							age = 2;
							tyapter -= _kMainStoryMax;
						}

						// A chapter with no progress entry is judged by its first episode's open
						// condition. If that condition is already met, that episode is announced
						// as the next one to play.
						if(!_instance._basicInfoData.user.u_story_episode.ContainsKey(chapterKey)){
							switch(s.story_open_type){
							case 0: // 開放済み
								return string.Format(StringIchuManager.getString(LSE.enStr.Home_Home_Announce6), age, tyapter, s.story_episode_id);
							case 1:	// rank開放
								if(s.story_open_value != null && _instance._basicInfoData.user.u_status.player_rank < s.story_open_value.Value){
									return string.Format(StringIchuManager.getString(17403), s.story_open_value);
								}
								break;
							// SongClear receives the song id and difficulty as strings; when the
							// song is not cleared, the message uses the song's name string and the
							// string at 102 offset by `story_open_value_2`.
							case 2:	// 曲クリア開放
								if(!SongClear(s.story_open_value.ToString(), s.story_open_value_2.ToString()))
								{
									return string.Format(StringIchuManager.getString(17404),
									                     StringIchuManager.getString(songInfo(s.story_open_value.Value).song_name_id),
									                     StringIchuManager.getString((uint)102+s.story_open_value_2.Value));
								}
								break;
							}
							return string.Format(StringIchuManager.getString(LSE.enStr.Home_Home_Announce6), age, tyapter, s.story_episode_id);
						}
						// The chapter has progress but this episode has none; an open type 0
						// episode or an unmet condition returns here.
						if(!_instance._basicInfoData.user.u_story_episode[chapterKey].ContainsKey(episodeKey))
						{
							switch(s.story_open_type)
							{
							case 0:	// 開放済み
								return string.Format(StringIchuManager.getString(LSE.enStr.Home_Home_Announce6), age, tyapter, s.story_episode_id);
							case 1:	// rank開放
								if(s.story_open_value != null && _instance._basicInfoData.user.u_status.player_rank < s.story_open_value.Value){
									return string.Format(StringIchuManager.getString(17403), s.story_open_value);
								}
								break;
							case 2:	// 曲クリア開放
								if(!SongClear(s.story_open_value.ToString(), s.story_open_value_2.ToString()))
								{
									return string.Format(StringIchuManager.getString(17404),
									                     StringIchuManager.getString(songInfo(s.story_open_value.Value).song_name_id),
									                     StringIchuManager.getString((uint)102+s.story_open_value_2.Value));
								}
								break;
							}
						}

						// Episodes with clear flag 1 are skipped, so the search moves on to the
						// next episode.
						if(_instance._basicInfoData.user.u_story_episode [chapterKey] [episodeKey].clear_flag == 1)
						{
							continue;
						}
						
						// There is no case 0 here, so an already-open, uncleared episode goes
						// straight to the announcement below.
						switch(s.story_open_type)
						{
						case 1:// rank開放
							if(s.story_open_value != null && _instance._basicInfoData.user.u_status.player_rank < s.story_open_value.Value){
								return string.Format(StringIchuManager.getString(17403), s.story_open_value);
							}
							break;
						case 2:	// 曲クリア開放
							if(!SongClear(s.story_open_value.ToString(), s.story_open_value_2.ToString())){
								return string.Format(StringIchuManager.getString(17404),
								                     StringIchuManager.getString(songInfo(s.story_open_value.Value).song_name_id),
								                     StringIchuManager.getString((uint)102+s.story_open_value_2.Value));
							}
							break;
						}
						return string.Format(StringIchuManager.getString(LSE.enStr.Home_Home_Announce6), age, tyapter, s.story_episode_id);
					}
				}
			}
			catch 
			{
				return "Rankの値が異常です。";
			}
			// Reached when the dictionaries are empty or every episode was skipped as cleared.
			return string.Empty;
		}
				
		// GF-boost中かどうか
		public static bool isEventGfBoost()
		{
			// Boost is true only while the event is open, its type is 1 or 3, a boost end date
			// later than MinValue is stored, and TimeManager.inEndDay accepts that date.
			bool boost = true;
			if(Scenes.Event.EventTimeManager.getInstance().isOpen == false)
			{
				boost = false;
				return boost;
			}

			switch(Scenes.Event.EventTimeManager.getInstance().type)
			{
				case 1:
				case 3:
				{
					//イベント時間中、または、ブースト時間内
					if(System.DateTime.MinValue >= userData.u_event_boost_time.boost_ed_date){
						boost = false;
					}
					else
					{
						if(TimeManager.inEndDay(userData.u_event_boost_time.boost_ed_date) == false){
							boost = false;
						}
					}
					
					return boost;
				}
			}

			boost = false;
			return boost;
		}

		// GF-boost終了時間(分単位)
		public static uint eventGfBoostTime()
		{
			// Returns 0 outside a boost; otherwise it returns the remaining minutes plus one, so a
			// remainingMinutes result of 0 is shown as 1 while the boost is still active.
			uint t = 0;
			if(isEventGfBoost()) {
				uint rt = TimeManager.remainingMinutes(userData.u_event_boost_time.boost_ed_date);
				t = rt+1;
			}
			return t;
		}

		// 更新
		public static void updateEventGfBoostTime(global::Common.Data.Server.Common.EventBoostTimeData u_event_boost_time_)
		{
			if(_instance._basicInfoData == null){
				PrideRia.Sys.Assert(false, "non basic info");
			}


			if(userData == null){
				PrideRia.Sys.Assert(false, "non basic info");
			}


			// The boost record is created on first use, and only its end date is taken from the
			// server data.
			if(userData.u_event_boost_time == null){
				userData.u_event_boost_time = new global::Common.Data.Server.Common.EventBoostTimeData();
			}
			userData.u_event_boost_time.boost_ed_date = u_event_boost_time_.boost_ed_date;
		}

		// NEWALBUM FAIR開催中かどうか: 1.ユーザーアカウント内容で確認。2.起動時に確認。
		// sts 0:期間外、1:未確認、2:開催予定、3:終了、4:開催中、5:確認済み

		public static void initFair()
		{
			// Starts as status 0 (out of period), so a missing product master or a list with no
			// bonus products leaves status 0.
			_instance._fair.sts = 0;

			if(basicInfoData.master.m_product == null){
				return;
			}
			// MaxValue is a sentinel, so the first upcoming product always replaces it and the
			// earliest opening date wins; with products starting in 3 and 10 days, the 3-day one's
			// dates are kept.
			System.DateTime dt = System.DateTime.MaxValue;
			foreach(var data in basicInfoData.master.m_product)
			{
				// Only products carrying a bonus reward object count as fairs.
				if(data.Value.bonus_reward_object == null)
				{
					continue;
				}

				// The first currently active product ends the scan with status 4, even if an
				// upcoming product was recorded earlier in the loop.
				if(TimeManager.dayActive(data.Value.op_date, data.Value.ed_date))
				{
					//開催中
					_instance._fair.sts = 4;
					_instance._fair.fairOpDate = data.Value.op_date;
					_instance._fair.fairEdDate = data.Value.ed_date;
					PrideRia.Sys.Log("==========================================================================開催中:" + data.Value.product_id);
					return;
				}
				else if(TimeManager.inEndDay(data.Value.ed_date) == false)
				{
					PrideRia.Sys.Log("==========================================================================過去日:" + data.Value.product_id);
					continue;
				}
				
				//次回開催を確認
				if(data.Value.op_date < dt)
				{
					dt = data.Value.op_date;
					_instance._fair.sts = 2;
					_instance._fair.fairOpDate = data.Value.op_date;
					_instance._fair.fairEdDate = data.Value.ed_date;
					PrideRia.Sys.Log("==========================================================================開催予定:" + data.Value.product_id);
					continue;
				}
			}


		}
		public static void settingFairCallback(System.Action<bool> callback_)
		{
			// Holds one listener at a time; a new call replaces the previous one, and
			// terminateFairCallback clears it.
			_instance._fair.callback = callback_;
		}
		
		public static void terminateFairCallback()
		{
			_instance._fair.callback = null;
		}


		public static void updateFair(System.Action<bool> callback_)
		{
			// Each branch that reports a result calls `callback_` first and then the stored
			// listener with the same value, so `callback_` must not be null.
			switch(_instance._fair.sts)
			{
			case 0:	// 期間外
			// Moves to status 1, where every later call returns without a callback until initFair
			// sets the status again.
			default:

				// NEWALBUM FAIR確認
				_instance._fair.sts = 1;
				callback_(false);
				if(_instance._fair.callback != null){
					_instance._fair.callback(false);
				}
				break;

			case 1:	// 未確認
				return;

			case 2:	// 開催予定

				// A scheduled fair becomes confirmed (5) once its window is active; otherwise the
				// status drops to 3 (ended) and false is reported.
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate))
				{
					_instance._fair.sts = 5;
					callback_(true);
					if(_instance._fair.callback != null){
						_instance._fair.callback(true);
					}
				}
				else
				{
					_instance._fair.sts = 3;
					callback_(false);
					if(_instance._fair.callback != null){
						_instance._fair.callback(false);
					}
				}
				break;
			case 3:	// 期間終了
				// From status 3, nothing is reported until the stored window becomes active.
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate))
				{
					_instance._fair.sts = 5;
					callback_(true);
					if(_instance._fair.callback != null){
						_instance._fair.callback(true);
					}
				}
				break;

			case 4:	// 開催中
     			// An active fair is reported as true before its window is rechecked.
     			callback_(true);
				if(_instance._fair.callback != null){
					_instance._fair.callback(true);
				}
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate) == false)
				{
					// When the window has passed, initFair rescans: another active fair becomes 5
					// with the new dates; otherwise initFair's 0 or 2 is kept for the next call.
					initFair();
					if(_instance._fair.sts == 4)
					{
						_instance._fair.sts = 5;
					}
				}
				else
				{
					_instance._fair.sts = 5;
				}
				break;
			case 5:	// 確認済み
				// A confirmed fair whose window ended is rescanned; false is reported only when no
				// other fair is active, and initFair's 0 or 2 then decides the next call.
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate) == false)
				{
					initFair();
					if(_instance._fair.sts != 4)
					{
						callback_(false);
						if(_instance._fair.callback != null){
							_instance._fair.callback(false);
						}
					}
					else
					{
						_instance._fair.sts = 5;
					}
				}
				break;
			}
		}
		
		public static bool isFairOpen()
		{
			// Status 4 (active but not yet passed through updateFair) still returns false here.
			if(_instance._fair.sts == 5){
				return true;
			}
			return false;
		}


		/// <summary>
		/// ファイルアクセス (文字列をMd5変換(小文字) フォルダ名が"0"の場合は変換しない)
		/// </summary>
		/// <param name="path_"      > "Application.persistentDataPath" or "Resources" or "http" or "//http"</param>
		/// <param name="directory_" > サブディレクトリ</param>
		/// <param name="fileName_"  > ファイル名</param>
		/// <param name="success_"   > 成功した場合に呼び出し</param>
		/// <param name="faild_"     > 失敗した場合に呼び出し</param>
		/// <param name="createDirectory_" > ディレクトリが無い場合に作成する or 作成しない</param>
		/// <param name="fileNameMd5_">ファイル名をMd5切り替え</param>
		public static void fileAccess(	string path_, List<string> directory_, string fileName_, System.Action<string> success_ = null, System.Action<string> faild_ = null, 
		                              	bool createDirectory_ = true, bool fileNameMd5_ = true, bool noBackup = false)
		{
			// At least one directory segment is required.
			PrideRia.Sys.Assert(directory_.Count > 0, "not directory");

			StringBuilder sb = StringBuildManager.GetBuild();
			sb.Append(path_);

			// Each segment is MD5-converted unless it is exactly "0"; for example, root P with
			// segments "0" and "img" gives P/0/<md5 of "img">.
			for(int i = 0; i < directory_.Count; i++)
			{
				if(directory_[i].Equals("0") == false)
				{
					sb.Append("/").Append(Util.cnvMd5(directory_[i]));
				}
				else
				{
					sb.Append("/").Append(directory_[i]);
				}

				// Missing levels are created one by one, or, when creation is off, `faild_`
				// receives the partial path and nothing more happens.
				if(System.IO.Directory.Exists(sb.ToString()) == false)
				{
					if(createDirectory_)
					{
						System.IO.Directory.CreateDirectory(sb.ToString());
					}
					else
					{
						if(faild_ != null)
						{
							faild_(sb.ToString());
						}
						return;
					}
				}
			}

			// The file name is MD5-converted by default; pass false for a plain name.
			if(fileNameMd5_)
			{
				sb.Append("/").Append(Util.cnvMd5(fileName_));
			}
			else
			{
				sb.Append("/").Append(fileName_);
			}

			// Only the file's existence is checked; a directory created above never makes a
			// missing file succeed.
			if (System.IO.File.Exists(sb.ToString()))
			{
				if(success_ != null)
				{
					success_(sb.ToString());
				}
			}
			else
			{
				if(faild_ != null)
				{
					faild_(sb.ToString());
				}
			}
		}

		public static void fileAccessNoBuckup(	string path_, List<string> directory_, string fileName_, System.Action<string> success_ = null, System.Action<string> faild_ = null, 
		                                      	bool createDirectory_ = true, bool fileNameMd5_ = true)
		{
			fileAccess(path_, directory_, fileName_, success_, faild_, createDirectory_, fileNameMd5_, true);
		}
		
		
		/// <summary>
		/// Old Path ファイル名アクセス用
		/// </summary>
		/// <returns>The path.</returns>
		public static string oldPath()
		{
			string path = null;
			PrideRia.Sys.Assert(false, "Android faild type");
			
			return path;
		}
		/// <summary>
		/// New Path ファイル名アクセス用
		/// </summary>
		/// <returns>The path.</returns>
		public static string newPath()
		{
			return _instance._newPath;
		}
		
		/// <summary>
		/// 旧キャッシュディレクトリ存在確認
		/// </summary>
		/// <returns></returns>
		public static bool oldResourceChacheDirExists(string dirName_)
		{
			bool b = System.IO.Directory.Exists(oldPath() + "/" + dirName_);
			return b;
		}
		
		/// <summary>
		/// キャッシュディレクトリ存在確認
		/// </summary>
		/// <returns></returns>
		public static bool chacheDirExists(string dirName_)
		{
			// Checks under the temporary cache path with the name MD5-converted; nothing is
			// created.
			string path = StringBuildManager.GetBuild().Append(UnityEngine.Application.temporaryCachePath).Append("/").Append(Util.cnvMd5(dirName_)).ToString();
			return System.IO.Directory.Exists(path);
		}
		
		/// <summary>
		/// ディレクトリ存在確認
		/// </summary>
		/// <returns></returns>
		public static bool dirExists(string dirName_)
		{
			// Checks under `_filePath` with the name MD5-converted; nothing is created.
			string path = _instance._filePath + "/" + Util.cnvMd5(dirName_);
			return System.IO.Directory.Exists(path);
		}


		/// <summary>
		/// rootディレクトリ
		/// </summary>
		/// <returns></returns>
		public static string dirRootPath()
		{
			string path = _instance._filePath;
			return path;
		}
		
		
		/// <summary>
		/// ファイル削除
		/// </summary>
		/// <param name="path_"       >Application.persistentDataPath</param>
		/// <param name="directory_">ディレクトリ</param>
		/// <param name="fileName_" >ファイル名</param>
		public static void fileDelete(string path_, List<string> directory_, string fileName_ = null, bool fileNameMd5 = true)
		{
			// Unlike fileAccess, every directory segment is MD5-converted, including "0".
			StringBuilder sb = StringBuildManager.GetBuild();
			sb.Append(path_);
			PrideRia.Sys.Log("path:" + sb.ToString());
			for(int i = 0; i < directory_.Count; i++)
			{
				sb.Append("/").Append(Util.cnvMd5(directory_[i]));
				PrideRia.Sys.Log("path2:" + sb.ToString());
				// A missing directory level ends the call silently; nothing is deleted.
				if(System.IO.Directory.Exists(sb.ToString()) == false)
				{
					return;
				}
			}
			
			// A null file name deletes the final directory and everything below it.
			if(fileName_ == null)
			{
				PrideRia.Sys.Log("path3:" + sb.ToString());
				System.IO.Directory.Delete(sb.ToString(), true);
			}
			else
			{
				sb.Append("/");
				if(fileNameMd5)
				{
					sb.Append(Util.cnvMd5(fileName_));
				}
				else
				{
					sb.Append(fileName_);
				}
				PrideRia.Sys.Log("path4:" + sb.ToString());
				// Deleting a file that does not exist is skipped without error.
				if(System.IO.File.Exists(sb.ToString()))
				{
					PrideRia.Sys.Log("ファイル削除:" + sb.ToString(), "yellow");
					System.IO.File.Delete(sb.ToString());
				}
			}
			
		}
		
		
		/// <summary>
		/// The card id is cast to ushort, so ids above 65535 wrap (65537 looks up card 1).
		/// </summary>
		public static int[] growthTbl(int cardId_)
		{
			// Growth group ids 1 to 7 each map to one level table (the tables of ids 8 to 201 are
			// not in the tree). Any other id asserts and returns null.
			int index = cardInfoM((ushort)cardId_).card_growth_group_id;
			switch(index)
			{
			case 1:		return A001.cardLevelTbl;
			case 2:		return A002.cardLevelTbl;
			case 3:		return A003.cardLevelTbl;
			case 4:		return A004.cardLevelTbl;
			case 5:		return A005.cardLevelTbl;
			case 6:		return A006.cardLevelTbl;
			case 7:		return A007.cardLevelTbl;
			}
			
			PrideRia.Sys.Assert(false, "index over");
			return null;
		}

		// マニアック達成報酬
		public static global::Common.Data.Client.ManiacRewardData getManiacReward(ushort songId_, byte difficulty_, int key_, int type_)
		{
			string id = Util.padUint2Str(songId_, 1);
			string diff = Util.padByte2Str(difficulty_, 1);
			// The field name is the template with `key_` inserted for {0}.
			string fieldStr = Util.replaceMulti("maniac_{0}_reward_object", new string[]{Util.padInt2Str(key_, 1)});

			Dictionary<string, Dictionary<string, global::Common.Data.Server.Common.SpecialSongDifficultyData>> song = null;
			// Type 1 reads the normal difficulty table from low-frequency data, type 2 the special
			// table from the master, and any other type returns null.
			switch(type_)
			{
			case 1:
			{
				song = _instance._lowFrequencyData.m_song_difficulty_normal;
			}
				break;
			case 2:
			{
				song = _instance._basicInfoData.master.m_song_difficulty_special;
			}
				break;
			default:
			{
				return null;
			}
			}
			// 報酬を取得
			var data = song[id][diff];
			System.Type Type = typeof(global::Common.Data.Server.Common.SpecialSongDifficultyData);
			// The field is read by reflection, so the name must match a public instance field of
			// SpecialSongDifficultyData.
			string strData = Type.GetField(fieldStr).GetValue(data) as string;
			global::Common.Data.Client.ManiacRewardData rewardList = null;
			// A null or empty reward string returns null.
			if(!string.IsNullOrEmpty(strData))
			{
				// 相応しい情報を派生
				rewardList = LitJson.JsonMapper.ToObject<global::Common.Data.Client.ManiacRewardData>(strData);
				// Only the first entry of the reward list is copied to the top-level fields; First
				// throws if the list is empty.
				var rewardData = rewardList.reward_list.First();

				rewardList.type = rewardData.type;
				rewardList.num = rewardData.num;
				rewardList.card_id = null;

				if (rewardData.type == 1)
				{
					// A card id is set only for reward type 1, using the first listed card; other
					// types keep null.
					rewardList.card_id = rewardData.card_id.First();
				}
			}
			return rewardList;
		}

		// ショップ情報更新
		public static int updateShopInfo(global::Common.Data.Server.ShopInfoData updateData_)
		{
			// Returns 0 without touching products while basic info is not loaded; otherwise it
			// replaces the product master and returns the active count.
			if(basicInfoData == null){
				return 0;
			}

			basicInfoData.master.m_product = updateData_.master.m_product;
			
			int nowCount = calcNowProduct();
			return nowCount;
		}
		public static int calcNowProduct()
		{
            // The active-product dictionary is rebuilt from scratch on every call.
            if(_instance._nowValidProduct != null){
                _instance._nowValidProduct.Clear();
                _instance._nowValidProduct = null;
            }
            _instance._nowValidProduct = new Dictionary<string, global::Common.Data.Server.Common.ProductListData>();
            foreach(var data in basicInfoData.master.m_product){
                PrideRia.Sys.Log("id:" + data.Value.product_id);
                if(TimeManager.dayActive(data.Value.op_date, data.Value.ed_date)){
                    _instance._nowValidProduct.Add (data.Key, data.Value);
                }
			}
			// The fair status is re-evaluated from the new product list, which resets any state
			// updateFair had reached.
			initFair();
			return _instance._nowValidProduct.Count;
		}
		
		
		
		// Item情報表示
		public static void shopItemInfoOpen(string url_, System.Action endCallback_, float delay_ = 0)
		{
			// The DataManager instance hosts the coroutine, so the window only runs while that
			// object is active.
			_instance.StartCoroutine(_instance.ShopItemInfoWindow(url_, endCallback_, delay_));
		}

		IEnumerator ShopItemInfoWindow(string url_, System.Action endCallback_, float delay_)
		{
			// WaitForSeconds uses scaled time, while the window's animator is then switched to
			// unscaled time.
			yield return new WaitForSeconds(delay_);
			bool wait = true;
			var wkey = "shopInfoWindow";
			var wtitle = StringIchuManager.getString(LSE.enStr.Home_Home_EventInfo_WindowTitle);
			var wType = WindowManager.scrollType.kScroll02;
			Dictionary<int, System.Action> sbuttonList = new Dictionary<int, System.Action>(){
				{1, ()=>{WindowManager.close("shopInfoWindow");}},
			};
			// Button 1 closes the window, and the close callback clears `wait` to release the loop
			// below.
			WindowManager.boxOpenId21(wkey, wtitle, null, wType, sbuttonList, ()=>{wait = false;}, url_);
			WindowManager.animatorUnscaledTimeEnable("shopInfoWindow", true);

			// Polls once per frame until the window closes, then waits one more frame before
			// `endCallback_`, which must not be null.
			while (wait) { yield return 0; }
			
			yield return 0;
			endCallback_();
		}


		// ポストボックス更新
		public static void updatePresentBox(global::Common.Data.Server.Common.PresentBoxInfoData data_)
		{
			// An update with an empty list is ignored entirely, even when its delete lists have
			// entries.
			if(data_ == null
				||data_.list == null
				||data_.list.Count == 0)
			{
				return;
			}

			if(_instance._basicInfoData == null
				|| _instance._basicInfoData.user == null
				|| _instance._basicInfoData.user.u_box == null)
			{
				return;
			}

			// 削除
			if(data_.delete_count_box_no_list != null
				&&data_.delete_count_box_no_list.Count > 0)
			{
				// Box numbers are converted to strings to match the box dictionary keys; unknown
				// numbers are skipped.
				foreach(var data in data_.delete_count_box_no_list)
				{
					if(_instance._basicInfoData.user.u_box.list != null
					   && _instance._basicInfoData.user.u_box.list.Count > 0
						&& _instance._basicInfoData.user.u_box.list.ContainsKey(data.Value.ToString()))
					{
						_instance._basicInfoData.user.u_box.list.Remove(data.Value.ToString());
					}
				}
				PrideRia.Sys.Log("プレゼントボックスNO一覧(201個以上)");
			}

			// 削除
			if(data_.delete_day_box_no_list != null
				&&data_.delete_day_box_no_list.Count > 0)
			{
				foreach(var data in data_.delete_day_box_no_list)
				{
					if(_instance._basicInfoData.user.u_box.list != null
						&& _instance._basicInfoData.user.u_box.list.Count > 0
						&& _instance._basicInfoData.user.u_box.list.ContainsKey(data.Value.ToString()))
					{
						_instance._basicInfoData.user.u_box.list.Remove(data.Value.ToString());
					}
				}
				PrideRia.Sys.Log("プレゼントボックスNO一覧(15日経過) 更新有り");
			}


			// 更新
			if(data_.list != null
				&&data_.list.Count > 0)
			{
				foreach(var data in data_.list)
				{
					// The indexer adds new entries and overwrites existing ones with the same key.
					_instance._basicInfoData.user.u_box.list[data.Key] = data.Value;
				}
				PrideRia.Sys.Log("プレゼントボックス一覧 更新有り");
			}


		}
	}
}
