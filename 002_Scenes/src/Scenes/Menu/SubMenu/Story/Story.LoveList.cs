/*
 * Builds each row of the love-story chapter list and attaches the row's tap handler, for either
 * one selected character (when _moblist is empty) or a mixed list where every row names its own
 * character. Each chapter row gets one or two card icons, a title from the first card's name, a
 * New mark and a crown, all taken from _loveStoryCardGroup and _userLoveStoryEpisode. Tapping an
 * open single-character row copies the row onto _moveLovePanel through SetLovePanel, plays the
 * list's Out animation, moves the panel and then builds the episode list. In the mixed list,
 * tapping a chapter with no user record opens a window instead. checkLoveChapterNewFlag recomputes
 * the selected chapter's flags by the single-character rows' rule.
 */
using System;
using System.Collections.Generic;
using Common.Data.Server;
using Common.RapData;
using static LSE;
using Scenes.Common;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Story
{
	public partial class Story : SubMenuBase
	{
		/// <summary>
		/// Called once per visible row; obj_ is the row's content, and its parent holds the click
		/// delegate that gets rewired on every call, so a reused row never keeps an older handler.
		/// </summary>
		private void CallCreateLove2(GameObject obj_, int index_)
		{
			// An empty _moblist means the list shows the chapters of _selectChara only; otherwise
			// each index pairs a chapter in _lovechapter with a character in _moblist.
			if (this._moblist.Count == 0)
			{
				// Index 0 is a fixed first row that starts story 1 of chapter 0 directly instead
				// of showing a chapter.
				if (index_ == 0)
				{
					// The delegate component is added on first use, so rows without one still get
					// a handler.
					MenuButtonClickEventDelegate menuButtonClickEventDelegate = obj_.transform.parent.gameObject.GetComponent<MenuButtonClickEventDelegate>();
					if (menuButtonClickEventDelegate == null)
					{
						menuButtonClickEventDelegate = obj_.transform.parent.gameObject.AddComponent<MenuButtonClickEventDelegate>();
					}
					menuButtonClickEventDelegate.onClick.Clear();
					// Tapping this row blocks touch, writes the story selection into StoryRapData,
					// turns the menu buttons off, sets _comFlag and records the scroll position.
					EventDelegate.Add(menuButtonClickEventDelegate.onClick, delegate()
					{
						NoTouchManager.noTouchEnable(true);
						StoryRapData._selectDistinctionData = 2;
						StoryRapData._selectClassificationData = this._selectChara;
						StoryRapData._selectChapterData = 0;
						StoryRapData._selectStoryData = 1;
						ResidentCueManager.commonSePlay(7);
						this.menuCommon.buttonActive(false);
						this._comFlag = true;
						this._scrollVector = this._love2ScrollView.position;
					});
				}
				else
				{
					// Rows from 1 up read _lovechapter backwards: with 4 chapters, index 1 gives
					// _lovechapter[3] and index 4 gives _lovechapter[0].
					string key = this._lovechapter[this._lovechapter.Count - index_];
					// A missing second id counts as different from the first, so the pair layout
					// is used and the second slot stays empty.
					if (this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_2 != this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1)
					{
						// Pair layout: the two linked slots and CardIcon are shown, and the single
						// slot is hidden further down.
						Util.getChild(obj_, "Link_CardIcon1").SetActive(true);
						Util.getChild(obj_, "Link_CardIcon2").SetActive(true);
						Util.getChild(obj_, "CardIcon").SetActive(true);
						// The first card's icon goes into Link_CardIcon1 as a new instance of the
						// CardIcon_Base prefab, with texture and frame chosen from card_id_1.
						GameObject gameObject = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon1"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
						gameObject.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1), typeof(Texture)) as Texture);
						gameObject.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1);
						// The second icon is only created when card_id_2 is set and
						// DataManager.isHadCard is true for it; otherwise Link_CardIcon2 is shown
						// without an icon.
						if (this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_2.HasValue && DataManager.isHadCard(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_2.Value))
						{
							GameObject gameObject2 = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon2"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
							gameObject2.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_2.Value)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_2.Value), typeof(Texture)) as Texture);
							gameObject2.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1);
						}
						Util.getChild(obj_, "Link_CardIcon3").SetActive(false);
					}
					else
					{
						// Single layout, used when both ids are equal: one icon in Link_CardIcon3,
						// and the pair slots are hidden.
						Util.getChild(obj_, "Link_CardIcon3").SetActive(true);
						GameObject gameObject3 = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon3"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
						gameObject3.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1), typeof(Texture)) as Texture);
						gameObject3.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1);
						Util.getChild(obj_, "Link_CardIcon1").SetActive(false);
						Util.getChild(obj_, "Link_CardIcon2").SetActive(false);
						Util.getChild(obj_, "CardIcon").SetActive(false);
					}
					// The title comes from the name of card_id_1 in both layouts.
					Util.getChildComp<UILabel>(obj_, "LabelS_Title").text = StringIchuManager.getString(DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][key].card_id_1).card_name_id);
					// Flags and the New animation are reset first because _newFlag is shared by
					// all rows and the row object may be reused.
					this._newFlag = false;
					bool crown = false;
					Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_Off");
					int num2 = 0;
					// Each episode record of the chapter is checked: an uncleared one turns New
					// on, and a cleared one is counted.
					if (this._userLoveStoryEpisode.ContainsKey(this._selectChara.ToString()) && this._userLoveStoryEpisode[this._selectChara.ToString()].ContainsKey(key))
					{
						foreach (string current in this._userLoveStoryEpisode[this._selectChara.ToString()][key].Keys)
						{
							if (this._userLoveStoryEpisode[this._selectChara.ToString()][key][current].clear_flag == 0)
							{
								Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_On");
								this._newFlag = true;
							}
							else
							{
								num2++;
							}
						}
					}
					// Exactly three cleared episodes give the crown and clear _newFlag; with two
					// cleared and one uncleared, the row shows New and no crown.
					if (num2 == 3)
					{
						crown = true;
						this._newFlag = false;
					}
					Util.getChild(obj_, "IconComp").SetActive(crown);
					MenuButtonClickEventDelegate menuButtonClickEventDelegate2 = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_.transform.parent.gameObject);
					menuButtonClickEventDelegate2.onClick.Clear();
					// int.Parse throws a FormatException if the chapter key is not numeric text.
					int x = int.Parse(key);
					// These locals are captured by the handler so that a tap uses this row's
					// values rather than the shared _newFlag, which later rows overwrite.
					bool flag = this._newFlag;
					string name = Util.getChildComp<UILabel>(obj_, "LabelS_Title").text;
					// The handler selects the chapter, copies its flags into _newFlag and
					// _compFlag, and puts the moving panel over the tapped row.
					EventDelegate.Add(menuButtonClickEventDelegate2.onClick, delegate()
					{
						NoTouchManager.noTouchEnable(true);
						StoryRapData._selectDistinctionData = 2;
						StoryRapData._selectClassificationData = this._selectChara;
						StoryRapData._selectChapterData = x;
						this._selectGroupeID = x;
						this._newFlag = flag;
						this._compFlag = crown;
						// The panel's y is the row's local y plus the scroll view's y, so it
						// starts exactly over the tapped row before it moves.
						this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").localPosition = new Vector3(0f, menuButtonClickEventDelegate2.transform.localPosition.y + Story_Love2.gameObj.transform.FindChild("GameObject/ScrollView").localPosition.y, 0f);
						this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel/LabelS_Title").GetComponent<UILabel>().text = name;
						this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel/IconComp").gameObject.SetActive(crown);
						ResidentCueManager.clickPlay();
						this._moveLovePanel.SetActive(true);
						// The row's Obj_02 is copied onto the panel and then hidden, so only the
						// panel copy is seen while it moves.
						this.SetLovePanel(menuButtonClickEventDelegate2.transform.FindChild("Obj_02").gameObject, flag);
						menuButtonClickEventDelegate2.transform.FindChild("Obj_02").gameObject.SetActive(false);
						// The order is fixed: after the Out animation the scroll view is
						// destroyed, the panel moves, and only when the move finishes is the
						// episode list built and the state switched to kLOVE_EPISODE.
						this.play(Story_Love2, "Out", delegate
						{
							this._love2ScrollView.destruct(true);
							base.StartCoroutine(this.MovePanel(this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").gameObject, delegate
							{
								this.makeLoveStory();
								this._state = Story.StoryState.kLOVE_EPISODE;
								base.StartCoroutine(this.StorySelectManager());
							}));
						});
						// This runs right away, before the animation callback, so the position is
						// read while the scroll view still exists.
						this._scrollVector = this._love2ScrollView.position;
					});
				}
			}
			else
			{
				// Here index_ is used unchanged on both lists, starting at 0, and chara stays a
				// string key that is parsed only when the row is tapped.
				string key2 = this._lovechapter[index_];
				string chara = this._moblist[index_];
				if (this._loveStoryCardGroup[chara][key2].card_id_2 != this._loveStoryCardGroup[chara][key2].card_id_1)
				{
					Util.getChild(obj_, "Link_CardIcon1").SetActive(true);
					Util.getChild(obj_, "Link_CardIcon2").SetActive(true);
					Util.getChild(obj_, "CardIcon").SetActive(true);
					GameObject gameObject4 = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon1"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
					gameObject4.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[chara][key2].card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[chara][key2].card_id_1), typeof(Texture)) as Texture);
					gameObject4.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[chara][key2].card_id_1);
					if (this._loveStoryCardGroup[chara][key2].card_id_2.HasValue && DataManager.isHadCard(this._loveStoryCardGroup[chara][key2].card_id_2.Value))
					{
						GameObject gameObject5 = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon2"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
						gameObject5.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[chara][key2].card_id_2.Value)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[chara][key2].card_id_2.Value), typeof(Texture)) as Texture);
						gameObject5.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[chara][key2].card_id_1);
					}
					Util.getChild(obj_, "Link_CardIcon3").SetActive(false);
				}
				else
				{
					Util.getChild(obj_, "Link_CardIcon3").SetActive(true);
					GameObject gameObject6 = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon3"), ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
					gameObject6.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[chara][key2].card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[chara][key2].card_id_1), typeof(Texture)) as Texture);
					gameObject6.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[chara][key2].card_id_1);
					Util.getChild(obj_, "Link_CardIcon1").SetActive(false);
					Util.getChild(obj_, "Link_CardIcon2").SetActive(false);
					Util.getChild(obj_, "CardIcon").SetActive(false);
				}
				Util.getChildComp<UILabel>(obj_, "LabelS_Title").text = StringIchuManager.getString(DataManager.cardInfoM(this._loveStoryCardGroup[chara][key2].card_id_1).card_name_id);
				this._newFlag = false;
				bool crown2 = false;
				Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_Off");
				int cnt = 0;
				// A chapter counts as open when the user has any episode record for it; otherwise
				// the tap shows the locked window.
				bool openflag = true;
				if (this._userLoveStoryEpisode.ContainsKey(chara) && this._userLoveStoryEpisode[chara].ContainsKey(key2))
				{
					// In this list only episode "1" decides the marks: uncleared gives New,
					// cleared gives the crown, unlike the three-episode count used for
					// single-character rows.
					if (this._userLoveStoryEpisode[chara][key2]["1"].clear_flag == 0)
					{
						this._newFlag = true;
						Util.getChildComp<Animator>(obj_, "Ctrl_New").Play("NewIcon_On");
						crown2 = false;
					}
					else
					{
						crown2 = true;
						this._newFlag = false;
					}
				}
				else
				{
					crown2 = false;
					openflag = false;
					this._newFlag = false;
				}
				Util.getChild(obj_, "IconComp").SetActive(crown2);
				MenuButtonClickEventDelegate menuButtonClickEventDelegate3 = Util.getComponentToObject<MenuButtonClickEventDelegate>(obj_.transform.parent.gameObject);
				menuButtonClickEventDelegate3.onClick.Clear();
				// The same capture of per-row values as above; chara, openflag and crown2 are
				// captured too.
				int x2 = int.Parse(key2);
				bool flag2 = this._newFlag;
				string name2 = Util.getChildComp<UILabel>(obj_, "LabelS_Title").text;
				EventDelegate.Add(menuButtonClickEventDelegate3.onClick, delegate()
				{
					NoTouchManager.noTouchEnable(true);
					// An open chapter selects episode 1 and turns the menu off with _comFlag set;
					// this handler plays no Out animation and builds no episode list itself.
					if (openflag)
					{
						ResidentCueManager.commonSePlay(7);
						StoryRapData._selectDistinctionData = 2;
						StoryRapData._selectClassificationData = int.Parse(chara);
						StoryRapData._selectChapterData = x2;
						this._selectGroupeID = x2;
						this._newFlag = flag2;
						this._compFlag = crown2;
						// Same placement rule as for single-character rows: the row's y plus the
						// scroll view's y.
						this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").localPosition = new Vector3(0f, menuButtonClickEventDelegate3.transform.localPosition.y + Story_Love2.gameObj.transform.FindChild("GameObject/ScrollView").localPosition.y, 0f);
						this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel/LabelS_Title").GetComponent<UILabel>().text = name2;
						this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel/IconComp").gameObject.SetActive(crown2);
						this._moveLovePanel.SetActive(true);
						this.SetLovePanel(menuButtonClickEventDelegate3.transform.FindChild("Obj_02").gameObject, flag2);
						menuButtonClickEventDelegate3.transform.FindChild("Obj_02").gameObject.SetActive(false);
						AdvRapData.setEpisodNum(1);
						StoryRapData._selectStoryData = 1;
						this.menuCommon.buttonActive(false);
						this._comFlag = true;
					}
					else
					{
						// A locked chapter still becomes the selection, and _selectChara changes
						// to the row's character, because the window below reads its data through
						// these two fields.
						this._selectGroupeID = x2;
						this._selectChara = int.Parse(chara);
						UnityEngine.Object original = ResourceManager.load("Data/UI/Story/Story_LinkWinM") as GameObject;
						ResidentCueManager.commonSePlay(3);
						string eventType = "NotHaveLove";
						string param = StringIchuManager.getString(enStr.Story_Story_LoveStory_WindowTitle);
						GameObject setContents = original as GameObject;
						Dictionary<int, Action> dictionary = new Dictionary<int, Action>();
						// The action under key 4 closes the window under the same name it was
						// opened with.
						dictionary.Add(4, delegate
						{
							WindowManager.close("NotHaveLove");
						});
						// Touch was blocked at the start of the handler, so the window's close
						// callback enables it again.
						WindowManager.boxOpenId12(eventType, param, setContents, default(WindowManager.scrollType), dictionary, delegate
						{
							NoTouchManager.noTouchEnable(false);
						}, null);
						// The message gets the card name for {0}, 1 for {1} and the open_intimacy
						// value of episode "1" for {2}.
						WindowManager.bodyObject("NotHaveLove").transform.FindChild("Label_Open").GetComponent<UILabel>().text = StringIchuManager.getString(enStr.Story_Story_FavorabilityRatingOpen_Window).Replace("{0}", StringIchuManager.getString(DataManager.cardInfoM(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1).card_name_id)).Replace("{1}", 1.ToString()).Replace("{2}", this._loveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()][1.ToString()].open_intimacy.ToString());
						GameObject gameObject7 = NGUITools.AddChild(WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01/Link_CardIcon").gameObject, ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
						// The same pair or single choice as for the rows; the return ends the
						// handler so that the single-layout setup below is skipped.
						if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1 != this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2)
						{
							if (cnt == 1)
							{
								WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(true);
								gameObject7.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture);
								gameObject7.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
							}
							else
							{
								WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
							}
							WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(true);
							// As in the rows, the second icon is only added when card_id_2 is set
							// and the card is owned.
							if (this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2.HasValue && DataManager.isHadCard(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2.Value))
							{
								gameObject7 = NGUITools.AddChild(WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02/Link_CardIcon").gameObject, ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
								gameObject7.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2.Value)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_2.Value), typeof(Texture)) as Texture);
								gameObject7.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
							}
							WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(false);
							return;
						}
						// Single layout: only Panel03 is shown, with an icon for card_id_1.
						WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel01").gameObject.SetActive(false);
						WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel02").gameObject.SetActive(false);
						WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03").gameObject.SetActive(true);
						gameObject7 = NGUITools.AddChild(WindowManager.bodyObject("NotHaveLove").transform.FindChild("Ctrl_Icon/Panel03/Link_CardIcon").gameObject, ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
						gameObject7.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1)).LoadAsset(DataManager.cardIdToIconFileName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1), typeof(Texture)) as Texture);
						gameObject7.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = DataManager.cardIdToIconFrameName(this._loveStoryCardGroup[this._selectChara.ToString()][this._selectGroupeID.ToString()].card_id_1);
					}
				});
			}
		}

		/// <summary>
		/// Puts the tapped chapter row's new mark and card icons on the moving love panel, whose
		/// title and crown the caller has already set.
		/// </summary>
		private void SetLovePanel(GameObject obje_, bool newFlag_)
		{
			// obj is the moving panel, and obje_ is the tapped row's Obj_02, which the caller
			// hides after this returns.
			GameObject obj = this._moveLovePanel.transform.FindChild("Ctrl_Panel_Pos/Ctrl_Panel").gameObject;
			// As on the main panel, the New icon is only switched on here.
			if (newFlag_)
			{
				obj.transform.FindChild("Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
			}
			// CardIcon's visibility follows the row, so the panel matches the row's pair or single
			// layout.
			Util.getChild(obj, "CardIcon").SetActive(Util.getChild(obje_, "CardIcon").activeSelf);
			// Icons left from an earlier tap are removed before the row's icons are copied in.
			foreach (string link in new string[] { "Link_CardIcon1", "Link_CardIcon2", "Link_CardIcon3" })
			{
				GameObject panelLink = Util.getChild(obj, link);
				GameObject rowLink = Util.getChild(obje_, link);
				// Each slot's active state is copied from the row, so hidden slots stay hidden on
				// the panel.
				panelLink.SetActive(rowLink.activeSelf);
				foreach (Transform child in panelLink.transform)
				{
					// Unity runs Destroy at the end of the frame, so destroying the children does
					// not disturb this loop.
					UnityEngine.Object.Destroy(child.gameObject);
				}
				foreach (Transform child in rowLink.transform)
				{
					// NGUITools.AddChild makes a new copy of each row icon under the panel slot,
					// and the row's own icons are left in place.
					NGUITools.AddChild(panelLink, child.gameObject);
				}
			}
		}

		/// <summary>
		/// Works out _newFlag and _compFlag of the selected chapter again, by the rule the chapter
		/// rows use: an uncleared episode makes it new, three cleared episodes give the crown.
		/// </summary>
		private void checkLoveChapterNewFlag()
		{
			// Both flags start false, so a chapter with no user record ends up neither new nor
			// complete.
			this._newFlag = false;
			this._compFlag = false;
			int clearCount = 0;
			if (this._userLoveStoryEpisode.ContainsKey(this._selectChara.ToString()) && this._userLoveStoryEpisode[this._selectChara.ToString()].ContainsKey(this._selectGroupeID.ToString()))
			{
				// Any uncleared episode makes the chapter new.
				foreach (var episode in this._userLoveStoryEpisode[this._selectChara.ToString()][this._selectGroupeID.ToString()].Values)
				{
					if (episode.clear_flag == 0)
					{
						this._newFlag = true;
					}
					else
					{
						clearCount++;
					}
				}
			}
			// Exactly three cleared episodes make it complete and clear New; two cleared and one
			// uncleared leave _newFlag true and _compFlag false.
			if (clearCount == 3)
			{
				this._compFlag = true;
				this._newFlag = false;
			}
		}
	}
}
