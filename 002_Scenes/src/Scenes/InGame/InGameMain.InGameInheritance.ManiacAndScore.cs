/*
 * Runs several in-game subsystems: cut-in string sprite setup, maniac-mode rule adjustments
 * (ManiacManager), score accumulation with gauge drawing (ScoreManager), and toughness gauge
 * setup. In ScoreManager, countUp multiplies the base value from calcBaseValue by judge, skill,
 * combo, end and sync factors, then adds the result to the running score. Set then refreshes the
 * digit sprites and the target fill, and update moves the visible bar toward that target once per
 * call. ScoreManager needs setSocrePosition, basePoint, gskm, musicElement and max to be set
 * before init, because init reads the rank icon sprites and calls calcBaseValue and Set.
 * ToughnessManager likewise needs max set before init, because init copies it into the current
 * value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.RapData;
using Common.Data.Server.Common;
using PrideRia;

namespace Scenes.InGame
{
public partial class InGameMain {
	private partial class InGameInheritance {
		protected partial class CutinManager : object {
			private partial class CutinStringDefault : CutinStringBase {
				/// <summary>
				/// When _enable is false nothing below runs and the sprite and name tables stay
				/// null; setTexture checks the same flag before touching them.
				/// </summary>
				public void init() {
					Init();
					if (_enable) {
						var anim = Scenes.Common.Util.getChild ( _animator.anim.gameObject, "Ctrl_Motion_Pos/Ctrl_Motion" );
						var base_string = "";
						string[] spriteName = {
							"SkillName",
							"SkillSize",
							"SkillXcl"
						};
						_sprite = new UISprite[spriteName.Length];
						for ( int i = 0, max = spriteName.Length; i < max; i++ ) {
							_sprite[i] = Scenes.Common.Util.getChildComp<UISprite> ( anim, spriteName[i] );
						}
						// _stringList[0] holds the sprite names for the first sprite and
						// _stringList[1] those for the third, each indexed by category 0 to 5.
						_stringList = new string[2][];
						for ( int j = 0; j < _stringList.Length; j++ ) {
							_stringList[j] = new string[6];
						}
						for ( int categorytype = 0, max = 6; categorytype < max; categorytype++ ) {
							base_string = _kSkillStringSpriteNameBase + _main.GetCategoryKey ( categorytype );
							_stringList[0][categorytype] = base_string + _kCutinName01;
							_stringList[1][categorytype] = base_string + _kCutinName03;
						}
						string[] rank = {
							"SizeS",
							"SizeM",
							"SizeL"
						};
						// _stringRankList is indexed [rank index][category], with rank index 0, 1
						// and 2 giving the SizeS, SizeM and SizeL suffixes.
						_stringRankList = new string[rank.Length][];
						for ( int j = 0, max = rank.Length; j < max; j++ ) {
							_stringRankList[j] = new string[6];
							for ( int categorytype = 0; categorytype < 6; categorytype++ ) {
								base_string = _kSkillStringSpriteNameBase + _main.GetCategoryKey ( categorytype );
								_stringRankList[j][categorytype] = base_string + rank[j];
							}
						}
					}
				}
				/// <summary>
				/// category must be 0 to 5 and rank 1 to 3, or the array lookups throw. Example:
				/// category 2 and rank 3 set the size sprite to _stringRankList[2][2], which is the
				/// base name plus GetCategoryKey(2) plus "SizeL".
				/// </summary>
				public void setTexture(SkillManager.ISkill relay_) {
					if ( _enable ) {
						_sprite[0].spriteName = _stringList[0][relay_.category];
						_sprite[1].spriteName = _stringRankList[relay_.rank - 1][relay_.category];
						_sprite[2].spriteName = _stringList[1][relay_.category];
					}
				}
				public void play() {
					Play ( 5 );
				}
			}
			/// <summary>
			/// Builds its cut-in on a copy of the centre skill-character object, hides the size and
			/// third sprites and shows a fixed name sprite. It never fills the three fields
			/// declared below.
			/// </summary>
			private class CutinStringJack : CutinStringBase {
				private UISprite[] _sprite;
				private string[][] _stringList;
				private string[][] _stringRankList;
				public CutinStringJack(CutinManager main_) : base ( main_ ) {
				}
				public void init() {
					var order = _main.main._anchorCenter;
					var obj = Scenes.Common.Util.getChild ( order, _kUICenterSklChr );
					// NGUITools.AddChild instantiates a copy under the same parent, so the changes
					// that follow apply to the copy and not to the object found under the anchor.
					var clone = NGUITools.AddChild ( obj.transform.parent.gameObject, obj );
					Init ( clone );

					Scenes.Common.Util.getChild ( clone, "Ctrl_Motion_Pos/Ctrl_Motion/SkillXcl" ).SetActive ( false );
					Scenes.Common.Util.getChild ( clone, "Ctrl_Motion_Pos/Ctrl_Motion/SkillSize" ).SetActive ( false );
					Scenes.Common.Util.getChildComp<UISprite> ( clone, "Ctrl_Motion_Pos/Ctrl_Motion/SkillName" ).spriteName = "InGame_Jack";
				}
				public void play() {
					Play ( 21 );
				}
			}
		}
		/// <summary>
		/// Reads the maniac type once at construction and turns it into timing, lane, toughness and
		/// blind-animation adjustments. Each query compares _type against InGameConst.ManiacType
		/// values.
		/// </summary>
		public class ManiacManager {
			public const string kResourceBlinkName = "InGame_Blind";
			/// <summary>
			/// Per-difficulty bounds used by getSpeedRevision: the High value is chosen when the
			/// revision is positive and the Low value otherwise.
			/// </summary>
			private const float _kRevisionEasyLow = 3f;
			private const float _kRevisionNormalLow = 2.8f;
			private const float _kRevisionHardLow = 2.5f;
			private const float _kRevisionExpertLow = 2.0f;
			private const float _kRevisionEasyHigh = 1.2f;
			private const float _kRevisionNormalHigh = 1.0f;
			private const float _kRevisionHardHigh = 0.8f;
			private const float _kRevisionExpertHigh = 0.6f;
			/// <summary>
			/// Divisor for the revision share. A revision of exactly plus or minus this value uses
			/// the whole offset instead of a ninth per step.
			/// </summary>
			private const int _kRevisionLimit = 9;
			/// <summary>
			/// Toughness loss per judge, with one set for normal modes and a larger set for the
			/// perfect mode.
			/// </summary>
			private	const int	_kToughnessDownDefaultMiss = 2;
			private	const int	_kToughnessDownDefaultBad = 1;
			private	const int	_kToughnessDownPerfectMiss = 4;
			private	const int	_kToughnessDownPerfectBad = 3;
			private	const int	_kToughnessDownPerfectGood = 2;
			private	const int	_kToughnessDownPerfectGreat = 1;
			private	byte	_type;
			private UnityEngine.Animator _anim;
			/// <summary>
			/// Stays 0 when no difficulty data exists; otherwise it is difficulty minus one, and it
			/// is added to every loss in the perfect mode.
			/// </summary>
			private int _dmrevision;
			public ManiacManager() {
				_type = InGameRapData.maniacType;
				if ( InGameRapData.outside.musicDifficultyData != null ) {
					_dmrevision = InGameRapData.outside.musicDifficultyData.difficulty - 1;
				}
			}
			public bool isModeDangerous {
				get{
					return
						( _type == ( byte )InGameConst.ManiacType.kDangerous );
				}
			}
			/// <summary>
			/// True for every type except kNormal and kJackYanai.
			/// </summary>
			public bool isManiacMode {
				get{
					return ( _type !=
							( byte )InGameConst.ManiacType.kNormal
							&&
							_type !=
							( byte )InGameConst.ManiacType.kJackYanai );
				}
			}
			public	bool isTypeBlind {
				get {
					return
						( _type ==
							( byte )InGameConst.ManiacType.kBlindHigh
						  ||
						  _type ==
							( byte )InGameConst.ManiacType.kBlindLow
						  ||
						  _type ==
						  ( byte )InGameConst.ManiacType.kBlindMove );
				}
			}
			public	bool isTypePerfect {
				get {
					return
						( _type ==
							( byte )InGameConst.ManiacType.kPerfect );
				}
			}
			public	bool isTypeDangerous {
				get {
					return
						( _type == ( byte )InGameConst.ManiacType
							.kDangerous );
				}
			}
			/// <summary>
			/// Returns time_ unchanged for kNormal, for a zero revision, or for a difficulty
			/// outside 1 to 4. Otherwise it subtracts a share of the gap between the time and the
			/// chosen bound, truncated to two decimals. Example: with time 2.0, revision 3 and r
			/// the manualRand result divided by 100 equal to 1.2, per_calc is 1.2 / 9 * 3 = 0.4 and
			/// the result is (200 - 40) / 100 = 1.6.
			/// </summary>
			public float getSpeedRevision(float time_) {
				var ret = time_;
				if ( _type !=
					( byte )InGameConst.ManiacType.kNormal ) {
					float revision = InGameRapData.maniacSpeedRevision;
					if ( revision != 0f ) {
						var dif = InGameRapData.outside.musicDifficultyData.difficulty;
						System.Func<float, float, float> cal = (high_, low_) => {
							var bt = revision > 0f ? high_ : low_;
							var rand = Common.Util.manualRand (
								Math.Abs ( time_ - bt ) *
								100f ) / 100f;
							var per = rand / _kRevisionLimit;
							var per_calc = per * revision;
							// At the full revision magnitude the scaled share is replaced by the
							// whole rand offset, with the sign of revision, so the time lands on
							// the bound.
							if ( Math.Abs ( revision ) == _kRevisionLimit ) {
								per_calc = rand * ( revision > 0f ? 1 : -1 );
							}
							// Both terms are scaled by 100 and cast to int, which drops anything
							// beyond two decimals by truncation toward zero.
							return ( floatToInt ( ret * 100f ) - floatToInt ( per_calc * 100f ) ) / 100f;
						};
						switch ( dif ) {
						case 1:
							ret = cal ( _kRevisionEasyHigh, _kRevisionEasyLow );
							break;
						case 2:
							ret = cal ( _kRevisionNormalHigh, _kRevisionNormalLow );
							break;
						case 3:
							ret = cal ( _kRevisionHardHigh, _kRevisionHardLow );
							break;
						case 4:
							ret = cal ( _kRevisionExpertHigh, _kRevisionExpertLow );
							break;
						}
					}
				}
				return ret;
			}
			/// <summary>
			/// Leaves the lane unchanged for other types and for lanes outside 0 to 3. kMirror
			/// reverses the order (0 to 3, 1 to 2) and kDifferent swaps the halves (0 to 2, 1 to
			/// 3).
			/// </summary>
			public int getPositionReverse(int position_) {
				var ret = position_;
				if ( _type == ( byte )InGameConst.ManiacType.kMirror ) {
					switch ( position_ ) {
					case 0:
						ret = 3;
						break;
					case 1:
						ret = 2;
						break;
					case 2:
						ret = 1;
						break;
					case 3:
						ret = 0;
						break;
					}
				} else if ( _type ==
							( byte )InGameConst.ManiacType.kDifferent ) {
					switch ( position_ ) {
					case 0:
						ret = 2;
						break;
					case 1:
						ret = 3;
						break;
					case 2:
						ret = 0;
						break;
					case 3:
						ret = 1;
						break;
					}
				}
				return ret;
			}
			/// <summary>
			/// In the dangerous mode any incoming value is replaced by 1, the perfect-mode Great
			/// constant; other modes pass val_ through.
			/// </summary>
			public int getToughness(int val_) {
				var ret = val_;
				if ( _type ==
					( byte )InGameConst.ManiacType.kDangerous ) {
					ret = _kToughnessDownPerfectGreat;
				}
				return ret;
			}
			/// <summary>
			/// Returns true when the judge costs nothing, and then val_ is 0. In normal modes only
			/// Miss (2) and Bad (1) cost toughness. In the perfect mode Miss, Bad, Good and Great
			/// cost 4, 3, 2 and 1, and any other judge costs nothing.
			/// </summary>
			public bool getMinusToughness(InGameConst.Judge index_, out int val_) {
				bool ret = false;
				val_ = 0;
				if ( _type !=
					( byte )InGameConst.ManiacType.kPerfect ) {
					switch ( index_ ) {
					case InGameConst.Judge.kMiss:
						val_ = _kToughnessDownDefaultMiss;
						break;
					case InGameConst.Judge.kBad:
						val_ = _kToughnessDownDefaultBad;
						break;
					default:
						ret = true;
						break;
					}
				} else {
					switch ( index_ ) {
					case InGameConst.Judge.kMiss:
						val_ = _kToughnessDownPerfectMiss;
						break;
					case InGameConst.Judge.kBad:
						val_ = _kToughnessDownPerfectBad;
						break;
					case InGameConst.Judge.kGood:
						val_ = _kToughnessDownPerfectGood;
						break;
					case InGameConst.Judge.kGreat:
						val_ = _kToughnessDownPerfectGreat;
						break;
					default:
						ret = true;
						break;
					}
					// _dmrevision is added and the total is capped at the Miss value. Example: at
					// difficulty 4 the revision is 3, so Great costs 1 + 3 = 4 and Good costs 2 +
					// 3 = 5, capped to 4.
					if ( !ret ) {
						val_ += _dmrevision;
						if ( val_ > _kToughnessDownPerfectMiss ) {
							val_ = _kToughnessDownPerfectMiss;
						}
					}
				}
				return ret;
			}
			/// <summary>
			/// _anim is cleared first, so for a non-blind type isPlayBlindEnd reports finished at
			/// once; only blind types store the animator and start their animation key.
			/// </summary>
			public void playBlindAnimation(UnityEngine.Animator anim_) {
				Scenes.Common.Util.AnimationKey key = Scenes.Common.Util.AnimationKey.kOff;
				switch ( _type ) {
				case ( byte )InGameConst.ManiacType.kBlindHigh:
					key = Scenes.Common.Util.AnimationKey.kHigh;
					break;
				case ( byte )InGameConst.ManiacType.kBlindLow:
					key = Scenes.Common.Util.AnimationKey.kLow;
					break;
				case ( byte )InGameConst.ManiacType.kBlindMove:
					key = Scenes.Common.Util.AnimationKey.kMove;
					break;
				}
				_anim = null;
				if ( key != Scenes.Common.Util.AnimationKey.kOff ) {
					_anim = anim_;
					Scenes.Common.Util.playAnimation ( anim_, key );
				}
			}
			/// <summary>
			/// Returns true when no animator is stored or the type is kBlindMove. Otherwise it is
			/// true once layer 0's normalized time reaches 1, and the animator is then disabled so
			/// it stops updating.
			/// </summary>
			public bool isPlayBlindEnd() {
				bool ret = true;
				if ( _anim != null &&
					_type !=
					( byte )InGameConst.ManiacType.kBlindMove ) {
					ret = _anim.GetCurrentAnimatorStateInfo ( 0 ).normalizedTime >= 1f;
					if ( ret ) {
						_anim.enabled = false;
					}
				}
				return ret;
			}
			/// <summary>
			/// The int cast truncates toward zero, so 39.9 becomes 39 and -39.9 becomes -39.
			/// </summary>
			private int floatToInt(float val_) {
				return ( int )val_;
			}
		}
		protected class ScoreManager : object {
			public const string kSpriteScoreName = "InGame_ScoreNum_";
			/// <summary>
			/// Rank keys 1 to 4 index _stringIconString and _stringBarSprite; key 0 means below
			/// rank C.
			/// </summary>
			private const int _kRankS = 4;
			private const int _kRankA = 3;
			private const int _kRankB = 2;
			private const int _kRankC = 1;
			/// <summary>
			/// Judge weights used as the jg multiplier in countUp; a Miss weighs 0, so it never
			/// scores.
			/// </summary>
			private const double _kMiss = 0.0;
			private const double _kBad = 0.5;
			private const double _kGood = 1.0;
			private const double _kGreat = 1.1;
			private const double _kPerfect = 1.25;
			/// <summary>
			/// Multiplier for notes whose type is 2 (_kEndReiv) and for the second note of a
			/// simultaneous pair (_kSyncReiv).
			/// </summary>
			private const double _kEndReiv = 1.2;
			private const double _kSyncReiv = 1.2;
			/// <summary>
			/// Replaces the last character of each rank icon's sprite name to form its lit variant.
			/// </summary>
			private const string _kLightName = "1";
			/// <summary>
			/// Covers rank keys 0 to 4, so both string tables can be indexed directly by key.
			/// </summary>
			private const int _kStringLimit = 5;
			private UISprite _barSprite;
			private ObjectHide _barSpriteHide;
			private UISprite[] _numList;
			private int _currentScore;
			private uint _maxScore;
			/// <summary>
			/// _currentAmount is the drawn fill and _beforeAmount the target fill, clamped to 1.
			/// </summary>
			private float _currentAmount;
			private float _beforeAmount;
			private float _perRankC;
			private float _perRankB;
			private float _perRankA;
			/// <summary>
			/// Flat bonus added to every non-Miss hit on top of the computed score.
			/// </summary>
			private int _plus;
			private int _musicElement;
			private Dictionary<int, int> _basePoint;
			private double _baseValue;
			private GroupSkillManager _gskm;
			private bool _draw;
			private GameObject _gaugeMaxObject;
			private ObjectHide _gaugeMaxHide;
			private UISprite _gaugeRankC;
			private UISprite _gaugeRankB;
			private UISprite _gaugeRankA;
			private UISprite _gaugeRankS;
			/// <summary>
			/// One pending simultaneous note: its time and judge. A times value of 0.0 marks the
			/// slot as free.
			/// </summary>
			private struct syncStr {
				public double times;
				public InGameConst.Judge judge;
			}
			private List<syncStr> _syncData;
			private double _reviseElementPointMain;
			private double _reviseElementPointSub;
			private ObjectAnimator _anim;

			private string[] _spriteArray;
			private	string[] _stringBarSprite;
			private string[] _stringIconString;
			private	int	_beforeKey;
			private	int	_maxDigits = 8;
			private float _gaugePlus = 0.002f;
			private float _perRankS = 1.0f;
			private	string	_barSpriteName = "InGame_ScoreBar_";
			/// <summary>
			/// The music's own element is weighted 0.8 and the sum of the other elements 0.3. Notes
			/// of the music's element get a further 1.1.
			/// </summary>
			private double _baseRevise = 0.8;
			private double _restRevise = 0.3;
			private double _elementRevise = 1.1;
			private	InGameMain.InGameInheritance _main;
			public ScoreManager(InGameMain.InGameInheritance main_) {
				_main = main_;
			}
			public int getScore { get; set; }
			public uint max {
				set {
					_maxScore = value;
				}
			}
			public int plus {
				set {
					_plus = value;
				}
			}
			/// <summary>
			/// In custom debug mode this reports the configured maximum instead of the real score.
			/// </summary>
			public int currentScore {
				get {
					return 
						_main.isCustomDebug() ?
						( int )_maxScore :
						_currentScore;
				}
			}
			public int musicElement {
				set {
					_musicElement = value;
				}
			}
			public Dictionary<int, int> basePoint {
				set {
					_basePoint = value;
				}
			}
			public GroupSkillManager gskm {
				set {
					_gskm = value;
				}
			}
			public bool isDraw {
				get {
					return _draw;
				}
			}
			public Action<int, bool> countUpPlus { get; set; }
			public Dictionary<int, double> elementBasePointRevise { get; set; }
			/// <summary>
			/// setSocrePosition must already have run, because the icon strings below read the rank
			/// sprites it assigns. basePoint and gskm must be set for calcBaseValue, and max for
			/// Set.
			/// </summary>
			public void init() {
				var gaugeob = Scenes.Common.Util.getChild (
					           _main._anchorTop,
					           "InGame_ScoreGauge/Ctrl_Gauge" );
				_barSprite = Scenes.Common.Util.getChildComp<UISprite> ( gaugeob,
				                                            "Bar" );
				_barSpriteHide = new ObjectHide (
					_barSprite.gameObject,
					ObjectHide.HideType.kPosition,
					false );
				_barSpriteHide.animatorEnable ();
				_numList = new UISprite[_maxDigits];
				elementBasePointRevise = new Dictionary<int, double> ();
				// Defaults for element keys 1 to 3. calcBaseValue indexes this with every
				// basePoint key, so any other key throws KeyNotFoundException.
				elementBasePointRevise.Add( 1, 1.0 );
				elementBasePointRevise.Add( 2, 1.0 );
				elementBasePointRevise.Add( 3, 1.0 );
				var gaugenum = Scenes.Common.Util.getChild ( gaugeob, "Num_Score" );
				for ( int i = 0; i < _maxDigits; i++ ) {
					_numList[i] = Scenes.Common.Util.getChildComp<UISprite> (
						gaugenum,
						"Num_" +
						Scenes.Common.Util.padInt2Str ( i + 1,
						                                1 ) );
				}
				_currentScore = 0;
				_spriteArray = Scenes.Common.Util.getStringArrayFromNum ( kSpriteScoreName );
				_stringBarSprite = new string[_kStringLimit];
				for ( int i = 0; i < _kStringLimit; i++ ) {
					_stringBarSprite[i] = _barSpriteName +
						Scenes.Common.Util.padInt2Str ( i,
						                                1 );
				}
				_stringIconString = new string[_kStringLimit];
				// Each lit name is the icon's current sprite name with its last character replaced
				// by "1". Index 0 stays null, and key 0 never reaches the switch in update.
				_stringIconString[_kRankS] =
					_gaugeRankS.spriteName.Substring ( 0,
					                                   _gaugeRankS.spriteName.Length - 1 ) +
					_kLightName;
				_stringIconString[_kRankA] =
					_gaugeRankA.spriteName.Substring ( 0,
					                                   _gaugeRankA.spriteName.Length - 1 ) +
					_kLightName;
				_stringIconString[_kRankB] =
					_gaugeRankB.spriteName.Substring ( 0,
					                                   _gaugeRankB.spriteName.Length - 1 ) +
					_kLightName;
				_stringIconString[_kRankC] =
					_gaugeRankC.spriteName.Substring ( 0,
					                                   _gaugeRankC.spriteName.Length - 1 ) +
					_kLightName;
				// -1 matches no rank key, so the first drawing update always applies sprites.
				_beforeKey = -1;
				Set ();
				// Set has already computed the target fill; zeroing the bar here lets update
				// animate it up from empty.
				_barSprite.fillAmount = 0f;
				calcBaseValue ();
				_gaugeMaxObject = 
					Scenes.Common.Util.getChild (
						_main._anchorTop,
						"InGame_ScoreGauge/ScoreGauge_Max" );
				_gaugeMaxHide = new ObjectHide (
					_gaugeMaxObject,
					ObjectHide.HideType.kPosition,
					false );
				var rainbow = Scenes.Common.Util.getChild(
					_gaugeMaxObject,
					"Ctrl_Rainbow" );
				var panel_panel = rainbow.GetComponent<UIPanel> ();
				panel_panel.activeReflx = true;
				InGameCommon.reflexSetUIPanel ( rainbow, panel_panel );
				// Eight free slots are prefilled so that countUp can reuse them; more are appended
				// only when all are busy.
				_syncData = new List<syncStr> ( 8 );
				for ( int i = 0; i < _syncData.Capacity; i++ ) {
					_syncData.Add ( new syncStr () );
				}
				_anim = new ObjectAnimator ( gaugenum.GetComponent<Animator> (), Scenes.Common.Util.AnimationKey.kOn );
				countUpPlus = null;
			}
			~ScoreManager () {
			}
			/// <summary>
			/// The score is base value times element factor, judge weight, skill factor, combo
			/// percent / 100, end factor and sync factor, passed to manualFloor, plus _plus on
			/// hits. Example: base 1000, matching element 1.1, Great 1.1, skill 1.0 and combo 120
			/// give a product of 1452.
			/// </summary>
			public void countUp(InGameConst.Judge index_, MoveObjectDataClass data_, double comboRevise_, int combo_) {
				double jg = 0f;
				switch ( index_ ) {
				case InGameConst.Judge.kMiss:
					jg = _kMiss;
					break;
				case InGameConst.Judge.kBad:
					jg = _kBad;
					break;
				case InGameConst.Judge.kGood:
					jg = _kGood;
					break;
				case InGameConst.Judge.kGreat:
					jg = _kGreat;
					break;
				case InGameConst.Judge.kPerfect:
					jg = _kPerfect;
					break;
				}
				int element = _musicElement;
				// The note's element is shifted by one before it is compared with _musicElement
				// and passed to the skill boost; notes without data use the music's element.
				if ( data_.data != null ) {
					element =
						data_.data.element + 1;
				}
				int comboPlus = 0;
				double plus = 0.0;
				// A Miss keeps comboPlus and plus at 0, so together with its zero weight it adds
				// nothing.
				if ( index_ != InGameConst.Judge.kMiss ) {
					comboPlus = _plus;
					plus = 1.0f;
					// The element boost takes precedence; the score-up skill applies only when no
					// element boost is active.
					if ( _gskm.isElementsBoost ) {
						plus = _gskm.skillBoost ( element );
					} else if ( _gskm.isScoreUp ) {
						plus = _gskm.skillScoreUp ();
					}
				}
				double end = 1.0f;
				if ( data_.type == 2 ) {
					end = _kEndReiv;
				}
				double sync = 1.0;
				// The first note of a simultaneous pair stores its time and judge in a free slot
				// and scores with sync 1. The second note with the same time frees that slot and
				// gets 1.2, unless the first was judged Miss or Bad.
				if ( data_.same ) {
					bool end_rev = false;
					int keyStore = 0;
					int setKey = -1;
					for ( int i = 0, max = _syncData.Count; i < max; i++ ) {
						if ( _syncData[i].times == data_.times ) {
							end_rev = true;
							keyStore = i;
						}
						if ( _syncData[i].times == 0.0 && setKey == -1 ) {
							setKey = i;
						}
						if ( end_rev ) {
							break;
						}
					}
					if ( !end_rev ) {
						// No free slot was found, so a new one is appended and used.
						if ( setKey < 0 ) {
							_syncData.Add( new syncStr () );
							setKey = _syncData.Count - 1;
						}
						var sub = _syncData[setKey];
						sub.times = data_.times;
						sub.judge = index_;
						_syncData[setKey] = sub;
					} else {
						var sub = _syncData[keyStore];
						sub.times = 0.0;
						sync = (
							sub.judge == InGameConst.Judge.kMiss ||
							sub.judge ==
							InGameConst.Judge.kBad ?
							1 :
							_kSyncReiv );
						_syncData[keyStore] = sub;
					}
				}
				double elementRevise = element == _musicElement ? _elementRevise : 1;
				getScore = Scenes.Common.Util.manualFloor  ( _baseValue *
				                                                 elementRevise *
				                                                 jg *
				                                                 plus *
				                                                 ( comboRevise_ / 100 ) *
				                                                 end *
				                                                 sync );
				this._currentScore += getScore + comboPlus;
				// The score-number animation starts on a hit only when it is not already running.
				if ( index_ != InGameConst.Judge.kMiss &&
					 !_anim.enabled ) {
					_anim.playAnimation ( (int)Scenes.Common.Util.AnimationKey.kOn );
				}
				// The listener receives the points gained by this note; the false flag separates
				// it from the final bonus reported by setLastScoreUp.
				if ( countUpPlus != null ){
					countUpPlus ( getScore + comboPlus, false );
				}
				Set ();
			}
			/// <summary>
			/// Refreshes the digit sprites and sets the target fill. Example: a score of 45000
			/// against a max of 100000 gives 0.45; anything at or above the max clamps to 1.
			/// </summary>
			private void Set() {
				Scenes.Common.Util.numVisibledPosition (
					_currentScore,
					_maxDigits,
					ref _spriteArray,
					ref _numList );
				var ct = _currentScore / ( float )_maxScore;
				_beforeAmount = ct >= 1f ? 1f : ct;
			}
			/// <summary>
			/// Each call raises the drawn fill by 0.002 until it reaches the target, so going from
			/// 0 to 0.45 takes 225 calls. When the target is lower, the fill snaps to it without a
			/// drawing step. _draw reports whether this call advanced.
			/// </summary>
			public void update() {
				bool draw = false;
				if ( _currentAmount >= _beforeAmount ) {
					_currentAmount = _beforeAmount;
				} else {
                    draw = true;
					// This can overshoot the target by up to 0.002; the next call clamps it back.
					_currentAmount += _gaugePlus;
				}
				// A running animation is disabled on the first update where onceStart is false; if
				// onceStart is true, the flag is cleared and the animation keeps running for this
				// call.
				if ( _anim.enabled ) {
					if ( !_anim.onceStart ) {
						_anim.disable ();
					} else {
						_anim.onceStart = false;
					}
				}

				if ( draw ) {
					_barSprite.fillAmount = _currentAmount;;
					var key = 0;
					// Reaching the S threshold (1.0) shows the max gauge object and hides the bar.
					if ( _currentAmount >= _perRankS ) {
						key = _kRankS;
						_gaugeMaxHide.animatorEnable ();
						_barSpriteHide.animatorDisable ();
					} else if ( _currentAmount >= _perRankA ) {
						key = _kRankA;
					} else if ( _currentAmount >= _perRankB ) {
						key = _kRankB;
					} else if ( _currentAmount >= _perRankC ) {
						key = _kRankC;
					}
					// Only the icon of the newly reached rank is switched to its lit name. Icons
					// lit earlier are left as they are, and the bar sprite follows the key,
					// including key 0.
					if ( key != _beforeKey ) {
						switch(key){
						case _kRankS:
							_gaugeRankS.spriteName = _stringIconString[key];
							break;
						case _kRankA:
							_gaugeRankA.spriteName = _stringIconString[key];
							break;
						case _kRankB:
							_gaugeRankB.spriteName = _stringIconString[key];
							break;
						case _kRankC:
							_gaugeRankC.spriteName = _stringIconString[key];
							break;
						}
						_barSprite.spriteName = _stringBarSprite[key];
						_beforeKey = key;
					}
				}
				_draw = draw;
			}
			/// <summary>
			/// For each element, the base point is multiplied by a skill factor and the per-element
			/// revise and passed through manualRand. Example: revised values of 1000 for the
			/// music's element and 500 for two others give 1000 * 0.8 + 1000 * 0.3 = 1100.
			/// </summary>
			public void calcBaseValue() {
				_reviseElementPointSub = 0;
				_reviseElementPointMain = 0;
					foreach ( var dic in _basePoint ) {
						var plus = 1.0;
						if ( _gskm.isElemenBaseUp ) {
							plus = _gskm.skillBaseUp ( dic.Key );
						} else if ( _gskm.isPressureSkill ) {
							plus = _gskm.skillPressure ( dic.Key );
						}
						double revise = Scenes.Common.Util.manualRand ( dic.Value *
						                                                plus *
						                                                elementBasePointRevise[dic.Key] );
						// When basePoint has no entry for the music's element, the main part stays
						// 0 and only the 0.3-weighted rest counts.
						if ( dic.Key == _musicElement ) {
							_reviseElementPointMain = revise;
						} else {
							_reviseElementPointSub += revise;
						}
					}
				_baseValue = ( _reviseElementPointMain * _baseRevise ) +
					( _reviseElementPointSub * _restRevise );
			}
			/// <summary>
			/// The group skill recomputes the final score. The listener receives the difference
			/// from the previous score, with the flag set to true.
			/// </summary>
			public void setLastScoreUp() {
				int dummy = _currentScore;
				_currentScore = _gskm.getLastScoreUpAfter ( _currentScore );
				if ( countUpPlus != null ) {
					countUpPlus ( _currentScore - dummy, true );
				}
				Set ();
			}
			/// <summary>
			/// Places the C, B and A markers along the gauge at their base value's fraction of the
			/// S base value. The span is |bar x| + |S icon x|. Example: bar x -200 and icon x 200
			/// give 400, and C 60000 against S 100000 gives 0.6, so the C marker sits at x 240.
			/// </summary>
			public void setSocrePosition(SpecialSongDifficultyData data_) {
				var gaugeob = Scenes.Common.Util.getChild (
					           _main._anchorTop,
					           "InGame_ScoreGauge/Ctrl_Gauge" );
				_gaugeRankS = 
					Scenes.Common.Util.getChildComp<UISprite> ( gaugeob, "ScoreIconS" );
				
				var basePos = Scenes.Common.Util.getChild ( gaugeob, "Bar" ).transform.localPosition.x;
				var iconPos = _gaugeRankS.gameObject.transform.localPosition.x;
				var allPos = basePos * ( basePos >= 0 ? 1 : -1 ) +
					iconPos * ( iconPos >= 0 ? 1 : -1 );
				setRank ( gaugeob, allPos,
				          data_.score_c_base_value ?? 0,
			              data_.score_s_base_value ?? 0,
				          "Ctrl_ScoreC", 
						  ref _gaugeRankC, 
				          ref _perRankC );
				setRank ( gaugeob, allPos,
				          data_.score_b_base_value ?? 0,
				          data_.score_s_base_value ?? 0,
				          "Ctrl_ScoreB", 
						  ref _gaugeRankB, 
				          ref _perRankB );
				setRank ( gaugeob, allPos,
				          data_.score_a_base_value ?? 0,
				          data_.score_s_base_value ?? 0,
				          "Ctrl_ScoreA", 
						  ref _gaugeRankA,
				          ref _perRankA );
			}
			/// <summary>
			/// Returns the rank icon and its threshold fraction through the ref parameters. The
			/// marker's x is set to x_ times that fraction, and y and z are kept.
			/// </summary>
			private void setRank(GameObject gauge_, float x_, double val_, double valMain_,
						string name_, ref UISprite sprite_, ref float _per) {
				var rank = Scenes.Common.Util.getChild ( gauge_, "Ctrl_ScoreRank/" + name_ );
				sprite_ =
					Scenes.Common.Util.getChildComp<UISprite> ( rank, "ScoreIcon" );
				_per = ( float )( val_ / valMain_ );
				rank.transform.localPosition = new Vector3 ( x_ * _per,
				                                             rank.transform.localPosition.y,
				                                             rank.transform.localPosition.z );
			}
		}
		protected partial class ToughnessManager : object {
			/// <summary>
			/// Gauge level indices 0 to 3 run from full to quarter and match the numeric suffixes
			/// of the bar and mark sprite names below.
			/// </summary>
			private const int _kGaugeQuarter = 3;
			private const int _kGaugeHalf = 2;
			private const int _kGaugeThreeQuarters = 1;
			private const int _kGaugeFull = 0;
			private const string _kBarSpriteName = "InGame_HpBar_";
			private const string _kMarkSpriteName = "InGame_HpMark_";
			private const string _kBarSpriteNameFull = "InGame_HpBar_0";
			private const string _kBarSpriteNameThreeQuarters = "InGame_HpBar_1";
			private const string _kBarSpriteNameHalf = "InGame_HpBar_2";
			private const string _kBarSpriteNameQuarter = "InGame_HpBar_3";
			private const string _kMarkSpriteNameFull = "InGame_HpMark_0";
			private const string _kMarkSpriteNameThreeQuarters = "InGame_HpMark_1";
			private const string _kMarkSpriteNameHalf = "InGame_HpMark_2";
			private const string _kMarkSpriteNameQuarter = "InGame_HpMark_3";
			private const string _kPopUpAnimationOff = "InGame_PopScore_Off";
			private const string _kPopUpAnimationIn = "InGame_PopScore_In";
			private const string _kPopUpAnimationOut = "InGame_PopScore_Out";
			private const string _kGaugeAnimationOff = "InGame_HpGauge_Off";
			private const string _kGaugeAnimationDmg = "InGame_HpGauge_Dmg";
			private const string _kNumMarkName = "InGame_Num_";
			private const string _kNumMarkNamePlus = "InGame_Num_Plus";
			private const string _kNumMarkNameMinus = "InGame_Num_Minus";
			private UISprite _barSprite;
			private UISprite _markSprite;
			private ObjectAnimator _dmgAnimator;
			private ObjectAnimator _parentAnimator;
			private UISprite[] _numList;
			private ObjectAnimator _skillAnimator;
			private UIGrid _skillGrid;
			private UISprite[] _skillNum;
			private UISprite _skillSign;
			private WidgetColorContainerMaster _wcMaster;
			private int _current;
			private int _max;
			private bool _play;
			private bool _calc;
			private bool _draw;
			private GroupSkillManager _gskm;
			private bool _nonAnimation;
			private ObjectNumGrid _grid;
			private ObjectNumGrid _gridSkill;
			private string _spriteName = "InGame_HpNum_";

			private double _animationLimit = 0.41750000000000004;
			private	int	_maxDigits = 3;
			private	int	_skillDig = 3;
			private float _gaugePlus = 0.002f;
			private	int	_currentDigt;
			private bool _dmg;
			private string[] _spriteArray;
			/// <summary>
			/// Fill fractions that separate the four gauge levels.
			/// </summary>
			private float _perFull = 1.0f;
			private float _perThreeQuarters = 0.75f;
			private float _perHalf = 0.5f;
			private float _perQuarter = 0.25f;
			private string _gaugeAnimationOff = "InGame_HpGaugeColor_Off";
			private string _gaugeAnimationLoop = "InGame_HpGaugeColor_Loop";
			private	InGameMain.InGameInheritance _main;
			public ToughnessManager(InGameMain.InGameInheritance main_) {
				_main = main_;
			}
			public int max {
				set {
					_max = value;
				}
			}
			public int toughness {
				get {
					return _current;
				}
			}
			public GroupSkillManager gskm {
				set {
					_gskm = value;
				}
			}
			public SkillManager skm { get; set; }
			public int parsent { get; set; }
			public int magnification { get; set; }
			public bool isDraw {
				get {
					return _draw;
				}
			}
			/// <summary>
			/// max must be set first, because the current toughness starts at _max. The gauge
			/// begins full with parsent 100 and magnification 1.
			/// </summary>
			public void init() {
				magnification = 1;
				var main = Scenes.Common.Util.getChild ( _main._anchorTop, 
				                            "InGame_HpGauge/Ctrl_Pos/Ctrl_Gauge" );
				var color = Scenes.Common.Util.getChild ( main, "Ctrl_Color/Bar" );
				var mark = Scenes.Common.Util.getChild ( main, "Ctrl_Color/Mark" );
				_barSprite = color.GetComponent<UISprite> ();
				_markSprite = mark.GetComponent<UISprite> ();
				_parentAnimator = new ObjectAnimator (
					Scenes.Common.Util.getChildComp<UnityEngine.Animator> ( main,
					                                                        "Ctrl_Color" ),
					Scenes.Common.Util.AnimationKey.kOff );
				_dmgAnimator = new ObjectAnimator ( main.GetComponent<Animator> (),
				                                    Scenes.Common.Util.AnimationKey.kOff );
				_numList = new UISprite[_maxDigits];
				var numList = Scenes.Common.Util.getChild ( main, "Num_Hp" );
				UnityEngine.Object.Destroy ( numList.GetComponent<UIGridAssist> () ); 
				_grid = new ObjectNumGrid ( numList, false );
				_currentDigt = 0;
				for ( int i = 0; i < _maxDigits; i++ ) {
					_numList[i] = Scenes.Common.Util.getChildComp<UISprite> (
						numList,
						"Num_" +
						Scenes.Common.Util.padInt2Str ( i + 1,
						                                1 ) );
				}
				_current = _max;
				// One extra slot holds the Num_Mark sign sprite after the three popup digits;
				// _skillSign refers to the same sprite.
				_skillNum = new UISprite[_skillDig + 1];
				var popup = Scenes.Common.Util.getChild ( _main._anchorTop, 
				                             "InGame_PopHp/Ctrl_Pos/Ctrl_Num" );
				var skillnum = Scenes.Common.Util.getChild ( popup, "Num_Score" );
				_gridSkill = new ObjectNumGrid ( skillnum, true );
				for ( int i = 0; i < _skillDig; i++ ) {
					_skillNum[i] = Scenes.Common.Util.getChildComp<UISprite> ( skillnum,
					                                             "Num_" +
					                                             Scenes.Common.Util.padInt2Str (
						                                             i + 1,
						                                             1 ) );
				}
				_skillNum[_skillDig] = Scenes.Common.Util.getChildComp<UISprite> ( skillnum,
				                                                     "Num_Mark" );
				UnityEngine.Object.Destroy ( skillnum.GetComponent<UIGridAssist> () );
				_skillSign = Scenes.Common.Util.getChildComp<UISprite> ( skillnum, "Num_Mark" );
				_skillAnimator = new ObjectAnimator ( popup.GetComponent<Animator> (),
				                                      Scenes.Common.Util.AnimationKey.kOff );
				_wcMaster = skillnum.GetComponent<WidgetColorContainerMaster> ();
				_spriteArray = Scenes.Common.Util.getStringArrayFromNum ( _spriteName );
				Set ();
				_barSprite.fillAmount = 1f;
				parsent = 100;
			}
		}
	}
}
}
