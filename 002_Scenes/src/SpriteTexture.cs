/*
 * Shows one rectangular cell cut from a texture on the GameObject's SpriteRenderer and scales the
 * transform so that the cell appears at a chosen width and height. The cell setters and the
 * SetCell methods rebuild the sprite through setSprite. Width, Height and SetSize only recompute
 * the scale through resize, and setSprite ends by calling resize. Awake finds or adds the
 * SpriteRenderer, caches the Texture2D, runs the subclass hook onAwake and then builds the sprite.
 * Both builders return early while IsSetting is false, and subclasses narrow IsSetting and set up
 * their material in onAwake.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Sprite/Texture")]
public class SpriteTexture : MonoBehaviour
{
    public const string SpriteName = "sprite"; // テクスチャーの名前

    [SerializeField]
    public struct Cell
    {
        public int u;
        public int v;
        public int w;
        public int h;
    }

    [SerializeField, HideInInspector]
    private Texture	m_texture;		// スプライトシートのテクスチャ

    [SerializeField, HideInInspector] 
    private int		m_cellU;		// スプライトシートのセルのU(X)座標
    [SerializeField, HideInInspector] 
    private int		m_cellV;		// スプライトシートのセルのV(Y)座標
    [SerializeField, HideInInspector] 
    private int		m_cellW;		// スプライトシートのセルのW(横幅)
    [SerializeField, HideInInspector] 
    private int		m_cellH;		// スプライトシートのセルのH(高さ)

    /// <summary>
    /// Target display size. When both m_width and m_height are 0, resize replaces them with the
    /// texture size.
    /// </summary>
    [SerializeField, HideInInspector]
    private int		m_width;		// スプライトシートのセルのW(横幅)
    [SerializeField, HideInInspector]
    private int		m_height;		// スプライトシートのセルのH(高さ)

    // 参照保持
    [System.NonSerialized] protected Texture2D		m_texture2D = null;
    [System.NonSerialized] protected SpriteRenderer	m_spriteRenderer = null;

    // 任意に半分角に設定できるUW(X) - 横幅
    public int Width
    {
        set
        {
            // The setters skip all work when the value does not change, whereas SetSize and the
            // SetCell methods always rebuild.
            if (m_width != value)
            {
                m_width = value;
                resize();
            }
        }
        get	{ return m_width; }
    }

    // 任意に半分角に設定できるuH(Y) - 高さ
    public int Height
    {
        set
        {
            if (m_height != value)
            {
                m_height = value;
                resize();
            }
        }
        get { return m_height; }
    }

    // テクスチャの切り出し範囲U(X)
    public int CellU
    {
        set
        {
            if (m_cellU != value)
            {
                m_cellU = value;
                setSprite();
            }
        }
        get { return m_cellU; }
    }

    // テクスチャの切り出し範囲V(Y)
    public int CellV
    {
        set
        {
            if (m_cellV != value)
            {
                m_cellV = value;
                setSprite();
            }
        }
        get { return m_cellV; }
    }

    // テクスチャの切り出し範囲のW(横幅)
    public int CellWidth
    {
        set
        {
            if (m_cellW != value)
            {
                m_cellW = value;
                setSprite();
            }
        }
        get { return m_cellW; }
    }

    // テクスチャの切り出し範囲のH(高さ)
    public int CellHeight
    {
        set
        {
            if (m_cellH != value)
            {
                m_cellH = value;
                setSprite();
            }
        }
        get { return m_cellH; }
    }

    ///<Summary>
    /// テクスチャの切り出し範囲UV(XY)
    /// <param name="u">テクスチャの切り出し座標U</param>
    /// <param name="v">テクスチャの切り出し座標V</param>
    ///</Summary>
    public void SetCellUV(int u, int v)
    {
        // Assigns both fields before a single rebuild, so there is no check for unchanged values.
        m_cellU = u;
        m_cellV = v;
        setSprite();
    }

    ///<Summary>
    /// テクスチャの切り出し範囲UV(XY)
    /// <param name="w">テクスチャの切り出し座標U</param>
    /// <param name="h">テクスチャの切り出し座標V</param>
    ///</Summary>
    public void SetCellSize(int w, int h)
    {
        m_cellW = w;
        m_cellH = h;
        setSprite();
    }

    ///<Summary>
    /// テクスチャの切り出し範囲UV(XY)UVサイズ(XY)
    /// <param name="u">テクスチャの切り出し座標U</param>
    /// <param name="v">テクスチャの切り出し座標V</param>
    /// <param name="w">テクスチャの切り出し座標U</param>
    /// <param name="h">テクスチャの切り出し座標V</param>
    ///</Summary>
    public void SetCell(int u, int v, int w, int h)
    {
        m_cellU = u;
        m_cellV = v;
        m_cellW = w;
        m_cellH = h;
        setSprite();
    }

    ///<Summary>
    /// 外見サイズWH
    /// <param name="w">外見サイズW</param>
    /// <param name="h">外見サイズH</param>
    ///</Summary>
    public void SetSize(int w, int h)
    {
        m_width = w;
        m_height = h;

        resize();
    }

    // 設定済みかの判定
    virtual public bool IsSetting
    {
        get
        {
            // ちゃんと入っているかどうかを確認
            return m_texture2D != null && m_spriteRenderer != null;
        }
    }

    // スプライトに割り当てられたテクスチャー
    public Texture Texture
    {
        set
        {
            if (m_texture != value)
            {
                m_texture = value;
                // A texture that is not a Texture2D gives null here, so the setSprite call below
                // returns early.
                m_texture2D = m_texture as Texture2D;
                setSprite();
            }
        }
        get { return m_texture; }
    }

    // スプライトに割り当てられたテクスチャー
    public SpriteRenderer Renderer
    {
        get { return m_spriteRenderer; }
    }

    // Use this for initialization
    void Awake()
    {
        m_spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Awake guarantees a SpriteRenderer, so the subclass onAwake can use m_spriteRenderer.
        if (m_spriteRenderer == null)
        {
            // 追加されたが、無いのでゲームオブジェクトに生成
            m_spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        }

        if (m_texture != null)
        {
            // 参照を確保
            m_texture2D = m_texture as Texture2D;
        }

        // onAwake runs before setSprite, so the subclass material and IsSetting conditions are in
        // place when the sprite is first built.
        onAwake();
        setSprite();
    }

    // 起動時の更新処理
    virtual protected void onAwake()
    {

    }

    // スプライト
    private void setSprite()
    {
        if (!IsSetting)
        {
            // スプライトが最低条件を満たしていないので作らない
            return;
        }

        // Only when both are 0 does the whole texture become the cell; for example, W=0 with H=64
        // is kept as it is.
        if (m_cellW == 0 && m_cellH == 0)
        {
            // スプライトのセルが未設定なので適当に確保
            m_cellW = m_texture2D.width;
            m_cellH = m_texture2D.height;
        }

        // 読み込み範囲の保水
        if (m_texture2D.width < m_cellU + m_cellW)
        {
            // 横幅オーバー
            m_cellW = m_texture2D.width - m_cellU;
        }
        // Like the width check above, this shrinks the cell to fit the texture; for example, a
        // 256-pixel texture with V=200 and H=100 gets H=56.
        if (m_texture2D.height < m_cellV + m_cellH)
        {
            // 縦幅オーバー
            m_cellH = m_texture2D.height - m_cellV;
        }

        // At one pixel per unit, the sprite's world size equals the cell size in pixels, and
        // resize scales from that.
        float pixelsPerUnit = 1f;         		// サイズ
        Vector2 pivot = new Vector2(0.5f, 0.5f);	// 中央に設定
        // Sprite.Create takes this rectangle in texture pixels, so U, V, W and H are pixel values.
        Rect rect = new Rect(m_cellU, m_cellV, m_cellW, m_cellH);
        m_spriteRenderer.sprite = Sprite.Create(m_texture2D, rect, pivot, pixelsPerUnit);
        m_spriteRenderer.sprite.name = SpriteName;

        // 半分角に設定済みのサイズを再度設定する
        resize();
    }
    
    // 任意に半分角に設定できる 大きさ
    private void resize()
    {
        if (!IsSetting)
        {
            // 条件を満たしていないので設定しない
            return;
        }

        // A 0×0 target falls back to the texture size. The scale is then target over cell; for
        // example, a 64×32 cell shown at 128×32 gets a localScale of (2, 1, 1).
        if (m_width == 0 && m_height == 0)
        {
            // 横幅冗談に切り替えい
            m_width = m_texture2D.width;
            m_height = m_texture2D.height;
        }
        
        // 見た目のサイズを再調整
        transform.localScale = new Vector3((float)m_width / (float)m_cellW, (float)m_height / (float)m_cellH, 1f);
    }
}
