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
		
		private void sengokuInit()
		{
			// The character, sakura drop and collaboration effects are found under TopLeft3d. The
			// logo, star and plum effects are found under LeftTop3d.
			_sengokuChrAnm 		= new MenuGameObject("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm", new List<string>(){TitleConst.kSengokuChrIn, TitleConst.kSengokuChrOn});
			_sengokuBgAnm  		= new MenuGameObject("Title/Title_Anchor_Top/Title_Bg_Anm", new List<string>(){TitleConst.kSengokuBgIn, TitleConst.kSengokuBgOn});
			_sengokuTouchAnm  	= new MenuGameObject("Title/Title_Anchor_Bottom/Title_Touch_Anm", new List<string>(){TitleConst.kSengokuTouchIn, TitleConst.kSengokuTouchOff, TitleConst.kSengokuTouchOn, TitleConst.kSengokuTouchOut});
			_sengokuLogoAnm  	= new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm", new List<string>(){TitleConst.kSengokuLogoIn, TitleConst.kSengokuLogoOn});
			// The star and plum logo list only an In clip. Their reset still calls "Off".
			_sengokuStar	 	= new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm", new List<string>(){TitleConst.kSengokuStarIn});
			_sengokuPlumLogo 	= new MenuGameObject("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm", new List<string>(){TitleConst.kSengokuPlumLogoIn});
	
			_sengokuDropSakuraEffect 	= UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_DropSakura");
			_sengokuCollaboEffect		= UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_Collabo");
			_sengokuLogoEffect			= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm/TitleEF_Logo_Pre");
			_sengokuPlumLogoEffect		= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect");
			_sengokuStarEffect			= UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_Star");


			_collaboRingB03 = UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_Collabo/TitleEF_Ring_RingB03").GetComponent<ParticleSystem>();
			_collaboRingA03 = UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_Collabo/TitleEF_Ring_RingA03").GetComponent<ParticleSystem>();
			_collaboRingPT = UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_Collabo/TitleEF_RingPT").GetComponent<ParticleSystem>();
			_collaboRingPT2 = UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_Collabo/TitleEF_RingPT2").GetComponent<ParticleSystem>();
			_collaboRingPT3 = UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_Collabo/TitleEF_RingPT3").GetComponent<ParticleSystem>();

			_logoRingB03 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm/TitleEF_Logo_Pre/TitleEF_Ring_RingB03").GetComponent<ParticleSystem>();
			_logoRingA03 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm/TitleEF_Logo_Pre/TitleEF_Ring_RingA03").GetComponent<ParticleSystem>();
			_logoRingPT = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm/TitleEF_Logo_Pre/TitleEF_RingPT").GetComponent<ParticleSystem>();
			_logoRingPT2 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm/TitleEF_Logo_Pre/TitleEF_RingPT2").GetComponent<ParticleSystem>();
			_logoRingPT3 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Anm/TitleEF_Logo_Pre/TitleEF_RingPT3").GetComponent<ParticleSystem>();

			// The plum rings share their nodes with the April Fool logo ring fields. Both resets
			// therefore stop the same particle systems.
			_plumRingPT01 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_RingPT").GetComponent<ParticleSystem>();
			_plumRingPT02 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_RingPT2").GetComponent<ParticleSystem>();
			_plumRingPT03 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_LogoEffect_Anm/Ctrl_LogoEffect/TitleEF_RingPT3").GetComponent<ParticleSystem>();

			_starRingPT01 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_Star/TitleEF_RingPT").GetComponent<ParticleSystem>();
			_starRingPT02 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_Star/TitleEF_RingPT2").GetComponent<ParticleSystem>();
			_starRingPT03 = UnityEngine.GameObject.Find("Title/Title_Anchor_LeftTop3d/Title_Logo_Star_Anm/Title_Star/TitleEF_Star/TitleEF_RingPT3").GetComponent<ParticleSystem>();

			_dropSakura = UnityEngine.GameObject.Find("Title/Title_Anchor_TopLeft3d/Title_StoryChar_Position/Title_StoryChar_Anm/Title_SengokuCollabo_Effect_Plefab/TitleEF_PT_MA01_DropSakura/TitleEF_Ring_Sakura").GetComponent<ParticleSystem>();
		}
		
		private void sengokuAnmReset()
		{
			_sengokuChrAnm.play("Off", null);
			_sengokuBgAnm.play("Off", null);
			_sengokuTouchAnm.play("Off", null);
			_sengokuLogoAnm.play("Off", null);
			_sengokuStar.play("Off", null);
			_sengokuPlumLogo.play("Off", null);

			// The effect roots are switched off before the particles are stopped and rewound.
			_sengokuDropSakuraEffect.SetActive(false);
			_sengokuCollaboEffect.SetActive(false);
			_sengokuLogoEffect.SetActive(false);
			_sengokuPlumLogoEffect.SetActive(false);
			_sengokuStarEffect.SetActive(false);

			// Every particle is stopped first, and only then are all the times rewound to 0 in a
			// second pass.
			_collaboRingB03.Stop();
			_collaboRingA03.Stop();
			_collaboRingPT.Stop();
			_collaboRingPT2.Stop();
			_collaboRingPT3.Stop();

			_logoRingB03.Stop();
			_logoRingA03.Stop();
			_logoRingPT.Stop();
			_logoRingPT2.Stop();
			_logoRingPT3.Stop();

			_plumRingPT01.Stop();
			_plumRingPT02.Stop();
			_plumRingPT03.Stop();

			_starRingPT01.Stop();
			_starRingPT02.Stop();
			_starRingPT03.Stop();

			_dropSakura.Stop();

			_collaboRingB03.time = 0;
			_collaboRingA03.time = 0;
			_collaboRingPT.time = 0;
			_collaboRingPT2.time = 0;
			_collaboRingPT3.time = 0;

			_logoRingB03.time = 0;
			_logoRingA03.time = 0;
			_logoRingPT.time = 0;
			_logoRingPT2.time = 0;
			_logoRingPT3.time = 0;

			_plumRingPT01.time = 0;
			_plumRingPT02.time = 0;
			_plumRingPT03.time = 0;

			_starRingPT01.time = 0;
			_starRingPT02.time = 0;
			_starRingPT03.time = 0;

			_dropSakura.time = 0;
		}
    }
}
