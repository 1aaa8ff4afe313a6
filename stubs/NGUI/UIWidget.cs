// Stand-in for NGUI, the UI plug-in: UIRect, UIWidget, UIBasicSprite and AnimatedAlpha. They keep the values set and draw nothing.
using UnityEngine;

public class UIRect : MonoBehaviour
{
}

/// <summary>A rectangle of the UI with a size, a depth and a colour.</summary>
public class UIWidget : UIRect
{
	public enum Pivot
	{
		Center,
	}

	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;
	public Pivot pivot;
	public bool autoResizeBoxCollider;

	/// <summary>Members of the project's own build of NGUI; here they keep what is set.</summary>
	public bool isCacheParent;
	public bool isPanelSetManul;
	public UIPanel panelManual;

	/// <summary>The colour's alpha.</summary>
	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public void Invalidate(bool includeChildren)
	{
	}
}

/// <summary>The base of the sprites and textures: how they fill and flip.</summary>
public class UIBasicSprite : UIWidget
{
	public enum Type
	{
	}

	public enum Flip
	{
	}

	public Type type;
	public Flip flip;
	public float fillAmount = 1f;
}

/// <summary>An alpha that an animation drives.</summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;
}
