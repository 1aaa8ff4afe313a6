/*
 * Declares the objects of the two-year title variant. These are animated character, base, flour,
 * logo, mask, message, touch, panel and star elements, a list of rose animations, three effect
 * objects, a face object and a particle list. ObjectAnimReset calls TwoYearAnmReset for this
 * variant.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{
    /// <summary>
    /// 2周年演出用コンポーネント
    /// </summary>
    public partial class Title : IchuFramework
    {
        /// <summary>
        /// 2周年演出用の情報群
        /// </summary>
        private MenuGameObject _twoYearAllChrAnm;                // キャラクター全員
        private GameObject _twoYearAllChrAnmRoot;
        /// <summary>
        /// The roses are kept as a list of animated elements, with _twoYearAllRoseAnm holding a
        /// separate GameObject beside them.
        /// </summary>
        private List<MenuGameObject> _twoYearRoseList;            // 花見ローズ
        private GameObject _twoYearAllRoseAnm;
        private MenuGameObject _twoYearBase01Anm;
        private MenuGameObject _twoYearEffFlourAnm;
        private MenuGameObject _twoYearIchuLogoAnm;
        private MenuGameObject _twoYearMaskBgAnm;
        private MenuGameObject _twoYearMessageAnm;
        private MenuGameObject _twoYearTouchAnm;
        private MenuGameObject _twoYearZalrariaLogoPanelAnm;       // タイトルロゴエフェクトアニメーションコンポーネント
        private MenuGameObject _twoYearStarAnm;                 // タイトルロゴアニメーションコンポーネント
        private List<ParticleSystem> _twoYearParticle;          // 二周年用エフェクトのパーティクル（停止用）

        private GameObject _twoYearDropRoseEFGameObject;        // 落下花びら
        private GameObject _twoYearEffStarGameObject;           // タイトルロゴキラキラゲームオブジェクト
        private GameObject _twoYearEffectLogoGameObject;        // タイトルロゴゲートパーティクル

        /// <summary>
        /// Holds the voice cue of the character that acted during the two-year display.
        /// </summary>
        private string _twoYearCueId;                           // 2周年演出時に行動したキャラ音声

        private GameObject _twoYearFaceGameObject;
    }
}
