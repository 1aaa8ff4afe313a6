/*
 * Draws the base sprite through a mask-alpha-transition shader that takes two textures, an alpha
 * texture and a mask texture with scale factors, plus a cutoff, an invert flag and an added
 * colour. onAwake, run from the base Awake, swaps in a material built from the Resources shader
 * when the renderer's material uses another shader. It then routes the serialized values through
 * the setters. The Mask setter and the per-frame sync in LateUpdate both need the alpha texture to
 * be a Texture2D, so Alpha must be set before Mask for the mask to reach the material when it is
 * assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteMaskAlphaTransition : SpriteTexture
{
    const string ShaderName = "Sprites/SpriteMaskAlphaTransition";

    [SerializeField, HideInInspector]
    private Texture	m_mask;								// マスクのテクスチャ
    [SerializeField, HideInInspector]
    private Texture	m_alpha;							// アルファのテクスチャ
    [SerializeField, HideInInspector]
    private bool		m_invert = false;					// 表示非表示を入れ替えるか
    [SerializeField, HideInInspector] 
    private float	m_cutoff = 0.0f;					// 全て非表示にする割合(範囲 : 0.0 ~ 1.0)
    [SerializeField, HideInInspector]
    private Color	m_addColor = new Color(0,0,0,0);	// 重ねる色

    // 参照保持
    [System.NonSerialized] private Texture2D m_mask2D = null;
    /// <summary>
    /// Filled only by the Alpha setter; it gates both the Mask setter and LateUpdate.
    /// </summary>
    [System.NonSerialized] private Texture2D m_alpha2D = null;
    [System.NonSerialized] private Material m_material = null;

    // 設定済みかの判定
    override public bool IsSetting
    {
        get
        {
            // マスク用の画像が入っているか
            return base.IsSetting && m_mask != null;
        }
    }

    // 表示非表示を入れ替えるか
    public bool Invert
    {
        set
        {
            m_invert = value;
            if (m_material != null)
            {
                m_material.SetFloat("_Invert", m_invert ? 1f : 0f);
            }
        }
        get { return m_invert; }
    }

    // 全て非表示にする割合(範囲 : 0.0 ~ 1.0)
    public float Cutoff
    {
        set
        {
            m_cutoff = value;
            if (m_material != null)
            {
                m_material.SetFloat("_Cutoff", m_cutoff);
            }
        }
        get { return m_cutoff; }
    }

    // 重ねる色
    public Color AddColor
    {
        set
        {
            m_addColor = value;
            if (m_material != null)
            {
                m_material.SetColor("_AddColor", m_addColor);
            }
        }
        get { return m_addColor; }
    }

    // プロシージャルマスクに使うの画像
    public Texture Alpha
    {
        set
        {
            m_alpha = value;
            m_alpha2D = m_alpha as Texture2D;
            // Unlike Mask, this needs only the material, not the sprite texture.
            if (m_material != null && m_alpha2D != null)
            {
                m_material.SetTexture("_AlphaTex", m_alpha);
            }
        }
        get { return m_alpha; }
    }

    // インターポレートし続けるマスクに使うの画像
    public Texture Mask
    {
        set
        {
            m_mask = value;
            m_mask2D = m_mask as Texture2D;
            // All four must be present. For example, setting Mask while Alpha is null stores the
            // mask but writes nothing until LateUpdate finds everything in place.
            if (m_material != null && m_alpha2D != null && m_mask2D != null && m_texture2D != null)
            {
                m_material.SetTexture("_MaskTex", m_mask);
                // The scale is texture size over display size; for example, a 256-pixel-wide
                // texture at Width 512 gives 0.5.
                m_material.SetFloat("_MaskScaleW", (float)m_texture2D.width / (float)Width);
                m_material.SetFloat("_MaskScaleH", (float)m_texture2D.height / (float)Height);
            }
        }
        get { return m_mask; }
    }

    // 立ち上がり時の更新処理
    override protected void onAwake()
    {
        // 使うマテリアルが問題ないか確認
        m_material = m_spriteRenderer.sharedMaterial;
        if (m_material == null || m_material.shader == null || m_material.shader.name != ShaderName)
        {
            // 作り直し
            Shader shader = Resources.Load<Shader>("Shader/SpriteMaskAlphaTransition");
            m_material = new Material(shader);
            m_spriteRenderer.sharedMaterial = m_material;
        }

        // 参照対策
        Alpha = m_alpha;
        // Mask comes after Alpha because its setter checks m_alpha2D, which the Alpha assignment
        // has just filled.
        Mask = m_mask;

        Cutoff = m_cutoff;

        // AddColor is not passed here; LateUpdate sends it once both textures are present.
        Invert = m_invert;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // 入力が悪いケースを弾く
        if (m_material != null && m_alpha2D != null && m_mask2D != null && m_texture2D != null)
        {
            // 値を同期
            m_material.SetFloat("_Invert", m_invert ? 1f : 0f);
            // Every value is resent each frame, so serialized or inspector changes reach the
            // material without going through the setters.
            m_material.SetFloat("_Cutoff", m_cutoff);
            m_material.SetColor("_AddColor", m_addColor);
            
            m_material.SetTexture("_AlphaTex", m_alpha);
            m_material.SetTexture("_MaskTex", m_mask);
            m_material.SetFloat("_MaskScaleW", (float)m_texture2D.width / (float)Width);
            m_material.SetFloat("_MaskScaleH", (float)m_texture2D.height / (float)Height);
        }
    }
}
