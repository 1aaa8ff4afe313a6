/*
 * Drives the member list's pop-up windows and several list and scene variants around them.
 * MemberScrollViewListWindow is a small step machine: a caller sets _step, then openWindow opens
 * the filter (ext), sort or album-sort window and binds each button to an action object.
 * CloseAction is passed to the window manager as the close callback; it moves _next into _step, so
 * the following openWindow call opens the next window or reports the sequence finished. Filter
 * buttons toggle the extract state and their own highlight, and sort buttons store the chosen
 * value in _sort. The tutorial list subclasses record created rows so a tutorial can tap the first
 * one, while MemberAffiliation and MemberAlbum set up the scroll list through iterators and play
 * it out on leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Scroll;
using Common.Data.Server;
using Common.Data.Server.Common;
using CardAlbumRewardListData = Common.Data.Server.CardAlbumRewardListData;

namespace Scenes.Menu.SubMenu.Member {
  // memberメニュー
  public partial class Member : SubMenuCommon {
    private partial class MemberScrollViewList {
      private partial class MemberScrollViewListWindow {
        // 表示タイプ
        public enum openType {
          kExt,                     // 拡張
          kSort,                    // ソート
          kAlbum,                   // アルバム
        }

        // 編成一覧の結果（MemberTeam.viewChangeProcessへ渡す値）
        public enum MemberScrollViewListWindowActionType {
          kTeamFromData = 0,        // カードを選んだ
          kTeamCancell = 1,         // キャンセル
          kTeamDelete = 2,          // 取り外し
        }

        /// <summary>
        /// kElement, kGroup and kRarity are filter toggles routed to ClickActionExt; the rest go
        /// through ClickActionOther, which resets the filters, opens the sort window, applies a
        /// sort or finishes.
        /// </summary>
        private enum ActionTypeExt {
          kDefault,                 // デフォルト
          kElement,                 // 属性
          kGroup,                   // グループ
          kRarity,                  // レアリティ
          kSortOpen,                // ソートオープン
          kSortEnd,                 // ソート終了
          kFin,                     // 終了
        }

        // ステップ区分
        private enum step {
          kNone,                    // なし
          kExt,                     // 拡張
          kSort,                    // ソート
          kAlbum,                   // アルバム
          kFinish,                  // 終了
        }

        // ウィンドウ情報
        private struct windowBodyData {
          public string title;
          public UnityEngine.GameObject pref;

          public windowBodyData(LSE.enStr title_, string file_) {
            title = Common.StringIchuManager.getString(title_);
            pref = Common.ResourceManager.load<UnityEngine.GameObject>("Data/UI/Member/" + file_);
            return;
          }

          public windowBodyData(string file_) {
            title = string.Empty;
            pref = Common.ResourceManager.load<UnityEngine.GameObject>("Data/UI/Member/" + file_);
            return;
          }
        }

        // ウィンドウアクション型
        private class MemberScrollViewListWindowActionClass {
          private MemberScrollViewListWindow _main;

          // 処理可能なアクションタイプ
          public ActionTypeExt typeExt {
            get;
            private set;
          }

          // 値
          public int val {
            get;
            set;
          }

          // 適用先ウィジェットカラー
          public PrideRia.WidgetColorContainerMaster apply {
            get;
            set;
          }

          public MemberScrollViewListWindowActionClass(MemberScrollViewListWindow main_,
                                                       ActionTypeExt type_, int val_) {
            awake(main_, type_, val_);
            return;
          }

          public MemberScrollViewListWindowActionClass(MemberScrollViewListWindow main_, ActionTypeExt type_) {
            awake(main_, type_, 0);
            return;
          }

          /// <summary>
          /// Shared by both constructors; the two-argument form passes 0 as the value.
          /// </summary>
          private void awake(MemberScrollViewListWindow main_, ActionTypeExt type_, int val_) {
            _main = main_;
            typeExt = type_;
            val = val_;
            return;
          }

          public void extAction() {
            _main.ClickActionExt(this);
            return;
          }

          public void otherAction() {
            _main.ClickActionOther(this);
            return;
          }
        }

        /// <summary>
        /// Opens the window for the pending step and wires its buttons, then clears the step so the
        /// next call does not reopen it. It returns true only after a finishing close has run
        /// CloseAction. Steps other than ext, sort and album open nothing.
        /// </summary>
        public bool openWindow() {
          switch (_step) {
          case step.kExt:
            // 拡張ウィンドウ開始
            Common.WindowManager.boxOpenId33(_kWindowKeyExt,
                                             _wbdExtract.title,
                                             _wbdExtract.pref,
                                             Common.WindowManager.scrollType.kScroll03,
                                             _dicShut,
                                             CloseAction);
            {
              // Close and the shut handlers act on _windowKey, so it must name the ext window
              // while that window is open.
              _windowKey = _kWindowKeyExt;
              UnityEngine.GameObject body = Common.WindowManager.bodyObject(_windowKey);
              // Wires element and rarity buttons: it attaches the click handler, fetches the color
              // widget named by ap_, and adds the action to _actionClassList so the clear button
              // can reset its color later.
              Action<string, string, MemberScrollViewListWindowActionClass> act1 = delegate(
                string at_, string ap_, MemberScrollViewListWindowActionClass c_) {
                  UnityEngine.GameObject go = Common.Util.getChild(body, at_);
                  Common.Util.attachClickEventToObject(go, c_.extAction);
                  c_.apply = Common.Util.getChildComp<PrideRia.WidgetColorContainerMaster>(go, ap_);
                  _actionClassList.Add(c_);
                  return;
                };
              // 属性
              for (int i = 1; i <= 3; i++) {
                MemberScrollViewListWindowActionClass c = new MemberScrollViewListWindowActionClass(
                  this, ActionTypeExt.kElement, i);
                act1("Ctrl_Type/Ctrl_Type" + Common.Util.padInt2Str(i, 2),
                     "Type_" + Common.Util.padInt2Str(i, 1),
                     c);
                SetWidgetColor(c.apply, _extract.getExtElement(i));
              }
              // グループ
              for (int i = 1; i <= 9; i++) {
                UnityEngine.GameObject g = Common.Util.getChild(body,
                  "Ctrl_Group/Ctrl_Group" + Common.Util.padInt2Str(i, 2));
                MemberScrollViewListWindowActionClass c = new MemberScrollViewListWindowActionClass(
                  this, ActionTypeExt.kGroup, i);
                Common.Util.attachClickEventToObject(g, c.extAction);
                c.apply = Common.Util.getChildComp<PrideRia.WidgetColorContainerMaster>(g, "Img_UnitLogo01");
                _actionClassList.Add(c);
                SetWidgetColor(c.apply, _extract.getExtGroup(i));
              }
              // レアリティ
              for (int i = 3, e = 8; i <= e; i++) {
                MemberScrollViewListWindowActionClass c = new MemberScrollViewListWindowActionClass(
                  this, ActionTypeExt.kRarity, i);
                act1("Ctrl_Rarity/Ctrl_Rarity" + Common.Util.padInt2Str(i, 2),
                     "Rarity_" + Common.Util.padInt2Str(i, 1),
                     c);
                SetWidgetColor(c.apply, _extract.getExtRarity(i));
              }
              act1 = null;
              // Control buttons are neither added to _actionClassList nor given a color widget;
              // their action objects are held only by the click handler.
              Action<ActionTypeExt, string> act2 = delegate(ActionTypeExt type_, string path_) {
                MemberScrollViewListWindowActionClass c = new MemberScrollViewListWindowActionClass(this, type_);
                Common.Util.attachClickEventToObject(Common.Util.getChild(body, path_), c.otherAction);
                return;
              };
              // デフォルト共通
              act2(ActionTypeExt.kDefault, "Ctrl_ClearBtn");
              // ソート
              string sortPath = "Ctrl_Sort/Ctrl_SortBtn";
              act2(ActionTypeExt.kSortOpen, sortPath);
              // Kept so that the clear button, and a sort chosen from this window, can update the
              // label later.
              _spriteSortBtnText = Common.Util.getChildComp<UISprite>(body, sortPath + "/Txt");
              // 終了
              act2(ActionTypeExt.kFin, "Ctrl_FinishBtn");
              // _sort.sort is used as an index into _sortSpriteName, so the stored sort must lie
              // within that array.
              _spriteSortBtnText.spriteName = _sortSpriteName[_sort.sort];
            }
            break;
          case step.kSort:
            // When it is reached from the ext window, the sort window opens on top of it and uses
            // _dicSortShut; otherwise it uses the finishing _dicShut.
            Common.WindowManager.boxOpenId31(_kWindowKeySort,
                                             _wbdSort.title,
                                             _wbdSort.pref,
                                             Common.WindowManager.scrollType.kScroll03,
                                             _isFromExt ? _dicSortShut : _dicShut,
                                             CloseAction);
            _windowKey = _kWindowKeySort;
            {
              UnityEngine.GameObject bodySort = Common.WindowManager.bodyObject(_windowKey);
              // Twelve sort buttons; each button's number, 1 to 12, becomes the sort value
              // directly.
              for (int i = 1, cMax = 12; i <= cMax; i++) {
                MemberScrollViewListWindowActionClass c = new MemberScrollViewListWindowActionClass(
                  this,
                  ActionTypeExt.kSortEnd,
                  i);
                Common.Util.attachClickEventToObject(
                  Common.Util.getChild(bodySort, "Ctrl_BtnSort/Ctrl_Btn" +
                                       Common.Util.padInt2Str(i, 2)), c.otherAction);
              }
            }
            break;
          case step.kAlbum:
            // The album window reuses the sort window key and kSortEnd, so a choice made here is
            // handled like a sort choice.
            Common.WindowManager.boxOpenId21(_kWindowKeySort,
                                             _wbdAlbum.title,
                                             _wbdAlbum.pref,
                                             Common.WindowManager.scrollType.kScroll03,
                                             _dicShut,
                                             CloseAction);
            _windowKey = _kWindowKeySort;
            {
              UnityEngine.GameObject bodyAlbum = Common.WindowManager.bodyObject(_windowKey);
              // Album sort values start at 0 while button names use i + 1, so the first button
              // sets sort 0.
              for (int i = 0; i < 8; i++) {
                MemberScrollViewListWindowActionClass c = new MemberScrollViewListWindowActionClass(
                  this,
                  ActionTypeExt.kSortEnd,
                  i);
                Common.Util.attachClickEventToObject(
                  Common.Util.getChild(bodyAlbum, "Ctrl_BtnSort/Ctrl_Btn" +
                                       Common.Util.padInt2Str(i + 1, 2)), c.otherAction);
              }
            }
            break;
          default:
            break;
          }

          _step = step.kNone;
          return _sequeEnd;
        }

        /// <summary>
        /// Records where to go after the close and then closes the current window; the step itself
        /// changes only in CloseAction.
        /// </summary>
        private void ClickActionUnification(step step_) {
          _next = step_;
          Close();
          return;
        }

        /// <summary>
        /// Finishes without setting isCommit, unlike SetFinishWindow.
        /// </summary>
        private void ClickActionShut() {
          ClickActionUnification(step.kFinish);
          return;
        }

        /// <summary>
        /// Closes only the sort window stacked on the ext window. Touch is locked against repeat
        /// taps until CloseAction unlocks it, _next stays kNone so no new window opens, and
        /// _windowKey is pointed back at the ext window so later closes target it.
        /// </summary>
        private void ClickActionShutFromExt() {
          if (!Common.NoTouchManager.touchPermit) {
            return;
          }
          Common.NoTouchManager.touchPermit = false;
          _next = step.kNone;
          Close();
          _windowKey = _kWindowKeyExt;
          return;
        }

        private void Close() {
          Common.WindowManager.close(_windowKey);
          return;
        }

        /// <summary>
        /// On a finishing close it marks the sequence ended and drops the filter button actions. In
        /// every case it unlocks touch and promotes _next to _step, which the next openWindow call
        /// acts on.
        /// </summary>
        private void CloseAction() {
          if (_next == step.kFinish) {
            _sequeEnd = true;
            _actionClassList.Clear();
          }

          Common.NoTouchManager.touchPermit = true;
          _step = _next;
          return;
        }

        /// <summary>
        /// Only filter buttons reach this method. Each extract setter returns the button's new
        /// state, and that state becomes its highlight.
        /// </summary>
        private void ClickActionExt(MemberScrollViewListWindowActionClass act_) {
          bool flush = false;
          switch (act_.typeExt) {
          case ActionTypeExt.kElement:
            flush = _extract.setExtElement(act_.val);
            break;

          case ActionTypeExt.kGroup:
            flush = _extract.setExtGroup(act_.val);
            break;

          case ActionTypeExt.kRarity:
            flush = _extract.setExtRarity(act_.val);
            break;
          }

          Common.ResidentCueManager.clickPlay();
          SetWidgetColor(act_.apply, flush);
          return;
        }

        private void ClickActionOther(MemberScrollViewListWindowActionClass act_) {
          switch (act_.typeExt) {
          case ActionTypeExt.kDefault:
            // Clear resets the filters, unhighlights every filter button, and sets sort back to 2
            // without closing the window.
            _extract.reset();
            for (int i = 0, iMax = _actionClassList.Count; i < iMax; i++) {
              SetWidgetColor(_actionClassList[i].apply, false);
            }
            _sort.sort = 2;
            _spriteSortBtnText.spriteName = _sortSpriteName[_sort.sort];
            Common.ResidentCueManager.clickPlay();
            break;
          case ActionTypeExt.kSortOpen:
            // The step is set directly while the ext window stays open, so the next openWindow
            // call opens the sort window on top of it.
            _step = step.kSort;
            break;
          case ActionTypeExt.kSortEnd:
            // Ignores taps while touch is locked, for example during the close started by
            // ClickActionShutFromExt.
            if (!Common.NoTouchManager.touchPermit) {
              return;
            }
            // val is 1 to 12 from the sort window or 0 to 7 from the album window, stored as a
            // byte.
            _sort.sort = (byte)act_.val;
            Common.ResidentCueManager.clickPlay();
            // From the ext window, only the sort window closes and the label updates; otherwise
            // the choice is committed and the sequence finishes.
            if (_isFromExt) {
              _spriteSortBtnText.spriteName = _sortSpriteName[_sort.sort];
              ClickActionShutFromExt();
            } else {
              SetFinishWindow();
            }
            break;
          case ActionTypeExt.kFin:
            Common.ResidentCueManager.clickPlay();
            SetFinishWindow();
            break;
          }

          return;
        }

        /// <summary>
        /// true selects color index 1 and false selects index 0.
        /// </summary>
        private void SetWidgetColor(PrideRia.WidgetColorContainerMaster widget_, bool val_) {
          widget_.ApplyColorIndex = val_ ? 1 : 0;
          return;
        }

        /// <summary>
        /// Marks the result as committed before the finishing close.
        /// </summary>
        private void SetFinishWindow() {
          isCommit = true;
          ClickActionUnification(step.kFinish);
          return;
        }
      }

      private enum ViewProcess {
        kNone,                  // なし
        kRator,                 // イテレータ待ち
        kWindow,                // ウィンドウ処理待ち
        kView,                  // 表示後待ち
        kRatorNext,             // データ更新後、スクロールビュー再読み込み後のコール待ち
        kBreak,                 // 強制終了⇒なにもしない
      }

      // アクションタイプ
      private enum ActionType {
        kExtChange,             // 拡張変更
        kExtWindow,             // 拡張ウィンドウ
        kSortChange,            // ソート変更
        kScrollUp,              // スクロールアップ
        kScrollDown,            // スクロールダウン
      }

      // 拡張タブ
      private struct ExtTabStruct {
        public UnityEngine.GameObject panel;
        public UnityEngine.GameObject all;
        public UnityEngine.GameObject material;
      }

      /// <summary>
      /// Contract shared by the list variants; the tutorial subclasses below override awake, init,
      /// createCallBack and tutorial.
      /// </summary>
      private interface IMemberScrollViewList {
        //--------------------------------------------
        // プロパティ
        //--------------------------------------------

        MemberScrollViewList main {
          get;
          set;
        }

        Dictionary<string, global::Common.Data.Server.Common.HaveCardListData> have {
          get;
          set;
        }

        int sortIndex {
          get;
          set;
        }

        List<global::Common.Data.Server.Common.HaveCardListData> fixSortData {
          get;
        }

        MenuGameObject mgo {
          get;
        }

        MemberScrollViewListExtract extract {
          get;
        }

        MemberScrollViewListWindow.openType openType {
          get;
        }

        int count {
          get;
          set;
        }

        IMember useClass {
          set;
        }

        //--------------------------------------------
        // メソッド
        //--------------------------------------------

        void awake();
        void init();
        void destruct();
        void backAction();
        void initAnimationAfter();
        void afterActive();
        void extraction(int type_);
        void extCommit();
        void toggleOrder();
        void createCallBack(UnityEngine.GameObject obj_, int index_);
        void detailCallBack(long cno_);
        void reDraw();
        IEnumerator<bool> tutorial();
      }

      /// <summary>
      /// Tutorial form of the Change list: it records each created row's instance ID by index so
      /// the tutorial can trigger the first row.
      /// </summary>
      private class MemberScrollViewListTutorialChange : MemberScrollViewListChange {
        /// <summary>
        /// Maps a list index to the instance ID of the object created for it; Add throws on a
        /// repeated index, which is why init clears the map.
        /// </summary>
        private Dictionary<int, int> _dicList;

        public MemberScrollViewListTutorialChange() {
          return;
        }

        public override void awake() {
          base.awake();
          _dicList = new Dictionary<int, int>();
          return;
        }

        public override void init() {
          base.init();
          extraction(1);
          _dicList.Clear();
          return;
        }

        public override void createCallBack(UnityEngine.GameObject obj_, int index_) {
          base.createCallBack(obj_, index_);
          _dicList.Add(index_, obj_.GetInstanceID());
          return;
        }

        /// <summary>
        /// Yields false on each step while the tutorial iterator runs; step 0 selects
        /// menuTutorial11 and any other step selects menuTutorial13. Afterwards it disables touch
        /// and runs the first row's action through its instance ID. If no object was created for
        /// index 0, the lookup throws KeyNotFoundException.
        /// </summary>
        public override IEnumerator<bool> tutorial() {
          IEnumerator rator = null;
          if (_use.value.step == 0) {
            rator = root.menuCommon.tutorial.menuTutorial11(main.TutorialErrorAction, null);
          } else {
            rator = root.menuCommon.tutorial.menuTutorial13(main.TutorialErrorAction, null);
          }
          while (rator.MoveNext()) {
            yield return false;
          }

          root.ToggleTouch(false);
          main._viewActionList[_dicList[0]].action();
          yield break;
        }
      }

      /// <summary>
      /// Tutorial form of the Lesson list; only at step 2 does it apply extraction 1 and run an
      /// extra tutorial step afterwards.
      /// </summary>
      private class MemberScrollViewListTutorialLesson : MemberScrollViewListLesson {
        private Dictionary<int, int> _dicList;

        public MemberScrollViewListTutorialLesson() {
          return;
        }

        public override void awake() {
          base.awake();
          _dicList = new Dictionary<int, int>();
          return;
        }

        public override void init() {
          base.init();
          if (_use.value.step == 2) {
            extraction(1);
          }
          _dicList.Clear();
          return;
        }

        public override void createCallBack(UnityEngine.GameObject obj_, int index_) {
          base.createCallBack(obj_, index_);
          _dicList.Add(index_, obj_.GetInstanceID());
          return;
        }

        public override IEnumerator<bool> tutorial() {
          IEnumerator rator = null;
          if (_use.value.step == 0) {
            rator = root.menuCommon.tutorial.menuTutorial02(main.TutorialErrorAction, null);
          } else {
            rator = root.menuCommon.tutorial.menuTutorial04(main.TutorialErrorAction, null);
          }
          while (rator.MoveNext()) {
            yield return false;
          }

          root.ToggleTouch(false);
          main._viewActionList[_dicList[0]].action();
          if (_use.value.step == 2) {
            // Puts the list back into the iterator-wait state before the extra tutorial step,
            // which ends by running the second entry of _buttonActionList.
            main._process = ViewProcess.kRator;
            root.ToggleTouch(false);
            rator = root.menuCommon.tutorial.menuTutorial05(main.TutorialErrorAction);
            while (rator.MoveNext()) {
              yield return false;
            }
            _buttonActionList[1].action();
          }
          yield break;
        }
      }

      // チュートリアルチームクラス
      private class MemberScrollViewListTutorialTeam : MemberScrollViewListTeam {
        private Dictionary<int, int> _dicList;

        public MemberScrollViewListTutorialTeam() {
          return;
        }

        public override void awake() {
          base.awake();
          _dicList = new Dictionary<int, int>();
          return;
        }

        public override void init() {
          base.init();
          extraction(1);
          _dicList.Clear();
          return;
        }

        public override void createCallBack(UnityEngine.GameObject obj_, int index_) {
          base.createCallBack(obj_, index_);
          _dicList.Add(index_, obj_.GetInstanceID());
          return;
        }

        public override IEnumerator<bool> tutorial() {
          IEnumerator rator = root.menuCommon.tutorial.menuTutorial24(main.TutorialErrorAction, null);
          while (rator.MoveNext()) {
            yield return false;
          }

          root.ToggleTouch(false);
          main._viewActionList[_dicList[0]].action();
          yield break;
        }
      }
    }

    //==============================================================================================================

    // Ａｆｆｉｌｉａｔｉｏｎ種類
    private class MemberAffiliation : MemberSC {
      // アナウンス名称
      public const string kAnnounceKey = "MemberAffiliation";

      private MenuGameObject _mgo;

      public MemberAffiliation() {
        return;
      }

      public override void awake() {
        base.awake();
        return;
      }

      /// <summary>
      /// Setup is deferred to RatorInit through the iterator process.
      /// </summary>
      public override void init() {
        _rator = RatorInit();
        _process = Process.kRator;
        return;
      }

      /// <summary>
      /// Back is forwarded to the scroll list only while the list is showing.
      /// </summary>
      public override void backAction() {
        if (_process == Process.kList) {
          root._scrollViewList.backAction();
        }
        return;
      }

      public override void viewChangeProcess(int type_) {
        base.viewChangeProcess(type_);
        _rator = RatorBackToTop();
        _process = Process.kRator;
        return;
      }

      //--------------------------------------------
      // イテレータ
      //--------------------------------------------

      private IEnumerator<bool> RatorInit() {
        ListActive(false);
        InitScrollViewList();
        yield break;
      }

      //--------------------------------------------
      // アクション処理
      //--------------------------------------------

      private void InitScrollViewList() {
        // The entries are copied into a separate dictionary, so adding or removing keys in the
        // list's copy leaves DataManager.haveCardList unchanged.
        Dictionary<string, global::Common.Data.Server.Common.HaveCardListData> scl =
          new Dictionary<string, global::Common.Data.Server.Common.HaveCardListData>();
        foreach (KeyValuePair<string, global::Common.Data.Server.Common.HaveCardListData> item in Common.DataManager.haveCardList) {
          scl.Add(item.Key, item.Value);
        }
        root._scrollViewList.init(4, this, scl);
        _process = Process.kList;
        return;
      }

      //--------------------------------------------
      // イテレータ
      //--------------------------------------------

      private IEnumerator<bool> RatorBackToTop() {
        // Starts the out animations for the list and the announce panel, yields, waits until every
        // animation has ended, then restores the interface and hides the list.
        ListAnimation("Out");

        root.PlayAnimation(
            root.menuCommon.announcePanel, "Out");
        yield return false;
        while (!root.isAllAnmEnd()) {
          yield return false;
        }

        root.SetInterface(0, true);
        ListActive(false);
        yield break;
      }

    }

    //==============================================================================================================

    // アルバム
    private partial class MemberAlbum : MemberSC {
      // アナウンス名称
      public const string kAnnounceKey = "MemberAlbum";

      public const int kActionWindowOpen = 0;                         // ウィンドウ表示

      private MenuGameObject _mgo;
      private ValueClass _valClass;
      private MemberAlbumWindow _window;

      public MemberAlbum() {
        return;
      }

      // 拡張データ
      public ValueClass value {
        get {
          return _valClass;
        }
        set {
          _valClass = value;
        }
      }

      /// <summary>
      /// Creates the album data and the reward window, links the window back to this scene and the
      /// server, and registers it as _scWindow.
      /// </summary>
      public override void awake() {
        base.awake();
        _valClass = new ValueClass();
        _window = new MemberAlbumWindow();
        _window.main = this;
        _window.server = root._server;
        _scWindow = _window;
        return;
      }

      public override void init() {
        _rator = RatorInit();
        _process = Process.kRator;
        return;
      }

      public override void backAction() {
        if (_process == Process.kList) {
          root._scrollViewList.backAction();
        }
        return;
      }

      public override void viewChangeProcess(int type_) {
        base.viewChangeProcess(type_);
        _rator = RatorBackToTop();
        _process = Process.kRator;
        return;
      }

      // 報酬ウィンドウ初期化
      public void windowInit(System.Action endAction) {
        _window.init();
        _window.endCall = endAction;
        return;
      }

      public override void update() {
        base.update();

        // The scroll list is updated from here only while the window process is active.
        if (_process == Process.kWindow) {
          root._scrollViewList.update();
        }

        return;
      }

      public override void terminate() {
        base.terminate();

        _valClass = null;
        _window = null;

        return;
      }

      public override void newFlgBreak() {
        Common.DataManager.NewCardClear();
        return;
      }

      private IEnumerator<bool> RatorInit() {
        ListActive(false);
        // Album counts are filled in before the list is initialised.
        _valClass.extData = Common.SortManager.GetAlbumCount(Common.DataManager.albumCardList());
        InitScrollViewList();
        yield break;
      }

      private void InitScrollViewList() {
        // No card dictionary is passed for the album list, unlike the affiliation list.
        root._scrollViewList.init(5, this, null);
        _process = Process.kList;
        return;
      }

      private IEnumerator<bool> RatorBackToTop() {
        ListAnimation("Out");

        root.PlayAnimation(
            root.menuCommon.announcePanel, "Out");
        yield return false;
        while (!root.isAllAnmEnd()) {
          yield return false;
        }

        // Clears the new-card flags on leaving, as newFlgBreak does; SetInterface gets false here,
        // where the affiliation scene passes true.
        Common.DataManager.NewCardClear();
        root.SetInterface(0, false);
        ListActive(false);
        yield break;
      }

      // アルバム情報拡張クラス
      public class ValueClass {
        public ValueClass() {
          return;
        }

        // 拡張データ
        public Common.SortManager.SortAlbumCount extData {
          get;
          set;
        }

        ~ValueClass() {
          extData = null;
        }
      }

      // ウィンドウ処理
      private partial class MemberAlbumWindow : MemberWindowSC {
        private const string _kWindowKey = "MemberGraduate";
        private const string _kWindowKeyWarning = "MemberGraduateWarning";
        private step _step;
        private step _next;
        private windowBodyData _wbdAlbumMain;
        private windowBodyData _wbdTmp;
        /// <summary>
        /// Key 1 maps to ClickActionShut.
        /// </summary>
        private Dictionary<int, System.Action> _dicShut;

        private Dictionary<int, List<CardAlbumRewardListData>> _categoryReawrdList;                  // アルバム報酬一覧
        private Dictionary<int, MemberAlbumWindowRewardClass> _rewardList;                           // 報酬一覧生成リスト
        private List<MemberAlbumWindowRewardClass> _rewardFixList;                                   // 報酬一覧整列リスト
        private List<UserCardAlbumRewardData> _userRewardList;                                       // 報酬一覧報酬受け取り状態リスト
        private MemberAlbumWindowActionClass _actionClass;                                           // ウィンドウアクションクラス
        /// <summary>
        /// Category ids 1 to 7 are the keys of _rewardList; the list limit equals the last id.
        /// </summary>
        private const int _kAlbumRewardTypeGetNum = 1;                                               // 報酬（入手数）
        private const int _kAlbumRewardTypeLvMax = 2;                                                // 報酬（LV一定以上のカード入手数）
        private const int _kAlbumRewardTypeIntimacy = 3;                                             // 報酬（親愛度一定以上のカード入手数）
        private const int _kAlbumRewardTypeWild = 4;                                                 // 報酬（種類別入手数：野生）
        private const int _kAlbumRewardTypePop = 5;                                                  // 報酬（種類別入手数：人気）
        private const int _kAlbumRewardTypeCool = 6;                                                 // 報酬（種類別入手数：清楚）
        private const int _kAlbumRewardTypeChange = 7;                                               // 報酬（限凸数）
        private const int _kAlbumRewardTypeLimit = 7;                                                // リスト最大数
        private ScrollViewCustomRebuilding _rebuilding;                                              // スクロールビューカスタム再読み込み
        private Scenes.Menu.CommonMenu.EventGetRewardWindow _rewardWindow;

        /// <summary>
        /// Builds one reward row definition per category, each with its label string and icon name;
        /// the other lists and dictionaries start empty.
        /// </summary>
        public MemberAlbumWindow() {
          _wbdAlbumMain = new windowBodyData(LSE.enStr.Member_Member_AlbumReward_WindowTitle,
              "Member_LinkWinX_03");
          _dicShut = new Dictionary<int, System.Action>();
          _dicShut.Add(1, ClickActionShut);
          _categoryReawrdList = new Dictionary<int, List<CardAlbumRewardListData>>();
          _rewardList = new Dictionary<int, MemberAlbumWindowRewardClass>();
          _userRewardList = new List<UserCardAlbumRewardData>();
          _rewardFixList = new List<MemberAlbumWindowRewardClass>();
          _rewardList.Add(_kAlbumRewardTypeGetNum, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypeGetNum, LSE.enStr.Member_Member_AlbumSubject_GetIchu,
            "CardIcon_Reward_1"));
          _rewardList.Add(_kAlbumRewardTypeLvMax, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypeLvMax, LSE.enStr.Member_Member_AlbumSubject_LvMAXIchu,
            "CardIcon_Reward_2"));
          _rewardList.Add(_kAlbumRewardTypeIntimacy, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypeIntimacy, LSE.enStr.Member_Member_AlbumSubject_FavoMAXIchu,
            "CardIcon_Reward_3"));
          _rewardList.Add(_kAlbumRewardTypeWild, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypeWild, LSE.enStr.Member_Member_AlbumSubject_GetWildIchu,
            "CardIcon_Type_1"));
          _rewardList.Add(_kAlbumRewardTypePop, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypePop, LSE.enStr.Member_Member_AlbumSubject_GetPopIchu,
            "CardIcon_Type_2"));
          _rewardList.Add(_kAlbumRewardTypeCool, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypeCool, LSE.enStr.Member_Member_AlbumSubject_GetCoolIchu,
            "CardIcon_Type_3"));
          _rewardList.Add(_kAlbumRewardTypeChange, new MemberAlbumWindowRewardClass(
            _kAlbumRewardTypeChange, LSE.enStr.Member_Member_AlbumSubject_ChangeIchu,
            "CardIcon_Reward_4"));
          return;
        }

        public Member.MemberAlbum main {
          get;
          set;
        }

        // 終了アクションコール
        public System.Action endCall {
          get;
          set;
        }
      }
    }
  }
}
