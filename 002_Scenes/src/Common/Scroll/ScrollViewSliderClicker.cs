/*
 * Forwards taps and presses on a scroll view to the child under the pointer. It hit-tests
 * rectangles cached from the children's box colliders, and it disables those colliders. Update
 * fills the cache until at least one collider is found. OnClick and OnPress hit-test the pointer
 * and relay the message. A long press is timed by an enumerator that Update steps each frame while
 * the press lasts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Common.Scroll {

public class ScrollViewSliderClicker : UnityEngine.MonoBehaviour {

  private const float _kLongPressTime= 1f;
  private const float _kDiffPosiotn = 10f;

  private bool _boolGetColider;
  // key:GameObjectのパス
  // value:GameObjectの位置
  private Dictionary<string,ObjectVector> _colliderList;
  private UnityEngine.GameObject _pressObject;
  private float _delta;
  private IEnumerator _ratorLongPress;

  private UnityEngine.Vector3 _vecBefore;


  /// <summary>
  /// Rectangle of one collider in this component's local space. start is the top-left corner
  /// (smaller x, larger y) and end is the bottom-right. Its centre is the local position, plus the
  /// center offset scaled by the object's own scale, plus the summed local positions of its
  /// parents.
  /// </summary>
  private class ObjectVector {
    public ObjectVector(UnityEngine.BoxCollider collider_,ScrollViewSliderClicker main_) {
      var object_pos = collider_.transform.gameObject.transform.localPosition;
      var object_point = collider_.transform.gameObject.transform.localScale;
      var object_size_x = collider_.size.x / 2 * object_point.x;
      var object_size_y = collider_.size.y / 2 * object_point.y;
      object_pos += UnityEngine.Vector3.Scale( collider_.center, object_point );
      object_pos = main_.GetReflectionVector3(collider_.gameObject.transform.parent.gameObject) + object_pos;
      start = new UnityEngine.Vector2( object_pos.x - object_size_x,object_pos.y + object_size_y );
      end = new UnityEngine.Vector2( object_pos.x + object_size_x,object_pos.y - object_size_y );
    }
    public UnityEngine.Vector2 start { private set; get; }
    public UnityEngine.Vector2 end { private set; get; }
  };


  /**
  * コンストラクタ.
  */
  public ScrollViewSliderClicker() {
    this.getColliderInit();
    this._colliderList = new Dictionary<string,ObjectVector>();
  }

  public void getColliderInit() {
    this._boolGetColider = false;
  }

  public void setColiderList( int index_ = 0 ) {
    // index_ picks the child that holds the buttons. With no colliders the method returns before
    // setting the flag, so Update retries every frame. Two colliders with the same path make
    // Dictionary.Add throw.
    UnityEngine.BoxCollider[] colliders = this.gameObject.transform.GetChild(index_).GetComponentsInChildren<UnityEngine.BoxCollider>();
    if ( colliders.Length == 0 ) { return; }
    this._colliderList.Clear();
    for ( int i = 0, size = colliders.Length; i < size; i++ ) {
      var collider = colliders[i];
      var path = this.GetReflectionPathName( collider.gameObject );
      this._colliderList.Add( path, new ObjectVector( collider, this ) );
      collider.enabled = false;
    }
    this._boolGetColider = true;
  }

  /*
  * スクロールビューに子供が居る場合に
  * スクロールビューにボタンイベントが
  * 正しく返ってこない対策
  */
  private void OnClick() {
        var obj_ = this.GetPointColliderObject();
        if (obj_ != null)
        {
            obj_.SendMessage("OnClick", UnityEngine.SendMessageOptions.RequireReceiver);
        }
    }
  
    // おすと  
    private void OnPress( bool pressed_ ) {
        
    if ( pressed_ ){
        var temp_object_ = this.GetPointColliderObject();
        if (temp_object_ != null)
        {
            // Kept so the release goes to the same object even if the pointer has moved off it.
            _pressObject = temp_object_;
            var sampleMods_ = temp_object_.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();
            // The long-press timer is started only when the button has a long-press handler.
            if (sampleMods_ != null && sampleMods_.onLongPress.Count > 0)
            {
                _ratorLongPress = LongPressAct();
            }
        }
    }

    if ( _pressObject != null ) {
      // On release the press object and the long-press timer are cleared, which cancels a pending
      // long press.
      _pressObject.SendMessage( "OnPress", pressed_, UnityEngine.SendMessageOptions.RequireReceiver );
      if ( !pressed_ ) { _pressObject = null; _ratorLongPress = null; }
    }
    
  }

  private void Update() {
    // scrollViewの子供のコライダーが未取得なら取得する
    if ( !_boolGetColider) { this.setColiderList(); }

    // The enumerator is stepped by hand rather than through StartCoroutine, so nulling
    // _ratorLongPress stops it at once.
    if (_ratorLongPress != null)
    {
      if (!(_ratorLongPress.MoveNext()))
        {
            _ratorLongPress = null;
        }
    }
  }

  /// <summary>
  /// Builds a slash-separated path from this object down, e.g. "Grid/Item/Button". obj_ must be a
  /// descendant of this object.
  /// </summary>
  private string GetReflectionPathName( UnityEngine.GameObject obj_ ) {
    var parent_object_ = obj_.transform.parent.gameObject;
    string path = obj_.name;
    if ( !parent_object_.Equals( this.gameObject ) ) {
      // 子供を遡る
      path = GetReflectionPathName( parent_object_ ) + "/" + path;
    }
    return path;
  }

  private UnityEngine.Vector3 GetReflectionVector3( UnityEngine.GameObject obj_ ) {
    var parent_object_ = obj_.transform.parent.gameObject;
    UnityEngine.Vector3 pos = obj_.transform.localPosition;
    if ( !parent_object_.Equals( this.gameObject ) ) {
      // 子供を遡る
      pos = GetReflectionVector3( parent_object_ ) + pos;
    }
    return pos;
  }


  private UnityEngine.GameObject GetPointColliderObject() {  
    UnityEngine.Vector3 pos = ((UnityEngine.Input.touchCount > 0) ? new UnityEngine.Vector3(UnityEngine.Input.GetTouch(0).position.x, (UnityEngine.Input.GetTouch(0).position.y), 0) : UnityEngine.Input.mousePosition);
    _vecBefore = pos;

    // Converts screen to world through the main camera, then into this object's local space, the
    // same space as the cached rectangles.
    var world_point = this.gameObject.transform.InverseTransformPoint( UnityEngine.Camera.main.ScreenToWorldPoint( pos ) );
    UnityEngine.GameObject object_ = null;

    foreach ( var obj in _colliderList ) {
      // A hit needs start.x <= x <= end.x and end.y <= y <= start.y. The first hit in dictionary
      // order that is active in the hierarchy wins, or null.
      if ( obj.Value.start.x > world_point.x ) { continue; }
      if ( obj.Value.end.x < world_point.x ) { continue; }
      if ( obj.Value.start.y < world_point.y ) { continue; }
      if ( obj.Value.end.y > world_point.y ) { continue; }
      
      
       var obj2 = Scenes.Common.Util.getChild( this.gameObject , obj.Key) ;
      if (!obj2.activeInHierarchy) {
      continue;
      }
      
      object_ = obj2;
      break;
    }
    return object_;
  }
  private IEnumerator LongPressAct()
  {
    _delta = 0;
        while (_delta < _kLongPressTime)
        {
            _delta += UnityEngine.Time.deltaTime;
            yield return 0;
        }
        // Fires only if the pointer stays within 10 pixels on each axis of the press point. For
        // example, (200,300) then (208,295) fires, while (215,300) ends. Only the first
        // onLongPress entry runs.
        UnityEngine.Vector3 vec3 = ((UnityEngine.Input.touchCount > 0) ? new UnityEngine.Vector3(UnityEngine.Input.GetTouch(0).position.x, (UnityEngine.Input.GetTouch(0).position.y), 0) : UnityEngine.Input.mousePosition);
       //位置が異なるばあいは終了
       if ( !( vec3.x <= (_vecBefore.x +_kDiffPosiotn ) && vec3.x >= (_vecBefore.x -_kDiffPosiotn ) && vec3.y <= (_vecBefore.y +_kDiffPosiotn ) && vec3.y >= (_vecBefore.y -_kDiffPosiotn )) )  
       {
        yield break;
       }

    //LongPressイベント処理
        var pressDelegate_ = _pressObject != null ? _pressObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>() : null;
        if (  pressDelegate_ != null && pressDelegate_.onLongPress.Count > 0 )
        {
            pressDelegate_.onLongPress[0].Execute();
        }

        yield return 0;
  }

  

}
}
