using UnityEngine;

public class AndroidDialog {

	//インスタンス生成
	public AndroidDialog(){
		// Static field: each new instance replaces the plugin shared by all instances.
		plugin = new AndroidJavaClass("jp.co.beltetor.androiddialog.AndroidDialog");
		}

	//プラグイン
	private static AndroidJavaClass plugin = null;

	//イベント前処理
	public void CallDialog(string gameObject,string dialogTitle,string dialogMsg){

		// gameObject names the scene object that receives the dialog's result.
		plugin.CallStatic("ShowSelectTitleDialog",gameObject,dialogTitle,dialogMsg);

		}

	//ボタンラベル
	public void SetDialogButtonLabel(string submitButton,string cancelButton){

		plugin.CallStatic("SetLabel",submitButton,cancelButton);

		}



		~ AndroidDialog(){

		plugin.Dispose();

		}

}
