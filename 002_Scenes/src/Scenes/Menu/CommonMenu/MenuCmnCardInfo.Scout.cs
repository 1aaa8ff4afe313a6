/*
 * Fills and drives one scrolling card-detail page per card when cards are viewed from a scout
 * screen, reading the card id and the computed stats at the same scroll index from cardidList and
 * cardStatusList. ScrollSet builds a MenuObj for the page in tabManager under its scroll index and
 * fills the illustration, stats, love-episode hearts, skill and group-skill panels, SD-character
 * icon and profile. Update is then called with the current index and rebinds the page's click
 * handlers: they are live only while main.nowInfo is true. ShareBtn renders the card to a JPG and
 * hands formatted text to ShareManager, and Terminate empties the shared lists and restores the
 * icon that ScrollSet reassigned.
 */
using System.Collections.Generic;
using Scenes.Common;
using Common.Data.Client;
using System.Linq;
using PrideRia;
using UnityEngine;
using Common.Data.Server;
using System.IO;
using System.Collections;
using Scenes.Menu.SubMenu.Scout;

namespace Scenes.Menu.CommonMenu
{
    public sealed partial class MenuCmnCardInfo : MonoBehaviour
    {
        partial class Scout : InfoCmn,ICardInfo
        {
            /// <summary>
            /// Owning MenuCmnCardInfo; supplies nowTab, iHaveCard, skManager, del1, the
            /// card-animation state and the MonoBehaviour that runs every coroutine started here.
            /// </summary>
            public MenuCmnCardInfo main { get; set;}

            /// <summary>
            /// scrollNum_ indexes cardidList and cardStatusList alike, so both must hold entries in
            /// the same order; the page setup runs between ScrollSetStart and ScrollSetEnd.
            /// </summary>
            public void ScrollSet(int scrollNum_,GameObject obj_)
            {
                ScrollSetStart(scrollNum_,obj_);

                // Each FindChild path is expected to exist under the instantiated prefab; a
                // missing child makes the following .gameObject access throw.
                var cardStatus = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_CardStatus(Clone)").gameObject;
                var chrProfile = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_ChrProfile(Clone)").gameObject;

                // cardrow is the master card row; charaId, despite its name, holds the character
                // info object that later supplies flags, group_id and chara_id.
                var cardrow = DataManager.cardInfoM(cardidList.ElementAt(scrollNum_));
                var charaId = DataManager.cardIdToCharaInfo(cardidList.ElementAt(scrollNum_));

                // タブ解除
                if(tabManager.ContainsKey(scrollNum_)){
                    // Dictionary.Add throws on a duplicate key, so an entry left from an earlier
                    // fill of the same index is dropped first. The new entry maps tab 1 to the
                    // status panel and its card panel and tab 2 to the profile and its panel, and
                    // it keeps the skill, group-skill and card-position buttons for Update to
                    // bind.
                    tabManager.Remove(scrollNum_);
                }
                //タブ格納
                tabManager.Add(scrollNum_,new MenuObj() {
                    dicTabList = new Dictionary<ushort, List<GameObject>>(){
                        {
                            1,new List<GameObject>(){
                                cardStatus,
                                obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)").gameObject
                            }
                        },
                        {
                            2,new List<GameObject>(){
                                chrProfile,
                                obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel02(Clone)").gameObject
                            }
                        },
                    },
                    btn1 = new MenuCmnBtn(),
                    btn2 = new MenuCmnBtn(),
                    btn3 = new MenuCmnBtn(),
                    nowTab = main.nowTab,
                    skillBtn = new MenuCmnBtn() {
                        game = cardStatus.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject
                    },
                    groupSkillBtn = new MenuCmnBtn() {
                        game = cardStatus.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject
                    },
                    cardPos = new MenuCmnBtn() {
                        game = obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject
                    },
                    gObject = obj_.transform.FindChild("Obj").gameObject
                });

                // イラスト
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(true);
                // The 512 image name is used both to load the bundle through load2 and as the
                // asset name inside it.
                obj_.transform.FindChild("Obj/Ctrl_CardPos/Img_Card").GetComponent<UITexture>().mainTexture = 
                    ResourceManager.load2(DataManager.cardIdTo512ImgFileName(cardidList.ElementAt(scrollNum_))).LoadAsset<Texture>(DataManager.cardIdTo512ImgFileName(cardidList.ElementAt(scrollNum_)));
                // String ids combine a base, chara_id*1000 and card_variation_id; chara_id 12 with
                // variation 3 gives 7012003. Ids stay distinct only while the variation is below
                // 1000.
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<LabelAttachString>().StringId = 
                    7000000+(cardrow.chara_id*1000)+cardrow.card_variation_id;
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<LabelAttachString>().enabled = true; 

                obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.SetActive(true);

                // The lock, album-reward and max icons start hidden; MaxChang_Icon may be shown
                // again further down for SD-character cards.
                obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);
                obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive(false);
                obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject.SetActive(false);
                // The NewIcon badge follows main.iHaveCard rather than any per-card value.
                obj_.transform.FindChild("Obj/Ctrl_CardPos/NewIcon").gameObject.SetActive(main.iHaveCard);

                cardStatus.transform.FindChild("Btn_Share").gameObject.SetActive(true);
                chrProfile.transform.FindChild("Btn_Share").gameObject.SetActive(true);

                //プロフィールタイトル
                cardStatus.transform.FindChild("LabelS_ChrProfile").GetComponent<LabelAttachString>().StringId = 11052;
                cardStatus.transform.FindChild("LabelS_ChrProfile").GetComponent<LabelAttachString>().enabled = true; 

                cardStatus.transform.FindChild("00_Img_Rarity").GetComponent<UISprite>().spriteName = Util.getRarityIconSpriteName(cardrow.rarity,cardrow.card_type);
                // Character names use base 1000001, so chara_id 12 resolves to 1012001; card names
                // below use 2000000 plus the variation.
                cardStatus.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().StringId = 1000001+(cardrow.chara_id*1000);
                cardStatus.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>().enabled = true;
                cardStatus.transform.FindChild("02_CardType_Panel/Img_Type").GetComponent<UISprite>().spriteName = "CardIcon_Type_"+cardrow.card_type;
                cardStatus.transform.FindChild("02_CardType_Panel/Sprite_Type").GetComponent<UISprite>().spriteName = "MenuCmn_Type_"+cardrow.card_type;
                cardStatus.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<LabelAttachString>().StringId = 2000000+(cardrow.chara_id*1000)+cardrow.card_variation_id;
                cardStatus.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<LabelAttachString>().enabled = true;

                // Stat values come from the precomputed status object at the same index, not from
                // the master row.
                cardStatus.transform.FindChild("04_Hp_Panel/LabelS_HpValue").GetComponent<UILabel>().text = cardStatusList.ElementAt(scrollNum_).hp().ToString();
                cardStatus.transform.FindChild("05_Wild_Panel/LabelS_WildValue").GetComponent<UILabel>().text = cardStatusList.ElementAt(scrollNum_).wild().ToString();
                cardStatus.transform.FindChild("06_Pop_Panel/LabelS_PopValue").GetComponent<UILabel>().text = cardStatusList.ElementAt(scrollNum_).pop().ToString();
                cardStatus.transform.FindChild("07_Cool_Panel/LabelS_CoolValue").GetComponent<UILabel>().text = cardStatusList.ElementAt(scrollNum_).cool().ToString();

                // Level is fixed at 1, with the maximum level taken from the master row, so the
                // page shows a card's starting values.
                cardStatus.transform.FindChild("08_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = "1";
                cardStatus.transform.FindChild("09_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text = DataManager.cardInfoM(cardidList.ElementAt(scrollNum_)).card_level_max.ToString();
                // Material characters show "0"; any other card shows growth-table element 5 minus
                // element 0, for example 300 and 0 give "300".
                cardStatus.transform.FindChild("10_CardExp_Panel/LabelS_NextLvValue").GetComponent<UILabel>().text = (DataManager.cardIdToCharaInfo(cardidList.ElementAt(scrollNum_)).material_chara_flag!=1)?(DataManager.growthTbl(cardidList.ElementAt(scrollNum_))[5] - DataManager.growthTbl(cardidList.ElementAt(scrollNum_))[0]).ToString():"0";

                // Affection is shown as 0 beside the card's intimacy_max.
                cardStatus.transform.FindChild("11_Love_Panel/LabelS_LoveValue").GetComponent<UILabel>().text = "0";
                cardStatus.transform.FindChild("12_MaxLove_Panel/LabelS_MaxLoveValue").GetComponent<UILabel>().text = cardrow.intimacy_max.ToString();

                // ストーリーが存在しないキャラは愛情度エピソード開放度はなし
                if(!DataManager.lowFrequencyData.m_story_love_cardgroup.ContainsKey(cardrow.chara_id.ToString())){
                    // The love-story tables are keyed by chara_id as a string; a character with no
                    // entry gets no heart panel at all.
                    cardStatus.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(false);
                }else{
                    // 愛情度エピソード　土台
                    cardStatus.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(true);
                    // All three hearts are switched on with the empty sprite first, so none stays
                    // hidden from an earlier fill of this page object.
                    for(int k = 1; k <= 3; k++){
                        cardStatus.transform.FindChild("13_Love_ImgPanel/Img_Love0"+k).gameObject.SetActive(true);
                        cardStatus.transform.FindChild("13_Love_ImgPanel/Img_Love0"+k).GetComponent<UISprite>().spriteName = "CardIcon_Heart_0";
                    }

                    // 該当カードのカードグループIDを取得
                    ushort cardGroupID = 0;
                    // Picks the first card group whose card_id_1 or card_id_2 equals this card; if
                    // none matches, cardGroupID stays 0 and the episode lookup below uses the key
                    // "0".
                    foreach(string p in DataManager.lowFrequencyData.m_story_love_cardgroup[cardrow.chara_id.ToString()].Keys.ToList()){
                        if(DataManager.lowFrequencyData.m_story_love_cardgroup[cardrow.chara_id.ToString()][p].card_id_1 == cardidList.ElementAt(scrollNum_)){
                            cardGroupID = DataManager.lowFrequencyData.m_story_love_cardgroup[cardrow.chara_id.ToString()][p].cardgroup_id;
                            break;
                        }
                        if(DataManager.lowFrequencyData.m_story_love_cardgroup[cardrow.chara_id.ToString()][p].card_id_2 == cardidList.ElementAt(scrollNum_)){
                            cardGroupID = DataManager.lowFrequencyData.m_story_love_cardgroup[cardrow.chara_id.ToString()][p].cardgroup_id;
                            break;
                        }
                    }

                    // 取得したカードグループIDからエピソード数を取得
                    int i = 1;
                    // i starts at 1 and rises once per episode, ending at count+1; the loop below
                    // then hides hearts count+1 through 3. With 2 episodes i is 3 and only
                    // Img_Love03 is hidden; with 0 all three are hidden, with 3 or more none.
                    DataManager.lowFrequencyData.m_story_love_episode[cardrow.chara_id.ToString()][cardGroupID.ToString()].Keys.ToList().ForEach(k_ => i++);

                    while(i<=3)
                    {
                        cardStatus.transform.FindChild("13_Love_ImgPanel/Img_Love0"+i).gameObject.SetActive(false);
                        i++;
                    }
                }

                //スキル
                cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = StringIchuManager.getString((uint)(8000000+(cardrow.chara_id*1000)+cardrow.card_variation_id));
                cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillName").GetComponent<UILabel>().text = StringIchuManager.getString((uint)(3000000+(cardrow.chara_id*1000)+cardrow.card_variation_id));
                cardStatus.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillName").GetComponent<UILabel>().text = StringIchuManager.getString((uint)(5000000+(cardrow.chara_id*1000)+cardrow.card_variation_id));
                cardStatus.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillSpec").GetComponent<UILabel>().text = StringIchuManager.getString((uint)(9000000+(cardrow.chara_id*1000)+cardrow.card_variation_id));
                
                // The skill icon, level and button are hidden when the card has no skill or the
                // character is flagged as material or mob.
                if(cardrow.skill_id == null || charaId.material_chara_flag == 1 || charaId.mob_chara_flag == 1)
                {
                    cardStatus.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(false);
                    cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(false);
                    cardStatus.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(false);
                }
                else
                {
                    cardStatus.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(true);
                    cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(true);
                    cardStatus.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(true);

                    // skill_id is nullable; the null case was handled above, so the cast is
                    // reached only with a value.
                    var skillId = (ushort)cardrow.skill_id;
                    // Skill level is shown as 1, matching the starting level shown above.
                    cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue").GetComponent<UILabel>().text = "1";

                    // Linear search of the skill table for the first row with this skill_id; if
                    // none matches, the max-level label keeps whatever text it already had.
                    foreach(var row in DataManager.lowFrequencyData.m_skill) { 
                        if(row.Value.skill_id== cardrow.skill_id){
                            cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue/LabelS_MaxSkill/LabelS_MaxSkillValue").GetComponent<UILabel>().text = row.Value.skill_level_max.ToString();
                            break;
                        }
                    }   

                    // スキルアイコン
                    cardStatus.transform.FindChild("14_Skill_Panel/Img_SkillType").GetComponent<UISprite>().spriteName = "CardIcon_Skill_"+main.skManager.getCagetoryID(skillId);

                    // スキル説明文
                    var str = cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text;
                    // skillId*100+1 selects the level-1 skill entry, for example skill 25 gives
                    // 2501. Category 3 fills the template with the condition value and every other
                    // category with the effect value.
                    switch(main.skManager.getSkillInfo(skillId*100+1).category){
                        case 3:
                            cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = 
                                string.Format(str,main.skManager.getSkillInfo(skillId*100+1).condition.ToString());
                            break;
                        default:
                            cardStatus.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = 
                                string.Format(str,main.skManager.getSkillInfo(skillId*100+1).effect.ToString());
                            break;                        
                    }
                }
                
                // Same gating as the skill panel, but on the character's group_id: with no group,
                // or for material and mob characters, the button and unit logo are hidden.
                if(charaId.group_id == null || charaId.material_chara_flag == 1 || charaId.mob_chara_flag == 1)
                {
                    cardStatus.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(false);
                    cardStatus.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(false);
                }
                else
                {
                    cardStatus.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(true);
                    cardStatus.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(true);

                    // group_id is nullable; the null case is excluded by the check above.
                    var grouID = (ushort)charaId.group_id;
                    // The group id is zero-padded to three digits for both bundle and asset name,
                    // so group 7 loads "UnitLogo01_007".
                    cardStatus.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").GetComponent<UITexture>().mainTexture = ResourceManager.load2("UnitLogo01_"+grouID.ToString("000")).LoadAsset<Texture>("UnitLogo01_"+grouID.ToString("000"));
                }

                //SDチャンガー表示
                obj_.transform.FindChild("Obj/Ctrl_CardPos/SdChr_Icon").gameObject.SetActive(false);
                // _maxIcon is kept so Terminate can restore its default sprite and hide it.
                _maxIcon = obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject;
                // Rarity 8 gets the GR sprite and rarity 7 the LE sprite; any other rarity shows
                // the icon with its current sprite.
                if(DataManager.cardIdToIsUniqueSdChr(DataManager.cardInfoM(cardidList.ElementAt(scrollNum_)).card_id)){
                    _maxIcon.SetActive(true);
                    if(cardrow.rarity == 8){
                        _maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
                    }else if(cardrow.rarity == 7){
                        _maxIcon.gameObject.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
                    }
                }

                // Fills the profile tab from the character id and its group id, which may be null.
                SetChrProfile(chrProfile,charaId.chara_id,charaId.group_id);

                //ボタン１
                this.tabManager[scrollNum_].btn1.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn01(Clone)").gameObject;
                // Button 1's word sprite sits under its Btn_01 child, whose name is also stored in
                // sName.
                this.tabManager[scrollNum_].btn1.word = this.tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_01/Btn01_Word").gameObject.GetComponent<UISprite>();
                this.tabManager[scrollNum_].btn1.sName = "Btn_01";

                this.tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagOk";

                // BtnToggle(1) runs as a coroutine on main, since this nested class cannot start
                // coroutines itself.
                main.StartCoroutine(this.tabManager[scrollNum_].btn1.BtnToggle(1));
                // The owner's del1 delegate is copied only when set; otherwise the button keeps
                // its default del.
                if(main.del1!=null){
                    this.tabManager[scrollNum_].btn1.del = main.del1;
                }

                // Update later fetches MenuButtonClickAction from both share buttons with
                // GetComponent, so the component has to be on them by then.
                Util.getComponentToObject<MenuButtonClickAction>(cardStatus.transform.FindChild("Btn_Share").gameObject);
                Util.getComponentToObject<MenuButtonClickAction>(chrProfile.transform.FindChild("Btn_Share").gameObject);
                
                // Runs after button 1 is fully assigned, since it configures the page's tab
                // buttons from this entry.
                tabManager[scrollNum_].SetTabBtn();

                ScrollSetEnd(scrollNum_,obj_);
            }

            /// <summary>
            /// Makes the Scout scene render the card, waits one frame, then captures the render
            /// camera's texture. The capture is written as a JPG at quality 95 to the same
            /// temporary-cache file on every share, overwriting the previous one.
            /// </summary>
            IEnumerator ShareBtn(int scrollNow_){
                GameObject.Find("Scout").GetComponent<Scenes.Menu.SubMenu.Scout.Scout>().CreateCardImage(cardidList.ElementAt(scrollNow_));
                yield return null;

                RenderTexChenger reCamera = GameObject.Find("Scout/UI Root Render/ReCamera").GetComponent<RenderTexChenger>();
                main.StartCoroutine( reCamera.makeTexture2D(tex_ =>
                {
                    byte[] imgbytes = tex_.EncodeToJPG(95);
                    File.WriteAllBytes(Application.temporaryCachePath + "/scoreResult.jpg",imgbytes);
                    
                    // Template 12811 gets five values: rarity name (10100 plus rarity), card name,
                    // character name, the string after profile_text_id, and 5000000 plus
                    // card_name_id. The completion callback is empty.
                    ShareManager.scoutShare(string.Format(StringIchuManager.getString(12811),
                                StringIchuManager.getString((uint)(10100+DataManager.cardInfoM(cardidList.ElementAt(scrollNow_)).rarity)),
                                StringIchuManager.getString((uint)(2000000+DataManager.cardIdToCharaInfo(cardidList.ElementAt(scrollNow_)).chara_id*1000+DataManager.cardInfoM(cardidList.ElementAt(scrollNow_)).card_variation_id)),
                                StringIchuManager.getString((uint)(1000001+DataManager.cardIdToCharaInfo(cardidList.ElementAt(scrollNow_)).chara_id*1000)),
                                StringIchuManager.getString(DataManager.cardIdToCharaInfo(cardidList.ElementAt(scrollNow_)).profile_text_id+1),
                                StringIchuManager.getString(5000000+DataManager.cardInfoM(cardidList.ElementAt(scrollNow_)).card_name_id)),()=>{});
                } ,false,false));
            }

            /// <summary>
            /// Clears the shared lists and sets them to null, so ScrollSet, Update and ShareBtn
            /// cannot be used again until they are refilled. _maxIcon must already have been
            /// assigned by ScrollSet.
            /// </summary>
            public void Terminate()
            {
                CmnTerminate();

                if(cardStatusList != null){cardStatusList.Clear(); cardStatusList = null;}
                if(cardidList != null){cardidList.Clear(); cardidList = null;}
                if(cardImage != null){cardImage.Clear(); cardImage = null;}

                // Restores the default sprite that ScrollSet may have replaced with an
                // SD-character sprite.
                _maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
                _maxIcon.SetActive(false);
            }

            /// <summary>
            /// Does nothing for an index that ScrollSet has not registered. The closures capture
            /// scrollNow_, so each handler acts on the card for the index given here.
            /// </summary>
            public void Update(int scrollNow_)
            {
                if(tabManager.ContainsKey(scrollNow_)){
                    // When main.nowInfo is true the skill, card and share buttons get working
                    // handlers; otherwise each gets an empty one, so taps do nothing.
                    if(main.nowInfo){

                        tabManager[scrollNow_].btn1.Click(null);

                        tabManager[scrollNow_].skillBtn.UniClick( () =>
                        {
                            // The first argument picks the skill window (true) or the group-skill
                            // window (false), always at level 1.
                            SkillWindow( true ,cardidList.ElementAt(scrollNow_),1 );
                        } );
                        tabManager[scrollNow_].groupSkillBtn.UniClick( () =>
                        {
                            SkillWindow( false , cardidList.ElementAt(scrollNow_) , 1);
                        } );

                        // While no enlarged card image is shown, tapping the card position plays
                        // the "In" animation for this card; once it is shown, tapping the animated
                        // card plays "Out", in both branches.
                        if(!main._imgCard){
                            tabManager[scrollNow_].cardPos.UniClick ( () => {
                                main.StartCoroutine(main.CardAnim("In",cardidList.ElementAt(scrollNow_)));
                            });
                        }else{
                            main._animcard.GetComponent<MenuButtonClickAction>().clickAction(() => {
                                main.StartCoroutine(main.CardAnim("Out",0));
                            });
                        }

                        tabManager[scrollNow_].gObject.transform.FindChild("Ctrl_info_Link/MenuCmn_CardStatus(Clone)/Btn_Share")
                        .gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => 
                        {
                           // Both share buttons start the same capture-and-share coroutine for
                           // this index.
                           main.StartCoroutine(ShareBtn(scrollNow_));
                        });

                        tabManager[scrollNow_].gObject.transform.FindChild("Ctrl_info_Link/MenuCmn_ChrProfile(Clone)/Btn_Share")
                        .gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => 
                        {
                           main.StartCoroutine(ShareBtn(scrollNow_));
                        });

                    }else{
                        tabManager[scrollNow_].btn1.Click(() => {
                        });

                        tabManager[scrollNow_].skillBtn.UniClick( () =>
                        {
                            
                        } );
                        tabManager[scrollNow_].groupSkillBtn.UniClick( () =>
                        {
                            
                        } );

                        if(!main._imgCard){
                            tabManager[scrollNow_].cardPos.UniClick ( () => {
                                
                            });
                        }else{
                            main._animcard.GetComponent<MenuButtonClickAction>().clickAction(() => {
                                main.StartCoroutine(main.CardAnim("Out",0));
                            });
                        }
                        
                        tabManager[scrollNow_].gObject.transform.FindChild("Ctrl_info_Link/MenuCmn_CardStatus(Clone)/Btn_Share")
                        .gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => 
                        {
                           
                        });

                        tabManager[scrollNow_].gObject.transform.FindChild("Ctrl_info_Link/MenuCmn_ChrProfile(Clone)/Btn_Share")
                        .gameObject.GetComponent<MenuButtonClickAction>().clickAction(() => 
                        {
                           
                        });

                    }

                    // Runs after the handlers are bound, whichever branch ran; a page flagged
                    // nowNoTouch then starts its NoTouchReset coroutine on main.
                    tabManager[scrollNow_].UpdateBtnTab();

                    if(tabManager[scrollNow_].nowNoTouch){
                        main.StartCoroutine(tabManager[scrollNow_].NoTouchReset());
                    }
                }
            }
        }
    }
}
