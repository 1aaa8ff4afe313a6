/*
 * Builds and runs the scrolling card list of the member submenu. The constructor sets up the
 * list's part template with an icon and info block, binds the tab and scroll buttons to an
 * eight-slot action table, and creates seven list-mode handlers. init picks one handler by index
 * and starts the open sequence. update, called once per frame, steps the current enumerator
 * according to the _process state. A ClickAction takes the touch lock and sets kBreak or kWindow,
 * so that a later update releases the lock. A separate endless enumerator takes queued icon
 * requests one per frame and caches textures by card id. terminate tears all of this down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Common.Scroll;
using Common.Data.Client;
using Common.Data.Server.Common;
using PrideRia;
using Scenes.Common;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Menu.SubMenu.Member
{
    public partial class Member : SubMenuCommon
    {

        private partial class MemberScrollViewList
        {
            /// <summary>
            /// Sets the list object active at the end and records the panel height. after() is
            /// meant to run later: it reads the height again and deactivates the object. The action
            /// table, the click bindings and the handlers must all exist before init is called.
            /// </summary>
            public MemberScrollViewList(Member main_)
            {
                _main = main_;
                // The four state names are the animation states this list uses. The "In" and "Out"
                // names are the ones passed to PlayAnimation throughout this class.
                MenuGameObject mgo = Util.getMenuGameObject(Util.getChild(main_._mainObject, "AnchorLeftTop/Member_List_New"), new string[] { "Off", "On", "In", "Out" });

                _mgo = mgo;
                _omitRe = Util.getComponentToObject<ScrollViewCustomOmitHorizontalRe>(mgo.gameObj);

                Dictionary<byte, GameObject> dic = new Dictionary<byte, GameObject>();

                // Loaded once and shared. Every Img_Back copy shows this texture until
                // RatorLoadTexture assigns the real card icon.
                _texDefaultIcon = Resources.Load("Data/Img/Card01/Card01_000_000") as Texture;
                GameObject parts = Util.getChild(mgo.gameObj, "Parts/Obj01");
                GameObject linkData = Util.getChild(parts, _kMSLinkObjectName);

                // The icon and info blocks are added to the link object of the part template,
                // which is the only part registered with the scroll view below.
                GameObject icon = NGUITools.AddChild(linkData, main_.GetIconBase());
                icon.name = "CardIcon_Base";

                LoadingCtlManager.connectingLightDraw(icon, false);

                GameObject aryuiTex = Util.getChild(icon, "Img_Chr");
                // Duplicates Img_Chr as Img_Back one depth lower, so the default texture draws
                // behind the character image.
                GameObject texCopy = NGUITools.AddChild(icon, aryuiTex);
                texCopy.name = "Img_Back";
                texCopy.GetComponent<UITexture>().depth -= 1;
                texCopy.GetComponent<UITexture>().mainTexture = _texDefaultIcon;

                NGUITools.AddChild(linkData, main_.GetIconInfo()).name = "CardIcon_Info";

                //レアリティ表示調整用
                GameObject obj01 = Util.getChild(linkData, "CardIcon_Info/Ctrl_RarityMark");
                UnityEngine.Object.Destroy(obj01.GetComponent<UIGridAssist>());
                Scenes.Common.ManualGrid mg01 = Util.getComponentToObject<Scenes.Common.ManualGrid>(obj01);

                // Only one part type is registered, under the scroll view's default key. terminate
                // looks it up with the same key.
                dic.Add(ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey, parts);

                _omitRe.parts = dic;
                _omitRe.ctrlPath = Util.getChild(_mgo.gameObj, "Ctrl_ScrollView/Scroll View/Ctrl_Link");
                _omitRe.panelPath = _omitRe.ctrlPath.transform.parent.gameObject;
                // Stays false until RatorInit finishes the in-animations. RatorLoadTexture also
                // waits on this flag, so no icon texture is applied before then.
                _omitRe.enableUpdate = false;
                _beforeHeight = (int)_omitRe.panelPath.GetComponent<UIPanel>().height;
                _mgo.gameObj.SetActive(true);

                _texListIconData = new List<MemberScrollViewListIconData>();
                _texFinList = new Dictionary<ushort, Texture>();
                _ratorTexutre = RatorLoadTexture();

                // The table has fixed slots: 0 to 3 are the extraction tabs, 4 opens the
                // extraction window, 5 toggles the sort order, 6 scrolls up and 7 scrolls down.
                // ClickAction switches on the type stored in each slot, not on its index.
                _actionClassList = new MemberScrollViewListActionClass[8];
                _actionMenuButtonClickList = new List<MenuButtonClickEventDelegate>();
                // Runs four times, for i from 0 to 3 inclusive. ConvertIndexExt maps 0 to 3 onto
                // themselves, so tab i filters with extraction value i.
                for (int i = 0; i <= 3; i++)
                {
                    MemberScrollViewListActionClass tmp = new MemberScrollViewListActionClass(this);
                    tmp.type = ActionType.kExtChange;
                    tmp.extraction = ConvertIndexExt(i);
                    _actionClassList[i] = tmp;

                }
                // Covers four link panels, each with four tabs. Tab j on every panel binds the
                // same _actionClassList[j] action, so a tab filters the same way whichever panel
                // is showing. A tab without a BoxCollider gets no click binding.
                _goExtPanelList = new ExtTabStruct[4];

                for (int i = 0; i < 4; i++)
                {
                    ExtTabStruct vec = new ExtTabStruct();

                    // The panel number is padded to two digits, so i = 0 looks up
                    // "Link_Panel/Member_ListPanel01".
                    GameObject pnl = Util.getChild(_mgo.gameObj, "Link_Panel/Member_ListPanel" + Util.padInt2Str(i + 1, 2));

                    for (int j = 0; j <= 3; j++)
                    {
                        GameObject ext = Util.getChild(pnl, "Ctrl_Tab/Ctrl_Tab" + Util.padInt2Str(j + 1, 2));

                        if (ext.GetComponent<BoxCollider>() != null)
                        {
                            _actionMenuButtonClickList.Add(Util.attachClickEventToObject(ext, _actionClassList[j].action));
                        }

                        // Tab 4 of each panel is kept as "all" and tab 3 as "material". Tabs 1 and
                        // 2 are only bound for clicks.
                        if (j == 3)
                        {
                            vec.all = ext;
                        }
                        else if (j == 2)
                        {
                            vec.material = ext;
                        }
                    }

                    vec.panel = pnl;
                    _goExtPanelList[i] = vec;
                }

                _sortWindow = new MemberScrollViewListWindow();

                // Slots 4 and 5 get action objects but no click binding here, unlike slots 6 and 7
                // below.
                Action<int, ActionType> actionBody = (index_, type_) => {
                    MemberScrollViewListActionClass reAct = new MemberScrollViewListActionClass(this);
                    reAct.type = type_;
                    _actionClassList[index_] = reAct;
                };
                actionBody(4, ActionType.kExtWindow);
                actionBody(5, ActionType.kSortChange);

                Action<string, int, ActionType> actionBodyTab = (path_,index_, type_) => {

                    MemberScrollViewListActionClass reAct = new MemberScrollViewListActionClass(this);
                    reAct.type = type_;
                    _actionClassList[index_] = reAct;

                    _actionMenuButtonClickList.Add(Util.attachClickEventToObject(Util.getChild(_mgo.gameObj, "Ctrl_ScrollBar/" + path_), reAct.action));

                };
                actionBodyTab(_kMSCtrlBtnUpName, 6, ActionType.kScrollUp);
                actionBodyTab(_kMSCtrlBtnDownName, 7, ActionType.kScrollDown);
                
                // Keyed by the instance id of each cell the scroll view creates. It is cleared
                // before every rebuild, so entries never outlive the cells they describe.
                _viewActionList = new Dictionary<int, MemberScrollViewListSC.MemberScrollViewLisInnerActionClass>();
                // Slots 0 to 2 use tutorial variants until the tutorial ends. Each handler's slot
                // index is also its sortIndex, which ClickAction uses to pick an entry from
                // _main._sortList.
                _interfaceList = new IMemberScrollViewList[7];
                if(DataManager.isTutorialEnd()) {
                    _interfaceList[0] = GetInterfaceData<MemberScrollViewListTeam>(0);
                    _interfaceList[1] = GetInterfaceData<MemberScrollViewListLesson>(1);
                    _interfaceList[2] = GetInterfaceData<MemberScrollViewListChange>(2);
                }
                else
                {
                    _interfaceList[0] = GetInterfaceData <MemberScrollViewListTutorialTeam>(0);
                    _interfaceList[1] = GetInterfaceData <MemberScrollViewListTutorialLesson>(1);
                    _interfaceList[2] = GetInterfaceData <MemberScrollViewListTutorialChange>(2);
                }
                _interfaceList[3] = GetInterfaceData<MemberScrollViewListGraduate>(3);
                _interfaceList[4] = GetInterfaceData<MemberScrollViewListAffiliation>(4);
                _interfaceList[5] = GetInterfaceData<MemberScrollViewListAlbum>(5);
                _interfaceList[6] = GetInterfaceData<MemberScrollViewListSupport>(6);
                _process = ViewProcess.kNone;

            }
            /// <summary>
            /// The "Base" sprite of each panel becomes the panel height plus 20, and both scroll
            /// buttons become square. The down button moves by the change in height: y =
            /// _kBaseDownBtnY - (afterHeight - _kBaseHeight), so a panel 40 units taller than
            /// _kBaseHeight moves the button 40 units lower. Fore and Back shrink by 14 only when
            /// the scroll view reports isEndAdjust as false.
            /// </summary>
            public void after()
            {
                int afterHeight = (int)_omitRe.panelPath.GetComponent<UIPanel>().height;

                //Base再設定
                for (int i = 0; i < _goExtPanelList.Length; i++)
                {
                    Util.getChildComp<UISprite>(_goExtPanelList[i].panel, "Base").height = afterHeight + 20;
                }

                //スクロールバー再設定
                GameObject obj01 = Util.getChild(_mgo.gameObj, "Ctrl_ScrollBar");
                UISprite up = Util.getChildComp<UISprite>(obj01, "Ctrl_UpBtn/Up_Btn");
                up.height = (int)up.width;

                UISprite down = Util.getChildComp<UISprite>(obj01, "Ctrl_Down/Down_Btn");
                down.height = (int)down.width;

                Vector3 pos01 = down.transform.parent.localPosition;
                pos01.y = _kBaseDownBtnY - (afterHeight - _kBaseHeight);
                down.transform.parent.localPosition = pos01;

                if (!_omitRe.isEndAdjust)
                {
                    Util.getChildComp<UISprite>(obj01, "Fore").height -= 14;
                    Util.getChildComp<UISprite>(obj01, "Back").height -= 14;
                }
                _mgo.gameObj.SetActive(false);
            }

            /// <summary>
            /// The switch drives the list. None of the Rator enumerators leave kRator by returning;
            /// each sets _process itself before it ends. A finished enumerator is disposed but
            /// _process is not changed here.
            /// </summary>
            public void update()
            {
                switch (_process)
                {
                    case ViewProcess.kRator:
                        if (!_rator.MoveNext())
                        {
                            _rator.Dispose();
                        }
                        break;
                    // A one-frame handoff. Destruct, RatorInit and the tutorial queue the next
                    // enumerator in _ratorNext, so the running _rator is never replaced in the
                    // middle of a step.
                    case ViewProcess.kRatorNext:
                        _rator = _ratorNext;
                        _ratorNext = null;
                        _process = ViewProcess.kRator;
                        break;
                    case ViewProcess.kWindow:

                        // Keeps polling until openWindow returns true. Only a committed window
                        // applies the new extraction and rebuilds the list. Either way the state
                        // moves to kBreak, which releases touch.
                        if (_sortWindow.openWindow())
                        {
                            if (_sortWindow.isCommit)
                            {
                                _interface.extCommit();
                                Initialize();
                            }
                            _process = ViewProcess.kBreak;
                        }
                        break;
                    // Releases the touch lock that ClickAction or RatorViewDetailReturn took with
                    // ToggleTouch(true).
                    case ViewProcess.kBreak:

                        _main.ToggleTouch(false);
                        _process = ViewProcess.kNone;
                        break;
                    case ViewProcess.kNone:
                    case ViewProcess.kView:
                        break;
                }

                // The icon loader advances every frame whatever the state, until terminate
                // disposes it and sets it to null.
                if (_ratorTexutre != null)
                {
                    _ratorTexutre.MoveNext();
                }

            }

            /// <summary>
            /// index_ must be 0 to 6. The handler gets the card data and its owner before its own
            /// init runs, and the action map is cleared first, so stale cell entries are not
            /// reused. callCreate sends each cell the scroll view creates through the chosen
            /// handler. After terminate this throws, because _viewActionList is null.
            /// </summary>
            public void init(int index_, IMember use_, Dictionary<string, HaveCardListData> data_)
            {
                _interface = _interfaceList[index_];
                _interface.have = data_;
                _interface.useClass = use_;

                _viewActionList.Clear();
                _interface.init();

                _use = use_;
                _omitRe.callCreate = _interface.createCallBack;
                _rator = RatorInit();
                _process = ViewProcess.kRator;
            }

            /// <summary>
            /// While a card detail is open (kView), back closes the detail and returns to the list.
            /// In any other state the handler decides what back does.
            /// </summary>
            public void backAction()
            {
                if (_process == ViewProcess.kView)
                {
                    _rator = RatorViewDetailReturn();
                    _process = ViewProcess.kRator;
                }
                else
                {
                    _interface.backAction();
                }
                
            }

            /// <summary>
            /// Plays "Out" on the handler's object only after init has chosen a handler.
            /// </summary>
            public void uiOut()
            {

                _main.PlayAnimation(_mgo, "Out");
                if (_interface != null)
                {
                    _main.PlayAnimation(_interface.mgo, "Out");
                }

            }

            /// <summary>
            /// Destroys the icon and info objects added to the part template, empties the maps,
            /// destroys the scroll view, stops the icon loader, removes every click binding, and
            /// then destructs all seven handlers, not only the active one. The shared lists are set
            /// to null, so this instance cannot be initialised again.
            /// </summary>
            public void terminate()
            {
                GameObject partsObj = _omitRe.parts[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey];
                UnityEngine.Object.Destroy(Util.getChild(partsObj, "Link_CardIcon01/CardIcon_Base"));
                UnityEngine.Object.Destroy(Util.getChild(partsObj, "Link_CardIcon01/CardIcon_Info"));
                _viewActionList.Clear();
                _viewActionList = null;
                _omitRe.parts.Clear();
                _omitRe.destruct();
                _ratorTexutre.Dispose();
                _ratorTexutre = null;

                _actionClassList = null;
                for (int i = 0; i < _actionMenuButtonClickList.Count; i++)
                {
                    _actionMenuButtonClickList[i].destroy();
                }
                _actionMenuButtonClickList = null;

                for (int i = 0; i < _interfaceList.Length; i++)
                {
                    _interfaceList[i].destruct();
                }

            }

            public void reDraw()
            {
                _interface.reDraw();
            }

            /// <summary>
            /// If ToggleTouch(true) returns false, the click is ignored. An extraction or sort
            /// change rebuilds the list at once and then sets kBreak, so the next update releases
            /// the lock. The extraction window instead holds the lock while in kWindow. Scroll
            /// buttons pass 6 to scrollUpDown, with the direction taken from the type.
            /// </summary>
            private void ClickAction(MemberScrollViewListActionClass data_)
            {
                if (!_main.ToggleTouch(true))
                {
                    return;
                }
                switch (data_.type)
                {
                    case ActionType.kExtChange:
                    case ActionType.kSortChange:
                        if (data_.type == ActionType.kExtChange) {
                            _interface.extraction(data_.extraction);
                        } else if (data_.type == ActionType.kSortChange) {
                            _interface.toggleOrder();
                        }
                        ResidentCueManager.clickPlay();
                        Initialize();
                        _process = ViewProcess.kBreak;
                        break;
                    case ActionType.kExtWindow:

                        _sortWindow.init(_interface.openType, _interface.extract, _main._sortList[_interface.sortIndex]);
                        _process = ViewProcess.kWindow;
                        break;
                    case ActionType.kScrollUp:
                    case ActionType.kScrollDown:
                        _omitRe.scrollUpDown(data_.type == ActionType.kScrollUp, 6);
                        ResidentCueManager.menuSePlay(4);
                        _process = ViewProcess.kBreak;
                        break;
                }
            }

            /// <summary>
            /// The back reference and the sortIndex are set before awake, so the handler's awake
            /// can already use both.
            /// </summary>
            private T GetInterfaceData<T>(byte sortIndex_) where T : class, IMemberScrollViewList, new()

            {
                T data = Activator.CreateInstance<T>();
                data.main = this;
                data.sortIndex = sortIndex_;
                data.awake();
                return data;
            }

            /// <summary>
            /// The scroll view's item count comes from the handler's count, and the view is rebuilt
            /// in this order: init, create, then springSet. RatorInit passes false to create; every
            /// other call uses true.
            /// </summary>
            private void Initialize(bool enabled_ = true)
            {
                _viewActionList.Clear();
                _omitRe.max = _interface.count;
                _omitRe.init();
                _omitRe.create(enabled_);
                _omitRe.springSet();

            }

            /// <summary>
            /// The type is handed to _use.viewChangeProcess only after the out-animations have
            /// finished, inside RatorDestruct.
            /// </summary>
            private void Destruct(int type_, bool announceOut_ = false)
            {
                _ratorNext = RatorDestruct(type_, announceOut_);
                _process = ViewProcess.kRatorNext;
            }



            /// <summary>
            /// Each yield is one frame. Activate, then wait a frame before afterActive and the
            /// first build. Set the spring, then wait two frames before the in-animations for this
            /// list and the shared menu panels. Wait for every animation and the footer. Then
            /// enable scroll updates and icon loading, and wait for the white fade-in if a fade is
            /// active. Before the tutorial ends, the handler's tutorial enumerator is queued;
            /// otherwise kBreak releases touch.
            /// </summary>
            private IEnumerator<bool> RatorInit()
            {
                _mgo.gameObj.SetActive(true);
                _interface.mgo.gameObj.SetActive(true);

                yield return false;

                 _interface.afterActive();
                Initialize(false);

                yield return false;

                _omitRe.springSet();

                yield return false;
                yield return false;

                _main.PlayAnimation(_main.menuCommon.announcePanel, "In");
                _main.PlayAnimation(_mgo, "In");
                _main.PlayAnimation(_interface.mgo, "In");
                _main.PlayAnimation(_main.menuCommon.titlePanel, "In");
                _main.PlayAnimation(_main.menuCommon.statusPanel, "In");
                _main.PlayAnimation(_main.menuCommon.allFooterPanel, "In");
                _main.menuCommon.footerPanelSlideCtrl();

                yield return false;

                while (!_main.isAllAnmEnd() || !_main.menuCommon.isFooterAnimationEnd)
                {
                    yield return false;
                }


                _omitRe.enableUpdate = true;
                _interface.initAnimationAfter();


                if (FadeManager.isFadeActive)
                {
                    bool end = false;
                    FadeManager.whiteFadeIn(delegate () { end = true; });

                    while (!end)
                    {
                        yield return false;
                    }
                }
                if (!DataManager.isTutorialEnd())
                {
                    _ratorNext = _interface.tutorial();
                    _process = ViewProcess.kRatorNext;
                }
                else
                {
                    _process = ViewProcess.kBreak;
                }

            }

            /// <summary>
            /// Never completes: it yields every frame, and terminate disposes it. Requests are
            /// handled first in, first out, one per frame, and only while enableUpdate is true. A
            /// card id is loaded through _main only the first time it appears; later requests reuse
            /// the texture cached in _texFinList. The request's "connecting light" sibling is
            /// hidden once its texture is set.
            /// </summary>
            private IEnumerator<bool> RatorLoadTexture()
            {
                MemberScrollViewListIconData tmp = null;
                while (true)
                {
                    if (_texListIconData.Count > 0 && _omitRe.enableUpdate)
                    {
                        tmp = _texListIconData[0];
                        if (!_texFinList.ContainsKey(tmp.cardId))
                        {
                            _main.SetCharacterTextureAndSdFromId(tmp.cardId);
                            _texFinList.Add(tmp.cardId, _main._characterTexture[tmp.cardId].icon);
                        }

                        tmp.tex.mainTexture = _texFinList[tmp.cardId];
                        Util.getChild(tmp.tex.gameObject.transform.parent.gameObject, LoadingCtlManager.kConnectingLightName).SetActive(false);
                        _texListIconData.RemoveAt(0);
                    }

                    yield return false;
                }
            }
            /// <summary>
            /// Waits one frame after starting the out-animations, then until all animations end. It
            /// deactivates both objects before calling viewChangeProcess and then leaves the state
            /// idle at kNone.
            /// </summary>
            private IEnumerator<bool> RatorDestruct(int type_, bool annouceOut_ = false)
            {

                _main.PlayAnimation(_mgo, "Out");
                _main.PlayAnimation(_interface.mgo, "Out");

                if (annouceOut_)
                {
                    _main.PlayAnimation(_main.menuCommon.announcePanel, "Out");
                }
                yield return false;


                while (!_main.isAllAnmEnd())
                {
                    yield return false;
                }

                _mgo.gameObj.SetActive(false);
                _interface.mgo.gameObj.SetActive(false);

                _use.viewChangeProcess(type_);
                _process = ViewProcess.kNone;
            }
            /// <summary>
            /// Hides the list, then waits for the card info open callback. It releases touch and
            /// sets kView, so the next backAction runs RatorViewDetailReturn. The handler's
            /// detailCallBack is passed through to the card info.
            /// </summary>
            private IEnumerator<bool> RatorViewDetail(long cardNo_)
            {
                _main.PlayAnimation(_mgo, "Out");
                _main.PlayAnimation(_interface.mgo, "Out");
                
                yield return false;

                while (!_main.isAllAnmEnd())
                {
                    yield return false;
                }

                bool end = false;

                _main._menuCardInfo.InfoIn(5011, cardNo_, 1, null, null, null, null, delegate (){
                    end = true;
                }, _interface.detailCallBack);

                while (!end)
                {
                    yield return false;
                }

                _main.ToggleTouch(false);

                

                _process = ViewProcess.kView;
            }

            /// <summary>
            /// Works like RatorViewDetail, but looks the card up by card id with InfoInID and
            /// passes no detail callback.
            /// </summary>
            private IEnumerator<bool> RatorViewDetailAlbum(ushort cardId_)
            {
                _main.PlayAnimation(_mgo, "Out");
                _main.PlayAnimation(_interface.mgo, "Out");

                yield return false;

                while (!_main.isAllAnmEnd())
                {
                    yield return false;
                }

                bool end = false;

                _main._menuCardInfo.InfoInID(5060, cardId_, 1, null, null, null, null, delegate () {
                    end = true;
                });

                while (!end)
                {
                    yield return false;
                }

                _main.ToggleTouch(false);

                _process = ViewProcess.kView;
            }


            /// <summary>
            /// Takes the touch lock for the return, waits for the card info to close, and replays
            /// the list "In" animations. kBreak then releases the lock.
            /// </summary>
            private IEnumerator<bool> RatorViewDetailReturn()
            {
                _main.ToggleTouch(true);

                bool end = false;
                _main._menuCardInfo.InfoOut(null, delegate () {
                    end = true;
                });

                while (!end)
                {
                    yield return false;
                }



                _main.PlayAnimation(_mgo, "In");
                _main.PlayAnimation(_interface.mgo, "In");

                yield return false;

                while (!_main.isAllAnmEnd())
                {
                    yield return false;
                }
                _process = ViewProcess.kBreak;

            }


            /// <summary>
            /// Resolves a card number to its status and uses that card's card_id for the frame.
            /// </summary>
            private void SetBaseFrameTexture(GameObject obj_, long? cardNo_)
            {
                CardStatus pack1 = DataManager.cardInfo(cardNo_);

                SetBaseFrameTextureFromCardId(obj_, pack1.card_id);
            }


            /// <summary>
            /// A card id of 0 keeps the "CardIcon_Frame_0" sprite. Any other id asks DataManager
            /// for the frame name.
            /// </summary>
            private void SetBaseFrameTextureFromCardId(GameObject obj_, ushort cardId_)
            {
                string sprName = "CardIcon_Frame_0";
                if (cardId_ != 0)
                {
                    sprName = DataManager.cardIdToIconFrameName(cardId_);
                }
                UISprite sprComp = Util.getChildComp<UISprite>(obj_, "Frame");
                sprComp.spriteName = sprName;
            }

            /// <summary>
            /// Exactly one of the four link panels ends up active: the one ConvertExtIndex picks
            /// for ext_.
            /// </summary>
            private void LinkPanelActive(int ext_)
            {
                for (int i = 0; i < _goExtPanelList.Length; i++)
                {
                    _goExtPanelList[i].panel.SetActive(false);
                }
                _goExtPanelList[ConvertExtIndex(ext_)].panel.SetActive(true);
            }

            /// <summary>
            /// Maps 0 to 3 onto themselves and any other value to 0. For example, an ext_ of 7
            /// activates panel 0.
            /// </summary>
            private int ConvertExtIndex(int index_)
            {
                int reInt = 0;

                switch (index_)
                {
                    case 0:
                        reInt = 0;
                        break;
                    case 1:
                        reInt = 1;
                        break;
                    case 2:
                        reInt = 2;
                        break;
                    case 3:

                        reInt = 3;
                        break;
                }
                return reInt;
            }
            
            /// <summary>
            /// Uses the same mapping as ConvertExtIndex: 0 to 3 stay as they are and anything else
            /// becomes 0.
            /// </summary>
            private int ConvertIndexExt(int index_)
            {
                int reInt = 0;

                switch (index_)
                {
                    case 0:
                        reInt = 0;
                        break;
                    case 1:
                        reInt = 1;
                        break;
                    case 2:
                        reInt = 2;
                        break;
                    case 3:
                        reInt = 3;
                        break;
                }
                return reInt;
            }

            /// <summary>
            /// Acts only when an error object is given and errorAction returns 1. In that case it
            /// moves to the title and leaves the state idle.
            /// </summary>
            private void TutorialErrorAction(ErrorObject er_)
            {
                if (er_ == null || ErrorManager.errorAction(er_) != 1)
                {
                    return;
                }
                _main.MoveTitle();
                _process = ViewProcess.kNone;
            }

            virtual protected void SetInterfaceDivide()
            {
            }
            /// <summary>
            /// The handler for slot 4. Its header shows the number of owned cards against the
            /// maximum, and every cell also gets a long-press action.
            /// </summary>
            private class MemberScrollViewListAffiliation : MemberScrollViewListSC, IMemberScrollViewList
            {
                private MemberAffiliation _use;

                /// <summary>
                /// The setter casts, so any IMember that is not a MemberAffiliation throws an
                /// InvalidCastException here.
                /// </summary>
                public IMember useClass
                {
                    set { _use = (MemberAffiliation)value; }
                }
                public override void awake()
                {
                    Awake("Member_05AffiliationList");
                }

                public override void init()
                {
                    Init("Title_05Affiliation", 0);

                    // The owned-card count and the card limit are padded through the Util helpers
                    // before they are written to the labels.
                    Util.setUILabelTextFromString(_mgoRightPanel.gameObj, "Ctrl_Info01/LabelS_IchuValue", Util.padInt2Str(DataManager.userData.u_card.Count));
                    Util.setUILabelTextFromString(_mgoRightPanel.gameObj, "Ctrl_Info01/LabelS_IchuValueMax", Util.padUShort2Str(DataManager.userCardMax()));

                }

                public override void initAnimationAfter()
                {
                    root.menuCommon.oneLineInfoPlay("MemberAffiliation");
                }

                /// <summary>
                /// Needs base.createCallBack to have added this cell's instance id to
                /// main._viewActionList. Without that entry the dictionary lookup throws.
                /// </summary>
                public override void createCallBack(GameObject obj_, int index_)
                {
                    base.createCallBack(obj_, index_);
                    int instanceId = obj_.GetInstanceID();

                    MemberScrollViewLisInnerActionClass actionClass = main._viewActionList[instanceId];
                    Util.attachClickEventToObject(actionClass.obj, actionClass.longPress);
                }

                public override void destruct()
                {
                    base.destruct();
                    _use = null;
                }

                /// <summary>
                /// These explicit interface members pass through to the base class members of the
                /// same name, so the list can use the handler only through IMemberScrollViewList.
                /// </summary>
                void IMemberScrollViewList.extCommit(){extCommit();}
                void IMemberScrollViewList.toggleOrder() { toggleOrder(); }

                MemberScrollViewList IMemberScrollViewList.main
                {
                    get { return main; }
                    set { main = value; }
                }

                Dictionary<string, HaveCardListData> IMemberScrollViewList.have
                {
                    get { return have; }
                    set { have = value; }
                }

                int IMemberScrollViewList.sortIndex
                {
                    get { return sortIndex; }
                    set { sortIndex = value; }
                }

                List<HaveCardListData> IMemberScrollViewList.fixSortData
                {
                    get { return fixSortData; }
                }

                MenuGameObject IMemberScrollViewList.mgo
                {
                    get { return mgo; }
                }

                MemberScrollViewListExtract IMemberScrollViewList.extract
                {
                    get { return extract; }
                }
                MemberScrollViewListWindow.openType IMemberScrollViewList.openType
                {
                    get { return openType; }
                }
                int IMemberScrollViewList.count
                {
                    get { return count; }
                    set
                    {
                        count = value;
                    }
                }
            }

        }
    }
}
