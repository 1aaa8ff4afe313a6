/*
 * Runs a horizontal NGUI scroll list that shows `max` entries while building only a small pool of
 * part objects, which it moves between the grid's cell slots as the panel scrolls. The grid under
 * `ctrlPath` keeps child 0 as a template and children 1.. as slots, where slot s shows data index
 * s-1. Set `max` and `ctrlPath`, then call `initialize`, `init`, assign `parts` and call `create`.
 * `Update` then compares the panel's x position with the last column and reports changes through
 * `callRemove` and `callCreate`. `OnClick` maps the pointer to a column and runs that slot's first
 * click handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Scenes.Menu;

namespace Common.Scroll
{
	public class ScrollViewCustomDirectionHorizontal : MonoBehaviour
	{
		/// <summary>
		/// Receives the pooled part object and the data index it should now display.
		/// </summary>
		public delegate void retMethod(GameObject obj_, int index_);
		/// <summary>
		/// Receives the data index whose part has just been moved away to show other data.
		/// </summary>
		public delegate void removeMethod(int index_);

		// -user ----------------
		/// <summary>
		/// スクロールで配置する数;
		/// </summary>
		public int max { get; set; }

		/// <summary>
		/// original表示用のパス
		/// </summary>
		public GameObject ctrlPath { get; set; }

		/// <summary>
		/// scroll関係でcreateされたときCall先
		/// retMethod(GameObject obj_, int index_)
		/// obj_ : 引渡しGameObject
		/// index_ : 現在の配列要素
		/// </summary>
		public retMethod callCreate { private get; set; }

		/// <summary>
		/// 表示更新後に呼び出すメソッド
		/// </summary>
		public removeMethod callRemove { private get; set; }

		/// <summary>
		/// updateの有効無効
		/// </summary>
		public bool enableUpdate { get; set; }

		/// <summary>
		/// 列選択機能の有効無効
		/// </summary>
		public bool isColClick { get; set; }

		/// <summary>
		/// キー検索用
		/// </summary>
		public static byte kDefaultPartsKey = 1;

		/// <summary>
		/// 複製用のゲームオブジェクト
		/// </summary>
		// 削除禁止
		public Dictionary<byte, GameObject> parts
		{
			get
			{
				return _parts;
			}
			set
			{
				// Each template is shown while its BoxColliders are read, so each collider's
				// rectangle is stored under its object name per key, and any UIWidget on a
				// collider object is turned off; the template is hidden again afterwards.
				_parts = value;
				_colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
				foreach(KeyValuePair<byte, GameObject> item in value){
					item.Value.SetActive( true );
					_colliderList.Add( item.Key, new Dictionary<string, ObjectVector>() );
					var list = item.Value.GetComponentsInChildren<BoxCollider>(true);
					for( var i=0; i<list.Length; ++i ){
						_colliderList[ item.Key ].Add( list[i].name, new ObjectVector( list[i] ) );
						var sCollider = list[i].gameObject.GetComponent<UIWidget>();
						if( sCollider != null ){
							sCollider.enabled = false;
						}
					}
					item.Value.SetActive( false );
				}
			}
		}

		public Vector2	panelOffset{
			get{ return _uipanel.clipOffset; }
		}

		public float	frontX{
			get{ return _frontX; }
		}

		public float	backX{
			get{ return _backX; }
		}

		/// <summary>
		/// Must run before `init`, which writes into `_vecStart` and `_vecEnd`.
		/// </summary>
		public void initialize()
		{
			_moveList = new List<GameObject>();
			_vecStart = new Vector2();
			_vecEnd = new Vector2();
		}

		public void init(){
			UIGrid grid = ctrlPath.GetComponent<UIGrid>();
			Destroy( ctrlPath.GetComponent<PrideRia.UIGridAssist>() );
			var uipath = ctrlPath.transform.parent.gameObject.GetComponent<UIPanel>();
			_springPanel = Scenes.Common.Util.getComponentToObject<SpringPanel>( uipath.gameObject );
			_uipanel = uipath;
			_panelTransform = uipath.gameObject.transform;
			// Example: panel width 500 and cell width 100 give 5 visible columns, so `_colSpan` is
			// 7, the pool size and the slot distance a part jumps when it is recycled.
			_dispCol = Scenes.Common.Util.manualCeil( uipath.width / grid.cellWidth );
			_cellWidth = grid.cellWidth;
			_colSpan = _dispCol + 2;
			_currentCol = 0;

			_vecStart.x = grid.cellWidth/2f * -1f;
			_vecStart.y = grid.cellHeight/2f;
			// Builds the clickable area from the first cell's top-left corner to the last cell's
			// bottom-right corner; with cell width 100 and max 10, start x is -50 and end x is
			// 100*10-50 = 950.
			_vecEnd.x = _vecStart.x * max*-2f + _vecStart.x;
			_vecEnd.y = _vecStart.y * -1f;

			_frontX = grid.cellWidth/2f;
			// Continuing the example, frontX is 50 and backX is (10-5)*100-50 = 450.
			_backX = ((max-_dispCol) * grid.cellWidth) - _frontX;
		}
		
		private void Update () {
			if( !enableUpdate ) return;
			var value = _panelTransform.localPosition.x;
			if( 0 < value ) value = 0f;
			// Panel x is negative once scrolled left, so the scrolled column count is the floored
			// ratio of the negated position; non-negative positions count as column 0.
			int num = Scenes.Common.Util.manualFloor( -value / _cellWidth );
			if( num < 0 ){
				num = 0;
			}
			if( num == _currentCol ) return;
			// Positive offset means the view moved right by that many columns, negative means it
			// moved left.
			int offset = num - _currentCol;
			int changeIndex = 0;
			GameObject targetObj = null;

			// right
			if( 0 < offset ){
				for( var i=0; i<offset; ++i ){
					// Example: from column 0 to 2, changeIndex 1 moves the part in slot 1 to slot
					// 8, reports index 0 removed and index 7 created; changeIndex 2 moves slot 2
					// to slot 9 (indices 1 and 8).
					changeIndex = _currentCol+i+1;
					if( max < changeIndex )
						break;
					// Slots beyond `max` are hidden by `create`, so recycling stops at the list
					// end.
					if( !ctrlPath.transform.GetChild(_colSpan+changeIndex).gameObject.activeInHierarchy ){
						break;
					}
					targetObj = Scenes.Common.Util.getChild( ctrlPath.transform.GetChild(changeIndex).gameObject, _partsName );
					targetObj.transform.parent = ctrlPath.transform.GetChild(_colSpan+changeIndex).transform;
					Scenes.Common.Util.getChild( ctrlPath.transform.GetChild(_colSpan+changeIndex).gameObject, _partsName ).transform.localPosition = Vector3.zero;
					targetObj.transform.localPosition = Vector3.zero;
					if( callRemove != null ){
						callRemove( changeIndex-1 );
					}
					callCreate( targetObj, changeIndex-1+_colSpan );
				}
			// left
			}else if( 0 > offset ){
				for( var i=0; i<offset*-1; ++i ){
					// Example: from column 2 back to 1, changeIndex is 2, so the part in slot 9
					// returns to slot 2, index 8 is reported removed and index 1 created.
					changeIndex = _currentCol+offset+i+1;
					if( !ctrlPath.transform.GetChild(_colSpan+changeIndex).gameObject.activeInHierarchy ){
						break;
					}
					targetObj = Scenes.Common.Util.getChild( ctrlPath.transform.GetChild(_colSpan+changeIndex).gameObject, _partsName );
					targetObj.transform.parent = ctrlPath.transform.GetChild(changeIndex).transform;
					Scenes.Common.Util.getChild( ctrlPath.transform.GetChild(changeIndex).gameObject, _partsName ).transform.localPosition = Vector3.zero;
					if( callRemove != null ){
						callRemove( _colSpan+changeIndex-1 );
					}
					callCreate( targetObj, changeIndex-1 );
				}
			}
			// Even if a loop stopped early, the current column is taken as the scrolled position.
			_currentCol = num; 
		}

		public void create( bool enabled_ = true ){
			GameObject path = ctrlPath;
			GameObject obj = ctrlPath.transform.GetChild(0).gameObject;
			string name = obj.name;

			// Pool size, a part for every visible column plus one on each side.
			int num = _dispCol + 2;
			if( ! _isEnableCreate ){
				_moveList.Clear();

				// Walks at least as many slots as the pool, so GetChild(i+1) needs `ctrlPath` to
				// hold that many slots after the template.
				int length = max >= num ? max : num;
				for( var i=0; i<length; ++i ){
					GameObject targetPos = path.transform.GetChild(i+1).transform.gameObject;
					if( i < num ){
						GameObject copyObject = parts[kDefaultPartsKey];
						GameObject listObject = (GameObject)NGUITools.AddChild( targetPos, copyObject );
						listObject.name = copyObject.name;
						// With fewer entries than the pool, the extra parts are built but left
						// hidden and get no `callCreate`.
						listObject.SetActive( i < max );
						if( string.IsNullOrEmpty( _partsName ) ){
							_partsName = copyObject.name;
						}
						if( i < max ){
							callCreate( listObject, i );
						}
						_moveList.Add( listObject );
					}
					// An empty object with a UITexture is added to the first slot and to the last
					// slot walked; the last one is kept so a rebuild can move it to slot `max`.
					if( i+1 >= length || i == 0 ){
						var tempObject = new GameObject();
						var dummyCollider = (GameObject)NGUITools.AddChild( targetPos, tempObject );
						Scenes.Common.Util.getComponentToObject<UITexture>( dummyCollider );
						DestroyImmediate( tempObject );
						if( i != 0 ){
							_lastDummy = dummyCollider;
						}
					}
				}
			}else{
				// On a rebuild the existing pool is reattached to slots 1.. and refilled for
				// indices below `max`, instead of being created again.
				for( var i=0; i<_moveList.Count; ++i ){
					if( i < max ){
						ObjectReset(i);
					}
				}
				_lastDummy.transform.parent = ctrlPath.transform.GetChild( max ).transform;
				_lastDummy.transform.localPosition = Vector3.zero;
			}
			// Slots 1..max are shown and the rest hidden, which is what `Update` checks to stop
			// recycling.
			for( var i=1; i<ctrlPath.transform.childCount; ++i ){
				GameObject targetPos = ctrlPath.transform.GetChild(i).gameObject;
				targetPos.SetActive( i <= max );
			}
			_isEnableCreate = true;
			obj.SetActive(false);
			gridReset();
			positionReset();
			_currentCol = 0;
			enableUpdate = enabled_;
		}

		public void gridReset(){
			ctrlPath.GetComponent<UIGrid>().enabled = true;
		}

		public void positionReset(){
			// Resets clip offset and panel position together, and halts any running SpringPanel
			// motion, so scrolling restarts from column 0.
			_panelTransform.gameObject.GetComponent<UIPanel>().clipOffset = default(Vector3);
			_panelTransform.gameObject.transform.localPosition = default(Vector3);
			if( _springPanel.enabled ){
				_springPanel.enabled = false;
			}
		}

		public void destruct( bool reset = true ){
			// Deleting child 0 repeatedly empties each slot, as immediate destruction shifts the
			// remaining children down; the template at child 0 of `ctrlPath` is left alone.
			for( var i=1; i<ctrlPath.transform.childCount; ++i ){
				for( int j=0, count=ctrlPath.transform.GetChild(i).transform.childCount; j<count; ++j ){
					DestroyImmediate( ctrlPath.transform.GetChild(i).transform.GetChild(0).gameObject );
				}
			}
			_isEnableCreate = false;
		}

		void OnClick()
		{
			if( isColClick ){
				var createBtn = GetLineClickObject();
				if( createBtn != null && 0 < createBtn.onClick.Count ){
					createBtn.onClick[0].Execute();
				}
			}
		}

		class ObjectVector
		{
			public Vector2 start{ get; private set; }
			public Vector2 end{ get; private set; }

			public ObjectVector( BoxCollider collider_ ){
				// The rectangle is centred on the collider object's local position, with its size
				// scaled; size (100,40), scale 1, position (10,0) give start (-40,20) and end
				// (60,-20).
				var vec = collider_.transform.gameObject.transform.localPosition;
				var scale = collider_.transform.gameObject.transform.localScale;
				float halfWidth = collider_.size.x / 2f * scale.x;
				float halfheight = collider_.size.y / 2f * scale.y;
				start = new Vector2( vec.x-halfWidth, vec.y+halfheight );
				end = new Vector2( vec.x+halfWidth, vec.y-halfheight );
			}
		}
		
		//- private
		private const float _kDiffPosiotn = 10f;
		private const int _kDispRowPlus = 2;
		private List<GameObject> _moveList;
		private GameObject _lastDummy;
		// 複製パーツ
		private Dictionary<byte,GameObject> _parts;
		private Dictionary<byte,Dictionary<string,ObjectVector>> _colliderList;

		private UnityEngine.Transform	_panelTransform;
		private bool _isEnableCreate;
		private SpringPanel _springPanel;
		private string _partsName;
		private int _dispCol;
		private float _cellWidth;
		private int _currentCol;
		private int _colSpan;
		private Vector2 _vecStart;
		private Vector2 _vecEnd;
		private UIPanel _uipanel;
		private float _frontX;
		private float _backX;

		private void ObjectReset( int idx_ )
		{
			_moveList[ idx_ ].transform.parent = ctrlPath.transform.GetChild( idx_+1 ).transform;
			_moveList[ idx_ ].transform.localPosition = Vector3.zero;
			_moveList[ idx_ ].gameObject.SetActive(true);
			callCreate( _moveList[ idx_ ], idx_ );
		}

		private MenuButtonClickEventDelegate GetLineClickObject( )
		{
			MenuButtonClickEventDelegate result = null;
			// Uses the first touch when there is one, otherwise the mouse position.
			Vector3 touchScreen = Input.touchCount > 0 ?
				new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0 ) :
				Input.mousePosition;
			var selected = ctrlPath.transform.InverseTransformPoint( Camera.main.ScreenToWorldPoint( touchScreen ) );
			// スタート<=current<=エンド　の場合選択
			if( _vecStart.x <= selected.x && selected.x <= _vecEnd.x
			   && _vecStart.y>=selected.y && selected.y >= _vecEnd.y ){
				// Example: local x 120 with start x -50 and cell width 100 gives (170/100) floored
				// to 1, so slot 2 is used.
				var tile = (int)Scenes.Common.Util.manualFloor( (selected.x - _vecStart.x)/_cellWidth );
				result = ctrlPath.transform.GetChild(tile+1).gameObject.GetComponent<MenuButtonClickEventDelegate>();
			}
			return result;
		}

		
		private GameObject GetObjectReflection( GameObject parent_, string key_ )
		{
			GameObject result = Scenes.Common.Util.getChild( parent_, key_ );
			if( result == null ){
				for( var i=0; i<parent_.transform.childCount; ++i ){
					result = GetObjectReflection( parent_.transform.GetChild(i).gameObject, key_ );
					if( result != null ) break;
				}
			}
			return result;
		}
	}
}
