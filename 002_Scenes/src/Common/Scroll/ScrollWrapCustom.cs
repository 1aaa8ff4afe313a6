/*
 * Relays NGUI UIWrapContent's item initialization to a settable updateItemEvent and rewraps the
 * content on every panel move.
 */
using System;
namespace Common.Scroll {

public class ScrollWrapCustom : UIWrapContent {
  public Action<UnityEngine.GameObject,int,int> updateItemEvent { private get; set; }
  private void Awake() {
    this.updateItemEvent = null;
    
    this.onInitializeItem = ( UnityEngine.GameObject go, int wrapIndex, int realIndex ) => {
      if ( this.updateItemEvent != null ) {
        this.updateItemEvent( go, wrapIndex, realIndex );
      }
    };
  }
  private void OnDestroy() {
    this.updateItemEvent = null;
  }

  protected override void OnMove (UIPanel panel) {
    this.WrapContent();
  }

}
}
