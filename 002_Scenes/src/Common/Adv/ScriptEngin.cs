/*
 * Runs a story scene from a compiled binary script: it fetches the script file for the selected
 * story type, checks it, downloads the assets named by its leading resource commands, reads setup
 * commands, then steps through the rest a few commands per frame. readData decodes each opcode's
 * fields from the shared reader cursor and queues the work on ScriptExecutionManagement by target
 * name; opcodes that must finish first return true and raise _syncObjectCount, which textEndAction
 * or the timed wait later lowers. The expected order is constructor, setParent, scriptDownload and
 * scriptCheck, then scriptMain; scriptEnd and OpenResult play the clear animation and show the
 * reward window, and SettingButton drives the option menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PrideRia;
using Scenes.Common;
using Common.RapData;
using Common.Data.Server.Common;
using FadeManager = Scenes.Common.FadeManager;

namespace Common.Adv
{
	using Util = Scenes.Common.Util;
	/// <summary>
	/// Owns the reader cursor, the per-frame read loop and the scene objects a story needs, and
	/// hands every decoded command to _sem, which runs it on the registered script objects
	/// (character control, sound, text, background, branch, effect, tutorial and others).
	/// </summary>
	public class ScriptEngin
	{
		/// <summary>
		/// kCharactor is pinned to 1, so the members after it number 2 to 5.
		/// </summary>
		public enum InstructionList
		{
			kCharactor = 1,
			kBackGround,
			kBranch,
			kSound,
			kText,
		};

		/// <summary>
		/// Auto-advance delay in read passes; nextCheck lowers _autoCnt once per call and ends the
		/// text only below zero, so a count reset to 180 ends the line on the 181st call, and only
		/// once the voice has also finished.
		/// </summary>
		private const int AUTO_COUNT = 180;
				
		// 非同期処理中のオブジェクト数(オブジェクト中でカウントし、そのオブジェクトの処理が完了した場合にデクリメントする)
		private int _syncObjectCount =0;
		/// <summary>
		/// Countdown for scriptEnd: it is lowered once per scriptEnd frame, PushResult sets it to 5
		/// and the first clear phase sets it to 3 before the result phase may start.
		/// </summary>
		private int _wait =0;
		/// <summary>
		/// Remaining auto-advance passes; set from AUTO_COUNT when auto starts and whenever
		/// textEndAction runs in auto mode.
		/// </summary>
		private int _autoCnt =0;
		/// <summary>
		/// Count of resource load failures reported through the error callbacks given to loaders;
		/// opcode 0xE04 stops the story when it is above zero.
		/// </summary>
		private int _errorCnt =0;
		/// <summary>
		/// Seconds left before the next command may be read; opcodes 0x0A02 and 0xF08 set it from
		/// milliseconds and the main loop counts it down with the frame delta.
		/// </summary>
		private float _readWait;
		/// <summary>
		/// Last frame delta subtracted from _readWait; it starts at -1 so the first real delta
		/// always differs from it and is subtracted.
		/// </summary>
		private float _beforTime;

		private bool _isTap = false;
		/// <summary>
		/// Keeps both the main read loop in scriptMain and the tap watcher running; clearing it
		/// ends the story.
		/// </summary>
		private bool _isActive = false; 
		private bool _isAuto = false;
		private bool _isSkip = false;
		/// <summary>
		/// True while the option window is open; the main loop then reads nothing but keeps
		/// yielding frames.
		/// </summary>
		private bool _settingFlag = false;
		/// <summary>
		/// True while the message UI is hidden by the off button; a tap in this state restores the
		/// UI instead of advancing.
		/// </summary>
		private bool _isTapOff = false;
		/// <summary>
		/// Marks that scriptEnd has started the clear animation and now waits to open the result.
		/// </summary>
		private bool _endFlag = false;
		/// <summary>
		/// Set by PushResult; when the option window closes it turns into _clearFlag and the
		/// parent's _comFlag.
		/// </summary>
		private bool _resultFlag = false;
		/// <summary>
		/// Set by the clear opcode or by a result request; once set, SettingButton no longer opens
		/// the option window.
		/// </summary>
		private bool _clearFlag = false;
		private bool _rewardFlag = false;
		/// <summary>
		/// Set by PushLog so that the option window's close callback opens the back log next.
		/// </summary>
		private bool _backLogFlag = false;
		/// <summary>
		/// Chooses in OpenResult between the reward window (true) and stopping at once (false).
		/// </summary>
		private bool _firstFlag = false;
		/// <summary>
		/// Cleared when a line of text starts and set again in textEndAction.
		/// </summary>
		private bool _advNoTouchFlag = true;
		/// <summary>
		/// Lets only the first of the Log, Auto, Skip and Finish buttons act per opening of the
		/// option window; SettingButton resets it each time the window opens.
		/// </summary>
		private bool _winTouchFlag = false;

		/// <summary>
		/// Set by the choice opcodes; while true the main loop reads nothing until branchAction
		/// moves the cursor to the chosen branch.
		/// </summary>
		private bool _branchFlag = false;
		/// <summary>
		/// Reported by getScriptError after a failed binary check or after 0xE04 found load errors.
		/// </summary>
		private bool _scriptErrorFlag = false;
		/// <summary>
		/// Starts true and stays true until the resource download finishes or no download is
		/// needed; scriptMain waits on it before reading setup commands.
		/// </summary>
		private bool _resourceDLFlag = true;
		/// <summary>
		/// Set only when 0xE03 found something to fetch, so scriptMain hides the download indicator
		/// only if it was shown.
		/// </summary>
		private bool _downloadFlag = false;

		/// <summary>
		/// Single cursor over the script data; resourceDownload, dataRead, the main loop and
		/// branchAction all read or move it, so each reader must consume exactly the bytes its
		/// opcode defines.
		/// </summary>
		private ReadBinary _readBinary = null;
		private GameObject _charaOriginal;
		private GameObject _text;
		private GameObject _window;
		private GameObject _setting;
		private GameObject _settingButton;
		private GameObject _branch;
		private GameObject _offButton;

		/// <summary>
		/// Front and back particle objects handed to characters by opcodes 0x0116 to 0x0119; the
		/// fire and flower effects have only a back part.
		/// </summary>
		private GameObject _efKirakiraF;
		private GameObject _efKirakiraB;
		private GameObject _efDonyoriF;
		private GameObject _efDonyoriB;
		private GameObject _efFire;
		private GameObject _efFlower;

		/// <summary>
		/// Read iterations per frame in normal play; skip mode switches to SKIPCOUNT but also
		/// yields after each iteration.
		/// </summary>
		private int NORMALCOUNT = 2;
		private int SKIPCOUNT = 6;

		/// <summary>
		/// UI camera root under the scene path; dataRead looks up the tutorial panels below it.
		/// </summary>
		private GameObject _center;
		/// <summary>
		/// Body of the open option window; the main loop treats null as the window having been
		/// closed.
		/// </summary>
		private GameObject _menuObj;
		/// <summary>
		/// _logFlag and _menuCloseFlag are both set when the option window closes into the back
		/// log; the main loop then scrolls the log once and clears them.
		/// </summary>
		private bool _logFlag = false;
		private bool _menuCloseFlag = false;

		/// <summary>
		/// Pool of six character objects cloned from _charaOriginal, shared with
		/// ScriptCharacterCtrl in dataRead.
		/// </summary>
		private List<GameObject> _charaObj;

		/// <summary>
		/// Map handed as is to ScriptCharacterCtrl in dataRead; this class never fills it.
		/// </summary>
		Dictionary<string, int> _chrObjeCtrl;

		/// <summary>
		/// Scene owner set by setParent; the clear opcode and scriptEnd read and write its flags.
		/// </summary>
		private Adv _parent;
		private ScriptSound _sound;
		private ScriptText _scriptText;
		private ScriptCharacterCtrl _chrCtrl;
		/// <summary>
		/// Four parts of the clear animation, hidden in the constructor and shown by scriptEnd.
		/// </summary>
		private GameObject[] _clearEffect;
		/// <summary>
		/// Central command store: readData queues commands and completion actions on it, and the
		/// main loop calls its update once per read iteration.
		/// </summary>
		private ScriptExecutionManagement _sem;
		/// <summary>
		/// Component added to "Adv/Main" in the constructor; used for the tap-watch loop and the
		/// delayed step in PushAuto.
		/// </summary>
		private ScriptCoroutine _scriptCoroutine;

		/// <summary>
		/// Number of read iterations in one frame of the main loop, NORMALCOUNT or SKIPCOUNT.
		/// </summary>
		private int _nowSkipCount { get; set; }

		/** 
		 * Constructor
		 */
		public ScriptEngin ( string pass_)
		{
			// Start in normal speed; PushSkip raises this and a tap during skip lowers it back.
			_nowSkipCount = NORMALCOUNT;

			this._isTap		= false; 
			this._isAuto	= false;
			this._isActive	= true;

			this._readWait		= 0.0F;

			this._clearFlag		= false;
			this._resultFlag 	= false;
			_advNoTouchFlag = true;
			_winTouchFlag = false;
			_scriptErrorFlag = false;
			_resourceDLFlag = true;
			_downloadFlag = false;
			_logFlag = false;
			_menuCloseFlag = false;

			// キラキラ・灰・僕の心ほか
			this.setEffect();

			// 元キャラ
			this._charaOriginal = GameObject.Find("Adv_Chr");
			this._charaOriginal.SetActive(false);

			this._wait = 0;
			this._errorCnt = 0;

			this._beforTime = -1.0f;

			GameObject advRoot = GameObject.Find(pass_);
			// Buttons get their UIButton and click handler only outside the tutorial (distinction
			// 0); OFFButtonAction and scriptEnd rely on _offButton and _setting being set in that
			// case.
			if(StoryRapData._selectDistinctionData != 0){
				this.SettingButtonMake();
                this.OffButtonMake();
			}
			// Both buttons start hidden; GameObject.Find cannot return them once inactive, so the
			// finish opcode re-shows them through their parents' transforms.
			GameObject.Find("Btn_Setting").SetActive(false);
			GameObject.Find("Btn_Off").SetActive(false);


			
			// ムービー関連の再生
			GameObject advCut01Chara  = GameObject.Find(pass_+"/UI Root/UICamera/AnchorCenter").transform.FindChild("Adv_Cut02/Ctrl_Cut").gameObject;
			advCut01Chara.SetActive(false);
			GameObject advCut02Chara  = GameObject.Find(pass_+"/UI Root/UICamera/AnchorCenter").transform.FindChild("Adv_Cut01/Ctrl_Cut").gameObject;
			advCut02Chara.SetActive(false);

			// クリア
			GameObject clearSS = GameObject.Find (pass_+"/UI Root_3D/Camera_SS1/View/story_clear");
			_center = GameObject.Find(pass_+"/UI Root/UICamera");
			Script_SpriteStudio_PartsRoot ssClearRoot = clearSS.GetComponent<Script_SpriteStudio_PartsRoot> ();
			ssClearRoot.FlagHideForce = true;
			// The four clear parts are all reached under the same story_clear object and hidden
			// until scriptEnd activates them.
			_clearEffect = new GameObject[4];
			_clearEffect[0] = GameObject.Find (  pass_+"/UI Root_3D/Camera_SS1/View/story_clear").transform.FindChild ("PT_story_clear/story_clear_Star1").transform.gameObject;
			_clearEffect[1] = GameObject.Find (  pass_+"/UI Root_3D/Camera_SS1/View/story_clear").transform.FindChild ("PT_story_clear/story_clear_Star2").transform.gameObject;
			_clearEffect[2] = GameObject.Find (  pass_+"/UI Root_3D/Camera_SS1/View/story_clear").transform.FindChild ("PT_story_clear/story_clear_kirakira").transform.gameObject;
			_clearEffect[3] = GameObject.Find (  pass_+"/UI Root_3D/Camera_SS1/View/story_clear").transform.FindChild ("PT_story_clear/InGame_Mask").transform.gameObject;
			for( int i =0 ; i < 4 ; i++ ){
				_clearEffect[i].SetActive(false);
			}

			// キャラ用オブジェクト格納領域を作成する(恐らく6キャラ格納で十分であろ！)
			_charaObj = new List<GameObject>();
			// Six clones are made up front; all carry the same name "ChrObj", so they are told
			// apart by their list index, not by name.
			for( int i =0; i < 6; i++ )
			{
				_charaObj.Add(NGUITools.AddChild( GameObject.Find("UI Root_Chr/UICamera/AnchorCenter"),  _charaOriginal)); 

				_charaObj[i].name = "ChrObj";
			}

			// Filled by the character control after dataRead passes it on.
			_chrObjeCtrl = new Dictionary<string, int>();

			
			// The coroutine component is added first so the GetComponent call below can find it.
			GameObject.Find ("Adv/Main").AddComponent<ScriptCoroutine> ();
			_sem = new ScriptExecutionManagement ();
			
			_scriptCoroutine = GameObject.Find ("Adv/Main").GetComponent<ScriptCoroutine> ();

			// No next button is pending at start, so the first pass may read commands.
			_nextButtonFlag = false;

			_autoCnt = 0;
		}
		
		/**
		 * Destructor
		 */
		~ScriptEngin()
		{
			// The finalizer only drops references; destroying the scene objects is scriptDelete's
			// job and must happen on the main thread before this object is collected.
			_readBinary = null;
			// With _charaObj null the lifted comparison against a null int? is false, so the loop
			// is skipped instead of throwing.
			for( int i = 0; i < _charaObj?.Count; i++ )
			{
				_charaObj[i] = null;
			}
			_charaObj?.Clear();
			_charaObj = null;


			_charaOriginal = null;
			_text = null;
			_window = null;
			_setting = null;
			_settingButton = null;
			_branch = null;
			_offButton = null;
			_efKirakiraF = null;
			_efKirakiraB = null;
			_efDonyoriF = null;
			_efDonyoriB = null;
			_efFire = null;
			_efFlower = null;
			_center = null;
			_menuObj = null;

			if( _charaObj != null )
			{
				for( int i = 0; i < _charaObj.Count; i++ )
				{
					_charaObj[i] = null;
				}
				_charaObj.Clear();
				_charaObj = null;
			}

			_parent = null;
			_sound = null;
			_cutin = null;
			_scriptText = null;
			_chrCtrl = null;

			// Same null-conditional guard as above for the clear effect array.
			for( int i = 0; i < _clearEffect?.Length; i++ )
			{
				_clearEffect[i] = null;
			}
			_clearEffect = null;

			// Entries are nulled before the clear so no ItemList stays referenced from this
			// object.
			if( get_item_list != null )
			{
				foreach( string id in get_item_list.Keys )
				{
					get_item_list[id] = null;
				}
				get_item_list.Clear();
			}
			get_item_list = null;
			
			_sem = null;
			
			_scriptCoroutine = null;
			
			_nextButton = null;
		}
		
		/**
		 *	スクリプトのダウンロード
		 */
		public IEnumerator scriptDownload(Action callBack_)
		{

			// Stays true until the download completion callback clears it, or is cleared at once
			// when there is nothing to fetch.
			bool dlFlag = true;
			string fileName = string.Empty;

			// Story type 0 is the tutorial, 1 main story, 2 individual scenario and 3 event
			// scenario; any other value leaves fileName empty and that empty name is queued.
			if( StoryRapData._selectDistinctionData == 0 )
			{
				// チュートリアル
				fileName = ConstManager.kTutorialStoryFile;
			}else if( StoryRapData._selectDistinctionData == 1 ){
				// メインストーリー
				fileName = string.Format( ConstManager.kMainStoryFile, StoryRapData._selectChapterData );
			}else if( StoryRapData._selectDistinctionData == 2 ){
				// 個別シナリオ
				fileName = string.Format( ConstManager.kLoveStoryFile, StoryRapData._selectClassificationData, StoryRapData._selectChapterData );
			}else if( StoryRapData._selectDistinctionData == 3 ){
				// イベントシナリオ
				fileName = string.Format( ConstManager.kEventStoryFile, StoryRapData._selectClassificationData, StoryRapData._selectChapterData );
			}
			enginLog ("Download Script-------------------------------------------------------------------------------");
			enginLog ("ScriptFileName :" + fileName);
			enginLog ("----------------------------------------------------------------------------------------------");

			// The list is reset before adding, so only this script file is prepared here.
			ResourceManager.advDownLoadListInit();
			ResourceManager.advDownLoadListAdd( fileName );

			// Returns the byte size still to fetch; 0 means the file is already present and the
			// download step is skipped.
			uint dlSize = ResourceManager.advadvDownLoadReady ();

			if( dlSize != 0 )
			{
				uint totalSize = dlSize;
				uint completeSize = 0;
				float tmpSize = 0.0f;

 				float lastProgress = 0;

				// Callbacks in order: all done, per-file error (ignored), one file done, progress
				// of the current file, then a retry handler that shows the error panel.
				ResourceManager.download(
					()=>{
						dlFlag = false;
					},
					(e_)=>{
					},
					(size_)=>{
						// Completed files add their full size; with totalSize 2000 and a first
						// 500-byte file done the bar shows 25.
						completeSize += size_;
						float tmpPar = ((float)completeSize / (float)totalSize) * 100;
						lastProgress = 0;
						LoadingCtlManager.percentValue ((float)(tmpPar));
					},
					(www_,size_)=>{
						tmpSize = 0.0f;
						// Progress adds the current file's downloaded share to the completed
						// bytes: 500 done plus a 1000-byte file at progress 0.5 gives 1000 of
						// 2000, shown as 50.
						tmpSize = ((float)size_ * www_.progress);

						uint calcSize = (uint)tmpSize + completeSize;

						float tmpPar = ((float)calcSize / (float)totalSize) * 100;
						LoadingCtlManager.percentValue ((float)(tmpPar));
					}
					,false
					,(clickAction_)=>{
						// On a failure the connecting indicator is replaced by the error panel,
						// the bar is held at the completed share and the retry button is wired to
						// the handler the download supplies.
						LoadingCtlManager.connectingDraw(false);
						LoadingCtlManager.errorDraw(true);
						float tmpPar = ((float)completeSize / (float)totalSize) * 100;
						LoadingCtlManager.percentValue ((float)(tmpPar));
						LoadingCtlManager.buttonRetryAction(clickAction_);
					}
					,false);
			}else{
				dlFlag = false;
			}
			// Poll once per frame until the completion callback fires.
			while(dlFlag)
			{
				yield return 0;
			}
			yield return 0;

			enginLog ("DLEND----------------------------------------------------------------------------------------------");

			// Runs one frame after the download ends, whether or not anything was fetched.
			callBack_();
		}
		
		/**
		 *	スクリプトのチェック
		 */
		public IEnumerator scriptCheck(Action callBack_)
		{
			// The empty path makes ReadBinary use its default source. callBack_ runs only when
			// binaryCheck passes; on a failed check the caller downloads the script and checks
			// again.
			_readBinary = new ReadBinary(string.Empty);
			// One frame passes between creating the reader and checking it.
			yield return 0;
			if ( _readBinary.binaryCheck() )
			{
				callBack_();
			}
		}
		
		/**
		 * シナリオ実行
		 */
		public IEnumerator scriptMain( string binaryPass_ = ""  )
		{


			// デバッグ使用だけど・・・デバッグしない場合は使用しない
			if ( binaryPass_ != string.Empty )
			{
				// A non-empty path replaces the reader built by scriptCheck; a failed check ends
				// the story before any download and reports a script error.
				_readBinary = new ReadBinary(binaryPass_);
				if ( !this._readBinary.binaryCheck() )
				{
					_isActive = false;
					_scriptErrorFlag = true;
					yield break;
				}
			}

			enginLog ("All Down Start");
			// Consumes the leading 0xE01 to 0xE03 commands; _resourceDLFlag is cleared either by
			// 0xE03 or at once when no such command is found.
			resourceDownload ( () => {});

						

			// Polls each frame until the resource download reported by 0xE03 completes.
			while (_resourceDLFlag) {
				yield return 0;
			}

			enginLog ("All Down End");

			yield return 0;
			bool wait = true;
			// dataRead registers the script objects and reads the setup commands, then calls back
			// synchronously, so the flag is already false when the first poll runs.
			dataRead( () =>	{ wait = false;	});
			while (wait) { yield return 0;	}
			// Waits until the resource manager has finished creating the objects the setup
			// commands asked for.
			while (ResourceManager.isResourceCreate()) {
				yield return 0;
			}
			if ( _downloadFlag )
			{
				LoadingCtlManager.advDlDraw(false);
			}

			// スキップ・オートをキャンセルするためのループ処理を作ります。
			_scriptCoroutine.startCoroutine(
				(flag) => {
					if (Input.GetMouseButtonDown (0)) {
						// While the UI is hidden a tap only restores it and does not count as a
						// tap for the text.
						if( _isTapOff ){
							OFFButtonAction();
						}else{
							// ストーリー進む時にオートを切る
							if (_isAuto) {
								_sem.setAutoFlag (false);
								_isAuto = false;
							} else if (_isSkip) {
								_nowSkipCount = NORMALCOUNT;
								_sem.setSkipFlag (false);
								_isSkip = false;
							}
							
							// タップ字の処理も行う
							_sem.setIsTap (true);
						}

					}
					return _isActive;
				}
				, ScriptCoroutine.CoroutineType.kLoop, 0.0f);

			// シナリオメイン調理ループ
			while(_isActive)
			{
				// Nothing is read while the option window is open, but the loop keeps yielding so
				// the window can be used.
				if( !_settingFlag )
				{
					for(int i = 0 ; i < _nowSkipCount ; i++ )
					{
						if( !_isActive){
							break;
						}
						//外部要因用のwait
						if (_readWait > 0)
						{
							if( _beforTime != TimeManager.deltaTime()){
								float skipUp = 1.0f;
									// Skip makes waits run at double speed: a 0x0A02 of 1000 ms at
									// a 0.016 s delta ends after about 32 frames instead of 63.
									if( _isSkip ){
										skipUp = 2.0f;
									}
								this._readWait -= TimeManager.deltaTime() * skipUp;
								this._beforTime = TimeManager.deltaTime();
							}
							// The waiting opcode raised the sync count when it returned true, so
							// expiry of the wait is what lowers it again.
							if (_readWait <= 0 && _syncObjectCount > 0)
							{
								_syncObjectCount--;
							}
						}
						// branchの切り替え待ちならScriptを読まない
						else if (_readWait <= 0 && _syncObjectCount < 1 && !_branchFlag && _sem.allCommandEnd())
						{
							// nextCheck may end the current text for auto or skip before the
							// next-button state is checked.
							nextCheck();
							if( !_nextButtonFlag ){
								_sem.talkBackCheck();
								// Reads commands until one must be waited on: a non-waiting
								// command steps j back so the loop runs again, a waiting one
								// raises the sync count and lets the loop end, and a -1 from the
								// reader ends this pass with nothing read.
								for(int j = 0 ; j < 1 ; j++ )
								{
									
									bool waitFlag = false;
									
									short command = this._readBinary.conversion2Bytes();
									
									if (command != -1)
									{
										waitFlag = readData(command);

										if (waitFlag)
										{
											_syncObjectCount++;
										}
										else
										{
											j--;
										}
									}
								}
							}
						}

						// 特殊関数処理をここで流しておく、ここで流した関数は1Frame遅れて処理されます
						// ここでLoadをしない様気をつけて下さい(非同期でオーダー設定してる場合あり)
						_sem.update();

						if( _isSkip){
							yield return 0;
						}
					}
				}

				yield return 0;
				// After the option window has closed into the back log, scroll it once so the
				// latest entries show: with 5 entries the panel is moved to y = 160 × (5 − 3) =
				// 320; three or fewer entries need no scroll.
				if( _menuCloseFlag && _logFlag && _menuObj == null ){
					List<ScriptText.BackLog> logList = new List<ScriptText.BackLog>();
					logList = _sem.getBackLog();
					if( logList.Count > 3 ){
						GameObject.Find("Adv_Window01(Clone)").transform.parent.parent.Find("Scroll View").gameObject.AddComponent<SpringPanel>().target= new Vector3(0, (160*(logList.Count-3)), 0);
					}
					_logFlag = false;
					_menuCloseFlag = false;
					_menuObj = null;
				}
			}
			yield return 0;
		}
		
		/**
		 *	コマンド終了時
		 */
		private void endAction()
		{
			// Every completion action registered by readData goes through here, so all waiting
			// commands share the same end handling.
			textEndAction ();
		}
		private void textEndAction()
		{
			// When the text asked for a next button, it is shown, made clickable and its animator
			// handed back to the text object.
			if( _nextButtonFlag ){
				// ボタンアニメーション
				_nextButton = _scriptText.getNextButton();
				_nextButton.SetActive(true);
				_nextButton.transform.FindChild("Btn_Next").GetComponent<BoxCollider>().enabled = true;
				_nextButton.GetComponent<Animator>().Play("MassagePanel_BtnNext_In");
				_scriptText.setAnimator(_nextButton.GetComponent<Animator>());
			}
			
			// Pairs with the increment made when readData returned true; the guard keeps the count
			// at zero for completion actions that had no matching increment.
			if (_syncObjectCount > 0)
			{
				_syncObjectCount--;
			}
			
			// In auto mode each finished command restarts the auto countdown from AUTO_COUNT.
			if (_isAuto)
			{
				_autoCnt = AUTO_COUNT;
			}
			
			_advNoTouchFlag = true;
		}
		
		/**
		 * Branch
		 */
		public void branchAction( int branch_ )
		{
			// Called with the offset of the chosen branch; clearing the flag first lets the main
			// loop resume reading from the new cursor position.
			_branchFlag =false;
			this._readBinary.changeOffset( branch_ );
		}
		                                 
		/**
		 *	リソースのダウンロード
		 */
		private void resourceDownload(Action callback_)
		{
			// Reads commands while they are 0xE01 to 0xE03 (3585 to 3587) and the data is not at
			// its end; the first other command is put back by restoring the cursor saved before
			// reading it.
			int	beforCursor	=	0;
			short	bom	=	0;
			bool wait = false;
			while (true) {
				beforCursor = this._readBinary.getOffset();
				bom = this._readBinary.conversion2Bytes ();
				if (bom <= 3587 && bom >= 3585 && !this._readBinary.getEndFlag ()) {
					wait = true;
					readData (bom);
				} else {
					this._readBinary.changeOffset (beforCursor);
					break;
				}
			}
			// When no resource command was read, no download will report completion, so the flag
			// is cleared here instead.
			if( !wait ){
				_resourceDLFlag =false;
			}
			if (callback_ != null) {
				callback_ ();
			}
		}

		/// <summary>
		/// Created by the first 0x04 cut-in and reused by later ones, so only one cut-in object is
		/// ever registered on _sem.
		/// </summary>
		private ScriptCutIn _cutin;
		/**
		 *	データ取得
		 */
		private void dataRead(Action Callback)
		{
			int	beforCursor	=	0;	//古いカーソル場所記憶用
			short	command	=	0;	//命令取得用

			// The character control receives the shared clone pool and map before it is
			// registered, so later character commands find them.
			_chrCtrl=new ScriptCharacterCtrl();
			_chrCtrl.setObjectName("ScriptCharacterCtrl");
			_chrCtrl.setCharaObj(_charaObj);
			_chrCtrl.setChrObjeCtrl(_chrObjeCtrl);
			_sem.setScriptCharacterCtrl(_chrCtrl);

			ScriptSound scriptSound = new ScriptSound ();
			// Sound load failures raise the same error count that 0xE04 checks.
			scriptSound.setResourceErrorAct (() => {
				_errorCnt ++;
			});
			_sound = scriptSound;
			_sem.setScriptObject (scriptSound);
			_sound.setScriptExecutionManagement (_sem);

			
			// Text gets the sound object, _sem and this engine, so it can drive voices and report
			// back to the engine.
			ScriptText scriptText = new ScriptText ();
			_text =  scriptText.getTextBox ();
			scriptText.setTextClass();
			scriptText.setSoundClass(scriptSound);
			scriptText.setScriptExecutionManagement (_sem);
			scriptText.SetEngin (this);
			_scriptText = scriptText;

			_sem.setScriptObject (scriptText);

			// チュートリアルクラスを再生成
			if( StoryRapData._selectDistinctionData == 0 ){
				ScriptTutorial scriptTutorial = new ScriptTutorial();	
				scriptTutorial.setGameObject(_center);
				scriptTutorial.makeselectFirstCharacterScroll();

				this._sem.setScriptObject(scriptTutorial);
			}else{
				_center.transform.FindChild("AnchorCenter/Tutorial_SelChr").gameObject.SetActive(false);
				_center.transform.FindChild("AnchorRight/Tutorial_BtnR").gameObject.SetActive(false);
				_center.transform.FindChild("AnchorLeft/Tutorial_BtnL").gameObject.SetActive(false);
			}


			ScriptBranch scriptBranch = new ScriptBranch ();
			_sem.setScriptObject (scriptBranch);

			ScriptEffect scriptEffect = new ScriptEffect();
			_sem.setScriptObject(scriptEffect);
			
			// Same rewind pattern as resourceDownload: setup commands 1 to 9 are read while data
			// remains, and 0xE04 (3588) is also read here regardless of the end flag, so load
			// errors found during setup stop the story.
			while (true){
				beforCursor = _readBinary.getOffset();
				command	=	this._readBinary.conversion2Bytes();
				if ((command <= 9 && command >= 1 && !this._readBinary.getEndFlag()) ||  command == 3588
						)
				{
					readData (command);

				}
				else
				{
					this._readBinary.changeOffset(beforCursor);
					break;
				}
			}
			// コールバック
			Callback();
		}
		
		/**
		 * Effect object set.
		 */
		private void setEffect()
		{
			// Each effect object is found by path under "View" and hidden; all six must be active
			// when this runs or Find returns null.
			_efFire = GameObject.Find("View/Adv_Effect30_FireB");
			_efFire.SetActive(false);

			this._efKirakiraF = GameObject.Find("View/Adv_Effect27_kirakiraF");
			this._efKirakiraF.SetActive(false);
			this._efKirakiraB = GameObject.Find("View/Adv_Effect28_kirakiraB");
			this._efKirakiraB.SetActive(false);

			this._efDonyoriF = GameObject.Find("View/Adv_Effect31_donyoriF");
			this._efDonyoriF.SetActive(false);
			this._efDonyoriB = GameObject.Find("View/Adv_Effect32_donyoriB");
			this._efDonyoriB.SetActive(false);

			this._efFlower = GameObject.Find("View/Adv_Effect29_FlowerB");
			this._efFlower.SetActive(false);
		}
		
		/**
		 * Binary readDataFunkution. 
		 */
		private bool readData( short script_ )
		{
			// True tells the caller to wait for this command: the main loop raises the sync count,
			// and the command's completion, or for plain waits the countdown, lowers it again.
			bool ret =false;

			switch(script_)
			{
				// LoadCharactor (Call in Resource object)
				case (short)0x01:
				{
					// Every string field is a 4-byte length followed by that many bytes read by
					// conversionString; all fields must be read in the stored order or every later
					// command is misread.
					int fileNameLen = 0;
					string fileName = null;
					int chrNameLen = 0;
					string chrName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);

					chrNameLen = this._readBinary.conversion4Bytes();
					chrName = this._readBinary.conversionString(chrNameLen);
					enginLog("0x0001 :" + fileName + " & " + chrName);

					
					// The original character object is given as the source to clone from; a load
					// failure raises the error count.
					_sem.setCharacter ( fileName , chrName , _charaOriginal, () => {
						_errorCnt ++;
					} );
                    
				}
				break;
				
				// LoadSound
				case (short)0x02:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					
					enginLog("0x0002 :" + fileName);

					// Sound loads are queued on the "sound" target with only the file name filled
					// in.
					_sem.setChrCommand( "sound" , (int)0x02 , fileName , null , null , null , null , null, null);
				}
				break;
				
				// machBackGround
				case (short)0x03:
				{
					bool bgCheck = false;
				
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);

					enginLog("0x0003 :" + fileName);
					// A new background object is configured for every 0x03, but it is registered
					// only when no "bg" object exists yet.
					ScriptBackGround bgClass = new ScriptBackGround ();
					bgClass.setBackGround(fileName, () => {
						_errorCnt ++;
					},  AdvRapData.getEpisodNum() );
					bgCheck = _sem.checkScriptObject("bg");
					if(!bgCheck){
						_sem.setScriptObject (bgClass);
					}
				}
				break;
				
				// cutin
				case (short)0x04:
				{
					
					int fileNameLen = 0;
					string fileName = null;
					string cutInType = "";
					string cutInValue = "";
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);


					enginLog("0x0004 :" + fileName);

					// The cut-in type is the single character at index 7 and the value the three
					// at index 9 to 11: a name with 2 at index 7 and 015 at index 9 gives type 2
					// and value 15. Names shorter than 12 characters make Substring throw, and
					// non-digits make int.Parse throw.
					cutInType = fileName.Substring(7 , 1);
					cutInValue = fileName.Substring(9 , 3);
					// The first cut-in creates and registers the object; later ones only
					// reconfigure it.
					if( _cutin == null ){
						_cutin = new ScriptCutIn();
						_cutin.setCutInClass(int.Parse(cutInType), int.Parse(cutInValue), () => {
							_errorCnt ++;
						});
						_sem.setScriptObject(_cutin);
					}else{
						_cutin.setCutInClass(int.Parse(cutInType), int.Parse(cutInValue), () => {
							_errorCnt ++;
						});
					}
					// The cut-in is also queued as a command on the "cutin" target.
					_sem.setChrCommand("cutin", (int)0x04, fileName , null , null , null , null , null,null);
				}
				break;
				
				
				case (short)0x05:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					
					enginLog("0x0005 :" + fileName);

					// 0x05 and 0x06 both send a single file name to the sound target and differ
					// only in the opcode passed on.
					_sem.setChrCommand("sound" , 0x05 , fileName , null , null , null , null , null , null);
				}
				break;
				
				case (short)0x06:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					
					enginLog("0x0006 :" + fileName);

					_sem.setChrCommand("sound" , 0x06 , fileName , null , null , null , null , null , null);
				}
				break;
				
				// photo
				case (short)0x07:
				{
					int fileNameLen = 0;
					string fileName = null;
					int fileNameLen2 = 0;
					string fileName2 = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					fileNameLen2 = this._readBinary.conversion4Bytes();
					fileName2 = this._readBinary.conversionString(fileNameLen2);
					
					enginLog("0x0007 :" + fileName + " & " + fileName2);
					ScriptLargeChara largechara = new ScriptLargeChara();
					// The large character prefab is loaded on every 0x07 and handed to a new
					// object registered on _sem.
					largechara.setCharacter( fileName , fileName2 , ResourceManager.load("Data/UI/Adv/Adv_BigChr") as GameObject ,()=>{
						_errorCnt ++;
					});
					_sem.setScriptObject(largechara);
				}
				break;
				
				// producer
				case (short)0x08:
				{
					int fileNameLen = 0;
					string fileName = null;
					int fileNameLen2 = 0;
					string fileName2 = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					fileNameLen2 = this._readBinary.conversion4Bytes();
					fileName2 = this._readBinary.conversionString(fileNameLen2);
					
					enginLog("0x0008 :" + fileName + " & " + fileName2);
					
					// Both names are read even when the producer flag is off, so the cursor stays
					// aligned; the producer object is only created when it is on.
					if( StoryRapData._proFlag ){
						ScriptProducer producer = new ScriptProducer();
						producer.setProducer(fileName, fileName2, null, null);
						_sem.setScriptObject(producer);
					}
				}
				break;
				
				// stalker
				case (short)0x09:
				{
					int fileNameLen = 0;
					string fileName = null;
					int fileNameLen2 = 0;
					string fileName2 = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					fileNameLen2 = this._readBinary.conversion4Bytes();
					fileName2 = this._readBinary.conversionString(fileNameLen2);
					
					enginLog("0x0009 :" + fileName + " & " + fileName2);
					// The stalker command builds a special cut-in of type kSTALKER and registers
					// it directly on _sem.
					ScriptSpecialCutIn specialCutIn = new ScriptSpecialCutIn(ScriptSpecialCutIn.CutInType.kSTALKER);
					specialCutIn.setSpecialCutInClass( fileName , fileName2 , () => {
						_errorCnt ++;
					});
					_sem.setScriptObject(specialCutIn);
				}
				break;

				// キャラクター命令
				case (short)0x0101:
				{
					int targetNameLen = 0;
					string targetName = null;
					int value1 = 0;
					int value2 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion4Bytes();
					value2 = this._readBinary.conversion4Bytes();
					enginLog("0x0101 :" + targetName + " [ " + value1 + "," + value2 + "]");

					// Character commands address their target by name; the values keep the exact
					// widths read from the data.
					_sem.setChrCommand(targetName , 0x0101 , value1 , value2 , null , null , null , null , null);
				}
				break;

				case (short)0x0102:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0102 :" + targetName);

					// 0x0102 and 0x0103 are the same call with false and true as the only value.
					_sem.setChrCommand(targetName , 0x0102 , false , null , null , null , null , null , null);
				}
				break;

				case (short)0x0103:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0103 :" + targetName);

					_sem.setChrCommand(targetName , 0x0103 , true , null , null , null , null , null , null);
				}
				break;

				case (short)0x0104:
				{
					int targetNameLen = 0;
					string targetName = null;
					int value1 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion4Bytes();
					enginLog("0x0104 :" + targetName + " [ " + value1 + "]");

					_sem.setChrCommand(targetName , 0x0104 , value1 , null , null , null , null , null , null);
				}
				break;

				case (short)0x0105:
				{
					int targetNameLen = 0;
					string targetName = null;
					short value1 = 0;
					byte endFlag = 0;
					short value3 = 0;
					short value4 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					// Field order here is 2-byte value, the end flag byte, then two more 2-byte
					// values; only the read order must match the data, not the order of the
					// parameters passed on.
					value1 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					value3 = this._readBinary.conversion2Bytes();
					value4 = this._readBinary.conversion2Bytes();

					// An end flag of 1 makes the main loop wait for this command: the completion
					// action calls endAction, which lowers the count raised by the true return.
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					enginLog("0x0105 :" + targetName + " [" + value1 + "],[" + endFlag + "],[" + value3 + "],[" + value4 + "]");

					_sem.setChrCommand(targetName , 0x0105 , value1 , endFlag , value3 , value4 , null , null , null);
				}
				break;

				case (short)0x0106:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0106 :" + targetName);

					_sem.setChrCommand(targetName , 0x0106 , null , null , null , null , null , null , null);
				}
				break;

				case (short)0x0107:
				{
					int targetNameLen = 0;
					string targetName = null;
					short value1 = 0;
					short value2 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion2Bytes();
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0107 :" + targetName + " [" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x0107 , value1 , value2 , endFlag , null , null , null , null);
				}
				break;

				case (short)0x0108:
				{
					int targetNameLen = 0;
					string targetName = null;
					short value1 = 0;
					int value2 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion2Bytes();
					value2 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0108 :" + targetName + " [" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x0108 , value1 , value2 , endFlag , null , null , null , null);
				}
				break;

				case (short)0x0109:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0109 :" + targetName);

					_sem.setChrCommand(targetName , 0x0109 , null , null , null , null , null , null , null);
				}
				break;

				case (short)0x010a:
				{
					int targetNameLen = 0;
					string targetName = null;
					int value1 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x010a :" + targetName + " [" + value1 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x010a , value1 , endFlag , null , null , null , null , null);
				}
				break;

				case (short)0x010b:
				{
					int targetNameLen = 0;
					string targetName = null;
					int value1 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x010b :" + targetName + " [" + value1 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x010b , value1 , endFlag , null , null , null , null , null);
				}
				break;

				case (short)0x010c:
				{
					int targetNameLen = 0;
					string targetName = null;
					int value1 = 0;
					int value2 = 0;
					byte value3 = 0;
					short value4 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion4Bytes();
					value2 = this._readBinary.conversion4Bytes();
					value3 = this._readBinary.conversion1Bytes();
					value4 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x010c :" + targetName + " [" + value1 + "],[" + value2 + "],[" + value3 + "],[" + value4 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					// 0x010c passes the end flag on as the fifth parameter, after two 4-byte
					// values, a byte and a 2-byte value.
					_sem.setChrCommand(targetName , 0x010c , value1 , value2 , value3 , value4 , endFlag , null , null);
				}
				break;

				case (short)0x010d:
				{
					int targetNameLen = 0;
					string targetName = null;
					byte value1 = 0;
					int value2 = 0;
					byte value3 = 0;
					short value4 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion1Bytes();
					value2 = this._readBinary.conversion4Bytes();
					value3 = this._readBinary.conversion1Bytes();
					value4 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x010d :" + targetName + " [" + value1 + "],[" + value2 + "],[" + value3 + "],[" + value4 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x010d , value1 , value2 , value3 , value4 , endFlag , null , null);
				}
				break;

				case (short)0x010e:
				{
					int targetNameLen = 0;
					string targetName = null;
					byte value1 = 0;
					byte value2 = 0;
					short value3 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion1Bytes();
					value2 = this._readBinary.conversion1Bytes();
					value3 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x010e :" + targetName + " [" + value1 + "],[" + value2 + "],[" + value3 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x010e , value1 , value2 , value3 , endFlag , null , null , null);
				}
				break;

				case (short)0x010f:
				{
					int targetNameLen = 0;
					string targetName = null;
					short value1 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion2Bytes();
					enginLog("0x010f :" + targetName + " [ " + value1 + "]");

					_sem.setChrCommand(targetName , 0x010f , value1 , null , null , null , null , null , null);
				}
				break;

				case (short)0x0110:
				{
					int targetNameLen = 0;
					string targetName = null;
					short value1 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion2Bytes();
					enginLog("0x0110 :" + targetName + " [ " + value1 + "]");

					_sem.setChrCommand(targetName , 0x0110 , value1 , null , null , null , null , null , null);
				}
				break;

				case (short)0x0111:
				{
					int targetNameLen = 0;
					string targetName = null;
					int value1 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion4Bytes();
					enginLog("0x0111 :" + targetName + " [ " + value1 + "]");

					_sem.setChrCommand(targetName , 0x0111 , value1 , null , null , null , null , null , null);
				}
				break;

				// ボイス(テキスト連動)
				case (short)0x0112:
				{
					int fileNameLen = 0;
					string fileName = null;
					int voiceValue = 0;
					byte textType = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					voiceValue = this._readBinary.conversion4Bytes();
					// The text type byte is only passed to the text target; the log line omits it.
					textType = this._readBinary.conversion1Bytes();
					enginLog("0x0112 :" + fileName + " [ " + voiceValue + "]");

					// One voice line queues both the sound and the matching text entry, sharing
					// the file name and the voice value as a string.
					_sem.setChrCommand("sound" , 0x0112 , fileName , voiceValue.ToString() , null , null , null , null , null);
					_sem.setChrCommand("text" , 0x0112 , textType , fileName , voiceValue.ToString() , null , null , null , null);
				}
				break;

				// ボイス
				case (short)0x0113:
				{
					int fileNameLen = 0;
					string fileName = null;
					int voiceValue = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					voiceValue = this._readBinary.conversion4Bytes();
					enginLog("0x0113 :" + fileName + " [ " + voiceValue + "]");

					_sem.setChrCommand("sound" , 0x0113 , fileName , voiceValue.ToString() , null , null , null , null , null);
				}
				break;

				case (short)0x0114:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0114 :" + targetName);

					_sem.setChrCommand(targetName , 0x0114 , null , null , null , null , null , null , null);
				}
				break;

				case (short)0x0115:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0115 :" + targetName);

					_sem.setChrCommand(targetName , 0x0115 , null , null , null , null , null , null , null);
				}
				break;

				// キャラエフェクト
				case (short)0x0116:
				{
					int targetNameLen = 0;
					string targetName = null;
					short effectType = 0;
					GameObject effectFront = null;
					GameObject effectBack = null;
					short value1 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					effectType = this._readBinary.conversion2Bytes();
					// Effect types 0 and 1 carry front and back parts, 2 and 3 only a back part;
					// any other type leaves both null and still queues the command.
					switch( effectType )
					{
						case 0:
							effectFront = _efKirakiraF;
							effectBack = _efKirakiraB;
							break;
						case 1:
							effectFront = _efDonyoriF;
							effectBack = _efDonyoriB;
							break;
						case 2:
							effectFront = null;
							effectBack = _efFire;
							break;
						case 3:
							effectFront = null;
							effectBack = _efFlower;
							break;
					}
					value1 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0116 :" + targetName + " [" + effectType + "],[" + value1 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x0116 , effectType , value1 , effectFront , effectBack , null , null , null);
				}
				break;

				case (short)0x0117:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x0117 :" + targetName);

					_sem.setChrCommand(targetName , 0x0117 , null , null , null , null , null , null , null);
				}
				break;

				case (short)0x0118:
				{
					int targetNameLen = 0;
					string targetName = null;
					short effectType = 0;
					int value1 = 0;
					GameObject effectFront = null;
					GameObject effectBack = null;
					short value2 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					// Unlike 0x0116, a 4-byte value follows the effect type before the 2-byte
					// value and end flag.
					effectType = this._readBinary.conversion2Bytes();
					value1 = this._readBinary.conversion4Bytes();
					switch( effectType )
					{
						case 0:
							effectFront = _efKirakiraF;
							effectBack = _efKirakiraB;
							break;
						case 1:
							effectFront = _efDonyoriF;
							effectBack = _efDonyoriB;
							break;
						case 2:
							effectFront = null;
							effectBack = _efFire;
							break;
						case 3:
							effectFront = null;
							effectBack = _efFlower;
							break;
					}
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0118 :" + targetName + " [" + effectType + "],[" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x0118 , effectType , value1 , value2 , effectFront , effectBack , null , null);
				}
				break;

				case (short)0x0119:
				{
					int targetNameLen = 0;
					string targetName = null;
					short effectType = 0;
					int value1 = 0;
					GameObject effectFront = null;
					GameObject effectBack = null;
					short value2 = 0;
					byte endFlag = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					// Same layout and effect mapping as 0x0118, sent with its own opcode.
					effectType = this._readBinary.conversion2Bytes();
					value1 = this._readBinary.conversion4Bytes();
					switch( effectType )
					{
						case 0:
							effectFront = _efKirakiraF;
							effectBack = _efKirakiraB;
							break;
						case 1:
							effectFront = _efDonyoriF;
							effectBack = _efDonyoriB;
							break;
						case 2:
							effectFront = null;
							effectBack = _efFire;
							break;
						case 3:
							effectFront = null;
							effectBack = _efFlower;
							break;
					}
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0119 :" + targetName + " [" + effectType + "],[" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand(targetName , 0x0119 , effectType , value1 , value2 , effectFront , effectBack , null , null);
				}
				break;

				// 話者指定
				case (short)0x011a:
				{
					int nameLen = 0;
					string textName = null;
					string targetName = null;
					short value1 = 0;

					nameLen = this._readBinary.conversion4Bytes();
					textName = this._readBinary.conversionString(nameLen);
					nameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(nameLen);
					value1 = this._readBinary.conversion2Bytes();
					enginLog("0x011a :" + textName + " & " + targetName + " [" + value1 + "]");

					// A target name of the literal text "null" skips the character part; otherwise
					// its completion runs endAction, but ret stays false so no count is raised and
					// textEndAction's guard keeps the count from going negative.
					if ( targetName != "null" )
					{
						_sem.setAction(() => endAction());
						_sem.setChrCommand(targetName , 0x011a , value1 , null , null , null , null , null , null);
					}
					// The speaker name is always sent to the text target.
					_sem.setChrCommand("text" , 0x011a , textName , null , null , null , null , null , null);
				}
				break;

				case (short)0x011b:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x011b :" + targetName);

					_sem.setChrCommand(targetName , 0x011b , null , null , null , null , null , null , null);
				}
				break;

				case (short)0x011c:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x011c :" + targetName);

					_sem.setChrCommand(targetName , 0x011c , null , null , null , null , null , null , null);
				}
				break;

				case (short)0x011d:
				{
					int targetNameLen = 0;
					string targetName = null;
					short value1 = 0;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					value1 = this._readBinary.conversion2Bytes();
					enginLog("0x011d :" + targetName + " [" + value1 + "]");

					_sem.setChrCommand(targetName , 0x011d , value1 , null , null , null , null , null , null);
				}
				break;

				case (short)0x011e:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x011e :" + targetName);

					_sem.setChrCommand(targetName , 0x011e , null , null , null , null , null , null , null);
					// 0x011e makes the main loop wait on every use, with no end flag in the data.
					ret = true;
					_sem.setAction(() => endAction());
				}
				break;

				case (short)0x011f:
				{
					int targetNameLen = 0;
					string targetName = null;

					targetNameLen = this._readBinary.conversion4Bytes();
					targetName = this._readBinary.conversionString(targetNameLen);
					enginLog("0x011f :" + targetName);

					_sem.setChrCommand(targetName , 0x011f , null , null , null , null , null , null , null);
				}
				break;

				// BGDest
				case (short)0x0501:
				{
					int timeCount = 0; 
					timeCount = this._readBinary.conversion4Bytes();
					enginLog("0x0501 :[" + timeCount + "]" );
					// Cut-in control commands go to the "cutIn" target, a different key from the
					// "cutin" used by 0x04.
					_sem.setChrCommand("cutIn" , 0x0501 , timeCount , null , null , null , null , null , null);
				}
					break;
					
					// CharaDest
				case (short)0x0502:
				{
					int resourceID = 0;
					resourceID = this._readBinary.conversion4Bytes();
					enginLog("0x0502 :[" + resourceID + "]" );
					_sem.setChrCommand("cutIn" , 0x0502 , resourceID , null , null , null , null , null , null);
				}
					break;
				case (short)0x0503:
				{
					int trasferGOPage = 0; 
					int timeCount = 0;
					byte endFlag = 0;
					
					trasferGOPage = this._readBinary.conversion4Bytes();
					timeCount = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0503 :[" + timeCount + "] & [" + endFlag + "]" );
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}	
					// The page value is passed on but not logged; only the time and end flag are.
					_sem.setChrCommand("cutIn" , 0x0503 , trasferGOPage , timeCount , null , null , null , null , null);
				}
					break;
					
				case (short)0x0504:
				{
					int trasferGOPage = 0; 
					int timeCount = 0;
					byte endFlag = 0;
					
					trasferGOPage = this._readBinary.conversion4Bytes();
					timeCount = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0504 :[" + timeCount + "] & [" + endFlag + "]" );
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("cutIn" , 0x0504 , trasferGOPage , timeCount , null , null , null , null , null);
					
				}
					break;
				case (short)0x0505:
				{
					int resourceCount = 0;
					byte timeModeFlag = 0; 
					short frameCount = 0; 
					byte endFlag = 0;
					
					resourceCount = this._readBinary.conversion4Bytes();
					timeModeFlag = this._readBinary.conversion1Bytes();
					frameCount = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0505 :[" + timeModeFlag + "] & [" + frameCount + "] & [" + endFlag + "]" );
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("cutIn" , 0x0505 , resourceCount , timeModeFlag , frameCount , null , null , null, null);
				}
					break;
				case (short)0x0506:
				{
					int resourceCount = 0;
					byte timeModeFlag = 0; 
					short frameCount = 0; 
					byte endFlag = 0;
					
					resourceCount = this._readBinary.conversion4Bytes();
					timeModeFlag = this._readBinary.conversion1Bytes();
					frameCount = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0506 :[" + timeModeFlag + "] & [" + frameCount + "] & [" + endFlag + "]" );
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("cutIn" , 0x0506 , resourceCount , timeModeFlag , frameCount , null , null , null, null);
				}
					break;
				case (short)0x0507:
				{
					int resourceCount = 0;
					short chrNumber = 0; 
					short poseNumber = 0; 
					byte endFlag = 0;
					
					resourceCount = this._readBinary.conversion4Bytes();
					chrNumber = this._readBinary.conversion2Bytes();
					poseNumber = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0507 :[" + chrNumber + "] & [" + poseNumber + "] & [" + endFlag + "]" );
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("cutIn" , 0x0507 , resourceCount , chrNumber , poseNumber , null , null , null , null);
				}
					break;
				case (short)0x0508:
				{
					int resourceCount = 0;
					short chrNumber = 0; 
					short poseNumber = 0; 
					byte endFlag = 0;
					
					resourceCount = this._readBinary.conversion4Bytes();
					chrNumber = this._readBinary.conversion2Bytes();
					poseNumber = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0508 :[" + chrNumber + "] & [" + poseNumber + "] & [" + endFlag + "]" );
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("cutIn" , 0x0508 , resourceCount , chrNumber , poseNumber , null , null , null , null);
				}
					break;
				//ムービー再生
				case (short)0xf01:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0F01 :" + fileName);
					
					// The movie commands still read their file name when the producer flag is off,
					// so the data stays aligned, but nothing is queued.
					if( StoryRapData._proFlag )	_sem.setChrCommand(fileName , 0x0f01 , true , null , null , null , null , null , null);
				}
					break;
				//ムービー終了
				case (short)0xf02:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0F02 :" + fileName);
					
					if( StoryRapData._proFlag )	_sem.setChrCommand(fileName , 0x0f02 , false , null , null , null , null , null , null);
				}
					break;
					
					//Alpha前景
				case (short)0xf03:
				{
					int fileNameLen = 0;
					string fileName = null;
					int alphaValue = 0;
					byte endFlag = 0;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					alphaValue = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0F03 :" + fileName + " [" + alphaValue + "],[" + endFlag + "]");
					
					// The end flag only counts when the producer flag is on; with it off neither
					// the wait nor the command is set up.
					if( StoryRapData._proFlag )
					{
						if( endFlag == 1 )
						{
							ret = true;
							_sem.setAction(() => endAction());
						}
						_sem.setChrCommand(fileName , 0x0f03 , alphaValue , endFlag , null , null , null , null , null);
					}
				}
					break;
					
					//Alpha背景
				case (short)0xf04:
				{
					int fileNameLen = 0;
					string fileName = null;
					int alphaValue = 0;
					byte endFlag = 0;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					alphaValue = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0F04 :" + fileName + " [" + alphaValue + "],[" + endFlag + "]");
					
					if( StoryRapData._proFlag )
					{
						if( endFlag == 1 )
						{
							ret = true;
							_sem.setAction(() => endAction());
						}
						_sem.setChrCommand(fileName , 0x0f04 , alphaValue , endFlag , null , null , null , null , null);
					}
				}
					break;
					
					//Alpha一括
				case (short)0xf05:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0F05 :" + fileName );
					
					if( StoryRapData._proFlag )	_sem.setChrCommand(fileName , 0x0f05 , null , null , null , null , null , null , null);
				}
					break;
				//Alpha終了用
				case (short)0xf06:
				{
					int fileNameLen = 0;
					string fileName = null;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0F06 :" + fileName );
					
					if( StoryRapData._proFlag )	_sem.setChrCommand(fileName , 0x0f06 , null , null , null , null , null , null , null);
				}
					break;
					
					
					//ヒント
				case (short)0xf07:
				{
					int fileNameLen = 0;
					string fileName = null;
					short timeValue = 0;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					timeValue = this._readBinary.conversion2Bytes();
					enginLog("0x0F07 :" + fileName + " [ " + timeValue + "]" );
					
					if( StoryRapData._proFlag ){
						_sem.setChrCommand(fileName , 0x0f07 , timeValue , null , null , null , null , null , null);
					}
				}
					break;
					
					//撮影ワイプ
				case (short)0xf08:
				{
					int fileNameLen = 0;
					string fileName = null;
					int timeValue = 0;
					
					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					timeValue = this._readBinary.conversion4Bytes();
					enginLog("0x0F08 :[" + timeValue + "]" );
					
					if( StoryRapData._proFlag )
					{
						// The wipe waits by milliseconds like 0x0A02, but only with the producer
						// flag on; 2000 gives 2.0 s.
						_readWait = timeValue / 1000f;
						
						ret = true;
					}
				}
					break;

				// モーション系
				case (short)0x0d01:
				{
					int fileNameLen = 0;
					string fileName = null;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0D01 :" + fileName);

					// 0x0d01 and 0x0d02 send the same call with false and true.
					_sem.setChrCommand(fileName , 0x0d01 , false , null , null , null , null , null , null);
				}
					break;

				case (short)0x0d02:
				{
					int fileNameLen = 0;
					string fileName = null;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0D02 :" + fileName);

					_sem.setChrCommand(fileName , 0x0d02 , true , null , null , null , null , null , null);
				}
					break;

				case (short)0x0d03:
				{
					int fileNameLen = 0;
					string fileName = null;
					int value1 = 0;
					byte endFlag = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0D03 :" + fileName + " [" + value1 + "],[" + endFlag + "]");

					if( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand(fileName , 0x0d03 , value1 , endFlag , null , null , null , null , null);
				}
					break;

				case (short)0x0d04:
				{
					int fileNameLen = 0;
					string fileName = null;
					int value1 = 0;
					byte endFlag = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0D04 :" + fileName + " [" + value1 + "],[" + endFlag + "]");

					if( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand(fileName , 0x0d04 , value1 , endFlag , null , null , null , null , null);
				}
					break;

				case (short)0x0d05:
				{
					int fileNameLen = 0;
					string fileName = null;
					short value1 = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion2Bytes();
					enginLog("0x0D05 :" + fileName + " [ " + value1 + "]");

					_sem.setChrCommand(fileName , 0x0d05 , value1 , null , null , null , null , null , null);
				}
					break;

				case (short)0x0d06:
				{
					int fileNameLen = 0;
					string fileName = null;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0D06 :" + fileName);

					_sem.setChrCommand(fileName , 0x0d06 , null , null , null , null , null , null , null);
				}
					break;

				case (short)0x0d07:
				{
					int fileNameLen = 0;
					string fileName = null;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x0D07 :" + fileName);

					_sem.setChrCommand(fileName , 0x0d07 , null , null , null , null , null , null , null);
				}
					break;

				// 1000系
				case (short)0x1001:
				{
					int fileNameLen = 0;
					string fileName = null;
					short value1 = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion2Bytes();
					enginLog("0x1001 :" + fileName + " [" + value1 + "]");

					_sem.setChrCommand(fileName , 0x1001 , value1 , null , null , null , null , null , null);
				}
					break;

				case (short)0x1002:
				{
					int fileNameLen = 0;
					string fileName = null;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					enginLog("0x1002 :" + fileName);

					_sem.setChrCommand(fileName , 0x1002 , null , null , null , null , null , null , null);
				}
					break;

				case (short)0x1003:
				{
					int fileNameLen = 0;
					string fileName = null;
					short value1 = 0;
					short value2 = 0;
					byte endFlag = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion2Bytes();
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					// For 0x1003 to 0x1006 the end flag is checked before logging; the command is
					// still queued after the wait is set up.
					if( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					enginLog("0x01003 :" + fileName + " [" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					_sem.setChrCommand(fileName , 0x1003 , value1 , value2 , endFlag , null , null , null , null);
				}
					break;

				case (short)0x1004:
				{
					int fileNameLen = 0;
					string fileName = null;
					short value1 = 0;
					short value2 = 0;
					byte endFlag = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion2Bytes();
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					if( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					enginLog("0x01004 :" + fileName + " [" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					_sem.setChrCommand(fileName , 0x1004 , value1 , value2 , endFlag , null , null , null , null);
				}
					break;

				case (short)0x1005:
				{
					int fileNameLen = 0;
					string fileName = null;
					short value1 = 0;
					short value2 = 0;
					byte endFlag = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion2Bytes();
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					if( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					enginLog("0x01005 :" + fileName + " [" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					_sem.setChrCommand(fileName , 0x1005 , value1 , value2 , endFlag , null , null , null , null);
				}
					break;

				case (short)0x1006:
				{
					int fileNameLen = 0;
					string fileName = null;
					short value1 = 0;
					short value2 = 0;
					byte endFlag = 0;

					fileNameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(fileNameLen);
					value1 = this._readBinary.conversion2Bytes();
					value2 = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					if( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					enginLog("0x01006 :" + fileName + " [" + value1 + "],[" + value2 + "],[" + endFlag + "]");

					_sem.setChrCommand(fileName , 0x1006 , value1 , value2 , endFlag , null , null , null , null);
				}
					break;
					
				// forceBranch
				case (short)0x0a01:
				{
					int nextAddress = 0;
					
					nextAddress = this._readBinary.conversion4Bytes();
					enginLog("0x0A01 :" + "[" + nextAddress + "]" );
					// The offset is absolute; returning false lets the read loop continue from the
					// new position within the same pass.
					this._readBinary.changeOffset(nextAddress);
				}
				break;
				// wait
				case (short)0x0a02:
				{
					int time = 0;
					
					time = this._readBinary.conversion4Bytes();
					enginLog("0x0A02 :" + "[" + time + "]" );
					// Milliseconds to seconds: 1500 becomes 1.5; returning true raises the sync
					// count, which the countdown in scriptMain lowers when the wait is over.
					_readWait = time/1000f;
					ret = true;
				}
				break;
				
				// clear
				case (short)0x0a03:
				{
					enginLog("0x0A03");
					// Clear stops the music and flags both this engine and the parent, so the
					// parent can start the end sequence.
					_sound.allMusicStop();
					
					_clearFlag = true;
					_parent._comFlag = true;
				}
					break;
				
				// finish
				case (short)0x0a04:
					enginLog("0x0A04");
					// The white fade calls back after its 1-second length: text end handling runs,
					// touch is re-enabled, and outside the tutorial both buttons are shown again
					// through their parents because Find cannot reach them while they are
					// inactive.
					FadeManager.whiteFadeIn(()=>{
						endAction();
						NoTouchManager.noTouchEnable(false);
						if( StoryRapData._selectDistinctionData != 0 ){
							GameObject.Find("Adv_SettingBtn").transform.FindChild("Btn_Setting").gameObject.SetActive(true);
							GameObject.Find("Adv_Off").transform.FindChild("Btn_Off").gameObject.SetActive(true);
						}
					}, 1f);
					
					ret = true;
					break;
				
				case (short)0xE01: // scriptal
				{	
					// Starts a fresh download list; the following 0xE02 commands add to it.
					ResourceManager.advDownLoadListInit();
					enginLog("0x0E01 : Call Resource Init");
				}
					break;

				case (short)0xE02: // scriptal
				{	
					int	fileNameLen	=	0;
					string	fileName = null;

					bool downFlag = true;
					
					fileNameLen	=	this._readBinary.conversion4Bytes();
					fileName	=	this._readBinary.conversionString(fileNameLen);
					enginLog("0x0E02 :" + fileName );

					// Love-story voice files are only fetched when the voice setting allows it;
					// IndexOf searches positions 13 to 16, so a name shorter than 17 characters
					// that contains "Sound004_" makes it throw.
					if(fileName.Contains("Sound004_") && fileName.IndexOf("004_",13,4) > 0 ){
						enginLog("0x0E02 : LoveVoice");
						downFlag = AdvRapData.getVoiceDLFlag();
					} 
					// Files whose name contains "Pro_" are not added to the download list.
					if(fileName.Contains("Pro_")){
						downFlag = false;
					}

					if( downFlag ){
						ResourceManager.advDownLoadListAdd(fileName);
					}
				}
					break;
			
				// Scriptからくる場合(DownLoad処理、含なんとかの呼び出しはここから)
				case (short)0xE03: // scriptal
				{	
					enginLog("0x0E03 : Call DownLoadReady");
					uint dlSize = ResourceManager.advadvDownLoadReady();
					// A non-zero size starts the download and shows its indicator; _resourceDLFlag
					// is cleared only by the completion callback, which is what scriptMain waits
					// for.
					if( dlSize != 0 )
					{
						LoadingCtlManager.advDlDraw(true);
						enginLog("0x0E03 : Download File [" + dlSize + "]");

						uint totalSize = dlSize;
						uint completeSize = 0;
						float tmpSize = 0.0f;
						
						_downloadFlag = true;
						float lastProgress = 0;
						
						ResourceManager.download(
							()=>{
								_resourceDLFlag = false;

								enginLog("0x0E03 : All Download End");

							},
							(e_)=>{
							},
							(size_)=>{
								// Same progress arithmetic as in scriptDownload, shown on the
								// story's own download indicator.
								completeSize += size_;
								float tmpPar = ((float)completeSize / (float)totalSize) * 100;
								lastProgress = 0;
								LoadingCtlManager.advPercentValue ((float)(tmpPar));
							},
							(www_,size_)=>{
								tmpSize = 0.0f;
								tmpSize = ((float)size_ * www_.progress);
								
								uint calcSize = (uint)tmpSize + completeSize;
								
								float tmpPar = ((float)calcSize / (float)totalSize) * 100;
								LoadingCtlManager.advPercentValue ((float)(tmpPar));
							}
							,false
							,(clickAction_)=>{
								// Failures show the story's error panel with the bar held at the
								// completed share and a retry button wired to the supplied
								// handler.
								LoadingCtlManager.connectingDraw(false);
								LoadingCtlManager.advErrorDraw(true);
								float tmpPar = ((float)completeSize / (float)totalSize) * 100;
								LoadingCtlManager.advPercentValue ((float)(tmpPar));
								LoadingCtlManager.advButtonRetryAction(clickAction_);
							}
							,false);
					}else{
						enginLog("0x0E03 : Non Download File");

						// Nothing to fetch, so the waiting scriptMain may go on at once.
						_resourceDLFlag =false;
					}
				}
					break;
				
				case (short)0xE04: // scriptal
				{	
					enginLog("0x0E04 : DownloadFileCheck");

					// Any load failure counted so far ends the story and marks a script error
					// instead of playing on with missing assets.
					if( _errorCnt > 0 ){
						_isActive = false;
						_scriptErrorFlag = true;
					}


				}
					break;
				case (short)0x0701: // sound
				{
					int materialType = 0; 
					int materialValue = 0;
					int fadeCount = 0; 
					byte action = 0;
					int playNameLen = 0; 
					string playName = null;
					
					materialType = this._readBinary.conversion4Bytes();
					materialValue = this._readBinary.conversion4Bytes();
					fadeCount = this._readBinary.conversion4Bytes();
					action = this._readBinary.conversion1Bytes();
					playNameLen = this._readBinary.conversion4Bytes();
					playName = this._readBinary.conversionString( playNameLen );
					
					enginLog("0x0701 :[" + materialType + "] & [" + materialValue + "] & [" + fadeCount + "] & [" + action + "] & [" + playName + "]" );
					
					// The fade value and play name are passed on; the action byte is read and
					// logged but not passed.
					_sem.setChrCommand("sound" , 0x0701 , materialType , materialValue , fadeCount , playName , null , null , null);
				}
				break;
				
				case (short)0x0702: // se
				{
					int materialType = 0; 
					int playNameLen = 0; 
					string playName	= null;
					
					materialType = this._readBinary.conversion4Bytes();
					playNameLen = this._readBinary.conversion4Bytes();
					playName = this._readBinary.conversionString( playNameLen );
					
					enginLog("0x0702 :[" + materialType + "]");
					
					_sem.setChrCommand("sound" , 0x0702 , materialType , playName , null , null , null , null	, null);
				}
				break;
				
				case (short)0x0703: // voice
				{
					int materialType = 0; 
					int materialValue = 0; 
					byte action = 0;
					int playNmaeLen	= 0;
					string playName = null;
					int lipPlayNameLen = 0;
					string lipPlayName = null;
					
					materialType = this._readBinary.conversion4Bytes();
					materialValue = this._readBinary.conversion4Bytes();
					action = this._readBinary.conversion1Bytes();
					playNmaeLen	=	this._readBinary.conversion4Bytes();
					playName	= 	this._readBinary.conversionString(playNmaeLen);
					
					lipPlayNameLen	=	this._readBinary.conversion4Bytes();
					lipPlayName	=	this._readBinary.conversionString(lipPlayNameLen);
					
					enginLog("0x0703 :[" + materialType + "] & [" + materialValue + "] & [" + action + "]");
					
					// Voice commands carry a play name and a lip-sync name, each length-prefixed,
					// after type, value and action byte.
					_sem.setChrCommand("sound" , 0x0703 , materialType , materialValue , playName , lipPlayName , null , null , null);
				}
				break;
				
				// jump
				case (short)0x0801:
				{
					int destAddress = 0;
					byte type = 0;
					int nameLen = 0;
					string name = null;
					int value1 = 0;
					int value2 = 0;
					
					destAddress = this._readBinary.conversion4Bytes();
					type = this._readBinary.conversion1Bytes();
					nameLen	=	this._readBinary.conversion4Bytes();
					name = this._readBinary.conversionString(nameLen);
					
					value1 = this._readBinary.conversion4Bytes();
					value2 = this._readBinary.conversion4Bytes();
					
					enginLog("0x0801 :[" + destAddress + "] & [" + type + "] & [" + value1 + "] & [" + value2 + "]" );
					
					// Jump data is passed to the sound target; the reader's cursor is not moved
					// here.
					_sem.setChrCommand("sound" , 0x0801 , destAddress , name , type , value1 , value2 , null , null);
				}
				break;
				
				// call
				case (short)0x0802:
				{
					int destAddress = 0;
					int nameLen	=	0; 
					string name	=	null;
					
					destAddress = this._readBinary.conversion4Bytes();
					nameLen	=	this._readBinary.conversion4Bytes();
					name = this._readBinary.conversionString(nameLen);
					
					enginLog("0x0802 :[" + destAddress + "]");
					
					_sem.setChrCommand("sound" , 0x0802 , destAddress , name , null , null , null , null , null);
				}
				break;
				
				// ret
				case (short)0x0803:
				{
					enginLog("0x0803");
					
					_sem.setChrCommand("sound" , 0x0803 , null , null , null , null , null , null , null);
				}
				break;

				// 背景表示
				case (short)0x0201:
				{
					int timeCount = 0;
					byte endFlag = 0;

					timeCount = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();

					enginLog("0x0201 :[" + timeCount + "] & [" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					// Background show and hide only carry a time; the end flag decides whether the
					// loop waits for them.
					_sem.setChrCommand("bg" , 0x0201 , timeCount , null , null , null , null , null , null);
				}
				break;

				// 背景非表示
				case (short)0x0202:
				{
					int timeCount = 0;
					byte endFlag = 0;

					timeCount = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();

					enginLog("0x0202 :[" + timeCount + "] & [" + endFlag + "]");

					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}

					_sem.setChrCommand("bg" , 0x0202 , timeCount , null , null , null , null , null , null);
				}
				break;

				// 選択肢(2択)
				case (short)0x0901:
				{
					int nameLen = 0;
					string fileName = null;
					int branchValue = 0;
					string fileName2 = null;
					int branchValue2 = 0;

					nameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(nameLen);
					branchValue = this._readBinary.conversion4Bytes();
					nameLen = this._readBinary.conversion4Bytes();
					fileName2 = this._readBinary.conversionString(nameLen);
					branchValue2 = this._readBinary.conversion4Bytes();
					enginLog("0x0901 :" + fileName + " [" + branchValue + "] & " + fileName2 + " [" + branchValue2 + "]" );

					// A choice blocks reading through _branchFlag and also waits on its
					// completion; this engine is passed along so the choice can call branchAction
					// with the chosen offset.
					_branchFlag = true;
					_sem.setAction ( () => endAction() );
					ret = true;

					_sem.setChrCommand("branch" , 0x0901 , fileName , branchValue , fileName2 , branchValue2 , this , null , null);
				}
				break;

				// 選択肢(3択)
				case (short)0x0902:
				{
					int nameLen = 0;
					string fileName = null;
					int branchValue = 0;
					string fileName2 = null;
					int branchValue2 = 0;
					string fileName3 = null;
					int branchValue3 = 0;

					nameLen = this._readBinary.conversion4Bytes();
					fileName = this._readBinary.conversionString(nameLen);
					branchValue = this._readBinary.conversion4Bytes();
					nameLen = this._readBinary.conversion4Bytes();
					fileName2 = this._readBinary.conversionString(nameLen);
					branchValue2 = this._readBinary.conversion4Bytes();
					nameLen = this._readBinary.conversion4Bytes();
					fileName3 = this._readBinary.conversionString(nameLen);
					branchValue3 = this._readBinary.conversion4Bytes();
					enginLog("0x0902 :" + fileName + " [" + branchValue + "] & " + fileName2 + " [" + branchValue2 + "] & " + fileName3 + " [" + branchValue3 + "]" );

					_branchFlag = true;
					_sem.setAction ( () => endAction() );
					ret = true;

					// The three-way choice passes the engine as the ninth parameter, after the
					// three name and offset pairs.
					_sem.setChrCommand("branch" , 0x0902 , fileName , branchValue , fileName2 , branchValue2 , fileName3 , branchValue3 , this);
				}
				break;
				
				//背景入札
				case (short)0x0301:
				{
					int timeCount = 0;
					
					timeCount = this._readBinary.conversion4Bytes();
					
					enginLog("0x0301 :[" + timeCount + "]");
					
					_sem.setChrCommand("bg" , 0x0301 , timeCount , null , null , null , null , null , null);
				}
				break;
				
				//背景置き換え
				case (short)0x0302:
				{
					int file = 0;
					
					file = this._readBinary.conversion4Bytes();
					enginLog("0x0302 :[" + file + "]");
					
					_sem.setChrCommand("bg" , 0x0302 , file , null , null , null , null , null , null);
				}
				break;
				
				//背景エフェクト指定
				case (short)0x0303:
				{
					int effectValue = 0;
					int effectValue2 = 0;
					int effectValue3 = 0;
					
					byte endFlag = 0;
	
					effectValue = this._readBinary.conversion4Bytes();
					effectValue2 = this._readBinary.conversion4Bytes();
					effectValue3 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0303 :[" + effectValue + "] & [" + effectValue2 + "] & [" + effectValue3 + "] & [" + endFlag + "]");
					
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("bg" , 0x0303 , effectValue , effectValue2 ,effectValue3 , null , null, null, null);
				}
				break;
				
				//背景効果指定(フラッシュ用)
				case (short)0x0304:
				{
					int effectValue = 0;
					int effectValue2 = 0;
					int effectValue3 = 0;
					byte endFlag = 0;
					
					effectValue = this._readBinary.conversion4Bytes();
					effectValue2 = this._readBinary.conversion4Bytes();
					effectValue3 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0304 :[" + effectValue + "] & [" + effectValue2 + "] & [" + effectValue3 +  "] & [" + endFlag + "]");
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					_sem.setChrCommand("bg" , 0x0304 , effectValue , effectValue2 , effectValue3 , null , null , null , null);
				}
				break;
				
				//背景開始時効果(カーテン用)
				case (short)0x0305:
				{
					int effectValue1 = 0;
					int effectValue2 = 0;
					byte endFlag = 0;
					
					effectValue1 = this._readBinary.conversion4Bytes();
					effectValue2 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0305 :[" + effectValue1 + "] & [" + effectValue2 + "] & [" + endFlag + "]");
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					_sem.setChrCommand("bg" , 0x0305 , effectValue1 , effectValue2 , null , null , null , null, null);
				}
				break;
				
				//背景終了時効果(カーテン用)
				case (short)0x0306:
				{
					int effectValue1 = 0;
					int effectValue2 = 0;
					byte endFlag = 0;
					
					effectValue1 = this._readBinary.conversion4Bytes();
					effectValue2 = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0306 :[" + effectValue1 + "] & [" + effectValue2 + "] & [" + endFlag + "]");
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					_sem.setChrCommand("bg" , 0x0306 , effectValue1 , effectValue2 , null , null , null , null, null);
				}
				break;
				
				// 背景色調(モノ拡張用)
				case (short)0x0307:
				{
					float r = 0.0f; 
					float g = 0.0f;
					float b = 0.0f; 
					
					// Colour bytes are scaled to 0..1: 255 gives 1.0 and 128 gives about 0.502.
					r = this._readBinary.conversion1Bytes() / 255.0f;
					g = this._readBinary.conversion1Bytes() / 255.0f;
					b = this._readBinary.conversion1Bytes() / 255.0f;
					
					enginLog("0x0307 :[" + r + "] & [" + g + "] & [" + b + "]");
					
					_sem.setChrCommand("bg" , 0x0307 , r , g , b , null , null , null , null);
				}
				break;	
				
				//キャラクター表示
				case (short)0x0401:
				{
					enginLog("0x0401");
					// 0x0401 and 0x0402 carry no data and go to the text target.
					_sem.setChrCommand("text" , 0x0401 , null , null , null , null , null , null, null);
				}
				break;
				
				//キャラクター非表示
				case (short)0x0402:
				{
					enginLog("0x0402");
					_sem.setChrCommand("text" , 0x0402 , null , null , null , null , null , null , null);
				}
				break;
				
				//キャラクター飛び込み
				case (short)0x0403:
				{
					int timeCount = 0;
					byte endFlag = 0;
					
					timeCount = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0403 :[" + timeCount + "] & [" + endFlag + "]");
					
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					_sem.setChrCommand("text" , 0x0403 , timeCount , endFlag , null , null , null , null , null);
				}
				break;
				
				//キャラクター退場
				case (short)0x0404:
				{
					int timeCount = 0;
					byte endFlag = 0;
					
					timeCount = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0404 :[" + timeCount + "] & [" + endFlag + "]");
					
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					_sem.setChrCommand("text" , 0x0404 , timeCount , endFlag , null , null , null , null , null);
				}
				break;
				
				//キャラクター移動
				case (short)0x0405:
				{
					byte moveType = 0;
					short moveCount = 0;
					byte endFlag = 0;
					
					moveType = this._readBinary.conversion1Bytes();
					moveCount = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0405 :[" + moveType + "] & [" + moveCount + "] & [" + endFlag + "]");
					
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					// The end flag decides the wait but is not passed on for the move and
					// attention commands.
					_sem.setChrCommand("text" , 0x0405 , moveType , moveCount , null , null , null , null , null);
				}
				break;
				
				//キャラクター注目
				case (short)0x0406:
				{
					byte attentionFlag = 0;
					short attentionTime = 0;
					byte endFlag = 0;
					
					attentionFlag = this._readBinary.conversion1Bytes();
					attentionTime = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					
					enginLog("0x0406 :[" + attentionFlag + "] & [" + attentionTime + "] & [" + endFlag + "]");
					
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					_sem.setChrCommand("text" , 0x0406 , attentionFlag , attentionTime , null , null , null , null , null);
				}
				break;
					
				// String 
				case (short)0xb01:
				{
					int TmpWait = 0;
					TmpWait = this._readBinary.conversion4Bytes();
					
					enginLog("0x0B01 :[" + TmpWait + "]");
					// The 4-byte value is passed to the text target as read, without conversion.
					_sem.setChrCommand("text" , 0xb01 , TmpWait , null , null , null , null , null , null);
				}
				break;
				
				//文字色 red  green  blue alf
				case (short)0xb02:
				{
					float r = 0.0f ; 
					float g = 0.0f ; 
					float b =0.0f ; 
					float alf = 0.0f;
					
					r = this._readBinary.conversion1Bytes() / 255.0f;
					g = this._readBinary.conversion1Bytes() / 255.0f;
					b = this._readBinary.conversion1Bytes() / 255.0f;
					alf = this._readBinary.conversion1Bytes() / 255.0f;
					
					enginLog("0x0B02 :[" + r + "] & [" + g + "] & [" + b + "] & [" + alf + "]");
					// 修正<R,G,B,A> 
					_sem.setChrCommand("text" , 0xb02 , r , g , b , alf , null , null , null);
				}
				break;
				
				//セリフ表示
				case (short)0xb03:
				{
					int textLen = 0; 
					string text = null;
					
					textLen = this._readBinary.conversion4Bytes();
					text = this._readBinary.conversionString(textLen);
					
					enginLog("0x0B03 :" + text);

					// Starting a line clears the flag that textEndAction sets again once the line
					// is finished.
					_advNoTouchFlag = false;
					
					// Text lines register textEndAction directly and always make the loop wait, so
					// reading stops until the line is finished, skipped or auto-advanced.
					_sem.setAction(() => textEndAction());
					ret = true;
					
					_sem.setChrCommand("text" , 0xb03 , text , null , null , null , null , null , null);
				}
				break;
				
				//チュートリアルキャラ表示
				case (short)0xc01:
				{
					enginLog("0x0C01 :");
					// Each tutorial command waits for its completion before reading continues.
					_sem.setChrCommand("tutorial" , 0xc01 , null , null , null , null , null , null , null);
					_sem.setAction(() => endAction());
					ret = true;
				}
				break;
					
					//回転用
				case (short)0xc02:
				{
					enginLog("0x0C02 :");
					_sem.setChrCommand("tutorial" , 0xc02 , null , null , null , null , null , null , null);
					_sem.setAction(() => endAction());
					ret = true;
				}
				break;
					
					//吹き出し用
				case (short)0xc03:
				{
					enginLog("0x0C03 :");
					_sem.setChrCommand("tutorial" , 0xc03 , null , null , null , null , null , null , null);
					_sem.setAction(() => endAction());
					ret = true;
				}
				break;
				
				//効果系--------------------------
				//効果指定
				case (short)0x601:
				{
					short fxId = 0;
					short animNo = 0;
					int startAddress =0;
					byte endFlag =0;
					
					fxId			= this._readBinary.conversion2Bytes();
					animNo = this._readBinary.conversion2Bytes();
					startAddress 	= this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0601 :[" + fxId + "] & [" + animNo + "] & [" + startAddress + "] & [" + endFlag + "]");
					
					if ( endFlag == 1 )
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					
					// Effect commands pass their opcode in decimal: 0x601 is 1537, and the later
					// ones follow in step up to 0x615 as 1557.
					_sem.setChrCommand("effect" , 1537 , fxId , animNo , startAddress , null , null , null , null);
				}
				break;
				
				//終了指定
				case (short)0x602:
				{
					
					enginLog("0x0602");
					_sem.setChrCommand("effect" , 1538 , null , null , null , null , null , null , null);
				}
				break;
				
				//ウインドウエフェクト指定
				case (short)0x603:
				{
					var effectMode = 0;
					var windowType = 0;
					var moveMode = 0;
					
					// The three bytes are read and logged only, which keeps the cursor in step
					// with the data.
					effectMode = this._readBinary.conversion1Bytes();
					windowType = this._readBinary.conversion1Bytes();
					moveMode = this._readBinary.conversion1Bytes();
					
					enginLog("0x0603 :[" + effectMode + "] & [" + windowType + "] & [" + moveMode + "]");
				}
				break;
				
				//フラッシュ
				case (short)0x604:
				{
					float r = 0.0f ; 
					float g = 0.0f ; 
					float b =0.0f ;
					Int32 fadein=0; 
					Int32 fadeout=0 ;
					var endFlag = 0;
					
					r = this._readBinary.conversion1Bytes() / 255.0f;
					g = this._readBinary.conversion1Bytes() / 255.0f;
					b = this._readBinary.conversion1Bytes() / 255.0f;
					fadein = this._readBinary.conversion4Bytes();
					fadeout = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();

					enginLog("0x0604 :[" + r + "] & [" + g + "] & [" + b + "] & [" + fadein + "] & [" + fadeout + "] & [" + endFlag + "]");
					
					// Flash waits on every use; its end flag is read but not checked.
					ret = true;
					_sem.setAction(() => endAction());
					_sem.setChrCommand("effect" , 1540 , r , g , b , fadein , fadeout , null , null);

				}
				break;
				
				//カーテン
				case (short)0x605:
				{
					float r = 0.0f ; 
					float g = 0.0f ; 
					float b =0.0f ;
					Int32 fadein=0; 
					Int32 fadeout=0;
					var endFlag =0;
					
					r = this._readBinary.conversion1Bytes() / 255.0f;
					g = this._readBinary.conversion1Bytes() / 255.0f;
					b = this._readBinary.conversion1Bytes() / 255.0f;
					fadein = this._readBinary.conversion4Bytes();
					fadeout = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();

					enginLog("0x0605 :[" + r + "] & [" + g + "] & [" + b + "] & [" + fadein + "] & [" + fadeout + "] & [" + endFlag + "]");
					
					// The curtain, like the flash, waits on every use whatever its end flag says.
					ret = true;
					_sem.setAction(() => endAction());
					_sem.setChrCommand("effect" , 1541 , r , g , b , fadein , fadeout , null , null);

				}
				break;
				
				//スクロール
				case (short)0x606:
				{
					short scroll_x = 0;
					Int32 time_x = 0;
					short scroll_y = 0; 
					Int32 time_y = 0; 
					float R_value = 0.0f; 
					float G_value = 0.0f; 
					float B_value = 0.0f; 
					
					scroll_x = this._readBinary.conversion2Bytes();
					time_x = this._readBinary.conversion4Bytes();
					scroll_y = this._readBinary.conversion2Bytes();
					time_y = this._readBinary.conversion4Bytes();
					
					R_value = this._readBinary.conversion1Bytes() / 255.0f;
					G_value = this._readBinary.conversion1Bytes() / 255.0f;
					B_value = this._readBinary.conversion1Bytes() / 255.0f;
					
					enginLog("0x0606 :[" + scroll_x + "] & [" + time_x + "] & [" + scroll_y + "] & [" + time_y + "] & [" + R_value + "] & [" + G_value + "] & [" + B_value + "]");

					ret = true;
					_sem.setAction(() => endAction());
					// Scroll passes all seven fields; the three colour bytes are scaled to 0..1
					// like the others.
					_sem.setChrCommand("effect" , 1542 , scroll_x , time_x , scroll_y , time_y , R_value , G_value , B_value);
				}
				break;
				
				//ゆれ
				case (short)0x607:
				{
					short scroll_x = 0;
					Int32 time_x = 0;
					short scroll_y = 0; 
					Int32 time_y = 0;
					float R_value = 0.0f; 
					float G_value = 0.0f; 
					float B_value = 0.0f; 
					
					scroll_x = this._readBinary.conversion2Bytes();
					time_x = this._readBinary.conversion4Bytes();
					scroll_y = this._readBinary.conversion2Bytes();
					time_y = this._readBinary.conversion4Bytes();
					
					R_value = this._readBinary.conversion1Bytes() / 255.0f;
					G_value = this._readBinary.conversion1Bytes() / 255.0f;
					B_value = this._readBinary.conversion1Bytes() / 255.0f;
					
					enginLog("0x0607 :[" + scroll_x + "] & [" + time_x + "] & [" + scroll_y + "] & [" + time_y + "] & [" + R_value + "] & [" + G_value + "] & [" + B_value + "]");

					ret = true;
					_sem.setAction(() => endAction());
					_sem.setChrCommand("effect" , 1543 , scroll_x , time_x , scroll_y , time_y , R_value , G_value , B_value);
				}
				break;
				
				//キャラ色変更
				case (short)0x608:
				{
					float R_value = 0.0f; 
					float G_value = 0.0f; 
					float B_value = 0.0f; 
					short fadeValue = 0;
					Int32 time = 0;
					var endFlag =0;
					
					R_value = this._readBinary.conversion1Bytes() / 255.0f;
					G_value = this._readBinary.conversion1Bytes() / 255.0f;
					B_value = this._readBinary.conversion1Bytes() / 255.0f;
					fadeValue = this._readBinary.conversion2Bytes();
					time = this._readBinary.conversion4Bytes();
					endFlag = this._readBinary.conversion1Bytes();

					enginLog("0x0608 :[" + R_value + "] & [" + G_value + "] & [" + B_value + "] & [" + fadeValue + "] & [" + time + "] & [" + endFlag + "]" );
					
					// Colour change waits only when the end flag is 1.
					if ( endFlag == 1 ) 
					{
						ret = true;
						_sem.setAction(() => endAction());
					}
					_sem.setChrCommand("effect" , 1544 , R_value , G_value , B_value ,  fadeValue , time , null, null);
				}
				break;
				
				//ぼやけ始まり
				case (short)0x609:
				{
					enginLog("0x0609");
					_sem.setChrCommand("effect" , 1545 , null , null , null , null , null , null, null);
				}
				break;
				
				//ぼやけ終わり
				case (short)0x60a:
				{
					short value_x = 0;
					short value_y = 0;
					
					value_x = this._readBinary.conversion2Bytes();
					value_y = this._readBinary.conversion2Bytes();
					enginLog("0x060a :[" + value_x + "] & [" + value_y + "]");
					_sem.setChrCommand("effect" , 1546 , value_x , value_y , null , null , null , null , null);
				}
				break;
				
				//回転終了指定
				case (short)0x060b:
				{
					enginLog("0x060b");
					_sem.setChrCommand("effect" , 1547 , null , null , null , null , null , null , null);
				}
				break;
				
				//回転指定
				case (short)0x060c:
				{
					Int32 rot_x = 0;
					
					// The rotation value is read and logged only, which keeps the cursor aligned.
					rot_x = this._readBinary.conversion4Bytes();

					enginLog("0x060c :[" + rot_x + "]");
				}
				break;
				
				//着色
				case (short)0x060d:
				{
					float r = 0.0f ; 
					float g = 0.0f ; 
					float b =0.0f ;
					
					r = this._readBinary.conversion1Bytes() / 255.0f;
					g = this._readBinary.conversion1Bytes() / 255.0f;
					b = this._readBinary.conversion1Bytes() / 255.0f;
					
					enginLog("0x060d :[" + r + "] & [" + g + "] & [" + b + "]");
					
					_sem.setChrCommand("effect" , 1549 , r , g , b , null , null , null , null);
				}
				break;
				
				//背景キラキラ指定
				case (short)0x060e:
				{
					int animNo = 0;
					animNo = this._readBinary.conversion4Bytes();
					enginLog("0x060e :[" + animNo + "]");
					_sem.setChrCommand("effect" , 1550 , animNo , null , null , null , null , null , null);
				}
				break;
				
				//背景黄色波紋指定
				case (short)0x060f:
				{
					int animNo = 0;
					animNo = this._readBinary.conversion4Bytes();
					enginLog("0x060f :[" + animNo + "]");
					_sem.setChrCommand("effect" , 1551 , animNo , null , null , null , null , null , null);
				}
				break;
				
				//背景ピンク波紋指定
				case (short)0x0610:
				{
					int animNo = 0;
					animNo = this._readBinary.conversion4Bytes();
					enginLog("0x0610 :[" + animNo + "]");
					_sem.setChrCommand("effect" , 1552 , animNo , null , null , null , null , null , null);
				}
				break;
				
				//背景パステルアニメ指定
				case (short)0x0611:
				{
					enginLog("0x0611 :" );
					_sem.setChrCommand("effect" , 1553 , null , null , null , null , null , null , null);
				}
				break;
				
				//キャラ炎効果指定
				case (short)0x0612:
				{
					int animNo = 0;
					animNo = this._readBinary.conversion4Bytes();
					enginLog("0x0612 :[" + animNo + "]");
					_sem.setChrCommand("effect" , 1554 , animNo , null , null , null , null , null , null);
				}
				break;
				
				//カットin
				case (short)0x0613:
				{
					short flameCount = 0;
					short flameValue = 0;
					byte endFlag	= 0;
					
					flameCount = this._readBinary.conversion2Bytes();
					flameValue = this._readBinary.conversion2Bytes();
					endFlag = this._readBinary.conversion1Bytes();
					enginLog("0x0613 : [" + flameCount + "],[" + flameValue + "],[" + endFlag + "]");
					
					// The cut-in effect waits only when its end flag is 1.
					if( endFlag == 1 ){
						ret = true;
						_sem.setAction (()=>endAction());
					}
					_sem.setChrCommand("effect" , 1555 , flameCount , flameValue , null , null , null , null , null);
				}
				break;
				
				// 根とウインドウ強調(一括)
				case (short)0x0614:
				{
					enginLog("0x0614 :");
					_sem.setChrCommand("effect" , 1556 , null , null , null , null , null , null , null);
				}
				break;
				// 根とウインドウ強調解除(一括)
				case (short)0x0615:
				{
					enginLog("0x0615 :");
					_sem.setChrCommand("effect" , 1557 , null , null , null , null , null , null , null);
				}
					break;
			}
			// False for every opcode that does not set ret, including unknown ones, which read no
			// fields.
			return ret;
		}
		
		/**
		 * リザルト表示
		 */

		public Dictionary<string, ItemList> get_item_list;

		/// <summary>
		/// In the tutorial the producer display question is asked only the first time; outside it,
		/// _firstFlag chooses between stopping at once and showing the reward window. Every path
		/// that ends the story does so by clearing _isActive.
		/// </summary>
		public void OpenResult()
		{
			if( StoryRapData._selectDistinctionData == 0 ){
				if( AdvRapData.tutoProducer == 0 )
				{
					AdvRapData.tutoProducer = 1;
					_settingButton = (GameObject)ResourceManager.load("Data/UI/Tutorial/Tutorial_LinkWinX_ProducerDisplay");
					_settingButton.SetActive(true);
					
					bool producerSave = false;
					// Button id 8 marks the answer to save and 16 only closes; the option is
					// written in the close callback, so it is saved after the window is gone.
					WindowManager.boxOpenId32( "ProducerDisplay" , StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_WindowTitle_13) , _settingButton , 0, new Dictionary<int, Action>(){
						// YESの時
						{8,()=>{
							producerSave = true;
							WindowManager.close("ProducerDisplay");
						}},
						// Noの時
						{16,()=>{

							WindowManager.close("ProducerDisplay");
							
						}}}
						,() =>
						{
							if(producerSave){
								DataManager.optionData.producerView = 1;
								DataManager.optionUpdate ();
							}
							_isActive = false;
						});
				}

			}else{
				// Without _firstFlag there is nothing to show, so the story ends directly.
				if( !_firstFlag)
				{
					_isActive = false;
				}else{
					_settingButton = (GameObject)(ResourceManager.load("Data/UI/Adv/Adv_Window03"));	
					_settingButton.SetActive(true);
					
					WindowManager.boxOpenId14( "AdvResult" , null , _settingButton , WindowManager.scrollType.kScroll03, new Dictionary<int, Action>(){
						{4,()=>{
							WindowManager.close("AdvResult");
						}}
						}
						,() =>
						{
							_isActive = false;
						});
					
					
					GameObject bodyObj = WindowManager.bodyObject("AdvResult");

					// The first reward fills the coin panel and every later one overwrites the
					// item panel, so with three or more items only the last one stays visible
					// there.
					int itemCount = 0;
					
					foreach( string getItemKey in get_item_list.Keys )
					{
						string title  = string.Empty;
						string content  = string.Empty;
						
						itemCount += 1;

						// Types 1 to 9 each pick a title and a unit text with the count put in for
						// {0}; other types leave both empty and still use a panel slot.
						switch( get_item_list[getItemKey].type )
						{
						case 1:
								//カード名, (取得枚数)
								var cardId = get_item_list[getItemKey].id;
								title = StringIchuManager.getString(DataManager.cardIdToInfo(cardId.Value).card_name_id);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit5).Replace("{0}",get_item_list[getItemKey].num.ToString());// 枚
								break;
							
							case 2:
								//コイン, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetCoin);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit4).Replace("{0}",get_item_list[getItemKey].num.ToString());//枚
								break;
							
							case 3:
								//アイチューズチケット, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetIchuDisc);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit2).Replace("{0}",get_item_list[getItemKey].num.ToString());//枚
								break;
							
							case 4:
								//アイチューズドリンク, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetIchuDrink);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit3).Replace("{0}",get_item_list[getItemKey].num.ToString());//杯
								break;
							
							case 5:
								//ハーフドリンク, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetIchuHalfDrink);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit3).Replace("{0}",get_item_list[getItemKey].num.ToString());//杯
								break;

							case 6:
								//プレミアムチケット, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetPremiumTicket);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit2).Replace("{0}",get_item_list[getItemKey].num.ToString());//枚
								break;
							
							case 7:
								//フレンドポイント, pt
								title = StringIchuManager.getString(LSE.enStr.System_GetFriendPt);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit1).Replace("{0}",get_item_list[getItemKey].num.ToString());//pt
								break;

							case 8:
								//お仕事経験値, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetExp);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit6).Replace("{0}",get_item_list[getItemKey].num.ToString());//pts
								break;

							case 9:
								//メンバーズフレーム, 枚
								title = StringIchuManager.getString(LSE.enStr.System_GetMembersFrame);
								content = StringIchuManager.getString(LSE.enStr.System_GetItem_Unit3).Replace("{0}",get_item_list[getItemKey].num.ToString());//枚
								break;
						}

						if( itemCount == 1 )
						{
							bodyObj.transform.FindChild( "Panel_Coin/LabelS_Coin").GetComponent<UILabel>().text = title;
							bodyObj.transform.FindChild( "Panel_Coin/LabelS_CoinSize").GetComponent<UILabel>().text = content;
						}
						else
						{
							bodyObj.transform.FindChild( "Panel_Item/LabelS_Item").GetComponent<UILabel>().text = title;
							bodyObj.transform.FindChild( "Panel_Item/LabelS_ItemSize").GetComponent<UILabel>().text = content;
						}
					}
					
					// With exactly one reward the unused item panel is hidden.
					if( itemCount == 1)
					{
						bodyObj.transform.FindChild("Panel_Item").gameObject.SetActive(false);
					}


					string message = string.Empty;
					int distinction = StoryRapData._selectClassificationData;
					int chapter = StoryRapData._selectChapterData;
					int _episode = StoryRapData._selectStoryData;
					if( StoryRapData._selectDistinctionData == 1 )
					{
						// Main story: unless this is both the last chapter (chapter number equal
						// to the chapter count) and its last episode, the target moves on by one;
						// for a 5-episode chapter 2, episode 5 goes to chapter 3 episode 1 and
						// episode 3 goes to episode 4.
						if( ( DataManager.lowFrequencyData.m_story_episode.Count != chapter ) || ( DataManager.lowFrequencyData.m_story_episode[chapter.ToString()].Count != _episode ) )
						{
							if( DataManager.lowFrequencyData.m_story_episode[chapter.ToString()].Count == _episode )
							{
								chapter++;
								_episode = 1;
							}
							else
							{
								_episode++;
							}
						}
						else
						{
							// The last episode of the last chapter shows the waiting message and
							// skips both lookups below.
							message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextStory_MainWait);
						}

						if( message == string.Empty )
						{
							// If the player already has the next episode, the message names its
							// chapter and episode number.
							if( DataManager.userData.u_story_episode.ContainsKey(chapter.ToString() ) && DataManager.userData.u_story_episode[chapter.ToString()].ContainsKey(_episode.ToString() ) )
							{
								message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextStory_Next).Replace("{0}",StringIchuManager.getString(DataManager.lowFrequencyData.m_story_chapter[chapter.ToString()].story_chapter_name_id)).Replace("{1}",_episode.ToString());
							}
						}
						
						if( message == string.Empty )
						{
							// Otherwise the message tells how the next episode opens: after the
							// previous story, at a rank, or by a song on a given difficulty.
							switch( DataManager.lowFrequencyData.m_story_episode[chapter.ToString()][_episode.ToString()].story_open_type )
							{
								case (byte)Common.Data.Server.Common.StoryOpenType.StoryPreviousStoryClear:
									message = StringIchuManager.getString(LSE.enStr.Story_Story_PreviousStoryOpen_Window).Replace("{0}",
									                                                                                              StringIchuManager.getString(DataManager.lowFrequencyData.m_story_chapter[chapter.ToString()].story_chapter_name_id)).Replace("{1}",_episode.ToString());
									break;

								case (byte)Common.Data.Server.Common.StoryOpenType.StoryRankOpen:
									message = StringIchuManager.getString(LSE.enStr.Story_Story_RankOpen_Window).Replace("{0}",
									                                                                                     StringIchuManager.getString(DataManager.lowFrequencyData.m_story_chapter[chapter.ToString()].story_chapter_name_id)).Replace("{1}",_episode.ToString()).Replace("{2}",
									                                                                                                                                                                                                                              DataManager.lowFrequencyData.m_story_episode[chapter.ToString()][_episode.ToString()].story_open_value.ToString());
									break;

								case (byte)Common.Data.Server.Common.StoryOpenType.StoryMusicOpen:
									message = StringIchuManager.getString(LSE.enStr.Story_Story_MusicOpen_Window).Replace("{0}",
									                                                                                      StringIchuManager.getString(DataManager.lowFrequencyData.m_story_chapter[chapter.ToString()].story_chapter_name_id)).Replace("{1}",_episode.ToString()).Replace("{2}",
									                                                                                                                                                                                                                                   StringIchuManager.getString(DataManager.songInfo(DataManager.lowFrequencyData.m_story_episode[chapter.ToString()][_episode.ToString()].story_open_value.Value).song_name_id)).Replace("{3}",
									                                                                                                                                                                                                                                                                                                                                                                                                 Util.getDiffcultyName(DataManager.lowFrequencyData.m_story_episode[chapter.ToString()][_episode.ToString()].story_open_value_2.Value));
									break;
							}
						}
					}
					else if( StoryRapData._selectDistinctionData == 2 )
					{
						// Individual scenario: the last episode shows the finish message, an owned
						// next episode shows the next message, and otherwise the intimacy needed
						// to open it.
						if( _episode == DataManager.lowFrequencyData.m_story_love_episode[distinction.ToString()][chapter.ToString()].Count )
						{
							message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextStory_StoryFinish).Replace("{0}",StringIchuManager.getString(DataManager.cardInfoM(DataManager.lowFrequencyData.m_story_love_cardgroup[distinction.ToString()][chapter.ToString()].card_id_1).card_name_id) );
						}
						else if( DataManager.userData.u_story_love_episode[distinction.ToString()][chapter.ToString()].ContainsKey((_episode+1).ToString()) )
						{
							message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextStory_Next).Replace("{0}",StringIchuManager.getString(DataManager.cardInfoM(DataManager.lowFrequencyData.m_story_love_cardgroup[distinction.ToString()][chapter.ToString()].card_id_1).card_name_id)).Replace("{1}",( _episode+1).ToString() );
						}
						else
						{
							message = StringIchuManager.getString(LSE.enStr.Story_Story_FavorabilityRatingOpen_Window).Replace("{0}",StringIchuManager.getString(DataManager.cardInfoM(DataManager.lowFrequencyData.m_story_love_cardgroup[distinction.ToString()][chapter.ToString()].card_id_1).card_name_id)).Replace("{1}",( _episode+1).ToString() ).Replace("{2}",DataManager.lowFrequencyData.m_story_love_episode[distinction.ToString()][chapter.ToString()][( _episode+1).ToString()].open_intimacy.ToString() );
						}
					}
					else if( StoryRapData._selectDistinctionData == 3 && !StoryRapData._selectBeforEventFlag )
					{
						if( _episode == DataManager.basicInfoData.master.m_story_event_episode[chapter.ToString()].Count )
						{
							message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextEvent_StoryFinish);
						}
						else if( DataManager.userData.u_story_event_episode[chapter.ToString()].ContainsKey( ( _episode+1) .ToString()) )
						{
							message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextEvent_Next).Replace("{0}",(_episode+1).ToString());
						}
						else
						{
							message = StringIchuManager.getString(LSE.enStr.Adv_Adv_NextEvent_Open).Replace("{0}",( _episode+1).ToString()).Replace("{1}",DataManager.basicInfoData.master.m_story_event_episode[chapter.ToString()][( _episode+1).ToString()].story_event_open_value.ToString() );
						}
					}
					
					bodyObj.transform.FindChild( "Ctrl_Window/LabelS_LogMessage").GetComponent<UILabel>().text = message;
				} 

			}
		}

		/**
		 *	ストーリー終了演出
		 */
		private IEnumerator scriptEnd()
		{
			// Registered as the parent's _act by setParent. It runs in two phases gated by _wait:
			// with _wait at 0 the first frame lowers it to -1, the second starts the clear
			// animation and sets 3, and after frames at 2, 1, 0 and -1 the result phase begins; it
			// then rechecks each frame until the animation reaches its last frame.
			bool flag = true;
			NoTouchManager.noTouchEnable (true);
			while(flag)
			{
				if( !this._endFlag)
				{
				if( _wait < 0 )
				{

					// Phase one stops all story sound, plays common effect 19, shows the clear
					// animation and removes the option and off button handlers so they cannot act
					// during the end.
					_sound.allMusicStop();
					_sound.allSeStop();
					ResidentCueManager.commonSeStop();
					ResidentCueManager.commonSePlay(19);
					GameObject clearSS = GameObject.Find("UI Root_3D/Camera_SS1/View/story_clear");
					Script_SpriteStudio_PartsRoot spppp = clearSS.GetComponent<Script_SpriteStudio_PartsRoot> ();
					spppp.FlagHideForce = false;
					spppp.AnimationPlay ( 0 , 1 , -1 , 0.0f , Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE , string.Empty , int.MinValue , string.Empty , int.MaxValue );
					for( int i =0 ; i < 4 ; i++ ){
						_clearEffect[i].SetActive(true);
					}
					_endFlag = true;
					_wait = 3;
					if( StoryRapData._selectDistinctionData != 0 ){
						this._setting.GetComponent<UIButton>().onClick.Clear();
						this._offButton.GetComponent<UIButton>().onClick.Clear();
					}
				}
			
				}else if( _wait < 0 ){

					GameObject clearSS = GameObject.Find("UI Root_3D/Camera_SS1/View/story_clear");
					Script_SpriteStudio_PartsRoot spppp = clearSS.GetComponent<Script_SpriteStudio_PartsRoot> ();
					// Waits for the parent's network step to finish before checking the animation.
					while(true){
						yield return 0;
						if( !_parent._netFlag) break;
					}


					// The result opens only once the clear animation stands on its last frame;
					// until then _wait keeps going down and this check repeats every frame.
					if( spppp.FrameNoNow == spppp.FrameNoEnd )
					{
						OpenResult();
						flag= false;
						_clearFlag = false;
					}
				}
				this._wait--;
				yield return 0;
			}
		}

		/**
		 *	設定ボタンの設置
		 */
		private void SettingButtonMake()
		{
			// Gives the option button a UIButton whose hover, pressed and disabled colours are all
			// white, so the sprite keeps its look; a click toggles the option window.
			this._setting = GameObject.Find("Btn_Setting");
			this._setting.AddComponent(typeof(UIButton));
			UIButton tmpbutton = (UIButton) this._setting.GetComponent(typeof(UIButton));
			tmpbutton.hover		= new Color(1.0f,1.0f,1.0f);
			tmpbutton.disabledColor	= new Color(1.0f,1.0f,1.0f);
			tmpbutton.pressed	= new Color(1.0f,1.0f,1.0f);
			EventDelegate.Add(tmpbutton.onClick, () =>  { 
				this.SettingButton (); 
			});
		}

		/**
		 *	ボタンコンポーネントの付与
		 */
		private ButtonAction SetButtonComponent(string GameObjectpass)
		{
			// Adds a ButtonAction to the object found at the path and returns it for wiring; the
			// object must be active for Find to return it.
			GameObject obj = GameObject.Find(GameObjectpass);
			obj.AddComponent<ButtonAction>();
			ButtonAction _button = obj.GetComponent<ButtonAction>();
			return _button;
		}
		
		/**
		 * Open option.
		 */
		// for setting window 
		// 主にUI関連
		private void SettingButton(){
			// After a clear nothing opens; otherwise the call toggles: the first call opens the
			// option window, a call while it is open closes it, which is how the Push methods
			// close it.
			if (!this._clearFlag)
			{
				// Touch is blocked while the window is open and released in its close callback.
				NoTouchManager.noTouchEnable (true);

			if( !this._settingFlag ){

				// Setting the flag pauses the main read loop and tells _sem that the options are
				// open.
				this._settingFlag = true;

				_sem.isSetting(true);

				// Each opening resets the per-window button guard and the back log state.
				_winTouchFlag = false;
				_logFlag = false;
				_menuCloseFlag = false;
				_menuObj = null;

				this._settingButton = (GameObject)(ResourceManager.load("Data/UI/Adv/Adv_Window02"));
				this._settingButton.SetActive(true);
				_sound.allVoiceStop();
				
				
				WindowManager.boxOpenId11( "Adv" , "オプション" , _settingButton , WindowManager.scrollType.kScroll03clippingNone , new Dictionary<int, Action>(){
					// ウインドウ×の時
					{1,()=>{
						WindowManager.close("Adv");
					}}
				}
				,() =>
				{
					// The close callback applies what the chosen button asked for: a result
					// request turns into a clear, and a log request opens the back log with touch
					// blocked again.
					if( this._resultFlag)
					{
						_clearFlag = true;
						_parent._comFlag = true;
					}

					NoTouchManager.noTouchEnable (false);
					if( this._backLogFlag)
					{
						NoTouchManager.noTouchEnable (true);
						this.OpenBackLog();
						_logFlag = true;
					}






					// Lets the main loop run its back log scroll once _menuObj is gone, and
					// resumes reading.
					_menuCloseFlag = true;
					_settingFlag = false;

					_sem.isSetting(false);
				});
				
				
				// log
				this.SetButtonComponent("Adv_Window02(Clone)/Ctrl_Window/Btn_Log").SetClickEvent(new Action(()=>{
					this.PushLog();
				}));
				// auto
				this.SetButtonComponent("Adv_Window02(Clone)/Ctrl_Window/Btn_Auto").SetClickEvent(new Action(()=>{
					this.PushAuto();
				}));
				// skip
				this.SetButtonComponent("Adv_Window02(Clone)/Ctrl_Window/Btn_Skip").SetClickEvent(new Action(()=>{
					this.PushSkip();
				}));
				// result
				this.SetButtonComponent("Adv_Window02(Clone)/Ctrl_Window/Btn_Finish").SetClickEvent(new Action(()=>{
					this.PushResult();
				}));
				
				_menuObj = WindowManager.bodyObject("Adv");
			}else{
				WindowManager.close("Adv");
			}
		}
		
	}
		
		
		/**
		 *	ログ
		 */
		private void OpenBackLog()
		{
			// Stops voices before showing the log so old lines can be replayed; the close callback
			// releases the touch block set by SettingButton's close handling.
			GameObject logWindow = (GameObject)(ResourceManager.load("Data/UI/Adv/Adv_Window01"));
			logWindow.SetActive(true);
			_sound.allVoiceStop();
			WindowManager.boxOpenId31( "AdvLog" , "ログ" , logWindow , WindowManager.scrollType.kScroll02 , new Dictionary<int, Action>(){
				// ウインドウ×の時
				{1,()=>{
					WindowManager.close("AdvLog");
					_sound.allVoiceStop();
				}}
			}
			,() =>
			{
				NoTouchManager.noTouchEnable (false);
			});
			
			this.makeLog ();
		}
		
		private void makeLog(){
			// backlog表示
			List<ScriptText.BackLog> backLogList = new List<ScriptText.BackLog>();
			backLogList = _sem.getBackLog ();

			GameObject backLogObj = WindowManager.bodyObject("AdvLog");
			GameObject referenceObject = backLogObj.transform.FindChild ("Ctrl_Link/Link_Obj").gameObject;
			GameObject referenceObject2 = backLogObj.transform.FindChild ("Parts/Obj01").gameObject;
			
			// The entry part is first placed under the row template, so every cloned row already
			// contains "Obj01(Clone)".
			NGUITools.AddChild (referenceObject, referenceObject2);
			
			for (int f=0; f<backLogList.Count; f++) {
				GameObject backlog = NGUITools.AddChild(backLogObj.transform.FindChild ("Ctrl_Link").gameObject, referenceObject);
				backlog.name = f+"";
				
				backlog.transform.FindChild("Obj01(Clone)/LogPanel/Label_LogMessage").GetComponent<UILabel>().text = backLogList[f].getText();
				backlog.transform.FindChild("Obj01(Clone)/LogPanel/Label_LogName").GetComponent<UILabel>().text = backLogList[f].getViewName();
				
				// Dummy entries show the dummy head button, voiced entries the voice button, and
				// all others neither; both "_On" indicators start hidden.
				if(backLogList[f].getDamyFlag())
				{
					
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_Voice").gameObject.SetActive(false);
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_DummyHead").gameObject.SetActive(backLogList[f].getDamyFlag());
					
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Ctrl_Btn_Voice_On").gameObject.SetActive(false);
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Ctrl_Btn_DummyHead_On").gameObject.SetActive(false);
					
					UIButton DameVoiceButtonCom = (UIButton)backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_DummyHead").gameObject.AddComponent(typeof(UIButton));
					DameVoiceButtonCom.hover		= new Color(1.0f,1.0f,1.0f);
					DameVoiceButtonCom.disabledColor	= new Color(1.0f,1.0f,1.0f);
					DameVoiceButtonCom.pressed	= new Color(1.0f,1.0f,1.0f);
					// Copied into locals inside the loop so each row's click replays its own
					// entry.
					string cueNum = backLogList[f].getVoiceName();
					string talkChara = backLogList[f].getTalkChara();
					// While the voice plays the "_On" indicator is shown, and the play callback
					// hides it again.
					EventDelegate.Add(DameVoiceButtonCom.onClick, () => {
						backlog.transform.FindChild ("Obj01(Clone)/LogPanel/Ctrl_Btn_DummyHead_On").gameObject.SetActive (true);
						this._sound.play (talkChara, cueNum, () => {
							backlog.transform.FindChild ("Obj01(Clone)/LogPanel/Ctrl_Btn_DummyHead_On").gameObject.SetActive (false);
						});
					});


				}else if( !backLogList[f].getDamyFlag() && backLogList[f].getVoiceFlag() )
				{
					
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_Voice").gameObject.SetActive(true);
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_DummyHead").gameObject.SetActive(backLogList[f].getDamyFlag());
					
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Ctrl_Btn_Voice_On").gameObject.SetActive(false);
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Ctrl_Btn_DummyHead_On").gameObject.SetActive(false);
					
					UIButton VoiceButtonCom = (UIButton)backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_Voice").gameObject.AddComponent(typeof(UIButton));
					VoiceButtonCom.hover		= new Color(1.0f,1.0f,1.0f);
					VoiceButtonCom.disabledColor	= new Color(1.0f,1.0f,1.0f);
					VoiceButtonCom.pressed	= new Color(1.0f,1.0f,1.0f);
					string cueNum = backLogList[f].getVoiceName();
					string talkChara = backLogList[f].getTalkChara();
					EventDelegate.Add(VoiceButtonCom.onClick, () => {
						backlog.transform.FindChild ("Obj01(Clone)/LogPanel/Ctrl_Btn_Voice_On").gameObject.SetActive (true);
						this._sound.play (talkChara, cueNum, () => {
							backlog.transform.FindChild ("Obj01(Clone)/LogPanel/Ctrl_Btn_Voice_On").gameObject.SetActive (false);
						});
					});
				}else
				{
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_Voice").gameObject.SetActive(false);
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Btn_DummyHead").gameObject.SetActive(backLogList[f].getDamyFlag());
					
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Ctrl_Btn_Voice_On").gameObject.SetActive(false);
					backlog.transform.FindChild("Obj01(Clone)/LogPanel/Ctrl_Btn_DummyHead_On").gameObject.SetActive(false);
				}
			}

			
			// The templates are hidden after cloning so only the rows appear.
			_backLogFlag = false;
			referenceObject2.SetActive (false);

			referenceObject.SetActive (false);
		}
		
	// Auto
	private void PushAuto(){

		// Only the first menu button pressed per opening acts; auto starts at once and restarts
		// the countdown from AUTO_COUNT.
		if( !this._winTouchFlag)
		{
			_winTouchFlag = true;
			_isAuto = true;
			
			_autoCnt = ScriptEngin.AUTO_COUNT;
			ResidentCueManager.clickPlay ();
			
			UISprite sprite = GameObject.Find("Adv_Window02(Clone)/Ctrl_Window/Btn_Auto").GetComponent<UISprite>();
			sprite.spriteName = "Adv_Btn03_1";
			
			// 一瞬時間おく
			_scriptCoroutine.startCoroutine(()=>{
				_sem.setAutoFlag(true);
				this.SettingButton();
			},
			                                ScriptCoroutine.CoroutineType.kSeconds, 0.1f
				);
		}
		
		
	}
	
	// Skip
	private void PushSkip(){
		// Skip closes the window first, then switches to SKIPCOUNT iterations with yields between
		// them and double-speed waits.
		if( !this._winTouchFlag)
		{
			_winTouchFlag = true;
			this.SettingButton();
			ResidentCueManager.clickPlay ();
			_isSkip = true;
			
			_nowSkipCount = SKIPCOUNT;
			_sem.setSkipFlag(true);
		}
		
	}
	
	// result
	private void PushResult(){
		// A result request stops the music, sets _wait to 5 for scriptEnd and lets the window's
		// close callback turn it into a clear.
		if( !this._winTouchFlag)
		{
			_winTouchFlag = true;
			this.SettingButton();
			ResidentCueManager.clickPlay ();
			_sound.allMusicStop();
			
			_wait = 5;
			
			_resultFlag = true;
		}
	}
	
	
	// Log
	private void PushLog(){
		// The log opens from the close callback once the option window has closed.
		if( !this._winTouchFlag)
		{
			_winTouchFlag = true;
			ResidentCueManager.clickPlay ();
			_backLogFlag = true;
			
			this.SettingButton();
		}
	}

	/**
	 * コントローラクラスのゲッタ・セッタ
	 */
	
	public bool getActive()
	{
		// Turns false when the story has ended or was stopped by an error.
		return _isActive;
	}

	public bool getScriptError()
	{
		return _scriptErrorFlag;
	}
	
	/// <summary>
	/// Stops both the main read loop and the tap watcher from outside.
	/// </summary>
	public void setFalse()
	{
		_isActive = false;
	}
	
	public void setIsTap()
	{
		this._isTap = true;
	}

	/**
	 * 親クラスポインタ登録。
	 */
	public void setParent(Adv parent_)
	{
		// Must run before the story reaches a clear or scriptEnd runs, since both use _parent; the
		// parent gets scriptEnd as its end routine.
		this._parent = parent_;
		this._parent._act = new Func<IEnumerator>( this.scriptEnd );
	}

		/**
		 * 同期カウントゲッター
		 */
		public int getSyncCount()
		{
			return this._syncObjectCount;
		}


		/// <summary>
		/// Decides in OpenResult whether the reward window is shown.
		/// </summary>
		public void setFirstFlag( bool firstFlag_ ){
			_firstFlag = firstFlag_;
		}
		
		
		/**
		 * NextBtnFlag
		 */
		private bool _nextButtonFlag = false;
		/// <summary>
		/// While true the main loop reads no commands; textEndAction shows the next button and
		/// nextCheck clears the flag when the text reports it.
		/// </summary>
		public void setNextbuttonFlag( bool flag_ )
		{
			this._nextButtonFlag = flag_;
		}

		/**
		 * 全てのObjを破棄
		 */
		// リソースの破棄は主にControlクラスが行う
		// また、生成に関わるクラスでの破棄もある
		public void scriptDelete()
		{
			// _sem ends its commands first; then the character clones, the scene objects and the
			// clear parts are destroyed through DestroyCheck.
			this._sem.scriptEnd();
			// キャラを解放(めちゃめちゃ重いので、最初にかます)

			for( int i = 0; i < this._charaObj.Count; ++i )
			{
				DestroyCheck( this._charaObj[i] );
			}
			DestroyCheck(this._charaOriginal);
			DestroyCheck(this._text);
			DestroyCheck(this._window);
			DestroyCheck(this._setting);
			// Only the reference to the loaded window content is dropped here, not destroyed.
			_settingButton = null;
			DestroyCheck(this._branch);
			DestroyCheck(this._offButton);
			DestroyCheck(this._efKirakiraF);
			DestroyCheck(this._efKirakiraB);
			DestroyCheck(this._efDonyoriF);
			DestroyCheck(this._efDonyoriB);
			DestroyCheck(this._efFire);
			DestroyCheck(this._efFlower);
			DestroyCheck(this._menuObj);
			
			for( int i = 0; i < this._charaObj.Count; ++i )
			{
				DestroyCheck( this._charaObj[i] );
			}
			
			for( int i = 0; i < this._clearEffect.Length; i++ ){
				DestroyCheck( _clearEffect[i] );
			}
			DestroyCheck(this._nextButton);
		}

		public void scriptRelease(){
			// Releases the scripts registered on _sem, then _sem itself.
			_sem.scriptRelease ();
			_sem.Release ();
		}
		
		private GameObject _nextButton;
		/**
		 * NextBtnCheck
		 */
		private void nextCheck()
		{
			// Decides whether the current text should end now: auto when the countdown is below
			// zero and the voice is done, skip at every call; otherwise it only clears
			// _nextButtonFlag once the text reports it.
			bool flag =false;

			// auto中
			if( this._isAuto )
			{
				this._autoCnt --;
				if( this._autoCnt < 0 &&
					_sem.VoiceEnd){
					flag = true;
				}
			}
			// スキップ中
			else if ( this._isSkip )
			{
				flag = true;
			}else if( _scriptText.getNextButtonFlag()){
				_nextButtonFlag = false;
			}

			if( flag )
			{
				this._scriptText.textEnd();
			}
		}

		 // 削除
		private void DestroyCheck( GameObject obj_ )
		{
			// Skips null references so fields that were never set, such as buttons in the
			// tutorial, do not throw.
			if( obj_ != null )
			{
				GameObject.Destroy(obj_);
			}
		}
		
		// For OFF
		/**
		 * Create off button.
		 */
		private void OffButtonMake()
		{
			// The off button gets the same white-colour UIButton setup as the option button;
			// clicks toggle the hidden-UI mode.
			this._offButton = GameObject.Find("Btn_Off");
			this._offButton.AddComponent(typeof(UIButton));
			UIButton tmpbutton = (UIButton) this._offButton.GetComponent(typeof(UIButton));
			tmpbutton.hover		= new Color(1.0f,1.0f,1.0f);
			tmpbutton.disabledColor	= new Color(1.0f,1.0f,1.0f);
			tmpbutton.pressed	= new Color(1.0f,1.0f,1.0f);
			EventDelegate.Add(tmpbutton.onClick, () =>  { 
				this.OFFButtonAction (); 
			});
		}
		/**
		 * Act off button.
		 */
		private void OFFButtonAction()
		{
			Scenes.Common.ResidentCueManager.clickPlay();

			// Toggles the hidden-UI mode: from shown, _isTapOff turns true, the buttons hide and
			// text and choices fade to alpha 0; from hidden, it turns false and everything returns
			// at alpha 1.
			bool Ftflag =false;//falseで制作
			float alphaValue = 0.0f;
			if( _isTapOff )
			{
				Ftflag = true;
				_isTapOff = false;
			}else{
				_isTapOff = true;
			}
			if( Ftflag ){
				alphaValue =1.0f;
			}

			this._offButton.SetActive(Ftflag);
			this._setting.SetActive(Ftflag);
			
			_sem.getScriptObject("text").setAlpha(alphaValue);
			_sem.getScriptObject("branch").setAlpha(alphaValue);
			// The producer parts follow the same alpha only when the producer flag is on.
			if( StoryRapData._proFlag ){
				_sem.setProAlpha(alphaValue);
			}
		}
			
		/**
		 * Script log.
		 */
		private void enginLog( string messe_ )
		{
		}
	}
}
