/*
 * Builds, animates and removes an alternate title screen for the Title scene, and provides helpers
 * that request deletion of cached data folders. TwoYearTitleStartProcess loads the sound cue
 * sheets and instantiates prefabs from the "Title_007" bundle under the scene anchors. It wraps
 * them in MenuGameObject animation controllers, wires tap handlers that set _gotoSts and
 * _tapCount, plays every "In" animation, and returns once the info panel's "In" finishes. The two
 * end coroutines play "Out" on a subset of those controllers and wait only for the info panel. The
 * tap handlers act only while _tapCount is 0, so the first tap on the logo or on a face decides
 * _gotoSts. Each delete helper bumps _waitCount, and CacheDeleteProcess blocks on a cache-clear
 * window before running its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{
	public partial class Title : IchuFramework
	{
        /// <summary>
        /// Must be run through StartCoroutine. It yields one frame between most steps, so the
        /// prefab instantiations are spread over many frames, and it completes only when the info
        /// panel's "In" callback has fired.
        /// </summary>
        private IEnumerator TwoYearTitleStartProcess()
        {
            // Counts completions of the info panel's "In" animation. The final wait loop exits
            // when it reaches 1.
            int anmCount = 0;

            // The title BGM cue list is removed before being added again, so that bgm refers to
            // the sheet registered by this call.
            SoundManager.removeCueList (ConstManager.kTitleBgm);
            CueSheet bgm = SoundManager.addCueList(ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath (ConstManager.kTitleBgm), 0);
            // Kept in a local so the sound callbacks set up below can play its cues "1" and "2".
            CueSheet twoSe = SoundManager.addCueList("Sound002_01_999_002", false, DataManager.seDataPath ("Sound002_01_999_002"), 0);
            
            yield return 0;
            
            // TwoYearObjectDestroy is run to completion before anything new is instantiated.
            yield return StartCoroutine(TwoYearObjectDestroy());
            
            // A fresh list is created on every start. It receives exactly eight particle systems
            // further down.
            _twoYearParticle = new List<ParticleSystem>();
            
            // Each anchor is found by its full path under "Title". Each prefab below is parented
            // to one of these anchors by NGUITools.AddChild.
            GameObject goOneYearTop = GameObject.Find("Title/" + TitleConst.kAnchorTop + "/");
            GameObject goOneYearCenter = GameObject.Find("Title/" + TitleConst.kAnchorCenter + "/");
            GameObject goOneYearBottom = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/");
            GameObject goOneYear3DTop = GameObject.Find("Title/" + TitleConst.kAnchorTop3d + "/");
            GameObject goOneYear3DLeft = GameObject.Find("Title/" + TitleConst.kAnchorLeft3d + "/");
            GameObject goOneYear3DCenter = GameObject.Find("Title/" + TitleConst.kAnchorCenter3d + "/");
            
            // Each asset is loaded from the "Title_007" bundle and instantiated, one per frame.
            // Objects needed by other methods go into fields, and the rest stay in locals that are
            // only wrapped in controllers below.
            _twoYearAllChrAnmRoot = NGUITools.AddChild(goOneYearTop, ResourceManager.load2("Title_007").LoadAsset("Title_007_02_AllChr", typeof(GameObject)) as GameObject);
            yield return 0;
            _twoYearAllRoseAnm = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_AllRose", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject base01 = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_Base01", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject effFlour = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_Eff_Flour", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject iChuLogo = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_IchuLogo", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject maskBg = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_MaskBg", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject message = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_Message", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject touch = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_05_Touch", typeof(GameObject)) as GameObject);
            yield return 0;
            GameObject zalrariaLogoPanel = NGUITools.AddChild(goOneYearBottom, ResourceManager.load2("Title_007").LoadAsset("Title_007_08_ZalrariaLogoPanel", typeof(GameObject)) as GameObject);
            yield return 0;

            _twoYearDropRoseEFGameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_007").LoadAsset("Title_007_12_DropRoseEF", typeof(GameObject)) as GameObject);
            yield return 0;
            _twoYearEffStarGameObject = NGUITools.AddChild(goOneYear3DLeft, ResourceManager.load2("Title_007").LoadAsset("Title_007_14_Eff_Star", typeof(GameObject)) as GameObject);
            yield return 0;
            _twoYearEffectLogoGameObject = NGUITools.AddChild(goOneYear3DCenter, ResourceManager.load2("Title_007").LoadAsset("Title_007_15_Effect_Logo", typeof(GameObject)) as GameObject);
            yield return 0;

            // The collected particle systems are 1 from the drop-rose effect, 3 rings from the
            // star effect and 4 from the logo effect, each found by a fixed child path.
            _twoYearParticle.Add(_twoYearDropRoseEFGameObject.transform.FindChild("Drop_Rose").GetComponent<ParticleSystem>());

            _twoYearParticle.Add(_twoYearEffStarGameObject.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT01").GetComponent<ParticleSystem>());
            _twoYearParticle.Add(_twoYearEffStarGameObject.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT02").GetComponent<ParticleSystem>());
            _twoYearParticle.Add(_twoYearEffStarGameObject.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT03").GetComponent<ParticleSystem>());

            _twoYearParticle.Add(_twoYearEffectLogoGameObject.transform.FindChild("Ctrl_Effect_Pos/TitleEF_Ring_RingB03").GetComponent<ParticleSystem>());
            _twoYearParticle.Add(_twoYearEffectLogoGameObject.transform.FindChild("Ctrl_Effect_Pos/TitleEF_Ring_RingA03").GetComponent<ParticleSystem>());
            _twoYearParticle.Add(_twoYearEffectLogoGameObject.transform.FindChild("Ctrl_Effect_Pos/TitleEF_Star3PT").GetComponent<ParticleSystem>());
            _twoYearParticle.Add(_twoYearEffectLogoGameObject.transform.FindChild("Ctrl_Effect_Pos/TitleEF_OnpuPT").GetComponent<ParticleSystem>());

            yield return 0;
            
            // Every particle system is rewound to time 0 and stopped. This keeps them from
            // emitting before the "In" animations, and they are all started together later.
            if(_twoYearParticle != null)
            {
                for(int i=0;i<_twoYearParticle.Count;i++)
                {
                    _twoYearParticle[i].time = 0;
                    _twoYearParticle[i].Stop();
                }
            }
            
            // Adds a 208 by 320 trigger collider to the logo. This gives the click action attached
            // to the same TitleLogo object a hit area.
            BoxCollider tmpBc = iChuLogo.transform.FindChild("Ctrl_Logo/TitleLogo").gameObject.AddComponent<BoxCollider>();
            tmpBc.size = new Vector3 (208, 320, 0);
            tmpBc.isTrigger = true;
            
            // Each controller receives the list of clip names it may play. AllChr, Base01,
            // IchuLogo, Touch and the info panel have "Out" clips, and these are the ones the end
            // coroutines play "Out" on. EffFlour, MaskBg, Message and Star are given no "Out"
            // clip.
            _twoYearAllChrAnm = new MenuGameObject(_twoYearAllChrAnmRoot.transform.FindChild("Ctrl_Pos").gameObject,
                                                   new List<string>{"Title_007_AllChr_In", "Title_007_AllChr_Off", "Title_007_AllChr_On", "Title_007_AllChr_Out"});
            _twoYearBase01Anm = new MenuGameObject(base01,
                                                   new List<string>{"Title_007_Base01_In", "Title_007_Base01_Off", "Title_007_Base01_On", "Title_007_Base01_Out"});
            _twoYearEffFlourAnm = new MenuGameObject(effFlour,
                                                     new List<string>{"Title_007_Effect_Flour_In", "Title_007_Effect_Flour_Off", "Title_007_Effect_Flour_On"});
            _twoYearIchuLogoAnm = new MenuGameObject(iChuLogo,
                                                     new List<string>{"Title_007_Logo_In", "Title_007_Logo_Off", "Title_007_Logo_On", "Title_007_Logo_Out"});
            _twoYearMaskBgAnm = new MenuGameObject(maskBg,
                                                   new List<string>{"Title_007_MaskBg_In", "Title_007_MaskBg_Off"});
            _twoYearMessageAnm = new MenuGameObject(message,
                                                    new List<string>{"Title_007_Message_In", "Title_007_Message_Off"});
            _twoYearTouchAnm = new MenuGameObject(touch,
                                                  new List<string>{"Title_007_Touch_In", "Title_007_Touch_Off", "Title_007_Touch_On", "Title_007_Touch_Out"});
            _twoYearZalrariaLogoPanelAnm = new MenuGameObject(zalrariaLogoPanel,
                                                           new List<string>{"Title_007_Info_In", "Title_007_Info_Off", "Title_007_Info_On", "Title_007_Info_Out"});

            _twoYearStarAnm = new MenuGameObject(_twoYearEffStarGameObject.transform.FindChild("Ctrl_Pos/Title_Star").gameObject,
                                                 new List<string>{"Title_007_Star_In", "Title_007_Star_Off"});
            
            string tmpStr = null;
            
            // Wraps the 32 rose objects in order, so list index is rose number minus 1. The "In"
            // clip depends on the group: 1-3 Rose00, 4-7 Rose01, 8-14 Rose02, 15-21 Rose03, 22-27
            // Rose04 and 28-32 Rose05. All of them share Rose_Off.
            _twoYearRoseList = new List<MenuGameObject>();
            for(int i=1;i<=32;i++)
            {
                // Both placeholders use the same argument with two digits. For example, i = 7
                // gives "Ctrl_Rose07/Rose07", which falls in the Rose01 group.
                tmpStr = string.Format("Ctrl_Rose{0:D2}/Rose{0:D2}", i);
                switch(i)
                {
                    case 1:
                    case 2:
                    case 3:
                        MenuGameObject tmpMobj00 = new MenuGameObject(_twoYearAllRoseAnm.transform.FindChild(tmpStr).gameObject,
                                                                      new List<string>{"Title_007_Rose00_In", "Title_007_Rose_Off"});
                        _twoYearRoseList.Add(tmpMobj00);
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        MenuGameObject tmpMobj01 = new MenuGameObject(_twoYearAllRoseAnm.transform.FindChild(tmpStr).gameObject,
                                                                      new List<string>{"Title_007_Rose01_In", "Title_007_Rose_Off"});
                        _twoYearRoseList.Add(tmpMobj01);
                        break;
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                        MenuGameObject tmpMobj02 = new MenuGameObject(_twoYearAllRoseAnm.transform.FindChild(tmpStr).gameObject,
                                                                      new List<string>{"Title_007_Rose02_In", "Title_007_Rose_Off"});
                        _twoYearRoseList.Add(tmpMobj02);
                        break;
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                        MenuGameObject tmpMobj03 = new MenuGameObject(_twoYearAllRoseAnm.transform.FindChild(tmpStr).gameObject,
                                                                      new List<string>{"Title_007_Rose03_In", "Title_007_Rose_Off"});
                        _twoYearRoseList.Add(tmpMobj03);
                        break;
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                        MenuGameObject tmpMobj04 = new MenuGameObject(_twoYearAllRoseAnm.transform.FindChild(tmpStr).gameObject,
                                                                      new List<string>{"Title_007_Rose04_In", "Title_007_Rose_Off"});
                        _twoYearRoseList.Add(tmpMobj04);
                        break;
                    case 28:
                    case 29:
                    case 30:
                    case 31:
                    case 32:
                        MenuGameObject tmpMobj05 = new MenuGameObject(_twoYearAllRoseAnm.transform.FindChild(tmpStr).gameObject,
                                                                      new List<string>{"Title_007_Rose05_In", "Title_007_Rose_Off"});
                        _twoYearRoseList.Add(tmpMobj05);
                        break;
                }
            }
            tmpStr = null;
            
            yield return 0;
            
            // Attaches tap handlers to the 32 face colliders. This has to happen after
            // _twoYearAllChrAnm has been created above.
            yield return StartCoroutine (TwoYearSphereColliderSetting ());
            
            // A tap on the logo sets _gotoSts to 0 only if nothing was tapped yet. Incrementing
            // _tapCount makes every later logo or face tap a no-op while it stays nonzero.
            iChuLogo.transform.FindChild("Ctrl_Logo/TitleLogo").gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate(){
                if (_tapCount == 0){
                    _gotoSts = 0;
                    _tapCount ++;
                }
            });
            
            // Set by func04Action when the BGM starts, and polled by the wait loop at the end to
            // trigger the info panel.
            bool infoDelay = false;
            // The TitleSoundFunc on Base01 is released before the actions are assigned and again
            // after the wait loop. Actions 01 and 02 play the sound-effect cues, action 04 starts
            // the BGM and flags the info panel, and actions 00 and 03 do nothing.
            TitleSoundFunc soundFunc = base01.GetComponent<TitleSoundFunc>(); soundFunc.release();
            soundFunc.func00Action = delegate(){
            };
            soundFunc.func01Action= delegate(){
                twoSe.play("1", true);
            };
            soundFunc.func02Action = delegate(){
                twoSe.play("2", true);
            };
            soundFunc.func03Action = delegate(){
            };
            soundFunc.func04Action = delegate(){
                bgm.play("1", true);
                infoDelay = true;
            };
            
            yield return 0;
            
            // The warning character and text are switched to "Off" at the same moment the new
            // screen begins its "In" animations.
            _titleWarningkuma.play("Off");
            _titleWarningTxt.play("Off");
            
            _twoYearAllChrAnm.play("In");
            _twoYearBase01Anm.play("In");
            _twoYearEffFlourAnm.play("In");
            _twoYearIchuLogoAnm.play("In");
            _twoYearMaskBgAnm.play("In");
            _twoYearMessageAnm.play("In");
            _twoYearTouchAnm.play("In");
            _twoYearZalrariaLogoPanelAnm.play("In");
            
            _twoYearStarAnm.play("In");
            
            for(int idx = 0;idx < _twoYearRoseList.Count;idx ++){
                _twoYearRoseList[idx].play("In");
            }
            
            // Restarts all eight particle systems stopped earlier, in step with the "In"
            // animations.
            if(_twoYearParticle != null)
            {
                for(int idx=0;idx<_twoYearParticle.Count;idx++)
                {
                    _twoYearParticle[idx].Play();
                }
            }
            
            // Each controller's anmProcess runs as its own coroutine once play has been called on
            // it. This method does not wait for any of them.
            StartCoroutine(_titleWarningkuma.anmProcess());
            StartCoroutine(_titleWarningTxt.anmProcess());
            
            StartCoroutine(_twoYearAllChrAnm.anmProcess());
            StartCoroutine(_twoYearBase01Anm.anmProcess());
            StartCoroutine(_twoYearEffFlourAnm.anmProcess());
            StartCoroutine(_twoYearIchuLogoAnm.anmProcess());
            StartCoroutine(_twoYearMaskBgAnm.anmProcess());
            StartCoroutine(_twoYearMessageAnm.anmProcess());
            StartCoroutine(_twoYearTouchAnm.anmProcess());
            StartCoroutine(_twoYearStarAnm.anmProcess());
            StartCoroutine(_twoYearZalrariaLogoPanelAnm.anmProcess());

            for(int idx = 0;idx < _twoYearRoseList.Count;idx ++){
                StartCoroutine (_twoYearRoseList[idx].anmProcess ());
            }
            
            // Polls once per frame. When infoDelay turns true, the info panel's "In" is started
            // once and the flag is cleared, and its completion callback raises anmCount to 1. If
            // func04Action is never invoked, this loop never ends.
            while(anmCount < 1)
            {
                if(infoDelay)
                {
                    _titleInfo.play("In", delegate() {
                        anmCount ++;
                    });
                    StartCoroutine(_titleInfo.anmProcess());
                    infoDelay = false;
                }
                yield return 0;
            }
            
            soundFunc.release();
            
            yield return 0;
        }
        /// <summary>
        /// Plays "Out" on the info panel and five controllers, then waits only for the info panel's
        /// callback. The other "Out" animations may still be running when this returns, and the
        /// roses, star, mask, message and flour effect are not played "Out" here.
        /// </summary>
        private IEnumerator TwoYearTitleEndProcess()
        {
            int anmCount = 0;
            
            _titleInfo.play("Out", delegate() {
                anmCount ++;
            });
            _twoYearAllChrAnm.play("Out");
            _twoYearBase01Anm.play("Out");
            _twoYearIchuLogoAnm.play("Out");
            _twoYearTouchAnm.play("Out");
            _twoYearZalrariaLogoPanelAnm.play("Out");
            
            StartCoroutine(_titleInfo.anmProcess());
            StartCoroutine(_twoYearAllChrAnm.anmProcess());
            StartCoroutine(_twoYearBase01Anm.anmProcess());
            StartCoroutine(_twoYearIchuLogoAnm.anmProcess());
            StartCoroutine(_twoYearTouchAnm.anmProcess());
            StartCoroutine(_twoYearZalrariaLogoPanelAnm.anmProcess());
            
            while(anmCount < 1)
            {
                yield return 0;
            }
            
            yield return 0;
        }
        /// <summary>
        /// Performs the same steps as TwoYearTitleEndProcess: five controllers plus the info panel
        /// go "Out", and only the info panel's completion is awaited.
        /// </summary>
        private IEnumerator TwoYearButtonEndProcess()
        {
            int anmCount = 0;
            
            _titleInfo.play("Out", delegate() {
                anmCount ++;
            });
            _twoYearAllChrAnm.play("Out");
            _twoYearBase01Anm.play("Out");
            _twoYearIchuLogoAnm.play("Out");
            _twoYearTouchAnm.play("Out");
            _twoYearZalrariaLogoPanelAnm.play("Out");
            
            StartCoroutine(_titleInfo.anmProcess());
            StartCoroutine(_twoYearAllChrAnm.anmProcess());
            StartCoroutine(_twoYearBase01Anm.anmProcess());
            StartCoroutine(_twoYearIchuLogoAnm.anmProcess());
            StartCoroutine(_twoYearTouchAnm.anmProcess());
            StartCoroutine(_twoYearZalrariaLogoPanelAnm.anmProcess());
            
            while(anmCount < 1)
            {
                yield return 0;
            }
            
            yield return 0;
        }
        private void TwoYearParticleSetting(ref GameObject data_, bool isLogo_ = false)
        {
        }

        /// <summary>
        /// Does nothing if the character controller or its object is missing. Otherwise it attaches
        /// a tap handler to each of the 32 face colliders, for example i = 5 gives
        /// "Ctrl_FaceCollider/05_Face".
        /// </summary>
        private IEnumerator TwoYearSphereColliderSetting()
        {
            if(_twoYearAllChrAnm != null && _twoYearAllChrAnm.gameObj != null)
            {
                for(int i = 1; i <= 32; i ++){
                    string tmpPath = string.Format("Ctrl_FaceCollider/{0:D2}_Face", i);
                    GameObject tmp = _twoYearAllChrAnm.gameObj.transform.FindChild(tmpPath).gameObject;
                    // The index is passed as the character id, so collider 05_Face maps to face
                    // Chr005_Face and cue "5".
                    TwoYearAddClickAction(ref tmp, i);
                }
            }

            yield return 0;
        }
        
        /// <summary>
        /// Registers a tap on one face collider. On the first tap of the screen, it stores the
        /// character id as the cue id, looks up the matching face object at tap time, sets _gotoSts
        /// to 3 and raises _tapCount.
        /// </summary>
        private void TwoYearAddClickAction(ref GameObject tmp_, int chrId_)
        {
            // Both strings are built per call, so each click delegate captures its own character's
            // values rather than the caller's shared loop variable. For chrId_ 12 they are "12"
            // and "Ctrl_Face/Chr012_Face".
            string tmp = chrId_.ToString();
            string tmpPath = string.Format("Ctrl_Face/Chr{0:D3}_Face", chrId_);
            
            tmp_.AddComponent<MenuButtonClickAction>().clickAction(delegate(){
                if (_tapCount == 0){
                    _twoYearCueId = tmp;
                    _twoYearFaceGameObject = _twoYearAllChrAnm.gameObj.transform.FindChild(tmpPath).gameObject;
                    _gotoSts = 3;
                    _tapCount ++;
                }
            });
        }
        
        /// <summary>
        /// Each of the delete helpers passes one folder name under _filePath to
        /// DataManager.fileDelete and then increments _waitCount. The counter therefore rises by
        /// one per deletion requested, whether or not the deletion has finished.
        /// </summary>
        private void ComCacheDataDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"ComCacheData"},
                                   null,
                                   true);
            _waitCount ++;
        }
        
        private void ListDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"list"},
                                   null,
                                   true);
            _waitCount ++;
        }
        
        private void SoundDeleteAsync()
        {
            // Here the folder name comes from ConstManager.kUnity4SoundDir rather than a literal.
            DataManager.fileDelete(_filePath, new List<string>{ConstManager.kUnity4SoundDir},
                                   null,
                                   true);
            _waitCount ++;
        }
        
        private void AdvDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"adv"},
                                   null,
                                   true);
            _waitCount ++;
        }

        private void IngameDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"ingame"},
                                   null,
                                   true);
            _waitCount ++;
        }

        private void StringDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"string"},
                                   null,
                                   true);
            _waitCount ++;
        }

        private void StringUpdateDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"stringUpdate"},
                                   null,
                                   true);
            _waitCount ++;
        }
        
        private void AssetbundleDeleteAsync()
        {
            DataManager.fileDelete(_filePath, new List<string>{"assetbundle"},
                                   null,
                                   true);
            _waitCount ++;
        }
        
        /// <summary>
        /// Opens the cache-clear window and waits, one frame at a time, until its close callback
        /// clears wait. Only then is delegate_ invoked, so a null delegate_ throws at that point,
        /// and a window that never calls back leaves this coroutine waiting indefinitely.
        /// </summary>
        private IEnumerator CacheDeleteProcess(System.Action delegate_)
        {
            bool wait = true;
            CacheCtlManager.openCacheClearWindow(delegate() {
                wait = false;
            });
            
            while(wait)
            {
                yield return 0;
            }
            
            delegate_();
            
            yield return 0;
        }
    }
}
