/*
 * 長押し時に、指定したアクションを反復実行する。
 * 
 */
using UnityEngine;
using System;

[RequireComponent( typeof( UIButton ))]
public class LiveButtonCtr : MonoBehaviour {
	
	//----プロパティ----
	public Action _Act			{ get; set; }
	public Action _StartAct		{ get; set; }
	private bool _tapFlag		{ get; set; }
	public int _waitCnt			{ get; set; }
	public string name			{ get; set; }

	//----メンバー変数----
	float nextTime;						// 次にアクションを開始する時間
	float intervalAction = 0.2f;		// 反復アクションの間隔時間
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		_tapFlag = false;
		_waitCnt = 30;
	}
	
	
	/// <summary>
	/// アップデートで、
	/// 長押し状態の確認　→　アクションの指示（指示回数はボタンが押された時間によって変わる。）
	/// </summary>
	void Update() {
		if(Input.GetMouseButton(0)) {
			// Fires _Act only while the press flagged by OnPress is still held, at most once per
			// intervalAction of real time, so Time.timeScale has no effect; for example, held 1 s
			// after the press it fires about four times, at roughly 0.2, 0.4, 0.6 and 0.8 s.
			if(_tapFlag && nextTime < Time.realtimeSinceStartup) {
				nextTime = Time.realtimeSinceStartup + intervalAction;
				if(_Act != null) {
					_Act();
				}
			}
		} else {
			// Letting go of the mouse anywhere, even off the button, clears the flag.
			_tapFlag = false;
		}
	}
	
	
	// ボタンが押された直後、以下の処理が詰まり、一瞬動きが固まるのを防ぐ。
	void OnClick() {
		_tapFlag = false;
		_waitCnt = 30;
	}
	void OnDragStart() {
	}
	void OnDragEnd() {
	}
	void OnRelease() {
		_tapFlag = false;
		_waitCnt = 30;
	}
	/// <summary>
	/// ボタンが押された。
	/// </summary>
	void OnPress(bool pressed) {
		_tapFlag = pressed;
		// Pushes the first repeat one interval past the press, so a quick tap never triggers _Act.
		nextTime = Time.realtimeSinceStartup + intervalAction;
		if (pressed && _StartAct != null) {
			_StartAct ();
		}
	}
}
