/*
 * Keeps up to four cue sheets in one MonoBehaviour: a resident SE sheet, two sheets downloaded
 * into the save-data folder, and a voice sheet. The first instance to run Awake becomes _instance,
 * and every static method works through it, so none of them can be called before that Awake.
 * cueload, resouceCueload and kumaVoiceCueload each fill in only the sheets that are still null.
 * The play, stop and volume methods then use those sheets. If a downloaded sheet's file is missing
 * and the caller passes notthingDownload as true, the code sets the lost-file flag and calls
 * requiredInfoUpdate.
 */
using UnityEngine;
using System; // SerializableAttributeで使用
using System.IO;
using System.Runtime.Serialization; // ISerializable
using System.Runtime.Serialization.Formatters.Binary;
using PrideRia;


namespace Scenes.Common
{
	// -----------------------------------------------
	// 常駐のcueSheet制御用クラス
	// -----------------------------------------------

	public class ResidentCueManager : MonoBehaviour
	{
		public ResidentCueManager()
		{
		}
		
		// Q.Private static member function and variables
		private static ResidentCueManager _instance;
		private CueSheet _residentCue;			// 常駐のキューシート
		private CueSheet _resourceResidentCue;	// 常駐のキューシート（リソースを通信でダウンロードしたセーブデータ内に保管する）default:クローズ
		private CueSheet _resourceMenuCue;		// 常駐のキューシート（リソースを通信でダウンロードしたセーブデータ内に保管する）default:クローズ
		private CueSheet _kumaVoice;			// くまオープン専用の音声シート

		// マネージャー作成
		private void Awake()
		{
			Sys.Log("Awake:ResidentCueManager");
			// When a later instance runs Awake, _instance does not change, so static calls keep
			// using the first instance's sheets.
			if(_instance == null)
			{
				_instance = this;
				_instance._residentCue = null;
				_instance._resourceResidentCue = null;
				_instance._resourceMenuCue = null;
				_instance._kumaVoice = null;
			}
		}
		
		void Start ()
		{
		}
		
		void Update ()
		{
		}
		
		// 常駐するキューシートを追加
		// SoundManager内部で、DontDestroyObjectとして登録されるため、追加時はアクティブなゲームオブジェクトから　
		// Awakeが動作するため、SoundManager（シーンを越えて残る）の初期化が出来ない場合がある。
		// 必ずStart以降で動かすようにする
		public static void cueload()
		{
			_instance._residentCue = SoundManager.addCueList(ConstManager.kResidentSe);
			Sys.Assert(_instance._residentCue != null, "cue is null");
		}

		// 通信で取得したリソース用のキューシートを読み込む処理
		// 場所がセーブデータ内なので、通常の読み込み処理とは別シートで読み込む必要がある
		public static void resouceCueload(bool notthingDownload = false)
		{
			// 保存ファイルがあるか調べる
			if(_instance._resourceResidentCue == null)
			{
				// Only the .acb file is checked here; addCueList is given the same path without
				// the extension.
				string apath = DataManager.sePath() + ConstManager.kResourceResidentSe + ".acb";
				if(System.IO.File.Exists(apath))
				{
					// リソース分のシートをロードする
					_instance._resourceResidentCue = SoundManager.addCueList(ConstManager.kResourceResidentSe, true, DataManager.sePath() + ConstManager.kResourceResidentSe);
				}
				else
				{
					// The lost-file flag is set only when the caller says nothing needed
					// downloading, so the file was expected to be on disk.
					if(notthingDownload == true)
					{
						// 本来ならここを通らない
						Sys.Log("欠損チェックを行う必要あり6");
						// The flag is set before requiredInfoUpdate so that the update call sees
						// it.
						DataManager.requiredInfoData.lostFileCheck = 1;
						DataManager.requiredInfoUpdate();
					}
				}
			}

			// 保存ファイルがあるか調べる
			if(_instance._resourceMenuCue == null)
			{
				string apath = DataManager.sePath() + ConstManager.kResourceMenuSe + ".acb";
				if(System.IO.File.Exists(apath))
				{
					// リソース分のシートをロードする
					_instance._resourceMenuCue = SoundManager.addCueList(ConstManager.kResourceMenuSe, true, DataManager.sePath() + ConstManager.kResourceMenuSe);
				}
				else
				{
					if(notthingDownload == true)
					{
						// 本来ならここを通らない
						Sys.Log("欠損チェックを行う必要あり7");
						DataManager.requiredInfoData.lostFileCheck = 1;
						DataManager.requiredInfoUpdate();
					}
				}
			}
			
		}
		
		// クリック音
		public static void clickPlay()
		{
			Sys.Assert(_instance._residentCue != null, "cue is null");
			_instance._residentCue.play("1");		
		}
		
		// キャンセル音
		public static void cancellPlay() 
		{
			Sys.Assert(_instance._residentCue != null, "cue is null");
			_instance._residentCue.play("2");		
		}
		
		// UIウィンドウオープン音
		public static void windowOpenPlay()
		{
			Sys.Assert(_instance._residentCue != null, "cue is null");
			_instance._residentCue.play("3");
		}
		
		// UIウィンドウクローズ音
		public static void windowClosePlay()
		{
			Sys.Assert(_instance._residentCue != null, "cue is null");
			_instance._residentCue.play("4");
		}
		
		
		// 新しく追加したSe用の再生処理
		// 常駐するse用のcueシートは変わるため、別のシートで管理する
		public static void commonSePlay(int cue_)
		{
			// There is no null check here, so resouceCueload must have loaded this sheet first.
			// The int is turned into its decimal string, so commonSePlay(5) and commonSePlay("5")
			// play the same cue.
			_instance._resourceResidentCue.play(cue_.ToString());
		}
		
		// 新しく追加したSe用の再生処理
		// 常駐するse用のcueシートは変わるため、別のシートで管理する
		public static void commonSePlay(string cue_)
		{
			_instance._resourceResidentCue.play(cue_);
		}
		
		// 全部止める
		public static void commonSeStop()
		{
			_instance._resourceResidentCue.stop();
		}
		
		/// <summary>
		/// 個別で止める
		/// </summary>
		/// <param name="cueName_">Cue name.</param>
		public static void commonSeStop(string cueName_) {
			_instance._resourceResidentCue.stop(cueName_);
		}

		// menuのse再生
		public static void menuSePlay(int cue_)
		{
			// Like commonSePlay, this needs resouceCueload to have loaded the menu sheet, and an
			// int cue is played by its decimal string.
			_instance._resourceMenuCue.play(cue_.ToString());
		}

		// menuのse再生
		public static void menuSePlay(string cue_)
		{
			_instance._resourceMenuCue.play(cue_);
		}

		// menuのse停止
		public static void menuSeStop()
		{
			_instance._resourceMenuCue.stop();
		}

		public static CueSheet getCommonCueSheet()
		{
			// Returns null if the .acb file was missing when resouceCueload ran.
			return _instance._resourceResidentCue;
		}

		// cuesheetのボリューム調整
		public static void cueSheetVolume(float value_)
		{
			// 常駐
			if(_instance._residentCue != null)
			{
				// The same value goes to each of the three sheets that is loaded. The voice sheet
				// is set separately through kumaVoiceVolume.
				_instance._residentCue.volume(value_);
			}

			// ダウンロードで取得するリソース用のもの
			if(_instance._resourceResidentCue != null)
			{
				_instance._resourceResidentCue.volume(value_);
			}

			// メニュー用
			if(_instance._resourceMenuCue != null)
			{
				_instance._resourceMenuCue.volume(value_);
			}
		}

		public static void kumaVoiceCueload(bool notthingDownload = false)
		{
			if(_instance._kumaVoice == null)
			{
				// With its default argument, this returns true only when both the .acb and .awb
				// voice files exist.
				if(kumaVoiceIsActive())
				{
					_instance._kumaVoice = SoundManager.addCueList(ConstManager.kKumaVoiceFileName, false, DataManager.kumaVoicePath() + ConstManager.kKumaVoiceFileName);
				}
				else if(notthingDownload == true)
				{
					// 本来ならここを通らない
					Sys.Log("欠損チェックを行う必要あり7");
					DataManager.requiredInfoData.lostFileCheck = 1;
					DataManager.requiredInfoUpdate();
				}
			}
		}

		public static bool kumaVoiceIsActive(bool isDataExists = true)
		{
			bool ret = false;
			// This logs on every call, and play and stop call it each time they run.
			Sys.Log("くまオープン");

			// When false, the file checks are skipped and the method returns true.
			if(isDataExists)
			{
				string path_acb = DataManager.kumaVoicePath() + ConstManager.kKumaVoiceFileName + ".acb";
				string path_awb = DataManager.kumaVoicePath() + ConstManager.kKumaVoiceFileName + ".awb";

				if(File.Exists(path_acb) && File.Exists(path_awb))
				{
					Sys.Log("くまオープンOK");
					ret = true;
				}
			}
			else
			{
				ret = true;
			}

			return ret;
		}

		// cuesheetのボリューム調整
		public static void kumaVoiceVolume(float value_)
		{
			// くまオープン
			if(kumaVoiceIsActive(false) == true)
			{
				if(_instance._kumaVoice != null)
				{
					_instance._kumaVoice.volume(value_);
				}
			}
		}

		public static void kumaVoicePlay(int cue_)
		{
			// Both files are checked on disk again on each call. If either file is gone, nothing
			// plays, even if the sheet is already loaded.
			if(kumaVoiceIsActive(true) == true)
			{
				if(_instance._kumaVoice != null)
				{
					_instance._kumaVoice.play(cue_.ToString());
				}
			}
		}

		// 全部止める
		public static void kumaVoiceStop()
		{
			if(kumaVoiceIsActive(true) == true)
			{
				if(_instance._kumaVoice != null)
				{
					_instance._kumaVoice.stop();
				}
			}
		}
	}
}
