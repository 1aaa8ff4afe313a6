/*
 * Verifies pending store receipts with the server at startup-like checks, through one static
 * instance. connectionCheck starts ConnectingCheckAsync, which runs only when
 * DataManager.requiredInfoData is set. It either verifies Android purchases itself via
 * receiptCheckAndroid and shopBuyAndroidAccess, or hands them to PaymentManager in title-check
 * mode and polls until that finishes. Afterwards it passes the stored error to the callback.
 * receiptCheckiOS has the iOS plugin gather transactions, then verifies the current receipt and
 * each saved receipt one by one, finishing a transaction only after the server accepted it.
 * Accepted receipts update DataManager's disc status and present box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Network.Request;
using Common.Data.Server;

using Scenes.Common;

using PrideRia;

public class ReceiptsManager: MonoBehaviour
{
	private static ReceiptsManager	_instance;

	private bool		_receiptCnsumption;
	/// <summary>
	/// Cleared before each iOS verification and set only by its success callback. The caller reads
	/// it to decide whether to finish the transaction.
	/// </summary>
	private bool		_buyiOSSuccess;
	
	/// <summary>
	/// Written by a failed Android verification and handed to the connectionCheck callback.
	/// </summary>
	private ErrorObject	_errorObject;
	
	void Awake(){
		PrideRia.Sys.Log("Awake:ReceiptsManager");

		if(_instance == null){
			_instance = this;
			
			_instance._receiptCnsumption = false;
			_instance._errorObject = null;
			_instance._buyiOSSuccess = false;
		}
	}
	
	private void Update(){
		
	}
	
	
	/// <summary>
	/// Relies on Awake having set _instance. The callback runs once the check completes.
	/// </summary>
	public static void connectionCheck(System.Action<ErrorObject> endCallback_){
		_instance.StartCoroutine(_instance.ConnectingCheckAsync(endCallback_));
	}
	
	public IEnumerator ConnectingCheckAsync(System.Action<ErrorObject> endCallback_){

		// When requiredInfoData is null nothing is checked and endCallback_ is never called.
		if(DataManager.requiredInfoData != null){

			AndroidPlugin androidPlugin = new AndroidPlugin();
			bool Warning = false;
			_errorObject = null;

			// Chooses between verifying here and delegating to PaymentManager's title-check path.
			if(DataManager.purchaseIntegrateFlag){
				PrideRia.Sys.Log("前");
				yield return StartCoroutine(receiptCheckAndroid(androidPlugin));
			}else{
				PrideRia.Sys.Log("後");
				// The arguments are an empty product, id 0, not in game, title check on, and the
				// plugin. This makes PaymentManager skip the pre-check and purchase and go
				// straight to reading pending purchases.
				PaymentManager.paymentStartForAndroid(string.Empty, 0, false, true, androidPlugin);
				
				PrideRia.Sys.Log(" RM PaymentManager.paymentStart(true);");
				
				// Waits one frame at a time until PaymentManager reaches kFinish.
				while(!PaymentManager.paymentFinish())
				{
					yield return 0;
				}
				
				PrideRia.Sys.Log(" RM while(PaymentManager.paymentFinish()){yield return 0;}");
				
				if(PaymentManager.paymentCompleteCheck()){
					//goto完了処理
				}else if(PaymentManager.titleBackCheck()){
					//失敗中断処理
				}
			}

			PrideRia.Sys.Log(" RM buyDisc(string product_) 終了");

			// _errorObject is only set by a failed verification in shopBuyAndroidAccess during this
			// check.
			endCallback_(_errorObject);
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Same logic as PaymentManager.GetBetweenStrings. If str2 is missing after str1, the whole
	/// input is returned.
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

	/// <summary>
	/// Blocks touch and shows the connecting indicator for the whole check, including every server
	/// round trip.
	/// </summary>
	public IEnumerator receiptCheckiOS(iOSPlugin iosPlugin)
	{
		NoTouchManager.noTouchEnable(true);
		LoadingCtlManager.connectingDraw(true);


		// The plugin gathers transactions asynchronously, and the loop waits for it to report the
		// end.
		iosPlugin.StartPaymentProcess ();
		
		while(!iosPlugin.IsPaymentProcessEnd()){
			yield return 0;
		}
		
		int getReceiptCount = iosPlugin.GetTransactionCount();

		// All current transactions are sent together as one receipt and finished together only on
		// success, so a rejected receipt remains with the plugin.
		if( getReceiptCount > 0) {
			
			_buyiOSSuccess = false;

			string receipt_ = iosPlugin.GetTransactionsReceipt();
			
			yield return StartCoroutine(shopBuyReceiptCheckIosRequest(receipt_));
			
			if(_buyiOSSuccess){
				iosPlugin.FinishTransactions();
			}
			
			yield return 0;
		}

		// Saved receipts are indexed from the count down to 1, with the count itself passed first.
		// Each is finished only if its own verification succeeded.
		int getSaveReceiptCount = iosPlugin.GetSavedataTransactionCount();
		
		while(getSaveReceiptCount > 0){

			_buyiOSSuccess = false;

			string saveReceipt = iosPlugin.GetSavedataTransactionReceipt(getSaveReceiptCount);
			
			yield return StartCoroutine(shopBuyReceiptCheckIosRequest(saveReceipt));
			
			if(_buyiOSSuccess){
				iosPlugin.FinishSavedataTransaction(getSaveReceiptCount);
			}

			getSaveReceiptCount--;
		}
		
		NoTouchManager.noTouchEnable(false);
		LoadingCtlManager.connectingDraw(false);
		yield return 0;
	}

	/// <summary>
	/// Verifies one iOS receipt and returns after the request ends. Success is reported through
	/// _buyiOSSuccess, not through a return value.
	/// </summary>
	public IEnumerator shopBuyReceiptCheckIosRequest( string receipt_ )
	{

		ErrorObject err = null;
		
		shopBuyReceiptCheckForIosRequest iosRequest = new shopBuyReceiptCheckForIosRequest(receipt_);
		NetworkManager.shopBuyReceiptCheckForIosAccess(iosRequest,
		                                       delegate ( IosVerifyData success_)
		                                       {
													
													// Applies the server's updated status, and updates
													// the present box when bonus_flag is 1.
													DataManager.discUpdate(success_.u_status);

													if(success_.bonus_flag == 1) {
														DataManager.updatePresentBox(success_.u_box);
													}


													_buyiOSSuccess = true;

													NetworkManager.end();		// レスポンスを受け取ったら、通信のブロック解除
		                                       },
		                                       delegate ( ErrorObject failed_ )
		                                       {
				
													// A retryable error opens a retry window and leaves
													// the request running. Any other error ends it so
													// the wait loop below can exit.
													err = failed_;

													//Shop.csとコードが違うのはcoroutineの持たせ方の違いだけ
													System.Action retryCallback = delegate {
														NetworkManager.retryIdentity();
													};
													
													// リトライ可能ならウィンドウを表示する
													if( ErrorManager.errorAction( err ) == 2 )
													{
														ErrorManager.openErrorWindow( err, retryCallback );
														err = null;
													}else{
														NetworkManager.end();
													}

		                                       },
		                                       delegate ( WWW www ){});
		while( NetworkManager.isNetworkActive() ){
			yield return 0;
		}

		System.Action button01  = null;
		bool openErrWindowFlag = false;
		
		button01 = delegate {
			openErrWindowFlag = false;	// 通信中は、他のウィンドウを開かない、エラーウィンドウを開いていないかのフラグ
		};
		
		
		// Codes 459 and 467 are only logged. For 551 the coroutine ends at once. Error action 1
		// ends the network session again.
		if( err != null )
		{
			//アプリ側の判定をしたい場合は、ここで判定をとる
			openErrWindowFlag = true;
			
			if( err.errorType == 459 )
			{
				PrideRia.Sys.Log("Shop.cs 準備中です");
				
				
			}
			else if (  err.errorType == 467 )
			{
				PrideRia.Sys.Log("Shop.cs 無効なレシートを受信しました");
			}else{
				if( err.errorType == 551 ){
					yield break;
				}
				
				switch( ErrorManager.errorAction( err ) )
				{
				case 1:

					NetworkManager.end();
					break;
				case 4:
					break;
				default:
					break;
				}

			}

		}
		//▽[注意]完了設定はきっかけは成功と失敗両方に呼び出し箇所がある(mainmenuのUpdate,segmentManagerのUpdate)
	}







	//*************************************************************************Android
	
	public IEnumerator receiptCheckAndroid(AndroidPlugin androidPlugin_)
	{
		PrideRia.Sys.Log ("receiptCheckAndroid Start");

		if(androidPlugin_.IsPurchase()){
						
			int receiptCount = androidPlugin_.PurchaseCount();

			PrideRia.Sys.Log(receiptCount);

			string shomei			= androidPlugin_.GetPurchase();
			string kakin			= shomei;

			PrideRia.Sys.Log ("//////////////////////");

			//カカくん
			string aaa				= GetBetweenStrings("#{","#", kakin);
			//ショメイくん
			shomei					= kakin.Replace(aaa,string.Empty);
			string bbb				= GetBetweenStrings("#{","}", shomei);

			kakin					= aaa;
			kakin					= kakin.Replace("\\",string.Empty);
			shomei					= bbb;
			PrideRia.Sys.Log("/-/-/-/-/--/-//");

			PrideRia.Sys.Log (kakin);
			PrideRia.Sys.Log("/-/-/-/-/--/-//");

			PrideRia.Sys.Log (shomei);
			PrideRia.Sys.Log ("/*-*-/*-/*-//*-/*-/*--*//*-/*-/*-/////");

			PrideRia.Sys.Log ("//////////////////////");



			// Keys count down from PurchaseCount-1 to 0. Each request finishes before the next
			// starts.
			while(receiptCount > 0){
				
				--receiptCount;

				string kakin_ = GetBetweenStrings("\""+receiptCount.ToString()+"\":\"","}",kakin);
				string shomei_ = GetBetweenStrings("\""+receiptCount.ToString()+"\":\"","\"",shomei);

				PrideRia.Sys.Log ("!!!!!!!!!!!!!!!");
				PrideRia.Sys.Log (string.Empty);
				PrideRia.Sys.Log (receiptCount);
				PrideRia.Sys.Log (string.Empty);
				PrideRia.Sys.Log (kakin_+"}");

				PrideRia.Sys.Log ("!----------!");
				PrideRia.Sys.Log (shomei_);
				PrideRia.Sys.Log ("!!!!!!!!!!!!!!!");



				yield return StartCoroutine(shopBuyAndroidAccess(kakin_+"}",shomei_));
			}
		}
	}
	
	/// <summary>
	/// The connecting indicator is shown for this one receipt and hidden at the end, even after a
	/// failure.
	/// </summary>
	public IEnumerator shopBuyAndroidAccess( string purchase_data_, string signature_ )
	{
		LoadingCtlManager.connectingDraw(true);

		PrideRia.Sys.Log ("shopBuyAndroidAccess Start");
		
		shopBuyForAndroidRequest androidRequest = new shopBuyForAndroidRequest(purchase_data_, signature_);
		NetworkManager.shopBuyForAndroidAccess(androidRequest,
		                                       delegate ( AndroidVerifyData success_ )
		                                       {
													PrideRia.Sys.Log("Android購入開始　成功");

													
													string sendToken		= success_.purchase_token;


													PrideRia.Sys.Log("tttttttooooooooookkkkkkkkkeeeeeeeeeennnnnnnn");
													PrideRia.Sys.Log(string.IsNullOrEmpty(sendToken) ? "token empty" : "token received");
													PrideRia.Sys.Log("tttttttooooooooookkkkkkkkkeeeeeeeeeennnnnnnn");

													// Only disc_purchase is copied from the response
													// status, unlike the discUpdate call in
													// PaymentManager.
													DataManager.userStatus.disc_purchase = success_.u_status.disc_purchase;

													if(success_.bonus_flag == 1) {
														DataManager.updatePresentBox(success_.u_box);
													}

													// Consumes through a new plugin instance. The result
													// is only logged, so a failed consume does not
													// change any flag here.
													AndroidPlugin androidPlugin = new AndroidPlugin();

													//ここでもtrueが返ってきていない事がある
													bool clear = androidPlugin.ConsumePuarchase(success_.purchase_token);
													//古いレシート削除
													if(clear){
														PrideRia.Sys.Log("レシート消費成功");
													}else{
														PrideRia.Sys.Log("レシート消費失敗");
													}

													NetworkManager.end();		// レスポンスを受け取ったら、通信のブロック解除
		                                       },
		                                       delegate ( ErrorObject failed_ )
		                                       {
													PrideRia.Sys.Log("Android購入開始　失敗");

													// エラーウィンドウ表示コールバック
													_errorObject = failed_;

													//Shop.csとコードが違うのはcoroutineの持たせ方の違いだけ
													System.Action retryCallback = delegate {
														NetworkManager.retryIdentity();
													};



		                                       		NetworkManager.end();		// レスポンスを受け取ったら、通信のブロック解除


		                                       },
		                                       delegate ( WWW www ){});
		while( NetworkManager.isNetworkActive() ){
			yield return 0;
		}
		
		System.Action button01 = null;
		
		button01 = delegate {
		};
		
		
		// Branches on the ErrorManager action for the stored error. Action 1 ends the network
		// session again.
		if( _errorObject != null )
		{
			switch( ErrorManager.errorAction( _errorObject ) )
			{
			case 459:
				PrideRia.Sys.Log("Shop.cs 準備中です");
				break;
				
			case 468:
				PrideRia.Sys.Log("Shop.cs 無効な署名を受信しました");
				break;

			case 551:
				break;
			case 1:

				NetworkManager.end();

				break;
			case 4:
				break;
			default:
				break;
			}
		}
		
		//▽[注意]完了設定はきっかけは成功と失敗両方に呼び出し箇所がある(mainmenuのUpdate,segmentManagerのUpdate)
		LoadingCtlManager.connectingDraw(false);
	}
}
