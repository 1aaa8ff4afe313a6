/*
 * Fills one icon's character texture and frame sprite once its resource file is in the cache.
 * loadStart runs LoadIconAsync as a coroutine, which checks ResourceManager.isCache every frame.
 * Only after that check passes does it load the texture and set the sprite name on children of the
 * given object.
 */
namespace Scenes.Common {
    using UnityEngine;
    using PrideRia;
    using System.Collections;
    using System.Collections.Generic;

    #region Class

    ///////////////////////////////////////////////////////////////////////////////
    // クラス名 : AsyncIconLoad
    // 概要     : 非同期アイコン表示切替処理スクリプト
    ///////////////////////////////////////////////////////////////////////////////
    public class AsyncIconLoad : MonoBehaviour {

		#region Unity

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake() {
		}

		/// <summary>
		/// 開始
		/// </summary>
		void Start() {
			Sys.Log("Start");
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update() {
		}

		#endregion

		#region Function

		/// <summary>
		/// 開始
		/// </summary>
		public void loadStart(GameObject mine_, string fileName_, string cardName_, string spriteName_) {
			StartCoroutine(LoadIconAsync(mine_, fileName_, cardName_, spriteName_));
		}

		/// <summary>
		/// 開放処理
		/// </summary>
		void OnDestroy() {
			StopCoroutine("LoadIconAsync");
		}

		/// <summary>
		/// メンバーアイコン表示切替(非同期)
		/// </summary>
		IEnumerator LoadIconAsync(GameObject mine_, string fileName_, string cardName_, string spriteName_) {

			if(!ResourceManager.isCache(fileName_)) {
				// There is no timeout; if the file never reaches the cache, the coroutine keeps
				// polling every frame.
				while(!ResourceManager.isCache(fileName_)) {
					//本来はパーセンテージを表示出来る
					yield return 0;
				}
			}
			// Children are found by name, so mine_ must have Img_Chr and Frame children; the as
			// Texture cast yields null if the asset is not a texture.
			mine_.transform.FindChild ("Img_Chr").GetComponent<UITexture> ().mainTexture = ResourceManager.load2(fileName_).LoadAsset (cardName_, typeof(Texture)) as Texture;
			mine_.transform.FindChild ("Frame").GetComponent<UISprite> ().spriteName = spriteName_;
			yield return 0;
		}

		#endregion

	}

    #endregion

}
