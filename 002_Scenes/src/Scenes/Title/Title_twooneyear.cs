/*
 * Resets and tears down the two-year title objects held in the _twoYear* fields. TwoYearAnmReset
 * sends animators to "Off", deactivates the plain GameObjects and rewinds the particles.
 * TwoYearObjectDestroy destroys the objects one per frame, then calls TwoYearInit to drop every
 * reference. Null checks throughout let each helper run whether or not the objects were ever
 * created.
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

        //
        // ２周年記念オブジェクト用メソッド定義
        //

        /// <summary>
        /// 変数の初期化
        /// </summary>
        private void TwoYearInit()
		{
            // Only the rose list is emptied before being dropped; every other field is simply set
            // to null, and nothing is destroyed here.
            this._twoYearAllChrAnm         = null;
            if (this._twoYearRoseList!=null)
            {
                this._twoYearRoseList.Clear();
                this._twoYearRoseList=null;
            }
            this._twoYearAllChrAnmRoot     = null;
            this._twoYearAllRoseAnm        = null;
            this._twoYearBase01Anm         = null;
            this._twoYearEffFlourAnm       = null;
            this._twoYearIchuLogoAnm       = null;
            this._twoYearMaskBgAnm         = null;
            this._twoYearMessageAnm        = null;
            this._twoYearTouchAnm          = null;
            this._twoYearZalrariaLogoPanelAnm = null;
            this._twoYearStarAnm           = null;
            this._twoYearParticle          = null;
            this._twoYearDropRoseEFGameObject =null;
            this._twoYearEffStarGameObject    =null;
            this._twoYearEffectLogoGameObject =null;
            this._twoYearCueId                =null;
            this._twoYearFaceGameObject       =null;
        }
		
		/// <summary>
        /// AnmReset
		/// </summary>
		private void TwoYearAnmReset()
		{
			// Skips a missing wrapper, or one whose gameObj is gone, and sends "Off" to the rest.
			Action<MenuGameObject> offAnm = (obj_)=>{if (obj_!=null && obj_.gameObj!=null ){obj_.play("Off");}};
			offAnm(this._twoYearAllChrAnm);

			if (this._twoYearRoseList!=null)
			{
            	for (int i=0;i<this._twoYearRoseList.Count;i++){offAnm(this._twoYearRoseList[i]);}
        	}
			offAnm(this._twoYearBase01Anm);
			offAnm(this._twoYearEffFlourAnm);
			offAnm(this._twoYearIchuLogoAnm);
			offAnm(this._twoYearMaskBgAnm);
			offAnm(this._twoYearMessageAnm);
			offAnm(this._twoYearTouchAnm);
			offAnm(this._twoYearZalrariaLogoPanelAnm);
			offAnm(this._twoYearStarAnm);


            // These fields are plain GameObjects with no animator wrapper, so they are hidden by
            // deactivation instead of an "Off" clip.
            if (this._twoYearAllChrAnmRoot!=null){this._twoYearAllChrAnmRoot.SetActive(false);}
            if (this._twoYearAllRoseAnm!=null)   {this._twoYearAllRoseAnm.SetActive(false);}
            if (this._twoYearDropRoseEFGameObject!=null){this._twoYearDropRoseEFGameObject.SetActive(false);}
            if (this._twoYearEffStarGameObject!=null)   {this._twoYearEffStarGameObject.SetActive(false);}
            if (this._twoYearEffectLogoGameObject!=null){this._twoYearEffectLogoGameObject.SetActive(false);}

            if (this._twoYearParticle!=null)
            {
                for (int i=0;i<this._twoYearParticle.Count;i++)
                {
                    this._twoYearParticle[i].time = 0;
                    this._twoYearParticle[i].Stop();
                }
            }

            // The cue id and face object are cleared during the reset, while the animator
            // references are kept.
            this._twoYearCueId=null;
            this._twoYearFaceGameObject=null;
		}
		
		/// <summary>
        /// ObjectDestroy
		/// </summary>
		private IEnumerator TwoYearObjectDestroy()
		{
			// dstry returns true only when it actually destroyed something, so each following
			// yield spends a frame only on real work.
			Func<MenuGameObject,bool> dstry = (obj_)=>{if (obj_!=null && obj_.gameObj!=null){UnityEngine.Object.Destroy(obj_.gameObj);return true;}return false;};
			if (dstry(this._twoYearAllChrAnm))       {yield return 0;}

			// The rose entries' objects are not destroyed one by one here; the list is only
			// emptied and dropped.
			if (this._twoYearRoseList!=null)
			{
            	this._twoYearRoseList.Clear();
            	this._twoYearRoseList=null;
			}

            if (dstry(this._twoYearBase01Anm))       {yield return 0;}
            if (dstry(this._twoYearEffFlourAnm))     {yield return 0;}
            if (dstry(this._twoYearIchuLogoAnm))     {yield return 0;}
            if (dstry(this._twoYearMaskBgAnm))       {yield return 0;}
            if (dstry(this._twoYearMessageAnm))      {yield return 0;}
            if (dstry(this._twoYearTouchAnm))        {yield return 0;}
			if (dstry(this._twoYearZalrariaLogoPanelAnm)){yield return 0;}
			if (dstry(this._twoYearStarAnm))         {yield return 0;}
            if (this._twoYearParticle!=null)
            {
                this._twoYearParticle.Clear();
                this._twoYearParticle=null;
            }

			// The plain GameObject fields are destroyed after the animator wrappers, again at most
			// one per frame.
			if (this._twoYearAllChrAnmRoot!=null)   {UnityEngine.Object.Destroy(this._twoYearAllChrAnmRoot);yield return 0;}
            if (this._twoYearAllRoseAnm!=null)      {UnityEngine.Object.Destroy(this._twoYearAllRoseAnm);yield return 0;}
            if (this._twoYearDropRoseEFGameObject!=null){UnityEngine.Object.Destroy(this._twoYearDropRoseEFGameObject);yield return 0;}
            if (this._twoYearEffStarGameObject!=null)   {UnityEngine.Object.Destroy(this._twoYearEffStarGameObject);yield return 0;}
            if (this._twoYearEffectLogoGameObject!=null){UnityEngine.Object.Destroy(this._twoYearEffectLogoGameObject);yield return 0;}

			yield return 0;
			// References are cleared last, because the destroy steps above read them.
			TwoYearInit();
		}
	}
}
