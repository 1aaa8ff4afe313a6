/*
 * Loads and binds the card detail screen of MenuCmnCardInfo. CardNo.Init resets its shared
 * dictionaries, takes the card number list from main, sets main's scroll range and the default
 * tab, and loads one texture per card number. CardId.Update is called with a scroll position. If a
 * tab is registered there, it rebinds that tab's buttons, and main.nowInfo picks live handlers or
 * empty ones. Under live handlers, the three love-voice buttons are rewired from the state of
 * main.loveVoice's player on every call.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Common.Data.Server;

using PrideRia;
using Scenes.Common;

namespace Scenes.Menu.CommonMenu
{
	// u30fbu30abu30fcu30c9 MenuCmnCardInfo Component
	public sealed partial class MenuCmnCardInfo : MonoBehaviour {
		private partial class CardNo : InfoCmn, ICardInfo
		{
			/// <summary>
			/// Filled by Init from main.cardno. Its count becomes main.scrollMax.
			/// </summary>
			public List<long> cardNoList;
			private GameObject _maxIcon;	//6\96\87card\65283RedIcon
			/// <summary>
			/// The tab that was current on main when Init ran.
			/// </summary>
			public byte defaultTab;

			// u521du671fu5316u51e6u7406
			public void Init()
			{
				// CmnInit runs first. Then voice and cardImage are replaced with new empty
				// dictionaries, so entries from an earlier Init are dropped.
				CmnInit();
				voice = new Dictionary<int, bool>();
				cardImage = new Dictionary<long, Texture>();

				cardNoList = main.cardno;

				main.scrollMax = cardNoList.Count;
				defaultTab = main.nowTab;

				// Each card number goes to DataManager.cardInfo for its card_id, which becomes a
				// file name. That one name is used both to get the bundle from load2 and as the
				// asset name. A card number that appears twice makes Dictionary.Add throw.
				foreach(var cardNo in cardNoList)
				{
					string fileName = DataManager.cardIdTo512ImgFileName(DataManager.cardInfo(cardNo).card_id);

					// The `as` cast stores null if the loaded asset is not a Texture.
					Texture load = Scenes.Common.ResourceManager.load2(fileName).LoadAsset(fileName, typeof(Texture)) as Texture;
					cardImage.Add(cardNo, load);
				}
			}
		}

		private partial class CardId : InfoCmn, ICardInfo
		{
			/// <summary>
			/// Does nothing unless tabManager has an entry for scrollNow_. Every lambda captures
			/// scrollNow_ and calls cardIdList.ElementAt only at click time, so a position past the
			/// list's end throws then.
			/// </summary>
			public void Update(int scrollNow_)
			{
				if(tabManager.ContainsKey(scrollNow_))
				{
					if(main.nowInfo)
					{
						tabManager[scrollNow_].btn1.Click(() => main.VoicePlay(cardIdList.ElementAt(scrollNow_)));
						// The voice panel is rebound only when voicePlayView exists and loveVoice
						// reports a cue file.
						if(main.voicePlayView != null && main.loveVoice.isCueFile())  {
							switch(main.loveVoice.getPlayerState()) {
							// Stop: each of the three buttons gets a handler. The handler sets its
							// sprite to MenuCmn_PlayBtn_1, plays that button's love_01/02/03 cue
							// for the current card and starts the Play_On animation.
							case CriAtomExPlayer.Status.Stop:
								main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => {
									main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Btn_Voice_1").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_1";
									main.loveVoice.play(DataManager.cardIdToCardParamIfoData(cardIdList.ElementAt(scrollNow_)).love_01_qName.ToString(), true);
									main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_On");
								});
								main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => {
									main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Btn_Voice_2").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_1";
									main.loveVoice.play(DataManager.cardIdToCardParamIfoData(cardIdList.ElementAt(scrollNow_)).love_02_qName.ToString(), true);
									main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_On");
								});
								main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn").gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => {
									main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Btn_Voice_3").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_1";
									main.loveVoice.play(DataManager.cardIdToCardParamIfoData(cardIdList.ElementAt(scrollNow_)).love_03_qName.ToString(), true);
									main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_On");
								});
								break;
							// Playing: all three colliders are turned off, so no other voice can
							// be started mid-playback.
							case CriAtomExPlayer.Status.Playing:
								main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
								main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
								main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
								break;
							// PlayEnd: this is done for each button whose WidgetColorContainer
							// index is 0. If its animator is still in Play_On, the voice is
							// stopped, the sprite goes back to MenuCmn_PlayBtn_0 and Play_Off
							// runs. Its collider is then turned back on. A button with any other
							// index keeps the collider it had.
							case CriAtomExPlayer.Status.PlayEnd:
								if(main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Btn_Voice_1").gameObject.GetComponent<WidgetColorContainer>().ApplyColorIndex == 0)
								{
									AnimatorStateInfo i = main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
									if(i.IsName("Play_On"))
									{
										main.loveVoice.stop();
										main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Btn_Voice_1").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_0";
										main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_Off");
									}
									main.voicePlayView.transform.FindChild("Ctrl_Voice1/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
								}
								if(main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Btn_Voice_2").gameObject.GetComponent<WidgetColorContainer>().ApplyColorIndex == 0)
								{
									AnimatorStateInfo i = main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
									if(i.IsName("Play_On"))
									{
										main.loveVoice.stop();
										main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Btn_Voice_2").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_0";
										main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_Off");
									}
									main.voicePlayView.transform.FindChild("Ctrl_Voice2/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
								}
								if(main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Btn_Voice_3").gameObject.GetComponent<WidgetColorContainer>().ApplyColorIndex == 0)
								{
									AnimatorStateInfo i = main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
									if(i.IsName("Play_On"))
									{
										main.loveVoice.stop();
										main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Btn_Voice_3").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_PlayBtn_0";
										main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn/Ctrl_Play").gameObject.GetComponent<Animator>().Play("Play_Off");
									}
									main.voicePlayView.transform.FindChild("Ctrl_Voice3/Ctrl_Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
								}
								break;
							// Other player states are only logged.
							default :
								PrideRia.Sys.Log(main.loveVoice.getPlayerState());
								break;
							}
						}

						// SkillWindow is opened with true for the skill button and false for the
						// group skill button, both with 1.
						tabManager[scrollNow_].skillBtn.UniClick(() => SkillWindow(true,  cardIdList.ElementAt(scrollNow_), 1));
						tabManager[scrollNow_].groupSkillBtn.UniClick(() => SkillWindow(false,  cardIdList.ElementAt(scrollNow_), 1));
						// With no _imgCard, tapping the card starts CardAnim In for this card.
						// Otherwise tapping _animcard starts CardAnim Out with 0.
						if(!main._imgCard) {
							tabManager[scrollNow_].cardPos.UniClick(() => main.StartCoroutine(main.CardAnim("In", cardIdList.ElementAt(scrollNow_))));
						} else {
							main._animcard.GetComponent<MenuButtonClickAction>()
								.clickAction(() => 
							{
								main.StartCoroutine(main.CardAnim("Out", 0));
							});
						}

						tabManager[scrollNow_].UpdateBtnTab();
						// UpdateBtnTab runs first, and only then is nowNoTouch checked. A tab
						// still flagged gets the NoTouchReset coroutine on main.
						if(tabManager[scrollNow_].nowNoTouch)
						{
							main.StartCoroutine(tabManager[scrollNow_].NoTouchReset()); //u5f37u5236u30bfu30c3u30d7u3059u308bu3068majiu3081u3093u3069u304fu3055u3044u3067
						}
					} else {
						// When nowInfo is false, the skill and card taps get empty actions. The
						// _animcard Out handler stays bound. btn1 and the voice panel keep
						// whatever handlers they had before.
						tabManager[scrollNow_].skillBtn.UniClick(() => {});
						tabManager[scrollNow_].groupSkillBtn.UniClick(() => {});
						if(!main._imgCard) {
							tabManager[scrollNow_].cardPos.UniClick(() => {});
						} else {
							main._animcard.GetComponent<MenuButtonClickAction>()
								.clickAction(() => 
							{
								main.StartCoroutine(main.CardAnim("Out", 0));
							});
						}
					}
				}
			}

			/// <summary>
			/// The owning MenuCmnCardInfo. It must be set before Update reaches a registered tab,
			/// since every branch there reads it.
			/// </summary>
			public MenuCmnCardInfo main {get;set;}
		}
	}	// MenuCmnCardInfo
}
