/*
 * Declares the objects of the April Fool title variant: animated logo, background, touch and star
 * elements plus particle systems. subStart calls aprilFoolInit and ObjectAnimReset calls
 * aprilFoolAnmReset for it.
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
		/// エイプリルフール.
		/// </summary>
		private MenuGameObject _aprilLogoAnm;
		private MenuGameObject _aprilBgAnm;
		private MenuGameObject _aprilTouchAnm;
		private MenuGameObject _aprilStar;
		private GameObject _aprilStarEffect;
		private GameObject _aprilLogoEffect;
		/// <summary>
		/// These ten particle fields mirror the normal title's star and ring systems one for one
		/// (PT01 to PT03, A01, A02, B03, A03, PT, PT2, PT3).
		/// </summary>
		private ParticleSystem _aprilStarPT01;
		private ParticleSystem _aprilStarPT02;
		private ParticleSystem _aprilStarPT03;
		private ParticleSystem _aprilStarA01;
		private ParticleSystem _aprilStarA02;
		private ParticleSystem _aprilRingB03;
		private ParticleSystem _aprilRingA03;
		private ParticleSystem _aprilRingPT;
		private ParticleSystem _aprilRingPT2;
		private ParticleSystem _aprilRingPT3;
    }
}
