/*
 * A scene component that owns the common loading UI. It exposes static calls that show or hide the
 * now-loading marks, the connecting marks, three tips panels, and three sub-panels whose drawing
 * is delegated to StartUpCtl, AdvDownLoadCtl and DatAdjustmentCtl. Awake records the first
 * instance in a static field and creates the sub-controllers. Start then finds each UI object
 * while it is still active, hides it, and calls each sub-controller's setup. The static methods
 * all go through _instance, so they can only be used after both steps. While tips are active,
 * Update advances to the next tip on each new touch.
 */
using UnityEngine;

namespace Scenes.Common {
	public class LoadingCtlManager : MonoBehaviour {
		/// <summary>
		/// The name given to the connecting-light copy placed under a caller's object, and used to
		/// find it again.
		/// </summary>
		public static string kConnectingLightName = "Loading_ConnectingLight";
		/// <summary>
		/// Only the first instance to run Awake is stored here. Any later instance leaves it
		/// unchanged, and every static method acts on the stored one.
		/// </summary>
		private static LoadingCtlManager	_instance;
		private	GameObject					_nowLoading;
		private GameObject					_nowLoadingLight = null;
		private GameObject					_connecting = null;
		private GameObject					_connectingLight = null;
		private GameObject					_tips01 = null;
		private GameObject					_tips02 = null;
		private GameObject					_tips03 = null;
		private StartUpCtl					_startUp = null;
		private AdvDownLoadCtl				_advDownLoad = null;
		private DatAdjustmentCtl			_datAdjustment = null;
		/// <summary>
		/// The tip currently shown, from 0 to 2; Update cycles it.
		/// </summary>
		private int							_tipsIndex = 0;
		private bool						_tipsActive = false;
		/// <summary>
		/// Set while a touch is held, so that one continuous touch advances the tips only once.
		/// </summary>
		private bool						_touchLock = false;

		private UILabel						_tips01Title = null;
		private UILabel						_tips01Body01 = null;
		private UILabel						_tips01Body02 = null;
		private UILabel						_tips02Title = null;
		private UILabel						_tips02Body01 = null;
		private UILabel						_tips02Body02 = null;
		private UILabel						_tips03Title = null;
		private UILabel						_tips03Body01 = null;
		private UILabel						_tips03Body02 = null;
		private UILabel						_AdvDlTitle = null;
		private GameObject					_backupId = null;

		private void Awake() {
			PrideRia.Sys.Log("Awake:LoadingCtlManager");
			if (_instance == null){
				_instance = this;
				_instance._nowLoading = null;
				_instance._nowLoadingLight = null;
				_instance._connecting = null;
				_instance._connectingLight = null;
				_instance._tips01 = null;
				_instance._tips02 = null;
				_instance._tips03 = null;
				_instance._tipsIndex = 0;
				_instance._tipsActive = false;
				_instance._touchLock = false;
				_instance._startUp = new StartUpCtl();
				_instance._advDownLoad = new AdvDownLoadCtl();
				_instance._datAdjustment = new DatAdjustmentCtl();
			}
		}

		/// <summary>
		/// Each object is found before it is hidden, because GameObject.Find skips inactive
		/// objects.
		/// </summary>
		private void Start () {
			_instance._nowLoading = GameObject.Find("Common/UI RootSystem/UICamera/AnchorRightBottom/Loading_NowLoading");
			_instance._nowLoading.SetActive(false);
			_instance._nowLoadingLight = GameObject.Find("Common/UI RootSystem/UICamera/AnchorRightTop/Loading_NowLoadingLight");
			_instance._nowLoadingLight.SetActive(false);
			_instance._connecting = GameObject.Find("Common/UI RootSystem/UICamera/AnchorRightTop/Loading_Connecting");
			_instance._connecting.SetActive(false);
			_instance._connectingLight = GameObject.Find("Common/UI RootSystem/UICamera/AnchorRightTop/Loading_ConnectingLight");
			_instance._connectingLight.SetActive(false);

			_instance._tips01 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips01");
			_instance._tips01Title = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips01/Ctrl_Pos/Ctrl_Panel/LabelS_Title").GetComponent<UILabel>();
			_instance._tips01Body01 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips01/Ctrl_Pos/Ctrl_Panel/LabelS_Text01").GetComponent<UILabel>();
			_instance._tips01Body02 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips01/Ctrl_Pos/Ctrl_Panel/LabelS_Text02").GetComponent<UILabel>();
			_instance._tips01.SetActive(false);
			_instance._tips02 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips02");
			_instance._tips02Title = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips02/Ctrl_Pos/Ctrl_Panel/LabelS_Title").GetComponent<UILabel>();
			_instance._tips02Body01 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips02/Ctrl_Pos/Ctrl_Panel/LabelS_Text01").GetComponent<UILabel>();
			_instance._tips02Body02 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips02/Ctrl_Pos/Ctrl_Panel/LabelS_Text02").GetComponent<UILabel>();
			_instance._tips02.SetActive(false);
			_instance._tips03 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips03");
			_instance._tips03Title = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips03/Ctrl_Pos/Ctrl_Panel/LabelS_Title").GetComponent<UILabel>();
			_instance._tips03Body01 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips03/Ctrl_Pos/Ctrl_Panel/LabelS_Text01").GetComponent<UILabel>();
			_instance._tips03Body02 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Tips03/Ctrl_Pos/Ctrl_Panel/LabelS_Text02").GetComponent<UILabel>();
			_instance._tips03.SetActive(false);

			// Read before _advDownLoad.setup hides Loading_Adv_Dl; after that point the lookup
			// would return nothing.
			_instance._AdvDlTitle = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Retry/Ctrl_Title/LabelS_Title").GetComponent<UILabel>();

			// The BackupId object is destroyed here and its field cleared, so from then on
			// backupIdDraw's null check skips it.
			_backupId = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/BackupId");
			Destroy(_backupId);
			_backupId = null;

			// The sub-controllers' setup calls run last, after this component's own lookups.
			_instance._startUp.setup();
			_instance._advDownLoad.setup();
			_instance._datAdjustment.setup();
		}

		/// <summary>
		/// Advances on the first frame of a touch only: the lock is set on that frame and cleared
		/// on a frame with no touches. From tip 2, a touch wraps to tip 0.
		/// </summary>
		private void Update() {
			if(_instance._tipsActive == true){
				if(Input.touchCount > 0){
					if( _instance._touchLock == false ){
						_instance._touchLock = true;
						_instance._tipsIndex++;
						if(_instance._tipsIndex >= 3){
							_instance._tipsIndex = 0;
						}
						TipsDraw(_instance._tipsIndex);
					}
				}else{
					_instance._touchLock = false;
				}
			}
		}

		private void OnDestroy() {
			_instance._nowLoading = null;
		}

		public static void nowLoadingDraw(bool enable_) {
			_instance._nowLoading.SetActive(enable_);
		}

		public static void nowLoadingLightDraw(bool enable_) {
			_instance._nowLoadingLight.SetActive(enable_);
		}

		public static void connectingDraw(bool enable_) {
			_instance._connecting.SetActive(enable_);
		}

		/// <summary>
		/// Copies the connecting-light object under obj_ the first time it is asked for, using
		/// NGUITools.AddChild, and names the copy so later calls find and toggle the same child
		/// instead of adding another.
		/// </summary>
		public static void connectingLightDraw(GameObject obj_, bool enable_) {
			if (Util.getChild(obj_, kConnectingLightName) == null) {
				NGUITools.AddChild(obj_, _instance._connectingLight).name = kConnectingLightName;
			}
			Util.getChild(obj_, kConnectingLightName).SetActive(enable_);
		}

		/// <summary>
		/// Gives all nine tip labels and the retry title label the font from
		/// ResourceManager.iChuFont01. The labels are only found in Start, so this must be called
		/// after Start.
		/// </summary>
		public static void tipsFontSet() {
			_instance._tips01Title.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips01Body01.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips01Body02.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips02Title.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips02Body01.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips02Body02.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips03Title.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips03Body01.bitmapFont = ResourceManager.iChuFont01;
			_instance._tips03Body02.bitmapFont = ResourceManager.iChuFont01;
			_instance._AdvDlTitle.bitmapFont = ResourceManager.iChuFont01;
		}

		/// <summary>
		/// Shows tip index_ and turns on touch cycling. index_ is not stored in _tipsIndex, so the
		/// first touch advances from the stored index rather than from index_.
		/// </summary>
		public static void tipsStart(int index_) {
			TipsDraw(index_);
			_instance._tipsActive = true;
		}

		/// <summary>
		/// Clearing the lock means the next tipsStart responds to the first touch straight away.
		/// </summary>
		public static void tipsEnd() {
			TipsAllHide();
			_instance._touchLock	= false;
			_instance._tipsActive = false;
		}

		/// <summary>
		/// Hides all tips, then shows one. Index 1 shows Loading_Tips02, index 2 shows
		/// Loading_Tips03, and any other value shows Loading_Tips01.
		/// </summary>
		private static void TipsDraw(int index_) {
			TipsAllHide();
			switch (index_) {
			case 1:
				_instance._tips02.SetActive(true);
				break;
			case 2:
				_instance._tips03.SetActive(true);
				break;
			case 0:
			default:
				_instance._tips01.SetActive(true);
				break;
			}
		}

		private static void TipsAllHide() {
			_instance._tips01.SetActive(false);
			_instance._tips02.SetActive(false);
			_instance._tips03.SetActive(false);
		}

		public static void backupIdDraw(bool enable_) {
			if ( _instance._backupId != null) {
				_instance._backupId.SetActive(enable_);
			}
		}

		/// <summary>
		/// These four calls forward to StartUpCtl: showing, error view, retry callback and
		/// percentage.
		/// </summary>
		public static void startUpDraw(bool enable_){
			_instance._startUp.startUpDraw(enable_);
		}

		public static void errorDraw(bool enable_) {
			_instance._startUp.errorDraw(enable_);
		}

		public static void buttonRetryAction(System.Action retry_) {
			_instance._startUp.retryAction = retry_;
		}

		public static void percentValue(float par_) {
			_instance._startUp.percentValue(par_);
		}

		/// <summary>
		/// These four calls forward to AdvDownLoadCtl, and the last three to DatAdjustmentCtl.
		/// </summary>
		public static void advDlDraw(bool enable_) {
			_instance._advDownLoad.dlDraw(enable_);
		}

		public static void advErrorDraw(bool enable_) {
			_instance._advDownLoad.errorDraw(enable_);
		}

		public static void advButtonRetryAction(System.Action retry_) {
			_instance._advDownLoad.retryAction = retry_;
		}

		public static void advPercentValue(float par_) {
			_instance._advDownLoad.percentValue(par_);
		}

		public static void datAdjustmentDraw(bool enable_) {
			_instance._datAdjustment.datAdjustmentDraw(enable_);
		}

		public static void datAdjustmentPercentFileValue(float par_) {
			_instance._datAdjustment.percentFileValue(par_);
		}

		public static void datAdjustmentPercentValue(float par_) {
			_instance._datAdjustment.percentValue(par_);
		}
	}
}
