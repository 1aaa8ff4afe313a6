/*
 * Drives the store side of the in-game continue window. Each IEnumerator<response> method sends a
 * shop request, yields kWait every frame while NetworkManager reports activity, and then yields a
 * final response to whoever iterates it. The iOS route checks with the server first. It then
 * starts a StoreKit purchase through iOSPlugin only when no transaction is pending, reports the
 * pending receipt and any saved receipts, and finishes only the transactions the server accepted.
 * CreateProductList must run before CreateWindowScrollView, because the scroll view is sized from
 * _sortedProduct and every panel callback indexes it. Panel taps and the window close callback
 * move _step, and _actionDisable blocks further taps until the current action is done.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Network.Request;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;
using Common.RapData;
using Scenes.Common;
using Scenes.Title;
using Scenes.Menu;
using ProductListData = Common.Data.Server.Common.ProductListData;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
        private partial class InGameInheritance
        {
            //継続コンティニューウィンドウ
            public partial class InGameWindowContinue
            {
                /// <summary>
                /// Ways the continue window can end play: giving up, or interrupting the game to
                /// resume later. kNone means neither has been chosen.
                /// </summary>
                public enum endType : int
                {
                    kNone = 0,

                    /// <summary>
                    /// やめる
                    /// </summary>
                    kGiveup = 1,

                    /// <summary>
                    /// 中断中
                    /// </summary>
                    kInterruption = 2,
                }

                /// <summary>
                /// States of the window's step machine. In this code a buy tap moves it to
                /// kDiscBuyConnect, and closing a window moves it to whatever step was stored in
                /// _next.
                /// </summary>
                private enum step
                {
                    kNone,

                    /// <summary>
                    /// 開始アニメーション
                    /// </summary>
                    kOpen,

                    /// <summary>
                    /// ディスクがない
                    /// </summary>
                    kOpenNoDisc,

                    /// <summary>
                    /// 本当にやめますか？確認画面
                    /// </summary>
                    kConfirm,

                    /// <summary>
                    /// ディスク購入画面
                    /// </summary>
                    kDiscBuy,

                    kDiscAgree,

                    kDiscOppose,

                    /// <summary>
                    /// サーバーに継続の問い合わせ
                    /// </summary>
                    kSubmitContinue,

                    /// <summary>
                    /// サーバーにEnd報告
                    /// </summary>
                    kSubmitEnd,

                    /// <summary>
                    /// ディスク購入画面の時購入リクエスト
                    /// </summary>
                    kDiscBuyConnect,

                    kReBuildInit,
                    kReBuildSubmit,

                    kWait,

                    /// <summary>
                    /// 完了
                    /// </summary>
                    kFinish,
                }

                /// <summary>
                /// Values yielded by the submit coroutines: kWait on each frame while a request or
                /// purchase is still running, then one of the other values as the outcome.
                /// kOneMoreTime tells the caller the purchase may be attempted again.
                /// </summary>
                private enum response
                {
                    /// <summary>
                    /// 待機中
                    /// </summary>
                    kWait,

                    /// <summary>
                    /// 通信成功
                    /// </summary>
                    kSuccess,

                    /// <summary>
                    /// 通信失敗
                    /// </summary>
                    kFaild,

                    /// <summary>
                    /// もう一回
                    /// </summary>
                    kOneMoreTime,
                }

                /// <summary>
                /// DataManager.purchaseIntegrateFlag picks one of two purchase routes. When it is
                /// set, this coroutine runs the server check, the StoreKit purchase and the receipt
                /// reporting itself. Otherwise it hands the purchase to PaymentManager and only
                /// translates PaymentManager's outcome into a response.
                /// </summary>
                private IEnumerator<response> SubmitServerBuyDisciOS()
                {
                    if (DataManager.purchaseIntegrateFlag)
                    {
                        LoadingCtlManager.connectingDraw(true);

                        var ret = response.kFaild;
                        var success = false;
                        iOSPlugin ios = new iOSPlugin();
                        success = false;
                        {
                            // The pre-purchase check is sent before StoreKit is touched. Its
                            // callback only records success and ends the network session, which
                            // lets the wait loop below exit.
                            shopBuyCheckForIosRequest request = new shopBuyCheckForIosRequest(_productId,true);
                            NetworkManager.shopBuyCheckForIosAccess(request, () =>
                            {
                                //何もしない

                                success = true;
                                NetworkManager.end();
                            }, RequestErrorHandleAction);
                        }
                        while (NetworkManager.isNetworkActive())
                        {
                            yield return response.kWait;
                        }
                        // Clears any _sequeEnd that the error handler's default case set during
                        // the request, so a failed request does not also end the window sequence.
                        _sequeEnd = false;
                        // Yields kFaild when the check did not succeed; a caller that stops at the
                        // first value other than kWait never reaches the purchase.
                        if (success == false) { yield return ret; }

                        // StoreKitのキューにトランザクションが残っている 
                        if (ios.GetTransactionCount() <= 0)
                        {
                            //課金開始
                            ios.StartBuyProduct(_product);
                            // A new purchase is started only when StoreKit holds no transaction,
                            // so a transaction left pending by an earlier attempt is reported
                            // below instead of buying again. This loop polls every frame until the
                            // plugin reports the purchase flow ended.
                            while (ios.IsBuyProductEnd() == false)
                            {
                                yield return response.kWait;
                            }
                        }

                        // StoreKitのキューにトランザクションが残っている 
                        bool cancel = true;
                        //購入処理を行ってないものの検出
                        ios.StartPaymentProcess();
                        // The transaction count below is read only after this loop, once the
                        // plugin reports that the payment process has ended.
                        while (ios.IsPaymentProcessEnd() == false)
                        {
                            yield return response.kWait;
                        }
                        // トランザクションが残っている場合、購入完了通知を行う 
                        int getReceiptCount = ios.GetTransactionCount();
                        // cancel turns false as soon as any receipt, current or saved, is sent.
                        // The final yield is kSuccess when at least one receipt was submitted and
                        // kFaild when there was none to report.
                        if (getReceiptCount > 0)
                        {
                            cancel = false;
                            success = false;
                            // トランザクションの情報を取得する 
                            string receipt_ = ios.GetTransactionsReceipt();
                            shopBuyReceiptCheckForIosRequest request = new shopBuyReceiptCheckForIosRequest(receipt_);
                            NetworkManager.shopBuyReceiptCheckForIosAccess(request, (success_)=>
                            {
                                // When the server accepts a receipt, its user status updates the
                                // disc count, and a bonus_flag of 1 also adds the returned box
                                // contents to the present box.
                                DataManager.discUpdate(success_.u_status);
                                if (success_.bonus_flag == 1)
                                {
                                    //プレゼントボックスに追加
                                    DataManager.updatePresentBox(success_.u_box);
                                }
                                success = true;
                                NetworkManager.end();
                            }, RequestErrorHandleAction);
                            // _sequeEnd is cleared on each waiting frame and again after the loop.
                            // This keeps a flag raised by the error handler's default case from
                            // ending the window sequence while receipts are still being reported.
                            while (NetworkManager.isNetworkActive()) 
                            {
                                _sequeEnd = false;
                                yield return response.kWait; 
                            }
                            _sequeEnd = false;
                            // Only a receipt the server accepted is finished in StoreKit; a
                            // rejected or failed one stays in the StoreKit queue.
                            if (success)
                            {
                                // 購入完了通知を行う 
                                ios.FinishTransactions();
                            }
                            
                        }

                        //購入漏れを検出
                        int getSaveReceiptCount = ios.GetSavedataTransactionCount();
                        string saveReceipt;
                        {
                            shopBuyReceiptCheckForIosRequest request;
                            // Saved receipts are sent one at a time from the highest index down to
                            // 1; with a count of 3 the indices are 3, 2 and 1. Each index is
                            // finished only if its own request succeeded, because success is reset
                            // before every request.
                            while(getSaveReceiptCount > 0)
                            {
                                cancel = false;
                                success = false;
                                saveReceipt = ios.GetSavedataTransactionReceipt(getSaveReceiptCount);
                                request = new shopBuyReceiptCheckForIosRequest(saveReceipt);
                                NetworkManager.shopBuyReceiptCheckForIosAccess(request, (success_) =>
                                {
                                    DataManager.discUpdate(success_.u_status);
                                    if (success_.bonus_flag == 1)
                                    {
                                        //プレゼントボックスに追加
                                        DataManager.updatePresentBox(success_.u_box);
                                    }
                                    success = true;
                                    NetworkManager.end();
                                }, RequestErrorHandleAction);
                                while (NetworkManager.isNetworkActive())
                                {
                                    _sequeEnd = false;
                                    yield return response.kWait;
                                }

                                _sequeEnd = false;
                                if (success)
                                {
                                    // 購入完了通知を行う 
                                    ios.FinishSavedataTransaction(getSaveReceiptCount);
                                }
                                --getSaveReceiptCount;
                            }
                        }

                        LoadingCtlManager.connectingDraw(false);
                        yield return cancel ? response.kFaild : response.kSuccess;
                    }
                    else
                    {
                        // Without the integrate flag the purchase is delegated to PaymentManager,
                        // and this branch only waits for it each frame and maps its outcome.
                        PrideRia.Sys.Log("後");
                        PaymentManager.paymentStartForiOS(_product, _productId, true, false);
                        PrideRia.Sys.Log("PaymentManager.paymentStart(product_);");
                        while (PaymentManager.paymentFinish() == false)
                        {
                            yield return response.kWait;
                        }
                        PrideRia.Sys.Log("while(PaymentManager.paymentFinish()){yield return 0;}");
                        // Outcomes are checked in this order. A completed purchase yields
                        // kSuccess. A return-to-title yields kFaild with isAbort set. An
                        // other-error with code 461 yields kOneMoreTime so the purchase can be
                        // tried again.
                        if (PaymentManager.paymentCompleteCheck())
                        {
                            PrideRia.Sys.Log("if(PaymentManager.paymentCompleteCheck())");
                            yield return response.kSuccess;
                        }
                        else if (PaymentManager.titleBackCheck())
                        {
                            PrideRia.Sys.Log("else if(PaymentManager.titleBackCheck())");
                            isAbort = true;
                            yield return response.kFaild;
                        }
                        else if (PaymentManager.etcErrorCheck())
                        {
                            if (PaymentManager.etcErrorCode() == 461)
                            {
                                yield return response.kOneMoreTime;
                            }
                        }
                        else
                        {
                            yield return response.kFaild;
                        }
                    }
                    
                }
                /// <summary>
                /// Refreshes shop information. ret becomes kSuccess only if the success callback
                /// ran before the network went idle; on error it stays kFaild.
                /// </summary>
                private IEnumerator<response> SubmitShopInfoAccess()
                {
                    LoadingCtlManager.connectingDraw(true);

                    var ret = response.kFaild;
                    shopInfoRequest req = new shopInfoRequest();
                    Action<ShopInfoData> act = (data_) =>
                    {
                        ret = response.kSuccess;
                    };
                    NetworkManager.shopInfoAccess(req, act, RequestErrorHandleAction);
                    while (NetworkManager.isNetworkActive())
                    {
                        yield return response.kWait;
                    }
                    act = null;

                    LoadingCtlManager.connectingDraw(false);

                    yield return ret;
                }

                /// <summary>
                /// Sorts DataManager.nowValidProduct by sort_no ascending into _sortedProduct. LINQ
                /// orderby is stable, so products with equal sort_no keep the dictionary's
                /// enumeration order. An empty product set gives an empty array.
                /// </summary>
                private void CreateProductList()
                {
                    var query = from rep in DataManager.nowValidProduct.Values orderby rep.sort_no select rep;

                    List<ProductListData> list = new List<ProductListData>();
                    foreach (var data_ in query)
                    {
                        list.Add(data_);
                    }

                    _sortedProduct = new ProductListData[list.Count];
                    list.CopyTo(_sortedProduct,0);
                }

                /// <summary>
                /// max is set to the product count before create registers the panel builder and
                /// the key chooser. Both callbacks index _sortedProduct, so CreateProductList has
                /// to run first.
                /// </summary>
                private void CreateWindowScrollView()
                {
                    _omit.max = _sortedProduct.Length;
                    _omit.create(CreatePanel, CraetePanelBefore);
                    _omit.init();
                }

                /// <summary>
                /// Chooses the panel part key for a product. It returns the default key when no
                /// bonus reward is attached, 3 for a bonus product whose special_panel_flag is 0,
                /// and 2 for a bonus product with any other flag value.
                /// </summary>
                private byte CraetePanelBefore(int index_)
                {
                    var key = ScrollViewCustomOmitVertical.kDefaultPartsKey;
                    var data = _sortedProduct[index_];

                    if (data.bonus_reward_object != null)
                    {
                        if (data.special_panel_flag == 0)
                        {
                            key = 3;
                        }
                        else
                        {
                            key = 2;
                        }
                    }

                    return key;
                }
                /// <summary>
                /// Fills one scroll panel from _sortedProduct[index_]: icon, disc count and price,
                /// the buy button, and, for bonus products with a link, the info button and the
                /// bonus text.
                /// </summary>
                private void CreatePanel(GameObject obj_, int index_)
                {
                    ProductListData tmp = _sortedProduct[index_];
                    
                    //画像
                    var tist = ResourceManager.load<Texture>("Data/Img/Item02/Item02_" + Util.padInt2Str(tmp.icon_id, 2) + "_" + Util.padInt2Str(tmp.icon_v_id, 1));
                    // Falls back to the fixed icon built from id 3 and variant 1 when the
                    // product's own texture does not load.
                    if (tist == null) tist = ResourceManager.load<Texture>("Data/Img/Item02/Item02_" + Util.padInt2Str(3, 2) + "_1");
                    Util.getChildComp<UITexture>(obj_, "Img_Item").mainTexture = tist;
                    //ディスク枚数
                    Util.getChildComp<UILabel>(obj_, "LabelS_DiskNum").text = Util.padInt2Str(tmp.num, 1);

                    //値段描画
                    List<UISprite> nums = new List<UISprite>();
                    // Collects the digit sprites Num_1 to Num_5 in order, so numVisibled can draw
                    // the price across five digits.
                    for (int i = 1; i <= 5; ++i)
                    {
                        nums.Add(Util.getChildComp<UISprite>(obj_, "Num_Price/Num_" + Util.padInt2Str(i, 1)));
                    }
                    
                    UISprite[] price_spr = nums.ToArray();
                    Util.numVisibled(tmp.price, 5, ref _spriteArray, ref price_spr);

                    //ボタンの処理
                    var btn = Util.getChild(obj_, "Ctrl_BtnBuy");
                    btn.GetComponent<UIWidget>().depth = -2;
                    MenuButtonClickEventDelegate bcd = Util.getComponentToObject<MenuButtonClickEventDelegate>(btn);
                    // Handlers are cleared before one is added, so building the same panel object
                    // again leaves a single buy handler.
                    bcd.onClick.Clear();
                    // The lambda captures tmp, so each panel buys its own product. While
                    // _actionDisable is set a tap is ignored. A tap that goes through stores the
                    // product ids, resets _buySuccess for the new attempt, moves the step machine
                    // to kDiscBuyConnect and blocks further taps.
                    EventDelegate.Add(bcd.onClick, () =>
                    {
                        if (_actionDisable) return;
                        _ratorDiscBuy = SubmitServerBuyDiscAndroid();
                        _product = tmp.platform_product_id;
                        _productId = tmp.product_id;
                        _buySuccess = false;
                        _step = step.kDiscBuyConnect;
                        _actionDisable = true;
                    });

                    //インフォメーション項目
                    if (tmp.bonus_reward_object != null && tmp.web_url != string.Empty)
                    {
                        // The info button and bonus text are set up only for a product that has a
                        // bonus reward and a non-empty web_url; other panels are left unchanged
                        // here.
                        var infoSprite = Util.getChild(obj_, "BtnInfo");
                        infoSprite.GetComponent<UISprite>().enabled = true;

                        
                        //ボタンの処理
                        
                        MenuButtonClickEventDelegate bcd2 = Util.getComponentToObject<MenuButtonClickEventDelegate>(infoSprite);
                        bcd2.onClick.Clear();
                        EventDelegate.Add(bcd2.onClick, () =>
                        {
                            if (_actionDisable) return;
                            // _actionDisable is set right after the page is opened and cleared
                            // only by the page's close callback, so other taps stay blocked while
                            // the page is shown.
                            DataManager.shopItemInfoOpen(tmp.web_url, () =>
                            {
                                _actionDisable = false;
                            }, 0f);
                            _actionDisable = true;
                            return;
                        });

                        var label = Util.getChildComp<UILabel>(obj_, "Label_Info");

                        var text = string.Empty;
                        // bonus_string_id is nullable. When it is null the text stays empty, and
                        // Panel4 is hidden just below.
                        if (tmp.bonus_string_id != null) text = StringIchuManager.getString(tmp.bonus_string_id ?? 0);

                        label.text = text;

                        Util.getChild(obj_, "Panel4").SetActive(text != string.Empty);
                    }
                }

                /// <summary>
                /// ウィンドウクローズ
                /// </summary>
                private void Close()
                {
                    WindowManager.close(_kWindowKey);
                }

                /// <summary>
                /// Close callback of the window: copies the step chosen by the pressed button into
                /// _step, and when that step is kFinish also raises _sequeEnd so the owner sees
                /// that the sequence is over.
                /// </summary>
                private void CloseAction()
                {
                    if (_next == step.kFinish) _sequeEnd = true;
                    _step = _next;
                }

                /// <summary>
                /// エラー時のハンドリング
                /// </summary>
                /// <param name="e_"></param>
                protected void RequestErrorHandleAction(ErrorObject e_)
                {
                    Action act = null;

                    // Error type 551 opens the error window with only the last callback set, and
                    // that callback aborts and ends the network session. Every other error lets
                    // ErrorManager.errorAction choose the button action.
                    if (e_.errorType == 551)
                    {
                        ErrorManager.openErrorWindow(e_, null, null, null, () =>
                        {
                            isAbort = true;
                            NetworkManager.end();
                        });
                    }
                    else
                    {
                        // An errorAction result of 1 aborts play, 2 retries the same request, and
                        // any other value ends the window sequence. Every branch except the retry
                        // calls NetworkManager.end(), as the success callbacks do, so the
                        // coroutines' wait loops can finish.
                        switch (ErrorManager.errorAction(e_))
                        {
                            case 1:
                                act = () =>
                                {
                                    isAbort = true;
                                    NetworkManager.end();
                                };
                                break;
                            case 2:
                                act = () =>
                                {
                                    NetworkManager.retryIdentity();
                                };
                                break;
                            default:
                                act = () =>
                                {
                                    _sequeEnd = true;
                                    NetworkManager.end();
                                };
                                break;
                        }

                        ErrorManager.openErrorWindow(e_, act, null, null, null);
                    }
                }

                
                /// <summary>
                /// Returns the text between the first str1 and the next str2 after it. For str1
                /// "&lt;a&gt;", str2 "&lt;/a&gt;" and orgStr "x&lt;a&gt;hi&lt;/a&gt;y": str1Pos is
                /// 1, removing 4 characters leaves "hi&lt;/a&gt;y", str2Pos is 2, and the result is
                /// "hi".
                /// </summary>
                public string GetBetweenStrings(string str1, string str2, string orgStr)
                {
                    int orgStrLen = orgStr.Length;
                    int str1Len = str1.Length;
                    int str1Pos = orgStr.IndexOf(str1);
                    string ret = string.Empty;

                    // When no str2 follows, IndexOf gives -1 and Remove throws
                    // ArgumentOutOfRangeException, so the whole orgStr is returned instead.
                    try
                    {
                        //Remove()メソッドでstr1を始めに置き換える
                        ret = orgStr.Remove(0, str1Pos + str1Len);

                        int str2Pos = ret.IndexOf(str2);

                        //Remove()メソッドでstr2を終わりに置き換える
                        ret = ret.Remove(str2Pos);
                    }
                    catch (System.Exception)
                    {
                        return orgStr; 
                    }
                    
                    
                    return ret;

                }


                private IEnumerator<response> SubmitServerEnd()
                {
                    //ディスクがなくて中断 == やめる
                    //ディスクがあるが次回に持ち越しますか？はい　== 中断する
                    var res = response.kFaild;

                    LoadingCtlManager.connectingDraw(true);

                    // The request carries _byteEndType, a 16-bit value from Util.manualRand seeded
                    // with the common game time, and the current rap data hash. The coroutine then
                    // yields kWait until the network goes idle.
                    _requestContinue = new inGameContinueRequest(_byteEndType,(ushort)Util.manualRand(InGameCommon.getCommonTime()),InGameRapData.requestHash);

                    NetworkManager.inGameContinueAccess
                    (
                        _requestContinue, (success_) =>
                        {
                            //次に繋げるので、リクエストするものはない。
                            NetworkManager.end();
                        },
                        RequestErrorHandleAction
                    );

                    while (NetworkManager.isNetworkActive())
                    {
                        yield return response.kWait;
                    }

                    LoadingCtlManager.connectingDraw(false);

                    yield return res;
                }

            }
        }
    }
}
