/*
 * Sets this object's UIWidget to the colour at ApplyColorIndex at start, and again whenever Update
 * sees that the index has changed. An index outside WidgetColor leaves the colour as it is.
 */
using UnityEngine;

namespace PrideRia
{
	public class WidgetColorContainer : MonoBehaviour {
		public Color[] WidgetColor;
		public int ApplyColorIndex;
		private int m_applyColorIndexPrev;
		// Use this for initialization
		void Start () {
			ApplyColor();
			m_applyColorIndexPrev = ApplyColorIndex;
		}
		
		// Update is called once per frame
		void Update () {
			if (m_applyColorIndexPrev != ApplyColorIndex) {
				ApplyColor();
				m_applyColorIndexPrev = ApplyColorIndex;
			}
		}
		
		public void ApplyColor() {
			if (ApplyColorIndex>=0 && ApplyColorIndex<WidgetColor.Length)
			{
				// Needs a UIWidget on the same object.
				GetComponent<UIWidget>().color = WidgetColor[ApplyColorIndex];
			}
		}

		/// ApplyColorIndex の値
		public enum colorIndex {
			NORMAL = 0,
			DISABLE = 1,
		}
	}
}
