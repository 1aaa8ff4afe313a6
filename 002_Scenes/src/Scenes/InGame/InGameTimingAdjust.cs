using UnityEngine;
using Scenes.Common;
using Common.Util;
using Scenes.Menu;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Scenes.InGame
{
public partial class InGameMain
{
	private partial class InGameTimingAdjust : InGameInheritance , IInGameMain
	{
		private partial class InGameTimingAdjustWindow
		{
			private enum eStep
			{
				kNone,
				kResult,       //  〜 リザルト表示
				kResultAfter,  // リザルト中（キャンセル、リトライが押せる）
				kCancelConfirm,// キャンセル確認ウインドウ
				kRetryConfirm, // リトライ確認ウインドウ
				kEntry,        // 登録実行中
				kAutoAdjustConfirm, // 自動調整確認画面
				kAutoAdjustEnd,     // 自動調整反映処理短縮
				kWait,         // タイムアウト防止
				kFinish,       // 終了フラグ
			}

			public enum retType
			{
				kNone,
				kConfirm,
				kRetry,
				kRemove,
			}
			private struct windowBody
			{
                public string body;
                public GameObject pref;
			}

		}

		private enum eAdjustStep
		{
			kPrepare,
			kInit,
			kFade,
			kPlayMetor,
			kAdjustPlay,
			kResult,
			kAutoAdjust,
			kRator,
			kNone
		}

	}
}
}
