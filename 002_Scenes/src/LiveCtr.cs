/*
 * Turns press and drag events on this button into tap and left/right swipe callbacks. OnDragStart
 * records the drag's starting x in world space. Each frame, Update compares the current touch x
 * with that start: a change of direction fires that side's action at once, and while the direction
 * holds the action repeats on a frame countdown. OnClick fires the tap action only near the world
 * origin. Both swipe actions must be set before a drag starts, because Update calls them directly.
 */
using UnityEngine;
using System;

/*--------------------------------------------------------------------------------------- 
 * ライブScene3　左下感じの画面のリステファンボタンのタッチorフリック管理クラス
 * 
 * ※ライブSceneの多種多用なボタンのタッチ、フリック判定を統一的に扱うためのクラス
 * ---------------------------------------------------------------------------------------*/
[RequireComponent( typeof(UIButton) )]
[RequireComponent( typeof(UIDragScrollView) )]
public class LiveCtr : MonoBehaviour 
{
	public void setTapAction(Action act_)
	{
		_tapAct = act_;
	}
	public void setSwipeAction(Action leftAct_, Action rightAct_)
	{
		_leftSwipeAct = leftAct_;
		_rightSwipeAct = rightAct_;
	}
	
	private	const float kTapPosition = 0.4f;	// クリック判定をとる値
	private Vector3 swipe = Vector3.zero;		// フリック判定用
	private Vector2 mousePoint = Vector2.zero;	// マウスポイント
	private Vector2 worldPoint = Vector2.zero;	// ワールド座標指定したマウスポイント	
	private Action	_tapAct;					// タップ処理
	private Action  _leftSwipeAct;				// 左へスワイプ処理
	private Action  _rightSwipeAct;				// 右へスワイプ処理
	private int		_waitCnt;					// フリック動作時のウエイト回数
	private byte _wait = 15;					// フリック動作時の待ち時間
	private bool _isSwipe;						// 動いているかどうか
	private bool _isLeft;						// 左スワイプしているかどうか
	private bool _isRight;						// 右スワイプしているかどうか
	private bool _isTap;						// タップしているかどうか
	private float swipeStart;					// フリック判定用



	/// <summary>
	/// 初期化
	/// </summary>
	void Start () 
	{
		// ページ送りは、最初は初期化。
		Common.LiveRapData.LiveRapData._PageNext = false;
		// A larger menu speed gives a shorter repeat; for example, a speed of 3 turns 15 frames
		// into 5, and integer division drops any remainder.
		_wait /= Common.LiveRapData.LiveRapData.liveMenuSpeed;
	}

	void Update () 
	{
		// 念のため残しておく。
		if(!Scenes.Common.AppManager.is1stSettingEnd)
		{
			return;
		}
		
		// マウス座標を取得
		mousePoint = UICamera.lastTouchPosition;
		// スクリーン座標をワールド座標に変換
		worldPoint = UICamera.currentCamera.ScreenToWorldPoint( mousePoint );
		// The latest touch in world space, kept with this object's z; OnClick reads this value as
		// well.
		swipe = new Vector3( worldPoint.x,worldPoint.y,transform.position.z );

		// ウェイト規定値を超えていれば、左右スワイプのアクションを起こす。
		if(_isLeft || _isRight)
		{
			// Counts down once per frame and fires when below zero, then reloads from _wait; with
			// _wait 15 a held swipe repeats every 16 frames.
			if(_waitCnt<0)
			{
				if(_isRight)
				{
					// 右へスワイプ
					_rightSwipeAct();
				}
				else if(_isLeft)
				{
					// 左へスワイプ
					_leftSwipeAct();
				}
				_waitCnt = _wait;
			}
			_waitCnt--;
		}
		
		// 座標感知で左右スワイプしているかの判定を動かす
		if(_isSwipe)
		{
			// swipeStart moves only when the direction changes, so reversing must pass back over
			// the point where the last change was seen.
			if(swipeStart > swipe.x && !_isLeft)
			{
				// 左へスワイプ
				_isLeft = true;
				_isRight = false;
				_leftSwipeAct();
				swipeStart = swipe.x;
			}
			else if(swipeStart < swipe.x && !_isRight)
			{
				// 右へスワイプ
				_isRight = true;
				_isLeft = false;
				_rightSwipeAct();
				swipeStart = swipe.x;
			}
		}

		if(_isTap)
		{
			if(_tapAct != null)
			{
				_tapAct();
			}
			_isTap = false;
		}
	}
	
	
	/// <summary>
	/// 強制リリース
	/// </summary>
	public void forceSwipeExit(){
		_isRight = false;
		_isLeft = false;
		_isSwipe = false;
		// Clears the same state as OnDragEnd even without an active swipe; further motion does
		// nothing until a new OnDragStart.
		_waitCnt = _wait;
	}
	
	
    /// <summary>
    /// ボタンをクリックされた。
    /// </summary>
    void OnClick () 
	{
		// A touch at world (0.3, -0.2) counts as a tap; one at (0.5, 0) does not.
		if(swipe.x > -kTapPosition && swipe.y < kTapPosition && swipe.x < kTapPosition && swipe.y > -kTapPosition) {
			if(_tapAct != null)
			{
				_tapAct();
			}
		}
    }
	
	
    /// <summary>
    /// ドラッグした。
    /// </summary>
    void OnDragStart()
	{
		// A second drag start during an active swipe keeps the first start point.
		if(!_isSwipe){
			swipeStart = swipe.x;		// 左右スワイプ判定判定用
			_isSwipe = true;
			_waitCnt = _wait;
		}
	}

    /// <summary>
    /// ドラッグ終了
    /// </summary>
    void OnDragEnd()
	{
		if(_isSwipe){
			_isRight = false;
			_isLeft = false;
			_isSwipe = false;
			_waitCnt = _wait;
		}
	}
}
