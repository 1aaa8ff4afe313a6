/*
 * Registers a single button, keyed EventBannerPanel, at its path under the Home right anchor when
 * the control starts; destroying it does nothing further.
 */
namespace Scenes.Menu.SubMenu.Home
{
    using Scenes.Menu.CommonMenu;

    public sealed class Home_EventBanner : MenuButtonControl
    {

        public Home_EventBanner()
        {
        }

        public override void subStart()
        {
            _buttonDic["EventBannerPanel"] = new MenuButtonObject("Home/" + MenuCmnConst.kAnchorRight + "/Home_EventBanner/Ctrl_EventBanner_Pos/Ctrl_EventBanner/EventBannerPanel");
        }
        
        public override void subDestroy()
        {
        }

    }

}
