/*
 * Fills one scroll slot of the card-info pager with a card that can be exchanged for tickets in
 * the shop. It looks up child objects by path, registers the slot in tabManager, and writes art,
 * names, stats, skill and group-skill text into the status panel. It scans the player's card album
 * and owned cards to set level-max, love-max, ownership and awakening state, which pick the reward
 * banner's icons and colors. It then builds a yes/no confirmation window, draws the ticket cost as
 * digit sprites on the exchange button, and enables the button only when owned tickets cover the
 * cost. ScrollSetStart opens the per-slot setup and ScrollSetEnd closes it; fields such as
 * _hiddenObjectList, _maxIcon and the window strings are overwritten on each call, so they hold
 * the slot set most recently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server;
using static LSE;
using PrideRia;
using Scenes.Common;
using Scenes.Menu.SubMenu.Shop;
using UnityEngine;

namespace Scenes.Menu.CommonMenu
{
	public sealed partial class MenuCmnCardInfo : MonoBehaviour
	{
		#region internal class定義
		/// <summary>
		/// カード情報表示 通常時
		/// </summary>
		private partial class SelectiveGift : InfoCmn, ICardInfo
		{
			#region Publicメソッド
			/// <summary>
			/// 表示スクロール毎の表示設定
			/// </summary>
			/// <param name="scrollNum_">スクロールの位置</param>
			/// <param name="obj_">スクロール位置のオブジェクト</param>
			public void ScrollSet(int scrollNum_, GameObject obj_)
			{
				// Opens the shared per-slot setup; ScrollSetEnd near the end of this method closes
				// it, so all slot-specific changes happen between the two calls.
				ScrollSetStart(scrollNum_, obj_);

				GameObject obTab1 = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_CardStatus(Clone)").gameObject;
				_tab1Object = obTab1;
				_scoutObject = obj_;
				// A new list is built on every call, so objects hidden for an earlier slot are not
				// carried over; the entries are deactivated later, after the rest of the panel is
				// set up.
				_hiddenObjectList = new List<GameObject>();

				//非表示にするオブジェクトをリストにする
				_hiddenObjectList.Add( obTab1.transform.FindChild("Btn_Share").gameObject );
				_hiddenObjectList.Add( obTab1.transform.FindChild("Btn_Switching").gameObject );
				_hiddenObjectList.Add( obTab1.transform.FindChild("LabelS_ChrProfile").gameObject );
				_hiddenObjectList.Add( obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_ChrProfile(Clone)").gameObject );
				_hiddenObjectList.Add( obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/TitlePanel02").gameObject );

				// Card and character master data are looked up by the id at position scrollNum_ in
				// _cardidList; _cardStatusList is read at the same position below, so both lists
				// must stay in the same order.
				CardListData cardinfo	  = DataManager.cardInfoM( _cardidList.ElementAt(scrollNum_) );
				CharaInfoListData charainfo = DataManager.cardIdToCharaInfo( _cardidList.ElementAt(scrollNum_) );
				// Dictionary.Add throws on a key that already exists, so any entry left by an
				// earlier call for this slot is removed before the new one is added.
				if(tabManager.ContainsKey(scrollNum_))
				{
					tabManager.Remove(scrollNum_);
				}
				// Tab 1 groups the status panel with its background panel; btn1 starts empty and
				// is filled in near the end, after this entry exists.
				tabManager.Add(scrollNum_,new MenuCmnCardInfo.InfoCmn.MenuObj
				{
					dicTabList = new Dictionary<ushort, List<GameObject>>()
					{
						{1, new List<GameObject>() 					// 一行目表示
							{					
								obTab1,											// カード情報(通常時)
								obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)").gameObject,	// カード情報(通常時)の背景
							}
						},
					},
					btn1 = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn(),
					nowTab = main.nowTab,
					skillBtn = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn
					{
						game = obTab1.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject,
					},
					groupSkillBtn = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn
					{
						game = obTab1.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject,
					},
					cardPos = new MenuCmnCardInfo.InfoCmn.MenuCmnBtn
					{
						game = obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject,
					},
					gObject = obj_.transform.FindChild("Obj").gameObject,
				});

				//各パーツ表示
				LabelAttachString helpIllust = obj_.transform.FindChild( "Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator" ).GetComponent<LabelAttachString>();

				// The illustrator label's StringId is composed below, e.g. chara_id 12 and
				// card_variation_id 3 give 7000000 + 12000 + 3 = 7012003.
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(true);

				//カードのテクスチャ設定
				obj_.transform.FindChild("Obj/Ctrl_CardPos/Img_Card").GetComponent<UITexture>().mainTexture
					= ResourceManager.load2(DataManager.cardIdTo512ImgFileName( _cardidList.ElementAt(scrollNum_) ))
					.LoadAsset( DataManager.cardIdTo512ImgFileName( _cardidList.ElementAt(scrollNum_) ), typeof(Texture)) as Texture;

				//カード画像イラストレータ名の設定 +charaName + cardVariation
				helpIllust.StringId = 7000000 + cardinfo.chara_id * 1000 + cardinfo.card_variation_id;

				helpIllust.enabled = true;

				obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.SetActive(true);
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);						//カードロックアイコン非表示
				// The other album banner is hidden here, while Ctrl_AlbumReward2 is shown further
				// down and carries the reward icons.
				obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive( false );												//未開放バナー非表示
				// The NEW badge follows main.iHaveCard as it stands when this slot is set.
				obj_.transform.FindChild("Obj/Ctrl_CardPos/NewIcon").gameObject.SetActive(main.iHaveCard);

				//非表示リストにあるオブジェクトを非表示、テーブル情報を表示
				for(int i = 0; i < _hiddenObjectList.Count; i++)
				{
					// Hides the share and switching buttons, the profile label and panel, and the
					// second title panel that were collected above.
					_hiddenObjectList[i].SetActive(false);
				}

				//詳細画面へ遷移
				obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)/Panel").GetComponent<BoxCollider>().enabled = false;

				//カード換装進度表示用アイコン
				_maxIcon = obj_.transform.FindChild("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject;
				// Hidden by default; the album scan and the unique-SD branch below may show it
				// again.
				_maxIcon.SetActive(false);

				//好感度MAX表示(SD絵)
				GameObject objSdChr = obj_.transform.FindChild("Obj/Ctrl_CardPos/SdChr_Icon").gameObject;

				//獲得報酬表示バナーオブジェクトを取得
				GameObject obCardAlbum = obj_.transform.FindChild("Obj/Ctrl_AlbumReward2").gameObject;
				obCardAlbum.SetActive(true);

				//カード獲得情報の取得
				foreach(var album in DataManager.userData.u_card_album)
				{
					//消費チケット枚数計算用カード情報検索
					if(album.Value.card_id == cardinfo.card_id)
					{
						// Runs on this card's own album entry and copies its intimacy and level
						// max flags into the banner state.
						_loveMax  = ( album.Value.intimacy_max_flag     == 1 );
						_levelMax = ( album.Value.card_level_max_flag   == 1 );
						// _cardHave becomes kPossession if any owned card has this id, otherwise
						// kNotPoss; this loop assigns only those two states.
						foreach(var have in DataManager.haveCardList)
						{
							if(have.Value.card_id == cardinfo.card_id)
							{
								//所持済み
								_cardHave = CardHaveState.kPossession;
							}
						}
						//未所持
						if(_cardHave != CardHaveState.kPossession)
						{
							_cardHave = CardHaveState.kNotPoss;
						}
					}

					//換装先カードのステータスを入手
					if(album.Value.card_id == cardinfo.awake_card_id && null != cardinfo.awake_card_id)
					{
						//換装済みならアイコンを変更
						if(album.Value.awake_flag == 1)
						{
							// Applies to the awakening target's entry; the max flag is checked
							// after the awake flag, so kMaxChange wins when both are 1.
							_cardChange = CardChangeState.kChangeDone;
						}

						//換装最大なら表示を変更
						if(album.Value.max_awake_flag == 1)
						{
							_cardChange = CardChangeState.kMaxChange;
						}

						// The loop goes on past the awake target card's entry, so this card's own
						// entry still sets _loveMax, _levelMax and _cardHave wherever it appears.
						continue;
					}

					//自身の換装情報(換装先のIDをもっていない場合)
					if(album.Value.card_id == cardinfo.card_id && null == cardinfo.awake_card_id)
					{
						// Used only when the card has no awakening target: its own entry decides
						// the max-change icon and the change state, and the break ends the scan,
						// since the block above already handled the same entry in this iteration.
						_maxIcon.SetActive((album.Value.max_awake_flag == 1));

						//換装済みならアイコンを変更
						if(album.Value.awake_flag == 1)
						{
							_cardChange = CardChangeState.kChangeDone;
						}

						//換装最大なら表示を変更
						if(album.Value.max_awake_flag == 1)
						{
							_cardChange = CardChangeState.kMaxChange;
						}
						break;
					}
				}

				//コンプリート報酬表示バナーフラグ設定
				if(_levelMax)
				{
					//Lv最大
					obCardAlbum.transform.FindChild( "Ctrl_Icon1/Reward02" )
					.gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
				}
				else
				{
					//Lv未達成
					obCardAlbum.transform.FindChild( "Ctrl_Icon1/Reward02" )
					.gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
				}
				// Same color scheme as the level icon: index 0 when the max is reached, index 1
				// when it is not.
				if(_loveMax)
				{
					//好感度MAX
					obCardAlbum.transform.FindChild( "Ctrl_Icon2/Reward03" )
					.gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
				}
				else
				{
					//好感度未達成
					obCardAlbum.transform.FindChild( "Ctrl_Icon2/Reward03" )
					.gameObject.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
				}

				GameObject obCardState = obCardAlbum.transform.FindChild( "Ctrl_Icon3/Icon" ).gameObject;		//カード所持状況表示
				GameObject obCardChang = obCardAlbum.transform.FindChild( "Ctrl_Icon4/Icon" ).gameObject;		//カード換装状況表示

				//バナーのカード所持状況表示
				switch(_cardHave)
				{
					// Not possessed and unregistered uses the same sprite as kNotPoss but color
					// index 1.
					case CardHaveState.kNotPossUnregistered:
						obCardState.GetComponent<UISprite>().spriteName = "CardIcon_Reward_5_0";
						obCardState.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
						break;
						
					case CardHaveState.kNotPoss:
						obCardState.GetComponent<UISprite>().spriteName = "CardIcon_Reward_5_0";
						obCardState.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
						break;

					case CardHaveState.kPossession:
						obCardState.GetComponent<UISprite>().spriteName = "CardIcon_Reward_5_1";
						obCardState.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
						break;
				}

				//バナーのカード換装状況表示
				switch(_cardChange)
				{
					// Not changed shows the change icon in color index 1; done and max use index
					// 0, and max also switches to a different sprite.
					case CardChangeState.kNotChange:
						obCardChang.GetComponent<UISprite>().spriteName = "CardIcon_Reward_4";
						obCardChang.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 1;
						break;
							
					case CardChangeState.kChangeDone:
						obCardChang.GetComponent<UISprite>().spriteName = "CardIcon_Reward_4";
						obCardChang.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
						break;

					case CardChangeState.kMaxChange:
						obCardChang.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
						obCardChang.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = 0;
						break;
				}
				//好感度MAX表示(SD絵)
				if(DataManager.cardIdToIsUniqueSdChr(cardinfo.card_id))
				{
					//獲得済み カードのMAXフラグを表示
					bool maxFlag = false;
					// Looks up this card's own album entry again only to read max_awake_flag; it
					// stays false when no entry matches.
					foreach(var album in DataManager.userData.u_card_album)
					{
						if(album.Value.card_id == cardinfo.card_id)
						{
							maxFlag = ( album.Value.max_awake_flag   == 1 );
							break;
						}
					}
					// For unique-SD cards the max icon is always shown, which overrides the state
					// set by the album scan above.
					_maxIcon.SetActive(true);
					// With the max flag set, the SD character icon is shown with a sprite picked
					// by rarity (8 or 7); otherwise the rarity sprite goes onto the max icon and
					// the SD icon is hidden. Other rarities keep whatever sprite the icon already
					// has.
					if(maxFlag)
					{
						//遷移表示
						if(!objSdChr.gameObject.activeSelf)
						{
							objSdChr.SetActive(true);
						}
						if(cardinfo.rarity == 8)
						{
							objSdChr.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
						}
						else if(cardinfo.rarity == 7)
						{
							objSdChr.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
						}
					}
					else
					{
						//換装情報表示
						if(cardinfo.rarity == 8)
						{
							_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
						}
						else if(cardinfo.rarity == 7)
						{
							_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
						}
						objSdChr.SetActive(false);
					}
				}
				else
				{
					//遷移表示
					objSdChr.SetActive(false);
				}


				//遷移用プレートに情報表示
				LabelAttachString objChrProfile			= obTab1.transform.FindChild("LabelS_ChrProfile").GetComponent<LabelAttachString>();				//「キャラクターについて」文字
				UISprite objRarity						= obTab1.transform.FindChild("00_Img_Rarity").GetComponent<UISprite>();								//レアリティ
				LabelAttachString objChrName			= obTab1.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<LabelAttachString>();	//カードキャラ名
				UISprite objCardType					= obTab1.transform.FindChild("02_CardType_Panel/Img_Type").GetComponent<UISprite>();				//バナー上 カードタイプ
				UISprite objCardTypePnl					= obTab1.transform.FindChild("02_CardType_Panel/Sprite_Type").GetComponent<UISprite>();				//パネル左側 カードタイプ
				LabelAttachString objCardName			= obTab1.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<LabelAttachString>();	//カード名
				UILabel objHp							= obTab1.transform.FindChild("04_Hp_Panel/LabelS_HpValue").GetComponent<UILabel>();						//HP
				UILabel objWild							= obTab1.transform.FindChild("05_Wild_Panel/LabelS_WildValue").GetComponent<UILabel>();					//WILD
				UILabel objPop							= obTab1.transform.FindChild("06_Pop_Panel/LabelS_PopValue").GetComponent<UILabel>();					//POP
				UILabel objCool							= obTab1.transform.FindChild("07_Cool_Panel/LabelS_CoolValue").GetComponent<UILabel>();					//COOL
				UILabel objMaxLv						= obTab1.transform.FindChild("08_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>();					//最大レベル

				UILabel objCardLv						= obTab1.transform.FindChild("09_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>();					//カードレベル
				UILabel objNextExp						= obTab1.transform.FindChild("10_CardExp_Panel/LabelS_NextLvValue").GetComponent<UILabel>();			//次のレベルまで
				UILabel objCardLvLove					= obTab1.transform.FindChild("11_Love_Panel/LabelS_LoveValue").GetComponent<UILabel>();					//親密度
				UILabel objMaxlove						= obTab1.transform.FindChild("12_MaxLove_Panel/LabelS_MaxLoveValue").GetComponent<UILabel>();			//親密度MAX
				// objSkillName is the LabelS_SkillSpec label; its text is set from the string
				// table further down and then used as a format string.
				UILabel objSkillName    				= obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>();				//スキル効果

				//「キャラクターについて」文字セット
				objChrProfile.StringId								= 11052;

				//レアリティ画像設定
				objRarity.enabled									= true;
				// The rarity icon's sprite name depends on both rarity and card type.
				objRarity.spriteName								= Util.getRarityIconSpriteName(cardinfo.rarity, cardinfo.card_type);

				//カードキャラ名設定 + charaName
				objChrName.StringId									= 1000001 + cardinfo.chara_id * 1000;
				objChrName.enabled									= true;

				// Sprite names are the prefix plus the card type number, e.g. card_type 2 gives
				// "CardIcon_Type_2" and "MenuCmn_Type_2".
				objCardType.spriteName								= "CardIcon_Type_" +  cardinfo.card_type;	//+ cardType
				objCardTypePnl.spriteName							= "MenuCmn_Type_" +  cardinfo.card_type;	//+ cardType

				//カード名設定 + charaName + cardVariation
				objCardName.StringId								= 2000000 + cardinfo.chara_id * 1000 + cardinfo.card_variation_id;
				objCardName.enabled									= true;

				//HP Wild Pop Cool
				objHp.text											= _cardStatusList.ElementAt(scrollNum_).hp().ToString();
				// All four stats come from the status entry at the same position as the card id.
				objWild.text										= _cardStatusList.ElementAt(scrollNum_).wild().ToString();
				objPop.text											= _cardStatusList.ElementAt(scrollNum_).pop().ToString();
				objCool.text										= _cardStatusList.ElementAt(scrollNum_).cool().ToString();

				//カードレベル設定
				objMaxLv.text										= "1";
				// Reads the card master again for the same id that cardinfo already holds.
				objCardLv.text										= DataManager.cardInfoM( _cardidList.ElementAt(scrollNum_) ).card_level_max.ToString(); 

				//次のレベルまでの必要経験値設定
				if (DataManager.cardIdToCharaInfo(_cardidList.ElementAt(scrollNum_)).material_chara_flag != 1)
					objNextExp.text = ( DataManager.growthTbl( _cardidList.ElementAt(scrollNum_) )[ 5 ] // Lv5累積EXP
						- DataManager.growthTbl( _cardidList.ElementAt(scrollNum_) )[ 0 ]).ToString(); // Lv1初期EXP
				//*経験値が入手出来ないカードは0を表示
				else
					objNextExp.text = "0";

				//親密度設定
				objCardLvLove.text									= "0";
				// The current love value is always shown as 0; the maximum comes from the card
				// master.
				objMaxlove.text										= cardinfo.intimacy_max.ToString();

				//好感度ストーリーカード存在判別
				if (DataManager.lowFrequencyData.m_story_love_cardgroup.ContainsKey(cardinfo.chara_id.ToString()))
				{
					// Shows the heart panel and resets all three heart images to the empty sprite
					// before the surplus ones are hidden below.
					obTab1.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(true);
					for (int i = 1; i <= 3; i++)
					{
						obTab1.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i).gameObject.SetActive(true);
						obTab1.transform.FindChild("13_Love_ImgPanel/Img_Love0" + i).GetComponent<UISprite>().spriteName = "CardIcon_Heart_0";
					}
					// Stays 0 when no group in this character's list names this card.
					ushort cGroupId = 0;

					//タブのカードの配布シナリオがあるグループIDをみつける
					foreach (var episode in DataManager.lowFrequencyData.m_story_love_cardgroup[cardinfo.chara_id.ToString()].Keys.ToList())
					{
						// A group matches when the card is its card_id_1, or its card_id_2 when
						// that field is set; the first match ends the search.
						if (DataManager.lowFrequencyData.m_story_love_cardgroup[cardinfo.chara_id.ToString()][episode].card_id_1 == _cardidList.ElementAt(scrollNum_))
						{
							cGroupId = DataManager.lowFrequencyData.m_story_love_cardgroup[cardinfo.chara_id.ToString()][episode].cardgroup_id;
							break;
						}
						else if(DataManager.lowFrequencyData.m_story_love_cardgroup[cardinfo.chara_id.ToString()][episode].card_id_2 == _cardidList.ElementAt(scrollNum_) &&
							DataManager.lowFrequencyData.m_story_love_cardgroup[cardinfo.chara_id.ToString()][episode].card_id_2 != null)
						{
							cGroupId = DataManager.lowFrequencyData.m_story_love_cardgroup[cardinfo.chara_id.ToString()][episode].cardgroup_id;
							break;
						}
					}

					//そのグループID以下に設定があるかいなか三か所
					int imgNum = 1;
					// imgNum ends as 1 plus the number of episodes in the group, e.g. one episode
					// gives 2, so hearts 02 and 03 are hidden and only 01 stays; three or more
					// episodes hide none.
					DataManager.lowFrequencyData.m_story_love_episode[cardinfo.chara_id.ToString()][cGroupId.ToString()].Keys.ToList().ForEach(k_ =>
						{
							imgNum ++;
						});

					
					//存在しなければ追加表示を止める
					while(imgNum <= 3)
					{
						obTab1.transform.FindChild("13_Love_ImgPanel/Img_Love0"+ imgNum).gameObject.SetActive(false);
						imgNum ++;
					}
				}
				else
				{
					// Characters without a love-story card group get no heart panel at all.
					obTab1.transform.FindChild("13_Love_ImgPanel").gameObject.SetActive(false);
				}

				//スキル 設定
				//スキル効果設定
				obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text = StringIchuManager.getString(8000000u + cardinfo.chara_id * 1000u + cardinfo.card_variation_id);
				//スキル名設定
				obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillName").GetComponent<UILabel>().text = StringIchuManager.getString(3000000u + cardinfo.chara_id * 1000u + cardinfo.card_variation_id);
				//グループ名設定
				obTab1.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillName").GetComponent<UILabel>().text = StringIchuManager.getString(5000000u + cardinfo.chara_id * 1000u + cardinfo.card_variation_id);
				//グループ効果設定
				obTab1.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillSpec").GetComponent<UILabel>().text = StringIchuManager.getString(9000000u + cardinfo.chara_id * 1000u + cardinfo.card_variation_id);

				//取り巻きかどうか
				if (cardinfo.skill_id == null || 
					charainfo.material_chara_flag == 1 ||
					charainfo.mob_chara_flag == 1)
				{
					// Cards with no skill id, or characters flagged as material or mob, hide the
					// skill type icon, the skill level and the skill button.
					obTab1.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(false);
					obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(false);
					obTab1.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(false);
				}
				else
				{
					obTab1.transform.FindChild("14_Skill_Panel/Img_SkillType").gameObject.SetActive(true);
					obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive(true);
					obTab1.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject.SetActive(true);

					// Reading .Value is reached only in this branch, where skill_id has already
					// been checked against null.
					int spec = cardinfo.skill_id.Value;

					//デフォルト値は1に
					obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue").GetComponent<UILabel>().text = "1";
					// The level label is fixed at 1; the max level is taken from the first skill
					// row whose id matches, and stays unchanged if none does.
					foreach (var skill in DataManager.lowFrequencyData.m_skill)
					{
						if (skill.Value.skill_id == cardinfo.skill_id)
						{
							obTab1.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue/LabelS_MaxSkill/LabelS_MaxSkillValue").GetComponent<UILabel>().text = skill.Value.skill_level_max.ToString();
							break;
						}
					}

					//スキルカテゴリーの紐付けによってアイコンを変更する
					obTab1.transform.FindChild("14_Skill_Panel/Img_SkillType").GetComponent<UISprite>().spriteName = "CardIcon_Skill_" + main.skManager.getCagetoryID(spec).ToString();

					//スキル効果
					string skillspec = objSkillName.text;

					// The skill info key is built as spec * 100 + 1, e.g. skill_id 45 gives 4501;
					// category 3 puts that skill's condition into the format string, and any other
					// category puts its effect.
					int categoryId = main.skManager.getSkillInfo(spec * 100 + 1).category;
					if (categoryId == 3)
					{
						objSkillName.text = String.Format(skillspec, main.skManager.getSkillInfo(spec * 100 + 1).condition);
					}
					else
					{
						objSkillName.text = String.Format(skillspec, main.skManager.getSkillInfo(spec * 100 + 1).effect);
					}
				}

				//グループスキル
				if (!charainfo.group_id.HasValue ||
					charainfo.material_chara_flag == 1 ||
					charainfo.mob_chara_flag == 1)
				{
					// The same material and mob rules as the skill panel apply, and a missing
					// group_id also hides the group button and the unit logo.
					obTab1.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(false);
					obTab1.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(false);
				}
				else
				{
					obTab1.transform.FindChild("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive(true);
					// The logo asset name pads the group id to three digits, e.g. group 7 loads
					// "UnitLogo01_007".
					obTab1.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive(true);

					//ユニットロゴ調整
					int v = charainfo.group_id.Value;

					//ユニットロゴ説明
					obTab1.transform.FindChild("15_GroupSkill_Panel/Img_UnitLogp01").GetComponent< UITexture >().mainTexture
						= ResourceManager.load2( "UnitLogo01_" + v.ToString("000") ).LoadAsset( "UnitLogo01_" + v.ToString("000"), typeof(Texture) ) as Texture;
				}

				//カード換装UI
				Dictionary<int, Action> _yesno = new Dictionary<int, Action>();
				// Both actions close the confirmation window and record the choice in _checkYes,
				// which the window's closing callback reads.
				_yesno.Add(8, ()=>
					{
						WindowManager.close(_kExchangeCheckWindowKey);
						_checkYes = true;
					});
				_yesno.Add(16, ()=>
					{
						WindowManager.close(_kExchangeCheckWindowKey);
						_checkYes = false;
					});

				//カード交換確認ウィンドウの文言セット
				_exchangeCheckWindowTitle = StringIchuManager.getString(enStr.Shop_Shop_GorgeousChange_WindowTitle);
				// Placeholders are filled in this order: tickets needed, rarity name, card name,
				// character name, tickets owned.
				_exchangeCheckWindowBody  = Util.replaceMulti(StringIchuManager.getString(enStr.Shop_Shop_GorgeousChange_Window), new string[]
					{
						_ticketNecessary.ToString(),
						Util.rarityName(cardinfo.rarity),
						StringManager.GetInstance().getString(2000000u + cardinfo.chara_id * 1000u + cardinfo.card_variation_id),
						StringManager.GetInstance().getString(1000001u + cardinfo.chara_id * 1000u),
						_possessionTicket.ToString()
					} );

				//遷移ボタン作成
				tabManager[scrollNum_].btn1.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn08(Clone)").gameObject;
				// Fills in the button left empty when the tabManager entry was created, using the
				// link button under this slot's base parts.
				tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_08/Word").gameObject.GetComponent<UISprite>();
				tabManager[scrollNum_].btn1.sName = "Btn_08";
				
				//ボタン文字画像セット
				tabManager[scrollNum_].btn1.word.spriteName = "Shop_Text4";

				//デリゲート設定
				tabManager[scrollNum_].btn1.del = () =>
					{
						// The confirmation window opens only when the Shop object's
						// errorCheck(false) returns true; main.del1 runs only if the window closes
						// with the yes action.
						if(GameObject.Find("Shop").GetComponent<Shop>().errorCheck(false))
						{
							WindowManager.boxOpenId12(_kExchangeCheckWindowKey, _exchangeCheckWindowTitle, _exchangeCheckWindowBody, WindowManager.scrollType.kScroll01,
								_yesno, ()=>
								{
									if(_checkYes)
									{
										main.del1();
									}
								});
						}
					};
				
				//数字パーツの処理
				//char型で取得
				char[] cardVal	= _ticketNecessary.ToString().ToCharArray();
				
				// All three digit slots are hidden first; the loop then fills them from the lowest
				// digit up, e.g. a cost of 25 gives '2','5', so Num_1 shows 5, Num_2 shows 2, and
				// Num_3 stays hidden.
				tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_08/Ctrl_Num/Num_1").gameObject.SetActive(false);
				tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_08/Ctrl_Num/Num_2").gameObject.SetActive(false);
				tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_08/Ctrl_Num/Num_3").gameObject.SetActive(false);
				//下一桁からスプライトを入れるのでデクリメントしていく
				for(int s = cardVal.Length - 1,cnt = 1; s >= 0; s--,cnt++)
				{
					//char型-48でint型に変換
					int val = cardVal[s] - 48;

					//画像を設定していく
					tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_08/Ctrl_Num/Num_" + cnt).gameObject.SetActive(true);
					// Subtracting 48 from a digit character gives its numeric value, e.g. '5'
					// minus 48 is 5, and that selects the "MenuCmn_TextNum5" sprite.
					tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_08/Ctrl_Num/Num_" + cnt).gameObject.GetComponent<UISprite>().spriteName
						= "MenuCmn_TextNum" + val;
				}

				//チケットの数で分岐を行いカードの交換のボタンが表示できるかどうかを決める
				if(_possessionTicket >= _ticketNecessary)
				{
					//押せるようになる
					main.StartCoroutine(tabManager[scrollNum_].btn1.BtnToggle(1));
				}
				else
				{
					//押せなくする
					main.StartCoroutine(tabManager[scrollNum_].btn1.BtnToggle(0));
				}

				// The card-position collider is disabled after this call, so it ends the slot
				// setup disabled.
				ScrollSetEnd(scrollNum_, obj_);

				//カード位置のコライダーを無効化
				obj_.transform.FindChild("Obj/Ctrl_CardPos").GetComponent<BoxCollider>().enabled = false;
			}
			#endregion
		}
		#endregion
	}
}
