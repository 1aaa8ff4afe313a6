/*
 * Runs a timed collaboration quiz event from the tour and home menus. A lazily created singleton
 * checks master date data to decide whether the event is open, spawns its menu button, and hands
 * callers an iterator that drives the quiz. That iterator pumps CollaboWindow.exec each frame. The
 * window is a step machine: it asks CollaboServer for question data or an answer check, opens
 * question, result and all-clear dialogs, and advances when dialog close callbacks run.
 * CollaboServer holds the fetched questions and answer results that the window reads, and
 * CollaboSpriteStudioManager plays the correct or incorrect effect between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Scenes.Common;

using ConstValue = Scenes.Menu.CommonMenu.MenuCmnConst;

namespace Scenes.Collabo
{
#region--- Class ---
/// <summary>
/// Collabo コラボ専用ラッパークラス.
/// [Data/UI/Collabo/002]
/// </summary>
public class Collabo : IDisposable
{
#region--- Define ---
	/// <summary>データパス.</summary>
	public const string kDataPath		= "Data/UI/Collabo/002";
	/// <summary>タイトル名.</summary>
	public const string kTitleName		= "Collabo_TitleName";
	/// <summary>TOPタイトル名.</summary>
	public const string kTitleTopName	= "Collabo_Top";
#endregion


/// シングルトンインスタンス
	private static Collabo	_instance	= null;

	/// <summary>イベントメニューボタン.</summary>
	private Menu.MenuGameObject	_mgoEventBtn	= null;
	/// <summary>クイズウインドウ.</summary>
	private CollaboWindow		_window			= null;
	/// <summary>サーバー.</summary>
	private CollaboServer		_server			= null;
	/// <summary>起動中イベント外のアイテムアイコンを表示するかどうか.</summary>
	private bool				_enabled		= false;


	/// <summary>
	/// 開発中イベントを取得.
	/// </summary>
	/// <returns>コラボイベントインスタンス(シングルトン).</returns>
	static public Collabo GetInstance()
	{
		// Created on first request; Dispose clears _instance, so a later call builds a fresh
		// instance with a new window and server.
		if( _instance == null )
		{
			_instance = new Collabo();
		}
		return _instance;
	}

	/// <summary>
	/// アクセス用プロパティ.
	/// 開発中かどうか.
	/// </summary>
	public bool isActive{ get; private set; }

	/// <summary>
	/// Rator
	/// </summary>
	public System.Collections.Generic.IEnumerator<bool> rator{ get; private set; }

	/// <summary>
	/// ゲームオブジェクトのプロパティ取得.
	/// </summary>
	public Menu.MenuGameObject mgoEventBtn
	{
		get{ return _mgoEventBtn; }
	}


	private Collabo()
	{
		_window = new CollaboWindow();
		_server = new CollaboServer();
		// The window reads question data and answer results only through this shared server
		// object.
		_window.server = _server;
	}

	~Collabo()
	{
		Dispose();
	}

	/// <summary>
	/// Dispose.
	/// </summary>
	public void Dispose()
	{
		Dispose( true );
		GC.SuppressFinalize( this );
	}

	/// <summary>
	/// Dispose.
	/// </summary>
	private void Dispose( bool isDispose_ )
	{
		if( isDispose_ )
		{
			_window = null;
			_server = null;

			_instance = null;
		}
	}

	/// <summary>
	/// 一度きりのロードでボタンのアクティブ状態を設定する.
	/// </summary>
	/// <param name="menu_">コラボイベントウィンドウを持つコモンメニュー.</param>
	/// <param name="forceDeactive_">強制的に非アクティブにする場合はtrue(ただし開催中).</param>
	public void initActive( Menu.CommonMenu.MenuCmn menu_, bool forceDeactive_ = false )
	{
		// Uses TimeManager's virtual time to judge whether the event is open.
		DateTime now = TimeManager.virtualNowDate();

		// The event counts as open when now lies in the inclusive range op_date to ed_date of the
		// master record; with no record it stays closed.
		isActive = false;
		if( DataManager.basicInfoData.master.m_event_collaboquiz_date != null )
		{
			isActive = DataManager.basicInfoData.master.m_event_collaboquiz_date.op_date <= now &&
					   now <= DataManager.basicInfoData.master.m_event_collaboquiz_date.ed_date;
		}

		_enabled = false;
		// forceDeactive_ overrides an open event; _enabled is reset here and only set again by
		// getTourMenuGameObject.
		if( forceDeactive_ )
		{
			isActive = false;
		}

		// These must be set before a quiz runs: kResultClose passes rwindow to the reward list and
		// kAbort calls menuCmn.
		_window.rwindow = menu_.GetComponent<Menu.CommonMenu.EventGetRewardWindow>();
		_window.menuCmn = menu_;
	}

	/// <summary>
	/// ツアーメニューボタンを作成.
	/// </summary>
	public void getTourMenuGameObject( UnityEngine.GameObject anchor_, ref string[] animList_ )
	{
		// Cleared first, so an inactive event or a missing asset leaves mgoEventBtn null.
		_mgoEventBtn = null;
		if( isActive )
		{
			UnityEngine.GameObject rsc = ResourceManager.load2( "Collabo_common" ).LoadAsset( "Collabo_EventBtn", typeof( UnityEngine.GameObject ) ) as UnityEngine.GameObject;
			if( rsc != null )
			{
				_mgoEventBtn = Util.getMenuGameObject( NGUITools.AddChild( anchor_, rsc ), animList_ );
			}
		}
		// True only when the event is open and the button was actually built.
		_enabled = ( isActive && _mgoEventBtn != null );
	}

	/// <summary>
	/// クイズボタンを取得する.
	/// </summary>
	/// <return>クイズボタン.</returns>
	public UnityEngine.GameObject getBtnObject()
	{
		// Expects getTourMenuGameObject to have built the button, since mgoEventBtn is null
		// otherwise.
		return Util.getChild( _mgoEventBtn.gameObj, "Ctrl_BtnQueston" );
	}

	/// <summary>
	/// ツアーメニューのイベント開始.
	/// </summary>
	/// <param name="act_">メニューの制御とツアーの非表示にするアクション.</param>
	public void initTourCollaboQuiz( Action<bool> act_ )
	{
		// Only stores the sequence; the caller pumps rator with MoveNext each frame. touch_ is
		// false, so no NoTouchManager lock is taken.
		rator = openQuizWindow( act_, false );
	}

	/// <summary>
	/// ツアー事大画面用タイトルタブ名を取得.
	/// </summary>
	/// <param name="name_">元々のタブ名.</param>
	/// <return>入れ替えた名前.</returns>
	public string getTourTitle( string name_ )
	{
		if( isActive )
		{
			// While the event is open, the tab name is replaced by kTitleTopName regardless of
			// name_.
			name_ = kTitleTopName;
		}
		return name_;
	}

	/// <summary>
	/// クイズウインドウを開く.(HomeMenu用にOptionSceneにも聞かせる).
	/// </summary>
	/// <param name="act_">クイズオープンしたときの制御用アクション.
	///                    引数は0:のはずだった場合, 1:のはず.</param>
	/// <returns>終了判定.</returns>
	public System.Collections.IEnumerator openQuizWindowHome( Action<bool> act_ )
	{
		// Wraps the bool sequence in a non-generic IEnumerator yielding null per step, so it can
		// run as a Unity coroutine, with the touch lock enabled.
		System.Collections.Generic.IEnumerator<bool> ator = openQuizWindow( act_, true );
		while( ator.MoveNext() )
		{
			yield return null;
		}
	}

	/// <summary>
	/// クイズウインドウのシーケンス.
	/// </summary>
	/// <param name="act_">終了時に呼ぶアクション.</param>
	/// <param name="touch_">タッチ無効を制御する場合はtrue.</param>
	/// <returns>シーケンス.</returns>
	private System.Collections.Generic.IEnumerator<bool> openQuizWindow( Action<bool> act_, bool touch_ )
	{
		// The iterator body starts on the first MoveNext, so the lock is taken then, not when the
		// sequence is created.
		if( touch_ )
		{
			NoTouchManager.noTouchEnable( true );
		}
		// endPhase always reports false to act_ and releases the lock only if this sequence took
		// it.
		Action endPhase = () =>
		{
			act_( false );
			if( touch_ )
			{
				NoTouchManager.noTouchEnable( false );
			}
		};
		// init starts the question-data request; exec returns true only once the window sets its
		// end flag, for example after ActionShut closes a dialog or a request ends with neither
		// success nor abort.
		_window.init();
		while( !_window.exec() )
		{
			yield return false;
		}
		endPhase();
	}

#region--- Local ---
	// <summary>独自定義スプライトスタジオ制御クラス.</summary>
	private class CollaboSpriteStudioManager
	{
		/// <summary>
		/// Effect player for one answer result: init picks the prefab and sound cue, spawns an
		/// inactive copy and prepares rator, which the window pumps until it ends.
		/// </summary>
		private SpriteStduioManager	_ss			= null;
		private UnityEngine.GameObject _ssCorrect	= null;
		private UnityEngine.GameObject _ssIncorrect	= null;
		private UnityEngine.GameObject _ssObject	= null;
		private bool _isAttach		= false;
		private int _cueNo			= 0;

		/// <summary>シーケンス.</summary>
		public System.Collections.Generic.IEnumerator<bool> rator{ get; private set; }

		/// <summary>
		/// Both effect prefabs are loaded once here and reused by every init.
		/// </summary>
		public CollaboSpriteStudioManager()
		{
			_ssCorrect = ResourceManager.load<UnityEngine.GameObject>( "Data/SS/Quiz/Quiz_effect/Ss_QuizEffect/Prefab/Ss_Quiz_Seikai" );
			_ssIncorrect = ResourceManager.load<UnityEngine.GameObject>( "Data/SS/Quiz/Quiz_effect/Ss_QuizEffect/Prefab/Ss_Quiz_Fuseikai" );
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="correct_">記入するエフェクト.</param>
		public void init( bool correct_ )
		{
			UnityEngine.GameObject obj = null;
			_ssObject = null;
			// true selects the correct-answer prefab with cue 20, false the other prefab with cue
			// 21; play() sounds the chosen cue.
			if( correct_ )
			{
				obj = _ssCorrect;
				_cueNo = 20;
			}
			else
			{
				obj = _ssIncorrect;
				_cueNo = 21;
			}
			// Each call adds a new inactive child under the object found at
			// ConstValue.k3DViewPath; play() hands it to SpriteStduioManager.
			_ssObject = NGUITools.AddChild( UnityEngine.GameObject.Find( ConstValue.k3DViewPath ), obj );
			_ssObject.SetActive( false );
			rator = play();
		}

		/// <summary>
		/// エフェクト再生.
		/// </summary>
		private System.Collections.Generic.IEnumerator<bool> play()
		{
			_ss = new SpriteStduioManager( _ssObject );
			_ss.play( false, true );
			ResidentCueManager.commonSePlay( _cueNo );
			// Yields false while the animation runs, then true; the window's kResult step moves on
			// when MoveNext returns false, one call after the true.
			while( !_ss.isPlayEnd ){ yield return false; }
			yield return true;
		}
	}

	// <summary>サーバー.</summary>
	private class CollaboServer : Common.ServerConnectingBase
	{
		/// <summary>内部で使用するサーバーの種類.</summary>
		public enum type
		{
			/// <summary>
			/// Selects which request init arms: question fetch or answer check.
			/// </summary>
			kGetQuizData = 0,
			kGetQuizAnswer
		}


		/// <summary>クイズ数.</summary>
		private const int _kQuestionMax = 5;

		/// <summary>回答 A.</summary>
		public const int kAnswerIndexA = 0;
		/// <summary>回答 B.</summary>
		public const int kAnswerIndexB = 1;
		/// <summary>回答 C.</summary>
		public const int kAnswerIndexC = 2;
		/// <summary>回答 D.</summary>
		public const int kAnswerIndexD = 3;


		/// <summary>正解の回答番号.</summary>
		private int _correctIdx		= 0;

		/// <summary>問題データ配列.</summary>
		private CollaboQuizData[] _qdata	= null;
		/// <summary>現在の問題数.</summary>
		private int _qidx	= 0;
		/// <summary>次に進める問題数.</summary>
		private int _nextIdx	= 0;

		/// <summary>問題データ x サイズ.</summary>
		public CollaboQuizData data
		{
			// Returns null while _qidx is -1, its value before a fetch, or when it lies outside
			// the loaded array.
			get
			{
				CollaboQuizData ret = null;
				if( _qidx > -1 && _qidx < _qdata.Length )
				{
					ret = _qdata[_qidx];
				}
				return ret;
			}
		}

		public int answerIdx
		{
			// Slot index of the tapped answer button; init resets it to -1, so it must be set
			// after init.
			set{ _correctIdx = value; }
		}

		/// <summary>アイテム取得用.</summary>
		public System.Collections.Generic.List<global::Common.Data.Server.Common.ItemList> getItemList { get; set; }

		public bool isCorrect { get; set; }

		/// <summary>今回のクイズの問題数.</summary>
		public string quizeLen { get; private set; }

		public bool isAllClear { get; private set; }


		public CollaboServer()
		{
			// -1 marks no current question, so data returns null until a fetch sets _qidx.
			_qidx = -1;
			getItemList = new System.Collections.Generic.List<global::Common.Data.Server.Common.ItemList>();

			_qdata = null;
		}

		/// <summary>
		/// 指示を出す.
		/// </summary>
		/// <param name="type_">指示内容.</param>
		public void init( type type_ ){
			// Resets base state, then arms _ratorSubmit with the chosen request; answer checks
			// also empty getItemList so only this answer's rewards are listed.
			base.init();
			switch( type_ )
			{
			case type.kGetQuizData:
				_ratorSubmit = RatorGetQuizData();
				break;

			case type.kGetQuizAnswer:
				_ratorSubmit = RatorGetQuizAnswer();
				getItemList.Clear();
				break;
			}
			isCorrect = false;
			answerIdx = -1;
		}

		/// <summary>
		/// 次のクイズのインデックスをセットする.
		/// </summary>
		public void nextIndex()
		{
			// next_question_id is taken one-based here: a value of 3 sets _qidx to 2, so data
			// returns _qdata[2].
			_qidx = _nextIdx - 1;
		}

		/// <summary>
		/// クイズ問題データ取得.
		/// </summary>
		private System.Collections.Generic.IEnumerator<response> RatorGetQuizData()
		{
			if( _qdata != null )
			{
				yield return response.kSuccess;
			}

			quizeLen = string.Empty;
			_qidx = -1;

			// The connecting indicator stays up until the network goes idle below.
			Common.LoadingCtlManager.connectingDraw( true );
			response res = response.kFaild;
			global::Common.Network.Request.eventCollaboSengokuQuestionRequest data = new global::Common.Network.Request.eventCollaboSengokuQuestionRequest();
			NetworkManager.eventCollaboSengokuQestionAccess( data,
				( global::Common.Data.Server.EventCollaboSengokuQestionData success_ ) =>
				{
					// question_no becomes the array index directly, so 2 points data at the third
					// question; 5 or more marks all clear and builds no questions.
					isAllClear = ( success_.question_no >= _kQuestionMax );
					_qidx = success_.question_no;

					//問題データをセット
					_qdata = new CollaboQuizData[_kQuestionMax];
					if( !isAllClear )
					{
						// Questions are sorted by question_id and stored in that order, so _qdata
						// positions follow id order.
						var d = from re in success_.question_list.Values
								orderby re.question_id
								select re;
						int i = 0;
						foreach( var result in d )
						{
							CollaboQuizData cqdata = new CollaboQuizData();
							// Seeds the generator from user and question right before setAnswer,
							// so the shuffle below draws from that seed.
							cqdata.setRandomSeed( result.question_id );
							// Answer string ids are looked up by the padded keys of slot indexes 0
							// to 3.
							cqdata.setAnswer( result.answer_str_id_list[kAnswerIndexA.padInt2Str()], result.answer_str_id_list[kAnswerIndexB.padInt2Str()], result.answer_str_id_list[kAnswerIndexC.padInt2Str()], result.answer_str_id_list[kAnswerIndexD.padInt2Str()] );
							cqdata.body = StringIchuManager.getString( result.question_str_id );

							cqdata.question = result.question_id.padByte2Str();
							cqdata.tex = ResourceManager.load2( "Collabo_common" ).LoadAsset( "Collabo_Question_Img"+result.question_id.padByte2Str( 2 ), typeof( UnityEngine.Texture ) ) as UnityEngine.Texture;

							_qdata[i++] = cqdata;
						}
						quizeLen = _kQuestionMax.padInt2Str();
					}
					// res stays kFaild unless this callback runs; errors go to
					// RequestErrorHandleAction.
					res = response.kSuccess;
				},
				RequestErrorHandleAction
			);

			// Polls until the network manager is idle, yielding kWait each step; the final yield
			// reports the stored result.
			while( NetworkManager.isNetworkActive() )
			{
				yield return response.kWait;
			}

			Common.LoadingCtlManager.connectingDraw( false );
			yield return res;
		}

		/// <summary>
		/// クイズ回答.
		/// </summary>
		private System.Collections.Generic.IEnumerator<response> RatorGetQuizAnswer()
		{
			Common.LoadingCtlManager.connectingDraw( true );
			response res = response.kFaild;

			// Sends the question number parsed as a byte and the string id shown at the tapped
			// slot, read from correctId through answerIdx.
			global::Common.Network.Request.eventCollaboSengokuAnswerRequest data = new global::Common.Network.Request.eventCollaboSengokuAnswerRequest(System.Byte.Parse(this.data.question ), this.data.correctId[_correctIdx]);
			NetworkManager.eventCollaboSengokuAnswerAccess( data,
				( global::Common.Data.Server.EventCollaboSengokuAnswerData success_ ) =>
				{
					// Only a correct answer collects rewards ordered by seq, moves _nextIdx and
					// refreshes saved item data; a wrong answer leaves _nextIdx unchanged. A
					// next_question_id of 0 means every question is cleared.
					isCorrect = ( 1 == success_.correct_flag );

					if( isCorrect )
					{
						var d = from re in success_.item_event_info.get_item_list.Values
								orderby re.seq
								select re;
						foreach( var it in d )
						{
							getItemList.Add( it );
						}
						_nextIdx = success_.next_question_id;
						isAllClear = ( success_.next_question_id == 0 );
						DataManager.dataUpdate( success_.item_save_info );
					}
					res = response.kSuccess;
				},
				RequestErrorHandleAction
			);

			while( NetworkManager.isNetworkActive() )
			{
				yield return response.kWait;
			}

			Common.LoadingCtlManager.connectingDraw( false );
			yield return res;
		}
		

		// <summary>クイズのデータのローカルクラス.</summary>
		public class CollaboQuizData
		{
			/// <summary>最大回答数.</summary>
			private const int _kMaxAnsser = 4;

			/// <summary>本文.</summary>
			public string body { get; set; }
			/// <summary>現在の解答候補数.</summary>
			public string[] answer { get; set; }
			/// <summary>問題画像.</summary>
			public UnityEngine.Texture tex { get; set; }
			/// <summary>問題番号.</summary>
			public string question{ get; set; }
			/// <summary>正しい解答.</summary>
			public uint[] correctId { get; set; }
			


			/// <summary>
			/// answer and correctId are parallel four-slot arrays indexed by display slot 0 to 3.
			/// </summary>
			public CollaboQuizData()
			{
				//0から3まで生成.
				answer = new string[_kMaxAnsser];
				correctId = new uint[answer.Length];
			}
			
			public void setRandomSeed( int idx_ )
			{
				int user_no_low =0;
				// public_id values above int.MaxValue are shifted down by int.MaxValue to fit an
				// int, so int.MaxValue + 5 gives 5; the seed is that value minus the question id.
				if( DataManager.userData.public_id > int.MaxValue )
				{
					user_no_low = (int)( DataManager.userData.public_id-int.MaxValue );  //使用する乱数値は31bitが限界のため
				}
				else
				{
					user_no_low =(int)DataManager.userData.public_id;
				}
				
				Util.setRandomSeed( user_no_low-idx_ );
			}

			/// <summary>
			/// 解答の設置.StringTableにある番号を入れる.
			/// </summary>
			/// <param name="parameter">解答一覧.</param>
			public void setAnswer(  params uint[] stringIdArray_ )
			{
				//ランダムに入れる.
				System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
				// list holds the display slots still free.
				list.Add(kAnswerIndexA);
				list.Add(kAnswerIndexB);
				list.Add(kAnswerIndexC);
				list.Add(kAnswerIndexD);

				int rnd = 0;
				// Each input id i is placed in a slot drawn with Util.getRand from the remaining
				// list, and that slot is removed. correctId keeps the id for each slot so the
				// answer request can send what the player saw.
				for( int i = 0; i < _kMaxAnsser; ++i )
				{
					rnd = list[(int)Scenes.Common.Util.getRand( 0, (uint)list.Count )];
					list.Remove( rnd );

					answer[rnd] = Scenes.Common.StringIchuManager.getString( stringIdArray_[i] );
					correctId[rnd] = stringIdArray_[i];
				}
			}
		}
	}

	// <summary>ウインドウ.</summary>
	private class CollaboWindow
	{
		/// <summary>ステップ.</summary>
		private enum step
		{
			/// <summary>
			/// Steps run in exec; kNone idles until CloseAction copies _next into _step.
			/// </summary>
			kConnecting = 0,//サーバーへのアクセス終了待ち
			kOpen,	// ウインドウ表示
			kResultClose,	// クイズウィンドウ閉じて次の処理
			kResult,// 正解か不正解か調べた後のウィンドウ閉じてボックスOPENへ。

			kCorrectEnd,	// 正解のクリアウインドウ
			kCorrect,	// 次へ
			kIncorrect,	// やりなおす

			kAbort,	// breakAction

			kFinish,// シーケンスを終わらせる
			kNone,
		}

		// <summary>ウインドウキー.</summary>
		private const string _kWindowKey = "collabo_senboku";

		/// <summary>ステップ.</summary>
		private step _step	= step.kNone;
		/// <summary>次のステップ.</summary>
		private step _next	= step.kNone;
		/// <summary>接続後の次のステップ.</summary>
		private step _connectNext	= step.kNone;
		/// <summary>シーケンス終了判定.</summary>
		private bool _seqEnd		= false;
		/// <summary>長押しガード.</summary>
		private bool _isAction		= false;

		// <summary>アイテム絵.</summary>
		private UnityEngine.GameObject _pref			= null;
		// <summary>不正解.</summary>
		private UnityEngine.GameObject _prefIncorrect	= null;
		// <summary>全問正解クリア.</summary>
		private UnityEngine.GameObject _prefAllClear	= null;


		/// <summary>クイズ・ガチャダイアログボタンボタン(1個のparam).</summary>
		private System.Collections.Generic.Dictionary<int, Action> _dicAction		= null;
		/// <summary>リトライ用ボタンヤメル(2つのparam).</summary>
		private System.Collections.Generic.Dictionary<int, Action> _dicActionYN	= null;
		/// <summary>ボタンOk(1個のparam).</summary>
		private System.Collections.Generic.Dictionary<int, Action> _dicActionOk	= null;

		// <summary>独自定義スプライトスタジオ制御クラス.</summary>
		private CollaboSpriteStudioManager _ssManager	= null;
		/// <summary>コラボの作品名.</summary>
		private string _collaboName = null;
		/// <summary>タイトル.</summary>
		private string _collaboTitle	= null;
		/// <summary>正解.</summary>
		private string _collaboRewardTitle	= null;
		/// <summary>質問文.</summary>
		private string _collaboQuestionTitle	= null;
		/// <summary>正解.</summary>
		private string _collaboCorrectTitle	= null;
		/// <summary>不正解.</summary>
		private string _collaboIncorrectTitle	= null;
		/// <summary>全問正解.</summary>
		private string _collaboAllEndTitle	= null;
		/// <summary>不正解文言.</summary>
		private string _collaboIncorrectBody = null;
		/// <summary>正解文言.</summary>
		private string _collaboAllEndBody	= null;

		/// <summary>
		/// Reward text templates; kResultClose fills them with the collabo name and question
		/// number.
		/// </summary>
		private string _stringTemplateCard	= null;
		private string _stringTemplateCoins	= null;
		private string _stringTemplateFriend	= null;
		private string _stringTemplateOther = null;
		//正解文言.
		private string _stringTemplateCorrectBody = null;
		
		/// <summary>Rator.</summary>
		private System.Collections.Generic.IEnumerator<bool> _rator;

		/// <summary>
		/// True from an answer tap until the result step closes the question dialog; kAbort uses it
		/// to close that dialog first.
		/// </summary>
		private bool _isAnswerWindow;

		public Menu.CommonMenu.EventGetRewardWindow rwindow{ private get; set; }

		public Menu.CommonMenu.MenuCmn menuCmn
		{
			get; set;
		}
		/// <summary>外部アクセス用のサーバー情報.</summary>
		public CollaboServer server{ get; set; }

		
		/// <summary>
		/// Loads the three dialog prefabs and prepares all fixed texts once. The dictionaries map
		/// button keys to handlers: key 1 ends the sequence, 8 goes to the next question and 16
		/// ends it.
		/// </summary>
		public CollaboWindow()
		{
			_pref = ResourceManager.load2( "Collabo_common" ).LoadAsset( "Collabo_LinkWinEx_Question", typeof( UnityEngine.GameObject ) ) as UnityEngine.GameObject;
			_prefIncorrect = ResourceManager.load2( "Collabo_common" ).LoadAsset( "Collabo_LinkWinM_Mistake", typeof( UnityEngine.GameObject ) ) as UnityEngine.GameObject;
			_prefAllClear = ResourceManager.load2( "Collabo_common" ).LoadAsset( "Collabo_LinkWinM_AllClear", typeof( UnityEngine.GameObject ) ) as UnityEngine.GameObject;


			_dicAction = new System.Collections.Generic.Dictionary<int, System.Action>();
			_dicAction.Add( 1, ActionShut );

			_dicActionYN = new Dictionary<int,Action>();
			_dicActionYN.Add( 8, ActionYes );
			_dicActionYN.Add( 16,ActionShut );

			_dicActionOk = new Dictionary<int,Action>();
			_dicActionOk.Add( 1, ActionShut );

			_ssManager = new CollaboSpriteStudioManager();
			
			// {0}で遷移するのがタイトルで、ダイアログの種類${1}で管理する画像が異なる。
			_collaboName = StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_02 );
			_collaboTitle = StringIchuManager.getString( LSE.enStr.Event_Event_Collabo_01 );

			_collaboRewardTitle = StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_WindowTitle_05 );
			_collaboQuestionTitle = StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_WindowTitle_01 );
			_collaboCorrectTitle = StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_WindowTitle_02 );
			_collaboIncorrectTitle = StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_WindowTitle_03 );
			_collaboAllEndTitle = StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_WindowTitle_04 );

			// Body texts are filled here with the collabo name and title through replaceMulti.
			_collaboIncorrectBody = Util.replaceMulti( StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_Window_02 ), _collaboTitle );
			_collaboAllEndBody		= Util.replaceMulti( StringIchuManager.getString( LSE.enStr.Event_Event_Collabo_Window_03 ), _collaboName, _collaboTitle );

			_stringTemplateCard = StringIchuManager.getString( LSE.enStr.Event_Event_Collabo_Window_04 );
			_stringTemplateCoins = StringIchuManager.getString( LSE.enStr.Event_Event_Collabo_Window_05 );
			_stringTemplateFriend = StringIchuManager.getString( LSE.enStr.Event_Event_Collabo_Window_07 );
			_stringTemplateOther = StringIchuManager.getString( LSE.enStr.Event_Event_Collabo_Window_06 );

						_stringTemplateCorrectBody = Menu.CommonMenu.EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate( StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_Window_01 ), _collaboName );			
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void init()
		{
			// Clears the end flag and the tap guard, then starts the question fetch that leads to
			// kOpen.
			_seqEnd = false;
			_isAction = false;
			ConnectingSet( CollaboServer.type.kGetQuizData, step.kOpen);
		}

		/// <summary>
		/// 実行.
		/// </summary>
		/// <returns>終了判定.</returns>
		public bool exec()
		{   
			// Called once per frame. kConnecting, kResult and kCorrect return early and stay put.
			// Every other case runs once and falls through to kNone, so the sequence waits for a
			// dialog's CloseAction to choose the next step.
			switch( _step )
			{
			case step.kConnecting:
				// submit advances the armed request. When it completes, success goes to
				// _connectNext, an exhausted retry goes to kAbort, and any other result ends the
				// sequence.
				if( server.submit() )
				{
					if( server.success )
					{
						_step = _connectNext;
					}
					else
					if( server.isAbort )
					{	// リトライ失敗.
						_step = step.kAbort;
					}
					else
					{
						_seqEnd = true;
					}
				}
				return _seqEnd;

			case step.kOpen:// ウインドウ表示
				// If everything is already cleared, the all-clear dialog opens instead of a
				// question.
				if( !server.isAllClear )
				{
					WindowManager.boxOpenId31
					(
						_kWindowKey,
						Util.replaceMulti( _collaboQuestionTitle, _collaboTitle, server.data.question, server.quizeLen ),
						_pref,
						WindowManager.scrollType.kScroll03clippingNone,
						_dicAction,
						CloseAction
					);

					UnityEngine.GameObject body = WindowManager.bodyObject( _kWindowKey );
					CollaboServer.CollaboQuizData cqd = server.data;
					string anvbn = "Ctrl_Answer";
					string lban = "Label_Answer";

					//EventDelegateで関数とってしまってるのでここは回答A,B,C,Dに値を変える.
					EventDelegate.Callback[] callbacks = new EventDelegate.Callback[] { ActionClickAnswerA, ActionClickAnswerB, ActionClickAnswerC, ActionClickAnswerD };
					// Slot i gets its label at Ctrl_Answer plus i+1 formatted by padInt2Str(2),
					// and its button is rebound to the matching slot handler after clearing old
					// handlers.
					for( int i = 0; i < server.data.answer.Length; ++i )
					{
						string idx = (i+1).padInt2Str( 2 );
						Util.setUILabelTextFromString( Util.getChild( body, anvbn + idx + "/" + lban+idx ), cqd.answer[i] );

						Menu.MenuButtonClickEventDelegate mbced = Util.getComponentToObject<Menu.MenuButtonClickEventDelegate>( Util.getChild( body, anvbn + idx ) );
						mbced.onClick.Clear();
						EventDelegate.Add( mbced.onClick, callbacks[i] );
					}
					Util.setUILabelTextFromString( Util.getChild( body, "Ctrl_Question/Label_Question" ), cqd.body );
					Util.getChildComp<UITexture>( body, "Ctrl_QuestionImg/Question_Img" ).mainTexture = cqd.tex;
					
					// The hint button is bound to ActionUrlScheme.
					SetHintUrlScheme( body );
				}
				else
				{
					OpenAllClearWindow();
				}
				
				break;
				
			case step.kResultClose:
				// Closes the question dialog so its CloseAction moves to kResult. The effect, and
				// for a correct answer the reward sequence, are prepared now so kResult and
				// kCorrect can pump them.
				CloseResult( step.kResult );
				_ssManager.init( server.isCorrect );
				if( server.isCorrect )
				{
					/// 報酬一覧表示用文字列.
					Menu.CommonMenu.EventGetRewardWindow.EventGetRewardStringClass param = new Menu.CommonMenu.EventGetRewardWindow.EventGetRewardStringClass();
					// Reward templates take the collabo name and the current question number.
					System.Func<string, string> replaceAction = ( key_ ) => Menu.CommonMenu.EventGetRewardWindow.EventGetRewardStringClass.ReplaceStringTemplate( key_ ,_collaboName, server.data.question);

					param.replaceCard		= replaceAction(_stringTemplateCard);
					param.replaceCoins		= replaceAction(_stringTemplateCoins);
					param.replaceFriend		= replaceAction(_stringTemplateFriend);
					param.replaceOther		= replaceAction(_stringTemplateOther);

					_rator = Util.GetRewardItemList(
						rwindow,
						_collaboRewardTitle,
						param,
						server.getItemList
						);
				}
				break;

			case step.kResult:
				// Waits for the effect sequence to finish before showing rewards or the mistake
				// dialog.
				if( !_ssManager.rator.MoveNext() )
				{
					_step = ( server.isCorrect ) ? step.kCorrect : step.kIncorrect;
				}
				return false;
				
			case step.kCorrect:
				// Pumps the reward list sequence built in kResultClose; when it ends, the correct
				// dialog follows.
				if( !_rator.MoveNext() )
				{
					_step = step.kCorrectEnd;
				}
				return false;

			case step.kIncorrect:
				// The mistake dialog uses _dicAction, so its only button ends the sequence through
				// ActionShut.
				WindowManager.boxOpenId11
				(
					_kWindowKey,
					Util.replaceMulti( _collaboIncorrectTitle, server.data.question ),
					_prefIncorrect,
					WindowManager.scrollType.kScroll01clippingNone,
					_dicAction,
					CloseAction
				);
				UnityEngine.GameObject ibody = WindowManager.bodyObject( _kWindowKey );

				UILabel lab_r = Util.getChildComp<UILabel>( ibody, "Label_Mistake" );
				lab_r.text = Util.replaceMulti( StringIchuManager.getString(LSE.enStr.Event_Event_Collabo_Window_02 ), _collaboTitle );
				SetHintUrlScheme( ibody );
				break;

			case step.kCorrectEnd:
				if( !server.isAllClear )
				{
					// The title shows the current question number and the body the next one, so
					// question "2" gives 3; the buttons lead to ActionYes or ActionShut.
					WindowManager.boxOpenId12
					(
						_kWindowKey,
						Util.replaceMulti( _collaboCorrectTitle, server.data.question ),
						Util.replaceMulti( _stringTemplateCorrectBody,(int.Parse( server.data.question )+1).padInt2Str()),
						WindowManager.scrollType.kScroll01clippingNone,
						_dicActionYN,
						CloseAction
					);
					// Advances data only after the title above has used the current question, so
					// kOpen shows the new one after ActionYes.
					server.nextIndex();
				}
				else
				{
					OpenAllClearWindow();
				}
				break;

			case step.kAbort:
				// An answer request failed while the question dialog was still open, so that
				// dialog closes first. CloseAction then returns to kAbort with _isAnswerWindow
				// false, which leaves for the Title scene.
				if( _isAnswerWindow )
				{
					CloseResult( step.kAbort );
				}
				else
				{
					menuCmn.subSceneEndNextSceneIs( "Title" );
				}
				break;
			}

			_step = step.kNone;
			return _seqEnd;
		}


		/// <summary>
		/// 戻し.
		/// </summary>
		private void ActionShut()
		{	if( _isAction ){ return; }
			// Ignored while an answer request is pending; otherwise marks the sequence to finish
			// once the dialog's CloseAction runs.
			_next = step.kFinish;
			Close();
		}

		/// <summary>
		/// 回答ボタンタッチ イベントA.
		/// </summary>
		private void ActionClickAnswerA()
		{
			ActionClickAnswer( CollaboServer.kAnswerIndexA );
		}

		/// <summary>
		/// 回答ボタンタッチ イベントB.
		/// </summary>
		private void ActionClickAnswerB()
		{
			ActionClickAnswer( CollaboServer.kAnswerIndexB );
		}

		/// <summary>
		/// 回答ボタンタッチ イベントC.
		/// </summary>
		private void ActionClickAnswerC()
		{
			ActionClickAnswer( CollaboServer.kAnswerIndexC );
		}

		/// <summary>
		/// 回答ボタンタッチ イベントD.
		/// </summary>
		private void ActionClickAnswerD()
		{
			ActionClickAnswer( CollaboServer.kAnswerIndexD );
		}
		
		/// <summary>
		/// 回答したとき.
		/// </summary>
		/// <param name="idx_">間違っているものにするparam.</param>
		private void ActionClickAnswer( int idx_ )
		{
			// _isAction blocks repeat taps until CloseAction clears it.
			if( _isAction ){ return; }
			ResidentCueManager.clickPlay();

			// ConnectingSet resets answerIdx inside server.init, so the tapped slot is stored
			// after it; the step becomes kConnecting while the question dialog stays open.
			ConnectingSet( CollaboServer.type.kGetQuizAnswer, step.kResultClose );
			server.answerIdx = idx_;
			_isAnswerWindow = true;
			_isAction = true;
		}

		/// <summary>
		/// 次の問題へ進むボタン.
		/// </summary>
		private void ActionYes()
		{	
			// Closing returns to kOpen, which shows the question that nextIndex selected.
			_next = step.kOpen;
			Close();
		}

		/// <summary>
		/// URLSchemeを使用して外部アプリを開く.
		/// </summary>
		private void ActionUrlScheme()
		{
			// Ignored during a pending answer; otherwise records an Adjust event, then opens the
			// linked app.
			if( _isAction ){ return; }
			com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent( "ADJUST_EVENT_TOKEN" );
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
			UrlScheme.openAppHandlerCollabo();
		}

		/// <summary>
		/// 全問正解ウインドウを開く.
		/// </summary>
		private void OpenAllClearWindow()
		{
			WindowManager.boxOpenId11
			(
				_kWindowKey,
				_collaboAllEndTitle,
				_prefAllClear,
				WindowManager.scrollType.kScroll02clippingNone,
				_dicActionOk,
				CloseAction
			);

			UnityEngine.GameObject body = WindowManager.bodyObject( _kWindowKey );
			Util.getChildComp<UITexture>( body, "Ctrl_Banner/Img_Banner01" ).mainTexture = ResourceManager.load2( "Collabo_common" ).LoadAsset( "Banner01_06_002_01", typeof( UnityEngine.Texture ) ) as UnityEngine.Texture;
			Util.setUILabelTextFromString( Util.getChild( body, "Label_AllClear" ), _collaboAllEndBody );

			// The all-clear dialog's link button is Ctrl_Btn instead of the default Ctrl_Hint.
			SetHintUrlScheme( body, "Ctrl_Btn" );
		}

		/// <summary>
		/// ヒントボタンのUrlSchemeを設定する.
		/// </summary>
		/// <param name="obj_">回答ボタンのオブジェクト.</param>
		private void SetHintUrlScheme( UnityEngine.GameObject obj_, string key_ = "Ctrl_Hint" )
		{
			Menu.MenuButtonClickEventDelegate mbced = Util.getComponentToObject<Menu.MenuButtonClickEventDelegate>( Util.getChild( obj_, key_ ) );
			mbced.onClick.Clear();
			EventDelegate.Add( mbced.onClick, ActionUrlScheme );
		}

		/// <summary>
		/// 回答結果ウィンドウは一旦閉じる.
		/// </summary>
		/// <param name="next_">回答後の処理.</param>
		private void CloseResult( step next_ )
		{
			// Clearing _isAnswerWindow first makes the next kAbort pass go to the Title scene
			// instead of closing again.
			_isAnswerWindow = false;
			_next = next_;
			Close();			
		}

		/// <summary>
		/// 次の接続と、行く先のセットを行う.
		/// </summary>
		private void ConnectingSet( CollaboServer.type type_, step next_ )
		{
			// server.init arms the request and resets its results; exec picks it up on the next
			// frame in kConnecting.
			server.init( type_ );
			_connectNext = next_;
			_step = step.kConnecting;
		}
		/// <summary>
		/// ウインドウクローズ.
		/// </summary>
		private void Close()
		{
			WindowManager.close( _kWindowKey );
		}

		/// <summary>
		/// HookBackDialogcClose時の呼び出し.
		/// </summary>
		private void CloseAction()
		{
			// Runs when a dialog closes: _next decides the step, kFinish ends the sequence, and
			// the tap guard is released.
			if( _next == step.kFinish )
			{
				_seqEnd = true;
			}
			_step = _next;
			_isAction = false;
		}
	}
#endregion
}
#endregion
}
