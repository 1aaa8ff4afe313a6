/*
 * Keeps one AppManager for the process and exposes its flags and start scene name through static
 * properties, so any code can read or set them without a reference. Awake registers the first
 * instance, Start caches the UI camera used by multiTouchEnable, and resuming from pause calls
 * Util.urlSchemeCall. Every static member reads through _instance, so using one before Awake has
 * run throws a NullReferenceException. multiTouchEnable also needs Start to have run.
 */
namespace Scenes.Common {
    using UnityEngine;
    using PrideRia;

    #region Class

    ///////////////////////////////////////////////////////////////////////////////
    // クラス名 : AppManager
    // 概要     : アプリケーションマネージャー
    ///////////////////////////////////////////////////////////////////////////////
    public class AppManager : MonoBehaviour {

		#region Variable

		/// <summary>
		/// 共通シーンとメニューシーンを追加するシーンの名前
		/// </summary>
		public const string kSceneAdd = "SceneAdd";

		/// <summary>
		/// Set by the first Awake only; later instances never replace it.
		/// </summary>
		private static AppManager _instance = null;

		private bool _isDebugStart = false;

		private bool _isDebugCom = false;

		private int _debugComType = 0;

		private bool _isEntryPass = false;

		private bool _is1stSettingEnd = false;

		private bool _isCamera00Keep = false;

		private bool _isGoToEvent = false;

		private string _startSceneName = null;

		private UICamera _firstCamera = null;

		#endregion

		#region Unity

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake() {
			Sys.Log("Awake : AppManager");
			// A second AppManager trips this assert and is then left unregistered, so its own
			// fields are never read through the static properties.
			Sys.Assert(_instance == null, "AppManager.Awake(), _instance != null");
			if(_instance == null) {
				_instance = this;
				_instance._isDebugStart = false;
				_instance._isDebugCom = false;
				_instance._debugComType = 0;
				_instance._isEntryPass = false;
				_instance._is1stSettingEnd = false;
				_instance._isCamera00Keep = false;
				_instance._startSceneName = null;
				_instance._firstCamera = null;
				_instance._isGoToEvent = false;
			}
		}

		/// <summary>
		/// 開始
		/// </summary>
		void Start() {
			// Writes through _instance, so a second instance's Start would replace the first one's
			// camera. GameObject.Find returns null when the path does not exist, and GetComponent
			// on that null then throws.
			_instance._firstCamera = GameObject.Find("Common/UI RootSystem/UICamera").GetComponent<UICamera>();
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update() {
		}

		/// <summary>
		/// アプリケーションのポーズ状態を検出する Unity コールバック
		/// </summary>
		/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
		void OnApplicationPause(bool pauseStatus) {
            // Unity passes false when the application resumes, so Util.urlSchemeCall runs on
            // return to the foreground, not when pausing.
            if (!pauseStatus) {
                Util.urlSchemeCall();
            }
		}

		#endregion

		#region Function

		/// <summary>
		/// マルチタッチ許可セット
		/// </summary>
		public static void multiTouchEnable(bool set_) {
			// _firstCamera is null until Start runs, so calling this earlier throws.
			_instance._firstCamera.allowMultiTouch = set_;
		}

		#endregion

		#region Accessor

		/// <summary>
		/// デバックのプロパティ
		/// </summary>
		public static bool isDebugStart {
			get { return _instance._isDebugStart; }
			set { _instance._isDebugStart = value; }
		}

		/// <summary>
		/// デバックのプロパティ
		/// </summary>
		public static bool isDebugCom {
			get { return _instance._isDebugCom; }
			set { _instance._isDebugCom = value; }
		}

		/// <summary>
		/// デバックのプロパティ
		/// </summary>
		public static int debugComType {
			get { return _instance._debugComType; }
			set { _instance._debugComType = value; }
		}

		/// <summary>
		/// エントリーパス
		/// </summary>
		public static bool isEntryPass {
			get { return _instance._isEntryPass; }
			set { _instance._isEntryPass = value; }
		}

		public static bool isGoToEvent {
			get { return _instance._isGoToEvent; }
			set { _instance._isGoToEvent = value; }
		}

		public static bool is1stSettingEnd {
			get { return _instance._is1stSettingEnd; }
			set { _instance._is1stSettingEnd = value; }
		}

		/// <summary>
		/// カメラ０を無効のままにするか
		/// </summary>
		public static bool isCamera00Keep {
			get { return _instance._isCamera00Keep; }
			set { _instance._isCamera00Keep = value; }
		}

		/// <summary>
		/// スタートのシーン名を渡す
		/// </summary>
		public static string startSceneName {
			get { return _instance._startSceneName; }
			set { _instance._startSceneName = value; }
		}

		#endregion

	}

    #endregion

}
