/*
 * Runs the main menu as a host for named sub-scenes such as "Home", "Story", "Live", "Shop" and
 * "Event". Sub-scenes are loaded, activated and swapped through SceneTransitionManager from a
 * single coroutine state machine. PostActiveSceneRoot starts ProcessMain, which does one-time
 * wiring (app1stSetup), optionally loads the Tutorial scene, loads strings, activates the current
 * sub-scene and draws the background. It then loops between _kInit, _kMainLoop and _kWait until
 * isActive becomes false, and finally tears down and hands off to MenuSceneInfo.nextScene. Footer
 * button clicks call subSceneChange, which ends the current sub-scene script; the loop notices
 * isSceneEnd and swaps to MenuSceneInfo.nextSubScene. Update polls badge and band state for the
 * footer buttons, and the nested SoundCtl wraps one loaded cue sheet per BGM or voice channel.
 */
using PrideRia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Scenes.Common;
using Scenes.Menu.TutorialMenu;
using Scenes.Bg;

using Scenes.Menu.SubMenu.Friend;
using FadeManager = Scenes.Common.FadeManager;

namespace Scenes.Menu.CommonMenu {
    public class MenuCmn : IchuSetting {
		/// <summary>
		/// Wraps at most one cue sheet registered with SoundManager under _cueSheetName, plus the
		/// cue id last played from it. When delegateClass is set, play, stop, volume, playSecond,
		/// playSecondPair and isCueData forward to that instance instead of using this one's sheet.
		/// addBgmCueList, addCueList, release and the cueId property always act on this instance's
		/// own fields.
		/// </summary>
		public class SoundCtl {
			/// <summary>
			/// The loaded sheet's name serves two purposes: it is the key for skipping a reload of
			/// the same sheet, and it is the key passed to SoundManager.removeCueList when the
			/// sheet is dropped.
			/// </summary>
			private string _cueSheetName;
			private CueSheet _cueSheet;
			private string _cueId;
			/// <summary>
			/// Forwarding target; null means this instance plays its own cue sheet.
			/// </summary>
			public SoundCtl delegateClass { get; set; }
			public SoundCtl()
			{
				init();
			}
			/// <summary>
			/// Only clears references and does not stop or unregister a loaded sheet; use release
			/// for that. Because SoundCtl is nested, it also resets the outer class's static
			/// subSceneChangeShop and subSceneChangeShopMacaroon flags. It therefore runs on
			/// construction and on every InitSound call, five times per call.
			/// </summary>
			public void init()
			{
				delegateClass = null;
				_cueSheetName = null;
				_cueSheet = null;
				_cueId = null;
				subSceneChangeShop = false;
				subSceneChangeShopMacaroon = false;
			}
			/// <summary>
			/// Stops and unregisters the sheet before init runs. The order matters because init
			/// wipes _cueSheetName, which removeCueList needs as its key.
			/// </summary>
			public void release()
			{
				if(_cueSheet != null){
					_cueSheet.stop();
					_cueSheet = null;
					Scenes.Common.SoundManager.removeCueList(_cueSheetName);
				}
				init();
			}
			/// <summary>
			/// Loads a BGM sheet from DataManager.bgmDataPath and swaps it in only when the name
			/// differs from the loaded one. For example, calling it with "A" twice loads once; a
			/// later call with "B" stops and removes "A" first. On an ErrorObject it sets
			/// requiredInfoData.lostFileCheck to 1, persists that with requiredInfoUpdate, and
			/// rethrows the same object to the caller.
			/// </summary>
			public void addBgmCueList(string cueName_)
			{
				try{
					if(_cueSheetName != cueName_){
						if(_cueSheet != null){
							_cueSheet.stop();
							_cueSheet = null;
							Scenes.Common.SoundManager.removeCueList(_cueSheetName);
						}

						// The name is recorded only after addCueList returns, so a throwing load
						// leaves _cueSheetName unchanged.
						_cueSheet = Scenes.Common.SoundManager.addCueList(cueName_, false, DataManager.bgmDataPath(cueName_), 0xff);
						_cueSheetName = cueName_;
					}
				}catch(Scenes.Common.ErrorObject nullException){

					Sys.Log("欠損チェックを行う必要あり15");
                    DataManager.requiredInfoData.lostFileCheck = 1;
                    DataManager.requiredInfoUpdate();

					throw (nullException);
				}
			}
			/// <summary>
			/// Same swap-if-different logic as addBgmCueList, but the caller supplies the file path
			/// and the low flag, and 0 is passed as the last argument. Failure handling is
			/// identical: set the lost-file check flag, persist it, then rethrow.
			/// </summary>
			public void addCueList(string cueName_, bool low_, string filePath_)
			{
				try{
					if(_cueSheetName != cueName_){
						if(_cueSheet != null){
							Sys.Log("すでに読み込まれているキューを解放");
							_cueSheet.stop();
							_cueSheet = null;
							Scenes.Common.SoundManager.removeCueList(_cueSheetName);
						}
						Sys.Log("cueLoad");
						_cueSheet = Scenes.Common.SoundManager.addCueList(cueName_, low_, filePath_, 0);
						_cueSheetName = cueName_;
					}
				}catch(Scenes.Common.ErrorObject nullException){

					Sys.Log("欠損チェックを行う必要あり14");
                    DataManager.requiredInfoData.lostFileCheck = 1;
                    DataManager.requiredInfoUpdate();

					throw (nullException);
				}
			}
			/// <summary>
			/// Setting this does not start playback; the parameterless play() and the playSecond
			/// helpers read it.
			/// </summary>
			public string cueId{
				get{ return _cueId; }
				set{ _cueId = value;}
			}
			/// <summary>
			/// Starts the given cue only when the player is not already in Playing state. For
			/// example, play("b") while "a" is playing is ignored, and _cueId stays "a".
			/// </summary>
			public void play(string cueId_)
			{
				// A delegating instance forwards the cue id to its target.
				if(delegateClass != null){
					delegateClass.play(cueId_);
				}else if(isCueData() && _cueSheet.getPlayerState() != CriAtomExPlayer.Status.Playing){
					_cueId = cueId_;
					_cueSheet.play(_cueId, true);
				}
			}
			/// <summary>
			/// Replays the stored _cueId without checking player state, so it can restart a cue
			/// that is already playing. When delegating, it passes this instance's _cueId rather
			/// than the target's. With no stored id it does nothing.
			/// </summary>
			public void play()
			{
				Sys.Log("name:" + _cueSheetName + "    cueID:" + cueId);
				if(delegateClass != null){
					delegateClass.play(_cueId);
				}else if(isCueData()){
					Sys.Log("cueID2:");
					if(_cueId != null){
						Sys.Log("cueID3:");
						_cueSheet.play(_cueId, true);
					}
				}
			}
			public void stop()
			{
				if(delegateClass != null){
					delegateClass.stop();
				}else if(isCueData()){
					_cueSheet.stop();
				}
			}
			public void volume(float volume_)
			{
				if(delegateClass != null){
					delegateClass.volume(volume_);
				}else if(isCueData()){
					_cueSheet.volume(volume_);
				}
			}
            /// <summary>
            /// Returns a wait time in seconds: the current cue's length plus 3. For example, a 2.5
            /// s cue gives 5.5. When no cue data is loaded it returns waitTime_ (default 5). With
            /// cue data present, _cueId must be non-null, because ToString is called on it.
            /// </summary>
            public float playSecond(float waitTime_ = 5f)
			{
				if(delegateClass != null){
					return delegateClass.playSecond(waitTime_);
				}else if(isCueData ()){
					return _cueSheet.cueLength (_cueId.ToString ())+ 3f;
				}else{
					return waitTime_;
				}
			}
            /// <summary>
            /// Same as playSecond but with 1 second of padding instead of 3. A 2.5 s cue gives 3.5.
            /// </summary>
            public float playSecondPair(float waitTime_ = 5f)
			{
				if(delegateClass != null){
					return delegateClass.playSecondPair(waitTime_);
				}else if(isCueData ()){
					return _cueSheet.cueLength (_cueId.ToString ()) + 1f;
				}else{
					return waitTime_;
				}
			}
			/// <summary>
			/// With no delegate and no sheet the answer is false. Every playback method in this
			/// class uses this result as its guard before touching _cueSheet.
			/// </summary>
			public bool isCueData()
			{
				if(delegateClass != null){
					return delegateClass.isCueData();
				}else if(_cueSheet != null){
					return _cueSheet.isCueFile();
				}else{
					return false;
				}

			}
		}
        /// <summary>
        /// Static request flag for a footer badge refresh, consumed by footerNewUpdate. Awake
        /// clears it. It is raised after sub-scene start, when leaving the menu, and after the
        /// footer open/close animation.
        /// </summary>
        public static bool newfooterDataUpdate { get; set; }
        /// <summary>
        /// States of the ProcessMain loop. _kInit initialises and starts the current sub-scene,
        /// _kMainLoop waits for it to end and arranges the switch, and _kWait idles while the
        /// footer slide animation runs. Numbering starts at 1.
        /// </summary>
        private enum kStatus {
            _kInit = 1,
            _kMainLoop,
            _kWait,
        }
        /// <summary>
        /// Root GameObject of the active sub-scene. It is re-fetched after every switch and
        /// receives the "getDelegateObject" message.
        /// </summary>
        private GameObject _currentSubScene;
        public MenuGameObject allFooterPanel { get; private set; }
        public MenuGameObject footerPanel { get; private set; }
		private Ctrl_FooterPanel _ctrlFooterPanel;
		public MenuGameObject bg { get; private set; }
		public MenuGameObject titlePanel { get; private set; }
        private Ctrl_Title _ctrlTitle;

      
        public MenuGameObject announcePanel { get; private set; }
		public StatusObject statusPanel { get; private set; }
        public CharacterObject Charactor01 { get; private set; }
        public MenuGameObject CharactorCardButton { get; private set; }
        public MenuGameObject CharactorCardAnm { get; private set; }
        public MenuGameObject fuki01 { get; private set; }

        /// <summary>
        /// Handshake flag: cleared before an asynchronous step and waited on until it becomes true.
        /// After SendMessage("getDelegateObject"), and again at the end of a sub-scene switch, this
        /// class's own code does not set it, so those waits end only through the public setter.
        /// </summary>
        public bool isMessageEnd { get; set; }
        private MenuCmn.kStatus _Status;
        /// <summary>
        /// Chosen by subSceneChange. It makes the main loop fade out before terminating the
        /// sub-scene and fade in after the next one initialises.
        /// </summary>
        private bool _fade;
		/// <summary>
		/// When _fade is set, picks a white fade-out over a black one.
		/// </summary>
		private bool _fadeWhite;
        /// <summary>
        /// Set just before the loop so the first _kInit pass skips subSceneInit, which ProcessMain
        /// has already called once.
        /// </summary>
        private bool _menu1stIn;
		/// <summary>
		/// Set in Start and cleared after app1stSetup, so the one-time wiring runs only on the
		/// first ProcessMain.
		/// </summary>
		private bool _app1stIn;
        /// <summary>
        /// Set once the Tutorial scene is set up without error, so later sessions do not reload it.
        /// It is cleared when the Tutorial scene is removed at session end.
        /// </summary>
        private bool _tutorialEntry;
        private CharacterCmn _characterCmn;
        public CharacterCmn character {
            get { return _characterCmn; }
            private set { _characterCmn = value; }
        }

		private StatusCmn _statusCmn;

		public StatusCmn status{
			get{ return _statusCmn; }
			private set{ _statusCmn = value; }
		}
		/// <summary>
		/// While true, the _kMainLoop state does nothing, which suspends detection of the
		/// sub-scene's end.
		/// </summary>
		public bool interruptFlg{ get; set; }
		public bool fade{
			get{ return _fade; }
			set {
				_fade = value;
			}
		}

		/// <summary>
		/// Marks the Event sub-scene for removal on the next sub-scene switch. It is set when Event
		/// becomes the next sub-scene or when a footer button is pressed while Event exists.
		/// </summary>
		public bool eventSceneRemove{
			get;
			set;
		}
		/// <summary>
		/// While true, the Live, Shop and Member band updates in Update return early.
		/// </summary>
		public bool anotherEventTrans { get; set; }
		/// <summary>
		/// Last computed footer "new" badge states, filled by footerNewUpdate.
		/// </summary>
		private bool _newLive;
		private bool _newScout;
		private bool _newfriend;
		private bool _newMenbar;
		private bool _newStory;
        private bool _newShop;
        /// <summary>
        /// Returns null until app1stSetup has fetched the footer controller.
        /// </summary>
        public MenuButtonObject panelButtonIs(string name_)
        {
            if(_ctrlFooterPanel == null){
                return null;
            }
            return _ctrlFooterPanel.buttonIs(name_);
        }

        public Tutorial tutorial{ get; private set; }
        /// <summary>
        /// The five channels are created in app1stSetup, which ProcessMain runs before InitSound.
        /// Callers that use them earlier would hit null.
        /// </summary>
        public SoundCtl bgm{ get; private set; }
        public SoundCtl soloVoice{ get; private set; }
        public SoundCtl pairTellVoice{ get; private set; }
        public SoundCtl pairOthersVoice{ get; private set; }
        public SoundCtl pairMineVoice{ get; private set; }

		/// <summary>
		/// Static flags shared with sub-scenes. Of these, subSceneChangeLiveStart makes footer
		/// switches fade white and is cleared by every subSceneChange.
		/// </summary>
		public static bool subSceneChangeShop{ get; set; }
		public static bool subSceneChangeShopInEvent{ get; set; }
		public static bool subSceneChangeLiveStart{ get; set; }
        public static bool subSceneChangeShopMacaroon { get; set; }
        public static bool subSceneChangeShopSelectiveGift { get; set; }
        /// <summary>
        /// Set by a footer button click and cleared after the current sub-scene has terminated.
        /// </summary>
        public bool isClickAction { get; private set; }
        /// <summary>
        /// Band states last applied to the Live and Member buttons, so extraBandEnable is called
        /// only when the state changes.
        /// </summary>
        private bool _gfBoostBefore;
        private bool _lessonCampaignBefore;
        private AnnounceObject _announceObject;
        public bool isFadeDisabled { get; set; }
        public bool isFooterAnimationEnd { get; set; }

        public MenuCmn() { }

		private void Awake()
		{
            newfooterDataUpdate = false;
			anotherEventTrans = false;

		}

		/// <summary>
		/// Start runs once per component, so _app1stIn survives across repeated menu sessions and
		/// gates app1stSetup to the first one.
		/// </summary>
		void Start () {
            _app1stIn = true;
            _tutorialEntry = false;
            _gfBoostBefore = false;
            _lessonCampaignBefore = false;
		}

		/// <summary>
		/// Per-frame polling of footer badges and event, fair and lesson bands. It runs only after
		/// the tutorial has ended.
		/// </summary>
		void Update() {
			if( DataManager.isTutorialEnd() ){
                footerNewUpdate();
                GfBoostUpdate();
				FairUpdate();
                LessonCampaignUpdate();
			}
		}

		/// <summary>
		/// Drops the references to UI wrappers and controllers. Sound channels and the announce
		/// object are left as they are.
		/// </summary>
		void OnDestroy()
		{
			_currentSubScene = null;
			_ctrlFooterPanel = null;
            allFooterPanel = null;
       		footerPanel = null;
		    titlePanel = null;
		    bg = null;
            titlePanel = null;
            announcePanel = null;
			statusPanel = null;
			Charactor01 = null;
			character = null;
			fuki01 = null;
		}

        /// <summary>
        /// Acts only while a session is running. On resume it calls LpManager.recoveryReStart; on
        /// suspend it only logs.
        /// </summary>
        void OnApplicationPause (bool pauseStatus)// アプリケーションにPauseが発生した時に呼ばれる
		{
            if(isActive){
				if(pauseStatus){
					Sys.Log("サスペンド");
				}
				else {
					Sys.Log("レジューム");

					LpManager.recoveryReStart();
				}
			}
		}

		/// <summary>
		/// Begins a menu session only after the app's first setting is complete. It resets the fade
		/// choice and the state to _kInit before starting ProcessMain.
		/// </summary>
		private void PostActiveSceneRoot()
		{
			if(AppManager.is1stSettingEnd){
				_fade = false;
				_fadeWhite = false;
				Sys.Log("MenuCmn:PostActiveSceneRoot");
				_Status = kStatus._kInit;
				StartCoroutine(ProcessMain());
			}
		}

		/// <summary>
		/// Session coroutine. It reloads common atlases, performs one-time setup, runs the tutorial
		/// and error handling, activates the current sub-scene, and then runs the state loop. After
		/// the loop it terminates the sub-scene, clears strings, plays the exit animations, removes
		/// Tutorial, and ends the MenuCmn scene.
		/// </summary>
		private IEnumerator ProcessMain()
		{
			// Atlases are swapped first and a frame is yielded before unused assets are unloaded
			// and a GC is forced. This frees memory before the first-time setup runs.
			AtlasManager.AllAtlasUnLoad();
			AtlasManager.CommonAtlasTexLoad();
            yield return (null);

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

			if(_app1stIn){
				yield return(null);
				app1stSetup();
				_app1stIn = false;
			}
			yield return(null);
			        
			// iChuSettingFunc runs once, then again after AppManager.isCamera00Keep turns true.
			yield return (StartCoroutine(iChuSettingFunc()));
			while(!AppManager.isCamera00Keep){
				yield return (null);
			}
			yield return (StartCoroutine(iChuSettingFunc()));

			ErrorObject error = null;
			#region チュートリアル周り
			// Loads and activates the Tutorial scene only when the tutorial is unfinished and not
			// yet entered this session. Each request waits on its callback flag before the next
			// step.
			if(!DataManager.isTutorialEnd() && !_tutorialEntry){
				bool wait = true;
				SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Load, new List<string>{"Tutorial"}, delegate() {
					wait = false;
				});
				while(wait){
					yield return(null);
				}

				wait = true;
				SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, new List<string>{"Tutorial"}, delegate() {
					wait = false;
				});
                while(wait){
                    yield return(null);
                }

        	    wait = true;
        	    tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
        	    // The setup callback both reports the error and releases the wait. _tutorialEntry
        	    // is set only on success, so a failed setup is retried next session.
        	    tutorial.setup(delegate(ErrorObject e_) {
                    error = e_;
        	        wait = false;
        	    });
        	    while(wait){
        	        yield return(null);
        	    }
        	    if(error == null){
        	        _tutorialEntry = true;
        	    }
        	}

        	// Sound channels are reset only when no error occurred. This also clears the static
        	// shop flags through SoundCtl.init.
        	if(error == null){
        	    InitSound();
        	}
        	    
        	// Shows the error window. Only error action 1 installs an OK handler, which releases
        	// the wait and returns to Title. For any other action, nothing in this coroutine
        	// clears buttonClick.
        	if(error != null){
				Action ok = null;
				Action cancel = null;
				bool buttonClick = true;
				bool backConfirm = false;
				switch(ErrorManager.errorAction(error)){
				    case 1:
			    		ok = delegate() {
			    			backConfirm = true;
                            buttonClick = false;
			    		};
			    		break;
			    	default:
			    		break;
				}
				ErrorManager.openErrorWindow(error, ok, cancel, null, null);
				
				while(buttonClick){
				    yield return(null);
				}
				
				// Returning to Title ends the MenuCmn scene and stops this coroutine before any
				// sub-scene is activated.
				if(backConfirm){
                    MenuSceneInfo.nextScene = "Title";
					SceneControlManager.endSceneIs("MenuCmn")
						.gotoNextScene(null);
				    yield break;
			    }
			}
			#endregion

			// Strings are loaded before the sub-scene activates, so its setup can read them.
			// MenuStringClear undoes this at session end.
			MenuStringLoad();

            isMessageEnd = false;

            // The root object is looked up first, then the activation request is made. The
            // callback flips isMessageEnd when activation completes.
            _currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
            SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.currentSubScene, delegate() {
                isMessageEnd = true;
            });
            while(!isMessageEnd){
                yield return(null);
            }
            // Footer and sub-scene buttons are disabled while the sub-scene is prepared.
            buttonActive(false);
            yield return(null);

            isMessageEnd = false;
            _currentSubScene.SendMessage("getDelegateObject");

            while(!isMessageEnd){
                yield return(null);
            }
            
			error = null;
			// MenuBgSetting reports failures synchronously through this callback, so error is
			// final when the call returns.
			MenuBgSetting(delegate(ErrorObject e_) {
                error = e_;
            });
    
		    if(error != null){
                Action ok = null;
                Action cancel = null;
                bool buttonClick = true;
                bool backConfirm = false;
                switch(ErrorManager.errorAction(error)){
                    case 1:
                        ok = delegate() {
                            backConfirm = true;
                            buttonClick = false;
                        };
                        break;
                    default:
                        break;
                }
                ErrorManager.openErrorWindow(error, ok, cancel, null, null);
                
                while(buttonClick){
                    yield return(null);
                }
                    
                if(backConfirm){
                    MenuSceneInfo.nextScene = "Title";
                    SceneControlManager.endSceneIs("MenuCmn").gotoNextScene(null);
                    yield break;
                }
            }
            // The first subSceneInit happens here. _menu1stIn then prevents the loop's first
            // _kInit pass from calling it again.
            yield return (StartCoroutine(currentSubSceneScript.subSceneInit()));

			_ctrlFooterPanel.onButtonIs(MenuSceneInfo.currentSubScene);

			interruptFlg = false;
			// Status checks are reset and the status panel is activated before the first badge
			// refresh is requested.
			status.resetCheckRank();
			status.active = true;

			newfooterDataUpdate = true;

            // The entry fade-in is skipped when the app is heading to an event.
            if(!AppManager.isGoToEvent){
                yield return (StartCoroutine(FadeManager.whiteFadeInSync(1.5f)));
            }

            yield return (new WaitForSeconds(0.4f));

        	_menu1stIn = true;

            // Each iteration ends with a one-frame yield. The loop exits after
            // subSceneEndNextSceneIs sets isActive to false.
            isActive = true;
            while(isActive){

                switch(_Status){
                    case kStatus._kInit:
                        if(_menu1stIn){
                            _menu1stIn = false;
                        }else{
							yield return (StartCoroutine(currentSubSceneScript.subSceneInit ()));
							if(_fade){
								_fade = false;
								yield return (StartCoroutine(FadeManager.whiteFadeInSync(1.5f)));
							}
                        }

						yield return (StartCoroutine(currentSubSceneScript.subSceneStart ()));
                        _Status = kStatus._kMainLoop;
                        break;

                    case kStatus._kMainLoop:
                        if(interruptFlg){
                            break;
                        }
                        // The sub-scene has ended. The order is: optional fade-out, terminate the
                        // script, unload assets and collect, then request the switch to
                        // MenuSceneInfo.nextSubScene.
                        if(currentSubSceneScript.isSceneEnd){
							if(_fade){
								if(!_fadeWhite){
									yield return (StartCoroutine(FadeManager.blackFadeOutSync(1.5f)));
								}else{
									yield return (StartCoroutine(FadeManager.whiteFadeOutSync(1.5f)));
								}
							}
							yield return (StartCoroutine(currentSubSceneScript.subSceneTerminate ()));

							Resources.UnloadUnusedAssets();
							yield return (null);
							System.GC.Collect();
							yield return (null);

							// Cleared so that buttonActive and the back button stop reaching the
							// old script until the next one is assigned.
							currentSubSceneScript = null;
                            isClickAction = false;
                            isMessageEnd = false;

							// With EventRapData.isActiveCancel set, the next sub-scene is
							// activated directly, and the current one is not inactivated.
							if( global::Common.RapData.EventRapData.isActiveCancel ){
								SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.nextSubScene, delegate() {
									_ctrlFooterPanel.onButtonIs(MenuSceneInfo.nextSubScene);
									MenuSceneInfo.currentSubScene = MenuSceneInfo.nextSubScene;
									_currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
									
									_currentSubScene.SendMessage("getDelegateObject");
									
									_Status = kStatus._kInit;
		                        });
							}else{
		                        // Otherwise the current sub-scene is inactivated first and the
		                        // talk and voices are stopped. Then one of four paths runs: remove
		                        // Event if it is current and flagged; activate or load Event if it
		                        // is next; remove a flagged Event left in the background; or
		                        // plainly activate. Every path ends the same way: highlight the
		                        // footer button, promote nextSubScene to current, re-fetch the
		                        // root, send getDelegateObject, and return to _kInit.
		                        SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Inactivate, MenuSceneInfo.currentSubScene, delegate() {
									character.torkEnd();
									menuVoiceStop();

		                            if(MenuSceneInfo.currentSubScene == "Event" && eventSceneRemove ){
		                                SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Remove, MenuSceneInfo.currentSubScene, delegate() {
		                                    SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.nextSubScene, delegate() {
		                                        _ctrlFooterPanel.onButtonIs(MenuSceneInfo.nextSubScene);
		                                        MenuSceneInfo.currentSubScene = MenuSceneInfo.nextSubScene;
		                                        _currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
		                                        
		                                        _currentSubScene.SendMessage("getDelegateObject");
		                                        
		                                        _Status = kStatus._kInit;
		                                    });
		                                });
		                            }else if(MenuSceneInfo.nextSubScene == "Event"){
		                                // Entering Event marks it for removal, so leaving it later
		                                // triggers the Remove request above.
		                                eventSceneRemove = true;
		                                if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
											SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.nextSubScene, delegate() {
												_ctrlFooterPanel.onButtonIs(MenuSceneInfo.nextSubScene);
												MenuSceneInfo.currentSubScene = MenuSceneInfo.nextSubScene;
												_currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
												
												_currentSubScene.SendMessage("getDelegateObject");
												
												_Status = kStatus._kInit;
											});
										}else{
											SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Load, MenuSceneInfo.nextSubScene, delegate() {
												SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.nextSubScene, delegate() {
													_ctrlFooterPanel.onButtonIs(MenuSceneInfo.nextSubScene);
													MenuSceneInfo.currentSubScene = MenuSceneInfo.nextSubScene;
													_currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
													
													_currentSubScene.SendMessage("getDelegateObject");
													
													_Status = kStatus._kInit;
												});
											});
										}
		                            }else{
		                                if(eventSceneRemove && SceneTransitionManager.GetInstance().IsExistScene ("Event")){
		                                    SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Remove, "Event", delegate() {
		                                        SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.nextSubScene, delegate() {
		                                            _ctrlFooterPanel.onButtonIs(MenuSceneInfo.nextSubScene);
		                                            MenuSceneInfo.currentSubScene = MenuSceneInfo.nextSubScene;
		                                            _currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
		                                            
		                                            _currentSubScene.SendMessage("getDelegateObject");
		                                            
		                                            _Status = kStatus._kInit;
		                                        });
		                                    });
		                                }else{
		                                    SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Activate, MenuSceneInfo.nextSubScene, delegate() {
		                                        _ctrlFooterPanel.onButtonIs(MenuSceneInfo.nextSubScene);
		                                        MenuSceneInfo.currentSubScene = MenuSceneInfo.nextSubScene;
		                                        _currentSubScene = SceneTransitionManager.GetInstance().GetRootSceneObj(MenuSceneInfo.currentSubScene);
		                                        
		                                        _currentSubScene.SendMessage("getDelegateObject");
		                                        
		                                        _Status = kStatus._kInit;
		                                    });
		                                }
		                            }
	                            });
                            }
	                        // isMessageEnd was cleared before the request, and the activation
	                        // callbacks set only _Status. This loop therefore resumes once the
	                        // flag is set through its public setter.
	                        while(!isMessageEnd){
	                            yield return(null);
	                        }
                        }
                        break;

                    // Set by the footer open/close button and reset to _kMainLoop by its animation
                    // callback. This keeps end detection paused during the slide.
                    case kStatus._kWait:
                        break;

                    default:
                        Sys.Assert(false, "Status Error");
                        break;
                }

                yield return(null);
            }

			// isFadeDisabled suppresses the exit fade once and is then reset for the next session.
			if(!isFadeDisabled){
				yield return (StartCoroutine(FadeManager.whiteFadeOutSync(1.5f)));
			}
			isFadeDisabled = false;

			if(currentSubSceneScript != null){
				yield return (StartCoroutine(currentSubSceneScript.sceneTerminate()));
			}

			_announceObject.isActive = false;
			MenuStringClear();

			// For these destinations, the footer and the status panel both play "Off". The
			// coroutine waits for both callbacks before continuing.
			if(MenuSceneInfo.nextScene == "InGame" || MenuSceneInfo.nextScene == "Adv" || MenuSceneInfo.nextScene == "Title"){
				bool wait = true;
				bool wait2 = true;
				play(allFooterPanel, "Off", delegate() { wait = false; } );
				play(statusPanel, "Off", delegate() { wait2 = false; } );

				while(wait || wait2){
					yield return (null);
				}

				// Going back to Title also clears the character's cached talk card ids.
				if(MenuSceneInfo.nextScene == "Title" && currentSubSceneScript.menuCommon != null && currentSubSceneScript.menuCommon.character != null){
					Sys.Log("会話キャッシュ削除");
					currentSubSceneScript.menuCommon.character.torkCardIdInit();
				}
			}

			//	ゲーム終了時、チュートリアルを解放
			currentSubSceneScript = null;

			// The Tutorial scene is removed if it is still present, which also resets tutorial and
			// _tutorialEntry for the next session.
			if(GameObject.Find("Tutorial")){
				bool wait4 = true;

				SceneTransitionManager mana = SceneTransitionManager.GetInstance();
				mana.SetRequest(SceneTransitionManager.enRequestType.Remove, new List<string>{"Tutorial"}, delegate() {
					wait4 = false;
				});
				while(wait4){
				    yield return(null);
				}
                tutorial = null;
        	    _tutorialEntry = false;

			}

			
			SceneControlManager.endSceneIs("MenuCmn").gotoNextScene(null);

            
			yield break;
		}


		/// <summary>
		/// Draws the menu background only if one is not already drawn; if it is, the delegate is
		/// never called. Any SystemException during load or draw is turned into ErrorObject(10000)
		/// and passed to errorDelegate_ after the attempt.
		/// </summary>
		private void MenuBgSetting(Action<ErrorObject> errorDelegate_)
		{
			if( CommonBg.isMenuBgDraw() == false ){

				ErrorObject errObject = null;

				// Used for the default background. backGroundAnimSetting 0 loads the normal asset
				// with CommonBg.load. Any other value loads the light variant with loadInResource.
				// Both draw under the same key at scale 1.0.
				Action<string, string, string, string> bgSet = delegate(string key_, string path_, string keyLight_, string pathLight_) {
					try{
						if(DataManager.optionData.backGroundAnimSetting == 0){
							CommonBg.load(key_, path_);
							CommonBg.menuBgDraw(key_, 1.0f);
						}else{
							CommonBg.loadInResource(keyLight_, pathLight_);
							CommonBg.menuBgDraw(keyLight_, 1.0f);
						}
					}catch(SystemException){
						errObject = new ErrorObject(10000);
					}
				};

				// Used for a custom background. It matches bgSet except that the light variant is
				// also loaded with CommonBg.load.
				Action<string, string, string, string> bgFileSet = delegate(string key_, string path_, string keyLight_, string pathLight_) {
					try{
						if(DataManager.optionData.backGroundAnimSetting == 0){
							CommonBg.load(key_, path_);
							CommonBg.menuBgDraw(key_, 1.0f);
						}else{
							CommonBg.load(keyLight_, pathLight_);
							CommonBg.menuBgDraw(keyLight_, 1.0f);
						}
					}catch(SystemException){
						errObject = new ErrorObject(10000);
					}
				};

				// The custom background applies only after the tutorial has ended and when
				// DataManager reports one is set.
				if(DataManager.isTutorialEnd() && DataManager.isCustomMenuBg()){
					Sys.Log("差し替えBGあり");
					bgFileSet("menuBg", DataManager.currentCustomMenuBgData.abNormal, "menuBg", DataManager.currentCustomMenuBgData.abLight);
				}else{
					Sys.Log("通常BG");
					bgSet("menuBg", "MenuBg_0003", "menuBg", "Data/Img/MenuBg01/0001/MenuBg_0001");
				}

				if(errObject != null){
					errorDelegate_(errObject);
				}
				return;
			}

		}

		/// <summary>
		/// Starts the animation for key_. The anmProcess coroutine, which carries the completion
		/// callback, is started only when a callback is supplied.
		/// </summary>
		public void play(MenuGameObject obj_, string key_, Action delegate_ = null)
		{
			obj_.play(key_, delegate_);
			if(delegate_ != null){
				StartCoroutine(obj_.anmProcess());
			}
		}

		/// <summary>
		/// Toggles input on both the footer and the current sub-scene script, if one is assigned.
		/// </summary>
		public void buttonActive(bool active_)
		{
			_ctrlFooterPanel.buttonActive(active_);

			if(currentSubSceneScript != null){
				currentSubSceneScript.buttonActive(active_);
			}
		}

        /// <summary>
        /// If the whole footer is in and the inner panel is not closed, it slides the panel out and
        /// shows it closed; isFooterAnimationEnd stays false until that finishes. If the whole
        /// footer is off, it brings it in already closed, and isFooterAnimationEnd stays true. In
        /// any other state nothing is played.
        /// </summary>
        public void footerPanelSlideCtrl()
        {
            isFooterAnimationEnd = true;
            if(allFooterPanel.isAnmSts("In") && !footerPanel.isAnmSts("Close")){
                isFooterAnimationEnd = false;
                Sys.Log("フッタアニメ！");
                play(footerPanel, "Out", delegate() {
                    footerPanel.play("Close");
                    panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                    isFooterAnimationEnd = true;
                });
            }else if(allFooterPanel.isAnmSts("Off")){
                Sys.Log("フッタアニメ2！");
                play(allFooterPanel, "In");
                footerPanel.play("Close");
                panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
            }
        }
        /// <summary>
        /// フッターNEWデータアップデート
        /// </summary>
        public void footerNewUpdate()
		{
			// Runs only when a refresh is requested. While the tutorial is before step 3 and
			// unfinished, the request stays pending and is retried on every call.
			if(newfooterDataUpdate){
                if(DataManager.tutorialId >= 3 || DataManager.isTutorialEnd()){
            		Sys.Log("フッターNEWデータアップデート！");

					_newLive = DataManager.NewLive();
					_newScout = DataManager.NewHome(3);
					// The Friend badge shows when there is at least one new message or a new
					// approval.
					_newfriend = Friend.newMessage > 0 || Friend.isNewApproval ? true : false;
					_newMenbar = DataManager.NewMember();
					_newStory = DataManager.NewStory();
                    _newShop = DataManager.newShopSelectiveGift();

                    if(_ctrlFooterPanel != null){
						_ctrlFooterPanel.buttonIs("Scout").newIcon.play(_newScout ? "On" : "Off");
						_ctrlFooterPanel.buttonIs("Member").newIcon.play(_newMenbar ? "On" : "Off");
						_ctrlFooterPanel.buttonIs("Story").newIcon.play(_newStory ? "On" : "Off");
						_ctrlFooterPanel.buttonIs("Live").newIcon.play(_newLive ? "On" : "Off");
						_ctrlFooterPanel.buttonIs("Friend").newIcon.play(_newfriend ? "On" : "Off");
                        _ctrlFooterPanel.buttonIs("Shop").newIcon.play(_newShop ? "On" : "Off");

            		}

            		// The request is consumed even if the footer controller is not yet available.
            		newfooterDataUpdate = false;
                }
			}
		}
        /// <summary>
        /// ブーストチケットアップデート
        /// </summary>
        private void GfBoostUpdate()
        {
            // The event time manager is updated on every call, before the early returns.
            Scenes.Event.EventTimeManager.getInstance().update();

            if(_ctrlFooterPanel == null){
                return;
            }

            if ( anotherEventTrans ) {
                return;
            }

            bool active = DataManager.isEventGfBoost();

			// Edge-triggered: extraBandEnable runs only when the value changes. For example, going
			// false to true calls it once with true, and later frames with true do nothing.
			if(active != _gfBoostBefore){
            _ctrlFooterPanel.buttonIs("Live").extraBandEnable(active);
				_gfBoostBefore = active;
			}
        }
        /// <summary>
        /// フェアアップデート
        /// </summary>
        private void FairUpdate()
		{
			// フッターの「ショッピング」ボタンにある赤いバンドを表示するか確認する

			if (_ctrlFooterPanel == null) {
				return;
			}
			if ( anotherEventTrans ) {
				return;
			}

			//	フェアが開催されているならバンドを表示する
			//		ガチャ、交換所開放条件チェック済み
			DataManager.updateFair(
				delegate(bool active_) {
                    _ctrlFooterPanel.buttonIs("Shop").extraBandEnable(active_);
				});
		}
        /// <summary>
        /// レッスンキャンペーンアップデート
        /// </summary>
        private void LessonCampaignUpdate()
        {
            if(_ctrlFooterPanel == null){
                return;
            }

            if ( anotherEventTrans ) {
                return;
            }

            bool active = DataManager.isOpenLessonCampaign();

			if(active != _lessonCampaignBefore){
            _ctrlFooterPanel.buttonIs("Member").extraBandEnable(active);
				_lessonCampaignBefore = active;
			}
        }

        /// <summary>
        /// Hides the footer, status, announce and character objects for one frame, re-enables them,
        /// and waits one more frame.
        /// </summary>
        public IEnumerator commonAnmResetProcess()
        {
            allFooterPanel.gameObj.SetActive(false);
            statusPanel.gameObj.SetActive(false);

            announcePanel.gameObj.SetActive(false);

            statusPanel.gameObj.SetActive(false);

            Charactor01.gameObj.SetActive(false);

            yield return(null);

            allFooterPanel.gameObj.SetActive(true);
            statusPanel.gameObj.SetActive(true);

            announcePanel.gameObj.SetActive(true);

            statusPanel.gameObj.SetActive(true);

            Charactor01.gameObj.SetActive(true);


            yield return(null);
        }


		/// <summary>
		/// Leaves the menu for another scene. It records the target, ends the current sub-scene,
		/// and clears isActive so the ProcessMain loop exits after its current iteration.
		/// </summary>
		public void subSceneEndNextSceneIs(string nextScene_)
		{
			MenuSceneInfo.nextScene = nextScene_	;
			currentSubSceneScript.subSceneEnd();
			isActive = false;

            newfooterDataUpdate = true;
		}

		/// <summary>
		/// Requests a switch between sub-scenes. It stores the fade choice, disables input, ends
		/// the current script and records the target; the main loop then sees isSceneEnd and
		/// performs the switch. It clears subSceneChangeLiveStart so the forced fade applies to one
		/// switch only.
		/// </summary>
		public void subSceneChange(string nextSubScene_, bool fade_ = false, bool fadeColorWhilte_ = false)
		{
			
			_fade = fade_;
			_fadeWhite = fadeColorWhilte_;

			buttonActive(false);
			currentSubSceneScript.subSceneEnd();
			MenuSceneInfo.nextSubScene = nextSubScene_;

			subSceneChangeLiveStart = false;

		}

		/// <summary>
		/// One-time wiring. It builds MenuGameObject wrappers from hierarchy paths under "MenuCmn",
		/// each with an ordered list of animation keys, and obtains the character and status
		/// components from the MenuCmn object, calling setup(this) on each. It then attaches click
		/// handlers to the footer and back buttons and creates the five sound channels.
		/// </summary>
		private void app1stSetup()
        {
            string anchorName =
                "MenuCmn/" +
                    MenuCmnConst.kAnchorBottom + "/MenuCmn_FooterPanel";
            List<string> keyList = new List<string> {
                MenuCmnConst.kFooterAllOff,     // 0
                MenuCmnConst.kFooterAllIn,     // 1
                MenuCmnConst.kFooterAllOut     // 2
            };
            allFooterPanel = new MenuGameObject(anchorName, keyList);


            // The inner footer panel lives under the whole-footer path, so its path extends the
            // previous anchorName.
            anchorName =
                anchorName + "/Ctrl_FooterPanel";
            keyList = new List<string> {
                MenuCmnConst.kFooterOpen,     // 0
                MenuCmnConst.kFooterOut,     // 1
                MenuCmnConst.kFooterIn,     // 2
                MenuCmnConst.kFooterClose     // 3
            };
            footerPanel = new MenuGameObject(anchorName, keyList);


            anchorName =
                "MenuCmn/" +
                    MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel";
            keyList = new List<string> {
                MenuCmnConst.kTitlePanelOff,     // 0
                MenuCmnConst.kTitlePanelIn,     // 1
                MenuCmnConst.kTitlePanelOut     // 2
            };
            titlePanel = new MenuGameObject(anchorName, keyList);

			#region kAn
			anchorName =
				"MenuCmn/" +
				MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel";
			keyList = new List<string> {
				MenuCmnConst.kAnnounceBasePanelOff,     // 0
				MenuCmnConst.kAnnounceBasePanelIn,     // 1
				MenuCmnConst.kAnnounceBasePanelOut     // 2
			};
			announcePanel = new MenuGameObject(anchorName, keyList);

            #endregion

			_announceObject = new AnnounceObject(
                "MenuCmn/" +
	            MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel/" + 
				"Ctrl_Announce/AnnouncePanel/Ctrl_Announce/",
				"MenuCmn/" +
				MenuCmnConst.kAnchorLeftTop + "/MenuCmn_AnnouncePanel/" + 
				"Ctrl_Announce/AnnouncePanel/Ctrl_Announce/LabelS_Announce",
                new List<string>{
					MenuCmnConst.kHomeAnnouncePanelOn, MenuCmnConst.kHomeAnnouncePanelOff});

            anchorName =
                "MenuCmn/" +
                MenuCmnConst.kAnchorCenter + "/MenuCmn_Card";
            CharactorCardButton = new MenuGameObject(anchorName, null);
            anchorName =
                "MenuCmn/" +
                MenuCmnConst.kAnchorTop + "/MenuCmn_Chr01";
            keyList = new List<string> {
                MenuCmnConst.kCardIn,     // 0
                MenuCmnConst.kCardOff,     // 1
                MenuCmnConst.kCardOn,     // 2
                MenuCmnConst.kCardOut,     // 3
            };
            CharactorCardAnm = new MenuGameObject(anchorName, keyList);


            // CharacterCmn and StatusCmn sit on the MenuCmn object itself. Their setup must run
            // before fuki01, Charactor01 and statusPanel are read from them.
            character = GameObject.Find("MenuCmn").GetComponent<CharacterCmn>();
            character.setup(this);
            fuki01 = character.serifFrame;
            Charactor01 = character.characterObject;

            status = GameObject.Find("MenuCmn").GetComponent<StatusCmn>();
            status.setup(this);
            statusPanel = status.statusObj;

            _ctrlFooterPanel = footerPanel.gameObj.GetComponent<Ctrl_FooterPanel>();
            _ctrlTitle = GameObject.Find("MenuCmn/" +
                    MenuCmnConst.kAnchorLeftTop + "/MenuCmn_TitlePanel/Ctrl_Title").GetComponent<Ctrl_Title>();
            // Each footer button is ignored when its sub-scene is already current. If an Event
            // scene exists, it marks Event for removal and switches with a white fade. After a
            // live start it also fades white. Otherwise it switches with no fade.
            _ctrlFooterPanel.buttonIs("Home").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Home"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Home");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Home", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Home", true, true);
						}else{
							subSceneChange("Home");
						}
                    }
                });
            _ctrlFooterPanel.buttonIs("Story").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Story"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Story");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Story", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Story", true, true);
						}else{
							subSceneChange("Story");
						}
                    }
                });
            _ctrlFooterPanel.buttonIs("Live").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Live"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Live");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Live", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Live", true, true);
						}else{
							subSceneChange("Live");
						}
                    }
                });
            _ctrlFooterPanel.buttonIs("Member").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Member"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Member");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Member", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Member", true, true);
						}else{
							subSceneChange("Member");
						}
                    }
                });
            _ctrlFooterPanel.buttonIs("Scout").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Scout"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Scout");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Scout", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Scout", true, true);
						}else{
							subSceneChange("Scout");
						}
                    }
                });
            _ctrlFooterPanel.buttonIs("Shop").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Shop"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Shop");

                        if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Shop", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Shop", true, true);
						}else{
							subSceneChange("Shop");
						}
                    }
                });
            _ctrlFooterPanel.buttonIs("Friend").button.clickAction(
                delegate() {
					if(MenuSceneInfo.currentSubScene != "Friend"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Friend");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Friend", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Friend", true, true);
						}else{
							subSceneChange("Friend");
						}
					}
                
                });
            _ctrlFooterPanel.buttonIs("Etc").button.clickAction(
                delegate() {
                    if(MenuSceneInfo.currentSubScene != "Etc"){
                        isClickAction = true;
                        _ctrlFooterPanel.onButtonIs("Etc");
						if(SceneTransitionManager.GetInstance().IsExistScene ("Event")){
							eventSceneRemove = true;
							subSceneChange("Etc", true, true);
						}else if(subSceneChangeLiveStart){
							subSceneChange("Etc", true, true);
						}else{
							subSceneChange("Etc");
						}
                    }
                });
            // Toggles the inner footer panel. From no state or "Open" it slides out to "Close";
            // otherwise it slides in to "Open", swapping the button sprite to match. Input is
            // disabled and the loop parked in _kWait until the animation callback restores
            // _kMainLoop, re-enables input and requests a badge refresh.
            _ctrlFooterPanel.buttonIs("closeOpenButton").button.clickAction(
                delegate() {
                    buttonActive(false);
                    if(footerPanel.isAnmSts(null) || footerPanel.isAnmSts("Open")){
                        ResidentCueManager.menuSePlay(1);
                    play(footerPanel, "Out", delegate() {
                        footerPanel.play("Close");
                            _ctrlFooterPanel.buttonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
                            _Status = MenuCmn.kStatus._kMainLoop;
                            buttonActive(true);

							newfooterDataUpdate = true;
                        });
                    }else{
                        ResidentCueManager.menuSePlay(1);
                    play(footerPanel, "In", delegate() {
                        footerPanel.play("Open");
                            _ctrlFooterPanel.buttonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_0");
                            _Status = MenuCmn.kStatus._kMainLoop;
                            buttonActive(true);

							newfooterDataUpdate = true;
                        });
                    }
                    _Status = kStatus._kWait;
                });

            // The back button is forwarded to whichever sub-scene script is current, if any.
            _ctrlTitle.buttonIs("Btn_Back").button.clickAction(
                delegate() {
                    if(currentSubSceneScript != null){
                        currentSubSceneScript.backButtonAciton();
                    }
                });
            // The channels start unloaded. Sub-scenes load cue sheets into them, and InitSound and
            // menuVoiceInit reset them.
            bgm = new SoundCtl();
            soloVoice = new SoundCtl();
            pairMineVoice = new SoundCtl();
            pairTellVoice = new SoundCtl();
            pairOthersVoice = new SoundCtl();

            CharactorCardButton.gameObj.SetActive (false);
		}
        /// <summary>
        /// Drives the ProcessMain loop. It also gates the pause and resume handling.
        /// </summary>
        public bool isActive { get; set; }

        /// <summary>
        /// Assigned from outside this class, with reads kept private. ProcessMain clears it after
        /// each terminate and at session end.
        /// </summary>
        public SubMenuBase currentSubSceneScript
        {
            private get;
            set;
        }


        #region one line info system


        /// <summary>
        /// Each one-line info method works on the given AnnounceObject or, when that is null, on
        /// the default one. The assert always checks the default, even when an override is passed.
        /// </summary>
        public void oneLineInfoEntry(Dictionary<string, string> info_, AnnounceObject delegate_ = null)
        {
			Sys.Assert(_announceObject != null, "_announceObject is null");

            AnnounceObject announce = delegate_ == null ? _announceObject : delegate_;

            announce.setting(info_);
        }
        /// <summary>
        /// The announce's mainProcess coroutine is started only if the announce is not already
        /// active. isActive is set first, so repeated calls do not start a second loop.
        /// </summary>
        public void oneLineInfoAutoPlay(Action endAction_ = null, AnnounceObject delegate_ = null)
        {
			Sys.Assert(_announceObject != null, "_announceObject is null");

            AnnounceObject announce = delegate_ == null ? _announceObject : delegate_;

            announce.autoPlay();

            if (!announce.isActive)
            {
                announce.isActive = true;
                StartCoroutine(announce.mainProcess());
            }
        }
        /// <summary>
        /// Plays one entry by key with an end action, and starts the processing coroutine if it is
        /// not already running.
        /// </summary>
        public void oneLineInfoPlay(string key_, Action endAction_ = null, AnnounceObject delegate_ = null)
        {
			Sys.Assert(_announceObject != null, "_announceObject is null");

			AnnounceObject announce = delegate_ == null ? _announceObject : delegate_;

            announce.manualPlay(key_, endAction_);

            if (!announce.isActive)
            {
                announce.isActive = true;
                StartCoroutine(announce.mainProcess());
            }
        }
        public void oneLineInfoStop(AnnounceObject delegate_ = null)
        {
			Sys.Assert(_announceObject != null, "_announceObject is null");

			AnnounceObject announce = delegate_ == null ? _announceObject : delegate_;

            announce.stop();
        }

        /// <summary>
        /// Runs the announce's asynchronous stop as a coroutine on this component and calls
        /// endCallback_ from it.
        /// </summary>
        public void oneLineInfoStopAsyncWait(AnnounceObject delegate_, Action endCallback_)
        {
			Sys.Assert(_announceObject != null, "_announceObject is null");

			AnnounceObject announce = delegate_ == null ? _announceObject : delegate_;

            StartCoroutine(announce.StopAsyncWait(endCallback_));
        }

        public bool oneLineIsActive(AnnounceObject delegate_ = null)
        {
			Sys.Assert(_announceObject != null, "_announceObject is null");

			AnnounceObject announce = delegate_ == null ? _announceObject : delegate_;

            return announce.isActive;
        }

		public AnnounceObject oneLineGetObject()
		{
			Sys.Assert(_announceObject != null, "_announceObject is null");

			return _announceObject;
		}
        #endregion

		/// <summary>
		/// Loads the string categories used across the menu and its sub-scenes. MenuStringClear
		/// releases the same categories in the same order, so a category added here should also be
		/// added there.
		/// </summary>
		private void MenuStringLoad()
		{
			StringIchuManager.loadCategory(LSE.enCategory.Api_code);
			StringIchuManager.loadCategory(LSE.enCategory.MenuCommon);
			StringIchuManager.loadCategory(LSE.enCategory.Title);
			StringIchuManager.loadCategory(LSE.enCategory.First);
			StringIchuManager.loadCategory(LSE.enCategory.Home);
			StringIchuManager.loadCategory(LSE.enCategory.PresentBox);
			StringIchuManager.loadCategory(LSE.enCategory.Story);
			StringIchuManager.loadCategory(LSE.enCategory.Adv);
			StringIchuManager.loadCategory(LSE.enCategory.Live);
            StringIchuManager.loadCategory(LSE.enCategory.MusicRewardInfo);
            StringIchuManager.loadCategory(LSE.enCategory.InGame);
			StringIchuManager.loadCategory(LSE.enCategory.Result);
			StringIchuManager.loadCategory(LSE.enCategory.Friend);
            StringIchuManager.loadCategory(LSE.enCategory.Shop);
            StringIchuManager.loadCategory(LSE.enCategory.Scout);
            StringIchuManager.loadCategory(LSE.enCategory.Member);
            StringIchuManager.loadCategory(LSE.enCategory.Ranking);
			StringIchuManager.loadCategory(LSE.enCategory.Etc);
			StringIchuManager.loadCategory(LSE.enCategory.GroupDescription);
			StringIchuManager.loadCategory(LSE.enCategory.DataDl);
			StringIchuManager.loadCategory(LSE.enCategory.Tutorial);
			StringIchuManager.loadCategory(LSE.enCategory.Event);
			StringIchuManager.loadCategory(LSE.enCategory.Music);
			StringIchuManager.loadCategory(LSE.enCategory.Composer);
			StringIchuManager.loadCategory(LSE.enCategory.Lyrics);
			StringIchuManager.loadCategory(LSE.enCategory.Arrange);
			StringIchuManager.loadCategory(LSE.enCategory.ChrName);
			StringIchuManager.loadCategory(LSE.enCategory.CardName);
			StringIchuManager.loadCategory(LSE.enCategory.Skill);
			StringIchuManager.loadCategory(LSE.enCategory.SkillDescription);
			StringIchuManager.loadCategory(LSE.enCategory.GroupSkill);
			StringIchuManager.loadCategory(LSE.enCategory.GroupSkillDescription);
			StringIchuManager.loadCategory(LSE.enCategory.CardIllustrator);
            StringIchuManager.loadCategory(LSE.enCategory.CardVoiceDescription);
			StringIchuManager.loadCategory(LSE.enCategory.EventName);
			StringIchuManager.loadCategory(LSE.enCategory.SkillDescription_Light);
			StringIchuManager.loadCategory(LSE.enCategory.GroupSkillDescription_Light);
        }

		private void MenuStringClear()
		{
			StringIchuManager.clearCategoryIs(LSE.enCategory.Api_code);
			StringIchuManager.clearCategoryIs(LSE.enCategory.MenuCommon);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Title);
			StringIchuManager.clearCategoryIs(LSE.enCategory.First);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Home);
			StringIchuManager.clearCategoryIs(LSE.enCategory.PresentBox);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Story);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Adv);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Live);
            StringIchuManager.clearCategoryIs(LSE.enCategory.MusicRewardInfo);
			StringIchuManager.clearCategoryIs(LSE.enCategory.InGame);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Result);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Friend);
            StringIchuManager.clearCategoryIs(LSE.enCategory.Shop);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Scout);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Member);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Ranking);
            StringIchuManager.clearCategoryIs(LSE.enCategory.Etc);
			StringIchuManager.clearCategoryIs(LSE.enCategory.GroupDescription);
			StringIchuManager.clearCategoryIs(LSE.enCategory.DataDl);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Tutorial);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Event);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Music);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Composer);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Lyrics);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Arrange);
			StringIchuManager.clearCategoryIs(LSE.enCategory.ChrName);
			StringIchuManager.clearCategoryIs(LSE.enCategory.CardName);
			StringIchuManager.clearCategoryIs(LSE.enCategory.Skill);
			StringIchuManager.clearCategoryIs(LSE.enCategory.SkillDescription);
			StringIchuManager.clearCategoryIs(LSE.enCategory.GroupSkill);
			StringIchuManager.clearCategoryIs(LSE.enCategory.GroupSkillDescription);
			StringIchuManager.clearCategoryIs(LSE.enCategory.CardIllustrator);
            StringIchuManager.clearCategoryIs(LSE.enCategory.CardVoiceDescription);
			StringIchuManager.clearCategoryIs(LSE.enCategory.EventName);
			StringIchuManager.clearCategoryIs(LSE.enCategory.SkillDescription_Light);
			StringIchuManager.clearCategoryIs(LSE.enCategory.GroupSkillDescription_Light);
		}

		public void userInfoWindowOpen(Action delegate_)
        {
            StartCoroutine(status.userInfoWindowOpen());
        }

        /// <summary>
        /// This overload clears any earlier buy action, so a callback from a previous opening is
        /// not reused.
        /// </summary>
        public void lpWindowOpen(Action delegate_ = null)
        {
            status.lpWindowEndAction = delegate_;
            status.lpWindowDiscBuyAction = null;
            StartCoroutine(status.lpWindowOpen());
        }

        public void lpWindowOpen(Action delegate_, Action buy_)
        {
            status.lpWindowEndAction = delegate_;
            status.lpWindowDiscBuyAction = buy_;
            StartCoroutine(status.lpWindowOpen());
        }

        public void cardOverWindow(Action button00_, Action button01_, Action button02_, Action callback_)
        {
            StartCoroutine(CardOverWindowOpen(button00_, button01_, button02_, callback_));
        }
        /// <summary>
        /// Opens the card-over window and waits a frame for its body. It fills the current and
        /// maximum card counts and attaches three buttons, each of which closes the window and
        /// records an index. The close callback maps index 1 to button02_, 2 to button01_ and 3 to
        /// button00_; index 0 runs none. After one more frame, callback_ is invoked, so it must be
        /// non-null.
        /// </summary>
        private IEnumerator CardOverWindowOpen(Action button00_, Action button01_, Action button02_, Action callback_)
        {
            int index = 0;
            bool wait = true;
            WindowManager.boxOpenId42(
                "cardOver", 
                StringIchuManager.getString(LSE.enStr.Live_Live_IchuOver_WindowTitel), 
                (GameObject)Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_CardOver"), 
                WindowManager.scrollType.kScroll03, 
                null,
                delegate(){
                    switch(index)
                    {
                    case 1: // 引退
                        button02_();
                        break;
                    case 2: // 装備
                        button01_();
                        break;
                    case 3: // 強化
                        button00_();
                        break;
                    };
                    wait = false;
                });
            // In a Unity coroutine, yielding a value such as 0 waits one frame, which gives the
            // window body time to exist before bodyObject is read.
            yield return (0);
            GameObject body = WindowManager.bodyObject("cardOver");

            UILabel nowIchuCount = body.transform.FindChild("Ctrl_IchuInfo/LabelS_Card").GetComponent<UILabel>();
            UILabel maxIchuCount = body.transform.FindChild("Ctrl_IchuInfo/LabelS_CardMax").GetComponent<UILabel>();
            nowIchuCount.text = DataManager.haveCardList.Count.ToString();
            maxIchuCount.text = DataManager.userCardMax().ToString();

            // The index is set after WindowManager.close is called. The mapping therefore depends
            // on the close callback running after this handler finishes.
            body.transform.FindChild("Ctrl_Btn/Ctrl_Btn01").gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate() {
                ResidentCueManager.clickPlay();
                WindowManager.close("cardOver");
                index = 1; // 引退
            });

            body.transform.FindChild("Ctrl_Btn/Ctrl_Btn02").gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate() {
                ResidentCueManager.clickPlay();
                WindowManager.close("cardOver");
                index = 2; // 装備
            });
            body.transform.FindChild("Ctrl_Btn/Ctrl_Btn03").gameObject.AddComponent<MenuButtonClickAction>().clickAction(delegate() {
                ResidentCueManager.clickPlay();
                WindowManager.close("cardOver");
                index = 3; // 強化
            });
            while (wait)
            {
                yield return (0);
            }
            yield return (0);
            callback_();
        }

		/// <summary>
		/// Resets all five channels without stopping or unregistering their sheets. Compare
		/// menuVoiceInit, which releases the four voice channels.
		/// </summary>
		public void InitSound()
		{
			bgm.init();
			soloVoice.init();
			pairTellVoice.init();
			pairMineVoice.init();
			pairOthersVoice.init();
		}

		/// <summary>
		/// Applies the same volume to all five channels, each forwarding to its delegate if one is
		/// set.
		/// </summary>
		public void soundVolue(float volume_)
		{
			bgm.volume(volume_);
			soloVoice.volume(volume_);
			pairTellVoice.volume(volume_);
			pairMineVoice.volume(volume_);
			pairOthersVoice.volume(volume_);
		}

		/// <summary>
		/// Stops the four voice channels and leaves the BGM playing. The sub-scene switch calls
		/// this when the current sub-scene is inactivated.
		/// </summary>
		public void menuVoiceStop()
		{
			soloVoice.stop();
			pairTellVoice.stop();
			pairMineVoice.stop();
			pairOthersVoice.stop();
		}

		/// <summary>
		/// Stops and unregisters the four voice sheets and clears their state. BGM is not touched.
		/// </summary>
		public void menuVoiceInit()
		{
			soloVoice.release();
			pairTellVoice.release();
			pairMineVoice.release();
			pairOthersVoice.release();
		}

		/// <summary>
		/// True from when the Tutorial component is found in ProcessMain until the Tutorial scene
		/// is removed at session end.
		/// </summary>
		public bool isTutorial()
		{
			return (tutorial != null);
		}

    }
}
