using UnityEngine;

/// <summary>
/// Bridge to the iOS store plug-in: restore, buy, the payment process, the current transactions
/// and the receipts saved for later. There is no iOS device here; it goes over the same plug-in
/// stand-in as the Android bridge.
/// </summary>
public class iOSPlugin {

	//プラグイン
	private static readonly AndroidJavaClass plugin = new AndroidJavaClass("jp.co.beltetor.iosplugin.iOSPlugin");

	//リストア開始
	public void RestoreTransaction(){
		plugin.CallStatic("RestoreTransaction");
	}

	//リストア終了か
	public bool IsRestoreTransactionEnd(){
		return plugin.CallStatic<bool>("IsRestoreTransactionEnd");
	}

	//購入開始
	public void StartBuyProduct(string product_){
		plugin.CallStatic("StartBuyProduct", product_);
	}

	//購入終了か
	public bool IsBuyProductEnd(){
		return plugin.CallStatic<bool>("IsBuyProductEnd");
	}

	//決済処理開始
	public void StartPaymentProcess(){
		plugin.CallStatic("StartPaymentProcess");
	}

	//決済処理終了か
	public bool IsPaymentProcessEnd(){
		return plugin.CallStatic<bool>("IsPaymentProcessEnd");
	}

	//トランザクション数
	public int GetTransactionCount(){
		return plugin.CallStatic<int>("GetTransactionCount");
	}

	//トランザクションのレシート
	public string GetTransactionsReceipt(){
		return plugin.CallStatic<string>("GetTransactionsReceipt");
	}

	//トランザクション終了
	public void FinishTransactions(){
		plugin.CallStatic("FinishTransactions");
	}

	//保存したレシートの数
	public int GetSavedataTransactionCount(){
		return plugin.CallStatic<int>("GetSavedataTransactionCount");
	}

	//保存したレシート (1から数える)
	public string GetSavedataTransactionReceipt(int index_){
		return plugin.CallStatic<string>("GetSavedataTransactionReceipt", index_);
	}

	//保存したレシートの削除
	public void FinishSavedataTransaction(int index_){
		plugin.CallStatic("FinishSavedataTransaction", index_);
	}

}
