/*
 * Shows a scrollable list of cards for one rarity, with filters and a sort key the player can
 * change, inside the Scout submenu. ConfirmData keeps the master card list and the filtered,
 * sorted view. It also keeps the filter flags for type, group and reward state, and the chosen
 * sort sprite name, which maps to a label string id and a sort key. callback fills each scroll row
 * from the view. SortWindow opens a filter window that edits copies of the flag arrays, and a
 * second window picks the sort key. The copies are written back only when Finish is pressed, and
 * then the view is rebuilt and the scroll control is re-initialised.
 */
using Common.Scroll;
using Scenes.Common;
using PrideRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Data.Server.Common;
using Common.Data.Server;
using Scenes.Menu.SubMenu.Scout;
using static LSE;

namespace Scenes.Menu.SubMenu.Scout
{
	public partial class Scout : SubMenuCommon
	{

        private sealed partial class ConfirmList : IScout
        {
            /// <summary>
            /// Row builder passed to _svControl.init. It resets every marker and colour on a reused
            /// row, then sets up that row again for the card at index_ in the current view.
            /// </summary>
            private void callback(GameObject obj_, int index_)
            {
                CardAlbumListData albmData = null;
                // index_ must be below view.Count, which is the count handed to _svControl.init,
                // so the row count and the list stay in step.
                var card = _confirmData.view[index_];
                GameObject icon = Util.getChild(obj_, "Link_CardIcon01");
                MenuButtonClickEventDelegate menuButtonClickEventDelegate = Util.getComponentToObject<MenuButtonClickEventDelegate>(icon);
                // Rows are reused while scrolling, so the old handler is cleared first. Without
                // this, one tap would open the details of every card this row has ever shown.
                menuButtonClickEventDelegate.onClick.Clear();
                menuButtonClickEventDelegate.onClick.Add(new EventDelegate(delegate ()
                {
                    // タップしたカードの詳細を開く
                    ResidentCueManager.clickPlay();
                    // card is captured per call, so the tap opens the card this row shows now.
                    root._mcCradInfo.InfoInID(5060, card.card_id);
                }));
                GameObject gameObject = Util.getChild(icon, "CardIcon_Base");
                SetIcon(DataManager.cardIdToIconImgFileName(card.card_id), Util.getChildComp<UITexture>(gameObject, "Img_Chr"));
                Util.getChild(gameObject, "Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(card.card_id);
                // Colours are reset to index 0 here because SetIconData may leave them at 1 for a
                // card shown earlier in this row.
                gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
                GameObject gameObject2 = Util.getChild(icon, "CardIcon_Info");
                Util.getChildComp<WidgetColorContainerMaster>(gameObject2, "Ctrl_LoveMax/Icon").ApplyColorIndex = 0;
                Util.getChildComp<WidgetColorContainerMaster>(gameObject2, "Ctrl_ChangeMax/Icon").ApplyColorIndex = 0;
                Util.getChildComp<WidgetColorContainerMaster>(gameObject2, "Ctrl_SdChrLE/Base").ApplyColorIndex = 0;
                // Every marker under CardIcon_Info is hidden, so that only those the checks below
                // turn on are visible.
                foreach (Transform value in gameObject2.transform)
                {
                    value.gameObject.SetActive(false);
                }
                // Looks up the album entry whose id is one above this card, using the key from
                // Util.padUShort2Str. The ChangeMax marker shows only if that card is owned and
                // its max_awake_flag is 1. The same card_id + 1 pairing is used by reward filters
                // 2 and 3 in Extraction.
                if (DataManager.isHadCard((ushort)(card.card_id + 1)) && DataManager.userData.u_card_album[Util.padUShort2Str((ushort)(card.card_id + 1), 1)].max_awake_flag == 1)
                {
                    Util.getChild(gameObject2, "Ctrl_ChangeMax").SetActive(true);
                    Util.getChildComp<UISprite>(gameObject2, "Ctrl_ChangeMax/Icon").spriteName = string.Concat("CardIcon_ChangeMaxIcon_", card.card_type.ToString());
                }
                // albmData stays null when the card itself is not owned, and SetIconData treats
                // null as not having reached any max flag.
                if (DataManager.isHadCard(card.card_id))
                {
                    albmData = DataManager.userData.u_card_album[Util.padUShort2Str(card.card_id, 1)];
                    if (albmData.intimacy_max_flag == 1)
                    {
                        Util.getChild(gameObject2, "Ctrl_LoveMax").SetActive(true);
                        Util.getChildComp<UISprite>(gameObject2, "Ctrl_LoveMax/Icon").spriteName = string.Concat("CardIcon_LoveMaxIcon_", card.card_type.ToString());
                    }
                }
                // The SD marker needs both the unique-SD check and LR rarity.
                if (DataManager.cardIdToIsUniqueSdChr(card.card_id) && card.rarity == (byte)ConstManager.rare.kLR)
                {
                    Util.getChild(gameObject2, "Ctrl_SdChrLE").SetActive(true);
                }
                Util.getChild(gameObject2, "Ctrl_ValueLabel").SetActive(true);
                // The card id is padded to four digits, so id 37 shows "No.0037".
                Util.getChildComp<UILabel>(gameObject2, "Ctrl_ValueLabel/LabelS_Value").text = "No." + card.card_id.ToString("0000");
                // Runs last, so the colour and label changes for the current sort key override the
                // defaults set above.
                _confirmData.SetIconData(icon, card, albmData);
            }

            /// <summary>
            /// Coroutine that stays alive while the filter window is open. windowOpen is cleared by
            /// the window's close callback or by Finish through End_, and the loop ends on the next
            /// frame after that.
            /// </summary>
            private IEnumerator SortWindow()
            {
                bool windowOpen = true;
                string windowKeyStr = "sortwidnow";
                string windowKeyStrTitle = windowKeyStr;
                string windowKeyStr2 = string.Empty;
                GameObject gblResource_Data_UI_Member_Member_LinkWinX_08Sort = (GameObject)ResourceManager.load("Data/UI/Member/Member_LinkWinX_08Sort");
                WindowManager.scrollType scroll = WindowManager.scrollType.kScroll03;
                // Action 1 closes the window without writing anything back, so filter changes made
                // there are lost, and it also turns touch blocking off.
                Dictionary<int, Action> action = new Dictionary<int, Action>
                {
                    {
                        1,
                        delegate
                        {
                            WindowManager.close(windowKeyStr);
                            NoTouchManager.noTouchEnable(false);
                        }
                    }
                };
                WindowManager.boxOpenId33(windowKeyStrTitle, windowKeyStr2, gblResource_Data_UI_Member_Member_LinkWinX_08Sort, scroll, action, delegate
                {
                    windowOpen = false;
                    Sys.Log("終了処理");
                }, null);
                // The window is opened first because SortWindowSetting looks up its body by the
                // same key.
                SortWindowSetting(windowKeyStr, delegate
                {
                    windowOpen = false;
                    WindowManager.close(windowKeyStr);
                    NoTouchManager.noTouchEnable(false);
                });
                do
                {
                    yield return null;
                }
                while (windowOpen);
            }

            /// <summary>
            /// Wires the filter window. It works on array copies (ToArray), so toggles and Clear
            /// change nothing in _confirmData until Finish copies them back. colorlist gathers
            /// every toggle's colour widget so Clear can reset them all at once.
            /// </summary>
            private void SortWindowSetting(string body_, Action End_)
            {
                GameObject body = WindowManager.bodyObject(body_);
                // Shows the reward filter block and hides the rarity block, since the list is
                // already limited to one rarity.
                Util.getChild(body, "Ctrl_Reward").SetActive(true);
                Util.getChild(body, "Ctrl_Rarity").SetActive(false);
                var colorlist = new List<WidgetColorContainerMaster>();
                // Shared toggle builder: parent path, colour child name, flag array and index.
                // Colour index 0 means the flag is on and 1 means it is off, and each click flips
                // the flag and its colour together.
                Action<string, string, bool[], int> action = delegate (string parent_, string child_, bool[] boo_, int n_)
                {
                    GameObject gameObject = Util.getChild(body, parent_);
                    WidgetColorContainerMaster widColor = Util.getChildComp<WidgetColorContainerMaster>(gameObject, child_);
                    widColor.ApplyColorIndex = ((!boo_[n_]) ? 1 : 0);
                    colorlist.Add(widColor);
                    // The handler captures the copied array, so flipping boo_[n_] changes the copy
                    // and not _confirmData.
                    gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate
                    {
                        ResidentCueManager.clickPlay();
                        boo_[n_] = !boo_[n_];
                        widColor.ApplyColorIndex = ((!boo_[n_]) ? 1 : 0);
                    });
                };
                var type = _confirmData.type.ToArray();
                int i;
                // Button paths are numbered from 01, so i = 0 binds "Ctrl_Type/Ctrl_Type01" with
                // child "Type_1" to type[0]. The array lengths (3 types, 9 groups, 6 rewards)
                // decide how many buttons get wired.
                for (i = 0; i < type.Length; i++)
                {
                    action("Ctrl_Type/Ctrl_Type" + (i + 1).ToString("00"), "Type_" + (i + 1), type, i);
                }
                var group = _confirmData.group.ToArray();
                for (i = 0; i < group.Length; i++)
                {
                    action("Ctrl_Group/Ctrl_Group" + (i + 1).ToString("00"), "Img_UnitLogo01", group, i);
                }
                var viewinfo = _confirmData.viewinfo.ToArray();
                for (i = 0; i < viewinfo.Length; i++)
                {
                    action("Ctrl_Reward/Ctrl_Reward" + (i + 1).ToString("00"), "Icon", viewinfo, i);
                }
                // sortSprite holds the pending sort key as a sprite name. It starts from the
                // committed value and is changed by SortWindowOpen or Clear.
                UISprite sortSprite = Util.getChildComp<UISprite>(body, "Ctrl_Sort/Ctrl_SortBtn/Txt");
                sortSprite.spriteName = _confirmData.sortsprite;
                // Clear sets every copied flag back to true, sets all toggle colours to 0 and sets
                // the pending sort to _kAll. None of this is committed until Finish.
                body.transform.FindChild("Ctrl_ClearBtn").gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate
                {
                    ResidentCueManager.clickPlay();
                    for (int k = 0; k < type.Length; k++)
                    {
                        type[k] = true;
                    }
                    for (int l = 0; l < group.Length; l++)
                    {
                        group[l] = true;
                    }
                    for (int m = 0; m < viewinfo.Length; m++)
                    {
                        viewinfo[m] = true;
                    }
                    foreach (WidgetColorContainerMaster item in colorlist)
                    {
                        item.ApplyColorIndex = 0;
                    }
                    sortSprite.spriteName = ConfirmData._kAll;
                });
                Util.getChild(body, "Ctrl_Sort/Ctrl_SortBtn").AddComponent<MenuButtonClickAction>().clickAction(delegate
                {
                    SortWindowOpen(sortSprite);
                });
                // Finish commits in this order: sort sprite, sort label, then the three flag
                // arrays, and only then rebuilds the view. viewUpdate reads sortsprite and the
                // flags, so they must be assigned before it runs.
                Util.getChild(body, "Ctrl_FinishBtn").AddComponent<MenuButtonClickAction>().clickAction(delegate
                {
                    ResidentCueManager.clickPlay();
                    _confirmData.sortsprite = sortSprite.spriteName;
                    // The panel label shows the string id mapped from the new sort sprite, and the
                    // LabelAttachString component is enabled so it shows.
                    Util.getChildComp<LabelAttachString>(_confirmProperty.gameObj, "Ctrl_PanelSort/SortPanel/LabelS_Sort").StringId = _confirmData.GetSortStringId();
                    Util.getChildComp<LabelAttachString>(_confirmProperty.gameObj, "Ctrl_PanelSort/SortPanel/LabelS_Sort").enabled = true;
                    _confirmData.type = type;
                    _confirmData.group = group;
                    _confirmData.viewinfo = viewinfo;
                    _confirmData.viewUpdate();
                    // The scroll is re-initialised with the new count and the same callback, so
                    // every row is built again from the new view.
                    _svControl.init(_confirmData.view.Count, callback, true);
                    End_();
                });
            }

            /// <summary>
            /// Opens a second window listing sort buttons. Pressing one copies that button's text
            /// sprite name into sprite_ and closes the window. The name must be a key in
            /// ConfirmData's dictionaries, or viewUpdate and GetSortStringId will throw at Finish.
            /// </summary>
            private void SortWindowOpen(UISprite sprite_)
            {
                string sortwindowkey = "Sort";
                string windowKeyStrTitle = sortwindowkey;
                string stringString = StringIchuManager.getString(enStr.MenuCommon_Common_Sort_Exchange);
                GameObject o = (GameObject)ResourceManager.load("Data/UI/Member/Member_LinkWinL_02");
                WindowManager.scrollType scroll = WindowManager.scrollType.kScroll03;
                Dictionary<int, Action> action = new Dictionary<int, Action>
                {
                    {
                        1,
                        delegate
                        {
                            WindowManager.close(sortwindowkey);
                        }
                    }
                };
                WindowManager.boxOpenId21(windowKeyStrTitle, stringString, o, scroll, action, delegate
                {
                }, null);
                GameObject window = WindowManager.bodyObject(sortwindowkey);
                // Buttons 07 and 08 are hidden and 09 and 10 are shown, so only those visible can
                // be picked. The loop below still wires every button from 01 to _kConsumptionMax.
                Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn07").SetActive(false);
                Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn08").SetActive(false);
                Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn09").SetActive(true);
                Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn10").SetActive(true);
                for (int j = 1; j <= _kConsumptionMax; j++)
                {
                    // The for variable j is one variable shared by all passes, so each click
                    // handler captures its own copy in num. Without it, every button would read
                    // the last value.
                    int num = j;
                    Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn" + num.ToString("00")).AddComponent<MenuButtonClickAction>().clickAction(delegate
                    {
                        ResidentCueManager.clickPlay();
                        // For num = 3 the name is read from "Ctrl_BtnSort/Ctrl_Btn03/Btn03_Text".
                        sprite_.spriteName = Util.getChild(window, "Ctrl_BtnSort/Ctrl_Btn" + num.ToString("00") + "/Btn" + num.ToString("00") + "_Text").GetComponent<UISprite>().spriteName;
                        WindowManager.close(sortwindowkey);
                    });
                }
            }

            /// <summary>
            /// Hides every child of info and then shows Ctrl_ValueLabel again, leaving only the
            /// number label visible.
            /// </summary>
            private static void ResetIconInfo(GameObject binfo, GameObject info)
            {
                foreach (Transform value in info.transform)
                {
                    value.gameObject.SetActive(false);
                }
                Util.getChild(info, "Ctrl_ValueLabel").SetActive(true);
            }

            private void PlayIn()
            {
                // uiIn is run as a coroutine on root, so it can span frames.
                root.StartCoroutine(uiIn());
            }

            private void PlayOut(MenuGameObject menu_)
            {
                root.PlayAnimation(menu_, "Out", "Out", "Off", "MoveOut");
            }

            /// <summary>
            /// Holds the card data and the filter and sort state for the list. A sprite name is the
            /// sort key, and two dictionaries map it to a label string and to the numeric key that
            /// SortManager takes.
            /// </summary>
            private class ConfirmData
            {
                public static readonly string _kAll = "MenuCmn_Sort_All";
                public static readonly string _kLvMax = "MenuCmn_Sort_LvMax";
                public static readonly string _kMaxGood = "MenuCmn_Sort_MaxGoodFeeling";
                public static readonly string _kWild = "MenuCmn_Sort_Wild";
                public static readonly string _kPop = "MenuCmn_Sort_Pop";
                public static readonly string _kCool = "MenuCmn_Sort_Cool";
                public static readonly string _kGroup = "MenuCmn_Sort_Group";
                public static readonly string _kCrown = "MenuCmn_Sort_UseNum";
                /// <summary>
                /// Maps sort sprite names to the label string shown in the sort panel. SetIconData
                /// also switches on its value to pick how icons are marked.
                /// </summary>
                private readonly Dictionary<string, enStr> _kSortLabelDic;

                /// <summary>
                /// Maps sort sprite names to the numeric sort key passed to SortManager.
                /// </summary>
                private readonly Dictionary<string, byte> _kSortDic;

                /// <summary>
                /// Full source list. Extraction copies it before filtering, so it is never changed
                /// by filtering.
                /// </summary>
                public List<CardListData> mastar { get; set; }

                public List<CardListData> view { get; set; }

                public bool[] type { get; set; }

                public bool[] group { get; set; }

                public bool[] viewinfo { get; set; }

                /// <summary>
                /// Passed straight to SortManager. It is set to 1 in the constructor.
                /// </summary>
                public byte sortOrder { get; set; }

                /// <summary>
                /// The getter is private, so only Extraction reads it, keeping only cards whose
                /// rarity equals this value.
                /// </summary>
                public ConstManager.rare tab { private get; set; }

                public string sortsprite { get; set; }

                public ConfirmData()
                {
                    Dictionary<string, enStr> dictionary = new Dictionary<string, enStr>();
                    dictionary.Add(_kAll, enStr.MenuCommon_Common_Sort_All);
                    dictionary.Add(_kLvMax, enStr.MenuCommon_Common_Sort_LvMAX);
                    dictionary.Add(_kMaxGood, enStr.MenuCommon_Common_Sort_FavorabilityRatingMAX);
                    dictionary.Add(_kWild, enStr.MenuCommon_Common_Sort_Wild);
                    dictionary.Add(_kPop, enStr.MenuCommon_Common_Sort_Pop);
                    dictionary.Add(_kCool, enStr.MenuCommon_Common_Sort_Cool);
                    dictionary.Add(_kGroup, enStr.MenuCommon_Common_Sort_Group);
                    dictionary.Add(_kCrown, enStr.System_Crown);
                    _kSortLabelDic = dictionary;
                    Dictionary<string, byte> dictionary2 = new Dictionary<string, byte>();
                    dictionary2.Add(_kAll, 1);
                    dictionary2.Add(_kLvMax, 2);
                    dictionary2.Add(_kMaxGood, 3);
                    dictionary2.Add(_kWild, 4);
                    dictionary2.Add(_kPop, 5);
                    dictionary2.Add(_kCool, 6);
                    dictionary2.Add(_kGroup, 9);
                    // The crown key uses _kConsumptionMax, the same constant that sets how many
                    // sort buttons SortWindowOpen wires.
                    dictionary2.Add(_kCrown, (byte)_kConsumptionMax);
                    _kSortDic = dictionary2;
                    mastar = new List<CardListData>

					 {
						 
					 };
                    view = new List<CardListData>

					 {
						 
					 };
                    // These sizes must match the number of type, group and reward buttons, because
                    // SortWindowSetting builds one toggle per element.
                    type = new bool[3];
                    group = new bool[9];
                    viewinfo = new bool[6];
                    tab = ConstManager.rare.kLR;
                    sortOrder = 1;
                    sortsprite = _kAll;
                    // With every flag on, Extraction removes nothing at first apart from the
                    // rarity filter.
                    AllExtractionSet(true);
                }

                public void AllExtractionSet(bool isAllState_)
                {
                    for (int i = 0; i < type.Length; i++)
                    {
                        type[i] = isAllState_;
                    }
                    for (int j = 0; j < group.Length; j++)
                    {
                        group[j] = isAllState_;
                    }
                    for (int k = 0; k < viewinfo.Length; k++)
                    {
                        viewinfo[k] = isAllState_;
                    }
                }

                /// <summary>
                /// Copies the list, then removes cards for each flag that is off, in turn. A type
                /// flag j removes card_type j + 1, and a group flag j removes group_id j + 1. Each
                /// reward flag removes cards that match its own album or ownership check. Last,
                /// only cards of the tab rarity are kept. For example, type {true, false, true}
                /// removes every card_type 2 card.
                /// </summary>
                private List<CardListData> Extraction(List<CardListData> mastar)
                {
                    List<CardListData> list = new List<CardListData>();
                    list.AddRange(mastar);
                    int j;
                    for (j = 0; j < type.Length; j++)
                    {
                        if (!type[j])
                        {
							var typeIndex = j;
                            list.RemoveAll((CardListData data_) => data_.card_type == typeIndex + 1);
                        }
                    }
                    for (j = 0; j < group.Length; j++)
                    {
                        if (!group[j])
                        {
							var groupIndex = j;
                            list.RemoveAll(delegate (CardListData data_)
                            {
                                ushort? group_id = DataManager.cardIdToCharaInfo(data_.card_id).group_id;
                                // Cards with no group id never match, so group filters never
                                // remove them.
                                return group_id.GetValueOrDefault() == groupIndex + 1 && group_id != null;
                            });
                        }
                    }
                    for (j = 0; j < viewinfo.Length; j++)
                    {
                        if (!viewinfo[j])
                        {
							var infoIndex = j;
                            switch (infoIndex)
                            {
                                // Off removes cards that have any entry in u_card_album.
                                case 0:
                                    list.RemoveAll((CardListData data_) => DataManager.userData.u_card_album.Values.Any((CardAlbumListData alb) => alb.card_id == data_.card_id));
                                    break;
                                // Off removes cards present in u_card.
                                case 1:
                                    list.RemoveAll((CardListData data_) => DataManager.userData.u_card.Values.Any((HaveCardListData uc) => uc.card_id == data_.card_id));
                                    break;
                                // Off removes cards whose card_id + 1 album entry has awake_flag
                                // 1.
                                case 2:
                                    list.RemoveAll((CardListData data_) => DataManager.userData.u_card_album.Values.Where((CardAlbumListData alb) => alb.card_id == data_.card_id + 1).Any((CardAlbumListData alb) => alb.awake_flag == 1));
                                    break;
                                // Same as above, but for max_awake_flag.
                                case 3:
                                    list.RemoveAll((CardListData data_) => DataManager.userData.u_card_album.Values.Where((CardAlbumListData alb) => alb.card_id == data_.card_id + 1).Any((CardAlbumListData alb) => alb.max_awake_flag == 1));
                                    break;
                                // Off removes cards whose own album entry has the level max flag
                                // set.
                                case 4:
                                    list.RemoveAll((CardListData data_) => DataManager.userData.u_card_album.Values.Where((CardAlbumListData alb) => alb.card_id == data_.card_id).Any((CardAlbumListData alb) => alb.card_level_max_flag == 1));
                                    break;
                                // Off removes cards whose own album entry has the intimacy max
                                // flag set.
                                case 5:
                                    list.RemoveAll((CardListData data_) => DataManager.userData.u_card_album.Values.Where((CardAlbumListData alb) => alb.card_id == data_.card_id).Any((CardAlbumListData alb) => alb.intimacy_max_flag == 1));
                                    break;
                            }
                        }
                    }
                    return (from data_ in list
                            where data_.rarity == (byte)tab
                            select data_).ToList();
                }

                public void viewUpdate()
                {
                    // sortsprite must be a key in _kSortDic, or the lookup throws.
                    view = SortManager.instance.Sort(Extraction(mastar), _kSortDic[sortsprite], sortOrder, 0);
                }

                public int GetSortStringId()
                {
                    return (int)_kSortLabelDic[sortsprite];
                }

                /// <summary>
                /// Sets colour index 1 on the icon base and the three marker icons when the card
                /// does not meet the current sort's criterion, and 0 when it does. For group and
                /// crown sorts it shows extra info in its place. _kAll matches no case, so the
                /// colours set by callback stay at 0.
                /// </summary>
                public void SetIconData(GameObject iconObj_, CardListData data_, CardAlbumListData albmData_)
                {
                    GameObject icon = Util.getChild(iconObj_, "CardIcon_Info");
                    Action<bool> action = delegate (bool on_)
                    {
                        int applyColorIndex = (!on_) ? 0 : 1;
                        Util.getChildComp<WidgetColorContainerMaster>(iconObj_, "CardIcon_Base").ApplyColorIndex = applyColorIndex;
                        Util.getChildComp<WidgetColorContainerMaster>(icon, "Ctrl_LoveMax/Icon").ApplyColorIndex = applyColorIndex;
                        Util.getChildComp<WidgetColorContainerMaster>(icon, "Ctrl_ChangeMax/Icon").ApplyColorIndex = applyColorIndex;
                        Util.getChildComp<WidgetColorContainerMaster>(icon, "Ctrl_SdChrLE/Base").ApplyColorIndex = applyColorIndex;
                    };
                    bool on_2 = false;
                    // A card with no album entry counts as not meeting the level or intimacy max
                    // criteria.
                    on_2 = albmData_ == null;
                    switch (_kSortLabelDic[sortsprite])
                    {
                        case enStr.MenuCommon_Common_Sort_LvMAX:
                            if (!on_2)
                            {
                                on_2 = albmData_.card_level_max_flag == 0;
                            }
                            action(on_2);
                            break;
                        case enStr.MenuCommon_Common_Sort_FavorabilityRatingMAX:
                            if (!on_2)
                            {
                                on_2 = albmData_.intimacy_max_flag == 0;
                            }
                            action(on_2);
                            break;
                        case enStr.MenuCommon_Common_Sort_Wild:
                            // Cards of type 1 keep colour 0 and all others get 1. Pop and Cool do
                            // the same with types 2 and 3.
                            action(data_.card_type != 1);
                            break;
                        case enStr.MenuCommon_Common_Sort_Pop:
                            action(data_.card_type != 2);
                            break;
                        case enStr.MenuCommon_Common_Sort_Cool:
                            action(data_.card_type != 3);
                            break;
                        case enStr.MenuCommon_Common_Sort_Group:
                            {
                                // The number label is replaced by the unit logo. For group 4 the
                                // texture name is "UnitLogo01_004", loaded from the bundle of the
                                // same name.
                                Util.getChild(icon, "Ctrl_ValueLabel").SetActive(false);
                                ushort? group_id = DataManager.cardIdToCharaInfo(data_.card_id).group_id;
                                if (group_id.HasValue)
                                {
                                    Util.getChild(icon, "Ctrl_UnitLogo").SetActive(true);
                                    string text = "UnitLogo01_" + group_id.Value.ToString("000");
                                    Util.getChildComp<UITexture>(icon, "Ctrl_UnitLogo/UnitLogo_Img").mainTexture = ResourceManager.load2(text).LoadAsset(text, typeof(Texture)) as Texture;
                                }
                                else
                                {
                                    // The logo is hidden when there is no group, because a reused
                                    // row may still show the previous card's logo.
                                    Util.getChild(icon, "Ctrl_UnitLogo").SetActive(false);
                                }
                                break;
                            }
                        case enStr.System_Crown:
                            // Shows the crown_consume count followed by a counter suffix.
                            Util.getChild(icon, "Ctrl_Crown").SetActive(true);
                            Util.getChildComp<UILabel>(icon, "Ctrl_Crown/Label_Crown").text = data_.crown_consume + "個";
                            break;
                    }
                }
            }
        }
    }
}
