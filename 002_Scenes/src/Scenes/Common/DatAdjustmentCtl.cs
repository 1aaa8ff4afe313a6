/*
 * Drives the Loading_DatAdjustment_New panel, which carries two progress readouts: an overall
 * percentage with its gauge, and a per-file percentage with a second gauge. setup finds every
 * object by path while the panel is active, fills both gauges with zero, and then hides the panel,
 * so it must run before the other methods. datAdjustmentDraw shows or hides the panel and resets
 * both readouts to 0. percentValue and percentFileValue each update one readout, using the same
 * digit-sprite table and the same right-to-left digit loop.
 */
using Scenes.Menu;
using UnityEngine;

namespace Scenes.Common {
	internal class DatAdjustmentCtl {
		private GameObject _datAdjustment = null;
		private GameObject _ctrlDatAdjustment = null;
		private GameObject _ctrlBase = null;
		private GameObject _ctrlPercent = null;
		private GameObject _ctrlPercentPercent = null;
		private GameObject _ctrlPercentValue1 = null;
		private GameObject _ctrlPercentValue10 = null;
		private GameObject _ctrlPercentValue100 = null;
		private UISprite _value1 = null;
		private UISprite _value10 = null;
		private UISprite _value100 = null;
		private UISprite _bar = null;

		/// <summary>
		/// This second set of fields mirrors the overall readout for the per-file readout; its
		/// gauge bar lives under Ctrl_Base/Ctrl_GageFile.
		/// </summary>
		private GameObject _ctrlPercentFile = null;
		private GameObject _ctrlPercentFilePercent = null;
		private GameObject _ctrlPercentFileValue1 = null;
		private GameObject _ctrlPercentFileValue10 = null;
		private GameObject _ctrlPercentFileValue100 = null;
		private UISprite _fileValue1 = null;
		private UISprite _fileValue10 = null;
		private UISprite _fileValue100 = null;
		private UISprite _fileBar = null;

		private System.Action _retryAction = null;

		/// <summary>
		/// Indexed by digit value; both readouts share this table.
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

		public DatAdjustmentCtl(){}

		~DatAdjustmentCtl() {
			_datAdjustment = null;
			_ctrlDatAdjustment = null;
			_ctrlBase = null;
			_ctrlPercent = null;
			_ctrlPercentPercent = null;
			_ctrlPercentValue1 = null;
			_ctrlPercentValue10 = null;
			_ctrlPercentValue100 = null;
			_retryAction = null;
			_spriteName = null;
			_value1 = null;
			_value10 = null;
			_value100 = null;
			_bar = null;

			_ctrlPercentFile = null;
			_ctrlPercentFilePercent = null;
			_ctrlPercentFileValue1 = null;
			_ctrlPercentFileValue10 = null;
			_ctrlPercentFileValue100 = null;
			_fileValue1 = null;
			_fileValue10 = null;
			_fileValue100 = null;
			_fileBar = null;
		}

		/// <summary>
		/// Every lookup relies on GameObject.Find seeing active objects, so the root is deactivated
		/// last, after both gauges have been found and emptied.
		/// </summary>
		public void setup() {
			_datAdjustment = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New");
			_ctrlDatAdjustment = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_DatAdjustment");
			_ctrlBase = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Base");
			_ctrlPercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Percent");
			_ctrlPercentPercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Percent/Percent");
			_ctrlPercentValue1 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Percent/Value_1");
			_ctrlPercentValue10 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Percent/Value_10");
			_ctrlPercentValue100 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Percent/Value_100");
			_value1 = _ctrlPercentValue1.GetComponent<UISprite>();
			_value10 = _ctrlPercentValue10.GetComponent<UISprite>();
			_value100 = _ctrlPercentValue100.GetComponent<UISprite>();
			_bar = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Base/Ctrl_Gage/Bar").GetComponent<UISprite>();
			_bar.fillAmount = 0.0f;

			_ctrlPercentFile = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_PercentFile");
			_ctrlPercentFilePercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_PercentFile/Percent");
			_ctrlPercentFileValue1 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_PercentFile/Value_1");
			_ctrlPercentFileValue10 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_PercentFile/Value_10");
			_ctrlPercentFileValue100 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_PercentFile/Value_100");
			_fileValue1 = _ctrlPercentFileValue1.GetComponent<UISprite>();
			_fileValue10 = _ctrlPercentFileValue10.GetComponent<UISprite>();
			_fileValue100 = _ctrlPercentFileValue100.GetComponent<UISprite>();
			_fileBar = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_DatAdjustment_New/Ctrl_Base/Ctrl_GageFile/Bar").GetComponent<UISprite>();
			_fileBar.fillAmount = 0.0f;
			_datAdjustment.SetActive(false);
		}

		/// <summary>
		/// Enabling resets both readouts to a lone 0 digit. The gauge fills are left at whatever
		/// the percent methods last set. Disabling hides only the root.
		/// </summary>
		public void datAdjustmentDraw(bool enable_) {
			_datAdjustment.SetActive(enable_);
			if (enable_) {
				_ctrlDatAdjustment.SetActive(true);
				_ctrlBase.SetActive(true);
				_ctrlPercent.SetActive(true);
				_ctrlPercentPercent.SetActive(true);
				_value1.spriteName = _spriteName[0];
				_ctrlPercentValue1.SetActive(true);
				_ctrlPercentValue10.SetActive(false);
				_ctrlPercentValue100.SetActive(false);
				_ctrlPercentFile.SetActive(true);
				_ctrlPercentFilePercent.SetActive(true);
				_fileValue1.spriteName = _spriteName[0];
				_ctrlPercentFileValue1.SetActive(true);
				_ctrlPercentFileValue10.SetActive(false);
				_ctrlPercentFileValue100.SetActive(false);
			}
		}

		/// <summary>
		/// Updates the overall readout. Values above 100 are clamped, and the fraction is dropped
		/// for the digits but kept for the gauge. For 100 the string is 100: the ones and tens
		/// slots show 0, the hundreds slot shows 1, and the bar is full.
		/// </summary>
		public void percentValue(float par_) {
			par_ = (par_ > 100.0f) ? 100.0f : par_;
			int now = (int)par_;
			string work = now.ToString();
			int i = 0;
			int num = 0;
			int digit = 0;
			// Hiding every slot first means a drop from three digits to one shows no leftover
			// digits.
			_ctrlPercentValue1.SetActive(false);
			_ctrlPercentValue10.SetActive(false);
			_ctrlPercentValue100.SetActive(false);
			for (i = work.Length; i > 0; num++, i--) {
				// The string is read from its end, so num 0 is the ones digit; the character minus
				// 0 gives the index into _spriteName.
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
				// After the clamp, non-negative input has at most three digits, one for each
				// sprite slot.
				default:
					PrideRia.Sys.Assert(false, "index error");
					break;
				}
			}
			// The gauge takes a fraction from 0 to 1: 42.5 shows the digits 42 and fills the gauge
			// to 0.425.
			float total = par_ / 100.0f;
			_bar.fillAmount = total;
		}

		/// <summary>
		/// Same algorithm as percentValue, but it writes to the per-file slots and _fileBar. For
		/// 7.5 only Value_1 shows 7, and the file gauge fills to 0.075.
		/// </summary>
		public void percentFileValue(float par_) {
			par_ = (par_ > 100.0f) ? 100.0f : par_;
			int now = (int)par_;
			string work = now.ToString();
			int i = 0;
			int num = 0;
			int digit = 0;
			// These reset only the per-file slots; the overall readout is untouched.
			_ctrlPercentFileValue1.SetActive(false);
			_ctrlPercentFileValue10.SetActive(false);
			_ctrlPercentFileValue100.SetActive(false);
			for (i = work.Length; i > 0; num++, i--) {
				digit = work[i - 1] - '0';
				switch (num) {
				case 0:
					_ctrlPercentFileValue1.SetActive(true);
					_fileValue1.spriteName = _spriteName[digit];
					break;
				case 1:
					_ctrlPercentFileValue10.SetActive(true);
					_fileValue10.spriteName = _spriteName[digit];
					break;
				case 2:
					_ctrlPercentFileValue100.SetActive(true);
					_fileValue100.spriteName = _spriteName[digit];
					break;
				default:
					PrideRia.Sys.Assert(false, "index error");
					break;
				}
			}
			// Only the file gauge moves here; _bar changes only through percentValue.
			float total = par_ / 100.0f;
			_fileBar.fillAmount = total;
		}
		public System.Action retryAction {set {_retryAction = value;}}
	}
}
