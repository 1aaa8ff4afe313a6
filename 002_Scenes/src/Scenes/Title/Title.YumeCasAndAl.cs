/*
 * Builds, animates, resets and tears down two title-screen variants, yumeCas and Al, both drawn on
 * the same anchor objects under "Title/". Each start coroutine reloads the title BGM cue sheet and
 * first waits for its destroy coroutine. It then instantiates prefabs from one asset bundle, wraps
 * them in MenuGameObject, plays "In" and runs their anmProcess coroutines. It finishes once the
 * shared _titleInfo's "In" callback fires. Both variants share _tapCount and _gotoSts through a
 * one-shot click handler, and each destroy coroutine ends by calling its init method so the
 * wrapper fields are rebuilt from scratch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{

  public partial class Title : IchuFramework
  {

#region Ykm

    /// <summary>
    /// Puts every yumeCas object into its "Off" state without destroying anything. Both the wrapper
    /// and its gameObj are null-checked, so this can run before the start coroutine has built
    /// anything or after the destroy coroutine has removed it.
    /// </summary>
    void yumeCasReset()
    {
      if (_yumeCasBgAnm              != null && _yumeCasBgAnm.gameObj              != null) { _yumeCasBgAnm.play("Off");              }
      if (_yumeCasSpotAnm            != null && _yumeCasSpotAnm.gameObj            != null) { _yumeCasSpotAnm.play("Off");            }
      if (_yumeCasChrAnm             != null && _yumeCasChrAnm.gameObj             != null) { _yumeCasChrAnm.play("Off");             }
      if (_yumeCasTouchAnm           != null && _yumeCasTouchAnm.gameObj           != null) { _yumeCasTouchAnm.play("Off");           }
      if (_yumeCasZalrariaLogoAnm       != null && _yumeCasZalrariaLogoAnm.gameObj       != null) { _yumeCasZalrariaLogoAnm.play("Off");       }
      if (_yumeCasLogoAnm            != null && _yumeCasLogoAnm.gameObj            != null) { _yumeCasLogoAnm.play("Off");            }
      if (_yumeCasStar01Anm          != null && _yumeCasStar01Anm.gameObj          != null) { _yumeCasStar01Anm.play("Off");          }
      if (_yumeCasStar02Anm          != null && _yumeCasStar02Anm.gameObj          != null) { _yumeCasStar02Anm.play("Off");          }
      // These four objects have no MenuGameObject wrapper, so they are hidden by deactivation
      // instead of an "Off" animation.
      if (_yumeCasPaperBomGameObject != null)               { _yumeCasPaperBomGameObject.SetActive(false);     }
      if (_yumeCasStarLogoEF01GameObject != null)           { _yumeCasStarLogoEF01GameObject.SetActive(false); }
      if (_yumeCasStarLogoEF02GameObject != null)           { _yumeCasStarLogoEF02GameObject.SetActive(false); }
      if (_yumeCasEffectCrossGameObject  != null)           { _yumeCasEffectCrossGameObject.SetActive(false);  }
      // Rewinding to time 0 before Stop means the next Play call starts each particle system from
      // the beginning.
      if (_yumeCasParticle != null) { for (int i=0; i<_yumeCasParticle.Count; i++) { _yumeCasParticle[i].time = 0; _yumeCasParticle[i].Stop(); } }
    }

    /// <summary>
    /// Unity's Object.Destroy takes effect at the end of the frame, and each destroy is followed by
    /// a one-frame yield, so teardown is spread over up to eleven frames. The two star wrappers are
    /// not destroyed directly: their objects are children of the StarLogoEF objects and go with
    /// them.
    /// </summary>
    IEnumerator yumeCasObjectDestroy()
    {
      if (_yumeCasBgAnm              != null && _yumeCasBgAnm.gameObj              != null) { Object.Destroy(_yumeCasBgAnm.gameObj);              yield return 0; }
      if (_yumeCasSpotAnm            != null && _yumeCasSpotAnm.gameObj            != null) { Object.Destroy(_yumeCasSpotAnm.gameObj);            yield return 0; }
      if (_yumeCasChrAnm             != null && _yumeCasChrAnm.gameObj             != null) { Object.Destroy(_yumeCasChrAnm.gameObj);             yield return 0; }
      if (_yumeCasTouchAnm           != null && _yumeCasTouchAnm.gameObj           != null) { Object.Destroy(_yumeCasTouchAnm.gameObj);           yield return 0; }
      if (_yumeCasZalrariaLogoAnm       != null && _yumeCasZalrariaLogoAnm.gameObj       != null) { Object.Destroy(_yumeCasZalrariaLogoAnm.gameObj);       yield return 0; }
      if (_yumeCasLogoAnm            != null && _yumeCasLogoAnm.gameObj            != null) { Object.Destroy(_yumeCasLogoAnm.gameObj);            yield return 0; }
      if (_yumeCasPaperBomGameObject != null)               { Object.Destroy(_yumeCasPaperBomGameObject);     yield return 0; }
      if (_yumeCasStarLogoEF01GameObject != null)           { Object.Destroy(_yumeCasStarLogoEF01GameObject); yield return 0; }
      if (_yumeCasStarLogoEF02GameObject != null)           { Object.Destroy(_yumeCasStarLogoEF02GameObject); yield return 0; }
      if (_yumeCasEffectCrossGameObject  != null)           { Object.Destroy(_yumeCasEffectCrossGameObject);  yield return 0; }
      // The particle systems were components of the objects destroyed above, so the list is only
      // cleared and dropped, not destroyed item by item.
      if (_yumeCasParticle != null)                         { _yumeCasParticle.Clear(); _yumeCasParticle = null;              }
      yield return 0;
      
      // Runs after the final yield, once every destroy above has taken effect.
      yumeCasInit();
    }

    IEnumerator yumeCasTitleStartProcess()
    {
      // Only _titleInfo's "In" completion callback increments this, and the loop near the end
      // waits for it to reach 1.
      int anmCount = 0;
      // The cue sheet is removed before it is added again, so each start works on a freshly added
      // sheet; bgm is kept local and played only after all objects exist.
      SoundManager.removeCueList(ConstManager.kTitleBgm);
      CueSheet bgm = SoundManager.addCueList(ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath(ConstManager.kTitleBgm));
      yield return 0;

      // Waits for the previous instance to be fully destroyed, so old and new objects never exist
      // together under the same anchors.
      yield return StartCoroutine(yumeCasObjectDestroy());

      // A new list is needed because the destroy coroutine set this field to null.
      _yumeCasParticle = new List<ParticleSystem>();
      GameObject goYumeCasCenter  = GameObject.Find("Title/" + TitleConst.kAnchorCenter + "/");
      GameObject goYumeCasBottom  = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/");
      GameObject goYumeCas3DCenter = GameObject.Find("Title/" + TitleConst.kAnchorCenter3d + "/");
      GameObject goYumeCas3DBottom = GameObject.Find("Title/" + TitleConst.kAnchorBottom3d + "/");

      // Each prefab is loaded from the "Title_004" bundle and parented under its anchor, with one
      // frame yielded per object. For example, Bg, Spot and Chr go under the center anchor, and
      // Touch, the logo panel and Logo go under the bottom anchor.
      GameObject bg         = NGUITools.AddChild(goYumeCasCenter, ResourceManager.load2("Title_004").LoadAsset("Title_004_05_Bg",       typeof(GameObject)) as GameObject); yield return 0;
      GameObject spot       = NGUITools.AddChild(goYumeCasCenter, ResourceManager.load2("Title_004").LoadAsset("Title_004_05_Spot",     typeof(GameObject)) as GameObject); yield return 0;
      GameObject chr        = NGUITools.AddChild(goYumeCasCenter, ResourceManager.load2("Title_004").LoadAsset("Title_004_05_Chr",      typeof(GameObject)) as GameObject); yield return 0;
      GameObject touch      = NGUITools.AddChild(goYumeCasBottom, ResourceManager.load2("Title_004").LoadAsset("Title_004_08_Touch",    typeof(GameObject)) as GameObject); yield return 0;
      GameObject liberlogo  = NGUITools.AddChild(goYumeCasBottom, ResourceManager.load2("Title_004").LoadAsset("Title_004_08_ZalrariaLogoPanel",    typeof(GameObject)) as GameObject); yield return 0;
      GameObject logo       = NGUITools.AddChild(goYumeCasBottom, ResourceManager.load2("Title_004").LoadAsset("Title_004_08_Logo", typeof(GameObject)) as GameObject); yield return 0;
      // These four objects are stored directly in fields rather than wrapped, because reset and
      // destroy handle them as plain GameObjects.
      _yumeCasPaperBomGameObject     = NGUITools.AddChild(goYumeCas3DCenter, ResourceManager.load2("Title_004").LoadAsset("Title_004_15_PaperBom",     typeof(GameObject)) as GameObject); yield return 0;
      _yumeCasStarLogoEF01GameObject = NGUITools.AddChild(goYumeCas3DBottom, ResourceManager.load2("Title_004").LoadAsset("Title_004_18_StarLogoEF_01", typeof(GameObject)) as GameObject); yield return 0;
      _yumeCasStarLogoEF02GameObject = NGUITools.AddChild(goYumeCas3DBottom, ResourceManager.load2("Title_004").LoadAsset("Title_004_18_StarLogoEF_02", typeof(GameObject)) as GameObject); yield return 0;
      _yumeCasEffectCrossGameObject  = NGUITools.AddChild(goYumeCas3DBottom, ResourceManager.load2("Title_004").LoadAsset("Title_004_18_Effect_Cross",  typeof(GameObject)) as GameObject); yield return 0;

      // Each wrapper gets four clip names ending in In, Off, On and Out.
      _yumeCasBgAnm       = new MenuGameObject(bg,       new List<string>(){ "Title_004_Bg_In",       "Title_004_Bg_Off",       "Title_004_Bg_On",       "Title_004_Bg_Out"       });
      _yumeCasSpotAnm     = new MenuGameObject(spot,     new List<string>(){ "Title_004_Spot_In",     "Title_004_Spot_Off",     "Title_004_Spot_On",     "Title_004_Spot_Out"     });
      _yumeCasChrAnm      = new MenuGameObject(chr,      new List<string>(){ "Title_004_Chr_In",      "Title_004_Chr_Off",      "Title_004_Chr_On",      "Title_004_Chr_Out"      });
      _yumeCasTouchAnm    = new MenuGameObject(touch,    new List<string>(){ "Title_004_Touch_In",    "Title_004_Touch_Off",    "Title_004_Touch_On",    "Title_004_Touch_Out"    });
      _yumeCasZalrariaLogoAnm      = new MenuGameObject(liberlogo,      new List<string>(){ "Title_004_Info_In",      "Title_004_Info_Off",      "Title_004_Info_On",      "Title_004_Info_Out"      });
      _yumeCasLogoAnm     = new MenuGameObject(logo,     new List<string>(){ "Title_004_Logo_In",     "Title_004_Logo_Off",     "Title_004_Logo_On",     "Title_004_Logo_Out"     });
      // The star wrappers get only In and Off clip names, which is why the end coroutine hides
      // them instead of playing "Out". Each one wraps a child found by path inside a StarLogoEF
      // object.
      _yumeCasStar01Anm   = new MenuGameObject(_yumeCasStarLogoEF01GameObject.transform.FindChild("Ctrl_Pos/Title_StarDC").gameObject,    new List<string>(){ "Title_004_Star01_In",   "Title_004_Star01_Off"  });
      _yumeCasStar02Anm   = new MenuGameObject(_yumeCasStarLogoEF02GameObject.transform.FindChild("Ctrl_Pos/Title_StarIchu").gameObject, new List<string>(){ "Title_004_Star02_In",   "Title_004_Star02_Off"  });

      // Fourteen particle systems are gathered by child path. The prefabs must contain each path,
      // because FindChild returns null for a missing one and the following GetComponent call would
      // then throw.
      _yumeCasParticle.Add(_yumeCasPaperBomGameObject .transform.FindChild("PT_Bom_R")                         .GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasPaperBomGameObject .transform.FindChild("PT_Bom_L")                         .GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasEffectCrossGameObject        .transform.FindChild("Ctrl_Effect_Pos/TitleEF_Ring_Ring01").GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasEffectCrossGameObject        .transform.FindChild("Ctrl_Effect_Pos/TitleEF_Ring_Ring02").GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasEffectCrossGameObject        .transform.FindChild("Ctrl_Effect_Pos/TitleEF_Star3PT")           .GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasEffectCrossGameObject        .transform.FindChild("Ctrl_Effect_Pos/TitleEF_WingPT")            .GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasEffectCrossGameObject        .transform.FindChild("Ctrl_Effect_Pos/TitleEF_OnpuPT")            .GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasEffectCrossGameObject        .transform.FindChild("Ctrl_Effect_Pos/TitleEF_DcStarPT")          .GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasStarLogoEF01GameObject.transform.FindChild("Ctrl_Pos/Title_StarDC/TitleEF_RingPT01"  ).GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasStarLogoEF01GameObject.transform.FindChild("Ctrl_Pos/Title_StarDC/TitleEF_RingPT02"  ).GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasStarLogoEF01GameObject.transform.FindChild("Ctrl_Pos/Title_StarDC/TitleEF_RingPT03"  ).GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasStarLogoEF02GameObject.transform.FindChild("Ctrl_Pos/Title_StarIchu/TitleEF_RingPT01").GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasStarLogoEF02GameObject.transform.FindChild("Ctrl_Pos/Title_StarIchu/TitleEF_RingPT02").GetComponent<ParticleSystem>());
      _yumeCasParticle.Add(_yumeCasStarLogoEF02GameObject.transform.FindChild("Ctrl_Pos/Title_StarIchu/TitleEF_RingPT03").GetComponent<ParticleSystem>());
      yield return 0;
      // All particles are stopped right after creation so none run until they are played together
      // with the "In" animations below.
      if (_yumeCasParticle != null) { for (int i=0; i<_yumeCasParticle.Count; i++) { _yumeCasParticle[i].time = 0; _yumeCasParticle[i].Stop(); } }

      // Clicking the background acts only while _tapCount is 0. The first tap sets _gotoSts to 0
      // and raises _tapCount to 1, so later taps do nothing until _tapCount is reset elsewhere.
      _yumeCasBgAnm.gameObj.AddComponent<MenuButtonClickAction>().clickAction( () => {
        if (_tapCount == 0)
        {
          _gotoSts = 0;
          _tapCount ++;
        }
      } );
      yield return 0;

      // The BGM starts only after every object and the click handler are in place.
      bgm.play("1", true);

      // The warning objects are switched "Off" so they do not stay visible over this variant.
      _titleWarningkuma.play("Off");
      _titleWarningTxt.play("Off");
      // Only _titleInfo gets a completion callback, so its "In" alone decides when this coroutine
      // ends.
      _titleInfo      .play("In", () => { anmCount ++; });
      _yumeCasStar01Anm.play("In");
      _yumeCasStar02Anm.play("In");
      _yumeCasBgAnm.play("In");
      _yumeCasSpotAnm.play("In");
      _yumeCasChrAnm.play("In");
      _yumeCasTouchAnm.play("In");
      _yumeCasZalrariaLogoAnm.play("In");
      _yumeCasLogoAnm.play("In");
      if (_yumeCasParticle != null) { for (int i=0; i<_yumeCasParticle.Count; i++) { _yumeCasParticle[i].Play(); } }
      // The anmProcess coroutines are started without being awaited, so all the animations run in
      // parallel.
      StartCoroutine(_yumeCasBgAnm.anmProcess());
      StartCoroutine(_yumeCasSpotAnm.anmProcess());
      StartCoroutine(_yumeCasChrAnm.anmProcess());
      StartCoroutine(_yumeCasTouchAnm.anmProcess());
      StartCoroutine(_yumeCasZalrariaLogoAnm.anmProcess());
      StartCoroutine(_yumeCasLogoAnm.anmProcess());
      StartCoroutine(_titleWarningkuma.anmProcess());
      StartCoroutine(_titleWarningTxt.anmProcess());
      StartCoroutine(_titleInfo.anmProcess());
      StartCoroutine(_yumeCasStar01Anm.anmProcess());
      StartCoroutine(_yumeCasStar02Anm.anmProcess());
      // Polls once per frame until _titleInfo's "In" callback has fired; the other animations may
      // still be running when the loop exits.
      while (anmCount < 1) { yield return 0; }
      // The stars are deactivated as soon as _titleInfo finishes its "In", whatever state their
      // own animations are in.
      _yumeCasStar01Anm.gameObj.SetActive(false);
      _yumeCasStar02Anm.gameObj.SetActive(false);

      yield return 0;
    }

    /// <summary>
    /// Plays "Out" on the yumeCas wrappers and _titleInfo, then waits only for _titleInfo's "Out"
    /// callback. The objects are not destroyed here.
    /// </summary>
    IEnumerator yumeCasTitleEndProcess()
    {
      int anmCount = 0;
      // The stars are hidden directly because their wrappers were built without an Out clip name.
      _yumeCasStar01Anm.gameObj.SetActive(false);
      _yumeCasStar02Anm.gameObj.SetActive(false);
      _titleInfo.play("Out", () => { anmCount ++; });
      _yumeCasBgAnm.play("Out");
      _yumeCasSpotAnm.play("Out");
      _yumeCasChrAnm.play("Out");
      _yumeCasTouchAnm.play("Out");
      _yumeCasZalrariaLogoAnm.play("Out");
      _yumeCasLogoAnm.play("Out");
      StartCoroutine(_titleInfo.anmProcess());
      StartCoroutine(_yumeCasBgAnm.anmProcess());
      StartCoroutine(_yumeCasSpotAnm.anmProcess());
      StartCoroutine(_yumeCasChrAnm.anmProcess());
      StartCoroutine(_yumeCasTouchAnm.anmProcess());
      StartCoroutine(_yumeCasZalrariaLogoAnm.anmProcess());
      StartCoroutine(_yumeCasLogoAnm.anmProcess());
      // Waits for the single callback registered on _titleInfo; the other "Out" animations are not
      // awaited.
      while (anmCount < 1) { yield return 0; }
      yield return 0;
    }

    /// <summary>
    /// Yields a single frame and does nothing else, so a caller that waits on it resumes on the
    /// next frame.
    /// </summary>
    IEnumerator yumeCasButtonEndProcess()
    {
      yield return 0;
    }

#endregion

#region Al

    /// <summary>
    /// Nulls all six Al wrappers, so the null guards in alReset and alObjectDestroy skip them until
    /// the start coroutine creates new ones.
    /// </summary>
    void alInit()
    {
      _alTitleLogoAnm   = null;
      _alAlchemistAnm   = null;
      _alTouchAnm       = null;
      _alZalrariaLogoAnm = null;
      _alBaseBgModelAnm = null;
      _alBreakEfAnm     = null;
    }

    /// <summary>
    /// Plays "Off" on each Al wrapper that exists and still has its object. It uses the same double
    /// null check as yumeCasReset, so it can run before creation or after destruction.
    /// </summary>
    void alReset()
    {
      if (_alTitleLogoAnm   != null && _alTitleLogoAnm.gameObj != null) { _alTitleLogoAnm.play("Off");   }
      if (_alAlchemistAnm   != null && _alAlchemistAnm.gameObj != null) { _alAlchemistAnm.play("Off");   }
      if (_alTouchAnm       != null && _alTouchAnm.gameObj     != null) { _alTouchAnm.play("Off");       }
      if (_alZalrariaLogoAnm   != null && _alZalrariaLogoAnm.gameObj != null) { _alZalrariaLogoAnm.play("Off");   }
      if (_alBaseBgModelAnm != null && _alBaseBgModelAnm.gameObj != null) { _alBaseBgModelAnm.play("Off"); }
      if (_alBreakEfAnm     != null && _alBreakEfAnm.gameObj != null) { _alBreakEfAnm.play("Off"); }
    }

    /// <summary>
    /// Destroys each Al object with a one-frame yield after each, then calls alInit so the fields
    /// no longer point at destroyed objects.
    /// </summary>
    IEnumerator alObjectDestroy()
    {
      if (_alTitleLogoAnm != null && _alTitleLogoAnm.gameObj != null) { Object.Destroy(_alTitleLogoAnm.gameObj); yield return 0; }
      if (_alAlchemistAnm != null && _alAlchemistAnm.gameObj != null) { Object.Destroy(_alAlchemistAnm.gameObj); yield return 0; }
      if (_alTouchAnm     != null && _alTouchAnm.gameObj     != null) { Object.Destroy(_alTouchAnm.gameObj);     yield return 0; }
      if (_alZalrariaLogoAnm != null && _alZalrariaLogoAnm.gameObj != null) { Object.Destroy(_alZalrariaLogoAnm.gameObj); yield return 0; }
      if (_alBaseBgModelAnm != null && _alBaseBgModelAnm.gameObj != null) { Object.Destroy(_alBaseBgModelAnm.gameObj); yield return 0; }
      if (_alBreakEfAnm != null && _alBreakEfAnm.gameObj != null) { Object.Destroy(_alBreakEfAnm.gameObj); yield return 0; }
      yield return 0;
      alInit();
    }

    /// <summary>
    /// Builds the Al variant. It follows the yumeCas order, but starting _titleInfo's "In" is gated
    /// on a callback from the TitleSoundFunc component of the background model.
    /// </summary>
    IEnumerator alTitleStartProcess()
    {
      int anmCount = 0;
      SoundManager.removeCueList(ConstManager.kTitleBgm);
      CueSheet bgm = SoundManager.addCueList(ConstManager.kTitleBgm, false, DataManager.requiredBgmDataPath(ConstManager.kTitleBgm));
      // A second cue sheet is added alongside the title BGM. alBgm and bgm are both captured by
      // the sound handlers below.
      CueSheet alBgm = SoundManager.addCueList("Sound001_02_999_001", false, DataManager.bgmDataPath("Sound001_02_999_001"));
      yield return 0;
      // The old Al objects must be gone before new ones are created under the same anchors.
      yield return StartCoroutine(alObjectDestroy());

      GameObject alLeftTop = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop + "/");
      GameObject alTop     = GameObject.Find("Title/" + TitleConst.kAnchorTop + "/");
      GameObject alCenter  = GameObject.Find("Title/" + TitleConst.kAnchorCenter + "/");
      GameObject alBottom  = GameObject.Find("Title/" + TitleConst.kAnchorBottom + "/");
      GameObject al3DTop     = GameObject.Find("Title/" + TitleConst.kAnchorTop3d + "/");
      GameObject al3DCenter  = GameObject.Find("Title/" + TitleConst.kAnchorCenter3d + "/");
      // Six prefabs come from the "Title_005" bundle, one frame apart. Each is placed under its
      // own anchor, from the left-top anchor down to the 3D center anchor.
      GameObject titleLogo   = NGUITools.AddChild(alLeftTop, ResourceManager.load2("Title_005").LoadAsset("Title_005_01_Title_Logo",      typeof(GameObject)) as GameObject); yield return 0;
      GameObject alchemist   = NGUITools.AddChild(alTop,     ResourceManager.load2("Title_005").LoadAsset("Title_005_02_Alchemist",       typeof(GameObject)) as GameObject); yield return 0;
      GameObject touch       = NGUITools.AddChild(alCenter,  ResourceManager.load2("Title_005").LoadAsset("Title_005_05_Touch",           typeof(GameObject)) as GameObject); yield return 0;
      GameObject liberlogo   = NGUITools.AddChild(alBottom,  ResourceManager.load2("Title_005").LoadAsset("Title_005_08_ZalrariaLogoPanel",    typeof(GameObject)) as GameObject); yield return 0;
      GameObject baseBgModel = NGUITools.AddChild(al3DTop,   ResourceManager.load2("Title_005").LoadAsset("Title_005_12_BaseBg_Model", typeof(GameObject)) as GameObject); yield return 0;
      GameObject breakEf     = NGUITools.AddChild(al3DCenter, ResourceManager.load2("Title_005").LoadAsset("Title_005_15_BreakEF",     typeof(GameObject)) as GameObject); yield return 0;

      _alTitleLogoAnm  = new MenuGameObject(titleLogo,  new List<string>(){ "Title_005_Logo_In",      "Title_005_Logo_Off",     "Title_005_Logo_On",      "Title_005_Logo_Out"      });
      _alAlchemistAnm  = new MenuGameObject(alchemist,  new List<string>(){ "Title_005_Bg_In",        "Title_005_Bg_Off",       "Title_005_Bg_On",        "Title_005_Bg_Out"        });
      _alTouchAnm      = new MenuGameObject(touch,      new List<string>(){ "Title_005_Touch_In",     "Title_005_Touch_Off",    "Title_005_Touch_On",     "Title_005_Touch_Out"     });
      _alZalrariaLogoAnm  = new MenuGameObject(liberlogo,  new List<string>(){ "Title_005_Info_In",      "Title_005_Info_Off",     "Title_005_Info_On",      "Title_005_Info_Out"      });
      // The base background wrapper gets only In and Off clip names, like the yumeCas stars.
      _alBaseBgModelAnm= new MenuGameObject(baseBgModel,new List<string>(){ "Title_005_BaseBg_In",    "Title_005_BaseBg_Off" });
      _alBreakEfAnm    = new MenuGameObject(breakEf,    new List<string>(){ "Title_005_BreakEf_In",   "Title_005_BreakEf_Off",  "Title_005_BreakEf_On",   "Title_005_BreakEf_Out"   });
      yield return 0;

      // A trigger BoxCollider is added to the alchemist object so its click action has an area to
      // receive touches.
      BoxCollider bgCollider = alchemist.AddComponent<BoxCollider>();
      yield return 0;

      bgCollider.isTrigger = true;
      bgCollider.material  = null;
      // The center is (0, -426) and the size is 1136 by 852, so the box covers x from -568 to 568
      // and y from -852 to 0, which lies below the object's origin.
      bgCollider.center    = new Vector3(0, -426f, 0);
      bgCollider.size      = new Vector3(1136f, 852f, 1);

      // Same one-shot tap guard as the yumeCas background, attached to the alchemist object that
      // carries the collider.
      _alAlchemistAnm.gameObj.AddComponent<MenuButtonClickAction>().clickAction( () => {
        if (_tapCount == 0)
        {
          _gotoSts = 0;
          _tapCount ++;
        }
      } );

      // The background model prefab must carry a TitleSoundFunc; GetComponent returns null
      // otherwise, and the release call would throw. release is called before any handler is
      // assigned.
      TitleSoundFunc soundFunc = baseBgModel.GetComponent<TitleSoundFunc>();
      soundFunc.release();
      // The component invokes these handlers. func02Action is the only place that stops the title
      // BGM, and func03Action plays cues "1" and "3" on alBgm one after the other.
      soundFunc.func00Action = () => { alBgm.play("2", true);                              };
      soundFunc.func01Action = () => { alBgm.play("2", true);                              };
      soundFunc.func02Action = () => { alBgm.play("2", true); bgm.stop();                  };
      soundFunc.func03Action = () => { alBgm.play("1", true); alBgm.play("3", true);       };

      // The title BGM starts right away and plays until func02Action stops it.
      bgm.play("1", true);

      _titleWarningkuma.play("Off");
      _titleWarningTxt.play("Off");

      // func04Action only raises this flag; the loop below reads it on the coroutine's own frame.
      bool anmStart = false;
      soundFunc.func04Action = () => { anmStart = true; };
      _alTitleLogoAnm  .play("In");
      _alAlchemistAnm  .play("In");
      _alTouchAnm      .play("In");
      _alBaseBgModelAnm.play("In");
      _alBreakEfAnm    .play("In");
      _alZalrariaLogoAnm.play("In");
      StartCoroutine(_alTitleLogoAnm  .anmProcess());
      StartCoroutine(_alAlchemistAnm  .anmProcess());
      StartCoroutine(_alTouchAnm      .anmProcess());
      StartCoroutine(_alBaseBgModelAnm.anmProcess());
      StartCoroutine(_alBreakEfAnm    .anmProcess());
      StartCoroutine(_alZalrariaLogoAnm  .anmProcess());
      // Polls every frame and does nothing until func04Action has fired. If func04Action never
      // fires, _titleInfo's "In" never starts and the loop never exits.
      while (anmCount < 1)
      {
        if (anmStart)
        {
          // The flag is cleared after starting the animation. If func04Action fires again before
          // the callback, _titleInfo's "In" is played and processed again.
          _titleInfo      .play("In", () => { anmCount ++; });
          StartCoroutine(_titleInfo      .anmProcess());
          anmStart = false;
        }
        yield return 0;
      }
      // Called once _titleInfo's "In" has completed, mirroring the release made before the
      // handlers were assigned.
      soundFunc.release();
      yield return 0;
    }

#endregion


  }
}
