/*
 * Draws the base sprite through an alpha-transition shader material and feeds that material a mask
 * texture, a cutoff ratio, an invert flag and an added colour. onAwake, called from the base
 * Awake, checks that the renderer's shared material uses the expected shader and builds a new one
 * from Resources if it does not. It then passes the serialized values back through the property
 * setters. The setters write each value to the material as it changes, and LateUpdate resends all
 * of them every frame while the material, the mask and the sprite texture are all present.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteAlphaTransition : SpriteTexture
{
    /// <summary>
    /// Compared with the shader name of the current material; any other shader makes onAwake build
    /// a fresh material.
    /// </summary>
    const string ShaderName = "Sprites/SpriteAlphaTransition";

    [SerializeField,HideInInspector]
    private Texture	m_mask;								// マスクのテクスチャ
    [SerializeField,HideInInspector]
    private bool	m_invert = false;					// 表示非表示を入れ替えるか
    [SerializeField,HideInInspector] 
    private float	m_cutoff = 0.0f;					// 全て非表示にする割合(範囲 : 0.0 ~ 1.0)
    [SerializeField,HideInInspector]
    private Color	m_addColor = new Color(0,0,0,0);	// 重ねる色

    // 参照保持
    [System.NonSerialized] private Texture2D m_mask2D = null;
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

    // マスクに使うの画像
    public Texture Mask
    {
        set
        {
            m_mask = value;
            m_mask2D = m_mask as Texture2D;

            if (m_material != null && m_mask2D != null && m_texture2D != null)
            {
                m_material.SetTexture("_MaskTex", m_mask);
                // The scale is the texture size divided by the display size; for example, a
                // 512-pixel-wide texture shown at Width 256 gives 2.0.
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
            Shader shader = Resources.Load<Shader>("Shader/SpriteAlphaTransition");
            m_material = new Material(shader);
            // The new material is assigned as sharedMaterial, so it replaces the renderer's
            // material entirely.
            m_spriteRenderer.sharedMaterial = m_material;
        }

        // 参照対策
        Mask = m_mask;

        // Passing the serialized fields through the setters fills m_mask2D and writes their values
        // into the material that may have just been created. AddColor is not passed here;
        // LateUpdate sends it.
        Cutoff = m_cutoff;

        Invert = m_invert;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // 入力が悪いケースを弾く
        if(m_material != null && m_mask2D != null && m_texture2D != null)
        {
            // 値を同期
            m_material.SetFloat("_Invert", m_invert ? 1f : 0f);
            // Resending every value each frame (also in the editor, because of ExecuteInEditMode)
            // means direct field changes still reach the material.
            m_material.SetFloat("_Cutoff", m_cutoff);
            m_material.SetColor("_AddColor", m_addColor);
            
            m_material.SetTexture("_MaskTex", m_mask);
            m_material.SetFloat("_MaskScaleW", (float)m_texture2D.width / (float)Width);
            m_material.SetFloat("_MaskScaleH", (float)m_texture2D.height / (float)Height);
        }
    }
}
