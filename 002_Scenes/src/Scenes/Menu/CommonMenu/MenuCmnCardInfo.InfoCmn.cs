/*
 * Builds and drives the card-info menu's shared pieces: a tab container that shows one tab's
 * objects and parks the rest at `MenuCmnCardInfo.disPos`, a button wrapper that hooks click
 * actions to named child objects, and helpers that fill a skill window and a character profile
 * from numbered string IDs. `MenuObj` holds seven `MenuCmnBtn` instances, and their `noTouch`
 * flags form one shared click lock. A click sets its own button's flag, `UpdateBtnTab` spreads it
 * to all seven, and `NoTouchReset` clears them three frames later. `ConfirmScout` inherits these
 * helpers and, in `Init`, loads the texture for each card ID taken from its `main` owner.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data.Client;
using Scenes.Common;
using UnityEngine;
using PrideRia;

namespace Scenes.Menu.CommonMenu
{
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        private partial class InfoCmn
        {
            /// <summary>
            /// Per-menu state: the tab objects, the seven standard buttons and the lock that keeps
            /// a second button from firing while the first click is still being handled.
            /// </summary>
            protected class MenuObj
            {
                public GameObject						gObject;
				/// <summary>
				/// Set by `UpdateBtnTab` once every button is locked, so the spread of the lock
				/// runs only once; cleared by `MenuObj.NoTouchReset`.
				/// </summary>
				public bool								nowNoTouch = false;
                /// <summary>
                /// Tab number to that tab's objects. `SetTabBtn` reads index 0 for its
                /// `Btn_Switching` child and index 1 for its `Panel` child, so each list needs at
                /// least two entries.
                /// </summary>
                public Dictionary<ushort, List<GameObject>>			dicTabList						= new Dictionary<ushort, List<GameObject>>();
				/// <summary>
				/// Keyed first by tab number and then by a string name. Nothing shown in this class
				/// reads or fills it.
				/// </summary>
				public Dictionary<ushort, Dictionary<string, MenuCmnBtn>> dicBtnLib		    		= new Dictionary<ushort, Dictionary<string, MenuCmnBtn>>();

				/// <summary>
				/// The seven buttons below are the set whose `noTouch` flags `UpdateBtnTab` and
				/// `NoTouchReset` treat as one lock. A button outside this set is not covered by
				/// that lock.
				/// </summary>
				public MenuCmnBtn btn1							= new MenuCmnBtn();
				public MenuCmnBtn btn2							= new MenuCmnBtn();
				public MenuCmnBtn btn3							= new MenuCmnBtn();
				public MenuCmnBtn groupSkillBtn					= new MenuCmnBtn();
				public MenuCmnBtn skillBtn						= new MenuCmnBtn();
				public MenuCmnBtn cardPos						= new MenuCmnBtn();
				public MenuCmnBtn share							= new MenuCmnBtn();

				/// <summary>
				/// Starts at tab 1; `SetNowViewTab` re-applies whatever value this holds.
				/// </summary>
				public ushort nowTab 							= 1;

                /// <summary>
                /// Hides every tab and then shows tab `n_`, so exactly one tab's objects sit at the
                /// origin. `n_` must be a key of `dicTabList`, or the second loop throws
                /// `KeyNotFoundException` after all tabs are already hidden.
                /// </summary>
                public void SetViewTab(ushort n_)
                {
                    nowTab = n_;
                    // Moves every sibling under each tab object's parent, not just the listed
                    // objects, so anything else parented there is also moved to `disPos`.
                    foreach (List<GameObject> objectTab in dicTabList.Values)
                    {
                        for (int k = 0; k < objectTab.Count; k++)
                        {
                            foreach (Transform child in objectTab.ElementAt(k).transform.parent.gameObject.transform)
                            {
                                child.localPosition = MenuCmnCardInfo.disPos;
                            }
                        }
                    }

                    // Showing runs after hiding, because the hide pass may move these same objects
                    // when they share a parent with other tabs.
                    foreach (GameObject tab in dicTabList[n_])
                    {
                        tab.transform.localPosition = Vector3.zero;
                    }
                    // Plays menu sound 1 on every tab change, including the re-apply done by
                    // `SetNowViewTab`.
                    ResidentCueManager.menuSePlay(1);
                }

                /// <summary>
                /// Wires two click targets per tab that flip between tabs 1 and 2: a tab keyed 1
                /// opens 2, and one keyed 2 opens 1. For any other key the handlers do nothing. It
                /// calls `FindChild` without a null check, so both named children must exist.
                /// </summary>
                public void SetTabBtn()
                {
                    dicTabList.Keys.ToList().ForEach(s_ =>
                    {
                        // `s_` is the lambda's own parameter, so each handler keeps the key it was
                        // built for rather than the loop's last value.
                        var obj0 = Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>(dicTabList[s_][0].transform.FindChild("Btn_Switching").gameObject);
                        obj0.clickAction(() =>
                        {
                            switch (s_)
                            {
                            case 1:
                                SetViewTab(2);
                                break;
                            case 2:
                                SetViewTab(1);
                                break;
                            }
                        });

                        // The second object's `Panel` gets the same switch as the `Btn_Switching`
                        // child above, so tapping either one flips the tab.
                        var obj1 = Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>(dicTabList[s_][1].transform.FindChild("Panel").gameObject);
                        obj1.clickAction(() =>
                        {
                            switch (s_)
                            {
                            case 1:
                                SetViewTab(2);
                                break;
                            case 2:
                                SetViewTab(1);
                                break;
                            }
                        }); 
                    });  
                }

                /// <summary>
                /// Re-shows the stored tab, for example after its objects were rebuilt, and plays
                /// the tab sound again.
                /// </summary>
                public void SetNowViewTab()
                {
                    SetViewTab(nowTab);
                }

				/// <summary>
				/// Spreads one button's lock to all seven. If any `noTouch` is true and the menu is
				/// not yet locked, all seven are set true. For example, a click on `btn2` sets only
				/// its own flag, and the next call locks the other six and sets `nowNoTouch`.
				/// </summary>
				public void UpdateBtnTab()
				{
					// Uses the non-short-circuit `|`, so every flag is read; with plain bools the
					// result is the same as `||`.
					if(btn1.noTouch|btn2.noTouch|btn3.noTouch|groupSkillBtn.noTouch|skillBtn.noTouch|cardPos.noTouch|share.noTouch)
					{
						if(nowNoTouch == false)
						{
							btn1.noTouch = btn2.noTouch = btn3.noTouch = groupSkillBtn.noTouch = skillBtn.noTouch = cardPos.noTouch = share.noTouch = true;		
						}
					}

					// Sets `nowNoTouch` only when all seven flags are true. A set of partial flags
					// left by a caller leaves the menu unlocked until the spread above has run.
					if(btn1.noTouch&btn2.noTouch&btn3.noTouch&groupSkillBtn.noTouch&skillBtn.noTouch&cardPos.noTouch&share.noTouch)
					{
						nowNoTouch = true;
					}
				}

				/// <summary>
				/// Releases the shared lock three frames after the lock is taken. As an
				/// `IEnumerator`, it does nothing unless it is iterated, for example by Unity's
				/// `StartCoroutine`.
				/// </summary>
				public IEnumerator NoTouchReset()
				{
					yield return null;
					yield return null;
					yield return null;
					// Clears all seven flags and `nowNoTouch` together, so `UpdateBtnTab` can lock
					// again on the next click.
					btn1.noTouch = btn2.noTouch = btn3.noTouch = groupSkillBtn.noTouch = skillBtn.noTouch = cardPos.noTouch = share.noTouch = nowNoTouch = false;
					Sys.Log("NoTouchReset");
				}
            }

			/// <summary>
			/// Wraps one clickable UI element: the root object `game`, the name `sName` of its
			/// collider child, an optional label sprite, an optional override action `del`, and its
			/// own one-shot click lock `noTouch`.
			/// </summary>
			protected class MenuCmnBtn
			{
				public WidgetColorContainerMaster 			widget;
				public GameObject							game;
				public UISprite								word;
				public Action								del;
				public string								sName;
                /// <summary>
                /// Set by `Click` and `UniClick` before their action runs, so repeat taps do
                /// nothing until `NoTouchReset`, `Clear` or the owning `MenuObj` clears it.
                /// </summary>
                public bool                                 noTouch;

				public MenuCmnBtn()
				{
					game							= null;
					widget							= null;
					word							= null;
					del								= null;
                    noTouch                         = false;
					sName							= string.Empty;
				}

				/// <summary>
				/// Resets the button for reuse; `widget` is left as it was.
				/// </summary>
				public void Clear()
				{
					// `ReferenceEquals` skips Unity's overloaded null test, so an object that was
					// already destroyed but is still referenced is passed to `Destroy` again.
					if(!object.ReferenceEquals(game, null))
						GameObject.Destroy(game);
					game							= null;
					word							= null;
					del								= null;
                    noTouch                         = false;
					sName							= string.Empty;
				}

				/// <summary>
				/// True only when the root exists, `sName` is set, the named child exists, and that
				/// child has an enabled `BoxCollider`. In other words, the button can currently
				/// take a tap.
				/// </summary>
				public bool BtnStatus()
				{
					return (game!=null) && (sName!=string.Empty) && (game.transform.FindChild(sName)!=null)
							&& ((game.transform.FindChild(sName).GetComponent<BoxCollider>()!=null)
							&& game.transform.FindChild(sName).GetComponent<BoxCollider>().enabled);
				}

				/// <summary>
				/// Sets the button's state. `hide` 0 disables the collider and sets color index 1;
				/// 1 enables it with index 0; the default 2 flips between these two based on the
				/// current color index. For any other value, both the collider and the index are
				/// left as they are. The `WidgetColorContainerMaster` is read from `game` itself,
				/// not from the `widget` field.
				/// </summary>
				public IEnumerator BtnToggle(int hide = 2)
				{
					if(game != null && sName != string.Empty)
					{
						if(game.GetComponent<WidgetColorContainerMaster>() != null && game.transform.FindChild(sName) != null && game.transform.FindChild(sName).GetComponent<BoxCollider>()!=null)
						{
							// The color index, not the collider, is treated as the state, so the
							// toggle reads only `ApplyColorIndex`.
							switch(hide)
							{
							case 0:
								game.transform.FindChild(sName).GetComponent<BoxCollider>().enabled = false;
								game.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
								break;
							case 1:
								game.transform.FindChild(sName).GetComponent<BoxCollider>().enabled = true;
								game.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
								break;
							case 2:
								// Index 1 counts as disabled: for example, index 0 moves to 1 with
								// the collider off, and index 1 moves back to 0 with the collider
								// on.
								if(game.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex!=1)
								{
									game.transform.FindChild(sName).GetComponent<BoxCollider>().enabled = false;
									game.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
								}else{
									game.transform.FindChild(sName).GetComponent<BoxCollider>().enabled = true;
									game.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
								}
								break;
							}
							// Waits one frame after changing the index before `ApplyColor`
							// repaints.
							yield return 0;
							game.GetComponent<WidgetColorContainerMaster>().ApplyColor();
						}
					}
				}

				/// <summary>
				/// Assigns the sprite only when the name differs, so repeat calls with the same
				/// name leave `spriteName` untouched.
				/// </summary>
				public void SpriteNameChange(string name_)
				{
					if(word != null)
					{
						if(word.spriteName != name_)
							word.spriteName = name_;
					}else{
						Sys.Log("ERROR:NullUISprite");
					}
				}

				/// <summary>
				/// Registers a tap handler on the child named `sName`. If that child is missing,
				/// nothing is registered and no error is logged. On a tap, `del` takes precedence
				/// over `callback_`, so `callback_` runs only when `del` is null.
				/// </summary>
				public void Click(Action callback_ = null)
				{
                    if (game != null && sName != string.Empty && game.transform.FindChild(sName) != null)
                    {
                        var obj3 = Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>(game.transform.FindChild(sName).gameObject);
                        obj3.clickAction(() =>
                        {
                            // Each tap after the first is ignored until `noTouch` is cleared
                            // elsewhere, because nothing in this handler resets it.
                            if (noTouch == false)
                            {
                                NoTouchManager.noTouchEnable(false);
                                noTouch = true;
                                // Only the button named `Btn_04` plays the click sound here;
                                // `UniClick` plays it for every tap.
                                switch (sName)
                                {
                                    case "Btn_04":
                                        ResidentCueManager.clickPlay();
                                        break;
                                }

                                if (del != null)
                                {
                                    del();
                                }
                                else if (callback_ != null)
                                {
                                    callback_();
                                }
                            }
                        });
                    }
				}
                /// <summary>
                /// Like `Click`, but the handler goes on the root `game` itself. It always plays
                /// the click sound and falls back to `callback_` when `del` is null.
                /// </summary>
                public void UniClick(Action callback_, string stringPath_ = "")
                {
                    // Registers a handler only when `stringPath_` is empty; any other value makes
                    // the call do nothing.
                    if (stringPath_ == string.Empty)
                    {
                        if (game != null)
                        {
                            var obj4 = Scenes.Common.Util.getComponentToObject<MenuButtonClickAction>(game);
                            obj4.clickAction(() =>
                            {
                                if (noTouch == false)
                                {
                                    // Locks only this button, and unlike `Click` it does not call
                                    // `NoTouchManager`.
                                    noTouch = true;
                                    ResidentCueManager.clickPlay();
                                    if (del != null)
                                    {
                                        del();
                                    }
                                    else
                                    {
                                        callback_();
                                    }
                                }
                            });
                        }
                    }
                }

                /// <summary>
                /// Clears only this button's lock after three frames; the owning `MenuObj`'s
                /// `nowNoTouch` and the other buttons stay as they are.
                /// </summary>
                public IEnumerator NoTouchReset()
                {
                    yield return null;
                    yield return null;
                    yield return null;
                    noTouch = false;
                }
			}

            /// <summary>
            /// Opens the window keyed `CardSkillInfo` and fills it for card `id_` at skill level
            /// `level_`. `sett` true uses string 46 and the skill prefab; false uses string 45 and
            /// the group-skill prefab. Both the skill and the group-skill sections are filled
            /// whichever prefab was chosen, so every path looked up must exist in the loaded body.
            /// </summary>
            protected void SkillWindow(bool sett,ushort id_,byte level_)
            {
                string Title = StringManager.GetInstance().getString(46);
                GameObject body = (GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_SkillInfo");
                // Replaces both the title and the body when `sett` is false, so the two always
                // come from the same branch.
                if (!sett) 
                {
                    Title = StringManager.GetInstance().getString(45);
						body = (GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_GroupSkillInfo");
                }
                
                // Window button 1 closes the window by the same key. The body lookups below also
                // use this key, so they must run after the window is open.
                WindowManager.boxOpenId41("CardSkillInfo", Title, body, WindowManager.scrollType.kScroll01, new Dictionary<int, Action>()
                                                                                                {
                                                                                                    {1, () =>
                                                                                                        {
                                                                                                            WindowManager.close("CardSkillInfo");
                                                                                                        }
                                                                                                    },
                                                                                                }, 
                                         () =>
                                         {
                    Sys.Log("終了処理");
                }, null);
                // Skips the skill section when the card has no `skill_id`, leaving the prefab's
                // default content.
                if (DataManager.cardInfoM(id_).skill_id != null)
                {
                    // Sprite name is `CardIcon_Skill_` plus the skill's category ID; for example,
                    // category 2 gives `CardIcon_Skill_2`.
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_Skill/Skill_Type").GetComponent<UISprite>().spriteName = "CardIcon_Skill_" + SkillDataManager.getInstance().getCagetoryID((ushort)DataManager.cardInfoM(id_).skill_id);
                    // Skill-name string ID is 3000000 + chara_id × 1000 + card_variation_id; for
                    // example, chara 12, variation 3 gives 3012003.
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_Skill/NamePanel/LabelS_SkillName").GetComponent<LabelAttachString>().StringId = 3000000 + DataManager.cardInfoM(id_).chara_id * 1000 + DataManager.cardInfoM(id_).card_variation_id;
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_Skill/NamePanel/LabelS_SkillName").GetComponent<LabelAttachString>().enabled = true;

                    // The description format string uses the same key with base 4000000, for
                    // example 4012003; its `{n}` placeholders are filled below.
                    string message = StringIchuManager.getString(4000000u + DataManager.cardInfoM(id_).chara_id * 1000u + DataManager.cardInfoM(id_).card_variation_id);
                    UILabel text = WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_Skill/Panel/LabelS_Skill").GetComponent<UILabel>();


                    // Skill data is keyed by skill_id × 100 + level; for example, skill 57 at
                    // level 4 reads entry 5704.
                    var SkillInfo = SkillDataManager.getInstance().getSkillInfo((int)DataManager.cardInfoM(id_).skill_id * 100 + (int)level_);
                    Sys.Log("SKILLCategory:"+SkillInfo.category+" igni:"+SkillInfo.igni);
                    // The category picks which values fill the placeholders and in what order. For
                    // a category outside 1–6, the label keeps its previous text.
                    switch (SkillInfo.category)
                    {
                        case 1:
                            text.text = String.Format(message, SkillInfo.times, SkillInfo.effect, SkillInfo.condition, SkillInfo.probability); 
                            break;
                        case 2:
                            text.text = String.Format(message, SkillInfo.effect, SkillInfo.condition, SkillInfo.probability); 
                            break;
                        case 3:
                            text.text = String.Format(message, SkillInfo.times, SkillInfo.condition, SkillInfo.probability);
                            break;
                        // Categories 4, 5 and 6 share one form that takes only the condition and
                        // the effect.
                        case 4:
                        case 5:
                        case 6:
                            text.text = String.Format(message, SkillInfo.condition, SkillInfo.effect);
                            break;
                    }
                }

                // Skips the group section when the character has no `group_id`.
                if (DataManager.cardIdToCharaInfo(id_).group_id != null)
                {
                    ushort group_id = (ushort)DataManager.cardIdToCharaInfo(id_).group_id;
                    // Loads the logo texture named with the group ID padded to three digits; for
                    // example, group 5 gives `UnitLogo01_005`, used both as the bundle key and as
                    // the asset name.
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_GroupSkill/Img_UnitLogp01").GetComponent<UITexture>().mainTexture = ResourceManager.load2("UnitLogo01_" + group_id.ToString("000")).LoadAsset("UnitLogo01_" + group_id.ToString("000"), 
                                                                                                                                                                       typeof(UnityEngine.Texture)) as UnityEngine.Texture;
                    // Group-skill text uses base 6000000 and the name uses base 5000000, with the
                    // same chara × 1000 + variation offset as the skill strings above.
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_GroupSkill/Panel/LabelS_Skill").GetComponent<LabelAttachString>().StringId = 6000000 + DataManager.cardInfoM(id_).chara_id * 1000 + DataManager.cardInfoM(id_).card_variation_id;
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_GroupSkill/NamePanel/LabelS_SkillName").GetComponent<LabelAttachString>().StringId = 5000000 + DataManager.cardInfoM(id_).chara_id * 1000 + DataManager.cardInfoM(id_).card_variation_id;
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_GroupSkill/Panel/LabelS_Skill").GetComponent<LabelAttachString>().enabled = true;
                    WindowManager.bodyObject("CardSkillInfo").transform.FindChild("Ctrl_GroupSkill/NamePanel/LabelS_SkillName").GetComponent<LabelAttachString>().enabled = true;
                }
            }

            /// <summary>
            /// Fills a profile panel for character `charId_`. Each field's string ID is 1000000 +
            /// charId_ × 1000 + a fixed field number from 1 to 11; for example, character 12 gets
            /// name 1012001 and hobby 1012011.
            /// </summary>
            protected void SetChrProfile(GameObject profile_, ushort charId_, ushort? groupId_ = null)
            {
                // Field numbers are not in panel order: class uses 4, age 5 and birthday 6,
                // although their panels run birthday, age, class.
                profile_.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().StringId = 1000001 + charId_ * 1000;
                profile_.transform.FindChild("01_ChrName_Panel/LabelS_Phonetic").GetComponent<LabelAttachString>().StringId = 1000002 + charId_ * 1000;
                profile_.transform.FindChild("02_VoiceActor_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().StringId = 1000003 + charId_ * 1000;

                // The group name is set directly from string 10000 + group ID; for example, group
                // 5 reads string 10005.
                if(groupId_ != null)
                {
                    int id = (int)groupId_;
                    profile_.transform.FindChild("03_GroupName_Panel/LabelS_GroupName").GetComponent<UILabel>().text = StringIchuManager.getString((uint)(10000 + id));
                }else{
                    // With no group, a fixed dash mark is shown instead of a looked-up string.
                    profile_.transform.FindChild("03_GroupName_Panel/LabelS_GroupName").GetComponent<UILabel>().text = "ー";
                }
                
                profile_.transform.FindChild("04_Birthday_Panel/LabelS_BirthdayDate").GetComponent<LabelAttachString>().StringId = 1000006 + charId_ * 1000;
                profile_.transform.FindChild("05_Age_Panel/LabelS_AgeValue").GetComponent<LabelAttachString>().StringId = 1000005 + charId_ * 1000;
                profile_.transform.FindChild("06_Class_Panel/LabelS_ClassValue").GetComponent<LabelAttachString>().StringId = 1000004 + charId_ * 1000;
                profile_.transform.FindChild("07_Constellation_Panel/LabelS_ConstellationType").GetComponent<LabelAttachString>().StringId = 1000007 + charId_ * 1000;
                profile_.transform.FindChild("08_Blood_Panel/LabelS_BloodType").GetComponent<LabelAttachString>().StringId = 1000008 + charId_ * 1000;
                profile_.transform.FindChild("09_Height_Panel/LabelS_HeightValue").GetComponent<LabelAttachString>().StringId = 1000009 + charId_ * 1000;
                profile_.transform.FindChild("10_Weight_Panel/LabelS_WeightValue").GetComponent<LabelAttachString>().StringId = 1000010 + charId_ * 1000;
                profile_.transform.FindChild("11_Hobby_Panel/LabelS_HobbyContent").GetComponent<LabelAttachString>().StringId = 1000011 + charId_ * 1000;

                // Each label is enabled after its `StringId` is set. `LabelS_CV` is enabled here,
                // but its `StringId` is never set in this method.
                profile_.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("01_ChrName_Panel/LabelS_Phonetic").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("02_VoiceActor_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("02_VoiceActor_Panel/LabelS_CV").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("04_Birthday_Panel/LabelS_BirthdayDate").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("05_Age_Panel/LabelS_AgeValue").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("06_Class_Panel/LabelS_ClassValue").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("07_Constellation_Panel/LabelS_ConstellationType").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("08_Blood_Panel/LabelS_BloodType").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("09_Height_Panel/LabelS_HeightValue").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("10_Weight_Panel/LabelS_WeightValue").GetComponent<LabelAttachString>().enabled = true;
                profile_.transform.FindChild("11_Hobby_Panel/LabelS_HobbyContent").GetComponent<LabelAttachString>().enabled = true;
            }

            /// <summary>
            /// Kept separately from `MenuObj.nowTab`; the two values are not linked by any code
            /// shown here.
            /// </summary>
            private ushort nowTab {get; set; }
        }

        private partial class ConfirmScout : InfoCmn, ICardInfo
        {
            /// <summary>
            /// Owning menu. It must be set before `Init`, which reads its `cardid`, `_needCrown`
            /// and `scrollMax`.
            /// </summary>
            public MenuCmnCardInfo main { get; set; }
			/// <summary>
			/// Key under which the scout check window is opened and looked up.
			/// </summary>
			private string _scoutCheckWindowKey = "ScoutCheck";

            /// <summary>
            /// Card ID to its loaded 512 texture, filled once per ID by `Init`.
            /// </summary>
            Dictionary<ushort, UnityEngine.Texture> cardImage;
		    List<FriendCardStatus> cardStatusList;
		    List<ushort> cardidList;
            private GameObject scoutObject, tab1Object;
            public ConfirmScout()
			{

            }

            /// <summary>
            /// Prepares the scout confirm view: it runs `CmnInit`, builds the status list, copies
            /// the crown cost and loads each card's texture.
            /// </summary>
            public void Init()
            {
                CmnInit();
				this.cardImage = new Dictionary<ushort, UnityEngine.Texture>();

                // The status list holds only the first card's scout state, so `main.cardid` must
                // not be empty, and `scrollMax` below is always 1.
                this.cardStatusList = new List<FriendCardStatus> 
				{
					DataManager.cardIdToScoutState(main.cardid[0])
				};
                // Assigns the same list object as `main.cardid`, not a copy, so later changes to
                // either one show in both.
                cardidList = main.cardid;
                // Sets the owner's scroll limit to the number of status entries.
                main.scrollMax = cardStatusList.Count;
                _crownNecessary = main._needCrown;

				// Loads one texture per card ID, including IDs after the first, which have no
				// status entry.
				foreach(ushort cardid in cardidList)
				{
					string imgKey = DataManager.cardIdTo512ImgFileName(cardid);
					UnityEngine.Texture card = ResourceManager.load2(imgKey).LoadAsset(imgKey, 
											typeof(UnityEngine.Texture)) as UnityEngine.Texture;
					// `Dictionary.Add` throws on a repeated card ID, so `main.cardid` must not
					// repeat an ID.
					this.cardImage.Add(cardid, card);
				}

            }

			/// <summary>
			/// State for the scout check window and its result; none of these fields is assigned in
			/// the code shown here.
			/// </summary>
			private GameObject _maxIcon;
			private string _scoutCheckWindowTitle;
			private string _scoutCheckWindowBody;
			private ushort _crownNecessary;
			private bool _levelMax;
			private bool _loveMax;
			private bool _checkYes;

			/// <summary>
			/// The player's ownership state for the card.
			/// </summary>
			private CardHaveState _cardHave;

			/// <summary>
			/// The card's change state, stored as a `CardChangeState`.
			/// </summary>
			private CardChangeState _cardChange;
		}

    }
}
