/*
 * Fills one page of a scrolling card-detail view used to confirm a crown-paid scout, for the card
 * at position scrollNum_ in cardidList. It registers the page's tab objects and buttons in
 * tabManager. It then fills the card image, status labels, love hearts, skill and group-skill
 * panels and the album reward icons. Per-card flags are stored in fields (_levelMax, _loveMax,
 * _cardHave, _cardChange, _maxIcon) and read again within the same call. The trade button opens a
 * yes/no window: its handlers record the choice in _checkYes, and main.del1 runs only after a yes.
 */
using System.Linq;

namespace Scenes.Menu.CommonMenu
{
	public sealed partial class MenuCmnCardInfo : UnityEngine.MonoBehaviour
	{
		private partial class ConfirmScout : InfoCmn, ICardInfo
		{
			/// <summary>
			/// Builds page scrollNum_ inside obj_; all setup runs between ScrollSetStart and
			/// ScrollSetEnd, in that order. cardidList and cardStatusList are both read with
			/// ElementAt(scrollNum_), so the index must be valid for both or ElementAt throws.
			/// </summary>
			public void ScrollSet(int scrollNum_, UnityEngine.GameObject obj_)
			{
				ScrollSetStart(scrollNum_, obj_);
				// The status prefab found here is the root for every tab_base-relative lookup
				// below, so its path must match the instantiated prefab or the chained .gameObject
				// access fails.
				UnityEngine.GameObject tab_base = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_CardStatus(Clone)").gameObject;
				this.tab1Object = tab_base;
				this.scoutObject = obj_;
				global::Common.Data.Server.CardListData cardListData = Scenes.Common.DataManager.cardInfoM(this.cardidList.ElementAt(scrollNum_));
				global::Common.Data.Server.CharaInfoListData characterData = Scenes.Common.DataManager.cardIdToCharaInfo(this.cardidList.ElementAt(scrollNum_));
				// A page slot can be filled again; removing the old entry first keeps
				// Dictionary.Add from throwing on a duplicate key.
				if (this.tabManager.ContainsKey(scrollNum_))
				{
					this.tabManager.Remove(scrollNum_);
				}
				// Tab 1 groups the status panel and the card panel. nowTab is copied from main,
				// and btn1 starts empty and is filled further down through tabManager[scrollNum_].
				this.tabManager.Add(scrollNum_, new global::Scenes.Menu.CommonMenu.MenuCmnCardInfo.InfoCmn.MenuObj
				{
					dicTabList = new global::System.Collections.Generic.Dictionary<ushort, global::System.Collections.Generic.List<UnityEngine.GameObject>>
					{

			{

				1,
				new global::System.Collections.Generic.List<UnityEngine.GameObject>
				{
					tab_base,

					obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)").gameObject
				}
			}
					},
					btn1 = new global::Scenes.Menu.CommonMenu.MenuCmnCardInfo.InfoCmn.MenuCmnBtn(),
					nowTab = main.nowTab,
					skillBtn = new global::Scenes.Menu.CommonMenu.MenuCmnCardInfo.InfoCmn.MenuCmnBtn
					{
						game = tab_base.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject
					},
					groupSkillBtn = new global::Scenes.Menu.CommonMenu.MenuCmnCardInfo.InfoCmn.MenuCmnBtn
					{
						game = tab_base.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject
					},
					cardPos = new global::Scenes.Menu.CommonMenu.MenuCmnCardInfo.InfoCmn.MenuCmnBtn
					{
						game = obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject
					},
					gObject = obj_.transform.FindChild("Obj").gameObject
				});
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(true);
				obj_.transform.FindChild("Obj/Ctrl_CardPos/Img_Card").GetComponent<UITexture>().mainTexture = (Scenes.Common.ResourceManager.load2(Scenes.Common.DataManager.cardIdTo512ImgFileName(this.cardidList.ElementAt(scrollNum_))).LoadAsset(Scenes.Common.DataManager.cardIdTo512ImgFileName(this.cardidList.ElementAt(scrollNum_)), typeof(UnityEngine.Texture)) as UnityEngine.Texture);
				// The illustrator label id is built from the card: chara_id 12 with
				// card_variation_id 3 gives 7000000 + 12000 + 3 = 7012003.
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<PrideRia.LabelAttachString>().StringId = 7000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id;
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<PrideRia.LabelAttachString>().enabled = true;
				obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.SetActive(true);
				// Lock, album reward and max-change icons start hidden; the max icon may be turned
				// on again in the unique-SD check below.
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);
				obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive(false);
				obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject.SetActive(false);
				// NewIcon follows main.iHaveCard, not the per-card possession state worked out in
				// the album loop.
				obj_.transform.FindChild("Obj/Ctrl_CardPos/NewIcon").gameObject.SetActive(this.main.iHaveCard);
				tab_base.transform.FindChild("Btn_Share").gameObject.SetActive(false);
				tab_base.transform.FindChild("Btn_Switching").gameObject.SetActive(false);
				tab_base.transform.FindChild("LabelS_ChrProfile").gameObject.SetActive(false);
				obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_ChrProfile(Clone)").gameObject.SetActive(false);
				obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/TitlePanel02").gameObject.SetActive(false);
				obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/Panel").GetComponent<UnityEngine.BoxCollider>().enabled = false;

				// Scans the user's album: the card's own entry supplies the level-max and love-max
				// flags and the possession state, and the entry for card_id + 1 supplies the
				// change state. If no entry matches, these fields keep the values they already
				// held.
				foreach (global::System.Collections.Generic.KeyValuePair<string, global::Common.Data.Server.Common.CardAlbumListData> albumPair in Scenes.Common.DataManager.userData.u_card_album)
				{
					if (albumPair.Value.card_id == cardListData.card_id)
					{
						this._loveMax = (albumPair.Value.intimacy_max_flag == 1);
						this._levelMax = (albumPair.Value.card_level_max_flag == 1);
						// Possession is decided by a full scan of haveCardList; any entry with the
						// same card_id marks the card as owned.
						foreach (global::System.Collections.Generic.KeyValuePair<string, global::Common.Data.Server.Common.HaveCardListData> havePair in Scenes.Common.DataManager.haveCardList)
						{
							if (havePair.Value.card_id == cardListData.card_id)
							{
								this._cardHave = MenuCmnCardInfo.ConfirmScout.CardHaveState.kPossession;
							}
						}
						// A card found in the album but not owned becomes kNotPoss;
						// kNotPossUnregistered is only kept if it was already set.
						if (this._cardHave != MenuCmnCardInfo.ConfirmScout.CardHaveState.kPossession)
						{
							this._cardHave = MenuCmnCardInfo.ConfirmScout.CardHaveState.kNotPoss;
						}
					}
					// The entry with the next card id carries the awake flags. max_awake_flag is
					// checked second, so when both flags are 1 the result is kMaxChange. The break
					// ends the whole album scan at this entry.
					if (albumPair.Value.card_id == cardListData.card_id + 1)
					{
						if (albumPair.Value.awake_flag == 1)
						{
							this._cardChange = MenuCmnCardInfo.ConfirmScout.CardChangeState.kChangeDone;
						}
						if (albumPair.Value.max_awake_flag == 1)
						{
							this._cardChange = MenuCmnCardInfo.ConfirmScout.CardChangeState.kMaxChange;
						}
						break;
					}
				}
				UnityEngine.GameObject rewardObj = obj_.transform.FindChild("Obj/Ctrl_AlbumReward2").gameObject;
				rewardObj.SetActive(true);
				// Color index 0 marks a reached reward and 1 marks one not yet reached; the same
				// mapping is used for the love icon.
				if (this._levelMax)
				{
					rewardObj.transform.FindChild("Ctrl_Icon1/Reward02").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
				}
				else
				{
					rewardObj.transform.FindChild("Ctrl_Icon1/Reward02").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
				}
				if (this._loveMax)
				{
					rewardObj.transform.FindChild("Ctrl_Icon2/Reward03").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
				}
				else
				{
					rewardObj.transform.FindChild("Ctrl_Icon2/Reward03").gameObject.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
				}
				UnityEngine.GameObject haveIcon = rewardObj.transform.FindChild("Ctrl_Icon3/Icon").gameObject;
				UnityEngine.GameObject changeIcon = rewardObj.transform.FindChild("Ctrl_Icon4/Icon").gameObject;
				// Unregistered and not-owned share the empty sprite and differ only in color;
				// owned switches to the filled sprite.
				switch (this._cardHave)
				{
				case MenuCmnCardInfo.ConfirmScout.CardHaveState.kNotPossUnregistered:
					haveIcon.GetComponent<UISprite>().spriteName = "CardIcon_Reward_5_0";
					haveIcon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
					break;
				case MenuCmnCardInfo.ConfirmScout.CardHaveState.kNotPoss:
					haveIcon.GetComponent<UISprite>().spriteName = "CardIcon_Reward_5_0";
					haveIcon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
					break;
				case MenuCmnCardInfo.ConfirmScout.CardHaveState.kPossession:
					haveIcon.GetComponent<UISprite>().spriteName = "CardIcon_Reward_5_1";
					haveIcon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
					break;
				}
				// Not changed and changed share a sprite and differ by color; max change swaps in
				// its own sprite.
				switch (this._cardChange)
				{
				case MenuCmnCardInfo.ConfirmScout.CardChangeState.kNotChange:
					changeIcon.GetComponent<UISprite>().spriteName = "CardIcon_Reward_4";
					changeIcon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 1;
					break;
				case MenuCmnCardInfo.ConfirmScout.CardChangeState.kChangeDone:
					changeIcon.GetComponent<UISprite>().spriteName = "CardIcon_Reward_4";
					changeIcon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
					break;
				case MenuCmnCardInfo.ConfirmScout.CardChangeState.kMaxChange:
					changeIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
					changeIcon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = 0;
					break;
				}
				UnityEngine.GameObject sdChrIcon = obj_.transform.FindChild("Obj/Ctrl_CardPos/SdChr_Icon").gameObject;
				this._maxIcon = obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject;
				// For unique-SD cards the max icon is shown, with a different sprite at rarity 7.
				// Otherwise the max-change sprite is set but the icon stays hidden from the
				// earlier SetActive(false). The SD icon is hidden in both branches.
				if (Scenes.Common.DataManager.cardIdToIsUniqueSdChr(cardListData.card_id))
				{
					this._maxIcon.SetActive(true);
					if (cardListData.rarity == 7)
					{
						this._maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
					}
					sdChrIcon.SetActive(false);
				}
				else
				{
					this._maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
					sdChrIcon.SetActive(false);
				}
				tab_base.transform.FindChild("LabelS_ChrProfile").GetComponent<PrideRia.LabelAttachString>().StringId = 11052;
				tab_base.transform.FindChild("LabelS_ChrProfile").GetComponent<PrideRia.LabelAttachString>().enabled = true;
				tab_base.transform.FindChild("00_Img_Rarity").GetComponent<UISprite>().spriteName = Scenes.Common.Util.getRarityIconSpriteName(cardListData.rarity, cardListData.card_type);
				// Character name id: chara_id 12 gives 1000001 + 12000 = 1012001; the card name
				// below adds the variation to 2000000 instead.
				tab_base.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<PrideRia.LabelAttachString>().StringId = 1000001 + cardListData.chara_id * 1000;
				tab_base.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<PrideRia.LabelAttachString>().enabled = true;
				tab_base.transform.FindChild("02_CardType_Panel/Img_Type").GetComponent<UISprite>().spriteName = "CardIcon_Type_" + cardListData.card_type.ToString();
				tab_base.transform.FindChild("02_CardType_Panel/Sprite_Type").GetComponent<UISprite>().spriteName = "MenuCmn_Type_" + cardListData.card_type.ToString();
				tab_base.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<PrideRia.LabelAttachString>().StringId = 2000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id;
				tab_base.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<PrideRia.LabelAttachString>().enabled = true;
				tab_base.transform.FindChild("04_Hp_Panel/LabelS_HpValue").GetComponent<UILabel>().text = this.cardStatusList.ElementAt(scrollNum_).hp().ToString();
				tab_base.transform.FindChild("05_Wild_Panel/LabelS_WildValue").GetComponent<UILabel>().text = this.cardStatusList.ElementAt(scrollNum_).wild().ToString();
				tab_base.transform.FindChild("06_Pop_Panel/LabelS_PopValue").GetComponent<UILabel>().text = this.cardStatusList.ElementAt(scrollNum_).pop().ToString();
				tab_base.transform.FindChild("07_Cool_Panel/LabelS_CoolValue").GetComponent<UILabel>().text = this.cardStatusList.ElementAt(scrollNum_).cool().ToString();
				// The preview always shows level 1 and, next line, the master maximum level.
				tab_base.transform.FindChild("08_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = "1";
				tab_base.transform.FindChild("09_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = Scenes.Common.DataManager.cardInfoM(this.cardidList.ElementAt(scrollNum_)).card_level_max.ToString();
				// Material characters show 0. Other cards show growthTbl entry 5 minus entry 0, so
				// the table needs at least six entries.
				tab_base.transform.FindChild("10_CardExp_Panel/LabelS_NextLvValue").GetComponent<UILabel>().text = ((Scenes.Common.DataManager.cardIdToCharaInfo(this.cardidList.ElementAt(scrollNum_)).material_chara_flag == 1) ? "0" : (Scenes.Common.DataManager.growthTbl(this.cardidList.ElementAt(scrollNum_))[5] - Scenes.Common.DataManager.growthTbl(this.cardidList.ElementAt(scrollNum_))[0]).ToString());
				tab_base.transform.FindChild("11_Love_Panel/LabelS_LoveValue").GetComponent<UILabel>().text = "0";
				tab_base.transform.FindChild("12_MaxLove_Panel/LabelS_MaxLoveValue").GetComponent<UILabel>().text = cardListData.intimacy_max.ToString();
				// The love panel appears only for characters listed in the love card-group data;
				// all three hearts are first reset to the empty sprite.
				if (Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup.ContainsKey(cardListData.chara_id.ToString()))
				{
					tab_base.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(true);
					for (int i = 1; i <= 3; i++)
					{
						tab_base.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i.ToString()).gameObject.SetActive(true);
						tab_base.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i.ToString()).GetComponent<UISprite>().spriteName = "CardIcon_Heart_0";
					}
					// Finds the group whose first or second card id is this card. card_id_2 is
					// compared against the id cast to ushort. With no match cardGroupId stays 0.
					int cardGroupId = 0;
					using (global::System.Collections.Generic.List<string>.Enumerator groupKeys = Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[cardListData.chara_id.ToString()].Keys.ToList<string>().GetEnumerator())
					{
						while (groupKeys.MoveNext())
						{
							string groupKey = groupKeys.Current;
							if (Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[cardListData.chara_id.ToString()][groupKey].card_id_1 == this.cardidList.ElementAt(scrollNum_))
							{
								cardGroupId = (int)Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[cardListData.chara_id.ToString()][groupKey].cardgroup_id;
								break;
							}
							if (Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[cardListData.chara_id.ToString()][groupKey].card_id_2 == (int?)((ushort)this.cardidList.ElementAt(scrollNum_)))
							{
								cardGroupId = (int)Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[cardListData.chara_id.ToString()][groupKey].cardgroup_id;
								break;
							}
						}
					}
					// j starts at 1 and grows once per episode key, so it ends at episode count +
					// 1. Hearts from j up to 3 are hidden: with 2 episodes j is 3 and only
					// Img_Love03 is hidden, and with 3 or more none are.
					int j = 1;
					Scenes.Common.DataManager.lowFrequencyData.m_story_love_episode[cardListData.chara_id.ToString()][cardGroupId.ToString()].Keys.ToList<string>().ForEach(delegate(string k_)
					{
						j++;
					});
					while (j <= 3)
					{
						tab_base.transform.FindChild("13_Love_ImgPanel/Img_Love0" + j.ToString()).gameObject.SetActive(false);
						j++;
					}
				}
				else
				{
					tab_base.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(false);
				}
				// The spec text fetched here is kept as a format string and filled with the skill
				// effect or condition further down.
				tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString((uint)(8000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id));
				tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillName").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString((uint)(3000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id));
				tab_base.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillName").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString((uint)(5000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id));
				tab_base.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillSpec").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString((uint)(9000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id));
				ushort? skill_id = cardListData.skill_id;
				// No skill id, or a material or mob character, hides the skill type, level and
				// button; the name and spec labels stay set.
				if (skill_id == null || characterData.material_chara_flag == 1 || characterData.mob_chara_flag == 1)
				{
					tab_base.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(false);
					tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(false);
					tab_base.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(false);
				}
				else
				{
					tab_base.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(true);
					tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(true);
					tab_base.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(true);
					skill_id = cardListData.skill_id;
					int skillId = (int)skill_id.Value;
					tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue").GetComponent<UILabel>().text = "1";
					// Linear search of the skill master for the maximum skill level; if no entry
					// matches, the max label keeps its previous text.
					using (global::System.Collections.Generic.Dictionary<string, global::Common.Data.Server.SkillListData>.Enumerator skillEnum = Scenes.Common.DataManager.lowFrequencyData.m_skill.GetEnumerator())
					{
						while (skillEnum.MoveNext())
						{
							global::System.Collections.Generic.KeyValuePair<string, global::Common.Data.Server.SkillListData> skillPair = skillEnum.Current;
							ushort listSkillId = skillPair.Value.skill_id;
							skill_id = cardListData.skill_id;
							if (listSkillId == skill_id)
							{
								tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue/LabelS_MaxSkill/LabelS_MaxSkillValue").GetComponent<UILabel>().text = skillPair.Value.skill_level_max.ToString();
								break;
							}
						}
					}
					tab_base.transform.FindChild("14_Skill_Panel/Img_SkillType").GetComponent<UISprite>().spriteName = "CardIcon_Skill_" + this.main.skManager.getCagetoryID(skillId).ToString();
					string specFormat = tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text;
					// Level-1 skill info is looked up at skillId * 100 + 1 (skill 45 gives 4501).
					// Category 3 puts the condition into {0}; every other category puts the
					// effect.
					if (this.main.skManager.getSkillInfo(skillId * 100 + 1).category != 3)
					{
						tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = string.Format(specFormat, this.main.skManager.getSkillInfo(skillId * 100 + 1).effect);
					}
					else
					{
						tab_base.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = string.Format(specFormat, this.main.skManager.getSkillInfo(skillId * 100 + 1).condition);
					}
				}
				ushort? group_id = characterData.group_id;
				// Same gating as the skill panel: no group, or a material or mob character, hides
				// the group button and logo.
				if (group_id == null || characterData.material_chara_flag == 1 || characterData.mob_chara_flag == 1)
				{
					tab_base.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(false);
					tab_base.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(false);
				}
				else
				{
					tab_base.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(true);
					tab_base.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(true);
					group_id = characterData.group_id;
					int groupId = (int)group_id.Value;
					// The logo asset name pads the group id to three digits, so group 7 loads
					// "UnitLogo01_007".
					tab_base.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").GetComponent<UITexture>().mainTexture = (Scenes.Common.ResourceManager.load2("UnitLogo01_" + groupId.ToString("000")).LoadAsset("UnitLogo01_" + groupId.ToString("000"), typeof(UnityEngine.Texture)) as UnityEngine.Texture);
				}
				// Button handlers for the confirm window: key 8 closes it and sets _checkYes to
				// true, key 16 closes it and sets it to false. The window's close callback reads
				// this flag.
				global::System.Collections.Generic.Dictionary<int, global::System.Action> _yesno = new global::System.Collections.Generic.Dictionary<int, global::System.Action>
		{

			{
				8,
				delegate
				{
					Scenes.Common.WindowManager.close(this._scoutCheckWindowKey);
					this._checkYes = true;
				}
			},

			{
				16,
				delegate
				{
					Scenes.Common.WindowManager.close(this._scoutCheckWindowKey);
					this._checkYes = false;
				}
			}
		};
				LSE.enStr key = LSE.enStr.Scout_Scout_Crown_Window;
				this._scoutCheckWindowTitle = Scenes.Common.StringIchuManager.getString(LSE.enStr.Scout_Scout_Crown_WindowTitle);
				// The body text is built now from placeholders {0} to {4}: crowns needed, rarity
				// name, card name, character name and the user's current crowns. Later changes to
				// the crown count are not reflected until the page is built again.
				this._scoutCheckWindowBody = Scenes.Common.StringIchuManager.getString(key).Replace("{0}", this._crownNecessary.ToString()).Replace("{1}", Scenes.Common.Util.rarityName((ushort)cardListData.rarity)).Replace("{2}", PrideRia.StringManager.GetInstance().getString((uint)(2000000 + cardListData.chara_id * 1000 + cardListData.card_variation_id))).Replace("{3}", PrideRia.StringManager.GetInstance().getString((uint)(1000001 + cardListData.chara_id * 1000))).Replace("{4}", Scenes.Common.DataManager.userStatus.crown.ToString());
				// Splits _crownNecessary into digits for the sprite number, with -1 meaning the
				// digit is not shown. 250 gives 0, 5, 2, and 5 gives 5, -1, -1. Only the lowest
				// three digits are ever drawn.
				int onesDigit = -1;
				int tensDigit = -1;
				int hundredsDigit = -1;
				int crownRest = (int)this._crownNecessary;
				onesDigit = crownRest % 10;
				crownRest /= 10;
				if (this._crownNecessary >= 10)
				{
					tensDigit = crownRest % 10;
					crownRest /= 10;
					if (this._crownNecessary >= 100)
					{
						hundredsDigit = crownRest % 10;
					}
				}
				// btn1 is filled through the dictionary entry added above, so this must run after
				// the Add.
				this.tabManager[scrollNum_].btn1.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn07(Clone)").gameObject;
				this.tabManager[scrollNum_].btn1.word = this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Word").gameObject.GetComponent<UISprite>();
				this.tabManager[scrollNum_].btn1.sName = "Btn_07";
				this.tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagTrade";
				// On tap, errorCheck(false) on the scene object named "Scout" must pass before the
				// confirm window opens. main.del1 runs only if the yes handler set _checkYes.
				this.tabManager[scrollNum_].btn1.del = delegate
				{
					if (UnityEngine.GameObject.Find("Scout").GetComponent<Scenes.Menu.SubMenu.Scout.Scout>().errorCheck(false))
					{
						Scenes.Common.WindowManager.boxOpenId12(this._scoutCheckWindowKey, this._scoutCheckWindowTitle, this._scoutCheckWindowBody, Scenes.Common.WindowManager.scrollType.kScroll01, _yesno, delegate
						{
							if (this._checkYes)
							{
								this.main.del1();
							}
						}, null, null);
					}
				};
				// Both upper digits are switched on first so a reused button is reset, then any
				// digit marked -1 is hidden again.
				this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_2").gameObject.SetActive(true);
				this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_3").gameObject.SetActive(true);
				if (hundredsDigit != -1)
				{
					this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_3").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_TextNum" + hundredsDigit.ToString();
				}
				else
				{
					this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_3").gameObject.SetActive(false);
				}
				if (tensDigit != -1)
				{
					this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_2").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_TextNum" + tensDigit.ToString();
				}
				else
				{
					this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_2").gameObject.SetActive(false);
				}
				this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_07/Ctrl_Num/Num_1").gameObject.GetComponent<UISprite>().spriteName = "MenuCmn_TextNum" + onesDigit.ToString();
				// The button is toggled on with 1 when the user has at least the needed crowns and
				// with 0 otherwise, run as a coroutine on main.
				if (Scenes.Common.DataManager.userStatus.crown >= this._crownNecessary)
				{
					this.main.StartCoroutine(this.tabManager[scrollNum_].btn1.BtnToggle(1));
				}
				else
				{
					this.main.StartCoroutine(this.tabManager[scrollNum_].btn1.BtnToggle(0));
				}
				// The card-position collider is switched off after ScrollSetEnd, so it is off at
				// the end of this page's setup.
				ScrollSetEnd(scrollNum_, obj_);
				obj_.transform.FindChild("Obj/Ctrl_CardPos").GetComponent<UnityEngine.BoxCollider>().enabled = false;
			}
		}
	}
}
