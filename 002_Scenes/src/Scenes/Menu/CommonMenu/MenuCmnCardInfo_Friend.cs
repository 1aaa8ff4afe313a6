/*
 * Fills one scrolled info page for a player: from the page index and its instantiated object, it
 * resolves that player's support card status plus character and card master data. It then writes
 * the profile, card stats, intimacy hearts, skills, unit logo, SD and max icons and action buttons
 * into children found by path. It also records the page's tab panels and buttons in tabManager
 * under the page index, and the skill buttons later read that entry. All of this runs between
 * ScrollSetStart and ScrollSetEnd for the same index and object. Clear counts are added into the
 * easy, normal, hard and expert members, and tab2Object keeps the last status tab built.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Scenes.Common;
using Common.Define;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Data.Client;
using Common.Data;
using Common.Util;
using Common;

namespace Scenes.Menu.CommonMenu
{
	public sealed partial class MenuCmnCardInfo : MonoBehaviour
	{
		private partial class Friend : InfoCmn, ICardInfo {
			/// <summary>
			/// scrollNum_ indexes both friendList and tabManager, so the same index must name the
			/// same player in both; obj_ must hold every child path used below, or FindChild
			/// returns null and the later .gameObject access throws.
			/// </summary>
			public void ScrollSet(int scrollNum_,GameObject obj_){
				ScrollSetStart(scrollNum_,obj_);


				// fca supplies the status, rarity, type and skill values shown below, and its
				// chara_id and cal's card_variation_id build every string id used on this page.
				FriendCardStatus fca = DataManager.supportStatus (friendList [scrollNum_]);
				CharaInfoListData cil = DataManager.charaInfoM (fca.chara_id);
				CardListData cal = DataManager.cardInfoM (friendList [scrollNum_].card.card_id);

				GameObject tab1 =obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_UserProfile(Clone)" ).gameObject;
				GameObject tab2 = obj_.transform.FindChild ("Obj/Ctrl_info_Link/MenuCmn_CardStatus(Clone)").gameObject;
				// Only the most recent page's status tab stays in tab2Object, since each call
				// overwrites it.
				tab2Object = tab2;

				//情報に必要な物を辞書にストック
				if (tabManager.ContainsKey (scrollNum_)) {
					// A page built again for the same index gets a new MenuObj, so nothing from
					// the older entry (tabs, buttons, delegates) carries over.
					tabManager.Remove (scrollNum_);
				}
				tabManager[scrollNum_] = new MenuObj ();
				tabManager[scrollNum_].dicTabList = new Dictionary<ushort , List<GameObject>>();
				// Each tab key maps to a pair: the info panel first, then the card panel shown
				// with it.
				tabManager[scrollNum_].dicTabList.Add(
					(ushort)tabKey.PROFILE,       //ユーザープロフィール
					new List<GameObject>(){
						tab1,
						obj_.transform.FindChild ("Obj/Ctrl_panel_Link/MenuCmn_CardPanel02(Clone)").gameObject
					}
				);
				tabManager[scrollNum_].dicTabList.Add (
					(ushort)tabKey.CARDSTATUS,  //カードステータス
					new List<GameObject>(){
						tab2,
						obj_.transform.FindChild ("Obj/Ctrl_panel_Link/MenuCmn_CardPanel01(Clone)").gameObject
					}
				);
				//ボタンのＳＴＡＲＴ一気に作る
				tabManager[scrollNum_].nowTab = main.nowTab;
				// These three start with no game object; the friend-status switch near the end
				// fills in only the ones that status uses.
				tabManager[scrollNum_].btn1 = new MenuCmnBtn ();//btn1はゲーム時に作るからいらない
				tabManager[scrollNum_].btn2 = new MenuCmnBtn ();//btn2はゲーム時に作るからいらない
				tabManager [scrollNum_].btn3 = new MenuCmnBtn ();//btn3はゲーム時に作るからいらない
	
	
				// The skill and group skill buttons live inside the status tab, so they are looked
				// up from tab2 and not from obj_.
				tabManager[scrollNum_].skillBtn = new MenuCmnBtn(){
					game = tab2.transform.FindChild("14_Skill_Panel/Btn_Skill").gameObject
				};
				tabManager [scrollNum_].groupSkillBtn = new MenuCmnBtn () {
					game = tab2.transform.FindChild ("15_GroupSkill_Panel/Btn_GroupSkill").gameObject
				};
			tabManager[scrollNum_].cardPos = new MenuCmnBtn () {
				game=obj_.transform.FindChild ("Obj/Ctrl_CardPos").gameObject
			};
			tabManager[scrollNum_].gObject = obj_.transform.FindChild ("Obj").gameObject;
			
				// （重要）ロックもしくはプレイヤー情報画面呼び出し時の下部情報を取得する。
				System.Collections.Generic.Dictionary<string, FriendClearSongListData>.Enumerator friendClearSongEnum = friendList [scrollNum_].song.GetEnumerator ();
				// Each cleared song adds its clear_count to the total for its difficulty byte 1 to
				// 4; any other value is skipped. For example, entries (1, 5), (1, 2) and (3, 4)
				// add 7 to easy and 4 to hard.
				while (friendClearSongEnum.MoveNext ()) {

					System.Collections.Generic.KeyValuePair<string, FriendClearSongListData> pair = friendClearSongEnum.Current;
					byte data = pair.Value.difficulty;
					switch (data) {
					case 1:
						easy += pair.Value.clear_count;
						break;
					case 2:
						normal += pair.Value.clear_count;
						break;
					case 3:
						hard += pair.Value.clear_count;
						break;
					case 4:
						expert += pair.Value.clear_count;
						break;
					default:
						break;
					}
				}
				//情報


				obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);
				// The illustration panel is shown and the album reward hidden, whatever state the
				// pooled object was left in.
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(true);
				obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive(false);

				//カット画像取得
				obj_.transform.FindChild ("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject.SetActive ((friendList[scrollNum_].card.max_awake_flag==1) ? true:false);
				// The max icon follows max_awake_flag here, but the SD icon block further down may
				// set it again for unique cards.
				obj_.transform.FindChild ("Obj/Ctrl_CardPos").gameObject.SetActive (true);
				// The card image is taken from cardImage by the player's public_id, not by card
				// id.
				obj_.transform.FindChild ("Obj/Ctrl_CardPos/Img_Card").GetComponent<UITexture> ().mainTexture = cardImage[friendList [scrollNum_].public_id];
				// Illustrator string id = 7000000 + chara_id*1000 + variation; chara_id 12 with
				// variation 3 gives 7012003. The component is enabled after StringId is set.
				obj_.transform.FindChild ("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<PrideRia.LabelAttachString> ().StringId = 7000000 + fca.chara_id * 1000 + cal.card_variation_id;
				obj_.transform.FindChild ("Obj/Ctrl_BaseParts/IllustPanel/LabelS_Illustrator").GetComponent<PrideRia.LabelAttachString> ().enabled = true;

				//----------------------------------------共有ボタン押せないように
				//----------------------------------------共有ボタン押せないように
				//----------------------------------------共有ボタン押せないように
				tab2.transform.FindChild("Btn_Share").gameObject.SetActive(false);



				//プレイヤー情報
				tab1.transform.FindChild ("01_ChrName_Panel/LabelS_UserName").GetComponent<UILabel> ().text = friendList [scrollNum_].player_name;
				// With no ranking the label shows a dash in place of a number.
				if (friendList [scrollNum_].ranking != null) {
					tab1.transform.FindChild ("02_Ranking_Panel/LabelS_RankingValue").GetComponent<UILabel> ().text = friendList [scrollNum_].ranking.ToString ();
				}else{
					tab1.transform.FindChild ("02_Ranking_Panel/LabelS_RankingValue").GetComponent<UILabel> ().text = "－";
				}
				tab1.transform.FindChild ("03_UesrId_Panel/LabelS_Id").GetComponent<UILabel> ().text = friendList [scrollNum_].public_id.ToString();
				tab1.transform.FindChild ("04_ClearSong_Panel/Diff_Easy/LabelS_EasyValue").GetComponent<UILabel> ().text = easy.ToString ();
				tab1.transform.FindChild ("04_ClearSong_Panel/Diff_Normal/LabelS_NormalValue").GetComponent<UILabel> ().text = normal.ToString ();
				tab1.transform.FindChild ("04_ClearSong_Panel/Diff_Hard/LabelS_HardValue").GetComponent<UILabel> ().text = hard.ToString ();
				tab1.transform.FindChild ("04_ClearSong_Panel/Diff_Expert/LabelS_ExpertValue").GetComponent<UILabel> ().text = expert.ToString ();
				tab1.transform.FindChild ("05_Introduction_Panel/LabelS_Testimonials").GetComponent<UILabel> ().text = friendList [scrollNum_].self_introduction;
				// The format string 11251 gets year padded to four digits and month and day padded
				// to two, so month 3 becomes "03".
				tab1.transform.FindChild ("06_GameStart_Panel/LabelS_GameStartDate").GetComponent<UILabel> ().text = string.Format (StringIchuManager.getString(11251),friendList [scrollNum_].in_date.Year.ToString("0000"),friendList [scrollNum_].in_date.Month.ToString("00"),friendList [scrollNum_].in_date.Day.ToString("00"));
				string unit="";
				int dateset = 0;
				// calcDiffDate fills both dateset and unit through ref, and the label joins them
				// as number then unit.
				TimeManager.calcDiffDate (ref dateset, ref unit, friendList [scrollNum_].last_login);
				tab1.transform.FindChild ("07_LogIn_Panel/LabelS_LogInDate").GetComponent<UILabel> ().text = dateset.ToString()+unit;
				// Only friend_status 1 shows the use and support counts, each through format
				// string 11253; every other status shows dashes.
				switch(friendList[scrollNum_].friend_status){
				case 1:
					tab1.transform.FindChild ("08_Use_Panel/LabelS_UesTimes").GetComponent<UILabel> ().text = string.Format (StringIchuManager.getString (11253), friendList [scrollNum_].support_active_count);
					tab1.transform.FindChild ("11_Support_Panel/LabelS_SupportTimes").GetComponent<UILabel> ().text =string.Format (StringIchuManager.getString (11253), friendList [scrollNum_].support_passive_count);
					break;
				default:
					tab1.transform.FindChild ("08_Use_Panel/LabelS_UesTimes").GetComponent<UILabel> ().text = "－";
					tab1.transform.FindChild ("11_Support_Panel/LabelS_SupportTimes").GetComponent<UILabel> ().text = "－";
					break;
				}

				//カード情報
				tab2.transform.FindChild("LabelS_ChrProfile").GetComponent<PrideRia.LabelAttachString>().StringId = 11053;
				// The string id is set before the component is enabled, the same order used for
				// every LabelAttachString on this page.
				tab2.transform.FindChild("LabelS_ChrProfile").GetComponent<PrideRia.LabelAttachString>().enabled = true;
				// The rarity icon depends on both rarity and card type.
				tab2.transform.FindChild("00_Img_Rarity").GetComponent<UISprite>().spriteName = Common.Util.getRarityIconSpriteName(fca.rarity,fca.card_type);
				// Character name id = 1000001 + chara_id*1000, so chara_id 12 gives 1012001; card
				// variation plays no part in it.
				tab2.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<PrideRia.LabelAttachString>().StringId = 1000001+fca.chara_id*1000;
				tab2.transform.FindChild("01_ChrName_Panel/LabelS_ChrName").GetComponent<PrideRia.LabelAttachString>().enabled = true;

				// The type icon and the type label sprite both take the raw card_type number as a
				// suffix.
				tab2.transform.FindChild("02_CardType_Panel/Img_Type").GetComponent<UISprite>().spriteName = "CardIcon_Type_"+fca.card_type;
				tab2.transform.FindChild("02_CardType_Panel/Sprite_Type").GetComponent<UISprite>().spriteName = "MenuCmn_Type_"+fca.card_type;
				// Card name id uses the same chara and variation formula with base 2000000: chara
				// 12, variation 3 gives 2012003.
				tab2.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<PrideRia.LabelAttachString>().StringId = 2000000+fca.chara_id*1000+cal.card_variation_id;
				tab2.transform.FindChild("03_CardName_Panel/LabelS_CardName").GetComponent<PrideRia.LabelAttachString>().enabled = true;
	
				// The four stat values come from methods on fca, not from the raw server card.
				tab2.transform.FindChild("04_Hp_Panel/LabelS_HpValue").GetComponent<UILabel>().text = fca.hp().ToString();
				tab2.transform.FindChild("05_Wild_Panel/LabelS_WildValue").GetComponent<UILabel>().text =fca.wild().ToString();
				tab2.transform.FindChild("06_Pop_Panel/LabelS_PopValue").GetComponent<UILabel>().text =fca.pop().ToString();
				tab2.transform.FindChild("07_Cool_Panel/LabelS_CoolValue").GetComponent<UILabel>().text =fca.cool().ToString();

				// The current level and intimacy come from the server card, while their maxima
				// come from fca.
				tab2.transform.FindChild("08_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text =friendList[scrollNum_].card.card_level.ToString();
				tab2.transform.FindChild("09_CardLv_Panel/LabelS_LvValue").GetComponent<UILabel>().text =fca.card_level_max.ToString();

				// The experience panel is hidden on this page.
				tab2.transform.FindChild("10_CardExp_Panel").gameObject.SetActive(false);

				tab2.transform.FindChild("11_Love_Panel/LabelS_LoveValue").GetComponent<UILabel>().text =friendList[scrollNum_].card.intimacy.ToString();
				tab2.transform.FindChild("12_MaxLove_Panel/LabelS_MaxLoveValue").GetComponent<UILabel>().text =fca.intimacy_max.ToString();


				//親密度表示用
				//友達画面では文字が大きいので親密度表示は三個だけ


				if (DataManager.lowFrequencyData.m_story_love_cardgroup.ContainsKey(fca.chara_id.ToString())) {
					// 親密ストーリー存在する場合表示
					tab2.transform.FindChild ("13_Love_ImgPanel").gameObject.SetActive(true);
					// All three hearts are first shown empty, so slots filled on an earlier use of
					// this object start over.
					for (int i2 = 1; i2 <= 3; i2 += 1) {
						tab2.transform.FindChild ("13_Love_ImgPanel/Img_Love0" + i2).gameObject.SetActive (true);
						tab2.transform.FindChild ("13_Love_ImgPanel/Img_Love0" + i2).GetComponent<UISprite> ().spriteName = "CardIcon_Heart_0";
					}

					// groupIDを取得
					ushort groupId = 0;
					// The group is the first one whose card_id_1 or card_id_2 equals this card; if
					// none match, groupId stays 0 and that key is used for the episode lookup.
					foreach (var key in DataManager.lowFrequencyData.m_story_love_cardgroup[fca.chara_id.ToString()].Keys.ToList()) {
						if (DataManager.lowFrequencyData.m_story_love_cardgroup [fca.chara_id.ToString ()] [key].card_id_1 == fca.card_id) {
							groupId = DataManager.lowFrequencyData.m_story_love_cardgroup [fca.chara_id.ToString ()] [key].cardgroup_id;
							break;
						} else if (DataManager.lowFrequencyData.m_story_love_cardgroup [fca.chara_id.ToString ()] [key].card_id_2 == fca.card_id 
						           && DataManager.lowFrequencyData.m_story_love_cardgroup [fca.chara_id.ToString ()] [key].card_id_2 != null) {
							groupId = DataManager.lowFrequencyData.m_story_love_cardgroup [fca.chara_id.ToString ()] [key].cardgroup_id;
							break;
						}
					}
					// count is the heart slot, from 1, and it moves on once per episode whatever
					// the intimacy is.
					int count = 1;
					// 表示します。
					DataManager.lowFrequencyData.m_story_love_episode [fca.chara_id.ToString ()] [groupId.ToString ()].Keys.ToList ().ForEach ((k_) => {
						// A heart is filled when the card's intimacy reaches the episode's
						// open_intimacy. With opens 0 and 100 and intimacy 50, slot 1 is filled
						// and slot 2 stays empty.
						if (DataManager.lowFrequencyData.m_story_love_episode[fca.chara_id.ToString()][groupId.ToString ()][k_].open_intimacy <= friendList [scrollNum_].card.intimacy) {
							tab2.transform.FindChild ("13_Love_ImgPanel/Img_Love0" + count).GetComponent<UISprite> ().spriteName = "CardIcon_Heart_1";
						}
						PrideRia.Sys.Log(count + "話 親密度"+DataManager.lowFrequencyData.m_story_love_episode[fca.chara_id.ToString()][groupId.ToString()][k_].open_intimacy);
						count++;
					});
					// Slots past the last episode are hidden; with two episodes only slot 3 is
					// hidden.
					while (count <= 3) {
						tab2.transform.FindChild ("13_Love_ImgPanel/Img_Love0" + count).gameObject.SetActive (false);
						count += 1;
					}
				} else {
					// これ以外の場合は非表示
					tab2.transform.FindChild ("13_Love_ImgPanel").gameObject.SetActive(false);
				}
				//スキル
				//パラメータ,スキル
				tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text =StringIchuManager.getString( (uint)(8000000+fca.chara_id*1000+cal.card_variation_id) );
				// The skill name, group skill name and group skill spec ids use bases 3000000,
				// 5000000 and 9000000 with the same chara and variation offset.
				tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillName").GetComponent<UILabel>().text =StringIchuManager.getString( (uint)(3000000+fca.chara_id*1000+cal.card_variation_id) );
				tab2.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillName").GetComponent<UILabel>().text =StringIchuManager.getString( (uint)(5000000+fca.chara_id*1000+cal.card_variation_id) );
				tab2.transform.FindChild("15_GroupSkill_Panel/LabelS_GroupSkillSpec").GetComponent<UILabel>().text =StringIchuManager.getString( (uint)(9000000+fca.chara_id*1000+cal.card_variation_id) );

				// With no skill id, or when the character is a material or mob character, the
				// skill type icon, level and button are hidden.
				if (fca.skill_id == null|| DataManager.cardIdToCharaInfo(fca.card_id).material_chara_flag==1 || DataManager.cardIdToCharaInfo(fca.card_id).mob_chara_flag==1) {
					tab2.transform.FindChild ("14_Skill_Panel/Img_SkillType").gameObject.SetActive (false);
					tab2.transform.FindChild ("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive (false);
					tab2.transform.FindChild ("14_Skill_Panel/Btn_Skill").gameObject.SetActive (false);
				} else {
					tab2.transform.FindChild ("14_Skill_Panel/Img_SkillType").gameObject.SetActive (true);
					tab2.transform.FindChild ("14_Skill_Panel/LabelS_SkillLv").gameObject.SetActive (true);
					tab2.transform.FindChild ("14_Skill_Panel/Btn_Skill").gameObject.SetActive (true);

					// The skill id is cast to int only here, inside the branch where it is not
					// null.
					int requestNo = (int)fca.skill_id;

					tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue").GetComponent<UILabel>().text =fca.skill_level().ToString();

					// This is a linear search over the skill table comparing ids as ushort; with
					// no match the max level label keeps its previous text.
					foreach (var value in DataManager.lowFrequencyData.m_skill) {

						if ((ushort)value.Value.skill_id==(ushort)fca.skill_id) {
							tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillLv/LabelS_SkillLvValue/LabelS_MaxSkill/LabelS_MaxSkillValue").GetComponent<UILabel>().text = value.Value.skill_level_max.ToString();
							break; 
						}
					}
					// The skill type icon suffix is the category id main.skManager returns for the
					// skill id.
					tab2.transform.FindChild("14_Skill_Panel/Img_SkillType").GetComponent<UISprite>().spriteName = "CardIcon_Skill_"+main.skManager.getCagetoryID(requestNo);

					string s = tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text;
					// Skill info is keyed as skill_id*100 + skill level, so skill 45 at level 3
					// reads entry 4503. Category 3 fills the spec's placeholder with the
					// condition; every other category uses the effect.
					if (main.skManager.getSkillInfo(requestNo*100+fca.skill_level()).category==3) {
						tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text =string.Format (s,main.skManager.getSkillInfo(requestNo*100+fca.skill_level()).condition);
					} else {
						tab2.transform.FindChild("14_Skill_Panel/LabelS_SkillSpec").GetComponent<UILabel>().text =string.Format (s,main.skManager.getSkillInfo(requestNo*100+fca.skill_level()).effect);
					}
					tab2.transform.FindChild ("14_Skill_Panel/Btn_Skill").gameObject.SetActive (true);
				}

				//ユニットスキル
				if(cil.group_id==null|| DataManager.cardIdToCharaInfo(fca.card_id).material_chara_flag==1 || DataManager.cardIdToCharaInfo(fca.card_id).mob_chara_flag==1) {
					tab2.transform.FindChild ("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive (false);
					tab2.transform.FindChild ("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive (false);
				}else{
					// The group id is padded to three digits to name both the loaded bundle and
					// the asset inside it: group 7 loads UnitLogo01_007.
					int hoge  = (int)cil.group_id;
					tab2.transform.FindChild ("15_GroupSkill_Panel/Img_UnitLogp01").GetComponent<UITexture> ().mainTexture = (Texture)ResourceManager.load2("UnitLogo01_"+hoge.ToString("000")).LoadAsset("UnitLogo01_"+hoge.ToString("000"),typeof(Texture));
					tab2.transform.FindChild ("15_GroupSkill_Panel/Btn_GroupSkill").gameObject.SetActive (true);
					tab2.transform.FindChild ("15_GroupSkill_Panel/Img_UnitLogp01").gameObject.SetActive (true);
				}











				//-----------------------------------------------
				//SDのアイコンはユニーク以外は、それぞれのレアリティに応じたグレーアウトしたSDチャンを表示してください。
				//連鎖２以下であれば、「ユニーク」ではなく「非ユニーク」となり
				//MAXの連鎖以上であれば「ユニーク」となるので、以下の処理を適用してください。


				GameObject sdIcon = obj_.transform.FindChild ("Obj/Ctrl_CardPos/SdChr_Icon").gameObject;
				// _maxIcon is kept in a member, and in the unique case it holds either the max
				// change sprite or the rarity's SD sprite.
				_maxIcon = obj_.transform.FindChild ("Obj/Ctrl_CardPos/MaxChang_Icon").gameObject;
				// For a unique card the max icon is always shown. When max awakened, the SD icon
				// shows the sprite for rarity 8 or 7. When not, the max icon takes that sprite and
				// the SD icon is hidden. Any other rarity keeps the sprite already set.
				if (DataManager.cardIdToIsUniqueSdChr(fca.card_id)) {
					//ユニーク
					bool IsMax = (friendList[scrollNum_].card.max_awake_flag==1)?true:false;
					_maxIcon.SetActive(true);
					if(IsMax){
						if (!sdIcon.gameObject.activeSelf) {
							sdIcon.SetActive (true);
						}
						if(fca.rarity == 8) {
							sdIcon.GetComponent<UISprite> ().spriteName = "CardIcon_SdChrGR";
						} else if(fca.rarity == 7) {
							sdIcon.GetComponent<UISprite> ().spriteName = "CardIcon_SdChrLE";
						}
					} else {
						if (fca.rarity == 8) {
							_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrGR";
						} else if(fca.rarity == 7) {
							_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_SdChrLE";
						}
						sdIcon.SetActive (false);
					}
				} else {
					//非ユニーク
					_maxIcon.GetComponent<UISprite>().spriteName = "CardIcon_MaxChang";
					sdIcon.SetActive (false);
				}
				//《ボタン取得》
				//画面毎にオブジェクトを入手するボタンが異なる。
				int nowScene = main.constScene;
				// Scenes 8010 to 8050 share one body, since their case labels hold only comments;
				// any other scene wires no buttons.
				switch(nowScene){
				case 8010:
					//ゲストメニュー()
					//ゲストメニュー()
					//ゲストメニュー()
				case 8011:
					//ゲストメニュー(連鎖編集)
					//ゲストメニュー(連鎖編集)
					//ゲストメニュー(連鎖編集)
				case 8020:
					//フレンド詳細情報----自分に申請しているプレイヤー用
					//フレンド詳細情報----自分に申請しているプレイヤー用
					//フレンド詳細情報----自分に申請しているプレイヤー用
				case 8030:
					//フレンド詳細情報----申請してきていないプレイヤー用
					//フレンド詳細情報----申請してきていないプレイヤー用
					//フレンド詳細情報----申請してきていないプレイヤー用
				case 8040:
					//フレンド詳細情報----申請中プレイヤー用
					//フレンド詳細情報----申請中プレイヤー用
					//フレンド詳細情報----申請中プレイヤー用
				case 8050:
					//フレンド詳細情報----解除可能プレイヤー用
					//フレンド詳細情報----解除可能プレイヤー用
					//フレンド詳細情報----解除可能プレイヤー用
					switch(friendList[scrollNum_].friend_status){
						// WAIT wires two buttons, btn1 using the Btn01 prefab and btn2 using the
						// Btn02 prefab, each with its own word sprite, and main's del1 and del2
						// become their handlers when set.
						case (byte)FriendStatusType.WAIT://主に8020,8050からの遷移
						tabManager[scrollNum_].btn1.game = obj_.transform.FindChild ("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn01(Clone)").gameObject;
						tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild ("Btn_01/Btn01_Word").gameObject.GetComponent<UISprite>();
						tabManager[scrollNum_].btn1.sName = "Btn_01";
						tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagApproval";
						// BtnToggle runs as a coroutine on main, and each branch below starts it
						// for btn1 only.
						main.StartCoroutine (tabManager[scrollNum_].btn1.BtnToggle (1));
						if (main.del1 != null) {
							tabManager [scrollNum_].btn1.del = main.del1;
						}
						//６５の時に８０押してたら効かないようにするが、もともと６５の人はくるくる回らない
						if (main.friendMax && tabManager [scrollNum_].btn1.game.transform.FindChild (tabManager [scrollNum_].btn1.sName).GetComponent<BoxCollider> () != null) {
							tabManager [scrollNum_].btn1.game.transform.FindChild (tabManager [scrollNum_].btn1.sName).GetComponent<BoxCollider> ().enabled = false;
							tabManager [scrollNum_].btn1.game.GetComponent<PrideRia.WidgetColorContainerMaster> ().ApplyColorIndex = 1;
							tabManager [scrollNum_].btn1.game.GetComponent<PrideRia.WidgetColorContainerMaster> ().ApplyColor ();
						}
						tabManager[scrollNum_].btn2.game = obj_.transform.FindChild ("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02/MenuCmn_Btn02(Clone)").gameObject;
						tabManager[scrollNum_].btn2.word = tabManager[scrollNum_].btn2.game.transform.FindChild ("Btn_02/Btn02_Word").gameObject.GetComponent<UISprite>();
						tabManager[scrollNum_].btn2.sName = "Btn_02";
						tabManager[scrollNum_].btn2.word.spriteName = "MenuCmn_TagDenial";
						if (main.del2 != null) {
							tabManager [scrollNum_].btn2.del = main.del2;
						}
						break;
						// APPLY places the Btn02 prefab in btn1's slot, so sName and the word path
						// point at Btn_02 while the field is still btn1.
						case (byte)FriendStatusType.APPLY://主に8030からの遷移
						tabManager[scrollNum_].btn1.game = obj_.transform.FindChild ("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn02(Clone)").gameObject;
						tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild ("Btn_02/Btn02_Word").gameObject.GetComponent<UISprite>();
						tabManager[scrollNum_].btn1.sName = "Btn_02";
						tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagCancel";
						main.StartCoroutine (tabManager[scrollNum_].btn1.BtnToggle (1));
						if (main.del1 != null) {
							tabManager [scrollNum_].btn1.del = main.del1;
						}
						break;
						case (byte)FriendStatusType.FRIEND://主に8040からの遷移
						tabManager[scrollNum_].btn1.game = obj_.transform.FindChild ("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn01(Clone)").gameObject;
						tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild ("Btn_01/Btn01_Word").gameObject.GetComponent<UISprite>();
						tabManager[scrollNum_].btn1.sName = "Btn_01";
						tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagMessage";
						main.StartCoroutine (tabManager[scrollNum_].btn1.BtnToggle (1));
						if (main.del1 != null) {
							tabManager [scrollNum_].btn1.del = main.del1;
						}
						// In scenes 8020 and 8050 a FRIEND gets only btn1; btn2 stays without a
						// game object.
						if(main.constScene==8020 || main.constScene == 8050)break;
						tabManager[scrollNum_].btn2.game = obj_.transform.FindChild ("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02/MenuCmn_Btn02(Clone)").gameObject;
						tabManager[scrollNum_].btn2.word = tabManager[scrollNum_].btn2.game.transform.FindChild ("Btn_02/Btn02_Word").gameObject.GetComponent<UISprite>();
						tabManager[scrollNum_].btn2.sName = "Btn_02";
						tabManager[scrollNum_].btn2.word.spriteName = "MenuCmn_TagRelease";
						if (main.del2 != null) {
							tabManager [scrollNum_].btn2.del = main.del2;
						}
						break;
					// REJECT wires btn1 the same way as WAIT, with the application word sprite,
					// and no second button.
					case (byte)FriendStatusType.REJECT:
						tabManager[scrollNum_].btn1.game = obj_.transform.FindChild ("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn01(Clone)").gameObject;
						tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild ("Btn_01/Btn01_Word").gameObject.GetComponent<UISprite>();
						tabManager[scrollNum_].btn1.sName = "Btn_01";
						tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagApplication";
						main.StartCoroutine (tabManager[scrollNum_].btn1.BtnToggle (1));
						if (main.del1 != null) {
							tabManager [scrollNum_].btn1.del = main.del1;
						}
						break;
						// NONE wires no buttons, so btn1 to btn3 stay as created above with no
						// game object.
						case (byte)FriendStatusType.NONE://主に8020からの遷移
							//ドロップダウン中のMenuCmnCardInfoはどう頑張ってもここから母数を表示する事だけに集中するため母数無いと可哀想。
							break;
					default:
						break;
					}
					break;
			        default:
						break;
				}

				//スキルのボタンセット
				tabManager[scrollNum_].skillBtn.UniClick(()=>{SkillWindow(true,friendList.ElementAt(scrollNum_).card.card_id,friendList.ElementAt(scrollNum_).card.skill_level);},string.Empty);
				tabManager [scrollNum_].groupSkillBtn.UniClick (() => {
					SkillWindow (false, friendList.ElementAt (scrollNum_).card.card_id, friendList.ElementAt (scrollNum_).card.skill_level);
				}, string.Empty);
				// SetTabBtn runs only after every button and tab in this entry has been filled in.
				tabManager [scrollNum_].SetTabBtn ();

				//Otherに子作
				ScrollSetEnd(scrollNum_, obj_);
				return;
			}
		}
	}
}
