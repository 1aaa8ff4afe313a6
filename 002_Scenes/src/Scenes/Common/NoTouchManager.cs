/*
 * Blocks UI touches by switching a BoxCollider found at a fixed scene path, through one static
 * instance. Start must have run before noTouchEnable is called. touchPermit is a separate flag,
 * true by default, that is not tied to the collider.
 */
namespace Scenes.Common
{
	public class NoTouchManager : UnityEngine.MonoBehaviour
	{
		private static NoTouchManager _instance;

		private UnityEngine.BoxCollider	_boxCollider;
		private bool					_touchPermit;

		private void Awake()
		{			
			PrideRia.Sys.Log("Awake:NoTouchManager");

			if (_instance == null) {
				_instance = this;
				_instance._boxCollider = null;
				_instance._touchPermit = true;
			}
		}

		/// <summary>
		/// GameObject.Find needs the full hierarchy path. If the object is absent, GetComponent is
		/// called on null and throws.
		/// </summary>
		private void Start()
		{
			//----------オブジェクトの取得----------
			_instance._boxCollider = UnityEngine.GameObject.Find("Common/UI Root/UICamera/AnchorCenter/Common_DonotTouch").GetComponent<UnityEngine.BoxCollider>();
			//--------------------
		}
		
		private void Update()
		{

		}

		public static void noTouchEnable(bool active_)
		{
			// PaymentManager turns this on when a purchase starts and off in buyEndForAndroid.
			_instance._boxCollider.enabled = active_;
		}

		public static bool touchPermit {
			get { return _instance._touchPermit; }
			set { _instance._touchPermit = value; }
		}
	}
}
