/*
 * Abstract base for menu button controllers. Start creates an empty button dictionary and then
 * calls subStart, so subStart is the first point at which _buttonDic can be filled. OnDestroy
 * calls subDestroy before clearing the dictionary, and buttonIs looks buttons up by key.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRia;

namespace Scenes.Menu
{
  public abstract class MenuButtonControl : MonoBehaviour
  {
    protected MenuButtonControl()
    {

    }

    public abstract void subStart();
    public abstract void subDestroy();

    /// <summary>
    /// パーティ情報を取得するためのキー。
    /// パーティ情報から番号を取ってきて番号から取得。
    /// </summary>
    protected Dictionary<string, MenuButtonObject> _buttonDic;

    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
      _buttonDic = new Dictionary<string, MenuButtonObject>();

      subStart();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
      // subDestroy runs while _buttonDic is still populated, so subclasses can still reach their
      // buttons there.
      subDestroy();

      if (_buttonDic != null)
      {
        _buttonDic.Clear();
        _buttonDic = null;
      }
    }

    //private
    private void PostActiveSceneRoot()
    {

    }
    
    /// <summary>
    /// OnPopupでメニューが消えるので、そのためコライダーだけenable、disableにしておきます
    /// </summary>
    public void buttonActive(bool active_)
    {
      // Before Start, the dictionary is null and this does nothing; it changes only collider state
      // and leaves the objects visible.
      if (_buttonDic != null)
      {
        foreach (var but in _buttonDic)
        {
          but.Value.collider.enabled = active_;
        }
      }
    }

    /// <summary>
    /// キーを指定してボタンのオブジェクトを取得
    /// </summary>
    /// <param name="key_">キー</param>
    public MenuButtonObject buttonIs(string key_)
    {
      Sys.Assert(_buttonDic != null,"[error]ボタン情報がnullです。");
      Sys.Assert(_buttonDic.ContainsKey(key_),"[error]存在しないkeyです。key:" + key_);
      return _buttonDic[key_];
    }
  }
} // namespace Scenes.Menu
