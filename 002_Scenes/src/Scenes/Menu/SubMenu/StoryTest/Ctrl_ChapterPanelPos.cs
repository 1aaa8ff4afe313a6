/*
 * Registers the chapter panel's button, found under the StoryTest right-top anchor, in _buttonDic
 * as "ChapterPanel" so that Story can fetch it with buttonIs.
 */
using UnityEngine;
using PrideRia;
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu.SubMenu.StoryTest
{
  	//----------------------------------------------------------------
 	public sealed class Ctrl_ChapterPanelPos : MenuButtonControl
   	{
		public Ctrl_ChapterPanelPos() {}
		public override void subStart()
		{
            _buttonDic["ChapterPanel"] = new MenuButtonObject("StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_02ChapterPanel/Ctrl_ChapterPanelPos/ChapterPanel");
   		}

		public override void subDestroy()
		{
		}
	}
}
