/*
 * Declares the objects of the Sengoku collaboration title variant: animated character, background,
 * touch, logo, star and plum logo elements, five effect roots and their particle systems. subStart
 * calls sengokuInit and ObjectAnimReset calls sengokuAnmReset for it.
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
		/// 戦国コラボ.
		/// </summary>
		private MenuGameObject _sengokuChrAnm;
		private MenuGameObject _sengokuBgAnm;
		private MenuGameObject _sengokuTouchAnm;
		private MenuGameObject _sengokuLogoAnm;
		private MenuGameObject _sengokuStar;
		private MenuGameObject _sengokuPlumLogo;

		private GameObject _sengokuDropSakuraEffect;
		private GameObject _sengokuCollaboEffect;
		private GameObject _sengokuLogoEffect;
		private GameObject _sengokuPlumLogoEffect;
		private GameObject _sengokuStarEffect;
		/// <summary>
		/// The collabo and logo groups each repeat the normal title's five ring names (B03, A03,
		/// PT, PT2, PT3). The plum and star groups have three PT systems each, and falling sakura
		/// is a single system.
		/// </summary>
		private ParticleSystem _collaboRingB03;
		private ParticleSystem _collaboRingA03;
		private ParticleSystem _collaboRingPT;
		private ParticleSystem _collaboRingPT2;
		private ParticleSystem _collaboRingPT3;
		private ParticleSystem _logoRingB03;
		private ParticleSystem _logoRingA03;
		private ParticleSystem _logoRingPT;
		private ParticleSystem _logoRingPT2;
		private ParticleSystem _logoRingPT3;
		private ParticleSystem _plumRingPT01;
		private ParticleSystem _plumRingPT02;
		private ParticleSystem _plumRingPT03;
		private ParticleSystem _starRingPT01;
		private ParticleSystem _starRingPT02;
		private ParticleSystem _starRingPT03;
		private ParticleSystem _dropSakura;
    }
}
