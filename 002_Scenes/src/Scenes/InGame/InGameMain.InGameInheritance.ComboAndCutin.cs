/*
 * Drives several in-game display pieces that share the enclosing InGameInheritance object. A pool
 * of circle-trail objects has its texture offset and rotation moved each frame from move data,
 * according to a per-trail state. ComboManager is told every judgment through set and stepped each
 * frame through update: it tallies judgments, keeps the current and best streak, picks the digit
 * sprite set, shows or hides the combo animation and feeds a face sprite state machine.
 * CutinManager needs main assigned before init, then setAnimationTexture before each cut-in, then
 * repeated playAnimation calls until play goes false. Its character and string parts each hide
 * their object again once their animation ends.
 */
using UnityEngine;
using Scenes.Common;

namespace Scenes.InGame
{
    public partial class InGameMain
    {
        private partial class InGameInheritance
        {
            protected partial class MoveObjectCircleTrail
            {
                /// <summary>
                /// Per-trail state that run reads each frame: type 0 fills with progress, type 1
                /// holds a fixed offset, and type 2 moves the offset back from fix over time.
                /// </summary>
                private class MoveObjectCircleTrailData
                {
                    public MoveObjectCircleTrailData()
                    {
                        type = 0;
                    }

                    /// <summary>
                    /// Rate in type 2: it is multiplied by the progress that has passed since the
                    /// reference point and subtracted from fix.
                    /// </summary>
                    public float stopFill { get; set; }
                    /// <summary>
                    /// Offset held while in type 1, and the starting offset that type 2 counts down
                    /// from.
                    /// </summary>
                    public float fix { get; set; }
                    /// <summary>
                    /// Subtracted from _main._stime to give the progress value at which the type 2
                    /// countdown starts.
                    /// </summary>
                    public float diff { get; set; }
                    public Texture matTex { get; set; }
                    /// <summary>
                    /// Set to 0 by get, to 1 by setStatusBoth and to 2 by setStatusEnd or
                    /// addQueIndex; getTrailStatus reports 3 for an index of -1.
                    /// </summary>
                    public byte type { get; set; }
                }

                /// <summary>
                /// One pooled trail: its GameObject, transform, material and renderer, plus a data
                /// entry that get replaces each time the slot is taken.
                /// </summary>
                private class MoveObjectCircleObject
                {
                    public MoveObjectCircleObject()
                    {

                    }
                    public GameObject obj { get; set; }
                    public Transform trans { get; set; }
                    public Material material { get; set; }
                    public MeshRenderer mesh { get; set; }
                    public MoveObjectCircleTrailData data { get; set; }
                }

                /// <summary>
                /// Searches round-robin from _idx for an inactive object, testing at most Length
                /// slots. If every slot is active, the loop ends with _idx back where it began and
                /// that active slot is taken over. Example with 3 slots, _idx 1, slots 1 and 2
                /// active and slot 0 inactive: slot 1 is tested and _idx moves to 2, slot 2 is
                /// tested and _idx wraps to 0, slot 0 is inactive, so 0 is returned and _idx is
                /// left at 1. elements_ selects the texture from _main._materialTexture.
                /// </summary>
                public int get(int elements_)
                {
                    int num = _circleObject.Length;

                    // num counts the slots still to test, so a pool with no free slot cannot loop
                    // forever.
                    while (num > 0)
                    {
                        if (!_circleObject[_idx].obj.activeSelf)
                        {
                            break;
                        }

                        num--;

                        if (++_idx >= _circleObject.Length)
                        {
                            _idx = 0;
                        }
                    }

                    // The slot is captured before _idx is advanced, so the caller gets the slot
                    // that was just set up.
                    int ret = _idx;

                    MoveObjectCircleObject mobj = _circleObject[_idx];

                    mobj.obj.SetActive(true);
                    // A data entry is taken from _circleQueue and its type reset to 0, so run
                    // starts by filling the trail with progress.
                    mobj.data = _circleQueue.Dequeue();
                    mobj.data.type = 0;
                    // The rotation and offset are reset so a reused slot shows nothing left over
                    // from its last use.
                    mobj.trans.rotation = _defaultQua;
                    mobj.material.mainTexture = _main._materialTexture[elements_];

                    SetOffset(mobj.material, 0.0f);

                    // _idx is advanced past the slot just taken so the next search starts at the
                    // following one.
                    if (++_idx >= _circleObject.Length)
                    {
                        _idx = 0;
                    }

                    return ret;
                }

                /// <summary>
                /// Updates one trail from the move data, picked by data_.data.trailIdx. In type 0
                /// the offset is _fill times progress, so _fill 0.5 and progress 0.4 give 0.2. In
                /// types 1 and 2 it only updates while timeKey is within _main._timeTableLimit;
                /// after that the last offset and rotation stay in place.
                /// </summary>
                public void run(MoveObjectDataClass data_)
                {
                    MoveObjectCircleObject mobj = _circleObject[data_.data.trailIdx];

                    if (mobj.data.type == 0)
                    {
                        SetOffset(mobj.material, _fill * (float)data_.progress);
                    }
                    else
                    {
                        // 表示する時間内であるか

                        if (data_.timeKey <= _main._timeTableLimit)
                        {
                            // Rotation comes from the precomputed _quateTable indexed by timeKey,
                            // which the check above keeps within the time limit.
                            mobj.trans.localRotation = _quateTable[data_.timeKey];

                            if (mobj.data.type == 1)
                            {
                                SetOffset(mobj.material, mobj.data.fix);
                            }
                            else
                            {
                                // Example: fix 0.5, stopFill 0.5, _stime 2, diff 1 and progress
                                // 1.4 give 0.5 - 0.5 * (1.4 - 1) = 0.3, so the offset falls as
                                // progress grows.
                                SetOffset(mobj.material, (mobj.data.fix - (mobj.data.stopFill * ((float)data_.progress - (_main._stime - mobj.data.diff)))));
                            }
                        }
                    }
                }

                /// <summary>
                /// Switches the trail to type 1, so run holds its offset at data.fix.
                /// </summary>
                public void setStatusBoth(int idx_)
                {
                    _circleObject[idx_].data.type = 1;
                }

                /// <summary>
                /// Switches the trail to type 2, so run counts the offset down from data.fix.
                /// </summary>
                public void setStatusEnd(int idx_)
                {
                    _circleObject[idx_].data.type = 2;
                }

                /// <summary>
                /// Queues the index for getQueIndex and at the same time sets the trail to type 2,
                /// the same as setStatusEnd.
                /// </summary>
                public void addQueIndex(int idx_)
                {
                    _queWait.Enqueue(idx_);
                    _circleObject[idx_].data.type = 2;
                }

                /// <summary>
                /// Hands queued indices out in the order they were added, and returns -1 when none
                /// are waiting.
                /// </summary>
                public int getQueIndex()
                {
                    return ((_queWait.Count <= 0) ? -1 : _queWait.Dequeue());
                }

                /// <summary>
                /// Only hides the object; get treats an inactive object as free, so this returns
                /// the slot to the pool.
                /// </summary>
                public void deactive(int idx_)
                {
                    _circleObject[idx_].obj.SetActive(false);
                }


                /// <summary>
                /// An index of -1 (for example what getQueIndex returns when empty) maps to status
                /// 3, which is distinct from the 0 to 2 trail types.
                /// </summary>
                public byte getTrailStatus(int idx_)
                {
                    return ((idx_ == -1) ? ((byte)3) : _circleObject[idx_].data.type);
                }

                /// <summary>
                /// Only the Y offset of _MainTex is driven; X is reset to 0 on every call.
                /// </summary>
                private void SetOffset(Material material_, float y_)
                {
                    Vector2 ofs = Vector2.zero;
                    ofs.y = y_;
                    material_.SetTextureOffset("_MainTex", ofs);
                }
            }

            /// <summary>
            /// Keeps the combo count and judgment tallies, and drives the combo number display and
            /// its in/out animation; set is called once per judgment and update once per frame.
            /// </summary>
            public class ComboManager
            {
                /// <summary>
                /// Number of digit sprites, Num_1 to Num_4, used to show the count.
                /// </summary>
                const int _kLimitDigt = 4;
                /// <summary>
                /// Count at which the number sprites switch to the second set; the same value is
                /// also a band edge in comboRevise.
                /// </summary>
                const int _kLimit = 100;

                const string _kSpriteComboNameNormal = "InGame_Combo";
                const string _kSpriteComboNameNumNormal = "InGame_ComboNum_";
                const string _kSpriteComboNameNext = "InGame_Combo2";
                const string _kSpriteComboNameNumNext = "InGame_ComboNum2_";
                const string _kComboPath = "InGame_Combo/Ctrl_Combo";
                const string _kComboNumPath = "Num_Combo";

                private string _animeOff = "InGame_Combo_Off";
                private string _animeIn = "InGame_Combo_In";
                private string _animeOut = "InGame_Combo_Out";

                bool _start;
                bool _end;
                /// <summary>
                /// Best streak so far; the maxCombo setter only ever raises it.
                /// </summary>
                int _maxCombo = 0;

                FaceChange _face;

                UISprite[] _comboSprite;
                UIGrid _comboGrid;
                UISprite _comboSpriteString;
                /// <summary>
                /// Whether the combo should be shown; update turns this into playing the In or Out
                /// animation.
                /// </summary>
                bool _isDisp;
                bool _isOpen;
                bool _isClose;
                string _spriteNameNum;
                string _spriteNameString;

                /// <summary>
                /// Reset to kNone by every update and set to kClose when a streak breaks, so set
                /// can tell whether a break already happened since the last update.
                /// </summary>
                eDisp _beforeDisp = eDisp.kNone;
                ObjectNumGrid _grid;
                /// <summary>
                /// Digit count that the grid was last laid out for; set compares against it so the
                /// layout is only redone when the count of digits changes.
                /// </summary>
                int _currentDigt;

                private string[] _spriteArray;
                private string[] _spriteArrayNormal;
                private string[] _spriteArrayNext;
                /// <summary>
                /// These flags stop the sprite set being reassigned on every hit; both are cleared
                /// when a streak breaks.
                /// </summary>
                bool _spriteSwitchNormal;
                bool _spriteSwitchNext;
                private int _limit = _kLimit;

                private InGameMain.InGameInheritance _main;

                /// <summary>
                /// Finds the combo animator under the center anchor, disables the animator
                /// component, removes the UIGridAssist on the number node and collects the four
                /// digit sprites. It then shows 0 with the normal sprite set. _main is stored last;
                /// nothing before that line uses it.
                /// </summary>
                public ComboManager(InGameMain.InGameInheritance main_)
                {

                    animator = new InGameMain.InGameInheritance.ObjectAnimator(Util.getChildComp<Animator>(main_._anchorCenter, _kComboPath), Util.AnimationKey.kOff);
                    animator.animator.enabled = false;
                    // With UIGridAssist gone, digit layout in this class is done through
                    // _grid.reposition in set.
                    GameObject.Destroy(Util.getChildComp<PrideRia.UIGridAssist>(animator.animator.gameObject, _kComboNumPath));
                    _comboSpriteString = Util.getChildComp<UISprite>(animator.animator.gameObject, "Combo");
                    _comboSprite = new UISprite[_kLimitDigt];
                    // Child names count from 1 and array slots from 0, so Num_1 goes into slot 0
                    // and Num_4 into slot 3.
                    for (int i = 1, max = _comboSprite.Length; i <= max; ++i)
                    {
                        _comboSprite[i - 1] = Util.getChildComp<UISprite>(animator.animator.gameObject, "Num_Combo/Num_" + i);
                    }

                    _spriteArrayNormal = Util.getStringArrayFromNum(_kSpriteComboNameNumNormal);
                    _spriteArrayNext = Util.getStringArrayFromNum(_kSpriteComboNameNumNext);

                    _comboSpriteString.spriteName = _kSpriteComboNameNormal;

                    _isOpen = false;
                    _isClose = true;

                    _beforeDisp = eDisp.kNone;

                    isJackBreak = true;

                    _grid = new InGameMain.InGameInheritance.ObjectNumGrid(Util.getChild(animator.animator.gameObject, _kComboNumPath), false);
                    _currentDigt = 0;

                    Util.numVisibledPosition(0, _kLimitDigt, ref _spriteArrayNormal, ref _comboSprite);

                    _spriteSwitchNormal = false;
                    _spriteSwitchNext = false;

                    _main = main_;
                }

                /// <summary>
                /// Lower values are ignored: with a best of 30, assigning 12 leaves 30.
                /// </summary>
                public int maxCombo { get { return _maxCombo; } set { if (value > _maxCombo) { _maxCombo = value; }; } }

                public int count { get; set; }

                public int miss { get; set; }
                public int bad { get; set; }
                public int good { get; set; }
                public int great { get; set; }
                public int perfect { get; set; }

                /// <summary>
                /// Counts great and perfect tallies only; these tallies are the raw judgments,
                /// before set converts them under the type-perfect rule.
                /// </summary>
                public int totalCombo { get { return perfect + great; } }

                /// <summary>
                /// Score multiplier that rises in steps with the current streak. For example, a
                /// count of 0 to 49 gives 1.0, 150 gives 1.15 and 800 or more gives 1.35. The 1.0f
                /// and 1.25f literals are exact in float, so widening them to double does not
                /// change them.
                /// </summary>
                public double comboRevise
                {
                    get
                    {
                        double ret = 0;

                        if (count < 50)
                        {
                            ret = 1.0f;
                        }
                        else if (count < _kLimit)
                        {
                            ret = 1.1;
                        }
                        else if (count < 200)
                        {
                            ret = 1.15;
                        }
                        else if (count < 400)
                        {
                            ret = 1.2;
                        }
                        else if (count < 600)
                        {
                            ret = 1.25f;
                        }
                        else if (count < 800)
                        {
                            ret = 1.3;
                        }
                        else
                        {
                            ret = 1.35;
                        }

                        return ret;
                    }
                }

                public InGameMain.InGameInheritance.ObjectAnimator animator { get; set; }
                /// <summary>
                /// When false, set updates the count but leaves the face sprite alone.
                /// </summary>
                public bool isJackBreak { get; set; }

                /// <summary>
                /// Called each frame. While the combo is shown, it starts the In animation unless
                /// In is already the current key. While it is hidden, it starts Out unless the key
                /// is already Out or Off. Once the wanted animation is current, a set onceStart
                /// flag is cleared and the animator is only disabled on a later call, so the
                /// animator gets at least one more frame first.
                /// </summary>
                public void update()
                {
                    // Cleared first so that a break recorded in the previous frame does not block
                    // showing on the next hit.
                    _beforeDisp = eDisp.kNone;

                    if (_isDisp)
                    {
                        if (animator.playKey != Util.AnimationKey.kIn)
                        {
                            animator.playAnimation((int)Util.AnimationKey.kIn);
                        }
                        else if (animator.enabled == true)
                        {
                            if (animator.onceStart == false)
                            {
                                animator.disable();
                            }
                            else
                            {
                                animator.onceStart = false;
                            }
                        }
                    }
                    else
                    {
                        if ((animator.playKey == Util.AnimationKey.kOut) || (animator.playKey == Util.AnimationKey.kOff))
                        {
                            if (animator.onceStart == false)
                            {
                                animator.disable();
                            }
                            else
                            {
                                animator.onceStart = false;
                            }
                        }
                        else
                        {
                            animator.playAnimation((int)Util.AnimationKey.kOut);
                        }
                    }
                }

                /// <summary>
                /// Adds the judgment to its tally first, so the tallies always hold the real
                /// judgment. It then decides whether the streak continues. A miss, bad or good
                /// records the streak into maxCombo and resets the count to 0. Any other value adds
                /// one to the count and updates the digits and the sprite set.
                /// </summary>
                public void set(InGameConst.Judge index_)
                {
                    switch (index_)
                    {
                        case InGameConst.Judge.kMiss:
                            miss++;
                            break;
                        case InGameConst.Judge.kBad:
                            bad++;
                            break;
                        case InGameConst.Judge.kGood:
                            good++;
                            break;
                        case InGameConst.Judge.kGreat:
                            great++;
                            break;
                        case InGameConst.Judge.kPerfect:
                            perfect++;
                            break;
                    }

                    // 完全一致以外がコンボは続くけどタイプ・パーフェクトに於いて完全一致以外がコンボ切れとなる

                    if (_main._maniac.isTypePerfect)
                    {
                        // In type-perfect play every non-perfect judgment is treated as a miss
                        // from here on, including the value passed to setFace below.
                        if (index_ != InGameConst.Judge.kPerfect)
                        {
                            index_ = InGameConst.Judge.kMiss;
                        }
                    }

                    // kGreat, kPerfect and any other value not listed here fall to default and
                    // extend the streak.
                    switch (index_)
                    {
                        case InGameConst.Judge.kMiss:
                        case InGameConst.Judge.kBad:
                        case InGameConst.Judge.kGood:
                            _isDisp = false;
                            // The streak is recorded into maxCombo before count is cleared, so it
                            // cannot be lost.
                            maxCombo = count;
                            count = 0;
                            _beforeDisp = eDisp.kClose;
                            _spriteSwitchNormal = false;
                            _spriteSwitchNext = false;
                            break;
                        default:
                            // If a break already happened since the last update, _beforeDisp is
                            // kClose and the display stays hidden even though the count goes up.
                            _isDisp = _beforeDisp != eDisp.kClose;
                            _beforeDisp = eDisp.kOpen;
                            ++count;

                            // Example: counts up to 99 use the normal sprites and 100 or more use
                            // the second set; once switched, the set stays until the next break
                            // clears both flags.
                            if (count < _limit)
                            {
                                if (_spriteSwitchNormal == false)
                                {
                                    _spriteNameString = _kSpriteComboNameNormal;
                                    _spriteArray = _spriteArrayNormal;
                                    _spriteSwitchNormal = true;
                                }
                            }
                            else
                            {
                                if (_spriteSwitchNext == false)
                                {
                                    _spriteNameString = _kSpriteComboNameNext;
                                    _spriteArray = _spriteArrayNext;
                                    _spriteSwitchNext = true;
                                }                                
                            }

                            if (count > 0)
                            {
                                Util.numVisibledPosition(count, _kLimitDigt, ref _spriteArray, ref _comboSprite);
                                _comboSpriteString.spriteName = _spriteNameString;
                            }
                            break;
                    }

                    // Example: going from 9 to 10 changes the digits from 1 to 2 and repositions
                    // the grid. After a break the count is 0 and _currentDigt is forced to 0, so
                    // the next hit counts as a change again.
                    if (_currentDigt != Util.getNumDigts(count))
                    {
                        _currentDigt = Util.getNumDigts(count);
                        if (count > 0)
                        {
                            _grid.reposition(_currentDigt);
                        }
                        else
                        {
                            _currentDigt = 0;
                        }
                    }

                    // When this is true, setMonitorFace must already have been called, because
                    // setFace uses _face, which is null until then.
                    if (isJackBreak == false)
                    {
                        return;
                    }

                    setFace(index_);
                }


                /// <summary>
                /// Creates the face state machine for the given sprite and difficulty; this
                /// replaces any earlier one, and with it its counters and state.
                /// </summary>
                public void setMonitorFace(UISprite face_,int diffcult_, string spriteName_)
                {
                    _face = new FaceChange(face_, diffcult_, spriteName_);
                }

                public void setFace(InGameConst.Judge index_)
                {
                    _face.setFace(index_);
                }

                public void setFaceSmile()
                {
                    _face.setFaceSmile();
                }

                public void setFaceSad()
                {
                    _face.setFaceSad();
                }
                public void setPanel(UIPanel parent_)
                {
                    InGameCommon.reflexSetUIPanel(this.animator.animator.gameObject, parent_);
                }

                /// <summary>
                /// Three-state face: Normal, Smile and Sad. Per-difficulty thresholds decide how
                /// many judgments move it from one state to another, and the sprite name only
                /// changes when the state changes.
                /// </summary>
                private class FaceChange
                {
                    /// <summary>
                    /// For each difficulty: Sad is the miss/bad count that turns Normal into Sad,
                    /// Smile is the hit count that turns Normal into Smile, ReSad is the miss/bad
                    /// count that ends Smile, and ReSmile is the good-or-better count that ends
                    /// Sad.
                    /// </summary>
                    private const int _kFaceEasySad = 5;
                    private const int _kFaceEasySmile = 20;
                    private const int _kFaceEasyReSad = 5;
                    private const int _kFaceEasyReSmile = 3;


                    private const int _kFaceNormalSad = 10;
                    private const int _kFaceNormalSmile = 50;
                    private const int _kFaceNormalReSad = 10;
                    private const int _kFaceNormalReSmile = 5;

                    private const int _kFaceHardSad = 20;
                    private const int _kFaceHardSmile = 60;
                    private const int _kFaceHardReSad = 20;
                    private const int _kFaceHardReSmile = 10;


                    private const int _kFaceExpertSad = 20;
                    private const int _kFaceExpertSmile = 70;
                    private const int _kFaceExpertReSad = 20;
                    private const int _kFaceExpertReSmile = 10;

                    /// <summary>
                    /// Suffixes added to the base sprite name to pick the normal, smile or sad
                    /// face.
                    /// </summary>
                    private const string _kFaceVariNormal = "1";
                    private const string _kFaceVariSmile = "3";
                    private const string _kFaceVariSad = "4";

                    private UISprite _faceSprite;
                    private FaceChangeData _faceList;
                    private FaceChangeCountData _faceCount;
                    private int _countSad;
                    private int _countSmile;
                    private string _spriteName;

                    private Status _status;
                    /// <summary>
                    /// Difficulties 1 to 4 pick a set of thresholds. Any other value leaves all
                    /// four at 0; the first setFace call then moves straight to Sad, because a sad
                    /// count of 0 already meets a threshold of 0.
                    /// </summary>
                    public FaceChange(UISprite face_, int difficult_, string spriteName_)
                    {
                        this._faceSprite = face_;
                        this._faceList = new FaceChangeData();
                        this._faceCount = new FaceChangeCountData();
                        int reSad = 0;
                        int reSmile = 0;
                        int sad = 0;
                        int smile = 0;

                        switch (difficult_)
                        {
                            case 1:

                                sad = _kFaceEasySad;
                                smile = _kFaceEasySmile;
                                reSad = _kFaceEasyReSad;
                                reSmile = _kFaceEasyReSmile;

                                break;
                            case 2:

                                sad = _kFaceNormalSad;
                                smile = _kFaceNormalSmile;
                                reSad = _kFaceNormalReSad;
                                reSmile = _kFaceNormalReSmile;
                                break;

                            case 3:

                                sad = _kFaceHardSad;
                                smile = _kFaceHardSmile;
                                reSad = _kFaceHardReSad;
                                reSmile = _kFaceHardReSmile;
                                break;

                            case 4:

                                sad = _kFaceExpertSad;
                                smile = _kFaceExpertSmile;
                                reSad = _kFaceExpertReSad;
                                reSmile = _kFaceExpertReSmile;
                                break;
                        }

                        this._faceList.sad = sad;
                        this._faceList.smile = smile;
                        this._faceList.reSad = reSad;
                        this._faceList.reSmile = reSmile;
                        this._status = Status.kNormal;

                        // Keeps spriteName_ up to the length of the sprite's current name minus
                        // one, dropping a final character. With two names of 8 characters, the
                        // first 7 of spriteName_ are kept. If spriteName_ is shorter than that
                        // length, Substring throws ArgumentOutOfRangeException.
                        this._spriteName = spriteName_.Substring(0, this._faceSprite.spriteName.Length - 1);
                    }

                    /// <summary>
                    /// In Normal, good is ignored, miss and bad count as sad, and other judgments
                    /// count as smile; sad is checked first. In Sad, good and the other hits count
                    /// toward leaving. In Smile, miss and bad count toward leaving. Counters are
                    /// cleared on entering Smile or Sad but not on returning to Normal. Example for
                    /// difficulty 2: after 5 hits in Sad the face returns to Normal with a smile
                    /// count of 5 already toward the 50 needed.
                    /// </summary>
                    public void setFace(InGameConst.Judge index_)
                    {
                        Status beforeStatus = this._status;
                        string spriteVari = string.Empty;


                        switch (this._status)
                        {
                            case Status.kNormal:

                                if (index_ != InGameConst.Judge.kGood)
                                {
                                    if (index_ == InGameConst.Judge.kMiss || index_ == InGameConst.Judge.kBad)
                                    {
                                        this._faceCount.sad++;
                                    }
                                    else
                                    {
                                        this._faceCount.smile++;
                                    }
                                }

                                if (this._faceCount.sad >= this._faceList.sad)
                                {
                                    this._status = Status.kSad;
                                }
                                else if (this._faceCount.smile >= this._faceList.smile)
                                {
                                    this._status = Status.kSmile;
                                }
                                break;
                            case Status.kSad:

                                if (index_ != InGameConst.Judge.kBad && index_ != InGameConst.Judge.kMiss)
                                {
                                    if (index_ == InGameConst.Judge.kGood)
                                    {
                                        this._faceCount.both++;
                                    }
                                    else
                                    {
                                        this._faceCount.smile++;
                                    }
                                }

                                if ((this._faceCount.both + this._faceCount.smile) >= this._faceList.reSmile)
                                {
                                    this._status = Status.kNormal;
                                }

                                break;
                            case Status.kSmile:

                                if (index_ == InGameConst.Judge.kBad || index_ == InGameConst.Judge.kMiss)
                                {

                                    this._faceCount.sad++;
                                }


                                if (this._faceCount.sad >= this._faceList.reSad)
                                {
                                    this._status = Status.kNormal;
                                }

                                break;
                        }

                        // The sprite is only written on a change of state, so repeated judgments
                        // in one state cost nothing.
                        if (beforeStatus != this._status)
                        {
                            switch (this._status)
                            {
                                case Status.kNormal:

                                    spriteVari = _kFaceVariNormal;
                                    break;
                                case Status.kSmile:

                                    spriteVari = _kFaceVariSmile;
                                    CountReset();
                                    break;
                                case Status.kSad:
                                    spriteVari = _kFaceVariSad;
                                    CountReset();
                                    break;

                            }

                            this._faceSprite.spriteName = this._spriteName + spriteVari;
                        }
                    }

                    /// <summary>
                    /// Sets the smile sprite directly without changing _status, so the next change
                    /// of state overwrites it.
                    /// </summary>
                    public void setFaceSmile()
                    {
                        this._faceSprite.spriteName = this._spriteName + _kFaceVariSmile;
                    }

                    /// <summary>
                    /// Sets the sad sprite directly without changing _status, so the next change of
                    /// state overwrites it.
                    /// </summary>
                    public void setFaceSad()
                    {
                        this._faceSprite.spriteName = this._spriteName + _kFaceVariSad;
                    }
                    
                    private void CountReset()
                    {
                        this._faceCount.both = this._faceCount.smile = this._faceCount.sad = 0;
                    }


                    /// <summary>
                    /// Thresholds for the current difficulty, set once in the constructor.
                    /// </summary>
                    private class FaceChangeData
                    {
                        public FaceChangeData() { }

                        public int sad { get; set; }
                        public int smile { get; set; }
                        public int reSad { get; set; }
                        public int reSmile { get; set; }
                    }

                    /// <summary>
                    /// Running counts since the last reset; both holds the goods that are counted
                    /// while in Sad.
                    /// </summary>
                    private class FaceChangeCountData
                    {
                        public FaceChangeCountData() { }

                        public int sad { get; set; }
                        public int smile { get; set; }
                        public int both { get; set; }
                    }



                    enum Status
                    {
                        kNormal,
                        kSmile,
                        kSad
                    }
                }

                /// <summary>
                /// Value _beforeDisp takes between updates: none yet, a break (kClose) or a hit
                /// (kOpen).
                /// </summary>
                enum eDisp
                {
                    kNone,
                    kClose,
                    kOpen
                }
            }

            protected partial class CutinManager
            {
                /// <summary>
                /// Length of time for a cut-in; init starts during at the negative of this value.
                /// </summary>
                public const float kCutinDuringTime = 5.0f;


                private const string _kSkillStringSpriteNameBase = "InGame_Skill";

                private const string _kSkillAnimationNameHead = "UI_Cutin";
                private const string _kSkillAnimationNameInOut = "_InOut";

                private const int _kBuliderCapacity = 256;
                private const string _kCutinName01 = "Name";
                private const string _kCutinName03 = "Xcl";

                /// <summary>
                /// Two-digit keys that GetCategoryKey returns for each skill category; they are
                /// placed into animation state names.
                /// </summary>
                private const string _kCategoryKey01 = "01";
                private const string _kCategoryKey02 = "02";
                private const string _kCategoryKey03 = "03";
                private const string _kCategoryKey04 = "04";
                private const string _kCategoryKey05 = "05";
                private const string _kCategoryKey06 = "06";
                private const int _kSizeIdxS = 0;
                private const int _kSizeIdxM = 1;
                private const int _kSizeIdxL = 2;
                /// <summary>
                /// Number of skill categories that the character part builds animation names for.
                /// </summary>
                private const int _kSKillLimit = 6;
                private System.Text.StringBuilder _bulider;

                private GameObject _mObj;
                /// <summary>
                /// Cut-in placement option, read once when the manager is constructed.
                /// </summary>
                private Common.ConstManager.optionCutin option { get; set; }

                private CutinStringDefault _cstring;
                private CutinCharacterDefault _cchar;
                private UIPanel _panel;
                /// <summary>
                /// True from the playAnimation call that starts a cut-in until the call that finds
                /// both parts finished.
                /// </summary>
                bool isRun { get; set; }


                public bool isJackBreak { get; set; }

                /// <summary>
                /// Creates the string and character parts; each reads the global option settings in
                /// its own constructor.
                /// </summary>
                public CutinManager()
                {
                    option = global::Common.RapData.InGameRapData.optionCutin;
                    isJackBreak = true;
                    _bulider = new System.Text.StringBuilder(_kBuliderCapacity);
                    _cstring = new CutinStringDefault(this);
                    _cchar = new CutinCharacterDefault(this);
                }
                /// <summary>
                /// Must be assigned before init, because init reads anchors, stage paths and
                /// textures through it.
                /// </summary>
                public InGameMain.InGameInheritance main { get; set; }
                public Texture[] texture { get; set; }
                public UIAtlas[] atlas { get; set; }
                public bool play { get; set; }
                public float during { get; set; }
                
                /// <summary>
                /// Chooses where the character cut-in appears. The front option keeps the center
                /// anchor's object and uses the UIPanel two levels above that anchor. The monitor
                /// option keeps the stage monitor object and the 3D monitor UI root's panel. Any
                /// other option destroys both objects and leaves _mObj and _panel null. Texture and
                /// atlas arrays are copied here, so a CutinManagerJack must be built only after
                /// this call.
                /// </summary>
                public void init()
                {
                    GameObject obj = null;

                    GameObject chrCutin = Util.getChild(main._anchorCutinCenter, _kCutinSkillChr);
                    GameObject chrMonitor = GameObject.Find(main._saManager.stagePath.linkMonitorPath + "/Monitor_Cutin_Chr01");
                    UIPanel panel = null;

                    // This reads the global option directly, while the next branch uses the copy
                    // taken in the constructor; both come from the same setting.
                    if (global::Common.RapData.InGameRapData.optionCutin == Common.ConstManager.optionCutin.kFront)
                    {
                        GameObject.Destroy(chrMonitor);
                        obj = chrCutin;
                        panel = main._anchorCutinCenter.transform.parent.parent.GetComponent<UIPanel>();
                    }
                    else if (option == Common.ConstManager.optionCutin.kMonitor)
                    {
                        GameObject.Destroy(chrCutin);
                        obj = chrMonitor;
                        panel = GameObject.Find(main._saManager.stagePath.uiRoot3DMonitor).GetComponent<UIPanel>();
                    }
                    else
                    {
                        GameObject.Destroy(chrCutin);
                        GameObject.Destroy(chrMonitor);
                    }

                    _mObj = obj;
                    _panel = panel;

                    this.texture = main.textureClass.texture;
                    this.atlas = main.textureClass.atlas;

                    _cstring.init();
                    _cchar.init();

                    during = -5.0f;
                    isRun = false;
                    _mObj = obj;
                }

                /// <summary>
                /// Must be called before each playAnimation sequence so the character part uses
                /// this skill's texture, face and category.
                /// </summary>
                public void setAnimationTexture(SkillManager.ISkill relay_)
                {
                    _cstring.setTexture(relay_);
                    _cchar.setTexture(relay_);
                }

                /// <summary>
                /// The first call starts both parts. Later calls poll them, and once both have
                /// finished, play is set to false and isRun is cleared for the next cut-in. Because
                /// of the &amp;&amp; short-circuit, the string part's isEnd, which also hides that
                /// part, is only checked on a call where the character part has already ended.
                /// </summary>
                public void playAnimation()
                {
                    if (this.isRun == false)
                    {
                        _cstring.play();
                        _cchar.play();
                        this.isRun = true;
                    }
                    else
                    {
                        if (_cchar.isEnd && _cstring.isEnd)
                        {
                            this.play = false;
                            this.isRun = false;
                        }
                    }

                }

                /// <summary>
                /// Maps a skill category index to its two-digit key; any other value returns null,
                /// and concatenating null adds nothing to a string.
                /// </summary>
                private string GetCategoryKey(int category_)
                {
                    switch (category_)
                    {
                        case Common.ConstManager.kSkillCategoryIdxScoreUp: return _kCategoryKey01;
                        case Common.ConstManager.kSkillCategoryIdxToughness: return _kCategoryKey02;
                        case Common.ConstManager.kSkillCategoryIdxRange: return _kCategoryKey03;
                        case Common.ConstManager.kSkillCategoryIdxBaseUpWild: return _kCategoryKey04;
                        case Common.ConstManager.kSkillCategoryIdxBaseUpPop: return _kCategoryKey05;
                        case Common.ConstManager.kSkillCategoryIdxBaseUpCool: return _kCategoryKey06;

                    }

                    return null;
                }


                // タイプ裏エキスパート用
                public class CutinManagerJack
                {
                    /// <summary>
                    /// Cut-in parts that always show the leader character with a fixed animation,
                    /// instead of the skill's character.
                    /// </summary>
                    private CutinStringJack _jackString;
                    private CutinCharacterJack _jackChar;


                    /// <summary>
                    /// Builds and initializes both parts at once. The character part clones the
                    /// manager's _mObj and reads its textures, so the manager's init must have run.
                    /// isPlayEnd starts true, so no animation is reported as running.
                    /// </summary>
                    public CutinManagerJack(CutinManager main_)
                    {
                        _jackChar = new CutinCharacterJack(main_);
                        _jackString = new CutinStringJack(main_);

                        _jackChar.init();
                        _jackString.init();
                        this.isPlayEnd = true;
                    }

                    public bool isPlayEnd { get; private set; }

                    /// <summary>
                    /// Restarts both animations and marks the pair as running until isEndAnimation
                    /// finds both done.
                    /// </summary>
                    public void play()
                    {
                        _jackChar.play();
                        _jackString.play();

                        this.isPlayEnd = false;
                    }

                    /// <summary>
                    /// Must be polled for isPlayEnd to become true again; reading the parts' isEnd
                    /// also hides each part once it finishes.
                    /// </summary>
                    public void isEndAnimation()
                    {
                        this.isPlayEnd = (_jackChar.isEnd && _jackString.isEnd == true) ? true : false;
                    }
                }
                /// <summary>
                /// Shared handling for the character cut-ins: finding components, playing a state
                /// and noticing when it ends. Everything is skipped when the cut-in option is none.
                /// </summary>
                private class CutinCharacterBase
                {
                    protected CutinManager _main;
                    protected Animator _animator;
                    private ObjectHide _hide;
                    protected UITexture _texutre;
                    protected UISprite _sprite;
                    protected bool _enable;
                    private bool _isPlayed;

                    protected CutinCharacterBase(CutinManager main_)
                    {
                        _main = main_;
                        // The character part is disabled only by the none option; front and
                        // monitor both enable it.
                        _enable = global::Common.RapData.InGameRapData.optionCutin == Common.ConstManager.optionCutin.none ? false : true;
                        // Starting as played makes isEnd report true before the first Play.
                        _isPlayed = true;
                    }

                    /// <summary>
                    /// True when disabled or not playing. While playing, it becomes true once layer
                    /// 0 reaches normalizedTime 1; at that point the object is hidden and
                    /// AnimationEndAction runs, once per Play.
                    /// </summary>
                    public bool isEnd
                    {
                        get
                        {
                            bool isEnd = true;

                            if (_enable == true && _isPlayed == false)
                            {
                                isEnd = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f;
                                
                                if (isEnd == true)
                                {
                                    _hide.animatorDisable();
                                    _isPlayed = true;

                                    AnimationEndAction();
                                }
                            }                            

                            return isEnd;
                        }
                    }



                    /// <summary>
                    /// Uses the manager's chosen object, and only when enabled, since with the none
                    /// option that object is null.
                    /// </summary>
                    protected void Init()
                    {
                        if (_enable == true)
                        {                            
                            InitPre(this._main._mObj);
                        }
                    }

                    /// <summary>
                    /// Unlike Init(), this does not check _enable, so callers do that check
                    /// themselves.
                    /// </summary>
                    protected void Init(GameObject obj_)
                    {
                        InitPre(obj_);
                    }

                    /// <summary>
                    /// Shows the object and starts state key_ on layer 0 from the beginning, then
                    /// marks it as running so isEnd starts polling.
                    /// </summary>
                    protected void Play(ref string key_)
                    {
                        _hide.animatorEnable();
                        _animator.Play(key_, 0, 0.0f);
                        _isPlayed = false;
                    }

                    protected virtual void AnimationEndAction()
                    {
                        
                    }

                    /// <summary>
                    /// Looks up the animator, character texture and face sprite under obj_, wraps
                    /// obj_ in a position-based ObjectHide and activates it. It then turns on
                    /// reflection on the manager's panel and applies it to the manager's _mObj, not
                    /// to obj_.
                    /// </summary>
                    private void InitPre(GameObject obj_)
                    {
                        _animator = obj_.GetComponent<Animator>();
                        _texutre = Util.getChildComp<UITexture>(obj_, "Ctrl_Chr/Img_Chr");
                        _sprite = Util.getChildComp<UISprite>(obj_, "Ctrl_Chr/Img_Face");
                        _hide = new ObjectHide(obj_, ObjectHide.HideType.kPosition, false);
                        obj_.SetActive(true);

                        _main._panel.activeReflx = true;

                        InGameCommon.reflexSetUIPanel(this._main._mObj, this._main._panel);
                    }
                }

                /// <summary>
                /// The character cut-in for normal skills, which picks its animation from the
                /// skill's category.
                /// </summary>
                private class CutinCharacterDefault : CutinCharacterBase
                {
                    /// <summary>
                    /// Local Y the monitor character node is moved to while a cut-in plays;
                    /// AnimationEndAction puts it back to the origin.
                    /// </summary>
                    const int _kMonitorChrPositionY = 5000;

                    private Vector3 _def;
                    private Vector3 _move;
                    private string[] _charList;
                    private Transform _trans;
                    private bool _isMonitor;
                    private int _playKeyCategory;

                    public CutinCharacterDefault(CutinManager main_)
                        : base(main_)
                    {
                        _def = new Vector3(0f, 0f, 0);
                        _move = new Vector3(0f, _kMonitorChrPositionY, 0);

                        _isMonitor = (global::Common.RapData.InGameRapData.optionCutin == Common.ConstManager.optionCutin.kMonitor);
                    }

                    /// <summary>
                    /// Builds one animation state name per category: the entry at index i uses the
                    /// key GetCategoryKey(i) returns, so a key of "01" gives "UI_Cutin01_InOut". In
                    /// monitor mode it also finds the monitor character node that play moves.
                    /// </summary>
                    public void init()
                    {
                        base.Init();

                        if (_enable == true)
                        {
                            this._charList = new string[6];
                            for (int i = 0, max = _kSKillLimit; i < max; i++)
                            {
                                this._charList[i] = _kSkillAnimationNameHead + _main.GetCategoryKey(i) + _kSkillAnimationNameInOut;
                            }
                            if (_isMonitor == true)
                            {
                                this._trans = GameObject.Find(this._main.main._saManager.stagePath.linkMonitorPath + "/Monitor_Chr01" + "/Ctrl_Chr").transform;
                            }
                        }
                    }

                    /// <summary>
                    /// textureIdx selects both the character texture and the face atlas, and the
                    /// face shows the atlas's first sprite. The category is kept as the index into
                    /// _charList, so it must be within 0 to 5.
                    /// </summary>
                    public void setTexture(SkillManager.ISkill relay_)
                    {
                        if (_enable == true)
                        {
                            _texutre.mainTexture = _main.texture[relay_.textureIdx];
                            _sprite.atlas = _main.atlas[relay_.textureIdx];
                            _sprite.spriteName = _sprite.atlas.spriteList[0].name;
                            
                            // スキルのキーを格納

                            _playKeyCategory = relay_.category;
                        }
                    }

                    /// <summary>
                    /// In front mode it always plays. In monitor mode it plays only while the
                    /// manager's isJackBreak is true, and it also moves the monitor character node
                    /// to Y 5000 for the duration.
                    /// </summary>
                    public void play()
                    {
                        if (_enable == true)
                        {
                            if (_main.isJackBreak == true || _isMonitor == false)
                            {
                                Play(ref _charList[_playKeyCategory]);

                                if (_isMonitor == true)
                                {
                                    _trans.localPosition = _move;
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// Puts the monitor character node back at the origin once the animation ends.
                    /// </summary>
                    protected override void AnimationEndAction()
                    {
                        if (_isMonitor == true)
                        {
                            _trans.localPosition = _def;
                        }
                    }
                }

                /// <summary>
                /// The character cut-in for the jack sequence; it plays one fixed animation on a
                /// copy of the manager's object.
                /// </summary>
                private class CutinCharacterJack : CutinCharacterBase
                {
                    private string _playKey;

                    public CutinCharacterJack(CutinManager main_)
                        : base(main_)
                    {
                        _playKey = "UI_Cutin_Jack_InOut";
                    }

                    /// <summary>
                    /// Clones the manager's _mObj under the same parent and sets the clone's
                    /// texture, face atlas and first face sprite from the leader's index.
                    /// </summary>
                    public void init()
                    {
                        if (_enable == true)
                        {
                            GameObject obj = NGUITools.AddChild(this._main._mObj.transform.parent.gameObject, this._main._mObj);

                            base.Init(obj);
                            
                            Util.getChildComp<UITexture>(obj, "Ctrl_Chr/Img_Chr").mainTexture = _main.texture[global::Common.RapData.InGameRapData.leaderIndex];
                            Util.getChildComp<UISprite>(obj, "Ctrl_Chr/Img_Face").atlas = _main.atlas[global::Common.RapData.InGameRapData.leaderIndex];
                            Util.getChildComp<UISprite>(obj, "Ctrl_Chr/Img_Face").spriteName = _main.atlas[global::Common.RapData.InGameRapData.leaderIndex].spriteList[0].name;
                        }
                    }

                    public void play()
                    {
                        if (_enable == true)
                        {
                            Play(ref _playKey);
                        }
                    }
                }

                /// <summary>
                /// Shared handling for the skill text cut-in: it plays by integer key through
                /// ObjectPlayAnimator and hides the object once that animator reports the end.
                /// </summary>
                private class CutinStringBase
                {
                    protected CutinManager _main;
                    protected ObjectPlayAnimator _animator;
                    protected ObjectHide _hide;
                    protected bool _enable;
                    private bool _isPlayed;

                    protected CutinStringBase(CutinManager main_)
                    {
                        _main = main_;
                        // Enabled by default; a subclass can turn this off in its own constructor.
                        _enable = true;
                        _isPlayed = true;
                    }

                    /// <summary>
                    /// True when disabled or not playing. Otherwise it follows
                    /// ObjectPlayAnimator.isEnd and hides the object the first time that becomes
                    /// true.
                    /// </summary>
                    public bool isEnd
                    {
                        get
                        {
                            bool isEnd = true;

                            if (_enable == true && _isPlayed == false)
                            {
                                isEnd = _animator.isEnd;

                                if (isEnd == true)
                                {
                                    _hide.animatorDisable();
                                    _isPlayed = true;
                                }
                            }

                            return isEnd;
                        }
                    }


                    /// <summary>
                    /// Uses the animator at _kUICenterSklChr under the center anchor.
                    /// </summary>
                    protected void Init()
                    {
                        InitPre(Util.getChildComp<Animator>(_main.main._anchorCenter, _kUICenterSklChr));
                    }

                    protected void Init(GameObject obj_)
                    {
                        InitPre(obj_.GetComponent<Animator>());
                    }

                    /// <summary>
                    /// Unlike the character base, this checks _enable itself, so callers can play
                    /// it without checking.
                    /// </summary>
                    protected void Play(int key_)
                    {
                        if (_enable == true)
                        {
                            _hide.animatorEnable();
                            _animator.play(key_);
                            _isPlayed = false;
                        }
                    }

                    /// <summary>
                    /// Wraps the animator without a second argument and hides its GameObject by
                    /// position.
                    /// </summary>
                    private void InitPre(Animator anim_)
                    {
                        _animator = new ObjectPlayAnimator(anim_, null);
                        _hide = new ObjectHide(_animator.anim.gameObject, ObjectHide.HideType.kPosition, false);
                    }
                }

                private partial class CutinStringDefault : CutinStringBase
                {
                    private UISprite [] _sprite;
                    private string[][] _stringList;
                    private string[][] _stringRankList;

                    /// <summary>
                    /// The default text cut-in is enabled only when the live skill production
                    /// setting is 0.
                    /// </summary>
                    public CutinStringDefault(CutinManager main_)
                        : base(main_)
                    {
                        _enable = (Common.DataManager.optionData.liveSkillProductionSetting == 0);
                    }
                }
            }
        }
    }
}
