using Common;
using Common.RapData;
using Common.Util;
using Scenes.Common;
using Scenes.Menu;
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationKey = Scenes.Common.Util.AnimationKey;
using static Scenes.InGame.InGameCommon;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Scenes.InGame
{
public partial class InGameMain
{
	private partial class InGameTutorial : InGameInheritance , IInGameMain
	{
		private const float _kTutorialWaitTime = 2f;

		private CueSheet _tutorialCueSheet;
		private GameObject _tutorialObjectSkillIcon;
        private ObjectAnimator _tutorialAnimatorKuma;
        private ObjectAnimator _tutorialAnimatorBtnNext;
        private ObjectAnimator _tutorialAnimatorTouch;
        private ObjectAnimator _tutorialAnimatorScore;
        private ObjectAnimator _tutorialAnimatorHp;
        private ObjectAnimator _tutorialAnimatorSdChr;
        private ObjectAnimator _tutorialAnimatorCutinString;
        private Animator _tutorialAnimatorCutinChr;
        private ObjectHide _tutorialAnimatorHide;

		private eTutorial _tutorialStep = eTutorial.kPrepare;
		private eTutorial _tutorialNext = eTutorial.kPrepare;
		private eTutorial _tutorialStepKeep = eTutorial.kPrepare;
		private eClickStep _tutorialClickStep = eClickStep.k1st;

		private UILabel _tutorialKumaLabel;
		private UILabel _tutorialSdChrLabel;

        private float _tutorialPassTime = 0;
        private bool _tutorialTouch = false;

		private Dictionary<eClickStep, LSE.enStr> _tutorialStepString = null;
		private Dictionary<eClickStep, float> _tutorialTimeTableSpace = null;
		private Dictionary<eClickStep, float> _tutorialTimeTablePass = null;

		private ObjectTapSupport[] _tutorialObjectTapSupport;
		private Dictionary<int, string> _tutorialTapSupportList;
		private Dictionary<eTapSupport, int> _tutorialTapSupportInt;

		private List<Animator> _tutorialSdAnimator;
		private bool _tutorialSdAnimatorPlay = false;

		private InGameTutorialWindow _tutorialWindow;
		private InGameSubmitTutorialServer _tutorialSubmit;

        private bool _tutorialFade = false;
		private CueSheet _tutorialSkillCueSheet;
		private string  _tutorialSkillCueName;

		private bool _tutorialStopRestart = false;
		private bool _longeffectActive = false;
		private bool _tutorialIsTouch = false;

        private MoveObjectComprehensionTutorial _compre;

        private bool _judgeAnimation = false;

		public InGameTutorial()
		{
		}

		public override void init()
		{
			_tutorialStep = eTutorial.kPrepare;
		}
        public override void update()
        {
            _tutorialTouch = false;
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                if (_fadeinCount == 2)
                {
	                if ( _tutorialClickStep == eClickStep.k11th && _tutorialNext == eTutorial.kKumaDescript )
	                {
	                 	_tutorialTouch = ( ( Input.touchCount > 0 ) ? Input.GetTouch(0).phase : TouchPhase.Stationary  ) == TouchPhase.Stationary;
	                }
	                else if ( _tutorialClickStep == eClickStep.k12th && _tutorialStep == eTutorial.kFall )
	                {
	                 	_tutorialTouch = ( ( Input.touchCount > 0 ) ? Input.GetTouch(0).phase : TouchPhase.Ended  ) == TouchPhase.Ended;
	                }
	                else
	                {
	                 	_tutorialTouch = ( ( Input.touchCount > 0 ) ? Input.GetTouch(0).phase : TouchPhase.Began  ) == TouchPhase.Began;
	                }
	            	
	                int result = ((MoveObjectInputTutorial)_moveObjectInput).tutorialUpdate();
			        if ( result == -1 )
			        {
			        	if ( _tutorialStep != eTutorial.kFadeIn )
			        	{
                            if (((Input.touchCount > 0) ? Input.GetTouch(0).phase : TouchPhase.Began) == TouchPhase.Began)
			        		{
			        			if ( !_tutorialIsTouch )
			        			{
				        			_tutorialIsTouch = true;
				        			if ( _tutorialStep != eTutorial.kSkip )
				        			{
				        				_tutorialStepKeep = _tutorialStep;
				        			}
									_tutorialStep = eTutorial.kSkip;
					                _tutorialWindow.init( InGameTutorialWindow.eStyle.kSkip );
					                inGameTimer.Stop();
					            }
				            }
			            }
			        }
			        else if ( _tutorialNext == eTutorial.kClickEffect || _tutorialClickStep == eClickStep.k11th && _tutorialNext == eTutorial.kKumaDescript || _tutorialClickStep == eClickStep.k12th && _tutorialNext == eTutorial.kFall )
			        {
			         	_tutorialTouch = ( result == (int)TouchPhase.Stationary );
			        }
			    }
            }

            if (_scoreGauge != null) { _scoreGauge.update(); }
            if( _toughnessGauge != null ) { _toughnessGauge.update(1);}

            if ( _tutorialAnimatorSdChr != null && _tutorialAnimatorSdChr.playKey == Common.Util.AnimationKey.kOff )
            {
            	_tutorialAnimatorSdChr.disable();
            }

            switch (_tutorialStep)
            {
                case eTutorial.kPrepare: SetPrepare(); break;
                case eTutorial.kInit: afterInit(); break;
                case eTutorial.kFadeIn:
                    if (_fadeinCount == 0)
                    {
                    	_tutorialAnimatorSdChr.playAnimation( 4 );
                        _fadeinCount++;
                        FadeManager.whiteFadeIn(()=>
                        {
                            _tutorialPassTime = (float)base.GetTotalSeconds();
                        	_tutorialStep = eTutorial.kWaitTIme;
                            _tutorialNext = eTutorial.kKumaDescriptOpen;

                            _tutorialCueSheet.play( "1", true );

                            _fadeinCount++;
                        },1f);
                        inGameTimer.Start();
                        _musincInfoPassTime = base.GetTotalSeconds();
                        LoadingCtlManager.nowLoadingDraw(false);
                    }
                break;
                case eTutorial.kKumaDescriptOpen:
                	PlayOtherEffect( 3 );
                	if ( _tutorialAnimatorKuma.playKey == AnimationKey.kOff || _tutorialAnimatorKuma.playKey == AnimationKey.kOut )
                	{
                		_tutorialAnimatorKuma.playAnimation(0);
                	}
                	else if ( _tutorialAnimatorKuma.enabled )
                	{
                		_tutorialAnimatorKuma.disable();
                	}
                	else if ( _tutorialAnimatorBtnNext.playKey == AnimationKey.kOff || _tutorialAnimatorBtnNext.playKey == AnimationKey.kOut )
                	{
                		_tutorialAnimatorBtnNext.playAnimation(0);
                	}
                	else if ( _tutorialAnimatorBtnNext.enabled )
                	{
                		_tutorialAnimatorBtnNext.disable();
                	}
                	else
                	{
						_tutorialAnimatorBtnNext.playAnimation(3);
                		_tutorialStep = eTutorial.kKumaDescript;
                	}
                break;
                case eTutorial.kKumaDescript:
                	_tutorialStep = eTutorial.kWait;
                    _tutorialNext = eTutorial.kKumaDescript;
                	
                	if ( _tutorialStepString.ContainsKey( _tutorialClickStep ) == true )
                	{
	                	_tutorialKumaLabel.text = StringIchuManager.getString( _tutorialStepString[ _tutorialClickStep ] );
                	}

                	switch( _tutorialClickStep )
                	{
                		case eClickStep.k1st:
                		case eClickStep.k9th:
                			_tutorialStep = eTutorial.kWait;
							_tutorialNext = eTutorial.kFall;
						break;
                		case eClickStep.k2nd:
                			_tutorialNext = eTutorial.kClickEffect;
						break;
                		case eClickStep.k4th:
							_tutorialAnimatorScore.playAnimation(3);
						break;
                		case eClickStep.k5th:
							_tutorialAnimatorScore.playAnimation(4);
							_tutorialNext = eTutorial.kFall;
						break;
                		case eClickStep.k6th:
							_tutorialAnimatorHp.playAnimation(3);
						break;
                		case eClickStep.k7th:
                			_toughnessGauge.countUp( 2 );
							_tutorialAnimatorHp.playAnimation(4);
						break;
                		case eClickStep.k8th:
                			_tutorialStep = eTutorial.kKumaDescriptClose;
							_tutorialNext = eTutorial.kPlayTrial;
                			_tutorialSdChrLabel.text = StringIchuManager.getString( LSE.enStr.Tutorial_Tutorial_InGame_SdChr01 );
	                		restart();
						break;
                		case eClickStep.k11th:
                			_tutorialStep = eTutorial.kFall;
							inGameTimer.Start();
						break;
                		case eClickStep.k13th:
                			_tutorialStep = eTutorial.kKumaDescriptClose;
							_tutorialNext = eTutorial.kPlayTrial;
                			_tutorialSdChrLabel.text = StringIchuManager.getString( LSE.enStr.Tutorial_Tutorial_InGame_SdChr02 );
	                		restart();
							_tutorialAnimatorSdChr.playAnimation( 4 );
						break;
                		case eClickStep.k15th:
                			_tutorialStep = eTutorial.kKumaDescriptClose;
							_tutorialNext = eTutorial.kFall;
	                		restart();
						break;
                		case eClickStep.k18th:
                			_tutorialStep = eTutorial.kKumaDescriptClose;
							_tutorialNext = eTutorial.kEndTutorial;
						break;
                	}
                	_tutorialClickStep++;
                break;
                case eTutorial.kKumaDescriptClose:
                	if ( _tutorialAnimatorBtnNext.playKey == AnimationKey.kOn )
                	{
                		_tutorialAnimatorBtnNext.playAnimation(1);
                	}
                	else if ( _tutorialAnimatorBtnNext.enabled )
                	{
                		_tutorialAnimatorBtnNext.disable();
                	}
                	if ( _tutorialAnimatorKuma.playKey == AnimationKey.kOn )
                	{
                		_tutorialAnimatorKuma.playAnimation(1);
                	}
                	else if ( _tutorialAnimatorKuma.enabled )
                	{
                		_tutorialAnimatorKuma.disable();
                	}
                	else
                	{
                		_tutorialStep = _tutorialNext;
                	}
                break;
                case eTutorial.kFall:
			        double time = GetTotalSeconds();
					_compre.run( time );
					
					_objectEffectList[2].playEffect();
					_objectJudgeList[2].playAnimation();

                	switch( _tutorialClickStep )
                	{
                		case eClickStep.k2nd:
		                	if ( _compre.tutorialFirstObjectTimeOver() == true )
							{
								_compre.tutorialFirstObjectCenter();

								_tutorialStep = eTutorial.kKumaDescriptOpen;
			                	_tutorialKumaLabel.text = StringIchuManager.getString( _tutorialStepString[ _tutorialClickStep ] );
								_tutorialAnimatorTouch.playAnimation(3);
							}
						break;
                		case eClickStep.k10th:
	                        if (_compre.waitData != null)
				            {
                                inGameTimer.Stop();
								_tutorialStep = eTutorial.kKumaDescriptOpen;
			                	_tutorialKumaLabel.text = StringIchuManager.getString( _tutorialStepString[ _tutorialClickStep ] );
								_tutorialAnimatorTouch.playAnimation(3);
								_longeffectActive = true;
							}
						break;
                		case eClickStep.k16th:
		                	if ( _compre.tutorialFirstObjectTimeOver() == true )
							{
                                _compre.tutorialFirstObjectCenter();
								_tutorialAnimatorTouch.playAnimation(3);
								_tutorialStep = eTutorial.kWait;
								_tutorialNext = eTutorial.kClickEffect;
							}
						break;
                		case eClickStep.k6th:
							if ( _judgeAnimation && _objectJudgeList[2].isAllEnd )
							{
								_tutorialStep = eTutorial.kClickEffect;
							}
                		break;
                		case eClickStep.k12th:
		                	if ( _compre.tutorialFirstObjectTimeOver() == true )
		                	{
                                inGameTimer.Stop();
		                	}
		                	if ( _tutorialTouch == true )
			               	{
								_tutorialStep = eTutorial.kClickEffect;
								_tutorialAnimatorTouch.playAnimation(4);
								_seAtom.Play("1");
								_compre.tutorialFirstObjectDelete();
	                        }
                		break;
					}
                break;
                case eTutorial.kPlayTrial:
                	if ( _tutorialAnimatorSdChr.playKey == AnimationKey.kOff )
                	{
                    	_tutorialAnimatorSdChr.playAnimation(0);
                	}
                	else if ( _tutorialAnimatorSdChr.enabled )
                	{
                		_tutorialAnimatorSdChr.disable();
                	}
					GamePlayMain();
					if ( GetTotalSeconds() >= _tutorialTimeTablePass[_tutorialClickStep] )
					{
                		_tutorialStep = eTutorial.kKumaDescriptOpen;
                    	_tutorialAnimatorSdChr.playAnimation(1);
			            _toughnessGauge.countUp( 10 );
                        _tutorialKumaLabel.text = StringIchuManager.getString( _tutorialStepString[ _tutorialClickStep ] );
					}
                break;
                case eTutorial.kClickEffect:
					_objectEffectList[2].playEffect();
					_objectJudgeList[2].playAnimation();
					if ( _tutorialClickStep != eClickStep.k16th )
					{
	                    if (_objectJudgeList[2].isRestPlay)
			            {
							_tutorialStep = eTutorial.kKumaDescript;
							if ( _tutorialClickStep == eClickStep.k12th )
							{
								_tutorialKumaLabel.text = StringIchuManager.getString( _tutorialStepString[ _tutorialClickStep ] );
							}
						}
					}
					else
					{
						_tutorialAnimatorCutinString.disable();
						var c_state = _tutorialAnimatorCutinChr.GetCurrentAnimatorStateInfo(0);
						if (c_state.normalizedTime >= 1)
						{
							_tutorialAnimatorHide.animatorDisable();
							_tutorialStep = eTutorial.kKumaDescriptOpen;
			                _tutorialKumaLabel.text = StringIchuManager.getString( _tutorialStepString[ _tutorialClickStep ] );
						}
					}
                break;
                case eTutorial.kWaitTIme:
                    if (base.GetTotalSeconds() - _tutorialPassTime >= _kTutorialWaitTime)
                    {
                        _tutorialStep = _tutorialNext;
                    }
                    break;
                case eTutorial.kWait:
					PlayOtherEffect( 3 );
                    if (_tutorialTouch == true )
	                {
                        switch (_tutorialNext)
                        {
                        	case eTutorial.kFall:
                        		if ( _tutorialClickStep != eClickStep.k6th )
                        		{
									_tutorialStep = eTutorial.kKumaDescriptClose;
								}
								else
								{
									_tutorialStep = _tutorialNext;
								}
								restart();
                    		break;
                        	case eTutorial.kClickEffect:
                        		_compre.tutorialFirstObjectDelete();
								_tutorialAnimatorTouch.playAnimation(4);
								_tutorialStep = _tutorialNext;
								if ( _tutorialClickStep == eClickStep.k16th )
								{
									_tutorialAnimatorHide.animatorEnable();
									_tutorialAnimatorCutinChr.Play("UI_Cutin01_InOut", 0, 0);
									_tutorialAnimatorCutinString.playAnimation(5);
									if( _tutorialSkillCueSheet != null )
									{
										_tutorialSkillCueSheet.play( _tutorialSkillCueName, true );
									}
								}
								_objectEffectList[2].increment(0);
								_objectJudgeList[2].increment(4);
								_seAtom.Play("1");
                    		break;
                        	default:
								_tutorialStep = _tutorialNext;
								if ( _longeffectActive ==  true )
								{
									_effectObjectLoopList[2][0].SetActive(true);
									_seAtom.Play("1");
									_longeffectActive = false;
								}
                    		break;
						}
	                }
                    break;
                case eTutorial.kEndTutorial:
                	if ( !_tutorialSdAnimatorPlay )
                	{
                		_tutorialSdAnimatorPlay = true;
                		for( int i = 0 ; i < _tutorialSdAnimator.Count ; i++ )
                		{
                			_tutorialSdAnimator[i].Play("Action_02");
                		}
                	}
                	else if ( _tutorialSdAnimator[0].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
                	{
                		_tutorialStep = eTutorial.kTimingAdjust;
		                _tutorialWindow.init( InGameTutorialWindow.eStyle.kAdjustConfirm );
						_tutorialIsTouch = true;
                	}
                break;
                case eTutorial.kSubmitInit:
                    if ( !_tutorialFade )
                    {
                    	framework.fadeOutCut = true;
                        FadeManager.whiteFadeOut(()=>{
                        	_tutorialStep = eTutorial.kSubmit;
						},1f);
                        _tutorialFade = true;
                    }
                    break;
                case eTutorial.kSubmit:
					RemoveStage();
                	_tutorialStep = eTutorial.kDestroy;
                    break;
                case eTutorial.kDestroy:
                    moveNextScene( string.Empty );
                    break;
                case eTutorial.kSkip:
                    if( _tutorialWindow.execCloseSequence() )
                    {
                        if( _tutorialWindow.skip )
                        {
							_tutorialStep = eTutorial.kTimingAdjust;
                            _tutorialWindow.init( InGameTutorialWindow.eStyle.kAdjustConfirm );
                        }
						else
						{
							_tutorialStep = _tutorialStepKeep;
							inGameTimer.Start();
							_tutorialIsTouch = false;
						}
                    }
                    break;
                case eTutorial.kTimingAdjust:
                    if( _tutorialWindow.execCloseSequence() )
                    {
						_tutorialStep = eTutorial.kSubmitInit;
                        MenuRapData.isMoveAdjust = _tutorialWindow.isNextAdjust;
                        InGameRapData.classType = ( _tutorialWindow.isNextAdjust ) ? ClassType.kTutorial : ClassType.kDefault;
                    }
                    break;
            }
        }
        private void ObjectChildDisable( GameObject tmp_, List<string> list_ = null )
        {
            for( int i = 0, imax = tmp_.transform.childCount ; i < imax ; i++ )
            {
                if( list_ == null )
                {
                    tmp_.transform.GetChild(i).gameObject.SetActive( false );
                }
                else
                {
                    if( list_.Contains( tmp_.transform.GetChild(i).gameObject.name ) == false )
                    {
                        tmp_.transform.GetChild(i).gameObject.SetActive( false );
                    }
                }
            }
        }

		override protected double GetTotalSeconds()
		{
			return getCommonTime() + _tutorialTimeTableSpace[_tutorialClickStep];
		}

		override protected void SetGradeObject( int index_, int indexJudge_ )
		{
			base.SetGradeObject( index_, indexJudge_ );
			
			_judgeAnimation = false;
			if ( _tutorialClickStep == eClickStep.k6th )
			{
				_judgeAnimation = true;
			}
			if ( _tutorialClickStep == eClickStep.k14th )
			{
				return;
			}
			if ( indexJudge_ != (int)InGameConst.Judge.kPerfect &&  indexJudge_ != (int)InGameConst.Judge.kMiss )
			{
				int key = 0;
				bool before = (_stime - ((MoveObjectInputTutorial)_moveObjectInput).current.progress) > 0.0;
                switch (indexJudge_)
                {
                    case (int)InGameConst.Judge.kBad:
                    case (int)InGameConst.Judge.kGood:
                    	key = _tutorialTapSupportInt[ ( before ? eTapSupport.kFirst : eTapSupport.kSlow )];
                	break;
                    case (int)InGameConst.Judge.kGreat:
                    	key = _tutorialTapSupportInt[ ( before ? eTapSupport.kFirstBit : eTapSupport.kSlowBit )];
                	break;
                }
				
				_tutorialObjectTapSupport[index_].increment( key );
			}
		}
		
		override protected void PlayOtherEffect( int position_ )
		{
			_tutorialObjectTapSupport[position_].playAnimation();
		}

		protected override void inGamePause()
		{
		}

        public override void onApplicationPause(bool pauseStatus_)
        {
            if (pauseStatus_ == true)
            {
                _tutorialStopRestart = (inGameTimer.IsRunning == false);
                inGameTimer.Stop();
            }
            else if (_tutorialStopRestart == false)
			{
                inGameTimer.Start();
			}
		}

		override protected void SetPrepare()
		{
			base.SetPrepare();
			_tutorialStep = eTutorial.kInit;
		}
	}
}
}
