/*
 * Downloads versioned asset bundles over HTTP into persistent storage, then loads those local
 * files either to place a scene's prefabs or to hand out individual assets. SetAssetBundleInfo
 * must supply the list before StartDownloadAssetBundle runs. The download coroutine asks
 * ProcessOfWWW to start a request only when the revision stored in PlayerPrefs is older. It then
 * watches progress, writes the bytes to disk, extracts the prefab-list XML for scene bundles, and
 * records the new revision. Scene loads read that XML and the local bundle, then instantiate
 * prefabs under their parents. m_www doubles as a busy flag shared by the download and scene-load
 * coroutines, while individual loads use m_www2 and a single bundle that must be unloaded before
 * the next load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;

namespace PrideRia
{
	public class AssetBundleManager : MonoBehaviour
	{
		/// <summary>
		/// Appended to every bundle name for both the download URL and the local file, giving names
		/// of the form &lt;Name&gt;_android.unity3d.
		/// </summary>
		const string m_targetSufix = "_android";
		
		/// <summary>
		/// Compared against stcAssetBundleInfo.Type as an int; during download only Scene adds a
		/// step (XML extraction), and the other values are written to disk the same way.
		/// </summary>
		public enum enAssetBundleType
		{
			Scene	= 0,	//	シーン名。解凍された[シーン名]_android.unity3d内のPrefabListIn[シーン名].bytesを読み取る
			Individual = 1,
			Unused = 99,
		}

		//	まとめて扱うと重い、もしくは使わないタイミング、
		//	バリエーション存在に応じて更新したいなどのため、それぞれを分けで管理する形とした
		public struct stcAssetBundleInfo
		{
			/// <summary>
			/// Name is both the base of the bundle file name and the suffix of the PlayerPrefs
			/// version key.
			/// </summary>
			public string			Name;
			/// <summary>
			/// Parsed with int.Parse when deciding whether to download and when saving, so it must
			/// hold integer text or a FormatException is thrown.
			/// </summary>
			public string			Revision;
			public int				Type;
		};
		
		/// <summary>
		/// One queued request for GetIndividualAssetWithList, filled by AddListLoadAssetInfo.
		/// </summary>
		public class IndividualAssetInfo
		{
			public string			AssetName;
			public System.Type		AssetType;
		}
		
		/// <summary>
		/// Non-null while a download or scene-bundle load is in progress; _LoadAssetsInScene waits
		/// until it returns to null before starting.
		/// </summary>
		private WWW					m_www;
		/// <summary>
		/// Kept separate from m_www so individual loads wait only on each other and on prefab
		/// creation, not on scene downloads.
		/// </summary>
		private WWW					m_www2;
		
		private AssetBundle			m_assetBundleScene;
		private AssetBundle			m_assetBundleIndividual;
		
		public const int			MAX_PER	= 100;
		
		/// <summary>
		/// True for the whole run of CreatePrefabsInScene; both scene and individual loads wait
		/// while it is set.
		/// </summary>
		bool						m_isCreatingPrefabInScene;
		/// <summary>
		/// Set by a scene load that is queued behind another one, so the earlier load's finish
		/// leaves IsLoadingNow true.
		/// </summary>
		bool						m_isWaiting;
		/// <summary>
		/// Handshake between _DownloadAssetBundle and OutputPrefabListXml: the first polls for
		/// finish, then checks the error flag.
		/// </summary>
		bool						m_isFinishedOutputPrefabListXml;
		bool						m_isErrorOutputPrefabListXml;
		bool						m_isDownloadAssetBundlePhase;
		List<IndividualAssetInfo>	m_loadAssetInfoList;
		/// <summary>
		/// Stall detection state: the progress seen last frame, and the time a stall began, where 0
		/// means no stall timer is running.
		/// </summary>
		float						m_wwwProgressPrev;
		float						m_timeStopDownload;
		bool						m_isTimeOut;

		List<stcAssetBundleInfo>	m_assetBundleInfoList;

		public delegate void OnCreatePrefabsInSceneFinished();
		/// <summary>
		/// Holds the callback of the scene load in progress; it is invoked once when prefabs are
		/// placed and then cleared.
		/// </summary>
		public OnCreatePrefabsInSceneFinished onCreatePrefabsInSceneFinished;
		
		/// <summary>
		/// The key "AssetBundleVer_" + Name stores the last successfully saved revision as an int.
		/// </summary>
		public const string			ASSETBUNDLE_VER_SAVE_KEY_PREFIX = "AssetBundleVer_";
		
		public float ProgressOfWWW
		{
			// Returns 0 when no request is active, for example while an up-to-date bundle is being
			// skipped.
			get {
				if (m_www != null) {return m_www.progress;}
				Sys.LogWarning("m_www is null");
				return 0f;
			}
		}
		public int AssetBundleCount{get; set;}
		/// <summary>
		/// Incremented only for bundles actually fetched and saved; up-to-date bundles that are
		/// skipped are not counted.
		/// </summary>
		public int DownloadedAssetBundleCount{get; private set;}
		public bool IsDownloadAssetBundlePhase{get{return m_isDownloadAssetBundlePhase;}}
		public bool IsStartingLoadIndividual{get; set;}
		public bool IsLoadingNow{get; private set;}
		public Object IndividualAsset{get; private set;}
		public List<Object> IndividualAssetList{get; private set;}
		public bool IsGotAsset{get; private set;}
		public bool CanGetAsset{get; private set;}
		/// <summary>
		/// True only when no individual load is starting and the previous individual bundle has
		/// been unloaded.
		/// </summary>
		public bool CanLoadIndividual{get{return (!IsStartingLoadIndividual && m_assetBundleIndividual == null);}}
		public bool IsDownloadError{get; set;}
		public bool IsSaveFileError{get; set;}

		static AssetBundleManager m_instance; //保持用インスタンス
		
		/// <summary>
		/// Returns null until some instance's Awake has run.
		/// </summary>
		public static AssetBundleManager GetInstance()
		{
			return m_instance;
		}


		/// <summary>
		/// Only the first instance becomes the singleton, but every instance resets its own state;
		/// the bundle list starts null, so SetAssetBundleInfo is required before a download.
		/// </summary>
		void Awake ()
		{
			Sys.Assert(m_instance == null, "AssetBundleManger.Awake(), m_instance != null");
			if (m_instance == null)
			{
				m_instance = this;
			}
			m_www = null;
			m_www2 = null;
			m_assetBundleScene = null;
			m_assetBundleIndividual = null;
			
			AssetBundleCount = 0;
			DownloadedAssetBundleCount = 0;
			m_isCreatingPrefabInScene = false;
			m_isWaiting = false;
			IsLoadingNow = false;
			m_isDownloadAssetBundlePhase = false;
			CanGetAsset = false;
			IndividualAssetList = new List<Object>();
			m_loadAssetInfoList = new List<IndividualAssetInfo>();
			IsStartingLoadIndividual = false;
			IsDownloadError = false;
			IsSaveFileError = false;
			m_wwwProgressPrev = 0f;
			m_timeStopDownload = 0f;
			m_isTimeOut = false;
			m_assetBundleInfoList = null;
		}
		
		void Start ()
		{
		}

		/// <summary>
		/// Resets both counters before a new download run.
		/// </summary>
		public void InitDownloadAssetBundleCount()
		{
			AssetBundleCount = 0;
			DownloadedAssetBundleCount = 0;
		}
		
		public void StartDownloadAssetBundle()
		{
			// The phase flag drops back to false when the coroutine ends, including after an error
			// break, since every break exits the foreach to the final line.
			m_isDownloadAssetBundlePhase = true;
			StartCoroutine(_DownloadAssetBundle ());
		}

		IEnumerator _DownloadAssetBundle()
		{
			// Bundles are processed one at a time in list order.
			foreach (var item in m_assetBundleInfoList) {
				// ProcessOfWWW runs synchronously up to its first yield, so m_www already holds
				// the new request, or null for an up-to-date bundle, when this call returns.
				StartCoroutine (ProcessOfWWW (item));
				yield return new WaitForEndOfFrame();

				var ab = item;
				Sys.Log(ab.Name + "のダウンロードを開始します");
				
				//	ダウンロードが終わるまでループ
				m_wwwProgressPrev = 0f;
				// Timeout state is reset per bundle.
				m_isTimeOut = false;
				while (m_www != null && m_www.isDone == false)
				{
					if (m_www.error != null) {break;}
					//	前回のプログレス値と比較して進んでいるかをチェック
					if ((int)(m_wwwProgressPrev*100) == (int)(m_www.progress*100))
					{
						// Progress is compared in whole percent, so 0.423 and 0.427 both give 42
						// and count as no progress. The first such frame records Time.time; if a
						// stall starts at t=100, the loop times out at t=160.
						if (m_timeStopDownload < 0.01f){m_timeStopDownload = Time.time;}
						else if (m_timeStopDownload+60f <= Time.time)
						{
							//	タイムアウト
							m_timeStopDownload = 0f;
							m_isTimeOut = true;
							Sys.LogWarning("*****************タイムアウト***************");
							break;
						}
					}
					else
					{
						// Any whole-percent gain cancels the stall timer.
						m_timeStopDownload = 0f;
					}
					m_wwwProgressPrev = m_www.progress;
					yield return new WaitForEndOfFrame();
				}
				// A request error or timeout stops the whole remaining list, and IsDownloadError
				// stays set for the caller to check.
				if (m_www != null && m_www.error != null)
				{
					//	エラー発生
					IsDownloadError = true;
					//	以降の処理は必要ないので抜ける
					break;
				}
				if (m_isTimeOut)
				{
					//	エラー発生
					IsDownloadError = true;
					//	以降の処理は必要ないので抜ける
					break;
				}
				
				// Null here means the bundle was up to date and skipped, or a scene bundle that
				// has already been released.
				if (m_www != null)
				{
					// The file name is the last URL segment, such as town_android.unity3d.
					string[] splitUrl = m_www.url.Split('/');
					string fileName = splitUrl[(splitUrl.Length-1)];
					
					if (m_www.error == null)
					{
						//	アセットバンドルをファイルへ書き出し
						string path = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
						try{
							// Only IOException is handled; on it the loop stops with
							// IsSaveFileError set and no revision recorded.
							System.IO.File.WriteAllBytes(path, m_www.bytes);
						}catch(System.IO.IOException e){
							Sys.Log(e);
							m_www = null;
							IsSaveFileError = true;
							//	以降の処理は必要ないので抜ける
							break;
						}

						//	シーンアセットの場合は、シーン内に配置するプレハブリストのxmlも
						//	ファイルに書き出し
						//	ファイル名は下線区切りで一番前の[0]がシーン名
						var abInfo = item;
						// The scene name is the text before the first underscore, so
						// town_android.unity3d yields town.
						if (abInfo.Type == (int)enAssetBundleType.Scene)
						{
							m_isFinishedOutputPrefabListXml = false;
							// OutputPrefabListXml takes the bundle from m_www and sets m_www to
							// null, so for scene bundles the later m_www checks fail.
							StartCoroutine(OutputPrefabListXml (fileName.Split('_')[0]));
							while(m_isFinishedOutputPrefabListXml == false)
							{
								yield return new WaitForEndOfFrame();
							}
						}
						
						//	書き出しで何らかのエラーが発生した
						if (m_isErrorOutputPrefabListXml)
						{
							m_www = null;
							IsSaveFileError = true;
							//	以降の処理は必要ないので抜ける
							break;
						}

						//	バージョン情報を保存してディスク書き出し
						PlayerPrefs.SetInt(ASSETBUNDLE_VER_SAVE_KEY_PREFIX + item.Name, int.Parse(item.Revision));
						PlayerPrefs.Save();
						Sys.Log(fileName + "のバージョン情報を保存しました : ver="+item.Revision);
					}
					else
					{
						Sys.LogError(m_www.error + ", FileName:" + fileName);
					}
					
					//	wwwを解放
					if (m_www != null)
					{
						m_www = null;
					}
					
					// Counts one more bundle fetched and saved, for progress against
					// AssetBundleCount.
					++DownloadedAssetBundleCount;
				}
			}

			m_isDownloadAssetBundlePhase = false;
		}
		
		/// <summary>
		/// Loads the TextAsset PrefabListIn&lt;scene&gt; from the just-downloaded bundle and writes
		/// it to persistentDataPath as PrefabListIn&lt;scene&gt;.bytes, the file LoadPrefabXml
		/// reads later. If the asset is missing, no file is written and no error is flagged. The
		/// bundle is always unloaded, m_www cleared and the finish flag raised, which releases the
		/// waiting download loop.
		/// </summary>
		IEnumerator OutputPrefabListXml(string sceneName)
		{
			m_isErrorOutputPrefabListXml = false;

			string xmlAssetName = "PrefabListIn" + sceneName;

			// Requires m_www to still hold the completed download.
			m_assetBundleScene = m_www.assetBundle;
			AssetBundleRequest abRequest = m_assetBundleScene.LoadAssetAsync(xmlAssetName, typeof(TextAsset));
			while(abRequest.isDone == false)
			{
				yield return new WaitForEndOfFrame();
			}
			//	Prefabリストxml読み込み。assetBundleのアンロードは後
			if (abRequest.asset != null)
			{
				var xmlFile = abRequest.asset as TextAsset;

				//	プレハブリストのXmlファイルをディスク書き出し
				string path = string.Format("{0}/{1}", Application.persistentDataPath, xmlAssetName+".bytes");
				try{
					System.IO.File.WriteAllBytes(path, xmlFile.bytes);
				}catch(System.IO.IOException e){
					Sys.Log(e);
					m_isErrorOutputPrefabListXml = true;
				}
			}
			// Unload(true) also drops the loaded TextAsset; its bytes were already written to disk
			// above.
			m_assetBundleScene.Unload(true);
			m_assetBundleScene = null;
			m_www = null;
			
			m_isFinishedOutputPrefabListXml = true;
		}
		
		/// <summary>
		/// Starts a download only when the stored revision, default 0, is lower than the list's
		/// revision: stored 3 with Revision "4" downloads, while "3" sets m_www to null so the
		/// caller skips it.
		/// </summary>
		IEnumerator ProcessOfWWW(stcAssetBundleInfo abInfo)
		{
			string	assetName = abInfo.Name;
			string	saveKey = ASSETBUNDLE_VER_SAVE_KEY_PREFIX + assetName;
			
			int		saveVer = PlayerPrefs.GetInt(saveKey, 0);
			if (saveVer < int.Parse(abInfo.Revision))
			{
				// Adds an HTTP Basic Authorization header built from base64-encoded ASCII
				// credentials.
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers["Authorization"] = "Basic " + System.Convert.ToBase64String(
					System.Text.Encoding.ASCII.GetBytes("<USERNAME>:<PASSWORD>"));

				// The request URL is a fixed base followed by <Name>_android.unity3d.
				string url = "http://bundles.example:8823/Jong_AssetBundles/0939/";
				url += assetName + m_targetSufix + ".unity3d";
				
				//	wwwを新規生成。途中で「m_www != null」で、ダウンロード中
				//	「m_www = null」でダウンロード完了と判定
				m_www = new WWW(url, null, headers);
				// This coroutine only waits for completion; _DownloadAssetBundle polls m_www
				// itself.
				yield return m_www;
			}
			else
			{
				//	同じバージョンのための処理スキップなので、NULLとしておく
				m_www = null;
			}
		}

		#region シーンアセットバンドルのロード関連
		//	シーン内のアセットを取得する。
		//	取得する場合はtrue、ローカルのバンドルを使うように指定されてなければfalseを返す
		public bool LoadAssetsInScene(string sceneName, OnCreatePrefabsInSceneFinished dlgt)
		{
			// The scene's root object decides the path. With UseAssetBundle set, IsLoadingNow
			// turns on before the coroutine starts and the callback runs later; otherwise the
			// callback runs synchronously before false is returned.
			var getObject = MultiSceneManager.GetInstance().GetRootList()[sceneName];
			Sys.Assert(getObject != null, "LoadAssetsInScene, getObject == null");
			var root = getObject.GetComponent<MultiSceneRoot>();

			if (root.UseAssetBundle)
			{
				IsLoadingNow = true;
				StartCoroutine(_LoadAssetsInScene(sceneName, dlgt));
				return true;
			}
			else
			{
				//	バンドルを使わないなら、コールバックを直実行
				dlgt();
				return false;
			}
		}
		
		IEnumerator _LoadAssetsInScene(string sceneName, OnCreatePrefabsInSceneFinished dlgt)
		{
			// Waits for MultiSceneManager to finish loading the scene itself, then for any
			// download, scene-bundle load or prefab creation to end.
			while (MultiSceneManager.GetInstance().IsLoadingNow == true)
			{
				Sys.Log("MultiSceneManagerによるシーンのロード完了待ち");
				yield return new WaitForEndOfFrame();
			}
			
			//	プレハブ作成コルーチン、もしくは個別アセット読み込び待ちコルーチン処理中なら、終わるのを待つ
			while (m_isCreatingPrefabInScene == true || m_www != null)
			{
				// Marks that a later load is queued, so the finishing CreatePrefabsInScene leaves
				// IsLoadingNow true.
				m_isWaiting = true;
				yield return new WaitForEndOfFrame();
			}
			m_isWaiting = false;
			
			// Only one callback field exists; the waits above ensure the previous load has already
			// invoked and cleared it.
			onCreatePrefabsInSceneFinished = dlgt;
			
			//	シーン作成に必要なxmlの読み込みと、作成
			AllPrefabs prefabs = null;
			// Reads the XML written during the download phase, so the scene bundle must have been
			// downloaded at least once.
			LoadPrefabXml(sceneName, out prefabs);
			
			//	アセットバンドルのシーンアセットの読み込み
			//		http://docs.unity3d.com/ScriptReference/WWW.html
			//		「On Android, the path should be prefixed with "jar:file://" and on iOS it is "file://".」
			//		読み込む場所の先頭の"/"を削除しないと、Webreqest Error
			string dataPath = Application.persistentDataPath;
			if (Application.persistentDataPath[0] == '/')
			{
				dataPath = dataPath.Remove(0, 1);
			}
			string path = "file:///" + dataPath + "/" + sceneName + m_targetSufix + ".unity3d";
		
			//	wwwを新規生成。途中で「m_www != null」で、ダウンロード中
			//	「m_www = null」でダウンロード完了と判定
			m_www = new WWW(path);
			yield return m_www;
			Sys.Log("path=" + path + " , m_www fin!");
			
			//	アセットバンドルの抽出
			m_assetBundleScene = m_www.assetBundle;
			
			//	Prefabをシーンに配置
			StartCoroutine(CreatePrefabsInScene(prefabs));
		}

		/// <summary>
		/// Issues every asset load first, waits for all of them, then instantiates in XML order, so
		/// parents must already exist for each HierarchyPath.
		/// </summary>
		private	IEnumerator CreatePrefabsInScene(AllPrefabs prefabs)
		{
			m_isCreatingPrefabInScene = true;

			//	シーンのアセットの読み込リクエストを発行
			//	set request
			List<AssetBundleRequest> abRequestList = new List<AssetBundleRequest>();
			for (int i=0; i<prefabs.Count; ++i)
			{
				string name = prefabs.Prefabs[i].Name;
				AssetBundleRequest abRequest = m_assetBundleScene.LoadAssetAsync(name, typeof(GameObject));
				abRequestList.Add(abRequest);
			}
			//	wait loading all assets
			for (int i=0; i<prefabs.Count; ++i)
			{
				// When any request is unfinished, it yields a frame and sets i to -1, which the
				// increment turns into 0 to rescan from the start. With three requests where the
				// second is pending, the scan stops at index 1 each frame until a full pass finds
				// all done.
				if (abRequestList[i].isDone == false)
				{
					yield return new WaitForEndOfFrame();
					i = -1;
					continue;
				}
			}

			//	すべてのリクエストが終わったので、抽出して、プレハブ生成、配置
			for (int i=0; i<prefabs.Count; ++i)
			{
				Sys.Log("アセットバンドルリクエストからAsset[" + prefabs.Prefabs[i].Name + "]を取得します");
				GameObject addObj = abRequestList[i].asset as GameObject;
				Sys.Assert(addObj != null, prefabs.Prefabs[i].Name + " : null");

				//	Instantiate
				GameObject addedObj = GameObject.Instantiate(addObj) as GameObject;
				//	Instantiate()で(Clone)が自動で付加されるので除去
				if (addedObj.name.Contains("(Clone)"))
				{
					// Tree(Clone) becomes Tree, so the object's name matches its prefab name for
					// later lookups.
					addedObj.name = addedObj.name.Replace("(Clone)", string.Empty);
				}

				//	配置する親オブジェクトを検索
				GameObject parentObj = GameObject.Find(prefabs.Prefabs[i].HierarchyPath);
				// GameObject.Find skips inactive objects, so the fallback walks the path from the
				// scene root object registered in MultiSceneManager.
				if (parentObj == null)
				{
					//	非アクティブなので、シーンのルートから取得
					Convenience.GetGameObjectInScene(prefabs.Prefabs[i].HierarchyPath, out parentObj);
				}
				// The XML values are local to the parent, so the parent is assigned before they
				// are applied.
				addedObj.transform.parent = parentObj.transform;
				addedObj.transform.localPosition = prefabs.Prefabs[i].Position;
				addedObj.transform.localRotation = prefabs.Prefabs[i].Rotation;
				addedObj.transform.localScale = prefabs.Prefabs[i].Scale;
			}
			
			//	wwwを解放
			m_www = null;
			
			//	シーンのアセットバンドルを解放
			m_assetBundleScene.Unload(false);
			m_assetBundleScene = null;

			// Clearing m_www and this flag lets waiting scene and individual loads proceed.
			m_isCreatingPrefabInScene = false;
			if (m_isWaiting == false)
			{
				IsLoadingNow = false;
			}

			// The callback is cleared after running, so the next scene load can store its own.
			onCreatePrefabsInSceneFinished();
			onCreatePrefabsInSceneFinished = null;
		}

		/// <summary>
		/// Reads the file in forward order: Count, Prefabs, then for each item PrefabData with
		/// Name, HierarchyPath, Position x y z, Rotation x y z w and Scale x y z. Each lookup skips
		/// ahead to the next element of that name, so extra elements in between are ignored.
		/// Returns false at the first missing structural element; the x, y, z, w results are not
		/// checked.
		/// </summary>
		bool LoadPrefabXml(string sceneName, out AllPrefabs prefabs)
		{
			string path = Application.persistentDataPath + "/" + "PrefabListIn" + sceneName + ".bytes";
			XmlReader xmlReader = XmlReader.Create(path);

			//	カウント
			PromoteReadingXml(ref xmlReader, "Count");
			// Count sizes the array; with 0 the item loop does not run and an empty set is
			// returned.
			int count = xmlReader.ReadElementContentAsInt();
			prefabs = new AllPrefabs(count);

			PromoteReadingXml(ref xmlReader, "Prefabs");

			for (int wk_item=0; wk_item<count; ++wk_item)
			{
				bool wk_ret = false;
				wk_ret = PromoteReadingXml(ref xmlReader, "PrefabData");
				if (wk_ret == false)
				{
					//	想定ではバンドルデータxmlの記述が想定と違っている。正しく整形できていない
					Sys.LogError(path + " から PrefabData の読み取りに失敗しました");
					return false;
				}
				wk_ret = PromoteReadingXml(ref xmlReader, "Name");
				if (wk_ret == false)
				{
					//	想定ではバンドルデータxmlの記述が想定と違っている。正しく整形できていない
					Sys.LogError(path + " から Name の読み取りに失敗しました");
					return false;
				}
				prefabs.Prefabs[wk_item].Name = xmlReader.ReadElementString();
				wk_ret = PromoteReadingXml(ref xmlReader, "HierarchyPath");
				if (wk_ret == false)
				{
					//	想定ではバンドルデータxmlの記述が想定と違っている。正しく整形できていない
					Sys.LogError(path + " から HierarchyPath の読み取りに失敗しました");
					return false;
				}
				prefabs.Prefabs[wk_item].HierarchyPath = xmlReader.ReadElementString();
				
				//	傾きのない情報構造体を想定
				wk_ret = PromoteReadingXml(ref xmlReader, "Position");
				if (wk_ret == false)
				{
					//	想定ではバンドルデータxmlの記述が想定と違っている。正しく整形できていない
					Sys.LogError(path + " から Position の読み取りに失敗しました");
					return false;
				}
				// Component elements are found by searching forward from the Position element just
				// reached.
				PromoteReadingXml(ref xmlReader, "x");
				prefabs.Prefabs[wk_item].Position.x = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "y");
				prefabs.Prefabs[wk_item].Position.y = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "z");
				prefabs.Prefabs[wk_item].Position.z = xmlReader.ReadElementContentAsFloat();
				wk_ret = PromoteReadingXml(ref xmlReader, "Rotation");
				if (wk_ret == false)
				{
					//	想定ではバンドルデータxmlの記述が想定と違っている。正しく整形できていない
					Sys.LogError(path + " から Rotation の読み取りに失敗しました");
					return false;
				}
				// Rotation is stored as quaternion components, so w is read as well.
				PromoteReadingXml(ref xmlReader, "x");
				prefabs.Prefabs[wk_item].Rotation.x = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "y");
				prefabs.Prefabs[wk_item].Rotation.y = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "z");
				prefabs.Prefabs[wk_item].Rotation.z = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "w");
				prefabs.Prefabs[wk_item].Rotation.w = xmlReader.ReadElementContentAsFloat();
				wk_ret = PromoteReadingXml(ref xmlReader, "Scale");
				if (wk_ret == false)
				{
					//	想定ではバンドルデータxmlの記述が想定と違っている。正しく整形できていない
					Sys.LogError(path + " から Scale の読み取りに失敗しました");
					return false;
				}
				PromoteReadingXml(ref xmlReader, "x");
				prefabs.Prefabs[wk_item].Scale.x = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "y");
				prefabs.Prefabs[wk_item].Scale.y = xmlReader.ReadElementContentAsFloat();
				PromoteReadingXml(ref xmlReader, "z");
				prefabs.Prefabs[wk_item].Scale.z = xmlReader.ReadElementContentAsFloat();
			}

			xmlReader.Close();
			return true;
		}

		/// <summary>
		/// Advances the reader to the next start element with the exact name; end tags do not
		/// match. Returns false once the document is exhausted.
		/// </summary>
		private static bool PromoteReadingXml(ref XmlReader xmlReader, string element)
		{
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element
					&& xmlReader.Name == element)
				{
					return true;
				}
			}
			return false;
		}

		public class PrefabAndPath
		{
			public List<GameObject> Prefabs;	//	それぞれのPrefab
			public List<string> PathOfPrefabsInHierarchy;	//	ヒエラルキー上での位置

			public PrefabAndPath()
			{
				Prefabs = new List<GameObject>();
				PathOfPrefabsInHierarchy = new List<string>();
			}
		}


		/// <summary>
		/// The sized constructor fills every slot with a fresh PrefabData; the parameterless one
		/// leaves Prefabs null and Count 0.
		/// </summary>
		public class AllPrefabs
		{
			//	AssetBundle中のPrefab数
			public int	Count;
			public PrefabData[] Prefabs;
			
			public AllPrefabs()
			{
			}
			
			public AllPrefabs(int size)
			{
				Count = size;
				Prefabs = new PrefabData[size];
				for (int i=0; i<size; ++i)
				{
					Prefabs[i] = new PrefabData();
				}
			}
		}

		/// <summary>
		/// Transform fields start at zero until LoadPrefabXml fills them.
		/// </summary>
		public class PrefabData
		{
			//	名前
			public string Name = string.Empty;
			//	プレハブを配置する親オブジェクト(シーンのルートを起点とした名前の羅列)
			public string HierarchyPath = string.Empty;
			//	身軽さ優先のため、型を直接埋め込み
			public Vector3 Position;
			public Quaternion Rotation;
			public Vector3 Scale;
			
			public PrefabData()
			{
			}
		}
		#endregion
		#region 個別アセットのロード関連

		public bool LoadIndividual(string assetBundleName)
		{
			// Refuses without starting anything while a load is starting or an earlier individual
			// bundle is still loaded.
			if (CanLoadIndividual == false) {return false;}
			
			//	Asset取得を開始した時点でまずロード中と判定したい
			IsStartingLoadIndividual = true;

			//	以前のアセットがアンロークされているかチェック
			Sys.Assert(m_assetBundleIndividual == null, "新たな個別アセットバンドルを読み込む前に以前読み込んだアセットバンドルをUnloadIndividualAssetで破棄してください");
			
			StartCoroutine(_LoadIndividual(assetBundleName));
			return true;
		}
		
		/// <summary>
		/// Waits for prefab creation and any other individual request, loads the local bundle file,
		/// then sets CanGetAsset. CanLoadIndividual stays false afterward until the bundle is
		/// unloaded.
		/// </summary>
		IEnumerator _LoadIndividual(string assetBundleName)
		{
			//	プレハブ作成コルーチン、もしくは個別アセット読み込び待ちコルーチン処理中なら、終わるのを待つ
			while (m_isCreatingPrefabInScene == true || m_www2 != null)
			{
				yield return new WaitForEndOfFrame();
			}
			
			string dataPath = Application.persistentDataPath;
			if (Application.persistentDataPath[0] == '/')
			{
				dataPath = dataPath.Remove(0, 1);
			}

			string path = "file:///" + dataPath + "/" + assetBundleName + m_targetSufix + ".unity3d";
			
			//	wwwを新規生成。途中で「m_www != null」で、ダウンロード中
			//	「m_www = null」でダウンロード完了と判定
			m_www2 = new WWW(path);
			yield return m_www2;
			Sys.Log("path=" + path + " , m_www2 fin!");
			
			//	アセットバンドルの抽出
			//	以前ロードしたアセットがアンロークされたかチェック
			Sys.Assert(m_assetBundleIndividual == null, "すでに個別アセットを読み込み済みです。UnloadIndividualAssetで破棄してからLoadIndividualを呼ぶようにしてください");
			m_assetBundleIndividual = m_www2.assetBundle;
			//	wwwを破棄
			m_www2 = null;
			
			// Signals callers that GetIndividualAsset or GetIndividualAssetWithList may now be
			// used.
			CanGetAsset = true;
			
			//	ロード中ではなくなったのでフラグをオフ
			IsStartingLoadIndividual = false;
		}

		/// <summary>
		/// IsGotAsset turns true once IndividualAsset holds the result. With destroy true the
		/// bundle is unloaded with false, so the returned asset remains usable, CanGetAsset turns
		/// false and CanLoadIndividual becomes true.
		/// </summary>
		public void GetIndividualAsset(string assetName, System.Type type, bool destroy)
		{
			IsGotAsset = false;
			StartCoroutine(_GetIndividualAsset(assetName, type, destroy));
		}
		IEnumerator _GetIndividualAsset(string assetName, System.Type type, bool destroy)
		{
			Sys.Assert(CanGetAsset, "アセットバンドルのロードが終わっていません。CanGetAssetが true になるまで待ってください");

			AssetBundleRequest abRequest = m_assetBundleIndividual.LoadAssetAsync(assetName, type);
			while(abRequest.isDone == false)
			{
				yield return new WaitForEndOfFrame();
			}
			
			Sys.Log(assetName + "を取得します");
			IndividualAsset = abRequest.asset;

			//	以降、GetIndividualAssetを呼ばない
			if (destroy)
			{
				CanGetAsset = false;
				m_assetBundleIndividual.Unload(false);
				m_assetBundleIndividual = null;
			}

			IsGotAsset = true;
		}

		/// <summary>
		/// Expected use: queue names with AddListLoadAssetInfo, call this, poll IsGotAsset, then
		/// fetch each asset by name with GetLoadedIndividualAssetWithList.
		/// </summary>
		public void GetIndividualAssetWithList()
		{
			Sys.Assert(m_loadAssetInfoList.Count > 0, "読み込むアセットリストが空です。AddListLoadAssetInfoメソッドを呼んでリストを作成してください");
			IsGotAsset = false;
			StartCoroutine(_GetIndividualAssetWithList());
		}
		IEnumerator _GetIndividualAssetWithList()
		{
			Sys.Assert(CanGetAsset, "アセットバンドルのロードが終わっていません。CanGetAssetが true になるまで待ってください");
	
			AssetBundleRequest[] abRequestAry = new AssetBundleRequest[m_loadAssetInfoList.Count];

			int count = m_loadAssetInfoList.Count;
			for (int i=0; i<count; ++i)
			{
				abRequestAry[i] = m_assetBundleIndividual.LoadAssetAsync(m_loadAssetInfoList[i].AssetName, m_loadAssetInfoList[i].AssetType);
			}

			// Same restart-from-zero scan as in CreatePrefabsInScene: exit only after one pass
			// finds every request done.
			for (int i=0; i<count; ++i)
			{
				//	フレームをまたいで、リクエスト順に並んだ配列が確認できるか
				if (abRequestAry[i].isDone == false)
				{
					yield return new WaitForEndOfFrame();
					i = -1;	//	まだ最初から
					continue;
				}
			}
	
			//	最後まで「continue」されなかったということは、
			//	リクエストが終わったということなので、変換処理
			for (int i=0; i<count; ++i)
			{
				// Results are appended, so assets from earlier batches stay in the list until
				// UnloadIndividualAsset clears it.
				IndividualAssetList.Add(abRequestAry[i].asset);
			}

			//	以降、GetIndividualAssetWithListを呼ばない
			m_loadAssetInfoList.Clear();
			IsGotAsset = true;
		}

		public void AddListLoadAssetInfo(string assetName, System.Type assetType)
		{
			var loadAssetInfo = new IndividualAssetInfo();
			loadAssetInfo.AssetName = assetName;
			loadAssetInfo.AssetType = assetType;
			m_loadAssetInfoList.Add(loadAssetInfo);
		}

		public Object GetLoadedIndividualAssetWithList(string assetName)
		{
			// Linear search by Object.name that returns the first match, or null if there is none.
			for (int i=0; i<IndividualAssetList.Count; ++i)
			{
				if (IndividualAssetList[i].name == assetName)
				{
					return IndividualAssetList[i];
				}
			}
			return null;
		}

		//	個別にロードしたアセットはGetIndividualAssetでdestroyをtrueとしないと、
		//	こちらを明示的に呼ぶ必要がある。IndividualAssetList内のリストは解放されない。
		public void UnloadIndividualAsset()
		{
			CanGetAsset = false;
			m_assetBundleIndividual.Unload(false);
			m_assetBundleIndividual = null;

			if (IndividualAssetList.Count > 0)
			{
				IndividualAssetList.Clear();
			}
		}

		/// <summary>
		/// Stores the caller's list by reference; later changes to that list affect a download in
		/// progress.
		/// </summary>
		public void SetAssetBundleInfo(List<stcAssetBundleInfo> abInfoList)
		{
			//	アセットバンドルのファイル名とバージョンを保存するdictionaryを受け取る
			m_assetBundleInfoList = abInfoList;
		}

		public void SetDownloadUrlPrefix(string urlPrefix)
		{
		}
		#endregion
	}
}
