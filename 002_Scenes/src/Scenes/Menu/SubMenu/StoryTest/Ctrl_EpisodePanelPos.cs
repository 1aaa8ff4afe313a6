/*
 * Registers the episode panel's button, found under the StoryTest right-top anchor, in _buttonDic
 * as "EpisodePanel"; Story uses it to end the menu.
 */
using UnityEngine;
using PrideRia;
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu.SubMenu.StoryTest
{
  	//----------------------------------------------------------------
 	public sealed class Ctrl_EpisodePanelPos : MenuButtonControl
   	{
		public Ctrl_EpisodePanelPos() {}
		public override void subStart()
		{
			_buttonDic["EpisodePanel"] = new MenuButtonObject("StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_03EpisodePanel/Ctrl_EpisodePanelPos/EpisodePanel");
   		}

		public override void subDestroy()
		{
		}
	}
}
