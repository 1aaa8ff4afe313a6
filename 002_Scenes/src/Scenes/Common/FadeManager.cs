/*
 * Runs screen fades for the scenes through one static instance and the Fade overlay it finds in
 * Start. Fade-in shows the overlay opaque in the chosen colour, lowers its alpha to zero and then
 * hides it. Fade-out raises alpha from zero and leaves the overlay shown. The callback versions
 * start a coroutine on this object, while the Sync versions return an enumerator that the caller
 * must run itself. The last black or white choice is remembered, so autoFadeIn and autoFadeOut
 * repeat it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PrideRia;

namespace Scenes.Common {
	public class FadeManager: MonoBehaviour {
		//=============================================================================
		//const
		private const float _kDefaultFadeTime = 1.0f;
		//=============================================================================
		//インスタンス
		public static FadeManager _instance = null;
		//フェードクラスインスタンス
		private Fade _fade = null;
		//
		public static bool isActive {
			get {
				// Uses Unity's object truth test, so a destroyed instance also counts as inactive.
				bool ret = _instance && _instance._isActive ? true : false;
				return ret;
			}
		}
		private bool _isActive = false;
		//
		public static void setFadeColorBlack()
		{
			_instance._fadeColorSetting = _kFadeColor._kBlack;
		}
		public static void setFadeColorWhite()
		{
			_instance._fadeColorSetting = _kFadeColor._kWhite;
		}
		//
		public static bool isFadeOut {
			// True after fadeOut and false after fadeIn; the Sync versions leave it unchanged.
			get { return _instance._isFadeOut; }
		}
		private bool _isFadeOut = false;
		//
		private _kFadeColor _fadeColorSetting { get; set; }
		//
		public static bool isFadeActive {
			get { return _instance._fade.fadeActive; }
		}
		//
		enum _kFadeColor {
			_kBlack = 1,
			_kWhite = 2
		}
		//=============================================================================
		private void Awake()
		{
			Sys.Log("Awake : FadeManager");
			//
			Sys.Assert(_instance == null, "FadeManager.Awake(), _instance != null");
			if(_instance == null) {
				_instance = this;
				_instance._isActive = true;
				_fadeColorSetting = _kFadeColor._kBlack;
			}
		}
		void Start()
		{
			// The overlay is found by a fixed hierarchy path, so no fade call works until this
			// Start has run.
			_instance._fade = GameObject.Find("Common/UI Root/UICamera/FadeLayerSys00").GetComponent<Fade>();
		}
		// Update is called once per frame
		void Update()
		{
		}
		void OnDestroy()
		{
			_instance = null;
		}
		//=============================================================================
		private void StartFadeInCoroutine(Action callback_, float interval_)
		{
			StartCoroutine(TransFadeIn(callback_, interval_));
		}
		private void StartFadeOutCoroutine(Action callback_, float interval_)
		{
			StartCoroutine(TransFadeOut(callback_, interval_));
		}
		/// <summary>
		/// Does not start anything; it only builds the coroutine, with no callback, for the caller
		/// to run.
		/// </summary>
		private IEnumerator StartFadeInCoroutineSync(float interval_)
		{
			return TransFadeIn(null, interval_);
		}
		private IEnumerator StartFadeOutCoroutineSync(float interval_)
		{
			return TransFadeOut(null, interval_);
		}
		private IEnumerator TransFadeIn(Action callback_, float interval_)
		{
			float time = 0.0f;
			_instance._fade.fadeActive = true;
			// Alpha follows elapsed time divided by the interval, one frame per pass. With a 0.5 s
			// interval and 0.1 s frames it goes roughly 1, 0.8, 0.6, 0.4, 0.2.
			while(time <= interval_) {
				_instance._fade.alpha = Mathf.Lerp(1.0f, 0.0f, time / interval_);
				time += Time.deltaTime;
				yield return 0;
			}
			// The callback runs first and the overlay is hidden afterwards.
			if(callback_ != null) callback_();
			_instance._fade.fadeActive = false;
			yield break;
		}
		private IEnumerator TransFadeOut(Action callback_, float interval_)
		{
			float time = 0.0f;
			_instance._fade.fadeActive = true;
			while(time <= interval_) {
				_instance._fade.alpha = Mathf.Lerp(0.0f, 1.0f, time / interval_);
				time += Time.deltaTime;
				yield return 0;
			}
			// Unlike fade-in, the overlay stays enabled after the callback, so it stays on screen
			// until a fade-in or clearFill.
			if(callback_ != null) callback_();
			yield break;
		}
		//=============================================================================
		public static void whiteFadeIn(Action callback_, float interval_ = 1.0f)
		{
			// Records white so that later autoFadeIn and autoFadeOut calls repeat it.
			_instance._fadeColorSetting = _kFadeColor._kWhite;
			fadeIn(1.0f, 1.0f, 1.0f, callback_, interval_);
		}
		public static void whiteFadeOut(Action callback_, float interval_ = 1.0f)
		{
			_instance._fadeColorSetting = _kFadeColor._kWhite;
			fadeOut(1.0f, 1.0f, 1.0f, callback_, interval_);
		}
		//
		public static void blackFadeIn(Action callback_, float interval_ = 1.0f)
		{
			_instance._fadeColorSetting = _kFadeColor._kBlack;
			fadeIn(0.0f, 0.0f, 0.0f, callback_, interval_);
		}
		public static void blackFadeOut(Action callback_, float interval_ = 1.0f)
		{
			_instance._fadeColorSetting = _kFadeColor._kBlack;
			fadeOut(0.0f, 0.0f, 0.0f, callback_, interval_);
		}
		//
		public static void autoFadeOut(Action callback_, float interval_ = 1.0f)
		{
			// Uses the colour recorded by the last black or white call or setter, which Awake sets
			// to black.
			switch(_instance._fadeColorSetting){
			case _kFadeColor._kBlack:
				blackFadeOut(callback_, interval_);
				break;
			case _kFadeColor._kWhite:
				whiteFadeOut(callback_, interval_);
				break;
			default:
				Sys.Assert(false, "[error]フェード設定エラー");
				break;
			}
		}
		public static void autoFadeIn(Action callback_, float interval_ = 1.0f)
		{
			switch(_instance._fadeColorSetting){
			case _kFadeColor._kBlack:
				blackFadeIn(callback_, interval_);
				break;
			case _kFadeColor._kWhite:
				whiteFadeIn(callback_, interval_);
				break;
			default:
				Sys.Assert(false, "[error]フェード設定エラー");
				break;
			}
		}
		//
		public static void fadeIn(Color color_, Action callback_, float interval_ = 1.0f)
		{
			fadeIn(color_.r, color_.g, color_.b, callback_, interval_);
		}
		public static void fadeOut(Color color_, Action callback_, float interval_ = 1.0f)
		{
			fadeOut(color_.r, color_.g, color_.b, callback_, interval_);
		}
		//
		public static void fadeIn(float r_, float g_, float b_, Action callback_, float interval_ = 1.0f)
		{
			// The overlay is resized and made opaque before the coroutine starts, so the first
			// frame is fully covered.
			_instance._fade.screenSizeSet();
			_instance._fade.textureColor(r_, g_, b_, 1.0f);
			_instance.StartFadeInCoroutine(callback_, interval_);
			_instance._isFadeOut = false;
		}
		public static void fadeOut(float r_, float g_, float b_, Action callback_, float interval_ = 1.0f)
		{
			_instance._fade.screenSizeSet();
			// Starts transparent so the coroutine can raise alpha from zero.
			_instance._fade.textureColor(r_, g_, b_, 0.0f);
			_instance.StartFadeOutCoroutine(callback_, interval_);
			_instance._isFadeOut = true;
		}
		//
		public static IEnumerator whiteFadeInSync(float interval_ = 1.0f)
		{
			return fadeInSync(1.0f, 1.0f, 1.0f, interval_);
		}
		public static IEnumerator whiteFadeOutSync(float interval_ = 1.0f)
		{
			return fadeOutSync(1.0f, 1.0f, 1.0f, interval_);
		}
		//
		public static IEnumerator blackFadeInSync(float interval_ = 1.0f)
		{
			return fadeInSync(0.0f, 0.0f, 0.0f, interval_);
		}
		public static IEnumerator blackFadeOutSync(float interval_ = 1.0f)
		{
			return fadeOutSync(0.0f, 0.0f, 0.0f, interval_);
		}
		//
		public static IEnumerator fadeInSync(Color color_, float interval_ = 1.0f)
		{
			return fadeInSync(color_.r, color_.g, color_.b, interval_);
		}
		public static IEnumerator fadeOutSync(Color color_, float interval_ = 1.0f)
		{
			return fadeOutSync(color_.r, color_.g, color_.b, interval_);
		}
		//
		public static IEnumerator fadeInSync(float r_, float g_, float b_, float interval_ = 1.0f)
		{
			// Overlay setup happens now, at call time, even though the fade itself waits until the
			// returned enumerator is run.
			_instance._fade.screenSizeSet();
			_instance._fade.textureColor(r_, g_, b_, 1.0f);
			return _instance.StartFadeInCoroutineSync(interval_);
		}
		public static IEnumerator fadeOutSync(float r_, float g_, float b_, float interval_ = 1.0f)
		{
			_instance._fade.screenSizeSet();
			_instance._fade.textureColor(r_, g_, b_, 0.0f);
			return _instance.StartFadeOutCoroutineSync(interval_);
		}
		//=============================================================================
		public static void blackFillDraw()
		{
			colorFillDraw(0.0f, 0.0f, 0.0f);
		}
		public static void whiteFillDraw()
		{
			colorFillDraw(1.0f, 1.0f, 1.0f);
		}
		//
		public static void colorFillDraw(Color color_)
		{
			colorFillDraw(color_.r, color_.g, color_.b);
		}
		public static void colorFillDraw(float r_, float g_, float b_)
		{
			// Shows a solid opaque colour with no animation, and clearFill hides it again. The
			// recorded fade colour and isFadeOut are not touched.
			_instance._fade.textureColor(r_, g_, b_, 1.0f);
			_instance._fade.fadeActive = true;
		}
		public static void clearFill()
		{
			_instance._fade.fadeActive = false;
		}
		//=============================================================================
	}
}
