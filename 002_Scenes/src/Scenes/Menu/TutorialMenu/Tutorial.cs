/*
 * Runs a scripted walkthrough of the menu screens on top of a set of overlay objects found under
 * the tutorial UI camera. setup starts a coroutine that locates the overlays, loads two prefabs,
 * wraps each touch area and speaker instance in a MenuGameObject, hides everything and then
 * reports through its callback. Each public menuTutorialNN coroutine is one step, and most of them
 * open with TurorialStartCmnAct to show the mask and the input blocker. A step then shows speech
 * text on menukuma02 (menukuma01 in step 12), waits for taps, and either highlights one control
 * and waits for its click handler or ends at once; steps 07, 15 and 26 also send a tutorial
 * request and show a reward window. The caller must let setup's callback fire before running any
 * step, and must call release last, which drops the wrappers and destroys the overlays.
 */
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using static Scenes.Menu.CommonMenu.EventGetRewardWindow;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.Menu.TutorialMenu
{
	/// <summary>
	/// A MonoBehaviour so it can run its own coroutines; the step coroutines are handed out as
	/// IEnumerators for the caller to start, but inside them TurorialStartCmnAct runs through this
	/// component's StartCoroutine, so the component must stay enabled while a step runs.
	/// </summary>
	public class Tutorial : MonoBehaviour
	{
		/// <summary>
		/// Every anchor path below is built by concatenating onto this root, for example
		/// kAnchorBottom becomes "Tutorial/UI Root/UICamera/AnchorBottom"; renaming any object in
		/// that chain makes GameObject.Find return null and breaks all later lookups.
		/// </summary>
		private static readonly string kUICamera = "Tutorial/UI Root/UICamera";

		private static readonly string kAnchorBottom = kUICamera + "/AnchorBottom";

		private static readonly string kAnchorCenter = kUICamera + "/AnchorCenter";

		private static readonly string kAnchorLeft = kUICamera + "/AnchorLeft";

		private static readonly string kAnchorLeftTop = kUICamera + "/AnchorLeftTop";

		private static readonly string kAnchorLeftBottom = kUICamera + "/AnchorLeftBottom";

		private static readonly string kAnchorRight = kUICamera + "/AnchorRight";

		private static readonly string kAnchorRightTop = kUICamera + "/AnchorRightTop";

		private static readonly string kAnchorRightBottom = kUICamera + "/AnchorRightBottom";

		/// <summary>
		/// Footer overlay that holds Ctrl_Ichu and Ctrl_Scout; setup finds both touch areas beneath
		/// it, and release destroys it together with those two children.
		/// </summary>
		private GameObject _tutorialMenuCmnFooter;

		/// <summary>
		/// Full-screen mask shown by every step's opening and hidden only by the steps that end the
		/// overlay (06, 08, 14, 16, 18, 20, 27).
		/// </summary>
		private GameObject _tutorialMask;

		/// <summary>
		/// Input blocker; its BoxCollider is enabled by the step opening once the blocker has been
		/// active for a frame.
		/// </summary>
		private GameObject _tutorial_DonotTouch;

		private GameObject _tutorialMemberLesson;

		private GameObject _tutorialMemberChange;

		private GameObject _tutorialScoutChrList;

		private GameObject _tutorialMemberListBtn;

		/// <summary>
		/// Parent of Ctrl_Team, Ctrl_Lesson and Ctrl_Change; steps 01, 10 and 22 activate this
		/// parent and leave exactly one of the three children active, so only that control can be
		/// tapped.
		/// </summary>
		private GameObject _tutorialMemberTop;

		private GameObject _tutorialScoutCardList;

		private GameObject _tutorialScoutList;

		/// <summary>
		/// Holds a prefab loaded from Resources, not a scene object; card-icon steps clone it under
		/// an anchor and only the clone is clicked and destroyed.
		/// </summary>
		private GameObject _tutorialCardIconList;

		/// <summary>
		/// Parent of the Link_Kuma01 and Link_Kuma02 anchors, so toggling it shows or hides both
		/// speaker instances at once; each step activates it at the start and its exit path
		/// deactivates it.
		/// </summary>
		private GameObject _tutorialMenukumaPos;

		/// <summary>
		/// Clone of the Tutorial_Menukuma prefab placed under Link_Kuma01; _tutorialMenukuma02 is
		/// the second clone, under Link_Kuma02.
		/// </summary>
		private GameObject _tutorialMenukuma01;

		private GameObject _tutorialMenukuma02;

		/// <summary>
		/// Footer children kept as separate references so a step can show only Ctrl_Ichu or only
		/// Ctrl_Scout while the footer itself is active.
		/// </summary>
		private GameObject _ctrlIchu;

		private GameObject _ctrlScount;

		/// <summary>
		/// Text label inside the speech bubble of each speaker clone; steps set its text before
		/// playing "In" and sometimes replace it while the bubble is on screen.
		/// </summary>
		private UILabel _kuma01label;

		private UILabel _kuma02label;

		/// <summary>
		/// Read-only access to the mask for other menu code; it is null before setup finishes and
		/// after release.
		/// </summary>
		public GameObject tutorialMask
		{
			get
			{
				return _tutorialMask;
			}
		}

		public GameObject Tutorial_DonotTouch
		{
			get
			{
				return _tutorial_DonotTouch;
			}
		}

		/// <summary>
		/// Each touch-area wrapper is created by setup with the clip names TouchArea_Off and
		/// TouchArea_On, and steps switch it with play("On") and play("Off"); all of them are null
		/// before setup completes and after release starts.
		/// </summary>
		public MenuGameObject ctrlIchuTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlScoutTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlMemberBtnTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlTeamTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlLessonTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlChangeTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlScoutCardBtnTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlScoutListBtnTouchArea
		{
			get;
			private set;
		}

		public MenuGameObject ctrlCardIconTouchArea
		{
			get;
			private set;
		}

		/// <summary>
		/// Speaker wrappers with four clip names, Off, In, On and Out; a step plays "In", waits
		/// until animator layer 0 is in Tutorial_Menukuma_On, and after "Out" waits for
		/// Tutorial_Menukuma_Off.
		/// </summary>
		public MenuGameObject menukuma01
		{
			get;
			private set;
		}

		public MenuGameObject menukuma02
		{
			get;
			private set;
		}

		/// <summary>
		/// Only the first Tutorial to run Awake is stored here; later instances leave the field
		/// unchanged.
		/// </summary>
		private static Tutorial _instance = null;

		/// <summary>
		/// Clears every reference so an instance holds nothing until setup has found and built its
		/// objects.
		/// </summary>
		private void Awake()
		{
			PrideRia.Sys.Log("Awake:MenuTutorialCmn");
			if (_instance == null)
			{
				_instance = this;
			}
			_tutorialMenuCmnFooter = null;
			_tutorialMask = null;
			_tutorial_DonotTouch = null;
			_tutorialMemberLesson = null;
			_tutorialMemberChange = null;
			_tutorialScoutChrList = null;
			_tutorialMemberListBtn = null;
			_tutorialMemberTop = null;
			_tutorialScoutCardList = null;
			_tutorialScoutList = null;
			_tutorialCardIconList = null;
			_tutorialMenukumaPos = null;
			_tutorialMenukuma01 = null;
			_tutorialMenukuma02 = null;
			ctrlIchuTouchArea = null;
			ctrlScoutTouchArea = null;
			ctrlMemberBtnTouchArea = null;
			ctrlTeamTouchArea = null;
			ctrlLessonTouchArea = null;
			ctrlChangeTouchArea = null;
			ctrlScoutCardBtnTouchArea = null;
			ctrlScoutListBtnTouchArea = null;
			ctrlCardIconTouchArea = null;
			menukuma01 = null;
			menukuma02 = null;
		}

		/// <summary>
		/// Returns at once; the result arrives several frames later through delegate_, with null on
		/// success and an ErrorObject on a caught lookup failure. No step may start before that
		/// callback, because the steps dereference the fields without checks.
		/// </summary>
		public void setup(Action<ErrorObject> delegate_)
		{
			StartCoroutine(TutorialSetupAsync(delegate_));
		}

		/// <summary>
		/// Returns at once; delegate_ is invoked once the release coroutine has requested every
		/// Destroy and waited one more frame.
		/// </summary>
		public void release(Action delegate_)
		{
			StartCoroutine(TutorialReleaseAsync(delegate_));
		}

		/// <summary>
		/// The lookups are split into blocks separated by yield return 0, so the work is spread
		/// across frames. Each block's catch stores a new ErrorObject(800), so a later failure
		/// replaces an earlier one, and the coroutine keeps going after any error.
		/// </summary>
		private IEnumerator TutorialSetupAsync(Action<ErrorObject> delegate_)
		{
			AtlasManager.CommonAtlasTexLoad();
			ErrorObject e = null;
			try
			{
				// GameObject.Find only returns active objects, so these overlays must be active in
				// the scene when setup runs; setup deactivates them at its end, so a second setup
				// on the same scene would not find them.
				_tutorialMenuCmnFooter = GameObject.Find(kAnchorBottom + "/Tutorial_MenuCmnFooter");
				_tutorialMask = GameObject.Find(kAnchorCenter + "/Tutorial_Mask");
				_tutorial_DonotTouch = GameObject.Find(kAnchorCenter + "/Tutorial_DonotTouch");
				_ctrlIchu = GameObject.Find(kAnchorBottom + "/Tutorial_MenuCmnFooter/Ctrl_Ichu");
				_ctrlScount = GameObject.Find(kAnchorBottom + "/Tutorial_MenuCmnFooter/Ctrl_Scout");
			}
			catch (SystemException)
			{
				e = new ErrorObject(800);
			}
			yield return 0;
			try
			{
				_tutorialMemberLesson = GameObject.Find(kAnchorLeft + "/Tutorial_MemberLesson");
				_tutorialMemberChange = GameObject.Find(kAnchorLeft + "/Tutorial_MemberChange");
			}
			catch (SystemException)
			{
				e = new ErrorObject(800);
			}
			yield return 0;
			try
			{
				_tutorialScoutChrList = GameObject.Find(kAnchorLeftTop + "/Tutorial_ScoutChrList");
				_tutorialMemberListBtn = GameObject.Find(kAnchorRight + "/Tutorial_MemberListBtn");
			}
			catch (SystemException)
			{
				e = new ErrorObject(800);
			}
			yield return 0;
			try
			{
				_tutorialMemberTop = GameObject.Find(kAnchorRightTop + "/Tutorial_MemberTop");
				_tutorialScoutCardList = GameObject.Find(kAnchorRightTop + "/Tutorial_ScoutCardList");
				_tutorialScoutList = GameObject.Find(kAnchorRightBottom + "/Tutorial_ScoutList");
			}
			catch (SystemException)
			{
				e = new ErrorObject(800);
			}
			yield return 0;
			try
			{
				// Loaded as a prefab asset rather than found in the scene; the fields built from
				// it below and the AllSetActive call at the end act on this loaded asset.
				_tutorialCardIconList = Resources.Load("Data/UI/Tutorial/Tutorial_CardIconList") as GameObject;
				_tutorialMenukumaPos = GameObject.Find(kAnchorLeftBottom + "/Tutorial_MenukumaPos");
			}
			catch (SystemException)
			{
				e = new ErrorObject(800);
			}
			yield return 0;
			try
			{
				GameObject tmpKuma = Resources.Load("Data/UI/Tutorial/Tutorial_Menukuma") as GameObject;
				// The same prefab is instantiated twice, once under each link anchor; if an anchor
				// is missing, FindChild returns null and .gameObject throws
				// NullReferenceException, which derives from SystemException and so becomes error
				// 800.
				_tutorialMenukuma01 = NGUITools.AddChild(_tutorialMenukumaPos.transform.FindChild("Link_Kuma01").gameObject, tmpKuma);
				_tutorialMenukuma02 = NGUITools.AddChild(_tutorialMenukumaPos.transform.FindChild("Link_Kuma02").gameObject, tmpKuma);
				tmpKuma = null;
			}
			catch (SystemException)
			{
				e = new ErrorObject(800);
			}
			yield return 0;
			// These lookups sit outside any try block: a missing child throws out of the
			// coroutine, which then stops without calling delegate_.
			_kuma01label = _tutorialMenukuma01.transform.FindChild("Ctrl_Fukidasi/Fuki_Panel/Label_Description").GetComponent<UILabel>();
			_kuma02label = _tutorialMenukuma02.transform.FindChild("Ctrl_Fukidasi/Fuki_Panel/Label_Description").GetComponent<UILabel>();
			GameObject obj = _tutorialMenuCmnFooter.transform.FindChild("Ctrl_Ichu/Ctrl_TouchArea").gameObject;
			// Each wrapper gets a new list rather than a cleared one, so no two wrappers share a
			// list object.
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlIchuTouchArea = new MenuGameObject(obj, list);
			GameObject obj2 = _tutorialMenuCmnFooter.transform.FindChild("Ctrl_Scout/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlScoutTouchArea = new MenuGameObject(obj2, list);
			GameObject obj3 = _tutorialMemberListBtn.transform.FindChild("Ctrl_Btn/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlMemberBtnTouchArea = new MenuGameObject(obj3, list);
			GameObject obj4 = _tutorialMemberTop.transform.FindChild("Ctrl_Team/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlTeamTouchArea = new MenuGameObject(obj4, list);
			GameObject obj5 = _tutorialMemberTop.transform.FindChild("Ctrl_Lesson/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlLessonTouchArea = new MenuGameObject(obj5, list);
			GameObject obj6 = _tutorialMemberTop.transform.FindChild("Ctrl_Change/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlChangeTouchArea = new MenuGameObject(obj6, list);
			GameObject obj7 = _tutorialScoutCardList.transform.FindChild("Ctrl_Btn/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlScoutCardBtnTouchArea = new MenuGameObject(obj7, list);
			GameObject obj8 = _tutorialScoutList.transform.FindChild("Ctrl_Btn/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlScoutListBtnTouchArea = new MenuGameObject(obj8, list);
			// This wrapper is built on the template prefab's own touch area, not on the clones;
			// the card-icon steps build a separate local wrapper for each clone they create.
			GameObject obj9 = _tutorialCardIconList.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			ctrlCardIconTouchArea = new MenuGameObject(obj9, list);
			// The speaker wrappers take their GameObjects directly rather than a Ctrl_TouchArea
			// child; steps pass the short names "In" and "Out" to play and then test the animator
			// for the full names listed here.
			GameObject obj10 = _tutorialMenukuma01;
			list = new List<string>();
			list.Add("Tutorial_Menukuma_Off");
			list.Add("Tutorial_Menukuma_In");
			list.Add("Tutorial_Menukuma_On");
			list.Add("Tutorial_Menukuma_Out");
			menukuma01 = new MenuGameObject(obj10, list);
			GameObject obj11 = _tutorialMenukuma02;
			list = new List<string>();
			list.Add("Tutorial_Menukuma_Off");
			list.Add("Tutorial_Menukuma_In");
			list.Add("Tutorial_Menukuma_On");
			list.Add("Tutorial_Menukuma_Out");
			menukuma02 = new MenuGameObject(obj11, list);
			// Everything starts hidden, and each step shows only what it needs; the callback is
			// invoked last, so the caller sees all fields and wrappers already built.
			AllSetActive(false);
			delegate_(e);
		}

		/// <summary>
		/// Toggles fourteen objects in a fixed order; a null field throws NullReferenceException,
		/// so this is valid only between a successful setup and release. The speaker clones are not
		/// toggled here because they sit under _tutorialMenukumaPos.
		/// </summary>
		private void AllSetActive(bool enable_)
		{
			_tutorialMenuCmnFooter.SetActive(enable_);
			_tutorialMask.SetActive(enable_);
			_tutorial_DonotTouch.SetActive(enable_);
			_tutorialMemberLesson.SetActive(enable_);
			_tutorialMemberChange.SetActive(enable_);
			_tutorialScoutChrList.SetActive(enable_);
			_tutorialMemberListBtn.SetActive(enable_);
			_tutorialMemberTop.SetActive(enable_);
			_tutorialScoutCardList.SetActive(enable_);
			_tutorialScoutList.SetActive(enable_);
			_tutorialCardIconList.SetActive(enable_);
			_tutorialMenukumaPos.SetActive(enable_);
			_ctrlIchu.SetActive(enable_);
			_ctrlScount.SetActive(enable_);
		}

		/// <summary>
		/// Drops the wrappers first, then destroys the overlays over three frames; every Destroy is
		/// guarded by a null check, so a partly completed setup can still be released.
		/// </summary>
		private IEnumerator TutorialReleaseAsync(Action delegate_)
		{
			ctrlIchuTouchArea = null;
			ctrlScoutTouchArea = null;
			ctrlMemberBtnTouchArea = null;
			ctrlTeamTouchArea = null;
			ctrlLessonTouchArea = null;
			ctrlChangeTouchArea = null;
			ctrlScoutCardBtnTouchArea = null;
			ctrlScoutListBtnTouchArea = null;
			ctrlCardIconTouchArea = null;
			menukuma01 = null;
			menukuma02 = null;
			// These two are only nulled, not destroyed, because they are children of the footer,
			// which is destroyed below together with its children.
			_ctrlIchu = null;
			_ctrlScount = null;
			yield return 0;
			if (_tutorialMenuCmnFooter != null)
			{
				// Unity defers Destroy to the end of the frame, so the object is still present
				// until then, but this field no longer refers to it.
				UnityEngine.Object.Destroy(_tutorialMenuCmnFooter);
				_tutorialMenuCmnFooter = null;
			}
			if (_tutorialMask != null)
			{
				UnityEngine.Object.Destroy(_tutorialMask);
				_tutorialMask = null;
			}
			if (_tutorial_DonotTouch != null)
			{
				UnityEngine.Object.Destroy(_tutorial_DonotTouch);
				_tutorial_DonotTouch = null;
			}
			if (_tutorialMemberLesson != null)
			{
				UnityEngine.Object.Destroy(_tutorialMemberLesson);
				_tutorialMemberLesson = null;
			}
			if (_tutorialMemberChange != null)
			{
				UnityEngine.Object.Destroy(_tutorialMemberChange);
				_tutorialMemberChange = null;
			}
			if (_tutorialScoutChrList != null)
			{
				UnityEngine.Object.Destroy(_tutorialScoutChrList);
				_tutorialScoutChrList = null;
			}
			if (_tutorialMemberListBtn != null)
			{
				UnityEngine.Object.Destroy(_tutorialMemberListBtn);
				_tutorialMemberListBtn = null;
			}
			yield return 0;
			if (_tutorialMemberTop != null)
			{
				UnityEngine.Object.Destroy(_tutorialMemberTop);
				_tutorialMemberTop = null;
			}
			if (_tutorialScoutCardList != null)
			{
				UnityEngine.Object.Destroy(_tutorialScoutCardList);
				_tutorialScoutCardList = null;
			}
			if (_tutorialScoutList != null)
			{
				UnityEngine.Object.Destroy(_tutorialScoutList);
				_tutorialScoutList = null;
			}
			if (_tutorialCardIconList != null)
			{
				UnityEngine.Object.Destroy(_tutorialCardIconList);
				_tutorialCardIconList = null;
			}
			if (_tutorialMenukumaPos != null)
			{
				UnityEngine.Object.Destroy(_tutorialMenukumaPos);
				_tutorialMenukumaPos = null;
			}
			if (_tutorialMenukuma01 != null)
			{
				UnityEngine.Object.Destroy(_tutorialMenukuma01);
				_tutorialMenukuma01 = null;
			}
			if (_tutorialMenukuma02 != null)
			{
				UnityEngine.Object.Destroy(_tutorialMenukuma02);
				_tutorialMenukuma02 = null;
			}
			yield return 0;
			// Called one frame after the last Destroy request, by which point the deferred
			// destruction has been carried out.
			delegate_();
		}

		/// <summary>
		/// Shared opening for most steps: it hides all overlays, shows the mask, the blocker and
		/// the speaker root, and after one frame turns on the blocker collider and calls
		/// noTouchEnable(false). It then waits one second of TimeManager time; callers use yield
		/// return StartCoroutine so they resume only after this finishes.
		/// </summary>
		private IEnumerator TurorialStartCmnAct()
		{
			float time = 0f;
			AllSetActive(false);
			_tutorialMask.SetActive(true);
			_tutorial_DonotTouch.SetActive(true);
			_tutorialMenukumaPos.SetActive(true);
			yield return null;
			_tutorial_DonotTouch.GetComponent<BoxCollider>().enabled = true;
			NoTouchManager.noTouchEnable(false);
			// Time accumulates through TimeManager.deltaTime; at about 0.0167 per frame (60 fps)
			// the loop runs for about 60 frames before the step continues.
			while (time < 1f)
			{
				time += TimeManager.deltaTime();
				yield return null;
			}
		}

		/// <summary>
		/// Step 00 repeats the shared opening inline instead of calling TurorialStartCmnAct, then
		/// shows two texts, an information window and a third text, and ends when the footer's
		/// Ctrl_Ichu is clicked. callback_ always receives null here.
		/// </summary>
		public IEnumerator menuTutorial00(Action<ErrorObject> callback_)
		{
			ErrorObject err = null;
			bool wait = true;
			float time = 0f;
			AllSetActive(false);
			_tutorialMask.SetActive(true);
			_tutorial_DonotTouch.SetActive(true);
			_tutorialMenukumaPos.SetActive(true);
			yield return 0;
			_tutorial_DonotTouch.GetComponent<BoxCollider>().enabled = true;
			NoTouchManager.noTouchEnable(false);
			time = 0f;
			while (time < 1f)
			{
				time += TimeManager.deltaTime();
				yield return 0;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma11);
			menukuma02.play("In");
			// Waits until the speaker's animator layer 0 is in the On state; if the animator never
			// enters it, the step waits there indefinitely.
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			// Polled once per frame; yielding false, like yielding 0, just resumes on the next
			// frame, so the step advances on the first frame in which a release is seen.
			while (!IsTouchEnd())
			{
				yield return false;
			}
			// The text changes without replaying "In"; during the half-second pause taps are not
			// checked, so a quick double tap cannot dismiss both texts.
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma10);
			yield return new WaitForSeconds(0.5f);
			while (!IsTouchEnd())
			{
				yield return false;
			}
			// The bubble must reach the Off state before the window opens, so the window never
			// overlaps the speaker's exit animation.
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			bool windowWait = true;
			// The same winName is used to open the window and, from button 1's action, to close
			// it; the end action clears windowWait, and only then does the step continue.
			string winName = "tuto00Window";
			string title = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_WindowTitle_08);
			GameObject scrollObject = Resources.Load("Data/UI/Tutorial/Tutorial_LinkWinX_Lesson") as GameObject;
			WindowManager.scrollType boxScrollType = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> objButtons = new Dictionary<int, Action>
			{
				{
					1,
					delegate
					{
						WindowManager.close(winName);
					}
				}
			};
			Action end = delegate
			{
				windowWait = false;
			};
			WindowManager.boxOpenId31(winName, title, scrollObject, boxScrollType, objButtons, end);
			while (windowWait)
			{
				yield return 0;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma01);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMenuCmnFooter.SetActive(true);
			_ctrlIchu.SetActive(true);
			_ctrlScount.SetActive(false);
			ctrlIchuTouchArea.play("On");
			// The handler is registered on the MenuButtonClickAction of Ctrl_Ichu and runs on the
			// click, outside this coroutine; it changes the captured local wait, which ends the
			// loop below.
			Util.getComponentToObject<MenuButtonClickAction>(_ctrlIchu).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_ctrlIchu.SetActive(false);
				wait = false;
				ctrlIchuTouchArea.play("Off");
				_tutorialMenukumaPos.SetActive(false);
				// Reverses the noTouchEnable(false) made by the opening; in every step with a
				// click, the handler makes this call so input is restored before callback_ runs.
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 01 shows one text and then waits for a click on the Lesson control of the member
		/// top overlay; callback_ always receives null.
		/// </summary>
		public IEnumerator menuTutorial01(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma02);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			_tutorialMemberTop.SetActive(true);
			// The children are reached through a fresh scene lookup of the anchor, which
			// GameObject.Find finds only while it is active; Team and Change are hidden so only
			// Lesson can be tapped.
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Team").gameObject.SetActive(false);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Lesson").gameObject.SetActive(true);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Change").gameObject.SetActive(false);
			ctrlLessonTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberTop.transform.FindChild("Ctrl_Lesson").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				// The full-path Find succeeds because Ctrl_Lesson is still active when its own
				// click handler runs.
				GameObject.Find(kAnchorRightTop + "/Tutorial_MemberTop/Ctrl_Lesson").SetActive(false);
				ctrlLessonTouchArea.play("Off");
				wait = false;
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 02 shows one text, then clones the card-icon template under AnchorLeftTop and waits
		/// for a click on the clone; callback_ always receives null.
		/// </summary>
		public IEnumerator menuTutorial02(Action<ErrorObject> callback_, GameObject linkCardIconObj_)
		{
			yield return 0;
			PrideRia.Sys.Log("02はじまるよ");
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma03);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			// Fixed local position and scale for the clone under AnchorLeftTop; steps 04, 11, 13
			// and 24 use the same values, while step 23 uses its own under AnchorLeft.
			Vector3 loc = new Vector3(104f, -265f, 0f);
			Vector2 scale = new Vector2(0.65f, 0.65f);
			// The clone copies the template's inactive state left by AllSetActive, so it is
			// explicitly activated right after being placed.
			GameObject maskIcon = NGUITools.AddChild(GameObject.Find(kAnchorLeftTop), _tutorialCardIconList);
			maskIcon.transform.localPosition = loc;
			maskIcon.transform.localScale = scale;
			maskIcon.SetActive(true);
			GameObject obj = maskIcon.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			// A local wrapper for this clone's touch area; ctrlCardIconTouchArea cannot be used
			// because it points at the template, not the clone.
			MenuGameObject ctrl_TouchArea = new MenuGameObject(obj, list);
			ctrl_TouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(maskIcon.transform.FindChild("Ctrl_CardIcon").gameObject).clickAction(delegate
			{
				NoTouchManager.noTouchEnable(true);
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrl_TouchArea.play("Off");
				_tutorialCardIconList.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				// Each run of a card-icon step creates exactly one clone and removes it inside its
				// own click handler, so repeated steps do not pile up clones under the anchor.
				UnityEngine.Object.Destroy(maskIcon);
			});
			while (wait)
			{
				yield return 0;
			}
			// Unlike most steps, callback_ runs in the same frame in which the loop sees wait
			// cleared, without an extra yield.
			callback_(err);
		}

		/// <summary>
		/// Step 03 shows one text, then activates the lesson overlay and waits for a click on its
		/// Ctrl_LessonPanel; no touch-area animation is played for this target.
		/// </summary>
		public IEnumerator menuTutorial03(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma04);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberLesson.SetActive(true);
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberLesson.transform.FindChild("Ctrl_LessonPanel").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				wait = false;
				_tutorialMemberLesson.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 04 matches step 02 but also activates the template itself before wiring up the
		/// clone; callback_ always receives null.
		/// </summary>
		public IEnumerator menuTutorial04(Action<ErrorObject> callback_, GameObject linkCardIconObj_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma05);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			Vector3 loc = new Vector3(104f, -265f, 0f);
			Vector2 scale = new Vector2(0.65f, 0.65f);
			GameObject maskIcon = NGUITools.AddChild(GameObject.Find(kAnchorLeftTop), _tutorialCardIconList);
			maskIcon.transform.localPosition = loc;
			maskIcon.transform.localScale = scale;
			maskIcon.SetActive(true);
			_tutorialCardIconList.SetActive(true);
			GameObject obj = maskIcon.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			MenuGameObject ctrl_TouchArea = new MenuGameObject(obj, list);
			ctrl_TouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(maskIcon.transform.FindChild("Ctrl_CardIcon").gameObject).clickAction(delegate
			{
				NoTouchManager.noTouchEnable(true);
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrl_TouchArea.play("Off");
				_tutorialCardIconList.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				UnityEngine.Object.Destroy(maskIcon);
			});
			while (wait)
			{
				yield return 0;
			}
			callback_(err);
		}

		/// <summary>
		/// Step 05 shows one text, then waits for a click on the scout card list button, whose
		/// touch area is switched on and off around the click.
		/// </summary>
		public IEnumerator menuTutorial05(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma06);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialScoutCardList.SetActive(true);
			ctrlScoutCardBtnTouchArea.play("On");
			wait = true;
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialScoutCardList.transform.FindChild("Ctrl_Btn").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				wait = false;
				_tutorialScoutCardList.SetActive(false);
				ctrlScoutCardBtnTouchArea.play("Off");
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 06 ends on the member list button, and its handler also hides the mask and the
		/// blocker, so the overlay stops covering the screen after this step.
		/// </summary>
		public IEnumerator menuTutorial06(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma07);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(true);
			ctrlMemberBtnTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberListBtn.transform.FindChild("Ctrl_Btn").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrlMemberBtnTouchArea.play("Off");
				_tutorialMemberListBtn.SetActive(false);
				_tutorialMask.SetActive(false);
				_tutorial_DonotTouch.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 07 shows a text, restores input, sends tutorialRequest(3) and waits for the network
		/// to settle. On success it shows the reward window and waits for it to close; on failure
		/// it skips the window and passes the stored error to callback_.
		/// </summary>
		public IEnumerator menuTutorial07(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma08);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			// The connecting indicator stays on from the send until the network is no longer
			// active, and is turned off on both success and failure.
			LoadingCtlManager.connectingDraw(true);
			ItemList get_item_list_ = null;
			tutorialRequest tutorialRequest_ = new tutorialRequest(3);
			// Three callbacks are passed in order: success, failure, and an empty third delegate.
			NetworkManager.tutorialAccess(tutorialRequest_, delegate(TutorialUpdateData success)
			{
				// Both tutorial counters advance by one, for example from 5 to 6, and the first
				// reward entry under key "1" is kept for the window shown after the request.
				DataManager.userData.tutorial_id++;
				DataManager.tutorialId++;
				get_item_list_ = success.item_event_info.get_item_list["1"];
				DataManager.dataUpdate(success.item_save_info);
				// Clearing err here means a success reported after an earlier failure callback
				// still lets the reward window open.
				err = null;
				NetworkManager.end();
			}, delegate(ErrorObject failed_)
			{
				Action arg = delegate
				{
					NetworkManager.retryIdentity();
				};
				Action arg2 = delegate
				{
					NetworkManager.end();
				};
				err = failed_;
				// Error type 551 gets NetworkManager.end as its action and as the last window
				// callback; when errorAction returns 2, the window offers retryIdentity; any other
				// case ends the session.
				if (failed_.errorType == 551)
				{
					ErrorManager.openErrorWindow(failed_, arg2, null, null, delegate
					{
						NetworkManager.end();
					});
				}
				else if (ErrorManager.errorAction(failed_) == 2)
				{
					ErrorManager.openErrorWindow(failed_, arg, null, null, null);
				}
				else
				{
					ErrorManager.openErrorWindow(failed_, arg2, null, null, null);
				}
			}, delegate
			{
			});
			// The success path and the error window actions call NetworkManager.end; the step
			// waits here until isNetworkActive reports false.
			while (NetworkManager.isNetworkActive())
			{
				yield return 0;
			}
			LoadingCtlManager.connectingDraw(false);
			if (err == null)
			{
				Action action = null;
				bool windowWait = true;
				action = delegate
				{
					windowWait = false;
				};
				// The literal 2 is passed as the fourth constructor argument and again as the
				// second replacement string, while steps 15 and 26 take both values from
				// get_item_list_.num.
				EventGetRewardClass eventGetRewardClass_ = new EventGetRewardClass(get_item_list_.type, 1, 1, 2u, get_item_list_.id);
				// The item id is nullable; GetValueOrDefault turns null into 0 before it is looked
				// up as a card id.
				string card_name_ = StringIchuManager.getString(DataManager.cardIdToCharaInfo(get_item_list_.id.GetValueOrDefault()).chara_name_id);
				string[] array = new string[2]
				{
					card_name_,
					2.ToString()
				};
				string string_ = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Reward02_Window);
				string moji = Util.replaceMulti(string_, array);
				// The reward window lives on the MenuCmn object; init receives the action that
				// clears windowWait, and open shows it, so the loop below lasts until the window
				// calls that action.
				GameObject.Find("MenuCmn").GetComponent<EventGetRewardWindow>().init(eventGetRewardClass_, EventGetRewardWindow.titleType.kTutorial, moji, action);
				GameObject.Find("MenuCmn").GetComponent<EventGetRewardWindow>().open();
				while (windowWait)
				{
					yield return 0;
				}
			}
			// Receives null after a shown reward, or the failure's ErrorObject when the request
			// failed and no window was shown.
			callback_(err);
		}

		/// <summary>
		/// Step 08 shows one closing text and then hides the member list button, the mask, the
		/// blocker and the speaker root without waiting for any click.
		/// </summary>
		public IEnumerator menuTutorial08(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Lesson_Kuma09);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMask.SetActive(false);
			_tutorial_DonotTouch.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 09 follows step 00's pattern with the change texts and window (two texts around the
		/// window) and ends on a click of the footer's Ctrl_Ichu; it starts without the leading
		/// frame yield most steps have.
		/// </summary>
		public IEnumerator menuTutorial09(Action<ErrorObject> callback_)
		{
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma01);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			bool windowWait = true;
			string winName = "tuto00Window";
			string title = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_WindowTitle_09);
			GameObject scrollObject = Resources.Load("Data/UI/Tutorial/Tutorial_LinkWinX_Change") as GameObject;
			WindowManager.scrollType boxScrollType = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> objButtons = new Dictionary<int, Action>
			{
				{
					1,
					delegate
					{
						WindowManager.close(winName);
					}
				}
			};
			Action end = delegate
			{
				windowWait = false;
			};
			WindowManager.boxOpenId31(winName, title, scrollObject, boxScrollType, objButtons, end);
			while (windowWait)
			{
				yield return 0;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma02);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMenuCmnFooter.SetActive(true);
			_ctrlIchu.SetActive(true);
			_ctrlScount.SetActive(false);
			ctrlIchuTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_ctrlIchu).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_ctrlIchu.SetActive(false);
				wait = false;
				ctrlIchuTouchArea.play("Off");
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 10 is step 01 for the Change control: only Ctrl_Change stays active and its click
		/// ends the step.
		/// </summary>
		public IEnumerator menuTutorial10(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma03);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			_tutorialMemberTop.SetActive(true);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Team").gameObject.SetActive(false);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Lesson").gameObject.SetActive(false);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Change").gameObject.SetActive(true);
			ctrlChangeTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberTop.transform.FindChild("Ctrl_Change").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				GameObject.Find(kAnchorRightTop + "/Tutorial_MemberTop/Ctrl_Change").SetActive(false);
				ctrlChangeTouchArea.play("Off");
				wait = false;
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 11 repeats the card-icon pattern of step 04 with its own text.
		/// </summary>
		public IEnumerator menuTutorial11(Action<ErrorObject> callback_, GameObject linkCardIconObj_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma04);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			Vector3 loc = new Vector3(104f, -265f, 0f);
			Vector2 scale = new Vector2(0.65f, 0.65f);
			GameObject maskIcon = NGUITools.AddChild(GameObject.Find(kAnchorLeftTop), _tutorialCardIconList);
			maskIcon.transform.localPosition = loc;
			maskIcon.transform.localScale = scale;
			maskIcon.SetActive(true);
			_tutorialCardIconList.SetActive(true);
			GameObject obj = maskIcon.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			MenuGameObject ctrl_TouchArea = new MenuGameObject(obj, list);
			ctrl_TouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(maskIcon.transform.FindChild("Ctrl_CardIcon").gameObject).clickAction(delegate
			{
				NoTouchManager.noTouchEnable(true);
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrl_TouchArea.play("Off");
				_tutorialCardIconList.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				UnityEngine.Object.Destroy(maskIcon);
			});
			while (wait)
			{
				yield return 0;
			}
			callback_(err);
		}

		/// <summary>
		/// Step 12 uses the other speaker, menukuma01 and its label, before waiting for a click on
		/// the Ctrl_ChangePanel of the member change overlay.
		/// </summary>
		public IEnumerator menuTutorial12(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			// Text goes to _kuma01label here because menukuma01 is the one played; setting the
			// other label would leave this bubble's text unchanged.
			_kuma01label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma05);
			menukuma01.play("In");
			while (!menukuma01.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma01.play("Out");
			while (!menukuma01.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberChange.SetActive(true);
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberChange.transform.FindChild("Ctrl_ChangePanel").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				wait = false;
				_tutorialMemberChange.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 13 is the card-icon pattern plus activating the footer, so the footer stays visible
		/// behind the clone while the step waits.
		/// </summary>
		public IEnumerator menuTutorial13(Action<ErrorObject> callback_, GameObject linkCardIconObj_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma06);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			Vector3 loc = new Vector3(104f, -265f, 0f);
			Vector2 scale = new Vector2(0.65f, 0.65f);
			GameObject maskIcon = NGUITools.AddChild(GameObject.Find(kAnchorLeftTop), _tutorialCardIconList);
			maskIcon.transform.localPosition = loc;
			maskIcon.transform.localScale = scale;
			maskIcon.SetActive(true);
			_tutorialCardIconList.SetActive(true);
			_tutorialMenuCmnFooter.SetActive(true);
			GameObject obj = maskIcon.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			MenuGameObject ctrl_TouchArea = new MenuGameObject(obj, list);
			ctrl_TouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(maskIcon.transform.FindChild("Ctrl_CardIcon").gameObject).clickAction(delegate
			{
				NoTouchManager.noTouchEnable(true);
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrl_TouchArea.play("Off");
				_tutorialCardIconList.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				UnityEngine.Object.Destroy(maskIcon);
			});
			while (wait)
			{
				yield return 0;
			}
			callback_(err);
		}

		/// <summary>
		/// Step 14 waits on the member list button, and its handler hides the mask and the blocker
		/// as well.
		/// </summary>
		public IEnumerator menuTutorial14(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma07);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(true);
			ctrlMemberBtnTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberListBtn.transform.FindChild("Ctrl_Btn").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrlMemberBtnTouchArea.play("Off");
				_tutorialMemberListBtn.SetActive(false);
				_tutorialMask.SetActive(false);
				_tutorial_DonotTouch.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 15 follows step 07's request and reward flow with tutorialRequest(4) and its own
		/// reward text.
		/// </summary>
		public IEnumerator menuTutorial15(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma08);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			LoadingCtlManager.connectingDraw(true);
			ItemList get_item_list_ = null;
			tutorialRequest tutorialRequest_ = new tutorialRequest(4);
			NetworkManager.tutorialAccess(tutorialRequest_, delegate(TutorialUpdateData success)
			{
				DataManager.userData.tutorial_id++;
				DataManager.tutorialId++;
				get_item_list_ = success.item_event_info.get_item_list["1"];
				DataManager.dataUpdate(success.item_save_info);
				err = null;
				NetworkManager.end();
			}, delegate(ErrorObject failed_)
			{
				Action arg = delegate
				{
					NetworkManager.retryIdentity();
				};
				Action arg2 = delegate
				{
					NetworkManager.end();
				};
				err = failed_;
				if (failed_.errorType == 551)
				{
					ErrorManager.openErrorWindow(failed_, arg2, null, null, delegate
					{
						NetworkManager.end();
					});
				}
				else if (ErrorManager.errorAction(failed_) == 2)
				{
					ErrorManager.openErrorWindow(failed_, arg, null, null, null);
				}
				else
				{
					ErrorManager.openErrorWindow(failed_, arg2, null, null, null);
				}
			}, delegate
			{
			});
			while (NetworkManager.isNetworkActive())
			{
				yield return 0;
			}
			LoadingCtlManager.connectingDraw(false);
			if (err == null)
			{
				Action action = null;
				bool windowWait = true;
				action = delegate
				{
					windowWait = false;
				};
				// The reward count comes from the server item, and the same value fills the text,
				// for example a num of 300 appears in the text as "300".
				EventGetRewardClass eventGetRewardClass_ = new EventGetRewardClass(get_item_list_.type, 7, 1, get_item_list_.num, get_item_list_.id);
				string[] array = new string[1]
				{
					get_item_list_.num.ToString()
				};
				string string_ = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Reward03_Window);
				string moji = Util.replaceMulti(string_, array);
				GameObject.Find("MenuCmn").GetComponent<EventGetRewardWindow>().init(eventGetRewardClass_, EventGetRewardWindow.titleType.kTutorial, moji, action);
				GameObject.Find("MenuCmn").GetComponent<EventGetRewardWindow>().open();
				while (windowWait)
				{
					yield return 0;
				}
			}
			callback_(err);
		}

		/// <summary>
		/// Step 16 is a closing step like step 08: one text, then the overlay is hidden and input
		/// restored.
		/// </summary>
		public IEnumerator menuTutorial16(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Change_Kuma09);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMask.SetActive(false);
			_tutorial_DonotTouch.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 17 shows two texts around the scout window and ends on a click of the footer's
		/// Ctrl_Scout, with Ctrl_Ichu hidden.
		/// </summary>
		public IEnumerator menuTutorial17(Action<ErrorObject> callback_)
		{
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Scout_Kuma01);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			bool windowWait = true;
			string winName = "tuto00Window";
			string title = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_WindowTitle_12);
			GameObject scrollObject = Resources.Load("Data/UI/Tutorial/Tutorial_LinkWinX_Scout") as GameObject;
			WindowManager.scrollType boxScrollType = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> objButtons = new Dictionary<int, Action>
			{
				{
					1,
					delegate
					{
						WindowManager.close(winName);
					}
				}
			};
			Action end = delegate
			{
				windowWait = false;
			};
			WindowManager.boxOpenId31(winName, title, scrollObject, boxScrollType, objButtons, end);
			while (windowWait)
			{
				yield return 0;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Scout_Kuma02);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMenuCmnFooter.SetActive(true);
			_ctrlIchu.SetActive(false);
			_ctrlScount.SetActive(true);
			ctrlScoutTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_ctrlScount).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_ctrlScount.SetActive(false);
				wait = false;
				ctrlScoutTouchArea.play("Off");
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 18 waits on the scout list button; its handler hides the mask and the blocker
		/// together with the list.
		/// </summary>
		public IEnumerator menuTutorial18(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Scout_Kuma03);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			// No frame is yielded between the speaker reaching Off and the list appearing, unlike
			// most other steps.
			_tutorialScoutList.SetActive(true);
			ctrlScoutListBtnTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialScoutList.transform.FindChild("Ctrl_Btn").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_tutorialScoutList.SetActive(false);
				ctrlScoutListBtnTouchArea.play("Off");
				wait = false;
				_tutorialMask.SetActive(false);
				_tutorial_DonotTouch.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 19 shows the scout card list and the scout character list together, and waits on
		/// the card list button; its handler hides both lists.
		/// </summary>
		public IEnumerator menuTutorial19(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Scout_Kuma05);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			_tutorialScoutCardList.SetActive(true);
			_tutorialScoutChrList.SetActive(true);
			ctrlScoutCardBtnTouchArea.play("On");
			// Calls noTouchEnable(false) a second time, after the speaker has left, before waiting
			// for the button; the handler turns it back on.
			NoTouchManager.noTouchEnable(false);
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialScoutCardList.transform.FindChild("Ctrl_Btn").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_tutorialScoutCardList.SetActive(false);
				_tutorialScoutChrList.SetActive(false);
				ctrlScoutCardBtnTouchArea.play("Off");
				wait = false;
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 20 is a closing step like step 08 for the scout section.
		/// </summary>
		public IEnumerator menuTutorial20(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Scout_Kuma06);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMask.SetActive(false);
			_tutorial_DonotTouch.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 21 shows two texts around the team window, named "tuto21Window" so it does not
		/// share a name with the earlier windows, and ends on Ctrl_Ichu.
		/// </summary>
		public IEnumerator menuTutorial21(Action<ErrorObject> callback_)
		{
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma01);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			bool windowWait = true;
			string winName = "tuto21Window";
			string title = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_WindowTitle_10);
			GameObject scrollObject = Resources.Load("Data/UI/Tutorial/Tutorial_LinkWinX_Team") as GameObject;
			WindowManager.scrollType boxScrollType = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> objButtons = new Dictionary<int, Action>
			{
				{
					1,
					delegate
					{
						WindowManager.close(winName);
					}
				}
			};
			Action end = delegate
			{
				windowWait = false;
			};
			WindowManager.boxOpenId31(winName, title, scrollObject, boxScrollType, objButtons, end);
			while (windowWait)
			{
				yield return 0;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma02);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMenuCmnFooter.SetActive(true);
			_ctrlIchu.SetActive(true);
			_ctrlScount.SetActive(false);
			ctrlIchuTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_ctrlIchu).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_ctrlIchu.SetActive(false);
				wait = false;
				ctrlIchuTouchArea.play("Off");
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 22 is step 01 for the Team control: Lesson and Change are hidden and the Team click
		/// ends the step.
		/// </summary>
		public IEnumerator menuTutorial22(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma03);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			_tutorialMemberTop.SetActive(true);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Team").gameObject.SetActive(true);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Lesson").gameObject.SetActive(false);
			GameObject.Find(kAnchorRightTop).transform.FindChild("Tutorial_MemberTop/Ctrl_Change").gameObject.SetActive(false);
			ctrlTeamTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberTop.transform.FindChild("Ctrl_Team").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				GameObject.Find(kAnchorRightTop + "/Tutorial_MemberTop/Ctrl_Team").SetActive(false);
				ctrlTeamTouchArea.play("Off");
				wait = false;
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 23 shows two texts, a leader window and a third text, then clones the card icon
		/// under AnchorLeft at its own position and scale and waits for the click.
		/// </summary>
		public IEnumerator menuTutorial23(Action<ErrorObject> callback_, GameObject linkCardIconObj_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma04);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			// As in step 00, the second text replaces the first in the same bubble, and the
			// half-second pause stops one quick double tap from skipping both.
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma05);
			yield return new WaitForSeconds(0.5f);
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			bool windowWait = true;
			string winName = "tuto23Window";
			string title = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_WindowTitle_11);
			GameObject scrollObject = Resources.Load("Data/UI/Tutorial/Tutorial_LinkWinX_Leader") as GameObject;
			WindowManager.scrollType boxScrollType = WindowManager.scrollType.kScroll01;
			Dictionary<int, Action> objButtons = new Dictionary<int, Action>
			{
				{
					1,
					delegate
					{
						WindowManager.close(winName);
					}
				}
			};
			Action end = delegate
			{
				windowWait = false;
			};
			WindowManager.boxOpenId31(winName, title, scrollObject, boxScrollType, objButtons, end);
			while (windowWait)
			{
				yield return 0;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma06);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			Vector3 loc = new Vector3(375f, 30f, 0f);
			Vector2 scale = new Vector2(0.6f, 0.6f);
			GameObject maskIcon = NGUITools.AddChild(GameObject.Find(kAnchorLeft), _tutorialCardIconList);
			maskIcon.transform.localPosition = loc;
			maskIcon.transform.localScale = scale;
			maskIcon.SetActive(true);
			_tutorialCardIconList.SetActive(true);
			GameObject obj = maskIcon.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			MenuGameObject ctrl_TouchArea = new MenuGameObject(obj, list);
			ctrl_TouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(maskIcon.transform.FindChild("Ctrl_CardIcon").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrl_TouchArea.play("Off");
				_tutorialCardIconList.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				UnityEngine.Object.Destroy(maskIcon);
				// Here input is restored last, after the clone's Destroy, where the other
				// card-icon handlers restore it first; either way, it is restored before the loop
				// sees wait cleared.
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 24 repeats the standard card-icon pattern under AnchorLeftTop.
		/// </summary>
		public IEnumerator menuTutorial24(Action<ErrorObject> callback_, GameObject linkCardIconObj_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma07);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			Vector3 loc = new Vector3(104f, -265f, 0f);
			Vector2 scale = new Vector2(0.65f, 0.65f);
			GameObject maskIcon = NGUITools.AddChild(GameObject.Find(kAnchorLeftTop), _tutorialCardIconList);
			maskIcon.transform.localPosition = loc;
			maskIcon.transform.localScale = scale;
			maskIcon.SetActive(true);
			_tutorialCardIconList.SetActive(true);
			GameObject obj = maskIcon.transform.FindChild("Ctrl_CardIcon/Ctrl_TouchArea").gameObject;
			List<string> list = new List<string>();
			list.Add("TouchArea_Off");
			list.Add("TouchArea_On");
			MenuGameObject ctrl_TouchArea = new MenuGameObject(obj, list);
			ctrl_TouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(maskIcon.transform.FindChild("Ctrl_CardIcon").gameObject).clickAction(delegate
			{
				NoTouchManager.noTouchEnable(true);
				PrideRia.Sys.Log("click!");
				wait = false;
				ctrl_TouchArea.play("Off");
				_tutorialCardIconList.SetActive(false);
				_tutorialMenukumaPos.SetActive(false);
				UnityEngine.Object.Destroy(maskIcon);
			});
			while (wait)
			{
				yield return 0;
			}
			callback_(err);
		}

		/// <summary>
		/// Step 25 shows two texts in one bubble, then waits on the member list button; its handler
		/// leaves the mask and the blocker visible.
		/// </summary>
		public IEnumerator menuTutorial25(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			bool wait = true;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma08);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma09);
			yield return new WaitForSeconds(0.5f);
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(true);
			ctrlMemberBtnTouchArea.play("On");
			Util.getComponentToObject<MenuButtonClickAction>(_tutorialMemberListBtn.transform.FindChild("Ctrl_Btn").gameObject).clickAction(delegate
			{
				PrideRia.Sys.Log("click!");
				_tutorialMemberListBtn.SetActive(false);
				ctrlMemberBtnTouchArea.play("Off");
				wait = false;
				_tutorialMenukumaPos.SetActive(false);
				NoTouchManager.noTouchEnable(true);
			});
			while (wait)
			{
				yield return 0;
			}
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Step 26 follows step 07's request and reward flow with tutorialRequest(7) and its own
		/// reward text.
		/// </summary>
		public IEnumerator menuTutorial26(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma11);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			LoadingCtlManager.connectingDraw(true);
			ItemList get_item_list_ = null;
			tutorialRequest tutorialRequest_ = new tutorialRequest(7);
			NetworkManager.tutorialAccess(tutorialRequest_, delegate(TutorialUpdateData success)
			{
				DataManager.userData.tutorial_id++;
				DataManager.tutorialId++;
				get_item_list_ = success.item_event_info.get_item_list["1"];
				DataManager.dataUpdate(success.item_save_info);
				err = null;
				NetworkManager.end();
			}, delegate(ErrorObject failed_)
			{
				Action arg = delegate
				{
					NetworkManager.retryIdentity();
				};
				Action arg2 = delegate
				{
					NetworkManager.end();
				};
				err = failed_;
				if (failed_.errorType == 551)
				{
					ErrorManager.openErrorWindow(failed_, arg2, null, null, delegate
					{
						NetworkManager.end();
					});
				}
				else if (ErrorManager.errorAction(failed_) == 2)
				{
					ErrorManager.openErrorWindow(failed_, arg, null, null, null);
				}
				else
				{
					ErrorManager.openErrorWindow(failed_, arg2, null, null, null);
				}
			}, delegate
			{
			});
			while (NetworkManager.isNetworkActive())
			{
				yield return 0;
			}
			LoadingCtlManager.connectingDraw(false);
			if (err == null)
			{
				Action action = null;
				bool windowWait = true;
				action = delegate
				{
					windowWait = false;
				};
				// This step passes 3 and 2 as the second and third constructor arguments, where
				// step 15 passes 7 and 1 and step 07 passes 1 and 1; the count comes from num as
				// in step 15.
				EventGetRewardClass eventGetRewardClass_ = new EventGetRewardClass(get_item_list_.type, 3, 2, get_item_list_.num, get_item_list_.id);
				string[] array = new string[1]
				{
					get_item_list_.num.ToString()
				};
				string string_ = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Reward04_Window);
				string moji = Util.replaceMulti(string_, array);
				GameObject.Find("MenuCmn").GetComponent<EventGetRewardWindow>().init(eventGetRewardClass_, EventGetRewardWindow.titleType.kTutorial, moji, action);
				GameObject.Find("MenuCmn").GetComponent<EventGetRewardWindow>().open();
				while (windowWait)
				{
					yield return 0;
				}
			}
			callback_(err);
		}

		/// <summary>
		/// Step 27 is the last closing step: one text, then the member list button, the mask, the
		/// blocker and the speaker root are hidden and input is restored.
		/// </summary>
		public IEnumerator menuTutorial27(Action<ErrorObject> callback_)
		{
			yield return 0;
			ErrorObject err = null;
			yield return StartCoroutine(TurorialStartCmnAct());
			_kuma02label.text = StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_Team_Kuma12);
			menukuma02.play("In");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_On"))
			{
				yield return 0;
			}
			while (!IsTouchEnd())
			{
				yield return false;
			}
			menukuma02.play("Out");
			while (!menukuma02.animator.GetCurrentAnimatorStateInfo(0).IsName("Tutorial_Menukuma_Off"))
			{
				yield return 0;
			}
			yield return 0;
			_tutorialMemberListBtn.SetActive(false);
			_tutorialMask.SetActive(false);
			_tutorial_DonotTouch.SetActive(false);
			_tutorialMenukumaPos.SetActive(false);
			NoTouchManager.noTouchEnable(true);
			yield return 0;
			callback_(err);
		}

		/// <summary>
		/// Returns true only in a frame in which the left mouse button was released or the first
		/// touch (index 0) ended; either one is enough. Holding a press returns false, so a step
		/// advances on the release, not the press.
		/// </summary>
		private bool IsTouchEnd()
		{
			bool result = false;
			if (Input.GetMouseButtonUp(0))
			{
				result = true;
			}
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				result = true;
			}
			return result;
		}
	}
}
