/*
 * Builds the main-story and event-story selection screens of the story submenu and moves between
 * them. The main story goes from a part choice, offered only when there are more than PART_1_COUNT
 * chapters, to a chapter list and then to an episode list. The event story goes from a banner list
 * of chapters to an episode list. A tap stores the selection in shared fields, hides the tapped
 * row and plays an Out animation; it then builds the next screen and restarts StorySelectManager
 * with the new _state, so _state, _mainPartCount and _selectChapterNum are set before that call.
 * _selectChapterNum holds an absolute chapter number in the main flow but a position in
 * _eventChapterList in the event flow. An episode tap writes StoryRapData and AdvRapData and
 * raises _comFlag, and two coroutines swap the menu character and play scene talk to match the
 * screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Data;
using Common.Data.Server;
using Common.Scroll;
using Scenes.Common;
using System.Linq;
using Common.Data.Server.Common;
using Common.Network;
using Scenes.Menu.CommonMenu;
using Common.RapData;
using PrideRia;


namespace Scenes.Menu.SubMenu.Story
{
    /// <summary>Story.</summary>
    public partial class Story : SubMenuBase
    {
        /// <summary>メインストーリーの章ナンバー一覧作成.</summary>
        private void makeMainList()
        {
            // _chapterNum is refreshed first, because the row count below and the new marks in
            // CallCreateMain1 both compare against it.
            setMainStoryNum();

            // Rows of an earlier build are torn down before the view is filled again. The setup
            // block below is reached only when no scroll view component is held.
            if (_main1ScrollView != null)
            {
                _main1ScrollView.destruct(true);
            }
            if (_main1ScrollView == null)
            {
                // The scroll view, its row template Parts/Obj_01, the Ctrl_Link container and the
                // ScrollView panel are all found by fixed hierarchy paths under the Story object,
                // so renaming any of them in the scene breaks this setup.
                _main1ScrollView = Util.getComponentToObject<ScrollViewCustomOmitVertical>(UnityEngine.GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main1"));
                Dictionary<byte, GameObject> parts1 = new Dictionary<byte, GameObject>();
                parts1.Add(ScrollViewCustom.kDefaultPartsKey, UnityEngine.GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main1/Parts/Obj_01"));
                _main1ScrollView.parts = parts1;
                _main1ScrollView.ctrlPath = Util.getChild(_main1ScrollView.gameObject, "GameObject/ScrollView/Ctrl_Link");
                _main1ScrollView.panelPath = Util.getChild(_main1ScrollView.gameObject, "GameObject/ScrollView");

                _main1ScrollView.lineClickAction = true;
            }


            // Part 1 shows at most PART_1_COUNT chapters and part 2 shows the rest. With
            // PART_1_COUNT + 3 chapters reached, part 1 gets PART_1_COUNT rows and part 2 gets 3.
            // With fewer than PART_1_COUNT reached, part 1 shows only those.
            if (_mainPartCount == 1)
            {
                if (_chapterNum > PART_1_COUNT)
                {
                    _main1ScrollView.max = PART_1_COUNT;
                }
                else
                {
                    _main1ScrollView.max = _chapterNum;
                }
            }
            else
            {
                // This branch runs with _mainPartCount 2, which the Part02 button in makeMainPart
                // sets only while part 2 is unlocked.
                _main1ScrollView.max = _chapterNum - PART_1_COUNT;
            }

            // init runs before create, and create hands the rows to CallCreateMain1 to fill their
            // labels, new marks and tap handlers.
            _main1ScrollView.init();
            _main1ScrollView.create(CallCreateMain1, null);

            // The position saved when a chapter was last tapped in this part is restored, so
            // returning from the episode list puts the list back where it was. Each part keeps its
            // own vector.
            if (_mainPartCount == 1)
            {
                _main1ScrollView.position = _scrollVector;
            }
            else
            {
                _main1ScrollView.position = _scrollVectorPart2;
            }
        }

        /// <summary>メインストーリー選択.</summary>
        private void makeMainStory()
        {
            // Part 1 and part 2 have separate episode screens. The screen matching _mainPartCount
            // receives the header and the episode rows.
            GameObject target = Story_Main2.gameObj;
            if (_mainPartCount == 2)
            {
                target = Story_Main2_2nd.gameObj;
            }

            // _selectChapterNum is the absolute chapter number, but the label shows the number
            // within its part. For example, chapter PART_1_COUNT + 2 is shown as 2.
            int addChapter = _selectChapterNum;
            if (addChapter > PART_1_COUNT)
            {
                addChapter -= PART_1_COUNT;
            }

            target.transform.FindChild("Ctrl_Panel").gameObject.SetActive(false);
            target.transform.FindChild("Ctrl_Panel/LabelS_ChapterNum").GetComponent<UILabel>().text = addChapter.ToString();
            // The chapter table is keyed by the chapter number as a string, so the absolute number
            // is used here, not the number within the part.
            target.transform.FindChild("Ctrl_Panel/LabelS_Title").GetComponent<UILabel>().text = StringIchuManager.getString(_mainStoryChapter[_selectChapterNum.ToString()].story_chapter_name_id);
            // The same rule as the chapter rows applies: only chapter _chapterNum, the highest the
            // user has reached, is marked new.
            if (_chapterNum == _selectChapterNum)
            {
                target.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
            }
            else
            {
                target.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
            }
            // The episode rows are built last, after the chapter header has been filled.
            mainStoryEffect();
        }

        /// <summary>移動パネルにパラメータをセットする.</summary>
        /// <param name="obje_">パラメータ取得オブジェクト.</param>
        private void SetMainPanel(GameObject obje_, bool newFlag_)
        {
            // The moving panel of the current part gets the tapped row's chapter number and title
            // copied as text, so it matches the row while it slides.
            GameObject obj = _moveMainPanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").gameObject;
            if (_mainPartCount == 2)
            {
                obj = _moveMainPanel2nd.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").gameObject;
            }
            // The new icon is only ever switched on here. With newFlag_ false, the icon keeps
            // whatever state the panel already had.
            if (newFlag_)
            {
                obj.transform.FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
            }
            obj.transform.FindChild("LabelS_ChapterNum").GetComponent<UILabel>().text = obje_.transform.FindChild("Ctrl_LabelS/LabelS_ChapterNum").GetComponent<UILabel>().text;
            obj.transform.FindChild("LabelS_Title").GetComponent<UILabel>().text = obje_.transform.FindChild("Ctrl_LabelS/LabelS_Title").GetComponent<UILabel>().text;
        }

        /// <summary>メインストーリーの章選択.</summary>
        private void makeMainPart()
        {
            // Color index 1 gives the Part02 button its locked look, and while it stays 1 a tap on
            // Part02 does nothing. The index becomes 0 only when the user's data reaches past part
            // 1.
            int part2Index = 1;
            bool newFlag = checkMainStoryNewFlag();

            // Part 2 unlocks when the user holds a chapter beyond PART_1_COUNT, has cleared the
            // second-to-last episode of chapter PART_1_COUNT, and holds its last episode. Episode
            // keys start at 1, so if that chapter has 5 master episodes, user episode 4 must be
            // cleared and user episode 5 must exist.
            if (_userMainStoryEpisode.Count > PART_1_COUNT)
            {
                if (_userMainStoryEpisode[PART_1_COUNT.ToString()][(_mainStoryEpisode[PART_1_COUNT.ToString()].Count - 1).ToString()].clear_flag == 1)
                {
                    if (_userMainStoryEpisode[PART_1_COUNT.ToString()].ContainsKey(_mainStoryEpisode[PART_1_COUNT.ToString()].Count.ToString()))
                    {
                        part2Index = 0;
                        // With part 2 open, the new check goes to Part02 if the last part-1
                        // episode is cleared, and to Part01 otherwise; the other button's icon is
                        // switched off. checkMainStoryNewFlag scans held episodes of both parts,
                        // so the mark is not limited to the part it is shown on.
                        if (_userMainStoryEpisode[PART_1_COUNT.ToString()][_mainStoryEpisode[PART_1_COUNT.ToString()].Count.ToString()].clear_flag == 1)
                        {
                            checkMainStoryNewFlag(Story_Main0.gameObj.transform.FindChild("Ctrl_Part02").gameObject);
                            Story_Main0.gameObj.transform.FindChild("Ctrl_Part01/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                        
                        }
                        else
                        {
                            checkMainStoryNewFlag(Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").gameObject);
                            Story_Main0.gameObj.transform.FindChild("Ctrl_Part02/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");

                       }
                    }
                    else
                    {

                        // While part 2 stays locked, only Part01 can carry the new mark and
                        // Part02's icon is kept off.
                        checkMainStoryNewFlag(Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").gameObject);
                        Story_Main0.gameObj.transform.FindChild("Ctrl_Part02/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                    }
                }
                else
                {
                    checkMainStoryNewFlag(Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").gameObject);
                    Story_Main0.gameObj.transform.FindChild("Ctrl_Part02/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                }

            }
            else
            {
                checkMainStoryNewFlag(Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").gameObject);
                Story_Main0.gameObj.transform.FindChild("Ctrl_Part02/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
            }

            // The same index drives both the label and the panel color containers, so Part02 looks
            // locked or open in line with how it reacts to a tap.
            Story_Main0.gameObj.transform.FindChild("Ctrl_Part02/Ctrl_LabelS").gameObject.GetComponent<UILabelColorContainerMaster>().ApplyColorIndex = part2Index;
            Story_Main0.gameObj.transform.FindChild("Ctrl_Part02/StoryPanel").gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = part2Index;
            // The click component is added once and reused on later builds. clickAction is called
            // on every build with a handler that captures this build's part2Index.
            if (Story_Main0.gameObj.transform.FindChild("Ctrl_Part02").GetComponent<MenuButtonClickAction>() == null)
            {
                Story_Main0.gameObj.transform.FindChild("Ctrl_Part02").gameObject.AddComponent<MenuButtonClickAction>();
            }
            Story_Main0.gameObj.transform.FindChild("Ctrl_Part02").GetComponent<MenuButtonClickAction>().clickAction(() =>
            {
                // part2Index is captured by the lambda, so tapping a locked Part02 plays no sound
                // and changes no state.
                if (part2Index == 0)
                {
                    ResidentCueManager.clickPlay();
                    _state = StoryState.kMAIN_CHAPTER;
                    // _mainPartCount is set before StorySelectManager runs, since makeMainList,
                    // CallCreateMain1, SetMainPanel and makeMainStory all branch on it.
                    _mainPartCount = 2;
                    StartCoroutine(StorySelectManager());
                }
            });

            if (Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").GetComponent<MenuButtonClickAction>() == null)
            {
                Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").gameObject.AddComponent<MenuButtonClickAction>();
            }
            Story_Main0.gameObj.transform.FindChild("Ctrl_Part01").GetComponent<MenuButtonClickAction>().clickAction(() =>
            {
                ResidentCueManager.clickPlay();
                _state = StoryState.kMAIN_CHAPTER;
                _mainPartCount = 1;
                StartCoroutine(StorySelectManager());
            });
        }

        /// <summary>ストーリー画面遷移.</summary>
        /// <param name="type_">画面遷移する種類.</param>
        private void storyTopPush(StoryType type_)
        {
            // Touch is disabled first, so no second tap can start another transition while
            // storyTopCtrl runs.
            NoTouchManager.noTouchEnable(true);

            ResidentCueManager.clickPlay();
            StartCoroutine(storyTopCtrl(() =>
            {
                
                // The state is chosen inside the callback, once storyTopCtrl calls it, and
                // StorySelectManager then builds the screen for that state.
                switch (type_)
                {
                    case StoryType.kMAIN:
                        _state = StoryState.kMAIN_CHAPTER;
                        // Part selection is only offered when the chapter table has more than
                        // PART_1_COUNT chapters. Otherwise the chapter list opens directly with
                        // part 1 fixed. On the part-selection path, _mainPartCount is left for the
                        // Part01 and Part02 buttons to set.
                        if (_mainStoryChapter.Count > PART_1_COUNT)
                        {
                            _state = StoryState.kMAIN_PART;
                        }
                        else
                        {
                            _mainPartCount = 1;
                        }
                        break;
                    case StoryType.kLOVE:
                        _state = StoryState.kLOVE_CHARA;
                        break;
                    case StoryType.kEVENT:
                        _state = StoryState.kEVENT_CHAPTER;
                        break;
                }
                StartCoroutine(StorySelectManager());
            }, false));
        }

        /// <summary>イベントストーリー画面リスト表示.</summary>
        private void makeEventList()
        {
            // The list is built once and rebuilt when the chapter count no longer matches the
            // scroll view's max. The || stops at a null _eventStory, so _event1ScrollView, which
            // does not exist yet on the first call, is not read then.
            if (_eventStory == null || _eventChapterList.Count != _event1ScrollView.max)
            {
                List<string> userId = new List<string>();
                _eventChapterList.Clear();

                // Obj_01 under Parts is the row content template and Link_Obj is the per-row
                // wrapper. Each list row is a clone of Link_Obj that holds a copy of Obj_01.
                _eventStoryObj = Story_Event1_New.gameObj.transform.FindChild("Parts/Obj_01").gameObject;
                _eventStoryLink = Story_Event1_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj").gameObject;

                // The collider is added once, sized 520 by 140 and left disabled. Later rebuilds
                // find it and skip this step.
                if (_eventStoryObj.transform.FindChild("Panel").gameObject.GetComponent<BoxCollider>() == null)
                {
                    _eventStoryObj.transform.FindChild("Panel").gameObject.AddComponent<BoxCollider>();
                    _eventStoryObj.transform.FindChild("Panel").gameObject.GetComponent<BoxCollider>().size = new Vector3(520, 140, 0);
                    _eventStoryObj.transform.FindChild("Panel").gameObject.GetComponent<BoxCollider>().enabled = false;
                }

                // The copy is named Obj_01 so that CallCreateEvent1 and its tap handler can find
                // Obj_01/Ctrl_Banner and Obj_01/Ctrl_Info inside every clone of Link_Obj.
                NGUITools.AddChild(_eventStoryLink, _eventStoryObj).name = "Obj_01";

                _eventStory = new List<GameObject>();

                GameObject linkParts = Story_Event1_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link").gameObject;
                // The first pass collects user chapters that have at least one episode entry; a
                // chapter is taken at its first entry, so an empty chapter is not listed. The scan
                // stops at the first chapter that DataManager.userData does not contain.
                foreach (string key in Common.DataManager.basicInfoData.user.u_story_event_episode.Keys)
                {
                    bool isContinue = false;
                    if (!Common.DataManager.userData.u_story_event_episode.ContainsKey(key))
                    {
                        break;
                    }
                    foreach (string key2 in Common.DataManager.basicInfoData.user.u_story_event_episode[key].Keys)
                    {
                        if (!Common.DataManager.basicInfoData.user.u_story_event_episode[key].ContainsKey(key2))
                        {
                            isContinue = true;
                            break;
                        }

                        if (!isContinue)
                        {
                            userId.Add(key);
                            break;
                        }
                    }
                }
                // The second pass adds master chapters whose sale_flag is 1 and that have at least
                // one episode, skipping chapters already collected in the first pass.
                foreach (string key in Common.DataManager.basicInfoData.master.m_story_event_episode.Keys)
                {
                    bool isContinue = false;
                    if (!Common.DataManager.basicInfoData.master.m_story_event_episode.ContainsKey(key))
                    {
                        break;
                    }
                    foreach (string key2 in Common.DataManager.basicInfoData.master.m_story_event_episode[key].Keys)
                    {
                        if (!Common.DataManager.basicInfoData.master.m_story_event_episode[key].ContainsKey(key2))
                        {
                            isContinue = true;
                            break;
                        }

                        if (!isContinue && Common.DataManager.basicInfoData.master.m_story_event[key].sale_flag == 1)
                        {
                            if (!userId.Contains(key))
                            {
                                userId.Add(key);
                            }
                            break;
                        }
                    }
                }

                // The final list follows the enumeration order of m_story_event and drops chapters
                // found in neither pass. Rows and _selectChapterNum index positions in this list,
                // not chapter ids.
                foreach (string key in Common.DataManager.basicInfoData.master.m_story_event.Keys)
                {
                    if (userId.Contains(key))
                    {
                        _eventChapterList.Add(key);
                    }
                }

                // Rows are cloned from the last list entry down to the first. CallCreateEvent1
                // receives i and uses i - 1 as the list index, so with 3 chapters the rows show
                // list entries 2, 1 and 0 in that order.
                for (int i = _eventChapterList.Count; i > 0; i--)
                {
                    _eventStory.Add(NGUITools.AddChild(linkParts, _eventStoryLink));
                    CallCreateEvent1(_eventStory[_eventStory.Count - 1], i);
                    // The default banner texture and the connecting indicator are applied after
                    // CallCreateEvent1 has filled the row.
                    Util.getChildComp<UITexture>(_eventStory[_eventStory.Count - 1], "Obj_01/Ctrl_Banner/Img_Banner").mainTexture = (Texture)ResourceManager.load("Data/Img/Banner01/Banner01_00_000");
                    LoadingCtlManager.connectingLightDraw(Util.getChild(_eventStory[_eventStory.Count - 1], "Obj_01/Ctrl_Banner/Img_Banner"),true);
                }

                // Link_Obj stays behind as an inactive template, while the clones made from it
                // stay visible.
                _eventStoryLink.SetActive(false);
                // _chapterNum is reused here as the event chapter count, and the scroll view takes
                // it as its max.
                _chapterNum = _eventChapterList.Count;
            }

            // The scroll view component is set up once, with _eventStoryObj as its only row
            // template. init runs on every call with the path of its scroll area.
            if (_event1ScrollView == null)
            {
                _event1ScrollView = Util.getComponentToObject<ScrollViewCustomOmitHorizontal>(UnityEngine.GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Event1_New"));
                Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
                parts.Add(ScrollViewCustom.kDefaultPartsKey, _eventStoryObj);

                _event1ScrollView.parts = parts;
                _event1ScrollView.max = _chapterNum;
            }
            _event1ScrollView.init("Ctrl_ScrollView/ScrollView");
            _eventStoryObj.SetActive(false);
        }

        /// <summary>イベントストーリー選択画面リスト表示.</summary>
        private void makeEventStory()
        {
            // The header panel is switched off while the episode rows are built.
            Story_Event2_New.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(false);
            int count = 1;
            GameObject linkParts = Story_Event2_New.gameObj.transform.FindChild("Parts/Obj_01").gameObject;
            GameObject episodeParts = Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj").gameObject;

            // Both templates are switched on so that the clones made below start active. They are
            // switched off again at the end.
            linkParts.SetActive(true);
            episodeParts.SetActive(true);

            // The wrapper gets an Obj_01 copy, so each cloned row holds Obj_01/Ctrl_Buy,
            // Ctrl_Label and Ctrl_Panel for the lookups below.
            NGUITools.AddChild(episodeParts, linkParts).name = "Obj_01";

            bool KeyFind = true;

            // The number of rows is the episodes the user holds in this chapter, plus one when the
            // chapter is on sale, capped at the master episode count; it is 1 when the user holds
            // none. For example, 2 held of 5 on sale gives 3 rows, and 5 held of 5 on sale gives
            // 6, capped to 5.
            int clearCount = 1;
            // In this flow _selectChapterNum is a position in _eventChapterList, set by
            // CallCreateEvent1, not a chapter id.
            if (Common.DataManager.basicInfoData.user.u_story_event_episode.ContainsKey(_eventChapterList[_selectChapterNum]))
            {
                clearCount = Common.DataManager.basicInfoData.user.u_story_event_episode[_eventChapterList[_selectChapterNum]].Count;
                if (Common.DataManager.basicInfoData.master.m_story_event[_eventChapterList[_selectChapterNum]].sale_flag == 1)
                {
                    clearCount++;
                }
                if (clearCount >= Common.DataManager.basicInfoData.master.m_story_event_episode[_eventChapterList[_selectChapterNum]].Count)
                {
                    clearCount = Common.DataManager.basicInfoData.master.m_story_event_episode[_eventChapterList[_selectChapterNum]].Count;
                }
            }

            GameObject objectBase = Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link").gameObject;
            // Rows run from episode clearCount down to 1, so the highest shown episode comes
            // first.
            for (int i = clearCount; 0 < i && KeyFind != false; i--, count++)
            {
                var parts = NGUITools.AddChild(objectBase, episodeParts);

                // Every row starts as locked (lockFlag 1) with a tap that calls eventOpen. Rows
                // for held episodes replace that tap below.
                UIButton bt = parts.GetComponent<UIButton>();
                byte lockFlag = 1;

                if (bt == null) bt = parts.gameObject.AddComponent<UIButton>();


                parts.GetComponent<UIButton>().enabled = true;
                // All three tint colors are white, so the button shows no color change on hover,
                // press or disable.
                bt.hover = new Color(1f, 1f, 1f);
                bt.disabledColor = new Color(1f, 1f, 1f);
                bt.pressed = new Color(1f, 1f, 1f);
                bt.onClick.Clear();

                // The loop variable is copied because the lambdas would otherwise capture the
                // shared i and all see its final value.
                int index = i;
                EventDelegate.Add(bt.onClick, () =>
                {
                    // The chapter id is parsed from the list entry at tap time. The string passed
                    // to eventOpen is looked up by an id offset from that chapter id.
                    _selectEventStoryID = ushort.Parse(_eventChapterList[_selectChapterNum]);
                    _selectEventStoryEpisodeID = (byte)index;
                    eventOpen(StringIchuManager.getString((LSE.enStr)(19801 + (_selectEventStoryID - 1))), index);
                });



                if (Common.DataManager.basicInfoData.user.u_story_event_episode.ContainsKey(_eventChapterList[_selectChapterNum]))
                {
                    // An episode the user holds is unlocked: the buy control is hidden, and the
                    // eventOpen tap is cleared and replaced with one that starts the episode.
                    if (Common.DataManager.basicInfoData.user.u_story_event_episode[_eventChapterList[_selectChapterNum]].ContainsKey(i.ToString()))
                    {
                        lockFlag = 0;
                        parts.transform.FindChild("Obj_01/Ctrl_Buy").gameObject.SetActive(false);
                        bt.onClick.Clear();
                        EventDelegate.Add(bt.onClick, () =>
                        {
                            Scenes.Common.NoTouchManager.noTouchEnable(true);
                            ResidentCueManager.commonSePlay(7);
                            // The full selection is stored in StoryRapData and AdvRapData first,
                            // and _comFlag is raised last.
                            StoryRapData._selectDistinctionData = 3;
                            StoryRapData._selectClassificationData = 1;
                            // Here _selectChapterData holds the parsed chapter id. This replaces
                            // the list position + 1 that CallCreateEvent1 stored when the chapter
                            // was tapped.
                            StoryRapData._selectChapterData = int.Parse(_eventChapterList[_selectChapterNum]);
                            StoryRapData._selectStoryData = index;
                            StoryRapData._selectBeforEventFlag = true;
                            AdvRapData.setEpisodNum(index);
                            menuCommon.buttonActive(false);
                            _comFlag = true;
                        });

                        KeyFind = true;
                    }
                }

                // lockFlag picks the color set of the label and the panel: 0 for held episodes and
                // 1 for the rest.
                parts.transform.FindChild("Obj_01/Ctrl_Label").GetComponent<UILabelColorContainerMaster>().ApplyColorIndex = lockFlag;
                parts.transform.FindChild("Obj_01/Ctrl_Panel").GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = lockFlag;
                parts.transform.FindChild("Obj_01/Ctrl_Label/LabelS_EpisodeNum").GetComponent<UILabel>().text = i.ToString();

                // The scroll view is reset after each added row, so the list ends up at its start
                // position.
                Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView").GetComponent<UIScrollView>().ResetPosition();
            }

            linkParts.SetActive(false);
            episodeParts.SetActive(false);
        }


        private IEnumerator leaderVoiceCtrl()
        {
            // rwait is cleared by the talk callback, and the loop below waits one frame at a time
            // until then.
            bool rwait = true;

            // The running talk is ended first, then a scene talk chosen by _state is requested.
            // The main chapter list and the love character list share one talk id, and all three
            // episode screens share another.
            menuCommon.character.torkEnd();
            if (_state == default(StoryState))
            {
                menuCommon.character.createSceneTorkAsync(2001, () => { rwait = false; });
            }
            else if (_state == StoryState.kMAIN_PART)
            {
                menuCommon.character.createSceneTorkAsync(2004, () => { rwait = false; });
            }
            else if (_state == StoryState.kMAIN_CHAPTER)
            {
                menuCommon.character.createSceneTorkAsync(2002, () => { rwait = false; });
            }
            else if (_state == StoryState.kMAIN_EPISODE)
            {
                menuCommon.character.createSceneTorkAsync(2003, () => { rwait = false; });
            }
            else if (_state == StoryState.kLOVE_CHARA)
            {
                menuCommon.character.createSceneTorkAsync(2002, () => { rwait = false; });
            }
            else if (_state == StoryState.kLOVE_CHAPTER || _state == StoryState.kLOVE_EPISODE)
            {
                menuCommon.character.createSceneTorkAsync(2003, () => { rwait = false; });
            }

            while (rwait)
            {
                yield return 0;
            }

            // Talk resumes only after the new scene talk has been created.
            menuCommon.character.torkStart();
        }

        /// <summary>
        /// A card id that makes characterChangeLeader load a random mob card instead of a specific
        /// card.
        /// </summary>
        private const int kStoryCharacterChangeCardId_mob = 200;

        /// <summary>
        /// id_ picks the character: 0 loads the leader card, kStoryCharacterChangeCardId_mob loads
        /// a random mob card, and any other id loads the card that DataManager.isHadRandomChara
        /// returns for it.
        /// </summary>
        private IEnumerator characterChangeLeader(ushort id_ = 0, bool forcingChange_ = false)
        {
            bool wait = true;

            if (id_ != 0 && id_ != kStoryCharacterChangeCardId_mob)
            {
                // On the love episode screen the current character is kept unless forcingChange_
                // is set. In that case only a talk and the MoveOn animation are played.
                if (_state != StoryState.kLOVE_EPISODE || forcingChange_)
                {
                    ushort card = 0;

                    menuCommon.character.torkEnd();

                    card = DataManager.isHadRandomChara(id_);

                    bool rwait = true;
                    bool rwait2 = true;
                    Scenes.Common.ErrorObject error = null;
                    // Both load callbacks clear their flag on failure as well as on success, so a
                    // failed load does not leave the coroutine waiting.
                    menuCommon.character.loadingAsync(card, () => { rwait = false; }, (Scenes.Common.ErrorObject e_) => { rwait = false; error = e_; });

                    // The JSON load starts only once ResourceManager reports that no resource
                    // creation is in progress.
                    while (Scenes.Common.ResourceManager.isResourceCreate())
                    {
                        yield return 0;
                    }

                    menuCommon.character.loadingSoloJsonAsync(card, () => { rwait2 = false; }, (Scenes.Common.ErrorObject e_) => { rwait2 = false; error = e_; });
                    while(rwait || rwait2)
                    {
                        yield return 0;
                    }

                    // rwait is reused for the talk wait, and forcingChange_ selects which of the
                    // two talk ids is played.
                    rwait = true;
                    if (forcingChange_)
                    {
                        menuCommon.character.createSceneTorkAsync(2012, () => { rwait = false; });
                        while (rwait)
                        {
                            yield return 0;
                        }
                    }
                    else
                    {
                        menuCommon.character.createSceneTorkAsync(2011, () => { rwait = false; });
                        while (rwait)
                        {
                            yield return 0;
                        }
                    }

                    // The card is loaded again after the talk, and the coroutine also waits for
                    // resource creation to finish before it ends.
                    menuCommon.character.loadingAsync(card, () => { wait = false; }, null);
                    while (wait)
                    {
                        yield return 0;
                    }

                    while (Scenes.Common.ResourceManager.isResourceCreate())
                    {
                        yield return 0;
                    }
                }
                else
                {
                    // This is the love-episode branch without forcing: there is no load, only the
                    // talk, the MoveOn animation on Charactor01 and a restarted talk.
                    menuCommon.character.torkEnd();

                    bool rwait = true;
                    menuCommon.character.createSceneTorkAsync(2012, () => { rwait = false; });
                    while (rwait)
                    {
                        yield return 0;
                    }

                    play(menuCommon.Charactor01, "MoveOn", null);

                    menuCommon.character.torkStart();
                }
            }
            else if (id_ == kStoryCharacterChangeCardId_mob)
            {
                // In the mob branch, a random mob card's model and JSON are loaded in the same
                // order as above, but no talk is played.
                menuCommon.character.torkEnd();

                ushort card = 0;

                bool rwait = true;
                bool rwait2 = true;
                Scenes.Common.ErrorObject error = null;

                card = DataManager.isHadRandomCharaMob();
                menuCommon.character.loadingAsync(card, () =>{ rwait = false; }, null);
                while (Scenes.Common.ResourceManager.isResourceCreate())
                {
                    yield return 0;
                }

                menuCommon.character.loadingSoloJsonAsync(card, () =>{ rwait2 = false; }, (Scenes.Common.ErrorObject e_) => { rwait2 = false; error = e_; });
                while (rwait || rwait2)
                {
                    yield return 0;
                }
            }
            else
            {
                // In the id_ 0 branch, the leader card's model and JSON are loaded, again without
                // a talk.
                menuCommon.character.torkEnd();

                bool rwait = true;
                bool rwait2 = true;
                Scenes.Common.ErrorObject error = null;
                menuCommon.character.loadingAsync(DataManager.leaderCardInfo.card_id, () =>{ rwait = false; }, null);
                while (Scenes.Common.ResourceManager.isResourceCreate())
                {
                    yield return 0;
                }

                menuCommon.character.loadingSoloJsonAsync(DataManager.leaderCardInfo.card_id, () => { rwait2 = false; }, (Scenes.Common.ErrorObject e_) => { rwait2 = false; error = e_; });
                while (rwait || rwait2)
                {
                    yield return 0;
                }
            }
        }

        /// <summary>スクロールの分岐1.</summary>
        /// <param name="index_"></param>
        private byte CallCreateBefore(int index_)
        {
            // Row 0 uses the default parts template and every other row uses template 2. The
            // result is a parts key, not a row index.
            byte setIndex = ScrollViewCustom.kDefaultPartsKey;

            if (index_ != 0)
            {
                setIndex = 2;
            }

            return setIndex;
        }

        /// <summary>スクロールの分岐1.</summary>
        /// <param name="index_"></param>
        private byte CallCreateBeforeMob(int index_)
        {
            // Every row uses parts template 1, whatever its index.
            byte setIndex = 1;

            return setIndex;
        }

        /// <summary>イベントストーリーリストの作成.</summary>
        /// <param name="obj_">オブジェ.</param>
        /// <param name="index_">ナンバー.</param>
        private void CallCreateEvent1(GameObject obj_, int index_)
        {
            // index_ is 1-based, and num is the matching position in _eventChapterList. num is
            // also the key of the banner cache.
            int num = index_ - 1;
            int max = Common.DataManager.basicInfoData.master.m_story_event_episode[_eventChapterList[num]].Count;

            // clearCount counts the episodes the user holds for the chapter, and is 0 when the
            // chapter has no user entry.
            int clearCount = 0;
            if (Common.DataManager.basicInfoData.user.u_story_event_episode.ContainsKey(_eventChapterList[num]))
            {
                clearCount = Common.DataManager.basicInfoData.user.u_story_event_episode[_eventChapterList[num]].Count;
            }

            byte lockFlag = 1;

            UITexture texture = obj_.transform.FindChild("Obj_01/Ctrl_Banner/Img_Banner").GetComponent<UITexture>();
            StoryBannerData banner = null;

            // A banner is registered once per list position with the master image url. Later
            // builds reuse it, show its stored texture and switch the connecting indicator off.
            if (!_eventBannerDictionary.ContainsKey(num))
            {
                banner = new StoryBannerData();
                banner.ui = texture;
                banner.url = Common.DataManager.basicInfoData.master.m_story_event[_eventChapterList[num]].img_url;
                banner.index = num;

                _eventBannerDictionary.Add(num, banner);
            }
            else
            {
                banner = _eventBannerDictionary[num];
                banner.ui.mainTexture = banner.texture;
                LoadingCtlManager.connectingLightDraw(banner.ui.gameObject, false);
            }

            // lockFlag picks the info panel sprite: 1 when every master episode is held, 2 when
            // some are missing and the chapter is on sale, and 3 when some are missing otherwise.
            // For example, 3 of 5 held on sale gives Story_InfoPanel02.
            if (max > clearCount)
            {
                if (Common.DataManager.basicInfoData.master.m_story_event[_eventChapterList[num]].sale_flag == 1)
                {
                    lockFlag = 2;
                }
                else
                {
                    lockFlag = 3;
                }
            }

            obj_.transform.FindChild("Obj_01/Ctrl_Info/Info_Panel").GetComponent<UISprite>().spriteName = "Story_InfoPanel0" + lockFlag;
            // The open count label shows the held count against the master count, for example 3
            // and 5.
            obj_.transform.FindChild("Obj_01/Ctrl_Info/ValuePanel/Label_EventOpenNum").GetComponent<UILabel>().text = string.Format(
                StringIchuManager.getString(LSE.enStr.Story_Story_EventOpenNum),
                clearCount,
                max
                );

            // The tap handler is cleared first, so rebuilding a row does not stack handlers.
            MenuButtonClickEventDelegate bt = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_);
            bt.onClick.Clear();
            bt.transform.FindChild("Obj_01").gameObject.SetActive(true);

            int index = index_;
            EventDelegate.Add(bt.onClick, () =>
            {
                Scenes.Common.NoTouchManager.noTouchEnable(true);
                // State and the selected list position are set at tap time. StorySelectManager and
                // makeEventStory run only after the Out animation has finished.
                _state = StoryState.kEVENT_EPISODE;
                _selectChapterNum = num;
                ResidentCueManager.clickPlay();
                SetEventPanel(bt.transform.FindChild("Obj_01").gameObject, false);
                bt.transform.FindChild("Obj_01").gameObject.SetActive(false);
                play(Story_Event1_New, "Out", () =>
                {
                    Texture tex = null;
                    // The cached banner texture is used only once its load has finished (isEnd);
                    // otherwise the default banner goes on the episode screen.
                    if (!(_eventBannerDictionary.ContainsKey(num) && _eventBannerDictionary[num].isEnd))
                    {
                        tex = (Texture)Scenes.Common.ResourceManager.load("Data/Img/Banner01/Banner01_00_000");
                    }
                    else
                    {
                        tex = _eventBannerDictionary[num].texture;
                    }
                    Util.getChildComp<UITexture>(Story_Event2_New.gameObj, "Ctrl_Panel/Img_Banner").mainTexture = tex;
                    // The tapped row's content, hidden during the Out animation, is shown again
                    // before the next screen is built.
                    bt.transform.FindChild("Obj_01").gameObject.SetActive(true);
                    StartCoroutine(StorySelectManager());
                    makeEventStory();
                });

                // These fields are set synchronously on tap, before the animation ends.
                // _selectChapterData holds the 1-based list position here.
                StoryRapData._selectDistinctionData = 3;
                StoryRapData._selectClassificationData = 0;
                StoryRapData._selectChapterData = index;
            });
        }

        /// <summary>
        /// Runs act_ one frame after the coroutine is started.
        /// </summary>
        private IEnumerator playAnim(System.Action act_)
        {
            yield return 0;
            act_();
        }

        /// <summary>移動パネルにパラメータをセットする.</summary>
        /// <param name="obje_">パラメータ取得オブジェクト.</param>
        private void SetEventPanel(GameObject obje_, bool newFlag_)
        {
            // Only the banner texture is copied from the tapped row to the moving event panel.
            GameObject obj = _moveEventPanel.transform.FindChild("Ctrl_Panel/Story_Event_Panel").gameObject;
            obj.transform.FindChild("Img_Banner").GetComponent<UITexture>().mainTexture = obje_.transform.FindChild("Ctrl_Banner/Img_Banner").GetComponent<UITexture>().mainTexture;
        }

        /// <summary>メインストーリーの章数をセットする.</summary>
        private void setMainStoryNum()
        {
            // Every chapter the user holds episode data for is listed, so the newest reachable
            // chapter is number _chapterNum.
            _chapterNum = _userMainStoryEpisode.Count;
        }

        /// <summary>メインストーリーのNEW判定.</summary>
        /// <param name="obj_">NEWアイコン(Ctrl_New)を持つオブジェクト.</param>
        private bool checkMainStoryNewFlag(GameObject obj_ = null)
        {
            // Any main episode the user holds but has not cleared is new.
            bool newFlag = false;
            foreach (var chapter in _userMainStoryEpisode.Values)
            {
                foreach (var episode in chapter.Values)
                {
                    if (episode.clear_flag == 0)
                    {
                        newFlag = true;
                    }
                }
            }
            // When an object is given, its Ctrl_New icon is switched to match the result. Without
            // one, only the result is returned, as in the call at the top of makeMainPart.
            if (obj_ != null)
            {
                obj_.transform.FindChild("Ctrl_New").GetComponent<Animator>().Play(newFlag ? "NewIcon_On" : "NewIcon_Off");
            }
            return newFlag;
        }

        /// <summary>メインストーリーの章リストの作成.</summary>
        /// <param name="obj_">オブジェ.</param>
        /// <param name="index_">ナンバー.</param>
        private void CallCreateMain1(GameObject obj_, int index_)
        {
            // Rows run from the newest chapter of the part down to its first, as the other lists
            // of this menu do. Part 2 continues the chapter numbers after PART_1_COUNT.
            int chapter = _main1ScrollView.max - index_;
            if (_mainPartCount == 2)
            {
                chapter += PART_1_COUNT;
            }
            // Worked example: in part 2 with max 3, index_ 0 gives chapter PART_1_COUNT + 3, shown
            // as 3, and index_ 2 gives PART_1_COUNT + 1, shown as 1. In part 1 the number is shown
            // unchanged.
            int addChapter = chapter;
            if (addChapter > PART_1_COUNT)
            {
                addChapter -= PART_1_COUNT;
            }
            Util.getChildComp<UILabel>(obj_, "Ctrl_LabelS/LabelS_ChapterNum").text = addChapter.ToString();
            // The title lookup uses the absolute chapter number, not the number shown on the
            // label.
            Util.getChildComp<UILabel>(obj_, "Ctrl_LabelS/LabelS_Title").text = StringIchuManager.getString(_mainStoryChapter[chapter.ToString()].story_chapter_name_id);
            // As in makeMainStory, only the newest reachable chapter is new.
            bool newFlag = (_chapterNum == chapter);
            Util.getChildComp<Animator>(obj_, "Ctrl_New").Play(newFlag ? "NewIcon_On" : "NewIcon_Off");

            // The tap handler sits on the row's parent and is cleared first, so a reused row keeps
            // only this chapter's handler.
            MenuButtonClickEventDelegate bt = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_.transform.parent.gameObject);
            bt.onClick.Clear();
            EventDelegate.Add(bt.onClick, () =>
            {
                NoTouchManager.noTouchEnable(true);
                ResidentCueManager.clickPlay();
                // _selectChapterNum is read by makeMainStory and mainStoryEffect. The scroll
                // position is saved per part so that makeMainList can restore it.
                _selectChapterNum = chapter;
                _newFlag = newFlag;
                GameObject panel = _moveMainPanel;
                if (_mainPartCount == 2)
                {
                    panel = _moveMainPanel2nd;
                    _scrollVectorPart2 = _main1ScrollView.position;
                }
                else
                {
                    _scrollVector = _main1ScrollView.position;
                }
                // The moving panel starts at the tapped row's height and carries a copy of the row
                // while the row itself is hidden.
                panel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").localPosition = new Vector3(0f, bt.transform.localPosition.y + Story_Main1.gameObj.transform.FindChild("GameObject/ScrollView").localPosition.y, 0f);
                // The panel is shown and the tapped row hidden, so the copy stands in for the row.
                panel.SetActive(true);
                SetMainPanel(obj_, newFlag);
                obj_.SetActive(false);
                // After the tap the chapter list plays Out, its rows are destructed and the moving
                // panel runs MovePanel. Only then is the episode screen built and the state moved
                // to kMAIN_EPISODE.
                play(Story_Main1, "Out", () =>
                {
                    _main1ScrollView.destruct(true);
                    StartCoroutine(MovePanel(panel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").gameObject, () =>
                    {
                        makeMainStory();
                        _state = StoryState.kMAIN_EPISODE;
                        StartCoroutine(StorySelectManager());
                    }));
                });
            });
        }

        /// <summary>メインストーリーのエピソード選択ボタンの作成.</summary>
        private void mainStoryEffect()
        {
            // One row per episode of _selectChapterNum in the slots Link_Episode1..5 that backFunc
            // clears, the newest episode in slot 1. Episodes the user holds start the story;
            // the others are shown locked.
            GameObject target = Story_Main2.gameObj;
            if (_mainPartCount == 2)
            {
                target = Story_Main2_2nd.gameObj;
            }
            string chapter = _selectChapterNum.ToString();
            int num = 1;
            // Slot numbers count up while episodes count down: with 4 episodes, Link_Episode1 to
            // Link_Episode4 get episodes 4, 3, 2 and 1.
            for (int i = _mainStoryEpisode[chapter].Count; i > 0; i--, num++)
            {
                GameObject link = target.transform.FindChild("Link_Episode" + num.ToString()).gameObject;
                // Each row is a fresh instance of the Story_LoveEpisode prefab, with its mic icon
                // switched off.
                GameObject row = NGUITools.AddChild(link, ResourceManager.load("Data/UI/Story/Story_LoveEpisode") as GameObject);
                row.transform.FindChild("Ctrl_LabelS/LabelS_EpisodeNum").GetComponent<UILabel>().text = i.ToString();
                row.transform.FindChild("Ctrl_Sprite/IconMike").gameObject.SetActive(false);

                // The button lives on the slot, not on the row, so its handler is cleared and
                // rebuilt on every call.
                UIButton bt = link.GetComponent<UIButton>();
                if (bt == null)
                {
                    bt = link.AddComponent<UIButton>();
                }
                bt.enabled = true;
                bt.hover = new Color(1f, 1f, 1f);
                bt.disabledColor = new Color(1f, 1f, 1f);
                bt.pressed = new Color(1f, 1f, 1f);
                bt.onClick.Clear();

                // A held episode shows as new until its clear_flag is set and starts the story
                // when tapped. An episode the user does not hold gets the locked color and no
                // handler.
                if (_userMainStoryEpisode.ContainsKey(chapter) && _userMainStoryEpisode[chapter].ContainsKey(i.ToString()))
                {
                    row.transform.FindChild("Ctrl_New").GetComponent<Animator>().Play(_userMainStoryEpisode[chapter][i.ToString()].clear_flag == 0 ? "NewIcon_On" : "NewIcon_Off");
                    int episode = i;
                    EventDelegate.Add(bt.onClick, () =>
                    {
                        NoTouchManager.noTouchEnable(true);
                        ResidentCueManager.commonSePlay(7);
                        // The selection is written to StoryRapData and AdvRapData with the
                        // absolute chapter number before _comFlag is raised.
                        StoryRapData._selectDistinctionData = 1;
                        StoryRapData._selectClassificationData = 0;
                        StoryRapData._selectChapterData = _selectChapterNum;
                        StoryRapData._selectStoryData = episode;
                        AdvRapData.setEpisodNum(episode);
                        menuCommon.buttonActive(false);
                        _comFlag = true;
                    });
                }
                else
                {
                    row.transform.FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                    row.transform.FindChild("Ctrl_Sprite").GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
                }
            }
        }
    }
}
