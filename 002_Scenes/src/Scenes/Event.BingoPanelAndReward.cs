/*
 * Manages a nine-square event bingo card, parses the server's card strings and lays each square's
 * clear state, task and music targets over scene objects, and builds the reward lists shown by the
 * event menu. EventBingoPanelManagerData.init splits the comma lists and JSON in
 * EventBingoUserCardData into per-square EventBingoPanelManagerDataInfo entries. The panel manager
 * reads the card in bingoCardData and the task master rows in _data[difficulty][taskId] to colour
 * panels, play clear animations, cache jacket and group-logo textures and fill the song and group
 * target lists. setTargetMusicData must run before isMusicBingoTarget, which only reads those
 * lists. EventReawrd needs awake before init, and init before initTour, because init sets the
 * event type that initTour checks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using PrideRia;

namespace Scenes
{
	namespace Event
    {
        /// <summary>
        /// イベントメニュー共通.
        /// </summary>
        public partial class Event : Menu.SubMenuCommon
        {
            #region 呼び出しメンバ
            #region EventBingoPanelManager

            public partial class EventBingoPanelManager
            {
                /// <summary>
                /// When index_ has an entry in _txtStepUpSpriteNameList, the child sprite "Huki"
                /// under stepUpFukidashiObject takes that sprite name and the animator plays kOn.
                /// Any other index plays kOff and leaves the sprite name as it was.
                /// </summary>
                public void stepupAnimation(byte index_)
                {
                    Common.Util.AnimationKey key = Common.Util.AnimationKey.kOff;
                    if (_txtStepUpSpriteNameList.ContainsKey(index_)) {
                        key = Common.Util.AnimationKey.kOn;
                        Common.Util.getChildComp<UISprite>(stepUpFukidashiObject, "Huki").spriteName = _txtStepUpSpriteNameList[index_];
                    }
                    Common.Util.playAnimation(stepUpFukidashiObject.GetComponent<Animator>(), key);
                }


                /// <summary>
                /// StepUp部分のセットアップ
                /// </summary>
                /// <param name="obj_"></param>
                /// <param name="isAttach_"></param>
                /// <param name="act_"></param>
                public void setupActive(GameObject obj_, bool isAttach_, EventDelegate.Callback act_)
                {
                    // The StepUp control is looked up under obj_ on each call, so obj_ must
                    // contain a child named by _kCtrlNameStepUp.
                    GameObject stepupObject = Common.Util.getChild(obj_, _kCtrlNameStepUp);
                    // The control counts as active only when the panel is active and there is a
                    // next step-up entry. For example, isPanelActive true with stepUpNext null
                    // gives false.
                    bool isActive = isPanelActive;
                    if (isActive)
                    {
                        isActive = stepUpNext != null;
                    }
                    // Colour index 0 is the usable look and 1 the greyed look, which matches the
                    // isActive result.
                    stepupObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = isActive ? 0 : 1;
                    EventDelegate.Callback callFunc = null;
                    if(isActive)
                    {
                        callFunc = act_;
                    }
                    // With isAttach_ true, the click handler is replaced either way: by act_ when
                    // active, or by null when inactive. With isAttach_ false, an active control
                    // keeps whatever handler it already had, and only an inactive one is cleared.
                    if(isAttach_)
                    {
                        Common.Util.attachClickEventToObject(stepupObject, callFunc);
                    }else
                    {
                        if(!isActive)
                        {
                            Common.Util.attachClickEventToObject(stepupObject, null);
                        }
                    }
                }

                /// <summary>
                /// Rebuilds the per-difficulty lists of songs and groups that still count toward
                /// uncleared squares on the current card. The rows come from the master table for
                /// the card's difficulty, and each square's task id selects a row in it.
                /// </summary>
                public void setTargetMusicData()
                {
                    Dictionary<byte, EventBingoPanelManagerClassData> target = _data[bingoCardData.difficulty];
                    // Both lists are cleared first, so a second call reflects only the card's
                    // current uncleared squares.
                    _musicTaskSongClearList.Clear();
                    _musicTaskGroupClearList.Clear();
                    byte difficulty = 0;
                    // Adds val_.taskData under key_, creating the list on first use and skipping
                    // ids already present. Two uncleared squares that name the same song at the
                    // same difficulty therefore give a single entry.
                    Action<byte, EventBingoPanelManagerData.EventBingoPanelManagerDataInfo, Dictionary<byte, List<ushort>>> func = delegate (byte key_, EventBingoPanelManagerData.EventBingoPanelManagerDataInfo val_, Dictionary<byte, List<ushort>> list_)
                    {
                        if (!list_.ContainsKey(key_))
                        {
                            list_.Add(key_, new List<ushort>());
                        }
                        if (!list_[key_].Contains(val_.taskData))
                        {
                            list_[key_].Add(val_.taskData);
                        }
                    };
                    byte taskType = 0;
                    // The loop assumes the card has exactly nine squares, and getData throws on a
                    // shorter list.
                    for (int i = 0; i < 9; i++)
                    {
                        EventBingoPanelManagerData.EventBingoPanelManagerDataInfo data = bingoCardData.getData(i);
                        // The difficulty is read before the clear test, so target must hold a row
                        // for every square's task, cleared ones included, or the indexer throws.
                        difficulty = target[data.task].difficulty;
                        if (data.isClear)
                        {
                            continue;
                        }
                        taskType = target[data.task].taskType;
                        // Task types 8 and 9 store taskData as a group id in the group list. Every
                        // other type stores it as a song id in the song list.
                        if (taskType == 8 || taskType == 9)
                        {
                            func(difficulty, data, _musicTaskGroupClearList);
                        }
                        else
                        {
                            func(difficulty, data, _musicTaskSongClearList);
                        }
                    }
                }

                /// <summary>
                /// Checks in order: the song id under this difficulty, then the group id under this
                /// difficulty, then the group id under key 0. It stops at the first hit.
                /// </summary>
                public bool isMusicBingoTarget(byte dkey_, ushort songId_, ushort groupId_)
                {
                    bool isTarget = false;
                    if (_musicTaskSongClearList.ContainsKey(dkey_))
                    {
                        isTarget = _musicTaskSongClearList[dkey_].Contains(songId_);
                    }
                    if (!isTarget && _musicTaskGroupClearList.ContainsKey(dkey_))
                    {
                        isTarget = _musicTaskGroupClearList[dkey_].Contains(groupId_);
                    }
                    // Group entries filed under difficulty 0 match any difficulty. For example,
                    // group 12 stored under key 0 makes (dkey_ 3, any song, group 12) a target.
                    if (!isTarget && _musicTaskGroupClearList.ContainsKey(0))
                    {
                        isTarget = _musicTaskGroupClearList[0].Contains(groupId_);
                    }
                    return isTarget;
                }

                /// <summary>
                /// A null card returns without touching any panel. Otherwise each of the nine clear
                /// icons plays kOn or kOff to match that square's isClear.
                /// </summary>
                public void replayClearAnimation(GameObject obj_, EventBingoPanelManagerData data_)
                {
                    if (data_ == null)
                    {
                        return;
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        // Panel names come from kPanelCtrlName with its placeholder replaced by
                        // the 1-based square number, padded by padInt2Str to two places, so square
                        // index 0 maps to panel number 01.
                        GameObject obj = Common.Util.getChild(obj_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i + 1, 2)));
                        EventBingoPanelManagerData.EventBingoPanelManagerDataInfo data = data_.getData(i);
                        PlayClearAnimation(Common.Util.getChild(obj, kCtrlNameClearIcon), data.isClear);
                    }
                }

                /// <summary>
                /// Counts the cleared squares on the current card and returns true once three or
                /// more of the nine are cleared. For example, two cleared squares give false and
                /// three give true.
                /// </summary>
                public bool isNoChargeReset()
                {
                    int clearCount = 0;
                    for (int i = 0; i < 9; i++)
                    {
                        clearCount += bingoCardData.getData(i).isClear ? 1 : 0;
                    }
                    return clearCount >= 3;
                }

                /// <summary>
                /// Walks every card in val_ and every square on it, only so that
                /// GetThemeTypeAndTexture loads and caches jacket or group-logo textures for the
                /// uncleared squares ahead of display.
                /// </summary>
                public void setBingoTexture(Dictionary<int, EventBingoPanelManagerData> val_)
                {
                    foreach (EventBingoPanelManagerData data in val_.Values)
                    {
                        for (int i = 0; i < 9; i++)
                        {
                            EventBingoPanelManagerData.EventBingoPanelManagerDataInfo info = data.getData(i);
                            UnityEngine.Texture tex;
                            // The task type comes from the master row for that card's own
                            // difficulty, not from bingoCardData, so cards of mixed difficulty
                            // each use their own table.
                            GetThemeTypeAndTexture(info, _data[data.difficulty][info.task].taskType, out tex);
                        }
                    }
                }

                /// <summary>
                /// Builds one EventBingoUnitConditions per unit in the user's unit table, reading
                /// slots card_no_1 to card_no_6 by reflection. It records how many slots hold a
                /// card and the shared rarity when all filled slots agree.
                /// </summary>
                public void setMemberAndRarityCondition()
                {
                    Dictionary<byte, Dictionary<byte, bool>> targetList = new Dictionary<byte, Dictionary<byte, bool>>();
                    // The array has six slots and each unit goes to unit_no - 1, so unit_no must
                    // be 1 to 6, or the array index throws.
                    unitData = new EventBingoUnitConditions[6];
                    string keyFormat = "card_no_";
                    int cmpCount = 6;
                    Type info = typeof(global::Common.Data.Server.UnitIdData);
                    global::Common.Data.Server.UnitIdData data;
                    foreach (global::Common.Data.Server.UnitIdData tdata in Common.DataManager.userData.u_card_unit.Values)
                    {
                        data = tdata;
                        EventBingoUnitConditions unit = new EventBingoUnitConditions();
                        byte cnt = 0;
                        long? value = null;
                        byte _rarity = 0;
                        byte _rareColor = 0;
                        bool isMatch = true;
                        for (int i = 1; i <= cmpCount; i++)
                        {
                            // The field name is "card_no_" plus i in the form padInt2Str gives for
                            // width 1, and the boxed value is read as a nullable long. Null means
                            // an empty slot.
                            value = (long?)info.GetField(keyFormat + Common.Util.padInt2Str(i, 1)).GetValue(data);
                            if (value.HasValue)
                            {
                                cnt++;
                            }
                            // Rarity is compared only while every filled slot so far has matched.
                            // For example, rarities 3, 3, 4 set unit.rarity to 3 and then to 0 at
                            // the mismatch, and later slots add to cnt only.
                            if (isMatch && value.HasValue)
                            {
                                _rarity = Common.DataManager.cardInfo(value).rarity;
                                // _rareColor starts at 0, so the first filled slot always sets the
                                // reference rarity.
                                if (_rareColor != 0 && _rareColor != _rarity)
                                {
                                    isMatch = false;
                                    _rarity = 0;
                                }
                                unit.rarity = _rarity;
                                _rareColor = _rarity;
                            }
                        }
                        unit.memberCount = cnt;
                        unit.unitIndex = data.unit_no;
                        unitData[unit.unitIndex - 1] = unit;
                    }
                }

                /// <summary>
                /// Adds each panel's theme widget to its colour master's deny list, which keeps
                /// that widget out of later ApplyColorIndex changes on the panel.
                /// </summary>
                public void setWidgetDeny(GameObject obj_)
                {
                    for (int i = 1; i <= 9; ++i)
                    {
                        WidgetColorContainerMaster panelColorMaster = Common.Util.getChildComp<WidgetColorContainerMaster>(obj_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i, 2)));
                        panelColorMaster.addDeny(Common.Util.getChildComp<UIWidget>(panelColorMaster.gameObject, kCtrlNamePanelTheme));
                    }
                }

                public string getThemeText(byte type_)
                {
                    return _txtTaskName[type_];
                }

                /// <summary>
                /// With taskType 0, all nine panels take colour index 0. Otherwise only panels
                /// whose task equals data_.taskId keep index 0 and show their condition panel
                /// through displayConditionPanel, and the rest take index 1.
                /// </summary>
                public void setPanelMask(GameObject obj_, SongData data_)
                {
                    bool isClearPanel = data_.taskType != 0;
                    for (int i = 0; i < 9; ++i)
                    {
                        WidgetColorContainerMaster panelColorMaster = Common.Util.getChildComp<WidgetColorContainerMaster>(obj_, Common.Util.replaceMulti(kPanelCtrlName, Common.Util.padInt2Str(i + 1, 2)));
                        if (!isClearPanel)
                        {
                            panelColorMaster.ApplyColorIndex = 0;
                        }
                        else
                        {
                            bool isMatch = data_.taskId == bingoCardData.getData(i).task;
                            if(isMatch)
                            {
                                panelColorMaster.ApplyColorIndex = 0;
                                displayConditionPanel(i);
                            }else
                            {
                                panelColorMaster.ApplyColorIndex = 1;
                            }
                        }
                    }
                }

                /// <summary>
                /// Looks up a cached texture. It returns false and sets tex_ to null when key_ is
                /// absent, so callers can load and add the texture themselves.
                /// </summary>
                private bool IsGetTexture(Dictionary<ushort, Texture> _list, ushort key_, out Texture tex_)
                {
                    tex_ = null;
                    bool isCheck = _list.ContainsKey(key_);
                    if (isCheck)
                    {
                        tex_ = _list[key_];
                    }
                    return isCheck;
                }

                /// <summary>
                /// Fills _musicTaskData with the combo, perfect and score thresholds for one event
                /// song, difficulty and rank, all converted to strings.
                /// </summary>
                private void SetMusicTaskText(byte difficulty_, ushort songId_, byte rank_)
                {
                    // The three strings are reset to null first, so a failed lookup below never
                    // leaves values from an earlier song.
                    _musicTaskData.init();
                    string songIdText = Common.Util.padUShort2Str(songId_, 1);
                    // The event difficulty table is keyed first by the song id and then by the
                    // difficulty, both as strings from the pad helpers.
                    global::Common.Data.Server.Common.SpecialSongDifficultyData detail = Common.DataManager.basicInfoData.master.m_song_difficulty_event[songIdText][Common.Util.padByte2Str(difficulty_, 1)];
                    string suffix = null;
                    // Rank 4 selects suffix s, 3 selects a and 2 selects b. Any other value,
                    // including 0, 1 or above 4, falls back to c.
                    switch (rank_)
                    {
                        case 4:
                            suffix = "s";
                            break;
                        case 3:
                            suffix = "a";
                            break;
                        case 2:
                            suffix = "b";
                            break;
                        default:
                            suffix = "c";
                            break;
                    }
                    // Field names are built by putting the suffix into the _kTaskName templates
                    // and are read by reflection from the difficulty record. A null field becomes
                    // 0 through GetValueOrDefault before conversion to text.
                    ushort? combo = (ushort?)_songDataType.GetField(Common.Util.replaceMulti(_kTaskNameCombo, suffix)).GetValue(detail);
                    uint? score = (uint?)_songDataType.GetField(Common.Util.replaceMulti(_kTaskNameScore, suffix)).GetValue(detail);
                    ushort? perfect = (ushort?)_songDataType.GetField(Common.Util.replaceMulti(_kTaskNamePerfect, suffix)).GetValue(detail);
                    _musicTaskData.combo = Common.Util.padUShort2Str(combo.GetValueOrDefault(), 1);
                    _musicTaskData.perfect = Common.Util.padUShort2Str(perfect.GetValueOrDefault(), 1);
                    _musicTaskData.score = Common.Util.padUint2Str(score.GetValueOrDefault(), 1);
                }

                /// <summary>
                /// Plays kOn or kOff on the Animator of the Icon child under obj_.
                /// </summary>
                private void PlayClearAnimation(GameObject obj_, bool isKey_)
                {
                    Common.Util.playAnimation(Common.Util.getChildComp<Animator>(obj_, kCtrlNameIcon), isKey_ ? Common.Util.AnimationKey.kOn : Common.Util.AnimationKey.kOff);
                }

                /// <summary>
                /// Cleared squares return kNone with a null texture. Task types listed in
                /// _taskGroupList give kGroup with the group logo for taskData, and all others give
                /// kMusic with the jacket of the event song taskData.
                /// </summary>
                private ThmeType GetThemeTypeAndTexture(EventBingoPanelManagerData.EventBingoPanelManagerDataInfo data_, byte taskType_, out Texture tex_)
                {
                    ThmeType type = ThmeType.kNone;
                    tex_ = null;
                    if (!data_.isClear)
                    {
                        if (!_taskGroupList.Contains(taskType_))
                        {
                            // Textures load once per taskData and are then served from
                            // _textureJacket or _textureGroup. The two caches are separate, so the
                            // same number can hold a jacket in one and a logo in the other.
                            if (!IsGetTexture(_textureJacket, data_.taskData, out tex_))
                            {
                                // The song's name id comes from the m_song_event master, keyed by
                                // the song id string, so taskData must exist there.
                                tex_ = Common.Util.getJacketTexture(Common.DataManager.basicInfoData.master.m_song_event[Common.Util.padUShort2Str(data_.taskData, 1)].song_name_id);
                                _textureJacket.Add(data_.taskData, tex_);
                            }
                            type = ThmeType.kMusic;
                        }
                        else
                        {
                            if (!IsGetTexture(_textureGroup, data_.taskData, out tex_))
                            {
                                tex_ = Common.Util.getGroupLogoTexture(data_.taskData, true);
                                _textureGroup.Add(data_.taskData, tex_);
                            }
                            type = ThmeType.kGroup;
                        }
                    }
                    return type;
                }

                ~EventBingoPanelManager()
                {
                }

                //データ
                private class EventBingoPanelManagerClassData
                {
                    /// <summary>
                    /// A master task row, held in _data as difficulty then task id. The shown code
                    /// reads only taskType and difficulty from it.
                    /// </summary>
                    public byte taskId = 0;
                    public string text = null;
                    public byte taskType = 0;
                    public byte difficulty = 0;
                    public byte count = 0;
                    public byte rarity = 0;
                    public byte rank = 0;
                    public byte num = 0;
                    public uint score = 0;
                }

                public class EventBingoPanelManagerStepUpDiscData
                {
                    public byte next { get; set; }
                    public byte val { get; set; }
                    public byte key { get; set; }
                }

                //音楽タスク専用
                private class EventBingoPanelManagerMusicData
                {
                    /// <summary>
                    /// Display strings for a music task, set together by SetMusicTaskText.
                    /// </summary>
                    public string combo { get; set; }
                    public string perfect { get; set; }
                    public string score { get; set; }
                    /// <summary>
                    /// Resets all three strings to null.
                    /// </summary>
                    public void init()
                    {
                        string text = null;
                        combo = text;
                        perfect = text;
                        score = text;
                    }
                }

                //パネル表示に必要な楽曲情報を持つクラス
                public class SongData
                {
                    /// <summary>
                    /// clearedList is created here so that init can call Clear without a null
                    /// check.
                    /// </summary>
                    public SongData()
                    {
                        clearedList = new List<ushort>();
                    }
                    public global::Common.Data.Server.Common.SpecialSongListData data { get; set; }
                    public global::Common.Data.Server.Common.SpecialSongDifficultyData detail { get; set; }
                    public bool isDecision { get; set; }
                    public bool isNeedDownLoad { get; set; }
                    /// <summary>
                    /// A value of 0 makes setPanelMask leave every panel unmasked.
                    /// </summary>
                    public byte taskType { get; set; }
                    public byte taskValue { get; set; }
                    public byte taskId { get; set; }
                    public byte songDifficulty { get; set; }
                    public ushort songGroup { get; set; }
                    public bool isConfirm { get; set; }
                    public bool isDataSet { get; set; }
                    public List<ushort> clearedList { get; set; }
                    /// <summary>
                    /// Returns the object to its empty state. taskId is left unchanged and keeps
                    /// its previous value.
                    /// </summary>
                    public void init()
                    {
                        data = null;
                        detail = null;
                        isDecision = false;
                        isNeedDownLoad = false;
                        taskType = 0;
                        taskValue = 0;
                        songDifficulty = 0;
                        songGroup = 0;
                        clearedList.Clear();
                        isConfirm = false;
                        isDataSet = false;
                    }
                }

                //キャラカードの条件を持つ.
                public class EventBingoUnitConditions
                {
                    /// <summary>
                    /// 0 when the unit's filled slots hold cards of differing rarity.
                    /// </summary>
                    public byte rarity = 0;
                    /// <summary>
                    /// Number of filled card_no slots, from 0 to 6.
                    /// </summary>
                    public byte memberCount = 0;
                    public byte unitIndex = 0;
                }

                public class EventBingoPanelManagerData
                {

                    /// <summary>
                    /// One entry per square in task_ids order, which getData reads by index.
                    /// </summary>
                    private List<EventBingoPanelManagerDataInfo> _list;

                    /// <summary>
                    /// 0-based square indices parsed from clear_square_ids, used only to set each
                    /// entry's isClear.
                    /// </summary>
                    private List<int> _clearIndexList;

                    public EventBingoPanelManagerData()
                    {
                        _list = new List<EventBingoPanelManagerDataInfo>();
                        _clearIndexList = new List<int>();
                    }
                    public byte difficulty { get; private set; }
                    public byte placeId { get; private set; }

                    public byte stepUp { get; private set; }

                    /// <summary>
                    /// Per-task extra values from task_value_object, keyed by task number. It is
                    /// replaced on every init and stays empty when that field is null or empty.
                    /// </summary>
                    public Dictionary<byte, JsonParseClass> parse { get; private set; }

                    /// <summary>
                    /// Rebuilds the card from the server record. Re-running it fully replaces the
                    /// squares, clear flags and parsed values.
                    /// </summary>
                    public void init(global::Common.Data.Server.EventBingoData.EventBingoUserCardData data_)
                    {
                        _list.Clear();
                        // task_ids and song_group_ids are parallel comma lists, so song_group_ids
                        // needs at least as many entries as task_ids, or its indexer throws.
                        // Non-numeric entries make the Parse calls throw.
                        string[] taskList = SplitTextComma(data_.task_ids);
                        string[] grContainList = SplitTextComma(data_.song_group_ids);
                        _clearIndexList.Clear();
                        // An empty clear list leaves every square uncleared. For example, "0,4"
                        // marks the first and fifth squares as cleared.
                        if(!string.IsNullOrEmpty(data_.clear_square_ids))
                        {
                            string[] clearList = SplitTextComma(data_.clear_square_ids);
                            for (int i = 0; i < clearList.Length; ++i)
                            {
                                _clearIndexList.Add(int.Parse(clearList[i]));
                            }
                        }
                        for (int i = 0; i < taskList.Length; ++i)
                        {
                            EventBingoPanelManagerDataInfo line = new EventBingoPanelManagerDataInfo();
                            line.task = byte.Parse(taskList[i]);
                            line.taskData = ushort.Parse(grContainList[i]);
                            // Clear indices refer to positions in task_ids, not to task ids.
                            line.isClear = _clearIndexList.Contains(i);
                            _list.Add(line);
                        }
                        difficulty = data_.bingo_difficulty;
                        placeId = data_.place_id;
                        stepUp = data_.step_up;
                        parse = new Dictionary<byte, JsonParseClass>();
                        if (!string.IsNullOrEmpty(data_.task_value_object))
                        {
                            // The JSON is an object keyed by task number, and each value is an
                            // object. Keys other than score, count and clear_song_id are ignored.
                            LitJson.JsonData mason = LitJson.JsonMapper.ToObject(data_.task_value_object);
                            foreach (string key in mason.Keys)
                            {
                                JsonParseClass jpc = new JsonParseClass();
                                foreach (string sKey in mason[key].Keys)
                                {
                                    // clear_song_id is read as an array of song ids. score is
                                    // parsed as uint and count as byte, both from the value's
                                    // string form.
                                    if (sKey != "clear_song_id")
                                    {
                                        string value = mason[key][sKey].ToString();
                                        if (sKey == "score")
                                        {
                                            jpc.score = uint.Parse(value);
                                        }
                                        else if (sKey == "count")
                                        {
                                            jpc.count = byte.Parse(value);
                                        }
                                    }
                                    else
                                    {
                                        for(int j = 0; j < mason[key][sKey].Count; ++j)
                                        {
                                            jpc.clearIdList.Add(ushort.Parse(mason[key][sKey][j].ToString()));
                                        }
                                    }
                                }
                                // Adding the same task key twice throws, because Dictionary.Add
                                // rejects duplicates.
                                parse.Add(byte.Parse(key), jpc);
                            }
                        }
                    }

                    /// <summary>
                    /// An index outside the parsed square list throws from the List indexer.
                    /// </summary>
                    public EventBingoPanelManagerDataInfo getData(int index_)
                    {
                        return _list[index_];
                    }

                    /// <summary>
                    /// Plain comma split with no trimming, so spaces around numbers reach Parse as
                    /// they are.
                    /// </summary>
                    private string[] SplitTextComma(string text_)
                    {
                        return text_.Split(',');
                    }




                    public class EventBingoPanelManagerDataInfo
                    {
                        public byte task = 0;
                        /// <summary>
                        /// A song id or a group id, depending on the task type of the square's task
                        /// row.
                        /// </summary>
                        public ushort taskData = 0;
                        public bool isClear = false;
                    }

                    public class JsonParseClass
                    {
                        /// <summary>
                        /// clearIdList is created here because init adds to it without checking.
                        /// </summary>
                        public JsonParseClass()
                        {
                            clearIdList = new List<ushort>();
                        }
                        public byte count = 0;
                        public uint score = 0;
                        public List<ushort> clearIdList = null;
                    }
                }

                //テーマの表示用
                private enum ThmeType
                {
                    /// <summary>
                    /// Returned for cleared squares, which get no texture.
                    /// </summary>
                    kNone,
                    kGroup,
                    kMusic,
                }
            }

            #endregion


            #region EventMusincData


            private class EventMusincData
            {
                public EventMusincData() { }

                private string _id;

                /// <summary>
                /// 楽曲情報を返す.
                /// </summary>
                public global::Common.Data.Server.Common.SpecialSongListData info { get; private set; }

                /// <summary>
                /// 楽曲詳細を返す.
                /// </summary>
                public global::Common.Data.Server.Common.SpecialSongDifficultyData detail { get; private set; }
                /// <summary>
                /// データのセット
                /// </summary>
                /// <param name="id_">楽曲ID.</param>
                /// <param name="difficulty_">難易度.</param>
                public void set(ushort id_, byte difficulty_)
                {
                    info = Common.DataManager.songInfo(id_);
                    detail = Common.DataManager.songInData(id_, difficulty_);
                }
            }


            #endregion

            #region EventReward
            private partial class EventReawrd
            {
                /// <summary>
                /// Public so that other code can find the clear-count control under the point panel
                /// by this name.
                /// </summary>
                public const string kNameCtrlClearCount = "Ctrl_ClearCount";
                /// <summary>
                /// View types 1 to 3 index _viewData, which has _kViewTypeLimit slots, and each
                /// slot holds a row count and a row builder.
                /// </summary>
                private const byte _kViewTypeReward = 1;
                private const byte _kViewTypeRanking = 2;
                private const byte _kViewTypeClear = 3;
                private const byte _kViewTypeLimit = 4;
                /// <summary>
                /// Action indices 0 to 2 index _buttonActionList, which has _kActionIndexLimit
                /// slots.
                /// </summary>
                private const int _kActionIndexReward = 0;
                private const int _kActionIndexRanking = 1;
                private const int _kActionIndexClear = 2;
                private const int _kActionIndexLimit = 3;
                protected const int _kRankingRewardLimit = 4;
                private const string _kNameCtrlPanel = "Ctrl_Panel";
                private const string _kNameBasePanel = "Base_Panel";
                protected const string _kNameIconSpriteName = "MenuCmn_Item";

                private Event _main;
                /// <summary>
                /// Menu objects grouped for this screen. _mgoBtn joins only when a ranking table
                /// exists.
                /// </summary>
                private List<Menu.MenuGameObject> _list;
                private Menu.MenuGameObject _mgoList;
                private Menu.MenuGameObject _mgoBtn;
                private Menu.MenuGameObject _mgoPoint;
                private global::Common.Scroll.ScrollViewCustomRebuilding _rebuilding;
                private GameObject _pointInfo;
                private GameObject _clearCount;
                /// <summary>
                /// One ButtonAction per tab button, filled in by awake.
                /// </summary>
                private ButtonAction[] _buttonActionList;
                private List<global::Common.Data.Server.EventPointRewardData> _pointList;
                /// <summary>
                /// Ranking rewards grouped into rows, one inner list per distinct range_min.
                /// </summary>
                private List<List<global::Common.Data.Server.EventRankingRewardData>> _rankingList;
                private List<global::Common.Data.Server.EventTourClearCountRewardData> _clearList;
                private ScrollViewData[] _viewData;
                private byte _currentIndex;
                private bool _isActive;
                /// <summary>
                /// True when the event has no ranking reward table. It hides the tab buttons and
                /// shows the bingo info block instead of the point info.
                /// </summary>
                private bool _isRewardOnly;
                private state _state;
                /// <summary>
                /// Coroutine-style iterator driven while _state is kRator, and recreated each time
                /// isActive turns true.
                /// </summary>
                private IEnumerator<bool> _rator;
                private UILabel _text;
                private uint _eventPoint;
                private PanelSetClass _panelSet;
                private EventRewardServer _server;
                private string _rewardGetText;
                private string _rewardGetClearText;
                private int _eventType;
                private ushort _clearCountPoint;

                public EventReawrd(Event main_)
                {
                    _main = main_;
                }
                /// <summary>
                /// アクティブフラグ.
                /// </summary>
                public bool isActive
                {
                    get { return _isActive; }
                    // Setting true restarts the RatorInit sequence from the beginning, even if it
                    // was already active. Setting false only changes the state to kNone and keeps
                    // the old iterator.
                    set
                    {
                        _isActive = value;
                        if (value)
                        {
                            _state = state.kRator;
                            _rator = RatorInit();
                        }
                        else
                        {
                            _state = state.kNone;
                        }
                    }
                }
                /// <summary>
                /// イベントポイント
                /// </summary>
                public Menu.MenuGameObject mgoPoint
                {
                    get
                    {
                        return _mgoPoint;
                    }
                }

                public GameObject ctrlClearCount
                {
                    get
                    {
                        return _clearCount;
                    }
                }

                /// <summary>
                /// Write-only from outside, because the getter is private.
                /// </summary>
                public Menu.MenuGameObject mgoClearCount
                {
                    private get;
                    set;
                }

                #region 軽量化対象
                /// <summary>
                /// Loads the reward list, point panel and tab button prefabs under their anchors
                /// and wires the buttons. It also sets up the vertical scroll rebuilder. It must
                /// run before init, which uses the lists, arrays and objects created here.
                /// </summary>
                public void awake()
                {
                    _list = new List<Menu.MenuGameObject>();
                    string[] animationNameList = _main.GetAnimationNameList();
                    _mgoList = Common.Util.getMenuGameObject(_main.SetGameObjectFromResource(_kAnchorRightTop, "Event_Reward", ""), animationNameList);
                    _mgoPoint = Common.Util.getMenuGameObject(_main.SetGameObjectFromResource(_kAnchorRightTop, "Event_PtInfo", ""), animationNameList);
                    _list.AddRange(new[]{
                    _mgoList,
                    _mgoPoint
                });

                    _mgoBtn = Common.Util.getMenuGameObject(_main.SetGameObjectFromResource(_kAnchorLeftTop, "Event_RewardBtn", ""), animationNameList);
                    // Creates a ButtonAction for a button, hooks its action to the click, and
                    // stores it at index_ in _buttonActionList.
                    Action<int, GameObject> attach = (index_, obj_) =>
                    {
                        ButtonAction ba = new ButtonAction(this, obj_);
                        ba.index = index_;
                        Common.Util.attachClickEventToObject(obj_, ba.action);
                        _buttonActionList[index_] = ba;
                    };
                    // The array is created before the first attach call, because the lambda writes
                    // into the field when it runs.
                    _buttonActionList = new ButtonAction[_kActionIndexLimit];
                    // The rules button takes index 1, the ranking button index 0 and the reward
                    // button index 2, so each ButtonAction's index is fixed by the order of these
                    // calls.
                    attach(1, Common.Util.getChild(_mgoBtn.gameObj, _kBtnNameRules));
                    attach(0, Common.Util.getChild(_mgoBtn.gameObj, _kBtnNameRanking));
                    attach(2, Common.Util.getChild(_mgoBtn.gameObj, _kBtnNameReward));
                    _main.SetScrollViewAdjust2(Common.Util.getChild(_main._goRootObject, _kAnchorRightTop), Common.Util.getChild(_main._goRootObject, _kAnchorRightBottom), _mgoList.gameObj);
                    _pointList = new List<global::Common.Data.Server.EventPointRewardData>();
                    _rankingList = new List<List<global::Common.Data.Server.EventRankingRewardData>>();
                    _clearList = new List<global::Common.Data.Server.EventTourClearCountRewardData>();
                    _rebuilding = _mgoList.gameObj.GetComponent<global::Common.Scroll.ScrollViewCustomRebuilding>();
                    _rebuilding.initialize(global::Common.Scroll.ScrollViewCustomRebuilding.typeVertical.kLight);
                    Dictionary<byte, GameObject> tmpDeisplayobject = new Dictionary<byte, GameObject>();
                    string _stPathObject = "Parts";
                    // Row template key 2 uses Parts/Obj_01 and key 1 uses Parts/Obj_02.
                    // CreateBefore runs before rows are built.
                    tmpDeisplayobject.Add(2, Common.Util.getChild(_rebuilding.gameObject, _stPathObject + "/Obj_01"));
                    tmpDeisplayobject.Add(1, Common.Util.getChild(_rebuilding.gameObject, _stPathObject + "/Obj_02"));
                    _rebuilding.setData(tmpDeisplayobject, Common.Util.getChild(_rebuilding.gameObject, "Ctrl_ScrollView/Scroll View/Ctrl_Link"));
                    _rebuilding.callBefore = CreateBefore;
                    _viewData = new ScrollViewData[_kViewTypeLimit];
                    _text = Common.Util.getChildComp<UILabel>(_rebuilding.gameObject, "Ctrl_UpdateTime/Label_Time");
                    _clearCount = Common.Util.getChild(_mgoPoint.gameObj, kNameCtrlClearCount);
                    // The clear-count block starts hidden, and only tour-related code would show
                    // it.
                    _clearCount.SetActive(false);
                    _panelSet = new PanelSetClass();
                }

                /// <summary>
                /// 初期化処理.
                /// </summary>
                /// <param name="type_">イベント種別.</param>
                /// <param name="id_">イベントID.</param>
                public void init(string type_, string id_)
                {
                    //リストの初期化
                    _eventType = int.Parse(type_);
                    // The current event point comes first, because the reward sort below depends
                    // on it.
                    _eventPoint = getEventPoint(type_, id_);
                    _server = new EventRewardServer(byte.Parse(type_), ushort.Parse(id_));
                    _isRewardOnly = true;
                    _pointList.Clear();
                    // OrderBy on a bool puts false before true, and the order within each group is
                    // kept. With 500 points, rewards needing 600 and 800 come before those needing
                    // 100 and 300.
                    var list = Common.DataManager.basicInfoData.master.m_event_point_reward[type_][id_].Values.OrderBy(re => re.need_point <= _eventPoint);
                    _pointList.AddRange(list);
                    var svd = new ScrollViewData();
                    svd.max = _pointList.Count;
                    svd.action = CreateScrollViewReward;
                    _viewData[_kViewTypeReward] = svd;
                    //ランキング初期化処理
                    _rankingList.Clear();
                    Dictionary<string, Dictionary<string, global::Common.Data.Server.EventRankingRewardData>> reMaster;
                    // The ranking part runs only when the ranking master has an entry for this
                    // event type. The id lookup inside throws if that type has no entry for id_.
                    if (Common.Util.isGetDictionaryKey(Common.DataManager.basicInfoData.master.m_event_ranking_reward, type_, out reMaster))
                    {
                        var list_2 = reMaster[id_].Values.OrderBy(re => re.range_min);
                        uint rangMin = 0;
                        foreach (global::Common.Data.Server.EventRankingRewardData data in list_2)
                        {
                            // rangMin starts at 0, and a new group opens whenever range_min
                            // changes. Sorted values 1, 1, 11 give two groups, [1, 1] and [11].
                            if (rangMin != data.range_min)
                            {
                                _rankingList.Add(new List<global::Common.Data.Server.EventRankingRewardData>());
                            }
                            _rankingList[_rankingList.Count - 1].Add(data);
                            rangMin = data.range_min;
                        }
                        _list.Add(_mgoBtn);
                        svd = new ScrollViewData();
                        svd.max = _rankingList.Count;
                        svd.action = CreateScrollViewRanking;
                        _viewData[_kViewTypeRanking] = svd;
                        _isRewardOnly = false;
                    }
                    // Tab buttons show only when ranking rewards exist. The matching info block is
                    // chosen below and kept in _pointInfo.
                    _mgoBtn.gameObj.SetActive(!_isRewardOnly);
                    GameObject _ctrlEpointInfo = Common.Util.getChild(_mgoPoint.gameObj, "Ctrl_PtInfo");
                    GameObject _ctrlBingoInfo = Common.Util.getChild(_mgoPoint.gameObj, "Ctrl_BingoInfo");
                    _pointInfo = !_isRewardOnly ? _ctrlEpointInfo : _ctrlBingoInfo;
                    _ctrlEpointInfo.SetActive(!_isRewardOnly);
                    _ctrlBingoInfo.SetActive(_isRewardOnly);
                    // Setting isActive false here sets the state to kNone, so the screen stays
                    // idle until it is activated again.
                    isActive = false;
                    setEventPoint();
                }

                /// <summary>
                /// Stores the tour clear count and, for event type 3 only, shows the clear-count
                /// tab and builds its reward list from the master for _main._keyEventId. For other
                /// types the list stays empty.
                /// </summary>
                public void initTour(ushort clearCount_)
                {
                    _clearCountPoint = clearCount_;
                    _clearList.Clear();
                    if (_eventType == 3)
                    {
                        _buttonActionList[_kActionIndexClear].obj.SetActive(true);
                        Dictionary<string, global::Common.Data.Server.EventTourClearCountRewardData> data;
                        if (Common.Util.isGetDictionaryKey(Common.DataManager.basicInfoData.master.m_event_tour_clear_count_reward, _main._keyEventId, out data))
                        {
                            // The same bool ordering as the point rewards: rewards needing more
                            // clears than clearCount_ come first, and those already reached
                            // follow.
                            var list_2 = data.Values.OrderBy(re => re.need_tour_clear_count <= clearCount_);
                            _clearList.AddRange(list_2);
                            var svd = new ScrollViewData();
                            svd.max = _clearList.Count;
                            svd.action = CreateScrollViewClearCount;
                            _viewData[_kViewTypeClear] = svd;
                        }
                        // The reward-get text for clear counts is loaded only for type 3, so other
                        // types keep any earlier value.
                        _rewardGetClearText = Common.StringIchuManager.getString(LSE.enStr.Event_Event_Tour_ClearCount_Reward);
                    }
                }

                #endregion
            }

            #endregion
            #endregion
        }
    }
}
