/*
 * Runs one coroutine on start that drives a fixed sequence of scene requests through the
 * SceneTransitionManager singleton, and waits for each request by polling a flag that the
 * request's callback clears. If the start scene is not "MenuCmn", it first removes that scene and
 * at the end loads and activates it again. In between, it draws a white fill, brings up
 * "CommonBg", then loads, activates and inactivates the menu scenes. From "MenuCmn" the menu
 * scenes are handled one at a time; otherwise they are handled as one batch. The frame rate is 60
 * during this work and 30 afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;

namespace Scenes
{
    namespace SceneAdd
    {
        public class SceneAdd : MonoBehaviour
        {
            // Use this for initialization
            private void Start()
            {
                // Start returns at once, and the work is spread across frames by the coroutine.
                StartCoroutine(ProcessMain());
            }

            // Update is called once per frame
            private void Update()
            {

            }

            private IEnumerator ProcessMain()
            {
                // The rate stays at 60 until the last steps, where it is lowered to 30.
                Application.targetFrameRate = 60;

                // Yielding 0 waits one frame before any scene request is made.
                yield return 0;

                // The lambdas below capture this flag. It must be true before each SetRequest,
                // because every wait loop ends only when a callback sets it to false.
                bool wait = true;

                SceneTransitionManager sceneManager = SceneTransitionManager.GetInstance();

                /* ゲーム終了時のみ */
                if (Common.AppManager.startSceneName != "MenuCmn")
                {
                    // The callback clears every sound cue before it releases the wait, so the cues
                    // are gone before the menu scenes load.
                    sceneManager.SetRequest(SceneTransitionManager.enRequestType.Remove, Common.AppManager.startSceneName, () =>
                    {
                        Common.SoundManager.removeAllCueList();
                        wait = false;
                    });

                    // If the callback never runs, this loop yields forever.
                    while (wait)
                    {
                        yield return 0;
                    }
                }

                Common.FadeManager.whiteFillDraw();

                yield return 0;

                wait = true;

                // Loading and activating "CommonBg" are two separate requests, and the activation
                // is sent only after the load callback has fired.
                sceneManager.SetRequest(SceneTransitionManager.enRequestType.Load, new List<string> { "CommonBg" }, () =>
                {
                    wait = false;
                });

                while (wait) yield return 0;

                yield return 0;

                wait = true;

                sceneManager.SetRequest(SceneTransitionManager.enRequestType.Activate, new List<string> { "CommonBg" }, () =>
                {
                    wait = false;
                });

                while (wait) yield return 0;

                wait = true;

                // The sub-scene is set to "Home" before any menu scene is loaded.
                Common.MenuSceneInfo.currentSubScene = "Home";

                if (Common.AppManager.startSceneName == "MenuCmn")
                {
                    /* 各シーンにて1シーンずつロードやります。
                    * プレイヤーの操作によって切り替わる箇所のメニューに関しては
                    * 個別に行う必要があります。どの道、幅面でロードがあるため。
                    */
                    float baseTime = Time.realtimeSinceStartup;
                    
                    // There are three passes over kSubMenuSceneList: load all, then activate all,
                    // then inactivate all. Each scene is awaited on its own and is followed by an
                    // asset unload and a GC, with frames yielded between steps. With 4 scenes,
                    // that makes 12 awaited requests and 48 extra frames.
                    for(int i = 0;i < Common.MenuSceneInfo.kSubMenuSceneList.Count;i++)
                    {
                        wait = true;

                        sceneManager.SetRequest(SceneTransitionManager.enRequestType.Load, Common.MenuSceneInfo.kSubMenuSceneList[i], () =>
                        {
                            wait = false;
                        });

                        while (wait) yield return 0;

                        yield return 0;
                        // The unload and the GC are in separate frames, so each pass of the loop
                        // lets one operation finish before the next begins.
                        Resources.UnloadUnusedAssets();
                        yield return 0;
                        System.GC.Collect();
                        yield return 0;
                    }

                    for(int i = 0;i < Common.MenuSceneInfo.kSubMenuSceneList.Count;i++)
                    {
                        wait = true;

                        sceneManager.SetRequest(SceneTransitionManager.enRequestType.Activate, Common.MenuSceneInfo.kSubMenuSceneList[i], () =>
                        {
                            wait = false;
                        });

                        while (wait) yield return 0;

                        yield return 0;
                        Resources.UnloadUnusedAssets();
                        yield return 0;
                        System.GC.Collect();
                        yield return 0;
                    }

                    for (int i = 0; i < Common.MenuSceneInfo.kSubMenuSceneList.Count; i++)
                    {
                        wait = true;

                        sceneManager.SetRequest(SceneTransitionManager.enRequestType.Inactivate, Common.MenuSceneInfo.kSubMenuSceneList[i], () =>
                        {
                            wait = false;
                        });

                        while (wait) yield return 0;

                        yield return 0;
                        Resources.UnloadUnusedAssets();
                        yield return 0;
                        System.GC.Collect();
                        yield return 0;
                    }

                    // Logs the real time in seconds spent on the sequential passes.
                    Sys.Log("経過時間:" + (Time.realtimeSinceStartup - baseTime));
                }
                else
                {
                    float baseTime = Time.realtimeSinceStartup;

                    wait = true;

                    // Each stage covers the whole kAllMenuSceneList and is issued from the
                    // callback of the stage before it, so the order is load, then activate, then
                    // inactivate. Only the innermost callback releases the wait.
                    sceneManager.SetRequest(SceneTransitionManager.enRequestType.Load, Common.MenuSceneInfo.kAllMenuSceneList, () =>
                    {
                        sceneManager.SetRequest(SceneTransitionManager.enRequestType.Activate, Common.MenuSceneInfo.kAllMenuSceneList, () =>
                        {
                            sceneManager.SetRequest(SceneTransitionManager.enRequestType.Inactivate, Common.MenuSceneInfo.kAllMenuSceneList, () =>
                            {
                                wait = false;
                            });
                        });
                    });

                    while (wait) yield return 0;

                    Sys.Log("経過時間:" + (Time.realtimeSinceStartup - baseTime));
                }

                yield return 0;

                // This flag is set before the start scene is loaded again.
                Common.AppManager.isCamera00Keep = true;

                /* ゲーム終了時のみ */
                if (Common.AppManager.startSceneName != "MenuCmn")
                {
                    // A separate flag is used here, but the wait works the same way as before.
                    bool keepWait = true;

                    sceneManager.SetRequest(SceneTransitionManager.enRequestType.Load, Common.AppManager.startSceneName, () =>
                    {
                        keepWait = false;
                    });

                    while (keepWait) yield return 0;

                    keepWait = true;

                    // Activation is requested only after the load callback has fired.
                    sceneManager.SetRequest(SceneTransitionManager.enRequestType.Activate, Common.AppManager.startSceneName, () =>
                    {
                        keepWait = false;
                    });

                    while (keepWait) yield return 0;
                }

                yield return 0;

                // A final asset unload and GC run once all the scene requests are done.
                Resources.UnloadUnusedAssets();

                yield return 0;

                System.GC.Collect();

                Application.targetFrameRate = 30;

                yield return 0;
            }
        }
    }
}
