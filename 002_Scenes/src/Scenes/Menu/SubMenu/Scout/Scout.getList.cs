/*
 * Shows the cards a scout just produced in a scrolling list, together with the player's holdings
 * and the buttons for what to do next. Shared state such as the current scout data, card lists and
 * the card-detail view lives on root. awake locates the two panels and wires the scroll view to
 * its row template. actIn prepares the stage animation, clears old rows, gathers card ids, builds
 * rows through a per-row callback and picks the visible buttons, then starts ViewWindow to show
 * bonus rewards one at a time. uiIn and uiOut slide the panels in and out around the card-detail
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server.Common;
using Common.Scroll;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using UnityEngine;

namespace Scenes.Menu.SubMenu.Scout
{
	public partial class Scout : SubMenuCommon
	{
		private sealed partial class GetList : IScout
		{
			//獲得カード一覧
			private MenuGameObject _scoutChrList;
			//所持数とボタン
			private MenuGameObject _scoutProperty;
			/// <summary>
			/// Rows are parented under Ctrl_Link and cloned from the Parts/Obj_01 template that
			/// awake assigns.
			/// </summary>
			private ScrollViewCustomOmitVertical _scrollView;
			/// <summary>
			/// Set after the tutorial steps in mainProcess run, so later calls on this instance
			/// skip them even while DataManager still reports the tutorial unfinished.
			/// </summary>
			private bool _tutorialEnd;

			public Scout root { get; set; }

			public void awake()
			{
				// The three clip names match the Off, In and Out states that init, uiIn and uiOut
				// request through root.PlayAnimation.
				_scoutChrList = new MenuGameObject("Scout/" + MenuCmnConst.kAnchorLeftTop + "/Scout_ChrList", new List<string> { "Cmn_Slide01_Off", "Cmn_Slide01_In", "Cmn_Slide01_Out" });
				_scoutProperty = new MenuGameObject("Scout/" + MenuCmnConst.kAnchorRightTop + "/Scout_ScoutProperty", new List<string> { "Cmn_Slide02_Off", "Cmn_Slide02_In", "Cmn_Slide02_Out" });

				// 獲得カードのスクロール
				_scrollView = Util.getComponentToObject<ScrollViewCustomOmitVertical>(_scoutChrList.gameObj);
				// A single template is registered under the default parts key, so every row is
				// built from Parts/Obj_01.
				_scrollView.parts = new Dictionary<byte, GameObject> { { ScrollViewCustomOmitVertical.kDefaultPartsKey, Util.getChild(_scoutChrList.gameObj, "Parts/Obj_01") } };
				_scrollView.ctrlPath = Util.getChild(_scoutChrList.gameObj, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
				// panelPath is the ScrollView object that directly owns the Ctrl_Link row
				// container.
				_scrollView.panelPath = _scrollView.ctrlPath.transform.parent.gameObject;
			}

			public void init()
			{
				// Both panels start in their Out state; uiIn later plays In on them.
				this.root.PlayAnimation(_scoutChrList, "Out", new string[] { "Out", "Off", "MoveOut" });
				this.root.PlayAnimation(_scoutProperty, "Out", new string[] { "Out", "Off", "MoveOut" });
			}

			public void backAction()
			{
				// カード詳細が開いていれば閉じて一覧に戻し、そうでなければスカウト選択へ
				if (this.root._mcCradInfo.IsActive())
				{
					// infoAction ran uiOut before opening the detail view, so closing it has to
					// replay uiIn to bring the list back.
					this.root._mcCradInfo.InfoOut("Out", delegate
					{
						this.root.StartCoroutine(this.uiIn());
					});
				}
				else
				{
					ResidentCueManager.cancellPlay();
					this.root.StartCoroutine(this.root.SceneTrans(Scout.kScene.kSelect, false, true, 0.2f));
				}
			}

			public void terminate()
			{
			}

			public IEnumerator actOut()
			{
				// Only waits one frame; the panel exit animations are handled in uiOut.
				yield return null;
			}

			/// <summary>
			/// スカウトで一緒にもらった特典を1つずつ見せる。所持上限を超えてプレゼントボックスに送られたものは別のタイトル
			/// </summary>
			private IEnumerator ViewWindow()
			{
				// A null reward list means there are no bonus rewards, so no window opens.
				if (this.root._getRewardList == null)
				{
					yield break;
				}
				EventGetRewardWindow window = this.root.menuCommon.GetComponent<EventGetRewardWindow>();
				foreach (string key in this.root._getRewardList.Keys.ToList())
				{
					ItemList item = this.root._getRewardList[key];
					string body;
					// Event info cards use a format string filled with rarity, card name and
					// character name; every other type uses item name, amount and unit. A null
					// item.id is looked up as 0.
					if (item.type == ConstManager.kItemEventInfoCard)
					{
						body = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_Reward_014),
											 Util.rarityName(DataManager.cardInfoM(item.id ?? 0).rarity),
											 StringIchuManager.getString(DataManager.cardInfoM(item.id ?? 0).card_name_id),
											 StringIchuManager.getString(DataManager.cardIdToCharaInfo(item.id ?? 0).chara_name_id));
					}
					else
					{
						body = string.Format(StringIchuManager.getString(LSE.enStr.PresentBox_Present_Reward_015), Util.itemName(item.type), item.num, Util.itemNameUnit(item.type));
					}
					// The final flag is true only for keys that also appear in
					// root._rewardMaxKeyList.
					window.init(new EventGetRewardWindow.EventGetRewardClass(item), EventGetRewardWindow.titleType.kScoutReward, body, null, this.root._rewardMaxKeyList.Contains(key));
					// Waits frame by frame until window.open() returns true before moving to the
					// next key, so rewards appear one after another.
					while (!window.open())
					{
						yield return null;
					}
				}
			}

			public IEnumerator mainProcess()
			{
				// Tutorial steps 19 and 20 run only while the tutorial is unfinished and only once
				// per instance.
				if (!DataManager.isTutorialEnd() && !this._tutorialEnd)
				{
					NoTouchManager.noTouchEnable(true);
					// A null error does nothing; an error whose errorAction result is 1 ends the
					// sub scene with Title as the next scene.
					yield return this.root.StartCoroutine(this.root.menuCommon.tutorial.menuTutorial19(delegate(ErrorObject er)
					{
						if (er == null)
						{
							return;
						}
						if (ErrorManager.errorAction(er) == 1)
						{
							this.root.menuCommon.subSceneEndNextSceneIs("Title");
						}
					}));
					// Touch blocking is requested again before step 20.
					NoTouchManager.noTouchEnable(true);
					yield return this.root.StartCoroutine(this.root.menuCommon.tutorial.menuTutorial20(delegate(ErrorObject er)
					{
						if (er != null && ErrorManager.errorAction(er) == 1)
						{
							this.root.menuCommon.subSceneEndNextSceneIs("Title");
							return;
						}
						// Reached when there is no error, or when errorAction returns anything
						// other than 1.
						this.root.StartCoroutine(this.root.TutorialConnect(6));
					}));
					this._tutorialEnd = true;
				}
				yield return null;
			}

			public IEnumerator actIn()
			{
				// For a step-up scout that has already stepped, the data is replaced with the
				// matching scout_id entry from scoutList. First throws if no entry matches.
				if (DataManager.basicInfoData.master.m_scout_stepup.ContainsKey(this.root._nowData.data.scout_id.ToString()) && this.root._nowData.data.stepcount > 0)
				{
					this.root._nowData.data = DataManager.scoutList().First((ScoutData d_) => d_.scout_id == this.root._nowData.data.scout_id);
				}
				// The stage manager is created once and kept on root. The loop waits until isAdd
				// reports the stage is loaded before any animation is set.
				if (this.root._saManager == null)
				{
					this.root._saManager = new StageAnimationManager();
					this.root._saManager.addStage("Stage_Scout000");
					while (!this.root._saManager.isAdd)
					{
						yield return null;
					}
				}
				// The animation path is the dance folder plus the cnvMd5 result for the file name.
				// It is then initialised and played from time 0.
				this.root._saManager.setAnimation(this.root._danceFilePath + Util.cnvMd5("Scout_003.ia"));
				this.root._saManager.eventClassInit();
				this.root._saManager.readFunctionList();
				this.root._saManager.playAnimation(0.0);
				// Destroys row objects named "0" to "10" left under Ctrl_Link by an earlier
				// showing. Only these eleven names are checked.
				for (int linkIdx = 0; linkIdx < 11; linkIdx++)
				{
					if (GameObject.Find(string.Concat(new object[]
					{
						"Scout/",
						MenuCmnConst.kAnchorLeftTop,
						"/Scout_ChrList/Ctrl_ScrollView/ScrollView"
					})).transform.FindChild("Ctrl_Link").transform.FindChild(linkIdx.ToString()) != null)
					{
						UnityEngine.Object.Destroy(GameObject.Find(string.Concat(new object[]
						{
							"Scout/",
							MenuCmnConst.kAnchorLeftTop,
							"/Scout_ChrList/Ctrl_ScrollView/ScrollView"
						})).transform.FindChild("Ctrl_Link").transform.FindChild(linkIdx.ToString()).transform.gameObject);
					}
				}
				// Object.Destroy takes effect at the end of the frame, so this wait lets the old
				// rows go before new ones are created.
				yield return null;
				this.root.menuCommon.oneLineInfoPlay("GetList", delegate
				{
				}, null);
				// Filled by setItem as rows are built, so the all-download list holds only cards
				// whose rows have been created.
				List<ushort> downloadIds = new List<ushort>();
				bool canDownload = false;
				List<ushort> cardIds = new List<ushort>();
				// After the tutorial, ids come from this scout's _getCardList. During the
				// tutorial, they come from every owned card sorted by card_no, and _cardState is
				// rebuilt in the same order.
				if (DataManager.isTutorialEnd())
				{
					foreach (string key in this.root._getCardList.Keys)
					{
						cardIds.Add((ushort)this.root._getCardList[key].id);
						// canDownload becomes true when any card has chara_id below 200 and
						// OptionalIdVoice is false. When _getCardDiff is set it is always reset to
						// false, so it stays false.
						if (DataManager.cardIdToInfo((ushort)this.root._getCardList[key].id).chara_id < 200 && !DataManager.OptionalIdVoice((ushort)this.root._getCardList[key].id))
						{
							canDownload = true;
							if (this.root._getCardDiff)
							{
								canDownload = false;
							}
						}
					}
				}
				else
				{
					this.root._cardState.Clear();
					// The later lookups index haveCardList by card_no.ToString(), so they rely on
					// those strings being its keys.
					List<long> cardNos = DataManager.haveCardList.Keys.Select<string, long>((string key) => DataManager.haveCardList[key].card_no).ToList<long>();
					if (cardNos.Count > 0)
					{
						cardNos.Sort();
					}
					for (int cardIdx = 0; cardIdx < cardNos.Count; cardIdx++)
					{
						cardIds.Add(DataManager.haveCardList[cardNos[cardIdx].ToString()].card_id);
						this.root._cardState.Add(DataManager.cardIdToScoutState(DataManager.haveCardList[cardNos[cardIdx].ToString()].card_id));
						if (DataManager.cardIdToInfo(DataManager.haveCardList[cardNos[cardIdx].ToString()].card_id).chara_id < 200 && !DataManager.OptionalIdVoice(DataManager.haveCardList[cardNos[cardIdx].ToString()].card_id))
						{
							canDownload = true;
							if (this.root._getCardDiff)
							{
								canDownload = false;
							}
						}
					}
				}
				GameObject iconBase = ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject;
				GameObject iconInfo = ResourceManager.load("Data/UI/CardIcon/CardIcon_Info") as GameObject;
				Action<GameObject, int> setItem = delegate(GameObject obj_, int idx_)
				{
					// Row idx_ maps onto the last _nowData.count entries. For example, with 12 ids
					// and count 10, row 0 reads index 2 and row 9 reads index 11. _cardState is
					// indexed the same way.
					ushort cardId = cardIds[cardIds.Count - (this.root._nowData.count - idx_)];
					FriendCardStatus fcs = this.root._cardState[cardIds.Count - (this.root._nowData.count - idx_)];
					Util.getChildComp<UILabel>(obj_, "Label_ChrName").text = StringIchuManager.getString(DataManager.cardIdToCharaInfo(cardId).chara_name_id);
					Util.getChildComp<UILabel>(obj_, "Label_CardName2").text = StringIchuManager.getString(DataManager.cardInfoM(cardId).card_name_id);
					Util.getChildComp<UILabel>(obj_, "Label_HpNum").text = fcs.hp().ToString();
					Util.getChildComp<UILabel>(obj_, "Label_LvNum1").text = "1";
					Util.getChildComp<UILabel>(obj_, "Label_LvNum2").text = DataManager.cardInfoM(cardId).card_level_max.ToString();
					Util.getChildComp<UILabel>(obj_, "Ctrl_Type1/Label_Num").text = fcs.wild().ToString();
					Util.getChildComp<UILabel>(obj_, "Ctrl_Type2/Label_Num").text = fcs.pop().ToString();
					Util.getChildComp<UILabel>(obj_, "Ctrl_Type3/Label_Num").text = fcs.cool().ToString();
					// Each call adds fresh base and info icon instances under Link_CardIcon.
					GameObject iconObj = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon"), iconBase);
					Util.getChildComp<UISprite>(iconObj, "Frame").spriteName = DataManager.cardIdToIconFrameName(cardId);
					iconObj.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = (ResourceManager.load2(DataManager.cardIdToIconFileName(cardId)).LoadAsset(DataManager.cardIdToIconFileName(cardId), typeof(Texture)) as Texture);
					// Keeps one entry per card id even when the same card fills several rows.
					if (!downloadIds.Contains(cardId))
					{
						downloadIds.Add(cardId);
					}
					GameObject infoObj = NGUITools.AddChild(Util.getChild(obj_, "Link_CardIcon"), iconInfo);
					// All info children are hidden first so that only the rarity mark shows.
					foreach (Transform transform in infoObj.transform)
					{
						transform.gameObject.SetActive(false);
					}
					Util.getChild(infoObj, "Ctrl_RarityMark").SetActive(true);
					// Marks LvMark08 down to one above the rarity are hidden. For rarity 3, marks
					// 08 to 04 are hidden and 01 to 03 stay visible.
					for (int i = 8; i > (int)DataManager.cardIdToInfo(cardId).rarity; i--)
					{
						Util.getChild(infoObj, "Ctrl_RarityMark/LvMark" + i.ToString("00")).SetActive(false);
					}
					GameObject voiceBtn = Util.getChild(obj_, "Ctrl_DLBtn");
					// The voice button is live only for a non-mob, non-material character in a row
					// below resultGetCount whose voice is not yet optional-downloaded, and only
					// without _getCardDiff. Colour index 0 marks it live and 1 greys it.
					bool clickOn = DataManager.cardIdToCharaInfo(cardId).mob_chara_flag == 0 && DataManager.cardIdToCharaInfo(cardId).material_chara_flag == 0 && this.root._nowData.resultGetCount > idx_ && !DataManager.OptionalIdVoice(cardId) && !this.root._getCardDiff;
					Util.getChildComp<WidgetColorContainer>(voiceBtn, "Panel").ApplyColorIndex = ((!clickOn) ? 1 : 0);
					MenuButtonClickEventDelegate ev = Util.getComponentToObject<MenuButtonClickEventDelegate>(voiceBtn);
					// After the download callback, touch is re-enabled, the button is greyed, and
					// onClick is cleared so it cannot fire again.
					EventDelegate.Add(ev.onClick, delegate
					{
						if (!clickOn)
						{
							return;
						}
						ResidentCueManager.clickPlay();
						NoTouchManager.noTouchEnable(true);
						this.root._mcCradInfo.VoiceGaugeDownload(cardId, 0, delegate
						{
							NoTouchManager.noTouchEnable(false);
							Util.getChildComp<WidgetColorContainer>(voiceBtn, "Panel").ApplyColorIndex = 1;
							ev.onClick.Clear();
						}, false, false);
					});
					// Does nothing before the tutorial ends. Otherwise it hides the list and opens
					// the card detail. Closing the detail runs InfoOut and then uiIn, and the last
					// callback re-enables touch.
					Action infoAction = delegate
					{
						if (!DataManager.isTutorialEnd())
						{
							return;
						}
						NoTouchManager.noTouchEnable(true);
						ResidentCueManager.clickPlay();
						this.root.StartCoroutine(this.uiOut());
						this.root._mcCradInfo.isHaveCard(false);
						this.root._mcCradInfo.ScoutIn(cardId, fcs, delegate
						{
							this.root._mcCradInfo.InfoOut("Out", delegate
							{
								this.root.StartCoroutine(this.uiIn());
							});
						}, null, null, null, delegate
						{
							NoTouchManager.noTouchEnable(false);
						});
					};
					MenuButtonClickEventDelegate infoBtn = Util.getComponentToObject<MenuButtonClickEventDelegate>(Util.getChild(obj_, "Ctrl_Btn"));
					// Clearing first keeps a single handler when setItem runs again on the same
					// object.
					infoBtn.onClick.Clear();
					EventDelegate.Add(infoBtn.onClick, delegate
					{
						infoAction();
					});
					MenuButtonClickEventDelegate iconBtn = Util.getComponentToObject<MenuButtonClickEventDelegate>(Util.getChild(obj_, "Link_CardIcon"));
					iconBtn.onLongPress.Clear();
					EventDelegate.Add(iconBtn.onLongPress, delegate
					{
						infoAction();
					});
				};
				// max must be set before init and create. create then calls setItem for each row
				// index.
				this._scrollView.max = this.root._nowData.count;
				this._scrollView.init();
				this._scrollView.create(setItem, null);
				// Shows owned card count against the card cap.
				Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel1/Label_Num1").text = DataManager.haveCardCount.ToString();
				Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel1/Label_Num2").text = DataManager.userCardMax().ToString();
				// Every listed type falls into the default branch; only _kBadge differs. Crown
				// consumption shows only panel 6 with the crown count. Otherwise panels 2 to 4
				// show tickets, disc total and friend points.
				switch ((ScoutType)this.root._nowData.data.scout_type)
				{
				case ScoutType._kNormal:
				case ScoutType._kPremium:
				case ScoutType._kEvent:
				case ScoutType._kTutorial:
				case ScoutType._kStepup:
				case ScoutType._kCrown:
				default:
					if (this.root._nowData.type == ScoutConsumptionType.kCrown)
					{
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel6").SetActive(true);
						Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel6/Label_ItemNum").text = DataManager.userStatus.crown.ToString();
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel2").SetActive(false);
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel3").SetActive(false);
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel4").SetActive(false);
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel5").SetActive(false);
					}
					else
					{
						Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel2/Label_ItemNum").text = DataManager.userStatus.scout_ticket.ToString();
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel2").SetActive(true);
						// This label is registered with the sync manager as kDiscTotal instead of
						// being given text here.
						this.root._syncManager.AddSyncTarget(Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel3/Label_ItemNum"), Scout.SyncNumManager.kSyncType.kDiscTotal);
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel3").SetActive(true);
						Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel4/Label_PtNum").text = DataManager.userStatus.friend_point.ToString();
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel4").SetActive(true);
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel5").SetActive(false);
						Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel6").SetActive(false);
					}
					break;
				case ScoutType._kBadge:
					Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel2/Label_ItemNum").text = DataManager.userStatus.scout_ticket.ToString();
					Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel2").SetActive(true);
					this.root._syncManager.AddSyncTarget(Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel3/Label_ItemNum"), Scout.SyncNumManager.kSyncType.kDiscTotal);
					Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel3").SetActive(true);
					Util.getChildComp<UILabel>(this._scoutProperty.gameObj, "Ctrl_Panel5/Label_PtNum").text = DataManager.userStatus.badge.ToString();
					Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel5").SetActive(true);
					Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel4").SetActive(false);
					Util.getChild(this._scoutProperty.gameObj, "Ctrl_Panel6").SetActive(false);
					break;
				}
				// scout_type 99 selects the Scout_Text8 sprite; every other type uses Scout_Text7.
				Util.getChildComp<UISprite>(this._scoutProperty.gameObj, "Ctrl_Btn1/Text").spriteName = ((this.root._nowData.data.scout_type != 99) ? "Scout_Text7" : "Scout_Text8");
				Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._scoutProperty.gameObj, "Ctrl_Btn1")).clickAction(delegate
				{
					NoTouchManager.noTouchEnable(true);
					ResidentCueManager.cancellPlay();
					this.root.StartCoroutine(this.root.SceneTrans(Scout.kScene.kSelect, false, true, 0.2f));
				});
				MenuButtonClickAction allDownloadBtn = Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._scoutProperty.gameObj, "Ctrl_Btn4"));
				// Once a download succeeds (d_ true), the list is rebuilt so each row recomputes
				// clickOn. The button then gets an empty action and is greyed and made
				// unclickable.
				if (canDownload)
				{
					allDownloadBtn.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
					allDownloadBtn.GetComponent<BoxCollider>().enabled = true;
					allDownloadBtn.clickAction(delegate
					{
						ResidentCueManager.clickPlay();
						NoTouchManager.noTouchEnable(true);
						this.root._mcCradInfo.AllDlWind(downloadIds, delegate(bool d_)
						{
							NoTouchManager.noTouchEnable(false);
							if (d_)
							{
								// On rebuild, setItem adds ids to downloadIds only if they are
								// missing.
								this._scrollView.max = this.root._nowData.count;
								this._scrollView.init();
								this._scrollView.create(setItem, null);
								allDownloadBtn.clickAction(delegate
								{
								});
								allDownloadBtn.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
								allDownloadBtn.GetComponent<BoxCollider>().enabled = false;
							}
						}, true, false, false);
					});
				}
				else
				{
					allDownloadBtn.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
					allDownloadBtn.GetComponent<BoxCollider>().enabled = false;
				}
				MenuButtonClickAction confirmBtn = Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._scoutProperty.gameObj, "Ctrl_Btn6"));
				MenuButtonClickAction backBtn = Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._scoutProperty.gameObj, "Ctrl_Btn3"));
				MenuButtonClickAction scoutBtn = Util.getComponentToObject<MenuButtonClickAction>(Util.getChild(this._scoutProperty.gameObj, "Ctrl_Btn2"));
				// For multi-pull point scouts, count is friend_point divided by the per-pull cost,
				// capped at _kConsumptionMax, and set to 2 when it comes to 0. For example, 2500
				// points at 200 gives 12, which is capped if the maximum is lower; 150 points
				// gives 0, so count becomes 2 and consume 400. Other cases reuse _nowData.count
				// and consumption.
				Action setScoutButton = delegate
				{
					int count = 1;
					int consume = 1;
					if (this.root._nowData.count > 1)
					{
						if (this.root._nowData.type == ScoutConsumptionType.kPoint)
						{
							count = (int)DataManager.userStatus.friend_point / this.root._nowData.data.consume;
							if (count > Scout._kConsumptionMax)
							{
								count = Scout._kConsumptionMax;
							}
							else if (count == 0)
							{
								count = 2;
							}
							consume = count * this.root._nowData.data.consume;
						}
						else
						{
							count = this.root._nowData.count;
							consume = this.root._nowData.consumption;
						}
					}
					else
					{
						count = this.root._nowData.count;
						consume = this.root._nowData.consumption;
					}
					scoutBtn.clickAction(delegate
					{
						// count and consume are captured when setScoutButton runs, while
						// _nowData.data and type are read at click time.
						this.root.ScoutAct(this.root._nowData.data, this.root._nowData.type, (byte)count, consume, true, false);
					});
					backBtn.gameObject.SetActive(false);
					// The scout-again button is hidden when scout_type is 7.
					scoutBtn.gameObject.SetActive(this.root._nowData.data.scout_type != 7);
					confirmBtn.gameObject.SetActive(false);
				};
				// Checked in order: step-up without crown shows scout-again; tutorial, free or
				// paid-disk shows back only; crown shows confirm leading to kConfirmList; anything
				// else shows scout-again.
				if (this.root._nowData.data.stepcount > 0 && this.root._nowData.type != ScoutConsumptionType.kCrown)
				{
					setScoutButton();
				}
				else if (!DataManager.isTutorialEnd() || this.root._nowData.consumption == 0 || this.root._nowData.type == ScoutConsumptionType.kPaidDisk)
				{
					backBtn.clickAction(delegate
					{
						ResidentCueManager.clickPlay();
						NoTouchManager.noTouchEnable(true);
						this.root.StartCoroutine(this.root.SceneTrans(Scout.kScene.kSelect, false, true, 0.2f));
					});
					backBtn.gameObject.SetActive(true);
					scoutBtn.gameObject.SetActive(false);
					confirmBtn.gameObject.SetActive(false);
				}
				else if (this.root._nowData.type == ScoutConsumptionType.kCrown)
				{
					confirmBtn.clickAction(delegate
					{
						ResidentCueManager.clickPlay();
						NoTouchManager.noTouchEnable(true);
						this.root.StartCoroutine(this.root.SceneTrans(Scout.kScene.kConfirmList, false, true, 0.2f));
					});
					backBtn.gameObject.SetActive(false);
					scoutBtn.gameObject.SetActive(false);
					confirmBtn.gameObject.SetActive(true);
				}
				else
				{
					setScoutButton();
				}
				// The reward windows run as a separate coroutine, so actIn finishes without
				// waiting for them.
				this.root.StartCoroutine(this.ViewWindow());
			}

			public IEnumerator uiIn()
			{
				// Footer and speech bubble go to Off, the character goes Out, and the header
				// panels and both list panels play In before bgm "1" starts.
				yield return null;
				Action<MenuGameObject> playOut = delegate(MenuGameObject menu_)
				{
					this.root.PlayAnimation(menu_, "Out", new string[]
					{
						"Out",
						"Off",
						"MoveOut"
					});
				};
				Action<MenuGameObject> playOff = delegate(MenuGameObject menu_)
				{
					this.root.PlayAnimation(menu_, "Off", new string[]
					{
						"Off"
					});
				};
				Action<MenuGameObject> playIn = delegate(MenuGameObject menu_)
				{
					this.root.PlayAnimation(menu_, "In", new string[]
					{
						"In"
					});
				};
				playOff(this.root.menuCommon.allFooterPanel);
				playOff(this.root.menuCommon.fuki01);
				playOut(this.root.menuCommon.Charactor01);
				playIn(this.root.menuCommon.titlePanel);
				playIn(this.root.menuCommon.announcePanel);
				playIn(this.root.menuCommon.statusPanel);
				playIn(this._scoutChrList);
				playIn(this._scoutProperty);
				this.root.menuCommon.bgm.play("1");
			}

			public IEnumerator uiOut()
			{
				Action<MenuGameObject> playOut = delegate(MenuGameObject menu_)
				{
					this.root.PlayAnimation(menu_, "Out", new string[]
					{
						"Out",
						"Off",
						"MoveOut"
					});
				};
				playOut(this._scoutChrList);
				playOut(this._scoutProperty);
				// Also closes the card detail, with no callback, if it is still open.
				if (this.root._mcCradInfo.IsActive())
				{
					this.root._mcCradInfo.InfoOut("Out", null);
				}
				yield return null;
			}
		}
	}
}
