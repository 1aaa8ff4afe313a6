using UnityEngine;
using System;

namespace Scenes.Menu
{
  /// <summary>
  /// Handles NGUI click and press events. A press that is still held after _pressTime seconds fires
  /// the long-press callback once. A click is suppressed while _pressedAction is true.
  /// </summary>
  public class MenuButtonClickAction : MonoBehaviour
  {
    //メソッド
    public MenuButtonClickAction()
  {
    }

    /// <summary>
    /// タッチ、クリック判定時のアクションを登録。
    /// </summary>
    /// <param name="callBack_">違うスレッドのオブジェクトが聞けないらしい</param>
    public void clickAction(System.Action callBack_)
    {
      _callBack = callBack_;
    }
    public void pressAction(System.Action pressCallBack_)
    {
      // Both flags are reset so a press that began before registration does not fire the new
      // callback.
      _pressed = false;
      _pressedAction = false;
      _pressCallBack = pressCallBack_;
    }
    public void pressTime(float pressTime_)
    {
      _pressTime = pressTime_;
    }

    // Use this for initialization
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
      // _pressed is cleared after firing, so a held press fires the long-press callback only once.
      // _pressedAction is set so the click on release is suppressed; it is cleared on the next press.
      if (_pressed && _nextTime < Time.realtimeSinceStartup && _pressCallBack != null)
      {
        _pressCallBack();
        _pressed = false;
        _pressedAction = true;
        _nextTime = Time.realtimeSinceStartup + _pressTime;
      }
    }

    //ボタン
    //monobehaviourのイベント
    protected virtual void OnClick()
    {
      if (_callBack != null && _pressedAction == false)
      {
        _callBack();
      }
    }
    protected virtual void OnPress(bool pressed_)
    {
      _pressed = pressed_;
      if (pressed_)
      {
        _pressedAction = false;
      }
      // On both press and release the long-press deadline restarts from unscaled real time, so a
      // paused timeScale does not delay it.
      _nextTime = Time.realtimeSinceStartup + _pressTime;
    }

    void OnDestroy()
    {
      _callBack = null;
    }

    //private
    void PostActiveSceneRoot()
    {

    }

    private bool _pressed;
    private bool _pressedAction;
    private float _nextTime;
    private float _pressTime = 1.0f;
    private System.Action _callBack;
    private System.Action _pressCallBack;
  }
}
