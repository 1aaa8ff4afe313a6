/*
 * Applies one group skill's effects during play, drives its cut-in, and sets up per-card skills.
 * GroupSkillManager holds a skill's data and an ignition state that moves from kNone to kIgnition
 * or kRun and then to kFinish. The trigger methods (toughness, combo or perfect counts) move that
 * state forward. The query methods return multipliers, replacement elements or judgements that
 * depend on the state and on elapsed common time. Its nested display class shows the group logo
 * and, for count-based skills, a three-digit counter that the judge methods count down.
 * SkillManager collects card skills by category through set, then init builds one icon per used
 * category and setPath binds the score-up digit sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;
using Common.RapData;

namespace Scenes.InGame
{  
	public partial class InGameMain 
    {
        partial class InGameInheritance 
        {
            protected partial class GroupSkillManager
            {
                /// <summary>
                /// Shows the group logo icon under Link_GrpSkill and, for skill types 21 and 23, a
                /// counter of remaining uses. Hidden pieces are not deactivated; they are moved to
                /// local y 5000 (_vec), and shown pieces go back to their saved position.
                /// </summary>
                private class GroupSkillManagerDisplayClass
                {
                    /// <summary>
                    /// Only three digit sprites are bound, the first three children of the counter
                    /// grid.
                    /// </summary>
                    private const int _kDigNum = 3;

                    private const float _kDeactivatePosition = 5000f;

                    private GameObject _obj;

                    private GameObject _objGrid;

                    /// <summary>
                    /// Shared parking spot for the icon and its number grid; active(false) and
                    /// setData move objects here.
                    /// </summary>
                    private Vector3 _vec = new Vector3(0f, _kDeactivatePosition, 0f);

                    private GroupSkillManagerData _data;

                    private bool _isCountData;

                    /// <summary>
                    /// Filled only for types 21 and 23, so it stays null otherwise; countDonw is
                    /// only called from the type 21 and 23 branches of the judge methods.
                    /// </summary>
                    private UISprite[] _sprite;

                    private string[] _array;

                    /// <summary>
                    /// Remaining uses shown by the counter: the skill effect truncated to int, then
                    /// lowered by countDonw.
                    /// </summary>
                    private int _count;

                    /// <summary>
                    /// Layout position of the counter's parent, saved before it is parked so
                    /// active(true) can restore it; it stays zero for other types, and those types
                    /// never restore it.
                    /// </summary>
                    private Vector3 _numGridVec;

                    /// <summary>
                    /// Instantiates the icon prefab under the anchor's Link_GrpSkill child and
                    /// parks it at once, so nothing shows until active(true) is called after
                    /// setData.
                    /// </summary>
                    public GroupSkillManagerDisplayClass(GameObject anchor_)
                    {
                        _obj = NGUITools.AddChild(Util.getChild(anchor_,"InGame_Panel1/Link_GrpSkill"),
                                                                 ResourceManager.load<GameObject>("Data/UI/InGame/InGame_GrpSkill_Icon"));
                        _obj.transform.localPosition = _vec;
                    }

                    /// <summary>
                    /// Loads the texture from the bundle named kGrpUnitLogo1Name plus id_ and puts
                    /// it on Img_UnitLogo01; the asset name is the same as the bundle name.
                    /// </summary>
                    public void setGroupLogo(string id_)
                    {
                        string fileName = kGrpUnitLogo1Name + id_;
                        Util.getChildComp<UITexture>(_obj,"Img_UnitLogo01").mainTexture = ResourceManager.load2(fileName).LoadAsset(fileName, typeof(Texture)) as Texture;
                    }
                    
                    /// <summary>
                    /// Binds the skill data and leaves everything hidden. A null argument changes
                    /// nothing, so _data stays null and active and endAnimation then do nothing.
                    /// </summary>
                    public void setData(GroupSkillManagerData data_)
                    { if (data_ != null) {
                        _data = data_;

                        // Ctrl_Pt holds the digit sprites as its first three children; its parent
                        // Num_GrpSkill is the object moved on and off screen.
                        _objGrid = Util.getChild(_obj,"Num_GrpSkill/Ctrl_Pt");

                        _isCountData = false;
                        
                        switch (_data.typeId)
                        { case 21:  // 一定秒数パーフェクト表示
                          case 23:  // 四次元ポケットタッチ回避発動認定。（一定秒数グット表示）
                            _isCountData = true;

                            _sprite = new UISprite[_kDigNum];
                            for (int i=0; i<_sprite.Length; i++) { _sprite[i] = _objGrid.transform.GetChild(i).gameObject.GetComponent<UISprite>(); }

                            // effect is truncated, so 3.0 gives a counter of 3, which the judge
                            // methods step down one use at a time.
                            _count = (int)_data.effect;

                            _array = Util.getStringArrayFromNum("InGame_HpNum_");

                            // Draws the starting value while the grid is still at its layout
                            // position; that position is captured next, before the final step
                            // moves the grid away.
                            Display();

                            // Must be read before the parent is parked below, otherwise the saved
                            // position would be the parking spot.
                            _numGridVec = _objGrid.transform.parent.transform.localPosition;
                            break;
                        }

                        // Hides the icon; for types 21 and 23 this also parks the grid, and the
                        // following step parks it for every type.
                        active(false);
                        
                        _objGrid.transform.parent.transform.localPosition = _vec;
                    }}

                    /// <summary>
                    /// Shows the icon at local zero or parks it, and for types 21 and 23 also
                    /// restores or parks the counter grid. Does nothing until setData has stored
                    /// data.
                    /// </summary>
                    public void active(bool val_)
                    {
                        if (_data != null) {
                            switch (_data.typeId)
                            { case 21:  // 一定秒数パーフェクト発動認定
                              case 23:  // 四次元ポケットタッチ回避発動認定。（一定秒数グット表示）
                                _objGrid.transform.parent.transform.localPosition = val_ ? _numGridVec : _vec;
                                break;
                            }
                        _obj.transform.localPosition = val_ ? Vector3.zero : _vec; }
                    }

                    /// <summary>
                    /// Called once per converted or absorbed judgement by the type 21 and 23
                    /// branches, and redraws right away.
                    /// </summary>
                    public void countDonw()
                    {
                        _count--;
                        Display();
                    }

                    /// <summary>
                    /// Hides the icon when the cut-in finishes, but only for types 18, 19 and 20.
                    /// Any other type returns early and keeps its icon; counter types hide
                    /// themselves when their uses run out, and timed types hide when they expire.
                    /// </summary>
                    public void endAnimation()
                    {
                        if (_data != null) {
                            switch (_data.typeId)
                            { case 18: // 不屈の守り手
                              case 19: // 残された魂
                              case 20: // タイラント不屈の守り手
                                break;

                              default:
                                return;
                            }

                        active(false); }
                    }

                    /// <summary>
                    /// Hands digit layout to Util.numVisibledPosition with the current count, the
                    /// three-digit width and the sprite names built from the InGame_HpNum_ prefix.
                    /// </summary>
                    private void Display()
                    {
                        Util.numVisibledPosition(_count,_kDigNum,ref _array,ref _sprite);
                    }
                }

                /// <summary>
                /// Public cut-in length returned by cutinTime; nothing in this class changes it.
                /// </summary>
                public double _cutinTime = 2.0;

                /// <summary>
                /// Looks up the skill. When the id is unknown, _skillData stays null and _skillId
                /// keeps its default, and setCutinObject later disables the manager. The enable
                /// flag and cut-in option are copied from the shared InGameRapData here.
                /// </summary>
                public GroupSkillManager(int skillId_)
                { _skillData = Scenes.Common.GroupSkillDataManager.getInstance().getGroupSkillInfo(skillId_);
                  if (_skillData != null) { _skillId = _skillData.typeId; }

                  enable = InGameRapData.enableGroupSkill;
				  optionCutin = InGameRapData.optionCutin;
                }

                /// <summary>
                /// Write-only switch; while it is false, every effect and trigger method returns
                /// its neutral value or does nothing.
                /// </summary>
                public bool enable {
                    set
                    { _enable = value; }
                }


                public InGameConst.SkillIgnition ignition {
                    get
                    { return _ignition; }

                    set
                    { _ignition = value; }
                }
                
                public double ignitionTime {
                    get
                    { return _ignitionTime; }
                }
                
                /// <summary>
                /// Running totals that IgnitionConditionTotal compares with the skill condition;
                /// callers keep them up to date.
                /// </summary>
                public int countPerfect { get; set; }

                public int countCombo { get; set; }

                public bool isPhoenixEnd { get; set; }

                public double cutinTime {
                    get
                    { return _cutinTime; }
                }
                
                public bool isAnimtion {
                    get
                    { return _isAnimation; }
                }
                
                public bool isLastIgnitionSkill {
                    get
                    { return _lastIgnitionSkill; }
                }

                public bool isLastScoreUp {
                    get
                    { return _skillId == _kScoreUpLast; }
                }

                public bool isLastScoreUpFullCombo {
                    get
                    { return _skillId == _kFullCombo; }
                }
                
                public bool isLastFavorableUp {
                    get
                    { return _skillId == _kFavorable; }
                }

                public bool isElementsBoost {
                    get
                    { return _skillId == _kWildBoost ||
                             _skillId == _kPopBoost ||
                             _skillId == _kCoolBoost; }
                }

                public bool isScoreUp {
                    get
                    { return _skillId == _kAllScoreUp || _skillId == _kScoreUpTime || _skillId == _kNoDamage; }
                }
                
                public bool isElemenBaseUp {
                    get
                    { return _skillId == _kWildUp ||
                             _skillId == _kPopUp ||
                             _skillId == _kCoolUp; }
                }

                public bool isNoDamageScoueUp {
                    get
                    { return _skillId == _kNoDamage; }
                }

                /// <summary>
                /// True for the three pressure skills; toughnessIgnition uses it to put them into
                /// kRun instead of kIgnition.
                /// </summary>
                public bool isPressureSkill {
                    get
                    { bool ret = false;
 
                      switch (_skillId)
                      { case _kWildPressure:
                        case _kPopPressure: 
                        case _kCoolPressure: 
                          ret = true;
                          break; }

                      return ret; }
                }

                public bool isPhoenix {
                    get
                    { return _skillId == _kPhoenix; }
                }


                /// <summary>
                /// Number of judgements already used up by skills 21 and 23; it is compared with
                /// effect to decide when the uses run out.
                /// </summary>
                private int skillCounter { get; set; }

                public Common.ConstManager.optionCutin optionCutin { get; set; }

                public string groupName { get; set; }
                
                /// <summary>
                /// atomSource, parent and scoreGage must be assigned before setCutinObject,
                /// playAnimation or toughnessIgnition use them.
                /// </summary>
                public CriAtomSource atomSource { get; set; }
                
                public InGameInheritance parent { get; set; }

                public ScoreManager scoreGage { get; set; }

                /// <summary>
                /// Multiplier for notes of element key_: 1 + effect/100 when this is the boost
                /// skill for that element, otherwise 1.0. For example, the Pop boost with effect 50
                /// returns 1.5 for kElementPop and 1.0 for the other elements.
                /// </summary>
                public double skillBoost(int key_)
                { double ret = 1.0;
                  if (!_enable) { return ret; }

                  bool set = false;

                  switch (_skillId)
                  { case _kWildBoost:
                      set = matchInt(key_,Common.ConstManager.kElementWild);
                      break;

                    case _kPopBoost:
                      set = matchInt(key_,Common.ConstManager.kElementPop);
                      break;

                    case _kCoolBoost:
                      set = matchInt(key_,Common.ConstManager.kElementCool);
                      break;
                  }

                  return getRevise(set,ret); }



                /// <summary>
                /// Score multiplier from the score-up skills; like the other multipliers it is 1.0
                /// whenever nothing applies.
                /// </summary>
                public double skillScoreUp()
                { double ret = 1.0;
                  if (!_enable) { return ret; }

                  bool set = false;

                  switch (_skillId)
                  { case _kAllScoreUp: // 全コア値アップ
                      set = true;
                      break;

                    case _kScoreUpTime: // 何秒かスコア２倍になる
                      // The timed bonus applies while fewer than times seconds have passed since
                      // ignition. The first call after that moves the skill to kFinish and hides
                      // the icon, so this query is also what ends the effect.
                      if (_ignition == InGameConst.SkillIgnition.kIgnition)
                      { if (InGameCommon.getCommonTime() - _ignitionTime < _skillData.times)
                        { set = true; }
                        else
                        { _ignition = InGameConst.SkillIgnition.kFinish;
                          _grpIconDisp.active(false); }
                      }
                      break;

                    case _kNoDamage: // X回再生ダメージ時スコア２倍。
                      // Applies from the start while the state is still kNone;
                      // toughnessIgnitionEnd moving it to kFinish is what ends it.
                      if (_ignition == InGameConst.SkillIgnition.kNone)
                      { set = true; }
                      break;
                  }

                  return getRevise(set,ret); }

                /// <summary>
                /// Returns the element every note is forced to by the three All skills, or element_
                /// unchanged for any other skill or when disabled.
                /// </summary>
                public int skillAll(int element_)
                { int ret = element_;
                  if (!_enable) { return ret; }

                  switch (_skillId)
                  { case _kAllWild: // 全属性が火属性になる。
                      ret = Common.ConstManager.kElementWild;
                      break;

                    case _kAllPop: // 全属性が風属性になる。
                      ret = Common.ConstManager.kElementPop;
                      break;

                    case _kAllCool: // 全属性が大地属性になる。
                      ret = Common.ConstManager.kElementCool;
                      break;
                  }

                  return ret; }

                public double skillBaseUp(int key_)
                { double ret = 1.0;
                  if (!_enable) { return ret; }

                  bool set = false;

                  switch (_skillId)
                  { case _kWildUp:
                      set = matchInt(key_,Common.ConstManager.kElementWild);
                      break;

                    case _kPopUp:
                      set = matchInt(key_,Common.ConstManager.kElementPop);
                      break;

                    case _kCoolUp:
                      set = matchInt(key_,Common.ConstManager.kElementCool);
                      break;
                  }

                  return getRevise(set,ret); }

                /// <summary>
                /// Pressure multiplier, active only in kRun; toughnessIgnition sets kRun for
                /// pressure skills and isEndIgnition ends it after times seconds.
                /// </summary>
                public double skillPressure(int key_)
                { double ret = 1.0;
                  if (!_enable || _ignition != InGameConst.SkillIgnition.kRun) { return ret; }

                  bool set = false;

                  switch (_skillId)
                  { case _kWildPressure:
                      set = matchInt(key_,Common.ConstManager.kElementWild);
                      break;

                    case _kPopPressure:
                      set = matchInt(key_,Common.ConstManager.kElementPop);
                      break;

                    case _kCoolPressure:
                      set = matchInt(key_,Common.ConstManager.kElementCool);
                      break;
                  }

                  return getRevise(set,ret); }

                /// <summary>
                /// Toughness restored while the skill is armed (kIgnition), otherwise 0. Skill 18
                /// gives the flat effect; skill 19 and the phoenix give effect percent of max_, so
                /// max_ 1000 with effect 20 passes 200 to manualRand.
                /// </summary>
                public int skillToughnessAgain(int max_)
                { int ret = 0;
                  if (!_enable || _ignition != InGameConst.SkillIgnition.kIgnition) { return ret; }

                  switch (_skillId)
                  { case 18: // 破裂タフネスの発生時に一定量回復する
                      ret = (int)_skillData.effect;
                      break;

                    case 19: // 残された魂
                    case _kPhoenix: // タイラント不屈の守り手
                      ret = Common.Util.manualRand((double)max_ * ((double)_skillData.effect / 100));
                      break;
                  }

                  // A non-zero restore happens once: the state moves to kFinish, so later calls
                  // return 0. The phoenix cut-in plays with update_ set, so its animators run on
                  // unscaled time.
                  if (ret != 0)
                  { _ignition = InGameConst.SkillIgnition.kFinish;
                    if (_skillId == _kPhoenix) { playAnimation(true); } }

                  return ret; }



                /// <summary>
                /// Changes a timing judgement for skills 21, 22 and 26, and returns index_
                /// unchanged for any other skill or when disabled.
                /// </summary>
                public InGameConst.Judge skillJudgeChange(InGameConst.Judge index_)
                { InGameConst.Judge ret = index_;
                  
                  if (!_enable) { return ret; }

                  switch (_skillId)
                  { case 21: // 発動許可中の一定Perfectが、Perfect判定になる
                      if (index_ == InGameConst.Judge.kPerfect)
                      { if (skillCounter++ < _skillData.effect) { ret = InGameConst.Judge.kPerfect; _grpIconDisp.countDonw(); } }

                      // skillCounter is post-incremented. With effect 3, the first three Perfects
                      // see 0, 1 and 2 and each steps the icon counter down. After the third,
                      // skillCounter is 3 and the whole manager is disabled with its icon hidden.
                      if (skillCounter >= _skillData.effect)
                      { _enable = false; _grpIconDisp.active(false);}
                      
                      break;

                    case 22: // ランダムPerfect確立でPerfectになる。
                      // getRandDec is scaled by 100 and compared with effect, which acts as a
                      // percentage threshold.
                      if (index_ == InGameConst.Judge.kPerfect)
                      { double rand = Common.Util.getRandDec() * 100;
                        if (rand <= _skillData.effect) { ret = InGameConst.Judge.kPerfect; } }
                      break;

                    case 26: // 離しを遅らせてPerfect判定を出す。
                      // While armed, each non-Perfect judgement calls playAnimation and becomes
                      // Perfect until effect seconds have passed since ignition. The first such
                      // judgement after that ends the skill and hides the icon.
                      if (_ignition == InGameConst.SkillIgnition.kIgnition && index_ != InGameConst.Judge.kPerfect)
                      { playAnimation();
                          
                        if (InGameCommon.getCommonTime() - _ignitionTime < _skillData.effect) { ret = InGameConst.Judge.kPerfect; }
                        else
                        { _ignition = InGameConst.SkillIgnition.kFinish;
                          _grpIconDisp.active(false); }
                      } 

                      break;
                  }
                  
                  return ret; }

                /// <summary>
                /// Bad judgements get a second chance: skill 23 turns up to effect of them into
                /// Good while counting the icon down, and skill 24 does so at random, with effect
                /// as the percentage threshold.
                /// </summary>
                public InGameConst.Judge skillGarud(InGameConst.Judge index_)
                { InGameConst.Judge ret = index_;
                  
                  // Only Bad judgements reach the guard skills; Perfect, Good and every other
                  // judgement pass through untouched.
                  if (!_enable || ret != InGameConst.Judge.kBad) { return ret; }

                  switch (_skillId)
                  { case 23: // 四次元ポケット調整
                      if (skillCounter++ < _skillData.effect) { ret = InGameConst.Judge.kGood; _grpIconDisp.countDonw(); }

                      // Same post-increment count as skill 21: once effect Bad judgements have
                      // been absorbed, the manager disables itself and hides the icon.
                      if (skillCounter >= _skillData.effect)
                      { _enable = false; _grpIconDisp.active(false); }
                      
                      break;

                    case 24: // 一定確率でGood判定になる
                      double rand = Common.Util.getRandDec() * 100;
                      if (rand <= _skillData.effect)
                      { ret = InGameConst.Judge.kGood; }
                      break;
                  }

                  return ret; }

                /// <summary>
                /// Favorable multiplier of 1 + effect/100, only for the _kFavorable skill.
                /// </summary>
                public double skillFavoRevise()
                { double ret = 1.0;
                  if (!_enable || _skillId != _kFavorable) { return ret; }

                  return getRevise(true,ret); }

                /// <summary>
                /// Arms a toughness-triggered skill once toughness falls to condition percent or
                /// below; current_ 300 of max_ 1000 gives 30, which fires when condition is 30.
                /// kFinish and kRun block it but kIgnition does not, so a later low reading
                /// restarts _ignitionTime.
                /// </summary>
                public void toughnessIgnition(int current_, int max_)
                { if (!_enable || _ignition == InGameConst.SkillIgnition.kFinish || _ignition == InGameConst.SkillIgnition.kRun || _skillData.condId != _kIgnitionToughness) { return; }

                  double toughnessRatio = (double)current_ / (double)max_ * 100;
                  if (toughnessRatio > _skillData.condition) { return; }
                  
                  // Pressure skills go to kRun, the state that skillPressure and isEndIgnition
                  // check; all others go to kIgnition. scoreGage must be set, because its base
                  // value is recalculated right after.
                  _ignition = isPressureSkill ? InGameConst.SkillIgnition.kRun : InGameConst.SkillIgnition.kIgnition;
                  _ignitionTime = InGameCommon.getCommonTime();
                  scoreGage.calcBaseValue();
                  
                  playAnimation();
                }
                /// <summary>
                /// Ends the no-damage score bonus by moving _kNoDamage from kNone to kFinish, which
                /// stops skillScoreUp applying it, and hides the icon.
                /// </summary>
                public void toughnessIgnitionEnd()
                {if (!_enable || _ignition != InGameConst.SkillIgnition.kNone || _skillId != _kNoDamage) { return; }

                  _ignition = InGameConst.SkillIgnition.kFinish;
                  _grpIconDisp.active(false);}
                /// <summary>
                /// Arms the phoenix from kNone to kIgnition without any animation;
                /// skillToughnessAgain then returns its restore amount and plays the cut-in.
                /// </summary>
                public void toughnessIgnitionPhoenix()
                { if (!_enable || _skillId != _kPhoenix || _ignition != InGameConst.SkillIgnition.kNone) { return; }

                  _ignition = InGameConst.SkillIgnition.kIgnition; }



                /// <summary>
                /// Polls a kRun skill: once more than times seconds have passed, it moves to
                /// kFinish and returns true. The guard makes every later call return false, so true
                /// is reported on exactly one call.
                /// </summary>
                public bool isEndIgnition()
                { bool ret = false;
                  if (!_enable || _ignition != InGameConst.SkillIgnition.kRun) { return ret; }

                  if (InGameCommon.getCommonTime() - _ignitionTime > _skillData.times) { _ignition = InGameConst.SkillIgnition.kFinish; }

                  return _ignition == InGameConst.SkillIgnition.kFinish; }



                /// <summary>
                /// Sets isLastIgnitionSkill for _kScoreUpLast, _kFullCombo and _kFavorable while
                /// enabled, and clears it in every other case.
                /// </summary>
                public void setLastIgnitionSkill()
                { bool setValue = false;
                  switch (_skillId)
                  { case _kScoreUpLast:
                    case _kFullCombo:
                    case _kFavorable: setValue = true; break; }
                  
                  if (!_enable) { setValue = false; }
                  _lastIgnitionSkill = setValue; }

                /// <summary>
                /// Arms combo- or perfect-conditioned skills from kNone once the matching running
                /// count reaches condition, then stamps the time and starts the cut-in. Other
                /// conditions are left to the toughness methods.
                /// </summary>
                public void IgnitionConditionTotal()
                { if (!_enable || _ignition != InGameConst.SkillIgnition.kNone || (_skillData.condId != _kIgnitionCombo &&
                                                                                     _skillData.condId != _kIgnitionPerfect)) { return; }

                  switch (_skillData.condId)
                  { case _kIgnitionCombo  : if (countCombo >= _skillData.condition)   { _ignition = InGameConst.SkillIgnition.kIgnition; } break;
                    case _kIgnitionPerfect: if (countPerfect >= _skillData.condition) { _ignition = InGameConst.SkillIgnition.kIgnition; } break; }
                  
                  if (_ignition == InGameConst.SkillIgnition.kIgnition)
                  { _ignitionTime = InGameCommon.getCommonTime();
                    playAnimation(); }}

                /// <summary>
                /// Applies the effect percentage to d_ and rounds through manualRand; d_ 1000 with
                /// effect 10 gives 1100 before rounding.
                /// </summary>
                public int getLastScoreUpAfter(int d_)
                { return Common.Util.manualRand(d_ * (1 + (_skillData.effect / 100))); }



                // utility
                private bool matchInt(int key_,int tar_)
                { return key_ == tar_; }

                /// <summary>
                /// Shared multiplier formula: 1 + effect/100 when f_ is true, otherwise ret_, which
                /// every caller passes as 1.0.
                /// </summary>
                private double getRevise(bool f_,double ret_)
                { return f_ ? 1.0 + (_skillData.effect / 100): ret_; }



                // ignition component
                public void setCutinObject(string resourcePath_)
                { GameObject obj      = Util.getChild(parent._anchorCutinCenter, _kCutinSkillGrp);
                  // The cut-in, the skill-name string animator and the monitor cut-in are all
                  // looked up before the enable check, because deleteObject destroys all three
                  // when the skill is disabled. parent must already be set.
                  _grpStringAnimator  = Util.getChildComp<Animator>(parent._anchorCenter,_kUICenterSklGrp);
                  GameObject objMon   = Util.getChild(parent._anchorLinkMonitor,"Monitor_Cutin_Grp01");

                  _grpMain    = obj;
                  _grpMonitor = objMon;

                  // The icon display is created even for a disabled skill, so _grpIconDisp is
                  // never null afterwards; without setData, its active and endAnimation calls do
                  // nothing.
                  _grpIconDisp = new GroupSkillManagerDisplayClass(parent._anchorTop);

				  // An unknown skill id disables the manager here, so every later query returns
				  // its neutral value.
				  if (_skillData == null) { _enable = false;}

                  if (!_enable) { deleteObject(); return; }
				  
                  _grpIconDisp.setGroupLogo(resourcePath_);

                  _grpCutinAnimator = new ObjectPlayAnimator(obj.GetComponent<Animator>());

                  string unitLogoName = kGrpUnitLogoName + resourcePath_;
                  Texture unitLogo = ResourceManager.load2(unitLogoName).LoadAsset(unitLogoName, typeof(Texture)) as Texture;
                  Util.getChildComp<UITexture>(obj,_kGrpLogoName).mainTexture    = unitLogo;
                  Util.getChildComp<UILabel>(obj,"Label_Logo").text             = groupName;
                  // The skill name comes from the leader-skill table, keyed by _skillId formatted
                  // with padInt2Str.
                  Util.getChildComp<UILabel>(_grpStringAnimator.gameObject,"Ctrl_Motion/Label_SklGrp").text = Common.StringIchuManager.getString(Common.DataManager.lowFrequencyData.m_skill_leader[Common.Util.padInt2Str(_skillId,1)].skill_leader_name_id);

                  Util.getChildComp<UITexture>(objMon,_kGrpLogoName).mainTexture = unitLogo;
                  _grpMonitorAnimator = new ObjectPlayAnimator(objMon.GetComponent<Animator>());
                  Util.getChildComp<UILabel>(objMon,"Label_Logo").text             = groupName;

                  // Only the chosen cut-in target stays active. With none, neither object is shown
                  // and _hideGrp stays null, so playAnimation checks it for null.
                  if (optionCutin == Common.ConstManager.optionCutin.kFront)
                  { _hideGrp = new ObjectHide(obj,ObjectHide.HideType.kPosition,false);
                    obj.SetActive(true);
                    objMon.SetActive(false); }
                  else if (optionCutin == Common.ConstManager.optionCutin.kMonitor)
                  { _hideGrp = new ObjectHide(objMon,ObjectHide.HideType.kPosition,false);
                    obj.SetActive(false);
                    objMon.SetActive(true); }
                  else
                  { objMon.SetActive(false);
                    obj.SetActive(false); }

                  // Unlike _hideGrp, the string hider is always created, so playAnimation uses it
                  // without a null check.
                  _hideStr = new ObjectHide(_grpStringAnimator.gameObject,ObjectHide.HideType.kPosition,false);

                  // setData runs last, after the logo is set, and leaves the icon hidden until the
                  // first playAnimation.
                  _grpIconDisp.setData(_skillData); }

                /// <summary>
                /// igniType 1 is reported by getIgnitionStart and -1 by getIgnitionDuring; both
                /// return false when disabled.
                /// </summary>
                public bool getIgnitionStart()
                { if (!_enable) return false;
                  return _skillData.igniType == 1; }

                public bool getIgnitionDuring()
                { if (!_enable) return false;
                  return _skillData.igniType == -1; }

                /// <summary>
                /// Starts the cut-in on the first call and polls it on later calls. Returns true
                /// while it is still playing, and false once both the cut-in (counted as done for
                /// option none) and the skill-name string have ended, or when disabled. Nothing
                /// here resets _isAnimation, so the cut-in starts at most once.
                /// </summary>
                public bool playAnimation(bool update_ = false)
                { if (!_enable) return false;
                  int endCount = 0;

                  // animation用
                  if (!_isAnimation) 
                  { 
					if (optionCutin == Common.ConstManager.optionCutin.kFront)
					{  _grpCutinAnimator.play(ObjectPlayAnimator.kInOut); }
					else if (optionCutin == Common.ConstManager.optionCutin.kMonitor)
					{  _grpMonitorAnimator.play(ObjectPlayAnimator.kInOut); }

                    if (_hideGrp != null) { _hideGrp.animatorEnable(); }
                    _hideStr.animatorEnable();
                    _grpStringAnimator.Play(_kSklGrpAnimationInOut);
                      
                    // With update_ set, the animators use unscaled time, so they keep running
                    // while Time.timeScale is 0.
                    if (update_)
                    {_grpStringAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
                     if (_grpCutinAnimator != null)   { _grpCutinAnimator.anim.updateMode = AnimatorUpdateMode.UnscaledTime; }
                     if (_grpMonitorAnimator != null) { _grpMonitorAnimator.anim.updateMode = AnimatorUpdateMode.UnscaledTime; } }

                    // Set before the sounds and the icon, so the next call goes to the end check
                    // instead of starting the cut-in again.
                    _isAnimation = true;
                    atomSource.Play(_kSEGroupSkill1);
                    atomSource.Play(_kSEGroupSkill2);

                    _grpIconDisp.active(true); }
                  else { // 終了処理と終了判定
                    // Each finished part adds one to endCount; an object that is already inactive
                    // counts as finished and is deactivated. With option none, the cut-in part
                    // counts as done at once.
                    if (optionCutin == Common.ConstManager.optionCutin.kFront) 
                    { if (_grpCutinAnimator.isEnd || !_grpCutinAnimator.obj.activeInHierarchy)   { _grpCutinAnimator.obj.SetActive(false);   endCount++; } }
                    else if (optionCutin == Common.ConstManager.optionCutin.kMonitor)             
                    { if (_grpMonitorAnimator.isEnd || !_grpMonitorAnimator.obj.activeInHierarchy) { _grpMonitorAnimator.obj.SetActive(false); endCount++; } }
                    else if (optionCutin == Common.ConstManager.optionCutin.none)                                                              { endCount++; }
                      
                    if (_grpStringAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 || !_grpStringAnimator.gameObject.activeInHierarchy)  { _grpStringAnimator.gameObject.SetActive(false);                                    endCount++; }
                      
                    // When both parts are done, endAnimation hides the icon, but only for types 18
                    // to 20.
                    if (endCount >= 2) { _grpIconDisp.endAnimation(); }
                  }

				  return (endCount < 2); }

                /// <summary>
                /// Destroys the two cut-in objects and the skill-name string; _grpStringAnimator
                /// must already be set.
                /// </summary>
                public void deleteObject()
                { NGUITools.Destroy(_grpMain);
                  NGUITools.Destroy(_grpMonitor);
                  NGUITools.Destroy(_grpStringAnimator.gameObject); }

                /// <summary>
                /// In dangerous maniac mode, skills 18, 19 and 20 are disabled. The false is
                /// written back to InGameRapData.enableGroupSkill, so managers constructed
                /// afterwards also start disabled.
                /// </summary>
                public void setManiacMode()
                { if (!_enable) { return; }

                  if (parent._maniac.isModeDangerous)
                  { switch (_skillId)
                    { case 18: // 不屈の守り手
                      case 19: // 残された魂
                      case 20: // タイラント不屈の守り手
                        _enable = false;
                        InGameRapData.enableGroupSkill = _enable;
                        break; }}}
            }
			
            protected partial class SkillManager
            {
                private const string _kSPSpriteNumName = "InGame_ScoreNum_";          // スコアアップアイコン：数字スプライト
                private const string _kSPSpritePlusName = "InGame_ScoreNum_Plus";     // スコアアップアイコン：＋スプライト

                private const string _kSpriteNameSkillIcon = "CardIcon_Skill_";      // スキルアイコンスプライト名

                private const int _kScoreUpSkillDigit = 6;    // スキルアップアイコン：桁数

                private UISprite[] _scoreUpNumScore;                        // スコアアップ数字スプライト
                private ObjectNumGrid _scoreUpGrid;                         // グリッド制御：スコアアップ数字
                private GameObject _scoreUpObject;                          // スコア表示オブジェクト   

                /// <summary>
                /// Indexed by zero-based category; an entry stays null until set adds a skill of
                /// that category.
                /// </summary>
                private List<ISkill>[] _skillUseList;    // カードが持つスキル格納リスト

                private SkillCategoryData[]  _skillCategoryDataList; // 種類毎のデータリスト

                /// <summary>
                /// Categories in the order set first saw them; its count becomes _skillTypeMax in
                /// init.
                /// </summary>
                private List<int> _skillUseCategory;            // カードの持つスキルカテゴリ

                private List<SkillCategoryData>  _skillIgnitionList;    // 発動待機リスト
                private List<SkillCategoryData> _skillIgnitionSame;    // 発動待機リストシャッフル用

                private System.Random _skillSameRdm;       // シャッフル用

                private SkillInvocation[] _skillInvocation; // 発動タイミング格納用


                private int _skillTypeMax;              // 所持スキル種類数格納用

                private int _keepCategory;              // 現在発動しているスキルを維持するカテゴリ格納用

                private SkillCategoryData _keepSkillCategoryData; // 現在発動中のスキル情報を持つデータ

                private SkillEnableCategory _keepSkillEnableCategory; // 再適用ルーチンがあるスキル判定用

                private float  _keepResetTime;          // 残り表示時間

                private float  _keepEffectTime;         // 残り効果時間
                
                private int    _skillScoreCounter;      // スキル加算する回数

                private int    _skillScorePlus;         // スキルの加算結果
                
                private int    _skillToughness;         // 発動したスキル消費トフネス

                private bool   _skillRangeUp;           // スキル範囲増加フラグ

                private int    _skillRangeRank;         // 範囲増加値

                private GameObject _skillIconCtrl;        // スキルアイコン基本オブジェクト
                private ObjectGridSkillIcon _skillIconCtrlUIGrid; // グリッド制御：スキルアイコン

                private Util.AnimationKey _skillScoreUpAnimationKey; // スキルスコア表示アニメーションキー

                private SkillRelayClass[] _skillBurstIgnitionList; // 同時発動リレー格納リスト

                private string[] _spriteArray;        // スプライト表示用数字格納変数

                /// <summary>
                /// Seeds Util's random generator, and a separate System.Random for shuffling
                /// _skillIgnitionSame, from the tick count with its first nine digits dropped. This
                /// keeps the value within int.Parse range while it still changes between runs.
                /// </summary>
                public SkillManager()
                { System.DateTime getTm = System.DateTime.Now;
                  long rdm = getTm.Ticks;
                  Util.setRandomSeed(int.Parse(rdm.ToString().Substring(9))); 

                  // Both per-category arrays have kSkillCategoryIdxLimit slots, indexed by the
                  // zero-based category.
                  _skillUseList = new List<ISkill>[ConstManager.kSkillCategoryIdxLimit];

                  _skillCategoryDataList = new SkillCategoryData[ConstManager.kSkillCategoryIdxLimit];

                  _skillUseCategory = new List<int>();

                  _skillIgnitionList = new List<SkillCategoryData>();
                  _skillIgnitionSame = new List<SkillCategoryData>();

                  _skillSameRdm = new System.Random(int.Parse(System.DateTime.Now.Ticks.ToString().Substring(9)));

                  _skillTypeMax = 0;
                  _skillScorePlus = 0;
                  _skillScoreCounter = 0;
                  _skillRangeUp = false;

                  // 初期データ保持
                  _skillBurstIgnitionList = new SkillRelayClass[ConstManager.kSkillCategoryIdxLimit];
                  // Only indexes 3, 4 and 5 get an instance here; the other slots stay null.
                  _skillBurstIgnitionList[3]     = new SkillRelayClass();
                  _skillBurstIgnitionList[4]     = new SkillRelayClass();
                  _skillBurstIgnitionList[5]     = new SkillRelayClass(); }

                /// <summary>
                /// Registers one card skill. Unknown ids are ignored, and in dangerous maniac mode
                /// raw category 2 is skipped. Must be called for every card before init, which
                /// counts the categories.
                /// </summary>
                public void set(int id_,int card_,Common.ConstManager.rare rarity_)
                { Common.SkillDataManager.SkillStruct st = Common.SkillDataManager.getInstance().getSkillInfo(id_);
                  if (st == null) { return; }
                  if (main._maniac.isModeDangerous && st.category == 2) { return; }

                  ISkill revList = new SkillRelayClass();

                  // Master-data categories start at 1; the stored category is the zero-based array
                  // index.
                  revList.category   = st.category - 1;
                  revList.rank       = st.rank;
                  revList.level      = st.level;
                  revList.effect     = st.effect;
                  revList.condition  = st.condition;
                  revList.probability= st.probability;
                  revList.times      = st.times;
                  revList.addId      = st.addId;
                  revList.type       = (SkillInvocation)st.igni;
                  revList.cardId     = card_;
                  revList.rarity     = rarity_;

                  // Each skill records the toughnessGauge value current at registration.
                  revList.toughness  = toughnessGauge;

                  revList.textureIdx = main.textureClass.texutreIndex[card_];

                  // 各キーを設定
                  revList.setIgniKey();

                  revList.setInvocation();
                
				  revList.setSkillVoice();
				  
                  // The first skill of a category creates its list and records the category, so
                  // _skillUseCategory holds each used category once.
                  if (_skillUseList[revList.category] == null) { _skillUseList[revList.category] = new List<ISkill>();  // 空リストを生成 
                                                                 _skillUseCategory.Add(revList.category); }

                  List<ISkill> workList = _skillUseList[revList.category];
                  workList.Add(revList); // skill格納
                  _skillUseList[revList.category] = workList; }



                /// <summary>
                /// Builds the icon row once all skills are registered: one copy of the first child
                /// of Ctrl_Skill_Icon per used category, after which that template is removed.
                /// </summary>
                public void init()
                {  // 発動カテゴリ数取得
                  _skillTypeMax       = _skillUseCategory.Count;

                  _keepSkillEnableCategory = new SkillEnableCategory();

                  // アイコンオブジェクトロード
                  _skillIconCtrl = Util.getChild(main._anchorBottom,"InGame_Skill_Icon/Ctrl_Skill_Icon");
                  UnityEngine.Object.Destroy(_skillIconCtrl.GetComponent<PrideRia.UIGridAssist>());
                  
                  _skillIconCtrlUIGrid = new ObjectGridSkillIcon(_skillIconCtrl);  // UIGrid表示

                  GameObject ctrl = _skillIconCtrl.transform.GetChild(0).gameObject;    // Ctrl_Skill_0作成用

                  // アイコンオブジェクトをスキルカテゴリの数だけ生成
                  for (int i=0;i<ConstManager.kSkillCategoryIdxLimit;i++)
                  {  if (_skillUseList[i] == null) { continue;}
                     _skillCategoryDataList[i]               = new SkillCategoryData();
                     _skillCategoryDataList[i].count         = _skillUseList[i].Count;
                     // Marks which kept-skill categories exist; a score-up card skill, for
                     // example, sets score to true.
                     switch (i)
                     { case ConstManager.kSkillCategoryIdxScoreUp: _keepSkillEnableCategory.score = true; break;
                       case ConstManager.kSkillCategoryIdxToughness: _keepSkillEnableCategory.toughness = true; break;
                       case ConstManager.kSkillCategoryIdxRange: _keepSkillEnableCategory.range = true; break; }

                     // Each used category gets a clone of the template, so a deck with two
                     // categories yields two icons.
                     NGUITools.AddChild(_skillIconCtrl,ctrl); }

                  InGameCommon.reflexSetUIPanel(_skillIconCtrl.transform.parent.gameObject,
                                    InGameCommon.getRootUIPanel());

                  _skillScoreUpAnimationKey = Util.AnimationKey.kOn;

                  // 作成用のCtrl_Skill_0を削除
                  UnityEngine.Object.DestroyImmediate(ctrl);

                  // The template was removed with DestroyImmediate just before this, so it is
                  // already gone from the hierarchy when the grid is initialised, and only the
                  // clones remain.
                  _skillIconCtrlUIGrid.init();


                  _spriteArray = Util.getStringArrayFromNum(_kSPSpriteNumName); }

                /// <summary>
                /// Binds the popup score animator, which starts with key kOff, and the score-up
                /// digit sprites.
                /// </summary>
                public void setPath()
                { GameObject obj = Util.getChild(main._anchorTop,"InGame_PopScore/Ctrl_Pos/Ctrl_Num");
                  animScore = new ObjectAnimator(obj.GetComponent<Animator>(), Util.AnimationKey.kOff);


                  uint digit;
                  // 初期スコアアップ数字オブジェクトロード
                  _scoreUpObject = Util.getChild(obj,"Num_Score");  // スコアUP数字
                  UnityEngine.Object.Destroy(_scoreUpObject.GetComponent<PrideRia.UIGridAssist>());
                  _scoreUpGrid = new ObjectNumGrid(_scoreUpObject,true);      // UIGrid制御

                  // The last child is the plus sign and the rest are digits; 7 children bind Num_1
                  // to Num_6 and then Num_Plus.
                  digit = (uint)_scoreUpObject.transform.childCount;
                  System.Array.Resize(ref _scoreUpNumScore,(int)digit);
                  
                  // ToString("D1") gives the plain number, so the names are Num_1, Num_2 and so
                  // on.
                  for (int i=0;i<(int)(digit - 1);i++)
                  { _scoreUpNumScore[i] = Util.getChildComp<UISprite>(_scoreUpObject,"Num_" + (i+1).ToString("D1") ); }

                  _scoreUpNumScore[digit - 1] = Util.getChildComp<UISprite>(_scoreUpObject,"Num_Plus");

                  InGameCommon.reflexSetUIPanel(_scoreUpObject,InGameCommon.getRootUIPanel()); 

                  _scoreUpObject.SetActive(true); }
            }
        }
    }
}
