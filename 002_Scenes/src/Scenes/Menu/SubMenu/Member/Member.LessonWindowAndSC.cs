/*
 * Supports the member menu's lesson screen, the per-frame state machine its sub-screens share, and
 * the server submissions they trigger. MemberSC.update reads _process each frame: it steps the
 * coroutine in _rator, drives the root scroll list, polls a window until it reports done, polls
 * the root's server object until a submission finishes, or swaps in a queued coroutine.
 * MemberLessonWindow moves through one or two warning boxes and sets isEnter only when the user
 * confirms every box, which update then uses to decide whether to run _windowEndAction.
 * MemberSubmitServer.init picks one coroutine per submission type. That coroutine shows the
 * connecting indicator, sends one request, yields kWait while the network is busy, then yields the
 * result.
 */
using Common.Data.Server;
using Scenes.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Member
{
    partial class Member : SubMenuCommon
    {
     
        /********************************/
        //	レッスン関連	//
    	private partial class MemberLesson : MemberSC
		{
            /// <summary>
            /// Stops at the first lesson target whose card rarity value is 3 or higher and returns
            /// true. An empty target list returns false. For example, rarities [1, 3, 2] return
            /// true at index 1 without reading the third card.
            /// </summary>
            private bool isRareOverInTargets()
            {
                bool ret = false;
                // The count is cached once, so the target list must not change while the loop
                // runs.
                for (int i = 0, iEnd = _valClass.getLessonTargetList.Count; i < iEnd; i++)
                {
                    if (DataManager.cardInfo(_valClass.getLessonTargetList[i]).rarity >= 3)
                    {
                        ret = true;
                        break;
                    }
                }

                return ret;
            }

            /// <summary>
            /// This is an override point. The base version only forwards to root.PlayAnimation with
            /// the same object and key.
            /// </summary>
            protected virtual void PlayAnimationLessonResultButton(MenuGameObject mgo_, string key_)
            {
                root.PlayAnimation(mgo_, key_);
            }

            /// <summary>
            /// Empty in the base class, so derived lesson screens that have no bottom area need not
            /// override it.
            /// </summary>
            protected virtual void BottomActive(bool val_)
            {
            }

            /// <summary>
            /// Empty in the base class. It is an override point for derived screens.
            /// </summary>
            protected virtual void ActiveTouchTex()
            {
            }

            /// <summary>
            /// Ends at once, so the first MoveNext returns false. Derived screens can override it
            /// to insert extra steps.
            /// </summary>
            protected virtual IEnumerator<bool> RatorAddAction()
            {
                yield break;
            }

            /// <summary>
            /// Button type 5 queues the lesson view coroutine with argument 1. Any other type
            /// restarts from RatorInit and drops the chosen card.
            /// </summary>
            protected virtual void ButtonAction()
            {
                if (_scBtnAction.type == 5)
                {
                    _ratorNext = RatorLessonView(1);
                }
                else
                {
                    _ratorNext = RatorInit();
                    // Clears the chosen card number so the restarted flow begins with no card
                    // selected.
                    _valClass.getCardNo = null;
                }

                // The new coroutine is only staged here. MemberSC.update moves _ratorNext into
                // _rator on its next call and switches back to kRator.
                _process = Process.kRatorNext;
            }

            /// <summary>
            /// Holds the lesson selection shared across the lesson steps: the chosen card number,
            /// the list of target card numbers, and a step counter.
            /// </summary>
            public class ValueClass
            {
                public ValueClass()
                {
                    // The list starts empty rather than null, so isRareOverInTargets can read
                    // Count before any target is added.
                    getLessonTargetList = new List<long?>();
                    step = 0;
                }

                public long? getCardNo { get; set; }
                public List<long?> getLessonTargetList { get; set; }
                public int step { get; set; }
            }

            #region 追加素材選択表示


            /// <summary>
            /// 追加素材クリック
            /// </summary>
            private class MemberLessonActionClass
            {
                /// <summary>
                /// This back-reference is how a click reaches the owning lesson screen.
                /// </summary>
                private MemberLesson _main;

                /// <summary>
                /// type_ is kept so the lesson's ClickAction can tell which material slot or button
                /// sent the click.
                /// </summary>
                public MemberLessonActionClass(MemberLesson main_, int type_)
                {
                    _main = main_;
                    type = type_;
                }

                public GameObject pbase { get; set; }
                public GameObject pinfo { get; set; }
                public int type { get; set; }

                /// <summary>
                /// Passes itself to the owning lesson's ClickAction, so the handler can read type,
                /// pbase and pinfo.
                /// </summary>
                public void action()
                {
                    _main.ClickAction(this);
                }

                ~MemberLessonActionClass()
                {
                }
            }

            /// <summary>
            /// レッスン警告ウィンドウ
            /// </summary>
            private class MemberLessonWindow : MemberWindowSC
            {
                /********************************/
                // 定義値 	 MemberLessonWindow	 //
                private const string _kWindowKey = "MemberLesson";

                /// <summary>
                /// MemberLessonWindowの手続き
                /// </summary>
                public enum openType
                {
                    kNone,            // 無し
                    kTeamRarity,      // チームもレアも
                    kTeam,            // 代表だけ
                    kRarity,          // レアだけ
                }

				/// <summary>
				/// Internal steps mirror openType and add kOverSR and kFinish. init maps openType
				/// to a step through a switch, not a cast.
				/// </summary>
				private enum step
				{
					kNone,			// 無し
					kTeamRarity,	// チームもレアも
					kTeam,			// 代表だけ
					kRarity,		// レアだけ
					kOverSR,		// SR以上
					kFinish,		// 終了
				}

                /********************************/
                /********************************/
                // メンバー変数	MemberLessonWindow	 //
                private MemberLessonWindow.step		_step;		// 手続き
				/// <summary>
				/// The step to enter when the box closes. It is written by the click handlers and
				/// applied in CloseAction.
				/// </summary>
				private MemberLessonWindow.step		_next;		// Okの次の手続き
                private windowBodyData              _wbdWarningTeamAndRarity;	// チームとレアのメッセージ
                private windowBodyData              _wbdWarningTeam;			// チーム
                private windowBodyData              _wbdWarningRarity;			// レアリティ
                private windowBodyData              _wbdWarningOverSR;			// SR以上
                /// <summary>
                /// Points at whichever of the three warning bodies init selected. openWindow uses
                /// it for all three warning steps.
                /// </summary>
                private windowBodyData              _wbdTmp;
								private Dictionary<int,Action>		_dicShut;		// 閉じる
                /// <summary>
                /// Maps button ids to handlers. The ids match those in _dicOverSROkCancel; only the
                /// OK handler differs, and both maps share the shut handler.
                /// </summary>
                private Dictionary<int, Action> _dicWarningOkCancel;	// 警告OKCancel（確認用）
                private Dictionary<int, Action> _dicOverSROkCancel;		// 警告Ok2（注意のみ）
                /********************************/
				// プロパティ	MemberLessonWindow	 //
                /// <summary>
                /// SRレアを含んだか
                /// </summary>
				public bool isOverSR { get; set; }
                /********************************/
        		// 初期化	MemberLessonWindow	 //
                /// <summary>
                /// コンストラクタ
                /// </summary>
                public MemberLessonWindow()
                {
                    // 警告
                    _wbdWarningTeamAndRarity = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, LSE.enStr.Member_Member_WarningLessonTeamAndRare_Window);
                    // All four bodies share one title string and differ only in their message.
                    _wbdWarningTeam = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, LSE.enStr.Member_Member_WarningLessonTeam_Window);
                    _wbdWarningRarity = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, LSE.enStr.Member_Member_WarningLessonRareOver_Window);
                    // This body is built from a plain string key instead of an enum id. openWindow
                    // passes its pref as the body and then overwrites the label text.
                    _wbdWarningOverSR = new windowBodyData(LSE.enStr.Member_Member_Warning_WindowTitle, "Member_LinkWinM_07");
                    // ボタンアクション
                    _dicWarningOkCancel = new Dictionary<int, Action>();
                    // 2048 is bound to the OK handler and 64 to the shut handler. The same pair of
                    // ids is used below.
                    _dicWarningOkCancel.Add(2048, ClickActionOKWarning);
                    _dicWarningOkCancel.Add(64, ClickActionShut);
                    _dicOverSROkCancel = new Dictionary<int, Action>();
                    _dicOverSROkCancel.Add(2048, ClickActionOverSROk);
                    // In the SR notice, OK goes straight to the finish step instead of checking
                    // isOverSR again.
                    _dicOverSROkCancel.Add(64, ClickActionShut);
                }
                /********************************/
        		// public //
                /// <summary>
                /// 初期化
                /// </summary>
                /// <param name="type_">ウィンドウの種類</param>
                public void init(openType type_)
                {
                    // openType.kNone is not handled. It leaves _step and _wbdTmp exactly as a
                    // previous use left them.
                    switch (type_)
                    {
                        // チームもレアも
                        case  openType.kTeamRarity:
                            _step = step.kTeamRarity;
                            _wbdTmp = _wbdWarningTeamAndRarity;
                            break;
                        // 代表だけ
                        case openType.kTeam:
                            _step = step.kTeam;
                            _wbdTmp = _wbdWarningTeam;
                            break;
                        // レアだけ
                        case openType.kRarity:
                            _step = step.kRarity;
                            _wbdTmp = _wbdWarningRarity;
                            break;
                    }

                    // Init is called before isOverSR is reset. A caller that wants the SR notice
                    // must set isOverSR after init returns, because init clears it.
                    Init();

                    // Cleared on every init, so an SR flag from an earlier lesson never carries
                    // over.
                    isOverSR = false;
                }

                /// <summary>
                /// ウィンドウを開く処理
                /// </summary>
                /// <returns>true - 終了, false - 進行中</returns>
                public override bool openWindow()
                {
                    // MemberSC.update calls this every frame in kWindow. Because _step is reset to
                    // kNone below, each box is opened only once, and later frames just report
                    // _sequeEnd.
                    switch (_step)
                    {
                        // 警告
                        case step.kTeamRarity:
                        case step.kTeam:
                        case step.kRarity:
                            // All three warning steps share the OK and cancel map, so OK always
                            // goes through ClickActionOKWarning.
                            WindowManager.boxOpenId12(_kWindowKey, _wbdTmp.title, _wbdTmp.body, WindowManager.scrollType.kScroll03,
                                _dicWarningOkCancel, CloseAction);
                            break;
                        // OKのみ
                        case step.kOverSR:
                            WindowManager.boxOpenId12(_kWindowKey, _wbdWarningOverSR.title, _wbdWarningOverSR.pref, WindowManager.scrollType.kScroll03,
                                _dicOverSROkCancel, CloseAction);
                            // After the SR notice opens, the child label "LabelS_Win" in its body
                            // has its text replaced.
                            Util.setUILabelTextFromId(WindowManager.bodyObject(_kWindowKey), "LabelS_Win", LSE.enStr.Member_Member_WarningLessonSRareOver_Window);
                            break;
                    }

                    // Without this reset, the box would be opened again on every frame until it
                    // closed.
                    _step = step.kNone;

                    // Becomes true only after CloseAction has seen _next equal to kFinish. While
                    // the box is open or between boxes, this returns false.
                    return _sequeEnd;
                }
                /********************************/

                /********************************/
				// private //
                /// <summary>
                /// 警告Warning Okクリック処理
                /// </summary>
                private void ClickActionOKWarning()
                {
                    // Trace: if isOverSR is false, isEnter is set and the flow finishes. If it is
                    // true, the next step is kOverSR, so a second box opens and isEnter is set
                    // only if that box's OK is pressed.
                    if (!isOverSR)
                    {
                        isEnter = true;
                        ClickActionUnification(step.kFinish);
                    }
                    else
                    {
                        ClickActionUnification(step.kOverSR);
                    }

                }

				/// <summary>
                /// 警告OverSROk クリック処理
                /// </summary>
                private void ClickActionOverSROk()
                {
                    isEnter = true;
                    ClickActionUnification(step.kFinish);
                }

                /// <summary>
                /// クリックアクションの共通処理
                /// </summary>
                /// <param name="step_">Okの次の手続き</param>
                private void ClickActionUnification(step step_)
                {
                    // CloseAction, registered as the close callback in openWindow, reads _next. It
                    // must therefore be stored before the window is closed.
                    _next = step_;
                    Close();
                }

                /// 閉じる（一時）
                private void ClickActionShut()
                {
                    // Cancel clicks are ignored while touches are not permitted. The box stays
                    // open and _next keeps its value.
                    if (!NoTouchManager.touchPermit)
                    {
                        return;
                    }	
    
                    // Cancel finishes the flow without touching isEnter, so the window-end action
                    // is not run for it.
                    ClickActionUnification(step.kFinish);
                }

                /// <summary>
                /// 閉じる
                /// </summary>
                private void Close()
                {
                    WindowManager.close(_kWindowKey);
                }

                /// <summary>
                /// 閉じる処理
                /// </summary>
                private void CloseAction()
                {
                    // 終了
                    if (_next == step.kFinish)
                    {
                        // openWindow returns this flag, which tells MemberSC.update that the whole
                        // warning sequence is over.
                        _sequeEnd = true;
                    }

                    // kOverSR makes the next openWindow call show the SR notice. kFinish matches
                    // no case there, so nothing more opens.
                    _step = _next;
                }
                /********************************/
            }
            #endregion
        }

        /// <summary>
        /// Base for the member sub-screens. It holds the coroutine, window, button and
        /// click-delegate state, and the update loop dispatches on _process.
        /// </summary>
        private class MemberSC : IMember
        {
            /// <summary>
            /// MemberSCの進行タイプ
            /// </summary>
            protected enum Process
            {
                kNone,						        // 無し
                kRator,						        // 通常ラインドメソッド処理
                kList,						        // リスト処理
                kWindow,					        // ウィンドウ作成
                kInfo,						        // 情報作成
                kSubmit,					        // 双方向通信
                /// <summary>
                /// One frame is spent here: update copies _ratorNext into _rator and returns to
                /// kRator.
                /// </summary>
                kRatorNext,					        // ラインドメソッドを次に入れ替え
                kBreak,						        // 中断処理
            };

            /// <summary>
            /// The running coroutine is stepped once per frame in kRator, and its yielded bool is
            /// not read. _ratorNext is only a staging slot for kRatorNext.
            /// </summary>
            protected IEnumerator<bool> _rator;
            protected IEnumerator<bool> _ratorNext;
            protected Process _process;
            protected List<MenuGameObject> _mgoList;
            /// <summary>
            /// Runs only when the window sequence ends with isEnter set. It is cleared after every
            /// window, whether it ran or not.
            /// </summary>
            protected System.Action _windowEndAction;
            protected MemberWindowSC _scWindow;
            protected List<MenuButtonClickEventDelegate> _delegateList;
            /// <summary>
            /// Must be allocated by a derived class before SetButtonAction is called, because that
            /// method writes into it by index.
            /// </summary>
            protected MemberSCButtonActionClass[] _scButtonActionList;

            #region 基盤作成
            /// <summary>
            /// ボタン用8BitShapeクラス
            /// </summary>
            protected class MemberSCButtonActionClass
            {
                #region プロパティ
                /// <summary>
                /// The value ClickAction receives, used to tell the buttons of one screen apart.
                /// </summary>
                public int type { get; set; }
                #endregion

                /// <summary>
                /// ClickActionのtype
                /// </summary>
                public enum Type
                {
                    /// <summary>
                    /// The back button's type value. It is the only one named here.
                    /// </summary>
                    TopBack = 6,                        // 戻る
                }

                #region メンバー変数
                private MemberSC _main;
                /// <summary>
                /// ボタン
                /// </summary>
                private GameObject _obj;
                /// <summary>
                /// Colour switch for the button. active() selects index 0 when enabled and 1 when
                /// disabled.
                /// </summary>
                private PrideRia.WidgetColorContainerMaster _widget;
                private bool _isActive;
                #endregion

                // コンストラクタ
                public MemberSCButtonActionClass(MemberSC main_)
                {
                    _main = main_;
                    // New buttons start clickable until active(false) is called.
                    _isActive = true;
                }

                public GameObject obj
                {
                    get { return _obj; }
                    // The widget is fetched only in this setter. obj must therefore be set before
                    // active() is called, or _widget is still unset.
                    set
                    {
                        _obj = value;
                        _widget = _obj.GetComponent<PrideRia.WidgetColorContainerMaster>();
                    }
                }
                
                #region public関数
                /// <summary>
                /// ボタン押下アクション
                /// </summary>
                public void action()
                {
                    // A disabled button swallows the click and never reaches ClickAction.
                    if (_isActive)
                    {
                        _main.ClickAction(this);
                    }
                }

                /// <summary>
                /// ボタンのActive切り替え
                /// </summary>
                /// <param name="val_">表示非表示</param>
                public void active(bool val_)
                {
                    _isActive = val_;
                    // Example: active(false) makes action() do nothing and sets colour index 1.
                    _widget.ApplyColorIndex = ((val_) == true) ? 0 : 1;
                }


                #endregion

            }
            #endregion

            /// <summary>
            /// ルート
            /// </summary>
            public Member root { get; set; }

            /// <summary>
            /// awake
            /// </summary>
            public virtual void awake()
            {
                // Both lists are created here. awake must run before SetButtonAction or terminate
                // use them.
                _mgoList = new List<MenuGameObject>();
                _delegateList = new List<MenuButtonClickEventDelegate>();
            }

            /// <summary>
            /// init
            /// </summary>
            public virtual void init()
            {
            }

            /// <summary>
            /// update
            /// </summary>
            public virtual void update()
            {
                // Runs once per frame. Each case either advances work for this frame or moves
                // _process to the next state.
                switch (_process)
                {
                    case Process.kNone:
                        break;

                    case Process.kRator:
                        // When the coroutine ends it is disposed, but _process stays kRator. Later
                        // frames keep calling MoveNext, which returns false, until something
                        // changes _process.
                        if (!_rator.MoveNext()) _rator.Dispose();
                        break;

                    case Process.kList:
                        // The list state hands each frame to the root scroll view.
                        root._scrollViewList.update();
                        break;

                    // ウィンドウ
                    case Process.kWindow:
                        // ウィンドウが終了したら
                        if (_scWindow.openWindow())
                        {
                            // タイムアウトならTitleへ
                            if (root._server.isAbort)
                            {
                                // After the window sequence ends, an aborted server connection
                                // sends the menu back to the title and stops the state machine.
                                root.MoveTitle();
                                _process = Process.kNone;
                            }
                            else
                            {
                                // kBreak is set before the end action runs. An end action that
                                // sets _process itself, such as WindowCloseEndActionView setting
                                // kList, takes precedence.
                                _process = Process.kBreak;
                                // 確認で「はい」が選ばれていたら
                                if (_scWindow.isEnter)
                                {
                                    // The end action runs only for a confirmed window. A cancelled
                                    // one just falls through to kBreak.
                                    if (_windowEndAction != null) _windowEndAction.Invoke();
                                }
                            }

                            // Cleared in every path, so a later window cannot run a stale action.
                            _windowEndAction = null;
                            
                        }
                        break;

                    case Process.kInfo:
                        break;

                    case Process.kSubmit:
                        // 双方向通信が終わったら
                        if (root._server.submit())
                        {
                            // 正常に通信ができたら
                            if (root._server.success)
                            {
                                _process = Process.kRator;
                            }
                            else
                            {
                                // タイムアウト
                                if (root._server.isAbort)
                                {
                                    // The fade state is copied to the menu before moving to the
                                    // title.
                                    root.menuCommon.isFadeDisabled = FadeManager.isFadeActive;
                                    root.MoveTitle();
                                    _process = Process.kNone;
                                }
                                else
                                {
                                    // A failure that is not an abort stops the coroutine and goes
                                    // through kBreak instead of the title.
                                    _process = Process.kBreak;
                                }
                            }
                        }
                        break;

                    case Process.kRatorNext:
                        // The coroutine that was running is dropped without Dispose and replaced
                        // by the staged one.
                        _rator = _ratorNext;
                        _ratorNext = null;
                        _process = Process.kRator;
                        break;

                    case Process.kBreak:
                        // The break state calls root.ToggleTouch(false) once and then goes idle.
                        root.ToggleTouch(false);
                        _process = Process.kNone;
                        break;

                    default:
                        break;
                }
            }

            /// <summary>
            /// terminate
            /// </summary>
            public virtual void terminate()
            {
                // The click delegates registered by SetButtonAction are destroyed here. This needs
                // awake to have created _delegateList.
                _scWindow = null;

                for (int i = 0; i < _delegateList.Count; i++)
                {
                    _delegateList[i].destroy();
                }

                _scButtonActionList = null;
            }

            public virtual IEnumerator<bool> terminatePrepare()
            {
                // Two loads start for the leader card. Only the solo JSON load's callback sets
                // end, so the first load's completion is not tracked by itself.
                bool end = false;
                Action act = () => { end = true; };
                Action actD = () => { };
                root.menuCommon.character.loadingAsync(DataManager.leaderCardInfo.card_id, actD, null);
                root.menuCommon.character.loadingSoloJsonAsync(DataManager.leaderCardInfo.card_id, act, null);
                // The wait also lasts while ResourceManager reports resource creation. The loop
                // yields false each frame and never yields true.
                while (end == false || ResourceManager.isResourceCreate())
                {
                    yield return false;
                }
            }

            /// <summary>
            /// type_ is ignored. The base version just resumes stepping the current coroutine.
            /// </summary>
            public virtual void viewChangeProcess(int type_)
            {
                _process = Process.kRator;
            }

            public virtual void backAction()
            {
            }

            public void deActive()
            {
                ListActive(false);
            }

            public void uiOut()
            {
                ListAnimation("Out");
            }

            /// <summary>
            /// _scWindow must already be set. WindowCloseEndActionView runs only if the window
            /// finishes with isEnter set.
            /// </summary>
            public void viewFromWindow()
            {
                _process = Process.kWindow;
                _windowEndAction = WindowCloseEndActionView;
            }

            public virtual void newFlgBreak()
            {
                // The base version clears every new-card mark held by DataManager.
                DataManager.NewCardNoClear();
            }

            #region  protected関数
            /// <summary>
            /// オブジェクトActive切り替え
            /// </summary>
            /// <param name="active_">表示非表示</param>
            protected void ListActive(bool active_)
            {
                // Shows or hides every object registered in _mgoList.
                for (int i = 0, iEnd = _mgoList.Count; i < iEnd; ++i)
                {
                    _mgoList[i].gameObj.SetActive(active_);
                }
            }

            protected void ListAnimation(string key_)
            {
                // Plays the same animation key on every registered object. uiOut uses "Out".
                var iEnd = _mgoList.Count;
                for (int i = 0; i < iEnd; ++i)
                {
                    root.PlayAnimation(_mgoList[i], key_);
                }
            }

            /// <summary>
            /// Finds the child at path_, wraps it in a button of type type_, and keeps the click
            /// delegate so terminate can destroy it. idx_ must be inside _scButtonActionList.
            /// </summary>
            protected void SetButtonAction(GameObject obj_, string path_, int idx_, int type_)
            {
                var button = new MemberSCButtonActionClass(this);
                GameObject obj = Util.getChild(obj_, path_);
                button.type = type_;
                button.obj = obj;
                _delegateList.Add(Util.attachClickEventToObject(obj, button.action));
                _scButtonActionList[idx_] = button;
            }


            /// <summary>
            /// Empty in the base class. Derived screens switch on act_.type.
            /// </summary>
            protected virtual void ClickAction(MemberSCButtonActionClass act_)
            {
            }

            /// <summary>
            /// Used as the default window-end action. Setting kList here takes effect over the
            /// kBreak that update set just before.
            /// </summary>
            protected virtual void WindowCloseEndActionView()
            {
                root.ToggleTouch(false);
                _process = Process.kList;
            }

            /// <summary>
            /// A null error is ignored. Only an errorAction result of 1 sends the menu to the title
            /// and stops the state machine.
            /// </summary>
            protected void TutorialErrorAction(ErrorObject er_)
            {
                if (er_ != null)
                {
                    if (ErrorManager.errorAction(er_) == 1)
                    {
                        root.MoveTitle();
                        _process = Process.kNone;
                    }
                }
            }

            /// <summary>
            /// Starts the given coroutine right away, unlike ButtonAction, which stages one for the
            /// next frame.
            /// </summary>
            protected virtual void ClickActionSetRator(IEnumerator<bool> rator_)
            {
                _rator = rator_;
                _process = Process.kRator;
            }
            #endregion

        }

        #region 双方向系統クラス
        /// <summary>
        /// サーバに送信する情報を保持するクラス
        /// </summary>
        private partial class MemberSubmitServer : ServerConnectingBase
        {
            #region 列挙定義
            /// <summary>
            /// 双方向通信の際のタイプ
            /// </summary>
            public enum submitType
            {
                kTeamNameReg,		                    // チーム名専用の双方向通信
		        kTeam,				                    // チームの編成
                kLesson,			                    // 練習
                kChange,			                    // 限界突破
                kGraduate,			                    // 売却
                kSupport,                               // 支援表示設定
                kAlbum,                                 // アルバム報酬
                kTutorialEnd                            // チュートリアル終了
            }
            #endregion

            #region 外部公開プロパティ
            /// <summary>
            /// 通信などで使用するテキスト
            /// </summary>
            public string text { get; set; }
            /// <summary>
            /// Lesson情報
            /// </summary>
            public MemberSubmitServerLessonClass lesson { get; private set; }
            /// <summary>
            /// Change情報
            /// </summary>
            public MemberSubmitServerChangeClass change { get; private set; }
            /// <summary>
            /// Sale情報
            /// </summary>
            public MemberSubmitServerGraduateClass graduate { get; private set; }
            /// <summary>
            /// Album情報
            /// </summary>
            public MemberSubmitServerAlbumClass album { get; private set; }
            /// <summary>
            /// Support情報
            /// </summary>
            public MemberSubmitServerSupportSettingClass support { get; private set; }
            /// <summary>
            /// チュートリアル7（チーム作ったとき）で渡す
            /// デフォなら0を 
            /// チュートリアル7が終了したタイミングなら1を渡す
            /// </summary>
            public byte isTeamToutorialEnd { get; set; }

            #endregion

            /// <summary>
            /// The payload holders are created once and are not recreated by init. Callers fill
            /// them before the submission runs.
            /// </summary>
            public MemberSubmitServer()
            {
                lesson = new MemberSubmitServerLessonClass();
                change = new MemberSubmitServerChangeClass();
                graduate = new MemberSubmitServerGraduateClass();
                album = new MemberSubmitServerAlbumClass();
                support = new MemberSubmitServerSupportSettingClass();
            }

            #region 外部公開関数
            /// <summary>
            /// インスタンスを初期化する処理
            /// 双方向通信を開始する際に使用する
            /// </summary>
            /// <param name="type_">送信する情報のタイプ</param>
            public void init(submitType type_)
            {
                // base.init runs first, then the coroutine for the type is chosen. An iterator
                // body does not run until its first MoveNext.
                base.init();
                switch (type_)
                {
                    case submitType.kTeamNameReg:
                        _ratorSubmit = RatorkTeamNameReg();
                        break;
                    case submitType.kTeam:
                        _ratorSubmit = RatorSubmitTeamCommit();
                        break;
                    case submitType.kLesson:
                        _ratorSubmit = RatorSubmitLesson();
                        break;
                    case submitType.kChange:
                        _ratorSubmit = RatorSubmitChange();
                        break;
                    case submitType.kGraduate:
                        _ratorSubmit = RatorSubmitGraduate();
                        break;
                    case submitType.kAlbum:
                        _ratorSubmit = RatorSubmitAlbum();
                        break;
                    case submitType.kTutorialEnd:
                        _ratorSubmit = RatorSubmitTutorialEnd();
                        break;
                    case submitType.kSupport:
                        _ratorSubmit = RatorSubmitSupportSetting();
                        break;
                }

                // text is cleared here. Because RatorkTeamNameReg reads text only on its first
                // step, a name set after init and before the first poll is the one sent.
                text = null;
            }
            #endregion

            #region ラインドメソッド

            private IEnumerator<response> RatorkTeamNameReg()
            {
                LoadingCtlManager.connectingDraw(true);
                // The result stays kFaild unless the success callback runs. Errors go to
                // RequestErrorHandleAction and leave it unchanged.
                response ret = response.kFaild;
                var req_ngWordCheck = new global::Common.Network.Request.ngWordCheckRequest(text);
                Action act_ngWordCheck = () =>
                {
                    ret = response.kSuccess;
                };
                NetworkManager.ngWordCheckAccess(
                    req_ngWordCheck, act_ngWordCheck,
                    RequestErrorHandleAction);

                // Yields kWait every frame while any network access is active. This means it also
                // waits for requests other than this one.
                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act_ngWordCheck = null;
                LoadingCtlManager.connectingDraw(false);
                // The final result is yielded once after the network is idle.
                yield return ret;
            }

            /// <summary>
            /// チームの情報を送る
            /// </summary>
            /// <returns>成功か失敗か</returns>
            private IEnumerator<response> RatorSubmitTeamCommit()
            {
                LoadingCtlManager.connectingDraw(true);
                response ret = response.kFaild;

                // 送信できる形式に合わせる
                var dataSender = new Dictionary<string, global::Common.Data.Client.CardUnitRequestData>();
                // Every unit is copied into the request format under the same key, so the whole
                // unit set is sent, not only changed units.
                foreach (var kv in DataManager.unitList)
                {
                    var sendData = new global::Common.Data.Client.CardUnitRequestData();
                    sendData.card_no_1 = kv.Value.card_no_1;
                    sendData.card_no_2 = kv.Value.card_no_2;
                    sendData.card_no_3 = kv.Value.card_no_3;
                    sendData.card_no_4 = kv.Value.card_no_4;
                    sendData.card_no_5 = kv.Value.card_no_5;
                    sendData.card_no_6 = kv.Value.card_no_6;
                    sendData.leader_card_no = kv.Value.leader_card_no;
                    sendData.main_unit_flag = kv.Value.main_unit_flag;
                    sendData.unit_name = kv.Value.unit_name;
                    sendData.unit_no = kv.Value.unit_no;
                    dataSender.Add(kv.Key, sendData);
                }

                Action<CardUnitOrganizationData> act_TeamEditCommit = (success_) =>
                {
                    ret = response.kSuccess;
                };
                var req_TeamEditCommit = new global::Common.Network.Request.cardUnitOrganizationRequest(
                    dataSender,isTeamToutorialEnd);
                NetworkManager.cardUnitOrganizationAccess(
                    req_TeamEditCommit, act_TeamEditCommit,
                    RequestErrorHandleAction);

                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act_TeamEditCommit = null;
                LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }
            /// <summary>
            /// レッスンを送る
            /// </summary>
            private IEnumerator<response> RatorSubmitLesson()
            {
                LoadingCtlManager.connectingDraw(true);
                response ret = response.kFaild;

                var target = new List<ulong>();
                for (int i = 0; i < lesson.targetList.Count; i++)
                {
                    // Each target entry must be non-null, because Value on a null nullable throws
                    // InvalidOperationException.
                    target.Add((ulong)lesson.targetList[i].Value);
                }

                // Runs before the request is built, using the same card and target list.
                DataManager.calcSkillUp(lesson.cardNo, lesson.targetList);

                var req = new global::Common.Network.Request.cardGrowthRequest(
                    (ulong)lesson.cardNo.Value, target,
                    DataManager.memberLesson(lesson.cardNo, lesson.targetList.Count),
                    DataManager.cardInfo(lesson.cardNo).skill_level());
                // On success, the saved data and any returned unit entries are merged into
                // DataManager. The growth type and exp rate are kept on lesson for the caller to
                // read.
                Action<CardGrowthData> act = (success_) =>
                {
                    DataManager.dataUpdate(success_.item_save_info);
                    if (success_.u_card_unit != null)
                    {
                        foreach (var key in success_.u_card_unit.Keys)
                        {
                            // Only the unit keys the server returned are overwritten. Other units
                            // keep their current data.
                            DataManager.basicInfoData.user.u_card_unit[key] = success_.u_card_unit[key];
                        }
                    }
                    lesson.growthType = success_.card_growth_type;
                    lesson.expRate = success_.exp_rate;
                    ret = response.kSuccess;
                };

                NetworkManager.cardGrowthAccess(
                    req, act,
                    RequestErrorHandleAction);

                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act = null;
                LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }

            /// <summary>
            /// 限界突破を送る
            /// </summary>
            private IEnumerator<response> RatorSubmitChange()
            {
                LoadingCtlManager.connectingDraw(true);
                response ret = response.kFaild;

                var req = new global::Common.Network.Request.cardAwakeRequest(
                    change.baseCard, change.materialCard,
                    DataManager.memberChange((long)change.baseCard));

                Action<CardAwakeData> act = (success_) =>
                {
                    // Ownership is checked before dataUpdate, so isNew reflects the cards held
                    // before this response was applied.
                    change.isNew = !DataManager.isHadCard(change.awakeCardId);
                    DataManager.dataUpdate(success_.item_save_info);
                    if (success_.u_card_unit != null)
                    {
                        foreach (var key in success_.u_card_unit.Keys)
                        {
                            DataManager.basicInfoData.user.u_card_unit[key] = success_.u_card_unit[key];
                        }
                    }
                    // The first card in the returned u_card map is taken as the result of the
                    // awakening.
                    var test = Util.GetEnumeratorFirst(success_.item_save_info.u_card.Values.GetEnumerator());
                    change.afterCard = test.card_no;
                    // Every unit holding the base card is updated to use the resulting card
                    // number.
                    DataManager.allUnitMemberChange((long)change.baseCard, change.afterCard.Value);
                    ret = response.kSuccess;
                };

                NetworkManager.cardAwakeAccess(
                    req, act,
                    RequestErrorHandleAction);

                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act = null;
                LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }

            /// <summary>
            /// 売却を送る
            /// </summary>
            private IEnumerator<response> RatorSubmitGraduate()
            {
                LoadingCtlManager.connectingDraw(true);
                response ret = response.kFaild;

                var list = new List<ulong>();
                for (int i = 0; i < graduate.graduateList.Count; i++)
                {
                    // Same conversion as in the lesson request: every entry in graduateList must
                    // be non-null.
                    list.Add((ulong)graduate.graduateList[i].Value);
                }

                // The coin and badge totals come from the graduate holder and are sent unchanged.
                var req = new global::Common.Network.Request.cardBuyRequest(
                    list, graduate.totalCoin, graduate.totalBadge);
                Action<CardSaleData> act = (success_) =>
                {
                    DataManager.dataUpdate(success_.item_save_info);
                    if (success_.u_card_unit != null)
                    {
                        foreach (var key in success_.u_card_unit.Keys)
                        {
                            DataManager.basicInfoData.user.u_card_unit[key] = success_.u_card_unit[key];
                        }
                    }
                    ret = response.kSuccess;
                };

                NetworkManager.cardBuyAccess(
                    req, act,
                    RequestErrorHandleAction);

                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act = null;
                LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }

            /// <summary>
            /// アルバムを送る
            /// </summary>
            private IEnumerator<response> RatorSubmitAlbum()
            {
                LoadingCtlManager.connectingDraw(true);
                response ret = response.kFaild;

                var req = new global::Common.Network.Request.cardAlbumRewardRequest(album.rewardId);

                Action<CardAlbumRewardData> act = (success_) =>
                {
                    // The reward's new mark is cleared, and its entry, keyed by
                    // padUShort2Str(rewardId, 1), is flagged as collected.
                    DataManager.NewAlbumClear(album.rewardId);
                    DataManager.userData.u_card_album_reward[Util.padUShort2Str(album.rewardId, 1)].get_flag = 1;
                    DataManager.dataUpdate(success_.item_save_info);
                    ret = response.kSuccess;
                };

                NetworkManager.cardAlbumRewardAccess(
                    req, act,
                    RequestErrorHandleAction);

                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act = null;
                LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }

            /// <summary>
            /// チュートリアル終了
            /// </summary>
            private IEnumerator<response> RatorSubmitTutorialEnd()
            {
                LoadingCtlManager.connectingDraw(true);
                response ret = response.kFaild;

                var req = new global::Common.Network.Request.tutorialRequest(8);

                Action<TutorialUpdateData> act = (success_) =>
                {
                    // Both the user record's tutorial id and DataManager's own counter go up by
                    // one, keeping the two in step.
                    DataManager.userData.tutorial_id++;
                    DataManager.tutorialId++;
                    DataManager.dataUpdate(success_.item_save_info);
                    // lostFileCheck is set to 1, then requiredInfoUpdate is called after the other
                    // updates.
                    DataManager.requiredInfoData.lostFileCheck = 1;
                    DataManager.requiredInfoUpdate();
                    ret = response.kSuccess;
                };

                NetworkManager.tutorialAccess(
                    req, act,
                    RequestErrorHandleAction);

                while (NetworkManager.isNetworkActive()) 
                { 
                    yield return response.kWait; 
                }

                act = null;
                LoadingCtlManager.connectingDraw(false);
                yield return ret;
            }

            #endregion

        }
        #endregion
    }
}
