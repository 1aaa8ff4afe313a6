/*
 * Keeps one scene-wide registry of loaded CRI Atom cue sheets and offers static calls to load,
 * look up and release them. Each cue sheet sits on its own child GameObject that carries a
 * CueSheet component. Awake records the instance, and Start builds the dictionary, adds the
 * CriAtom component and registers the sequencer callback, so the static methods can only be used
 * after Start has run. Releasing all sheets skips two lock lists: a fixed one built in Start and a
 * dynamic one filled at runtime. The class also runs a latency estimate in three steps
 * (initialize, step the enumerator until it yields true, finalize) and keeps a flag that sequencer
 * events set and IsCallBackWait consumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
namespace Scenes.Common
{
	public class SoundManager : MonoBehaviour
	{
	//private member variables

		public static int _callbackStatus;
		/// <summary>
		/// Keyed by cue sheet name. The same name is also used to register the sheet with CriAtom
		/// and to name the child GameObject that holds its CueSheet component.
		/// </summary>
		private Dictionary<string, CueSheet> _cueSheetList;
		/// <summary>
		/// Names listed here are skipped by removeAllCueList; removeCueList does not look at this
		/// list.
		/// </summary>
		private List<string> _lockCueSheet;
		/// <summary>
		/// Set by the first Awake; the static methods dereference it without a null check, so they
		/// need a live instance.
		/// </summary>
		private static SoundManager _instance;
		/// <summary>
		/// Stays null until addDynamicLockCueSheet first runs; removeAllCueList and
		/// removeDynamicLockCueSheetAll accept null.
		/// </summary>
		private List<string> _dynamicLockCueSheet;
		
		/// <summary>
		/// The integer values match what _callbackStatus holds; SequencerEventCallback writes 3,
		/// the Live value.
		/// </summary>
		private enum callbackStatus{
			None = 0,
			ADV = 1,
			InGame = 2,
			Live = 3
		}

        private enum variableID{
            Default = 0,
            InGameBGM = 1,
            ADV = 2
        }
        /// <summary>
        /// Latest estimate; latencyInitialize resets it to 0 and latencyIsProccesingEnd fills it
        /// once the estimator finishes.
        /// </summary>
        private float _latencyMilliseconds;

		//public member functions
		void Awake()
		{
			PrideRia.Sys.Log ("Awake : SoundManager");
			// The assert only reports a second SoundManager; the if keeps the first instance, so a
			// later duplicate does not replace it.
			PrideRia.Sys.Assert (_instance == null, "SoundManager.Awake(), _instance != null");
			if (_instance == null) {
				_instance = this;
			}
		}
        
		/// <summary>
		/// 初期化
		/// </summary>
		void Start ()
		{
			// The dictionary is created here rather than in Awake, so addCueList and the other
			// static calls fail if they run before Start.
			_instance._cueSheetList = new Dictionary<string, CueSheet>();
			
			CriAtom criAtom		= gameObject.AddComponent<CriAtom> ();
			criAtom.acfFile		= "iChu.acf";
			// dontDestroyOnLoad keeps the CriAtom component alive across scene loads.
			criAtom.dontDestroyOnLoad	= true;
			// Sheets with these names survive removeAllCueList, though removeCueList can still
			// release them one at a time.
			_lockCueSheet = new List<string>() { ConstManager.kResidentSe, ConstManager.kTitleBgm, ConstManager.kResourceResidentSe
			,ConstManager.kResourceMenuSe, ConstManager.kKumaVoiceFileName};//通常常駐SE、リソース常駐SE、リプレース指定SE、くまボイス
			_dynamicLockCueSheet = null;
			CriAtomExSequencer.SetEventCallback(SequencerEventCallback,"	");
		}

		/// <summary>
		/// Queue格納
		/// </summary>
		/// <param name="cueSheetName_">格納したいキューシート名</param>
		/// <param name="androidUseLowLatencyVoicePool">androidのlowlatencyを使うかどうか</param>
		/// <param name="voicePriority_"> ボイスプライオリティ登録 </param>
		public static CueSheet addCueList(string cueSheetName_, bool androidUseLowLatencyVoicePool_ = false, string filePass_ = null, int voicePriority_ = 0)
		{      
			// Starts as true so that a call with no path skips the disk check; with a path, only
			// path + ".acb" is checked, not the .awb file.
			bool fileExist = true;
			CueSheet cueSheet = new CueSheet();
			if (filePass_ != null)
			{
				fileExist = System.IO.File.Exists(filePass_+".acb");
			}
			// Duplicate names and missing files both fall through to the else branch. A duplicate
			// name returns the loaded sheet; a missing file returns an empty CueSheet that has not
			// been initialised.
			if (!_instance._cueSheetList.ContainsKey(cueSheetName_) && fileExist!=false)
			{
				float vol = 1f;
				// The checks run in order and the first matching substring wins. For example,
				// "Sound004_x" gets the voice volume, and a name that contains both Sound001 and
				// Sound004 gets the BGM volume. Sound003 keeps 1f.
				if (cueSheetName_.IndexOf ("Sound001") != -1) {		// 背景楽
					vol = (float)DataManager.optionData.bgmVolume;
				} else if (cueSheetName_.IndexOf ("Sound002") != -1) {	// SE
					vol = (float)DataManager.optionData.seVolume;
				} else if (cueSheetName_.IndexOf ("Sound003") != -1) {	// アンブン再生
					
				} else if (cueSheetName_.IndexOf ("Sound004") != -1) {	// プレイボイス再生
					vol = (float)DataManager.optionData.voiceVolume;
				} else if (cueSheetName_.IndexOf ("Sound006") != -1) {	// 日替わりマイ大臣SE
					vol = (float)DataManager.optionData.voiceVolume;
				} else if (cueSheetName_.IndexOf ("Sound007") != -1) {	// 週替わりマイ大臣SE
					vol = (float)DataManager.optionData.voiceVolume;
				}

                // 上記以外であれば 1f が渡される

                //CueSheetはgameObjectで分けて管理する
                GameObject newGameObject = GameObject.Find ("SoundManager");
				// The new child is then found by the path below. Renaming it straight away stops a
				// later call from picking up this child instead of its own new one.
				NGUITools.AddChild (newGameObject);

                newGameObject			= GameObject.Find ("SoundManager/New Game Object");
				newGameObject.name		= cueSheetName_;
				
				// With no path, the cue sheet name doubles as the .acb/.awb file name; otherwise
				// the path is used for both files.
				if (filePass_ == null)
				{
					CriAtom.AddCueSheet (cueSheetName_, cueSheetName_ + ".acb", cueSheetName_ + ".awb");
				}
				else
				{
					CriAtom.AddCueSheet (cueSheetName_, filePass_ + ".acb", filePass_ + ".awb");
				}

				newGameObject.AddComponent(typeof(CueSheet));
				cueSheet 				= newGameObject.GetComponent(typeof(CueSheet)) as CueSheet;

				// Limits the priority to the range -255..255; for example, 300 becomes 255 and
				// -400 becomes -255.
				if(voicePriority_ >= 255)
				{
					voicePriority_ = 255;
				}
				else if(voicePriority_ <= -255)
				{
					voicePriority_ = -255;
				}
				cueSheet.init(cueSheetName_,androidUseLowLatencyVoicePool_,voicePriority_);

				// The entry is added only on this branch, and the ContainsKey test above keeps Add
				// from throwing on a duplicate key.
				_instance._cueSheetList.Add(cueSheetName_,cueSheet);
			
				// The volume is set after init, on the sheet that is now registered.
				cueSheet.volume(vol);
			}
			else
			{
				if (_instance._cueSheetList.ContainsKey(cueSheetName_))
				{
					cueSheet = _instance._cueSheetList[cueSheetName_];
				}
				PrideRia.Sys.Log("@@ filePass_ @@"+filePass_);
			}
			
			return cueSheet;
		}

		/// <summary>
		/// Queue格納した特定のCueSheetを開放する
		/// </summary>
		/// <param name="cueSheetName_">Queue格納したCueSheetの名前</param>
		public static bool removeCueList(string cueSheetName_)
		{
			// Returns true when the name was never registered. It returns false only when Remove
			// fails or an exception is caught. Lock lists are not checked here.
			bool status = true;
			try 
			{
				if (_instance._cueSheetList.ContainsKey(cueSheetName_))
				{
					status = _instance._cueSheetList.Remove(cueSheetName_);
					CriAtom.RemoveCueSheet(cueSheetName_);

				}
				// The GameObject lookup runs even when the name was not in the dictionary, and any
				// child found under that path is destroyed.
				GameObject removeObj = GameObject.Find("Common/SoundManager/"+cueSheetName_);
				if(removeObj != null)	
				{
					Destroy(removeObj);
				}
			}
			catch(Exception)
			{
				status		= false;
			}
			return status;
		}

		/// <summary>
		/// Queue格納してあるCueSheetを全て開放する
		/// </summary>
		public static bool removeAllCueList()
		{
			// Becomes true only if at least one unlocked sheet is found to release.
			bool status = false;
			List<string> removeNameList = new List<string>();
            bool dontRemove;
            // Names are collected first and removed in a second loop, because removing dictionary
            // entries while enumerating its Keys would throw.
            foreach (var cueSheetName in _instance._cueSheetList.Keys)
            {
                dontRemove = false;
                //ロックされているキューシートだった場合はフラグを建てる
                for (int i = 0; i < instance._lockCueSheet.Count;++i)
                {
                    if (cueSheetName == instance._lockCueSheet[i])
                    {
                        dontRemove = true;
                        break;
                    }
                }
                // The dynamic list is searched only when the fixed list did not already lock the
                // name.
                if (!dontRemove && instance._dynamicLockCueSheet != null)
                {
                    for (int i = 0; i < instance._dynamicLockCueSheet.Count; ++i)
                    {
                        if (cueSheetName == instance._dynamicLockCueSheet[i])
                        {
                            dontRemove = true;
                            break;
                        }
                    }
                }
                //特にロックされていない物はここに入る
                if (!dontRemove )
                {
                    removeNameList.Add(cueSheetName);  //削除するQueue群
                    status = true;
                }
            }
            // Each unlocked sheet is removed from the dictionary, unregistered from CriAtom and
            // has its child GameObject destroyed.
            foreach (var csn in removeNameList)
            {
                instance._cueSheetList.Remove(csn);
                CriAtom.RemoveCueSheet(csn);
                var removeObj = GameObject.Find("Common/SoundManager/" + csn);
                Destroy(removeObj);
            }
			return status;
		}

		/// <summary>
		/// Queueに存在するかチェック(keyがあるかチェック)
		/// </summary>
		/// <param name="cueSheetName_"> Queueに格納したCueSheet名 </param>
		/// <returns>	Queueに存在する場合:そのCueSheetのCueSheet, Queue に 存在できない場合:null </returns>
		public static CueSheet checkCueList(string cueSheetName_)
		{
			// Unknown names return null rather than throwing, so callers must check the result.
			if (!_instance._cueSheetList.ContainsKey(cueSheetName_))
			{
				return null;
			}

			return _instance._cueSheetList[cueSheetName_];
		}
		
		/// <summary>
		/// 遅延測定の初期化
		/// ゲームを立ち上げてタイトル画面に来る時など、最初に１回だけ呼び出してください
		/// </summary>
		public void latencyInitialize()
		{
			// Must be called before latencyIsProccesingEnd, so that the estimator module is
			// running and the old result is cleared.
			CriAtomExLatencyEstimator.InitializeModule();
			//遅延測定の結果を保存しておく為の領域を確保
			_latencyMilliseconds = 0.0f;
		}

		/// <summary>
		/// 遅延測定の終了処理
		/// Updateしつつ、結果取得ができたかどうか
		/// こんな感じの便利IEnumeratorだと思ってください。
		/// </summary>
		public IEnumerator<bool> latencyIsProccesingEnd()
		{
			//遅延測定が終わったかどうか
			bool end = false;
			//遅延測定が止まるまで待ちます
			while (CriAtomExLatencyEstimator.GetCurrentInfo().status != CriAtomExLatencyEstimator.Status.Stop)
			{
				// Each step yields false while the status is neither Stop, Done nor Error. Done or
				// Error breaks out of the loop, so the caller keeps calling MoveNext until Current
				// is true.
				switch (CriAtomExLatencyEstimator.GetCurrentInfo().status)
				{
				case CriAtomExLatencyEstimator.Status.Done:
				case CriAtomExLatencyEstimator.Status.Error:
					end = true;
					break;
				}
				if( end == true )
				{
					break;
				}
				yield return false;
			}
			//遅延測定が止まったら、結果を保存。
			if (CriAtomExLatencyEstimator.GetCurrentInfo().status == CriAtomExLatencyEstimator.Status.Done)
			{
				// The raw estimate is divided by 1000; for example, 45000 becomes 45.0.
				_latencyMilliseconds = (float)CriAtomExLatencyEstimator.GetCurrentInfo().estimated_latency / 1000f;
			}
			else if (CriAtomExLatencyEstimator.GetCurrentInfo().status == CriAtomExLatencyEstimator.Status.Error)
			{
				// On Error the manual adjustment from the options is used instead; if the loop
				// ended on Stop, the previous value stays.
				_latencyMilliseconds = (float)DataManager.optionData.inGameAdjust;
			}
            // The final true tells the caller that the result has been stored.
            yield return true;
		}
		public void latencyFinalize()
		{
			// Ends the module that latencyInitialize started.
			CriAtomExLatencyEstimator.FinalizeModule();
		}
		
		/// <summary>
		/// 遅延時間を取得する
		/// 戻り値は、ミリ秒で整数部の出力です
		/// </summary>
		public float latencyGetMilliseconds()
		{
			// When automatic adjustment is off, the manual option value is returned and the
			// measured value is ignored.
			if (InGame.InGame.isAdjustAuto() == false)
			{
				//強制同調
				return (float)DataManager.optionData.inGameAdjust;
			}

			return _latencyMilliseconds;
		}
        public static SoundManager instance
        {
            // Null until a SoundManager has run Awake.
            get { return _instance; }
        }
		private void SequencerEventCallback(string eventParamsString)
		{
			// Any event string that contains this marker raises the flag; other events are only
			// logged.
			if(0 <= eventParamsString.IndexOf("I_am_a_HERO"))
			{
				_callbackStatus = 3;
			}
			PrideRia.Sys.Log("---eventParamsString : " + eventParamsString);
		}
		/// <summary>
		/// コールバックの待ち
		/// </summary>
		/// <returns></returns>
		public static bool IsCallBackWait()
		{
			// Returns true while no event is pending. The first call after an event clears the
			// flag and returns false, so each event releases only one waiter.
			if( _callbackStatus == 0 )
			{
				return true;
			}
			_callbackStatus = 0;
			return false;
		}
		/// <summary>
		/// ロックCueSheetを動的に追加する(関数で追加したキューシートは落とさないようにするため)
		/// </summary>
		/// <param name="cueSheetName_"></param>
		public static void addDynamicLockCueSheet(string cueSheetName_)
		{
			if(_instance._dynamicLockCueSheet == null)
			{
				// Created on first use, so the list stays null until a name is added.
				_instance._dynamicLockCueSheet = new List<string>();
			}
            // Duplicate names are ignored, so each name appears at most once.
            if (!_instance._dynamicLockCueSheet.Contains(cueSheetName_))
            {
                _instance._dynamicLockCueSheet.Add(cueSheetName_);
            }
		}
		/// <summary>
		/// 動的に液追加したロックキューシートを落とす(不要であった場合OOMでクラッシュするので、OOMしそうな場合は呼んでください)
		/// </summary>
		public static void removeDynamicLockCueSheetAll()
		{
			if(_instance._dynamicLockCueSheet == null)
			{
				return;
			}
			// Each listed sheet is released through removeCueList, but the names stay in the list,
			// so removeAllCueList still skips them if they are loaded again.
			for(var cueIndex = 0;cueIndex < instance._dynamicLockCueSheet.Count;++cueIndex)
			{
				removeCueList(instance._dynamicLockCueSheet[cueIndex]);
			}
		}
	}
}
