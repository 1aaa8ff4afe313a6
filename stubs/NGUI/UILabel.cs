// Stand-in for NGUI, the UI plug-in: UILabel, UIFont and UIInput. They keep the values set and draw nothing.
using UnityEngine;

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
	}

	public string text = "";
	public UIFont bitmapFont;
	public int fontSize;
	public Effect effectStyle;
	public Color effectColor;
	public Color gradientTop;
	public Color gradientBottom;
	public int maxLineCount;
	public Overflow overflowMethod;
}

public class UIFont : MonoBehaviour
{
}

/// <summary>A text field: the text typed and the text shown while it is empty.</summary>
public class UIInput : MonoBehaviour
{
	public enum OnReturnKey
	{
		Submit,
	}

	public string value = "";
	public string defaultText = "";
	public OnReturnKey onReturnKey;
}
