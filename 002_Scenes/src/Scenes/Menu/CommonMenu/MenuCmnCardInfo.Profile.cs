/*
 * Fills the profile page of the card info menu with the player's data from DataManager.userData,
 * hides the card-only parts, and wires three bottom buttons plus an ID copy button. ScrollSet has
 * to run for a scroll index before Update does anything for it, because Update skips indices
 * missing from tabManager. Each edit follows the same path: an Open method starts a coroutine
 * through main, which opens a window whose button 4 calls a Submit method. The Submit method
 * checks for an unchanged placeholder, runs StringCheck, and then starts a network request
 * coroutine and closes the window. NoTouchManager.touchPermit is a single gate shared by all three
 * Submit methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Network;
using Common.Network.Request;

using Scenes.Common;

using PrideRia;

namespace Scenes.Menu.CommonMenu
{


	public sealed partial class MenuCmnCardInfo : MonoBehaviour {



		private partial class Profile : InfoCmn , ICardInfo
		{
			/// <summary>
			/// Owning menu component; every coroutine in this class is started through it, and
			/// ScrollSet reads its nowTab as the initial tab.
			/// </summary>
			public MenuCmnCardInfo main { get; set; }



			//***********************************************************************************
			//リストを作成
			public void ScrollSet( int scrollNum_, GameObject obj_){

				// Runs before the tab and button setup, with ScrollSetEnd as its counterpart at
				// the end of this method; the lookups below assume obj_ already holds the "Obj"
				// hierarchy.
				ScrollSetStart(scrollNum_,obj_);


				//タブ情報用変数
				Dictionary<ushort,List<GameObject>> dic = new Dictionary<ushort, List<GameObject>>();

				//タブ情報格納
				dic.Add(			1, new List<GameObject>(){ obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_PlayerProfile(Clone)").gameObject	, obj_.transform.FindChild("Obj/Ctrl_panel_Link/MenuCmn_CardPanel03(Clone)").gameObject	});

				//タブ管理に保存
				tabManager.Add(	scrollNum_,new MenuObj(){

					dicTabList    = dic									,
					btn1		  = new MenuCmnBtn()					,
					btn2		  = new MenuCmnBtn()					,
					btn3		  = new MenuCmnBtn()					,
					nowTab		  = main.nowTab							,

					skillBtn 	  = new MenuCmnBtn()					,	groupSkillBtn = new MenuCmnBtn()		,

					cardPos		  = new MenuCmnBtn()					,

					gObject		  = obj_.transform.FindChild("Obj").gameObject

				});


				//***********************************************************************************
				//ステータス用のオブジェクト取得
				stats = obj_.transform.FindChild("Obj/Ctrl_info_Link/MenuCmn_PlayerProfile(Clone)").gameObject;

				//***********************************************************************************
				//カード情報などいらないデータは非表示
				obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.SetActive(false);									//カードポジション
				// These parts belong to the card view, which shares this prefab; the profile page
				// turns them off so only the profile and card panel listed under tab 1 stay
				// visible.
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/CardLock_Icon").gameObject.SetActive(false);	//カギアイコン
				obj_.transform.FindChild("Obj/Ctrl_BaseParts/IllustPanel").gameObject.SetActive(false);						//イラストパネル
				obj_.transform.FindChild("Obj/Ctrl_AlbumReward").gameObject.SetActive(false);								//AR　報酬


				//***********************************************************************************
				//データ流し込み

				//ユーザー名
				stats.transform.FindChild("01_ChrName_Panel/LabelS_UserName").GetComponent<UILabel>().text = DataManager.userData.player_name;
				//ユーザーランク
				stats.transform.FindChild("02_Ranking_Panel/LabelS_RankingValue").GetComponent<UILabel>().text = (DataManager.userData.ranking==null)? "ー":DataManager.userData.ranking.ToString();

				//ユーザーID
				stats.transform.FindChild("03_UesrId_Panel/LabelS_Id").GetComponent<UILabel>().text = DataManager.userData.public_id.ToString();


				//楽曲
				stats.transform.FindChild("04_ClearSong_Panel/Diff_Easy/LabelS_EasyValue")		.GetComponent<UILabel>().text = easy.ToString();		//easy   初級
				// The easy, normal, hard and expert counts come from fields outside this method
				// and must already be set when ScrollSet runs.
				stats.transform.FindChild("04_ClearSong_Panel/Diff_Normal/LabelS_NormalValue")	.GetComponent<UILabel>().text = normal.ToString();	//normal 中級
				stats.transform.FindChild("04_ClearSong_Panel/Diff_Hard/LabelS_HardValue")		.GetComponent<UILabel>().text = hard.ToString();		//hard   上級
				stats.transform.FindChild("04_ClearSong_Panel/Diff_Expert/LabelS_ExpertValue")	.GetComponent<UILabel>().text = expert.ToString();	//expert 最上級



				//Introduction
				stats.transform.FindChild("05_Introduction_Panel/LabelS_Testimonials").GetComponent<UILabel>().text = DataManager.userData.self_introduction;

				//ゲームスタート日
				stats.transform.FindChild("06_GameStart_Panel/LabelS_GameStartDate").GetComponent<UILabel>().text = DataManager.userData.in_date.Year +"."+ DataManager.userData.in_date.Month.ToString("00") +"."+ DataManager.userData.in_date.Day.ToString("00");

				//誕生日
				stats.transform.FindChild("07_BirthDay_Panel/Label_BirthDate").GetComponent<UILabel>().text = string.Format( StringIchuManager.getString( 11254 ),DataManager.userData.birthday.Substring(5,2),DataManager.userData.birthday.Substring(8,2) );


				//プロデューサー名
				stats.transform.FindChild("08_ProducerName_Panel/Label_ProducerName").GetComponent<UILabel>().text = DataManager.userData.producer_name;



				//***********************************************************************************
				//ID　コピーボタン
				copyBtn.game =  stats.transform.FindChild("Btn_Copy").gameObject;
				// The same empty name is passed to copyBtn.UniClick in Update.
				copyBtn.sName = string.Empty;



				//***********************************************************************************
				//編集　情報取得用
				uiName 			    = stats.transform.FindChild("01_ChrName_Panel/LabelS_UserName")				.gameObject.GetComponent<UILabel>();
				// These keep references to the labels filled above, so the edit flow can reach the
				// same UILabel instances without repeating the path lookups.
				uiIntroduction 	    = stats.transform.FindChild("05_Introduction_Panel/LabelS_Testimonials")	.gameObject.GetComponent<UILabel>();
				uiProducerName 	    = stats.transform.FindChild("08_ProducerName_Panel/Label_ProducerName")								.GetComponent<UILabel>();

				//***********************************************************************************
				//共通下部ボタン	//名前変更		プロデューサー名変更		自己紹介編集
				tabManager[scrollNum_].btn1.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01/MenuCmn_Btn01(Clone)").gameObject;
				// Each bottom button needs its game object, word sprite and sName set before
				// Update calls Click on it; sName matches the child node name under the button
				// prefab.
				tabManager[scrollNum_].btn1.word = tabManager[scrollNum_].btn1.game.transform.FindChild("Btn_01/Btn01_Word").gameObject.GetComponent<UISprite>();
				tabManager[scrollNum_].btn1.sName = "Btn_01";
				tabManager[scrollNum_].btn1.word.spriteName = "MenuCmn_TagName"	;
				// Only btn1 gets a BtnToggle coroutine, started with argument 1.
				main.StartCoroutine(tabManager[scrollNum_].btn1.BtnToggle(1));	

				//プロデューサー名変更
				tabManager[scrollNum_].btn2.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02/MenuCmn_Btn05(Clone)").gameObject;
				tabManager[scrollNum_].btn2.word = tabManager[scrollNum_].btn2.game.transform.FindChild("Btn_05/Btn05_Word").gameObject.GetComponent<UISprite>();
				tabManager[scrollNum_].btn2.sName = "Btn_05";
				// btn2 keeps its prefab state, and its word sprite is swapped to the producer
				// label.
				tabManager[scrollNum_].btn2.word.spriteName = "Etc_TextProducer"	;						

				//プロフィール編集
				tabManager[scrollNum_].btn3.game = obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn03/MenuCmn_Btn06(Clone)").gameObject;
				// For btn3 the UISprite is read from the button node itself rather than a separate
				// word child, and its sprite name is left as in the prefab.
				tabManager[scrollNum_].btn3.word = tabManager[scrollNum_].btn3.game.transform.FindChild("Btn_06").gameObject.GetComponent<UISprite>();
				tabManager[scrollNum_].btn3.sName = "Btn_06";
				

				//***********************************************************************************
				ScrollSetEnd(scrollNum_,obj_);

			}

			//***********************************************************************************
			//定常処理
			public void Update(int scrollNow_){

				// Runs each frame for the scroll page currently shown; any page without a
				// ScrollSet entry is ignored entirely.
				if(tabManager.ContainsKey(scrollNow_)){
					// The click handlers are passed in on every call, so the buttons always route
					// to the three edit openers.
					tabManager[scrollNow_].btn1.Click(()=>OpenNameEdit());	//ユーザー名変更
					tabManager[scrollNow_].btn2.Click(()=>OpenProducerNameEdit());	//プロデューサー名変更
					tabManager[scrollNow_].btn3.Click (()=>OpenIntroductionEdit());	//プロフィール編集

					//コピーボタン
					copyBtn.UniClick(()=>{CopyWindow();},string.Empty);



					// When any single button has been marked noTouch, the block spreads that flag
					// to every button on the page and to copyBtn, so that one press locks them
					// all. It does this only while the page lock is not yet set.
					if(tabManager[scrollNow_].btn1.noTouch || tabManager[scrollNow_].btn2.noTouch || tabManager[scrollNow_].btn3.noTouch ||tabManager[scrollNow_].groupSkillBtn.noTouch||tabManager[scrollNow_].skillBtn.noTouch || tabManager[scrollNow_].cardPos.noTouch || tabManager[scrollNow_].share.noTouch||copyBtn.noTouch){
						if(tabManager[scrollNow_].nowNoTouch==false){
							tabManager[scrollNow_].btn1.noTouch   = tabManager[scrollNow_].btn2.noTouch    = tabManager[scrollNow_].btn3.noTouch     = tabManager[scrollNow_].groupSkillBtn.noTouch	= 
							tabManager[scrollNow_].skillBtn.noTouch   = tabManager[scrollNow_].cardPos.noTouch    = copyBtn.noTouch         =	tabManager[scrollNow_].share.noTouch	        = true;
						}
					}


					// The page-level lock turns on only once every flag is true. For example,
					// after btn1 is pressed, the block above sets all eight flags, and this check
					// then sets nowNoTouch.
					if(tabManager[scrollNow_].btn1.noTouch && tabManager[scrollNow_].btn2.noTouch && tabManager[scrollNow_].btn3.noTouch && tabManager[scrollNow_].groupSkillBtn.noTouch && tabManager[scrollNow_].skillBtn.noTouch && tabManager[scrollNow_].cardPos.noTouch && tabManager[scrollNow_].share.noTouch && copyBtn.noTouch){
						tabManager[scrollNow_].nowNoTouch = true;
					}

					// While the page is locked, the page's NoTouchReset and copyBtn's NoTouchReset
					// coroutines are started from main.
					if(tabManager[scrollNow_].nowNoTouch == true){
						main.StartCoroutine(tabManager[scrollNow_].NoTouchReset ());
						main.StartCoroutine(copyBtn.NoTouchReset());
					}


				}
			}


			//共通終了処理
			public void Terminate(){
				// Cleanup is delegated entirely to the shared CmnTerminate.
				CmnTerminate();
			}

			//***********************************************************************************
			//ID　コピー　ウィンドウ
			private void CopyWindow(){
				// Copies the decimal form of public_id, the same text shown in the ID label, and
				// then opens a confirmation box whose button 4 only closes it.
				AndroidPlugin.CallClipboardCopy(DataManager.userData.public_id.ToString());
				WindowManager.boxOpenId04(  "Etc_IDCopy_Window" , "" , "ユーザーIDをクリップボードに\nコピーしました。" , WindowManager.scrollType.kScroll01 , new Dictionary<int,System.Action>(){{4,()=>WindowManager.close("Etc_IDCopy_Window")}} , ()=>{Sys.Log("終了処理");} , null , null );
			}


			//自己紹介編集ウィンドウ
			IEnumerator MyProfileWindow(float wait_=0f){
				// With the default wait of 0 the coroutine still yields once before opening the
				// window.
				yield return new WaitForSeconds(wait_);

				//Prefabたち
				GameObject IntroductionWindow = (GameObject)Resources.Load("Data/UI/Etc/Etc_LinkWinM_Introduction");		//自己紹介窓

				// The loaded resource is activated before it is handed to boxOpenId11 as the
				// window body. Button 1 cancels by clearing the loading and no-touch overlays and
				// closing the window, and button 4 submits.
				IntroductionWindow.SetActive(true);
				WindowManager.boxOpenId11(  "Etc_Introduction" , Scenes.Common.StringIchuManager.getString(  30216 ) , IntroductionWindow , WindowManager.scrollType.kScroll01 , new Dictionary<int,System.Action>(){{1,()=>{LoadingCtlManager.connectingDraw(false);NoTouchManager.noTouchEnable(false);WindowManager.close("Etc_Introduction");}},{4,()=>SubmitIntroduction(IntroductionWindow)}} , ()=>{Sys.Log("終了処理");NoTouchManager.touchPermit = true;} , null 	);


				// The button-4 lambda captures this variable, so SubmitIntroduction is passed the live window
				// body set here, not the prefab.
				IntroductionWindow = WindowManager.bodyObject("Etc_Introduction");

				// On devices flagged by InputCheck.isHtcDevice, the message input submits on
				// Return and its label shrinks to one line instead of wrapping.
				if( InputCheck.isHtcDevice() ){
					IntroductionWindow.transform.FindChild("Ctrl_Message")         .GetComponent<UIInput>().onReturnKey	= UIInput.OnReturnKey.Submit;
					IntroductionWindow.transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().maxLineCount = 1;
                    IntroductionWindow.transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ShrinkContent;
				}



			}

			//***********************************************************************************
			//入力チェック
			void StringCheck(string name , System.Action success_ , System.Action failed_ , List<string> allowChara_ = null ){
				//改行削除
				string inputTmp = name.Replace("\r",string.Empty).Replace("\n",string.Empty);

				//入力チェック
				if( InputCheck.Check(inputTmp,allowChara_ ) != 1 ){
					// failed_ runs before the error window opens. Callers use failed_ to restore
					// touchPermit, so a rejected input can be resubmitted.
					failed_();
					ErrorManager.openErrorWindow(new ErrorObject(457)  ,()=>{} , null, null, null );
				}else{
					// Success requires InputCheck.Check to return exactly 1 on the text with CR
					// and LF removed. allowChara_ is passed through unchanged, and it is null when
					// no list is given.
					success_();
				}


			}


			//ユーザー名変更
			IEnumerator NameChange(float wait_=0f){
				// Same open sequence as MyProfileWindow: wait, load, activate, open with cancel on
				// button 1 and submit on button 4, then rebind the captured variable to the live
				// body.
				yield return new WaitForSeconds(wait_);

				//Prefabたち
				GameObject NameWindow   	  = (GameObject)Resources.Load("Data/UI/Etc/Etc_LinkWinM_NameEdit");			//名前変更

				NameWindow.SetActive(true);
				// Both name-edit windows are opened under the same id "Etc_NameEnter_WindowTitle".
				// SubmitUserName and SubmitProducerName therefore read the same label path, and this id has to stay in step
				// with the lookups there.
				WindowManager.boxOpenId11(  "Etc_NameEnter_WindowTitle" , Scenes.Common.StringIchuManager.getString(  30219 ) , NameWindow , WindowManager.scrollType.kScroll01 , new Dictionary<int,System.Action>(){{1,()=>{LoadingCtlManager.connectingDraw(false);NoTouchManager.noTouchEnable(false);WindowManager.close("Etc_NameEnter_WindowTitle");}},{4,()=>SubmitUserName(NameWindow)}} , ()=>{Sys.Log("終了処理");NoTouchManager.touchPermit = true;} , null );

				// The button-4 lambda above captures this variable rather than its value. After
				// this reassignment, SubmitUserName receives the opened window body instead of the loaded
				// prefab.
				NameWindow = WindowManager.bodyObject("Etc_NameEnter_WindowTitle");


			}

			//プロデューサー名変更
			IEnumerator ProducerNameChange(float wait_=0f){
				// Mirrors NameChange but uses its own prefab, title string and submit method.
				yield return new WaitForSeconds(wait_);
				
				//Prefabたち
				GameObject ProducerNameWindow = (GameObject)Resources.Load("Data/UI/Etc/Etc_LinkWinM_ProducerEdit");		//プロデューサー名変更

				ProducerNameWindow.SetActive(true);
				// This reuses the user-name window id, so only one of the two name windows can be
				// open at a time. SubmitProducerName finds its label through this id.
				WindowManager.boxOpenId11(  "Etc_NameEnter_WindowTitle" , Scenes.Common.StringIchuManager.getString(  30220 ) , ProducerNameWindow , WindowManager.scrollType.kScroll01 , new Dictionary<int,System.Action>(){{1,()=>{LoadingCtlManager.connectingDraw(false);NoTouchManager.noTouchEnable(false);WindowManager.close("Etc_NameEnter_WindowTitle");}},{4,()=>SubmitProducerName(ProducerNameWindow)}} , ()=>{Sys.Log("終了処理");NoTouchManager.touchPermit = true;} , null );

				// As in NameChange, the button-4 lambda captures this variable, so
				// SubmitProducerName receives the opened body.
				ProducerNameWindow = WindowManager.bodyObject("Etc_NameEnter_WindowTitle");


			}


			//***********************************************************************************
			//ウィンドウ関連処理

			//ユーザー名の変更
			void OpenNameEdit(){
				// Each opener only starts its coroutine on main, so the window opens on a later
				// frame.
				main.StartCoroutine(NameChange());
			}
			//プロデューサー名の変更
			void OpenProducerNameEdit(){
				main.StartCoroutine(ProducerNameChange());
			}
			//自己紹介の編集
			void OpenIntroductionEdit(){
				main.StartCoroutine( MyProfileWindow() );
			}
			//IDコピー
			void OpenCopyWindow(){
				CopyWindow();
			}

			//***********************************************************************************
			//プロフィール編集ボタン
			private void SubmitIntroduction(GameObject swapObj_){

				// touchPermit is cleared at once so repeated presses of button 4 are ignored. It
				// is restored on the failure path, and the close callback given to boxOpenId11
				// also sets it back to true.
				if(NoTouchManager.touchPermit){
					NoTouchManager.touchPermit = false;

					//防止処理
					switch( WindowManager.bodyObject("Etc_Introduction").transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().text ){
					// The label still shows the placeholder text, so nothing was edited. The
					// window is closed without any request, and the overlays are cleared as on
					// cancel.
					case "タッチで自己紹介を編集できます":
						LoadingCtlManager.connectingDraw(false);
						NoTouchManager.noTouchEnable(false);
						WindowManager.close("Etc_Introduction");
						break;
					default:
						// The introduction also allows the half-width and full-width spaces listed
						// below. The name checks pass no list, so StringCheck gives
						// InputCheck.Check null for them.
						StringCheck(WindowManager.bodyObject("Etc_Introduction").transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().text,
							()=>{
								// The label text is read again here rather than captured, so the
								// request sends whatever the live window body holds at this
								// moment.
								main.StartCoroutine(ChangeProfileNetworkRequest(WindowManager.bodyObject("Etc_Introduction").transform.FindChild("Ctrl_Message/Label_Message").GetComponent<UILabel>().text));
								WindowManager.close("Etc_Introduction");					
							},
							()=>{
								// Logs the rejection and releases the gate; the window stays open
								// for another try.
								Sys.Log("stringCheck error");
								NoTouchManager.touchPermit = true;
							},
							new List<string>(){" ","　"});
						break;
					}

				}else{
					// Reached when button 4 fires while an earlier submit still holds the gate;
					// nothing else happens.
					Sys.Log("AAAAAAA!!!!!!!!!");
				}
			}

			//ユーザー名の変更
			private void SubmitUserName(GameObject swapObj_){
				// Same gate pattern as SubmitIntroduction.
				if(NoTouchManager.touchPermit){
					NoTouchManager.touchPermit = false;

					//防止処理
					//初期化表示のままの時も変更が入ってないのでエラー			初期文章が表示されているときは
					if( WindowManager.bodyObject("Etc_NameEnter_WindowTitle").transform.FindChild("Ctrl_Name/Label_Name").GetComponent<UILabel>().text == Scenes.Common.StringIchuManager.getString( 30219 ) ){
						LoadingCtlManager.connectingDraw(false);
						NoTouchManager.noTouchEnable(false);
						WindowManager.close("Etc_NameEnter_WindowTitle");
					}else{
						//入力チェック
						StringCheck(WindowManager.bodyObject("Etc_NameEnter_WindowTitle").transform.FindChild("Ctrl_Name/Label_Name").GetComponent<UILabel>().text ,
						            ()=>{
										// On success the request coroutine starts before the
										// window closes. Both read the body by the shared window
										// id, so the text is taken while the window still exists.
										main.StartCoroutine(ChangeNameNetworkRequest(WindowManager.bodyObject("Etc_NameEnter_WindowTitle").transform.FindChild("Ctrl_Name/Label_Name").GetComponent<UILabel>().text));
										WindowManager.close("Etc_NameEnter_WindowTitle");					
									},
						            ()=>{
										Sys.Log("stringCheck error");						
										NoTouchManager.touchPermit = true;
									}
						            );
					}

				}else{
					Sys.Log("AAAAAAA!!!!!!!!!");
				}
			}

			//プロデューサー名の変更
			private void SubmitProducerName(GameObject swapObj_){
				// Same gate and flow as SubmitUserName, on the shared window id.
				if(NoTouchManager.touchPermit){
					NoTouchManager.touchPermit = false;

					//防止処理
					//初期化表示のままの時も変更が入ってないのでエラー			初期文章が表示されているときは
					if( WindowManager.bodyObject("Etc_NameEnter_WindowTitle").transform.FindChild("Ctrl_Name/Label_Name").GetComponent<UILabel>().text == Scenes.Common.StringIchuManager.getString( 30334 ) ){
						LoadingCtlManager.connectingDraw(false);
						NoTouchManager.noTouchEnable(false);
						WindowManager.close("Etc_NameEnter_WindowTitle");
					}else{
						//入力チェック
						StringCheck(WindowManager.bodyObject("Etc_NameEnter_WindowTitle").transform.FindChild("Ctrl_Name/Label_Name").GetComponent<UILabel>().text ,
						            ()=>{
										// Starts the producer-name request with the current label
										// text and then closes the shared name window.
										main.StartCoroutine(ChangeProducerNameNetworkRequest(WindowManager.bodyObject("Etc_NameEnter_WindowTitle").transform.FindChild("Ctrl_Name/Label_Name").GetComponent<UILabel>().text));
										WindowManager.close("Etc_NameEnter_WindowTitle");					
									},
						            ()=>{
										Sys.Log("stringCheck error");						
										NoTouchManager.touchPermit = true;
									}
						            );
					}

				}
			}





		}
	}
}
