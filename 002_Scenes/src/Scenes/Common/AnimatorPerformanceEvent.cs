/*
 * Runs a stage's scripted effects from song data. init finds the audience, light, laser, spot,
 * bottom-light and dancer objects in the scene by numbered paths and wraps each in a controller;
 * unless useSimpleStage is set, it also wraps the particle effects and creates the monitors. Event
 * methods such as dance, audience, lightB or ptRain parse a slash-separated parameter, hand the
 * resulting id to one controller's add and file that controller under a step index in _controller.
 * play then runs the controllers of one step per call and moves to the next step, and initReadList
 * clears the controllers registered during init along with the step table for another pass. The
 * path properties must be assigned before init, and init must run before any event;
 * initJackAnimation switches in a second dancer set and JackBreak drops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Text;
using Scenes.InGame;

 

namespace Scenes.Common {

    /// <summary>
    /// ステージ演出イベント
    /// </summary>
    class AnimatorPerformanceEvent{

        #region パス等
            /// <summary>
            /// The path properties below are read only by init (and a few by animeationInit and
            /// particleDestory), so they must be assigned before those run; an unset one leaves
            /// every lookup built from it resting on an empty prefix. _sdName is the last path
            /// segment under each numbered dance group.
            /// </summary>
            private string _sdName = string.Empty;
            public string sdName {
                set { _sdName = value; }
            }

            /// <summary>
            /// Prefix for audience groups; init appends a two-digit number 01 to 07 and
            /// "/000Audience".
            /// </summary>
            private string _audiencePath = string.Empty;
            public string audiencePath {
                set { _audiencePath = value; }
            }
            
            private string _lightPath = string.Empty;
            public string lightPath {
                set { _lightPath = value; }
            }

            /// <summary>
            /// Prefix for laser groups; init appends "L" or "R" plus a two-digit number.
            /// </summary>
            private string _lazerPath = string.Empty;
            public string lazerPath {
                set { _lazerPath = value; }
            }

            private string _spotPath = string.Empty;
            public string spotPath {
                set { _spotPath = value; }
            }

            private string _botLightPath = string.Empty;
            public string botLightPath {
                set { _botLightPath = value; }
            }

            private string _dancePath = string.Empty;
            public string dancePath {
                set { _dancePath = value; }
            }

            /// <summary>
            /// Name passed straight to GameObject.Find at the end of init to locate the anchor
            /// handed to InGameCommon.reflexSetUIPanel.
            /// </summary>
            public string anchorCenter {
                get; set;
            }

            /// <summary>
            /// Name of the object whose UIPanel init gets at the end; the Find result is
            /// dereferenced with no check, so this object must exist in both stage modes.
            /// </summary>
            public string uiRootMonitor {
                get; set;
            }

            /// <summary>
            /// Root that particleDestory prefixes to each effect path before finding and destroying
            /// it.
            /// </summary>
            private string _effectPath = string.Empty;
            public string effectPath {
                set { _effectPath = value; }
            }

            /// <summary>
            /// Object whose child "Particle" becomes _gameParticle, the root under which init looks
            /// up every particle effect.
            /// </summary>
            private string _particleMainPath = string.Empty;
            public string particleMainPath {
                set { _particleMainPath = value; }
            }

            /// <summary>
            /// Names of pt methods whose effects particleDestory keeps; every other mapped pt
            /// effect is destroyed, so this list must be non-null before that call.
            /// </summary>
            public List<string> userParticleList {
                get; set;
            }

            private string _danceKey = string.Empty;
            public string danceKey {
                set { _danceKey = value; }
            }

            /// <summary>
            /// Parent of the instantiated monitors and of Monitor_BG01 and Monitor_BG02;
            /// animeationInit also prunes its children.
            /// </summary>
            private string _monitorPath = string.Empty;
            public string monitorPath {
                set { _monitorPath = value; }
            }

            public int kissInstance {
                get; set;
            }

            /// <summary>
            /// Prefix that init joins with the instance ID of each dance group to find a second
            /// object for that dancer.
            /// </summary>
            public string kissPath {
                get; set;
            }

            /// <summary>
            /// Root under which animeationInit, when asked to strip the stage, prunes "/Stage" and
            /// destroys "/Particle".
            /// </summary>
            public string cameraBgPath {
                get; set;
            }

            /// <summary>
            /// When true, init builds only the dancers, the BG02 hiding and the panel setup, and
            /// every event method except dance returns before touching any list.
            /// </summary>
            public bool useSimpleStage {
                get; set;
            }

            public string stagePath {
                get; set;
            }

            /// <summary>
            /// Handed to every dance controller that init creates, as its kiss field.
            /// </summary>
            public StageAnimationKiss kissController {
                get; set;
            }

            /// <summary>
            /// Monitor numbers 1 to 18 that init instantiates; init clears the list and sets it to
            /// null afterwards, so it has to be assigned again before any later init.
            /// </summary>
            public List<int> monitorUseList {
                get; set;
            }

        #endregion

        #region 変数

        /// <summary>
        /// Upper bounds of the numbered scene objects init probes; numbering starts at 01, and
        /// missing numbers are skipped rather than filled.
        /// </summary>
        int _audienceMax = 7;
        int _lightBottomMax = 6;
        int _lightLeftMax = 6;
        int _lightRightMax = 6;
        int _lazerLeftMax = 3;
        int _lazerRightMax = 3;
        int _spotMax = 6;
        int _botLightMax = 11;
        /// <summary>
        /// Dancer count chosen by _danceKey: "E" probes six groups and "O" five. The dance array is
        /// always sized by the E count.
        /// </summary>
        int _danceMaxE = 6;
        int _danceMaxO = 5;
        /// <summary>
        /// Besides the two numbered Kamifubuki02 children, this two-slot size is reused for every
        /// right/left effect pair, where slot 1 is the "R" object and slot 2 the "L" one.
        /// </summary>
        int _paperNum = 2;
        int _ptBalloonNum = 5;
        int _ptSmork3Num = 5;
        int _ptFireNum = 5;
        int _ptHanabiNum = 4;
        int _ptBubbleNum = 2;
        int _ptFire02Num = 5;
        int _ptFire03Num = 5;
        int _ptHanabi04Num = 2;
        int _ptKemuri03BNum = 5;
        int _ptKemuri03RNum = 5;
        int _ptKemuri03YNum = 5;

        /// <summary>
        /// Number of monitor slots; _monitorList always gets this many entries after init, whatever
        /// monitorUseList holds.
        /// </summary>
        int _monitorNum = 18;

        /// <summary>
        /// Outer index is the step index that event methods receive as idx_; inner list holds the
        /// controllers that play runs together at that step.
        /// </summary>
        private List<List<IStageController>> _controller;
        /// <summary>
        /// Next step play will run; initReadList resets it to zero.
        /// </summary>
        private int _playIdx;
        /// <summary>
        /// Copy of _controller.Count taken each time a controller is filed; play only runs a step
        /// whose index is below it.
        /// </summary>
        private int _controllerLimit;
        private List<StageAnimationAudience> _audienceList;
        /// <summary>
        /// Index 0 holds bottom lights, 1 left and 2 right, matching the keys lightB, lightL and
        /// lightR pass to light.
        /// </summary>
        private List<StageAnimationLight>[] _lightList;
        /// <summary>
        /// Index 0 holds left lasers and 1 right, matching lazerL and lazerR.
        /// </summary>
        private List<StageAnimationLazer>[] _lazerList;
        private List<StageAnimationSpotLight> _spotList;
        private List<StageAnimationBotLight> _botLightList;
        /// <summary>
        /// Positional by dancer number: slot n-1 holds dancer n, or null when that group was not
        /// found, unlike the compacted lists above.
        /// </summary>
        private StageAnimationDance[] _danceList;
        private GameObject _paperObj;
        private List<ParticleSystem> _paperParticle;
        /// <summary>
        /// Each particle array slot is null when its scene object was missing; particlePlay treats
        /// a null slot as a no-op.
        /// </summary>
        private StageAnimationParticleEffect[] _ptBalloonList;
        private StageAnimationParticleEffect[] _ptRain;
        private StageAnimationParticleEffect[] _ptSnow;
        private StageAnimationParticleEffect[] _ptPaperStorm;
        private StageAnimationParticleEffect[] _ptPaperBomList;
        private StageAnimationParticleEffect[] _ptSmork1;
        private StageAnimationParticleEffect[] _ptSmork2;
        private StageAnimationParticleEffect[] _ptSmork3;
        private StageAnimationParticleEffect[] _ptFire;
        private StageAnimationParticleEffect[] _ptLaser;
        private StageAnimationParticleEffect[] _ptHanabi;
        private StageAnimationParticleEffect[] _ptBomStar;
        private StageAnimationParticleEffect[] _ptBomBubble;
        private StageAnimationParticleEffect[] _ptBubble;
        private StageAnimationParticleEffect[] _ptDropStar;
        private StageAnimationParticleEffect[] _ptDropSnow;
        private StageAnimationParticleEffect[] _ptDropSakura;
        private StageAnimationParticleEffect[] _ptDropHeart;
        private StageAnimationParticleEffect[] _ptDropPaper02;
        private StageAnimationParticleEffect[] _ptFire02;
        private StageAnimationParticleEffect[] _ptFire03;
        private StageAnimationParticleEffect[] _ptHanabi04;
        private StageAnimationParticleEffect[] _ptKemuri03B;
        private StageAnimationParticleEffect[] _ptKemuri03R;
        private StageAnimationParticleEffect[] _ptKemuri03Y;
        private StageAnimationParticleEffect[] _ptRose;
        private StageAnimationParticleEffect[] _ptDropRose;
        private StageAnimationParticleEffect[] _ptKoumori01;
        private StageAnimationParticleEffect[] _ptKoumori02;
        private StageAnimationParticleEffect[] _ptSmork4;
        private StageAnimationParticleEffect[] _ptLaser2;
        private StageAnimationParticleEffect[] _ptPaperStorm3;
        private StageAnimationParticleEffect[] _ptPaperStorm4;
        private StageAnimationParticleEffect[] _ptHotaru;
        private StageAnimationParticleEffect[] _ptDropHane;
        private StageAnimationParticleEffect[] _ptHaneList;
        /// <summary>
        /// Holds one entry per monitor number 1 to 18, including numbers that were never
        /// instantiated.
        /// </summary>
        private List<StageAnimationMonitor> _monitorList;
        private StageAnimationBackground _background;
        private bool _animationInit;
        private IStageController[] _kissThrowCtrlList;
        private StageAnimationDance _kissClass;
        /// <summary>
        /// Zero-based dancer slot of the kiss throw in progress, or -1 when none is pending.
        /// </summary>
        private int _kissIndex = -1;
        private GameObject _gameParticle;
        /// <summary>
        /// When set, dance also feeds _danceJackList and kissThrow is ignored.
        /// </summary>
        private bool _isJack;
        private StageAnimationJack[] _danceJackList;
        private string _strId;
        private Vector3 _vec3 = new Vector3();
        /// <summary>
        /// Scratch builder shared by dance and share; each returns a fresh string through ToString,
        /// so later reuse does not alter ids already handed out.
        /// </summary>
        private StringBuilder _bulider;
        private IStageController _interface;
        private List<IStageController> _inOutEndList;
        /// <summary>
        /// Every controller init creates is listed here so initReadList can clear them all between
        /// passes.
        /// </summary>
        private List<IStageController> _initList;
        /// <summary>
        /// Particle systems that at least one event has used, each stored once; readParticleFirst
        /// toggles them.
        /// </summary>
        private List<ParticleSystem> _readParticle;
        /// <summary>
        /// Shared by every instantiated monitor; init registers each monitor object with it, and
        /// monitringDisplay drives its update.
        /// </summary>
        private StageControllerMonitor _scl;
        #endregion


    #region クラスdance
        //クラスの読み込み初期化

        public void init() {
            // init
            _bulider = new StringBuilder(255);

            // Each call replaces all lists and the step table, so any steps recorded before it are
            // lost.
            _controller = new List<List<IStageController>>();

            _inOutEndList = new List<IStageController>(20);

            _playIdx = 0;
            _controllerLimit = 0;

            _kissClass = null;

            //一ループ終わるたびに初期化するために配列に格納
            _initList = new List<IStageController>();

            _readParticle = new List<ParticleSystem>();

            // Created before the monitor loop, so every monitor built below gets this same
            // instance.
            _scl = new StageControllerMonitor();

            if(!useSimpleStage) {
                _audienceList = new List<StageAnimationAudience>();
                // Missing groups are skipped, so list indexes are compacted: if audience 02 does
                // not exist, event index 2 lands on audience 03.
                for(int a = 1; a <= _audienceMax; a++) {
                    string path = _audiencePath + a.ToString("00") + "/000Audience";
                   
                    if(GameObject.Find(path) == null) {
                        continue;
                    } 

                    StageAnimationAudience obj = new StageAnimationAudience();
                    // Once the group root exists, all three child paths must exist too, because
                    // each Find result is dereferenced with no check.
                    obj.motion  = GameObject.Find(path + "/Ctrl_Motion").GetComponent<Animator>();
                    obj.color   = GameObject.Find(path + "/Ctrl_Motion/Ctrl_Color").GetComponent<Animator>();
                    obj.tex     = GameObject.Find(path + "/Ctrl_Motion/Ctrl_Color/Audience").GetComponent<Animator>();

                    _audienceList.Add(obj);
                    _initList.Add(obj);
                }

                // With these suffixes the colour animator sits at
                // "/Ctrl_Rotate/Ctrl_Scale/Ctrl_Disp/Light00", the texture animator one level up
                // and the motion animator at the rotate node.
                String flgRot = "/Ctrl_Rotate";
                String flgScl = flgRot + "/Ctrl_Scale/Ctrl_Disp";
                String flgCol = flgScl + "/Light00";

                _lightList = new List<StageAnimationLight>[3];
                // Placement goes through idxLgt rather than the order of enumeration, so bottom
                // lights always land at index 0, left at 1 and right at 2.
                var dicLgt = new Dictionary<string, int>()      { { "B", _lightBottomMax },     {"L", _lightLeftMax },  {"R", _lightRightMax }  };
                var idxLgt = new Dictionary<string, int>()      { { "B", 0 },                   {"L", 1 },              {"R", 2 }               };
                foreach(var item in dicLgt) {
                    List<StageAnimationLight> objList = new List<StageAnimationLight>();
                    for(int a = 1; a <= item.Value; a++) {
                        // For example key "L" with a = 3 probes _lightPath + "L03/000FixLight".
                        String strPath = _lightPath + item.Key + a.ToString("00") + "/000FixLight";
                        if(GameObject.Find(strPath) == null) {
                            continue;
                        }

                        StageAnimationLight obj = new StageAnimationLight();
                        obj.motion = GameObject.Find(strPath + flgRot).GetComponent<Animator>();
                        obj.color = GameObject.Find(strPath + flgCol).GetComponent<Animator>();
                        obj.tex = GameObject.Find(strPath + flgScl).GetComponent<Animator>();
                        // The hide helper wraps the numbered group itself, one level above the
                        // 000FixLight node.
                        obj.hide = new ObjectHide(GameObject.Find(_lightPath + item.Key + a.ToString("00")), ObjectHide.HideType.kLayer , true);

                        objList.Add(obj);
                        _initList.Add(obj);
                    }
                    _lightList[idxLgt[item.Key]] = objList;
                }

                _lazerList = new List<StageAnimationLazer>[2];
                // Same scheme as the lights, with two sides; "L03" and "R03" are the highest
                // numbers probed.
                var dicLsr = new Dictionary<string, int>()      { { "L", _lazerLeftMax },  { "R", _lazerRightMax }  };
                var idxLsr = new Dictionary<string, int>()      { { "L", 0 },              { "R", 1 }               };
                foreach(var item in dicLsr) {
                    List<StageAnimationLazer> objList = new List<StageAnimationLazer>();
                    for(int a = 1; a <= item.Value; a++) {
                        String strPath = _lazerPath + item.Key + a.ToString("00") + "/000Lazer";
                        if(GameObject.Find(strPath) == null) {
                            continue;
                        }

                        StageAnimationLazer obj = new StageAnimationLazer();
                        obj.motion = GameObject.Find(strPath + flgRot).GetComponent<Animator>();
                        obj.color = GameObject.Find(strPath + flgCol).GetComponent<Animator>();
                        obj.tex = GameObject.Find(strPath + flgScl).GetComponent<Animator>();
                        obj.hide = new ObjectHide(GameObject.Find(_lazerPath + item.Key + a.ToString("00")), ObjectHide.HideType.kLayer, true);

                        objList.Add(obj);
                        _initList.Add(obj);
                    }
                    _lazerList[idxLsr[item.Key]] = objList;
                }

                _spotList = new List<StageAnimationSpotLight>();
                for(int a = 1; a <= _spotMax; a++) {
                    // Spot lights use no side letter: a = 4 probes _spotPath + "04/000SpotLight".
                    String strPath = _spotPath + a.ToString("00") + "/000SpotLight";
                    if(GameObject.Find(strPath) == null) {
                        continue;
                    }

                    StageAnimationSpotLight obj = new StageAnimationSpotLight();
                    obj.motion = GameObject.Find(strPath + flgRot).GetComponent<Animator>();
                    obj.color = GameObject.Find(strPath + flgCol).GetComponent<Animator>();
                    obj.tex = GameObject.Find(strPath + flgScl).GetComponent<Animator>();
                    obj.hide = new ObjectHide(GameObject.Find(_spotPath + a.ToString("00")), ObjectHide.HideType.kLayer, true);

                    _spotList.Add(obj);
                    _initList.Add(obj);
                }

                _botLightList = new List<StageAnimationBotLight>();
                for (int a = 1; a <= _botLightMax; a++)
                {
                    // Bottom lights are probed up to number 11 and have no rotate node; their
                    // texture and colour animators sit at Ctrl_Disp and Ctrl_Disp/Light00.
                    string strPath = _botLightPath + Util.padInt2Str(a, 2) + "/000BotLight01";
                    if (GameObject.Find(strPath) == null)
                    {
                        continue;
                    }
                    StageAnimationBotLight obj = new StageAnimationBotLight();
                    obj.tex = GameObject.Find(strPath + "/Ctrl_Disp").GetComponent<Animator>();
                    obj.color = GameObject.Find(strPath + "/Ctrl_Disp/Light00").GetComponent<Animator>();
                    obj.hide = new ObjectHide(GameObject.Find(_botLightPath + Util.padInt2Str(a, 2)), ObjectHide.HideType.kLayer, true);

                    _botLightList.Add(obj);
                    _initList.Add(obj);
                }
            }
            // Both arrays take the E size, so with key "O" the sixth slot stays null. Slots of
            // _kissThrowCtrlList are not filled in this method.
            _danceList = new StageAnimationDance[_danceMaxE];
            _kissThrowCtrlList = new StageAnimationDance[_danceMaxE];
            var chkCnt = 0;
            // Any key other than "E" or "O" leaves chkCnt at 0, so no dancer is found and every
            // slot stays null.
            switch(_danceKey){
                case "E":
                    chkCnt = _danceMaxE;
                break;
                case "O":
                    chkCnt = _danceMaxO;
                break;
            }
            for(int a = 1; a <= chkCnt; a++) {
                String strNum = Util.padInt2Str(a, 2);
                String path = _dancePath + strNum + "/" + this._sdName;
                var dance = new StageAnimationDance();
                // The group is skipped when Ctrl_Move is absent; when it is present, Ctrl_Action
                // beneath it must exist too.
                GameObject obj = GameObject.Find(path + "/Ctrl_Move");
                if(obj == null) {
                    continue;
                }

                dance.move = obj.GetComponent<Animator>();
                dance.action = GameObject.Find(path + "/Ctrl_Move/Ctrl_Action").GetComponent<Animator>();
                dance.kiss = kissController;

                // Stored at the dancer's own slot, so event number n always reaches dancer n even
                // when lower numbers are missing.
                _danceList[a - 1] = dance;
                _initList.Add(dance);

                #region  KissThrowController
                    // Records the numbered group and its local position as the main kiss target of
                    // this dancer.
                    var mainPath = _dancePath + strNum;
                    GameObject objMainGrp           = GameObject.Find(mainPath);
                    StageControlloerDanceInheritance.kissStruct mainObjGrp = new StageControlloerDanceInheritance.kissStruct();
                    mainObjGrp.obj                  = objMainGrp;
                    mainObjGrp.vec3                 = objMainGrp.transform.localPosition;
                    dance.kissMain               = mainObjGrp;

                    StageControlloerDanceInheritance.kissStruct subObjGrp = new StageControlloerDanceInheritance.kissStruct();
                    // The second object is named by kissPath followed by the main group's instance
                    // ID; it must exist, since its transform is read at once.
                    subObjGrp.obj                  = GameObject.Find(kissPath + objMainGrp.GetInstanceID());
                    subObjGrp.vec3                 = subObjGrp.obj.transform.localPosition;
                    dance.kissSub                = subObjGrp;

                    dance.idx = a-1;
                #endregion
            }

            if(!useSimpleStage) {
                #region Particle

                    // Every effect lookup below is made relative to this child, so
                    // _particleMainPath must resolve when the stage is not simple.
                    _gameParticle = Util.getChild(GameObject.Find(_particleMainPath), "Particle");
            
                    String pt = "Link_Ef_fusen/InGame_Ef_Fusen/PT_fusen";

                    // PT_fusen01 to PT_fusen05 fill slots 0 to 4; ptBalloonRed later passes key 1
                    // and so plays PT_fusen01.
                    _ptBalloonList = new StageAnimationParticleEffect[_ptBalloonNum];
                    for(int a = 1; a <= _ptBalloonNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, pt + Util.padInt2Str(a, 2)), a, ref _ptBalloonList);
                    }

                    String strLink = "Link_Ef_Rain/InGame_Ef_Rain/PT_Rain";

                    // The array reference starts null, and SingleParticleSet allocates a one-slot
                    // array for it.
                    SingleParticleSet(strLink, ref _ptRain);

                    String strSnow = "Link_Ef_Snow/InGame_Ef_Snow/InGame_Ef_SnowPT";

                    SingleParticleSet(strSnow, ref _ptSnow);

                    String strPaper = "Link_Ef_Kamifubuki01/InGame_Ef_Kamifubuki01/InGame_Ef_kamifubuki01";

                    SingleParticleSet(strPaper, ref _ptPaperStorm);

                    String strPaperBom = "Link_Ef_Kamifubuki02/InGame_Ef_Kamifubuki02";

                    _ptPaperBomList = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        // a = 1 looks up PT_KamifubukiR and a = 2 PT_KamifubukiL, which is why
                        // ptPaperBomR uses key 1 and ptPaperBomL key 2.
                        ParticleSet(Util.getChild(_gameParticle, strPaperBom + "/PT_Kamifubuki" + (a != 1 ? "L" : "R")), a, ref _ptPaperBomList);
                    }

                    String strSmork1 = "Link_Ef_Kemuri01/InGame_Ef_Kemuri01/PT_Smork";

                    SingleParticleSet(strSmork1, ref _ptSmork1);

                    String strSmork2 = "Link_Ef_Kemuri02/InGame_Ef_Kemuri02";

                    _ptSmork2 = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strSmork2 + "/PT_Kemuri" + (a != 1 ? "L" : "R")), a, ref _ptSmork2);
                    }

                    String strSmork3 = "Link_Ef_Kemuri03_";

                    _ptSmork3 = new StageAnimationParticleEffect[_ptSmork3Num];
                    for(int a = 1; a <= _ptSmork3Num; a++) {
                        // Each of the five numbered smoke groups holds its own PT_KemuriR child;
                        // slot 3 is Link_Ef_Kemuri03_03, reached by ptSmorkCenter.
                        ParticleSet(Util.getChild(_gameParticle, strSmork3 + Util.padInt2Str(a, 2) + "/InGame_Ef_kemuri03/PT_KemuriR"), a, ref _ptSmork3);
                    }

                    String strFire = "Link_Ef_Fire01_";

                    _ptFire = new StageAnimationParticleEffect[_ptFireNum];
                    for(int a = 1; a <= _ptFireNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strFire + Util.padInt2Str(a, 2) + "/InGame_Ef_Fire01/PT_Fire01"), a, ref _ptFire);
                    }

                    String strLaser = "Link_Laser01/InGame_Laser01";

                    _ptLaser = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strLaser + "/PT_Laser" + (a != 1 ? "L" : "R")), a, ref _ptLaser);
                    }

                    String strHanabi = "Link_Ef_Hanabi_01/InGame_Ef_Hanabi/PT_Hanabi";

                    _ptHanabi = new StageAnimationParticleEffect[_ptHanabiNum];
                    for(int a = 1; a <= _ptHanabiNum; a++) {
                        // Slots follow the PT_Hanabi number, and the public methods map sides onto
                        // them out of order, for example ptHanabiRightIn uses slot 1.
                        ParticleSet(Util.getChild(_gameParticle, strHanabi + Util.padInt2Str(a, 2)), a, ref _ptHanabi);
                    }

                    String strStar = "Link_Ef_Bom01_StarLR/InGame_Ef_Bom01_StarLR";

                    _ptBomStar = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strStar + "/PT_Star" + (a != 1 ? "L" : "R")), a, ref _ptBomStar);
                    }

                    String strBubble = "Link_Ef_Bom02_BubbleLR/InGame_Ef_Bom02_BubbleLR";

                    _ptBomBubble = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strBubble + "/PT_Bubble" + (a != 1 ? "L" : "R")), a, ref _ptBomBubble);
                    }

                    String strBubbleUpDown = "Link_Ef_Bubble";

                    _ptBubble = new StageAnimationParticleEffect[_ptBubbleNum];
                    for(int a = 1; a <= _ptBubbleNum; a++) {
                        String strNum = Util.padInt2Str(a, 2);
                        // The number appears twice in the path: a = 2 gives
                        // "Link_Ef_Bubble02/InGame_Ef_Bubble02/InGame_Bubble".
                        ParticleSet(Util.getChild(_gameParticle, strBubbleUpDown + strNum + "/InGame_Ef_Bubble" + strNum + "/InGame_Bubble"), a, ref _ptBubble);
                    }

                    String strDropStar = "Link_Ef_DropStar/InGame_Ef_DropStar/InGame_Drop_Star";

                    SingleParticleSet(strDropStar, ref _ptDropStar);

                    String strDropSnow = "Link_Ef_DropSnow/InGame_Ef_DropSnow/InGame_Drop_Snow";

                    SingleParticleSet(strDropSnow, ref _ptDropSnow);

                    String strDropSakura = "Link_Ef_DropSakura/InGame_Ef_DropSakura/InGame_Drop_Sakura";

                    SingleParticleSet(strDropSakura, ref _ptDropSakura);

                    String strDropHeart = "Link_Ef_DropHeart/InGame_Ef_DropHeart/InGame_DropHeart";

                    SingleParticleSet(strDropHeart, ref _ptDropHeart);

                    String strDropPaper02 = "Link_Ef_DropPaper02/InGame_Ef_DropPaper02/InGame_Ef_Paper02";

                    SingleParticleSet(strDropPaper02, ref _ptDropPaper02);

                    String strFire02 = "Link_Ef_Fire02_";

                    _ptFire02 = new StageAnimationParticleEffect[_ptFire02Num];
                    for(int a = 1; a <= _ptFire02Num; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strFire02 + Util.padInt2Str(a, 2) + "/InGame_Ef_Fire02/PT_Fire02"), a, ref _ptFire02);
                    }

                    String strFire03 = "Link_Ef_Fire03_";

                    _ptFire03 = new StageAnimationParticleEffect[_ptFire03Num];
                    for(int a = 1; a <= _ptFire03Num; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strFire03 + Util.padInt2Str(a, 2) + "/InGame_Ef_Fire03/PT_Fire03"), a, ref _ptFire03);
                    }

                    String strHanabi04 = "Link_Ef_Hanabi04_";

                    _ptHanabi04 = new StageAnimationParticleEffect[_ptHanabi04Num];
                    for(int a = 1; a <= _ptHanabi04Num; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strHanabi04 + Util.padInt2Str(a, 2) + "/InGame_Ef_Hanabi04/PT_Fire03"), a, ref _ptHanabi04);
                    }

                    String strKemuri03B = "Link_Ef_kemuri03B_";

                    _ptKemuri03B = new StageAnimationParticleEffect[_ptKemuri03BNum];
                    for(int a = 1; a <= _ptKemuri03BNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strKemuri03B + Util.padInt2Str(a, 2) + "/InGame_Ef_kemuri03B/PT_KemuriB"), a, ref _ptKemuri03B);
                    }

                    String strKemuri03R = "Link_Ef_kemuri03R_";

                    _ptKemuri03R = new StageAnimationParticleEffect[_ptKemuri03RNum];
                    for(int a = 1; a <= _ptKemuri03RNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strKemuri03R + Util.padInt2Str(a, 2) + "/InGame_Ef_kemuri03R/PT_KemuriR"), a, ref _ptKemuri03R);
                    }

                    String strKemuri03Y = "Link_Ef_kemuri03Y_";

                    _ptKemuri03Y = new StageAnimationParticleEffect[_ptKemuri03YNum];
                    for(int a = 1; a <= _ptKemuri03YNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strKemuri03Y + Util.padInt2Str(a, 2) + "/InGame_Ef_kemuri03Y/PT_KemuriY"), a, ref _ptKemuri03Y);
                    }

                    String strRose = "Link_Ef_BomRose/InGame_Ef_BomRose";

                    _ptRose = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strRose + "/PT_Rose" + (a != 1 ? "L" : "R")), a, ref _ptRose);
                    }

                    String strDropRose = "Link_Ef_DropRose/InGame_Ef_DropRose/InGame_Drop_Rose";

                    SingleParticleSet(strDropRose, ref _ptDropRose);

                    String strKoumori01 = "Link_Ef_koumori01/InGame_Ef_koumori01";

                    _ptKoumori01 = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strKoumori01 + "/PT_koumori" + (a != 1 ? "L" : "R")), a, ref _ptKoumori01);
                    }

                    String strKoumori02 = "Link_Ef_koumori02/InGame_Ef_koumori02/PT_koumori02";

                    SingleParticleSet(strKoumori02, ref _ptKoumori02);

                    String strSmork4 = "Link_Ef_Kemuri04/InGame_Ef_Kemuri04/PT_Smork_BL";

                    SingleParticleSet(strSmork4, ref _ptSmork4);

                    String strLaser2 = "Link_Laser02/InGame_Laser02";

                    _ptLaser2 = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strLaser2 + "/PT_Laser" + (a != 1 ? "L" : "R")), a, ref _ptLaser2);
                    }

                    String strPaper03 = "Link_Ef_Kamifubuki03/InGame_Ef_Kamifubuki03/InGame_Ef_kamifubuki03";

                    SingleParticleSet(strPaper03, ref _ptPaperStorm3);

                    String strPaper04 = "Link_Ef_Kamifubuki04/InGame_Ef_Kamifubuki04";

                    _ptPaperStorm4 = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strPaper04 + "/PT_Kamifubuki04" + (a != 1 ? "L" : "R")), a, ref _ptPaperStorm4);
                    }

                    String strHotaru = "Link_Ef_Hotaru/InGame_Ef_Hotaru";

                    _ptHotaru = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        // The two slots come from numbered children InGame_Ef_HotaruPT01 and 02
                        // rather than an L/R pair; ptHotaru plays both.
                        ParticleSet(Util.getChild(_gameParticle, strHotaru + "/InGame_Ef_HotaruPT" + Util.padInt2Str(a, 2)), a, ref _ptHotaru);
                    }

                    String strHane = "Link_Ef_Bom01_HaneLR/InGame_Ef_Bom01_HaneLR";

                    _ptHaneList = new StageAnimationParticleEffect[_paperNum];
                    for(int a = 1; a <= _paperNum; a++) {
                        ParticleSet(Util.getChild(_gameParticle, strHane + "/PT_Hane" + (a != 1 ? "L" : "R")), a, ref _ptHaneList);
                    }

                    String strDropHane = "Link_Ef_DropHane/InGame_Ef_DropHane/InGame_Drop_Hane";

                    SingleParticleSet(strDropHane, ref _ptDropHane);

                #endregion
            
                #region Monitor

                    // concatPath appends to this builder without clearing it, so within one
                    // monitor each lookup is nested under the paths of the earlier ones; it is
                    // emptied after each monitor.
                    StringBuilder sb = new StringBuilder();

                    _monitorList = new List<StageAnimationMonitor>();

                    String strMonitorColorPath  = "Ctrl_Color";
                    String strMonotorMotionPath = "Ctrl_Motion";
                    String strMonotorRotatePath = "Ctrl_Rotate";
                    String strMonotorScalePath  = "Ctrl_Scale";

                    // Parent for every instantiated monitor; the same path also holds the two
                    // background objects used after the loop.
                    GameObject parentParent = GameObject.Find(_monitorPath);
                    for(int a = 1; a <= _monitorNum; a++) {
                        StageAnimationMonitor obj = new StageAnimationMonitor();
                        // Numbers absent from monitorUseList still get an empty entry, with no
                        // animators, added below.
                        if(this.monitorUseList.Contains(a)){
                            String num = Util.padInt2Str(a, 2);
                            String strName = "Monitor_Act" + num;

                            // The prefab Monitor_ActNN is loaded from Resources and added under
                            // the monitor parent, then renamed so that animeationInit can later
                            // find it by "Act".
                            GameObject parent = NGUITools.AddChild(parentParent, Resources.Load<GameObject>("Data/UI/InGame/Monitor/" + strName));
                            parent.name = strName;

                            obj.tex = parent.GetComponent<Animator>();

                            Animator motion = null;
                            Animator rotate = null;
                            Animator scale = null;
                            Animator color = null;

                            // Because the builder carries over, case 1 looks up "Ctrl_Motion" and
                            // then "Ctrl_Motion/Ctrl_Color", and case 3 ends with
                            // "Ctrl_Motion/Ctrl_Rotate/Ctrl_Color".
                            switch (a) {
                                case 1:
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                
                                    break;
                                case 2:
                                    rotate  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorRotatePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    break;
                                case 3:
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    rotate  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorRotatePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    break;
                                case 4:
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    // In case 4 the scale lookup becomes
                                    // "Ctrl_Motion/Ctrl_Rotate/Ctrl_Scale", and the colour lookup
                                    // that follows is nested under that.
                                    scale   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorRotatePath, strMonotorScalePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    break;
                                case 5:
                                    scale   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath, strMonotorScalePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    break;
                                case 6:
                                case 16:
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    break;
                                case 7:
                                    scale   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorScalePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    break;
                                case 8:
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    break;
                                case 9:
                                case 10:
                                case 12:
                                case 14:
                                case 15:
                                case 17:
                                    // For these numbers the order of lookups fixes the nesting:
                                    // scale is "Ctrl_Scale", rotate "Ctrl_Scale/Ctrl_Rotate",
                                    // colour adds Ctrl_Color, and motion sits at the deepest
                                    // level.
                                    scale   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorScalePath)); 
                                    rotate  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorRotatePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    break;
                                case 11:
                                    rotate  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorRotatePath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath));
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    break;
                                case 13:
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorMotionPath)); 
                                    color   = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorRotatePath, strMonotorScalePath, strMonitorColorPath));
                                    break;
                                case 18:
                                    // Here rotate resolves to "Ctrl_Scale/Ctrl_Rotate" and motion
                                    // to "Ctrl_Scale/Ctrl_Rotate/Ctrl_Color/Ctrl_Motion".
                                    rotate  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonotorScalePath, strMonotorRotatePath)); 
                                    motion  = Util.getChildComp<Animator>(parent, concatPath(ref sb, strMonitorColorPath, strMonotorMotionPath)); 
                                    break;
                                default:
                                    continue;
                            }

                            // Animators a case did not set stay null, for example scale and rotate
                            // for monitor 8.
                            obj.motion  = motion;
                            obj.color   = color;
                            obj.scale   = scale;
                            obj.rotate  = rotate;

                            obj.scl     = this._scl;
                            this._scl.add(parent);

                            _initList.Add(obj);
                        }
                        // Adding every number keeps positions aligned, so the monitor event
                        // "5/..." reaches _monitorList[4], which belongs to monitor 05.
                        _monitorList.Add(obj);
                        sb.Remove(0, sb.Length);
                    }

                    // The list is dropped here, so a second init without assigning it again would
                    // call Contains on null.
                    this.monitorUseList.Clear();
                    this.monitorUseList = null;

                    sb.Remove(0, sb.Length);

                    String pathBG01     = _monitorPath + "/Monitor_BG01";
                    GameObject objBG01  = GameObject.Find(pathBG01);
                    if(objBG01 != null) {
                        _background = new StageAnimationBackground();
                        _background.tex     = objBG01.GetComponent<Animator>();
                        // The builder was just emptied, so the colour path is _monitorPath +
                        // "/Monitor_BG01/Ctrl_Color".
                        _background.color   = GameObject.Find(concatPath(ref sb, pathBG01, strMonitorColorPath)).GetComponent<Animator>();
                        _initList.Add(_background);
                    }
                    
                #endregion
                // The container is switched on only after each effect object inside it has been
                // deactivated, so nothing shows until an effect is played or warmed up.
                _gameParticle.SetActive(true);
            }
            
            // アニメーションBGの文字は、SD側でやるので残します。
            String pathBG02     = _monitorPath + "/Monitor_BG02";
            // Runs in both stage modes; a missing BG02 is ignored.
            GameObject objBG02  = GameObject.Find(pathBG02);
            if(objBG02 != null) {
                objBG02.SetActive(false);
            }

            #region MonitorRecover

                GameObject anchor   = GameObject.Find(this.anchorCenter);
                UIPanel uiPanel     = GameObject.Find(this.uiRootMonitor).GetComponent<UIPanel>();
                // The panel's activeReflx flag is set before the anchor and panel are handed to
                // InGameCommon.reflexSetUIPanel.
                uiPanel.activeReflx = true;
                InGameCommon.reflexSetUIPanel(anchor, uiPanel);

            #endregion
            // Any jack dancer set from an earlier pass is no longer consulted after this.
            _isJack = false;
        }
		
        /// <summary>
        /// Runs at most once per instance. The flag is set before the simple-stage return, so on a
        /// simple stage later calls also return at once.
        /// </summary>
        public void animeationInit(bool off_) {
            if(_animationInit) {
                return;
            }
            _animationInit = true;
            if(useSimpleStage) {
                return;
            }

            // Audience sub-setup runs whatever off_ is.
            for(int a = 0; a < _audienceList.Count; a++) {
                _audienceList[a].subInit();
            }
            
            if(off_) {
                GameObject stageBg  = GameObject.Find(cameraBgPath + "/Stage");
                foreach(Transform child in stageBg.transform) {
                    // Only direct children of Stage are checked, with a case-sensitive substring
                    // test: a name containing "Aud" or "Bg" anywhere is kept and every other child
                    // is destroyed.
                    if(child.gameObject.name.IndexOf("Aud") < 0 && child.gameObject.name.IndexOf("Bg") < 0) {
                        GameObject.Destroy(child.gameObject);
                    }
                }
                // The whole Particle object under the camera background is removed in this mode.
                GameObject.Destroy(GameObject.Find(cameraBgPath + "/Particle"));

                #region MonitorClear

                    GameObject monitor = GameObject.Find(_monitorPath);
                    foreach(Transform child in monitor.transform) {
                        // Children whose names contain "Act" are the monitors init instantiated;
                        // these are removed together with BG02.
                        if(child.gameObject.name.IndexOf("BG02") >= 0 || child.gameObject.name.IndexOf("Act") >= 0) {
                            GameObject.Destroy(child.gameObject);
                        }
                    }

                #endregion
            }
        }
		
		
	#endregion

	#region クラスapply
		//楽曲データを解析し、各クラスに当てはめる
        //strNameは「判定場所";"デフォルト名";"キー";"時間;"アニメーションデータ";"パーティクルデータ" さらに"アニメーションデータ以下が続く"
        public void dance(string name_, int idx_) {
            // The step slot is reserved before the enable check, so disabled animation still
            // advances the step table.
            SetControllerIndex(idx_);
            if(!InGame.InGame.isSDAnimationEnabled()) {
                return;
            }
            var idx = 0;
            _strId = String.Empty;

            // Dance ids have four parts, for example "2/a/b/c" targets dancer 2 with id "a/b/c";
            // any other part count or a non-numeric first part is ignored.
            String[] num = name_.Split('/');
            if(num.Length != 4) {
                return;
            }
            
            if(!Int32.TryParse(num[0], out idx)) {
                return;
            }

            // Event numbers are one-based while _danceList is zero-based.
            --idx;
            _bulider.Length = 0;
            _strId = _bulider.Append(num[1]).Append("/").Append(num[2]).Append("/").Append(num[3]).ToString();

            if(_danceList[idx] != null) {
                _danceList[idx].add(_strId);
                SetController(idx_, _danceList[idx]);
            }

            // While jack mode is on, the same id also goes to the jack dancer at the same slot,
            // and both controllers play at this step.
            if(_isJack) {     
                if(_danceJackList[idx] != null) {
                    _danceJackList[idx].add(_strId);
                    SetController(idx_, _danceJackList[idx]);
                }
            }
        }

        public void audience(string name_, int idx_) {
            if(useSimpleStage) {
                return;
            }
            
            SetControllerIndex(idx_);
            var idx = 0;
            _strId = String.Empty;

            // share returns true on a malformed parameter, in which case nothing is filed for this
            // step.
            if(share(name_, out idx, out _strId)) {
                return;
            }
            
            // Only the upper bound is checked, against the compacted list, so the number counts
            // found objects rather than scene numbers.
            if(idx >= _audienceList.Count) {
                return;
            }

            _audienceList[idx].add(_strId);
            SetController(idx_, _audienceList[idx]);
        }
        /// <summary>
        /// The three wrappers select the side list by the same 0, 1, 2 order init used when filling
        /// _lightList.
        /// </summary>
        public void lightB(string name_, int idx_) {
            light(name_, 0, idx_);
        }

        public void lightL(string name_, int idx_) {
            light(name_, 1, idx_);
        }

        public void lightR(string name_, int idx_) {
            light(name_, 2, idx_);
        }

        /// <summary>
        /// Same flow as audience: parse "N/a/b", then file the Nth found light on the chosen side
        /// with id "a/b".
        /// </summary>
        private void light(string name_, int key_, int idx_) {
            if(this.useSimpleStage) {
                return;
            }
            SetControllerIndex(idx_);
            var idx = 0;
            _strId = String.Empty;

            if(share(name_, out idx, out _strId)) {
                return;
            }

            if(idx >= _lightList[key_].Count) {
                return;
            }

            _lightList[key_][idx].add(_strId);
            SetController(idx_, _lightList[key_][idx]);
        }

        public void lazerL(string name_, int idx_) {
            lazer(name_, 0, idx_);
        }

        public void lazerR(string name_, int idx_) {
            lazer(name_, 1, idx_);
        }

        /// <summary>
        /// Mirrors light, with sides 0 for left and 1 for right.
        /// </summary>
        private void lazer(string name_, int key_, int idx_) {
            if(this.useSimpleStage) {
                return;
            }
            SetControllerIndex(idx_);
            var idx = 0;
            _strId = String.Empty;

            if(share(name_, out idx, out _strId)) {
                return;
            }
            
            if(idx >= _lazerList[key_].Count) {
                return;
            }

            _lazerList[key_][idx].add(_strId);
            SetController(idx_, _lazerList[key_][idx]);
        }

        public void spot(string name_, int idx_) {
            if(this.useSimpleStage) {
                return;
            }
            SetControllerIndex(idx_);
            var idx = 0;
            _strId = String.Empty;

            if(share(name_, out idx, out _strId)) {
                return;
            }

            if(idx >= _spotList.Count) {
                return;
            }

            _spotList[idx].add(_strId);
            SetController(idx_, _spotList[idx]);
        }

        /// <summary>
        /// Bottom lights follow the same "N/a/b" format as spots and lights.
        /// </summary>
        public void botLight(string name_, int idx_)
        {
            if (this.useSimpleStage)
            {
                return;
            }

            SetControllerIndex(idx_);
            var idx = 0;
            _strId = String.Empty;

            if (share(name_, out idx, out _strId))
            {
                return;
            }

            if (idx >= _botLightList.Count)
            {
                return;
            }

            _botLightList[idx].add(_strId);
            SetController(idx_, _botLightList[idx]);
        }
        
        public void monitor(string name_, int idx_) {
            if(this.useSimpleStage) {
                return;
            }

            SetControllerIndex(idx_);
            var idx = 0;
            _strId = String.Empty;

            if(share(name_, out idx, out _strId)) {
                return;
            }
            
            // _monitorList always holds 18 entries after init, so numbers 1 to 18 pass this check
            // even for monitors that were never created.
            if(idx >= _monitorList.Count) {
                return;
            }

            _monitorList[idx].add(_strId);
            SetController(idx_, _monitorList[idx]);
        }

        /// <summary>
        /// Each wrapper names an array and a one-based slot; name_ must be "0" or "1" and is passed
        /// on as the id unchanged.
        /// </summary>
        public void ptBalloonRed(string name_, int idx_) {particlePlay(_ptBalloonList, 1, name_, idx_);}
        public void ptBalloonGreen(string name_, int idx_) {particlePlay(_ptBalloonList, 2, name_, idx_);}
        public void ptBalloonYellow(string name_, int idx_) {particlePlay(_ptBalloonList, 3, name_, idx_);}
        public void ptBalloonSkyBlue(string name_, int idx_) {particlePlay(_ptBalloonList, 4, name_, idx_);}
        public void ptBalloonHeart(string name_, int idx_) {particlePlay(_ptBalloonList, 5, name_, idx_);}
        public void ptRain(string name_, int idx_) {particlePlay(_ptRain, 1, name_, idx_);}
        public void ptSnow(string name_, int idx_) {particlePlay(_ptSnow, 1, name_, idx_);}
        public void ptPaperStorm(string name_, int idx_) {particlePlay(_ptPaperStorm, 1, name_, idx_);}
        public void ptPaperBomR(string name_, int idx_) {particlePlay(_ptPaperBomList, 1, name_, idx_);}
        public void ptPaperBomL(string name_, int idx_) {particlePlay(_ptPaperBomList, 2, name_, idx_);}
        public void ptSmorkFront(string name_, int idx_) {particlePlay(_ptSmork1, 1, name_, idx_);}
        public void ptSmorkR(string name_, int idx_) {particlePlay(_ptSmork2, 1, name_, idx_);}
        public void ptSmorkL(string name_, int idx_) {particlePlay(_ptSmork2, 2, name_, idx_);}
        public void ptSmorkLeftOut(string name_, int idx_) {particlePlay(_ptSmork3, 1, name_, idx_);}
        public void ptSmorkLeftIn(string name_, int idx_) {particlePlay(_ptSmork3, 2, name_, idx_);}
        public void ptSmorkCenter(string name_, int idx_) {particlePlay(_ptSmork3, 3, name_, idx_);}
        public void ptSmorkRightIn(string name_, int idx_) {particlePlay(_ptSmork3, 4, name_, idx_);}
        public void ptSmorkRightOut(string name_, int idx_) {particlePlay(_ptSmork3, 5, name_, idx_);}
        public void ptFireLeftOut(string name_, int idx_) {particlePlay(_ptFire, 1, name_, idx_);}
        public void ptFireLeftIn(string name_, int idx_) {particlePlay(_ptFire, 2, name_, idx_);}
        public void ptFireCenter(string name_, int idx_) {particlePlay(_ptFire, 3, name_, idx_);}
        public void ptFireRightIn(string name_, int idx_) {particlePlay(_ptFire, 4, name_, idx_);}
        public void ptFireRightOut(string name_, int idx_) {particlePlay(_ptFire, 5, name_, idx_);}
        public void ptLaserR(string name_, int idx_) {particlePlay(_ptLaser, 1, name_, idx_);}
        public void ptLaserL(string name_, int idx_) {particlePlay(_ptLaser, 2, name_, idx_);}
        /// <summary>
        /// Hanabi sides map to slots 2, 4, 1 and 3, matching the PT_Hanabi numbers particleDestory
        /// uses for the same method names.
        /// </summary>
        public void ptHanabiLeftOut(string name_, int idx_) {particlePlay(_ptHanabi, 2, name_, idx_);}
        public void ptHanabiLeftIn(string name_, int idx_) {particlePlay(_ptHanabi, 4, name_, idx_);}
        public void ptHanabiRightIn(string name_, int idx_) {particlePlay(_ptHanabi, 1, name_, idx_);}
        public void ptHanabiRightOut(string name_, int idx_) {particlePlay(_ptHanabi, 3, name_, idx_);}
        public void ptBomStarRight(string name_, int idx_) {particlePlay(_ptBomStar, 1, name_, idx_);}
        public void ptBomStarLeft(string name_, int idx_) {particlePlay(_ptBomStar, 2, name_, idx_);}
        public void ptBomBubbleRight(string name_, int idx_) {particlePlay(_ptBomBubble, 1, name_, idx_);}
        public void ptBomBubbleLeft(string name_, int idx_) {particlePlay(_ptBomBubble, 2, name_, idx_);}
        public void ptBubbleDown(string name_, int idx_) { particlePlay(_ptBubble, 1, name_, idx_); }
        public void ptBubbleUp(string name_, int idx_) { particlePlay(_ptBubble, 2, name_, idx_); }
        public void ptDropStar(string name_, int idx_) {particlePlay(_ptDropStar, 1, name_, idx_);}
        public void ptDropSnow(string name_, int idx_) {particlePlay(_ptDropSnow, 1, name_, idx_);}
        public void ptDropSakura(string name_, int idx_) {particlePlay(_ptDropSakura, 1, name_, idx_);}
        public void ptDropHeart(string name_, int idx_) {particlePlay(_ptDropHeart, 1, name_, idx_);}
        public void ptDropPaper02(string name_, int idx_) {particlePlay(_ptDropPaper02, 1, name_, idx_);}
        public void ptFire02LeftOut(string name_, int idx_) {particlePlay(_ptFire02, 1, name_, idx_);}
        public void ptFire02LeftIn(string name_, int idx_) {particlePlay(_ptFire02, 2, name_, idx_);}
        public void ptFire02Center(string name_, int idx_) {particlePlay(_ptFire02, 3, name_, idx_);}
        public void ptFire02RightIn(string name_, int idx_) {particlePlay(_ptFire02, 4, name_, idx_);}
        public void ptFire02RightOut(string name_, int idx_) {particlePlay(_ptFire02, 5, name_, idx_);}
        public void ptFire03LeftOut(string name_, int idx_) {particlePlay(_ptFire03, 1, name_, idx_);}
        public void ptFire03LeftIn(string name_, int idx_) {particlePlay(_ptFire03, 2, name_, idx_);}
        public void ptFire03Center(string name_, int idx_) {particlePlay(_ptFire03, 3, name_, idx_);}
        public void ptFire03RightIn(string name_, int idx_) {particlePlay(_ptFire03, 4, name_, idx_);}
        public void ptFire03RightOut(string name_, int idx_) {particlePlay(_ptFire03, 5, name_, idx_);}
        public void ptHanabi04Left(string name_, int idx_) {particlePlay(_ptHanabi04, 1, name_, idx_);}
        public void ptHanabi04Right(string name_, int idx_) {particlePlay(_ptHanabi04, 2, name_, idx_);}
        public void ptKemuri03BlueLeftOut(string name_, int idx_) {particlePlay(_ptKemuri03B, 1, name_, idx_);}
        public void ptKemuri03BlueLeftIn(string name_, int idx_) {particlePlay(_ptKemuri03B, 2, name_, idx_);}
        public void ptKemuri03BlueCenter(string name_, int idx_) {particlePlay(_ptKemuri03B, 3, name_, idx_);}
        public void ptKemuri03BlueRightIn(string name_, int idx_) {particlePlay(_ptKemuri03B, 4, name_, idx_);}
        public void ptKemuri03BlueRightOut(string name_, int idx_) {particlePlay(_ptKemuri03B, 5, name_, idx_);}
        public void ptKemuri03RedLeftOut(string name_, int idx_) {particlePlay(_ptKemuri03R, 1, name_, idx_);}
        public void ptKemuri03RedLeftIn(string name_, int idx_) {particlePlay(_ptKemuri03R, 2, name_, idx_);}
        public void ptKemuri03RedCenter(string name_, int idx_) {particlePlay(_ptKemuri03R, 3, name_, idx_);}
        public void ptKemuri03RedRightIn(string name_, int idx_) {particlePlay(_ptKemuri03R, 4, name_, idx_);}
        public void ptKemuri03RedRightOut(string name_, int idx_) {particlePlay(_ptKemuri03R, 5, name_, idx_);}
        public void ptKemuri03YellowLeftOut(string name_, int idx_) {particlePlay(_ptKemuri03Y, 1, name_, idx_);}
        public void ptKemuri03YellowLeftIn(string name_, int idx_) {particlePlay(_ptKemuri03Y, 2, name_, idx_);}
        public void ptKemuri03YellowCenter(string name_, int idx_) {particlePlay(_ptKemuri03Y, 3, name_, idx_);}
        public void ptKemuri03YellowRightIn(string name_, int idx_) {particlePlay(_ptKemuri03Y, 4, name_, idx_);}
        public void ptKemuri03YellowRightOut(string name_, int idx_) {particlePlay(_ptKemuri03Y, 5, name_, idx_);}
        public void ptRoseRight(string name_, int idx_) {particlePlay(_ptRose, 1, name_, idx_);}
        public void ptRoseLeft(string name_, int idx_) {particlePlay(_ptRose, 2, name_, idx_);}
        public void ptDropRose(string name_, int idx_) {particlePlay(_ptDropRose, 1, name_, idx_);}
        public void ptKoumori01Right(string name_, int idx_) {particlePlay(_ptKoumori01, 1, name_, idx_);}
        public void ptKoumori01Left(string name_, int idx_) {particlePlay(_ptKoumori01, 2, name_, idx_);}
        public void ptKoumori02(string name_, int idx_) {particlePlay(_ptKoumori02, 1, name_, idx_);}
        public void ptSmorkFrontPurple(string name_, int idx_) {particlePlay(_ptSmork4, 1, name_, idx_);}
        public void ptLaser02R(string name_, int idx_) {particlePlay(_ptLaser2, 1, name_, idx_);}
        public void ptLaser02L(string name_, int idx_) {particlePlay(_ptLaser2, 2, name_, idx_);}
        public void ptPaperStorm03(string name_, int idx_) {particlePlay(_ptPaperStorm3, 1, name_, idx_);}
        public void ptPaperStorm04R(string name_, int idx_) {particlePlay(_ptPaperStorm4, 1, name_, idx_);}
        public void ptPaperStorm04L(string name_, int idx_) {particlePlay(_ptPaperStorm4, 2, name_, idx_);}
        /// <summary>
        /// Both slots are filed under the same step, so one event plays the pair.
        /// </summary>
        public void ptHotaru(string name_, int idx_) {particlePlay(_ptHotaru, 1, name_, idx_);particlePlay(_ptHotaru, 2, name_, idx_);}
        public void ptDropHane(string name_, int idx_) { particlePlay(_ptDropHane, 1, name_, idx_); }
        public void ptHaneR(string name_, int idx_) { particlePlay(_ptHaneList, 1, name_, idx_); }
        public void ptHaneL(string name_, int idx_) { particlePlay(_ptHaneList, 2, name_, idx_); }
    #endregion

	#region 共通

        /// <summary>
        /// Shared body of every pt method; key_ is one-based and converted here.
        /// </summary>
        private void particlePlay(IStageController[] list_, int key_, string param_, int idx_ ){
            if(this.useSimpleStage) {
                return;
            }
            SetControllerIndex(idx_);
            key_--;
            if(list_[key_] == null){
                return;
            }
            
            // Any value other than "0" or "1" is dropped after the null check, leaving the step
            // slot reserved but empty.
            if(param_ != "0" && param_ != "1"){
                return;
            }

            list_[key_].add( param_ );
            SetController(idx_, list_[key_]);

            // Each particle system is recorded once no matter how many events use it, so
            // readParticleFirst toggles it only once.
            ParticleSystem p = ((StageAnimationParticleEffect)list_[key_]).particle;
            if(!_readParticle.Contains(p)){
                _readParticle.Add(p);
            }
        }

	    public void allStop() {
	    }

        /// <summary>
        /// 背景UIの演出を開始する
        /// </summary>
        /// <param name="name_"></param>
        /// <param name="idx_"></param>
	    public void background(string name_, int idx_) {
            // Unlike the other events, the whole two-part name_ is passed to add with no index; a
            // missing BG01 makes this a no-op.
            if(this.useSimpleStage) {
                return;
            }
            SetControllerIndex(idx_);
            String[] num = name_.Split('/');
            if(num.Length != 2 || _background == null) {
                return;
            }

            _background.add(name_);
	        SetController(idx_, _background);
	    }

        /// <summary>
        /// Splits "N/a/b" into the zero-based index N-1 and the id "a/b"; returns true when the
        /// parameter is malformed, false on success.
        /// </summary>
        private bool share(string name_, out int index_, out string id_) {
            String[] num = name_.Split('/');
            if(num.Length != 3) {
                index_ = 0;
                id_ = String.Empty;
                return true;
            }

            String num2 = num[0];
            var idx = 0;
            if(!Int32.TryParse(num2, out idx)) {
                 index_ = 0;
                id_ = String.Empty;
                return true;
            }
            // For example "3/x/y" gives index 2 and id "x/y".
            index_ = --idx;
            _bulider.Length = 0;
            _bulider.Append(num[1]).Append("/").Append(num[2]);
            id_ = _bulider.ToString();
            return false;
        }
    #endregion

	#region KissThrow用

        /// <summary>
        /// index_ is already a zero-based dancer slot, unlike the one-based numbers in event
        /// strings, and that slot must hold a dancer.
        /// </summary>
        public void kissThrow(int index_) {
            if(_isJack) {
                return;
            }

            _kissIndex = index_;
            _danceList[index_].playKiss();
        }

        /// <summary>
        /// Meant to be polled: the dancer is cached on the first call and both fields reset once it
        /// reports the throw has ended; with no throw pending it returns at once.
        /// </summary>
        public void kissEnd() {
            if(_kissIndex < 0) {
                return;
            }

            if(_kissClass == null) {
                _kissClass = _danceList[_kissIndex];
            }

            if(_kissClass.isEndKissThrow()) {
                _kissIndex = -1;
                _kissClass = null;
            }
        }

        public void kissInvisible() {
	    }

	#endregion

	#region PSuを使っているところはここまで
		/// <summary>
		/// Joins the parts with "/" after whatever sb_ already holds and drops the trailing slash:
		/// on an empty builder ("Ctrl_Rotate", "Ctrl_Scale") gives "Ctrl_Rotate/Ctrl_Scale".
		/// </summary>
		private String concatPath(ref StringBuilder sb_, params String[] arg_) {
                for(int a = 0, max = arg_.Length; a < max; a++) {
                    sb_.Append(arg_[a] + "/");
                }
                return sb_.ToString(0, sb_.Length-1);
		}

		/// <summary>
		/// Fills slot 0 only; when the object is missing, the slot stays null and the matching pt
		/// method does nothing.
		/// </summary>
		private void SingleParticleSet(string path_, ref StageAnimationParticleEffect[] list_) {
		    if(list_ == null) {
		        list_ = new StageAnimationParticleEffect[1];    
		    }
		    
		    GameObject obj = Util.getChild(_gameParticle, path_);
		    
		    if(obj != null) {
		        ParticleSystem o = obj.GetComponent<ParticleSystem>();
		        list_[0] = new StageAnimationParticleEffect();
	            list_[0].particle = o;
	            // Each effect starts inactive and is listed for clearing between passes.
	            obj.SetActive(false);
	            _initList.Add( list_[0] );
		    }
		}
		    
		/// <summary>
		/// i_ is one-based; a missing object leaves slot i_-1 null.
		/// </summary>
		private void ParticleSet(GameObject obj_, int i_, ref StageAnimationParticleEffect[] list_) {
			if(obj_ != null) {
				ParticleSystem o = obj_.GetComponent<ParticleSystem>();
				list_[i_-1] = new StageAnimationParticleEffect();
				list_[i_-1].particle = o;
				obj_.SetActive(false);
				_initList.Add( list_[i_-1] );
			}	
		}


        /// <summary>
        /// Finds the public methods by reflection and treats every name beginning with "pt" as an
        /// effect; for each effect not listed in userParticleList it builds a path under
        /// _effectPath and destroys that object.
        /// </summary>
        public void particleDestory() {
            String fusenPath = "Link_Ef_fusen/InGame_Ef_Fusen";
            String rainPath = "Link_Ef_Rain";
            String snowPath = "Link_Ef_Snow";
            String paperPath = "Link_Ef_Kamifubuki01";
            String paperBomPath = "Link_Ef_Kamifubuki02/InGame_Ef_Kamifubuki02";
            String smorkPath = "Link_Ef_Kemuri01";
            String smork2Path = "Link_Ef_Kemuri02/InGame_Ef_Kemuri02";
            String smork3Path = "Link_Ef_Kemuri03_";
            String firePath = "Link_Ef_Fire01_";
            String laserPath = "Link_Laser01/InGame_Laser01";
            String hanabiPath = "Link_Ef_Hanabi_01/InGame_Ef_Hanabi";

            System.Type ctrl = typeof(AnimatorPerformanceEvent);
            System.Reflection.MethodInfo[] method = ctrl.GetMethods();
            for(int a = 0, MAX = method.Length; a < MAX; a++) {
                // IndexOf returning 0 means the name starts with "pt"; a name that contains "pt"
                // later on is skipped.
                if(method[a].Name.IndexOf("pt") != 0) {
                    continue;
                }
                String pt = method[a].Name;
                // A listed name is kept, so its effect survives this call.
                int index = userParticleList.IndexOf(pt);
                if(index >= 0 && userParticleList[index] == pt) {
                    continue;
                }
                String strLink = _effectPath + "/";

                string strId = method[a].Name;

                if(strId != null) {
                    // Only these 29 names have paths; pt methods outside the table hit the else
                    // branch and are left alone.
                    var idx = new Dictionary<string, int>(29) { 
                        { "ptBalloonRed",       00 },
                        { "ptBalloonGreen",     01 },
                        { "ptBalloonYellow",    02 },
                        { "ptBalloonSkyBlue",   03 },
                        { "ptBalloonHeart",     04 },
                        { "ptRain",             05 },
                        { "ptSnow",             06 },
                        { "ptPaperStorm",       07 },
                        { "ptPaperBomR",        08 },
                        { "ptPaperBomL",        09 },
                        { "ptSmorkFront",       10 },
                        { "ptSmorkR",           11 },
                        { "ptSmorkL",           12 },
                        { "ptSmorkLeftOut",     13 },
                        { "ptSmorkLeftIn",      14 },
                        { "ptSmorkCenter",      15 },
                        { "ptSmorkRightIn",     16 },
                        { "ptSmorkRightOut",    17 },
                        { "ptFireLeftOut",      18 },
                        { "ptFireLeftIn",       19 },
                        { "ptFireCenter",       20 },
                        { "ptFireRightIn",      21 },
                        { "ptFireRightOut",     22 },
                        { "ptLaserR",           23 },
                        { "ptLaserL",           24 },
                        { "ptHanabiLeftOut",    25 },
                        { "ptHanabiLeftIn",     26 },
                        { "ptHanabiRightIn",    27 },
                        { "ptHanabiRightOut",   28 }
                    };

                    int _match;
                    if (idx.TryGetValue(strId, out _match)) {
                        switch (_match) {

                            case 00: strLink += fusenPath + "/PT_fusen01"; break;
                            case 01: strLink += fusenPath + "/PT_fusen02"; break;
                            case 02: strLink += fusenPath + "/PT_fusen03"; break;
                            case 03: strLink += fusenPath + "/PT_fusen04"; break;
                            case 04: strLink += fusenPath + "/PT_fusen05"; break;
                            case 05: strLink += rainPath; break;
                            case 06: strLink += snowPath; break;
                            case 07: strLink += paperPath; break;
                            case 08: strLink += paperBomPath + "/PT_KamifubukiR"; break;
                            case 09: strLink += paperBomPath + "/PT_KamifubukiL"; break;
                            case 10: strLink += smorkPath; break;
                            case 11: strLink += smork2Path + "/PT_KemuriR"; break;
                            case 12: strLink += smork2Path + "/PT_KemuriL"; break;
                            // For the numbered groups the whole Link object goes, for example
                            // ptSmorkCenter destroys _effectPath + "/Link_Ef_Kemuri03_03".
                            case 13: strLink += smork3Path + "01"; break;
                            case 14: strLink += smork3Path + "02"; break;
                            case 15: strLink += smork3Path + "03"; break;
                            case 16: strLink += smork3Path + "04"; break;
                            case 17: strLink += smork3Path + "05"; break;
                            case 18: strLink += firePath + "01"; break;
                            case 19: strLink += firePath + "02"; break;
                            case 20: strLink += firePath + "03"; break;
                            case 21: strLink += firePath + "04"; break;
                            case 22: strLink += firePath + "05"; break;
                            case 23: strLink += laserPath + "/PT_LaserR"; break;
                            case 24: strLink += laserPath + "/PT_LaserL"; break;
                            case 25: strLink += hanabiPath + "/PT_Hanabi02"; break;
                            case 26: strLink += hanabiPath + "/PT_Hanabi04"; break;
                            case 27: strLink += hanabiPath + "/PT_Hanabi01"; break;
                            case 28: strLink += hanabiPath + "/PT_Hanabi03"; break;

                        }
                    } else {
                        continue;
                    }
                }
                GameObject obj = GameObject.Find(strLink);
                GameObject.Destroy(obj);
			}
        }

        /// <summary>
        /// Builds the jack dancer set from the group name name_ under each numbered dance group,
        /// sized by key_ ("E" gives 6, "O" 5, anything else or null 0).
        /// </summary>
        public void initJackAnimation(string name_, string key_) {
            var max = 0;
            var numMax = new Dictionary<string, int>(2) { { "E", _danceMaxE }, { "O", _danceMaxO } };
            int _match;
            if(key_ != null && numMax.TryGetValue(key_, out _match)) {
                max = _match;
            }

            // The array is positional like _danceList, with null for any group lacking Ctrl_Move;
            // these dancers are not added to _initList.
            _danceJackList = new StageAnimationJack[max];
            for(int a = 1; a <= max; a++) {
                String strNum = Util.padInt2Str(a, 2);
                String path = _dancePath + strNum + "/" + name_;
                var dance = new StageAnimationJack();

                GameObject obj = GameObject.Find(path + "/Ctrl_Move");
                if(obj == null) {
                    continue;
                }

                dance.move = obj.GetComponent<Animator>();
                dance.action = GameObject.Find(path + "/Ctrl_Move/Ctrl_Action").GetComponent<Animator>();
                _danceJackList[a - 1] = dance;
            }

            // From here dance also feeds these dancers, and kissThrow is ignored.
            _isJack = true;
        }

        // ハードウェアジャック or 再送待ちで切断された時に、生成したジャックのアニメーションを削除して、
        // SDのアニメーションを生成する
        public void JackBreak() {
            // Requires initJackAnimation to have run, since the jack array is read at once.
            _isJack = false;
            var max = _danceJackList.Length;
            for(int a = 0; a < max; a++) {
                if(_danceJackList[a] != null) {
                    _danceJackList[a].jackBreak = true;
                }
            }

            var controller = (StageAnimationDance)null;
            var chkMax = _danceList.Length;
            for(int a = 0; a < chkMax; a++) {
                if(_danceList[a] != null) {
                    controller = _danceList[a];
                    // Each jack dancer's stored jdAction and jdMove are applied to the matching
                    // original dancer, but only while SD animation is enabled.
                    if(InGame.InGame.isSDAnimationEnabled() && _danceJackList[a] != null) {
                        controller.setDanceAnimation(controller.action, _danceJackList[a].jdAction);
                        controller.setDanceAnimation(controller.move, _danceJackList[a].jdMove);
                    }
                    // The move animator is switched on or off to match the current enable state,
                    // even when no jack dancer exists at that slot.
                    controller.move.enabled = InGame.InGame.isSDAnimationEnabled();
                }
            }
        }

        //ジャックの状態じゃない時に、SDのウィンドウ表示を無効化する
        public void jackSdDisable() {
            // Calls setSdDisable on each dancer that was found; empty slots are skipped.
            for(int a = 0; a < _danceList.Length; a++) {
                if(_danceList[a] != null) {
                    _danceList[a].setSdDisable();
                }
            }
        }

        /// <summary>
        /// Call once per step in order: it runs every controller filed at the current step and then
        /// moves on, and the index advances even when nothing was filed.
        /// </summary>
        public void play() {
            if(_playIdx < _controllerLimit){
                for(int b = 0, MAX2 = _controller[_playIdx].Count; b < MAX2; b++) {
                     // Only the last controller's return value is kept in _interface.
                     _interface =  _controller[_playIdx][b].play();
                }
            }
            _playIdx++;
        }

        /// <summary>
        /// An idx_ with no list behind it throws inside the try, and the controller is then not
        /// filed for that step.
        /// </summary>
        private void SetController(int idx_, IStageController interface_){
            try{
                _controller[idx_].Add( interface_ );
                _controllerLimit = _controller.Count;
            }catch(Exception){
                var x = 0;
            }
        }

        /// <summary>
        /// Grows the table by at most one list per call, so steps are expected to arrive in order
        /// from zero: with Count 3, idx_ 3 adds the fourth list, while idx_ 5 also adds only one
        /// and leaves index 5 absent.
        /// </summary>
        private void SetControllerIndex(int idx_){
            if(idx_ >= _controller.Count){
                _controller.Add( new List<IStageController>() );
            }
        }

        /// <summary>
        /// Resets the play cursor, clears each controller registered during init and empties the
        /// step table before the next pass is recorded.
        /// </summary>
        public void initReadList() {
            _playIdx = 0;
            for(int a = 0, MAX = _initList.Count; a < MAX; a++) {
                _initList[a].clear();
            }
            _controller.Clear();
        }

        /// <summary>
        /// Toggles the recorded particle objects in batches of three, yielding after switching a
        /// batch on and again after switching it off; an empty list yields nothing.
        /// </summary>
        public IEnumerator<bool> readParticleFirst() {
            var div = 3;
            // For seven particles, num is 2 with mod 1, raised to 3: indexes 0 to 2 and 3 to 5 go
            // in full batches, and the last batch shrinks to index 6 alone, giving six yields.
            var num = _readParticle.Count / div;
            var mod = _readParticle.Count % div;
            if(mod != 0) {
                num++;
            }
            var idx = 0;
            for(int i = 0; i < num; i++) {
                if(mod != 0 && i + 1 == num) {
                    div = mod;
                }
                for(int f = 0; f < 2; f++) {
                    for(int x = 0; x < div; x++) {
                        // f 0 activates the batch and f 1 deactivates it, so every object ends
                        // inactive.
                        _readParticle[idx + x].gameObject.SetActive(f == 0);
                    }
                    yield return false;
                }
                idx += div;
            }
            yield break;
        }

        public void monitringDisplay() {
            // Drives the monitor object that every instantiated monitor was registered with during
            // init.
            this._scl.update();
        }
	#endregion
    }
}
