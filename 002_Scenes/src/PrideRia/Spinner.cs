/*
 * Builds a ring of Count UISprite elements around this object and cycles a grey gradient through
 * them so the ring seems to spin. Setting MakeFlg, for example from the inspector, makes the next
 * Update call Remove and then Make. Make places each sprite on its own pivot child, turned
 * 360/Count degrees apart and offset by Radius. Each frame, Update subtracts Speed from every
 * element's RGB and resets an element to the upper colour once its red falls below the lower
 * limit. For example, with Speed 0.02 and lower limit 0.2, a value of 0.22 becomes 0.20 and is
 * kept, then 0.18 and is reset.
 */
using UnityEngine;

namespace PrideRia
{	
	/// <summary>
	/// 円状にスピナー表記するクラス
	/// </summary>
	public class Spinner : MonoBehaviour
	{
		/*
	 * メンバ変数
	 */

		// 回転方向
		public enum EnSpinDir { Clockwise, CounterClockwise, };

		// 要素の一覧
		private UISprite[] m_spriteAry;

		// スピナーの画像のオブジェクト一覧
		private GameObject[] m_spinObjAry;

		// スピナーを配置しているオブジェクト
		private GameObject[] m_parentObjAry;

		// 要素毎の色
		private Color[] m_colorAry;

		// 1フレームあたりに変化させる色Alpha値
		private Color m_reduceColorPerFrame;

		// 初期色
		private Color m_initColor;

		// ステップ用
		private bool m_isInit;

		// ポジション
		private Vector3 m_pos;

		// テストオブジェクト
		private GameObject m_test;

		/*
		 * インスペクタープロパティ
		 */

		// アトラス
		public UIAtlas Atlas;

		// スプライト
		public string SpriteName;

		// 要素数
		public int Count;
		
		// 現在の要素数
		private int m_currrentCount;

		// 一つあたりの高さ
		public int OneHeight;

		// 幅
		public int OneWidth;

		// スピナーの半径
		public float Radius;

		// 回転
		public float Rotate;

		// 一フレームあたりの色の減少量
		public float Speed;

		// 色上限
		public float ColorUpper;
		
		// 色下限
		public float ColorLower;

		// 色上限
		private float m_colorUpper;
		
		// 色下限
		private float m_colorLower;

		// 深度値
		public int Depth;

		// 回転方向
		public EnSpinDir SpinDir;

		// 描写リクエストを作ります。インスペクターから使ってね。
		public bool MakeFlg;

		/// <summary>
		/// 開始時の処理
		/// </summary>
		private void Start () {
		}

		/// <summary>
		/// 生成メソッド
		/// </summary>
		private void Make()
		{
			// 値の初期化
			m_currrentCount = Count;

			// Copied here so that changing ColorUpper or ColorLower in the inspector takes effect
			// only at the next Make.
			m_colorUpper = ColorUpper;
			m_colorLower = ColorLower;

			// サイズを決定し、カウント分の配列を生成
			m_spinObjAry = new GameObject[m_currrentCount];
			// Sized from Count at Make time. With Count 0 the loop below does not run, and the
			// colorRate division is never used.
			m_parentObjAry = new GameObject[m_currrentCount];
			m_spriteAry = new UISprite[m_currrentCount];
			m_colorAry = new Color[m_currrentCount];

			// ポジションの制定
			m_pos = new Vector3(0, Radius, 0);

			// 一フレームあたりどうやって減らすかを決める
			m_reduceColorPerFrame = new Color(Speed, Speed, Speed, 0f);

			// 初期カラーセット
			m_initColor = new Color(m_colorUpper, m_colorUpper, m_colorUpper, 1f);

			// 計算しやすくするために;
			float colorRate = (m_colorUpper - m_colorLower) / m_currrentCount;

			// Example with Count 8, upper 1 and lower 0.2: colorRate is 0.1, the colours run 1.0,
			// 0.9, ... 0.3, and the pivots sit at 0, 45, ... 315 degrees.
			for (int i = 0; i < m_currrentCount; i++) {

				// スピナーの一要素となる画像をゲームオブジェクトに出力する
				m_spinObjAry[i] = new GameObject();
				// Each element's sprite is added to a new, separate GameObject, which is later
				// placed under its own pivot.
				m_spinObjAry[i].AddComponent<UISprite>();
				// スプライト部分だけを取り出す
				m_spriteAry[i] = m_spinObjAry[i].GetComponent<UISprite>();
				// ここに描写データを代入してUISprite枠に描かせるという仕組み
				m_spriteAry[i].atlas = Atlas;
				m_spriteAry[i].spriteName = SpriteName;
				m_spriteAry[i].width = OneWidth;
				m_spriteAry[i].height = OneHeight;
				m_spriteAry[i].depth = Depth;

				// 回転軸オブジェクトを作る
				m_parentObjAry[i] = new GameObject();
				// 親子関係を設定
				m_parentObjAry[i].transform.parent = this.gameObject.transform;
				Convenience.InitTransform(m_parentObjAry[i].transform);

				// 回転方向に応じて等間隔に回転させる
				if(SpinDir == EnSpinDir.Clockwise) {
					m_parentObjAry[i].transform.localRotation = Quaternion.Euler(0f, 0f, (360f / m_currrentCount) * i);
				} else {
					// Reverses the index, so with Count 8 element 0 sits at 315 degrees and the
					// gradient runs the other way round.
					m_parentObjAry[i].transform.localRotation = Quaternion.Euler(0f, 0f, (360f / m_currrentCount) * (m_currrentCount - i - 1));
				}

				// 親子関係を設定
				m_spinObjAry[i].transform.parent = m_parentObjAry[i].transform;
				// ポジションを設定する
				m_spinObjAry[i].transform.localPosition = m_pos;
				// ローカル回転をゼロにする
				m_spinObjAry[i].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
				// スケールを1、1、1にする
				m_spinObjAry[i].transform.localScale = Vector3.one;

				// グラデーションを作る
				float img_color = (m_colorUpper - colorRate * i);
				// Alpha is fixed at 1; only RGB changes over time.
				m_colorAry[i] = new Color(img_color, img_color, img_color, 1f);

				// カラーを代入する
				m_spriteAry[i].color = m_colorAry[i];
			}
			// 回転軸オブジェクトを回転させる
			this.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, Rotate);
		}
		/// <summary>
		/// 削除メソッド
		/// </summary>
		public void Remove()
		{
			// Uses the count from the last Make, which is 0 before the first Make, so an early
			// Remove does nothing.
			for (int i = 0; i < m_currrentCount; i++) {
				//画像要素の削除
				Destroy(m_spinObjAry[i]);
				//親オブジェクトの削除
				Destroy(m_parentObjAry[i]);

				m_spinObjAry[i] = null;
				m_parentObjAry[i] = null;
			}
			// With the count at 0, Update's colour loop skips the arrays until Make runs again.
			m_currrentCount = 0;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		private void Update () {

			//生成処理
			if (MakeFlg) {
				// Destroys the previous ring first, so its objects do not stay in the scene
				// alongside the new one.
				Remove();
				Make ();
				// Cleared so that each time the flag is set, the ring is rebuilt only once.
				MakeFlg = false;
			}

			// 要素ごとに色を更新する
			for (int i = 0; i < m_currrentCount; i++) {
				// 色の数値を一フレームあたり減らす
				m_colorAry[i] -= m_reduceColorPerFrame;
				// 下限を下回ろうとしていたら
				if(m_colorAry[i].r < m_colorLower) {
				
					// 初期色をセットする
					m_colorAry[i] = m_initColor;
				}

				// カラーを代入する
				m_spriteAry[i].color = m_colorAry[i];
			}


		}

		/// <summary>
		/// スピナー作成チェック
		/// </summary>
		public bool IsMakedSpinner(){
			// Counts every child of this object. Destroy takes effect at the end of the frame, so
			// right after Remove this can still return true.
			return this.gameObject.transform.childCount > 0;
		}
	}
}
