/*
 * Runs the member menu's lesson flow: click handlers validate the chosen material cards and may
 * open a confirmation window before starting RatorMoveLessonResult. That coroutine records the
 * card's stats, sets up the lesson submit and plays the stage and effects. It then animates the
 * experience gauge through each level gained and shows a before/after stat table, then fades back.
 * Coroutines return IEnumerator<bool> and yield false once per frame for whoever steps them. They
 * share _valClass (card number and material list), _process and _scBtnAction; ClickAction sets
 * _scBtnAction for button types 4 and 5, and the result coroutine waits for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using global::Common.Data.Server;
using global::Common.Data.Server.Common;
using global::Common.Data.Client;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		#region MemberLesson

		private partial class MemberLesson : MemberSC
		{
			private IEnumerator<bool> RatorMoveLessonResult()
			{
				// One flag serves all three white fades; the act callback sets it, and the code
				// resets it to false before each new fade.
				bool end = false;
				Action act = () => { end = true; };

				FadeManager.whiteFadeOut(act);
				while (!end) {
					yield return false;
				}

				root.menuCommon.bgm.stop();

				#region 成長開始するにあたっての処理
				// These are the card's values before the lesson, captured before the submit step
				// so that the result table can compare them with the values read later.
				string cardKey = _valClass.getCardNo.ToString();
				CardStatus status = DataManager.cardInfo(_valClass.getCardNo);

				int bLevel = DataManager.haveCardList[cardKey].card_level;
				// bLevelResult keeps the starting level for the result table, because bLevel
				// itself is incremented during the gauge animation.
				int bLevelResult = bLevel;
				int bHp = (int)status.hp();
				int bWild = (int)status.wild();
				int bPop = (int)status.pop();
				int bCool = (int)status.cool();
				int bSkill = status.skill_level();
				long exp = DataManager.lessonTotalExp(_valClass.getCardNo, _valClass.getLessonTargetList);
				
				float bLevelPar = 0.0f;
				// Stores how far the card is through its current level as a 0..1 fraction, but
				// only when the callback's flag is false; otherwise bLevelPar stays 0. Example:
				// start 100, end 200, card_exp 150 gives 50/100 = 0.5.
				Action<bool, uint, uint> bact = (flag_, start_, end_) => {
					if (!flag_) {
						uint a = end_ - start_;
						uint b = DataManager.haveCardList[cardKey].card_exp - start_;
						bLevelPar = (float)b / (float)a;
					}
				};
				DataManager.cardNoToNowExp(_valClass.getCardNo, bact);

				// Fills the lesson request with the card and its materials, then sets _process to
				// kSubmit; growthType and expRate are read from this request object further down.
				root._server.init(MemberSubmitServer.submitType.kLesson);
				root._server.lesson.cardNo = _valClass.getCardNo;
				root._server.lesson.targetList = _valClass.getLessonTargetList;

				_process = Process.kSubmit;
				#endregion 成長開始するにあたっての処理

				// The yield gives the submit state one frame before the menu panels animate out.
				yield return false;

				root.PlayAnimation(root.menuCommon.titlePanel, "Out");
				root.PlayAnimation(root.menuCommon.statusPanel, "Out");
				root.PlayAnimation(root.menuCommon.announcePanel, "Out");
				ListAnimation("Out");
				root.menuCommon.allFooterPanel.play("Off");
				root.menuCommon.allFooterPanel.setAnimSts("Off");

				yield return false;

				// Waits until every Out animation has finished before loading the lesson stage.
				while (!root.isAllAnmEnd()) {
					yield return false;
				}

				// The stage is added asynchronously; isAdd turns true once the stage is present,
				// and the "/Lesson" node under it is found only after that.
				StageAnimationManager sa = new StageAnimationManager();
				sa.addStage(kLessonStageName);

				while (!sa.isAdd) {
					yield return false;
				}

				ushort cardId = DataManager.cardInfo(_valClass.getCardNo).card_id;
				Action actd = () => { return; };
				// The completion callback does nothing; the loop below waits on ResourceManager
				// instead.
				root.menuCommon.character.loadingAsync(cardId, actd);

				while (ResourceManager.isResourceCreate()) {
					yield return false;
				}

				#region カードを指定するエフェクト関係
				// Every lesson effect is a child of this node, so deactivating it at the end hides
				// all of them together.
				GameObject flink = GameObject.Find(sa.stagePath.mainRootPath + "/Lesson");

				GameObject startObj = NGUITools.AddChild(flink, ResourceManager.load("Data/Effect/Lesson/Lesson_Start") as GameObject);

				GameObject card = NGUITools.AddChild(flink, ResourceManager.load("Data/Effect/Lesson/Lesson_Card") as GameObject);
				// sharedMaterial is the material asset itself, so this texture shows on every
				// renderer that uses that material, not only this card.
				Util.getChildComp<MeshRenderer>(card, "Card_EF01").sharedMaterial.mainTexture = _myselfTex.mainTexture;
				Util.getChildComp<MeshRenderer>(card, "Card_Base").sharedMaterial.mainTexture = _myselfTex.mainTexture;
				Animator anim = card.GetComponent<Animator>();

				GameObject cardSkip = NGUITools.AddChild(flink, ResourceManager.load("Data/Effect/Lesson/Lesson_Card_Skip") as GameObject);
				Util.getChildComp<MeshRenderer>(cardSkip, "Card_EF01_Skip").sharedMaterial.mainTexture = _myselfTex.mainTexture;
				Util.getChildComp<MeshRenderer>(cardSkip, "Card_Base").sharedMaterial.mainTexture = _myselfTex.mainTexture;
				Animator animSkip = cardSkip.GetComponent<Animator>();

				// The skip version of the card effect stays hidden until the player taps during
				// the normal card animation.
				cardSkip.SetActive(false);
				#endregion カードを指定するエフェクト関係

				ResidentCueManager.menuSePlay("7_1");

				#region 素材カードを吸い込む際の関係処理やエフェクト
				List<GameObject> iconList = new List<GameObject>();

				// Adds one icon effect per material card, with names numbered from 01: i = 0 loads
				// Lesson_Icon01 and sets Card_Icon01/IconWaku01. card_type 1, 2 and 3 select the
				// R, Y and B frame materials; any other type keeps the prefab's own frame.
				for (int i = 0; i < _valClass.getLessonTargetList.Count; i++) {
					GameObject Icon = NGUITools.AddChild(flink, ResourceManager.load(string.Format("Data/Effect/Lesson/Lesson_Icon{0:00}", i + 1)) as GameObject);
					Util.getChildComp<MeshRenderer>(Icon, string.Format("Card_Icon{0:00}", i + 1)).sharedMaterial.mainTexture = root.GetAssetBandleTexture(DataManager.cardNoToIconFileName(_valClass.getLessonTargetList[i]));
					switch (DataManager.cardInfo(_valClass.getLessonTargetList[i]).card_type) {
						case 1:
							Util.getChildComp<MeshRenderer>(Icon, string.Format("Card_Icon{0:00}/IconWaku{1:00}", i + 1, i + 1)).sharedMaterial = ResourceManager.load("Data/Effect/Lesson/Sources/Materials/Lesson_Icon_WakuR") as Material;
							break;
						case 2:
							Util.getChildComp<MeshRenderer>(Icon, string.Format("Card_Icon{0:00}/IconWaku{1:00}", i + 1, i + 1)).sharedMaterial = ResourceManager.load("Data/Effect/Lesson/Sources/Materials/Lesson_Icon_WakuY") as Material;
							break;
						case 3:
							Util.getChildComp<MeshRenderer>(Icon, string.Format("Card_Icon{0:00}/IconWaku{1:00}", i + 1, i + 1)).sharedMaterial = ResourceManager.load("Data/Effect/Lesson/Sources/Materials/Lesson_Icon_WakuB") as Material;
							break;
					}
					iconList.Add(Icon);
				}
				#endregion 素材カードを吸い込む際の関係処理やエフェクト

				#region 成長の段階に合わせたSSの選別
				// The growth message is picked by growthType 1 to 3 from the lesson request. All
				// four message animations are created here and played later as needed.
				string ssFile = string.Empty;
				string ssPath = "Data/SS/Lesson/Lesson_Message/Lesson_Message/Prefab";
				switch (root._server.lesson.growthType) {
					case 1:
						ssFile = "Lesson_Great";
						break;
					case 2:
						ssFile = "Lesson_Excellent";
						break;
					case 3:
						ssFile = "Lesson_Marvellous";
						break;
				}

				GameObject viewObject = GameObject.Find(MenuCmnConst.k3DViewPath);
				SpriteStduioManager ss = new SpriteStduioManager(NGUITools.AddChild(viewObject, ResourceManager.load(ssPath + "/" + ssFile) as GameObject));
				SpriteStduioManager ssLevelMax = new SpriteStduioManager(NGUITools.AddChild(viewObject, ResourceManager.load(ssPath + "/Lesson_LevelMax") as GameObject));
				SpriteStduioManager ssLevelUp = new SpriteStduioManager(NGUITools.AddChild(viewObject, ResourceManager.load(ssPath + "/Lesson_LevelUp") as GameObject));
				SpriteStduioManager ssSkillUp = new SpriteStduioManager(NGUITools.AddChild(viewObject, ResourceManager.load(ssPath + "/Lesson_SKILLUp") as GameObject));
				#endregion 成長の段階に合わせたSSの選別

				end = false;
				// Fade in to reveal the effects that have been built behind the white screen.
				FadeManager.whiteFadeIn(act);
				while (!end) {
					yield return false;
				}

				bool skip = false;

				// Waits for the card animation on layer 0 to reach normalizedTime 1. A tap stops
				// it, hides the card, start and icon effects, and plays the shorter skip version
				// instead.
				while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
					skip = root.IsTouchScreen();
					if (skip) {
						anim.enabled = false;
						card.SetActive(false);
						startObj.SetActive(false);
						for (int i = 0; i < iconList.Count; i++) {
							iconList[i].SetActive(false);
						}
						break;
					}
					yield return false;
				}

				if (skip) {
					cardSkip.SetActive(true);
					animSkip.enabled = true;

					// The extra frame lets the newly enabled skip Animator report its own state
					// before its normalizedTime is checked.
					yield return false;

					while (animSkip.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
						yield return false;
					}
				}

				ss.play(false, true);
				ResidentCueManager.menuSeStop();
				ResidentCueManager.menuSePlay(8);

				yield return false;

				while (!ss.isPlayEnd) {
					yield return false;
				}

				string[] animList = root.GetAnimationKey();
				MenuGameObject mgoGauge = Util.getMenuGameObject(Util.getChild(root._mainObject, "AnchorBottom/Member_02LessonGauge"), animList);
				mgoGauge.gameObj.SetActive(true);

				System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

				bool flag = true;

				// Level from the card list, read after the submit step. The gauge code treats it
				// as the level after the lesson and compares it with bLevel. aexp is null until
				// the gauge reaches this level; while it is null the bar only fills in 0.1 steps.
				int level = DataManager.haveCardList[cardKey].card_level;
				uint levelEXP = DataManager.cardLevelUpExpValue(_valClass.getCardNo);
				float? aexp = null;
				UISprite gaugeSprite = Util.getChildComp<UISprite>(mgoGauge.gameObj, "Ctrl_Gauge/GaugeBar");
				// The gauge starts at the pre-lesson fraction.
				gaugeSprite.fillAmount = bLevelPar;

				// With no level change, aexp is the gain within the same level. Example: bLevelPar
				// 0.3 and a new fraction of 0.75 give 0.45, so the bar fills 0.1 four times and
				// then 0.05.
				if (bLevel == level) {
					bact = (flag_, start_, end_) => {
						uint a = end_ - start_;
						if (a != 0) {
							uint b = DataManager.haveCardList[cardKey].card_exp - start_;
							aexp = (float)b / (float)a;
							aexp -= bLevelPar;
						}
					};
					DataManager.cardNoToNowExp(_valClass.getCardNo, bact);
				}

				UnityEngine.Object.Destroy(Util.getChildComp<LabelAttachString>(mgoGauge.gameObj, "Ctrl_Gauge/LabelS_Bonus"));
				// Destroys the LabelAttachString component so the label can take the formatted
				// text. The string id is offset by growthType - 1, and expRate is divided by 100;
				// for example, 150 is shown as 1.5.
				Util.setUILabelTextFromString(mgoGauge.gameObj, "Ctrl_Gauge/LabelS_Bonus", string.Format(StringIchuManager.getString((LSE.enStr)(28357 + (root._server.lesson.growthType - 1))), root._server.lesson.expRate / 100.0f));

				yield return false;
				skip = false;

				// Each frame plays a tick sound and raises the bar by up to 0.1. A tap ends the
				// loop at once and skips the remaining gauge, effects and pause.
				while (flag) {
					skip = root.IsTouchScreen();
					if (skip) {
						break;
					}
					ResidentCueManager.commonSePlay(6);
					if (aexp == null) {
						gaugeSprite.fillAmount += 0.1f;
					} else if (aexp != null && aexp > 0.1f) {
						gaugeSprite.fillAmount += 0.1f;
						aexp -= 0.1f;
					} else {
						// The last step adds only what is left of aexp and ends the loop.
						gaugeSprite.fillAmount += (float)aexp;
						aexp = 0;
						flag = false;
					}

					// A full bar is treated as a level up. If bLevel has already reached
					// card_level_max, the level-max effect plays and the loop ends. Otherwise the
					// level-up effect restarts, bLevel goes up and the bar empties.
					if (gaugeSprite.fillAmount == 1f) {
						if (bLevel == DataManager.cardInfo(_valClass.getCardNo).card_level_max) {
							ssLevelUp.stop();
							ssLevelMax.play(false, true);
							ResidentCueManager.menuSePlay(12);
							flag = false;
						} else {
							ssLevelUp.reset();
							ssLevelUp.play(false, true);
							ResidentCueManager.menuSePlay(6);
							bLevel++;
							gaugeSprite.fillAmount = 0f;
						}
						// When the counter reaches the final level, aexp becomes the full
						// fraction, with no subtraction, because the bar has just restarted from
						// 0. Example: from level 3 to 5 the bar fills twice, then climbs to the
						// level-5 fraction.
						if (bLevel == level) {
							bact = (flag_, start_, end_) => {
								uint a = end_ - start_;
								if (a != 0) {
									uint b = DataManager.haveCardList[cardKey].card_exp - start_;
									aexp = (float)b / (float)a;
								}
							};
							DataManager.cardNoToNowExp(_valClass.getCardNo, bact);
						}
					}

					yield return false;
				}
				ResidentCueManager.commonSeStop();

				// Status after the lesson, used for the "after" column and for the skill-up check.
				CardStatus hstatus = DataManager.cardInfo(_valClass.getCardNo);

				// Only when the gauge was not skipped: wait for the level effects, play skill-up
				// if skill_level increased, then pause for one second. A tap at any of these waits
				// skips everything that is left.
				if (!skip) {
					while (ssLevelMax.isPlayActive() || ssLevelUp.isPlayActive()) {
						skip = root.IsTouchScreen();
						if (!skip) {
							yield return false;
						} else {
							break;
						}
					}

					if (bSkill < hstatus.skill_level()) {
						ssSkillUp.play(false, true);
						ResidentCueManager.menuSePlay(16);

						while (!ssSkillUp.isPlayEnd) {
							skip = root.IsTouchScreen();
							if (!skip) {
								yield return false;
							} else {
								break;
							}
						}
					}

					if (!skip) {
						// The Stopwatch measures real elapsed time, so the pause is one second at
						// any frame rate.
						watch.Reset();
						watch.Start();
						while (watch.Elapsed.TotalSeconds < 1) {
							yield return false;
						}
					}
				}

				// Hides the gauge and the effect tree and destroys the four message objects before
				// the result panels appear.
				mgoGauge.gameObj.SetActive(false);
				flink.SetActive(false);
				ss.destory();
				ssLevelUp.destory();
				ssLevelMax.destory();
				ssSkillUp.destory();

				MenuGameObject result = Util.getMenuGameObject(Util.getChild(root._mainObject, "AnchorRight/Member_02LessonResult"), animList);
				MenuGameObject resultTitle = Util.getMenuGameObject(Util.getChild(root._mainObject, "AnchorTop/Member_02LessonResultTitle"), animList);
				MenuGameObject resultButton = Util.getMenuGameObject(Util.getChild(root._mainObject, "AnchorRightBottom/Member_02LessonResult_Btn"), animList);
				result.gameObj.SetActive(true);
				resultTitle.gameObj.SetActive(true);
				resultButton.gameObj.SetActive(true);
				BottomActive(true);

				#region 素材にして使用したカードを通常カードにする
				// Removes each material card from the local card data; a null entry is passed as
				// 0.
				for (int i = 0; i < _valClass.getLessonTargetList.Count; i++) {
					DataManager.removeCharaCard(_valClass.getLessonTargetList[i] ?? 0);
				}
				#endregion 素材にして使用したカードを通常カードにする

				#region 成長結果表示
				GameObject textObj = Util.getChild(result.gameObj, "Ctrl_Result");
				textObj.GetComponent<BoxCollider>().enabled = false;
				HaveCardListData hd = DataManager.haveCardList[cardKey];

				// Each row shows the old value, plays the arrow animation and shows the new value.
				// Colour index 1 marks an increase; 0 is used when the new value is not higher.
				// Example: level 3 to 5 gives index 1.
				Util.getChildComp<UILabel>(textObj, "Ctrl_Lv/LabelS_LvValue").text =
					Util.padInt2Str(bLevelResult, 1);
				Util.playAnimation(Util.getChildComp<Animator>(textObj, "Ctrl_Lv/Ctrl_TripleArrow"), Util.AnimationKey.kOn);
				Util.getChildComp<UILabel>(textObj, "Ctrl_Lv/LabelS_UpLvValue").text =
					Util.padUShort2Str(hd.card_level, 1);
				Util.getChildComp<UILabelColorContainer>(textObj, "Ctrl_Lv/LabelS_UpLvValue").ApplyColorIndex =
					bLevelResult >= hd.card_level ? 0 : 1;

				Util.getChildComp<UILabel>(textObj, "Ctrl_Wild/LabelS_WildValue").text =
					Util.padInt2Str(bWild, 1);
				Util.playAnimation(Util.getChildComp<Animator>(textObj, "Ctrl_Wild/Ctrl_TripleArrow"), Util.AnimationKey.kOn);
				Util.getChildComp<UILabel>(textObj, "Ctrl_Wild/LabelS_UpWildValue").text =
					Util.padUint2Str(hstatus.wild(), 1);
				Util.getChildComp<UILabelColorContainer>(textObj, "Ctrl_Wild/LabelS_UpWildValue").ApplyColorIndex =
					bWild >= hstatus.wild() ? 0 : 1;

				Util.getChildComp<UILabel>(textObj, "Ctrl_Pop/LabelS_PopValue").text =
					Util.padInt2Str(bPop, 1);
				Util.playAnimation(Util.getChildComp<Animator>(textObj, "Ctrl_Pop/Ctrl_TripleArrow"), Util.AnimationKey.kOn);
				Util.getChildComp<UILabel>(textObj, "Ctrl_Pop/LabelS_UpPopValue").text =
					Util.padUint2Str(hstatus.pop(), 1);
				Util.getChildComp<UILabelColorContainer>(textObj, "Ctrl_Pop/LabelS_UpPopValue").ApplyColorIndex =
					bPop >= hstatus.pop() ? 0 : 1;

				Util.getChildComp<UILabel>(textObj, "Ctrl_Cool/LabelS_CoolValue").text =
					Util.padInt2Str(bCool, 1);
				Util.playAnimation(Util.getChildComp<Animator>(textObj, "Ctrl_Cool/Ctrl_TripleArrow"), Util.AnimationKey.kOn);
				Util.getChildComp<UILabel>(textObj, "Ctrl_Cool/LabelS_UpCoolValue").text =
					Util.padUint2Str(hstatus.cool(), 1);
				Util.getChildComp<UILabelColorContainer>(textObj, "Ctrl_Cool/LabelS_UpCoolValue").ApplyColorIndex =
					bCool >= hstatus.cool() ? 0 : 1;

				Util.getChildComp<UILabel>(textObj, "Ctrl_Hp/LabelS_HpValue").text =
					Util.padInt2Str(bHp, 1);
				Util.playAnimation(Util.getChildComp<Animator>(textObj, "Ctrl_Hp/Ctrl_TripleArrow"), Util.AnimationKey.kOn);
				Util.getChildComp<UILabel>(textObj, "Ctrl_Hp/LabelS_UpHpValue").text =
					Util.padUint2Str(hstatus.hp(), 1);
				Util.getChildComp<UILabelColorContainer>(textObj, "Ctrl_Hp/LabelS_UpHpValue").ApplyColorIndex =
					bHp >= hstatus.hp() ? 0 : 1;

				Util.getChildComp<UILabel>(textObj, "Ctrl_SkillLv/LabelS_SkillValue").text =
					Util.padInt2Str(bSkill, 1);
				Util.playAnimation(Util.getChildComp<Animator>(textObj, "Ctrl_SkillLv/Ctrl_TripleArrow"), Util.AnimationKey.kOn);
				Util.getChildComp<UILabel>(textObj, "Ctrl_SkillLv/LabelS_UpSkillValue").text =
					Util.padUint2Str(hstatus.skill_level(), 1);
				Util.getChildComp<UILabelColorContainer>(textObj, "Ctrl_SkillLv/LabelS_UpSkillValue").ApplyColorIndex =
					bSkill >= hstatus.skill_level() ? 0 : 1;
				#endregion 成長結果表示

				#region 最下部のメニューから進化と強化に移動のボタン
				// Wires the two result buttons. Btn01 sends type 5 and Btn02 sends type 4; both
				// reach ClickAction, which stores the button in _scBtnAction and so ends the wait
				// further down.
				MenuButtonClickEventDelegate[] mbc = new MenuButtonClickEventDelegate[2];
				MemberSCButtonActionClass[] btnActList = new MemberSCButtonActionClass[2];

				Action<string, int, int> btnAct = (path_, idx_, type_) => {
					MemberSCButtonActionClass c = new MemberSCButtonActionClass(this);
					c.type = type_;
					c.obj = Util.getChild(resultButton.gameObj, path_);
					mbc[idx_] = Util.attachClickEventToObject(c.obj, new EventDelegate.Callback(c.action));
					btnActList[idx_] = c;
				};

				btnAct("Ctrl_Btn01", 0, 5);
				btnAct("Ctrl_Btn02", 1, 4);

				// Btn01 is always enabled while the card is below card_level_max. At max level it
				// is disabled for a card with mob_chara_flag 1. It is also disabled when
				// mob_chara_flag and material_chara_flag are both 0 and skill_level equals
				// kMaxSkillLevel.
				bool active = false;
				CharaInfoListData cdata = DataManager.charaInfoM(status.chara_id);
				if (cdata.mob_chara_flag != 1 || (status.card_level_max != hd.card_level)) {
					if (cdata.mob_chara_flag != 0 ||
						cdata.material_chara_flag != 0 ||
						(status.card_level_max != hd.card_level) ||
						(hd.skill_level != kMaxSkillLevel)) {
						active = true;
					}
				}

				btnActList[0].active(active);
				#endregion 最下部のメニューから進化と強化に移動のボタン

				yield return false;

				root.menuCommon.bgm.play("1");

				root.PlayAnimation(result, "In");
				root.PlayAnimation(resultTitle, "In");
				PlayAnimationLessonResultButton(resultButton, "In");
				root.PlayAnimation(root.menuCommon.Charactor01, "In");

				yield return false;

				while (!root.isAllAnmEnd()) {
					yield return false;
				}

				ActiveTouchTex();
				root.ToggleTouch(false);

				// Clears any earlier button choice, then waits until the player presses one of the
				// two result buttons.
				_scBtnAction = null;
				while (_scBtnAction == null) {
					yield return false;
				}

				// Steps RatorAddAction one frame at a time inside this coroutine, so the rest of
				// the teardown waits until it finishes.
				IEnumerator<bool> r = RatorAddAction();
				while (r.MoveNext()) {
					yield return false;
				}

				end = false;
				FadeManager.whiteFadeOut(act);
				while (!end) {
					yield return false;
				}

				// The stage is removed while the screen is white, before the result panels animate
				// out.
				ResourceManager.removeStage();
				root.PlayAnimation(result, "Out");
				root.PlayAnimation(resultTitle, "Out");
				root.PlayAnimation(resultButton, "Out");
				root.PlayAnimation(root.menuCommon.Charactor01, "Out");

				yield return false;

				while (!root.isAllAnmEnd()) {
					yield return false;
				}

				result.gameObj.SetActive(false);
				resultTitle.gameObj.SetActive(false);
				resultButton.gameObj.SetActive(false);
				BottomActive(false);
				ButtonAction();

				#region 用済みのリスト削除
				// Clearing the material list leaves the lesson screen empty for the next
				// selection.
				_valClass.getLessonTargetList.Clear();
				#endregion 用済みのリスト削除

				#region 強化と戻るのボタンの削除
				// Removes the click handlers that btnAct attached, so the result buttons no longer
				// call the MemberSCButtonActionClass objects created for this run.
				for (int i = 0; i < mbc.Length; i++) {
					mbc[i].onClick.Clear();
				}
				#endregion 強化と戻るのボタンの削除

				// 用済みのデリゲート削除
				_scBtnAction = null;
				btnActList = null;
				sa = null;

				root.SetUnitSetList();
				System.GC.Collect();
			}

			private IEnumerator<bool> RatorBackToTop()
			{
				// Animates the list and announce panel out, waits for all animations to finish,
				// then switches to interface 0 and hides the list.
				ListAnimation("Out");
				root.PlayAnimation(root.menuCommon.announcePanel, "Out");

				yield return false;

				while (!root.isAllAnmEnd()) {
					yield return false;
				}

				root.SetInterface(0, true);
				ListActive(false);
			}

			/// <summary>
			/// 後押し選択ウィンドウ終了処理(育成)
			/// </summary>
			private void WindowClosedActionLesson() { ClickActionSetRator(RatorMoveLessonResult()); }


			/// <summary>
			/// If ToggleTouch(true) returns false, the click is ignored. Type 0 opens the list at
			/// step 2, leaving out the card being trained.
			/// </summary>
			private void ClickAction(MemberLessonActionClass act_)
			{
				if (!root.ToggleTouch(true)) {
					return;
				}

				switch (act_.type) {
					case 0:
						ClickActionSetRator(RatorViewList(2, _valClass.getCardNo));
						ResidentCueManager.clickPlay();
						break;
				}
			}

			protected override void ClickAction(MemberSCButtonActionClass act_)
			{
				if (!root.ToggleTouch(true)) {
					return;
				}

				// Types: 1 clears the materials, 3 starts the lesson, 4 and 5 answer the result
				// screen, 6 goes back.
				switch (act_.type) {
					case 1:
						//--初期化
						_valClass.getLessonTargetList.Clear();
						SetLessonInfoView();
						ResidentCueManager.cancellPlay();
						_process = Process.kBreak;
						break;
					case 3:
						//--育成
						{
							bool flagTeam = false;
							bool flagRarity = false;
							bool IsSRMaterial = false;

							// Scans the materials for three conditions: any card that is in the
							// unit list, any card with rarity 3 or higher, and any card with
							// material_chara_flag 0 and rarity 5 or higher.
							for (int i = 0, max = _valClass.getLessonTargetList.Count; i < max; i++) {
								long? no = _valClass.getLessonTargetList[i];
								CardStatus c = DataManager.cardInfo(no);
								CharaInfoListData cd = DataManager.cardNoToCharaInfo(no);

								if (!flagTeam) {
									flagTeam = root._unitCardNoList.Contains(no);
								}

								if (!flagRarity) {
									//--レア以上
									flagRarity = (c.rarity >= 3);
								}

								if (!IsSRMaterial) {
									//--素材SR
									IsSRMaterial = (cd.material_chara_flag == 0 && c.rarity >= 5);
								}
							}

							// If a team member or rare card is among the materials, the
							// confirmation window opens in the matching mode, and closing it
							// starts the lesson through _windowEndAction. Otherwise the lesson
							// starts at once.
							if (flagTeam || flagRarity) {
								MemberLessonWindow.openType type = MemberLessonWindow.openType.kNone;

								if (flagTeam && flagRarity) {
									type = MemberLessonWindow.openType.kTeamRarity;
								} else if (flagTeam) {
									type = MemberLessonWindow.openType.kTeam;
								} else if (flagRarity) {
									type = MemberLessonWindow.openType.kRarity;
								}

								_window.init(type);
								_window.isOverSR = IsSRMaterial;
								_windowEndAction = WindowClosedActionLesson;
								_process = Process.kWindow;
							} else {
								ResidentCueManager.clickPlay();
								WindowClosedActionLesson();
							}
						}
						break;
					case 4:
					case 5:
						_scBtnAction = act_;
						ResidentCueManager.clickPlay();
						break;
					case 6:
						//--戻る
						backAction();
						ResidentCueManager.clickPlay();
						break;
				}
			}

			/// <summary>
			/// リスト開く
			/// </summary>
			/// <param name="step_"></param>
			/// <param name="ext"></param>
			private void InitScrollViewList(int step_, long? ext = null)
			{
				// Copies the card list into a new dictionary, so removing the excluded card does
				// not change DataManager.haveCardList.
				_valClass.step = step_;
				Dictionary<string, HaveCardListData> hlist =
					new Dictionary<string, HaveCardListData>();

				#region ダウンキャスト
				foreach (KeyValuePair<string, HaveCardListData> i in DataManager.haveCardList) {
					hlist.Add(i.Key, i.Value);
				}
				#endregion ダウンキャスト

				// The key for ext is its ToString() text, the same form that RatorMoveLessonResult
				// uses to look up haveCardList.
				if (ext != null) {
					hlist.Remove(ext.ToString());
				}

				root._scrollViewList.init(1, this, hlist);
				_process = Process.kList;
			}

			/// <summary>
			/// 育成するカードのUI設定
			/// </summary>
			private void SetLessonInfoView()
			{
				// The coin cost is shown for the current card and the number of materials.
				root.SetCoinInfo(_mgoRight.gameObj, DataManager.memberLesson(_valClass.getCardNo, _valClass.getLessonTargetList.Count));

				MemberLessonActionClass a = null;
				int b = _valClass.getLessonTargetList.Count;

				// Each slot i shows material i if there is one; slots past the end of the list
				// show the selectable empty state.
				for (int i = 0, max = _actionList.Count; i < max; ++i) {
					a = _actionList[i];
					root._cardInfo.set(a.pinfo, a.pbase);
					long? c = null;
					if (i < b) {
						c = _valClass.getLessonTargetList[i];
						root.SetCharacterTextureAndSdFromNo(c, null);
						CardStatus d = DataManager.cardInfo(c);
						root._cardInfo.uniqueSd(d.rarity, d.card_id);
					} else {
						root._cardInfo.select(true);
					}

					root.SetBaseIconFrameTexture(a.pbase, c);
				}

				Animator temp = Util.getChildComp<Animator>(_mgoLeft.gameObj, "Ctrl_Partner/LabelS_Warning");
				// The warning label plays its attention animation when isRareOverInTargets() is
				// true, and its normal animation otherwise.
				Util.AnimationKey key = isRareOverInTargets() ?
					Util.AnimationKey.kAttention : Util.AnimationKey.kNormal;
				Util.playAnimation(temp, key);

				// Shows the total experience the current materials would give.
				Util.setUILabelTextFromString(_mgoLeft.gameObj, "Ctrl_Partner/Ctrl_NextLvPanel/NextLvPanel/LabelS_ExpValue",
										Util.padUint2Str(DataManager.lessonTotalExp(_valClass.getCardNo, _valClass.getLessonTargetList), 1));
				SwtichButtonActive();
			}

			/// <summary>
			/// 育成変更ボタンの状態
			/// </summary>
			private void SwtichButtonActive()
			{
				// Button 0 is active when at least one material is chosen. Button 1 also needs
				// enough coins for the lesson cost.
				bool flag = _valClass.getLessonTargetList.Count > 0;
				_scButtonActionList[0].active(flag);
				_scButtonActionList[1].active(flag &&
											  root.IsCoinOverNeedCoin(DataManager.memberLesson(_valClass.getCardNo,
																							   _valClass.
																							   getLessonTargetList.
																							   Count)));
			}
		}

		#endregion MemberLesson
	}
}
