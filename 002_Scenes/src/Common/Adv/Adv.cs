/*
 * Runs one story script scene from load to exit. At start it loads the texture atlas and five
 * string categories and creates the script engine. It then checks for the script, downloading and
 * checking again until the check's callback clears _scriptCheck, and starts the script. Each frame
 * subUpdate watches the engine; once it stops and _netFlag is clear, the scene either shows an
 * error and returns to Title or unloads the strings and moves on. While the script runs, raising
 * _comFlag makes subUpdate start networkConnect, which picks a server request from the story
 * selection in StoryRapData and, for tutorials, from _tutoFlag. _netFlag is the shared gate: it is
 * set while a request or its error window is pending and cleared by success or chosen error paths,
 * so the scene cannot exit mid-request.
 */
using System;
using System.Collections;
using Common.RapData;
using PrideRia;
using Scenes.Common;
using UnityEngine;

namespace Common.Adv
{
	public class Adv : IchuFramework
	{
		/// <summary>
		/// Set by subUpdate before networkConnect starts, and cleared by success callbacks or error
		/// actions; while true, subUpdate will not leave the scene even after the script engine has
		/// stopped.
		/// </summary>
		public bool _netFlag
		{
			get;
			set;
		}

		/// <summary>
		/// Request to run networkConnect; subUpdate acts on it only when no network operation is
		/// active and clears it first, so a raised flag stays pending across frames until the
		/// network is free. Tutorial success callbacks raise it again to chain the next step.
		/// </summary>
		public bool _comFlag
		{
			get;
			set;
		}

		/// <summary>
		/// Coroutine factory started right after networkConnect is launched, for every story kind
		/// except tutorial, and for tutorial only when _selectStoryData is 2, so it must be
		/// assigned before _comFlag is raised in those cases.
		/// </summary>
		public Func<IEnumerator> _act
		{
			get;
			set;
		}

		/// <summary>
		/// Picks the request when _selectDistinctionData is 0: 1, 2 and 3 are the entry points, and
		/// 21, 31 and 32 are follow-ups. Success of 2 sets it to 21, success of 3 sets 31, and
		/// success of 31 sets 32, each also raising _comFlag. One trigger on 3 therefore walks 3,
		/// 31, 32 over later frames before _netFlag is finally cleared.
		/// </summary>
		public int _tutoFlag
		{
			get;
			set;
		}

		/// <summary>
		/// Sent as the argument of both the ngWordCheckRequest (_tutoFlag 1) and the
		/// playerEntryRequest (_tutoFlag 2).
		/// </summary>
		public string _teamName
		{
			get;
			set;
		}

		/// <summary>
		/// The three date parts are write-only from outside and are read only when building the
		/// playerEntryRequest for _tutoFlag 2.
		/// </summary>
		public int _year { set; private get; }

		public int _month { set; private get; }

		public int _day { set; private get; }

		/// <summary>
		/// Sent in the cardEntryRequest for _tutoFlag 3.
		/// </summary>
		public ushort _cardID { set; private get; }

		/// <summary>
		/// Invoked after the _tutoFlag 1 request succeeds, once _netFlag has been cleared and
		/// before the network is ended.
		/// </summary>
		public Action _tAct { set; private get; }

		/// <summary>
		/// Invoked for the _tutoFlag 1 request when errorAction returns 3; no error window is shown
		/// in that case.
		/// </summary>
		public Action _fAct { set; private get; }

		/// <summary>
		/// Invoked for the other _tutoFlag 1 failures, after the move to Title has been requested.
		/// </summary>
		public Action _eAct { set; private get; }

		public Adv()
		{
		}

		/// <summary>
		/// Created in subStart, deleted in subTerminate, and released and nulled in subDestroy.
		/// subUpdate dereferences it every frame, so it must exist before the first update.
		/// </summary>
		private ScriptEngin _scriptEmgin;

		private bool _mainFlag;

		/// <summary>
		/// True while the five string categories are loaded. Whichever of the normal exit in
		/// subUpdate or subTerminate runs first unloads them, and the flag keeps the other from
		/// clearing them again.
		/// </summary>
		private bool _stringFlag;

		/// <summary>
		/// Loop condition for subActive; only the scriptCheck callback clears it.
		/// </summary>
		private bool _scriptCheck;

		protected override void subAwake()
		{
			// Loads the story texture atlas during Awake, ahead of subStart building the engine.
			AtlasManager.AdvAtrasTexLoad();
			fadeCut = true;
		}

		protected override void subStart()
		{
			// The engine gets this scene as its parent right after creation, so it is wired up
			// before subActive runs the script.
			_scriptEmgin = new ScriptEngin("Adv");
			// Touch input stays blocked for the whole scene and is released only in subTerminate.
			NoTouchManager.noTouchEnable(true);
			_scriptEmgin.setParent(this);
			_mainFlag = true;
			fadeCut = true;
			// These five categories must match the lists cleared in subUpdate and subTerminate, or
			// some strings would stay loaded after the scene ends.
			StringIchuManager.loadCategory(LSE.enCategory.Story);
			StringIchuManager.loadCategory(LSE.enCategory.Music);
			StringIchuManager.loadCategory(LSE.enCategory.Adv);
			StringIchuManager.loadCategory(LSE.enCategory.CardName);
			StringIchuManager.loadCategory(LSE.enCategory.Tutorial);
			_stringFlag = true;
			_scriptCheck = true;
		}

		protected override IEnumerator subActive()
		{
			// Cleared at entry; only the normal exit path in subUpdate sets it back to true.
			StoryRapData._storyBackFlag = false;
			// Each pass runs scriptCheck, and its callback clears _scriptCheck once the script is
			// available. Otherwise the script is downloaded and checked again. For example, if the
			// first check fails, one download runs and the loop ends after the second check
			// succeeds.
			while (_scriptCheck)
			{
				yield return StartCoroutine(_scriptEmgin.scriptCheck(delegate
				{
					_scriptCheck = false;
				}));
				yield return 0;
				if (_scriptCheck)
				{
					bool loadFlag = true;
					yield return StartCoroutine(_scriptEmgin.scriptDownload(delegate
					{
						loadFlag = false;
					}));
				}
			}
			// Started without waiting, so subActive finishes while the script keeps running;
			// subUpdate tracks its end through getActive.
			StartCoroutine(_scriptEmgin.scriptMain(string.Empty));
			yield return 0;
		}

		protected override void subUpdateStart()
		{
		}

		protected override void subUpdate()
		{
			// Acts only once the script has stopped and no request or error window is pending;
			// this branch runs again on every frame until the scene changes or _netFlag is set.
			if (!_scriptEmgin.getActive() && !_netFlag)
			{
				if (_scriptEmgin.getScriptError())
				{
					// Setting _netFlag stops this branch from opening another window on each frame
					// while this one is open. The window's action ends networking, hides three UI
					// roots found by path, clears the flag and goes to Title.
					ErrorObject obj = new ErrorObject(800);
					_netFlag = true;
					Action act = delegate
					{
						NetworkManager.end();
						GameObject.Find("Adv/UI Root/UICamera/AnchorBottom").SetActive(false);
						GameObject.Find("Adv/UI Root_3D").SetActive(false);
						GameObject.Find("Adv/UI Root_Chr").SetActive(false);
						_netFlag = false;
						moveNextScene("Title");
					};
					ErrorManager.openErrorWindow(obj, act, null, null, null);
				}
				else
				{
					if (_stringFlag)
					{
						_stringFlag = false;
						StringIchuManager.clearCategoryIs(LSE.enCategory.Story);
						StringIchuManager.clearCategoryIs(LSE.enCategory.Music);
						StringIchuManager.clearCategoryIs(LSE.enCategory.Adv);
						StringIchuManager.clearCategoryIs(LSE.enCategory.CardName);
						StringIchuManager.clearCategoryIs(LSE.enCategory.Tutorial);
					}
					// Example: with _selectDistinctionData 3 and _selectBeforEventFlag false, the
					// scene returns to "Event". Every other case marks _storyBackFlag, clears the
					// before-event flag and moves to the default next scene.
					if (StoryRapData._selectDistinctionData == 3 && !StoryRapData._selectBeforEventFlag)
					{
						moveNextScene("Event");
					}
					else
					{
						StoryRapData._storyBackFlag = true;
						StoryRapData._selectBeforEventFlag = false;
						moveNextScene();
					}
				}
			}
			if (_comFlag)
			{
				// If a network operation is still active, _comFlag stays set and this check
				// repeats on the next frame.
				if (!NetworkManager.isNetworkActive())
				{
					// In a debug start the request is skipped entirely and the scene moves on at
					// once.
					if (AppManager.isDebugStart)
					{
						StoryRapData._selectBeforEventFlag = false;
						moveNextScene();
						return;
					}
					// Clearing _comFlag before the request means each trigger issues one request.
					// Setting _netFlag keeps the exit branch above from firing until a callback
					// clears it.
					_comFlag = false;
					_netFlag = true;
					ErrorObject obj2 = null;
                    Action<ErrorObject> act_0 = delegate(ErrorObject e_)
                    {
                        obj2 = e_;
                    };
					// StartCoroutine runs networkConnect up to its first yield before returning,
					// so the request is issued this frame; obj2 is non-null here only if failed_
					// has already been called by then.
					StartCoroutine(networkConnect(act_0));
					if (obj2 != null && ErrorManager.errorAction(obj2) == 1)
					{
						moveNextScene("Title");
					}
					// The condition reduces to "not tutorial, or tutorial story 2". Example: a
					// main story (1) starts _act, while a tutorial with story 1 does not.
					if (StoryRapData._selectDistinctionData != 0 || (StoryRapData._selectDistinctionData == 0 && StoryRapData._selectStoryData == 2))
					{
						StartCoroutine(_act());
					}
				}
			}
		}

        /// <summary>
        /// Sends the result or registration request for the current selection: tutorial steps by
        /// _tutoFlag, then main, love and event stories. It then yields each frame while the
        /// network is active. The error handlers share one pattern. When errorAction returns 2, a
        /// window opens whose action calls retryIdentity. errorType 551 opens a window whose last
        /// callback ends networking and goes to Title. Any other error opens a window whose action
        /// clears the flags and goes to Title. failed_ is called only in that last branch for
        /// distinctions 1 to 3.
        /// </summary>
        private System.Collections.IEnumerator networkConnect(Action<ErrorObject> failed_)
        {
            // Any value outside 0 to 3 matches no case, so no request is sent and _netFlag stays
            // set.
            int num = StoryRapData._selectDistinctionData;
            switch (num)
            {
                case 0:
                    {
                        switch (this._tutoFlag)
                        {
                            case 1:
                                {
                                    Common.Network.Request.ngWordCheckRequest msgObj = new Common.Network.Request.ngWordCheckRequest(this._teamName);
                                    NetworkManager.ngWordCheckAccess(msgObj, delegate()
                                    {
                                        // _netFlag is cleared before _tAct runs, so the scene may
                                        // exit once the script stops.
                                        this._netFlag = false;
                                        this._tAct.Invoke();
                                        NetworkManager.end();
                                    }, delegate(ErrorObject e_)
                                    {
                                        Action act = null;
                                        // errorAction is called separately for each test in this
                                        // chain, up to twice here.
                                        if (ErrorManager.errorAction(e_) == 2)
                                        {
                                            act = delegate
                                            {
                                                NetworkManager.retryIdentity();
                                            };
                                            ErrorManager.openErrorWindow(e_, act, null, null, null);
                                        }
                                        else
                                        {
                                            if (ErrorManager.errorAction(e_) == 3)
                                            {
                                                this._fAct.Invoke();
                                                this._netFlag = false;
                                                NetworkManager.end();
                                            }
                                            else
                                            {
                                                // errorType 551 passes its callback as the window's
                                                // fifth argument, not as the first action used by
                                                // the other branches.
                                                if (e_.errorType == 551)
                                                {
                                                    ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                                    {
                                                        NetworkManager.end();
                                                        this.moveNextScene("Title");
                                                        this._eAct.Invoke();
                                                    });
                                                }
                                                else
                                                {
                                                    act = delegate
                                                    {
                                                        this._netFlag = false;
                                                        StoryRapData._storyBackFlag = false;
                                                        this.moveNextScene("Title");
                                                        this._eAct.Invoke();
                                                    };
                                                    ErrorManager.openErrorWindow(e_, act, null, null, null);
                                                    // Unlike the other branches, networking ends at once
                                                    // here while the window is still open, not inside
                                                    // the window action.
                                                    NetworkManager.end();
                                                }
                                            }
                                        }
                                    }, null);
                                    break;
                                }
                            case 2:
                                {
                                    // A new UUID is stored in requiredInfoData before the entry
                                    // request is built; requiredInfoUpdate on success writes the
                                    // updated data back.
                                    string id = Info.createUUID();
                                    DataManager.requiredInfoData.uuid = id;
                                    Common.Network.Request.playerEntryRequest msgObj2 = new Common.Network.Request.playerEntryRequest(this._teamName, this._year, this._month, this._day);
                                    NetworkManager.playerEntryAccess(msgObj2, delegate()
                                    {
                                        DataManager.requiredInfoUpdate();
                                        NetworkManager.end();
                                        // _netFlag stays true between steps, so the scene cannot
                                        // exit before step 21 runs on a later frame.
                                        this._tutoFlag = 21;
                                        this._comFlag = true;
                                    }, delegate(ErrorObject e_)
                                    {
                                        Action act2 = null;
                                        if (ErrorManager.errorAction(e_) == 2)
                                        {
                                            act2 = delegate
                                            {
                                                NetworkManager.retryIdentity();
                                            };
                                            ErrorManager.openErrorWindow(e_, act2, null, null, null);
                                        }
                                        else
                                        {
                                            if (e_.errorType == 551)
                                            {
                                                ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                                {
                                                    StoryRapData._storyBackFlag = false;
                                                    NetworkManager.end();
                                                    this.moveNextScene("Title");
                                                });
                                            }
                                            else
                                            {
                                                act2 = delegate
                                                {
                                                    StoryRapData._storyBackFlag = false;
                                                    NetworkManager.end();
                                                    this._netFlag = false;
                                                    this.moveNextScene("Title");
                                                };
                                                ErrorManager.openErrorWindow(e_, act2, null, null, null);
                                            }
                                        }
                                    }, null);
                                    break;
                                }
                            case 3:
                                {
                                    // The card ID is sent as given. Success sets _tutoFlag to 31
                                    // and raises _comFlag, so the follow-up runs on a later frame.
                                    Common.Network.Request.cardEntryRequest msgObj3 = new Common.Network.Request.cardEntryRequest(this._cardID);
                                    NetworkManager.cardEntryAccess(msgObj3, delegate()
                                    {
                                        NetworkManager.end();
                                        this._tutoFlag = 31;
                                        this._comFlag = true;
                                    }, delegate(ErrorObject e_)
                                    {
                                        Action act3 = null;
                                        if (ErrorManager.errorAction(e_) == 2)
                                        {
                                            act3 = delegate
                                            {
                                                NetworkManager.retryIdentity();
                                            };
                                            ErrorManager.openErrorWindow(e_, act3, null, null, null);
                                        }
                                        else
                                        {
                                            if (e_.errorType == 551)
                                            {
                                                ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                                {
                                                    StoryRapData._storyBackFlag = false;
                                                    NetworkManager.end();
                                                    this.moveNextScene("Title");
                                                });
                                            }
                                            else
                                            {
                                                act3 = delegate
                                                {
                                                    StoryRapData._storyBackFlag = false;
                                                    NetworkManager.end();
                                                    this._netFlag = false;
                                                    this.moveNextScene("Title");
                                                };
                                                ErrorManager.openErrorWindow(e_, act3, null, null, null);
                                            }
                                        }
                                    }, null);
                                    break;
                                }
                            case 31:
                                {
                                    // This follow-up sends tutorialRequest(2); step 21 sends
                                    // tutorialRequest(1).
                                    Common.Network.Request.tutorialRequest msgObj4 = new Common.Network.Request.tutorialRequest(2);
                                    NetworkManager.tutorialAccess(msgObj4, delegate(Common.Data.Server.TutorialUpdateData bin)
                                    {
                                        DataManager.dataUpdate(bin.item_save_info, null);
                                        // If either item_event_info or its get_item_list is null,
                                        // the engine's first flag is cleared instead. Otherwise
                                        // the returned item list goes to the engine.
                                        if (bin.item_event_info != null)
                                        {
                                            if (bin.item_event_info.get_item_list != null)
                                            {
                                                this._scriptEmgin.get_item_list = bin.item_event_info.get_item_list;
                                            }
                                            else
                                            {
                                                this._scriptEmgin.setFirstFlag(false);
                                            }
                                        }
                                        else
                                        {
                                            this._scriptEmgin.setFirstFlag(false);
                                        }
                                        NetworkManager.end();
                                        // The chain moves on to 32, which fetches basic info;
                                        // _netFlag stays set until that succeeds.
                                        this._tutoFlag = 32;
                                        this._comFlag = true;
                                    }, delegate(ErrorObject e_)
                                    {
                                        Action act4 = null;
                                        if (ErrorManager.errorAction(e_) == 2)
                                        {
                                            act4 = delegate
                                            {
                                                NetworkManager.retryIdentity();
                                            };
                                            ErrorManager.openErrorWindow(e_, act4, null, null, null);
                                        }
                                        else
                                        {
                                            if (e_.errorType == 551)
                                            {
                                                ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                                {
                                                    StoryRapData._storyBackFlag = false;
                                                    NetworkManager.end();
                                                    this.moveNextScene("Title");
                                                });
                                            }
                                            else
                                            {
                                                act4 = delegate
                                                {
                                                    StoryRapData._storyBackFlag = false;
                                                    NetworkManager.end();
                                                    this._netFlag = false;
                                                    this.moveNextScene("Title");
                                                };
                                                ErrorManager.openErrorWindow(e_, act4, null, null, null);
                                            }
                                        }
                                    }, null);
                                    break;
                                }
                            case 32:
                                // On success the new basic info is stored and derived data is
                                // recalculated. The revision and public_id are then copied into
                                // requiredInfoData, saved, and new data is loaded before _netFlag
                                // is cleared.
                                NetworkManager.baseInfoAccess(delegate(Common.Data.Server.BasicInfoData data, bool gZip)
                                {
                                    DataManager.basicInfoData = data;
                                    DataManager.calcNowProduct();
                                    DataManager.basicInfoDataUpdate();
                                    DataManager.requiredInfoData.revisionBasic = DataManager.basicInfoData.master.basic_revision;
                                    DataManager.requiredInfoData.public_id = DataManager.basicInfoData.user.public_id;
                                    DataManager.requiredInfoUpdate();
                                    DataManager.NewDataLoad();
                                    this._netFlag = false;
                                    NetworkManager.end();
                                }, delegate(ErrorObject e)
                                {
                                    // errorType 456 is handled as finished: _netFlag is cleared
                                    // without showing a window.
                                    if (e.errorType == 456)
                                    {
                                        this._netFlag = false;
                                        NetworkManager.end();
                                    }
                                    else if (e.errorType == 551)
                                    {
                                        ErrorManager.openErrorWindow(e, null, null, null, delegate
                                        {
                                            StoryRapData._storyBackFlag = false;
                                            NetworkManager.end();
                                            this.moveNextScene("Title");
                                        });
                                    }
                                    else
                                    {
                                        // Every other error gets a retry window, with the error
                                        // type passed as text in the fourth argument.
                                        ErrorManager.openErrorWindow(e, delegate
                                        {
                                            NetworkManager.retryIdentity();
                                        }, null, e.errorType.ToString(), null);
                                    }
                                }, null);
                                break;
                            case 21:
                                {
                                    Common.Network.Request.tutorialRequest msgObj8 = new Common.Network.Request.tutorialRequest(1);
                                    NetworkManager.tutorialAccess(msgObj8, delegate(Common.Data.Server.TutorialUpdateData bin)
                                    {
                                        // The last step of the 2 to 21 chain; it only calls
                                        // setFalse on the engine and releases the exit gate.
                                        this._scriptEmgin.setFalse();
                                        this._netFlag = false;
                                        NetworkManager.end();
                                    }, delegate(ErrorObject e_)
                                    {
                                        Action act8 = null;
                                        if (ErrorManager.errorAction(e_) == 2)
                                        {
                                            act8 = delegate
                                            {
                                                NetworkManager.retryIdentity();
                                            };
                                            ErrorManager.openErrorWindow(e_, act8, null, null, null);
                                        }
                                        else if (e_.errorType == 551)
                                        {
                                            ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                            {
                                                StoryRapData._storyBackFlag = false;
                                                NetworkManager.end();
                                                this.moveNextScene("Title");
                                            });
                                        }
                                        else
                                        {
                                            act8 = delegate
                                            {
                                                NetworkManager.end();
                                                StoryRapData._storyBackFlag = false;
                                                this._netFlag = false;
                                                this.moveNextScene("Title");
                                            };
                                            ErrorManager.openErrorWindow(e_, act8, null, null, null);
                                        }
                                    }, null);
                                    break;
                                }
                        }
                        break;
                    }
                case 1:
                    // A request is sent only if this chapter/story episode is not yet cleared
                    // (clear_flag 0). An already-cleared episode clears the first flag and
                    // _netFlag locally with no server call.
                    if (DataManager.userData.u_story_episode[StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag == 0)
                    {
                        Common.Network.Request.mainStoryResultRequest msgObj5 = new Common.Network.Request.mainStoryResultRequest((ushort)StoryRapData._selectChapterData, (ushort)StoryRapData._selectStoryData);
                        NetworkManager.mainStoryResultAccess(msgObj5, delegate(Common.Data.Server.MainStoryResultData bin)
                        {
                            // The first flag is set and then reverted if the episode already shows
                            // clear_flag 1 by the time the response arrives.
                            this._scriptEmgin.setFirstFlag(true);
                            if (DataManager.userData.u_story_episode[StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag == 1)
                            {
                                this._scriptEmgin.setFirstFlag(false);
                            }
                            else if (DataManager.lowFrequencyData.m_story_episode[StoryRapData._selectChapterData.ToString()].Count == StoryRapData._selectStoryData && AdvRapData.growthMessage == 0)
                            {
                                AdvRapData.growthMessage = 1;
                            }
                            DataManager.dataUpdate(bin.item_save_info, null);
                            // The local clear flag is set only after the server data is merged, so
                            // a repeated visit takes the no-request branch.
                            DataManager.userData.u_story_episode[StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag = 1;
                            DataManager.basicInfoDataUpdate();
                            this._scriptEmgin.get_item_list = bin.item_event_info.get_item_list;
                            this._netFlag = false;
                            NetworkManager.end();
                        }, delegate(ErrorObject e_)
                        {
                            Action act5 = null;
                            if (ErrorManager.errorAction(e_) == 2)
                            {
                                act5 = delegate
                                {
                                    NetworkManager.retryIdentity();
                                };
                                ErrorManager.openErrorWindow(e_, act5, null, null, null);
                            }
                            else if (e_.errorType == 551)
                            {
                                ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                {
                                    StoryRapData._storyBackFlag = false;
                                    NetworkManager.end();
                                    this.moveNextScene("Title");
                                });
                            }
                            else
                            {
                                failed_(e_);
                                act5 = delegate
                                {
                                    StoryRapData._storyBackFlag = false;
                                    NetworkManager.end();
                                    this._netFlag = false;
                                    this.moveNextScene("Title");
                                };
                                ErrorManager.openErrorWindow(e_, act5, null, null, null);
                            }
                        }, null);
                    }
                    else
                    {
                        this._scriptEmgin.setFirstFlag(false);
                        this._netFlag = false;
                    }
                    break;
                case 2:
                    // Chapter 0 never sends a request. Otherwise the episode is looked up by
                    // classification, then chapter, then story, with each key as a string; the
                    // story number is sent as a byte.
                    if (StoryRapData._selectChapterData != 0 && DataManager.userData.u_story_love_episode[StoryRapData._selectClassificationData.ToString()][StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag == 0)
                    {
                        Common.Network.Request.loveStoryResultRequest msgObj6 = new Common.Network.Request.loveStoryResultRequest((ushort)StoryRapData._selectClassificationData, (ushort)StoryRapData._selectChapterData, (byte)StoryRapData._selectStoryData);
                        NetworkManager.loveStoryResultAccess(msgObj6, delegate(Common.Data.Server.LoveStoryResultData bin)
                        {
                            this._scriptEmgin.setFirstFlag(true);
                            if (DataManager.userData.u_story_love_episode[StoryRapData._selectClassificationData.ToString()][StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag == 1)
                            {
                                this._scriptEmgin.setFirstFlag(false);
                            }
                            DataManager.dataUpdate(bin.item_save_info, null);
                            DataManager.userData.u_story_love_episode[StoryRapData._selectClassificationData.ToString()][StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag = 1;
                            DataManager.basicInfoDataUpdate();
                            this._scriptEmgin.get_item_list = bin.item_event_info.get_item_list;
                            this._netFlag = false;
                            NetworkManager.end();
                        }, delegate(ErrorObject e_)
                        {
                            Action act6 = null;
                            if (ErrorManager.errorAction(e_) == 2)
                            {
                                act6 = delegate
                                {
                                    NetworkManager.retryIdentity();
                                };
                                ErrorManager.openErrorWindow(e_, act6, null, null, null);
                            }
                            else if (e_.errorType == 551)
                            {
                                ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                {
                                    StoryRapData._storyBackFlag = false;
                                    NetworkManager.end();
                                    this.moveNextScene("Title");
                                });
                            }
                            else
                            {
                                failed_(e_);
                                act6 = delegate
                                {
                                    StoryRapData._storyBackFlag = false;
                                    NetworkManager.end();
                                    this._netFlag = false;
                                    this.moveNextScene("Title");
                                };
                                ErrorManager.openErrorWindow(e_, act6, null, null, null);
                            }
                        }, null);
                    }
                    else
                    {
                        this._scriptEmgin.setFirstFlag(false);
                        this._netFlag = false;
                    }
                    break;
                case 3:
                    // Each key level is tested before it is read. A missing chapter key, a missing
                    // story key or an already-cleared episode each log a message, clear the first
                    // flag and release _netFlag without a request.
                    if (DataManager.userData.u_story_event_episode.ContainsKey(StoryRapData._selectChapterData.ToString()))
                    {
                        if (DataManager.userData.u_story_event_episode[StoryRapData._selectChapterData.ToString()].ContainsKey(StoryRapData._selectStoryData.ToString()))
                        {
                            if (DataManager.userData.u_story_event_episode[StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag == 0)
                            {
                                // Only chapter and story are sent here; the classification used
                                // for the love story request is not part of this request.
                                Common.Network.Request.eventStoryResultRequest msgObj7 = new Common.Network.Request.eventStoryResultRequest((ushort)StoryRapData._selectChapterData, (byte)StoryRapData._selectStoryData);
                                NetworkManager.eventStoryResultAccess(msgObj7, delegate(Common.Data.Server.EventStoryResultData bin)
                                {
                                    this._scriptEmgin.setFirstFlag(true);
                                    if (DataManager.userData.u_story_event_episode[StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag == 1)
                                    {
                                        this._scriptEmgin.setFirstFlag(false);
                                    }
                                    DataManager.dataUpdate(bin.item_save_info, null);
                                    DataManager.userData.u_story_event_episode[StoryRapData._selectChapterData.ToString()][StoryRapData._selectStoryData.ToString()].clear_flag = 1;
                                    DataManager.basicInfoDataUpdate();
                                    this._scriptEmgin.get_item_list = bin.item_event_info.get_item_list;
                                    this._netFlag = false;
                                    NetworkManager.end();
                                }, delegate(ErrorObject e_)
                                {
                                    Action act7 = null;
                                    if (ErrorManager.errorAction(e_) == 2)
                                    {
                                        act7 = delegate
                                        {
                                            NetworkManager.retryIdentity();
                                        };
                                        ErrorManager.openErrorWindow(e_, act7, null, null, null);
                                    }
                                    else if (e_.errorType == 551)
                                    {
                                        ErrorManager.openErrorWindow(e_, null, null, null, delegate
                                        {
                                            StoryRapData._storyBackFlag = false;
                                            NetworkManager.end();
                                            this.moveNextScene("Title");
                                        });
                                    }
                                    else
                                    {
                                        failed_(e_);
                                        act7 = delegate
                                        {
                                            StoryRapData._storyBackFlag = false;
                                            NetworkManager.end();
                                            this._netFlag = false;
                                            this.moveNextScene("Title");
                                        };
                                        ErrorManager.openErrorWindow(e_, act7, null, null, null);
                                    }
                                }, null);
                            }
                            else
                            {
                                Sys.Log("クリア済み");
                                this._scriptEmgin.setFirstFlag(false);
                                this._netFlag = false;
                            }
                        }
                        else
                        {
                            Sys.Log("話KEYなし");
                            this._scriptEmgin.setFirstFlag(false);
                            this._netFlag = false;
                        }
                    }
                    else
                    {
                        Sys.Log("章KEYなし");
                        this._scriptEmgin.setFirstFlag(false);
                        this._netFlag = false;
                    }
                    break;
            }
            // Branches that sent no request fall straight through this loop. Otherwise the
            // coroutine ends on the first frame with no active network operation.
            while (NetworkManager.isNetworkActive())
            {
                yield return 0;
            }
            yield break;
        }

        /// <summary>
        /// Unloads the strings unless the normal exit already did, lifts the touch block set in
        /// subStart, and deletes the script before subDestroy releases the engine.
        /// </summary>
        protected override IEnumerator subTerminate()
		{
			if (_stringFlag)
			{
				_stringFlag = false;
				StringIchuManager.clearCategoryIs(LSE.enCategory.Story);
				StringIchuManager.clearCategoryIs(LSE.enCategory.Music);
				StringIchuManager.clearCategoryIs(LSE.enCategory.Adv);
				StringIchuManager.clearCategoryIs(LSE.enCategory.CardName);
				StringIchuManager.clearCategoryIs(LSE.enCategory.Tutorial);
			}
			NoTouchManager.noTouchEnable(false);
			_scriptEmgin.scriptDelete();
			yield return 0;
		}

		protected override void subDestroy()
		{
			// Runs after subTerminate has deleted the script; nulling the field leaves no further
			// use of the engine possible.
			_scriptEmgin.scriptRelease();
			_scriptEmgin = null;
		}
	}
}
