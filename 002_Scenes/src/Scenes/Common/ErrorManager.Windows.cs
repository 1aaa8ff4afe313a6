/*
 * Shows error dialogs through WindowManager. Each helper turns optional string ids into title and
 * body text with StringIchuManager and maps button ids to handlers. Those handlers record the
 * pressed button in a captured local index and close the window by its key. Each helper then opens
 * a window layout with a trailing delegate. In the ErrorObject helpers, that delegate quits the
 * application when appEnd is set, and otherwise calls the caller's callback that matches index.
 * Most helpers then call animatorUnscaledTimeEnable with the same key.
 */
using UnityEngine;

namespace Scenes.Common
{
	//エラーマネージャー
	public partial class ErrorManager : MonoBehaviour
	{
		#region isUnknown

		//エラーウィンドウ表示処理(アプリケーションエラー)
		static void OpenErrorWindowIsUnknown(System.Action btn00_ = null, System.Action btn01_ = null, string text_ = null)
		{
			// The OK handler closes the window by this same fixed key, so the key passed to the
			// open call and the one in the handler must match.
			string key = "unknownError";
			string title = "アプリケーションエラー";
			// When text_ is null, C# concatenation treats it as empty, so the body ends with the
			// fixed message and its trailing newline.
			string body = "エラーが発生しました。\nアプリを終了します。\n" + text_;
			// The enum is stored as an int and cast back to the enum at the open call.
			int type = (int)WindowManager.scrollType.kScroll01;
			var action = new System.Collections.Generic.Dictionary<int, System.Action>
			{
				{WindowManager.kBtnCenterOk, () =>
					{
						// btn01_ is accepted but never used here; only btn00_ is tied to the OK
						// button.
						if (btn00_ != null)
						{
							btn00_();
						}

						WindowManager.close(key);
					}
				}
			};

			// Passed as the trailing delegate to boxOpenId12. It quits unconditionally, because
			// this helper has no ErrorObject whose appEnd could be checked.
			System.Action btn04 = () =>
			{
				Application.Quit();
			};

			// Unlike the other helpers, this one makes no animatorUnscaledTimeEnable call after
			// opening.
			WindowManager.boxOpenId12(key, title, body, (WindowManager.scrollType)type, action, btn04);
		}

		#endregion isUnknown

		#region SearchSpot

		//エラーウィンドウ表示処理(WEBへ移動)
		static void OpenErrorWindowWebView(ErrorObject e_, string key_, uint? titleStringId_, System.Action callBack_)
		{
			string linkURL = null;

			// If static info has not been loaded yet, the URL falls back to
			// RequestBase.maintenanceURL. Otherwise the url_mainte field of the loaded data is
			// used.
			if (DataManager.staticInfoData == null)
			{
				linkURL = global::Common.Network.Request.RequestBase.maintenanceURL;
			}
			else
			{
				linkURL = DataManager.staticInfoData.url_mainte;
			}

			//ウィンドウ用変数
			string key = key_;
			// Title is null when no string id is given; no body text is passed, and the URL goes
			// as the last argument instead.
			string title = titleStringId_.HasValue ? StringIchuManager.getString(titleStringId_.Value) : null;
			int type = (int)WindowManager.scrollType.kScroll02;
			System.Collections.Generic.Dictionary<int, System.Action> action = new System.Collections.Generic.Dictionary<int, System.Action>
			{
				{WindowManager.kBtnShut, () =>
					{
						// key_ and key hold the same value, so closing by key_ targets the window
						// opened below.
						WindowManager.close(key_);
					}
				},
			};

			//Webウィンドウオープン
			WindowManager.boxOpenId21(key, title, null, (WindowManager.scrollType)type, action, () =>
				{
					// callBack_ is invoked without a null check, so callers must pass a delegate
					// or the invocation throws NullReferenceException.
					callBack_();
				}, linkURL);
			// Called after the open call, with the same key used to open the window.
			WindowManager.animatorUnscaledTimeEnable(key_, true);
		}

		#endregion SearchSpot

		#region NetWork

        /// <summary>
        /// エラーウィンドウ表示処理(ボタン_1個)
        /// </summary>
        static private void OpenErrorWindow1Button(ErrorObject e_, string key_, uint? titleStringId_ = null, uint? bodyStringId_ = null, System.Action btn00_ = null)
		{
			// Captured by both lambdas. It is 0 until a button handler sets it, and the trailing
			// delegate reads it to pick a callback.
			int index = 0;

			//ウィンドウ用変数
			string key = key_;
			string title = titleStringId_.HasValue ? StringIchuManager.getString(titleStringId_.Value) : null;
			string body = bodyStringId_.HasValue ? StringIchuManager.getString(bodyStringId_.Value) : null;
			int imgType = (int)WindowManager.scrollType.kScroll01;
			// Only the OK button is mapped; the window type decides which buttons are drawn, so
			// this layout uses boxOpenId02.
			System.Collections.Generic.Dictionary<int, System.Action> action = new System.Collections.Generic.Dictionary<int, System.Action>
			{
				{WindowManager.kBtnCenterOk, () =>
					{
						// index is set before close so the value is already in place whenever the
						// trailing delegate reads it.
						index = 1;
						WindowManager.close(key_);
					}
				}
			};

			//各ウィンドウオープン
			WindowManager.boxOpenId02(key, title, body, (WindowManager.scrollType)imgType, action, () =>
			{
				// appEnd takes priority. Even after OK was pressed, the application quits and
				// btn00_ is not called.
				if (e_.appEnd)
				{
					Application.Quit();
				}
				else
				{
					// index stays 0 if the window closes without the OK button, and then no
					// callback runs.
					switch (index)
					{
						case 1:
							if (btn00_ != null)
							{
								btn00_();
							}
							break;
					}
				}
			});
			WindowManager.animatorUnscaledTimeEnable(key_, true);
		}

        /// <summary>
        /// エラーウィンドウ表示処理(ボタン_1個)
        /// </summary>
        static private void OpenErrorWindow1Button12(ErrorObject e_, string key_, uint? titleStringId_ = null, uint? bodyStringId_ = null, System.Action btn00_ = null)
        {
            // Same flow as OpenErrorWindow1Button, but the window is opened through boxOpenId12.
            int index = 0;

            //ウィンドウ用変数
            string key = key_;
            string title = titleStringId_.HasValue ? StringIchuManager.getString(titleStringId_.Value) : null;
            string body = bodyStringId_.HasValue ? StringIchuManager.getString(bodyStringId_.Value) : null;
            int imgType = (int)WindowManager.scrollType.kScroll01;
            System.Collections.Generic.Dictionary<int, System.Action> action = new System.Collections.Generic.Dictionary<int, System.Action>
            {
                {WindowManager.kBtnCenterOk, () =>
                    {
                        index = 1;
                        WindowManager.close(key_);
                    }
                }
            };

            //各ウィンドウオープン
            WindowManager.boxOpenId12(key, title, body, (WindowManager.scrollType)imgType, action, () =>
                {
                    if (e_.appEnd)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        switch (index)
                        {
                            case 1:
                                if (btn00_ != null)
                                {
                                    btn00_();
                                }
                                break;
                        }
                    }
                });
            WindowManager.animatorUnscaledTimeEnable(key_, true);
        }

        /// <summary>
        /// エラーウィンドウ表示処理(ボタン_2個)
        /// </summary>
        static void OpenErrorWindow2Button(ErrorObject e_, string key_, uint? titleStringId_ = null, uint? bodyStringId_ = null, System.Action btn00_ = null, System.Action btn01_ = null)
		{
			// Holds 0 for no button or 1 for OK; no other value is ever assigned here.
			int index = 0;

			//ウィンドウ用変数
			string key = key_;
			string title = titleStringId_.HasValue ? StringIchuManager.getString(titleStringId_.Value) : null;
			string body = bodyStringId_.HasValue ? StringIchuManager.getString(bodyStringId_.Value) : null;
			int imgType = (int)WindowManager.scrollType.kScroll01;
			// Only the OK button is mapped, so btn01_ is never called here despite the
			// two-button layout.
			System.Collections.Generic.Dictionary<int, System.Action> action = new System.Collections.Generic.Dictionary<int, System.Action>
			{
				{WindowManager.kBtnCenterOk, () =>
					{
						index = 1;
						WindowManager.close(key_);
					}
				},
			};

			//各ウィンドウオープン
			WindowManager.boxOpenId11(key, title, body, (WindowManager.scrollType)imgType, action, () =>
			{
				// Same branching as the one-button helpers: quit when appEnd is set, else dispatch
				// on index.
				if (e_.appEnd)
				{
					Application.Quit();
				}
				else
				{
					switch (index)
					{
						case 1:
							if (btn00_ != null)
							{
								btn00_();
							}
							break;
					}
				}
			}
			);
			WindowManager.animatorUnscaledTimeEnable(key_, true);
		}

		/// <summary>
		/// 2つボタンがあるエラーウィンドウ
		/// </summary>
		static private void OpenErrorWindow2ButtonBasicInfo(ErrorObject e_, string key_, uint? titleStringId_ = null, uint? bodyStringId_ = null, System.Action btn00_ = null, System.Action btn01_ = null)
		{
			// index maps kBtnOk to 1 (btn00_) and kBtnFAQ to 2 (btn01_); 0 means neither handler
			// ran.
			int index = 0;

			//ウィンドウ用変数
			string key = key_;
			string title = titleStringId_.HasValue ? StringIchuManager.getString(titleStringId_.Value) : null;
			string body = bodyStringId_.HasValue ? StringIchuManager.getString(bodyStringId_.Value) : null;
			int imgType = (int)WindowManager.scrollType.kScroll01;
			System.Collections.Generic.Dictionary<int, System.Action> action = new System.Collections.Generic.Dictionary<int, System.Action>
			{
				{WindowManager.kBtnOk, () =>
					{
						index = 1;
						WindowManager.close(key_);
					}
				},
				{WindowManager.kBtnFAQ, () =>
					{
						// FAQ records 2 and closes, so with appEnd false the trailing delegate
						// calls btn01_.
						index = 2;
						WindowManager.close(key_);
					}
				},	
			};

			//各ウィンドウオープン
			WindowManager.boxOpenId11(key, title, body, (WindowManager.scrollType)imgType, action, () =>
				{
					if (e_.appEnd)
					{
						Application.Quit();
					}
					else
					{
						// For example, pressing OK sets index to 1 and closes the window. With
						// appEnd false, btn00_ runs; with appEnd true, the application quits
						// instead.
						switch (index)
						{
							case 1:
								if (btn00_ != null)
								{
									btn00_();
								}
								break;
							case 2:
								if (btn01_ != null)
								{
									btn01_();
								}
								break;
						}
					}
				});
			WindowManager.animatorUnscaledTimeEnable(key_, true);
		}
		/// <summary>
		/// 2つボタンがあるエラーウィンドウ(ボタン選択(456コードなど))4,5,6
        /// 基本情報取得にて複数呼ばれることがあるため分離
		/// </summary>
        static private void OpenErrorWindow2ButtonBasicInfo456(ErrorObject e_, string key_, uint? titleStringId_ = null, uint? bodyStringId_ = null, System.Action btn00_ = null, System.Action btn01_ = null)
		{
			// Same structure as OpenErrorWindow2ButtonBasicInfo, except that the second button is
			// kBtnInit rather than kBtnFAQ. Per the summary, it is kept separate because
			// basic-info retrieval can call it several times.
			int index = 0;

			//ウィンドウ用変数
			string key = key_;
			string title = titleStringId_.HasValue ? StringIchuManager.getString(titleStringId_.Value) : null;
			string body = bodyStringId_.HasValue ? StringIchuManager.getString(bodyStringId_.Value) : null;
			int imgType = (int)WindowManager.scrollType.kScroll01;
			System.Collections.Generic.Dictionary<int, System.Action> action = new System.Collections.Generic.Dictionary<int, System.Action>
			{
				{WindowManager.kBtnOk, () =>
					{
						index = 1;
						WindowManager.close(key_);
					}
				},
				{WindowManager.kBtnInit, () =>
					{
						// kBtnInit records 2, which routes to btn01_ in the trailing delegate.
						index = 2;
						WindowManager.close(key_);
					}
				},	
			};

			//各ウィンドウオープン
			WindowManager.boxOpenId11(key, title, body, (WindowManager.scrollType)imgType, action, () =>
				{
					if (e_.appEnd)
					{
						Application.Quit();
					}
					else
					{
						// A null callback for the chosen case is skipped, so the window simply
						// closes with no further action.
						switch (index)
						{
							case 1:
								if (btn00_ != null)
								{
									btn00_();
								}
								break;
							case 2:
								if (btn01_ != null)
								{
									btn01_();
								}
								break;
						}
					}
				});
			// Called after opening with key_, matching the key the button handlers close.
			WindowManager.animatorUnscaledTimeEnable(key_, true);
		}

		#endregion NetWork
	}
}
