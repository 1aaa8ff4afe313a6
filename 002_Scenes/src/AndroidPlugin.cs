using UnityEngine;

/// <summary>
/// Bridge to the Android plug-in: store billing (buy, sync, pending purchases, consume) and the
/// device calls (clipboard, storage, SIM, immersive mode).
/// </summary>
public class AndroidPlugin {

	//プラグイン
	private static readonly AndroidJavaClass plugin = new AndroidJavaClass("jp.co.beltetor.androidplugin.AndroidPlugin");

	//購入開始
	public void SetBuy(string product_, string token_){
		plugin.CallStatic("SetBuy", product_, token_);
	}

	//購入処理中か
	public bool IsSync(){
		return plugin.CallStatic<bool>("IsSync");
	}

	//未消費の購入があるか
	public bool IsPurchase(){
		return plugin.CallStatic<bool>("IsPurchase");
	}

	//未消費の購入数
	public int PurchaseCount(){
		return plugin.CallStatic<int>("PurchaseCount");
	}

	//購入データと署名
	public string GetPurchase(){
		return plugin.CallStatic<string>("GetPurchase");
	}

	//購入の消費
	public bool ConsumePuarchase(string token_){
		return plugin.CallStatic<bool>("ConsumePuarchase", token_);
	}

	//イマーシブモードを戻す
	public void CallResetImmersiveMode(){
		plugin.CallStatic("CallResetImmersiveMode");
	}

	//クリップボードへコピー
	public static void CallClipboardCopy(string text_){
		plugin.CallStatic("CallClipboardCopy", text_);
	}

	//ストレージの状態
	public static string CallStorageCheck(){
		return plugin.CallStatic<string>("CallStorageCheck");
	}

	//SIMの情報 (端末ごとのIDの元)
	public static string CallSimCheck(){
		return plugin.CallStatic<string>("CallSimCheck");
	}

}
