/*
 * Defines the game logic used for a group festival event play. It extends the boost-event logic.
 * It loads the festival master record, adds a point counter showing the target group logo, and
 * places a tap effect and a hold effect in each of the four lanes. While notes are hit, it works
 * out each card's boost and adds it to the counter. At the end it combines base, score, tap and
 * group bonus points into the event point it submits. From the server reply it builds the reward
 * and story unlock summary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using Scenes;
using Scenes.InGame;
using Scenes.Common;

using Server = Common.Data.Server;
using RapData = Common.RapData;


using InGameConst = Scenes.InGame.InGameConst;

namespace Scenes.InGame {
/// <summary>
/// グループフェス のイベント中 に使用する InGame ロジック
/// </summary>
public partial class InGameMain
{
				private class InGameEventGroupFestival : InGameEventBoost
				{
								/// <summary>
								/// Prefab name, also used as the child name so afterInit can find
								/// the object that SetPrepare created.
								/// </summary>
								private const string _kPtName = "InGame_Event_Pt";

								/// <summary>
								/// Passed to the point counter's init.
								/// </summary>
								private const int _kNum = 5;

								protected Server.EventGroupFestivalInfoData _grpfesData;

								protected InGameInheritance.ObjectEventGrpFesEffect[] _objectGrpFesEffect;
								protected GameObject[] _objectGrpFesLoopEffect;

								/// <summary>
								/// Init
								/// </summary>
								public override void init()
								{
												// Loaded before base.init; afterInit, the effect
												// handlers and the result code all read _grpfesData.
												// A null eventId becomes key 0.
												_grpfesData = Scenes.Common.DataManager.basicInfoData.master.m_event_group_fes[Util.padUShort2Str(RapData.InGameRapData.eventId??0,1)];
												base.init();
								}

								public override void update()
								{
												base.update();

												// The counter animation advances only during the
												// play step.
												if (_step != InGameConst.Step.kPlay) return;

												_pointClass.playAnimation();
								}



								/// <summary>
								/// ゲームに使用するオブジェクトをロード
								/// </summary>
								protected override void SetPrepare()
								{
												base.SetPrepare();

												GameObject objectPoint = NGUITools.AddChild(_anchorLeftTop, ResourceManager.load<GameObject>(string.Concat("Data/UI/InGame/", _kPtName))) as GameObject;
												// Renamed so Util.getChild in afterInit can find it
												// by this name.
												objectPoint.name = _kPtName;

								}

								/// <summary>
								/// 作成後セット処理
								/// </summary>
								protected override void afterInit()
								{
												base.afterInit();

												GameObject objectPoint = Util.getChild(_anchorLeftTop, _kPtName);
												// The logo asset name is built from the target group
												// id padded through padUShort2Str with width 3, and
												// the same name is used for the bundle and the
												// asset.
												Util.getChildComp<UITexture>(objectPoint, "Img_Logo01").mainTexture = ResourceManager.load2(string.Concat("UnitLogo01_", Util.padUShort2Str(_grpfesData.target_group_id, 3))).LoadAsset(string.Concat("UnitLogo01_", Util.padUShort2Str(_grpfesData.target_group_id, 3)), typeof(Texture)) as Texture;
												_gameInterface.animationAddList(objectPoint);

												_pointClass = new InGameInheritance.InGameEventPointClass();
												_pointClass.init(objectPoint, Util.getChildComp<Animator>(objectPoint, "Num_EventPt/Ctrl_Pt"), _kNum);
												// Seeds the counter with the festival's tap bonus
												// value.
												_pointClass.baseCount = _grpfesData.tap_bonus_value;

												//タップエフェクトを各レーンに生成する
												_objectGrpFesEffect = new InGameInheritance.ObjectEventGrpFesEffect[4];
												_objectGrpFesLoopEffect = new GameObject[4];
												GameObject effectPrefab = Resources.Load<GameObject>("Data/Effect/InGame/InGame_TouchEf01GF");
												GameObject loopEffectPrefab = Resources.Load<GameObject>("Data/Effect/InGame/InGame_TouchLoopEFGF");
												for (int i = 0; i < 4; i++)
												{
																GameObject link = Util.getChild(_anchorEffect, "Link_TapEff" + Util.padInt2Str(i + 1, 2));
																_objectGrpFesEffect[i] = new InGameInheritance.ObjectEventGrpFesEffect(effectPrefab, link);
																_objectGrpFesLoopEffect[i] = NGUITools.AddChild(link, loopEffectPrefab);
																// Hold effects start hidden; SetEventEffectLoop
																// switches them on and off.
																_objectGrpFesLoopEffect[i].SetActive(false);
												}

												SetBoostObject();
								}



								/// <summary>
								/// エフェクトを表示する際の個別記載部分
								/// </summary>
								protected override void SetEventEffectAction(int key_, InGameInheritance.MoveObjectIconManage.MoveObjectIconImageData idata_)
								{
												// Finds the card id for the lane key_, so the
												// character's group and the boost tables can be
												// looked up.
												ushort cardId = (ushort)RapData.InGameRapData.cardInfo[key_][InGameConst.cardInfoKey.kCardID];

												ushort grpFesScorePoint = _grpfesData.target_group_id;
												bool eventEffect = grpFesScorePoint == Scenes.Common.DataManager.cardIdToCharaInfo(cardId).group_id;
												ushort boostPoint = Util.getEventBoostValue(1, _grpfesData.event_id, cardId);
												Byte tapPoint = Util.getGrpFesTapBounsValue(_grpfesData.event_id, cardId);
												// A member of the target group gets boost plus tap
												// bonus, for example 3 + 2 = 5. Any other card with
												// a nonzero boost gets only the boost, for example
												// 3. Otherwise the effect is off and the boost is 0.
												int boost = 0;
												if (eventEffect) boost = boostPoint + tapPoint;
												else if (boostPoint != 0)
												{
																eventEffect = true;
																boost = boostPoint;
												}

												idata_.eventEffect = eventEffect;
												idata_.boostPoint = boost;
								}

								/// <summary>
								/// タッチ処理時のみしか使用しないエフェクト
								/// </summary>
								protected override void SetEventEffect(int index_, int id_, bool event_, int boost_)
								{
												// Notes without the event effect use the base
												// behaviour unchanged.
												if (!event_)
												{
																base.SetEventEffect(index_, id_, event_, boost_);
																return;
												}

												// A setting of 0 uses the festival's own lane
												// effect; any other value falls back to the base
												// effect. Either way the counter still counts up.
												if(Scenes.Common.DataManager.optionData.liveEventEffectSetting == 0){
													_objectGrpFesEffect[index_].increment();
												}else{
													base.SetEventEffect(index_,id_,event_,boost_);
												}
												//ポイントカウンタを回す
												_pointClass.countUp(boost_);
								}

								/// <summary>
								/// Plays the festival tap effect of the lane at position_; the
								/// index must be 0 to 3.
								/// </summary>
								protected override void PlayOtherEffect(int position_)
								{
												_objectGrpFesEffect[position_].playEffect();
								}

								/// <summary>
								/// ロングで使用するエフェクト系
								/// </summary>
								protected override void SetEventEffectLoop(int idx_, int elements_, bool event_, int boost_, bool active_)
								{

												// Same split as SetEventEffect, for held notes; the
												// hold effect is shown or hidden according to
												// active_.
												if (!event_)
												{
																base.SetEventEffectLoop(idx_, elements_, event_, boost_, active_);
																return;
												}
												if(Scenes.Common.DataManager.optionData.liveEventEffectSetting == 0){
													_objectGrpFesLoopEffect[idx_].SetActive(active_);
												}else{
													base.SetEventEffectLoop(idx_,elements_,event_,boost_,active_);
												}
												//ポイントカウンタを回す
												if (active_)
																_pointClass.countUp(boost_);
								}


								/// <summary>
								/// ゲーム終了時のリザルト格納用イベントポイントを格納
								/// </summary>
								protected override void SetEventResultValue()
								{
												// Each field is read by reflection from a name built
												// at run time. The unboxing casts need the field to
												// hold exactly uint or ushort, or they throw
												// InvalidCastException.
												uint point = 0;

												System.Type type = typeof(Server.EventGroupFestivalInfoData);
												// The base point field is chosen by
												// difficulty_detail, for example base_event_point_
												// plus its padded value.
												string diff = "base_event_point_" + Util.padByte2Str(RapData.InGameRapData.outside.musicDifficultyData.difficulty_detail, 1);
												uint grpfesBasePoint = (uint)type.GetField(diff).GetValue(_grpfesData);
												ushort grpfesScorePoint = 0;
												// A score rank of 0 gets no score bonus.
												if (RapData.ResultRapData.data.scoreRank != 0)
												{
															grpfesScorePoint = (ushort)type.GetField(GetScoreFiledName()).GetValue(_grpfesData);
												}
												// Rate in percent: 100 by default,
												// base_event_point_rate for event music, and
												// target_group_rate when the music's group or the
												// played group is the target group.
												ushort grpfesClearRate = 100;
												bool isEditMusic = RapData.EventRapData.eventMusic != null;
												if (isEditMusic)
												{
																grpfesClearRate = _grpfesData.base_event_point_rate;
												}
												//限定楽曲じゃある場合は、ターゲットグループの必要がない
												if (!isEditMusic)
												{
																if (RapData.InGameRapData.outside.musicData.group_id == _grpfesData.target_group_id || RapData.InGameRapData.groupId == _grpfesData.target_group_id)
																{
																				grpfesClearRate = _grpfesData.target_group_rate;
																}
												}
												ushort grpfesGroupBonus = 0;
												// The group bonus needs both the target group and
												// the group skill to be enabled.
												if (RapData.InGameRapData.groupId == _grpfesData.target_group_id && RapData.InGameRapData.enableGroupSkill)
												{
																grpfesGroupBonus = (ushort)type.GetField("group_bonus_" + GetScoreFiledNameDiff()).GetValue(_grpfesData);
												}

												// Rounded up with manualCeil, for example base 200
												// at rate 150 gives 300.
												grpfesBasePoint = (uint)Scenes.Common.Util.manualCeil(grpfesBasePoint * (grpfesClearRate / 100.0));
												
												// Example: 300 base + 50 score + 20 tap + 10 group
												// bonus = 380 submitted.
												point = grpfesBasePoint + grpfesScorePoint + (uint)_pointClass.touchPoint + grpfesGroupBonus;

												_submitServer.result.event_point = point;
												//イベントポイントの報酬を記載する
												RapData.ResultRapData.data.grfes.grpfesClearPoint = grpfesBasePoint;
												RapData.ResultRapData.data.grfes.grpfesScorePoint = grpfesScorePoint;
												RapData.ResultRapData.data.grfes.grpfesTapPoint = (uint)_pointClass.touchPoint;
												RapData.ResultRapData.data.grfes.grpfesGroupBounsPoint = grpfesGroupBonus;
								}

								/// <summary>
								/// Builds the score bonus field name, for example difficulty 3 and
								/// rank 4 give score_bonus_hard_score_s. A rank outside 1 to 4
								/// leaves the rank part empty.
								/// </summary>
								private string GetScoreFiledName()
								{
												string diff = GetScoreFiledNameDiff();
												string rank = string.Empty;
												if (RapData.ResultRapData.data.scoreRank != null)
												{
																switch (RapData.ResultRapData.data.scoreRank)
																{
																				case 1: rank = "c"; break;
																				case 2: rank = "b"; break;
																				case 3: rank = "a"; break;
																				case 4: rank = "s"; break;
																}
												}
												return "score_bonus_" + diff + "_score_" + rank;
								}

								/// <summary>
								/// Maps difficulty 1 to 4 onto easy, normal, hard and expert; other
								/// values give an empty string.
								/// </summary>
								private string GetScoreFiledNameDiff()
								{
												string fort = string.Empty;
												switch (RapData.InGameRapData.outside.musicDifficultyData.difficulty)
												{
																case 1: fort = "easy"; break;
																case 2: fort = "normal"; break;
																case 3: fort = "hard"; break;
																case 4: fort = "expert"; break;
												}

												return fort;
								}

								protected override void SetEventResultResponse()
								{
												//ui_type を1固定に変更する
												string type = Util.padByte2Str(1, 1);
												string eventId = Util.padUShort2Str(RapData.InGameRapData.eventId ?? 0, 1);

												// An empty u_event_point marks the result as coming
												// from a finished event; the else branch clears the
												// event type.
												if (_submitServer.responseResult.u_event_point.Count > 0)
												{

																//ゲットサマリ
																RapData.ResultRapData.data.grfes.grpfesTotalPoint = _submitServer.responseResult.u_event_point[type][eventId].event_point;
																RapData.ResultRapData.data.grfes.grpfesGetPoint = _submitServer.responseResult.get_event_point;

																Server.EventPointRewardData nextReward = null;
																List<Server.EventPointRewardData> getReward = new List<Server.EventPointRewardData>();

																GetEventReward(type, eventId, RapData.ResultRapData.data.grfes.grpfesTotalPoint, ref getReward, ref nextReward);

																RapData.ResultRapData.data.grfes.grpfesGetRewardData = getReward;
																RapData.ResultRapData.data.grfes.grpfesNextRewardData = nextReward;

																//ストーリーオープン
																RapData.ResultRapData.data.grfes.grpfesStoryOpen = string.Empty;
																
																StringBuilder eps = new StringBuilder();
																if (_submitServer.responseResult.u_story_event_episode.Count > 0)
																{
																				// Episodes of the festival's story event are sorted
																				// by episode id; a null story_event_id becomes key
																				// 0.
																				IEnumerable<Server.Common.UserEventStoryData> episodes = _submitServer.responseResult.u_story_event_episode[Util.padUShort2Str(_grpfesData.story_event_id??0, 1)].Values.OrderBy((re) => re.story_event_episode_id);
																				string text = StringIchuManager.getString(LSE.enStr.Result_Result_Event_Festa_BeltWindow);
																				foreach (Server.Common.UserEventStoryData data in episodes)
																				{
																								// Each line comes from a localized template with the
																								// episode id filled in by replaceMulti.
																								eps.AppendLine(text.replaceMulti(Util.padByte2Str(data.story_event_episode_id, 1)));
																				}

																				string data_ = eps.ToString();
																				// Removes the final line break that AppendLine
																				// added.
																				RapData.ResultRapData.data.grfes.grpfesStoryOpen = data_.Substring(0, data_.Length - System.Environment.NewLine.Length);
																}
												}
												else
												{
																RapData.ResultRapData.data.eventType = 0;
																RapData.ResultRapData.isFromEventEnd = true;
												}

								}
				}
}
}
