/*
 * Wraps a SpriteStudio parts root on the same object. play starts an animation by name after
 * asserting that it exists. A user-data handler installed in Start reacts to "Loop" markers, and
 * OnDestroy removes it.
 */
using PrideRia;


namespace Common.Util {
  public class SsUtil : UnityEngine.MonoBehaviour {
    const int _kOneShot = 1;
    const int _kLoop = -1;
    const int _kNon = -2;

    Script_SpriteStudio_PartsRoot _spriteStudioRoot;

    // SSLoop時の動作用
    int _currentLoopAnmNo;


    // Use this for initialization
    void Awake() {
        Sys.Log("Awake:SsUtil");
    }
    void Start() {
      this._currentLoopAnmNo = _kNon;

      this._spriteStudioRoot = this.GetComponent< Script_SpriteStudio_PartsRoot >();
      this._spriteStudioRoot.FunctionUserData = (ObjectControl_, PartsName_, AnimationDataParts_, AnimationNo_, FrameNoDecode_, FrameNoKeyData_, Data_, FlagWayBack) => {
        // Only these three spellings match. CountLoopRemain is set once per animation number, and
        // play clears that number so the marker is handled again after each play.
        if ( Data_.Text == "Loop" || Data_.Text == "loop" || Data_.Text == "LOOP" ) {
          if ( this._currentLoopAnmNo != AnimationNo_ ) {
            this._currentLoopAnmNo = AnimationNo_;
            this._spriteStudioRoot.CountLoopRemain = _kNon;
          }
        }
      };
    }
    void Update() {
    }

    void OnDestroy() {
      this._spriteStudioRoot.FunctionUserData = null;
      this._spriteStudioRoot = null;
    }

    public void play( string anmName_ ) {
      int animationNo = this._spriteStudioRoot.AnimationGetIndexNo( anmName_ );
      Sys.Assert( animationNo >= 0, "[error]ss anm error" );

      this._currentLoopAnmNo = _kNon;
      this._spriteStudioRoot.AnimationPlay( animationNo, _kOneShot, _kLoop, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue );
    }

  }
}
