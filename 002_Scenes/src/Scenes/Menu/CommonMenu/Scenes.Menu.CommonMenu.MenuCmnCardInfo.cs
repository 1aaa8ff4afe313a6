/*
 * Fills one scroll slot of a card information list with one card's data, and releases the shared
 * state when the list closes. ScrollSet takes a slot index and the slot's object. It resolves the
 * card through cardNoList and records that slot's tab and button entry in tabManager and its voice
 * flag in voice. It then writes labels, sprites and textures under obj_ by hierarchy path. Which
 * buttons are wired depends on main.constScene, main.noLock and main's delegates. Terminate clears
 * the common state and the collections, and resets the icon that the last ScrollSet stored in
 * _maxIcon.
 */
using System.Linq;

#region Scenes.Menu.CommonMenu.MenuCmnCardInfo
namespace Scenes.Menu.CommonMenu
{
	public sealed partial class MenuCmnCardInfo : UnityEngine.MonoBehaviour
	{
		private partial class CardNo : MenuCmnCardInfo.InfoCmn, MenuCmnCardInfo.ICardInfo
		{
					/// <summary>
					/// スクロールセットアップ
					/// </summary>
					/// <param name="scrollNum_">上から数えて何個目のスクロールか？</param>
					/// <param name="obj_">対象とするオブジェクト（インフォメーション1つ）</param>
					public void ScrollSet(System.Int32 scrollNum_, global::UnityEngine.GameObject obj_)
					{
						// ScrollSetStart here and ScrollSetEnd at the end bracket all per-slot
						// work, so new setup belongs between the two calls.
						ScrollSetStart(scrollNum_, obj_);
						
						//		カード情報取得
						var playercard = global::Scenes.Common.DataManager.cardInfo(this.cardNoList.ElementAt(scrollNum_));
						// Both lookups use the same card number. playercard supplies stats, ids,
						// rarity and skill; havecard supplies per-copy values such as level,
						// intimacy, awake and favorite flags. scrollNum_ must be a valid index
						// into cardNoList, or ElementAt throws.
						var havecard = global::Scenes.Common.DataManager.hardCardInfo(this.cardNoList.ElementAt(scrollNum_));
						// tab1 receives every status label below, and tab2 is passed to
						// SetChrProfile; both also go into the tab map.
						var tab1=obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_CardStatus(Clone)").gameObject;
						var tab2=obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_ChrProfile(Clone)").gameObject;
						
						{
							// A slot index can be filled again, so its old entry is removed first
							// to let Add succeed.
							if (this.tabManager.ContainsKey(scrollNum_))
							{
								this.tabManager.Remove(scrollNum_);
							}
							// Tab 1 pairs the status view with panel 01, and tab 2 pairs the
							// profile view with panel 02. nowTab starts at defaultTab. btn1 to
							// btn3 start empty and are filled by the scene switch and the lock
							// setup further down.
							this.tabManager.Add(scrollNum_, new MenuCmnCardInfo.InfoCmn.MenuObj()
							{
								dicTabList = new System.Collections.Generic.Dictionary<System.UInt16,System.Collections.Generic.List<global::UnityEngine.GameObject>>{
							{1, new global::System.Collections.Generic.List<global::UnityEngine.GameObject>{tab1,obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)").gameObject}},
							{2, new global::System.Collections.Generic.List<global::UnityEngine.GameObject>{tab2,obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel02(Clone)").gameObject}}
						},
								btn1 = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn(),
								btn2 = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn(),
								btn3 = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn(),
								nowTab = this.defaultTab,
								skillBtn = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn()
								{
									game = tab1.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject,
								},
								groupSkillBtn = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn()
								{
									game = tab1.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject,
								},
								cardPos = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn()
								{
									game = obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject,
								},
								gObject = obj_.transform.FindChild("Obj").gameObject
							});
						}
						// Same replace-then-add pattern as tabManager. The stored OptionalIdVoice
						// result later chooses between the voice and voice DL tag sprites.
						if (this.voice.ContainsKey(scrollNum_))
						{
							this.voice.Remove(scrollNum_);
						}
						this.voice.Add(scrollNum_,global::Scenes.Common.DataManager.OptionalIdVoice(playercard.card_id));
						//		画像を表示するオブジェクトを切り替える
						obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(true);

						//		カード画像を登録
						obj_.transform.FindChild("Obj/Ctrl_CardPos/Img_Card").GetComponent<UITexture>().mainTexture = this.cardImage[this.cardNoList.ElementAt(scrollNum_)];

						//		イラストレーター名を登録
						obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<global::PrideRia.LabelAttachString>().StringId = 7000000 + playercard.chara_id * 1000 + global::Scenes.Common.DataManager.cardInfoM(havecard.card_id).card_variation_id;
						// The illustrator id is 7000000 + chara_id * 1000 + variation id, so
						// chara_id 12 with variation 3 gives 7012003. Here the variation comes
						// from cardInfoM of havecard's card_id, while the card name below uses
						// playercard's variation.
						obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<global::PrideRia.LabelAttachString>().enabled = true;

						//		カード関連ボタンを表示
						obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.SetActive(true);
						// The lock icon is hidden here and shown again a few lines below; its
						// sprite is chosen near the end from favorite_flag.
						obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);
						
						// The album reward block and both share buttons are hidden for every card
						// in this view.
						obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive(false);

						tab1.transform.FindChild("Btn_Share").gameObject.SetActive(false);
						tab2.transform.FindChild("Btn_Share").gameObject.SetActive(false);

						
						// Initial visibility comes from max_awake_flag. The unique SD character
						// branch further down may show this icon anyway and change its sprite.
						obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject.SetActive(havecard.max_awake_flag == 1 ? true : false);
						// NewIcon follows main.iHaveCard, which is the same for every slot.
						obj_.transform.FindChild("Obj/Ctrl_CardPos/NewIcon").gameObject.SetActive(this.main.iHaveCard);
						obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(true);

						// ▼ステータス▽
						// ▼ ここから カードステータス画面の設定																		
						// キャラプロフィール1
						tab1.transform.FindChild("LabelS_ChrProfile").GetComponent<PrideRia.LabelAttachString>().StringId = 11052;
						// The profile label uses the fixed string id 11052.
						tab1.transform.FindChild("LabelS_ChrProfile").GetComponent<global::PrideRia.LabelAttachString>().enabled = true;
						// レアリティ表示
						tab1.transform.FindChild("00_Img_Rarity").GetComponent<UISprite>().spriteName = global::Scenes.Common.Util.getRarityIconSpriteName(playercard.rarity, playercard.card_type);
						// 名前
						tab1.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<PrideRia.LabelAttachString>().StringId = 1000001 + playercard.chara_id * 1000;
						// Name id is 1000001 + chara_id * 1000, e.g. chara_id 12 gives 1012001.
						tab1.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<global::PrideRia.LabelAttachString>().enabled = true;
						// タイプ
						tab1.transform.FindChild("02_CardType_Panel/Img_Type").GetComponent<UISprite>().spriteName =
							"CardIcon_Type_" + playercard.card_type;
						// Both sprite names append card_type, e.g. type 2 gives CardIcon_Type_2
						// and MenuCmn_Type_2.
						tab1.transform.FindChild("02_CardType_Panel/Sprite_Type").GetComponent<UISprite>().spriteName =
							"MenuCmn_Type_" + playercard.card_type;
						// カード名
						tab1.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<global::PrideRia.LabelAttachString>().StringId = 2000000 + playercard.chara_id * 1000 + playercard.card_variation_id;
						// Card name id is 2000000 + chara_id * 1000 + card_variation_id, e.g. 12
						// and 3 give 2012003.
						tab1.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<global::PrideRia.LabelAttachString>().enabled = true;

						// HP
						tab1.transform.FindChild("04_Hp_Panel/LabelS_HpValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.hp());
						// Wild
						tab1.transform.FindChild("05_Wild_Panel/LabelS_WildValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.wild());
						// Pop
						tab1.transform.FindChild("06_Pop_Panel/LabelS_PopValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.pop());
						// Cool
						tab1.transform.FindChild("07_Cool_Panel/LabelS_CoolValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.cool());

						// カードLv
						tab1.transform.FindChild("08_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = System.Convert.ToString(havecard.card_level);
						// The current level comes from havecard and the cap from playercard.
						tab1.transform.FindChild("09_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.card_level_max);
						// Exp to the next level is shown only when the level is below the cap and
						// the character is not a material character. Otherwise the label reads 0;
						// for example, level 50 with cap 50 gives 0.
						tab1.transform.FindChild("10_CardExp_Panel/LabelS_NextLvValue").GetComponent<UILabel>().text =
							((havecard.card_level < playercard.card_level_max) && (global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).material_chara_flag == 0)) // 最大レベル（カード）より小さい場合
							? System.Convert.ToString(global::Scenes.Common.DataManager.cardLevelUpExpValue(havecard.card_no))                   // 次まで
							: "0";

						// 仲良し度
						tab1.transform.FindChild("11_Love_Panel/LabelS_LoveValue").GetComponent<UILabel>().text = System.Convert.ToString(havecard.intimacy);
						// The intimacy value is per copy, while its maximum comes from the card
						// data.
						tab1.transform.FindChild("12_MaxLove_Panel/LabelS_MaxLoveValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.intimacy_max);

						// 仲良し度のハートの上限表示
						if (global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup.ContainsKey(playercard.chara_id.ToString()))
						{
							// 初期値の表示

							tab1.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(true);
							// All three hearts are first shown with the empty sprite. The episode
							// pass then fills some of them, and unused slots are hidden
							// afterwards.
							for (int i = 1; i <= 3; i++)
							{
								tab1.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i).gameObject.SetActive(true);
								tab1.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i).GetComponent<UISprite>().spriteName = "CardIcon_Heart_0";
							}

							// カードグループを探す
							ushort group = 0;
							// Finds the card group whose card_id_1 or card_id_2 equals this card.
							// If none matches, group stays 0, and key "0" is used for the episode
							// lookup.
							foreach (var key in global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[playercard.chara_id.ToString()].Keys.ToList())
							{
								if (global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[playercard.chara_id.ToString()][key].card_id_1 == playercard.card_id)
								{
									group = global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[playercard.chara_id.ToString()][key].cardgroup_id;
									break;
								}
								else if (global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[playercard.chara_id.ToString()][key].card_id_2 == playercard.card_id)
								{
									group = global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_cardgroup[playercard.chara_id.ToString()][key].cardgroup_id;
									break;
								}
							}

							// 仲良し度が到達した表示
							int j = 1;
							// Episodes are walked in the order of the key list, one heart slot per
							// episode, with j counting slots from 1. A heart turns filled when
							// intimacy has reached that episode's open_intimacy. E.g. two episodes
							// opening at 100 and 300 with intimacy 150 fill heart 1, leave heart 2
							// empty, and j ends at 3.
							global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_episode[playercard.chara_id.ToString()][group.ToString()].Keys.ToList().ForEach(delegate (string k_)
							{
								if (global::Scenes.Common.DataManager.lowFrequencyData.m_story_love_episode[playercard.chara_id.ToString()][group.ToString()][k_].open_intimacy <= havecard.intimacy)
								{
									tab1.transform.FindChild("13_Love_ImgPanel/Img_Love0" + j).GetComponent<UISprite>().spriteName = "CardIcon_Heart_1";
								}
								j++;
							});

							// Slots beyond the episode count are hidden; with two episodes j is 3,
							// so heart 3 is hidden.
							while (j <= 3)
							{
								tab1.transform.FindChild("13_Love_ImgPanel/Img_Love0" + j).gameObject.SetActive(false);
								j++;
							}
						}
						else
						{
							// A character with no love card group entry gets no heart panel at
							// all.
							tab1.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(false);
						}

						//		スキル名設定
						tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillName").GetComponent<UILabel>().text = global::Scenes.Common.StringIchuManager.getString(3000000u + playercard.chara_id * 1000u + playercard.card_variation_id);
						// Skill ids follow the same chara_id * 1000 + variation pattern on bases
						// 3000000 and 8000000. The spec text set here is read back later and used
						// as a format string.
						tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = global::Scenes.Common.StringIchuManager.getString(8000000u + playercard.chara_id * 1000u + playercard.card_variation_id);

						// Group skill name and spec use bases 5000000 and 9000000 with the same
						// pattern.
						tab1.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillName").GetComponent<UILabel>().text = global::Scenes.Common.StringIchuManager.getString(5000000u + playercard.chara_id * 1000u + playercard.card_variation_id);
						tab1.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillSpec").GetComponent<UILabel>().text = global::Scenes.Common.StringIchuManager.getString(9000000u + playercard.chara_id * 1000u + playercard.card_variation_id);

						//		エキストラカードの場合はスキル情報を非表示
						if (playercard.skill_id == null || global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).material_chara_flag == 1 || global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).mob_chara_flag == 1)
						{
							// With no skill id, or for a material or mob character, the skill type
							// icon, level and button are hidden. The name and spec labels keep the
							// text set above.
							tab1.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(false);
							tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(false);
							tab1.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(false);
						}
						else
						{
							tab1.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(true);
							tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(true);
							tab1.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(true);

							// skill_id is nullable; this cast is reached only after the null check
							// above.
							var skillId = (int)playercard.skill_id;

							// スキルレベルを設定
							tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue").GetComponent<UILabel>().text = System.Convert.ToString(playercard.skill_level());
							// The max skill level comes from the first m_skill entry with this
							// skill id. If none matches, that label keeps whatever text it already
							// had.
							foreach (var k in global::Scenes.Common.DataManager.lowFrequencyData.m_skill)
							{
								if (k.Value.skill_id == playercard.skill_id)
								{
									tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue/LabelS_MaxSkill/LabelS_MaxSkillValue").GetComponent<UILabel>().text = System.Convert.ToString(k.Value.skill_level_max);
									break;
								}
							}

							// スキルのタイプ表示
							tab1.transform.FindChild("14_Skill_Panel/Img_SkillType").GetComponent<UISprite>().spriteName = "CardIcon_Skill_" + this.main.skManager.getCagetoryID(skillId);

							// スキルのテキスト
							var skillText = tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text;

							// Skill info is keyed by skill id * 100 + skill level, e.g. skill 45
							// at level 3 gives 4503. Category 3 fills the spec placeholder with
							// the condition value, and every other category fills it with the
							// effect value.
							if (this.main.skManager.getSkillInfo(skillId * 100 + (int)playercard.skill_level()).category != 3)
							{
								var skillPlus = this.main.skManager.getSkillInfo(skillId * 100 + (int)playercard.skill_level()).effect;
								tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text =
									string.Format(skillText, skillPlus);
							}
							else
							{
								var skillPlus = this.main.skManager.getSkillInfo(skillId * 100 + (int)playercard.skill_level()).condition;
								tab1.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text =
									string.Format(skillText, skillPlus);
							}
						}
						//		グループの表示

						if (global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).group_id == null || global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).material_chara_flag == 1 || global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).mob_chara_flag == 1)
						{
							// The group skill button and logo follow the same exclusions as the
							// skill panel, using the character's group_id instead of skill_id.
							tab1.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(false);
							tab1.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(false);
						}
						else
						{
							// The logo name pads the group id to three digits, e.g. group 7 gives
							// UnitLogo01_007. The same name is passed to load2 and to LoadAsset.
							var gId = (int)global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).group_id;
							tab1.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").GetComponent<UITexture>().mainTexture = global::Scenes.Common.ResourceManager.load2("UnitLogo01_" + gId.ToString("000")).LoadAsset("UnitLogo01_" + gId.ToString("000"), typeof(UnityEngine.Texture)) as UnityEngine.Texture;
							tab1.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(true);
							tab1.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(true);
						}

						// ▲ ここまで カードステータス画面の設定																		
						// ▲ステータス▽
					
						var sdIcon = obj_.transform.FindChild("Obj/Ctrl_CardPos/SdChr_Icon").gameObject;
						// _maxIcon is a field so that Terminate can reach it. Each call overwrites
						// it, so it holds the icon of the last slot set up.
						_maxIcon = obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject;
						
						// カード画像上のアイコン
						_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
						// Cards with a unique SD character always show the max icon. When the card
						// is fully awakened, the separate SD icon is shown with a rarity sprite.
						// Otherwise the max icon itself takes the SD sprite and the SD icon is
						// hidden. Rarity 8 picks GR and 7 picks LE, and other rarities keep the
						// sprite already set.
						if (global::Scenes.Common.DataManager.cardIdToIsUniqueSdChr(playercard.card_id))
						{
							var isCardMax = (havecard.max_awake_flag == 1 ? true : false);
							_maxIcon.SetActive(true);
			
							if (isCardMax)
							{
								if (!sdIcon.gameObject.activeSelf)
								{
									sdIcon.SetActive(true);
								}
			
								if (playercard.rarity == 8)
								{
									sdIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
								}
								else if (playercard.rarity == 7)
								{
									sdIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
								}
							}
							else
							{
								if (playercard.rarity == 8)
								{
									_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
								}
								else if (playercard.rarity == 7)
								{
									_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
								}
								sdIcon.SetActive(false);
							}
						}
						else
						{
							// Other cards get the default max sprite and no SD icon; the max icon
							// keeps the visibility set from max_awake_flag.
							_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
							sdIcon.SetActive(false);
						}

						// The profile view is filled from the character id and its nullable group
						// id.
						SetChrProfile(tab2, playercard.chara_id, global::Scenes.Common.DataManager.cardNoToCharaInfo(havecard.card_no).group_id);
						switch (this.main.constScene)
						{
							// In scene 5030, btn1 gets the OK tag and del1. btn2 becomes the voice
							// button only when the card has a love voice; otherwise btn2 is
							// cleared and the break leaves the switch early.
							case 5030:
								tabManager[scrollNum_].btn1.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn01(Clone)").gameObject;
								tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_01/Btn01_Word").gameObject.GetComponent<UISprite>();
								tabManager[scrollNum_].btn1.sName = "Btn_01";
								tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagOk";
								// The toggle coroutine runs on main, so it is tied to main's
								// lifetime rather than to this object.
								this.main.StartCoroutine(tabManager[scrollNum_].btn1.BtnToggle(1));
								// del1 and del2 are copied only when set, so a null delegate
								// leaves the button's del as it was.
								if (this.main.del1 != null)
								{
									tabManager[scrollNum_].btn1.del = this.main.del1;
								}

								if (!global::Scenes.Common.DataManager.isHaveLoveVoice(playercard.card_id))
								{
									tabManager[scrollNum_].btn2.game = null;
									tabManager[scrollNum_].btn2.del = null;
									break;
								}
								
								tabManager[scrollNum_].btn2.sName = "Btn_03";
								tabManager[scrollNum_].btn2.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02/MenuCmn_Btn03(Clone)").gameObject;
								tabManager[scrollNum_].btn2.word = tabManager[scrollNum_].btn2.game.transform.FindChild("Btn_03/Btn03_Word").gameObject.GetComponent<UISprite>();

								if (this.main.del2 != null)
								{
									tabManager[scrollNum_].btn2.del = this.main.del2;
								}

								// The voice flag stored earlier picks the tag sprite; false gives
								// the DL variant.
								if (this.voice[scrollNum_])
								{
									tabManager[scrollNum_].btn2.word.spriteName = "MenuCmn_TagVoice";
								}
								else
								{
									tabManager[scrollNum_].btn2.word.spriteName = "MenuCmn_TagVoiceDL";
								}
								
								break;
							
							// In these scenes btn1 becomes the voice button, or is cleared when
							// the card has no love voice, and btn2 is left untouched. Any other
							// constScene value wires neither button here.
							case 5011:
							case 5020:
							case 5021:
							case 5031:
							case 5040:
							case 5050:
							
								if (!global::Scenes.Common.DataManager.isHaveLoveVoice(playercard.card_id))
								{
									tabManager[scrollNum_].btn1.game = null;
									tabManager[scrollNum_].btn1.del = null;
								}
								else
								{
									tabManager[scrollNum_].btn1.sName = "Btn_03";
									tabManager[scrollNum_].btn1.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn03(Clone)").gameObject;
									tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_03/Btn03_Word").gameObject.GetComponent<UISprite>();
									this.main.StartCoroutine(tabManager[scrollNum_].btn1.BtnToggle(1));
									
									if (this.main.del1 != null)
									{
										tabManager[scrollNum_].btn1.del = this.main.del1;
									}

									if (this.voice[scrollNum_])
									{
										tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagVoice";
									}
									else
									{
										tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagVoiceDL";
									}
								}
								break;
						}

						//		ロックボタンの設定
						var iconName = (havecard.favorite_flag == 1) ? "1" : "0";
						// A favorite_flag of 1 gives CardIcon_Lock_1, and any other value gives
						// CardIcon_Lock_0. The same suffix selects btn3's sprite.
						obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.GetComponent<UISprite>().spriteName =
							"CardIcon_Lock_" + iconName;

						// When main.noLock is set, btn3 stays empty and only the lock icon is
						// shown.
						if (!this.main.noLock)
						{
							tabManager[scrollNum_].btn3.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn03/MenuCmn_Btn04(Clone)").gameObject;
							tabManager[scrollNum_].btn3.word = tabManager[scrollNum_].btn3.game.transform.FindChild("Btn_04").gameObject.GetComponent<UISprite>();
							tabManager[scrollNum_].btn3.sName = "Btn_04";
							tabManager[scrollNum_].btn3.word.spriteName = "MenuCmn_Btn12_" + iconName;
						}

						//		スクロールのためのパネル設定
						tabManager[scrollNum_].SetTabBtn();

						// SetTabBtn just above is called after every button in the entry has been
						// assigned. ScrollSetEnd then closes the work begun with ScrollSetStart.
						ScrollSetEnd(scrollNum_, obj_);
					}
					
					
					/// <summary>
					/// 全ウィンドウを初期化する
					/// </summary>
					public void Terminate()
					{
						// Common teardown runs first. Each collection is then cleared and its
						// reference dropped, and the null checks skip collections already
						// released.
						CmnTerminate();

						if (this.cardNoList != null)
						{
							this.cardNoList.Clear();
							this.cardNoList = null;
						}

						if (this.voice != null)
						{
							this.voice.Clear();
							this.voice = null;
						}

						if (this.cardImage != null)
						{
							this.cardImage.Clear();
							this.cardImage = null;
						}
                        
						// The icon from the last ScrollSet call gets its default sprite back and
						// is hidden. This step relies on ScrollSet having set _maxIcon.
						_maxIcon.GetComponent<global::UISprite>().spriteName = "CardIcon_MaxChang";
						_maxIcon.SetActive(false);
					}
		}
	}
}
#endregion
