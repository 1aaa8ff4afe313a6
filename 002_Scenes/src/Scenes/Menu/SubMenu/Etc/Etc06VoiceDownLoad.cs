/*
 * Drives the voice download submenu in two views. The first is a horizontal list of playable
 * characters. The second, for a chosen character, is a vertical list of owned cards with love
 * voices plus HOME and INGAME rows, each row with a download or delete button. etcSubAwake finds
 * the panels and templates, and etcSubStart fetches the card info panel. etcSubInit fills the
 * character list, wires the sort, order and bulk buttons, builds the per-character voice file
 * table, then slides the panels in. Tapping a character runs SetupChrView through InitAnim,
 * setting _chrDLlist, _viewList and _chrId_All. The sort window, order toggle and row buttons then
 * change _nowSort, _reverse or _viewList and rebuild rows through UpdateChrView. Steps that
 * rebuild views or open dialogs turn on NoTouchManager first and turn it off when their coroutine
 * or dialog callback ends.
 */
using Common.Data.Server;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Etc
{
    /// <summary>
    /// ボイスダウンロードメニュー
    /// </summary>
    public sealed class Etc06VoiceDownLoad : EtcBase
    {
        /// <summary>
        /// ボイスダウンロード用定数 
        /// </summary>
        private enum Sort
        {
            /// <summary>
            /// Each value is both the sort mode stored in _nowSort and the string id that SortSet
            /// and SetupChrView pass to StringIchuManager.getString for the sort label, so changing
            /// a value changes the label text. kAll shows every card. kNoDownload keeps cards whose
            /// OptionalIdVoice is false and hides a HOME or INGAME row whose voice exists.
            /// kDownloaded keeps the opposite set.
            /// </summary>
            kAll = 11020,
            kNoDownload = 11021,
            kDownloaded = 11022,
        }

        // ビットフィールド
        private const byte _kHomeButtonBit = 0x01;
        /// <summary>
        /// Flags for the byte that OnClickAct_HomeLive builds and downloadOrDeleteExecution tests.
        /// The home flag selects the HOME voice, and the live flag selects the INGAME voice.
        /// </summary>
        private const byte _kLiveButtonBit = 0x02;
        private const byte _kLoveButtonBit = 0x04;

        /// <summary>
        /// Slide-animated wrappers. _voiceDL holds the character list, _chrVoiceDL the
        /// per-character rows, and _voiceDLMenu the right-hand menu with the sort, order and bulk
        /// buttons. parent.play and parent.PlayAnimation drive their In and Out clips.
        /// </summary>
        MenuGameObject _voiceDL { get; set; }
        MenuGameObject _chrVoiceDL { get; set; }
        MenuGameObject _voiceDLMenu { get; set; }
        /// <summary>
        /// Set only when the back button is pressed from the character list. etcSubMain keeps
        /// looping until this is true or the parent leaves its main loop.
        /// </summary>
        bool _sceneMove { get; set; }

        // キャラパネル
        GameObject _voiceChrPanelObj { get; set; }
        /// <summary>
        /// Placeholder shown instead of the character scroll view and its bar when _voiceDLlist is
        /// empty.
        /// </summary>
        GameObject _voiceNoChara { get; set; }
        GameObject _voiceParent { get; set; }
        /// <summary>
        /// Horizontal scroll view over _voiceParent. SetupVoiceView sets its max to the character
        /// count after creating the cells and before calling init.
        /// </summary>
        global::Common.Scroll.ScrollViewCustomOmitHorizontal _voiceScrollView { get; set; }
        /// <summary>
        /// キャラボイスを生成するオブジェクト.
        /// </summary>
        GameObject _chrVoiceObj { get; set; }
        /// <summary>
        /// キャラボイスを生成するオブジェクトの親.
        /// </summary>
        GameObject _chrVoiceParent { get; set; }
        /// <summary>
        /// Vertical scroll view whose create callback in UpdateChrView fills one row per index. Its
        /// max is the number of visible cards plus the HOME and INGAME rows that the current sort
        /// keeps.
        /// </summary>
        global::Common.Scroll.ScrollViewCustomOmitVertical _chrVoiceScrollView { get; set; }

     

        /// <summary>
        /// Right-menu bulk buttons. Both start allVoiceDownloadEntry, which acts on all characters
        /// while _chrId_All is 0 and on the chosen character otherwise.
        /// </summary>
        MenuButtonClickAction _deleteBtn { get; set; }
        MenuButtonClickAction _DownloadBtn { get; set; }

        /// <summary>
        /// ソート押し続けオブジェクト.
        /// </summary>
        GameObject _sortBtn { get; set; }
        /// <summary>
        /// ソート押し続けオブジェクト.
        /// </summary>
        GameObject _sortToggle { get; set; }
        /// <summary>
        /// 現在のソート状態.
        /// </summary>
        uint _nowSort { get; set; }
        /// <summary>
        /// 現在選択しているキャラ．(全て対象のとき：0)
        /// </summary>
        ushort _chrId_All { get; set; }
        /// <summary>
        /// ボイスリスト逆順
        /// </summary>
        bool _reverse { get; set; }

        /// <summary>
        /// キャラ配下のボイスリスト.
        /// </summary>
        Dictionary<ushort, List<string>> _loveVoiceFiles { get; set; }

        /// <summary>
        /// Card info panel fetched in etcSubStart. OnClickAct calls its OptionalVoiceDelete and
        /// VoiceGaugeDownload for single cards. etcSubDestroy sets it to null.
        /// </summary>
        MenuCmnCardInfo _cardInfo { get; set; }
        /// <summary>
        /// True while the per-character view is shown or being entered. InitAnim sets it at the
        /// start of every transition, SetupVoiceView clears it at its end, and backButtonAcitonFunc
        /// branches on it.
        /// </summary>
        bool _chrScene { get; set; }

        /// <summary>
        /// Inactive templates for the HOME and INGAME rows. UpdateChrView clones them and keeps the
        /// latest clones in the two panel fields below.
        /// </summary>
        GameObject _chrVoiceAllHome { get; set; }
        GameObject _chrVoiceAllIngame { get; set; }

        /// <summary>
        /// 表示項目(Home消去用)
        /// </summary>
        GameObject _chrVoiceAllHomePanel { get; set; }
        /// <summary>
        /// 表示項目(Ingame消去用)
        /// </summary>
        GameObject _chrVoiceAllIngamePanel { get; set; }
        /// <summary>
        /// Character name from setChrName, set by SetupChrView once the rows are built.
        /// </summary>
        string _chrName { get; set; }

        /// <summary>
        /// _voiceDLlist holds playable character ids in sort_no order. _chrDLlist holds the chosen
        /// character's owned love-voice cards ordered by card_id_1, and _viewList is the filtered,
        /// possibly reversed subset on screen. After SetupChrView both card fields refer to the
        /// same list, so an in-place Reverse of _viewList also reorders _chrDLlist until a sort
        /// option assigns a new list.
        /// </summary>
        List<ushort> _voiceDLlist { get; set; }
        List<LoveStoryChapterListData> _chrDLlist { get; set; }
        List<LoveStoryChapterListData> _viewList { get; set; }


        public Etc06VoiceDownLoad()
            : base()
        {
        }

        /// <summary>
        /// サブシーン生成時呼び出し処理です。
        /// </summary>
        public override void etcSubAwake()
        {
            // Every lookup here must match the scene hierarchy. GameObject.Find and FindChild
            // return null for a missing name, and the chained .gameObject or component calls then
            // throw a NullReferenceException.
            GameObject _voiceDLObj = GameObject.Find("Etc/" + MenuCmnConst.kAnchorLeftTop + "/Etc_VoiceDL");
            // The left-side panels use the Slide01 clip pair and the right-side menu uses Slide02.
            _voiceDL = new MenuGameObject(
                _voiceDLObj,
                new List<string> { "Cmn_Slide01_In", "Cmn_Slide01_Out" }
            );

            GameObject _chrVoiceDLObj = GameObject.Find("Etc/" + MenuCmnConst.kAnchorLeftTop + "/Etc_ChrVoiceDL");
            _chrVoiceDL = new MenuGameObject(
                _chrVoiceDLObj,
                new List<string> { "Cmn_Slide01_In", "Cmn_Slide01_Out" }
            );

            GameObject _voiceDLMenuObj = GameObject.Find("Etc/" + MenuCmnConst.kAnchorRightTop + "/Etc_VoiceDLMenu");
            _voiceDLMenu = new MenuGameObject(
                _voiceDLMenuObj,
                new List<string> { "Cmn_Slide02_In", "Cmn_Slide02_Out" }
            );

            // The sort button and order toggle are hidden by SetupVoiceView and shown by
            // SetupChrView, so they can only be pressed in the per-character view, where
            // _chrId_All names a character.
            _sortBtn = _voiceDLMenu.gameObj.transform.FindChild("Ctrl_BtnSort").gameObject;
            _sortToggle = _voiceDLMenu.gameObj.transform.FindChild("Ctrl_PanelSort").gameObject;
            _deleteBtn = Util.getComponentToObject<MenuButtonClickAction>(_voiceDLMenu.gameObj.transform.FindChild("Ctrl_BtnDelete").gameObject);
            _DownloadBtn = Util.getComponentToObject<MenuButtonClickAction>(_voiceDLMenu.gameObj.transform.FindChild("Ctrl_BtnDl").gameObject);

            GameObject voiceScroll = _voiceDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject;
            _voiceParent = voiceScroll.transform.FindChild("ScrollView" + "/Ctrl_Link").gameObject;
            _voiceScrollView = Util.getComponentToObject<global::Common.Scroll.ScrollViewCustomOmitHorizontal>(voiceScroll);
            Util.getComponentToObject<BoxCollider>(voiceScroll);

            // Template for one character cell. It stays inactive, and SetupVoiceView clones it
            // with NGUITools.AddChild and activates each clone after filling it.
            _voiceChrPanelObj = _voiceDL.gameObj.transform.FindChild("Parts" + "/Link_Obj01").gameObject;
            _voiceChrPanelObj.SetActive(false);
            Util.getComponentToObject<MenuButtonClickEventDelegate>(_voiceChrPanelObj);

            // Shown by SetupVoiceView only when there are no characters.
            _voiceNoChara = _voiceDL.gameObj.transform.FindChild("Parts/Link_Obj02").gameObject;
            _voiceNoChara.SetActive(false);

            // Fixed NGUI grid spacing of 280 by 160 for the character cells. The grid is enabled
            // so it positions the cells SetupVoiceView adds.
            _voiceParent.GetComponent<UIGrid>().cellWidth = 280.0f;
            _voiceParent.GetComponent<UIGrid>().cellHeight = 160.0f;
            _voiceParent.GetComponent<UIGrid>().enabled = true;

            Dictionary<byte, GameObject> _dic = new Dictionary<byte, GameObject>
            {
                {
                    global::Common.Scroll.ScrollViewCustomOmitHorizontal.kDefaultPartsKey, _voiceChrPanelObj
                }
            };
            // Registers the cell template under the horizontal scroll view's default parts key.
            _voiceScrollView.parts = _dic;

            /*-------------------------------------------*/

            GameObject chrVoiceScroll = _chrVoiceDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject;
            _chrVoiceParent = chrVoiceScroll.transform.FindChild("ScrollView" + "/Ctrl_Link").gameObject;
            _chrVoiceScrollView = Util.getComponentToObject<global::Common.Scroll.ScrollViewCustomOmitVertical>(chrVoiceScroll);
            // Unlike the horizontal view, the vertical view is also given the link object it fills
            // and its clipping panel.
            _chrVoiceScrollView.ctrlPath = chrVoiceScroll.transform.FindChild("ScrollView" + "/Ctrl_Link").gameObject;
            _chrVoiceScrollView.panelPath = chrVoiceScroll.transform.FindChild("ScrollView").gameObject;
            Util.getComponentToObject<BoxCollider>(chrVoiceScroll);

            // Row template for one card. Its Ctrl_BtnDL and Ctrl_BtnDelete children carry the
            // MenuButtonClickEventDelegate whose onClick list UpdateChrView clears and refills for
            // each row.
            _chrVoiceObj = _chrVoiceDL.gameObj.transform.FindChild("Parts" + "/Obj_01").gameObject;
            _chrVoiceObj.SetActive(false);
            GameObject dlBtnObj = _chrVoiceObj.transform.FindChild("Ctrl_BtnDL").gameObject;
            MenuButtonClickEventDelegate dlDeg = Util.getComponentToObject<MenuButtonClickEventDelegate>(dlBtnObj);
            GameObject deleteBtnObj = _chrVoiceObj.transform.FindChild("Ctrl_BtnDelete").gameObject;
            MenuButtonClickEventDelegate deleteDeg = Util.getComponentToObject<MenuButtonClickEventDelegate>(deleteBtnObj);

            // HOME全て / INGAME全て 再生成
            _chrVoiceAllHome = _chrVoiceDL.gameObj.transform.FindChild("Parts" + "/Obj_02").gameObject;
            // The HOME and INGAME templates stay inactive, so only the clones that UpdateChrView
            // makes ever show.
            _chrVoiceAllHome.SetActive(false);
            GameObject dlAllhBtnObj = _chrVoiceAllHome.transform.FindChild("Ctrl_BtnDL").gameObject;
            MenuButtonClickEventDelegate dlAllhDeg = Util.getComponentToObject<MenuButtonClickEventDelegate>(dlAllhBtnObj);
            GameObject deleteAllhBtnObj = _chrVoiceAllHome.transform.FindChild("Ctrl_BtnDelete").gameObject;
            MenuButtonClickEventDelegate deleteAllhDeg = Util.getComponentToObject<MenuButtonClickEventDelegate>(deleteAllhBtnObj);

            _chrVoiceAllIngame = _chrVoiceDL.gameObj.transform.FindChild("Parts" + "/Obj_03").gameObject;
            _chrVoiceAllIngame.SetActive(false);
            GameObject dlAllnBtnObj = _chrVoiceAllIngame.transform.FindChild("Ctrl_BtnDL").gameObject;
            MenuButtonClickEventDelegate dlAllnDeg = Util.getComponentToObject<MenuButtonClickEventDelegate>(dlAllnBtnObj);
            GameObject deleteAllnBtnObj = _chrVoiceAllIngame.transform.FindChild("Ctrl_BtnDelete").gameObject;
            MenuButtonClickEventDelegate deleteAllnDeg = Util.getComponentToObject<MenuButtonClickEventDelegate>(deleteAllnBtnObj);
            _dic = new Dictionary<byte, GameObject>
            {
                {
                    global::Common.Scroll.ScrollViewCustomOmitVertical.kDefaultPartsKey, _chrVoiceObj
                }
            };
           
            // Only the card row template is registered. UpdateChrView adds the HOME and INGAME
            // rows itself under the parent of a created row instead of going through this table.
            _chrVoiceScrollView.parts = _dic;

            /*-------------------------------------------*/

            // データリスト 初期化
            _voiceDLlist = new List<ushort>();
            // These lists are reused across visits. etcSubInit calls Clear on _voiceDLlist instead
            // of creating it, so it depends on this method having run, and it throws after
            // etcSubDestroy has set the list to null unless this method runs again.
            _chrDLlist = new List<LoveStoryChapterListData>();
            _viewList = new List<LoveStoryChapterListData>();

        }

        /// <summary>
        /// サブシーン開始時呼び出し処理です。
        /// </summary>
        public override void etcSubStart()
        {
            // サブシーン名を登録します。
            etcSceneName = Etc.kVoiceDownLoad;
            // Must be set before any per-card download or delete in OnClickAct.
            _cardInfo = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo").GetComponent<MenuCmnCardInfo>();

            PrideRia.Sys.Log("Option:Start");

            return;
        }

        public override void etcSubDestroy()
        {
            // Each list is cleared and dropped only when present, so calling this twice, or before
            // etcSubAwake, does not throw.
            if (_voiceDLlist != null)
            {
                _voiceDLlist.Clear();
                _voiceDLlist = null;
            }
            if (_chrDLlist != null)
            {
                _chrDLlist.Clear();
                _chrDLlist = null;
            }
            if (_viewList != null)
            {
                _viewList.Clear();
                _viewList = null;
            }
            _cardInfo = null;
        }

        /// <summary>
        /// 直前のサブシーンから引数を渡して開始時呼び出し処理です。
        /// </summary>
        /// <returns>refuseNext:   true  次のサブシーンへは行かない.</returns>
		/// <returns>arg        :    引数なし.</returns>
        public override IEnumerator etcSubInit()
        {
            // ロード前にロード中描画.
            LoadingCtlManager.nowLoadingLightDraw(true);
            

            PrideRia.Sys.Log("Option:Init");

            // A revisit starts in the character list with unreversed order, and etcSubMain starts
            // waiting again.
            _sceneMove = false;
            _reverse = false;

            // Stops any one-line info still running before this scene registers its own entry
            // below.
            parent.menuCommon.oneLineInfoStop();


            // GameObject有効化
            if (!_voiceDL.gameObj.activeInHierarchy) _voiceDL.gameObj.SetActive(true);
            if (!_chrVoiceDL.gameObj.activeInHierarchy) _chrVoiceDL.gameObj.SetActive(true);

            // データリセット.
            _voiceDLlist.Clear();
            // Keeps characters whose material and mob flags are both 0, ordered by sort_no. Each
            // entry is looked up again in m_chara by the padded id. setChrVoiceDic runs the same
            // query, so the character list and _loveVoiceFiles cover the same characters in the
            // same order.
            var query = from re in DataManager.lowFrequencyData.m_chara.Values
                        where (DataManager.lowFrequencyData.m_chara[Util.padUShort2Str(re.chara_id, 1)].material_chara_flag == 0)
                        where (DataManager.lowFrequencyData.m_chara[Util.padUShort2Str(re.chara_id, 1)].mob_chara_flag == 0)
                        orderby DataManager.lowFrequencyData.m_chara[Util.padUShort2Str(re.chara_id, 1)].sort_no
                        select re.chara_id;
            foreach (var id in query)
            {
                _voiceDLlist.Add(id);
            }
			

            // キャラビュー初期化.
            IEnumerator rator = SetupVoiceView();
            while (rator.MoveNext()) yield return null;

            // The MoveNext loop above stepped SetupVoiceView one frame at a time inside this
            // coroutine, so the list is complete here. SetupVoiceView turned off the no-touch lock
            // at its end, so the lock is turned on again to block input until the entrance
            // animations finish at the end of this method.
            NoTouchManager.noTouchEnable(true);	//二重押し防止


            // ワンライン情報表示.
            parent.menuCommon.oneLineInfoEntry(new Dictionary<string, string>
			{
				{"VoiceDL", StringIchuManager.getString(30005) }
			});


            // Opens a window with three filter buttons. Each filter assigns _viewList a new list
            // taken from _chrDLlist in ascending card_id_1 order, clears _reverse, starts
            // UpdateChrView and then calls SortSet. UpdateChrView yields one frame before it reads
            // _nowSort to count the HOME and INGAME rows, so the SortSet that runs just after
            // StartCoroutine in the same handler is already in effect when the rows are counted.
            Util.getComponentToObject<MenuButtonClickAction>(_sortBtn).clickAction(
                delegate()
                {
                    // Turned off by the window's close callback below.
                    NoTouchManager.noTouchEnable(true);
                    string windowName = "Etc_Sort";
                    string titleName = PrideRia.StringManager.GetInstance().getString(12517);
                    // The window prefab is loaded from Resources each time the sort button is
                    // pressed.
                    GameObject windowPrefab = Resources.Load("Data/UI/Etc/Etc_LinkWinM4") as GameObject;
                    int windowFlag = (int)WindowManager.scrollType.kScroll02;

                    // 閉じるボタン.
                    Dictionary<int, Action> actionList1 = new Dictionary<int, Action>
                    {
                        {1,delegate(){ WindowManager.close(windowName);}},
                    };
                    
                    // メイン処理.
                    WindowManager.boxOpenId11(windowName, titleName, windowPrefab, (WindowManager.scrollType)windowFlag, actionList1,
                        delegate ()
                    {
                     
                        PrideRia.Sys.Log("終了処理");
                        NoTouchManager.noTouchEnable(false);

                    });

                    // All three buttons are fetched here. Btn02 and Btn03 get a click action only
                    // in the branches below where they are not greyed out.
                    MenuButtonClickAction nameSort = Util.getComponentToObject<MenuButtonClickAction>(WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn01").gameObject);
                    MenuButtonClickAction nameSort2 = Util.getComponentToObject<MenuButtonClickAction>(WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject);
                    MenuButtonClickAction nameSort3 = Util.getComponentToObject<MenuButtonClickAction>(WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject);

                    nameSort.clickAction(delegate()
                    {
                        NoTouchManager.noTouchEnable(true);
                        ResidentCueManager.clickPlay();
                        _reverse = false;

                        // A new list, so _viewList no longer shares storage with _chrDLlist and a
                        // later reverse leaves _chrDLlist alone.
                        _viewList = (from d in _chrDLlist
                                    orderby d.card_id_1 ascending
                         select d).ToList();

                        StartCoroutine(UpdateChrView(_viewList));

                        SortSet(Sort.kAll, true);

                        WindowManager.close(windowName);
                    });


                    // 全てダウンロード済みかつHOME・INGAME設定済み時
                    if (_chrDLlist.Any(music => !DataManager.OptionalIdVoice(music.card_id_1)) == false &&
                            VoiceCtlManager.isHomeVoiceExists(_chrId_All) == true && VoiceCtlManager.isIngameVoiceExists(_chrId_All) == true)
                    {
                        // グレーアウト.
                        WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                        WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        nameSort2.clickAction(delegate()
                        {
                            NoTouchManager.noTouchEnable(true);
                            ResidentCueManager.clickPlay();
                            _reverse = false;

                            // Keeps cards whose optional voice is absent. UpdateChrView separately
                            // hides the HOME and INGAME rows whose voice exists under this sort.
                            _viewList = (from d in _chrDLlist
                                         where (!DataManager.OptionalIdVoice(d.card_id_1))
                                         orderby d.card_id_1 ascending
                                         select d).ToList();

                            StartCoroutine(UpdateChrView(_viewList));

                            SortSet(Sort.kNoDownload, true);

                            

                            WindowManager.close(windowName);
                        });
                    }

                    // ダウンロード済みなしかつHOME・INGAME未設定時
                    if (_chrDLlist.Any(music => DataManager.OptionalIdVoice(music.card_id_1)) == false &&
                            VoiceCtlManager.isHomeVoiceExists(_chrId_All) == false && VoiceCtlManager.isIngameVoiceExists(_chrId_All) == false)
                    {
                        // グレーアウト.
                        WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                        WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        nameSort3.clickAction(delegate()
                        {
                            NoTouchManager.noTouchEnable(true);
                            ResidentCueManager.clickPlay();
                            _reverse = false;

                            // Keeps only cards whose optional voice is present.
                            _viewList = (from d in _chrDLlist
                                         where (DataManager.OptionalIdVoice(d.card_id_1))
                                         orderby d.card_id_1 ascending
                                         select d).ToList();

                            StartCoroutine(UpdateChrView(_viewList));

                            SortSet(Sort.kDownloaded, true);


                            WindowManager.close(windowName);
                        });
                    }

                    return;

                }
            );

            // 昇降順ボタン押しっぱなしの振る舞い
            Util.getComponentToObject<MenuButtonClickAction>(_sortToggle.transform.FindChild("Ctrl_BtnSort/Btn_Sort").gameObject).clickAction(
                delegate ()
                {
                    // The order toggle does not sort. It swaps the sprite between Etc_BtnSort_0
                    // and Etc_BtnSort_1, reverses _viewList in place, and flips _reverse, which
                    // makes UpdateChrView put the HOME and INGAME rows at the bottom instead of
                    // the top. Pressing it twice restores the list, the sprite and the flag.
                    // Etc_BtnSort_1 goes with the unreversed order that SetupChrView and
                    // SortSet(..., true) set.
                    NoTouchManager.noTouchEnable(true);
                    ResidentCueManager.clickPlay();
                    _sortToggle.transform.FindChild("Ctrl_BtnSort/Btn_Sort").transform.GetComponent<UISprite>().spriteName =
                    (_sortToggle.transform.FindChild("Ctrl_BtnSort/Btn_Sort").transform.GetComponent<UISprite>().spriteName == "Etc_BtnSort_0") ? "Etc_BtnSort_1" : "Etc_BtnSort_0";
                    _viewList.Reverse();
                    if(_reverse) _reverse = false;
                    else _reverse = true;

                    StartCoroutine(UpdateChrView(_viewList, true));

                });

            // キャラ全てボタン押しっぱなしの振る舞い
            _deleteBtn.clickAction(delegate ()
            {
                // Delete (true) and download (false) share one entry point. allVoiceDownloadEntry
                // picks bulk or per-character dialogs from _chrId_All.
                StartCoroutine(allVoiceDownloadEntry(true));
            });
            _DownloadBtn.clickAction(delegate ()
            {
                StartCoroutine(allVoiceDownloadEntry(false));
            });

            // setChrVoiceDic runs to its end before the loading indicator is hidden, so
            // _loveVoiceFiles exists before the panels slide in. The bulk buttons are already
            // wired at this point, but the no-touch lock set earlier stays on until the end of
            // this method.
            yield return StartCoroutine(setChrVoiceDic());
            LoadingCtlManager.nowLoadingLightDraw(false);
            yield return null;
            // The list panel, the menu and the announce panel start their In clips one frame
            // apart. The loop below waits for every animation to end before the one-line info
            // plays and input is released.
            parent.play(_voiceDL, "In");
            yield return null;
            parent.play(_voiceDLMenu, "In");
            yield return null;

            parent.play(parent.menuCommon.announcePanel, "In");
            yield return null;


            while (!parent.isAllAnmEnd()) yield return null;

            yield return null;

            parent.menuCommon.oneLineInfoPlay("VoiceDL", delegate () { });


            NoTouchManager.noTouchEnable(false);

        }

        /// <summary>
        /// サブシーンメイン処理です.
        /// </summary>
        public override IEnumerator etcSubMain()
        {
            while (this._sceneMove != true && parent.status == SubMenuBase.kStatus._kMainLoop) yield return null;
        }

        /// <summary>
        /// 次のサブシーンに向かう前呼び出し処理です.<para />
        /// 条件によって、最初のサブメインに戻ります.
		/// </summary>
		/// <returns>nextSceneName: 次のサブシーン名.</returns>
		/// <returns>args        : 次のサブシーンに渡す引数を、渡したいだけ並べます.<para />
        /// コントローラ側で判別してサブシーン内でそのまま渡して良いのかを判断して使用して、<para />
        /// サブシーンでは引数部分をnull許可にしてください.<para />
        /// 使用しない場合は、引数なし.</returns>
        public override IEnumerator etcSubTerminate()
        {
            parent.menuCommon.oneLineInfoStop();

            // All four panels start their Out clips in the same frame.
            parent.PlayAnimation(_chrVoiceDL, "Out", new string[] { "Out", "Off" });
            parent.PlayAnimation(_voiceDL, "Out", new string[] { "Out", "Off" });
            parent.PlayAnimation(_voiceDLMenu, "Out", new string[] { "Out", "Off" });
            parent.PlayAnimation(parent.menuCommon.announcePanel, "Out", new string[] { "Out", "Off" });
            yield return null;

            // When the menu's isClickAction is true, the wait for the Out animations is skipped
            // and cleanup runs at once.
            if (parent.menuCommon.isClickAction != true)
            {
                yield return null;
                while (!parent.isAllAnmEnd()) yield return null;
            }

            // Returns to "no character selected", so allVoiceDownloadEntry on a later visit acts
            // on all characters.
            _chrId_All = 0;

            try
            {
                if (this._loveVoiceFiles != null)
                {
                    // Looping over a copy of the keys lets the loop assign null to entries without
                    // enumerating the dictionary it is changing.
                    List<ushort> keyList = new List<ushort>(_loveVoiceFiles.Keys);
                    foreach (ushort key in keyList)
                    {
                        if (this._loveVoiceFiles[key] != null)
                        {
                            this._loveVoiceFiles[key].Clear();
                            this._loveVoiceFiles[key] = null;
                        }
                    }

                    this._loveVoiceFiles.Clear();
                    this._loveVoiceFiles = null;
                }
            }
            catch (System.SystemException)
            {
                // If the cleanup throws a SystemException, the field is still set to null, and the
                // next etcSubInit rebuilds it through setChrVoiceDic.
                this._loveVoiceFiles = null;
            }
        }




        /// <summary>
        /// NOTE:サブシーン以下でBackButtonが押された場合のアクション.
        /// </summary>
        public override void backButtonAcitonFunc()
        {
            // In the character view this lock is turned off when SetupVoiceView finishes inside
            // InitAnim.
            NoTouchManager.noTouchEnable(true);

            // キャラボイスシーン中
            if(_chrScene)
            {
                // Leaves the character view. InitAnim slides _chrVoiceDL out and _voiceDL in
                // around a rebuild of the character list. _chrId_All is reset right away, so a
                // bulk button pressed afterwards targets all characters.
                _reverse = false;
                parent.StartCoroutine(InitAnim(_voiceDL, _chrVoiceDL, SetupVoiceView()));
                _chrId_All = 0;
            }
            else
            {
                // etcSubMain watches this flag and ends its loop.
                _sceneMove = true;
                // ルートシーンへ移行する.
                parent.etcSceneChange(Etc.kRoot);
            }
        }




        /// <summary>
        /// キャラ別に分けたボイスダウンロードボタン
        /// </summary>
        private IEnumerator SetupVoiceView(bool noTouch_ = false)
        {
            // The bulk dialog callbacks pass true to block input during the rebuild. InitAnim
            // already holds the lock when it runs this method.
            if (noTouch_)
            {
                NoTouchManager.noTouchEnable(true);
            }
            // 子オブジェクトの削除
            foreach (Transform _child in _voiceParent.transform)
            {
                // Unity defers Destroy to the end of the frame, so the old cells are still
                // children until the yield below lets that frame pass.
                Destroy(_child.gameObject);
            }
            _voiceNoChara.SetActive(false);
            _sortToggle.SetActive(false);
            _sortBtn.SetActive(false);
            yield return null;
            // With no characters, the scroll view and bar are hidden and the placeholder is shown
            // instead.
            if (_voiceDLlist.Count > 0)
            {
                _voiceDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject.SetActive(true);
                _voiceDL.gameObj.transform.FindChild("ScrollBar").gameObject.SetActive(true);
                // Springs the scroll panel back to the origin, so the rebuilt list starts at its
                // first cell.
                SpringPanel panel = Util.getComponentToObject<SpringPanel>(_voiceDL.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView").gameObject);
                panel.target = Vector3.zero;
                panel.strength = 8000f;
                panel.GetComponent<SpringPanel>().enabled = true;
                yield return null;
                foreach (ushort id in _voiceDLlist)
                {


                    // Each clone is filled, activated and followed by a one-frame yield, so
                    // building n characters takes about n frames.
                    GameObject cell = NGUITools.AddChild(_voiceParent, _voiceChrPanelObj);



                    // The bundle and the asset inside it share one name built from the id padded
                    // to three digits. For id 7 that is "ChrPanel01_007".
                    cell.transform.FindChild("Obj_01/Ctrl_IconChr/Img_ChrPanel").GetComponent<UITexture>().mainTexture =
                                 ResourceManager.load2("ChrPanel01_" + id.ToString("000")).LoadAsset("ChrPanel01_" + id.ToString("000"), typeof(Texture)) as Texture;

                    // String id 1000003 + id * 1000, so id 7 gives 1007003. setChrName uses the
                    // same block of 1000 ids with offset 1.
                    cell.transform.FindChild("Obj_01/Ctrl_CV/LabelS_CVName").GetComponent<PrideRia.LabelAttachString>().StringId = 1000003 + id * 1000;
                    cell.transform.FindChild("Obj_01/Ctrl_CV/LabelS_CVName").GetComponent<PrideRia.LabelAttachString>().enabled = true;

                    cell.transform.FindChild("Obj_01/Ctrl_DL/Icon").GetComponent<UISprite>().spriteName = "Etc_IconDL_1";


                    // NGUI's EventDelegate finds OnClickChrPanel by name and fills parameters in
                    // declaration order, so parameter 0 is the cell and parameter 1 the character
                    // id. Renaming the method or reordering its parameters breaks the binding
                    // without a compile error.
                    EventDelegate dele = new EventDelegate(this, "OnClickChrPanel");

                    dele.parameters[0].value = cell;
                    dele.parameters[1].value = id;

                    // Clearing first leaves exactly one handler on each cell, whatever the
                    // template carried.
                    cell.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                    cell.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(dele);

                    cell.SetActive(true);

                    yield return null;
                }

                yield return null;
                // max is set only after all cells exist, just before init.
                _voiceScrollView.max = _voiceDLlist.Count;
                _voiceScrollView.init();
            }
            else
            {
                _voiceDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject.SetActive(false);
                _voiceDL.gameObj.transform.FindChild("ScrollBar").gameObject.SetActive(false);
                _voiceNoChara.SetActive(true);
            }

            yield return null;

            // Marks the list view as current. InitAnim had set this true for the transition.
            _chrScene = false;

            NoTouchManager.noTouchEnable(false);

        }

        /// <summary>
        /// キャラボタンクリック
        /// </summary>
        /// <param name="cell_">Cell you.</param>
        /// <param name="id_">Chara id.</param>
        public void OnClickChrPanel(GameObject cell_, ushort id_)
        {
            // Turned off at the end of SetupChrView, after InitAnim has run it.
            NoTouchManager.noTouchEnable(true);

            ResidentCueManager.clickPlay();


            // InitAnim slides the list out, runs SetupChrView for this id behind the loading
            // indicator, then slides the character view in.
            parent.StartCoroutine(InitAnim(_chrVoiceDL, _voiceDL, SetupChrView(id_)));

        }

        /// <summary>
        /// キャラ別ビューの作成.
        /// </summary>
        /// <param name="chrId_">Identifier.</param>
        private IEnumerator SetupChrView(ushort chrId_)
        {

            // The sort controls belong to the character view, and SetupVoiceView hides them again.
            _sortToggle.SetActive(true);
            _sortBtn.SetActive(true);

            // ソート後のリスト作成
            _chrDLlist.Clear();

            // Keeps only the character's cards that are in the user's album and have a love voice,
            // in ascending card_id_1 order. The same filter appears in setChrVoiceDic and
            // UpdateVielist_ChrAllDelete.
            _chrDLlist = (from re in DataManager.lowFrequencyData.m_story_love_cardgroup[chrId_.ToString()].Values
                        where DataManager.userData.u_card_album.ContainsKey(re.card_id_1.ToString())		// キャラデータが存在するカードに絞る(他キャラで条件満たすとその他キャラのカードが出てくるバグの回避)
                        where DataManager.isHaveLoveVoice(re.card_id_1)
                        orderby re.card_id_1
                        select re).ToList();

            // Starts unfiltered and unreversed under kAll.
            _viewList = _chrDLlist;

            _sortToggle.transform.FindChild("Ctrl_BtnSort/Btn_Sort").transform.GetComponent<UISprite>().spriteName = "Etc_BtnSort_1";
            // Every character visit resets the filter to kAll with the ascending sprite, whatever
            // sort the previous character had.
            _nowSort = (uint)Sort.kAll;
            _voiceDLMenu.gameObj.transform.FindChild("Ctrl_PanelSort/SortPanel/Label_Sort").gameObject.GetComponent<UILabel>().text = StringIchuManager.getString(_nowSort);
            

            yield return null;

            // chrId_ is passed explicitly because _chrId_All still holds the previous value, 0
            // from the list view, until the lines below.
            yield return StartCoroutine( UpdateChrView(_viewList, false, chrId_));

            // _chrId_All is set only after the rows are built. The sort window and bulk buttons
            // read it afterwards.
            _chrScene = true;

            _chrName = setChrName(chrId_);
            _chrId_All = chrId_;

            NoTouchManager.noTouchEnable(false);

        }

        /// <summary>
        /// Rebuilds the per-character rows from viewlist_ under the current _nowSort and _reverse.
        /// The row count is viewlist_.Count plus up to two HOME and INGAME rows. The scroll view's
        /// create callback fills each index, and the closure flags voiceSettingHome and
        /// voiceSettingLive make each extra row appear once per rebuild.
        /// </summary>
        private IEnumerator UpdateChrView(List<LoveStoryChapterListData> viewlist_, bool noTouch = false, ushort chrid_ = 0)
        {

            // 0 means "use the current selection". SetupChrView passes the id explicitly because
            // _chrId_All is not yet set at that point.
            if (chrid_ == 0) chrid_ = _chrId_All;

            NoTouchManager.noTouchEnable(true);

            // Because of this yield, _nowSort is read one frame after StartCoroutine returns, so a
            // caller can still set the sort right after starting this coroutine.
            yield return null;
            _voiceNoChara.SetActive(false);

            _chrVoiceDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject.SetActive(true);
            _chrVoiceDL.gameObj.transform.FindChild("ScrollBar").gameObject.SetActive(true);

            yield return null;

            bool voiceSettingHome = false;
            bool voiceSettingLive = false;

            // Starts at 2 for the HOME and INGAME rows and drops by one for each row the sort
            // hides. kNoDownload hides a row whose voice exists, kDownloaded hides a row whose
            // voice is missing, and kAll hides none. Example: kNoDownload with HOME present and
            // INGAME missing gives 1, so 5 cards need 6 rows.
            int addCount = 2;
            if (_nowSort == (uint)Sort.kNoDownload && VoiceCtlManager.isHomeVoiceExists(chrid_) == true ||
                _nowSort == (uint)Sort.kDownloaded && VoiceCtlManager.isHomeVoiceExists(chrid_) != true) addCount--;
            if (_nowSort == (uint)Sort.kNoDownload && VoiceCtlManager.isIngameVoiceExists(chrid_) == true ||
                _nowSort == (uint)Sort.kDownloaded && VoiceCtlManager.isIngameVoiceExists(chrid_) != true) addCount--;

            _chrVoiceScrollView.max = viewlist_.Count + addCount;

            // The two flags are locals of this coroutine run, so they persist across callback
            // calls within one rebuild and start false again on the next rebuild.
            _chrVoiceScrollView.create(delegate (GameObject obj_, int index_)
            {
                // Unreversed case, with the callback called for indices 0, 1, 2 and so on in turn.
                // The first call that finds HOME visible builds the HOME row, the next builds
                // INGAME, and later calls shift index_ down by addCount into viewlist_. Example
                // with addCount 2 and 3 cards: index 0 is HOME, 1 is INGAME, and 2 to 4 map to
                // cards 0 to 2.
                if (_reverse == false)
                {
                    // HOME設定・INGAME設定(最上段に設置)
                    // 降順ならHOME→INGAMEの順で作る(sortが逆に作る)
                    bool set;
                    GameObject setObj;
                    // HOME設定済み
                    set = true;
                    // Same visibility rule as the addCount step above, so the rows built agree
                    // with the row count.
                    if (_nowSort == (uint)Sort.kNoDownload && VoiceCtlManager.isHomeVoiceExists(chrid_) == true ||
                        _nowSort == (uint)Sort.kDownloaded && VoiceCtlManager.isHomeVoiceExists(chrid_) != true) set = false;
                    if (set == true && voiceSettingHome == false)
                    {
                        setObj = null;

                        // The extra row is added as a sibling under the row's parent, and the
                        // scroll view's own row object for this index is hidden, so the HOME row
                        // shows in its place.
                        setObj = NGUITools.AddChild(obj_.transform.parent.gameObject, _chrVoiceAllHome);
                        // String 11514 with {0} replaced by the character name from setChrName.
                        setObj.gameObject.transform.FindChild("LabelS_Title").GetComponent<UILabel>().text = StringIchuManager.getString(11514).Replace("{0}", setChrName(chrid_));
                        PrideRia.Sys.Log(chrid_);
                        bool isHome = VoiceCtlManager.isHomeVoiceExists(chrid_);
                        _chrVoiceAllHomePanel = setObj;
                        // Both buttons of the HOME row share one delegate with home_ true.
                        // downloadOrDeleteExecution chooses between download and delete from the
                        // current voice state, not from which button was pressed.
                        EventDelegate deleteDLDel = new EventDelegate(this, "OnClickAct_HomeLive");
                        deleteDLDel.parameters[0].value = setObj;
                        deleteDLDel.parameters[1].value = chrid_;
                        deleteDLDel.parameters[2].value = true;
                        // Delete shows when the HOME voice exists, download otherwise.
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(isHome);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!isHome);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);

                        setObj.SetActive(true);
                        obj_.SetActive(false);
                        voiceSettingHome = true;
                        // Returning here leaves viewlist_ untouched for this index. Card rows
                        // start only after both extra rows are placed or skipped.
                        return;
                    }
                    // Set even when the HOME row was skipped, so later calls do not retry it and
                    // go on to INGAME.
                    voiceSettingHome = true;

                    // INGAME設定済み
                    set = true;
                    if (_nowSort == (uint)Sort.kNoDownload && VoiceCtlManager.isIngameVoiceExists(chrid_) == true ||
                        _nowSort == (uint)Sort.kDownloaded && VoiceCtlManager.isIngameVoiceExists(chrid_) != true) set = false;
                    if (set == true && voiceSettingLive == false)
                    {

                        setObj = NGUITools.AddChild(obj_.transform.parent.gameObject, _chrVoiceAllIngame);
                        // String 11515 with {0} replaced by the character name.
                        setObj.gameObject.transform.FindChild("LabelS_Title").GetComponent<UILabel>().text = StringIchuManager.getString(11515).Replace("{0}", setChrName(chrid_));
                        bool isLive = VoiceCtlManager.isIngameVoiceExists(chrid_);
                        _chrVoiceAllIngamePanel = setObj;
                        EventDelegate deleteDLDel = new EventDelegate(this, "OnClickAct_HomeLive");
                        deleteDLDel.parameters[0].value = setObj;
                        deleteDLDel.parameters[1].value = chrid_;
                        // false makes OnClickAct_HomeLive set the INGAME flag.
                        deleteDLDel.parameters[2].value = false;
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(isLive);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!isLive);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);

                        setObj.SetActive(true);
                        obj_.SetActive(false);
                        voiceSettingLive = true;
                        return;
                    }
                    // Set even when skipped, so the next call falls through to the card rows.
                    voiceSettingLive = true;

                    // 後のメソッドに混乱を避けて引き渡すため、payloadの数を減らしておく
                    index_ = index_ - addCount;
                }

                // Reached for card rows. In reversed mode the indices map straight to viewlist_.
                // Once index_ reaches viewlist_.Count, the else branch builds the bottom HOME and
                // INGAME rows.
                if (viewlist_.Count() > index_)
                {
                    var tmp = viewlist_[index_];

                    // The icon prefab is loaded from Resources for each row and added under
                    // Link_CardIcon1.
                    GameObject setObj = NGUITools.AddChild(obj_.transform.FindChild("Link_CardIcon1").gameObject, Resources.Load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                    setObj.name = "CardIcon_Base";
                    setObj.transform.FindChild("Img_Chr").gameObject.GetComponent<UITexture>().mainTexture =
                       ResourceManager.load2(DataManager.cardIdToIconFileName(tmp.card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(tmp.card_id_1), typeof(Texture)) as Texture;
                    // The frame sprite name ends with the card's card_type.
                    setObj.transform.FindChild("Frame").gameObject.GetComponent<UISprite>().spriteName = "CardIcon_Frame_" + DataManager.cardInfoM(tmp.card_id_1).card_type.ToString();

                    // 進化後カードがあったら増やしておく
                    if (tmp.card_id_2.HasValue && DataManager.basicInfoData.user.u_card_album.Values.Any(d_ => d_.card_id == tmp.card_id_2)) // 進化前・後カードが両方ある場合
                    {

                        GameObject setObjAdd = NGUITools.AddChild(obj_.transform.FindChild("Link_CardIcon2").gameObject, Resources.Load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                        setObjAdd.name = "CardIcon_Base";
                        setObjAdd.transform.FindChild("Img_Chr").gameObject.GetComponent<UITexture>().mainTexture =
                           ResourceManager.load2(DataManager.cardIdToIconFileName((ushort)tmp.card_id_2)).LoadAsset(DataManager.cardIdToIconFileName((ushort)tmp.card_id_2), typeof(Texture)) as Texture;
                        setObjAdd.transform.FindChild("Frame").gameObject.GetComponent<UISprite>().spriteName = "CardIcon_Frame_" + DataManager.cardInfoM((ushort)tmp.card_id_2).card_type.ToString();
                    }

                    // タイトルにキャラ名とカードEMプロパティを表示
                    obj_.transform.FindChild("LabelS_Title").GetComponent<PrideRia.LabelAttachString>().StringId = 2000000 + viewlist_[index_].chara_id * 1000 +
                                                                      DataManager.cardInfoM(tmp.card_id_1).card_variation_id ;

                    obj_.transform.FindChild("LabelS_Title").GetComponent<PrideRia.LabelAttachString>().enabled = true;


                    // OptionalIdVoice true means the card's voice is present, so Delete shows and
                    // DL hides. The same state is applied again below together with the click
                    // delegate.
                    bool OptionBool = DataManager.OptionalIdVoice(viewlist_[index_].card_id_1);
                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(OptionBool);
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!OptionBool);

                    // Both buttons call OnClickAct with this row and card_id_1. OnClickAct picks
                    // download or delete from the state at click time.
                    EventDelegate dele = new EventDelegate(this, "OnClickAct");

                    dele.parameters[0].value = obj_;
                    dele.parameters[1].value = tmp.card_id_1;

                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(DataManager.OptionalIdVoice(tmp.card_id_1) == true ? true : false);
                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(dele);
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!(DataManager.OptionalIdVoice(tmp.card_id_1)));
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(dele);

                    obj_.SetActive(true);
                }
                else
                {
                    // HOME設定・INGAME設定(最下段に設置)
                    // 昇順ならINGAME→HOMEの順で作る(sortが調度ひっくり返っている)
                    bool set;
                    // Reversed case, or past the last card. The bottom rows come INGAME first,
                    // then HOME, mirroring the top order. Example with 3 cards and addCount 2:
                    // indices 0 to 2 are cards, 3 is INGAME and 4 is HOME.
                    GameObject setObj;
                    // INGAME設定済み
                    set = true;
                    if (_nowSort == (uint)Sort.kNoDownload && VoiceCtlManager.isIngameVoiceExists(chrid_) == true ||
                        _nowSort == (uint)Sort.kDownloaded && VoiceCtlManager.isIngameVoiceExists(chrid_) != true) set = false;
                    if (set == true && voiceSettingLive == false)
                    {
                        setObj = NGUITools.AddChild(obj_.transform.parent.gameObject, _chrVoiceAllIngame);
                        setObj.gameObject.transform.FindChild("LabelS_Title").GetComponent<UILabel>().text = StringIchuManager.getString(11515).Replace("{0}", setChrName(chrid_));
                        bool isLive = VoiceCtlManager.isIngameVoiceExists(chrid_);
                        _chrVoiceAllIngamePanel = setObj;
                        EventDelegate deleteDLDel = new EventDelegate(this, "OnClickAct_HomeLive");
                        deleteDLDel.parameters[0].value = setObj;
                        deleteDLDel.parameters[1].value = chrid_;
                        deleteDLDel.parameters[2].value = false;
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(isLive);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!isLive);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);
                        setObj.SetActive(true);
                        obj_.SetActive(false);
                        voiceSettingLive = true;
                        return;
                    }
                    // As at the top, a hidden INGAME row is marked done so the next call goes on
                    // to HOME.
                    voiceSettingLive = true;

                    // HOME設定済み
                    set = true;
                    if (_nowSort == (uint)Sort.kNoDownload && VoiceCtlManager.isHomeVoiceExists(chrid_) == true ||
                        _nowSort == (uint)Sort.kDownloaded && VoiceCtlManager.isHomeVoiceExists(chrid_) != true) set = false;
                    if (set == true && voiceSettingHome == false)
                    {
                        setObj = null;

                        setObj = NGUITools.AddChild(obj_.transform.parent.gameObject, _chrVoiceAllHome);
                        setObj.gameObject.transform.FindChild("LabelS_Title").GetComponent<UILabel>().text = StringIchuManager.getString(11514).Replace("{0}", setChrName(chrid_));
                        PrideRia.Sys.Log(chrid_);
                        bool isHome = VoiceCtlManager.isHomeVoiceExists(chrid_);
                        _chrVoiceAllHomePanel = setObj;
                        EventDelegate deleteDLDel = new EventDelegate(this, "OnClickAct_HomeLive");
                        deleteDLDel.parameters[0].value = setObj;
                        deleteDLDel.parameters[1].value = chrid_;
                        deleteDLDel.parameters[2].value = true;
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(isHome);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!isHome);
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Clear();
                        setObj.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<MenuButtonClickEventDelegate>().onClick.Add(deleteDLDel);

                        setObj.SetActive(true);
                        obj_.SetActive(false);
                        voiceSettingHome = true;
                        return;
                    }
                    voiceSettingHome = true;
                }
            }, null);

            yield return null;

            // init runs after all rows are created, and positionReset returns the view to its
            // start.
            _chrVoiceScrollView.init();
            _chrVoiceScrollView.positionReset();

            yield return null;

            //二重押し防止
            NoTouchManager.noTouchEnable(false);

        }


        /// <summary>
        /// ボイス削除ボタン
        /// </summary>
        /// <param name="cell_">Cell you.</param>
        /// <param name="cardId_">Card id.</param>
        public void OnClickAct(GameObject cell_, ushort cardId_)
        {
            // Turned off in the completion callback, or by the confirmation window's close
            // callback.
            NoTouchManager.noTouchEnable(true);

            //キャラクターボイス削除ボタン
            PrideRia.Sys.Log("CardID:" + cardId_.ToString());
            // A present voice leads to a delete confirmation. An absent voice starts a download
            // with no confirmation.
            if (DataManager.OptionalIdVoice(cardId_) == true)
            {
                PrideRia.Sys.Log("削除");

                // Window title is string 12506. The message is string 12020 with {0} replaced by
                // the card's title string.
                window12Create( "Etc_SelectDelete",

                                PrideRia.StringManager.GetInstance().getString(12506),
                                PrideRia.StringManager.GetInstance().getString(12020).Replace("{0}", StringIchuManager.getString((uint)(2000000 + DataManager.cardInfoM(cardId_).chara_id * 1000 +
                                                                                                            DataManager.cardInfoM(cardId_).card_variation_id))),
                                delegate ()
                                {
                                    List<ushort> cardIdlist = new List<ushort>();
                                    cardIdlist.Add(cardId_);
                                    // OptionalVoiceDelete takes a list, which here holds the one
                                    // card.
                                    StartCoroutine(_cardInfo.OptionalVoiceDelete(cardIdlist,
                                        delegate ()
                                        {
                                            //削除ボタン
                                            //変更前のソートにした後、ボタンを削除する必要がある
                                            if (_nowSort != (uint)Sort.kAll)
                                            {
                                                _viewList = (from d_ in _viewList
                                                                     where d_.card_id_1 != cardId_
                                                                     select d_).ToList();

                                            }
                                            else
                                            {
                                                bool OptionBool = DataManager.OptionalIdVoice(cardId_);
                                                cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(OptionBool);
                                                cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!OptionBool);
                                            }
                                            //変更前のソートにした後、ボタンを削除するジャマな奴がある
                                            if (_nowSort != (uint)Sort.kAll)
                                            {
                                                _viewList = (from d_ in _viewList
                                                                     where d_.card_id_1 != cardId_
                                                                     select d_).ToList();
                                                // The character id for the rebuild comes from the
                                                // card, not from _chrId_All.
                                                StartCoroutine(UpdateChrView(_viewList, true, DataManager.cardIdToCharaInfo(cardId_).chara_id));
                                            }
                                            else
                                            {
                                                NoTouchManager.noTouchEnable(false);
                                            }
                                        }
                                    ));
                                }
                );
            }
            else
            {
                PrideRia.Sys.Log("ダウンロード");
                // The download starts at once, and its completion callback updates the view the
                // same way as the delete path above.
                _cardInfo.VoiceGaugeDownload(cardId_, 0,
                                                            delegate ()
                                                            {

                                                                //最初にあるのは変更前のソートに戻った時にカード一覧は消去する必要がある
                                                                if (_nowSort != (uint)Sort.kAll)
                                                                {
                                                                    _viewList = (from d_ in _viewList
                                                                                 where d_.card_id_1 != cardId_
                                                                                 select d_).ToList();
                                                                }
                                                                else
                                                                {
                                                                    bool OptionBool = DataManager.OptionalIdVoice(cardId_);
                                                                    cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(OptionBool);
                                                                    cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!OptionBool);
                                                                    
                                                                }
                                                                //変更前のソートにした後、ボタンを削除するジャマな奴がある
                                                                if (_nowSort != (uint)Sort.kAll)
                                                                {
                                                                    _viewList = (from d_ in _viewList
                                                                                 where d_.card_id_1 != cardId_
                                                                                 select d_).ToList();
                                                                    StartCoroutine(UpdateChrView(_viewList, true, DataManager.cardIdToCharaInfo(cardId_).chara_id));
                                                                }
                                                                else
                                                                {
                                                                    NoTouchManager.noTouchEnable(false);
                                                                }
                                                            }
                                                            , false, true);


            }

        }


        /// <summary>
        /// HOME・INGAME 強制ダウンロード処理
        /// </summary>
        /// <param name="cell_"></param>
        /// <param name="chrId_"></param>
        /// <param name="home_"></param>
        private void OnClickAct_HomeLive(GameObject cell_, ushort chrId_, bool home_)
        {
            // Called by name through EventDelegate from the HOME and INGAME rows built in
            // UpdateChrView. home_ true gives 0x01 and false gives 0x02, so exactly one flag is
            // set.
            byte homeLive = 0x00;
            if(home_)
            {
                homeLive |= _kHomeButtonBit;
            }
            else
            {
                homeLive |= _kLiveButtonBit;
            }

            StartCoroutine(downloadOrDeleteExecution(cell_, chrId_, homeLive));
        }

        // WindowManager.boxOpenId12
        private void window12Create(string windowName_, string titleName_, string windowTitleName_, Action yes_, Action no_ = null, Action close_ = null)
        {
            // Turned off by the window's close callback after close_ runs. Yes runs yes_ before
            // closing the window, and No runs no_ only when one was given.
            NoTouchManager.noTouchEnable(true);
            // はいボタン
            Dictionary<int, Action> actionList12 = new Dictionary<int, Action>
            {
                {WindowManager.kBtnYes,delegate(){ yes_(); WindowManager.close(windowName_);}},
                {WindowManager.kBtnNo,delegate(){ if(no_!=null)no_(); WindowManager.close(windowName_);}},
            };


            // メイン処理.
            WindowManager.boxOpenId12(windowName_, titleName_, windowTitleName_, WindowManager.scrollType.kScroll03, actionList12,
                delegate ()
                {
                    PrideRia.Sys.Log("終了処理");
                    if (close_ != null) close_();
                    NoTouchManager.noTouchEnable(false);
                }
            );
        }

        // WindowManager.boxOpenId42
        private void window42Create(string windowName_, string titleName_, string windowTitleName_, Action yes_, Action no_ = null, Action close_ = null)
        {
            // Same button wiring as window12Create, but through boxOpenId42 and with the callbacks
            // written inline.
            NoTouchManager.noTouchEnable(true);
            WindowManager.boxOpenId42(windowName_, titleName_, windowTitleName_, WindowManager.scrollType.kScroll03, new Dictionary<int, Action>
            {
                {WindowManager.kBtnYes,delegate(){ yes_(); WindowManager.close(windowName_);}},
                {WindowManager.kBtnNo,delegate(){ if(no_!=null)no_(); WindowManager.close(windowName_);}},
            }, delegate () { if (close_ != null) close_(); NoTouchManager.noTouchEnable(false); });
        }


        /// <summary>
        /// ボタンによってボイスのダウンロードか削除を行う.
        /// </summary>
        /// <returns></returns>
        private IEnumerator allVoiceDownloadEntry(bool delete_)
        {
            // With _chrId_All at 0 (list view), the bulk dialogs act on all characters and a
            // confirmed action rebuilds the character list. With a character chosen, the
            // per-character dialogs run and a confirmed action rebuilds its rows. A cancel only
            // turns off the lock.
            NoTouchManager.noTouchEnable(true);

            // Every dialog callback below clears this flag. The loop at the end keeps this
            // coroutine alive until then.
            bool wait = true;     // ダイアログの終了を検知するフラグ.
            // 選択したキャラがない場合のボイスダウンロード
            if(_chrId_All == 0)
            {
                // 削除
                if (delete_)
                {
                    // インゲーム・ホームダウンロード状況を取得して、
                    //ダウンロード済みのキャラを登録する.
                    VoiceCtlManager.openVoiceBulkDeleteWindow((bool cansel) =>
                    {
                        // Cleared on cancel too, so the wait loop always ends once the dialog
                        // answers.
                        wait = false;

                        if (cansel != true)
                        {
                            StartCoroutine(SetupVoiceView(true));
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    });
                }
                // ダウンロード
                else
                {
                    // インゲーム・ホームダウンロード状況を取得して、
                    //ダウンロードしてないキャラを登録する.
                    VoiceCtlManager.openVoiceBulkDownloadWindow((bool cansel) =>
                    {
                        // The download dialog gets _loveVoiceFiles, the per-character voice names
                        // built by setChrVoiceDic.
                        wait = false;

                        if (cansel != true)
                        {
                            StartCoroutine(SetupVoiceView(true));
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    }, _loveVoiceFiles);

                }
            }
            // 選択したキャラがいるとき
            else
            {
                // 削除
                if (delete_)
                {
                    // 選択しているキャラのボイスを削除.
                    VoiceCtlManager.openVoiceCharaDeleteWindow(_chrId_All, (bool cansel) =>
                    {
                        // _viewList is refreshed before cancel is checked, so it follows the
                        // current voice state even after a cancel. Under kAll it is left as it is.
                        UpdateVielist_ChrAllDelete();
                        wait = false;

                        if (cansel != true)
                        {
                            StartCoroutine(UpdateChrView(_viewList, true, _chrId_All));
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    });
                }
                // ダウンロード
                else
                {
                    // 選択しているキャラのボイスをダウンロード.
                    VoiceCtlManager.openVoiceCharaDownloadWindow(_chrId_All, (bool cansel) =>
                    {
                        UpdateVielist_ChrAllDelete();
                        wait = false;

                        if (cansel != true)
                        {
                            StartCoroutine(UpdateChrView(_viewList, true, _chrId_All));
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    }, _loveVoiceFiles);

                }


            }

            // yield return 0 waits one frame, like yield return null.
            while (wait)
            {
                yield return 0;
            }

        }

        /// <summary>
        /// Chooses delete or download from whether the selected HOME or INGAME voice exists, then
        /// opens the matching dialog. After a confirmed action under kAll, only the row's buttons
        /// are swapped. Under a filter the row may no longer match, so UpdateChrView rebuilds every
        /// row and recounts addCount. A cancel only turns off the lock.
        /// </summary>
        private IEnumerator downloadOrDeleteExecution(GameObject cell_, ushort chrId_, byte homeLive_ = 0x00)
        {
            NoTouchManager.noTouchEnable(true);

            bool wait = true;     // ダイアログの終了を検知するフラグ.

            bool delete = false;

            // ダウンロード済みか確認.
            if ((homeLive_ & _kHomeButtonBit) != 0)
            {
                // An existing HOME voice means the press deletes it. A missing one means the press
                // downloads it.
                delete = VoiceCtlManager.isHomeVoiceExists(chrId_);
            }
            else if((homeLive_ & _kLiveButtonBit) != 0)
            {
                delete = VoiceCtlManager.isIngameVoiceExists(chrId_);
            }

            // 削除.
            if (delete)
            {
                // HOME強制ボイスボタン.
                if ((homeLive_ & _kHomeButtonBit) != 0)
                {
                    // HOME強制ボイスダイアログを開く.
                    VoiceCtlManager.openHomeVoiceOnlyDeleteWindow(chrId_, (bool cansel) =>
                    {
                        wait = false;
                        if (cansel != true)
                        {
                            if (_nowSort == (uint)Sort.kAll)
                            {
                                // The HOME voice is now gone, so the row offers download again.
                                cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(false);
                                cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(true);
                                NoTouchManager.noTouchEnable(false);
                            }
                            else
                            {
                                StartCoroutine(UpdateChrView(_viewList, true, chrId_));
                            }
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    });
                }
                // INGAME強制ボイスボタン.
                else if((homeLive_ & _kLiveButtonBit) != 0)
                {
                    // INGAME強制ボイスダイアログを開く.
                    VoiceCtlManager.openIngameVoiceOnlyDeleteWindow(chrId_, (bool cansel) =>
                    {
                        wait = false;
                        if (cansel != true)
                        {
                            if (_nowSort == (uint)Sort.kAll)
                            {
                                cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(false);
                                cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(true);
                                NoTouchManager.noTouchEnable(false);
                            }
                            else
                            {
                                StartCoroutine(UpdateChrView(_viewList, true, chrId_));
                            }
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    });
                }
            }
            // ダウンロード.
            else
            {
                // ダウンロードボタン.
                if ((homeLive_ & _kHomeButtonBit) != 0)
                {
                    // HOME強制ボイスダイアログを開く.
                    VoiceCtlManager.openHomeVoiceOnlyDownloadWindow(chrId_, (bool cansel) =>
                    {
                        wait = false;
                        if (cansel != true)
                        {
                            if (_nowSort == (uint)Sort.kAll)
                            {
                                // The voice is now present, so the row offers delete instead.
                                cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(false);
                                cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(true);
                                NoTouchManager.noTouchEnable(false);
                            }
                            else
                            {
                                StartCoroutine(UpdateChrView(_viewList, true, chrId_));
                            }
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    });
                }
                // INGAME強制ボイスボタン.
                else if ((homeLive_ & _kLiveButtonBit) != 0)
                {
                    // INGAME強制ボイスダイアログを開く.
                    VoiceCtlManager.openIngameVoiceOnlyDownloadWindow(chrId_, (bool cansel) =>
                    {
                        wait = false;
                        if (cansel != true)
                        {
                            if (_nowSort == (uint)Sort.kAll)
                            {
                                cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(false);
                                cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(true);
                                NoTouchManager.noTouchEnable(false);
                            }
                            else
                            {
                                StartCoroutine(UpdateChrView(_viewList, true, chrId_));
                            }
                        }
                        else
                        {
                            NoTouchManager.noTouchEnable(false);
                        }
                    });
                }
            }

            // Keeps the coroutine running until the dialog callback clears wait.
            while (wait)
            {
                yield return null;
            }

        }


        /// <summary>
        /// Syncs the buttons on the stored HOME and INGAME row clones with the current voice state.
        /// Both panel fields must have been set by an UpdateChrView pass that built those rows.
        /// </summary>
        private void viewUpdate_HomeIngame(ushort chrid_)
        {
            bool tmpBool = VoiceCtlManager.isHomeVoiceExists(chrid_);
            _chrVoiceAllHomePanel.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(tmpBool);
            _chrVoiceAllHomePanel.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!tmpBool);
            tmpBool = VoiceCtlManager.isIngameVoiceExists(chrid_);
            _chrVoiceAllIngamePanel.gameObject.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(tmpBool);
            _chrVoiceAllIngamePanel.gameObject.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(!tmpBool);

        }

        private string setChrName(ushort chrId_)
        {
            // 1000001 + chrId_ * 1000, so id 12 gives 1012001.
            return PrideRia.StringManager.GetInstance().getString((uint)(1000001 + chrId_ * 1000));
        }

        /// <summary>
        /// カードIDからボイスファイル名を登録数分取得する
        /// </summary>
        /// <returns>The chr voice dic.</returns>
        private IEnumerator setChrVoiceDic()
        {
            // For each character from the same query as etcSubInit, gathers the voice file names
            // of every owned love-voice card into one list keyed by character id. Characters with
            // no names are left out, so a missing key means there is nothing to download for that
            // character. The result goes to the bulk and per-character download dialogs.
            List<string> _vlist = new List<string>();
            _loveVoiceFiles = new Dictionary<ushort, List<string>>();
            var query = from re in DataManager.lowFrequencyData.m_chara.Values
                        where (DataManager.lowFrequencyData.m_chara[Util.padUShort2Str(re.chara_id, 1)].material_chara_flag == 0)
                        where (DataManager.lowFrequencyData.m_chara[Util.padUShort2Str(re.chara_id, 1)].mob_chara_flag == 0)
                        orderby DataManager.lowFrequencyData.m_chara[Util.padUShort2Str(re.chara_id, 1)].sort_no					
                        select re.chara_id;
            foreach (var id in query)
            {
                var chrCardList = (from re in DataManager.lowFrequencyData.m_story_love_cardgroup[id.ToString()].Values
                                    where DataManager.userData.u_card_album.ContainsKey(re.card_id_1.ToString())		// キャラデータが存在するカードに絞る(他キャラで条件満たすとその他キャラのカードが出てくるバグの回避)
                                    where (DataManager.isHaveLoveVoice(re.card_id_1))
                                    orderby re.card_id_1
                                    select re).ToList();

                foreach (var chrCardData in chrCardList)
                {
                    // A null list from cardVoiceDownLoadList skips that card.
                    List<string> _voiceName = DataManager.cardVoiceDownLoadList(chrCardData.card_id_1, false);

                    if (_voiceName == null)
                    {
                        continue;
                    }


                    for (int _j = 0; _j < _voiceName.Count(); _j++)
                    {
                        _vlist.Add(_voiceName[_j]);
                    }
                }

                // With no names, the same empty list is reused for the next character.
                if (_vlist.Count() <= 0)
                {
                    continue;
                }

                // Dictionary.Add throws an ArgumentException if the same character id comes twice.
                // A new list is created after each add, so entries never share storage.
                _loveVoiceFiles.Add(id, _vlist);
                _vlist = new List<string>();

                // Yields one frame per stored character. Characters skipped for having no files do
                // not yield.
                yield return 0;

            }
        }

        /// <summary>
        /// キャラ別ボイスかつ「全て」
        /// でキャラ別強みだしDLボタンを押した際の一覧更新処理
        /// </summary>
        private void UpdateVielist_ChrAllDelete()
        {
            //配列データ更新

            if (_nowSort == (uint)Sort.kDownloaded)
            {
                // Rebuilds _viewList from the data for the current filter, reapplying the reverse,
                // because the dialog may have changed which cards match. Under kAll nothing is
                // done, so _viewList keeps its order and contents.
                _viewList = (from re in DataManager.lowFrequencyData.m_story_love_cardgroup[_chrId_All.ToString()].Values
                             where DataManager.userData.u_card_album.ContainsKey(re.card_id_1.ToString())		// キャラデータが存在するカードに絞る(他キャラで条件満たすとその他キャラのカードが出てくるバグの回避)
                             where (DataManager.isHaveLoveVoice(re.card_id_1))
                             where (DataManager.OptionalIdVoice(re.card_id_1))
                             orderby re.card_id_1
                             select re).ToList();

                if(_reverse)
                {
                    _viewList.Reverse();
                }
            }
            else if(_nowSort == (uint)Sort.kNoDownload)
            {
                // Same rebuild for kNoDownload, keeping cards whose optional voice is absent.
                _viewList = (from re in DataManager.lowFrequencyData.m_story_love_cardgroup[_chrId_All.ToString()].Values
                             where DataManager.userData.u_card_album.ContainsKey(re.card_id_1.ToString())		// キャラデータが存在するカードに絞る(他キャラで条件満たすとその他キャラのカードが出てくるバグの回避)
                             where (DataManager.isHaveLoveVoice(re.card_id_1))
                             where (!DataManager.OptionalIdVoice(re.card_id_1))
                             orderby re.card_id_1
                             select re).ToList();

                if (_reverse)
                {
                    _viewList.Reverse();
                }

            }
            
        }

        /// <summary>
        /// Returns true as soon as any card's character has a HOME or INGAME voice. Returns false
        /// if none does or if m_card is empty. Example: cards for characters 3 and 4, where only 4
        /// has an INGAME voice, give false after 3 and true after 4.
        /// </summary>
        private bool checkVoiceHomeIngame_All()
        {
            bool all = false;
            foreach (var card in DataManager.lowFrequencyData.m_card.Values)
            {
                all = VoiceCtlManager.isHomeVoiceExists(card.chara_id);
                if (all == false) all = VoiceCtlManager.isIngameVoiceExists(card.chara_id);
                if (all == true) break;
            }
            return all;
        }


        /// <summary>
        /// Slides Out_ and the right menu out, waits for every animation, runs InitAct to its end
        /// behind the loading indicator, then slides In_ and the menu in and waits again.
        /// </summary>
        private IEnumerator InitAnim (MenuGameObject In_, MenuGameObject Out_, IEnumerator InitAct)
        {
           
            NoTouchManager.noTouchEnable(true);

            // Set at the start of every transition, so a back press during the transition takes
            // the character-view branch. SetupVoiceView clears it when it is the InitAct.
            _chrScene = true;

            // 現在のサブシーンOut..
            parent.PlayAnimation(Out_, "Out", new string[] { "Out", "Off" });
            parent.PlayAnimation(_voiceDLMenu, "Out", new string[] { "Out", "Off" });
            // The do-while yields at least once, so animations started this frame are running
            // before isAllAnmEnd is checked.
            do yield return null; while (!parent.isAllAnmEnd());
       

            LoadingCtlManager.nowLoadingLightDraw(true);

            // InitAct is a freshly created iterator. Waiting for it to finish keeps the In
            // animations from starting on half-built rows.
            yield return parent.StartCoroutine(InitAct);
            LoadingCtlManager.nowLoadingLightDraw(false);

            parent.PlayAnimation(In_, "In", new string[] { "In" });
            parent.PlayAnimation(_voiceDLMenu, "In", new string[] { "In" });
            do yield return null; while (!parent.isAllAnmEnd());

        }

        /// <summary>
        /// Sets the order sprite (true gives Etc_BtnSort_1), stores the filter in _nowSort and
        /// shows its label. It does not rebuild rows, so callers start UpdateChrView themselves.
        /// </summary>
        private void SortSet(Sort setSort_ , bool OrderBy_)
        {
            //昇降順処理
            _sortToggle.transform.FindChild("Ctrl_BtnSort/Btn_Sort").transform.GetComponent<UISprite>()
                .spriteName = (OrderBy_ == false) ? "Etc_BtnSort_0" : "Etc_BtnSort_1";

            _nowSort = (uint)setSort_;
            _voiceDLMenu.gameObj.transform.FindChild("Ctrl_PanelSort/SortPanel/Label_Sort").gameObject.GetComponent<UILabel>().text = StringIchuManager.getString(_nowSort);
        }

    }
}
