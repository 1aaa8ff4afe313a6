// Stand-in for NGUI, the UI plug-in: UIButtonColor, UIButton and UIButtonScale. A click comes as the OnClick message (SendMessage), as NGUI's UICamera sends it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The colours of a button's states.</summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
	}

	public Color hover;
	public Color pressed;
	public Color disabledColor;

	public void SetState(State state, bool immediate)
	{
	}
}

/// <summary>A button: onClick runs when it gets the OnClick message while enabled.</summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;
	public string pressedSprite;

	void OnClick()
	{
		if (enabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
}
