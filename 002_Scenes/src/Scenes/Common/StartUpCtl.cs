/*
 * Drives the startup loading screen: setup finds its parts by hierarchy path under Common,
 * attaches a click handler to the retry button and hides the screen. startUpDraw and errorDraw
 * show the same gauge and percent layout, differing only in whether the startup group or the retry
 * group is visible. percentValue writes a number as up to three digit sprites plus a fill bar. The
 * retry button calls whatever action was last assigned to retryAction.
 */
using UnityEngine;
using Scenes.Menu;

namespace Scenes.Common
{
	class StartUpCtl
	{
		//制御ばしょ
		GameObject _startUp;
		GameObject _ctrlStartup;
		GameObject _ctrlRetry;
		GameObject _ctrlRetryBtn;
		GameObject _ctrlBase;
		GameObject _ctrlPercent;
		GameObject _ctrlPercentPercent;
		GameObject _ctrlPercentValue1;
		GameObject _ctrlPercentValue10;
		GameObject _ctrlPercentValue100;
		MenuButtonClickAction _retry;
		UISprite _value1;
		UISprite _value10;
		UISprite _value100;
		UISprite _bar;
		System.Action _retryAction;

		//変化する模様
		string[] _spriteName;

		public StartUpCtl()
		{
			_startUp = null;
			_ctrlStartup = null;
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
			_value1 = null;
			_value10 = null;
			_value100 = null;

			// Indexed by digit value, so _spriteName[d] is the sprite for digit d.
			_spriteName = new string[] { "Loading_ShopNum_0",
										 "Loading_ShopNum_1",
										 "Loading_ShopNum_2",
										 "Loading_ShopNum_3",
										 "Loading_ShopNum_4",
										 "Loading_ShopNum_5",
										 "Loading_ShopNum_6",
										 "Loading_ShopNum_7",
										 "Loading_ShopNum_8",
										 "Loading_ShopNum_9"
			};
		}

		~StartUpCtl()
		{
			_startUp = null;
			_ctrlStartup = null;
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
		/// Must run before any draw call, since every other method uses the objects found here.
		/// </summary>
		public void setup()
		{
			_startUp = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup");
			_ctrlStartup = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Startup");
			_ctrlRetry = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Retry");
			_ctrlRetryBtn = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Retry/Ctrl_Btn");

			_retry = _ctrlRetryBtn.AddComponent<MenuButtonClickAction>();
			// The handler reads _retryAction at click time, so an action assigned later still
			// takes effect; a null action makes the click do nothing.
			_retry.clickAction(()=>
				{
					if(_retryAction != null)
					{
						_retryAction();
					}
				});

			_ctrlBase = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Base");
			_ctrlPercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Percent");
			_ctrlPercentPercent = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Percent/Percent");
			_ctrlPercentValue1 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Percent/Value_1");
			_ctrlPercentValue10 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Percent/Value_10");
			_ctrlPercentValue100 = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Percent/Value_100");
			_value1 = _ctrlPercentValue1.GetComponent<UISprite>();
			_value10 = _ctrlPercentValue10.GetComponent<UISprite>();
			_value100 = _ctrlPercentValue100.GetComponent<UISprite>();
			_bar = GameObject.Find("Common/UI RootSystem/UICamera/AnchorCenter/Loading_Startup/Ctrl_Base/Ctrl_Gage/Bar").GetComponent<UISprite>();
			_bar.fillAmount = 0f;

			_startUp.SetActive(false);
		}

		public void startUpDraw(bool enable_)
		{
			_startUp.SetActive(enable_);
			if (enable_)
			{
				_ctrlStartup.SetActive(true);
				_ctrlBase.SetActive(true);
				_ctrlPercent.SetActive(true);
				_ctrlPercentPercent.SetActive(true);
				// Resets the display to a single digit showing the 0 sprite, with the tens and
				// hundreds digits hidden.
				_value1.spriteName = _spriteName[0];
				_ctrlPercentValue1.SetActive(true);
				_ctrlPercentValue10.SetActive(false);
				_ctrlPercentValue100.SetActive(false);
				_ctrlRetry.SetActive(false);
			}
		}

		public void errorDraw(bool enable_)
		{
			_startUp.SetActive(enable_);
			if (enable_)
			{
				_ctrlStartup.SetActive(false);
				_ctrlBase.SetActive(true);
				_ctrlPercent.SetActive(true);
				_ctrlPercentPercent.SetActive(true);
				_value1.spriteName = _spriteName[0];
				_ctrlPercentValue1.SetActive(true);
				_ctrlPercentValue10.SetActive(false);
				_ctrlPercentValue100.SetActive(false);
				_ctrlRetry.SetActive(true);
			}
		}

		public void percentValue(float par_)
		{
			// Capping at 100 keeps the string to at most three digits, matching the three sprite
			// slots.
			par_ = (par_ > 100f) ? 100f : par_;

			int par_int = (int)par_;
			string par_string = par_int.ToString();
			int spriteIndex = 0;

			_ctrlPercentValue1.SetActive(false);
			_ctrlPercentValue10.SetActive(false);
			_ctrlPercentValue100.SetActive(false);

			int digit = 0;
			// Digits are read from the right, so spriteIndex 0 is the ones place; for 57.9 the int
			// is 57, so Value_1 shows 7, Value_10 shows 5 and Value_100 stays hidden.
			for (int i = par_string.Length; i > 0; ++spriteIndex, --i)
			{
				digit = (int)(par_string[i - 1] - '0');

				switch (spriteIndex)
				{
					case 0:
						_ctrlPercentValue1.SetActive(true);
						_value1.spriteName = this._spriteName[digit];
						break;
					case 1:
						_ctrlPercentValue10.SetActive(true);
						_value10.spriteName = this._spriteName[digit];
						break;
					case 2:
						_ctrlPercentValue100.SetActive(true);
						_value100.spriteName = this._spriteName[digit];
						break;
					default:
						PrideRia.Sys.Assert(false, "index error");
						break;
				}
			}

			//バー
			float percent = (par_ / 100f);
			// The bar uses the unrounded value, so 57.9 fills 0.579 while the digits read 57.
			_bar.fillAmount = percent;
		}

		public System.Action retryAction
		{
			// Write-only; assigning null makes the retry button do nothing.
			set {_retryAction = value;}
		}
	}
}
