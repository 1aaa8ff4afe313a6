/*
 * Repositions the UIGrid on this object whenever its children change. Init snapshots the child
 * list and each child's active flag. Update compares against that snapshot every frame: a changed
 * child count always triggers Reposition, and when the grid hides inactive children, so does any
 * flipped active flag. After each reposition the snapshot is rebuilt, so the next frame compares
 * against the new layout.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRia;

namespace PrideRia
{
	public class UIGridAssist : MonoBehaviour
	{
		private List<GameObject> m_childrenList;   //!< 最後にソートを実行したときの active も含めた子供リスト
		private List<bool> m_isActiveList;   //!< 最後にソートを実行したときの子供の active 状態リスト
		private UIGrid m_grid;

		void Awake()
		{
			m_childrenList = new List<GameObject>();
			m_isActiveList = new List<bool>();
		}

		void Start()
		{
			m_grid = gameObject.GetComponent<UIGrid>();
			this.Init();
		}

		void Update()
		{
			// 子オブジェを追加したとき（もしくは子オブジェの削除したとき）にリポジトリをかける
			if( transform.childCount != m_childrenList.Count )
			{
				m_grid.Reposition();
				this.Init();
				return;
			}

			// ここにきたら、子オブジェを追加しておらず
			// active状態が変化したときだけリポジトリをかける
			if ( m_grid.hideInactive )
			{
				// Flags were stored in child order, and the count check above has ruled out added
				// or removed children, so index i refers to the same position.
				for ( int i = 0; i < this.transform.childCount; i++ )
				{
					if ( transform.GetChild( i ).gameObject.activeSelf != m_isActiveList[i] )
					{
						m_grid.Reposition();
						this.Init();
						break;
					}
				}
			}
		}


		/// <summary>
		/// 子オブジェのリストとactive状態を記録する
		/// </summary>
		private void Init()
		{
			m_childrenList.Clear();
			for ( int i = 0; i < transform.childCount; i++ )
			{
				m_childrenList.Add( transform.GetChild( i ).gameObject );
			}
			m_isActiveList.Clear();
			for ( int i = 0; i < transform.childCount; i++ )
			{
				m_isActiveList.Add( transform.GetChild( i ).gameObject.activeSelf );
			}
		}
	}
}
