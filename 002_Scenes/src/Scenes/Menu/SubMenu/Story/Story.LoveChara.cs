/*
 * Builds the love-story screens of the story menu. One horizontal scroll list has an entry per
 * released character, with every id above 200 folded into a single shared team entry. A second
 * list holds only the ids above 200. A third kind of list holds one chapter entry per item of
 * _lovechapter. It reads the card groups in _loveStoryCardGroup, the episode data in
 * _loveStoryEpisode and the player's progress in _userLoveStoryEpisode, all keyed by character id
 * string, then chapter key, then episode key. Selecting an entry blocks input, sets _state and
 * _selectChara, waits for characterChangeLeader, builds the chapter list and then restarts
 * StorySelectManager.
 */
using System.Collections.Generic;
using Common.Data.Server;
using static LSE;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu.Shop;
using UnityEngine;
using Common.Data;
using Common.RapData;
using Common.Scroll;

namespace Scenes.Menu.SubMenu.Story
{
    public partial class Story : SubMenuBase
    {
        /// <summary>
        /// Fills one chapter entry obj_ and wires its click handler. Entries are counted from the
        /// end of _lovechapter, so with 5 chapters index_ 0 reads element 4 and index_ 4 reads
        /// element 0. chapterNum is used as a string key into the card and episode dictionaries,
        /// and int.Parse later relies on it being numeric.
        /// </summary>
        private void CallCreateLove2Kids(GameObject obj_, int index_)
        {
            var chapterNum = _lovechapter[_lovechapter.Count - (1 + index_)];

            // Two different cards show the paired layout (Link_CardIcon1, Link_CardIcon2 and
            // CardIcon). A single card shows only Link_CardIcon3. card_id_2 is nullable, so a null
            // second card also counts as different and takes the paired layout with an empty
            // second slot.
            if (_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_2 != _loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1)
            {
                Util.getChild(obj_, "Link_CardIcon1").SetActive(true);
                Util.getChild(obj_, "Link_CardIcon2").SetActive(true);
                Util.getChild(obj_, "CardIcon").SetActive(true);
                // A fresh CardIcon_Base is added under the link every time this runs. The slot's
                // texture and frame are then taken from card_id_1.
                var go = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon1"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                go.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture =
                    ResourceManager.load2(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1))
                        .LoadAsset(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1), typeof(Texture)) as Texture;
                // フレーム画像設定
                go.transform.FindChild("Frame").GetComponent<UISprite>().spriteName =
                    DataManager.cardIdToIconFrameName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1);
                // The second icon is added only when a second card exists and the player owns it.
                // Otherwise Link_CardIcon2 stays shown but empty.
                if (_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_2 != null)
                {
                    if (DataManager.isHadCard(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_2.Value))
                    {
                        go = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon2"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                        go.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture =
                            ResourceManager.load2(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_2.Value))
                                .LoadAsset(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_2.Value), typeof(Texture)) as Texture;
                        // フレーム画像設定
                        go.transform.FindChild("Frame").GetComponent<UISprite>().spriteName =
                            DataManager.cardIdToIconFrameName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1);
                    }
                }
                // Hidden so that only the paired layout is visible.
                Util.getChild(obj_, "Link_CardIcon3").SetActive(false);
            }
            else
            {
                // Both card ids are equal here, so card_id_1 stands for the whole chapter.
                Util.getChild(obj_, "Link_CardIcon3").SetActive(true);
                var go = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon3"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                go.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture =
                    ResourceManager.load2(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1))
                        .LoadAsset(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1), typeof(Texture)) as Texture;
                // フレーム画像設定
                go.transform.FindChild("Frame").GetComponent<UISprite>().spriteName =
                    DataManager.cardIdToIconFrameName(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1);
                // Hides the paired slots so they cannot show next to the single icon.
                Util.getChild(obj_, "Link_CardIcon1").SetActive(false);
                Util.getChild(obj_, "Link_CardIcon2").SetActive(false);
                Util.getChild(obj_, "CardIcon").SetActive(false);
            }

            // タイトル
            Util.getChildComp<UILabel>(obj_, "LabelS_Title").text = StringIchuManager.getString(DataManager.cardInfoM(_loveStoryCardGroup[_selectChara.ToString()][chapterNum].card_id_1).card_name_id);

            // _newFlag is reset for each entry. The value that matters for the click is copied
            // into a local before the handler is built.
            _newFlag = false;
            bool crown = false;

            // Starts from the off state, so the icon only turns on when the chapter below is found
            // uncleared.
            Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_Off");
            // cnt is captured by the click handler, which compares it against 1.
            int cnt = 0;
            // openflag decides whether a click opens the chapter or shows the locked window. It
            // stays true only when the player has a progress entry for this character and chapter.
            bool openflag = true;
            // Only episode "1" of the chapter is checked. clear_flag 0 means it is played but not
            // cleared, which shows New and no crown. Any other value shows the completion crown. A
            // chapter with no progress entry is locked.
            if (_userLoveStoryEpisode.ContainsKey(_selectChara.ToString()))
            {
                if (_userLoveStoryEpisode[_selectChara.ToString()].ContainsKey(chapterNum))
                {
                    if (_userLoveStoryEpisode[_selectChara.ToString()][chapterNum]["1"].clear_flag == 0)
                    {
                        // NEWアイコン
                        _newFlag = true;
                        Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_On");
                        crown = false;
                    }
                    else
                    {
                        crown = true;
                        _newFlag = false;
                    }
                }
                else
                {
                    crown = false;
                    openflag = false;
                    _newFlag = false;
                }
            }
            else
            {
                crown = false;
                openflag = false;
                _newFlag = false;
            }


            // IconComp is the crown shown for a cleared chapter.
            Util.getChild(obj_, "IconComp").SetActive(crown);
            // Runs the same lookup a second time with the same keys. It lands on the same flags
            // and replays NewIcon_On for an uncleared chapter.
            if (_userLoveStoryEpisode.ContainsKey(_selectChara.ToString()))
            {
                if (_userLoveStoryEpisode[_selectChara.ToString()].ContainsKey(chapterNum))
                {
                    if (_userLoveStoryEpisode[_selectChara.ToString()][chapterNum]["1"].clear_flag == 0)
                    {
                        // NEWアイコン
                        _newFlag = true;
                        Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_On");
                        crown = false;
                    }
                    else
                    {
                        crown = true;
                        _newFlag = false;
                    }
                }
                else
                {
                    crown = false;
                    openflag = false;
                    _newFlag = false;
                }
            }
            else
            {
                crown = false;
                openflag = false;
                _newFlag = false;
            }

            // ボタンイベント
            MenuButtonClickEventDelegate mbced = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_.transform.parent.gameObject);
            // Clearing first removes handlers added by earlier calls on the same parent. Without
            // it, one click would run the handlers of several chapters.
            mbced.onClick.Clear();

            // These locals are captured by the lambda. The fields _newFlag and _selectGroupeID are
            // overwritten by later calls, but each entry's handler keeps its own chapter number
            // and New state. Because crown and openflag are not changed after this point, their
            // captured values are also fixed per entry.
            int selectNum = int.Parse(chapterNum);
            bool newFlag = _newFlag;
            var cardName = Util.getChildComp<UILabel>(obj_, "LabelS_Title").text;
            EventDelegate.Add(mbced.onClick, () =>
                                             {
                                                // Input is blocked as soon as the click lands. In
                                                // the open path it is not released here. In the
                                                // locked path it is released by the window's close
                                                // callback.
                                                NoTouchManager.noTouchEnable(true);
                                                 if (openflag)
                                                 {
                                                     ResidentCueManager.commonSePlay(7);

                                                     // Stores the selection in StoryRapData for the story
                                                     // scene to read: distinction 2, the character and
                                                     // the chapter number. AdvRapData is set to start at
                                                     // episode 1.
                                                     StoryRapData._selectDistinctionData = 2;
                                                     StoryRapData._selectClassificationData = _selectChara;
                                                     StoryRapData._selectChapterData = selectNum;
                                                     _selectGroupeID = selectNum;

                                                     // Restores the New and crown state this entry had
                                                     // when it was built, so _newFlag and _compFlag
                                                     // describe the clicked chapter and not the entry
                                                     // filled last.
                                                     _newFlag = newFlag;
                                                     _compFlag = crown;

                                                     AdvRapData.setEpisodNum(1);
                                                     // ストーリーフラグ
                                                     StoryRapData._selectStoryData = 1;

                                                     // Menu buttons are disabled and _comFlag is raised,
                                                     // which ends this handler's part of the transition.
                                                     menuCommon.buttonActive(false);
                                                     _comFlag = true;
                                                 }
                                                 else
                                                 {
                                                     // _selectGroupeID is set before the window is
                                                     // filled, because the window's lookups below read it
                                                     // back as a string key.
                                                     _selectGroupeID = selectNum;
                                                     var resObj = ResourceManager.load("Data/UI/Story/Story_LinkWinM") as GameObject;
                                                     // 決定効果音を鳴らす
                                                     ResidentCueManager.commonSePlay(3);
                                                     // 所持していないウィンドウを開く
                                                     // タイトル
                                                     WindowManager.boxOpenId12("NotHaveLove",
                                                                              StringIchuManager.getString(enStr.Story_Story_LoveStory_WindowTitle),
                                                                              resObj,
                                                                              default(WindowManager.scrollType),
                                                                              new Dictionary<int, System.Action>
                                                                              {
                                                                                  {
                                                                                      WindowManager.kBtnCenterOk,
                                                                                      () =>
                                                                                      {
                                                                                          // Boxを閉じる
                                                                                          WindowManager.close("NotHaveLove");
                                                                                      }
                                                                                  }
                                                                              },
                                                                              () =>
                                                                              {
                                                                                  NoTouchManager.noTouchEnable(false);
                                                                              });

                                                     // Needs the window opened just above. It fills {0}
                                                     // with the card name, {1} with 1, and {2} with
                                                     // open_intimacy of episode "1" from
                                                     // _loveStoryEpisode, which is the master data and
                                                     // not the player's progress.
                                                     WindowManager.bodyObject("NotHaveLove").transform.FindChild("Label_Open").GetComponent<UILabel>().text = StringIchuManager.getString(enStr.Story_Story_FavorabilityRatingOpen_Window).Replace("{0}",
                                                                                                                                                                                                           StringIchuManager.getString(DataManager.cardInfoM(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1).card_name_id))
                                                                                                                                                                      .Replace("{1}", (1).ToString()).Replace("{2}", _loveStoryEpisode[_selectChara.ToString()][_selectGroupeID.ToString()]["1"].open_intimacy.ToString());
                                                     // An icon is added under Panel01 before the layout
                                                     // is known. Only the cnt == 1 branch gives it a
                                                     // texture and frame.
                                                     var go = NGUITools.AddChild(WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01/Link_CardIcon").gameObject,
                                                                                 ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);

                                                     // Repeats the list entry's one-card versus two-card
                                                     // choice with the window's Panel01, Panel02 and
                                                     // Panel03.
                                                     if (_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1 !=
                                                         _loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_2)
                                                     {
                                                         if (cnt == 1)
                                                         {
                                                             WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(true);
                                                             go.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture =
                                                                 ResourceManager.load2(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1))
                                                                     .LoadAsset(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1), typeof(Texture)) as
                                                                 Texture;
                                                             // フレーム画像設定
                                                             go.transform.FindChild("Frame").GetComponent<UISprite>().spriteName =
                                                                 DataManager.cardIdToIconFrameName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1);
                                                         }
                                                         else
                                                         {
                                                             WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                                                         }
                                                         WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(true);

                                                         // As in the list entry, the second icon is added
                                                         // only when card_id_2 is set and owned. Its frame
                                                         // name again comes from card_id_1.
                                                         if (_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_2 != null)
                                                         {
                                                             if (DataManager.isHadCard(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_2.Value))
                                                             {
                                                                 go = NGUITools.AddChild(WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02/Link_CardIcon").gameObject,
                                                                                             ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                                                 go.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture =
                                                                     ResourceManager.load2(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_2.Value))
                                                                         .LoadAsset(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_2.Value), typeof(Texture)) as
                                                                     Texture;
                                                                 // フレーム画像設定
                                                                 go.transform.FindChild("Frame").GetComponent<UISprite>().spriteName =
                                                                     DataManager.cardIdToIconFrameName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1);
                                                             }
                                                         }
                                                         WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(false);
                                                     }
                                                     else
                                                     {
                                                         // Single-card layout: only Panel03 is shown, holding
                                                         // card_id_1's icon.
                                                         WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
                                                         WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(false);
                                                         WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(true);

                                                         go = NGUITools.AddChild(WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03/Link_CardIcon").gameObject,
                                                                                 ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
                                                         go.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture =
                                                             ResourceManager.load2(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1))
                                                                 .LoadAsset(DataManager.cardIdToIconFileName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture;
                                                         // フレーム画像設定
                                                         go.transform.FindChild("Frame").GetComponent<UISprite>().spriteName =
                                                             DataManager.cardIdToIconFrameName(_loveStoryCardGroup[_selectChara.ToString()][_selectGroupeID.ToString()].card_id_1);
                                                     }
                                                 }                                         });
        }

        /// <summary>
        /// Builds the character list once, then re-initialises its scroll view on every call.
        /// _loveChara being null marks the one-time build.
        /// </summary>
        private void makeLoveChara()
        {
            if (_loveChara == null)
            {
                // Obj_01 is the template entry. A clone of it is put under Link_Obj, and Link_Obj
                // is then cloned once per character. Each character entry therefore holds a child
                // named "Obj_01(Clone)", which the lookups below rely on.
                _loveCharaObj = Story_Love1.gameObj.transform.FindChild("Parts/Obj_01").gameObject;

                _loveCharaLink = Story_Love1.gameObj.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj").gameObject;
                NGUITools.AddChild(_loveCharaLink, _loveCharaObj);
                _loveChara = new List<GameObject>();

                var woLink = Story_Love1.gameObj.transform.FindChild("ScrollView/Ctrl_Link").gameObject;

                // teamFlag marks that the single shared entry for ids above 200 has been made.
                // Later ids above 200 are skipped, so for example releases 5, 201 and 202 give two
                // entries, "5" and "201".
                bool teamFlag = false;

                for (int i = 0; i < DataManager.releaseCharaList().Count; i++)
                {
                    ushort value_ = DataManager.releaseCharaList()[i].chara_id;
                    if (value_ > 200 && teamFlag)
                    {
                        continue;
                    }
                    _loveChara.Add(NGUITools.AddChild(woLink, _loveCharaLink));
                    // The entry is named after the character id, so other code can find it by id.
                    _loveChara[_loveChara.Count - 1].name = value_.ToString();
                    _loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                    // The New icon turns on when any episode of this character is still uncleared.
                    if (setLoveStoryCharaNewFlag(_loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").gameObject, value_))
                    {
                        _loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
                    }

                    // The sprite's collider is turned off on every entry.
                    _loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_Sprite").GetComponent<BoxCollider>().enabled = false;
                    // Ids below 200 get their own panel texture, zero-padded to three digits, so
                    // id 7 loads "ChrPanel01_007". An id of exactly 200 fails both the skip test
                    // and this test, so it goes to the team branch if no team entry exists yet.
                    if (value_ < 200)
                    {
                        _loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_Sprite").FindChild("Img_ChrPanel").GetComponent<UITexture>().mainTexture =
                            ResourceManager.load2("ChrPanel01_" + string.Format("{0:000}", value_)).LoadAsset("ChrPanel01_" + string.Format("{0:000}", value_), typeof(Texture)) as Texture;
                    }
                    else if (!teamFlag)
                    {
                        // The first id of 200 or more becomes the team entry, with the fixed panel
                        // "ChrPanel01_999". Building it also clears _lovechapter and rebuilds
                        // _mobchapter.
                        teamFlag = true;
                        _loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_Sprite").FindChild("Img_ChrPanel").GetComponent<UITexture>().mainTexture =
                            ResourceManager.load2("ChrPanel01_" + string.Format("{0:000}", 999)).LoadAsset("ChrPanel01_" + string.Format("{0:000}", 999), typeof(Texture)) as Texture;
                        _lovechapter.Clear();
                        _mobchapter.Clear();

                        // agreeTeamFlag_ is declared here and not read in this method.
                        bool agreeTeamFlag_ = false;


                        foreach (var item in _loveStoryCardGroup.Keys)
                        {
                            // Only card-group characters with ids above 200 that the player owns
                            // add to _mobchapter.
                            if (int.Parse(item) > 200)
                            {
                                if (DataManager.isHadChara(ushort.Parse(item)))
                                {
                                    foreach (var item2 in _loveStoryCardGroup[item].Keys)
                                    {
                                        // _mobchapter maps a chapter number to the ids of the
                                        // characters whose card_id_1 for that chapter is owned. A
                                        // chapter key is created only the first time an owned card
                                        // is found for it. For example, if characters "201" and
                                        // "203" both own chapter "2", the result is 2 →
                                        // ["201","203"].
                                        if (!_mobchapter.ContainsKey(int.Parse(item2)))
                                        {
                                            if (DataManager.isHadCard(_loveStoryCardGroup[item][item2].card_id_1))
                                            {
                                                _mobchapter.Add(int.Parse(item2), new List<string>());
                                            }
                                        }

                                        if (_mobchapter.ContainsKey(int.Parse(item2)))
                                        {
                                            if (DataManager.isHadCard(_loveStoryCardGroup[item][item2].card_id_1))
                                            {
                                                _mobchapter[int.Parse(item2)].Add(item);
                                            }
                                        }

                                        // This re-runs the New check for the team entry's own id
                                        // value_ on every chapter. It is not run for item, so the
                                        // outcome does not change across iterations.
                                        if (setLoveStoryCharaNewFlag(_loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").gameObject, value_))
                                        {
                                            _loveChara[_loveChara.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Hides the original link now that its clones exist. Only the clones stay in the
                // list.
                _loveCharaLink.SetActive(false);
            }


            // Scroll view setup happens once. It uses the same Obj_01 template as its default part
            // and its size comes from the voice character list.
            if (_love1ScrollView == null)
            {
                _love1ScrollView = Util.getComponentToObject<ScrollViewCustomOmitHorizontal>(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love1"));
                _love1ScrollView.parts = new Dictionary<byte, GameObject>
                {
                    { ScrollViewCustomOmitHorizontal.kDefaultPartsKey, _loveCharaObj }
                };
                // One more than the count of voiceCharaListNonVoiceCheck, so 20 such characters
                // give max 21.
                _love1ScrollView.max = DataManager.voiceCharaListNonVoiceCheck().Count + 1;

                Story_Love1.gameObj.transform.FindChild("ScrollView").GetComponent<UIScrollView>().ResetPosition();
            }
            // init runs on every call, after the one-time setup, so reopening the list
            // re-initialises the same view.
            _love1ScrollView.init();
            // Hides the template after init, so only the generated entries stay visible.
            _loveCharaObj.SetActive(false);
        }

        /// <summary>
        /// Same one-time pattern as makeLoveChara, but only ids above 200 are added, and each gets
        /// its own panel texture instead of the shared team panel.
        /// </summary>
        private void makeLoveCharaKids()
        {
            if (_loveCharaKids == null)
            {
                _loveCharaKidsObj = Story_Love1_Kids.gameObj.transform.FindChild("Parts/Obj_01").gameObject;

                _loveCharaKidsLink = Story_Love1_Kids.gameObj.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj").gameObject;
                NGUITools.AddChild(_loveCharaKidsLink, _loveCharaKidsObj);
                _loveCharaKids = new List<GameObject>();

                var woLink = Story_Love1_Kids.gameObj.transform.FindChild("ScrollView/Ctrl_Link").gameObject;

                for (int i = 0; i < DataManager.releaseCharaList().Count; i++)
                {
                    ushort value_ = DataManager.releaseCharaList()[i].chara_id;
                    // Only ids above 200 get an entry, so id 200 itself is excluded here, unlike
                    // the team branch of makeLoveChara.
                    if (value_ > 200)
                    {
                        _loveCharaKids.Add(NGUITools.AddChild(woLink, _loveCharaKidsLink));
                        _loveCharaKids[_loveCharaKids.Count - 1].name = value_.ToString();

                        _loveCharaKids[_loveCharaKids.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
                        if (setLoveStoryCharaNewFlag(_loveCharaKids[_loveCharaKids.Count - 1].transform.FindChild("Obj_01(Clone)").gameObject, value_))
                        {
                            _loveCharaKids[_loveCharaKids.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
                        }
                        // Panel name is the zero-padded id, so 201 loads "ChrPanel01_201".
                        _loveCharaKids[_loveCharaKids.Count - 1].transform.FindChild("Obj_01(Clone)").FindChild("Ctrl_Sprite").FindChild("Img_ChrPanel").GetComponent<UITexture>().mainTexture =
                            ResourceManager.load2("ChrPanel01_" + string.Format("{0:000}", value_)).LoadAsset("ChrPanel01_" + string.Format("{0:000}", value_), typeof(Texture)) as Texture;
                    }
                }

                // Hides the original link so only its clones appear.
                _loveCharaKidsLink.SetActive(false);
            }


            if (_love1KidsScrollView == null)
            {
                _love1KidsScrollView = Util.getComponentToObject<ScrollViewCustomOmitHorizontal>(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love1_Kids"));
                _love1KidsScrollView.parts = new Dictionary<byte, GameObject>
                {
                    { ScrollViewCustomOmitHorizontal.kDefaultPartsKey, _loveCharaKidsObj }
                };
                // Released count minus (voice count + 1). With 30 released and 20 voice characters
                // this gives 30 − 21 = 9.
                _love1KidsScrollView.max = DataManager.releaseCharaList().Count - (DataManager.voiceCharaListNonVoiceCheck().Count + 1);
                Story_Love1_Kids.gameObj.transform.FindChild("ScrollView").GetComponent<UIScrollView>().ResetPosition();
            }
            // Re-initialises the view each time, even when setup was skipped.
            _love1KidsScrollView.init();

            _loveCharaKidsObj.SetActive(false);
        }

        /// <summary>
        /// yield return 0 waits one frame, so the effect method runs only after the current frame
        /// has finished.
        /// </summary>
        private System.Collections.IEnumerator makeLoveCharaEffect()
        {
            yield return 0;
            loveCharaEffectMethod();
        }

        /// <summary>
        /// The kids list gets the same one-frame delay before its effect method.
        /// </summary>
        private System.Collections.IEnumerator makeLoveCharaKidsEffect()
        {
            yield return 0;
            loveCharaKidsEffectMethod();
        }

        /// <summary>
        /// Called when a character entry is chosen. Ids below 200 open their own chapter list.
        /// Other ids only switch _state and leave _selectChara and the chapter data unchanged.
        /// </summary>
        private System.Collections.IEnumerator callMakeLoveChapter(int selectChara_)
        {
            // Blocks input before the change of screen starts. This coroutine does not release it.
            NoTouchManager.noTouchEnable(true);
            ResidentCueManager.clickPlay();
            if (selectChara_ < 200)
            {
                _state = StoryState.kLOVE_CHAPTER;
                _selectChara = selectChara_;
                // The chapter list is built only after the leader change coroutine has completed.
                yield return StartCoroutine(characterChangeLeader((ushort)_selectChara, false));
                makeLoveChapter();
            }
            else
            {
                _state = StoryState.kLOVE_CHAPTER_KIDS;
            }
            // Waits one frame after the state change before StorySelectManager starts.
            yield return 0;
            StartCoroutine(StorySelectManager());
        }

        /// <summary>
        /// Kids variant: every id goes straight to the episode state and gets a leader change with
        /// true as the second argument.
        /// </summary>
        private System.Collections.IEnumerator callMakeLoveKidsChapter(int selectChara_)
        {
            NoTouchManager.noTouchEnable(true);
            ResidentCueManager.clickPlay();
            _state = StoryState.kLOVE_EPISODE_KIDS;
            _selectChara = selectChara_;
            yield return StartCoroutine(characterChangeLeader((ushort)_selectChara, true));
            // Built only after characterChangeLeader has completed, so the new leader is in place
            // first.
            makeLoveKidsChapter();
            yield return 0;
            // Started after a one-frame wait, like callMakeLoveChapter.
            StartCoroutine(StorySelectManager());
        }

        /// <summary>
        /// True when the character holds a love episode not yet cleared; the caller then shows the
        /// New icon on obj_.
        /// </summary>
        private bool setLoveStoryCharaNewFlag(GameObject obj_, ushort charaId_)
        {
            // Returns false when the player has no progress entry for the character. Otherwise it
            // scans every chapter and every episode and returns true at the first clear_flag of 0.
            // A list entry checks only episode "1", while this check covers all episodes.
            if (_userLoveStoryEpisode.ContainsKey(charaId_.ToString()))
            {
                foreach (var chapter in _userLoveStoryEpisode[charaId_.ToString()].Values)
                {
                    foreach (var episode in chapter.Values)
                    {
                        if (episode.clear_flag == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
