/*
 * Passes the camera image through a material made from one shader and copies the public Cb and Cr
 * values into its _Cb and _Cr properties each frame. The material is first built in OnRenderImage,
 * so Update skips the first frame and the shader defaults apply until the next Update.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ImageEffectScreenMonotoneVariable : MonoBehaviour
{	
	Material m_material;
	bool m_isSupported;
	
	//白黒シェーダー
	public Shader shader;
	
	Material mat
    {
		get
        {
			if (m_material == null)
            {
				m_material = new Material(shader);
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
		if (!SystemInfo.supportsImageEffects || shader == null)
        {
            //コンポーネント無効化
            enabled = false;
		}
	}

	//CbとCrをシェーダーの変数にセット
	void Update()
	{
		if (m_material != null) {
			m_material.SetFloat ("_Cb", Cb);
			m_material.SetFloat ("_Cr", Cr);
		}
	}

	public float Cb;
	public float Cr;

	void OnRenderImage( RenderTexture src, RenderTexture dest )
	{
        //イメージエフェクトが有る場合
        if (m_isSupported) {
            //ブレンドしてエフェクトを行う
			Graphics.Blit(src,dest,mat);
		}
	}

}
