/*
 * Applies one group skill, looked up by id at construction, to an in-game live. Callers ask it for
 * score multipliers, element overrides, judgment upgrades and stamina recovery, and get a neutral
 * value when the skill is disabled or its type does not match. Activation is a state machine in
 * _ignition: kNone until a combo, perfect or stamina condition is met, kIgnition while active, and
 * kFinish once spent by time, count or use. kRun is reachable only through the ignition setter.
 * Set enable, optionCutin, groupName and cueSeeet before calling setCutinObject, which also turns
 * the skill off when no data was found; playAnimation then drives a single cut-in and reports when
 * it has closed.
 */
using UnityEngine;
using Scenes.Common;

namespace Scenes
{
    namespace InGame
    {
        public class GroupSkillManager
        {
            /// <summary>
            /// Skill definition from the data manager, or null when the id is unknown. Methods
            /// guarded by _enable read its fields without a null check, so _enable must stay false
            /// whenever this is null; setCutinObject enforces that.
            /// </summary>
            GroupSkillManagerData _skillData;
            const string _kFileName = "groupSkill";
            /// <summary>
            /// Defaults to false, so the effect methods return their neutral values until the
            /// enable setter turns the skill on.
            /// </summary>
            bool _enable;
            public bool enable
            {
                set { _enable = value; }
            }
            const string _kGrpLogoName = "GrpLogo";
            const string _kGrpAnimationInOut = "Cutin_Grp01_InOut";
            const string _kGrpAnimationOff = "Cutin_Grp01_Off";
            const string _kSklGrpAnimationInOut = "InGame_SklGrp_InOut";
            const string _kSklGrpAnimationOff = "InGame_SklGrp_Off";
            public const string kGrpUnitLogoName = "UnitLogo02_";
            /// <summary>
            /// Copied from the data's typeId and compared against the _k type constants; it stays 0
            /// when no data is found, and 0 matches no case.
            /// </summary>
            int _skillId;
            /// <summary>
            /// Common time at which the skill last ignited; the duration checks in skillBoost,
            /// skillJudgeChange and isEndIgnition subtract it from the current common time.
            /// </summary>
            double _ignitionTime;
            bool _lastIgnitionSkill;
            public double _cutinTime = 2d;
            public InGameConst.SkillIgnition ignition
            {
                get { return _ignition; }
                set { _ignition = value; }
            }
            public double ignitionTime
            {
                get { return _ignitionTime; }
            }
            public int countPerfect
            {
                get;
                set;
            }
            public int countCombo
            {
                get;
                set;
            }
            public bool isPhoenixEnd
            {
                get;
                set;
            }
            public ConstManager.optionCutin optionCutin
            {
                get;
                set;
            }
            public string groupName
            {
                get;
                set;
            }
            /// <summary>
            /// Activation state: kNone before the condition is met, kIgnition while active, kFinish
            /// once spent. This class never assigns kRun itself; that state comes only through the
            /// ignition setter, and isEndIgnition is what times it out.
            /// </summary>
            InGameConst.SkillIgnition _ignition;
            UnityEngine.Animator _grpStringAnimator;
            ObjectPlayAnimator _grpCutinAnimator;
            ObjectPlayAnimator _grpMonitorAnimator;
            /// <summary>
            /// Set by the first playAnimation call and never cleared, so the cut-in starts once per
            /// instance and later calls only poll it.
            /// </summary>
            bool _isAnimation;
            public CueSheet cueSeeet
            {
                get;
                set;
            }
            const string _kSEGroupSkill1 = "6_1";
            const string _kSEGroupSkill2 = "6_2";
            ObjectHide _hideGrp;
            ObjectHide _hideStr;
            /// <summary>
            /// Skill type ids matched against _skillId; the Wild, Pop and Cool variants pair with
            /// element keys 1, 2 and 3 in the methods below.
            /// </summary>
            const int _kWildUp = 1;
            const int _kPopUp = 2;
            const int _kCoolUp = 3;
            const int _kWildBoost = 4;
            const int _kPopBoost = 5;
            const int _kCoolBoost = 6;
            const int _kAllWild = 7;
            const int _kAllPop = 8;
            const int _kAllCool = 9;
            const int _kWildPressure = 10;
            const int _kPopPressure = 11;
            const int _kCoolPressure = 12;
            const int _kAllScoreUp = 13;
            const int _kScoreUpLast = 14;
            const int _kScoreUpTime = 15;
            const int _kNoDamage = 16;
            const int _kFullCombo = 17;
            const int _kHealing = 18;
            const int _kRecovery = 19;
            const int _kPhoenix = 20;
            const int _kPerfectChangeCount = 21;
            const int _kPerfectChangeProbability = 22;
            const int _kGarudCount = 23;
            const int _kGarudProbability = 24;
            const int _kFavorable = 25;
            const int _kPerfectTime = 26;
            // イグニッション加算条件
            const int _kIgnitionCombo = 1;
            const int _kIgnitionPerfect = 2;
            const int _kIgnitionToughness = 3;
            // イグニッション演出
            const int _kIgniTypeDuring = -1;
            const int _kIgniTypeStart = 1;
            const int _kIgniTypeClear = 2;
            const int _kIgniTypeFailed = 3;
            /// <summary>
            /// Use counter shared by the count-limited skills. It is post-incremented on each
            /// qualifying judgment, so with effect 3 the first three pass (counter 0, 1, 2) and
            /// every later one fails.
            /// </summary>
            int skillCounter
            {
                get;
                set;
            }

            #region 外部API
            public GroupSkillManager(int skillId_)
            {
                // The lookup may return null; _skillId then stays 0, and setCutinObject later
                // forces the skill off.
                _skillData = GroupSkillDataManager.getInstance().getGroupSkillInfo( skillId_ );
                if ( _skillData != null )
                    _skillId = (int)_skillData.typeId;
            }
            // スキル値取得（属性）
            public double skillBoost( int key_ )
            {
                // Multiplier for a note's element key: 1.0 when nothing matches, otherwise 1 +
                // effect/100 through GetRevise, so effect 20 gives 1.2.
                double ret = 1.0d;
                // スキルが無効ならば元の数値
                if ( !_enable ) return ret;
                // 一致するkeyかを返す
                bool flag = false;
                switch( _skillId )
                {
                    case _kWildUp:
                        flag = MatchInt( key_, 1 );
                        break;
                    case _kPopUp:
                        flag = MatchInt( key_, 2 );
                        break;
                    case _kCoolUp:
                        flag = MatchInt( key_, 3 );
                        break;
                    case _kWildBoost:
                        flag = MatchInt( key_, 1 );
                        break;
                    case _kPopBoost:
                        flag = MatchInt( key_, 2 );
                        break;
                    case _kCoolBoost:
                        flag = MatchInt( key_, 3 );
                        break;
                    case _kAllScoreUp:
                        flag = true;
                        break;
                    // Time-limited boost, active only in kIgnition. Once condition has elapsed
                    // since ignition, the state moves to kFinish and that same call already
                    // returns 1.0: with ignition at 30 and condition 10, a call at 35 boosts and a
                    // call at 40 finishes the skill.
                    case _kScoreUpTime:
                        if ( _ignition == InGameConst.SkillIgnition.kIgnition )
                        {
                            if ( ( InGameCommon.getCommonTime() - _ignitionTime ) >= _skillData.condition )
                                _ignition = InGameConst.SkillIgnition.kFinish;
                            else
                                flag = true;
                        }
                        break;
                    // Boosts only while the state is still kNone; toughnessIgnitionEnd moves it to
                    // kFinish, which ends the bonus.
                    case _kNoDamage:
                        if ( _ignition == InGameConst.SkillIgnition.kNone ) flag = true;
                        break;
                    default:
                        break;
                }
                return GetRevise( flag, ret );
            }
            public int skillAll( int element_ )
            {
                // The All types force the element to 1, 2 or 3; any other type, or a disabled
                // skill, passes element_ through unchanged.
                int ret = element_;
                if ( !_enable ) return ret;
                switch( _skillId )
                {
                    case _kAllWild:
                        ret = 1;
                        break;
                    case _kAllPop:
                        ret = 2;
                        break;
                    case _kAllCool:
                        ret = 3;
                        break;
                    default:
                        break;
                }
                return ret;
            }

            // スキル値プレッシャー
            public double skillPressure( int key_ )
            {
                // Pressure multiplier, applied only while ignited. Unlike the time-limited boost,
                // nothing in this method ends the kIgnition state.
                double ret = 1.0d;
                if ( !_enable ) return ret;
                if ( _ignition != InGameConst.SkillIgnition.kIgnition ) return ret;
                bool flag = false;
                switch( _skillId )
                {
                    case _kCoolPressure:
                        flag = MatchInt( key_, 3 );
                        break;
                    case _kPopPressure:
                        flag = MatchInt( key_, 2 );
                        break;
                    case _kWildPressure:
                        flag = MatchInt( key_, 1 );
                        break;
                    default:
                        break;
                }
                return GetRevise( flag, ret );
            }
            // 体力変動見直し
            public int skillToughnessAgain( int max_ )
            {
                // Stamina to add. Healing gives the flat effect; Recovery and Phoenix give effect
                // percent of max_ passed through Util.manualRand, so max_ 1000 with effect 30
                // passes 300.0. The result is 0 unless the skill is enabled and ignited.
                int ret = 0;
                if ( !_enable ) return ret;
                if (_ignition != InGameConst.SkillIgnition.kIgnition) return ret;
                switch (_skillId)
                {
                    case _kHealing:
                        ret = (int)_skillData.effect;
                        break;
                    case _kRecovery:
                    case _kPhoenix:
                        ret = Util.manualRand(max_ * (_skillData.effect / 100.0d));
                        break;
                    default:
                        break;
                }
                // A nonzero amount spends the skill, so recovery happens once, while a zero result
                // leaves it ignited for later calls. Phoenix also plays its cut-in on unscaled
                // time.
                if ( ret != 0 )
                {
                    _ignition = InGameConst.SkillIgnition.kFinish;
                    if (_skillId == _kPhoenix) playAnimation(true);
                }

                return ret;
            }
            // 判定見直し（判定データの更新。評価数等の見直しではないため留意）
            public InGameConst.Judge skillJudgeChange( InGameConst.Judge index_ )
            {
                // Returns the judgment, possibly upgraded; the judgment counts are not touched
                // here.
                InGameConst.Judge ret = index_;
                if ( !_enable ) return ret;
                double rand;
                switch ( _skillId )
                {
                    // Turns the first effect misses into perfects, counted with skillCounter.
                    case _kPerfectChangeCount:
                        if ( index_ == InGameConst.Judge.kMiss )
                        {
                            if( skillCounter++ < _skillData.effect) ret = InGameConst.Judge.kPerfect;
                        }
                        break;
                    case _kPerfectChangeProbability:
                        if ( index_ == InGameConst.Judge.kMiss )
                        {
                            // The roll is in [0,100) scaled from getRandDec; a miss becomes
                            // perfect when the roll is below effect.
                            rand = Util.getRandDec() * 100;
                            if (rand < _skillData.effect) ret = InGameConst.Judge.kPerfect;
                        }
                        break;
                    // While ignited, each non-miss judgment inside the effect window becomes
                    // perfect, and the first non-miss after the window moves the state to kFinish.
                    // Misses are left unchanged and do not end the window.
                    case _kPerfectTime:
                        if (_ignition == InGameConst.SkillIgnition.kIgnition)
                        {
                            if (index_ != InGameConst.Judge.kMiss)
                            {
                                // 演出
                                playAnimation(false);
                                // The playAnimation call above starts the cut-in on the first such
                                // judgment and only polls it afterwards. Here elapsed time is
                                // compared with effect, not condition: with effect 8 and ignition
                                // at 50, a hit at 57 becomes perfect and a hit at 58 finishes the
                                // skill.
                                if ( ( InGameCommon.getCommonTime() - _ignitionTime ) < _skillData.effect )
                                {
                                    ret = InGameConst.Judge.kPerfect;
                                }
                                else
                                {
                                    _ignition = InGameConst.SkillIgnition.kFinish;
                                }
                            }
                        }
                        break;
                }
                return ret;
            }
            // GARUD見直し（GOODガードするデータ更新。フルコンボの変更はしてないため、評価数等を変更するかは留意）
            public InGameConst.Judge skillGarud( InGameConst.Judge index_ )
            {
                // Only Miss and Bad can be raised, and only to Good; the full-combo state is not
                // changed here.
                InGameConst.Judge ret = index_;
                // ガード以下でないか、スキル無効なら以下の処理はいらない
                if (!_enable || ( index_ != InGameConst.Judge.kMiss && index_ != InGameConst.Judge.kBad ) ) return ret;
                double rand;
                switch ( _skillId )
                {
                    // Raises the first effect Miss or Bad judgments, counted with skillCounter.
                    case _kGarudCount:
                        if( skillCounter++ < _skillData.effect ) ret = InGameConst.Judge.kGood;
                        break;
                    // Raises a Miss or Bad when getRandDec() * 100 falls below effect.
                    case _kGarudProbability:
                        rand = Util.getRandDec() * 100;
                        if (rand < _skillData.effect) ret = InGameConst.Judge.kGood;
                        break;
                    default:
                        break;
                }
                return ret;
            }
            // 応援の見直し
            public double skillFavoRevise()
            {
                // Cheer multiplier, only for the Favorable type; effect 50 gives 1.5.
                double ret = 1.0d;
                if ( !_enable || _skillId != _kFavorable ) return ret;
                return GetRevise( true, ret );
            }
            // タフネス判定要素用 - 最後に立ち上げるスキル設定
            public void toughnessIgnition(int current_, int max_)
            {
                // Only stamina-conditioned skills that are neither finished nor running react
                // here. A state already in kIgnition passes this guard, so each qualifying call
                // restarts _ignitionTime.
                if ( !_enable || _ignition == InGameConst.SkillIgnition.kFinish || _ignition == InGameConst.SkillIgnition.kRun
                    || _skillData.condId != _kIgnitionToughness )
                    return;
                // Current stamina as a percentage: current_ 300 of max_ 1000 gives 30, which
                // ignites when condition is 30 or more. With max_ 0, a positive current_ gives
                // infinity and returns, while 0/0 gives NaN, which fails the comparison and
                // ignites.
                double hp = ( (double)current_ / (double)max_ ) * 100;
                if ( hp > _skillData.condition ) return;
                _ignition = InGameConst.SkillIgnition.kIgnition;
                _ignitionTime = InGameCommon.getCommonTime();
                playAnimation();
            }
            public void toughnessIgnitionEnd()
            {
                // Ends the NoDamage bonus by moving the state from kNone straight to kFinish.
                if ( !_enable || _ignition != InGameConst.SkillIgnition.kNone || _skillId != _kNoDamage ) return;
                _ignition = InGameConst.SkillIgnition.kFinish;
            }
            public void toughnessIgnitionPhoenix()
            {
                // Arms Phoenix without recording a time or playing the cut-in. skillToughnessAgain
                // then grants the recovery, finishes the skill and plays the cut-in.
                if (!_enable || _skillId != _kPhoenix || _ignition != InGameConst.SkillIgnition.kNone) return;
                _ignition = InGameConst.SkillIgnition.kIgnition;
            }
            // 終わるタイミングを測る
            public bool isEndIgnition()
            {
                bool ret = false;
                // Only a kRun state is timed, and it finishes once elapsed time strictly exceeds
                // times: with times 5 and ignition at 10, a check at 15 still returns false. Every
                // other state returns false.
                if ( !_enable || _ignition != InGameConst.SkillIgnition.kRun ) return ret;
                if( ( InGameCommon.getCommonTime() - _ignitionTime ) > _skillData.times )
                    _ignition = InGameConst.SkillIgnition.kFinish;
                return _ignition == InGameConst.SkillIgnition.kFinish ? true : false;
            }
            // 演出開始中
            public bool isAnimtion
            {
                get { return _isAnimation; }
            }
            public bool isLastIgnitionSkill
            {
                get { return _lastIgnitionSkill; }
            }
            // スコアアップが処理上一番最後に行う種類かを判別
            public bool isLastScoreUp
            {
                get { return _skillId == _kScoreUpLast ? true : false; }
            }
            public bool isLastScoreUpFullCombo
            {
                get { return _skillId == _kFullCombo ? true : false; }
            }
            // 最後の補助機能かを判別
            public bool isLastFavorableUp
            {
                get { return _skillId == _kFavorable ? true : false; }
            }
            // プレッシャー上が処理上一番最後に行う種類かを判別
            public bool isPressureSkill
            {
                // True for the three Pressure types whether or not the skill is enabled, as with
                // the other type checks here.
                get
                {
                    bool ret = false;
                    switch( _skillId )
                    {
                        case _kCoolPressure:
                        case _kPopPressure:
                        case _kWildPressure:
                            ret = true;
                            break;
                        default:
                            break;
                    }
                    return ret;
                    
                }
            }
            public bool isPhoenix
            {
                get { return _skillId == _kPhoenix ? true : false; }
            }
            // スキルがタフネス演出依存かを判別
            public void setLastIgnitionSkill()
            {
                // Flags ScoreUpLast, FullCombo and Favorable as skills applied last, and never
                // flags a disabled skill. Call it after the enable setter, because the stored flag
                // is not recomputed.
                bool flag = false;
                switch ( _skillId )
                {
                    case _kScoreUpLast:
                    case _kFullCombo:
                    case _kFavorable:
                        flag = true;
                        break;
                    default:
                        break;
                }
                // スキル無効なら元の数値
                if( !_enable ) flag = false;
                _lastIgnitionSkill = flag;
            }
            // 条件の取得（コンボ、パーフェクト）
            public void IgnitionConditionTotal()
            {
                // Fires only from kNone, so combo or perfect ignition happens at most once. The
                // caller fills countCombo and countPerfect before each call; with condition 50,
                // ignition happens on the first call where the count is 50 or more.
                if ( !_enable || _ignition != InGameConst.SkillIgnition.kNone 
                    || ( _skillData.condId != _kIgnitionCombo && _skillData.condId != _kIgnitionPerfect ) ) return;
                switch ( _skillData.condId )
                {
                    case _kIgnitionCombo:
                        if (countCombo >= _skillData.condition) _ignition = InGameConst.SkillIgnition.kIgnition;
                        break;
                    case _kIgnitionPerfect:
                        if (countPerfect >= _skillData.condition) _ignition = InGameConst.SkillIgnition.kIgnition;
                        break;
                    default:
                        break;
                }
                if ( _ignition == InGameConst.SkillIgnition.kIgnition )
                {
                    _ignitionTime = InGameCommon.getCommonTime();
                    playAnimation();
                }
            }
            /// <summary>
            /// Score with the last-applied bonus: d_ 1000 with effect 15 passes 1150.0 to
            /// Util.manualRand. It reads _skillData without checking _enable or ignition, so the
            /// caller must decide whether the skill applies.
            /// </summary>
            public int getLastScoreUpAfter( int d_ )
            {
                return Util.manualRand( d_ * ( 1.0d + _skillData.effect / 100.0d ) );
            }
            #endregion
            #region 内部処理
            bool MatchInt( int key_, int tar_ )
            {
                return key_ == tar_ ? true : false;
            }
            // 共通の補正
            double GetRevise( bool f_, double ret_ )
            {
                // The percentage replaces ret_ rather than scaling it, so a true flag always gives
                // 1 + effect/100.
                return f_ == false ? ret_ : 1.0d + _skillData.effect / 100.0d;
            }
            
            public void setCutinObject(string logoPath_, string strPath_, string resourcePath_, string grpStringPath_, string monitorPath_)
            {
                // The string object's Animator is fetched before the enable check, so strPath_
                // must resolve even for a disabled skill. logoPath_ and the monitor child must
                // resolve too, because the disabled branch deactivates them.
                var go = GameObject.Find(logoPath_);
				var grpstrGo = GameObject.Find(strPath_);
                _grpStringAnimator  = grpstrGo.GetComponent<UnityEngine.Animator>();
                var monitorGo       = GameObject.Find(monitorPath_ + "/Monitor_Cutin_Grp01");
                // Missing data forces the skill off, which keeps the guarded methods from reading
                // a null _skillData.
                if (_skillData == null) _enable = false;
                // The disabled path hides all three objects and leaves the animators unset;
                // playAnimation returns before it would use them.
                if ( !_enable )
                {
                    go.SetActive(false);
                    _grpStringAnimator.gameObject.SetActive(false);
                    monitorGo.SetActive(false);
                    return;
                }

                _grpCutinAnimator = new ObjectPlayAnimator(go.GetComponent<UnityEngine.Animator>(), null);
                // The same texture is applied to both the front logo and the monitor logo.
                var resource = ResourceManager.load2(resourcePath_);
                Texture texture = resource.Load(resourcePath_, typeof(Texture)) as Texture;
                go.transform.FindChild(_kGrpLogoName).gameObject.GetComponent<UITexture>().mainTexture = texture;
                Util.getChildComp<UILabel>(go, "Label_Logo").text = groupName;

                // The skill-name label text comes from the leader-skill master table, keyed by the
                // padded type id.
                GameObject.Find(grpStringPath_ + "/Ctrl_Motion/Label_SklGrp").GetComponent<UILabel>().text
                    = StringIchuManager.getString( DataManager.lowFrequencyData.m_skill_leader[Util.padInt2Str( _skillId, 1 )].skill_leader_name_id );
                
                monitorGo.transform.FindChild(_kGrpLogoName).transform.gameObject.GetComponent<UITexture>().mainTexture = texture;
                _grpMonitorAnimator = new ObjectPlayAnimator( monitorGo.GetComponent<UnityEngine.Animator>(), null );
                Util.getChildComp<UILabel>(monitorGo, "Label_Logo").text = groupName;
                // 再生先に応じて非表示にするものを変える
                if ( optionCutin == ConstManager.optionCutin.kFront )
                {
                    // Only the object matching optionCutin stays active and gets an ObjectHide.
                    // With any other option both are hidden and _hideGrp stays null, which
                    // playAnimation checks.
                    _hideGrp = new ObjectHide( go, ObjectHide.HideType.kPosition, false );
                    monitorGo.SetActive(false);
                }
                else if ( optionCutin == ConstManager.optionCutin.kMonitor )
                {
                    _hideGrp = new ObjectHide( monitorGo, ObjectHide.HideType.kPosition, false );
                    go.SetActive(false);
                }
                else
                {
                    monitorGo.SetActive( false );
                    go.SetActive( false );
                }
                // The skill-name string is shown whatever optionCutin is, so _hideStr always
                // exists on the enabled path.
                _hideStr = new ObjectHide( _grpStringAnimator.gameObject, ObjectHide.HideType.kPosition, false );
            }
			public bool getIgnitionStart(){
                if ( !_enable ) return false;
				// Compared with the start ignition-type value, while getIgnitionDuring checks the
				// during value.
				return _skillData.igniType == _kIgniTypeStart ? true : false;
			}
			public bool getIgnitionDuring(){
                if ( !_enable ) return false;
				return _skillData.igniType == _kIgniTypeDuring ? true : false;
			}
            #endregion
            
            public double cutinTime
            {
                get { return _cutinTime; }
            }
            
            /// <summary>
            /// Returns true while any part of the cut-in is still showing and false once all of
            /// them have closed.
            /// </summary>
            public bool playAnimation( bool update_ = false )
            {
                // 有効じゃないならアニメーションはなし
                if ( !_enable ) return false;
                // 非表示物の数
                int numHide = 0;
                // The first call starts the logo and string animations and the sound effects;
                // later calls fall to the else branch and only check for finished parts.
                if ( _isAnimation == false )
                {
                    if ( optionCutin == ConstManager.optionCutin.kFront )
                        _grpCutinAnimator.play((int)ObjectPlayAnimator.State.kCutin01In );
                    else if ( optionCutin == ConstManager.optionCutin.kMonitor )
                        _grpMonitorAnimator.play((int)ObjectPlayAnimator.State.kCutin01In );
                    if( _hideGrp != null ) _hideGrp.animatorEnable();
                    _hideStr.animatorEnable();
                    // アニメーション
                    _grpStringAnimator.Play( _kSklGrpAnimationInOut );
                    // Unscaled time keeps these animations running regardless of Time.timeScale;
                    // the Phoenix recovery path requests it.
                    if( update_ == true )
                    {
                        _grpStringAnimator.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
                        if( _grpCutinAnimator != null ) _grpCutinAnimator.anim.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
                        if( _grpMonitorAnimator != null ) _grpMonitorAnimator.anim.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
                    }
                    // フラグ
                    _isAnimation = true;
                    // SE再生
                    cueSeeet.play(_kSEGroupSkill1);
                    cueSeeet.play(_kSEGroupSkill2);
                }
                else
                {
                    // アニメーションが終わっている場合
                    if ( optionCutin == ConstManager.optionCutin.kFront )
                    {
                        // A part counts as hidden when its animation has ended or it is already
                        // inactive, and in either case it is deactivated.
                        if ( _grpCutinAnimator.isEnd || !_grpCutinAnimator.obj.activeInHierarchy )
                        {
                            _grpCutinAnimator.obj.SetActive( false );
                            ++numHide;
                        }
                    }
                    else if ( optionCutin == ConstManager.optionCutin.kMonitor )
                    {
                        if ( _grpMonitorAnimator.isEnd || !_grpMonitorAnimator.obj.activeInHierarchy )
                        {
                            _grpMonitorAnimator.obj.SetActive( false );
                            ++numHide;
                        }
                    }
                    else if ( optionCutin == ConstManager.optionCutin.kNone ) ++numHide;

                    // With the kNone option the logo part counts as already hidden, so only the
                    // string animation is waited on. normalizedTime at 1 or more means layer 0 has
                    // played through at least once.
                    if ( _grpStringAnimator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1
                        || !_grpStringAnimator.gameObject.activeInHierarchy )
                    {
                        _grpStringAnimator.gameObject.SetActive( false );
                        ++numHide;
                    }
                }
                // どちらも見えなくなったらOFF
                return ( numHide >= 2 ) ? false : true;
            }
        }
    }
}
