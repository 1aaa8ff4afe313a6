/*
 * Places up to five scroll parts partsSize apart, each named by its integer slot offset, and turns
 * the SpringPanel target into page numbers. Start collects the non-null links and positions them
 * from their names. init renames them 0,1,2,-1,-2 and can reset the panel, so it must run after
 * Start has built _listParts. Each Update derives _scrollCnt from the spring target, raises
 * centerChangeAct and centerJusteAct, and turns the first two parts' colliders off while moving.
 * It then reports renamed parts through nameChangeAct.
 */
using System;
using System.Collections.Generic;

using Scenes.Common;

namespace Common.Scroll {

public class ScrollWrapCtrl : UnityEngine.MonoBehaviour {
  public UnityEngine.GameObject scrollView;
  public UnityEngine.GameObject link01;
  public UnityEngine.GameObject link02;
  public UnityEngine.GameObject link03;
  public UnityEngine.GameObject link04;
  public UnityEngine.GameObject link05;
  public int partsSize;

  SpringPanel _spring { get; set; }
  int _scrollCnt { get; set; }
  int _scrollBase { get; set; }
  int _beforScrollCnt { get; set; }
  int _beforCenter { get; set; }
  bool _active { get; set; }
  bool _dontMove { get; set; }
  List<string> _beforName { get; set; }
  public int scrollMax { get; set; }
  public Action<int,UnityEngine.GameObject> nameChangeAct { private get; set; }
  public Action<int> centerChangeAct { private get; set; }
  public Action centerJusteAct { private get; set; }
  List<UnityEngine.GameObject> _listParts { get; set; }

  

  public void init( bool moveFlag_ = true ) {
    this.init( 1 , moveFlag_ );
  }
  
  public void init( int baseNum_ , bool moveFlag_ = true ) {
    this._beforScrollCnt = 0;
    // partsSize / 2 is the center Update computes for _scrollCnt 0, so the start position does not
    // fire centerJusteAct.
    this._beforCenter = this.partsSize / 2;
    // baseNum_ is 1-based; init(bool) passes 1, giving a base of 0.
    this._scrollBase = baseNum_ - 1;
    this._scrollCnt = 0;

    if ( link01 != null ) { this._listParts[0].name = "0"; }
    if ( link02 != null ) { this._listParts[1].name = "1"; }
    if ( link03 != null ) { this._listParts[2].name = "2"; }
    if ( link04 != null ) { this._listParts[3].name = "-1"; }
    if ( link05 != null ) { this._listParts[4].name = "-2"; }

    if ( moveFlag_ ) {
      this.setPosition();
      this.scrollView.GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2( 0, 0 );
      this.scrollView.transform.localPosition = new UnityEngine.Vector3( 0, 0, 0 );
      if ( this._spring == null ) { this._spring = this.scrollView.GetComponent<SpringPanel>(); }
      this._spring.target = new UnityEngine.Vector3( 0, 0, 0 );
    }
  }

  /**
  * 移動する.
  */
  public void move( int move_ ) {
    // With partsSize 200, move(3) targets x -600, which Update reads back as _scrollCnt -3.
    this._spring.target = new UnityEngine.Vector3( (partsSize * -move_) , 0,0 );
    this._spring.enabled = true;
  }

  private void Start() {
    this._active = true;
    this._dontMove = false;
    this._listParts = new List<UnityEngine.GameObject>();
    this._beforName = new List<string>();

    this._beforScrollCnt = 0;
    this._scrollBase = 0;

    if ( this.link01 != null ) {
      this._listParts.Add( link01 );
      // Names must parse as integers or int.Parse throws; a part named "-1" with partsSize 200
      // starts at x -200.
      this._listParts[this._listParts.Count - 1].transform.localPosition = new UnityEngine.Vector3( (partsSize * int.Parse( link01.name )) , 0, 0 );
      this._beforName.Add( string.Empty );
    }
    if ( this.link02 != null ) {
      this._listParts.Add( link02 );
      this._listParts[this._listParts.Count - 1].transform.localPosition = new UnityEngine.Vector3( (partsSize * int.Parse( link02.name )), 0, 0 );
      this._beforName.Add( string.Empty );
    }
    if ( this.link03 != null ) {
      this._listParts.Add( link03 );
      this._listParts[this._listParts.Count - 1].transform.localPosition = new UnityEngine.Vector3( (partsSize * int.Parse( link03.name )), 0, 0 );
      this._beforName.Add( string.Empty );
    }
    if ( this.link04 != null ) {
      this._listParts.Add( link04 );
      this._listParts[this._listParts.Count - 1].transform.localPosition = new UnityEngine.Vector3( (partsSize * int.Parse( link04.name )), 0,0 );
      this._beforName.Add( string.Empty );
    }
    if ( this.link05 != null ) {
      this._listParts.Add( link05 );
      this._listParts[this._listParts.Count - 1].transform.localPosition = new UnityEngine.Vector3( (partsSize * int.Parse( link05.name )), 0, 0 );
      this._beforName.Add( string.Empty );
    }
    
  }

  private void Update() {
    if (UnityEngine.GameObject.Find("Common") && !AppManager.is1stSettingEnd)
    {
      return;
    }
    if ( this._active ) {
      if ( this._spring == null ) { this._spring = this.scrollView.GetComponent<SpringPanel>(); }
      // パーツの再表示
      double target_x = Math.Round( this._spring.target.x );
      // Integer division truncates toward zero: with partsSize 200, a target of -450 gives -2.
      this._scrollCnt = (int)target_x / partsSize;

      //カウントのきりかえ
      if ( this.centerChangeAct != null ) {
        this.centerChangeAct( this._scrollCnt );
      }
      // 中央までスクロールしたことを伝える
      int center = partsSize * this._scrollCnt + (partsSize / 2);
      if ( center != 0 ) {
        // Fires once per new page, and only when the target sits exactly on a multiple of
        // partsSize.
        if ( ((int)Math.Round( this._spring.target.x ) % partsSize == 0) && (this._beforCenter != center) ) {

          // 中央に変化があった !!
          if ( this.centerJusteAct != null ) {
            this.centerJusteAct();
          }
          this._beforCenter = center;
        }
      }
      else{
        if ( this._beforCenter != center ) {
          this._beforCenter = center;
        }
      }

      // スクロールが止まっているときは動作しない
      if ( !this._dontMove ) {
        // コライダー切り替え
            if ((this._spring.enabled
                 && ((int)Math.Round(this._spring.target.x) != this.scrollView.transform.localPosition.x)))
            {
                this._listParts[0].GetComponent<UnityEngine.BoxCollider>().enabled = false;
                if ( this._listParts.Count > 1 ) { this._listParts[1].GetComponent<UnityEngine.BoxCollider>().enabled = false; }
      }
      else {
                this._listParts[0].GetComponent<UnityEngine.BoxCollider>().enabled = true;
                if ( this._listParts.Count > 1 ) { this._listParts[1].GetComponent<UnityEngine.BoxCollider>().enabled = true; }
      }
      }

      // スクロールが切り替わったイベント
      if ( this.nameChangeAct != null ) { this.checkName(); }
    }
  }

  //中央に位置するオブジェクトを取得
  public UnityEngine.GameObject getCenterObject()
  {
    // Picks the part whose local x is the negated rounded target, e.g. target -400 picks the part
    // at x 400. Falls back to the first part.
    UnityEngine.GameObject retObject = _listParts[0];
    for (int i = 0; i < _listParts.Count; i++)
    {
      if ( _listParts[i].transform.localPosition.x == - (int)System.Math.Round(this._spring.target.x))
      {
        retObject = _listParts[i];
      } 
    }
    return retObject;
  }


  public int getScrollPos() {
    int retBase = 0;
    if ( this._scrollCnt != 0 ) {
      // Maps _scrollCnt to a 1-based page offset by _scrollBase. With scrollMax 5 and base 0, -2
      // gives 2, then 3; 2 gives 5 - 2 = 3, then 4; 5 gives 5, reset to 0, then 1. scrollMax must
      // not be 0, since the final modulo always runs.
      retBase = -this._scrollCnt % this.scrollMax;
      if ( this._scrollCnt > 0 ) {
        retBase = this.scrollMax - ( this._scrollCnt % this.scrollMax );
      }
      if ( retBase >= this.scrollMax ) { retBase = 0; }
    }
    retBase = ( retBase + this._scrollBase ) % this.scrollMax;
    return retBase + 1;
  }
  //スクロールカウントを取得
  public int getScrollCnt() {
    return this._scrollCnt;
  }

  public void setActive( bool active_ ){
    this._active = active_;
  }

  private int changeScrollPos( int num_ ){
    int retBase = 0;
    if ( num_ != 0 ) {
      // Wraps any integer into 1..scrollMax: with scrollMax 5, 7 gives 3, -1 gives 5 and 0 gives
      // 1.
      retBase = num_ % this.scrollMax;
      if ( ( num_ < 0 ) && ( retBase != 0 ) ) {
      retBase = this.scrollMax - ( -num_ % this.scrollMax );
      }
    }

    return retBase + 1;
  }
  //スクロールを止める
  public void setDontMoveFlag( bool flag_ ) {
    //スクロールが止まっているときは動作しない
    this._dontMove = flag_;
  }

  //スクロールが切り替わったイベント
  //スクロールできるのが左右どちらかによって判定方法を変える必要がある
  public void checkName( bool flag_ = false, System.Action act_ = null  ){
    for ( int i =0; i < this._listParts.Count; i++ ) {
      // _beforName starts as empty strings, so the first call reports every part; flag_ forces all
      // of them. nameChangeAct is called without a null check.
      if ( ( this._beforName[i] != this._listParts[i].name ) || flag_ ) {
        this.nameChangeAct( this.changeScrollPos( ( int.Parse( this._listParts[i].name ) + this._scrollBase ) ), this._listParts[i] );
        this._beforName[i] = this._listParts[i].name;
      }
    }
    if ( act_ != null ) {
      act_();
    }
  }

  public void setPosition() {
    for ( int i = 0; i < this._listParts.Count; i++ ) {
      // Slots 0..2 get 0, s and 2s, and slots 3 and 4 wrap to -s and -2s, matching init's names.
      // With partsSize 200 this gives 0, 200, 400, -200, -400.
      int pos = this.partsSize * i;
      if ( pos > ( this.partsSize * 2) ) {
        pos -= ( this.partsSize * 2);
        pos = -pos;
      }
      this._listParts[i].transform.localPosition = new UnityEngine.Vector3( ( pos ), 0,0 );
    }
  }

  public int getScrollBase() {
    return _scrollBase;
  }

}
}
