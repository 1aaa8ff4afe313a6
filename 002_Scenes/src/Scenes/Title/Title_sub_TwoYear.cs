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

        private string _twoYearCueId;                           // 2周年演出時に行動したキャラ音声

        private GameObject _twoYearFaceGameObject;

        /// <summary>
        /// 2周年デモ演出
        /// </summary>
        private void TwoYearInit()
        {
            // キャラクター
            _twoYearAllChrAnmRoot = GameObject.Find("Title/" + TitleConst.kAnchorTopLeft3d + "/TitleMySpot_Position/TitleMySpot_Anm/TitleMySpot_Object");
            // This one is built from a game object found earlier rather than from a path, so a
            // failed Find passes null into the constructor.
            _twoYearAllChrAnm       = new MenuGameObject(_twoYearAllChrAnmRoot,                new List<string>() { TitleConst.kTwoYearAllChrIn,       TitleConst.kTwoYearAllChrOff });
            _twoYearBase01Anm       = new MenuGameObject("Title/" + TitleConst.kAnchorTopLeft3d + "/TitleMySpot_Position/TitleMySpot_Anm/Base01", new List<string>() { TitleConst.kTwoYearBase01In, TitleConst.kTwoYearBase01Off });
            _twoYearEffFlourAnm     = new MenuGameObject( "Title/" + TitleConst.kAnchorTopLeft3d + "/TitleMySpot_Position/TitleMySpot_Anm/YearsEFFlour", new List<string>() { TitleConst.kTwoYearEFFlorIn, TitleConst.kTwoYearEFFlourOff });

            // その他
            _twoYearAllRoseAnm  = GameObject.Find("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position");
            _twoYearIchuLogoAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative/TitleLogo_Position/TitleLogo_Anm", new List<string>() { TitleConst.kTwoYearLogoIn, TitleConst.kTwoYearLogoOff });
            _twoYearMessageAnm      = new MenuGameObject("Title/" + TitleConst.kAnchorRight + "_Negative" + "/TitleMessage_Position/TitleMessage_Anm", new List<string>() { TitleConst.kTwoYearMessageIn, TitleConst.kTwoYearMessageOff, TitleConst.kTwoYearMessageOn, TitleConst.kTwoYearMessageOut });
            _twoYearTouchAnm        = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Touch/TitleTouch_Anm", new List<string>() { TitleConst.kTwoYearTouchIn, TitleConst.kTwoYearTouchOff, TitleConst.kTwoYearTouchOn, TitleConst.kTwoYearTouchOut });
            _twoYearZalrariaLogoPanelAnm   = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleBanner_VP", new List<string>() { TitleConst.kTwoYearBannerIn, TitleConst.kTwoYearBannerOff });
            _twoYearStarAnm             = new MenuGameObject("Title/" + TitleConst.kAnchorTopLeft3d + "_Negative/TitleEF_Position/TitleEF_Anm", new List<string>() { TitleConst.kTwoYearStarIn, TitleConst.kTwoYearStarOff });
            // There are sixteen roses, numbered 01 to 16, each with only In and Off clips.
            _twoYearRoseList = new List<MenuGameObject>()
            {
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_01", new List<string>() { TitleConst.kTwoYearRose01In, TitleConst.kTwoYearRose01Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_02", new List<string>() { TitleConst.kTwoYearRose02In, TitleConst.kTwoYearRose02Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_03", new List<string>() { TitleConst.kTwoYearRose03In, TitleConst.kTwoYearRose03Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_04", new List<string>() { TitleConst.kTwoYearRose04In, TitleConst.kTwoYearRose04Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_05", new List<string>() { TitleConst.kTwoYearRose05In, TitleConst.kTwoYearRose05Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_06", new List<string>() { TitleConst.kTwoYearRose06In, TitleConst.kTwoYearRose06Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_07", new List<string>() { TitleConst.kTwoYearRose07In, TitleConst.kTwoYearRose07Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_08", new List<string>() { TitleConst.kTwoYearRose08In, TitleConst.kTwoYearRose08Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_09", new List<string>() { TitleConst.kTwoYearRose09In, TitleConst.kTwoYearRose09Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_10", new List<string>() { TitleConst.kTwoYearRose10In, TitleConst.kTwoYearRose10Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_11", new List<string>() { TitleConst.kTwoYearRose11In, TitleConst.kTwoYearRose11Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_12", new List<string>() { TitleConst.kTwoYearRose12In, TitleConst.kTwoYearRose12Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_13", new List<string>() { TitleConst.kTwoYearRose13In, TitleConst.kTwoYearRose13Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_14", new List<string>() { TitleConst.kTwoYearRose14In, TitleConst.kTwoYearRose14Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_15", new List<string>() { TitleConst.kTwoYearRose15In, TitleConst.kTwoYearRose15Off }),
                new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/TitleYears_RoseLayer/TitleYears_Rose_Position/YearsRose_Anm_16", new List<string>() { TitleConst.kTwoYearRose16In, TitleConst.kTwoYearRose16Off }),
            };
            TwoYearGameObjectInit();
            TwoYearEffectInitialize();
            // TwoYearVoiceInit runs last, after the game objects and particles are set up.
            TwoYearVoiceInit();
        }

        /// <summary>
        /// 2周年演出用のGameObject初期化
        /// </summary>
        private void TwoYearGameObjectInit()
        {
            _twoYearDropRoseEFGameObject = GameObject.Find("Title/" + TitleConst.kAnchorTopLeft3d + "/TitleMySpot_Position/TitleMySpot_Anm/YearsEFFlour/DropRose");
            _twoYearEffStarGameObject = GameObject.Find("Title/" + TitleConst.kAnchorTopLeft3d + "_Negative/TitleEF_Position/TitleEF_Anm/TitleEF_Effect");
            _twoYearEffectLogoGameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleLogo_Position/TitleLogo_Anm/TitleLogoEf_Position/TitleLogoEffect_Anm");
            // The face object is found here, but TwoYearAnmReset does not touch it.
            _twoYearFaceGameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop + "/Ctrl_TitleFace/Title_Sazamechan");
        }

        /// <summary>
        /// 2周年デモ演出アニメーションリセット
        /// </summary>
        private void TwoYearAnmReset()
        {
            _twoYearTouchAnm.play("Off", null);
            _twoYearBase01Anm.play("Off", null);
            _twoYearAllChrAnm.play("Off", null);
            _twoYearEffFlourAnm.play("Off", null);
            // If TwoYearInit has not run, this list and the fields below are null, and the reset
            // throws.
            _twoYearRoseList.ForEach(__Obj => __Obj.play("Off", null));
            _twoYearAllRoseAnm.SetActive(false);
            _twoYearIchuLogoAnm.play("Off", null);
            _twoYearMessageAnm.play("Off", null);
            _twoYearZalrariaLogoPanelAnm.play("Off", null);
            _twoYearStarAnm.play("Off", null);
            foreach (var __Seek in _twoYearParticle)
            {
                __Seek.time = 0;
                __Seek.Stop();
            }
            _twoYearDropRoseEFGameObject.SetActive(false);
            _twoYearEffStarGameObject.SetActive(false);
            _twoYearEffectLogoGameObject.SetActive(false);
        }

        /// <summary>
        /// 2周年デモ演出エフェクトパーティクル初期化
        /// </summary>
        private void TwoYearEffectInitialize()
        {
            _twoYearParticle = new List<ParticleSystem>();
            // Direct children of this transform are collected, the same set that the other
            // seasonal particle lists use.
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _twoYearParticle.Add(Child.GetComponent<ParticleSystem>());
            }
        }
    }
}
