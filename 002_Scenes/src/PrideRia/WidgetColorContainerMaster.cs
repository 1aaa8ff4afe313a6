/*
 * Recolours every UIWidget in this object's hierarchy, itself included, with the colour at
 * ApplyColorIndex, except widgets on the deny list. The index is compared every frame, and the
 * whole tree is repainted only when it changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrideRia
{
	public class WidgetColorContainerMaster : MonoBehaviour {
		public Color[] WidgetColor;
		public int ApplyColorIndex;
		private int m_applyColorIndexPrev;
		private List<UIWidget> denyList { get; set; }
		
		//インスタンスが生成された時に行う処理
		void Awake(){
			this.denyList = new List<UIWidget>();
		}
		// Use this for initialization
		void Start () {
			ApplyColor();
			m_applyColorIndexPrev = ApplyColorIndex;
		}
		
		// Update is called once per frame
		void Update () {
			if (m_applyColorIndexPrev != ApplyColorIndex) {
				ApplyColor();
				m_applyColorIndexPrev = ApplyColorIndex;
			}
		}
		
		public void ApplyColor() {
			if (ApplyColorIndex>=0 && ApplyColorIndex<WidgetColor.Length)
			{
				ChildApply(this.gameObject);
			}
		}
		
		private void ChildApply( GameObject childObj){
			// Recursion is depth-first, so children are coloured before their parent; the range
			// check in ApplyColor is the only guard on the index.
			for( int cnt = 0; cnt < childObj.transform.childCount; cnt ++ ){
				ChildApply( childObj.transform.GetChild(cnt).gameObject ) ;
			}
			
			UIWidget widget = childObj.GetComponent<UIWidget>();
			if( widget != null ){
				if( this.denyList.Contains(widget ) ){
					//NOP
				}else{
					widget.color = WidgetColor[ApplyColorIndex];
				}
			}
		}
		
		/// 適用除外
		public void addDeny( UIWidget widget ){
			// Duplicates are ignored, so each widget is listed at most once.
			if( this.denyList.Contains( widget ) ){
				
			}else{
				this.denyList.Add( widget );
			}
		}
		/// 適用除外の解除
		public void removeDeny( UIWidget widget = null ){
			// Calling this with no widget empties the whole list.
			if( widget == null ){
				this.denyList.Clear();
			}else{
				this.denyList.Remove( widget );
			}
		}
		
		private void Destroy( ){
			this.removeDeny();
			this.denyList = null;
		}
		
		/// ApplyColorIndex の値
		public enum colorIndex {
			NORMAL = 0,
			DISABLE = 1,
		}
	}
}
