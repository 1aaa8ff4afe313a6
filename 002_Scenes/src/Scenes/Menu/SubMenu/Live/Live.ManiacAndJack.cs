/*
 * Builds the maniac-challenge window for one song and handles the event-jack display on the
 * pre-start screens. The window lets the player adjust a speed offset from -9 to 9 and pick one of
 * seven or eight challenge plates, each showing either its reward or its cleared state. The speed
 * value, chosen plate and a "move on" flag are local variables captured by the button lambdas and
 * read by the window's close callback. That callback either stores them in
 * `_maniacType`/`_maniacSpeed` and calls `SupportSelectMove`, or releases touch blocking. Smaller
 * helpers map a plate number to a clear flag or a maniac type constant, step `_liveState` forward
 * or back, detect a bingo event, and switch the jack UI between LP and friend-point cost and the
 * level-up button states.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenes.Menu.SubMenu.Live
{
	/** ライブ状態 */
	public partial class Live : SubMenuCommon
	{
		/**
		 * マニアックチャレンジのウィンドウ生成
		 * 現バージョンでは処理が明確に分けられていない為、
		 *  ウィンドウ生成処理内に称号設定処理があります
		*/
		private void makeManiacWindow(global::Common.Data.Client.JacketData musicInfo_)
		{
			// Loads the window prefab; `window` is later reassigned to the opened instance, so
			// this reference is only used to open it.
			GameObject window = (GameObject)Scenes.Common.ResourceManager.load ("Data/UI/Live/Live_LinkWinX_Maniac");
			Scenes.Common.ResidentCueManager.clickPlay();
			window.SetActive (true);
			Scenes.Common.NoTouchManager.noTouchEnable(true);
			// `moveSupport`, `selectSpeed` and `maniacType` are captured by the button lambdas
			// below and read by the close callback, so their last values decide what happens when
			// the window closes.
			bool moveSupport = false;
			int selectSpeed = 0;
			
			// The previous speed is restored only when both difficulty and song ID match the last
			// maniac selection; otherwise the counter starts at 0.
			if(musicInfo_.diffculty == (byte)_lastManiacDiffculty &&
			   musicInfo_.songId == (ushort)_lastManiacMusicID){
				selectSpeed = _lastManiacSpeed;
			}
			
			// Stays 0 when the speed panel's Play button is used; `maniacSelect` maps 0 to the
			// speed type.
			int maniacType = 0;
			
			// ウィンドウを開く
			Scenes.Common.WindowManager.boxOpenId33("maniac", null, window, Scenes.Common.WindowManager.scrollType.kScroll01,new Dictionary<int, System.Action> {
				{1,() => { Scenes.Common.WindowManager.close("maniac"); }},
			}, () => {
				// `moveSupport` is set only by a Play button, so any other way of closing the
				// window takes the else branch.
				if(moveSupport){
					_maniacType = maniacSelect(maniacType);
					_maniacSpeed = selectSpeed;
					_selectManiac = true;
					SupportSelectMove(musicInfo_);
				} else {
					// Undoes the touch blocking enabled before the window opened and clears
					// `_isTap` so input is accepted again.
					Scenes.Common.NoTouchManager.noTouchEnable(false);
					_isTap = false;
				}
			}, null);
			
			Scenes.Common.NoTouchManager.touchPermit = true;
			
			// From here on `window` is the body registered under "maniac", so every `FindChild`
			// below searches the opened instance, not the loaded prefab.
			window = Scenes.Common.WindowManager.bodyObject("maniac");
			
			GameObject SpeedSet = window.transform.FindChild("Ctrl_SpeedPanel").gameObject;
			GameObject speedLabel = SpeedSet.transform.FindChild("Ctrl_Speed/Ctrl_SpeedChange/Label_Value").gameObject;
			
			GameObject SpeedMinus = SpeedSet.transform.FindChild("Ctrl_Speed/Ctrl_SpeedChange/Btn_Minus").gameObject;
			GameObject SpeedPlus  = SpeedSet.transform.FindChild("Ctrl_Speed/Ctrl_SpeedChange/Btn_Plus").gameObject;
			
			GameObject PlayBtn = SpeedSet.transform.FindChild ("Ctrl_BtnPlay").gameObject;
			
			{ 
			//	パネル奥部分
				SpeedSet.transform.FindChild ("Label_Title").GetComponent<UILabel> ().text = musicInfo_.songName;
				SpeedSet.transform.FindChild ("Label_UnitName").GetComponent<UILabel> ().text = musicInfo_.unitName;
				SpeedSet.transform.FindChild ("Label_LPNum").GetComponent<UILabel> ().text = musicInfo_.needLp.ToString ();
				SpeedSet.transform.FindChild ("Ctrl_Type/IconType").GetComponent<UISprite> ().spriteName = string.Format ("CardIcon_Type_{0}", musicInfo_.songType);
				// The level icon is chosen by the screen's current `_diff`, not by the jacket's
				// own difficulty field.
				SpeedSet.transform.FindChild ("IconLv").GetComponent<UISprite> ().spriteName = string.Format ("Live_BtnLv{0}_1", _diff);
				
			//	↓LVの数表示
				for (int i = 10; i > 0; --i) {
					// Shows marks 1 up to `difficulty_detail` and hides the rest; for example 7
					// shows LvMark01–07 and hides 08–10, and any value of 10 or more shows all
					// ten.
					if (i > (musicInfo_.difficulty_detail)) {
						SpeedSet.transform.FindChild (string.Format ("Ctrl_LvMark/LvMark{0:00}", i)).gameObject.SetActive (false);
						
					} else {
						SpeedSet.transform.FindChild (string.Format ("Ctrl_LvMark/LvMark{0:00}", i)).gameObject.SetActive (true);
					}
				}
			
				// Enabling the grid makes it lay out again, so the visible marks are repositioned
				// after the hide/show loop.
				SpeedSet.transform.FindChild ("Ctrl_LvMark").GetComponent<UIGrid> ().enabled = true;
				
			// スピードの値の表示
				if (selectSpeed > 0) {
					// Positive values get a "+" prefix; the minus/plus handlers read this label
					// back with `int.Parse`, which accepts the leading sign.
					speedLabel.GetComponent<UILabel> ().text = string.Format ("+{0}", selectSpeed);
				} else {
					speedLabel.GetComponent<UILabel> ().text = string.Format ("{0}", selectSpeed);
				}
				
				// The click component is added only when missing, so an existing one is reused
				// instead of being added a second time.
				if (SpeedMinus.GetComponent<MenuButtonClickAction> () == null) {
					SpeedMinus.gameObject.AddComponent<MenuButtonClickAction> ();
				}
				
				SpeedMinus.GetComponent<MenuButtonClickAction> ().clickAction (() => {
					Scenes.Common.ResidentCueManager.clickPlay();
					// The label text is the working value: each press parses it, steps it by one
					// and clamps it, so pressing minus at "-9" leaves -9.
					int speedValue = int.Parse (speedLabel.GetComponent<UILabel> ().text);
					--speedValue;
					if(speedValue < -9){
						speedValue = -9;
					}
					if(speedValue > 0){
						speedLabel.GetComponent<UILabel> ().text = string.Format ("+{0}", speedValue);
						
					} else {
						speedLabel.GetComponent<UILabel> ().text = string.Format ("{0}", speedValue);
						
					}
					// Writes the result to the captured `selectSpeed` that the close callback
					// copies into `_maniacSpeed`.
					selectSpeed = speedValue;
				});
				
				if (SpeedPlus.GetComponent<MenuButtonClickAction> () == null) {
					SpeedPlus.gameObject.AddComponent<MenuButtonClickAction> ();
				}
				SpeedPlus.GetComponent<MenuButtonClickAction> ().clickAction (() => {
					Scenes.Common.ResidentCueManager.clickPlay();
					// Same as the minus handler but upward, clamped at 9; pressing plus at "0"
					// gives "+1".
					int speedValue = int.Parse (speedLabel.GetComponent<UILabel> ().text);
					++speedValue;
					if(speedValue > 9){
						speedValue = 9;
					}
					if(speedValue > 0){
						speedLabel.GetComponent<UILabel> ().text = string.Format ("+{0}", speedValue);
						
					} else {
						speedLabel.GetComponent<UILabel> ().text = string.Format ("{0}", speedValue);
						
					}
					
					selectSpeed = speedValue;
				});
				
				if (PlayBtn.GetComponent<MenuButtonClickAction> () == null) {
					PlayBtn.gameObject.AddComponent<MenuButtonClickAction> ();
				}
				// Plays with the current speed and leaves `maniacType` at 0.
				PlayBtn.GetComponent<MenuButtonClickAction> ().clickAction (() => {
					Scenes.Common.WindowManager.close("maniac");
					moveSupport = true;
					Scenes.Common.ResidentCueManager.clickPlay();
				});
			}
			
		//	SprollView関連
			
			GameObject linkObj = window.transform.FindChild("Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj").gameObject;
			
			// Seven plates normally; the expert difficulty adds an eighth.
			int scrollContensCnt = 7;

			if(_diff == Scenes.Common.ConstManager.kMusicDifficultyExpert){
				scrollContensCnt = 8;
			}
			
			// Fixes the scroll panel's draw depth before the plates are added.
			window.transform.FindChild("Ctrl_ScrollView/ScrollView").GetComponent<UIPanel> ().depth = 8;
				
			for (int i = 0; i < scrollContensCnt; ++i) {
				// Each plate is a clone of the link template under the scroll view, with a plate
				// body cloned inside it.
				GameObject contentObj = NGUITools.AddChild (window.transform.FindChild(_kScrollViewPath).gameObject, linkObj);
				
				// Index 7 is only reached with expert difficulty and uses the `Parts/Obj_02` body
				// instead of the normal plate part.
				if(i == 7){
					//	ゲームプレートのタイプがＳＰならマニアックチャレンジ表記追加
					contentObj = NGUITools.AddChild(contentObj, window.transform.FindChild("Parts/Obj_02").gameObject);
					
				}else{
					//	ゲームプレートのタイプ毎のプレート
					contentObj = NGUITools.AddChild(contentObj, window.transform.FindChild(_kScrollViewPartsPath).gameObject);
				}
				//NGUI生成した時に、位置が移動してる可能性がある為に、特殊配置しているものを直す
				contentObj.transform.localPosition = new Vector3 (0f, 0f, 0f);
				
			//	コンテンツオブジェクトに反映する値
				// タイプ名
				contentObj.transform.FindChild("Label_PlayType").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString ((LSE.enStr)(12601 + i));
				
				// クリアテクスト
				contentObj.transform.FindChild("Label_ClearTex").GetComponent<UILabel>().text = Scenes.Common.StringIchuManager.getString ((LSE.enStr)(12611 + i));
			
				// A per-iteration copy is needed because the `for` variable `i` is shared by every
				// lambda; plates 0–7 capture the 1-based types 1–8 used by `maniacClearCheck` and
				// `maniacSelect`.
				int typeCnt = i + 1;
				if (contentObj.transform.FindChild ("Ctrl_BtnPlay").GetComponent<MenuButtonClickAction> () == null) {
					contentObj.transform.FindChild ("Ctrl_BtnPlay").gameObject.AddComponent<MenuButtonClickAction> ();
				}
				contentObj.transform.FindChild ("Ctrl_BtnPlay").GetComponent<MenuButtonClickAction> ().clickAction (() => {
					Scenes.Common.ResidentCueManager.clickPlay();
					Scenes.Common.WindowManager.close("maniac");
					// Sets the plate's 1-based number, which the close callback passes through
					// `maniacSelect`.
					maniacType = typeCnt;
					moveSupport = true;
				});			
				
			//	報酬変換前ステートメント
				if(maniacClearCheck(typeCnt,Common.DataManager.basicInfoData.user.u_song[ musicInfo_.songId.ToString()][_diff.ToString()]) == false){
					//	報酬値
					int speed = (_spFlag)? Scenes.Common.ConstManager.kMusicTypeSpecial :Scenes.Common.ConstManager.kMusicTypeNormal;
					
					// A guerrilla song uses the event music type, overriding the special/normal
					// choice made from `_spFlag`.
					if (musicInfo_.guerrillaFlg) {
						speed = Scenes.Common.ConstManager.kMusicTypeEvent;
					}
					
					// Looks up the reward for this song, difficulty, plate number and music type;
					// a null result hides both reward icons.
					global::Common.Data.Client.ManiacRewardData maniacReward = Common.DataManager.getManiacReward(musicInfo_.songId,(byte)_diff,typeCnt,speed);
					
					if(maniacReward != null){
						// Card rewards show a card icon with its frame by card type, and the item
						// icon slot is hidden; any other reward type uses the item icon instead.
						if(maniacReward.type == Scenes.Common.ConstManager.kItemEventInfoCard){
							ushort cardId = (ushort)maniacReward.card_id;
							
							contentObj.transform.FindChild("Ctrl_Icon/Link_ItemIcon").transform.gameObject.SetActive(false);
							
							GameObject icon =  NGUITools.AddChild (contentObj.transform.FindChild("Ctrl_Icon/Link_CardIcon").transform.gameObject, Common.ResourceManager.load("Data/UI/CardIcon/CardIcon_Base") as GameObject);
							// The card texture is loaded by asset name via `load2(...).LoadAsset`,
							// using the file name derived from the card ID.
							icon.transform.FindChild("Img_Chr").GetComponent<UITexture>().mainTexture = Common.ResourceManager.load2(Common.DataManager.cardIdToIconFileName(cardId)).LoadAsset(Common.DataManager.cardIdToIconFileName(cardId),typeof(Texture)) as Texture;
							icon.transform.FindChild ("Frame").GetComponent<UISprite> ().spriteName = "CardIcon_Frame_" + Common.DataManager.cardInfoM(cardId).card_type.ToString();
							
							contentObj.transform.FindChild("Ctrl_Icon/Link_CardIcon/Label_Value").transform.gameObject.GetComponent<UILabel>().text = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.System_GetItem_Unit5),maniacReward.num);	// 数値
							
						}else{
							// The item icon name is built from two IDs; for example `icon_id` 3
							// and `icon_v_id` 1 give "Item02_03_1".
							string iconName = string.Format("Item02_{0:00}_{1}", maniacReward.icon_id, maniacReward.icon_v_id);
							
							contentObj.transform.FindChild("Ctrl_Icon/Link_CardIcon").transform.gameObject.SetActive(false);
							
							contentObj.transform.FindChild("Ctrl_Icon/Link_ItemIcon/Img_Item").transform.gameObject.GetComponent<UITexture>().mainTexture =  Common.ResourceManager.load("Data/Img/Item02/" + iconName) as Texture2D;
															
							contentObj.transform.FindChild("Ctrl_Icon/Link_ItemIcon/Label_Value").transform.gameObject.GetComponent<UILabel>().text = string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.System_GetItem_Unit5),maniacReward.num);	// 数値
						}
						
					}else{
						//変換アイコンを非表示にしておく
						contentObj.transform.FindChild("Ctrl_Icon/Link_ItemIcon").transform.gameObject.SetActive(false);
						contentObj.transform.FindChild("Ctrl_Icon/Link_CardIcon").transform.gameObject.SetActive(false);
						
					}
								
				//	クリア時のアイコンを非表示
					contentObj.transform.FindChild("Ctrl_Icon/Ctrl_ClearIcon").transform.gameObject.SetActive(false);
				}else{
				//	報酬アイコンの非表示
					contentObj.transform.FindChild("Ctrl_Icon/Link_ItemIcon").transform.gameObject.SetActive(false);
					// For a cleared plate only the reward icons are hidden, so the clear icon
					// keeps the state it has in the cloned part.
					contentObj.transform.FindChild("Ctrl_Icon/Link_CardIcon").transform.gameObject.SetActive(false);
				}
				
				if(contentObj != null) {
					contentObj.SetActive(true);
				}
			}
			
			// 不要になったオブジェクトは非表示にしておく
			window.transform.FindChild("Parts").gameObject.SetActive(false);
			// The template objects stay in the window after cloning, so they are hidden to keep
			// only the generated plates visible.
			linkObj.SetActive(false);
		}
		
		/**
		 * マニアックチャレンジクリア状況の確認
		 * @type 確認したいマニアックチャレンジの番号
		 * @songdata_ ユーザーの楽曲データ
		 * @return クリア状態 true:クリア状態　false:未クリア状態
		*/
		private bool maniacClearCheck(int type_,global::Common.Data.Server.Common.SongListData songdata_)
		{
			// Returns true only when the chosen plate's flag equals 1; any other flag value counts
			// as not cleared.
			bool statuCheck = false;
			switch (type_)
			{
			case 1:
				if(songdata_.maniac_1_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 2:
				if(songdata_.maniac_2_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 3:
				if(songdata_.maniac_3_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 4:
				if(songdata_.maniac_4_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 5:
				if(songdata_.maniac_5_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 6:
				if(songdata_.maniac_6_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 7:
				if(songdata_.maniac_7_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			case 8:
				if(songdata_.maniac_8_clear_flag == 1){
					//	クリア
					statuCheck = true;
				}
				break;
			default:
				// Types outside 1–8 trigger an assertion and the method returns false.
				PrideRia.Sys.Assert (false, "maniacClearCheck type Errer");
				break;
			}
			return statuCheck;
		}
		
		/**
		 * マニアックチャレンジソートの値を変換
		 * @maniacScrollCnt マニアックチャレンジプレートのソート数
		 * @return マニアックチャレンジプレートと合致する番号 
		 */
		private int maniacSelect(int maniacScrollCnt_)
		{
			// Maps the captured plate number to a maniac type constant; 0 comes from the speed
			// panel's Play button and maps to the speed type.
			int maniacType = 0;
			
			switch (maniacScrollCnt_)
			{
			case 0:	//　選択しない場合
				maniacType = Scenes.Common.ConstManager.kManiacTypeSpeed;
				break;
			case 1:
				maniacType = Scenes.Common.ConstManager.kManiacTypeMirror;
				break;
			case 2:
				maniacType = Scenes.Common.ConstManager.kManiacTypeCrossMirror;
				break;
			case 3:
				maniacType = Scenes.Common.ConstManager.kManiacTypeDangerous;
				break;
			case 4:
				maniacType = Scenes.Common.ConstManager.kManiacTypePerfect;
				break;
			case 5:
				maniacType = Scenes.Common.ConstManager.kManiacTypeBlindHigh;
				break;
			case 6:
				maniacType = Scenes.Common.ConstManager.kManiacTypeBlindLow;
				break;
			case 7:
				maniacType = Scenes.Common.ConstManager.kManiacTypeBlindMove;
				break;
			case 8:
				maniacType = Scenes.Common.ConstManager.kManiacTypeNightMare;
				break;
			default:
				// Values outside 0–8 trigger an assertion and return 0.
				PrideRia.Sys.Assert (false, "maniacSelect Count Errer");
				break;
			}
			return maniacType;
		}
		
		/**
		 * @param　addFlag_     true:ライブシーンの中身を進める false:戻す
		 * */
		private void liveStateUpdate(bool addFlag_ = true)
		{
			// Steps through kBackHome → kSelectMusic → kSelectSupport → kSelectTeam → kMoveInGame,
			// or one step back when `addFlag_` is false. Going back from kBackHome and forward
			// from kMoveInGame leave the state unchanged, as does any state not listed here.
			switch(_liveState)
			{
			case LiveStateType.kBackHome:
				if(addFlag_){
					_liveState = LiveStateType.kSelectMusic;
				}
				break;
			case LiveStateType.kSelectMusic:
				if(addFlag_){
					_liveState = LiveStateType.kSelectSupport;
				}else{
					_liveState = LiveStateType.kBackHome;
				}
				break;
			case LiveStateType.kSelectSupport:
				if(addFlag_){
					_liveState = LiveStateType.kSelectTeam;
				}else{
					_liveState = LiveStateType.kSelectMusic;
				}
				break;
			case LiveStateType.kSelectTeam:
				if(addFlag_){
					_liveState = LiveStateType.kMoveInGame;
				}else{
					_liveState = LiveStateType.kSelectSupport;
				}
				break;
			case LiveStateType.kMoveInGame:
				if(!addFlag_){
					_liveState = LiveStateType.kSelectTeam;
				}
				break;
			}			
		}

		/**
		 * レジスターイベント開始済みフラグチェック
		 * true:レジスターイベントが開始済み
		 */
		private bool isBingo() {
			bool bingo = false;
			// True only when an event is running and its type is the bingo event.
			if(global::Common.LiveRapData.LiveRapData.eventFlag){
				if(global::Common.LiveRapData.LiveRapData.eventType == Scenes.Common.ConstManager.kEventBingo){
					bingo = true;
				}
			}
			return bingo;
		}
		
		// イベントジャック-------------------------------------------------
		/**
		 * イベントジャック依頼、表示の対応版
		 */		
		private void jackDispChange()
		{
			// Gathers the balloon and level-up button on the start screen and the LP and
			// friend-point panels on the unit screen; each branch below sets all of them.
			GameObject jcHuki = Live_PreStart.gameObj.transform.FindChild("Btn_Start/Ctrl_JCHuki").gameObject;
			GameObject jcLv = Live_PreStart.gameObj.transform.FindChild("Btn_LvUp").gameObject;

			GameObject lp = Live_PreUnit.gameObj.transform.FindChild("Ctrl_LP").gameObject;
			GameObject friendpt = Live_PreUnit.gameObj.transform.FindChild("Ctrl_FriendPt").gameObject;

			if(isJackEvent()){
				// With a support and friend-point consumption, the cost panel switches from LP to
				// friend points and the balloon shows the rate.
				if(_support && global::Common.RapData.EventRapData.jackConsumeType == Event.Event.jackComsumeType.kFriendPt) {
					jcHuki.SetActive(true);
					jcHuki.transform.FindChild("LabelS_FriendPt").GetComponent<UILabel>().text = "x" + Event.Event.getJackFriendPtRateString();
					jcHuki.GetComponent<Animator> ().Play ("NewIcon_On");

					friendpt.transform.FindChild("LabelS_FriendPtNum").GetComponent<PrideRia.LabelAttachString>().enabled = false;
					// Fills in the friend points consumed at the current difficulty and the points
					// the user currently holds.
					friendpt.transform.FindChild("LabelS_FriendPtNum").GetComponent<UILabel> ().text
						=string.Format(Scenes.Common.StringIchuManager.getString(LSE.enStr.System_Consumption_and_Possession), Event.Event.getJackConsumeFriendPt((byte)_diff),Common.DataManager.userData.u_status.friend_point);

					lp.SetActive(false);
					friendpt.SetActive(true);


					// In the friend-point case the level-up button is always shown in its
					// non-level-1 form.
					jcLevelupCtrl(false);

					Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_Off");
					_isTap = false;
				} else {
					jcHuki.GetComponent<Animator> ().Play ("NewIcon_Off");
					Live_PreUnit.gameObj.transform.FindChild("Ctrl_LP/LabelS_LPNum").GetComponent<UILabel> ().text = _needLp.ToString ();
					lp.SetActive(true);
					friendpt.SetActive(false);

					// With a support and half-cost consumption, LP is shown and the level-up
					// button uses its non-level-1 form.
					if(_support && global::Common.RapData.EventRapData.jackConsumeType == Event.Event.jackComsumeType.kHalf) {
						jcLevelupCtrl(false);

						Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_Off");
						_isTap = false;
					} else {
						// A support or the special flag keeps the level-up button visible; without
						// a support, the strong-enemy check runs and `_isTap` is cleared inside
						// it.
						if (_support || _spFlag) {
							//general request
							if(!_support)
								jackFormidableEnemy();
							else
								_isTap = false;

							// The button's form follows the seal manager's `isLevel1` state.
							jcLevelupCtrl(Scenes.Event.Event.EventJackSealManager.getInstance().isLevel1);
						} else {
							Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_Off");

							jcHuki.GetComponent<Animator> ().Play ("NewIcon_Off");
							Live_PreUnit.gameObj.transform.FindChild("Ctrl_LP/LabelS_LPNum").GetComponent<UILabel> ().text = _needLp.ToString ();
							jcLv.SetActive(false);
							lp.SetActive(true);
							friendpt.SetActive(false);

							_isTap = false;
						}
					}
				}
			}else{
				// No jack event: the balloon and strong label are turned off, the LP cost is shown
				// and the level-up button is hidden.
				Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_Off");

				jcHuki.GetComponent<Animator> ().Play ("NewIcon_Off");
				Live_PreUnit.gameObj.transform.FindChild("Ctrl_LP/LabelS_LPNum").GetComponent<UILabel> ().text = _needLp.ToString ();
				jcLv.SetActive(false);
				lp.SetActive(true);
				friendpt.SetActive(false);

				_isTap = false;
			}
		}

		private void jackFormidableEnemy() {
			if(isFormidableEnemy()) {
				// Searches the list for the current song; if no match is found, the index keeps
				// the value of `_musicID`.
				List<global::Common.Data.Client.JacketData> JacketDataList = _sList[2][_diff];
				int JacketDataIndex = _musicID;

				for(int i=0; i<JacketDataList.Count; i++) {
					if(JacketDataList[i].songId == _musicID) {
						JacketDataIndex = i;
						break;
					}
				}

				// For a non-guerrilla song, a belt message is shown and the strong label turns on
				// in its callback; `_isTap` is cleared only there.
				if(!JacketDataList[JacketDataIndex].guerrillaFlg) {
					Scenes.Common.WindowManager.beltMOpen("FormidableEnemy", Scenes.Common.StringIchuManager.getString(LSE.enStr.Event_Event_Jack013), ()=>{
						Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_On");
						_isTap = false;
					});
				} else {
					Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_Off");
					_isTap = false;
				}
			} else {
				Live_PreStart.gameObj.transform.FindChild("Btn_Start/LabelS_JCStrong").GetComponent<Animator> ().Play ("LabelAlpha_Off");
				_isTap = false;
			}

		}

		/// <summary>
		/// The button is always activated here; `level1Flag_` chooses the sprite and which
		/// seal-manager mode it opens.
		/// </summary>
		private void jcLevelupCtrl(bool level1Flag_) {
			GameObject jcLvUp = Live_PreStart.gameObj.transform.FindChild("Btn_LvUp").gameObject;
			jcLvUp.SetActive(true);
			if(level1Flag_) {
				jcLvUp.GetComponent<UISprite> ().spriteName = "Live_BtnLvUp_0";
				// In level-1 form, a click opens the seal manager in default mode with five
				// callbacks, so the button's behaviour depends on what the seal manager later
				// calls.
				makeUIButton(jcLvUp, delegate() {
					Event.Event.EventJackSealManager.getInstance().setType(Event.Event.EventJackSealManager.type.kDefault);
					// This first callback reruns the strong-enemy check when there is no support
					// and rebinds the button so later clicks open the check mode.
					Event.Event.EventJackSealManager.getInstance().setAction(()=>{
						if(!_support)
							jackFormidableEnemy();

						makeUIButton(jcLvUp, ()=>{
							Event.Event.EventJackSealManager.getInstance().setType(Event.Event.EventJackSealManager.type.kCheck);
							Event.Event.EventJackSealManager.getInstance().setAction(()=>{
							}, null, null, null, null);
							StartCoroutine(Event.Event.EventJackSealManager.getInstance().open());
						});
					}, ()=>{
						// These callbacks leave for the title scene, switch to the shop with the
						// event scene removed, or change the sprite to its "_1" form.
						menuCommon.subSceneEndNextSceneIs("Title");
					}, ()=>{
						CommonMenu.MenuCmn.subSceneChangeShop = true;
						menuCommon.eventSceneRemove = true;
						menuCommon.subSceneChange("Shop", true, true);
					}, ()=>{
						jcLvUp.GetComponent<UISprite> ().spriteName = "Live_BtnLvUp_1";
					}, null);
					StartCoroutine(Event.Event.EventJackSealManager.getInstance().open());
				});
			} else {
				// Non-level-1 form: each click opens the seal manager in check mode with no
				// callbacks.
				jcLvUp.GetComponent<UISprite> ().spriteName = "Live_BtnLvUp_1";
				makeUIButton(jcLvUp, ()=>{
					Event.Event.EventJackSealManager.getInstance().setType(Event.Event.EventJackSealManager.type.kCheck);
					Event.Event.EventJackSealManager.getInstance().setAction(null, null, null, null, null);
					StartCoroutine(Event.Event.EventJackSealManager.getInstance().open());
				});
			}
		}
	}
}
