/*
 * Runs a circular wipe on this object's Renderer material by shrinking a radius value a little
 * each frame. Start takes the material and turns the component off, so Update does nothing until
 * PlayBack is called. PlayBack turns the component on and calls Init. Init finds the circle
 * centre's screen position through TargetCamera and sets the starting radius from the screen
 * corner farthest from that centre. Update then steps the radius down over Frame frames and turns
 * the component off again. The material is the Renderer's sharedMaterial, so the _Radius and
 * centre values reach every renderer that shares it.
 */
using UnityEngine;

/// <summary>
/// 円形でワイプ演出
/// 脱退
/// </summary>
public class PostEffect_CircleExit : MonoBehaviour {
	
	// 円開始シェーダーの画面中央座標
	private const float SCREEN_CENTER_POS = 0.5f;

	// フレーム数
	public int Frame;

	// 円の中心オブジェクト
	public Transform CircleCenter; 

	// ターゲットカメラ
	public Camera TargetCamera;

	// マテリアル
	private Material m_material;

	// 一フレーム辺りの減算値
	private float m_deltaPerFrame;

	// 半径
	private float m_radius;

	// フレームカウント用変数
	private int m_frameCnt;

	// 円開始シェーダーの画面中央
	private Vector2 m_circleCenter;

	/// <summary>
	/// 開始時の処理
	/// </summary>
	private void Start()
	{
		// マテリアルを取得
		m_material = this.gameObject.GetComponent<Renderer>().sharedMaterial;
		// Turned off so that Update, which writes the shader values, first runs only after
		// PlayBack has filled the fields through Init.
		enabled = false;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// 半径を縮小する
		m_radius = m_radius - m_deltaPerFrame;
		// マテリアルに半径を適応
		m_material.SetFloat("_Radius", m_radius * m_radius);
		//シェーダーに円の中心座標項目を適応
		m_material.SetFloat("_CenterPosX", m_circleCenter.x);
		//シェーダーに円の中心座標項目を適応
		m_material.SetFloat("_CenterPosY", m_circleCenter.y);

		// フレームカウントを加算
		++m_frameCnt;
		// もし、カウントがフレーム数に達したら
		if (m_frameCnt == Frame)
		{
			// このスクリプトの動作を止める
			enabled = false;
		}
	}

	/// <summary>
	/// 動かす前の初期化
	/// </summary>
	private void Init()
	{
		// フレームカウントを0にする
		m_frameCnt = 0;
		// ターゲットカメラでワールド→画面座標へ変換
		Vector3 screenPoint = TargetCamera.WorldToScreenPoint(CircleCenter.position);


		// Longer screen side divided by shorter side, so it is always at least 1. It stretches the
		// longer axis, so both offsets are measured in units of the shorter side and the circle
		// stays round.
		float assetRate;
		// シェーダー用Vector2の差分
		Vector2 difVec2;
		// シェーダー用Vector2の差分絶対値
		Vector2 absVec2;

		// Portrait case, where Y is the longer axis. Example on 1080x1920 with the centre at
		// screen (540, 1440): rate is about 1.778, difX is 0 and difY is 0.25*1.778, about 0.444.
		if(Screen.height > Screen.width) {
			// アスペクト比を求める
			assetRate = (float)Screen.height / (float)Screen.width;

			// 差分を求める
			difVec2.x = screenPoint.x / Screen.width - SCREEN_CENTER_POS;
			// Only the longer axis is scaled. In the example above, m_circleCenter.y later becomes
			// 0.944, which is outside the 0-1 range.
			difVec2.y = ( screenPoint.y / Screen.height - SCREEN_CENTER_POS ) * assetRate;

			// 差分絶対値
			absVec2.x = Mathf.Abs(difVec2.x) + SCREEN_CENTER_POS;
			// Offset plus half of that axis gives the distance to the farther screen edge. In the
			// example absX is 0.5 and absY is 0.444+0.889, about 1.333, so m_radius is 0.25+1.778,
			// about 2.03.
			absVec2.y = Mathf.Abs(difVec2.y) + SCREEN_CENTER_POS * assetRate;
		}
		else{
			// アスペクト比を求める
			assetRate = (float)Screen.width / (float)Screen.height;

			// 差分を求める
			difVec2.x = ( screenPoint.x / Screen.width - SCREEN_CENTER_POS ) * assetRate;
			// Landscape or square case. A square screen gets rate 1, so neither axis is scaled.
			difVec2.y = screenPoint.y / Screen.height - SCREEN_CENTER_POS;

			// 差分絶対値
			absVec2.x = Mathf.Abs(difVec2.x) + SCREEN_CENTER_POS * assetRate;
			// Same farther-edge distance as the portrait branch, with the roles of X and Y
			// swapped.
			absVec2.y = Mathf.Abs(difVec2.y) + SCREEN_CENTER_POS;
		}
		
		// Radius値を求める
		m_radius = Mathf.Pow(absVec2.x, 2f) + Mathf.Pow(absVec2.y, 2f);

		// フレーム数が0より大きければ
		if (Frame > 0)
		{
			// 一フレームあたりの半径減少分を求める
			m_deltaPerFrame = m_radius / Frame;
		}
		else
		{
			// 一フレームあたりの半径減少分に半径を設定する
			m_deltaPerFrame = m_radius;
			// フレーム数を1にする
			Frame = 1;
		}

		// 円の中心のX座標を保存しておく
		m_circleCenter.x = difVec2.x + SCREEN_CENTER_POS;
		// 円の中心のY座標を保存しておく
		m_circleCenter.y = difVec2.y + SCREEN_CENTER_POS;
	}

	/// <summary>
	/// 動作開始
	/// </summary>
	public void PlayBack()
	{
		// Update first runs on a later frame, so Init below finishes before the radius is first
		// reduced.
		enabled = true;
		// Each call resets the frame count and recomputes the centre, radius and per-frame step
		// from the current screen size and camera, so calling PlayBack again restarts the wipe.
		Init();
	}
}
