/*
 * Clears the yumeCas object references of the Title class by setting thirteen fields to null;
 * nothing is destroyed here.
 */
using UnityEngine;
using Scenes.Common;

/// <summary>
/// タイトル画面　ワンイヤック夢カス版
/// (アイチュウ・固有シーンのプログラム)
/// </summary>
namespace Scenes.Title
{
	public partial class  Title:IchuFramework
	{   
        //夢カス用オブジェクト参照の初期化
        private void yumeCasInit()
        {
            // Only references are dropped, so any of these objects still in the scene must be
            // destroyed beforehand or they remain there.
            _yumeCasBgAnm = null;
            _yumeCasSpotAnm = null;
            _yumeCasChrAnm = null;
            _yumeCasTouchAnm = null;
            _yumeCasZalrariaLogoAnm = null;
            _yumeCasLogoAnm = null;
            _yumeCasStar01Anm = null;
            _yumeCasStar02Anm = null;
            _yumeCasPaperBomGameObject = null;
            _yumeCasStarLogoEF01GameObject = null;
            _yumeCasStarLogoEF02GameObject = null;
            _yumeCasEffectCrossGameObject = null;
            _yumeCasParticle = null;
        }
    }
}
