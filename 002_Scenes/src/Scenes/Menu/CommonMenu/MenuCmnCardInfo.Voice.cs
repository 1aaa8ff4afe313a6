/*
 * Drives the voice data of cards: a yes/no dialog before downloading, a download with a progress
 * gauge, deletion of local voice files in the same gauge window, and a window that plays three
 * unlockable lines. VoiceGaugeDownload, VoiceDLCheck and AllDlWind open the dialogs. Their confirm
 * buttons fill ResourceManager's download list and start the GaugeDownload coroutine. That
 * coroutine feeds ResourceManager callbacks into the shared gage fraction and VoiceGaugeUpdate,
 * then opens a finishing dialog that runs the stored callbacks and clears wEnd. The nested InfoCmn
 * class keeps the tab and button objects of each scroll page and shows only those of the current
 * page.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Common.Data.Client;
using Common.Data.Server;


using StringManager = PrideRia.StringManager;

//情報共通ビュー
namespace Scenes.Menu.CommonMenu
{
	public sealed partial class MenuCmnCardInfo : MonoBehaviour
	{
		public void isHaveCard(bool flag_){ 
			iHaveCard = flag_;
		}

		public void isNoLock(bool flag_){ 
			noLock = flag_;
		}

		public bool ReturnError()
		{
			return returnError;
		}

		/// <summary>
		/// Voices the gauge download.
		/// </summary>
		/// <param name="cardId_">Card identifier.</param>
		public void VoiceGaugeDownload(ushort cardId_, byte type_ = 0, Action endDelegate_ = null, bool char_ = false, bool dlScene_ = false)
		{
			// A new one-element list replaces any earlier cIdList, so a confirmed download covers
			// this card only.
			cIdList = new List<ushort>();
			cIdList.Add(cardId_);

			// A null delegate leaves wEnd as it was. wEnd is cleared by delReset when the dialog
			// is cancelled or the finishing dialog closes.
			if (endDelegate_ != null)
				wEnd = endDelegate_;

			// Nothing downloads here; the download starts only from the confirm button of the
			// dialog that VoiceDLCheck opens.
			VoiceDLCheck(cardId_, type_, char_, dlScene_);
		}

		public IEnumerator GaugeDownload(List<ushort> id_, Action endWindow_ = null, bool solo_ = true, bool dlScene_ = false)
		{
			// Every later lookup by windowName, including those in VoiceGaugeUpdate, finds this
			// window's body, so the window must exist before any progress callback fires.
			WindowManager.boxOpenId42(windowName,
			                          StringManager.GetInstance().getString(12505),
			                          Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL") as GameObject,
			                          WindowManager.scrollType.kScroll03,
			                          new Dictionary<int, System.Action>(),
			                          ()=> { PrideRia.Sys.Log(windowName+":終了"); },
			                          null
			                         );

			// Bar, percent and byte labels are reset to zero so a reopened window does not show
			// the previous run.
			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Gage")
				.gameObject.GetComponent<UISprite>().fillAmount = 0.0f;
			
			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Label_Percent")
				.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12702), "0");

			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Label_Byte")
				.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12706), "0", "0");

			gage = 0.0f;

			// One frame passes so the window is built before its animators are started.
			yield return null;

			// Unscaled time keeps both loop animations running even when Time.timeScale is zero.
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().Play("Downlording_Loop");
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().Play("Star_Loop");
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
			yield return null;

			// Keeps the device awake during the download; the completion and error callbacks both
			// restore the system setting.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			// With solo_ true the caller has already filled ResourceManager's list, as AllDlWind
			// and the character path of VoiceDLCheck do. With false the card voice list is built
			// here from id_.
			if(!solo_)
				ResourceManager.cardVoiceDownloadListCreate(id_);
			uint totalSize    = ResourceManager.downloadSize;
			uint completeSize = 0;
			bool downloadEnd  = false;
			float lastProgress = 0.0f;

			// The four callbacks are completion, error, completion of one file with its byte size,
			// and in-flight progress of the current request with that request's size.
			ResourceManager.download( ()=>
				{
							Screen.sleepTimeout = SleepTimeout.SystemSetting;
					// The wait loop below only exits through this flag.
					downloadEnd = true;
				},
				(ErrorObject e_)=>
				{
					Action errorEnd  = null;
					Action errorBack = null;
							Screen.sleepTimeout = SleepTimeout.SystemSetting;

					// Every error opens an error window. For release and retirement, errorEnd is
					// built first and passed to it, and downloadEnd stays false, so the wait loop
					// below keeps going.
					switch(ErrorManager.errorAction(e_))
					{
					// Title return: after the error window, wEnd is dropped and the network
					// session is ended.
					case ConstManager.kErrorActionTitleReturn:
						errorEnd = ()=>
							{
								GC.Collect();
								delReset();
								NetworkManager.end();
							}; break;
					
					// Reconnection: after the error window, NetworkManager.retryIdentity is
					// called.
					case ConstManager.kErrorActionReconnection:
						errorEnd = ()=>
							{
								NetworkManager.retryIdentity();
							}; break;

					default:
						break;
					}
					ErrorManager.openErrorWindow(e_, errorEnd, errorBack);
				},
				(uint fileSize)=>
					{
					// Example: with downloadSize 2000 and files of 500 and 700 done, completeSize
					// is 1200 and gage is 0.6, shown as 60 percent.
					completeSize += fileSize;
						gage = (float)completeSize / (float)ResourceManager.downloadSize;
					VoiceGaugeUpdate (completeSize);
				},
				(WWW www_, uint size_)=>
					{
							float pro = 0;
							// Bytes done so far plus the finished share of the current file. For
							// example, 1200 done and a 400-byte file at progress 0.5 give 1400.
							// gage is not changed here, so between file completions only the byte
							// label moves.
							pro = (float)size_ * www_.progress;
							uint progress = (uint)pro + completeSize;
							VoiceGaugeUpdate(progress);
				}
			);
			

			// Polls once per frame; an error callback does not set downloadEnd, so after an error
			// the coroutine stays here.
			while(!downloadEnd)
				yield return null;

			// A short pause lets the full gauge be seen before the window closes.
			yield return new WaitForSeconds(0.75f); 

			WindowManager.close(windowName);
			// Three frames let the closed window be torn down before the next window opens.
			yield return null;
			yield return null;
			yield return null;

			string body = StringManager.GetInstance().getString(12018);
			// dlScene_ swaps in a different completion message.
			if(dlScene_)
				body = StringManager.GetInstance().getString(12055);;

			WindowManager.boxOpenId02("VoiceDLEnd", StringManager.GetInstance().getString(12541),
				body, WindowManager.scrollType.kScroll03,
				new Dictionary<int, System.Action> { {4, ()=>{ WindowManager.close("VoiceDLEnd"); }} },
				()=>
				{ 
					// endWindow_ is nulled after one call, so a second run of this callback does
					// not invoke it again.
					if (endWindow_ != null) {
						endWindow_.Invoke ();
						endWindow_ = null;
					}

					// wEnd runs once and is then dropped; the delReset below repeats the clear.
					if (wEnd != null) {
						wEnd.Invoke ();
						delReset();
					}

					GC.Collect();
					delReset();
					// Touch input is unblocked once the finishing dialog closes.
					NoTouchManager.noTouchEnable(false);
					PrideRia.Sys.Log("終了処理:VoiceDLEnd");
				}
			);
		}

		/// <summary>
		/// Optionals the voice delete.
		/// </summary>
		/// <returns>The voice delete.</returns>
		public IEnumerator OptionalVoiceDelete(List<ushort> idList_, Action endDelegate_)
		{
			// Blocks touch input during the delete; no line in this coroutine turns it back on.
			NoTouchManager.noTouchEnable(true);
			List<string> fileList = new List<string>();

			// Only files that exist at this moment are collected, so each id adds zero, one or two
			// paths.
			foreach(ushort chr in idList_)
			{
				fileList.AddRange(CardVoicePath(chr));
			}

			yield return null;

			// The download window prefab is reused and relabelled below for deleting.
			WindowManager.boxOpenId42(windowName,
			                          StringManager.GetInstance().getString(12526),
			                          Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinW_VoiceDL") as GameObject,
			                          WindowManager.scrollType.kScroll03,
			                          new Dictionary<int, System.Action>(),
			                          ()=> {},
			                          null
			);

			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Gage")
				.gameObject.GetComponent<UISprite>().fillAmount = 0.0f;

			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Label_Percent")
				.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12702), "0");

			// In delete mode the byte label counts files: done out of total.
			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Label_Byte")
				.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12708), "0", fileList.Count.ToString());

			// The two LabelAttachString components get delete string ids and are enabled.
			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/LabelS_DL1")
				.gameObject.GetComponent<PrideRia.LabelAttachString>().StringId = 12707;

			WindowManager.bodyObject(windowName)
				.transform.FindChild("LabelS_DL_Txt")
				.gameObject.GetComponent<PrideRia.LabelAttachString>().StringId  = 12030;

			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/LabelS_DL1")
				.gameObject.GetComponent<PrideRia.LabelAttachString>().enabled = true;

			WindowManager.bodyObject(windowName)
				.transform.FindChild("LabelS_DL_Txt")
				.gameObject.GetComponent<PrideRia.LabelAttachString>().enabled = true;

			// The warning label of the download layout is hidden for deleting.
			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/LabelS_DL_Warning")
				.gameObject.SetActive(false);

			gage = 0.0f;

			yield return null;

			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().Play("Downlording_Loop");
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Ten").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().Play("Star_Loop");
			WindowManager.bodyObject(windowName).transform.FindChild("Ctrl_Gage/Ctrl_Star").GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
			yield return null;

			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			uint completeFile = 0;

			// One file per frame lets the gauge redraw between deletions. An empty list skips the
			// loop, and gage stays 0.
			foreach(string file in fileList)
			{
				File.Delete(file);
				completeFile++;
				// Example: after 3 of 4 files gage is 0.75, shown as 75 percent and "3" of "4".
				gage = completeFile * 1.0f/ (float)fileList.Count;
				VoiceGaugeUpdate(completeFile, true, fileList.Count);

				PrideRia.Sys.Log("FileDelete:"+completeFile.ToString("0000")+"/"+fileList.Count.ToString("0000")+" Path:"+file);
				yield return null;
			}
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			yield return new WaitForSeconds(0.75f); 

			WindowManager.close(windowName);
			yield return null;
			yield return null;
			yield return null;

			// endDelegate_ is the close callback of this finishing dialog, so it runs after the
			// user dismisses it.
			WindowManager.boxOpenId02("Etc_DeleteEnd", StringManager.GetInstance().getString(12508),
				StringManager.GetInstance().getString(12019), WindowManager.scrollType.kScroll03,
				new Dictionary<int, System.Action> { {4, ()=>{ WindowManager.close("Etc_DeleteEnd"); }} },
				endDelegate_
			);
		}

		public void AllDlWind(List<ushort> idList_, Action<bool> enddel_ = null, bool cardid = true, bool oneChr = false, bool dlScene_ = false)
		{
			string dlText = StringManager.GetInstance().getString(12016);

			// Example: a first card with chara_id 7 uses name string 1000001 + 7000 = 1007001.
			if(oneChr)
				dlText = string.Format(StringManager.GetInstance().getString(12054), StringManager.GetInstance().getString(1000001u+DataManager.cardInfoM(idList_[0]).chara_id*1000u));
			
			WindowManager.boxOpenId12("Etc_AllDL", StringManager.GetInstance().getString(12512),
				dlText, WindowManager.scrollType.kScroll03,
				new Dictionary<int, System.Action>
				{ 
					{8, () =>
						{ 
							// cardid tells whether idList_ holds card ids or character ids.
							if(cardid)
								ResourceManager.cardVoiceDownloadListCreate(idList_);
							else
								ResourceManager.charaVoiceDownloadListCreate(idList_);
							// solo_ is true because the list was just built above. enddel_ is
							// wrapped so it reports true at most once.
							StartCoroutine(GaugeDownload(idList_, ()=>{ if (enddel_ != null) { enddel_.Invoke (true); enddel_ = null; }}, true, dlScene_)); 
							WindowManager.close("Etc_AllDL"); 
						}}, 

					{16, ()=>
						{ 
							// Cancel unblocks touch, closes the dialog and reports false once.
							NoTouchManager.noTouchEnable(false); 
							WindowManager.close("Etc_AllDL");
							if (enddel_ != null) {
								enddel_.Invoke (false);
								enddel_ = null;
							}
						}},
				},
				()=>{ PrideRia.Sys.Log("終了処理"); }  
			);
		}

		/// <summary>
		/// The path is the card's voice directory plus its cue sheet name. The .acb and .awb files
		/// are added only if they exist, so the result may be empty.
		/// </summary>
		List<string> CardVoicePath(ushort cardid_)
		{
			string fileBasePath = DataManager.cardIdToVoicePath(cardid_)+DataManager.cardIdToCardParamIfoData(cardid_).love_qSheet;
			List<string> path = new List<string>();

			string acbFile = fileBasePath+".acb";
			if(File.Exists(acbFile))
				path.Add(acbFile);

			string awbFile = fileBasePath+".awb";
			if(File.Exists(awbFile))
				path.Add(awbFile);
			
			return path;
		}

		/// <summary>
		/// The shared gage becomes a whole percent, so 0.456 gives 45. The percent is capped at
		/// 100, but the bar fill uses the uncapped gage.
		/// </summary>
		void VoiceGaugeUpdate(uint size_, bool del_ = false, int count_ = 0 )
		{
			int pre = (int)(gage*100.0f);
			pre = pre <= 100 ? pre : 100;

			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Label_Percent")
				.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12702), pre);

			WindowManager.bodyObject(windowName)
				.transform.FindChild("Ctrl_Gage/Gage")
				.gameObject.GetComponent<UISprite>().fillAmount = gage;

			// del_ picks the file-count label 12708 (files done, count_) over the byte label 12706
			// (bytes, downloadSize).
			if(del_)
			{
				WindowManager.bodyObject(windowName)
					.transform.FindChild("Ctrl_Gage/Label_Byte")
					.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12708), size_, count_);
			}
			else
			{
				WindowManager.bodyObject(windowName)
					.transform.FindChild("Ctrl_Gage/Label_Byte")
					.gameObject.GetComponent<UILabel>().text = string.Format(StringIchuManager.getString(12706), size_, ResourceManager.downloadSize);
			}
		}
	
		void VoiceDLCheck(ushort id_, byte type_, bool char_, bool dlScene_)
		{
			string title = string.Empty;
			string text  = string.Empty;	

			// type_ 1 and 2 use fixed texts. Any other value formats a name into string 12015.
			switch(type_)
			{
			case 1: title = StringManager.GetInstance().getString(12504);
					text  = StringManager.GetInstance().getString(12014); break;

			case 2: title = StringManager.GetInstance().getString(19053);
					text  = StringManager.GetInstance().getString(19016); break;

			default: title = StringManager.GetInstance().getString(12504);
						 text  = StringManager.GetInstance().getString(12015);

					// With char_, id_ is read as a character id: 4 gives 1000001 + 4000 = 1004001.
					// Otherwise it is a card: chara_id 5 with variation 2 gives 2000000 + 5000 + 2
					// = 2005002.
					if(char_)
						   text  = string.Format(text, StringIchuManager.getString(1000001u+id_*1000u));
						else
							text  = string.Format(text, StringIchuManager.getString(2000000u+DataManager.cardInfoM(id_).chara_id*1000u+DataManager.cardInfoM(id_).card_variation_id));
						 break;
			}

			WindowManager.boxOpenId12("VoiceDLCheck", title,
				text, WindowManager.scrollType.kScroll03,

				new Dictionary<int, System.Action>
				{
					{8, () =>
						{
							// The character path builds the character list here and passes solo_
							// true. The card path passes false, so GaugeDownload builds the card
							// list from cIdList.
							if(char_)

							{
								List<ushort> list = new List<ushort>();
								list.Add(id_);
								ResourceManager.charaVoiceDownloadListCreate(list);								
								StartCoroutine(GaugeDownload(cIdList, null, true, dlScene_));
							}
							else
							{
								StartCoroutine(GaugeDownload(cIdList, null, false, dlScene_));
							}
							WindowManager.close("VoiceDLCheck");
						}

					}, 

					{16, ()=>
						{ 
							// Cancel drops wEnd, so the callback stored by VoiceGaugeDownload
							// cannot fire after a later download.
							NoTouchManager.noTouchEnable(false); 
							delReset();
							WindowManager.close("VoiceDLCheck");
						}},
				},
				null
			);
		}

		/// <summary>
		/// Clears the completion callback; it is called on cancel, when the finishing dialog
		/// closes, and after a title-return error.
		/// </summary>
		void delReset()
		{
			if (wEnd != null)
				wEnd = null;
		}

		void VoicePlay(ushort cardId_)
		{
			// The cue sheet is registered only if absent. The window's close callback stops
			// loveVoice and removes the sheet again.
			CardParamInfoData prm = DataManager.cardIdToCardParamIfoData(cardId_);
			if (SoundManager.checkCueList(prm.love_qSheet) == null) {
				loveVoice = SoundManager.addCueList (prm.love_qSheet, false, DataManager.cardIdToVoicePath(cardId_) + prm.love_qSheet);
			}

			// Button 1 destroys the view object and closes the window.
			WindowManager.boxOpenId31("VoicePlayView", StringManager.GetInstance().getString(12513),
				Resources.Load("Data/UI/MenuCmn/MenuCmn_LinkWinEx_Voice") as GameObject,
				WindowManager.scrollType.kScroll03,
				new Dictionary<int, System.Action>
				{
					{1, () => { Destroy(voicePlayView); WindowManager.close("VoicePlayView"); }}
				},
				()=>{ loveVoice.stop(); SoundManager.removeCueList(prm.love_qSheet); PrideRia.Sys.Log("終了処理:VoicePlayView");  }
			);

			// The card image, description and line buttons are only set up when the window body
			// was found.
			voicePlayView = WindowManager.bodyObject("VoicePlayView");

			if(voicePlayView != null)
			{
				CardListData card = DataManager.cardInfoM(cardId_);

				// The same file name is used both to load the bundle through load2 and to load the
				// texture asset from it.
				voicePlayView.transform.FindChild("Ctrl_Card/Img_Card").GetComponent<UITexture>().mainTexture =
					ResourceManager.load2(DataManager.cardIdTo512ImgFileName(cardId_)).LoadAsset(DataManager.cardIdTo512ImgFileName(cardId_), typeof(Texture)) as Texture;
				
				voicePlayView.transform.FindChild("LabelS_Description").gameObject.GetComponent<UILabel>().text = 
					StringManager.GetInstance().getString(11501).Replace("{0}", StringIchuManager.getString(1000001u+card.chara_id*1000u));

				//ボタン初期化
				for(int k = 1; k <= 3; k++)
				{
					Util.getComponentToObject<MenuButtonClickAction>(voicePlayView.transform.FindChild("Ctrl_Voice"+k+"/Ctrl_Btn").gameObject);
				}

				//台詞解放情報
				bool[] flag = new bool[4];
				// flag has four slots so lines can be indexed 1 to 3; slot 0 is unused. A line
				// counts as unlocked only when the user data has the character, the card group and
				// the story number with clear_flag 1. Any missing level leaves it false.
				if(DataManager.userData.u_story_love_episode.ContainsKey(card.chara_id.ToString()))
				{
					if(DataManager.userData.u_story_love_episode[card.chara_id.ToString()].ContainsKey(DataManager.cardIdToCardGroup(cardId_).ToString()))
					{
						for(int i = 1; i <= 3; i++)
						{
							string no = string.Empty;
							switch(i)
							{
							case 1: no = prm.love_01_story.ToString(); break;
							case 2: no = prm.love_02_story.ToString(); break;
							case 3: no = prm.love_03_story.ToString(); break;
							}

							if(DataManager.userData.u_story_love_episode[card.chara_id.ToString()][DataManager.cardIdToCardGroup(cardId_).ToString()].ContainsKey(no))
								flag[i] = DataManager.userData.u_story_love_episode[card.chara_id.ToString()][DataManager.cardIdToCardGroup(cardId_).ToString()][no].clear_flag == 1;
							else
								flag[i] = false;
						}
					}
				}

				for(int j = 1; j <= 3; j++)
				{
					string str   = "Ctrl_Voice"+j.ToString()+"/";
					string mPath = str+"Panel/Label_Message"+j.ToString();
					string cPath = str+"Ctrl_Btn/Btn_Voice_"+j.ToString();
					string nPath = str+"Ctrl_Btn";

					if(flag[j])
					{
						voicePlayView.transform.FindChild(mPath).gameObject.GetComponent<UILabel>().text =
							StringManager.GetInstance().getString((uint)(10000003 + j) + card.chara_id*10000u + card.card_variation_id*10u);
						voicePlayView.transform.FindChild(cPath).gameObject.GetComponent<PrideRia.WidgetColorContainer>().ApplyColorIndex = 0;
						// The collider on Ctrl_Btn decides whether the line can be tapped; locked
						// lines get color index 1 and no collider.
						voicePlayView.transform.FindChild(nPath).gameObject.GetComponent<BoxCollider>().enabled = true;
					}
					else
					{
						voicePlayView.transform.FindChild(mPath).gameObject.GetComponent<UILabel>().text =
							StringManager.GetInstance().getString((uint)(10000000 + j) + card.chara_id*10000u + card.card_variation_id*10u).Replace("{0}", StringIchuManager.getString(1000001u+card.chara_id*1000u));
						voicePlayView.transform.FindChild(cPath).gameObject.GetComponent<PrideRia.WidgetColorContainer>().ApplyColorIndex = 1;
						voicePlayView.transform.FindChild(nPath).gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// Progress fraction from 0 to 1, shared by both coroutines and VoiceGaugeUpdate; each run
		/// resets it to 0.
		/// </summary>
		float gage { get; set; }

		GameObject voicePlayView { get; set; }

		/// <summary>
		/// Cue sheet of the playback window; its close callback stops it.
		/// </summary>
		CueSheet loveVoice { get; set; }


		//Cmn共通
		partial class InfoCmn
		{
			//Tab管理
			protected Dictionary<int, MenuObj> tabManager;

			//Tabで使用
			protected ushort easy;
			protected ushort normal;
			protected ushort hard;
			protected ushort expert;

			/// <summary>
			/// Nothing is set up here; CmnInit creates tabManager.
			/// </summary>
			public InfoCmn()
			{
			}

			//Cmn初期化
			protected void CmnInit()
			{
				// CmnInit must run before ScrollSetEnd, which indexes tabManager.
				tabManager = new Dictionary<int, MenuObj>();
			}

			//Cmn終了
			protected void CmnTerminate()
			{
				// The null check makes a second CmnTerminate harmless.
				if(tabManager != null)
				{
					// Every tab object and each present button of every page is moved to disPos
					// before the dictionary is dropped.
					tabManager.Keys.ToList().ForEach(k_=>{
						tabManager[k_].dicTabList.Keys.ToList().ForEach(k2_=>{
							tabManager[k_].dicTabList[k2_].ForEach(k3_=>{
								k3_.gameObject.transform.localPosition = disPos;
							});
						});

						if(tabManager[k_].btn1.game != null)
							tabManager[k_].btn1.game.transform.localPosition = disPos;

						if(tabManager[k_].btn2.game != null)
							tabManager[k_].btn2.game.transform.localPosition = disPos;

						if(tabManager[k_].btn3.game != null)
							tabManager[k_].btn3.game.transform.localPosition = disPos;
					});

					tabManager.Clear();
					tabManager = null;
				}
			}
		
			//スクロール時のコールバック(スクロール開始時)
			protected void ScrollSetStart(int scrollNum_, GameObject obj_)
			{
			}

			/// <summary>
			/// スクロール時のコールバック(スクロール終了時)
			/// </summary>
			protected void ScrollSetEnd(int scrollNum_, GameObject obj_)
			{
				// In each of the three button containers, the child that is this page's button
				// goes to zero and every other child goes to disPos, so only the current page's
				// buttons show. tabManager must hold scrollNum_, or the lookup throws
				// KeyNotFoundException.
				foreach(Transform child1 in obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn01"))
				{
					//スクロール後に表示されるタブを見えるようにする
					if(tabManager[scrollNum_].btn1.game == child1.gameObject)
					{
						tabManager[scrollNum_].btn1.game.transform.localPosition = Vector3.zero;
					}
					else
					{
						//それ以外は消しておく
						child1.localPosition = disPos;
					}
				}

				foreach(Transform child2 in obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn02"))
				{
					if(tabManager[scrollNum_].btn2.game == child2.gameObject)
					{
						tabManager[scrollNum_].btn2.game.transform.localPosition = Vector3.zero;
					}
					else
					{
						child2.localPosition = disPos;
					}
				}
				
				foreach(Transform child3 in obj_.transform.FindChild("Obj/Ctrl_BaseParts/Ctrl_BaseParts/Link_Btn03"))
				{
					if(tabManager[scrollNum_].btn3.game == child3.gameObject)
					{
						tabManager[scrollNum_].btn3.game.transform.localPosition = Vector3.zero;
					}
					else
					{
						child3.localPosition = disPos;
					}
				}

				//カード位置の情報
				if(obj_.transform.FindChild("Obj/Ctrl_CardPos").gameObject.activeInHierarchy)
				{
					// The card collider is switched back on only while the card position object is
					// active in the hierarchy.
					if(!obj_.transform.FindChild("Obj/Ctrl_CardPos").GetComponent<BoxCollider>().enabled)
						obj_.transform.FindChild("Obj/Ctrl_CardPos").GetComponent<BoxCollider>().enabled = true;
				}

				// The page's current tab is refreshed after its buttons are placed.
				tabManager[scrollNum_].SetNowViewTab();
			}
		}
	}
}
