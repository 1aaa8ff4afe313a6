/*
 * Runs the event reward screen. Each frame, update either steps a UI coroutine, polls a
 * ranking-border server request, or releases the touch lock for one frame. One rebuilding scroll
 * view shows one of three lists: point rewards, ranking rewards or tour clear-count rewards.
 * ScrollViewInit picks the list with index 1, 2 or 3. Each row is filled by its own Create method,
 * using PanelSetClass for the icon and GetContentString for the text. Tab buttons call
 * ClickAction, which locks touch and then switches the list or starts the ranking request;
 * reaching kBreak unlocks touch again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Event;
using Common.Scroll;
using Scenes.Common;
using Scenes.Menu;
using PrideRia;
using Common.Data.Server;
using Common.Network.Request;
using CardStatus = Common.Data.Client.CardStatus;

namespace Scenes.Event
{
    public partial class Event : SubMenuCommon
    {

        private partial class EventReawrd
        {
            //
            public void update()
            {
                // Called each frame. ClickAction and RatorInit leave touch locked, and the lock is
                // lifted only when a path reaches kBreak. The abort branch skips kBreak because
                // the scene leaves for the title.
                switch(_state)
                {
                case state.kRator:
                    // Steps the current coroutine once per frame. Each coroutine here sets _state
                    // before it finishes, so once MoveNext returns false this branch is not
                    // entered again with the nulled _rator.
                    if(!_rator.MoveNext())
                    {
                        _rator.Dispose();
                        _rator = null;
                    }
                    break;
                case state.kSubmit:
                    // submit is polled every frame until it returns true. _state is set to kBreak
                    // before the result flags are read, so a plain failure still unlocks touch on
                    // the next update.
                    if(_server.submit())
                    {
                        _state = state.kBreak;
                        if(_server.success)
                        {
                            //更新時間
                            DateTime rankingUpdateTime = TimeManager.virtualNowDate();
                            // The update time shown is the client's virtual now, not a time from
                            // the server. It fills the two placeholders as month/day and
                            // hour:minute.
                            _text.text = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_RankingUpdateTime_New), new string[2]{ rankingUpdateTime.ToString("MM/dd"), rankingUpdateTime.ToString("HH:mm") });
                            // The ranking list is only built after this request has filled
                            // borderList, because CreateScrollViewRanking reads it for every row.
                            ScrollViewInit(2);
                        }
                        else if(_server.isAbort)
                        {
                            // On abort the scene moves to the title and kNone overrides kBreak, so
                            // touch is not unlocked here.
                            _main.MoveTitle();
                            _state = state.kNone;
                        }
                    }
                    break;
                case state.kBreak:
                    // Releases the touch lock one update after the locked work has finished.
                    _main.ToggleTouch(false);
                    _state = state.kNone;
                    break;
                }
            }
            /// <summary>
            /// Hides the reward UI by playing Out on the reward panels, moving the character out in
            /// reward-only mode and sliding the footer. It then waits until every animation and the
            /// footer are done before going back to kNone. The first yield gives the animations a
            /// frame to start before isAllAnmEnd is checked.
            /// </summary>
            public IEnumerator<bool> ratorMoveTop()
            {
                MgoAnimation("Out");
                if(_isRewardOnly)
                {
                    _main.PlayAnimation(_main.menuCommon.Charactor01, "MoveOut");
                }
                _main.menuCommon.footerPanelSlideCtrl();
                yield return false;
                while(!_main.isAllAnmEnd() || !_main.menuCommon.isFooterAnimationEnd)
                {
                    yield return false;
                }
                _state = state.kNone;
                yield break;
            }
            //
            public void setEventPoint()
            {
                // Redisplays the labels for the stored _eventPoint.
                setEventPoint(_eventPoint);
            }
            public void setEventPoint(uint point_)
            {
                // Rewards of the current event whose threshold is still above point_, nearest
                // first; the first one is the next target.
                IEnumerable<EventPointRewardData> ret = DataManager.basicInfoData.master.m_event_point_reward[_main._keyEventType][_main._keyEventId].Values.Where(re => re.need_point > point_).OrderBy(re => re.need_point);

                // next stays 0 when no reward is left. A real target can't be 0, because it must
                // exceed point_, which is unsigned.
                uint next = 0;
                EventPointRewardData first = Util.GetEnumeratorFirst(ret.GetEnumerator());
                if(first != null)
                {
                    next = first.need_point;
                }

                uint rest = 0;
                if(next != 0)
                {
                    // next is strictly greater than point_, so this subtraction can't wrap.
                    // Example: 120 points with thresholds 100, 150 and 300 gives next 150 and rest
                    // 30.
                    rest = next - point_;
                }

                // Once every reward has been reached, a dash replaces the remainder.
                string nextString = next == 0 ? "-" : Util.padUint2Str(rest, 1);
                string point = null;
                string next_ = null;
                if(!_isRewardOnly)
                {
                    point = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Info002), new string[1]{ Util.padUint2Str(point_, 1) });
                    next_ = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Info004), new string[1]{ nextString });
                    // _rewardGetText is the per-row target format that CreateScrollViewReward
                    // later fills with need_point; reward-only mode uses a different wording.
                    _rewardGetText = StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Pt);
                }
                else
                {
                    // In reward-only mode the earned points are shown as a bare number, without
                    // the info format.
                    point = Util.padUint2Str(point_, 1);
                    next_ = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_18), new string[1]{ nextString });
                    _rewardGetText = StringIchuManager.getString(LSE.enStr.Event_Event_Bingo_17);
                }
                Util.setUILabelTextFromString(_pointInfo, "Label_EarnValue", point);
                Util.setUILabelTextFromString(_pointInfo, "Label_NextValue", next_);
            }
            //
            private IEnumerator<bool> RatorInit()
            {
                // Builds the point reward list first, then yields a frame before the In animations
                // start.
                ScrollViewInit(1);
                yield return false;
                MgoAnimation("In");
                if(_isRewardOnly)
                {
                    _main.PlayAnimation(_main.menuCommon.Charactor01, "MoveIn");
                }
                _main.menuCommon.footerPanelSlideCtrl();
                yield return false;
                while(!_main.isAllAnmEnd() || !_main.menuCommon.isFooterAnimationEnd)
                {
                    yield return false;
                }
                // Ends in kBreak so update releases the touch lock on the next frame.
                _state = state.kBreak;
                yield break;
            }
            //
            private void ScrollViewInit(byte index_)
            {
                // Index 2 is the ranking list. Only it gets the ranking title and the visible
                // update-time text; index 3 uses the achievement title.
                bool isArknigList = index_ == 2;
                _main.SetTitle(isArknigList ? _kTitleNameRankingReward : _kTitleNameAchievementReward);
                // Index 3 (clear count) is stored as 1, so CreateBefore reports 1 for both the
                // point and clear-count lists. _viewData is still read with the raw index.
                _currentIndex = index_ != 3 ? index_ : (byte)1;
                ScrollViewData viewData = _viewData[index_];
                _rebuilding.callCreate = viewData.action;
                // Resets the scroll view to the chosen list's row count and row callback, then
                // recreates its rows.
                _rebuilding.init(viewData.max);
                _rebuilding.create(true);
                _text.gameObject.SetActive(isArknigList);
                for(int i = 0; i < _buttonActionList.Length; i++)
                {
                    // Button i opens list i + 1, so the button of the list now shown is greyed and
                    // ignores clicks. Example: index_ 2 disables button 1 and enables buttons 0
                    // and 2.
                    _buttonActionList[i].active(i + 1 != index_);
                }
                if(mgoClearCount != null)
                {
                    // The clear-count panel may be absent; when present it turns On only for list
                    // 3.
                    _main.PlayAnimation(mgoClearCount, index_ != 3 ? "Off" : "On");
                }
            }
            private void MgoAnimation(string key_)
            {
                for(int i = 0; i < _list.Count; i++)
                {
                    // Outside reward-only mode the point panel is left out of these animations; in
                    // reward-only mode it animates with the rest.
                    if(!_isRewardOnly && _mgoPoint.Equals(_list[i]))
                    {
                        continue;
                    }
                    _main.PlayAnimation(_list[i], key_);
                }
            }
            //
            private byte CreateBefore(int index_)
            {
                // Returns the active list index for every row; index_ is not used.
                return _currentIndex;
            }
            private void CreateScrollViewReward(GameObject obj_, int index_)
            {
                // index_ is the row position that the rebuilding view passes in, used directly as
                // the position in _pointList.
                EventPointRewardData re = _pointList[index_];
                _panelSet.set(obj_, re);
                GameObject sub = obj_.getChild("Ctrl_Panel/Base_Panel");
                // The target text puts need_point into _rewardGetText. The content uses the
                // point-style card wording, without a score.
                SetCommonText(sub, Util.replaceMulti(_rewardGetText, new string[1]{ Util.padUint2Str(re.need_point, 1) }), GetContentString(re.reward_type, re.reward_num, re.reward_card_id, true));
                // The got mark shows once the stored points reach the threshold; for example, 150
                // points with need_point 150 shows it.
                obj_.getChild("Ctrl_Panel/Ctrl_Get").SetActive(_eventPoint >= re.need_point);
            }
            private void CreateScrollViewRanking(GameObject obj_, int index_)
            {
                // Each ranking row is a group of rewards for one rank range. Element 0 is the main
                // reward, shown with the large icon and text; the elements after it become small
                // item slots.
                List<EventRankingRewardData> sourceData = _rankingList[index_];
                EventRankingRewardData re = sourceData[0];
                _panelSet.set(obj_, re);
                GameObject sub = obj_.getChild("Ctrl_Panel/Base_Panel");
                //
                string borderPoint = "-";
                string target = null;
                // A range with an upper bound shows min and max and looks up that bound's border
                // point. A null max marks the open-ended range, shown with its lower bound only.
                if(re.range_max != null)
                {
                    target = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Ranking), new string[2]{ Util.padUint2Str(re.range_min, 1), Util.padUint2Str(re.range_max.Value, 1) });
                    string max = Util.padUint2Str(re.range_max ?? 0, 1);
                    // borderList is keyed by the upper rank formatted as a string. A missing key
                    // or a zero border point keeps the dash.
                    if(_server.borderList.ContainsKey(max))
                    {
                        if(_server.borderList[max].borderpoint != 0)
                        {
                            borderPoint = _server.borderList[max].borderpoint.ToString();
                        }
                    }
                }
                else
                {
                    target = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Reward_RankingOutSide), new string[1]{ Util.padUint2Str(re.range_min, 1) });
                }
                SetCommonText(sub, target, GetContentString(re.reward_type, re.reward_num, re.reward_card_id, false));
                Util.setUILabelTextFromString(sub, "Label_BorderPt", borderPoint);
                //---
                GameObject item = null;
                // Slot i shows group element i and is visible only while i is below the group
                // size. Example: a group of 3 rewards shows slots 01 and 02 and hides 03 and 04.
                int rewardForm = _rankingList[index_].Count;
                for(int i = 1; i <= 4; i++)
                {
                    item = sub.getChild("Ctrl_Item" + Util.padInt2Str(i, 2));
                    if(i >= rewardForm)
                    {
                        item.SetActive(false);
                    }
                    else
                    {
                        item.SetActive(true);
                        // The small icon's sprite name is the icon prefix followed by the reward
                        // type.
                        item.getChildComp<UISprite>("Item").spriteName = _kNameIconSpriteName + Util.padByte2Str(_rankingList[index_][i].reward_type, 2);
                        item.getChildComp<UILabel>("LabelS_Item").text = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.System_GetItem_Unit5), new string[1]{ Util.padUint2Str(_rankingList[index_][i].reward_num, 1) });
                    }
                }
            }
            private void CreateScrollViewClearCount(GameObject obj_, int index_)
            {
                // Same layout as the point rows, but the target text and the got mark use tour
                // clear counts instead of points.
                EventTourClearCountRewardData re = _clearList[index_];
                _panelSet.set(obj_, re);
                GameObject sub = obj_.getChild("Ctrl_Panel/Base_Panel");
                SetCommonText(sub, Util.replaceMulti(_rewardGetClearText, new string[1]{ Util.padUint2Str(re.need_tour_clear_count, 1) }), GetContentString(re.reward_type, re.reward_num, re.reward_card_id, true));
                // Marked as got once _clearCountPoint reaches need_tour_clear_count.
                obj_.getChild("Ctrl_Panel/Ctrl_Get").SetActive(_clearCountPoint >= re.need_tour_clear_count);
            }
            private void SetCommonText(GameObject obj_, string target_, string contents_)
            {
                Util.setUILabelTextFromString(obj_, "Label_RewardTarget", target_);
                Util.setUILabelTextFromString(obj_, "Label_RewardContent", contents_);
            }
            private string GetContentString(byte type_, uint num_, ushort? cardId_, bool isPoint_)
            {
                string rewardContent = string.Empty;
                // Type 1 is a card reward. Any other type is described as item name, count and
                // unit.
                if(type_ != 1)
                {
                    rewardContent = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Item), new string[3]{ Util.itemName(type_), Util.padUint2Str(num_, 1), Util.itemNameUnit(type_) });
                }
                else
                {
                    // A card reward without a card id falls back to id 0.
                    ushort cardId = cardId_ ?? 0;
                    CardStatus cardData = DataManager.cardIdToInfo(cardId);
                    string title = StringIchuManager.getString(cardData.card_name_id);
                    string rarity = Util.rarityName(cardData.rarity);
                    string name = StringIchuManager.getString(DataManager.cardIdToCharaInfo(cardId).chara_name_id);
                    string score = Util.padUint2Str(num_, 1);
                    // Point and clear-count rows omit the score; ranking rows put num_ into the
                    // fourth placeholder.
                    if(isPoint_)
                    {
                        rewardContent = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Reward_Ichu), new string[3]{ rarity, title, name });
                    }
                    else
                    {
                        rewardContent = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_Reward_RankingIchuNew), new string[4]{ rarity, title, name, score });
                    }
                }
                return rewardContent;
            }
            //
            private void ClickAction(ButtonAction act_)
            {
                // A false result means input is already locked, so taps during a transition are
                // dropped.
                if(!_main.ToggleTouch(true))
                {
                    return;
                }
                ResidentCueManager.clickPlay();
                switch(act_.index)
                {
                case 1://ランキング
                    // The ranking list is not built here; update builds it after the border
                    // request succeeds.
                    _server.init(EventRewardServer.eType.kRanking);
                    _state = state.kSubmit;
                    break;
                case 0://達成報酬
                    ScrollViewInit(1);
                    // The local lists switch at once, so kBreak only has to unlock touch on the
                    // next frame.
                    _state = state.kBreak;
                    break;
                case 2:
                    ScrollViewInit(3);
                    _state = state.kBreak;
                    break;
                }
            }
            //
            private class PanelSetClass
            {
                /// <summary>
                /// Textures are cached for the object's lifetime: items by icon file name, cards by
                /// card id. Rows rebuilt while scrolling reuse them instead of loading again.
                /// </summary>
                Dictionary<string, Texture> _cacheItem;
                Dictionary<ushort, Texture> _cacheCard;
                //
                private DataClass _data;
                //
                public PanelSetClass()
                {
                    _data = new DataClass();
                    _cacheItem = new Dictionary<string, Texture>();
                    _cacheCard = new Dictionary<ushort, Texture>();
                }
                /// <summary>
                /// Copies the reward's icon fields into the single shared _data and draws them at
                /// once; the next call overwrites that copy.
                /// </summary>
                public void set(GameObject obj_, EventRewadBase data_)
                {
                    _data.card = data_.reward_card_id;
                    _data.icon = data_.reward_icon_id;
                    _data.iconVari = data_.reward_icon_v_id;
                    _data.type = data_.reward_type;
                    Set(obj_);
                }
                private void Set(GameObject obj_)
                {
                    GameObject cardPanel = obj_.getChild("Ctrl_Panel/Ctrl_LinkCardIcon");
                    GameObject itemPanel = obj_.getChild("Ctrl_Panel/Ctrl_ItemIcon");

                    // A reward without a card id is an item; otherwise the card panel and its
                    // frame are used. Exactly one of the two panels stays visible.
                    bool isItem = _data.card == null;
                    if(isItem)
                    {
                        string key = _data.getFileName();
                        if(!_cacheItem.ContainsKey(key))
                        {
                            _cacheItem.Add(key, Util.getItemTexture(key, _data.type));
                        }
                        itemPanel.getChildComp<UITexture>("Img_Item").mainTexture = _cacheItem[key];
                    }
                    else
                    {
                        // card is non-null on this branch; the fallback only satisfies the
                        // nullable type.
                        ushort card = _data.card ?? 0;
                        if(!_cacheCard.ContainsKey(card))
                        {
                            _cacheCard.Add(card, Util.getItemTexture(null, _data.type, _data.card));
                        }
                        cardPanel.getChildComp<UITexture>("Img_Chr").mainTexture = _cacheCard[card];
                        cardPanel.getChildComp<UISprite>("Frame").spriteName = DataManager.cardIdToIconFrameName(card);
                    }
                    cardPanel.SetActive(!isItem);
                    itemPanel.SetActive(isItem);
                }
                //
                private class DataClass
                {
                    public ushort? card;
                    public byte icon;
                    public byte iconVari;
                    public byte type;
                    public DataClass()
                    {
                    }
                    public string getFileName()
                    {
                        // The item file name is the icon id and the icon variant joined by an
                        // underscore.
                        return Util.padByte2Str(icon, 2) + "_" + Util.padByte2Str(iconVari, 1);
                    }
                }
            }
            //
            private class ButtonAction
            {
                private EventReawrd _main;
                private WidgetColorContainerMaster _widget;
                private bool _isActive;
                //
                public ButtonAction(EventReawrd main_, GameObject obj_)
                {
                    _main = main_;
                    _widget = obj_.GetComponent<WidgetColorContainerMaster>();
                    obj = obj_;
                }
                //
                public int index
                {
                    get;
                    set;
                }
                public GameObject obj
                {
                    get;
                    private set;
                }
                /// <summary>
                /// Color index 0 is the enabled look and 1 the disabled look. _isActive also gates
                /// clicks in action.
                /// </summary>
                public void active(bool active_)
                {
                    _isActive = active_;
                    _widget.ApplyColorIndex = active_ ? 0 : 1;
                }
                /// <summary>
                /// Click handler for the button; clicks on an inactive button, such as the current
                /// list's, do nothing.
                /// </summary>
                public void action()
                {
                    if(_isActive)
                    {
                        _main.ClickAction(this);
                    }
                }
            }
            //
            private struct ScrollViewData
            {
                /// <summary>
                /// Row builder and row count that ScrollViewInit hands to the rebuilding scroll
                /// view.
                /// </summary>
                public Action<GameObject, int> action;
                public int max;
            }
            //
            private enum state
            {
                /// <summary>
                /// kNone idles, kRator steps _rator, kSubmit polls the server request, and kBreak
                /// unlocks touch for one frame.
                /// </summary>
                kNone,
                kRator,
                kSubmit,
                kBreak,
            }
            /// <summary>
            /// Loads ranking border points. The two values given to the constructor are sent with
            /// the request.
            /// </summary>
            private class EventRewardServer : EventServerCommon
            {
                public enum eType
                {
                    kRanking,
                }
                //
                private byte _type;
                private ushort _id;
                //
                public EventRewardServer(byte type_, ushort id_)
                {
                    _type = type_;
                    _id = id_;
                }
                //
                public Dictionary<string, EventRankingBorderList> borderList
                {
                    get; private set;
                }
                //
                public void init(eType type_)
                {
                    // Resets the inherited request state, then installs the coroutine in
                    // _ratorSubmit for submit to step.
                    init();
                    switch(type_)
                    {
                    case eType.kRanking:
                        _ratorSubmit = GetRankingBorder();
                        break;
                    }
                }
                private IEnumerator<ServerConnectingBase.response> GetRankingBorder()
                {
                    // Shows the connecting indicator while the request runs.
                    LoadingCtlManager.connectingDraw(true);
                    // Starts as failed and only the success callback switches it, so an error or
                    // no reply ends as kFaild.
                    ServerConnectingBase.response res = ServerConnectingBase.response.kFaild;
                    Action<EventRankingBorderData> act = delegate(EventRankingBorderData success_)
                    {
                        // Stores the border points that CreateScrollViewRanking reads.
                        borderList = success_.borderpoint_list;
                        res = ServerConnectingBase.response.kSuccess;
                    };
                    NetworkManager.eventRankingBorder(new eventRankingBorderRequest(_type, _id),
                        act,
                        new Action<ErrorObject>(RequestErrorHandleAction), null);
                    // Yields kWait while any network activity is running, then yields one final
                    // result.
                    while(NetworkManager.isNetworkActive())
                    {
                        yield return ServerConnectingBase.response.kWait;
                    }
                    // Drops the callback reference once the wait is over.
                    act = null;
                    LoadingCtlManager.connectingDraw(false);
                    yield return res;
                }
            }
        }
    }
}
