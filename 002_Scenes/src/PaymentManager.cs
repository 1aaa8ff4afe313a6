/*
 * Runs an Android in-app purchase as a chain of coroutines on one static instance. A server
 * pre-check returns a token, the plugin buys the product, the pending purchase data and signatures
 * are split apart, and each receipt is verified by the server in turn before the state ends at
 * kFinish. Each network step waits for NetworkManager to go idle, then passes any ErrorObject to
 * errorCheck, which can hold the chain until the player closes an error window. Static getters
 * expose the shared flags so other code can poll for finish, completion, title return and
 * forced-update errors. Every static method relies on Awake having set _instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Common.Network.Request;
using Common.Data.Server;
using PrideRia;

public class PaymentManager : MonoBehaviour
{	
	//************internal***************>

	/// <summary>
	/// 決済処理の状態
	/// </summary>
	public enum ePaymentState
	{
		/// <summary>
		/// In the normal purchase path the state moves kNone, kBuyRequest, kBuyProduct,
		/// kPaymentProcess, then kReceiptCheck once per receipt, and finally kFinish. The
		/// title-check path jumps from kNone straight to kPaymentProcess.
		/// </summary>
		kNone,			// 処理なし
		kBuyRequest,	// 購入前のリクエスト送信中
		kRestore,		// リストア中
		kBuyProduct,	// 購入処理中
		kPaymentProcess,// 決済処理中
		kReceiptCheck,	// レシートチェック中
		kFinish,		// 全処理終了
	};



	//*********************

	//処理中確認
	private static PaymentManager	_instance;

	//課金情報の完了チェック
	private bool					_completeFlag;
	//タイトルバックチェック
	private bool					_titleBackFlag;

	//エラーチェック
	private bool					_titleCheckFlag;	//タイトル時のエラーチェック用フラグ
	/// <summary>
	/// Set to true only when the player closes the window for a 461 error. The title-back flag is
	/// left untouched in that case.
	/// </summary>
	private bool					_etcErrorFlag;		//サーバーからきた完全無視
	private int						_etcErrorCode;		//461 FORCE_UPDATE

	//商品
	private string					_product = string.Empty;
	/// <summary>
	/// Sent to the server in the pre-purchase check request.
	/// </summary>
	private ushort					_productId;

	/// <summary>
	/// Polled each frame by stateLog and by callers of paymentFinish.
	/// </summary>
	private ePaymentState			_paymentState;



	/// <summary>
	/// On the title-check path this is the caller's plugin, which already holds pending purchases.
	/// On a normal purchase it is a fresh instance.
	/// </summary>
	private AndroidPlugin			_androidPlugin;				//Androidプラグイン



	//	概要
	//	アイテム購入処理
	//-----------------------

	// Use this for initialization
	void Awake()
	{
		PrideRia.Sys.Log ("Awake : PaymentManager");

		// Only the first PaymentManager to wake is kept. The static API never touches any later
		// copy.
		if(_instance == null) {
			_instance = this;
			_instance._completeFlag	= false;
			_instance._titleBackFlag	= false;
			_instance._titleCheckFlag	= false;
			_instance._product		= string.Empty;
			_instance._paymentState	= ePaymentState.kNone;
			_instance._androidPlugin = null;
		}
	}

	/// <summary>
	/// Polls once per frame and logs each state change. A state that changes and changes back
	/// within one frame is not logged. It ends after logging kFinish.
	/// </summary>
	IEnumerator stateLog()
	{
		ePaymentState stateLog = _paymentState;

		while(_paymentState != ePaymentState.kFinish) {
			if(_paymentState != stateLog) {
				PrideRia.Sys.Log (" *Log* _paymentState : "+_paymentState);
				stateLog = _paymentState;
			}
			yield return 0;
		}
		PrideRia.Sys.Log (" *Log* _paymentState : "+_paymentState);

			yield return 0;
	}

	/// <summary>
	/// 決済処理が終了したかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
	public static bool paymentFinish()
	{
		// True only after buyEndForAndroid has run. ReceiptsManager polls this every frame while a
		// title-time check runs.
		return (_instance._paymentState == ePaymentState.kFinish);
	}

	/// <summary>
	/// 課金情報が完了したかどうかを返す
	/// </summary>
	/// <returns><c>true</c> if the payment is complete; otherwise, <c>false</c>.</returns>
	public static bool paymentCompleteCheck()
	{
		PrideRia.Sys.Log ("_instance._completeFlag : "+_instance._completeFlag);
		// With several receipts, each verification overwrites this with its own consume result, so
		// the last receipt decides the value.
		return (_instance._completeFlag);
	}

	public static bool titleBackCheck()
	{
		PrideRia.Sys.Log ("_instance._titleBackFlag : "+_instance._titleBackFlag);
		// Set by the close button of the error windows shown in errorCheck, apart from the 461
		// window.
		return (_instance._titleBackFlag);
	}



	/// <summary>
	/// エラーチェックを返す
	/// </summary>
	/// <returns><c>true</c> if a server error was confirmed; otherwise, <c>false</c>.</returns>
	public static bool etcErrorCheck()
	{
		PrideRia.Sys.Log ("_instance._etcErrorFlag : "+_instance._etcErrorFlag);
		return (_instance._etcErrorFlag);
	}

	/// <summary>
	/// エラーコードを返す
	/// </summary>
	/// <returns>The error code.</returns>
	public static int etcErrorCode()
	{
		PrideRia.Sys.Log ("_instance._etcErrorCode : "+_instance._etcErrorCode);
		return (_instance._etcErrorCode);
	}
	






	//リトライ処理
	private void errorRetry(ErrorObject error_)
	{
		// The retry button reissues the failed request through NetworkManager.retryIdentity.
		System.Action retryCallback = delegate {
			NetworkManager.retryIdentity();
		};

		// リトライ可能ならウィンドウを表示する
		if( ErrorManager.errorAction( error_ ) == 2 )
		{
			// This branch does not call NetworkManager.end, so the caller's isNetworkActive loop
			// is not released here.
			ErrorManager.openErrorWindow( error_, retryCallback );
			error_ = null;
		}else{
			// Releases the caller's wait loop so it can move on to errorCheck with the stored
			// error.
			NetworkManager.end();
		}
	}



	//エラーチェック(ここから抜けれないように)
	IEnumerator errorCheck (ErrorObject error_, int debugYear_ = 0, System.Action debugCallBack_ = null, int debugApiType_ = 0)
	{	
		// Skipped entirely during a title-time check, so those receipt checks never open these
		// windows and never set the title-back flag.
		if(!_titleCheckFlag){
			PrideRia.Sys.Log ("エラーチェック開始");
			
			System.Action button = null;
			// The button delegates capture this flag. The loop at the end keeps the coroutine
			// suspended until a window's close callback clears it.
			bool openErrWindowFlag = false;
			
			button = delegate {
				_titleBackFlag = true;
				openErrWindowFlag = false;	// 通信中は、他のウィンドウを開かない、エラーウィンドウを開いていないかのフラグ
			};
			
			if( error_ != null ){
				
				//アプリ側の判定をしたい場合は、ここで判定をとる
				openErrWindowFlag = true;
				
				// Codes 459, 467 and 468 all open a window whose close sets the title-back flag.
				if( error_.errorType == 459 )
				{
					PrideRia.Sys.Log("準備中です");
					
					ErrorManager.openErrorWindow( error_, button );
					
				}else if (  error_.errorType == 467 )
				{
					PrideRia.Sys.Log("iOS 無効なレシートを受信しました");
					
					ErrorManager.openErrorWindow( error_, button );
					
				}else if (  error_.errorType == 468 )
				{
					PrideRia.Sys.Log("Android 無効な署名を受信しました");
					
					ErrorManager.openErrorWindow( error_, button );
				}else if( error_.errorType == 551 ){
					
					// For 551 the same close delegate is passed as the fifth argument instead of
					// the second.
					ErrorManager.openErrorWindow( error_, null, null, null, button );
				}else if( error_.errorType == ConstManager.kNetworkStatusCode461 ){
					
					ErrorManager.openErrorWindow( error_, delegate{_etcErrorFlag = true; _etcErrorCode = ConstManager.kNetworkStatusCode461; openErrWindowFlag = false;});
				}else{
					// For other codes only error actions 1 and 4 open a blocking window. Any other
					// action clears the flag, so the caller continues at once.
					switch( ErrorManager.errorAction( error_ ) )
					{
					case 1:
						ErrorManager.openErrorWindow( error_, button );
						break;
					case 4:
						ErrorManager.openErrorWindow( error_, button );
						break;
					default:
						openErrWindowFlag = false;	// 他のエラーの場合はエラーでは無いのでインタラプト対象外
						break;
					}
				}
			}
			
			// The caller stays here until a close callback sets the flag to false.
			while( openErrWindowFlag )
			{
				yield return 0;
			}
		}
		yield return 0;
	}



//  概要
//  iOSへ処理開始命令
//------------------------------------------------
public static void paymentStartForiOS(string product_, ushort productId_, bool ingame_ = true, bool titleCheck_ = false, iOSPlugin iosPlugin_ = null)
{
		//初期化
		NoTouchManager.noTouchEnable(true);

		// Resets the same shared state as the Android entry, but starts no coroutine from here.
		_instance._paymentState		= ePaymentState.kNone;		// 処理なし
		_instance._completeFlag		= false;
		_instance._titleBackFlag	= false;
		_instance._product			= product_;
		_instance._productId		= productId_;
		_instance._titleCheckFlag	= titleCheck_;

		PrideRia.Sys.Log("_titleCheckFlag : "+_instance._titleCheckFlag);
}



//  概要
//  Androidへ処理開始命令
//  プラグインをもたせて処理を回す(Androidプラグインのみ設定を行う)
//------------------------------------------------
	public static void paymentStartForAndroid(string product_, ushort productId_, bool ingame_ = true, bool titleCheck_ = false, AndroidPlugin androidPlugin_ = null)
	{
		//初期化
		NoTouchManager.noTouchEnable(true);

		// The reset must come before stateLog starts, because stateLog snapshots the current state
		// as its baseline.
		_instance._paymentState		= ePaymentState.kNone;		// 処理なし
		_instance._completeFlag		= false;
		_instance._titleBackFlag	= false;
		_instance._product			= product_;
		_instance._productId		= productId_;
		_instance._titleCheckFlag	= titleCheck_;

		PrideRia.Sys.Log("_titleCheckFlag : "+_instance._titleCheckFlag);

		_instance.StartCoroutine(_instance.stateLog());

		// The title-time check skips the pre-check and the purchase and goes straight to reading
		// pending purchases from the supplied plugin.
		if(_instance._titleCheckFlag){	//タイトル時のレシートチェック
			_instance._androidPlugin = androidPlugin_;
			_instance.StartCoroutine(_instance.paymentProcessForAndroid());
		}else{
			_instance._androidPlugin = new AndroidPlugin();
			_instance.StartCoroutine(_instance.buyRequestCheckForAndroid(ingame_));
		}
	}

	/// <summary>
	/// 購入前の通信から終了まで
	/// </summary>
	/// <returns>The request check for android.</returns>
	/// <param name="ingame_">課金シーンかどうか</param>
	public IEnumerator buyRequestCheckForAndroid(bool ingame_)
	{
		// The touch blocker and the connecting indicator stay on until buyEndForAndroid turns them
		// off, whatever way the chain ends.
		NoTouchManager.noTouchEnable(true);
		LoadingCtlManager.connectingDraw(true);

		PrideRia.Sys.Log ("buyRequestCheckForAndroid Start");

		_paymentState	= ePaymentState.kBuyRequest;		// 購入前のリクエスト送信中

		ErrorObject err = null;
		bool success = false;
		string token = string.Empty;

		shopBuyCheckForAndroidRequest androidRequest = new shopBuyCheckForAndroidRequest( _productId, ingame_);
		NetworkManager.shopBuyCheckForAndroidAccess( androidRequest,
		                                            delegate ( AndroidCheckData success_ )
		                                          	{
														PrideRia.Sys.Log("Android購入前チェック　成功");

														// The success callback captures the token for the
														// later SetBuy call.
														token = success_.token;

														success = true;

														NetworkManager.end();		// レスポンスを受け取ったら、通信のブロック解除
													},
													delegate ( ErrorObject failed_ )
													{
														PrideRia.Sys.Log("Android購入前チェック　失敗");

														// エラーウィンドウ表示コールバック
														err = failed_;
														errorRetry(err);
													},
													delegate ( WWW www ){});
	 
		// Waits until a callback has ended the request.
		while( NetworkManager.isNetworkActive() ){
			yield return 0;
		}

		//エラーを受け取る
		yield return StartCoroutine( errorCheck( err, 1400, delegate{ success = false;}, 71 ) );

		
		// This is true only if the success callback ran. A failure finishes the chain without
		// buying anything.
		if(success){
			//購入開始
			StartCoroutine(buyProductForAndroid(token));
		}else{
			buyEndForAndroid();
		}
	}

	/// <summary>
	/// 購入処理からトークン処理まで
	/// </summary>
	/// <returns>The product for android.</returns>
	/// <param name="token_">Token.</param>
	public IEnumerator buyProductForAndroid(string token_)
	{
		_paymentState = ePaymentState.kBuyProduct;		// 購入処理中

		// Starts the plugin purchase with the product string and the token returned by the
		// pre-check.
		_androidPlugin.SetBuy(_product,token_);

		// Waits while the plugin reports a purchase in progress.
		while(_androidPlugin.IsSync()){
			yield return 0;
		}

		yield return StartCoroutine(paymentProcessForAndroid());
	}

	/// <summary>
	/// 通信を受け取る前の処理
	/// </summary>
	/// <returns>The check for android.</returns>
	public IEnumerator paymentProcessForAndroid()
	{
		PrideRia.Sys.Log ("receiptCheckAndroid Start");

		_paymentState	= ePaymentState.kPaymentProcess;		// 決済処理中

		// With no pending purchase the loop is skipped and the chain goes straight to
		// buyEndForAndroid.
		if(_androidPlugin.IsPurchase()){

			int receiptCount = _androidPlugin.PurchaseCount();
			PrideRia.Sys.Log ("receiptCount : "+receiptCount);

			// GetPurchase returns the purchase data and the signatures in one string. aaa is the
			// text after the first "#{" up to the next "#". Removing aaa and cutting from "#{" to
			// "}" leaves the signature block. For example, #{"0":"{a}"}#{"0":"s"} gives kakin
			// "0":"{a}"} and shomei #{"0":"s".
			string shomei			= _androidPlugin.GetPurchase();
			string kakin			= shomei;

			string aaa				= GetBetweenStrings("#{","#", kakin);
			shomei					= kakin.Replace(aaa,string.Empty);
			string bbb				= GetBetweenStrings("#{","}", shomei);

			kakin					= aaa;
			kakin					= kakin.Replace("\\",string.Empty);
			shomei					= bbb;

			PrideRia.Sys.Log ("KAKIN LOG : "+kakin);
			PrideRia.Sys.Log ("SHOMEI LOG : "+shomei);

			// Keys run from PurchaseCount-1 down to 0. Each receipt is verified and finished
			// before the next starts. In the example above, key 0 yields kakin_ {a (sent as {a})
			// and shomei_ s.
			while(receiptCount > 0){
				
				--receiptCount;

				string kakin_ = GetBetweenStrings("\""+receiptCount.ToString()+"\":\"","}",kakin);
				string shomei_ = GetBetweenStrings("\""+receiptCount.ToString()+"\":\"","\"",shomei);

				PrideRia.Sys.Log ("receiptCount : "+receiptCount);
				PrideRia.Sys.Log ("KAKIN LOG : "+kakin_+"}");
				PrideRia.Sys.Log ("SHOMEI LOG : "+shomei_);

				yield return StartCoroutine(buyReceiptRequestCheckForAndroid(kakin_+"}",shomei_));
			}
		}
		yield return 0;

		// Runs after all receipts, whether each verification succeeded or failed.
		buyEndForAndroid();
	}

	/// <summary>
	/// 通信してレシートチェックが行われた後のResponse
	/// </summary>
	/// <returns>The request check for android.</returns>
	/// <param name="purchase_data_">Purchase_data.</param>
	/// <param name="signature_">Signature.</param>
	public IEnumerator buyReceiptRequestCheckForAndroid( string purchase_data_, string signature_ )
	{
		PrideRia.Sys.Log ("shopBuyAndroidAccess Start");

		// Entered once per receipt, so the state can go back to kReceiptCheck several times before
		// kFinish.
		_paymentState	= ePaymentState.kReceiptCheck;		// レシートチェック中

		ErrorObject err = null;

		shopBuyForAndroidRequest androidRequest = new shopBuyForAndroidRequest(purchase_data_, signature_);
		NetworkManager.shopBuyForAndroidAccess(androidRequest,
		                                       delegate ( AndroidVerifyData success_ )
												{
													PrideRia.Sys.Log("Android購入開始　成功");

													// The token is only checked for emptiness in the
													// log. The consume call below reads it from the
													// response directly.
													string sendToken		= success_.purchase_token;	//データ退避コピー

													PrideRia.Sys.Log("TOKEN" + (string.IsNullOrEmpty(sendToken) ? " empty" : " received"));

													// Applies the server's updated status before the
													// purchase is consumed on the device.
													DataManager.discUpdate(success_.u_status);

													if(success_.bonus_flag == 1) {
														DataManager.updatePresentBox(success_.u_box);
													}

													// Consumes the purchase on the device with the token
													// the server returned. The result becomes the
													// completion flag read by paymentCompleteCheck.
													_completeFlag	= _androidPlugin.ConsumePuarchase(success_.purchase_token);

													NetworkManager.end();		// レスポンスを受け取ったら、通信のブロック解除
												},
												delegate ( ErrorObject failed_ )
												{
													PrideRia.Sys.Log("Android購入開始　失敗");

													// エラーウィンドウ表示コールバック
													err = failed_;
													errorRetry(err);
												},
												delegate ( WWW www ){});
	 
		// Waits until either callback has ended the request.
		while( NetworkManager.isNetworkActive() ){
			yield return 0;
		}

		//エラーを受け取る
		yield return StartCoroutine( errorCheck( err, 1300, delegate{_completeFlag = false; }, 48 ) );
		//▽[注意]完了設定はきっかけは成功と失敗両方に呼び出し箇所がある(mainmenuのUpdate,segmentManagerのUpdate)
	}

	/// <summary>
	/// This is the only place that sets kFinish, which ends stateLog and releases callers polling
	/// paymentFinish. It also lifts the touch block and hides the connecting indicator.
	/// </summary>
	public void buyEndForAndroid()
	{
		_paymentState = ePaymentState.kFinish;		// 全処理終了
		NoTouchManager.noTouchEnable(false);
		LoadingCtlManager.connectingDraw(false);
	}





	/// <summary>
	/// Returns the text between the first str1 and the next str2 after it. If str2 is not found,
	/// Remove(-1) throws and the whole orgStr is returned. If str1 is not found, IndexOf gives -1,
	/// so the first str1.Length-1 characters are dropped instead.
	/// </summary>
	public string GetBetweenStrings(string str1, string str2, string orgStr)
	{
		int lengthO = orgStr.Length;
		int length1 = str1.Length;
		
		int startPoint 	=  orgStr.IndexOf(str1);       //開始位置(str1を探す)
		
		string getBStr = string.Empty;	            //一旦格納する文字列
		
		try {
			getBStr = orgStr.Remove(0, startPoint + length1); //文字列の最初から開始位置までを削除する
			int endPoint = getBStr.IndexOf(str2); //次のstr2の位置を調べる
			getBStr = getBStr.Remove(endPoint);   //str2の位置以降を削除して、文字列を作る	
		}
		catch (System.Exception) {
			return orgStr;
			
		}
		
		return getBStr;            //取得した文字列を返す
	}
}
