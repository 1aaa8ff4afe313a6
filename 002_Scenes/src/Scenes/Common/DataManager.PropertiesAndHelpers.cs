/*
 * Holds DataManager's static accessors, which read and write fields on the shared _instance and so
 * need it to be set, plus helpers built on that state. A nested builder filters special songs into
 * jacket lists keyed by song type and difficulty. Maniac clear flags are updated through
 * reflection. Review messages are gated by counters in growthData, and push-message JSON is turned
 * into tags or an opened URL. SD character file names are resolved, backed by a uniqueness cache
 * that createUniqueSdChrCache must fill before cardIdToIsUniqueSdChr can be used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Data.Client;
using Common.Data.Server;
using Common.Data.Server.Common;
using PrideRia;
using UnityEngine;
using Type = System.Type;
using ProductListData = Common.Data.Server.Common.ProductListData;

namespace Scenes.Common
{
	public partial class DataManager : MonoBehaviour
	{
		private struct StructFairData
		{
			public int sts;

			public DateTime fairOpDate;

			public DateTime fairEdDate;

			public Action<bool> callback;

			/// <summary>
			/// C# struct constructors must assign every field, so this resets the status to 0, both
			/// dates to DateTime.MinValue and the callback to null.
			/// </summary>
			public StructFairData(bool active_)
			{
				sts = 0;
				fairOpDate = DateTime.MinValue;
				fairEdDate = DateTime.MinValue;
				callback = null;
			}
		}

		/// <summary>
		/// Field names match the JSON keys that LitJson maps in HandleCustomIntent, so renaming a
		/// field stops that key from being read.
		/// </summary>
		private class GrowthMessageResponseParam
		{
			public string countUpdate;

			public string url;

			public string generalUrl;
		}

		private sealed class SongListBuilder
		{
			/// <summary>
			/// Outer key is the song type and inner key is the difficulty 1 to 4; both levels must
			/// exist before addSongs or sortSongs index them, or the Dictionary indexer throws.
			/// </summary>
			internal Dictionary<int, Dictionary<int, List<JacketData>>> ret;

			/// <summary>
			/// Songs pass only if their open condition (none, player rank, or story clear), date
			/// window, weekday and hour checks all hold; each existing difficulty then becomes a
			/// JacketData. Type 4 entries are stored under type 2 and flagged as guerrilla.
			/// </summary>
			internal void addSongs(int type_, Dictionary<string, SpecialSongListData> song_, Dictionary<string, Dictionary<string, SpecialSongDifficultyData>> diffcult_, bool typeSpecial_)
			{
				int num = 0;
				foreach (KeyValuePair<string, SpecialSongListData> item in song_)
				{
					SpecialSongListData value = item.Value;
					string song_id = value.song_id.ToString();
					switch (value.song_open_type)
					{
					case 0:
						break;
					case 1:
						if (userStatus.player_rank < value.song_open_value)
						{
							continue;
						}
						break;
					case 2:
						if (!storyClearIs(value.song_open_value, value.song_open_value_2))
						{
							continue;
						}
						break;
					}
					if (!TimeManager.dayActive(value.op_date, value.ed_date))
					{
						Sys.Log("配信時間外");
						continue;
					}
					// int.Parse runs before the weekday check, so a non-numeric week_object throws
					// here instead of just skipping the song.
					num = int.Parse(value.week_object);
					if (!Util.dayObjectToDecision(value.week_object))
					{
						Sys.Log("曜日時間外");
						continue;
					}
					if (!Util.timeObjectToDecision(value.hour_object))
					{
						Sys.Log("配信オブジェクト外");
						continue;
					}
					// Difficulties 1 to 4 are tried in order. For non-special lists a difficulty
					// is shown only if the one below it is cleared; for example, with difficulty 1
					// cleared and 2 not, difficulties 1 and 2 are added and the loop stops before
					// 3.
					for (int i = 1; i < 5; i++)
					{
						if (!typeSpecial_ && i > 1 && !SongClear(song_id, (i - 1).ToString()))
						{
							break;
						}
						SpecialSongDifficultyData specialSongDifficultyData = songInData(value.song_id, i);
						if (specialSongDifficultyData == null)
						{
							// A difficulty without data is skipped, but higher ones are still
							// tried.
							continue;
						}
						if (type_ == 4)
						{
							if (ret[2][i] == null)
							{
								ret[2][i] = new List<JacketData>();
							}
						}
						else if (ret[type_][i] == null)
						{
							ret[type_][i] = new List<JacketData>();
						}
						JacketData jacketData = new JacketData();
						jacketData.songName = StringIchuManager.getString(value.song_name_id);
						jacketData.unitName = StringIchuManager.getString(Util.getSongNameIDtoGroupeNameID(value.song_name_id));
						jacketData.needLp = specialSongDifficultyData.need_lp;
						jacketData.songType = value.song_type;
						string text = value.song_name_id.ToString();
						// Uses the last five digits of song_name_id, so the id must have at least
						// five digits or Substring throws; for 1230045 this gives Jacket_30045.
						jacketData.jacketName = string.Format("Jacket_{0}", text.Substring(text.Length - 5, 5));
						jacketData.diffculty = specialSongDifficultyData.difficulty;
						jacketData.difficulty_detail = specialSongDifficultyData.difficulty_detail;
						if (!typeSpecial_)
						{
							jacketData.dailyFlg = false;
						}
						else
						{
							// Special songs count as daily unless week_object parses to exactly
							// 1111111.
							jacketData.dailyFlg = num != 1111111;
						}
						SongListData song = haveSong(value.song_id, jacketData.diffculty);
						jacketData.clearFlg = song?.clear_flag == 1;
						jacketData.newFlg = nonNewSong(value.song_id, (byte)type_, specialSongDifficultyData.difficulty, false);
						jacketData.maxScoreRank = song?.max_score_rank;
						// clearFlg can only be true when a record exists, so song is non-null
						// here; a cleared song with no stored rank reports 0 instead of null, and
						// the same holds for the combo and total ranks below.
						if (jacketData.clearFlg && !song.max_score_rank.HasValue)
						{
							jacketData.maxScoreRank = 0;
						}
						jacketData.maxComboRank = song?.max_combo_rank;
						if (jacketData.clearFlg && !song.max_combo_rank.HasValue)
						{
							jacketData.maxComboRank = 0;
						}
						jacketData.maxTotalRank = song?.max_total_rank;
						if (jacketData.clearFlg && !song.max_total_rank.HasValue)
						{
							jacketData.maxTotalRank = 0;
						}
						jacketData.hour_object = value.hour_object;
						jacketData.week_object = value.week_object;
						jacketData.ed_date = value.ed_date;
						jacketData.songId = value.song_id;
						jacketData.sort_no = value.sort_no;
						// Takes the first three of the last five digits, so 1230045 supplies 300
						// to the cue sheet format.
						jacketData.CueSheetName = string.Format(ConstManager.kIngameSongDataList, text.Substring(text.Length - 5, 3));
						jacketData.alreadyDownloaded = ResourceManager.musicFileCheck(jacketData.CueSheetName);
						if (type_ == 4)
						{
							Sys.Log("ゲリラフラグ！！！");
							jacketData.guerrillaFlg = true;
							ret[2][i].Add(jacketData);
						}
						else
						{
							Sys.Log("通常楽曲！！！");
							jacketData.guerrillaFlg = false;
							ret[type_][i].Add(jacketData);
						}
						jacketData.maniacClown = song?.maniac_all_clear_flag == 1;
					}
				}
			}

			/// <summary>
			/// Reads keys 1 to Count, so the inner dictionary must use consecutive keys starting at
			/// 1. Each list is sorted ascending by sort_no.
			/// </summary>
			internal void sortSongs(int type_)
			{
				for (int i = 0; i < ret[type_].Count; i++)
				{
					if (ret[type_][i + 1] != null)
					{
						ret[type_][i + 1].Sort(delegate(JacketData a, JacketData b)
						{
							return (int)(a.sort_no - b.sort_no);
						});
					}
				}
			}
		}

		public static OptionData optionData
		{
			get
			{
				return _instance._optionData;
			}
			set
			{
				_instance._optionData = value;
			}
		}

		public static RequiredInfoData requiredInfoData
		{
			get
			{
				return _instance._requiredInfoData;
			}
			private set
			{
				_instance._requiredInfoData = value;
			}
		}

		public static GrowthData growthData
		{
			get
			{
				return _instance._growthData;
			}
			private set
			{
				_instance._growthData = value;
			}
		}

		public static UserPolicyData userPolicyData
		{
			get
			{
				return _instance._userPolicyData;
			}
			private set
			{
				_instance._userPolicyData = value;
			}
		}

		public static MagicCodeData magicCodeData
		{
			get
			{
				return _instance._magicCodeData;
			}
			private set
			{
				_instance._magicCodeData = value;
			}
		}

		public static StaticInfoData staticInfoData
		{
			get
			{
				return _instance._staticInfoData;
			}
			set
			{
				_instance._staticInfoData = value;
			}
		}

		public static LowFrequencyData lowFrequencyData
		{
			get
			{
				return _instance._lowFrequencyData;
			}
			set
			{
				_instance._lowFrequencyData = value;
			}
		}

		public static BasicInfoData basicInfoData
		{
			get
			{
				return _instance._basicInfoData;
			}
			set
			{
				_instance._basicInfoData = value;
			}
		}

		public static CharaParamData charaParamData
		{
			get
			{
				return _instance._charaParamData;
			}
			set
			{
				_instance._charaParamData = value;
			}
		}

		public static CardParamData cardParamData
		{
			get
			{
				return _instance._cardParamData;
			}
			set
			{
				_instance._cardParamData = value;
			}
		}

		public static StageData stageData
		{
			get
			{
				return _instance._stageData;
			}
			set
			{
				_instance._stageData = value;
			}
		}

		public static CustomMenuBgStatus currentCustomMenuBgData
		{
			get
			{
				return _instance._currentCustomMenuBgData;
			}
			set
			{
				_instance._currentCustomMenuBgData = value;
			}
		}

		public static HighFrequencyData highFrequencyData
		{
			get
			{
				return _instance._highFrequencyData;
			}
			set
			{
				_instance._highFrequencyData = value;
			}
		}

		public static HighFrequencyData fripoData
		{
			get
			{
				return _instance._fripoData;
			}
			set
			{
				_instance._fripoData = value;
			}
		}

		public static FriendInfoData friendData
		{
			get
			{
				return _instance._friendData;
			}
			set
			{
				_instance._friendData = value;
			}
		}

		public static byte tutorialId
		{
			get
			{
				return _instance._tutorialId;
			}
			set
			{
				_instance._tutorialId = value;
			}
		}

		private byte _tutorialId
		{
			get;
			set;
		}

		public static bool assFlag
		{
			get
			{
				return _instance._assFlag;
			}
			set
			{
				_instance._assFlag = value;
			}
		}

		private bool _assFlag
		{
			get;
			set;
		}

		public static SerialInfoData serialData
		{
			get
			{
				return _instance._serialData;
			}
			set
			{
				_instance._serialData = value;
			}
		}

		/// <summary>
		/// Read-only; no setter is exposed for this manager.
		/// </summary>
		public static ExpLimitOverManager explimitOverManager => _instance._explimitOverManager;

		/// <summary>
		/// Returns false when static info or its emergency flags have not been loaded; only a value
		/// of 1 enables it. customDebug below follows the same rule.
		/// </summary>
		public static bool purchaseIntegrateFlag
		{
			get
			{
				if (_instance._staticInfoData == null)
				{
					return false;
				}
				if (_instance._staticInfoData.emergency_flag == null)
				{
					return false;
				}
				return _instance._staticInfoData.emergency_flag.purchase_integrate_flag == 1;
			}
		}

		public static bool customDebug
		{
			get
			{
				if (_instance._staticInfoData == null)
				{
					return false;
				}
				if (_instance._staticInfoData.emergency_flag == null)
				{
					return false;
				}
				return _instance._staticInfoData.emergency_flag.custom_debug_flag == 1;
			}
		}

		/// <summary>
		/// Exposes the live dictionary, so callers that change it change the instance's copy.
		/// </summary>
		public static Dictionary<string, ProductListData> nowValidProduct => _instance._nowValidProduct;

		public static bool growthMessageOnceInHome
		{
			get
			{
				return _instance._growthMessageOnceInHome;
			}
			set
			{
				_instance._growthMessageOnceInHome = value;
			}
		}

		public static int eventStoryConsumptionDisc
		{
			get
			{
				return _instance._eventStoryConsumptionDisc;
			}
			private set
			{
				_instance._eventStoryConsumptionDisc = value;
			}
		}

		public static string collaboAtlasName
		{
			get
			{
				return _instance._collaboAtlasName;
			}
			private set
			{
				_instance._collaboAtlasName = value;
			}
		}

		public static string collaboBannerName
		{
			get
			{
				return _instance._collaboBannerName;
			}
			private set
			{
				_instance._collaboBannerName = value;
			}
		}

		public static string checkDiskDate
		{
			get
			{
				return _instance._checkDiskDate;
			}
			private set
			{
				_instance._checkDiskDate = value;
			}
		}

		/// <summary>
		/// Finds the user's record for the song and difficulty, then sets the maniac clear flag for
		/// type_ via reflection when bool_ is 1. Returns true only when that flag changes from
		/// not-set to 1; a missing record returns false with nothing changed.
		/// </summary>
		public static bool updateManiacClear(ushort songId_, int difficulty_, byte type_, byte bool_)
		{
			bool result = false;
			Dictionary<string, SongListData> value = null;
			SongListData value2 = null;
			if (Util.isGetDictionaryKey(userData.u_song, Util.padUShort2Str(songId_, 1), out value) && Util.isGetDictionaryKey(value, Util.padInt2Str(difficulty_, 1), out value2))
			{
				// Field names are built from this template, so SongListData must declare a
				// matching byte field for every index used, or GetField returns null and the
				// access throws.
				string text = "maniac_{0}_clear_flag";
				Type typeFromHandle = typeof(SongListData);
				if (bool_ == 1)
				{
					string mName = Util.replaceMulti(text, Util.padByte2Str(type_, 1));
					if ((byte)typeFromHandle.GetField(mName).GetValue(value2) != 1)
					{
						typeFromHandle.GetField(mName).SetValue(value2, (byte)1);
						result = true;
					}
				}
				// The all-clear flag is set only after every per-type flag is non-zero: 1 to 7
				// normally, or 1 to 8 for difficulty 4. For example, at difficulty 3 with flags 1
				// to 4, 6 and 7 set, setting flag 5 returns true and also sets all-clear.
				if (value2.maniac_all_clear_flag == 0)
				{
					int num = 7;
					if (difficulty_ == 4)
					{
						num = 8;
					}
					bool flag = true;
					for (int i = 1; i <= num; i++)
					{
						if ((byte)typeFromHandle.GetField(Util.replaceMulti(text, Util.padInt2Str(i, 1))).GetValue(value2) == 0)
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						value2.maniac_all_clear_flag = 1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The request is refused if Growth Push has errored, the review has been done, the draw
		/// limit is reached, or (when asked) the boot count is below the threshold. A sent request
		/// also resets the boot count to zero.
		/// </summary>
		public static bool growthMessageReviewRequest(string eventName_, bool checkBootCount_ = false)
		{
			if (PushManager.gwGrowthErrorFlg)
			{
				return false;
			}
			if (growthData.reviewExecFlg == 1)
			{
				return false;
			}
			if (growthData.messageRequestCount >= PushManager.gwDrawMaxCount)
			{
				return false;
			}
			if (checkBootCount_ && growthData.appBootCount < PushManager.gwBootMaxCount)
			{
				return false;
			}
			growthData.messageRequestCount++;
			growthData.appBootCount = 0u;
			// Persists the updated counters before the event is tracked.
			growthUpdate();
			growthMessageRequest(eventName_);
			return true;
		}

		public static void growthMessageRequest(string eventName_)
		{
			GrowthPushTrackEvent(eventName_);
		}

		/// <summary>
		/// Null input is ignored. countUpdate "1" pushes the current launch and draw counts as
		/// tags. A url marks the review as done, saves it and opens the URL; otherwise generalUrl
		/// is opened without touching the counters. SystemException-derived failures are swallowed.
		/// </summary>
		private void HandleCustomIntent(string extra)
		{
			if (extra == null)
			{
				return;
			}
			try
			{
				GrowthMessageResponseParam growthMessageResponseParam = LitJson.JsonMapper.ToObject<GrowthMessageResponseParam>(extra);
				if (growthMessageResponseParam.countUpdate != null && growthMessageResponseParam.countUpdate != string.Empty && growthMessageResponseParam.countUpdate == "1")
				{
					GrowthPushSetTag("GM_LaunchCount", growthData.appBootCount.ToString());
					GrowthPushSetTag("GM_EvalutionDrawCount", growthData.messageRequestCount.ToString());
				}
				if (growthMessageResponseParam.url != null && growthMessageResponseParam.url != string.Empty)
				{
					growthData.reviewExecFlg = 1;
					growthUpdate();
					GrowthPushSetTag("GM_EvalutionFlg", growthData.reviewExecFlg.ToString());
					Application.OpenURL(growthMessageResponseParam.url);
				}
				else if (growthMessageResponseParam.generalUrl != null && growthMessageResponseParam.generalUrl != string.Empty)
				{
					Application.OpenURL(growthMessageResponseParam.generalUrl);
				}
			}
			catch (SystemException)
			{
			}
		}

		public static string cardNoToSdChrFileName(long? cardNo_)
		{
			return cardIdToSdChrFileName(cardInfo(cardNo_).card_id);
		}

		public static string cardIdToSdChrFileName(ushort cardId_)
		{
			return cardIdToCardParamIfoData(cardId_).sd_fileName;
		}

		public static string cardNoToSdChrUiFileName(long? cardNo_)
		{
			return cardIdToSdChrUiFileName(cardInfo(cardNo_).card_id);
		}

		/// <summary>
		/// Does nothing until card params and m_card are loaded; otherwise the old cache is
		/// discarded and rebuilt. A card counts as unique when its sd_fileName differs from the
		/// default pattern for its character, such as SdChr_007_001 for chara_id 7.
		/// </summary>
		public static void createUniqueSdChrCache()
		{
			if (_instance._cardParamData == null)
			{
				return;
			}
			if (_instance._cardParamData.cardParam == null)
			{
				return;
			}
			if (_instance._lowFrequencyData == null)
			{
				return;
			}
			if (_instance._lowFrequencyData.m_card == null)
			{
				return;
			}
			if (_instance._uniqueCardDataCache != null)
			{
				_instance._uniqueCardDataCache.Clear();
				_instance._uniqueCardDataCache = null;
			}
			StringBuilder tmp = new StringBuilder(64);
			_instance._uniqueCardDataCache = new Dictionary<ushort, byte>();
			Action<CardParamInfoData, ushort?> action = delegate(CardParamInfoData cardData_, ushort? before_)
			{
				tmp.Length = 0;
				tmp.Append("SdChr_").Append(cardData_.chara_id.ToString("D3")).Append("_001");
				// For an awakened form, the awake card's file is checked but the result is stored
				// under the base card id, so the base card counts as unique if its awake form has
				// a custom file.
				ushort num = before_.HasValue ? before_.Value : cardData_.card_id;
				// The first registration for an id wins; the byte value is unused and the
				// dictionary acts as a set.
				if (tmp.ToString() != cardData_.sd_fileName && !_instance._uniqueCardDataCache.ContainsKey(num))
				{
					Sys.Log("登録ID:" + num);
					_instance._uniqueCardDataCache[num] = 0;
				}
			};
			foreach (KeyValuePair<string, CardParamInfoData> cardParam in _instance._cardParamData.cardParam)
			{
				action(cardParam.Value, null);
				// Only cards in m_card with awake_flag 1 have their awake form checked, and that
				// awake card id must be present in cardParam.
				if (!_instance._lowFrequencyData.m_card.ContainsKey(cardParam.Value.card_id.ToString()) || cardInfoM(cardParam.Value.card_id).awake_flag != 1)
				{
					continue;
				}
				ushort? awake_card_id = cardInfoM(cardParam.Value.card_id).awake_card_id;
				action(_instance._cardParamData.cardParam[awake_card_id.ToString()], cardParam.Value.card_id);
			}
			tmp.Length = 0;
			tmp = null;
			action = null;
		}

		/// <summary>
		/// Swaps the prefix, so SdChr_007_001 becomes SdChrUI_007_001.
		/// </summary>
		public static string cardIdToSdChrUiFileName(ushort cardId_)
		{
			string text = cardIdToCardParamIfoData(cardId_).sd_fileName.Replace("SdChr_", "SdChrUI_");
			return text;
		}

		public static bool cardNoToIsUniqueSdChr(long? cardNo_)
		{
			return cardIdToIsUniqueSdChr(cardInfo(cardNo_).card_id);
		}

		/// <summary>
		/// Throws if the cache has not been built by createUniqueSdChrCache.
		/// </summary>
		public static bool cardIdToIsUniqueSdChr(ushort cardId_)
		{
			return _instance._uniqueCardDataCache.ContainsKey(cardId_);
		}

		/// <summary>
		/// A null value_ sends the event without a value instead of an empty one.
		/// </summary>
		public static void GrowthPushTrackEvent(string eventName_, string value_ = null)
		{
			if (value_ == null)
			{
				GrowthPush.GetInstance().TrackEvent(eventName_);
			}
			else
			{
				GrowthPush.GetInstance().TrackEvent(eventName_, value_);
			}
		}

		public static void GrowthPushSetTag(string tagName_, string value_)
		{
			GrowthPush.GetInstance().SetTag(tagName_, value_);
		}

		/// <summary>
		/// True when any growth campaign's inclusive window contains the virtual current time from
		/// TimeManager.
		/// </summary>
		public static bool isOpenLessonCampaign()
		{
			DateTime now = TimeManager.virtualNowDate();
			IEnumerable<GrowthCampaign> source = from re in basicInfoData.master.card_growth_campaign.Values
				where re.op_date <= now && now <= re.ed_date
				select re;
			return source.Count() > 0;
		}

		/// <summary>
		/// Strictly below the master threshold, so a rank equal to exp_bonus_rank gets no boost.
		/// </summary>
		public static bool isExpBoostRank(ushort rank_)
		{
			return rank_ < basicInfoData.master.exp_bonus_rank;
		}

		public static bool isCharaVoicePlayPolicyCardId(ushort cardId_, byte sts_)
		{
			return isCharaVoicePlayPolicyCharaId(cardInfoM(cardId_).chara_id, sts_);
		}

		/// <summary>
		/// sts_ 1 checks the home/story voice, 2 the in-game voice and 3 requires both; any other
		/// value, a character without voice, or missing policy data returns false.
		/// </summary>
		public static bool isCharaVoicePlayPolicyCharaId(ushort charaId_, byte sts_)
		{
			Sys.Log("charaid:" + charaId_);
			if (!ResourceManager.isVoiceChara(charaId_))
			{
				return false;
			}
			if (userPolicyData == null)
			{
				return false;
			}
			if (userPolicyData.voice == null)
			{
				return false;
			}
			if (userPolicyData.voice.charaVoice == null)
			{
				return false;
			}
			if (!userPolicyData.voice.charaVoice.ContainsKey(charaId_.ToString()))
			{
				return false;
			}
			switch (sts_)
			{
			case 1:
				return userPolicyData.voice.charaVoice[charaId_.ToString()].homeStoryVoiceSts == 1;
			case 2:
				return userPolicyData.voice.charaVoice[charaId_.ToString()].ingameVoiceSts == 1;
			case 3:
				return userPolicyData.voice.charaVoice[charaId_.ToString()].homeStoryVoiceSts == 1 && userPolicyData.voice.charaVoice[charaId_.ToString()].ingameVoiceSts == 1;
			default:
				return false;
			}
		}

		/// <summary>
		/// Names without the Sound004_ prefix are always allowed. For prefixed names, the second
		/// segment is the character id; for example, Sound004_012_4 is allowed outright, while
		/// Sound004_012_1 depends on character 12's home/story voice policy. Too few segments or
		/// non-numeric parts give false.
		/// </summary>
		public static bool advDlOkCheck(string fileName_)
		{
			bool result = true;
			if (fileName_.StartsWith("Sound004_"))
			{
				try
				{
					string[] array = fileName_.Split('_');
					ushort charaId_ = ushort.Parse(array[1]);
					bool flag = ushort.Parse(array[2]) == 4;
					if (flag)
					{
						result = true;
					}
					else
					{
						result = isCharaVoicePlayPolicyCharaId(charaId_, 1);
					}
				}
				catch (SystemException)
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the stored date string when set, otherwise a fixed fallback, so the result is
		/// never null.
		/// </summary>
		public static string checkDiskString()
		{
			if (checkDiskDate != null)
			{
				return checkDiskDate;
			}
			return "2017-02-20";
		}
	}
}
