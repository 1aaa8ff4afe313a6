/*
 * Wraps a scene object together with its Animator, optional UI panel, widget and label, and plays
 * animations by short keys. The constructors find or take the object and map the last
 * underscore-separated part of each animation name to the full name. play starts a state by key
 * and records it; anmProcess then runs as a coroutine, redrawing the UI while that state plays and
 * calling the end callback when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Scenes.Menu
{
  public class MenuGameObject
  { 
    private Dictionary<string, string> _anmDic;
    private Action _anmEndDelegate;
    private UIPanel _uiPanel;
    private UIWidget _uiWidget;
    private MenuGameObject(){}

    public MenuGameObject(string findPath_,List<string> anmNames_)
    {
      gameObj = GameObject.Find(findPath_);
      SetMenuObject(anmNames_);
    }

    public MenuGameObject(string findPath_, string labelPath_, List<string> anmNames_) : this(findPath_, anmNames_)
    {
      // The chained constructor runs SetMenuObject first, which nulls the label fields, so they
      // are set here afterwards.
      if (labelPath_ != null)
      {
        labelObj    = GameObject.Find(labelPath_);
        label       = labelObj.GetComponent<UILabel>();
      }
      else
      {
        labelObj    = null;
        label       = null;
      }
    }
    /// <summary>
    /// アイコンボタンのGameObject取得方法がわからない。
    /// </summary>
    public MenuGameObject(GameObject gameObj_, List<string> anmNames_)
    {
      gameObj = gameObj_;
      SetMenuObject(anmNames_);
    }
    
    private void SetMenuObject(List<string> anmNames_)
    {
      animator = gameObj.GetComponent<Animator>();
      _uiPanel = gameObj.GetComponent<UIPanel>();
      _uiWidget= gameObj.GetComponent<UIWidget>();
      _anmDic  = new Dictionary<string, string>();

      //アニメーション名から自分で用意したnameとアニメーション名を紐付けて保存しておく
      if (anmNames_ != null)
      {
        foreach (string anmName in anmNames_)
        {
          // For example, "FukiScale_On" is stored under "On"; a name without an underscore is its
          // own key, and a later name with the same suffix replaces an earlier one.
          string[] components       = anmName.Split('_');
          _anmDic[components[components.Length-1]] = anmName;
        }
        // The caller's list is emptied, so it cannot be reused for another object.
        anmNames_.Clear();
      }
      anmNames_     = null;
      labelObj      = null;
      label         = null;
    }
    
    ~MenuGameObject()
    {
      _anmDic?.Clear();
      _anmDic       = null;
      labelObj      = null;
      label         = null;
      _animSts      = null;
      _anmEndDelegate = null;
    }

    /// <summary>
    /// 再生アニメーションを指定。アニメーションのStateにつけた名前Key情報。
    /// </summary>
    /// <param name="key_">キー.</param>
    public void play(string key_, Action endDelegate_=null)
    {
      if (_anmDic.ContainsKey(key_))
      {
        _animSts = key_;
        animator.Play(_anmDic[key_]);
        // A null callback keeps any earlier one, and an unknown key changes nothing.
        if (endDelegate_ != null)
        {
          _anmEndDelegate = endDelegate_;
        }
      }
    }
    
    /// <summary>
    /// アニメーションのアップデート
    /// </summary>
    public IEnumerator anmProcess()
    {
      //1フレーム遅らせて1回更新
      yield return 0;
      // play must have set _animSts first, since its key is looked up here; the one-frame wait
      // above lets the Animator switch to the new state.
      AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
      if (stateInfo.IsName(_anmDic[_animSts]))
      {
        if (_uiPanel){_uiPanel.Invalidate(true);}
        if (_uiWidget){_uiWidget.Invalidate(true);}
      }
      while (isAnmActive())
      {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(_anmDic[_animSts]))
        {
          if (_uiPanel){_uiPanel.Invalidate(true);}
          if (_uiWidget){_uiWidget.Invalidate(true);}
        }
        yield return 0;
      }
      if (_anmEndDelegate != null)
      {
        _anmEndDelegate();
      }
      yield return 0;
    }
    
    /// <summary>
    /// 指定のアニメーション名の時はtrue
    /// </summary>
    public bool isAnmSts(string key_)
    {
      return (key_ == _animSts);
    }
    
    /// <summary>
    /// アニメーションが最後まで再生されたらfalse
    /// </summary>
    public bool isAnmActive()
    {
      // Reads layer 0 only; normalizedTime reaches 1.0 at the end of the first play-through.
      return (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f);
    }

    public void setAnimSts(string key_)
    {
      _animSts = key_;
    }

    public GameObject  gameObj   { get; private set; }
    public Animator    animator  { get; private set; }
    public GameObject  labelObj  { get; private set; }
    public UILabel     label     { get; set; }
  
    public string _animSts  { get; set; }
  }
}
