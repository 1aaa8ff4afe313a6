/*
 * Drives the title screen's sengoku intro and outro and resets the one-year title's state, all as
 * methods of the partial Title class that share its fields. sengokuTitleStartProcess restarts the
 * title BGM and waits for sengokuObjectDestroy to clear any earlier instances. It then creates the
 * sengoku prefabs one per frame, wraps them in MenuGameObject animators, caches their particle
 * systems and plays the "In" animations. sengokuTitleEndProcess and sengokuButtonEndProcess play
 * "Out" animations on those same fields, so the start process must have run first. sengokuAnmReset
 * and OneYearAnmReset put objects back to "Off" and stop particles without destroying anything,
 * while OneYearInit only clears references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Menu;
using Scenes.Common;

namespace Scenes.Title
{
	public partial class Title : IchuFramework
	{
		#region 戦国 アニメーション

		/// <summary>
		/// 戦国 アニメーションリセット
		/// </summary>
		private void sengokuAnmReset()
		{
			// Every block checks both the wrapper and its gameObj, so this reset can run before
			// sengokuTitleStartProcess has built the objects, or after their GameObjects were
			// destroyed (a destroyed Unity object compares equal to null).
			if(_sengokuChrAnm != null && _sengokuChrAnm.gameObj != null)
			{
				_sengokuChrAnm.play("Off");
				// Only the character and the star are also deactivated; the background, touch,
				// logo and plum wrappers stay active in their Off pose.
				_sengokuChrAnm.gameObj.SetActive(false);
			}

			if(_sengokuBgAnm != null && _sengokuBgAnm.gameObj != null)
			{
				_sengokuBgAnm.play("Off");
			}

			if(_sengokuTouchAnm != null && _sengokuTouchAnm.gameObj != null)
			{
				_sengokuTouchAnm.play("Off");
			}

			if(_sengokuLogoAnm != null && _sengokuLogoAnm.gameObj != null)
			{
				_sengokuLogoAnm.play("Off");
			}

			if(_sengokuStar != null && _sengokuStar.gameObj != null)
			{
				_sengokuStar.play("Off");
				_sengokuStar.gameObj.SetActive(false);
			}

			if(_sengokuPlumLogo != null && _sengokuPlumLogo.gameObj != null)
			{
				_sengokuPlumLogo.play("Off");
			}

			if(_sengokuDropSakuraEffect != null)
			{
				_sengokuDropSakuraEffect.SetActive(false);
			}

			// Each cached particle system has its playback time set back to 0 and is then stopped.
			// These are children of the effect prefabs created in sengokuTitleStartProcess, so the
			// null checks cover the case where that method has not run yet.
			if(_collaboRingB03 != null)
			{
				_collaboRingB03.time = 0f;
				_collaboRingB03.Stop();
			}
			if(_collaboRingA03 != null)
			{
				_collaboRingA03.time = 0f;
				_collaboRingA03.Stop();
			}
			if(_collaboRingPT != null)
			{
				_collaboRingPT.time = 0f;
				_collaboRingPT.Stop();
			}
			if(_collaboRingPT2 != null)
			{
				_collaboRingPT2.time = 0f;
				_collaboRingPT2.Stop();
			}
			if(_collaboRingPT3 != null)
			{
				_collaboRingPT3.time = 0f;
				_collaboRingPT3.Stop();
			}
			if(_logoRingB03 != null)
			{
				_logoRingB03.time = 0f;
				_logoRingB03.Stop();
			}
			if(_logoRingA03 != null)
			{
				_logoRingA03.time = 0f;
				_logoRingA03.Stop();
			}
			if(_logoRingPT != null)
			{
				_logoRingPT.time = 0f;
				_logoRingPT.Stop();
			}
			if(_logoRingPT2 != null)
			{
				_logoRingPT2.time = 0f;
				_logoRingPT2.Stop();
			}
			if(_logoRingPT3 != null)
			{
				_logoRingPT3.time = 0f;
				_logoRingPT3.Stop();
			}
			if(_plumRingPT01 != null)
			{
				_plumRingPT01.time = 0f;
				_plumRingPT01.Stop();
			}
			if(_plumRingPT02 != null)
			{
				_plumRingPT02.time = 0f;
				_plumRingPT02.Stop();
			}
			if(_plumRingPT03 != null)
			{
				_plumRingPT03.time = 0f;
				_plumRingPT03.Stop();
			}
			if(_starRingPT01 != null)
			{
				_starRingPT01.time = 0f;
				_starRingPT01.Stop();
			}
			if(_starRingPT02 != null)
			{
				_starRingPT02.time = 0f;
				_starRingPT02.Stop();
			}
			if(_starRingPT03 != null)
			{
				_starRingPT03.time = 0f;
				_starRingPT03.Stop();
			}
			if(_dropSakura != null)
			{
				_dropSakura.time = 0f;
				_dropSakura.Stop();
			}
		}

		/// <summary>
		/// 戦国 オブジェクト削除処理(徐々に削除)
		/// </summary>
		private IEnumerator sengokuObjectDestroy()
		{
			// 戦国アニメーション処理
			if(_sengokuChrAnm != null && _sengokuChrAnm.gameObj != null)
			{
				// Each Destroy is followed by a one-frame yield, which spreads the teardown over
				// up to eleven frames instead of one. Unity carries out a Destroy at the end of
				// the current frame.
				GameObject.Destroy(_sengokuChrAnm.gameObj);
				yield return 0;
			}
			if(_sengokuBgAnm != null && _sengokuBgAnm.gameObj != null)
			{
				GameObject.Destroy(_sengokuBgAnm.gameObj);
				yield return 0;
			}
			if(_sengokuTouchAnm != null && _sengokuTouchAnm.gameObj != null)
			{
				GameObject.Destroy(_sengokuTouchAnm.gameObj);
				yield return 0;
			}
			if(_sengokuLogoAnm != null && _sengokuLogoAnm.gameObj != null)
			{
				GameObject.Destroy(_sengokuLogoAnm.gameObj);
				yield return 0;
			}
			if(_sengokuStar != null && _sengokuStar.gameObj != null)
			{
				// _sengokuStar and _sengokuPlumLogo wrap children of the star and plum effect
				// objects, so they are destroyed before their parents further down. The cached
				// ParticleSystem fields are not destroyed separately because they live under these
				// effect objects.
				GameObject.Destroy(_sengokuStar.gameObj);
				yield return 0;
			}
			if(_sengokuPlumLogo != null && _sengokuPlumLogo.gameObj != null)
			{
				GameObject.Destroy(_sengokuPlumLogo.gameObj);
				yield return 0;
			}
			if(_sengokuDropSakuraEffect != null)
			{
				GameObject.Destroy(_sengokuDropSakuraEffect);
				yield return 0;
			}
			if(_sengokuCollaboEffect != null)
			{
				GameObject.Destroy(_sengokuCollaboEffect);
				yield return 0;
			}
			if(_sengokuLogoEffect != null)
			{
				GameObject.Destroy(_sengokuLogoEffect);
				yield return 0;
			}
			if(_sengokuPlumLogoEffect != null)
			{
				GameObject.Destroy(_sengokuPlumLogoEffect);
				yield return 0;
			}
			if(_sengokuStarEffect != null)
			{
				GameObject.Destroy(_sengokuStarEffect);
				yield return 0;
			}
			// sengokuInit is the coroutine's last step; sengokuTitleStartProcess waits on the
			// whole coroutine before it creates new instances.
			sengokuInit();
		}

		/// <summary>
		/// 戦国 Scene開始処理
		/// </summary>
		private IEnumerator sengokuTitleStartProcess()
		{
			// Counts completion callbacks. Only _titleInfo's In animation increments it, so the
			// wait below ends when that one finishes, not when all the sengoku animations do.
			int	anmCount = 0;

			// 指定のBGMを起動する(ループ再生)
			SoundManager.removeCueList(ConstManager.kTitleBgm);
			// The cue is removed first so addCueList registers a fresh one; the returned handle is
			// kept in bgm and started only after all objects are built.
			var bgm = SoundManager.addCueList(ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath(ConstManager.kTitleBgm), 0);
			yield return 0;

			// 戦国オブジェクトの削除
			yield return StartCoroutine(sengokuObjectDestroy());

			// 親オブジェクト取得
			GameObject sengokuChrParent = GameObject.Find("Title/" + TitleConst.kAnchorTop + "/");
			// Parents are looked up by path under the Title root. Touch and logo share the bottom
			// anchor, and all four effect prefabs share the bottom 3D anchor.
			GameObject sengokuBgParent = GameObject.Find("Title/" + TitleConst.kAnchorCenter + "/");
			GameObject sengokuTouchParent = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/");
			GameObject sengokuLogoParent = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/");
			GameObject sengokuDropSakuraParent = GameObject.Find("Title/" + TitleConst.kAnchorTop3d + "/");
			GameObject sengokuCollaboEffectParent = GameObject.Find("Title/" + TitleConst.kAnchorBottom3d + "/");
			GameObject sengokuLogoEffectParent = GameObject.Find("Title/" + TitleConst.kAnchorBottom3d + "/");
			GameObject sengokuPlumLogoEfParent = GameObject.Find("Title/" + TitleConst.kAnchorBottom3d + "/");
			GameObject sengokuStarEfParent = GameObject.Find("Title/" + TitleConst.kAnchorBottom3d + "/");

			// 子オブジェクト生成
			GameObject sengokuChr = NGUITools.AddChild(sengokuChrParent, ResourceManager.load2("Title_002_02_Chr").LoadAsset("Title_002_02_Chr", typeof(GameObject)) as GameObject);
			// Each prefab is loaded by the same name as its bundle and added as a child of its
			// anchor. A one-frame yield follows each of the nine, so creation spreads over nine
			// frames.
			yield return 0;
			GameObject sengokuBg = NGUITools.AddChild(sengokuBgParent, ResourceManager.load2("Title_002_05_Bg").LoadAsset("Title_002_05_Bg", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuTouch = NGUITools.AddChild(sengokuTouchParent, ResourceManager.load2("Title_002_08_Touch").LoadAsset("Title_002_08_Touch", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuLogo = NGUITools.AddChild(sengokuLogoParent, ResourceManager.load2("Title_002_08_Logo").LoadAsset("Title_002_08_Logo", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuDropSakura = NGUITools.AddChild(sengokuDropSakuraParent, ResourceManager.load2("Title_002_12_DropSakuraEF").LoadAsset("Title_002_12_DropSakuraEF", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuCollaboEffect = NGUITools.AddChild(sengokuCollaboEffectParent, ResourceManager.load2("Title_002_18_CollaboEffect").LoadAsset("Title_002_18_CollaboEffect", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuLogoEffect = NGUITools.AddChild(sengokuLogoEffectParent, ResourceManager.load2("Title_002_18_LogoEffect").LoadAsset("Title_002_18_LogoEffect", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuPlumLogoEf = NGUITools.AddChild(sengokuPlumLogoEfParent, ResourceManager.load2("Title_002_18_PlumLogoEF").LoadAsset("Title_002_18_PlumLogoEF", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject sengokuStarEf = NGUITools.AddChild(sengokuStarEfParent, ResourceManager.load2("Title_002_18_StarLogoEF").LoadAsset("Title_002_18_StarLogoEF", typeof(GameObject)) as GameObject);
			yield return 0;

			// アニメオブジェクト生成
			_sengokuChrAnm			= new MenuGameObject(sengokuChr			, new List<string>() { "Title_002_Chr_In", "Title_002_Chr_Off", "Title_002_Chr_On", "Title_002_Chr_Out" } );
			_sengokuBgAnm			= new MenuGameObject(sengokuBg			, new List<string>() { "Title_002_Bg_In" , "Title_002_Bg_Off" , "Title_002_Bg_On" , "Title_002_Bg_Out" } );
			_sengokuTouchAnm		= new MenuGameObject(sengokuTouch		, new List<string>() { "Title_002_Touch_In" , "Title_002_Touch_Off" , "Title_002_Touch_On" , "Title_002_Touch_Out" } );
			_sengokuLogoAnm			= new MenuGameObject(sengokuLogo		, new List<string>() { "Title_002_Logo_In" , "Title_002_Logo_Off" , "Title_002_Logo_On" , "Title_002_Logo_Out" } );
			// The star and plum wrappers animate a child (Ctrl_Pos/Title_Star or
			// Ctrl_Pos/Title_Plum) inside their effect prefabs, and they get only In and Off clip
			// names, unlike the four-clip lists above.
			_sengokuStar			= new MenuGameObject(sengokuStarEf.transform.FindChild("Ctrl_Pos/Title_Star").gameObject, new List<string>() { "Title_002_Star_In" , "Title_002_Star_Off" } );
			_sengokuPlumLogo		= new MenuGameObject(sengokuPlumLogoEf.transform.FindChild("Ctrl_Pos/Title_Plum").gameObject, new List<string>() { "Title_002_Plum_In" , "Title_002_Plum_Off" } );
			_sengokuDropSakuraEffect= sengokuDropSakura;
			// Every FindChild path here must exist in its prefab. If one is missing, FindChild
			// returns null and the .gameObject access throws, which ends this coroutine before the
			// tap handler and the animations are set up.
			_dropSakura				= _sengokuDropSakuraEffect.transform.FindChild( "Drop_Sakura").gameObject.GetComponent<ParticleSystem>();
			_sengokuCollaboEffect	= sengokuCollaboEffect;
			_collaboRingB03			= _sengokuCollaboEffect.transform.FindChild("Ctrl_CollaboEffect/TitleEF_Ring_RingB03").gameObject.GetComponent<ParticleSystem>();
			_collaboRingA03			= _sengokuCollaboEffect.transform.FindChild("Ctrl_CollaboEffect/TitleEF_Ring_RingA03").gameObject.GetComponent<ParticleSystem>();
			_collaboRingPT			= _sengokuCollaboEffect.transform.FindChild("Ctrl_CollaboEffect/TitleEF_RingPT").gameObject.GetComponent<ParticleSystem>();
			_collaboRingPT2			= _sengokuCollaboEffect.transform.FindChild("Ctrl_CollaboEffect/TitleEF_RingPT2").gameObject.GetComponent<ParticleSystem>();
			_collaboRingPT3			= _sengokuCollaboEffect.transform.FindChild("Ctrl_CollaboEffect/TitleEF_RingPT3").gameObject.GetComponent<ParticleSystem>();
			_sengokuLogoEffect		= sengokuLogoEffect;
			_logoRingB03			= _sengokuLogoEffect.transform.FindChild("Ctrl_LogoEffect/TitleEF_Ring_RingB03").gameObject.GetComponent<ParticleSystem>();
			_logoRingA03			= _sengokuLogoEffect.transform.FindChild("Ctrl_LogoEffect/TitleEF_Ring_RingA03").gameObject.GetComponent<ParticleSystem>();
			_logoRingPT				= _sengokuLogoEffect.transform.FindChild("Ctrl_LogoEffect/TitleEF_RingPT").gameObject.GetComponent<ParticleSystem>();
			_logoRingPT2			= _sengokuLogoEffect.transform.FindChild("Ctrl_LogoEffect/TitleEF_RingPT2").gameObject.GetComponent<ParticleSystem>();
			_logoRingPT3			= _sengokuLogoEffect.transform.FindChild("Ctrl_LogoEffect/TitleEF_RingPT3").gameObject.GetComponent<ParticleSystem>();
			_sengokuPlumLogoEffect	= sengokuPlumLogoEf;
			_plumRingPT01			= _sengokuPlumLogoEffect.transform.FindChild("Ctrl_Pos/Title_Plum/TitleEF_RingPT01").gameObject.GetComponent<ParticleSystem>();
			_plumRingPT02			= _sengokuPlumLogoEffect.transform.FindChild("Ctrl_Pos/Title_Plum/TitleEF_RingPT02").gameObject.GetComponent<ParticleSystem>();
			_plumRingPT03			= _sengokuPlumLogoEffect.transform.FindChild("Ctrl_Pos/Title_Plum/TitleEF_RingPT03").gameObject.GetComponent<ParticleSystem>();
			_sengokuStarEffect		= sengokuStarEf;
			_starRingPT01			= _sengokuStarEffect.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT01").gameObject.GetComponent<ParticleSystem>();
			_starRingPT02			= _sengokuStarEffect.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT02").gameObject.GetComponent<ParticleSystem>();
			_starRingPT03			= _sengokuStarEffect.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT03").gameObject.GetComponent<ParticleSystem>();

			// 項目ボタンAction再指定
			_sengokuBgAnm.gameObj.AddComponent<MenuButtonClickAction>().clickAction(() =>
			{
				// Only the first tap counts: it sets _gotoSts to 0 and raises _tapCount to 1. Any
				// later tap does nothing while _tapCount stays above 0.
				if(_tapCount == 0)
				{
					_gotoSts = 0; 
					_tapCount = _tapCount + 1;
				}
			});
			// The logo effect, star and plum are hidden for one frame and turned back on right
			// when the BGM starts, so they appear together with the music.
			_sengokuLogoEffect.SetActive(false);
			_sengokuStar.gameObj.SetActive(false);
			_sengokuPlumLogo.gameObj.SetActive(false);
			yield return 0;
			// BGM再生
			bgm.play("1", true);
			_sengokuStar.gameObj.SetActive(true);
			_sengokuLogoEffect.SetActive(true);
			_sengokuPlumLogo.gameObj.SetActive(true);

			// エフェクト再生
			_collaboRingB03.Play();
			_collaboRingA03.Play();
			_collaboRingPT.Play();
			_collaboRingPT2.Play();
			_collaboRingPT3.Play();
			_logoRingB03.Play();
			_logoRingA03.Play();
			_logoRingPT.Play();
			_logoRingPT2.Play();
			_logoRingPT3.Play();
			_plumRingPT01.Play();
			_plumRingPT02.Play();
			_plumRingPT03.Play();
			_starRingPT01.Play();
			_starRingPT02.Play();
			_starRingPT03.Play();
			_dropSakura.Play();

			// 注意事項、警告
			_titleWarningkuma.play("Off");
			_titleWarningTxt.play("Off");

			// アニメーション
			_sengokuChrAnm.play("In");
			_sengokuBgAnm.play("In");
			_sengokuTouchAnm.play("In");
			// _titleInfo is the only wrapper given a completion callback. The sengoku methods
			// neither create nor destroy it.
			_titleInfo.play("In", () => anmCount++);
			_sengokuLogoAnm.play("In");
			_sengokuStar.play("In");
			_sengokuPlumLogo.play("In");

			// コルーチン動かす
			StartCoroutine(_sengokuChrAnm.anmProcess());
			StartCoroutine(_sengokuBgAnm.anmProcess());
			StartCoroutine(_sengokuTouchAnm.anmProcess());
			StartCoroutine(_titleInfo.anmProcess());
			StartCoroutine(_sengokuLogoAnm.anmProcess());
			StartCoroutine(_sengokuStar.anmProcess());
			StartCoroutine(_sengokuPlumLogo.anmProcess());

			// アニメーションの終了を待つ
			while (anmCount < 1)
			{
				yield return 0;
			}

			// The star is hidden as soon as _titleInfo's In finishes, which may come before or
			// after the other In animations end, since those are not counted.
			_sengokuStar.gameObj.SetActive(false);
			yield return 0;
		}

		/// <summary>
		/// 戦国 Scene終了処理
		/// </summary>
		private IEnumerator sengokuTitleEndProcess()
		{
			int anmCount = 0;
			// The star's clip list holds only In and Off, so it is hidden directly here instead of
			// being animated out.
			_sengokuStar.gameObj.SetActive(false);
			_sengokuChrAnm.play("Out");
			_sengokuBgAnm.play("Out");
			_sengokuTouchAnm.play("Out");
			// As in the start process, only _titleInfo's Out callback is counted, so the loop
			// below does not wait for the other six Out animations.
			_titleInfo.play("Out", () => anmCount++);
			_sengokuLogoAnm.play("Out");
			_sengokuPlumLogo.play("Out");
			StartCoroutine(_sengokuChrAnm.anmProcess());
			StartCoroutine(_sengokuBgAnm.anmProcess());
			StartCoroutine(_sengokuTouchAnm.anmProcess());
			StartCoroutine(_titleInfo.anmProcess());
			StartCoroutine(_sengokuLogoAnm.anmProcess());
			StartCoroutine(_sengokuPlumLogo.anmProcess());

			// アニメーションの終了を待つ
			while (anmCount < 1)
			{
				yield return 0;
			}
			// One extra frame passes after _titleInfo reports completion before control goes back
			// to the caller.
			yield return 0;
		}

		/// <summary>
		/// ボタン押された感じの終了のやつ
		/// </summary>
		private IEnumerator sengokuButtonEndProcess()
		{
			// Two callbacks are counted here, _titleInfo's and the background's, so the loop waits
			// for both Out animations. Touch, star and plum are hidden at once instead of
			// animated, and the character and logo are left as they are.
			int anmCount = 0;
			_sengokuStar.gameObj.SetActive(false);
			_sengokuTouchAnm.gameObj.SetActive(false);
			_sengokuPlumLogo.gameObj.SetActive(false);
			_titleInfo.play("Out", () => anmCount++);
			_sengokuBgAnm.play("Out", () => anmCount++);
			StartCoroutine(_titleInfo.anmProcess());
			StartCoroutine(_sengokuBgAnm.anmProcess());

			// アニメーションの終了を待つ
			while (anmCount < 2)
			{
				yield return 0;
			}

			yield return 0;
		}

		#endregion

		#region 一周年 アニメーション

		/// <summary>
		/// 一周年 初期化
		/// </summary>
		private void OneYearInit()
		{
			// Only the references are cleared; nothing is destroyed or stopped, so any objects
			// still alive stay in the scene. After this, OneYearAnmReset finds every field null
			// and does nothing.
			_oneYearChrAnm				= null;			// キャラアニメ
			_oneYearBgAnm				= null;			// 背景アニメ
			_oneYearIchuLogo			= null;			// 一周年ロゴ
			_oneYearMessage				= null;			// おめでとうございます的なやつ
			_oneYearTouch				= null;			// タッチしてくださいアニメ
			_oneYearZalrariaLogoPanel		= null;			// 会社ロゴ
			_oneYearStarLogo01GameObject= null;			// 星ロゴ左上
			_oneYearStarLogo02GameObject= null;			// 星ロゴ左下
			_oneYearStarLogo03GameObject= null;			// 星ロゴ右上
			_oneYearStarLogo04GameObject= null;			// 星ロゴ右下
			_oneYearStarLogoEF01		= null;			// 星ロゴエフェクト左上
			_oneYearStarLogoEF02		= null;			// 星ロゴエフェクト左下
			_oneYearStarLogoEF03		= null;			// 星ロゴエフェクト右上
			_oneYearStarLogoEF04		= null;			// 星ロゴエフェクト右下
			_oneYearEffect01GameObject	= null;			// 丸からはじける花火
			_oneYearEffect02GameObject	= null;			// 全体に煌めく
			_oneYearEffect03GameObject	= null;			// ロゴを中心に煌めく
			_oneYearEffect04GameObject	= null;			// 中心から弾ける花火
			_oneYearEffect05GameObject	= null;			// 左下から弾ける花火
			_oneYearEffect06GameObject	= null;			// 左上から弾ける花火
			_oneYearEffect07GameObject	= null;			// 右下から弾ける花火
			_oneYearEffect08GameObject	= null;			// 右上から弾ける花火
			_oneYearEffectLogo			= null;			// ロゴエフェクト（エフェクトのロゴのデゴボコがきになるので画像重ねます）
			_oneYearParticle			= null;			// パーティクル
			_oneYearCurrentVoicePath	= null;			// 音声のPath
			_oneYearCurrentVoiceFileName= null;			// 音声のファイル名
			_oneYearBeforeVoiceFileName	= null;			// 音声のファイル名
		}

		/// <summary>
		/// 一周年 アニメーションリセット
		/// </summary>
		private void OneYearAnmReset()
		{
			// Same null-guarded pattern as sengokuAnmReset. The animation wrappers are only
			// switched to Off and stay active, while the effect GameObjects and the logo overlay
			// below are deactivated.
			if(_oneYearChrAnm != null && _oneYearChrAnm.gameObj != null)
			{
				_oneYearChrAnm.play("Off");
			}

			if(_oneYearBgAnm != null && _oneYearBgAnm.gameObj != null)
			{
				_oneYearBgAnm.play("Off");
			}

			if(_oneYearIchuLogo != null && _oneYearIchuLogo.gameObj != null)
			{
				_oneYearIchuLogo.play("Off");
			}

			if(_oneYearMessage != null && _oneYearMessage.gameObj != null)
			{
				_oneYearMessage.play("Off");
			}

			if(_oneYearTouch != null && _oneYearTouch.gameObj != null)
			{
				_oneYearTouch.play("Off");
			}

			if(_oneYearZalrariaLogoPanel != null && _oneYearZalrariaLogoPanel.gameObj != null)
			{
				_oneYearZalrariaLogoPanel.play("Off");
			}
			if(_oneYearStarLogoEF01 != null && _oneYearStarLogoEF01.gameObj != null)
			{
				_oneYearStarLogoEF01.play("Off");
			}
			if(_oneYearStarLogoEF02 != null && _oneYearStarLogoEF02.gameObj != null)
			{
				_oneYearStarLogoEF02.play("Off");
			}
			if(_oneYearStarLogoEF03 != null && _oneYearStarLogoEF03.gameObj != null)
			{
				_oneYearStarLogoEF03.play("Off");
			}
			if(_oneYearStarLogoEF04 != null && _oneYearStarLogoEF04.gameObj != null)
			{
				_oneYearStarLogoEF04.play("Off");
			}
			if(_oneYearEffect01GameObject != null)
			{
				_oneYearEffect01GameObject.SetActive(false);
			}
			if(_oneYearEffect02GameObject != null)
			{
				_oneYearEffect02GameObject.SetActive(false);
			}
			if(_oneYearEffect03GameObject != null)
			{
				_oneYearEffect03GameObject.SetActive(false);
			}
			if(_oneYearEffect04GameObject != null)
			{
				_oneYearEffect04GameObject.SetActive(false);
			}
			if(_oneYearEffect05GameObject != null)
			{
				_oneYearEffect05GameObject.SetActive(false);
			}
			if(_oneYearEffect06GameObject != null)
			{
				_oneYearEffect06GameObject.SetActive(false);
			}
			if(_oneYearEffect07GameObject != null)
			{
				_oneYearEffect07GameObject.SetActive(false);
			}
			if(_oneYearEffect08GameObject != null)
			{
				_oneYearEffect08GameObject.SetActive(false);
			}
			if(_oneYearEffectLogo != null)
			{
				_oneYearEffectLogo.SetActive(false);
			}
			if(_oneYearParticle != null)
			{
				// _oneYearParticle is a list; each entry is rewound to time 0 and stopped, and an
				// empty list leaves the loop with nothing to do.
				for(int i = 0; i < _oneYearParticle.Count; i++)
				{
					_oneYearParticle[i].time = 0f;
					_oneYearParticle[i].Stop();
				}
			}
		}


		#endregion
	}
}
