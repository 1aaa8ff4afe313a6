/*
 * Captures one camera frame into a Texture2D. makeTexture2D points the attached Camera at a new
 * 512x512 RenderTexture and waits for the end of the frame. It then renders, reads the pixels into
 * drawTex, optionally writes a JPG to the temporary cache, and hands the texture to the callback.
 * The camera keeps baseRT as its target afterwards. The next call releases and destroys it before
 * creating a replacement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Common {

	public class RenderTexChenger : MonoBehaviour {

		RenderTexture baseRT;		//レンダーテクスチャ型で値を格納するための変数
		// Use this for initialization

		void Start () {

		}
	
		// Update is called once per frame
		void Update () {
		
		}

		public IEnumerator makeTexture2D(System.Action<Texture2D> callback,bool pngFlag_ = false,bool liveFlag_ = false)
		{
			int width = 512;
			if(liveFlag_){
				width = 512;
			}

			// Releases the previous render texture before replacing it.
			if(baseRT != null){
				baseRT.Release();
				Destroy(baseRT);
			}
			// The render texture has a 512x512 size and an 8-bit depth buffer.
			baseRT = new RenderTexture(width, 512, 8, RenderTextureFormat.ARGB32);

			GetComponent<Camera>().targetTexture = baseRT;

			drawTex = new Texture2D(width , 512, TextureFormat.ARGB32 , false);
			drawTex.anisoLevel = 9;
			drawTex.wrapMode = TextureWrapMode.Clamp;
			drawTex.filterMode = FilterMode.Point;

			yield return new WaitForEndOfFrame();		//レンダリングが終わるまで待つ

			// ReadPixels copies from the active RenderTexture, so baseRT must be made active
			// before reading.
			RenderTexture.active = baseRT;				//RT: レンダーテクスチャ  RenderTexture.active : この瞬間のスクリーン情報だけを返す
			//RenderTexture.active : 情報を返すRenderTexture。 RenderTexture.active : 情報を返すRenderTexture。
			//レンダーテクスチャは複数保有出来るので。。。返したい情報を指定してあげる。

			GetComponent<Camera>().Render();

			// Copies the whole 512x512 area into drawTex, starting at the bottom-left corner.
			drawTex.ReadPixels(new Rect(0,0,width,512), 0, 0);			//ReadPixelsは読み込むと指定した箇所に属性を割り当てる。。。(x:,y:,横幅,縦幅) A:スクリーンのスタート位置として扱う
			//(1/28)ここ、iPadオリジナルでスクリーンショットを撮った時になぜかポジションがずれる時がある事がわかってます。


			//テスト処理
			if(pngFlag_){
				// Despite the flag's name this writes a JPEG at quality 95, replacing any earlier
				// scoreResult.jpg.
				byte[] bytes = drawTex.EncodeToJPG(95);
				System.IO.File.WriteAllBytes(Application.temporaryCachePath + "/scoreResult.jpg", bytes); //保存したファイルがバイナリで入っている。 バイナリは0か1で入ってくる
			}

			// Apply uploads the read pixels. The callback receives the same object that drawTex
			// holds.
			drawTex.Apply();
			callback(drawTex);
		}



		/// <summary>
		/// Renders and reads every frame until the red value at pixel (1,1) is 0, then writes a PNG
		/// to persistentDataPath and stops.
		/// </summary>
		IEnumerator RenderTexture2Texture2D()
		{
			while (true) {
			yield return new WaitForEndOfFrame();						//次のframeになるまで待機
			RenderTexture.active = baseRT;
			GetComponent<Camera>().Render();							//カメラの描写を更新

			drawTex.ReadPixels(new Rect(0,0,512,512), 0, 0);			//ReadPixelsは読み込むと指定した箇所に属性を割り当てる。。。(x:,y:,横幅,縦幅) A:スクリーンのスタート位置として扱う
			//(1/28)ここ、iPadオリジナルでスクリーンショットを撮った時になぜかポジションがずれる時がある事がわかってます。

				//テクスチャのテスト
				if(drawTex.GetPixel(1,1).r == 0){
					byte[] bytes = drawTex.EncodeToPNG();//EncodeToPNGはバイナリ型のデータをPNGに変換する。
					System.IO.File.WriteAllBytes(Application.persistentDataPath + "/test.png", bytes);//保存したファイルがバイナリで入っている。 バイナリは0か1で入ってくる
					break;
				}

			}
		}

		public Texture2D drawTex{
			get; set;
		}

		bool texWait {
			get; set;
		}

	}
}
