/*
 * Builds, runs and removes the one-year title screen inside the partial Title class.
 * OneYearTitleStartProcess first clears any earlier instance through OneYearObjectDestroy. It then
 * instantiates prefabs from the Title_003_Common bundle under the scene anchors and wraps the
 * animated ones in MenuGameObject with their clip names. It also collects their particle systems
 * through OneYearParticleSetting and attaches tap handlers before starting the In clips. The
 * instance fields it fills are read by OneYearTitleEndProcess and OneYearButtonEndProcess without
 * null checks, so those two must run only after the start process has assigned them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;

/// <summary>
/// タイトル画面　ワンイヤック版
/// (アイチュウ・固有シーンのプログラム)
/// </summary>
namespace Scenes.Title
{
	public partial class Title:IchuFramework
	{
        //ワンイヤック版オブジェクト破棄
		private IEnumerator OneYearObjectDestroy()
		{
            // Each branch destroys one piece, then waits a frame. Checking both the wrapper and
            // its gameObj lets this run before anything was ever created, and after a build that
            // stopped partway.
            if (_oneYearChrAnm != null && _oneYearChrAnm.gameObj != null)
            {
                Destroy(_oneYearChrAnm.gameObj);
                // Unity's Destroy takes effect at the end of the current frame. Waiting one frame
                // per object lets each removal go through before the next check, and spreads the
                // work over frames.
                yield return 0;
            }
            if (_oneYearBgAnm != null && _oneYearBgAnm.gameObj != null)
            {
                Destroy(_oneYearBgAnm.gameObj);
                yield return 0;
            }
            if (_oneYearIchuLogo != null && _oneYearIchuLogo.gameObj != null)
            {
                Destroy(_oneYearIchuLogo.gameObj);
                yield return 0;
            }
            if (_oneYearMessage != null && _oneYearMessage.gameObj != null)
            {
                Destroy(_oneYearMessage.gameObj);
                yield return 0;
            }
            if (_oneYearTouch != null && _oneYearTouch.gameObj != null)
            {
                Destroy(_oneYearTouch.gameObj);
                yield return 0;
            }
            // The star logo wrappers below point at the Ctrl_Pos/Title_Star child of the star logo
            // roots. The roots themselves are destroyed separately further down.
            if (_oneYearZalrariaLogoPanel != null && _oneYearZalrariaLogoPanel.gameObj != null)
            {
                Destroy(_oneYearZalrariaLogoPanel.gameObj);
                yield return 0;
            }
            if (_oneYearStarLogoEF01 != null && _oneYearStarLogoEF01.gameObj != null)
            {
                Destroy(_oneYearStarLogoEF01.gameObj);
                yield return 0;
            }
            if (_oneYearStarLogoEF02 != null && _oneYearStarLogoEF02.gameObj != null)
            {
                Destroy(_oneYearStarLogoEF02.gameObj);
                yield return 0;
            }
            if (_oneYearStarLogoEF03 != null && _oneYearStarLogoEF03.gameObj != null)
            {
                Destroy(_oneYearStarLogoEF03.gameObj);
                yield return 0;
            }
            if (_oneYearStarLogoEF04 != null && _oneYearStarLogoEF04.gameObj != null)
            {
                Destroy(_oneYearStarLogoEF04.gameObj);
                yield return 0;
            }
            // The star logo roots, the effect roots and the logo effect are held as bare
            // GameObjects, so only the reference itself is checked.
            if (_oneYearStarLogo01GameObject != null)
            {
                Destroy(_oneYearStarLogo01GameObject);
                yield return 0;
            }
            if (_oneYearStarLogo02GameObject != null)
            {
                Destroy(_oneYearStarLogo02GameObject);
                yield return 0;
            }
            if (_oneYearStarLogo03GameObject != null)
            {
                Destroy(_oneYearStarLogo03GameObject);
                yield return 0;
            }
            if (_oneYearStarLogo04GameObject != null)
            {
                Destroy(_oneYearStarLogo04GameObject);
                yield return 0;
            }
            if (_oneYearEffect01GameObject != null)
            {
                Destroy(_oneYearEffect01GameObject);
                yield return 0;
            }
            if (_oneYearEffect02GameObject != null)
            {
                Destroy(_oneYearEffect02GameObject);
                yield return 0;
            }
            if (_oneYearEffect03GameObject != null)
            {
                Destroy(_oneYearEffect03GameObject);
                yield return 0;
            }
            if (_oneYearEffect04GameObject != null)
            {
                Destroy(_oneYearEffect04GameObject);
                yield return 0;
            }
            if (_oneYearEffect05GameObject != null)
            {
                Destroy(_oneYearEffect05GameObject);
                yield return 0;
            }
            if (_oneYearEffect06GameObject != null)
            {
                Destroy(_oneYearEffect06GameObject);
                yield return 0;
            }
            if (_oneYearEffect07GameObject != null)
            {
                Destroy(_oneYearEffect07GameObject);
                yield return 0;
            }
            if (_oneYearEffect08GameObject != null)
            {
                Destroy(_oneYearEffect08GameObject);
                yield return 0;
            }
            if (_oneYearEffectLogo != null)
            {
                Destroy(_oneYearEffectLogo);
                yield return 0;
            }
            // The list only holds ParticleSystem components found on the effect objects destroyed
            // above. Clearing and nulling it drops those references, and OneYearTitleStartProcess
            // creates a fresh list before refilling it.
            if (_oneYearParticle != null)
            {
                _oneYearParticle.Clear();
                _oneYearParticle = null;
            }

            // OneYearInit runs only after every Destroy above has been issued and the particle
            // list has been dropped.
            OneYearInit();
            yield return 0;
		}

        //ワンイヤック版タイトル処理
		private IEnumerator OneYearTitleStartProcess()
        {
            // Counts completion callbacks. _titleInfo and the four star logo In clips each add
            // one, giving the total of five that the wait near the end of this method needs.
            int anmCount = 0;
            
            // The title BGM cue list is removed and added again on every start. The returned
            // CueSheet is only played after all objects are set up, so the music begins in the
            // same frame as the In clips.
            Scenes.Common.SoundManager.removeCueList(ConstManager.kTitleBgm);
            Scenes.Common.CueSheet bgm=Scenes.Common.SoundManager.addCueList(ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath(ConstManager.kTitleBgm), 0);

            yield return 0;
            // The nested coroutine is awaited, so the objects and fields from an earlier run are
            // gone before new ones are assigned to the same fields.
            yield return StartCoroutine(OneYearObjectDestroy());
            
            // Must exist before the OneYearParticleSetting calls, which append to it without a
            // null check.
            _oneYearParticle = new List<ParticleSystem>();
            // These are the five anchor roots. The 2D pieces go under the top, center and bottom
            // anchors, and the star logos and effects go under the two 3D anchors.
            var goOneYearTop = GameObject.Find("Title/" + TitleConst.kAnchorTop + "/");
            var goOneYearCenter = GameObject.Find("Title/" + TitleConst.kAnchorCenter + "/");
            var goOneYearBottom = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/");
            var goOneYear3DTop = GameObject.Find("Title/" + TitleConst.kAnchorTop3d + "/");
            var goOneYear3DCenter = GameObject.Find("Title/" + TitleConst.kAnchorCenter3d + "/");

            // Each prefab is loaded from the Title_003_Common bundle and instantiated as a child
            // of its anchor by NGUITools.AddChild. A one-frame yield after each spreads the
            // instantiation over frames.
            var chr = NGUITools.AddChild(goOneYearTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_02_Chr", typeof(GameObject)) as GameObject);
            yield return 0;

            var bg = NGUITools.AddChild(goOneYearTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_02_Bg", typeof(GameObject)) as GameObject);
            yield return 0;

            var iChuLogo = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_05_IchuLogo", typeof(GameObject)) as GameObject);
            yield return 0;

            var message = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_05_Message", typeof(GameObject)) as GameObject);
            yield return 0;

            var touch = NGUITools.AddChild(goOneYearCenter, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_05_Touch", typeof(GameObject)) as GameObject);
            yield return 0;

            var zalrariaLogoPanel = NGUITools.AddChild(goOneYearBottom, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_08_ZalrariaLogoPanel", typeof(GameObject)) as GameObject);
            yield return 0;

            // The star logo and effect roots go straight into fields because OneYearObjectDestroy
            // removes them directly. The 2D pieces stay local until they are wrapped below.
            _oneYearStarLogo01GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_StarLogoEF_01", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearStarLogo02GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_StarLogoEF_02", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearStarLogo03GameObject = NGUITools.AddChild(goOneYear3DCenter, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_15_StarLogoEF_03", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearStarLogo04GameObject = NGUITools.AddChild(goOneYear3DCenter, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_15_StarLogoEF_04", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearEffect01GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_01RB", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearEffect02GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_02TT", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearEffect03GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_03LL", typeof(GameObject)) as GameObject);
            yield return 0;
            
            _oneYearEffect04GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_04IB", typeof(GameObject)) as GameObject);
            yield return 0;
            
            _oneYearEffect05GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_05Ars", typeof(GameObject)) as GameObject);
            yield return 0;
            
            _oneYearEffect06GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_06PS", typeof(GameObject)) as GameObject);
            yield return 0;
            
            _oneYearEffect07GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_07FF", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearEffect08GameObject = NGUITools.AddChild(goOneYear3DTop, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_12_Effect_08TB", typeof(GameObject)) as GameObject);
            yield return 0;

            _oneYearEffectLogo = NGUITools.AddChild(goOneYear3DCenter, ResourceManager.load2("Title_003_Common").LoadAsset("Title_003_15_Effect_Logo", typeof(GameObject)) as GameObject);
            yield return 0;

            // Each list gives the clip names for one wrapper. Message and the star logos are given
            // only In and Off entries. The later Out calls go only to wrappers whose lists include
            // an Out clip: touch, logo and background.
            _oneYearChrAnm = new Menu.MenuGameObject(chr, new List<string> { "Title_003_Chr_In", "Title_003_Chr_Off", "Title_003_Chr_On", "Title_003_Chr_Out" });
            _oneYearBgAnm = new Menu.MenuGameObject(bg, new List<string> { "Title_003_Bg_In", "Title_003_Bg_Off", "Title_003_Bg_On", "Title_003_Bg_Out" });
            _oneYearIchuLogo = new Menu.MenuGameObject(iChuLogo, new List<string> { "Title_003_Logo_In", "Title_003_Logo_Off", "Title_003_Logo_On", "Title_003_Logo_Out" });
            _oneYearMessage = new Menu.MenuGameObject(message, new List<string> { "Title_003_Message_In", "Title_003_Message_Off" });
            _oneYearTouch = new Menu.MenuGameObject(touch, new List<string> { "Title_003_Touch_In", "Title_003_Touch_Off", "Title_003_Touch_On", "Title_003_Touch_Out" });
            _oneYearZalrariaLogoPanel = new Menu.MenuGameObject(zalrariaLogoPanel, new List<string> { "Title_003_Info_In", "Title_003_Info_Off", "Title_003_Info_On", "Title_003_Info_Out" });

            // The star logo wrappers animate the Ctrl_Pos/Title_Star child, not the root. That is
            // why only this child is deactivated at the end of the method while the root stays
            // until OneYearObjectDestroy. A missing child makes FindChild return null, and the
            // .gameObject access then throws.
            _oneYearStarLogoEF01 = new Menu.MenuGameObject(_oneYearStarLogo01GameObject.transform.FindChild("Ctrl_Pos/Title_Star").gameObject, new List<string> { "Title_003_Star01_In", "Title_003_Star01_Off" });
            _oneYearStarLogoEF02 = new Menu.MenuGameObject(_oneYearStarLogo02GameObject.transform.FindChild("Ctrl_Pos/Title_Star").gameObject, new List<string> { "Title_003_Star02_In", "Title_003_Star02_Off" });
            _oneYearStarLogoEF03 = new Menu.MenuGameObject(_oneYearStarLogo03GameObject.transform.FindChild("Ctrl_Pos/Title_Star").gameObject, new List<string> { "Title_003_Star03_In", "Title_003_Star03_Off" });
            _oneYearStarLogoEF04 = new Menu.MenuGameObject(_oneYearStarLogo04GameObject.transform.FindChild("Ctrl_Pos/Title_Star").gameObject, new List<string> { "Title_003_Star04_In", "Title_003_Star04_Off" });

            //パーティクル　初期化
            OneYearParticleSetting(ref _oneYearEffect01GameObject);
            OneYearParticleSetting(ref _oneYearEffect02GameObject);
            OneYearParticleSetting(ref _oneYearEffect03GameObject);
            OneYearParticleSetting(ref _oneYearEffect04GameObject);
            OneYearParticleSetting(ref _oneYearEffect05GameObject);
            OneYearParticleSetting(ref _oneYearEffect06GameObject);
            OneYearParticleSetting(ref _oneYearEffect07GameObject);
            OneYearParticleSetting(ref _oneYearEffect08GameObject);
            // Only the logo effect passes true, so it contributes five particle systems. The eight
            // effect objects give three each, so the list ends with 8 × 3 + 5 = 29 entries.
            OneYearParticleSetting(ref _oneYearEffectLogo, true);

            // Every collected system is rewound to time zero and stopped, so none of them play
            // while the remaining setup yields. They are all started together in the same frame as
            // the In clips below.
            if (_oneYearParticle != null) 
            {
                for (int particleCount = 0; particleCount < _oneYearParticle.Count; particleCount++)
                {
                    _oneYearParticle[particleCount].time = 0f;
                    _oneYearParticle[particleCount].Stop();
                }
            }

            yield return 0;

            // The face tap targets are attached, and the coroutine waits for that, before the
            // background handler is added and before anything is shown.
            yield return StartCoroutine(OneYearSphereColliderSetting());

            // A background tap sets _gotoSts to 0 and raises _tapCount only while _tapCount is
            // still 0. For example, the first tap moves it from 0 to 1, and every later tap does
            // nothing until something else resets it to 0.
            _oneYearBgAnm.gameObj.AddComponent<Menu.MenuButtonClickAction>().clickAction(delegate
            {
                if (_tapCount == 0)
                {
                    _gotoSts = 0;
                    _tapCount++;
                }
            });

            yield return 0;

            // Music, hiding the warning pieces, the In clips and the particle start all happen in
            // the same frame, with no yield between them.
            bgm.play("1",true);

            _titleWarningkuma.play("Off");
            _titleWarningTxt.play("Off");

            // Only _titleInfo and the four star logos pass a callback, so they alone decide when
            // the wait below ends. The other In clips may still be running when it does.
            _titleInfo.play("In", delegate { anmCount++; });
            _oneYearChrAnm.play("In");
            _oneYearBgAnm.play("In");
            _oneYearIchuLogo.play("In");
            _oneYearMessage.play("In");
            _oneYearTouch.play("In");
            _oneYearZalrariaLogoPanel.play("In");
            _oneYearStarLogoEF01.play("In", delegate{ anmCount++; });
            _oneYearStarLogoEF02.play("In", delegate{ anmCount++; });
            _oneYearStarLogoEF03.play("In", delegate{ anmCount++; });
            _oneYearStarLogoEF04.play("In", delegate{ anmCount++; });

            if (_oneYearParticle != null)
            {
                for (int particleCount = 0; particleCount < _oneYearParticle.Count; particleCount++)
                {
                    _oneYearParticle[particleCount].Play();
                }
            }

            // Each wrapper's anmProcess, including _titleInfo, is started as its own coroutine
            // only after every play call has been made. These are not awaited here.
            StartCoroutine(_oneYearChrAnm.anmProcess());
            StartCoroutine(_oneYearBgAnm.anmProcess());
            StartCoroutine(_oneYearIchuLogo.anmProcess());
            StartCoroutine(_oneYearMessage.anmProcess());
            StartCoroutine(_oneYearTouch.anmProcess());
            StartCoroutine(_oneYearZalrariaLogoPanel.anmProcess());
            StartCoroutine(_titleInfo.anmProcess());
            StartCoroutine(_oneYearStarLogoEF01.anmProcess());
            StartCoroutine(_oneYearStarLogoEF02.anmProcess());
            StartCoroutine(_oneYearStarLogoEF03.anmProcess());
            StartCoroutine(_oneYearStarLogoEF04.anmProcess());
            
            // Waits one frame at a time until all five callbacks have fired. If any of those five
            // clips never completes, this coroutine does not return.
            while (anmCount < 5) { yield return 0; }
            
            //不要なオブジェクトを消し込む
            _oneYearStarLogoEF01.gameObj.SetActive(false);
            _oneYearStarLogoEF02.gameObj.SetActive(false);
            _oneYearStarLogoEF03.gameObj.SetActive(false);
            _oneYearStarLogoEF04.gameObj.SetActive(false);
            // The star logo children stay inactive from here on. OneYearObjectDestroy later
            // removes them along with their roots.
            yield return 0;
		}

        //ワンイヤック版タイトル終了処理
		private IEnumerator OneYearTitleEndProcess()
        {
            // Four Out clips each add one through their callback, and the wait ends when all four
            // have finished. The character, message, _oneYearZalrariaLogoPanel and star logos get
            // no Out clip here.
            int anmCount = 0;
            
            _oneYearTouch.play("Out",delegate{anmCount++;});
            _titleInfo.play("Out",delegate{anmCount++;});
            _oneYearIchuLogo.play("Out",delegate{anmCount++;});
            _oneYearBgAnm.play("Out",delegate{anmCount++;});
            
            // The wait below only counts completions, so the order in which these coroutines are
            // started does not change when it ends.
            StartCoroutine(_oneYearTouch.anmProcess());
            StartCoroutine(_titleInfo.anmProcess());
            StartCoroutine(_oneYearBgAnm.anmProcess());
            StartCoroutine(_oneYearIchuLogo.anmProcess());
            
          
            while (anmCount < 4) { yield return 0; }
            
		}
        //ワンイヤック　スタートボタンを押した時の待機処理
        private IEnumerator OneYearButtonEndProcess()
        {
            int anmCount = 0;
            // The touch prompt is hidden at once rather than animated out. After that, only
            // _titleInfo and the background play Out, and the method returns one frame after both
            // callbacks have fired.
            _oneYearTouch.gameObj.SetActive(false);

            _titleInfo.play("Out", delegate { anmCount++; });
            _oneYearBgAnm.play("Out", delegate { anmCount++; });

            StartCoroutine(_titleInfo.anmProcess());
            StartCoroutine(_oneYearBgAnm.anmProcess());

            while (anmCount < 2) { yield return 0; }


            yield return 0;

        }
        //ワンイヤック版パーティクル設定
        private void OneYearParticleSetting(ref GameObject data_,bool isLogo_=false)
        {
            // Each effect prefab must have these three children under Ctrl_Effect_Pos, each
            // carrying a ParticleSystem; a missing child makes FindChild return null and the
            // .gameObject access throw. The systems are appended in this order to
            // _oneYearParticle, which must already be non-null. data_ is only read.
            _oneYearParticle.Add(data_.transform.FindChild("Ctrl_Effect_Pos/TitleEF_Star3PT").gameObject.GetComponent<ParticleSystem>());
            _oneYearParticle.Add(data_.transform.FindChild("Ctrl_Effect_Pos/TitleEF_WingPT").gameObject.GetComponent<ParticleSystem>());
            _oneYearParticle.Add(data_.transform.FindChild("Ctrl_Effect_Pos/TitleEF_OnpuPT").gameObject.GetComponent<ParticleSystem>());
            // Only the logo effect carries the two ring systems, which are appended after its
            // three shared ones.
            if (isLogo_)
            {
                _oneYearParticle.Add(data_.transform.FindChild("Ctrl_Effect_Pos/TitleEF_Ring_RingB03").gameObject.GetComponent<ParticleSystem>());
                _oneYearParticle.Add(data_.transform.FindChild("Ctrl_Effect_Pos/TitleEF_Ring_RingA03").gameObject.GetComponent<ParticleSystem>());
            }
        }
        //ワンイヤック用　キャラ顔面スフィアにタップ処理を設定
        private IEnumerator OneYearSphereColliderSetting()
        {
            // With no character object, nothing is attached and the method only yields once.
            // Otherwise 29 children, 01_Face to 29_Face under Ctrl_Pos/Ctrl_FaceCollider, each get
            // a click action along with their number.
            if (_oneYearChrAnm != null && _oneYearChrAnm.gameObj != null)
            {
                var tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/01_Face").gameObject;

                AddClickAction(ref tmp, 1);
                
                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/02_Face").gameObject;
                AddClickAction(ref tmp, 2);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/03_Face").gameObject;
                AddClickAction(ref tmp, 3);

                // The yields between small batches spread the 29 lookups and component additions
                // over several frames.
                yield return 0;

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/04_Face").gameObject;
                AddClickAction(ref tmp, 4);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/05_Face").gameObject;
                AddClickAction(ref tmp, 5);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/06_Face").gameObject;
                AddClickAction(ref tmp, 6);

                yield return 0;

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/07_Face").gameObject;
                AddClickAction(ref tmp, 7);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/08_Face").gameObject;
                AddClickAction(ref tmp, 8);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/09_Face").gameObject;
                AddClickAction(ref tmp, 9);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/10_Face").gameObject;
                AddClickAction(ref tmp, 10);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/11_Face").gameObject;
                AddClickAction(ref tmp, 11);

                yield return 0;

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/12_Face").gameObject;
                AddClickAction(ref tmp, 12);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/13_Face").gameObject;
                AddClickAction(ref tmp, 13);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/14_Face").gameObject;
                AddClickAction(ref tmp, 14);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/15_Face").gameObject;
                AddClickAction(ref tmp, 15);

                yield return 0;

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/16_Face").gameObject;
                AddClickAction(ref tmp, 16);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/17_Face").gameObject;
                AddClickAction(ref tmp, 17);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/18_Face").gameObject;
                AddClickAction(ref tmp, 18);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/19_Face").gameObject;
                AddClickAction(ref tmp, 19);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/20_Face").gameObject;
                AddClickAction(ref tmp, 20);

                yield return 0;

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/21_Face").gameObject;
                AddClickAction(ref tmp, 21);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/22_Face").gameObject;
                AddClickAction(ref tmp, 22);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/23_Face").gameObject;
                AddClickAction(ref tmp, 23);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/24_Face").gameObject;
                AddClickAction(ref tmp, 24);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/25_Face").gameObject;
                AddClickAction(ref tmp, 25);

                // The lookup for 26_Face runs before the yield, and its click action is attached
                // the following frame. tmp keeps that object across the yield.
                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/26_Face").gameObject;
                yield return 0;

                AddClickAction(ref tmp, 26);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/27_Face").gameObject;
                AddClickAction(ref tmp, 27);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/28_Face").gameObject;
                AddClickAction(ref tmp, 28);

                tmp = _oneYearChrAnm.gameObj.transform.FindChild("Ctrl_Pos/Ctrl_FaceCollider/29_Face").gameObject;
                AddClickAction(ref tmp, 29);
                
            }
            yield return 0;
        }
        /// <summary>
        /// Adds a MenuButtonClickAction component to tmp_ and registers a handler through its
        /// clickAction method, in the same way as the background tap in OneYearTitleStartProcess.
        /// </summary>
        private void AddClickAction(ref GameObject tmp_, ushort chrId_)
        {
            tmp_.AddComponent<Menu.MenuButtonClickAction>().clickAction(delegate()
            {
            });

        }
	}
}
