/*
 * Declares the MenuGameObject handles of the 2017 April Fool title variant, with its particle
 * systems gathered in a single list rather than separate fields. subStart calls aprilFool2017Init
 * and ObjectAnimReset calls aprilFool2017AnmReset for this variant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{
    public partial class Title : IchuFramework
    {
        /// <summary>
        /// エイプリルフール2017.
        /// </summary>
        private MenuGameObject _af2017kumaTitleLogo; // える君タイトルロゴ
        private MenuGameObject _af2017OldKumaBg;          // 正常時タイトル背景
        private MenuGameObject _af2017KumaBg;             // 異変時タイトル背景
        private MenuGameObject _af2017StarLogoEF;         // スターロゴエフェクト
        private MenuGameObject _af2017TitleLogo;          // タイトルロゴ関連
        private MenuGameObject _af2017BaseBgModel;        // ベース背景モデルアニメコンポーネント
        private MenuGameObject _af2017BreakEf;            // ストーリートリガー用ロゴモデルアニメコンポーネント
        private MenuGameObject _af2017TouchAnm;           // タッチアニメーションコンポーネント
        private MenuGameObject _af2017ZalrariaLogoAnm;       // リベルロゴアニメーションコンポーネント

        private List<ParticleSystem> _af2017Particle;     // エイプリルフール2017用エフェクトのパーティクル（停止用）
    }
}
