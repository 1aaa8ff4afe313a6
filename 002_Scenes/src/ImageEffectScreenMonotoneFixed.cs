/*
 * Applies a screen-wide image effect by passing the camera's output through a material built from
 * one shader in an array, the first by default. The material is created on first use from the
 * selected index and rebuilt after ResetShader clears it. Support is read once in Awake, and
 * OnEnable disables the component when effects are unsupported or no material can be built.
 */
using UnityEngine;

[ExecuteInEditMode,RequireComponent(typeof(Camera))]
public class ImageEffectScreenMonotoneFixed : MonoBehaviour
{	
	Material m_material;
	bool m_isSupported;

    //１つ目をデフォルトとする
    int m_usingShaderIndex = 0;

    //白黒シェーダーを設定
    public Shader[] shaders;
	
	Material mat {
		get {
			//マテリアルが未生成でかつ
            //シェーダーの配列が何かの値が入っていてかつ
            //シェーダーのセットに値がある場合
			if (m_material == null && shaders != null && shaders.Length > m_usingShaderIndex)
            {
                // The material is created only while none exists, so a changed index takes effect
                // only after ResetShader clears the old one.
                m_material = new Material(shaders[m_usingShaderIndex]);
				m_material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_material;
		}
	}
	
	void Awake()
	{
		//イメージエフェクトがサポートされているか
		m_isSupported = SystemInfo.supportsImageEffects;
	}
	
	void OnEnable()
	{
		//イメージエフェクトが使えない場合
		if (!SystemInfo.supportsImageEffects || mat == null)
        {
            //コンポーネント無効化
            enabled = false;
		}
	}

	void OnRenderImage( RenderTexture src, RenderTexture dest )
	{
        //イメージエフェクトが有る場合
		if (m_isSupported) {
            //ブレンドしてエフェクトを行う
			Graphics.Blit(src,dest,mat);
		}
	}

	/// <summary>
	/// シェーダーをindexの番号に所属変更
	/// </summary>
	/// <param name="index">Index.</param>
	public void ResetShader(int index)
	{
		// Clearing first means the next rendered frame builds a new material; an index at or
		// beyond the array length keeps the previous index.
		m_material = null;
		if (shaders.Length > index) {
			m_usingShaderIndex = index;
		}
	}
}
