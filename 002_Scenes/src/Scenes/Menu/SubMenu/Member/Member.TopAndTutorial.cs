/*
 * Builds the nested types behind the member submenu: a card-info helper that switches badge
 * objects on a card, a window base with its body data, small cache and sort records, the top
 * screen, and tutorial variants of the top, change, team and lesson screens. The top screen runs
 * as coroutines that yield false each frame and report progress through _process, _rator and
 * _ratorNext. Each tutorial subclass first drains its base coroutine and locks touch. It then
 * steps through a tutorial script and fires the button or action the script pointed at, so the
 * normal screen flow continues as if the player had tapped it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Scenes.Common;
using static LSE;
using PrideRia;

namespace Scenes.Menu.SubMenu.Member
{
    public partial class Member : SubMenuCommon
    {

		#region Interface

		/// <summary>
		/// Lifecycle contract for the submenu's views; root links each view back to the owning
		/// Member so it can reach shared UI, server and navigation.
		/// </summary>
		private interface IMember
		{
			Member root{get;set;}
			void awake();
			void init();
			void update();
			void viewChangeProcess(int type_);
			void backAction();
			void deActive();
			void viewFromWindow();
			void terminate();
			IEnumerator<bool> terminatePrepare();
			void uiOut();
			void newFlgBreak();
		}		
		
		#endregion
		
		#region Class

		/// <summary>
		/// Switches badge children on the card object _obj by key, using the owning Member's group
		/// textures and unit card list.
		/// </summary>
		private class MemberCardInfoClass : CardInfoClass
		{
			private Member _main;
			public MemberCardInfoClass(Member main_)
			{
				_main=main_;
			}
			public void group(ushort? val_)
			{
				// A null group uses texture index 0, so null and 0 show the same logo; the index
				// must lie inside _groupTexture.
				Util.getChildComp<UITexture>(_obj,"Ctrl_UnitLogo/UnitLogo_Img").mainTexture=_main._groupTexture[val_==null?(ushort)0:(val_.Value)];
				Active(_kCardInfoUnitLogo);
			}
			public void unitSet(long? val_)
			{
				// Only turns the set badge on when the card number is in the unit list; nothing
				// here turns it off.
				if(_main._unitCardNoList.Contains(val_))
				{
					Active(_kCardInfoSet);
				}
			}
			/// <summary>
			/// Shows a badge only for unique SD characters with LR or GR rarity; any other rarity
			/// leaves the card unchanged.
			/// </summary>
			public void uniqueSd(byte rarity_,ushort val_)
			{
				if(DataManager.cardIdToIsUniqueSdChr(val_))
				{
					switch(rarity_)
					{
						case (byte)ConstManager.rare.kLR:Active(_kCardInfoUniqueSdLE);break;
						case (byte)ConstManager.rare.kGR:Active(_kCardInfoUniqueSdGR);break;
					}
				}
			}
			
			/// <summary>
			/// Writes the value text and its colour index before making the label visible.
			/// </summary>
			private void TypeValue(string txt_,byte type_)
			{
				GameObject valObj = Util.getChild(_obj,"Ctrl_ValueLabel/LabelS_Value");
				valObj.GetComponent<UILabel>().text=txt_;
				valObj.GetComponent<UILabelColorContainer>().ApplyColorIndex=type_;
				Active(_kCardInfoValueLabel);
			}
			/// <summary>
			/// Finds the child by path on every call and activates it unless val_ is false.
			/// </summary>
			private void Active(string key_,bool val_=true)
			{
				Util.getChild(_obj,key_).SetActive(val_);
			}
		}
		
		#region Window
		
		/// <summary>
		/// Base for member windows; openWindow returns false unless a subclass overrides it.
		/// </summary>
		private class MemberWindowSC
		{
			protected bool _sequeEnd;
			public bool isEnter{get;set;}
			public MemberSubmitServer server{get;set;}
			public virtual bool openWindow()
			{return false;}
			/// <summary>
			/// Resets the enter and sequence flags and allows touch, so a reused window starts from
			/// a clean state.
			/// </summary>
			protected void Init()
			{
				isEnter=false;
				_sequeEnd=false;
				NoTouchManager.touchPermit=true;
			}
			/// <summary>
			/// Window content: either a prefab loaded from Data/UI/Member/ with an optional title,
			/// or a title and body text with no prefab.
			/// </summary>
			protected struct windowBodyData
			{
				public string title;
				public string body;
				public GameObject pref;
				public windowBodyData(enStr title_,string file_)
				{
					title=StringIchuManager.getString(title_);
					pref=ResourceManager.load<GameObject>("Data/UI/Member/"+file_);
					body=string.Empty;
				}
				public windowBodyData(string file_)
				{
					title=string.Empty;
					pref=ResourceManager.load<GameObject>("Data/UI/Member/"+file_);
					body=string.Empty;
				}
				public windowBodyData(enStr title_,enStr body_)
				{
					title=StringIchuManager.getString(title_);
					pref=null;
					body=StringIchuManager.getString(body_);
				}
			}
        }
		

		#endregion
		
		#region Main

        /// <summary>
        /// Texture pair; the one-argument form leaves sd null.
        /// </summary>
        private struct CacheStruct
        {
            public Texture icon;
            public Texture sd;
            public CacheStruct(Texture icon_,Texture sd_)
            {
                icon=icon_;
                sd=sd_;
            }
            public CacheStruct(Texture icon_)
            {
                icon=icon_;
                sd=null;
            }
        }

        /// <summary>
        /// Two-byte pair holding a sort key and its order.
        /// </summary>
        private struct SortStruct
        {
            public byte sort;
            public byte order;
            public SortStruct(byte sort_,byte order_)
            {
                sort=sort_;
                order=order_;
            }
        }


		#region MemberTop

		private partial class MemberTop : MemberSC
		{
			/// <summary>
			/// Runs base teardown first, then clears and nulls the new-icon list, so RatorInit
			/// cannot run again on this instance.
			/// </summary>
			public override void terminate ()
			{
				base.terminate ();
                _newIconList.Clear();
                _newIconList=null;
			}
			/// <summary>
			/// Yields nothing, so a caller waiting on it finishes at once.
			/// </summary>
			public override IEnumerator<bool> terminatePrepare()
			{
				yield break;
			}
            public override void newFlgBreak()
            {}
            /// <summary>
            /// Shows the screen and sets the title, then updates the new-icon animations. It loads
            /// the leader character and talk, plays the in-animations, waits for them, starts the
            /// talk, and ends with _process set to kBreak.
            /// </summary>
            protected virtual IEnumerator<bool> RatorInit()
            {
                _mgo.gameObj.SetActive(true);
                root.SetTitle(_kTitle);
                yield return false;
                // Every entry in the list plays In when new card numbers exist, otherwise it is
                // reset to Init.
                for(int i=0;i<_newIconList.Count;i++)
                {
                    Util.playAnimation(
                        Util.getChildComp<Animator>(_mgo.gameObj,_newIconList[i].name+"/NewIcon")
                        ,DataManager.newCardNoSimple()?Util.AnimationKey.kIn:Util.AnimationKey.kInit);
                }

                Util.playAnimation(
                    Util.getChildComp<Animator>(_mgo.gameObj,_newIconalbum.name+"/NewIcon")
                    ,(DataManager.newAlbumSimple()||DataManager.newCardidSimple())?Util.AnimationKey.kIn:Util.AnimationKey.kInit);

                Util.playAnimation(
                    Util.getChildComp<Animator>(_mgo.gameObj,_newIconGroup.name+"/NewIcon")
                    ,DataManager.newCardidSimple()?Util.AnimationKey.kIn:Util.AnimationKey.kInit);

                // Assumes the list holds at least two entries; the second carries the campaign
                // label.
                Util.getChild(_mgo.gameObj,_newIconList[1].name+"/LabelS_Fair")
                    .SetActive(DataManager.isOpenLessonCampaign());

				// Only the solo-json and scene-talk callbacks increment cnt; the leader load gets
				// an empty callback. After one callback cnt is 1 and the loop keeps waiting until
				// it reaches 2 and no resource is being created.
				int cnt=0;
				System.Action act=()=>{++cnt;};
								System.Action actd=()=>{};
				root.menuCommon.character.loadingAsync(DataManager.leaderCardInfo.card_id,actd,null);
                root.menuCommon.character.loadingSoloJsonAsync(DataManager.leaderCardInfo.card_id,act,null);
                root.menuCommon.character.createSceneTorkAsync(5001,act);
                while(cnt!=2||ResourceManager.isResourceCreate()){yield return false;}
				actd=null;

				yield return false;

                // Sets the title again once loading has finished.
                root.SetTitle(_kTitle);

                root.PlayAnimation(root.menuCommon.titlePanel,"In");
                root.PlayAnimation(root.menuCommon.statusPanel,"In");
                root.SetTopCharAnimation();
                root.menuCommon.footerPanelSlideCtrl();

                root.PlayAnimation(_mgo,"In");

                root.menuCommon.oneLineInfoPlay(kAnnounceKey,null,null);

                yield return false;
                // Talk starts only after every animation and the footer slide have ended.
                while(!root.isAllAnmEnd()||!root.menuCommon.isFooterAnimationEnd)
                {yield return false;}
				root.menuCommon.character.torkStart();

                _process=Process.kBreak;
                act=null;
                yield break;

            }

            /// <summary>
            /// Plays the out-animations and ends the character talk, then waits for the animations
            /// to finish. Only after that does it switch the bubble off, hide the top screen and
            /// switch to the view at index_.
            /// </summary>
            protected IEnumerator<bool> RatorMoveAction(int index_)
            {

                root.PlayAnimation(_mgo,"Out");
                root.PlayAnimation(root.menuCommon.Charactor01,"Out");
				root.menuCommon.character.torkEnd();
                yield return false;

                while(!root.isAllAnmEnd()){yield return false;}
                Util.playAnimation(root.menuCommon.fuki01.animator,Util.AnimationKey.kOff);
                root.menuCommon.fuki01.setAnimSts("Off");
                _mgo.gameObj.SetActive(false);
                root.SetInterface(index_);
                yield break;
            }
            
            /// <summary>
            /// A click is ignored when ToggleTouch(true) returns false; otherwise it plays the
            /// click sound and starts the move.
            /// </summary>
            private void ClickAction(int index_)
            {
                if(!root.ToggleTouch(true)){return;}
                ResidentCueManager.clickPlay();
                ClickActionRator (index_);
            }
			/// <summary>
			/// Replaces the running coroutine; the tutorial subclass overrides this to queue into
			/// _ratorNext instead.
			/// </summary>
			protected virtual void ClickActionRator(int index_)
			{
                _rator=RatorMoveAction(index_);
                _process=Process.kRator;
			}

            
            /// <summary>
            /// Binds a fixed view index so a button callback can call ClickAction with it.
            /// </summary>
            private class MemberTopActionClass
            {
                private MemberTop _main;
                private int _type;
                public MemberTopActionClass(MemberTop main_,int type_)
                {
                    _main=main_;
                    _type=type_;
                }
                public void action()
                {
                    _main.ClickAction(_type);
                }
            }

            /// <summary>
            /// Pairs a child object name with the view index it opens.
            /// </summary>
            private struct clickStrcut
            {
                public string name;
                public int index;
                public clickStrcut(string name_,int index_)
                {
                    name=name_;
                    index=index_;
                }
            }

        }
		
		#endregion
						
		#region MemberTutorialTop

		/// <summary>
		/// Tutorial ids 3, 4 and 7 select scripts 01, 10 and 22 and the first onClick of delegate
		/// entries 1, 2 and 0 respectively.
		/// </summary>
		private class MemberTutorialTop : MemberTop
		{
		    protected override IEnumerator<bool> RatorInit()
		    {
		        IEnumerator<bool> rator = base.RatorInit();
                while(rator.MoveNext())
                {yield return false;}

		        root.ToggleTouch(false);
		        // Overrides the kBreak the base coroutine left, so this coroutine keeps running
		        // through the tutorial script.
		        _process=MemberSC.Process.kRator;
		        IEnumerator r=null;
		        byte id=DataManager.tutorialId;
		        EventDelegate egate=null;
		        if(id==3)
		        {
		            r=root.menuCommon.tutorial.menuTutorial01(TutorialErrorAction);
		            egate=_delegateList[1].onClick[0];
		        }
		        else if(id==4)
		        {
		            r=root.menuCommon.tutorial.menuTutorial10(TutorialErrorAction);
		            egate=_delegateList[2].onClick[0];
		        }
		        else if(id==7)
		        {
		            r=root.menuCommon.tutorial.menuTutorial22(TutorialErrorAction);
		            egate=_delegateList[0].onClick[0];
		        }
				while(r.MoveNext())
		        {yield return false;}

		        // Executing the delegate performs the tap the tutorial pointed at, which continues
		        // into the chosen view.
		        egate.Execute();
		        egate=null;
		        yield break;
		    }
			/// <summary>
			/// Queues the move as the next coroutine with kRatorNext instead of replacing the
			/// running one.
			/// </summary>
			protected override void ClickActionRator(int index_)
			{
                _ratorNext=RatorMoveAction(index_);
                _process=MemberSC.Process.kRatorNext;
			}
			
		}
		#endregion
						
		#region MemberTutorialChange
		/// <summary>
		/// With no change target the flow runs script 12 and then action 1; with a target it runs
		/// script 14 and then the first submit-style button action.
		/// </summary>
		private class MemberTutorialChange : MemberChange
		{
			protected override IEnumerator<bool> RatorChangeView(int type_)
			{
		        IEnumerator<bool> rator = base.RatorChangeView(type_);
                while(rator.MoveNext()){yield return false;}
		        root.ToggleTouch(false);
		        _process=MemberSC.Process.kRator;
		        IEnumerator r=null;
		        // Read once and used for both the script choice and the follow-up action, so the
		        // two stay paired.
		        long? cno=_valClass.getChangeTarget;
		        if(cno==null)
		        {
		            r=root.menuCommon.tutorial.menuTutorial12(TutorialErrorAction);
		        }
		        else
		        {
		            r=root.menuCommon.tutorial.menuTutorial14(TutorialErrorAction);
		        }
				while(r.MoveNext()){yield return false;}

		        if(cno==null)
		        {
		            _actionList[1].action();
		        }
		        else
		        {
		            _scButtonActionList[0].action();
		        }
                yield break;
			}
			/// <summary>
			/// Runs scripts 15 and 16 in order, each drained fully, and only then gives touch back.
			/// </summary>
			protected override IEnumerator<bool> RatorResultAfter()
			{
				foreach(var r in
				      	new IEnumerator[]{
                        root.menuCommon.tutorial.menuTutorial15(TutorialErrorAction),
				      	root.menuCommon.tutorial.menuTutorial16(TutorialErrorAction),})
				{
					while(r.MoveNext()){yield return false;}
				}
                root.ToggleTouch(true);
                yield break;
			}
			protected override void ClickActionSetRator(IEnumerator<bool> rator_)
			{
                _ratorNext=rator_;
                _process=MemberSC.Process.kRatorNext;
			}
            /// <summary>
            /// At the end of the result the tutorial returns home instead of taking the normal next
            /// step.
            /// </summary>
            protected override void ResultEndNext()
            {
                root.MoveHome();
            }
		}
		#endregion
						
		#region MemberTutorialTeam	
		private class MemberTutorialTeam : MemberTeam
		{
		    protected override IEnumerator<bool>  RatorInit()
		    {
		        // Set before the base init runs, so the base sees the default name for team 1.
		        DataManager.mainUnit.unit_name=GetDefaultTeamName(1);
		        IEnumerator<bool> rator = base.RatorInit();
                while(rator.MoveNext()){yield return false;}
		        root.ToggleTouch(false);
		        _process=MemberSC.Process.kRator;
		        IEnumerator r = root.menuCommon.tutorial.menuTutorial23(TutorialErrorAction, null);				
		        while(r.MoveNext())
		        {yield return false;}

		        // Actions are keyed by the instance id of the object currently centred; entry 2 of
		        // that list is fired after script 23.
		        _actionList[GetCurrentCenterObject().GetInstanceID()][2].action();
		        yield break;
		    }
		    /// <summary>
		    /// After the view change, script 25 runs and then button action 4 is fired.
		    /// </summary>
		    protected override IEnumerator<bool> RatorViewChangeProcess(int type_)
		    {
		        IEnumerator<bool> rator = base.RatorViewChangeProcess(type_);
                while(rator.MoveNext()){yield return false;}
		        root.ToggleTouch(false);
		        _process=MemberSC.Process.kRator;
		        IEnumerator r = root.menuCommon.tutorial.menuTutorial25(TutorialErrorAction);
                while(r.MoveNext())
                {yield return false;}

                _buttonActionList[4].action();
                yield break;
		    }
		    /// <summary>
		    /// After auto-forming, the flow runs script 26, submits the tutorial-end request, runs
		    /// script 27 and moves to the title.
		    /// </summary>
		    protected override IEnumerator<bool>  RatorTeamAuto()
		    {
                IEnumerator<bool> rator = base.RatorTeamAuto();
                while(rator.MoveNext()){yield return false;}
                _process=MemberSC.Process.kRator;
		        IEnumerator r = root.menuCommon.tutorial.menuTutorial26(TutorialErrorAction);
				while(r.MoveNext())
		        {yield return false;}

				root._server.init(MemberSubmitServer.submitType.kTutorialEnd);
                // Polls submit each frame until it returns true.
                while(!root._server.submit()){yield return false;}
		        r=root.menuCommon.tutorial.menuTutorial27(TutorialErrorAction);				
				while(r.MoveNext())
		        {yield return false;}

		        root.MoveTitle();
                yield break;
		    }
			protected override void ClickActionSetRator(IEnumerator<bool> rator_)
			{
                _ratorNext=rator_;
                _process=MemberSC.Process.kRatorNext;
			}
			public override IEnumerator<bool> terminatePrepare()
			{
				// Commits team 1 before teardown; using disposes the enumerator once it is
				// drained.
				using(IEnumerator<bool> rator=RatorSubmitTeamCommit(1))
				{while(rator.MoveNext()){yield return false;}}
		        yield break;
			}
		}
		
		
		#endregion
		
		#region MemberTutorialLesson
		private class MemberTutorialLesson : MemberLesson
		{
			
			/// <summary>
			/// Touch overlay used on the lesson result; _isTouch marks when a screen tap is
			/// awaited.
			/// </summary>
			private Animator _animTouch;
			private GameObject _touchObj;
			private bool _isTouch;
			
			public override void awake()
			{
				base.awake();
				_touchObj=Util.getChild(root._mainObject,"AnchorBottom/Member_02LessonResult_Touch");
				_animTouch=Util.getChildComp<Animator>(_touchObj,"Ctrl_Touch/TouchScoreen");
				_isTouch=false;
			}
			public override void update()
			{
				base.update();
				// One screen tap creates the button action and clears the flag, so later taps do
				// nothing until ActiveTouchTex arms it again.
				if(_isTouch){if(root.IsTouchScreen()){_scBtnAction=new MemberSCButtonActionClass(this); _isTouch=false;}}
			}
			protected override IEnumerator<bool> RatorLessonView(int type_)
			{
		        IEnumerator<bool> rator = base.RatorLessonView(type_);
                while(rator.MoveNext()){yield return false;}
		        root.ToggleTouch(false);
		        _process=MemberSC.Process.kRator;
		        IEnumerator r=null;
				// With no lesson targets chosen the flow runs script 03 and then the first
				// delegate's click; otherwise it runs script 06 and then button action 1.
				bool decide=_valClass.getLessonTargetList.Count>0;
				if(!decide)
				{
		            r=root.menuCommon.tutorial.menuTutorial03(TutorialErrorAction);
				}
				else
				{
		            r=root.menuCommon.tutorial.menuTutorial06(TutorialErrorAction);
				}
				while(r.MoveNext()){yield return false;}
				
				if(!decide)
				{
					_delegateList[0].onClick[0].Execute();
				}
				else
				{
		            _scButtonActionList[1].action();
				}
				
                yield break;
			}
			protected override void ClickActionSetRator(IEnumerator<bool> rator_)
			{
                _ratorNext=rator_;
                _process=MemberSC.Process.kRatorNext;
			}
			/// <summary>
			/// Toggles the touch overlay in place of the base bottom area.
			/// </summary>
			protected override void BottomActive (bool val_)
			{
				_touchObj.SetActive(val_);
			}
			/// <summary>
			/// Left empty so no result button animation plays during the tutorial.
			/// </summary>
			protected override void PlayAnimationLessonResultButton (MenuGameObject mgo_, string key_)
			{
			}
			/// <summary>
			/// Plays the overlay's on-animation and arms update to wait for a tap.
			/// </summary>
			protected override void ActiveTouchTex()
			{
				Util.playAnimation(_animTouch,Util.AnimationKey.kOn);
				_isTouch=true;
			}
			/// <summary>
			/// Runs scripts 07 and 08 in order before giving touch back.
			/// </summary>
			protected override IEnumerator<bool> RatorAddAction ()
			{
				
				foreach(var r in
				      	new IEnumerator[]{
                        root.menuCommon.tutorial.menuTutorial07(TutorialErrorAction),
				      	root.menuCommon.tutorial.menuTutorial08(TutorialErrorAction),})
				{
					while(r.MoveNext()){yield return false;}
				}
                root.ToggleTouch(true);
                yield break;
			}
			/// <summary>
			/// Returns home and sets _process to kNone so no further coroutine runs.
			/// </summary>
			protected override void ButtonAction ()
			{
                root.MoveHome();
				_process=MemberSC.Process.kNone;
			}
			
		}
		
		#endregion
		
		#endregion
        	
		#endregion

    }
}
