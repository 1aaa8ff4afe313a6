/*
 * Applies one preset from UILabelColor to every UILabel on this object and all its descendants,
 * reusing the color-set type of UILabelColorContainer. As in that class, Start applies once and
 * Update reapplies when ApplyColorIndex changes. ApplyColor validates the index, and ChildApply
 * walks the hierarchy recursively, coloring each label it finds.
 */
using UnityEngine;

/// <summary>
/// ラベルの親にアタッチ。
/// 色情報をプレデファインドしておいて、子孫にあるラベルの色情報を上書きする。
/// </summary>
namespace PrideRia
{
	public class UILabelColorContainerMaster : MonoBehaviour
	{
		public UILabelColorContainer.UILabelColors[]	UILabelColor;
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

			// The index is checked only here, so ChildApply assumes it is valid throughout the
			// walk.
			if( ApplyColorIndex >= 0 && ApplyColorIndex < UILabelColor.Length )
			{
				ChildApply( this.gameObject );
			}
		}

		/// <summary>
		/// Depth-first: children are colored before their parent. transform.GetChild also returns
		/// inactive children, so their labels change too; objects without a UILabel are skipped.
		/// </summary>
		private void ChildApply( GameObject childObj )
		{
			for( int i = 0; i < childObj.transform.childCount; i++ )
			{
				ChildApply( childObj.transform.GetChild( i ).gameObject );
			}
			
			UILabel uiLabel = childObj.GetComponent<UILabel>();
			if( uiLabel != null )
			{
				uiLabel.gradientTop = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColorContainer.UILabelColors.enKind.GradientTop];
				uiLabel.gradientBottom = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColorContainer.UILabelColors.enKind.GradientBottom];
				uiLabel.effectColor = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColorContainer.UILabelColors.enKind.Effect];
				uiLabel.color = UILabelColor[ApplyColorIndex].Colors[(int)UILabelColorContainer.UILabelColors.enKind.Tint];
			}
		}
	}
}
