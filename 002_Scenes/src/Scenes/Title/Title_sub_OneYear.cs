/*
 * Declares the objects of the one-year title variant. These are animated character, background,
 * logo, message, touch and panel elements, four star logos each paired with a star logo effect,
 * eight numbered effect objects, a logo gate effect, and a particle list. It also holds voice path
 * and file name strings for the character voice this variant plays. ObjectAnimReset calls
 * OneYearAnmReset for this variant.
 */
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
        /// OneYear演出用の情報群
        /// </summary>
        private MenuGameObject _oneYearChrAnm;                                              // キャラクターアニメーションコンポーネント

        /// <summary>
        /// The background is the only MenuGameObject in this group without its own note; it is
        /// declared alongside the character animation.
        /// </summary>
        private MenuGameObject _oneYearBgAnm;
        private MenuGameObject _oneYearIchuLogo;                                            // いちロゴアニメーションコンポーネント
        private MenuGameObject _oneYearMessage;                                             // メッセージをアニメーションコンポーネント
        private MenuGameObject _oneYearTouch;                                               // タッチアニメーションコンポーネント
        private MenuGameObject _oneYearZalrariaLogoPanel;                                      // 演出ロゴパネルアニメーションコンポーネント
        /// <summary>
        /// The four star logo objects line up by number with the four star logo effect handles that
        /// follow (01 with 01, and so on).
        /// </summary>
        private GameObject _oneYearStarLogo01GameObject;                                    // OneYear用スターロゴ01
        private GameObject _oneYearStarLogo02GameObject;                                    // OneYear用スターロゴ02
        private GameObject _oneYearStarLogo03GameObject;                                    // OneYear用スターロゴ03
        private GameObject _oneYearStarLogo04GameObject;                                    // OneYear用スターロゴ04
        private MenuGameObject _oneYearStarLogoEF01;                                        // スターロゴエフェクト01
        private MenuGameObject _oneYearStarLogoEF02;                                        // スターロゴエフェクト02
        private MenuGameObject _oneYearStarLogoEF03;                                        // スターロゴエフェクト03
        private MenuGameObject _oneYearStarLogoEF04;                                        // スターロゴエフェクト04
        private List<ParticleSystem> _oneYearParticle;                                      // 一年エフェクトのパーティクル（停止用）
        /// <summary>
        /// Eight plain GameObjects numbered 01 to 08; unlike the MenuGameObject fields they carry
        /// no animation name list.
        /// </summary>
        private GameObject _oneYearEffect01GameObject;                                      // エフェクト01
        private GameObject _oneYearEffect02GameObject;                                      // エフェクト02
        private GameObject _oneYearEffect03GameObject;                                      // エフェクト03
        private GameObject _oneYearEffect04GameObject;                                      // エフェクト04
        private GameObject _oneYearEffect05GameObject;                                      // エフェクト05
        private GameObject _oneYearEffect06GameObject;                                      // エフェクト06
        private GameObject _oneYearEffect07GameObject;                                      // エフェクト07
        private GameObject _oneYearEffect08GameObject;                                      // エフェクト08
        private GameObject _oneYearEffectLogo;                                              // ロゴゲートエフェクト
        /// <summary>
        /// The current path and file name are kept alongside the previous file name, so the voice
        /// last used can be told apart from the next.
        /// </summary>
        private string _oneYearCurrentVoicePath;                                            // 演出用キャラボイスファイルパス
        private string _oneYearCurrentVoiceFileName;                                        // 演出用キャラボイスファイル名
        private string _oneYearBeforeVoiceFileName;                                         // 演出用キャラボイスファイル名(前回)
    }
}
