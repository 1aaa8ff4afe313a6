/*
 * Builds and drives one live-play session of a rhythm game scene. SetPrepare runs first: it finds
 * the UI, 3D, cut-in and monitor anchors and loads every prefab under them, then sets the step to
 * kInit. afterInit then reads the chart, creates the skill, score, toughness, cut-in and
 * stage-animation managers, places the dancing characters, fills in the song information and
 * sound, and moves the step to kReadEffect. GamePlay and PlayContinue are the per-frame play-phase
 * handlers, and GamePlay hands off to the success or failure coroutine. The nested classes are
 * small pooled effect players and an event point counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.RapData;
using Scenes.Common;

namespace Scenes.InGame
{
    public partial class InGameMain
    {
        private partial class InGameInheritance
        
        {


            /// <summary>
            /// Must run before afterInit, which looks up children of these anchors by name. The
            /// anchor fields are found by path under "UICamera", the sibling "UI Root_3D" and "UI
            /// Root_Cutin" roots, and the stage's link monitor path.
            /// </summary>
            protected virtual void SetPrepare()
            {
                // アンカーポイント取得
                var uiroot = Util.getChild(gameObject, "UICamera");
                _anchorBottom = Util.getChild(uiroot, "AnchorBottom");
                _anchorCenter = Util.getChild(uiroot, "AnchorCenter");
                _anchorLeftTop = Util.getChild(uiroot, "AnchorLeftTop");
                _anchorRightTop = Util.getChild(uiroot, "AnchorRightTop");
                _anchorTop = Util.getChild(uiroot, "AnchorTop");
                // The 3D, effect and cut-in roots are siblings of this object, so they are looked
                // up through the parent rather than under gameObject.
                UnityEngine.GameObject uiroot_3d = Util.getChild(gameObject.transform.parent.gameObject, "UI Root_3D");
                _anchor3DCamera = Util.getChild(uiroot_3d, "Camera_3D");
                _anchorEffect = Util.getChild(uiroot_3d, "Camera_Eff");
                _anchorSpriteStudio = Util.getChild(uiroot_3d, "Camera_SS/View");
                _anchorCutinCenter = Util.getChild(gameObject.transform.parent.gameObject, "UI Root_Cutin/UICamera/AnchorCenter");
                _anchorLinkMonitor = global::UnityEngine.GameObject.Find(_saManager.stagePath.linkMonitorPath);
    
                // UIプレハブロード関数
                Action<UnityEngine.GameObject, string, string, bool> uiLoadObject = (object_, path_, name_, active_) =>
                {
                    // Loads the prefab at path + "/" + name and attaches an instance under the
                    // given anchor, for example "<_kResourcesPath>/<_kUICenterCount>" under
                    // _anchorCenter.
                    UnityEngine.GameObject loaded = NGUITools.AddChild(object_, ResourceManager.load(path_ + "/" + name_) as UnityEngine.GameObject);
                    // Renaming the instance to the bare prefab name is what lets later lookups
                    // such as Util.getChild(_anchor3DCamera, _k3DCircleEf) and the _kUICenterCount
                    // and _kUICenterMusicInfo lookups in afterInit find it; without it they would
                    // miss the name that Unity gives a clone.
                    loaded.name = name_;
                    loaded.SetActive(active_);
                };
    
                // UIプレハブ読み込み開始 //
                string path = _kResourcesPath;
    
                // 下段
                uiLoadObject(_anchorBottom, path, _kUIBottomSkillIcon, true);
                
                // 中央段
                string[] uiLoadStrings = { 
                        _kUICenterCombo,
                        _kUICenterCount,
                        _kUICenterMusicInfo,
                        _kUICenterPanel2,
                        _kUICenterSklChr,
                        _kUICenterSklGrp,
                        _kUICenterTapArea,
                        _kUICenterTapGrade,
                        _kUICenterTapScore
                    };
    
                // The length is read into type once, and each center-row prefab is loaded active
                // in array order.
                for (int idx = 0, type = uiLoadStrings.Length; idx < type; idx++)
                {
                    uiLoadObject(
                        _anchorCenter,
                        path,
                        uiLoadStrings[idx],
                        true
                    );
                }
    
                // 右上段
                uiLoadObject(_anchorRightTop, path, _kUIRightPauseBtn, true);
                
                // 上段
                uiLoadStrings = new string[]{ 
                        _kUITopHpGauge,
                        _kUITopPanel1,
                        _kUITopPopHp,
                        _kUITopPopScore,
                        _kUITopScoreGauge
                    };
    
                // Same loop for the top row; uiLoadStrings was reassigned to the five top-row
                // names just above.
                for (int idx = 0, type = uiLoadStrings.Length; idx < type; idx++)
                {
                    uiLoadObject(
                        _anchorTop,
                        path,
                        uiLoadStrings[idx],
                        true
                    );
                }
    
                // プレハブ読み込み終了 //
    
                // 3Dプレハブロード
                const string path3d = "Data/3D/InGame";
                // The 3D rail and tap area are instantiated directly and then attached with
                // AddChildManual instead of going through uiLoadObject, so they keep the name
                // Unity gives the instance.
                UnityEngine.GameObject load3D = ResourceManager.load(path3d + "/3D_RailCircle") as UnityEngine.GameObject;
                UnityEngine.GameObject obj3D = AddChildManual(_anchor3DCamera, global::UnityEngine.Object.Instantiate(load3D) as UnityEngine.GameObject, load3D);
                obj3D.SetActive(true);
    
                UnityEngine.GameObject loadTapArea = ResourceManager.load(path3d + "/3D_TapArea") as UnityEngine.GameObject;
                UnityEngine.GameObject objTapArea = AddChildManual(_anchor3DCamera, global::UnityEngine.Object.Instantiate(loadTapArea) as UnityEngine.GameObject, loadTapArea);
                // Moves the tap area 300 units along local z from the 3D camera anchor.
                objTapArea.transform.localPosition = new UnityEngine.Vector3(0, 0, 300);
                objTapArea.SetActive(true);
    
                // 3Dエフェクトプレハブロード
                uiLoadObject(
                    _anchor3DCamera,
                    path3d,
                    _k3DCircleEf,
                    false
                );
                // Works only because uiLoadObject renamed the instance to _k3DCircleEf; it is
                // loaded inactive and positioned now, ready to be shown later.
                Util.getChild(_anchor3DCamera, _k3DCircleEf).transform.localPosition = new UnityEngine.Vector3(1, 1, 100);
    
                // カットインプレハブロード
                const string cutinPath = "Data/UI/InGame/Cutin";
                // Both skill cut-in prefabs start inactive under the cut-in center anchor.
                uiLoadObject(
                    _anchorCutinCenter,
                    cutinPath,
                    _kCutinSkillChr,
                    false
                );
                uiLoadObject(
                    _anchorCutinCenter,
                    cutinPath,
                    _kCutinSkillGrp,
                    false
                );
                // Cutin End
    
                _step = InGameConst.Step.kInit;
                // The step is set to kInit only after every prefab is in place, so whatever
                // dispatches on _step sees a fully loaded hierarchy.
                _maniac = new ManiacManager();
            }
    
            /// <summary>
            /// Depends on SetPrepare having run, because it reads _anchorCenter and the prefabs
            /// loaded under it. The order of creation matters: _gskm must exist before the score
            /// and toughness gauges that take it, _toughnessGauge before _skm, which takes it, and
            /// _cutin before SetMonitorChrTexture, which reads its textures.
            /// </summary>
            protected virtual void afterInit()
    
            {
                string musicId0 = InGameRapData.musicId.ToString();
                // Takes the three characters after the first one of the music id and parses them.
                // For example, musicId 10123 gives "012", then 12, so path2 is "12"; an id with
                // fewer than four digits would throw here.
                int musicId1 = Int32.Parse(musicId0.Substring(1, 3));
                string path2 = ((int)musicId1).ToString();
                _deckCount = InGameRapData.cardInfo.Count;
                // One fewer than the deck size. The character loop below walks cardInfo[0] to
                // cardInfo[_deckCount - 2], so the last card entry never gets a dancing character.
                _charCount = _deckCount - 1;
    
                // Folder and file names are the MD5 of plain names (via Util.cnvMd5), so the chart
                // file path is <resourcePath>/md5("score")/md5(scoreName + ".is").
                string scorePath = InGameCommon.resourcePath + "/" + Util.cnvMd5("score");
                string scoreFilePath = scorePath + "/" + Util.cnvMd5(InGameRapData.scoreName + ".is");
                string dancePath = InGameCommon.resourcePath + "/" + Util.cnvMd5("dance");
    
                _keep = new InGameInheritance.KeepVariable();
                List<MoveObjectDataClass> scorelist = new List<MoveObjectDataClass>();
                // Fills scorelist from the chart file; everything built from the note data below
                // depends on this list.
                SetScoreDataFileStream(scoreFilePath, ref scorelist);
                _gskm = new GroupSkillManager(global::Common.RapData.InGameRapData.groupSkillId);
                _gskm.parent = this;
                // The maniac mode and last-ignition setup is applied right after the group skill
                // manager is created, before any gauge receives a reference to it.
                _gskm.setManiacMode();
                _gskm.setLastIgnitionSkill();
                // A group id of 0 leaves groupName unset; any other id is padded and used as the
                // key into the group master table.
                if (InGameRapData.groupId != 0)
                {
                    _gskm.groupName = StringIchuManager.getString(DataManager.lowFrequencyData.m_group[Util.padUShort2Str(InGameRapData.groupId, 1)].group_name_id);
                }    
                _gskm.setCutinObject(Util.padInt2Str(InGameRapData.groupId, 3));
                _moveObjectIconManage = new MoveObjectIconManageDefault();
                _moveObjectIconManage.create(this);
                _moveObjectIconManage.eventAct = SetEventEffectAction;
                _moveObjectIconManage.init();
    
                // Builds _moveObjectComprehension from the chart. After this call the list is no
                // longer needed and is released at the end of this block.
                InitScorePositionData<MoveObjectComprehensionDefault>(scorelist);
                _timingdelay = 0;
                // _timingdelay keeps the smallest first time of all comprehensions, but never
                // rises above 0. For example, first times 0.2, -0.35 and 0.1 give -0.35, which is
                // later added to the play clock; if all first times are at or above 0, it stays 0.
                for (int idx = 0; idx < _moveObjectComprehension.Length; idx++)
                {
                    double tmp = _moveObjectComprehension[idx].getFirstTimes();
                    if (tmp < _timingdelay)
                    {
                        _timingdelay = tmp;
                    }
                }
                _moveObjectInput = new MoveObjectInputDefault();
                _moveObjectInput.create(this);
                scorelist = null;
                // Combo
                _comboData = new ComboManager(this);
                _comboData.setPanel(gameObject.GetComponent<UIPanel>());
                _scoreGauge = new ScoreManager(this);
                // A missing S-rank base value in the difficulty data falls back to a max of 0.
                _scoreGauge.max = InGameRapData.outside.musicDifficultyData.score_s_base_value ?? 0;
                _scoreGauge.basePoint = InGameRapData.basePoint;
                _scoreGauge.musicElement = InGameRapData.musicElement;
                _scoreGauge.gskm = _gskm;
                _scoreGauge.setSocrePosition(InGameRapData.outside.musicDifficultyData);
                _scoreGauge.init();
                // The score gauge is handed back to the group skill manager, which creates a
                // two-way link.
                _gskm.scoreGage = _scoreGauge;
                _toughnessGauge = new ToughnessManager(this);
                _toughnessGauge.max = InGameRapData.toughness;
                _toughnessGauge.gskm = _gskm;
                _toughnessGauge.init();
                _skm = new SkillManager();
                _skm.main = this;
                _skm.setPath();
                _skm.toughnessGauge = _toughnessGauge;
                // Registers one skill per card in deck order.
                for (int idx = 0; idx < _deckCount; idx++)
                {
                    Dictionary<InGameConst.cardInfoKey,int> cardInfo = InGameRapData.cardInfo[idx];
                    // The last card is skipped unless the friend status is exactly 1, so a deck of
                    // 5 registers 5 skills when it is 1 and 4 otherwise.
                    if (idx + 1 == _deckCount && InGameRapData.outside.friendData.friend_status != 1) continue;
                    _skm.set(
                        cardInfo[ InGameConst.cardInfoKey.kSkillID ],
                        cardInfo[ InGameConst.cardInfoKey.kCardID ],
                        (ConstManager.rare)cardInfo[ InGameConst.cardInfoKey.kRarity ]
                        );
                }
                // init runs after all set calls, and the gauge and cut-in links are made
                // afterwards.
                _skm.init();
                _toughnessGauge.skm = _skm;
                _skm.scoreGauge = _scoreGauge;
                _toughnessGauge.setManiacMode();
                _cutin = new CutinManager();
                _cutin.main = this;
                _cutin.init();
                // The cut-in manager is attached only after its own init.
                _skm.cutin = _cutin;
    
                // Creates the looping stage effects once the managers exist.
                SetLoopEffectObject();
    
                // 起動エフェクトダンスキャラアニメーション
                string t1 = GetPositionKeyEvenOdd();
                // The even/odd position key t1 and the character count select a map from character
                // index (1 to _charCount) to a stage slot name. Each slot name must parse as an
                // integer, because it is passed to Int32.Parse for the kiss controller below.
                Dictionary<Int32, string> t2 = GetSdPosition(t1, _charCount);
                _startEffectCharAnimation = new List<UnityEngine.Animator>();
                // コントローラー作成
                _startEffectSdChrRuntimeAnimatorControllerStartAction = global::UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.RuntimeAnimatorController>("Data/ChrSd/Anim/Ctrl_StartAction")) as UnityEngine.RuntimeAnimatorController;
                _startEffectSdChrRuntimeAnimatorControllerAction = global::UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.RuntimeAnimatorController>("Data/ChrSd/Anim/Ctrl_Action")) as UnityEngine.RuntimeAnimatorController;
                var t3 = UnityEngine.Resources.Load<UnityEngine.Material>("Data/ChrSd/Sources/Materials/SdChr");
                var t4 = UnityEngine.Resources.Load("Data/ChrSd/ChrSd") as UnityEngine.GameObject;
                // Sized to _charCount; filling it is left to other members.
                _kissCharIndexList = new int[_charCount];
                _kissController = new StageAnimationKiss(t3);
                _kissController.link = _saManager.stagePath.link3DPath;
                _kissController.init(t4);
                // idx starts at 1 so that it lines up with the position map keys, while the card
                // data is read from idx - 1.
                for (int idx = 1; idx <= _charCount; idx++) //0はリーダー
                {
                    Dictionary<InGameConst.cardInfoKey,int> cardData = InGameRapData.cardInfo[idx - 1];
                    UnityEngine.GameObject sdObj = global::UnityEngine.Object.Instantiate(t4) as UnityEngine.GameObject;
                    sdObj.name = _kSDCharNameCopy;
                    // The character is parented under the stage node at linkChrPath + t1 + slot
                    // name; if that node is missing, Find returns null and the next line fails.
                    var objData = UnityEngine.GameObject.Find(_saManager.stagePath.linkChrPath + t1 + t2[idx]);
                    sdObj.transform.parent = objData.transform;
                    sdObj.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
                    sdObj.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                    // Each character gets its own copy of the shared SD material, so assigning its
                    // card's texture doesn't retexture the others.
                    var copyMat = new UnityEngine.Material(t3);
                    string sdeName = DataManager.cardIdToSdChrFileName((UInt16) cardData[InGameConst.cardInfoKey.kCardID] );
                    copyMat.mainTexture = ResourceManager.load2(sdeName).LoadAsset(sdeName, typeof(UnityEngine.Texture)) as UnityEngine.Texture;
                    // All four pose meshes, Pose1 to Pose4, share the one copied material.
                    for (int j = 1; j <= 4; ++j)
                    {
                        Util.getChildComp<UnityEngine.MeshRenderer>(sdObj, "Ctrl_Move/Ctrl_Action/Pose" + Util.padInt2Str(j, 1)).material = copyMat;
                    }
                    // Virtual hook; it does nothing in this class.
                    SetSDCharMaterial(idx, copyMat);
                    var point = new UnityEngine.GameObject();
                    point.transform.parent = UnityEngine.GameObject.Find(_saManager.stagePath.link3DPath).transform;
                    point.transform.localPosition = new UnityEngine.Vector3(objData.transform.localPosition.x, objData.transform.localPosition.y + 1750, objData.transform.localPosition.y);
                    point.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                    // The helper point is named after the stage node's instance id, so it can be
                    // matched back to that node.
                    point.name = objData.GetInstanceID().ToString();
                    _kissController.add(copyMat, System.Int32.Parse (t2[idx]));
                    UnityEngine.Animator temp1 = Util.getChildComp<UnityEngine.Animator>(sdObj, "Ctrl_Move/Ctrl_Action");
                    // Each character's Ctrl_Action animator gets the start-action controller and
                    // is collected in _startEffectCharAnimation for the start effect.
                    CharPositionChange( temp1 ,  false );
                    _startEffectCharAnimation.Add(temp1);
                    temp1.runtimeAnimatorController = _startEffectSdChrRuntimeAnimatorControllerStartAction;
                    // With SD animation disabled, only the outer Ctrl_Move animator is turned off,
                    // and the action animator keeps its controller.
                    if (!InGame.isSDAnimationEnabled()) Util.getChildComp<UnityEngine.Animator>(sdObj, "Ctrl_Move").enabled = false;
                }
                // The dance data file is <resourcePath>/md5("dance")/md5(danceName + t1 + ".ia"),
                // so the even/odd key selects both the stage slots and the dance.
                _saManager.setAnimation(dancePath + "/" + Util.cnvMd5(InGameRapData.danceName + t1 + ".ia"));
                _saManager.dancePath = t1;
                _saManager.danceKey = t1;
                _saManager.sdName = _kSDCharNameCopy;
                // The simple stage is used only when the live setting option equals 2.
                _saManager.useSimpleStage = DataManager.optionData.liveSetting == 2;
                _saManager.kissContolloer = _kissController;
                
                // Runs after every stage-animation field above is assigned.
                _saManager.eventClassInit();
    
                // MusicInfo Jacket
                string musicId00 = InGameRapData.musicId.ToString();
                // The jacket name is ConstManager.kJacketName followed by the last five characters
                // of the music id string, e.g. "...10123" gives the suffix "10123". An id shorter
                // than five characters would throw here.
                string jacketName = ConstManager.kJacketName + musicId00.Substring(musicId00.Length - 5, 5);
                _jacketFileName = jacketName;
                _musicInfoAnimator = new ObjectAnimator(
                    Util.getChildComp<UnityEngine.Animator>( _anchorCenter, _kUICenterMusicInfo ),
                    Util.AnimationKey.kOff
                );
                // The texture is loaded from an asset bundle whose name is the same as the asset
                // name.
                UITexture utemp1 = Util.getChildComp<UITexture>( _musicInfoAnimator.animator.gameObject, "Ctrl_Jacket/Img_Jacket" );
                utemp1.mainTexture = ResourceManager.load2( jacketName ).LoadAsset( jacketName, typeof( UnityEngine.Texture ) ) as UnityEngine.Texture;
                utemp1 = null;
                UnityEngine.GameObject temp2 = Util.getChild( _anchorCenter,
                                    "InGame_MusicInfo/Ctrl_MusicInfo" );
                Util.setUILabelTextFromString(
                    Util.getChild( temp2, "Ctrl_MusicTitle/Label_MusicTitle" ),
                    InGameRapData.musicTitle
                    );
                Util.setUILabelTextFromString(
                    Util.getChild( temp2, "Ctrl_Lyrics/Label_Lyrics" ),
                    InGameRapData.musicLyrics
                    );
                Util.setUILabelTextFromString(
                    Util.getChild( temp2, "Ctrl_Composition/Label_Composition" ),
                    InGameRapData.musicComposition
                    );
                Util.setUILabelTextFromString(
                    Util.getChild( temp2, "Ctrl_Arrangement/Label_Arrangement" ),
                    InGameRapData.musicArrangement
                    );
                temp2 = null;
                
                // The start animation prefab is added under the stage monitor, and its Animator
                // drives the opening monitor effect.
                _monitorAnimatorStart = new ObjectPlayAnimator(
                    NGUITools.AddChild(
                        global::UnityEngine.GameObject.Find( _saManager.stagePath.linkMonitorPath ),
                        global::UnityEngine.Resources.Load<UnityEngine.GameObject>(
                            "Data/UI/InGame/Monitor/Monitor_Start"
                            )
                        ).GetComponent<UnityEngine.Animator>(),
                    null
                );
    
                // モニター
                string[] indexArray = { Util.padInt2Str(Int32.Parse(path2), 2) };
                _monitorAnimatorCharacter = new ObjectPlayAnimator(
                                UnityEngine.GameObject.Find(
                                    _saManager.stagePath.linkMonitorPath + "/Monitor_Chr01"
                                    ).GetComponent<UnityEngine.Animator>(),
                                indexArray
                                );
                // The character monitor starts on animation index 4.
                _monitorAnimatorCharacter.play(4);
                _monitorAnimatorBackground = global::UnityEngine.GameObject.Find(
                    _saManager.stagePath.linkMonitorPath + "/Monitor_BG01/Ctrl_Color"
                    ).GetComponent<UnityEngine.Animator>();
                // Plays the background state named after its controller plus "_05".
                _monitorAnimatorBackground.Play(_monitorAnimatorBackground.runtimeAnimatorController.name + "_05");
                // The music info animator is held off here; PlayStartEffectAnimation later starts
                // it together with the mask.
                _musicInfoAnimator.animator.enabled = false;
                // The stage mask is added under the main stage root, not under the UI.
                // DestroyStartEffectAnimation removes it through the parent of its "Mask" child.
                UnityEngine.GameObject temp3 = NGUITools.AddChild(global::UnityEngine.GameObject.Find( _saManager.stagePath.mainRootPath ), ResourceManager.load<UnityEngine.GameObject>("Data/3D/InGame/InGame_StageMask"));
                _musicInfoMaskAnimator = new ObjectPlayAnimator(Util.getChildComp<UnityEngine.Animator>(temp3, "Mask"), null);
                _musicInfoMaskAnimator.play(1);
                // The start effect sequence begins at the music info fade-in.
                _startEffectStep = InGameConst.StartEffectStep.kMusicInfoIn;
                _gameInterface = new ObjectGameInterface(this);
    
                // The monitor shows the leader card's cut-in texture and atlas, so leaderIndex
                // must be a valid index into _cutin's arrays.
                SetMonitorChrTexture( _cutin.texture[ InGameRapData.leaderIndex ], _cutin.atlas[ InGameRapData.leaderIndex ] );
    
                // pauseWindowの初期化
                _windowPause = new InGameWindowPause();
                _windowPause.title = InGameRapData.musicTitle;
                LSE.enStr strID = LSE.enStr.System_Easy;
                // Difficulty values 1 to 4 choose the label; any other value keeps the Easy
                // default set just above.
                switch (InGameRapData.outside.musicDifficultyData.difficulty)
                {
                    case 1:
                        strID = LSE.enStr.System_Easy;
                        break;
                    case 2:
                        strID = LSE.enStr.System_Normal;
                        break;
                    case 3:
                        strID = LSE.enStr.System_Hard;
                        break;
                    case 4:
                        strID = LSE.enStr.System_Expert;
                        break;
                }
                _windowPause.diffcult = StringIchuManager.getString(strID);
                // setString is called after both strings are assigned and before init.
                _windowPause.setString();
                _windowPause.init();
                // continueWindowの初期化
                _windowContinue = new InGameWindowContinue();
                _windowContinue.disc = DataManager.userStatus.disc_total();
                _windowContinue.init();
                // カウントダウン初期化
                _objectCountDown = new ObjectAnimator(Util.getChildComp<UnityEngine.Animator>(_anchorCenter, _kUICenterCount), Util.AnimationKey.kOff);
                // Unscaled time keeps the countdown animating even when Time.timeScale is zero.
                _objectCountDown.animator.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
                _hideCountDown = new ObjectHide(_objectCountDown.animator.gameObject, ObjectHide.HideType.kPosition, false);
                // キューシートのセット
                _cuesheet = SoundManager.addCueList(path2, false,DataManager.ingameSongDataPath(path2),0);
                _cuesheet.volume((float)DataManager.optionData.bgmLiveVolume);
                // The sound effect sheet is shared with the group skill manager through _seAtom,
                // and both volumes come from the live volume options.
                _seAtom = SoundManager.addCueList(_kSECueSheetName, true, DataManager.seDataPath(_kSECueSheetName), 0).getAtom();
                _seAtom.volume = (float)DataManager.optionData.seLiveVolume;
                _gskm.atomSource = _seAtom;
                _skillScoreUpAnimationKey = 3;
                // ステップ更新開始
                _step = InGameConst.Step.kReadEffect;
                // 読み込みアニメーション用コルーチン開始
                _preAnimation = PreAnimationEffect();
                _submitServer = new InGameSubmitServer();
                // 文字ss変数初期化
                _ssPerfect = new SpriteStduioManager(NGUITools.AddChild(_anchorSpriteStudio, ResourceManager.load<UnityEngine.GameObject>("Data/SS/InGame/InGame_Message/InGame_Message/Prefab/InGame_perfect")));
                _ssFull = new SpriteStduioManager(NGUITools.AddChild(_anchorSpriteStudio, ResourceManager.load<UnityEngine.GameObject>("Data/SS/InGame/InGame_Message/InGame_Message/Prefab/InGame_fullcombo")));
                _ssClear = new SpriteStduioManager(NGUITools.AddChild(_anchorSpriteStudio, ResourceManager.load<UnityEngine.GameObject>("Data/SS/InGame/InGame_Message/InGame_Message/Prefab/InGame_LiveClear")));
            }
            /// <summary>
            /// Empty in this class; afterInit sets it as the icon manager's eventAct, so overrides
            /// can react to event icons.
            /// </summary>
            protected virtual void SetEventEffectAction( int key_, MoveObjectIconManage.MoveObjectIconImageData idata_ )
            {
    
            }
    
            protected virtual void GameSuccessUIOther()
            {
    
            }
    
            /// <summary>
            /// Starts the music info animation and the stage mask together, both with index 0.
            /// </summary>
            protected virtual void PlayStartEffectAnimation()
            {
                _musicInfoAnimator.playAnimation( 0 );
                _musicInfoMaskAnimator.play( 0 );
            }
    
            /// <summary>
            /// The mask is removed through the parent of its animator's object, which takes away
            /// the whole instance added under the stage root, not just the "Mask" child.
            /// </summary>
            protected virtual void DestroyStartEffectAnimation()
            {
    
                UnityEngine.Object.Destroy(_musicInfoAnimator.animator.gameObject);
                UnityEngine.Object.Destroy(_musicInfoMaskAnimator.obj.transform.parent.gameObject);
            }
    
            protected virtual void SetEventPointCount( int point_ )
            {
            }
    
            /// <summary>
            /// Marks the ignition step as done. The assignment inside the condition both records
            /// whether a group skill ignites at the start and plays its animation only in that
            /// case.
            /// </summary>
            protected virtual void PlayGropSkillAnimation()
            {
                _keep.groupSkillStartIgniEnd = true;
                if (
                       ( _keep.groupSkillStartIgni = _gskm.getIgnitionStart() )
                    )
                {
                    _gskm.playAnimation( false );
                }
            }
    
            /// <summary>
            /// Returns its argument unchanged so that overrides can change the result after the
            /// last skill.
            /// </summary>
            protected virtual bool EndLastSkillAfter( bool ret_ )
            {
                return ret_;
            }
    
            protected virtual void  SetSDCharMaterial( int idx_, UnityEngine.Material material_  )
            {
            }
            private bool isCustomDebug()
            {
                return DataManager.customDebug && System.DateTime.Parse(DataManager.userData.birthday).Year == 1192;
            }

            // プレイ中 => 成功
            private void GamePlay()
            {
                if (
                    (_toughnessGauge.toughness > 0) &&
                    !_phoenixFin &&
                    !_continePlay
                )
                {
                    // グループスキル再生中の場合
                    if (_gskm.isAnimtion)
                    {
                        // グループスキル再生
                        _gskm.playAnimation(false);
                    }
                    // The song counts as finished once the play clock reaches _playTime +
                    // _playTimeSpace; the gap lets the last notes and effects end before success.
                    if (
                        (GetTotalSeconds() >= (_playTime + _playTimeSpace))
                    )
                    {
                        // カットイン再生
                        PlayCutIn();
                        _playGame = false;
                        _step = InGameConst.Step.kGameSuccess;
                        _stepRoutine = RatorGameSuccess();
                        // Runs the success coroutine's first step in this same frame; later steps
                        // are driven through _stepRoutine.
                        _stepRoutine.MoveNext();
                    }
                    else
                    {
                        // スキルの実行
                        _skm.invocation();
                        // メイン処理
                        GamePlayMain();
                        // コンボ加算
                        _comboData.update();
                        // カットイン再生
                        PlayCutIn();
                        // The stage dance uses the same offset clock as the notes, so a negative
                        // _timingdelay shifts it earlier by the same amount.
                        _saManager.playAnimation(GetTotalSeconds() + _timingdelay);
                        _saManager.kissEnd();
                        // Each throw raises the next threshold by one multiple of
                        // _kissIgnitionCount. For example, with 50 and a base of 1, the first
                        // throw happens at 50 perfects, then at 100, then at 150.
                        if (_comboData.perfect >= _kissIgnitionCount * _kissBasePoint)
                        {
                            _kissBasePoint += 1;
                            _saManager.kissThrow(_kissIndex);
                        }
                    }
                }
                else
                {
                    int trvalue = 1;
                    // The phoenix path is taken only when the group skill has the phoenix effect,
                    // it has not been used yet, and group skills are enabled for this play.
                    if (
                        _gskm.isPhoenix &&
                        !_gskm.isPhoenixEnd &&
                        InGameRapData.enableGroupSkill
                    )
                    {
                        // 不死鳥アニメーション
                        if (!_gskm.isAnimtion)
                        {
                            // 不死鳥スキル起動
                            inGamePause();
                            _gskm.toughnessIgnitionPhoenix();
                            _toughnessGauge.countUpNonAnimation(_gskm.skillToughnessAgain(InGameRapData.toughness));
                            _phoenixFin = true;
                        }
                        else if (!_gskm.playAnimation(true))
                        {
                            // 不死鳥スキルアニメーション終了
                            inGameReStart();
                            _gskm.isPhoenixEnd = true;
                            _phoenixFin = false;
                        }
                    }
                    else 
                    {
                        // The step switches to failure and the failure coroutine runs its first
                        // step at once, as on the success path.
                        _step = InGameConst.Step.kGameFaild;
                        _stepRoutine = RatorGameFaild();
                        _stepRoutine.MoveNext();
                    }
                    // The gauges are still refreshed on these paths, so the UI shows the revived
                    // or emptied toughness.
                    _scoreGauge.update();
                    _toughnessGauge.update(trvalue);
                }
            }
    
    
            // プレイ中 => コンティニュー
            private void PlayContinue()
            {
                _moveObjectInput.continued();
                _step = InGameConst.Step.kPlay;
                _continePlay = false;
                _scoreGauge.update();
                _toughnessGauge.update(1);
            }
    
            /// <summary>
            /// The offset clock is stored in _keep.times once, so all lanes judge against the same
            /// time in this frame.
            /// </summary>
            protected void GamePlayMain()
            {
                _keep.times = GetTotalSeconds() + _timingdelay;
                _moveObjectInput.update();
                // The loop covers exactly lanes 0 to 3, so the comprehension, effect, score point
                // and judge lists must each hold at least four entries. The loop counter lives in
                // _keep.i rather than in a local.
                for (_keep.i = 0; _keep.i < 4; _keep.i += 1)
                {
                    _moveObjectComprehension[_keep.i].run(_keep.times);
                    _objectEffectList[_keep.i].playEffect();
                    _scorePointList[_keep.i].playAnimation();
                    _objectJudgeList[_keep.i].playAnimation();
                    PlayOtherEffect(_keep.i);
                }
                // Clears the icon manager's per-frame state after all lanes have run.
                _moveObjectIconManage.resetSame();
                // Toughness granted by skills is added before the gauges are redrawn in the same
                // frame.
                _toughnessGauge.countUp(_skm.getToughness());
                _scoreGauge.update();
                _toughnessGauge.update(1);
            }

            protected virtual void PlayOtherEffect(int position_)
            {
    
            }
    
            /// <summary>
            /// The cut-in animation advances only while the cut-in manager reports that it is
            /// playing.
            /// </summary>
            protected virtual void PlayCutIn()
            {
                if (_cutin.play)
                {
                    _cutin.playAnimation();
                }
            }

            /// <summary>
            /// The type parameter is not used; the method returns the note's times value.
            /// </summary>
            private static double NoteTime<T>(MoveObjectDataClass re) where T : class, IMoveObjectComprehension, new()
            {
                return re.times;    
            }

            /// <summary>
            /// Three pooled copies of one touch effect, reused in turn. Active copies wait in a
            /// queue in the order they were started, and the oldest one is checked for completion
            /// each frame.
            /// </summary>
            public class ObjectEventGrpFesEffect
            {
                private const int _kDisplayIdx = 3;
                /// <summary>
                /// Used only as the queue's starting capacity; the queue can still grow past it.
                /// </summary>
                private const int _kQueueLimit = 6;
                private ObjectEventGrpFesEffectData[] _obj;
                private int _listIndex;
                private Queue<ObjectEventGrpFesEffectData> _queue;

                private class ObjectEventGrpFesEffectData
                {
                    private global::UnityEngine.ParticleSystem _ptSystem;
                    private global::UnityEngine.Animator _effectAnimationA;
                    private global::UnityEngine.Animator _effectAnimationB;
                    private bool _ret;
                    /// <summary>
                    /// The effect starts inactive, and its two animators and particle system are
                    /// found by fixed child names.
                    /// </summary>
                    public ObjectEventGrpFesEffectData( global::UnityEngine.GameObject obj_  )
                    {
                        obj = obj_;
                        _effectAnimationA = Util.getChildComp<global::UnityEngine.Animator>(obj_, "InGame_TouchEf01GFa");
                        _effectAnimationB = Util.getChildComp<global::UnityEngine.Animator>(obj_, "InGame_TouchEf01GFb");
                        _ptSystem = Util.getChildComp<global::UnityEngine.ParticleSystem>(obj_, "InGame_TouchPt01GF");
                        obj.SetActive(false);
                    }
    
                    public global::UnityEngine.GameObject obj { get; private set; }
    
                    /// <summary>
                    /// A call on an inactive effect only activates it and returns false. Once it is
                    /// active, it returns true when the first animator has finished at least one
                    /// full pass (normalized time ≥ 1).
                    /// </summary>
                    public bool playEffect()
                    {
                        _ret = false;
                        if (!obj.activeInHierarchy)
                        {
                            obj.SetActive(true);
                        }
                        else
                        {
                            _ret = _effectAnimationA.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f;
                        }
                        return _ret;
                    }
    
                    /// <summary>
                    /// Restarts the particles and both animators from time 0 on layer 0 without
                    /// toggling the object.
                    /// </summary>
                    public void replayEffect()
                    {
                        _ptSystem.Play();
                        _effectAnimationA.Play(0, 0, 0);
                        _effectAnimationB.Play(0, 0, 0);
                    }
                }
    
                /// <summary>
                /// All three copies are created up front under parent_, so no instance is created
                /// during play.
                /// </summary>
                public ObjectEventGrpFesEffect(global::UnityEngine.GameObject effectObject_, global::UnityEngine.GameObject parent_)
                {
                    _obj = new ObjectEventGrpFesEffectData[_kDisplayIdx];
                    for (int idx = 0; idx < _kDisplayIdx; idx++)
                    {
                        _obj[idx] = new ObjectEventGrpFesEffectData(NGUITools.AddChild(parent_, effectObject_));
                    }
                    _queue = new Queue<ObjectEventGrpFesEffectData>(_kQueueLimit);
                    _listIndex = 0;
                }

                /// <summary>
                /// Slots are used in turn 0, 1, 2, 0. A free slot is activated. If the slot is
                /// still active, the oldest queued effect is restarted instead. Either way, the
                /// slot is queued as the newest effect.
                /// </summary>
                public void increment()
                {
                    if (_listIndex >= _kDisplayIdx)
                    {
                        _listIndex = 0;
                    }
                    if (!_obj[_listIndex].obj.activeInHierarchy)
                    {
                        _obj[_listIndex].obj.SetActive(true);
                    }
                    else
                    {
                        _queue.Dequeue().replayEffect();
                    }
                    _queue.Enqueue(_obj[_listIndex]);
                    _listIndex++;
                }

                /// <summary>
                /// Only the head of the queue is checked, so at most one finished effect is hidden
                /// per call, and later effects wait until the ones before them have finished.
                /// </summary>
                public void playEffect()
                {
                    if (
                            _queue.Count > 0 &&
                            _queue.Peek().playEffect()
                        )
                    {
                        _queue.Dequeue().obj.SetActive(false);
                    }
                }
            }
                    
            /// <summary>
            /// Shows an event point total as digit sprites and plays a short animation on each
            /// increase.
            /// </summary>
            public class InGameEventPointClass
            {
                private global::UnityEngine.GameObject _object;
                private ObjectAnimator _animCtrlPoint;
                private UISprite[] _spriteNumList;
                private string _spriteNumName;
                private int _touchCounter = 0;
                private string[] _spriteArray;
                private int _num;
                public InGameEventPointClass(){}

                public int touchPoint
                {
                    get{return _touchCounter;}
                }

                /// <summary>
                /// The setter is public and the getter private, so the bonus can only be read
                /// inside this class.
                /// </summary>
                public byte baseCount
                {
                    private get; set;
                }

                /// <summary>
                /// Expects child sprites named from Num_1 up to Num_&lt;num_&gt; under the
                /// animator's object. The digit sprite prefix is the first sprite's name minus its
                /// last character, e.g. "num_0" becomes "num_".
                /// </summary>
                public void init( global::UnityEngine.GameObject object_, global::UnityEngine.Animator anim_, int num_ )
                {
                    _object = object_;
                    _animCtrlPoint = new ObjectAnimator( anim_, Util.AnimationKey.kOn );
                    _animCtrlPoint.animator.enabled = false;
                    _num = num_;
                    _spriteNumList = new UISprite[ _num ];
                    for ( int idx = 1 ; idx <= _num ; idx ++ )
                    {
                        _spriteNumList[ idx - 1 ] = Util.getChildComp<UISprite>( _animCtrlPoint.animator.gameObject, "Num_" + Util.padInt2Str( idx, 1 ) );
                    }
                    var t1 = _spriteNumList[0].spriteName;
                    _spriteNumName = t1.Substring(0, t1.Length - 1);
                    _spriteArray = Util.getStringArrayFromNum(_spriteNumName);
                    _touchCounter = 0;
                    SetValue();
                }

                /// <summary>
                /// The first call after a start only clears onceStart, and later calls turn the
                /// animator off if it is still on, which ends the animation after one update.
                /// </summary>
                public void playAnimation()
                {
                    if (_animCtrlPoint.onceStart)
                    {
                        _animCtrlPoint.onceStart = false;
                    }
                    else if (_animCtrlPoint.enabled)
                    {
                        _animCtrlPoint.disable();
                    }
                }

                /// <summary>
                /// Each touch adds baseCount on top of the given value; for example, a baseCount of
                /// 2 and val_ of 3 add 5. The display is then refreshed and animation 20 is played.
                /// </summary>
                public void countUp(int val_)
                {
                    _touchCounter += baseCount + val_;
                    SetValue();
                    _animCtrlPoint.playAnimation( 20 );
                }

                /// <summary>
                /// Updates the digit sprites to show the counter across _num digits.
                /// </summary>
                private void SetValue()
                {
                    Util.numVisibledPosition(_touchCounter, _num, ref _spriteArray, ref _spriteNumList);
                }
            }
            #region EffectTour
            public partial class ObjectEventTourEffect
            {
                /// <summary>
                /// Three pooled copies, with a queue capacity of four; the increment and playEffect
                /// logic is the same as in ObjectEventGrpFesEffect.
                /// </summary>
                private const int _kDisplayIdx = 3;
                private const int _kQueueLimit = 4;
                private ObjectEventTourEffectData[] _obj;
                private int _listIndex;
                private Queue<ObjectEventTourEffectData> _queue;
                private partial class ObjectEventTourEffectData
                {
                    private global::UnityEngine.ParticleSystem _ptSystem;
                    private global::UnityEngine.Animator _effectAnimationA;
                    private global::UnityEngine.Animator _effectAnimationB;
                    private bool _ret;
    
                }
                /// <summary>
                /// Like the group effect, but each pooled copy's data object also receives key_.
                /// </summary>
                public ObjectEventTourEffect(global::UnityEngine.GameObject effectObject_, global::UnityEngine.GameObject parent_, string key_)
                {
                    _obj = new ObjectEventTourEffectData[_kDisplayIdx];
                    for (int idx = 0; idx < _kDisplayIdx; idx++)
                    {
                        _obj[idx] = new ObjectEventTourEffectData(NGUITools.AddChild(parent_, effectObject_), key_);
                    }
                    _queue = new Queue<ObjectEventTourEffectData>(_kQueueLimit);
                    _listIndex = 0;
                }

                /// <summary>
                /// Uses slots in turn and restarts the oldest queued effect when the slot is still
                /// active, as in ObjectEventGrpFesEffect.increment.
                /// </summary>
                public void increment()
                {
                    if (_listIndex >= _kDisplayIdx)
                    {
                        _listIndex = 0;
                    }
                    if (!_obj[_listIndex].obj.activeInHierarchy)
                    {
                        _obj[_listIndex].obj.SetActive(true);
                    }
                    else
                    {
                        _queue.Dequeue().replayEffect();
                    }
                    _queue.Enqueue(_obj[_listIndex]);
                    _listIndex++;
                }

                /// <summary>
                /// Hides the oldest effect only after its data reports completion, and at most one
                /// effect per call.
                /// </summary>
                public void playEffect()
                {
                    if (
                            _queue.Count > 0 &&
                            _queue.Peek().playEffect()
                        )
                    {
                        _queue.Dequeue().obj.SetActive(false);
                    }
                }
            }
            #endregion
        }
    }
}
