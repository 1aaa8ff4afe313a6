/*
 * Turns touch and mouse input into timing judgements for objects moving down several lanes, and
 * supplies icon and input variants for the timing-adjust and tutorial modes plus setup for
 * circular hold trails. MoveObjectInput.create caches the lane and pause-button rectangles and
 * scales the judgement windows by the main object's _stime. Each frame, update hit-tests every
 * touch and passes the lane to InputJudge, which grades the gap between _stime and the object's
 * progress and hands the grade to setResult, which updates combo, score, toughness and skill state
 * on the shared InGameInheritance. The _fingerPosition array ties a held finger to the lane it
 * pressed, so that finger's release reaches the same lane. The subclasses add explicit interface
 * implementations that forward to inherited members, and MoveObjectCircleTrail pairs long-object
 * start and end times and clones one trail template per slot.
 */
using UnityEngine;
using Scenes;
using Scenes.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Scenes.InGame
{
    public partial class InGameMain
    {
        private partial class InGameInheritance
        {
            //---------------------------------------------------------------
            // タイミング調整用ディフォルト値の継承
            protected partial class MoveObjectIconManageTimingAdjust : InGameInheritance.MoveObjectIconManage, InGameInheritance.IMoveObjectIconManage
            {
                //--------------------------------------------------

                protected override Vector3 GetDefaultChrVector()
                {
                    // The base vector is fetched and then has every component replaced, so this
                    // override always yields (0.6, 0.6, 0) whatever the base class returns.
                    Vector3 vector = base.GetDefaultChrVector();
                    vector.Set(0.6f, 0.6f, 0.0f);
                    return vector;
                }

                protected override void SetImageData()
                {
                    // The tap icon prefab is loaded only to reach the atlas texture behind its
                    // "TapIcon" sprite; the prefab reference is dropped right after.
                    GameObject icon = ResourceManager.load<GameObject>("Data/UI/TimingAdjust/TimingAdjust_Tap");
                    Texture2D texture = (Texture2D)icon.getChildComp<UISprite>("TapIcon").atlas.texture;
                    icon = null;

                    Texture2D tex = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
                    tex = texture;
                    // Only slot 0 of the image list is filled here: one sprite cut from a fixed
                    // region of the atlas with a centred pivot, and an element value of 2.
                    _imageList[0] = new InGameInheritance.MoveObjectIconManage.MoveObjectIconImageData();
                    InGameInheritance.MoveObjectIconManage.MoveObjectIconImageData data_ = _imageList[0];
                    data_.character = Sprite.Create(tex, new Rect(0, 301, 144, 145), new Vector2(0.5f, 0.5f));
                    data_.element = 2;
                }

                protected override void FrameSet(InGameInheritance.MoveObjectDataClass data_, InGameInheritance.MoveObjectIconManage.MoveObjectIconData tmp_, InGameInheritance.MoveObjectIconManage.MoveObjectIconImageData image_)
                {
                    // Frame and effect children are hidden, so the icon shows only its character
                    // sprite in timing-adjust mode.
                    tmp_.frame.gameObject.SetActive(false);
                    tmp_.effect.gameObject.SetActive(false);
                    // The stored element is one less than the image's value; with the 2 set in
                    // SetImageData the icon ends up with element 1.
                    tmp_.element        = image_.element - 1;
                    // The kiss index and event-effect flag are reset so no state from an earlier
                    // use of this pooled icon data carries over.
                    tmp_.kissIndex      = 0;
                    tmp_.eventEffect    = false;
                }

                /// <summary>
                /// The explicit interface members below only forward to the inherited
                /// MoveObjectIconManage members, so calls through IMoveObjectIconManage run exactly
                /// the base behaviour plus the overrides above.
                /// </summary>
                void InGameInheritance.IMoveObjectIconManage.create(InGameMain.InGameInheritance main_) { this.create(main_); }

                void InGameInheritance.IMoveObjectIconManage.init() { this.init(); }

                void InGameInheritance.IMoveObjectIconManage.resetSame() { this.resetSame(); }

                InGameInheritance.MoveObjectIconManage.MoveObjectIconData InGameInheritance.IMoveObjectIconManage.get(InGameInheritance.MoveObjectDataClass data_) { return this.get(data_); }

                InGameInheritance.MoveObjectIconManage.MoveObjectIconData InGameInheritance.IMoveObjectIconManage.get(int idx_) { return this.get(idx_); }

                System.Action<int, InGameMain.InGameInheritance.MoveObjectIconManage.MoveObjectIconImageData> InGameInheritance.IMoveObjectIconManage.eventAct { get { return this.eventAct; } set { this.eventAct = value; } }
            }
            // タイミング調整用ディフォルト値の継承
            //---------------------------------------------------------------
            // チュートリアル用継承
            protected class MoveObjectIconManageTutorial : InGameInheritance.MoveObjectIconManage, InGameInheritance.IMoveObjectIconManage
            {
                //--------------------------------------------------

                protected override Vector3 GetDefaultChrVector()
                {
                    // Same fixed (0.6, 0.6, 0) character scale as the timing-adjust icons; the
                    // base value's components are all overwritten.
                    Vector3 vector = base.GetDefaultChrVector();
                    vector.Set(0.6f, 0.6f, 0.0f);
                    return vector;
                }

                protected override void SetTexture(ref Texture2D texture_)
                {
                    // The texture passed by reference is replaced with the main texture of the
                    // "Base" UITexture in the tutorial tap-icon prefab, so the caller builds its
                    // sprites from that image instead.
                    GameObject icon = ResourceManager.load<GameObject>("Data/UI/Tutorial/Render_TapIcon");
                    texture_ = (Texture2D)icon.getChildComp<UITexture>("Base").mainTexture;
                    icon = null;
                }

                protected override void ReplaceTexture(ref Dictionary<string, Sprite> splist_)
                {
                    // The icon texture for one fixed card id is loaded from its asset bundle,
                    // using the same file name both to load the bundle and to name the asset
                    // inside it.
                    Texture2D render = ResourceManager.load2(DataManager.cardIdToIconFileName(55)).LoadAsset(DataManager.cardIdToIconFileName(55), typeof(Texture2D)) as Texture2D;
                    // Only the "Chr01" entry of the caller's sprite dictionary is replaced, with a
                    // 128 by 128 sprite from the loaded texture's origin and a centred pivot;
                    // other entries stay as built by the base class.
                    splist_["Chr01"] = Sprite.Create(render, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
                    render           = null;
                }
                //==========================================================================
                // イベント用インターフェースの実装
                void InGameInheritance.IMoveObjectIconManage.create(InGameMain.InGameInheritance main_) { this.create(main_); }

                /// <summary>
                /// Forwarding members so the tutorial icon manager can be driven through
                /// IMoveObjectIconManage like the other variants.
                /// </summary>
                void InGameInheritance.IMoveObjectIconManage.init() { this.init(); }

                void InGameInheritance.IMoveObjectIconManage.resetSame() { this.resetSame(); }

                InGameInheritance.MoveObjectIconManage.MoveObjectIconData InGameInheritance.IMoveObjectIconManage.get(InGameInheritance.MoveObjectDataClass data_) { return this.get(data_); }

                InGameInheritance.MoveObjectIconManage.MoveObjectIconData InGameInheritance.IMoveObjectIconManage.get(int idx_) { return this.get(idx_); }

                System.Action<int, InGameMain.InGameInheritance.MoveObjectIconManage.MoveObjectIconImageData> InGameInheritance.IMoveObjectIconManage.eventAct { get { return this.eventAct; } set { this.eventAct = value; } }
            }
            //----------------------------------------------
            // 入力判定クラス
            protected class MoveObjectInput
            {
                //--------------------------------------------------

                protected class ObjectVector
                {
                    //--------------------------------------------------

                    public ObjectVector(BoxCollider2D collider_)
                    {
                        // The rectangle is built from the collider object's localPosition and
                        // localScale, so it lies in that object's parent space; callers must
                        // convert touch points into the same space before comparing.
                        var pos    = collider_.transform.gameObject.transform.localPosition;
                        var scale  = collider_.transform.gameObject.transform.localScale;
                        float x, y;
                        // Half the collider size times the scale gives the half-extent; for a size
                        // of 200 with scale 0.5 that is 50 on each side of the centre.
                        x    = collider_.size.x / 2 * scale.x;
                        y    = collider_.size.y / 2 * scale.y;

                        // start is the top-left corner (y above the centre) and end the
                        // bottom-right, which is why every hit test checks start.y >= y >= end.y.
                        this.start   = new Vector2(pos.x - x, pos.y + y);
                        this.end     = new Vector2(pos.x + x, pos.y - y);
                        // The collider is switched off once its bounds are captured; hits are then
                        // decided only by comparing against these stored corners.
                        collider_.enabled = false;
                    }

                    public Vector2 start { get; private set; }
                    public Vector2 end { get; private set; }
                }
                //----------------------------------------------

                protected InGameInheritance         _main;
                /// <summary>
                /// One entry per lane holding the fingerId that is holding that lane, or -1 when no
                /// finger is bound to it.
                /// </summary>
                private int[]                       _fingerPosition;
                private TouchPhase[]                _listPhase;
                protected Transform                 _parentTrans;
                /// <summary>
                /// One stored rectangle per lane, in the tap-area object's local space.
                /// </summary>
                protected ObjectVector[]        _areaVector;
                protected Transform                 _btnTrans;
                /// <summary>
                /// The pause button's rectangle, compared in the space of _btnTrans, the parent of
                /// the button collider.
                /// </summary>
                protected ObjectVector          _btnVector;
                //--------------------------------------------------

                private float                       _jugdeRange         = 0.5f;
                /// <summary>
                /// These window values start as fractions and are replaced in create by fraction
                /// times _stime / 2; they must be ordered widest to narrowest because InputJudge
                /// tests Perfect first and Bad last.
                /// </summary>
                private float                       _jugdeRangeBad      = 0.45f;
                private float                       _jugdeRangeGood     = 0.32f;
                private float                       _jugdeRangeGreat    = 0.2f;
                private float                       _jugdeRangePerfect  = 0.07f;

                //--------------------------------------------------

                public void create(InGameInheritance main_)
                {
                    // create must run before update, continued, auto or the timing-adjust and
                    // tutorial helpers, since all of them read _main, the finger array or the
                    // cached rectangles set here.
                    _main           = main_;
                    _listPhase      = new TouchPhase[InGameConst.FINGER_MAX];
                    _fingerPosition = new int[InGameConst.FINGER_MAX];
                    // Every lane starts with no finger bound to it.
                    this.resetFinger();

                    _areaVector     = new ObjectVector[InGameConst.FINGER_MAX];
                    GameObject tapArea = _main._anchorCenter.getChild("InGame_TapArea/InGame_TapArea");
                    _parentTrans    = tapArea.transform;
                    int i;
                    for(i = 0; i < InGameConst.FINGER_MAX; ++i)
                    {
                        // The lane colliders are looked up by a two-digit padded number starting
                        // at 1, so lane 0 uses the same "TapArea01" child that the timing-adjust
                        // setup also reads.
                        _areaVector[i] = new ObjectVector(tapArea.getChildComp<BoxCollider2D>("TapArea" + Util.padInt2Str(i + 1, 2)));
                    }

                    // The pause button is disabled here as well as inside ObjectVector, so only
                    // this class's rectangle test can react to presses on it.
                    BoxCollider2D btn = _main._anchorRightTop.getChildComp<BoxCollider2D>("InGame_PauseBtn/Btn_Pause2D");
                    btn.enabled = false;
                    _btnVector      = new ObjectVector(btn);
                    _btnTrans       = btn.transform.parent.transform;

                    // The current field values are copied into an array and each is written back
                    // scaled, so the order of the array and of the switch cases must match.
                    float[] array = { _jugdeRange, _jugdeRangeBad, _jugdeRangeGood, _jugdeRangeGreat, _jugdeRangePerfect };
                    for(i = 0; i < array.Length; i++)
                    {
                        // With _stime 1.0 the windows become 0.25 overall, 0.225 Bad, 0.16 Good,
                        // 0.1 Great and 0.035 Perfect; a second create on the same instance would
                        // scale the already scaled values again.
                        float value = _main._stime / 2f * array[i];
                        switch(i)
                        {
                            case 0: _jugdeRange        = value; break;
                            case 1: _jugdeRangeBad     = value; break;
                            case 2: _jugdeRangeGood    = value; break;
                            case 3: _jugdeRangeGreat   = value; break;
                            case 4: _jugdeRangePerfect = value; break;
                        }
                    }
                }

                public void update()
                {
                    // A mouse press is treated as a single touch so the same path works in the
                    // editor; with no touches and no fresh mouse press the block is skipped.
                    if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                    {
                        int num       = 0;
                        int get       = 0;
                        bool end      = false;
                        TouchPhase phase;
                        int fingerId;
                        int areaIdx;
                        Vector3 worldVec;
                        Vector3 localVec;
                        
                        // The number of inputs handled is one for a mouse press, otherwise the
                        // touch count capped at FINGER_MAX, so extra fingers beyond the lane count
                        // are ignored.
                        num = ((Input.touchCount <= 0)? 1: (Input.touchCount <= InGameConst.FINGER_MAX)? Input.touchCount: InGameConst.FINGER_MAX);
                        
                        for(int i = 0; i < num; ++i)
                        {
                            // A mouse press always counts as Began, since only GetMouseButtonDown
                            // is checked.
                            phase    = (Input.touchCount > 0)? Input.GetTouch(i).phase: TouchPhase.Began;
                            
                            // Stationary and Moved touches are skipped; only Began, Ended and
                            // Canceled reach the judging code.
                            end      = (phase == TouchPhase.Stationary || phase == TouchPhase.Moved);
                            if(!end)
                            {
                                // プレイしてみて感じたが、Endでも判定してほしいのでやはりその場の処理を維持する
                                // Endの処理なしはコード上いじりづらく
                                // まちがえてスワイプの処理をしたときにPushされたままになることがあり、
                                // =しょうがないのでEndの処理は考えないことに
                                fingerId     = -1;
                                // For a mouse press fingerId stays -1, which GetInputPosition
                                // never matches because it skips unbound -1 entries.
                                if(Input.touchCount > 0)
                                {
                                    fingerId     = Input.GetTouch(i).fingerId;// ID順で固定されてるっぽい
                                }

                                // A finger already bound to a lane is judged on that lane even if
                                // it has moved outside it, so a release after a hold lands where
                                // the hold started.
                                if((get = this.GetInputPosition(fingerId)) != -1)
                                {
                                    this.InputJudge(get, fingerId, phase);
                                    continue;
                                }

                                // The screen point is converted once; worldVec is kept so the
                                // pause button test can reuse it in another space.
                                localVec = this.GetLocalVector(i, out worldVec);
                                
                                areaIdx   = -1;
                                for(int j = 0; j < _areaVector.Length; j++)
                                {
                                    // The first lane whose rectangle contains the point wins; if
                                    // rectangles overlapped, the lower index would be chosen.
                                    if(_areaVector[j].start.x <= localVec.x && localVec.x <= _areaVector[j].end.x
                                    && _areaVector[j].start.y >= localVec.y && localVec.y >= _areaVector[j].end.y) 
                                    {
                                        areaIdx   = j;
                                        break;
                                    }
                                }

                                if(areaIdx != -1)
                                {
                                    this.InputJudge(areaIdx, fingerId, phase);
                                    continue;
                                }

                                // The same world point is moved into the button's parent space
                                // because _btnVector was measured there.
                                localVec = _btnTrans.InverseTransformPoint(worldVec); // 面倒なので共通に
                                if(_btnVector.start.x <= localVec.x && localVec.x <= _btnVector.end.x
                                && _btnVector.start.y >= localVec.y && localVec.y >= _btnVector.end.y)
                                {
                                    // Only a fresh press pauses; Ended or Canceled over the button
                                    // do nothing.
                                    if(phase == TouchPhase.Began)
                                    {
                                        // The step is switched to kPause before inGamePause is
                                        // called, so the main loop already sees the paused step
                                        // when that call returns.
                                        _main._step = InGameConst.Step.kPause;
                                        _main.inGamePause();
                                    }
                                }
                            }
                        }
                    }

                    // With no touches every lane binding is cleared; a mouse-only session
                    // therefore clears them on every frame.
                    if(Input.touchCount < 1)
                    {
                        this.resetFinger();
                    }
                }

                /// <summary>
                /// Applies one judgement to the shared game state; virtual so the tutorial subclass
                /// can expose the object being judged while this runs.
                /// </summary>
                public virtual void setResult(InGameInheritance.MoveObjectDataClass data_, InGameConst.Judge ret_)
                {
                    // The grade is 0 for Miss up to 4 for Perfect, and is shown at the object's
                    // lane.
                    int grade  = this.ConvertToInt(ret_);
                    _main.SetGradeObject(data_.position, grade);
                    _main._comboData.set(ret_);
                    switch(ret_)
                    {
                        case InGameConst.Judge.kPerfect:
                            // Perfect always adds to both the perfect and combo counters; Great
                            // adds to combo only when the maniac perfect-only mode is off, and
                            // other grades add to neither.
                            _main._gskm.countPerfect += 1;
                            _main._gskm.countCombo   += 1;
                            break;
                        case InGameConst.Judge.kGreat:
                            if(!_main._maniac.isTypePerfect)
                            {   
                                _main._gskm.countCombo += 1;
                            }
                            break;
                    }

                    // plus is set from the skill bonus for this judgement immediately before
                    // countUp is called.
                    _main._scoreGauge.plus  = _main._skm.getScoreUp(ret_);
                    // コンボ込スコア(kTypeMusicLevelUpなし)
                    _main._scoreGauge.countUp(ret_, data_, _main._comboData.comboRevise, _main._comboData.count);
                    // 強さゲージ減少
                    _main._toughnessGauge.countDown(ret_);
                    // 条件スキル（強さゲージアップ）
                    _main._skm.counter(ret_);
                    // Condition skills are counted first and ignition is checked afterwards, so a
                    // skill triggered by this very judgement can already affect the toughness
                    // increase that follows.
                    _main._gskm.IgnitionConditionTotal();
                    // 強さゲージ増加
                    _main._toughnessGauge.countUp(_main._gskm.skillToughnessAgain(global::Common.RapData.InGameRapData.toughness));

                    // The kiss index is only taken from Perfect judgements that carry detail data.
                    if(ret_ == InGameConst.Judge.kPerfect && data_.data != null)
                    {
                        _main._kissIndex = data_.data.kissIndex;
                    }

                    // Objects of type 1 are left in their lane here; continued and the lane's wait
                    // handling remove them, while every other type is deleted as soon as it is
                    // judged.
                    if(data_.type != 1)
                    {
                        _main._moveObjectComprehension[data_.position].delete(data_, false);
                    }
                }

                /// <summary>
                /// Resolves every object still pending in every lane, judging unpushed ones as
                /// Perfect, and then unbinds every finger.
                /// </summary>
                public void continued()
                {
                    InGameInheritance.MoveObjectDataClass data = null;
                    InGameInheritance.IMoveObjectComprehension comprehension;
                    for(int i = 0; i < InGameConst.FINGER_MAX; ++i)
                    {
                        comprehension            = _main._moveObjectComprehension[i];
                        // The argument true asks for objects including pushed ones, unlike
                        // InputJudge, which passes false.
                        while((data    = comprehension.getWithOutDelete(true)) != null)
                        {
                            if(!data.push)
                            {
                                // setResult does not set push, so the checks below still see the
                                // object as unpushed after it has been scored.
                                setResult(data, InGameConst.Judge.kPerfect);
                            }

                            if(data.type == 1)
                            {
                                if(!data.push) // Long + Push
                                {
                                    data.push = true;
                                    // A type 1 object whose progress has not reached _stime is
                                    // either deleted outright when it has a trail index or parked
                                    // as the lane's waitData; one that has passed _stime goes
                                    // through deleteForTypeWait.
                                    if(data.progress < _main._stime)
                                    {
                                        if(data.data.trailIdx > -1)
                                        {// typeWaitを呼ぶかdeleteを呼ぶか
                                            comprehension.delete(data, false);
                                        }
                                        else
                                        {
                                            comprehension.waitData = data;
                                        }
                                    }
                                    else
                                    {
                                        comprehension.deleteForTypeWait();
                                    }
                                }
                                else
                                {// typeWait
                                    // An object that was already pushed is treated as an ongoing
                                    // hold and cleared through deleteForTypeWait without another
                                    // score.
                                    comprehension.deleteForTypeWait();
                                }
                            }
                        }
                        // After a lane is cleared its finger binding is reset, so a finger still
                        // held on the screen starts fresh.
                        _fingerPosition[i] = -1;
                    }
                    data = null;
                    comprehension   = null;
                }

                /// <summary>
                /// Judges a lane as if fingerId 0 pressed it; for a Wait object this binds lane
                /// index_ to fingerId 0, so a real first finger would later be routed to that lane.
                /// </summary>
                public void auto(int index_, TouchPhase phase_)
                {
                    this.InputJudge(index_, 0, phase_);
                }
                //--------------------------------------------------

                protected Vector3 GetLocalVector(int idx_, out Vector3 vec_)
                {
                    // The mouse position is used whenever there are no touches; otherwise touch
                    // idx_ is read, so idx_ must be below Input.touchCount.
                    vec_             = ( Input.touchCount <= 0 )? Input.mousePosition: (Vector3)Input.GetTouch(idx_).position;
                    vec_             = Camera.main.ScreenToWorldPoint(vec_);
                    // The returned point is in the tap-area space that the lane rectangles were
                    // measured in, while vec_ keeps the world point for other spaces.
                    return _parentTrans.InverseTransformPoint(vec_);
                }

                public void resetFinger()
                {
                    for(int i = 0; i < InGameConst.FINGER_MAX; ++i)
                    {
                        _fingerPosition[i]  = -1;
                    }
                }

                //--------------------------------------------------

                private int GetInputPosition(int fidx_)
                {
                    // Returns the lane bound to fidx_, or -1 when no lane holds it; a fidx_ of -1
                    // never matches because unbound entries are skipped.
                    int ret = -1;
                    for(int i = 0; i < InGameConst.FINGER_MAX; ++i)
                    {
                        if(_fingerPosition[i] != -1 && _fingerPosition[i] == fidx_)
                        {
                            ret     = i;
                            break;
                        }
                    }
                    return ret;
                }

                private void InputJudge(int index_, int fidx_, TouchPhase phase_)
                {
                    // While the lane's wait object is being held, every phase except Ended is
                    // ignored, so a second press cannot judge the next object during a hold.
                    if(_main._moveObjectComprehension[index_].waitData != null && _main._moveObjectComprehension[index_].waitData.push && phase_ != TouchPhase.Ended)
                    {
                        // TypeBothを入力中です
                        return;
                    }

                    // ValidateDataの取得（Push済みは取得しない）
                    InGameInheritance.MoveObjectDataClass data = _main._moveObjectComprehension[index_].getWithOutDelete(false);
                    // No judgeable object in the lane means the input is dropped without sound or
                    // score.
                    if(data == null)
                    {
                        return;
                    }

                    // TouchPhaseの確認
                    switch(data.type)
                    {
                        case (int)InGameConst.Type.kPush:
                        case (int)InGameConst.Type.kWait:
                            // Push and Wait objects react only to a press; End objects react only
                            // to a release, and any other type is never judged here.
                            if(phase_ != TouchPhase.Began)
                            {
                                return;
                            }
                            break;
                        case (int)InGameConst.Type.kEnd:
                            if(phase_ != TouchPhase.Ended)
                            {
                                return;
                            }
                            // A release on an End object frees the lane's finger binding before
                            // the timing is graded.
                            _fingerPosition[index_]  = -1;
                            break;
                        default:
                            return;
                    }

                    InGameConst.Judge judge;

                    // delta is how far the object's progress is from _stime; with _stime 1.0 and
                    // progress 0.95 the delta is 0.05.
                    float delta = _main._stime - (float)data.progress;
                    
                    // For Push and Wait, inputs with delta at or beyond the outer window are
                    // ignored; End objects skip this check so a release is always graded.
                    if(data.type != (int)InGameConst.Type.kEnd && delta >= _jugdeRange)
                    {
                        return;
                    }
                    // Windows are tested from narrowest to widest; with the windows from create
                    // and delta 0.05, Perfect (0.035) fails and Great (0.1) matches.
                    if(delta < _jugdeRangePerfect && delta > _jugdeRangePerfect * -1.0F)
                    {
                        judge   = InGameConst.Judge.kPerfect;
                    }
                    else if(delta < _jugdeRangeGreat && delta > _jugdeRangeGreat * -1.0F)
                    {
                        // Great and Good can be raised by a range-up skill; Perfect, Bad and Miss
                        // are not passed through it.
                        judge   = _main._skm.getRangeUp(InGameConst.Judge.kGreat);
                    }
                    else if(delta < _jugdeRangeGood && delta > _jugdeRangeGood * -1.0F)
                    {
                        judge   = _main._skm.getRangeUp(InGameConst.Judge.kGood);
                    }
                    else if(delta < _jugdeRangeBad)
                    {
                        judge   = InGameConst.Judge.kBad;
                    }
                    else
                    {
                        // Miss is reached only when delta is at least the Bad window; for Push and
                        // Wait that is the band between Bad and the outer window, for End any
                        // larger delta.
                        judge   = InGameConst.Judge.kMiss;
                    }

                    // A global skill gets the last word on the grade before it is used for
                    // effects, sound and score.
                    judge     = _main._gskm.skillJudgeChange(judge);

                    // Marking the object pushed makes getWithOutDelete(false) skip it on later
                    // inputs.
                    data.push = true;
                    //--
                    if(data.type != (int)InGameConst.Type.kWait)
                    {
                        if(data.data != null)
                        {
                            _main.SetEventEffect(data.position, data.data.element, data.data.eventEffect, data.data.boostPoint);
                        }
                    }
                    else
                    {
                        // A Wait object binds the finger to this lane and becomes the lane's
                        // waitData, which is what blocks other inputs at the top of this method
                        // until a release arrives.
                        _fingerPosition[index_]  = fidx_;
                        _main._moveObjectComprehension[data.position].waitData = data;
                        _main.SetEventEffectLoop(data.position, data.data.element, data.data.eventEffect, data.data.boostPoint, true);
                    }
                    // Tap sounds play only when the option value is 0; the grade and score are
                    // applied either way.
                    if(DataManager.optionData.liveIconTapSetting == 0)
                    {
                        switch(judge)
                        {
                            case InGameConst.Judge.kPerfect:
                            case InGameConst.Judge.kGreat:
                                // In perfect-only mode a Great uses the same sound as Good and
                                // Bad, matching setResult not counting it toward the combo.
                                if(_main._maniac.isTypePerfect && judge == InGameConst.Judge.kGreat)
                                {
                                    _main._seAtom.Play("2");
                                }
                                else
                                {
                                    _main._seAtom.Play("1");
                                }
                                break;
                            case InGameConst.Judge.kGood:
                            case InGameConst.Judge.kBad:
                                _main._seAtom.Play("2");
                                break;
                            case InGameConst.Judge.kMiss:
                                _main._seAtom.Play("3");
                                break;
                        }
                    }
                    //--
                    setResult(data, judge);
                    
                    // The lane's score display is incremented after setResult, so it reads the
                    // score gauge after this judgement's countUp.
                    _main._scorePointList[data.position].increment(_main._scoreGauge.getScore);
                }

                //--------------------------------------------------

                private int ConvertToInt(InGameConst.Judge val_)
                {
                    // Maps Miss to 0 through Perfect to 4; any other value yields 0.
                    int ret = 0;
                    #region Write
                    switch(val_)
                    {
                        case InGameConst.Judge.kMiss:     ret = 0; break;
                        case InGameConst.Judge.kBad:      ret = 1; break;
                        case InGameConst.Judge.kGood:     ret = 2; break;
                        case InGameConst.Judge.kGreat:    ret = 3; break;
                        case InGameConst.Judge.kPerfect:  ret = 4; break;
                    }
                    #endregion
                    return ret;
                }
            }

            //---------------------------------------------------------------
            // ディフォルトの入力判定クラス
            protected class MoveObjectInputDefault : InGameInheritance.MoveObjectInput, InGameInheritance.IMoveObjectInput
            {
                //==========================================================================
                // イベント用インターフェースの実装
                void InGameInheritance.IMoveObjectInput.create(InGameMain.InGameInheritance main_) { this.create(main_); }

                /// <summary>
                /// The default input class adds nothing of its own; these members only expose the
                /// base methods through IMoveObjectInput.
                /// </summary>
                void InGameInheritance.IMoveObjectInput.update(){ this.update(); }

                void InGameInheritance.IMoveObjectInput.continued() { this.continued(); }

                void InGameInheritance.IMoveObjectInput.resetFinger() { this.resetFinger(); }

                void InGameInheritance.IMoveObjectInput.auto(int index_, TouchPhase phase_) { this.auto(index_, phase_); }
            }
            //---------------------------------------------------------------
            // タイミング調整用入力判定処理
            protected class MoveObjectInputTimingAdjust : InGameInheritance.MoveObjectInput, InGameInheritance.IMoveObjectInput
            {
                //--------------------------

                private const int _kTouchMax = 4;
                /// <summary>
                /// One hit effect per allowed tap in a timing-adjust round, shown in order as taps
                /// land.
                /// </summary>
                private GameObject[] _aryEffect;
                private InGameInheritance.MoveObjectInput.ObjectVector _touchArea;
                private Transform _touchTrans;

                //==========================================================================
                // タイミング調整用入力関数
                //--------------------------

                public int idx { get; private set; }

                /// <summary>
                /// Needs create to have run first because it parents the effect holder under
                /// _main._anchorEffect.
                /// </summary>
                public void adjustCreate(GameObject touchArea_)
                {
                    //--
                    var obj = new GameObject();
                    obj.transform.parent = _main._anchorEffect.transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    // The holder sits at a fixed local offset under the effect anchor, and every
                    // effect instance is added as its child, so they share that position.
                    obj.transform.localPosition = new Vector3(0, -220, 0);

                    //--
                    _aryEffect        = new GameObject[_kTouchMax];
                    GameObject effect = ResourceManager.load<GameObject>("Data/Effect/InGame/InGame_TouchEf01R");
                    for(int i = 0; i < _kTouchMax; ++i)
                    {
                        _aryEffect[i] = NGUITools.AddChild(obj, effect);
                    }
                    // All effects start hidden; adjustUpdate shows them one by one.
                    this.active(false);

                    //--
                    _touchArea  = new InGameInheritance.MoveObjectInput.ObjectVector(touchArea_.getChildComp<BoxCollider2D>("TapArea01")); 
                    _touchTrans = touchArea_.transform;
                    idx         = 0;
                }

                /// <summary>
                /// Reports a generic screen tap: true on a fresh mouse press with no touches, or,
                /// with touches, only when the first touch is ending.
                /// </summary>
                public bool adjustScreenClick()
                {
                    bool ret = false;
                    if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                    {
                        ret = true;
                        if(Input.touchCount > 0)
                        {
                            ret = Input.GetTouch(0).phase == TouchPhase.Ended;
                        }
                    }
                    return ret;
                }

                public bool adjustUpdate()
                {
                    bool ret = false;
                    if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                    {
                        TouchPhase phase;
                        // Only the first touch is considered, and a mouse press counts as Began.
                        phase = Input.touchCount <= 0 ? TouchPhase.Began: Input.GetTouch(0).phase;
                        
                        Vector3 vec, bos;
                        
                        if(phase == TouchPhase.Began)
                        {
                            // Only the world point from GetLocalVector is used; the local result
                            // is replaced by a conversion into the touch area's own space.
                            bos     = this.GetLocalVector(0, out vec);
                            bos     = _touchTrans.InverseTransformPoint(vec);
                            if(_touchArea.start.x <= bos.x && bos.x <= _touchArea.end.x
                            && _touchArea.start.y >= bos.y && bos.y >= _touchArea.end.y)
                            {
                                ret         = true;
                                // idx keeps counting past the effect count, so a fifth tap still
                                // returns true but shows no further effect.
                                if(idx < _kTouchMax)
                                {
                                    _aryEffect[idx].SetActive(true);
                                }
                                idx         += 1;
                            }
                        }
                    }

                    return ret;
                }

                /// <summary>
                /// Hides every effect and resets the tap count, ready for the next adjustment
                /// round.
                /// </summary>
                public void adjustEffectDeactive()
                {
                    for(int i = 0; i < _kTouchMax; ++i)
                    {
                        _aryEffect[i].SetActive(false);
                    }
                    idx = 0;
                }

                //--------------------------
                
                private void active(bool active_)
                {
                    for(int i = 0; i < _kTouchMax; ++i)
                    {
                        _aryEffect[i].SetActive(active_);
                    }
                }
                //==========================================================================

                //==========================================================================
                // イベント用インターフェースの実装
                void InGameInheritance.IMoveObjectInput.create(InGameMain.InGameInheritance main_) { this.create(main_); }

                void InGameInheritance.IMoveObjectInput.update() { this.update(); }

                void InGameInheritance.IMoveObjectInput.continued() { this.continued(); }

                void InGameInheritance.IMoveObjectInput.resetFinger() { this.resetFinger(); }

                void InGameInheritance.IMoveObjectInput.auto(int index_, TouchPhase phase_) { this.auto(index_, phase_); }
            }
            //---------------------------------------------------------------
            // チュートリアル用入力判定クラス
            protected class MoveObjectInputTutorial : InGameInheritance.MoveObjectInput, InGameInheritance.IMoveObjectInput
            {

                /// <summary>
                /// Holds the object currently being scored while setResult runs and is null at all
                /// other times.
                /// </summary>
                public InGameInheritance.MoveObjectDataClass current { get; set; }

                //--------------------------------------------------

                public int tutorialUpdate()
                {
                    Vector3 vec, bos;
                    // The result is the lane index of the hit, -1 for the pause button, or -2 when
                    // neither was hit.
                    int ret = -2;// TapArea-1はBtnを押した判定

                    // Touch count is not checked, so with no touches the current mouse position is
                    // tested even without a press.
                    bos  = this.GetLocalVector(0, out vec);

                    #region Taper
                    // Lanes are tested first, so a point inside both a lane and the button reports
                    // the lane.
                    for(int i = 0; i < _areaVector.Length; i++)
                    {
                        if(_areaVector[i].start.x <= bos.x && bos.x <= _areaVector[i].end.x
                        && _areaVector[i].start.y >= bos.y && bos.y >= _areaVector[i].end.y) 
                        {
                            ret   = i;
                            break;
                       }
                    }
                    #endregion
                    if(ret == -2)
                    {
                        #region Pauser
                        // The button test uses the world point moved into the button's parent
                        // space, as in update.
                        bos           = _btnTrans.InverseTransformPoint(vec);
                        if(_btnVector.start.x <= bos.x && bos.x <= _btnVector.end.x
                        && _btnVector.start.y >= bos.y && bos.y >= _btnVector.end.y)
                        {
                            ret       = -1;
                        }
                        #endregion
                    }

                    return ret;
                }

                public override void setResult(InGameInheritance.MoveObjectDataClass data_, InGameConst.Judge ret_)
                {
                    // current is set before the base scoring runs, so anything that reads it
                    // during base.setResult sees this object, and it is cleared again afterwards.
                    current = data_;
                    base.setResult(data_, ret_);

                    current = null;
                }

                //==========================================================================
                // イベント用インターフェースの実装
                void InGameInheritance.IMoveObjectInput.create(InGameMain.InGameInheritance main_) { this.create(main_); }

                void InGameInheritance.IMoveObjectInput.update() { this.update(); }

                void InGameInheritance.IMoveObjectInput.continued() { this.continued(); }

                void InGameInheritance.IMoveObjectInput.resetFinger() { this.resetFinger(); }

                void InGameInheritance.IMoveObjectInput.auto(int index_, TouchPhase phase_) { this.auto(index_, phase_); }
            }
            //---------------------------------------------------------------
            // Circle制限をつける
            protected partial class MoveObjectCircleTrail
            {
                //==========================================================================
                // 定数の定義
                //--------------------------
                public const byte kMoveTypeWait  = 0;
                /// <summary>
                /// These values are public byte constants naming trail move types for code outside
                /// this class.
                /// </summary>
                public const byte kMoveTypeBoth  = 1;
                public const byte kMoveTypeEnd   = 2;
                public const byte kMoveTypeNone  = 3;

                //==========================================================================
                // 変数の定義
                //--------------------------
                private InGameInheritance           _main;
                /// <summary>
                /// Rotation table handed in by setTalbe; the array reference is stored, not a copy.
                /// </summary>
                private Quaternion[]                _quateTable;
                private Queue<MoveObjectCircleTrailData>  _circleQueue;
                /// <summary>
                /// Sized FINGER_MAX + 1, and init fills every slot with one clone of the trail
                /// template.
                /// </summary>
                private MoveObjectCircleObject[]          _circleObject;
                private int                         _idx;
                private Quaternion                  _defaultQua;
                private Queue<int>                  _queWait;
                /// <summary>
                /// Fill amount applied per trail; init multiplies it by each pair's duration.
                /// </summary>
                private float                       _fill;

                //==========================================================================
                // プロパティの定義
                //--------------------------
                public Material material { get; set; }
                
                //==========================================================================
                // 初期化
                //--------------------------
                public MoveObjectCircleTrail(InGameInheritance main_, float fill_)
                {
                    _main           = main_;
                    _fill           = fill_;
                    _idx            = 0;
                    _circleObject   = new MoveObjectCircleObject[InGameConst.FINGER_MAX + 1];
                    // The queue starts with room for FINGER_MAX - 1 entries; a Queue grows beyond
                    // its initial capacity when needed.
                    _queWait        = new Queue<int>(InGameConst.FINGER_MAX - 1);
                }

                /// <summary>
                /// material must be set before this call, because each cloned trail receives a new
                /// Material built from it.
                /// </summary>
                public void init(GameObject trail_, System.Collections.Generic.IEnumerable<InGameInheritance.MoveObjectDataClass> query_, string path_)
                {
                    List<InGameInheritance.MoveObjectDataClass> spanList = query_.ToList();
                    // Push objects are dropped and the rest are sorted by time, so each Wait is
                    // followed by the object that ends it.
                    var numQry  = from re in spanList where (re.type != (int)InGameConst.Type.kPush) orderby(re.times) select re;
                    int cnt         = numQry.Count();
                    if(cnt > 0)
                    {// Long分の判定のみ入れます
                        // Each trail record is built from one Wait and the object after it, hence
                        // the capacity of half the count.
                        _circleQueue    = new Queue<MoveObjectCircleTrailData>(cnt / 2);
                        
                        MoveObjectCircleTrailData tmp = null;
                        double startTimes = 0;
                        
                        // 通常はForEach書かんけど（重いらしいので）
                        // クエリの特性を使いたいし、判定としては毎回呼ばれないので
                        foreach(var re in numQry)
                        {
                            switch(re.type)
                            {
                                case (int)InGameConst.Type.kWait:
                                    tmp         = new MoveObjectCircleTrailData();
                                    // A Wait starts a new record and remembers its start time; the
                                    // record is finished by the next non-Wait object.
                                    startTimes      = re.times;
                                    continue;
                                default:
                                    tmp.diff    = (float)(re.times - startTimes);
                                    // The duration is capped at _stime; with _stime 1.0, a Wait at
                                    // 10.0 ending at 11.6 is stored as 1.0 rather than 1.6.
                                    tmp.diff    = (tmp.diff > _main._stime)? _main._stime: tmp.diff;
                                    tmp.fix     = _fill * tmp.diff;
                                    // stopFill is fix divided by diff, so it equals _fill; with
                                    // _fill 0.5 and diff 0.6, fix is 0.3 and stopFill 0.5.
                                    tmp.stopFill = tmp.fix / tmp.diff;
                                    // The finished record is queued in time order and tmp is
                                    // cleared so the next Wait starts a new one.
                                    _circleQueue.Enqueue(tmp);
                                    tmp         = null;
                                    continue;
                            }
                        }
                    }

                    // The template's rotation is saved before the template is destroyed at the end
                    // of this method.
                    _defaultQua     = trail_.transform.rotation;
                    
                    
                    #region 超手動
                    GameObject owner;
                    
                    owner        = trail_.transform.parent.gameObject;
                    MoveObjectCircleObject circle;
                    for(int i = 0; i < _circleObject.Length; ++i)
                    {
                        _circleObject[i]   = new MoveObjectCircleObject();
                        circle        = _circleObject[i];
                        
                        // Each clone is created from the template and attached under the
                        // template's parent through the main object's AddChildManual.
                        GameObject child       = _main.AddChildManual(owner, Object.Instantiate(trail_) as GameObject, trail_);
                        
                        circle.trans       = child.transform;
                        // path_ names the child that carries the visible mesh; it must exist under
                        // every clone.
                        circle.obj         = child.getChild(path_);
                        circle.mesh        = circle.obj.GetComponent<MeshRenderer>();

                        // End Menuで遷移したときに元に戻らん
                        Material newMat = new Material(material);

                        circle.mesh.material = newMat;
                        circle.material       = circle.mesh.materials[0];
                        
                        // Clones start hidden with their offset at 0 until a trail is shown.
                        circle.obj.SetActive(false);
                        this.SetOffset(circle.material, 0F);
                    }
                    // The template is destroyed once all clones exist; only the clones remain in
                    // the scene.
                    NGUITools.Destroy(trail_);
                    spanList = null;
                    #endregion
                }

                /// <summary>
                /// Stores the rotation table by reference, so later changes to the caller's array
                /// are seen here.
                /// </summary>
                public void setTalbe(Quaternion[] quate_)
                {
                    _quateTable = quate_;
                }
                //==========================================================================
            }
        }
    }
}
