/*
 * Drives a producer portrait made of a body texture and a face sprite on NGUI. setProducer must
 * run first: it instantiates the portrait prefab, starts two asynchronous loads from the same
 * asset bundle (body texture and face atlas), seeds the blink timing and hides the object.
 * setCommandTask turns command codes into scriptTask delegates for showing, hiding, fading,
 * blinking and face changes. Each of those delegates redraws through View, which copies the loaded
 * texture and the current face sprite into the child widgets once they exist. updateCommand runs
 * the frame-counted blink cycle in mepati while blinking is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Ionic.Zlib;
using PrideRia;
using Scenes.Common;

namespace Common.Adv
{
    //プロデューサークラス - ScriptObject
    public class ScriptProducer : ScriptObject
    {
        //立ち絵のデプス
        public enum DepthNum : int
        {
            kFront = 0,
            kCenter = 1,
            kBack = 2
        }

        private const int DEPTH_FRONT = -7;

        //_read bin image用
        private Texture _image;
        //_アニメ用
        private Animator _anime;
        //_出てきてるデプス重複分
        private List<DepthNum> _depth;
        //_テクスチャー
        private Dictionary<string, string> _textureList;
        //_コントロールパネル
        private GameObject _ctrl;
        //_ボディー
        private GameObject _body;
        //_顔用
        private GameObject _face;
        //_インスペクター用大きさ
        private GameObject _scale_b;

        //_ビュー用フラグ
        private bool _viewFlag;
        //_瞬きフラグ
        private bool _mepatiFlag;
        //_眼鏡立ち絵かどうかのフラグ
        private bool _meganeFlag;

        //_アトラス
        private UIAtlas _atlas;
        //_ファイルネーム
        private string _fileName;
        //_フェイスネーム
        private string _faceName;
        //_フェイスナンバー
        private int _faceNum;
        //_まばたき間隔
        private int _mepaticnt;
        //_まばたき終わり間隔
        private int _mepatinum;
        //_まばたきパターン
        private int _mepatiPattern;
        //_倍率
        private float _magnification;

        /// <summary>
        /// Random source used only to pick the starting blink pattern.
        /// </summary>
        private RandomNumber rn;

        // Use this for initialization
        public ScriptProducer()
        {

        }

        /// <summary>
        /// Must be called before any other member. It sets _gameObject, _ctrl and the timing
        /// defaults that View, setAlpha and the commands rely on.
        /// </summary>
        public void setProducer(string objectName_, string fileName_, GameObject character_, System.Action act_)
        {
            //読み込んだ画像の名前 -> ファイルネーム メテオリカNPC_槙野_Pro_010
            _objectName = objectName_;
            _fileName = fileName_;

            GameObject parent = null;
            // The anchor is taken from the Adv hierarchy when it exists, otherwise from AdvCheck.
            if (GameObject.Find("Adv") != null) {
                parent =  GameObject.Find("Adv/UI Root/UICamera/AnchorLeftBottom");
            } else {
                parent =  GameObject.Find("AdvCheck/UI Root/UICamera/AnchorLeftBottom");
            }
            GameObject origin = (GameObject)Resources.Load("Data/UI/Adv/Adv_Pro");
            GameObject obj = NGUITools.AddChild(parent,origin);
            // Naming the instance after the object lets the GameObject.Find paths built from
            // _objectName below resolve it.
            obj.name = _objectName;
            setGameObject(obj);

            // Both loads are asynchronous, so _image and _atlas stay null until their callbacks
            // run, and View skips the face until the atlas exists. act_ runs only when a load
            // throws, either while being started or inside its callback.
            try{
                
                 // ローダーの作成
                Scenes.Common.ResourceManager.loadAsync(
                _fileName,
                (AssetBundle ab) =>
                {
                    try
                    {
                        _image = ab.LoadAsset(_fileName, typeof(Texture2D)) as Texture2D;
                    }
                    catch
                    {
                        // action_
                        act_();
                    }
                });
            }
            catch
            {
                // action_
                act_();
            }

            //_デプスの初期設定
            _depth = new List<DepthNum>();
            _depth.Add(DepthNum.kFront);

            // A file name containing Pro_010 yields the same name with Pro_011; a name without
            // that text yields a face name equal to the file name.
            _faceName = this._fileName.Replace("Pro_010", "Pro_011");

            try{
                 Scenes.Common.ResourceManager.loadAsync(
                _fileName,
                (AssetBundle ab) =>
                {
                    try
                    {
                        // The prefab from the bundle is instantiated, NGUITools.AddChild makes a
                        // second copy under the character anchor, and the first instance is
                        // destroyed. The atlas is read from the copy that remains.
                        GameObject origin2 = (GameObject)GameObject.Instantiate(ab.LoadAsset(_faceName, typeof(GameObject)) as GameObject);
                        GameObject obj2 = NGUITools.AddChild(GameObject.Find("UI Root_Chr/UICamera/AnchorCenter"),origin2);
                        GameObject.Destroy(origin2);
                        _atlas = obj2.GetComponent<UIAtlas>();
                    }
                    catch
                    {
                        // action_
                        act_();
                    }
                });
            }
            catch
            {
                //action_
                act_();
            }

            _moveSpeed = 1;

            _faceNum = 1;

            _moveFlag = false;
            _viewFlag = true;

            _accelerationDeceleration = 0;

            _magnification = 1;

           rn = new RandomNumber(); 
            // Picks one of the ten blink intervals at random. Later cycles step through the
            // following patterns in order.
            _mepatiPattern = (int)rn.getRand() % 10;
            _mepatinum = mepatiList(_mepatiPattern);

            // Both lookups run before the object is deactivated, because GameObject.Find does not
            // return inactive objects.
            _ctrl = GameObject.Find(_objectName + "/Ctrl_Pro");
            _scale_b = GameObject.Find("UI Root/UICamera/AnchorLeftBottom/" + _objectName);
            // The portrait stays hidden until a show or fade command activates it.
            _gameObject.SetActive(false);
            _meganeFlag = false;
        }

        //アルファ設定
        public override void setAlpha(float alpha_)
        {
            // If the panel was not found, the object is activated first so that GameObject.Find
            // can reach it.
            if (_ctrl == null)
            {
                _gameObject.SetActive(true);
                _ctrl = GameObject.Find(_objectName + "/Ctrl_Pro");
            }

            UIPanel panel = _ctrl.GetComponent(typeof(UIPanel)) as UIPanel;
            panel.alpha = alpha_;
        }

        //デプスゲット
        public DepthNum getCharaDepth()
        {
            // setProducer seeds the list with kFront, so it is not empty once setup has run; the
            // last entry is returned.
            return _depth[_depth.Count - 1];
        }

        //フェイスネームゲット
        public string getFaceName()
        {
            return _faceName;
        }

        //フェイスナンバーゲット
        public int getFaceNum()
        {
            return _faceNum;
        }

        //アトラスゲット
        public UIAtlas getAtlas()
        {
            return _atlas;
        }

        //テクスチャゲット
        public Texture getTexture()
        {
            return _image;
        }

        //オブジェクトマイデゲット
        public override System.Object getMyself()
        {
            return this;
        }

        //後処理
        public override void End()
        {
            // Child objects are destroyed first, then base.End destroys the root.
            DestroyCheck(_ctrl);
            DestroyCheck(_body);
            DestroyCheck(_face);
            DestroyCheck(_scale_b);

            base.End();
        }

        //後処理
        public override void Release()
        {
            _image = null;
            _anime = null;
            _textureList = null;
            _ctrl = null;
            _body = null;
            _face = null;
            _scale_b = null;
            _atlas = null;
            _fileName = null;
            _faceName = null;
            base.Release();
        }

        /// <summary>
        /// Unlike the base, this builds a task without queueing anything in _command. The default
        /// update action returns true, so a code not listed finishes on its first update. None of
        /// the tasks creates or removes a character.
        /// </summary>
        public override scriptTask setCommandTask(
                    string name_,
                    short   command_,
                    System.Object obj1_ = null,
                    System.Object obj2_ = null,
                    System.Object obj3_ = null,
                    System.Object obj4_ = null,
                    System.Object obj5_ = null,
                    System.Object obj6_ = null,
                    System.Object obj7_ = null 
        )
        {

            short command = command_;
            string name = name_;
            System.Action      startAct  = ()=>{};
            Func<bool, bool>   updateAct = (bool falg)=>{return true;};
            System.Action      endAct    = ()=>{};

            bool makeFlag = false;
            bool removeFlag = false;

            switch (command)
            {
                case 3841:
                    startAct = ()=>{
                        // obj1_ must be a boxed bool, or the unboxing throws.
                        _gameObject.SetActive((bool)obj1_);
                        setAlpha(1);
                    };
                    updateAct = flag=>{View(); return true;};
                    endAct = () => {};
                    break;
                case 3842:
                    startAct = ()=>{_gameObject.SetActive((bool)obj1_);setAlpha(0);};
                    updateAct = flag=>{View(); return true;};
                    endAct = () => {};
                    break;
                case 3843:
                    {
                        float alpha = 0;
                        startAct = ()=>{
                            this._gameObject.SetActive(true);
                            setAlpha(0);
                            // obj1_ is a duration in milliseconds as a boxed int. Example: 500
                            // gives 0.5 s and a rate of 2 per second, about 0.032 alpha per frame
                            // at a delta of 0.016.
                            var duratoin = (int)obj1_/1000f;
                            alpha = 1/duratoin;
                        };
                        // The rate is shared through the captured local. scriptTask.update calls
                        // start before this, so the rate is set before the first read.
                        updateAct = (bool flagA) => {return alphaCtrl(this._ctrl, alpha);};
                        endAct = () => {};
                    }
                    break;
                case 3844:
                    {
                        float alpha = 0;
                        startAct = ()=>{
                            this.setAlpha(1);
                            float duratoin = (int)obj1_/1000f;
                            // Same timing as the fade-in, but the rate is negative, so the alpha
                            // drops from 1 toward 0.
                            alpha = -1/duratoin;
                            this._fadeFlag = true;
                        };
                        updateAct = (bool flagS) => {return alphaCtrl(this._ctrl, alpha);};
                        // The object is deactivated only after the fade reaches 0.
                        endAct = () => {this._gameObject.SetActive(false);};
                    }
                    break;
                case 3845:
                    startAct = ()=>{_mepatiFlag = true;};
                    updateAct = flag=>{View(); return true;};
                    endAct = () => {};
                    break;
                case 3846:
                    startAct = ()=>{_mepatiFlag = false;};
                    updateAct = flag=>{View(); return true;};
                    endAct = () => {};
                    break;
                case 3847:
                    // obj1_ must be a boxed short; the value becomes the three-digit face sprite
                    // suffix.
                    startAct = ()=>{_faceNum = (short)obj1_;};
                    updateAct = flag=>{View(); return true;};
                    endAct = () => {};
                    break;
            }

            return new scriptTask(
                    name,
                    command,
                    null,
                    startAct,
                    updateAct,
                    endAct,
                    makeFlag,
                    removeFlag);
        }

        protected override void MoveCommand(short command_){
        }

        /// <summary>
        /// Base update calls this only while no wait is running, so blinking pauses during waits.
        /// </summary>
        protected override void updateCommand()
        {
            if (_mepatiFlag)
            {
                mepati();
            }
        }

        //表示
        public void View()
        {
            //表示
            if (_body == null)
            {
                // Child widgets are looked up lazily on each call until found, since they may not
                // be reachable when setProducer runs.
                _body = GameObject.Find(_objectName + "/Ctrl_Pro/Img_Pro");
            }

            if (_body != null)
            {
                UITexture texture = _body.GetComponent(typeof(UITexture)) as UITexture;
                texture.mainTexture = _image;
                // The shader is reloaded and reassigned on every View call.
                texture.shader = Resources.Load("Documents/Adv/FaceBase_1st") as Shader;
                
                texture.depth = 5;
            }

            if (_face  == null)
            {
                _face = GameObject.Find(_objectName + "/Ctrl_Pro/Img_Pro_Face");
            }

            if (_face != null && _atlas != null)
            {
                UISprite sprite = _face.GetComponent(typeof(UISprite)) as UISprite;
                // Skipped until the face atlas has finished loading.
                _atlas.spriteMaterial.shader = Resources.Load("Documents/Adv/FaceCut_1st") as Shader;
                sprite.depth = 4;
                sprite.atlas = _atlas;
                // The face number is padded to three digits: face 2 gives "_002" and face 101
                // gives "_101".
                sprite.spriteName = _faceName + string.Format("_{0:000}", _faceNum);

                //眼鏡キャラかどうかチェック
                if (_faceNum > 100)
                {
                    // Face numbers above 100 mark the glasses variant. mepati keeps adding 100
                    // while this flag is set, so blinking stays in that variant.
                    _meganeFlag = true;
                }
                else
                {
                    _meganeFlag = false;
                }
            }

            // The flag clears only once both child widgets have been found.
            if (_body != null && _face != null)
            {
                _viewFlag = false;
            }
        }

        //命令の最後に行う処理
        protected override void CommandEndCheck()
        {
            base.CommandEndCheck();
        }

        /// <summary>
        /// Maps a pattern to a blink interval counted in updateCommand calls. Values above 9 wrap
        /// modulo 10. A negative pattern matches no case and gives 0.
        /// </summary>
        private int mepatiList(int pattern_)
        {
            int waitTime_ = 0;

            if(pattern_ > 9)
            {
                pattern_ = pattern_ % 10;
            }

            switch(pattern_)
            {
                case 0:
                    waitTime_ = 125;
                    break;
                case 1:
                    waitTime_ = 232;
                    break;
                case 2:
                    waitTime_ = 99;
                    break;
                case 3:
                    waitTime_ = 168;
                    break;
                case 4:
                    waitTime_ = 243;
                    break;
                case 5:
                    waitTime_ = 132;
                    break;
                case 6:
                    waitTime_ = 47;
                    break;
                case 7:
                    waitTime_ = 170;
                    break;
                case 8:
                    waitTime_ = 226;
                    break;
                case 9:
                    waitTime_ = 350;
                    break;
            }

            return waitTime_;
        }

        private void mepati()
        {
            // Counted per call, not by time. Example: with an interval of 99, calls 1 to 98 show
            // face 1, calls 99 to 118 show face 2 for the 20-call blink, and call 119 resets the
            // counter and moves to the next pattern.
            _mepaticnt ++;

            //_表示する画像
            _viewFlag = true;

            if (_mepaticnt < _mepatinum)
            {
                _faceNum = 1;

                if (_meganeFlag)
                {
                    _faceNum += 100;
                }

                View();
            }
            else if(_mepaticnt < _mepatinum + 20)
            {
                _faceNum = 2;

                if (_meganeFlag == true)
                {
                    _faceNum += 100;
                }
                View();
            }else{
                _mepaticnt = 0;
                _mepatiPattern ++;
                _mepatinum = mepatiList(_mepatiPattern);
            }

            // Redraws here when the branch's View could not find both widgets, and on the reset
            // call, which draws nothing itself.
            if (_viewFlag)
            {
                View();
            }
        }

        //フェイドマネージャー
        private void FadeManager()
        {
            if (_ctrl == null)
            {
                _ctrl = GameObject.Find(_objectName + "/Ctrl_Chr");
            }
        }

        /// <summary>
        /// Same stepping as Alpha, but it reports completion to the scriptTask through its return
        /// value instead of calling CommandEndCheck. It also redraws through View every frame.
        /// </summary>
        private bool alphaCtrl(GameObject ctrl_, float alpha_)
        {
            bool end = false;
            var alpha = alpha_;
            if (_skipFlag)
            {
                alpha *= 6;
            }

            UIPanel panel = ctrl_.GetComponent(typeof(UIPanel)) as UIPanel;
            
            if (_beforTime != TimeManager.deltaTime()){
                panel.alpha += alpha * TimeManager.deltaTime();
                _beforTime = TimeManager.deltaTime();
            }
            
            // Completion needs the alpha to land exactly on 1 or 0, as in the base Alpha.
            if (panel.alpha == 1 || panel.alpha == 0)
            {
            	_beforTime = -1;
                end = true;
            }

            View();

            return end;
        }

    }
}
