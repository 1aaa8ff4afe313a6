/*
 * Runs the boss gauge of a live event. Cheer points fill a gauge measured against the boss score,
 * and a full gauge sets off a break sequence that takes several frames.
 * InGameEventJackGaugeManager holds one gauge and its own step machine. GaugeManager sends every
 * call through IGuageManager: first to GaugeJack, then, once the gauge is full, to GaugeCrusing,
 * which counts the points past the boss score and keeps driving GaugeJack's update until the break
 * ends. JackAprilData gathers materials early and swaps their textures during the break. The
 * collabo subclass reads its monitor data from collaboration master data, and the tour subclass
 * builds its point display, tap effects and toughness gauge in afterInit.
 */
namespace Scenes.InGame {
  using System.Collections;
  using System.Collections.Generic;
  using System.Text;
  using UnityEngine;
  using Scenes.Common;
  using RapData      = global::Common.RapData.InGameRapData;
  using EventRapData = global::Common.RapData.EventRapData;

  public partial class InGameMain {
    /// <summary>
    /// Jackライブ
    /// </summary>
    private partial class InGameEventJack
      : InGameInheritance, IInGameMain {
      #region プロパティ

      /// <summary>
      /// Explicit interface implementation that reads and writes the field of the same name, so
      /// callers holding IInGameMain reach this instance's state.
      /// </summary>
      InGameMain.moveNext IInGameMain.nextScene {
        get { return nextScene;    }
        set { this.nextScene = value; }
      }

      Common.IchuFramework IInGameMain.framework {
        get { return framework;    }
        set { this.framework = value; }
      }

      InGame.TextureClass IInGameMain.textureClass {
        get { return textureClass;    }
        set { this.textureClass = value; }
      }

      GameObject IInGameMain.gameObject {
        get { return gameObject;    }
        set { this.gameObject = value; }
      }

      InGameMain IInGameMain.main {
        get { return main;    }
        set { this.main = value; }
      }

      /// <summary>
      /// Set-only, so IInGameMain callers can inject the stage animation manager but cannot read it
      /// back.
      /// </summary>
      Scenes.Common.StageAnimationManager IInGameMain.saManager {
        set { saManager = value; }
      }

      #endregion プロパティ


      #region メソッド

      #region IGaugeManager

      /// <summary>
      /// JackLive用のゲージ管理クラス
      /// </summary>
      public class InGameEventJackGaugeManager {

        /// <summary>
        /// Two thirds: once the fill ratio reaches this value, the combo data is switched to the
        /// sad face.
        /// </summary>
        private const float _kFaceSwitch = 0.6666667f; // 表情変化の閾値
        /// <summary>
        /// Becomes true only when the kBreakEnd step finishes, so isBreakStaging stays false while
        /// the break sequence is still running.
        /// </summary>
        private bool     _breakStaging;       // ブレイク演出中表示開始しているか
        private step     _step;               // 状態
        private InGameEventJack  _main;
        private ObjectPlayAnimator _animator;
        private UISprite  _sprite;            // ゲージ用スプライトへの参照

        /// <summary>
        /// Copied from the parent's boss info in the constructor and used as the denominator of the
        /// fill ratio.
        /// </summary>
        private double _bossScore;            // boss値

        /// <summary>
        /// The parent's _jackBossInfo must already be filled, because boss_score is read here.
        /// </summary>
        public InGameEventJackGaugeManager(InGameEventJack parent_) {
          this._main      = parent_;
          this._bossScore = _main._jackBossInfo.boss_score;
          this.cheerPoint = 0;
        }

        public double cheerPoint { get; set; }

        public bool isBreak { get; private set; }

        /// <summary>
        /// True only when the gauge has filled (isBreak) and the whole break sequence has finished
        /// (_breakStaging).
        /// </summary>
        public bool isBreakStaging {
          get { var b = true; return isBreak && _breakStaging == b; }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void init() {
          // init must run before set or update, because _sprite and _animator are created here and
          // SetGaugeFill uses _sprite.
          this._step = step.kNone;
          var cutin = _main._cutin;
          // Clears the jack-break flag on both the combo data and the cut-in, so neither reports a
          // break at the start.
          _main._comboData.isJackBreak = cutin.isJackBreak = false;
          var pt = NGUITools.AddChild(_main._anchorLeftTop, (GameObject)Scenes.Common.ResourceManager.load("Data/UI/InGame/InGame_Jack_Pt"));
          _animator = new ObjectPlayAnimator(pt.GetComponent<Animator>());
          _sprite = pt.getChildComp<UISprite>("Gauge");

          // イベント難易度を基に発生条件を満たしていないゲージを非表示に
          for (int i = 1; i <= 8; ++i) {
            // Shows LvMark01 to LvMark08 by index; only marks whose index is below
            // event_jack_boss_id stay active, e.g. boss id 3 keeps marks 01 and 02.
            pt.getChild("Ctrl_LvMark/LvMark" + Util.padInt2Str(i, 2)).SetActive(i < _main._jackBossInfo.event_jack_boss_id);
          }

          // 難易度アイコンの状態を変更
          pt.getChildComp<UISprite>("LvIcon").spriteName = "Ingame_IconLv_" + (RapData.outside.musicDifficultyData.difficulty - 1).padInt2Str(1);

          // Draws the gauge from the current cheerPoint, which is zero unless set was already
          // called.
          this.SetGaugeFill();
          this._breakStaging = false;
        }

        /// <summary>
        /// 応援値の設定を行う。
        /// </summary>
        /// <param name="score_"></param>
        public void set(int score_) {
          // Points keep adding to cheerPoint after a break, but SetGaugeFill then returns at once,
          // so the gauge no longer changes.
          this.cheerPoint += score_;
          SetGaugeFill();
        }
        /// <summary>
        /// Same as the int overload, for callers that hold unsigned scores.
        /// </summary>
        public void set(uint score_) {
          this.cheerPoint += score_;
          SetGaugeFill();
        }

        /// <summary>
        /// 更新。
        /// </summary>
        public void update() {
          // カットインが再生し終わっていないなら再生し終わるまで処理させる
          if(!_main._cutinJack.isPlayEnd) {
            // Called each frame only for its side effect until the jack cut-in reports that it has
            // finished playing.
            _main._cutinJack.isEndAnimation();
          }

          // The step machine runs kBreakStart, then kBreakChange, then (only without SD animation)
          // one frame of kBreakWait, then kBreakEnd, and returns to kNone.
          switch(this._step) {
          case step.kNone:          // 処理無し
            break;
          case step.kBreakStart:    // ゲージが溜まったら
            // カットインが再生中なら再生し終わるのを待つ
            if(_main._cutin.play) {
              // The step stays at kBreakStart, so the start is tried again every frame until the
              // regular cut-in stops.
              break;
            }
            _main._monitorAnimatorCharacter.play(1); //モニターのキャラのアクションを変更
            _main._cutinJack.play();                 // カットイン開始
            _animator.anim.enabled = true;           // アニメーションのアクティブ化
            _animator.play(1);                       // ブレイク演出開始
            // From here on, the monitor animation started by play(1) has to end before the
            // sequence goes on.
            this._step = step.kBreakChange;
            break;
          case step.kBreakChange:   // モニターアニメーションが終了したら
            // Waits for the monitor's break animation to end before showing the leader's cut-in
            // texture on the monitor.
            if(_main._monitorAnimatorCharacter.isEnd) {
              _main.SetMonitorChrTexture(
                // モニターのキャラをブレイク前のキャラに変更
                _main._cutin.texture[RapData.leaderIndex],
                _main._cutin.atlas[RapData.leaderIndex]
                );

              _main._monitorAnimatorCharacter.play(0); // アニメに戻す
              // Tells the stage animation manager that the break happened, after the monitor has
              // returned to animation 0.
              _main._saManager.jackBreak();            // ステージアニメの変更

              // ブレイク後のキャラの覚醒アニメ再生開始
              for(int i = 0, imax = _main._jackChrAnimatorList.Count; i < imax; ++i) {
                _main._jackChrAnimatorList[i].enabled = true;
                // The controller is swapped before Play, so _kJackAction02 starts from time 0 on
                // layer 0 of the start-action controller.
                _main._jackChrAnimatorList[i].runtimeAnimatorController = _main._startEffectSdChrRuntimeAnimatorControllerStartAction;
                _main._jackChrAnimatorList[i].Play(_kJackAction02, 0, 0.0f);
              }
              // Applies the swapped textures that JackAprilData loaded; it does nothing when the
              // April mode is off.
              _main._april.change(); // ブレイク演出用のエイプリルフールif 実装用

              // 開始演出用のキャラアニメーション起動
              bool isSDAnim = InGame.isSDAnimationEnabled();
              // Moves each start-effect character into place and enables it; Wait_01 is played
              // only when SD animation is off.
              for(int i=0,max=_main._startEffectCharAnimation.Count; i<max; ++i) {
                _main.CharPositionChange(_main._startEffectCharAnimation[i], true);
                _main._startEffectCharAnimation[i].enabled = true;
                if (!isSDAnim) {_main._startEffectCharAnimation[i].Play("Wait_01", 0, 0.0f);}
              }

              // Without SD animation, the animators that played Wait_01 are disabled one frame
              // later in kBreakWait; with it, the sequence goes straight to kBreakEnd.
              this._step = !isSDAnim ? step.kBreakWait : step.kBreakEnd;
            }
            break;
          case step.kBreakWait:
            // Turns the start-effect animators off again after the single frame in which Wait_01
            // was started.
            for (int i = 0, max = _main._startEffectCharAnimation.Count; i < max; ++i) {_main._startEffectCharAnimation[i].enabled = false;}
            _step = step.kBreakEnd;
            break;

          case step.kBreakEnd:      // ブレイク演出が終了したら
            // A second wait on the monitor, this time for animation 0 started in kBreakChange.
            if(_main._monitorAnimatorCharacter.isEnd) {
              _main.PlayMonitorChar();     // 演出が再生されないが何かしらの不具合出るまでこのままとします

              _step = step.kNone;

              var cutin = _main._cutin;
              // The break flag is raised only here, so combo data and the cut-in see the break
              // only after the whole sequence.
              _main._comboData.isJackBreak = cutin.isJackBreak = true;
              // キャラを非表示に
              for(int i = 0, imax = _main._jackChrAnimatorList.Count; i < imax; ++i) {
                // Hides the object two levels above each animator, not the animator's own object.
                _main._jackChrAnimatorList[i].transform.parent.parent.gameObject.SetActive(false);
              }
              _animator.obj.gameObject.SetActive(false); // ゲージを非表示に

              // Together with isBreak, this makes isBreakStaging true from this frame on.
              _breakStaging = true;
            }
            break;
          }
        }


        /// <summary>
        /// ゲージのfillAmount設定
        /// isBreakがtrueなら無視する
        /// </summary>
        private void SetGaugeFill() {
          // Once isBreak is set, the fill stays frozen at its last value.
          if(this.isBreak) {return;}

          _sprite.fillAmount = Util.calcFillAmount(this.cheerPoint, this._bossScore);
          // isBreak can turn true only once, because the guard above stops any later call.
          this.isBreak = _sprite.fillAmount >= 1;
          // 表情変化
          if(_sprite.fillAmount >= _kFaceSwitch) {
            // Runs on every call while the fill is at or above the threshold, not only when the
            // threshold is first crossed.
            _main._comboData.setFaceSad();
          }

          // ゲージがの状態がマックスになったならブレイク演出に
          if(this.isBreak) {
            // update picks up kBreakStart on its next frame; nothing is played here.
            this._step = step.kBreakStart;
          }
        }
        #endregion IGaugeManager

        /// <summary>
        /// kBreakWait is declared last but runs between kBreakChange and kBreakEnd.
        /// </summary>
        private enum step {
          kNone,
          kBreakStart,  // ブレイク演出開始直後 カットイン再生中
          kBreakChange, // ブレイク演出変化
          kBreakEnd,    // ブレイク演出終了時
          kBreakWait,   // 待機
        }
      }// InGameEventJackGaugeManager

      /// <summary>
      /// Active only when isAprilFoolIngame is true at construction; otherwise every method returns
      /// at once and _tmp stays null.
      /// </summary>
      private class JackAprilData {
        public bool isApril {get; private set;}

        private List<JackAprilData.Data> _tmp;
        private InGameEventJack _main;
        private Material[] _materials;
        private Texture[]  _textures;
        public JackAprilData(InGameEventJack main_) {
          this.isApril = Scenes.Common.DataManager.isAprilFoolIngame();
          this._main = main_;

          if(isApril) {
            this._tmp = new List<JackAprilData.Data>();
          }
        }

        public void init() {
          if(!isApril) {return;}
          // Both arrays are sized by _charCount, so indices stored through add must be below
          // _charCount.
          _materials = new Material[_main._charCount];
          _textures  = new Texture[_main._charCount];

          // 初期化されたMaterialを取るためにinit呼び出し以後取得
          for(int i=0; i<_tmp.Count; ++i) {
            var data = _tmp[i];
            var index = data.index;
            // The card id is looked up by the zero-based slot index stored through add.
            var cardId = (ushort)RapData.cardInfo[index][InGameConst.cardInfoKey.kCardID];

            // Mob characters are skipped, so their slots stay null and change leaves their
            // materials alone.
            if (Scenes.Common.DataManager.cardIdToCharaInfo(cardId).mob_chara_flag == 1) {continue;}

            var fileName = Scenes.Common.DataManager.cardIdToSdChrFileName(cardId);
            // Replaces the last three characters of the file name with 003, e.g. abc004 becomes
            // abc003.
            fileName = fileName.Substring(0, fileName.Length - 3) + "003"; // 004(042的なやつ)を変あたえるように

            _textures[index]  = Scenes.Common.ResourceManager.load2(fileName).LoadAsset(fileName, typeof(Texture)) as Texture;
            _materials[index] = _tmp[i].material;
          }

          // add must be called before init, because _tmp is null after this point.
          _tmp.Clear();
          _tmp = null;
        }

        public void add(int idx_, Material material_) {
          if(!isApril) {return;}
          var data = new Data();
          // idx_ is one-based and is stored zero-based: add(1, m) fills slot 0.
          data.index    = idx_ - 1;
          data.material = material_;
          this._tmp.Add(data);
        }

        public void change() {
          if(!isApril) {return;}

          // Needs the arrays created in init; they are nulled at the end, so the swap runs only
          // once and only after init.
          for(int i=0; i<_textures.Length; ++i) {
            if(_textures[i] != null) {
              _materials[i].mainTexture = _textures[i];
            }
          }

          _materials = null;
          _textures  = null;
        }

        private struct Data {
            public int index;
            public Material material;
        }
      }// JackAprilData

      /// <summary>
      /// Jackゲージとブレイク後のボーナスゲージを切り替えて管理するクラス
      /// </summary>
      public class GaugeManager {
        /// <summary>
        /// Starts as the Jack gauge and is replaced by the bonus gauge in InterfaceSwitch; nothing
        /// switches it back.
        /// </summary>
        private IGuageManager _interface;         // 現在有効なゲージ
        private GaugeJack     _interfaceJack;     // Jackゲージ
        private GaugeCrusing  _interfaceCrushing; // ブレイク後のボーナスゲージ
        private InGameEventJack _main;

        public GaugeManager(InGameEventJack main_) {
          this._main              = main_;
          // Both gauges are created and awakened at once, so both UI prefabs exist from the start;
          // the bonus one is parked off screen.
          this._interfaceJack     = GetInterface<GaugeJack>(this);
          this._interfaceCrushing = GetInterface<GaugeCrusing>(this);
          // Gives the bonus gauge a reference to the Jack gauge, so it can keep driving the break
          // sequence after the switch.
          this._interfaceCrushing.gaugeJack = _interfaceJack;
          this._interface = _interfaceJack;
        }

        public ObjectPlayAnimator jackGaugeAnimator {
          get { return _interfaceJack.gaugeAnimator; }
        }

        public bool isJackBreak {
          get { return _interfaceJack.isJackBreak; }
        }

        public bool isBreakPerformanceEnd {
          get { return _interfaceJack.isJackPerformanceEnd; }
        }

        /// <summary>
        /// pt is an int and is cast to uint here.
        /// </summary>
        public uint crushingPt {
          get { return (uint)_interfaceCrushing.pt; }
        }

        /// <summary>
        /// After the switch this reaches GaugeCrusing.update, which forwards to GaugeJack.update
        /// until the break is finished.
        /// </summary>
        public void update() {
          _interface.update();
        }

        /// <summary>
        /// Before the break, end_ reaches GaugeJack; after it, GaugeCrusing ignores end_.
        /// </summary>
        public void set(int val_, bool end_) {
          _interface.set(val_, end_);
        }

        public void uiOut() {
          _interface.uiOut();
        }

        /// <summary>
        /// main is set before awake because awake reads root, which goes through main._main.
        /// </summary>
        private T GetInterface<T>(GaugeManager main_) where T : class, IGuageManager, new() {
          var gauge = new T();
          gauge.main = main_;
          gauge.awake();
          return gauge;
        }

        /// <summary>
        /// ボーナスゲージに切り替え、超過分を加算する
        /// </summary>
        private void InterfaceSwitch(int val_) {
          // Called from inside GaugeJack.SetGaugeFill, so the points past the boss score reach the
          // bonus gauge within the same set call.
          _interface = _interfaceCrushing;
          _interface.set(val_, false);
        }

        /// <summary>
        /// The difficulty minus one is padded through padInt2Str; both gauges use this for their
        /// LvIcon sprite.
        /// </summary>
        private string GetLvIconName() {
          return "Ingame_IconLv_" + Util.padInt2Str(RapData.outside.musicDifficultyData.difficulty - 1, 1);
        }

        /// <summary>
        /// Jackゲージ
        /// </summary>
        public class GaugeJack : GaugeSC {
          private const float _kFaceSwitch = 0.6666667f; // 表情変化の閾値
          /// <summary>
          /// Boss score read in awake and used as the denominator of the fill ratio.
          /// </summary>
          private uint       _toughness;  // boss値
          private UISprite   _sprite;     // ゲージ用スプライトへの参照
          private breakState _breakState; // ブレイク状態
          private step       _step;       // 状態
          /// <summary>
          /// Total of all values passed to set; it keeps growing even after the break.
          /// </summary>
          protected double   _score;      // 応援値

          public GaugeJack() {
          }

          public ObjectPlayAnimator gaugeAnimator {
            get { return _objectPlayer; }
          }

          public bool isJackBreak {
            get { return _breakState == breakState.kBreakEnd; }
          }

          public bool isJackPerformanceEnd { get; private set; }

          /// <summary>
          /// Runs from GetInterface once main is set, so root can be used.
          /// </summary>
          public override void awake() {
            this._toughness = root._jackBossInfo.boss_score;
            this._score     = 0;
            var cutin = root._cutin;
            root._comboData.isJackBreak = cutin.isJackBreak = false;
            var pt = NGUITools.AddChild(root._anchorLeftTop, (GameObject)Scenes.Common.ResourceManager.load("Data/UI/InGame/InGame_Jack_Pt"));
            _objectPlayer = new ObjectPlayAnimator(pt.GetComponent<Animator>());
            _sprite = Util.getChildComp<UISprite>(pt, "Gauge");

            // イベント難易度を基に発生条件を満たしていないゲージを非表示に
            for (int i = 1; i <= 8; ++i) {
              Util.getChild(pt, "Ctrl_LvMark/LvMark" + Util.padInt2Str(i, 2)).SetActive(i < root._jackBossInfo.event_jack_boss_id);
            }

            // 難易度アイコンの状態を変更
            Util.getChildComp<UISprite>(pt, "LvIcon").spriteName = main.GetLvIconName();

            // Draws the empty gauge while _breakState still holds its default value, kJack.
            SetGaugeFill(false);
            _breakState = breakState.kJack;
            // True before the break and again after kBreakEnd; SetGaugeFill sets it to false when
            // the break begins.
            isJackPerformanceEnd = true;
            _step = step.kNone;
          }

          public override void set(int val_, bool end_) {
            _score += val_;
            SetGaugeFill(end_);
          }

          public override void update() {
            // カットインが再生し終わっていないなら再生し終わるまで処理させる
            if(!root._cutinJack.isPlayEnd) {
              root._cutinJack.isEndAnimation();
            }

            // Same steps as InGameEventJackGaugeManager, except that kBreakChange also starts the
            // bonus gauge display.
            switch(_step) {
            case step.kNone:
              break;
            case step.kBreakStart:    // ゲージが溜まったら
              if(root._cutin.play) {
                break;
              }
              root._monitorAnimatorCharacter.play(1);
              root._cutinJack.play();
              gaugeAnimator.anim.enabled = true;
              gaugeAnimator.play(1);
              _step = step.kBreakChange;
              break;
            case step.kBreakChange:   // モニターアニメーションが終了したら
              if(root._monitorAnimatorCharacter.isEnd) {
                root.SetMonitorChrTexture(
                  root._cutin.texture[RapData.leaderIndex],
                  root._cutin.atlas[RapData.leaderIndex]);
                root._monitorAnimatorCharacter.play(0);
                root._saManager.jackBreak();

                for(int i = 0, imax = root._jackChrAnimatorList.Count; i < imax; ++i) {
                  root._jackChrAnimatorList[i].enabled = true;
                  root._jackChrAnimatorList[i].runtimeAnimatorController = root._startEffectSdChrRuntimeAnimatorControllerStartAction;
                  root._jackChrAnimatorList[i].Play(_kJackAction02, 0, 0.0f);
                }
                root._april.change();

                bool isSDAnim = InGame.isSDAnimationEnabled();
                for(int i = 0, max = root._startEffectCharAnimation.Count; i < max; ++i) {
                  root.CharPositionChange(root._startEffectCharAnimation[i], true);
                  root._startEffectCharAnimation[i].enabled = true;
                  if (!isSDAnim) {root._startEffectCharAnimation[i].Play("Wait_01", 0, 0.0f);}
                }

                // The bonus gauge starts its intro while this sequence is still waiting for
                // kBreakEnd.
                main._interfaceCrushing.init(); // ボーナスゲージの表示開始
                _step = isSDAnim ? step.kBreakEnd : step.kBreakWait;
              }
              break;
            case step.kBreakEnd:      // ブレイク演出が終了したら
              if(root._monitorAnimatorCharacter.isEnd) {
                root.PlayMonitorChar();
                _step = step.kNone;

                var cutin = root._cutin;
                root._comboData.isJackBreak = cutin.isJackBreak = true;
                // キャラを非表示に
                for(int i = 0, imax = root._jackChrAnimatorList.Count; i < imax; ++i) {
                  root._jackChrAnimatorList[i].transform.parent.parent.gameObject.SetActive(false);
                }
                gaugeAnimator.obj.gameObject.SetActive(false); // ゲージを非表示に

                // isJackBreak becomes true here, so GaugeCrusing.update stops forwarding to this
                // gauge.
                _breakState = breakState.kBreakEnd;
                isJackPerformanceEnd = true;
              }
              break;
            case step.kBreakWait:
              for(int i = 0, max = root._startEffectCharAnimation.Count; i < max; ++i) {root._startEffectCharAnimation[i].enabled = false;}
              _step = step.kBreakEnd;
              break;
            }
          }

          /// <summary>
          /// ゲージのfillAmount設定
          /// ブレイク済みなら無視する
          /// </summary>
          private void SetGaugeFill(bool end_ = false) {
            // Only the kJack state redraws; a gauge that is already in a break or past one is left
            // as it is.
            if(_breakState != breakState.kJack) {return;}

            _sprite.fillAmount = Util.calcFillAmount(_score, (double)_toughness);
            bool isBreak = _sprite.fillAmount >= 1;
            // 表情変化
            if(_sprite.fillAmount >= _kFaceSwitch) {
              root._comboData.setFaceSad();
            }

            if(isBreak) {
              _step       = step.kBreakStart;
              _breakState = breakState.kBreakProcess;
              // Points past the boss score go to the bonus gauge, e.g. toughness 1000 and score
              // 1150 send 150.
              main.InterfaceSwitch((int)(_score - _toughness)); // 超過分はボーナスゲージへ
              isJackPerformanceEnd = false;
            } else if(end_) {
              // end_ marks the performance as ended only when the gauge did not break on this
              // call.
              isJackPerformanceEnd = true;
            }
          }

          private enum breakState {
            kJack,         // ブレイク前
            kBreakProcess, // ブレイク演出中
            kBreakEnd,     // ブレイク後
          }

          private enum step {
            kNone,
            kBreakStart,  // ブレイク演出開始直後 カットイン再生中
            kBreakChange, // ブレイク演出変化
            kBreakEnd,    // ブレイク演出終了時
            kBreakWait,   // 待機
          }
        }// GaugeJack

        /// <summary>
        /// ゲージの基底クラス
        /// </summary>
        public class GaugeSC : IGuageManager {
          /// <summary>
          /// Assigned by the subclass in awake; uiOut needs it.
          /// </summary>
          protected ObjectPlayAnimator _objectPlayer;

          public GaugeSC() {
          }

          public GaugeManager main { get; set; }

          /// <summary>
          /// Needs main to be set first, or reading main._main throws.
          /// </summary>
          public InGameEventJack root {
            get { return main._main; }
          }

          public virtual void awake() {
          }

          public virtual void update() {
          }

          public virtual void set(int val_, bool end_) {
          }

          /// <summary>
          /// Enables the animator and plays animation 1 on whichever gauge is active.
          /// </summary>
          public void uiOut() {
            _objectPlayer.anim.enabled = true;
            _objectPlayer.play(1);
          }
        }// GaugeSC

        /// <summary>
        /// ブレイク後のボーナスゲージ
        /// </summary>
        public class GaugeCrusing : GaugeSC {
          /// <summary>
          /// The number of digit sprites, Num_1 to Num_4.
          /// </summary>
          private const int _kMaxDigts = 4;    // 表示桁数
          private state      _state;           // 状態
          private int        _total;           // 加算値の合計
          /// <summary>
          /// Starts at -1, so the first set redraws the digits even when pt is 0.
          /// </summary>
          private int        _before;          // 前回表示したポイント
          private int        _divisor;         // ポイント換算の除数
          private string[]   _spriteArray;     // 数字スプライト名
          private UISprite[] _numList;         // 数字スプライト
          private InGameInheritance.ObjectAnimator _anim; // 数字のアニメーション

          public GaugeCrusing() {
          }

          public int pt { get; private set; }

          public GaugeJack gaugeJack { get; set; }

          public override void awake() {
            var bonus = NGUITools.AddChild(root._anchorLeftTop, Scenes.Common.ResourceManager.load<GameObject>("Data/UI/InGame/InGame_Jack_Bonus"));
            _objectPlayer = new ObjectPlayAnimator(bonus.GetComponent<Animator>());
            AnimatorEnabled(false);
            Util.getChildComp<UISprite>(_objectPlayer.obj, "LvIcon").spriteName = main.GetLvIconName();
            _objectPlayer.obj.transform.localPosition = new Vector3(0f, 5000f, 0f); // 画面外に配置

            // Divides the summed overflow into points in set; a value of 0 there throws
            // DivideByZeroException.
            _divisor = Scenes.Common.DataManager.basicInfoData.master.event_jack_config.recover_divisor;
            pt       = 0;
            _before  = -1;

            var score = Util.getChild(_objectPlayer.obj, "Ctrl_Pos/Num_Score");
            _spriteArray = Util.getStringArrayFromNum("InGame_ScoreNum_");
            _numList = new UISprite[_kMaxDigts];
            for (int i = 1; i <= _kMaxDigts; ++i) {
              _numList[i - 1] = Util.getChildComp<UISprite>(score, "Num_" + Util.padInt2Str(i, 1));
            }
            _anim = new InGameInheritance.ObjectAnimator(score.GetComponent<Animator>(), Util.AnimationKey.kOff);
            _anim.animator.enabled = false;
          }

          /// <summary>
          /// Integer division: with divisor 50, a total of 120 gives pt 2; adding 30 gives 150 and
          /// pt 3, so the digits are redrawn.
          /// </summary>
          public override void set(int val_, bool end_) {
            _total += val_;
            pt = _total / _divisor;
            if (_before != pt) {
              // The number animation starts only when it is not already running.
              if (!_anim.enabled) {
                _anim.playAnimation(20);
              }
              Util.numVisibledPosition(pt, _kMaxDigts, ref _spriteArray, ref _numList);
              _before = pt;
            }
          }

          public override void update() {
            // Until the Jack break has ended, this gauge only forwards update so the break
            // sequence keeps going.
            if (!gaugeJack.isJackBreak) {
              gaugeJack.update();
              return;
            }

            // kInWait lasts until root.isAnimatorEnd reports that the intro animation is done;
            // then the animator is turned off.
            if (_state == state.kInWait && root.isAnimatorEnd(_objectPlayer.anim, 1f)) {
              AnimatorEnabled(false);
              _state = state.kNone;
            }

            // When onceStart is set, the flag is cleared and the animation runs one more update;
            // on the next update it is disabled.
            if (_anim.enabled) {
              if (!_anim.onceStart) {
                _anim.disable();
              } else {
                _anim.onceStart = false;
              }
            }
          }

          /// <summary>
          /// 表示開始
          /// </summary>
          public void init() {
            // Called from GaugeJack at kBreakChange; it moves the state to kInWait so update can
            // turn the animator off after the intro.
            _state = state.kInWait;
            AnimatorEnabled(true);
            _objectPlayer.play(0);
          }

          private void AnimatorEnabled(bool val_) {
            _objectPlayer.anim.enabled = val_;
          }

          private enum state {
            kNone,
            kInWait, // 表示アニメーション待ち
          }
        }// GaugeCrusing
      }// GaugeManager

      /// <summary>
      /// Both gauges implement this; GaugeManager holds one of them as its active gauge.
      /// </summary>
      private interface IGuageManager {
        GaugeManager main { get; set; }
        void awake();
        void update();
        void set(int val_, bool end_);
        void uiOut();
      }
      #endregion メソッド
    }// InGameEventJack


    /// <summary>
    ///  JackLive_Collabo用のメソッド集合
    /// </summary>
    private class InGameEventJackCollabo
      : InGameEventJack {

      private global::Common.Data.Server.EventCollaboJackInfo        _collaboJackData;
      private global::Common.Data.Server.EventCollaboJackMonitorCard _collaboMonitorData;

      public InGameEventJackCollabo() : base() {
      }

      /// <summary>
      /// The base call comes first so _jackBossInfo is set; the monitor card is then looked up by
      /// difficulty and boss id, both as padded strings.
      /// </summary>
      protected override void SetEventBossData(string eventId_) {
        base.SetEventBossData(eventId_);
        this._collaboJackData    = Scenes.Common.DataManager.basicInfoData.master.m_event_collaboration;
        this._collaboMonitorData = _collaboJackData.monitor_card_list[Util.padByte2Str(_jackBossInfo.difficulty, 1)][Util.padByte2Str(_jackBossInfo.event_jack_boss_id, 1)];
      }

      protected override void SetEventBossMonitorData() {
        // Only stores the enumerator; nothing here starts the coroutine.
        this._jackRator = RatorGetTexture();
        // The id base is "5" followed by the collabo character id padded to three digits by
        // padUShort2Str.
        this._jackChrStringIdBase = new StringBuilder().Append("5").Append(_collaboMonitorData.collabo_chara_id.padUShort2Str(3)).ToString();
      }

      protected override string GetSdTextureName(int i_) {
        var type = typeof(global::Common.Data.Server.EventCollaboJackInfo);
        // Reads the field jack_sd_chara_resource_ plus i_+1 by reflection, so index 0 reads suffix
        // 1; a missing field makes GetField return null and GetValue throw.
        return (string)type.GetField("jack_sd_chara_resource_" + (i_ + 1).padInt2Str(1)).GetValue(_collaboJackData);
      }

      IEnumerator RatorGetTexture() {
        var fileName  = _collaboMonitorData.monitor_chara_resource;
        var atlasName = _collaboMonitorData.monitor_chara_atlas;
        var end       = false;

        // Both loads use fileName: the first takes the texture from it, the second takes the atlas
        // named atlasName from the same bundle.
        Scenes.Common.ResourceManager.loadAsync(fileName, (ab)=> {
          _jackTexture.texture[0] = (Texture2D)ab.LoadAsset(fileName, typeof(Texture2D));
          end = true;
        });
        // Yields every frame until the load callback sets end.
        while(!end) { yield return 0; }

        end  = false;
        Scenes.Common.ResourceManager.loadAsync(fileName, (ab)=> {
          _jackTexture.atlas[0] = (UIAtlas)ab.LoadAsset(atlasName, typeof(UIAtlas));
          end = true;
        });
        while(!end) { yield return 0; }

        // Maps the collabo monitor card id to texture slot 0 once both assets are loaded.
        _jackTexture.texutreIndex.Add(_collaboMonitorData.collabo_monitor_card_id, 0);
        yield break;
      }
    }// InGameEventJackCollabo


    /// <summary>
    /// ツアー
    /// </summary>
    private partial class InGameEventTour : InGameEventBoost {
      #region 定数
      private const string  _kPtName            = "InGame_Event_TourPt"; // ポイント
      /// <summary>
      /// The limit on tour effect points.
      /// </summary>
      private const int     _kTourScorePointMax = 10;                    // ツアーエフェクトのポイント上限
      private const int     _kNum               = 4;                     // 配置数
      /// <summary>
      /// {0} is meant for a format argument.
      /// </summary>
      private const string  _kEffectTourBaseAnimationName = "InGame_TouchEf01{0}a_Tour"; // ツアーエフェクトのアニメーション名
      #endregion 定数

      #region メンバー変数
      private ObjectEventTourEffect[] _objectTourEffect;     // ツアー演出のオブジェクト
      private GameObject[]            _objectTourLoopEffect; // ツアー演出のループオブジェクト
      /// <summary>
      /// Zero-based form of the one-based elements value from tour data.
      /// </summary>
      private int _fixElementIdx;   // ゲーム内元素を取得
      #endregion メンバー変数

      #region メソッド

      public InGameEventTour() {
      }

      public override void init() {
        base.init();
      }

      /// <summary>更新</summary>
      public override void update() {
        base.update();
        // The point animation is advanced only while the step is kPlay.
        if (_step == InGameConst.Step.kPlay) {
          _pointClass.playAnimation();
        }
      }

      /// <summary>初期化</summary>
      protected override void SetPrepare() {
        base.SetPrepare();
        // ポイント表示追加-----------------------
        var pt = NGUITools.AddChild(_anchorLeftTop, Resources.Load<GameObject>("Data/UI/InGame/InGame_Event_TourPt"));
        // Named so afterInit can find this object under _anchorLeftTop by _kPtName.
        pt.name = _kPtName;
      }

      /// <summary>update前の初期化
      /// InGameMainのskinSetの最後に入る予定
      /// </summary>
      protected override void afterInit() {
        // Depends on SetPrepare having added the point object, which is found by name below.
        base.afterInit();
        var tourInGameData    = EventRapData.tourInGameData;
        var elementIdx        = tourInGameData.elements;
        // elements is one-based: 1 picks "R", 2 "Y" and 3 "B"; any other value makes the array
        // index below throw.
        _fixElementIdx        = elementIdx - 1;

        // アイコン表示-----------------------------
        _pointClass = new InGameInheritance.InGameEventPointClass();
        var pointObject = _anchorLeftTop.getChild(_kPtName);
        pointObject.getChildComp<UISprite>("Ctrl_TypeIcon/Type_Icon").spriteName = "CardIcon_Type_" + elementIdx.padInt2Str(1);
        _pointClass.init(pointObject, pointObject.getChildComp<Animator>("Num_EventPt/Ctrl_Pt"), _kNum);
        // Every tap adds the same base count, whatever the tap position.
        _pointClass.baseCount = EventRapData.tourInfoData.type_tap_bonus_value;   // 押した場所区別なし

        // アニメーション リストへ一気に追加
        _gameInterface.animationAddList(pointObject);

        //--------------------------------------------------------------------------
        // エフェクトの取得
        var element = new [] { "R", "Y", "B" };
        // The effect prefab is picked by the element letter, e.g. R loads InGame_TouchEf01R_Tour.
        var effect1 = Resources.Load<GameObject>("Data/Effect/InGame/InGame_TouchEf01" + element[_fixElementIdx] + "_Tour");
        var loop    = Resources.Load<GameObject>("Data/Effect/InGame/InGame_TouchLoopEF" + element[_fixElementIdx] + "_Tour");
        // Deactivates the loaded prefab itself, so each copy made by AddChild below starts
        // inactive.
        loop.SetActive(false); // 有効にしたらアニメーションが立っちゃってたので

        // エフェクト用オブジェクト配列
        _objectTourEffect     = new ObjectEventTourEffect[_kNum];
        _objectTourLoopEffect = new GameObject[_kNum];

        // Places one tap effect and one loop copy under each of the anchors Link_TapEff01 to
        // Link_TapEff04.
        for (int i=0; i<_kNum; ++i) {
          var child = _anchorEffect.getChild("Link_TapEff" + (i+1).padInt2Str(2));
          _objectTourEffect[i]     = new ObjectEventTourEffect(effect1, child, element[_fixElementIdx]);
          _objectTourLoopEffect[i] = NGUITools.AddChild(child, loop);
        }

        //--------------------------------------------------------------------------
        // タフネスゲージ
        _toughnessGauge.magnification = Util.manualCeil(EventRapData.tourInGameData.damageRate / 100);
        // The toughness gauge shows the tour's current HP against its maximum, and
        // RapData.toughness is set to the maximum.
        _toughnessGauge.ResetDispHp(
          EventRapData.tourInGameData.hpMax,
          EventRapData.tourInGameData.hpCurrent);
        RapData.toughness = EventRapData.tourInGameData.hpMax;

        //--------------------------------------------------------------------------
        SetBoostObject();
      }
      #endregion メソッド
    }// InGameEventTour
  }// InGameMain
}
