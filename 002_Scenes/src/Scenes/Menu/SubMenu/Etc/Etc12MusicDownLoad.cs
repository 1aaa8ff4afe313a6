/*
 * Builds the song download screen of the Etc menu. It collects songs from four master song tables,
 * keeps those the player may have, loads each jacket, and lists them in a vertical scroll view
 * where each row either downloads or deletes that song's audio file. etcSubInit fills _musicData,
 * points _viewList at it and wires the delete-all, download-all, filter-window and reverse-order
 * buttons. ScrollSetup re-reads each row's download state and rebuilds the cells, and OnClickAct
 * handles a single row. _nowSort records the active filter so that row actions know whether to
 * patch one cell or rebuild the list. etcSubTerminate empties every list, so etcSubInit must run
 * again before the screen is reused.
 */
using System.Linq;

namespace Scenes.Menu.SubMenu.Etc
{
    public sealed class Etc12MusicDownLoad : EtcBase
    {
        #region 型
        /// <summary>
        /// The values double as string ids: SortSet passes the stored value to
        /// StringIchuManager.getString to label the current filter.
        /// </summary>
        private enum Sort : int
        {
            kAll = 11020
          , kNoDownload = 11021
          , kDownloaded = 11022
        }

        /// <summary>
        /// Row model for one song: the name id that identifies it, its group, the small jacket
        /// texture, whether its audio file is present (isHad) and whether loading its data failed
        /// (error).
        /// </summary>
        public class MusicDLRapData
        {
            /// <summary>
            /// IsHadUpdate sets this from the file system. OnClickAct also sets it directly after a
            /// single download or delete, so one cell can be patched without checking the files
            /// again.
            /// </summary>
            public bool isHad { get; set; }
            private UnityEngine.Texture jacketImage { get; set; }

            public uint musicNameId { get; private set; }
            public ushort groupId { get; private set; }
            public uint groupNameId { get; private set; }

            /// <summary>
            /// Set only by DataInit on an exception; etcSubInit removes every entry whose flag is
            /// true before anything is drawn.
            /// </summary>
            public bool error { get; private set; }
            /// <summary>
            /// Keeps rows from being created without a name id and a group id.
            /// </summary>
            private MusicDLRapData() { }
            public MusicDLRapData(uint musicNameId_, ushort groupId_)
            {
                musicNameId = musicNameId_;
                groupId = groupId_;
                error = false;
            }
            /// <summary>
            /// Loads the small jacket from a bundle named by the last five digits of the id. For
            /// example, 100123 % 100000 = 123 gives bundle "Jacket_00123" and asset
            /// "Jacket_S_00123". Any exception, whether from loading or from the group name lookup,
            /// marks the row as failed. A LoadAsset result that is not a Texture becomes null
            /// through "as" and does not count as an error.
            /// </summary>
            public void DataInit()
            {
                try
                {
                    jacketImage = Scenes.Common.ResourceManager.load2(string.Format("Jacket_{0:00000}", musicNameId % 100000)).LoadAsset(string.Format("Jacket_S_{0:00000}", musicNameId % 100000)) as UnityEngine.Texture;
                    groupNameId = Scenes.Common.Util.getSongNameIDtoGroupeNameID(musicNameId);
                }
                catch (System.Exception)
                {
                    // Clears both fields, so a jacket loaded just before a failed group lookup is
                    // not kept on a row that will be dropped.
                    jacketImage = null;
                    groupNameId = 0;
                    error = true;
                }
            }
            /// <summary>
            /// Asks ResourceManager whether the song's audio file exists, using the padded id
            /// string. ScrollSetup calls this for every row in _viewList before drawing.
            /// </summary>
            public void IsHadUpdate()
            {
                isHad = Scenes.Common.ResourceManager.ingameMusicFileCheck(Scenes.Common.Util.padUint2Str(musicNameId, 1));
            }
            /// <summary>
            /// Writes this row into a reused scroll cell, so every visual field is set each time.
            /// It needs DataInit to have run first for the jacket and group name. Colour index 0
            /// means downloaded and 1 means not downloaded, and Ctrl_Icon is shown only while the
            /// file is missing.
            /// </summary>
            public void DataSet(UnityEngine.GameObject obj_)
            {
                PrideRia.Sys.Log("MusicId:" + musicNameId.ToString("00"));
                obj_.transform.FindChild("Label_MusicName").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(musicNameId);
                obj_.transform.FindChild("Ctrl_Unit/Label_Group").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(groupNameId);

                obj_.transform.FindChild("Ctrl_ImgJacket/Img_Jacket_S").GetComponent<UITexture>().mainTexture = jacketImage;

                obj_.transform.FindChild("Ctrl_ImgJacket").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = isHad ? 0 : 1;
                obj_.transform.FindChild("Ctrl_Icon").gameObject.SetActive(!isHad);
            }
        }
        #endregion
        #region メンバ変数

        /// <summary>
        /// Left-top panel that holds the scroll list; the name list passed in holds its slide-in
        /// and slide-out animation objects.
        /// </summary>
        private MenuGameObject _musicDL { get; set; }
        /// <summary>
        /// Right-top panel with the delete-all, download-all and filter buttons and the order
        /// toggle.
        /// </summary>
        private MenuGameObject _musicDLMenu { get; set; }
        /// <summary>
        /// Set by backButtonAcitonFunc to end the etcSubMain loop, and reset to false in
        /// etcSubInit.
        /// </summary>
        private bool _sceneMove { get; set; }

        /// <summary>
        /// Hidden template cell that the scroll view clones for each visible row.
        /// </summary>
        private UnityEngine.GameObject _scrollObj { get; set; }
        private UnityEngine.GameObject _parent { get; set; }

        /// <summary>
        /// The virtualised list. It only requests cells through the create callback, by index into
        /// _viewList.
        /// </summary>
        global::Common.Scroll.ScrollViewCustomOmitVertical _dlScrollView { get; set; }

        private MenuButtonClickAction _deleteBtn { get; set; }
        private MenuButtonClickAction _allDLBtn { get; set; }
        private MenuButtonClickAction _sortBtn { get; set; }
        //sort_orderBy用
        private MenuButtonClickAction _sortToggleBtn { get; set; }
        /// <summary>
        /// Sprite of the order toggle. Its name alternates between "Etc_BtnSort_0" and
        /// "Etc_BtnSort_1" to show the current direction.
        /// </summary>
        private UISprite _toggleSprite { get; set; }

        /// <summary>
        /// Every valid song for this visit, built in etcSubInit. Songs whose jacket or group lookup
        /// failed are not in it.
        /// </summary>
        System.Collections.Generic.List<MusicDLRapData> _musicData { get; set; }
        /// <summary>
        /// The rows on screen. After "All" this is the same list object as _musicData, so changing
        /// it in place (for example with Reverse) also changes _musicData. The filter buttons
        /// replace it with a new sorted copy instead.
        /// </summary>
        System.Collections.Generic.List<MusicDLRapData> _viewList { get; set; }

        /// <summary>
        /// Queue of textures still waiting for a jacket, mapped to the song name id. etcSubMain
        /// takes one entry per frame.
        /// </summary>
        System.Collections.Generic.Dictionary<UITexture, uint> _jacketDLDic { get; set; }
        /// <summary>
        /// Jackets already loaded by etcSubMain, keyed by song name id, so each id is loaded at
        /// most once per visit.
        /// </summary>
        System.Collections.Generic.Dictionary<uint, UnityEngine.Texture> _jacketCacheDic { get; set; }



        /// <summary>
        /// Holds a Sort value as uint, written only by SortSet. OnClickAct switches on it to decide
        /// how to refresh after a row action.
        /// </summary>
        uint _nowSort { get; set; }
        #endregion メンバ変数

        /// <summary>
        /// コンストラクタ(使用禁止)
        /// </summary>
        public Etc12MusicDownLoad() : base()
        {
        }
        #region ステートマシン

        /// <summary>
        /// EtcMenuルートビュー初期化
        /// </summary>
        public override void etcSubAwake()
        {
            {
                // Panels are found by their absolute path under "Etc" and the anchor name, so
                // renaming anything in the hierarchy breaks this lookup.
                UnityEngine.GameObject obj = UnityEngine.GameObject.Find("Etc/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorLeftTop + "/Etc_MusicDL");
                System.Collections.Generic.List<string> _ObjNameList = new System.Collections.Generic.List<string>
                {
                    "Cmn_Slide01_In",
                    "Cmn_Slide01_Out"
                };
                // MenuGameObject pairs the panel with the animation objects that parent.play later
                // drives with "In" and "Out".
                _musicDL = new MenuGameObject(obj, _ObjNameList);
            }
            {
                UnityEngine.GameObject obj = UnityEngine.GameObject.Find("Etc/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorRightTop + "/Etc_MusicDLMenu");
                System.Collections.Generic.List<string> _ObjNameList = new System.Collections.Generic.List<string>
                {
                    "Cmn_Slide02_In",
                    "Cmn_Slide02_Out"
                };
                _musicDLMenu = new MenuGameObject(obj, _ObjNameList);
            }
            //  ObjRoot(音声DL画面左側スクロール)
            _scrollObj = _musicDL.gameObj.transform.FindChild("Parts/Obj_01").gameObject;
            // The template is hidden so that only the scroll view's clones appear.
            _scrollObj.SetActive(false);
            // 親オブジェクト
            _parent = _musicDL.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link").gameObject;

            //  削除ボタン
            _deleteBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(_musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDelete").gameObject);
            //  全DLボタン
            _allDLBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(_musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDl").gameObject);
            //  表示切替ボタン
            _sortBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(_musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnSort").gameObject);
            // The toggle button and _toggleSprite below sit on the same object; the click handler
            // flips that sprite.
            _sortToggleBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(_musicDLMenu.gameObj.transform.FindChild("Ctrl_PanelSort/Ctrl_BtnSort/Btn_Sort").gameObject);
            // SortSet and the toggle handler both write this sprite, and SortSet always overwrites
            // whatever the toggle last set.
            _toggleSprite = _musicDLMenu.gameObj.transform.FindChild("Ctrl_PanelSort/Ctrl_BtnSort/Btn_Sort").transform.GetComponent<UISprite>();

            // ScrollItemオブジェクト
            Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickEventDelegate>(_scrollObj.transform.FindChild("Ctrl_BtnDelete").gameObject);
            // ScrollSetup reads MenuButtonClickEventDelegate from these two buttons on every
            // cloned cell, so the template must carry the component.
            Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickEventDelegate>(_scrollObj.transform.FindChild("Ctrl_BtnDL").gameObject);

            // The scroll view is told which object holds the cells (ctrlPath) and which panel
            // clips them (panelPath).
            _dlScrollView = Scenes.Common.Util.getComponentToObject<global::Common.Scroll.ScrollViewCustomOmitVertical>(_musicDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject);
            _dlScrollView.ctrlPath = _musicDL.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link").gameObject;
            _dlScrollView.panelPath = _musicDL.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView").gameObject;
            // Obtains the BoxCollider on the scroll view object, presumably so it can receive drag
            // input.
            Scenes.Common.Util.getComponentToObject<UnityEngine.BoxCollider>(_musicDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject);

            // Only one cell type is used, registered under the default parts key that the scroll
            // view looks up when it clones cells.
            System.Collections.Generic.Dictionary<byte, UnityEngine.GameObject> _scrollObjectList = new System.Collections.Generic.Dictionary<byte, UnityEngine.GameObject>();
            _scrollObjectList.Add(global::Common.Scroll.ScrollViewCustomOmitHorizontal.kDefaultPartsKey, _scrollObj);
            _dlScrollView.parts = _scrollObjectList;

            // An empty list here lets etcSubDestroy run safely even if etcSubInit never did.
            _musicData = new System.Collections.Generic.List<MusicDLRapData>();

            // Created early as well; etcSubInit replaces it with a fresh dictionary on each entry.
            _jacketDLDic = new System.Collections.Generic.Dictionary<UITexture, uint>();
        }

        /// <summary>
        /// EtcMenuルートスタート
        /// </summary>
        public override void etcSubStart()
        {
            // Tells the parent menu which Etc screen is active.
            etcSceneName = Etc.kMusicDownLoad;
            PrideRia.Sys.Log("Option:Start");
        }
        /// <summary>
        /// EtcMenu削除
        /// </summary>
        public override void etcSubDestroy()
        {
            // Guards against a second call or a call after etcSubTerminate, which has already set
            // the list to null.
            if (_musicData != null)
            {
                _musicData.Clear();
                _musicData = null;
            }
        }
        /// <summary>
        /// EtcMenu初期化
        /// </summary>
        public override System.Collections.IEnumerator etcSubInit()
        {
            //表示アニメーション
            Scenes.Common.LoadingCtlManager.nowLoadingLightDraw(true);
            PrideRia.Sys.Log("Option:Init");
            // Cleared so that etcSubMain's loop runs again after an earlier back press ended it.
            _sceneMove = false;

            //  ワンラインインフォメーションストップ
            parent.menuCommon.oneLineInfoStop(null);

            // The panel may have been deactivated by an earlier visit; child lookups and
            // animations need it active.
            if (_musicDL.gameObj.activeInHierarchy == false)
            {
                _musicDL.gameObj.SetActive(true);
            }

            // Rebuilt on every entry, because download state, unlock conditions and delivery
            // windows may have changed since the last visit.
            _musicData = new System.Collections.Generic.List<MusicDLRapData>();

            // Tables are read in this order. SongDataCreate skips ids already added, so when a
            // song appears in several tables the first table that admits it wins.
            SongDataCreate(Scenes.Common.DataManager.lowFrequencyData.m_song_normal);
            SongDataCreate(Scenes.Common.DataManager.basicInfoData.master.m_song_special);
            SongDataCreate(Scenes.Common.DataManager.basicInfoData.master.m_song_guerrilla);
            SongDataCreate(Scenes.Common.DataManager.basicInfoData.master.m_song_event);

            foreach (var data_ in _musicData)
            {
                // One jacket load per frame spreads the bundle loading out, instead of stalling a
                // single frame.
                data_.DataInit();
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            // ToList makes a new list, so the loop above finished with the original before it was
            // replaced.
            _musicData = _musicData.Where(d_ => d_.error == false).ToList();

            // The default view is the full list, so _viewList and _musicData now refer to the same
            // object.
            _viewList = _musicData;

            _jacketDLDic = new System.Collections.Generic.Dictionary<UITexture, uint>();
            _jacketCacheDic = new System.Collections.Generic.Dictionary<uint, UnityEngine.Texture>();


            yield return new UnityEngine.WaitForEndOfFrame();
            // Steps ScrollSetup inline instead of starting a separate coroutine, so this method
            // waits for it to finish. Every inner yield, including its WaitForEndOfFrame, becomes
            // one plain frame here.
            System.Collections.IEnumerator er = ScrollSetup(true);
            while (er.MoveNext())
                yield return null;

            // ScrollSetup lifted the input block when it finished; it is set again so input stays
            // blocked until the intro animations end.
            Scenes.Common.NoTouchManager.noTouchEnable(true);

            parent.menuCommon.oneLineInfoEntry(new System.Collections.Generic.Dictionary<string, string>
            {
                { "musicDL", Scenes.Common.StringIchuManager.getString(LSE.enStr.Etc_Etc_Announce_MusicDL) }
            }, null);
            // Starts in the "All" filter with the toggle sprite set to "Etc_BtnSort_1".
            SortSet(Sort.kAll, true);

            #region withwindow

            //楽曲全て削除ボタン
            _deleteBtn.clickAction(() =>
            {
                Scenes.Common.NoTouchManager.noTouchEnable(true);
                // The confirmation text is formatted with the number of downloaded songs in the
                // current view, which is how many files the yes branch will delete.
                window12Create("MusicAllDelCheck",
                    PrideRia.StringManager.GetInstance().getString(12538),
                    string.Format(PrideRia.StringManager.GetInstance().getString(12051), _viewList.Where(d => d.isHad == true).Count())
                    , delegate (bool btn_)
                    {
                        // btn_ comes from window12Create: true from the button with key 8, false
                        // from key 16.
                        if (btn_)
                        {
                            System.Collections.Generic.List<string> fileList = new System.Collections.Generic.List<string>();
                            //acb削除リスト作成
                            foreach (var d in _viewList.Where(d => d.isHad == true))
                            {
                                PrideRia.Sys.Log("楽曲ID:" + d.musicNameId.ToString());
                                // The file name comes from the song name id: (id - 100001) / 100
                                // in uint arithmetic, so 100201 gives 2 and 100250 gives 2 as
                                // well, and both map to the same file. Ids below 100001 would wrap
                                // around as uint.
                                fileList.Add(string.Format(Scenes.Common.ConstManager.kIngameSongDataList, (d.musicNameId - 100001) / 100) + ".acb");
                            }
                            //ゲージウィンドウへ引渡し
                            StartCoroutine(GageDeleteWindow(fileList, delegate
                            {
                                // After deleting, the screen goes back to "All" and the unfiltered
                                // list. ScrollSetup rechecks every file, so isHad is correct
                                // again.
                                SortSet(Sort.kAll, true);
                                _viewList = _musicData;
                                StartCoroutine(ScrollSetup(true));
                            }));
                        }
                        else { Scenes.Common.NoTouchManager.noTouchEnable(false); }
                    });
            });
            //楽曲全てDLボタン
            _allDLBtn.clickAction(() =>
            {
                // Input stays blocked until the download window reports back, either through the
                // success path's ScrollSetup or the else branch.
                Scenes.Common.NoTouchManager.noTouchEnable(true);
                System.Collections.Generic.List<uint> _ids = new System.Collections.Generic.List<uint>();
                // Only songs in the current view whose files are missing are requested, so the
                // result depends on the active filter.
                foreach (MusicDLRapData d in _viewList)
                {
                    if (d.isHad == false)
                    {
                        _ids.Add(d.musicNameId);
                    }
                }
                // end_ is true when the download finished. Then every row is rechecked through
                // ScrollSetup; otherwise input is simply unblocked.
                Scenes.Common.ResourceManager.MusicDownloadWindow(_ids, delegate (bool end_)
                {
                    if (end_)
                    {
                        SortSet(Sort.kAll, true);
                        _viewList = _musicData;
                        StartCoroutine(ScrollSetup(true));
                    }else { Scenes.Common.NoTouchManager.noTouchEnable(false); }
                });
            });

            //  ソートウィンドウ
            _sortBtn.clickAction(() =>
            {
                Scenes.Common.NoTouchManager.noTouchEnable(true);

                // The filter window's name is used both to find its body for button lookups and to
                // close it.
                string windowName = "Etc_Sort";
                string titleName = PrideRia.StringManager.GetInstance().getString(12517);

                // The window's button with key 1 just closes it. The final delegate unblocks input
                // whenever the window closes, including after a filter button is used.
                Scenes.Common.WindowManager.boxOpenId11(windowName, titleName, (UnityEngine.GameObject)UnityEngine.Resources.Load("Data/UI/Etc/Etc_LinkWinM4") as UnityEngine.GameObject, Scenes.Common.WindowManager.scrollType.kScroll02, new System.Collections.Generic.Dictionary<int, System.Action>()
                {
                    { 1, new System.Action(delegate{Scenes.Common.WindowManager.close(windowName); }) }
                }, delegate
                {
                    PrideRia.Sys.Log("終了処理");
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                });
                // The three filter buttons are fetched from the window body, which exists only
                // after boxOpenId11 has returned.
                Scenes.Menu.MenuButtonClickAction _orderBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn01").gameObject);
                Scenes.Menu.MenuButtonClickAction _noDownloadBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject);
                Scenes.Menu.MenuButtonClickAction _downloadedBtn = Scenes.Common.Util.getComponentToObject<Scenes.Menu.MenuButtonClickAction>(Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject);

                //楽曲一覧
                _orderBtn.clickAction(() =>
                {
                    // Each filter button resets the order toggle through SortSet and builds a new
                    // list sorted by song name id, so _viewList is no longer the same object as
                    // _musicData.
                    Scenes.Common.NoTouchManager.noTouchEnable(true);
                    SortSet(Sort.kAll, true);
                    // Unlike the initial view, this is an ascending copy, so a later Reverse does
                    // not touch _musicData.
                    _viewList = _musicData.OrderBy(d => d.musicNameId).ToList();
                    StartCoroutine(ScrollSetup(true));
                    Scenes.Common.WindowManager.close(windowName);
                });
                // If every song is downloaded, the "not downloaded" button is dimmed and its
                // collider disabled, and no handler is attached. This checks _musicData, not the
                // current view.
                if (_musicData.Any(music => music.isHad == false) == false)
                {
                    Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                    Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn02").gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                }
                else
                {
                    //未DL楽曲一覧
                    _noDownloadBtn.clickAction(() =>
                    {
                        Scenes.Common.NoTouchManager.noTouchEnable(true);
                        // Records kNoDownload so that a later single download rebuilds this
                        // filtered list in OnClickAct instead of patching the cell.
                        SortSet(Sort.kNoDownload, true);
                        _viewList = _musicData.Where(d => d.isHad == false).OrderBy(d => d.musicNameId).ToList();
                        StartCoroutine(ScrollSetup(true));
                        Scenes.Common.WindowManager.close(windowName);
                    });
                }
                // Same rule for the "downloaded" button: with no downloaded songs at all it is
                // dimmed and cannot be clicked.
                if (_musicData.Any(music => music.isHad) == false)
                {
                    Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                    Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_BtnSort/Ctrl_Btn03").gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                }
                else
                {
                    //DL済み楽曲一覧
                    _downloadedBtn.clickAction(() =>
                    {
                        Scenes.Common.NoTouchManager.noTouchEnable(true);
                        // Records kDownloaded so that a later single delete removes the row by
                        // rebuilding the list.
                        SortSet(Sort.kDownloaded, true);
                        _viewList = _musicData.Where(d => d.isHad == true).OrderBy(d => d.musicNameId).ToList();
                        StartCoroutine(ScrollSetup(true));
                        Scenes.Common.WindowManager.close(windowName);
                    });
                }
            });
            #endregion withwindow

            #region orderByBtan
            // Flips the order shown. It reverses _viewList in place and redraws from a reset
            // scroll position. SortSet sets the sprite back to "Etc_BtnSort_1" on the next filter
            // change, whatever the order was.
            _sortToggleBtn.clickAction(() =>
           {
               Scenes.Common.NoTouchManager.noTouchEnable(true);

               //ボタン画像変更コード
               _toggleSprite.spriteName = _toggleSprite.spriteName == "Etc_BtnSort_0" ? "Etc_BtnSort_1" : "Etc_BtnSort_0";
               //リストを反転
               _viewList.Reverse();
               //リストから更新
               StartCoroutine(ScrollSetup(true));
           });
            #endregion orderByBtan

            //表示アニメーション終了
            Scenes.Common.LoadingCtlManager.nowLoadingLightDraw(false);

            yield return null;
            // The two panels and the announce panel animate in one frame apart; the loop below
            // waits until every animation the parent tracks has ended.
            parent.play(_musicDL, "In");
            yield return null;
            parent.play(_musicDLMenu, "In");
            yield return null;
            parent.play(parent.menuCommon.announcePanel, "In");
            yield return null;
            while (!parent.isAllAnmEnd()) { yield return null; }
            yield return null;
            // The one-line info entry registered above under the key "musicDL" starts playing only
            // after the panels are in place.
            parent.menuCommon.oneLineInfoPlay("musicDL", delegate { });
            Scenes.Common.NoTouchManager.noTouchEnable(false);
        }

        /// <summary>
        /// Etcメニュールート常時処理
        /// </summary>
        public override System.Collections.IEnumerator etcSubMain()
        {            
            // Runs for as long as the screen is the active main loop. Either a back press
            // (_sceneMove) or a change in the parent's status ends it.
            while (!_sceneMove && parent.status == SubMenuBase.kStatus._kMainLoop)
            {
                if (_jacketDLDic.Count > 0)
                {
                    // Takes one queued entry per frame, so many jackets load spread over many
                    // frames.
                    System.Collections.Generic.KeyValuePair<UITexture, uint> tmp = _jacketDLDic.First();

                    // A texture whose cell has already gone compares equal to null under Unity's
                    // rules; its entry is dropped without loading anything.
                    if (tmp.Key != null)
                    {
                        // The cache means a repeated jacket id costs only one bundle load.
                        if (!_jacketCacheDic.ContainsKey(tmp.Value))
                            _jacketCacheDic[tmp.Value] = Scenes.Common.ResourceManager.load2(string.Format("Jacket_{0:00000}", tmp.Value % 100000)).LoadAsset(string.Format("Jacket_S_{0:00000}", tmp.Value % 100000)) as UnityEngine.Texture;
                        tmp.Key.mainTexture = _jacketCacheDic[tmp.Value];

                        PrideRia.Sys.Log("LoadTex:" + string.Format("Jacket_S_{0:00000}", tmp.Value % 100000));
                        // Hides the loading indicator on the texture's object once its jacket is
                        // set.
                        Scenes.Common.LoadingCtlManager.connectingLightDraw(tmp.Key.gameObject, false);
                    }
                    // The entry is removed in both cases, so an entry with a null texture does not
                    // block the queue.
                    _jacketDLDic.Remove(tmp.Key);
                }
                yield return null;
            }
        }

        /// <summary>
        /// EtcMenu終了処理
        /// </summary>
        public override System.Collections.IEnumerator etcSubTerminate()
        {
            // Stops the one-line info before the panels slide out.
            parent.menuCommon.oneLineInfoStop(null);

            parent.play(_musicDL, "Out");
            yield return null;
            parent.play(_musicDLMenu, "Out");
            yield return null;
            parent.play(parent.menuCommon.announcePanel, "Out");
            yield return null;
            //正常終了時はアニメーションを待たず直行
            if (!parent.menuCommon.isClickAction)
            {
                yield return null;
                while (!parent.isAllAnmEnd()) { yield return null; }
            }

            // Every collection is released here. All four are created in etcSubInit, which
            // therefore must run before this method.
            _jacketDLDic.Clear();
            _jacketDLDic = null;

            _jacketCacheDic.Clear();
            _jacketCacheDic = null;

            _musicData.Clear();
            _musicData = null;

            // When _viewList is the same object as _musicData, it was already cleared just above,
            // and clearing it again has no further effect.
            _viewList.Clear();
            _viewList = null;
        }
        /// <summary>
        /// Back処理
        /// </summary>
        public override void backButtonAcitonFunc()
        {
            // Stops etcSubMain's loop before the parent switches back to the Etc root screen.
            _sceneMove = true;
            parent.etcSceneChange(Etc.kRoot);
        }
        #endregion ステートマシン
        /// <summary>
        /// Rebuilds the list from _viewList. reset is passed to the scroll view as createInitReset;
        /// every call in this file passes true except the filtered-view refreshes in OnClickAct.
        /// </summary>
        private System.Collections.IEnumerator ScrollSetup(bool reset = true)
        {
            // Input stays blocked for the whole rebuild and is released on the last line.
            Scenes.Common.NoTouchManager.noTouchEnable(true);

            //  スクロールビューを更新
            foreach (var val in _viewList)
                val.IsHadUpdate();

            // Enables or dims the two "all" buttons from the refreshed flags of the current view.
            AllBtnUpdate();

            yield return null;

            // With an empty view, the scroll view and scroll bar are hidden instead of being
            // created with max 0.
            if (_viewList.Count > 0)
            {
                _musicDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject.SetActive(true);
                _musicDL.gameObj.transform.FindChild("ScrollBar").gameObject.SetActive(true);
                yield return null;

                _dlScrollView.createInitReset = reset;
                // max sets how many indices the create callback may be asked for: 0 to
                // _viewList.Count - 1.
                _dlScrollView.max = _viewList.Count;

                _dlScrollView.create((UnityEngine.GameObject obj_, int index_) =>
                {
                    // Cells are reused, so the callback is called again whenever a cell shows a
                    // different row, and every button state and handler is reset here.
                    MusicDLRapData data = _viewList[index_];
                    data.DataSet(obj_);
                    // NGUI's EventDelegate finds OnClickAct by name, and parameters 0 and 1 fill
                    // its cell_ and data_ arguments. Renaming that method or changing its
                    // signature breaks both buttons silently.
                    EventDelegate ev = new EventDelegate(this, "OnClickAct");
                    ev.parameters[0].value = obj_;
                    ev.parameters[1].value = data;

                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(data.isHad == true);
                    // The handler list is cleared before adding, so a reused cell does not keep
                    // handlers bound to earlier rows.
                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onClick.Clear();
                    obj_.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onClick.Add(ev);
                    // Both buttons share the same handler, and only the one that fits the row's
                    // download state is shown; OnClickAct branches on isHad again.
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(data.isHad == false);
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onClick.Clear();
                    obj_.transform.FindChild("Ctrl_BtnDL").gameObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onClick.Add(ev);
                    obj_.SetActive(true);
                });

                // init runs a frame after create, once the cloned cells exist.
                yield return new UnityEngine.WaitForEndOfFrame();
                _dlScrollView.init();
            }
            else
            {
                _musicDL.gameObj.transform.FindChild("Ctrl_ScrollView").gameObject.SetActive(false);
                _musicDL.gameObj.transform.FindChild("ScrollBar").gameObject.SetActive(false);
            }

            yield return null;
            Scenes.Common.NoTouchManager.noTouchEnable(false);
        }

        /// <summary>
        /// Handles one row's button. A downloaded song asks for confirmation and then deletes its
        /// file; a missing song opens the download window. Both paths then refresh according to
        /// _nowSort.
        /// </summary>
        public void OnClickAct(UnityEngine.GameObject cell_, MusicDLRapData data_)
        {
            Scenes.Common.NoTouchManager.noTouchEnable(true);
            if (data_.isHad == true)
            {
                // window12Create blocks input and lifts the block when the window closes, so the
                // no branch needs no handling here.
                window12Create("MusicDelCheck", PrideRia.StringManager.GetInstance().getString(12537), PrideRia.StringManager.GetInstance().getString(12050)
                    , delegate (bool btn_)
                    {
                        if (btn_)
                        {
                            PrideRia.Sys.Log("楽曲ID:" + data_.musicNameId.ToString());
                            //楽曲オーディオブック削除
                            System.Collections.Generic.List<string> fileList = new System.Collections.Generic.List<string>();
                            // Same id-to-file mapping as the delete-all path; for example, 100305
                            // gives (100305 - 100001) / 100 = 3.
                            fileList.Add(string.Format(Scenes.Common.ConstManager.kIngameSongDataList, (data_.musicNameId - 100001) / 100) + ".acb");

                            // ゲージウィンドウへ引渡し
                            StartCoroutine(GageDeleteWindow(fileList, delegate
                            {
                                // data_ comes from _viewList, whose items all come from
                                // _musicData, so Find returns data_ itself and both lines set the
                                // same object.
                                _musicData.Find(d_ => d_ == data_).isHad = false;
                                data_.isHad = false;

                                // In "All" the row stays in the list, so only the cell is patched.
                                // In a filtered view the row no longer matches the filter, so the
                                // list is rebuilt and the row disappears.
                                switch(_nowSort)
                                {
                                    case (uint)Sort.kAll:
                                        // These lines repeat the button, colour and icon rules
                                        // from ScrollSetup and DataSet for the cell that was
                                        // clicked.
                                        cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(data_.isHad == false);
                                        cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(data_.isHad == true);
                                        cell_.transform.FindChild("Ctrl_ImgJacket").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = data_.isHad ? 0 : 1;
                                        cell_.transform.FindChild("Ctrl_Icon").gameObject.SetActive(data_.isHad == false);
                                        // The "all" buttons are refreshed here as well, because
                                        // deleting the last downloaded song must dim the
                                        // delete-all button.
                                        AllBtnUpdate();
                                        break;
                                    case (uint)Sort.kNoDownload:
                                        // The filtered list is built again from _musicData with
                                        // the flag just set, sorted by id as the filter button
                                        // does.
                                        _viewList = _musicData.Where(d => d.isHad == false).OrderBy(d => d.musicNameId).ToList();
                                        StartCoroutine(ScrollSetup(false));
                                        break;
                                    case (uint)Sort.kDownloaded:
                                        _viewList = _musicData.Where(d => d.isHad == true).OrderBy(d => d.musicNameId).ToList();
                                        StartCoroutine(ScrollSetup(false));
                                        break;
                                }
                            }));
                        }
                    });

            }
            else //DLボタンから飛ぶ先の警告ウィンドウ
            {
                // On a finished download, the flag is set directly instead of through IsHadUpdate,
                // and the same three-way refresh as for a delete follows.
                Scenes.Common.ResourceManager.openIngameMusicDownloadWindow(data_.musicNameId, delegate (bool end_)
                {
                    if (end_)
                    {
                        _musicData.Find(d_ => d_ == data_).isHad = true;
                        data_.isHad = true;

                        switch (_nowSort)
                        {
                            case (uint)Sort.kAll:
                                cell_.transform.FindChild("Ctrl_BtnDL").gameObject.SetActive(data_.isHad == false);
                                cell_.transform.FindChild("Ctrl_BtnDelete").gameObject.SetActive(data_.isHad == true);
                                cell_.transform.FindChild("Ctrl_ImgJacket").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = data_.isHad ? 0 : 1;
                                cell_.transform.FindChild("Ctrl_Icon").gameObject.SetActive(data_.isHad == false);
                                AllBtnUpdate();
                                break;
                            case (uint)Sort.kNoDownload:
                                _viewList = _musicData.Where(d => d.isHad == false).OrderBy(d => d.musicNameId).ToList();
                                StartCoroutine(ScrollSetup(false));
                                break;
                            case (uint)Sort.kDownloaded:
                                _viewList = _musicData.Where(d => d.isHad == true).OrderBy(d => d.musicNameId).ToList();
                                StartCoroutine(ScrollSetup(false));
                                break;
                        }
                    }
                    // Input is unblocked whether or not the download finished.
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                }, null, true, false);
            }
        }

        /// <summary>
        /// 音楽削除完了ウィンドウ
        /// </summary>
        /// <param name="fileList_">ファイルリスト</param>
        /// <param name="endDelegate_">終了処理</param>
        public System.Collections.IEnumerator GageDeleteWindow(System.Collections.Generic.List<string> fileList_, System.Action endDelegate_)
        {
            // Deletes the given files behind a progress gauge, then shows a completion window
            // whose close handler is endDelegate_. An empty list deletes nothing and leaves the
            // gauge at 0, but the completion window still appears.
            Scenes.Common.NoTouchManager.noTouchEnable(true);
            //ウィンドウゲージ
            string windowName = "DelGageWindow";

            // Three frames pass before the gauge window opens, giving the confirmation window time
            // to close.
            yield return null;
            yield return null;
            yield return null;
            Scenes.Common.WindowManager.boxOpenId42(windowName, PrideRia.StringManager.GetInstance().getString(12539),
                 UnityEngine.Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL") as UnityEngine.GameObject,
                 Scenes.Common.WindowManager.scrollType.kScroll03,
                 new System.Collections.Generic.Dictionary<int, System.Action>(),
                 delegate { });

            // The gauge starts at 0. The byte label shows "0" and the total file count, and the
            // warning label is hidden.
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Gage").gameObject.GetComponent<UISprite>().fillAmount = 0;
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Label_Percent").gameObject.GetComponent<UILabel>().text = string.Format(Scenes.Common.StringIchuManager.getString(12702), "0");
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Label_Byte").gameObject.GetComponent<UILabel>().text = string.Format(Scenes.Common.StringIchuManager.getString(12708), "0", fileList_.Count.ToString());
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/LabelS_DL1").gameObject.GetComponent<PrideRia.LabelAttachString>().StringId = 12707;
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("LabelS_DL_Txt").gameObject.GetComponent<PrideRia.LabelAttachString>().StringId = 12052;
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/LabelS_DL1").gameObject.GetComponent<PrideRia.LabelAttachString>().enabled = true;
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("LabelS_DL_Txt").gameObject.GetComponent<PrideRia.LabelAttachString>().enabled = true;
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/LabelS_DL_Warning").gameObject.SetActive(false);
            float gage = 0;

            yield return null;
            // The animators use unscaled time, so they keep playing even if the game's time scale
            // is 0.
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<UnityEngine.Animator>().Play("Downlording_Loop");
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<UnityEngine.Animator>().updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<UnityEngine.Animator>().Play("Star_Loop");
            Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<UnityEngine.Animator>().updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;

            yield return null;
            //スリープモードの解除
            UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

            uint completeFile = 0;

            // The gauge is shown for two seconds before the first file is deleted.
            yield return new UnityEngine.WaitForSeconds(2f);

            foreach (var file in fileList_)
            {
                Scenes.Common.ResourceManager.FileDelete(file);
                completeFile++;
                // The gauge fraction is files done over total. With 3 files it reads 1/3 (33%),
                // 2/3 (66%) and 3/3 (100%); the int cast truncates.
                gage = (float)completeFile / fileList_.Count;
                int par = (int)(gage * 100);

                // Clamps the percentage at 100.
                par = par <= 100 ? par : 100;
                Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Label_Percent").gameObject.GetComponent<UILabel>().text = string.Format(Scenes.Common.StringIchuManager.getString(12702), par);
                Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Gage").gameObject.GetComponent<UISprite>().fillAmount = gage;
                Scenes.Common.WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Label_Byte").gameObject.GetComponent<UILabel>().text = string.Format(Scenes.Common.StringIchuManager.getString(12708), completeFile, fileList_.Count);
                PrideRia.Sys.Log("FileDelete:" + completeFile.ToString("0000") + "/" + fileList_.Count.ToString("0000"));

                // One file per frame, so each gauge update is drawn.
                yield return null;
            }
            //スリープモードに戻す
            UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;

            yield return new UnityEngine.WaitForSeconds(0.75f);

            // The gauge closes 0.75 seconds after the last file.
            Scenes.Common.WindowManager.close(windowName);

            yield return null;
            yield return null;
            yield return null;

            //削除終了確認ウィンドウ
            Scenes.Common.WindowManager.boxOpenId02("Etc_DeleteEnd", PrideRia.StringManager.GetInstance().getString(12540), PrideRia.StringManager.GetInstance().getString(12053), Scenes.Common.WindowManager.scrollType.kScroll02, new System.Collections.Generic.Dictionary<int, System.Action>()
            {
                { 4, new System.Action(delegate{Scenes.Common.WindowManager.close("Etc_DeleteEnd"); }) }
            }, endDelegate_);
        }








        /// <summary>
        /// Enables or dims the delete-all and download-all buttons from the current view only:
        /// delete-all needs at least one downloaded song, download-all at least one missing song.
        /// Index 0 is normal and 1 is dimmed, and the collider is disabled along with the dimming.
        /// </summary>
        private void AllBtnUpdate()
        {
            if (_viewList.Any(music => music.isHad == true))
            {
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
            }
            else
            {
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDelete").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
            }
            if (_viewList.Any(music => music.isHad == false))
            {
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDl").gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDl").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
            }
            else
            {
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDl").gameObject.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                _musicDLMenu.gameObj.transform.FindChild("Ctrl_BtnDl").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
            }
        }
        /// <summary>
        /// Opens a yes/no confirmation. The button with key 8 calls btn_(true) and the one with key
        /// 16 calls btn_(false), and both close the window. The closing delegate then runs close_
        /// if one was given and lifts the input block.
        /// </summary>
        private void window12Create(string windowName_, string titleName_, string windowTitleName_, System.Action<bool> btn_, System.Action close_ = null)
        {
            Scenes.Common.NoTouchManager.noTouchEnable(true);
            Scenes.Common.WindowManager.boxOpenId12(windowName_, titleName_, windowTitleName_, Scenes.Common.WindowManager.scrollType.kScroll02, new System.Collections.Generic.Dictionary<int, System.Action>()
                {
                    { 8, new System.Action(delegate{btn_(true); Scenes.Common.WindowManager.close(windowName_); }) },
                    { 16, new System.Action(delegate{btn_(false);Scenes.Common.WindowManager.close(windowName_); }) }
                }, delegate
                {
                    PrideRia.Sys.Log("終了処理");
                    if (close_ != null) close_();
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                }, null, null);
        }

        /// <summary>
        /// Adds to _musicData every song in the table that is not already there and that the player
        /// may download. Songs absent from the resource list, or listed with a "d" value other than
        /// 255, are checked further. A song already cleared (clear_flag 1 for its song_id) is added
        /// without the unlock and schedule checks; every other song must also pass its unlock rule,
        /// date range, weekday and hour checks.
        /// </summary>
        private void SongDataCreate(System.Collections.Generic.Dictionary<string, global::Common.Data.Server.Common.SpecialSongListData> song_)
        {
            foreach (global::Common.Data.Server.Common.SpecialSongListData current in song_.Values)
            {
                // This id check is what makes the earlier tables in etcSubInit take priority.
                if (_musicData.Any(data_ => data_.musicNameId == current.song_name_id)) continue;

                //readme内にない場合
                string filename = string.Format(Scenes.Common.ConstManager.kIngameSongDataList, (current.song_name_id - 100001) / 100) + ".acb";
                // Same id-to-file mapping as the delete paths; for example, 100305 gives file
                // index 3. A resource-list entry with d equal to 255 excludes the song.
                if (Scenes.Common.ResourceManager.resourceListJsonData.j.ContainsKey(filename) && Scenes.Common.ResourceManager.resourceListJsonData.j[filename].d == 255)
                {
                    continue;
                }

                //userStatus.u_song: ダウンロード曲のリスト検索 スペシャル楽曲などclear_flag３の可能性もある
                if (Scenes.Common.DataManager.basicInfoData.user.u_song.ContainsKey(current.song_id.ToString()))
                {
                    // Any one record for this song_id with clear_flag 1 is enough. Records with
                    // other flags fall through to the unlock checks.
                    if (Scenes.Common.DataManager.basicInfoData.user.u_song[current.song_id.ToString()].Values.Any(us_ => us_.clear_flag == 1))
                    {
                        // continue skips the unlock, date, weekday and hour checks for songs the
                        // player has already cleared.
                        _musicData.Add(new MusicDLRapData(current.song_name_id, current.group_id));
                        continue;
                    }
                }
                //ストーリー開放楽曲判定処理
                if (current.song_open_type == 0)
                {
                }
                else if (current.song_open_type == 1)
                {
                    //player_rank処理
                    if (current.song_open_value != null)
                        if (Scenes.Common.DataManager.userStatus.player_rank < current.song_open_value)
                            continue;
                }
                else if (current.song_open_type == 2)
                {
                    //ストーリー開放楽曲判定処理                        
                    if (!Scenes.Common.DataManager.storyClearIs(current.song_open_value, current.song_open_value_2))
                        continue;
                }

                //配信時間内かどうか調べる
                if (!Scenes.Common.TimeManager.dayActive(current.op_date, current.ed_date))
                {
                    // op_date and ed_date bound the delivery period; songs outside it are skipped.
                    PrideRia.Sys.Log("配信時間外"); continue;
                }

                //曜日判定
                int weekInt = int.Parse(current.week_object);
                // week_object is also passed through int.Parse just above, which throws on a
                // non-numeric value and would stop the whole list from being built.
                if (!Scenes.Common.Util.dayObjectToDecision(current.week_object))
                {
                    PrideRia.Sys.Log("曜日時間外"); continue;
                }

                //時間判定
                if (!Scenes.Common.Util.timeObjectToDecision(current.hour_object))
                {
                    // hour_object restricts the hours when the song is offered.
                    PrideRia.Sys.Log("配信オブジェクト外"); continue;
                }

                // Reached only by songs that passed every check above.
                _musicData.Add(new MusicDLRapData(current.song_name_id, current.group_id));
            }
        }
        /// <summary>
        /// Records the active filter and updates its label. OrderBy_ picks the toggle sprite, and
        /// every call in this file passes true, so each filter change resets it to "Etc_BtnSort_1".
        /// </summary>
        private void SortSet(Sort setSort_, bool OrderBy_)
        {
            _toggleSprite.spriteName = OrderBy_ ? "Etc_BtnSort_1" : "Etc_BtnSort_0";
            _nowSort = (uint)setSort_;
            // The Sort value is used directly as the string id for the filter label.
            _musicDLMenu.gameObj.transform.FindChild("Ctrl_PanelSort/SortPanel/Label_Sort").gameObject.GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString(_nowSort);
        }
    }
}
