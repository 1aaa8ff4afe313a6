/*
 * Shows a native Android dialog and sets its button labels through static calls on a Java class
 * that Unity's AndroidJavaClass loads.
 */
using UnityEngine;

public class AndroidDialog {

	//インスタンス生成
	public AndroidDialog(){
		// Every new instance overwrites the shared handle, so all instances call through the
		// latest one.
		plugin = ownPlugin = new AndroidJavaClass("jp.co.beltetor.androiddialog.AndroidDialog");
		}

	//プラグイン
	private static AndroidJavaClass plugin = null;

	// Plugin object created by this instance.
	private AndroidJavaClass ownPlugin = null;

	//イベント前処理
	public void CallDialog(string gameObject,string dialogTitle,string dialogMsg){

		plugin.CallStatic("ShowSelectTitleDialog",gameObject,dialogTitle,dialogMsg);

		}

	//ボタンラベル
	public void SetDialogButtonLabel(string submitButton,string cancelButton){

		plugin.CallStatic("SetLabel",submitButton,cancelButton);

		}



		~ AndroidDialog(){

		// Disposes only a handle that a newer instance has already replaced.
		if (ownPlugin != plugin) ownPlugin.Dispose();

		}

}
