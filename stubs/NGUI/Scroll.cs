// Stand-in for NGUI, the UI plug-in: scroll views and their parts (UIScrollView, UIGrid, SpringPanel, UIDragScrollView, UICenterOnChild, UIWrapContent, UIScrollBar, UISlider). Nothing is dragged here; they keep the values set.
using System;
using UnityEngine;

/// <summary>A panel whose content is dragged and scrolled.</summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public bool restrictWithinPanel;
	public bool smoothDragStart;
	[NonSerialized] public OnDragNotification onDragStarted;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public bool shouldMoveVertically
	{
		get { return false; }
	}

	public void Press(bool pressed)
	{
	}

	public void Scroll(float delta)
	{
	}

	public void ResetPosition()
	{
	}

	public void UpdatePosition()
	{
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	public void RestrictWithinBounds(bool instant, bool horizontal, bool vertical, float strength)
	{
	}
}

/// <summary>Lays its children out in cells (here Reposition leaves them where they are).</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive;

	public void Reposition()
	{
	}
}

/// <summary>
/// Moves the scroll view it sits on to target: at the next Update while enabled the view is there,
/// the panel's clip offset follows, and the spring disables itself.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength;

	void Update()
	{
		Vector3 move = target - transform.localPosition;
		transform.localPosition = target;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset = new Vector2(panel.clipOffset.x - move.x, panel.clipOffset.y - move.y);
		}
		enabled = false;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

/// <summary>Brings a child of the scroll view's content to the centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength;
	[NonSerialized] public OnCenterCallback onCenter;
	[NonSerialized] public SpringPanel.OnFinished onFinished;

	/// <summary>Nothing is moved here: onCenter gets the child, then onFinished runs.</summary>
	public void CenterOn(Transform target)
	{
		onCenter?.Invoke(target.gameObject);
		onFinished?.Invoke();
	}
}

/// <summary>Reuses a few children for a long list as the panel moves (here nothing moves).</summary>
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	[NonSerialized] public OnInitializeItem onInitializeItem;

	protected virtual void OnMove(UIPanel panel)
	{
	}

	public void WrapContent()
	{
	}
}

public class UIScrollBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public float alpha = 1f;
	public float barSize;
}

/// <summary>A slider whose value runs from 0 to 1.</summary>
public class UISlider : MonoBehaviour
{
	float _value;

	/// <summary>Members of the project's own build of NGUI: with isForegroundCallBack set, foregroundCallBack runs when the value changes.</summary>
	public bool isForegroundCallBack;
	[NonSerialized] public Action foregroundCallBack;

	public float value
	{
		get { return _value; }
		set
		{
			float v = Math.Clamp(value, 0f, 1f);
			if (v == _value)
			{
				return;
			}
			_value = v;
			if (isForegroundCallBack && foregroundCallBack != null)
			{
				foregroundCallBack();
			}
		}
	}
}
