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
        /// OneYear演出用の情報群
        /// </summary>
        private MenuGameObject _oneYearChrAnm;                                              // キャラクターアニメーションコンポーネント

        private MenuGameObject _oneYearBgAnm;
        private MenuGameObject _oneYearIchuLogo;                                            // いちロゴアニメーションコンポーネント
        private MenuGameObject _oneYearMessage;                                             // メッセージをアニメーションコンポーネント
        private MenuGameObject _oneYearTouch;                                               // タッチアニメーションコンポーネント
        private MenuGameObject _oneYearZalrariaLogoPanel;                                      // 演出ロゴパネルアニメーションコンポーネント
        private GameObject _oneYearStarLogo01GameObject;                                    // OneYear用スターロゴ01
        private GameObject _oneYearStarLogo02GameObject;                                    // OneYear用スターロゴ02
        private GameObject _oneYearStarLogo03GameObject;                                    // OneYear用スターロゴ03
        private GameObject _oneYearStarLogo04GameObject;                                    // OneYear用スターロゴ04
        private MenuGameObject _oneYearStarLogoEF01;                                        // スターロゴエフェクト01
        private MenuGameObject _oneYearStarLogoEF02;                                        // スターロゴエフェクト02
        private MenuGameObject _oneYearStarLogoEF03;                                        // スターロゴエフェクト03
        private MenuGameObject _oneYearStarLogoEF04;                                        // スターロゴエフェクト04
        private List<ParticleSystem> _oneYearParticle;                                      // 一年エフェクトのパーティクル（停止用）
        private GameObject _oneYearEffect01GameObject;                                      // エフェクト01
        private GameObject _oneYearEffect02GameObject;                                      // エフェクト02
        private GameObject _oneYearEffect03GameObject;                                      // エフェクト03
        private GameObject _oneYearEffect04GameObject;                                      // エフェクト04
        private GameObject _oneYearEffect05GameObject;                                      // エフェクト05
        private GameObject _oneYearEffect06GameObject;                                      // エフェクト06
        private GameObject _oneYearEffect07GameObject;                                      // エフェクト07
        private GameObject _oneYearEffect08GameObject;                                      // エフェクト08
        private GameObject _oneYearEffectLogo;                                              // ロゴゲートエフェクト
        private string _oneYearCurrentVoicePath;                                            // 演出用キャラボイスファイルパス
        private string _oneYearCurrentVoiceFileName;                                        // 演出用キャラボイスファイル名
        private string _oneYearBeforeVoiceFileName;                                         // 演出用キャラボイスファイル名(前回)

        /// <summary>
        /// OneYearTitle演出オブジェクト初期化
        /// </summary>
        private void OneYearInit()
        {
            // 各タイトルロゴ系 [タイトルロゴ] [タッチアニメ] [バナー]
            _oneYearIchuLogo = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_Ichu_Position" + "/Title_Ichu_Anm", new List<string>() { TitleConst.kOneYearLogoIn, TitleConst.kOneYearLogoOff });
            _oneYearMessage = new MenuGameObject("Title/" + TitleConst.kAnchorRight + "/Title_Message_Position" + "/Title_OneYear_Message_001_Anm", new List<string>() { TitleConst.kOneYearMessageIn, TitleConst.kOneYearMessageOff, TitleConst.kOneYearMessageOn, TitleConst.kOneYearMessageOut });
            _oneYearTouch = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Touch" + "/Title_OneYear_Touch_Anm", new List<string>() { TitleConst.kOneYearTouchIn, TitleConst.kOneYearTouchOff, TitleConst.kOneYearTouchOn, TitleConst.kOneYearTouchOut });// タッチ確認
            _oneYearZalrariaLogoPanel = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleBanner_VP", new List<string>() { TitleConst.kOneYearBannerPanelIn, TitleConst.kOneYearBannerPanelOff });
            // キャラクター/背景 [キャラクター] [背景]
            _oneYearChrAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleStoryChar_Position/TitleStoryChar_Anm", new List<string>() { TitleConst.kOneStoryIn, TitleConst.kOneStoryOff });
            _oneYearBgAnm = new MenuGameObject("Title/" + TitleConst.kAnchorTop + "/Title_Bg", new List<string>() { TitleConst.kOneBgIn, TitleConst.kOneBgOn });
            _oneYearStarLogoEF01 = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm", new List<string>() { TitleConst.kOneYearEffect01In, TitleConst.kOneYearEffect01Off });
            _oneYearStarLogoEF02 = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm", new List<string>() { TitleConst.kOneYearEffect02In, TitleConst.kOneYearEffect02Off });
            _oneYearStarLogoEF03 = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF03_Position" + "/Title_LogoEF03_Anm", new List<string>() { TitleConst.kOneYearEffect03In, TitleConst.kOneYearEffect03Off });
            _oneYearStarLogoEF04 = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF04_Position" + "/Title_LogoEF04_Anm", new List<string>() { TitleConst.kOneYearEffect04In, TitleConst.kOneYearEffect04Off });
            // The game objects must be found before the particle list and the voice are set up.
            // Nothing else here depends on that order.
            OneYearStarLogoEFGameObjectInit();
            OneYearEffectGameObjectInit();
            OneYearEffectInitialize();
            OneYearCurrentVoiceInit();
        }

        /// <summary>
        /// OneYearTitle演出用GameObject初期化
        /// </summary>
        private void OneYearStarLogoEFGameObjectInit()
        {
            _oneYearStarLogo01GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre");
            _oneYearStarLogo02GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre");
            _oneYearStarLogo03GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF03_Position" + "/Title_LogoEF03_Anm/TitleEF03_Pre");
            _oneYearStarLogo04GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF04_Position" + "/Title_LogoEF04_Anm/TitleEF04_Pre");
        }

        /// <summary>
        /// OneYearTitle演出用GameObject初期化
        /// </summary>
        private void OneYearEffectGameObjectInit()
        {
            _oneYearEffect01GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre/RingPT01");
            _oneYearEffect02GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre/RingPT02");
            _oneYearEffect03GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF01_Position" + "/Title_LogoEF01_Anm/TitleEF01_Pre/RingPT03");
            _oneYearEffect04GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre/RingPT01");
            _oneYearEffect05GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre/RingPT02");
            _oneYearEffect06GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF02_Position" + "/Title_LogoEF02_Anm/TitleEF02_Pre/RingPT03");
            _oneYearEffect07GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF03_Position" + "/Title_LogoEF03_Anm/TitleEF03_Pre/RingPT01");
            _oneYearEffect08GameObject = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/Title_LogoEF04_Position" + "/Title_LogoEF04_Anm/TitleEF04_Pre/RingPT01");
            _oneYearEffectLogo = GameObject.Find("Title/" + TitleConst.kAnchorLeftTop3d + "/Title_LogoEF_LogoEffect");
        }

        /// <summary>
        /// OneYearTitle演出演出アニメをリセット
        /// </summary>
        private void OneYearAnmReset()
        {
            _oneYearChrAnm.play("Off", null);
            _oneYearBgAnm.play("Off", null);
            _oneYearIchuLogo.play("Off", null);
            _oneYearMessage.play("Off", null);
            _oneYearTouch.play("Off", null);
            _oneYearZalrariaLogoPanel.play("Off", null);
            _oneYearStarLogoEF01.play("Off", null);
            _oneYearStarLogoEF02.play("Off", null);
            _oneYearStarLogoEF03.play("Off", null);
            _oneYearStarLogoEF04.play("Off", null);
            // This list must already be filled. If OneYearEffectInitialize has not run, the
            // foreach throws on a null list.
            foreach (var __Seek in _oneYearParticle)
            {
                __Seek.time = 0;
                __Seek.Stop();
            }
            _oneYearEffectLogo.SetActive(false);
        }

        /// <summary>
        /// OneYearTitle演出エフェクトパーティクル初期化
        /// </summary>
        private void OneYearEffectInitialize()
        {
            _oneYearParticle = new List<ParticleSystem>();
            // Only the direct children of this component's own transform are collected, not the
            // logo nodes. A child without a ParticleSystem adds null, and the reset loop would
            // then fail on it.
            for (int Index = 0; Index < transform.childCount; Index++)
            {
                var Child = transform.GetChild(Index);
                _oneYearParticle.Add(Child.GetComponent<ParticleSystem>());
            }
        }

        /// <summary>
        /// 演出時のボイスを決定する
        /// </summary>
        private void OneYearCurrentVoiceInit()
        {
            _oneYearCurrentVoicePath = PathData.charaVoicePath(1024);
            _oneYearCurrentVoiceFileName = null;
            _oneYearBeforeVoiceFileName = null;
            // Only the part before the first '/' is used as the character id inside the voice
            // names.
            var PathVoiceCharaId = DataManager.kPlayVoiceCharaId.Split('/');
            var PathList = FileIO.FileList(_oneYearCurrentVoicePath);
            // Three candidate names are made, one each for the 002, 003 and 004 groups, with a
            // random suffix. Example: id "045" and roll 2 give "778045002002".
            var RandomIdArray = new List<string> { string.Format("778" + PathVoiceCharaId[0] + "002" + RandomSaveData.GetInstance().randomIntValue(1, 2).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "003" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")), string.Format("778" + PathVoiceCharaId[0] + "004" + RandomSaveData.GetInstance().randomIntValue(1, 3).ToString("000")) };
            var ExtensionId = "acb";
            // The first file that matches any candidate wins. A file name with no '.' makes
            // SubPath[1] throw.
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
            // The previous name starts equal to the current one.
            _oneYearBeforeVoiceFileName = _oneYearCurrentVoiceFileName;
        }
    }
}
