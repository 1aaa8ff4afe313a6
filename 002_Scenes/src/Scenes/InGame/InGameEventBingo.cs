/*
 * Defines the game logic used for a bingo event play. Init clears the stored bingo unit data.
 * SetEventResultValue sends the bingo place id with the result. SetEventResultResponse then turns
 * the server reply into bingo result data: cleared cells, reward amounts, colour-specific macaron
 * totals and event point rewards. At the end it nulls the in-game bingo data and macaron.
 * SetEventResultValue reads bingoData, so it needs that data still in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Scenes;
using Scenes.InGame;
using Scenes.Common;

using Server = Common.Data.Server;
using RapData = Common.RapData;


using InGameConst = Scenes.InGame.InGameConst;

namespace Scenes.InGame {
/// <summary>
/// イベント のビンゴイベントを行うオブジェクトを生成後の InGame ロジック
/// </summary>
public partial class InGameMain
{
				private class InGameEventBingo : InGameInheritance, IInGameMain
				{

								/// <summary>
								/// Init
								/// </summary>
								public override void init()
								{
												base.init();

												// Cleared after base.init has run.
												RapData.EventRapData.bingoUnitData = null;  //★ビンゴデータ削除
								}



								protected override void SetEventResultValue()
								{
												// Reads bingoData, which SetEventResultResponse sets
												// to null at its end.
												_submitServer.result.place_id = RapData.InGameRapData.bingoData.placeId;
								}

								protected override void SetEventResultResponse()
								{
												//ui_type を4固定に変更する
												string type = Util.padByte2Str(4, 1);
												// A null eventId is treated as 0 when building the
												// lookup key.
												string eventId = Util.padUShort2Str(RapData.InGameRapData.eventId ?? 0, 1);

												// Only an open flag of 1 fills bingo results; any
												// other value marks the result as coming from a
												// finished event.
												if (_submitServer.responseResult.event_bingo_open_flag == 1)
												{
																RapData.ResultRapData.data.bingo.bingoData = RapData.InGameRapData.bingoData;
																RapData.ResultRapData.data.bingo.eventId = RapData.InGameRapData.eventId ?? 0;
																// Defaults to an empty array so a null or empty
																// clear_square_ids still leaves a usable value.
																RapData.ResultRapData.data.bingo.clearCells = new string[] { };
																string cells = _submitServer.responseResult.clear_square_ids;
																if (!string.IsNullOrEmpty(cells))
																{
																				RapData.ResultRapData.data.bingo.clearCells = cells.Split(',');
																}

																// Collects present-box entries of types 17, 18 or
																// 19; the count is tested below to decide whether
																// macarons are added.
																IEnumerable<Server.Common.PresentBoxListData> item = _submitServer.responseResult.item_save_info.u_box.list.Values.Where((re) => re.type == 17 || re.type == 18 || re.type == 19);

																// Takes the num of the first entry in get_item_list,
																// or 0 when the list is null.
																Func<Server.Common.GetItemInfoListData, uint> toVal = (data_) =>
																{
																				uint val = 0;
																				if (data_.get_item_list != null)
																								val = Util.GetEnumeratorFirst(data_.get_item_list.Values.GetEnumerator()).num;
																				return val;
																};

																RapData.ResultRapData.data.bingo.valBoost = toVal(_submitServer.responseResult.bingo_boost_reward_event_info);
																RapData.ResultRapData.data.bingo.valTask = toVal(_submitServer.responseResult.bingo_task_reward_event_info);
																RapData.ResultRapData.data.bingo.valBingo = toVal(_submitServer.responseResult.bingo_bingo_reward_event_info);  //達成時の報酬
												// allBingoReward is set only when the all-bingo
												// reward list is present; otherwise it keeps its
												// previous value.
												if (_submitServer.responseResult.bingo_all_bingo_reward_event_info.get_item_list != null)
												{
													RapData.ResultRapData.data.bingo.allBingoReward 
														= new List<Server.Common.ItemList>(_submitServer.responseResult.bingo_all_bingo_reward_event_info.get_item_list.Values);
												}

												toVal = null;

												RapData.ResultRapData.data.bingo.macaron = RapData.InGameRapData.bingoMacaron;

												// Example: bingo 10, task 5 and boost 3 give 18
												// macarons to add.
												uint macaron = RapData.ResultRapData.data.bingo.valBingo + RapData.ResultRapData.data.bingo.valTask + RapData.ResultRapData.data.bingo.valBoost;

												//対象があれば、マカロン加算しない
												if (item.Count() > 0)
												{
																macaron = 0;
												}

												// Place 1 adds to red, 2 to yellow and 3 to blue;
												// any other place id adds nothing.
												switch (RapData.ResultRapData.data.bingo.bingoData.placeId)
												{
																case 1:
																				RapData.ResultRapData.data.bingo.macaron.kumacaron_red += macaron;
																				break;
																case 2:
																				RapData.ResultRapData.data.bingo.macaron.kumacaron_yellow += macaron;
																				break;
																case 3:
																				RapData.ResultRapData.data.bingo.macaron.kumacaron_blue += macaron;
																				break;
												}

																if (_submitServer.responseResult.u_event_point.Count > 0)
																{
																				Server.EventPointRewardData nextReward = null;
																				List<Server.EventPointRewardData> getReward = new List<Server.EventPointRewardData>();

																				// Rewards are looked up from the current event point
																				// for this type and event id. getReward collects
																				// earned rewards and nextReward receives the next
																				// target.
																				GetEventReward(type, eventId, Scenes.Event.Event.getEventPoint(type, eventId), ref getReward, ref nextReward);

																				RapData.ResultRapData.data.bingo.getRewardData = getReward;
																				RapData.ResultRapData.data.bingo.nextRewardData = nextReward;
																}
												}
												else
												{
																RapData.ResultRapData.data.eventType = 0;
																RapData.ResultRapData.isFromEventEnd = true;
												}

												// Cleared on both branches, after the result copies
												// above have been taken.
												RapData.InGameRapData.bingoMacaron = null;
												RapData.InGameRapData.bingoData = null;
								}

								System.Collections.IEnumerator IInGameMain.subTerminate()
								{
												return subTerminate();
								}

								void IInGameMain.destroy() { destroy(); }
								moveNext IInGameMain.nextScene { get { return nextScene; } set { nextScene = value; } }
								Scenes.Common.IchuFramework IInGameMain.framework { get { return framework; } set { framework = value; } }
								InGame.TextureClass IInGameMain.textureClass { get { return textureClass; } set { textureClass = value; } }
								GameObject IInGameMain.gameObject { get { return gameObject; } set { gameObject = value; } }
								InGameMain IInGameMain.main { get { return main; } set { main = value; } }
								Scenes.Common.StageAnimationManager IInGameMain.saManager { set { saManager = value; } }
				}
}
}
