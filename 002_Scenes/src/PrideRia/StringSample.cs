/*
 * Waits until StringManager reports that it is available, loads the Ingame category from a text
 * asset, shows two strings in GUIText fields, and clears the category when the object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

namespace PrideRia{
	namespace Sample{
		public class StringSample : MonoBehaviour{
			public TextAsset		StringDatabase;
		
			public GUIText			DispText01;
			public GUIText			DispText02;

		//-------------------------------------------------------------Public Method

			IEnumerator Start () {
				while(!StringManager.GetInstance().IsAvailable) yield return new WaitForEndOfFrame();
				
				StringManager.GetInstance().LoadCategory( (int)LSE_Sample.enCategory.Ingame , StringDatabase );
				
				DispText01.text = StringManager.GetInstance().getString( (uint)LSE_Sample.enStr.System_Coin);
				// Requests ID 1001, one past Max and not defined by any enStr member, so the field
				// shows whatever getString returns for an unknown ID.
				DispText02.text = StringManager.GetInstance().getString( (uint)LSE_Sample.enStr.Max + 1);
				
				// The asset reference is dropped once the category has been loaded.
				StringDatabase = null;
				
				yield break;
			}

			void Update () {
			}

			void OnDestroy(){
				StringManager.GetInstance().ClearCategoryAt( (int)LSE_Sample.enCategory.Ingame );
			}
		//-------------------------------------------------------------Private Method

		}
	}
}
