/*
 * Keeps a map from scene name to root object and a queue of requests that Update works through, so
 * additive scenes can be loaded, shown, hidden and destroyed in order. Roots add themselves
 * through EntryScene under their object's name. On the first Update the manager queues the common
 * scenes and an Active request for every root already registered. A separate queue holds asset
 * bundle loads until their scene's root is registered. A Block request makes Request refuse all
 * new requests until the Block reaches the head of the queue and is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PrideRia
{
	/// <summary>
	/// Additiveモードで複数シーンが読み込まれている時、このクラスを追加する.
	/// このクラスが追加されたシーンのゲームオブジェクトをリストして、シーンのアクティブ/サスペンド操作を行える.
	/// </summary>
	public class MultiSceneManager : MonoBehaviour
	{
		public const string MANAGER_OBJECT_NAME = "MultiSceneManager";

		/// <summary>
		/// リソースロード用の構造体.
		/// </summary>
		private class RegisterLoadAssetsInScene
		{
			public string SceneName;
			public AssetBundleManager.OnCreatePrefabsInSceneFinished Dlgt;
		}


		/// <summary>
		/// Entries run strictly in order. The head entry blocks the rest until its scene root
		/// exists and carries MultiSceneRoot.
		/// </summary>
		private Queue<RegisterLoadAssetsInScene> m_assetBundleQueue;	///< アセットバンドルキュー

		/// <summary>
		/// Set after the first Update queues the common scenes, so that queuing happens only once.
		/// </summary>
		private bool m_isActivateCommonScene = false;	///< 共通シーンアクティベートされているかどうか

		private static MultiSceneManager m_instance;

		/// <summary>
		///  各シーンを処理する為のオペレーション一覧.
		/// </summary>
		public enum RequestOp
		{
			Load,	///< シーン名を指定してLoadLevelする.
			LoadAdd,	///< シーン名を指定してLoadLevelAdditiveする.
			LoadAddSync,///< シーン名をしていしてLoadLevelAdditiveAsyncする.
			Active,		///< シーン名を指定して処理対象にする.
			Inactive,	///< シーン名を指定して処理対象から無効化する.
			Destroy,	///< LoadLevelAdditiveで作ったシーンを削除する.
			Nop,		///< リクエストはあるが、何もしない条件で使用する.
			Block,		///< リクエストを重なった時は削除せずブロックする条件で使用する.
			Unload,		///< UnLoadUnusedAssetsを実行する.
		}

		/// <summary>
		/// 継続的な処理かどうか.
		/// </summary>
		private bool m_isAsyncProc;

		/// <summary>
		/// シーン名とシーンのルートオブジェクトの一覧.
		/// </summary>
		private Dictionary<string, GameObject> m_roots;

		/// <summary>
		/// リクエスト管理用.
		/// </summary>
		private Queue<KeyValuePair<string, RequestOp>> m_requests;

		public bool IsActive { private set; get; }

		/// <summary>
		/// Loadシーンのオペレーションを単独で行っている.
		/// </summary>
		private bool m_nowLoadingOneScene;

		/// <summary>
		/// ロード中かどうか.
		/// </summary>
		public bool IsLoadingNow{private set; get;}

		private AsyncOperation m_asyncOpe;

		/// <summary>
		/// 起動時実行.
		/// </summary>
		private void Awake()
		{
			if (m_instance == null) {
				m_instance  = this;
			}
			else
			{
				// This call resolves to the static Destroy below, which also removes the first
				// instance's map entry named after this object before destroying it.
				Destroy(this.gameObject);
				return;
			}
			IsActive = true;
			m_nowLoadingOneScene = false;
			IsLoadingNow = false;
			m_asyncOpe = null;
			m_roots = new Dictionary<string, GameObject>();
			m_requests = new Queue<KeyValuePair<string, RequestOp>>();
			m_isActivateCommonScene = false;
			m_isAsyncProc = false;
			m_assetBundleQueue = new Queue<RegisterLoadAssetsInScene>();
		}

		private void Update()
		{

			if(!IsActive)
			{
				return;
			}

			// アセットバンドル取得前に呼ばれている対策.
			if( AssetBundleManager.GetInstance() != null )
			{
				while (m_assetBundleQueue.Count > 0) 
				{
					// 非アクティブだとキューの削除が行えないため、読み込みは行われない.
					if (!AssetBundleManager.GetInstance().gameObject.activeInHierarchy) {
						break;
					}

					RegisterLoadAssetsInScene register = m_assetBundleQueue.Peek ();
					GameObject root = null;
					try {
						// A scene that is not registered yet throws here. root then stays null and
						// the entry waits for a later frame.
						root = GetRootList () [register.SceneName];
					} catch (System.Collections.Generic.KeyNotFoundException) {
						Sys.Assert(false, "シーンの名前と読み込もうとするシーンアセットバンドルの名前が異なっている可能性があります");
					}

					if (root == null) {
						break;
					}

					if ( root.GetComponent<MultiSceneRoot>() == null ) {
						break;
					}

					AssetBundleManager.GetInstance().LoadAssetsInScene (register.SceneName, register.Dlgt);

					m_assetBundleQueue.Dequeue ();
				}
			}
			// RequestCommonScene adds its requests before the Active requests for roots already
			// registered, so they run first.
			if (!m_isActivateCommonScene)
			{
				RequestCommonScene();
				ActiveateAllScene(true);
				m_isActivateCommonScene = true;
			}

			bool isLoop = false;

			do{
				bool isActive = false;
				bool isInactive = false;

				if( m_requests.Count > 0 )
				{
					bool isError = false;
					KeyValuePair<string, RequestOp> peekRequest = m_requests.Peek();

					switch( peekRequest.Value )
					{
					case RequestOp.Load:
						Application.LoadLevel( peekRequest.Key );
						break;
						
					case RequestOp.LoadAdd:
						if ( !isExistScene( peekRequest.Key ) )
						{
							// These flags are cleared only when a later Update finds the queue
							// empty, so IsLoadingNow stays true until every queued request has
							// run.
							Application.LoadLevelAdditive( peekRequest.Key );
							m_nowLoadingOneScene = true;
							IsLoadingNow = true;
						}
						else
						{
							isError = true;
						}
						break;
						
					case RequestOp.LoadAddSync:
						// The first visit starts the load and keeps the request at the head. Later
						// visits check isDone, and only then is the request removed.
						if( !m_isAsyncProc )
						{
							if ( !isExistScene( peekRequest.Key ) )
							{
								m_asyncOpe = Application.LoadLevelAdditiveAsync( peekRequest.Key );
								Sys.Assert( (m_asyncOpe != null), peekRequest.Key +"シーンがBuild Settings で未登録です" );
								m_isAsyncProc = true;
								m_nowLoadingOneScene = true;
								IsLoadingNow = true;
							}
							else
							{
								isError = true;
							}
						}
						else
						{
							// load async
							if (m_asyncOpe != null)
							{
								if( m_asyncOpe.isDone )
								{
									m_isAsyncProc = false;
								}
							}
						}
						break;
						
					case RequestOp.Active:
					case RequestOp.Inactive:
						
						if (peekRequest.Value == RequestOp.Active)
						{
							isActive = true;
						}
						else
						{						
							isInactive = true;
						}
						
						if (isExistScene(peekRequest.Key))
						{
							
							if (isInactive)
							{
								// PreInactiveSceneRoot is sent while the hierarchy is still
								// active, and PostActiveSceneRoot after it is switched on, so
								// listeners receive both while active.
								m_roots[peekRequest.Key].BroadcastMessage("PreInactiveSceneRoot", null, SendMessageOptions.DontRequireReceiver);
							}
							m_roots[peekRequest.Key].SetActive(peekRequest.Value == RequestOp.Active);	// 非同期Daownloadから呼ばれた際、undle wasn't downloadedのエラー回避
							
							if (isActive)
							{
								m_roots[peekRequest.Key].BroadcastMessage("PostActiveSceneRoot", null, SendMessageOptions.DontRequireReceiver);
							}
						}
						else
						{
							isError = true;
						}
						break;
						
					case RequestOp.Destroy:
						if (isExistScene(peekRequest.Key))
						{
							// This calls the static Destroy, which removes the map entry by the
							// object's name. That works because roots register under
							// gameObject.name.
							Destroy(m_roots[peekRequest.Key]);
						}
						else
						{
							isError = true;
						}
						break;
						
					case RequestOp.Unload:
						if( !m_isAsyncProc )
						{
							m_asyncOpe = Resources.UnloadUnusedAssets();
							m_isAsyncProc = true;
						}
						else
						{
							// async
							if (m_asyncOpe != null)
							{
								if( m_asyncOpe.isDone )
								{
									m_isAsyncProc = false;
								}
							}
						}
						break;
					case RequestOp.Nop:
					case RequestOp.Block:
						break;
						
					default:
						isError = true;
						break;
					}
					
					if( isError )
					{
						Sys.Log( "Error:"+ peekRequest.Key +" "+ peekRequest.Value );
					}
					
					// Failed requests are also removed here, so an error never stalls the queue.
					if( !m_isAsyncProc )
					{
						m_requests.Dequeue();
					}
				}
				else if( m_nowLoadingOneScene )
				{
					//scene load end
					m_nowLoadingOneScene = false;
					IsLoadingNow = false;
				}

				if ( isActive || isInactive )
				{
					if( m_requests.Count > 0 )
					{
						KeyValuePair<string, RequestOp> peekRequest = m_requests.Peek();
						// Only a run of the same operation repeats in one frame. For example, the
						// queue [Active A, Active B, Inactive C] handles A and B now and C on the
						// next Update.
						bool isActiveProc = ( peekRequest.Value == RequestOp.Active ) ? isActive : false;
						bool isDeactiveProc = ( peekRequest.Value == RequestOp.Inactive ) ? isInactive : false;
						
						if( isActiveProc || isDeactiveProc  )
						{
							//ループする条件ないでもう一周する。
							isLoop = true;
						}
					}
					else
					{
						isLoop = false;
					}
				}
				else
				{
					isLoop = false;
				}
			}while( isLoop );

		}

		/// <summary>
		/// 指定したシーンが存在するかどうか.
		/// </summary>
		/// <returns><c>true</c>, if script scene was existed, <c>false</c> otherwise.</returns>
		/// <param name="sceneName">Scene name.</param>
		public bool isExistScene(string sceneName)
		{
			// A root that has been destroyed compares equal to null in Unity, so a stale entry
			// counts as missing.
			return m_roots.ContainsKey (sceneName) && m_roots [sceneName] != null;
		}

		/// <summary>
		/// シーン情報を登録する.
		/// </summary>
		/// <param name="sceneName">Scene name.</param>
		/// <param name="gameObj">Game object.</param>
		public bool EntryScene (string sceneName, GameObject gameObj)
		{
			// The request is refused only when a different live object already holds the name. The
			// same object, or a destroyed one, is overwritten.
			if( m_roots.ContainsKey( sceneName ) &&
				m_roots[ sceneName ] != gameObj &&
				m_roots[ sceneName ] != null )
			{
				return false;
			}
			m_roots[ sceneName ] = gameObj;

			return true;
		}


		/// <summary>
		/// ブロック中かどうか取得する.
		/// </summary>
		/// <returns>If requests contains block then returns true. other wise false.</returns>
		public bool IsBlocking()
		{
			if (m_requests.Contains(new KeyValuePair<string, RequestOp >(string.Empty, RequestOp.Block )))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// リクエストオペレーション.
		/// </summary>
		/// <param name="sceneName">Scene name.</param>
		/// <param name="op">OPcode.</param>
		public bool Request (string sceneName, RequestOp op)
		{

			// Any queued Block, whatever scene name it came with, is stored under an empty name,
			// so this check finds it.
			if (m_requests.Contains(new KeyValuePair<string, RequestOp >(string.Empty, RequestOp.Block )))
			{
				Sys.Log( "Error:Request Block "+ sceneName +" "+ op );
				return false;
			}
			
			KeyValuePair<string, RequestOp > request;
			
			if( op == RequestOp.Block )
			{
				request = new KeyValuePair<string, RequestOp>( string.Empty, op );
			}
			else
			{
				request = new KeyValuePair<string, RequestOp>( sceneName, op );
			}
			
			m_requests.Enqueue(request);
			
			return true;
		}

		/// <summary>
		/// 共通シーン用をリクエストに送る.
		/// </summary>
		public void RequestCommonScene()
		{
			string[] commonScenes = ConstValueQUANOVAN.COMMON_SCENES;

			// A list whose only entry has length 0 means there are no common scenes to load.
			if (commonScenes.Length == 1 && commonScenes[0].Length == 0) // commonSceneの数値が0のみだと、そもそもSceneのロードなしを想定
			{
				return;
			}
			
			// All LoadAdd requests are queued before any Active request, so every common scene
			// loads before the first one is shown.
			foreach (string name in commonScenes )
			{
				Request( name, MultiSceneManager.RequestOp.LoadAdd );
			}
			
			foreach( string name in commonScenes )
			{
				Request( name, MultiSceneManager.RequestOp.Active );
			}
		}

		/// <summary>
		/// すべてのシーンをアクティブ化.
		/// </summary>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		private void ActiveateAllScene(bool isActive)
		{
			// The isActive argument is not read here; every registered root gets an Active
			// request.
			foreach (string name in m_roots.Keys )
			{
				Request( name, MultiSceneManager.RequestOp.Active );
			}
		}

		/// <param name="gameObj">Game object.</param>
		public static bool Destroy (GameObject gameObj) 
		{
			if (gameObj != null)
			{
				MultiSceneManager me = MultiSceneManager.GetInstance ();
				// The entry is removed by name even when the object is not the one registered
				// under that name.
				me.GetRootList ().Remove (gameObj.name);

				// 「PlayMode停止中にDestroyした場合のエラーメッセージ」の対応.
				if( Application.isPlaying )
				{
					// In play mode Destroy is deferred to the end of the frame, while
					// DestroyImmediate is used outside play mode.
					GameObject.Destroy( gameObj );
				}
				else
				{
					DestroyImmediate( gameObj );
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 現在のロード済みシーン一覧を返す.
		/// </summary>
		/// <returns>The root list.</returns>
		public Dictionary<string, GameObject> GetRootList()
		{
			return m_roots;
		}

		/// <summary>
		/// アセットバンドルロードのイベント管理.
		/// </summary>
		/// <param name="sceneName">Scene name.</param>
		/// <param name="dlgt">Dlgt.</param>
		public void SetAssetBundleQueue(string sceneName, AssetBundleManager.OnCreatePrefabsInSceneFinished dlgt)
		{
			RegisterLoadAssetsInScene instance = new RegisterLoadAssetsInScene ();
			instance.SceneName = sceneName;
			instance.Dlgt = dlgt;

			m_assetBundleQueue.Enqueue (instance);
		}

		/// <summary>
		/// インスタンスの取得.
		/// </summary>
		/// <returns>The instance.</returns>
		public static MultiSceneManager GetInstance()
		{
			return m_instance;
		}

	}
}
