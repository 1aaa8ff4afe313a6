/*
 * Runs the startup sequence for a scene as a coroutine. It waits for the Common object, removes
 * leftover legacy directories, loads stored data and text resources, and migrates option values.
 * It then downloads required files and fonts, and queues the extra scene to load and activate.
 * When AppManager.isCamera00Keep is set, the heavy setup is skipped; only the extra scene is
 * removed and the random seed is set, once. Steps are chained with StartCoroutine, and many of
 * them wait on callbacks by polling a local flag each frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using U = Scenes.Common.Util;

namespace Scenes.Common
{
    /// <summary>
    /// A MonoBehaviour so that its coroutines can be started with StartCoroutine; iChuSettingFunc
    /// is the public entry point and unity4AssetBundleAndRequiredRemove can also be started on its
    /// own.
    /// </summary>
    public class IchuSetting : MonoBehaviour
    {
        //キャッシュ格納先ディレクトリ（/directory/score.txt）
        public const string _kDirectory = "score";
        public const string _kScoreFile = "4";
        public const string _kCueName = "CarnivalWorld";

        //レガシーダンス格納ディレクトリ（/directory/dance）
        public const string _kDirectoryDance = "dance";
        public const string _kDanceFile = "dance";


        /// <summary>
        /// Batch size for removeCommon: progress is redrawn and a frame yielded when the loop index
        /// is a multiple of this, that is at files 0, 20, 40 and so on.
        /// </summary>
        private const int _kOneFrameDeleteFiles = 20;

        /// <summary>
        /// Hashed name of the adv directory, set in CacheToDocumentCopyProcess before any file is
        /// copied; isCopy reads it to decide which files to skip.
        /// </summary>
        private string _advMd5;
        private string _aseetBundleMd5;

		public IchuSetting()
        {
        }


		/// <summary>
		/// Each yield return 0 waits one frame. The result of unity4AssetBundleAndRequiredRemove is
		/// captured before the magic code step, because that result decides whether the magic code
		/// is reset and rewritten.
		/// </summary>
		public IEnumerator iChuSettingFunc()
        {
			yield return 0;

			// Polls every frame until a GameObject named Common exists; StartUpCtl.setup, for one,
			// finds its UI parts by paths under that object.
			while (GameObject.Find("Common") == null)
			{
				yield return 0;
			}

			if (!AppManager.isCamera00Keep) {
				//開始シーン名を保存
				AppManager.startSceneName = GetType().Name;
				if(AppManager.startSceneName == "DebugRoot") {
					AppManager.startSceneName = "99_DebugRoot";
				} else if(AppManager.startSceneName == "DebugCheck") {
					AppManager.startSceneName = "98_DebugCheck";
				}

				//リソースのチェック
				bool _resourceCheck_bool = false;
				// The lambda receives true only when at least one of the target directories
				// existed and was deleted.
				yield return StartCoroutine(unity4AssetBundleAndRequiredRemove( _resourceCheck_ =>
					{
						_resourceCheck_bool = _resourceCheck_;
					}));
				yield return null;

				//重要データロード
                DataManager.requiredInfoLoad(false);
				yield return 0;

				// Cleared by the magicCodeMain callback; the loop below holds the coroutine until
				// that happens.
				bool _magicWait = true;
                DataManager.magicCodeLoad();

				// The magic code is reset and rewritten only when legacy files were actually
				// removed.
				if(_resourceCheck_bool) {
					yield return 0;
					//必須ファイル差し替え後に_requiredへ書き戻しを行う
					DataManager.magicCodeReset();
					DataManager.magicCodeUpdate();
				}

                DataManager.magicCodeMain(()=>
                {
					_magicWait = false;
                });
                while(_magicWait) {
                    yield return 0;
                }

                //jsonからテキストリソース生成＆ロード
				bool _stringLoad = true;
				StringIchuManager.resourceLoad(()=>
                {
					_stringLoad = false;
                });
                while(_stringLoad) {
                    yield return 0;
                }
				yield return 0;

                //オプションデータロード
                DataManager.optionLoad();
				//LIVE音量を75％に下げる#19897もろもろ
				if (DataManager.optionData.dataUpdateOption == 0) {
					DataManager.optionData.bgmLiveVolume = 0.75f;
					DataManager.optionData.seLiveVolume = 0.75f;
					DataManager.optionData.voiceLiveVolume = 0.75f;
					DataManager.optionData.dataUpdateOption = 1; //第二段階
					DataManager.optionUpdate();
				}

                //公開ポリシーの状態ロード
                DataManager.userPolicyLoad();
				yield return 0;

				yield return 0;

                //ホームデータと同期をとるためにロード
                DataManager.growthDataLoad();
				yield return 0;

				// These list loads are given null callbacks, so nothing here waits for them to
				// finish.
				DataManager.charaParamListLoad(null);
				DataManager.cardParamListLoad(null);
				DataManager.stageListLoad(null);
                DataManager.requiredListJsonDataLoad(null);
                DataManager.resourceListJsonDataLoad(null);
                DataManager.lowFrequencyDataLoad(null);

				//urlSchemeによるクエリがちゃんと起動してきたかをチェック
				Util.urlSchemeCall();
				//横画面
				Util.SetLandscape();

				//必須材料のダウンロード
              	yield return StartCoroutine(RequiredProcess());

				//テキスト設定
				LoadingCtlManager.tipsFontSet();
				yield return 0;
				LoadingCtlManager.tipsStart(0);
				yield return 0;
				LoadingCtlManager.nowLoadingDraw(true);
				yield return 0;

				//名刺変更シーンを追加しておく
				PrideRia.SceneTransitionManager sceneManager = PrideRia.SceneTransitionManager.GetInstance();
				// The extra scene is requested to load and then to activate, in that order.
				sceneManager.SetRequest(PrideRia.SceneTransitionManager.enRequestType.Load, AppManager.kSceneAdd);
				sceneManager.SetRequest(PrideRia.SceneTransitionManager.enRequestType.Activate, AppManager.kSceneAdd);
			}
			else {
				// In this branch the full setup is skipped; only the leftover steps below run, and
				// only on the first pass, guarded by is1stSettingEnd.
				PrideRia.Sys.Log("キープ済み");

				if (!AppManager.is1stSettingEnd) {
					//一度だけ通すセッティングを通してしまったので、カメラ00停止時の残りの問題だけ潰しておく。
					//シーン追加をやっつける。
					bool _wait = true;
					PrideRia.SceneTransitionManager sceneManager = PrideRia.SceneTransitionManager.GetInstance();
					// The removal completes asynchronously and its callback clears _wait; the cue
					// loads below run in the meantime, before the wait loop.
					sceneManager.SetRequest(PrideRia.SceneTransitionManager.enRequestType.Remove, AppManager.kSceneAdd, ()=>
						{
							_wait = false;
						});

                    { //サウンドInisファイルをロードしているのでアクセス解除
                        ResidentCueManager.cueload();
                        ResidentCueManager.resouceCueload(false);
                    }

					while(_wait) {
						yield return 0;
					}

					//乱数を指定しておく！
					DateTime _dt = DateTime.Now.ToUniversalTime();
					// The seed is the milliseconds since the Unix epoch, cut to the low 32 bits by
					// the unchecked cast and reinterpreted as int, so it can be negative; for
					// example 0x1_8000_0001 ms keeps 0x8000_0001, which as an int is -2147483647.
					TimeSpan _nowTime = _dt - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
					uint _now = unchecked((uint)(ulong)_nowTime.TotalMilliseconds);
					U.setRandomSeed((int)_now);

					// Set last so that this block is skipped on later passes.
					AppManager.is1stSettingEnd = true;
				}

            }
        }

		//旧キャッシュ領域から新しい領域へデータを移す
		private IEnumerator CacheToDocumentCopyProcess()
		{
			// Only names whose hashed folder exists under the old path are gathered; if there are
			// none, the method just clears its list and ends without drawing anything.
			List<string> _fileNameList = new List<string>();
			Action<string> _checkAddName = (string dirName_) =>
			{
				if (DataManager.oldResourceChacheDirExists(Util.cnvMd5(dirName_))) {
					_fileNameList.Add(dirName_);
				}
			};
			_checkAddName("list");
			_checkAddName("ComCacheData");
			_checkAddName("adv");
			_checkAddName("assetbundle");
			_checkAddName("ingame");
			_checkAddName(ConstManager.kUnity4SoundDir);
			_checkAddName("updateString");
			_checkAddName("required");

			if (_fileNameList.Count > 0) {
				// Holds the file count of each non-empty directory, in the same order in which
				// their files are appended to _fileCollection, so the per-directory bar can follow
				// the flat list.
				List<int> _dirInFileList = new List<int>();
				_advMd5 = Util.cnvMd5("adv");
				_aseetBundleMd5 = Util.cnvMd5("assetbundle");

				LoadingCtlManager.datAdjustmentDraw(true);
				yield return new WaitForEndOfFrame();

				StringCollection _fileCollection = new StringCollection();
				string[] _fileList = null;
				for (int j = 0; j < _fileNameList.Count; j++) {
					// Paths are made relative to the old path and begin with '/', which is why
					// FileCtl skips element 0 after splitting on '/'.
					_fileList = GetFilesMostDeep(DataManager.oldPath() + "/" + Util.cnvMd5(_fileNameList[j]), "*.*", true);
					if (_fileList.Length > 0) {
						_dirInFileList.Add(_fileList.Length);
						_fileCollection.AddRange(_fileList);
					}
					yield return 0;
					_fileList = null;
					// The temporary array is dropped and a collection is forced after each
					// directory scan.
					GC.Collect();
				}

				int _totalCount = _fileCollection.Count;
				int _completeCount = 0;
				float _totalCountF = _totalCount;
				float _completeCountF = 0f;
				int _localCompleteCount = 0;
				float _localCompleteCountF = 0f;
				int _localIndex = 0;

				// Files are handled one per FileCtl coroutine, each of which yields at least once,
				// so the copy spans many frames.
				for (int i = 0; i < _totalCount; i++) {
					yield return StartCoroutine(FileCtl(DataManager.oldPath(), DataManager.newPath(), _fileCollection[i].Split('/'), () =>
						{
							_completeCount++;
							_completeCountF = _completeCount;
							LoadingCtlManager.datAdjustmentPercentValue(_completeCountF / _totalCountF * 100f);

							_localCompleteCount++;
							_localCompleteCountF = _localCompleteCount;
							LoadingCtlManager.datAdjustmentPercentFileValue(_localCompleteCountF / _dirInFileList[_localIndex] * 100f);
							// Example with per-directory counts 3 and 2: after the third file the
							// index moves to 1 and the local count resets; after the fifth it
							// would move to 2, so it is clamped to the last index to keep the
							// lookup in range.
							if (_localCompleteCount >= _dirInFileList[_localIndex]) {
								_localIndex++;
								if (_localIndex >= _dirInFileList.Count) {
									_localIndex = _dirInFileList.Count - 1;
								}
								_localCompleteCount = 0;
							}
						}));
				}

				for (int ii = 0; ii < _fileNameList.Count; ii++) {
					// Old directories are deleted recursively only after every file in the list
					// has been handled.
					Directory.Delete(DataManager.oldPath() + "/" + Util.cnvMd5(_fileNameList[ii]), true);
					GC.Collect();
				}

				LoadingCtlManager.datAdjustmentPercentValue(100f);
				yield return new WaitForEndOfFrame();
				LoadingCtlManager.datAdjustmentDraw(false);
				yield return new WaitForEndOfFrame();

				_dirInFileList.Clear();
				_dirInFileList = null;
			}

			_fileNameList.Clear();
			_fileNameList = null;
			yield return 0;
		}

		//指定ディレクトリ以下のファイルを再帰的に取得
		private string[] GetFilesMostDeep(string stRootPath_, string stPattern_, bool oldReplace_ = true)
		{
			// Depth-first: the files of this directory come first and then each subdirectory's
			// result, so each directory's files stay contiguous. With oldReplace_ the old root is
			// removed from each path; in either case backslashes become '/'.
			StringCollection _files = new StringCollection();

			foreach (string _file in Directory.GetFiles(stRootPath_, stPattern_)) {
				if (oldReplace_) {
					// Replace removes every occurrence of the old root string, not only a leading
					// one.
					string _relative = _file.Replace(DataManager.oldPath(), string.Empty);
					_files.Add(_relative.Replace("\\", "/"));
				} else {
					_files.Add(_file.Replace("\\", "/"));
				}
			}

			foreach (string _dir in Directory.GetDirectories(stRootPath_)) {
				string[] _subFiles = GetFilesMostDeep(_dir, stPattern_, oldReplace_);
				if (_subFiles != null) {
					_files.AddRange(_subFiles);
				}
			}

			string[] _result = new string[_files.Count];
			_files.CopyTo(_result, 0);
			return _result;
		}

		/// <summary>
		/// Example: the relative path "/ab/cd/f.dat" splits into ["", "ab", "cd", "f.dat"]; the
		/// first loop creates new_/ab and new_/ab/cd, the target is new_/ab/cd/f.dat and the source
		/// is old_/ab/cd/f.dat.
		/// </summary>
		private IEnumerator FileCtl(string old_, string new_, string[] directory_, Action callback_)
		{
			if (!File.Exists(new_)) {
				Directory.CreateDirectory(new_);
				yield return 0;
			}

			string _filePath = new_;
			string _oldFilePath = old_;

			for (int i = 1; i < directory_.Length - 1; i++) {
				_filePath += "/";
				_filePath += directory_[i];
				if (!Directory.Exists(_filePath)) {
					Directory.CreateDirectory(_filePath);
					yield return 0;
				}
			}
			_filePath += "/";
			_filePath += directory_[directory_.Length - 1];

			for (int i = 1; i < directory_.Length; i++) {
				_oldFilePath += "/";
				_oldFilePath += directory_[i];
			}

			// Files that isCopy rejects are not copied but are still deleted from the old
			// location.
			if (isCopy(_filePath)) {
				try {
					File.Copy(_oldFilePath, _filePath, true);
				} catch (SystemException) {
					PrideRia.Sys.Log("old:" + _oldFilePath);
					PrideRia.Sys.Log("new:" + _filePath);
				}
			}
			File.Delete(_oldFilePath);

			callback_();
			yield return 0;
		}

		private bool isCopy(string fileName)
		{
			// Returns true to copy; a path that contains the hashed adv name after its first
			// character is skipped.
			if (fileName.IndexOf(_advMd5) > 0) {
				PrideRia.Sys.Log("Adv コピー対象外");
				return false;
			}
			return true;
		}

		//必須ファイルのダウンロード
		private IEnumerator RequiredProcess()
		{
			// Records whether this method showed the startup screen, so the screen is shown at
			// most once and hidden at the end only if it was shown here.
			bool _readyDraw = false;

			// The required list is fetched only when none is loaded yet; the static config is
			// requested first, and its error callback wires the error screen's button to a new
			// attempt.
			if (ResourceManager.requiredListJsonData == null) {
				FadeManager.whiteFillDraw();
				yield return 0;
				LoadingCtlManager.startUpDraw(true);
				_readyDraw = true;
				yield return 0;

				yield return StartCoroutine(RequiredStaticCom((Action clickAction_) =>
					{
						LoadingCtlManager.errorDraw(true);
						LoadingCtlManager.buttonRetryAction(clickAction_);
					}));
				// Clears the retry hook so that a later button press does nothing.
				LoadingCtlManager.buttonRetryAction(null);

				bool _loop = false;
				ErrorObject _reqErr = null;
				bool _errWait = false;
				// Repeats only when the user presses retry after an error; a success, or the
				// network going idle without an error, leaves _loop false.
				do {
					_reqErr = null;
					_loop = false;
					LoadingCtlManager.connectingDraw(true);
					NetworkManager.resourceDownLoad(ConstManager.kRequiredList, (byte[] bin_) =>
						{
							PrideRia.Sys.Log("必須リソース(フォント等)ダウンロード完了");
							// The response bytes are decrypted to a JSON string, mapped to
							// ResourceListJsonData and stored.
							Zalraria.lormedex.iChuCryptogram _crypt = new Zalraria.lormedex.iChuCryptogram();
							string _json = _crypt.decryptStr(bin_);
							ResourceManager.requiredListJsonData = LitJson.JsonMapper.ToObject<global::Common.Data.Client.ResourceListJsonData>(_json);
							DataManager.requiredListJsonDataUpdate();
						}, (ErrorObject e_) =>
						{
							_reqErr = e_;
						}, null);

					// Waits until either the error callback fires or the network reports that it
					// is no longer active.
					while (_reqErr == null && NetworkManager.isNetworkActive()) {
						yield return 0;
					}
					if (_reqErr != null) {
						yield return 0;
						_errWait = true;
						LoadingCtlManager.connectingDraw(false);
						LoadingCtlManager.errorDraw(true);
						LoadingCtlManager.buttonRetryAction(() =>
							{
								LoadingCtlManager.startUpDraw(true);
								NetworkManager.end();
								_loop = true;
								_errWait = false;
							});
						// Holds here until the retry button runs the action above, which sets
						// _loop so the request runs again.
						while (_errWait) {
							yield return 0;
						}
					}

					while (NetworkManager.isNetworkActive()) {
						yield return 0;
					}
				} while (_loop);
				LoadingCtlManager.connectingDraw(false);
			}

			bool _checkWait = true;
			// Builds the list of required files; downloadSize is read only after this callback has
			// fired.
			ResourceManager.requiredFileListCreate(() =>
				{
					_checkWait = false;
				});
			while (_checkWait) {
				yield return 0;
			}

			// With nothing to download, the screen is left as it was and only the font step below
			// runs.
			if (ResourceManager.downloadSize > 0u) {
				LoadingCtlManager.connectingDraw(true);
				if (!_readyDraw) {
					FadeManager.whiteFillDraw();
					yield return 0;
					LoadingCtlManager.startUpDraw(true);
					_readyDraw = true;
					yield return 0;
				}

				// The static config is fetched here only if it has not already been loaded.
				if (DataManager.staticInfoData == null) {
					yield return StartCoroutine(RequiredStaticCom((Action clickAction_) =>
						{
							LoadingCtlManager.errorDraw(true);
							LoadingCtlManager.buttonRetryAction(clickAction_);
						}));
					LoadingCtlManager.buttonRetryAction(null);
				}

				// Screen sleep is disabled for the download and restored in the completion
				// callback.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

				bool _wait = true;
				uint _totalSize = ResourceManager.downloadSize;
				uint _completeSize = 0u;
				float _tmpSize = 0f;
				float _tmpPar = 0f;
				ResourceManager.download(() =>
					{
						Screen.sleepTimeout = SleepTimeout.SystemSetting;
						_wait = false;
					}, (ErrorObject e_) =>
					{
					}, (uint size_) =>
					{
						_completeSize += size_;
						// Each finished file adds its size to the running total, and the percent
						// is taken against the total size.
						_tmpPar = (float)_completeSize / (float)_totalSize * 100f;
						LoadingCtlManager.percentValue(_tmpPar);
					}, (WWW www_, uint size_) =>
					{
						// Mid-file progress adds the current file's fraction; for example, total
						// 1000, completed 400 and a 200-byte file at progress 0.5 give 500, shown
						// as 50%.
						_tmpSize = (float)size_ * www_.progress;
						uint _current = (uint)_tmpSize + _completeSize;
						_tmpPar = (float)_current / (float)_totalSize * 100f;
						LoadingCtlManager.percentValue(_tmpPar);
					}, true, (Action clickAction_) =>
					{
						LoadingCtlManager.connectingDraw(false);
						LoadingCtlManager.errorDraw(true);
						_tmpPar = (float)_completeSize / (float)_totalSize * 100f;
						LoadingCtlManager.percentValue(_tmpPar);
						LoadingCtlManager.buttonRetryAction(clickAction_);
					}, false);
				while (_wait) {
					yield return 0;
				}
				DataManager.staticInfoData = null;
			} else {
				PrideRia.Sys.Log("必須ファイルダウンロード不要");
			}

			// If this method showed the startup screen, it shows 100% and stays up for about one
			// second of TimeManager time before being hidden.
			if (_readyDraw) {
				LoadingCtlManager.percentValue(100f);
				yield return 0;
				LoadingCtlManager.connectingDraw(false);

				float _time = 0f;
				while (_time < 1f) {
					_time += TimeManager.deltaTime();
					yield return 0;
				}
				yield return 0;
				LoadingCtlManager.startUpDraw(false);
			}

			DataManager.staticInfoData = null;

			//フォント設定
			AssetBundle _fontTmp = ResourceManager.loadFont();
			// Fonts are loaded and applied last, whether or not anything was downloaded.
			ResourceManager.settingFont(_fontTmp);
			yield return 0;
		}

		/// <summary>
		/// Requests the static config until a pass ends with _staticWait false. If the first
		/// response has apple_review_change_flag 1, _staticWait is set and a second request runs;
		/// that second response replaces the data but keeps the flag at 1, and the loop ends. On
		/// error, errorDelegate_ receives an action that restarts the loop when it is invoked.
		/// </summary>
		private IEnumerator RequiredStaticCom(Action<Action> errorDelegate_)
		{
			bool _staticWait = false;
			ErrorObject _err = null;
			bool _errWait = false;
			do {
				LoadingCtlManager.connectingDraw(true);
				_staticWait = false;
				_err = null;
				NetworkManager.staticConfigAccess((global::Common.Data.Server.StaticInfoData data) =>
					{
						if (DataManager.staticInfoData == null) {
							DataManager.staticInfoData = data;
							if (DataManager.staticInfoData.apple_review_change_flag == 1) {
								_staticWait = true;
							}
						} else {
							if (DataManager.staticInfoData.apple_review_change_flag == 1) {
								DataManager.staticInfoData = data;
								DataManager.staticInfoData.apple_review_change_flag = 1;
							} else {
								DataManager.staticInfoData = data;
							}
							_staticWait = false;
						}
						// The success callback ends the network session itself, so the wait loop
						// below can exit.
						NetworkManager.end();
					}, (ErrorObject e) =>
					{
						_err = e;
					}, null);

				while (_err == null && NetworkManager.isNetworkActive()) {
					yield return 0;
				}
				if (_err != null) {
					_errWait = true;
					LoadingCtlManager.connectingDraw(false);
					errorDelegate_(() =>
						{
							LoadingCtlManager.startUpDraw(true);
							NetworkManager.end();
							_staticWait = true;
							_errWait = false;
						});
					while (_errWait) {
						yield return 0;
					}
				}

				while (NetworkManager.isNetworkActive()) {
					yield return 0;
				}
			} while (_staticWait);
			yield return 0;
		}

		//指定ディレクトリ群の削除
		private IEnumerator removeCommon(List<string> target_, Action<bool> delegate_)
		{
			// Only targets that exist are kept; with none, the callback gets false and no progress
			// screen is shown.
			List<string> _fileNameList = new List<string>();
			Action<string> _checkAddName = (string dirName_) =>
			{
				if (DataManager.dirExists(dirName_)) {
					_fileNameList.Add(dirName_);
				}
			};
			Action _terminate = () =>
			{
				_fileNameList.Clear();
				_fileNameList = null;
			};

			for (int idx = 0; idx < target_.Count; idx++) {
				_checkAddName(target_[idx]);
			}

			if (_fileNameList.Count <= 0) {
				PrideRia.Sys.Log("========== DIRECTORY NON ===========");
				_terminate();
				if (delegate_ != null) {
					delegate_(false);
				}
				yield break;
			}

			LoadingCtlManager.datAdjustmentDraw(true);
			yield return new WaitForEndOfFrame();

			StringCollection _fileCollection = new StringCollection();
			string[] _fileList = null;
			List<int> _dirInFileList = new List<int>();
			for (int j = 0; j < _fileNameList.Count; j++) {
				// Absolute paths are kept here, because they are passed straight to File.Delete.
				_fileList = GetFilesMostDeep(DataManager.dirRootPath() + "/" + Util.cnvMd5(_fileNameList[j]), "*.*", false);
				// Every directory gets an entry, even an empty one, so _dirInFileList has one
				// count per name in _fileNameList.
				_dirInFileList.Add(_fileList.Length);
				_fileCollection.AddRange(_fileList);
				yield return 0;
				_fileList = null;
				GC.Collect();
			}

			int _removeFilesTotal = _fileCollection.Count;
			float _removeFilesTotalF = _removeFilesTotal;
			int _localIndex = 0;
			int _completeCount = 0;
			float _completeCountF = 0f;
			int _localCompleteCount = 0;
			float _localCompleteCountF = 0f;

			for (int i = 0; i < _removeFilesTotal; i++) {
				if (File.Exists(_fileCollection[i])) {
					File.Delete(_fileCollection[i]);
				}
				_completeCount++;
				_completeCountF = _completeCount;
				_localCompleteCount++;
				_localCompleteCountF = _localCompleteCount;

				// Redraws progress and yields once per _kOneFrameDeleteFiles files, so a large
				// tree is deleted in batches rather than one frame per file.
				if (i % _kOneFrameDeleteFiles == 0) {
					LoadingCtlManager.datAdjustmentPercentValue(_completeCountF / _removeFilesTotalF * 100f);
					LoadingCtlManager.datAdjustmentPercentFileValue(_localCompleteCountF / _dirInFileList[_localIndex] * 100f);
					yield return 0;
					GC.Collect();
				}

				// Same per-directory advance as in the copy path, clamped to the last index.
				if (_localCompleteCount >= _dirInFileList[_localIndex]) {
					_localIndex++;
					if (_localIndex >= _dirInFileList.Count) {
						_localIndex = _dirInFileList.Count - 1;
					}
					_localCompleteCount = 0;
				}
			}
			yield return 0;

			for (int ii = 0; ii < _fileNameList.Count; ii++) {
				// Removes the directory trees whose files were deleted above.
				Directory.Delete(DataManager.dirRootPath() + "/" + Util.cnvMd5(_fileNameList[ii]), true);
				GC.Collect();
			}

			LoadingCtlManager.datAdjustmentPercentFileValue(100f);
			LoadingCtlManager.datAdjustmentPercentValue(100f);
			yield return new WaitForEndOfFrame();

			float _waitTime = 0f;
			// Holds the full bars for 1.5 seconds of TimeManager time before hiding them.
			while (_waitTime < 1.5f) {
				_waitTime += TimeManager.deltaTime();
				yield return 0;
			}

			LoadingCtlManager.datAdjustmentDraw(false);
			yield return new WaitForEndOfFrame();

			_dirInFileList.Clear();
			_dirInFileList = null;
			_terminate();
			if (delegate_ != null) {
				// True tells the caller that deletion took place.
				delegate_(true);
			}
			yield return 0;
		}

		/// <summary>
		/// Targets the four ConstManager directories listed below; the delegate receives the result
		/// from removeCommon.
		/// </summary>
		public IEnumerator unity4AssetBundleAndRequiredRemove(Action<bool> _delegate)
		{
			List<string> _targets = new List<string>();
			_targets.Add(ConstManager.kUnity4AssetBundleDir);
			_targets.Add(ConstManager.kUnity4RequiredDir);
			_targets.Add(ConstManager.kUnity4SoundDir);
			_targets.Add(ConstManager.kUnity4CacheSaveDir);
			yield return StartCoroutine(removeCommon(_targets, _delegate));
		}

	}
}
