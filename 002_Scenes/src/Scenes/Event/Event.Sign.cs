/*
 * Runs a board-style sign event screen. SignData reads the event master and the player's saved
 * progress from DataManager, and SignDataInit uses it to build markers on each square under
 * _allPos and set the button panel labels. mainProcess turns a press of the start button into a
 * NetworkRequest; when the server's reply moves the square, KumaMove walks the character there and
 * starts a chain of reward and storage-limit windows that ends in OnRewardWindowClosed. _sdata
 * holds the state shared by all these steps, and NoTouchManager's input lock is held from the
 * request until that chain finishes. SignDataInit must run before EventInAnim, KumaMove or
 * mainProcess, because they use _moveChr, sdchrDic and _sdata, which it fills.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Data.Server;
using FadeManager = Scenes.Common.FadeManager;
namespace Scenes.Event
{
    public partial class Event : Scenes.Menu.SubMenuCommon
    {
        partial class EventSign : IEvent
        {

            /// <summary>
            /// Owning screen object: every coroutine in this class is started on it with
            /// StartCoroutine, and MoveHome uses its menuCommon to change scene.
            /// </summary>
            public Event main { get; set; }

            /// <summary>
            /// Keeps mainProcess's loop running; it is set true when mainProcess starts and only
            /// MoveHome sets it false.
            /// </summary>
            bool _runningMainProcess { get; set; }
            /// <summary>
            /// Set by GridReward just before its window opens, so that OnRewardWindowClosed can
            /// tell whether the square reward has already been shown for this stop.
            /// OnRewardWindowClosed reads it and clears it.
            /// </summary>
            bool _gridRewardOpened { get; set; }
            /// <summary>
            /// Event and progress snapshot. SignDataInit replaces it, and NetworkRequest updates it
            /// in place from each server reply.
            /// </summary>
            EventSign.SignData _sdata { get; set; }
            GameObject _sBtn { get; set; }
            GameObject _sSign { get; set; }
            GameObject _sShip { get; set; }
            /// <summary>
            /// Its children are the board squares in order; the first child is square 1, and the
            /// index matches SignData.grid.
            /// </summary>
            GameObject _allPos { get; set; }
            /// <summary>
            /// Moving character created by SignDataInit on the current square; KumaMove slides it
            /// to the new square.
            /// </summary>
            GameObject _moveChr { get; set; }

            /// <summary>
            /// Rebuilds the board from a fresh SignData: clears each square's children, then adds
            /// the moving character, the standing markers and the goal marker, and fills the date,
            /// lap and VIP labels. Nothing is built or shown when the event is over or failed to
            /// load, because completedSignParty is then true.
            /// </summary>
            void SignDataInit()
            {

                _sdata = new SignData();
                sdchrDic = new Dictionary<string, Animator>();
                if(!_sdata.completedSignParty)
                {

                    // 1-based square counter, kept in step with the child order of _allPos and
                    // with SignData.grid.
                    int Disc = 1;

                    foreach (Transform p in _allPos.transform)
                    {
   
                        // Clears whatever an earlier build left on the square, so SheetChange can
                        // call this again without doubling the markers.
                        foreach (Transform discTraspos in p.gameObject.transform)
                        {
                            GameObject.Destroy(discTraspos.gameObject);
                        }
                        // Only the current square gets the moving character. It is parented to
                        // _sSign rather than to the square, so KumaMove can move it freely between
                        // squares.
                        if (Disc == _sdata.grid)
                        {//移動キャラ
                            _moveChr = NGUITools.AddChild(_sSign, Resources.Load("Data/UI/Event/Event_Sign_SdChr_Move") as GameObject);
                            _moveChr.transform.position = p.position;

                            // The set is chosen by sdChrMax formatted to two digits, e.g. 2 gives
                            // "Chr_Set02". Each child's name becomes a key in sdchrDic, so the
                            // names in one set must be unique or Add throws.
                            foreach (Transform t in Util.getChild(_moveChr, "Chr_Set" + sdChrMax.ToString("00")).transform)
                            {
                                GameObject news = NGUITools.AddChild(t.gameObject, Resources.Load("Data/UI/Event/Event_Sign_SdChr") as GameObject);
                                sdchrDic.Add(t.name, Util.getChildComp<Animator>(news, "Ctrl_ChrAnim"));
                            }

                            //とりあえず固定
                            string loadNameA = "SdChrUI_021_001";
                            string loadNameB = "SdChrUI_028_001";
                            // Both textures are fixed here, so the chosen set must contain
                            // children named Link_Chr01 and Link_Chr02, or these lookups throw.
                            Util.getChildComp<UITexture>(sdchrDic["Link_Chr01"].gameObject, "UISdChr_Img").mainTexture = ResourceManager.load2(loadNameA).LoadAsset(loadNameA, typeof(Texture)) as Texture;
                            Util.getChildComp<UITexture>(sdchrDic["Link_Chr02"].gameObject, "UISdChr_Img").mainTexture = ResourceManager.load2(loadNameB).LoadAsset(loadNameB, typeof(Texture)) as Texture;

                            // Kept hidden until EventInAnim or SheetChange shows it.
                            _moveChr.SetActive(false);

                        }

                        // Every square except the current one gets a standing marker, including
                        // squares the player has already passed.
                        if (Disc != _sdata.grid)//立ちキャラ（移動した後のGoalグリッドまで出ます）
                        {
                            GameObject standChr = NGUITools.AddChild(p.gameObject, Resources.Load("Data/UI/Event/Event_StandChr") as GameObject);

                            if (_sdata.RewardGrid.ContainsKey(Disc.ToString()))
                            {
                                // Only squares ahead of the player show the reward icon in the
                                // speech bubble. With grid 4, squares 5 and later show an icon,
                                // while squares 1 to 3 hide the bubble.
                                if (Disc > _sdata.grid)
                                {
                                    Sys.Log("カードID：" + _sdata.RewardGrid[Disc.ToString()].reward_card_id + "アイコンID：" + _sdata.RewardGrid[Disc.ToString()].reward_icon_id + "バージョンID：" + _sdata.RewardGrid[Disc.ToString()].reward_icon_v_id + "個数" + _sdata.RewardGrid[Disc.ToString()].reward_num + "報酬タイプ" + _sdata.RewardGrid[Disc.ToString()].reward_type);


                                    Util.getChildComp<UISprite>(standChr, "Ctrl_Fuki/Fuki_Panel/Sprite_Item").spriteName = "MenuCmn_Item" + _sdata.RewardGrid[Disc.ToString()].reward_icon_id.ToString("00");
                                }
                                else
                                {
                                    Util.getChild(standChr, "Ctrl_Fuki/Fuki_Panel").SetActive(false);
                                }
                            }
                            else
                            {//本来はないはず

                                Sys.Log("null:" + Disc);
                                Util.getChild(standChr, "Ctrl_Fuki/Fuki_Panel").SetActive(false);
                            }
                        }
                        // The last square also gets a goal marker, on top of any standing marker.
                        // Its icon is read with the indexer, so RewardGrid must have an entry for
                        // the goal square.
                        if (Disc == _sdata.sheet_grid_count)
                        {
                            GameObject rewardChr = NGUITools.AddChild(p.gameObject, Resources.Load("Data/UI/Event/Event_StandChr_Finish") as GameObject);
                            Util.getChildComp<UISprite>(rewardChr, "Ctrl_Fuki/Fuki_Panel/Sprite_Item").spriteName = "MenuCmn_Item" + _sdata.RewardGrid[Disc.ToString()].reward_icon_id.ToString("00");
                        }

                        // posDic gets one entry per square, so posDic.Count equals the number of
                        // squares, which KumaMove uses to spot the goal.
                        _sdata.posDic.Add(Disc, p.gameObject);
                        Disc++;

                    }
                    // DateTime.MinValue means no move is on record yet (SignData leaves up_date
                    // unset when the user has no entry), so the last-move labels are hidden.
                    if (_sdata.up_date != DateTime.MinValue)
                    {
                        Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveTime/Label_MoveDate").text = string.Format(StringIchuManager.getString(35145),_sdata.up_date.Month.ToString("00") + "/" +  _sdata.up_date.Day.ToString("00"));
                        Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveTime/Label_MoveTime").text = string.Format(StringIchuManager.getString(35146), _sdata.up_date.Hour.ToString("00") , ":" + _sdata.up_date.Minute.ToString("00"));
 
                        Util.getChild(_sBtn, "Ctrl_MoveTime").SetActive(true);

                    }
                    else
                    {
                        Util.getChild(_sBtn, "Ctrl_MoveTime").SetActive(false);
                    }

                    // Equals forward_count / (sheet_grid_count - 1) rounded down, plus 1, so it
                    // needs sheet_grid_count of 2 or more. With 10 squares (9 steps a lap):
                    // forward_count 0 or 8 gives lap 1, and 9 gives lap 2.
                    Util.getChildComp<UILabel>(_sSign, "Ctrl_LapsInfo/LabelS_LapsInfo").text = string.Format(StringIchuManager.getString(35149), (_sdata.forward_count + (_sdata.sheet_grid_count - 1)) / (_sdata.sheet_grid_count - 1));

                    if (_sdata.vipCount > 0)
                    {
                        Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveVip/Label_Movable").text = string.Format(StringIchuManager.getString(35147), _sdata.vipCount.ToString());
                    }

                    // Color index 0 is used when a VIP move is possible, meaning moves are left
                    // and a normal move is not allowed; this is the same test the VIP button's
                    // click handler in mainProcess uses.
                    Util.getChildComp<WidgetColorContainerMaster>(_sBtn, "Ctrl_Btn04").ApplyColorIndex = (_sdata.vipCount > 0 && !_sdata.moveOk) ? 0 : 1;

                    // Exactly one of the two labels is shown: the remaining count when vipCount is
                    // above zero, and the "moved" label otherwise.
                    Util.getChild(_sBtn, "Ctrl_MoveVip/Label_Movable").SetActive(_sdata.vipCount > 0 ? true : false);

                    Util.getChild(_sBtn, "Ctrl_MoveVip/LabelS_Moved").SetActive(_sdata.vipCount > 0 ? false : true);


                    Util.getChild(_sBtn, "Ctrl_KumaInfo").SetActive(false);
                    _sBtn.SetActive(true);
                    _sSign.SetActive(true);

                }

                
                
            }
            /// <summary>
            /// Close callback that every reward window opened by RandomReward and GridReward passes
            /// in. It clears the current square's children, then decides the next step in the
            /// chain. After a random item closes on a square that has a grid reward, the square
            /// reward opens next. When that window closes, _gridRewardOpened is true, so the limit
            /// windows or the unlock follow.
            /// </summary>
            void OnRewardWindowClosed()
            {
                // Removes the item popup or standing marker from the square the character now
                // stands on.
                foreach (Transform t in _sdata.posDic[_sdata.grid].transform)
                {
                    GameObject.Destroy(t.gameObject);
                }
                // OnRewardWindowClosed is the close callback of every reward popup, so the order is: square reward,
                // then storage-full warnings, then the input lock is lifted. The lock stays on
                // until the last step in this chain.
                bool gridRewardDone = _gridRewardOpened;
                _gridRewardOpened = false;
                if (!gridRewardDone && _sdata.RewardGrid.ContainsKey(_sdata.grid.ToString()))
                {
                    main.StartCoroutine(GridReward(false));

                }
                else if (_sdata.charalimitOver || _sdata.itemlimitOver)
                {

                    // limitProcess clears both flags as it shows each window, and the callback
                    // lifts the input lock only after the last one.
                    main.StartCoroutine(limitProcess(() => { NoTouchManager.noTouchEnable(false); }));
                }
                else
                {
                    NoTouchManager.noTouchEnable(false);
                }
            }

            /// <summary>
            /// Walks the moving character to _sdata.grid over one second, refreshes the last-move
            /// labels, then starts whichever reward step applies to the new square. Any reward
            /// window is started and not awaited, so this coroutine ends while the input lock is
            /// still on and the chain goes on through OnRewardWindowClosed.
            /// </summary>
            IEnumerator KumaMove()
            {
                sdchrDic["Link_Chr01"].Play("Event_Sign_UISdChr_Move");
                sdchrDic["Link_Chr02"].Play("Event_Sign_UISdChr_Move");

                float moveTime = 1;
                // Velocity per second for a one-second walk. Each frame adds speed times
                // deltaTime, e.g. a 300-unit gap at 0.016 s per frame moves 4.8 units per frame.
                Vector3 speed = (_sdata.posDic[_sdata.grid].transform.position - _moveChr.transform.position) / moveTime;

                float t = 0f;
                do
                {
                    float dtime = Time.deltaTime;
                    _moveChr.transform.position += speed * dtime;
                    t += dtime;
                    yield return null;
                } while (t <= moveTime);

                // The loop runs until t passes moveTime, so the last frame overshoots; snapping to
                // the square removes that overshoot.
                _moveChr.transform.position = _sdata.posDic[_sdata.grid].transform.position;


                sdchrDic["Link_Chr01"].Play("Event_Sign_UISdChr_Wait");
                sdchrDic["Link_Chr02"].Play("Event_Sign_UISdChr_Wait");

                Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveTime/Label_MoveDate").text = string.Format(StringIchuManager.getString(35145), _sdata.up_date.Month.ToString("00") + "/" + _sdata.up_date.Day.ToString("00"));
                Util.getChildComp<UILabel>(_sBtn, "Ctrl_MoveTime/Label_MoveTime").text = string.Format(StringIchuManager.getString(35146), _sdata.up_date.Hour.ToString("00"), ":" + _sdata.up_date.Minute.ToString("00"));

                Util.getChild(_sBtn, "Ctrl_MoveTime").SetActive(true);


                // posDic holds one entry per square, so this test is true only on the last square.
                // The goal reward path skips the random item.
                if (_sdata.posDic.Count == _sdata.grid)
                {
                    ResidentCueManager.commonSePlay("17_5");

                    if (_sdata.RewardGrid.ContainsKey(_sdata.grid.ToString()))
                    {
                        main.StartCoroutine(GridReward(true));
                    }

                }
                else if (_sdata.randomItem != null)
                {
                    // The random drop is shown as a popup on the reached square. Only the entry
                    // under key "1" is read.
                    GameObject item = NGUITools.AddChild(_sdata.posDic[_sdata.grid], Resources.Load("Data/UI/Event/Event_GetItem") as GameObject);
                    Util.getChildComp<UISprite>(item, "Ctrl_Item/Sprite_Item").spriteName = "MenuCmn_Item" + _sdata.randomItem["1"].type.ToString("00");
                    // One frame passes after creating the popup before its animator is told to
                    // play.
                    yield return null;
                    ResidentCueManager.commonSePlay("18_1");
                    Util.getChildComp<Animator>(item, "Ctrl_Item").Play("Event_GetItem_On");
                    // Waits until the pop-in animation is nearly done (normalized time 0.99)
                    // before the reward window opens.
                    while (Util.getChildComp<Animator>(item, "Ctrl_Item").GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f)
                    {
                        yield return null;
                    }
                    RandomReward();
                }
                else if (_sdata.RewardGrid.ContainsKey(_sdata.grid.ToString()))
                {
                    // A square with a fixed reward and no random drop opens the square reward
                    // straight away.
                    main.StartCoroutine(GridReward(false));
                }
                else
                {
                    // Nothing to award on this square, so the input lock from NetworkRequest is
                    // lifted here.
                    NoTouchManager.noTouchEnable(false);

                }
            }

            /// <summary>
            /// Shows the moving character and slides the button panel in. It waits for any network
            /// access to finish and for delay_ seconds, then waits for the slide animation to reach
            /// 0.99 normalized time, and lifts the input lock only when noTouch_ is true.
            /// </summary>
            IEnumerator EventInAnim(int delay_ = 0, bool se_ = false, bool noTouch_ = true)
            {
                _moveChr.SetActive(true);

                // Holds the slide-in back until NetworkManager reports no active access.
                while (NetworkManager.isNetworkActive())
                {
                    yield return null;
                }
                float t = 0f;
                // A do-while, so at least one frame passes even when delay_ is 0. delay_ is
                // compared with elapsed seconds.
                do
                {
                    t += Time.deltaTime;
                    yield return null;
                } while (t < delay_);

                yield return null;//とりあえず
                _sBtn.GetComponent<Animator>().Play("Cmn_Slide04_In");
                // One frame passes after Play so that GetCurrentAnimatorStateInfo reports the
                // slide state, not the previous one.
                yield return null;
                while (_sBtn.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f)
                {
                    yield return null;
                }

                if (noTouch_)
                {
                    NoTouchManager.noTouchEnable(false);
                }
            }

            /// <summary>
            /// Switches to the next sheet behind a white fade. After one second it fades out,
            /// rebuilds the board while the screen is covered, then fades back in and replays the
            /// panel slide through EventInAnim.
            /// </summary>
            IEnumerator SheetChange()
            {

                yield return new WaitForSeconds(1);
                FadeManager.whiteFadeOut(() => {

                    // The moving character is found by its instance name under _sSign; the rebuild
                    // in SignDataInit makes a new one.
                    GameObject.Destroy(Util.getChild(_sSign, "Event_Sign_SdChr_Move(Clone)"));
                    // A new SignData reads progress from DataManager, which NetworkRequest has
                    // already updated through dataUpdate, so the board shows the sheet the player
                    // is now on.
                    SignDataInit();

                    Util.getChild(_sBtn, "Ctrl_KumaInfo").SetActive(true);
                    _moveChr.SetActive(true);

                    // Same lap formula as in SignDataInit, applied again after the rebuild.
                    Util.getChildComp<UILabel>(_sSign, "Ctrl_LapsInfo/LabelS_LapsInfo").text = string.Format(StringIchuManager.getString(35149), (_sdata.forward_count + (_sdata.sheet_grid_count - 1)) / (_sdata.sheet_grid_count - 1));

                    FadeManager.whiteFadeIn(() =>
                    {
                        main.StartCoroutine(EventInAnim(1, true, true));
                    }, 1);

                    PrideRia.Sys.Log("Fade");
                    // The lock is lifted once the fade-in has been requested, without waiting for
                    // EventInAnim to finish.
                    NoTouchManager.noTouchEnable(false);

                }, 1);

            }

            /// <summary>
            /// Opens the reward window for the random drop in _sdata.randomItem["1"], using title
            /// type 2. Closing it runs OnRewardWindowClosed, which moves on to the square reward,
            /// if any.
            /// </summary>
            void RandomReward()
            {
                // Type 1 is a card: the message uses the card's rarity name and a character name
                // from string ID 1000001 + chara_id * 1000 (chara_id 3 gives 1003001). Any other
                // type uses the item name, count and unit.
                _getWindow.init(
    new EventGetRewardWindow.EventGetRewardClass(_sdata.randomItem["1"].type, _sdata.randomItemIcon, _sdata.ramdomItemIconVariation, _sdata.randomItem["1"].num, _sdata.randomItem["1"].id), (EventGetRewardWindow.titleType)2,
                (_sdata.randomItem["1"].type == 1) ? string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_01), Util.rarityName(DataManager.cardInfoM((ushort)_sdata.randomItem["1"].id).rarity), StringIchuManager.getString(1000001u + DataManager.cardInfoM((ushort)_sdata.randomItem["1"].id).chara_id * 1000u)) :
                string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_10), Util.itemName(_sdata.randomItem["1"].type), _sdata.randomItem["1"].num.ToString(), Util.itemNameUnit(_sdata.randomItem["1"].type)), () => OnRewardWindowClosed(), false);
                _getWindow.open();
            }

            /// <summary>
            /// Opens the fixed reward window for _sdata.grid. goal picks the goal message strings
            /// (Window_06/13 instead of Window_01/10) when the square gives its own reward. The
            /// window's close callback goes back into OnRewardWindowClosed.
            /// </summary>
            IEnumerator GridReward(bool goal = false)
            {
                // Set before any window opens, so the close callback does not open this square's
                // reward a second time.
                _gridRewardOpened = true;
                
                EventSignUseItemList list = null;
                global::Common.Data.Server.Common.ItemList item = null;
                // When self_reward_flg is false, the reward comes from a use-item list found by
                // reward_group_id. The indexer throws if that group is missing while the master
                // list is not empty.
                if (_sdata.RewardGrid[_sdata.grid.ToString()].self_reward_flg == false)
                {//アイテムリスト
                    if (DataManager.basicInfoData.master.m_event_sign_useitem_list.Count > 0)
                        list = DataManager.basicInfoData.master.m_event_sign_useitem_list[_sdata.RewardGrid[_sdata.grid.ToString()].reward_group_id.ToString()];
                }
                else
                {//アイテム
                    // A rarity-5 card reward on its own square switches the VIP button to color
                    // index 0.
                    if (_sdata.RewardGrid[_sdata.grid.ToString()].reward_type == 1 && DataManager.cardInfoM((ushort)_sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id).rarity == 5)
                    {
                        Util.getChildComp<WidgetColorContainerMaster>(_sBtn, "Ctrl_Btn04").ApplyColorIndex = 0;
                    }
                }

                // On the goal, item starts as an empty ItemList; if a use-item list exists and has
                // entries, the entry under key "0" replaces it.
                if (goal == true)
                {
                    item = new global::Common.Data.Server.Common.ItemList();
                }

                if (list != null)
                {
                    if (list.useitem_list.Count > 0)
                        item = list.useitem_list["0"];
                }

                Sys.Log(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type);
                yield return null;

                EventGetRewardWindow.EventGetRewardClass rewardItem = null;
                // Only reward_type 1 and 2 are handled; any other value opens no window.
                switch (_sdata.RewardGrid[_sdata.grid.ToString()].reward_type)
                {//アイテム:1、ドロップ:2
                    case 1:
                        // Type 1 from a use-item list: the type and ID come from the list entry,
                        // while the icon, variation and count come from the square's row.
                        if (_sdata.RewardGrid[_sdata.grid.ToString()].self_reward_flg == false)//エディットだよ
                        { //onlyで
                          //報酬リストから取得して表示
                            rewardItem = new EventGetRewardWindow.EventGetRewardClass(item.type, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_v_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_num, (ushort)item.id);
                            _getWindow.init(
                                rewardItem, (EventGetRewardWindow.titleType)1,
                                (item.type == 1) ? string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_01), Util.rarityName(DataManager.cardInfoM((ushort)item.id).rarity), StringIchuManager.getString(1000001u + DataManager.cardInfoM((ushort)item.id).chara_id * 1000u)) :
                                string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_10), Util.itemName(item.type), item.num.ToString(), Util.itemNameUnit(item.type)), () => OnRewardWindowClosed());//goalもここから行く
                            Sys.Log("アイテムID：" + item.id + ",個数" + item.num);

                            _getWindow.open();

                        }
                        else
                        {//アイテムというのは、３要素エディットと通常ドロップを想定してるよ

                            // Type 1 from the square itself: the type, icon, count and card ID all
                            // come from the square's row, and the card ID is cast to ushort.
                            rewardItem = new EventGetRewardWindow.EventGetRewardClass(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_v_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_num, (ushort)_sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id);
                            if (goal == false)
                            {
                                _getWindow.init(
                                    rewardItem, (EventGetRewardWindow.titleType)3,
                                    (_sdata.RewardGrid[_sdata.grid.ToString()].reward_type == 1) ? string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_01), Util.rarityName(DataManager.cardInfoM((ushort)_sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id).rarity), StringIchuManager.getString(1000001u + DataManager.cardInfoM((ushort)_sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id).chara_id * 1000u)) :
                                    string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_10), Util.itemName(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type), _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString(), Util.itemNameUnit(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type)), () => OnRewardWindowClosed());


                            }
                            else
                            {
                                _getWindow.init(
                                    rewardItem, (EventGetRewardWindow.titleType)3,
                                    (_sdata.RewardGrid[_sdata.grid.ToString()].reward_type == 1) ? string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_06), Util.rarityName(DataManager.cardInfoM((ushort)_sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id).rarity), StringIchuManager.getString(1000001u + DataManager.cardInfoM((ushort)_sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id).chara_id * 1000u)) :
                                    string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_13), Util.itemName(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type), _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString(), Util.itemNameUnit(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type)), () => OnRewardWindowClosed());


                            }

                            Sys.Log("カードID：" + _sdata.RewardGrid[_sdata.grid.ToString()].reward_card_id + ",個数" + _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString());

                            _getWindow.open();


                        }

                        break;
                    case 2:
                        // Type 2 always passes ID 0. The list branch uses title type 2, and the
                        // square's own reward uses title type 3.
                        if (_sdata.RewardGrid[_sdata.grid.ToString()].self_reward_flg == false)//エディットだよ
                        {//onlyで
                         //報酬リストから取得して表示
                            rewardItem = new EventGetRewardWindow.EventGetRewardClass(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_v_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_num, 0);
                            _getWindow.init(
                                rewardItem, (EventGetRewardWindow.titleType)2,
                                string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_10), Util.itemName(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type), _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString(), Util.itemNameUnit(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type)), () => OnRewardWindowClosed());

                            Sys.Log("報酬タイプ：" + _sdata.RewardGrid[_sdata.grid.ToString()].reward_type + ",個数" + _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString());

                            _getWindow.open();

                        }
                        else
                        {//アイテムというのは、３要素エディットと通常ドロップを想定してるよ

                            //項目
                            rewardItem = new EventGetRewardWindow.EventGetRewardClass(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_icon_v_id, _sdata.RewardGrid[_sdata.grid.ToString()].reward_num, 0);
                            // Only the message differs between a normal square and the goal:
                            // Window_10 or Window_13.
                            if (goal == false)
                            {
                                _getWindow.init(
                                    rewardItem, (EventGetRewardWindow.titleType)3,
                                    string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_10), Util.itemName(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type), _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString(), Util.itemNameUnit(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type)), () => OnRewardWindowClosed());

                                Sys.Log("報酬タイプ：" + _sdata.RewardGrid[_sdata.grid.ToString()].reward_type + ",個数" + _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString());

                            }
                            else
                            {
                                _getWindow.init(
                                rewardItem, (EventGetRewardWindow.titleType)3,
                                   string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_13), Util.itemName(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type), _sdata.RewardGrid[_sdata.grid.ToString()].reward_num.ToString(), Util.itemNameUnit(_sdata.RewardGrid[_sdata.grid.ToString()].reward_type)), () => OnRewardWindowClosed());

                            }
                            _getWindow.open();


                        }

                        break;
                }

            }

            /// <summary>
            /// Shows the character storage warning, then the item storage warning, each only if its
            /// flag is set. Each window is awaited and its flag is cleared after it closes. enddel_
            /// is called at the end without a null check, so callers must pass one.
            /// </summary>
            IEnumerator limitProcess(Action enddel_ = null)
            {
                if (_sdata.charalimitOver)
                {
                    yield return main.StartCoroutine(LimitOverWindow(true));
                    _sdata.charalimitOver = false;


                }
                if (_sdata.itemlimitOver)
                {
                    yield return main.StartCoroutine(LimitOverWindow(false));
                    _sdata.itemlimitOver = false;

                }

                enddel_();
            }

            /// <summary>
            /// Turns input lock on, opens the storage-full window for characters (chara_ true) or
            /// items, and waits until its close callback fires. The lock is left on; the caller's
            /// end action lifts it.
            /// </summary>
            IEnumerator LimitOverWindow(bool chara_)
            {
                NoTouchManager.noTouchEnable(true);

                bool windowend = true;
                bool windowNoTouch = false;

                string ConsumedConfwindow = "LimitOverWindow";

                WindowManager.boxOpenId12(ConsumedConfwindow,
                chara_ ? StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_12) : StringIchuManager.getString(LSE.enStr.Event_Event_Sign_Window_11), chara_ ? StringIchuManager.getString(LSE.enStr.Window12) : StringIchuManager.getString(LSE.enStr.Window10), Scenes.Common.WindowManager.scrollType.kScroll02, new Dictionary<int, Action> {

                            {4, () =>
                                        {
                                            // Stops a repeated tap on button 4 from calling close
                                            // on the window more than once.
                                            if (!windowNoTouch)
                                            {
                                                windowNoTouch = true;
                                                WindowManager.close(ConsumedConfwindow);

                                            }
                                        }
                            }
                }, () =>
                {
                    // windowend true means the window is still open; the close callback sets it
                    // false to end the wait below.
                    windowend = false;
                }, null, null

                );

                while (windowend)
                {
                    yield return null;
                }
            }

            /// <summary>
            /// VIP move confirmation, opened from the VIP button while normal moves are blocked. It
            /// locks input and waits until the window closes. The FAQ button opens a second window,
            /// and closing that one also ends the wait.
            /// </summary>
            IEnumerator showVIPMovingConfirmationWindow()
            {
                bool windowend = true;
                NoTouchManager.noTouchEnable(true);

                WindowManager.boxOpenId13(
                "EventSignWindow",
                string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_08), StringIchuManager.getString(LSE.enStr.Common_TargetNone), _sdata.vipCount.ToString()),
                        string.Join("<BR>", new List<string>{StringIchuManager.getString(LSE.enStr.System_Cancel),

StringIchuManager.getString(LSE.enStr.Event_Event_Sign_18),

"●" +  StringIchuManager.getString(LSE.enStr.Event_Event_Sign_18) +  "●"  + "P" + "●" + StringIchuManager.getString(LSE.enStr.System_Move)

                        }), WindowManager.scrollType.kScroll01,
                        new Dictionary<int, System.Action>{

                            {WindowManager.kBtnYes, () =>
                                            {
                                                // The count is checked again when the button is
                                                // pressed; with none left, only a cancel sound
                                                // plays.
                                                if (_sdata.vipCount> 0)
                                                {
                                                    Sys.Log("VIP進む");
                                                    // A new reward window instance is created for this
                                                    // move. NetworkRequest's VIP branch sets its isPop
                                                    // to false.
                                                    _getWindow = UnityEngine.Object.Instantiate(Resources.Load("Data/UI/Event/Event_Sign_GetRewardWindow") as GameObject).GetComponent<Scenes.Menu.CommonMenu.EventGetRewardWindow>();
                                                        // Started directly, not through mainProcess's loop,
                                                        // so KumaMove is not started for a VIP move from
                                                        // here.
                                                        main.StartCoroutine(NetworkRequest(true));

                                                    WindowManager.close("EventSignWindow");
                                                    WindowManager.close("Window_ConfirmationEnd");
                                                }
                                                else
                                                {
                                                    Sys.Log("VIP回数足りない");
                                                    ResidentCueManager.cancellPlay();
                                                }
                                            }
                            }
                            , {WindowManager.kBtnNo, () =>
                                            {
                                                WindowManager.close("EventSignWindow");
                                            }
                            }
                            , {WindowManager.kBtnFAQ, () =>
                             {
                                 NoTouchManager.noTouchEnable(false);

                                 // Fixed values fill the FAQ message. Because item_type is not 1,
                                 // the message shows item_num and skips the card lookup.
                                 FlareItem _fItem;
                                 _fItem = new FlareItem();
                                 _fItem.item_type = 2;
                                 _fItem.item_img_id = 1;
                                 _fItem.item_num = 40;
                                 string providedNameA = "Window_ConfirmationEnd";
                                 string providedDefaultNameA = Util.getUIAssetPath("Common", _fItem.item_type, _fItem.item_img_id, 0);
                                 string providedDefaultNameB = Util.getUIAssetPath("Common", _fItem.item_type, _fItem.item_img_id, 1);

                                 // The FAQ window lifts the lock while it is open. Its close
                                 // callback turns the lock back on and ends this coroutine's wait.
                                 WindowManager.boxOpenId02(providedNameA, null,
                                    (StringIchuManager.getString(LSE.enStr.Event_Event_Sign_18) + "<BR>" + string.Format(StringIchuManager.getString(LSE.enStr.Event_Event_Sign_19), StringIchuManager.getString(LSE.enStr.Common_TargetNone), _sdata.vipCount.ToString(), (_fItem.item_type == 1) ? Util.rarityName(DataManager.cardInfoM((ushort)_fItem.item_img_id).rarity) + StringManager.GetInstance().getString(1100001u + DataManager.cardInfoM((ushort)_fItem.item_img_id).chara_id * 100u) : _fItem.item_num.ToString())), WindowManager.scrollType.kScroll01,
                                     new Dictionary<int, Action> {
                                {4, () => {NoTouchManager.noTouchEnable(false);WindowManager.close(providedNameA); }  }
                                     },
                                     () => { NoTouchManager.noTouchEnable(true); windowend = false; });

                             }
                            }
                        },
                        () => { 
                        
                        // Closing the confirmation window lifts the lock and ends the wait.
                        NoTouchManager.noTouchEnable(false); 
                        windowend = false; }
                         );

                while (windowend)
                {
                    yield return null;
                }
            }

            /// <summary>
            /// サイン会のメイン処理. The start button asks the server for the next square while a
            /// move is allowed, and a reply that changes the square starts the walk. Runs until
            /// the screen is left.
            /// </summary>
            IEnumerator mainProcess()
            {
                // Starts and keeps the loop alive until MoveHome clears this flag.
                _runningMainProcess = true;
                bool request = false;
                // A press only sets request when a normal move is currently allowed; the loop
                // below acts on it in the next frame.
                Util.getChildComp<Menu.MenuButtonClickAction>(_sBtn, "Ctrl_Btn01").clickAction(() => { request = _sdata.moveOk; });
                // Same condition as the VIP button's color index in SignDataInit.
                Util.getChildComp<Menu.MenuButtonClickAction>(_sBtn, "Ctrl_Btn04").clickAction(() => { if (_sdata.vipCount > 0 && !_sdata.moveOk) main.StartCoroutine(showVIPMovingConfirmationWindow()); });

                while (_runningMainProcess)
                {
                    if (request)
                    {
                        request = false;
                        // The square before the request, kept so the reply can be told apart: no
                        // change means nothing moved.
                        byte grid = _sdata.grid;
                        yield return main.StartCoroutine(NetworkRequest());
                        // e.g. grid 3 before and 4 after starts the walk. moveOk is cleared first,
                        // so further presses do nothing until the board is rebuilt.
                        if (_sdata.grid != grid)
                        {
                            _sdata.moveOk = false;
                            yield return main.StartCoroutine(KumaMove());
                        }
                        else
                        {
                            // The square did not change, so the lock turned on by NetworkRequest
                            // is lifted here.
                            NoTouchManager.noTouchEnable(false);
                        }
                    }
                    yield return null;
                }
            }

            /// <summary>
            /// Sends a move request for the next square and copies the reply into _sdata and
            /// DataManager. It then polls until no network access is active, so a caller that
            /// yields on it sees the updated state. vip_ marks the move as a VIP move and lifts the
            /// lock in the success handler.
            /// </summary>
            IEnumerator NetworkRequest(bool vip_ =false)
            {
                LoadingCtlManager.connectingDraw(true);
                NoTouchManager.noTouchEnable(true);
                // The target square is grid + 1 as a byte, e.g. grid 3 asks for square 4; byte
                // arithmetic wraps 255 to 0.
                NetworkManager.signEventAccess(new global::Common.Network.Request.signEventRequest(_sdata.event_sign_id, _sdata.event_sign_sheet_id, (byte)(_sdata.grid + 1), (byte)(vip_ ? 1 : 0)),

                (data) => {
                    LoadingCtlManager.connectingDraw(false);
                    // The server's square replaces the local one; mainProcess compares it with the
                    // saved value to decide whether to walk.
                    _sdata.grid = data.u_event_sign[_sdata.event_sign_id.ToString()].grid;
                    _sdata.up_date = data.u_event_sign[_sdata.event_sign_id.ToString()].up_date;
                    // Remaining VIP moves = master maximum minus moves used, e.g. a maximum of 3
                    // with 1 used gives 2. The byte cast wraps if used exceeds the maximum.
                    _sdata.vipCount = (byte)(DataManager.basicInfoData.master.m_event_sign.vip_forward_max_count - data.u_event_sign[_sdata.event_sign_id.ToString()].vip_forward_count);
                    _sdata.forward_count = data.u_event_sign[_sdata.event_sign_id.ToString()].forward_count;
                    _sdata.randomItem = data.reward_random_event_info.get_item_list;
                    _sdata.gridItem = data.reward_grid_event_info;
                    DataManager.dataUpdate(data.item_save_info, data.u_event_sign[_sdata.event_sign_id.ToString()]);
                    // Reaching the current sheet's last square moves the sheet ID on by one. The
                    // lookup uses the sheet ID from before the increment.
                    if (DataManager.basicInfoData.master.m_event_sign_sheet[_sdata.event_sign_id.ToString()][_sdata.event_sign_sheet_id.ToString()].sheet_grid_count == _sdata.grid)
                    {
                        _sdata.event_sign_sheet_id += 1; 
                    }
                    if (vip_)
                    {//vip移動の時
                        PrideRia.Sys.Log("vip移動");
                        _getWindow.isPop = false;
                        NoTouchManager.noTouchEnable(false);
                    }
                }, (e) => {

                    // On error, the lock is lifted only when the error window closes, after
                    // NetworkManager.end is called.
                    ErrorManager.openErrorWindow(e, () => { NetworkManager.end(); NoTouchManager.noTouchEnable(false); });
                }, null);

                yield return null;

                while (NetworkManager.isNetworkActive())
                {
                    yield return null;
                }

                // The connecting indicator is hidden again here, which also covers the error path,
                // where the success handler did not run.
                LoadingCtlManager.connectingDraw(false);
            }

            /// <summary>
            /// Per-frame step for moving from start_ to end_ over frame_ frames, e.g. (0,0,0) to
            /// (30,0,0) over 10 frames gives (3,0,0). A frame_ of 0 gives float division by zero.
            /// </summary>
            static Vector3 GetDisplacement(Vector3 start_, Vector3 end_, float frame_)
            {
                return (end_ - start_) / frame_;
            }

            /// <summary>
            /// Formats only the largest unit that is above zero, as a two-digit number with that
            /// unit's label: day 0, hour 5, minutes 30 gives "05" with the hour label. If all are 0
            /// or negative, minutes are used.
            /// </summary>
            static string GetStringTime(string tagetString_, int hour_, int minutes_, int day_ = 0)
            {
                if (day_ > 0)
                {
                    return string.Format(tagetString_, day_.ToString("00"), StringIchuManager.getString(LSE.enStr.System_Day));
                }
                if (hour_ > 0)
                {
                    return string.Format(tagetString_, hour_.ToString("00"), StringIchuManager.getString(LSE.enStr.System_Hour));
                }
                return string.Format(tagetString_, minutes_.ToString("00"), StringIchuManager.getString(LSE.enStr.System_Minutes));
            }


            /// <summary>
            /// Locks input and opens the event rule window with the master web_url. Button 1 closes
            /// it, and the close callback lifts the lock.
            /// </summary>
            static void OpenRuleWindow()
            {
                NoTouchManager.noTouchEnable(true);
                ResidentCueManager.clickPlay();

                WindowManager.boxOpenId21("Event_Rule",
                            StringManager.GetInstance().getString(35281),null,
                            WindowManager.scrollType.kScroll02,new Dictionary<int, System.Action> {

                                     {1, () =>
                                                 {
                                                     WindowManager.close("Event_Rule");
                                                 }
                                     }
                        }, () => {

                            NoTouchManager.noTouchEnable(false);

                }, DataManager.basicInfoData.master.m_event_sign.web_url
                    );
            }

            /// <summary>
            /// Leaves for the Home sub-scene with input locked and ends mainProcess's loop.
            /// </summary>
            void MoveHome()

            {
                ResidentCueManager.cancellPlay();
                NoTouchManager.noTouchEnable(true);
                main.menuCommon.subSceneChange("Home", true, true);
                // mainProcess checks this flag once per frame, so its loop exits on the next
                // frame.
                _runningMainProcess = false;
            }

            static void ReleaseTouch()
            {
                NoTouchManager.noTouchEnable(false);
            }

            /// <summary>
            /// Snapshot of the event master data and the player's progress, built once per
            /// SignDataInit. Any failure while loading leaves completedSignParty true, and the
            /// board is then not built.
            /// </summary>
            class SignData
            {
                /// <summary>
                /// Square index (1-based) to square object; SignDataInit fills it, and KumaMove
                /// uses it for walk targets and goal detection.
                /// </summary>
                public Dictionary<int, GameObject> posDic = new Dictionary<int, GameObject>();

                /// <summary>
                /// Reads the event master, then the user's saved sheet and square if any, moves a
                /// finished sheet on to the next one, and loads that sheet's reward rows. A missing
                /// sign entry or any thrown exception sets completedSignParty true.
                /// </summary>
                public SignData()
                {
                    try
                    {
                        var eventSign = DataManager.basicInfoData.master.m_event_sign;
                        event_sign_id = eventSign.event_sign_id;
                        forward_period = eventSign.forward_period;
                        reset_time = eventSign.reset_time;
                        op_date = eventSign.op_date;
                        ed_date = eventSign.ed_date;
                        web_url = eventSign.web_url;
                        charalimitOver = false;
                        itemlimitOver = false;
                        sheet_Disc = 1;

                        string signKey = event_sign_id.ToString();
                        // A new player with no entry gets every VIP move, sheet 1 and square 1;
                        // up_date stays DateTime.MinValue, which hides the last-move labels.
                        if (DataManager.userData.u_event_sign.ContainsKey(signKey))
                        {
                            var userSign = DataManager.basicInfoData.user.u_event_sign[signKey];
                            event_sign_sheet_id = userSign.event_sign_sheet_id;
                            grid = userSign.grid;
                            up_date = userSign.up_date;
                            vipCount = (byte)(eventSign.vip_forward_max_count - userSign.vip_forward_count);
                            forward_count = userSign.forward_count;
                        }
                        else
                        {
                            vipCount = eventSign.vip_forward_max_count;
                            event_sign_sheet_id = 1;
                            grid = 1;
                        }

                        // If the sheet ID itself is missing from the sheets, sheet_grid_count
                        // stays 0.
                        if (DataManager.basicInfoData.master.m_event_sign_sheet.ContainsKey(signKey))
                        {
                            var sheets = DataManager.basicInfoData.master.m_event_sign_sheet[signKey];
                            EventSignSheetData sheet;
                            if (sheets.ContainsKey(event_sign_sheet_id.ToString()))
                            {
                                sheets.TryGetValue(event_sign_sheet_id.ToString(), out sheet);
                                sheet_grid_count = sheet.sheet_grid_count;
                                // A player standing on the goal starts the next sheet at square 1:
                                // e.g. with 3 sheets of 10 squares, grid 10 on sheet 2 goes to
                                // sheet 3, and on sheet 3 goes back to sheet 1.
                                if (grid == sheet_grid_count)
                                {//ゴール済みなら次のシート、次がなければ最初のシートへ
                                    if (sheets.ContainsKey((event_sign_sheet_id + 1).ToString()))
                                    {
                                        sheets.TryGetValue((event_sign_sheet_id + 1).ToString(), out sheet);
                                        sheet_grid_count = sheet.sheet_grid_count;
                                        event_sign_sheet_id += 1;
                                        grid = 1;
                                    }
                                    else
                                    {
                                        sheets.TryGetValue("1", out sheet);
                                        sheet_grid_count = sheet.sheet_grid_count;
                                        event_sign_sheet_id = 1;
                                        grid = 1;
                                    }
                                }
                            }

                            // Both indexers throw when the sign or sheet has no reward rows; the
                            // catch below then marks the event as over.
                            Dictionary<string, Dictionary<string, EventSignRewardGrid>> rewardGrids = DataManager.basicInfoData.master.m_event_sign_reward_grid[signKey];
                            RewardGrid = rewardGrids[event_sign_sheet_id.ToString()];
                            // Whether a normal move is allowed now follows forward_period; the
                            // event is treated as over outside the op_date to ed_date window.
                            moveOk = TimeManager.signAdvanceOk(forward_period);
                            completedSignParty = !TimeManager.dayActive(op_date, ed_date);
                        }
                        else
                        {
                            Sys.Log("event_sign_id Not");
                            completedSignParty = true;
                        }
                    }
                    catch
                    {
                        // The fields set before the exception keep their values, but
                        // completedSignParty stops SignDataInit from using them.
                        Sys.Log("SignDataException");
                        completedSignParty = true;
                    }
                }

                /// <summary>
                /// True when the event is outside its dates or its data could not be loaded;
                /// SignDataInit then builds nothing.
                /// </summary>
                public bool completedSignParty { get; set; }
                public ushort event_sign_id { get; set; }
                public string forward_period { get; set; }
                public uint reset_time { get; set; }
                public DateTime op_date { get; set; }
                public DateTime ed_date { get; set; }
                public string web_url { get; set; }
                public ushort sheet_grid_count { get; set; }
                public byte sheet_Disc { get; set; }
                public byte event_sign_sheet_id { get; set; }
                /// <summary>
                /// 1-based current square; it equals sheet_grid_count on the goal.
                /// </summary>
                public byte grid { get; set; }
                public DateTime up_date { get; set; }
                /// <summary>
                /// VIP moves left; the VIP button and confirmation window act only while this is
                /// above zero.
                /// </summary>
                public byte vipCount { get; set; }
                public ushort forward_count { get; set; }
                public bool charalimitOver { get; set; }
                public bool itemlimitOver { get; set; }
                /// <summary>
                /// Random drop from the last move reply, read under key "1". KumaMove treats null
                /// as no drop.
                /// </summary>
                public Dictionary<string, global::Common.Data.Server.Common.ItemList> randomItem { get; set; }
                public global::Common.Data.Server.Common.GetItemInfoListData gridItem { get; set; }
                public Dictionary<string, EventSignRewardGrid> RewardGrid { get; set; }
                public byte randomItemIcon { get; set; }
                public byte ramdomItemIconVariation { get; set; }
                public bool moveOk { get; set; }
            }

            /// <summary>
            /// VIP移動の確認で表示するアイテム
            /// </summary>
            class FlareItem
            {
                public int item_type;
                public int item_img_id;
                public int item_num;
            }


        }
   

     
    }
}
