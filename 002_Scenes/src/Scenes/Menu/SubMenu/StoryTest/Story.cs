/*
 * Runs a three-page story test menu whose visible panel follows _pageCount: 0 shows the story
 * panel, 1 the chapter panel and 2 the episode panel. subStart wraps the four panels, finds the
 * three button controls, wires their clicks and instantiates a hidden title sprite under the
 * common title link. subSceneStartFunc starts ProcessMain, which shows page 0, waits for all
 * animations, enables the buttons and then idles while the status is the main loop. Clicking the
 * story or chapter panel moves forward one page, and the back button moves back one page, so page
 * -1 returns to Home. Clicking the episode panel ends the menu with "Adv" as the next scene.
 */
using UnityEngine;
using System.Collections;
using PrideRia;
using Scenes.Menu.CommonMenu;
using Common.RapData;


namespace Scenes.Menu.SubMenu.StoryTest
{
  	//----------------------------------------------------------------
 	public sealed class Story : SubMenuBase
   	{
		public Story() {}

		public override void subSceneStartFunc()
		{
			Sys.Log("サブシーン[ストーリー]スタート");
			StartCoroutine(ProcessMain());
		}

		public override void subStart()
		{
			Sys.Log("Story:Start");
             
            Story_01StoryPanel = new MenuGameObject
            (
                "StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_01StoryPanel"
              , new System.Collections.Generic.List<string>()
              {
                "StoryTest_Off",
                "StoryTest_On"
              }
            );
            Story_02ChapterPanel = new MenuGameObject
            (
                "StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_02ChapterPanel"
              , new System.Collections.Generic.List<string>()
              {
                "StoryTest_Off",
                "StoryTest_On"
              }
            );
            Story_03EpisodePanel = new MenuGameObject
            (
                "StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_03EpisodePanel"
              , new System.Collections.Generic.List<string>()
              {
                "StoryTest_Off",
                "StoryTest_On"
              }
            );
            Story_03ScrollPanel = new MenuGameObject
            (
                "StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_03ScrollPanel"
              , new System.Collections.Generic.List<string>()
              {
                "StoryTest_Off",
                "StoryTest_On"
              }
            );

			// These lookups need the three controls to exist in the scene when subStart runs;
			// their buttons are then fetched by the keys those controls register.
			_storyPanelPos = GameObject.Find("StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_01StoryPanel/Ctrl_StoryPanelPos").GetComponent<Ctrl_StoryPanelPos>();
			_chapterPanelPos = GameObject.Find("StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_02ChapterPanel/Ctrl_ChapterPanelPos").GetComponent<Ctrl_ChapterPanelPos>();
			_epsodePanelPos = GameObject.Find("StoryTest/" + MenuCmnConst.kAnchorRightTop + "/Story_03EpisodePanel/Ctrl_EpisodePanelPos").GetComponent<Ctrl_EpisodePanelPos>();

			_storyPanelPos.buttonIs("StoryPanel").button.clickAction(()=>
			{
				// Moves from page 0 to page 1; the chapter button below moves from page 1 to page
				// 2.
				_pageCount += 1;
				PageCtrl();
			});

			_chapterPanelPos.buttonIs("ChapterPanel").button.clickAction(()=>
			{
				_pageCount += 1;
				PageCtrl();
			});

			_epsodePanelPos.buttonIs("EpisodePanel").button.clickAction(()=>
			{
				// Disables the buttons and sets status to _kThisMenuEnd, which also ends
				// ProcessMain's waiting loop, before handing off to the Adv scene.
				menuCommon.buttonActive(false);
				status = kStatus._kThisMenuEnd;
				menuCommon.subSceneEndNextSceneIs("Adv");
			});

			var titleOrg = (GameObject)Resources.Load("Data/UI/StoryTest/Story_TitleName");
			var parent   = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title");
			_titleObject = GameObject.Instantiate(titleOrg) as GameObject;
			// Reparented under Link_Title and reset to zero offset and unit scale so it sits at
			// the link's origin; it stays hidden until page 0 shows it.
			_titleObject.transform.parent = parent.transform;
			_titleObject.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			_titleObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			_titleSprite = _titleObject.GetComponentInChildren<UISprite>();
			_titleObject.SetActive(false);
		}

		public override void subSceneEndFunc()
		{
			_titleObject.SetActive(false);
		}

		public override void subDestroy()
		{
		}

		public override void backButtonAcitonFunc()
		{
			Sys.Log("page:" + _pageCount);
			// From page 0 this gives -1, which PageCtrl turns into a return to Home; from page 2
			// it goes back to the chapter page.
			_pageCount -= 1;
			PageCtrl();
		}

		private void PageCtrl()
		{
			// Each page plays On for its own panel and Off for the other three;
			// Story_03ScrollPanel stays Off on every page.
			switch(_pageCount)
			{
				//
				// 戻る
				//
				case -1:
	                menuCommon.buttonActive(false);
					menuCommon.subSceneChange("Home", false, false);
					break;
				//
				// トグル１
				//
				case 0:
					// Only page 0 shows the title object and brings in the common footer, title,
					// status and character, so pages 1 and 2 keep what page 0 set up.
					_titleSprite.spriteName = "Story_TitleName01";
					_titleObject.SetActive(true);
					if (!menuCommon.allFooterPanel.isAnmSts("In"))
					{
						play(menuCommon.allFooterPanel, "In");
					}
					play(menuCommon.titlePanel, "In");
					play(menuCommon.announcePanel, "Off");
					if (!menuCommon.statusPanel.isAnmSts("In"))
					{
						play(menuCommon.statusPanel, "In");
					}
					if (!menuCommon.Charactor01.isAnmSts("In"))
					{
						play(menuCommon.Charactor01, "In");
					}
					play(menuCommon.fuki01, "Off");

					play(Story_01StoryPanel, "On");
					play(Story_02ChapterPanel, "Off");
					play(Story_03EpisodePanel, "Off");
					play(Story_03ScrollPanel, "Off");
					break;
				//
				// トグル２
				//
				case 1:
					_titleSprite.spriteName = "Story_TitleName02";
					play(Story_01StoryPanel, "Off");
					play(Story_02ChapterPanel, "On");
					play(Story_03EpisodePanel, "Off");
					play(Story_03ScrollPanel, "Off");
					break;
				//
				// トグル３
				//
				case 2:
					// Pages 1 and 2 use the same title sprite.
					_titleSprite.spriteName = "Story_TitleName02";
					play(Story_01StoryPanel, "Off");
					play(Story_02ChapterPanel, "Off");
					play(Story_03EpisodePanel, "On");
					play(Story_03ScrollPanel, "Off");
					break;
				default:
					// Any page above 2 or below -1 asserts.
					PrideRia.Sys.Assert(false,"ページ範囲外");
					break;
			}
		}


		public MenuGameObject Story_01StoryPanel { get; private set; }
		public MenuGameObject Story_02ChapterPanel { get; private set; }
		public MenuGameObject Story_03EpisodePanel { get; private set; }
		public MenuGameObject Story_03ScrollPanel { get; private set; }
		Ctrl_StoryPanelPos _storyPanelPos { get; set; }
		Ctrl_EpisodePanelPos _epsodePanelPos { get; set; }
		Ctrl_ChapterPanelPos _chapterPanelPos { get; set; }
		GameObject           _titleObject     { get; set; }
		UISprite             _titleSprite     { get; set; }
		/// <summary>
		/// Current page: -1 means back to Home, and 0 to 2 are the three panels.
		/// </summary>
		int                  _pageCount       { get; set; }

		/// <summary>
		/// Forwarded to all three button controls.
		/// </summary>
		public override void buttonActive(bool active_)
		{
			_storyPanelPos.buttonActive(active_);
			_chapterPanelPos.buttonActive(active_);
			_epsodePanelPos.buttonActive(active_);
		}

		IEnumerator ProcessMain()
		{
			_pageCount = 0;
			_titleObject.SetActive(false);


			// One frame passes before the first PageCtrl.
			yield return null;

			PageCtrl();

			// The buttons stay disabled until every animation that PageCtrl started has finished.
			while(isAllAnmEnd() == false)
			{
				yield return null;
			}
			
			Sys.Log("アニメ終了");

			menuCommon.buttonActive(true);


			status = kStatus._kMainLoop;
			// Keeps the coroutine alive until status leaves _kMainLoop, as the episode click does.
			while(status == kStatus._kMainLoop)
			{
				yield return null;
			}

		}

	}
}
