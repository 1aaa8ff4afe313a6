/*
 * Runs the Etc sub-menu as a small state machine over thirteen EtcBase screen components on the
 * same GameObject, looked up by the k* name constants. subStart gathers the components and builds
 * the shared title object. subSceneStartFunc starts the BGM and then ProcessMain on the root
 * screen, and ProcessMain drives each screen through init, uiInit, main and terminate. A screen
 * asks for a switch through etcSceneChange, which only records the next screen; the switch happens
 * after the running screen's terminate finishes. isNextEquals and isBackButton let a screen's
 * terminate choose its exit animations from that pending request.
 */
using Common;
using PrideRia;
using Scenes;
using Scenes.Common;
using Scenes.InGame;
using Scenes.Menu;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu;
using Scenes.Menu.SubMenu.Ranking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Menu.SubMenu.Etc
{
    public sealed class Etc:SubMenuCommon
    {
        /// <summary>
        /// Every sub-screen component is fetched from this GameObject, and the dictionary maps each
        /// k* name to one of them. The title prefab is parented under the MenuCmn title link with
        /// zero local position and unit scale, then hidden until uiInit shows it.
        /// </summary>
        public override void subStart(){Sys.Log("Etc:Start");_etc00Root=gameObject.GetComponent<Etc00Root>();_etc01Profile=gameObject.GetComponent<Etc01Profile>();_etc02TotalRanking=gameObject.GetComponent<Etc02TotalRanking>();_etc03Option=gameObject.GetComponent<Etc03Option>();_etc04UserSupport=gameObject.GetComponent<Etc04UserSupport>();_etc05Help=gameObject.GetComponent<Etc05Help>();_etc06VoiceDownLoad=gameObject.GetComponent<Etc06VoiceDownLoad>();_etc07DiskCheck=gameObject.GetComponent<Etc07DiskCheck>();_etc08OfficialSite=gameObject.GetComponent<Etc08OfficialSite>();_etc09Info=gameObject.GetComponent<Etc09Info>();_etc10Agreement=gameObject.GetComponent<Etc10Agreement>();_etc11Credit=gameObject.GetComponent<Etc11Credit>();_etc12MusicDownLoad=gameObject.GetComponent<Etc12MusicDownLoad>();_etcSubSceneDic=new Dictionary<string,EtcBase>{{kRoot,_etc00Root},{kProfile,_etc01Profile},{kTotalRanking,_etc02TotalRanking},{kOption,_etc03Option},{kUserSupport,_etc04UserSupport},{kHelp,_etc05Help},{kVoiceDownLoad,_etc06VoiceDownLoad},{kDiskCheck,_etc07DiskCheck},{kOfficialSite,_etc08OfficialSite},{kInfo,_etc09Info},{kAgreement,_etc10Agreement},{kCredit,_etc11Credit},{kMusicDownLoad,_etc12MusicDownLoad}};GameObject _prefObj=(GameObject)Resources.Load("Data/UI/Etc/Etc_TitleName");GameObject _etcSubTitleAnchor=GameObject.Find("MenuCmn/"+MenuCmnConst.kAnchorLeftTop+"/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title");_titleObject=UnityEngine.Object.Instantiate(_prefObj)as GameObject;_titleObject.transform.parent=_etcSubTitleAnchor.transform;_titleObject.transform.localPosition=new Vector3(0,0,0);_titleObject.transform.localScale=new Vector3(1,1,1);_titleSprite=_titleObject.GetComponentInChildren<UISprite>();_titleObject.SetActive(false);}
        /// <summary>
        /// Always restarts at the root screen; clearing _currentBeforeEtcSub makes ProcessMain
        /// treat root as a new screen on its first pass.
        /// </summary>
        public override void subSceneStartFunc(){Sys.Log("サブシーン[その他]スタート");menuCommon.bgm.addBgmCueList("Sound001_02_002_002");menuCommon.bgm.play("1");_currentEtcSub=_etc00Root;_currentBeforeEtcSub=null;_currentNextEtcSub=null;StartCoroutine(ProcessMain());}
        public override void subDestroy(){Sys.Log("Etc:Destroy");_currentEtcSub=null;_currentBeforeEtcSub=null;_etc00Root=null;_etc01Profile=null;_etc02TotalRanking=null;_etc03Option=null;_etc04UserSupport=null;_etc05Help=null;_etc06VoiceDownLoad=null;_etc07DiskCheck=null;_etc08OfficialSite=null;_etc09Info=null;_etc10Agreement=null;_etc11Credit=null;if(_etcSubSceneDic!=null){_etcSubSceneDic.Clear();_etcSubSceneDic=null;}}
        /// <summary>
        /// After ProcessMain starts a screen, _currentBeforeEtcSub equals that screen, so the press
        /// goes to it; _clickBack stays true until the next uiInit and is read through
        /// isBackButton.
        /// </summary>
        public override void backButtonAcitonFunc(){_clickBack=false;if(_currentEtcSub!=null){if(_currentBeforeEtcSub!=null){_currentBeforeEtcSub.backButtonAcitonFunc();}_clickBack=true;}}
        /// <summary>
        /// Title link children are hidden one per frame before the loop starts. A screen runs only
        /// when _currentEtcSub differs from _currentBeforeEtcSub. Example: root's profile button
        /// records Profile as next, root's main ends, its terminate runs, current becomes Profile,
        /// and the following pass starts Profile. If no next screen was requested, current equals
        /// before and the loop idles until status leaves _kMainLoop.
        /// </summary>
        private IEnumerator ProcessMain(){foreach(Transform tra in GameObject.Find("MenuCmn/"+MenuCmnConst.kAnchorLeftTop+"/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title").transform){tra.gameObject.SetActive(false);yield return null;}status=kStatus._kMainLoop;while(status==kStatus._kMainLoop){if(_currentEtcSub!=_currentBeforeEtcSub){_currentBeforeEtcSub=_currentEtcSub;yield return StartCoroutine(_currentEtcSub.etcSubInit());uiInit();yield return StartCoroutine(_currentEtcSub.etcSubMain());yield return StartCoroutine(_currentEtcSub.etcSubTerminate());if(_currentNextEtcSub!=null){_currentEtcSub=_currentNextEtcSub;}_currentNextEtcSub=null;}yield return null;}}
#region ///////// Sub Scene End /////////
        /// <summary>
        /// Only when InGameRapData.classType is kTimingAdjust does this start a one-second white
        /// fade, passing a callback that clears the common background.
        /// </summary>
        public override void subSceneEndFunc(){if(global::Common.RapData.InGameRapData.classType==InGameMain.ClassType.kTimingAdjust){FadeManager.whiteFadeOut(()=>{Scenes.Bg.CommonBg.bgClear(true);},1f);}}
        /// <summary>
        /// Hides the title, plays the outgoing animations, plays the status panel out only if
        /// clickAdjust was set, then waits until every animation has ended.
        /// </summary>
        public override IEnumerator subSceneTerminate(){_titleObject.SetActive(false);MoveSubSceneOutAnimation();if(clickAdjust){PlayAnimation(menuCommon.statusPanel,_kAnimationOut);}clickAdjust=false;yield return null;while(!isAllAnmEnd()){yield return null;}yield return null;}
#endregion ///////// Sub Scene End /////////
        /// <summary>
        /// Same exit sequence as subSceneTerminate, followed by the base scene teardown.
        /// </summary>
        public override IEnumerator sceneTerminate(){_titleObject.SetActive(false);MoveSubSceneOutAnimation();if(clickAdjust){PlayAnimation(menuCommon.statusPanel,_kAnimationOut);}clickAdjust=false;yield return null;while(!isAllAnmEnd()){yield return null;}yield return StartCoroutine(base.sceneTerminate());}
        /// <summary>
        /// Only records the request; ProcessMain applies it after the current screen's terminate.
        /// An unknown name throws KeyNotFoundException.
        /// </summary>
        public void etcSceneChange(string etcSubSceneName_){_currentNextEtcSub=_etcSubSceneDic[etcSubSceneName_];}
        private void uiInit(){
            menuCommon.footerPanelSlideCtrl();
            foreach(Transform child in _titleObject.transform){
                child.gameObject.SetActive(false);
            }
            // Root, Profile, Option, VoiceDownLoad and MusicDownLoad each show their own title
            // child; every other screen falls back to TitleTop.
            if(_currentEtcSub.etcSceneName==kRoot||_currentEtcSub.etcSceneName==kProfile||_currentEtcSub.etcSceneName==kOption||_currentEtcSub.etcSceneName==kVoiceDownLoad||_currentEtcSub.etcSceneName==kMusicDownLoad){_titleObject.SetActive(true);if(_currentEtcSub.etcSceneName==kRoot){_titleObject.transform.FindChild("TitleTop").transform.gameObject.SetActive(true);}if(_currentEtcSub.etcSceneName==kProfile){_titleObject.transform.FindChild("TitleProfile").transform.gameObject.SetActive(true);}if(_currentEtcSub.etcSceneName==kOption){_titleObject.transform.FindChild("TitleOption").transform.gameObject.SetActive(true);}if(_currentEtcSub.etcSceneName==kVoiceDownLoad){_titleObject.transform.FindChild("TitleVoiceDL").transform.gameObject.SetActive(true);}if(_currentEtcSub.etcSceneName==kMusicDownLoad){_titleObject.transform.FindChild("TitleMusicDL").transform.gameObject.SetActive(true);}}else{_titleObject.SetActive(true);_titleObject.transform.FindChild("TitleTop").transform.gameObject.SetActive(true);}
            _clickBack=false;
        }
        public void PlayAnimation(MenuGameObject obj_,string key_,params string[]args_){base.PlayAnimation(obj_,key_,args_);}
        public void SetTopCharPlayAnimation(){SetTopCharAnimation();}
        /// <summary>
        /// Tri-state answer: null when no next screen is pending, otherwise whether the pending
        /// screen is the one registered under key_. kTotalRanking skips the lookup and returns true
        /// when nothing is pending and false otherwise. Example: with Help pending, kHelp gives
        /// true and kInfo gives false.
        /// </summary>
        public bool?isNextEquals(string key_){if(key_==kTotalRanking){bool?rt=_currentNextEtcSub==null;return rt;}if(_currentNextEtcSub!=null){bool?rt=_currentNextEtcSub.Equals(_etcSubSceneDic[key_]);return rt;}else{return null;}}
        public bool isBackButton(){return _clickBack;}
		public void announceMessageSet(string message){
			menuCommon.oneLineInfoPlay(message,()=>{ }, null);
		}
        private GameObject _titleObject{get;set;}
        private UISprite _titleSprite{get;set;}
        /// <summary>
        /// Keys of _etcSubSceneDic and the values the screens assign to etcSceneName.
        /// </summary>
        public readonly static string kRoot="Root";public readonly static string kProfile="Profile";public readonly static string kTotalRanking="TotalRanking";public readonly static string kOption="Option";public readonly static string kUserSupport="UserSupport";public readonly static string kHelp="Help";public readonly static string kVoiceDownLoad="VoiceDownLoad";public readonly static string kDiskCheck="DiskCheck";public readonly static string kOfficialSite="OfficialSite";public readonly static string kInfo="Info";public readonly static string kAgreement="Agreement";public readonly static string kCredit="Credit";public readonly static string kMusicDownLoad="SongDownLoad";
        public bool clickAdjust{get;set;}
        /// <summary>
        /// Screen ProcessMain is running or is about to run.
        /// </summary>
        private EtcBase _currentEtcSub;
        /// <summary>
        /// Screen requested through etcSceneChange; cleared after each transition.
        /// </summary>
        private EtcBase _currentNextEtcSub;
        /// <summary>
        /// Last screen ProcessMain started; a difference from _currentEtcSub triggers the next run.
        /// </summary>
        private EtcBase _currentBeforeEtcSub;
        private Etc00Root _etc00Root;
        private Etc01Profile _etc01Profile;
        private Etc02TotalRanking _etc02TotalRanking;
        private Etc03Option _etc03Option;
        private Etc04UserSupport _etc04UserSupport;
        private Etc05Help _etc05Help;
        private Etc06VoiceDownLoad _etc06VoiceDownLoad;
        private Etc07DiskCheck _etc07DiskCheck;
        private Etc08OfficialSite _etc08OfficialSite;
        private Etc09Info _etc09Info;
        private Etc10Agreement _etc10Agreement;
        private Etc11Credit _etc11Credit;
        private Etc12MusicDownLoad _etc12MusicDownLoad;
        private Dictionary<string,EtcBase>_etcSubSceneDic;
        /// <summary>
        /// Set by backButtonAcitonFunc and reset by uiInit.
        /// </summary>
        private bool _clickBack;
    }
}
