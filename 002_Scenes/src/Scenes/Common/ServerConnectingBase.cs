/*
 * Steps a server request sequence held as an enumerator: a subclass calls init, assigns
 * _ratorSubmit, and the caller polls submit until it returns true, then reads success.
 * RequestErrorHandleAction decides what the error window's action does, from aborting to retrying
 * identity sync to ending the sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Scenes.Common
{
	public class ServerConnectingBase {
		protected enum response {
			kFaild = 0,
			kSuccess = 1,
			kWait = 2
		}

		/// <summary>通信成功か</summary>
		public bool success { get; protected set; }
		/// <summary>通信中断したか</summary>
		public bool isAbort { get; set; }
		/// <summary> シーケンス終了 </summary>
		protected bool _seqEnd = false;
		protected IEnumerator<response> _ratorSubmit = null;

		public string imgUrl {
			get;
			set;
		}

		/// <summary>シーケンス初期化</summary>
		protected virtual void init() {
			_seqEnd = false;
			_ratorSubmit = null;
			this.success = false;
			this.isAbort = false;
			NetworkManager.forceDisConnect();
		}

		/// <summary>
		/// Advances the sequence one step per call; any value but kWait finishes it, and success is
		/// true only for kSuccess.
		/// </summary>
		public virtual bool submit() {
			bool retVal = false;
			_ratorSubmit.MoveNext();

			if(_ratorSubmit.Current != response.kWait) {
				retVal = true;
				this.success = (_ratorSubmit.Current == response.kSuccess) ? true : false;
				_ratorSubmit.Dispose();
			}
			
			return retVal;
		}

		protected void RequestErrorHandleAction(ErrorObject e_) {
			//デフォルト処理
			System.Action retryAction = null;

			// エラーの種類が551の場合。セッションのエラー。
			if(e_.errorType == 551){
				ErrorManager.openErrorWindow(e_, null, null, null
					, 
					()=>{
						this.isAbort = true;
						NetworkManager.end();
					});
				return;
			}

			// Error type 551 has already returned above; for the rest, a returned code of 1
			// aborts, 2 retries identity, and any other value ends the sequence.
			switch(ErrorManager.errorAction(e_))
			{
				case 1://通信を中断させる場合
					retryAction = ()=>{
						this.isAbort = true;
						NetworkManager.end();
					};
				break;

				case 2://データー同期にもどる場合
					retryAction =  ()=>{
						NetworkManager.retryIdentity();
					};
				break;

				default :
					retryAction = ()=>{
						this._seqEnd = true;
						NetworkManager.end();
					};
				break;
			}

			ErrorManager.openErrorWindow(e_, retryAction, null, null, null);
		}
	}
}
