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

		private void aprilFoolInit()
		{
			// The April Fool parts share their paths with other seasonal sets, such as the
			// Title_Touch_Anm and Title_Bg_Anm used by Sengoku. More than one MenuGameObject can
			// therefore control the same object.
			_aprilLogoAnm		= new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm", new List<string>(){TitleConst.kAprilLogoIn, TitleConst.kAprilLogoOn});
			_aprilBgAnm			= new MenuGameObject("Title/Title_Anchor_Top/Title_Bg_Anm", new List<string>(){TitleConst.kAprilBgIn, TitleConst.kAprilBgOn});
			_aprilTouchAnm		= new MenuGameObject("Title/Title_Anchor_Bottom/Title_Touch_Anm", new List<string>(){TitleConst.kAprilTouchIn, TitleConst.kAprilTouchOff, TitleConst.kAprilTouchOn, TitleConst.kAprilTouchOut});

			// The star animation only has an In clip listed, but the reset still plays "Off" on
			// it.
			_aprilStar			= new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star", new List<string>(){TitleConst.kAprilStarIn});
			_aprilStarPT01		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_RingPT01").GetComponent<ParticleSystem>();
			_aprilStarPT02		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_RingPT02").GetComponent<ParticleSystem>();
			_aprilStarPT03		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_RingPT03").GetComponent<ParticleSystem>();
			_aprilStarA01		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_Ring_RingA01").GetComponent<ParticleSystem>();
			_aprilStarA02		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_Ring_RingA02").GetComponent<ParticleSystem>();

			_aprilLogoEffect	= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm");
			_aprilRingB03		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_Ring_RingB03").GetComponent<ParticleSystem>();
			// This field is named RingA03, but it is found at the RingA02 node under
			// Ctrl_LogoEffect.
			_aprilRingA03		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_Ring_RingA02").GetComponent<ParticleSystem>();
			_aprilRingPT		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_RingPT").GetComponent<ParticleSystem>();
			_aprilRingPT2		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_RingPT2").GetComponent<ParticleSystem>();
			_aprilRingPT3		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_RingPT3").GetComponent<ParticleSystem>();
		}

		private void aprilFoolAnmReset()
		{
			_aprilLogoAnm.play("Off", null);
			_aprilBgAnm.play("Off", null);
			_aprilTouchAnm.play("Off", null);
			_aprilStar.play("Off", null);
			// Here Stop runs before the time is rewound, which is the reverse of the order used in
			// ObjectAnimReset.
			_aprilStarPT01.Stop();
			_aprilStarPT01.time = 0;
			_aprilStarPT02.Stop();
			_aprilStarPT02.time = 0;
			_aprilStarPT03.Stop();
			_aprilStarPT03.time = 0;
			_aprilStarA01.Stop();
			_aprilStarA01.time = 0;
			_aprilStarA02.Stop();
			_aprilStarA02.time = 0;
			_aprilRingB03.Stop();
			_aprilRingB03.time = 0;
			_aprilRingA03.Stop();
			_aprilRingA03.time = 0;
			_aprilRingPT.Stop();
			_aprilRingPT.time = 0;
			_aprilRingPT2.Stop();
			_aprilRingPT2.time = 0;
			_aprilRingPT3.Stop();
			_aprilRingPT3.time = 0;
		}
    }
}
