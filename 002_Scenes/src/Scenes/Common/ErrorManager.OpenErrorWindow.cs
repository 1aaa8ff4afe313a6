/*
 * Turns one ErrorObject into one error window by switching first on error_.apiType and then on
 * error_.errorType, so each pair of values ends in exactly one call among the ErrorManager helpers
 * OpenErrorWindow1Button, OpenErrorWindow1Button12, OpenErrorWindow2ButtonBasicInfo,
 * OpenErrorWindow2ButtonBasicInfo456, OpenErrorWindowWebView and OpenErrorWindowIsUnknown. Most
 * calls pass a string key, two numbers and the caller's button00_ action. The optional callback
 * reaches only the WebView helper, button01_ reaches only the two-button helpers, and bodyText
 * reaches only the unknown-error helper. The method is static, reads no fields of the
 * MonoBehaviour and keeps no state between calls, so the result depends only on the two fields of
 * error_ and the arguments. Every table ends in a default (or, for apiType 60, an else), so an
 * errorType a table does not list always opens the unknown-error window.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Scenes.Common
{
	public partial class ErrorManager:MonoBehaviour
	{
		// エラー取得時の共通処理（apiTypeのみ指定）
		public static void openErrorWindow(ErrorObject error_, Action button00_ = null, Action button01_ = null, string bodyText=null, Action callback =null)
		{
			
			// The outer switch picks a table by apiType, and each table then switches on
			// errorType. Labels written back to back with nothing between them, such as 5 and 52,
			// 45 and 70, or 75 to 78, share one table; C# allows that stacking but no fall-through
			// out of a section that holds statements, which is why every section ends in break.
			// The default label sits beside 0 and 69 near the end, yet C# takes it only when no
			// other label matches, so an apiType missing from the list, say 82, uses that widest
			// table.
			switch (error_.apiType) 
			{
			//機器登録
			case 1:
				// apiType 1 handles only 400, 403, 500 and 504. Codes that almost every other
				// table maps, such as 451, 452, 456 and even 551, are absent here, so for apiType
				// 1 they fall to default and open the unknown-error window with bodyText rather
				// than the WebView path; callback is therefore never forwarded for this apiType,
				// whatever the caller passes.
				switch (error_.errorType) 
				{
				// Most calls in the file follow one shape: the second argument is "error" followed
				// by the errorType, the third is a number chosen per code, and the fourth repeats
				// the errorType. For 400 that gives ("error400", 600, 400). Calls that break this
				// shape, by reusing another code's key or passing a fourth argument that differs
				// from the errorType, are pointed out where they appear.
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					// 403 has the same third argument as 400; across the file 400, 403, 409 and
					// 504 all pass 600, and each keeps its own key and its own errorType as fourth
					// argument.
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 500:
					// 500 is the shared code whose third argument is 612 instead of 600. Every
					// table that lists 500 passes the same triple ("error500", 612, 500), so a
					// change to the 500 window has to be repeated in each of those tables.
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					// 504 passes ("error504", 600, 504) wherever it is listed; some other codes,
					// such as 469 and 470 in apiType 17 and 466 in apiTypes 30 and 32, borrow the
					// "error504" key, so editing what that key shows also changes those windows.
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				default:
					// Unknown codes keep the caller's button00_ and bodyText but always pass null
					// as the second action, so button01_ is dropped on this path in every table.
					// This default is the only place bodyText is used at all.
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//認証
			case 2:
				// apiType 2 adds 451, 452 and 551 to the four codes of apiType 1 but has no 456,
				// 409 or 471 entry. A 456 error for this apiType therefore skips the (602, 456)
				// window that later tables use and goes to the unknown-error window with bodyText.
				switch (error_.errorType) 
				{
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 451:
					// 451 passes 616 as its third argument here and in every one-button table, and
					// 451 as its fourth. Only apiType 3 sends 451 to a two-button helper instead,
					// with a different fourth argument.
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					// 452 passes ("error452", 601, 452) in every table that lists it; 601 is used
					// by no other code, so it marks this window alone.
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					// 551 is the only code sent to OpenErrorWindowWebView, always with "error551"
					// and 611, and this is the only path that forwards callback. button00_ is not
					// handed to the WebView helper, so an action the caller passed as button00_ is
					// not given to this window by this call.
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					// For apiType 2 the default catches every code outside 400, 403, 451, 452,
					// 500, 504 and 551; for example errorType 471 ends here as
					// OpenErrorWindowIsUnknown(button00_, null, bodyText).
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//地域制限
			case 3:
				// apiType 3 is the only table that uses two-button helpers and so the only one
				// that forwards button01_. It lists 451, 452, 456, 400, 403, 471, 500, 504 and 551
				// but has no 409, which therefore falls to the unknown-error window for this
				// apiType.
				switch (error_.errorType) 
				{
				case 451:
					// For apiType 3, 451 goes to OpenErrorWindow2ButtonBasicInfo with both
					// actions, and the fourth argument is 560 rather than the 451 used by every
					// one-button call. A caller who passes button01_ with any other code of this
					// table sees it ignored, since only this case and the 456 case below forward
					// it.
					OpenErrorWindow2ButtonBasicInfo(error_,"error451",616,560,button00_,button01_);
					break;
				case 452:
					// 452 stays one-button here even in this two-button table; only 451 and 456
					// receive button01_.
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 456:
					// 456 has its own two-button helper, OpenErrorWindow2ButtonBasicInfo456, with
					// 617 and 561, where the one-button tables use ("error456", 602, 456); 617 and
					// 561 appear nowhere else in the file.
					OpenErrorWindow2ButtonBasicInfo456(error_,"error456",617,561,button00_,button01_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				// 471 has no key of its own: every table that lists it reuses the "error403" key
				// with 602 and 456, the same numbers that 456 passes. So 471 shares a key with 403
				// and numbers with 456, and a change to the 471 window has to be repeated in each
				// of the many tables that list it.
				case 471:
					OpenErrorWindow1Button(error_, "error403",602,456,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					// 551 is routed the same way here as in apiType 2, so the WebView path ignores
					// both button actions even in this two-button table.
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			case 4:
				// apiType 4 lists 453, 454 and 455 beside 451, 452, 456, 400, 403, 471, 500, 504
				// and 551, but not 409. Outside this table only the default table lists 453 and
				// 455, so for any other apiType those two codes end in the unknown-error window.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 453:
					// 453 and 454 both pass 602, the third argument that 456 and 471 also use,
					// while each keeps its own key and its errorType as fourth argument.
					OpenErrorWindow1Button(error_, "error453",602,453,button00_);
					break;
				case 454:
					OpenErrorWindow1Button(error_, "error454",602,454,button00_);
					break;
				case 455:
					// 455 is the only code in the file that passes 603, here and in the default
					// table.
					OpenErrorWindow1Button(error_, "error455",603,455,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 471:
					// Same 471 mapping as in apiType 3; it is the only place 471 appears before
					// any 409 entry is introduced, and apiType 4 still has no 409 case.
					OpenErrorWindow1Button(error_, "error403",602,456,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//更新通知
			case 5:
			case 52:
				// Stacked labels 5 and 52 share this table, so an errorType gives the same window
				// for both apiTypes. To make them differ, 52 would need its own section ending in
				// break. The table has the shared codes 451, 452, 456, 400, 403, 471, 500, 504 and
				// 551 but no 409.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 471:
					// Same reuse of the "error403" key for 471 as elsewhere; for apiType 5,
					// errorType 471 opens ("error403", 602, 456) with button00_.
					OpenErrorWindow1Button(error_, "error403",602,456,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//機器登録解除
			case 6:
				// apiType 6 adds 457 and 409 to 451, 452, 456, 400, 403, 500, 504 and 551 but has
				// no 471 entry, so 471 falls to the unknown-error window here even though most
				// later tables map it to the "error403" key.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 457:
					// 457 passes 604, the same third argument that 458 uses in apiType 13 and the
					// default table; the fourth argument stays 457.
					OpenErrorWindow1Button(error_, "error457",604,457,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 409:
					// 409 passes ("error409", 600, 409) in every table that lists it; this is the
					// first table in the file to list it.
					OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//先行通知
			case 7:
				// apiType 7 maps exactly the same codes to the same calls as apiType 6, but they
				// are separate sections rather than stacked labels, so an edit to one does not
				// reach the other.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 457:
					OpenErrorWindow1Button(error_, "error457",604,457,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 409:
					OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//受付後時点
			case 8:
                // apiType 8 holds 451, 452, 456, 400, 403, 409, 500, 504 and 551, without 457 and
                // without 471. For example errorType 471 reaches the default here and opens
                // OpenErrorWindowIsUnknown(button00_, null, bodyText), while errorType 409 opens
                // ("error409", 600, 409).
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//決済前
			case 9:
                // apiType 9 has the same content as apiType 8, including the absence of 471 and
                // 457, in a separate section.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（GameKey解除）
			case 10:
                // apiType 10 lists 471 first and then 451, 452, 456, 457, 400, 403, 409, 500, 504
                // and 551. Case order inside a C# switch does not affect which branch runs, since
                // each value may appear only once and is matched exactly, so entries can be
                // reordered without changing behaviour.
                switch (error_.errorType)
                {
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 457:
                        OpenErrorWindow1Button(error_, "error457", 604, 457, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（GameKey取得）
			case 11:
                // apiType 11 repeats apiType 10 entry for entry, with 471 again listed first; the
                // two tables are kept in step only by hand.
                switch (error_.errorType)
                {
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 457:
                        OpenErrorWindow1Button(error_, "error457", 604, 457, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（GameKey更新）
			case 12:
                // apiType 12 has 471 but no 409, so a 409 for this apiType opens the unknown-error
                // window, unlike apiTypes 10 and 11, which map 409 to ("error409", 600, 409).
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（機器状態）
			case 13:
				// apiType 13 lists 451, 452, 458, 460, 400, 403, 409, 500, 504 and 551 and has
				// neither 456 nor 471, so those two codes fall to the unknown-error window for
				// this apiType.
				switch (error_.errorType) 
				{
				//全Wrapper
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 458:
					// 458 passes ("error458", 604, 458); only this table and the default table
					// list 458.
					OpenErrorWindow1Button(error_, "error458",604,458,button00_);
					break;
				//機器状態
				case 460:
					// 460 goes to OpenErrorWindow1Button12 rather than OpenErrorWindow1Button,
					// with 606 and 460. The same helper serves 460 in apiTypes 29, 41, 42 and the
					// default table, while apiType 54 sends 460 to the plain
					// OpenErrorWindow1Button with 607.
					OpenErrorWindow1Button12(error_, "error460",606,460,button00_);
					break;
				//共通
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 409:
					OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
	            default:
		            OpenErrorWindowIsUnknown(button00_,null,bodyText);
		            break;
				}
                break;
			//追加（疑問）
			case 14:
                // apiType 14 holds exactly the ten codes that most later tables share: 451, 452,
                // 456, 400, 403, 409, 471, 500, 504 and 551. Below, this list is called the common
                // set, and later tables are described by what they add to it or lack from it.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（保護者フロー）
			case 15:
                // apiType 15 is the common set plus 461 and 464.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    // 461 always uses the "error461" key but has the widest spread of numbers of
                    // any code: here and in the default table it passes (608, 461), while other
                    // tables pass 608 with 563, 607 with 564 or 574, 628 with 576, 629 with 577 or
                    // 578, and 630 with 580. The window for 461 therefore depends on the apiType
                    // as well as the code.
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 608, 461, button00_);
                        break;
                    case 464:
                        // 464 usually passes (602, 464), sharing 602 with 456, 453 and 454;
                        // apiType 72 is the one table that passes 579 as its fourth argument
                        // instead.
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（成年時制御）
			case 16:
                // apiType 16 is the common set without 409; a 409 here ends in the unknown-error
                // window.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（年齢到達時）
			case 17:
                // apiType 17 has the longest list outside the default table, mixing the common set
                // with 454, 461, 464, 469 and 470; 454 and 456 are listed after 551, which changes
                // nothing because a switch matches values, not positions.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 461:
                        // For apiType 17, 461 keeps the 608 used by apiType 15 but passes 563 as
                        // its fourth argument instead of 461.
                        OpenErrorWindow1Button(error_, "error461", 608, 563, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 469:
                        // 469 and 470 open the same window as 504 here, each passing ("error504",
                        // 600, 504), so the caller cannot tell them apart from a 504 by the
                        // window. apiType 51 instead gives both codes their own keys and different
                        // numbers, so the same errorType is shown differently depending on
                        // apiType.
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 470:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
					case 454:
						// 454 passes ("error454", 602, 454), as in apiType 4, apiType 53 and the
						// default table.
						OpenErrorWindow1Button(error_, "error454", 602, 454, button00_);
						break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			//追加（未成年者低年齢承認）
			case 18:
                // apiType 18 is exactly the common set, with no further codes.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
				
				
			//追加（CP情報更新）（書き抜け漏れ分）
			case 19:
                // apiType 19 is the common set plus 464 with (602, 464), listed after 551.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 20:
                // apiTypes 20, 21 and 22 each hold exactly the common set in separate sections.
                // They behave identically today, but a shared change must be made three times, and
                // editing one leaves the other two as they were.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 21:
                // Same content as apiType 20; for example errorType 500 gives ("error500", 612,
                // 500) and errorType 999 reaches the unknown-error window, since only the default
                // table lists 999.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 22:
                // Same content as apiTypes 20 and 21.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 23:
                // apiType 23 lists 409 last but its content equals the common set.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 409:
		                OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
		                break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 24:
                // apiTypes 24 and 25 each add 464 to the common set, matching apiType 19 entry for
                // entry.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 25:
                // Same content as apiType 24.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 26:
                // apiType 26 is the common set plus 462.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
					case 462:
						// 462 uses a different pair of numbers in almost every table that lists
						// it, always under the "error462" key: here 627 and 575, while apiTypes
						// 30, 34, 36 and the default table use 619 and 462, 31 uses 620 and 565,
						// 32 uses 621 and 566, 33 and 35 use 622 and 567, and 40 uses 623 and 568.
						OpenErrorWindow1Button(error_, "error462", 627, 575, button00_);
						break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 27:
                // apiTypes 27 and 28 are the common set with nothing added.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
		                OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
		                break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 28:
                // Same content as apiType 27.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 29:
                // apiType 29 adds 460 through OpenErrorWindow1Button12, as apiType 13 does, but
                // with 618 and 562 instead of the 606 and 460 used by apiTypes 13, 41, 42 and the
                // default table.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 460:
                        OpenErrorWindow1Button12(error_, "error460", 618, 562, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 30:
                // apiType 30 adds 462, 465 and 466 to the common set.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
		                OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
		                break;
					case 462:
						// Here 462 passes 619 and 462, the same pair as apiTypes 34, 36 and the
						// default table.
						OpenErrorWindow1Button(error_, "error462", 619, 462, button00_);
						break;
					case 465:
						// 465 passes ("error465", 609, 465), the same call as in the default
						// table.
						OpenErrorWindow1Button(error_, "error465", 609, 465, button00_);
						break;
					case 466:
						// 466 here reuses the "error504" key with 609 and 466, so it shows under
						// the key of 504 but with the third argument of 465. The default table
						// instead gives 466 its own "error466" key with the same numbers.
						OpenErrorWindow1Button(error_, "error504", 609, 466, button00_);
						break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	               default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 31:
				 // apiType 31 is the common set plus 462 with 620 and 565, listed after 551.
				 switch (error_.errorType) 
				 {
				 case 451:
					 OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					 break;
				 case 452:
					 OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					 break;
				 case 456:
					 OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					 break;
				 case 400:
					 OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					 break;
				 case 403:
					 OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					 break;
				 case 409:
					 OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					 break;
				 case 471:
					 OpenErrorWindow1Button(error_, "error403",602,456,button00_);
					 break;
				 case 500:
					 OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					 break;
				 case 504:
					 OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					 break;
				 case 551:
					 OpenErrorWindowWebView(error_, "error551",611,callback);
					 break;
				 case 462:
					 OpenErrorWindow1Button(error_, "error462",620,565,button00_);
					 break;
	             default:
		             OpenErrorWindowIsUnknown(button00_,null,bodyText);
		             break;
				 }
				break;
			case 32:
				// apiType 32 adds 462, 465 and 466 like apiType 30 but with different numbers: 462
				// passes 621 and 566, 465 passes 609 and 569, and 466 passes 609 and 572, again
				// under the "error504" key.
				switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
					case 462:
						OpenErrorWindow1Button(error_, "error462", 621, 566, button00_);
						break;
					case 465:
						OpenErrorWindow1Button(error_, "error465", 609, 569, button00_);
						break;
					case 466:
						OpenErrorWindow1Button(error_, "error504", 609, 572, button00_);
						break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 33:
                // apiType 33 is the common set plus 462 with 622 and 567.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
					case 462:
						OpenErrorWindow1Button(error_, "error462", 622, 567, button00_);
						break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 34:
                // apiType 34 is the common set plus 462 with 619 and 462, the pair the default
                // table uses.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
					case 462:
						OpenErrorWindow1Button(error_, "error462", 619, 462, button00_);
						break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 35:
                // apiType 35 adds 457 and 462; 462 passes 622 and 567, the same pair as apiType
                // 33.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 457:
                        OpenErrorWindow1Button(error_, "error457", 604, 457, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
					case 462:
						OpenErrorWindow1Button(error_, "error462", 622, 567, button00_);
						break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 36:
                // apiType 36 is the common set plus 462 with 619 and 462, listed between 471 and
                // 500.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
					case 462:
						OpenErrorWindow1Button(error_, "error462", 619, 462, button00_);
						break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 37:
                // apiTypes 37, 38 and 39 are each the common set with nothing added, kept as three
                // separate sections.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 38:
                // Same content as apiType 37.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 39:
                // Same content as apiType 37.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 40:
                // apiType 40 is the common set plus 462 with 623 and 568.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 462:
                        OpenErrorWindow1Button(error_, "error462", 623, 568, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 41:
                // apiTypes 41 and 42 are the common set plus 460 through OpenErrorWindow1Button12
                // with 606 and 460, the same call as apiType 13 and the default table.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 460:
                        OpenErrorWindow1Button12(error_, "error460", 606, 460, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 42:
                // Same content as apiType 41.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 460:
                        OpenErrorWindow1Button12(error_, "error460", 606, 460, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 43:
                // apiType 43 adds 464 and 465; 465 passes 624 and 570, the same pair as apiType
                // 59.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 465:
                        OpenErrorWindow1Button(error_, "error465", 624, 570, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 44:
                // apiType 44 adds 464 and 465 but has no 409; its 465 passes 625 and 571, a pair
                // used by no other table.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 465:
                        OpenErrorWindow1Button(error_, "error465", 625, 571, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			// Label 45 has no statements of its own, so apiType 45 shares the table of 70 below;
			// C# permits this only because the section is empty, and adding a statement here would
			// require its own break.
			case 45:
			//決済（購読）
			case 70:
                // The table for apiTypes 45 and 70 is the common set plus 459 and 461.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 459:
                        // 459 always passes ("error459", 605, 459); 605 is used by no other code.
                        OpenErrorWindow1Button(error_, "error459", 605, 459, button00_);
                        break;
					case 461:
						// Because 45 and 70 share this table, the fourth argument for 461 is
						// chosen at run time: 578 when apiType is 45 and 577 when it is 70. The
						// result of the conditional is cast to uint before the call, unlike the
						// plain literals elsewhere.
						OpenErrorWindow1Button(error_, "error461", 629, (uint)(error_.apiType == 45 ? 578 : 577), button00_);
						break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 46:
                // apiType 46 is the common set plus 459 and 467.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
					case 459:
						OpenErrorWindow1Button(error_, "error459", 605, 459, button00_);
						break;
					case 467:
						// 467 passes ("error467", 600, 467) and is listed only in this table; for
						// every other apiType it reaches the unknown-error window.
						OpenErrorWindow1Button(error_, "error467", 600, 467, button00_);
						break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			// Label 47 is empty, so apiType 47 shares the table of 71 below, in the same way that
			// 45 shares the table of 70.
			case 47:
			//削除
			case 71:
                // The table for 47 and 71 has the same codes as the one for 45 and 70: the common
                // set plus 459 and 461.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 459:
                        OpenErrorWindow1Button(error_, "error459", 605, 459, button00_);
                        break;
                    case 461:
                        // The 461 choice mirrors the 45/70 table: apiType 47 gives 578 and apiType
                        // 71 gives 577, with 629 as the third argument in both.
                        OpenErrorWindow1Button(error_, "error461", 629, (uint)(error_.apiType == 47 ? 578 : 577), button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 48:
                // apiType 48 adds 468 and 459 to the common set.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
					case 468:
						// 468 passes ("error468", 600, 468) and appears only in this table.
						OpenErrorWindow1Button(error_, "error468", 600, 468, button00_);
						break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 459:
                        OpenErrorWindow1Button(error_, "error459", 605, 459, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 49:
                // apiTypes 49 and 50 are each the common set with nothing added.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 50:
                // Same content as apiType 49.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
                break;
			case 51:
				// apiType 51 adds 461, 469 and 470 to the common set; 461 passes 607 and 564, the
				// same pair as apiType 62.
				switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
					case 461:
						OpenErrorWindow1Button(error_, "error461", 607, 564, button00_);
						break;
					case 469:
						// 469 and 470 pass 35289 and 35206, unlike the three-digit numbers of
						// every other call, and both codes share that pair while keeping their own
						// keys. In apiType 17 the same two codes instead open the 504 window.
						OpenErrorWindow1Button(error_, "error469", 35289, 35206, button00_);
						break;
					case 470:
						OpenErrorWindow1Button(error_, "error470", 35289, 35206, button00_);
						break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 60:
				// apiType 60 uses an if instead of a switch: only 461 gets a specific window, with
				// 607 and 574, and every other errorType, including 500 and 551, goes to the
				// unknown-error window, so callback is never forwarded for this apiType.
				if (error_.errorType == 461)
				{
					OpenErrorWindow1Button(error_, "error461",607,574,button00_);
				}
				else{
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
				}
				
				break;
			//追加（カード情報登録）
			case 53:
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 454:
                        OpenErrorWindow1Button(error_, "error454", 602, 454, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 54:
                // apiType 54 adds 460, but through OpenErrorWindow1Button with 607 and 460, not
                // through OpenErrorWindow1Button12 as apiTypes 13, 29, 41, 42 and the default
                // table do.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 460:
                        OpenErrorWindow1Button(error_, "error460", 607, 460, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 55:
                // apiType 55 is the common set with nothing added.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
		                OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
		                break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 56:
			case 57:
			case 58:
                // Stacked labels 56, 57 and 58 share this table: the common set plus 461 with 607
                // and 574, the pair also used by apiTypes 59, 60, 75 to 78, 79, 80 and 81.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 607, 574, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 59:
                // apiType 59 adds 461 (607, 574), 464 (602, 464) and 465 (624, 570) to the common
                // set.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 607, 574, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 465:
                        OpenErrorWindow1Button(error_, "error465", 624, 570, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//内部エラー時
			case 61:
                // apiType 61 adds 457 with (604, 457) to the common set, as apiType 35 does.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 457:
                        OpenErrorWindow1Button(error_, "error457", 604, 457, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//icu送信
			case 62:
				// apiType 62 adds 461 with 607 and 564 and 464 with 602 and 464.
				switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 607, 564, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//認証（保護者のみ）
			case 63:
                // apiType 63 is the common set with nothing added.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 64:
                // apiType 64 handles only 400, 403, 500, 504 and 551; 451, 452, 456, 409 and 471
                // all fall to the unknown-error window here. For example errorType 452 gives
                // OpenErrorWindowIsUnknown(button00_, null, bodyText), not the (601, 452) window.
                switch (error_.errorType)
                {
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//購読情報取得
			case 65:
                // apiType 65 holds the same five codes as apiType 64 in a separate section.
                switch (error_.errorType)
                {
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			case 66:
			case 67:
                // Stacked labels 66 and 67 share this table: the common set plus 461 with 628 and
                // 576, a pair no other table uses.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 628, 576, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//購読契約状態変更
			case 68:
                // apiType 68 adds 459 but has no 409; a 409 here reaches the unknown-error window.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 459:
                        OpenErrorWindow1Button(error_, "error459", 605, 459, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//ログイン
			case 0:
			case 69:
			default:
				// This table serves apiTypes 0 and 69 and any apiType not listed elsewhere. It is
				// the only one with 404, 800, 3000 to 3005 and 999, and it lists 451 to 466 except
				// 463, but it has no 471 and no 467 to 470, so those codes end in the
				// unknown-error window here.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 453:
					OpenErrorWindow1Button(error_, "error453",602,453,button00_);
					break;
				case 454:
					OpenErrorWindow1Button(error_, "error454",602,454,button00_);
					break;
				case 455:
					OpenErrorWindow1Button(error_, "error455",603,455,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 457:
					OpenErrorWindow1Button(error_, "error457",604,457,button00_);
					break;
				case 458:
					OpenErrorWindow1Button(error_, "error458",604,458,button00_);
					break;
				case 459:
					OpenErrorWindow1Button(error_, "error459",605,459,button00_);
					break;
				case 460:
					// In this table 460 uses OpenErrorWindow1Button12 with 606 and 460, the same
					// call as apiTypes 13, 41 and 42.
					OpenErrorWindow1Button12(error_, "error460",606,460,button00_);
					break;
				case 461:
					OpenErrorWindow1Button(error_, "error461",608,461,button00_);
					break;
				case 462:
					OpenErrorWindow1Button(error_, "error462",619,462,button00_);
					break;
				case 464:
					OpenErrorWindow1Button(error_, "error464",602,464,button00_);
					break;
				case 465:
					OpenErrorWindow1Button(error_, "error465",609,465,button00_);
					break;
				case 466:
					// Only this table gives 466 its own "error466" key; apiTypes 30 and 32 pass
					// 466 under "error504".
					OpenErrorWindow1Button(error_, "error466",609,466,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 404:
					// 404 passes ("error404", 600, 404) and is listed only in this table.
					OpenErrorWindow1Button(error_, "error404",600,404,button00_);
					break;
				case 409:
					OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				// 800 and 3000 to 3005 are stacked labels sharing one call. The key is "error"
				// joined with the value of LSE.enStr.Api_code_ClientError_800 rather than a
				// literal, the third argument is 615, and the fourth is 800 for all seven codes;
				// for example errorType 3002 still passes 800.
				case 800:
				case 3000:
				case 3001:
				case 3002:
				case 3003:
				case 3004:
				case 3005:
					OpenErrorWindow1Button(error_, "error" + LSE.enStr.Api_code_ClientError_800,615,800,button00_);
					break;
				// 999 also builds its key from a member, LSE.enStr.Api_code_Error_999, and passes
				// 600 and 999.
				case 999:
					OpenErrorWindow1Button(error_, "error" + LSE.enStr.Api_code_Error_999,600,999,button00_);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//追加（再契約等）
			case 72:
                // apiType 72 adds 461 and 464 but has no 409. Its 461 passes 630 and 580, and its
                // 464 passes 602 with 579, the only table where 464 does not pass 464 as the
                // fourth argument.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 630, 580, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 579, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//追加（契約更新）
			case 73:
                // apiType 73 is the common set with nothing added.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//追加（登録者ログイン時）
			case 74:
                // apiType 74 is the common set plus 464 with (602, 464), listed after 551.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//追加（カード情報変更）
			case 75:
			case 76:
			case 77:
			case 78:
                // Stacked labels 75 to 78 share this table: the common set plus 461 with 607 and
                // 574.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 607, 574, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//追加（購読変更）
			case 79:
                // apiType 79 adds 461 with 607 and 574 and 464 with 602 and 464.
                switch (error_.errorType)
                {
                    case 451:
                        OpenErrorWindow1Button(error_, "error451", 616, 451, button00_);
                        break;
                    case 452:
                        OpenErrorWindow1Button(error_, "error452", 601, 452, button00_);
                        break;
                    case 456:
                        OpenErrorWindow1Button(error_, "error456", 602, 456, button00_);
                        break;
                    case 400:
                        OpenErrorWindow1Button(error_, "error400", 600, 400, button00_);
                        break;
                    case 403:
                        OpenErrorWindow1Button(error_, "error403", 600, 403, button00_);
                        break;
                    case 409:
                        OpenErrorWindow1Button(error_, "error409", 600, 409, button00_);
                        break;
                    case 461:
                        OpenErrorWindow1Button(error_, "error461", 607, 574, button00_);
                        break;
                    case 464:
                        OpenErrorWindow1Button(error_, "error464", 602, 464, button00_);
                        break;
                    case 471:
                        OpenErrorWindow1Button(error_, "error403", 602, 456, button00_);
                        break;
                    case 500:
                        OpenErrorWindow1Button(error_, "error500", 612, 500, button00_);
                        break;
                    case 504:
                        OpenErrorWindow1Button(error_, "error504", 600, 504, button00_);
                        break;
                    case 551:
                        OpenErrorWindowWebView(error_, "error551", 611, callback);
                        break;
	                default:
		                OpenErrorWindowIsUnknown(button00_,null,bodyText);
		                break;
                }
				break;
			//追加（ポイント情報取得）
			case 80:
				// apiType 80 holds the same codes and calls as apiType 79, listed in a different
				// order, which changes nothing in the switch.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 461:
					OpenErrorWindow1Button(error_, "error461",607,574,button00_);
					break;
				case 464:
					OpenErrorWindow1Button(error_, "error464",602,464,button00_);
					break;
				case 409:
					OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					break;
				case 471:
					OpenErrorWindow1Button(error_, "error403",602,456,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			//追加（情報受信通知登録）
			case 81:
				// apiType 81 matches apiType 80 entry for entry; like every table here it is a
				// separate section, so the two stay alike only as long as both are edited
				// together.
				switch (error_.errorType) 
				{
				case 451:
					OpenErrorWindow1Button(error_, "error451",616,451,button00_);
					break;
				case 452:
					OpenErrorWindow1Button(error_, "error452",601,452,button00_);
					break;
				case 456:
					OpenErrorWindow1Button(error_, "error456",602,456,button00_);
					break;
				case 400:
					OpenErrorWindow1Button(error_, "error400",600,400,button00_);
					break;
				case 403:
					OpenErrorWindow1Button(error_, "error403",600,403,button00_);
					break;
				case 461:
					OpenErrorWindow1Button(error_, "error461",607,574,button00_);
					break;
				case 464:
					OpenErrorWindow1Button(error_, "error464",602,464,button00_);
					break;
				case 409:
					OpenErrorWindow1Button(error_, "error409",600,409,button00_);
					break;
				case 471:
					OpenErrorWindow1Button(error_, "error403",602, 456,button00_);
					break;
				case 500:
					OpenErrorWindow1Button(error_, "error500",612,500,button00_);
					break;
				case 504:
					OpenErrorWindow1Button(error_, "error504",600,504,button00_);
					break;
				case 551:
					OpenErrorWindowWebView(error_, "error551",611,callback);
					break;
				default:
					OpenErrorWindowIsUnknown(button00_,null,bodyText);
					break;
				}
				break;
			}
		}
	}
}
