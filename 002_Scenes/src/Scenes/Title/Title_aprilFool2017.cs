/*
 * Runs a special-variant title screen. The start coroutine loads prefabs from the Title_006 bundle
 * under the scene's anchor objects, wraps them in MenuGameObject animators, sets up a full-screen
 * tap collider and the TitleSoundFunc callbacks, and plays their "In" clips. The end coroutines
 * play "Out" clips, and separate helpers reset the objects to "Off" or destroy them. The start
 * process runs aprilFool2017ObjectDestroy first, so running it again replaces earlier objects, and
 * the destroy helper finishes with aprilFool2017Init to drop every reference. Each start or end
 * coroutine waits only for the _titleInfo animation to report completion through its callback; the
 * other animations are started but not awaited.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{
	public partial class Title : IchuFramework
	{
        /// <summary>
        /// タイトル終了時の処理
        /// </summary>
        private IEnumerator alTitleEndProcess()
        {
            // Only the _titleInfo callback raises anmCount, so the wait below ends when that one
            // animation completes, whatever state the other five are in.
            int anmCount = 0;

            // マスク表示内容アニメーションの再生開始・終了検出
            _titleInfo.play("Out", () =>
            {
                anmCount++;
            });

            // The al* animators get "Out" with no callback, so their clips are not waited on.
            _alTitleLogoAnm.play("Out");
            _alAlchemistAnm.play("Out");
            _alTouchAnm.play("Out");
            _alZalrariaLogoAnm.play("Out");
            _alBreakEfAnm.play("Out");

            // Each animator queued above gets its anmProcess coroutine started here, all in the
            // same frame, so the six run in parallel.
            StartCoroutine(_titleInfo.anmProcess());
            StartCoroutine(_alTitleLogoAnm.anmProcess());
            StartCoroutine(_alAlchemistAnm.anmProcess());
            StartCoroutine(_alTouchAnm.anmProcess());
            StartCoroutine(_alZalrariaLogoAnm.anmProcess());
            StartCoroutine(_alBreakEfAnm.anmProcess());

            // 終了を待つ
            while (anmCount < 1)
            {
                yield return 0;
            }

            // One extra frame passes after the callback fires before control returns to the
            // caller.
            yield return 0;
        }

        /// <summary>
        /// Button終了時の処理
        /// </summary>
        private IEnumerator alButtonEndProcess()
        {
            // Buttons need no closing step in this variant; the coroutine yields one frame so
            // callers can still yield on it.
            yield return 0;
        }

		//
        // エイプリルフールオブジェクト用メソッド定義
		//

		/// <summary>
        /// 変数の初期化
		/// </summary>
		private void aprilFool2017Init()
		{
			// Nulls every reference without destroying anything. aprilFool2017ObjectDestroy calls
			// it last, once the objects are gone, which leaves the reset and destroy helpers with
			// nothing to act on.
			this._af2017kumaTitleLogo=null;
			this._af2017OldKumaBg=null;
			this._af2017KumaBg=null;
			this._af2017StarLogoEF=null;
			this._af2017TitleLogo=null;
			this._af2017BaseBgModel=null;
			this._af2017BreakEf=null;
			this._af2017TouchAnm=null;
			this._af2017ZalrariaLogoAnm=null;
			this._af2017Particle=null;
		}
		
		/// <summary>
        /// AnmReset
		/// </summary>
		private void aprilFool2017AnmReset()
		{
			// Both the wrapper and its gameObj are checked, since either can be null before the
			// start process has run or after a destroy; surviving objects are switched to their
			// "Off" clip.
			if (this._af2017kumaTitleLogo!=null && this._af2017kumaTitleLogo.gameObj!=null ){this._af2017kumaTitleLogo.play("Off");}
			if (this._af2017OldKumaBg!=null && this._af2017OldKumaBg.gameObj!=null ){this._af2017OldKumaBg.play("Off");}
			if (this._af2017KumaBg!=null && this._af2017KumaBg.gameObj!=null ){this._af2017KumaBg.play("Off");}
			if (this._af2017StarLogoEF!=null && this._af2017StarLogoEF.gameObj!=null ){this._af2017StarLogoEF.play("Off");}
			if (this._af2017TitleLogo!=null && this._af2017TitleLogo.gameObj!=null ){this._af2017TitleLogo.play("Off");}
			if (this._af2017BaseBgModel!=null && this._af2017BaseBgModel.gameObj!=null ){this._af2017BaseBgModel.play("Off");}
			if (this._af2017BreakEf!=null && this._af2017BreakEf.gameObj!=null ){this._af2017BreakEf.play("Off");}
			if (this._af2017TouchAnm!=null && this._af2017TouchAnm.gameObj!=null ){this._af2017TouchAnm.play("Off");}
			if (this._af2017ZalrariaLogoAnm!=null && this._af2017ZalrariaLogoAnm.gameObj!=null){this._af2017ZalrariaLogoAnm.play("Off");}
			if (this._af2017Particle!=null)
			{
				// Setting time to 0 and stopping puts each ring particle back at its start, ready
				// for the Play call in the start process.
				for (int i=0;i<this._af2017Particle.Count;i++)
				{
					this._af2017Particle[i].time = 0;
					this._af2017Particle[i].Stop();
				}
			}
		}
		
		/// <summary>
        /// ObjectDestroy
		/// </summary>
		private IEnumerator aprilFool2017ObjectDestroy()
		{
			// One object is destroyed per frame, and a frame is yielded only when something was
			// actually destroyed, so an empty state finishes after the final yield alone.
			if (this._af2017kumaTitleLogo!=null && this._af2017kumaTitleLogo.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017kumaTitleLogo.gameObj);
				yield return 0;
			}
			if (this._af2017OldKumaBg!=null && this._af2017OldKumaBg.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017OldKumaBg.gameObj);
				yield return 0;
			}
			if (this._af2017KumaBg!=null && this._af2017KumaBg.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017KumaBg.gameObj);
				yield return 0;
			}
			if (this._af2017StarLogoEF!=null && this._af2017StarLogoEF.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017StarLogoEF.gameObj);
				yield return 0;
			}
			if (this._af2017TitleLogo!=null && this._af2017TitleLogo.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017TitleLogo.gameObj);
				yield return 0;
			}
			if (this._af2017BaseBgModel!=null && this._af2017BaseBgModel.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017BaseBgModel.gameObj);
				yield return 0;
			}
			if (this._af2017BreakEf!=null && this._af2017BreakEf.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017BreakEf.gameObj);
				yield return 0;
			}
			if (this._af2017TouchAnm!=null && this._af2017TouchAnm.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017TouchAnm.gameObj);
				yield return 0;
			}
			if (this._af2017ZalrariaLogoAnm!=null && this._af2017ZalrariaLogoAnm.gameObj!=null){
				UnityEngine.Object.Destroy(this._af2017ZalrariaLogoAnm.gameObj);
				yield return 0;
			}
			// The particle systems are not destroyed on their own; they sit under
			// Ctrl_Pos/Title_Star, the object wrapped by _af2017StarLogoEF, so only the list is
			// emptied and dropped here.
			if (this._af2017Particle!=null)
			{
				this._af2017Particle.Clear();
				this._af2017Particle=null;
			}
			// Fields are nulled only after the destroys above, because those null checks need the
			// references still set.
			yield return 0;
			aprilFool2017Init();
		}

		//
        // エイプリルフールオブジェクト用メソッド定義 (Menu)
		//

        /// <summary>
        /// TitleStartProcess
        /// </summary>
        private IEnumerator aprilFool2017TitleStartProcess()
        {
            // Counts completions of the _titleInfo "In" animation; the wait loop at the end exits
            // once this reaches 1.
            int anmCount = 0;

            // 念のため
            SoundManager.removeCueList(ConstManager.kTitleBgm);

            // SE、BGM 再生
            CueSheet bgm = SoundManager.addCueList( ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath(ConstManager.kTitleBgm) );
			// A second cue sheet is loaded next to the title BGM; its cues are played later from
			// the TitleSoundFunc callbacks, not directly here.
			CueSheet alBgm = SoundManager.addCueList("Sound001_02_999_001", false, DataManager.bgmDataPath("Sound001_02_999_001") );

			yield return 0;

			// オブジェクトの削除
			yield return StartCoroutine(this.aprilFool2017ObjectDestroy());

			// The list is created after the destroy step because that step ends in
			// aprilFool2017Init, which sets it to null; a list created earlier would be wiped.
			this._af2017Particle=new List<ParticleSystem>();

			// モデル配置

			GameObject alLeftTop = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop + "/");
			// Anchors are found by path under the Title root. The 3d anchors parent the star
			// effect, title logo, base model and break effect; the others parent the 2D panels.
			GameObject alTop     = GameObject.Find("Title/" + TitleConst.kAnchorTop     + "/");
			GameObject alCenter  = GameObject.Find("Title/" + TitleConst.kAnchorCenter  + "/");
			GameObject alBottom  = GameObject.Find("Title/" + TitleConst.kAnchorBottom  + "/");
			GameObject al3DTop   = GameObject.Find("Title/" + TitleConst.kAnchorTop3d    + "/");
			GameObject al3DCenter= GameObject.Find("Title/" + TitleConst.kAnchorCenter3d + "/");
			GameObject al3DLeftTop=GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d+ "/");

			// Each prefab is loaded from the Title_006 bundle and instantiated under its anchor
			// with NGUITools.AddChild, yielding a frame after each to spread the work over frames.
			GameObject kumaTitleLogo=NGUITools.AddChild(alLeftTop ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_01_KumaTitle_Logo", typeof(GameObject)) as GameObject);
			yield return 0;

			GameObject oldKumaBg  =NGUITools.AddChild(alTop     ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_02_OldBg",            typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject kumaBg     =NGUITools.AddChild(alCenter  ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_05_Kuma",              typeof(GameObject)) as GameObject);
			yield return 0;
			// The touch target is the Title_Bg child of the instantiated background rather than
			// its root; the collider and click handler below are attached to it.
			GameObject kumaBgTouch=kumaBg.transform.transform.FindChild("Title_Bg").gameObject;
			yield return 0;

			GameObject starLogoEF =NGUITools.AddChild(al3DLeftTop,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_11_StarLogoEF",    typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject titleLogo  =NGUITools.AddChild(al3DLeftTop,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_11_Title_Logo",     typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject baseBgModel=NGUITools.AddChild(al3DTop    ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_12_BaseBg_Model", typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject breakEf    =NGUITools.AddChild(al3DCenter ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_15_BreakEF",      typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject touch      =NGUITools.AddChild(alCenter   ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_05_Touch",         typeof(GameObject)) as GameObject);
			yield return 0;
			GameObject liberlogo  =NGUITools.AddChild(alBottom   ,(ResourceManager.load2("Title_006")).LoadAsset("Title_006_08_ZalrariaLogoPanel",typeof(GameObject)) as GameObject);
			yield return 0;
			// Five ring particle systems under the star effect are collected so the reset and
			// start code can rewind, stop and play them together.
			this._af2017Particle.Add(starLogoEF.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT01").GetComponent<ParticleSystem>());
			this._af2017Particle.Add(starLogoEF.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT02").GetComponent<ParticleSystem>());
			this._af2017Particle.Add(starLogoEF.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_RingPT03").GetComponent<ParticleSystem>());
			this._af2017Particle.Add(starLogoEF.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_Ring_RingA01").GetComponent<ParticleSystem>());
			this._af2017Particle.Add(starLogoEF.transform.FindChild("Ctrl_Pos/Title_Star/TitleEF_Ring_RingA02").GetComponent<ParticleSystem>());
			yield return 0;

			// The systems are rewound and held stopped until the In animations are queued further
			// down.
			if (this._af2017Particle!=null)
			{
				for (int i=0;i<this._af2017Particle.Count;i++)
				{
					this._af2017Particle[i].time = 0;
					this._af2017Particle[i].Stop();
				}
			}

			// オブジェクト生成・Anim追加処理
			this._af2017kumaTitleLogo=new MenuGameObject(kumaTitleLogo ,new List<string>{"Title_006_KumaLogo_In","Title_006_KumaLogo_Off","Title_006_KumaLogo_On","Title_006_KumaLogo_Out"});
			// Each wrapper receives the clip names it can play. The old background, star, title
			// logo and base model only get In and Off clips, which is why the end process sends
			// Out only to the other objects.
			this._af2017OldKumaBg    =new MenuGameObject(oldKumaBg     ,new List<string>{"Title_006_Old_BaseBg_In","Title_006_Old_BaseBg_Off"                                                        	});
			this._af2017KumaBg       =new MenuGameObject(kumaBg        ,new List<string>{"Title_006_Bg_In","Title_006_Bg_Off","Title_006_Bg_On","Title_006_Bg_Out"           				        });
			// The star wrapper drives the Ctrl_Pos/Title_Star child, not the starLogoEF root.
			this._af2017StarLogoEF   =new MenuGameObject(starLogoEF.transform.FindChild("Ctrl_Pos/Title_Star").gameObject,new List<string>{"Title_006_Star_In","Title_006_Star_Off"                  });
			this._af2017TitleLogo    =new MenuGameObject(titleLogo     ,new List<string>{"Title_006_Logo_In","Title_006_Logo_Off"                        								});
			this._af2017BaseBgModel  =new MenuGameObject(baseBgModel   ,new List<string>{"Title_006_BaseBg_In","Title_006_BaseBg_Off"                        								});
			this._af2017BreakEf      =new MenuGameObject(breakEf       ,new List<string>{"Title_006_BreakEf_In","Title_006_BreakEf_Off","Title_006_BreakEf_On","Title_006_BreakEf_Out"        	});
			this._af2017TouchAnm     =new MenuGameObject(touch         ,new List<string>{"Title_006_Touch_In","Title_006_Touch_Off","Title_006_Touch_On","Title_006_Touch_Out"           		    });
			this._af2017ZalrariaLogoAnm =new MenuGameObject(liberlogo     ,new List<string>{"Title_006_Info_In","Title_006_Info_Off","Title_006_Info_On","Title_006_Info_Out"           			    });

			// A trigger box centred on the object, sized 1136 × 852 × 1, covers the background so
			// a tap anywhere on it registers.
			BoxCollider bgCollider = kumaBgTouch.AddComponent<BoxCollider>();
			yield return 0;

			bgCollider.isTrigger = true;
			bgCollider.material  = null;
			bgCollider.center = new Vector3(0.00f, 0.00f, 0.00f);
			bgCollider.size   = new Vector3(1136f, 852f , 1f);

			// Only the first tap counts: while _tapCount is 0 it sets _gotoSts to 0 and raises
			// _tapCount, so later taps change nothing.
			kumaBgTouch.AddComponent<MenuButtonClickAction>().clickAction(()=>{if(this._tapCount==0){this._gotoSts=0;this._tapCount++;}});
			TitleSoundFunc soundFunc = baseBgModel.GetComponent<TitleSoundFunc>();
			// release is called on the component before its callbacks are assigned, and again
			// after the wait loop ends.
			soundFunc.release();
			soundFunc.func00Action = () =>
			{
				alBgm.play("2",true);
			};
			soundFunc.func01Action = () =>
			{
				alBgm.play("2",true);
			};
			// This is the only callback that stops the main title BGM, switching to cue "2" on the
			// second sheet.
			soundFunc.func02Action = () =>
			{
				alBgm.play("2",true);
				bgm.stop();
			};
			// Plays cues "1" and "3" of the second sheet one after the other.
			soundFunc.func03Action = () =>
			{
				// サウンド制御
				alBgm.play("1",true);
				alBgm.play("3",true);
			};

			// BGM
			bgm.play("1" ,true );

			// Both warning animators are switched off before the In animations begin.
			this._titleWarningkuma.play("Off");
			this._titleWarningTxt.play("Off" );

			bool anmStart=false;
			// Set by a timeline event on the base background model; _titleInfo and the Zalraria
			// logo only start after that event.
			soundFunc.func04Action = () => 
			{
				anmStart=true;
			};

			this._af2017kumaTitleLogo.play("In" );
			this._af2017OldKumaBg.play("In" );
			this._af2017KumaBg.play("In" );
			this._af2017StarLogoEF.play("In" );
			this._af2017TitleLogo.play("In" );
			this._af2017BaseBgModel.play("In" );
			this._af2017BreakEf.play("In" );
			this._af2017TouchAnm.play("In" );
			// The rings start playing in the same frame the In clips are queued.
			if (this._af2017Particle!=null)
			{
				for (int i=0;i<this._af2017Particle.Count;i++)
				{
					this._af2017Particle[i].Play();
				}
			}

			// Each In clip runs in its own coroutine, and none of them is awaited here.
			StartCoroutine(this._af2017kumaTitleLogo.anmProcess());
			StartCoroutine(this._af2017OldKumaBg.anmProcess());
			StartCoroutine(this._af2017KumaBg.anmProcess());
			StartCoroutine(this._af2017StarLogoEF.anmProcess());
			StartCoroutine(this._af2017TitleLogo.anmProcess());
			StartCoroutine(this._af2017BaseBgModel.anmProcess());
			StartCoroutine(this._af2017BreakEf.anmProcess());
			StartCoroutine(this._af2017TouchAnm.anmProcess());

			// 終了を待つ
			while ( anmCount < 1 )
			{
				// This branch runs once. On the first frame after func04Action fires, it starts
				// the _titleInfo and logo-panel In animations and clears the flag. The loop then
				// waits for _titleInfo's callback, so until func04Action fires the coroutine keeps
				// waiting.
				if ( anmStart )
				{
					this._titleInfo.play("In" ,()=>{anmCount++;});	// マスク表示内容アニメーションの再生開始・終了検出
					this._af2017ZalrariaLogoAnm.play("In");

					StartCoroutine(this._titleInfo.anmProcess());
					StartCoroutine(this._af2017ZalrariaLogoAnm.anmProcess());
					anmStart=false;
				}
				yield return 0;
			}
			soundFunc.release();
			yield return 0;
        }

        /// <summary>
        /// Mirrors alTitleEndProcess for this variant: Out goes only to objects that have an Out
        /// clip, and completion is judged by _titleInfo alone.
        /// </summary>
        private IEnumerator aprilFool2017TitleEndProcess()
        {
            int anmCount = 0;

            // マスク表示内容アニメーションの再生開始・終了検出
            this._titleInfo.play("Out" ,()=>{anmCount++;});

			this._af2017kumaTitleLogo.play("Out" );
			this._af2017KumaBg.play("Out" );
			this._af2017BreakEf.play("Out" );
			this._af2017TouchAnm.play("Out" );
			this._af2017ZalrariaLogoAnm.play("Out");

			// All six anmProcess coroutines start in the same frame; only _titleInfo's has a
			// completion callback.
			StartCoroutine(this._titleInfo.anmProcess());

			StartCoroutine(this._af2017kumaTitleLogo.anmProcess());
			StartCoroutine(this._af2017KumaBg.anmProcess());
			StartCoroutine(this._af2017BreakEf.anmProcess());
			StartCoroutine(this._af2017TouchAnm.anmProcess());
			StartCoroutine(this._af2017ZalrariaLogoAnm.anmProcess());

			// 終了を待つ
			while (anmCount < 1)
            {
                yield return 0;
            }

            yield return 0;
        }

        /// <summary>
        /// Button終了時の処理
        /// </summary>
        private IEnumerator aprilFool2017ButtonEndProcess()
        {
            // Yields a single frame and does nothing else.
            yield return 0;
        }

    }

}
