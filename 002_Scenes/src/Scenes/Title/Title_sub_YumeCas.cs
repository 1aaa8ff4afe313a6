/*
 * Declares the objects of the YumeCas title variant: animated background, spotlight, character,
 * touch, logo and two star elements, plus effect objects. subStart calls yumeCasInit and
 * ObjectAnimReset calls yumeCasReset for it.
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
        /// 金賞演出用の情報群
        /// </summary>
        private MenuGameObject _yumeCasBgAnm;
        private MenuGameObject _yumeCasSpotAnm;
        private MenuGameObject _yumeCasChrAnm;
        private MenuGameObject _yumeCasTouchAnm;
        private MenuGameObject _yumeCasZalrariaLogoAnm;
        private MenuGameObject _yumeCasLogoAnm;
        private MenuGameObject _yumeCasStar01Anm;
        private MenuGameObject _yumeCasStar02Anm;
        private GameObject _yumeCasPaperBomGameObject;
        private GameObject _yumeCasStarLogoEF01GameObject;
        private GameObject _yumeCasStarLogoEF02GameObject;
        private GameObject _yumeCasEffectCrossGameObject;
        /// <summary>
        /// Particle systems of this variant gathered in one list rather than separate fields.
        /// </summary>
        private List<ParticleSystem> _yumeCasParticle;
    }
}
