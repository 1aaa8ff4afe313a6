/*
 * Runs the member lesson screen of the sub menu. awake fetches the left and right panels, clones
 * one partner card icon per lesson slot and wires the click handlers, all once. After that the
 * screen moves through IEnumerator<bool> coroutines kept in _rator, and _process is set to kRator
 * whenever a new one is assigned. init resets the list through RatorInit, a view change shows the
 * chosen card through RatorLessonView, and backAction either hands off to the scroll list or
 * clears the selection and reopens the list. terminate destroys the clones made in awake and drops
 * the references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Common.Data.Server.Common;

namespace Scenes.Menu.SubMenu.Member
{
    //メンバー【教習系】
	public partial class Member : SubMenuCommon
    {
        //メンバー教習
        private partial class MemberLesson : MemberSC
        {
            //初期化
            public override void awake()
            {
                base.awake();
                string[] animationKey = this.root.GetAnimationKey();
                _mgoLeft    = Util.getMenuGameObject (Util.getChild (root._mainObject, "AnchorLeft/Member_02LessonMain")  , animationKey);
                _mgoRight   = Util.getMenuGameObject (Util.getChild (root._mainObject, "AnchorRight/Member_02Lesson")   , animationKey);
                _mgoList.AddRange (new MenuGameObject[] { _mgoLeft, _mgoRight });

                //myself
                string cardIconPath = "Ctrl_Card";
                // The path resolves to "Ctrl_Myself/Ctrl_Card/Img_Card02", and the same Ctrl_Card
                // object gets the TopBack click further down.
                _myselfTex = Util.getChildComp<UITexture> (_mgoLeft.gameObj, "Ctrl_Myself/" + cardIconPath + "/Img_Card02");

                _valClass = new ValueClass();
                _actionList  = new List<MemberLessonActionClass>();

                //partner:card
                GameObject target = Util.getChild(_mgoLeft.gameObj, "Ctrl_Partner");
                GameObject cardBase = root.GetIconBase ();
                GameObject cardInfo = root.GetIconInfo ();
                MemberLessonActionClass memberLessonActionClass = null;
                GameObject cardLink = null;
                // The loop is 1-based because slot names end with padInt2Str(i), so the first slot
                // uses padInt2Str(1). One action class is made per slot, kLessonTargetMax in all.
                for (int i = 1; i <= kLessonTargetMax; i++)
                {
                    cardLink = Util.getChild(target, _kLinkNameCardIcon + Util.padInt2Str(i));
                    memberLessonActionClass = new MemberLessonActionClass(this, 0);
                    // These clones belong to this class and terminate destroys them, so any extra
                    // child added here must also be destroyed there.
                    memberLessonActionClass.pbase = NGUITools.AddChild (cardLink, cardBase);
                    memberLessonActionClass.pinfo = NGUITools.AddChild (cardLink, cardInfo);
                    memberLessonActionClass.pbase.name = "CardIcon_Base";
                    memberLessonActionClass.pinfo.name = "CardIcon_Info";
                    _delegateList.Add(Util.attachClickEventToObject(cardLink, memberLessonActionClass.action));
                    _actionList.Add (memberLessonActionClass);
                }

                //Button
                _scButtonActionList = new MemberSCButtonActionClass[2];  //Enum最大数と同じ
                // Indices 0 and 1 are slots in the two-element array allocated just above, so a
                // third button would need a larger array.
                this.SetButtonAction (_mgoRight.gameObj, "Ctrl_Btn02", 0, (int)ModeButtonType.Back);
                this.SetButtonAction (_mgoRight.gameObj, "Ctrl_Btn01", 1, (int)ModeButtonType.ViewChange);

                //TopBackButton
                MemberSCButtonActionClass memberSCButtonActionClass = new MemberSCButtonActionClass(this);
                memberSCButtonActionClass.type = (int)MemberSCButtonActionClass.Type.TopBack;
                _delegateList.Add ( Util.attachClickEventToObject (Util.getChild (_mgoLeft.gameObj, "Ctrl_Myself/Ctrl_Card"), memberSCButtonActionClass.action) );  

                // _window and _scWindow point to the same instance, and terminate nulls only
                // _window.
                _window = new MemberLessonWindow();
                _scWindow = _window;
            }

            //初期化
            public override void init()
            {
                // The coroutine is only stored here, not stepped, and kRator marks that it is
                // pending.
                _rator = RatorInit();
                _process = Process.kRator;
            }

            //Back
            public override void backAction()
            {
                // While the scroll list is shown, Back goes to the list and the current selection
                // is kept.
                if (_process == Process.kList)
                {
                    //List側個別処理
                    this.root._scrollViewList.backAction();
                    return ;
                }

                // The card and lesson targets are cleared first, so the list reopens with type 0
                // and nothing selected, the same state init gives.
                _valClass.getCardNo = null;
                _valClass.getLessonTargetList.Clear ();
                _rator = RatorViewList (0);
                _process = Process.kRator;
            }

            //ViewChange
            public override void viewChangeProcess(int type_)
            {
                base.viewChangeProcess(type_);
                // Type 3 leaves for the top screen, and every other type opens the lesson view for
                // that type. The base handler runs first in both cases.
                if (type_ == 3)
                {
                    _rator = this.RatorBackToTop();
                    return ;
                }

                //ビュー毎のストラテジー変更
                _rator = RatorLessonView(type_);
            }

            //強制リセット
            public override void terminate ()
            {
                // The base cleanup runs before the clones from awake are destroyed.
                base.terminate();

                //拡張分後始末
                for (int i = 0; i < _actionList.Count; i++)
                {
                    GameObject.Destroy (_actionList[i].pbase);
                    GameObject.Destroy (_actionList[i].pinfo);
                }
                // The texture is detached before the reference is dropped.
                _myselfTex.mainTexture = null;
                _myselfTex = null;
                _actionList.Clear ();
                _actionList = null;
                _window = null;
            }

            //初期化
            private IEnumerator<bool> RatorInit()
            {
                // The steps run in order: hide the list, clear the selection, then rebuild the
                // list with type 0 and no card. The coroutine ends on its first step.
                ListActive (false);
                _valClass.getLessonTargetList.Clear();
                _valClass.getCardNo = null;
                InitScrollViewList(0);
                yield break;
            }

            //教習一覧表示
            protected virtual IEnumerator<bool> RatorLessonView(int type_)
            {
                _valClass.step = type_;
                ListActive(true);
                root.SetTitle(_kTitle);
                // A missing card number becomes 0, so the lookup uses the key "0".
                long cno = _valClass.getCardNo ?? 0;            //対象カードナンバー
                HaveCardListData data = DataManager.haveCardList[cno.ToString()];

                //ガイド矢印ON
                Util.playAnimation (Util.getChildComp<Animator> (_mgoLeft.gameObj, "Ctrl_Arrow/Arrow"), Util.AnimationKey.kOn);

                //myself
                _myselfTex.mainTexture = root.GetAssetBandleTexture (DataManager.cardNoTo512ImgFileName (_valClass.getCardNo));
                GameObject lvObject = Util.getChild(_mgoLeft.gameObj, "Ctrl_Myself/Ctrl_LvPanel/LvPanel");
                Util.setUILabelTextFromString (lvObject, "LabelS_LvValue"    , Util.padUShort2Str (data.card_level, 1));
                Util.setUILabelTextFromString (lvObject, "LabelS_MaxLvValue" , Util.padUShort2Str (DataManager.cardInfo(_valClass.getCardNo).card_level_max, 1));
                Util.setUILabelTextFromString (_mgoLeft.gameObj, "Ctrl_Myself/Ctrl_NextLvPanel/NextLvPanel/LabelS_NextLvExp", Util.padUint2Str (DataManager.cardLevelUpExpValue(_valClass.getCardNo), 1));

                SetLessonInfoView ();

                // Yielding here lets one step pass after the labels are filled and before the in
                // animations start.
                yield return false;

                //In
                root.PlayAnimation(root.menuCommon.titlePanel, "In");
                root.PlayAnimation(root.menuCommon.announcePanel, "In");
                root.PlayAnimation(root.menuCommon.statusPanel, "In");
                root.PlayAnimation(root.menuCommon.allFooterPanel, "In");
                root.menuCommon.footerPanelSlideCtrl();
                ListAnimation("In");
                yield return false;
                // This waits until both the root animations and the footer slide have finished.
                while (!root.isAllAnmEnd() || !root.menuCommon.isFooterAnimationEnd)
                {
                    yield return false;
                }

                // If a fade is active, the view announcement plays and the coroutine waits until
                // the white fade-in callback sets end. Otherwise the announcement depends on the
                // targets: with 0 targets it uses the view key, with 2 it uses the decide key.
                if (FadeManager.isFadeActive)
                {
                    root.menuCommon.oneLineInfoPlay (kAnnounceKeyView);
                    bool end=false;
                    System.Action act = () => {end = true;};
                    FadeManager.whiteFadeIn (act);
                    while (!end)
                    {
                        yield return false;
                    }
                }else{
                    root.menuCommon.oneLineInfoPlay (_valClass.getLessonTargetList.Count > 0 ? kAnnounceKeyDecide : kAnnounceKeyView);
                }

                // kBreak marks that this coroutine has finished.
                _process = Process.kBreak;
                yield break;
            }

            //一覧表示状態にする
            private IEnumerator<bool> RatorViewList(int type_, long? cno_ = null)
            {
                // The list is hidden only after the out animation ends, then rebuilt with type_
                // and the optional card number, which defaults to null.
                ListAnimation("Out");
                yield return false;
                while (!root.isAllAnmEnd())
                {
                    yield return false;
                }
                ListActive (false);
                InitScrollViewList (type_, cno_);
                yield break;
            }
        }
    }
}
