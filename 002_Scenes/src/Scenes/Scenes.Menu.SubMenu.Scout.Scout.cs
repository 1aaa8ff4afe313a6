/*
 * Two helpers nested in the Scout sub-menu. ScrollViewControl builds a card-icon template inside a
 * horizontal omitting scroll view and forwards setup, scrolling and teardown to that view. Effect
 * runs the scout intro. actIn loads the stage animation and starts MakeEffect, which waits for
 * touch permission and then calls skipStart to move to the get list. uiIn plays timed steps and
 * polls root._isSkip every frame. skipStart uses its own _isSkip flag so that the scene transition
 * starts only once, whether it is called by the skip button or by the end of the effect.
 */
namespace Scenes
{
    namespace Menu
    {
        namespace SubMenu
		{
            namespace Scout
			{
                using System;
                using UnityEngine;
                using System.Collections;
                using System.Collections.Generic;
                using Common;
                using CommonMenu;
                using global::Common.Scroll;
                using PrideRia;
                using global::Common.Network;
                using global::Common.Data.Server;

                public partial class Scout : SubMenuCommon 
				{
					private sealed partial class ConfirmList: IScout
					{
						/// <summary>
						/// Wraps the ScrollViewCustomOmitHorizontalRe on the target object. The
						/// constructor builds the item template, and the remaining members pass
						/// their calls through to the scroll view.
						/// </summary>
						private class ScrollViewControl
						{
							private MenuGameObject _mgo;
							private ScrollViewCustomOmitHorizontalRe _omitRe;
							
							/// <summary>
							/// Private, so an instance can only be made with a target and a
							/// template callback.
							/// </summary>
							private ScrollViewControl() { }

							public ScrollViewControl(MenuGameObject target_, Action<GameObject, GameObject> cardIconBaseAct_)
							{
								_mgo = target_;
								_omitRe = Util.getComponentToObject<ScrollViewCustomOmitHorizontalRe>(_mgo.gameObj);

								GameObject svPanel = Util.getChild(_mgo.gameObj, "Parts/Obj01");
								// The template lives under Parts/Obj01/Link_CardIcon01, and
								// terminate finds its pieces by path, so the names set below must
								// stay as they are.
								GameObject iconBase = Util.getChild(svPanel, "Link_CardIcon01");
								GameObject cardIconBase = NGUITools.AddChild(iconBase, Resources.Load<GameObject>("Data/UI/CardIcon/CardIcon_Base"));
								cardIconBase.name = "CardIcon_Base";
								LoadingCtlManager.connectingLightDraw (cardIconBase, false);
								// Copies Img_Chr as a back layer with the default card texture.
								// Lowering its depth by one draws it behind the character image.
								GameObject noCard = NGUITools.AddChild(cardIconBase, Util.getChild(cardIconBase, "Img_Chr"));
								noCard.name = "Img_Back";
								noCard.GetComponent<UITexture>().depth -= 1;
								noCard.GetComponent<UITexture>().mainTexture = Resources.Load("Data/Img/Card01/Card01_000_000") as Texture;
								
								GameObject cardIconInfo = NGUITools.AddChild(iconBase, Resources.Load<GameObject>("Data/UI/CardIcon/CardIcon_Info"));
								cardIconInfo.name = "CardIcon_Info";
								GameObject cardIconInfoMark = Util.getChild(cardIconInfo, "Ctrl_RarityMark");
								// Swaps the UIGridAssist on the rarity mark for a ManualGrid.
								GameObject.Destroy(cardIconInfoMark.GetComponent<UIGridAssist>());
								Util.getComponentToObject<ManualGrid>(cardIconInfoMark);
								
								// Lets the caller adjust both template objects before they are
								// registered as the scroll part.
								cardIconBaseAct_.Invoke(cardIconBase, cardIconInfo);

								// One part under the default key; terminate reads the template
								// back through this key.
								_omitRe.parts = new Dictionary<byte, GameObject>(){ 
									{ ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey, svPanel },
								};
								_omitRe.ctrlPath = Util.getChild(_mgo.gameObj, "Ctrl_ScrollView/Scroll View/Ctrl_Link");
								_omitRe.panelPath = _omitRe.ctrlPath.transform.parent.gameObject;
								// Updates stay off until a caller sets scrollupdate to true.
								_omitRe.enableUpdate = false;
								_mgo.gameObj.SetActive(true);
							}
							/// <summary>
							/// The callback and the item count must be set before init and create
							/// run, because create builds the items.
							/// </summary>
							public void init(int max, ScrollViewCustomOmitHorizontalRe.retMethod callback, bool enable_ = true)
							{
								_omitRe.callCreate = callback;
								_omitRe.max = max;
								_omitRe.init();
								_omitRe.create(enable_);
							}
							
							public void reset()					{ _omitRe.reset(); }
							public void scroll(bool isUp_)		{ _omitRe.scrollUpDown(isUp_, 5f); }

							public bool scrollupdate
							{
								get{return _omitRe.enableUpdate; }
								set{_omitRe.enableUpdate = value; }
							}
							
							public void PosReset()				{ _omitRe.springSet(); }

							public void terminate()
							{
								// Destroys the template objects before parts is cleared, since
								// finding them needs the parts entry.
								GameObject.Destroy(Util.getChild(_omitRe.parts[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey], "Link_CardIcon01/CardIcon_Base"));
								GameObject.Destroy(Util.getChild(_omitRe.parts[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey], "Link_CardIcon01/CardIcon_Info"));

								_omitRe.parts.Clear();
								_omitRe.destruct(true);
							}
						}
					}

					private sealed partial class Effect: IScout
					{
						private MenuGameObject _skip;
						private GameObject _fuki;
						private Animator _kumaNormal;
						private Animator _kumaGetLE;
						/// <summary>
						/// Sized to the number of drawn cards in MakeEffect; uiIn destroys any
						/// entry that is not null.
						/// </summary>
						GameObject[] _effectObje;
						private int _effectCnt;
						private kEffect _nowEffect;
						private float _effectWait;
						private bool _nowCardInfo;
						private bool _isSkip;
						
						private static string _kSSEffectPath = "Data/SS/Scout/Scout_RareLevel/SS_Scout_RareLevel/Prefab/";
						private static string _kEffectPath = "Data/Effect/Scout/";
						public Scout root{get; set;}

						public void awake()
						{
							_kumaNormal = GameObject.Find("Scout/"+MenuCmnConst.kAnchorLeftBottom+"/Scout_Kuma").GetComponent<Animator>();
							_kumaGetLE = GameObject.Find("Scout/" + MenuCmnConst.kAnchorCenter + "/Scout_Kuma_Plus/Ctrl_Move").GetComponent<Animator>();
							_fuki = GameObject.Find("Scout/" + MenuCmnConst.kAnchorLeftBottom + "/Scout_Kuma/Ctrl_Fuki1");
							
							_skip = new MenuGameObject("Scout/" + MenuCmnConst.kAnchorRightTop + "/Scout_Skip", new List<string>(){ "Cmn_Slide03_Off", "Cmn_Slide03_On", "Cmn_Slide03_In", "Cmn_Slide03_Out" });
							// The skip button leads to the same skipStart that the end of the
							// effect calls.
							Util.getComponentToObject<MenuButtonClickAction>(_skip.gameObj.transform.FindChild("Ctrl_Panel/Btn_skip").gameObject).clickAction(skipStart);
						}
						
						public void backAction(){}
						
						public void init()
						{
							_effectCnt = 1;

							// Hides the skip button at the start; uiIn shows it later.
							root.PlayAnimation(_skip, "Out", new string[]{"Out", "Off", "MoveOut"});
						}
						
						public IEnumerator mainProcess()
						{
							yield return null;
						}
						
						public void terminate()
						{
							
						}

						/// <summary>
						/// 獲得リストへ進む。スキップボタンと演出の終わりの両方から呼ばれるので、進むのは一度だけ
						/// </summary>
						private void skipStart()
						{
							// root._isSkip is set before the guard, so every call leaves the flag
							// that uiIn's loops poll set to true.
							root._isSkip = true;
							if (_isSkip)
							{
								return;
							}
							_isSkip = true;
							root.StartCoroutine(root.SceneTrans(kScene.kGetList, false, true));
						}

						/// <summary>
						/// 演出の進行。画面が出そろったら獲得リストへ進む（スキップされたらそこで終わる）
						/// </summary>
						private IEnumerator MakeEffect()
						{
							// Both flags are cleared at the start of each run, so a skip from an
							// earlier run does not end this one.
							_isSkip = false;
							root._isSkip = false;
							// uiIn が読むので先に用意しておく（引いた枚数分）
							_effectObje = new GameObject[root._getCardList.Count];
							yield return null;

							// 画面の切り替え（ルーレット演出）が終わるまで待つ
							while (!NoTouchManager.touchPermit)
							{
								if (root._isSkip)
								{
									// A skip during the wait ends here, because skipStart has
									// already begun the transition.
									yield break;
								}
								yield return null;
							}
							// When nothing was skipped, the end of the wait starts the transition.
							skipStart();
						}
						
						public IEnumerator actIn()
						{
							root._warningWindowDisplayed = false;
							// The stage is created once and reused; the loop waits until it
							// reports isAdd.
							if (root._saManager == null)
							{
								root._saManager = new StageAnimationManager();
								root._saManager.addStage("Stage_Scout000");
								while (!root._saManager.isAdd)
								{
									yield return null;
								}
							}
							// The animation file name is hashed with cnvMd5 and placed under
							// _danceFilePath.
							root._saManager.setAnimation(root._danceFilePath + Util.cnvMd5("Scout_001.ia"));
							root._saManager.eventClassInit();

							yield return null;
							
						    // Runs as its own coroutine, so actIn finishes without waiting for the
						    // effect.
						    root.StartCoroutine(MakeEffect());
						}
						
						public IEnumerator uiIn()
						{
						    // Removes effect objects left over in the array.
						    for (int number = 0; number < _effectObje.Length; number++)
						    {
						        if (_effectObje[number] != null)
						        {
						            GameObject.Destroy(_effectObje[number]);
						        }
						    }
						    
							root.PlayAnimation(root.menuCommon.Charactor01, "MoveIn");
							_effectWait = 0f;
						    _effectCnt = 1;
							const float scoutSePlayTime = 0.7f;
							// Time is counted by adding Time.fixedDeltaTime once per frame, not by
							// real frame time. With a fixedDeltaTime of 0.02, this 0.7 wait lasts
							// 35 frames. A skip is checked before each yield.
							for(float waitTime = 0f; waitTime<scoutSePlayTime;)
							{
								if(root._isSkip == true)
								{
									skipStart();
									yield break;
								}
								
								yield return null;
								waitTime += Time.fixedDeltaTime;
							}
						    ResidentCueManager.menuSePlay(41);
						    const float skipBtnAppearanceTime = 1.7f;
							// Continues counting from 0.7 up to 1.7, so this wait adds 1.0 of
							// counted time.
							for(float waitTime = scoutSePlayTime; waitTime < skipBtnAppearanceTime;)
							{
								if(root._isSkip == true)
								{
									skipStart();
									yield break;
								}
								
								yield return null;
								waitTime += Time.fixedDeltaTime;
							}
							Action<MenuGameObject> actiona = (menu_)=>{root.PlayAnimation(menu_, "On", new string[]{"In", "On" });};
							actiona(_skip);
							// The collider is enabled only now, so the button cannot be pressed
							// before it appears.
							Util.getComponentToObject<MenuButtonClickAction>(_skip.gameObj.transform.FindChild("Ctrl_Panel/Btn_skip").gameObject).GetComponent<BoxCollider>().enabled = true;

							ResidentCueManager.menuSePlay("Umeki");
							_kumaNormal.Play("Roulette_Umeki");
						    const float eventStartTime = 3.1f;
							// The last window runs from 1.7 to 3.1.
							for(float waitTime = skipBtnAppearanceTime; waitTime < eventStartTime;)
							{
								if(root._isSkip == true)
								{
								    // Sets the speech balloon's alpha back to 1 before leaving on
								    // a skip.
								    _fuki.GetComponent<UISprite>().alpha = 1f;
									skipStart();
									yield break;
								}
								
								yield return null;
								waitTime += Time.fixedDeltaTime;
							}
						}

						public IEnumerator actOut()
						{
							root.PlayAnimation(root.menuCommon.Charactor01, "MoveOut");
							// The field is a frame count at 30 per second; for example, 45 gives a
							// wait of 1.5.
							float teiSt = (float)root._gachaKuma_outTime / 30f;
							for(float waitTime = 0f; waitTime < teiSt;)
							{
								yield return null;
								waitTime += Time.fixedDeltaTime;
							}
							float teiMe = root._gachaKuma_outMessageTime / 30f;
							// Starts from teiSt, so the total wait reaches teiMe; if teiMe is not
							// greater than teiSt, this loop does not wait at all.
							for(float waitTime = teiSt; waitTime < teiMe;)
							{
								yield return null;
								waitTime += Time.fixedDeltaTime;
							}
						}

						public IEnumerator uiOut()
						{
						    yield break;
						}
					}
                }
            }
        }
    }
}
