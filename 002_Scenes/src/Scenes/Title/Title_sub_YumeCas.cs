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
        private List<ParticleSystem> _yumeCasParticle;

        /// <summary>
        /// 金賞演出用の初期化
        /// </summary>
        private void yumeCasInit()
        {
            // 背景
            _yumeCasBgAnm = new MenuGameObject("Title/TitleBg_YumeKinjou_Anchor/TitleBg_YumeKinjou_Panel", new List<string>() { TitleConst.kYumeCasBgPanelIn, TitleConst.kYumeCasBgPanelOff, TitleConst.kYumeCasBgPanelOn, TitleConst.kYumeCasBgPanelOut });
            // キャラ存在意義配置
            _yumeCasSpotAnm = new MenuGameObject("Title/Title_Anchor_Top/TitleChar_YKConstruct_Anchor", new List<string>() { TitleConst.kYumeCasSpotPanelIn, TitleConst.kYumeCasSpotPanelOff, TitleConst.kYumeCasSpotPanelOn, TitleConst.kYumeCasSpotPanelOut });
            // キャラクター配置
            _yumeCasChrAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleStoryChar_Position/TitleStoryChar_Anm", new List<string>() { TitleConst.kYumeCasCharPanelIn, TitleConst.kYumeCasCharPanelOff, TitleConst.kYumeCasCharPanelOn, TitleConst.kYumeCasCharPanelOut });
            // リベルバナー
            _yumeCasZalrariaLogoAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleBanner_VP", new List<string>() { TitleConst.kYumeCasZalrariaLogoIn, TitleConst.kYumeCasZalrariaLogoOut });
            //  タイトル用ロゴ
            _yumeCasLogoAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleLogo_Position/TitleLogo_Anm/TitleEF_Logo_Pre", new List<string>() { TitleConst.kYumeCasLogoPanelOn, TitleConst.kYumeCasLogoPanelOut });

            // タッチポジション
            _yumeCasTouchAnm = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Touch/TitleStoryTouch_Anm", new List<string>() { TitleConst.kYumeCasTouchPanelIn, TitleConst.kYumeCasTouchPanelOff, TitleConst.kYumeCasTouchPanelOn, TitleConst.kYumeCasTouchPanelOut });
            // スターロゴ
            _yumeCasStar01Anm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/TitleEF01_Position" + "/TitleEF01_Anm", new List<string>() { TitleConst.kYumeCasStar01In, TitleConst.kYumeCasStar01Off });
            _yumeCasStar02Anm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/TitleEF02_Position" + "/TitleEF02_Anm", new List<string>() { TitleConst.kYumeCasStar02In, TitleConst.kYumeCasStar02Off });

            // エフェクトゲームオブジェクト初期化
            _yumeCasPaperBomGameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleStoryChar_Position/TitleStoryChar_EF");
            _yumeCasStarLogoEF01GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/TitleEF01_Position" + "/TitleEF01_Anm/TitleEF01_Pre");
            _yumeCasStarLogoEF02GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/TitleEF02_Position" + "/TitleEF02_Anm/TitleEF02_Pre");
            _yumeCasEffectCrossGameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleLogo_Position" + "/TitleLogo_Anm/TitleLogoEf_Position/TitleLogoEf_Pre");
            YumeCasEffectInitialize();
            YumeCasCurrentVoiceInit();
        }

        /// <summary>
        /// 演出時のボイスを決定する
        /// </summary>
        private void YumeCasCurrentVoiceInit()
        {
            // This writes the OneYear voice fields, not YumeCas fields, so whichever init runs
            // last sets the shared voice.
            _oneYearCurrentVoicePath = PathData.charaVoicePath(1024);
            _oneYearCurrentVoiceFileName = null;
            _oneYearBeforeVoiceFileName = null;
            var PathVoiceCharaId = DataManager.kPlayVoiceCharaId.Split('/');
            var PathList = FileIO.FileList(_oneYearCurrentVoicePath);
            var RandomIdArray = new List<string> { string.Format("778" + PathVoiceCharaId[0] + "002" + RandomSaveData.GetInstance().randomIntValue(1, 2).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "003" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "004" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")) };
            var ExtensionId = "acb";
            foreach (var __Current in PathList)
            {
                foreach (var __Random in RandomIdArray)
                {
                    var SubPath = __Current.Split('.');
                    if (SubPath[1] == ExtensionId && SubPath[0] == __Random)
                    {
                        _oneYearCurrentVoiceFileName = SubPath[0];
                        break;
                    }
                }
                if (_oneYearCurrentVoiceFileName != null)
                {
                    break;
                }
            }

            // 演出ボイスファイル名初期化
            _oneYearCurrentVoiceFileName = _oneYearCurrentVoiceFileName ?? string.Format("778001001001");
            _oneYearBeforeVoiceFileName = _oneYearCurrentVoiceFileName;
        }

        /// <summary>
        /// 金賞エフェクトパーティクル初期化
        /// </summary>
        private void YumeCasEffectInitialize()
        {
            _yumeCasParticle = new List<ParticleSystem>();
            // This collects the same direct children as the OneYear, TwoYear and 2017 lists, so
            // all four lists hold the same particle systems.
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _yumeCasParticle.Add(Child.GetComponent<ParticleSystem>());
            }
        }

        /// <summary>
        /// 金賞演出アニメをリセット
        /// </summary>
        private void yumeCasReset()
        {
            _yumeCasBgAnm.play("Off", null);
            _yumeCasSpotAnm.play("Off", null);
            _yumeCasChrAnm.play("Off", null);
            _yumeCasTouchAnm.play("Off", null);
            _yumeCasZalrariaLogoAnm.play("Off", null);
            _yumeCasLogoAnm.play("Off", null);
            _yumeCasStar01Anm.play("Off", null);
            _yumeCasStar02Anm.play("Off", null);
            // The particle list must exist before the effect roots are hidden. yumeCasInit fills
            // it before the first reset.
            foreach (var __Seek in _yumeCasParticle)
            {
                __Seek.time = 0;
                __Seek.Stop();
            }
            _yumeCasPaperBomGameObject.SetActive(false);
            _yumeCasStarLogoEF01GameObject.SetActive(false);
            _yumeCasStarLogoEF02GameObject.SetActive(false);
            _yumeCasEffectCrossGameObject.SetActive(false);
        }
    }
}
