/*
 * Registers the story panel's button, found under the StoryTest right-top anchor, in _buttonDic as
 * "StoryPanel" so that Story can fetch it with buttonIs.
 */
using UnityEngine;
using PrideRia;
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu.SubMenu.StoryTest
{
  	//----------------------------------------------------------------
 	public sealed class Ctrl_StoryPanelPos : MenuButtonControl
   	{
		public Ctrl_StoryPanelPos() {}
		public override void subStart()
        {
            _buttonDic["StoryPanel"] = new MenuButtonObject("StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_01StoryPanel/Ctrl_StoryPanelPos/StoryPanel");
                
		}

		public override void subDestroy()
		{
		}
	}
}
