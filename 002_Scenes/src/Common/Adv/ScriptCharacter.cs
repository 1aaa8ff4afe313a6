/*
 * Drives one scripted adventure-scene character. setCharacter starts asynchronous loads of a body
 * texture and a face atlas and sets default state. makeObject binds a scene object under the
 * character UI root and caches its Ctrl_Chr, Img_Chr and Img_Chr_Face children, which View,
 * SetDepth and setEffect then fill in. Each update runs updateCommand for animator speed,
 * face-frame cycling and deferred depth changes through the shared ScriptCoroutine. Move steps
 * _talkBackFlag from 1 to 2 to 3 as movement stops, and removeObject waits until the command queue
 * is empty. End destroys the cached objects, while Release only drops the references.
 */
namespace Common.Adv
{
    using System.Collections.Generic;
    using PrideRia;
    using Scenes.Common;
    using UnityEngine;

    public class ScriptCharacter : ScriptObject
    {
        /// <summary>
        /// Body texture depth used for kFront in SetDepth; the face sprite is placed one lower, at
        /// -8, so it draws beneath the body texture.
        /// </summary>
        private const int DEPTH_FRONT = -7;
        private Texture _image = null;
        private Animator _anime = null;
        /// <summary>
        /// Depth requests: setCharacter seeds one kFront entry, setCharaDepth overwrites index 0,
        /// getCharaDepth reads the last entry, and SetDepth switches on index 0 after trimming the
        /// head when more than one entry exists.
        /// </summary>
        private List<DepthNum> _depth;
        private GameObject _ctrl = null;
        private GameObject _body = null;
        private GameObject _face = null;
        private GameObject _fuki = null;
        private GameObject _scale_b = null;
        private GameObject _effectF = null;
        private GameObject _effectB = null;
        private bool _viewFlag = false;
        private bool _effectFlag = false;
        private bool _depthChangeFlag = false;
        private bool _fukiOpen = false;
        private bool _fukiClose = false;
        private bool _animatorFlag = false;
        private bool _scalingFlag = false;
        /// <summary>
        /// Stage value shared by Move, backCharaAct and CharaCommandEndCheck. setCharacter starts
        /// it at 3 and SetTalkPosition sets 2. Once movement stops, Move advances 1 to 2 and 2 to
        /// 3. backCharaAct acts only at 2.
        /// </summary>
        private int _talkBackFlag = 0;
        private bool _mepatiFlag = false;
        private bool _jumpFlag = false;
        private bool _jumpEnd = false;
        private bool _shakeFlag = false;
        private bool _effectFadFlag = false;
        /// <summary>
        /// Raised by SetTalkPosition when it starts its own move. Move clears it at stage 1, and
        /// CharaCommandEndCheck consumes it to hand the next queued command to MoveCommand instead
        /// of ending the current one.
        /// </summary>
        private bool _talkBackMoveFlag = false;
        private bool _commandEndWait = false;
        private UIAtlas _atlas;
        private string _fileName;
        private string _faceName;
        private string _fukiName;
        private int _faceNum = 0;
        /// <summary>
        /// Counts mepati calls; compared with _mepatinum to choose face frame 1 or 2, and reset to
        /// 0 at _mepatinum + 20.
        /// </summary>
        private int _mepaticnt = 0;
        private int _mepatinum = 0;
        /// <summary>
        /// Pattern index passed to mepatiList; it starts from a random value modulo 10 and
        /// increments after each full mepati cycle, with mepatiList wrapping values above 9.
        /// </summary>
        private int _mepatiPattern;
        /// <summary>
        /// Countdown decremented on every ShakeCheck call; the animation-finished test there only
        /// counts once this has dropped below zero.
        /// </summary>
        private int _animWait;
        private int _effectType;
        private short _iconX = 0;
        private short _iconY = 0;
        private float _shakeCount;
        private float _scalingSpeed;
        /// <summary>
        /// Scale factor: SetTalkPosition resets it to 1 and the 表示 key in KeyPosChange sets 1.09,
        /// and both also raise _scalingFlag.
        /// </summary>
        private float _magnification;
        private RandomNumber rn;
        private GameObject _character = null;
        private GameObject _charaObject = null;
        private bool _removeFlag = false;
        /// <summary>
        /// Coroutine runner on the Adv/Main object, looked up in setCharacter; updateCommand uses
        /// it to run SetDepth later rather than inside the update call.
        /// </summary>
        private ScriptCoroutine _scc;
        
        public ScriptCharacter()
        {
        }

        /// <summary>
        /// Stores the names and the character object, then requests the same bundle twice: one
        /// callback loads the texture named after the file, and the other loads a face prefab whose
        /// name swaps Chr010 for Chr011. act_ runs if a request or its callback throws. _image and
        /// _atlas stay null until those callbacks run. All motion, face, depth and timing state is
        /// then reset, so call this before makeObject.
        /// </summary>
        public void setCharacter(string objectName_ ,string fileName_, GameObject character_, System.Action act_)
        {
            _objectName = objectName_;
            _fileName = fileName_;
            _character = character_;
            _charaObject= null;
            _talkBackMoveFlag = false;

            // GameObject.Find returns null when Adv/Main is absent, and the GetComponent call then
            // throws, so that object must exist in the scene.
            _scc = GameObject.Find("Adv/Main").GetComponent<ScriptCoroutine>();

            try
            {
                ResourceManager.loadAsync(_fileName, (ab) =>
                {
                    try
                    {
                        _image = ab.LoadAsset(_fileName , typeof(Texture2D)) as Texture2D;
                    }
                    catch
                    {
                        act_();
                    }
                });
            }
            catch 
            {
                act_();
            }

            // A new list on every call, so a reused instance starts again from the single kFront
            // entry.
            _depth = new List<DepthNum>();
            _depth.Add(DepthNum.kFront);

            var abName = _fileName;
            // For example, a file name of Chr010_x gives a face name of Chr011_x, which is both
            // the prefab looked up below and the prefix View uses for sprite names.
            _faceName = _fileName.Replace("Chr010", "Chr011");
            try
            {
                ResourceManager.loadAsync(abName, (ab) =>
                {
                    try
                    {
                        // The loaded prefab is instantiated, cloned again under AnchorCenter by
                        // NGUITools.AddChild, and the first instance is destroyed; only the
                        // UIAtlas on the child is kept.
                        GameObject faceLoadObj = Object.Instantiate(ab.LoadAsset(_faceName, typeof(GameObject)) as GameObject);
                        GameObject faceObj = NGUITools.AddChild(GameObject.Find("UI Root_Chr/UICamera/AnchorCenter"), faceLoadObj);
                        Object.Destroy(faceLoadObj);
                        _atlas = faceObj.GetComponent<UIAtlas>();
                    }
                    catch
                    {
                        act_();
                    }
                });
            }
            catch 
            {
                act_();
            }
                

            // Defaults: move speed 1, face frame 1, no pending move or depth change, view refresh
            // pending, no easing, scale 1 with step 0.013, and alpha mode 0, in which MoveAlpha
            // leaves _alpha unchanged.
            _moveSpeed = 1;
            _faceNum = 1;
            _depthChangeFlag = false;
            _moveFlag = false;
            _viewFlag = true;
            _accelerationDeceleration = 0;
            _magnification = 1f;
            _scalingSpeed = 0.013f;
            _moveAlpha = 0;

            rn = new RandomNumber();
            // Random starting pattern for mepati; for example, a random value of 37 gives pattern
            // 7 and a first threshold of 170 calls.
            _mepatiPattern = (int)rn.getRand() % 10;
            _mepatinum = mepatiList(_mepatiPattern);

            // Stage 3 means no talk-back move is pending, so Move ends commands through the base
            // path until SetTalkPosition sets 2.
            _talkBackFlag = 3;
            this._removeFlag = false;
            this._animWait = 3;
            // The Rect's x and y hold the target position; KeyPosChange stores its reversal
            // argument in the width.
            _objePos = new Rect(0f, 0f, 1f, 1f);
        }

        public void setMoveSpeed(int moveSpeed_)
        {
            _moveSpeed = moveSpeed_;
        }

        /// <summary>
        /// A single space is the default and means there is no target. Any other key goes through
        /// KeyPosChange with reversal 1, and an unrecognised key yields a target of (999, 999).
        /// </summary>
        public override void setMoveFlag(bool moveFlag_, string moveTarget_ = " ")
        {
            _moveFlag = moveFlag_;

            if (moveTarget_ != " ")
                _objePos = KeyPosChange(moveTarget_ ,1);
        }

        /// <summary>
        /// Only records the request; updateCommand sees _depthChangeFlag and schedules SetDepth
        /// through the coroutine runner.
        /// </summary>
        public void setCharaDepth(DepthNum depth_)
        {
            _depth[0] = depth_;
            _depthChangeFlag = true;
        }

        /// <summary>
        /// With a live object, this moves it and copies the resulting position into _objePos;
        /// without one, only the target is stored, and makeObject applies it later.
        /// </summary>
        public override void setPos(float posX_ = 0, float posY_ = 0)
        {
            Vector3 pos = new Vector3(posX_, posY_);

            if (_gameObject != null)
            {
                _gameObject.transform.localPosition = pos;
                _objePos = new Rect(_gameObject.transform.localPosition.x, _gameObject.transform.localPosition.y ,1 ,1);
            }
            else
            {
                setObjPos(posX_, posY_);
            }
        }

        public void setObjPos(float posX_ = 0, float posY_ = 0)
        {
            _objePos = new Rect(posX_, posY_, 1, 1);
        }

        /// <summary>
        /// setCtrl first tries to find Ctrl_Chr; without it this call does nothing.
        /// </summary>
        public override void setAlpha(float alpha_)
        {
            setCtrl();

            if (_ctrl != null)
            {
                var prc = _ctrl.GetComponent(typeof(UIPanel)) as UIPanel;

                prc.alpha = alpha_;
            }
        }

        public void setFaceNum(int faceNum_)
        {
            _faceNum = faceNum_;
        }

        /// <summary>
        /// Reads the last entry while SetDepth switches on the first; with the single entry seeded
        /// in setCharacter, both are the same.
        /// </summary>
        public DepthNum getCharaDepth()
        {
            return _depth[_depth.Count-1];
        }

        public string getFaceName()
        {
            return _faceName;
        }

        public int getFaceNum()
        {
            return _faceNum;
        }

        public UIAtlas getAtlas()
        {
            return _atlas;
        }

        public Texture getTexture()
        {
            return _image;
        }

        /// <summary>
        /// Runs makeObject if no scale object is cached, then always searches again by name under
        /// AnchorCenter, so the result is null once the object no longer carries _objectName.
        /// </summary>
        public GameObject getScaleGameObject()
        {
            if (_scale_b == null)
            {
                makeObject();
            }

            _scale_b = GameObject.Find("UI Root_Chr/UICamera/AnchorCenter/" + _objectName);

            return _scale_b;
        }

        public GameObject getFukiObject()
        {
            return _fuki;
        }

        public GameObject getCtrlObject()
        {
            return _ctrl;
        }

        public GameObject getChrObject()
        {
            return _charaObject;
        }
        /// <summary>
        /// Returns an empty string when nothing is bound; removeObject compares this name with
        /// _objectName to tell whether the bound object still belongs to this character.
        /// </summary>
        public string getChrObjectName()
        {
            if (_charaObject != null)
            {
                return _charaObject.name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks up fukiName_ under this character's Link_Fuki; the child name must carry two
        /// (Clone) suffixes. A missing path part makes a lookup return null and the next access
        /// throw. The result is cached in _fuki for FukiOpen and FukiClose.
        /// </summary>
        public GameObject getFukiObject(string fukiName_)
        {
            var fuki_ = GameObject.Find("UI Root_Chr/UICamera/AnchorCenter").transform.FindChild(_objectName + "/Ctrl_Chr/Link_Fuki").transform.FindChild(fukiName_ + "(Clone)(Clone)/Ctrl_FukiBase");
            _fuki = fuki_.gameObject;

            return _fuki;
        }

        /// <summary>
        /// Binds the scene object before returning this instance.
        /// </summary>
        public override object getMyself()
        {
            makeObject();

            return this;
        }

        /// <summary>
        /// Clears the depth requests and passes every cached object, including the character given
        /// to setCharacter, to DestroyCheck before the base cleanup runs.
        /// </summary>
        public override void End()
        {
            _depth.Clear();
            DestroyCheck(_ctrl);
            DestroyCheck(_body);
            DestroyCheck(_face);
            DestroyCheck(_fuki);
            DestroyCheck(_scale_b);
            DestroyCheck(_effectF);
            DestroyCheck(_effectB);
            DestroyCheck(_character);
            DestroyCheck(_charaObject);

            base.End();
        }
            
        /// <summary>
        /// Only drops references and destroys nothing; call End first to destroy the objects.
        /// </summary>
        public override void Release()
        {
            _image = null;
            _ctrl = null;
            _body = null;
            _face = null;
            _fuki = null;
            _scale_b = null;
            _effectF = null;
            _effectB = null;
            _character = null;
            _charaObject = null;
            _scc = null;

            base.Release();
        }

        /// <summary>
        /// Starts the talk-position move only at stage 2, and only while no such move is already
        /// under way.
        /// </summary>
        public void backCharaAct()
        {
            if (_talkBackFlag == 2 && _talkBackMoveFlag == false)
            {
                SetTalkPosition();
            }
        }

        /// <summary>
        /// On the first call it binds _gameObject itself, which must be set. If the bound object
        /// has since taken another name, it binds the ChrObj child of AnchorCenter instead. The
        /// bound object is then deactivated, renamed to _objectName, set fully opaque, and its
        /// children are cached. Every call finally sets y to 1, keeping the stored x, and resets
        /// the scale object to 1.
        /// </summary>
        public void makeObject()
        {
            scriptObjLog("makeObject :" + _objectName);

            if (_charaObject == null)
            {
                scriptObjLog("makeObject :" + _objectName + " make");

                scriptObjLog("pos " + _gameObject.transform.localPosition.x.ToString());

                _charaObject = _gameObject;

                // Left inactive here; activeCtrl is the explicit way to show it again.
                _charaObject.SetActive(false);
                _charaObject.name = _objectName;
                setGameObject(_charaObject);

                setAlpha(1f);

                _viewFlag = true;
                _ctrl = _charaObject.transform.Find("Ctrl_Chr").gameObject as GameObject;
                _scale_b = GameObject.Find("UI Root_Chr/UICamera/AnchorCenter/" + _objectName);
                _face = _charaObject.transform.Find("Ctrl_Chr/Img_Chr_Face").gameObject as GameObject;
                _body = _charaObject.transform.Find("Ctrl_Chr/Img_Chr").gameObject as GameObject;

                setPos(_objePos.x, _objePos.y);
            }
            else
            {
                if (_charaObject.name != _objectName)
                {
                    scriptObjLog("makeObject :" + _objectName + " search");

                    // If AnchorCenter has no ChrObj child, FindChild returns null and the
                    // .gameObject access throws.
                    _charaObject = GameObject.Find("UI Root_Chr/UICamera/AnchorCenter").transform.FindChild("ChrObj").gameObject;

                    _charaObject.SetActive(false);
                    _charaObject.name = _objectName;
                    setGameObject(_charaObject);

                    setAlpha(1f);

                    _viewFlag = true;
                    _ctrl = _charaObject.transform.Find("Ctrl_Chr").gameObject as GameObject;
                    _scale_b = GameObject.Find("UI Root_Chr/UICamera/AnchorCenter/" + _objectName);
                    _face = _charaObject.transform.Find("Ctrl_Chr/Img_Chr_Face").gameObject as GameObject;
                    _body = _charaObject.transform.Find("Ctrl_Chr/Img_Chr").gameObject as GameObject;

                    setPos(_objePos.x ,_objePos.y);
                }
            }
                
            setPos(_objePos.x, 1);

            Vector3 scale = new Vector3(1f, 1f);
            _scale_b.transform.localScale = scale;
        }

        /// <summary>
        /// Sets _removeFlag and returns while commands remain queued; Move and CharaCommandEndCheck
        /// call this again after ending a command. Once the queue is empty, it drops the cached
        /// children. If the object still carries this name, it keeps the object's position in
        /// _objePos and renames it ChrObj, which makes it the object makeObject's search branch
        /// finds.
        /// </summary>
        public void removeObject()
        {
            scriptObjLog("removeObject :" + _objectName);

            _removeFlag = true;
            if (_command.Count <= 0)
            {
                scriptObjLog("removeObject :" + _objectName + " remove");

                _removeFlag = false;

                _ctrl = null;
                _scale_b = null;
                _fuki = null;
                _body = null;
                _face = null;
                if (getChrObjectName() == _objectName)
                {
                    setPos(_charaObject.transform.localPosition.x, _charaObject.transform.localPosition.y);
                    _charaObject.name = "ChrObj";
                }
                _charaObject = null;
                setGameObject(null);
            }
        }

        public void activeCtrl(bool active_)
        {
            if (_charaObject != null)
            {
                _charaObject.SetActive(active_);
            }

            if (_gameObject != null)
            {
                _gameObject.SetActive(active_);
            }
        }

        /// <summary>
        /// Finds Ctrl_Chr lazily by global path, activating _gameObject first because
        /// GameObject.Find skips inactive objects. An empty animeName_ plays nothing, and succes_
        /// runs only when Ctrl_Chr was found.
        /// </summary>
        public void setCtrl(string animeName_ = "",System.Action succes_ = null)
        {
            if (_ctrl == null && _gameObject != null)
            {
                _gameObject.SetActive(true);
                _ctrl = GameObject.Find(_objectName + "/Ctrl_Chr") as GameObject;
            }

            if (_ctrl != null)
            {
                if (animeName_ != string.Empty)
                {
                    _ctrl.GetComponent<Animator>().Play(animeName_);
                }

                if (succes_ != null)
                {
                    succes_();
                }
            }
        }

        /// <summary>
        /// Applies the render order for index 0: panel depth 0, -1 or -2, and body texture depth
        /// -7, -9 or -11 with the matching shader, with the face one lower. For example, kCenter
        /// puts the body at -9 and the face at -10. The atlas material's shader is replaced, which
        /// affects every sprite drawn with that atlas. Nothing happens without _gameObject; _atlas
        /// must already be loaded.
        /// </summary>
        public void SetDepth(System.Action act_ = null)
        {
            scriptObjLog("SetDepth :" + _objectName);

            if (_gameObject != null)
            {

                if (_body == null)
                {
                    _body = _charaObject.transform.FindChild("Ctrl_Chr/Img_Chr").gameObject as GameObject;
                }

                if (_face == null)
                {
                    _face = _charaObject.transform.FindChild("Ctrl_Chr/Img_Chr_Face").gameObject as GameObject;
                }

                setCtrl();

                // Trims the head entry when more than one exists, so the switch reads the entry
                // that follows it.
                if (_depth.Count > 1)
                {
                    _depth.Remove(_depth[0]);
                }

                var utr = _body.GetComponent(typeof(UITexture)) as UITexture;
                var usp = _face.GetComponent(typeof(UISprite)) as UISprite;
                var prc = _ctrl.GetComponent(typeof(UIPanel)) as UIPanel;
                switch (_depth[0])
                {
                    case DepthNum.kBack:
                        prc.depth = -2;
                        utr.shader = (Shader)Resources.Load("Documents/Adv/FaceBase_1st");
                        utr.depth = -11;
                        _atlas.spriteMaterial.shader = (Shader)Resources.Load("Documents/Adv/FaceCut_1st");
                        usp.depth = utr.depth - 1;
                        usp.atlas = _atlas;
                        break;
                    case DepthNum.kCenter:
                        prc.depth = -1;
                        utr.shader = (Shader)Resources.Load("Documents/Adv/FaceBase_2nd");
                        utr.depth = -9;
                        _atlas.spriteMaterial.shader = (Shader)Resources.Load("Documents/Adv/FaceCut_2nd");
                        usp.depth = utr.depth - 1;
                        usp.atlas = _atlas;
                        break;
                    //手前
                    case DepthNum.kFront:
                        prc.depth = 0;
                        utr.shader = (Shader)Resources.Load("Documents/Adv/FaceBase_3rd");
                        utr.depth = DEPTH_FRONT;
                        _atlas.spriteMaterial.shader = (Shader)Resources.Load("Documents/Adv/FaceCut_3rd");
                        usp.depth = utr.depth - 1;
                        usp.atlas = _atlas;
                        break;
                }

                // act_ runs synchronously, before the pending-change flag is cleared.
                if (act_ != null)
                {
                    act_();
                }
                _depthChangeFlag = false;
            }
        }


        public override void update()
        {
            updateCommand();
        }
            
        /// <summary>
        /// Pushes the loaded texture and the current face sprite onto the children, finding them
        /// first if needed. For example, face Chr011_x with frame 2 selects sprite Chr011_x_02.
        /// _viewFlag clears only when both children were present.
        /// </summary>
        public void View()
        {
            if (this._body == null && _charaObject != null)
            {
                _body = _charaObject.transform.Find("Ctrl_Chr/Img_Chr").gameObject as GameObject;
            }

            if (_body != null)
            {
                var utr = _body.GetComponent(typeof(UITexture)) as UITexture;
                utr.mainTexture = _image;
            }

            if (this._face == null && _charaObject != null)
            {
                _face = _charaObject.transform.Find("Ctrl_Chr/Img_Chr_Face").gameObject as GameObject;
            }

            if (_face != null)
            {
                var usp = _face.GetComponent(typeof(UISprite)) as UISprite;
                usp.atlas = _atlas;
                usp.spriteName = _faceName + "_0" + _faceNum;
            }

            if (_body != null &&  _face != null)
            {
                _viewFlag = false;
            }
        }

        public void setMepati(bool mepatiFlag_)
        {
            _mepatiFlag = mepatiFlag_;
        }

        public void setWait(float wait_)
        {
            _waitTime = wait_;
        }

        /// <summary>
        /// Replaces any current effects with clones placed at the character's position, so
        /// _gameObject must be set. For type 1 or lower, priority 0 clones effect1_ under the SS2
        /// view, 1 clones effect2_ under SS3, 2 clones both, and other priorities add nothing.
        /// Higher types clone only effect2_. Each source is switched on just while it is cloned, so
        /// clones start active and sources end inactive.
        /// </summary>
        public void setEffect(short effectType_, short priority_, GameObject effect1_, GameObject effect2_)
        {
            clearEffect();

            _effectType = effectType_;
            _effectFlag = true;

            var frontEffectBase  = GameObject.Find("UI Root_3D/Camera_SS2/View");
            var backEffectBase   = GameObject.Find("UI Root_3D/Camera_SS3/View");

            var pos = new Vector3(_gameObject.transform.localPosition.x , _gameObject.transform.localPosition.y);
            if (_effectType <= 1)
            {
                switch (priority_)
                {
                    case 0:
                        {
                            GameObject loadFrontEffect = effect1_;

                            loadFrontEffect.SetActive(true);

                            _effectF = NGUITools.AddChild(frontEffectBase, loadFrontEffect);

                            _effectF.SetActive(true);
                            _effectF.transform.localPosition = pos;
                            _effectF.transform.localScale = loadFrontEffect.transform.localScale;
                            _effectF.transform.localRotation = loadFrontEffect.transform.localRotation;
                            loadFrontEffect.SetActive(false);
                            break;
                        }
                    case 1:
                        {

                            GameObject loadBackEffect = effect2_;

                            loadBackEffect.SetActive(true);
                            _effectB = NGUITools.AddChild(backEffectBase, loadBackEffect);

                            _effectB.SetActive(true);
                            _effectB.transform.localPosition = pos;
                            _effectB.transform.localScale = loadBackEffect.transform.localScale;
                            _effectB.transform.localRotation = loadBackEffect.transform.localRotation;
                            loadBackEffect.SetActive(false);
                            break;
                        }
                    case 2:
                        {
                            GameObject loadFrontEffect = effect1_;
                            GameObject loadBackEffect = effect2_;

                            loadFrontEffect.SetActive(true);
                            loadBackEffect.SetActive(true);

                            _effectF = NGUITools.AddChild(frontEffectBase, loadFrontEffect);
                            _effectB = NGUITools.AddChild(backEffectBase, loadBackEffect);

                            _effectF.SetActive(true);
                            _effectF.transform.localPosition = pos;
                            _effectF.transform.localScale = loadFrontEffect.transform.localScale;
                            _effectF.transform.localRotation = loadFrontEffect.transform.localRotation;

                            _effectB.SetActive(true);
                            _effectB.transform.localPosition = pos;
                            _effectB.transform.localScale = loadBackEffect.transform.localScale;
                            _effectB.transform.localRotation = loadBackEffect.transform.localRotation;
                            loadFrontEffect.SetActive(false);
                            loadBackEffect.SetActive(false);
                            break;
                        }
                }
            }
            else
            {
                GameObject loadBackEffect = effect2_;

                loadBackEffect.SetActive(true);

                _effectB = NGUITools.AddChild(backEffectBase, loadBackEffect);
                _effectB.SetActive(true);
                _effectB.transform.localPosition = pos;
                _effectB.transform.localScale = loadBackEffect.transform.localScale;
                _effectB.transform.localRotation = loadBackEffect.transform.localRotation;

                loadBackEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Destroys the clones immediately, whereas stopEffect keeps them and only plays
        /// Adv_Pt_Off.
        /// </summary>
        public void clearEffect()
        {
            _effectFlag = false;
            if (_effectF != null)
            {
                Object.Destroy(_effectF);
                _effectF = null;
            }

            if (_effectB != null)
            {
                Object.Destroy(_effectB);
                _effectB = null;
            }
        }

        public void stopEffect()
        {
            _effectFlag = false;

            if (_effectF != null)
            {
                var ptAnime = _effectF.GetComponent<Animator> ();
                ptAnime.Play("Adv_Pt_Off");
            }

            if (_effectB != null)
            {
                var ptAnime = _effectB.GetComponent<Animator>();
                ptAnime.Play("Adv_Pt_Off");
            }
        }

        /// <summary>
        /// Moves the existing effect clones to the character's current position and plays Adv_Pt_On
        /// on each; requires _gameObject.
        /// </summary>
        public void Effect()
        {
            var pos = new Vector3(_gameObject.transform.localPosition.x , _gameObject.transform.localPosition.y);

            if (_effectF != null)
            {
                _effectF.transform.localPosition = pos;

                var ptAnime = _effectF.GetComponent<Animator>();
                ptAnime.Play("Adv_Pt_On");
            }

            if (_effectB != null)
            {
                _effectB.transform.localPosition = pos;

                var ptAnime = _effectB.GetComponent<Animator>();
                ptAnime.Play("Adv_Pt_On");
            }
        }

        public void isAnimatorFlag(bool flag_)
        {
            _animatorFlag = flag_;
        }

        public void setAnimator(Animator anime_)
        {
            _anime = anime_;
        }

        public ScriptCoroutine getScriptCoroutine()
        {
            return _scc;
        }

        protected override void MoveCommand(short command_)
        {

        }

        /// <summary>
        /// On each update it adjusts animator speed while _animatorFlag is set and steps the face
        /// frame while _mepatiFlag is set. A pending depth change is handed to the coroutine runner
        /// as kWFEF with 0, and the flag clears at once, so one request schedules one SetDepth.
        /// </summary>
        protected override void updateCommand()
        {
            if (_animatorFlag)
            {
                AnimeCheck();
            }

            if (_mepatiFlag)
            {
                mepati();
            }
                
            if (_depthChangeFlag)
            {
                System.Action act = () => 
                {
                    SetDepth();
                };
                _scc.startCoroutine(act, ScriptCoroutine.CoroutineType.kWFEF, 0);

                _depthChangeFlag = false;
            }
        }

        /// <summary>
        /// Needs _fuki and _fukiName set. Stripping Adv_ turns Adv_Foo into the state Foo_In, and
        /// raising _animatorFlag lets AnimeCheck control that animator's speed.
        /// </summary>
        private void FukiOpen()
        {
            _fuki.SetActive(true);
            string fukiAnimName = _fukiName.Replace("Adv_", string.Empty);
            _fuki.GetComponent<Animator>().Play(fukiAnimName + "_In");
            _anime = _fuki.GetComponent<Animator>();
            _fukiOpen = false;
            _animatorFlag = true;
        }

        /// <summary>
        /// Plays the matching _Out state without deactivating the object, and likewise hands its
        /// animator to AnimeCheck.
        /// </summary>
        private void FukiClose()
        {
            string fukiAnimName = _fukiName.Replace("Adv_", string.Empty);
            _fuki.GetComponent<Animator>().Play(fukiAnimName + "_Out");
            _anime = _fuki.GetComponent<Animator>();
            _fukiClose = false;
            _animatorFlag = true;
        }

        /// <summary>
        /// Stops moving when the object sits exactly on the target; otherwise MoveCheck advances
        /// it, and a missing object also counts as stopped. Once stopped, stage 1 becomes 2 and
        /// ends the command, stage 2 becomes 3 and goes through CharaCommandEndCheck, and any other
        /// stage ends through the base class and retries a deferred removeObject.
        /// </summary>
        protected override void Move()
        {
            if (_gameObject != null)
            {
                if (_gameObject.transform.localPosition.x == _objePos.x 
                    && _gameObject.transform.localPosition.y == _objePos.y)
                {
                    _moveFlag = false;
                }
                else
                {
                    MoveCheck();
                }
            }
            else
            {
                _moveFlag = false;
            }

            if (!_moveFlag && _talkBackFlag == 1)
            {
                _talkBackFlag = 2;
                _talkBackMoveFlag = false;

                CommandEndCheck();
            }
            else if (!_moveFlag && _talkBackFlag == 2)
            {
                _talkBackFlag = 3;
                CharaCommandEndCheck();
            }
            else if (!_moveFlag)
            {
                base.CommandEndCheck();
                if (_removeFlag)
                {
                    removeObject();
                }
            }
        }
            
        /// <summary>
        /// Cycles the face frame: frame 1 while the counter is below _mepatinum, frame 2 for the
        /// next 20 counts, then a reset to the next pattern. For example, pattern 6 (47) gives
        /// frame 1 for counts 1 to 46, frame 2 for 47 to 66, and the reset at 67, when the frame
        /// stays as it was.
        /// </summary>
        private void mepati()
        {
            _mepaticnt++;
            _viewFlag = true;

            if (_mepaticnt < _mepatinum)
            {
                _faceNum = 1;

                if (_face == null && _charaObject != null)
                {
                    _face = _charaObject.transform.Find("Ctrl_Chr/Img_Chr_Face").gameObject as GameObject;
                }

                if (_face != null)
                {
                    var usp = _face.GetComponent(typeof(UISprite)) as UISprite;
                    usp.atlas = _atlas;
                    usp.spriteName = _faceName + "_0" + _faceNum;
                }
            }
            else if (_mepaticnt < _mepatinum + 20)
            {
                _faceNum = 2;

                if (_face == null && _charaObject != null)
                {
                    _face = _charaObject.transform.Find("Ctrl_Chr/Img_Chr_Face").gameObject as GameObject;
                }

                if (_face != null)
                {
                    var usp = _face.GetComponent(typeof(UISprite)) as UISprite;
                    usp.atlas = _atlas;
                    usp.spriteName = _faceName + "_0" + _faceNum;
                }
            }
            else
            {
                _mepaticnt = 0;
                _mepatiPattern++;
                _mepatinum = mepatiList(_mepatiPattern);
            }

            View();
        }
            
        /// <summary>
        /// Ends the shake when the animator has finished after the _animWait countdown, _shakeCount
        /// runs out, or skip or tap is set. It then jumps playback to the clip length, plays
        /// ChrAct_Off on Ctrl_Chr and ends the command. Starting from 3, the finished test can
        /// first pass on the fifth call.
        /// </summary>
        private void ShakeCheck()
        {
            AnimatorStateInfo animeState = _anime.GetCurrentAnimatorStateInfo(0);

            _shakeCount -= TimeManager.deltaTime();

            if ((_animWait < 0 && animeState.normalizedTime >= 1) || _shakeCount < 0 || _skipFlag || _isTap)
            {
                _anime.playbackTime = _anime.GetCurrentAnimatorStateInfo(0).length;
                setCtrl();
                _ctrl.GetComponent<Animator>().Play("ChrAct_Off");
                _anime = _ctrl.GetComponent<Animator>();
                _shakeFlag = false;
                base.CommandEndCheck();
            }
            _animWait--;
        }

        /// <summary>
        /// Mode 1 sets alpha to alpha_ and mode 2 to 1 - alpha_, so mode 2 with 0.25 gives 0.75.
        /// Mode 0 reapplies the current _alpha. Reaching 0 or 1 resets the mode to 0.
        /// </summary>
        private void MoveAlpha(float alpha_)
        {
            setCtrl();

            if (_ctrl != null)
            {
                var prc = _ctrl.GetComponent(typeof(UIPanel)) as UIPanel;

                switch (_moveAlpha)
                {
                    case 0:
                        break;
                    case 1:
                        _alpha = alpha_;
                        break;
                    case 2:
                        _alpha = 1f - alpha_;
                        break;
                }

                prc.alpha = _alpha;

                if (prc.alpha >= 1 || prc.alpha <= 0)
                {
                    _moveAlpha = 0;
                }
            }
        }

        /// <summary>
        /// Maps a pattern to the threshold mepati compares its counter with. Values above 9 wrap
        /// modulo 10, so 12 uses the entry for 2, which is 99. A negative pattern matches no case
        /// and returns 0.
        /// </summary>
        private int mepatiList(int pattern_)
        {
            int timing = 0;

            if (pattern_ > 9)
            {
                pattern_ %= 10;
            }

            switch (pattern_)
            {
                case 0:
                    timing = 125;
                    break;
                case 1:
                    timing = 232;
                    break;
                case 2:
                    timing = 99;
                    break;
                case 3:
                    timing = 168;
                    break;
                case 4:
                    timing = 243;
                    break;
                case 5:
                    timing = 132;
                    break;
                case 6:
                    timing = 47;
                    break;
                case 7:
                    timing = 170;
                    break;
                case 8:
                    timing = 226;
                    break;
                case 9:
                    timing = 350;
                    break;
            }

            return timing;
        }

        /// <summary>
        /// Doubles playback speed while skipping and restores 1 otherwise; _anime must be set.
        /// </summary>
        private void AnimeCheck()
        {
            AnimatorStateInfo animeState = _anime.GetCurrentAnimatorStateInfo(0); 

            if (_skipFlag)
            {
                _anime.speed = 2f;
            }
            else
            {
                _anime.speed = 1;
            }
        }

        /// <summary>
        /// At stage 3 with no talk move flagged, it ends the command and retries a deferred
        /// removal. If SetTalkPosition's move is flagged, it clears the flag and, when no command
        /// is active and the queue is not empty, passes the head command to MoveCommand. Otherwise
        /// it ends the command once movement has stopped.
        /// </summary>
        protected void CharaCommandEndCheck()
        {
            if (_talkBackFlag == 3 && _talkBackMoveFlag == false)
            {
                _commandEndWait = false;
                CommandEndCheck();
                if (_removeFlag)
                {
                    removeObject();
                }
            }
            else if(_talkBackMoveFlag)
            {
                _talkBackMoveFlag = false;

                if (!_commandFlag && _command.Count != 0)
                {
                    MoveCommand(_command[0].getCommand());
                }
            }
            else if (!_moveFlag)
            {
                CommandEndCheck();
                if (_removeFlag)
                {
                    removeObject();
                }
            }
        }

        /// <summary>
        /// Scaling is reset to 1 on every call. The rest runs only while the bound object still
        /// carries this character's name: it sets stage 2 and, if not already moving, starts a move
        /// to y 0 at speed 4, measuring the distance from the current x. For example, a target x of
        /// 170 with the object at 120 gives a total of 50.
        /// </summary>
        private void SetTalkPosition()
        {
            _scalingFlag = true;
            _magnification = 1f;

            if (_charaObject != null && _charaObject.name == _objectName)
            {
                _talkBackFlag = 2;

                if (!_moveFlag)
                {
                    _talkBackMoveFlag = true;
                    _objePos = new Rect(_objePos.x, 0f, 1f, 1f);
                    _accelerationDeceleration = 0;
                    _amountMovement = 0;
                    if (_gameObject != null)
                    {
                        _totalAmountMovement = _objePos.x - _gameObject.transform.localPosition.x;
                    }
                    _moveSpeed = 4;
                    _moveFlag = true;
                }
            }
        }

        /// <summary>
        /// Maps a position key to a target Rect with the reversal value in the width. Coordinates a
        /// key leaves unset stay 999, so a null or unknown key gives (999, 999), and keys that set
        /// only y keep x at 999. For example, 右 gives (170, 0). 表示 keeps the current x, sets y to
        /// -1 and starts a move with scaling at 1.09, so it needs _gameObject.
        /// </summary>
        private Rect KeyPosChange( string key, float reversal)
        {
            float x = 999, y = 999;
            if(null != key)
            {
                switch (key)
                {
                    case "中央":
                        x = 0;
                        y = 0;
                        break;
                    case "平":
                        y = 0;
                        break;
                    case "上":
                        y = 70f;
                        break;
                    case "下":
                        y = -70f;
                        break;
                    case "左":
                        x = -170f;
                        y = 0;
                        break;
                    case "右":
                        x = 170f;
                        y = 0;
                        break;
                    case "左端":
                        x = -370f;
                        y = 0;
                        break;
                    case "右端":
                        x = 370f;
                        y = 0;
                        break;
                    case "左外":
                        x = -1100f;
                        y = 0;
                        break;
                    case "右外":
                        x = 1100f;
                        y = 0;
                        break;
                    case "表示":
                        x = _gameObject.transform.localPosition.x;
                        y = -1;
                        _moveFlag = true;
                        _scalingFlag = true;
                        _magnification = 1.09f;
                        break;
                }

                
            }
            return new Rect(x, y, reversal, 1);
        }

        /// <summary>
        /// Expose the jump state fields under field-style names.
        /// </summary>
        public bool _jumpLoopFlag { get { return _jumpFlag; } set { _jumpFlag = value; } }
        public bool _jumpEndFlag { get { return _jumpEnd; } set { _jumpEnd = value; } }

        /// <summary>
        /// Listed front to back; SetDepth maps kFront, kCenter and kBack to panel depths 0, -1 and
        /// -2.
        /// </summary>
        public enum DepthNum
        {
            kFront,
            kCenter,
            kBack,
        }

    }
}
