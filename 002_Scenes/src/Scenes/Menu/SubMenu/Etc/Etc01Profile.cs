/*
 * Shows the player profile card as an Etc screen. Init plays the title in, opens the card and
 * waits for talk 9010 to load. Main starts the talk and waits until back sets _sceneMove or the
 * parent leaves its main loop, and terminate ends the talk and closes the card.
 */
using PrideRia;
using Scenes;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Etc
{
    public sealed class Etc01Profile:EtcBase
    {
        private bool _sceneMove{get;set;}
        /// <summary>
        /// Back returns to the Etc root through etcSceneChange instead of leaving Etc.
        /// </summary>
        public override void backButtonAcitonFunc(){_sceneMove=true;parent.menuCommon.buttonActive(false);parent.etcSceneChange(Etc.kRoot);}
        public override void etcSubAwake(){}
        public override void etcSubStart(){etcSceneName=Etc.kProfile;}
        public override void etcSubDestroy(){}
        public override IEnumerator etcSubInit(){Sys.Log("Option:Init");parent.play(parent.menuCommon.titlePanel,"In");var CardInfo=GameObject.Find("MenuCmn/"+MenuCmnConst.kAnchorCenter+"/MenuCmn_CardInfo").GetComponent<MenuCmnCardInfo>();CardInfo.PlayerProfileIn(1);_sceneMove=false;bool wait=false;parent.menuCommon.character.createSceneTorkAsync(9010,()=>{wait=true;});while(!wait){yield return null;}yield return null;}
        public override IEnumerator etcSubMain(){Sys.Log("Option:Main");parent.menuCommon.character.torkStart();parent.menuCommon.buttonActive(true);while(!_sceneMove&&parent.status==SubMenuBase.kStatus._kMainLoop){yield return null;}}
        /// <summary>
        /// Waits for the card's out callback only when no click action is in progress.
        /// </summary>
        public override IEnumerator etcSubTerminate(){parent.menuCommon.character.torkEnd();bool end=false;var CardInfo=GameObject.Find("MenuCmn/"+MenuCmnConst.kAnchorCenter+"/MenuCmn_CardInfo").GetComponent<MenuCmnCardInfo>();CardInfo.InfoOut(string.Empty,()=>{end=true;});if(!parent.menuCommon.isClickAction){while(!end){yield return null;}}}
    }
}
