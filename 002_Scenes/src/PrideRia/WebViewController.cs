/*
 * Shows a native web view sized from a rectangle given in UI-root units, either on start
 * (optionally after a delay) or when called with a new URL and rectangle. Open scales the
 * rectangle to screen pixels and turns it into left, top, right and bottom margins. It creates the
 * web view object once and reuses it, then sends request headers, loads the URL and makes the view
 * visible. Page messages clear a shared open flag, may open external links, and go to a shared
 * callback; Delete destroys the object and clears that callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace PrideRia
{
	public class WebViewController : MonoBehaviour
	{
		public string Url;
		public bool IsAutoStart;
		public float AutoStartDelaySec;
		private int m_marginTop;
		private int m_marginBottom;
		private int m_marginLeft;
		private int m_marginRight;
		public WebViewRect ViewRect;
		public GameObject ParentObject;
		private GameObject m_webViewObject;
		public UIRoot TargetUIRoot;
		private WebViewObject m_webView;
		
		[System.Serializable]
		public struct WebViewRect {
			public int CenterX;
			public int CenterY;
			public int Width;
			public int Height;
		}

		private void Awake() {
			m_webViewObject = null;
			m_webView = null;
		}

		void Start()
		{
			if (IsAutoStart == true) {
				// A delay under 0.01 seconds opens in this frame instead of through the coroutine.
				if (AutoStartDelaySec < 0.01f) {
					Open();
				} else {
					StartCoroutine(DelayOpen());
				}
			}
		}

		private void OnDestroy() {
			TargetUIRoot = null;
		}

		private bool Open() {
			
			float _screenWidthRatio;
			
			// The ratio converts UI-root units to pixels along the axis the root fits. For
			// example, a 1080-pixel-wide screen with manualWidth 720 gives 1.5, so a Width of 400
			// becomes 600.
			if( TargetUIRoot.fitWidth == true ){
				_screenWidthRatio = (float)Screen.width / (float)TargetUIRoot.manualWidth;
			} else {
				_screenWidthRatio = (float)Screen.height / (float)TargetUIRoot.manualHeight;
			}
			
			WebViewRect wvr;
			
			wvr.Width = (int)((float)_screenWidthRatio*ViewRect.Width);
			wvr.Height = (int)((float)_screenWidthRatio*ViewRect.Height);
			wvr.CenterX = (int)((float)_screenWidthRatio*ViewRect.CenterX);
			wvr.CenterY = (int)((float)_screenWidthRatio*ViewRect.CenterY);
			
			m_marginRight = (int)((((float)Screen.width - wvr.Width)/2.0f) - (float)wvr.CenterX);
			m_marginLeft = (int)((((float)Screen.width - wvr.Width)/2.0f) + (float)wvr.CenterX);
			m_marginTop = (int)((((float)Screen.height - wvr.Height)/2.0f) - (float)wvr.CenterY);
			m_marginBottom = (int)((((float)Screen.height - wvr.Height)/2.0f) + (float)wvr.CenterY);
			
			// Margins centre the scaled rect and shift it by the centre offset. For example,
			// screen width 1080, rect width 600 and CenterX 0 give 480/2.2 ≈ 218 pixels on each
			// side. The flag picks a different top divisor and is reset, so it affects one open
			// only.
			if( Scenes.Common.WindowManager.boxOpen21scrollType2 == true){
				
				m_marginRight = (int)((((float)Screen.width - wvr.Width)/2.2f) - (float)wvr.CenterX);
				m_marginLeft = (int)((((float)Screen.width - wvr.Width)/2.2f) + (float)wvr.CenterX);
				m_marginTop = (int)((((float)Screen.height - wvr.Height)/1.9f) - (float)wvr.CenterY);
				m_marginBottom = (int)((((float)Screen.height - wvr.Height)/1.9f) + (float)wvr.CenterY);
				Scenes.Common.WindowManager.boxOpen21scrollType2 = false;
			}else{
				m_marginRight = (int)((((float)Screen.width - wvr.Width)/2.2f) - (float)wvr.CenterX);
				m_marginLeft = (int)((((float)Screen.width - wvr.Width)/2.2f) + (float)wvr.CenterX);
				m_marginTop = (int)((((float)Screen.height - wvr.Height)/2.0f) - (float)wvr.CenterY);
				m_marginBottom = (int)((((float)Screen.height - wvr.Height)/2.0f) + (float)wvr.CenterY);
			}
			Sys.Log("Margin= r:" + m_marginRight
			                + ", l:" + m_marginLeft
			                + ", t:" + m_marginTop
			                + ", b:" + m_marginBottom);
			
			// The object is only created on the first Open. Later calls such as ReloadTop keep it
			// and its message handler, and only reload and re-lay it out.
			if(m_webViewObject == null){
				m_webViewObject = new GameObject("WebViewObject");
				m_webView = m_webViewObject.AddComponent<WebViewObject> (); 
				
				m_webView.Init(msg => {
					Sys.Log(string.Format("CallFromJS[{0}]", msg));
					
					Scenes.Common.WindowManager.webViewOpenCheck = false;
					// A message that lacks the in-app webview path and starts with http or https
					// is opened externally. Every message is then passed to the shared callback.
					if ( 0 > msg.IndexOf("gameapp.example/webview")) {
						if (msg.StartsWith("http://") || 
						    msg.StartsWith("https://") ){
							Sys.Log( "OpenURL-" );
							
							Application.OpenURL(msg);
						}
					}
					
					Scenes.Common.WindowManager.webViewCallBack(msg) ;
				});
			}
			
			if(ParentObject != null){
				m_webViewObject.gameObject.transform.parent = ParentObject.transform;
			}else{
				m_webViewObject.gameObject.transform.parent = null;
				
			}
			Convenience.InitTransform(m_webViewObject.gameObject.transform);
			
			if(m_webView == null){
				m_webView = m_webViewObject.GetComponent<WebViewObject>();
			}
			
			Sys.Log("-------------------------------------------------------------");
			m_webView.RequestHeader( global::Common.Network.Request.RequestBase.createRequestHeader() );
			Sys.Log("-------------------------------------------------------------");
			
			m_webView.LoadURL(Url);
			
			m_webView.SetMargins(m_marginLeft, m_marginTop, m_marginRight, m_marginBottom);
			
			m_webView.SetVisibility(true);
			
			return true;
		}
		
		public IEnumerator DelayOpen() {
			yield return new WaitForSeconds(AutoStartDelaySec);
			
			Open();
		}

		/// <summary>
		/// A null parentObj keeps the previous ParentObject rather than clearing it.
		/// </summary>
		public bool Open( string url, WebViewRect rect, GameObject parentObj = null){
			Url = url;
			ViewRect = rect;
			if(parentObj != null){
				ParentObject = parentObj;
			}
			return Open();
		}
		
		public bool ReloadTop(){
			return Open();
		}
		
		public void Delete() {
			// Acts only while a view object exists; a later Open then builds a new one.
			if (m_webViewObject != null) {
				GameObject.Destroy(m_webViewObject);
				m_webViewObject = null;
				Scenes.Common.WindowManager.webViewCallBack = null;
			}
		}
	}
}
