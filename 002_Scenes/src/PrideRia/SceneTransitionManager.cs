/*
 * Keeps a single instance that runs scene operations one at a time. SetRequest copies the scene
 * names into a Request and queues it. Update takes a request only while the step is None and
 * drives it through enProc steps across frames. A load checks for duplicates, then loads each
 * scene additively one after another. A removal destroys matching roots one per frame and then
 * waits for unused assets to unload. Activation or deactivation toggles matching roots and
 * broadcasts messages. Every request ends in Fin, which calls FinishedEvent and returns to None.
 * Scenes are matched by the names of the root objects registered through SetRootScene, which
 * RootScene calls from its Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideRia
{
	/// <summary>
	/// ゲームシーン遷移管理マネージャクラス
	/// </summary>
    public class SceneTransitionManager : MonoBehaviour {
		/// <summary>
		/// リクエストリスト
		/// </summary>
		Queue<Request> m_requestQueue;

		/// <summary>
		/// 現在実行中のリクエスト
		/// </summary>
		Request m_currentRequest;

		/// <summary>
		/// ローディングするシーン名のキュー
		/// </summary>
		Queue<string> m_loadSceneNameQueue;

		/// <summary>
		/// 削除するシーン名のキュー
		/// </summary>
		Queue<string> m_removeSceneNameQueue;

		/// <summary>
		/// ゲームシーンのルートオブジェクトのリスト
		/// </summary>
		List<GameObject> m_listRootSceneObj;

		/// <summary>
		/// 現在の処理ステップ
		/// </summary>
		enProc m_proc;

		/// <summary>
		/// シーン遷移リクエスト
		/// </summary>
		List<RequestLoadScene> m_listLoadRequest;

		/// <summary>
		/// アセット削除のオペレーション
		/// </summary>
		AsyncOperation m_opeUnloadUnusedAssets;

		/// <summary>
		/// 空の処理を継続した回数
		/// </summary>
		short m_cntProcIsNoneContinue;

		/// <summary>
		/// シーンロード待ち用Asyncオブジェクト
		/// </summary>
		AsyncOperation m_opeLoadScene;

		/// <summary>
		/// ロードするシーンのカウント
		/// </summary>
		int m_cntLoadScene;

		/// <summary>
		/// インスタンス
		/// </summary>
		private static SceneTransitionManager m_instance = null;


		/// <summary>
		/// 口を明けて起きたときの処理
		/// </summary>
		private void Awake()
		{
			// A second instance fails the assert and still sets up its own fields, but GetInstance
			// keeps returning the first instance.
			Sys.Assert(m_instance == null, "SceneTransitionManager.Awake, m_instance is not null!");
			if(m_instance == null) {
				m_instance = this;
			}

			m_listLoadRequest = new List<RequestLoadScene>();
			m_listRootSceneObj = new List<GameObject>();
			m_proc = enProc.None;
			m_opeUnloadUnusedAssets = null;
			m_opeLoadScene = null;
			m_cntProcIsNoneContinue = 0;
			m_cntLoadScene = 0;
			// Stays false until Start runs LoadCommonScene, so SetRequest calls made before then
			// log an error and return false.
			IsAllowRequest = false;
			m_requestQueue = new Queue<Request>();
			m_loadSceneNameQueue = new Queue<string>();
			m_removeSceneNameQueue = new Queue<string>();
		}

		/// <summary>
		/// 開始時の処理
		/// </summary>
		private void Start()
		{
			// 共通シーンをロード
			LoadCommonScene();
		}

		/// <summary>
		/// 破棄時の処理
		/// </summary>
		private void OnDestory()
		{
			m_listLoadRequest.Clear();
			m_listLoadRequest = null;

			m_listRootSceneObj.Clear();
			m_listRootSceneObj = null;

			m_requestQueue.Clear();
			m_requestQueue = null;
			
			m_loadSceneNameQueue.Clear();
			m_loadSceneNameQueue = null;

			m_removeSceneNameQueue.Clear();
			m_removeSceneNameQueue = null;

			m_opeUnloadUnusedAssets = null;

			m_instance = null;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		private void Update()
		{
			// 空：処理を継続した値をカウントし、ループしないようにする
			if(m_proc == enProc.None) {
				// Counts consecutive frames that begin idle; IsNowLoading reads this count.
				m_cntProcIsNoneContinue++;
				if(m_cntProcIsNoneContinue > 9999) {
					// Wraps to 100 rather than 0, so the short never overflows and the count stays
					// above IsNowLoading's threshold of 2.
					m_cntProcIsNoneContinue = 100;
				}
			} else {
				// Any running step resets the count. After Fin, three more idle frames must pass
				// before IsNowLoading can return false.
				m_cntProcIsNoneContinue = 0;
			}

			// リクエストが溜まっていれば
			if(m_requestQueue.Count > 0 && m_proc == enProc.None) {
				// リクエストを取り出す
				m_currentRequest = m_requestQueue.Dequeue();
				// A request is taken only while idle, so requests run strictly in the order they
				// were queued. The alias values in enRequestType share numbers with the base names
				// and land in the same cases. The step chosen here runs in the switch below during
				// this same frame.
				switch (m_currentRequest.RequestType) {
					// ロード
					case enRequestType.Load:
					m_proc = enProc.CheckSceneOverlap;
					break;
					// 削除
					case enRequestType.Remove:
					m_proc = enProc.RemoveInit;
					break;
					// アクティブ
					case enRequestType.Activate:
					m_proc = enProc.Activate;
					break;
					// 非アクティブ
					case enRequestType.Inactivate:
					m_proc = enProc.Inactivate;
					break;
					// 別シーンへ
					case enRequestType.ChangeOtherScene:
					// Only the first name is used, and LoadLevel replaces the loaded scenes
					// instead of adding to them. Fin then runs in this same frame and calls the
					// callback.
					Application.LoadLevel(m_currentRequest.SceneNameList[0]);
					m_proc = enProc.Fin;
					break;
					// None leaves the step at None, so the request is dropped without calling its
					// FinishedEvent.
					default:
					break;
				}
			}

			// The step is logged on every frame that a request is in progress.
			if(m_proc != enProc.None) Sys.Log("シーン遷移処理ステップ : " + m_proc);
			switch (m_proc) {
				// シーンの重複チェック
				case enProc.CheckSceneOverlap:
					// リクエストのシーンエントリ数回チェック
					for (int i = 0; i < m_currentRequest.SceneNameList.Count; i++)
					{
						// シーン名
						string sceneName = m_currentRequest.SceneNameList[i];
						// 管理している対象シーンかチェック
						foreach (GameObject sceneObj in m_listRootSceneObj) {
							// 名前の一致チェック
							if(sceneObj.name == sceneName) {
								// from リストから対象シーン名を削除する
								m_currentRequest.SceneNameList.Remove(sceneName);
								// ワーニングとしてログ
								Sys.LogWarning("シーンのロードリクエストに既に展開済みのシーン含まれていたためリクエストから削除しました : " + sceneName);
								//　ループを最初からやり直す
								i = -1;
								// Removing a name shifts the later entries, so the scan restarts:
								// with [A, B, C] where B is already registered, the list becomes
								// [A, C] and checking begins again at A.
								break;
							}
						}
					}

					// ロードするシーンリストにエントリが存在する場合
					if(m_currentRequest.SceneNameList.Count > 0) {
						// ロードするシーンのインデックスを初期化
						m_cntLoadScene = 0;
						// ローディング開始へ
						m_proc++;
						// The ++ only works because LoadInit follows CheckSceneOverlap in enProc.
						// The goto starts the first load in this frame.
						goto case enProc.LoadInit;
					} else {
						// 処理自体を終了させる
						m_proc = enProc.Fin;
						// Every name was already loaded, so the request finishes this frame and
						// still calls FinishedEvent.
						goto case enProc.Fin;
					}

			// Starts an additive async load of the scene at index m_cntLoadScene. RootScene
			// registers the loaded scene's root in its Start and deactivates it when it is not the
			// entry scene, which is why an Activate request usually follows a Load.
			case enProc.LoadInit:
					// ローディングシーンを順番に読み込む
					m_opeLoadScene = Application.LoadLevelAdditiveAsync (m_currentRequest.SceneNameList[m_cntLoadScene]);
					m_proc++;
					break;

				// Polled once per frame until the current async load reports isDone.
				case enProc.Load:
					// ロードが終了したら
					if(m_opeLoadScene.isDone) {
						// Moves on to the next name. Loads never overlap, because each one starts
						// only after the previous one is done.
						m_cntLoadScene++;
						// ロード待ちのシーンが残っていたら
						if(m_currentRequest.SceneNameList.Count > m_cntLoadScene) {
							// もう一度ロードへ
							m_proc = enProc.LoadInit;
							// Starts the next load in this same frame instead of waiting a frame.
							goto case enProc.LoadInit;
						} else {
							// 処理自体を終了させる
							m_proc = enProc.Fin;
							// All names are loaded; Fin runs on the next frame.
							break;
						}
					}
					// Not done yet, so this step is checked again next frame.
					break;

				// リムーブ準備
				case enProc.RemoveInit:
					// Queues every requested name; the Remove step then takes one name per frame.
					foreach (string sceneName in m_currentRequest.SceneNameList) {
						m_removeSceneNameQueue.Enqueue(sceneName);
					}
					// リムーブ開始へ
					m_proc++;
					// The break means removal starts on the next frame.
					break;
		
				// リムーブ
				case enProc.Remove:
					// The queue is found empty only on a frame after the last Destroy call, so
					// that root is already gone when UnloadUnusedAssets starts.
					if(m_removeSceneNameQueue.Count > 0) {
						//　削除するシーン名を一つ取得する
        				string removeSceneName = m_removeSceneNameQueue.Dequeue();
						// ゲームシーンのルートオブジェクトから対象のシーンを防御
						for (int i = 0; i < m_listRootSceneObj.Count; i++) {
							// nullで無いかチェック
							if(m_listRootSceneObj[i] == null) continue;
							// 名前が一致するかチェック
							if(m_listRootSceneObj[i].name == removeSceneName) {
								// ゲームシーンのルートオブジェクトを削除
								Destroy(m_listRootSceneObj[i]);
								// Only the first root with a matching name is removed. Names that
								// match no root are skipped without a warning.
								m_listRootSceneObj.RemoveAt(i);
								break;
							}
						}
					} else {
						// ここでノーアセットの洗浄処理をしてしまう
						this.m_opeUnloadUnusedAssets = Resources.UnloadUnusedAssets();
						// The next frames wait in UnloadUnusedAssets until the operation is done.
						this.m_proc = enProc.UnloadUnusedAssets;
					}
					break;

				// ノーアセットの洗浄処理
				case enProc.UnloadUnusedAssets:
					// The operation is set just before this step starts.
					if(this.m_opeUnloadUnusedAssets != null) {
						if(m_opeUnloadUnusedAssets.isDone) {
							// The log here and the one below trace the wait for the unload
							// operation.
							Sys.Log("Resources.UnloadUnusedAssets() のオペレーションが終了しました");
							m_opeUnloadUnusedAssets = null;
							// Finishes in the same frame the unload completes, calling
							// FinishedEvent.
							goto case enProc.Fin;
						} else {
							Sys.Log("Resources.UnloadUnusedAssets() のオペレーション終了待ち");
						}
					}
					break;
				
				// アクティブ
				case enProc.Activate:
					// 管理している対象シーンをアクティベートする
					foreach (GameObject sceneObj in m_listRootSceneObj) {
						// Roots that have been destroyed compare equal to null and are skipped.
						if(sceneObj == null) continue;
						// 遷移リクエスト情報に載っているシーンの使用チェック
						foreach (string reqSceneName in m_currentRequest.SceneNameList) {
							// 対象シーンオブジェクトの名前が遷移リクエスト情報に載っているかチェック
							if(sceneObj.name == reqSceneName) {
								// 非アクティブ状態だったかチェック
								bool isInactive = !sceneObj.activeSelf;
								// 該当オブジェクトをアクティブ状態にする
								sceneObj.SetActive(true);
								// 非アクティブだった場合のみ処理
								if(isInactive) {
									// Sent only when a root goes from inactive to active, after
									// SetActive(true). Already-active roots get no message, so
									// SceneRequester does not repeat its request for them.
									sceneObj.BroadcastMessage("PostActiveSceneRoot", SendMessageOptions.DontRequireReceiver);
								}
								// After the first matching name, moves on to the next root.
								break;
							}
						}
					}
					// 処理自体を終了させる
					m_proc = enProc.Fin;
					break;

				// 非アクティブ
				case enProc.Inactivate:
					// 管理している対象シーンを非アクティベートする
					foreach (GameObject sceneObj in m_listRootSceneObj) {
						// nullで無いかチェック
						if(sceneObj == null) continue;
						// 遷移リクエスト情報に載っているシーンの使用チェック
						foreach (string reqSceneName in m_currentRequest.SceneNameList) {
							// 対象シーンオブジェクトの名前が遷移リクエスト情報に載っているかチェック
							if(sceneObj.name == reqSceneName) {
								// アクティブだったかチェック
								bool isActive = sceneObj.activeSelf;
								// アクティブ状態の場合のみ直前のメッセージを送る
								if(isActive) {
									// Sent before SetActive(false), while the root is still
									// active, and only when it was active.
									sceneObj.BroadcastMessage("PreInactiveSceneRoot", SendMessageOptions.DontRequireReceiver);
								}
								// 該当オブジェクトを非アクティブ状態にする
								sceneObj.SetActive(false);

								// After the first matching name, moves on to the next root.
								break;
							}
						}
					}
					// 処理自体を終了させる
					m_proc = enProc.Fin;
					break;

				// シーン遷移終了
				case enProc.Fin:
					// 終了通知が登録されていた場合
					if(m_currentRequest.FinishedEvent != null) {
						// The callback runs before the request is cleared. A SetRequest made
						// inside it is only queued and starts on a later frame, because this
						// frame's dequeue check has already passed.
						m_currentRequest.FinishedEvent();
					}

					// 現在のリクエストのクリア
					m_currentRequest.Clear();
					// Clear empties only the copied name list made in SetRequest; the caller's
					// list is left unchanged.
					m_currentRequest = null;

					// ステップを初期化
					m_proc = enProc.None;
					break;

				default:
						break;
			}
		}

		/// <summary>
		/// シーン遷移タイプの列挙型
		/// </summary>
		public enum enRequestType
		{
			/// <summary>
			/// Set by Request.Clear. Update does not handle this type.
			/// </summary>
			None,
			/// <summary>
			/// ロード
			/// </summary>
			Load,
			/// <summary>
			/// 削除
			/// </summary>
			Remove,
			/// <summary>
			/// アクティブ
			/// </summary>
			Activate,
			/// <summary>
			/// 非アクティブ
			/// </summary>
			Inactivate,
			/// <summary>
			/// 管理しているシーンを全て捨てて、指定シーン１つだけを読み込む
			/// </summary>
			ChangeOtherScene,
			/// <summary>
			/// フェードアウト済みの現シーンを削除（次のロードの前に消すので同じシーンを読み直せる）
			/// </summary>
			kCrossFade = Remove,
			/// <summary>
			/// メニューとそのサブシーンを非アクティブにして残す
			/// </summary>
			kLoadWithMenu = Inactivate,
			/// <summary>
			/// ロードのみ（ルートは非アクティブのまま）
			/// </summary>
			kOnlyLoad = Load,
			/// <summary>
			/// ロード済みのシーンをアクティブにして切り替える（フェードインは各シーンが行う）
			/// </summary>
			kOnlyChange = Activate,
			/// <summary>
			/// サンプルシーンの呼び名
			/// </summary>
			Add = Load,
			/// <summary>
			/// Aliases share their base values, so Update treats them the same. Enum.ToString in
			/// the SetRequest log may print any of the names that share a value.
			/// </summary>
			Change = Activate,
			Active = Activate,
		}

		/// <summary>
		/// ゲームシーンの遷移処理ステップ
		/// </summary>
		private enum enProc
		{
			/// <summary>
			/// 空
			/// </summary>
			None,

			/// <summary>
			/// シーン重複チェック
			/// </summary>
			CheckSceneOverlap,

			/// <summary>
			/// ロード初期化
			/// </summary>
			LoadInit,

			/// <summary>
			/// ロード中
			/// </summary>
			Load,

			/// <summary>
			/// Remove準備
			/// </summary>
			RemoveInit,

			/// <summary>
			/// リムーブ
			/// </summary>
			Remove,

			/// <summary>
			/// 未使用アセット破棄
			/// </summary>
			UnloadUnusedAssets,

			/// <summary>
			/// アクティベート
			/// </summary>
			Activate,

			/// <summary>
			/// 非アクティベート
			/// </summary>
			Inactivate,

			/// <summary>
			/// シーン遷移の終了処理
			/// </summary>
			Fin,
		}

		/// <summary>
		/// シーンの遷移要求のまとめ
		/// </summary>
		private class Request
		{
			public enRequestType RequestType;
			public List<string> SceneNameList;
			/// <summary>
			/// Called once from Fin when the request finishes, if it is not null.
			/// </summary>
			public DelegateMethodType.DelegateCallback_NoReturnArg0 FinishedEvent;

			public Request(enRequestType reqType, List<string> scenes, DelegateMethodType.DelegateCallback_NoReturnArg0 finishedEvent)
			{
				RequestType = reqType;
				SceneNameList = scenes;
				FinishedEvent = finishedEvent;
			}

			/// <summary>
			/// クリア
			/// </summary>
			public void Clear()
			{
				// Drops the name list and callback once the request has finished.
				RequestType = enRequestType.None;
				SceneNameList.Clear();
				SceneNameList = null;
				FinishedEvent = null;
			}
		}
		
		/// <summary>
		/// シーン遷移リクエスト
		/// </summary>
		private class RequestLoadScene
		{
			public List<string> ListLoadScene;
			public List<bool>	ListIsActive;
			public DelegateMethodType.DelegateCallback_NoReturnArg0 LoadedDelegate;
			
			public RequestLoadScene(List<string> listLoadScene, 
										List<bool>	listIsActive,
										DelegateMethodType.DelegateCallback_NoReturnArg0 loadedDelegate)
			{
				// Both lists are required, and the next assert requires them to have the same
				// count, one active flag per scene name.
				Sys.Assert(listLoadScene != null, "RequestLoadSceneコンストラクタ, listLoadScene にnullは設定できません！");
				Sys.Assert(listIsActive != null, "RequestLoadSceneコンストラクタ, listIsActive にnullは設定できません！");
				// 配列の数は同じでなくてはいけない
				Sys.Assert(listLoadScene.Count == listIsActive.Count, "RequestLoadSceneコンストラクタ, listLoadScene と listIsActive のアイテム数が異なります！");
				
				ListLoadScene = listLoadScene;
				ListIsActive = listIsActive;
				LoadedDelegate = loadedDelegate;
			}
		}


		/// <summary>
		/// 共通シーンをロードする
		/// </summary>
		private void LoadCommonScene()
		{
			// リクエストを受け付けるようにする
			IsAllowRequest = true;

			// 共通シーンを読み込みリクエスト
			if(ConstValueQUANOVAN.COMMON_SCENES[0] != string.Empty) {
				// The Load and Activate requests each get this list as their own copy. Because the
				// queue runs them in order, activation starts only after every common scene has
				// loaded.
				List<string> sceneList = new List<string>();
				foreach (string sceneName in ConstValueQUANOVAN.COMMON_SCENES) {
					sceneList.Add(sceneName);
				}
				// 直列でロードリクエスト
				SetRequest(enRequestType.Load, sceneList);
				// アクティブ状態へ
				SetRequest(enRequestType.Activate, sceneList);
			}
		}


		/// <summary>
		/// 指定した名前のシーンアクティブ状態をセットする
		/// ルートオブジェクトをアクティブ状態に使用とするとき以外には使わないでください
		/// </summary>
		/// <param name="sceneName">操作対象のシーン名</param>
		/// <param name="isActive">指定シーンのルートオブジェクトのアクティブ状態(bool)</param>
		public void SetActiveScene(string sceneName, bool isActive)
		{
			// ゲームシーンのルートオブジェクトから対象のシーンを防御
			foreach (GameObject rootSceneObj in m_listRootSceneObj) {
				// nullチェック
				if(rootSceneObj == null) continue;
				// 名前が一致するかチェック
				if(rootSceneObj.name == sceneName) {
					// 現在のアクティブ状態を保持
					bool bef_isActive = rootSceneObj.activeSelf;

					// 非アクティブのときは先に送る
					if(isActive == false) {
						// 非アクティブでなかったときのみ処理
						if(bef_isActive == true) {
							// Works at once, outside the request queue. PreInactiveSceneRoot is
							// sent only when the root was active, while it is still active.
							rootSceneObj.BroadcastMessage("PreInactiveSceneRoot", SendMessageOptions.DontRequireReceiver);
						}
					}

					// ゲームシーンのルートオブジェクトのアクティブ状態をセットする
					rootSceneObj.SetActive(isActive);

					//　アクティブで前に非アクティブだったらアクティブメッセージを送る
					if(isActive == true && bef_isActive == false) {
						// Sent only on a change from inactive to active, matching the Activate
						// step in Update.
						rootSceneObj.BroadcastMessage("PostActiveSceneRoot", SendMessageOptions.DontRequireReceiver);
					}

					// Only the first root with a matching name is changed.
					return;
				}
			}

			// ルートオブジェクトが見つからなかった場合はエラー
			Sys.LogWarning("SceneTransitionManager.SetActiveScene, 指定された名前のシーンはロードされていません");
		}

		/// <summary>
		/// ローディング中かチェック
		/// 作られてから2度以上の空処理をしたクラスのみ遷移中と判断する
		/// </summary>
		public bool IsNowLoading()
		{
			// 作られてから2度以上の空処理をしたクラスのみ遷移中と判断する
			if(m_cntProcIsNoneContinue > 2) {
				// ローディング中：重複チェックからリムーブまでの処理中をローディング中として判断する
				if((enProc.CheckSceneOverlap <= m_proc) && (m_proc <= enProc.Remove)) {
					// When idle for more than two frames, returns true only for the load and
					// removal steps. UnloadUnusedAssets, Activate, Inactivate and Fin count as not
					// loading.
					return true;
				} else {
					return false;
				}
			} else {
				// During any step, and for the first idle frames after one, the count is 2 or
				// less, so this reports loading.
				return true;
			}
		}

		/// <summary>
		/// シーンのルートオブジェクトを登録
		/// </summary>
		public void SetRootScene(GameObject rootObj)
		{
			// リストに登録する
			m_listRootSceneObj.Add(rootObj);
		}

		/// <summary>
		/// 指定したシーンがロードされているかチェック
		/// </summary>
		public bool IsExistScene(string sceneName)
		{
			// A linear scan that matches by the root object's name.
			foreach (GameObject sceneRoot in m_listRootSceneObj) {
				if(sceneRoot.name == sceneName) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 指定したシーンのルートオブジェクトがロードされているかチェック
		/// </summary>
		public GameObject GetRootSceneObj(string sceneName)
		{
			// Returns the first root with a matching name.
			foreach (GameObject sceneRoot in m_listRootSceneObj) {
				if(sceneRoot.name == sceneName) {
					return sceneRoot;
				}
			}

			// Logs a warning and returns null when no root has that name.
			Sys.LogWarning("指定した名前のシーンのルートオブジェクトは存在しません！");

			return null;
		}

		/// <summary>
		/// リクエストをセットする
		///　リストにリクエストを登録する
		///　指定シーン、すなわち複数シーンのロードの登録、ロード後の遷移などはこれを使う
		/// </summary>
		public bool SetRequest(enRequestType type, List<string> sceneNames, DelegateMethodType.DelegateCallback_NoReturnArg0 takeOverDelegate = null)
		{
			// リクエストを受け付けてよいかをチェック
			if(IsAllowRequest == false) {
				// Rejected before Start has run LoadCommonScene.
				Sys.LogError("シーン遷移リクエストの準備ができていません！");
				return false;
			}

			//　デバッグログ用
			string debug_sceneList = string.Empty;

			// 遷移リクエストの作成
			List<string> scenes = new List<string>();
			foreach (string sceneName in sceneNames) {
				// Each name is copied, so later changes to the caller's list do not affect the
				// queued request.
				scenes.Add(string.Copy(sceneName));
			}
			Request reqObj = new Request(type, scenes, takeOverDelegate);

			// リクエストに登録
			m_requestQueue.Enqueue(reqObj);
	 
			foreach (string sceneName in sceneNames) {
				debug_sceneList = debug_sceneList + sceneName + ", ";
			}
			Sys.Log("シーン遷移リクエストがセットされました。[reqType]:" + type + ", [sceneList]:" + debug_sceneList);

			return true;
		}

		/// <summary>
		/// リクエストをセットする
		///　リストにリクエストを登録する
		/// 指定シーン、すなわち１つのシーンのロードの登録、ロード後の遷移などはこれを使う
		/// </summary>
		public bool SetRequest(enRequestType reqType, string sceneName, DelegateMethodType.DelegateCallback_NoReturnArg0 reqFinEvent = null)
		{
			// 引数追加
			List<string> sceneList = new List<string>();
			sceneList.Add(sceneName);

			// Wraps the single name in a list and uses the list overload.
			return SetRequest(reqType, sceneList, reqFinEvent);
		}

		/// <summary>
		/// リクエストを受け入れるかのフラグ
		/// </summary>
		public bool IsAllowRequest
		{
			 // Set true only in LoadCommonScene.
			 get;
			 private set;
		}

		/// <summary>
		/// 唯一性を確保したインスタンスを返す
		/// </summary>
		public static SceneTransitionManager GetInstance()
		{
			// Returns null before any manager's Awake has run; RootScene uses that to decide to
			// create one.
			return m_instance;
		}
	}
}
