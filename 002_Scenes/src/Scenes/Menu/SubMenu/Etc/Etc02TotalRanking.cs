/*
 * Gives Etc an entry under kTotalRanking whose init, main and terminate each yield a single frame
 * and do nothing else, so a switch to it passes straight through.
 */
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu;
using System.Collections;

namespace Scenes.Menu.SubMenu.Etc
{
    public sealed class Etc02TotalRanking:EtcBase
    {
        public override void etcSubAwake(){}
        public override void etcSubStart(){etcSceneName=Etc.kTotalRanking;}
        public override void etcSubDestroy(){}
        public override IEnumerator etcSubInit(){yield return null;}
        public override IEnumerator etcSubMain(){yield return null;}
        public override IEnumerator etcSubTerminate(){yield return null;}
    }
}
