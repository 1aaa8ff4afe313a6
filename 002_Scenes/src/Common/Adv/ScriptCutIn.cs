/*
 * Shows character cut-in pictures for the adventure scenes. ScriptCutIn looks up two fixed UI
 * objects, one per size, in its constructor and hides them. setCutInClass loads textures into a
 * dictionary keyed by resource name. setCommandTask builds scriptTask objects: the start action
 * picks a size object, assigns a cached texture and plays an Animator state, and the update action
 * reports completion through AnimeCheck. A texture must be registered with setCutInClass before
 * any command refers to it, and End must run before Release, which drops the object references.
 * ScriptSpecialCutIn only registers a name and starts an asynchronous load of one picture,
 * reporting failures through a callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.Adv
{
    using Scenes;

    /// <summary>
    /// 立ち絵表示スクリプト
    /// </summary>
    public class ScriptCutIn : ScriptObject
    {
        /// <summary>
        /// Divisor that splits a command's packed resource number: the quotient is the size and the
        /// remainder is the texture number, so 2005 gives size 2 and texture 5.
        /// </summary>
        const int CUTINBASE = 1000;                 // CutInの桁数基数

        // ===================================================================
        // ■　メンバー定義
        // -------------------------------------------------------------------

        private GameObject _mSize;                  // Mサイズのキャラ立ち絵イメージ
        private GameObject _lSize;                  // Lサイズのキャラ立ち絵イメージ
        /// <summary>
        /// Holds whichever of _mSize or _lSize the last command chose; case 1286 relies on an
        /// earlier command having set it.
        /// </summary>
        private GameObject _ctrl;                   // 立ち絵オブジェクト

        /// <summary>
        /// Scratch slot for the texture just loaded by setCutInClass before it is added to _cutIn.
        /// </summary>
        private Texture __cutIn;

        /// <summary>
        /// Set by setCutInClass and by every command start action; 2 selects the L object and any
        /// other value the M object, and the value also goes into texture keys and Animator state
        /// names.
        /// </summary>
        private int _cutInSize;                     // 画像のサイズ
        private int fadeWait;                       // フェード待ちフレーム

        private bool _animatorFlag;                 // アニメーター再生中
        private Animator _anime;

        /// <summary>
        /// Textures keyed by resource name such as AdvCut02_005; filled by setCutInClass and read
        /// by the command start actions.
        /// </summary>
        private Dictionary<string, Texture> _cutIn;

        // ===================================================================
        // ■　メソッド
        // -------------------------------------------------------------------

        //----------------------------------------------------------------

        public ScriptCutIn() : base()
        {
            // Defaults to M size until setCutInClass or a command picks another.
            _cutInSize = 1;

            // GameObject.Find resolves the full hierarchy path and returns only active objects, so
            // Adv_Cut02 and Adv_Cut01 must exist and be active when this object is constructed, or
            // the chained call throws a NullReferenceException.
            _lSize = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_Cut02").transform.FindChild("Ctrl_Cut").gameObject; // Lサイズの立ち絵を取得
            _mSize = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_Cut01").transform.FindChild("Ctrl_Cut").gameObject; // Mサイズの立ち絵を取得

            // Both stay hidden until a command start action calls SetActive(true) on the chosen
            // one.
            _lSize.SetActive(false);              // 立ち絵のオブジェクトを非表示にしておく
            _mSize.SetActive(false);              // 立ち絵のオブジェクトを非表示にしておく

            // setCutInClass adds to this dictionary and Release clears and nulls it, so textures
            // can only be registered between construction and Release.
            _cutIn =new Dictionary<string, Texture>();
        }

        //----------------------------------------------------------------

        public override void End()
        {
            // End passes each UI object to DestroyCheck while the references still exist, so it
            // has to be called before Release nulls them.
            DestroyCheck(_mSize);
            DestroyCheck(_lSize);
            DestroyCheck(_ctrl);

            __cutIn = null;

            _anime = null;

            base.End();
        }

        //----------------------------------------------------------------

        public override void Release()
        {
            _mSize = null;
            _lSize = null;
            _ctrl = null;

            // The dictionary is emptied and dropped; Clear does not destroy the textures it
            // referenced.
            _cutIn.Clear();
            _cutIn = null;

            base.Release();
        }


        //----------------------------------------------------------------
        //----------------------------------------------------------------
        //----------------------------------------------------------------
        // シーンで使用するもの
        //----------------------------------------------------------------

        public void setCutInClass(int size_, int textureNum_, System.Action act_)
        {
            // Every ScriptCutIn registers under the fixed name cutIn, whatever size or texture is
            // passed.
            setObjectName("cutIn");

            // Only size_ 2 selects the L object; every other value, including 0 or 3, falls back
            // to the M object and size 1.
            if(2 == size_)
            {
                _cutInSize = 2;
                fadeWait = 5;
                _gameObject = _lSize;
            }
            else
            {
                _cutInSize = 1;
                _gameObject = _mSize;
            }

            // Example: size_ 2 with textureNum_ 5 gives AdvCut02_005, because the texture number
            // is zero-padded to three digits. The same string is used as the bundle name, the
            // asset name and the dictionary key.
            string resourceName = string.Format("AdvCut{0:00}_{1:000}", _cutInSize, textureNum_) ;     // Cutin画像のリソース名を生成
            string resourcePath = string.Format("AdvCut{0:00}/" + resourceName, _cutInSize);            // Cutin画像のSDパスを生成

            // An exception from loading runs act_ instead of propagating, which tells the caller
            // the picture is missing.
            try
            {
                __cutIn = Scenes.Common.ResourceManager.load2(resourceName).LoadAsset(resourceName, typeof(Texture)) as Texture;   // タイムラインシーンのCutin画像取得
            }
            catch (System.Exception)
            {
                act_();
            }

            // Dictionary.Add throws ArgumentException when the key is already present, so
            // registering the same size and texture number twice fails here.
            _cutIn.Add(resourceName, __cutIn);
        }


        //----------------------------------------------------------------

        /// <summary>
        /// 立ち絵表示して表示するコマンド
        /// </summary>
        public override scriptTask setCommandTask(
            string name_,
            short command_,
            object obj1_ = null,
            object obj2_ = null,
            object obj3_ = null,
            object obj4_ = null,
            object obj5_ = null,
            object obj6_ = null,
            object obj7_ = null
        )
        {
            // Each case returns a scriptTask built from a start action, an update action that
            // returns true when finished, and an empty end action. The counters and Animator
            // references are locals captured by those lambdas, so their values carry over between
            // update calls of the same task.
            switch (command_)
            {
                // カットイン再生
                case 1281:
                    {
                        // Frame counter passed by ref to AnimeCheck; starting at 3, the task
                        // cannot finish before its fifth update.
                        int animWait = 3;
                        // Placeholder that the start action replaces with the control object's
                        // Animator; the update action reads it through the closure, so the start
                        // action must run first.
                        Animator animZz = new Animator();

                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {     // 開始関数
                                // obj1_ must be a boxed int, because unboxing to int throws
                                // otherwise. It packs size * CUTINBASE + texture number, so 2005
                                // selects the L object and the key AdvCut02_005.
                                int resourceNum = (int)obj1_;

                                _cutInSize = resourceNum / CUTINBASE;
                                int resourceType = resourceNum % CUTINBASE;
                                string tmp = string.Empty;

                                // On the L object Img_Cut sits directly under the control object,
                                // while on the M object it is nested under Ctrl_Img.
                                if (2 == _cutInSize) {
                                    _ctrl = _lSize;

                                    tmp = "Img_Cut";
                                }
                                else
                                {
                                    _ctrl = _mSize;

                                    tmp = "Ctrl_Img/Img_Cut";
                                }

                                // The object is activated before Play so that its Animator runs.
                                _ctrl.SetActive(true);

                                // The key is rebuilt in the same shape as in setCutInClass; if
                                // that texture was never registered, the dictionary indexer throws
                                // KeyNotFoundException.
                                _ctrl.transform.FindChild(tmp).GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", resourceType)] as Texture;

                                // Example: size 2 plays the state Cut02_00_On on the L object.
                                _ctrl.GetComponent<Animator>().Play("Cut0" + _cutInSize.ToString() + "_00_On");
                                animZz = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {     // 動作関数

                                // The two-argument overload uses speed code 2, which is normal
                                // speed.
                                return AnimeCheck(
                                    animZz,
                                    ref animWait
                                );
                            },
                            () => { },   // 終了関数
                            false,
                            false
                        );
                    }

                // カットイン終了
                case 1282:
                    {
                        int animWait = 3;
                        Animator animZz = new Animator();

                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {     // 開始関数
                                int resourceNum = (int)obj1_;
                                _cutInSize = resourceNum / CUTINBASE;
                                int resourceType = resourceNum % CUTINBASE;
                                string tmp = string.Empty;

                                if (2 == _cutInSize)
                                {
                                    _ctrl = _lSize;

                                    tmp = "Img_Cut";
                                }
                                else
                                {
                                    _ctrl = _mSize;

                                    tmp = "Ctrl_Img/Img_Cut";
                                }

                                _ctrl.SetActive(true);

                                _ctrl.transform.FindChild(tmp).GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", resourceType)] as Texture;

                                // Only the state name differs from case 1281: for size 1 this
                                // plays Cut01_00_Off, with the same texture set first.
                                _ctrl.GetComponent<Animator>().Play("Cut0" + _cutInSize.ToString() + "_00_Off");
                                animZz = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {     // 動作関数

                                return AnimeCheck(
                                    animZz,
                                    ref animWait);
                            },
                            () => { },   // 終了関数
                            false,
                            false
                        );
                    }

                // 入場
                case 1283:
                    {
                        // obj2_ is unboxed as int when the task is built, not when it starts, so
                        // it must already be a boxed int at this call; AnimeCheck later narrows it
                        // to short.
                        int speed = (int)obj2_;
                        int animWait = 3;

                        Animator animZz = new Animator();
                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {
                                int resourceNum = (int)obj1_;
                                _cutInSize = resourceNum / CUTINBASE;
                                int resourceType = resourceNum % CUTINBASE;
                                string tmp = string.Empty;

                                if (2 == _cutInSize)
                                {
                                    _ctrl = _lSize;

                                    tmp = "Img_Cut";
                                }
                                else
                                {
                                    _ctrl = _mSize;

                                    tmp = "Ctrl_Img/Img_Cut";
                                }

                                _ctrl.SetActive(true);

                                _ctrl.transform.FindChild(tmp).GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", resourceType)] as Texture;

                                // Example: obj1_ 1003 with obj2_ 3 plays Cut01_In on the M object
                                // with texture AdvCut01_003 at 1.25 times speed.
                                _ctrl.GetComponent<Animator>().Play("Cut0" + _cutInSize.ToString() + "_In");
                                animZz = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {

                                return AnimeCheck(
                                    animZz,
                                    (short)speed,
                                    ref animWait);
                            },
                            () => { },
                            false,
                            false
                        );
                    }

                // 退場
                case 1284:
                    {
                        int speed = (int)obj2_;
                        int animWait = 3;

                        Animator animZz = new Animator();
                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {
                                int resourceNum = (int)obj1_;

                                _cutInSize = resourceNum / CUTINBASE;
                                int resourceType = resourceNum % CUTINBASE;
                                string tmp = string.Empty;

                                if (2 == _cutInSize)
                                {
                                    _ctrl = _lSize;

                                    tmp = "Img_Cut";
                                }
                                else
                                {
                                    _ctrl = _mSize;

                                    tmp = "Ctrl_Img/Img_Cut";
                                }

                                _ctrl.SetActive(true);

                                _ctrl.transform.FindChild(tmp).GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", resourceType)] as Texture;

                                // Mirrors the entrance case, but plays Cut0N_Out with the speed
                                // taken from obj2_.
                                _ctrl.GetComponent<Animator>().Play("Cut0" + _cutInSize.ToString() + "_Out");
                                animZz = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {

                                return AnimeCheck(
                                    animZz,
                                    (short)speed,
                                    ref animWait);
                            },
                            () => { },
                            false,
                            false
                        );
                    }

                // シーン用_カットイン開始
                case 1285:
                    {
                        // With a start value of 10, the earliest finish is on the twelfth update.
                        int wait = 10;          // 待ちフレーム
                        Animator anime = new Animator();

                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {

                                setActive(true);

                                int no = 0;

                                // This case uses its own packing. A value above 100 selects the L
                                // object with texture obj1_ % 100, so 105 gives AdvCut02_005. A
                                // value of 100 or less selects the M object with the value itself,
                                // so 100 gives AdvCut01_100.
                                if (100 < (int)obj1_)
                                {
                                    _cutInSize = 2;
                                    _ctrl = _lSize;
                                    no = (int)obj1_ % 100;
                                }
                                else
                                {
                                    _cutInSize = 1;
                                    _ctrl = _mSize;
                                    no = (int)obj1_;
                                }


                                _ctrl.SetActive(true);

                                // Both sizes look up Img_Cut directly under the control object
                                // here, unlike the packed-number cases, which use Ctrl_Img/Img_Cut
                                // for the M object.
                                _ctrl.transform.FindChild("Img_Cut").GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", no)] as Texture;

                                _ctrl.GetComponent<Animator>().Play("Cut0" + _cutInSize.ToString() + "_In");

                                // Resetting the counter in the start action restores the full
                                // 10-frame minimum each time this start action runs.
                                wait = 10;

                                anime = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {

                                return AnimeCheck(
                                    anime, 
                                    ref wait
                                );
                            },
                            () => { },
                            false,
                            false
                        );
                    }


                // シーン用_カットアウト開始
                case 1286:
                    {
                        int wait = 10;          // 待ちフレーム
                        Animator anime = new Animator();

                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {

                                setActive(true);

                                setActive(true);

                                // Relies on _ctrl and _cutInSize left by an earlier cut-in
                                // command; if no command ran before, _ctrl is still null and this
                                // line throws.
                                _ctrl.SetActive(true);

                                // Example: after case 1285 with 105, this plays Cut02_Out on the L
                                // object, with the texture left as it was.
                                _ctrl.GetComponent<Animator>().Play("Cut0" + _cutInSize.ToString() + "_Out");

                                anime = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {

                                return AnimeCheck(
                                    anime,
                                    ref wait
                                );
                            },
                            () => { },
                            false,
                            false
                        );
                    }


                // LoveHeart出現
                case 1287:
                    {
                        // These casts unbox obj2_ and obj3_ as short, so the script must pass
                        // boxed shorts here, unlike cases 1283 and 1284, which expect ints.
                        short variation = (short)obj2_;
                        short speed = (short)obj3_;
                        int animWait = 3;

                        Animator animZz = new Animator();
                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {
                                int resourceNum = (int)obj1_;

                                _cutInSize = resourceNum / CUTINBASE;
                                int resourceType = resourceNum % CUTINBASE;
                                string tmp = string.Empty;

                                if (2 == _cutInSize) {
                                    _ctrl = _lSize;

                                    tmp = "Img_Cut";
                                }
                                else
                                {
                                    _ctrl = _mSize;

                                    tmp = "Ctrl_Img/Img_Cut";
                                }

                                _ctrl.SetActive(true);

                                _ctrl.transform.FindChild(tmp).GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", resourceType)] as Texture;

                                // variation is zero-padded to two digits, so size 1 with variation
                                // 3 plays Cut01_03_In.
                                _ctrl.GetComponent<Animator>().Play(string.Format("Cut0" + _cutInSize.ToString() + "_{0:00}_In", variation));
                                animZz = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {

                                // The speed code comes straight from obj3_ and is mapped by
                                // setSpeed.
                                return AnimeCheck(
                                    animZz,
                                    speed,
                                    ref animWait);
                            },
                            () => { },
                            false,
                            false
                        );
                    }


                // LoveHeart消え
                case 1288:
                    {
                        short variation = (short)obj2_;
                        short speed = (short)obj3_;
                        int animWait = 3;

                        Animator animZz = new Animator();
                        return new scriptTask(
                            name_,
                            command_,
                            null,
                            () => {
                                int resourceNum = (int)obj1_;

                                _cutInSize = resourceNum / CUTINBASE;
                                int resourceType = resourceNum % CUTINBASE;
                                string tmp = string.Empty;

                                if (2 == _cutInSize)
                                {
                                    _ctrl = _lSize;

                                    tmp = "Img_Cut";
                                }
                                else
                                {
                                    _ctrl = _mSize;

                                    tmp = "Ctrl_Img/Img_Cut";
                                }

                                _ctrl.SetActive(true);

                                _ctrl.transform.FindChild(tmp).GetComponent<UITexture>().mainTexture =
                                _cutIn[string.Format("AdvCut0" + _cutInSize.ToString() + "_{0:000}", resourceType)] as Texture;

                                // Example: size 2 with variation 12 plays Cut02_12_Out.
                                _ctrl.GetComponent<Animator>().Play(string.Format("Cut0" + _cutInSize.ToString() + "_{0:00}_Out", variation));
                                animZz = _ctrl.GetComponent<Animator>();
                            },
                            (falg) => {

                                return AnimeCheck(
                                    animZz,
                                    speed,
                                    ref animWait);
                            },
                            () => { },
                            false,
                            false
                        );
                    }
            }

            // Any command number not listed above yields a task with no effect that finishes on
            // its first update.
            return new scriptTask(name_, command_, null, () => { }, (falg) => { return true; }, () => { }, false, false);
        }

        //----------------------------------------------------------------

        protected override void MoveCommand(short command_)
        {

        }

        //----------------------------------------------------------------

        protected override void updateCommand()
        {

        }

        //--------------------------------------------------
        #region アニメ関係
        //--------------------------------------------------

        /// <summary>
        /// アニメを進行させる
        /// </summary>
        /// <returns>true:遷移終了 false:遷移途中</returns>
        private bool AnimeCheck(Animator anime_, ref int wait_)
        {
            // Speed code 2 maps to a multiplier of 1.0 in setSpeed.
            return AnimeCheck(anime_, 2, ref wait_);
        }

        /// <summary>
        /// Sets the Animator speed on every call and returns true only once wait_ has gone below
        /// zero and layer 0's normalizedTime has reached 1. Trace with wait_ 3: the calls see 3, 2,
        /// 1 and 0 and return false, and the fifth call sees -1 and returns true if the state has
        /// played through. wait_ is decremented on every call, including the one that returns true.
        /// </summary>
        private bool AnimeCheck(Animator anime_, short speed_, ref int wait_)
        {
            // Only layer 0 is checked; for a looping state normalizedTime passes 1 after its first
            // cycle.
            AnimatorStateInfo currentState = anime_.GetCurrentAnimatorStateInfo(0);
            bool animestop = false;
            if (_skipFlag)
            {
                // While _skipFlag is set the speed is doubled, so speed code 3 gives 2.5 and speed
                // code 1 gives 1.0.
                anime_.speed = setSpeed(speed_) * 2;
            }
            else
            {
                anime_.speed = setSpeed(speed_) * 1;
            }

            // Because of the counter, the task never finishes on the first updates after the start
            // action, even if normalizedTime already reads 1.
            if (wait_ < 0 && currentState.normalizedTime >= 1.0f)
            {
                animestop = true;
            }

            wait_--;

            return animestop;
        }

        /// <summary>
        /// Maps a speed code to an Animator multiplier: 1 gives 0.5, 2 gives 1.0, 3 gives 1.25, and
        /// any other value, including the default 0, falls back to 1.0.
        /// </summary>
        private float setSpeed(short speed_ = 0)
        {
            float tmp = 1.0f;
            switch (speed_)
            {
                case 1:
                    tmp = 0.5f;                     // 半分の速度で行う
                    break;

                case 2:
                    tmp = 1.0f;
                    break;

                case 3:
                    tmp = 1.25f;                     // 1.25倍の速度
                    break;
            }

            return tmp;
        }

        #endregion
    }

    /// <summary>
    /// Special cut-in declared by script command 0x09 (stalker): registered under the object name
    /// that the 0x1001 to 0x1006 commands address, with its picture loaded from the file name.
    /// </summary>
    public class ScriptSpecialCutIn : ScriptObject
    {
        /// <summary>
        /// Only one kind is defined; the constructor stores it in _type.
        /// </summary>
        public enum CutInType
        {
            kSTALKER
        }

        private CutInType _type;
        private string _fileName;
        /// <summary>
        /// Stays null until the asynchronous load callback runs, and stays null if the bundle or
        /// the texture is missing.
        /// </summary>
        private Texture _image;

        public ScriptSpecialCutIn(CutInType type_) : base()
        {
            _type = type_;
        }

        /// <summary>
        /// Registers the name before starting the load, so commands can address the object at once.
        /// act_ can run later from the callback or straight away from the catch.
        /// </summary>
        public void setSpecialCutInClass(string objectName_, string fileName_, System.Action act_)
        {
            setObjectName(objectName_);
            _fileName = fileName_;
            // act_ reports a picture that could not be loaded, as for the other script objects.
            try
            {
                Scenes.Common.ResourceManager.loadAsync(_fileName, (AssetBundle ab) =>
                {
                    // A null bundle short-circuits to null, which triggers act_ in the same way as
                    // a bundle with no Texture2D named like the file.
                    _image = (ab == null) ? null : ab.LoadAsset(_fileName, typeof(Texture2D)) as Texture2D;
                    if (_image == null)
                    {
                        act_();
                    }
                });
            }
            catch
            {
                // Handles exceptions thrown by the loadAsync call itself.
                act_();
            }
        }

        public override scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
        {
            // No scene object carries the cut-in, so each command finishes on its first update.
            return new scriptTask(name_, command_, null, () => { }, (falg) => { return true; }, () => { }, false, false);
        }
    }
}
