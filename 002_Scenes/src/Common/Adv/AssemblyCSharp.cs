/*
 * Runs the tutorial steps for a player's birthday, team name and first card, and defines the
 * per-card parameter data classes. setCommandTask turns each command code (0xc01, 0xc02, 0xc03)
 * into a scriptTask: its loopTask opens the step's UI, and its endTask reports whether the step is
 * done. Dialogs chain through their close callbacks, such as birthday input, then confirmation,
 * then either completion or an error that reopens the input. Each finished step writes its result
 * and a _tutoFlag value of 1, 2 or 3 to the Adv component on the "Main" GameObject. Card selection
 * needs makeselectFirstCharacterScroll to have run first, so that _selectChr, the side buttons and
 * _wrap exist.
 */
namespace Common.Adv
{
    using static LSE;
    using Scenes.Common;
    using Scenes.Menu;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Command-driven tutorial steps, built on ScriptObject's task mechanism, that share state
    /// through the flags below between UI callbacks and endTask calls.
    /// </summary>
    public class ScriptTutorial : ScriptObject
    {
        /// <summary>
        /// Set by code outside this class; AnimeCheck clears it once the animation has played
        /// through.
        /// </summary>
        private bool _animatorFlag;
        private UnityEngine.Animator _anime;
        /// <summary>
        /// Set only by the birthday confirmation dialog on "yes"; it is the completion result of
        /// command 0xc01.
        /// </summary>
        private bool _bithCompFlag;
        /// <summary>
        /// True while the birthday input window is open with its reels built, so endTask may
        /// rebuild the day reel; the window's close button clears it.
        /// </summary>
        private bool _bithFlag;
        /// <summary>
        /// Set on confirming a card; it is the completion result of command 0xc03.
        /// </summary>
        private bool _cardSelectCompFlag;
        /// <summary>
        /// Makes the 0xc03 endTask start the slide_In animations only on its first call.
        /// </summary>
        private bool _cardSelectFlag;
        private int _cardID;
        /// <summary>
        /// Card textures indexed by scroll page minus one, in the order 0x37, 0x39, 0x3b that
        /// nameChangeAct expects.
        /// </summary>
        private List<Texture> _card;
        private int _day;
        /// <summary>
        /// Set by Adv's _eAct; it stops the name window's close callback from reporting completion.
        /// </summary>
        private bool _errorFlag;
        private Scenes.Common.CueSheet _inAppVoice;
        /// <summary>
        /// Object that holds the Adv component receiving every tutorial result.
        /// </summary>
        private UnityEngine.GameObject _main;
        /// <summary>
        /// _year and _mounth take the reel values only when the day reel is rebuilt; _day follows
        /// the day reel directly.
        /// </summary>
        private int _mounth;
        /// <summary>
        /// Month and year currently centered on the birthday reels, set by the Reel*CenterObj
        /// callbacks.
        /// </summary>
        private int _nowMounth;
        private int _nowYear;
        private UnityEngine.GameObject _btnL;
        private UnityEngine.GameObject _btnR;
        private UnityEngine.GameObject _selectChr;
        /// <summary>
        /// False when the scene object was not available yet, so the character selector could not
        /// be built.
        /// </summary>
        private bool _setObject;
        /// <summary>
        /// Blocks a second voice playback until the current one reports its end.
        /// </summary>
        private bool _voiceFLag;
        private int _year;
        /// <summary>
        /// Matches the literal scrollMax of 3 and the three cases in nameChangeAct.
        /// </summary>
        private const int FIRST_CHRACTER_MAX = 3;

        public ScriptTutorial()
        {
            // The three textures are loaded eagerly so that building a scroll page only indexes
            // this list.
            this._card = new List<Texture>();
            this._card.Add(ResourceManager.load2(DataManager.cardIdTo512ImgFileName(0x37)).LoadAsset(DataManager.cardIdTo512ImgFileName(0x37), typeof(Texture)) as Texture);
            this._card.Add(ResourceManager.load2(DataManager.cardIdTo512ImgFileName(0x39)).LoadAsset(DataManager.cardIdTo512ImgFileName(0x39), typeof(Texture)) as Texture);
            this._card.Add(ResourceManager.load2(DataManager.cardIdTo512ImgFileName(0x3b)).LoadAsset(DataManager.cardIdTo512ImgFileName(0x3b), typeof(Texture)) as Texture);
            this._main = UnityEngine.GameObject.Find("Main");
            this._skipFlag = false;
            this._autoFlag = false;
            this._errorFlag = false;
            this._voiceFLag = false;
            this._cardSelectFlag = false;
            // base._gameObject may still be null here; makeselectFirstCharacterScroll retries the
            // lookup later.
            this.makeSelectChr();
            this._inAppVoice = SoundManager.addCueList(ConstManager.kTitleVoice, false, null, 0);
            base.setObjectName("tutorial");
            // Reset so that no producer value left from an earlier run leaks into this tutorial.
            Common.RapData.AdvRapData.tutoProducer = 0;
        }

        /// <summary>
        /// Clears the day reel by destroying every clone under Ctrl_Link plus the children of the
        /// Link_Obj template, keeping the template itself. Unity's Object.Destroy takes effect only
        /// after the current frame, so a call made while old items remain returns true. The caller
        /// then rebuilds only on a later call, once the method finds nothing left and returns its
        /// input unchanged (false).
        /// </summary>
        private bool deleteDayScroll(bool checkflag_, UnityEngine.GameObject obj_)
        {
            foreach (UnityEngine.Transform transform in obj_.transform.FindChild("Ctrl_ScrollView3/ScrollView/Ctrl_Link"))
            {
                if (transform.gameObject.name == "Link_Obj")
                {
                    foreach (UnityEngine.Transform transform2 in obj_.transform.FindChild("Ctrl_ScrollView3/ScrollView/Ctrl_Link/Link_Obj"))
                    {
                        checkflag_ = true;
                        UnityEngine.Object.Destroy(transform2.gameObject);
                    }
                    continue;
                }
                checkflag_ = true;
                UnityEngine.Object.Destroy(transform.gameObject);
            }
            return checkflag_;
        }

        /// <summary>
        /// Age as of the game's virtual clock, one less if the birthday has not yet come this year.
        /// Example: born 2000-05-10, today 2020-05-09 gives 20, then 19 because the day is before
        /// the 10th.
        /// </summary>
        public int GetAge()
        {
            DateTime now = TimeManager.kEpochTime.AddMilliseconds((double) TimeManager.virtualNowTime());
            int age = now.Year - this._year;
            if ((now.Month < this._mounth) || ((now.Month == this._mounth) && (now.Day < this._day)))
            {
                age--;
            }
            return age;
        }

        /// <summary>
        /// Adds the click component only when it is missing, because nameChangeAct can run many
        /// times on the same page objects.
        /// </summary>
        private void buttonCheck(UnityEngine.GameObject checkGameObj_, Action clickAct_)
        {
            if (checkGameObj_.GetComponent<MenuButtonClickAction>() == null)
            {
                checkGameObj_.gameObject.AddComponent<MenuButtonClickAction>();
            }
            checkGameObj_.GetComponent<MenuButtonClickAction>().clickAction(delegate {
                clickAct_();
            });
        }

        /// <summary>
        /// Checks the label text; on success it hands Adv the team name, _tutoFlag 1 and three
        /// callbacks for Adv to run. On failure it only restores touch input, because StringCheck
        /// opens the error window itself.
        /// </summary>
        private void inputCheck(UnityEngine.GameObject obj_)
        {
            this.StringCheck(obj_.GetComponent<UILabel>().text, delegate {
                this._main.GetComponent<Adv>()._tutoFlag = 1;
                this._main.GetComponent<Adv>()._comFlag = true;
                this._main.GetComponent<Adv>()._teamName = obj_.GetComponent<UILabel>().text;
                // Called by Adv on the success path: it closes the name window, whose close
                // callback then reports completion.
                this._main.GetComponent<Adv>()._tAct = delegate {
                    NoTouchManager.touchPermit = true;
                    WindowManager.close("tutoNameInput");
                };
                // Error path: it sets _errorFlag before closing, so the close callback skips
                // endAct_.
                this._main.GetComponent<Adv>()._eAct = delegate {
                    NoTouchManager.touchPermit = true;
                    this._errorFlag = true;
                    WindowManager.close("tutoNameInput");
                };
                this._main.GetComponent<Adv>()._fAct = delegate {
                    this.openTutoNameInputNGWordWindow();
                };
            }, delegate {
                NoTouchManager.touchPermit = true;
            }, null);
        }

        /// <summary>
        /// Opens the name entry window; endAct_ runs on close unless an error was flagged, and
        /// command 0xc02 waits for that call.
        /// </summary>
        private void openTutoNameInputWindow(Action endAct_)
        {
            string p = "tutoNameInput";
            string title = StringIchuManager.getString(enStr.Tutorial_Tutorial_WindowTitle_01);
            UnityEngine.GameObject prefab = ResourceManager.load("Data/UI/Tutorial/Tutorial_LinkWinM") as UnityEngine.GameObject;
            int kind = 0;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            // The touchPermit check and reset stop repeated taps from starting several checks;
            // inputCheck or the NG word window turns touch back on.
            dictionary.Add(4, delegate {
                if (NoTouchManager.touchPermit)
                {
                    UnityEngine.GameObject nameObj = WindowManager.bodyObject("tutoNameInput").transform.FindChild("Ctrl_Name/LabelS_Name").gameObject;
                    NoTouchManager.touchPermit = false;
                    // Text that is empty or still the placeholder label is rejected without
                    // running the string check.
                    if ((nameObj.GetComponent<UILabel>().text != "タッチで名前入力") && (nameObj.GetComponent<UILabel>().text != string.Empty))
                    {
                        this.inputCheck(nameObj);
                    }
                    else
                    {
                        this.openTutoNameInputNGWordWindow();
                    }
                }
            });
            WindowManager.boxOpenId12(p, title, prefab, (WindowManager.scrollType) kind, dictionary, delegate {
                if (!this._errorFlag)
                {
                    endAct_();
                }
            }, null);
        }

        /// <summary>
        /// Rejection notice; its button restores touch input that the name window's button turned
        /// off.
        /// </summary>
        private void openTutoNameInputNGWordWindow()
        {
            string p = "NGword";
            string title = StringIchuManager.getString(enStr.Tutorial_Tutorial_WindowTitle_02);
            string text2 = StringIchuManager.getString(enStr.Tutorial_Tutorial_NameInputError_Window);
            int kind = 0;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(4, delegate {
                NoTouchManager.touchPermit = true;
                WindowManager.close("NGword");
            });
            WindowManager.boxOpenId02(p, title, text2, (WindowManager.scrollType) kind, dictionary, delegate {
            }, null, null);
        }

        /// <summary>
        /// Finds the selector and both side buttons and hides them until command 0xc03 shows them;
        /// with no scene object it records failure in _setObject and touches nothing.
        /// </summary>
        private void makeSelectChr()
        {
            if (base._gameObject == null)
            {
                this._setObject = false;
            }
            else
            {
                this._setObject = true;
                this._selectChr = base._gameObject.transform.FindChild("AnchorCenter/Tutorial_SelChr").gameObject;
                this._btnR = base._gameObject.transform.FindChild("AnchorRight/Tutorial_BtnR").gameObject;
                this._btnL = base._gameObject.transform.FindChild("AnchorLeft/Tutorial_BtnL").gameObject;
                this._selectChr.SetActive(false);
                this._btnR.gameObject.SetActive(false);
                this._btnL.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets up the three-page scroll. nameChangeAct fills a page from its 1-based number: page
        /// 1 uses card 0x37, string offset 0 and voice "7", page 2 uses 0x39, 10 and "8", page 3
        /// uses 0x3b, 20 and "9", matching the enums at the end of the class. Page 2, for example,
        /// reads its name, CV name and text from (enStr)(0x82df+10), (0x82e0+10) and (0x82e1+10).
        /// </summary>
        public void makeselectFirstCharacterScroll()
        {
            if (this._selectChr == null)
            {
                this.makeSelectChr();
            }
            if (this._setObject)
            {
                this._selectChr.SetActive(true);
                if (this._wrap == null)
                {
                    this._wrap = this._selectChr.GetComponent<Common.Scroll.ScrollWrapCtrl>();
                }
                this._wrap.scrollMax = 3;
                this._wrap.nameChangeAct = delegate (int scrollNum_, UnityEngine.GameObject obje_) {
                    ushort num = (scrollNum_ == 1) ? ((ushort) 0x37) : ((scrollNum_ == 2) ? ((ushort) 0x39) : ((ushort) 0x3b));
                    int num2 = (scrollNum_ == 1) ? 0 : ((scrollNum_ == 2) ? 10 : 20);
                    string voice = ((scrollNum_ == 1) ? 7 : ((scrollNum_ == 2) ? 8 : 9)).ToString();
                    string name = StringIchuManager.getString((enStr) (0x82df + num2));
                    UnityEngine.GameObject obj2 = obje_.transform.FindChild("Obj_01").gameObject;
                    obj2.transform.FindChild("Img_UnitLogo").GetComponent<UITexture>().mainTexture = ResourceManager.load2("UnitLogo02_001").LoadAsset("UnitLogo02_001", typeof(Texture)) as Texture;
                    obj2.transform.FindChild("Img_Card02").GetComponent<UITexture>().mainTexture = this._card[scrollNum_ - 1];
                    obj2.transform.FindChild("Ctrl_Panel1/LabelS_ChrName").GetComponent<UILabel>().text = StringIchuManager.getString((enStr) (0x82df + num2));
                    obj2.transform.FindChild("Ctrl_Panel2/LabelS_CVName").GetComponent<UILabel>().text = StringIchuManager.getString((enStr) (0x82e0 + num2));
                    obj2.transform.FindChild("Ctrl_Panel3/LabelS_GroupName").GetComponent<UILabel>().text = StringIchuManager.getString(enStr.Tutorial_Tutorial_CardSelect04);
                    obj2.transform.FindChild("LabelS_Text1").GetComponent<UILabel>().text = StringIchuManager.getString((enStr) (0x82e1 + num2));
                    this.buttonCheck(obj2.transform.FindChild("Ctrl_BtnVoice").gameObject, delegate {
                        if (!this._voiceFLag)
                        {
                            this._voiceFLag = true;
                            this._inAppVoice.play(voice, true);
                            this._inAppVoice.setPlayEndFunc(voice, delegate {
                                this._voiceFLag = false;
                            });
                        }
                    });
                    this.buttonCheck(obj2.transform.FindChild("Ctrl_BtnOk").gameObject, delegate {
                        this.selectFirstCharacterCheck(num, name);
                    });
                };
                // Activates briefly so the wrap can lay out its pages, then hides again until
                // command 0xc03.
                this._wrap.checkName(true, null);
                this._selectChr.SetActive(false);
            }
        }

        /// <summary>
        /// Confirmation dialog that fills {0}..{3} with year, month, day and computed age. Button 8
        /// sets the local flag before closing, so the close callback can tell "yes" from button
        /// 0x10. "Yes" stores the date in Adv with _tutoFlag 2; any other close goes to the error
        /// window.
        /// </summary>
        private void openBirthCheckWindow()
        {
            bool flag = false;
            string p = "birthCheck";
            string title = StringIchuManager.getString(enStr.Tutorial_Tutorial_WindowTitle_04);
            string str3 = StringIchuManager.getString(enStr.Tutorial_Tutorial_BirthdayCheck_Window).Replace("{0}", this._year.ToString()).Replace("{1}", this._mounth.ToString()).Replace("{2}", this._day.ToString()).Replace("{3}", this.GetAge().ToString());
            int kind = 0;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(8, delegate {
                flag = true;
                WindowManager.close("birthCheck");
            });
            dictionary.Add(0x10, delegate {
                WindowManager.close("birthCheck");
            });
            WindowManager.boxOpenId12(p, title, str3, (WindowManager.scrollType) kind, dictionary, delegate {
                if (flag)
                {
                    this._bithCompFlag = true;
                    this._main.GetComponent<Adv>()._tutoFlag = 2;
                    this._main.GetComponent<Adv>()._year = this._year;
                    this._main.GetComponent<Adv>()._month = this._mounth;
                    this._main.GetComponent<Adv>()._day = this._day;
                }
                else
                {
                    this.openBirthErrorWindow();
                }
            }, null, null);
        }

        /// <summary>
        /// Error notice; closing it reopens the birthday input window, which restarts the input,
        /// confirmation and check loop.
        /// </summary>
        private void openBirthErrorWindow()
        {
            string p = "birthError";
            string title = StringIchuManager.getString(enStr.Tutorial_Tutorial_WindowTitle_05);
            string text2 = StringIchuManager.getString(enStr.Tutorial_Tutorial_BirthdayInputError_Window);
            int kind = 0;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(4, delegate {
                WindowManager.close("birthError");
            });
            WindowManager.boxOpenId12(p, title, text2, (WindowManager.scrollType) kind, dictionary, delegate {
                this.openBirthWindow();
            }, null, null);
        }

        /// <summary>
        /// Opens the birthday input window and builds its three reels. Years count down from last
        /// year while the value stays at or above 0x76c, months run 1..12, and days are built for
        /// January of last year, so 31 entries at first. Reel callbacks track the centered values,
        /// and the 0xc01 endTask rebuilds the day reel when year or month changes. Closing goes on
        /// to the confirmation dialog.
        /// </summary>
        private void openBirthWindow()
        {
            string p = "tutobithInput";
            string title = StringIchuManager.getString(enStr.Tutorial_Tutorial_WindowTitle_03);
            UnityEngine.GameObject prefab = ResourceManager.load("Data/UI/Tutorial/Tutorial_LinkWinL") as UnityEngine.GameObject;
            int kind = 0;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(4, delegate {
                this._bithFlag = false;
                WindowManager.close("tutobithInput");
            });
            WindowManager.boxOpenId22(p, title, prefab, (WindowManager.scrollType) kind, dictionary, delegate {
                this.openBirthCheckWindow();
            }, null);
            UnityEngine.GameObject obj2 = WindowManager.bodyObject("tutobithInput");
            UnityEngine.GameObject gameObject = obj2.transform.FindChild("Ctrl_ScrollView1").gameObject;
            UnityEngine.GameObject baseObj_ = obj2.transform.FindChild("Ctrl_ScrollView2").gameObject;
            UnityEngine.GameObject obj5 = obj2.transform.FindChild("Ctrl_ScrollView3").gameObject;
            int num2 = DateTime.DaysInMonth(TimeManager.kEpochTime.AddMilliseconds((double) TimeManager.virtualNowTime()).Year - 1, 1);
            Func<int, bool> checkFunc_ = delegate (int i) {
                return i >= 0x76c;
            };
            this.birthWindowScrollSet(gameObject, checkFunc_, TimeManager.kEpochTime.AddMilliseconds((double) TimeManager.virtualNowTime()).Year - 1);
            Func<int, bool> func2 = delegate (int i) {
                return i < 13;
            };
            this.birthWindowScrollSet(baseObj_, func2, 1);
            Func<int, bool> func3 = delegate (int i) {
                return i < (num2 + 1);
            };
            this.birthWindowScrollSet(obj5, func3, 1);
            gameObject.transform.FindChild("ScrollView/Ctrl_Link").GetComponent<UICenterOnChild>().onCenter = new UICenterOnChild.OnCenterCallback(this.Reel1CenterObj);
            baseObj_.transform.FindChild("ScrollView/Ctrl_Link").GetComponent<UICenterOnChild>().onCenter = new UICenterOnChild.OnCenterCallback(this.Reel2CenterObj);
            obj5.transform.FindChild("ScrollView/Ctrl_Link").GetComponent<UICenterOnChild>().onCenter = new UICenterOnChild.OnCenterCallback(this.Reel3CenterObj);
            // Set last, so endTask starts syncing the day reel only once every reel exists.
            this._bithFlag = true;
        }

        /// <summary>
        /// normalizedTime of 1 or more means the current state on layer 0 has played through once.
        /// </summary>
        private void AnimeCheck()
        {
            if (this._anime.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                this._animatorFlag = false;
                this.CommandEndCheck();
            }
        }

        /// <summary>
        /// Fills a reel by placing a clone of the Parts item under the Link_Obj template, then
        /// cloning that template once per value while checkFunc_ holds. The count goes down from
        /// loopStart_ unless it is 1, so only the year reel runs backwards. The templates are then
        /// hidden, and the panel is shifted and clipped by half the span. Example: 12 months gives
        /// count 11, so the position is -165 and the clip offset is 165, at 30 units per item.
        /// </summary>
        private void birthWindowScrollSet(UnityEngine.GameObject baseObj_, Func<int, bool> checkFunc_, int loopStart_ = 1)
        {
            UnityEngine.GameObject link_ = baseObj_.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj").gameObject;
            UnityEngine.GameObject partsObj = baseObj_.transform.FindChild("Parts/Obj_01").gameObject;
            UnityEngine.GameObject gameObject = baseObj_.transform.FindChild("ScrollView").gameObject;
            link_.SetActive(true);
            partsObj.SetActive(true);
            NGUITools.AddChild(link_, partsObj);
            int count_ = 0;
            int scrollCnt_ = loopStart_;
            while (checkFunc_(scrollCnt_))
            {
                count_ = this.birthWindowScrollTextSet(baseObj_, link_, count_, scrollCnt_);
                scrollCnt_ += (loopStart_ != 1) ? -1 : 1;
            }
            partsObj.SetActive(false);
            link_.SetActive(false);
            count_--;
            gameObject.transform.localPosition = new Vector3(0f, (float) (-(count_ * 0x1e) / 2), 0f);
            gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(0f, (float) ((count_ * 0x1e) / 2), 0f);
        }

        /// <summary>
        /// Adds one labelled clone under Ctrl_Link and returns the updated item count.
        /// </summary>
        private int birthWindowScrollTextSet(UnityEngine.GameObject baseObj_, UnityEngine.GameObject link_, int count_, int scrollCnt_)
        {
            UnityEngine.GameObject gameObject = NGUITools.AddChild(baseObj_.transform.FindChild("ScrollView/Ctrl_Link").gameObject, link_);
            gameObject.transform.FindChild("Obj_01(Clone)/LabelS_Num").GetComponent<UILabel>().text = scrollCnt_.ToString();
            count_++;
            return count_;
        }

        private Common.Scroll.ScrollWrapCtrl _wrap { get; set; }

        public void Reel1CenterObj(UnityEngine.GameObject go)
        {
            // The label text was written by birthWindowScrollTextSet, so it always parses as an
            // integer.
            this._nowYear = int.Parse(go.transform.FindChild("Obj_01(Clone)/LabelS_Num").GetComponent<UILabel>().text);
        }

        public void Reel2CenterObj(UnityEngine.GameObject go)
        {
            this._nowMounth = int.Parse(go.transform.FindChild("Obj_01(Clone)/LabelS_Num").GetComponent<UILabel>().text);
        }

        public void Reel3CenterObj(UnityEngine.GameObject go)
        {
            this._day = int.Parse(go.transform.FindChild("Obj_01(Clone)/LabelS_Num").GetComponent<UILabel>().text);
        }

        /// <summary>
        /// Confirmation dialog for a chosen card. On "yes" (button 8) it slides the selector out,
        /// writes the card id and _tutoFlag 3 to Adv and marks the step complete. Button 0x10 only
        /// closes and leaves the selector usable.
        /// </summary>
        private void selectFirstCharacterCheck(int cardID_, string name_)
        {
            string id = "tutocardselect";
            string str2 = StringIchuManager.getString(enStr.Tutorial_Tutorial_CardSelect_WindowTitle);
            string str3 = string.Format(StringIchuManager.getString(enStr.Tutorial_Tutorial_CardSelect_Window), name_);
            int kind = 0;
            Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
            dictionary.Add(8, delegate {
                this._cardID = cardID_;
                this._selectChr.GetComponent<UnityEngine.Animator>().Play("slide_Out");
                this._btnR.gameObject.GetComponent<UnityEngine.Animator>().Play("slide_Out");
                this._btnL.gameObject.GetComponent<UnityEngine.Animator>().Play("slide_Out");
                this._main.GetComponent<Adv>()._tutoFlag = 3;
                this._main.GetComponent<Adv>()._cardID = (ushort) this._cardID;
                this._cardSelectCompFlag = true;
                WindowManager.close("tutocardselect");
            });
            dictionary.Add(0x10, delegate {
                WindowManager.close("tutocardselect");
            });
            WindowManager.boxOpenId12(id, str2, str3, (WindowManager.scrollType) kind, dictionary, delegate {
            }, null, null);
        }

        /// <summary>
        /// Looks up each of the three objects separately and only if missing; unlike makeSelectChr
        /// it neither hides them nor checks base._gameObject for null.
        /// </summary>
        private void setChrSelectGameObject()
        {
            if (this._selectChr == null)
            {
                this._selectChr = base._gameObject.transform.FindChild("AnchorCenter/Tutorial_SelChr").gameObject;
            }
            if (this._btnR == null)
            {
                this._btnR = base._gameObject.transform.FindChild("AnchorRight/Tutorial_BtnR").gameObject;
            }
            if (this._btnL == null)
            {
                this._btnL = base._gameObject.transform.FindChild("AnchorLeft/Tutorial_BtnL").gameObject;
            }
        }

        /// <summary>
        /// Strips CR and LF before validating. A result of 1 from InputCheck.Check counts as
        /// success; any other value calls failed_ and then opens error window 0x1c9.
        /// </summary>
        private void StringCheck(string name, Action success_, Action failed_, List<string> acceptChara_ = null)
        {
            string str = name.Replace("\r", string.Empty).Replace("\n", string.Empty);
            switch (InputCheck.Check(str, acceptChara_))
            {
                case 1:
                    success_();
                    return;

                default:
                {
                    failed_();
                    Action action = null;
                    action = delegate {
                    };
                    ErrorObject errorObj = new ErrorObject(0x1c9);
                    ErrorManager.openErrorWindow(errorObj, action, null, null, null);
                    return;
                }
            }
        }

        /// <summary>
        /// An unknown command gets the defaults: an empty loopTask and an endTask that always
        /// returns true.
        /// </summary>
        public override scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
        {
            short num = command_;
            string name = name_;
            Action loopTask = delegate {
            };
            Func<bool, bool> endTask = falg => true;
            Action errorTask = delegate {
            };
            bool initFlag = false;
            bool finishFlag = false;
            short num2 = num;
            switch (num2)
            {
                case 0xc01:
                    loopTask = delegate {
                        this._bithCompFlag = false;
                        this.openBirthWindow();
                    };
                    // While the birthday window is open, a change of centered year or month clears
                    // the day reel. When a later call finds the reel empty, it takes the new year
                    // and month, resets the day to 1 and rebuilds the day reel for that month's
                    // length, for example 29 entries for February 2020.
                    endTask = delegate (bool flag) {
                        if (this._bithFlag)
                        {
                            UnityEngine.GameObject obj2 = WindowManager.bodyObject("tutobithInput");
                            if ((this._year != this._nowYear) || (this._mounth != this._nowMounth))
                            {
                                bool checkflag_ = false;
                                checkflag_ = this.deleteDayScroll(checkflag_, obj2);
                                if (!checkflag_)
                                {
                                    this._year = this._nowYear;
                                    this._mounth = this._nowMounth;
                                    this._day = 1;
                                    int daysInMonth = DateTime.DaysInMonth(this._year, this._mounth);
                                    Func<int, bool> checkFunc_ = delegate (int i) {
                                        return i < (daysInMonth + 1);
                                    };
                                    this.birthWindowScrollSet(obj2.transform.FindChild("Ctrl_ScrollView3").gameObject, checkFunc_, 1);
                                }
                            }
                        }
                        // Finishes only once the confirmation dialog has accepted a date.
                        return this._bithCompFlag;
                    };
                    errorTask = delegate {
                    };
                    break;

                case 0xc02:
                {
                    // Captured per task, so each 0xc02 task tracks its own completion through the
                    // name window's end callback.
                    bool nameCompFlag = false;
                    loopTask = delegate {
                        this.openTutoNameInputWindow(delegate {
                            nameCompFlag = true;
                        });
                    };
                    endTask = flag => nameCompFlag;
                    errorTask = delegate {
                    };
                    break;
                }
                // Expects makeselectFirstCharacterScroll to have set _selectChr, the buttons and
                // _wrap beforehand.
                case 0xc03:
                    loopTask = delegate {
                        this._selectChr.SetActive(true);
                        this._btnR.gameObject.SetActive(true);
                        this._btnL.gameObject.SetActive(true);
                        this._cardSelectFlag = true;
                        this._cardSelectCompFlag = false;
                        this._wrap.checkName(true, delegate {
                        });
                    };
                    endTask = delegate (bool flag) {
                        if (this._cardSelectFlag)
                        {
                            this._cardSelectFlag = false;
                            this._selectChr.GetComponent<UnityEngine.Animator>().Play("slide_In");
                            this._btnR.gameObject.GetComponent<UnityEngine.Animator>().Play("slide_In");
                            this._btnL.gameObject.GetComponent<UnityEngine.Animator>().Play("slide_In");
                        }
                        // Stays false until a card is confirmed in selectFirstCharacterCheck.
                        return this._cardSelectCompFlag;
                    };
                    errorTask = delegate {
                    };
                    break;
            }
            return new ScriptObject.scriptTask(name, command_, null, loopTask, endTask, errorTask, initFlag, finishFlag);
        }

        public override void End()
        {
            base.End();
        }

        /// <summary>
        /// Drops references for release; the card list keeps its three slots, now null.
        /// </summary>
        public override void Release()
        {
            this._anime = null;
            this._main = null;
            this._wrap = null;
            this._inAppVoice = null;
            for (int i = 0; i < this._card.Count; i++)
            {
                this._card[i] = null;
            }
            base.Release();
        }

        /// <summary>
        /// Per-card offsets added to the string id base in nameChangeAct.
        /// </summary>
        private enum firstCardCnt : ushort
        {
            _kAkira = 20,
            _kKanata = 10,
            _kSeiya = 0
        }

        /// <summary>
        /// Card ids that match the textures loaded in the constructor.
        /// </summary>
        private enum firstCardNum : ushort
        {
            _kAkira = 0x3b,
            _kKanata = 0x39,
            _kSeiya = 0x37
        }

        /// <summary>
        /// 1-based scroll page numbers passed to nameChangeAct.
        /// </summary>
        private enum firstCardScroll
        {
            _kAkira = 3,
            _kKanata = 2,
            _kSeiya = 1
        }

        /// <summary>
        /// Voice names, as numbers, played from _inAppVoice for each page.
        /// </summary>
        private enum firstCardVoice
        {
            _kAkira = 9,
            _kKanata = 8,
            _kSeiya = 7
        }
    }
}
namespace Common.Data.Client
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Per-card parameter entries, looked up by string key.
    /// </summary>
    public class CardParamData
    {
        public Dictionary<string, CardParamInfoData> cardParam;
    }

    /// <summary>
    /// Parameters for a single card. Each *_qSheet string is paired with *_qName numbers, and
    /// love_qSheet is shared by the three love_0N_qName entries, each of which also carries a story
    /// and a string id.
    /// </summary>
    public class CardParamInfoData
    {
        public ushort card_id;

        public ushort chara_id;

        public string sd_fileName;

        public uint illustrator_stringId;

        public uint card_variation;

        public string skill_01_qSheet;

        public uint skill_01_qName;

        public string skill_02_qSheet;

        public uint skill_02_qName;

        public string skill_03_qSheet;

        public uint skill_03_qName;

        public string live_start_qSheet;

        public uint live_start_qName;

        public string live_end_qSheet;

        public uint live_end_qName;

        public string live_result_qSheet;

        public uint live_result_qName;

        public string love_qSheet;

        public uint love_01_qName;

        public uint love_01_story;

        public uint love_01_stringId;

        public uint love_02_qName;

        public uint love_02_story;

        public uint love_02_stringId;

        public uint love_03_qName;

        public uint love_03_story;

        public uint love_03_stringId;
    }
}
