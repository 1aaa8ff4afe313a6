/*
 * Sets up the sign event screen. subStart loads the button bar and sign panel, wires the rule and
 * home buttons, and sets the background. subSceneInit then draws the background, loads the sign
 * data, plays the boost and entry presentation, and starts mainProcess. subDestory clears the
 * background and drops _sdata and sdchrDic.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Event
{
    public partial class Event :SubMenuCommon {
        /// <summary>
        /// イベントサイン用のクラス.
        /// </summary>
        private partial class EventSign : Event.IEvent {
            /// <summary>
            /// Animators stored by string key; subDestory sets this to null.
            /// </summary>
            private Dictionary<string, Animator> sdchrDic = new Dictionary<string, Animator>();
            private int sdChrMax = 2;

            private const string kRootAnchor = "Event/UI Root/UICamera/Anchor";
            private const string kEve = "Event_";

            public int EventNum = 0;

            private Menu.CommonMenu.EventGetRewardWindow _getWindow;

            /// <summary>
            /// サイン専用の初期化.
            /// </summary>
            public void subStart() {
                // Both roots must load before the lookups below, since the buttons and All_Pos are
                // found under them.
                _sBtn = main.SetGameObjectFromResource(_kAnchorBottom, "Event_SignBtn", string.Empty);
                _sSign = main.SetGameObjectFromResource(_kAnchorCenter, "Event_Sign", string.Empty);

                _allPos = Util.getChild(_sSign, "All_Pos");

                // サイン開始
                Util.getChild(_sBtn, "Ctrl_Btn01").AddComponent<MenuButtonClickAction>();

                // ルール
                Util.getChild(_sBtn, "Ctrl_Btn02").AddComponent<MenuButtonClickAction>().clickAction(delegate () {
                    // Touch stays blocked while the rule window is open, and the window's close
                    // action unblocks it.
                    NoTouchManager.noTouchEnable(true);
                    ResidentCueManager.clickPlay();
					
                    string ID = "Event_Rule";
                    string title = StringIchuManager.getString(LSE.enStr.System_titleMessage);
                    WindowManager.scrollType scroll = WindowManager.scrollType.kScroll01;
                    // Link 1 in the rule window closes it.
                    Dictionary<int, Action> linkAction = new Dictionary<int, Action>() {
                        { 1, delegate () {
                            WindowManager.close(ID);
                        }}
                    };

                    // The body argument is null, and the master data's web_url is passed as the
                    // window's content.
                    WindowManager.boxOpenId21(ID,
                                title,
                                null,
                                scroll,
                                linkAction,
                                () => { NoTouchManager.noTouchEnable(false); },
								DataManager.basicInfoData.master.m_event_sign.web_url
                    );
                });

                // 通知OFF
                Util.getChild(_sBtn, "Ctrl_Btn03").AddComponent<MenuButtonClickAction>().clickAction(delegate () {
                    MoveHome();
                });

                // 擬態
                Util.getChild(_sBtn, "Ctrl_Btn04").AddComponent<MenuButtonClickAction>();

                _sBtn.SetActive(true);
                _sSign.SetActive(true);

                _allPos.SetActive(true);

                Bg.CommonBg.load("EventBG", "MenuBg_5001");
                main.menuCommon.anotherEventTrans = false;
                // The reward window component is taken from the shared menu object.
                _getWindow = main.menuCommon.gameObject.GetComponent<Menu.CommonMenu.EventGetRewardWindow>();
            }

            /// <summary>
            /// 最初に読み込む時に実行する関数.
            /// </summary>
            /// <returns>The scene init.</returns>
            public IEnumerator subSceneInit() {
                // Touch is blocked here and is not released inside this method.
                NoTouchManager.noTouchEnable(true);

                Bg.CommonBg.draw("EventBG", 1f);
                SignDataInit();

                // コンプリートブースト発行があったら演出はなし
                if (!_sdata.completedSignParty) {
                    // ブースト所有判定
                    if (!_sdata.moveOk) {
                        // The color index toggles. From 0 it switches to 1 and shows the countdown
                        // info; from any other value it goes back to 0 and hides the info.
                        if (Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_sBtn, "Ctrl_Btn01").ApplyColorIndex == 0) {
                            Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_sBtn, "Ctrl_Btn01").ApplyColorIndex = 1;
                            Util.getChild(_sBtn, "Ctrl_KumaInfo").SetActive(true);
                            // The callback rounds the remaining time up by one minute, so 1:30
                            // shows as 1:31 and 1:59 as 2:00; seconds are passed as zero.
                            TimeManager.nextSignAdvanceTime(_sdata.forward_period, (byte hh, byte mm) => {
                                if (mm != 59) {
                                    mm += 1;
                                }
                                else {
                                    hh += 1;
                                    mm = 0;
                                }

                                Util.getChildComp<UILabel>(_sBtn, "Ctrl_KumaInfo/Label_RemainingTime").text = GetStringTime(StringIchuManager.getString(LSE.enStr.SignBoostDefaultTimeTxt), hh, mm, 0);
                            });
                        }
                        else {
                            Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_sBtn, "Ctrl_Btn01").ApplyColorIndex = 0;
                            Util.getChild(_sBtn, "Ctrl_KumaInfo").SetActive(false);
                        }

                        // Waits one frame before the entry animation.
                        yield return null;
                    }

                    // カードを指定した人は演出なし
                    if (_sdata.grid == 1) {
                        // A grid of 1 runs EventInAnim with 3 and true; any other value uses 0.
                        yield return main.StartCoroutine(EventInAnim(3, true));
                    }
                    else {
                        yield return main.StartCoroutine(EventInAnim(0));
                    }
                }

                // sub側の初期化
                main.StartCoroutine(mainProcess());
            }

            /// <summary>
            /// 毎フレーム呼ばれる関数.
            /// </summary>
            public void update() {
            }

            /// <summary>
            /// 破棄関係
            /// </summary>
            /// <returns>The scene terminate.</returns>
            public IEnumerator subSceneTerminate() {
                // Nothing is released here; it only yields one frame so callers can wait on it.
                yield return null;
            }

            /// <summary>
            /// refとnullしてあげる
            /// </summary>
            public void subDestory() {
                Bg.CommonBg.bgClear(false);
                _sdata = null;
                sdchrDic = null;
            }

            /// <summary>
            /// 戻るボタンの処理
            /// </summary>
            public void backButtonAcitonFunc() {
                // 戻らせない
            }
        }
    }
}
