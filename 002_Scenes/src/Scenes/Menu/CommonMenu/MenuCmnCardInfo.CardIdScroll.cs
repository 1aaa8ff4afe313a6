/*
 * Fills one page of a scrolling card-info view with the starting data of the card at that page's
 * index in cardIdList. ScrollSet is wrapped between ScrollSetStart and ScrollSetEnd. It rebuilds
 * the page's tab and button entry in tabManager and stores the card's voice flag in voice, both
 * keyed by page index. It then writes master data, album flags, growth stats, love-rank hearts,
 * skill and group-skill text, SD icons and the character profile into child objects found by path.
 * Terminate clears and nulls the shared collections and resets _maxIcon, which only ScrollSet
 * assigns here, so at least one ScrollSet must run before Terminate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.Data.Server;
using PrideRia;
using Scenes.Common;
using Common.Data.Server.Common;


/// <summary>
/// MenuCmn標準メニュー [ カード情報画面 ]
/// </summary>
namespace Scenes.Menu.CommonMenu {
    public sealed partial class MenuCmnCardInfo : MonoBehaviour {

        /// <summary>
        /// カードID
        /// </summary>
        partial class CardId : InfoCmn, ICardInfo {

            /// <summary>
            /// スクロールAtWork
            /// </summary>
            /// <param name="scrollNum_"></param>
            /// <param name="obj_"></param>
            public void ScrollSet(int scrollNum_ , GameObject obj_) {
                //ページ設定
                ScrollSetStart(scrollNum_, obj_);

                // card__ is the master record for the card id at this page index, so scrollNum_
                // must be a valid index into cardIdList.
                var card__ = DataManager.cardInfoM ( cardIdList[ scrollNum_ ] );

                //オブジェクト取得
                var cardStatus__ = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_CardStatus(Clone)").gameObject;
                // cardStatus__ and chrProfile__ are the tab-1 and tab-2 content roots and are
                // reused throughout. Unity's FindChild returns null for a missing path, so a
                // renamed prefab child makes .gameObject throw here.
                var chrProfile__ = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_ChrProfile(Clone)").gameObject;

                // Page objects are reused as the list scrolls, so any entry left from an earlier
                // card on this index is discarded and a fresh MenuObj is built.
                if (tabManager.ContainsKey(scrollNum_))
                {
                    tabManager.Remove(scrollNum_);
                }
                // Tab 1 pairs the status view with panel 01 and tab 2 pairs the profile with panel
                // 02. nowTab is copied from main so a newly filled page opens on the tab the user
                // already chose. btn2 and btn3 stay empty here, and btn1 is filled only when the
                // card has a love voice.
                tabManager[scrollNum_] = new MenuObj()
                {
					dicTabList = new Dictionary<ushort, List<GameObject>>()
					{
						{ (ushort)1 , new List<GameObject>(){
										 cardStatus__,
										 obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)").gameObject,
                                      }
						},
						{ (ushort)2 , new List<GameObject>(){
										 chrProfile__,
										 obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel02(Clone)").gameObject,
                                      }
						}
					},
					btn1 = new MenuCmnBtn(),
					btn2 = new MenuCmnBtn(),
					btn3 = new MenuCmnBtn(),
					nowTab = main.nowTab,
					skillBtn = new MenuCmnBtn()
					{
						game = cardStatus__.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject,
					},
					groupSkillBtn = new MenuCmnBtn()
					{
						game = cardStatus__.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject,
					},
					cardPos = new MenuCmnBtn()
					{
						game = obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject
					},
					gObject = obj_.transform.FindChild("Obj").gameObject  //いつもの一致判定用
				};

                //ボイス判定
                if ( voice.ContainsKey ( scrollNum_ ) ) {
                    // Removing the old flag first lets the Add below succeed when this page index
                    // is filled again.
                    voice.Remove ( scrollNum_ );
                }
                // The stored flag later sets the starting toggle state of the voice button.
                voice.Add ( scrollNum_ , DataManager.OptionalIdVoice ( card__.card_id ) );

                //----------------------------------

                //イラスト情報
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(true);
                //カードイメージ
                obj_.transform.FindChild("Obj/Ctrl_CardPos/Img_Card").GetComponent<UITexture>().mainTexture = cardImage[card__.card_id];

                //イラストレーター情報
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<LabelAttachString>().StringId = 7000000 + card__.chara_id * 1000 + card__.card_variation_id;
                // The illustrator id packs chara and variation, e.g. chara_id 12 and variation 3
                // give 7000000 + 12000 + 3 = 7012003. Ids stay distinct per chara only while the
                // variation is below 1000.
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<LabelAttachString>().enabled = true;

                //カードの情報
                obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.SetActive(true);
                // The album reward container is shown for every card, but its icons are set only
                // if the card is found in the user's album below.
                obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive(true);

                //ロック関係
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);

                //「New！」表示/非表示
                if (main.iHaveCard)
                {
                    // The New icon follows main.iHaveCard, not anything in card__, so every page
                    // built while that flag is set shows it.
                    obj_.transform.FindChild("Obj/Ctrl_CardPos/NewIcon").gameObject.SetActive(true);
                }
                else
                {
                    obj_.transform.FindChild("Obj/Ctrl_CardPos/NewIcon").gameObject.SetActive(false);
                }

                //シェアボタン
                cardStatus__.transform.FindChild("Btn_Share").gameObject.SetActive(false);
                // Share buttons are hidden on both tabs for every card.
                chrProfile__.transform.FindChild("Btn_Share").gameObject.SetActive(false);

                //カードアルバム報酬達成
                foreach ( var cardAlbum__ in DataManager.userData.u_card_album) {
                    // Only the first album entry with this card_id sets the three icons. With no
                    // match they keep whatever state the reused page object already had.
                    if (cardAlbum__.Value.card_id == card__.card_id)
                    {
                        obj_.transform.FindChild("Obj/Ctrl_AlbumReward/Ctrl_Icon1").gameObject.SetActive((cardAlbum__.Value.card_level_max_flag == 1) ? true : false);
                        obj_.transform.FindChild("Obj/Ctrl_AlbumReward/Ctrl_Icon2").gameObject.SetActive((cardAlbum__.Value.intimacy_max_flag == 1) ? true : false);
                        obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject.SetActive((cardAlbum__.Value.max_awake_flag == 1) ? true : false);
                        break;
                    }
                }

                cardStatus__.transform.FindChild("LabelS_ChrProfile").GetComponent<LabelAttachString>().StringId = 11052;
                cardStatus__.transform.FindChild("LabelS_ChrProfile").GetComponent<LabelAttachString>().enabled = true;
                // The rarity sprite name comes from Util using both rarity and card_type.
                cardStatus__.transform.FindChild("00_Img_Rarity").GetComponent<UISprite>().spriteName = Util.getRarityIconSpriteName ( card__.rarity , card__.card_type );
                //カード名
                cardStatus__.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().StringId = 1000001 + card__.chara_id * 1000;
                // The character-name id ignores card_variation_id, so every variation of one chara
                // shows the same name, e.g. chara_id 12 gives 1012001.
                cardStatus__.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().enabled = true;

                //表記上の変更点
                cardStatus__.transform.FindChild("02_CardType_Panel/Img_Type").GetComponent<UISprite>().spriteName = "CardIcon_Type_" + card__.card_type.ToString();
                // Both sprites use the same card_type suffix with different prefixes, e.g.
                // card_type 2 gives "CardIcon_Type_2" and "MenuCmn_Type_2".
                cardStatus__.transform.FindChild("02_CardType_Panel/Sprite_Type").GetComponent<UISprite>().spriteName = "MenuCmn_Type_" + card__.card_type.ToString();

                //バリエーション名
                cardStatus__.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<LabelAttachString>().StringId = 2000000 + card__.chara_id * 1000 + card__.card_variation_id;
                // Unlike the name, the variation-name id includes card_variation_id, e.g. 2012003
                // for chara 12 and variation 3.
                cardStatus__.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<LabelAttachString>().enabled = true;

                //Hp
                cardStatus__.transform.FindChild("04_Hp_Panel/LabelS_HpValue").GetComponent<UILabel>().text = DataManager.growthTbl(card__.card_id)[1].ToString();

                //料理
                cardStatus__.transform.FindChild("05_Wild_Panel/LabelS_WildValue").GetComponent<UILabel>().text = (card__.wild_base + DataManager.growthTbl(card__.card_id)[2]).ToString();

                //舞踊
                cardStatus__.transform.FindChild("06_Pop_Panel/LabelS_PopValue").GetComponent<UILabel>().text = (card__.pop_base + DataManager.growthTbl(card__.card_id)[3]).ToString();

                //歌唱
                cardStatus__.transform.FindChild("07_Cool_Panel/LabelS_CoolValue").GetComponent<UILabel>().text = (card__.cool_base + DataManager.growthTbl(card__.card_id)[4]).ToString();

                //カードLv
                cardStatus__.transform.FindChild("08_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = "1";
                // The page shows starting values, not the user's progress. Level runs from 1 to
                // card_level_max, HP is growthTbl entry 1, and the three other stats are each base
                // value plus growthTbl entries 2 to 4.
                cardStatus__.transform.FindChild("09_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = ( card__.card_level_max ).ToString();
                if ( DataManager.cardIdToCharaInfo ( card__.card_id ).material_chara_flag == 0 ) {
                    // Exp to next level is growthTbl[5] minus growthTbl[0], e.g. 150 - 100 = 50.
                    // Material charas always show 0.
                    cardStatus__.transform.FindChild("10_CardExp_Panel/LabelS_NextLvValue").GetComponent<UILabel>().text = ( DataManager.growthTbl ( card__.card_id )[5] - DataManager.growthTbl ( card__.card_id )[0] ).ToString();
                } else {
                    cardStatus__.transform.FindChild("10_CardExp_Panel/LabelS_NextLvValue").GetComponent<UILabel>().text = "0";
                }

                //親密度Lv
                cardStatus__.transform.FindChild("11_Love_Panel/LabelS_LoveValue").GetComponent<UILabel>().text = "0";
                // Intimacy shows 0 out of the card's intimacy_max.
                cardStatus__.transform.FindChild("12_MaxLove_Panel/LabelS_MaxLoveValue").GetComponent<UILabel>().text = ( card__.intimacy_max ).ToString();
                //愛ランク
                if (DataManager.lowFrequencyData.m_story_love_cardgroup.ContainsKey(card__.chara_id.ToString()))
                {
                    // The heart panel is shown only for charas that have an entry in
                    // m_story_love_cardgroup, keyed by chara_id as a string.
                    cardStatus__.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(true);
                    //デフォルトが残っているので一度すべて初期化
                    for (int i = 1; i <= 3; i++)
                    {
                        cardStatus__.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i.ToString()).gameObject.SetActive(true);
                        cardStatus__.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i.ToString()).GetComponent<UISprite>().spriteName = "CardIcon_Heart_0";
                    }

                    // group stays 0 if no cardgroup lists this card. ForEach does not stop early,
                    // so if several groups match, the last one wins.
                    ushort group = 0;

                    DataManager.lowFrequencyData.m_story_love_cardgroup[card__.chara_id.ToString()].Keys.ToList().ForEach(groupk_ =>
                    {
                        // cardIdList.ElementAt(scrollNum_) picks the same element as
                        // cardIdList[scrollNum_] used elsewhere.
                        if (DataManager.lowFrequencyData.m_story_love_cardgroup[card__.chara_id.ToString()][groupk_].card_id_1 == cardIdList.ElementAt(scrollNum_))
                        {
                            group = DataManager.lowFrequencyData.m_story_love_cardgroup[card__.chara_id.ToString()][groupk_].cardgroup_id;
                        }

                        ushort? id__ = DataManager.lowFrequencyData.m_story_love_cardgroup[card__.chara_id.ToString()][groupk_].card_id_2;
                        // card_id_2 is optional, and a null entry never selects a group.
                        if ( id__ == cardIdList.ElementAt(scrollNum_) && id__ != null) {
                            group = DataManager.lowFrequencyData.m_story_love_cardgroup[card__.chara_id.ToString()][groupk_].cardgroup_id;
                        }
                    });

                    // i1 starts at 1 and ends at episode count + 1 for the chosen chara and group.
                    int i1 = 1;

                    DataManager.lowFrequencyData.m_story_love_episode[card__.chara_id.ToString()][group.ToString()].Keys.ToList().ForEach(k_ =>
                    {
                        i1++;
                    });

                    // Hearts from episode count + 1 up to 3 are hidden. For example, 2 episodes
                    // leave i1 = 3, which hides only Img_Love03, while 3 or more episodes hide
                    // none.
                    while (i1 <= 3)
                    {
						cardStatus__.transform.FindChild ( "13_Love_ImgPanel/Img_Love0" + i1.ToString() ).gameObject.SetActive ( false );
						i1 += 1;
                    }
                }
                //存在しないときはOffでいい
                else {
                    cardStatus__.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(false);
                }

                //取得したスキルの名前を表示
                cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillName").GetComponent<UILabel>().text =
                    StringIchuManager.getString( 3000000 + ( uint )card__.chara_id * 1000 + card__.card_variation_id );

                // The skill spec text is a format template, which is filled in below when the card
                // has a skill.
                cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text =
                    StringIchuManager.getString ( 8000000 + ( uint )card__.chara_id * 1000 + card__.card_variation_id);

                cardStatus__.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillName").GetComponent<UILabel>().text =
                    StringIchuManager.getString(5000000 + (uint)card__.chara_id * 1000 + card__.card_variation_id);

                cardStatus__.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillSpec").GetComponent<UILabel>().text =
                    StringIchuManager.getString(9000000 + (uint)card__.chara_id * 1000 + card__.card_variation_id);

                // The skill icon, level and button are hidden when there is no skill_id, or when
                // the chara is a material or mob chara.
                if ( !card__.skill_id.HasValue || DataManager.cardIdToCharaInfo ( card__.card_id ).material_chara_flag == 1 || DataManager.cardIdToCharaInfo ( card__.card_id ).mob_chara_flag == 1) {
                    cardStatus__.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(false);
                    cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(false);
                    cardStatus__.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(false);
                }
                else{
                    cardStatus__.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(true);
                    cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(true);
                    cardStatus__.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(true);

                    var skillId__ = ( ushort )card__.skill_id;

                    cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue").GetComponent<UILabel>().text = "1"; //取得時は必ず１です
                    // The max skill level comes from the first m_skill entry with this skill_id.
                    // If none matches, the label keeps its previous text.
                    foreach ( var skill__ in DataManager.lowFrequencyData.m_skill ) {
                        if ( skill__.Value.skill_id == card__.skill_id ) {
                            cardStatus__.transform.FindChild ( "14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue/LabelS_MaxSkill/LabelS_MaxSkillValue" ).GetComponent<UILabel> ().text = skill__.Value.skill_level_max.ToString ();
                            break;
                        }
                    }

                    //-----------------------------------------------------

                    cardStatus__.transform.FindChild("14_Skill_Panel/Img_SkillType").GetComponent<UISprite>().spriteName =
                        "CardIcon_Skill_" + main.skManager.getCagetoryID(skillId__ );

                    // The template set above is read back from the label so its placeholder can be
                    // filled with one value from skill info.
                    var txt__ = cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text;
                    // Skill info is looked up by skillId__ * 100 + 1, e.g. skill 45 gives 4501.
                    // Category 3 fills the template with condition, and every other category fills
                    // it with effect.
                    switch (main.skManager.getSkillInfo(skillId__ * 100 + 1).category)
                    {
                        default:
                            cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = string.Format(txt__, main.skManager.getSkillInfo(skillId__ * 100 + 1).effect);
                            break;
                        case 3:
                            cardStatus__.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = string.Format(txt__, main.skManager.getSkillInfo(skillId__ * 100 + 1).condition);
                            break;
                    }

                    cardStatus__.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(true);
                }

                // 固有グループ(MOB以外or アイドルマテリアル以外)
                if ( !DataManager.cardIdToCharaInfo ( card__.card_id ).group_id.HasValue || DataManager.cardIdToCharaInfo ( card__.card_id ).material_chara_flag == 1 || DataManager.cardIdToCharaInfo ( card__.card_id ).mob_chara_flag == 1) {
                    // The group-skill button and unit logo are hidden when the chara has no
                    // group_id or is a material or mob chara.
                    cardStatus__.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(false);
                    cardStatus__.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(false);
                } else {
                    cardStatus__.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(true);
                    cardStatus__.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(true);
                    // The group id is read again via cardIdList[scrollNum_], the same id card__
                    // was loaded from.
                    ushort ugId__ = (ushort)DataManager.cardIdToCharaInfo(cardIdList[scrollNum_]).group_id;
                        // The logo asset name pads the group id to three digits, e.g. group 7
                        // gives "UnitLogo01_007".
                        cardStatus__.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").GetComponent<UITexture>().mainTexture = (Texture)ResourceManager.load2("UnitLogo01_" + ugId__.ToString("000")).LoadAsset("UnitLogo01_" + ugId__.ToString("000"), typeof(Texture));
                }

                //SDキャラ
				var _sdChrIcon = obj_.transform.FindChild ( "Obj/Ctrl_CardPos/SdChr_Icon" ).gameObject;
				// _maxIcon is a field so Terminate can reset it. Each call overwrites it, so
				// Terminate resets only the icon of the page filled last.
				_maxIcon = obj_.transform.FindChild ( "Obj/Ctrl_CardPos/MaxChang_Icon" ).gameObject;
                if (DataManager.cardIdToIsUniqueSdChr(card__.card_id))
                {
                    bool isMax__ = false;   //限界突破済み判定
                    foreach (var uCard__ in DataManager.userData.u_card_album)
                    {
                        if (uCard__.Value.card_id == card__.card_id)
                        {
                            // Max awakening is read from the first album entry for this card and
                            // is false when the card is absent.
                            isMax__ = (uCard__.Value.max_awake_flag == 1) ? true : false;
                            break;
                        }
                    }

					// For unique SD cards this overrides the album-based MaxChang_Icon state set
					// earlier, so the icon is always shown.
					_maxIcon.SetActive ( true );

                    // When awakened, the SD icon shows the rarity sprite (8 gives GR, 7 gives LE).
                    // Otherwise that sprite goes onto _maxIcon and the SD icon is hidden. Other
                    // rarities leave the sprites unchanged.
                    if (isMax__)
                    {
						if ( !_sdChrIcon.gameObject.activeSelf ) {
							_sdChrIcon.SetActive ( true );
						}
                        if (card__.rarity == 8)
                        {
                            _sdChrIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
                        }
                        else if (card__.rarity == 7)
                        {
                            _sdChrIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
                        }
                    }
                    else
                    {
                        if (card__.rarity == 8)
                        {
							_maxIcon.GetComponent<UISprite> ().spriteName = "CardIcon_SdChrGR";
                        } else if (card__.rarity == 7)
                        {
							_maxIcon.GetComponent<UISprite> ().spriteName = "CardIcon_SdChrLE";
                        }
						_sdChrIcon.SetActive ( false );
                    }
                }
                else
                {
					// For other cards only the SD icon is hidden, and _maxIcon keeps the state
					// from the album loop.
					_sdChrIcon.SetActive ( false );
                }

                //プロフィール情報
                SetChrProfile(chrProfile__, card__.chara_id, DataManager.cardIdToCharaInfo(card__.card_id).group_id);

                //ボイス再生ボタン
                if ( DataManager.isHaveLoveVoice ( card__.card_id ) ) {
                    // btn1 becomes the voice button only for cards with a love voice. Otherwise it
                    // stays the empty button created above.
                    this.tabManager[scrollNum_].btn1.sName = "Btn_03";
                    var m_btn = this.tabManager[scrollNum_].btn1;
                    m_btn.game = obj_.transform.FindChild ( "Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn03(Clone)" ).gameObject;
                    m_btn.word = m_btn.game.transform.FindChild ( "Btn_03/Btn03_Word" ).gameObject.GetComponent<UISprite> ();
                    m_btn.word.spriteName = "MenuCmn_TagVoice";
                    // The edited button is written back into the page's entry.
                    this.tabManager[scrollNum_].btn1 = m_btn;

                    // The toggle starts at 1 when the voice flag stored for this page is true and
                    // at 0 otherwise.
                    main.StartCoroutine ( this.tabManager[scrollNum_].btn1.BtnToggle ( voice[scrollNum_] ? 1 : 0 ) );
                }

                // SetTabBtn runs after btn1 may have been configured, so it sees the final
                // buttons.
                tabManager[scrollNum_].SetTabBtn();

                //ページ設定
                ScrollSetEnd(scrollNum_, obj_);
            }
            /// <summary>
            /// 終了処理
            /// </summary>
            public void Terminate() {
                // Common cleanup runs first. Then the collections are emptied and nulled, so any
                // later ScrollSet on this instance fails on the null cardIdList.
                CmnTerminate();
                
                voice.Clear ();
                voice = null;

                this.cardIdList.Clear();
                this.cardIdList = null;
                this.cardImage.Clear();
                this.cardImage = null;
				// ScrollSet may have replaced the max icon's sprite with a rarity sprite, so it is
				// restored to "CardIcon_MaxChang" and hidden.
				_maxIcon.GetComponent<UISprite> ().spriteName = "CardIcon_MaxChang";
				_maxIcon.SetActive ( false );
            }
        }

    }
}
