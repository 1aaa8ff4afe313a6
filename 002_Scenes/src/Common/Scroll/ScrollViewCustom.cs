/*
 * Keeps only a window of item objects alive in an NGUI scroll view. A MonoBehaviour front end
 * forwards Unity callbacks and caller settings to one of two private strategies: vertical, with
 * one item per grid child, or horizontal, with several items per grid-child row. initialize must
 * run first to pick the strategy and call its awake. Then parts, max and the callbacks are set,
 * and init builds the first window. Each Update compares the scroll view's y position with cell
 * heights, creates items ahead of the view and destroys those left behind, calling
 * callCreateBefore, callCreate and callDelete. Press and click events from the grid children are
 * rerouted by method name to PressAction and ClickAction, which hit-test the pointer against
 * prefab box colliders cached when parts is assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;

namespace Common.Scroll
{
	using Util = Scenes.Common.Util;
	public class ScrollViewCustom : MonoBehaviour
	{
		// default_
		public static byte kDefaultPartsKey = 0x01;

		// 縦か横か
		public enum gridType
		{
			kNone = 0,
			kVertical,
			kHorizontal
		}

		// className
		private ScrollViewCustom.IScrollViewCustom _scrollClass = null;

		// method
		private const float _kDiffPosiotn = 10.0f;
		/// <summary>
		/// Seconds the pointer must be held before LongPressAct runs a long-press listener.
		/// </summary>
		private const float _kLongPressTime = 1.0f;
		/// <summary>
		/// Names of this component's private methods that Init registers as NGUI EventDelegate
		/// targets; renaming ClickAction or PressAction silently breaks the routing.
		/// </summary>
		private const string _kMethodName = "ClickAction";
		private const string _kMethodNamePress = "PressAction";

		// 地雷くんに設定するオブジェクト
		private class ObjectVector
		{
			public Vector2 start { get; private set; }
			public Vector2 end	 { get; private set; }

			/// <summary>
			/// Records the collider's rectangle in its parent's local space: half the size times
			/// localScale around localPosition, with start at the top-left and end at the
			/// bottom-right. Example: size 100x40, scale 1 and position (10,0) give start (-40,20)
			/// and end (60,-20). The collider's center offset and rotation do not enter the result.
			/// </summary>
			public ObjectVector( BoxCollider collider_ )
			{
				Vector3 vec			= collider_.transform.gameObject.transform.localPosition;
				Vector3 vecScale	= collider_.transform.gameObject.transform.localScale;
				var		x			= (collider_.size.x / 2.0f) * vecScale.x;
				var		y			= (collider_.size.y / 2.0f) * vecScale.y;

				start = new Vector2( vec.x - x, vec.y + y );
				end   = new Vector2( vec.x + x, vec.y - y );
			}
		}
		// method
		public delegate void retMethod( GameObject obj_, int index_ );
		/// <summary>
		/// Receives the data index computed by the horizontal clickAction; the vertical strategy
		/// never calls callOnClick.
		/// </summary>
		public delegate void actionMethod( int index_ );
		/// <summary>
		/// Returns the parts key that Set instantiates for a data index; the key is also stored per
		/// index so hit-testing later uses that prefab's colliders.
		/// </summary>
		public delegate byte beforeMethod( int index_ );

		// プロパティ
		public bool				wait		 { get { return _scrollClass.wait;			} set { _scrollClass.wait			= value; } }
		public bool				lineClick	 {			 set { _scrollClass.lineClick		= value; } }
		public retMethod		callCreate	 {			 set { _scrollClass.callCreate		= value; } }
		public retMethod		callDelete	 {			 set { _scrollClass.callDelete		= value; } }
		public beforeMethod		callCreateBefore {			 set { _scrollClass.callCreateBefore = value; } }
		public actionMethod		callOnClick	 {			 set { _scrollClass.callOnClick		= value; } }
		public Dictionary<byte, GameObject>
								parts		 { get { return _scrollClass.parts;			} set { _scrollClass.parts          = value; } }
		/// <summary>
		/// Item count; Init sizes the per-item key array and the row counts from it, so a change
		/// takes effect only through init, reset or the vertical deleteOnce.
		/// </summary>
		public int				max			 { get { return _scrollClass.max;			} set { _scrollClass.max			= value; } }
		/// <summary>
		/// Spare items kept alive beyond the viewport. In the horizontal strategy it counts rows
		/// and Init multiplies it by the column count. Both strategies default to 3.
		/// </summary>
		public int				dispIndex	 {			 set { _scrollClass.dispIndex		= value; } }

		private void	Awake()
		{
		}

		///
		/// <summary>
		/// 初期化処理 ScrollViewCustomクラスのみを呼ぶ処理
		/// </summary>
		/// <param name="type_">縦か横か</param>
		public void	initialize( gridType type_ = gridType.kVertical )
		{
			// The strategy's awake takes this object's parent as the scroll view and reads its
			// SpringPanel, so this component must sit directly under the panel object.
			if ( type_ == gridType.kVertical )
			{
				_scrollClass = new ScrollViewCustomVertical();
			}
			else if ( type_ == gridType.kHorizontal )
			{
				_scrollClass = new ScrollViewCustomHorizontal();
			}

			_scrollClass.main = this;
			_scrollClass.awake();
		}

		///
		/// <summary>
		/// オブジェクト表示したタイミング
		/// </summary>
		private void	OnEnable()
		{
			// OnEnable can run before initialize when the object starts enabled, hence the null
			// check; clearing the strategy's _init makes update idle until init or updateDisable.
			if ( _scrollClass != null )
			{
				_scrollClass.onEnable();
			}
		}

		///
		/// <summary>
		/// 初期化処理 クラスのみを呼び出す
		/// </summary>
		public void	init()
		{
			_scrollClass.init();
		}

		///
		/// <summary>
		/// 毎フレーム呼ばれ処理
		/// </summary>
		private void	Update()
		{
			// Runs every frame while enabled, which is why initialize must already have created
			// the strategy.
			_scrollClass.update();
		}

		// 描画を行わない場合に呼ぶ処理
		public void	destruct()
		{
			_scrollClass.destruct();
		}

		// リセット処理
		public void	reset()
		{
			_scrollClass.reset();
		}

		// 外部で再構築する
		public void deleteOnce( int max_ )
		{
			_scrollClass.deleteOnce( max_ );
		}

		// SpringPanelで帰ってくるときに戦闘に戻すための処理
		public void	reposition()
		{
			_scrollClass.reposition();
		}

		// DropDownのごみ掃除
		public void	updateDisable()
		{
			// Sets the strategy's _init back to true without rebuilding, so update resumes with
			// the existing items and indices.
			_scrollClass.updateDisable();
		}

		// クリックイベント
		private void	ClickAction()
		{
			// Reached only through the EventDelegate that Init adds with _kMethodName; NGUI
			// invokes it by that name.
			_scrollClass.clickAction();
		}

		// プレスイベント
		private void	PressAction( bool pressed_ )
		{
			// Reached through the onPress EventDelegate that Init registers with
			// _kMethodNamePress.
			_scrollClass.pressAction( pressed_ );
		}

		// スクロールビューの横波のクラス
		private class ScrollViewCustomHorizontal : IScrollViewCustom
		{
			// プロパティ
			public ScrollViewCustom	main		{ get; set; }
			/// <summary>
			/// Grid strategy in which each UIGrid child is a row holding up to _getCountX items.
			/// Data index i lives in row i / _getCountX at column i % _getCountX. _index,
			/// _indexBack, _getCount and _dispIndex are all counted in items, not rows.
			/// </summary>
			public bool				wait		{ get; set; }
			public bool				lineClick	{ private get; set; }
			public retMethod		callCreate	{ get; set; }
			public retMethod		callDelete	{ get; set; }
			public beforeMethod		callCreateBefore { get; set; }
			public actionMethod		callOnClick { get; set; }
			public Dictionary<byte, GameObject>
									parts
			{
				get { return _parts; }
				set
				{
					// Assigning parts also caches, for each key, every BoxCollider in that
					// prefab's hierarchy by name with its rectangle. Two colliders with the same
					// name in one prefab make Add throw. The cache stays fixed until parts is
					// reassigned.
					_parts = value;

					// ボタンの地雷くんだけを格納しておく
					_colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
					foreach ( var objectile in value )
					{
						_colliderList.Add( objectile.Key, new Dictionary<string, ObjectVector>() );

						var colliders = objectile.Value.GetComponentsInChildren<BoxCollider>();

						for ( int i = 0, max = colliders.Length; i < max; ++i )
						{
							_colliderList[objectile.Key].Add( colliders[i].name, new ObjectVector( colliders[i] ) ); 
						}
					}
				}
			}
			public int				max			{ get; set; }
			/// <summary>
			/// Stores the row count in both fields; Init multiplies _dispIndex by the column count
			/// each time, so _dispIndexOrg keeps the unmultiplied value for the next Init.
			/// </summary>
			public int				dispIndex {	set { _dispIndexOrg = _dispIndex = value; } }


			// field
			private Dictionary<byte, GameObject>							_parts;
			/// <summary>
			/// Prefab key, then collider name, then its rectangle; filled only by the parts setter.
			/// </summary>
			private Dictionary<byte, Dictionary<string, ObjectVector>>		_colliderList;
			/// <summary>
			/// Live item objects; update treats an empty list as the signal to build the first
			/// window after a short wait.
			/// </summary>
			private List<GameObject>										_list;
			private bool													_init			= false;

			private float													_baseHeight;
			private float													_baseWidth;
			/// <summary>
			/// Items that fit in the viewport: visible rows at first, then rows times columns after
			/// Init.
			/// </summary>
			private int														_getCount;
			private int														_getCountX;
			private float													_basePositionX;
			private float													_basePositionY;		
			private float													_baseMaxY;
			private float													_halfWidth;
			private float													_leftPositionX;

			/// <summary>
			/// First live item index; _indexBack is one past the last live item, because Init
			/// creates from _index up to but not including it.
			/// </summary>
			private int														_index			= 0;
			private int														_indexBack		= 0;
			
			// Hoizontal
			// Scroll用のクラス
			private UIPanel													_panel;
			private SpringPanel												_spring;
			private GameObject												_scrollView;
			private int														_dispIndex		= 3;
			private int														_dispIndexOrg;
			private int														_listMax;

			/// <summary>
			/// Row count for max items, and the item count in the last row, which is the full
			/// column count when max divides evenly.
			/// </summary>
			private int	  													_rowCount;
			private int	  													_columnCount;
			private float													_offsetY;
			private float													_offsetX;

			/// <summary>
			/// update builds the window only once _waitCount++ exceeds _waitRate: with rate 1 the
			/// calls see 0, 1 and then 2, so the build happens on the third idle frame.
			/// </summary>
			private int														_waitCount		= 0;
			private byte													_waitRate		= 1;
			/// <summary>
			/// Bounds checked each update; once the view passes them, window maintenance is skipped
			/// and the SpringPanel is enabled.
			/// </summary>
			private float													_breakPlus;		// ブレークを分かりやすくするために追記(最大値)
			private float													_breakMinus;	// ブレークを分かりやすくするために追記(最小値)
			private bool													_reCreate		= false;

			// _reCreateを見れないため
			public byte[]													_partsByteList;

			// クリック判定
			private bool													_run;
			/// <summary>
			/// Row object under the current press; cleared on release.
			/// </summary>
			private GameObject												_pressObject;
			private Vector3													_vecBefore;
			private Vector2													_vecStart;
			private Vector2													_vecEnd;

			/// <summary>
			/// Child slot within the row found by GetPointColliderObject; _pressColOrg is the
			/// computed grid column, used to index onLongPress.
			/// </summary>
			private int														_pressCol;
			private int														_pressColOrg;

			private float													_delta;
			/// <summary>
			/// Long-press routine that update steps once per frame through MoveNext, rather than
			/// Unity's coroutine scheduler.
			/// </summary>
			private IEnumerator												_ratorLongPress;
			/// <summary>
			/// Set when a long press fires, so the click NGUI sends on release is swallowed once.
			/// </summary>
			private bool													_pressFunctionRun		= false;

			///
			/// <summary>
			/// このクラスのコンストラクタ
			/// </summary>
			public ScrollViewCustomHorizontal()
			{
			}

			///
			/// <summary>
			/// 初期化処理
			/// </summary>
			public void	awake()
			{
				// ボタンのみ格納していく
				_list = new List<GameObject>();

				_init = false;

				// ScrollView
				_scrollView	= this.main.gameObject.transform.parent.gameObject;
				// オブジェクトにアタッチされているクラスを取得しておく
				_spring		= Util.getComponentToObject<SpringPanel>( _scrollView );


				// 通しておく処理
				wait = false;

				// Seeds _dispIndexOrg with the default, so Init has a row count even when
				// dispIndex is never assigned.
				_dispIndexOrg = _dispIndex;
			}

			///
			/// <summary>
			/// 初期処理
			/// </summary>
			public void	init()
			{
				Init( true );
			}

			///
			/// <summary>
			/// 表示したとき呼ばれる
			/// この一回目が初期処理
			/// </summary>
			public void	onEnable()
			{
				_init = false;
			}

			///
			/// <summary>
			/// 一時的に非表示にしていた処理を再表示するための処理
			/// </summary>
			public void	updateDisable()
			{
				_init = true;
			}

			///
			/// <summary>
			/// 毎フレーム必ず呼ばれる処理
			/// </summary>
			public void	update()
			{
				if ( _init == false )
				{
					return;
				}

				var pos        = _scrollView.transform.localPosition;
				var nowPos     = pos.y;
				// breakFlag 1 means nowPos has reached _breakPlus (the height of all full rows).
				// breakFlag 2 means nowPos is negative and at or beyond -_breakMinus (one
				// viewport). In either case no item is created or deleted this frame.
				byte breakFlag = 0;

				// プラス側のブレーク
				if ( nowPos >= _breakPlus && nowPos >= 0 )
				{
					breakFlag = 1;
				}
				// マイナス側のブレーク
				else if ( _breakMinus * -1.0f >= nowPos && nowPos < 0 )
				{
					breakFlag = 2;
				}

				// Window maintenance runs only while no reset rebuild is pending and the view is
				// inside the break bounds. nowPos grows as the list is scrolled toward later
				// items.
				if ( _reCreate == false && breakFlag == 0 )
				{
					// 逆側の地雷くんに触れたとき
					if ( _indexBack < this.max + 1 + _dispIndex )
					{
						// Back edge: when the viewport bottom plus the spare rows reaches
						// _indexBack's row, whole rows are created. Example: 2 columns, _indexBack
						// 10 (row 5), cell 100, view 400, one spare row, nowPos 150. Then 650 ≥
						// 500, so count = floor(150/100)+1 = 2 rows, giving up to four Set calls.
						if ( nowPos + _offsetY + _dispIndexOrg * _baseHeight >= _baseHeight * ( _indexBack / _getCountX ) )
						{
							var count = Util.manualFloor( ( nowPos + _offsetY + _dispIndexOrg * _baseHeight - _baseHeight * ( _indexBack / _getCountX ) ) / _baseHeight ) + 1;
			
							// 行分だけループを回して作成を行う
							for ( int i = 0, max = _getCountX * count; i < max; ++i )
							{
								if ( _indexBack + 1 <= this.max )
								{
									Set( _indexBack++ );
								}
							}
						}
						else if ( nowPos + _offsetY < _baseHeight * ( _indexBack / _getCountX - ( 1 + _dispIndex / _getCountX ) ) )
						{
							// Back edge moving back: the last live row is removed. checkRow is the
							// number of live rows; when it equals _rowCount, only the partial last
							// row's _columnCount items are deleted. Example: max 7 and 2 columns
							// give _rowCount 4 and _columnCount 1, so at _indexBack 7 only item 6
							// is deleted.
							var checkRow = Util.manualCeil( (double)_indexBack / (double)_getCountX ); 

							// 削除処理
							for ( int i = 0, maxI = checkRow != _rowCount ? _getCountX : _columnCount; i < maxI; ++i )
							{
								Delete( --_indexBack );
							}
						}
					}

					// 一つ前の地雷くんに触れたとき
					if ( _index < this.max )
					{
						// 削除処理
						if ( nowPos >= _baseHeight * ( ( _index ) / _getCountX + 1 + _dispIndex / _getCountX ) )
						{
							// Front edge: once nowPos passes the row after _index plus the spare
							// rows, the whole first live row is deleted and _index advances by one
							// row.
							for ( int i = 0; i < _getCountX; ++i )
							{
								Delete( _index++ );
							}
						}
						// 作成処理
						else if ( _index - 1 >= 0 && nowPos < _baseHeight * ( _index / _getCountX + _dispIndex / _getCountX ) )
						{
							// 表示している分を取得
							var count = Util.manualCeil( ( _baseHeight * ( _index / _getCountX + _dispIndex / _getCountX ) - nowPos ) / _baseHeight );

							// 行分だけループを回して作成を行う
							for ( int i = 0, max = _getCountX * count; i < max; ++i )
							{
								// Scrolling back toward the top recreates items in front of
								// _index, counting down, one row for each cell height the view has
								// moved back; the guard stops at index 0.
								if ( _index - 1 >= 0 )
								{
									Set( --_index );
								}
							}
						}
					}
				}
				else if ( breakFlag != 0 )
				{
					// ブレーク用の回数制限
					if ( breakFlag == 2 )
					{
						// いらないかもしれないが、面倒くさいので残しておく
						_spring.target.y = 0.0f;
					}
					// Lets the SpringPanel pull the view toward its target; for the negative break
					// the target y is first reset to the top.
					_spring.enabled  = true;
				}

				// ボタン作成が完了するまで
				if ( _list.Count < 1 )
				{
					// ゲームオブジェクトの立ち上がりタイミングの関係でこちらのタイミングで処理を行う
					if ( _waitCount++ > _waitRate )
					{
						// First build, or the build after a reset: items are created from _index
						// up to _indexBack when _reCreate is set, otherwise up to the first window
						// size. Clearing _reCreate then lets window maintenance resume.
						for ( int i = _index, iMax = _reCreate ? _indexBack : _getCount + _dispIndex; i < iMax; ++i )
						{
							Set( i );
						}

						_reCreate = false;
					}
				}

				// ロングプレスしている場合
				if ( _ratorLongPress != null )
				{
					// Advances the long-press routine one step per frame and drops it once it
					// finishes.
					if ( _ratorLongPress.MoveNext() == false )
					{
						_ratorLongPress = null;
					}
				}
			}

			///
			/// <summary>
			/// 初期化処理 初回および再構築時に呼んでいる処理
			/// </summary>
			/// <param name="create_">生成するかしないか</param>
			private void	Init( bool create_ )
			{
				// Only the tracking list is cleared; item objects already under the rows are not
				// destroyed here, so reset deletes them beforehand.
				_list.Clear();

				_panel      = _scrollView.GetComponent<UIPanel>();
				_offsetY    = _panel.GetViewSize().y;
				_offsetX    = _panel.GetViewSize().x;

				// 初期化処理
				_baseHeight = this.main.gameObject.GetComponent<UIGrid>().cellHeight;
				_baseWidth  = this.main.gameObject.GetComponent<UIGrid>().cellWidth;
				// Visible rows, floored. Example: view 400 and cell 100 give 4 rows. With 3
				// columns this becomes 12 items after the multiplication below, and a
				// _dispIndexOrg of 1 row becomes 3 items.
				_getCount   = Util.manualFloor( (double)_offsetY / (double)_baseHeight );
				// Columns that fit across the view, floored; the result must be at least 1,
				// because all index arithmetic divides by it.
				_getCountX  = Util.manualFloor( (double)_offsetX / (double)_baseWidth );

				// 表示の位置を調整
				_basePositionX = _baseWidth * _getCountX / 2.0f * -1;
				// _basePositionX is the left edge of a centred row of _getCountX cells; Set places
				// column c at _basePositionX + c*width + half a width. Example: width 200 and 3
				// columns give -300, so the columns sit at -200, 0 and 200.
				_halfWidth     = _baseWidth / 2.0f;
				_basePositionY = _baseHeight / 2.0f;

				// X軸分を整える
				_dispIndex      = _dispIndexOrg;
				_getCount       = _getCount * _getCountX;
				_dispIndex      = _dispIndex * _getCountX;

				// index		: 現在表示分の最小
				_index          = 0;
				// indexBack	: 現在表示分の最大
				_indexBack      = _getCount + _dispIndex;

				// うしろから一つ前のオブジェクト
				_partsByteList = new byte[this.max];

				// 作成が必要な場合は
				if ( create_ == true )
				{
					for ( var i = _index; i < _getCount + _dispIndex; ++i )
					{
						// ボタン作成と情報の設定
						Set( i );
					}
				}

				// 処理を通しておく
				_init = true;
				wait  = true;

				// Set activates every copy it makes, so the template prefabs can stay hidden
				// without hiding the created items.
				foreach ( var obj in parts.Values )
				{
					// 表示を切っておかないと映る
					obj.SetActive( false );
				}

				// 行数・列数の設定
				_rowCount     = Util.manualCeil( (double)this.max / (double)_getCountX );
				_columnCount  = this.max % _getCountX;
				_columnCount  = _columnCount == 0 ? _getCountX : _columnCount;

				// 範囲の設定
				_baseMaxY = _rowCount * _baseHeight;
				// The hit area is the first row's widget width, centred on 0, and runs from half a
				// cell above row 0's centre down to the bottom of the last row. Example: width
				// 600, cell 100 and 4 rows give x from -300 to 300 and y from 50 to -350.
				var witdh = this.main.gameObject.transform.GetChild(0).gameObject.GetComponent<UIWidget>().width;
				_vecStart.x = ( witdh / 2.0f ) * -1.0f;
				_vecStart.y = _baseHeight / 2.0f;
				_vecEnd.x   = ( witdh / 2.0f );
				_vecEnd.y   = ( ( _baseHeight * ( Util.manualCeil( (double)this.max / (double)_getCountX ) ) ) - _vecStart.y ) * -1.0f;

				// Centre x of column 0. GetPointColliderObject compares it for exact equality with
				// the x that Set assigns, so the row widget width must equal the column count
				// times the cell width for a match.
				_leftPositionX = _vecStart.x + _halfWidth;

				// ボタンの設定だけ行なう
				for ( int i = 0, max = this.main.gameObject.transform.childCount; i < max; ++i )
				{
					// Only the rows needed for max items stay active. Every row's press and click
					// listeners are replaced by calls back to this component, which then hit-tests
					// the pointer itself.
					this.main.gameObject.transform.GetChild(i).gameObject.SetActive( i < _rowCount );

					// リスナーをこちらのボタンメソッドに差し替える
					var comp  = Util.getComponentToObject<Scenes.Menu.MenuButtonClickEventDelegate>( this.main.gameObject.transform.GetChild(i).gameObject );
					var press = new EventDelegate();
					press.target     = this.main;
					press.methodName = _kMethodNamePress;

					comp.onPress.Clear();
					comp.onPress.Add( press );

					var click    = new EventDelegate();
					click.target = this.main;
					click.methodName = _kMethodName;

					comp.onClick.Clear();
					comp.onClick.Add( click );
				}

				// グリッドを有効にする
				this.main.GetComponent<UIGrid>().enabled = true;

				// The break bounds depend on max and _getCount, so they are computed after both
				// are final.
				SetRun();
			}

			///
			/// <summary>
			/// 破棄処理 描画を切っている場合に呼ばれる処理
			/// </summary>
			public void	destruct()
			{
				// 処理を通さなくする
				_init = false;

				reposition();

				// 子オブジェクトを削除する
				for ( int i = 0, max = this.main.gameObject.transform.childCount; i < max; ++i )
				{
					// Rows holding items lose collider and drag input and their long-press
					// listeners, and their item objects are destroyed; _list and the window
					// indices are left unchanged.
					if ( this.main.gameObject.transform.GetChild(i).transform.childCount > 0 )
					{
						ComponentEnabled( this.main.gameObject.transform.GetChild(i).gameObject, false);

						this.main.gameObject.transform.GetChild(i).gameObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onLongPress.Clear();

						for ( int j = 0, jMax = this.main.gameObject.transform.GetChild(i).transform.childCount; j < jMax; ++j )
						{
							Destroy( this.main.gameObject.transform.GetChild( i ).transform.GetChild( j ).gameObject );
						}
					}
				}

				_reCreate = false;
			}

			///
			/// <summary>
			/// リセット処理 再生成
			/// </summary>
			public void	reset()
			{
				// 子オブジェクトを削除する
				for ( int i = 0, max = this.main.gameObject.transform.childCount; i < max; ++i )
				{
					if ( this.main.gameObject.transform.GetChild(i).gameObject.transform.childCount > 0 )
					{
						for ( int j = 0, jMax = this.main.gameObject.transform.GetChild(i).gameObject.transform.childCount; j < jMax; ++j )
						{
							// Delete maps i*_getCountX+j back to row i and clears every item in
							// that row, calling callDelete with the row object.
							Delete( i*_getCountX+j, false );
						}
					}
				}

				reposition();

				// 初期化処理を呼び出す
				Init( false );

				// Init(false) reset _index to 0 and _indexBack to the first window without
				// creating anything. _reCreate makes update rebuild that range after the wait and
				// pauses window maintenance until then.
				_reCreate  = true;
				_waitCount = 0;
			}

			///
			/// <summary>
			/// 外部から呼び出す再構築するメソッド
			/// </summary>
			/// <param name="max_"></param>
			public void deleteOnce( int max_ )
			{
			}

			///
			/// <summary>
			/// ボタン生成
			/// </summary>
			/// <param name="i_">生成インデックス</param>
			private void	Set( int i_ )
			{
				// 許容できるデータ量の制限
				if ( i_ > ( this.max - 1 ) )
				{
					return;
				}

				// Indices at or past max return early, which lets update's whole-row loops
				// overshoot a partial last row without effect.
				var setIndex = kDefaultPartsKey;

				// 作成する前の事前準備として行ってもらう処理（各地にキーを持たせるとき用）
				if ( callCreateBefore != null )
				{
					setIndex = callCreateBefore( i_ );
				}

				// _reCreateを見れないので見れるようにしている
				_partsByteList[i_] = setIndex;
				var obj = this.main.gameObject.transform.GetChild(i_/_getCountX).gameObject;
				// The copy is parented to row i_ / _getCountX; a setIndex missing from parts makes
				// the dictionary lookup throw.
				obj             = NGUITools.AddChild( this.main.gameObject.transform.GetChild(i_/_getCountX).gameObject, parts[setIndex] );
				// x軸やy軸の位置は調整する必要がある

				var positionX   = _basePositionX + _baseWidth*(i_%_getCountX) + _halfWidth;
				// Only x is set; the item sits at y 0 inside its row, and the row's own position
				// supplies the vertical placement.
				obj.transform.localPosition = new Vector3( positionX, 0, 0 );

				obj.SetActive( true );
				// Enables the row's collider and drag component once it holds an item, so the row
				// takes input again.
				ComponentEnabled(this.main.gameObject.transform.GetChild(i_/_getCountX).gameObject, true);

				_list.Add( obj );

				// The callback gets the new item object together with its data index.
				if ( callCreate != null )
				{
					// 上位クラスにモジュラーキーによって作成を行ってもらう
					callCreate.Invoke( obj, i_ );
				}
			}

			///
			/// <summary>
			/// ボタン削除
			/// </summary>
			/// <param name="i_">削除インデックス</param>
			private void	Delete( int i_, bool fource = false )
			{
				// 許容範囲の数字以下の場合は
				if ( i_ > ( this.max - 1 ) || i_ < 0)
				{
					// Out-of-range indices are skipped unless fource is true.
					if ( fource == false )
					{
						return;
					}
				}

				// Every item in the row containing i_ is removed from _list, so a call for any
				// index in a row clears the whole row.
				var parentObj = this.main.gameObject.transform.GetChild(i_/_getCountX).gameObject;
				for ( int i = 0, max = parentObj.transform.childCount; i < max; ++i )
				{
					_list.Remove( parentObj.transform.GetChild(i).gameObject );
				}

				if ( callDelete != null )
				{
					// callDelete receives the row object, not a single item.
					callDelete( parentObj, i_ );
				}

				// 子オブジェクトを削除する
				for ( int i = 0, max = parentObj.transform.childCount; i < max; ++i )
				{
					// Unity's Destroy takes effect at the end of the frame, so childCount stays
					// stable during this loop.
					Destroy( parentObj.transform.GetChild( i ).gameObject );
				}

				ComponentEnabled( parentObj, false);
			}

			
			///
			/// <summary>
			/// 有効無効処理
			/// </summary>
			private void	ComponentEnabled( GameObject obj_, bool active_ )
			{
				obj_.GetComponent<BoxCollider>().enabled		= active_;
				obj_.GetComponent<UIDragScrollView>().enabled	= active_;
			}

			///
			/// <summary>
			/// 毎フレームごとに設定を行う
			/// </summary>
			private void	SetRun()
			{
				// _breakPlus is the height of the full rows (max divided by columns, truncated),
				// and _breakMinus is the height of the visible rows. Example: max 7, 2 columns,
				// cell 100 and 8 visible items give 300 and 400.
				_breakPlus  = _baseHeight * (int)(this.max / _getCountX);
				_breakMinus = _baseHeight * (int)(_getCount / _getCountX);
			}

			///
			/// <summary>
			/// クリック時に呼ばれる処理
			/// </summary>
			public void	clickAction()
			{
				if ( callOnClick == null )
				{
					return;
				}

				// クリック処理とロングプレス処理は別にしておかないと実行できない
				if ( _pressFunctionRun == true )
				{
					// A long press already ran for this touch, so the click that follows on
					// release is consumed.
					_pressFunctionRun = false;
					return;
				}

				// Clicks count only when the pointer lands on an active collider of an item
				// prefab.
				var obj = GetPointColliderObject();

				if ( obj != null )
				{
					var position = GetPosition();
					// The row comes from the pointer's distance below the top of row 0, and the
					// column from its offset to the grid's left edge. Example: cell height 100 and
					// pointer y -120 give row = floor((50+120)/100) = 1.
					var row      = Util.manualFloor( ( _basePositionY - position.y ) / _baseHeight );
					var col      = Util.manualFloor( ( _basePositionX - position.x ) / _baseWidth ) * -1;

					var lineIndex = row * _getCountX + col;

					// Points in the empty tail of a partial last row map past max and are ignored.
					if ( lineIndex >= this.max )
					{
						return;
					}

					callOnClick( lineIndex );
				}
			}


			///
			/// <summary>
			/// プレス時に呼ばれる処理
			/// </summary>
			/// <param name="pressed_">プレス中</param>
			public void	pressAction( bool pressed_ )
			{
				if ( pressed_ == true )
				{
					var obj = GetPointColliderObject();

					if ( obj != null )
					{
						var position = GetPosition();
						var row      = Util.manualFloor( ( _basePositionY - position.y ) / _baseHeight );
						var col      = Util.manualFloor( ( _basePositionX - position.x ) / _baseWidth ) * -1;

						// 移動が行われたときのみ_pushObjectの情報を更新する
						var lineIndex = row * _getCountX + col;

						if ( lineIndex >= this.max )
						{
							return;
						}

						// _pressObject is the row object here; _pressColOrg is the computed
						// column, used later as the onLongPress index.
						_pressObject = this.main.transform.GetChild( row ).gameObject;
						_pressColOrg = col;

						// Longプレスをするかどうか
						var com = _pressObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();

						if ( com != null )
						{
							if ( com.onLongPress.Count > 0 )
							{
								// A long-press timer starts only when the row has long-press
								// listeners.
								_ratorLongPress = LongPressAct();
							}
						}
					}
				}
				
				// デフォルトはボタン一つ目を処理しているのでしていするのでないように変更
				if ( _pressObject != null )
				{
					// Forwards OnPress to the first child of the item in slot _pressCol, so that
					// item's NGUI press handling reacts. On release, the press state and the timer
					// are dropped.
					_pressObject.transform.GetChild( _pressCol ).transform.GetChild(0).gameObject.SendMessage( "OnPress", pressed_, SendMessageOptions.DontRequireReceiver );

					if ( pressed_ == false )
					{
						_pressObject    = null;
						_ratorLongPress = null;
					}
				}
			}


			// スプリングを最上部に移動する
			public void	reposition()
			{
				// Resets the scroll view's y and the panel's clip offset y together, so the
				// clipped area stays aligned with the moved panel.
				_scrollView.transform.localPosition = new Vector3( _scrollView.transform.localPosition.x, 0, _scrollView.transform.localPosition.z );
				_scrollView.GetComponent<UIPanel>().clipOffset = new Vector2( _scrollView.GetComponent<UIPanel>().clipOffset.x, 0 );

				// いらないかもしれないが、面倒くさいので残しておく
				_spring.target.y = 0.0f;
			}


			// 現在のバインド先を取得する
			private Vector3	GetPosition()
			{
				// マウスでなければタッチで行う
				var vec = Input.touchCount > 0 ? new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0.0f ) : Input.mousePosition;
				// Records the screen point for LongPressAct's movement check, then maps touch 0,
				// or the mouse, through Camera.main into this grid's local space.
				_vecBefore = vec;

				// UI上の座標に変換
				return ( main.transform.InverseTransformPoint( Camera.main.ScreenToWorldPoint( vec ) ) );
			}

			private GameObject	GetPointColliderObject()
			{
				GameObject returnObj = null;

				// マウスでなければタッチで行う
				var vec = Input.touchCount > 0 ? new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0.0f ) : Input.mousePosition;
				_vecBefore = vec;

				var pointPosition = this.main.transform.InverseTransformPoint( Camera.main.ScreenToWorldPoint( vec ) );

				// Points outside the grid's hit area return null.
				if ( _vecStart.x > pointPosition.x || pointPosition.x > _vecEnd.x ||
				     _vecStart.y < pointPosition.y || pointPosition.y < _vecEnd.y )
				{
					return returnObj;
				}

				// Row and column are counted from the hit area's top-left corner.
				var row = Util.manualFloor( ( _vecStart.y - pointPosition.y ) / _baseHeight );
				var col = Util.manualFloor( ( pointPosition.x - _vecStart.x ) / _baseWidth );

				// An empty cell in the partial last row yields null.
				if (  row * _getCountX + col >= this.max )
				{
					return returnObj;
				}


				// Finds the row child placed at this column's x; if none matches exactly,
				// _pressCol keeps its previous value.
				var baseX = _leftPositionX + col * _baseWidth;

				for ( int i = 0, max = this.main.transform.GetChild( row ).childCount; i < max; i++ )
				{
					var pos = this.main.transform.GetChild( row ).GetChild( i ).transform.localPosition;

					if ( pos.x == baseX )
					{
						_pressCol = i;
						break;
					}
				}

				var obj  = this.main.transform.GetChild( row ).transform.GetChild( _pressCol ).gameObject;
				// Tests against the colliders of the prefab key recorded for that item when it was
				// built.
				var list = _colliderList[_partsByteList[row * _getCountX + col]];
				// ty adds the row's offset below row 0, and tx moves the cached rectangles to the
				// item's x, so the point and the rectangles are compared in the same frame.
				var ty   = _baseHeight * row;
				var tx   = obj.transform.localPosition.x;

				foreach ( var objP in list )
				{
					var start = objP.Value.start;
					var end   = objP.Value.end;

					if ( start.x + tx <= pointPosition.x && pointPosition.x <= end.x + tx )
					{
						if ( start.y >= pointPosition.y + ty && pointPosition.y + ty >= end.y )
						{
							// Returns the first active object, named after a containing collider,
							// whose x does not lie past the hit area's right edge.
							var nowObject = Util.getChild( obj, objP.Key );

							if ( nowObject.activeInHierarchy == false || nowObject.transform.localPosition.x > _vecEnd.x )
							{
								continue;
							}

							returnObj = nowObject;
							break;
						}
					}
				}

				return returnObj;
			}

			// ロングプレス処理
			private IEnumerator	LongPressAct()
			{
				// Accumulates frame time up to _kLongPressTime, then requires the pointer to be
				// within _kDiffPosiotn pixels of the recorded press on both axes. Example: a press
				// at (500,300) and a pointer at (508,295) pass both checks.
				_delta = 0.0f;

				// ロングプレスの秒数に達していない場合はずっと待ち
				while ( _delta < _kLongPressTime )
				{
					_delta += Time.deltaTime;
					yield return 0;
				}

				// マウスでなければタッチで行う
				var vec3 = Input.touchCount > 0 ? new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0.0f ) : Input.mousePosition;

				// 微妙に動いてしまっている可能性があるので、X、Y共に10以下の場合はタップ処理とする
				var checkX = vec3.x <= _vecBefore.x + _kDiffPosiotn && vec3.x >= _vecBefore.x - _kDiffPosiotn;
				var checkY = vec3.y <= _vecBefore.y + _kDiffPosiotn && vec3.y >= _vecBefore.y - _kDiffPosiotn;

				if ( checkX == false || checkY == false )
				{
					yield break;
				}

				if ( _pressObject != null )
				{
					// Runs the long-press listener at the pressed column and flags the next click
					// to be swallowed.
					_pressObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onLongPress[_pressColOrg].Execute();
					_pressFunctionRun = true;
				}

				yield return 0;
			}
		}

		// スクロールビューの縦波のクラス
		private class ScrollViewCustomVertical : IScrollViewCustom
		{
			/// <summary>
			/// Strategy with one item per grid child: data index i lives under child i, so the
			/// indices, counts and break bounds all count single items.
			/// </summary>
			public ScrollViewCustom	main		{ get; set; }
			public bool				wait		{ get; set; }
			public bool				lineClick	{ private get; set; }
			public retMethod		callCreate	{ get; set; }
			public retMethod		callDelete	{ get; set; }
			public beforeMethod		callCreateBefore { get; set; }
			public actionMethod		callOnClick { get; set; }
			public Dictionary<byte, GameObject>
									parts
			{
				get { return _parts; }
				set
				{
					_parts = value;

					// ボタンの地雷くんだけを格納しておく
					_colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
					foreach ( var objectile in value )
					{
						_colliderList.Add( objectile.Key, new Dictionary<string, ObjectVector>() );

						var colliders = objectile.Value.GetComponentsInChildren<BoxCollider>();

						for ( int i = 0, max = colliders.Length; i < max; ++i )
						{
							_colliderList[objectile.Key].Add( colliders[i].name, new ObjectVector( colliders[i] ) ); 
						}
					}
				}
			}
			public int				max			{ get; set; }
			/// <summary>
			/// Used directly as a count of spare items, with no column multiplication.
			/// </summary>
			public int				dispIndex {	set { _dispIndex = value; } }






			// field
			private List<GameObject>							_list;
			private bool										_init			= false;

			private float										_baseHeight;
			private int											_getCount;
			private float										_maxWidth;
			/// <summary>
			/// Hit area of a single row in grid space: the first child's widget width, one cell
			/// tall around y 0; rows further down are mapped into it by adding their offset.
			/// </summary>
			private Vector2										_vecStart;
			private Vector2										_vecEnd;

			private int											_index			= 0;
			private int											_indexBack		= 0;

			// 縦Scroll用のクラス
			private UIPanel										_panel;
			private SpringPanel									_spring;
			private GameObject									_scrollView;
			private int											_dispIndex		= 3;
			private int											_listMax;

			private float										_offsetY;
			private int											_waitCount= 0;
			private byte										_waitRate		= 1;
			private float										_breakPlus		= 0.0f;		// ブレークを分かりやすくするために追記(最大値)
			private float										_breakMinus		= 0.0f;		// ブレークを分かりやすくするために追記(最小値)
			private bool										_reCreate		= false;
			private bool										_run		    = false;
			// _reCreateを見れないため
			public byte[]										_partsByteList;

			// クリック判定
			private Dictionary<byte, GameObject>				_parts;
			private Dictionary<byte, Dictionary<string, ObjectVector>>
																_colliderList;
			private GameObject									_pressObject;
			private float										_delta;
			private IEnumerator									_ratorLongPress	= null;
			private Vector3	 									_vecBefore;
			private bool										_pressFunctionRun	= false;

			///
			/// <summary>
			/// このクラスのコンストラクタ
			/// </summary>
			public ScrollViewCustomVertical()
			{
			}

			///
			/// <summary>
			/// 初期化処理
			/// </summary>
			public void	awake()
			{
				// ボタンのみ格納していく
				_list = new List<GameObject>();

				_init = false;

				// ScrollView
				_scrollView  = this.main.gameObject.transform.parent.gameObject;
				_spring      = Util.getComponentToObject<SpringPanel>( _scrollView );


				// 通しておく処理
				wait = false;
			}

			///
			/// <summary>
			/// 初期化処理
			/// </summary>
			public void	init()
			{
				Init( true );
			}

			///
			/// <summary>
			/// 表示したとき呼ばれる
			/// この一回目が初期処理
			/// </summary>
			public void	onEnable()
			{
				_init = false;
			}

			///
			/// <summary>
			/// 一時的に非表示にしていた処理を再表示するための処理
			/// </summary>
			public void	updateDisable()
			{
				_init = true;
			}

			///
			/// <summary>
			/// 毎フレーム必ず呼ばれる処理
			/// </summary>
			public void	update()
			{
				if ( _init == false )
				{
					return;
				}

				var pos = _scrollView.transform.localPosition;
				var nowPos = pos.y;
				byte breakFlag = 0;

				// プラス側のブレーク
				if ( nowPos >= _breakPlus && nowPos >= 0 )
				{
					breakFlag = 1;
				}
				// マイナス側のブレーク
				else if ( _breakMinus * -1.0f >= nowPos && nowPos < 0 )
				{
					breakFlag = 2;
				}

				if ( _reCreate == false && breakFlag == 0 )
				{
					// 逆側の地雷くんに触れたとき
					if ( _indexBack < this.max + 1 + _dispIndex )
					{
						// Back edge: creates items when the viewport bottom plus _dispIndex spare
						// cells reaches _indexBack's cell. Example: cell 100, view 400, 3 spare
						// items, _indexBack 7 and nowPos 50 give 750 ≥ 700, so count =
						// floor(50/100)+1 = 1.
						if ( nowPos + _offsetY + _baseHeight * _dispIndex >= _baseHeight * _indexBack )
						{
							var count = Util.manualFloor( ( nowPos + _offsetY + _baseHeight * _dispIndex - _baseHeight * _indexBack ) / _baseHeight ) + 1;
							// A negative _indexBack is clamped to 0 before creating.
							_indexBack = _indexBack >= 0 ? _indexBack : 0;

							// 行分だけループを回して作成を行う
							for ( int i = 0, max = count; i < count; ++i )
							{
								// リセットした後はindexBackが戻るのでバグが起きないためのルートを作る
								if ( _indexBack + 1 <= this.max )
								{
									Set( _indexBack++ );
								}
							}
						}
						else if ( nowPos + _offsetY < _baseHeight * ( _indexBack - ( 1 + _dispIndex ) ) )
						{
							// 削除処理
							Delete( --_indexBack );
						}
					}

					// 一つ前の地雷くんに触れたとき
					if ( _index < this.max )
					{
						// 削除処理
						if ( nowPos >= _baseHeight * ( ( _index ) + 1 + _dispIndex ) )
						{
							// Deletion at either edge removes one item per frame, while creation
							// catches up several cells in a single frame.
							Delete( _index++ );
						}
						// 作成処理
						else if ( _index - 1 >= 0 && nowPos < _baseHeight * ( _index + _dispIndex ) )
						{
							// 表示している分を取得
							var count = Util.manualCeil( ( _baseHeight * ( _index + _dispIndex ) - nowPos ) / _baseHeight );

							// 行分だけループを回して作成を行う
							for ( int i = 0, max = count; i < max; ++i )
							{
								// Example: cell 100, _index 5, 3 spare items and nowPos 520 give
								// ceil((800-520)/100) = 3, so items 4, 3 and 2 are created.
								if ( _index - 1 >= 0 )	// リセットした後はindexBackが戻るのでバグが起きないための処理を入れておく
								{
									Set( --_index );
								}
							}
						}
					}
				}
				else if ( breakFlag != 0 )
				{
					// ブレーク用の回数制限
					if ( breakFlag == 2 )
					{
						// いらないかもしれないが、面倒くさいので残しておく
						_spring.target.y = 0.0f;
					}
					_spring.enabled  = true;
				}

				// ボタン作成が完了するまで
				if ( _list.Count < 1 )
				{
					// ゲームオブジェクトの立ち上がりタイミングの関係でこちらのタイミングで処理を行う
					if ( _waitCount++ > _waitRate )
					{
						// Same delayed first build or post-reset build as the horizontal strategy,
						// counted in single items.
						for ( int i = _index, iMax = _reCreate ? _indexBack : _getCount + _dispIndex; i < iMax; ++i )
						{
							Set( i );
						}

						_reCreate = false;
					}
				}


				// ロングプレスどうかのチェック
				if ( _ratorLongPress != null )
				{
					if ( _ratorLongPress.MoveNext() == false )
					{
						_ratorLongPress = null;
					}
				}
			}

			///
			/// <summary>
			/// クリックされたときの処理
			/// </summary>
			public void	clickAction()
			{
				// クリック処理とロングプレス処理は別にしておかないと実行できない
				if ( _pressFunctionRun == true )
				{
					// Consumes the click that follows a long press that has fired.
					_pressFunctionRun = false;
					return;
				}

				var obj = GetPointColliderObject();

				if ( obj != null )
				{
					// Instead of callOnClick, runs the first onClick listener on the hit object's
					// own MenuButtonClickEventDelegate.
					var menu = obj.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();

					if ( menu != null )
					{
						if ( menu.onClick.Count > 0 )
						{
							menu.onClick[0].Execute();
						}
					}
				}
			}


			///
			/// <summary>
			/// プレスされたときの処理
			/// </summary>
			/// <param name="pressed_"></param>
			public void	pressAction( bool pressed_ )
			{
				if ( pressed_ == true )
				{
					var obj = GetPointColliderObject();

					if ( obj != null )
					{
						// Here _pressObject is the hit object itself, and OnPress is sent straight
						// to it.
						_pressObject = obj;

						var com = _pressObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();

						if ( com != null )
						{
							if ( com.onLongPress.Count > 0 )
							{
								_ratorLongPress = LongPressAct();
							}
						}
					}
				}
				
				// デフォルトはボタン一つ目を処理しているのでしていするのでないように変更
				if ( _pressObject != null )
				{
					_pressObject.SendMessage( "OnPress", pressed_, SendMessageOptions.DontRequireReceiver );

					if ( pressed_ == false )
					{
						_pressObject    = null;
						_ratorLongPress = null;
					}
				}
			}







			public void	destruct()
			{
				// 処理を通さなくする
				_init = false;

				reposition();

				// 子オブジェクトを削除する
				for ( int i = 0, max = this.main.gameObject.transform.childCount; i < max; ++i )
				{
					// Occupied children lose collider and drag input, and their items are
					// destroyed; the window indices are left unchanged.
					if ( this.main.gameObject.transform.GetChild(i).transform.childCount > 0 )
					{
						ComponentEnabled( this.main.gameObject.transform.GetChild(i).gameObject, false);

						for ( int j = 0, jMax = this.main.gameObject.transform.GetChild(i).transform.childCount; j < jMax; ++j )
						{
							Destroy( this.main.gameObject.transform.GetChild(i).transform.GetChild(j).gameObject );
						}
					}
				}

				_reCreate = false;
			}

			///
			/// <summary>
			/// リセット処理 再生成
			/// </summary>
			public void	reset()
			{
				// 子オブジェクトを削除する
				for ( int i = 0, max = this.main.gameObject.transform.childCount; i < max; ++i )
				{
					if ( this.main.gameObject.transform.GetChild(i).transform.childCount > 0 )
					{
						// Delete(i) works here because child i holds data index i.
						Delete(i);
					}
				}

				reposition();

				// 初期化処理を呼び出す
				Init( false );

				_reCreate  = true;
				_waitCount = 0;
			}

			///
			/// <summary>
			/// 外部から呼び出す再構築するメソッド
			/// </summary>
			/// <param name="max_"></param>
			public void deleteOnce( int max_ )
			{
				// Shrinks the item count to max_ and pulls the view back when it is scrolled past
				// the new end. Example: cell 100, max_ 5 and scroll y 720 give pos = ceil(7.2) = 8
				// > 5, so the spring target becomes 100 * 3.5 = 350 and no rebuild is flagged.
				// Otherwise _reCreate makes update rebuild after the wait.
				max = max_;

				var vec = _scrollView.transform.localPosition;
				var pos = Util.manualCeil( (double)vec.y / (double)_baseHeight );

				if ( max < pos )
				{
					_spring.target.y = _baseHeight * ( max - 1.5f );
					_spring.enabled  = true;
					_reCreate        = false;
				}
				else
				{
					_reCreate        = true;
				}

				// Child max, the first slot past the new count, is disabled and hidden; the grid
				// must have more than max_ children.
				var obj = this.main.gameObject.transform.GetChild(max).gameObject;
				ComponentEnabled( obj, false );
				obj.SetActive( false );

				// 高さを設定しておかないと新しく更新してから止まってしまう
				SetRun();

				// プロトタイプと同じ状態に戻したいだけ
				// 子オブジェクトを削除する
				for ( int i = 0, max = this.main.gameObject.transform.childCount; i < max; ++i )
				{
					if ( this.main.gameObject.transform.GetChild(i).transform.childCount > 0 )
					{
						// Every occupied child is cleared with fource set, so slots beyond the new
						// max are deleted too. The now-empty _list then lets update repopulate.
						Delete(i, true);
					}
				}

				// _indexBack moves back by one item, and resetting _waitCount restarts the build
				// delay.
				_indexBack -= 1;
				_waitCount = 0;
			}
			
			// スプリングを最上部に移動する
			public void	reposition()
			{
				_scrollView.transform.localPosition = new Vector3( _scrollView.transform.localPosition.x, 0, _scrollView.transform.localPosition.z );
				_scrollView.GetComponent<UIPanel>().clipOffset = new Vector2( _scrollView.GetComponent<UIPanel>().clipOffset.x, 0 );

				// いらないかもしれないが、面倒くさいので残しておく
				_spring.target.y = 0.0f;
			}










			///
			/// <summary>
			/// How To 初期化処理 初回および再構築時に呼んでいる処理
			/// </summary>
			private void	Init( bool create_ )
			{
				_list.Clear();

				_panel      = _scrollView.GetComponent<UIPanel>();
				_offsetY    = _panel.GetViewSize().y;

				// 初期化処理
				_baseHeight = this.main.gameObject.GetComponent<UIGrid>().cellHeight;
				// Whole cells visible in the viewport; _indexBack then covers these plus the
				// _dispIndex spare items.
				_getCount   = Util.manualFloor( (double)_offsetY / (double)_baseHeight );

				// index		: 現在表示分の最小
				_index      = 0;
				// indexBack	: 現在表示分の最大
				_indexBack  = _getCount + _dispIndex;

				// うしろから一つ前のオブジェクト
				_partsByteList = new byte[this.max];

				// 作成が必要な場合は
				if ( create_ == true )
				{
					for ( var i = _index; i < _getCount + _dispIndex; ++i )
					{
						// ボタン作成と情報の設定
						Set( i );
					}
				}

				// 処理を通しておく
				_init = true;
				wait  = true;

				foreach ( var obj in parts.Values )
				{
					// 表示を切っておかないと映る
					obj.SetActive( false );
				}

				// The row width comes from the first child's widget; x is centred on 0 and y spans
				// half a cell either side.
				_maxWidth = this.main.gameObject.transform.GetChild(0).gameObject.GetComponent<UIWidget>().width;
				_vecStart.x = ( _maxWidth / 2.0f ) * -1.0f;
				_vecStart.y = _baseHeight / 2.0f;
				_vecEnd.x   = ( _maxWidth / 2.0f );
				_vecEnd.y   = ( _baseHeight / 2.0f ) * -1.0f;

				// ボタンの設定だけ行なう
				for ( int i = 0, max_ = this.main.gameObject.transform.childCount; i < max_; ++i )
				{
					// Only children below max stay active.
					this.main.gameObject.transform.GetChild(i).gameObject.SetActive( i < max );

					// リスナーをこちらのボタンメソッドに差し替える
					var comp  = Util.getComponentToObject<Scenes.Menu.MenuButtonClickEventDelegate>( this.main.gameObject.transform.GetChild(i).gameObject );
					var press = new EventDelegate();
					press.target     = this.main;
					press.methodName = _kMethodNamePress;

					comp.onPress.Clear();
					comp.onPress.Add( press );

					// With lineClick set, each child keeps its existing onClick listeners, while
					// press is always rerouted.
					if ( lineClick == false )
					{
						var click    = new EventDelegate();
						click.target = this.main;
						click.methodName = _kMethodName;

						comp.onClick.Clear();
						comp.onClick.Add( click );
					}
				}

				// The UIGrid is enabled only on the first build, not on reset.
				if ( create_ == true )
				{
					// グリッドを有効にする
					this.main.gameObject.GetComponent<UIGrid>().enabled = true;
				}

				//後追加した
				SetRun();
			}

			///
			/// <summary>
			/// How To ボタン生成
			/// </summary>
			/// <param name="i_">生成インデックス</param>
			private void	Set( int i_ )
			{
				// 許容できるデータ量の制限
				if ( i_ > ( this.max - 1 ) )
				{
					return;
				}

				var setIndex = kDefaultPartsKey;

				// 作成する前の事前準備として行ってもらう処理（各地にキーを持たせるとき用）
				if ( callCreateBefore != null )
				{
					setIndex = callCreateBefore( i_ );
				}

				// _reCreateを見れないので見れるようにしている
				_partsByteList[i_] = setIndex;
				var obj = this.main.gameObject.transform.GetChild(i_).gameObject;
				// Each item becomes the only child of grid child i_, so no x placement is needed.
				obj            = NGUITools.AddChild( this.main.gameObject.transform.GetChild(i_).gameObject, parts[setIndex] );

				obj.SetActive( true );

				ComponentEnabled(this.main.gameObject.transform.GetChild(i_).gameObject, true);

				_list.Add( obj );

				if ( callCreate != null )
				{
					// 上位クラスにモジュラーキーによって作成を行ってもらう
					callCreate.Invoke( obj, i_ );
				}
			}

			///
			/// <summary>
			/// How To ボタン削除
			/// </summary>
			/// <param name="i_">削除インデックス</param>
			private void	Delete( int i_, bool fource = false )
			{
				// 許容範囲の数字以下の場合は
				if ( i_ > ( this.max - 1 ) || i_ < 0)
				{
					if ( fource == false )
					{
						return;
					}
				}

				var parentObj = this.main.gameObject.transform.GetChild(i_).gameObject;
				// Only the first child is removed from _list, while every child is destroyed
				// below.
				_list.Remove( parentObj.transform.GetChild(0).gameObject );

				if ( callDelete != null )
				{
					callDelete( parentObj, i_ );
				}

				// 子オブジェクトを削除する
				for ( int i = 0, max = parentObj.transform.childCount; i < max; ++i )
				{
					Destroy( parentObj.transform.GetChild( i ).gameObject );
				}

				ComponentEnabled( parentObj, false);
			}

			///
			/// <summary>
			/// How To 有効無効処理
			/// </summary>
			private void	ComponentEnabled( GameObject obj_, bool active_ )
			{
				// Missing components are tolerated here, unlike in the horizontal strategy.
				var collider = obj_.GetComponent<BoxCollider>();

				if ( collider != null )
				{
					collider.enabled	= active_;
				}

				var viewScroll = obj_.GetComponent<UIDragScrollView>();

				if ( viewScroll != null )
				{
					viewScroll.enabled	= active_;
				}
			}

			private void	SetRun()
			{
				// Example: cell 100, max 20 and 4 visible cells give bounds of 2000 and 400.
				_breakPlus  = _baseHeight * this.max;
				_breakMinus = _baseHeight * _getCount;
			}


			private GameObject	GetPointColliderObject()
			{
				GameObject returnObj = null;
								
				// マウスでなければタッチで行う
				var vec = Input.touchCount > 0 ? new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0.0f ) : Input.mousePosition;
				_vecBefore = vec;

				var pointPosition      = this.main.transform.InverseTransformPoint( Camera.main.ScreenToWorldPoint( vec ) );
				// The pointer's cell index, named col, comes from its distance below the top of
				// child 0. It indexes both _partsByteList and the grid children, so it must lie
				// within 0..max-1, and that child must hold an item.
				var col                = Util.manualFloor( ( _vecStart.y - pointPosition.y ) / _baseHeight );

				var list = _colliderList[ _partsByteList[col] ];
				var obj  = this.main.transform.GetChild( col ).transform.GetChild( 0 ).gameObject;
				// Adding the cell's offset maps the pointer into the single-row rectangle space of
				// the cached colliders.
				var ty   = _baseHeight * col;

				foreach ( var objP in list )
				{
					var start = objP.Value.start;
					var end   = objP.Value.end;

					if ( start.x <= pointPosition.x && pointPosition.x <= end.x )
					{
						if ( start.y >= pointPosition.y + ty && pointPosition.y + ty >= end.y )
						{
							var nowObject = Util.getChild( obj, objP.Key );

							if ( nowObject.activeInHierarchy == false || nowObject.transform.localPosition.x > _vecEnd.x )
							{
								continue;
							}

							returnObj = nowObject;
							break;
						}
					}
				}

				return returnObj;
			}

			// ロングプレス処理
			private IEnumerator	LongPressAct()
			{
				_delta = 0.0f;

				// ロングプレスの秒数に達していない場合はずっと待ち
				while ( _delta < _kLongPressTime )
				{
					_delta += Time.deltaTime;
					yield return 0;
				}

				// マウスでなければタッチで行う
				var vec3 = Input.touchCount > 0 ? new Vector3( Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0.0f ) : Input.mousePosition;

				// 微妙に動いてしまっている可能性があるので、X、Y共に10以下の場合はタップ処理とする
				var checkX = vec3.x <= _vecBefore.x + _kDiffPosiotn && vec3.x >= _vecBefore.x - _kDiffPosiotn;
				var checkY = vec3.y <= _vecBefore.y + _kDiffPosiotn && vec3.y >= _vecBefore.y - _kDiffPosiotn;

				if ( checkX == false || checkY == false )
				{
					yield break;
				}

				if ( _pressObject != null )
				{
					// Runs only the first long-press listener; the flag suppresses the click that
					// follows.
					_pressObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onLongPress[0].Execute();
					_pressFunctionRun = true;
				}

				yield return 0;
			}
		}

		// 上位クラス
		private interface IScrollViewCustom
		{
			// プロパティ
			ScrollViewCustom	main		{ get; set; }
			/// <summary>
			/// Contract that both strategies implement; ScrollViewCustom reaches its strategy only
			/// through these members.
			/// </summary>
			bool				wait		{ get; set; }
			retMethod			callCreate	{ get; set; }
			retMethod			callDelete	{ get; set; }
			beforeMethod		callCreateBefore { get; set; }
			actionMethod		callOnClick { get; set; }
			Dictionary<byte, GameObject>
								parts		{ get; set; }
			int					max			{ get; set; }
			int					dispIndex	{		set; }
			bool				lineClick	{		set; }

			// 処理
			void	awake();
			void	init();
			void	update();
			void	destruct();
			void	reset();
			void	deleteOnce( int max_ );
			void	onEnable();
			void	clickAction();
			void	pressAction( bool pressed_ );
			void	reposition();
			void	updateDisable();
		}
	}
}
