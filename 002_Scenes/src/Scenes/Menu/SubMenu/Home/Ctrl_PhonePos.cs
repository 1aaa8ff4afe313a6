/*
 * Registers one "Phone" menu button when the control starts and does nothing when it is destroyed.
 */
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu.SubMenu.Home
{
    public sealed class Ctrl_PhonePos : MenuButtonControl
    {
        public override void subStart()
        {
            // The path joins "Home", the shared anchor constant and the phone control's own name.
            _buttonDic["Phone"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorLeftTop + "/Home_Phone/Ctrl_PhonePos", null, null);
        }

        public override void subDestroy()
        {
        }
    }
}
