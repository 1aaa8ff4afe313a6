/*
 * Registers this scene root with MultiSceneManager under its name, hides it during play until an
 * Active request arrives, or destroys itself if the name is already taken.
 */
using UnityEngine;

namespace PrideRia
{
	/// <summary>
	/// マルチシーン化を行う際にシーン毎に設定させるオブジェクト.
	/// </summary>
	public class MultiSceneRoot : MonoBehaviour
	{
		public bool UseAssetBundle;

		/// <summary>
		/// 結合処理を実施させる.
		/// その他ステートマシンに関わる初期化を行う.
		/// </summary>
		public void Start ()
		{
			MultiSceneManager man = MultiSceneManager.GetInstance ();
			if (man.EntryScene (this.gameObject.name, this.gameObject)) {
				this.gameObject.SetActive (!Application.isPlaying);
			}else{
				MultiSceneManager.Destroy ( this.gameObject );
			}
		}
	}
}
