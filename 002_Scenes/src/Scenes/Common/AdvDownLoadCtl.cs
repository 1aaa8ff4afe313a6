/*
 * Drives the Loading_Adv_Dl panel of the common UI. setup finds its objects by path and hides the
 * panel, and it must run first because every other method uses the fields it fills. dlDraw and
 * errorDraw switch between the progress view and the retry view. percentValue writes a percentage
 * as up to three digit sprites plus a gauge fill.
 */
using Scenes.Menu;
using UnityEngine;

namespace Scenes.Common {
	internal class AdvDownLoadCtl {
		private GameObject _dl = null;
		private GameObject _ctrlDl = null;
		private GameObject _ctrlRetry = null;
		private GameObject _ctrlRetryBtn = null;
		private GameObject _ctrlBase = null;
		private GameObject _ctrlPercent = null;
		private GameObject _ctrlPercentPercent = null;
		private GameObject _ctrlPercentValue1 = null;
		private GameObject _ctrlPercentValue10 = null;
		private GameObject _ctrlPercentValue100 = null;
		private MenuButtonClickAction _retry = null;
		private UISprite _value1 = null;
		private UISprite _value10 = null;
		private UISprite _value100 = null;
		private UISprite _bar = null;

		private System.Action _retryAction = null;

		/// <summary>
		/// Indexed by digit value, so _spriteName[d] is the sprite for digit d from 0 to 9.
		/// </summary>
		private string[] _spriteName = new string[]{
			"Loading_ShopNum_0",
			"Loading_ShopNum_1",
			"Loading_ShopNum_2",
			"Loading_ShopNum_3",
			"Loading_ShopNum_4",
			"Loading_ShopNum_5",
			"Loading_ShopNum_6",
			"Loading_ShopNum_7",
			"Loading_ShopNum_8",
			"Loading_ShopNum_9",
		};

		public AdvDownLoadCtl() {}

		~AdvDownLoadCtl() {
			_dl = null;
			_ctrlDl = null;
			_ctrlRetry = null;
			_ctrlRetryBtn = null;
			_ctrlBase = null;
			_ctrlPercent = null;
			_ctrlPercentPercent = null;
			_ctrlPercentValue1 = null;
			_ctrlPercentValue10 = null;
			_ctrlPercentValue100 = null;
			_retry = null;
			_retryAction = null;
			_spriteName = null;
			_value1 = null;
			_value10 = null;
			_value100 = null;
			_bar = null;
		}

		/// <summary>
		/// GameObject.Find only returns active objects, so every child is found while the panel is
		/// still visible, and the root is hidden only as the last step; hiding it earlier would
		/// leave the later lookups null.
		/// </summary>
		public void setup() {
			_dl = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl");
			_ctrlDl = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Dl");
			_ctrlRetry = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Retry");
			_ctrlRetryBtn = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Retry/Ctrl_Btn");
			_retry = _ctrlRetryBtn.AddComponent<MenuButtonClickAction>();
			// The lambda reads _retryAction at click time, so an action set or replaced after
			// setup is used; with none set, the click does nothing.
			_retry.clickAction(() => {
				if (_retryAction != null) {
					_retryAction();
				}
				return;
			});
			_ctrlBase = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Base");
			_ctrlPercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Percent");
			_ctrlPercentPercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Percent/Percent");
			_ctrlPercentValue1 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Percent/Value_1");
			_ctrlPercentValue10 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Percent/Value_10");
			_ctrlPercentValue100 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Percent/Value_100");
			_value1 = _ctrlPercentValue1.GetComponent<UISprite>();
			_value10 = _ctrlPercentValue10.GetComponent<UISprite>();
			_value100 = _ctrlPercentValue100.GetComponent<UISprite>();
			_bar = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Adv_Dl/Ctrl_Base/Ctrl_Gage/Bar").GetComponent<UISprite>();
			_bar.fillAmount = 0.0f;
			_dl.SetActive(false);
		}

		/// <summary>
		/// Enabling resets the digits to a single 0 and hides the retry panel; disabling only hides
		/// the root. The gauge fill is not reset here and keeps its last value until percentValue
		/// runs.
		/// </summary>
		public void dlDraw(bool enable_) {
			_dl.SetActive(enable_);
			if (enable_) {
				_ctrlDl.SetActive(true);
				_ctrlBase.SetActive(true);
				_ctrlPercent.SetActive(true);
				_ctrlPercentPercent.SetActive(true);
				_value1.spriteName = _spriteName[0];
				_ctrlPercentValue1.SetActive(true);
				_ctrlPercentValue10.SetActive(false);
				_ctrlPercentValue100.SetActive(false);
				_ctrlRetry.SetActive(false);
			}
		}

		/// <summary>
		/// Applies the same reset percentage as dlDraw, but with the retry panel visible so its
		/// button can fire the retry action.
		/// </summary>
		public void errorDraw(bool enable_) {
			_dl.SetActive(enable_);
			if (enable_) {
				_ctrlDl.SetActive(false);
				_ctrlDl.SetActive(true);
				_ctrlPercent.SetActive(true);
				_ctrlPercentPercent.SetActive(true);
				_value1.spriteName = _spriteName[0];
				_ctrlPercentValue1.SetActive(true);
				_ctrlPercentValue10.SetActive(false);
				_ctrlPercentValue100.SetActive(false);
				_ctrlRetry.SetActive(true);
			}
		}

		/// <summary>
		/// Values above 100 are clamped, and the integer part is drawn from right to left. For 57.9
		/// the string is 57, so Value_1 shows 7, Value_10 shows 5, Value_100 stays hidden, and the
		/// gauge fills to 0.579.
		/// </summary>
		public void percentValue(float par_) {
			par_ = (par_ > 100.0f) ? 100.0f : par_;
			int now = (int)par_;
			string work = now.ToString();
			int i = 0;
			int num = 0;
			int digit = 0;
			// All slots are hidden first so that a shorter number, such as 9 after 10, leaves no
			// stale tens digit.
			_ctrlPercentValue1.SetActive(false);
			_ctrlPercentValue10.SetActive(false);
			_ctrlPercentValue100.SetActive(false);
			for (i = work.Length; i > 0; num++, i--) {
				// Subtracting the character 0 turns the digit character into its value; num counts
				// positions from the ones place.
				digit = work[i - 1] - '0';
				switch (num) {
				case 0:
					_ctrlPercentValue1.SetActive(true);
					_value1.spriteName = _spriteName[digit];
					break;
				case 1:
					_ctrlPercentValue10.SetActive(true);
					_value10.spriteName = _spriteName[digit];
					break;
				case 2:
					_ctrlPercentValue100.SetActive(true);
					_value100.spriteName = _spriteName[digit];
					break;
				default:
					PrideRia.Sys.Assert(false, "index error");
					break;
				}
			}
			float total = par_ / 100.0f;
			_bar.fillAmount = total;
		}
		public System.Action retryAction {set {_retryAction = value;}}
	}
}
