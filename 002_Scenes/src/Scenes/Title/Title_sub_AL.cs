using System.Collections.Generic;
using UnityEngine;
using PrideRia;
using Scenes.Common;
using Scenes.Menu;

namespace Scenes.Title
{
    public partial class Title : IchuFramework
    {
        private MenuGameObject _alTitleLogoAnm;
        private MenuGameObject _alAlchemistAnm;     // アルケミスト
        private MenuGameObject _alTouchAnm;         // タッチポジション
        private MenuGameObject _alZalrariaLogoAnm;     // リベルバナー 
        private MenuGameObject _alBaseBgModelAnm;   // 背景
        private MenuGameObject _alBreakEfAnm;       // ストーリートリガー用ロゴ

        private void alInit()
        {
            // The logo lists only On and Out, with no Off clip. The reset still plays "Off" on it.
            _alTitleLogoAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/TitleLogo_Position" + "/TitleLogo_Anm", new List<string>() { TitleConst.kAlTitleLogoPanelOn, TitleConst.kAlTitleLogoPanelOut });// ロゴ
            _alAlchemistAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleStoryChar_Position/TitleStoryChar_Anm", new List<string>() { TitleConst.kAlCharPanelIn, TitleConst.kAlCharPanelOff, TitleConst.kAlCharPanelOn, TitleConst.kAlCharPanelOut });// アルケミストキャラ
            _alTouchAnm = new MenuGameObject("Title/" + TitleConst.kAnchorBottom + "/Title_Touch/TitleStoryTouch_Anm", new List<string>() { TitleConst.kAlTouchPanelIn, TitleConst.kAlTouchPanelOff, TitleConst.kAlTouchPanelOn, TitleConst.kAlTouchPanelOut });// タッチポジション
            _alZalrariaLogoAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "/TitleBanner_VP", new List<string>() { TitleConst.kAlZalrariaLogoIn, TitleConst.kAlZalrariaLogoOut });// リベルバナー
            // The background sits under its own anchor rather than one of the TitleConst anchors.
            _alBaseBgModelAnm = new MenuGameObject("Title/TitleBg_Alchemist_Anchor/TitleBg_Alchemist_Panel", new List<string>() { TitleConst.kAlBgPanelIn, TitleConst.kAlBgPanelOff, TitleConst.kAlBgPanelOn, TitleConst.kAlBgPanelOut });// 背景
            _alBreakEfAnm = new MenuGameObject("Title/" + TitleConst.kAnchorLeftTop3d + "_Negative" + "/TitleEF_Position" + "/TitleEF_Anm", new List<string>() { TitleConst.kAlBreakEfPanelIn, TitleConst.kAlBreakEfPanelOff });// ストーリートリガー用ロゴ
        }

        /// <summary>
        /// Only the animations are set back here. The AL set has no particles or effect objects to
        /// stop.
        /// </summary>
        private void alReset()
        {
            _alTitleLogoAnm.play("Off", null);
            _alAlchemistAnm.play("Off", null);
            _alTouchAnm.play("Off", null);
            _alZalrariaLogoAnm.play("Off", null);
            _alBaseBgModelAnm.play("Off", null);
            _alBreakEfAnm.play("Off", null);
        }
    }
}
