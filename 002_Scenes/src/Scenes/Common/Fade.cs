/*
 * Full-screen colour overlay drawn with the GUITexture on the same object. Colour and alpha
 * changes are pushed into the texture at once, and the overlay starts hidden.
 */
using UnityEngine;
using PrideRia;

namespace Scenes.Common {
	public class Fade: MonoBehaviour {
		//=========================================================================
		private GUITexture _guiTexture;
		private Color _color;
		private Rect _rect;
		//=========================================================================
		public bool fadeActive {
			get { return _guiTexture.enabled; }
			set { _guiTexture.enabled = value; }
		}
		/// <summary>
		/// Only the alpha channel changes; the colour last set by textureColor is kept.
		/// </summary>
		public float alpha {
			get { return _color.a; }
			set {
				_color.a = value;
				_guiTexture.color = _color;
			}
		}
		//=========================================================================
		private void Awake()
		{
			Sys.Log("Awake : Fade");
			//
			_color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
			// Sized to the screen once here; screenSizeSet resizes it when the screen changes.
			_rect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
			// Awake needs a GUITexture on the same object, and every member uses it.
			_guiTexture = this.GetComponent<GUITexture>();
			_guiTexture.color = _color;
			_guiTexture.pixelInset = _rect;
		}
		// Use this for initialization
		void Start()
		{
			_guiTexture.enabled = false;
		}
		// Update is called once per frame
		void Update()
		{
		}
		public void screenSizeSet()
		{
			Sys.Assert(_guiTexture != null, "_rect is null");
			//
			_rect.width = Screen.width;
			_rect.height = Screen.height;
			_guiTexture.pixelInset = _rect;
		}
		public void textureColor(float r_, float g_, float b_, float a_ = 1.0f)
		{
			_color.r = r_;
			_color.g = g_;
			_color.b = b_;
			_color.a = a_;
			_guiTexture.color = _color;
		}
	}
}
