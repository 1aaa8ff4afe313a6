/*
 * Nested pieces of the election event screen: list panels for characters, groups and other
 * choices, and the window sequence that casts a vote. Each list panel fills a horizontal scroll
 * list with textured entries. Picking an entry calls SetAction, which sets up the shared
 * EventElectionWindow and switches the election step to kWindow. From then on
 * EventElectionSC.update polls openWindow every frame until it reports the sequence finished.
 * Inside the window, five digit reels (EventElectionWindowVoteData) let the player pick a vote
 * count capped by voteNum. After that come a confirmation, a polled server submit and a result
 * window, each chosen through the private step machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Scroll;
using PrideRia;
using static LSE;
using Scenes.Common;
using Scenes.Menu;
using UnityEngine;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Event
{
    public partial class Event
    {
        private partial class EventElection : IEvent
        {
            private partial class EventElectionWindow
            {
                /// <summary>
                /// Kinds of window sequence that Init can start: three vote targets, the rules
                /// page, and the not-enough-votes notice.
                /// </summary>
                public enum OpenType
                {
                    kRules,
                    kCharacter,
                    kGroup,
                    kEtc,
                    kShortage
                }

                /// <summary>
                /// States of the window machine driven by openWindow. kNone means a window is
                /// showing and openWindow waits for CloseAction to copy _next into _step.
                /// </summary>
                private enum step
                {
                    kNone,
                    kCharacter,
                    kCharacterResult,
                    kGroup,
                    kGroupResult,
                    kEtc,
                    kEtcResult,
                    kShortage,
                    kSlot,
                    kSlotCreate,
                    kSlorPrepare,
                    kSubmit,
                    kRules,
                    kFinish
                }

                /// <summary>
                /// Title, optional body text and optional prefab used to fill one window body.
                /// </summary>
                private struct windowBodyData
                {
                    public string title;
                    
                    public string body;

                    public GameObject pref;
                    
                    public windowBodyData(LSE.enStr title_, LSE.enStr body_)
                    {
                        title = StringIchuManager.getString(title_);
                        body = StringIchuManager.getString(body_);
                        pref = null;
                    }
                    
                    /// <summary>
                    /// Loads the body prefab from the election UI resource folder by file name,
                    /// leaving the body text empty.
                    /// </summary>
                    public windowBodyData(LSE.enStr title_, string file_)
                    {
                        title = StringIchuManager.getString(title_);
                        body = string.Empty;
                        pref = ResourceManager.load<GameObject>("Data/UI/Event/Election/" + file_);
                    }
                    
                    public windowBodyData(LSE.enStr title_)
                    {
                        title = StringIchuManager.getString(title_);
                        body = string.Empty;
                        pref = null;
                    }
                }

                /// <summary>
                /// One digit reel in the vote-count picker. _callIndex 0 is the most significant
                /// reel and 4 is the units reel, matching positions in the window's _valChar
                /// buffer. Inactive reels are hidden and keep limit at -1, which PlusSlotValue uses
                /// to skip them.
                /// </summary>
                private class EventElectionWindowVoteData
                {
                    private bool _active;
                    private EventElectionWindow _main;
                    
                    private float _height;
                    
                    private GameObject _panel;
                    private GameObject _ctrl;
                    private GameObject _link;
                    private List<GameObject> _listSlotParts;
                    private BoxCollider _collider;

                    /// <summary>
                    /// Index of this reel's character in _valChar and the value passed back to
                    /// PlusSlotValue.
                    /// </summary>
                    private int _callIndex;
                    
                    /// <summary>
                    /// The digit of voteNum at this reel's place; when capped, the reel shows only
                    /// digits 0 through this value.
                    /// </summary>
                    private int _limitVal;
                    public int limit { get; set; }
                    
                    /// <summary>
                    /// Set by endOpen; before that, centering events are ignored so the initial
                    /// layout does not rewrite the chosen value.
                    /// </summary>
                    private bool _isEnd;
                    
                    /// <summary>
                    /// i_ is the place count of the reel (5 down to 1), used both to find its
                    /// "Ctrl_ScrollView" child and to pull the matching digit out of voteNum.
                    /// </summary>
                    public EventElectionWindowVoteData(
                            EventElectionWindow main_, bool active_, GameObject obj_,
                            int i_, int callIndex_)
                    {
                        _main = main_;
                        _limitVal = 0;
                        limit = -1;
                        _isEnd = false;

                        GameObject scroll = Util.getChild(obj_, "Ctrl_ScrollView" + Util.padInt2Str(i_));

                        if (active_)
                        {
                            // The template row is cloned once under Link_Obj as "Obj_01", so every
                            // later clone of _link carries the label that GetSlotLabelObject looks
                            // up.
                            GameObject data = Util.getChild(scroll, "Parts/Obj_01");
                            _panel = Util.getChild(scroll, "ScrollView");
                            _ctrl = Util.getChild(_panel, "Ctrl_Link");
                            _link = Util.getChild(_ctrl, "Link_Obj");
                            NGUITools.AddChild(_link, data).name = "Obj_01";
                            // The grid helpers are removed or disabled because awake places the
                            // ten rows by hand using the grid's cell height.
                            UnityEngine.Object.Destroy(_ctrl.GetComponent<UIGridAssist>());

                            UIGrid grid = _ctrl.GetComponent<UIGrid>();
                            grid.enabled = false;

                            _height = grid.cellHeight;
                            _listSlotParts = new List<GameObject>();
                            
                            // Link and template stay hidden; only the clones made in awake are
                            // shown.
                            _link.SetActive(false);
                            data.SetActive(false);

                            // Settling on a row reports the centered object to PlusSlotValue, and
                            // finishing the spring re-enables scrolling after ScrollDisable ran on
                            // drag start.
                            _ctrl.GetComponent<UICenterOnChild>().onCenter = SlotCenterAction;
                            _ctrl.GetComponent<UICenterOnChild>().onFinished = ScrollEnable;

                            // Extracts the digit at place i_: (voteNum mod 10^i_) / 10^(i_-1). For
                            // voteNum 1234 and i_ 3: 1234 - 1000 = 234, 234 / 100 = 2, so
                            // _limitVal is 2 and limit is 200. For i_ 1 the divisor is 1 either
                            // way.
                            int digs = (int)Math.Pow(10d, i_); 
                            int dig1 = i_ != 1 ? (int)Math.Pow(10d, i_ - 1) : 1;
                            _limitVal = (_main.voteNum - (_main.voteNum / digs * digs)) / dig1;
                            limit = _limitVal * dig1;

                            _panel.GetComponent<UIScrollView>().onDragStarted = ScrollDisable;
                            _collider = scroll.GetComponent<BoxCollider>();
                        }

                        // The reel object is shown or hidden whether or not it is active; the
                        // fields above are set only for active reels.
                        scroll.SetActive(active_);
                        
                        _active = active_;
                        _callIndex = callIndex_;
                    }
                    
                    /// <summary>
                    /// Scrolls the reel so row row_ is in view: the panel moves up by row_ cell
                    /// heights and the clip offset moves down by the same amount.
                    /// </summary>
                    public void dispRow(int row_)
                    {
                        if (!_active) return;
                        Vector3 pos = new Vector3(0.0f, _height * -1.0f * row_, 0.0f);
                        _panel.transform.localPosition = new Vector3(0.0f, _height * row_, 0.0f);
                        _panel.GetComponent<UIPanel>().clipOffset = pos;
                    }

                    /// <summary>
                    /// Builds ten rows labelled 0 to 9, stacked downward one cell apart, and shows
                    /// only row idx_ until endOpen reveals the rest.
                    /// </summary>
                    public void awake(int idx_)
                    {
                        if (!_active) return;

                        for (int i = 0; i < 10; ++i)
                        {
                            GameObject obj = NGUITools.AddChild(_ctrl, _link);
                            Vector3 sc = new Vector3(0.0f, _height * i * -1.0f, 0.0f);
                            obj.transform.localPosition = sc;
                            obj.SetActive(i == idx_);
                            _listSlotParts.Add(obj);

                            _main.GetSlotLabelObject(obj).text = Util.padInt2Str(i);
                        }
                    }
                    
                    /// <summary>
                    /// Called once the window has finished opening. It reveals the rows, capped or
                    /// not, and from then on lets centering events change the value.
                    /// </summary>
                    public void endOpen(bool limit_)
                    {
                        if (!_active) return;
                        slotActive(limit_);
                        _isEnd = true;
                    }
                    
                    /// <summary>
                    /// With limit_ false all ten rows are shown; with limit_ true only rows
                    /// 0.._limitVal are shown. For voteNum 1234 on the thousands reel, that is rows
                    /// 0 and 1. It is called only for active reels: endOpen checks _active, and
                    /// PlusSlotValue skips reels whose limit is still -1.
                    /// </summary>
                    public void slotActive(bool limit_)
                    {
                        for (int i = 0; i < _listSlotParts.Count; ++i)
                        {
                            bool a = !limit_;
                            if (!a) a = i <= _limitVal;
                            _listSlotParts[i].SetActive(a);
                        }
                    }

                    /// <summary>
                    /// Toggling the collider stops this reel from being grabbed by touch.
                    /// </summary>
                    public void enabledScroll(bool active_)
                    {
                        if (!_active) return;
                        _collider.enabled = active_;
                    }

                    private void SlotCenterAction(GameObject obj_)
                    {
                        if (!_isEnd) return;
                        _main.PlusSlotValue(obj_, _callIndex);
                    }
                    
                    /// <summary>
                    /// While one reel is dragged, EnabledScroll turns off the colliders of every
                    /// reel; ScrollEnable turns them back on when centering finishes.
                    /// </summary>
                    private void ScrollDisable()
                    {
                        _main.EnabledScroll(_callIndex, false);
                    }
                    
                    private void ScrollEnable()
                    {
                        _main.EnabledScroll(_callIndex, true);
                    }
                }

                /// <summary>
                /// Resets the window for a new sequence. Vote types begin at the slot picker and
                /// store their confirmation step in _next, which ClickActionPrepare uses once a
                /// non-zero count is chosen.
                /// </summary>
                private void Init(OpenType type_, ushort electionId_, ushort choicesId_)
                {
                    yes = false;
                    // step分岐
                    switch (type_)
                    {
                        case OpenType.kCharacter:
                        case OpenType.kGroup:
                        case OpenType.kEtc:
                            // Every vote type starts at the reel picker; only the step reached
                            // after it differs.
                            _step = step.kSlot;
                            if (type_ == OpenType.kCharacter)
                            {
                                _next = step.kCharacter;
                                _characterId = choicesId_;
                            }
                            else if (type_ == OpenType.kGroup)
                            {
                                _next = step.kGroup;
                                _groupId = choicesId_;
                            }
                            else if (type_ == OpenType.kEtc)
                            {
                                _next = step.kEtc;
                            }
                            break;
                        case OpenType.kRules:
                            _step = step.kRules;
                            break;
                        case OpenType.kShortage:
                            _step = step.kShortage;
                            break;
                    }

                    // The choice id is stored for every type, since InitServerRequest sends it as
                    // the voted choice.
                    _electionId = electionId_;
                    _choiceId = choicesId_;
                    ticketNo = 0;
                    openType = type_;
                    texture = null;
                    _sequeEnd = false;
                }
                
                /// <summary>
                /// Unregisters the election voice cue sheet and drops the texture and cue
                /// references.
                /// </summary>
                public void destruct()
                {
                    SoundManager.removeCueList(DataManager.electionVoiceDataPath());
                    _cuesheet = null;
                    texture = null;
                }

                /// <summary>
                /// Polled every frame while the election step is kWindow. Each case opens its
                /// window and then falls to _step = kNone, so the window is not reopened. Once it
                /// closes, CloseAction copies _next into _step and the next call handles that step.
                /// The method returns true only when the whole sequence has ended.
                /// </summary>
                public bool openWindow()
                {
                    switch (_step)
                    {
                        // The submit is polled until execSubmit reports completion. It returns
                        // directly so _step stays kSubmit between calls. On success it moves to
                        // the result step chosen in InitServerRequest; on abort or failure it ends
                        // the sequence so update can react to the server state.
                        case step.kSubmit:
                            if (server.execSubmit())
                            {
                                if (!server.isAbort && server.success)
                                {
                                    _step = _submitEnd;
                                }
                                else
                                {
                                    _sequeEnd = true;
                                }
                            }
                            return _sequeEnd;
                        // Opens the reel picker and rebuilds all five reels from scratch,
                        // resetting the digit buffer to zeros.
                        case step.kSlot:
                            WindowManager.boxOpenId41("EventElection", _wbdSlot.title, _wbdSlot.pref,
                                    WindowManager.scrollType.kScroll03clippingNone,
                                    _dicShutCenterOk, CloseAction);
                            _step = step.kSlotCreate;

                            GameObject box = WindowManager.bodyObject("EventElection");
                            _dataList.Clear();
                            for (int i = 0; i < _valChar.Length; ++i) _valChar[i] = '0';
                            
                            // Maps the digit count of voteNum to the index of its most significant
                            // reel. For example, 1234 has 4 digits, so reel index 1 holds the cap.
                            _limitLen = ConvertDigs(Util.getNumDigts(voteNum), false);
                            
                            // Reels from most to least significant (place 5 down to 1, index 0 to
                            // 4). A reel is active only when voteNum reaches its place; the units
                            // reel is always active.
                            _dataList.Add(new EventElectionWindowVoteData(this, voteNum >= _kWaitLimit, box, 5, 0));
                            _dataList.Add(new EventElectionWindowVoteData(this, voteNum >= 1000, box, 4, 1));
                            _dataList.Add(new EventElectionWindowVoteData(this, voteNum >= 100, box, 3, 2));
                            _dataList.Add(new EventElectionWindowVoteData(this, voteNum >= 10, box, 2, 3));
                            _dataList.Add(new EventElectionWindowVoteData(this, true, box, 1, 4));

                            // The units reel starts on row 1 and the buffer on "00001", so the
                            // default choice is one vote.
                            _dataList[4].dispRow(1);
                            _valChar[4] = '1';

                            for (int i = 0; i < _dataList.Count; ++i)
                            {
                                _dataList[i].awake(i != 4 ? 0 : 1);
                            }
                            
                            Util.setUILabelTextFromString(box, "Label_Vote", Util.replaceMulti(
                                    StringIchuManager.getString(enStr.Election_Election_Window_02), new [] { voteTarget }));
                            Util.setUILabelTextFromString(box, "Label_TicketNum", Util.padInt2Str(voteNum) + Util.itemNameUnit(11));
                            // Returns early so the step becomes kSlotCreate rather than kNone,
                            // letting the next call wait for the open animation.
                            return false;
                        // After opening, only reels from the most significant one down are
                        // enabled. Only that top reel is capped at voteNum's leading digit, so for
                        // 1234 the thousands reel offers 0 to 1.
                        case step.kSlotCreate:
                            if (WindowManager.isOpenEnd("EventElection"))
                            {
                                for (int i = _limitLen; i <= 4; ++i)
                                {
                                    _dataList[i].endOpen(i == _limitLen);
                                }
                            }
                            else
                            {
                                // Still opening: keep kSlotCreate and poll again next frame.
                                return false;
                            }
                            break;
                        // Shown when the reels were confirmed at zero votes.
                        case step.kSlorPrepare:
                            WindowManager.boxOpenId12("EventElection", _wbdSlotPrepare.title, _wbdSlotPrepare.body,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicCenterOk, CloseAction);
                            break;
                        // Confirmation window. InitServerRequest makes the following step kSubmit
                        // and records kCharacterResult as where a successful submit leads.
                        case step.kCharacter:
                            WindowManager.boxOpenId12("EventElection", _wbdCharacterSet.title, _wbdCharacterSet.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicYesNo, CloseAction);
                            
                            SetWindowTextCharacter(true, _voteText);
                            InitServerRequest(step.kCharacterResult);
                            break;
                        case step.kCharacterResult:
                            WindowManager.boxOpenId12("EventElection", _wbdCharacterFin.title, _wbdCharacterFin.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicCenterOk, CloseAction);
                            
                            // The voice is played only for character ids below the threshold,
                            // using the padded id as the cue name.
                            if (_characterId < _kPlayVoiceThreshold)
                            {
                                _cuesheet.play(Util.padUShort2Str(_characterId), true);
                            }

                            SetWindowTextCharacter(false, _resultText);
                            break;
                        case step.kGroup:
                            WindowManager.boxOpenId12("EventElection", _wbdGroupSet.title, _wbdGroupSet.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicYesNo, CloseAction);
                            
                            SetWindowTextGroup(true, _voteText);
                            InitServerRequest(step.kGroupResult);
                            break;
                        case step.kGroupResult:
                            WindowManager.boxOpenId12("EventElection", _wbdGroupFin.title, _wbdGroupFin.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicCenterOk, CloseAction);
                            
                            SetWindowTextGroup(false, _resultText);
                            break;
                        case step.kEtc:
                            WindowManager.boxOpenId12("EventElection", _wbdEtcSet.title, _wbdEtcSet.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicYesNo, CloseAction);
                            
                            SetWindowTextEtc(true, _voteText);
                            InitServerRequest(step.kEtcResult);
                            break;
                        case step.kEtcResult:
                            WindowManager.boxOpenId12("EventElection", _wbdEtcFin.title, _wbdEtcFin.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicCenterOk, CloseAction);
                            
                            SetWindowTextEtc(false, _resultText);
                            break;
                        // The rules window shows the web page in url and carries no body text.
                        case step.kRules:
                            WindowManager.boxOpenId21("EventElection", _wbdRules.title, string.Empty, WindowManager.scrollType.kScroll02,
                                    _dicShut, CloseAction, null, url);
                            break;
                        // Not-enough-votes notice. The item picture name is built from 11 plus
                        // (ticketNo - 1), so ticketNo 2 loads padInt2Str(12) + "_1".
                        case step.kShortage:
                            WindowManager.boxOpenId12("EventElection", _wbdShortage.title, _wbdShortage.pref,
                                    WindowManager.scrollType.kScroll01clippingNone,
                                    _dicCenterOk, CloseAction);

                            GameObject itemBox = WindowManager.bodyObject("EventElection");
                            Util.getChildComp<UITexture>(itemBox, "Img_Item").mainTexture = Util.getItemTexture(Util.padInt2Str(11 + (ticketNo - 1)) + "_1", 11);
                            break;
                    }
                    // The window is open now; the machine idles until CloseAction sets the next
                    // step.
                    _step = step.kNone;
                    return _sequeEnd;
                }
                
                /// <summary>
                /// Continues to whatever step _next already holds. After a confirmation window that
                /// is kSubmit.
                /// </summary>
                private void ClickActionCenterYes()
                {
                    ClickActionUnification(_next);
                }

                /// <summary>
                /// Reads the five buffered digits as one number, e.g. "01200" becomes 1200. Zero
                /// sends the player to the zero-count notice instead of the confirmation.
                /// </summary>
                private void ClickActionPrepare()
                {
                    _ticketVal = int.Parse(new string(_valChar));
                    ClickActionUnification(_ticketVal != 0 ? _next : step.kSlorPrepare);
                }

                /// <summary>
                /// Records the next step and closes the window; the step itself changes only in
                /// CloseAction once the close completes.
                /// </summary>
                private void ClickActionUnification(step step_)
                {
                    _next = step_;
                    Close();
                }
                
                private void ClickActionShut()
                {
                    ClickActionUnification(step.kFinish);
                }
                
                private void Close()
                {
                    WindowManager.close("EventElection");
                }

                /// <summary>
                /// Runs after the window closes. Reaching kFinish marks the sequence ended so
                /// openWindow returns true.
                /// </summary>
                private void CloseAction()
                {
                    if (_next == step.kFinish)
                    {
                        _sequeEnd = true;
                    }

                    _step = _next;
                }

                /// <summary>
                /// Each reel row holds its digit label under the "Obj_01" clone made in the reel
                /// constructor.
                /// </summary>
                private UILabel GetSlotLabelObject(GameObject obj_)
                {
                    return Util.getChildComp<UILabel>(obj_, "Obj_01/Label_Num");
                }
                
                /// <summary>
                /// Runs when reel idx_ settles on a digit. It rewrites the buffer, then walks the
                /// reels from the top to decide which are capped and to zero lower reels whose
                /// value would push the total past voteNum. a means the current reel must be
                /// capped; b means reels below idx_ must be reset.
                /// </summary>
                private void PlusSlotValue(GameObject obj_, int idx_)
                {
                    // The row label's first character becomes this reel's digit in _valChar.
                    _valChar[idx_] = GetSlotLabelObject(obj_).text[0];

                    // v is the chosen total still to check and vn is the allowance left; both
                    // shrink by each capped reel's contribution.
                    int v = int.Parse(new string(_valChar));
                    int vn = voteNum;

                    bool a = false;
                    bool b = false;

                    // Example with voteNum 1234 and buffer "01051", when hundreds is set to 2: the
                    // thousands reel takes 1000, leaving vn 234 and v 251, so b becomes true.
                    // Hundreds takes 200, leaving 34 and 51, so b stays true. The tens and units
                    // reels are then reset to 0, giving 1200.
                    for (int i = 0; i <= 4; ++i)
                    {
                        EventElectionWindowVoteData data = _dataList[i];

                        // Inactive reels still have limit -1 and are ignored.
                        if (data.limit < 0) continue;

                        // Capping starts at the most significant active reel.
                        if (_limitLen == i)
                        {
                            a = true;
                        }
                        else if (b && i > idx_)
                        {
                            // A lower reel is scrolled back to row 0 and its digit zeroed, because
                            // the higher digits already use up the allowance.
                            data.dispRow(0);
                            _valChar[i] = '0';
                        }

                        // A capped reel shows rows 0.._limitVal only; otherwise it shows all ten
                        // rows.
                        data.slotActive(a);
                        
                        if (a)
                        {
                            // Converts the reel index into a place count, so the chosen digit
                            // becomes its value: index 2 gives place 3, and digit 2 there is worth
                            // 200.
                            int j = ConvertDigs(i, true);
                            int k = int.Parse(_valChar[i].ToString()) * (int)Math.Pow(10d, j - 1); 
                            vn -= k;
                            v -= k;

                            if (vn >= 0)
                            {
                                // A digit below the reel's cap frees every reel beneath it, so
                                // capping stops here.
                                if (k != data.limit) a = false;
                                
                                // If allowance remains, lower reels are reset only when the
                                // remaining chosen value exceeds it. With none left, any lower
                                // value is too much, so they are always reset.
                                if (vn != 0)
                                {
                                    b = v > vn;
                                }
                                else
                                {
                                    b = true;
                                }
                            }
                            else if (i == 4 && vn >= 0)
                            {
                                a = false;
                            }
                        }
                    }
                }

                /// <summary>
                /// Maps between a reel index and a place count. With to_ false, a place count
                /// (5..1) becomes an index (0..4); with to_ true, an index (0..4) becomes a place
                /// count (5..1). Any other input yields 0.
                /// </summary>
                private int ConvertDigs(int val_, bool to_)
                {
                    int convertVal = 0;
                    
                    if (!to_)
                    {
                        switch (val_)
                        {
                            case 5: convertVal = 0; break;
                            case 4: convertVal = 1; break;
                            case 3: convertVal = 2; break;
                            case 2: convertVal = 3; break;
                            case 1: convertVal = 4; break;
                        }
                    }
                    else
                    {
                        switch (val_)
                        {
                            case 0: convertVal = 5; break;
                            case 1: convertVal = 4; break;
                            case 2: convertVal = 3; break;
                            case 3: convertVal = 2; break;
                            case 4: convertVal = 1; break;
                        }
                    }

                    return convertVal;
                }

                /// <summary>
                /// Turns every reel's collider on or off together.
                /// </summary>
                private void EnabledScroll(int index_, bool active_)
                {
                    for (int i = 0; i < _dataList.Count; ++i)
                    {
                        _dataList[i].enabledScroll(active_);
                    }
                }

                /// <summary>
                /// Fills the vote label's placeholders with the target name and the chosen count.
                /// </summary>
                private void SetVoteLabel(string text_)
                {
                    GameObject box = WindowManager.bodyObject("EventElection");
                    Util.setUILabelTextFromString(box, "Label_Vote", Util.replaceMulti(text_, new []{ voteTarget, Util.padInt2Str(_ticketVal) }));
                }

                /// <summary>
                /// Prepares a vote request with the election, choice and count. It sets kSubmit as
                /// the step after the confirmation closes and remembers which result window follows
                /// success.
                /// </summary>
                private void InitServerRequest(step end_)
                {
                    server.init(EventElectionSubmitServer.submitType.kVote);
                    server.electionId = this._electionId;
                    server.choicesId = this._choiceId;
                    server.num = _ticketVal;
                    
                    _next = step.kSubmit;
                    _submitEnd = end_;
                }

                /// <summary>
                /// before_ picks the comment text shown before (id + 1) or after (id + 2) the vote;
                /// the text id is 700000 + characterId * 100 + that offset.
                /// </summary>
                private void SetWindowTextCharacter(bool before_, string text_)
                {
                    GameObject obj = WindowManager.bodyObject("EventElection");
                    Util.setUILabelTextFromId(obj, "Panel/Label_ChrComment",
                            (uint)(700000 +
                                   (_characterId * 100) + (before_ ? 1 : 2)));
                    
                    // The character picture name uses the padded id; it is loaded from its asset
                    // bundle by the same name.
                    string name = Util.replaceMulti("SdChrUI_{0}_001", new[] { Util.padUShort2Str(_characterId, 3) });
                    Util.getChildComp<UITexture>(obj, "Img_SdChrUI").mainTexture = ResourceManager.load2(name).LoadAsset(name, typeof(Texture)) as Texture;
                    SetVoteLabel(text_);
                }
                
                /// <summary>
                /// Shows the group logo loaded by padded group id, then the vote label.
                /// </summary>
                private void SetWindowTextGroup(bool before_, string text_)
                {
                    GameObject box = WindowManager.bodyObject("EventElection");
                    string name = Util.replaceMulti("UnitLogo02_{0}", new []{ Util.padUShort2Str(_groupId, 3) });
                    Util.getChildComp<UITexture>(box, "Img_UnitLogo").mainTexture = ResourceManager.load2(name).LoadAsset(name, typeof (Texture)) as Texture;
                    SetVoteLabel(text_);
                }
                
                /// <summary>
                /// Shows the banner texture that EventElectionEtc stored in the window when the
                /// entry was picked.
                /// </summary>
                private void SetWindowTextEtc(bool before_, string text_)
                {
                    GameObject box = WindowManager.bodyObject("EventElection");
                    Util.getChildComp<UITexture>(box, "Img_Banner01").mainTexture = texture;
                    SetVoteLabel(text_);
                }
            }

            /// <summary>
            /// Character list panel; entries are character ids, each shown with its preloaded panel
            /// texture.
            /// </summary>
            private class EventElectionCharacter : EventElectionSC
            {
                public const string kLoadTextureString = "ChrPanel01_{0}";
                
                public EventElectionCharacter()
                {
                }

                /// <summary>
                /// The panel object must be set before base.awake, which builds the scroll list on
                /// it.
                /// </summary>
                public override void awake()
                {
                    _mgo = main.GetMenuGameObject(_kAnchorLeftTop, "Election_ChrPanel");
                    base.awake();
                }

                /// <summary>
                /// Called by the scroll list for each visible entry: sets the texture for the id at
                /// index_, tints it by colour index 0 or 1 according to isBeging, and binds the
                /// click to that id.
                /// </summary>
                protected override void CallCreate(GameObject obj_, int index_)
                {
                    GameObject sprite = Util.getChild(obj_, "Ctrl_Sprite");
                    ushort cid = _list[index_];
                    string key = "Img_ChrPanel";
                    Util.getChildComp<UITexture>(sprite, key).mainTexture = main._useData.textureList[cid];

                    Util.getChildComp<WidgetColorContainer>(sprite, key).ApplyColorIndex = main._useData.isBeging ? 0 : 1;

                    var act = new EventElectionActionData(this, cid);
                    Util.attachClickEventToObject(sprite, act.action);
                }

                /// <summary>
                /// Starts a character vote window for the picked id, naming the character as the
                /// target and capping the reels at the available vote count.
                /// </summary>
                protected override void SetActionCallBack()
                {
                    main._window.init(EventElectionWindow.OpenType.kCharacter, main._useData.data.election_id, _cid);
                    main._window.voteTarget = StringIchuManager.getString(DataManager.charaInfoM(_cid).chara_name_id);
                    main._window.voteNum = main.GetVoteTicket(main._useData.data);
                }
            }

            /// <summary>
            /// Panel for choices that are neither characters nor groups; its entries show banner
            /// textures.
            /// </summary>
            private class EventElectionEtc : EventElectionSC
            {
                public const string kLoadTextureString = "ElectionBanner_{0}{1}";
                /// <summary>
                /// Base for the vote target text id. Example: ticket_picture_no 2 and _cid 3 give
                /// 40500 + 100 + 3 = 40603.
                /// </summary>
                private const uint _kVoteStringBaseNum = 40500;
                
                public EventElectionEtc()
                {
                }
                
                public override void awake()
                {
                    _mgo = main.GetMenuGameObject(_kAnchorLeftTop, "Election_EtcPanel");
                    base.awake();
                }

                protected override void CallCreate(GameObject obj_, int index_)
                {
                    GameObject btn = Util.getChild(obj_, "Ctrl_Btn");
                    ushort cid = _list[index_];
                    string key = "Ctrl_Banner/Img_Banner";
                    Util.getChildComp<UITexture>(btn, key).mainTexture = main._useData.textureList[cid];

                    btn.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = main._useData.isBeging ? 0 : 1;

                    var act = new EventElectionActionData(this, cid);
                    Util.attachClickEventToObject(btn, act.action);
                }

                /// <summary>
                /// Like the other panels, but the target name comes from the computed text id and
                /// the banner texture is passed to the window for SetWindowTextEtc.
                /// </summary>
                protected override void SetActionCallBack()
                {
                    main._window.init(EventElectionWindow.OpenType.kEtc, main._useData.data.election_id, _cid);
                    main._window.voteTarget = StringIchuManager.getString((uint)(_kVoteStringBaseNum +
                            ((main._useData.data.ticket_picture_no - 1) * 100 + _cid)));
                    main._window.voteNum = main.GetVoteTicket(main._useData.data);
                    main._window.texture = main._useData.textureList[_cid];
                }
            }

            /// <summary>
            /// Group list panel; entries are group ids shown with their panel textures.
            /// </summary>
            private class EventElectionGroup : EventElectionSC
            {
                public const string kLoadTextureString = "UnitPanel01_{0}";
                
                public EventElectionGroup()
                {
                }
                
                public override void awake()
                {
                    _mgo = main.GetMenuGameObject(_kAnchorLeftTop, "Election_GroupPanel");
                    base.awake();
                }

                protected override void CallCreate(GameObject obj_, int index_)
                {
                    GameObject sprite = Util.getChild(obj_, "Ctrl_Sprite");
                    ushort cid = _list[index_];
                    string key = "Img_UnitPanel";
                    Util.getChildComp<UITexture>(sprite, key).mainTexture = main._useData.textureList[cid];

                    Util.getChildComp<WidgetColorContainer>(sprite, key).ApplyColorIndex = main._useData.isBeging ? 0 : 1;

                    var act = new EventElectionActionData(this, cid);
                    Util.attachClickEventToObject(sprite, act.action);
                }

                /// <summary>
                /// Starts a group vote window, naming the group as the target.
                /// </summary>
                protected override void SetActionCallBack()
                {
                    main._window.init(EventElectionWindow.OpenType.kGroup, main._useData.data.election_id, _cid);
                    main._window.voteTarget = StringIchuManager.getString(DataManager.groupStatus(_cid).group_name_id);
                    main._window.voteNum = main.GetVoteTicket(main._useData.data);
                }
            }

            private partial class EventElectionSC : IEventElection
            {
                /// <summary>
                /// Number of link objects requested for the horizontal list; isAwakeEnd polls until
                /// they exist.
                /// </summary>
                protected const int _kScrollMax = 100;
                protected MenuGameObject _mgo;
                protected IEnumerator<bool> _rator;
                protected ScrollViewCustomOmitHorizontalRe _omitHorizon;
                protected bool _isHaveTicket;
                protected List<ushort> _list;
                protected bool _isBeging;
                protected ushort _cid;
                
                public EventElectionSC()
                {
                }
                
                public Event.EventElection main { get; set; }

                /// <summary>
                /// Sets up the horizontal scroll list on _mgo. It registers the "Obj_01" template
                /// under the default parts key and disables every collider in the template,
                /// including inactive ones. It then points the list at its control and panel
                /// objects, hooks CallCreate for filling entries, and requests _kScrollMax link
                /// objects.
                /// </summary>
                public virtual void awake()
                {
                    main.SetAdjust2Object(_mgo.gameObj);
                    _omitHorizon = _mgo.gameObj.GetComponent<ScrollViewCustomOmitHorizontalRe>();

                    var partObj = new Dictionary<byte, GameObject>();
                    partObj.Add(ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey, Util.getChild(_omitHorizon.gameObject, "Parts/Obj_01"));

                    foreach (BoxCollider col in partObj[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey].
                            transform.GetComponentsInChildren<BoxCollider>(true))
                    {
                        col.enabled = false;
                    }
                    
                    _omitHorizon.parts = partObj;
                    _omitHorizon.ctrlPath = Util.getChild(_omitHorizon.gameObject, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
                    _omitHorizon.panelPath = _omitHorizon.ctrlPath.transform.parent.gameObject;
                    _omitHorizon.callCreate = CallCreate;
                    Util.getCreateLinkObject().SetRe(_kScrollMax, _omitHorizon.ctrlPath, true);
                }

                /// <summary>
                /// Creation is treated as finished once the link control holds _kScrollMax + 1
                /// children (101).
                /// </summary>
                public virtual bool isAwakeEnd()
                {
                    return _omitHorizon.ctrlPath.transform.childCount == _kScrollMax + 1;
                }

                /// <summary>
                /// Starts the panel's initialisation coroutine, which update advances while the
                /// step is kRator.
                /// </summary>
                public virtual void init()
                {
                    _rator = RatorInit();
                    main._step = ElectionStep.kRator;
                }

                /// <summary>
                /// Per-frame driver keyed on the shared election step.
                /// </summary>
                public virtual void update()
                {
                    switch (main._step)
                    {
                        // The coroutine is advanced one step per frame and disposed once it
                        // reports no more items.
                        case ElectionStep.kRator:
                            if (!_rator.MoveNext())
                            {
                                _rator.Dispose();
                            }
                            break;
                        // The frame after a window sequence ends, the touch lock taken in
                        // SetAction is released and the panel goes idle.
                        case ElectionStep.kBreak:
                            root.ToggleTouch(false);
                            main._step = ElectionStep.kNone;
                            break;
                        case ElectionStep.kWindow:
                            if (main._window.openWindow())
                            {
                                // A server abort fades out to the title screen instead of
                                // returning to the list.
                                if (main._server.isAbort)
                                {
                                    FadeManager.whiteFadeOut(root.MoveTitle, 1.0f);
                                    main._step = ElectionStep.kNone;
                                }
                                else
                                {
                                    // After a successful vote, the stored vote count, the count
                                    // label and _isHaveTicket are refreshed, so a later pick may
                                    // show the shortage notice.
                                    if (main._server.success)
                                    {
                                        main.SetTicketValue(main._useData.data);
                                        main._useData.label.text = main.GetTicketString(main.GetVoteTicket(main._useData.data));
                                        SetHaveTicket();
                                    }
                                    main._step = ElectionStep.kBreak;
                                }
                            }
                            break;
                        case ElectionStep.kNone: break;
                    }
                }

                /// <summary>
                /// With more than one screen to return through, a back coroutine runs; otherwise
                /// the player goes straight home.
                /// </summary>
                public virtual void backAction()
                {
                    if (!main._isOne)
                    {
                        _rator = RatorBackAction();
                        main._step = ElectionStep.kRator;
                    }
                    else
                    {
                        main.SetMoveHome();
                    }
                }

                protected Event root
                {
                    get
                    {
                        return main.main;
                    }
                }
                
                /// <summary>
                /// True while the current vote count from GetVoteTicket is above zero. SetAction
                /// uses it to choose between the vote window and the shortage notice.
                /// </summary>
                protected void SetHaveTicket()
                {
                    _isHaveTicket = main.GetVoteTicket(main._useData.data) > 0;
                }
                
                /// <summary>
                /// Entry point for a click. It returns without starting a window when
                /// ToggleTouch(true) reports false. Otherwise it prepares the rules, vote or
                /// shortage window and hands control to update by setting kWindow.
                /// </summary>
                protected void SetAction(act type_)
                {
                    if (!root.ToggleTouch(true)) return;

                    switch (type_)
                    {
                        case act.kRule:
                            main._window.init(EventElectionWindow.OpenType.kRules);
                            main._window.url = main._useData.web_url;
                            break;
                        // Without votes the shortage notice opens instead; ticket_picture_no picks
                        // the item picture it shows.
                        case act.kVote:
                            if (_isHaveTicket)
                            {
                                SetActionCallBack();
                            }
                            else
                            {
                                main._window.init(EventElectionWindow.OpenType.kShortage);
                                main._window.ticketNo = main._useData.data.ticket_picture_no;
                            }
                            break;
                    }
                    
                    main._step = ElectionStep.kWindow;
                }
            }
        }
    }
}
