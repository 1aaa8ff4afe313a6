/*
 * Defines the game logic used for a normal, non-event play. It adds nothing to the shared
 * InGameInheritance behaviour. It only exposes the inherited members through the IInGameMain
 * interface that InGameMain uses to drive it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes;
using Scenes.InGame;
using Scenes.Common;

using Server = Common.Data.Server;
using RapData = Common.RapData;


using InGameConst = Scenes.InGame.InGameConst;

namespace Scenes.InGame {
/// <summary>
/// 通常ゲーム時の InGame ロジック
/// </summary>
public partial class InGameMain
{
				private class InGameDefault : InGameInheritance, IInGameMain
				{
								/// <summary>
								/// Init
								/// </summary>
								public override void init()
								{
												base.init();
								}

								/// <summary>
								/// Explicit interface members forward to the inherited members of
								/// the same name; saManager is write-only through the interface.
								/// </summary>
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
