using UnityEngine;

namespace PrideRia {
	public class WebViewSample_BtnRemove : MonoBehaviour {
	
		public WebViewController[]		WebViewCtrlAry;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		/// <summary>
		/// Deletes every listed web view on a click; each array element must be non-null.
		/// </summary>
		void OnClick(){
			foreach( WebViewController webCntrl in WebViewCtrlAry ){
				webCntrl.Delete();
			}
		}
	}
}
