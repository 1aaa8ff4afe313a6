/*
 * Lays out a GameObject's children on one horizontal row centred on x = 0 and spaced by the UIGrid
 * cellWidth. init precomputes one layout for each possible count of shown children, and reposition
 * applies a stored layout without recomputing it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenes.Common {
	//UIGridの自作版
	public class ManualGrid : MonoBehaviour {
		bool _isInit = false;
		List<GameObject> _gameObjectList;
		List<ObjectNumGridData> _vectorList;
		Vector3 _vec;
		private bool _sign;

		/// <summary>
		/// Holds fixed target positions for one list of objects. Each x is mirrored around zero,
		/// and y and z keep each object's localPosition as it was at construction.
		/// </summary>
		class ObjectNumGridData {
			private List<GameObject> _listData;
			private List<Vector3> _listVector;
			private int _limit;

			public ObjectNumGridData( List<GameObject> list_, float width_,Vector3 vec_ ) {
				_listVector = new List<Vector3>();
				_listData = new List<GameObject>();
				_limit = list_.Count;
				float PosX = 0.0f;
				bool pare = _limit % 2 == 0;
				int ceil = Util.manualCeil ( list_.Count / 2.0d );
				int num = 0;
				int zeroNum = 0;
				if ( pare ) {
					// Even counts are shifted by half a cell so that no item sits at zero. The
					// width is truncated to int first, so a width of 101 gives 50.
					zeroNum = (int)width_ / 2;
				}
				for ( int i=0; i<_limit; i++ ) {
					num = i + 1;
					PosX = 0;	
					if ( !pare ) {
						if ( ceil - num != 0 ) { 
							PosX = width_ * ( ceil - num );
						}
					} else {
						int sign = -1;
						if ( i < ceil ) {
							num = ceil - i;
							sign = 1;
						} else {
							num = ( i + 1 ) - ceil;
						}
						// With width 100, four items and a ceil of 2, x comes out as -150, -50, 50
						// and 150 after the flip below.
						PosX = ( width_ * num - zeroNum ) * sign;
					}
					vec_.x = PosX * -1;
					vec_.y = list_[i].transform.localPosition.y;
					vec_.z = list_[i].transform.localPosition.z;
					// Vector3 is a struct, so each Add stores a separate copy.
					_listVector.Add( vec_ );	
					_listData.Add( list_[i] );
				}
			}
			public void set() {
				for ( int i=0; i<_limit; i++ ) {
					_listData[i].transform.localPosition = _listVector[i];
				}
			}
		}
		public void init() {
			if ( _isInit ) {
				return;
			}
			bool fixWide = false;
			GameObject obj = this.gameObject;
			_gameObjectList = new List<GameObject>();	
			_sign = fixWide;
			int _childCount = obj.transform.childCount;
			int _flag = fixWide ? 1 : 0 ;
			for ( int i=0; i<_childCount; i++ ) {
				_gameObjectList.Add( obj.transform.GetChild( i ).transform.gameObject );
			}
			_vec = new Vector3();
			float _width = obj.GetComponent< UIGrid >().cellWidth;
			List<GameObject> tmpList = new List<GameObject>();
			_vectorList = new List<ObjectNumGridData>();
			for ( int i=0; i<_gameObjectList.Count; i++ ) {
				tmpList.Clear();
				for ( int j=_flag; j<=i; j++ ) {
					tmpList.Add( _gameObjectList[j] );
				}	
				if ( fixWide ) {
					tmpList.Add( _gameObjectList[0] );
				}
				_vectorList.Add( new ObjectNumGridData( tmpList , _width , _vec ) );
			}
			_isInit = true;
		}

		public void reposition( int idx_ ) {
			// init must run first. idx_ is the number of children to place, from 1 to the child
			// count, because layout k holds the first k+1 children.
			_vectorList[ _sign ? idx_ : idx_-1 ].set();
		}
	}
}
