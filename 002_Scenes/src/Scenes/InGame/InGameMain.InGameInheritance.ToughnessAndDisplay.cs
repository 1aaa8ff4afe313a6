/*
 * Nested helpers for the in-game screen: a toughness gauge, pooled tap, score and support popups,
 * and centred icon and digit grids. In ToughnessManager, countDown and countUp clamp _current to
 * 0.._max and show the change as a popup, Set() redraws the main number, and each call sets _calc
 * so the next update() call redraws the bar and picks one of four sprites. The effect classes
 * cycle a fixed set of clones by index and keep the playing ones in a queue or list. increment
 * starts a clone, and repeated playEffect/playAnimation calls retire the ones that have finished.
 * ObjectGridSkillIcon and ObjectNumGrid precompute, for every possible count, x offsets that
 * centre the children around zero. GroupSkillManager only declares constants and fields here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
		private partial class InGameInheritance
		{
			protected partial class ToughnessManager
			{
				/// <summary>
				/// Applies a toughness loss for a judge. The value is zero unless getMinusToughness
				/// supplies one, and is scaled by magnification and shown as a negative popup. It
				/// is then subtracted with a floor of zero, and the ignition display, damage
				/// animation, percentage and number are refreshed in that order.
				/// </summary>
				public void countDown(InGameConst.Judge index_)
				{
					// From here on, every step uses the judge that skillGarud returns, which may
					// differ from the one passed in.
					index_ = _gskm.skillGarud(index_);
					int value = 0;

					// A true result ends the call before any display or value change. On false,
					// value holds the loss for this judge.
					if (_main._maniac.getMinusToughness(index_, out value))
					{
						return;
					}
	
					// Example: a loss of 10 with magnification 2 removes 20 and shows -20.
					value *= magnification;
				
					//数値表示
					Scenes.Common.Util.numVisibledPosition(value * -1, _maxDigits, ref _spriteArray, ref _skillNum);
					// Digits are counted from the positive value, so the popup grid is centred as
					// if there were no sign.
					_gridSkill.reposition(Scenes.Common.Util.getNumDigts(value));
	
					//アニメーション表示
					_skillAnimator.playAnimation((int)SkillManager.SKILLANIMATIONKEY.kToughnessDown);

					//アニメーションの種類適用
					_dmg = true;

					//色適用
					_wcMaster.ApplyColorIndex = 1;
	
					// Clamped at zero: with _current 15 and value 20, _current becomes 0, not -5,
					// so the percentage and fill amount never go negative.
					_current = _current - value > 0 ? _current - value : 0;
					
					//マイナスに変更する
					_skillSign.spriteName = _kNumMarkNameMinus;

					// Tells update() that the bar needs redrawing. update() clears the flag once
					// the bar reaches the target.
					_calc = true;
					
					//スキル発動表示
					calcToughnessDownSkill();

					//スキルイグニッション表示
					_gskm.toughnessIgnitionEnd();

					// The damage animation starts only when it is not already running, so quick
					// repeated hits do not restart it.
					if( !_dmgAnimator.enabled )
						_dmgAnimator.playAnimation((int)Scenes.Common.Util.AnimationKey.kDmg);

					// The casts avoid integer division: _current 37 and _max 120 give 30.83 before
					// manualFloor is applied.
					parsent = Scenes.Common.Util.manualFloor(((double)_current / (double)_max) * 100);

					Set();
				}

				/// <summary>
				/// Adds plus_ to _current, capped at _max. When _nonAnimation is set, the popup,
				/// colour and sign are skipped, and the skill animator only switches to the
				/// non-animation key if its key is not kOff.
				/// </summary>
				public void countUp(int plus_)
				{
					// A zero gain returns before any change, so there is no popup, no redraw flag
					// and no Set() call.
					if (plus_ == 0)
						return;
	
					// Capped: _current 90, _max 100 and plus_ 25 give 100. The popup still shows
					// 25, not the 10 actually added.
					_current = _current + plus_ < _max ? _current + plus_ : _max;

					//ノンアニメーション
					if (!_nonAnimation)
					{
						//数値表示、Ｈｐ増加表示
						Scenes.Common.Util.numVisibledPosition(plus_, _maxDigits, ref _spriteArray, ref _skillNum);
						_gridSkill.reposition(Scenes.Common.Util.getNumDigts(plus_));
						
						//アニメーション表示
						_skillAnimator.playAnimation((int)SkillManager.SKILLANIMATIONKEY.kToughnessUp);
						
						//アニメーションの種類適用
						_dmg = false;
		
						//色適用
						_wcMaster.ApplyColorIndex = 0;
						
						//プラスに変更する
						_skillSign.spriteName = _kNumMarkNamePlus;
					}
					else if( _skillAnimator.playKey != Scenes.Common.Util.AnimationKey.kOff )
						_skillAnimator.playAnimation( (int)SkillManager.SKILLANIMATIONKEY.kToughnessNonAnimation );

					_calc = true;

					parsent = Scenes.Common.Util.manualFloor(((double)_current / (double)_max) * 100);

					Set();
				}

				/// <summary>
				/// ・・・回復によりHP増減を伴わないが必要な時にアニメしない
				/// ノンアニメーションパラメータをセットして加算
				/// </summary>
				/// <param name="plus_">Plus.</param>
				public void countUpNonAnimation(int plus_)
				{
					// countUp reads _nonAnimation, so the flag has to be set before the call and
					// cleared after it. If it stayed set, every later countUp would skip its
					// popup.
					_nonAnimation = true;
					countUp(plus_);
					_nonAnimation = false;
				}
				
				/// <summary>
				/// her2 増援防衛ＵＩ表示に流用
				/// 最大値設定
				/// 現在値設定
				/// 現在ＨＰ表示
				/// </summary>
				public void ResetDispHp(int max_ , int current_)
				{
					// Assigned through the max member, while the percentage below reads _max.
					max = max_;
					_current = current_;
					_calc = true;
					parsent = Scenes.Common.Util.manualFloor(((double)_current / (double)_max) * 100);
					Set();
					// update() runs at once, so the bar fill and sprites match the new values
					// within this call instead of waiting for the next update.
					update();
				}

				public void calcToughnessDownSkill()
				{
					// countDown calls this after lowering _current, so the ignition check sees the
					// new value.
					_gskm.toughnessIgnition(_current, _max);
				}

				/// <summary>
				/// タッチ・Ｈｐ表示・イグニッションの処理
				/// </summary>
				private void Set()
				{
					// Writes _current into the main number sprites and centres _grid for its digit
					// count. _currentDigt keeps the last digit count.
					Scenes.Common.Util.numVisibledPosition(_current, _maxDigits, ref _spriteArray, ref _numList);
					int dig = Scenes.Common.Util.getNumDigts(_current);
					_grid.reposition(dig);
					if (_currentDigt != dig)
					{
						_currentDigt = dig;
					}
				}

				/// <summary>
				/// アニメーション・アクション（マイナス時の通常上映）の処理
				/// </summary>
				public void update(int speed = 1)
				{
					// The onceStart flag gives a newly started animator one update call of grace.
					// The first call only clears the flag, and a later call disables the animator.
					if(_dmgAnimator.enabled)
					{
						if (!_dmgAnimator.onceStart)
						{
							_dmgAnimator.disable();
						}
						else
						{
							_dmgAnimator.onceStart = false;
						}
					}

					// The same grace rule applies to the skill animator. The enabled check after
					// disable() covers the case where disable() leaves it running.
					if (_skillAnimator.enabled)
					{
						if (!_skillAnimator.onceStart)
						{
							//アニメーションを切るなら
							_skillAnimator.disable();
							
							//アニメーションを止めた場合は通常表示に戻してあげる
							if (!_skillAnimator.enabled)
							{
								// After a gain, only the skill icon display is called. After
								// damage, the animator goes back to kBase first, but only while
								// its key is kOn.
								if (!_dmg)
								{
									//スキルアイコン表示(非表示で表示）
									skm.skillIconDisplay(Scenes.Common.ConstManager.kSkillCategoryIdxToughness, false);
								}
								else if (_dmg)
								{
									//ダメージが残っていたら通常表示へ
									if (_skillAnimator.playKey == Scenes.Common.Util.AnimationKey.kOn)
									{
										//通常アニメーションへ変更する
										_skillAnimator.playAnimation((int)SkillManager.SKILLANIMATIONKEY.kBase);
										
										//スキルアイコン表示(非表示で表示）
										skm.skillIconDisplay(Scenes.Common.ConstManager.kSkillCategoryIdxToughness, false);
									}
								}
							}
						}
						else
						{
							_skillAnimator.onceStart = false;
						}
					}

					// A parent animation is kept only when it loops. Any other parent animation is
					// switched off on the next update.
					if( _parentAnimator.playKey != Scenes.Common.Util.AnimationKey.kLoop && _parentAnimator.enabled )
					{
						_parentAnimator.disable();
					}
					
					// Without a pending change, the bar, its sprites and the low-gauge animation
					// are left as they are.
					if( !_calc )
						return;
					
					// A negative ratio is treated as 0. A ratio above 1 is not clamped.
					float fillAmount = (float)_current / (float)_max;
					
					//０を下回らない
					float actual = fillAmount <= 0 ? 0 : fillAmount;

					// -1:-> +1:<-
					int dir = 1;

					if (_barSprite.fillAmount >= actual)
						dir = -1;

					_barSprite.fillAmount = actual;
					
					// fillAmount was just set to actual, so the stop test in either branch holds
					// and _calc is cleared within this same call.
					if (dir < 0)
					{
						if (_barSprite.fillAmount <= actual)
						{
							//止める
							if (_barSprite.fillAmount <= actual)
							{
								_calc = false;
								_barSprite.fillAmount = actual;
							}
						}
					}
					else
					{
						if (_barSprite.fillAmount >= actual)
						{
							//止める
							if (_barSprite.fillAmount >= actual)
							{
								_calc = false;
								_barSprite.fillAmount = actual;
							}
						}
					}
					
					float dr = _barSprite.fillAmount;
					
					int filter = 0;

					// The ratio picks the sprite key: at or above _perThreeQuarters it is 0, then
					// 1 and 2 for the next bands, and 3 below _perQuarter. GetKeyBarString and
					// GetKeyMarkString map 0 to 3 onto the Full, ThreeQuarters, Half and Quarter
					// names.
					if (dr >= _perThreeQuarters)
						filter = 0;// 3/4
					else if (dr >= _perHalf)
						filter = 1;// 1/2
					else if (dr >= _perQuarter)
						filter = 2;// 1/4
					else
						filter = 3;

					// _play acts as a latch. kOn plays once when the ratio falls to _perQuarter or
					// below, and kOff plays once when it rises above, so neither restarts on every
					// call.
					if (dr > _perQuarter)
					{
						if (_play)
						{
							_play = false;
							_parentAnimator.playAnimation((int)SkillManager.SKILLANIMATIONKEY.kOff);
						}
					}
					else if (dr <= _perQuarter && !_play)
					{
						_play = true;
						_parentAnimator.playAnimation((int)SkillManager.SKILLANIMATIONKEY.kOn);
					}

					_barSprite.spriteName = GetKeyBarString(filter);
					_markSprite.spriteName = GetKeyMarkString(filter);
					
					// _draw copies _calc, which is false by this point because both branches above
					// clear it.
					_draw = _calc;
				}

				/// <summary>
				/// イベント中のHP100%キープ専用処理
				/// </summary>
				public void setManiacMode()
				{
					// Replaces the stored toughness with the value getToughness returns. In
					// dangerous mode, the gauge is reset to full at that value and then forced to
					// the quarter look.
					global::Common.RapData.InGameRapData.toughness = _main._maniac.getToughness(global::Common.RapData.InGameRapData.toughness);
					
					//危険モード
					if (_main._maniac.isModeDangerous)
					{
						// This has to come before the sprite overrides. ResetDispHp runs update(),
						// which would pick the full-bar sprites for a full gauge.
						ResetDispHp(global::Common.RapData.InGameRapData.toughness, global::Common.RapData.InGameRapData.toughness);
						_parentAnimator.playAnimation((int)SkillManager.SKILLANIMATIONKEY.kOn);			
						
						_barSprite.spriteName = GetKeyBarString(3);
						_markSprite.spriteName = GetKeyMarkString(3);
						
						// Clearing _calc makes later update() calls return before the sprite
						// selection, so the forced quarter sprites stay until another change sets
						// _calc.
						_calc = false;
					}
				}

				/// <summary>
				/// Keys outside 0 to 3 return null. The callers in this code pass only 0 to 3.
				/// </summary>
				private string GetKeyBarString(int key_)
				{
					switch (key_)
					{
					case 0:
						return _kBarSpriteNameFull;
					case 1:
						return _kBarSpriteNameThreeQuarters;
					case 2:
						return _kBarSpriteNameHalf;
					case 3:
						return _kBarSpriteNameQuarter;
					}

					return null;
				}

				private string GetKeyMarkString(int key_)
				{
					switch (key_)
					{
					case 0:
						return _kMarkSpriteNameFull;
					case 1:
						return _kMarkSpriteNameThreeQuarters;
					case 2:
						return _kMarkSpriteNameHalf;
					case 3:
						return _kMarkSpriteNameQuarter;
					}

					return null;
				}
			}

			/// <summary>
			/// タッチ（タップ）エフェクト
			/// </summary>
			public class ObjectEffectLoop
			{
				/// <summary>
				/// Three clones per prefab. _kQueueLimit is only the queue's starting capacity,
				/// since a Queue grows past it.
				/// </summary>
				private const int _kDisplayIdx = 3;
				private const int _kQueueLimit = 6;
				private const string _kParticleName = "InGame_TouchPt01";

				/// <summary>
				/// オブジェクトエレメンツ・ループ
				/// </summary>
				private class ObjectEffectLoopData
				{
					private Animator _effectAnimatorA;
					private Animator _effectAnimatorB;

					private bool _simple;

					private SpriteRenderer _spriteA;
					private SpriteRenderer _spriteB;

					/// <summary>
					/// オブジェクト用クラスの初期化
					/// </summary>
					/// <param name="obj_">オブジェクト（参照元）</param>
					public ObjectEffectLoopData(GameObject obj_)
					{
						// The last character of the object's name is the suffix used to find its
						// children. A name of length zero makes Substring throw.
						string ch = obj_.name.Substring(obj_.name.Length - 1);

						obj = obj_;
						obj.SetActive(false);

						particle = Scenes.Common.Util.getChildComp<ParticleSystem>(obj_, _kParticleName + ch);

						_effectAnimatorA = Scenes.Common.Util.getChildComp<Animator>(obj, "InGame_TouchEf01" + ch + "a");
						_effectAnimatorB = Scenes.Common.Util.getChildComp<Animator>(obj, "InGame_TouchEf01" + ch + "b");

						// In simple mode the particle is switched off, and completion is measured
						// by animator A's normalized time instead of the particle.
						_simple = InGame.getLiveModeUnderMedium();

						if (_simple)
						{
							particle.gameObject.SetActive(false);
						}

						_spriteA = Scenes.Common.Util.getChildComp<SpriteRenderer>(obj, "InGame_TouchEf01" + ch + "a");
						_spriteB = Scenes.Common.Util.getChildComp<SpriteRenderer>(obj, "InGame_TouchEf01" + ch + "b");
					}

					public ObjectEffectLoop main {get;set;}
					public GameObject obj {get;private set;}
					private ParticleSystem particle {get;set;}
					private bool _ret;

					/// <summary>
					/// エフェクトを再生する
					/// </summary>
					/// <returns><c>true</c>, エフェクトが再生終了後であること</returns>
					public bool playEffect()
					{
						// On a call where the object is inactive, it is only activated and false
						// is returned. Later calls return true once the particle has stopped
						// (non-simple) or animator A has reached normalized time 1 (simple).
						bool play = true;
						_ret = false;
						//表示したタッチ・エフェクトを再生する
						if (!obj.activeInHierarchy)
							obj.SetActive(true);
						else if (!_simple)
						{
							_ret = particle.isStopped == play;
						}
						else
						{
							_ret = _effectAnimatorA.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
						}

						return _ret;
					}

					/// <summary>
					/// エフェクトを再度再生する
					/// </summary>
					public void replayEffect()
					{
						// Restarts both animators at normalized time 0 on layer 0. The particle
						// restarts only when not in simple mode.
						if (!_simple)
						{
							particle.Play();
						}

						_effectAnimatorA.Play(0, 0, 0);
						_effectAnimatorB.Play(0, 0, 0);
					}
					
					/// <summary>
					/// Hides both sprites and the particle, and switches to simple mode so that
					/// completion is then judged by animator A.
					/// </summary>
					public void setGrpFesEffect()
					{
						_spriteA.enabled = false;
						_spriteB.enabled = false;
						particle.gameObject.SetActive(false);
						_simple = true;
					}
				}

				private ObjectEffectLoopData[][] _obj;
				private int[] _listIndex;
				private Queue<ObjectEffectLoopData> _queue;

				/// <summary>
				/// オブジェクト管理クラスの初期化
				/// </summary>
				/// <param name="list_">オブジェクトリスト</param>
				/// <param name="parent_">親</param>
				public ObjectEffectLoop(GameObject[] list_, GameObject parent_)
				{
					// One row per prefab, each holding _kDisplayIdx clones, so the pool holds
					// prefab count times 3 objects.
					_obj = new ObjectEffectLoopData[list_.Length][];
					for (int i = 0, max = _obj.Length; i < max; i++)
					{
						_obj[i] = new ObjectEffectLoopData[_kDisplayIdx];
					}
					
					for (int i1 = 0, max1 = list_.Length; i1 < max1; i1++)
					{
						for (int i2 = 0; i2 < _obj[i1].Length; i2++)
						{
							GameObject obj = NGUITools.AddChild(parent_, list_[i1]);
							// The clone takes the prefab's name, so the suffix character read in
							// ObjectEffectLoopData matches the prefab.
							obj.name = list_[i1].name;
							_obj[i1][i2] = new ObjectEffectLoopData(obj);
						}
					}
					
					_queue = new Queue<ObjectEffectLoopData>(_kQueueLimit);
					_listIndex = new int[list_.Length];
				}

				/// <summary>
				/// オブジェクトリストのインデックスをインクリメントする
				/// </summary>
				public void increment(int elements_)
				{
					// Cycles slot 0, 1, 2, 0 for each prefab. An inactive slot is just activated.
					// If the slot is still active, the oldest queued effect (which may be a
					// different clone) is replayed instead. Either way the slot is queued, so the
					// queue can hold one clone more than once.
					if (_listIndex[elements_] >= _kDisplayIdx)
					{
						_listIndex[elements_] = 0;
					}
					
					if (!_obj[elements_][_listIndex[elements_]].obj.activeInHierarchy)
					{
						_obj[elements_][_listIndex[elements_]].obj.SetActive(true);
					}
					else
					{
						if (_queue.Count > 0)
						{
							ObjectEffectLoopData data = _queue.Dequeue();
							data.replayEffect();
						}
					}
					
					_queue.Enqueue(_obj[elements_][_listIndex[elements_]]);
					_listIndex[elements_]++;
				}
				
				/// <summary>
				/// エフェクトを再生する
				/// </summary>
				public void playEffect()
				{
					// Only the head of the queue is checked, so at most one finished effect is
					// deactivated per call.
					if (_queue.Count <= 0)
						return;
					
					if (_queue.Peek().playEffect())
					{
						ObjectEffectLoopData data = _queue.Dequeue();
						data.obj.SetActive(false);
					}
				}
				
				public void setGrpFesPlayEffect(List<int> mo_)
				{
				}
			}

			/// <summary>
			/// Positions up to childCount skill icons centred in a UIGrid row and chooses each
			/// icon's sprite from the skill id. An id is used directly as an index into the six
			/// names in _spriteList.
			/// </summary>
			private class ObjectGridSkillIcon
			{
				private GameObject _gameObject;
				private Transform[] _iconObjectTrans;
				private List<ObjectGridSkillIconData> _vectorList;
				private string[] _spriteList;
				private List<int> _skillIdList;
				private UISprite[] _sprite;
				private Vector3 _vec;
				
				public ObjectGridSkillIcon(GameObject obj_)
				{
					_gameObject = obj_;
					_vec = new Vector3();
					_vectorList = new List<ObjectGridSkillIconData>();
					_spriteList = new string[6];
					for (int i = 0; i < _spriteList.Length; i++)
						_spriteList[i] = "CardIcon_Skill_" + Scenes.Common.Util.padInt2Str(i + 1, 1);
					_skillIdList = new List<int>();
				}

				public bool isToughness
				{
					get; set;
				}

				public void init()
				{
					float width = _gameObject.GetComponent<UIGrid>().cellWidth; 
					int children = _gameObject.transform.childCount;
					_sprite = new UISprite[children];
					_iconObjectTrans = new Transform[children];
					for (int i = 0; i < children; i++)
						_iconObjectTrans[i] = _gameObject.transform.GetChild(i).transform;

					// Builds childCount + 1 layouts, one for every icon count from 0 to
					// childCount. Layout k is applied when k skills are listed.
					for (int i = 0; i <= children; i++)
					{
						_vectorList.Add(new ObjectGridSkillIconData(_gameObject, i, width, this));
						if (i < children)
							_sprite[i] = _gameObject.transform.GetChild(i).transform.gameObject.GetComponent<UISprite>();
					}
					SetPosition();
				}

				/// <summary>
				/// Adding an id that is already listed returns early without re-laying out.
				/// Removing takes out the first match. After a change, the layout for the new count
				/// is applied, and id 1 also sets isToughness.
				/// </summary>
				public void setSkillIcon(int id_, bool add_)
				{
					if (add_)
					{
						for (int i = 0, max = _skillIdList.Count; i < max; i++)
						{
							if (_skillIdList[i] == id_)
								return;
						}
						_skillIdList.Add(id_);
					}
					else
						_skillIdList.Remove(id_);
					SetPosition();

					if (id_ == 1)
						isToughness = add_;
				}

				private void SetPosition()
				{
					_vectorList[_skillIdList.Count].set();
				}

				private void SetSprite(int idx_, int id_)
				{
					_sprite[idx_].spriteName = _spriteList[id_];
				}
				
				private class ObjectGridSkillIconData
				{
					private List<float> _listFloat;
					private int _limit;
					private GameObject _object;
					private Vector3 _vec;
					private ObjectGridSkillIcon _main;

					/// <summary>
					/// Precomputes x offsets centred on zero for i_ icons. Odd example, 3 icons at
					/// width 100: idx 2, giving -100, 0, 100. Even example, 2 icons: correction 50,
					/// giving -(100-50) = -50 and 50.
					/// </summary>
					public ObjectGridSkillIconData(GameObject obj_, int i_, float width_, ObjectGridSkillIcon main_)
					{
						_main = main_;
						_object = obj_;
						_vec = new Vector3();
						_listFloat = new List<float>();
						_limit = i_;
						float vec = 0.0f;
						bool parity = _limit % 2 == 0;
						int idx = Scenes.Common.Util.manualCeil(_limit / 2d);
						int num = 0;
						int correction = 0;
						if (parity)
						{
							// The cast applies to width_ before the division, so the halving is
							// integer division: width 75 gives 37.
							correction = (int)width_ / 2;
						}
						for (int i = 0; i < _limit; i++)
						{
							num = i + 1;
							vec = 0.0f;
							if (!parity)
							{
								if (idx != num)
								{
									vec = width_ * (idx - num) * -1;
								}
							}
							else
							{
								int sign = 1;
								if (i < idx)
								{
									num = idx - i;
									sign = -1;
								}
								else
								{
									num = i + 1 - idx;
								}
								vec = (width_ * num - correction) * sign;

							}
							_listFloat.Add(vec);
						}
					}

					/// <summary>
					/// The first _listFloat.Count children get their offset and the sprite for the
					/// listed skill at that position. The rest are moved to y 50000.
					/// </summary>
					public void set()
					{
						for (int i = 0, max = _object.transform.childCount; i < max; i++)
						{
							if (i < _listFloat.Count)
							{
								_vec.Set(_listFloat[i], 0, 0);
								_main.SetSprite(i, _main._skillIdList[i]);
							}
							else
							{
								_vec.Set(0, 50000, 0);
							}
							_main._iconObjectTrans[i].localPosition = _vec;
						}
					}
				}
			}

			/// <summary>
			/// Centres a row of digit sprites for any digit count. Children are taken in reverse
			/// order, so the last child is the first entry. With a sign, child 0 is kept aside and
			/// added after the digits in every layout.
			/// </summary>
			private class ObjectNumGrid
			{
				private System.Collections.IEnumerator _rator;
				private List<GameObject> _gameObjectList;
				private List<ObjectNumGridData> _vectorList;
				private Vector3 _vec;
				private bool _sign;
				
				public ObjectNumGrid(GameObject obj_, bool sign = false)
				{
					_gameObjectList = new List<GameObject>();
					
					_sign = sign;
					int max = obj_.transform.childCount;
					{
						// Reverse walk: children [c0, c1, c2, c3] without a sign give [c3, c2, c1,
						// c0]. With a sign, c0 is skipped here and inserted at the front below.
						int i = sign ? 1 : 0;
						int i2 = max - 1;
						for (; i <= i2; --i2)
						{ _gameObjectList.Add(obj_.transform.GetChild(i2).transform.gameObject); }
					}

					if (sign)
					{
						_gameObjectList.Insert(0, obj_.transform.GetChild(0).transform.gameObject);
					}
					
					_vec = new Vector3();
					float width = obj_.GetComponent<UIGrid>().cellWidth;
					List<GameObject> gameObjectList = new List<GameObject>();
					_vectorList = new List<ObjectNumGridData>();
					// Layout i covers entries 1..i plus the sign when there is one, and entries
					// 0..i when there is not. With a sign, layout 0 is the sign alone.
					for (int i = 0; i < _gameObjectList.Count; i++)
					{
						gameObjectList.Clear();
						{
							int i2 = sign ? 1 : 0;
							for (; i2 <= i; ++i2)
							{ gameObjectList.Add(_gameObjectList[i2]); }
						}

						if (sign)
						{
							gameObjectList.Add(_gameObjectList[0]);
						}
						
						_vectorList.Add(new ObjectNumGridData(gameObjectList, width, _vec));
					}
				}
				
				public void reposition(int idx_)
				{
					// A digit count maps to layout idx_ with a sign slot and to idx_ - 1 without
					// one, so both select the layout holding that many digits.
					_vectorList[_sign ? idx_ : idx_ -= 1].set();
				}
				
				private class ObjectNumGridData
				{
					private List<GameObject> _listData;
					private List<Vector3> _listVector;
					private int _limit;
					
					/// <summary>
					/// Offsets run from right to left, so the first entry is rightmost. Example: 3
					/// entries at width 20 give 20, 0, -20, and 2 entries give 10, -10. The y and z
					/// values are copied from each object's position at construction.
					/// </summary>
					public ObjectNumGridData(List<GameObject> list_, float width_, Vector3 vec_)
					{
						_listVector = new List<Vector3>();
						_listData = new List<GameObject>();
						
						_limit = list_.Count;
						float vec = 0.0f;
						bool parity = _limit % 2 == 0;
						int Idx = Scenes.Common.Util.manualCeil(list_.Count / 2d);
						int num = 0;
						int correction = 0;
						if (parity)
						{
							correction = (int)width_ / 2;
						}
						for (int i = 0; i < _limit; i++)
						{
							num = i + 1;
							vec = 0.0f;
							if (!parity)
							{
								if (Idx != num)
								{
									vec = width_ * (Idx - num);
								}
							}
							else
							{
								int sign = -1;
								if (i < Idx)
								{
									num = Idx - i;
									sign = 1;
								}
								else
								{
									num = i + 1 - Idx;
								}
								vec = (width_ * num - correction) * sign;
								
							}
							vec_.x = vec;
							vec_.y = list_[i].transform.localPosition.y;
							vec_.z = list_[i].transform.localPosition.z;
							// Vector3 is a struct, so each Add stores its own copy of vec_.
							_listVector.Add(vec_);

							_listData.Add(list_[i]);
						}
					}
					
					public void set()
					{
						for (int i = 0; i < _limit; i++)
							_listData[i].transform.localPosition = _listVector[i];
					}
				}
			}

			/// <summary>
			/// 攻撃スコアポイントエフェクト
			/// </summary>
			protected class ObjectScorePointLoop
			{
				private const int _kDisplayIdx = 3;
				private const int _kQueueLimit = 6;

				/// <summary>
				/// オブジェクトエレメンツ・ループ
				/// </summary>
				private class ObjectScorePointLoopData
				{
					/// <summary>
					/// The score popup is one pooled instance. set() writes its digits, and
					/// playAnimation() starts it and later reports when it has finished.
					/// </summary>
					private const string _kSpriteName = "InGame_ScoreNum_";

					private UISprite[] _sprite;
					private ObjectNumGrid _grid;
					private string[] _spriteArray;
					private UISprite _spriteEffect;
					private int _digts = 6;

					/// <summary>
					/// オブジェクト用クラスの初期化
					/// </summary>
					/// <param name="obj_">オブジェクト（参照元）</param>
					public ObjectScorePointLoopData(GameObject obj_)
					{
						obj = obj_;

						anim = new ObjectPlayAnimator(obj.GetComponent<Animator>());
						hide = new ObjectHide(obj_, ObjectHide.HideType.kPosition);

						isAnimation = false;

						// The UIGridAssist on Num_Score is destroyed before the number grid is
						// built over that child.
						GameObject.Destroy(Scenes.Common.Util.getChildComp<PrideRia.UIGridAssist>(obj_, "Num_Score"));
						_grid = new ObjectNumGrid(Scenes.Common.Util.getChild(obj_, "Num_Score"), false);

						_sprite = new UISprite[_digts];
						for (int i = 1; i <= _digts; i++)
							_sprite[i - 1] = Scenes.Common.Util.getChildComp<UISprite>(obj_, "Num_Score/Num_" + Scenes.Common.Util.padInt2Str(i, 1));

						_spriteArray = Scenes.Common.Util.getStringArrayFromNum(_kSpriteName);

						InGameCommon.reflexDisableUIRect(obj_);

						_spriteEffect = Scenes.Common.Util.getChildComp<UISprite>(obj_, "Ctrl_SkillEf/Skill_Ef");
					}

					public ObjectScorePointLoop main {get;set;}
					public GameObject obj {get;private set;}
					private ObjectPlayAnimator anim {get;set;}
					private ObjectHide hide {get;set;}
					public bool isAnimation {get; private set;}
					private bool _ret;
					private bool _ignition;

					public void init(UIPanel panel_)
					{
						InGameCommon.reflexSetUIPanel(obj, panel_);
					}
					
					/// <summary>
					/// _ignition makes the next playAnimation call return false without doing
					/// anything, so the check for the end is put off by one call.
					/// </summary>
					public void set(int point_)
					{
						Scenes.Common.Util.numVisibledPosition(point_, _digts, ref _spriteArray, ref _sprite);
						_grid.reposition(Scenes.Common.Util.getNumDigts(point_));
						_ignition = true;
					}
					
					/// <summary>
					/// アニメーションを再生する
					/// </summary>
					/// <returns><c>true</c>, アニメーション再生が終了後の場合</returns>
					public bool playAnimation()
					{
						// A false return keeps the instance at the head of the queue. It is only
						// reset after the animator reports isEnd.
						_ret = false;
						
						if (_ignition)
						{
							_ignition = false;
							return _ret;
						}

						//表示したエレメンツジャンプを再生する
						//表示中はアニメーションの終了を確認する
						if (!isAnimation)
						{
							hide.animatorEnable();
							// The key comes from the owning InGameInheritance through main, so
							// main has to be set before this runs.
							anim.play(main.main._skillScoreUpAnimationKey);
							isAnimation = true;
						}
						else
						{
							_ret = anim.isEnd;
						}
						
						return _ret;
					}
					
					public void reset()
					{
						hide.animatorDisable();
						resetAnimation();
					}
					
					public void resetAnimation()
					{
						isAnimation = false;
					}
				}
				
				private ObjectScorePointLoopData[] _obj;
				private int _listIndex;
				private Queue<ObjectScorePointLoopData> _queue;

				/// <summary>
				/// オブジェクト管理クラスの初期化
				/// ノートオブジェクト（1つ）を最大3つ生成する
				/// </summary>
				/// <param name="parent_">親</param>
				public ObjectScorePointLoop(GameObject parent_, GameObject original_, UIPanel panel_)
				{
					// Three clones are made from original_. Each gets a back reference and the
					// given UIPanel.
					_obj = new ObjectScorePointLoopData[_kDisplayIdx];
					for (int i = 0; i < _kDisplayIdx; i++)
					{
						_obj[i] = new ObjectScorePointLoopData(NGUITools.AddChild(parent_, original_));
						_obj[i].main = this;
						_obj[i].init(panel_);
					}
					
					_queue = new Queue<ObjectScorePointLoopData>(_kQueueLimit);
					_listIndex = 0;
				}

				/// <summary>
				/// Only writable from outside. The data objects read it in playAnimation.
				/// </summary>
				public InGameInheritance main { private get; set; }

				/// <summary>
				/// オブジェクトリストのインデックスをインクリメント・・・アニメーションを開始
				/// </summary>
				public void increment(int point_)
				{
					// Cycles slot 0, 1, 2, 0. If the slot is still animating, the oldest queued
					// entry has isAnimation cleared, so the playAnimation call below restarts it
					// when that entry is this slot.
					if (_listIndex >= _kDisplayIdx)
					{
						_listIndex = 0;
					}

					if (_obj[_listIndex].isAnimation)
					{
						ObjectScorePointLoopData data = _queue.Dequeue();
						data.resetAnimation();
					}

					// playAnimation runs before set(), so the animation starts first, and set()
					// then marks the deferral that the next queue check consumes.
					_obj[_listIndex].playAnimation();
					_obj[_listIndex].set(point_);
					_queue.Enqueue(_obj[_listIndex]);
					_listIndex++;
				}

				/// <summary>
				/// アニメーションの再生
				/// </summary>
				public void playAnimation()
				{
					if (_queue.Count <= 0)
						return;

					// Only the head is checked, so at most one finished popup is hidden per call.
					if (_queue.Peek().playAnimation())
					{
						ObjectScorePointLoopData data = _queue.Dequeue();
						data.reset();
					}
				}

				/// <summary>
				/// Deactivates all three clones. The queue and the slot index are left as they are.
				/// </summary>
				public void disabled()
				{
					for (int i = 0; i < _obj.Length; i++)
						_obj[i].obj.SetActive(false);
				}
			}

			/// <summary>
			/// Two pooled support labels. Each plays an opening animation (index 0) and then a
			/// closing one (index 1), and only reports done after the close.
			/// </summary>
			public class ObjectTapSupport
			{
				private const int _kDisplayIdx = 2;

				/// <summary>
				/// オブジェクトエレメンツ・ループ
				/// </summary>
				private class ObjectTapSupportData
				{
					private UILabel _label;

					private bool _close;

					/// <summary>
					/// オブジェクト用クラスの初期化
					/// </summary>
					/// <param name="obj_">オブジェクト（参照元）</param>
					public ObjectTapSupportData(GameObject obj_)
					{
						obj = obj_;

						anim = new ObjectPlayAnimator(obj.GetComponent<Animator>());
						hide = new ObjectHide(obj_, ObjectHide.HideType.kPosition);

						isAnimation = false;

						_label = Scenes.Common.Util.getChildComp<UILabel>(obj_, "SupportPanel/Label_Support");

						GameObject.Destroy(_label.GetComponent<PrideRia.LabelAttachString>());

						_close = false;
					}

					public ObjectTapSupport main {get;set;}
					public GameObject obj {get; private set;}
					private ObjectPlayAnimator anim {get;set;}
					private ObjectHide hide {get;set;}
					private bool isAnimation {get;set;}
					private bool _ret;

					public void set(string judge_)
					{
						_label.text = judge_;
					}

					/// <summary>
					/// アニメーションを再生する
					/// </summary>
					/// <returns><c>true</c>, アニメーション再生が終了後の場合</returns>
					public bool playAnimation()
					{
						_ret = false;

						//表示したエレメンツジャンプを再生する
						//表示中はアニメーションの終了を確認する
						if (!isAnimation)
						{
							hide.animatorEnable();
							anim.play(_close ? 1 : 0);
							isAnimation = true;
						}
						else
						{
							if (anim.isEnd)
							{
								// When the opening finishes, isAnimation is cleared and _close is
								// set, so the next call starts the closing animation.
								if (!_close)
								{
									isAnimation = false;
									_close = true;
								}
								else
								{
									// The close has finished, so the instance resets itself and
									// returns true for the caller to drop it from its list.
									_ret = true;
									reset();
								}
							}
						}

						return _ret;
					}

					/// <summary>
					/// アニメーションを停止する
					/// </summary>
					public void reset()
					{
						hide.animatorDisable();
						isAnimation = false;
						_close = false;
					}
				}
				
				private ObjectTapSupportData[] obj {get;set;}
				private Dictionary<int, string> _stringList;
				private List<ObjectTapSupportData> _list;
				private int _idx;
				private int _i;
				private int _max;

				/// <summary>
				/// オブジェクト管理クラスの初期化
				/// </summary>
				/// <param name="parent_">親</param>
				public ObjectTapSupport(GameObject parent_, GameObject original_, ref Dictionary<int, string> stringList_)
				{
					obj = new ObjectTapSupportData[_kDisplayIdx];
					_list = new List<ObjectTapSupportData>(_kDisplayIdx);
					for (int i1 = 0; i1 < _kDisplayIdx; i1++)
					{
						obj[i1] = new ObjectTapSupportData(NGUITools.AddChild(parent_, original_));
						obj[i1].main = this;
					}
					_idx = 0;
					// The stored dictionary is the caller's object, so entries the caller adds
					// later are found by increment.
					_stringList = stringList_;
					original_.SetActive(false);
				}
				
				/// <summary>
				/// オブジェクトリストのインデックスをインクリメント
				/// </summary>
				public void increment(int judge_)
				{
					// An unknown judge key makes the dictionary lookup throw. Slots alternate 0,
					// 1, 0, and each call appends the slot to _list.
					obj[_idx].set(_stringList[judge_]);
					_list.Add(obj[_idx++]);

					if( _idx >= _kDisplayIdx )
						_idx = 0;
				}
				
				/// <summary>
				/// アニメーションの再生
				/// </summary>
				public void playAnimation()
				{
					//アニメーションリストを回す
					for (_i = 0, _max = _list.Count; _i < _max; _i++)
					{
						if (_list[_i].playAnimation())
						{
							// Stepping _i back and lowering _max means the element that shifts
							// into the removed position is still visited in this pass.
							_list.RemoveAt(_i--);
							_max--;
						}
					}
				}
			}

			protected partial class GroupSkillManager
			{
				private const string _kFileName = "groupSkill";
				private const string _kGrpLogoName = "GrpLogo";
				private const string _kGrpAnimationInOut = "Cutin_Grp01_InOut";
				private const string _kGrpAnimationOff = "Cutin_Grp01_Off";
				private const string _kSklGrpAnimationInOut = "InGame_SklGrp_InOut";
				private const string _kSklGrpAnimationOff = "InGame_SklGrp_Off";
				public const string kGrpUnitLogoName = "UnitLogo02_";
				public const string kGrpUnitLogo1Name = "UnitLogo01_";
				private const string _kSEGroupSkill1 = "6_1";
				private const string _kSEGroupSkill2 = "6_2";

				/// <summary>
				/// Skill kind codes from 1 to 26. Each name has its own value.
				/// </summary>
				private const int _kWildUp = 1;  
				private const int _kPopUp = 2;
				private const int _kCoolUp = 3;
				private const int _kWildBoost = 4;
				private const int _kPopBoost = 5;
				private const int _kCoolBoost = 6;
				private const int _kAllWild = 7;
				private const int _kAllPop = 8;
				private const int _kAllCool = 9;
				private const int _kWildPressure = 10;
				private const int _kPopPressure = 11;
				private const int _kCoolPressure = 12;
				private const int _kAllScoreUp = 13;
				private const int _kScoreUpLast = 14;
				private const int _kScoreUpTime = 15;
				private const int _kNoDamage = 16;
				private const int _kFullCombo = 17;
				private const int _kHealing = 18;
				private const int _kRecovery = 19;
				private const int _kPhoenix = 20;
				private const int _kPerfectChangeCount = 21;
				private const int _kPerfectChangeProbability = 22;
				private const int _kGarudCount = 23;
				private const int _kGarudProbability = 24;
				private const int _kFavorable = 25;
				private const int _kPerfectTime = 26;

				private const int _kIgnitionCombo = 1;
				private const int _kIgnitionPerfect = 2;
				private const int _kIgnitionToughness = 3;

				/// <summary>
				/// Ignition type codes: -1 for during, and 1 to 3 for start, clear and failed.
				/// </summary>
				private const int _kIgniTypeDuring = -1;
				private const int _kIgniTypeStart = 1;
				private const int _kIgniTypeClear = 2;
				private const int _kIgniTypeFailed = 3;

				private GroupSkillManagerData _skillData;
				private bool _enable;
				private int _skillId;
				private double _ignitionTime;
				private bool _lastIgnitionSkill;
				private InGameConst.SkillIgnition _ignition;

				private Animator _grpStringAnimator;
				private ObjectPlayAnimator _grpCutinAnimator;
				private ObjectPlayAnimator _grpMonitorAnimator;
				private bool _isAnimation;
				private ObjectHide _hideGrp;
				private ObjectHide _hideStr;
				private GameObject _grpMain;
				private GameObject _grpMonitor;

				private GroupSkillManagerDisplayClass _grpIconDisp;
			}
		}
	}
}
