/*
 * Home banner list control whose start and destroy hooks are empty, so it registers no buttons.
 */
using Scenes.Common;
using Scenes.Menu.CommonMenu;

namespace Scenes.Menu.SubMenu.Home
{
    public sealed class Home_BannerList : MenuButtonControl
    {

        public Home_BannerList()
        {

        }

        public override void subStart()
        {

        }

        public override void subDestroy()
        {

        }

    }

}
