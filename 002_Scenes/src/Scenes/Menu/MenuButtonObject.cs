/*
 * Wraps one menu button found by scene path, collecting its click handler, collider, optional
 * new-mark icon and optional sprites. The first two constructors take a single sprite from the
 * button object itself, and the second also finds an extra object that extraBandEnable toggles.
 * The int-taking constructor instead builds a list of sprites from separate paths. Sprite changes
 * and reads then go through either the single sprite or the indexed list, depending on which
 * constructor built the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu
{
  public sealed class MenuButtonObject  
  {
    private MenuButtonObject(){}

    public MenuButtonObject(string findPath_,string newIconPath_=null,string spritePath_=null)
    {
      // The object must exist, since GameObject.Find returns null otherwise and the GetComponent
      // calls below throw.
      gameObj             = GameObject.Find(findPath_);
      _extraGameObj      = null;
      button              = gameObj.GetComponent<MenuButtonClickAction>();
      // MenuGameObject keys the two new-icon animation constants by the text after their last
      // underscore.
      newIcon             = (newIconPath_   == null ? null : 
                              new MenuGameObject(
                                      newIconPath_,
                                      new List<string>(){MenuCmnConst.kNewIconOff,MenuCmnConst.kNewIconOn}));
      // Only whether spritePath_ is null matters here; the sprite is read from the button object
      // itself, not from that path.
      _sprite             = (spritePath_    == null ? null :
                              gameObj.GetComponent<UISprite>());
      _spriteList         = null;
      collider            = gameObj.GetComponent<BoxCollider>();
    }

    public MenuButtonObject(string findPath_,string newIconPath_, string spritePath_, string extraGameObjPath_)
    {
      gameObj             = GameObject.Find(findPath_);
      _extraGameObj      = GameObject.Find(extraGameObjPath_);
      button              = gameObj.GetComponent<MenuButtonClickAction>();
      newIcon             = (newIconPath_   == null ? null : 
                              new MenuGameObject(
                                      newIconPath_,
                                      new List<string>(){MenuCmnConst.kNewIconOff,MenuCmnConst.kNewIconOn}));
      _sprite             = (spritePath_    == null ? null :
                              gameObj.GetComponent<UISprite>());
      _spriteList         = null;
      collider            = gameObj.GetComponent<BoxCollider>();
    }

    public MenuButtonObject(string findPath_, int empty_, string newIconPath_=null, List<string> spritePath_=null)
    {
      gameObj             = GameObject.Find(findPath_);
      _extraGameObj      = null;
      button              = gameObj.GetComponent<MenuButtonClickAction>();
      newIcon             = (newIconPath_   == null ? null :
                              new MenuGameObject(
                                      newIconPath_,
                                      new List<string>(){MenuCmnConst.kNewIconOff,MenuCmnConst.kNewIconOn}));
      _sprite             = null;
      _spriteList         = null;
      // Each path must resolve to an object with a UISprite; list order fixes the index used by
      // changeSprite and spriteName.
      if (spritePath_ != null)
      {
        _spriteList = new List<UISprite>();
        for (int ii=0; ii < spritePath_.Count; ii++)
        {
          _spriteList.Add(GameObject.Find(spritePath_[ii]).GetComponent<UISprite>());
        }
      }
      collider            = gameObj.GetComponent<BoxCollider>();
    }
    ~MenuButtonObject()
    {
      gameObj       = null;
      button        = null;
      newIcon       = null;
      collider      = null;
      _sprite       = null;
      _extraGameObj = null;
      if (_spriteList != null)
      {
        _spriteList.Clear();
        _spriteList = null;
      }
    }

    /// <summary>
    /// アイコンによって切り替える用
    /// </summary>
    public void changeSprite(string spriteName_)
    {
      // Does nothing on buttons built without a single sprite.
      if (_sprite != null)
      {
        _sprite.spriteName = spriteName_;
      }
    }
    
    /// <summary>
    /// セットされているスプライトの名前を取得。
    /// </summary>
    public string spriteName()
    {
      // Unlike changeSprite, this reads _sprite without a null check, so it needs a button built
      // with spritePath_.
      return _sprite.spriteName;
    }

    /// <summary>
    /// アイコンによって切り替える用
    /// </summary>
    public void changeSprite(int index_, string spriteName_)
    {
      if (_spriteList != null)
      {
        // index_ must be within the number of paths given to the list constructor.
        _spriteList[index_].spriteName = spriteName_;
      }
    }

    /// <summary>
    /// セットされているスプライトの名前を取得。
    /// </summary>
    public string spriteName(int index_)
    {
      return _spriteList[index_].spriteName;
    }
    
    /// <summary>
    /// 描画非描画
    /// </summary>
    public void extraBandEnable(bool draw_)
    {
      // Only the four-argument constructor sets the extra object, so on other buttons this does
      // nothing.
      if (_extraGameObj != null)
      {
        _extraGameObj.SetActive(draw_);
      }
    }
    public GameObject gameObj { get; private set; }
    public MenuButtonClickAction button { get; private set; }
    public MenuGameObject newIcon { get; private set; }
    public BoxCollider collider { get; private set; }
    //notデータ的
    private GameObject _extraGameObj;
    private UISprite  _sprite { get; set; }
    private List<UISprite> _spriteList { get; set; }
  } // class MenuButtonObject
}
