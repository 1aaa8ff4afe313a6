/*
 * Runs the in-game skill system. Each skill keeps its own parameters, a trigger object picked by
 * its type, and optional voice playback. Judgment callbacks (counter) advance those triggers. Each
 * invocation() call lets the idle skills of every used category try to fire. It keeps the highest
 * igniKey, breaks ties at random, and applies the winner: a score bonus, a toughness bonus, a
 * wider judgment range, or an element base-point boost. The getScoreUp, getToughness and
 * getRangeUp methods hand these effects to the rest of the game. SkillInvocationReset restarts a
 * category's triggers when its effect ends. Category numbers 0 to 5 are fixed in the switches, and
 * the manager's lists are indexed by them.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using Scenes.Common;
using Common.Data.Client;
using PrideRia;

// === スキルマネージャ ===
using Scenes.InGame;

namespace Scenes.InGame
{
    public partial class InGameMain
    {
        // スキル関連の基底クラス
        private partial class InGameInheritance // Skill MNGR
        {
            // スキルマネージャー
            protected partial class SkillManager
            {
                /// <summary>
                /// Base class for a concrete skill. It holds the skill's parameters, its trigger
                /// object and its voice playback state, and supplies protected helpers that
                /// SkillRelayClass exposes through ISkill.
                /// </summary>
                private class SkillInheritance
                {
                    protected int _category;
                    /// <summary>
                    /// Rank feeds the top digits of igniKey and, for category 2, becomes
                    /// _skillRangeRank, which sets how far getRangeUp widens judgments.
                    /// </summary>
                    protected int _rank;
                    protected int _level;
                    /// <summary>
                    /// Effect is the amount applied when this skill wins: the score bonus for
                    /// category 0, the toughness bonus for 1, and the element base-point revise for
                    /// 3 to 5. Burst skills also compare it to keep the stronger one.
                    /// </summary>
                    protected double _effect;
                    /// <summary>
                    /// Condition is the trigger threshold, and its meaning depends on type: elapsed
                    /// common time, a Perfect count, a Great-or-better streak length, or a
                    /// toughness percentage ceiling.
                    /// </summary>
                    protected int _condition;
                    /// <summary>
                    /// Probability is on a 0 to 100 scale and is compared in Judgment against
                    /// Util.getRandDec() scaled by 100.
                    /// </summary>
                    protected double _probability;
                    /// <summary>
                    /// Times is read by invocation() as the number of non-miss judgments a score
                    /// bonus lasts (category 0) and as the effect duration of a range skill
                    /// (category 2).
                    /// </summary>
                    protected double _times;
                    protected int _charId;
                    protected ConstManager.rare _rarity;
                    protected RandomNumber _rdm;
                    protected int _addId;
                    protected int _cardId;

                    public SkillInheritance()
                    {

                    }

                    /// <summary>
                    /// Filled by SetSkillVoice, and null when voices are disabled by policy or have
                    /// been released.
                    /// </summary>
                    protected List<CriAtomSource> _voiceList;             //!< 発声用AtomSourceリスト
                    protected List<PlayVoiceData> _voiceDataList;         //!< 発声用ボイスデータリスト
                    /// <summary>
                    /// Index-aligned with _voiceList: entry i is the cue name played on atom source
                    /// i.
                    /// </summary>
                    protected List<string> _voiceCueNameList;             //!< 発声用キュー名リスト
                    protected int _voiceCount;                            //!< 発生用ボイス数

                    public int category
                    {
                        get { return _category; }
                        set { _category = value; }
                    }

                    public int rank
                    {
                        get { return _rank; }
                        set { _rank = value; }
                    }

                    public int level
                    {
                        get { return _level; }
                        set { _level = value; }
                    }

                    public double effect
                    {
                        get { return _effect; }
                        set { _effect = value; }
                    }

                    public int condition
                    {
                        get { return _condition; }
                        set { _condition = value; }
                    }

                    public double probability
                    {
                        get { return _probability; }
                        set { _probability = value; }
                    }

                    public double times
                    {
                        get { return _times; }
                        set { _times = value; }
                    }

                    public int charId
                    {
                        get { return _charId; }
                        set { _charId = value; }
                    }

                    public ConstManager.rare rarity
                    {
                        get { return _rarity; }
                        set { _rarity = value; }
                    }

                    public RandomNumber rdm
                    {
                        get { return _rdm; }
                        set { _rdm = value; }
                    }

                    public int addId
                    {
                        get { return _addId; }
                        set { _addId = value; }
                    }

                    public int cardId
                    {
                        get { return _cardId; }
                        set { _cardId = value; }
                    }

                    /// <summary>
                    /// Selects which trigger class SetInvocation builds; a value outside the four
                    /// enum members leaves no trigger, so invocation() stays false.
                    /// </summary>
                    public SkillManager.SkillInvocation type { get; set; }
                    /// <summary>
                    /// Each skill owns its own trigger instance, so counters and timers are per
                    /// skill and are not shared with clones.
                    /// </summary>
                    protected SkillManager.ISkillInvocation skillInvocation { get; set; }
                    /// <summary>
                    /// Ranks skills: the highest key wins inside a category and again when the
                    /// cut-in is chosen.
                    /// </summary>
                    public int igniKey { get; set; }
                    public ToughnessManager toughness { get; set; }
                    public int textureIdx { get; set; }

                    // クローン作成
                    protected void Clone(ref SkillManager.ISkill tmp_)
                    {
                        // Copies the parameters into the new object; addId, textureIdx and igniKey
                        // are not copied here, so the clone keeps its own defaults for them.
                        tmp_.category = _category;
                        tmp_.charId = _charId;
                        tmp_.condition = _condition;
                        tmp_.effect = _effect;
                        tmp_.level = _level;
                        tmp_.probability = _probability;
                        tmp_.rank = _rank;
                        tmp_.rarity = _rarity;
                        tmp_.times = _times;
                        tmp_.rdm = _rdm;
                        tmp_.cardId = _cardId;
                        // Toughness is set before setInvocation runs, because SetInvocation hands
                        // it to the clone's new trigger.
                        tmp_.toughness = toughness;
                        // 発動条件をクローンに横流し
                        tmp_.type = this.type;
                        // 発動条件用のインスタンスを作成して、クローンに横流し
                        tmp_.setInvocation();
                    }

                    protected void SetIgniKey()
                    {
                        // Rank dominates the key as long as level*_kTimeTableDiv + rarity stays
                        // below 100000. For example, rank 2, level 3 and rarity 4 give 200000 +
                        // 3*_kTimeTableDiv + 4, which outranks any rank-1 skill under that bound.
                        igniKey = _rank * 100000 + _level * _kTimeTableDiv + (int)_rarity;
                    }

                    // ランダム取得
                    protected double Rand()
                    {
                        // Scales Util.getRandDec() by 100 onto the same 0 to 100 scale as
                        // _probability.
                        return (Util.getRandDec() * 100);
                    }

                    // 発動条件設定
                    protected void SetInvocation()
                    {
                        // Builds a fresh trigger on every call, discarding any counter or timer
                        // state the previous one held.
                        switch (type)
                        {
                            case SkillManager.SkillInvocation.kTime:
                                skillInvocation = new SkillManager.SkillInvocationTime();
                                break;

                            case SkillManager.SkillInvocation.kPerfect:
                                skillInvocation = new SkillManager.SkillInvocationPerfect();
                                break;

                            case SkillManager.SkillInvocation.kCombo:
                                skillInvocation = new SkillManager.SkillInvocationCombo();
                                break;

                            case SkillManager.SkillInvocation.kToughness:
                                skillInvocation = new SkillManager.SkillInvocationToughness();
                                break;
                        }

                        // Only condition, probability and toughness are handed over; resetTime
                        // stays at its default until setResetTime is called from
                        // SkillInvocationReset.
                        if (skillInvocation != null)
                        {
                            skillInvocation.condition = condition;
                            skillInvocation.probability = probability;
                            skillInvocation.toughness = toughness;
                        }
                    }

                    //スキル用ボイス設定
                    protected void SetSkillVoice()
                    {
                        // Assigned before the policy check, so the voice data list is set even
                        // when voices end up disabled.
                        _voiceDataList = DataManager.cardIdToInGameSkillVoice((ushort)cardId);

                        // キャラクターボイスの設定状況を確認する
                        if (!DataManager.isCharaVoicePlayPolicyCardId((ushort)cardId, 2))
                        {
                            // Nulling both lists and zeroing the count makes PlaySkillVoice return
                            // at its guard.
                            this._voiceList = null;
                            this._voiceCueNameList = null;
                            this._voiceCount = 0;
                            return;
                        }

                        _voiceList = new List<CriAtomSource>();
                        _voiceCueNameList = new List<string>();

                        // AtomSource初期設定
                        for (int kickCnt = 0; kickCnt < _voiceDataList.Count; kickCnt++)
                        {
                            // ボイスデータが存在しない場合、再生リストへの登録は行わない
                            if (!_voiceDataList[kickCnt].exists)
                            {
                                // Entries without data are skipped, so the play lists can be
                                // shorter than the voice data list.
                                continue;
                            }

                            // ボイスデータが取得できているので再生設定を行う
                            CueSheet cueSheet = SoundManager.checkCueList(_voiceDataList[kickCnt].cueSheetName);


                            // Cue Sheetが登録していない場合には新規に登録
                            if (cueSheet == null)
                            {
                                // A sheet not yet registered is added and its atom source
                                // configured here. An already registered sheet's atom source is
                                // reused as is, so volume is set only when the sheet is first
                                // added: 0 if liveVoiceCutInSetting is non-zero, otherwise
                                // voiceLiveVolume.
                                CriAtomSource voice = SoundManager.addCueList(
                                                                _voiceDataList[kickCnt].cueSheetName, false,
                                                                _voiceDataList[kickCnt].cueSheetFullPath, 0).getAtom();
                                // 音量設定は初回時のみ行う
                                voice.volume = ((DataManager.optionData.liveVoiceCutInSetting != 0) 
                                                    ? 0.0f : (float)DataManager.optionData.voiceLiveVolume);

                                // リストに登録
                                _voiceList.Add(voice);
                            }
                            else
                            {
                                // 既に設定されているCue Sheetの参照をリストに登録する
                                _voiceList.Add(cueSheet.getAtom());
                            }

                            // 発声用キューリスト作成
                            _voiceCueNameList.Add(_voiceDataList[kickCnt].cueName);
                        }
                        // 発声するボイス数を格納
                        _voiceCount = _voiceList.Count;
                    }

                    //スキル用ボイス再生
                    protected void PlaySkillVoice()
                    {
                        // Returns silently when voices were disabled by policy, released, or none
                        // had data.
                        if (_voiceCount < 1 || _voiceList == null || this._voiceCueNameList == null) return;
                        // ランダムにAtomSourceを算出し、そのAtomSourceのキューシートを再生設定
                        int randomNumber = (int)Util.getRand(0, (uint)_voiceCount);
                        // Uses the same random index into both lists, so the atom source and its
                        // cue name stay paired.
                        _voiceList[randomNumber].Play(_voiceCueNameList[randomNumber]);

                    }
                }


                /// <summary>
                /// Back-reference used to set main._skillScoreUpAnimationKey for bursts and to read
                /// main._maniac in counter.
                /// </summary>
                public InGameInheritance main { get; set; }                         //!< ゲームコンポーネント
                /// <summary>
                /// Plays animation 0 when a score skill starts and animation 1 when getScoreUp ends
                /// it; invocation() may also disable it.
                /// </summary>
                public ObjectAnimator animScore { get; set; }                       //!< スコアゲージアニメ呼び出し
                /// <summary>
                /// cutin.during holds the common time of the last cut-in, which invocation() uses
                /// to space cut-ins apart.
                /// </summary>
                public CutinManager    cutin    { get; set; }                       //!< カットイン呼び出し
                /// <summary>
                /// Burst skills write their effect into elementBasePointRevise and then call
                /// calcBaseValue.
                /// </summary>
                public ScoreManager scoreGauge { get; set; }                        //!< スコアゲージクラス
                public ToughnessManager toughnessGauge { get; set; }                //!< 粘りゲージクラス

                /// <summary>
                /// Shared settings and the probability roll for the four trigger classes; each
                /// subclass decides when the roll is taken.
                /// </summary>
                private class SkillInvocationInheritance
                {
                    public SkillInvocationInheritance()
                    {

                    }

                    public int condition { get; set; }
                    public double probability { get; set; }
                    /// <summary>
                    /// Common time of the last SkillInvocationReset for this skill;
                    /// SkillInvocationTime uses it as its new start.
                    /// </summary>
                    public float resetTime { get; set; }
                    public ToughnessManager toughness { get; set; }

                    protected bool Judgment() {
                        // Passes when the scaled random draw is at most probability; for example,
                        // probability 30 passes for draws up to 30.
                        return (probability >= (Util.getRandDec() * 100));
                    }
                }

                /// <summary>
                /// Trigger that fires after a streak of Great-or-better judgments.
                /// </summary>
                private class SkillInvocationCombo : SkillManager.SkillInvocationInheritance, SkillManager.ISkillInvocation
                {
                    private int _count;

                    public SkillInvocationCombo()
                    {
                        _count = 0;
                    }

                    public bool invocation()
                    {
                        // Reaching the streak length takes one roll, and the count is cleared
                        // whether the roll passes or not. For example, with condition 10, the
                        // tenth straight Perfect or Great takes a roll and counting restarts at 0.
                        bool tmp = (_count >= condition);
                        if (tmp)
                        {
                            tmp = Judgment();
                            _count = 0;
                        }
                        return tmp;
                    }

                    public void reset(bool half_)
                    {
                        // Ignores half_: the streak restarts from zero for the winning skill and
                        // for the others alike.
                        _count = 0;
                    }

                    public void countUp(InGameConst.Judge index_)
                    {
                        // Any judgment other than Perfect or Great breaks the streak.
                        if (index_ == InGameConst.Judge.kPerfect || index_ == InGameConst.Judge.kGreat)
                        {
                            _count += 1;
                        }
                        else {
                            _count = 0;
                        }
                    }

                    /// <summary>
                    /// Explicit interface members forward to the inherited auto-properties, so both
                    /// views read and write one value.
                    /// </summary>
                    int ISkillInvocation.condition
                    {
                        get { return condition; }
                        set { condition = value; }
                    }

                    double ISkillInvocation.probability
                    {
                        get { return probability; }
                        set { probability = value; }
                    }

                    float ISkillInvocation.resetTime
                    {
                        get { return resetTime; }
                        set { resetTime = value; }
                    }

                    ToughnessManager ISkillInvocation.toughness
                    {
                        get { return toughness; }
                        set { toughness = value; }
                    }

                }

                /// <summary>
                /// Trigger driven by the toughness gauge instead of judgments or time.
                /// </summary>
                private class SkillInvocationToughness : SkillManager.SkillInvocationInheritance, SkillManager.ISkillInvocation
                {
                    private const float _kDivNum   = 2f;

                    private float _times;
                    private float _diff;
                    private float _current;
                    private float _plus;
                    private bool _ignition;

                    public SkillInvocationToughness()
                    {

                    }

                    /// <summary>
                    /// Judgments do not affect this trigger, and reset leaves it unchanged as well.
                    /// </summary>
                    public void countUp(InGameConst.Judge index_)
                    {

                    }

                    public bool invocation()
                    {
                        // Takes no probability roll and keeps no state, so it reports true on
                        // every check while the gauge percentage is at or below condition. It
                        // needs toughness assigned, which SetInvocation copies from the skill.
                        return (toughness.parsent <= condition);
                    }

                    public void reset(bool half_)
                    {

                    }

                    int ISkillInvocation.condition
                    {
                        get { return condition; }
                        set { condition = value; }
                    }

                    double ISkillInvocation.probability
                    {
                        get { return probability; }
                        set { probability = value; }
                    }

                    float ISkillInvocation.resetTime
                    {
                        get { return resetTime; }
                        set { resetTime = value; }
                    }

                    ToughnessManager ISkillInvocation.toughness
                    {
                        get { return toughness; }
                        set { toughness = value; }
                    }
                }

                /// <summary>
                /// Contract the skills use to drive their triggers: counting judgments, testing for
                /// a fire, and resetting after a category's effect ends.
                /// </summary>
                private interface ISkillInvocation
                {
                    int condition { get; set; }

                    double probability { get; set; }

                    float resetTime { get; set; }

                    ToughnessManager toughness { get; set; }

                    bool invocation();

                    /// <summary>
                    /// half_ is true for the non-winning skills of a category; the Time and Perfect
                    /// triggers then keep part of their progress.
                    /// </summary>
                    void reset(bool half_);

                    void countUp(InGameConst.Judge index_);
                }

                /// <summary>
                /// Trigger that fires once condition units of common time have passed since its
                /// last start, plus any credit carried over from a half reset.
                /// </summary>
                private class SkillInvocationTime : SkillManager.SkillInvocationInheritance, SkillManager.ISkillInvocation
                {
                    private const float _kDivNum   = 2f;

                    private float _times;
                    private float _diff;
                    private float _current;
                    private float _plus;
                    private bool _ignition;

                    public SkillInvocationTime()
                    {
                        // Starts with no credit and a start time of 0, until the first fire or
                        // reset moves it.
                        _times = 0f;
                        _plus  = 0f;
                    }

                    public void countUp(InGameConst.Judge index_)
                    {

                    }

                    public bool invocation()
                    {
                        _current = (float)InGameCommon.getCommonTime();
                        // _diff is the time since the last start, and _plus is the credit carried
                        // over from a half reset.
                        _diff = _current - _times;
                        // For example, with condition 20, a start at 100 and _plus 6, a check at
                        // time 114 gives a diff of 14; 14 + 6 >= 20, so a roll is taken.
                        bool tmp = (_diff + _plus >= condition);
                        if (tmp)
                        {
                            // Whether or not the roll passes, the timer restarts at the current
                            // time and the credit is used up; _ignition remembers the roll's
                            // outcome for the next reset.
                            _ignition = tmp = Judgment();
                            _times = _current;
                            _diff  = 0f;
                            _plus  = 0f;
                        }
                        return tmp;
                    }

                    public void reset(bool half_)
                    {
                        // A half reset grants credit: half of condition if the last roll passed,
                        // otherwise half of the last measured _diff. For example, condition 15
                        // gives 7.5, and a _diff of 12 gives 6; the int-by-float division keeps
                        // fractions.
                        if (half_)
                        {
                            if (_ignition)
                            {
                                _plus = condition / _kDivNum;
                            }
                            else {
                                _plus = _diff / _kDivNum;
                            }
                        }
                        // The timer restarts from the reset moment set through setResetTime; a
                        // full reset leaves _plus untouched.
                        _times = resetTime;
                    }

                    int ISkillInvocation.condition
                    {
                        get { return condition; }
                        set { condition = value; }
                    }

                    double ISkillInvocation.probability
                    {
                        get { return probability; }
                        set { probability = value; }
                    }

                    float ISkillInvocation.resetTime
                    {
                        get { return resetTime; }
                        set { resetTime = value; }
                    }

                    ToughnessManager ISkillInvocation.toughness
                    {
                        get { return toughness; }
                        set { toughness = value; }
                    }
                }

                /// <summary>
                /// Trigger that counts Perfect judgments, which need not be consecutive.
                /// </summary>
                private class SkillInvocationPerfect : SkillManager.SkillInvocationInheritance, SkillManager.ISkillInvocation
                {
                    private const float _kDivNum = 2f;
                    private int _count;
                    
                    public SkillInvocationPerfect()
                    {
                        _count = 0;
                    }

                    public bool invocation()
                    {
                        // As with the combo trigger, reaching the count takes one roll and clears
                        // the count either way.
                        bool tmp = (_count >= condition);
                        if (tmp)
                        {
                            tmp = Judgment();
                            _count = 0;
                        }
                        return tmp;
                    }

                    public void reset(bool half_)
                    {
                        if (half_)
                        {
                            // Halves progress for non-winners, so 7 Perfects become floor(3.5) =
                            // 3; a full reset keeps the count unchanged.
                            _count = Util.manualFloor(_count / _kDivNum);
                        }
                    }

                    public void countUp(InGameConst.Judge index_)
                    {
                        // Other judgments neither add to the count nor clear it.
                        if (index_ == InGameConst.Judge.kPerfect ) _count += 1;
                    }

                    int ISkillInvocation.condition
                    {
                        get { return condition; }
                        set { condition = value; }
                    }

                    double ISkillInvocation.probability
                    {
                        get { return probability; }
                        set { probability = value; }
                    }

                    float ISkillInvocation.resetTime
                    {
                        get { return resetTime; }
                        set { resetTime = value; }
                    }

                    ToughnessManager ISkillInvocation.toughness
                    {
                        get { return toughness; }
                        set { toughness = value; }
                    }
                
                }

                /// <summary>
                /// Values match the cases in SetInvocation; any other value yields no trigger.
                /// </summary>
                public enum SkillInvocation
                {
                    kTime       = 1,
                    kPerfect    = 2,
                    kCombo      = 3,
                    kToughness  = 4
                }

                // HPゲージ・HPポップのアニメーションキー（Util.AnimationKeyの値）
                public enum SKILLANIMATIONKEY
                {
                    /// <summary>
                    /// Several members share the value of Util.AnimationKey.kOff, so those members
                    /// compare equal to each other.
                    /// </summary>
                    kToughnessUp           = (int)Util.AnimationKey.kInOut,    // 回復：入待機出
                    kToughnessDown         = (int)Util.AnimationKey.kOn,       // ダメージ：点灯
                    kToughnessNonAnimation = (int)Util.AnimationKey.kOff,
                    kBase                  = (int)Util.AnimationKey.kOff,      // 通常表示
                    kOn                    = (int)Util.AnimationKey.kLoop,     // 警告色：InGame_HpGaugeColor_Loop
                    kOff                   = (int)Util.AnimationKey.kOff       // 警告色：InGame_HpGaugeColor_Off
                }

                /// <summary>
                /// The public face of a skill, held in the manager's use lists and passed to the
                /// cut-in; SkillRelayClass implements it.
                /// </summary>
                public interface ISkill
                {
                    int category { get; set; }

                    int rank { get; set; }

                    int level { get; set; }

                    double effect { get; set; }

                    int condition { get; set; }

                    double probability { get; set; }

                    double times { get; set; }

                    int charId { get; set; }

                    int addId { get; set; }

                    ConstManager.rare rarity { get; set; }

                    RandomNumber rdm { get; set; }

                    int cardId { get; set; }

                    int textureIdx { get; set; }

                    SkillManager.SkillInvocation type { get; set; }

                    int igniKey { get; set; }

                    ToughnessManager toughness { get; set; }

                    bool invocation();

                    /// <summary>
                    /// Returns a copy that carries its own freshly built trigger.
                    /// </summary>
                    SkillManager.ISkill clone();

                    void setInvocation();

                    void reset(bool half_);

                    void setResetTime(float times_);

                    void countUp(InGameConst.Judge index_);

                    void setIgniKey();

                    void setSkillVoice();

                    void playSkillVoice();

                    void releaseSkillVoice();
                }

                /// <summary>
                /// Concrete skill: each ISkill call forwards to the protected helpers or to the
                /// trigger, with null checks where no trigger was built.
                /// </summary>
                private class SkillRelayClass : SkillManager.SkillInheritance, SkillManager.ISkill
                {
                    public SkillRelayClass()
                    {

                    }

                    public SkillManager.ISkill clone()
                    {
                        SkillManager.ISkill tmp = new SkillManager.SkillRelayClass();
                        // Clone fills in the new object and then has it build its own trigger.
                        Clone(ref tmp);
                        return tmp;
                    }

                    // スキルを発動できるか
                    public bool invocation()
                    {
                        // A skill whose type matched no trigger never fires.
                        return ((skillInvocation != null) ? skillInvocation.invocation() : false);
                    }

                    // 発動条件設定
                    public void setInvocation()
                    {
                        SetInvocation();
                    }

                    public void reset(bool half_)
                    {
                        if (skillInvocation != null)
                        {
                            skillInvocation.reset(half_);
                        }
                    }

                    public void setResetTime(float times_)
                    {
                        if (skillInvocation != null)
                        {
                            skillInvocation.resetTime = times_;
                        }
                    }

                    public void countUp(InGameConst.Judge index_)
                    {
                        if (skillInvocation != null)
                        {
                            skillInvocation.countUp(index_);
                        }
                    }

                    public void setIgniKey()
                    {
                        SetIgniKey();
                    }

                    public void setSkillVoice()
                    {
                        SetSkillVoice();
                    }

                    public void playSkillVoice()
                    {
                        PlaySkillVoice();
                    }

                    public void releaseSkillVoice()
                    {
                        // Removes cue sheets by the names in the voice data list for the first
                        // _voiceCount entries, then drops both play lists so playSkillVoice
                        // returns at its guard.
                        for (int loop = 0; loop < _voiceCount; ++loop)
                        {
                            SoundManager.removeCueList(_voiceDataList[loop].cueSheetName);
                        }
                        if (this._voiceCueNameList != null)
                        {
                            this._voiceCueNameList.Clear();
                            this._voiceCueNameList = null;
                        }
                        if (this._voiceList != null)
                        {
                            this._voiceList.Clear();
                            this._voiceList = null;
                        }
                    }

                    /// <summary>
                    /// Explicit ISkill members forward to the inherited properties, so the
                    /// interface and the class share one value.
                    /// </summary>
                    int SkillManager.ISkill.category
                    {
                        get { return category; }
                        set { category = value; }
                    }

                    int SkillManager.ISkill.rank
                    {
                        get { return rank; }
                        set { rank = value; }
                    }

                    int SkillManager.ISkill.level
                    {
                        get { return level; }
                        set { level = value; }
                    }

                    double SkillManager.ISkill.effect
                    {
                        get { return effect; }
                        set { effect = value; }
                    }

                    int SkillManager.ISkill.condition
                    {
                        get { return condition; }
                        set { condition = value; }
                    }

                    double SkillManager.ISkill.probability
                    {
                        get { return probability; }
                        set { probability = value; }
                    }

                    double SkillManager.ISkill.times
                    {
                        get { return times; }
                        set { times = value; }
                    }

                    int SkillManager.ISkill.charId
                    {
                        get { return charId; }
                        set { charId = value; }
                    }

                    int SkillManager.ISkill.addId
                    {
                        get { return addId; }
                        set { addId = value; }
                    }

                    ConstManager.rare SkillManager.ISkill.rarity
                    {
                        get { return rarity; }
                        set { rarity = value; }
                    }

                    RandomNumber SkillManager.ISkill.rdm
                    {
                        get { return rdm; }
                        set { rdm = value; }
                    }

                    int SkillManager.ISkill.cardId
                    {
                        get { return cardId; }
                        set { cardId = value; }
                    }

                    int SkillManager.ISkill.textureIdx
                    {
                        get { return textureIdx; }
                        set { textureIdx = value; }
                    }

                    SkillManager.SkillInvocation SkillManager.ISkill.type
                    {
                        get { return type; }
                        set { type = value; }
                    }

                    int SkillManager.ISkill.igniKey
                    {
                        get { return igniKey; }
                        set { igniKey = value; }
                    }

                    ToughnessManager SkillManager.ISkill.toughness
                    {
                        get { return toughness; }
                        set { toughness = value; }
                    }

                }

                /// <summary>
                /// Per-category activation state: the skills that fired in this pass, the winner
                /// chosen from them, and, for timed effects, their start time and duration.
                /// </summary>
                private class SkillCategoryData
                {
                    private List<SkillManager.ISkill> _keepSkill;
                    private System.Random _rdm;

                    public SkillCategoryData()
                    {
                        skill = new List<SkillManager.ISkill>();
                        _keepSkill = new List<SkillManager.ISkill>();
                        // Seeds this category's tie-break generator from the trailing digits of
                        // the current tick count.
                        _rdm = new System.Random(int.Parse(DateTime.Now.Ticks.ToString().Substring(9)));
                        ignitionNum = 0;
                    }

                    /// <summary>
                    /// Marks a category whose effect is active; invocation() skips rolling its
                    /// skills while this is set.
                    /// </summary>
                    public bool isRun { get; set; }

                    public bool ignition { get; set; }

                    public List<SkillManager.ISkill> skill { get; set; }

                    /// <summary>
                    /// Number of skills registered in this category's use list, used as the loop
                    /// bound over it; burst handling decrements it when it drops a skill.
                    /// </summary>
                    public int count { get; set; }

                    public SkillManager.ISkill ignitionSkill { get; set; }

                    public float effectStartTime { get; set; }

                    /// <summary>
                    /// Holds a duration taken from the winner's times, not an end time; the effect
                    /// expires once now minus effectStartTime reaches it.
                    /// </summary>
                    public float effectEndTime { get; set; }

                    /// <summary>
                    /// Highest igniKey seen since the last reset; because it starts at 0, only
                    /// positive keys are ever kept.
                    /// </summary>
                    private int ignitionNum { get; set; }

                    public void setUseSkill(SkillManager.ISkill skill_)
                    {
                        // Keeps every skill tied at the highest key; for example, keys 300010,
                        // 200020 and 300010 leave the first and third.
                        if (skill_.igniKey > ignitionNum)
                        {
                            _keepSkill.Clear();
                            _keepSkill.Add(skill_);
                            ignitionNum = skill_.igniKey;
                        }
                        else if (skill_.igniKey == ignitionNum )
                        {
                            _keepSkill.Add(skill_);
                        }
                    }

                    public void commit()
                    {
                        // Picks uniformly among the tied skills, and expects setUseSkill to have
                        // kept at least one.
                        ignitionSkill = _keepSkill[_rdm.Next(0,_keepSkill.Count)];
                    }

                    /// <summary>
                    /// ignitionSkill, count and the effect times are left as they were, so later
                    /// code can still read the last winner.
                    /// </summary>
                    public void reset()
                    {
                        skill.Clear();
                        _keepSkill.Clear();
                        ignitionNum = 0;
                        isRun       = false;
                        ignition    = false;
                    }

                }

                // スキルカテゴリー有効設定
                private class SkillEnableCategory
                {
                    public SkillEnableCategory()
                    {
                    }

                    /// <summary>
                    /// Of these flags, only score is read here, by getScoreUp.
                    /// </summary>
                    public bool score { get; set; }

                    public bool toughness { get; set; }

                    public bool range { get; set; }

                    public bool burstWild { get; set; }

                    public bool burstCool { get; set; }

                    public bool burstPop { get; set; }
                }

                public GameObject skillCtrl
                {
                    get { return _skillIconCtrl; }
                }

                // 開始初期化
                public void invocation()
                {
                    // Disables the score animation on each call, unless onceStart is set; in that
                    // case this one call leaves it running and clears the flag.
                    if (animScore.enabled)
                    {
                        if (!(animScore.onceStart))
                        {
                            animScore.disable();
                        }
                        else
                        {
                            animScore.onceStart = false;
                        }
                    }

                    // データなしの場合
                    if (_skillTypeMax < 1)
                    {
                        // With no categories registered there is nothing to roll or apply,
                        // although the animation step above has still run.
                        return;
                    }

                    // Both lists are rebuilt on every call and feed only this call's cut-in
                    // choice.
                    _skillIgnitionList.Clear();
                    _skillIgnitionSame.Clear();

                    // 現在時刻取得
                    _keepEffectTime = (float)InGameCommon.getCommonTime();

                    // スキルデータ
                    for (int loop = 0; loop < _skillTypeMax; ++loop)
                    {
                        // Category numbers are fixed: 0 score, 1 toughness, 2 range, and 3 to 5
                        // element bursts.
                        _keepCategory           = _skillUseCategory[loop];
                        _keepSkillCategoryData  = _skillCategoryDataList[_keepCategory];

                        // スキル発動中の場合
                        if (_keepSkillCategoryData.isRun)
                        {
                            // 範囲アップ、持続アップのスキル効果時間が終了している場合
                            if (
                                  (_keepCategory != 0) 
                               && (_keepCategory != 1) 
                               && (((_keepEffectTime - _keepSkillCategoryData.effectStartTime) >= _keepSkillCategoryData.effectEndTime))
                               )
                            {
                                // カテゴリーを判断し、リセット
                                switch (_keepCategory)
                                {
                                    // 範囲アップの初期化
                                    case 2:

                                        // Ends the range effect once its duration has passed;
                                        // running categories 3 to 5 have no expiry and stay
                                        // active.
                                        _skillRangeUp = false;
                                        _skillRangeRank = 0;
                                        SkillInvocationReset(2);
                                        _keepSkillCategoryData.reset();
                                        break;
                                }
                            }
                            // A running category does not roll again until something resets it.
                            continue;
                        }

                        // 発動しているスキルの場合
                        for (int loopScl = 0; loopScl < _keepSkillCategoryData.count; ++loopScl)
                        {
                            // The invocation of every skill is called even after one passes, since
                            // each call advances or clears that skill's own trigger; for bursts,
                            // the skill already applied to the gauge is skipped.
                            switch (_keepCategory)
                            {
                                case 3:
                                case 4:
                                case 5:
                                    if (_skillBurstIgnitionList[_keepCategory].Equals(_skillUseList[_keepCategory][loopScl]))
                                    {
                                        continue;
                                    }
                                    break;
                            }

                            // 発動開始
                            if (_skillUseList[_keepCategory][loopScl].invocation())
                            {
                                // 発動リストに追加
                                _keepSkillCategoryData.skill.Add(_skillUseList[_keepCategory][loopScl]);
                                _keepSkillCategoryData.ignition = true;
                            }
                            
                        }

                        // 発動可能なスキルがある場合
                        if (_keepSkillCategoryData.ignition)
                        {
                            // スキルの振り分け
                            for (int inv = 0, invMax = _keepSkillCategoryData.skill.Count; inv < invMax; ++inv)
                            {
                                // setUseSkill narrows the fired skills to those with the highest
                                // igniKey, and commit then picks one of them.
                                _keepSkillCategoryData.setUseSkill(_keepSkillCategoryData.skill[inv]);
                            }

                            // スキルの採用
                            _keepSkillCategoryData.commit();

                            // 発動するスキルリストに追加
                            _skillIgnitionList.Add(_keepSkillCategoryData);

                            // 発動中にする
                            _keepSkillCategoryData.isRun = true;

                            switch (_keepCategory)
                            {
                                // スコアアップ
                                case 0:
                                    // Score up: times becomes the number of non-miss judgments
                                    // that are boosted, and effect becomes the per-judgment bonus,
                                    // both floored.
                                    _skillScoreCounter  = Util.manualFloor(_keepSkillCategoryData.ignitionSkill.times);
                                    _skillScorePlus     = Util.manualFloor(_keepSkillCategoryData.ignitionSkill.effect);

                                    // Renders the bonus into up to six digit sprites and recenters
                                    // the grid by its digit count.
                                    Util.numVisibledPosition(_skillScorePlus, 6, ref _spriteArray, ref _scoreUpNumScore);
                                    _scoreUpGrid.reposition(Util.getNumDigts(_skillScorePlus));


                                    animScore.playAnimation(0);

                                    break;
                                // 粘りサポート
                                case 1:
                                    // Toughness support is one-shot. The triggers are reset, the
                                    // bonus is left for getToughness to collect once, and the
                                    // category is cleared so it can fire on the next call.
                                    SkillInvocationReset(1);        // 中央データの初期化

                                    _skillToughness     = Util.manualFloor(_keepSkillCategoryData.ignitionSkill.effect);    // プラス値
                                    _keepSkillCategoryData.reset();                                                     // このスキルカテゴリーの初期化
                                    break;
                                // 範囲アップ
                                case 2:
                                    // Range up: stores the start time and duration for the expiry
                                    // check above, and the rank that getRangeUp reads.
                                    _keepSkillCategoryData.effectStartTime = (float)InGameCommon.getCommonTime();
                                    _keepSkillCategoryData.effectEndTime   = (float)_keepSkillCategoryData.ignitionSkill.times;
                                    _skillRangeRank = _keepSkillCategoryData.ignitionSkill.rank;
                                    _skillRangeUp = true;
                                    break;
                                // 永続ぶっ飛ばし系
                                case 3:
                                case 4:
                                case 5:
                                    // Bursts: sets the shared animation key and maps the category
                                    // to an element: 3 wild, 4 pop, 5 cool.
                                    main._skillScoreUpAnimationKey = (int)Util.AnimationKey.ACTION_LIVE_PERSISTENT_SKILL_UP;
                                    int sclType = 0;
                                    switch (_keepCategory)
                                    {
                                        case 3:
                                            sclType = ConstManager.kElementWild;
                                            break;
                                        case 4:
                                            sclType = ConstManager.kElementPop;
                                            break;
                                        case 5:
                                            sclType = ConstManager.kElementCool;
                                            break;
                                    }

                                    // 同時にぶっ飛ばし系スキルを発動している場合
                                    if (_skillUseList[_keepCategory].Count > 1)
                                    {
                                        // With more than one burst skill, the category is cleared
                                        // so the rest keep rolling. A winner no stronger than the
                                        // applied skill is removed from the use list for good and
                                        // from this call's cut-in candidates.
                                        _keepSkillCategoryData.reset();

                                        // 発動中かスキルに勝てる場合
                                        if (_skillBurstIgnitionList[_keepCategory].effect >= _keepSkillCategoryData.ignitionSkill.effect)
                                        {
                                            _skillUseList[_keepCategory].Remove(_keepSkillCategoryData.ignitionSkill);
                                            _skillIgnitionList.Remove(_keepSkillCategoryData);
                                            // The category stays idle while other candidates
                                            // remain and is marked running once count falls to 1;
                                            // for example, going from 3 to 2 leaves isRun false,
                                            // and going from 2 to 1 sets it true.
                                            _keepSkillCategoryData.isRun = (--_keepSkillCategoryData.count <= 1);
                                            // Skips the icon display for the rejected skill and
                                            // moves on to the next category.
                                            continue;
                                        }
                                    }


                                    // The winner replaces the applied burst skill, and its effect
                                    // becomes the element's base-point revise before the gauge
                                    // recomputes.
                                    _skillBurstIgnitionList[_keepCategory] = (SkillManager.SkillRelayClass)_keepSkillCategoryData.ignitionSkill;
                                    scoreGauge.elementBasePointRevise[sclType] = _skillBurstIgnitionList[_keepCategory].effect;
                                    scoreGauge.calcBaseValue();

                                    break;
                            }


                            // アイコン表示
                            skillIconDisplay(_keepCategory, true);
                        }

                    }

                    // Applies the same highest-key-with-ties rule as setUseSkill, this time across
                    // the categories that fired in this call; keys at or below 0 are never chosen.
                    int compare = 0;

                    // カットイン再生用
                    for (int loop = 0, loopMax = _skillIgnitionList.Count; loop < loopMax; ++loop)
                    {
                        if (_skillIgnitionList[loop].ignitionSkill.igniKey > compare)
                        {
                            compare = _skillIgnitionList[loop].ignitionSkill.igniKey;
                            _skillIgnitionSame.Clear();
                            _skillIgnitionSame.Add(_skillIgnitionList[loop]);
                        }
                        else if (_skillIgnitionList[loop].ignitionSkill.igniKey == compare)
                        {
                            _skillIgnitionSame.Add(_skillIgnitionList[loop]);
                        }
                    }

                    // カットイン
                    if (_skillIgnitionSame.Count > 0)
                    {
                        // Cut-ins are spaced at least 5 common-time units apart; a fire inside
                        // that window plays no cut-in and no voice.
                        if ((_keepEffectTime - cutin.during) >= 5f)
                        {
                            // Breaks ties at random among the top categories; the chosen skill
                            // supplies both the cut-in texture and the voice.
                            int rdm = _skillSameRdm.Next(0, _skillIgnitionSame.Count);

                            // カットIN元のスキル情報設定
                            cutin.setAnimationTexture(_skillIgnitionSame[rdm].ignitionSkill);
                            cutin.during = _keepEffectTime;
                            cutin.play = true;
                            // スキル用ボイスを再生
                            _skillIgnitionSame[rdm].ignitionSkill.playSkillVoice();
                        }
                    }
                    
                }

                // スコアゲージ増加値取得
                public int getScoreUp(InGameConst.Judge index_)
                {
                    // スコア発動かつ、ミスではない場合
                    if (_keepSkillEnableCategory.score && _skillCategoryDataList[0].isRun && ((int)index_ != 0))
                    {
                        // カウンタをデクリメント
                        if (--_skillScoreCounter <= 0)
                        {
                            // Judgment value 0 is treated as a miss and does not use up the
                            // counter. For example, with times 3, the first two non-miss judgments
                            // return the bonus, and the third brings the counter to 0, ends the
                            // effect and returns 0.
                            SkillInvocationReset(0);
                            _skillCategoryDataList[0].reset();
                            animScore.playAnimation(1);
                            _skillScorePlus = 0;
                        }
                    }
                    // Returns the current bonus, which the ending branch above sets to 0.
                    return _skillScorePlus;
                }

                // カウンター
                public void counter(InGameConst.Judge index_)
                {
                    // In perfect-type mode a Great counts as Good, so it breaks combo streaks and
                    // never counts toward Perfect triggers.
                    if (main._maniac.isTypePerfect && index_ == InGameConst.Judge.kGreat )
                    {
                        index_ = InGameConst.Judge.kGood;
                    }

                    for (int loop = 0; loop < _skillTypeMax; ++loop)
                    {
                        _keepCategory = _skillUseCategory[loop];
                        _keepSkillCategoryData = _skillCategoryDataList[_keepCategory];

                        // Running categories do not gain trigger progress while their effect is
                        // active.
                        if (_keepSkillCategoryData.isRun) continue;

                        for (int loopScl = 0, scl = _skillUseList[_keepCategory].Count; loopScl < scl; ++loopScl)
                        {
                            _skillUseList[_keepCategory][loopScl].countUp(index_);
                        }
                    }
                }

                // 粘りサポート取得
                public int getToughness()
                {
                    // Hands out the pending bonus once and clears it, so each toughness fire is
                    // applied a single time.
                    int tmp = _skillToughness;
                    if (tmp != 0)
                    {
                        _skillToughness = 0;
                    }
                    return tmp;
                }

                // 判定範囲取得
                public InGameConst.Judge getRangeUp(InGameConst.Judge judge_)
                {
                    // 判定うpなしに設定
                    InGameConst.Judge judge = judge_;

                    // 範囲アップ
                    if (_skillRangeUp)
                    {
                        // Rank 1 lifts Good to Great. Rank 2 lifts Good to Great and Great to
                        // Perfect. Rank 3 turns any judgment, a miss included, into Perfect. Other
                        // ranks change nothing.
                        switch (_skillRangeRank)
                        {
                            // 良をウルトラにしちゃう
                            case 1:
                                if (judge_ == InGameConst.Judge.kGood) judge = InGameConst.Judge.kGreat;
                                break;
                            // 良を素晴らしいにしちゃう
                            // 素晴らしいをウルトラにしちゃう
                            case 2:
                                if (judge_ == InGameConst.Judge.kGood) judge = InGameConst.Judge.kGreat;
                                else if (judge_ == InGameConst.Judge.kGreat) judge = InGameConst.Judge.kPerfect;
                                break;
                            // 全部ウルトラにしちゃう
                            case 3:
                                judge = InGameConst.Judge.kPerfect;
                                break;
                        }
                    }
                    return judge;
                }

                // スキルアイコン表示
                public void skillIconDisplay(int category_, bool active_)
                {
                    // 粘りサポートの場合はtrueに関わらず処理しない
                    if (category_ == 1 && active_ == false && _skillIconCtrlUIGrid.isToughness == false)
                    {
                        // Hiding the toughness icon is skipped when the grid is not showing it;
                        // every other call goes through.
                        return;
                    }
                    _skillIconCtrlUIGrid.setSkillIcon(category_, active_);
                }

                // スキル用ボイスのメモリ解放
                public void releaseSkillVoice()
                {
                    // Releases the voices of every skill in every used category.
                    for (int loop = 0; loop < _skillUseCategory.Count; loop++)
                    {
                        int tmpId = _skillUseCategory[loop];
                        for (int cnt = 0; cnt < _skillUseList[tmpId].Count; cnt++)
                        {
                            _skillUseList[tmpId][cnt].releaseSkillVoice();
                        }
                    }
                    
                }
                
                // リセット
                private void SkillInvocationReset(int category_)
                {
                    // 時刻取得
                    _keepResetTime = (float)InGameCommon.getCommonTime();

                    // 時刻を各スキルに刷り込み
                    for (int loop = 0; loop < _skillCategoryDataList[category_].count; ++loop)
                    {
                        // Every skill in the category gets the same reset time, so the time
                        // triggers restart from one moment.
                        _skillUseList[category_][loop].setResetTime(_keepResetTime);
                        // The winner gets a full reset and every other skill a half reset, which
                        // keeps partial progress for the Time and Perfect triggers. This reads
                        // ignitionSkill, so it needs a prior commit.
                        _skillUseList[category_][loop].reset(!(_skillCategoryDataList[category_].ignitionSkill.Equals(_skillUseList[category_][loop])));
                    }
                    // Category 1 keeps its icon here; the other categories have their icon hidden.
                    if (category_ != 1) skillIconDisplay(category_, false);
                }
            }
        }
    }
}
