/*
 * Runs the ranking sub-menu. The host sub-scene looks up its scroll list and right-side menu once,
 * then on each entry creates a fresh RankingTotal controller and calls its update once per frame
 * from the main loop coroutine. The controller asks RankingSubmitServer for one page of twenty
 * entries of the total, music or event ranking chosen by RankingRapData.type. It fills the scroll
 * rows and status labels from the reply and wires the page, own-rank, jump and share buttons; each
 * button resets the step so the next frame sends a new request. Touch stays blocked through
 * ToggleTouch while a request or sub-action runs. Leaving ends with the host's state at kBack,
 * after which its next tick switches to RankingRapData.backScene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Common.Scroll;
using Common.Data.Client;
using Common.Data.Server.Common;

namespace Scenes.Menu.SubMenu.Ranking
{
	/// <summary>
	/// Host sub-scene: owns the UI objects and title children, and hands every main-loop frame to
	/// the IRanking controller created in Init; the nested controller classes reach its private
	/// fields through main.
	/// </summary>
	public sealed class Ranking : SubMenuCommon
	{
		/// <summary>
		/// Which ranking is shown, plus kBack as a request to leave; the values also key the title
		/// children, with kNone taken by any child whose name matches none of the title constants.
		/// </summary>
		public enum eState
		{
			kNone,
			kTotal,
			kMusic,
			kEvent,
			kBack,
		}

		/// <summary>
		/// Scene name passed when an aborted request leaves the ranking.
		/// </summary>
		const string _kTitle = "Title";
		const string _kTitleTotal = "TitleGeneral";
		const string _kTitleMusic = "TitleMusic";
		const string _kTitleEvent = "TitleEvent";
		/// <summary>
		/// Scroll part key of the placeholder row that RankingTotal shows when a page has no
		/// entries.
		/// </summary>
		const int _kObjectLimit = 20;
		MenuGameObject _mgoRanking;
		MenuGameObject _mgoRightMenu1;
		eState _state;
		eState _next;
		bool _backfade;
		/// <summary>
		/// One title object per ranking type; SetState keeps only the current one active.
		/// </summary>
		Dictionary<eState, GameObject> _titleChildList;
		/// <summary>
		/// Current controller; rebuilt on every Init and set to null after termination.
		/// </summary>
		private IRanking _menuObj;
		RankingObjectData _rkListData;
		private ScrollViewCustomOmitVertical _scrollView;
		Scenes.Menu.CommonMenu.MenuCmnCardInfo _mCardInfo;
		/// <summary>
		/// Set by RankingTotal once its entry animations end; until then the back button is
		/// ignored.
		/// </summary>
		bool _initEnd;

		#region Override Method
		/// <summary>
		/// Starts the main loop coroutine, which keeps ticking SubUpdate until status leaves
		/// _kMainLoop.
		/// </summary>
		public override void subSceneStartFunc ()
		{
            PrideRia.Sys.Log("サブシーン[ランキング]スタート");
			StartCoroutine(ProcessMain());
		}
		
		/// <summary>
		/// Looks up the scroll view and right menu and registers the scroll part templates; each
		/// part key maps to one template object, and the key returned for a row decides which
		/// template draws it.
		/// </summary>
		public override void subStart()
		{
			PrideRia.Sys.Log("Ranking:Start");

			{
				string[] kAnimationList = {
					_kAnimationOff,
					_kAnimationOn,
					_kAnimationIn,
					_kAnimationOut,
				};
				string path_ = gameObject.name + "/" + _kAnchorLeftTop;
				string ctrlPath = path_ + "/Ranking_ScrollView";
				_mgoRanking = Util.getMenuGameObject(ctrlPath, kAnimationList);

				_scrollView = Util.getComponentToObject<ScrollViewCustomOmitVertical>(_mgoRanking.gameObj);

				// Template keys: kDefaultPartsKey through 5 for normal rows and 11 through 15 for
				// event rows, matching the keys RankingTotal computes (1 to 3 for top ranks, 4 for
				// the player, 5 otherwise, plus 10 for events), and 20 for the empty-list row.
				Dictionary<byte, GameObject> parts = new Dictionary<byte, GameObject>();
				string instancePath = "Parts";
				GameObject cardInfoObj = GetIconInfo();
				GameObject cardBaseObj = GetIconBase();
				// Each template gets its own card icon info and base children under the link
				// object; the same two source objects are added to every template.
				for(byte i = ScrollViewCustomOmitVertical.kDefaultPartsKey; i <= 5; i++) {
					parts.Add(i, Util.getChild(_mgoRanking.gameObj, instancePath + "/Obj_" + Util.padByte2Str(i, 2)));

					NGUITools.AddChild(Util.getChild(parts[i], _kLinkCardIcon), cardInfoObj).name = _kCardIconInfo;
					NGUITools.AddChild(Util.getChild(parts[i], _kLinkCardIcon), cardBaseObj).name = _kCardIconBase;
				}
				for(byte i = 11; i <= 15; i++) {
					parts.Add(i, Util.getChild(_mgoRanking.gameObj, instancePath + "/Obj_" + Util.padByte2Str(i, 2)));

					NGUITools.AddChild(Util.getChild(parts[i], _kLinkCardIcon), cardInfoObj).name = _kCardIconInfo;
					NGUITools.AddChild(Util.getChild(parts[i], _kLinkCardIcon), cardBaseObj).name = _kCardIconBase;
				}
                // The placeholder template under key 20 gets no card icon, since that row shows no
                // player.
                parts.Add(_kObjectLimit, Util.getChild(_mgoRanking.gameObj, instancePath + "/Obj_20"));
				_scrollView.parts = parts;

                string scrollViewPath = "Ctrl_ScrollView/ScrollView";
				_scrollView.ctrlPath  = Util.getChild(_mgoRanking.gameObj, scrollViewPath + "/Ctrl_Link");
				_scrollView.panelPath = Util.getChild(_mgoRanking.gameObj, scrollViewPath);
			}

			{
				string[] kAnimationList = {
					_kAnimationOff,
					_kAnimationOn,
					_kAnimationIn,
					_kAnimationOut,
				};
				string path_ = gameObject.name + "/" + _kAnchorRightTop;
				string ctrlPath = path_ + "/Ranking_Menu1";
				_mgoRightMenu1 = Util.getMenuGameObject(ctrlPath, kAnimationList);
			}
			string menuCmnPath = "MenuCmn";

			// The title prefab is instantiated under the common menu's title panel; each of its
			// children is one title variant, hidden here and shown later by SetState.
			_goTitle = NGUITools.AddChild(GameObject.Find(menuCmnPath + "/" + Scenes.Menu.CommonMenu.MenuCmnConst.kTitlePanelLinkPath), Resources.Load<GameObject>("Data/UI/Ranking/Ranking_TitleName"));
			_titleChildList = new Dictionary<eState, GameObject>();
			// Children are keyed by name, so only one child may fall under kNone; a second
			// unmatched name would make Add throw on a duplicate key.
			for(int i = 0, max = _goTitle.transform.childCount; i < max; ++i) {
				GameObject obj = _goTitle.transform.GetChild(i).gameObject;
				var kind = eState.kNone;
				switch (obj.name) {
					case _kTitleTotal:
						kind = eState.kTotal;
						break;
					case _kTitleMusic:
						kind = eState.kMusic;
						break;
					case _kTitleEvent:
						kind = eState.kEvent;
						break;
					default:
						break;
				}
				obj.SetActive(false);
				_titleChildList.Add(kind, obj);
			}

			// Card detail panel of the common menu; whether it is active decides what the back
			// button does.
			_mCardInfo = GameObject.Find("MenuCmn/" + Scenes.Menu.CommonMenu.MenuCmnConst.kAnchorCenter + "/MenuCmn_CardInfo").GetComponent<Scenes.Menu.CommonMenu.MenuCmnCardInfo>();
		}
		
		public override void subDestroy()
		{
			PrideRia.Sys.Log("Home:Destroy");
		}

		/// <summary>
		/// Rebuilds the controller each time the sub-scene is entered, before the base init runs.
		/// </summary>
		public override IEnumerator subSceneInit()
		{
			Init();
			return base.subSceneInit();
		}
		
		/// <summary>
		/// Plays the ranking BGM and footer slide, waits for all animations, enables the buttons,
		/// then ticks SubUpdate once per frame while status stays _kMainLoop.
		/// </summary>
		IEnumerator ProcessMain()
		{
			menuCommon.bgm.addBgmCueList("Sound001_02_002_002");
			menuCommon.bgm.play("1");
			
			menuCommon.footerPanelSlideCtrl();
			
			while(!isAllAnmEnd())
			{
				yield return 0;
			}
			
			menuCommon.buttonActive(true);
            
			status = kStatus._kMainLoop;
			
			while(status == kStatus._kMainLoop)
			{	
				SubUpdate();
				yield return 0;
			}
		}
		
		/// <summary>
		/// Terminates the controller first, which starts its out animations and frees its texture
		/// cache. It then closes the card detail if open and plays the remaining out animations.
		/// Only after every animation ends does it destroy the scroll rows and hide all titles.
		/// </summary>
		public override IEnumerator subSceneTerminate()
		{
			_menuObj.terminate();

			if(_mCardInfo.IsActive()) {
				_mCardInfo.InfoOut(_kAnimationOut, null);
			}

			MoveSubSceneOutAnimation();

			PlayAnimation( _mgoRightMenu1, _kAnimationOut,  new string[]{_kAnimationOff});
			PlayAnimation( _mgoRanking, _kAnimationOut,     new string[]{_kAnimationOff});

			while(!isAllAnmEnd())
			{
				yield return 0;
			}
			_scrollView.destruct(true);
			_menuObj = null;
			foreach(GameObject item in _titleChildList.Values) {
				item.SetActive(false);
			}
			_goTitle.SetActive(false);

			yield return 0;
		}

		/// <summary>
		/// Ignored while another click is being handled or before the controller reached k2nd. With
		/// the card detail open, back only closes it and restores the list; otherwise touch is
		/// blocked and kBack makes the next SubUpdate switch scenes.
		/// </summary>
		public override void backButtonAcitonFunc()
		{
			if(menuCommon.isClickAction || !_initEnd) {
				return;
			}
			if(_mCardInfo.IsActive()) {
				_menuObj.backButtonAction();
	        }
			else {
				NoTouchManager.noTouchEnable(true);
				_state = eState.kBack;
			}
			_backfade = true;
			base.backButtonAcitonFunc();
		}

		/// <returns>終了待ちコルーチン.</returns>
		public override IEnumerator sceneTerminate()
		{
			// Creating the enumerator runs none of subSceneTerminate yet, so the Event scene
			// removal request below is issued before any termination step; the loop then drives it
			// to completion one frame at a time.
			var rator = subSceneTerminate();

			SceneTransitionManager sceneManager = SceneTransitionManager.GetInstance();
			sceneManager.SetRequest(SceneTransitionManager.enRequestType.Remove, Scenes.Event.Event.kName, null);

			while(rator.MoveNext()) {
				yield return null;
			}
		}
		#endregion

		#region Private Method
		private void Init() {
			_initEnd = false;
			// Clearing to kNone first makes SetState only show the new title instead of hiding a
			// stale one.
			_state = eState.kNone;

			_menuObj = null;
			_menuObj = new RankingTotal();
			// main must be assigned before init, which reaches the host through it for the
			// announce line and for every later UI update.
			_menuObj.main = this;
			_menuObj.init();

			_goTitle.SetActive(true);
			// RankingRapData.type must have an entry in _titleChildList, or the lookup in SetState
			// throws.
			SetState(global::Common.RapData.RankingRapData.type);
			_backfade = false;
		}

		/// <summary>
		/// サブシーン更新処理.
		/// </summary>

		private void SubUpdate()
		{
			// kBack comes either from the back button or from the controller's kFinish step; every
			// other state forwards the frame to the controller.
			switch(_state) {
				case eState.kBack:
					menuCommon.subSceneChange(global::Common.RapData.RankingRapData.backScene, false, false);
					break;
				default:
					_menuObj.update();
					break;
			}
		}

		/// <summary>
		/// Hides the title of the current state, if any, before showing the new one and recording
		/// it.
		/// </summary>
		private void SetState(eState state_) {
			if(_state != eState.kNone) {
				_titleChildList[_state].SetActive(false);
			}
			_titleChildList[state_].SetActive(true);
			_state = state_;
		}
		#endregion

		#region scrollviewary_v12 func
		/// <summary>
		/// Scroll view hook for a created child: after the base setup it adds the card icon base
		/// from arg_[0] and the info object from arg_[1] under the child's Obj_01 link.
		/// </summary>
		protected override void SetScrollViewChild(GameObject obj_, int i, object[] arg_) {
			base.SetScrollViewChild(obj_, i, arg_);

			GameObject tmp = Util.getChild(obj_, "Obj_01/Link_CardIcon");
			NGUITools.AddChild(tmp, (GameObject)arg_[0]).name = _kCardIconBase;
			NGUITools.AddChild(tmp, (GameObject)arg_[1]).name = _kCardIconInfo;
		}
		#endregion

		/// <summary>
		/// Forwards a clicked action and its arguments to the current controller.
		/// </summary>
		private void ClickButtonAct(object act_, object[] args_) {
			_menuObj.clickAction(act_, args_);
		}

		/// <summary>
		/// Lifecycle the host drives: main is set, then init, then update every frame; terminate or
		/// destruct start the exit steps, and backButtonAction handles back while the card detail
		/// is open.
		/// </summary>
		private interface IRanking {
			#region Properties
			Ranking main { get; set; }
			#endregion

			#region Method
			void init();
			void update();
			void destruct();
			void terminate();
			void clickAction(object act_, object[] args_);
			void backButtonAction();
			#endregion
		}

		/// <summary>
		/// Wraps a list container's scroll view and scroll bar; assigning listData hides both.
		/// </summary>
		private class RankingObjectData {
			public RankingObjectData(GameObject dataObject_) {
				scrollView = Util.getChild(dataObject_, "Ctrl_ScrollView");
				scrollBar  = Util.getChild(dataObject_, "ScrollBar");
			}

			public GameObject scrollView { get; private set; }
			public GameObject scrollBar  { get; private set; }
			private GameObject[] _listData;
			public GameObject[] listData {
				get {
					return _listData;
				}
				set {
					_listData = value;
					scrollView.SetActive(false);
					scrollBar.SetActive(false);
				}
			}
		}

		/// <summary>
		/// ランキング送信サーバ処理.
		/// </summary>
		private class RankingSubmitServer {
			#region Enum
			/// <summary>
			/// Result of one request step: kWait while the network call is active, then kSuccess or
			/// kFaild once it finishes.
			/// </summary>
			private enum response {
				kFaild,
				kSuccess,
				kWait,
			}
			#endregion

			#region Constant
			/// <summary>
			/// Page size: each request asks for this many rows, and page, offset and row numbers
			/// are all derived from it.
			/// </summary>
			public const int kLimitTotalRanking = 20;
			#endregion

			#region Member
			/// <summary>
			/// Becomes true when the request sequence yields a final result, or when the error
			/// handler's default action ends the sequence.
			/// </summary>
			private bool _seqEnd;
			IEnumerator<response> _ratorSubmit;
			uint _rankingType;
			/// <summary>
			/// Song and difficulty are sent only for music rankings and are null otherwise.
			/// </summary>
			ushort? _songId;
			byte? _difficulty;
			#endregion

			#region Properties
			public bool success { get; private set; }
			public List<FriendListInfoData> rankingList { get; private set; }
			/// <summary>
			/// The player's rank and score as display strings, '-' when the server reports none.
			/// </summary>
			public string userRanking { get; private set; }
			public string userScore   { get; private set; }
			public uint page  { get; set; }
			public bool lastPage { get; set; }
			public uint totalCount { get; set; }
			public bool isAbort { get; set; }

			/// <summary>
			/// True only when the player has both a rank and a score; gates the own-page and share
			/// buttons.
			/// </summary>
			public bool isJoin {
				get {
					return userScore != "-" && userRanking != "-";
				}
			}

			/// <summary>
			/// The player's 1-based row on the current page: rank 45 on page 3 gives 45 - 2 * 20 =
			/// 5; 0 when unranked.
			/// </summary>
			public int userRow {
				get {
					int rank = 0;

					if(userRanking != "-") {
						uint ranking = uint.Parse(userRanking);
						rank = (int)ranking - ((int)page - 1) * 20;
					}

					return rank;
				}
			}
			#endregion

			#region Constructor
			/// <summary>
			/// Starts with an empty list and '-' placeholders so the status labels have text before
			/// the first reply.
			/// </summary>
			public RankingSubmitServer() {	
				rankingList = new List<FriendListInfoData>();
				userRanking = "-";
				userScore   = "-";
			}
			#endregion

			#region Method
			/// <summary>
			/// Builds a new request enumerator for RankingRapData.type: total and music both use
			/// SubmitRankingTotal with ranking type 1 or 2, music also sending song and difficulty,
			/// and event uses its own request. page is not reset here, so the request targets
			/// whatever page the caller set.
			/// </summary>
			public void init() {
				_ratorSubmit = null;
				_songId = null;
				_difficulty = null;
				switch(global::Common.RapData.RankingRapData.type) {
				case eState.kTotal:
					_ratorSubmit = SubmitRankingTotal();
					_rankingType = 1;
					break;
				case eState.kMusic:
					_ratorSubmit = SubmitRankingTotal();
					_rankingType = 2;
					_songId = global::Common.RapData.RankingRapData.songId;
					_difficulty = (byte)global::Common.RapData.RankingRapData.difficulty;
					break;
				case eState.kEvent:
					_ratorSubmit = SubmitRankingEvent();
					break;
				}
				_seqEnd = false;
				success = false;
			}

			/// <summary>
			/// Advances the request one step per call and reports whether the sequence has ended:
			/// kWait keeps it false, the final kSuccess or kFaild sets _seqEnd. Once the enumerator
			/// is exhausted, MoveNext is false and the last value stands.
			/// </summary>
			public bool execSubmit() {
				if(_ratorSubmit.MoveNext()) {
					if(_ratorSubmit.Current != response.kWait) {
						_seqEnd = true;
					}
				}
				return _seqEnd;
			}

			/// <summary>
			/// 自身がいるページにセットする.
			/// </summary>
			public void setOwnPage() {
				// Page holding the player's rank: rank 45 gives (44 / 20) + 1 = 3 by integer
				// division; stays 0 when the last reply reported no entries. The own button only
				// calls this when isJoin holds, so userRanking is not '-'.
				uint ownRanking = uint.Parse(userRanking);
				page = 0;
				if(totalCount != 0) {
					page = (ownRanking - 1) / kLimitTotalRanking + 1;
				}
			}

			/// <summary>
			/// ページ指定をランキング検索に合わせる.
			/// </summary>
			/// <param name="ranking_">ページ数算出に使用するランキング値.</param>
			public void setBorderPage(uint ranking_) {
				// Page holding the given rank, using the same formula: rank 1000 gives (999 / 20)
				// + 1 = 50.
				uint ranking = ranking_;
				page = 0;
				if(totalCount != 0) {
					page = (ranking - 1) / kLimitTotalRanking + 1;
				}
			}

			/// <summary>
			/// 指定されたランキング値の行数を取得する.
			/// </summary>
			/// <returns>行数.</returns>
			/// <param name="ranking_">ランキング値.</param>
			public int getSelectRankRow(uint ranking_) {
				// Row of a rank on the current page: rank 1000 on page 50 gives 1000 - 49 * 20 =
				// 20, the last row.
				return (int)ranking_ - ((int)page - 1) * kLimitTotalRanking;
			}
			#endregion

			#region Private
			/// <summary>
			/// 総合ランキング送信.
			/// </summary>
			/// <returns>The ranking total.</returns>
			IEnumerator<response> SubmitRankingTotal() {
				// Shows the connecting indicator and sends the standing ranking request for
				// GetOffset and 20 rows. It yields kWait each step until the network goes idle,
				// while the callbacks fill the result fields. Finally it hides the indicator and
				// yields kSuccess if the success callback ran, kFaild otherwise.
				LoadingCtlManager.connectingDraw(true);
				
				// Captured by the success callback, so it stays kFaild unless that callback runs.
				response res = response.kFaild;

				var data = new global::Common.Network.Request.standingRankingRequest(_rankingType, _songId, _difficulty, GetOffset(), kLimitTotalRanking);
				NetworkManager.standingRankingAccess(data
				                                     ,(success_) => {
					res = response.kSuccess;
					success = true;
					userRanking = success_.ranking == null ? "-" : Util.padUint2Str(success_.ranking.Value, 1);
					// The score shows '-' only when the reply has neither a ranking nor a non-zero
					// score.
					userScore   = success_.ranking != null || success_.score != 0 ? success_.score.ToString() : "-";
					SetRankingList(success_.ranking_list);
					// Page 3 covers rows up to 60, so a total of 55 makes it the last page.
					lastPage = page * kLimitTotalRanking >= success_.total_count;
					totalCount = success_.total_count;
				}, (e_) => {
					RequestErrorHandleAction(e_);
				});
				
				while(NetworkManager.isNetworkActive()) {
					yield return response.kWait;
				}

				LoadingCtlManager.connectingDraw(false);
				yield return res;
			}

			/// <summary>
			/// ランキング送信.
			/// </summary>
			/// <returns>The ranking.</returns>
			IEnumerator<response> SubmitRankingEvent () {
				// Same sequence as SubmitRankingTotal, but sends the event ranking request for the
				// event type and id in RankingRapData.
				LoadingCtlManager.connectingDraw(true);
				
				response res = response.kFaild;

				var data = new global::Common.Network.Request.eventRankingRequest(global::Common.RapData.RankingRapData.eventType, global::Common.RapData.RankingRapData.eventId, GetOffset(), kLimitTotalRanking);
				NetworkManager.eventRankingAccess(data
				     ,(success_) => {
					res = response.kSuccess;
					success = true;
					userRanking = success_.ranking == null ? "-" : Util.padUint2Str(success_.ranking.Value, 1);
					userScore   = success_.ranking != null || success_.score != 0 ? success_.score.ToString() : "-";
					SetRankingList(success_.ranking_list);
					lastPage = page * kLimitTotalRanking >= success_.total_count;
					totalCount = success_.total_count;
				}, (e_) => {
					RequestErrorHandleAction(e_);
				});
				
				while(NetworkManager.isNetworkActive()) {
					yield return response.kWait;
				}

				LoadingCtlManager.connectingDraw(false);
				yield return res;
			}

			/// <summary>
			/// オフセットを取得.
			/// </summary>
			/// <returns>The offset.</returns>
			uint? GetOffset() {
				// 1-based index of the first row on the page: page 1 gives 1, page 3 gives 41.
				return (page - 1) * kLimitTotalRanking + 1;
			}

			/// <summary>
			/// ランキングリストを設定.
			/// </summary>
			/// <param name="rankingList_">Ranking list.</param>
			void SetRankingList(Dictionary<string, FriendListInfoData> rankingList_) {
				// Rebuilds rankingList from the reply. Entries without a ranking are dropped, the
				// rest are sorted by ranking and split into groups of equal ranking. Each tie
				// group is ordered by public_id with the player's own entry moved to its front:
				// rankings 1, 2, 2, 3 with the player among the 2s yield 1, player, other 2, 3.
				this.rankingList.Clear();
				var getRankingList = from re in rankingList_.Values
						                where re.ranking != null
				                       orderby re.ranking ascending
				                       select re;

				List<List<FriendListInfoData>> data = new List<List<FriendListInfoData>>();
				uint befRanking = 0;
				foreach(var re in getRankingList) {
					// A new group starts whenever the ranking differs from the previous entry's.
					if(befRanking != re.ranking) {
						data.Add(new List<FriendListInfoData>());
					}
					data[data.Count - 1].Add(re);
					befRanking = re.ranking == null ? 0 : re.ranking.Value;
				}

				for(int dataBase = 0; dataBase < data.Count; ++dataBase) {
					var row = data[dataBase];

					var rankingList2 = from re in row
									   orderby re.public_id ascending
									   select re;
					List<FriendListInfoData> ranking = new List<FriendListInfoData>();
					int rowStart = -1;
					foreach(var re2 in rankingList2) {
						if(re2.public_id == DataManager.userData.public_id) {
							rowStart = ranking.Count;
						}
						ranking.Add(re2);
					}
					if(rowStart != -1) {
						// Insert shifts the original entry one place on, so it is removed at
						// rowStart + 1.
						ranking.Insert(0, ranking[rowStart]);
						ranking.RemoveAt(rowStart + 1);
					}

					this.rankingList.AddRange(ranking);
				}
			}
			#endregion

			#region Action Method
			/// <summary>
			/// Error type 551 opens an error window whose close ends networking and sets isAbort.
			/// Other errors take their action from ErrorManager.errorAction: 1 aborts the same way,
			/// 2 retries, anything else ends the sequence without aborting. isAbort makes
			/// RankingTotal leave for the title scene, while a plain end keeps the current list.
			/// </summary>
			protected void RequestErrorHandleAction(Scenes.Common.ErrorObject e_) {
				System.Action nextErrAct = null;
				if(e_.errorType == 551) {
					ErrorManager.openErrorWindow(e_, null, null, null, ( ) => {
						isAbort = true;
						NetworkManager.end();
					});
				} else {
					switch(ErrorManager.errorAction(e_)) {
					case 1: //終了
						nextErrAct = ( ) => {
							isAbort = true;
							NetworkManager.end();
						};
						break;
					case 2: //リトライ
						nextErrAct = ( ) => {
							NetworkManager.retryIdentity();
						};
						break;
					default: //合流シーケンス終了
						nextErrAct = ( ) => {
							_seqEnd = true;
							NetworkManager.end();
						};
						break;
					}

					ErrorManager.openErrorWindow(e_, nextErrAct);
				}
			}
			#endregion
		}

		/// <summary>
		/// Controller used for every ranking type: a step machine driven by update, with _act
		/// tracking the card-detail and rank-jump sub-actions during the idle k3rd step.
		/// </summary>
		private class RankingTotal : RankingInheritance ,IRanking {
			#region Enumeration
			private enum eAct {
				kNone,
				kDetail,
				kWindow,
				kCorrespond,
			}
			#endregion

			#region Constant
			/// <summary>
			/// Part key offset for event rankings, selecting templates 11 to 15 instead of 1 to 5.
			/// </summary>
			private const byte kTypePlusEvent = 10;
			#endregion

			#region Field
			private eAct _act;
			private int _rankIndex;
			private FriendListInfoData _flData;
			/// <summary>
			/// Added to every row's part key; a new controller starts at 0, so non-event types keep
			/// 0.
			/// </summary>
			private byte _typePlus;
			private RankingWindow _window;
			#endregion

			#region Method
			/// <summary>
			/// base.init sets step to kInit, which is overridden here to kSubmitInit so the first
			/// update requests page 1. SetAnnounceLine also fills the share template and score
			/// label used after each reply.
			/// </summary>
			public override void init() {
				base.init();
				step = eStep.kSubmitInit;
				_ratorSubmit.page = 1;
				_init = false;
				SetAnnounceLine();
				_flData = null;
				_typePlus = global::Common.RapData.RankingRapData.type == eState.kEvent ? kTypePlusEvent : _typePlus;
				_window = new RankingWindow();
			}
			
			/// <summary>
			/// Steps: kSubmitInit builds a request, kSubmit polls it and rebuilds the page on
			/// success, and kPreInit scrolls to a requested row. kInit through k2nd play and wait
			/// for the entry animations, and k3rd runs sub-actions. kDestruct or kTerminate wait
			/// for the out animations before kFinish hands back to the host.
			/// </summary>
			public void update() {
				switch(step) {
				case eStep.kSubmitInit:
					_ratorSubmit.init();
					step = eStep.kSubmit;
					break;
				case eStep.kSubmit:
					// Blocks touch while the request runs; the repeated calls on later frames
					// change nothing once it is blocked.
					ToggleTouch(true);
					if(_ratorSubmit.execSubmit()) {
						if(_ratorSubmit.success) {
							// Old rows are destroyed before the new page is built, and scrolling
							// is switched back on in case the previous page was empty.
							main._scrollView.destruct(true);
							main._scrollView.enableScroll = true;
							var now = TimeManager.virtualNowDate();
							Util.setUILabelTextFromString(Util.getChild(main._mgoRanking.gameObj, "Ctrl_UpdateTime/Label_Time"), Util.replaceMulti(StringIchuManager.getString(LSE.enStr.Event_Event_RankingUpdateTime), new string[] {
								now.ToString("MM/dd"),
								now.ToString("HH:mm"),
							}));
							bool playerExists = _ratorSubmit.rankingList.Count > 0;
							if(playerExists) {
								main._scrollView.max = _ratorSubmit.rankingList.Count;
								main._scrollView.create((obj_, idx_) => {
									SetRankingList(obj_, _ratorSubmit.rankingList[idx_]);
								}, (idx_) => {
									// Part key per row: ranks 1 to 3 keep their own template,
									// every other rank and a missing ranking use 5, and the
									// player's own row uses 4. Rank 2 in an event ranking gives 2
									// + 10 = 12; the player at rank 2 gives 14.
									uint rank = _ratorSubmit.rankingList[idx_].ranking == null ? 4 : _ratorSubmit.rankingList[idx_].ranking.Value;
									byte ranking = rank < 4 ? (byte)rank : (byte)5;
									if(DataManager.userData.public_id == _ratorSubmit.rankingList[idx_].public_id) {
										ranking = 4;
									}
									return (byte)(ranking + _typePlus);
								});
							}
							else {
								// An empty page shows one placeholder row from part 20, with
								// scrolling off.
								main._scrollView.enableScroll = false;
								main._scrollView.max = 1;
								main._scrollView.create((obj_, idx_) => {
								}, (idx_) => Ranking._kObjectLimit);
							}

							GameObject go = Util.getChild(main._mgoRightMenu1.gameObj, _kNameCtrlStatus);
							Util.setUILabelTextFromString(Util.getChild(go, "Label_ScoreNum"), _ratorSubmit.userScore);
							Util.setUILabelTextFromString(Util.getChild(go, "Label_RankingNum"), _ratorSubmit.userRanking);
							Util.setUILabelTextFromString(Util.getChild(go, "Label_Score"), _statusScoreString);
							// Next is enabled unless the reply was the last page, Prev unless on
							// page 1, Own and Share only when the player is ranked, Champ when the
							// page has rows; disabled buttons get no handler.
							SetBtnAction(Util.getChild(main._mgoRightMenu1.gameObj, _kNameCtrlBtnNext), !_ratorSubmit.lastPage, ( ) => {
								// ToggleTouch(true) returns false if touch is already blocked or
								// another click is in progress, which drops repeated presses;
								// touch stays blocked until the reply is handled.
								if(!ToggleTouch(true)) {
									return;
								}
								ResidentCueManager.clickPlay();
								_ratorSubmit.page += 1;
								step = eStep.kSubmitInit;
							});
							SetBtnAction(Util.getChild(main._mgoRightMenu1.gameObj, _kNameCtrlBtnPrev), _ratorSubmit.page != 1, ( ) => {
								if(!ToggleTouch(true)) {
									return;
								}
								ResidentCueManager.clickPlay();
								_ratorSubmit.page -= 1;
								step = eStep.kSubmitInit;
							});
							SetBtnAction(Util.getChild(main._mgoRightMenu1.gameObj, _kNameCtrlBtnOwn), _ratorSubmit.isJoin, ( ) => {
								if(!ToggleTouch(true)) {
									return;
								}
								ResidentCueManager.clickPlay();
								_ratorSubmit.setOwnPage();
								step = eStep.kSubmitInit;
								// Makes kPreInit scroll to the player's row once the new page is
								// built.
								_rowOwn = true;
							});
							SetBtnAction(Util.getChild(main._mgoRightMenu1.gameObj, _kNameCtrlBtnChamp), playerExists, ( ) => {
								if(!ToggleTouch(true)) {
									return;
								}
								// The window is reset for each opening and given the total so it
								// can disable jump targets beyond it; touch stays blocked until
								// the window finishes.
								_window.init();
								_window.totalRankNum = _ratorSubmit.totalCount;
								_act = eAct.kWindow;
							});
							SetBtnAction(Util.getChild(main._mgoRightMenu1.gameObj, "Ctrl_Status/Ctrl_Share/Btn_Share"), _ratorSubmit.isJoin, ( ) => {
								if(!ToggleTouch(true)) {
									return;
								}

								ResidentCueManager.clickPlay();
								// Fills the share template's placeholders per type: rank and score
								// for total; song, difficulty, rank, score and live type for
								// music; event name, rank and score for events.
								switch(global::Common.RapData.RankingRapData.type) {
								case eState.kTotal:
									_twitterString = Util.replaceMulti(_twitterString, new string[] {
										_ratorSubmit.userRanking,
										_ratorSubmit.userScore,
									});
									break;
								case eState.kMusic:
									_twitterString = Util.replaceMulti(_twitterString, new string[] {
										StringIchuManager.getString(_songData.song_name_id),
										Util.getDiffcultyName(global::Common.RapData.RankingRapData.difficulty),
										_ratorSubmit.userRanking,
										_ratorSubmit.userScore,
										Util.getLiveTypeName(global::Common.RapData.RankingRapData.liveType),
									});
									break;
								case eState.kEvent:
									_twitterString = Util.replaceMulti(_twitterString, new string[] {
										global::Common.RapData.RankingRapData.eventName,
										_ratorSubmit.userRanking,
										_ratorSubmit.userScore,
									});
									break;
								}
								ShareManager.rankingShare(_twitterString, null);
								ToggleTouch(false);
							});

							main._scrollView.init();

							// 一覧の被り表示を防ぐため、1フレーム停止
							step = eStep.kPreInit;
							ToggleTouch(false);
						}
						else {
							// A failed request that was not aborted moves on to kPreInit, keeping
							// the list already shown, so touch is released and input works again.
							if(_ratorSubmit.isAbort) {
								main.menuCommon.subSceneEndNextSceneIs(_kTitle);
								ToggleTouch(false);
							}
							else {
								step = eStep.kPreInit;
							}
						}
					}
					break;
				// Scrolls to the player's row or to the jump target's row when requested, clears
				// both flags, then goes to k2nd if _init is set and otherwise replays the entry
				// animations through kInit.
				case eStep.kPreInit:
					if(_rowOwn || _rowTop) {
						main._scrollView.displayRow(_rowOwn ? _ratorSubmit.userRow : _ratorSubmit.getSelectRankRow(_window.selectRank));
					}
					_rowOwn = false;
					_rowTop = false;
					step = _init ? eStep.k2nd : eStep.kInit;
					break;
				case eStep.kInit:
					SetAnimation();
					main.PlayAnimation(main._mgoRanking, _kAnimationIn, new string[] {_kAnimationOn});
					main.PlayAnimation(main._mgoRightMenu1, _kAnimationIn, new string[] {_kAnimationOn});

					main.PlayAnimation(main.menuCommon.announcePanel, _kAnimationIn, new string[] {_kAnimationOn});
					step = eStep.k1st;
					break;
				case eStep.k1st:
					if(main.isAllAnmEnd()) {
						step = eStep.k2nd;
					}
					break;
				case eStep.k2nd:
					// Once the animations end the menu is usable: buttons on, back button allowed
					// through _initEnd, touch released.
					if(main.isAllAnmEnd()) {
						main.menuCommon.buttonActive(true);
						step = eStep.k3rd;
						main._initEnd = true;
						ToggleTouch(false);
					}
					break;
				case eStep.k3rd:
					innerUpdate();
					break;
				// Destruct and terminate both wait for the out animations started in
				// DestructAndTerminatePrepare before finishing.
				case eStep.kDestruct:
					if(main.isAllAnmEnd()) {
						DestructAndTerminate();
					}
					break;
				case eStep.kTerminate:
					if(main.isAllAnmEnd()) {
						DestructAndTerminate();
					}
					break;
				case eStep.kFinish:
					// kBack makes the host's next SubUpdate change scenes.
					if(main.isAllAnmEnd()) {
						main._state = eState.kBack;
					}
					break;
				}
			}

			/// <summary>
			/// Exit path that also plays the announce panel out and stops the one-line info, which
			/// terminate below does not do.
			/// </summary>
			public void destruct() {
				DestructAndTerminatePrepare();
				main.PlayAnimation(main.menuCommon.announcePanel, _kAnimationOut, new string[] {_kAnimationOff});
				main.menuCommon.oneLineInfoStop(null);
				step = eStep.kDestruct;
			}

			public void terminate() {
				DestructAndTerminatePrepare();
				step = eStep.kTerminate;
			}

			public void clickAction(object act_, object[] args_) {
				eAct act = (eAct)(int)act_;
			}
			#endregion

			#region Destructor
			~RankingTotal() {
			}
			#endregion

			/// <summary>
			/// Closes the card detail and, once its out animation ends, plays the list and right
			/// menu back in, undoing SetAction.
			/// </summary>
			public void backButtonAction()
			{
				main._mCardInfo.InfoOut(_kAnimationOut, () => {
					main.PlayAnimation(main._mgoRanking, _kAnimationIn, new string[] {_kAnimationOn});
					main.PlayAnimation(main._mgoRightMenu1, _kAnimationIn, new string[] {_kAnimationOn});
		        });
			}

			#region Private Method
			/// <summary>
			/// 稼働.
			/// </summary>
			private void innerUpdate() {
				// kDetail waits for the list's out animation before showing the tapped player's
				// card. kWindow polls the jump window each frame: a choice reloads at the page
				// holding the chosen rank with _rowTop set, while a cancel only releases touch.
				switch(_act) {
				//カード詳細
				case eAct.kDetail:
					if(main.isAllAnmEnd()) {
						main._mCardInfo.InfoInFriendListInfoData(9020, _flData, null, null, null, null, null);
						_act = eAct.kNone;
					}
					break;
				case eAct.kWindow:
					if(_window.exec()) {
						_act = eAct.kNone;
						if(_window.enter) {
							_ratorSubmit.setBorderPage(_window.selectRank);
							step = eStep.kSubmitInit;
							_rowTop = true;
						}
						else {
							ToggleTouch(false);
						}
					}
					break;
				}
			}

			/// <summary>
			/// 破棄とターミネートの下準備.
			/// </summary>
			private void DestructAndTerminatePrepare() {
				// Starts the out animations with no follow-up, drops the texture cache
				// (ObjectRelease leaves the field null) and cancels any pending sub-action.
				main.PlayAnimation(main._mgoRanking,      _kAnimationOut, new string[] {});
				main.PlayAnimation(main._mgoRightMenu1,   _kAnimationOut, new string[] {});

				ObjectRelease(ref _flTextureList);

				_act = eAct.kNone;
			}

			/// <summary>
			/// 破棄とターミネート共通処理.
			/// </summary>
			private void DestructAndTerminate() {
				// Only the kTotal title entry is hidden here; the host hides every title during
				// its own termination.
				main._titleChildList[eState.kTotal].SetActive(false);
				step = eStep.kFinish;
			}

			/// <summary>
			/// ボタン押下時のアクションを設定.
			/// </summary>
			/// <param name="btn_">ボタン.</param>
			/// <param name="active_">Active.</param>
			/// <param name="act_">動作.</param>
			private void SetBtnAction(GameObject btn_, bool active_, EventDelegate.Callback act_) {
				// Clears the old click handler on every call so reloaded pages never stack
				// handlers. Active buttons get color index 0 and act_, inactive ones index 1 and
				// no handler; a master color container takes precedence over a standard one.
				var btn = Util.getComponentToObject<MenuButtonClickEventDelegate>(btn_);
				btn.onClick.Clear();
				var colorMaster = btn.GetComponent<WidgetColorContainerMaster>();
				var colorStandard = btn.GetComponent<WidgetColorContainer>();
				if(active_) {
					if(colorMaster != null) {
						colorMaster.ApplyColorIndex = 0;
					}
					else if(colorStandard != null) {
						colorStandard.ApplyColorIndex = 0;
					}
					EventDelegate.Add(btn.onClick, act_);
				}
				else {
					if(colorMaster != null) {
						colorMaster.ApplyColorIndex = 1;
					}
					else if(colorStandard != null) {
						colorStandard.ApplyColorIndex = 1;
					}
				}
			}

			/// <summary>
			/// Long-press handler for a row: stores the player and plays the list out, so
			/// innerUpdate opens the card detail once the animation ends.
			/// </summary>
			protected override void SetAction(FriendListInfoData data_) {
				ResidentCueManager.clickPlay();
				_flData = data_;
				_act = eAct.kDetail;
				main.PlayAnimation(main._mgoRanking, _kAnimationOut, new string[] {});
				main.PlayAnimation(main._mgoRightMenu1, _kAnimationOut, new string[] {});
			}

			/// <summary>
			/// Turning blocking on only takes effect when it is off, so a second request returns
			/// false, while turning it off always applies. A click in progress forces false even
			/// when the state changed; callers use false to drop a press.
			/// </summary>
			private bool ToggleTouch(bool active_) {
				bool toggle = false;
				if(active_ && !_boolActionActive || !active_) {
					_boolActionActive = active_;
					NoTouchManager.noTouchEnable(active_);
					toggle = true;
				}
				if(main.menuCommon.isClickAction) {
					toggle = false;
				}

				return toggle;
			}
			#endregion

			#region IRanking
			/// <summary>
			/// Explicit interface property mapped onto the base class's main.
			/// </summary>
			Ranking IRanking.main {
				get {
					return main;
				}
				set {
					main = value;
				}
			}

			#endregion
		}

		/// <summary>
		/// Base for ranking controllers: holds the shared request object, scroll-position flags,
		/// texture cache and text templates, and fills row objects.
		/// </summary>
		private class RankingInheritance : UnityEngine.MonoBehaviour
		{
			#region enumeration
			public enum eStep {
				kSubmitInit,
				kSubmit,
				kPreInit,
				kInit,
				k1st,
				k2nd,
				k3rd,
				kAct,
				kDestruct,
				kTerminate,
				kFinish
			}
			public enum eCorrespond {
				kNone,
				kWait,
				kSuccess,
				kFailed,
				kFinish,
			}
			#endregion

			#region Constant
			const string _kNameRankingAnnounce = "RankingAnnounce";
			protected const string _kNameRakingIconRank = "Raking_IconRank";
			protected const string _kNameBtnIconSprite = "Friend_IconKuma_";
			protected const string _kNameCtrlBtnOwn = "Ctrl_BtnOwn";
			protected const string _kNameCtrlBtnChamp = "Ctrl_BtnChamp";
			protected const string _kNameCtrlBtnNext = "Ctrl_BtnNext";
			protected const string _kNameCtrlBtnPrev = "Ctrl_BtnPrev";
			protected const string _kNameCtrlStatus = "Ctrl_Status";
			protected const string _kNameLabelScoreNum = "LabelS_ScoreNum";
			protected const string _kNameLabelRankingNum = "LabelS_RankingNum";
			protected const int _kColorIndexNormal = 0;
			protected const int _kColorIndexDisable = 1;
			protected const int _kMinIndex = 1;
			public const byte _kSortNoRank = 8;
			public const byte _kSortNoLastLogin = 9;
			public const byte _kSortNoDuring = 10;
			public const byte _kSortNoUseCount = 11;
			public const byte _kSortNoSupport = 12;
			public const byte _kSortNoReceive = 20;
			
			protected const string _kLblLevel = "Lv.";
			protected const string _kLblHP = "HP ";
			#endregion

			#region Field
			/// <summary>
			/// Request state for the current page; page carries over between requests because only
			/// base init creates a new object.
			/// </summary>
			protected RankingSubmitServer _ratorSubmit;
			protected bool _init;
			/// <summary>
			/// _rowOwn and _rowTop ask kPreInit to scroll to the player's row or to the jump
			/// target's row after the next load.
			/// </summary>
			protected bool _rowOwn;
			protected bool _rowTop;
			protected string _twitterString;
			protected string _statusScoreString;
			protected global::Common.Data.Server.Common.SpecialSongListData _songData;
			private string _rankingString;
			/// <summary>
			/// Card icon textures cached by card id and loaded on first use by SetFriendTexture.
			/// </summary>
			protected Dictionary<uint, Texture> _flTextureList;
			protected List<string> _flExistsList;
			/// <summary>
			/// Tracks whether ToggleTouch currently has touch blocked.
			/// </summary>
			protected bool _boolActionActive;
			#endregion

			#region Property
			public Ranking main { get; set; }
			public eStep step { get; set; }
			#endregion

			#region Virtual
			/// <summary>
			/// Resets the shared state and creates a new request object; derived init methods
			/// override step afterwards.
			/// </summary>
			public virtual void init() {
				step = eStep.kInit;
				_flExistsList = new List<string>();
				_flTextureList = new Dictionary<uint, Texture>();
				_ratorSubmit = new RankingSubmitServer();
				_init = false;
				// Ranking label template whose placeholder receives each row's rank.
				_rankingString = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_RankingNum02);
				_rowOwn = false;
				_rowTop = false;
				_boolActionActive = false;
			}
			#endregion

			#region Common
			/// <summary>
			/// Clears the collection and, through ref, sets the caller's field to null.
			/// </summary>
			protected void ObjectRelease<T, T2>(ref Dictionary<T, T2> dic_) {
				dic_.Clear();
				dic_ = null;
			}

			protected void ObjectRelease<T>(ref List<T> list_) {
				list_.Clear();
				list_ = null;
			}


			/// <summary>
			/// Loads a card's icon texture from its asset bundle only the first time that card id
			/// is seen; later rows reuse the cached texture.
			/// </summary>
			protected void SetFriendTexture(global::Common.Data.Server.Common.FriendLeaderCardInfoData data_) {
				if(!_flTextureList.ContainsKey((uint)data_.card_id)) {
					_flTextureList.Add((uint)data_.card_id, ResourceManager.load2(DataManager.cardIdToIconFileName(data_.card_id)).LoadAsset(DataManager.cardIdToIconFileName(data_.card_id), typeof(Texture)) as Texture);
				}
			}

			protected void EnabledUIButtonScale(GameObject obj_, bool f) {
				obj_.GetComponent<UIButtonScale>().enabled = f;
			}

			protected void SetEnabledButtonUI(GameObject obj, bool active_) {
				EnabledUIButtonScale(obj, active_);
				obj.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = active_ ? _kColorIndexNormal:_kColorIndexDisable;
			}

			/// <summary>
			/// Entry animations for the shared menu parts: title and status panels in, character
			/// out with off and move-out to follow, and the footer slide.
			/// </summary>
			protected void SetAnimation() {
				main.PlayAnimation(main.menuCommon.titlePanel, _kAnimationIn, new string[] {});
				main.PlayAnimation(main.menuCommon.Charactor01, _kAnimationOut, new string[] {_kAnimationOff, _kAnimationMoveOut});
				main.PlayAnimation(main.menuCommon.statusPanel, _kAnimationIn, new string[] {});
				main.menuCommon.footerPanelSlideCtrl();
			}

			/// <summary>
			/// Fills one scroll row from a player entry: card icon and frame, name, rank, score,
			/// the ranking label when the template has one, level label and rarity marks. It then
			/// binds a long press that opens that player's card detail.
			/// </summary>
			protected void SetRankingList(GameObject obj_, FriendListInfoData flData_) {
				FriendCardStatus friendStatus = DataManager.supportStatus(flData_);

				FriendLeaderCardInfoData cardData = flData_.card;
				SetFriendTexture(cardData);
				GameObject linkIcon = Util.getChild(obj_, "Link_CardIcon/CardIcon_Base");
				Util.getChildComp<UITexture>(linkIcon, "Img_Chr").mainTexture = _flTextureList[(uint)cardData.card_id];
				Util.getChildComp<UISprite>(linkIcon, "Frame").spriteName = DataManager.cardIdToIconFrameName(cardData.card_id);

				Util.setUILabelTextFromString(obj_, "Label_Name", flData_.player_name);
				Util.setUILabelTextFromString(obj_, "Label_RankNum", Util.padUShort2Str(flData_.player_rank, 1));
				Util.setUILabelTextFromString(obj_, "Label_ScoreNum", flData_.score.ToString());

				GameObject rankingObj = Util.getChild(obj_, "Label_RankingNum");
	            if (rankingObj != null)
	            {
					// A missing ranking is shown as 0.
					Util.setUILabelTextFromString(rankingObj, Util.replaceMulti(_rankingString, new string[] {Util.padUint2Str(flData_.ranking ?? 0, 1)}));
	            }

				GameObject cardInfoObj = Util.getChild(obj_, "Link_CardIcon/CardIcon_Info");
				// Every info child is hidden first, so only the level label and rarity marks set
				// below show.
				for(int i = 0, max = cardInfoObj.transform.childCount; i < max; ++i) {
					cardInfoObj.transform.GetChild(i).gameObject.SetActive(false);
				}
				GameObject lv1Obj = null;
				{
					string name = "LabelS_Value";
					string text = _kLblLevel + Util.padInt2Str(cardData.card_level, 1);
					int colorInex = 0;
					lv1Obj = Util.getChild(cardInfoObj, "Ctrl_ValueLabel");
					Util.getChildComp<UILabel>(lv1Obj, name).text = text;
					Util.getChildComp<UILabelColorContainer>(lv1Obj, name).ApplyColorIndex = colorInex;
					lv1Obj.SetActive(true);
				}

				GameObject rarityObj = Util.getChild(cardInfoObj, "Ctrl_RarityMark");
				// Marks from LvMark01 up are lit up to the card's rarity, so rarity 3 lights 01 to
				// 03; the UIGrid is re-enabled afterwards to lay them out.
				for (int i = _kMinIndex, max = rarityObj.transform.childCount; i <= max; ++i) {
					Util.getChild(rarityObj, "LvMark" + Util.padInt2Str(i, 2)).SetActive(i <= friendStatus.rarity);
				}
				rarityObj.GetComponent<UIGrid>().enabled = true;
				rarityObj.SetActive(true);

				var btn = Util.getComponentToObject<MenuButtonClickEventDelegate>(Util.getChild(obj_, "Link_CardIcon"));
				btn.onLongPress.Clear();
				// The handler list is cleared first because rows are reused; a press during
				// another click action is ignored.
				EventDelegate.Add(btn.onLongPress, ( ) => {
					if(main.menuCommon.isClickAction) {
						return;
					}
					SetAction(flData_);
				});
			}

			/// <summary>
			/// Picks the announce text, share template and score label for the current type. Music
			/// fills the announce with song name, difficulty and live type. The text is registered
			/// and played on the common menu's one-line info.
			/// </summary>
			protected void SetAnnounceLine() {
				string announce = string.Empty;
				// _songData is set only for music rankings and stays null otherwise.
				_songData = null;
				switch(global::Common.RapData.RankingRapData.type) {
				case eState.kTotal:
					announce = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_Announce_All);
					_twitterString = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Twitter_Ranking_01);
					_statusScoreString = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_Score);
					break;
				case eState.kMusic:
					announce = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_Announce_Music);
					_songData = DataManager.songInfo(global::Common.RapData.RankingRapData.songId);
					announce = Util.replaceMulti(announce, new string[] {
						StringIchuManager.getString(_songData.song_name_id),
						Util.getDiffcultyName(global::Common.RapData.RankingRapData.difficulty),
						Util.getLiveTypeName(global::Common.RapData.RankingRapData.liveType),
					});
					_twitterString = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Twitter_MusicRanking_01);
					_statusScoreString = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_MusicScore);
					break;
				case eState.kEvent:
					announce = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_Announce_Event);
					_twitterString = StringIchuManager.getString(LSE.enStr.MenuCommon_Common_Twitter_EventRanking_01);
					_statusScoreString = StringIchuManager.getString(LSE.enStr.Ranking_Ranking_EventScore);
					break;
				}

				Dictionary<string, string> tmp = new Dictionary<string, string>();

				tmp.Add(_kNameRankingAnnounce, announce);

				main.menuCommon.oneLineInfoEntry(tmp);
				main.menuCommon.oneLineInfoPlay(_kNameRankingAnnounce, null);
			}
			#endregion

			virtual protected void SetAction(FriendListInfoData data_)
			{
	        }
		}

		/// <summary>
		/// Jump dialog with nine buttons, one per preset rank, each enabled only when that rank
		/// exists. exec is polled each frame and returns true once the window has closed; enter and
		/// selectRank then tell whether and where to jump.
		/// </summary>
		private class RankingWindow {
			#region Enum
			private enum step {
				kNone,
				kOpen,
				kWait,
				kFinish,
			}
			#endregion

			#region Constant
			const string _kWindowKey = "Ranking";
			const int _kButtonMax = 9;
			#endregion

			#region Fields
			GameObject _pref;
			/// <summary>
			/// The shut action keyed 1 closes the window as a cancel: kFinish is reached without
			/// enter.
			/// </summary>
			Dictionary<int, System.Action> _shutAction;
			bool _sequeEnd;
			step _step;
			step _next;
			string _windowTitle;
			bool _click;
			#endregion

			#region Members
			private uint[] _listRanking;
			#endregion

			#region Property
			public uint selectRank { get; private set; }
			public uint totalRankNum { private get; set; }
			public bool enter      { get; private set; }
			#endregion

			#region Constructor
			public RankingWindow() {
				_shutAction = new Dictionary<int, System.Action>();
				_shutAction.Add(1, ( ) => {
					Close();
					_next = step.kFinish;
				});
				_pref = ResourceManager.load<GameObject>("Data/UI/Ranking/Ranking_LinkWinX");
				_windowTitle = Scenes.Common.StringIchuManager.getString(LSE.enStr.Ranking_Ranking_RankMove_WindowTitle);
				// Jump targets in button order, Ctrl_Btn01 to Ctrl_Btn09.
				_listRanking = new uint[] {1, 100, 1000, 3000, 5000, 10000, 20000, 30000, 50000};
			}
			#endregion

			#region Public Method
			/// <summary>
			/// Resets the per-opening state; call before each opening.
			/// </summary>
			public void init() {
				enter = false;
				_click = false;
				_step = step.kOpen;
				_sequeEnd = false;
			}
			
			/// <summary>
			/// On kOpen it opens the window once and binds each button; after that step is kWait
			/// and exec only reports _sequeEnd, which CloseAction sets.
			/// </summary>
			public bool exec() {
				switch(_step) {
				case step.kOpen:
					WindowManager.boxOpenId31(_kWindowKey, _windowTitle, _pref, WindowManager.scrollType.kScroll02clippingNone, _shutAction, CloseAction);
					GameObject body = WindowManager.bodyObject(_kWindowKey);
					for(int i = 1; i <= _kButtonMax; ++i) {
						// Declared inside the loop, so each click closure records its own preset.
						uint selectRank = _listRanking[i - 1];
						int colorIndex = 0;
						GameObject button = Util.getChild(body, "Ctrl_BtnSort/Ctrl_Btn" + Util.padInt2Str(i, 2));
						// Targets above the total count are greyed out with no handler: with 2500
						// entries, 1, 100 and 1000 stay enabled.
						if(selectRank <= totalRankNum) {
							var btn = Util.getComponentToObject<MenuButtonClickEventDelegate>(button);
							btn.onClick.Clear();
							EventDelegate.Add(btn.onClick, ( ) => {
								// Stops a second press from overwriting the choice before the
								// window has closed.
								if(_click) {
									return;
								}
								_click = true;
								this.selectRank = selectRank;
								Close();
								enter = true;
								_next = step.kFinish;
							});
						}
						else {
							colorIndex = 1;
						}
						button.GetComponent<WidgetColorContainerMaster>().ApplyColorIndex = colorIndex;
					}
					break;
				}
				_step = step.kWait;
				
				return _sequeEnd;
			}
			#endregion

			#region Private Method
			private void Close() {
				WindowManager.close(_kWindowKey);
			}
			#endregion

			#region Callback Method
			/// <summary>
			/// Window close callback: ends the sequence when a button or the shut action asked for
			/// kFinish, and moves the step on.
			/// </summary>
			private void CloseAction() {
				if(_next == (step.kFinish)) {
					_sequeEnd = true;
				}
				_step = _next;
			}
			#endregion
		}
	}
}
