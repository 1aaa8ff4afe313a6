/*
 * Registers five right-top icon buttons of the Home screen when the control starts, and caches a
 * gift label and the fifth button's container. Each button entry pairs the button's path with the
 * path of its NewIcon child. subDestroy releases nothing.
 */
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Home
{
    public sealed class Home_IconBtn : MenuButtonControl
    {
        /// <summary>
        /// Null until subStart runs.
        /// </summary>
        public UILabel giftCount { get; set; }

        /// <summary>
        /// Holds Ctrl_Btn05, the parent of Btn_Icon05, rather than the button itself.
        /// </summary>
        public GameObject eventBtn { get; set; }

        public Home_IconBtn()
        {
            
        }

        public override void subStart()
        {
            // Button N sits at Ctrl_BtnNPos/Ctrl_BtnN/Ctrl_Icon/Btn_IconN, with NewIconN as its
            // second path; for N = 3 the key is btnIcon03.
            _buttonDic["btnIcon01"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn01Pos/Ctrl_Btn01/Ctrl_Icon/Btn_Icon01", "Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn01Pos/Ctrl_Btn01/Ctrl_Icon/Btn_Icon01/NewIcon1");
			_buttonDic["btnIcon02"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn02Pos/Ctrl_Btn02/Ctrl_Icon/Btn_Icon02", "Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn02Pos/Ctrl_Btn02/Ctrl_Icon/Btn_Icon02/NewIcon2");
			_buttonDic["btnIcon03"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn03Pos/Ctrl_Btn03/Ctrl_Icon/Btn_Icon03", "Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn03Pos/Ctrl_Btn03/Ctrl_Icon/Btn_Icon03/NewIcon3");
            _buttonDic["btnIcon04"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn04Pos/Ctrl_Btn04/Ctrl_Icon/Btn_Icon04", "Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn04Pos/Ctrl_Btn04/Ctrl_Icon/Btn_Icon04/NewIcon4");
            _buttonDic["btnIcon05"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn05Pos/Ctrl_Btn05/Ctrl_Icon/Btn_Icon05", "Home/" + MenuCmnConst.kAnchorRightTop + "/Home_IconBtn/Ctrl_Btn05Pos/Ctrl_Btn05/Ctrl_Icon/Btn_Icon05/NewIcon5");

            // GameObject.Find returns null for a missing or inactive object, so this line throws
            // unless the label exists and is active.
            giftCount = GameObject.Find("Home" + "/" + MenuCmnConst.kAnchorRightTop + "/" + "Home_IconBtn/Ctrl_Btn01Pos/Ctrl_Btn01/Ctrl_Icon/Btn_Icon01/LabelS_Gift").GetComponent<UILabel>();

            eventBtn = GameObject.Find("Home" + "/" + MenuCmnConst.kAnchorRightTop + "/" + "Home_IconBtn/Ctrl_Btn05Pos/Ctrl_Btn05");
        }

        public override void subDestroy()
        {

        }
    }
}
