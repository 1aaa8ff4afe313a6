/*
 * Swaps an object's local position, rotation and scale between a stored portrait set and a stored
 * landscape set, and shows or hides the object to suit SupportDirection. Start applies the set for
 * the current screen and subscribes ScreenResizeProc to UICamera.onScreenResize. That handler
 * redoes the work only when the orientation changes, and OnDestroy removes the subscription. An
 * OrientationActiveSetting on the same object can force it hidden when its IsInnerActive flag is
 * false. The object is hidden either through SetActive or, with ExecContinueInactive, by scaling
 * it to zero.
 */
using UnityEngine;

namespace PrideRia
{
	[AddComponentMenu("OrientationControl/OrientationControl")]
	public class OrientationControl : MonoBehaviour
	{

		/// <summary>
		/// 座標情報.
		/// </summary>
		[System.Serializable]
		public class TransformInfo
		{
			public Vector3 pos;         ///< 座標.
			public Quaternion rot;       ///< 回転.
			
			public Vector3 scl;         ///< スケール.
		}
		
		/// <summary>
		/// スクリーン向き.
		/// </summary>
		public enum enScreenDirection
		{
			Portrait = 0, ///< 縦.
			Landscape,      ///< 横.
		}

		public enum enSupportDirection
		{
			Both = 0, ///< 両方.
			Portrait,   ///< 縦のみ.
			Landscape,  ///< 横のみ.
		}
		
		[SerializeField]///< 縦の座標.
		private TransformInfo m_transformInfoPortrait;
		public TransformInfo TransformInfoPortrait{
			get{
				return m_transformInfoPortrait;
			}
			set{
				m_transformInfoPortrait = value;
			}
		}
		
		[SerializeField]///< 横の座標.
		private TransformInfo m_transformInfoLandscape;
		public TransformInfo TransformInfoLandscape{
			get{
				return m_transformInfoLandscape;
			}
			set{
				m_transformInfoLandscape = value;
			}
		}
		
		public enScreenDirection ScreenDirection; ///< スクリーン向き.
		
		public enSupportDirection SupportDirection; ///< サポート向き.
		
		private enScreenDirection m_enScreenDirectionPrev; ///< 前回のスクリーン向き.

		/// <summary>
		/// When true, visibility is set through scale, so the Vector3.one or Vector3.zero written
		/// by Activate replaces the scl that was just applied.
		/// </summary>
		public bool ExecContinueInactive;	///< Inactiveを使わず、Scale設定で見えない様にする.


		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start() 
		{
      	  	// The handler stays subscribed while the object is inactive, so a later orientation
      	  	// change can make it active again.
      	  	UICamera.onScreenResize += ScreenResizeProc;

			System.Delegate[] dlgtAry = UICamera.onScreenResize.GetInvocationList();
			int dlgtLength = dlgtAry.Length;
			Sys.Log( "Start, dlgtAry length = " + dlgtLength );

			Sys.Log( "OrientationControl.Start, Name="+ this.gameObject.name );

			// 起動時に座標切替を行う.
			if (UnityEngine.Screen.width > UnityEngine.Screen.height) 
			{
				ScreenDirection = enScreenDirection.Landscape;
				this.transform.localPosition = m_transformInfoLandscape.pos;
				this.transform.localRotation = m_transformInfoLandscape.rot;
				this.transform.localScale = m_transformInfoLandscape.scl;
			} 
			else 
			{
				ScreenDirection = enScreenDirection.Portrait;
				this.transform.localPosition = m_transformInfoPortrait.pos;
				this.transform.localRotation = m_transformInfoPortrait.rot;
				this.transform.localScale = m_transformInfoPortrait.scl;
			}
			// This and the call in ScreenResizeProc are the only places visibility is decided. A
			// change to IsInnerActive therefore takes effect only at Start or at an orientation
			// change.
			ActivateAtSupportDirection();
			
			// 記録を残す.
			m_enScreenDirectionPrev = ScreenDirection;
		}


		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy()
		{
			UICamera.onScreenResize -= ScreenResizeProc;
		}

		/// <summary>
		/// 横向きかどうか.
		/// </summary>
		public static bool IsLandScape()
		{

			if (UnityEngine.Screen.width > UnityEngine.Screen.height) 
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// 縦向きかどうか.
		/// </summary>
		public static bool IsPortrait()
		{
			// A square screen counts as portrait, which matches the else branches in Start and
			// ScreenResizeProc.
			if (UnityEngine.Screen.width <= UnityEngine.Screen.height) {
				return true;			}
			
			return false;
		}

		/// <summary>
		/// スクリーンリサイズ時に行うリサイズ処理.
		/// </summary>
		public void ScreenResizeProc() {
			// Screen width and height get from UICamera.cs
			
			enScreenDirection enScreenDirectionNow;
			
			Sys.Log( "ScreenResizeProc(), "+ this.gameObject.name );
			
			if (UnityEngine.Screen.width > UnityEngine.Screen.height) 
			{
				enScreenDirectionNow = enScreenDirection.Landscape;
			}
			else
			{
				enScreenDirectionNow = enScreenDirection.Portrait;
			}
			
			// Check if there was a change in screen orientation.
			if (enScreenDirectionNow == m_enScreenDirectionPrev) 
			{		
				ScreenDirection = enScreenDirectionNow;
				return;
			}
			
			//  Initialize.
			ScreenDirection = enScreenDirectionNow;
			
			m_enScreenDirectionPrev = enScreenDirectionNow;
			
			// Diagnose the current orientation, obtain the screen position according to the position.
			if (enScreenDirectionNow == enScreenDirection.Landscape) 
			{
				this.transform.localPosition = m_transformInfoLandscape.pos;
				this.transform.localRotation = m_transformInfoLandscape.rot;
				this.transform.localScale = m_transformInfoLandscape.scl;
			} 
			else 
			{
				this.transform.localPosition = m_transformInfoPortrait.pos;
				this.transform.localRotation = m_transformInfoPortrait.rot;
				this.transform.localScale = m_transformInfoPortrait.scl;
			}

			ActivateAtSupportDirection();
		}

		/// <summary>
		/// 描画可能想定設定情報によってActive状態を切り替える.
		/// </summary>
		private void ActivateAtSupportDirection() 
		{
			OrientationActiveSetting oas = this.gameObject.GetComponent<OrientationActiveSetting>();

			// サポート方向で条件分岐
			switch( SupportDirection )
			{
			case enSupportDirection.Both:
				// A missing OrientationActiveSetting counts the same as IsInnerActive being true.
				if( oas != null )
				{
					if( oas.IsInnerActive == true )
					{
						Activate( true );
					}
					else
					{
						Activate( false );
					}
				}
				else
				{
					Activate( true );
				}
				break;

			case enSupportDirection.Portrait:
				if( oas != null )
				{
					if( oas.IsInnerActive == true )
					{
						// A portrait-only object shows only on a portrait screen. For example,
						// 1920x1080 gives false and hides it.
						Activate( IsPortrait() );
					}
					else
					{
						Activate( false );
					}
				}
				else
				{
					Activate( IsPortrait() );
				}
				break;

			case enSupportDirection.Landscape:
				if( oas != null )
				{
					if( oas.IsInnerActive == true )
					{
						Activate( IsLandScape() );
					}
					else
					{
						Activate( false );
					}
				}
				else
				{
					Activate( IsLandScape() );
				}
				break;
			}
		}

		/// <summary>
		/// アクティベート処理.
		/// </summary>
		/// <param name="isAct">If set to <c>true</c> is act.</param>
		private void Activate( bool isAct )
		{
			if( ExecContinueInactive )
			{
				if( isAct )
				{
					gameObject.transform.localScale = Vector3.one;
				}
				else
				{
					gameObject.transform.localScale = Vector3.zero;
				}
			}
			else
			{
				// The object ends in the isAct state after passing through the opposite state. Its
				// enable and disable callbacks therefore run even when it already had that state.
				gameObject.SetActive( isAct );
				gameObject.SetActive( !isAct );
				gameObject.SetActive( isAct );
			}
		}
	}
}
