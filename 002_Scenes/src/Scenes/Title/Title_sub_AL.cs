/*
 * Declares the MenuGameObject handles of the AL title variant; subStart calls alInit and
 * ObjectAnimReset calls alReset for this variant.
 */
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
    }
}
