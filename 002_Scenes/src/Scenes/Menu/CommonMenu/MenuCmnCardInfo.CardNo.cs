/*
 * Binds the click actions for the card-info tab that is currently scrolled to, sends favorite
 * toggles to the server, and sets up the profile tab's cleared-song counts. CardNo.Update receives
 * the current scroll index and reads the owning screen through main, using its nowInfo flag,
 * constScene, voice players and card-zoom state. It attaches voice, favorite, skill and card-zoom
 * actions to that tab's buttons, or empty actions when nowInfo is false, and then refreshes the
 * tab. The favorite button starts FavNetworkRequest as a coroutine on main, which blocks touch and
 * shows the connecting icon until the request is no longer active. Profile.Init runs the shared
 * CmnInit, counts cleared songs per difficulty from the user's song data, and limits scrolling to
 * one page.
 */
#region Header
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Network.Request;
using Common.Network.Response;
using Common.Network;
using Common.Data;
using Common.Data.Client;
using Common.Data.Server.Common;
using Scenes.Common;
using WEB = Scenes.Common.NetworkManager;
using PrideRia;
#endregion

namespace Scenes.Menu.CommonMenu
{
    /// <summary>
    /// カード情報画面
    /// </summary>
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        /// <summary>
        /// カード/ステータス側用
        /// </summary>
        private partial class CardNo : InfoCmn, ICardInfo
        {
            /// <summary>
            /// Keyed by the same scroll index as tabManager; true means the card's voice can be
            /// played directly, false means it must be downloaded first. It is read with the
            /// indexer, so an entry must exist for the current index before a voice button is
            /// clicked.
            /// </summary>
            Dictionary<int, bool> voice { get; set; }
            Dictionary<long, Texture> cardImage { get; set; }
            /// <summary>
            /// Owning screen; it must be assigned before Update runs, because every branch reads
            /// its flags or starts coroutines on it.
            /// </summary>
            public MenuCmnCardInfo main { get; set; }
            /// <summary>
            /// Does nothing unless tabManager has a tab for scrollNow_; that index also selects the
            /// card through cardNoList.ElementAt, so the two collections must stay in the same
            /// order.
            /// </summary>
            public void Update(int scrollNow_)
            {
                if (tabManager.ContainsKey(scrollNow_))
                {
                    // When nowInfo is false, the else branch swaps in empty actions, so the tab
                    // stays visible but its buttons do nothing.
                    if (main.nowInfo)
                    {
                        // ボタン/演出
                        switch (main.constScene)
                        {
                            // For these constScene values the voice action goes on btn1; for 5030
                            // it goes on btn2 and btn1's action is set to null instead.
                            case 5011:
                            case 5020:
                            case 5021:
                            case 5031:
                            case 5040:
                            case 5050:
                                tabManager[scrollNow_].btn1.Click(() =>
                                {
                                    // Plays at once when voice is already marked available;
                                    // otherwise it downloads, and the completion callback updates
                                    // the button label and the availability entry.
                                    if (voice[scrollNow_])
                                    {
                                        main.VoicePlay(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id);
                                    }
                                    else
                                    {
                                        main.VoiceGaugeDownload(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id, 0, () =>
                                        {
                                            tabManager[scrollNow_].btn1.word.spriteName = "MenuCmn_TagVoice";
                                            // Dictionary.Add throws on a duplicate key, so the old
                                            // entry is removed first; the new value comes from
                                            // OptionalIdVoice, so the next click plays directly
                                            // only if that call now returns true.
                                            if (voice.ContainsKey(scrollNow_))
                                            {
                                                voice.Remove(scrollNow_);
                                            }
                                            // The card id is looked up again inside the callback
                                            // instead of being captured once, so it uses whatever
                                            // cardNoList holds when the download finishes.
                                            voice.Add(scrollNow_, DataManager.OptionalIdVoice(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id));
                                        });
                                    }
                                });
                                break;
                            // Same play-or-download logic as the group above, but bound to btn2
                            // and relabelling btn2.
                            case 5030:
                                tabManager[scrollNow_].btn1.Click(null);
                                tabManager[scrollNow_].btn2.Click(() =>
                                {
                                    if (voice[scrollNow_])
                                    {
                                        main.VoicePlay(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id);
                                    }
                                    else
                                    {
                                        main.VoiceGaugeDownload(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id, 0, () =>
                                        {
                                            tabManager[scrollNow_].btn2.word.spriteName = "MenuCmn_TagVoice";
                                            if (voice.ContainsKey(scrollNow_))
                                            {
                                                voice.Remove(scrollNow_);
                                            }
                                            voice.Add(scrollNow_, DataManager.OptionalIdVoice(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id));
                                        });
                                    }
                                });
                                break;
                        }

                        // お気に入り
                        tabManager[scrollNow_].btn3.Click(() => { main.StartCoroutine(FavNetworkRequest((ulong)cardNoList.ElementAt(scrollNow_), DataManager.hardCardInfo(cardNoList.ElementAt(scrollNow_)).favorite_flag, scrollNow_)); });

                        // 愛情エピソード再生
                        if (main.voicePlayView != null && main.loveVoice.isCueFile() == true)
				        {
					        switch (main.loveVoice.getPlayerState()) {
						        // When the player is stopped, each of the three buttons is bound
						        // to show the playing sprite, play its own cue name (love_01 to
						        // love_03 for the current card), and start the Play_On animation.
						        case CriAtomExPlayer.Status.Stop:
							        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction>().clickAction(
								        delegate {
									        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Btn_Voice_1").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_1";
									        main.loveVoice.play(DataManager.cardIdToCardParamIfoData(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id).love_01_qName.ToString(), true);
									        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_On");
								        }
							        );
							        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction>().clickAction(
								        delegate {
									        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Btn_Voice_2").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_1";
									        main.loveVoice.play(DataManager.cardIdToCardParamIfoData(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id).love_02_qName.ToString(), true);
									        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_On");
								        }
							        );
							        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction>().clickAction(
								        delegate {
									        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Btn_Voice_3").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_1";
									        main.loveVoice.play(DataManager.cardIdToCardParamIfoData(DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id).love_03_qName.ToString(), true);
									        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_On");
								        }
							        );
							        break;
						        // While a clip plays, all three colliders are disabled so no
						        // second clip can start until playback ends.
						        case CriAtomExPlayer.Status.Playing:
							        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
							        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
							        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
							        break;
						        // After playback ends, each button is handled on its own. A button
						        // whose WidgetColorContainer index is 0 and whose animator is
						        // still in Play_On is stopped and switched back to the idle sprite
						        // with Play_Off. Its collider is then re-enabled whether or not it
						        // was playing; a button with any other color index keeps its
						        // collider disabled.
						        case CriAtomExPlayer.Status.PlayEnd:
							        if (main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Btn_Voice_1").gameObject.GetComponent<WidgetColorContainer>().ApplyColorIndex == 0)
							        {
								        AnimatorStateInfo _stateInfo = main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
								        if (_stateInfo.IsName("Play_On"))
								        {
									        main.loveVoice.stop();
									        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Btn_Voice_1").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_0";
									        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_Off");
								        }
								        main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
							        }
							        if (main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Btn_Voice_2").gameObject.GetComponent<WidgetColorContainer>().ApplyColorIndex == 0)
							        {
								        AnimatorStateInfo _stateInfo = main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
								        if (_stateInfo.IsName("Play_On"))
								        {
									        main.loveVoice.stop();
									        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Btn_Voice_2").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_0";
									        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_Off");
								        }
								        main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
							        }
							        if (main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Btn_Voice_3").gameObject.GetComponent<WidgetColorContainer>().ApplyColorIndex == 0)
							        {
								        AnimatorStateInfo _stateInfo = main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
								        if (_stateInfo.IsName("Play_On"))
								        {
									        main.loveVoice.stop();
									        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Btn_Voice_3").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_0";
									        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_Off");
								        }
								        main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
							        }
							        break;
						        // Any other player state is only logged, and the buttons are left
						        // as they are.
						        default:
							        Sys.Log(main.loveVoice.getPlayerState());
							        break;
					        }
				        }
                        
                        // スキル/強化
                        tabManager[scrollNow_].skillBtn.UniClick(() => { SkillWindow(true, DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id, DataManager.hardCardInfo(cardNoList.ElementAt(scrollNow_)).skill_level); }, string.Empty);
                        tabManager[scrollNow_].groupSkillBtn.UniClick(() => { SkillWindow(false, DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id, DataManager.hardCardInfo(cardNoList.ElementAt(scrollNow_)).skill_level); }, string.Empty);

                        // カード画像
                        if (!main._imgCard)
                        {
                            tabManager[scrollNow_].cardPos.UniClick(() => { main.StartCoroutine(main.CardAnim("In", DataManager.cardInfo(cardNoList.ElementAt(scrollNow_)).card_id)); }, string.Empty);
                        }
                        else
                        {
                            main._animcard.GetComponent<MenuButtonClickAction>().clickAction(() => { main.StartCoroutine(main.CardAnim("Out", 0)); });
                        }
                    }
                    else
                    {
                        // ボタン/演出
                        tabManager[scrollNow_].btn1.Click(() => { });
                        // btn1, btn2, btn3 and both skill buttons get empty actions, so they do
                        // nothing while nowInfo is false.
                        tabManager[scrollNow_].btn2.Click(() => { });
                        tabManager[scrollNow_].btn3.Click(() => { });
                        tabManager[scrollNow_].skillBtn.UniClick(() => { }, string.Empty);
                        tabManager[scrollNow_].groupSkillBtn.UniClick(() => { }, string.Empty);

                        // カード画像
                        if (!main._imgCard)
                        {
                            tabManager[scrollNow_].cardPos.UniClick(() => { }, string.Empty);
                        }
                        else
                        {
                            // The close action for an enlarged card is kept in both branches, so
                            // the zoomed card can still be dismissed while nowInfo is false.
                            main._animcard.GetComponent<MenuButtonClickAction>().clickAction(() => { main.StartCoroutine(main.CardAnim("Out", 0)); });
                        }
                    }

                    // 更新
                    tabManager[scrollNow_].UpdateBtnTab();

                    // タッチ制御
                    if (tabManager[scrollNow_].nowNoTouch)
                    {
                        // When the tab has set nowNoTouch, its NoTouchReset coroutine runs on
                        // main, because the nested class cannot start coroutines itself.
                        main.StartCoroutine(tabManager[scrollNow_].NoTouchReset());
                    }
                }
            }

            /// <summary>
            /// お気に入りボタン押した際のリクエスト
            /// </summary>
            /// <param name="no_">カードのナンバー</param>
            /// <param name="flag_">0か1</param>
            /// <param name="scrollNow_">バグ回避の変数</param>
            IEnumerator FavNetworkRequest(ulong no_, byte flag_, int scrollNow_)
            {
                // タッチ制御
                NoTouchManager.noTouchEnable(true);

                // コネクティングアイコン
                LoadingCtlManager.connectingDraw(true);

                // お気に入りリセット
                if (flag_ == 1)
                {
                    flag_ = 0;
                }
                else
                {
                    flag_ = 1;
                }
                
                // flag_ now holds the inverted value: a stored 1 is sent as 0, and 0 (or any value
                // other than 1) is sent as 1.
                cardFavoriteUpdateRequest _request = new cardFavoriteUpdateRequest(no_, flag_);

                // The success and waiting callbacks are empty. All the work is in the failure
                // callback, which picks an error window based on the failure.
                WEB.cardFavoriteUpdateAccess(
                    _request,
                    () =>
                    {

                    },
                    (failed_) =>
                    {
                        // For errorType 551 the network session is ended before the window opens.
                        // The window's last callback requests the scene after this one to be Title
                        // and sets returnError.
                        if (failed_.errorType == 551)
                        {
                            WEB.end();
                            ErrorManager.openErrorWindow(
                                failed_,
                                null,
                                null,
                                null,
                                () =>
                                {
                                    UnityEngine.GameObject.Find("MenuCmn").GetComponent<MenuCmn>().subSceneEndNextSceneIs("Title");
                                    main.returnError = true;
                                }
                            );
                        }
                        else
                        {
                            // エラーウィンドウの表示
                            switch (Scenes.Common.ErrorManager.errorAction(failed_))
                            {
                                // errorAction 1 also leads back to Title, but the session is ended
                                // inside the window's callback, after the scene request and
                                // returnError are set.
                                case 1:
                                    ErrorManager.openErrorWindow(
                                        failed_,
                                        () =>
                                        {
                                            UnityEngine.GameObject.Find("MenuCmn").GetComponent<MenuCmn>().subSceneEndNextSceneIs("Title");
                                            main.returnError = true;
                                            WEB.end();
                                        }
                                    );
                                    break;
                                // errorAction 2 offers a retry through WEB.retryIdentity instead
                                // of leaving the screen.
                                case 2:
                                    ErrorManager.openErrorWindow(
                                        failed_,
                                        () =>
                                        {
                                            WEB.retryIdentity();
                                        }
                                    );
                                    break;
                                // Any other action code only shows the error window and stays on
                                // this screen.
                                default:
                                    ErrorManager.openErrorWindow(failed_);
                                    break;
                            }
                        }
                    },
                    (waiting_) =>
                    {

                    }
                );

                // Polls once per frame until the request is no longer active, then waits two more
                // frames. Touch stays blocked and the connecting icon stays shown for that whole
                // time, which prevents a second favorite tap while the request runs.
                while (WEB.isNetworkActive())
                {
                    yield return 0;
                }
                yield return null;
                yield return null;

                // コネクティングアイコン
                LoadingCtlManager.connectingDraw(false);

                // タッチ制御
                NoTouchManager.noTouchEnable(false);
            }
        }

        /// <summary>
        /// プロフィール側用
        /// </summary>
        private partial class Profile : InfoCmn, ICardInfo
        {
            private GameObject stats;
            private UILabel uiName;
            private UILabel uiIntroduction;
            private UILabel uiProducerName;
            private MenuCmnBtn copyBtn;

            /// <summary>
            /// Empty constructor; the real setup happens in Init, which must be called after main
            /// is set because it writes main.scrollMax.
            /// </summary>
            public Profile()
            {

            }

            /// <summary>
            /// CmnInit runs before anything else, and copyBtn is a new MenuCmnBtn created here.
            /// </summary>
            public void Init()
            {
                CmnInit();

                copyBtn = new MenuCmnBtn();

                // u_song maps to inner dictionaries of SongListData. Each entry with clear_flag 1
                // adds one to the counter for its difficulty; for example, a cleared song at
                // difficulty 3 adds one to hard. Difficulties other than 1 to 4, and uncleared
                // entries, are skipped, and the counters are only increased here, never reset.
                foreach (Dictionary<string, SongListData> o in DataManager.basicInfoData.user.u_song.Values.ToList())
                {
                    foreach (SongListData s in o.Values.ToList())
                    {
                        if (s.clear_flag == 1)
                        {
                            switch (s.difficulty)
                            {
                                // EASY
                                case 1:
                                    easy++;
                                    break;
                                // NORMAL
                                case 2:
                                    normal++;
                                    break;
                                // HARD
                                case 3:
                                    hard++;
                                    break;
                                // 達人
                                case 4:
                                    expert++;
                                    break;
                            }
                        }
                    }
                }

                // The profile side has exactly one scroll page.
                main.scrollMax = 1;
            }
        }
    }
}
