/*
 * Switches the sprite of the UI2DSprite on this object to one of several regions of its current
 * texture, chosen by an index into three parallel arrays of rects, bounds and names. Start seeds a
 * name-keyed dictionary with the starting sprite. SetSprite returns a cached sprite when the name
 * is known; otherwise it builds one with Sprite.Create and caches it, so each name is created at
 * most once.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRia;

public class UI2DSpriteContainer : MonoBehaviour
{
	public Rect[] m_rectAry;							//! 取得した矩形ポイント
	public Bounds[] m_boundsAry;						//! 取得した矩形ポイント
	public string[] m_spriteNameAry;					//! 取得したスプライト名リスト

	private UI2DSprite	m_ui2dSprite;					//! 変更先のスプライト
	Dictionary<string, Sprite> m_dicSprite;				//! 辞書

	void Awake()
	{
		m_dicSprite = new Dictionary<string, Sprite>();

	}

	void Start()
	{
		m_ui2dSprite = gameObject.GetComponent<UI2DSprite>();

		// The dictionary is new here, so this adds the only entry; Add would throw on a repeated
		// name.
		m_dicSprite.Add( m_ui2dSprite.sprite2D.name, m_ui2dSprite.sprite2D );
	}

	void OnDestroy()
	{
		m_dicSprite.Clear();
		m_ui2dSprite = null;
		m_rectAry = null;
		m_boundsAry = null;
		m_spriteNameAry = null;
	}

	/// <summary>
	/// sprite2Dを変更
	/// </summary>
	/// <param name="index"> 配列の添え字 </param>
	public void SetSprite( int index )
	{
		// Only the rect array's length is checked, so the bounds and name arrays must be at least
		// as long.
		if( ( index < 0 ) || ( index >= m_rectAry.Length ) )
		{
			return;
		}
		Sprite spriteRet = null;
		bool exist = m_dicSprite.TryGetValue( m_spriteNameAry[index], out spriteRet );
		
		if( exist )
		{
			m_ui2dSprite.sprite2D = spriteRet;
		}
		else
		{		
			// Boundsから中央のVectorを計算（０から１）
			Vector2	centerPoint;
			// The bounds center becomes the pivot, which Sprite.Create reads as a normalized 0–1
			// position within the rect. The texture comes from whichever sprite is current, so
			// every rect must index into that same texture.
			centerPoint.x = m_boundsAry[index].center.x;
			centerPoint.y = m_boundsAry[index].center.y;;

			// ２Dスプライトの矩形ポイントから、テクスチャの矩形を切り取り、ピボットをセンターに変更した矩形(スプライト)を生成
			m_ui2dSprite.sprite2D = Sprite.Create( m_ui2dSprite.sprite2D.texture, m_rectAry[index], centerPoint );
			// スプライト名を変更
			m_ui2dSprite.sprite2D.name = m_spriteNameAry[index];

			// 辞書に登録
			m_dicSprite.Add( m_ui2dSprite.sprite2D.name, m_ui2dSprite.sprite2D );
		}
	}
}
