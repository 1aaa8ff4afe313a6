/*
 * Drives a paged result screen. subStart builds animatable handles for eight panels and hooks four
 * buttons so that any click advances a shared page counter, and PageCtrl maps that counter to the
 * On or Off state each panel plays. subSceneStartFunc launches ProcessMain, which shows page 0,
 * waits for the animations, enables the menu buttons, then idles while status stays in the main
 * loop. Page 6 hands control to the LiveTest sub scene, and subDestroy drops every reference
 * subStart created.
 */
using UnityEngine;
using System.Collections;
using PrideRia;


namespace Scenes.Menu.SubMenu.ResultTest
{
    public sealed class Result : SubMenuBase
    {
        public Result() : base() {}

        /// <summary>
        /// Only starts the coroutine; the first page is shown inside ProcessMain, which reads the
        /// panel handles that subStart creates.
        /// </summary>
        public override void subSceneStartFunc()
        {
            Sys.Log( "サブシーン[リザルト]スタート" );

            StartCoroutine( ProcessMain() );
        }

        public override void subStart()
        {
            Sys.Log( "Result:Start" );
            
            // Each handle gets a path (ResultTest root, anchor constant, panel name) plus two
            // animation names; the "On" and "Off" states passed to play in PageCtrl match the
            // suffixes of these names, so the paths must track the scene hierarchy.
            Result_02Window = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/Result_02Window" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );

            Result_03RewardWindow = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/Result_03RewardWindow" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );
           
            Result_06SupportWindow = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/Result_06SupportWindow" ,
                               new System.Collections.Generic.List<string>(){
                                   "ResultTest_Off",
                                   "ResultTest_On", }                             );

            Result_01ScorePanel = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorRight + "/Result_01ScorePanel" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );

            Result_04GetPanel = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorRight + "/Result_04GetPanel" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );

            Result_05FavorabilityPanel = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorRight + "/Result_05FavorabilityPanel" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );

            Result_Next = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorRightBottom + "/Result_Next" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );

            Result_TitelPanel = new MenuGameObject( "ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorTop + "/Result_TitelPanel" ,
                                new System.Collections.Generic.List<string>(){
                                    "ResultTest_Off",
                                    "ResultTest_On", }                             );

           // Each lookup chains GetComponent onto GameObject.Find, so if any object in the path is
           // missing or renamed, Find returns null and the line throws.
           _infoWindow = GameObject.Find("ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/Result_02Window/Ctrl_InfoWindow").GetComponent<Ctrl_InfoWindow>();
           _rewardWindow = GameObject.Find("ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/Result_03RewardWindow/Ctrl_RewardWindow").GetComponent<Ctrl_RewardWindow>();
           _supportWindow = GameObject.Find("ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/Result_06SupportWindow/Ctrl_SupportWindow").GetComponent<Ctrl_SupportWindow>();
           _nextPos = GameObject.Find("ResultTest/" + Menu.CommonMenu.MenuCmnConst.kAnchorRightBottom + "/Result_Next/Ctrl_NextPos").GetComponent<Ctrl_NextPos>();

            // All four buttons share one handler: a click on any of them adds one to _pageCount
            // and reruns PageCtrl, so pages advance strictly in order, one per click, whichever
            // button was pressed.
            _infoWindow.buttonIs("InfoWindow").button.clickAction(()=>{
                _pageCount++;
                PageCtrl();
            });
            _rewardWindow.buttonIs("RewardWindow").button.clickAction(()=>{
                _pageCount++;
                PageCtrl();
            });
            _supportWindow.buttonIs("SupportWindow").button.clickAction(()=>{
                _pageCount++;
                PageCtrl();
            });
            _nextPos.buttonIs("Next").button.clickAction(()=>{
                _pageCount++;
                PageCtrl();
            });
           
        }

        public override void subSceneEndFunc()
        {
            
        }

        /// <summary>
        /// Releases every handle and control reference made in subStart.
        /// </summary>
        public override void subDestroy()
        {
            Result_02Window = null;
            Result_03RewardWindow = null;
            Result_06SupportWindow = null;
            Result_01ScorePanel = null;
            Result_04GetPanel = null;
            Result_05FavorabilityPanel = null;
            Result_Next = null;
            Result_TitelPanel = null;
            
            _nextPos = null;
            _rewardWindow = null;
            _infoWindow = null;
            _supportWindow = null;
        }
      
        public override void buttonActive(bool active_ )
        {
            
        }
        
        public MenuGameObject Result_02Window{ get; private set; }
        public MenuGameObject Result_03RewardWindow{ get; private set; }
        public MenuGameObject Result_06SupportWindow{ get; private set; }
        public MenuGameObject Result_01ScorePanel{ get; private set; }
        public MenuGameObject Result_04GetPanel{ get; private set; }
        public MenuGameObject Result_05FavorabilityPanel{ get; private set; }
        public MenuGameObject Result_Next{ get; private set; }

        public MenuGameObject Result_TitelPanel{ get; private set; }

        Ctrl_NextPos _nextPos{ get; set; }
        Ctrl_RewardWindow _rewardWindow{ get; set; }
        Ctrl_InfoWindow _infoWindow{ get; set; }
        Ctrl_SupportWindow _supportWindow{ get; set; }

        /// <summary>
        /// Current page; ProcessMain sets it to 0, and after that it only grows, through the button
        /// handlers and case 6.
        /// </summary>
        int _pageCount{ get; set; }
    
       /// <summary>
       /// Each case sets the full visible set for its page rather than a change from the previous
       /// page. Traced: page 0 shows score only, 1 adds the info window, 2 adds the reward window,
       /// 3 shows the get panel alone, 4 the favorability panel alone and 5 the support window
       /// alone; title and Next stay on throughout.
       /// </summary>
       void PageCtrl()
       {
           switch( _pageCount )
           {
           // Page 0 also turns off the shared footer, title, announce and status panels and plays
           // the character's In state, so the result panels stand alone.
           case 0:
               play( menuCommon.allFooterPanel, "Off" );
               play( menuCommon.titlePanel, "Off" );
               play( menuCommon.announcePanel, "Off" );
               play( menuCommon.statusPanel, "Off" );

               play( menuCommon.Charactor01, "In" );
               play( menuCommon.fuki01, "Off" );
               play( Result_TitelPanel, "On" );
               play( Result_Next, "On" );
               play( Result_01ScorePanel, "On" );
               play( Result_02Window, "Off" );
               play( Result_03RewardWindow, "Off" );
               play( Result_06SupportWindow, "Off" );
               play( Result_04GetPanel, "Off" );
               play( Result_05FavorabilityPanel, "Off" );
               break;
               
           case 1:
               play( Result_TitelPanel, "On" );
               play( Result_Next, "On" );
               play( Result_01ScorePanel, "On" );
               play( Result_02Window, "On" );
               play( Result_03RewardWindow, "Off" );
               play( Result_06SupportWindow, "Off" );
               play( Result_04GetPanel, "Off" );
               play( Result_05FavorabilityPanel, "Off" );
               break;
           
           case 2:
               play( Result_TitelPanel, "On" );
               play( Result_Next, "On" );
               play( Result_01ScorePanel, "On" );
               play( Result_02Window, "On" );
               play( Result_03RewardWindow, "On" );
               play( Result_06SupportWindow, "Off" );
               play( Result_04GetPanel, "Off" );
               play( Result_05FavorabilityPanel, "Off" );
               break;
               
           case 3:
               play( Result_TitelPanel, "On" );
               play( Result_Next, "On" );
               play( Result_01ScorePanel, "Off" );
               play( Result_02Window, "Off" );
               play( Result_03RewardWindow, "Off" );
               play( Result_06SupportWindow, "Off" );
               play( Result_04GetPanel, "On" );
               play( Result_05FavorabilityPanel, "Off" );
               break;
               
           case 4:
               play( Result_TitelPanel, "On" );
               play( Result_Next, "On" );
               play( Result_01ScorePanel, "Off" );
               play( Result_02Window, "Off" );
               play( Result_03RewardWindow, "Off" );
               play( Result_06SupportWindow, "Off" );
               play( Result_04GetPanel, "Off" );
               play( Result_05FavorabilityPanel, "On" );
               break;
               
           case 5:
               play( Result_TitelPanel, "On" );
               play( Result_Next, "On" );
               play( Result_01ScorePanel, "Off" );
               play( Result_02Window, "Off" );
               play( Result_03RewardWindow, "Off" );
               play( Result_06SupportWindow, "On" );
               play( Result_04GetPanel, "Off" );
               play( Result_05FavorabilityPanel, "Off" );
               break;
           // Moves the counter past 6 before switching to LiveTest, so the scene change is not
           // requested again from this value.
           case 6:
                    _pageCount++;
                    menuCommon.subSceneChange("LiveTest");
               break;
               
           case 7:
               break;
               
           // Any counter value outside 0 to 7 reaches this assert.
           default:
               Sys.Assert( false, "ページ範囲外");
               break;
           }
       }

       IEnumerator ProcessMain()
       {
           // Resetting here makes every start of the sub scene open at page 0, whatever value the
           // counter held before.
           _pageCount = 0;
           
           PageCtrl();
           
           // yield return 0 waits one frame per pass; menu buttons are enabled only after every
           // page-0 animation reports finished.
           while(!isAllAnmEnd()){ yield return 0; }
           
           menuCommon.buttonActive( true );
           
           //表示＆ボタン押下待ち
           status = kStatus._kMainLoop;
           // Keeps the coroutine alive, one frame per pass, until status leaves _kMainLoop; page
           // changes happen in the click handlers, not in this loop.
           while( status == kStatus._kMainLoop )
           {
               yield return 0;
           }
           

       }
    }
    
    
}
