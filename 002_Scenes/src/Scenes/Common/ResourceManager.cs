/*
 * Keeps a single ResourceManager that finds out which resource files are missing or out of date
 * under persistentDataPath, downloads them, and loads asset bundles from disk into caches. The
 * list builders compare each entry of the resource or required list JSON with what is on disk, and
 * write the file names into the shared _downloadFileList, _downloadCount and _downloadSize.
 * Download then walks that list, fetches each file through NetworkManager and stores it with
 * DataOutput, using the entry's c value to choose how. A list must therefore be built just before
 * download is started, and no other builder may run in between, because every builder replaces the
 * same list. The loaders turn a name into a path through pathCreate, decode the bytes according to
 * c and assetBundleDecryption, and cache bundles per name, while _readReserve keeps two coroutines
 * from loading the same bundle at once. Every static member goes through _instance, so Awake must
 * have run before any of them is called.
 */
namespace Scenes.Common
{
	using System;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using global::Common.Data.Client;
	using Zalraria.lormedex;

	/// <summary>
	/// リソースマネージャ
	/// </summary>
	public class ResourceManager : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// リソース作成カウント更新件数
		/// </summary>
		private const int _kRefreshCount = 300;

		/// <summary> シングルトン用Instance </summary>
		private static ResourceManager _instance = null;

		/// <summary> 同時に走るカウント </summary>
		private int _createCount;

		/// <summary> 静的データリスト用Json </summary>
		private ResourceListJsonData _resourceListJsonData = null;

		/// <summary> 必須データリスト用Json </summary>
		private ResourceListJsonData _requiredListJsonData = null;

		/// <summary> ダウンロードファイル名リスト </summary>
		private List<string> _downloadFileList = null;

		/// <summary> 別スレッド用 </summary>
		private Thread _thread;

		/// <summary> 別スレッド用 </summary>
		private Thread _archiveThread;

		/// <summary> 作業状態 </summary>
		private status _status = status._kNon;

		/// <summary> バイナリ用 </summary>
		private byte[] _aBin;

		/// <summary> 作業終了時のコールバック </summary>
		private Action _callback;

		/// <summary> 作業終了時のコールバック1個渡し </summary>
		private Action<uint> _callbackOneParam;

		/// <summary> 作業終了時のコールバック2個渡し </summary>
		private Action<uint, uint> _callbackTwoParam;
		
		/// <summary> エクステルナルストレージパス </summary>
		private string _dirctoryPath;

		/// <summary> ダウンロード個数 </summary>
		private uint _downloadCount;

		/// <summary> ダウンロードサイズ </summary>
		private uint _downloadSize;

		/// <summary> バイナリキャッシュ用 </summary>
		private Dictionary<string, UnityEngine.AssetBundle> _binCache;

		/// <summary> バイナリ読み込み予約用 </summary>
		private Dictionary<string, int> _readReserve;

		/// <summary> バイナリキャッシュ用 </summary>
		private Dictionary<string, UnityEngine.AssetBundle> _requiredCache;

		/// <summary> ステージ制御データバイナリキャッシュ用 </summary>
		private Dictionary<string, UnityEngine.AssetBundle> _stageDataCache;

		/// <summary> 各キャラごとのボイスリストキャッシュ用 </summary>
		private Dictionary<ushort, List<string>> _charaAnyVoiceList;

		/// <summary> ファイル名 </summary>
		private string _fileName = null;

		/// <summary>
		/// ２次使用時ファイル名
		/// </summary>
		private string _text2 = null;

		/// <summary> フォント </summary>
		private UIFont _seuratCapieProB = null;
		/// <summary> アドベンチャー用ダウンロードリスト </summary>
		private List<string> _advDownloadList = null;
		/// <summary> 音楽用ダウンロードリスト </summary>
		private List<string> _musicDownloadList = null;
		/// <summary> ライブ用ダウンロードリスト </summary>
		private List<string> _liveDownloadList = null;

		/// <summary> ステージオブジェクト </summary>
		private GameObject _stageGameObject = null;

		/// <summary> リソース復旧モード </summary>
		private bool _resourcesRecoveryMode = false;

#region private MonoBehaviour methods

		/// <summary>
		/// Only the first component to wake becomes _instance and gets its caches and lists
		/// created. A later copy leaves _instance as it is and keeps its own fields null, and all
		/// static methods act on the first one.
		/// </summary>
		private void Awake()
		{
			PrideRia.Sys.Log("Awake:ResourceManager");
			if (_instance == null) {
				_instance = this;
				_instance._resourceListJsonData = null;
				_instance._requiredListJsonData = null;
				_instance._downloadFileList = null;
				_instance._status = status._kNon;
				_instance._callback = null;
				_instance._callbackOneParam = null;
				_instance._callbackTwoParam = null;
				_instance._downloadCount = 0;
				_instance._downloadSize = 0;
				_instance._fileName = null;
				_instance._text2 = null;
				// The bundle caches and the read-reservation table start empty here. _binCache is
				// emptied again by cacheClear, and _stageDataCache by removeStageData.
				_instance._binCache = new Dictionary<string, UnityEngine.AssetBundle>();
				_instance._readReserve = new Dictionary<string, int>();
				_instance._requiredCache = new Dictionary<string, UnityEngine.AssetBundle>();
				_instance._stageDataCache = new Dictionary<string, UnityEngine.AssetBundle>();
				_instance._createCount = 0;
				_instance._seuratCapieProB = null;
				_instance._stageGameObject = null;
				//アドベンチャー用
				_instance._advDownloadList = new List<string>();
				//音楽用
				_instance._musicDownloadList = new List<string>();
				//ライブ用
				_instance._liveDownloadList = new List<string>();
				//リソース復旧モード
				_instance._resourcesRecoveryMode = false;
				//キャラボイス用
				_instance._charaAnyVoiceList = null;
			}
		}

		/// <summary>
		/// Sets the storage root that every path builder prepends, then starts the background
		/// worker. Start runs after Awake, so _instance is already set when ThreadAction reads it.
		/// </summary>
		private void Start()
		{
			// Until this runs, _dirctoryPath is null. A path built before then by pathCreate,
			// FileExists or FileDelete would begin with no root folder.
			_dirctoryPath = UnityEngine.Application.persistentDataPath;
			// ThreadAction loops for as long as it keeps running, and nothing in this class stops
			// or joins _thread.
			_thread = new Thread(ThreadAction);
			_thread.Start();
		}

		private void Update()
		{
		}


#endregion private MonoBehaviour methods

#region public static methods

		/// <summary>
		/// ダウンロードファイルリスト作成
		/// </summary>
		/// <param name="callback_"> コールバック </param>
		public static void downloadFileListCreate(Action callback_)
		{
			// Only arms a request, and only when the worker is idle: it resets the totals, sets
			// _status to the download-list value and stores callback_. No list is built by this
			// method itself.
			if (_instance._status == status._kNon) {
				_instance._downloadCount = 0;
				_instance._downloadSize = 0;
				_instance._status = status._kCreateDownloadFileName;
				_instance._callback = callback_;
			}
		}

		/// <summary>
		/// ダウンロードファイルリスト作成(コルーチン)
		/// </summary>
		/// <param name="callback_"></param>
		public static void downloadFileListCreateCoroutine(Action callback_)
		{
			// Runs on the singleton's coroutine scheduler, so the work carries on no matter which
			// object called it.
			_instance.StartCoroutine(_instance.DownloadFileListCreateCoroutine(callback_));
		}

		/// <summary>
		/// Runs the list build, sets downloadCount and downloadSize, then calls callback_.
		/// </summary>
		public IEnumerator DownloadFileListCreateCoroutine(Action callback_)
		{
			// The single-parameter lambda below binds the inner call to the private overload that
			// takes Action<uint>, not back to this method. size receives the byte total that the
			// overload reports.
			uint size = 0;
			_instance._downloadCount = 0;
			_instance._downloadSize = 0;
			_instance._aBin = null;
			yield return 0;

			#region Create Success

			// Yielding the started coroutine suspends this one until the private builder has
			// filled _downloadFileList and reported its size.
			yield return _instance.StartCoroutine(_instance.DownloadFileListCreateCoroutine(size_ => { size = size_; }));

			yield return 0;

			#endregion Create Success

			// Count is read from the list the builder just produced, so downloadCount and
			// downloadSize describe exactly the list that Download will walk.
			_instance._downloadCount = (uint)_downloadFileList.Count();
			_instance._downloadSize = size;

			callback_();
		}

		/// <summary>
		/// フル復旧モードファイルリスト作成
		/// </summary>
		/// <param name="callback_"> コールバック </param>
		public static void fullRecoveryFileListCreate(Action callback_)
		{
			// Starts the full-recovery scan only when no threaded request is pending; otherwise
			// the call does nothing and callback_ is never called.
			if (_instance._status == status._kNon)
				_instance.StartCoroutine(_instance.FullRecoveryFileListCreateAsync(callback_));
		}

		/// <summary>
		/// Builds a full-recovery list. Every resource entry except d 255 is checked on disk
		/// through DataManager.fileAccess, and the success or error callback decides whether the
		/// entry is queued. Present files are queued again for the d values in the switch, whatever
		/// their content. Missing files are queued only for d 0, or for d 6 and 7 when the voice
		/// check allows it. The totals are set before callback_ runs.
		/// </summary>
		private IEnumerator FullRecoveryFileListCreateAsync(Action callback_)
		{
			_instance._downloadCount = 0;
			_instance._downloadSize = 0;
			_instance._status = status._kNon;
			_instance._callback = callback_;
			_instance._aBin = null;
			uint size = 0;
			// The old list object is cleared before it is dropped, so any code still holding a
			// reference to it sees it empty.
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			// With a saved player (public_id not 0), every entry is scanned. The else branch also
			// skips entries whose e is 0, and for missing files it queues d 6 and 7 without the
			// DataManager voice checks.
			if (DataManager.requiredInfoData != null && DataManager.requiredInfoData.public_id != 0) {
				int waitCount = 0;
				foreach (var pair in _instance._resourceListJsonData.j) {
					// Entries with d 255 are never repaired by this scan.
					if (pair.Value.d == 255) {
						PrideRia.Sys.Log("修復対象としない");
						continue;
					}

					string[] path = pair.Value.a.Split('/');
					// The hashing flag is false only for c 4 and is passed to fileAccess.
					// pathCreate in DataOutput stores c 4 files under plain names, which matches
					// this flag.
					bool md5 = (pair.Value.c == 4) ? false : true;
					List<string> dirList = new List<string>(path);
					// size is a local that these callbacks capture, so whatever they add before
					// the loop ends is the value stored in _downloadSize.
					Action<string> success = (success_) => {
						bool restoreFlg = false;
						// A present file is queued again when its d is one of these cases, without
						// any check of its length or content.
						switch (pair.Value.d) {
						case 0: restoreFlg = true; break;
						case 2: restoreFlg = true; break;
						case 3: restoreFlg = true; break;
						case 1: restoreFlg = true; break;
						case 5:restoreFlg = true;break;
						case 6: restoreFlg = true;break;
						case 7: restoreFlg = true;break;
						case 8: restoreFlg = true;break;
						}
						if (restoreFlg) { 
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					// A missing file is queued for d 0, and for d 6 or 7 only when DataManager
					// reports that the player wants that voice set.
					Action<string> error = (ng_) => {
						bool restoreFlg = false;
						if (pair.Value.d == 0) {
							restoreFlg = true;
						} else if (pair.Value.d == 6) {
							if (DataManager.isHomeStoryVoiceDownload(pair.Value)) {
								restoreFlg = true;
							}
						} else if (pair.Value.d == 7) {
							if (DataManager.isIngameVoiceDownload(pair.Value)) {
								restoreFlg = true;
							}
						}
						if (restoreFlg) {
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					// Whether success or error runs is what decides the queuing above; this method
					// does not check the result in any other way.
					DataManager.fileAccess(_instance._dirctoryPath, dirList, pair.Key, success, error, false, md5);
					// waitCount counts from 0 up to 200 before the reset, so the coroutine gives
					// up a frame on every 201st entry: on entries 201, 402 and so on.
					if (waitCount >= 200) {
						waitCount = 0;
						yield return 0;
					} else {
						waitCount++;
					}
				}
			} else {
				// Without a saved player id, the entries whose e is 0 are skipped before any disk
				// check.
				int waitCount = 0;
				foreach (var pair in _instance._resourceListJsonData.j) {
					//開発チェック用
					if (pair.Value.e == 0) {
						continue;
					}
					if (pair.Value.d == 255) {
						PrideRia.Sys.Log("修復対象としない");
						continue;
					}

					string[] path = pair.Value.a.Split('/');
					bool md5 = (pair.Value.c == 4) ? false : true;
					List<string> dirList = new List<string>(path);
					Action<string> success = (success_) => {
						bool restoreFlg = false;
						switch (pair.Value.d) {
						case 0: restoreFlg = true; break;
						case 2: restoreFlg = true; break;
						case 3: restoreFlg = true; break;
						case 1: restoreFlg = true; break;
						case 5:restoreFlg = true;break;
						case 6: restoreFlg = true; break;
						case 7: restoreFlg = true; break;
						case 8:restoreFlg = true; break;
					}
						if (restoreFlg) {
							PrideRia.Sys.Log("filename3:" + pair.Key);
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					Action<string> error = (ng_) => {
						bool restoreFlg = false;
						if (pair.Value.d == 0 || pair.Value.d == 6 || pair.Value.d == 7) {
							restoreFlg = true;
						}
						if (restoreFlg) {
							PrideRia.Sys.Log("filename4:" + pair.Key);
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					DataManager.fileAccess(_instance._dirctoryPath, dirList, pair.Key, success, error, false, md5);
					if (waitCount >= 200) {
						waitCount = 0;
						yield return 0;
					} else {
						waitCount++;
					}
				}
			}
			// The totals are written only after the whole scan, so callback_ sees their final
			// values.
			_instance._downloadCount = (uint)_downloadFileList.Count();
			_instance._downloadSize = size;

			callback_();
			yield return 0;
		}


		/// <summary>
		/// 復旧モードファイルリスト作成
		/// </summary>
		/// <param name="callback_"> コールバック </param>
		public static void recoveryFileListCreate(Action callback_)
		{
			// Starts the lighter recovery scan only when no threaded request is pending.
			if (_instance._status == status._kNon)
				_instance.StartCoroutine(_instance.RecoveryFileListCreateAsync(callback_));
		}

		/// <summary>
		/// Lighter recovery: it queues present files whose length differs from b and missing files
		/// under the d rules of full recovery. Example: an entry with b 1000 whose file is 998
		/// bytes is queued, and 1000 is added to size; a file of exactly 1000 bytes is left alone.
		/// </summary>
		private IEnumerator RecoveryFileListCreateAsync(Action callback_)
		{
			_instance._downloadCount = 0;
			_instance._downloadSize = 0;
			_instance._status = status._kNon;
			_instance._callback = callback_;
			_instance._aBin = null;
			uint size = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			if (DataManager.requiredInfoData != null && DataManager.requiredInfoData.public_id != 0) {
				int waitCount = 0;
				foreach (var pair in _instance._resourceListJsonData.j) {
					// Entries with c 1 or 2 are not checked here. DataOutput writes those
					// decrypted, under a path with a suffix.
					if (pair.Value.c == 1 || pair.Value.c == 2) {
						continue;
					}

					string[] path = pair.Value.a.Split('/');
					bool md5 = (pair.Value.c == 4) ? false : true;
					List<string> dirList = new List<string>(path);
					Action<string> success = (success_) => {
						bool restoreFlg = false;
						// The length of the file at the path that fileAccess reported is compared
						// with the entry's b; any difference queues the file.
						var fi = new System.IO.FileInfo(success_);
						if (fi.Length != pair.Value.b) {
							PrideRia.Sys.Log("path:" + success_);
							PrideRia.Sys.Log("length:" + fi.Length);
							PrideRia.Sys.Log("size:" + pair.Value.b);
							restoreFlg = true;
						}
						if (restoreFlg) {
							PrideRia.Sys.Log("filename:" + pair.Key);
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					// The missing-file rules are the same as in full recovery with a saved player.
					Action<string> error = (ng_) => {
						bool restoreFlg = false;
						if (pair.Value.d == 0) {
							restoreFlg = true;
						} else if (pair.Value.d == 6) {
							if (DataManager.isHomeStoryVoiceDownload(pair.Value)) {
								restoreFlg = true;
							}
						} else if (pair.Value.d == 7) {
							if (DataManager.isIngameVoiceDownload(pair.Value)) {
								restoreFlg = true;
							}
						}
						if (restoreFlg) {
							PrideRia.Sys.Log("filename2:" + pair.Key); 
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					DataManager.fileAccess(_instance._dirctoryPath, dirList, pair.Key, success, error, false, md5);
					if (waitCount >= 200) {
						waitCount = 0;
						yield return 0;
					} else {
						waitCount++;
					}
				}
			} else {
				// Without a saved player, entries whose e is 0 are skipped first, then entries
				// with c 1 or 2.
				int waitCount = 0;
				foreach (var pair in _instance._resourceListJsonData.j) {
					//開発チェック用
					if (pair.Value.e == 0) {
						continue;
					}

					if (pair.Value.c == 1 || pair.Value.c == 2) {
						continue;
					}

					string[] path = pair.Value.a.Split('/');
					bool md5 = (pair.Value.c == 4) ? false : true;
					List<string> dirList = new List<string>(path);
					Action<string> success = (success_) => {
						bool restoreFlg = false;
						var fi = new System.IO.FileInfo(success_);
						if (fi.Length != pair.Value.b) {
							restoreFlg = true;
						}
						if (restoreFlg) {
							PrideRia.Sys.Log("filename3:" + pair.Key);
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					Action<string> error = (ng_) => {
						bool restoreFlg = false;
						// Any missing file with d 0, 6 or 7 is queued here, without calling the
						// voice checks.
						if (pair.Value.d == 0 || pair.Value.d == 6 || pair.Value.d == 7){
							restoreFlg = true;
						} else if (pair.Value.d == 6) {
							if (DataManager.isHomeStoryVoiceDownload(pair.Value)) {
								restoreFlg = true;
							}
						} else if (pair.Value.d == 7) {
							if (DataManager.isIngameVoiceDownload(pair.Value)) {
								restoreFlg = true;
							}
						}
						if (restoreFlg) {
							PrideRia.Sys.Log("filename4:" + pair.Key);
							_instance._downloadFileList.Add(pair.Key);
							size += pair.Value.b;
						}
					};
					DataManager.fileAccess(_instance._dirctoryPath, dirList, pair.Key, success, error, false, md5);
					if (waitCount >= 200) {
						waitCount = 0;
						yield return 0;
					} else {
						waitCount++;
					}
				}
			}
			_instance._downloadCount = (uint)_downloadFileList.Count();
			_instance._downloadSize = size;

			callback_();
			yield return 0;
		}

		/// <summary>
		/// 必須データ用リスト作成
		/// </summary>
		/// <param name="callback_"> コールバック </param>
		public static void requiredFileListCreate(Action callback_)
		{
			// Hands required-list building to the worker thread: ThreadAction polls for
			// _kCreateRequiredFileName, runs RequiredFileListCreate, sets the totals and calls
			// callback_ on that thread. A call made while another request is pending is ignored.
			if (_instance._status == status._kNon) {
				_instance._downloadCount = 0;
				_instance._downloadSize = 0;
				_instance._status = status._kCreateRequiredFileName;
				_instance._callback = callback_;
				_instance._aBin = null;
			}
		}

		/// <summary>
		/// Starts Download on the singleton. _downloadFileList must already hold the names, built
		/// by one of the list builders, and each name must be a key in the list that required_
		/// selects.
		/// </summary>
		public static void download(Action success_, Action<ErrorObject> failed_, Action<uint> once_, Action<UnityEngine.WWW, uint> onceWaiting_ = null, bool required_ = false, Action<Action> requiredFailed_ = null, bool eachTimeDelete_ = false)
		{
			_instance.StartCoroutine(_instance.Download(success_, failed_, once_, onceWaiting_,required_,requiredFailed_,eachTimeDelete_));
		}

		/// <summary>
		/// メインストーリーシナリオデータを取得
		/// </summary>
		/// <param name="chapter_"> チャプタ </param>
		/// <param name="episode_"> エピソード </param>
		/// <returns> シナリオデータ </returns>
		public static byte[] mainStoryScript(ushort chapter_, byte episode_)
		{
			return null;
		}

		/// <summary>
		/// ラブストーリーシナリオデータを取得
		/// </summary>
		/// <param name="chapter_"> チャプタ </param>
		/// <param name="episode_"> エピソード </param>
		/// <returns> シナリオデータ </returns>
		public static byte[] loveStoryScript(ushort chapter_, byte episode_)
		{
			return null;
		}

		/// <summary>
		/// アセットをロードする
		/// </summary>
		/// <param name="fileName_"> ファイル名 </param>
		/// <returns> オブジェクト </returns>
		public static UnityEngine.Object load(string fileName_)
		{
			// Tries the item-bundle route first. If that yields nothing, it falls back to
			// Resources.Load on the same path.
			UnityEngine.Object ret = AsbCheckLoad(fileName_);
			if(ret == null) {
				ret = UnityEngine.Resources.Load(fileName_);
			}
			return ret;
		}

		/// <summary>
		/// アセットをロードする
		/// </summary>
		/// <typeparam name="T"> キャスト型 </typeparam>
		/// <param name="path"> パス </param>
		/// <returns> オブジェクト </returns>
		public static T load<T>(string path) where T : UnityEngine.Object
		{
			// The as T cast turns an object of another type from the bundle into null, and that
			// also sends the call to the Resources fallback.
			T ret = AsbCheckLoad(path) as T;
			if (ret == null) {
				ret = UnityEngine.Resources.Load<T>(path);
			}
			return ret;
		}

		/// <summary>
		/// Only names containing "Item0" after index 0 and an "Item01_" or "Item02_" are routed to a
		/// bundle. Of the "Item01_" and "Item02_" positions, the larger index is used. Characters
		/// 4–5 of that suffix are removed to form the bundle name; for example, "Item01_x" becomes
		/// "Item_x.ab".
		/// </summary>
		private static UnityEngine.Object AsbCheckLoad(string path_)
		{
			// IndexOf > 0 demands that the marker is found after the first character, so a path
			// that begins with "Item0" is not routed to a bundle.
			if(path_.IndexOf("Item0") > 0 && (path_.IndexOf("Item01_") > 0 || path_.IndexOf("Item02_") > 0)) {
				// When only one marker is present, the other's IndexOf is -1, so the comparison
				// picks the one that was found. For "x/Item02_b", Item01_ gives -1 < 2, so str is
				// "Item02_b" and the bundle name is "Item_b.ab".
				string str = path_.Substring((path_.IndexOf("Item01_") < path_.IndexOf("Item02_"))?path_.IndexOf("Item02_"):path_.IndexOf("Item01_"));
				// The bundle name drops the two digits, but the full suffix, marker included, is
				// passed unchanged as the asset name inside the bundle.
				return CreateFromFileLoad(str.Remove(4, 2) + ".ab", str);
			}
			return null;
		}

		/// <summary>
		/// キャッシュに存在するか
		/// </summary>
		/// <param name="fileName_">ファイル名</param>
		/// <returns></returns>
		public static bool isCache(string fileName_) {
			// Applies the same name mapping as load2 and checks only _binCache; it looks at
			// neither the stage cache nor the disk.
			string reName = fileName_;
			//衣装アセットバンドル名
			if (Regex.IsMatch(fileName_, @"^Chr010_\d\d\d_\d\d\d")) {
				// Costume names share a bundle per group: Chr010_123_456 becomes
				// Chr01x_123_456.ab. Replace acts on every occurrence, but the pattern is anchored
				// at the start.
				reName = fileName_.Replace("Chr010_", "Chr01x_") + ".ab";
			}else if (Regex.IsMatch(fileName_, @"^Chr020_\d\d\d_\d\d\d")) {
				reName = fileName_.Replace("Chr020_", "Chr02x_") + ".ab";
			}else if (Regex.IsMatch(fileName_, @"^Chr030_\d\d\d_\d\d\d")) {
				reName = fileName_.Replace("Chr030_", "Chr03x_") + ".ab";
			}else{
				reName = fileName_ + ".ab";
			}
			return _instance._binCache.ContainsKey(reName);
		}

		/// <summary>
		/// アセットをロードする
		/// </summary>
		/// <param name="fileName_"> ファイル名 </param>
		/// <returns> アセットバンドル </returns>
		public static UnityEngine.AssetBundle load2(string fileName_)
		{
			// Synchronous bundle load into _binCache. c 3, 6 and 8 are read from disk and decoded
			// here; c 7 and 9 can only be returned if already cached. It returns null when the
			// name is not listed, the file is missing, or c is another value.
			UnityEngine.AssetBundle ret = null;
			
			string reName = fileName_;
			//衣装アセットバンドル名
			if (Regex.IsMatch(fileName_, @"^Chr010_\d\d\d_\d\d\d")) {
				reName = fileName_.Replace("Chr010_", "Chr01x_") + ".ab";
			} else if (Regex.IsMatch(fileName_, @"^Chr020_\d\d\d_\d\d\d")) {
				reName = fileName_.Replace("Chr020_", "Chr02x_") + ".ab";
			} else if (Regex.IsMatch(fileName_, @"^Chr030_\d\d\d_\d\d\d")) {
				reName = fileName_.Replace("Chr030_", "Chr03x_") + ".ab";
			} else {
				reName = fileName_ + ".ab";
			}

			// A name that is not in the resource list returns null without touching the disk.
			if (resourceListJsonData.j.ContainsKey(reName) == true) {
				PrideRia.Sys.Log("有り");
				var resData = resourceListJsonData.j[reName];

				// c chooses how the stored bytes are decoded before LoadFromMemory; c values
				// without a case leave ret null.
				switch (resData.c) {
					case 3:
						// pathCreate calls the lambda synchronously with the full path, so ret is
						// set before load2 returns. pathCreate also creates any missing
						// directories, even though this is only a read.
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								byte[] aTmp = null;
								if (_instance._binCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ret = _instance._binCache[reName];
								} else {
									// A missing file sets lostFileCheck to 1 and saves it through
									// requiredInfoUpdate. The next DownloadFileListCreateCoroutine
									// then takes its lost-file branch.
									if (ES2.Exists(path_) == true) {
										byte[] aES = ES2.LoadRaw(path_);
										var ic = new iChuCryptogram();
										// c 3 goes through decryptBin with true, then through
										// assetBundleDecryption, which rewrites the start of the
										// array before LoadFromMemory.
										aTmp = ic.decryptBin(aES, true);
										aTmp = assetBundleDecryption(aTmp);
										ret = UnityEngine.AssetBundle.LoadFromMemory(aTmp);
										_instance._binCache[reName] = ret; 
									} else {
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
									}
								}
							});
						break;
					// c 6 falls through into c 8's body. Inside it, only c 8 bytes pass through
					// decryptBin (with false); c 6 bytes go straight to assetBundleDecryption.
					case 6:
						//asb暗号化無し
					case 8:
						//asb 暗号化版
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								byte[] aTmp = null;
								if (_instance._binCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("無圧縮：キャッシュ有り");
									ret = _instance._binCache[reName];
								} else {
									if (ES2.Exists(path_) == true) {
										//asb 暗号化版（asbをいじる前に暗号化のため、復号をする必要あり）
										if (resData.c == 8) {
											var ic = new iChuCryptogram();
											aTmp = ic.decryptBin(ES2.LoadRaw(path_), false);
										} else {
											//asb暗号化無し
											aTmp = ES2.LoadRaw(path_);
										}
										aTmp = assetBundleDecryption(aTmp);
										ret = UnityEngine.AssetBundle.LoadFromMemory(aTmp);
										_instance._binCache[reName] = ret;
									} else {
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
									}
								}
							});
						break;
					// c 7 and 9 bundles are built by AsyncLoad with LoadFromMemoryAsync. Here a
					// cache miss only raises the assert and returns null.
					case 7:
					case 9:
						//アセットバンドル圧縮 暗号化版
						if (_instance._binCache.ContainsKey(reName) == true) {
							PrideRia.Sys.Log("キャッシュ有り");
							ret = _instance._binCache[reName];
						} else {
							PrideRia.Sys.Assert(false, "Asset Bundle read error");
						}
						break;
				}
			} else {
				PrideRia.Sys.Log("無し");
			}

			return ret;
		}

		/// <summary>
		/// フォント読み込み
		/// </summary>
		/// <returns></returns>
		public static UnityEngine.AssetBundle loadFont()
		{
			// Reads Font.ab from the required list, not the resource list, and caches it in
			// _requiredCache. Only c 106 is handled, and its bytes skip decryptBin and pass only
			// through assetBundleDecryption.
			UnityEngine.AssetBundle ret = null;

			string reName = "Font.ab";

			if (requiredListJsonData.j.ContainsKey(reName) == true) {
				PrideRia.Sys.Log("有り");
				ResourceListInfo resData = requiredListJsonData.j[reName];
				switch (resData.c) {
					case 106:
						//asb暗号化無を暗号化
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								byte[] aTmp = null;
								if (_instance._requiredCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("無圧縮必須フォント：キャッシュ有り");
									ret = _instance._requiredCache[reName];
								} else {
									// A missing font file only yields null here; unlike load2, it
									// does not set lostFileCheck.
									if (ES2.Exists(path_) == true) {
										aTmp = ES2.LoadRaw(path_);
										// If patching or loading throws a SystemException, the
										// stored file is deleted and null is returned. The next
										// RequiredFileListCreate then finds it missing and queues
										// it when its d is 0.
										try {
											aTmp = assetBundleDecryption(aTmp);
											ret = UnityEngine.AssetBundle.LoadFromMemory(aTmp);
											_instance._requiredCache[reName] = ret;
										} catch (SystemException) {
											//読み込めないファイルは削除
											ES2.Delete(path_);
											ret = null;
										}
									}
								}
							});
						break;
				}
			} else {
				PrideRia.Sys.Log("無し");
			}

			return ret;
		}

		/// <summary>
		/// 非同期で指定したアセットバンドルを読み込む (ステージコントロール)
		/// </summary>
		/// <param name="spriteName_"> アセットバンドル名 </param>
		/// <param name="callback"> コールバック </param>
		public static void loadStageDataAsync(string spriteName_, Action<UnityEngine.AssetBundle> callback)
		{
			// Runs on the singleton, so the load keeps going after the caller's object is gone;
			// the result arrives only through callback.
			_instance.StartCoroutine(_instance.StageDataAsyncLoad(spriteName_, callback));
		}

		/// <summary>
		/// Loads a stage bundle into _stageDataCache and passes it to callback. _readReserve
		/// serialises loads of the same name: the first caller reserves it, and later callers poll
		/// each frame until the reservation is removed, then find the bundle in the cache.
		/// </summary>
		private IEnumerator StageDataAsyncLoad(string spriteName_, Action<UnityEngine.AssetBundle> callback)
		{
			UnityEngine.AssetBundle ab = null;

			bool asyncFlg = false;
			string reName = spriteName_ + ".ab";
			// The reservation step is skipped entirely when the bundle is already cached.
			if (!_instance._stageDataCache.ContainsKey(reName)) {
				if (_readReserve.ContainsKey(reName)) {
					// A caller that waited does not take the reservation itself once the wait
					// ends.
					while (_readReserve.ContainsKey(reName)) {
						PrideRia.Sys.Log("読み込み待ち");
						yield return 0;
					}
				} else {
					//読み込み予約
					_readReserve[reName] = 1;
				}
			}

			// aTmp is set by any read from disk, but only the c 7/9 path also sets asyncFlg, so
			// only that path reaches LoadFromMemoryAsync below.
			byte[] aTmp = null;
			if (resourceListJsonData.j.ContainsKey(reName) == true) {

				PrideRia.Sys.Log("有り");
				ResourceListInfo resData = resourceListJsonData.j[reName];
				switch (resData.c) {
					case 3:
						//asb zip暗号化
						PrideRia.Sys.Log("zipアセットバンドル");
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								if (_instance._stageDataCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ab = _instance._stageDataCache[reName];
								} else {
									if (ES2.Exists(path_) == true) {
										aTmp = ES2.LoadRaw(path_);
										var ic = new iChuCryptogram();
										byte[] decData = ic.decryptBin(aTmp, true);
										decData = assetBundleDecryption(decData);
										ab = UnityEngine.AssetBundle.LoadFromMemory(decData);
										_instance._stageDataCache[reName] = ab;
									} else {
										PrideRia.Sys.Log("ファイル欠損");
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
									}
								}
							});
						break;
					case 6:
						//asb暗号化無し
					case 8:
						//asb暗号化版
						PrideRia.Sys.Log("無圧縮アセットバンドル");
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								if (_instance._stageDataCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ab = _instance._stageDataCache[reName];
								} else {
									if (ES2.Exists(path_) == true) {
										//asb暗号化版（asbをいじる前に暗号化のため、復号をする必要あり）
										if (resData.c == 8) {
											var ic = new iChuCryptogram();
											aTmp = ic.decryptBin(ES2.LoadRaw(path_), false);
										} else {
											//asb暗号化無し
											aTmp = ES2.LoadRaw(path_);
										}
										aTmp = assetBundleDecryption(aTmp);
										ab = UnityEngine.AssetBundle.LoadFromMemory(aTmp);
										_instance._stageDataCache[reName] = ab;
									} else {
										PrideRia.Sys.Log("ファイル欠損");
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
									}
								}
							});
						break;
					// For c 7 and 9, the bytes are decoded here but the bundle is created
					// asynchronously below, not inside the lambda.
					case 7:
					case 9:
						//asbバンドル圧縮 暗号化版
						PrideRia.Sys.Log("圧縮アセットバンドル:" + reName);
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								if (_instance._stageDataCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ab = _instance._stageDataCache[reName];
								} else {
									PrideRia.Sys.Log("メモリ展開開始");
									if (ES2.Exists(path_) == true) {
										//asb暗号化版（asbをいじる前に暗号化のため、復号をする必要あり）
										if (resData.c == 9) {
											var ic = new iChuCryptogram();
											aTmp = ic.decryptBin(ES2.LoadRaw(path_), false);
										} else {
											//asb暗号化無し
											aTmp = ES2.LoadRaw(path_);
										}
										aTmp = assetBundleDecryption(aTmp);

										asyncFlg = true;
									} else {
										PrideRia.Sys.Log("ファイル欠損");
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
										// On a missing file the reservation is dropped at once, so
										// waiting coroutines stop polling; callback still receives
										// null below.
										if (_readReserve.ContainsKey(reName)) {
											_readReserve.Remove(reName);
										}
									}
								}
							});
						break;
				}

				// The coroutine yields on the create request and then one more frame, and only
				// after that removes the reservation and caches the bundle.
				if (aTmp != null) {
					if (asyncFlg) {
						AssetBundleCreateRequest aAssetBundleCreableRequest = UnityEngine.AssetBundle.LoadFromMemoryAsync(aTmp);
						long startTime = TimeManager.virtualNowTime();
						yield return aAssetBundleCreableRequest;
						yield return 0;
						_readReserve.Remove(reName);
						ab = aAssetBundleCreableRequest.assetBundle;
						_instance._stageDataCache[reName] = ab;
						yield return 0;
					}
				}
				// This runs on every path that reaches it, including cache hits where no
				// reservation was made; Remove on an absent key does nothing.
				_readReserve.Remove(reName);
				//コールバック
				callback(ab);

			} else {
				// A name not in the resource list raises the assert and returns without calling
				// callback.
				PrideRia.Sys.Assert(false, "Assetバンドルに存在しないファイルです。");
			}

			yield return 0;
		}

		/// <summary>
		/// フォントのアセットバンドルを読み込む
		/// </summary>
		/// <returns> アセットバンドル </returns>
		public static UnityEngine.AssetBundle load()
		{
			// Same steps as loadFont: Font.ab from the required list, c 106 only, cached in
			// _requiredCache, and the stored file deleted if loading throws.
			UnityEngine.AssetBundle ret = null;

			string reName = "Font.ab";

			if (requiredListJsonData.j.ContainsKey(reName) == true) {
				PrideRia.Sys.Log("有り");
				ResourceListInfo resData = requiredListJsonData.j[reName];
				switch (resData.c) {
					case 106:
						//asb暗号化無を暗号化
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								byte[] aTmp = null;
								if (_instance._requiredCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("無圧縮必須フォント：キャッシュ有り");
									ret = _instance._requiredCache[reName];
								} else {
									if (ES2.Exists(path_) == true) {
										aTmp = ES2.LoadRaw(path_);
										try {
											aTmp = assetBundleDecryption(aTmp);
											ret = UnityEngine.AssetBundle.LoadFromMemory(aTmp);
											_instance._requiredCache[reName] = ret;
										} catch (SystemException) {
											//読み込めないファイルは削除
											ES2.Delete(path_);
											ret = null;
										}
									}
								}
							});
						break;
				}
			} else {
				PrideRia.Sys.Log("無し");
			}

			return ret;
		}

		/// <summary>
		/// 非同期で指定したアセットバンドルを読み込む
		/// </summary>
		/// <param name="spriteName_"> アセットバンドル名 </param>
		/// <param name="callback"> コールバック </param>
		public static void loadAsync(string spriteName_, Action<UnityEngine.AssetBundle> callback)
		{
			// Runs AsyncLoad on the singleton; the bundle, or null, arrives only through callback.
			_instance.StartCoroutine(_instance.AsyncLoad(spriteName_, callback));
		}

		/// <summary>
		/// Asynchronous version of load2 for _binCache: it maps the name, waits for or takes the
		/// _readReserve slot, decodes the file according to c, and calls callback with the bundle
		/// or null. createCount rises on entry and falls after the callback, so isResourceCreate is
		/// true while such a load is running.
		/// </summary>
		private IEnumerator AsyncLoad(string spriteName_, Action<UnityEngine.AssetBundle> callback)
		{
			++createCount;
			UnityEngine.AssetBundle ab = null;
			bool asyncFlg = false;
			PrideRia.Sys.Log("fineNAme:" + spriteName_);
			string reName = spriteName_;
			if (Regex.IsMatch(spriteName_, @"^Chr010_\d\d\d_\d\d\d")) {
				reName = spriteName_.Replace("Chr010_", "Chr01x_") + ".ab";
			} else if (Regex.IsMatch(spriteName_, @"^Chr020_\d\d\d_\d\d\d")) {
				reName = spriteName_.Replace("Chr020_", "Chr02x_") + ".ab";
			} else if (Regex.IsMatch(spriteName_, @"^Chr030_\d\d\d_\d\d\d")) {
				reName = spriteName_.Replace("Chr030_", "Chr03x_") + ".ab";
			} else if (Regex.IsMatch(spriteName_, @"^Pro_010_\d\d\d")) {
				// Pro_010_ and Pro_011_ both map to Pro_01x_, so Pro_010_005 and Pro_011_005 share
				// the bundle Pro_01x_005.ab.
				reName = spriteName_.Replace("Pro_010_", "Pro_01x_") + ".ab";
			} else if (Regex.IsMatch(spriteName_, @"^Pro_011_\d\d\d")) {
				reName = spriteName_.Replace("Pro_011_", "Pro_01x_") + ".ab";
			} else {
				reName = spriteName_ + ".ab";
			}
			if (!_instance._binCache.ContainsKey(reName)) {
				if (_readReserve.ContainsKey(reName)) {
					while (_readReserve.ContainsKey(reName)) {
						PrideRia.Sys.Log("読み込み待ち");
						yield return 0;
					}
				} else {
					//読み込み予約
					_readReserve[reName] = 1;
				}
			}

			byte[] aTmp = null;
			if (resourceListJsonData.j.ContainsKey(reName) == true) {
				PrideRia.Sys.Log("有り");
				ResourceListInfo resData = resourceListJsonData.j[reName];
				switch (resData.c) {
					case 3:
						//asb zip暗号化
						PrideRia.Sys.Log("zipアセットバンドル");
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								if (_instance._binCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ab = _instance._binCache[reName];
								} else {
									if (ES2.Exists(path_) == true) {
										aTmp = ES2.LoadRaw(path_);
										var ic = new iChuCryptogram();
										byte[] decData = ic.decryptBin(aTmp, true);
										decData = assetBundleDecryption(decData);
										ab = UnityEngine.AssetBundle.LoadFromMemory(decData);
										_instance._binCache[reName] = ab;
									} else {
										PrideRia.Sys.Log("ファイル欠損");
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
									}
								}
							}, true);
						break;
					case 6:
						//asb暗号化無し
					case 8:
						//asb暗号化版
						PrideRia.Sys.Log("無圧縮アセットバンドル");
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								if (_instance._binCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ab = _instance._binCache[reName];
								} else {
									if (ES2.Exists(path_) == true) {
										//asb暗号化版（asbをいじる前に暗号化のため、復号をする必要あり）
										if (resData.c == 8) {
											var ic = new iChuCryptogram();
											aTmp = ic.decryptBin(ES2.LoadRaw(path_), false);
										} else {
											//asb暗号化無し
											aTmp = ES2.LoadRaw(path_);
										}
										aTmp = assetBundleDecryption(aTmp);
										ab = UnityEngine.AssetBundle.LoadFromMemory(aTmp);
										_instance._binCache[reName] = ab;
									} else {
										PrideRia.Sys.Log("ファイル欠損");
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
									}
								}
							}, true);
						break;
					case 7:
					case 9:
						//asbバンドル圧縮 暗号化版
						PrideRia.Sys.Log("圧縮アセットバンドル");
						_instance.pathCreate(
							_instance._dirctoryPath,
							new List<string>(resData.a.Split('/')),
							reName,
							path_ =>
							{
								if (_instance._binCache.ContainsKey(reName) == true) {
									PrideRia.Sys.Log("キャッシュ有り");
									ab = _instance._binCache[reName];
								} else {
									PrideRia.Sys.Log("メモリ展開開始");
									if (ES2.Exists(path_) == true) {
										//asb暗号化版（asbをいじる前に暗号化のため、復号をする必要あり）
										if (resData.c == 9) {
											var ic = new iChuCryptogram();
											aTmp = ic.decryptBin(ES2.LoadRaw(path_), false);
										} else {
											//asb暗号化無し
											aTmp = ES2.LoadRaw(path_);
										}
										aTmp = assetBundleDecryption(aTmp);

										asyncFlg = true;
									} else {
										PrideRia.Sys.Log("ファイル欠損");
										DataManager.requiredInfoData.lostFileCheck = 1;
										DataManager.requiredInfoUpdate();
										if (_readReserve.ContainsKey(reName)) {
											_readReserve.Remove(reName);
										}
									}
								}
							}, true);
						break;
				}

				if (aTmp != null) {
					if (asyncFlg) {
						AssetBundleCreateRequest aAssetBundleCreableRequest = UnityEngine.AssetBundle.LoadFromMemoryAsync(aTmp);
						long startTime = TimeManager.virtualNowTime();
						yield return aAssetBundleCreableRequest;
						yield return 0;
						_readReserve.Remove(reName);
						ab = aAssetBundleCreableRequest.assetBundle;
						_instance._binCache[reName] = ab;
						yield return 0;
					}
				}
				//コールバック
				callback(ab);
				// The guard keeps createCount from going below 0; cacheClear also sets it back to
				// 0.
				if (createCount > 0) {
					--createCount;
				}
			} else {
				PrideRia.Sys.Assert(false, "Assetバンドルに存在しないファイルです。");
			}

			yield return 0;
		}

		/// <summary>
		/// Walks _downloadFileList in order. Each name is either deleted locally (d 2, 3 or 4 when
		/// eachTimeDelete_ is set, or d 255), or fetched through NetworkManager.resourceDownLoad
		/// and written with DataOutput. A failed download, or one of the wrong length, opens an
		/// error prompt and repeats the same file until it succeeds, and success_ runs once after
		/// the whole list.
		/// </summary>
		private IEnumerator Download(Action success_, Action<ErrorObject> failed_, Action<uint> once_, Action<UnityEngine.WWW, uint> onceWaiting_ = null, bool required_ = false, Action<Action> requiredFailed_ = null, bool eachTimeDelete_ = false)
		{
			byte[] resultBin = null;
			bool errFlg = false;
			bool dlLoop = false;
			// required_ selects which JSON the names are looked up in; a name that is not a key
			// there makes j[fileName] throw KeyNotFoundException.
			ResourceListJsonData dlResourceListJsonData = (required_) ? _requiredListJsonData : _resourceListJsonData;
			for (int i = 0; i < _instance._downloadFileList.Count; ++i) {
				_instance._fileName = _instance._downloadFileList[i];
				string fileName = _instance._downloadFileList[i];
				uint fileSize = dlResourceListJsonData.j[fileName].b;
				string path = string.Empty;
				// The remote path is the entry's a joined to the plain file name: a "snd/v" and
				// name "V.acb" give "snd/v/V.acb". The local path is built separately, with
				// hashing, by pathCreate.
				path += dlResourceListJsonData.j[fileName].a;
				path += "/";
				path += fileName;

				//修復フラグを見て削除
				if (eachTimeDelete_) {
					// With eachTimeDelete_, entries with d 2, 3 or 4 are only deleted, never
					// downloaded, and once_ reports their b only when a file was actually removed.
					if (dlResourceListJsonData.j[fileName].d == 2 || dlResourceListJsonData.j[fileName].d == 3 || dlResourceListJsonData.j[fileName].d == 4) {
						// Here the hashing flag depends on d, not on c: d 3 and 4 use the plain
						// file name.
						bool md5 = (dlResourceListJsonData.j[fileName].d == 3 || dlResourceListJsonData.j[fileName].d == 4) ? false : true;
						Action<string> chackCallBack = (path_) => {
							if (File.Exists(path_)) {
								File.Delete(path_);
								once_(dlResourceListJsonData.j[fileName].b);
							}
						};
						pathCreate(
							_dirctoryPath,
							new List<string>(dlResourceListJsonData.j[fileName].a.Split('/')),
							fileName,
							chackCallBack,
							md5);
						yield return 0;
						continue;
					}
				}
				// d 255 entries are deleted rather than downloaded, whatever eachTimeDelete_ is.
				if (dlResourceListJsonData.j[fileName].d == 255) {
					bool md5 = (dlResourceListJsonData.j[fileName].c == 4) ? false : true;
					Action<string> chackCallBack = (path_) =>
					{
						if (File.Exists(path_)) {
							PrideRia.Sys.Log("##########2delete:" + path_);
							File.Delete(path_);
							once_(dlResourceListJsonData.j[fileName].b);
						}
					};
					pathCreate(
						_dirctoryPath,
						new List<string>(dlResourceListJsonData.j[fileName].a.Split('/')),
						fileName,
						chackCallBack,
						md5);
					yield return 0;
					continue;
				}
				// Only the retry actions of the error prompts set dlLoop, so a successful pass
				// leaves it false and the loop moves on to the next file.
				do {
					errFlg = false;
					dlLoop = false;

					Action<byte[]> success = (bin_) => {
						resultBin = bin_;
						// A response whose length differs from the entry's b counts as a failure;
						// once_ fires only on an exact match, so progress advances by whole files.
						if (bin_.Length == fileSize) {
							once_(fileSize);
							System.GC.Collect();
						} else {
							System.GC.Collect();
							NetworkManager.end();
							errFlg = true;
						}
					};
					Action<ErrorObject> error = (e_) =>
					{
						System.GC.Collect();
						NetworkManager.end();
						errFlg = true;
					};

					Action<UnityEngine.WWW> once = (www_) => {
						if (onceWaiting_ != null) {
							onceWaiting_(www_, fileSize);
						}
					};
					// The callbacks fire during the transfer. This coroutine learns the outcome
					// only through errFlg and resultBin once the wait below ends.
					NetworkManager.resourceDownLoad(path,success,error,once);

					// Polls every frame until NetworkManager reports that no transfer is active.
					while (NetworkManager.isNetworkActive()) {
						yield return 0;
					}
					//ファイル作成
					if (!(errFlg)) {
						// resultBin is cleared after writing, so the buffer can be collected
						// before the next file is fetched.
						DataOutput(fileName, dlResourceListJsonData.j[fileName], resultBin);
						resultBin = null;
					} else {
						//エラーウィンドウ表示
						bool wait = true;
						// For required downloads, requiredFailed_ must not be null, and it must
						// eventually call the retry action it receives, or the wait below never
						// ends. Other downloads show error 504, and its action retries the file.
						if (required_) {
							//必須ダウンロードはここに
							Action connectRetry = () => {
								//コネクト画面に行ったように見せる
								LoadingCtlManager.connectingDraw(true);
								//ローディング画面
								LoadingCtlManager.startUpDraw(true);
								//再度ダウンロード
								dlLoop = true;
								wait = false;
							};
							requiredFailed_(connectRetry);
						} else {
							ErrorObject eo = new ErrorObject(504);
							Action errorAction = () =>
							{
								dlLoop = true;
								wait = false;
							};
							ErrorManager.openErrorWindow(eo, errorAction);
						}
						//通信リトライ待ち
						while (wait) {
							yield return 0;
						}
					}
				} while (dlLoop);
			}
			// There is no early exit from the loop above, so success_ means every listed file was
			// handled.
			success_();
			yield return 0;
		}

		/// <summary>
		/// These three writers wait one frame before saving. A file written through them is not
		/// present until the next frame, and DataOutput starts them without waiting for them.
		/// </summary>
		private IEnumerator fileOutput(byte[] bin_, string path_)
		{
			yield return 0;
			ES2.Save(bin_, path_);
			PrideRia.Sys.Log("書き出し完了:" + path_);
		}

		private IEnumerator fileOutputRaw(byte[] bin_, string path_)
		{
			yield return 0;
			ES2.SaveRaw(bin_, path_);
			PrideRia.Sys.Log("書き出し完了:" + path_);
		}

		private IEnumerator fileOutputStr(string bin_, string path_)
		{
			yield return 0;
			ES2.Save(bin_, path_);
			PrideRia.Sys.Log("書き出し完了:" + path_);
		}
		
		/// <summary>
		/// Stores a downloaded file according to c. 1 and 2 are decrypted and written a frame later
		/// under the hashed path plus kEasySave2Setting. 3, 6–9 and 106 are saved raw right away. 4
		/// and 104 are saved raw under the plain name, and 5 through a FileStream. 105 and any
		/// other value are not written.
		/// </summary>
		private void DataOutput(string fileName_, ResourceListInfo data_, byte[] bin_)
		{
			PrideRia.Sys.Log("fileName_:" + fileName_);
			switch (data_.c) {
				case 1:
					//master暗号化
					if (fileName_ == ConstManager.kStringDataList) {
						// For the string data list, the decryptBin output is saved raw and
						// updateDataLoad is cleared. Other c 1 files go through decryptStr and are
						// saved as a string.
						this.pathCreate(
							this._dirctoryPath,
							new List<string>(data_.a.Split('/')),
							fileName_,
							path_ =>
							{
								//文言のbinが新しくなったことを確認するため復号化する
								var ic = new iChuCryptogram();
								byte[] decData = ic.decryptBin(bin_,true);
								StartCoroutine(fileOutputRaw(decData, path_ + ConstManager.kEasySave2Setting));
								// The flag is cleared when the write is scheduled, one frame
								// before fileOutputRaw actually writes the file.
								StringIchuManager.updateDataLoad = false;
							});
					} else {
						this.pathCreate(
							this._dirctoryPath,
							new List<string>(data_.a.Split('/')),
							fileName_,
							path_ =>
							{
								var ic = new iChuCryptogram();
								var fileData = ic.decryptStr(bin_);
								StartCoroutine(fileOutputStr(fileData, path_ + ConstManager.kEasySave2Setting));
							});
					}
					break;
				case 2:
					//SoundList
					this.pathCreate(
						this._dirctoryPath,
						new List<string>(data_.a.Split('/')),
						fileName_,
						path_ =>
						{
							var ic = new iChuCryptogram();
							byte[] decBin = ic.decryptBin(bin_, true);
							StartCoroutine(fileOutputRaw(decBin, path_ + ConstManager.kEasySave2Setting));
						});
					break;
				//暗号化禁止ファイル
				case 3:
				case 6:
				case 7:
				case 8:
				case 9:
				case 106:
					this.pathCreate(
						this._dirctoryPath,
						new List<string>(data_.a.Split('/')),
						fileName_,
						path_ =>
						{
							ES2.SaveRaw(bin_, path_);
						});
					break;
				//暗号化ファイル
				case 4:
				// pathCreate gets false, so these files keep their plain names on disk. This
				// matches the md5 = false that the list scans use for c 4 and
				// RequiredFileListCreate uses for c 104.
				case 104:
					this.pathCreate(
						this._dirctoryPath,
						new List<string>(data_.a.Split('/')),
						fileName_,
						path_ =>
						{
							ES2.SaveRaw(bin_, path_);
						}, false);
					break;
				//音源データ
				case 5:
					this.pathCreate(
						this._dirctoryPath,
						new List<string>(data_.a.Split('/')),
						fileName_,
						path_ =>
						{
							// FileMode.Create truncates an existing file, so a new download fully
							// replaces the old one.
							FileStream aFileStream = new System.IO.FileStream(path_, FileMode.Create);
							BinaryWriter aWriteer = new BinaryWriter(aFileStream);
							aWriteer.Write(bin_);
							aWriteer.Flush();
							aWriteer.Close();
							aFileStream.Close();
						});
					break;
				case 105:
					break;
			}
		}

		/// <summary>
		/// Builds the on-disk path under path_. Each directory segment goes through Util.cnvMd5
		/// unless it is the literal "0", missing directories are created along the way, and the
		/// file name is converted unless fileNameMd5_ is false. Example: "/d", segments ["0","snd"]
		/// and "a.acb" give "/d/0/" + cnvMd5("snd") + "/" + cnvMd5("a.acb"). callback_ receives the
		/// path synchronously.
		/// </summary>
		public void pathCreate(string path_, List<string> directory_, string fileName_, Action<string> callback_, bool fileNameMd5_ = true)
		{
			PrideRia.Sys.Assert(directory_.Count > 0, "not directory");
			StringBuilder tmp = StringBuildManager.GetBuild();
			tmp.Append(path_);
			for (int i = 0; i < directory_.Count; ++i) {
				tmp.Append("/").Append((directory_[i]).Equals("0") ? directory_[i] : Util.cnvMd5(directory_[i]));
				// Directories are created even when the caller only reads or checks a file, as
				// load2 and ResourceFileCheck do.
				if (!Directory.Exists(tmp.ToString())) {
					Directory.CreateDirectory(tmp.ToString());
				}
			}
			tmp.Append("/");
			if (fileNameMd5_) {
				tmp.Append(Util.cnvMd5(fileName_));
			} else {
				tmp.Append(fileName_);
			}
			callback_(tmp.ToString());
		}

		/// <summary>
		/// ＲＥＳＯＵＲＣＥファイルが存在
		/// </summary>
		/// <param name="fileName_"></param>
		/// <param name="errorDelete_"></param>
		/// <param name="fileNameMd5_"></param>
		/// <returns></returns>
		private static bool FileExists(string fileName_, bool errorDelete_ = false, bool fileNameMd5_ = true)
		{
			// Rebuilds the same path as pathCreate without creating directories. It returns true
			// only when the file exists and its length equals the entry's b, and false for a name
			// that is not in the resource list. With errorDelete_, a file of the wrong length is
			// deleted.
			bool ret = false;
			if (resourceListJsonData.j.ContainsKey(fileName_)) {
				ResourceListInfo resData = resourceListJsonData.j[fileName_];
				StringBuilder tmp = StringBuildManager.GetBuild();
				tmp.Append(_instance._dirctoryPath);
				List<string> directory_ = new List<string>(resData.a.Split('/'));
				for (int i = 0; i < directory_.Count; ++i) {
					tmp.Append("/").Append((directory_[i]).Equals("0") ? directory_[i] : Util.cnvMd5(directory_[i]));
				}
				tmp.Append("/");
				if (fileNameMd5_) {
					tmp.Append(Util.cnvMd5(fileName_));
				} else {
					tmp.Append(fileName_);
				}
				PrideRia.Sys.Log("checkFilePath:" + tmp);
				if (File.Exists(tmp.ToString())) {
					FileInfo aInfo = new FileInfo(tmp.ToString());
					// Refresh re-reads the file's attributes before Length is compared with b.
					aInfo.Refresh();
					if (aInfo.Length == resData.b) {
						ret = true;
					} else {
						if (errorDelete_) {
							File.Delete(tmp.ToString());
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// ＲＥＳＯＵＲＣＥファイルを削除
		/// </summary>
		/// <param name="fileName_"></param>
		/// <param name="fileNameMd5_"></param>
		public static void FileDelete(string fileName_, bool fileNameMd5_ = false)
		{
			// The default for fileNameMd5_ is false here, unlike FileExists and pathCreate, so a
			// caller deleting a file stored under a hashed name must pass true.
			if (resourceListJsonData.j.ContainsKey(fileName_)) {
				ResourceListInfo resData = resourceListJsonData.j[fileName_];
				StringBuilder tmp = StringBuildManager.GetBuild();
				tmp.Append(_instance._dirctoryPath);
				List<string> directory_ = new List<string>(resData.a.Split('/'));
				for (int i = 0; i < directory_.Count; ++i) {
					tmp.Append("/").Append((directory_[i]).Equals("0") ? directory_[i] : Util.cnvMd5(directory_[i]));
				}
				tmp.Append("/");
				if (fileNameMd5_) {
					tmp.Append(Util.cnvMd5(fileName_));
				} else {
					tmp.Append(fileName_);
				}
				PrideRia.Sys.Log("DeleteFilePath:" + tmp);
				if (File.Exists(tmp.ToString())) {
					File.Delete(tmp.ToString());
				}
			} else {
				PrideRia.Sys.Log("NotResourceList:" + fileName_);
			}
		}

		#endregion public static methods

		/// <summary>
		/// Builds the normal update list in four branches, split on whether lostFileCheck is 1 and
		/// whether the tutorial has ended. Every branch skips c 104 and 106, queues d 255 files
		/// that exist so that Download deletes them, and handles entries whose g is above
		/// revisionResource as updates. Each branch decides in its own way whether other entries
		/// are queued when present or when missing. callback_ receives the summed size.
		/// </summary>
		private IEnumerator DownloadFileListCreateCoroutine(Action<uint> callback_)
		{
			uint size = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			//既存データ作成
			int count = 0;
			// lostFileCheck is set to 1 by the loaders and checks when a file is missing. In this
			// branch, files that are missing at an unchanged revision can also be queued.
			if (DataManager.requiredInfoData.lostFileCheck == 1) {
				PrideRia.Sys.Log("Resource欠損有り");
				if (DataManager.isTutorialEnd()) {
					//本ゲーム中
					PrideRia.Sys.Log("本ゲーム");
					foreach (var pair in _instance._resourceListJsonData.j) {
						//開発チェック用
						if (pair.Value.c == 104 || pair.Value.c == 106) {
							// c 104 and 106 are skipped by every branch of this scan.
							continue;
						}
						// A d 255 file is queued only when it exists, so Download can delete it; a
						// missing one is left alone.
						if (pair.Value.d == 255)
						{
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) => {
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							};
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								ng_ =>
								{
									//失敗
								}, false, tmpMd5);
							++count;
							// count rises only on paths that probe the disk in some branches. Each
							// time it reaches _kRefreshCount (300), it resets and the coroutine
							// waits for the end of the frame.
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						} else if (pair.Value.g > DataManager.requiredInfoData.revisionResource) {
							//リソース更新フラグ
							if (pair.Value.d == 0) {
								// At a newer revision, d 0 is queued without checking the disk.
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							} else if (pair.Value.d == 6) { //home/story
								if (DataManager.isHomeStoryVoiceDownload(pair.Value)) {
									PrideRia.Sys.Log("rev [home/story]:" + pair.Key, "yellow");
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								}
							} else if (pair.Value.d == 7) { //ingame
								if (DataManager.isIngameVoiceDownload(pair.Value)) {
									PrideRia.Sys.Log("rev [ingame]:" + pair.Key, "yellow");
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								}
							} else { 
								// Other categories at a newer revision are queued only if a copy
								// already exists, so files that were never downloaded stay absent.
								string[] tmpPath = pair.Value.a.Split('/');
								bool tmpMd5 = (pair.Value.c == 4) ? false : true;
								List<string> tmpDirList = new List<string>(tmpPath);
								Action<string> success = (success_) =>
								{
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								};
								DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
									tmpDirList,
									pair.Key,
									success,
									ng_ =>
									{
										//失敗
									}, false, tmpMd5);
								++count;
								if (count == _kRefreshCount) {
									count = 0;
									yield return new WaitForEndOfFrame();
								}
							}
						} else {
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) =>
							{
							};
							// At an unchanged revision, a missing file is queued for d 0, or for d
							// 6 and 7 when the voice check allows it.
							Action<string> error = (ng_) =>
							{
								if(pair.Value.d == 0){
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								}else if(pair.Value.d == 6) {
									if (DataManager.isHomeStoryVoiceDownload(pair.Value)) {
										PrideRia.Sys.Log("um [home/story]:" + pair.Key, "yellow");
										_instance._downloadFileList.Add(pair.Key);
										size += pair.Value.b;
									}
								} else if (pair.Value.d == 7) {
									if (DataManager.isIngameVoiceDownload(pair.Value)) {
										PrideRia.Sys.Log("um [ingame]:" + pair.Key, "yellow");
										_instance._downloadFileList.Add(pair.Key);
										size += pair.Value.b;
									}
								}
								
							};
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								error, false, tmpMd5);
						}
					}
				} else {
					//チュートリアルファイルのダウンロードフィルター
					PrideRia.Sys.Log("======================");
					foreach (var pair in _instance._resourceListJsonData.j) {
						//開発チェック用
						if (pair.Value.c == 104 || pair.Value.c == 106) {
							continue;
						}
						if (pair.Value.d == 255)
						{
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) => {
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							};
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								ng_ =>
								{
									//失敗
								}, false, tmpMd5);
							++count;
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						} else {
							// During the tutorial, an entry with e 1 and a newer revision is
							// queued at once for d 0, 6 or 7, with no disk probe and no voice
							// check.
							if (pair.Value.g > DataManager.requiredInfoData.revisionResource && pair.Value.e == 1) {
								//開発用
								if (pair.Value.d == 0 || pair.Value.d == 6 ||pair.Value.d == 7) {
									PrideRia.Sys.Log("a:" + pair.Key);
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
									continue;
								}
							}
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							// A present file at a newer revision is queued when its d is not 0.
							Action<string> success = (success_) => {
								if (pair.Value.g > DataManager.requiredInfoData.revisionResource) {
									if (pair.Value.d != 0) {
										_instance._downloadFileList.Add(pair.Key);
										size += pair.Value.b;
									} else if (pair.Value.e == 1) { //開発用
										if (pair.Value.d == 6 || pair.Value.d == 7) {
											_instance._downloadFileList.Add(pair.Key);
											size += pair.Value.b;
										}
									}
								}
							};
							// A missing file is queued only when e is 1 and d is 0, 6 or 7.
							Action<string> error = (ng_) => {
								if (pair.Value.e == 1) { //開発用
									if (pair.Value.d == 0 || pair.Value.d == 6 ||pair.Value.d == 7) {
										_instance._downloadFileList.Add(pair.Key);
										size += pair.Value.b;
									}
								}
							};
							//チェック
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								error, false, tmpMd5);
							++count;
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						}
					}
				}
			} else {
				PrideRia.Sys.Log("Resource欠損無し" + _instance._resourceListJsonData.j.Count);
				// When no file is known to be lost, a missing file at an unchanged revision is
				// queued only for voice categories the player wants.
				if (DataManager.isTutorialEnd()) {
					foreach (var pair in _instance._resourceListJsonData.j) {
						//開発チェック用
						if (pair.Value.c == 104 || pair.Value.c == 106) {
							continue;
						}
						if (pair.Value.d == 255) {
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) => {
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							};
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								ng_ =>
								{
									//失敗
								}, false, tmpMd5);
							++count;
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						} else if (pair.Value.g > DataManager.requiredInfoData.revisionResource) {
							//リソース更新フラグ
							if (pair.Value.d == 0) {
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							} else if (pair.Value.d == 6) { //home/story
								if (DataManager.isHomeStoryVoiceDownload(pair.Value)) {
									PrideRia.Sys.Log("rev2 [home/story]:" + pair.Key, "yellow");
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								}
							} else if (pair.Value.d == 7) { //ingame
								if (DataManager.isIngameVoiceDownload(pair.Value)) {
									PrideRia.Sys.Log("rev2 [ingame]:" + pair.Key, "yellow");
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								}
							} else {
								string[] tmpPath = pair.Value.a.Split('/');
								bool tmpMd5 = (pair.Value.c == 4) ? false : true;
								List<string> tmpDirList = new List<string>(tmpPath);
								Action<string> success = (success_) =>
								{
									_instance._downloadFileList.Add(pair.Key);
									size += pair.Value.b;
								};
								DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
									tmpDirList,
									pair.Key,
									success,
									ng_ =>
									{
										//失敗
									}, false, tmpMd5);
								++count;
								if (count == _kRefreshCount) {
									count = 0;
									yield return new WaitForEndOfFrame();
								}
							}
						} else if (pair.Value.d == 6 || pair.Value.d == 7) {
							// Voice entries whose category the player has not chosen are skipped
							// before any disk probe.
							if (pair.Value.d == 6) {
								if (!DataManager.isHomeStoryVoiceDownload(pair.Value)) {
									continue;
								}
							} else if (pair.Value.d == 7) {
								if (!DataManager.isIngameVoiceDownload(pair.Value)) {
									continue;
								}
							}
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) =>
							{
							};
							Action<string> error = (ng_) => {
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							};
							//リビジョン更新なし
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								error, false, tmpMd5);
							++count;
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						}
					}
				} else {
					//チュートリアルファイルのダウンロードフィルター
					PrideRia.Sys.Log("=====================================================チュートリアル中");
					foreach (var pair in _instance._resourceListJsonData.j) {
						//開発チェック用
						if (pair.Value.c == 104 || pair.Value.c == 106) {
							continue;
						}
						// During the tutorial, the same shortcut as the lost-file branch queues e
						// 1 entries at a newer revision for d 0, 6 and 7 without a probe.
						if (pair.Value.g > DataManager.requiredInfoData.revisionResource && pair.Value.e == 1) {
							//開発用
							if (pair.Value.d == 0 || pair.Value.d == 6 || pair.Value.d == 7) {
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
								continue;
							}
						}
						if (pair.Value.d == 255) {
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4) ? false : true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) =>
							{
								_instance._downloadFileList.Add(pair.Key);
								size += pair.Value.b;
							};
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								ng_ =>
								{
									//失敗
								}, false, tmpMd5);
							++count;
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						} else {
							string[] tmpPath = pair.Value.a.Split('/');
							bool tmpMd5 = (pair.Value.c == 4)? false :true;
							List<string> tmpDirList = new List<string>(tmpPath);
							Action<string> success = (success_) => {
								if (pair.Value.g > DataManager.requiredInfoData.revisionResource) {
									if (pair.Value.d != 0) {
										_instance._downloadFileList.Add(pair.Key);
										size += pair.Value.b;
									}
								}
							};
							Action<string> error = (ng_) => {
								if (pair.Value.e == 1) { //開発用
									if (pair.Value.d == 0 || pair.Value.d == 6 ||pair.Value.d == 7) {
										_instance._downloadFileList.Add(pair.Key);
										size += pair.Value.b;
									}
								}
							};
							//チェック
							DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								tmpDirList,
								pair.Key,
								success,
								error, false, tmpMd5);
							++count;
							if (count == _kRefreshCount) {
								count = 0;
								yield return new WaitForEndOfFrame();
							}
						}
					}
				}
			}
			// One frame passes before callback_ receives the total.
			yield return 0;
			callback_(size);
		}

		/// <summary>
		/// 必須データダウンロードファイルリスト作成
		/// </summary>
		private static uint RequiredFileListCreate()
		{
			// Runs on the worker thread through ThreadAction. Only the three fixed names are
			// checked, and each must be a key in the required list or the indexer throws. The
			// returned size is the sum of b over the queued files.
			uint size = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			string[] keyName = new string[]{
				"Font.ab",
				"Sound001_01_001_001.acb",
				"Sound001_01_001_001.awb",
			};
			ResourceListInfo resData = null;
			string[] path = null;
			bool md5 = false;
			List<string> dirList = null;
			for (int i = 0; i < keyName.Length; ++i) {
				resData = _instance._requiredListJsonData.j[keyName[i]];
				path = resData.a.Split('/');
				// c 104 keeps the plain file name, matching how DataOutput stores c 104.
				md5 = (resData.c == 104) ? false : true;
				dirList = new List<string>(path);
				DataManager.fileAccess(_instance._dirctoryPath,
					dirList,
					keyName[i],
					success_ => {
						bool restoreFlg = false;
						// A present file is queued when its length differs from b, except for c 1
						// and 2; a missing one is queued when d is 0.
						if (resData.c != 1 && resData.c != 2 && new System.IO.FileInfo(success_).Length != resData.b) {
							restoreFlg = true;
						}
						if (restoreFlg) {
							PrideRia.Sys.Log("Addfilename:" + keyName[i]);
							_instance._downloadFileList.Add(keyName[i]);
							size += resData.b;
						}
					},
					ng_ => {
						bool restoreFlg = false;
						if (resData.d == 0) {
							restoreFlg = true;
						}
						if (restoreFlg) {
							_instance._downloadFileList.Add(keyName[i]);
							size += resData.b;
						}
					}, false, md5);
			}

			return size;
		}

		/// <summary>
		/// Runs on a background thread, loops forever, and never ends. Only the required-list state
		/// does any work. The callback is invoked on this thread, after the count and size are set.
		/// </summary>
		private void ThreadAction()
		{
			// If a request is already set when the thread starts, the method returns at once and
			// no loop runs.
			if (_instance._status != status._kNon)
				return;

			while (true) {
				if (_instance._status == status._kCreateDownloadFileName)
				{
			
				}
				else if (_instance._status == status._kCreateRecoveryFileName)
				{
			
				}
				else if (_instance._status == status._kCreateRequiredFileName) {
					// The callback is called on this worker thread, so it cannot use Unity scene
					// APIs directly.
					uint size = RequiredFileListCreate();
					_instance._downloadCount = (uint)_downloadFileList.Count();
					_instance._downloadSize = size;
					_callback();
					// ParamReset puts _status back to _kNon, so the loop goes idle and
					// requiredFileListCreate accepts a new request.
					ParamReset();
				}
				// Sleep(0) only gives up the rest of the time slice, so while idle the loop keeps
				// polling _status without pause.
				Thread.Sleep(0);
			}
		}

		private void ParamReset()
		{
			_instance._status = status._kNon;
			_instance._callback = null;
			_instance._callbackOneParam = null;
			_instance._callbackTwoParam = null;
		}

		public static uint charaVoiceDownloadListCreate(List<ushort> charaIdList_)
		{
			// Fills _downloadFileList with each character's voice files from DataManager and sets
			// the totals. The method returns 0; the byte total is left in downloadSize.
			uint ret = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();
			//都度ダウンロードのボイス
			for (int j = 0; j < charaIdList_.Count(); ++j) {
				List<string> voiceList = DataManager.charaVoiceDownLoadList(charaIdList_[j]);
				if (voiceList != null) {
					for (int i = 0; i < voiceList.Count(); ++i) {
						// A file shared by several characters is added and counted only once.
						if (!_instance._downloadFileList.Contains(voiceList[i])) {
							_instance._downloadFileList.Add(voiceList[i]);
							// Every voice name must be a key in the resource list, or the indexer
							// throws.
							ret += resourceListJsonData.j[voiceList[i]].b;
						}
					}
				}
			}
			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;
			return 0;
		}

		public static uint cardVoiceDownloadListCreate(List<ushort> cardIdList_)
		{
			// Same steps as the character version, taking the names from
			// DataManager.cardVoiceDownLoadList for each card id; it also returns 0 and leaves the
			// total in downloadSize.
			uint ret = 0;
			if (_instance._downloadFileList != null)
			{
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			for (int j = 0; j < cardIdList_.Count(); ++j)
			{
				List<string> voiceList = DataManager.cardVoiceDownLoadList(cardIdList_[j], true);
				if (voiceList != null)
				{
					for (int i = 0; i < voiceList.Count(); ++i)
					{
						if (!_instance._downloadFileList.Contains(voiceList[i]))
						{
							_instance._downloadFileList.Add(voiceList[i]);
							ret += resourceListJsonData.j[voiceList[i]].b;
						}
					}
				}
			}
			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;
			return 0;
		}

		public static void charaVoiceDownloadListCreate(EachTimeDownLoadCtl eachTimeData_, List<int> param_)
		{
			// Takes the names from the chosen EachTimeDownLoadCtl categories. Each category's path
			// list is used without a null check, and every name must be in the resource list.
			uint ret = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();
			//都度ダウンロードのボイス
			for (int j = 0; j < param_.Count; ++j) {
				// param_ values select categories of eachTimeData_, and a name found in several of
				// them is queued only once.
				List<string> voiceList = eachTimeData_.category(param_[j]).path;
				for (int i = 0; i < voiceList.Count; ++i) {
					if (!_instance._downloadFileList.Contains(voiceList[i])) {
						_instance._downloadFileList.Add(voiceList[i]);
						ret += resourceListJsonData.j[voiceList[i]].b;
					}
				}
			}
			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;
		}

		public void outputFile(System.Object obj)
		{
			// obj must be an object[] with the path string at index 0 and the byte array at index
			// 1; any other shape throws InvalidCastException.
			object[] objArray = (object[])obj;
			string path = (string)objArray[0];
			byte[] bin = (byte[])objArray[1];

			FileStream aFileStream = new System.IO.FileStream(path, FileMode.Create);
			BinaryWriter aWriteer = new BinaryWriter(aFileStream);
			aWriteer.Write(bin);
			aWriteer.Flush();
			aWriteer.Close();
			aFileStream.Close();
		}

		/// <summary>
		/// バイナリキャッシュをクリア
		/// </summary>
		public static void cacheClear()
		{
			// Unloads every cached bundle with Unload(true), which also destroys the objects
			// loaded from it. It then empties _readReserve and zeroes createCount, and does not
			// touch _stageDataCache or _requiredCache.
			if (_instance._binCache != null && _instance._binCache.Count > 0) {
				foreach (var item in _instance._binCache) {
					_instance._binCache[item.Key].Unload(true);
				}
				// Clear comes after the loop, because changing the dictionary while it is being
				// enumerated would throw.
				_instance._binCache.Clear();
			}
			if (_instance._readReserve != null) {
				_instance._readReserve.Clear();
			}
			_instance._createCount = 0;
		}


		/// <summary>
		/// リソースが作成されているかどうか
		/// </summary>
		/// <returns></returns>
		public static bool isResourceCreate()
		{
			// True while any AsyncLoad has raised createCount and not yet lowered it.
			return (_instance._createCount > 0);
		}

		//インゲームステージが存在するかチェック
		public static bool inGameStageResourceCheck(int stageId_)
		{
			// The name is "Stage", the padded id and "_L" in small live mode. stageResourceCheck
			// reads three characters from index 5, so the padded id must be three characters long.
			string sizeName = (Scenes.InGame.InGame.getLiveModeSmall()) ? "_L" : string.Empty;
			string stageName = "Stage" + Util.padInt2Str(stageId_, 3) + sizeName;
			PrideRia.Sys.Log("stageName:" + stageName);
			return stageResourceCheck(stageName, true);
		}

		//スカウトステージが存在するかチェック
		public static bool scoutStageResourceCheck(string stageName_)
		{
			return stageResourceCheck(stageName_);
		}

		//ステージが存在するかチェック
		public static bool stageResourceCheck(string stageName_, bool inGame_ = false, bool tutorial_ = false)
		{
			// Builds the bundle name from a ConstManager format: in-game stages use the three
			// characters after "Stage" (the light name in small live mode outside the tutorial),
			// and names containing "Scout" use "Scout". The file must exist with the right length;
			// a wrong-length file is deleted, and any failure sets lostFileCheck.
			bool ret = false;
			//組み立てたアセットバンドル名
			string sendAssetName = null;
			string abName = null;
			if (inGame_) {
				if (Scenes.InGame.InGame.getLiveModeSmall() && !tutorial_) {
					abName = ConstManager.kStageLightAssetBundleName;
				} else {
					abName = ConstManager.kStageAssetBundleName;
				}
				// For "Stage012_L", Substring(5,3) gives "012", which is put into abName's format
				// and followed by ".ab".
				string stageNumber = stageName_.Substring(5,3);
				sendAssetName = string.Format(abName, stageNumber) + ".ab";
				PrideRia.Sys.Log("abName:" + sendAssetName);
			} else if (stageName_.IndexOf("Scout") >= 0) {
				sendAssetName = string.Format(ConstManager.kStageAssetBundleName, "Scout") + ".ab";
			}
			
			//欠損チェック
			ret = FileExists(sendAssetName, true, true);
			ret = FileExists(sendAssetName, true, true);
			// A failed check is saved through requiredInfoUpdate, so the next list build takes its
			// lost-file branch.
			if (!ret) {
				DataManager.requiredInfoData.lostFileCheck = 1;
				DataManager.requiredInfoUpdate();
			}
			return ret;
		}

		/// <summary>
		/// ステージロード
		/// </summary>
		/// <param name="name_">ファイル名</param>
		/// <param name="delegate_">完了コールバック</param>
		/// <param name="isInGame_">trueはインゲーム必須コンポーネント付加</param>
		public static void loadStage(string name_, Action delegate_, bool isInGame_, bool debug_)
		{
			_instance.StartCoroutine(_instance.LoadStage(name_, delegate_, isInGame_, debug_));
		}

		private IEnumerator LoadStage(string name_, Action delegate_, bool isInGame_, bool debug_)
		{
			// Waits a frame, loads the bundle through the stage cache, then instantiates and
			// prepares it in stageDataLoad; delegate_ runs only after that.
			string name = name_;
			string path = "Data/StagePrefab/" + name;
			yield return 0;
			loadStageDataAsync(name, (ab_ =>
			{
				StartCoroutine(stageDataLoad(name,ab_,isInGame_,delegate_));
			}));
		}

		private IEnumerator stageDataLoad(string name_, UnityEngine.AssetBundle ab, bool isInGame_, Action delegate_)
		{
			// ab must be a loaded bundle holding a GameObject named name_; the instance is kept in
			// _stageGameObject until removeStage destroys it.
			_instance._stageGameObject = UnityEngine.GameObject.Instantiate(ab.LoadAsset(name_, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
			if (isInGame_ && DataManager.isTutorialEnd()) {
				//モニターアニメーションのリソース修復
				if (DataManager.staticInfoData.emergency_flag == null || DataManager.staticInfoData.emergency_flag.monitoranimation_resource_flag == 0) {
					// Unless the emergency flag turns it off, the monitor's animator controller is
					// replaced with one from the Monitor_Chr01 bundle. Any failure is caught, and
					// the stage keeps its original controller.
					yield return 0;
					try {
						Animator ani = _instance._stageGameObject.transform.FindChild("UI Root_Monitor/UICamera/AnchorCenter/Link_Monitor/Monitor_Chr01").GetComponent<Animator>();
						ani.runtimeAnimatorController = ResourceManager.load2("Monitor_Chr01").LoadAsset("Monitor_Chr01", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
					}catch(SystemException){
						//適用エラー
					}
				}
				//パーティクルのリソース修復
				if (DataManager.staticInfoData.emergency_flag == null || DataManager.staticInfoData.emergency_flag.particle_resource_flag == 0)  {
					// particleAdd completes before the stage is renamed and activated.
					yield return StartCoroutine(_instance.particleAdd(name_));
				}
			}

			_instance._stageGameObject.name = name_;
			_instance._stageGameObject.SetActive(true);
			yield return 0;
			delegate_();
		}

		private IEnumerator particleAdd(string name_)
		{
			//Particle追加非LIVEモード
			if(name_.IndexOf("_L") <= -1) {
				// If the Particle child or its parent is missing, FindChild returns null and
				// .gameObject throws. The exception is caught and leaves check false, so nothing
				// is added.
				bool check = false;
				try {
					GameObject particleObj = _instance._stageGameObject.transform.FindChild("UI Root_3D/Camera_Bg/Particle").gameObject;
					if(particleObj != null) {
						// Destroy takes effect at the end of the frame, so the old and the new
						// Particle objects both exist until then.
						GameObject.Destroy(particleObj);
						check = true;
					}
				} catch (System.SystemException) {
					check = false;
				}
				if (check) {
					GameObject particle = NGUITools.AddChild(
					_instance._stageGameObject.transform.FindChild("UI Root_3D/Camera_Bg").gameObject,
					load2("StageParticle").LoadAsset("StageParticle", typeof(GameObject)) as GameObject);
					particle.name = "Particle";
					// The replacement is created inactive and named "Particle"; something else has
					// to enable it.
					particle.SetActive(false);
				}
			}
			yield return 0;
		}

		/// <summary>
		/// ステージ削除処理
		/// </summary>
		public static void removeStage()
		{
			_instance.removeStageData();
		}

		private void removeStageData()
		{
			// Stage bundles are unloaded only when a stage object exists; if _stageGameObject is
			// null, _stageDataCache is left as it is. Exceptions are caught and ignored.
			try {
				if (_instance._stageGameObject != null) {
					GameObject.Destroy(_instance._stageGameObject);
					_instance._stageGameObject = null;
					if (_instance._stageDataCache != null && _instance._stageDataCache.Count > 0) {
						foreach (var item in _instance._stageDataCache) {
							_instance._stageDataCache[item.Key].Unload(true);
						}
						_instance._stageDataCache.Clear();
					}
				}
			} catch (SystemException) {
			}
		}

		/// <summary>
		/// インゲーム上の音源が存在するかチェック
		/// </summary>
		public static bool inGameSoundCheck(global::Common.Data.Server.Common.SpecialSongListData data_)
		{
			bool ret = false;
			// The song id is the three digits ending two places from the right: song_name_id
			// 1234567 gives Substring(2,3) = "345", parsed as 345.
			string songName = data_.song_name_id.ToString();
			int songId = int.Parse(songName.Substring(songName.Length - 5, 3));
			string combineSheetName = string.Format(ConstManager.kIngameSongDataList, songId) + ".acb";
			// Sound sheets are stored under plain names, so FileExists gets fileNameMd5_ false; a
			// wrong-length file is deleted.
			ret = FileExists(combineSheetName, true, false);
			if (!ret) {
				DataManager.requiredInfoData.lostFileCheck = 1;
				DataManager.requiredInfoUpdate();
			}
			return ret;
		}

		/// <summary>
		/// フォント適用
		/// </summary>
		/// <param name="font_"> フォント </param>
		public static void settingFont(UnityEngine.AssetBundle font_)
		{
			// A null bundle is ignored and leaves any earlier font in place.
			if (font_ == null) {
				return;
			}
			// If Font01 is missing, tmp is null and GetComponent throws; that failure is reported
			// as ErrorObject 2000.
			try {
				UnityEngine.GameObject tmp = font_.LoadAsset("Font01", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				_instance._seuratCapieProB = tmp.GetComponent<UIFont>();
			} catch (SystemException) {
				throw new ErrorObject(2000);
			}
		}

		public static void settingSkillFiles(Action delegate_)
		{
			_instance.StartCoroutine(_instance.SettingSkillfiles(delegate_));
		}

		private IEnumerator SettingSkillfiles(Action delegate_)
		{
			//instance 初期化
			SkillDataManager.instanceRemove();
			// Both skill singletons are dropped, then each is recreated, one frame apart, only
			// when its data file exists, before delegate_ runs.
			GroupSkillDataManager.instanceRemove();
			yield return 0;
			if (SkillDataManager.skillDataFileExists()) {
				SkillDataManager instance = SkillDataManager.getInstance();
			}
			yield return 0;
			if (GroupSkillDataManager.groupSkillDataFileExists()) {
				GroupSkillDataManager instance = GroupSkillDataManager.getInstance();
			}
			yield return 0;

			delegate_();
		}
#region キャラボイス専用
		public static void createCharaAnyVoiceList(Action delegate_)
		{
			// Calls delegate_ at once when there is no resource list or the per-character list is
			// already built; releaseCharaAnyVoiceList must run before a rebuild.
			if (_instance._resourceListJsonData == null) {
				delegate_();
				return;
			}
			if (_instance._charaAnyVoiceList != null) {
				delegate_();
				return;
			}
			_instance.StartCoroutine(_instance.CreateCharaAnyVoiceList(delegate_));
		}

		private IEnumerator CreateCharaAnyVoiceList(Action delegate_)	
		{
			PrideRia.Sys.Log("各キャラの都度ダウンロードボイスリストキャッシュ作成.");
			// Groups every entry with c 4 and f above 0 under f, so charaAnyVoiceList[f] lists
			// those file names. The whole resource list is scanned within a single frame.
			_instance._charaAnyVoiceList = new Dictionary<ushort, List<string>>();
			foreach (var pair in _instance._resourceListJsonData.j) {
				if (pair.Value.c == 4 && pair.Value.f > 0) {
					if (!_instance._charaAnyVoiceList.ContainsKey(pair.Value.f)) {
						PrideRia.Sys.Log("create chara Id:" + pair.Value.f);
						_instance._charaAnyVoiceList[pair.Value.f] = new List<string>();
					}
					_instance._charaAnyVoiceList[pair.Value.f].Add(pair.Key);
				}
			}
			yield return 0;
			delegate_();
		}

		public static void releaseCharaAnyVoiceList() {
			try {
				if (_instance._charaAnyVoiceList != null) {
					// The keys are copied first, because assigning to an entry while enumerating
					// the dictionary would invalidate the enumerator.
					List<ushort> keyList = new List<ushort>(_instance._charaAnyVoiceList.Keys);
					foreach (ushort key in keyList) {
						if (_instance._charaAnyVoiceList[key] != null) {
							_instance._charaAnyVoiceList[key].Clear();
							_instance._charaAnyVoiceList[key] = null;
						}
					}
					_instance._charaAnyVoiceList.Clear();
					_instance._charaAnyVoiceList = null;
				}
			} catch (System.SystemException) {
				_instance._charaAnyVoiceList = null;
			}
		}
#endregion //キャラボイス専用

#region AdvSection

		/// <summary>
		/// 都度ダウンロードファイルリスト初期化
		/// </summary>
		public static void advDownLoadListInit()
		{
			if (_instance._advDownloadList != null) {
				_instance._advDownloadList.Clear();
			}
		}

		/// <summary>
		/// 都度ダウンロードファイルリスト追加
		/// </summary>
		public static void advDownLoadListAdd(string fileName_) {
			// An AdvBg file also pulls in its shared background bundle: AdvBg01_123_45.ab adds
			// Bg_123.ab, once only, and then the file itself.
			if(Regex.IsMatch(fileName_, @"^AdvBg[0-9][0-9]_[0-9][0-9][0-9]_[0-9][0-9]\.ab$")) {
				string[] arr = fileName_.Split('_');
				string combineSheetName = "Bg_" + arr[1] + ".ab";
				if (!_instance._advDownloadList.Contains(combineSheetName)) {
					_instance._advDownloadList.Add(combineSheetName);
				}
			}
			// Unlike the Bg bundle, the file name itself is appended without a duplicate check.
			_instance._advDownloadList.Add(fileName_);
		}

		/// <summary>
		/// 都度ダウンロード作成
		/// </summary>
		public static uint advadvDownLoadReady()
		{
			// Turns _advDownloadList into _downloadFileList. Names missing from the resource list
			// are logged and skipped, advDlOkCheck must allow each name, and only files that are
			// missing or of the wrong length are queued (FileExists deletes the latter). The byte
			// total is returned and also stored in downloadSize.
			uint ret = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();
			bool md5 = true;
			for (int i = 0; i < _instance._advDownloadList.Count(); ++i) {
				if (resourceListJsonData.j.ContainsKey(_instance._advDownloadList[i])) {
					// Sound sheets ending in acb or awb are stored under plain names, so hashing
					// is turned off for them.
					md5 = (Regex.IsMatch(_instance._advDownloadList[i], @"(.acb|.awb)$")) ? false : true;
					if (DataManager.advDlOkCheck(_instance._advDownloadList[i])) {
						if (!FileExists(_instance._advDownloadList[i], true, md5)) {
							PrideRia.Sys.Log("ダウンロードを行う:" + _instance._advDownloadList[i]);
							_instance._downloadFileList.Add(_instance._advDownloadList[i]);
							ret += resourceListJsonData.j[_instance._advDownloadList[i]].b;
						}
					}
				} else {
					PrideRia.Sys.Log("[error]file non:" + _instance._advDownloadList[i]);
				}
			}
			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;

			return ret;
		}
		
		/// <summary>
		/// ファイル復号
		/// </summary>
		/// <param name="data_"> バイナリ </param>
		/// <returns> 復号バイナリ </returns>
		public static byte[] assetBundleDecryption(byte[] data_)
		{
			// Picks a replacement header by the first two bytes read as ASCII, writes the key's
			// bytes over the start of data_ in place, and returns the same array. data_ must hold
			// at least two bytes, and an unknown header leaves the data untouched.
			string keyCode = string.Empty;

			//先頭2バイトで暗号化形式を判定する
			byte[] headerLang = new byte[2];
			// Only the two leading bytes decide the format; the rest of the header is not examined
			// here.
			for (int i = 0; i < headerLang.Length; i++)
			{
				headerLang[i] = data_[i];
			}
			string headerName = System.Text.Encoding.ASCII.GetString(headerLang);
			if (headerName == "sF") 
			{
				PrideRia.Sys.Log("＝＝＝＝＝＝＝＝＝＝＝＝新暗号化方式");
				keyCode = "556E69747946530000000006352E782E7800352E332E37663100";
			} 
			else if (headerName == "WI")
			{
				PrideRia.Sys.Log("＝＝＝＝＝＝＝＝＝＝＝＝v3", "green");
				// V3 runs before the header is overwritten, because it reads its parameters from
				// bytes 2 to 21 of the original data.
				AssetBundleDecryptionV3(data_);
				keyCode = "556E69747946530000000006352E782E7800352E332E37663100";
			}
			else if(headerName == "ru")
			{
                keyCode = "556e6974795261770000000003332e782e7800342e352e3466310000";
			}
            else if (headerName == "wu")
            {
                keyCode = "556e6974795765620000000003332e782e7800342e352e3466310000";
            }
			// An empty keyCode means the header was not recognised, and the loop below is skipped.
			if (keyCode != string.Empty) {
				int index = 0;
				for (int i = 0; i < keyCode.Length; i += 2) {
					// Each pair of hex digits becomes one byte, written from index 0 upwards. For
					// example, a key "0A1B" would set data_[0] to 0x0A and data_[1] to 0x1B, and a
					// 52-character key overwrites bytes 0 to 25.
					data_[index] = System.Convert.ToByte(keyCode.Substring(i, 2), 16);
					++index;
				}
			}
			return data_;
		
		}

		private static void AssetBundleDecryptionV3(byte[] data_)
		{
			// Reads big-endian words from the header and XORs them with fixed constants to get a
			// one-byte key, a stride and a count. It then transforms that many bytes in place,
			// starting at index 26, and steps by stride plus a 0–7 offset taken from each byte.
			uint AB_DECRYPT_FLAG_KEY1 = 0xD329F542;
			uint AB_DECRYPT_FLAG_KEY2 = 0x14B3A833;
			uint AB_DECRYPT_FLAG_KEY3 = 0x9FFF19DC;
			uint AB_DECRYPT_FLAG_VALUE = 0x3168F0EB;
			uint AB_DECRYPT_FLAG_INDEX = 18;

			uint headValue = (Read4byte(2, data_) ^ AB_DECRYPT_FLAG_KEY1) & 0xFF;
        	int keyBase = (int)(Read4byte(6, data_) ^ AB_DECRYPT_FLAG_KEY2) & 0xFF;
       		int stride = (int)(Read4byte(10, data_) ^ AB_DECRYPT_FLAG_KEY3);
			int loopCount = (int)(Read4byte(AB_DECRYPT_FLAG_INDEX, data_) ^ AB_DECRYPT_FLAG_VALUE);

			// Only the low byte of the derived key value is kept.
			byte key = (byte)keyBase;
			int startIndex = 26;
			int index = startIndex;
			for (int i = 0; i < loopCount; i++) {
            	byte key_i = (byte)((i + 1) & 0xFF);
             	// The step offset comes from the byte before it is transformed, and the & 7 limits
             	// it to 0–7. For i = 0 and byte 0x0E: (1 ^ 0x0E) & 7 = 7.
             	key_i = (byte)((key_i ^ data_[index]) & 7);

             	byte tmp = data_[index];
             	// Rotates the byte right by three bits: 0x01 becomes 0x20.
             	data_[index] = (byte)(((data_[index] >> 3) & 0x1F) + ((data_[index] << 5) & 0xE0));
            	// XORs with key plus the low byte of i; the cast keeps only the low eight bits of
            	// the result.
            	data_[index] = (byte)(data_[index] ^ (key + (i & 0xFF)));
             	// Then rotates right by two bits: 0x20 becomes 0x08.
             	data_[index] = (byte)(((data_[index] >> 2) & 0x3F) + ((data_[index] << 6) & 0xC0));
            	// The header values must keep index inside data_, or the array access throws.
            	index += stride + key_i;
        	}
		}

		//スタートインデックスからのバイトを読む
		private static uint Read4byte(uint startIndex_, byte[] data_) 
		{
            uint b0 = data_[startIndex_];
       		uint b1 = data_[startIndex_ + 1];
        	uint b2 = data_[startIndex_ + 2];
        	uint b3 = data_[startIndex_ + 3];
        	// Big-endian: the bytes 12 34 56 78 give 0x12345678.
        	uint ret = ((b0 << 24) & 0xFF000000) | ((b1 << 16) & 0x00FF0000) | ((b2 << 8) & 0x0000FF00) | (b3 & 0x000000FF);
			return ret;
		}

		//都度ダウンロード用のカテゴリー別リスト作成
		public static void eachTimeDataCreate(Action<EachTimeDownLoadCtl> returnData_)
		{
			_instance.StartCoroutine(_instance.EachTimeDataCreateAsync(returnData_));
		}

		private IEnumerator EachTimeDataCreateAsync(Action<EachTimeDownLoadCtl> returnData_)
		{
			// Groups every local file that exists by its d: category 1 for d 2, 2 for d 1, 6 and
			// 7, and 3 for d 3 and 4. The file's b is added to the category size and its path to
			// the category paths. Missing files and other d values are ignored, and a light
			// loading indicator is shown during the scan.
			var eachTime = new EachTimeDownLoadCtl();
			eachTime.categoryCreate(1);
			eachTime.categoryCreate(2);
			eachTime.categoryCreate(3);
			LoadingCtlManager.nowLoadingLightDraw(true);
			int count = 0;
			foreach(var pair in _instance._resourceListJsonData.j) {
				++count;
				//開発チェック用
				if (pair.Value.c == 104 || pair.Value.c == 106) {
					continue;
				}
				int type = 0;
				// Unlisted d values map to type 0 and are skipped before any disk probe.
				switch (pair.Value.d) {
					case 2:
						type = 1;
						break;
					case 1:
					case 6:
					case 7:
						type = 2;
						break;
					case 3:
						type = 3;
						break;
					case 4:
						type = 3;
						break;
					default:
						type = 0;
						break;
				}
				if (type == 0)
				{
					continue;
				}
				string[] tmpPath = pair.Value.a.Split('/');
				bool tmpMd5 = (pair.Value.c == 4) ? false : true;
				List<string> tmpDirList = new List<string>(tmpPath);
				Action<string> success = (success_) =>
				{
					//ボイスの場合、キューシート情報を消す
					if (type == 2 && SoundManager.checkCueList(System.IO.Path.GetFileNameWithoutExtension(pair.Key)) != null)
					{
						// For a voice file found on disk, any cue sheet SoundManager still holds
						// under its base name is removed.
						SoundManager.removeCueList(System.IO.Path.GetFileNameWithoutExtension(pair.Key));
						PrideRia.Sys.Log("キューシートremove:" + pair.Key, "yellow");
					}
					eachTime.category(type).addSize(pair.Value.b);
					eachTime.category(type).addPath(success_);
				};
				DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
							tmpDirList,
							pair.Key,
							success,
							ng_ =>
							{
								//失敗
							}, false, tmpMd5);
				// count also rises for skipped entries, but this check runs only for entries that
				// reach it, so the yield follows the first probed entry after count passes 100.
				if (count > 100) {
					count = 0;
					yield return 0;
				}
			}
			LoadingCtlManager.nowLoadingLightDraw(false);
			yield return 0;
			returnData_(eachTime);
		}

		/// <summary>
		/// 指定カテゴリーのボイスデータ作成
		/// </summary>
		/// <param name="charaId_"> キャラクターID </param>
		/// <param name="eachTime_"> 都度ダウンロード </param>
		/// <param name="delegate_"> 完了コールバック </param>
		/// <param name="files_"> 対象ファイル一覧 </param>
		public static void charaAnyVoiceDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_, Dictionary<ushort, List<string>> files_ = null) 
		{
			// Fills categories 6, 7 and 1 with the character's voice files that need downloading.
			// d 1 files pass only when files_ lists them under charaId_, while d 6 and 7 always
			// pass the extra check.
			_instance.StartCoroutine(_instance.CharaAnyVoiceDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(6);
					eachTime_.categoryCreate(7);
					eachTime_.categoryCreate(1);
				},
				resData_ =>
				{
					return (resData_.d == 6 ||
						resData_.d == 7 ||
						resData_.d == 1);
				}, (resData_, fileName_) => {
					// With files_ null, no d 1 file passes, so only the d 6 and 7 categories can
					// receive entries.
					return (resData_.d != 1) || (files_ != null && files_.ContainsKey(charaId_) && files_[charaId_].Contains(fileName_));
				}));
		}

		/// <summary>
		/// homeボイスのみ指定カテゴリーのボイスデータ作成
		/// </summary>
		/// <param name="charaId_"> キャラクターID </param>
		public static void charaHomeVoiceDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_)
		{
			// Same scan, limited to the d 6 category.
			_instance.StartCoroutine(_instance.CharaAnyVoiceDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(6);
				},
				resData_ =>
				{
					return (resData_.d == 6);
				}));
		}

		/// <summary>
		/// ingameボイスのみ指定カテゴリーのボイスデータ作成
		/// </summary>
		/// <param name="charaId_"> キャラクターID </param>
		public static void charaIngameVoiceDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_)
		{
			// Same scan, limited to the d 7 category.
			_instance.StartCoroutine(_instance.CharaAnyVoiceDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(7);
				},
				resData_ =>
				{
					return (resData_.d == 7);
				}));
		}

		/// <summary>
		/// homeとingameボイスの指定カテゴリーのボイスデータ作成
		/// </summary>
		/// <param name="charaId_"> キャラクターID </param>
		public static void charaHomeAndIngameVoiceDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_)
		{
			// Same scan for d 6 and 7 together, with no extra filter.
			_instance.StartCoroutine(_instance.CharaAnyVoiceDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(6);
					eachTime_.categoryCreate(7);
				},
				resData_ =>
				{
					return (resData_.d == 6 || resData_.d == 7);
				}));
		}

		/// <summary>
		/// Uses the cached per-character list. If it was never built, or has no entry for charaId_,
		/// delegate_ runs at once and no categories are created. Otherwise each file that passes
		/// categoryCheck_ and extraCheck_ is probed under its plain name, and a file that is
		/// missing, or whose length differs from b, is added to category d.
		/// </summary>
		private IEnumerator CharaAnyVoiceDataCreateAsync(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_, Action categoryCreate_, Func<ResourceListInfo, bool> categoryCheck_, Func<ResourceListInfo, string, bool> extraCheck_ = null)
		{
			//キャッシュに存在するか確認
			if (_instance._charaAnyVoiceList == null) {
				delegate_();
				yield break;
			}
			if (!_instance._charaAnyVoiceList.ContainsKey(charaId_)) {
				delegate_();
				yield break;
			}

			//カテゴリー準備
			categoryCreate_();

			//ダウンロード可能なボイスだけは回収する
			List<string> voiceList = _instance._charaAnyVoiceList[charaId_];
			for (int i = 0; i < voiceList.Count(); ++i) {
				if (_instance._resourceListJsonData.j.ContainsKey(voiceList[i])) {
					ResourceListInfo resData = _instance._resourceListJsonData.j[voiceList[i]];
					if (!categoryCheck_(resData)) {
						continue;
					}
					if ((extraCheck_ != null) && !extraCheck_(resData, voiceList[i])) {
						continue;
					}
					string[] path = resData.a.Split('/');
					List<string> dirList = new List<string>(path);
					Action<string> success = (success_) => {
						FileInfo info = new FileInfo(success_);
						// A present file is counted only when its length differs from b, so
						// complete files are not downloaded again.
						if (info.Length != resData.b) {
							eachTime_.category(resData.d).addSize(resData.b);
							eachTime_.category(resData.d).addFileName(voiceList[i]);
						}
					};
					Action<string> error = (ng_) => {
						eachTime_.category(resData.d).addSize(resData.b);
						eachTime_.category(resData.d).addFileName(voiceList[i]);
					};
					DataManager.fileAccessNoBuckup(_instance._dirctoryPath, dirList, voiceList[i], success, error, false, false);
					// Yields when i is a multiple of 100, including 0, so the first probed file
					// already gives up a frame.
					if (i % 100 == 0) {
						yield return 0;
					}
				}
			}
			yield return 0;
			delegate_();
		}

		/// <summary>
		/// 指定カテゴリーのボイスデータ削除
		/// </summary>
		/// <param name="charaId_"> キャラクターID </param>
		public static void charaAnyVoiceDeleteDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_)
		{
			// Collects the character's present voice files in categories 6, 7 and 1 as delete
			// candidates, with their full paths and summed b.
			_instance.StartCoroutine(_instance.CharaAnyVoiceDeleteDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(6);
					eachTime_.categoryCreate(7);
					eachTime_.categoryCreate(1);
				},
				resData_ =>
				{
					return (resData_.d == 6 ||
						resData_.d == 7 ||
						resData_.d == 1);
				}));
		}

		public static void charaHomeVoiceDeleteDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_)
		{
			_instance.StartCoroutine(_instance.CharaAnyVoiceDeleteDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(6);
				},
				resData_ =>
				{
					return (resData_.d == 6);
				}));
		}

		public static void charaIngameVoiceDeleteDataCreate(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_)
		{
			_instance.StartCoroutine(_instance.CharaAnyVoiceDeleteDataCreateAsync(
				charaId_,
				eachTime_,
				delegate_,
				() =>
				{
					//構築
					eachTime_.categoryCreate(7);
				},
				resData_ =>
				{
					return (resData_.d == 7);
				}));
		}


		/// <summary>
		/// The inverse of the download scan: only files found on disk are recorded, with their
		/// paths, and missing ones are ignored; there is no extra filter.
		/// </summary>
		private IEnumerator CharaAnyVoiceDeleteDataCreateAsync(ushort charaId_, EachTimeDownLoadCtl eachTime_, Action delegate_, Action categoryCreate_, Func<ResourceListInfo, bool> categoryCheck_)
		{
			//キャッシュに存在するか確認
			if (_instance._charaAnyVoiceList == null) {
				delegate_();
				yield break;
			}
			if (!_instance._charaAnyVoiceList.ContainsKey(charaId_)) {
				delegate_();
				yield break;
			}

			//カテゴリー準備
			categoryCreate_();

			//削除可能なボイスだけは回収する
			List<string> voiceList = _instance._charaAnyVoiceList[charaId_];
			for (int i = 0; i < voiceList.Count(); ++i) {
				if (_instance._resourceListJsonData.j.ContainsKey(voiceList[i])) {
					ResourceListInfo resData = _instance._resourceListJsonData.j[voiceList[i]];
					if (!categoryCheck_(resData)) {
						continue;
					}
					string[] path = resData.a.Split('/');
					List<string> dirList = new List<string>(path);
					DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
						dirList,
						voiceList[i],
						success_ => {
							// Size and path go into the category named by the file's own d, which
							// categoryCreate_ must have created.
							eachTime_.category(resData.d).addSize(resData.b);
							eachTime_.category(resData.d).addPath(success_);
						}, ng_ => {
						} , false, false);
					if (i % 100 == 0) {
						yield return 0;
					}
				}
			}
			yield return 0;
			delegate_();
		}


		//カテゴリ別にボイスが存在するか
		public static bool charaVoiceCategoryFileExists(ushort category_, ushort charaId_)
		{
			// Returns true as soon as one of the character's files with d equal to category_ is
			// found on disk. It returns false when the cache, the character's entry or the
			// resource list is missing.
			PrideRia.Sys.Log("category:" + category_ + "    charaId:" + charaId_);
			if (_instance._charaAnyVoiceList == null) {
				PrideRia.Sys.Log("category is null!!!");
				return false;
			}
			if (!_instance._charaAnyVoiceList.ContainsKey(charaId_)) {
				return false;
			}

			if (_instance._resourceListJsonData == null) {
				return false;
			}
			List<string> fileName = _instance._charaAnyVoiceList[charaId_];
			for (int i = 0; i < fileName.Count; i++) {
				if (_instance._resourceListJsonData.j.ContainsKey(fileName[i])) {
					if (_instance._resourceListJsonData.j[fileName[i]].d == category_) {

						ResourceListInfo resData = _instance._resourceListJsonData.j[fileName[i]];
						string[] path = resData.a.Split('/');
						List<string> dirList = new List<string>(path);
						bool returnFlg = false;
						DataManager.fileAccessNoBuckup(_instance._dirctoryPath,
								dirList,
								fileName[i],
								success_ => {
									PrideRia.Sys.Log("ok:" + fileName[i]);
									returnFlg = true;
								}, ng_ => {
								}, false, false);
						// returnFlg is read right after the probe, so only a success callback that
						// has already run counts.
						if (returnFlg == true) {
							return true;
						}
					}
				}
			}
			return false;
		}

		public static int eachTimeDownLoadType(string fileName_)
		{
			// Classifies a file name by pattern, and the first match wins: 1 for packs, Adv and Bg
			// bundles, Chr01/Chr03 costumes and certain voice sheets; 2 for Sound004 home voices;
			// 3 for dance, music and Sound003 files; 0 otherwise. Example:
			// "Sound001_02_012_012.awb" matches the second voice pattern and gives 1.
			int type = 0;
			if (Regex.IsMatch(fileName_, @"\.pack$")) {
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Bg_[0-9][0-9][0-9]\.ab$")) {//背景
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Adv.*\.ab$")) {//差分
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Chr0(1|3).*\.ab$")) {//キャラ衣装
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Sound001_02_00[5-9]_00[5-9]\.(acb|awb)$")) {//キャラボイス
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Sound001_02_0[1-9][0-9]_0[1-9][0-9]\.(acb|awb)$")) {//キャラボイス
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Sound001_02_[1-9][0-9][0-9]_[1-9][0-9][0-9]\.(acb|awb)$")) {//キャラボイス
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Sound002_01_002_001.acb$")) {//ストーリーボイス
				type = 1;
			} else if (Regex.IsMatch(fileName_, @"^Sound004_[0-9][0-9][0-9]_004.*\.(acb|awb)$")) {//ホームボイス
				type = 2;
			} else if (Regex.IsMatch(fileName_, @"^dance.*\.ia$")) {//ダンス
				type = 3;
			} else if (Regex.IsMatch(fileName_, @"^music.*\.is$")) {//動画
				type = 3;
			} else if (Regex.IsMatch(fileName_, @"^Sound003.*\.(acb|awb)$")) {//効果音
				type = 3;
			}
			return type;
		}
#endregion

#region musicDownload
		public static void musicDownLoadListInit()
		{
			// Clears the list in place; it stays empty until a musicDownLoadListAdd call.
			if (_instance._musicDownloadList != null) {
				_instance._musicDownloadList.Clear();
			}
		}

		//キューシート名からダウンロードリストに追加
		public static void musicDownLoadListAdd(JacketData musicData_)
		{
			// Adds the .acb, and the .awb unless the cue sheet name starts with
			// kSelectSongDataList formatted with 0 and 12. The loop therefore runs once or twice,
			// and each name is added only once.
			string getCuiSheetName = musicData_.CueSheetName;
			bool up = false;
			string combineSheetName = getCuiSheetName + ".acb";
			do {
				if (!_instance._musicDownloadList.Contains(combineSheetName)) {
					_instance._musicDownloadList.Add(combineSheetName);
				}
				// IndexOf(...) != 0 means the name does not begin with that prefix; up then forces
				// exactly one more pass, for the .awb.
				if(getCuiSheetName.IndexOf(string.Format(ConstManager.kSelectSongDataList, 0, 12)) != 0 && !up) {
					combineSheetName = getCuiSheetName + ".awb";
					up = true;
				} else {
					up = false;
				}
			} while (up);
		}

		//インゲーム楽曲でダウンロード
		public static void musicDownLoadListAdd(uint songNameID_) {
			string songName = songNameID_.ToString();
			// songNameID_ 1234567 gives "345" (Substring(2,3)), which is put into
			// kIngameSongDataList.
			string getCuiSheetName = string.Format(ConstManager.kIngameSongDataList, songName.Substring(songName.Length - 5, 3));
			bool up = false;
			string combineSheetName = getCuiSheetName + ".acb";
			do {
				if (!_instance._musicDownloadList.Contains(combineSheetName)) {
					_instance._musicDownloadList.Add(combineSheetName);
				}
				if (getCuiSheetName.IndexOf(string.Format(ConstManager.kSelectSongDataList, 0, 12)) != 0 && !up) {
					combineSheetName = getCuiSheetName + ".awb";
					up = true;
				} else {
					up = false;
				}
			} while (up);
		}

		public static uint musicDownLoadReady()
		{
			// Queues each listed sheet that is missing or of the wrong length (FileExists deletes
			// the latter), with plain names for .acb and .awb. Count and size are set for Download
			// and the progress window.
			uint ret = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			bool md5 = true;
			for (int i = 0; i < _instance._musicDownloadList.Count(); ++i) {
				if (resourceListJsonData.j.ContainsKey(_instance._musicDownloadList[i])) {
					md5 = (Regex.IsMatch(_instance._musicDownloadList[i], @"(\.acb|\.awb)$")) ? false : true;
					if (!FileExists(_instance._musicDownloadList[i], true, md5)) {
						_instance._downloadFileList.Add(_instance._musicDownloadList[i]);
						ret += resourceListJsonData.j[_instance._musicDownloadList[i]].b;
					}
				} else {
					PrideRia.Sys.Log("[error]file non:" + _instance._musicDownloadList[i]);
				}
			}
			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;

			return ret;
		}

		public static void openMusicDownloadWindow(JacketData musicData_, Action<bool> callback_ = null, Action maskOffCallback_ = null)
		{
			// Rebuilds the music list for one song. When nothing needs fetching, callback_
			// receives true at once; otherwise MusicDownloadCtl asks the player first.
			musicDownLoadListInit();
			musicDownLoadListAdd(musicData_);
			uint ret = musicDownLoadReady();
			if (ret > 0) {
				//ウィンドウダウンロードによるゲームストップ処理
				_instance.StartCoroutine(_instance.MusicDownloadCtl(false, false, callback_, maskOffCallback_));
			} else if (callback_ != null) {
				callback_(true);
			}
		}

		public static void openIngameMusicDownloadWindow(uint songNameID_, Action<bool> callback_ = null, Action maskOffCallback_ = null, bool musicDLScene_ = false, bool allDl_ = false)
		{
			musicDownLoadListInit();
			musicDownLoadListAdd(songNameID_);
			uint ret = musicDownLoadReady();
			if (ret > 0) {
				//ウィンドウダウンロードによるゲームストップ処理
				_instance.StartCoroutine(_instance.MusicDownloadCtl(allDl_, musicDLScene_, callback_, maskOffCallback_));
			} else if (callback_ != null) {
				callback_(true);
			}
		}
		public static void MusicDownloadWindow(List<uint> songNameID_, Action<bool> callback_ = null, Action maskOffCallback_ = null)
		{
			// Several songs share one list and one download, and both flags are true, so the
			// confirmation shows the multi-song text.
			musicDownLoadListInit();
			foreach(uint songId_ in songNameID_) {
				musicDownLoadListAdd(songId_);
			}
			uint ret = musicDownLoadReady();
			if (ret > 0) {
				//ウィンドウダウンロードによるゲームストップ処理
				_instance.StartCoroutine(_instance.MusicDownloadCtl(true, true, callback_, maskOffCallback_));
			} else if (callback_ != null) {
				callback_(true);
			}
		}


		private IEnumerator MusicDownloadCtl(bool allDl_, bool musicDLScene_, Action<bool> callback_ = null,  Action maskOffCallback_ = null)
		{
			// next receives the confirmation result: true means the player declined, and callback_
			// then gets false with nothing downloaded. Otherwise the progress window runs,
			// maskOffCallback_ is called, the completion window is shown and callback_ gets true.
			bool next = true;
			yield return StartCoroutine(MusicDownloadCheckWindowOpen(allDl_, musicDLScene_, (bool cancell_)=> { next = cancell_; }));
			yield return 0;
			if (next) {

				if (callback_ != null) {
					callback_(false);
				}
				yield break;
			}

			//ウィンドウ
			yield return StartCoroutine(MusicDownloadWindowOpen());

			//マスクを消す
			if (maskOffCallback_ != null) {
				maskOffCallback_();
			}
			yield return 0;

			//ダウンロード完了ウィンドウ
			yield return StartCoroutine(MusicDownloadAfterWindowOpen());

			//終了したアクション
			if (callback_ != null) {
				callback_(true);
			}
			yield return 0;
		}

		private IEnumerator MusicDownloadCheckWindowOpen(bool allDl_,bool musicDLScene_, Action<bool> delegate_)
		{
			// cancell starts true, so a dialog closed without pressing button 8 counts as a
			// refusal.
			bool cancell = true;
			//WindowTitle
			var windowTitle = LSE.enStr.MenuCommon_Common_MusicDLCheck_WindowTitle;
			//Window Message
			string window = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicDLCheckNew_Window);
			// Each song adds up to two files, so Count / 2 estimates the number of songs: 6 files
			// give 3 and the multi-song text, while 2 files give 1.
			if (_instance._musicDownloadList.Count/2 > 1 || allDl_) {
				//複数曲DL
				windowTitle = LSE.enStr.MenuCommon_Common_MusicAllDLCheck_WindowTitle;
				window = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicAllDLCheck_Window), (_instance._musicDownloadList.Count / 2));
			} else if (musicDLScene_) {
				//個別DL
				window = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicDLCheck_Window);
			}
			bool wait = true;

			string url = "musicDownloadCheck";
			string _title = StringIchuManager.getString(windowTitle);
			string _window = window;
			WindowManager.scrollType type = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> _button = new Dictionary<int, Action>();
			// Button 16 declines and button 8 accepts; both close the dialog, and its close
			// callback ends the wait below.
			_button.Add(16, () => {
				cancell = true;
				WindowManager.close(url);
			});
			_button.Add(8, () => {
				cancell = false;
				WindowManager.close(url);
			});

			WindowManager.boxOpenId12(
				url,
				_title,
				_window,
				type,
				_button,
				() =>
				{
					wait = false;
				});
			//同期
			while (wait) {
				yield return 0;
			}
			yield return 0;

			delegate_(cancell);
		}

		//ウィンドウオープンダウンロード
		private IEnumerator MusicDownloadWindowOpen()
		{
			//ウィンドウクローズ待ち
			bool wait = true;
			bool dlWait = true;
			// Opens the progress window, then waits a frame for its body to exist before finding
			// the labels by child path.
			WindowManager.boxOpenId42(
				"musicDownload",
				StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicDL_WindowTitle),
				Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL") as GameObject,
				WindowManager.scrollType.kScroll03,
				null,
				() =>
				{
					wait = false;
				});
			yield return 0;
			//パーツ取得
			GameObject body = WindowManager.bodyObject("musicDownload");
			//テキスト取得
			UILabel dlLabel = body.transform.FindChild("LabelS_DL_Txt").gameObject.GetComponent<UILabel>();
			dlLabel.text = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicDL_Window);
			//警告文
			GameObject warning = body.transform.FindChild("Ctrl_Gage/LabelS_DL_Warning").gameObject;
			warning.SetActive(true);
			//テキスト取得
			UILabel delText = body.transform.FindChild("Ctrl_Gage/LabelS_DL1").gameObject.GetComponent<UILabel>();
			delText.text = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL);
			//ダウンロードサイズ
			UILabel delFileCount = body.transform.FindChild("Ctrl_Gage/Label_Byte").gameObject.GetComponent<UILabel>();
			delFileCount.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), 0, _downloadSize);
			//ゲージ
			UISprite gage = body.transform.FindChild("Ctrl_Gage/Gage").gameObject.GetComponent<UISprite>();
			gage.fillAmount = 0;
			//パーセント
			UILabel parcent = body.transform.FindChild("Ctrl_Gage/Label_Percent").gameObject.GetComponent<UILabel>();
			parcent.text = "0%";


			yield return new WaitForSeconds(2.0f);

			int par;
			uint completeCount = 0;
			float completeCountF = 0;
			// totalCountF is the downloadSize set by musicDownLoadReady. Progress is completed
			// bytes over it, clamped to 1: 300 of 1200 bytes gives 0.25 and "25%".
			float totalCountF = _downloadSize;
			float tmpSize;

			//ダウンロードスタート
			float lastProgress = 0;
			float parF;
			// required_ is false, so on a failure Download shows error 504 itself and retries when
			// it is closed; the lambda passed as requiredFailed_ is not reached on that path.
			download(() => {
				dlWait = false;
			}, (e_) => {
			}, (size_) => {
				lastProgress = 0;
				completeCount += (uint)size_;
				completeCountF = completeCount;
				delFileCount.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), completeCount, _downloadSize);
				//次ゲージ
				parF = completeCountF / totalCountF;
				parF = (parF > 1) ? 1f : parF;
				gage.fillAmount = parF;
				//次パーセント
				par = (int)(parF * 100);
				parcent.text = par.ToString() + "%";
			}, (www_, size_) => {
				// While a file is transferring, its share is its size times www_.progress, added
				// to the bytes of finished files.
				tmpSize = 0;
				tmpSize = size_ * www_.progress;
				completeCountF = completeCount + tmpSize;
				delFileCount.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), (uint)completeCountF, _downloadSize);
				parF = completeCountF / totalCountF;
				parF = (parF > 1) ? 1f : parF;
				gage.fillAmount = parF;
				//次パーセント
				par = (int)(parF * 100);
				parcent.text = par.ToString() + "%";
			}, false, (clickAction_) => {
				completeCountF  = completeCount;
				delFileCount.text = string.Format(StringIchuManager.getString(LSE.enStr.MenuCommon_Common_VoiceDL_Byte), (uint)completeCountF, _downloadSize);
				parF = completeCountF / totalCountF;
				parF = (parF > 1) ? 1f : parF;
				gage.fillAmount = parF;
				//次パーセント
				par = (int)(parF * 100);
				parcent.text = par.ToString() + "%";
			}, false);
			//同期
			while (dlWait) {
				yield return 0;
			}
			//消滅が先走ってしまう
			gage.fillAmount = 1;
			parcent.text = "100%";
			yield return new WaitForSeconds(2.0f);
			//ウィンドウクローズ
			WindowManager.close("musicDownload");
			//同期
			while (wait) {
				yield return 0;
			}
			yield return 0;
		}

		//ダウンロード完了ウィンドウ
		private IEnumerator MusicDownloadAfterWindowOpen()
		{
			//ウィンドウクローズ待ち
			bool wait = true;
			// Waits until the completion dialog's close callback reports it has closed.
			string url = "musicDownloadAfter";
			string _title = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicDLEnd_WindowTitle);
			string _window = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_MusicDLEndNew_Window);
			WindowManager.scrollType type = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> _button = new Dictionary<int, Action>();
			_button.Add(4, () => {
				WindowManager.close(url);
			});

			WindowManager.boxOpenId02(
				url,
				_title,
				_window,
				type,
				_button,
				() =>
				{
					wait = false;
				});
			//同期
			while (wait) {
				yield return 0;
			}
			yield return 0;
		}

#endregion musicDownload

#region liveDownload
		public static void liveDownLoadListInit()
		{
			if (_instance._liveDownloadList != null) {
				_instance._liveDownloadList.Clear();
			}
		}

		//楽曲と難易度からファイル名を追加
		public static void liveDownLoadListAdd(ushort songID_, int diff_) {
			// From the song and difficulty data it queues effect_file_name plus "E.ia" and "O.ia",
			// and music_file_name plus ".is", each once.
			string combineAccessWhite = DataManager.songInData(songID_, diff_).effect_file_name;
			combineAccessWhite += "E.ia";
			if (!_instance._liveDownloadList.Contains(combineAccessWhite)) {
				_instance._liveDownloadList.Add(combineAccessWhite);
			}
			combineAccessWhite = DataManager.songInData(songID_, diff_).effect_file_name;
			combineAccessWhite += "O.ia";
			if (!_instance._liveDownloadList.Contains(combineAccessWhite)) {
				_instance._liveDownloadList.Add(combineAccessWhite);
			}
			string combineLiveName = DataManager.songInData(songID_, diff_).music_file_name;
			combineLiveName += ".is";
			if (!_instance._liveDownloadList.Contains(combineLiveName)) {
				_instance._liveDownloadList.Add(combineLiveName);
			}
		}

		public static uint liveDownLoadReady()
		{
			// Same filtering as musicDownLoadReady, applied to the live list.
			uint ret = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			bool md5 = true;
			for (int i = 0; i < _instance._liveDownloadList.Count(); ++i) {
				if (resourceListJsonData.j.ContainsKey(_instance._liveDownloadList[i])) {
					md5 = (Regex.IsMatch(_instance._liveDownloadList[i], @"(\.acb|\.awb)$")) ? false : true;
					if (!FileExists(_instance._liveDownloadList[i], true, md5)) {
						_instance._downloadFileList.Add(_instance._liveDownloadList[i]);
						ret += resourceListJsonData.j[_instance._liveDownloadList[i]].b;
					}
				} else {
					PrideRia.Sys.Log("[error]file non:" + _instance._liveDownloadList[i]);
				}
			}
			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;

			return ret;
		}

		//ボイスカテゴリー別ダウンロード
		public static void changeVoiceDownload(List<string> cueSheetNames_, Action endDelegate_)
		{
			// Queues the given sheet names without any disk check; each must be a key in the
			// resource list. It then sets the totals and starts the download with the adv loading
			// overlay, and endDelegate_ runs afterwards.
			uint ret = 0;
			if (_instance._downloadFileList != null) {
				_instance._downloadFileList.Clear();
				_instance._downloadFileList = null;
			}
			_instance._downloadFileList = new List<string>();

			for (int i = 0; i < cueSheetNames_.Count(); ++i) {
				PrideRia.Sys.Log("fileName:" + cueSheetNames_[i]);
				if (!_instance._downloadFileList.Contains(cueSheetNames_[i])) {
					_instance._downloadFileList.Add(cueSheetNames_[i]);
					ret += resourceListJsonData.j[cueSheetNames_[i]].b;
				}
			}

			_instance._downloadCount = (uint)_instance._downloadFileList.Count();
			_instance._downloadSize = ret;

			_instance.StartCoroutine(_instance.ChangeVoiceDownloadProcess(endDelegate_));
		}

		private IEnumerator ChangeVoiceDownloadProcess(Action endDelegate_)
		{
			//ゲームストップ
			LoadingCtlManager.advDlDraw(true);

			// The total is captured here, so a list rebuilt during the download does not change
			// the percentages.
			uint totalSize = _downloadSize;
			uint completeSize = 0;
			float tmpSize = 0;

			//ダウンロード処理
			bool dlWait = true;

			float lastProgress = 0;
			float tmpPar;
			// required_ is false, as in MusicDownloadWindowOpen, so failures are handled by
			// Download's own error 504 prompt.
			download(() => {
				dlWait = false;
			}, (e_) => {
			}, (size_) => {
				completeSize += size_;
				// Progress is sent as a percentage: 512 of 2048 bytes gives 25.
				tmpPar = (float)completeSize / (float)totalSize * 100;
				lastProgress = 0;
				LoadingCtlManager.advPercentValue(tmpPar);
			}, (www_, size_) => {
				tmpSize = 0;
				tmpSize = size_ * www_.progress;
				uint sum = (uint)tmpSize + completeSize;
				tmpPar = (float)sum / (float)totalSize * 100;
				LoadingCtlManager.advPercentValue(tmpPar);
			}, false, (clickAction_) => {
				//ゲージストップ　ローディング灰色
				LoadingCtlManager.connectingDraw(false);
				//エラー表示
				LoadingCtlManager.advErrorDraw(true);
				tmpPar = (float)completeSize / (float)totalSize * 100;
				LoadingCtlManager.advPercentValue(tmpPar);
				//リトライ
				LoadingCtlManager.advButtonRetryAction(clickAction_);
			}, false);
			//同期
			while (dlWait) {
				yield return 0;
			}

			//消滅が先走ってしまう
			yield return new WaitForSeconds(2.0f);

			//ゲームスタート
			LoadingCtlManager.advDlDraw(false);
			yield return 0;

			endDelegate_();
		}

        //ライブ
        public static void openLiveDownloadWindow(ushort songID_, int diff_, Action callback_ = null)
		{
			//楽曲に必要なファイルのみを格納する
			liveDownLoadListInit();
			// Builds the live list for one song and difficulty; with nothing missing, callback_
			// runs at once and no overlay is shown.
			liveDownLoadListAdd(songID_, diff_);
			uint ret = liveDownLoadReady();
			if (ret > 0) {
				_instance.StartCoroutine(_instance.liveDownloadCtl(callback_));
			} else if (callback_ != null) {
				callback_();
			}
		}

		//ライブ用ダウンロード制御
		private IEnumerator liveDownloadCtl(Action callback_ = null)
		{
			//ダウンロード処理
			yield return StartCoroutine(LiveDownload());
			// callback_ runs only after LiveDownload, including its two-second pause, has
			// finished.
			if(callback_ != null) {
				callback_();
			}
			yield return 0;
		}


		//ライブ用ダウンロード処理
		private IEnumerator LiveDownload()
		{
			//ゲームストップ
			LoadingCtlManager.advDlDraw(true);

			// Same progress flow as ChangeVoiceDownloadProcess, without a completion callback of
			// its own.
			uint totalSize = _downloadSize;
			uint completeSize = 0;
			float tmpSize = 0;

			//ダウンロード処理
			bool dlWait = true;

			float lastProgress = 0;
			float tmpPar;
			download(() => {
				dlWait = false;
				PrideRia.Sys.Log("0x0E03 : All Download End");
			}, (e_) => {
			}, (size_) => {
				completeSize += size_;
				tmpPar = (float)completeSize / (float)totalSize * 100;
				lastProgress = 0;
				LoadingCtlManager.advPercentValue(tmpPar);
			}, (www_, size_) => {
				tmpSize = 0;
				tmpSize = size_ * www_.progress;
				uint sum = (uint)tmpSize + completeSize;
				tmpPar = (float)sum / (float)totalSize * 100;
				LoadingCtlManager.advPercentValue(tmpPar);
			}, false, (clickAction_) => {
				//ゲージストップ　ローディング灰色
				LoadingCtlManager.connectingDraw(false);
				//エラー表示
				LoadingCtlManager.advErrorDraw(true);
				tmpPar = (float)completeSize / (float)totalSize * 100;
				LoadingCtlManager.advPercentValue(tmpPar);
				//リトライ
				LoadingCtlManager.advButtonRetryAction(clickAction_);
			}, false);
			//同期
			while (dlWait) {
				yield return 0;
			}

			//消滅が先走ってしまう
			yield return new WaitForSeconds(2.0f);

			//ゲームスタート
			LoadingCtlManager.advDlDraw(false);
			yield return 0;
		}

		/// <summary>
		/// Returns false when any required part is missing from the list or from disk. The parts
		/// are those musicDownLoadListAdd fetches: the .acb, and the .awb unless the name starts
		/// with the select-song prefix.
		/// </summary>
		public static bool musicFileCheck(string fileName_)
		{
			bool ret1 = true;
			bool ret2 = true;
			bool up = false;
			string combineSheetName = fileName_ + ".acb";

			do {
				if (resourceListJsonData.j.ContainsKey(combineSheetName)) {
					// ret1 is the hashing flag, false for .acb and .awb, and every name built here
					// ends that way. FileExists therefore uses plain names, and it deletes a file
					// of the wrong length.
					ret1 = (Regex.IsMatch(combineSheetName, @"(\.acb|\.awb)$")) ? false : true;
					if (!FileExists(combineSheetName, true, ret1)) {
						ret2 = false;
					}
				} else {
					PrideRia.Sys.Log("[error]file non:" + combineSheetName);
					ret2 = false;
				}

				// The same prefix test as musicDownLoadListAdd decides whether the .awb is checked
				// too.
				if (fileName_.IndexOf(string.Format(ConstManager.kSelectSongDataList, 0, 12)) != 0 && !up) {
					combineSheetName = fileName_ + ".awb";
					up = true;
				} else {
					up = false;
				}
			} while (up);
			return ret2;
		}

		//インゲーム楽曲のファイルチェック
		public static bool ingameMusicFileCheck(string songNameID_)
		{
			bool ret = true;
			string songName = songNameID_;
			// Derives the sheet name from the string id the same way as the uint
			// musicDownLoadListAdd, then checks its parts.
			ret = musicFileCheck(string.Format(ConstManager.kIngameSongDataList, songName.Substring(songName.Length - 5, 3)));
			return ret;
		}

#endregion

		//アセットバンドルをファイルから読み込む
		public static UnityEngine.Object CreateFromFileLoad(string assetBundleName_, string fileName_)
		{
			// Loads the file with LoadFromFile, without decryption or header rewriting, and caches
			// the bundle in _binCache under assetBundleName_. A cached bundle is reused, and only
			// the asset named fileName_ is returned.
			UnityEngine.Object ret = null;
			if (resourceListJsonData.j.ContainsKey(assetBundleName_)) {
				PrideRia.Sys.Log("CreateFromFile[" + assetBundleName_ + "]：リスト有り");
				var resData = resourceListJsonData.j[assetBundleName_];
				_instance.pathCreate(
					_instance._dirctoryPath,
					new List<string>(resData.a.Split('/')),
					assetBundleName_,
					path_ =>
					{
						if (_instance._binCache.ContainsKey(assetBundleName_) == true) {
							PrideRia.Sys.Log("CreateFromFile[" + assetBundleName_ + "]：キャッシュ有り");
							ret = _instance._binCache[assetBundleName_].LoadAsset(fileName_);
						} else {
							PrideRia.Sys.Log("CreateFromFile[" + assetBundleName_ + "]：キャッシュ無し");
							if (ES2.Exists(path_) == true) {
								try {
									_instance._binCache[assetBundleName_] = UnityEngine.AssetBundle.LoadFromFile(path_);
									ret = _instance._binCache[assetBundleName_].LoadAsset(fileName_);
								} catch (SystemException) {
									// If loading throws, the cache entry and the file are removed
									// and lostFileCheck is saved, so the next list build takes its
									// lost-file branch.
									_instance._binCache.Remove(assetBundleName_);
									ES2.Delete(path_);
									DataManager.requiredInfoData.lostFileCheck = 1;
									DataManager.requiredInfoUpdate();
									ret = null;
								}
							} else {
								DataManager.requiredInfoData.lostFileCheck = 1;
								DataManager.requiredInfoUpdate();
							}
						}
					});
			} else {
				PrideRia.Sys.Log("CreateFromFile[" + assetBundleName_ + "]：無し");
			}
			PrideRia.Sys.Log("CreateFromFile["+ assetBundleName_ + "]：loading = " + fileName_);
			return ret;
		}

		public static bool ResourceFileCheck(string resourceName_)
		{
			// Checks only that the file exists, not its length, and creates the directories along
			// the way through pathCreate. A listed but missing file sets lostFileCheck, and an
			// unlisted name just returns false.
			bool ret = false;
			if (resourceListJsonData.j.ContainsKey(resourceName_)) {
				var resData = resourceListJsonData.j[resourceName_];
				_instance.pathCreate(
					_instance._dirctoryPath,
					new List<string>(resData.a.Split('/')),
					resourceName_,
					path_ =>
					{
						ret = ES2.Exists(path_);
					});
				if (ret == false) {
					DataManager.requiredInfoData.lostFileCheck = 1;
					DataManager.requiredInfoUpdate();
				}
				return ret;
			}
			return false;
		}

		//インゲーム楽曲でダウンロード
		public static void eventBingoMusicDownload(uint songNameID_, Action<bool> callback_ = null, Action maskOffCallback_ = null, bool musicDLScene_ = false, bool allDl_ = false)
		{
			// Same list building as openIngameMusicDownloadWindow, but it skips the confirmation
			// dialog and goes straight to the progress window.
			musicDownLoadListInit();
			musicDownLoadListAdd(songNameID_);
			uint ret = musicDownLoadReady();
			if (ret > 0) {
				//ウィンドウダウンロードによるゲームストップ処理
				_instance.StartCoroutine(_instance.EventBingoMusicDownloadCtl( allDl_, musicDLScene_, callback_, maskOffCallback_));
			} else if (callback_ != null) {
				callback_(true);
			}
		}

		//ビンゴ専用楽曲ダウンロードマネージャ
		private IEnumerator EventBingoMusicDownloadCtl(bool allDl_, bool musicDLScene_,  Action<bool> callback_ = null, Action maskOffCallback_ = null)
		{
			//ウィンドウ
			yield return StartCoroutine(MusicDownloadWindowOpen());
			//マスクを消す
			if (maskOffCallback_ != null) {
				maskOffCallback_();
			}
			yield return 0;
			//終了ウィンドウ
			yield return StartCoroutine(MusicDownloadAfterWindowOpen());

			//終了したアクション
			if (callback_ != null) {
				callback_(true);
			}

			yield return 0;
		}

		//ボイスが実装されているキャラ
		public static bool isVoiceChara(ushort charaId_)
		{
			// True only after createCharaAnyVoiceList has built the cache and at least one c 4
			// entry has f equal to charaId_.
			if (_instance._charaAnyVoiceList == null) {
				return false;
			}

			if (!_instance._charaAnyVoiceList.ContainsKey(charaId_)) {
				return false;
			}
			return true;
		}

		//ファイルが存在するかチェック
		public static bool titleResourceCheck(List<string> fileName_, bool md5_ = true)
		{
			// Every name must be in the resource list and on disk with the right length.
			// Wrong-length files are kept, since errorDelete_ is false, and an empty list returns
			// true.
			if (_instance._resourceListJsonData == null) {
				return false;
			}
			bool exists = true;

			// Stops at the first failing name.
			for (int i = 0; i < fileName_.Count; ++i) {
				if (!FileExists(fileName_[i], false, md5_)) {
					exists = false;
					break;
				}
			}
			return exists;
		}

		public static bool customMenuBgResourceCheck(List<string> fileName_) {

			// The same check, with hashed file names.
			bool ret = titleResourceCheck(fileName_);
			
			return ret;
		}

		/// <summary>
		/// ダウンロードファイルに保持されているボイスフラグをチェック
		/// </summary>
		public static bool isDownloadVoiceUpdate(){
			// Reads whatever _downloadFileList the last builder produced; both the .acb and the
			// .awb of kDownloadVoice must be in it.
			bool ret = false;
			if (_instance._downloadFileList != null) {
				ret = (_instance._downloadFileList.Contains(ConstManager.kDownloadVoice + ".acb") && _instance._downloadFileList.Contains(ConstManager.kDownloadVoice + ".awb"));
			}
			return ret;
		}

		public static ResourceListJsonData resourceListJsonData
		{
			// These static properties read and write _instance directly, so they throw
			// NullReferenceException before Awake has set it.
			get { return _instance._resourceListJsonData; }
			set { _instance._resourceListJsonData = value; }
		}

		public static ResourceListJsonData requiredListJsonData
		{
			get { return _instance._requiredListJsonData; }
			set { _instance._requiredListJsonData = value; }
		}

		public static string directoryPath
		{
			// Only code inside this class can read the path through this property, while any code
			// can set it.
			private get { return _instance._dirctoryPath; }
			set { _instance._dirctoryPath = value; }
		}

		public static uint downloadCount
		{
			get { return _instance._downloadCount; }
			set { _instance._downloadCount = value; }
		}

		public static uint downloadSize
		{
			get { return _instance._downloadSize; }
			set { _instance._downloadSize = value; }
		}

		public static int createCount
		{
			get { return _instance._createCount; }
			set { _instance._createCount = value; }
		}

		//リソース復旧中
		public static bool resourcesRecoveryMode
		{
			get { return _instance._resourcesRecoveryMode; }
			set { _instance._resourcesRecoveryMode = value; }
		}

		//キャラ毎都度ダウンロードのボイスカテゴリーリスト
		public static Dictionary<ushort, List<string>> charaAnyVoiceList {
			get { return _instance._charaAnyVoiceList; }
			private set { _instance._charaAnyVoiceList = value; }
		}

		public static UIFont seuratCapieProB
		{
			// iChuFont01 returns the same UIFont; both are null until settingFont succeeds.
			get { return _instance._seuratCapieProB; }
		}

		//フォント
		public static UIFont iChuFont01
		{
			get { return _instance._seuratCapieProB; }
		}

		/// <summary>
		/// ThreadAction polls _status for these values. _kNon means no request is pending, and it
		/// is what the list-building entry points check before they start.
		/// </summary>
		private enum status
		{
			_kNon,					//無
			_kCreateDownloadFileName, //作成中
			_kCreateRecoveryFileName, //復旧モード
			_kCreateRequiredFileName, //必須データ作成中
			_kZipNon,				//無し
			_kZipArchive,			//アーカイブ展開中
		};
	}
}
