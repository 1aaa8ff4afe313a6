/*
 * Opens and closes pop-up dialogs through PrideRia.AdvancedDialogManager, each one filed under a
 * string key that the caller chooses. The boxOpenIdNN families each fix one box layout, check the
 * requested buttons against that layout's allowed bit mask and pick a body text style, then hand
 * off to boxOpen; the belt openers hand off to beltOpen. Both paths build a settings object,
 * create the dialog and store its integer handle in _windowDic under the key. They then add title,
 * body text or a body object by that handle. close, bodyObject and isOpenEnd look the handle up
 * again, and each dialog's closed event removes its key. The shared state lives on the single
 * _instance set in Awake, so Awake must have run before any opener is called.
 */
using System.Collections.Generic;

namespace Scenes.Common
{
    /// <summary>
    /// A MonoBehaviour singleton: the static API reads and writes fields of _instance, so the
    /// component has to be present and awake before dialogs are opened. After the live instance is
    /// destroyed, the statics have no state until another WindowManager wakes and takes its place.
    /// </summary>
    public class WindowManager : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Selects the box's scroll view. Values 0 to 2 are used directly as ScrollViewIndex. The
        /// clippingNone values 3 to 5 reuse those same three views, shifted down by 3, and also
        /// make boxOpen turn off the scroll view's clipping.
        /// </summary>
        public enum scrollType
        {
            kScroll01 = 0,
            kScroll02,
            kScroll03,
            /// <summary>
            /// kScroll01clippingNone is 3, so boxOpen's minus 3 brings it to view 0, the same view
            /// as kScroll01.
            /// </summary>
            kScroll01clippingNone,	//ドロップするので縁取りしない。
            kScroll02clippingNone,	//ドロップするので縁取りしない。
            kScroll03clippingNone,	//ドロップするので縁取りしない。
        }

        /// <summary>
        /// Each value cast to int is the index of a text part style passed to AddTextPart; for the
        /// scrolling belts it is also the index into PartText.LabelParams. Values 0 to 10 serve
        /// boxes and 11 to 15 serve belts, so reordering members changes which style each one
        /// selects.
        /// </summary>
        public enum textType
        {
            /// <summary>
            /// Box body styles by size; the openers pick these when isBtnThere reports a button.
            /// </summary>
            kBoxSmall = 0,
            kBoxMedium,
            kBoxLarge,
            kBoxExtra,
            kBoxWide,
            /// <summary>
            /// The NoBtn variants (5 to 9) are chosen when isBtnThere reports no button other than
            /// kBtnShut.
            /// </summary>
            kBoxSmallNoBtn,
            kBoxMediumNoBtn,
            kBoxLargeNoBtn,
            kBoxExtraNoBtn,
            kBoxWideNoBtn,
            /// <summary>
            /// kBoxTitle is the title style that every boxOpenIdNN opener passes.
            /// </summary>
            kBoxTitle,
            /// <summary>
            /// Belt text styles, each paired by size with a beltWindowType value in the belt
            /// openers.
            /// </summary>
            kBeltMedium,
            kBeltLarge,
            kBeltExtra,
            /// <summary>
            /// kBeltScroll1 and kBeltScroll2 make beltOpen build an animated label from
            /// bltScrPartTextObject instead of adding a plain text part.
            /// </summary>
            kBeltScroll1,
            kBeltScroll2,
        }

        /// <summary>
        /// Cast to int as DialogBoxTypeIndex. Each boxOpenIdNN opener uses one value whose digits
        /// match its own name: Id01 to Id04 the small layouts, Id11 to Id14 medium, Id21 to Id24
        /// large, Id31 to Id34 extra and Id41 to Id44 wide.
        /// </summary>
        public enum boxWindowType
        {
            kSmall01 = 0,
            kSmall02,
            kSmall03,
            kSmall04,
            kMedium11,
            kMedium12,
            kMedium13,
            kMedium14,
            kLarge21,
            kLarge22,
            kLarge23,
            kLarge24,
            kExtra31,
            kExtra32,
            kExtra33,
            kExtra34,
            kWide41,
            kWide42,
            kWide43,
            kWide44,
        }

        /// <summary>
        /// Cast to int as DialogBeltTypeIndex; each belt opener below pairs one value with the belt
        /// text type of the same size.
        /// </summary>
        public enum beltWindowType
        {
            kMedium = 0,
            kLarge,
            kExtra,
            kScroll1Line,
            kScroll2Line,
        }
        
        /// <summary>
        /// Button flags, one bit each, so an opener can OR the buttons it allows into a mask that
        /// CheckBtnVariation tests. The same values are the keys of the caller's button dictionary
        /// and of _buttonTagDic, which turns each of them into a button name.
        /// </summary>
        public const int kBtnShut = 1;
        /// <summary>
        /// The value 2 (1 &lt;&lt; 1) belongs to no button; kBtnCenterOk takes the next bit, value
        /// 4.
        /// </summary>
        public const int kBtnCenterOk = 4;
        public const int kBtnYes = 8;
        public const int kBtnNo = 16;
        public const int kBtnDecide = 32;
        public const int kBtnCancel = 64;
        public const int kBtnAgree = 128;
        public const int kBtnDisagree = 256;
        public const int kBtnBuy = 512;
        public const int kBtnSend = 1024;
        public const int kBtnOk = 2048;
        /// <summary>
        /// Distinct from kBtnDecide: it maps to the tag 11:Decide rather than 04:Decide, and only
        /// the small openers Id01 to Id04 allow it.
        /// </summary>
        public const int kBtnCenerDecide = 4096;
        public const int kBtnFAQ = 8192;
        public const int kBtnInit = 16384;
        public const int kBtnNew = 32768;
        public const int kBtnTakeOver = 65536;

        /// <summary>
        /// Decoration flags. kDeco01 has the value 1, the same bit as kBtnShut, so when isBtnThere
        /// clears kDeco01 it also drops the shut button from its count.
        /// </summary>
        const int kDeco01 = 1;
        const int kDeco02 = 1 << 2;
        const int kDeco03 = 1 << 3;

        /// <summary>
        /// The one live manager. Awake sets it only while it is still null, and OnDestroy clears it
        /// only when the component being destroyed is this one.
        /// </summary>
        static WindowManager _instance;

        /// <summary>
        /// Maps each open dialog's caller key to the handle that CreateDialog returned. A key is
        /// added when a box or belt is created and removed by that dialog's closed event. While a
        /// dialog is open its key therefore cannot be reused without tripping the duplicate-key
        /// assert.
        /// </summary>
        Dictionary<string,int> _windowDic;
        /// <summary>
        /// Maps each single button flag to the name shown on the button, which is also its key in
        /// BtnsNameAndAction. A flag missing here, such as an OR of two flags, makes the lookup in
        /// boxOpen throw KeyNotFoundException.
        /// </summary>
        Dictionary<int, string> _buttonTagDic;
        /// <summary>
        /// Holds the running BeltWomdowProcess of each open scrolling belt under the same key as
        /// _windowDic. Entries are added only for kBeltScroll1 and kBeltScroll2 belts.
        /// </summary>
        Dictionary<string, BeltWomdowProcess> _windowProcess;

        int handle00 = 0;
        bool _webViewOpenCheck;
        /// <summary>
        /// Template that is cloned once for every scrolling belt. It needs a direct child named
        /// Label_Text carrying a UILabel; the Animator is read from its root and handed to
        /// BeltWomdowProcess.
        /// </summary>
        public UnityEngine.GameObject bltScrPartTextObject;
        /// <summary>
        /// Held here for other code to read and write through webViewCallBack; Awake resets it to
        /// null.
        /// </summary>
        public System.Action<string> _webViewCallback;
        /// <summary>
        /// Set to true by boxOpenId21 and boxOpenId22 when they are given kScroll02; inside this
        /// class only Awake sets it back to false.
        /// </summary>
        public bool _boxOpen21scrollType2;

        /// <summary>
        /// Only the first manager to wake creates the dictionaries and resets the flags. A later
        /// instance leaves its own fields unset, and the statics keep using the first one.
        /// </summary>
        void Awake()
        {
            PrideRia.Sys.Log("Awake:WindowManager");
            if (_instance == null)
            {
                _instance = this;
                _instance.handle00 = 0;
                _instance._windowDic = new Dictionary<string, int>();
                _instance._windowProcess = new Dictionary<string, BeltWomdowProcess>();
                _instance._webViewCallback = null;
                _instance._webViewOpenCheck = false;
                _instance._boxOpen21scrollType2 = false;

                // Each name carries a two-digit prefix that counts the flags in bit order, from 00
                // for kBtnShut to 15 for kBtnTakeOver. boxOpen's click switch compares against
                // these exact strings, so renaming one here changes which switch case it meets.
                _instance._buttonTagDic = new Dictionary<int, string>()
                {
                    {kBtnShut, "00:Shut"},
                    {kBtnCenterOk, "01:Ok"},
                    {kBtnYes, "02:Yes"},
                    {kBtnNo, "03:No"},
                    {kBtnDecide, "04:Decide"},
                    {kBtnCancel, "05:Cancel"},
                    {kBtnAgree, "06:Agree"},
                    {kBtnDisagree, "07:Disagree"},
                    {kBtnBuy, "08:Buy"},
                    {kBtnSend, "09:Send"},
                    {kBtnOk, "10:Ok"},
                    {kBtnCenerDecide, "11:Decide"},
                    {kBtnFAQ, "12:FAQ"},
                    {kBtnInit, "13:Init"},
                    {kBtnNew, "14:New"},
                    {kBtnTakeOver, "15:Takeover"},
                };
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnDestroy()
        {
			// This clears the shared dictionaries and nulls _instance when the live instance is
			// destroyed. Any static call made afterwards throws NullReferenceException.
			if (_instance != this)
			{
				return;
			}
			_instance._windowDic.Clear ();
			_instance._windowDic = null;
			_instance._windowProcess.Clear ();
			_instance._windowProcess = null;
			_instance._buttonTagDic.Clear ();
			_instance._buttonTagDic = null;
			_instance = null;
        }

        /// <summary>
        /// Switches the dialog's two animators to unscaled time, so they keep animating while
        /// Time.timeScale is zero. Passing false does nothing, and nothing in this class sets the
        /// mode back. The key must belong to a dialog that is still open.
        /// </summary>
        public static void animatorUnscaledTimeEnable(string key_, bool enable_)
        {
            if (enable_)
            {
                PrideRia.Sys.Assert(_instance._windowDic.ContainsKey(key_), "dic key error");
                PrideRia.AdvancedDialogBase dialog;
                // The dictionary lookup throws KeyNotFoundException for a key that is not open.
                PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_],out dialog);
                //アニメーターのアップデートを通常は止めているが、描画系をここで開始
                dialog.DialogAnimator.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
                dialog.FilterAnimator.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
            }
        }

        /// <summary>
        /// Builds and shows one box dialog. The steps run in order: map the scroll choice to a view
        /// index, wrap each caller action so a click cue plays first, create the dialog and store
        /// its handle under key_. Title, body text, the clipping change and the body object are
        /// then applied to that handle. Each later step reads the stored handle, so the creation
        /// step must stay ahead of them.
        /// </summary>
        public static void boxOpen(string key_, boxWindowType windowType_, textType titleTextType_, textType textType_, scrollType scrollType_, string title_, string body_, Dictionary<int, System.Action> dic_, UnityEngine.GameObject bodyPrefab_, int decoration_, System.Action closeDelegate_ = null, string url_ = null)
        {
            // カンペーイ!
            ResidentCueManager.windowOpenPlay();

            //ウィンドウオープン情報作成
            PrideRia.AdvancedDialogBox.DialogBoxSettingParams boxParams
                    = new PrideRia.AdvancedDialogBox.DialogBoxSettingParams();
            
            // boxWindowType maps one to one onto the dialog box layout index.
            boxParams.DialogBoxTypeIndex = (int)windowType_;

            boxParams.ScrollViewIndex = (int)scrollType_;
            // Folds the clippingNone variants onto the first three views. For example, kScroll02
            // (1) stays 1, and kScroll02clippingNone (4) becomes 4 - 3 = 1.
            if ((int)scrollType_ <= (int)WindowManager.scrollType.kScroll03) {
                boxParams.ScrollViewIndex = (int)scrollType_;
            } else {
                boxParams.ScrollViewIndex = (int)scrollType_ - 3;
            }

            //ウィンドウハンドル作成 dictionaryに保存
            //ウィンドウハンドル取得は、titleなりでサーチでいいかな。
            //もしもダメならキーを生成する必要が出てくる。

            // リストのキーチェック
            PrideRia.Sys.Assert(!(_instance._windowDic.ContainsKey(key_)), "dic key error");

            //ボタン設定
            if(dic_ != null)
            {
                // Button names mapped to wrapped actions, in the form the dialog settings expect.
                // It is built only when the caller passed a dictionary, so a null dic_ leaves both
                // button fields of boxParams unset.
                Dictionary<string, System.Action> btnDic = new Dictionary<string, System.Action>();
                foreach (KeyValuePair<int, System.Action> pair in dic_)
                {
                    // value and key are declared inside the loop, so each lambda captures its own
                    // pair. Declaring them outside the loop would make every button run the last
                    // action.
                    System.Action value = pair.Value;
                    string key = _instance._buttonTagDic[pair.Key];
                    // The wrapper plays the click cue and then runs the caller's action for that
                    // button.
                    System.Action act = () =>
                        {
                            // カンペーイ!
                            switch (key) {
                            case "03:No":
                            case "05:Cancel":
                            case "07:Disagree":
                                ResidentCueManager.clickPlay();
                                break;
                            case "00:Shut":
                            case "01:Ok":
                            case "02:Yes":
                            case "04:Decide":
                            case "06:Agree":
                            case "08:Buy":
                            case "09:Send":
                            case "10:Ok":
                            case "11:Decide":
                            case "12:FAQ":
                            case "13:Init":
                            case "14:New":
                            case "15:Takeover":
                                ResidentCueManager.clickPlay();
                                break;
                            default:
                                ResidentCueManager.clickPlay();
                                break;
                            }
                            value();
                        };
                    // The tag string becomes the button key. Distinct flags map to distinct tags,
                    // so Add cannot meet a duplicate here.
                    btnDic.Add(_instance._buttonTagDic[pair.Key], act);
                }
                boxParams.BtnsNameAndAction = btnDic;
                
                // ShowBtnsName lists the same names, in the order that btnDic's Keys collection
                // yields them.
                string[] btnNames = new string[btnDic.Keys.Count];
                btnDic.Keys.CopyTo(btnNames, 0);
                boxParams.ShowBtnsName = btnNames;
                btnDic = null;
                btnNames = null;
            }
            

            //ウィンドウオープン

            _instance._windowDic[key_] = PrideRia.AdvancedDialogManager.GetInstance().CreateDialog(PrideRia.AdvancedDialogBase.enDialogType.Box, boxParams, url_);


             //タイトル文字差し込み
            if (title_ != null)
            {
                // The title goes in with the kBoxTitle style and the instance flag true, unlike
                // the body. A null title_ adds no title part.
                PrideRia.AdvancedDialogManager
                    .GetInstance()
                    .AddTextPart(_instance._windowDic[key_] ,   //. BOXハンドル
                                 (int)titleTextType_,           //. タイプ
                                 title_,                        //. タイトル文字
                                 true,                          //. インスタンスするか
                                 (obj_)=>{
                                    // The callback receives the created text object and gives its
                                    // UILabel the shared bitmap font from ResourceManager. If the
                                    // object has no UILabel, GetComponent returns null and this
                                    // line throws.
                                    obj_.GetComponent<UILabel>().bitmapFont = ResourceManager.iChuFont01;
                                 }                //. 追加でやってほしいこと
                                );
            }

            //ボディ文字差し込み
            if (body_ != null) {
                // The body text uses the size style the opener chose, with or without button room.
                // A null body_ skips it, which is how the bodyPrefab_ overloads show an object
                // instead of text.
                PrideRia.AdvancedDialogManager
                    .GetInstance()
                    .AddTextPart(_instance._windowDic[key_] ,   //. BOXハンドル
                                 (int)textType_,           //. タイプ
                                 body_,                        //. 本文文字
                                 false,
                                 (obj_)=>{
                                    obj_.GetComponent<UILabel>().bitmapFont = ResourceManager.iChuFont01;
                                 }                //. 追加でやってほしいこと
                                );
			}

            //UIScrollView clipping override
            if ((int)scrollType_ > (int)WindowManager.scrollType.kScroll03) {
                // Only the clippingNone variants reach here. The handle is read back as an
                // AdvancedDialogBox so that its scroll view clipping can be turned off.
                PrideRia.AdvancedDialogBox dialogBox = (PrideRia.AdvancedDialogBox)PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_]); 
                dialogBox.SetScrollViewClipping(UIDrawCall.Clipping.None);
            }

            //ボディインスタンスして差し込み
            if (bodyPrefab_ != null)
            {
                // A fresh copy of the prefab is made for each box and handed to the dialog as its
                // body; bodyObject returns it later by key.
                UnityEngine.GameObject tmpObject = UnityEngine.GameObject.Instantiate(bodyPrefab_);

                PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_]).SetBody(tmpObject);
            }

            //finish process
            boxParams.ClosedEvent = () =>
                        {
                            // The caller's close callback runs before the key is removed. Inside
                            // that callback the key is still in _windowDic, so opening another
                            // dialog with the same key from it meets the duplicate-key assert.
                            if (closeDelegate_ != null)
                                closeDelegate_();
                            // The ContainsKey guard lets the event run without error if the entry
                            // is already gone.
                            if (_instance._windowDic.ContainsKey(key_))
                            {
                                _instance._windowDic.Remove(key_);
                            }
                        };
        }
        /// <summary>
        /// Returns true when every button flag in dic_ overlaps the allowed mask, and also for a
        /// null or empty dictionary. Example: the mask kBtnCenterOk | kBtnCenerDecide is 4100, and
        /// the key kBtnYes (8) gives 8 &amp; 4100 = 0. The result is false and the opener's assert
        /// fires. A key with several bits passes if any one of them is allowed.
        /// </summary>
        private static bool CheckBtnVariation(int variation_, Dictionary<int, System.Action> dic_)
        {
            if (dic_ == null)
            {
                return true;
            }
            foreach (KeyValuePair<int, System.Action> pair in dic_)
            {
                if ((pair.Key & variation_) == 0)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Reports whether dic_ holds any button besides kBtnShut. Example: the keys {kBtnShut} OR
        /// to 1, and clearing the kDeco01 bit leaves 0, so the result is false. The keys {kBtnShut,
        /// kBtnOk} OR to 2049, leaving 2048, so the result is true. Null and empty dictionaries
        /// give false.
        /// </summary>
        private static bool isBtnThere(Dictionary<int, System.Action> dic_)
        {
            if (dic_ == null)
            {
                return false;
            }
            int btnVariation = 0;
            foreach (KeyValuePair<int, System.Action> pair in dic_)
            {
                btnVariation |= pair.Key;
            }
            btnVariation &= ~kDeco01;
            return btnVariation != 0 ? true : false;
        }

        /// <summary>
        /// Body-object overload: it shows bodyPrefab_ with no body text by forwarding body_ as null
        /// to the full overload. A caller who passes a bare null third argument with only five to
        /// seven arguments matches two overloads and needs a cast.
        /// </summary>
        public static void boxOpenId01(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId01(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        /// <summary>
        /// URL overload with no body text or object. url_ is required and comes before
        /// closeDelegate_, which keeps this signature apart from the full one.
        /// </summary>
        public static void boxOpenId01(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId01(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Full form for the small layout kSmall01. It asserts that the buttons fit the allowed
        /// mask and chooses kBoxSmall when a button other than shut is present, kBoxSmallNoBtn
        /// otherwise. It always passes deco as 0. Every other full boxOpenIdNN overload follows the
        /// same pattern with its own layout, mask and text sizes, and Id21 and Id22 also raise a
        /// flag.
        /// </summary>
        public static void boxOpenId01(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_= null)
        {
            // The mask is 1 | 4 | 4096: only shut, centre OK and centre Decide.
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnCenerDecide;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_),"Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxSmall :  textType.kBoxSmallNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kSmall01, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId02(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId02(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId02(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId02(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Same as Id01 on layout kSmall02, but without kBtnShut in the mask. Every even-numbered
        /// opener leaves the shut button out, and every odd-numbered one allows it.
        /// </summary>
        public static void boxOpenId02(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnCenerDecide;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxSmall : textType.kBoxSmallNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kSmall02, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId03(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId03(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId03(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId03(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Same mask as Id01, on layout kSmall03.
        /// </summary>
        public static void boxOpenId03(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnCenerDecide;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxSmall : textType.kBoxSmallNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kSmall03, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId04(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId04(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId04(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId04(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Same mask as Id02, on layout kSmall04.
        /// </summary>
        public static void boxOpenId04(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnCenerDecide;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxSmall : textType.kBoxSmallNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kSmall04, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId11(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId11(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId11(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId11(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Medium layouts accept the buttons from shut through Init, except the centre Decide, New
        /// and TakeOver. The body text is kBoxMedium or its NoBtn form.
        /// </summary>
        public static void boxOpenId11(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk | kBtnFAQ | kBtnInit;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxMedium: textType.kBoxMediumNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kMedium11, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId12(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId12(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId12(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId12(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Id12 and Id14 use the Id11 set minus kBtnShut; Id13 uses the Id11 set unchanged.
        /// </summary>
        public static void boxOpenId12(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk | kBtnFAQ | kBtnInit;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxMedium: textType.kBoxMediumNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kMedium12, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId13(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId13(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId13(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId13(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId13(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk | kBtnFAQ | kBtnInit;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxMedium: textType.kBoxMediumNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kMedium13, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId14(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId14(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId14(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId14(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId14(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk | kBtnFAQ | kBtnInit;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxMedium: textType.kBoxMediumNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kMedium14, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId21(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId21(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId21(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId21(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Large layouts 21 and 22 allow Yes through Ok plus New and TakeOver, but not FAQ, Init or
        /// the centre Decide.
        /// </summary>
        public static void boxOpenId21(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk | kBtnNew | kBtnTakeOver;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxLarge: textType.kBoxLargeNoBtn;
            int deco = 0;
            // scrollType が 2の表示
            if (scrollType_ == scrollType.kScroll02) {
                // Only the plain kScroll02 raises the flag; kScroll02clippingNone, which uses the
                // same view, does not. The flag is set before boxOpen runs, so it is already true
                // while the box is built.
                boxOpen21scrollType2 = true;
            }
            
            boxOpen(key_, boxWindowType.kLarge21, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId22(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId22(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId22(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId22(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Same as Id21 on layout kLarge22, without kBtnShut.
        /// </summary>
        public static void boxOpenId22(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk | kBtnNew | kBtnTakeOver;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxLarge: textType.kBoxLargeNoBtn;
            int deco = 0;
            // scrollType が 2の表示
            if (scrollType_ == scrollType.kScroll02) {
                boxOpen21scrollType2 = true;
            }
            
            boxOpen(key_, boxWindowType.kLarge22, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId23(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId23(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId23(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId23(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Layouts 23 and 24 drop New and TakeOver from the large set and raise no flag.
        /// </summary>
        public static void boxOpenId23(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxLarge: textType.kBoxLargeNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kLarge23, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId24(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId24(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId24(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId24(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId24(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel | kBtnAgree | kBtnDisagree | kBtnBuy | kBtnSend | kBtnOk;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxLarge : textType.kBoxLargeNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kLarge24, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId31(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId31(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId31(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId31(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Extra layouts allow only centre OK, Yes, No, Decide and Cancel, plus shut on the
        /// odd-numbered ones.
        /// </summary>
        public static void boxOpenId31(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxExtra : textType.kBoxExtraNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kExtra31, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId32(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId32(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId32(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId32(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId32(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxExtra : textType.kBoxExtraNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kExtra32, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId33(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId33(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId33(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId33(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId33(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxExtra : textType.kBoxExtraNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kExtra33, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId34(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId34(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId34(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId34(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId34(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxExtra : textType.kBoxExtraNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kExtra34, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId41(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId41(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId41(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId41(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        /// <summary>
        /// Wide layout with the same button set as Id31; the body text is kBoxWide or
        /// kBoxWideNoBtn.
        /// </summary>
        public static void boxOpenId41(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxWide : textType.kBoxWideNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kWide41, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId42(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId42(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId42(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId42(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId42(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxWide : textType.kBoxWideNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kWide42, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId43(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId43(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId43(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId43(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId43(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnShut | kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxWide : textType.kBoxWideNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kWide43, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        public static void boxOpenId44(string key_, string title_, UnityEngine.GameObject bodyPrefab_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, string url_ = null)
        {
            boxOpenId44(key_, title_, null, scrollType_, btnAction_, closeDelegate_, bodyPrefab_, url_);
        }
        public static void boxOpenId44(string key_, string title_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, string url_, System.Action closeDelegate_ = null)
        {
            boxOpenId44(key_, title_, null, scrollType_, btnAction_, closeDelegate_, null, url_);
        }
        public static void boxOpenId44(string key_, string title_, string body_, scrollType scrollType_, Dictionary<int, System.Action> btnAction_, System.Action closeDelegate_ = null, UnityEngine.GameObject bodyPrefab_ = null, string url_ = null)
        {
            int useBtnVariation = kBtnCenterOk | kBtnYes | kBtnNo | kBtnDecide | kBtnCancel;
            PrideRia.Sys.Assert(CheckBtnVariation(useBtnVariation, btnAction_), "Button Type Error");
            textType textType = isBtnThere(btnAction_) ? textType.kBoxWide : textType.kBoxWideNoBtn;
            int deco = 0;
            boxOpen(key_, boxWindowType.kWide44, textType.kBoxTitle, textType, scrollType_, title_, body_, btnAction_, bodyPrefab_, deco, closeDelegate_, url_);
        }
        /// <summary>
        /// Opens a medium belt exactly as beltMOpen does, not a box.
        /// </summary>
        public static void boxMOpen(string key_, string mess_, System.Action closeDelegate_ = null)
        {
            beltOpen(key_, beltWindowType.kMedium, textType.kBeltMedium, mess_, closeDelegate_);
        }

        /// <summary>
        /// Builds and shows one belt dialog. The handle is stored under key_ first, and the dialog
        /// is then fetched back to receive either an animated scrolling label driven by a coroutine
        /// or a plain text part. scrollType_ is an int, not the scrollType enum, and is only handed
        /// to BeltWomdowProcess. belt2LineScrollOpen passes 1, and the other openers leave it at 0.
        /// </summary>
        public static void beltOpen(string key_, beltWindowType windowType_, textType textType_, string mess_,System.Action closeDelegate_ = null, int scrollType_ = 0)
        {
            PrideRia.AdvancedDialogBelt.DialogBeltSettingParams beltParams
                    = new PrideRia.AdvancedDialogBelt.DialogBeltSettingParams();

            beltParams.DialogBeltTypeIndex = (int)windowType_;
            // Every belt gets the same display time from ConstManager.
            beltParams.DisplayTime = ConstManager.kBeltDrawSecond; //表示時間
            
            //ウィンドウハンドル作成 dictionaryに保存

            PrideRia.Sys.Assert(!(_instance._windowDic.ContainsKey(key_)), "dic key error");
            // Same duplicate-key assert as boxOpen: the key must not name a dialog that is still
            // open.
            _instance._windowDic[key_] = PrideRia.AdvancedDialogManager.GetInstance().CreateDialog(PrideRia.AdvancedDialogBase.enDialogType.Belt, beltParams);

            //ウィンドウオープン用の情報を集める  
            PrideRia.AdvancedDialogBase beltWindow;
            // Only the scrolling branch uses beltWindow: it sets the body and passes the window to
            // the coroutine.
            PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_], out beltWindow);

            // The two scrolling text types take the animated-label path; every other text type
            // gets a plain text part.
            if (textType_ == textType.kBeltScroll2 || textType_ == textType.kBeltScroll1)
            {
                //ローリング表示文字インスタンス
                beltParams.IsAutoClose = false;
                beltParams.IsTouchClose = false;
                // A new copy of the template is made per belt, so each belt owns its own label and
                // Animator.
                UnityEngine.GameObject scorollTextObject = UnityEngine.GameObject.Instantiate(_instance.bltScrPartTextObject) as UnityEngine.GameObject;
                // FindChild looks only among direct children and returns null when Label_Text is
                // missing, in which case .gameObject throws.
                UnityEngine.GameObject childTextObject = scorollTextObject.transform.FindChild("Label_Text").gameObject;
                UILabel labelText = childTextObject.GetComponent<UILabel>();
                //初期は空で表示していく
                labelText.text = string.Empty;
                // The label copies its layout from the same PartText style table a plain text part
                // would use, indexed by the text type: kBeltScroll1 is 14 and kBeltScroll2 is 15.
                PrideRia.AdvancedDialogPartText.UILabelParams uiLabelParams = PrideRia.AdvancedDialogManager.GetInstance().PartText.LabelParams[(int)textType_];
                //アンカー
                labelText.pivot = uiLabelParams.Pivot;
                //単一でも2行です。
                labelText.maxLineCount = uiLabelParams.MaxLines;
                ////文字サイズ類
                labelText.width = (int)uiLabelParams.WidgetSize.x;
                labelText.height = (int)uiLabelParams.WidgetSize.y;
                labelText.fontSize = uiLabelParams.FontSize;
                labelText.effectStyle = uiLabelParams.LabelEffect;
                labelText.bitmapFont = ResourceManager.iChuFont01;

                //ポジションと角度
                childTextObject.transform.localPosition = uiLabelParams.Position;
                // Rotation and scale are reset after placement, so whatever the template carried
                // does not tilt or resize the text.
                childTextObject.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 0);
                childTextObject.transform.localScale = UnityEngine.Vector3.one;

                
                //ウィンドウオープン
                beltWindow.SetBody(scorollTextObject);

                // The process gets the template's root Animator, the empty label and the full
                // message. It is kept under the key so that the closed event can drop it.
                _instance._windowProcess[key_] = new BeltWomdowProcess(scorollTextObject.GetComponent<UnityEngine.Animator>(), labelText, mess_, scrollType_);
                // The coroutine runs on this manager's MonoBehaviour, so it stops if the manager's
                // GameObject is destroyed or deactivated. It is given the belt window it drives.
                _instance.StartCoroutine(_instance._windowProcess[key_].process(beltWindow));
            }
            else
            {
                //通常文字を差し込む
                PrideRia.AdvancedDialogManager.GetInstance().AddTextPart(_instance._windowDic[key_],       //. Beltハンドル
                                                                              (int)textType_,                   //. PartText Index
                                                                              mess_,                            //. messe文字
                                                                              false,                            //. インスタンスするか
                                                                              (obj_) => {                        //. 追加でやること
                                                                                 // Plain belts get the message as a text part in the
                                                                                 // requested style, with the shared bitmap font set
                                                                                 // on its UILabel.
                                                                                 obj_.GetComponent<UILabel>().bitmapFont = ResourceManager.iChuFont01;
                                                                              });

            }

            //finish process
            beltParams.ClosedEvent = () =>
                    {
                        // Same order as for boxes: the caller's callback runs first, then the key
                        // and any scrolling process are removed.
                        if (closeDelegate_ != null)
                            closeDelegate_();
                        if (_instance._windowDic.ContainsKey(key_))
                        {
                            _instance._windowDic.Remove(key_);
                        }
                        // Only scrolling belts have an entry here; the guard covers all other
                        // belts.
                        if (_instance._windowProcess.ContainsKey(key_))
                        {
                            _instance._windowProcess.Remove(key_);
                        }
                        PrideRia.Sys.Log("end");
                    };
        }
        /// <summary>
        /// Medium belt with a plain text part.
        /// </summary>
        public static void beltMOpen(string key_, string mess_, System.Action closeDelegate_ = null)
        {
            beltOpen(key_, beltWindowType.kMedium, textType.kBeltMedium, mess_, closeDelegate_);
        }
        /// <summary>
        /// Large belt with a plain text part.
        /// </summary>
        public static void beltLOpen(string key_, string mess_, System.Action closeDelegate_ = null)
        {
            beltOpen(key_, beltWindowType.kLarge, textType.kBeltLarge, mess_, closeDelegate_);
        }
        /// <summary>
        /// Extra belt with a plain text part.
        /// </summary>
        public static void beltEOpen(string key_, string mess_, System.Action closeDelegate_ = null)
        {
            beltOpen(key_, beltWindowType.kExtra, textType.kBeltExtra, mess_, closeDelegate_);
        }
        
        /// <summary>
        /// One-line scrolling belt; scrollType_ stays 0.
        /// </summary>
        public static void belt1LineScrollOpen(string key_, string mess_, System.Action closeDelegate_ = null)
        {
            beltOpen(key_, beltWindowType.kScroll1Line, textType.kBeltScroll1, mess_, closeDelegate_);
        }
        
        /// <summary>
        /// Two-line scrolling belt, the only opener that passes 1 as scrollType_ to the process.
        /// </summary>
        public static void belt2LineScrollOpen(string key_, string mess_, System.Action closeDelegate_ = null)
        {
            beltOpen(key_, beltWindowType.kScroll2Line, textType.kBeltScroll2, mess_, closeDelegate_, 1);
        }

        /// <summary>
        /// Asks the dialog to close. The key is removed by the dialog's closed event, not here.
        /// </summary>
        public static void close(string key_)
        {
            PrideRia.Sys.Assert(_instance._windowDic.ContainsKey(key_), "dic key error");
            //ウィンドウクローズ
            PrideRia.AdvancedDialogBase dialog;
            PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_],out dialog);
            dialog.Close();
        }

        /// <summary>
        /// Returns the body object of an open dialog, such as the prefab copy that boxOpen attached
        /// or the scrolling label a belt received.
        /// </summary>
        public static UnityEngine.GameObject bodyObject(string key_)
        {
            PrideRia.Sys.Assert(_instance._windowDic.ContainsKey(key_), "dic key error");
            //ボディを取得
            PrideRia.AdvancedDialogBase dialog;
            PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_],out dialog);

            return dialog.GetBody();
        }
        
        /// <summary>
        /// Unlike close and bodyObject, this method has no assert: an unknown key throws
        /// KeyNotFoundException from the dictionary. The handle is cast to AdvancedDialogBox, so
        /// this method expects a key opened as a box.
        /// </summary>
        public static bool isOpenEnd(string key_)
        {
            return ((PrideRia.AdvancedDialogBox)PrideRia.AdvancedDialogManager.GetInstance().GetDialogByHandle(_instance._windowDic[key_])).isEndOpen; 
        }

		/// <summary>
		/// A plain flag kept on the manager for other code to use; this class only resets it in
		/// Awake.
		/// </summary>
		public static bool webViewOpenCheck    
		{ 
			get 
			{ 
				return _instance._webViewOpenCheck; 
			} 
			set 
			{ 
				_instance._webViewOpenCheck = value; 
			} 
		}

		/// <summary>
		/// Like every property here, this needs a live _instance, or the access throws.
		/// </summary>
		public static System.Action<string> webViewCallBack    
		{ 
			get 
			{ 
				return _instance._webViewCallback; 
			} 
			set 
			{ 
				_instance._webViewCallback = value; 
			} 
		}

		/// <summary>
		/// Exposes the flag that boxOpenId21 and boxOpenId22 raise for kScroll02. Apart from Awake,
		/// nothing in this class clears it; the setter lets callers do so.
		/// </summary>
		public static bool boxOpen21scrollType2    
		{ 
			get 
			{ 
				return _instance._boxOpen21scrollType2; 
			} 
			set 
			{ 
				_instance._boxOpen21scrollType2 = value; 
			} 
		}


    }
}
