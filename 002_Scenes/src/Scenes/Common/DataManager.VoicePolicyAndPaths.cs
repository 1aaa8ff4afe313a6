/*
 * Manages the per-character voice download policy kept in the static userPolicyData, along with a
 * few other jobs: the tour save file, startup checks on required data, parsing of resource scene
 * entries, and sound file path lookup. Public policy wrappers pass fixed flags to three private
 * bulk updaters, or to selectCharaCtrl for one character, and they save with userPolicyUpdate only
 * when saveUpdate_ is true. A status of 1 is treated as download and 2 as no download. The tour
 * helpers all go through isTourSaveExists to find the save path. The sound path helpers check for
 * files with fileAccessNoBuckup, mark requiredInfoData for a missing-file check, and throw
 * ErrorObject(800) when a file is absent.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;
using PrideRia;
using Common.Data.Server;
using Common.Data.Client;

namespace Scenes.Common
{
    public partial class DataManager : MonoBehaviour
    {
		/// <summary>
		/// どの状態でもVOICE_TUTORIALが終わったら、ボイスDLしない設定にしておく
		/// </summary>
		public static void voiceTutorialSetting()
		{
			// Each null level returns silently, so this does nothing until policy data is loaded.
			if(userPolicyData == null)
			{
				return;
			}
			if(userPolicyData.voice == null)
			{
				return;
			}
			if(userPolicyData.voice.charaVoice == null)
			{
				return;
			}
			// Only keys "1", "2" and "3" are touched, and only their home story status. The final
			// control actions are left alone, and nothing is saved here, so the change stays in
			// memory until a later save.
			if(userPolicyData.voice.charaVoice.ContainsKey("1"))
			{
				Sys.Log("星夜 チュートリアル用ボイス設定", "yellow");
				userPolicyData.voice.charaVoice["1"].homeStoryVoiceSts = 1;
			}
			if(userPolicyData.voice.charaVoice.ContainsKey("2"))
			{
				Sys.Log("奏 チュートリアル用ボイス設定", "yellow");
				userPolicyData.voice.charaVoice["2"].homeStoryVoiceSts = 1;
			}
			if(userPolicyData.voice.charaVoice.ContainsKey("3"))
			{
				Sys.Log("晃 チュートリアル用ボイス設定", "yellow");
				userPolicyData.voice.charaVoice["3"].homeStoryVoiceSts = 1;
			}
		}
		
		#region ボイスポリシー更新系インターフェイス[全キャラ]
		/// <summary>
		/// Both the home story and ingame statuses, and both final actions, become 1 for every
		/// character.
		/// </summary>
		public static void allCharaAllDownloadPolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaDownloadPolisyUpdate(true, saveUpdate_);
		}

		public static void allCharaAllNonDownloadPolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaDownloadPolisyUpdate(false, saveUpdate_);
		}

		/// <summary>
		/// The home story side becomes 1 and the ingame side becomes 2; the next wrapper does the
		/// reverse.
		/// </summary>
		public static void allCharaHomeStoryDownloadIngameNonDownloadPolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaHomeStoryDownloadPolisyUpdate(true, saveUpdate_);
		}

		public static void allCharaHomeStoryNonDownloadIngameDownloadPolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaHomeStoryDownloadPolisyUpdate(false, saveUpdate_);
		}

		/// <summary>
		/// The first argument picks 1 or 2 and the second picks the side. For example, (true,
		/// false) sets only the ingame side to 1 and leaves home story as it was.
		/// </summary>
		public static void allCharaHomeStoryDownloadIngameNochangePolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaNochangePolisyUpdate(true, true, saveUpdate_);
		}

		public static void allCharaHomeStoryNonchangeIngameDownloadPolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaNochangePolisyUpdate(true, false, saveUpdate_);
		}

		public static void allCharaHomeStoryNonDownloadIngameNochangePolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaNochangePolisyUpdate(false, true, saveUpdate_);
		}

		public static void allCharaHomeStoryNonchangeIngameNonDownloadPolisyUpdate(bool saveUpdate_ = true)
		{
			AllCharaNochangePolisyUpdate(false, false, saveUpdate_);
		}
		#endregion ボイスポリシー更新系インターフェイス[全キャラ]

		#region ボイスポリシー更新系インターフェイス[指定キャラ]
		public static void selectCharaHomeStoryDownloadIngameNochangePolisyUpdate(ushort charaId_, bool saveUpdate_ = true)
		{
			ushort charaId = charaId_;
			// The lambda runs only if selectCharaCtrl finds the character key, and ret reports
			// whether it ran.
			bool ret = selectCharaCtrl(charaId, key_ => {

				userPolicyData.voice.charaVoice[key_].homeStoryVoiceSts = 1;
			});

			// The final home story action is raised to 1 only when every character now has status
			// 1. If not, it keeps its previous value and is never lowered here.
			if(ret && IsAllCharaHomeStoryDownload())
			{
				userPolicyData.voice.finalHomeStoryVoiceCtrlAction = 1;
			}
			// Nothing is saved when the character was not found, even if saveUpdate_ is true.
			if(ret)
			{
				if(saveUpdate_)
				{
					userPolicyUpdate();
				}
			}
		}

		public static void selectCharaHomeStoryNonDownloadIngameNochangePolisyUpdate(ushort charaId_, bool saveUpdate_ = true)
		{
			ushort charaId = charaId_;
			// Mirrors the method above with 2: the final action becomes 2 only once all characters
			// have home story status 2.
			bool ret = selectCharaCtrl(charaId, key_ => {

				userPolicyData.voice.charaVoice[key_].homeStoryVoiceSts = 2;
			});

			if(ret && IsAllCharaHomeStoryNonDownload())
			{
				userPolicyData.voice.finalHomeStoryVoiceCtrlAction = 2;
			}
			if(ret)
			{
				if(saveUpdate_)
				{
					userPolicyUpdate();
				}
			}
		}

		public static void selectCharaHomeStoryNochangeIngameDownloadPolisyUpdate(ushort charaId_, bool saveUpdate_ = true)
		{
			ushort charaId = charaId_;
			// Same pattern for the ingame side; only ingameVoiceSts changes for the chosen
			// character.
			bool ret = selectCharaCtrl(charaId, key_ => {

				userPolicyData.voice.charaVoice[key_].ingameVoiceSts = 1;
			});

			if(ret && IsAllCharaIngameDownload())
			{
				userPolicyData.voice.finalIngameVoiceCtrlAction = 1;
			}
			if(ret)
			{
				if(saveUpdate_)
				{
					userPolicyUpdate();
				}
			}
		}

		public static void selectCharaHomeStoryNochangeIngameNonDownloadPolisyUpdate(ushort charaId_, bool saveUpdate_ = true)
		{
			ushort charaId = charaId_;
			// Ingame no-download for one character; the final ingame action becomes 2 only once
			// every character is at 2.
			bool ret = selectCharaCtrl(charaId, key_ => {

				userPolicyData.voice.charaVoice[key_].ingameVoiceSts = 2;
			});

			if(ret && IsAllCharaIngameNonDownload())
			{
				userPolicyData.voice.finalIngameVoiceCtrlAction = 2;
			}
			if(ret)
			{
				if(saveUpdate_)
				{
					userPolicyUpdate();
				}
			}
		}
		#endregion ボイスポリシー更新系インターフェイス[指定キャラ]

		/// <summary>
		/// 全キャラクターのダウンロードポリシーを変更する
		/// home_story_voice_ctrl_action、ingame_voice_ctrl_actionにも同じポリシー設定
		/// </summary>
		private static void AllCharaDownloadPolisyUpdate(bool download_, bool saveUpdate_)
		{
			if(userPolicyData == null)
			{
				return;
			}
			if(userPolicyData.voice == null)
			{
				return;
			}
			if(userPolicyData.voice.charaVoice == null)
			{
				return;
			}

			// For example, download_ = false gives 2 for both final actions and both statuses of
			// every character.
			byte dlVal = download_ ? (byte)1 : (byte)2;
			userPolicyData.voice.finalHomeStoryVoiceCtrlAction = dlVal;
			userPolicyData.voice.finalIngameVoiceCtrlAction = dlVal;

			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				userPolicyData.voice.charaVoice[key].homeStoryVoiceSts = dlVal;
				userPolicyData.voice.charaVoice[key].ingameVoiceSts = dlVal;
			}
			if(saveUpdate_)
			{
				userPolicyUpdate();
			}
		}

		/// <summary>
		/// 全キャラクターのホームストーリーボイスをダウンロードするか否か
		/// インゲームのポリシーはその逆
		/// </summary>
		private static void AllCharaHomeStoryDownloadPolisyUpdate(bool homeStory_, bool saveUpdate_)
		{
			if(userPolicyData == null)
			{
				return;
			}
			if(userPolicyData.voice == null)
			{
				return;
			}
			if(userPolicyData.voice.charaVoice == null)
			{
				return;
			}
			byte homeStoryVal;
			byte ingameVal;
			// The two sides are always opposite: homeStory_ true gives home story 1 and ingame 2,
			// false gives 2 and 1.
			if(homeStory_)
			{
				homeStoryVal = 1;
				ingameVal = 2;
			}
			else
			{
				homeStoryVal = 2;
				ingameVal = 1;
			}
			userPolicyData.voice.finalHomeStoryVoiceCtrlAction = homeStoryVal;
			userPolicyData.voice.finalIngameVoiceCtrlAction = ingameVal;

			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				userPolicyData.voice.charaVoice[key].homeStoryVoiceSts = homeStoryVal;
				userPolicyData.voice.charaVoice[key].ingameVoiceSts = ingameVal;
			}
			if(saveUpdate_)
			{
				userPolicyUpdate();
			}
		}

		/// <summary>
		/// デフォルトと異なるポリシーに変更するのか、デフォルトのポリシーにするかを設定する
		/// </summary>
		private static void AllCharaNochangePolisyUpdate(bool download_, bool homeStory_, bool saveUpdate_)
		{
			if(userPolicyData == null)
			{
				return;
			}
			if(userPolicyData.voice == null)
			{
				return;
			}
			if(userPolicyData.voice.charaVoice == null)
			{
				return;
			}

			// One of four lambdas is chosen, and the matching final action is set first. The other
			// side's statuses and final action are not touched.
			Action<string> polisyCtrl;
			if(homeStory_)
			{
				if(download_)
				{
					userPolicyData.voice.finalHomeStoryVoiceCtrlAction = 1;
					polisyCtrl = (key_) => {
						userPolicyData.voice.charaVoice[key_].homeStoryVoiceSts = 1;
					};
				}
				else
				{
					userPolicyData.voice.finalHomeStoryVoiceCtrlAction = 2;
					polisyCtrl = (key_) => {
						userPolicyData.voice.charaVoice[key_].homeStoryVoiceSts = 2;
					};
				}
			}
			else
			{
				if(download_)
				{
					userPolicyData.voice.finalIngameVoiceCtrlAction = 1;
					polisyCtrl = (key_) => {
						userPolicyData.voice.charaVoice[key_].ingameVoiceSts = 1;
					};
				}
				else
				{
					userPolicyData.voice.finalIngameVoiceCtrlAction = 2;
					polisyCtrl = (key_) => {
						userPolicyData.voice.charaVoice[key_].ingameVoiceSts = 2;
					};
				}
			}
			
			// The chosen lambda is applied to each character key in turn.
			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				polisyCtrl(key);
			}

			if(saveUpdate_)
			{
				userPolicyUpdate();
			}
		}

		/// <summary>
		/// Has no null checks of its own, so it relies on being called only after selectCharaCtrl
		/// returned true; the &amp;&amp; short-circuit ensures that. An empty dictionary yields
		/// true.
		/// </summary>
		private static bool IsAllCharaHomeStoryDownload()
		{
			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				if(userPolicyData.voice.charaVoice[key].homeStoryVoiceSts != 1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same check against status 2 for home story.
		/// </summary>
		private static bool IsAllCharaHomeStoryNonDownload()
		{
			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				if(userPolicyData.voice.charaVoice[key].homeStoryVoiceSts != 2)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same check against 1 for the ingame status.
		/// </summary>
		private static bool IsAllCharaIngameDownload()
		{
			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				if(userPolicyData.voice.charaVoice[key].ingameVoiceSts != 1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same check against 2 for the ingame status.
		/// </summary>
		private static bool IsAllCharaIngameNonDownload()
		{
			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				if(userPolicyData.voice.charaVoice[key].ingameVoiceSts != 2)
				{
					return false;
				}
			}
			return true;
		}

		private static bool selectCharaCtrl(ushort charaId_, Action<string> ctrl_)
		{
			if(userPolicyData == null)
			{
				return false;
			}
			if(userPolicyData.voice == null)
			{
				return false;
			}
			if(userPolicyData.voice.charaVoice == null)
			{
				return false;
			}
			// The numeric id is looked up as its decimal string, so id 3 matches key "3". Any
			// missing level returns false without calling ctrl_.
			if(!userPolicyData.voice.charaVoice.ContainsKey(charaId_.ToString()))
			{
				return false;
			}

			ctrl_(charaId_.ToString());

			return true;
		}

		/// <summary>
		/// 全ポリシーをログ出力する
		/// </summary>
		public static void policyLogOutput()
		{
			if(userPolicyData == null)
			{
				Sys.Log("[0000]ポリシーセーブデータ存在しない", "red");
				return;
			}
			if(userPolicyData.voice == null)
			{
				Sys.Log("[0001]ボイスポリシーが存在しない", "red");
				return;
			}
			if(userPolicyData.voice.charaVoice == null)
			{
				Sys.Log("[0002]キャラ毎のポリシーが存在しない", "red");
				return;
			}

			// Any value other than 1, including 0, is logged as not downloading.
			if(userPolicyData.voice.finalHomeStoryVoiceCtrlAction == 1)
			{
				Sys.Log("[ホームストーリーボイス基準ポリシー]：DLする", "yellow");
			}
			else
			{
				Sys.Log("[ホームストーリーボイス基準ポリシー]：DLしない", "yellow");
			}
			if(userPolicyData.voice.finalIngameVoiceCtrlAction == 1)
			{
				Sys.Log("[インゲームボイス基準ポリシー]：DLする", "yellow");
			}
			else
			{
				Sys.Log("[インゲームボイス基準ポリシー]：DLしない", "yellow");
			}

			var keyList = new List<string>(userPolicyData.voice.charaVoice.Keys);
			foreach (string key in keyList)
			{
				// Each character gets a header line, then its two statuses, with anything but 1
				// logged as no download.
				Sys.Log("[charaId]:" + key + "--------------------------", "green");
				if(userPolicyData.voice.charaVoice[key].homeStoryVoiceSts == 1)
				{
					Sys.Log("[ホームストーリーボイスポリシー]:DLする", "green");
				}
				else
				{
					Sys.Log("[ホームストーリーボイスポリシー]:DLしない", "green");
				}

				if(userPolicyData.voice.charaVoice[key].ingameVoiceSts == 1)
				{
					Sys.Log("[インゲームボイスポリシー]:DLする", "green");
				}
				else
				{
					Sys.Log("[インゲームボイスポリシー]:DLしない", "green");
				}
			}
		}

		public static bool isHomeStoryVoiceDownload(ResourceListInfo data_)
		{
			if(userPolicyData == null)
			{
				return false;
			}
			if(userPolicyData.voice == null)
			{
				return false;
			}
			// A policyDecision of 0 means no download is allowed for any character, whatever its
			// status.
			if(userPolicyData.voice.policyDecision == 0)
			{
				return false;
			}

			if(userPolicyData.voice.charaVoice == null)
			{
				return false;
			}
			// The character key comes from data_.f as a string, and a character with no policy
			// entry is not downloaded.
			if(!userPolicyData.voice.charaVoice.ContainsKey(data_.f.ToString()))
			{
				return false;
			}
			// Only 2 blocks the download; any other stored value, such as 0 or 1, returns true.
			if(userPolicyData.voice.charaVoice[data_.f.ToString()].homeStoryVoiceSts == 2)
			{
				return false;
			}
			return true;
		}

		public static bool isIngameVoiceDownload(ResourceListInfo data_)
		{
			if(userPolicyData == null)
			{
				return false;
			}
			if(userPolicyData.voice == null)
			{
				return false;
			}
			if(userPolicyData.voice.policyDecision == 0)
			{
				return false;
			}

			if(userPolicyData.voice.charaVoice == null)
			{
				return false;
			}
			if(!userPolicyData.voice.charaVoice.ContainsKey(data_.f.ToString()))
			{
				return false;
			}
			// Same rules as the home story check, but reading ingameVoiceSts.
			if(userPolicyData.voice.charaVoice[data_.f.ToString()].ingameVoiceSts == 2)
			{
				return false;
			}
			return true;
		}

		#region TourParamData
		public static bool isTourSaveExists(Action<bool, string> pathCallBack_ = null)
		{
			// ret starts as true, so if fileAccess calls neither callback, the method reports the
			// file as existing with an empty path.
			bool ret = true;
			string path = string.Empty;

			string filePath = Application.persistentDataPath;
			var dirStr = new List<string>();
			dirStr.Add(ConstManager.kSaveDir);
			// Looks for "tourParam" in the save directory under persistentDataPath. Both callbacks
			// receive the resolved path, so callers get a usable path even when the file does not
			// exist.
			fileAccess(filePath, dirStr, "tourParam",
			(path_) => { 
				path = path_;
				ret = true;
			} ,
			(path_) => {
				path = path_;
				ret = false;
			}, 
			true, true, false
			);

			// pathCallBack_ runs after the lookup and receives the same result that is returned.
			if(pathCallBack_ != null)
			{
				pathCallBack_(ret, path);
			}
			return ret;
		}

		public static TourParamData tourSaveCreate()
		{
			string path = string.Empty;
			// Any existing file is deleted before a default TourParamData is written through
			// tourSaveUpdate, so the new save starts fresh.
			isTourSaveExists((exists_, path_) => {
				if(exists_)
				{
					File.Delete(path_);
				}
				path = path_;
			});
			var ret = new TourParamData();
			tourSaveUpdate(ret);

			return ret;
		}

		public static TourParamData tourSaveLoad()
		{
			TourParamData ret = null;
			// Returns null when no save exists. Otherwise it reads a JSON string through ES2 and
			// maps it with LitJson.
			isTourSaveExists((exists_, path_) => {
				if(exists_)
				{
					var loadJson = ES2.Load<string>(path_ + ConstManager.kEasySave2Setting);
					ret = JsonMapper.ToObject<TourParamData>(loadJson);
				}
			});
			return ret;
		}

		public static void tourSaveUpdate(TourParamData updateData_)
		{
			// Writes whether or not the file exists, to the path that isTourSaveExists resolved.
			// Any SystemException is logged and swallowed, so the caller gets no failure signal.
			isTourSaveExists((exists_, path_) => {
				try
				{
					string json = JsonMapper.ToJson(updateData_);
					ES2.Save(json, path_ + ConstManager.kEasySave2Setting);
				}
				catch (SystemException)
				{
					Sys.Log("ツアーセーブ失敗");
				}
			});
		}

		public static void tourSaveDelete()
		{
			// Deletes only an existing file, and logs both a failed delete and the case where
			// there was nothing to delete.
			Action<bool, string> action = (exists_, path_) => {
				if(exists_)
				{
					try
					{
						File.Delete(path_);
					}
					catch (SystemException)
					{
						Sys.Log("ツアーセーブ削除失敗");
					}
				}
				else
				{
					Sys.Log("セーブデータが元々無い");
				}
			};
			isTourSaveExists(action);
		}
		#endregion TourParamData

		#region Required

		public static void requiredCheck()
		{
			// このデータを読んでいない場合、ゲーム開始は無理なためエラーハンドリング
			try
			{
				// Loads the required info first; the checks below then run in order, and the first
				// missing item decides which ErrorObject code is thrown.
				requiredInfoLoad(true);

				if(staticInfoData == null)
				{
					Sys.Log("NG:静的情報取得");
					throw new ErrorObject(3002);
				}
				if(lowFrequencyData == null)
				{
					Sys.Log("NG:低更新頻度情報取得");
					throw new ErrorObject(3003);
				}
				if(basicInfoData == null)
				{
					Sys.Log("NG:基盤情報");
					throw new ErrorObject(3004);
				}

				// Sets lostFileCheck to 1 and saves the required info, so the missing-cache state
				// is recorded before the exception leaves.
				Action lostActiton = () => {
					Sys.Log("欠損チェックを行う必要あり3");
					requiredInfoData.lostFileCheck = (byte)1;
					requiredInfoUpdate();
				};

				// The four cache checks all throw 3005, and each one calls lostActiton first.
				if(ResourceManager.resourceListJsonData == null)
				{
					Sys.Log("NG:リソースリストJSONデータキャッシュ");
					lostActiton();
					throw new ErrorObject(3005);
				}
				if(charaParamData == null)
				{
					Sys.Log("NG:キャラクタデータキャッシュ");
					lostActiton();
					throw new ErrorObject(3005);
				}
				if(cardParamData == null)
				{
					Sys.Log("NG:カードデータキャッシュ");
					lostActiton();
					throw new ErrorObject(3005);
				}
				if(stageData == null)
				{
					Sys.Log("NG:ステージデータキャッシュ");
					lostActiton();
					throw new ErrorObject(3005);
				}
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}

		#endregion Required

		#region TotalResourceListInfoData

		public static ushort latestResourceListRevision()
		{
			// Returns the revision of the first scene entry whose name equals kResourceSceneName,
			// in dictionary enumeration order, or 0 when none matches.
			foreach (var resource in lowFrequencyData.m_resource_scene)
			{
				if(resource.Value.scene_name == ConstManager.kResourceSceneName)
				{
					return resource.Value.revision;
				}
			}
			return 0;
		}

		#endregion TotalResourceListInfoData

		public static void entryCustomControl()
		{
			// データ領域の確保
			if(_instance._customMenuBgData == null)
			{
				_instance._customMenuBgData = new CustomMenuBgData();
			}
			if(_instance._customMenuBgData.menuBgDic == null)
			{
				_instance._customMenuBgData.menuBgDic = new Dictionary<string, CustomMenuBgStatus>();
			}
			else
			{
				_instance._customMenuBgData.menuBgDic.Clear();
			}

			foreach (var resource in lowFrequencyData.m_resource_scene)
			{
				// Each scene name is an '&'-separated record, and the first field selects the
				// kind. An entry with too few fields, or a field that fails to parse, throws out
				// of this loop and stops processing the remaining entries.
				var data = resource.Value.scene_name.Split('&');
				switch (data[0])
				{
				case "MBG":
					{
						// カスタムメニューBG
						PrideRia.Sys.Log("カスタムメニューBG");
						// MBG records use fields 1 to 9, in order: id, open rank, week, hour,
						// start date, end date, the two ab names, and ingame influence.
						ushort id = ushort.Parse(data[1]);
						ushort openRank = ushort.Parse(data[2]);
						string week = data[3];
						string hour = data[4];
						DateTime st = DateTime.Parse(data[5]);
						DateTime ed = DateTime.Parse(data[6]);
						string abNormal = data[7];
						string abLight = data[8];
						byte ingameInfluence = byte.Parse(data[9]);
						
						// Entries are keyed by the raw string in field 1, not the parsed id. A
						// repeated key has its fields overwritten by the later record.
						if(!_instance._customMenuBgData.menuBgDic.ContainsKey(data[1]))
						{
							_instance._customMenuBgData.menuBgDic[data[1]] = new CustomMenuBgStatus();
						}
						_instance._customMenuBgData.menuBgDic[data[1]].bgId = id;
						_instance._customMenuBgData.menuBgDic[data[1]].openRank = openRank;
						_instance._customMenuBgData.menuBgDic[data[1]].week_object = week;
						_instance._customMenuBgData.menuBgDic[data[1]].hour_object = hour;
						_instance._customMenuBgData.menuBgDic[data[1]].st_date = st;
						_instance._customMenuBgData.menuBgDic[data[1]].ed_date = ed;
						_instance._customMenuBgData.menuBgDic[data[1]].abNormal = abNormal;
						_instance._customMenuBgData.menuBgDic[data[1]].abLight = abLight;
						_instance._customMenuBgData.menuBgDic[data[1]].ingameInfluence = ingameInfluence;
					}
					break;
				case "PEMG":
					{
						// プロトタイプエマージェンシーフラグ
						PrideRia.Sys.Log("プロトタイプエマージェンシーフラグ");
						// Field 1 is a digit string handed to EmergencyInput.
						EmergencyInput(data[1]);
					}
					break;
				case "GM_REVIEW_SETTING":
					{
						// Field 1 limits boot-type draws and field 2 limits draw counts; both are
						// stored as static values on PushManager.
						uint gwBootMaxCount = uint.Parse(data[1]);
						uint gwDrawMaxCount = uint.Parse(data[2]);

						// 起動系抽選の制限
						PushManager.gwBootMaxCount = gwBootMaxCount;

						// 抽選回数の制限
						PushManager.gwDrawMaxCount = gwDrawMaxCount;
					}
					break;
                case "EVENT_STORY_DISC":
					{
						eventStoryConsumptionDisc = int.Parse(data[1]);
					}
					break;
				case "COLLABO_ATLAS_NAME":
					{
						collaboAtlasName = data[1];
						collaboBannerName = data[2];
					}
					break;
				// FUTURE records and any unrecognised kind are read and ignored.
				case "FUTURE":
					{
					}
					break;
				case "CUSTOM_DATE":
					{
						checkDiskDate = data[1];
					}
					break;
				default:
					{
					}
					break;
				}
			}
		}

		private static void EmergencyInput(string data_)
		{
			if(data_ == null)
			{
				return;
			}
			if(data_.Length <= 0)
			{
				return;
			}

			byte val;

			// Each character must be a single digit, or byte.Parse throws. Positions 0 to 4 map to
			// five flags and later positions are parsed but ignored. For example, "10100" sets
			// purchase_integrate_flag to 1, info_basic_gzip_flag to 0, info_low_gzip_flag to 1,
			// and the last two flags to 0.
			for(int i = 0; i < data_.Length; i++)
			{
				val = byte.Parse(data_[i].ToString());
				switch(i)
				{
				case 0: 
					{
						staticInfoData.emergency_flag.purchase_integrate_flag = val;
					}break;
				case 1: 
					{
						staticInfoData.emergency_flag.info_basic_gzip_flag = val;
					}break;
				case 2: 
					{
						staticInfoData.emergency_flag.info_low_gzip_flag = val;
					}break;
				case 3: 
					{
						staticInfoData.emergency_flag.monitoranimation_resource_flag = val;
					}break;
				case 4: 
					{
						staticInfoData.emergency_flag.particle_resource_flag = val;
					}break;
				}
			}
		}

		#region ResourceDataPath
		/// <summary>
		/// BGM用のデータを返却する
		/// </summary>
		public static string bgmDataPath(string fileName_)
		{
			try
			{
				// Resolves files under the sound directory's "bgm" folder. A missing file marks
				// the lost-file check and rethrows ErrorObject(800).
				var dir = new List<string>();
				dir.Add(ConstManager.kSoundDir);
				dir.Add("bgm");

				return SoundDataPath(dir, fileName_);
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}

		/// <summary>
		/// 必要BGM用のデータを返却する
		/// </summary>
		public static string requiredBgmDataPath(string fileName_)
		{
			try
			{
				var dir = new List<string>();
				dir.Add(ConstManager.kRequiredDir);
				// Uses the required directory plus _kOs, and passes false so that a missing file
				// throws without setting lostFileCheck.
				dir.Add(_kOs);
				
				return SoundDataPath(dir, fileName_, false);
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}

		public static string seDataPath(string fileName_)
		{
			try
			{
				// Uses the same lookup as BGM, in the "se" folder.
				var dir = new List<string>();
				dir.Add(ConstManager.kSoundDir);
				dir.Add("se");
				
				return SoundDataPath(dir, fileName_);
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}

		public static string selectSongDataPath(string fileName_)
		{
			try
			{
				// Uses the "song" folder with the file name as given.
				var dir = new List<string>();
				dir.Add(ConstManager.kSoundDir);
				dir.Add("song");
				
				return SoundDataPath(dir, fileName_);
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}

		public static string ingameSongDataPath(string fileName_)
		{
			try
			{
				var dir = new List<string>();
				dir.Add(ConstManager.kSoundDir);
				dir.Add("song");
				
				// fileName_ must parse as an int before it is formatted with kIngameSongDataList.
				// A FormatException here is not an ErrorObject, so this handler does not catch it.
				return SoundDataPath(dir, string.Format(ConstManager.kIngameSongDataList, int.Parse(fileName_)));
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}

		public static string voiceDataPath(string fileName_)
		{	
			try
			{
				var dir = new List<string>();
				dir.Add(ConstManager.kSoundDir);
				dir.Add("voice");
				// Any ErrorObject from the lookup becomes null, so callers must handle a null path
				// for a missing voice.
				return VoiceDataPath(dir, fileName_);
			}
			catch (ErrorObject)
			{
				// ボイスはなくても良いオブジェクトとして判定
				return null;
			}
		}

		public static string electionVoiceDataPath()
		{	
			try
			{
				var dir = new List<string>();
				dir.Add(ConstManager.kSoundDir);
				dir.Add("voice");
				dir.Add("add");
				// Looks in the voice "add" folder for kElectionVoiceData; an ErrorObject again
				// turns into null.
				return electionVoiceDataPath(dir, ConstManager.kElectionVoiceData);
			}
			catch (ErrorObject)
			{
				// ボイスはなくても良いオブジェクトとして判定
				return null;
			}
		}

		/// <summary>
		/// サウンド系データのパス取得
		/// ストリーム再生ファイルは拡張子を付けてAssetManagerには渡すべきだが、
		/// 独自実装しているところなのでAssetManagerが拡張子を付けるようになるまで後付けにして、Nativeへ渡す
		/// </summary>
		private static string SoundDataPath(List<string> dir_, string fileName_, bool lostFlgEnable_ = true)
		{
			try
			{	
				// 数字が入る場合<用例:1_1>
				string[] names = fileName_.Split('_');
				// fileName_ needs a '_' followed by an integer. For example, "1_2" gives charaId
				// 2, while a name with no '_' fails on names[1] with an exception that is not an
				// ErrorObject.
				int charaId = int.Parse(names[1]);
				
				// ディレクトリは引数で指定する
				string dateFileName = string.Empty;
				bool exists = true;
				
				Sys.Log("fileName_" + fileName_);
				// The .acb file is checked first; when it is found, dateFileName holds its full
				// path.
				fileAccessNoBuckup(_instance._filePath, dir_, fileName_ + ".acb"
				, path_=>{ dateFileName = path_; }
				, path_=>{Sys.Log("存在しない"); exists = false;}, false, false);
				// The .awb file is also required only when the id after '_' is 2. If found, its
				// path replaces the .acb path, and both strip to the same base name below.
				if(charaId == 2)
				{
					if(exists)
					{
						fileAccessNoBuckup(_instance._filePath, dir_, fileName_ + ".awb"
						, path_=>{ dateFileName = path_; }
						, path_=>{exists = false;}, false, false);
					}
				}

				if(exists)
				{
					// Passing null removes the extension. For example, ".../bgm/1_2.awb" becomes
					// ".../bgm/1_2", which is the form handed on to playback.
					string soundDataName = System.IO.Path.ChangeExtension(dateFileName, null);
					return soundDataName;
				}
				else
				{
				// The missing-file check is recorded only when lostFlgEnable_ is true;
				// ErrorObject(800) is thrown in either case.
				if(lostFlgEnable_)
				{
					Sys.Log("欠損チェックを行う必要あり4");
					requiredInfoData.lostFileCheck = (byte)1;
					requiredInfoUpdate();
				}
					throw new ErrorObject(800);
				}
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}
		
		/// <summary>
		/// サウンド系データのパス取得
		/// ストリーム再生ファイルは拡張子を付けてAssetManagerには渡すべきだが、
		/// 独自実装しているところなのでAssetManagerが拡張子を付けるようになるまで後付けにして、Nativeへ渡す
		/// </summary>
		private static string VoiceDataPath(List<string> dir_, string fileName_)
		{
			try
			{
				// 数字が入る場合<用例:1_1>
				string[] names = fileName_.Split('_');
				int charaId = int.Parse(names[1]);
				
				// ディレクトリは引数で指定する
				string dateFileName = string.Empty;
				bool exists = true;
				// Appends a per-character folder with a three-digit id, so "5_3" adds "chr003".
				// This changes the caller's list, which is why each public caller builds a new
				// one.
				dir_.Add(string.Format("chr{0:000}", charaId));
				fileAccessNoBuckup(_instance._filePath, dir_, fileName_ + ".acb"
				, path_=>{ dateFileName = path_; }
				, path_=>{exists = false;}, false, false);

				// Unlike SoundDataPath, both .acb and .awb are always required, and either one
				// missing sets exists to false.
				fileAccessNoBuckup(_instance._filePath, dir_, fileName_ + ".awb"
				, path_=>{ dateFileName = path_; }
				, path_=>{exists = false;}, false, false);

				if(exists)
				{
					string soundDataName = System.IO.Path.ChangeExtension(dateFileName, null);
					return soundDataName;
				}
				else
				{
					Sys.Log("欠損チェックを行う必要あり5:" + fileName_);
					// A missing voice always records the lost-file check before throwing, and
					// voiceDataPath converts that throw into null.
					requiredInfoData.lostFileCheck = (byte)1;
					requiredInfoUpdate();
					throw new ErrorObject(800);
				}
			}
			catch (ErrorObject er_)
			{
				throw er_;
			}
		}
		#endregion ResourceDataPath
    }
}
