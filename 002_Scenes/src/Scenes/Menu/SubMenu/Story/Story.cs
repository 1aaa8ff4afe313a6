/*
 * Runs the story sub-menu's lifecycle: it builds the panel objects, drives the intro flow, and
 * tears the menu down again. subStart finds or clones every panel, wires the three top buttons to
 * storyTopPush, and sends every panel to "Out". subSceneStartFunc then either loads master and
 * user story data and runs ProcessMain, or runs ProcessGoToEvent when AppManager.isGoToEvent is
 * set. subSceneEndFunc, sceneTerminate and subSceneTerminate destroy generated list items and
 * restore their templates; the last two wait for animations before handing off to the base class.
 * The teardown methods dereference objects that subStart creates, so subStart must run first.
 */
namespace Scenes.Menu.SubMenu.Story
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using PrideRia;
	using UnityEngine;
	using global::Common.Data.Server;
	using global::Common.RapData;
	using global::Common.Network;
	using global::Common.Scroll;
	using Scenes.Common;
	using Scenes.Menu.CommonMenu;

	public partial class Story: SubMenuBase
	{
		private const int PART_1_COUNT = 38;

		/// <summary>
		/// Reset to empty lists in subStart on each start; the chapter and episode dictionaries
		/// below are not reset there.
		/// </summary>
		private List<String> _lovechapter;
		private List<String> _moblist;
		private List<String> _eventChapterList;
		/// <summary>
		/// Int-keyed groups of string lists, also recreated empty in subStart.
		/// </summary>
		private Dictionary<int, List<String>> _mobchapter;
		private Dictionary<string, MainStoryChapterListData> _mainStoryChapter;
		/// <summary>
		/// Two string keys lead to one episode record.
		/// </summary>
		private Dictionary<string, Dictionary<string, MainStoryEpisodeListData>> _mainStoryEpisode;
		/// <summary>
		/// Two string keys lead to one love story chapter record.
		/// </summary>
		private Dictionary<string, Dictionary<string, LoveStoryChapterListData>> _loveStoryCardGroup;
		/// <summary>
		/// Three string keys lead to one love story episode record.
		/// </summary>
		private Dictionary<string, Dictionary<string, Dictionary<string, LoveStoryEpisodeListData>>> _loveStoryEpisode;
		/// <summary>
		/// User-side data with the same two-level string nesting as _mainStoryEpisode.
		/// </summary>
		private Dictionary<string, Dictionary<string, global::Common.Data.Server.Common.MainEpisodeListData>> _userMainStoryEpisode;
		/// <summary>
		/// User-side data with the same three-level string nesting as _loveStoryEpisode.
		/// </summary>
		private Dictionary<string, Dictionary<string, Dictionary<string, global::Common.Data.Server.Common.LoveEpisodeListData>>> _userLoveStoryEpisode;

		/// <summary>
		/// Of these scroll views, only _main1ScrollView and _love2ScrollView are destructed in
		/// subSceneEndFunc, and only _event1ScrollView is nulled in subSceneTerminate.
		/// </summary>
		private ScrollViewCustomOmitVertical _main1ScrollView;
		private ScrollViewCustomOmitVertical _love2ScrollView;
		private ScrollViewCustomOmitHorizontal _love1ScrollView;
		private ScrollViewCustomOmitHorizontal _love1KidsScrollView;
		private ScrollViewCustomOmitVertical _love2KidsScrollView;
		private ScrollViewCustomOmitHorizontal _event1ScrollView;

		private Vector3 _scrollVector;
		private Vector3 _scrollVectorPart2;

		private bool _isBannerLoading;
		/// <summary>
		/// Int-keyed banner entries, emptied in subSceneTerminate right after DisconnectBanner.
		/// </summary>
		private Dictionary<int, StoryBannerData> _eventBannerDictionary;

		private int _mainPartCount;
		private bool _episodeOpenFlag;
		private ushort _selectEventStoryID;
		private byte _selectEventStoryEpisodeID;
		
		/// <summary>
		/// Chooses between the normal story entry and a direct jump to the event flow, based on
		/// AppManager.isGoToEvent.
		/// </summary>
		public override void subSceneStartFunc()
		{
			if (!AppManager.isGoToEvent)
			{
				Sys.Log("サブシーン[ストーリー]スタート");
				
				// The flag is cleared before the review request is sent, so one set flag triggers
				// at most one request.
				if (AdvRapData.growthMessage == 1)
				{
					AdvRapData.growthMessage = 0;				
					DataManager.growthMessageReviewRequest("GM_MainEspSelectSceneReview", false);
				}

				_advMoveFlag = false;
				// The cue is registered before play("1") is called.
				menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
				menuCommon.bgm.play("1");

				// Master data is set up before user data, and both are done synchronously before
				// the ProcessMain coroutine is started.
				setStoryMasterData();
				setStoryUserData();
				
				StartCoroutine(ProcessMain());
			}
			else if (AppManager.isGoToEvent)
			{
				StartCoroutine(ProcessGoToEvent());
			}
		}
		
		public override void subStart()
		{
			Sys.Log("Story:Start");
			
			// Every panel is built with the same four animation state names; the later play(x,
			// "Out") calls and the isAnmSts("Out"/"Off") checks use these names.
			Story_Sel = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Sel", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			Story_Main1 = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main1", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			Story_Main2 = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			Story_Love1 = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love1", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			Story_Love2 = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love2", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			Story_Love3 = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love3", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			
			Story_Main0 = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main0", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			
			Story_Main2_2nd = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			
			Story_Love2_Kids = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love2_Kids", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			
			// Clones Story_Love1 under the same anchor and renames the copy to Story_Love1_Kids,
			// so the kids panel shares the love panel's layout. This must come before the next
			// line, which looks the clone up by that name.
			NGUITools.AddChild(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop), GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love1")).name = "Story_Love1_Kids";
			
			Story_Love1_Kids = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love1_Kids", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			
			Story_Event1_New = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Event1_New", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			Story_Event2_New = new MenuGameObject("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Event2_New", new List<string>{"Cmn_Slide02_Off", "Cmn_Slide02_On", "Cmn_Slide02_In", "Cmn_Slide02_Out"});
			
			_moveEventPanel = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Event_Panel");
			_moveLovePanel = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Love_Panel");
			_moveMainPanel = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main_Panel");
			_moveMainPanel2nd = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main_Panel_2nd");
			
			// Adds a UIButton to each top selector and sets its hover, pressed and disabled
			// colours all to white, so none of these states tints the button.
			_main = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Sel/" + "Ctrl_BtnMain").AddComponent<UIButton>();
			_main.hover = new Color(1,1,1);
			_main.disabledColor = new Color(1,1,1);
			_main.pressed = new Color(1,1,1);
			_love = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Sel/" + "Ctrl_BtnLove").AddComponent<UIButton>();
			_love.hover = new Color(1,1,1);
			_love.disabledColor = new Color(1,1,1);
			_love.pressed = new Color(1,1,1);
			_event = GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Sel/" + "Ctrl_BtnEvent").AddComponent<UIButton>();
			_event.hover = new Color(1,1,1);
			_event.disabledColor = new Color(1,1,1);
			_event.pressed = new Color(1,1,1);
			
			// Each top button routes to storyTopPush with its own StoryType: main, love or event.
			EventDelegate.Add (_main.onClick, 
			                   ()=>
			                   {
			                   		storyTopPush(StoryType.kMAIN); 
							   }
			                   );
			
			EventDelegate.Add (_love.onClick, 
			                   ()=>
			                   {
			                   		storyTopPush(StoryType.kLOVE);
							   }
			                   );
			
			EventDelegate.Add (_event.onClick, 
			                   ()=>
			                   {
			                   		storyTopPush(StoryType.kEVENT);
							   }
			                   );
			
			
			
			// The title prefab is loaded from Resources and parented under the common menu title
			// link.
			GameObject titleBaseObj = GameObject.Find("MenuCmn/" + MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title/TitlePanel/Link_Title/");
			GameObject titleCreateObj = (GameObject)Resources.Load("Data/UI/Story/Story_TitleName");
			
			
			
			// Assigning transform.parent keeps the world position, so the local position and scale
			// are reset afterwards. This places the title exactly on the parent's origin at the
			// parent's scale.
			_titleObject = GameObject.Instantiate(titleCreateObj) as GameObject;
			_titleObject.transform.parent = titleBaseObj.transform;
			_titleObject.transform.localPosition = new Vector3(0,0,0);
			_titleObject.transform.localScale = new Vector3(1,1,1);
			
			
			
			// Every child variant of the title is hidden and the root is deactivated, so no title
			// shows until later code enables one.
			foreach (Transform _childTraLst in _titleObject.transform)
			{
				_childTraLst.gameObject.SetActive(false);
			}
			_titleObject.SetActive(false);
			
			
			
			
			_comFlag = false;
			_episodeOpenFlag = false;
			
			
			// All panels start in their "Out" state, so nothing is on screen before the flow opens
			// a panel.
			play(Story_Sel, "Out");
			
			play(Story_Main0, "Out");
			
			play(Story_Main1, "Out");
			play(Story_Main2, "Out");
			
			play(Story_Main2_2nd, "Out");
			
			play(Story_Love1, "Out");
			
			play(Story_Love1_Kids, "Out");
			
			play(Story_Love2, "Out");
			
			play(Story_Love2_Kids, "Out");
			
			play(Story_Love3, "Out");
			
			play(Story_Event1_New,"Out");
			play(Story_Event2_New,"Out");
			
			// The move panels also start inactive; both teardown paths deactivate them again.
			_moveEventPanel.SetActive(false);
			_moveLovePanel.SetActive(false);
			_moveMainPanel.SetActive(false);
			_moveMainPanel2nd.SetActive(false);
			
			_lovechapter = new List<String>();
			_eventChapterList = new List<string>();
			_mobchapter = new Dictionary<int, List<String>>();
			_moblist  = new List<String>();
			
			
			_eventBannerDictionary = new Dictionary<int, StoryBannerData>();
			_isBannerLoading = false;
		}
		
		/// <summary>
		/// Tears the sub-menu down without waiting: it clears generated items, reverts the
		/// character if needed, and sends every panel out.
		/// </summary>
		public override void subSceneEndFunc()
		{
			_titleObject.SetActive(false);
			
			// Runs only if the love character list was built. Generated children under Ctrl_Link
			// are destroyed, but Link_Obj itself is kept and only its children are removed. The
			// hidden templates are then re-enabled so the list can be rebuilt later.
			if(_loveChara != null)
			{
				foreach(Transform childTra in Story_Love1.gameObj.transform.FindChild("ScrollView/Ctrl_Link"))
				{
					if(childTra.gameObject.name == "Link_Obj")
					{
						foreach(Transform childTra2 in Story_Love1.gameObj.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj"))
						{
					        // Object.Destroy is deferred to the end of the frame, so destroying
					        // children while enumerating the transform does not change the loop as
					        // it runs.
					        UnityEngine.Object.Destroy(childTra2.gameObject);
						}
					}
					else
					{
					    UnityEngine.Object.Destroy(childTra.gameObject);
					}
				}
				
				_loveCharaLink.SetActive(true);
				_loveCharaObj.SetActive(true);
				
				// The list is cleared and nulled, so the null check above skips this cleanup on a
				// repeat call.
				_loveChara.Clear();
				_loveChara = null;
			}
			
			// Same cleanup as above for the kids copy of the love character list.
			if(_loveCharaKids != null)
			{
				foreach(Transform childTra in Story_Love1_Kids.gameObj.transform.FindChild("ScrollView/Ctrl_Link"))
				{
					if(childTra.gameObject.name == "Link_Obj")
					{
						foreach(Transform childTra2 in Story_Love1_Kids.gameObj.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj"))
						{
					        UnityEngine.Object.Destroy(childTra2.gameObject);
						}
					}
					else
					{
					    UnityEngine.Object.Destroy(childTra.gameObject);
					}
				}
				
				_loveCharaKidsLink.SetActive(true);
				_loveCharaKidsObj.SetActive(true);
				
				_loveCharaKids.Clear();
				_loveCharaKids = null;
			}
			
			// The Event2 list is cleaned on every end, whether or not it was filled, using the
			// same rule of keeping Link_Obj.
			foreach(Transform childTra in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link"))
			{
				if(childTra.gameObject.name == "Link_Obj")
				{
					foreach(Transform childTra2 in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
					{
				        UnityEngine.Object.Destroy(childTra2.gameObject);
					}
				}
				else
				{
				    UnityEngine.Object.Destroy(childTra.gameObject);
				}
			}
			
			// Clears the five fixed episode slots on Story_Main2. Names are 1-based (i=0 gives
			// Link_Episode1, i=4 gives Link_Episode5); each button is disabled if one exists, and
			// every child is destroyed.
			for(int i = 0; i < 5; i++)
			{
				if(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1)).GetComponent<UIButton>() != null)
				{
					GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1)).GetComponent<UIButton>().enabled = false;
				}
				
				foreach(Transform childTra2 in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1)).transform)
				{
			        UnityEngine.Object.Destroy(childTra2.gameObject);
				}
			}
			
			// Same five-slot clearing for the second main episode panel.
			for(int i = 0; i < 5; i++)
			{
				if(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd/Link_Episode" + (i + 1)).GetComponent<UIButton>() != null)
				{
					GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd/Link_Episode" + (i + 1)).GetComponent<UIButton>().enabled = false;
				}
				
				foreach(Transform childTra2 in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd/Link_Episode" + (i + 1)).transform)
				{
			        UnityEngine.Object.Destroy(childTra2.gameObject);
				}
			}
			
			// The menu character is restored to the leader only when leaving a love state. If it
			// is not already leaving, MoveOut plays first, then the leader loads and
			// characterChangeLeader starts; otherwise the leader loads at once.
			if(_state == StoryState.kLOVE_EPISODE || _state == StoryState.kLOVE_CHAPTER || _state == StoryState.kLOVE_CHARA || _state == StoryState.kLOVE_EPISODE_KIDS)
			{
	            if(!(menuCommon.Charactor01.isAnmSts("Out") || menuCommon.Charactor01.isAnmSts("MoveOut")))
	            {
					play(menuCommon.Charactor01, "MoveOut", ()=> 
		                {
	                        menuCommon.character.loadingSync(DataManager.leaderCardInfo.card_id);
							StartCoroutine(characterChangeLeader(0, false));
						}
		                );
				}
	            else
	            {
					menuCommon.character.loadingSync(DataManager.leaderCardInfo.card_id);
	            }
	        }
			
			
			
			// "Out" is played only on panels not already in "Out" or "Off", so finished or hidden
			// panels are not animated again.
			if(!(Story_Sel.isAnmSts("Out") || Story_Sel.isAnmSts("Off")))
			{
				play(Story_Sel, "Out");
			}
			if(!(Story_Main0.isAnmSts("Out") || Story_Main0.isAnmSts("Off")))
			{
				play(Story_Main0, "Out");
			}
			if(!(Story_Main1.isAnmSts("Out") || Story_Main1.isAnmSts("Off")))
			{
				play(Story_Main1, "Out");
			}
			if(!(Story_Main2.isAnmSts("Out") || Story_Main2.isAnmSts("Off")))
			{
				play(Story_Main2, "Out");
			}
			if(!(Story_Main2_2nd.isAnmSts("Out") || Story_Main2_2nd.isAnmSts("Off")))
			{
				play(Story_Main2_2nd, "Out");
			}
			if(!(Story_Love1.isAnmSts("Out") || Story_Love1.isAnmSts("Off")))
			{
				play(Story_Love1, "Out");
			}
			if(!(Story_Love1_Kids.isAnmSts("Out") || Story_Love1_Kids.isAnmSts("Off")))
			{
				play(Story_Love1_Kids, "Out");
			}
			if(!(Story_Love2.isAnmSts("Out") || Story_Love2.isAnmSts("Off")))
			{
				play(Story_Love2, "Out");
			}
			if(!(Story_Love2_Kids.isAnmSts("Out") || Story_Love2_Kids.isAnmSts("Off")))
			{
				play(Story_Love2_Kids, "Out");
			}
			if(!(Story_Love3.isAnmSts("Out") || Story_Love3.isAnmSts("Off")))
			{
				play(Story_Love3, "Out");
			}
			if(!(Story_Event1_New.isAnmSts("Out") || Story_Event1_New.isAnmSts("Off")))
			{
				play(Story_Event1_New, "Out");
			}
			if(!(Story_Event2_New.isAnmSts("Out") || Story_Event2_New.isAnmSts("Off")))
			{
				play(Story_Event2_New, "Out");
			}
			
			
			
			// Only scroll views that were created get destructed.
			if(_main1ScrollView != null)
			{
				_main1ScrollView.destruct(true);
			}
			if(_love2ScrollView != null)
			{
				_love2ScrollView.destruct(true);
			}
			
			
			// The move panels are hidden again, matching their state after subStart.
			_moveEventPanel.SetActive(false);
			_moveLovePanel.SetActive(false);
			_moveMainPanel.SetActive(false);
			_moveMainPanel2nd.SetActive(false);
		}
		
		/// <summary>
		/// Full scene exit: it disconnects banners, runs the same cleanup as subSceneEndFunc, and
		/// waits for every animation before the base termination.
		/// </summary>
		public override IEnumerator sceneTerminate()
		{
			DisconnectBanner();
			
			_titleObject.SetActive(false);
			
			if(_loveChara != null)
			{
				foreach(Transform childTra in Story_Love1.gameObj.transform.FindChild("ScrollView/Ctrl_Link"))
				{
					if(childTra.gameObject.name == "Link_Obj")
					{
						foreach(Transform childTra2 in Story_Love1.gameObj.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj"))
						{
					        UnityEngine.Object.Destroy(childTra2.gameObject);
						}
					}
					else
					{
					    UnityEngine.Object.Destroy(childTra.gameObject);
					}
				}
				
				_loveCharaLink.SetActive(true);
				_loveCharaObj.SetActive(true);
				
				_loveChara.Clear();
				_loveChara = null;
			}
			
			if(_loveCharaKids != null)
			{
				foreach(Transform childTra in Story_Love1_Kids.gameObj.transform.FindChild("ScrollView/Ctrl_Link"))
				{
					if(childTra.gameObject.name == "Link_Obj")
					{
						foreach(Transform childTra2 in Story_Love1_Kids.gameObj.transform.FindChild("ScrollView/Ctrl_Link/Link_Obj"))
						{
					        UnityEngine.Object.Destroy(childTra2.gameObject);
						}
					}
					else
					{
					    UnityEngine.Object.Destroy(childTra.gameObject);
					}
				}
				
				_loveCharaKidsLink.SetActive(true);
				_loveCharaKidsObj.SetActive(true);
				
				_loveCharaKids.Clear();
				_loveCharaKids = null;
			}
			
			foreach(Transform childTra in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link"))
			{
				if(childTra.gameObject.name == "Link_Obj")
				{
					foreach(Transform childTra2 in Story_Event2_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
					{
				        UnityEngine.Object.Destroy(childTra2.gameObject);
					}
				}
				else
				{
				    UnityEngine.Object.Destroy(childTra.gameObject);
				}
			}
			
			for(int i = 0; i < 5; i++)
			{
				if(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1)).GetComponent<UIButton>() != null)
				{
					GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1)).GetComponent<UIButton>().enabled = false;
				}
				
				foreach(Transform childTra2 in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2/Link_Episode" + (i + 1)).transform)
				{
			        UnityEngine.Object.Destroy(childTra2.gameObject);
				}
			}
			
			for(int i = 0; i < 5; i++)
			{
				if(GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd/Link_Episode" + (i + 1)).GetComponent<UIButton>() != null)
				{
					GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd/Link_Episode" + (i + 1)).GetComponent<UIButton>().enabled = false;
				}
				
				foreach(Transform childTra2 in GameObject.Find("Story/" + MenuCmnConst.kAnchorRightTop + "/Story_Main2_2nd/Link_Episode" + (i + 1)).transform)
				{
			        UnityEngine.Object.Destroy(childTra2.gameObject);
				}
			}
			
            // Unlike subSceneEndFunc, the character is reverted to the leader here whatever the
            // current state, and characterChangeLeader is not started.
            if(!(menuCommon.Charactor01.isAnmSts("Out") || menuCommon.Charactor01.isAnmSts("MoveOut")))
            {
				play(menuCommon.Charactor01, "MoveOut", ()=> 
	                {
                        menuCommon.character.loadingSync(DataManager.leaderCardInfo.card_id);
					}
	                );
			}
            else
            {
				menuCommon.character.loadingSync(DataManager.leaderCardInfo.card_id);
            }
			
			if(!(Story_Sel.isAnmSts("Out") || Story_Sel.isAnmSts("Off")))
			{
				play(Story_Sel, "Out");
			}
			if(!(Story_Main0.isAnmSts("Out") || Story_Main0.isAnmSts("Off")))
			{
				play(Story_Main0, "Out");
			}
			if(!(Story_Main1.isAnmSts("Out") || Story_Main1.isAnmSts("Off")))
			{
				play(Story_Main1, "Out");
			}
			if(!(Story_Main2.isAnmSts("Out") || Story_Main2.isAnmSts("Off")))
			{
				play(Story_Main2, "Out");
			}
			if(!(Story_Main2_2nd.isAnmSts("Out") || Story_Main2_2nd.isAnmSts("Off")))
			{
				play(Story_Main2_2nd, "Out");
			}
			if(!(Story_Love1.isAnmSts("Out") || Story_Love1.isAnmSts("Off")))
			{
				play(Story_Love1, "Out");
			}
			if(!(Story_Love1_Kids.isAnmSts("Out") || Story_Love1_Kids.isAnmSts("Off")))
			{
				play(Story_Love1_Kids, "Out");
			}
			if(!(Story_Love2.isAnmSts("Out") || Story_Love2.isAnmSts("Off")))
			{
				play(Story_Love2, "Out");
			}
			if(!(Story_Love2_Kids.isAnmSts("Out") || Story_Love2_Kids.isAnmSts("Off")))
			{
				play(Story_Love2_Kids, "Out");
			}
			if(!(Story_Love3.isAnmSts("Out") || Story_Love3.isAnmSts("Off")))
			{
				play(Story_Love3, "Out");
			}
			if(!(Story_Event1_New.isAnmSts("Out") || Story_Event1_New.isAnmSts("Off")))
			{
				play(Story_Event1_New, "Out");
			}
			if(!(Story_Event2_New.isAnmSts("Out") || Story_Event2_New.isAnmSts("Off")))
			{
				play(Story_Event2_New, "Out");
			}
			
			// Polls once per frame until isAllAnmEnd reports that all animations have finished, so
			// the base teardown never cuts an "Out" animation short.
			while (isAllAnmEnd() == false)
			{
				yield return 0;
			}
			
			yield return StartCoroutine(base.sceneTerminate());
		}
		
		/// <summary>
		/// Leaves the sub-scene: it starts the out animation, drops banners and their dictionary,
		/// and clears the event list. It finishes through the base sceneTerminate once animations
		/// end.
		/// </summary>
		public override IEnumerator subSceneTerminate()
		{
			MoveSubSceneOutAnimation();
			
			DisconnectBanner();
			_eventBannerDictionary.Clear();
			
			// The Event1 list is cleaned only if both its scroll view and its item list exist;
			// Link_Obj is kept and the templates are re-enabled.
			if(_event1ScrollView != null)
			{
				if(_eventStory != null)
				{
					foreach(Transform childTra in Story_Event1_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link"))
					{
						if(childTra.gameObject.name == "Link_Obj")
						{
							foreach(Transform childTra2 in Story_Event1_New.gameObj.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj"))
							{
						        UnityEngine.Object.Destroy(childTra2.gameObject);
							}
						}
						else
						{
						    UnityEngine.Object.Destroy(childTra.gameObject);
						}
					}
					
					_eventStoryLink.SetActive(true);
					_eventStoryObj.SetActive(true);
					
					_eventStory.Clear();
					_eventStory = null;
				}
			}
			
			// The scroll view reference is nulled even when the cleanup above was skipped.
			_event1ScrollView = null;
			
			// Yields one frame before polling; the deferred Destroy calls above have completed by
			// then.
			yield return 0;
			
			while (isAllAnmEnd() == false)
			{
				yield return 0;
			}
			
			yield return StartCoroutine(base.sceneTerminate());
		}
		
		public override void subDestroy()
		{
		}
		
		/// <summary>
		/// The back action runs as a coroutine, so backFunc can wait across frames.
		/// </summary>
		public override void backButtonAcitonFunc()
		{
			StartCoroutine(backFunc());
		}
	}
}
