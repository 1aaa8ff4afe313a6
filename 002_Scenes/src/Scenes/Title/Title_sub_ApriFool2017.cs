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

        /// <summary>
        /// エイプリルフール2017演出用初期化
        /// </summary>
        private void aprilFool2017Init()
        {
            // 新要素
            _af2017kumaTitleLogo    = new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_Position/Title_Kuma_Anm", new List<string>() { TitleConst.kAf2017LogoIn, TitleConst.kAf2017LogoOff });
            // Title_Bg is also driven by _titleBg and _oneYearBgAnm, so the 2017 background clips
            // play on that shared object.
            _af2017OldKumaBg        = new MenuGameObject("Title/Title_Anchor_Top/Title_Bg", new List<string>() { TitleConst.kAf2017BgIn, TitleConst.kAf2017BgOn });
            // The Kuma background ends with its Fin clip instead of an Off clip, but its reset
            // still plays "Off".
            _af2017KumaBg           = new MenuGameObject("Title/Title_Anchor_Top/Title_Bg_Kuma", new List<string>() { TitleConst.kAf2017BgKumaIn, TitleConst.kAf2017BgKumaFin });
            _af2017StarLogoEF       = new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_LogoEF_Position/Title_LogoEF_Anm/Title_LogoEF_Star", new List<string>() { TitleConst.kAf2017KumaLogoEfIn, TitleConst.kAf2017KumaLogoEfOff });

            // 踏襲
            _af2017TitleLogo        = new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_Position/Title_Logo_Anm", new List<string>() { TitleConst.kAf2017TitleLogoIn, TitleConst.kAf2017TitleLogoOff });
            _af2017BaseBgModel      = new MenuGameObject("Title/Title_Anchor_Top/Title_Base_Position/Title_Base_Anm", new List<string>() { TitleConst.kAf2017BgBaseIn, TitleConst.kAf2017BgBaseOff });
            _af2017BreakEf          = new MenuGameObject("Title/Title_Anchor_LeftTop3d_Negative/TitleEF_Position/TitleEF_Anm", new List<string>() { TitleConst.kAf2017BreakEfIn, TitleConst.kAf2017BreakEfOff });
            _af2017TouchAnm         = new MenuGameObject("Title/Title_Anchor_Bottom/Title_Touch_Anm", new List<string>() { TitleConst.kAf2017TouchIn, TitleConst.kAf2017TouchOff, TitleConst.kAf2017TouchOn, TitleConst.kAf2017TouchOut });
            _af2017ZalrariaLogoAnm     = new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Banner_VP", new List<string>() { TitleConst.kAf2017ZalrariaLogoIn, TitleConst.kAf2017ZalrariaLogoOff });
            AprilFool2017EffectInitialize();
        }

        /// <summary>
        /// エイプリルフール2017エフェクトパーティクル初期化
        /// </summary>
        private void AprilFool2017EffectInitialize()
        {
            _af2017Particle = new List<ParticleSystem>();
            // This collects the same direct children as the other seasonal particle lists.
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _af2017Particle.Add(Child.GetComponent<ParticleSystem>());
            }
        }

        /// <summary>
        /// エイプリルフール2017演出アニメをリセット
        /// </summary>
        private void aprilFool2017AnmReset()
        {
            _af2017kumaTitleLogo.play("Off", null);           
            _af2017OldKumaBg.play("Off", null);               
            _af2017KumaBg.play("Off", null);                  
            _af2017StarLogoEF.play("Off", null);              

            
            _af2017TitleLogo.play("Off", null);               
            _af2017BaseBgModel.play("Off", null);             
            _af2017BreakEf.play("Off", null);                 
            _af2017TouchAnm.play("Off", null);                
            _af2017ZalrariaLogoAnm.play("Off", null);            
            // Each particle system is rewound to 0 and then stopped, the same order as the other
            // list-based resets.
            foreach (var __Seek in _af2017Particle)
            {
                __Seek.time = 0;
                __Seek.Stop();
            }
        }
    }
}
