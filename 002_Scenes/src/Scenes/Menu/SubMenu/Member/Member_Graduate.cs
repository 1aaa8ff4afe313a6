/*
 * Runs the graduation sub-screen as a small state machine on _process. init and viewChangeProcess
 * each place a coroutine in _rator and set kRator, and InitScrollViewList sets kList once the card
 * list is built. ValueClass holds the selected card ids and the coin and badge totals that the
 * result coroutine reads. MemberGraduateWindow is the confirmation window and shares root._server.
 * When it closes with isDecide set, RatorResultGraduate shows a coin reward window and, if there
 * are badges, a badge window, then removes the graduated cards and rebuilds the list.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Data.Server.Common;

namespace Scenes.Menu.SubMenu.Member
{
    public partial class Member
    {
        // 卒業
        private partial class MemberGraduate : MemberSC
        {
            /// <summary>
            /// The nullable ids and both totals describe a single graduation; clear empties the
            /// list and sets both totals to 0.
            /// </summary>
            public class ValueClass
            {
                public List<long?> graduateList { get; set; }
                public uint totalCoin { get; set; }
                public uint totalBadge { get; set; }
 
                public void clear()
                {
                    // clear depends on the constructor having created graduateList, so it is never
                    // null here.
                    graduateList.Clear();
                    totalBadge = totalCoin = 0;
                } 

                public ValueClass()
                {
                    graduateList = new List<long?>();
                }
            }

            // 特定の文字列アサート
            public const string kAnnounceKey = "MemberGraduate";

            public const int kActionTypeClear = 0;
            public const int kActionTypeDecide = 1;

            public const int kGraduateTargetMax = 24;

            private MemberGraduateWindow _window;

            // 各クラスの初期化    
            public override void awake()
            {
                base.awake();
                // The window is linked both ways: it shares root._server, the base class holds it
                // as _scWindow, and main points back to this screen.
                _window = new MemberGraduateWindow();
                _window.server = root._server;
                _scWindow = _window;
                _window.main = this;
                // _valClass is created here, so awake must run before init, because RatorInit
                // calls clear on it.
                _valClass = new ValueClass();
            }

            // 初期化
            public override void init()
            {
                // init only installs RatorInit; the work runs when the coroutine is stepped under
                // kRator.
                _rator = RatorInit();
                _process = Process.kRator;
            }

            // 更新
            public override void update()
            {
                base.update();
                // The scroll list is updated here only while _process is kWindow.
                switch (_process)
                {
                    case Process.kWindow:
                        root._scrollViewList.update(); 
                        break;
                }
            }

            // 画面切り替わり前の処理（listからtopになったときのみ発動）
            public override void viewChangeProcess(int type_)
            {
                base.viewChangeProcess(type_); 
                // RatorBackToTop replaces any coroutine in _rator.
                _rator = RatorBackToTop();
                _process = Process.kRator;
            }

            // 戻る
            public override void backAction()
            {
                // Back is forwarded to the scroll list only in kList, and it is ignored in every
                // other process.
                switch (_process)
                {
                    case Process.kList:
                        root._scrollViewList.backAction();
                        break;
                }
            }

            // 終了
            public override void terminate()
            {
                base.terminate();
                // After terminate, both the selection and the window are null, so awake has to run
                // again before init.
                _valClass = null;
                _window = null;
            }

            // windowInit
            public void windowInit()
            {
                _window.init();
            }

            // 初期化のレーター
            private IEnumerator<bool> RatorInit()
            {
                // The list is hidden and the selection cleared before it is rebuilt; the coroutine
                // ends on its first step without yielding.
                ListActive(false);
                _valClass.clear();
                InitScrollViewList();

                yield break;

            }

            // トップへ戻る
            private IEnumerator<bool> RatorBackToTop()
            {
                ListAnimation("Out");
                root.PlayAnimation(root.menuCommon.announcePanel, "Out");
                yield return false;
                // The list and announce panel Out animations must both finish before the interface
                // switches back and the list is hidden.
                while (!root.isAllAnmEnd())
                {
                    yield return false;
                }
                root.SetInterface(0, true);
                ListActive(false);
                yield break;
            }

            // 卒業結果
            private IEnumerator<bool> RatorResultGraduate()
            {
                List<ItemList> list = new List<ItemList>();

                // act appends one reward entry to list, which is shared by both reward windows.
                System.Action<byte, uint> act = delegate(byte type_, uint val_)
                {
                    ItemList c = new ItemList();
                    c.type = type_;
                    c.num = val_;
                    list.Add(c);
                };

                // コイン
                act(ConstManager.kItemEventInfoCoin, _valClass.totalCoin);

                CommonMenu.EventGetRewardWindow rwin = root.menuCommon.GetComponent<CommonMenu.EventGetRewardWindow>();

                EventGetRewardWindow.EventGetRewardStringClass sc = new EventGetRewardWindow.EventGetRewardStringClass();

                string title = string.Empty;
                title = StringIchuManager.getString(LSE.enStr.Member_Member_GraduationResult_WindowTitle);


                // The coin message shows the number of graduated cards, taken from
                // graduateList.Count.
                sc.replaceCoins = EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate(
                    StringIchuManager.getString(LSE.enStr.Member_Member_GraduationResult_Window),
                    new string[]{
                        Util.padInt2Str(_valClass.graduateList.Count, 1)
                    });

                // 卒業カード分のコイン
                IEnumerator<bool> r = Util.GetRewardItemList(rwin, title, sc, list);
                while (r.MoveNext()) yield return false;
               
                // バッジ
                if (_valClass.totalBadge > 0)
                {
                    list.Clear();
                    act(ConstManager.kItemEventInfoBadge, _valClass.totalBadge);
                
                    title = StringIchuManager.getString(LSE.enStr.Member_Member_GraduationBadge_WindowTitle);
                    sc.replaceBadge = StringIchuManager.getString(LSE.enStr.Member_Member_GraduationBadge_Window);
                
                    // 卒業カード分のバッジ
                    r = Util.GetRewardItemList(rwin, title, sc, list);
                    while (r.MoveNext()) yield return false;
                }

                // あとしまつ
                for (int i = 0; i < _valClass.graduateList.Count; i++)
                {
                    // A null id in graduateList is passed on as 0.
                    DataManager.removeCharaCard(_valClass.graduateList[i] ?? 0);
                }
                // The cards are removed before the unit list, the selection and the scroll list
                // are rebuilt, so the new list no longer shows them.
                root.SetUnitSetList();
                _valClass.clear();
                InitScrollViewList();

                yield break;
            }

            // スクロールViewListを初期化
            private void InitScrollViewList()
            {
                // SD表示用
                Dictionary<string, HaveCardListData> cardList = new Dictionary<string, HaveCardListData>(DataManager.haveCardList);

                // The scroll list gets a copy of haveCardList, so later changes to DataManager's
                // dictionary do not change the list it was given.
                root._scrollViewList.init(3, this, cardList);
                _process = Process.kList;
            }

            protected override void WindowCloseEndActionView()
            {
                // isDecide chooses between running the graduation result and the base class close
                // behaviour.
                if (_window.isDecide)
                {
                    _rator = RatorResultGraduate();
                    _process = Process.kRator;
                }
                else
                {
                    base.WindowCloseEndActionView();
                }
            }

            private ValueClass _valClass;
            public ValueClass value
            {
                get { return _valClass; }
                set { _valClass = value; }
            }

            // 確認ウィンドウ
            private partial class MemberGraduateWindow : MemberWindowSC
            {
                // 特定の文字列アサート
                private const string _kWindowKey = "MemberGraduate";
                private const string _kWindowKeyWarning = "MemberGraduateWarning";

                private step _step;
                private step _next;
                private windowBodyData _wbdGraduateMain;
                private windowBodyData _wbdWarningTeamAndROver;
                private windowBodyData _wbdWarningTeam;
                private windowBodyData _wbdWarningROver;
                private windowBodyData _wbdWarningSROver;

                private windowBodyData _wbdTmp;

                private Dictionary<int, System.Action> _dicShut;
                private Dictionary<int, System.Action> _dicWarningOkCancel;
                private Dictionary<int, System.Action> _dicWarningSROverOkCancel;

                private MemberGraduateWindowActionClass _act;

                public MemberGraduate main { get; set; }

                public bool isDecide { get; set; }

                public MemberGraduateWindow()
                {
                    _wbdGraduateMain = new windowBodyData(LSE.enStr.Member_Member_GraduationReconfirm_WindowTitle, "Member_LinkWinX_05");
                    _wbdWarningTeamAndROver = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, LSE.enStr.Member_Member_WarningGraduationTeamAndRare_Window);
                    _wbdWarningTeam = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, LSE.enStr.Member_Member_WarningGraduationTeam_Window);
                    _wbdWarningROver = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, LSE.enStr.Member_Member_WarningGraduationRareOver_Window);
                    _wbdWarningSROver = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, "Member_LinkWinM_07");

                    // Each dictionary maps an int key to a handler. The two warning tables share
                    // key 64 for CloseWarning but differ at 2048: ClickActionOKWarning in one,
                    // ClickActionGraduate in the other.
                    _dicWarningOkCancel = new Dictionary<int, System.Action>();
                    _dicWarningOkCancel.Add(2048, ClickActionOKWarning);
                    _dicWarningOkCancel.Add(64, CloseWarning);

                    _dicShut = new Dictionary<int, System.Action>();
                    _dicShut.Add(1, ClickActionShut);
                    _dicWarningSROverOkCancel = new Dictionary<int, System.Action>();
                    _dicWarningSROverOkCancel.Add(2048, ClickActionGraduate);
                    _dicWarningSROverOkCancel.Add(64, CloseWarning);
                    
                }

                public void init()
                {
                    // Each open starts at the kConfirm step, and isDecide is reset so an earlier
                    // decision does not reach WindowCloseEndActionView.
                    _step = step.kConfirm;
                    Init();
                    isEnter = true;
                    isDecide = false;
                }

            }
        }

    }
}
