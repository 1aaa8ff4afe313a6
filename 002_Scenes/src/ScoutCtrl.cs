/*
 * Turns touch input into tap and left/right swipe callbacks. Each frame, Update converts the last
 * touch to world space and compares its x with the drag anchor. It fires a swipe action on each
 * change of direction and repeats it while that direction is held. The drag handlers set and clear
 * the state Update reads. The actions are invoked without a null check, so they must be set before
 * input arrives.
 */
using UnityEngine;
using System;
using PrideRia;


public class ScoutCtrl : MonoBehaviour
{
    const float kTapPosition = 0.4f;

    private Action _tapAct;
    private Action _leftSwipeAct;
    private Action _rightSwipeAct;
    private int _waitCnt;
    private bool _isSwipe;
    private bool _isLeft;
    private bool _isRight;
    private bool _isTap;
    private float swipeStart;

    private Vector3 swipe = Vector3.zero;
    private Vector2 mousePoint = Vector2.zero;
    private Vector2 worldPoint = Vector2.zero;


    void Start()
    {

    }

    void Update()
    {
        // 1stでエラーがあったらアクションキャンセル
        if ( !Scenes.Common.AppManager.is1stSettingEnd)
        { return; }

        mousePoint = UICamera.lastTouchPosition;

        ////マウスの位置の取得
        worldPoint = UICamera.currentCamera.ScreenToWorldPoint(mousePoint);

        swipe = new Vector3(worldPoint.x, worldPoint.y, this.transform.position.z);

        //長押しにより、スワイプCBを呼び出しっぱする。
        if (_isLeft || _isRight)
        {
            // The counter starts at 15 and drops by one each frame, so the held action fires again
            // every 16 frames while the direction is kept.
            if (_waitCnt < 0)
            {
                if (_isRight)
                {
                    _rightSwipeAct();
                }
                else if (_isLeft)
                {
                    _leftSwipeAct();
                }
                _waitCnt = 15;
            }
            _waitCnt--;

        }

        //スワイプしたら
        if (_isSwipe)
        {
            //指の座標が押されていた初期値より左のとき、Left更新して左のCB呼び出す
            if (swipeStart > swipe.x && _isLeft == false)
            {
                // Any leftward movement, however small, counts. Moving the anchor to the current x
                // means a later move right of this point flips the direction.
                _isLeft = true;
                _isRight = false;
                _leftSwipeAct();
                swipeStart = swipe.x;
            }
            //指の座標が押されていた初期値より右のとき、Right更新して右のCB呼び出す
            else if (swipeStart < swipe.x && _isRight == false)
            {
                _isRight = true;
                _isLeft = false;
                _rightSwipeAct();
                swipeStart = swipe.x;
            }
            Sys.Log("swipestart :" + swipeStart);
            Sys.Log("swipe.x :" + swipe.x);
        }

        if (_isTap)
        {
            _tapAct();
            _isTap = false;
        }
    }

    void OnClick()
    {
        // A tap counts only inside a square of half-width 0.4 around the world origin, bounds
        // excluded: x 0.3, y -0.1 taps; x 0.5 does not.
        if (swipe.x > -kTapPosition && swipe.y < kTapPosition &&
            swipe.x < kTapPosition && swipe.y > -kTapPosition)
        {
            _tapAct();
        }
    }

    void OnDragStart()
    {
        // The guard keeps a repeated drag start from resetting the anchor and counter mid-drag.
        if (!_isSwipe)
        {
            swipeStart = swipe.x;
            _isSwipe = true;
            _waitCnt = 15;
        }
    }

    void OnDragEnd()
    {
        if (_isSwipe)
        {
            _isRight = false;
            _isLeft = false;
            _isSwipe = false;
            _waitCnt = 15;
        }
    }

    public void setTapAction(Action act_)
    {
        _tapAct = act_;
    }

    public void setSwipeAction(Action leftAct_, Action rightAct_)
    {
        _leftSwipeAct = leftAct_;
        _rightSwipeAct = rightAct_;
    }
}
