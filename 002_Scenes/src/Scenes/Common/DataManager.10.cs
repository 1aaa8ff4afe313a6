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
			try
			{
				foreach(var chapterKey in _instance._lowFrequencyData.m_story_episode.Keys)
				{
					foreach(var episodeKey in _instance._lowFrequencyData.m_story_episode[chapterKey].Keys)
					{
						var s = _instance._lowFrequencyData.m_story_episode[chapterKey][episodeKey];

						int age = 1;
						int tyapter = s.story_chapter_id;
						// Chapter keys above _kMainStoryMax count as the second part: age becomes
						// 2 and the chapter number is rebased, so with _kMainStoryMax 20 a
						// story_chapter_id of 23 shows as age 2, chapter 3.
						if(int.Parse(chapterKey) > _kMainStoryMax)
						{
							age = 2;
							tyapter -= _kMainStoryMax;
						}

						// A chapter with no progress entry is judged by its first episode's open
						// condition. If that condition is already met, control falls through to
						// the lookups below, which index this same chapter key.
						if(!_instance._basicInfoData.user.u_story_episode.ContainsKey(chapterKey)){
							switch(s.story_open_type){
							case 0: // 開放済み
								return string.Format(StringIchuManager.getString(LSE.enStr.Home_Home_Announce6), age, tyapter, s.story_episode_id);
							case 1:	// rank開放
								if(s.story_open_value != null && _instance._basicInfoData.user.u_status.player_rank < s.story_open_value.Value){
									return string.Format(StringIchuManager.getString(17403), s.story_open_value);
								}
								break;
							case 2:	// 曲クリア開放
								// The difficulty label is string id 102 plus story_open_value_2,
								// so a value of 2 reads string 104.
								if(!SongClear(s.story_open_value.ToString(), s.story_open_value_2.ToString()))
								{
									return string.Format(StringIchuManager.getString(17404),
									                     StringIchuManager.getString(songInfo(s.story_open_value.Value).song_name_id),
									                     StringIchuManager.getString((uint)102+s.story_open_value_2.Value));
								}
								break;
							}
						}
						// An episode the user has no record for yet is judged by its open
						// condition: open_type 0 announces it at once, and rank or song conditions
						// report what is still needed.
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

						// Cleared episodes are skipped, so the first uncleared episode in
						// dictionary order decides the message.
						if(_instance._basicInfoData.user.u_story_episode [chapterKey] [episodeKey].clear_flag == 1)
						{
							continue;
						}
						
						// Open_type 0 has no case here because an episode that is recorded but
						// uncleared with no condition goes straight to the announcement below.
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
						// Reached only when this episode's open condition is already satisfied, so
						// it is announced as the next one to play.
						return string.Format(StringIchuManager.getString(LSE.enStr.Home_Home_Announce6), age, tyapter, s.story_episode_id);
					}
				}
			}
			catch 
			{
				return "Rankの値が異常です。";
			}
			// Empty when there are no episodes or every episode is cleared.
			return string.Empty;
		}
				
		// GF-boost中かどうか
		public static bool isEventGfBoost()
		{
			bool boost = true;
			if(Scenes.Event.EventTimeManager.getInstance().isOpen == false)
			{
				boost = false;
				return boost;
			}

			// Only event types 1 and 3 carry a boost; every other type reports no boost even while
			// the event is open.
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
			uint t = 0;
			if(isEventGfBoost()) {
				// One minute is added so a partly elapsed last minute still counts, so 0 remaining
				// minutes shows as 1. The result is 0 when no boost is active.
				uint rt = TimeManager.remainingMinutes(userData.u_event_boost_time.boost_ed_date);
				t = rt+1;
			}
			return t;
		}

		// 更新
		public static void updateEventGfBoostTime(global::Common.Data.Server.Common.EventBoostTimeData u_event_boost_time_)
		{
			// The assert does not stop execution, so the lines below still run when data is
			// missing.
			if(_instance._basicInfoData == null){
				PrideRia.Sys.Assert(false, "non basic info");
			}


			if(userData == null){
				PrideRia.Sys.Assert(false, "non basic info");
			}


			// Only the end date is copied across; the existing object is reused when present.
			if(userData.u_event_boost_time == null){
				userData.u_event_boost_time = new global::Common.Data.Server.Common.EventBoostTimeData();
			}
			userData.u_event_boost_time.boost_ed_date = u_event_boost_time_.boost_ed_date;
		}

		// NEWALBUM FAIR開催中かどうか: 1.ユーザーアカウント内容で確認。2.起動時に確認。
		// sts 0:期間外、1:未確認、2:開催予定、3:終了、4:開催中、5:確認済み
		public struct StructFairData
		{
			public int sts;
			public System.DateTime fairOpDate;
			public System.DateTime fairEdDate;
			public System.Action<bool> callback;
		};

		/// <summary>
		/// Rebuilds fair state from the product list. Only products with a bonus_reward_object take
		/// part. The first one active today wins and sets state 4. Otherwise the upcoming one with
		/// the earliest op_date sets state 2. Products already past are skipped. With none found,
		/// the state stays 0.
		/// </summary>
		public static void initFair()
		{
			_instance._fair.sts = 0;

			if(basicInfoData.master.m_product == null){
				return;
			}
			System.DateTime dt = System.DateTime.MaxValue;
			foreach(var data in basicInfoData.master.m_product)
			{
				if(data.Value.bonus_reward_object == null)
				{
					continue;
				}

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
			_instance._fair.callback = callback_;
		}
		
		public static void terminateFairCallback()
		{
			_instance._fair.callback = null;
		}


		/// <summary>
		/// Fair state machine, stepped on each call. Both callback_ and the registered callback
		/// receive the same result.
		/// </summary>
		public static void updateFair(System.Action<bool> callback_)
		{
			switch(_instance._fair.sts)
			{
			// Leaves state 0 or any unknown value for 1 and reports false. State 1 then stays put
			// until initFair sets it again.
			case 0:	// 期間外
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

				// When an upcoming fair has started, it moves to 5 and reports true. Otherwise it
				// moves to 3 and reports false.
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
				// An ended fair reports nothing, unless its stored period is active again.
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate))
				{
					_instance._fair.sts = 5;
					callback_(true);
					if(_instance._fair.callback != null){
						_instance._fair.callback(true);
					}
				}
				break;

			// True is reported before the period check, so the first call after an active fair is
			// found always announces it.
			case 4:	// 開催中
     			callback_(true);
				if(_instance._fair.callback != null){
					_instance._fair.callback(true);
				}
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate) == false)
				{
					// Once the period has lapsed, the product list is scanned again. Another fair
					// that is already running is treated as confirmed.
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
				if(TimeManager.dayActive(_instance._fair.fairOpDate, _instance._fair.fairEdDate) == false)
				{
					// Once the confirmed fair has lapsed, false is reported unless another fair is
					// already running. The state initFair leaves behind, 0 or 2, drives the next
					// call.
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
			// Only state 5 counts as open, so a fair found by initFair reads as open only after
			// updateFair has run once.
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
			// At least one directory level is required.
			PrideRia.Sys.Assert(directory_.Count > 0, "not directory");

			StringBuilder sb = StringBuildManager.GetBuild();
			sb.Append(path_);

			for(int i = 0; i < directory_.Count; i++)
			{
				// A directory named "0" is kept literally; every other level is MD5-hashed, and
				// the file name too unless fileNameMd5_ is false.
				if(directory_[i].Equals("0") == false)
				{
					sb.Append("/").Append(Util.cnvMd5(directory_[i]));
				}
				else
				{
					sb.Append("/").Append(directory_[i]);
				}

				// Levels are checked one at a time, so missing parents are created before
				// children. With createDirectory_ false, the first missing level calls faild_ with
				// the partial path and stops.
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

			if(fileNameMd5_)
			{
				sb.Append("/").Append(Util.cnvMd5(fileName_));
			}
			else
			{
				sb.Append("/").Append(fileName_);
			}

			// Both callbacks receive the full built path, whether or not the file exists.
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
			// Always returns null after the assert, so callers get a path built on a null prefix.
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
			// Same hashing as fileAccess, but rooted at the temporary cache path rather than
			// _filePath.
			string path = StringBuildManager.GetBuild().Append(UnityEngine.Application.temporaryCachePath).Append("/").Append(Util.cnvMd5(dirName_)).ToString();
			return System.IO.Directory.Exists(path);
		}
		
		/// <summary>
		/// ディレクトリ存在確認
		/// </summary>
		/// <returns></returns>
		public static bool dirExists(string dirName_)
		{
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
			StringBuilder sb = StringBuildManager.GetBuild();
			sb.Append(path_);
			PrideRia.Sys.Log("path:" + sb.ToString());
			for(int i = 0; i < directory_.Count; i++)
			{
				// Unlike fileAccess, every directory level is hashed here, including "0".
				sb.Append("/").Append(Util.cnvMd5(directory_[i]));
				PrideRia.Sys.Log("path2:" + sb.ToString());
				// A missing directory ends the call silently; nothing is created.
				if(System.IO.Directory.Exists(sb.ToString()) == false)
				{
					return;
				}
			}
			
			// With no file name, the whole last directory is deleted recursively.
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
				// A missing file is not an error; the delete is simply skipped.
				if(System.IO.File.Exists(sb.ToString()))
				{
					PrideRia.Sys.Log("ファイル削除:" + sb.ToString(), "yellow");
					System.IO.File.Delete(sb.ToString());
				}
			}
			
		}
		
		
		public static int[] growthTbl(ushort cardId_)
		{
			// Growth group ids 1 to 201 each map to one level table. Any other id asserts and
			// returns null.
			int index = cardInfoM(cardId_).card_growth_group_id;
			switch(index)
			{
			case 1:		return A001.cardLevelTbl;
			case 2:		return A002.cardLevelTbl;
			case 3:		return A003.cardLevelTbl;
			case 4:		return A004.cardLevelTbl;
			case 5:		return A005.cardLevelTbl;
			case 6:		return A006.cardLevelTbl;
			case 7:		return A007.cardLevelTbl;
			case 8:		return A008.cardLevelTbl;
			case 9:		return A009.cardLevelTbl;
			case 10:	return A010.cardLevelTbl;
			case 11:	return A011.cardLevelTbl;
			case 12:	return A012.cardLevelTbl;
			case 13:	return A013.cardLevelTbl;
			case 14:	return A014.cardLevelTbl;
			case 15:	return A015.cardLevelTbl;
			case 16:	return A016.cardLevelTbl;
			case 17:	return B017.cardLevelTbl;
			case 18:	return B018.cardLevelTbl;
			case 19:	return B019.cardLevelTbl;
			case 20:	return B020.cardLevelTbl;
			case 21:	return B021.cardLevelTbl;
			case 22:	return B022.cardLevelTbl;
			case 23:	return B023.cardLevelTbl;
			case 24:	return B024.cardLevelTbl;
			case 25:	return B025.cardLevelTbl;
			case 26:	return B026.cardLevelTbl;
			case 27:	return B027.cardLevelTbl;
			case 28:	return B028.cardLevelTbl;
			case 29:	return B029.cardLevelTbl;
			case 30:	return B030.cardLevelTbl;
			case 31:	return B031.cardLevelTbl;
			case 32:	return B032.cardLevelTbl;
			case 33:	return C033.cardLevelTbl;
			case 34:	return C034.cardLevelTbl;
			case 35:	return C035.cardLevelTbl;
			case 36:	return C036.cardLevelTbl;
			case 37:	return C037.cardLevelTbl;
			case 38:	return C038.cardLevelTbl;
			case 39:	return C039.cardLevelTbl;
			case 40:	return C040.cardLevelTbl;
			case 41:	return C041.cardLevelTbl;
			case 42:	return C042.cardLevelTbl;
			case 43:	return C043.cardLevelTbl;
			case 44:	return C044.cardLevelTbl;
			case 45:	return C045.cardLevelTbl;
			case 46:	return C046.cardLevelTbl;
			case 47:	return C047.cardLevelTbl;
			case 48:	return C048.cardLevelTbl;
			case 49:	return D049.cardLevelTbl;
			case 50:	return D050.cardLevelTbl;
			case 51:	return D051.cardLevelTbl;
			case 52:	return D052.cardLevelTbl;
			case 53:	return D053.cardLevelTbl;
			case 54:	return D054.cardLevelTbl;
			case 55:	return D055.cardLevelTbl;
			case 56:	return D056.cardLevelTbl;
			case 57:	return D057.cardLevelTbl;
			case 58:	return D058.cardLevelTbl;
			case 59:	return D059.cardLevelTbl;
			case 60:	return D060.cardLevelTbl;
			case 61:	return D061.cardLevelTbl;
			case 62:	return D062.cardLevelTbl;
			case 63:	return D063.cardLevelTbl;
			case 64:	return D064.cardLevelTbl;
			case 65:	return E065.cardLevelTbl;
			case 66:	return E066.cardLevelTbl;
			case 67:	return E067.cardLevelTbl;
			case 68:	return E068.cardLevelTbl;
			case 69:	return E069.cardLevelTbl;
			case 70:	return E070.cardLevelTbl;
			case 71:	return E071.cardLevelTbl;
			case 72:	return E072.cardLevelTbl;
			case 73:	return E073.cardLevelTbl;
			case 74:	return E074.cardLevelTbl;
			case 75:	return E075.cardLevelTbl;
			case 76:	return E076.cardLevelTbl;
			case 77:	return E077.cardLevelTbl;
			case 78:	return E078.cardLevelTbl;
			case 79:	return E079.cardLevelTbl;
			case 80:	return E080.cardLevelTbl;
			case 81:	return F081.cardLevelTbl;
			case 82:	return F082.cardLevelTbl;
			case 83:	return F083.cardLevelTbl;
			case 84:	return F084.cardLevelTbl;
			case 85:	return F085.cardLevelTbl;
			case 86:	return F086.cardLevelTbl;
			case 87:	return F087.cardLevelTbl;
			case 88:	return F088.cardLevelTbl;
			case 89:	return F089.cardLevelTbl;
			case 90:	return F090.cardLevelTbl;
			case 91:	return F091.cardLevelTbl;
			case 92:	return F092.cardLevelTbl;
			case 93:	return F093.cardLevelTbl;
			case 94:	return F094.cardLevelTbl;
			case 95:	return F095.cardLevelTbl;
			case 96:	return F096.cardLevelTbl;
			case 97:	return G097.cardLevelTbl;
			case 98:	return G098.cardLevelTbl;
			case 99:	return G099.cardLevelTbl;
			case 100:	return G100.cardLevelTbl;
			case 101:	return G101.cardLevelTbl;
			case 102:	return G102.cardLevelTbl;
			case 103:	return G103.cardLevelTbl;
			case 104:	return G104.cardLevelTbl;
			case 105:	return G105.cardLevelTbl;
			case 106:	return G106.cardLevelTbl;
			case 107:	return G107.cardLevelTbl;
			case 108:	return G108.cardLevelTbl;
			case 109:	return G109.cardLevelTbl;
			case 110:	return G110.cardLevelTbl;
			case 111:	return G111.cardLevelTbl;
			case 112:	return G112.cardLevelTbl;
			case 113:	return H113.cardLevelTbl;
			case 114:	return H114.cardLevelTbl;
			case 115:	return H115.cardLevelTbl;
			case 116:	return H116.cardLevelTbl;
			case 117:	return H117.cardLevelTbl;
			case 118:	return H118.cardLevelTbl;
			case 119:	return H119.cardLevelTbl;
			case 120:	return H120.cardLevelTbl;
			case 121:	return H121.cardLevelTbl;
			case 122:	return H122.cardLevelTbl;
			case 123:	return H123.cardLevelTbl;
			case 124:	return H124.cardLevelTbl;
			case 125:	return H125.cardLevelTbl;
			case 126:	return H126.cardLevelTbl;
			case 127:	return H127.cardLevelTbl;
			case 128:	return H128.cardLevelTbl;
			case 129:	return I129.cardLevelTbl;
			case 130:	return I130.cardLevelTbl;
			case 131:	return I131.cardLevelTbl;
			case 132:	return I132.cardLevelTbl;
			case 133:	return I133.cardLevelTbl;
			case 134:	return I134.cardLevelTbl;
			case 135:	return I135.cardLevelTbl;
			case 136:	return I136.cardLevelTbl;
			case 137:	return I137.cardLevelTbl;
			case 138:	return I138.cardLevelTbl;
			case 139:	return I139.cardLevelTbl;
			case 140:	return I140.cardLevelTbl;
			case 141:	return I141.cardLevelTbl;
			case 142:	return I142.cardLevelTbl;
			case 143:	return I143.cardLevelTbl;
			case 144:	return I144.cardLevelTbl;
			case 145:	return J145.cardLevelTbl;
			case 146:	return J146.cardLevelTbl;
			case 147:	return J147.cardLevelTbl;
			case 148:	return J148.cardLevelTbl;
			case 149:	return J149.cardLevelTbl;
			case 150:	return J150.cardLevelTbl;
			case 151:	return J151.cardLevelTbl;
			case 152:	return J152.cardLevelTbl;
			case 153:	return J153.cardLevelTbl;
			case 154:	return J154.cardLevelTbl;
			case 155:	return J155.cardLevelTbl;
			case 156:	return J156.cardLevelTbl;
			case 157:	return J157.cardLevelTbl;
			case 158:	return J158.cardLevelTbl;
			case 159:	return J159.cardLevelTbl;
			case 160:	return J160.cardLevelTbl;
			case 161:	return K161.cardLevelTbl;
			case 162:	return K162.cardLevelTbl;
			case 163:	return K163.cardLevelTbl;
			case 164:	return K164.cardLevelTbl;
			case 165:	return K165.cardLevelTbl;
			case 166:	return K166.cardLevelTbl;
			case 167:	return K167.cardLevelTbl;
			case 168:	return K168.cardLevelTbl;
			case 169:	return K169.cardLevelTbl;
			case 170:	return K170.cardLevelTbl;
			case 171:	return K171.cardLevelTbl;
			case 172:	return K172.cardLevelTbl;
			case 173:	return K173.cardLevelTbl;
			case 174:	return K174.cardLevelTbl;
			case 175:	return K175.cardLevelTbl;
			case 176:	return K176.cardLevelTbl;
			case 177:	return L177.cardLevelTbl;
			case 178:	return L178.cardLevelTbl;
			case 179:	return L179.cardLevelTbl;
			case 180:	return L180.cardLevelTbl;
			case 181:	return L181.cardLevelTbl;
			case 182:	return L182.cardLevelTbl;
			case 183:	return L183.cardLevelTbl;
			case 184:	return L184.cardLevelTbl;
			case 185:	return L185.cardLevelTbl;
			case 186:	return L186.cardLevelTbl;
			case 187:	return L187.cardLevelTbl;
			case 188:	return L188.cardLevelTbl;
			case 189:	return L189.cardLevelTbl;
			case 190:	return L190.cardLevelTbl;
			case 191:	return L191.cardLevelTbl;
			case 192:	return L192.cardLevelTbl;
			case 193:	return M193.cardLevelTbl;
			case 194:	return M194.cardLevelTbl;
			case 195:	return M195.cardLevelTbl;
			case 196:	return M196.cardLevelTbl;
			case 197:	return N197.cardLevelTbl;
			case 198:	return N198.cardLevelTbl;
			case 199:	return N199.cardLevelTbl;
			case 200:	return N200.cardLevelTbl;
			case 201:	return O201.cardLevelTbl;
			}
			
			PrideRia.Sys.Assert(false, "index over");
			return null;
		}

		// マニアック達成報酬
		public static global::Common.Data.Client.ManiacRewardData getManiacReward(ushort songId_, byte difficulty_, int key_, int type_)
		{
			string id = Util.padUint2Str(songId_, 1);
			string diff = Util.padByte2Str(difficulty_, 1);
			// Builds the reward field name from key_, so a key of 3 reads field
			// "maniac_3_reward_object".
			string fieldStr = Util.replaceMulti("maniac_{0}_reward_object", new string[]{Util.padInt2Str(key_, 1)});

			Dictionary<string, Dictionary<string, global::Common.Data.Server.Common.SpecialSongDifficultyData>> song = null;
			// Type 1 reads normal difficulties from low-frequency data and type 2 reads special
			// ones from the master. Any other type returns null.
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
			// The field is looked up by name through reflection, so the field names of
			// SpecialSongDifficultyData must match this pattern.
			string strData = Type.GetField(fieldStr).GetValue(data) as string;
			global::Common.Data.Client.ManiacRewardData rewardList = null;
			// An empty or missing field yields null, meaning no reward.
			if(!string.IsNullOrEmpty(strData))
			{
				// 相応しい情報を派生
				rewardList = LitJson.JsonMapper.ToObject<global::Common.Data.Client.ManiacRewardData>(strData);
				// Only the first entry of reward_list is copied into the flat fields. card_id is
				// set only for reward type 1, from that entry's first card.
				var rewardData = rewardList.reward_list.First();

				rewardList.type = rewardData.type;
				rewardList.num = rewardData.num;
				rewardList.card_id = null;

				if (rewardData.type == 1)
				{
					rewardList.card_id = rewardData.card_id.First();
				}
			}
			return rewardList;
		}

		// ショップ情報更新
		public static int updateShopInfo(global::Common.Data.Server.ShopInfoData updateData_)
		{
			// Returns 0 without touching state when basic info is not loaded yet.
			if(basicInfoData == null){
				return 0;
			}

			// The whole product list is replaced, not merged, before the valid set is recounted.
			basicInfoData.master.m_product = updateData_.master.m_product;
			
			int nowCount = calcNowProduct();
			return nowCount;
		}
		public static int calcNowProduct()
		{
            // The active-product set is rebuilt from scratch each time, so products whose period
            // has ended drop out.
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
			// Fair state is derived from the same product list, so it is recomputed after every
			// shop refresh.
			initFair();
			return _instance._nowValidProduct.Count;
		}
		
		
		
		// Item情報表示
		public static void shopItemInfoOpen(string url_, System.Action endCallback_, float delay_ = 0)
		{
			_instance.StartCoroutine(_instance.ShopItemInfoWindow(url_, endCallback_, delay_));
		}

		IEnumerator ShopItemInfoWindow(string url_, System.Action endCallback_, float delay_)
		{
			yield return new WaitForSeconds(delay_);
			bool wait = true;
			var wkey = "shopInfoWindow";
			var wtitle = StringIchuManager.getString(LSE.enStr.Home_Home_EventInfo_WindowTitle);
			var wType = WindowManager.scrollType.VERTICAL;
			Dictionary<int, System.Action> sbuttonList = new Dictionary<int, System.Action>(){
				{1, ()=>{WindowManager.close("shopInfoWindow");}},
			};
			WindowManager.boxOpenId21(wkey, wtitle, null, wType, sbuttonList, ()=>{wait = false;}, url_);
			WindowManager.animatorUnscaledTimeEnable("shopInfoWindow", true);

			// Waits until the window's close handler clears wait, then waits one more frame before
			// the end callback.
			while (wait) { yield return 0; }
			
			yield return 0;
			endCallback_();
		}


		// ポストボックス更新
		public static void updatePresentBox(global::Common.Data.Server.Common.PresentBoxInfoData data_)
		{
			// An empty update list skips the whole refresh, including both delete lists.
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
				foreach(var data in data_.delete_count_box_no_list)
				{
					// Box entries are keyed by the string form of the box number.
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
					// Entries are added or overwritten; existing entries that are not mentioned
					// are kept.
					_instance._basicInfoData.user.u_box.list[data.Key] = data.Value;
				}
				PrideRia.Sys.Log("プレゼントボックス一覧 更新有り");
			}


		}
	}
}
