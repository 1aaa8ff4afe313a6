/*
 * Sends the app's HTTP requests through one MonoBehaviour singleton and returns each result
 * through callbacks. The static *Access wrappers build or accept a request object and call
 * ConnectingStart. ConnectingStart passes them callbacks that feed the response to a
 * NetworkResponse parser, then starts ConnectingStartProcess as a coroutine on the instance. Only
 * one exchange runs at a time: networkActive makes a second call fail with error 1504 until the
 * coroutine ends, one frame after its last callback. The coroutine sends the request and waits
 * frame by frame, with an optional timeout. It then checks the JSON status_code or the payload and
 * calls the success, gZip-success or failure callback. After a failure it waits until the caller
 * calls retry(), retryIdentity(), end() or forceDisConnect(), which set the shared _retryWait,
 * _retryLoop and _retryIdentity flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data.Client;
using Common.Network.Request;
using Common.Network.Response;
using Common.Network;
using Common.Data.Server;
using Common.Data.Server.Common;

using PrideRia;

namespace Scenes.Common {
/// <summary>
/// ネットワーク経由通信クラス
/// 
/// 基本シングルトンなので、外部からはNetworkManager.~で使用する
/// </summary>

    public class NetworkManager : UnityEngine.MonoBehaviour {
		/// <summary>
		/// Set by the first Awake and cleared by that same object's OnDestroy. Every static member
		/// reads it, so calling any of them before an instance has woken, or after it is destroyed,
		/// throws NullReferenceException.
		/// </summary>
		private static NetworkManager _instance;

	// ********************************
	// Variable
	// ********************************	

		/// <summary>
		/// 通信時間の計測用変数
		/// 「通信を試みて返事が帰ってくるまで」かかった時間を記録する
		/// </summary>
		private float _totalTime;

		/// <summary>
		/// 多重通信防止用フラグ
		/// true か false かをチェックして
		/// trueの場合は通信開始呼び出しを無視するようにする
		/// </summary>
		private bool networkActive = false;

		/// <summary>
		/// リトライ待機用フラグ
		/// trueの場合は2回目以降のリクエストを待機させ、falseになった時点で最新リクエストを送信する
		/// </summary>
		private bool _retryWait = false;

		/// <summary>
		/// リトライループ用フラグ
		/// 通信中に切断したり、タイムアウトでリクエスト送信の最初に戻るようにする
		/// </summary>
		private bool _retryLoop = false;

		/// <summary>
		/// リトライ時に再誤認処理をするかのフラグ
		/// </summary>
		private bool _retryIdentity = false;

		/// <summary>
		/// 最終アクセス時刻
		/// </summary>
		private long _lastAccessTime = 0;


	/// <summary>
	/// 強制ネットワーク切断用
	/// </summary>
	/// <value>The force call.</value>
	public static System.Action forceCall {
		// Reads and writes go straight to the instance field. forceDisConnect runs the stored
		// action once and then clears it, so it has to be set again for each exchange that needs
		// it.
		get{return _instance._forceCall;}
		set{_instance._forceCall = value;}
	}

	/// <summary>
	/// The WWW of the attempt in progress. Each result path passes it to DisConnect after
	/// reporting, so a WWW given to a success callback is only usable during that call.
	/// </summary>
	private UnityEngine.WWW _www;
	/// <summary>
	/// Kept because StopCoroutine needs the same IEnumerator that was started. It is cleared when
	/// the coroutine finishes, when its finally block sees an unfinished run, or by
	/// forceDisConnect.
	/// </summary>
	private IEnumerator _enumerator;
	/// <summary>
	/// Optional callback that forceDisConnect runs before it tears the exchange down. It is cleared
	/// after each use.
	/// </summary>
	private System.Action _forceCall;

	// ********************************
	// Network
	// ********************************	

		public static long lastAccessTime{ get { return _instance._lastAccessTime; } set { _instance._lastAccessTime = value;}}

	/// <summary>
	/// Only the first instance to wake becomes the singleton and has its state reset. Later
	/// instances leave _instance alone, and static calls keep going to the first one.
	/// </summary>
	void Awake() {
		if(_instance == null) {
			_instance = this;
			_instance.networkActive = false;
			_instance._totalTime = 0;
			_instance._lastAccessTime = 0;
		}
	}
	/// <summary>
	/// Clears the singleton only when the destroyed object is the registered one, so destroying a
	/// duplicate leaves the live manager reachable.
	/// </summary>
	void OnDestroy() {
		if(_instance == this) {
			_instance = null;
		}
	}

		//base開始処理
		public static bool ConnectingStart(
			RequestBase requestData_,
			System.Action<UnityEngine.WWW> success_,
			System.Action<ErrorObject>failed_,
			System.Action<UnityEngine.WWW> waiting_ = null,
			float timeoutSecond_ = 180.0f,
            System.Action<string> gZipSuccess_ = null)
		{

			// Shared entry point of the wrappers below. While an exchange is running, it reports
			// error 1504 through failed_ before returning false and queues nothing. The wrappers
			// ignore this return value and return true anyway, so for them the rejection shows up
			// only in failed_.
			if(_instance.networkActive)
			{
				ErrorObject errorObject = new ErrorObject(1504);
				failed_(errorObject);
				return false;
			}
			
			// Claimed before the coroutine starts, so a second call in the same frame is already
			// rejected. It is released only at the end of ConnectingStartProcess, in its finally
			// block on an unfinished run, or by forceDisConnect.
			_instance.networkActive = true;
			// The caller's callbacks are wrapped so that waiting_ may be null: the coroutine
			// always gets a non-null waiting delegate that forwards only when one was given.
			// gZipSuccess_ is passed on unwrapped and may stay null.
			_instance._enumerator  = _instance.ConnectingStartProcess(
					requestData_,
					delegate(UnityEngine.WWW responseData) {
						success_(responseData);
					},
					delegate(ErrorObject errorObj) {
						failed_(errorObj);
					},
					delegate(UnityEngine.WWW returnData) {
						if(waiting_ != null)
						{
							waiting_(returnData);
						}
					},
					timeoutSecond_,
					gZipSuccess_
				);
			// Unity runs a coroutine up to its first yield inside StartCoroutine. A callback fired
			// before any yield, such as the 1000000 failure for an access type that is neither get
			// nor post, therefore reaches the caller before this method returns true.
			_instance.StartCoroutine(_instance._enumerator);
			return true;
		}

		/// <summary>
		/// Coroutine body for one exchange, which may be sent several times. Each pass of the outer
		/// loop builds a fresh WWW and waits for it. It then sorts the outcome into success, gZip
		/// success or failure and fires the matching callback. Finally it parks until one of the
		/// static control methods releases it to resend or to finish.
		/// </summary>
		private IEnumerator ConnectingStartProcess(
			 RequestBase requestData_,
			 System.Action<UnityEngine.WWW> success_,
			 System.Action<ErrorObject>failed_,
			 System.Action<UnityEngine.WWW> waiting_,
			 float timeoutSecond_,
            System.Action<string> gZipSuccess_ = null)
		{
			// All three flags start true. _retryWait makes the coroutine park after the first
			// result. _retryLoop keeps the outer loop running. _retryIdentity true means the first
			// send uses the headers as built, with no headerUpdate.
			_instance._retryWait = true;		// リトライ待機可
			_instance._retryLoop = true;		// リトライループ可
			_instance._retryIdentity = true;	// 毎回の再誤認可（リトライ用）
			
			// Created once and yielded on every frame of both wait loops.
			var end = new UnityEngine.WaitForEndOfFrame();
			// Becomes true only when the outer loop exits normally. The finally block uses it to
			// tell a normal finish from an exception or an early disposal of the iterator, and
			// resets the busy state itself only in the second case.
			bool completed = false;
			// The try has a finally but no catch, which C# allows around yield statements. An
			// exception thrown anywhere in the loop, including inside a caller's callback, still
			// propagates out of the coroutine after the cleanup.
			try {
			// 通信
			while(_instance._retryLoop) {
				// Timeout is measured per attempt. With timeoutSecond_ at 180 and two retries, the
				// summed deltaTime can reach 3 × 180 = 540 before the caller gives up.
				_instance._totalTime = 0;
				// 再誤認
				if(!_instance._retryIdentity) {
					// Reached only after retry() cleared _retryIdentity: the request replaces its
					// headers before the resend. retryIdentity() and the first pass leave the flag
					// true and send the headers unchanged. Setting it back to true means later
					// passes refresh only if retry() is called again.
					requestData_.headerUpdate();	//指定のヘッダーに差し替える
					_instance._retryIdentity = true;
				}
				
				// get/post を判定し、それぞれ処理を実行
				if(requestData_.accessType == RequestBase.AccessType.get) {
					// Drops the reference from the previous pass. The result branches below have
					// already handed that WWW to DisConnect before the coroutine parked.
					_instance._www = null;
					// With useHeaderData the request carries headerParam. Otherwise a bare URL
					// request goes out with Unity's default headers, and bodyJson is ignored.
					if(requestData_.useHeaderData)
					{
						if(requestData_.bodyJson != null)
						{
							// Content-Length must count encoded bytes, not characters. A bodyJson
							// of {"a":1} gives 7, but the single character あ gives 3, because
							// UTF-8 stores it in three bytes.
							byte[] json =System.Text.Encoding.UTF8.GetBytes(requestData_.bodyJson);
							// The request's own header dictionary is changed in place, so the
							// value stays there for retries of the same request object.
							requestData_.headerParam["Content-Length"] = json.Length.ToString();
							// A non-null body makes UnityEngine.WWW send a POST even though
							// accessType is get. The overload below with a null body sends a plain
							// GET with the custom headers.
							_instance._www = new UnityEngine.WWW(requestData_.url, json, requestData_.headerParam);
						}
						else
						{
							_instance._www = new UnityEngine.WWW(requestData_.url,null,requestData_.headerParam);
						}
					}
					else
					{
						_instance._www = new UnityEngine.WWW(requestData_.url);
					}

					// With timeouts enabled the wait ends when the WWW finishes, when _www is
					// cleared, or when the summed TimeManager.deltaTime reaches timeoutSecond_.
					// With the default 180, the frame on which the sum first reaches 180 ends the
					// wait while isDone is still false, and that attempt later fails with 504.
					if(requestData_.timeOutEnable == true) {
						while(_instance._www != null && !_instance._www.isDone && _instance._totalTime < timeoutSecond_) {
							// 通信時間を足す
							_instance._totalTime += TimeManager.deltaTime();
							// 毎フレーム描画を処理する（非同期通信の本待機）
							if(waiting_!=null)
								waiting_(_instance._www);

							// Resumes once per frame after rendering, so waiting_ is called once
							// per frame with the live WWW, from which it can read progress.
							yield return end;
						}
					} else {
						// Without a timeout the wait lasts until the WWW finishes. Otherwise it
						// ends only if _www is cleared, and forceDisConnect does that while also
						// stopping the coroutine.
						while(_instance._www != null && !_instance._www.isDone) {
							if(waiting_!=null)
								waiting_(_instance._www);
							
							yield return end;
						}
					}

					// A cleared _www means the exchange was torn down while waiting. Leaving the
					// outer loop skips result handling and goes straight to the end-of-coroutine
					// bookkeeping.
					if(_instance._www == null) {
						break;
					}
				} else if(requestData_.accessType == RequestBase.AccessType.post) {
				} else {
					// Access types other than get and post fail at once with 1000000. The
					// coroutine still parks in the wait loop below until released, and a retry()
					// would fail the same way because the request is unchanged.
					ErrorObject errorObject = new ErrorObject(1000000);
					failed_(errorObject);
				}

				if(requestData_.accessType == RequestBase.AccessType.get)
				{
					// 通信 解析
					if(_instance._www.isDone)
					{
						// isDone with a null error is the only path that looks at the payload.
						// What counts as success depends on resourceType, and a type outside the
						// four handled here fires no callback at all.
						if(_instance._www.error == null)
						{
							if(requestData_.resourceType==RequestBase.ResourceType.json)
							{
								if(_instance._www.text!=null)
								{
									// Parses only the status envelope with LitJson; the full body
									// is left to the NetworkResponse parser reached through
									// success_. If the text is not valid JSON, LitJson throws out
									// of the coroutine. The outer finally then disposes the WWW
									// and frees the busy flag without calling any callback.
									ResponseStatusData reqData = LitJson.JsonMapper.ToObject<ResponseStatusData>(_instance._www.text);
									// Only status_code 200 counts as success. Any other value,
									// even another 2xx, goes to failed_ carrying that code and the
									// request's apiType.
									if(reqData.status_code == 200) { // 正常
										// The server time from the X-DATE header is stored and
										// pushed into TimeManager, and this happens for error
										// statuses too. A response without X-DATE makes the
										// dictionary lookup throw, which ends the coroutine
										// through the outer finally with no callback.
										NetworkManager.lastAccessTime = Util.nowXDateTime(_instance._www.responseHeaders["X-DATE"]);
	                            		TimeManager.virtualNowTimeSet(NetworkManager.lastAccessTime);
										// Calling end() before success_ clears _retryWait and
										// _retryLoop, so after the callback the coroutine passes
										// straight through the wait loop and exits. A retry() or
										// retryIdentity() made inside success_ sets the flags
										// again and wins, causing a resend.
										NetworkManager.end(); // これ以降通信終了。リトライ不可
										success_(_instance._www);
										DisConnect();
									} else {						// エラー
										NetworkManager.lastAccessTime = Util.nowXDateTime(_instance._www.responseHeaders["X-DATE"]);
										TimeManager.virtualNowTimeSet(NetworkManager.lastAccessTime);
										// The error carries the server's status code together with
										// the request's apiType.
										ErrorObject errorObj = new ErrorObject(reqData.status_code,(int)requestData_.apiType);
										DisConnect();
										// Error statuses do not call end(), so after failed_ the
										// coroutine parks. The caller must call retry(),
										// retryIdentity(), end() or forceDisConnect(). Until then
										// networkActive stays true, and every later request is
										// refused with 1504.
										failed_(errorObj);
									}
								}
								else
								{
									// A JSON response with null text fails with 1000 plus apiType.
									// As on every failure path, the WWW is disposed before
									// failed_, which receives only an ErrorObject.
									DisConnect();
									ErrorObject errorObj = new ErrorObject(1000,(int)requestData_.apiType);
									failed_(new ErrorObject(1000,(int)requestData_.apiType));
								}

							}
							else if(requestData_.resourceType==RequestBase.ResourceType.binary)
							{
								// Binary responses skip status parsing and X-DATE handling. Any
								// non-null byte array counts as success, so downloads never update
								// lastAccessTime.
								if(_instance._www.bytes !=null)
								{
									NetworkManager.end(); // これ以降通信終了。リトライ不可
									success_(_instance._www);
									DisConnect();
								}
								else
								{
									DisConnect();
									// Unlike the JSON branch, this 1000 error carries no apiType.
									failed_(new ErrorObject(1000));
								}
							}
							else if(requestData_.resourceType == RequestBase.ResourceType.image)
							{
								if(_instance._www.texture != null)
								{
									NetworkManager.end(); // これ以降通信終了。リトライ不可
									success_(_instance._www);
									DisConnect();
								}
								else
								{
									DisConnect();
									failed_(new ErrorObject(1000));
								}
							}
							else if(requestData_.resourceType == RequestBase.ResourceType.gZipJson)
							{
								// gZip responses are inflated with Util.unCompress and decoded as
								// UTF-8, then get the same 200 check and X-DATE handling as plain
								// JSON.
								if(_instance._www.bytes !=null)
								{
									string jsonString = null;
									jsonString = System.Text.Encoding.UTF8.GetString(Util.unCompress(_instance._www.bytes));
									ResponseStatusData reqData = LitJson.JsonMapper.ToObject<ResponseStatusData>(jsonString);
									if(reqData.status_code == 200) { // 正常
										NetworkManager.lastAccessTime = Util.nowXDateTime(_instance._www.responseHeaders["X-DATE"]);
										TimeManager.virtualNowTimeSet(NetworkManager.lastAccessTime);
										NetworkManager.end(); // これ以降通信終了。リトライ不可
										// On success the decoded JSON string goes to gZipSuccess_,
										// and success_ is not called. gZipSuccess_ is invoked
										// without a null check, so requests with this resourceType
										// need one, as lowInfoAccess and baseInfoAccess supply.
										gZipSuccess_(jsonString);
										DisConnect();
									} else {						// エラー
										NetworkManager.lastAccessTime = Util.nowXDateTime(_instance._www.responseHeaders["X-DATE"]);
										TimeManager.virtualNowTimeSet(NetworkManager.lastAccessTime);
										ErrorObject errorObj = new ErrorObject(reqData.status_code,(int)requestData_.apiType);
										DisConnect();
										failed_(errorObj);
									}
								}
								else
								{
									DisConnect();
									ErrorObject errorObj = new ErrorObject(1000,(int)requestData_.apiType);
									failed_(new ErrorObject(1000,(int)requestData_.apiType));
								}
							}
						}
						else
						{						
							// Transport and HTTP errors are reported as 504 whatever the server
							// sent. The catch blocks turn a missing STATUS header, whose lookup
							// throws KeyNotFoundException, into the same 504.
							string response = null;
							try
							{
								if(_instance._www != null && _instance._www.text != null)
								{
									response = _instance._www.text;
								}
								string[] responseHeaders = _instance._www.responseHeaders["STATUS"].Split(' ');
								ErrorObject errorObj = new ErrorObject(504);
								failed_(errorObj);
							}
							catch(ApplicationException)
							{
								ErrorObject errorObj = new ErrorObject(504);
								failed_(errorObj);
							}
							catch (Exception)
							{
								ErrorObject errorObj = new ErrorObject(504);
								failed_(errorObj);

							}
							finally
							{
                                // Disposes the WWW on every exit from the error handling, the
                                // exception paths included.
                                DisConnect();
							}
						}
					}
					else
					{
						// Reached only after a timeout, because the wait without a timeout exits
						// only when the WWW finishes or is cleared. The unfinished request is
						// disposed and reported with 504, the same code as a transport error.
						DisConnect();
						// 通信エラー
						ErrorObject errorObj = new ErrorObject(504);
						failed_(errorObj);
					}
				}
				
				// Parks here after a result, checking the flag once a frame, since yielding an int
				// waits one frame in Unity. retry() and retryIdentity() clear the flag and keep
				// _retryLoop true, so the request is sent again. end() clears both flags, so the
				// outer loop exits.
				while(_instance._retryWait == true) {
					yield return (int)(0); // 残留待機
				}
				// Set again so the next attempt also parks after its result, whichever control
				// call released this one.
				_instance._retryWait = true; //初回通信を想定。残りは再通信を待機させる
			}
			completed = true;
			} finally {
				// Runs after an exception from parsing, a header lookup or a callback, or after
				// the iterator is disposed mid-run. The WWW is disposed and the busy state
				// released at once, without the extra frame of the normal finish.
				if(!completed) {
					DisConnect();
					_instance.networkActive = false;
					_instance._enumerator = null;
				}
			}
			// The normal path waits one more frame before clearing networkActive. Code running in
			// the last callback, or later in that same frame, still sees the manager as busy.
			yield return 0;
			_instance.networkActive = false;
			
			_instance._enumerator = null;
		}

		/// <summary>
		/// Disposes the current WWW and forgets it. A second call does nothing, because the field
		/// is already null.
		/// </summary>
		private void DisConnect()
		{
			if(_instance._www!=null)
			{
				_instance._www.Dispose();
				_instance._www=null;
			}
		}

		/// <summary>
		/// Reads the numeric status from a STATUS header shaped like an HTTP status line. "HTTP/1.1
		/// 404 Not Found" splits on spaces into four parts, and part 1 gives 404. A header with no
		/// space or a non-numeric second part throws, and so does a missing key.
		/// </summary>
		private int StatusCode(Dictionary<string, string> responseHeaders_) {
			string[] tmp = responseHeaders_["STATUS"].Split(' ');
			string status_code = tmp[1];
			return Int32.Parse(status_code);
		}

		// リトライ待機を解除する
		public static void retry() {
			// Releases a parked coroutine to send the same request again, after refreshing its
			// headers through headerUpdate, because _retryIdentity is cleared here.
			_instance._retryWait = false;
			_instance._retryLoop = true;
			_instance._retryIdentity = false;
		}
		// リトライ待機を解除する
		public static void retryIdentity() {
			// Releases a parked coroutine to resend with the current headers, skipping
			// headerUpdate. Calling this or retry() while nothing is parked only presets the
			// flags, and ConnectingStartProcess overwrites all three when it starts.
			_instance._retryWait = false;
			_instance._retryLoop = true;
			_instance._retryIdentity = true;
		}

		// 通信終了を行う
		public static void end() {
			// Releases a parked coroutine and makes it finish: with _retryLoop false it leaves the
			// loop and frees networkActive one frame later. The coroutine calls this itself before
			// each success callback.
			_instance._retryWait = false;
			_instance._retryLoop = false;
			_instance._retryIdentity = true;
		}

		/// <summary>
		/// Tears the current exchange down from outside the coroutine. _forceCall runs first, while
		/// the old exchange still counts as active. Then the flags are cleared and the coroutine is
		/// stopped, so the stopped exchange fires no success or failure callback afterwards.
		/// </summary>
		public static void forceDisConnect()
		{
			// 強制切断時のコールバックがあれば呼び出す
			if( _instance._forceCall != null ){
				_instance._forceCall();
			}
			_instance._forceCall = null;

			// リトライ待機を解除する
			end ();
			_instance._www = null;
			// Unlike the normal finish, the busy flag is released at once, so a new request can
			// start right after this call.
			_instance.networkActive = false;
			if(_instance._enumerator != null)
			{
				// StopCoroutine needs the exact IEnumerator passed to StartCoroutine, which
				// ConnectingStart stored in _enumerator.
				_instance.StopCoroutine(_instance._enumerator);
			}
			_instance._enumerator = null;
		}

        // 通信中チェック
        public static bool isNetworkActive()
        {
            // True from ConnectingStart until one frame after the coroutine ends, or until
            // forceDisConnect. Checking it first avoids the 1504 rejection.
            return _instance.networkActive;
        }

	// ********************************
	// 以下、各通信に対する呼び出し部分
	// ********************************	

        public static bool staticConfigAccess(System.Action<StaticInfoData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            // Fetches the static configuration with a request built here. Success logs the raw
            // text and hands the WWW to staticConfigResponse, whose error codes become ErrorObject
            // values for failed_. Like every wrapper here, it returns true even when
            // ConnectingStart refused with 1504.
            Sys.Log("「静的情報取得」通信開始");
            staticConfigRequest request = new staticConfigRequest();
	
            ConnectingStart(request, responseData =>{
                Sys.Log("res:" + responseData.text);
                NetworkResponse.staticConfigResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// One of two wrappers that supply gZipSuccess_. A plain JSON reply reaches lowInfoResponse
        /// as text with the flag false. A gZipJson reply reaches it as the decompressed string with
        /// the flag true. The parser gets a string either way, and the flag records which path
        /// produced it.
        /// </summary>
        public static bool lowInfoAccess(System.Action<string, bool> success_,System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「低更新頻度情報取得」通信開始");
            lowInfoRequest request = new lowInfoRequest();
		
            ConnectingStart(request, responseData =>{
                Sys.Log("低更新頻度情報取得 解析開始");
				NetworkResponse.lowInfoResponse(
					responseData.text, 
					success_,
					false,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
                Sys.Log("低更新頻度情報取得 解析完了");
            }, error => {
                // Logs the error type before passing the ErrorObject unchanged to the caller.
                Sys.Log("resErrpr:" + error.errorType);
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
					waiting_(returnData);
                }
            }
			,180.0f
			,gZipString =>{
				Sys.Log("zip archives");
				Sys.Log("低更新頻度情報取得 解析開始");
				NetworkResponse.lowInfoResponse(
					gZipString, 
					success_,
					true,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
				Sys.Log("低更新頻度情報取得 解析完了");
			});
            return true;
        }

        /// <summary>
        /// Same two-path scheme as lowInfoAccess. baseInfoResponse gets responseData.text with
        /// false, or the decompressed gZip string with true, and its error codes become ErrorObject
        /// for failed_.
        /// </summary>
        public static bool baseInfoAccess(System.Action<BasicInfoData, bool> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「基盤情報取得」通信開始");
            baseInfoRequest request = new baseInfoRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.baseInfoResponse(responseData.text, success_,false,errorCode => {
                    failed_(new ErrorObject(errorCode));
                });
            }, error => {
                Sys.Log("resErrpr:" + error.errorType);
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            }
			,180.0f
			,gZipString =>{
				Sys.Log("zip archives");
				NetworkResponse.baseInfoResponse(gZipString,success_,true,errorCode => {
					failed_(new ErrorObject(errorCode));
				});
			});
            return true;
        }

        /// <summary>
        /// Fetches high-frequency data with a request built here. Unlike the two calls above, the
        /// parser receives the whole WWW rather than its text, and no gZip callback is supplied.
        /// </summary>
        public static bool highInfoAccess(System.Action<HighFrequencyData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「高更新頻度情報取得」通信開始");
            highInfoRequest request = new highInfoRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.highInfoResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Builds a friendInfoRequest itself and forwards the WWW to friendInfoResponse, which
        /// fills FriendInfoData for success_ or reports an error code.
        /// </summary>
        public static bool friendInfoAccess(System.Action<FriendInfoData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド情報取得」通信開始");
            friendInfoRequest request = new friendInfoRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendInfoResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Same flow as friendInfoAccess, but with the light request and parser, giving
        /// FriendInfoLightData.
        /// </summary>
        public static bool friendInfoLightAccess(System.Action<FriendInfoLightData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド情報取得（軽量版）」通信開始");
            friendInfoLightRequest request = new friendInfoLightRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendInfoLightResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's registration request. Success carries no data, so playerEntryResponse
        /// only chooses between the parameterless success_ and an error code.
        /// </summary>
        public static bool playerEntryAccess(playerEntryRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「プレイヤー登録」通信開始");
            playerEntryRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.playerEntryResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's ngWordCheckRequest but parses the reply with playerEntryResponse, the
        /// parser used for player entry, so both replies are judged by the same rules.
        /// </summary>
        public static bool ngWordCheckAccess(ngWordCheckRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「NGワードチェック」通信開始");
            ngWordCheckRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.playerEntryResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

		/// <summary>
		/// Sends a caller-built cardEntryRequest. cardEntryResponse either calls the parameterless
		/// success_ or reports a code that is wrapped into ErrorObject.
		/// </summary>
		public static bool cardEntryAccess(cardEntryRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
            Sys.Log("「カード登録」通信開始");
			cardEntryRequest request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.cardEntryResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

        /// <summary>
        /// Sends the caller's tutorialRequest; tutorialResponse turns the WWW into
        /// TutorialUpdateData for success_.
        /// </summary>
        public static bool tutorialAccess(tutorialRequest reqData_, System.Action<TutorialUpdateData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「チュートリアル更新」通信開始");
            tutorialRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.tutorialResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's playerNameRequest; playerNameResponse chooses between the
        /// parameterless success_ and an error code.
        /// </summary>
        public static bool playerNameAccess(playerNameRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「「プレイヤー名更新」通信開始");
            playerNameRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.playerNameResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Takes a ProducerNameRequest but shares playerNameResponse with playerNameAccess, so both
        /// name updates are parsed the same way.
        /// </summary>
        public static bool producerNameAccess(ProducerNameRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「プロデューサー名更新」通信開始");
            ProducerNameRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.playerNameResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's profileRequest; profileResponse chooses between the parameterless
        /// success_ and an error code.
        /// </summary>
        public static bool profileAccess(profileRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「プロフィール更新」通信開始");
			profileRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.profileResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Builds its own passwordIssueRequest with no caller input; passwordIssueResponse delivers
        /// TakeOverPasswordData.
        /// </summary>
        public static bool passwordIssueAccess(System.Action<TakeOverPasswordData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「引き継ぎパスワード発行」通信開始");
            passwordIssueRequest request = new passwordIssueRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.passwordIssueResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller-built passwordInputRequest. Success carries no data, and codes from
        /// passwordInputResponse reach failed_ as ErrorObject.
        /// </summary>
        public static bool passwordInputAccess(passwordInputRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「引き継ぎパスワード入力」通信開始");
            passwordInputRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.passwordInputResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Builds its own presentBoxInfoRequest; boxInfoResponse produces
        /// PresentBoxInfoResponseData.
        /// </summary>
        public static bool boxInfoAccess(System.Action<PresentBoxInfoResponseData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「プレゼントボックス情報取得」通信開始");
            presentBoxInfoRequest request = new presentBoxInfoRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.boxInfoResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's presentBoxGetRequest; presentBoxGetResponse produces GetPresentData.
        /// </summary>
        public static bool presentBoxGetAccess(presentBoxGetRequest reqData_, System.Action<GetPresentData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「プレゼントボックス受け取り」通信開始");
            presentBoxGetRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.presentBoxGetResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's scoutResultRequest; scoutResultResponse produces ScoutResultData, the
        /// same parser nominateScoutResultAccess uses.
        /// </summary>
        public static bool scoutResultAccess(scoutResultRequest reqData_, System.Action<ScoutResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「スカウトリザルト」通信開始");
            scoutResultRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.scoutResultResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's stepupResultRequest through its own parser, giving stepupResultData.
        /// </summary>
        public static bool stepupResultAccess(stepupResultRequest reqData_, System.Action<stepupResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ステップアップスカウトリザルト」通信開始");
            stepupResultRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.stepupResultResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Builds its own inGameSupportRequest; inGameSupportResponse produces InGameSupportData.
        /// </summary>
        public static bool inGameSupportAccess(System.Action<InGameSupportData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「リズムゲームサポートリスト」通信開始");
            inGameSupportRequest request = new inGameSupportRequest();
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.inGameSupportResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's inGameStartRequest; inGameStartResponse produces InGameStartData.
        /// </summary>
        public static bool inGameStartAccess(inGameStartRequest reqData_, System.Action<InGameStartData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「リズムゲーム開始」通信開始");
            inGameStartRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.inGameStartResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

		/// <summary>
		/// Takes a request of type inGameStartUseLp and produces InGameStartUseLpData through
		/// inGameStartUseLpResponse.
		/// </summary>
		public static bool inGameStartUseLpAccess(inGameStartUseLp reqData_, System.Action<InGameStartUseLpData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「リズムゲーム開始LP消費」通信開始");
			inGameStartUseLp request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.inGameStartUseLpResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

		/// <summary>
		/// Sends the caller's inGameResultRequest; inGameResultResponse produces InGameResultData.
		/// </summary>
		public static bool inGameResultAccess(inGameResultRequest reqData_, System.Action<InGameResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「リズムゲームリザルト」通信開始");
			inGameResultRequest request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.inGameResultResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

        /// <summary>
        /// Sends the caller's inGameContinueRequest; inGameContinueResponse produces
        /// InGameContinueData.
        /// </summary>
        public static bool inGameContinueAccess(inGameContinueRequest reqData_, System.Action<InGameContinueData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「リズムゲームコンティニュー」通信開始");
            inGameContinueRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.inGameContinueResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's mainStoryResultRequest; mainStoryResultResponse produces
        /// MainStoryResultData.
        /// </summary>
        public static bool mainStoryResultAccess(mainStoryResultRequest reqData_, System.Action<MainStoryResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「メインストーリーリザルト」通信開始");
            mainStoryResultRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.mainStoryResultResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's loveStoryResultRequest; loveStoryResultResponse produces
        /// LoveStoryResultData.
        /// </summary>
        public static bool loveStoryResultAccess(loveStoryResultRequest reqData_, System.Action<LoveStoryResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「恋愛ストーリーリザルト」通信開始");
            loveStoryResultRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.loveStoryResultResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventStoryResultRequest; eventStoryResultResponse produces
        /// EventStoryResultData.
        /// </summary>
        public static bool eventStoryResultAccess(eventStoryResultRequest reqData_, System.Action<EventStoryResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「イベントストーリーリザルト」通信開始");
            eventStoryResultRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventStoryResultResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's cardUnitOrganizationRequest; cardUnitOrganizationResponse produces
        /// CardUnitOrganizationData.
        /// </summary>
        public static bool cardUnitOrganizationAccess(cardUnitOrganizationRequest reqData_, System.Action<CardUnitOrganizationData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「カードユニット編成」通信開始");
            cardUnitOrganizationRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.cardUnitOrganizationResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's cardGrowthRequest; cardGrowthResponse produces CardGrowthData.
        /// </summary>
        public static bool cardGrowthAccess(cardGrowthRequest reqData_, System.Action<CardGrowthData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「カード強化」通信開始");
            cardGrowthRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.cardGrowthResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's cardAwakeRequest; cardAwakeResponse produces CardAwakeData.
        /// </summary>
        public static bool cardAwakeAccess(cardAwakeRequest reqData_, System.Action<CardAwakeData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「カード覚醒」通信開始");
            cardAwakeRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.cardAwakeResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// The request type is cardBuyRequest, but the parser cardBuyResponse delivers
        /// CardSaleData.
        /// </summary>
        public static bool cardBuyAccess(cardBuyRequest reqData_, System.Action<CardSaleData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「カード売却」通信開始");
            cardBuyRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.cardBuyResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's cardFavoriteUpdateRequest. Success carries no data, and parser codes
        /// become ErrorObject.
        /// </summary>
        public static bool cardFavoriteUpdateAccess(cardFavoriteUpdateRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「カードお気に入り更新」通信開始");
            cardFavoriteUpdateRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.cardFavoriteUpdateResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's cardAlbumRewardRequest; cardAlbumRewardResponse produces
        /// CardAlbumRewardData.
        /// </summary>
        public static bool cardAlbumRewardAccess(cardAlbumRewardRequest reqData_, System.Action<CardAlbumRewardData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「カードアルバム報酬受け取り」通信開始");
            cardAlbumRewardRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.cardAlbumRewardResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendSearchRequest; friendSearchResponse produces FriendSearchData.
        /// </summary>
        public static bool friendSearchAccess(friendSearchRequest reqData_, System.Action<FriendSearchData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド検索」通信開始");
            friendSearchRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendSearchResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendRequestRequest; friendRequestResponse calls the parameterless
        /// success_ or reports a code.
        /// </summary>
        public static bool friendRequestAccess(friendRequestRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド申請」通信開始");
            friendRequestRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendRequestResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendRequestCancelRequest; success carries no data.
        /// </summary>
        public static bool friendRequestCancelAccess(friendRequestCancelRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド申請取り消し」通信開始");
            friendRequestCancelRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendRequestCancelResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendOkRequest; friendOkResponse calls the parameterless success_ or
        /// reports a code.
        /// </summary>
        public static bool friendOkAccess(friendOkRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド許可」通信開始");
            friendOkRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendOkResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendNgRequest; friendNgResponse calls the parameterless success_ or
        /// reports a code.
        /// </summary>
        public static bool friendNgAccess(friendNgRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド拒否」通信開始");
            friendNgRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendNgResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendRemoveRequest; success carries no data.
        /// </summary>
        public static bool friendRemoveAccess(friendRemoveRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド削除」通信開始");
            friendRemoveRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendRemoveResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendMessagePostRequest; friendMessagePostResponse calls the
        /// parameterless success_ or reports a code.
        /// </summary>
        public static bool friendMessagePostAccess(friendMessagePostRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンドメッセージ送信」通信開始");
            friendMessagePostRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendMessagePostResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendMessageRemoveRequest; success carries no data.
        /// </summary>
        public static bool friendMessageRemoveAccess(friendMessageRemoveRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンドメッセージ削除」通信開始");
            friendMessageRemoveRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendMessageRemoveResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendPassiveListCheckRequest; the parser only chooses between
        /// success_ and an error code.
        /// </summary>
        public static bool friendPassiveListCheckAccess(friendPassiveListCheckRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンド被申請リスト確認」通信開始");
            friendPassiveListCheckRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendPassiveListCheckResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendListCheckRequest; the parser only chooses between success_ and
        /// an error code.
        /// </summary>
        public static bool friendListCheckAccess(friendListCheckRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンドリスト確認」通信開始");
            friendListCheckRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendListCheckResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendMessageCheckRequest; success carries no data.
        /// </summary>
        public static bool friendMessageCheckAccess(friendMessageCheckRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンドメッセージ確認」通信開始");
            friendMessageCheckRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendMessageCheckResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's friendGoodRequest; friendGoodResponse produces FriendGoodData.
        /// </summary>
        public static bool friendGoodAccess(friendGoodRequest reqData_, System.Action<FriendGoodData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「フレンドいいね送信」通信開始");
            friendGoodRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.friendGoodResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's standingRankingRequest; standingRankingResponse produces
        /// StandingRankingData.
        /// </summary>
        public static bool standingRankingAccess(standingRankingRequest reqData_, System.Action<StandingRankingData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「常設ランキング」通信開始");
            standingRankingRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.standingRankingResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventRankingRequest; eventRankingResponse produces EventRankingData.
        /// </summary>
        public static bool eventRankingAccess(eventRankingRequest reqData_, System.Action<EventRankingData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「イベントランキング」通信開始");
            eventRankingRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventRankingResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's shopLpRecoveryRequest; shopLpRecoveryResponse produces
        /// ShopLpRecoveryData.
        /// </summary>
        public static bool shopLpRecoveryAccess(shopLpRecoveryRequest reqData_, System.Action<ShopLpRecoveryData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ショップLP回復」通信開始");
            shopLpRecoveryRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.shopLpRecoveryResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

		/// <summary>
		/// Builds its own shopMemberAddRequest with no caller input; shopMemberAddResponse produces
		/// ShopMemberAddData.
		/// </summary>
		public static bool shopMemberAddAccess(System.Action<ShopMemberAddData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「ショップメンバーを増やす」通信開始");
			shopMemberAddRequest request = new shopMemberAddRequest();
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.shopMemberAddResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

        /// <summary>
        /// Sends the caller's shopBuyCheckForIosRequest. Success carries no data, so the parser
        /// only chooses between success_ and an error code.
        /// </summary>
        public static bool shopBuyCheckForIosAccess(shopBuyCheckForIosRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ショップiOS購入前チェック」通信開始");
            shopBuyCheckForIosRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.shopBuyCheckForIosResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's shopBuyReceiptCheckForIosRequest; shopBuyReceiptCheckForIosResponse
        /// produces IosVerifyData.
        /// </summary>
        public static bool shopBuyReceiptCheckForIosAccess(shopBuyReceiptCheckForIosRequest reqData_, System.Action<IosVerifyData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ショップiOSStoreレシート確認」通信開始");
            shopBuyReceiptCheckForIosRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.shopBuyReceiptCheckForIosResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's shopBuyCheckForAndroidRequest; shopBuyCheckForAndroidResponse
        /// produces AndroidCheckData.
        /// </summary>
        public static bool shopBuyCheckForAndroidAccess(shopBuyCheckForAndroidRequest reqData_, System.Action<AndroidCheckData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ショップAndroid購入前チェック」通信開始");
            shopBuyCheckForAndroidRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.shopBuyCheckForAndroidResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

		/// <summary>
		/// Sends the caller's shopBuyForAndroidRequest; shopBuyForAndroidResponse produces
		/// AndroidVerifyData.
		/// </summary>
		public static bool shopBuyForAndroidAccess(shopBuyForAndroidRequest reqData_, System.Action<AndroidVerifyData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「ショップAndroid購入」通信開始");
			shopBuyForAndroidRequest request = reqData_;

			ConnectingStart(request, responseData =>{
				// Codes reported by the parser go to an empty lambda and are dropped. failed_
				// hears only about failures that ConnectingStartProcess detects itself.
				NetworkResponse.shopBuyForAndroidResponse(
                 responseData, 
                 success_,
				 errorCode => {
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

        /// <summary>
        /// Sends the caller's signEventRequest; signEventResponse produces EventSignData.
        /// </summary>
        public static bool signEventAccess(signEventRequest reqData_, System.Action<EventSignData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(イベント)サイン会」通信開始");
            signEventRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.signEventResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's jackEventInfoRequest; jackEventDataResponse produces EventJackData.
        /// </summary>
        public static bool jackEventDataAccess(jackEventInfoRequest reqData_, System.Action<EventJackData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ジャックイベント)情報取得」通信開始");
            jackEventInfoRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.jackEventDataResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's jackEventHelpRequest; success carries no data.
        /// </summary>
        public static bool jackEventHelpAccess(jackEventHelpRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ジャックイベント)救援要請」通信開始");
            jackEventHelpRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.jackEventHelpResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventRankingBorderRequest; eventRankingBorderResponse produces
        /// EventRankingBorderData.
        /// </summary>
        public static bool eventRankingBorder(eventRankingBorderRequest reqData_, System.Action<EventRankingBorderData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(イベント)ボーダーポイント」通信開始");
            eventRankingBorderRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventRankingBorderResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's tourInfoRequest; tourInfoResponse produces EventTourData.
        /// </summary>
        public static bool tourInfoAccess(tourInfoRequest reqData_, System.Action<EventTourData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ツアーイベント)情報取得」通信開始");
            tourInfoRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.tourInfoResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's tourStartRequest. Success carries no data; it logs the same text as
        /// tourInfoAccess.
        /// </summary>
        public static bool tourStartAccess(tourStartRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ツアーイベント)情報取得」通信開始");
            tourStartRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.tourStartResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's tourDeleteRequest; tourDeleteResponse delivers CardUnitLockData, not
        /// a tour type.
        /// </summary>
        public static bool tourDeleteAccess(tourDeleteRequest reqData_, System.Action<CardUnitLockData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ツアーイベント)情報削除」通信開始");
            tourDeleteRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.tourDeleteResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

		/// <summary>
		/// Sends the caller's tourHpRecoveryRequest; the result is the nested
		/// EventTourData.EventDiscData.
		/// </summary>
		public static bool tourHpRecoveryAccess(tourHpRecoveryRequest reqData_, System.Action<EventTourData.EventDiscData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「(ツアーイベント)HP回復」通信開始");
			tourHpRecoveryRequest request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.tourHpRecoveryResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

		/// <summary>
		/// Sends the caller's eventGfBoostRequest; eventGfBoostResponse produces EventGfBoostData.
		/// </summary>
		public static bool eventGfBoostAccess(eventGfBoostRequest reqData_, System.Action<EventGfBoostData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「イベント応援」通信開始");
			eventGfBoostRequest request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.eventGfBoostResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

        /// <summary>
        /// Sends the caller's serialUrlSchemeRequest; serialUrlSchemeResponse produces
        /// SerialUrlSchemeData.
        /// </summary>
        public static bool serialUrlSchemeAccess(serialUrlSchemeRequest reqData_, System.Action<SerialUrlSchemeData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「シリアル(カスタムURLスキーム)」通信開始");
            serialUrlSchemeRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.serialUrlSchemeResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's maintenanceCheckRequest without any response parser. Whatever
        /// ConnectingStartProcess accepts counts as success, and the WWW is not inspected.
        /// </summary>
        public static bool maintenanceCheckAccess(maintenanceCheckRequest reqData_, System.Action success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「メンテナンスチェック」通信開始");
            maintenanceCheckRequest request = reqData_;
	
            // waiting_ is accepted but not forwarded; null goes to ConnectingStart, whose wrapper
            // ignores a null waiting callback.
            ConnectingStart(request, responseData =>{
                success_();
            }, error => {
                failed_(error);
            }, null);
            return true;
        }

        /// <summary>
        /// Sends the caller's titleInfoRequest; titleInfoResponse produces TitleInfoData.
        /// </summary>
        public static bool titleInfoeAccess(titleInfoRequest reqData_, System.Action<TitleInfoData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「タイトル情報取得」通信開始");
            titleInfoRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.titleInfoResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventCollaboSengokuQuestionRequest; the parser produces
        /// EventCollaboSengokuQestionData.
        /// </summary>
        public static bool eventCollaboSengokuQestionAccess(eventCollaboSengokuQuestionRequest reqData_, System.Action<EventCollaboSengokuQestionData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(201604イケメン戦国)問題」通信開始");
            eventCollaboSengokuQuestionRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventCollaboSengokuQuestionResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventCollaboSengokuAnswerRequest; the parser produces
        /// EventCollaboSengokuAnswerData.
        /// </summary>
        public static bool eventCollaboSengokuAnswerAccess(eventCollaboSengokuAnswerRequest reqData_, System.Action<EventCollaboSengokuAnswerData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(201604イケメン戦国)回答」通信開始");
            eventCollaboSengokuAnswerRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventCollaboSengokuAnswerResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's shopInfoRequest; shopInfoResponse produces ShopInfoData.
        /// </summary>
        public static bool shopInfoAccess(shopInfoRequest reqData_, System.Action<ShopInfoData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「ショップ情報取得」通信開始");
            shopInfoRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.shopInfoResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventElectionVoteRequest; eventElectionVoteResponse produces
        /// EventElectionTicketData.
        /// </summary>
        public static bool eventElectionVoteResponseAccess(eventElectionVoteRequest reqData_, System.Action<EventElectionTicketData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「選挙投票」通信開始");
            eventElectionVoteRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventElectionVoteResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

		/// <summary>
		/// Sends the caller's storyEventOpenRequest; storyEventOpenResponse produces
		/// StoryEventOpenData.
		/// </summary>
		public static bool storyEventOpenAccess(storyEventOpenRequest reqData_, System.Action<StoryEventOpenData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「イベントストーリー購入」通信開始");
			storyEventOpenRequest request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.storyEventOpenResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

		/// <summary>
		/// Sends the caller's supportSettingRequest; supportSettingResponse delivers
		/// StatusInfoData.
		/// </summary>
		public static bool supportSettingAccess(supportSettingRequest reqData_, System.Action<StatusInfoData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
		{
			Sys.Log("「サポートカード登録」通信開始");
			supportSettingRequest request = reqData_;
	
			ConnectingStart(request, responseData =>{
				NetworkResponse.supportSettingResponse(
					responseData, 
					success_,
					errorCode => {
						failed_(new ErrorObject(errorCode));
					});
			}, error => {
				failed_(error);
			}, returnData => {
				if(waiting_!=null) 
				{
					waiting_(returnData);
				}
			});
			return true;
		}

        /// <summary>
        /// Takes a nominateScoutResultRequest but parses with scoutResultResponse, so it delivers
        /// the same ScoutResultData as scoutResultAccess.
        /// </summary>
        public static bool nominateScoutResultAccess(nominateScoutResultRequest reqData_, System.Action<ScoutResultData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「推しメンスカウトリザルト」通信開始");
            nominateScoutResultRequest request = reqData_;

            ConnectingStart(request, responseData => {
                NetworkResponse.scoutResultResponse(
				responseData,
				success_,
				errorCode => {
					failed_(new ErrorObject(errorCode));
				});
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_ != null) {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventBingoGetDataRequest; eventBingoGetDataResponse produces
        /// EventBingoData.
        /// </summary>
        public static bool eventBingoGetDataAccess(eventBingoGetDataRequest reqData_, System.Action<EventBingoData> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ビンゴイベント)情報取得」通信開始");
            eventBingoGetDataRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventBingoGetDataResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventBingoAdditionalRequest; the result is a single
        /// EventBingoCardDataSingle.
        /// </summary>
        public static bool eventBingoAdditionalAccess(eventBingoAdditionalRequest reqData_, System.Action<EventBingoCardDataSingle> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ビンゴイベント)ビンゴカード登録」通信開始");
            eventBingoAdditionalRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventBingoAdditionalResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventBingoResetRequest; like the other card-level bingo calls, it
        /// yields one EventBingoCardDataSingle.
        /// </summary>
        public static bool eventBingoResetAccess(eventBingoResetRequest reqData_, System.Action<EventBingoCardDataSingle> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ビンゴイベント)ビンゴカードリセット」通信開始");
            eventBingoResetRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventBingoResetResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventBingoStepUpRequest; it also yields one EventBingoCardDataSingle.
        /// </summary>
        public static bool eventBingoStepUpAccess(eventBingoStepUpRequest reqData_, System.Action<EventBingoCardDataSingle> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ビンゴイベント)ビンゴカードステップアップ」通信開始");
            eventBingoStepUpRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventBingoStepUpResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventBingoExchangeRequest; eventBingoExchangeResponse produces
        /// EventBingoExchange.
        /// </summary>
        public static bool eventBingoExchangeAccess(eventBingoExchangeRequest reqData_, System.Action<EventBingoExchange> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ビンゴイベント)ビンゴマカロン交換」通信開始");
            eventBingoExchangeRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventBingoExchangeResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's eventJackLevelUpRequest; eventJackLevelUpResponse produces
        /// EventJackLevelUp.
        /// </summary>
        public static bool eventJackLevelUpAccess(eventJackLevelUpRequest reqData_, System.Action<EventJackLevelUp> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ジャックイベント)ジャックレベルアップ」通信開始");
            eventJackLevelUpRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.eventJackLevelUpResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the caller's shopSelectiveGiftExchangeRequest; its parser produces
        /// ShopSelectiveGiftExchange.
        /// </summary>
        public static bool shopSelectiveGitfExchangeAccess(shopSelectiveGiftExchangeRequest reqData_, System.Action<ShopSelectiveGiftExchange> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            Sys.Log("「(ショップ)選択式プレゼント交換」通信開始");
            shopSelectiveGiftExchangeRequest request = reqData_;
	
            ConnectingStart(request, responseData =>{
                NetworkResponse.shopSelectiveGiftExchangeResponse(
                    responseData, 
                    success_,
                    errorCode => {
                        failed_(new ErrorObject(errorCode));
                    });
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Downloads the resource at path_ without logging or parsing.
        /// </summary>
        public static bool resourceDownLoad(string path_ , System.Action<byte[]> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            resourceDownLoadRequest request = new resourceDownLoadRequest(path_);
            ConnectingStart(request, www =>{
				// The bytes are read inside this callback, while the WWW is still alive, because
				// the coroutine calls success_ before DisConnect.
				success_ (www.bytes);
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }

        /// <summary>
        /// Downloads the texture at path_ and hands over the WWW itself.
        /// </summary>
        public static bool textureDownLoad(string path_ , System.Action<UnityEngine.WWW> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            textureDownLoadRequest request = new textureDownLoadRequest(path_);
            ConnectingStart(request, www =>{
                // The WWW is disposed as soon as success_ returns, so the texture or bytes must be
                // taken from it inside the callback.
                success_ (www);
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }
        /// <summary>
        /// Same as textureDownLoad, except the request object is built from a full URL rather than
        /// a path.
        /// </summary>
        public static bool textureUrlDownLoad(string url_ , System.Action<UnityEngine.WWW> success_, System.Action<ErrorObject> failed_, System.Action<UnityEngine.WWW> waiting_ = null)
        {
            textureUrlDownLoadRequest request = new textureUrlDownLoadRequest(url_);
            ConnectingStart(request, www =>{
                success_ (www);
            }, error => {
                failed_(error);
            }, returnData => {
                if(waiting_!=null) 
                {
                    waiting_(returnData);
                }
            });
            return true;
        }
    }
}
