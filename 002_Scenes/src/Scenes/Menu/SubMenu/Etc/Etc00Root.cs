/*
 * Runs the Etc root screen: a scrollable list of thirteen link buttons leading to another Etc
 * screen, the Ranking, Title or Home sub-scenes, an external URL, or a disc-count window.
 * etcSubStart builds the buttons once, and etcSubInit resets the flags on each visit. etcSubMain
 * plays the entry animations and the talk, then waits for a button to set _sceneMove, and
 * etcSubTerminate picks exit animations by asking the parent Etc which screen is pending. Most
 * handlers switch on NoTouchManager so no more touches land during the transition.
 */
using Common;
using PrideRia;
using Scenes;
using Scenes.Common;
using Scenes.InGame;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Etc
{
    public sealed class Etc00Root:EtcBase
    {
        /// <summary>
        /// Backed by _isOpen, which etcSubInit and Closed set to false.
        /// </summary>
        public bool isOpen{get{return _isOpen;}protected set{_isOpen=value;}}
        public override void etcSubAwake(){}
        protected const string _kWindowKey="EtcRoot";
        private const string _formulaURL="https://www.official-site.example/";
        /// <summary>
        /// Maps window button ids to actions; rebuilt in etcSubInit.
        /// </summary>
        private Dictionary<int,Action>_openWindow;
        private bool _isOpen;
        protected Action _actionClosing;
        protected Action _actionClosed;
        private MenuGameObject _etcTop;
        private bool _sceneMove;
        private bool _charMove;
        /// <summary>
        /// Slots Link_Obj_01 to Link_Obj_13 each receive a copy of the matching Parts/Obj_NN
        /// template, so obj[i] is button i+1; the Parts templates are then hidden. Handlers that
        /// move to another Etc screen set _sceneMove, which ends etcSubMain. The ranking button
        /// obj[1] instead sets Etc as the ranking return scene and changes sub-scene, obj[6] opens
        /// a window without leaving, obj[7] opens _formulaURL and releases the touch lock at once,
        /// and obj[11] heads to Title by playing the character's Out animation.
        /// </summary>
        public override void etcSubStart(){Sys.Log("start");_etcTop=new MenuGameObject("Etc/"+MenuCmnConst.kAnchorRightTop+"/Etc_Top",new List<string>{MenuCmnConst.kEtcTopIn,MenuCmnConst.kEtcTopOff,MenuCmnConst.kEtcTopOn,MenuCmnConst.kEtcTopOut});etcSceneName=Etc.kRoot;var rootOptions=GameObject.Find("Etc/"+MenuCmnConst.kAnchorRightTop+"/Etc_Top/Parts");int num=13;GameObject[]obj=new GameObject[num];for(int count=1;count<=num;count++){obj[count-1]=GameObject.Find("Etc/"+MenuCmnConst.kAnchorRightTop+"/Etc_Top/Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj_"+count.ToString("00"));NGUITools.AddChild(obj[count-1],GameObject.Find("Etc/"+MenuCmnConst.kAnchorRightTop+"/Etc_Top/Parts/Obj_"+count.ToString("00")));}obj[0].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);parent.menuCommon.buttonActive(false);ResidentCueManager.clickPlay();_sceneMove=true;parent.etcSceneChange(Etc.kProfile);});obj[1].GetComponent<MenuButtonClickAction>().clickAction(()=>{ResidentCueManager.clickPlay();_charMove=true;global::Common.RapData.RankingRapData.backScene="Etc";global::Common.RapData.RankingRapData.type=Ranking.Ranking.eState.kTotal;parent.menuCommon.subSceneChange("Ranking",false,false);});obj[2].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);ResidentCueManager.clickPlay();_sceneMove=true;parent.etcSceneChange(Etc.kOption);});obj[3].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);_sceneMove=true;parent.etcSceneChange(Etc.kUserSupport);});obj[4].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);_sceneMove=true;parent.etcSceneChange(Etc.kHelp);});obj[5].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);ResidentCueManager.clickPlay();_sceneMove=true;parent.etcSceneChange(Etc.kVoiceDownLoad);});obj[6].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);StartCoroutine(DiscCheckWindowOpen());});obj[7].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);ResidentCueManager.clickPlay();Application.OpenURL(_formulaURL);NoTouchManager.noTouchEnable(false);});obj[8].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);_sceneMove=true;parent.etcSceneChange(Etc.kInfo);});obj[9].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);_sceneMove=true;parent.etcSceneChange(Etc.kAgreement);});obj[10].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);_sceneMove=true;parent.etcSceneChange(Etc.kCredit);});obj[11].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);parent.menuCommon.buttonActive(false);parent.menuCommon.subSceneEndNextSceneIs("Title");parent.menuCommon.Charactor01.play("Out");});obj[12].GetComponent<MenuButtonClickAction>().clickAction(()=>{NoTouchManager.noTouchEnable(true);ResidentCueManager.clickPlay();_sceneMove=true;parent.etcSceneChange(Etc.kMusicDownLoad);});_sceneMove=false;rootOptions.SetActive(false);}
        /// <summary>
        /// Waits one frame after opening so the window's instantiated body can be fetched; the
        /// labels are filled on that body, not on the loaded resource. notice.text serves as a
        /// format string with checkDiskString plus a space as its argument. The touch lock set by
        /// the button is released only after the closed callback clears windowWait.
        /// </summary>
        private IEnumerator DiscCheckWindowOpen(){GameObject checkButton=(GameObject)ResourceManager.load("Data/UI/Etc/Etc_LinkWinM1");checkButton.SetActive(true);bool windowWait=true;WindowManager.boxOpenId11("discCheck",StringIchuManager.getString(LSE.enStr.Etc_Etc_DiscCheck_WindowTitle),checkButton,WindowManager.scrollType.kScroll01,new Dictionary<int,Action>(){{1,()=>{WindowManager.close("discCheck");}}},()=>{windowWait=false;Sys.Log("終了処理");});yield return null;checkButton=WindowManager.bodyObject("discCheck");checkButton.transform.FindChild("Ctrl_Pay/LabelS_PayNum").gameObject.GetComponent<UILabel>().text=DataManager.userStatus.disc_purchase.ToString();checkButton.transform.FindChild("Ctrl_Free/LabelS_FreeNum").gameObject.GetComponent<UILabel>().text=DataManager.userStatus.disc_free.ToString();checkButton.transform.FindChild("Ctrl_All/LabelS_AllNum").gameObject.GetComponent<UILabel>().text=DataManager.userStatus.disc_total().ToString();UILabel notice=checkButton.transform.FindChild("LabelS_Notice").gameObject.GetComponent<UILabel>();notice.text=string.Format(notice.text,DataManager.checkDiskString()+" ");while(windowWait){yield return null;}NoTouchManager.noTouchEnable(false);}
        public override void etcSubDestroy(){_etcTop=null;}
        /// <summary>
        /// Resets the flags on every visit, because the same component is reused each time
        /// ProcessMain returns to root; button 1 of _openWindow is bound to Closing.
        /// </summary>
        public override IEnumerator etcSubInit(){_sceneMove=false;_charMove=false;_isOpen=false;_actionClosing=()=>Closing();_actionClosed=()=>Closed();_openWindow=new Dictionary<int,Action>();_openWindow.Add(1,_actionClosing);yield return null;}
        /// <summary>
        /// Waits for talk 9001 to load before animating; the status panel plays In only if it is
        /// not already in. When DataManager.assFlag is set, a click is sent to Link_Obj_03, the
        /// Option button obj[2], which moves straight to Option with the touch lock still on;
        /// otherwise the lock is released. Handlers that do not set _sceneMove leave this loop only
        /// through the parent's status.
        /// </summary>
        public override IEnumerator etcSubMain(){NoTouchManager.noTouchEnable(true);bool wait=true;parent.menuCommon.character.createSceneTorkAsync(9001,()=>{wait=false;});while(wait){yield return null;}parent.menuCommon.buttonActive(false);parent.play(_etcTop,"In");parent.play(parent.menuCommon.titlePanel,"In");parent.play(parent.menuCommon.announcePanel,"Off");parent.SetTopCharPlayAnimation();if(!parent.menuCommon.statusPanel.isAnmSts("In")){parent.play(parent.menuCommon.statusPanel,"In");}while(!parent.isAllAnmEnd()){yield return null;}parent.menuCommon.buttonActive(true);parent.menuCommon.character.torkStart();if(DataManager.assFlag){GameObject.Find("Etc/"+MenuCmnConst.kAnchorRightTop+"/Etc_Top/Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj_03").SendMessage("OnClick");}else{NoTouchManager.noTouchEnable(false);}while(!_sceneMove&&parent.status==SubMenuBase.kStatus._kMainLoop){yield return null;}}
        /// <summary>
        /// Moving to UserSupport, Help, Info, DiskCheck, Credit or Agreement skips all exit
        /// animations. Otherwise Etc_Top plays Out, and with no pending screen nothing more runs.
        /// With a screen pending and no click action, Profile slides the character with MoveL, and
        /// any other screen plays the character Out unless back was pressed. Because the
        /// TotalRanking check is false whenever a screen is pending, it then waits for all
        /// animations.
        /// </summary>
        public override IEnumerator etcSubTerminate(){bool r=true;Sys.Log("end");parent.menuCommon.character.torkEnd();bool exits=false;var list=new[]{Etc.kUserSupport,Etc.kHelp,Etc.kInfo,Etc.kDiskCheck,Etc.kCredit,Etc.kAgreement};for(int i=0;i<list.Length;i++){bool?b=parent.isNextEquals(list[i]);exits=b==true;if(exits){break;}}if(!exits){if(parent.isNextEquals(Etc.kHelp)==null){exits=true;}parent.PlayAnimation(_etcTop,"Out");if(!parent.menuCommon.isClickAction&&!exits){var isNEqualsProfile=parent.isNextEquals(Etc.kProfile);if((!isNEqualsProfile??true)==r&&!parent.isBackButton()){parent.PlayAnimation(parent.menuCommon.Charactor01,"Out");}else{bool?isNEqualsOption=parent.isNextEquals(Etc.kProfile);if((isNEqualsOption??false)==r){parent.PlayAnimation(parent.menuCommon.Charactor01,"MoveL");}}bool?isNEqualsTotalRanking=parent.isNextEquals(Etc.kTotalRanking);if(!isNEqualsTotalRanking??false){while(!parent.isAllAnmEnd()){yield return null;}}}}_charMove=false;yield return null;}
        /// <summary>
        /// Back from root leaves Etc for the Home sub-scene instead of switching Etc screens.
        /// </summary>
        public override void backButtonAcitonFunc(){NoTouchManager.noTouchEnable(true);parent.menuCommon.character.torkEnd();parent.menuCommon.buttonActive(false);parent.menuCommon.subSceneChange("Home",false,false);}
        /// <summary>
        /// Does nothing while a web view is open, leaving the window and the touch lock as they
        /// are.
        /// </summary>
        protected void Closing(){if(!WindowManager.webViewOpenCheck){WindowManager.close(_kWindowKey);NoTouchManager.noTouchEnable(false);}}
        /// <summary>
        /// Likewise ignored while a web view is open, so isOpen stays true.
        /// </summary>
        protected void Closed(){if(!WindowManager.webViewOpenCheck){_isOpen=false;}}
    }
}
