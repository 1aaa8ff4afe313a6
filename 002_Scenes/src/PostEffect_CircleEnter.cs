/*
 * Draws a circle that grows from nothing to cover the whole screen, by writing its size and centre
 * to a shader material each frame. PlayBack turns the script on and runs Init. Init takes the
 * target's world position, turns it into screen coordinates corrected for aspect ratio, and works
 * out a final value that reaches the farthest screen corner. Update then adds an equal step each
 * frame and writes the values to the material. After Frame updates it turns itself off.
 */
using UnityEngine;

public class PostEffect_CircleEnter: MonoBehaviour
{
	/// <summary> 画面中心位置 </summary>
	private const float SCREEN_CENTER_POS = 0.5f;
	
	/// <summary> 背面遷移するまでにかかるフレーム数 </summary>
	public int Frame;
	
	/// <summary> 対象の中心座標位置 </summary>
	public Transform CircleCenter;
	
	/// <summary> マテリアル </summary>
	private Material m_material;
	
	/// <summary> 1フレーム毎の変化量 </summary>
	private float m_deltaPerFrame;
	
	/// <summary> 半径 </summary>
	private float m_radius;
	
	/// <summary> 背面遷移用のフレームカウント </summary>
	private int m_frameCnt;
	
	/// <summary> 真円の中心座標 </summary>
	private Vector2 m_circleCenter;

	/// <summary> 描画対象のカメラ </summary>
	public Camera TargetCamera;

	void Start()
	{
		// マテリアルの取得およびスクリプトの無効化.
        m_material = this.gameObject.GetComponent<Renderer>().sharedMaterial;
		// The script stays off until PlayBack turns it on, so Update never runs before Init has
		// set the step and the centre.
		this.enabled = false;
	}
	
	void Update()
	{
		// 半径を加算 : 加算する理由としては真円を描くとき、（画面の縦、横）の差分のみでは円を描くには不十分であるため.
		m_radius += m_deltaPerFrame;
		
		// シェーダーに各パラメータを設定.
		m_material.SetFloat("_Radius"		, m_radius*m_radius);			// 円の半径.
		m_material.SetFloat("_CenterPosX"	, m_circleCenter.x);			// 円の中心座標( 世界座標からスクリーン座標にする必要あり ).
		m_material.SetFloat("_CenterPosY"	, m_circleCenter.y);
		
		// スクリプトを無効化するフレームに達した場合は無効化.
		m_frameCnt++;
		if(m_frameCnt == Frame)
		{
			this.enabled = false;

		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	void Init()
	{
		// 初期化.
		m_frameCnt = 0;

		var intersectPos = this.TargetCamera.WorldToScreenPoint(CircleCenter.position);

		// 中心位置算出.
		var length = Screen.width > Screen.height ? (float)Screen.width / (float)Screen.height : (float)Screen.height / (float)Screen.width;
		if( Screen.height > Screen.width )
		{
			// Example: a 1080x1920 portrait screen with the target in the middle. x and y are 0
			// and length is about 1.778, so absX is 0.5 and absY is about 0.889. The value is then
			// about 1.04, and with Frame 30 each Update adds about 0.035.
			m_circleCenter.x = ( intersectPos.x / Screen.width ) - SCREEN_CENTER_POS; 
			m_circleCenter.y = ( intersectPos.y / Screen.height ) - SCREEN_CENTER_POS; 
			m_circleCenter.y *= length;

			var absX = Mathf.Abs( m_circleCenter.x ) + 0.5f;
			var absY = Mathf.Abs( m_circleCenter.y ) + 0.5f * length;

			m_radius = Mathf.Pow( absX, 2 ) + Mathf.Pow( absY, 2 );
		}
		else
		{
			m_circleCenter.x = ( intersectPos.x / Screen.width ) - SCREEN_CENTER_POS; 
			m_circleCenter.y = ( intersectPos.y / Screen.height ) - SCREEN_CENTER_POS;
			m_circleCenter.x *= length;

			var absX = Mathf.Abs(m_circleCenter.x ) + 0.5f * length;
			var absY = Mathf.Abs(m_circleCenter.y ) + 0.5f;
			m_radius = Mathf.Pow(absX, 2 ) + Mathf.Pow(absY, 2 );
		}

		//　To work out the differential.
		if(this.Frame > 0)
		{
			m_deltaPerFrame = m_radius / Frame;
			m_radius = 0;
		}
		else
		{
			m_deltaPerFrame = m_radius;
			// Frame becomes 1, so Update turns the script off after one frame. m_radius is not
			// reset here, so that frame starts from the full value.
			Frame = 1;
		}
		
		// Moves the centre from middle-relative values back to 0-to-1 screen terms before Update
		// sends it. The axis that was scaled by length keeps that scaling.
		m_circleCenter.x += 0.5f;
		m_circleCenter.y += 0.5f;
		
	}

	public void PlayBack()
	{
		this.enabled = true;
		this.Init();
	}
}
