/*
 * Runs one menu sub-scene as a MonoBehaviour. Unity's Awake and Start call the subAwake and
 * subStart hooks, and Start first finds the shared MenuCmn component on the object named
 * "MenuCmn". Update drives a small state machine on status: subSceneEnd sets _kThisMenuEnd, which
 * Update turns into isSceneEnd and then parks at _kWait. The subSceneStart coroutine checks
 * required data, loads the shared cue sheets, optionally refreshes high-frequency data and shows
 * error dialogs, then calls subSceneStartFunc or sends the menu to "Title". play and anmPlayCount
 * count animations started through MenuCmn whose callbacks have not yet run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;
using Server = global::Common.Data.Server;

namespace Scenes.Menu
{
    public abstract class SubMenuBase : MonoBehaviour
    {
        /// <summary>
        /// Set in Start and cleared in OnDestroy. getDelegateObject asserts that it is set, while
        /// play silently does nothing when it is null.
        /// </summary>
        private CommonMenu.MenuCmn _menuCommon = null;
        /// <summary>
        /// Filled by derived classes; OnDestroy clears the list and drops the reference.
        /// </summary>
        protected List<MenuGameObject> objList;

        /// <summary>
        /// Values start at 1, so an unset status (0) falls into Update's default branch and
        /// asserts. Update also relies on _kWait coming directly after _kThisMenuEnd.
        /// </summary>
        public enum kStatus
        {
            _kReady = 1,
            _kMainLoop,
            _kThisMenuEnd,
            _kWait,
        }
        public CommonMenu.MenuCmn menuCommon { get { return _menuCommon; } private set { _menuCommon = value; } }
        /// <summary>
        /// Raised by play and lowered in play's completion callback; subSceneStart resets it to 0.
        /// </summary>
        public int anmPlayCount { get; set; }
        public kStatus status { get; set; }
        /// <summary>
        /// Becomes true on the first Update after status reaches _kThisMenuEnd; subSceneStart
        /// resets it to false.
        /// </summary>
        public bool isSceneEnd{ get; private set; }

        public virtual void subAwake(){}
        public abstract void subStart ();
        public abstract void subDestroy();

        private void Awake()
        {
            subAwake();
        }

        private void Start()
        {
            Sys.Log("SubMenuBase:Start");
            // If no object has this name, GameObject.Find returns null and GetComponent throws, so
            // the scene must contain it before any sub-menu starts.
            _menuCommon = GameObject.Find("MenuCmn").GetComponent<CommonMenu.MenuCmn>();

            status = kStatus._kReady;

            // Runs after _menuCommon and status are set, so overrides of subStart can use both.
            subStart ();
            return;
        }

        private void Update()
        {
            switch(status)
            {
                case kStatus._kReady:
                    break;

                case kStatus._kMainLoop:
                    break;

                // Reached through subSceneEnd. isSceneEnd is raised once, and status + 1 turns
                // _kThisMenuEnd into _kWait, where Update idles until something sets status again.
                case kStatus._kThisMenuEnd:
                    isSceneEnd = true;

                    //関数でのシーン終了ならば次フレームから動かせない様にstatusを進める。
                    status = status + 1;
                    break;

                case kStatus._kWait:
                    break;

                default:
                    Sys.Assert(false, "[error]想定外の数値");
                    break;
            }
        }

        /// <summary>
        /// subDestroy runs before _menuCommon is cleared, so overrides can still reach the menu
        /// object.
        /// </summary>
        private void OnDestroy()
        {
            Sys.Log ("SubMenuBase:OnDestroy");
            subDestroy();
            _menuCommon = null;

            // 破棄
            if(objList != null)
            {
                objList.Clear();
                objList = null;
            }

            return;
        }

        /// <summary>
        /// Registers this script as MenuCmn's current sub-scene and marks its message as ended. It
        /// is only valid after Start has found MenuCmn.
        /// </summary>
        public void getDelegateObject ()
        {
            Sys.Assert(_menuCommon != null , "[error] _menuCommon == null");

            _menuCommon.currentSubSceneScript = this;
            _menuCommon.isMessageEnd          = true;
            return;
        }

        /// <summary>
        /// Resets the state, animation counter and end flag before every entry into the sub-scene,
        /// then runs either the normal path or the error path as a nested coroutine.
        /// </summary>
        public IEnumerator subSceneStart()
        {
            status       = kStatus._kReady;
            isSceneEnd = false;
            anmPlayCount = 0;

            Common.ErrorObject error = null;
            // The exception is only captured here and handled after the try block, because C# does
            // not allow yield return inside a try block that has a catch clause.
            try
            {
                Common.DataManager.requiredCheck();
            }catch(Common.ErrorObject e_)
            {
                error = e_;
            }

            //エラーが無かったら
            if(error == null)
            {
                //共通表示物ロード
                Common.ResidentCueManager.resouceCueload(true);
                Common.ResidentCueManager.kumaVoiceCueload(true);

                //通常処理
                yield return StartCoroutine( StartProcess());
            }
            else
            {
                //エラー処理
                yield return StartCoroutine( ErrorProcess(error));
            }

            // Waits one more frame after the nested coroutine has finished.
            yield return 0;
        }

        //通常処理（必要なら高頻度更新情報を取得してからサブシーン開始）
        private IEnumerator StartProcess()
        {
            Common.ErrorObject err = null;

            // The refresh only happens after the tutorial has ended, and never when the current
            // sub-scene is "Result".
            if(Common.DataManager.isTutorialEnd() && Common.MenuSceneInfo.currentSubScene != "Result")
            {
                bool highCom = false;
                // Either TimeManager check triggers the refresh; the log text links the first to a
                // five-minute interval and the second to a date change.
                if(Common.TimeManager.isLastHighComAfter5minutes())
                {
                    Sys.Log("5分毎:高頻度更新");
                    highCom = true;
                }
                else if(Common.TimeManager.isDayOver())
                {
                    Sys.Log("日付またぎ:高頻度更新");
                    highCom = true;
                }

                if(highCom)
                {
                    Sys.Log("サブシーン：高更新頻度情報取得");
                    // On success, the callback merges the item save info, stamps lastHighCom with
                    // the virtual current time, restarts LP recovery and ends the network session.
                    // On error, action 2 opens a retry dialog and leaves the session active; any
                    // other action stores the error in err and ends the session.
                    Common.NetworkManager.highInfoAccess(
                        (Server.HighFrequencyData data_) =>
                        {
                            Common.DataManager.dataUpdate(data_.item_save_info, null);
                            Common.TimeManager.lastHighCom = Common.TimeManager.virtualNowTime();
                            Common.LpManager.recoveryStart();
                            Common.NetworkManager.end();
                            Sys.Log("サブシーン：高更新頻度情報取得：完了");
                        },
                        (Common.ErrorObject e_) =>
                        {
                            if(Common.ErrorManager.errorAction(e_) == 2)
                            {
                                System.Action retry = () =>
                                {
                                    Common.NetworkManager.retryIdentity();
                                };
                                Common.ErrorManager.openErrorWindow(e_, retry, null, null, null);
                            }
                            else
                            {
                                err = e_;
                                Common.NetworkManager.end();
                            }
                        },
                        null);

                    // Polls once per frame. Success and non-retry errors both call end, while a
                    // retry keeps the network active, so the loop spans every retry.
                    while(Common.NetworkManager.isNetworkActive())
                    {
                        yield return 0;
                    }
                }

                // err is only set by the error callback, so this block only runs after a failed
                // refresh that was not retried.
                if(err != null)
                {
                    int sts = Common.ErrorManager.errorAction(err);
                    bool errorWait = true;
                    bool reboot = false;
                    System.Action button01 = () =>
                    {
                        Common.NetworkManager.retryIdentity();
                    };

                    // Error type 551 gets a dialog with only the last callback, which ends the
                    // wait and requests a reboot.
                    if(err.errorType == 551)
                    {
                        Common.ErrorManager.openErrorWindow(err, null, null, null, () =>
                        {
                            errorWait = false;
                            reboot = true;
                        });
                    }
                    else
                    {
                        // Action 4 replaces the retry button with a no-op, and action 1 makes it
                        // end the wait and reboot. Any other action keeps the retry button.
                        switch(sts)
                        {
                            case 4:
                                button01 = () => {};
                                break;

                            case 1:
                                button01 = () =>
                                {
                                    errorWait = false;
                                    reboot = true;
                                };
                                // For error 453, updateLow is set to 1 and the required info is
                                // updated before the dialog opens.
                                if(err.errorType == 453)
                                {
                                    Common.DataManager.requiredInfoData.updateLow = 1;
                                    Common.DataManager.requiredInfoUpdate();
                                }
                                break;
                        }
                        Common.ErrorManager.openErrorWindow(err, button01, null, null, null);
                    }

                    // errorWait is only cleared by the 551 close action or the action-1 button.
                    while(errorWait)
                    {
                        yield return 0;
                    }

                    // Queues a move to "Title" and skips subSceneStartFunc through yield break.
                    // When leaving the Event sub-scene, the current fade-out state is copied into
                    // isFadeDisabled.
                    if(reboot)
                    {
                        Common.AppManager.isGoToEvent = false;
                        menuCommon.subSceneEndNextSceneIs("Title");
                        if(Common.MenuSceneInfo.currentSubScene == Scenes.Event.Event.kName)
                        {
                            menuCommon.isFadeDisabled = Common.FadeManager.isFadeOut;
                        }
                        yield break;
                    }
                }
            }

            // Waits one frame and forces a garbage collection before the sub-scene's own start
            // code runs.
            yield return 0;
            System.GC.Collect();

            if(err == null)
            {
                subSceneStartFunc();
            }
        }

        //エラー処理
        private IEnumerator ErrorProcess(Common.ErrorObject error_)
        {
            // Only action 1 gets a button, which ends the wait and routes to "Title"; button02
            // stays null. For every other action nothing shown here clears errorWait.
            bool errorWait = true;
            bool reboot = false;
            System.Action button01 = null;
            System.Action button02 = null;

            switch(Common.ErrorManager.errorAction(error_))
            {
                case 1:
                    button01 = () =>
                    {
                        reboot = true;
                        errorWait = false;
                    };
                    break;

                case 4:
                    break;
            }
            Common.ErrorManager.openErrorWindow(error_, button01, button02, null, null);

            while(errorWait)
            {
                yield return 0;
            }

            if(reboot)
            {
                menuCommon.subSceneEndNextSceneIs("Title");
            }

            yield return 0;
        }

        /// <summary>
        /// These virtual hooks do nothing by default and each only yields one frame, so callers can
        /// always start them as coroutines.
        /// </summary>
        public virtual IEnumerator subSceneInit()
        {
            yield return 0;
        }

        public virtual IEnumerator subSceneTerminate()
        {
            yield return 0;
        }

        //メニューシーン終了時の後始末
        //★製作者：サブメニューシーンから呼ばない事！
        public virtual IEnumerator sceneTerminate()
        {
            yield return 0;
        }

        public virtual IEnumerator cardInfoStart()
        {
            yield return 0;
        }

        public virtual IEnumerator cardInfoEnd()
        {
            yield return 0;
        }

        /// <summary>
        /// The subSceneEndFunc hook runs before status changes; isSceneEnd only becomes true on the
        /// next Update.
        /// </summary>
        public void subSceneEnd ()
        {
            subSceneEndFunc();

            status = kStatus._kThisMenuEnd;
            return;
        }

        //端末の戻るボタン（Androidのみ）
        public virtual void backButtonAcitonFunc(){}
        /// <summary>
        /// Android back button entry point; it forwards to the overridable backButtonAcitonFunc.
        /// </summary>
        public void backButtonAciton()
        {
            backButtonAcitonFunc();
        }

        public abstract void subSceneStartFunc ();
        public abstract void subSceneEndFunc();

        public virtual void buttonActive(bool active_){}

        /// <summary>
        /// The counter goes up before the animation is handed to MenuCmn, and the wrapped callback
        /// lowers it before calling delegate_. When _menuCommon is null, nothing plays, the counter
        /// stays as it was and delegate_ is not called.
        /// </summary>
        public void play(MenuGameObject obj_, string key_, Action delegate_ = null)
        {
            if(_menuCommon != null)
            {
                anmPlayCount += 1;
                _menuCommon.play(obj_, key_, ()=>
                    {
                        anmPlayCount -= 1;

                        if(delegate_ != null)
                        {
                            delegate_();
                        }
                    }
                );
            }
        }

        //全てのアニメーション終了し0になっていたら
        public bool isAllAnmEnd()
        {
            // For example, two calls to play give 2, and after both callbacks the count is 0, so
            // this returns true. Because the test is <= 0, a negative count also counts as
            // finished.
            return anmPlayCount <= 0;
        }

        /// <summary>
        /// Skips playback when the object's _animSts already equals type_ or any of args_, or when
        /// its GameObject is inactive. For example, Charactor01 in "Out" with args
        /// {"Off","Out","MoveOut"} is not replayed.
        /// </summary>
        protected void PlayAnimation( MenuGameObject mob_, string type_, params string[] args_ )
        {
            bool flag = false;
            for( int i = 0; i < args_.Length; ++i )
            {
                if( mob_._animSts == args_[i] )
                {
                    flag = true;
                    break;
                }
            }

            //アニメーション取得
            if( !( flag || mob_._animSts == type_ || !mob_.gameObj.activeSelf ) )
            {
                play( mob_, type_ );
            }
        }

        /// <summary>
        /// Plays the exit animations for the shared menu parts, chosen by the next sub-scene. It
        /// uses _menuCommon without a null check, so it must run after Start.
        /// </summary>
        protected void MoveSubSceneOutAnimation()
        {
            const bool _kFixedFalse = false;
            const bool _kFixedTrue = true;
            //スクリーンであれば問題無し
            if( Common.MenuSceneInfo.nextSubScene == Common.MenuSceneInfo.currentSubScene )
            {
                return;
            }

            //移動アニメーション中はtrue
            bool isMove = ( _menuCommon.Charactor01.isAnmSts( "MoveL" ) || _menuCommon.Charactor01.isAnmSts( "MoveIn" ) == _kFixedTrue ? true : _kFixedFalse );
            // Sub-scene names not listed here play no exit animation.
            switch( Common.MenuSceneInfo.nextSubScene )
            {
                //Home画面の場合
                case "Home": {
                    PlayAnimation( _menuCommon.titlePanel, "Out", new[]{ "Off" } );
                    PlayAnimation( _menuCommon.announcePanel, "Out", new[]{ "Off" } );
                }break;

                //PresentBox画面の場合
                case "PresentBox": {
                    PlayAnimation( _menuCommon.announcePanel, "Out", new[]{ "Off" } );
                    PlayAnimation( _menuCommon.Charactor01, (isMove ? "MoveOut" : "Out" ), new[]{ "Off", "Out", "MoveOut" } );
                }break;

                //特殊の演出
                case "Story":
                case "Member":
                case "Shop":
                case "Friend":
                case "Etc":
                {
                    PlayAnimation( _menuCommon.announcePanel, "Out", new[]{ "Off" } );
                }break;

                //アニメーションとタイトル無し
                case "Scout":
                case "Live":
                case "Ranking":
                {
                    PlayAnimation( _menuCommon.Charactor01, (isMove ? "MoveOut" : "Out" ), new[]{ "Off", "Out", "MoveOut" } );
                }break;
            }
        }
    }
}
