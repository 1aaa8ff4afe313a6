/*
 * Runs one stored callback on each OnClick; a later clickAction call replaces it.
 */
using UnityEngine;

namespace Scenes.DebugRoot{
	public class DebugClickAction : MonoBehaviour {

		System.Action _callBack;

		void Awake () {
		
		}

		/// <summary>
		/// Wipes any callback set before Start.
		/// </summary>
		void Start(){
			_callBack = null;
		}

		// Update is called once per frame
		void Update () {

		}

		void OnClick(){
			if(_callBack != null){
				_callBack();
			}
		}

		void OnDestroy(){
			_callBack = null;
		}

		public void clickAction(System.Action callBack_){
			_callBack = callBack_;
		}
	}
}
