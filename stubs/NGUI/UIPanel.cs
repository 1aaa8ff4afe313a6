// Stand-in for NGUI, the UI plug-in: UIPanel, UIDrawCall, UIRoot and UICamera. They keep the values set and draw nothing.
using System;
using UnityEngine;

/// <summary>A group of widgets with its own alpha, depth and clip region.</summary>
public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public float alpha = 1f;
	public int depth;
	public UIDrawCall.Clipping clipping;
	/// <summary>The clip region: centre x, y and size z, w.</summary>
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public Vector2 clipSoftness;
	[NonSerialized] public OnClippingMoved onClipMove;
	/// <summary>A member of the project's own build of NGUI; here it keeps what is set.</summary>
	public bool activeReflx;

	public float width
	{
		get { return baseClipRegion.z; }
	}

	public float height
	{
		get { return baseClipRegion.w; }
	}

	public Vector2 GetViewSize()
	{
		return new Vector2(width, height);
	}

	/// <summary>Sets the clip region from its lower left corner and size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	public void Invalidate(bool includeChildren)
	{
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
	}

	public static void ReleaseInactive()
	{
	}
}

/// <summary>The root of a UI: the virtual screen size it scales to.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualWidth;
	public int manualHeight;
	public int minimumHeight;
	public int maximumHeight;
	public bool fitWidth;
	/// <summary>A member of the project's own build of NGUI; here it keeps what is set.</summary>
	public bool noUpdate;
}

/// <summary>The camera that takes touches for the UI. Nothing touches here: clicks come as the OnClick message (SendMessage).</summary>
public class UICamera : MonoBehaviour
{
	public delegate void OnScreenResize();

	public static OnScreenResize onScreenResize;
	public static Vector2 lastTouchPosition;
	public static Camera currentCamera;

	public bool allowMultiTouch;
}
