/*
 * Drives a card-information panel that slides in over a menu, shows cards, profiles or friends in
 * a two-slot wrapping scroll view, and slides out again. Each public entry method stores the
 * caller's callbacks and data list, sets a screen number in constScene and starts the Init
 * coroutine. Init picks an ICardInfo implementation from that number, lets it prepare its pages,
 * configures the wrap scroller from scrollMax and hands off to DelayInAnim, which plays the In
 * animation and then sets nowInfo. While nowInfo is true, Update passes the current page index to
 * the interface every frame, and the scroller calls makeScroll to have the interface fill a slot.
 * InfoOut starts Terminate, which plays the Out animation, shuts down the interface, runs the
 * close callback and resets the shared lists and flags so that another entry method can open the
 * panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Common.Data;
using Common.Data.Client;
using Common.Data.Server.Common;

using Common.Scroll;


namespace Scenes.Menu.CommonMenu
{
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        /// <summary>
        /// Per-screen handler chosen by Init from constScene; it is given main = this and does the
        /// page work. It is set back to null by Terminate and OnDestroy.
        /// </summary>
        private ICardInfo _interface = null;

        /// <summary>
        /// Becomes true only once DelayInAnim has finished, and false again at the end of
        /// Terminate; it gates Update, InfoOut and a second Init.
        /// </summary>
        private bool nowInfo { get; set; }
        /// <summary>
        /// Off-screen position used to hide slots and prefab instances by moving them, instead of
        /// deactivating them.
        /// </summary>
        private static UnityEngine.Vector3 disPos = new Vector3(0, 1000, 0);
        private bool isInfoLoading { get; set; }

        /// <summary>
        /// Set when the large card texture has downloaded in CardAnim; Terminate checks it to
        /// decide whether the card Out animation must run.
        /// </summary>
        private bool _imgCard { get; set; }
        private bool iHaveCard { get; set; }
        private bool noLock { get; set; }
        private bool cardUpdate { get; set; }
        private bool returnError { get; set; }

        /// <summary>
        /// Screen number that the switch in Init maps to an ICardInfo implementation.
        /// </summary>
        private int constScene { get; set; }
        /// <summary>
        /// Button callbacks stored by CommonGet. Terminate clears them first, so they cannot fire
        /// during the Out animation.
        /// </summary>
        private System.Action del1 { get; set; }
        private System.Action del2 { get; set; }
        private System.Action del3 { get; set; }
        private System.Action inEnd { get; set; }
        /// <summary>
        /// Close callback run once near the end of Terminate. InfoOut replaces it with its own
        /// argument, even when that argument is null.
        /// </summary>
        private System.Action delclose { get; set; }
        /// <summary>
        /// Set only by InfoIn and CardOrganizationInfo, and only when a non-null delegate is
        /// passed.
        /// </summary>
        private System.Action<long> favUpdate { get; set; }

        private static readonly string windowName = "DownloadGaugeManager";
        private Scenes.Common.SkillDataManager skManager { get; set; }


        /// <summary>
        /// Set by InfoOut so that a close is not requested twice, and polled by CardAnim to abort a
        /// texture download; Terminate resets it at the end.
        /// </summary>
        private bool infoOutf = false;
        private byte nowTab { get; set; }
        /// <summary>
        /// Only the list that matches the entry method gets filled; the other lists stay null.
        /// Terminate and OnDestroy clear and null cardid, cardno, friend and friendid.
        /// </summary>
        private List<ushort> cardid = null;
        private List<long> cardno = null;
        private List<FriendListInfoData> friend = null;
        private List<uint> friendid = null;
        private List<FriendCardStatus> scout = null;
        private bool friendMax { get; set; }
        private ScrollWrapCtrl _wrap { get; set; }
        private UnityEngine.GameObject _scrollView { get; set; }

        /// <summary>
        /// Page count. Init reads it after _interface.Init(); a value above 1 turns on wrapping and
        /// the left/right buttons.
        /// </summary>
        private int scrollMax { get; set; }
        private int scrollnow { get; set; }

        /// <summary>
        /// The Obj transforms of the two scroll slots, Ctrl_Link/0 and Ctrl_Link/1. They are moved
        /// to zero when the panel opens and to disPos when it closes.
        /// </summary>
        private Transform[] scrollpos { get; set; }

        private bool btnLR { get; set; }

        private UnityEngine.GameObject _Ctrl_BtnLR { get; set; }
        private MenuGameObject cardInfoPanel { get; set; }

        private UnityEngine.GameObject _cardinfo { get; set; }
        private UnityEngine.GameObject _animcard { get; set; }

        /// <summary>
        /// Values stored by ConfirmScoutIn and selectiveGiftIn so that the chosen interface can
        /// read them through main.
        /// </summary>
        private ushort _needCrown { get; set; }
        private ushort _needSelectiveTicket = 0;
        private ushort _possessionSelectiveTicket = 0;
        private List<ushort> cIdList = null;

        System.Action wEnd = null;
        private static System.Action cpp;
        // Use this for initialization
        void Start()
        {
            // The panel's animator is driven through MenuGameObject using these four state names,
            // in this order.
            string PanelPath = "MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo";
            List<string> _Index = new List<string>();
            _Index.Add(MenuCmnConst.kCardInfoOff);
            _Index.Add(MenuCmnConst.kCardInfoIn);
            _Index.Add(MenuCmnConst.kCardInfoOn);
            _Index.Add(MenuCmnConst.kCardInfoOut);
            cardInfoPanel = new MenuGameObject(PanelPath, _Index);

            _cardinfo = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo");
            _scrollView = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Scroll View");
            _wrap = _cardinfo.GetComponent<ScrollWrapCtrl>();
            _Ctrl_BtnLR = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo/Ctrl_BtnLR");

            // Both arrow buttons are bound to the same scroll view, centre-on-child and spring
            // panel; they differ only in the bool passed to setPow.
            ScrollViewScroll cmnScrollButton_L = Scenes.Common.Util.getComponentToObject<ScrollViewScroll>
                (_Ctrl_BtnLR.transform.FindChild("Ctrl_Btn_L/Btn_L").gameObject);
            cmnScrollButton_L.centerOnChild = _scrollView.transform.FindChild("Ctrl_Link").GetComponent<UICenterOnChild>();
            cmnScrollButton_L.scrollView = _scrollView.GetComponent<UIScrollView>();
            cmnScrollButton_L.springpanel = _scrollView.GetComponent<SpringPanel>();
            cmnScrollButton_L.setPixelCenter(1136);
            cmnScrollButton_L.setPow(1136, true);

            ScrollViewScroll cmnScrollButton_R = Scenes.Common.Util.getComponentToObject<ScrollViewScroll>
                (_Ctrl_BtnLR.transform.FindChild("Ctrl_Btn_R/Btn_R").gameObject);
            cmnScrollButton_R.centerOnChild = _scrollView.transform.FindChild("Ctrl_Link").GetComponent<UICenterOnChild>();
            cmnScrollButton_R.scrollView = _scrollView.GetComponent<UIScrollView>();
            cmnScrollButton_R.springpanel = _scrollView.GetComponent<SpringPanel>();
            cmnScrollButton_R.setPixelCenter(1136);
            cmnScrollButton_R.setPow(1136, false);

            _animcard = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_Card");
            MenuButtonClickAction mbca = Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>(_animcard);

            nowInfo = false;
            friendMax = false;
            _imgCard = false;
            noLock = false;
            cardUpdate = false;

            // For each of the two slots, the slot is hidden and every info, panel and button
            // prefab is instantiated under its link and parked at disPos. Both slots therefore own
            // identical sets, which the interface shows by moving them.
            scrollpos = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject obj = _scrollView.transform.FindChild("Ctrl_Link/" + i + "/Obj/").gameObject;
                scrollpos[i] = obj.transform;
                scrollpos[i].localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_info_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_CardStatus")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_info_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_ChrProfile")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_info_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_PlayerProfile")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_info_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_UserProfile")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_panel_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_CardPanel01")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_panel_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_CardPanel02")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_panel_Link").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_CardPanel03")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn01")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn02")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn03")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn07")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn08")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn02")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn03")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn05")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn03").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn04")).transform.localPosition = disPos;
                NGUITools.AddChild(obj.transform.FindChild("Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn03").gameObject, (UnityEngine.GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_Btn06")).transform.localPosition = disPos;
            }

            // The arrows stay hidden until Init knows whether there is more than one page.
            _Ctrl_BtnLR.SetActive(false);

            StartCoroutine(AnimEndCheck());
        }

        /// <summary>
        /// Waits until the panel animator has passed the end of its current state, and then the
        /// card animator too, and disables both so that they stop driving transforms.
        /// </summary>
        private IEnumerator AnimEndCheck()
        {
            bool end = false;
            while (!end)
            {
                yield return null;
                AnimatorStateInfo state = cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0);
                // A normalizedTime above 1.0 means the state has played through once; the card
                // animator is only checked after the panel's has done so.
                if (state.normalizedTime > 1.0f)
                {
                    Animator card_Animator = _animcard.transform.FindChild("Ctrl_CardPos").GetComponent<Animator>();
                    if (card_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0)
                        end = true;
                }
                else
                {
                    continue;
                }
            }
            cardInfoPanel.animator.enabled = false;
            Animator card_Animator2 = _animcard.transform.FindChild("Ctrl_CardPos").GetComponent<Animator>();
            card_Animator2.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            // Does nothing until the In animation has finished.
            if (nowInfo)
            {
                // The scroller's position 0 maps to the last page, and other positions are
                // one-based. For example, with scrollMax 3, position 0 gives Update(2) and
                // position 2 gives Update(1).
                if (_wrap.getScrollPos() == 0)
                {
                    _interface.Update(scrollMax-1);
                }
                else
                {
                    _interface.Update(_wrap.getScrollPos() - 1);
                }
            }
        }

        /// <summary>
        /// Releases the references and lists when the component is destroyed, without running any
        /// animation.
        /// </summary>
        void OnDestroy()
        {
            cardInfoPanel = null;
            skManager = null;
            del1 = null;
            del2 = null;
            del3 = null;
            delclose = null;
            inEnd = null;
            favUpdate = null;
            returnError = false;
            if (friendid != null)
            {
                friendid.Clear();
                friendid = null;
            }
            if (friend != null)
            {
                friend.Clear();
                friend = null;
            }
            if (cardno != null)
            {
                cardno.Clear();
                cardno = null;
            }
            if (cardid != null)
            {
                cardid.Clear();
                cardid = null;
            }
            _interface = null;
        }

        /// <summary>
        /// Registered as _wrap.nameChangeAct. The scroller reports a one-based page number and the
        /// slot object to fill, and the interface receives the page as zero-based. Init also calls
        /// it directly with 1 when there is only one page.
        /// </summary>
        public void makeScroll(int scrollNum_, GameObject obje_)
        {
            _interface.ScrollSet(scrollNum_ - 1,obje_);
        }

        /// <summary>
        /// Blocks touch and waits three frames before acting. "In" downloads and shows the large
        /// card image unless a close is already pending; "Out" hides it again.
        /// </summary>
        private IEnumerator CardAnim(string anim_, ushort cardid = 0)
        {
            Scenes.Common.NoTouchManager.noTouchEnable(true);
            yield return null;
            yield return null;
            yield return null;
            if (anim_ == "In" && !infoOutf)
            {
                Scenes.Common.LoadingCtlManager.connectingDraw(true);
                // The file name is built from the card's character id and variation id, each
                // zero-padded to three digits (id 7 becomes "007"). Its MD5 is appended to the
                // resource base URL and texture prefix.
                Scenes.Common.NetworkManager.textureUrlDownLoad(Scenes.Common.DataManager.staticInfoData.base_url_resource +  global::Common.Network.Request.RequestBase.kS3UrlHqTextureHead + Scenes.Common.Util.cnvMd5("nztzFPCard03_" + Scenes.Common.DataManager.cardInfoM(cardid).chara_id.ToString("000") + "_" + Scenes.Common.DataManager.cardInfoM(cardid).card_variation_id.ToString("000") + ".png"), new System.Action<WWW>((WWW success_) =>
                 {
                     _animcard.transform.FindChild("Ctrl_CardPos/Img_Card").GetComponent<UITexture>().mainTexture = success_.texture;
                     _animcard.SetActive(true);
                     _imgCard = true;
                     PrideRia.Sys.Log("画像ダウンロード完了");
                     Scenes.Common.NetworkManager.end();
                 }), new System.Action<Scenes.Common.ErrorObject>((Scenes.Common.ErrorObject failed_) =>
                 {
                 }), new System.Action<WWW>((WWW waiting_) =>
                 {
                 }));
                // Polls until the request finishes. If InfoOut sets infoOutf meanwhile, the
                // download is disconnected and the same run switches to the Out branch below.
                while (Scenes.Common.NetworkManager.isNetworkActive())
                {
                    if (infoOutf)
                    {
                        Scenes.Common.NetworkManager.forceDisConnect();
                        anim_ = "Out";
                    }
                    yield return null;
                }

                Scenes.Common.LoadingCtlManager.connectingDraw(false);

                yield return null;
                // The failure callback is empty, so on error _imgCard stays false and the In
                // animation is skipped.
                if (_imgCard == true)
                {
                    Animator card_Animator = _animcard.transform.FindChild("Ctrl_CardPos").GetComponent<Animator>();
                    card_Animator.enabled = true;
                    card_Animator.Play("Card_In");
                    AnimatorStateInfo state;
                    do
                    {
                        yield return null;
                        state = card_Animator.GetCurrentAnimatorStateInfo(0);
                    } while (state.normalizedTime <= 1.0f);

                }
            }
            // Plays Card_Out to the end, then disables the animator, hides the card and lets Unity
            // free assets that are no longer referenced, such as the downloaded texture.
            if (anim_ == "Out")
            {
                Animator card_Animator = _animcard.transform.FindChild("Ctrl_CardPos").GetComponent<Animator>();
                card_Animator.Play("Card_Out");
                AnimatorStateInfo state;
                do
                {
                    yield return null;
                    state = card_Animator.GetCurrentAnimatorStateInfo(0);
                } while (state.normalizedTime <= 1.0f);
                card_Animator.enabled = false;
                _imgCard = false;
                _animcard.SetActive(false);
                Resources.UnloadUnusedAssets();
            }
            yield return null;
            Scenes.Common.NoTouchManager.noTouchEnable(false);
        }

        /// <summary>
        /// Closes the panel. It is started only by InfoOut and must run to the end for nowInfo to
        /// clear.
        /// </summary>
        private IEnumerator Terminate()
        {
            del1 = null;
            del2 = null;
            del3 = null;
            cardInfoPanel.animator.enabled = true;

            // Records the whole-number part of normalizedTime, then yields until either that part
            // grows (one full loop) or the fractional part reaches 0.99. For example, with
            // timecount 0, a reading of 1.02 ends the loop at once.
            cardInfoPanel.play("Out");
            AnimatorStateInfo state = cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0);
            int timecount = (int)state.normalizedTime;
            AnimatorStateInfo nowState;
            do
            {
                nowState = cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0);
                if ((int)nowState.normalizedTime > timecount) break;
                yield return null;
            } while ((cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1) < 0.99f);
            cardInfoPanel.animator.enabled = false;
            
            // The card image is removed after the panel animation has finished, and only if it was
            // shown.
            if (_imgCard)
            {
                yield return StartCoroutine(CardAnim("Out"));
            }
            // Called while _interface is still set, before the reset below nulls it.
            _interface.Terminate();

            PrideRia.Sys.Log(!cardUpdate ? "データ変更無" : "データ変更有");
            // The close callback runs before cardUpdate is reset, so it can still read
            // isDataUpdate.
            if (delclose != null) delclose();
            delclose = null;
            inEnd = null;
            favUpdate = null;
            returnError = false;
            if (friendid != null)
            {
                friendid.Clear();
                friendid = null;
            }
            if (friend != null)
            {
                friend.Clear();
                friend = null;
            }
            if (cardno != null)
            {
                cardno.Clear();
                cardno = null;
            }
            if (cardid != null)
            {
                cardid.Clear();
                cardid = null;
            }
            // Resets the flags so that IsActive reports false and both InfoOut and Init accept a
            // new call.
            nowInfo = false;
            iHaveCard = false;
            infoOutf = false;
            noLock = false;
            cardUpdate = false;
            _interface = null;
            for (int i = 0; i < 2; i++)
            {
                scrollpos[i].localPosition = disPos;
            }
            _Ctrl_BtnLR.SetActive(false);
            // Lifts the touch block that InfoOut set.
            Scenes.Common.NoTouchManager.noTouchEnable(false);
        }

        /// <summary>
        /// move_ is the starting page passed to _wrap.init. A call while the panel is already open
        /// only logs an error.
        /// </summary>
        private IEnumerator Init(int move_=0)
        {
            if (!nowInfo)
            {
                // The animator is re-enabled here because the previous animation left it disabled.
                cardInfoPanel.animator.enabled = true;
                Scenes.Common.NoTouchManager.noTouchEnable(true);
                for (int i = 0; i < 2; i++)
                {
                    scrollpos[i].localPosition = Vector3.zero;
                }
                _Ctrl_BtnLR.SetActive(true);

                yield return null;
                // Every case sets nowTab to 1; only the implementation differs.
                switch (constScene)
                {
                    case 23:
                        nowTab = 1;
                        _interface = new Profile();
                        break;
                    case 25:
                        nowTab = 1;
                        _interface = new ConfirmScout();
                        break;
                    case 26:
                        nowTab = 1;
                        _interface = new SelectiveGift();
                        break;
                    case 6001:
                    case 6002:
                    case 6003:
                        nowTab = 1;
                        _interface = new Scout();
                        break;
                    case 5020:
                    case 5021:
                    case 5030:
                    case 5031:
                    case 5011:
                    case 5040:
                    case 5050:
                        nowTab = 1;
                        _interface = new CardNo();
                        break;
                    case 8010:
                    case 8011:
                    case 3020:
                    case 3030:
                    case 8020:
                    case 8030:
                    case 8040:
                    case 8050:
                    case 9020:
                        nowTab = 1;
                        _interface = new Friend();
                        break;
                    case 5060:
                        nowTab = 1;
                        _interface = new CardId();
                        break;
                    default:
                        PrideRia.Sys.Log("ERROR:この画面番号は登録されていません");
                        break;
                }
                // main is assigned before Init so that the implementation can read the stored
                // lists, counts and scrollMax through this object.
                _interface.main = this;
                _interface.Init();
                yield return null;

               skManager = Scenes.Common.SkillDataManager.getInstance();
               yield return null;

                // scrollMax must be final by now, because it sizes the scroller and decides
                // whether the arrows and wrapping are active.
                _wrap.scrollMax = scrollMax;
                btnLR = (scrollMax > 1) ? true : false;
                _wrap.setActive((scrollMax > 1) ? true : false);
                _Ctrl_BtnLR.SetActive(((scrollMax > 1) ? true : false));

                // The callback is registered before _wrap.init, so the scroller can fill the slots
                // as it initialises.
                _wrap.nameChangeAct = new System.Action<int,GameObject>(makeScroll);
                _wrap.init(move_, true);
                yield return null;
                // With several pages, the method waits for checkName to report completion and then
                // enables each slot's collider with a fixed centre and size so the slot can be
                // dragged.
                if (scrollMax > 1)
                {
                    bool check = false;
                    _wrap.checkName(true,(()=>{check=true;}));
                    while (!check)
                    {
                        yield return null;
                    }
                    foreach (Transform tra in _scrollView.transform.FindChild("Ctrl_Link").transform)
                    {
                        tra.gameObject.GetComponent<BoxCollider>().enabled = true;
                        tra.gameObject.GetComponent<BoxCollider>().center = new Vector3(70, -40, 0);
                        tra.gameObject.GetComponent<BoxCollider>().size = new Vector3(550, 400, 1);
                     
                    }
                }
                else
                {
                    // With a single page, slot 0 is filled directly. Whichever of link01 and
                    // link02 is not slot 0 has all its info, panel and button instances parked at
                    // disPos, and the colliders are disabled so nothing can be dragged.
                    makeScroll(1, _scrollView.transform.FindChild("Ctrl_Link/0").gameObject);
                    GameObject noUseCardInfo = (!(_scrollView.transform.FindChild("Ctrl_Link/0").gameObject == _wrap.link01)) ? _wrap.link01 : _wrap.link02;
                    foreach (Transform info_ in noUseCardInfo.transform.FindChild("Obj/Ctrl_info_Link").gameObject.transform)
                    {
                        info_.localPosition = disPos;
                    }
                    foreach (Transform panel_ in noUseCardInfo.transform.FindChild("Obj/Ctrl_panel_Link").gameObject.transform)
                    {
                        panel_.localPosition = disPos;
                    }
                    for (int i = 1; i <= 3; i++)
                    {
                        foreach (Transform btn_ in noUseCardInfo.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn0" + i).gameObject.transform)
                        {
                            btn_.localPosition = disPos;
                        }
                    }
                    foreach (Transform tra in _scrollView.transform.FindChild("Ctrl_Link").transform)
                    {
                        tra.gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                yield return null;
                // Runs as a separate coroutine, so Init returns without waiting for the In
                // animation.
                StartCoroutine(DelayInAnim());

            }
            else
            {
                PrideRia.Sys.Log("ERROR:CardInfo起動済");
            }
        }

        /// <summary>
        /// If the panel is still playing Cmn_Slide02_In, that finishes first. Then "In" is played,
        /// one frame is skipped so the animator reports the new state, and the method waits for it
        /// to end.
        /// </summary>
        private IEnumerator DelayInAnim()
        {
            AnimatorStateInfo state = cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0);
            if (state.IsName("Cmn_Slide02_In"))
            {
              while (cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0).normalizedTime  <= 1.0f)
              {
                  yield return null;
              }
            }
            yield return null;
            cardInfoPanel.play("In");
            yield return null;

            while (cardInfoPanel.animator.GetCurrentAnimatorStateInfo(0).normalizedTime  <= 1.0f)
            {
                yield return null;
            }
            cardInfoPanel.animator.enabled = false;

            // From now on the scroller plays a menu sound each time it centres on a page.
            _wrap.centerJusteAct = new System.Action(() =>
            {
                Scenes.Common.ResidentCueManager.menuSePlay(4);
            });

            // The caller's callback runs and touch is unblocked before nowInfo becomes true, so
            // Update starts only after the panel is fully in.
            if (inEnd != null) inEnd();
            Scenes.Common.NoTouchManager.noTouchEnable(false);
            PrideRia.Sys.Log("INアニメーション終了");
            nowInfo = true;
        }

        /// <summary>
        /// Stores the screen number and any non-null callbacks. A null argument leaves the current
        /// value, which Terminate will already have cleared if the panel was closed before.
        /// </summary>
        private void CommonGet(int Scene_, System.Action delbtn1_ = null,
            System.Action delbtn2_ = null, System.Action delbtn3_ = null,
            System.Action end_ = null, System.Action inEnd_ = null)
        {
            constScene = Scene_;
            if (delbtn1_ != null) del1 = delbtn1_;
            if (delbtn2_ != null) del2 = delbtn2_;
            if (delbtn3_ != null) del3 = delbtn3_;
            if (inEnd_ != null) inEnd = inEnd_;
            if (end_ != null) delclose = end_;
        }

        /// <summary>
        /// Sets inEnd directly, so a null argument clears it. No data list is stored, and scroll_
        /// becomes the starting page.
        /// </summary>
        public void PlayerProfileIn(int scroll_, System.Action inEnd_ = null)
        {
            constScene = 23;
            inEnd = inEnd_;
            StartCoroutine(Init(scroll_));
        }

        public void ConfirmScoutIn(ushort cardid_, ushort crownNum_,
            System.Action delbtn1_ = null,
            System.Action end_ = null,
            System.Action inEnd_ = null)
        {
            // CommonGet sets 6001, but constScene is then set to 25, so Init picks ConfirmScout.
            CommonGet(6001, delbtn1_, null, null, end_, inEnd_);

            cardid = new List<ushort> { cardid_ };
            _needCrown = crownNum_;

            constScene = 25;
            StartCoroutine(Init());
        }

        public void selectiveGiftIn(ushort cardid_, ushort needTicketNum_, ushort possessionTicketNum_,
           System.Action delbtn1_ = null,
           System.Action end_ = null,
           System.Action inEnd_ = null)
        {
            // As in ConfirmScoutIn, constScene is overridden afterwards, here with 26, so Init
            // picks SelectiveGift together with the two ticket counts.
            CommonGet(6001, delbtn1_, null, null, end_, inEnd_);

            cardid = new List<ushort> { cardid_ };
            constScene = 26;
            _needSelectiveTicket = needTicketNum_;
            _possessionSelectiveTicket = possessionTicketNum_;

            StartCoroutine(Init());
        }

        public void ScoutIn(ushort cardid_, FriendCardStatus stats_,
            System.Action delbtn1_ = null,
            System.Action delbtn2_ = null,
            System.Action delbtn3_ = null,
            System.Action end_ = null,
            System.Action inEnd_ = null)
        {
            // constScene stays 6001, so Init picks Scout. The status and card id are stored as
            // one-element lists.
            CommonGet(6001, delbtn1_, delbtn2_, delbtn3_, end_, inEnd_);
            scout = new List<FriendCardStatus> { stats_ };
            cardid = new List<ushort> { cardid_ };
            StartCoroutine(Init());
        }

        /// <summary>
        /// Keyed by friend id. The list of Scene_ values that Init accepts decides which
        /// implementation is used.
        /// </summary>
        public void FriendInfoIn(int Scene_, uint friendid_ = 0,
            System.Action delbtn1_ = null,
            System.Action delbtn2_ = null,
            System.Action delbtn3_ = null,
            System.Action end_ = null,
            System.Action inEnd_ = null)
        {
            CommonGet(Scene_, delbtn1_, delbtn2_, delbtn3_, end_, inEnd_);
            friendid = new List<uint> { friendid_ };
            StartCoroutine(Init());
        }

        /// <summary>
        /// Keyed by full friend data instead of an id; the rest is the same as the overload above.
        /// </summary>
        public void FriendInfoIn(int Scene_, FriendListInfoData friend_,
            System.Action delbtn1_ = null,
            System.Action delbtn2_ = null,
            System.Action delbtn3_ = null,
            System.Action end_ = null,
            System.Action inEnd_ = null)
        {
            CommonGet(Scene_, delbtn1_, delbtn2_, delbtn3_, end_, inEnd_);
            friend = new List<FriendListInfoData>() { friend_ };
            StartCoroutine(Init());
        }


        /// <summary>
        /// Stores one card number and optionally a favourite-update callback. Init is started at
        /// its default page.
        /// </summary>
        public void InfoIn(int Scene_, long cardno_, int scrollnum = 1,
            System.Action delbtn1_ = null,
            System.Action delbtn2_ = null,
            System.Action delbtn3_ = null,
            System.Action end_ = null,
            System.Action inEnd_ = null,
            System.Action<long> fav_ = null)
        {
            CommonGet(Scene_, delbtn1_, delbtn2_, delbtn3_, end_, inEnd_);
            if (fav_ != null) favUpdate = fav_;
            cardno = new List<long> { cardno_ };

            StartCoroutine(Init());
        }

        /// <summary>
        /// Same as InfoIn but keyed by card id instead of card number, without a favourite
        /// callback.
        /// </summary>
        public void InfoInID(int Scene_, ushort cardid_, int scrollnum = 1,
            System.Action delbtn1_ = null,
            System.Action delbtn2_ = null,
            System.Action delbtn3_ = null,
            System.Action end_ = null,
            System.Action inEnd_ = null)
        {
            CommonGet(Scene_, delbtn1_, delbtn2_, delbtn3_, end_, inEnd_);
            cardid = new List<ushort> { cardid_ };
            StartCoroutine(Init());
        }

        /// <summary>
        /// Takes end_ before the button callbacks, unlike the other entry methods; callers must
        /// pass arguments in this order.
        /// </summary>
        public void InfoInFriendListInfoData(int Scene_, FriendListInfoData friend_,
            System.Action end_ = null,
            System.Action delbtn1_ = null,
            System.Action delbtn2_ = null,
            System.Action delbtn3_ = null,
            System.Action inEnd_ = null)
        {
            CommonGet(Scene_, delbtn1_, delbtn2_, delbtn3_, end_, inEnd_);
            friend = new List<FriendListInfoData> { friend_ };
            StartCoroutine(Init());
        }

        /// <summary>
        /// Uses screen 5011, so Init picks CardNo. The caller's list is stored as is, and Terminate
        /// calls Clear on it, so that list is empty after the panel closes.
        /// </summary>
        public void CardOrganizationInfo(List<long> cardnolist_, long charctor_, System.Action inEnd_ = null, System.Action<long> fav_ = null)
        {
            CommonGet(5011, null, null, null, null, null);
            inEnd = inEnd_;
            if (fav_ != null) favUpdate = fav_;
            cardno = cardnolist_;
            // The starting page is the one-based position of charctor_. For example, with the list
            // [10, 20, 30] and 20, IndexOf gives 1 and the page is 2; a missing value gives -1 + 1
            // = 0.
            StartCoroutine(Init(cardno.IndexOf(charctor_)+1));
        }

        /// <summary>
        /// Acts only while the panel is open and not already closing. It blocks touch at once, so
        /// no input reaches the panel during Terminate.
        /// </summary>
        public void InfoOut(string anim_ = "Out", System.Action closedelegate_ = null)
        {
            if (!infoOutf && nowInfo)
            {
                infoOutf = true;
                Scenes.Common.NoTouchManager.noTouchEnable(true);
                delclose = closedelegate_;
                StartCoroutine(Terminate());
            }
        }

        /// <summary>
        /// True only between the end of the In animation and the end of Terminate.
        /// </summary>
        public bool IsActive()
        {
            return nowInfo;
        }

        /// <summary>
        /// Reset to false at the end of Terminate, so it must be read before then, for example from
        /// the close callback.
        /// </summary>
        public bool isDataUpdate()
        {
            return cardUpdate;
        }

        /// <summary>
        /// Stores a flag in friendMax; this method does nothing else with it.
        /// </summary>
        public void FriendMaxFlag(bool flag)
        {
            friendMax = flag;
        }

    }
}
