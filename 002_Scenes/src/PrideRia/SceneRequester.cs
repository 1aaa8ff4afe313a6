/*
 * Asks the component on the GameObject named "MultiSceneManager" to load and, when IsActive is
 * set, activate the scene named SceneName. Update makes this request once while IsCommonRequested
 * is false. If the scene is not loaded yet, it loads it synchronously and activates it only when
 * that load request returns true. PostActiveSceneRoot, broadcast by SceneTransitionManager when a
 * scene root goes from inactive to active, clears the flag so the request is made again on the
 * next Update. SetActiveState does something only for scenes that are already loaded.
 */
using UnityEngine;

namespace PrideRia
{
	/// <summary>
	/// シーンコンポーネントのスーパークラス
	/// </summary>
	public class SceneRequester : MonoBehaviour {

		// アクティブ状態にするフラグ
		public bool IsActive;

		// シーン名
		public string SceneName;

		/// <summary>
		/// 親のシーンの登録が完了しているかフラグ
		/// </summary>
		public bool IsCommonRequested
		{
			 // Starts false, so the first Update always makes the request.
			 get;
			 private set;
		}

		/// <summary>
		/// 親のシーンのアクティブシーンの遷移リクエストを完了させたコールバック
		/// </summary>
		private void PostActiveSceneRoot()
		{
			// Clearing the flag makes the next Update request load/activation again after this
			// scene's root has been reactivated.
			IsCommonRequested = false;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		private void Update() {
			// 共通作業が終了していなければ
			if (!IsCommonRequested) {
				// シーン管理オブジェクトを取得
				GameObject sceneMgrObj = GameObject.Find("MultiSceneManager");
				// スクリプトを取得
				MultiSceneManager  stageSceneMgs = sceneMgrObj.GetComponent<MultiSceneManager>();

				// ロード済みのシーンかチェック

				bool isNotLoaded = !stageSceneMgs.isExistScene(SceneName);
				// 未ロードであった場合
				if(isNotLoaded) {
					// 同期的に読み込み、アクティブ状態であれば
					if(stageSceneMgs.Request(SceneName, MultiSceneManager.RequestOp.LoadAddSync) && IsActive) {
						// アクティブ状態へ
						stageSceneMgs.Request(SceneName, MultiSceneManager.RequestOp.Active);
					}
				} else {
					// もしアクティブ状態であれば
					if(IsActive) {
						// アクティブ状態へ
						stageSceneMgs.Request(SceneName, MultiSceneManager.RequestOp.Active);
					}
				}
				
				// 共通作業を終了させる
				IsCommonRequested = true;
			}
		}

		/// <summary>
		/// アクティブ状態をセットする
		/// </summary>
		public void SetActiveState(bool isActive) {
			// シーン管理オブジェクトを取得
			GameObject sceneMgrObj = GameObject.Find("MultiSceneManager");
			// スクリプトを取得
			MultiSceneManager  stageSceneMgs = sceneMgrObj.GetComponent<MultiSceneManager>();
			// ロード済みのシーンかチェック
			bool isLoaded = stageSceneMgs.isExistScene(SceneName);
			// ロードされている場合
			if(isLoaded) {
				// アクティブ状態を設定
				IsActive = isActive;
				// When the scene is not loaded, neither IsActive nor the scene is changed.
				if(IsActive) {
					// アクティブ状態へ
					stageSceneMgs.Request(SceneName, MultiSceneManager.RequestOp.Active);
				} else {
					// 非アクティブ状態へ
					stageSceneMgs.Request(SceneName, MultiSceneManager.RequestOp.Inactive);
				}
			}
		}
	}
}
