/*
 * Wires click handlers onto the love-story character buttons and builds the love-chapter scroll
 * lists for the story submenu. The two effect methods parse each button object's name as a
 * character id. Owned characters get a handler that starts a coroutine to build their chapter
 * list; others either route to the kids state or get a greyed look and a notice window.
 * makeLoveChapter and makeLoveKidsChapter fill the shared _lovechapter and _moblist fields, from
 * _loveStoryCardGroup plus the user's card album or from _mobchapter, then size and create their
 * scroll view. Both read _selectChara and restore _scrollVector as the scroll position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu.SubMenu;
using Common.Scroll;
using Common.Data.Server;



namespace Scenes.Menu.SubMenu.Story
{
	public partial class Story : SubMenuBase
	{
		/// <summary>
		/// Each button name must parse as an int or int.Parse throws. The owned check runs first,
		/// so an id of 200 or more takes the kids route only when no u_chara entry matches it. An
		/// id matched by several u_chara entries gets one handler per match.
		/// </summary>
		private void loveCharaEffectMethod()
		{
			for (int index = 0; index < this._loveChara.Count; index++)
			{
				bool found = false;
				foreach (string key in DataManager.userData.u_chara.Keys)
				{
					if (DataManager.userData.u_chara[key].chara_id == int.Parse(this._loveChara[index].name))
					{
						found = true;
						MenuButtonClickEventDelegate button = Util.getComponentToObject<MenuButtonClickEventDelegate>(this._loveChara[index]);
						// Copied into a local declared inside the loop, so each closure captures
						// its own id.
						int charaId = DataManager.userData.u_chara[key].chara_id;
						button.onClick.Add(new EventDelegate(delegate
						{
							base.StartCoroutine(this.callMakeLoveChapter(charaId));
						}));
					}
				}
				// Example: an unowned button named "201" switches to kLOVE_CHAPTER_KIDS, while an
				// unowned "105" falls to the locked branch below.
				if (!found && int.Parse(this._loveChara[index].name) >= 200)
				{
					found = true;
					MenuButtonClickEventDelegate kidsButton = Util.getComponentToObject<MenuButtonClickEventDelegate>(this._loveChara[index]);
					kidsButton.onClick.Add(new EventDelegate(delegate
					{
						this._state = StoryState.kLOVE_CHAPTER_KIDS;
						base.StartCoroutine(this.StorySelectManager());
					}));
				}
				if (!found && int.Parse(this._loveChara[index].name) < 200)
				{
					// Locked look: colour index 1 on the sprite and the New icon forced off.
					this._loveChara[index].transform.FindChild("Obj_01(Clone)/Ctrl_Sprite").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
					this._loveChara[index].transform.FindChild("Obj_01(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");

					MenuButtonClickEventDelegate lockedButton = Util.getComponentToObject<MenuButtonClickEventDelegate>(this._loveChara[index]);
					lockedButton.onClick.Add(new EventDelegate(delegate
					{
						// Touch input is blocked and sound cue 3 plays before the notice window
						// opens.
						NoTouchManager.noTouchEnable(true);
						ResidentCueManager.commonSePlay(3);
						string title = "NotHaveLove";
						string windowTitle	= StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_WindowTitle);
						string text		= StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_NotOpen_Window);
						
						Dictionary<int, Action> buttonParams = new Dictionary<int, Action>()
						{
							{4, () => WindowManager.close(title)}
						};
						
						// Button id 4 closes the window by its title. The lambda after the button
						// map calls noTouchEnable(false), undoing the block set at the start of
						// this handler.
						WindowManager.boxOpenId12(title, windowTitle, text, 0, buttonParams, () => NoTouchManager.noTouchEnable(false), null, null);
					}));
				}
			}
		}

		/// <summary>
		/// Kids variant: owned entries also get their sprite BoxCollider disabled. The unowned test
		/// is a strict &gt; 200, so an unowned button named "200" gets no handler here.
		/// </summary>
		private void loveCharaKidsEffectMethod()
		{
			for (int index = 0; index < this._loveCharaKids.Count; index++)
			{
				bool found = false;
				foreach (string key in DataManager.userData.u_chara.Keys)
				{
					if (DataManager.userData.u_chara[key].chara_id == int.Parse(this._loveCharaKids[index].name))
					{
						found = true;
						MenuButtonClickEventDelegate button = Util.getComponentToObject<MenuButtonClickEventDelegate>(this._loveCharaKids[index]);
						int charaId = DataManager.userData.u_chara[key].chara_id;
						this._loveCharaKids[index].transform.FindChild("Obj_01(Clone)/Ctrl_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
						button.onClick.Add(new EventDelegate(delegate
						{
							base.StartCoroutine(this.callMakeLoveKidsChapter(charaId));
						}));
					}
				}
				if (!found && int.Parse(this._loveCharaKids[index].name) > 200)
				{
					this._loveCharaKids[index].transform.FindChild("Obj_01(Clone)/Ctrl_Sprite").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
					this._loveCharaKids[index].transform.FindChild("Obj_01(Clone)/Ctrl_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
					this._loveCharaKids[index].transform.FindChild("Obj_01(Clone)/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
					MenuButtonClickEventDelegate lockedButton = Util.getComponentToObject<MenuButtonClickEventDelegate>(this._loveCharaKids[index]);
					// Removes handlers already on the button before the locked notice is attached.
					lockedButton.onClick.Clear();
					lockedButton.onClick.Add(new EventDelegate(delegate
					{
						NoTouchManager.noTouchEnable(true);
						ResidentCueManager.commonSePlay(3);
						string title = "NotHaveLove";
						string windowTitle = StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_WindowTitle);
						string text = StringIchuManager.getString(LSE.enStr.Story_Story_LoveStory_NotOpen_Window);
						Dictionary<int, Action> buttonParams = new Dictionary<int, Action>()
						{
							{4, () => WindowManager.close(title)}
						};
						
						WindowManager.boxOpenId12(title, windowTitle, text, 0, buttonParams, () => NoTouchManager.noTouchEnable(false), null, null);
					}));
				}
			}
		}

		private void makeLoveChapter()
		{
			// The setup block below runs only while the field is still null, as on the first call.
			// Otherwise the existing view is destructed and then reused.
			if (this._love2ScrollView != null)
			{
				this._love2ScrollView.destruct(true);
			}
			if (this._love2ScrollView == null)
			{
				this._love2ScrollView = Util.getComponentToObject<ScrollViewCustomOmitVertical>(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love2"));
				Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
				// Two row templates are registered: the default key and key 2.
				parts.Add(ScrollViewCustom.kDefaultPartsKey, Story_Love2.gameObj.transform.FindChild("Parts/Obj_01").gameObject);
				parts.Add(2, Story_Love2.gameObj.transform.FindChild("Parts/Obj_02").gameObject);
				this._love2ScrollView.parts = parts;
				this._love2ScrollView.panelPath = Util.getChild(this._love2ScrollView.gameObject, "GameObject/ScrollView");
				this._love2ScrollView.ctrlPath = Util.getChild(this._love2ScrollView.gameObject, "GameObject/ScrollView/Ctrl_Link");
				this._love2ScrollView.lineClickAction = true;
			}
			Func<int, byte> call = null;
			int count = 0;
			// Ids below 200 list each chapter whose card_id_1 or card_id_2 appears in the card
			// album. The Contains test stops a chapter from being added twice when both of its
			// cards are owned.
			if (this._selectChara < 200)
			{
				call = new Func<int, byte>(this.CallCreateBefore);
				int chapterCount = 0;
				this._moblist.Clear();
				this._lovechapter.Clear();
				foreach (string chapterKey in this._loveStoryCardGroup[this._selectChara.ToString()].Keys)
				{
					foreach (string albumKey in DataManager.userData.u_card_album.Keys)
					{
						var map = this._loveStoryCardGroup;
						if ((map[this._selectChara.ToString()][chapterKey].card_id_1 == DataManager.userData.u_card_album[albumKey].card_id ||
						     map[this._selectChara.ToString()][chapterKey].card_id_2 == DataManager.userData.u_card_album[albumKey].card_id) &&
						    !this._lovechapter.Contains(chapterKey))
						{
							chapterCount++;
							this._lovechapter.Add(chapterKey);
						}
					}
				}
				// Example: chapters "1","2","3" with album cards matching "1" and "3" give
				// _lovechapter ["1","3"] and count 3, one row more than the unlocked chapters.
				count = chapterCount + 1;
			}
			else
			{
				call = new Func<int, byte>(this.CallCreateBeforeMob);
				this._lovechapter.Clear();
				this._moblist.Clear();
				// Walks keys from Count down to 1, so _mobchapter keys must run 1..Count or the
				// indexer throws. Each step appends to both lists, keeping them index-aligned.
				// Example: {1:[a,b], 2:[c]} gives _lovechapter ["2","1","1"] and _moblist [c,b,a].
				for (int i = this._mobchapter.Keys.Count; i > 0; i--)
				{
					for (int j = this._mobchapter[i].Count - 1; j >= 0; j--)
					{
						this._lovechapter.Add(i.ToString());
						this._moblist.Add(this._mobchapter[i][j]);
					}
				}
				count = this._moblist.Count;
			}
			// max is set before init and create, and the position is applied only after rows
			// exist.
			this._love2ScrollView.max = count;
			this._love2ScrollView.init();
			this._love2ScrollView.create(new Action<GameObject, int>(this.CallCreateLove2), call);
			this._love2ScrollView.position = this._scrollVector;
		}

		/// <summary>
		/// Same flow as makeLoveChapter but with a single row template and the Ctrl_ScrollView
		/// paths.
		/// </summary>
		private void makeLoveKidsChapter()
		{
			if (this._love2KidsScrollView != null)
			{
				this._love2KidsScrollView.destruct(true);
			}
			if (this._love2KidsScrollView == null)
			{
				this._love2KidsScrollView = Util.getComponentToObject<ScrollViewCustomOmitVertical>(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love2_Kids"));
				Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
				parts.Add(ScrollViewCustom.kDefaultPartsKey, Story_Love2_Kids.gameObj.transform.FindChild("Parts/Obj_01").gameObject);
				this._love2KidsScrollView.parts = parts;
				this._love2KidsScrollView.panelPath = Util.getChild(this._love2KidsScrollView.gameObject, "Ctrl_ScrollView/ScrollView");
				this._love2KidsScrollView.ctrlPath = Util.getChild(this._love2KidsScrollView.gameObject, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
				this._love2KidsScrollView.lineClickAction = true;
			}
			Func<int, byte> call = null;
			int count = 0;
			// Only ids above 200 fill the list, and they use CallCreateBeforeMob. Otherwise count
			// stays 0 and call stays null, so the view is created empty.
			if (this._selectChara > 200)
			{
				call = new Func<int, byte>(this.CallCreateBeforeMob);
				int chapterCount = 0;
				this._moblist.Clear();
				this._lovechapter.Clear();
				foreach (string chapterKey in this._loveStoryCardGroup[this._selectChara.ToString()].Keys)
				{
					foreach (string albumKey in DataManager.userData.u_card_album.Keys)
					{
						var map = this._loveStoryCardGroup;
						if ((map[this._selectChara.ToString()][chapterKey].card_id_1 == DataManager.userData.u_card_album[albumKey].card_id ||
						     map[this._selectChara.ToString()][chapterKey].card_id_2 == DataManager.userData.u_card_album[albumKey].card_id) &&
						    !this._lovechapter.Contains(chapterKey))
						{
							chapterCount++;
							this._lovechapter.Add(chapterKey);
						}
					}
				}
				// No extra row here, unlike the count + 1 in makeLoveChapter.
				count = chapterCount;
			}
			this._love2KidsScrollView.max = count;
			this._love2KidsScrollView.init();
			this._love2KidsScrollView.create(new Action<GameObject, int>(this.CallCreateLove2Kids), call);
			this._love2KidsScrollView.position = this._scrollVector;
		}
	}
}
