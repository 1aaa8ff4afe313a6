/*
 * Turns a string into a styled label object for dialogs. MakeTextPart clones LabelObj, applies the
 * preset chosen by index from LabelParams, and returns the clone, which DialogManager.AddTextPart
 * attaches as a title or body. The label's position is applied later by a coroutine running on
 * this component.
 */
using UnityEngine;
using System.Collections;

namespace PrideRia
{

public class DialogPartText : MonoBehaviour
{
    public GameObject LabelObj;

	/// <summary>
	/// Labelのパラメータ
	/// </summary>
	[System.Serializable]
	public class UILabelParams
	{
		public string		Description;
        public Vector3      Position;
		public int			MaxLines;
		public Vector2		WidgetSize;
		public int			FontSize;
		public UILabel.Effect	LabelEffect;
		public UIWidget.Pivot Pivot;
		public string		SampleText;
	}

	/// <summary>
	/// 文字列パーツのパラメータ
	/// </summary>
	public UILabelParams[] LabelParams;

    public bool MakeTextPart( DialogBase dialog, int textTypeIndex, string text,
        out GameObject textPart )
    {
        GameObject addPart = (GameObject) GameObject.Instantiate( LabelObj );
        addPart.SetActive( true );
        UILabel uiLabel = addPart.GetComponent<UILabel>();

        // 情報加算
        UILabelParams usingParam = LabelParams[ textTypeIndex ];

        // textTypeIndex must be within LabelParams. The preset supplies pivot, position, line
        // limit, widget size, font size and effect.
        uiLabel.pivot = usingParam.Pivot;
        // The position is written at the end of the frame, after every other property here. It
        // overrides any local position set on the label before then.
        this.StartCoroutine( DelaySetPos( uiLabel.transform, usingParam.Position ) );
        uiLabel.maxLineCount = usingParam.MaxLines;
        uiLabel.width = (int)usingParam.WidgetSize.x;
        uiLabel.height = (int)usingParam.WidgetSize.y;
        uiLabel.fontSize = usingParam.FontSize;
        uiLabel.effectStyle = usingParam.LabelEffect;
        uiLabel.text = text;

        textPart = addPart;

        // Always true; no path returns false.
        return true;
    }

    // UILabel (anchor: BottomLeft) の非常識な不具合回避
    private IEnumerator DelaySetPos( Transform target, Vector3 pos )
    {
        yield return new WaitForEndOfFrame();
        target.localPosition = pos;
    }

}
}
