/*
 * Chooses one game logic object for a play from its class type and event id. It then forwards
 * every lifecycle call and setting to that object through IInGameMain. The constructor must assign
 * a class before it sets the main and saManager links. The framework, next scene, texture class
 * and game object setters then pass their values straight to the chosen object, and init, update,
 * subTerminate, destroy and pause calls do the same.
 */
using UnityEngine;
using System.Collections;
using System;
using Scenes;
using Scenes.Common;
using Server = Common.Data.Server;

namespace Scenes.InGame {

/// <summary>
/// ゲームの種類ごとに InGame ロジックを切り替える
/// </summary>
public partial class InGameMain
{
				/// <summary>
				/// The chosen logic object; every public member here forwards to it.
				/// </summary>
				private IInGameMain _class;

				public InGameMain(Scenes.Common.StageAnimationManager sa_, byte eventId_, ClassType type_)
				{
								switch (type_)
								{
												case ClassType.kDefault:
																// Under kDefault, event ids 0 to 4 each select a
																// class; id 2 also depends on the collaboration
																// period.
																switch (eventId_)
																{
																				case 0:
																								_class = new InGameDefault();
																								break;
																				case 1:
																								_class = new InGameEventGroupFestival();
																								break;
																				case 2:
																								Server.EventCollaboJackInfo collabo = Scenes.Common.DataManager.basicInfoData.master.m_event_collaboration;
																								DateTime now = Scenes.Common.TimeManager.virtualNowDate();
																								// The collaboration variant is chosen when the
																								// virtual current time lies within op_date and
																								// ed_date, both ends included.
																								if (collabo.op_date <= now && collabo.ed_date >= now)
																								{
																												_class = new InGameEventJackCollabo();
																								}
																								else
																								{
																												_class = new InGameEventJack();
																								}
																								break;
																				case 3:
																								_class = new InGameEventTour();
																								break;
																				case 4:
																								_class = new InGameEventBingo();
																								break;
																}
																break;
												case ClassType.kTutorial:
																_class = new InGameTutorial();
																break;
												case ClassType.kTimingAdjust:
																_class = new InGameTimingAdjust();
																break;
								}

								_class.main = this;
								_class.saManager = sa_;
				}

				public Scenes.Common.IchuFramework framework
				{
								set { _class.framework = value; }
				}

				public moveNext next
				{
								set { _class.nextScene = value; }
				}

				public InGame.TextureClass textureClass
				{
								set { _class.textureClass = value; }
				}

				public GameObject gameObject
				{
								set { _class.gameObject = value; }
				}

				public void init()
				{
								_class.init();
				}

				public void update()
				{
								_class.update();
				}

				public IEnumerator subTerminate()
				{
								IEnumerator rator = _class.subTerminate();
								// Runs the inner coroutine to its end but yields 0 for each step
								// instead of its value, so the caller waits one frame per step.
								while (rator.MoveNext())
								{
												yield return 0;
								}
				}

				public void destroy()
				{
								_class.destroy();
				}

				public void onApplicationPause(bool pause_)
				{
								_class.onApplicationPause(pause_);
				}

				/// <summary>
				/// The cast requires the chosen logic to be InGameTimingAdjust; any other class
				/// makes it throw InvalidCastException.
				/// </summary>
				public void PressWindowAction(bool pressed_, bool p_)
				{
								((InGameTimingAdjust)_class).pressWindowAction(pressed_, p_);
				}
}
}
