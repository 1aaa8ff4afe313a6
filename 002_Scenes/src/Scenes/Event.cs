/*
 * Runs the song-selection step of a bingo event. awake builds three parts: the difficulty button
 * bar, a mini bingo card with one panel per place, and a vertical song list. RatorInit shows them
 * and fills the list from the card's place and the chosen song difficulty.
 * EventBingoSelectDifficultyClass turns the card's bingo difficulty into a row of song
 * difficulties, and EventBingoSelectMusicListClass keeps event songs per place and per song
 * difficulty. Clicks reach the two ClickAction overloads through their type constants, and row
 * indexes in _listSongData match the scroll rows and the action indexes. Picking the centred song
 * starts the move-support rator, and TerminateAddProcess copies that song into EventRapData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.RapData;
using Common.Scroll;
using Common.Data.Server;
using Common.Data.Server.Common;
using Scenes.Menu;
using Scenes.Menu.SubMenu;
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine;

namespace Scenes
{
    namespace Event
    {
        public partial class Event : Scenes.Menu.SubMenuCommon
        {
            private partial class EventBingo : IEvent
            {
               
                private partial class EventBingoSelect : EventBingoSC
                {
                    public const string kAnnounceKey = "EventBingoSelect";
                    /// <summary>
                    /// Template for the difficulty button object names; Common.Util.replaceMulti
                    /// fills the placeholder with the button number from 1 to _kSelBtnCount.
                    /// </summary>
                    private const string _kSelBtnName = "Ctrl_Btn{0}";
                    /// <summary>
                    /// Sprite name template with two slots: the song difficulty number, and "1" for
                    /// the lit sprite or "0" for the unlit one.
                    /// </summary>
                    private const string _kSelBtnSpriteName = "Event_BtnLv{0}_{1}";
                    private const string _kCtrlBingoMiniName = "Ctrl_BingoMini";
                    private const string _kCtrlUnitName = "Ctrl_Unit/Label_UnitName";
                    /// <summary>
                    /// Action type codes stored in each action's type field and switched on in
                    /// ClickAction. Arrow, detail and move-live come through the
                    /// EventBingoSCActionClass overload; difficulty comes through the button-action
                    /// overload.
                    /// </summary>
                    private const int _kActionIndexArrow = 0;
                    private const int _kActionIndexDifficulty = 1;
                    private const int _kActionIndexDetail = 2;
                    private const int _kActionIndexMoveLive = 3;
                    /// <summary>
                    /// Arrow indexes; up makes ClickAction scroll by a positive amount and down by
                    /// a negative one.
                    /// </summary>
                    private const int _kArrowIndexUp = 0;
                    private const int _kArrowIndexDown = 1;
                    /// <summary>
                    /// Multiplied by the screen aspect ratio in awake to give _scrollViewPlusValue,
                    /// the distance one arrow click scrolls the list.
                    /// </summary>
                    private const float _kBaseScrollValue = 1.67f;
                    /// <summary>
                    /// Number of difficulty buttons in the bar; loops run 1..4 over it, and init
                    /// hides the buttons the card's difficulty does not use.
                    /// </summary>
                    private const int _kSelBtnCount = 4;
                    //フィールド
                    private MenuGameObject _mgoBingoSelBtnLv;
                    /// <summary>
                    /// The mini card object; it holds the Link_ListBingoPanel parent for the place
                    /// panels, the Ctrl_Panel detail object and the Ctrl_Huki balloon.
                    /// </summary>
                    private MenuGameObject _mgoBingoMini;
                    /// <summary>
                    /// The song list object; it carries the ScrollViewCustomOmitVertical component,
                    /// the arrow animator and the BoxCollider that arrow clicks turn off.
                    /// </summary>
                    private MenuGameObject _mgoListMusic;
                    /// <summary>
                    /// One card panel per place. A card's placeId from 1 to 3 picks entry placeId -
                    /// 1, and only that panel is active.
                    /// </summary>
                    private GameObject[] _panelList;
                    /// <summary>
                    /// The place panel chosen the first time RatorInit runs. It is kept when
                    /// returning from a live, so later panel animations target the same card.
                    /// </summary>
                    private GameObject _useBingoCardObject;
                    private ScrollViewCustomOmitVertical _vertical;
                    private UICenterOnChild _centerOn;
                    private UIScrollView _scrollview;
                    private BoxCollider _boxColider;
                    private Animator _animArrow;
                    private EventBingoSelectArrowClass _arrowUp;
                    private EventBingoSelectArrowClass _arrowDown;
                    private EventBingoSelectWidgetClass _widgetClass;
                    private EventBingoSelectDifficultyClass _selectDifficulty;
                    private EventBingoSelectMusicListClass _musicLibrary;
                    /// <summary>
                    /// Last row UICenterOnChild reported. ScrollViewInit clears it so the next
                    /// center event refreshes the arrows even if the same row is centred again.
                    /// </summary>
                    private GameObject _centerBeforeObject;
                    /// <summary>
                    /// Songs for the current place and song difficulty; entry i feeds scroll row i
                    /// and is read back through an action's index.
                    /// </summary>
                    private List<EventBingoSelectMusicListClass.SongData> _listSongData;
                    /// <summary>
                    /// Set by TerminateAddProcess when leaving for a live. The next RatorInit then
                    /// skips the rebuild and only replays the clear animation, and clears the flag
                    /// at its end.
                    /// </summary>
                    private bool _isSupportBack;
                    private float _scrollViewPlusValue;
                    /// <summary>
                    /// Jacket textures keyed by song_name_id, so each jacket is loaded once even
                    /// when rows are rebuilt; destroy empties it.
                    /// </summary>
                    private Dictionary<uint, Texture> _jacketTexture;
                    /// <summary>
                    /// Wraps one list arrow: its sprite and collider are shown or hidden together,
                    /// and a click reaches ClickAction as type _kActionIndexArrow with the arrow
                    /// index.
                    /// </summary>
                    private class EventBingoSelectArrowClass
                    {
                        private UISprite _sprite;
                        private BoxCollider _colider;
                        private UIButton _button;
                        public EventBingoSelectArrowClass(EventBingo.EventBingoSC main_, GameObject obj_, int index_)
                        {
                            _sprite = obj_.GetComponent<UISprite>();
                            _colider = obj_.GetComponent<BoxCollider>();
                            // The callback is attached before type and index are set; that works
                            // because click reads the action's fields when the user taps, not when
                            // it is attached.
                            EventBingoSCActionClass action = new EventBingoSCActionClass(main_);
                            Common.Util.attachClickEventToObject(obj_, new EventDelegate.Callback(action.click));
                            action.type = EventBingoSelect._kActionIndexArrow;
                            action.index = index_;
                            _button = obj_.GetComponent<UIButton>();
                        }
                        /// <summary>
                        /// Hiding turns off both the sprite and the collider so a hidden arrow
                        /// cannot be tapped. The colour goes back to white either way.
                        /// </summary>
                        public void activate(bool val_)
                        {
                            _sprite.enabled = val_;
                            _colider.enabled = val_;
                            _sprite.color = Color.white;
                            // A hidden button is forced to its Normal state at once, so it does
                            // not keep a pressed or hover tint when it is shown again.
                            if(!val_)
                            {
                                _button.SetState(UIButtonColor.State.Normal, true);
                            }
                        }
                    }
                    /// <summary>
                    /// Maps the card's bingo difficulty to its list of song difficulties, shows one
                    /// button per entry, and tracks which position is lit or whether the choice is
                    /// fixed.
                    /// </summary>
                    private class EventBingoSelectDifficultyClass
                    {
                        /// <summary>
                        /// Key is bingo_difficulty from master data; value is its comma list of
                        /// song difficulty ids, e.g. "2,3,4" becomes {2,3,4}. The position in that
                        /// array is the button position.
                        /// </summary>
                        public Dictionary<byte, byte[]> difficultyDivide { get; private set; }
                        private EventBingoSelect _main;
                        private GameObject _object;
                        private struct EventBingoSelectDifficultySiwtch
                        {
                            public string on;
                            public string off;
                        }
                        /// <summary>
                        /// Song difficulty 1.._kSelBtnCount mapped to its lit and unlit sprite
                        /// names; display reads it with the song difficulty stored in
                        /// difficultyDivide.
                        /// </summary>
                        private Dictionary<int, EventBingoSelectDifficultySiwtch> _difficultyList;
                        private List<UISprite> _spriteList;
                        private List<EventBingoSCButtonActionClass> _actionList;
                        /// <summary>
                        /// -1 after init means no button is lit, so the first display(0) always
                        /// goes ahead.
                        /// </summary>
                        private int _activeIndex;
                        private byte _useDifficulty;
                        /// <summary>
                        /// Set by displayFix; while true, display ignores every click.
                        /// </summary>
                        private bool _fix;
                        public EventBingoSelectDifficultyClass(GameObject obj_, EventBingoSelect main_)
                        {
                            _object = obj_;
                            _difficultyList = new Dictionary<int, EventBingoSelectDifficultySiwtch>();
                            _spriteList = new List<UISprite>();
                            _actionList = new List<EventBingoSCButtonActionClass>();
                            // For button i this builds both sprite names, finds the Btn sprite
                            // under Ctrl_Btn i, and attaches a difficulty action to the sprite's
                            // parent object.
                            for (int i = 1; i <= _kSelBtnCount; i++)
                            {
                                EventBingoSelectDifficultySiwtch sw = new EventBingoSelectDifficultySiwtch();
                                sw.on = Common.Util.replaceMulti(_kSelBtnSpriteName, Common.Util.padInt2Str(i, 1), "1");
                                sw.off = Common.Util.replaceMulti(_kSelBtnSpriteName, Common.Util.padInt2Str(i, 1), "0");
                                _difficultyList.Add(i, sw);
                                _spriteList.Add(Common.Util.getChildComp<UISprite>(_object, "Ctrl_Btn/" + Common.Util.replaceMulti(_kSelBtnName, Common.Util.padInt2Str(i, 1)) + "/Btn"));
                                EventBingoSCButtonActionClass action = new EventBingoSCButtonActionClass(main_);
                                action.type = _kActionIndexDifficulty;
                                // Zero-based button position; display uses it as an index into
                                // difficultyDivide for the card.
                                action.val = i - 1;
                                Common.Util.attachClickEventToObject(_spriteList[_spriteList.Count - 1].transform.parent.gameObject, new EventDelegate.Callback(action.click));
                            }
                            difficultyDivide = new Dictionary<byte, byte[]>();
                            // Reads every bingo difficulty row once. byte.Parse throws on an entry
                            // that is not a number from 0 to 255, and a repeated bingo_difficulty
                            // makes Add throw.
                            foreach (EventBingoDifficultyInfo info in Common.DataManager.basicInfoData.master.bingo_song_difficulty.Values)
                            {
                                string[] strArr = info.song_difficulty_ids.Split(',');
                                byte[] intArr = new byte[strArr.Length];
                                for (int i = 0; i < intArr.Length; i++)
                                {
                                    intArr[i] = byte.Parse(strArr[i]);
                                }
                                difficultyDivide.Add(info.bingo_difficulty, intArr);
                            }
                        }
                        /// <summary>
                        /// Song difficulty at the lit position. It needs display or displayFix to
                        /// have set _activeIndex after init; with -1 the array index throws.
                        /// </summary>
                        public byte currentDifficulty
                        {
                            get
                            {
                                return difficultyDivide[_useDifficulty][_activeIndex];
                            }
                        }
                        /// <summary>
                        /// Shows one button per song difficulty of the card's difficulty, or only
                        /// the first button when the card is a total-score type. It clears the lit
                        /// position and the fixed flag.
                        /// </summary>
                        public void init(byte val_, bool isConditions_)     
                        {
                            // Example: difficultyDivide[val_] = {2,3,4} with isConditions_ false
                            // gives length 3, so buttons 1 to 3 are active and button 4 is hidden.
                            int length = isConditions_ ? 1 : difficultyDivide[val_].Length;
                            for(int i=1;i<=_kSelBtnCount;i++)
                            {
                                _spriteList[i - 1].transform.parent.gameObject.SetActive(i <= length);
                            }
                            _activeIndex = -1;
                            _useDifficulty = val_;
                            _fix = false;
                        }
                        /// <summary>
                        /// Returns false when the position is already lit or the choice is fixed,
                        /// so ClickAction then skips the sound and the list refresh.
                        /// </summary>
                        public bool display(int index_)
                        {
                            if(index_ == _activeIndex || _fix)
                            {
                                return false;
                            }
                            // Each used button shows the sprite of its own song difficulty, and
                            // only the clicked one is lit. With {2,3,4} and index_ 1: Lv2 unlit,
                            // Lv3 lit, Lv4 unlit.
                            for (int i = 0; i < difficultyDivide[_useDifficulty].Length; i++)
                            {
                                EventBingoSelectDifficultySiwtch _w = _difficultyList[difficultyDivide[_useDifficulty][i]];
                                _spriteList[i].spriteName = (i == index_) ? _w.on : _w.off;
                            }
                            _activeIndex = index_;
                            return true;
                        }
                        /// <summary>
                        /// Total-score mode: init left only button 0 visible, so it shows the fixed
                        /// song difficulty lit. The loop finds that difficulty's position so
                        /// currentDifficulty returns it; if it is not in the list, _activeIndex
                        /// keeps its previous value.
                        /// </summary>
                        public void displayFix(int songDifficulty_)
                        {
                            _spriteList[0].spriteName = _difficultyList[songDifficulty_].on;
                            for (int i = 0; i < difficultyDivide[_useDifficulty].Length; i++)
                            {
                                if(songDifficulty_ == difficultyDivide[_useDifficulty][i])
                                {
                                    _activeIndex = i;
                                    break;
                                }
                            }
                            _fix = true;
                        }
                    }
                    private partial class EventBingoSelectMusicListClass
                    {
                        /// <summary>
                        /// Event songs per place_id, kept only for places with at least one song
                        /// open now.
                        /// </summary>
                        private EventBingoSelect _main;
                        private Dictionary<byte, List<SpecialSongListData>> _data;
                        /// <summary>
                        /// Cache built by init: place_id, then song difficulty, then the songs that
                        /// have that difficulty.
                        /// </summary>
                        private Dictionary<byte, Dictionary<byte, List<SongData>>> _listData;
                        public EventBingoSelectMusicListClass(EventBingoSelect main_)
                        {
                            _main = main_;
                            _data = new Dictionary<byte, List<SpecialSongListData>>();

                            // For each place of this event, the comma list group_ids is parsed.
                            // The event songs in those groups whose op_date <= now < ed_date are
                            // then picked and ordered by sort_no.
                            foreach (EventBingoVenusData place in Common.DataManager.basicInfoData.master.m_event_bingo_place[_main.root._keyEventId].Values)
                            {
                                IEnumerable<SpecialSongListData> _r;
                                {
                                    List<ushort> _groupIds = new List<ushort>();
                                    string[] _list = place.group_ids.Split(',');
                                    for (int i = 0; i < _list.Length; i++)
                                    {
                                        _groupIds.Add(ushort.Parse(_list[i]));
                                    }

                                    // The query runs again for Count and for the list copy, but
                                    // both runs use this one captured time, so they see the same
                                    // songs.
                                    DateTime _nowTime = Common.TimeManager.virtualNowDate();
                                    _r = from re in Common.DataManager.basicInfoData.master.m_song_event.Values
                                         where _groupIds.Contains(re.group_id) && re.op_date <= _nowTime && _nowTime < re.ed_date
                                         orderby re.sort_no
                                         select re;
                                }

                                // Places with no open songs get no entry, so a later _data[id_]
                                // for such a place throws KeyNotFoundException.
                                if (_r.Count() > 0)
                                {
                                    _data.Add(place.place_id, new List<SpecialSongListData>(_r));
                                }
                            }
                            _listData = new Dictionary<byte, Dictionary<byte, List<SongData>>>();
                        }
                        /// <summary>
                        /// Fills the cache lazily: it works only when the place or any of the card
                        /// difficulty's song difficulties is missing, and song difficulties already
                        /// cached are skipped.
                        /// </summary>
                        public void init(byte id_, byte difficultyId_)
                        {
                            if (!_listData.ContainsKey(id_) || !_main._selectDifficulty.difficultyDivide[difficultyId_].All(d => _listData[id_].ContainsKey(d)))
                            {
                                byte[] _lottery = _main._selectDifficulty.difficultyDivide[difficultyId_];
                                List<SpecialSongListData> _data_ = _data[id_];
                                for (int i = 0; i < _lottery.Length; i++)
                                {
                                    byte num = _lottery[i];
                                    if (_listData.ContainsKey(id_) && _listData[id_].ContainsKey(num))
                                    {
                                        continue;
                                    }
                                    for (int j = 0, j_ = _data_.Count; j < j_; j++)
                                    {
                                        // Songs are looked up by padded song id, then by padded
                                        // song difficulty. A song with no entry for num is left
                                        // out of that difficulty's list.
                                        string _k = Common.Util.padUShort2Str(_data_[j].song_id);
                                        Dictionary<string, SpecialSongDifficultyData> _d;
                                        SpecialSongDifficultyData _dd;
                                        if (Common.Util.isGetDictionaryKey(Common.DataManager.basicInfoData.master.m_song_difficulty_event, _k, out _d)
                                            && Common.Util.isGetDictionaryKey(_d, Common.Util.padByte2Str(num), out _dd))
                                        {
                                            // Lists are created only when a match is found; a song
                                            // difficulty no song has never gets a list, so the All
                                            // check fails and this loop runs again on the next
                                            // call.
                                            if (!_listData.ContainsKey(id_))
                                            {
                                                _listData.Add(id_, new Dictionary<byte, List<SongData>>());
                                            }
                                            if (!_listData[id_].ContainsKey(num))
                                            {
                                                _listData[id_].Add(num, new List<SongData>());
                                                _listData[id_][num] = new List<SongData>();
                                            }
                                            // Pairs the song row with its difficulty detail; the
                                            // list rows read name and type from data and the level
                                            // sprite from detail.
                                            SongData song = new SongData();
                                            song.data = _data_[j];
                                            song.detail = _dd;
                                            _listData[id_][num].Add(song);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //メソッド
                    public override void awake()
                    {
                        // The base setup runs first, because the lines below use root, main and
                        // _mgoList.
                        base.awake();

                        _downloadType = EventBingoWindow.openType.kDownLoad;

                        string[] animationArr = root.GetAnimationNameList();
                        // The three parts are built under their anchors and added to _mgoList, so
                        // MgoListAvtive and MgoListPlayAnimation handle them together.
                        _mgoBingoSelBtnLv = Common.Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorTop, "Event_BingoSelBtnLv"), animationArr);
                        _mgoBingoMini = Common.Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorLeft, "Event_BingoMini"), animationArr);
                        _mgoListMusic = Common.Util.getMenuGameObject(root.SetGameObjectFromResource(_kAnchorRight, "Event_ListMusic"), animationArr);
                        _mgoList.AddRange(new MenuGameObject[] { _mgoBingoSelBtnLv, _mgoBingoMini, _mgoListMusic });
                        GameObject patentObject = Common.Util.getChild(_mgoBingoMini.gameObj, "Link_ListBingoPanel");
                        // The three place panels are made separately and moved under the mini
                        // card's Link_ListBingoPanel.
                        _panelList = new GameObject[3];
                        _panelList[0] = root.SetGameObjectFromResource(_kAnchorLeft, "Event_ListBingoPanel1");
                        _panelList[1] = root.SetGameObjectFromResource(_kAnchorLeft, "Event_ListBingoPanel2");
                        _panelList[2] = root.SetGameObjectFromResource(_kAnchorLeft, "Event_ListBingoPanel3");
                        for (int i = 0; i < 3; i++)
                        {
                            Transform _d = _panelList[i].transform;
                            // Setting Transform.parent keeps the world position, so local position
                            // and scale are reset to sit the panel exactly on its link point.
                            _d.parent = patentObject.transform;
                            _d.localPosition = Vector3.zero;
                            _d.localScale = new Vector3(1.0f,1.0f,1.0f);
                            _panelList[i].SetActive(false);
                            main._bingoPanel.setWidgetDeny(_panelList[i]);
                        }
                        // Everything stays hidden until RatorInit turns it on.
                        MgoListAvtive(false);
                        _vertical = _mgoListMusic.gameObj.GetComponent<ScrollViewCustomOmitVertical>();
                        Dictionary<byte, GameObject> _vertical_parts = new Dictionary<byte, GameObject>();
                        // The list uses one row template, Parts/Obj_01, under the default key;
                        // rows are copied from it under Ctrl_Link.
                        _vertical_parts.Add(ScrollViewCustomOmitVertical.kDefaultPartsKey, Common.Util.getChild(_mgoListMusic.gameObj, "Parts/Obj_01"));
                        _vertical.parts = _vertical_parts;
                        _vertical.ctrlPath = Common.Util.getChild(_mgoListMusic.gameObj, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
                        _vertical.panelPath = _vertical.ctrlPath.transform.parent.gameObject;
                        _scrollview = _vertical.panelPath.gameObject.GetComponent<UIScrollView>();
                        _scrollview.smoothDragStart = false;
                        _animArrow = Common.Util.getChildComp<Animator>(_mgoListMusic.gameObj, "Ctrl_Base");
                        _arrowUp    = new EventBingoSelectArrowClass(this, Common.Util.getChild(_animArrow.gameObject, "ArrowUp"), _kArrowIndexUp);
                        _arrowDown  = new EventBingoSelectArrowClass(this, Common.Util.getChild(_animArrow.gameObject, "ArrowDown"), _kArrowIndexDown);
                        _widgetClass = new EventBingoSelectWidgetClass();
                        // Centering stays off until RatorInit has rows to center. onCenter updates
                        // the arrows; onFinished turns the collider back on after an arrow scroll.
                        _centerOn = _vertical.ctrlPath.GetComponent<UICenterOnChild>();
                        _centerOn.enabled = false;
                        _centerOn.onCenter = ScrollViewCenterAction;
                        _centerOn.onFinished = ScrollViewOnFinished;
                        _boxColider = _mgoListMusic.gameObj.GetComponent<BoxCollider>();
                        // Nine detail actions with indexes 0..8. Their count sizes the callback
                        // array handed to setBingoPanelClickAction, and a click reaches
                        // ClickAction as type _kActionIndexDetail.
                        _viewActionList = new EventBingoSCActionClass[9];
                        for (int i = 0; i < 9; i++)
                        {
                            EventBingoSCActionClass _a = new EventBingoSCActionClass(this);
                            _a.index = i;
                            _a.type = _kActionIndexDetail;
                            _viewActionList[i] = _a;
                        }
                        // Both helpers are built here; the music list's init later reads
                        // _selectDifficulty.difficultyDivide, so this one must exist first.
                        _selectDifficulty = new EventBingoSelectDifficultyClass(_mgoBingoSelBtnLv.gameObj, this);
                        _musicLibrary = new EventBingoSelectMusicListClass(this);
                        // The aspect ratio is rounded to two decimals through a string. Example:
                        // 1920x1080 gives "1.78", and 1.78 * 1.67 = 2.9726 per arrow click.
                        _scrollViewPlusValue = float.Parse(((float)Screen.width / (float)Screen.height).ToString("0.##")) * _kBaseScrollValue;
                        _jacketTexture = new Dictionary<uint, Texture>();
                    }
                    public override void destroy()
                    {
                      // Only the texture cache is emptied here.
                      _jacketTexture.Clear();
                    }
                    /// <summary>
                    /// Closes the screen: it stops the one-line info and marks _isEnd from its
                    /// callback, plays "Out", waits for both to finish, then hides the parts and
                    /// returns to the main interface.
                    /// </summary>
                    private IEnumerator<bool> RatorBackAction()
                    {
                        bool _isEnd = false;
                        Action _act = delegate () { _isEnd = true; };
                        root.menuCommon.oneLineInfoStopAsyncWait(null, _act);
                        MgoListPlayAnimation("Out");
                        yield return false;
                        while(!root.isAllAnmEnd() || !_isEnd)
                        {
                            yield return false;
                        }
                        MgoListAvtive(false);
                        _act = null;
                        main.SetInterface(main._kInterfaceIndexMain);
                        _state = eState.kNone;
                        yield break;
                    }
                    private void ScrollViewInit(bool init_)
                    {
                        // Cleared so the first center event after a refresh always updates the
                        // arrows.
                        _centerBeforeObject = null;
                        // Needs a valid currentDifficulty, so a button must already be lit or
                        // fixed before this call.
                        _listSongData = _musicLibrary.getData(main._bingoPanel.bingoCardData.placeId, _selectDifficulty.currentDifficulty, main._bingoPanel.selectMusicData);
                        _widgetClass.init();
                        if(init_)
                        {
                            // First build: the row count comes from the song list and every row is
                            // made through ScrollViewDataCreate.
                            _vertical.max = _listSongData.Count;
                            _vertical.init();
                            _vertical.create(ScrollViewDataCreate);
                        }
                        else
                        {
                            // Refresh: existing rows are rewritten in place, and child i gets song
                            // i - 1, starting from child 1.
                            for(int i = 1,i_ = _vertical.ctrlPath.transform.childCount;i < i_;i++)
                            {
                                ScrollViewDataCreate(_vertical.ctrlPath.transform.GetChild(i).GetChild(0).gameObject, i - 1);
                            }
                        }
                    }
                    /// <summary>
                    /// Fills one row from song index_: jacket, title, group name, level and type
                    /// sprites, download icon, a move-live click action, and the bingo-target icon.
                    /// </summary>
                    private void ScrollViewDataCreate(GameObject obj_, int index_)
                    {
                        _widgetClass.add(obj_);
                        EventBingoSelectMusicListClass.SongData _data = _listSongData[index_];
                        //ジャケット関連の処理
                        GameObject _jacketObj = Common.Util.getChild(obj_, "Img_Jacket");
                        // A texture is loaded only the first time its song_name_id is seen and is
                        // then reused from the cache.
                        if (!_jacketTexture.ContainsKey(_data.data.song_name_id))
                        {
                            _jacketTexture.Add(_data.data.song_name_id , Common.Util.getJacketTexture(_data.data.song_name_id));
                        }
                        _jacketObj.GetComponent<UITexture>().mainTexture = _jacketTexture[_data.data.song_name_id];
                        Common.Util.setUILabelTextFromId(obj_, "Label_MusicTitle", _data.data.song_name_id);
                        Common.Util.setUILabelTextFromId(obj_, _kCtrlUnitName, Common.Util.getSongNameIDtoGroupeNameID(_data.data.song_name_id));
                        Common.Util.getChildComp<UISprite>(obj_, "Panel_Lv").spriteName = "Event_BgBaseLv" + Common.Util.padByte2Str(_data.detail.difficulty);
                        Common.Util.getChildComp<UISprite>(obj_, "Ctrl_Type/TypeIcon").spriteName = "CardIcon_Type_" + Common.Util.padByte2Str(_data.data.song_type);

                        //クリック時の処理
                        EventBingoSelectActionClass _action = new EventBingoSelectActionClass(this);
                        // A row needs a download when the in-game music file check for the song
                        // fails; EndDownLoadAction clears this once the download ends.
                        _action.isNeedDownLoad = !Common.ResourceManager.ingameMusicFileCheck(Common.Util.padUint2Str(_data.data.song_name_id));
                        _action.jacketObject = _jacketObj;
                        _action.type = _kActionIndexMoveLive;
                        _action.index = index_;

                        SetNeedDownLoadIcon(_jacketObj, _action.isNeedDownLoad);

                        GameObject _widget = Common.Util.getChild(obj_,_kCtrlUnitName);
                        _widgetClass.deny(_widget, _jacketObj, _action.isNeedDownLoad);
                        // Each row gets a new move-live action with the row index; ClickAction
                        // starts the live only when that index is the centred one.
                        Common.Util.attachClickEventToObject(Common.Util.getChild(obj_, "Ctrl_Btn"), new EventDelegate.Callback(_action.click));

                        //楽曲がビンゴの対象か否か
                        Common.Util.getChild(obj_, "Icon").SetActive(main._bingoPanel.isMusicBingoTarget(_selectDifficulty.currentDifficulty, _data.data.song_id, _data.data.group_id));
                    }
                    /// <summary>
                    /// Runs when UICenterOnChild centres a row. A repeat of the same row is
                    /// ignored; otherwise the arrows are set by the row's position in the list.
                    /// </summary>
                    private void ScrollViewCenterAction(GameObject obj_)
                    {
                        if (_centerBeforeObject != null && _centerBeforeObject.Equals(obj_))
                        {
                            return;
                        }
                        _centerBeforeObject = obj_;
                        GameObject _target = obj_.transform.GetChild(0).gameObject;
                        _widgetClass.widgetSet(_target);
                        // First row: up is hidden and down shows only when more songs follow. So a
                        // one-song list shows no arrows, and the last row hides down.
                        if (_widgetClass.isFirst)
                        {
                            _arrowUp.activate(false);
                            _arrowDown.activate(_listSongData.Count > 1);
                        }
                        else if (_widgetClass.isEnd)
                        {
                            _arrowUp.activate(true);
                            _arrowDown.activate(false);
                        }
                        else
                        {
                            _arrowUp.activate(true);
                            _arrowDown.activate(true);
                        }
                    }
                    private void ScrollViewOnFinished()
                    {
                        // Turns the list collider back on; the arrow branch of ClickAction turns
                        // it off for the duration of the scroll.
                        _boxColider.enabled = true;
                    }
                    private void SetNeedDownLoadIcon(GameObject jacket_, bool val_)
                    {
                        // The download icon is a sibling of the jacket under the row.
                        Common.Util.getChild(jacket_.transform.parent.gameObject, "IconDownload").SetActive(val_);
                    }
                    /// <summary>
                    /// Scrolls a tiny step and then simulates a release, so the scroll view runs
                    /// its drag-finished handling and centering runs again for the current rows.
                    /// </summary>
                    private void ScrollViewVirtualPress()
                    {
                        _scrollview.Scroll(-0.001f);
                        _scrollview.Press(false);
                    }
                    /// <summary>
                    /// Set as the move-support donwloadEnd callback. It clears the flag on the
                    /// action saved in _callAction, tells the widget class, and hides that row's
                    /// icon.
                    /// </summary>
                    private void EndDownLoadAction()
                    {
                        EventBingoSelectActionClass _act = (EventBingoSelectActionClass)_callAction;
                        _act.isNeedDownLoad = false;
                        _widgetClass.releaseNeedDownLoad(_act.index);
                        SetNeedDownLoadIcon(_act.jacketObject, _act.isNeedDownLoad);
                    }
                    /// <summary>
                    /// On first entry it builds the card panel, difficulty bar and song list; when
                    /// returning from a live it only replays the clear animation. Both paths then
                    /// animate in and wait.
                    /// </summary>
                    protected override IEnumerator<bool> RatorInit()
                    {
                        MgoListAvtive(true);
                        yield return false;
                        _centerOn.enabled = true;
                        main._bingoPanel.isInterfaceMain = false;
                        if(!_isSupportBack)
                        {
                            // Move-support callbacks are hooked only on first entry; a return
                            // keeps the ones already set.
                            root._moveSupport.cancel = MoveSupportCancel;
                            root._moveSupport.success = MoveSupportSuccess;
                            main._bingoPanel.detailObject = Common.Util.getChild(_mgoBingoMini.gameObj, "Ctrl_Panel");
                            main._bingoPanel.displayConditionPanel(-1);
                            main._bingoPanel.detailObject.SetActive(true);
                            // placeId 1..3 selects panel 0..2; only that panel is turned on and
                            // kept in _useBingoCardObject.
                            int pIdx = main._bingoPanel.bingoCardData.placeId - 1;
                            for (int i = 0; i < _panelList.Length; i++)
                            {
                                _panelList[i].SetActive(i == pIdx);
                            }
                            _useBingoCardObject = _panelList[pIdx];
                            main._bingoPanel.stepUpFukidashiObject = Common.Util.getChild(_mgoBingoMini.gameObj, "Ctrl_Huki");
                            main._bingoPanel.setBingoPanelData(_useBingoCardObject, null);
                            main._bingoPanel.setPanelMask(_useBingoCardObject, main._bingoPanel.selectMusicData);
                            EventDelegate.Callback[] _clickCallbackList = FuncToEventDelegateCallBack(_viewActionList.Length);
                            main._bingoPanel.setBingoPanelClickAction(_panelList[pIdx], ref _clickCallbackList, false);
                            // In total-score mode only one button is shown and the card's fixed
                            // song difficulty is lit; otherwise the first position is lit.
                            _selectDifficulty.init(main._bingoPanel.bingoCardData.difficulty, main._isConditionsTypeTotalScore);

                            if (!main._isConditionsTypeTotalScore)//ビンゴカード種類がtotalscore以外であれば
                            {
                                _selectDifficulty.display(0);
                            }
                            else//totalscoreなら難易度固定
                            {
                                _selectDifficulty.displayFix(main._bingoPanel.selectMusicData.songDifficulty);
                            }
                            // Fills the song cache for this place before ScrollViewInit reads the
                            // list through currentDifficulty.
                            _musicLibrary.init(main._bingoPanel.bingoCardData.placeId, main._bingoPanel.bingoCardData.difficulty);
                            main._bingoPanel.setTargetMusicData();
                            ScrollViewInit(true);
                            yield return false;
                        }else
                        {
                            // Return path: the loop finds the same place panel and replays its
                            // clear animation for the current card data.
                            int pIdx = main._bingoPanel.bingoCardData.placeId - 1;
                            for (int i = 0; i < _panelList.Length; i++)
                            {
                                if(i == pIdx)
                                {
                                    main._bingoPanel.replayClearAnimation(_panelList[i], main._bingoPanel.bingoCardData);
                                    break;
                                }
                            }
                        }
                        main._bingoPanel.stepupAnimation(main._bingoPanel.bingoCardData.stepUp);
                        // Simulates a release so the list re-centres and onCenter sets the arrows
                        // for the current rows.
                        ScrollViewVirtualPress();
                        // With task type 0, the panel animation and condition panel are reset to
                        // no cell (-1).
                        if (main._bingoPanel.selectMusicData.taskType == 0)
                        {
                            main._bingoPanel.panelAnimation(_useBingoCardObject, -1);
                            main._bingoPanel.displayConditionPanel(-1);
                        }
                        //Up,Downアニメーション開始
                        Common.Util.playAnimation(_animArrow, Common.Util.AnimationKey.kOn);
                       
                        yield return false;
                        MgoListPlayAnimation("In");
                        root.menuCommon.footerPanelSlideCtrl();
                        yield return false;
                        // The interface is not ready until every menu animation and the footer
                        // slide have finished.
                        while(!root.isAllAnmEnd()|| !root.menuCommon.isFooterAnimationEnd)
                        {
                            yield return false;
                        }
                        root.SetLineAnnounce("0", Common.StringIchuManager.getString(LSE.enStr.Live_Live_Announce_MusicSelect));
                        // Cleared so the next RatorInit does a full build unless
                        // TerminateAddProcess sets it again.
                        _isSupportBack = false;
                        _state = eState.kBreak;
                        yield break;
                    }
                    public override void backAction()
                    {
                        // Runs the close sequence as the current rator.
                        SetRator(RatorBackAction());
                    }
                    /// <summary>
                    /// Copies the chosen row's song and difficulty into EventRapData for the live
                    /// and resets the bingo task fields. It also sets _isSupportBack, so the next
                    /// RatorInit takes the return path.
                    /// </summary>
                    protected override void TerminateAddProcess()
                    {
                        EventBingoSelectMusicListClass.SongData _data = _listSongData[_callAction.index];
                        EventRapData.eventMusic = _data.data;
                        EventRapData.eventMusicDifficulty = _data.detail;
                        EventRapData.bingoUnitData = null;
                        // byte.MaxValue with value 0 is written as the task marker for a song
                        // picked from this list.
                        EventRapData.bingoTaskType = byte.MaxValue;
                        EventRapData.bingoTaskValue = 0;
                        _isSupportBack = true;
                    }
                    /// <summary>
                    /// Handles arrow, detail and move-live clicks, and ignores any click while
                    /// ToggleTouch(true) returns false. Every branch sets _state to kBreak, except
                    /// a move-live on the centred row, which starts the move-support rator.
                    /// </summary>
                    protected override void ClickAction(EventBingoSCActionClass act_)
                    {
                        if (!root.ToggleTouch(true))
                        {
                            return;
                        }
                        switch (act_.type)
                        {
                            case _kActionIndexArrow:
                                Common.ResidentCueManager.clickPlay();
                                // Up scrolls by +_scrollViewPlusValue and down by the negative.
                                // The collider stays off until ScrollViewOnFinished turns it back
                                // on.
                                _scrollview.Scroll(_scrollViewPlusValue * (act_.index == _kArrowIndexUp ? 1 : -1));
                                _boxColider.enabled = false;
                                _state = eState.kBreak;
                                break;
                            case _kActionIndexDetail:
                                // Cell details show only when the task type is 0; the click still
                                // ends with kBreak.
                                if (main._bingoPanel.selectMusicData.taskType == 0)
                                {
                                    main._bingoPanel.displayConditionPanel(act_.index);
                                    Common.ResidentCueManager.clickPlay();
                                    main._bingoPanel.panelAnimation(_useBingoCardObject, act_.index);
                                }
                                _state = eState.kBreak;
                                break;
                            case _kActionIndexMoveLive:
                                // Only the centred row starts a live; tapping any other row does
                                // nothing.
                                if (act_.index == _widgetClass.currentIndex)
                                {
                                    _windowCallType = EventBingoWindow.openType.kNone;
                                    EventBingoSelectActionClass _event = (EventBingoSelectActionClass)act_;
                                    EventBingoSelectMusicListClass.SongData _data = _listSongData[_event.index];
                                    _callAction = act_;
                                    // The action is saved so EndDownLoadAction and
                                    // TerminateAddProcess can find its row by index.
                                    root._moveSupport.donwloadEnd = EndDownLoadAction;
                                    root._eventMusicInfo.set(_data.data.song_id, _data.detail.difficulty);
                                    SetRator(root._moveSupport.update());
                                }
                                else
                                {
                                    _state = eState.kBreak;
                                }
                                break;
                        }
                    }
                    /// <summary>
                    /// Difficulty clicks: when display lights a new position, the existing rows are
                    /// refilled with that song difficulty's list and re-centred. A repeat or fixed
                    /// click only ends with kBreak.
                    /// </summary>
                    protected override void ClickAction(EventBingoSCButtonActionClass act_)
                    {
                        if(!root.ToggleTouch(true))
                        {
                            return;
                        }
                        switch(act_.type)
                        {
                            case _kActionIndexDifficulty:
                                if(_selectDifficulty.display(act_.val))
                                {
                                    Common.ResidentCueManager.clickPlay();
                                    ScrollViewInit(false);
                                    ScrollViewVirtualPress();
                                }
                                break;
                        }
                        _state = eState.kBreak;
                    }

                }
            }
        }
    }
}
