/*
 * Overwrites the top and bottom gradient, effect and tint colors of the UILabel on this object
 * with one preset picked by ApplyColorIndex. Start applies the preset once. Update reapplies it
 * whenever the index differs from the value saved after the last application, so changing the
 * field at runtime takes effect on the next frame.
 */
using UnityEngine;

/// <summary>
/// ラベルにアタッチ。
/// ラベルが持っている色情報をプレデファインドしておいて、ラベルの色情報を上書きする。
/// </summary>
namespace PrideRia
{
	public class UILabelColorContainer : MonoBehaviour
	{
		[System.Serializable]
		public class  UILabelColors
		{
			public enum enKind
			{
				GradientTop = 0,///< 上
				GradientBottom,	///< 下
				Effect,			///< 枠
				Tint,			///< ティント
				/// <summary>
				/// Max counts the slots rather than naming one; ApplyColor reads the first four
				/// entries of Colors, so each preset needs at least four.
				/// </summary>
				Max,			///< 最大数
			}

			public string	Brief;	///<  メモ書き

			public Color[]	Colors;	///<データ
		}
	
		public UILabelColors[]	UILabelColor;
		public int ApplyColorIndex;				///< UILabelColorにセットした色を適用する
		private int m_applyColorIndexPrev;		///< 前回の値
		
		void Start()
		{
			ApplyColor();

			// 前回の値を保存
			m_applyColorIndexPrev = ApplyColorIndex;
		}

		void Update()
		{
			// 色が変更された時
			if ( m_applyColorIndexPrev != ApplyColorIndex )
			{
				ApplyColor();

				// 前回の値を保存
				m_applyColorIndexPrev = ApplyColorIndex;
			}
		}

		/// <summary>
		/// ApplyColorIndexのINDEXにある色情報で、ラベルの色情報を上書きする。
		/// </summary>
		public void ApplyColor()
		{
			// An out-of-range index does nothing and leaves the label's colors as they were; a
			// UILabel must be on this object.
			if( ApplyColorIndex >= 0 && ApplyColorIndex < UILabelColor.Length )
			{
				UILabel	uiLabel = gameObject.GetComponent<UILabel>();
				uiLabel.gradientTop = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColors.enKind.GradientTop];
				uiLabel.gradientBottom = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColors.enKind.GradientBottom];
				uiLabel.effectColor = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColors.enKind.Effect];
				uiLabel.color = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColors.enKind.Tint];
			}
		}
	}
}
