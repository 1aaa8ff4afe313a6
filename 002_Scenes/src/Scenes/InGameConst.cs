/// <summary>
/// InGameの定数関連
/// </summary>

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;
namespace Scenes
{
	namespace InGame
	{
		//------------------------------
		// Type

		// 判定用
		public static class InGameConst
		{
			/// <summary>
			/// Numbered from kPush at 0 in declaration order, so kWait is 1 and kEnd is 2.
			/// </summary>
			public enum Type
			{
				kPush = 0,				// 通常判定βなし
				kWait,
				kEnd,
			}

			// 判定
			public enum Judge
			{
				/// <summary>
				/// Values rise from kMiss at 0 to kPerfect at 4, so the order runs from worst to
				/// best, and a grade inserted mid-list would renumber every grade after it.
				/// </summary>
				kMiss = 0,
				kBad,
				kGood,
				kGreat,
				kPerfect
			}

			// ドラム場所
			public enum Position
			{
				/// <summary>
				/// The four lanes take 0 to 3, one per drum, so kNone lands on 4, equal to
				/// FINGER_MAX.
				/// </summary>
				kLeftOut = 0,
				kLeftIn,				// 中左
				kRightIn,				// 中右
				kRightOut,
				kNone,					// なし(他雛形)
			}

			// カード情報Key
			public enum cardInfoKey
			{
				/// <summary>
				/// Fifteen keys, numbered from kCardID at 0 to kFriend at 14 in declaration order.
				/// </summary>
				kCardID = 0,
				kChrID,
				kVariation,
				kCardType,
				kSkillID,
				kLeaderSkillID,
				kBaseCool,
				kBasePop,
				kBaseWild,
				kRarity,
				kGroupID,
				kToughness,
				kIntimacy,
				kIntimacyMax,
				kFriend,
			}

			// CONTINUE一連
			public enum ContinueStatus
			{
				/// <summary>
				/// Runs 0 to 7 in declaration order, with kIdle first and kFinish last.
				/// </summary>
				kIdle = 0,												// コンティニューなし
				kFirst,													// 一回目押され
				kSecond,												// 二回目押され
				kContinue,												// コンティニューさせる
				kCountDown,												// カウントダウン
				kPause,													// PAUSE
				kLift,													// 落ちてくる
				kFinish,												// 終了
			}

			// 実況タイプ
			public enum JackType
			{
				kNone,
				kFirst,
				kSecond
			}

			// マニアックタイプ（ConstManager.kManiacType*の値）
			public enum ManiacType : byte
			{
				/// <summary>
				/// Each member takes the value of a ConstManager constant, so those constants must
				/// be compile-time values that fit in a byte; two equal constants would make two
				/// names share one value.
				/// </summary>
				kNormal		= Scenes.Common.ConstManager.kManiacTypeDefault,
				kMirror		= Scenes.Common.ConstManager.kManiacTypeMirror,
				kDifferent	= Scenes.Common.ConstManager.kManiacTypeCrossMirror,
				kDangerous	= Scenes.Common.ConstManager.kManiacTypeDangerous,
				kPerfect	= Scenes.Common.ConstManager.kManiacTypePerfect,
				kBlindHigh	= Scenes.Common.ConstManager.kManiacTypeBlindHigh,
				kBlindLow	= Scenes.Common.ConstManager.kManiacTypeBlindLow,
				kBlindMove	= Scenes.Common.ConstManager.kManiacTypeBlindMove,
				kJackYanai	= Scenes.Common.ConstManager.kManiacTypeSpeed,	// スピード変更のみ（マニアック扱いしない）
			}

			// スキル発動状態
			public enum SkillIgnition
			{
				/// <summary>
				/// Numbered 0 to 3 in declaration order: none, ignition, running, finished.
				/// </summary>
				kNone,					// スキルなし
				kIgnition,				// 点火
				kRun,					// 発動中
				kFinish,				// 終了
			}

			// 演出開始前で分ける
			public enum StartEffectStep
			{
				/// <summary>
				/// Numbered 0 to 3 in declaration order.
				/// </summary>
				kMusicInfoIn = 0,
				kMusicInfoOut,
				kPreInit,
				kMusicInfoEnd,
			}

			/// <summary>
			/// 進行ステップ
			/// </summary>
			public enum Step
			{
				/// <summary>
				/// Members number upward from kPrepare at 0, but kNone sits mid-list at 21, so it
				/// is not the highest value; the kJack steps and kCountDownFromPause follow at 22
				/// to 32.
				/// </summary>
				kPrepare = 0,												// ccbやステ画像等の読み込み待ち
				kInit,														// 初期化
				kReadEffect,												// 演出本ファイル読込待ち
				kFadeWait,													// フェード上がるの待ち
				kFadeIn,													// フェードイン完了待ち
				kUseLp,														// Lp読み込み待ち
				kStartEffect,												// 開始演出
				kGroupSkillIgnition,										// グループスキル点火
				kSoundInit,													// 音の初期設定
				kPlay,														// プレイ中
				kPlayEnd,													// プレイエンド
				kContinue,													// コンティニュー中
				kPause,														// PAUSE
				kGameFaild,													// ゲーム失敗
				kGameSuccess,												// ゲーム成功
				kMoveFade,													// フェードアウト
				kEndRequest,												// 終了リクエスト
				kRemoveScene,												// シーン削除
				kAbortScene,												// 中断した時のシーン削除
				kResultWait,												// リザルト表示待ち
				kResultFade,												// リザルトフェード
				kNone,														// 空
				kJackStep,													// 実況ステップ
				kJackMonitorWait,											// モニター出るのを待つ
				kJackChrIn,													// キャラのイン演出
				kJackTalk,													// セリフ演出
				kJackChrOut,												// キャラのアウト演出
				kJackStart,													// 2回目開始撮りなおし
				kJackSecondWait,											// 2回目開始撮り直し
				kJackSecondStepChange,										// 2回目のステップ区切りまで
				kJackMonitor,												// ジャッジ中 移動or拡大or回転 完了
				kJackWait,													// ジャッジ中 ドラム表示完了待ち
				kCountDownFromPause,										// PAUSE解除カウントダウン
			}

			// 同時に判定する指の数（レーン数）
			public const int FINGER_MAX = 4;

			// リクエストタイプ
			public const byte kRequestTypeContinue = 1;						// コンティニュー時のリクエスト
			/// <summary>
			/// With kRequestTypeContinue, the request types run 1 to 3, so no request type uses 0.
			/// </summary>
			public const byte kRequestTypeInterruption = 2;					// 途中離脱の場合
			public const byte kRequestTypeGiveUp = 3;						// ゲーム中断の場合
		}

		/// <summary>
		/// ステージコントローラインターフェイス
		/// </summary>
		public interface IStageController
		{
			// パーツの宣言
			Animator motion
			{
				get;
				set;
			}
			
			Animator color
			{
				get;
				set;
			}
			
			Animator tex
			{
				get;
				set;
			}
			
			Animator action
			{
				get;
				set;
			}
			
			Animator move
			{
				get;
				set;
			}

			ObjectHide hide
			{
				get;
				set;
			}

			// 単方向のコルーチンからマルチに変更
			IEnumerator ratorDisabled
			{
				get;
				set;
			}

			bool addRator
			{
				get;
				set;
			}

			bool isRator
			{
				get;
				set;
			}

			void add( string param_ );
			/// <summary>
			/// Returns an IStageController, so further calls such as clear() can be chained on the
			/// result.
			/// </summary>
			IStageController play();
			void clear();
		}
	} // InGame
} // Scenes
