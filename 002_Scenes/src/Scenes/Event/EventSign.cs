/*
 * Handles the result of a sign-event move request and the dialogs around it, as part of the
 * EventSign handler. A successful response advances _sdata.grid by one and refreshes the
 * random-reward and forward-count data. It sets limit-over flags for the random item and for any
 * reward on the new grid, updates the VIP or timed move UI, and then starts KumaMove. Failures are
 * routed by error type to a title return, a disc-spend retry dialog or the generic error flow.
 * OpenRewardWindow shows the current grid's reward and, on close, chains limitProcess and
 * SheetChange; DiscConfirmation asks before spending discs and starts NetworkRequest(true) on
 * confirm.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zlib;
using Common.Data.Client;
using Common.Data.Server;
using Common.RapData;
using Scenes.Common;
using Scenes.Bg;
using Scenes.Menu;

namespace Scenes.Event
{
public partial class Event : Scenes.Menu.SubMenuCommon
{
    private partial class EventSign : Event.IEvent 
    {
        /// <summary>
        /// Applies a successful move response. vip_ picks which counter the move used: true spends
        /// one of _sdata.vipCount, false records the current virtual time as the last timed move.
        /// All _sdata fields are updated before the UI and before KumaMove starts, so the coroutine
        /// sees the new grid.
        /// </summary>
        private void OnNetworkRequestSuccess(global::Common.Data.Server.EventSignData success_, bool vip_)
        {
            _sdata.randomItem = success_.reward_random_event_info.get_item_list;
            _sdata.randomItemIcon = success_.reward_random_event_info.reward_random_icon_id;
            _sdata.ramdomItemIconVariation = success_.reward_random_event_info.reward_random_icon_v_id;
            _sdata.forward_count = success_.u_event_sign[_sdata.event_sign_id.ToString()].forward_count;
            // The move always advances exactly one grid; the server's forward_count is stored
            // separately and only logged here.
            _sdata.grid += 1;
            // Cleared before the VIP button colour is chosen below, so that colour depends only on
            // vipCount.
            _sdata.moveOk = false;

            // Only the entry keyed "1" of the random reward list is checked. A false result from
            // itemLimitCheck sets the matching limit-over flag: type 1 goes to the character flag,
            // every other type to the item flag.
            var randomItem = _sdata.randomItem["1"];
            if (randomItem.type == 1)
            {
                _sdata.charalimitOver = !Scenes.Common.Util.itemLimitCheck(randomItem.type, randomItem.num, randomItem.id);
            }
            else
            {
                _sdata.itemlimitOver = !Scenes.Common.Util.itemLimitCheck(randomItem.type, randomItem.num, randomItem.id);
            }

            string gridKey = _sdata.grid.ToString();
            // The new grid may carry no fixed reward, so the lookup is guarded here.
            if (_sdata.RewardGrid.ContainsKey(gridKey))
            {
                global::Common.Data.Server.EventSignRewardGrid gridReward = _sdata.RewardGrid[gridKey];
                if (gridReward.reward_type == 1)
                {
                    // Each flag is only rechecked while still false, so a true set by the random
                    // item is never cleared by the grid reward. Example: a type 1 random item over
                    // its limit sets charalimitOver, and a type 1 grid reward is then not checked
                    // at all.
                    if (!_sdata.charalimitOver)
                    {
                        _sdata.charalimitOver = !Scenes.Common.Util.itemLimitCheck(gridReward.reward_type, gridReward.reward_num, gridReward.reward_card_id);
                    }
                }
                else
                {
                    if (!_sdata.itemlimitOver)
                    {
                        _sdata.itemlimitOver = !Scenes.Common.Util.itemLimitCheck(gridReward.reward_type, gridReward.reward_num, gridReward.reward_card_id);
                    }
                }
            }

            // Saved data is refreshed from the response before the network session is ended.
            Scenes.Common.DataManager.dataUpdate(success_.item_save_info, success_.u_event_sign[_sdata.event_sign_id.ToString()]);
            PrideRia.Sys.Log("サイン会合計移動回数:" + _sdata.forward_count.ToString());
            PrideRia.Sys.Log("イベントデータリクエスト完了");
            Scenes.Common.NetworkManager.end();

            if (vip_)
            {
                // Example: vipCount 2 becomes 1, the Movable label shows 1, the button takes
                // colour index 0 and Label_Movable stays visible. From 1 it becomes 0, the label
                // text is left unchanged, the button takes index 1 and LabelS_Moved replaces
                // Label_Movable.
                _sdata.vipCount -= 1;
                if (_sdata.vipCount > 0)
                {
                    UILabel movableLabel = Scenes.Common.Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveVip/Label_Movable");
                    movableLabel.text = string.Format(Scenes.Common.StringIchuManager.getString(35147u), _sdata.vipCount.ToString());
                }
                PrideRia.WidgetColorContainerMaster moveButton = Scenes.Common.Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_sBtn, "Ctrl_Btn04");
                // moveOk was set false above, so here the index depends on vipCount alone.
                moveButton.ApplyColorIndex = (_sdata.vipCount > 0 && !_sdata.moveOk) ? 0 : 1;
                Scenes.Common.Util.getChild(_sBtn, "Ctrl_MoveVip/Label_Movable").SetActive(_sdata.vipCount > 0);
                Scenes.Common.Util.getChild(_sBtn, "Ctrl_MoveVip/LabelS_Moved").SetActive(_sdata.vipCount <= 0);
            }
            else
            {
                // Timed path: stores the move time and shows it as zero-padded month/day and
                // hour/minute. The minute argument already carries its own leading colon.
                _sdata.up_date = Scenes.Common.TimeManager.virtualNowDate();
                Scenes.Common.Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveTime/Label_MoveDate").text = string.Format(Scenes.Common.StringIchuManager.getString(35145u), _sdata.up_date.Month.ToString("00") + "/" + _sdata.up_date.Day.ToString("00"));
                Scenes.Common.Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveTime/Label_MoveTime").text = string.Format(Scenes.Common.StringIchuManager.getString(35146u), _sdata.up_date.Hour.ToString("00"), ":" + _sdata.up_date.Minute.ToString("00"));
                // The time panel is only activated when it is not already active in the hierarchy.
                if (!Scenes.Common.Util.getChild(_sBtn, "Ctrl_MoveTime").activeInHierarchy)
                {
                    Scenes.Common.Util.getChild(_sBtn, "Ctrl_MoveTime").SetActive(true);
                }
            }
            // Started last, once the data and UI reflect the new grid.
            main.StartCoroutine(KumaMove());
        }

        /// <summary>
        /// Routes a failed move request by errorType. Every branch ends the network session, either
        /// at once or in a window action, except the retryIdentity case.
        /// </summary>
        private void OnNetworkRequestFailed(Scenes.Common.ErrorObject failed_)
        {
            // Error 551 leaves the event: once the error window's action runs, the sub-scene moves
            // to Title and the touch lock is released.
            if (failed_.errorType == 551)
            {
                Scenes.Common.NetworkManager.end();
                Scenes.Common.ErrorManager.openErrorWindow(failed_, null, null, null, () =>
                {
                    main.menuCommon.subSceneEndNextSceneIs("Title");
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                });
            }
            else if (failed_.errorType == 464)
            {
                // Error 464 reopens the disc-spend confirmation with sheet_Disc and the current
                // free plus purchased disc total. Key 8 resends the request as
                // NetworkRequest(true); key 16 only releases the touch lock. The window name is
                // the same one DiscConfirmation uses.
                Scenes.Common.NetworkManager.end();
                string diskConsumedWindow = "diskConsumedConfirmationWindow";
                string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_WindowTitle_08);
                string message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_08_New), _sdata.sheet_Disc, Scenes.Common.DataManager.basicInfoData.user.u_status.disc_free + Scenes.Common.DataManager.basicInfoData.user.u_status.disc_purchase);
                Dictionary<int, System.Action> buttons = new Dictionary<int, System.Action>();
                buttons.Add(8, () =>
                {
                    main.StartCoroutine(NetworkRequest(true));
                    Scenes.Common.WindowManager.close(diskConsumedWindow);
                });
                buttons.Add(16, () =>
                {
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                    Scenes.Common.WindowManager.close(diskConsumedWindow);
                });
                Scenes.Common.WindowManager.boxOpenId12(diskConsumedWindow, title, message, Scenes.Common.WindowManager.scrollType.kScroll01, buttons, () => { }, null, null);
            }
            else
            {
                // Other errors: action 1 defers ending the session, releasing touch and MoveTitle
                // to the window's action. Action 2 calls retryIdentity from the window and leaves
                // the session open. Anything else releases touch and ends the session before
                // showing the window.
                switch (Scenes.Common.ErrorManager.errorAction(failed_))
                {
                case 1:
                    Scenes.Common.ErrorManager.openErrorWindow(failed_, () =>
                    {
                        Scenes.Common.NetworkManager.end();
                        Scenes.Common.NoTouchManager.noTouchEnable(false);
                        main.MoveTitle();
                    }, null, null, null);
                    break;
                case 2:
                    Scenes.Common.ErrorManager.openErrorWindow(failed_, () => Scenes.Common.NetworkManager.retryIdentity(), null, null, null);
                    break;
                default:
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                    Scenes.Common.NetworkManager.end();
                    Scenes.Common.ErrorManager.openErrorWindow(failed_, null, null, null, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the message for the grid the marker now stands on and opens the get-reward
        /// window. Unlike the success handler, it does not check RewardGrid first, so the current
        /// grid must have an entry. For reward_type 1, reward_card_id must also hold a value.
        /// </summary>
        private IEnumerator OpenRewardWindow(bool goal)
        {
            string message = string.Empty;
            global::Common.Data.Server.EventSignRewardGrid reward = _sdata.RewardGrid[_sdata.grid.ToString()];
            // goal picks the final-grid wording; the other two messages also report how many grids
            // are left.
            if (goal)
            {
                if (reward.reward_type == 1)
                {
                    // The character name string id is derived as 1000001 + chara_id × 1000; for
                    // chara_id 7 that is 1000001 + 7000 = 1007001.
                    message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_07),
                        _sdata.grid.ToString(),
                        Scenes.Common.Util.rarityName(Scenes.Common.DataManager.cardInfoM(reward.reward_card_id.Value).rarity),
                        Scenes.Common.StringIchuManager.getString(1000001u + Scenes.Common.DataManager.cardInfoM(reward.reward_card_id.Value).chara_id * 1000u));
                }
                else
                {
                    message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_08),
                        _sdata.grid.ToString(),
                        Scenes.Common.Util.itemName(reward.reward_type),
                        reward.reward_num.ToString(),
                        Scenes.Common.Util.itemNameUnit(reward.reward_type));
                }
            }
            else
            {
                if (reward.reward_type == 1)
                {
                    // Grids left are sheet_grid_count - grid, e.g. 20 - 15 = 5.
                    message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_04),
                        _sdata.grid.ToString(),
                        Scenes.Common.Util.rarityName(Scenes.Common.DataManager.cardInfoM(reward.reward_card_id.Value).rarity),
                        Scenes.Common.StringIchuManager.getString(1000001u + Scenes.Common.DataManager.cardInfoM(reward.reward_card_id.Value).chara_id * 1000u),
                        (_sdata.sheet_grid_count - _sdata.grid).ToString());
                }
                else
                {
                    message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_11),
                        _sdata.grid.ToString(),
                        Scenes.Common.Util.itemName(reward.reward_type),
                        reward.reward_num.ToString(),
                        (_sdata.sheet_grid_count - _sdata.grid).ToString(),
                        Scenes.Common.Util.itemNameUnit(reward.reward_type));
                }
            }
            // On close, reaching the last grid (grid equal to sheet_grid_count) leads to
            // SheetChange, run after limitProcess when either limit flag is set. Otherwise
            // limitProcess runs only if a flag is set, and the touch lock is released after it or
            // immediately.
            _getWindow.init(new Scenes.Menu.CommonMenu.EventGetRewardWindow.EventGetRewardClass(reward), Scenes.Menu.CommonMenu.EventGetRewardWindow.titleType.kEventSign, message, () =>
            {
                PrideRia.Sys.Log("終了処理");
                if (_sdata.sheet_grid_count == _sdata.grid)
                {
                    if (_sdata.charalimitOver || _sdata.itemlimitOver)
                    {
                        main.StartCoroutine(limitProcess(() => main.StartCoroutine(SheetChange())));
                    }
                    else
                    {
                        main.StartCoroutine(SheetChange());
                    }
                }
                else if (_sdata.charalimitOver || _sdata.itemlimitOver)
                {
                    main.StartCoroutine(limitProcess(() => Scenes.Common.NoTouchManager.noTouchEnable(false)));
                }
                else
                {
                    Scenes.Common.NoTouchManager.noTouchEnable(false);
                }
                // Whichever branch ran, the children of the current grid's marker object are then
                // destroyed.
                foreach (UnityEngine.Transform child in _sdata.posDic[_sdata.grid].transform)
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }, true);
            // One frame passes between init and open.
            yield return null;
            _getWindow.open();
        }

        /// <summary>
        /// Asks before spending sheet_Disc discs and waits until the window closes. isSelected
        /// makes the first button press the only one acted on. The close callback clears
        /// isWindowOpen to end the wait loop.
        /// </summary>
        private IEnumerator DiscConfirmation()
        {
            Scenes.Common.NoTouchManager.noTouchEnable(true);
            bool isWindowOpen = true;
            bool isSelected = false;
            // Available discs are free plus purchased. For example, 3 free and 5 purchased give 8,
            // which is enough for a sheet_Disc of 8 because the check is >=.
            int disc = Scenes.Common.DataManager.basicInfoData.user.u_status.disc_free + Scenes.Common.DataManager.basicInfoData.user.u_status.disc_purchase;
            if (disc >= _sdata.sheet_Disc)
            {
                string consumedWindow = "diskConsumedConfirmationWindow";
                string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_WindowTitle_08);
                string message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_08_New), _sdata.sheet_Disc, disc);
                Dictionary<int, System.Action> buttons = new Dictionary<int, System.Action>();
                // Key 8 starts the move request with true; the request is not awaited here.
                buttons.Add(8, () =>
                {
                    if (!isSelected)
                    {
                        isSelected = true;
                        main.StartCoroutine(NetworkRequest(true));
                        Scenes.Common.WindowManager.close(consumedWindow);
                    }
                });
                buttons.Add(16, () =>
                {
                    if (!isSelected)
                    {
                        isSelected = true;
                        Scenes.Common.NoTouchManager.noTouchEnable(false);
                        Scenes.Common.WindowManager.close(consumedWindow);
                    }
                });
                Scenes.Common.WindowManager.boxOpenId12(consumedWindow, title, message, Scenes.Common.WindowManager.scrollType.kScroll01, buttons, () => { isWindowOpen = false; }, null, null);
                while (isWindowOpen)
                {
                    // If _runningMainProcess turns false while waiting, the window is closed on
                    // every frame until its close callback ends the loop.
                    if (!_runningMainProcess)
                    {
                        Scenes.Common.WindowManager.close(consumedWindow);
                    }
                    yield return null;
                }
            }
            else
            {
                // Not enough discs: key 8 sets subSceneChangeShop and switches to the Shop
                // sub-scene; key 16 only releases the touch lock.
                string shortfallWindow = "diskShortfallWindow";
                string title = Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_WindowTitle_09);
                string message = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_09), _sdata.sheet_Disc, disc);
                Dictionary<int, System.Action> buttons = new Dictionary<int, System.Action>();
                buttons.Add(8, () =>
                {
                    if (!isSelected)
                    {
                        isSelected = true;
                        Scenes.Menu.CommonMenu.MenuCmn.subSceneChangeShop = true;
                        main.menuCommon.subSceneChange("Shop", true, true);
                        Scenes.Common.WindowManager.close(shortfallWindow);
                    }
                });
                buttons.Add(16, () =>
                {
                    if (!isSelected)
                    {
                        isSelected = true;
                        Scenes.Common.NoTouchManager.noTouchEnable(false);
                        Scenes.Common.WindowManager.close(shortfallWindow);
                    }
                });
                Scenes.Common.WindowManager.boxOpenId12(shortfallWindow, title, message, Scenes.Common.WindowManager.scrollType.kScroll01, buttons, () => { isWindowOpen = false; }, null, null);
                while (isWindowOpen)
                {
                    if (!_runningMainProcess)
                    {
                        Scenes.Common.WindowManager.close(shortfallWindow);
                    }
                    yield return null;
                }
            }
        }
    }
    
}
}
