/*
 * Runs the title scene's startup as a coroutine: it queues init tasks, waits for network setup,
 * syncs time, then sends an identity request whose callback turns certain error types into flags
 * on the Title object (_entry, _idError, _accountBan, _error471) and ends the network session. If
 * the request's result has errorType 0, it ends the session, loads the "Common" sound set, and
 * waits for _init to become true. It then stores the received data, saves socket messages and
 * master data, sets _initResult, resyncs time and passes the caller's callback to
 * ExBonus.UpdateInfo.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using PrideRia;

// ATTENTION
// TITLEシーンにINITタスクを配置できないため
// 強制的に初期化処理を担うようにする
// タイトルオブジェクトで制御する

namespace Scenes.Title
{
    public partial class Title : Scenes.Common.IchuFramework
    {
        #region メンバ変数

        #endregion メンバ変数

        #region プロパティ
        #endregion プロパティ



        #region MonoBehaviour継承
        #endregion // End - MonoBehaviour継承

        #region アクセス

        /// <summary>
        /// タイトル開始
        /// </summary>
        public IEnumerator titleStart(
            Action<Double> action_
            )
        {
            PrideRia.Sys.Log( "타이틀시작" );

            // 初期化フラグ
            _init = false;

            // 初期化タスクを積む
            taskStack();

            // ネットワークの初期化
            yield return StartCoroutine( NetworkInit() );

            // シーンの初期化を走らせる前に時間同期
            // 遅延計測が行われる（15秒規定時間のすり替え可能なのを防ぐ）
            PrideRia.Sys.Log("11111");
            // Feeds the current Unix timestamp to the NetworkManager; the same call repeats after
            // the data saves.
            Scenes.Common.NetworkManager.imitateSecondTimeToUnitySecondsTime(
                Scenes.Common.NetworkManager.unixTimestamp() );
                PrideRia.Sys.Log("22222");
            Scenes.Common.ErrorObject resEr_ = null;
            Scenes.Common.ErrorObject err_ = null;
            // Error callback for the identity request: the four listed error types each end the
            // network session, and all but the last one also set a flag. Any other error is routed
            // by ErrorManager.errorAction: 2 opens a retry window, 4 opens a window with no
            // actions, and anything else is kept in err_ and ends the session.
            System.Action<Scenes.Common.ErrorObject> okaction_ =
                (e) =>
                {
                    if( e.errorType == 456 )
                    {
                        // _entry is set only when requiredInfoData exists and its public_id is 0;
                        // a null requiredInfoData falls to the else branch and sets _idError.
                        if( Scenes.Common.DataManager.requiredInfoData != null &&
                            Scenes.Common.DataManager.requiredInfoData.public_id == 0 )
                        {
                            PrideRia.Sys.Log("ユーザー未登録");
                            // 一応 再ログイン
                            _entry = true;
                        }else
                        {
                            _idError = true;

                            PrideRia.Sys.Log("同じIDが使用されている");
                        }

                        Scenes.Common.NetworkManager.end();

                    }else if( e.errorType == 451 )
                    {
                        PrideRia.Sys.Log("アカウント停止");

                        // アカウント停止
                        _accountBan = true;

                        Scenes.Common.NetworkManager.end();

                    }else if( e.errorType == 471 )
                    {
                        PrideRia.Sys.Log("カード未登録");
                        _error471 = true;
                        Scenes.Common.NetworkManager.end();

                    }else if( e.errorType == 455 )
                    {
                        // Unlike the cases above, this one sets no flag and only ends the session.
                        PrideRia.Sys.Log("日またぎはタイトルではスルーする");
                        Scenes.Common.NetworkManager.end();

                    }else
                    {
                        // b_ is never assigned, so the retry window gets only a first action.
                        System.Action a_ = null;
                        System.Action b_ = null;

                        switch( Scenes.Common.ErrorManager.errorAction( e ) )
                        {
                            // リトライ
                            case 2:
                            // The retry action redraws the connecting indicator and resends the
                            // identity request.
                            a_ =
                                () =>
                                {
                                    Scenes.Common.LoadingCtlManager.connectingDraw(true);
                                    Scenes.Common.NetworkManager.retryIdentity();
                                };

                            Scenes.Common.ErrorManager.openErrorWindow(
                                e,
                                a_,
                                b_,
                                null,
                                null
                                );
                            break;

                            // 予期しない何かが来る
                            case 4:
                            Scenes.Common.ErrorManager.openErrorWindow(
                                    e,
                                    null,
                                    null,
                                    null,
                                    null
                                    );
                            break;

                            // 共通
                            default:
                            err_ = e;
                            Scenes.Common.NetworkManager.end();
                            break;
                        }
                    }
                };
                PrideRia.Sys.Log("33333");   
            resEr_ = Scenes.Common.NetworkManager.req_identity_res(okaction_,false);

            // 通信中
            while( resEr_ == null )
            {
PrideRia.Sys.Log("44444");  
                yield return null;
            }
PrideRia.Sys.Log("55555");  
            // エラー
            if( resEr_.errorType != 0 )
            {
                // Any nonzero errorType stops the coroutine here, so no data is stored or saved
                // and _initResult is not set by this path.
                PrideRia.Sys.Log("5555z5");
                // 一応 再ログイン
                _entry = true;

                yield break;
            }
PrideRia.Sys.Log("66666");  
            // 正常処理
            Scenes.Common.NetworkManager.end();

            // 開始前音源LOAD
            Scenes.Common.SoundManager.loadSeSoundSet( "Common", Scenes.Common.DataManager.stackSound );

            // 起動確認待ち
            while( !_init )
            {
                yield return null;
            }
PrideRia.Sys.Log("7777");  

            // Clears any error kept in err_ by the callback's default branch.
            err_ = null;

            // 受信データ記録
            receiveinitData();

            // ATTENTION
            // セーブデータは非同期（表示・挙動に不必要）
            // 他処理に分岐（受信データが来た時点で進行する）

            // 通信ライブラリセーブ
            Scenes.Common.NetworkManager.saveSocketMessage();

            // マスターデータセーブ
            Scenes.Common.DataManager.saveStaticInfo();
            PrideRia.Sys.Log("88888");  

            // Set only after the received data has been stored and both saves have been started.
            _initResult = true;
            PrideRia.Sys.Log("99999");  

            Scenes.Common.NetworkManager.imitateSecondTimeToUnitySecondsTime(
                Scenes.Common.NetworkManager.unixTimestamp() );
                PrideRia.Sys.Log("aaaaa");  


            // action_ is not invoked here; it is handed on to ExBonus.UpdateInfo as the last step.
            ExBonus.UpdateInfo(action_);

             yield break;
        }




        #endregion // End - アクセス

        #region 控え
        #endregion // End - 控え
    }

}
