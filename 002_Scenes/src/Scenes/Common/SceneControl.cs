/*
 * Drives the game's scene changes from one entry point. gotoNextScene reads currentSceneName,
 * frees resources and resets touch, sound and event flags. It then picks the next scene from
 * shared static state: MenuSceneInfo.nextScene, tutorial progress in DataManager and the debug
 * start flag. Each transition is a chain of SceneTransitionManager requests, with each later
 * request issued from inside the previous request's takeOverDelegate; frame rate and menu sub
 * scene are set inside that chain. Tutorial steps go through TutorialSceneMoveCtl, which fades the
 * current scene itself only when it is not Title. Callers set currentSceneName, and for menu, Adv,
 * InGame and debug exits also MenuSceneInfo.nextScene, before calling gotoNextScene.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PrideRia;

namespace Scenes.Common
{
	/// <summary>
	/// Holds no scene table of its own; the two properties below and static state elsewhere decide
	/// each route, and eventToAdvEndAction carries a callback that is used once on the menu exits
	/// to Adv and Title.
	/// </summary>
	public class SceneControl
	{
		/// <summary>
		/// Selects the branch of gotoNextScene and is read again by the tutorial step routine when
		/// its delegates run. It starts null, and a switch on a null string falls to default, so
		/// calling gotoNextScene before setting it ends in the unknown-scene assert.
		/// </summary>
		public string currentSceneName { get; set; }		//!< 現在シーン名

		/// <summary>
		/// Read only when the current scene is Title, where true sends the player to DL instead of
		/// the tutorial or the menu. Nothing in this class clears it, so it stays true for later
		/// exits from Title until its owner resets it.
		/// </summary>
		public bool gotoDownloadScene { get; set; }		//!< DLシーンへの遷移フラグ
		/////////////////////////////////////////////////////////////////////////////////
		/**
		 * コンストラクタ.
		 */
		public SceneControl()
		{
			// Starts with no current scene and the download route off; the first transition needs
			// currentSceneName filled in.
			Sys.Log("new : SceneControl");

			this.currentSceneName = null;
			this.gotoDownloadScene = false;
		}

		/////////////////////////////////////////////////////////////////////////////////
		/**
		 * 現在シーン名に応じて次のシーンへ遷移する。
		 */
		public void gotoNextScene(Action delegate_=null)
		{
			// The caller's optional callback runs first and synchronously, before the unloads and
			// flag resets below, so it still sees the flags as the previous scene left them.
			if (delegate_ != null)
				delegate_();

			// @@@@ リソース解放(仮)
			Resources.UnloadUnusedAssets();
			// Unused assets are unloaded and a garbage collection is forced on each call, before
			// any request is queued and whatever the target scene.
			System.GC.Collect();

			// 登録しているキューリストを削除（安全策）
			SoundManager.removeAllCueList();

			// タッチを復帰する
			NoTouchManager.touchPermit = true;

			// ゲームからイベントに戻る時のフラグを確実にオフにしておく
			AppManager.isGoToEvent = false;

			// Shared manager instance, the same accessor TutorialSceneMoveCtl uses; the nested
			// delegates below capture this local.
			SceneTransitionManager sceneManager = SceneTransitionManager.GetInstance();
			// Each case chains up to three requests: kCrossFade removes the current scene, which has
			// already faded out (kLoadWithMenu keeps the menu and its sub scene, inactive), kOnlyLoad
			// loads the next one, and kOnlyChange activates it; frame rate is set between the load
			// and the change.
			switch(currentSceneName)
			{
				// Entry and DL share one route to Title at 30 fps; the removed scene is whichever
				// of the two is current, because the list uses currentSceneName.
				case "Entry":
				case "DL":
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kCrossFade, 
						sceneNames:  new List< string >{ this.currentSceneName },
						takeOverDelegate: delegate{
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
								sceneNames:  new List< string >{ "Title" }, 
								takeOverDelegate: ()=>{
									Application.targetFrameRate = 30;
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyChange, 
										sceneNames:  new List< string >{ "Title" },
										takeOverDelegate: null
									);
								}
							);
						}
					);
					break;

				// Same chain as Entry and DL, except that no frame rate is set, so Title keeps
				// whatever rate was in effect before.
				case "Logo":	// タイトルに戻る時
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kCrossFade, 
						sceneNames:  new List< string >{ this.currentSceneName },
						takeOverDelegate: delegate{
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
								sceneNames:  new List< string >{ "Title" }, 
								takeOverDelegate: ()=>{
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyChange, 
										sceneNames:  new List< string >{ "Title" },
										takeOverDelegate: null
									);
								}
							);
						}
					);
					break;

				case "Title":
					// Download route: Title fades out and DL is loaded. Only after loading are the
					// title BGM checked and the cue list named by kKumaVoiceFileName removed; then
					// the frame rate is set and DL is made current.
					if(this.gotoDownloadScene == true)	// DLシーン起動時
					{
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: delegate{
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
									sceneNames:  new List< string >{ "DL" },
									takeOverDelegate: ()=>{
										// Cue "1" is played again only when the title BGM cue
										// sheet is still registered and its state equals the
										// status cast from 3; a missing sheet means nothing plays.
										CueSheet title_cueSheet = SoundManager.checkCueList(ConstManager.kTitleBgm);
										if(title_cueSheet != null && title_cueSheet.getCueState("1") == (CriAtomExPlayback.Status)3)
											title_cueSheet.play("1", true);

										if(SoundManager.checkCueList(ConstManager.kKumaVoiceFileName))
											SoundManager.removeCueList(ConstManager.kKumaVoiceFileName);

										// DL is the only destination in this class that gets 60
										// fps; the others use 30 or Util.ingameFrameRate().
										Application.targetFrameRate = 60;

										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyChange,
											sceneNames:  new List< string >{ "DL" }, 
											takeOverDelegate: null
										);
									}
								);
							}
						);
					}
					else
					{
						// Unlike the DL route, the title BGM cue list is removed before the fade
						// is queued, for both the tutorial exit and the menu exit.
						SoundManager.removeCueList(ConstManager.kTitleBgm);

						// Unfinished tutorial: after Title fades out, the stored step is routed
						// without incrementing. currentSceneName is still Title when the delegate
						// runs, so TutorialSceneMoveCtl takes its Title branches and does not fade
						// again; for example step 3 goes straight to MenuCmn on Home.
						if(DataManager.isTutorialEnd() == false)
						{
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kCrossFade, 
								sceneNames:  new List< string >{ this.currentSceneName },
								takeOverDelegate: ()=>{
									TutorialSceneMoveCtl(DataManager.tutorialId);
								}
							);
						}
						else
						{
							// Finished tutorial: Title is followed by a change to MenuCmn with no
							// separate load request, and the sub scene is set to Home after the
							// change is queued.
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kCrossFade, 
								sceneNames:  new List< string >{ this.currentSceneName },
								takeOverDelegate: ()=>{
									Application.targetFrameRate = 30;
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyChange, 
										sceneNames:  new List< string >{ "MenuCmn" },
										takeOverDelegate: null
									);
									MenuSceneInfo.currentSubScene = "Home";
								}
							);
						}
					}
					break;

				case "Adv":
					// The Adv checks run in order: debug start wins, then a Title target, then an
					// unfinished tutorial, then a null or Event target. With the tutorial
					// finished, any other nextScene queues no request here.
					if(AppManager.isDebugStart)
					{
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: delegate{
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
									sceneNames:  new List< string >{ "99_DebugRoot" },
									takeOverDelegate: ()=>{
										Application.targetFrameRate = 30;
										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyChange, 
											sceneNames:  new List< string >{ "99_DebugRoot" },
											takeOverDelegate: null
										);
									}
								);
							}
						);
					}
					else if(MenuSceneInfo.nextScene == "Title")
					{
						// Title target: the background is cleared with true, and the load and
						// change read MenuSceneInfo.nextScene again when their delegates run
						// rather than using the value checked here.
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: delegate{
								Scenes.Bg.CommonBg.bgClear(true);
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
									sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
									takeOverDelegate: ()=>{
										Application.targetFrameRate = 30;
										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyChange, 
											sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
											takeOverDelegate: null
										);
									}
								);
							}
						);
					}
					else if(DataManager.isTutorialEnd() == false)		// チュートリアル中の時はメニューのロードはしない
					{
						// The step is advanced before routing, and no fade is queued here because
						// TutorialSceneMoveCtl fades Adv in its non-Title branches. Example:
						// leaving Adv at step 0 makes step 1, which fades Adv and loads InGame.
						DataManager.tutorialId++;
						TutorialSceneMoveCtl(DataManager.tutorialId);
					}
					else if(MenuSceneInfo.nextScene == null)
					{
						// A null target returns to the menu on its Story sub scene. The background
						// is cleared with false, as on the other returns to MenuCmn in this class
						// that clear it.
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: ()=>{
								Scenes.Bg.CommonBg.bgClear(false);
								Application.targetFrameRate = 30;
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyChange, 
									sceneNames:  new List< string >{ "MenuCmn" },
									takeOverDelegate: null
								);
								MenuSceneInfo.currentSubScene = "Story";
							}
						);
					}
					else if(MenuSceneInfo.nextScene == "Event")
					{
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: ()=>{
								Scenes.Bg.CommonBg.bgClear(false);
								Application.targetFrameRate = 30;
								// This is set after the reset at the top of gotoNextScene, so it
								// stays true only from this Event route until the next call clears
								// it.
								AppManager.isGoToEvent = true;	// シーン遷移の時の画面モード保存の処理でタブの表示を制御する
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyChange, 
									sceneNames:  new List< string >{ "MenuCmn" },
									takeOverDelegate: null
								);
								MenuSceneInfo.currentSubScene = "Story";
							}
						);
					}
					break;

				case "InGame":
					// Multi-touch is turned off for each exit from InGame before the branch is
					// chosen; the menu-to-InGame route and tutorial step 1 turn it back on.
					AppManager.multiTouchEnable(false);
					if(AppManager.isDebugStart)
					{
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: delegate{
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
									sceneNames:  new List< string >{ "99_DebugRoot" },
									takeOverDelegate: ()=>{
										Application.targetFrameRate = 30;
										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyChange, 
											sceneNames:  new List< string >{ "99_DebugRoot" },
											takeOverDelegate:null
										);
									}
								);
							}
						);
					}
					else if(DataManager.isTutorialEnd() == false)		// チュートリアル中の時はメニューのロードはしない
					{
						// During the tutorial with isMoveAdjust set, InGame is removed and loaded
						// again instead of the tutorial advancing, and tutorialId is left
						// unchanged.
						if(global::Common.RapData.MenuRapData.isMoveAdjust)
						{
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kCrossFade, 
								sceneNames:  new List< string >{ this.currentSceneName },
								takeOverDelegate: delegate{
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
										sceneNames:  new List< string >{ "InGame" },
										takeOverDelegate: ()=>{
											NoTouchManager.noTouchEnable(false);
											Application.targetFrameRate = Util.ingameFrameRate();
											sceneManager.SetRequest( 
												type:   SceneTransitionManager.enRequestType.kOnlyChange, 
												sceneNames:  new List< string >{ "InGame" },
												takeOverDelegate: null
											);
										}
									);
								}
							);
						}
						else
						{
							// Otherwise the step advances and is routed as from Adv; for example
							// step 1 becomes 2, which fades InGame out and loads Adv with story 2
							// selected.
							DataManager.tutorialId++;
							TutorialSceneMoveCtl(DataManager.tutorialId);
						}
					}
					else if(MenuSceneInfo.nextScene == "Title")
					{
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: delegate{
								Scenes.Bg.CommonBg.bgClear(true);
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
									sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
									takeOverDelegate: ()=>{
										Application.targetFrameRate = 30;
										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyChange, 
											sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
											takeOverDelegate: null
										);
									}
								);
							}
						);
					}
					else
					{
						// Default return to the menu: here the frame rate and sub scene are set
						// inside the change request's delegate rather than before it is queued.
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ this.currentSceneName },
							takeOverDelegate: ()=>{
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyChange, 
									sceneNames:  new List< string >{ "MenuCmn" },
									takeOverDelegate: ()=>{
										Application.targetFrameRate = 30;
										// Example: nextScene "Home" opens MenuCmn on Home, while a
										// null nextScene falls back to the Result sub scene.
										MenuSceneInfo.currentSubScene = MenuSceneInfo.nextScene != null ? MenuSceneInfo.nextScene : "Result";
									}
								);
							}
						);
					}
					break;

				case "MainMenu":
					// This route names MainMenu directly instead of using currentSceneName, and
					// sets no frame rate.
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kCrossFade, 
						sceneNames:  new List<string>{"MainMenu"},
						takeOverDelegate: null
					);
					// This load request is queued right after the cross fade rather than from its
					// takeOverDelegate; requests run one at a time, so Logo still loads after
					// MainMenu is removed. Every other case chains the load inside the fade's delegate.
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
						sceneNames:  new List< string >{ "Logo" },
						takeOverDelegate: ()=>{
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyChange, 
								sceneNames:  new List<string>{"Logo"},
								takeOverDelegate: null
							);
						}
					);
					break;

				case "MenuCmn":
					// Leaving the menu uses kLoadWithMenu with the menu name plus a sub scene
					// name. The sub scene is fixed per target, except for Title, which passes
					// whatever MenuSceneInfo.currentSubScene holds.
					switch(MenuSceneInfo.nextScene)
					{
						case "Adv":
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kLoadWithMenu, 
								sceneNames:  new List< string >{ this.currentSceneName, "Story" },
								takeOverDelegate: delegate{
									// Before Adv loads, atlases and the resource cache are dropped
									// and the unload and collect pair runs again, in addition to
									// the pair at the start of gotoNextScene.
									Scenes.Bg.CommonBg.bgClear(true);
									AtlasManager.AllAtlasUnLoad();	// 事前アトラスのアンロード
									ResourceManager.cacheClear();	// 事前アセットのクリア
									Resources.UnloadUnusedAssets();
									System.GC.Collect();
									ResourceManager.cacheClear();
									Resources.UnloadUnusedAssets();
									System.GC.Collect();
									// The pending callback runs at most once, because it is
									// cleared right after, so a later transition does not fire it
									// again. Its getter is private, so only this class can read or
									// invoke it.
									if(eventToAdvEndAction != null)
										eventToAdvEndAction();
									eventToAdvEndAction = null;
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
										sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
										takeOverDelegate: ()=>{
											NoTouchManager.noTouchEnable(false);
											Application.targetFrameRate = 30;
											sceneManager.SetRequest( 
												type:   SceneTransitionManager.enRequestType.kOnlyChange, 
												sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
												takeOverDelegate: null
											);
										}
									);
								}
							);
							break;

						case "InGame":
							// Resets the flag that tutorial step 1 sets to true, before loading is
							// shown.
							global::Common.RapData.InGameRapData.tutorial = false;
							// 画面モードの変更処理
							AppManager.multiTouchEnable(true);
							LoadingCtlManager.nowLoadingDraw(true);
							// Only kDefault and kTimingAdjust are handled; any other class type
							// leaves loading shown with no transition requested.
							if(global::Common.RapData.InGameRapData.classType == Scenes.InGame.InGameMain.ClassType.kDefault)
							{
								LoadingCtlManager.tipsStart(1);
								AtlasManager.AllAtlasUnLoad();
								ResourceManager.cacheClear();
								Resources.UnloadUnusedAssets();
								System.GC.Collect();
								// GameObject.Find returns only active objects, so an active
								// Common/Util object carrying InGameFirstRead must exist here. The
								// texture load and ingame voice call run before any transition
								// request, while the menu is still up.
								GameObject.Find("Common/Util").GetComponent<Scenes.InGame.InGameFirstRead>().loadTexture();
								Scenes.InGame.InGame.ingameVoice();
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kLoadWithMenu, 
									sceneNames:  new List< string >{ this.currentSceneName, "Live" },
									takeOverDelegate: delegate{
										Scenes.Bg.CommonBg.bgClear(true);
										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
											sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
											takeOverDelegate: ()=>{
												NoTouchManager.noTouchEnable(false);
												// InGame and TimingAdjust take their rate from
												// Util.ingameFrameRate() instead of the fixed 30.
												Application.targetFrameRate = Util.ingameFrameRate();
												sceneManager.SetRequest( 
													type:   SceneTransitionManager.enRequestType.kOnlyChange, 
													sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
													takeOverDelegate: null
												);
											}
										);
									}
								);
							}
							else if(global::Common.RapData.InGameRapData.classType == Scenes.InGame.InGameMain.ClassType.kTimingAdjust)
							{
								// The timing-adjust class enters InGame with the Etc sub scene
								// and, unlike kDefault, skips the tips, atlas unload, texture
								// preload and background clear.
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kLoadWithMenu, 
									sceneNames:  new List< string >{ this.currentSceneName, "Etc" },
									takeOverDelegate: delegate{
										sceneManager.SetRequest( 
											type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
											sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
											takeOverDelegate: ()=>{
												NoTouchManager.noTouchEnable(false);
												Application.targetFrameRate = Util.ingameFrameRate();
												sceneManager.SetRequest( 
													type:   SceneTransitionManager.enRequestType.kOnlyChange, 
													sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
													takeOverDelegate: null
												);
											}
										);
									}
								);
							}
							break;

						case "TimingAdjust":
							// Entering TimingAdjust also clears the tutorial flag and shows
							// loading but, unlike the InGame entry, leaves multi-touch as it is.
							global::Common.RapData.InGameRapData.tutorial = false;
							LoadingCtlManager.nowLoadingDraw(true);
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kLoadWithMenu, 
								sceneNames:  new List< string >{ this.currentSceneName, "Etc" },
								takeOverDelegate: delegate{
									Scenes.Bg.CommonBg.bgClear(true);
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
										sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
										takeOverDelegate: ()=>{
											NoTouchManager.noTouchEnable(false);
											Application.targetFrameRate = Util.ingameFrameRate();
											sceneManager.SetRequest( 
												type:   SceneTransitionManager.enRequestType.kOnlyChange, 
												sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
												takeOverDelegate: null
											);
										}
									);
								}
							);
							break;

						case "Title":
							// Example: with currentSubScene "Home", the list passed is {"MenuCmn",
							// "Home"}.
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kLoadWithMenu, 
								sceneNames:  new List< string >{ this.currentSceneName, MenuSceneInfo.currentSubScene },
								takeOverDelegate: delegate{
									// Here the pending callback runs before the background is
									// cleared and before Title is requested, and is then dropped.
									if(eventToAdvEndAction != null)
										eventToAdvEndAction();
									eventToAdvEndAction = null;
									Scenes.Bg.CommonBg.bgClear(true);
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
										sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
										takeOverDelegate: ()=>{
											NoTouchManager.noTouchEnable(false);
											Application.targetFrameRate = 30;
											sceneManager.SetRequest( 
												type:   SceneTransitionManager.enRequestType.kOnlyChange, 
												sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
												takeOverDelegate: null
											);
										}
									);
								}
							);
							break;

						default:
							// Any other target, including null, reaches this assert and queues no
							// request. The callback, unloads and flag resets at the top have
							// already run.
							Sys.Assert(false, "[error]該当遷移シーンがありません。→指定されたサブシーン名:"+MenuSceneInfo.nextScene);
							break;
					}
					break;

				case "DebugRoot":
					// The debug root is loaded under the name IchuSetting gives it as a start scene.
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kCrossFade, 
						sceneNames:  new List< string >{ "99_DebugRoot" },
						takeOverDelegate: delegate{
							// nextScene here names the start scene chosen from the debug root, and
							// it is read again when each delegate runs.
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
								sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
								takeOverDelegate: ()=>{
									// Example: nextScene "InGame" gets Util.ingameFrameRate(),
									// while "MenuCmn" or "Adv" get 30.
									Application.targetFrameRate = MenuSceneInfo.nextScene == "InGame" ? Util.ingameFrameRate() : 30;
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyChange, 
										sceneNames:  new List< string >{ MenuSceneInfo.nextScene },
										takeOverDelegate: null
									);
									// Only a MenuCmn start gets a sub scene, Home, set after the
									// change request is queued.
									if(MenuSceneInfo.nextScene == "MenuCmn")
									{
										MenuSceneInfo.currentSubScene = "Home";
									}
								}
							);
						}
					);
					break;

				default:
					// A null or unknown currentSceneName ends here with no request, after the
					// top-of-method side effects have taken place.
					Sys.Assert(false, "[error]該当シーンがありません。→指定されたシーン名:"+this.currentSceneName);
					break;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////
		/**
		 * チュートリアルのシーンごとの遷移先処理
		 */
		void TutorialSceneMoveCtl(byte num)
		{
			SceneTransitionManager sceneManager = SceneTransitionManager.GetInstance();
			
			Sys.Log("チュートリアルID:" + num);

			// Steps 0 to 8 are handled. Title means gotoNextScene already faded Title out, so only
			// a load or change is queued. From other scenes, steps 1 to 3 fade a scene named in
			// code, and steps 4 to 8 queue nothing. Step 0 never fades.
			switch(num)
			{
				case 0:
					Sys.Log("チュートリアル開始");
		
					// Step 0 sets the story selection to 0, 0, 0 and 1 before Adv is requested;
					// step 2 sets the same fields with a final 2.
					global::Common.RapData.StoryRapData._selectDistinctionData = 0;
					global::Common.RapData.StoryRapData._selectClassificationData = 0;
					global::Common.RapData.StoryRapData._selectChapterData = 0;
					global::Common.RapData.StoryRapData._selectStoryData = 1;

				
					Scenes.Bg.CommonBg.bgClear(true);

					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
						sceneNames:  new List< string >{ "Adv" },
						takeOverDelegate: ()=>{
       						Application.targetFrameRate = 30;
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyChange, 
								sceneNames:  new List< string >{ "Adv" },
								takeOverDelegate: null
							);
						}
					);

					break;
				
				case 1:
					// Step 1 sets the tutorial flag and class type, turns multi-touch on and shows
					// loading before either branch; the menu's InGame and TimingAdjust entries
					// reset the flag.
					global::Common.RapData.InGameRapData.tutorial = true;
					global::Common.RapData.InGameRapData.classType = Scenes.InGame.InGameMain.ClassType.kTutorial;
						// 画面モードの変更処理
						AppManager.multiTouchEnable(true);
						LoadingCtlManager.nowLoadingDraw(true);

					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル１");
						Scenes.Bg.CommonBg.bgClear(true);
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
							sceneNames:  new List< string >{ "InGame" },
							takeOverDelegate: ()=>{
       							Application.targetFrameRate = Util.ingameFrameRate();
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyChange, 
									sceneNames:  new List< string >{ "InGame" },
									takeOverDelegate: null
								);
							}
						);
					}
					else
					{
					// Not from Title: the scene faded out is Adv by name, whichever non-Title
					// scene is current; the Adv case of gotoNextScene reaches this after
					// incrementing from step 0.
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kCrossFade, 
						sceneNames:  new List< string >{ "Adv" },
						takeOverDelegate: delegate{
							Sys.Log("チュートリアル１");
							Scenes.Bg.CommonBg.bgClear(true);
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
								sceneNames:  new List< string >{ "InGame" },
								takeOverDelegate: ()=>{
       								Application.targetFrameRate = Util.ingameFrameRate();
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyChange, 
										sceneNames:  new List< string >{ "InGame" },
										takeOverDelegate: null
									);
								}
							);
						}
					);
					}
					break;
				
				case 2:
					Sys.Log("チュートリアル開始");

					global::Common.RapData.StoryRapData._selectDistinctionData = 0;
					global::Common.RapData.StoryRapData._selectClassificationData = 0;
					global::Common.RapData.StoryRapData._selectChapterData = 0;
					global::Common.RapData.StoryRapData._selectStoryData = 2;
					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル２");
						Scenes.Bg.CommonBg.bgClear(true);

						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
							sceneNames:  new List< string >{ "Adv" },
							takeOverDelegate: ()=>{
       							Application.targetFrameRate = 30;
								sceneManager.SetRequest( 
									type:   SceneTransitionManager.enRequestType.kOnlyChange, 
									sceneNames:  new List< string >{ "Adv" },
									takeOverDelegate: null
								);
							}
						);
					}
					else
					{
					Sys.Log("チュートリアル２");
					// Not from Title: InGame is faded out by name, matching the InGame case of
					// gotoNextScene, which advances step 1 to 2 before calling here.
					sceneManager.SetRequest( 
						type:   SceneTransitionManager.enRequestType.kCrossFade, 
						sceneNames:  new List< string >{ "InGame" },
						takeOverDelegate: delegate{
							Scenes.Bg.CommonBg.bgClear(true);
							sceneManager.SetRequest( 
								type:   SceneTransitionManager.enRequestType.kOnlyLoad, 
								sceneNames:  new List< string >{ "Adv" },
								takeOverDelegate: ()=>{
       								Application.targetFrameRate = 30;
									sceneManager.SetRequest( 
										type:   SceneTransitionManager.enRequestType.kOnlyChange, 
										sceneNames:  new List< string >{ "Adv" },
										takeOverDelegate: null
									);
								}
							);
						}
					);
					}
					break;
				
				case 3:
					// Steps 3 to 8 end on MenuCmn with a change request only. From Title, the
					// background is cleared with false and the rate set to 30 at once, with no
					// fade of its own.
					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル３");
						Scenes.Bg.CommonBg.bgClear(false);
							Application.targetFrameRate = 30;
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyChange, 
							sceneNames:  new List< string >{ "MenuCmn" },
							takeOverDelegate: null
						);
						MenuSceneInfo.currentSubScene = "Home";
					}
					else
					{
						// From any other scene, step 3 fades Adv by name and makes the same menu
						// change inside the fade's delegate.
						sceneManager.SetRequest( 	// チュートリアル３
							type:   SceneTransitionManager.enRequestType.kCrossFade, 
							sceneNames:  new List< string >{ "Adv" },
							takeOverDelegate: ()=>{
								Sys.Log("チュートリアル３");
								Scenes.Bg.CommonBg.bgClear(false);
									Application.targetFrameRate = 30;
								sceneManager.SetRequest( 
								
									type:   SceneTransitionManager.enRequestType.kOnlyChange, 
									sceneNames:  new List< string >{ "MenuCmn" },
									takeOverDelegate: null
								);
								MenuSceneInfo.currentSubScene = "Home";
							}
						);
					}
					break;
				
				case 4:
					// Steps 4, 5, 7 and 8 differ only in their log text and open Home; from a
					// scene other than Title none of them queues a request.
					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル４");
						Scenes.Bg.CommonBg.bgClear(false);
							Application.targetFrameRate = 30;
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyChange, 
							sceneNames:  new List< string >{ "MenuCmn" },
							takeOverDelegate: null
						);
						MenuSceneInfo.currentSubScene = "Home";
					}

					break;
				
				case 5:
					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル５");
						Scenes.Bg.CommonBg.bgClear(false);
							Application.targetFrameRate = 30;
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyChange, 
							sceneNames:  new List< string >{ "MenuCmn" },
							takeOverDelegate: null
						);
						MenuSceneInfo.currentSubScene = "Home";
					}
					break;
				
				case 6:
					// Step 6 is the only step that lands on the Scout sub scene.
					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル６");
						Scenes.Bg.CommonBg.bgClear(false);
							Application.targetFrameRate = 30;
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyChange, 
							sceneNames:  new List< string >{ "MenuCmn" },
							takeOverDelegate: null
						);
						MenuSceneInfo.currentSubScene = "Scout";
					}

					break;
				
				case 7:
					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル７");
						Scenes.Bg.CommonBg.bgClear(false);
							Application.targetFrameRate = 30;
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyChange, 
							sceneNames:  new List< string >{ "MenuCmn" },
							takeOverDelegate: null
						);
						MenuSceneInfo.currentSubScene = "Home";
					}
					break;
				
				case 8:

					if (currentSceneName == "Title")
					{
						Sys.Log("タイトルからチュートリアル８");
						Scenes.Bg.CommonBg.bgClear(false);
							Application.targetFrameRate = 30;
						sceneManager.SetRequest( 
							type:   SceneTransitionManager.enRequestType.kOnlyChange, 
							sceneNames:  new List< string >{ "MenuCmn" },
							takeOverDelegate: null
						);
						MenuSceneInfo.currentSubScene = "Home";
					}
					break;

				default:
					// Steps above 8 reach this assert and queue no request.
					Sys.Assert(false, "TutorialSceneMoveCtl is error");
					break;
			}

		}
		/////////////////////////////////////////////////////////////////////////////////

		public System.Action eventToAdvEndAction { private get; set; }
	}
}
