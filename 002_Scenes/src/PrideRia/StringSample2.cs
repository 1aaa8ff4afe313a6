/*
 * Counts Update calls and loads the Ingame category from StringDB exactly once. Because cnt starts
 * at 0 and is incremented after the check, the load happens on the 61st Update.
 */
using UnityEngine;

namespace PrideRia{
	namespace Sample{
		public class StringSample2 : MonoBehaviour{

			private int	cnt;
			public TextAsset		StringDB;

		//-------------------------------------------------------------Public Method

			void Start () {
			}
	
			void Update () {
				
				if( cnt == 60 ){		//テキスト切り替えのためシーンを作成しないといけないのだけど、用意するのがめんどくさいので時間でやっちまう！
					StringManager.GetInstance().LoadCategory( (int)LSE_Sample.enCategory.Ingame , StringDB );
					StringDB = null;
				}

				cnt ++;
			}
			
		//-------------------------------------------------------------Private Method

		}
	}
}
