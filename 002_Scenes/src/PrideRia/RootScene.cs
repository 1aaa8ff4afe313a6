using UnityEngine;

namespace PrideRia
{
	/// <summary>
	/// ゲームシーンの大元となるクラス
	/// </summary>
	public class RootScene : MonoBehaviour {

		// 入口シーンか
		private bool m_isEntryScene;

		/// <summary>
		/// アウェイク時の処理
		/// </summary>
		private void Awake() {
			// 入口シーンか
			m_isEntryScene = false;

			// ゲームシーン管理マネージャーが存在しない場合
			if(SceneTransitionManager.GetInstance() == null) {
				// 入口シーンか
				m_isEntryScene = true;

				// GameObjectを新規に作り、シーン遷移マネージャをアタッチする
				new GameObject("SceneTransitionManager", typeof(SceneTransitionManager));
			}
		}

		/// <summary>
		/// 開始時の処理
		/// </summary>
		private void Start() {
			// Every RootScene registers itself, including the one that created the manager; this
			// runs in Start so the manager's Awake has already run.
			SceneTransitionManager.GetInstance().SetRootScene(gameObject);
			// 大元ではない場合
			if (!m_isEntryScene) {
				// 自オブジェクトを非アクティブにする
				gameObject.SetActive(false);
			}
		}
	}
}
