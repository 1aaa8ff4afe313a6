/*
 * Framework scene whose lifecycle hooks are all empty except activation, which launches a
 * coroutine that yields every frame.
 */
using Scenes.Common;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;


namespace Scenes.DebugCheck
{
	/// <summary>
	/// オールキャラ表示テスト
	/// </summary>
	public class DebugCheck : IchuFramework 
	{
		/// <summary>
		/// コンストラクター
		/// </summary>
		public DebugCheck()
		{
		}


		/// <summary>
		///  1度だけ呼ばれ、初期化はここで行う(ctrlStart前）
		/// </summary>
		protected override void subAwake() {
		}
		
		/// <summary>
		/// 1度だけ呼ばれ、初期化はここで行う(activeStart前)
		/// </summary>
		protected override void subStart() {
		}
		
		/// <summary>
		///   毎回呼ばれる初期化
		/// </summary>
		protected override IEnumerator subActive() {
			// Run as its own coroutine so subActive can finish after one yield while ProcessMain
			// keeps going.
			base.StartCoroutine(ProcessMain());
			yield return 0;
		}
		
		protected override void subUpdateStart() {
		}
		
		protected override void subUpdate() {
		}

		protected override IEnumerator subTerminate() {
			yield return 0;
		}
		
		protected override void subDestroy() {
		}
		
		/**
		 * 初期化処理
		 * @return  コルーチン
		 */
		private IEnumerator ProcessMain() {
			// Yields once per frame with no exit condition, so this runs until the hosting object
			// is destroyed or deactivated.
			while (true) {
				yield return 0;
			}
#pragma warning disable 0162
			moveNextScene().fadeIsBlack();
#pragma warning restore 0162
		}
	}
}
