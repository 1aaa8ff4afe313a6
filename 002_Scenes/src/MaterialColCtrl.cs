using UnityEngine;

[ExecuteInEditMode]
public class MaterialColCtrl : MonoBehaviour
{
	public Material CommonMaterial;

	public Color ApplyColor;

	private Color m_prevApplyColor;

	// Use this for initialization
	void Start ()
	{
		m_prevApplyColor = ApplyColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The material is written only when ApplyColor changes. The value Start saw is never
		// pushed, and every renderer sharing this material is tinted.
		if (ApplyColor != m_prevApplyColor) {
			CommonMaterial.color = ApplyColor;
			m_prevApplyColor = ApplyColor;
		}
	}
}
