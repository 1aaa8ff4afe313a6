/*
 * Declares the nested types shared by the scout submenu. IScout is a contract with a back
 * reference to the owning Scout, lifecycle calls and five coroutine steps, and Select is declared
 * as implementing it. An animator parameter name and numeric codes for scout kinds, displayed
 * tabs, costs and scenes sit alongside.
 */
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;
using UnityEngine;

// =========
// スカウト
// =========
namespace Scenes.Menu.SubMenu.Scout
{
    public partial class Scout : SubMenuCommon
    {
        /// <summary>
        /// 特定のスカウトを直接ねらう
        /// </summary>
        private sealed partial class Select : IScout
        {
        }

        private interface IScout
        {
            Scout root { get; set; }
            void awake();
            void init();
            void backAction();
            void terminate();
            /// <summary>
            /// Each step returns a non-generic IEnumerator, so it can run as a Unity coroutine and
            /// yield across frames.
            /// </summary>
            System.Collections.IEnumerator actIn();
            System.Collections.IEnumerator uiIn();
            System.Collections.IEnumerator mainProcess();
            System.Collections.IEnumerator uiOut();
            System.Collections.IEnumerator actOut();
        }


        // 演出の段階（Effect._nowEffect）
        private enum kEffect
        {
        }

        // アニメーターのパラメータ名
        private static class kAnimationNameConstant
        {
            public const string kParamSelectCursor = "SelectCursor";   // 種類ボタンのカーソル
        }

        // スカウト種類
        private enum ScoutType
        {
            /// <summary>
            /// Values are explicit and start at 1, so no member equals the default value 0.
            /// </summary>
            _kNormal        = 1,			// ノーマル
            _kRoyal         = 2,			// プレミアム
            _kPremium       = 3,			// スペシャル
            _kEvent         = 4,			// イベント
            _kTutorial      = 5,            // チュートリアル
            _kBadge         = 6,			// ピース
            _kStepup        = 7,			// 確率アップ
            _kCrown			= 99,		// クラウン	
        }

        // 表示スカウト種類
        private enum SelectView
        {
            /// <summary>
            /// Implicit values run 0 to 4 and do not line up with ScoutType: _kPremium is 1 here,
            /// but ScoutType._kPremium is 3.
            /// </summary>
            _kNormal,       // ノーマル
            _kPremium,		// プレミアム
            _kSpecial,      // スペシャル
            _kEvent,		// イベント
            _kRecommend,    // おすすめ
        }

        // 消費データ
        private enum ScoutConsumptionType
        {
            kDisc      = 1,     // ノーマルスカウト/レア（ディスク）
            kTicket    = 2,     // プレミアムスカウト（チケット）
            kPoint     = 3,     // スペシャルスカウト（ポイント）
            kBadge     = 4,     // クレジット（メダル）
            kPaidDisk  = 5,     // 有償スカウト（有料ディスク）
            /// <summary>
            /// Crown is 6 here but 99 in ScoutType, so the two enums cannot be converted into each
            /// other by value.
            /// </summary>
            kCrown	                 = 6,	// クラウン 
        }
        
        
        // シーン
        private enum kScene
        {
            kSelect,  // 選択
            kEffect,  // アフターエフェクト
            kGetList, // 獲得リスト
            kConfirmList, // 確認リスト
            kCardInfo, // カード情報
            kConfirmInfo, // 確認情報
            /// <summary>
            /// Declared last, kDefault has value 6, while the default value 0 belongs to kSelect.
            /// </summary>
            kDefault, // 初期化
        }
    }
}
