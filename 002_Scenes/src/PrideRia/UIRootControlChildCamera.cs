/*
 * Prepares a UI root object. At Start it caches the UIRoot and turns the first active Camera on
 * this object or its children on or off according to ActiveCameraFlag. Two helpers derive a
 * reference resolution from the screen aspect ratio against a 640 by 1136 base. One sets the
 * UIRoot's manual, minimum and maximum heights to a single value; the other stores a width and
 * height that Width and Height expose. Both fix the short side at 640 when the long-to-short ratio
 * exceeds 1.5, and the long side at 1136 otherwise.
 */
using UnityEngine;
using PrideRia;

namespace PrideRia
{
	public class UIRootControlChildCamera : MonoBehaviour
	{
		public enum enCameraScalingType
		{
			General = 0,///< 通常
			Zawa,       ///< 旧ザワ
		}

		public bool ActiveCameraFlag;///< カメラをアクティブにするか？
		
		private UIRoot m_uiRoot;											///< UIRoot
		
		private int m_gameViewHeightPrev;
		private int m_gameViewWidthPrev;
		
		private int m_width;///< スクリーンの幅
		private int m_height;///< スクリーンの高さ
		
		void Start()
		{
			m_uiRoot = GetComponent<UIRoot>();

			Camera cameraTmp = GetComponentInChildren<Camera>();
			if ( cameraTmp != null )
			{
				cameraTmp.enabled = ActiveCameraFlag;
			}
		}
		
		void Update()
		{
		}

		private void SetUIRootManualHeight()
		{
			// Worked example: a 1080x2400 screen gives scale 2.222, which is above 1.5, so
			// manualHeight = (int)(640 × 2.222) = 1422.
			float scale = (float)Screen.height / (float)Screen.width;
			
			if( scale > 1.0f )
			{
				// 横縦長
				if( scale > 1.5f )
				{
					// 16:9以上 -> 640x1136風
					m_uiRoot.manualHeight = (int)( 640 * scale );
				}
				else
				{
					// 16:9以下 -> 16:9風
					m_uiRoot.manualHeight = 1136;
				}
			}
			else
			{
				// 縦長横長
				float scale2 = (float)Screen.width / (float)Screen.height;
				
				// Worked example: 1024x768 gives scale 0.75 and scale2 1.333, not above 1.5, so
				// manualHeight = (int)(1136 × 0.75) = 852.
				if( scale2 > 1.5f )
				{
					// 16:9以上 -> 1136x640風
					m_uiRoot.manualHeight = 640;
				}
				else
				{
					// 16:9以下 -> 9:16風
					m_uiRoot.manualHeight = (int)( 1136 * scale );
				}
			}
			
			m_uiRoot.maximumHeight = m_uiRoot.manualHeight;
			m_uiRoot.minimumHeight = m_uiRoot.manualHeight;
		}
		
		private void SetWidthAndHeight()
		{
			//画面幅から要求する、幅と高さを求める
			float uiPicOriginalScale = (float)Screen.width / (float)Screen.height;//画面のアスペクト比
			float uiPicRevScale  = (float)Screen.height / (float)Screen.width;//画面のアスペクト比の逆数
			
			// A square screen takes the else branch with ratio 1.0 and ends up 1136 by 1136.
			if ( Screen.height > Screen.width )
			{
				// 横縦長(携帯の画面)
				if ( uiPicRevScale > 1.5f )
				{
					// 16:9以上 -> 640x1136風
					m_width = 640;
					// Worked example: 1080x2400 gives a reverse ratio of 2.222, hence 640 by 1422.
					m_height = (int)( 640 * uiPicRevScale );
				}
				else
				{
					// 16:9以下 -> 1136x640風
					m_width = (int)( 1136 * uiPicOriginalScale );
					m_height = 1136;
				}
			}
			else
			{
				// 縦長横長(タブレットの画面)
				if ( uiPicOriginalScale > 1.5f )
				{
					// 16:9以上 -> 1136x640風
					m_width = (int)( 640 * uiPicOriginalScale );
					m_height = 640;
				}
				else
				{
					// 16:9以下 -> 640x1136風
					m_width = 1136;
					m_height = (int)( 1136 * uiPicRevScale );
				}
			}
			
			Sys.Log( "m_width=" + m_width + "m_height=" + m_height );
		}
		
		/// <summary>
		/// 別UIRootを使用している人は、こちらよりサイズを取得してください。
		/// </summary>
		public int Width
		{
			// Stays 0 until SetWidthAndHeight has run.
			get{ return m_width; }
		}
		
		/// <summary>
		/// 別UIRootを使用している人は、こちらよりサイズを取得してください。
		/// </summary>
		public int Height
		{
			get{ return m_height; }
		}
	}
}
