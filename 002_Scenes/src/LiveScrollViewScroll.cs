/*
 * Extends ScrollViewScroll with a regex that matches any non-digit character and a Start that
 * calls OnCenterCallback; Update and that callback have empty bodies.
 */
using UnityEngine;


public class LiveScrollViewScroll : ScrollViewScroll{

	// 数字以外にマッチさせる正規表現
	private System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]");
	
	
	//===============================================
	// 初期化
	//===============================================
	void Start () {
		OnCenterCallback();
	}
	
	
	//===============================================
	// フレーム更新
	//===============================================
	void Update () {
	}
	
	
	//===============================================
	// センター位置のコールバック
	//=============================================== 
	private void OnCenterCallback(){
	}
}
