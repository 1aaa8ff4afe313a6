/*
 * Shows a long vertical NGUI list by keeping only a fixed pool of item instances and moving them
 * between grid slots as the panel scrolls. ctrlPath, panelPath, max and parts are assigned first.
 * init then reads panel and grid sizes, and create builds the pool and fills it through
 * callCreate. Each frame, Update turns the panel's y position into a top row, moves the parts that
 * left the view to the slots that came into view, and reports the change through callRemove and
 * callCreate. Presses and clicks arrive at this object's own BoxCollider; the pointer is mapped to
 * an item slot and to a collider rectangle cached from the part template, and then passed to that
 * object's MenuButtonClickEventDelegate. destruct removes the instances so the next create builds
 * a new pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Scroll
{
	/// <summary>
	/// 横スクロールを想定した縦スクロールリスト.
	/// </summary>
	public class ScrollViewCustomOmitHorizontalRe : MonoBehaviour
	{
		/// <summary>
		/// デリゲート.
		/// 生成時呼び出しデリゲート.
		/// 長く押しアクション時.
		/// </summary>
		public delegate void retMethod(GameObject obj_, int index_);

		/// <summary>
		/// 削除時呼び出しデリゲート.
		/// </summary>
		public delegate void removeMethod(int index_);

		/// <summary>
		/// 画面再表示時やリセットボタン押下時に呼び出されるデリゲート.
		/// </summary>
		public delegate void retReset();

		/// <summary>
		/// 生成時に呼び出されるデリゲート.
		/// 外部使用.
		/// </summary>
		public retMethod callCreate { private get; set; }

		/// <summary>
		/// 削除時に呼び出されるデリゲート.
		/// 外部使用.
		/// </summary>
		public removeMethod callRemove { private get; set; }

		/// <summary>
		/// リセットボタンや表示Activeになった時に呼ばれるデリゲート.
		/// 必要なし場合はnullを渡すこと.
		/// </summary>
		public retReset callReset { private get; set; }

		/// <summary>
		/// グリッドのObject.
		/// </summary>
		public GameObject ctrlPath { get; set; }

		/// <summary>
		/// パネルのObject.
		/// </summary>
		public GameObject panelPath { get; set; }

		/// <summary>
		/// 行単位のクリックを有効にするか.
		/// </summary>
		public bool lineClickAction { get; set; }

		/// <summary>
		/// 初期化時にポジションをリセットするか.
		/// </summary>
		public bool createInitReset { get; set; }

		/// <summary>
		/// Update処理を有効にするか.
		/// </summary>
		public bool enableUpdate { get; set; }

		/// <summary>
		/// 一行描画数.
		/// </summary>
		private int _columnLimit;

		/// <summary>
		/// 外部使用.
		/// コリジョン有効無効.
		/// </summary>
		public bool enableScroll
		{
			set
			{
				if (this._collider == null)
				{
					// _collider is only filled here, on the first set; disabling it stops the
					// press and click events this component handles, so the list ignores touch.
					this._collider = this.gameObject.GetComponent<BoxCollider>();
				}
				this._collider.enabled = value;
			}
		}

		/// <summary>
		/// 描画開始位置の調整が済んだか.
		/// </summary>
		public bool isEndAdjust
		{
			get
			{
				return this._adjust;
			}
		}

		/// <summary>
		/// 最大数セット.
		/// </summary>
		public int max { get; set; }

		/// <summary>
		/// デフォルトパーツのキー.
		/// </summary>
		public static byte kDefaultPartsKey = 1;

		/// <summary>
		/// 長押し開始時間.
		/// </summary>
		private const float _kLongPressTime = 1;

		/// <summary>
		/// 長押しベクトル判定距離.
		/// </summary>
		private const float _kDiffPosiotn = 10;

		/// <summary>
		/// 表示行数に対しての＋数.
		/// </summary>
		private const int _kDispRowPlus = 2;

		/// <summary>
		/// 行、列計算用ベース幅.
		/// </summary>
		private float _baseWidth;

		/// <summary>
		/// 行、列計算用ベース高さ.
		/// </summary>
		private float _baseHeight;

		/// <summary>
		/// セルの幅.
		/// </summary>
		private float _cellWidth;

		/// <summary>
		/// セルの高さ.
		/// </summary>
		private float _cellHeight;

		/// <summary>
		/// 始点.
		/// </summary>
		private Vector2 _vecStart = new Vector2();

		/// <summary>
		/// 終点.
		/// </summary>
		private Vector2 _vecEnd = new Vector2();

		/// <summary>
		/// リストが描画するObject.
		/// </summary>
		private GameObject _ctrlLink;

		/// <summary>
		/// 押されたボタンを取得する際の保存用.
		/// </summary>
		private GameObject _pressObject;

		/// <summary>
		/// 表示行数.
		/// </summary>
		private int _dispRow;

		/// <summary>
		/// 表示行数の開始点.
		/// </summary>
		private int _rowSpan;

		/// <summary>
		/// コリジョン.
		/// </summary>
		private BoxCollider _collider;

		/// <summary>
		/// 再配置するパーツ郡.
		/// </summary>
		private Dictionary<byte, GameObject> _parts;

		/// <summary>
		/// 再配置するパーツ郡.
		/// </summary>
		public Dictionary<byte, GameObject> parts
		{
			get
			{
				return this._parts;
			}

			set
			{
				this._parts = value;

				// The rectangle cache is rebuilt on every assignment, so the parts dictionary must
				// be replaced as a whole, and a null value throws at the foreach below.
				this._colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
				foreach (KeyValuePair<byte, GameObject> kvp in value)
				{
					// Each template is active only while its colliders are read and is deactivated
					// at the end, so templates stay hidden and only clones made in create are
					// shown.
					kvp.Value.SetActive(true);
					this._colliderList.Add(kvp.Key, new Dictionary<string, ObjectVector>());
					// isTriggerのコリジョンで判定する　見た目のサイズと異なる場合はコリジョンで調整で調整可能.
					BoxCollider[] colliderList = kvp.Value.GetComponentsInChildren<BoxCollider>(true);
					for (var i = 0; i < colliderList.Length; i++)
					{
						// Keys are collider object names, so two colliders with the same name in
						// one part make Add throw; the name is later used to find the matching
						// object inside a live clone.
						this._colliderList[kvp.Key].Add(colliderList[i].name, new ObjectVector(colliderList[i]));

						// コリジョンレイアウト取得時に必要なので、表示時にスイッチ切る.
						UIWidget refWidget = colliderList[i].gameObject.GetComponent<UIWidget>();
						if (refWidget != null)
						{
							refWidget.enabled = false;
						}
					}
					kvp.Value.SetActive(false);
				}
			}
		}

		/// <summary>
		/// パーツコリジョンレイアウト情報.
		/// </summary>
		private Dictionary<byte, Dictionary<string, ObjectVector>> _colliderList;

		/// <summary>
		/// 描画開始位置を調整したか.
		/// </summary>
		private bool _adjust;

		/// <summary>
		/// 長く押し時間を取得するためDeltaTime継続計算用.
		/// </summary>
		private float _delta;

		/// <summary>
		/// 長く押し絵ルーチン.
		/// </summary>
		private IEnumerator _ratorLongPress;

		/// <summary>
		/// 同じ位置が押された場合の比較保存用ベクトル.
		/// </summary>
		private Vector3 _vecBefore;

		/// <summary>
		/// trueならシュリンクを行う（通知無しスクロールの描画抜けを修正）.
		/// </summary>
		private bool _reset;

		/// <summary>
		/// シュリンク開始位置ベクトル.
		/// </summary>
		private Vector3 _resetVec;

		/// <summary>
		/// 縦座標の最大位置.
		/// スクロールリスト通知情報が取れないため、独自で修正.
		/// </summary>
		private float _panelMaxPositionY;

		/// <summary>
		/// Transform取得短縮用.
		/// </summary>
		private Transform _panelTransform;

		/// <summary>
		/// 現在の表示行数.
		/// </summary>
		private int _currentRow;

		/// <summary>
		/// リソースのGameObject名.
		/// </summary>
		private string _partsName;

		/// <summary>
		/// 各種デフォルトリセットポジション.
		/// </summary>
		private Vector3 _defaultVec3 = new Vector3();

		/// <summary>
		/// リサイクル再利用リスト.
		/// </summary>
		private List<GameObject> _moveList;

		/// <summary>
		/// 下隠しゴミ箱的な存在.
		/// </summary>
		private GameObject _lastDummy;

		/// <summary>
		/// 生成済みフラグ.
		/// </summary>
		private bool _isEnableCreate;

		/// <summary>
		/// 共有したSpringPanel.
		/// </summary>
		private SpringPanel _springPanel;

		/// <summary>
		/// 共有したScroll.
		/// </summary>
		private UIScrollView _scrollView;

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Awake()
		{
			// スクロールリスト（UIScrollView）があるObjectにセットする前提（パネル、グリッドは必須にしとく）.
			this._vecStart = new Vector2();
			this._vecEnd = new Vector2();
			this._defaultVec3 = new Vector3();
			this._adjust = false;
			this.lineClickAction = false;
			// createInitReset starts true so the first init resets the panel position;
			// enableUpdate stays false until create sets it, so nothing is recycled before then.
			this.createInitReset = true;
			this.enableUpdate = false;
			this._moveList = new List<GameObject>();
		}

		#region 初期構築に必要.

		/// <summary>
		/// 初期化.
		/// </summary>
		public void init()
		{
			// The values set here (_columnLimit, _dispRow, _ctrlLink, _springPanel) are used by
			// create, Update and positionReset, so init must run first; max must already be set
			// because _panelMaxPositionY and _vecEnd depend on it.
			UIGrid refGrid = this.ctrlPath.GetComponent<UIGrid>();
			Object.Destroy(this.ctrlPath.GetComponent<PrideRia.UIGridAssist>());

			UIPanel refPanel = this.panelPath.GetComponent<UIPanel>();
			this._springPanel = Scenes.Common.Util.getComponentToObject<SpringPanel>(this.panelPath);

			// 基準実寸.
			// 高さはグリッド再配置に依存するので、データは持っておく.
			this._baseWidth = refPanel.width;
			this._baseHeight = refGrid.cellHeight;

			// Transform.
			this._panelTransform = this.panelPath.transform;

			// スワイプなどの判定を約で維持するために張り付けの調整を行う.
			if (!this._adjust)
			{
				BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
				// The BoxCollider is stretched to the panel size and moved by the clip-region
				// centre, so every press in the visible area reaches OnPress and OnClick here;
				// _adjust keeps a second init from moving the centre again.
				collider.size = new Vector3(refPanel.width, refPanel.height, 0);
				collider.center = new Vector3(collider.center.x + refPanel.baseClipRegion.x, collider.center.y + refPanel.baseClipRegion.y, 0);
				this._adjust = true;
			}

			// 1行あたりの最大数.
			this._columnLimit = refGrid.maxPerLine;
			refGrid.enabled = true;

			// 描画数は実寸高さ/セルの高さ.
			this._dispRow = Scenes.Common.Util.manualCeil(refPanel.height / refGrid.cellHeight);

			// Highest panel y that displayRow allows: cellHeight 120, max 20 and panel height 480
			// give 2400 - 480 = 1920.
			this._panelMaxPositionY = refGrid.cellHeight * this.max - refPanel.height;

			// コリジョン取得.
			Vector2 vecStart = new Vector2();
			// _vecStart is the top-left corner of the hit area, half a cell left of and above the
			// grid origin; cellWidth 100 and cellHeight 120 give (-50, 60).
			vecStart.x = refGrid.cellWidth / 2 * -1;
			vecStart.y = refGrid.cellHeight / 2;
			this._vecStart = vecStart;

			Vector2 vecEnd = new Vector2();
			// The right edge works out to cellWidth * _columnLimit and the bottom to -(cellHeight
			// * max - cellHeight / 2); columnLimit 3 and max 20 give (300, -2340).
			vecEnd.x = this._vecStart.x * -1 * 2 * this._columnLimit;
			vecEnd.y = (_baseHeight * max - this._vecStart.y) * -1;
			this._vecEnd = vecEnd;

			// リストが描画するObject.
			this._ctrlLink = refGrid.gameObject;

			this._cellHeight = refGrid.cellHeight;
			this._cellWidth = refGrid.cellWidth;
			// _rowSpan is the pool size and also the number of slots a part jumps when it is
			// recycled: a panel height of 480 over cellHeight 120 gives 4 rows, and with 3 columns
			// (4 + 2) * 3 = 18.
			this._rowSpan = (_dispRow + _kDispRowPlus) * _columnLimit;

			this._currentRow = 0;

			this._scrollView = this.panelPath.GetComponent<UIScrollView>();

			if (this.createInitReset)
			{
				positionReset();
			}
			// A false createInitReset therefore skips the position reset for one init call only.
			this.createInitReset = true;
		}

		/// <summary>
		/// 生成.
		/// </summary>
		/// <param name="enabled_">Update適応.</param>
		public void create(bool enabled_ = true)
		{
			// Grid child 0 is a preload object and child i + 1 is the slot for item i, so the grid
			// needs at least limit + 1 children or GetChild fails.
			GameObject grid = ctrlPath;
			GameObject preLoadObject = this.ctrlPath.transform.GetChild(0).gameObject;

			// Only this many parts are instantiated; with max 20 and a pool of 18, slots 1 to 18
			// get clones and slots 19 and 20 stay empty until Update moves parts into them.
			int maxDispLimit = _columnLimit * (_dispRow + _kDispRowPlus);

			if (!this._isEnableCreate)
			{
				this._moveList.Clear();
				// When there are fewer items than the pool size, limit is the pool size, so clones
				// past max are created inactive and kept in _moveList for reuse.
				int limit = this.max >= maxDispLimit ? this.max : maxDispLimit;
				for (int i = 0; i < limit; i++)
				{
					GameObject refParent = grid.transform.GetChild(i + 1).transform.gameObject;

					if (i < maxDispLimit)
					{
						// Every clone comes from the template under kDefaultPartsKey, so parts
						// must hold that key before create.
						GameObject original = this.parts[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey];
						GameObject clone = NGUITools.AddChild(refParent, original);
						clone.name = original.name;
						clone.SetActive(i < this.max);

						if (string.IsNullOrEmpty(_partsName))
						{
							this._partsName = original.name;
						}

						if (i < this.max)
						{
							// callCreate is called without a null check here, in Update and in
							// ObjectReset, so it must be set before create.
							this.callCreate(clone, i);
						}
						this._moveList.Add(clone);
					}

					// 最後と先頭以外の分割パーツにはダミーを入れておく（描画抜け対策）.
					if (i + 1 >= limit || i == 0)
					{
						// Dummies go into the first slot and the slot at limit - 1; AddChild
						// creates a copy under refParent, so the temporary source object is
						// destroyed right after.
						GameObject dummy = new GameObject();
						GameObject temp = NGUITools.AddChild(refParent, dummy);
						Scenes.Common.Util.getComponentToObject<UITexture>(temp);
						Object.DestroyImmediate(dummy);

						// リサイクルリスト作成時に除去する（ペア作る方が楽）.
						if (i != 0)
						{
							// The dummy in the last slot is kept so that a later create can move
							// it under the slot of the current last item.
							this._lastDummy = temp;
						}
					}
				}
			}
			else
			{
				// On later calls the existing pool is reused: the first max parts go back to slots
				// 1 to max and callCreate refills them, with nothing instantiated.
				for (int i = 0; i < _moveList.Count; i++)
				{
					if (i < this.max)
					{
						this.ObjectReset(i);
					}
				}

				// Grid child max is the slot of the last item, so the dummy follows the end of the
				// list; with max 0 it goes under the preload child 0.
				this._lastDummy.transform.parent = _ctrlLink.transform.GetChild(max).transform;
				this._lastDummy.transform.localPosition = this._defaultVec3;
			}

			// 範囲外は非表示.
			for (int i = 1, max = _ctrlLink.transform.childCount; i < max; i++)
			{
				// The loop's local max is the grid's child count and hides the max property;
				// this.max is the item count, so slots 1 to this.max are shown and the rest are
				// hidden.
				GameObject obj = this._ctrlLink.transform.GetChild(i).gameObject;
				obj.SetActive(i <= this.max);
			}
			this._isEnableCreate = true;
			preLoadObject.SetActive(false);
			// The grid is re-enabled and the panel reset only after the active states are final,
			// and _currentRow goes back to 0 to match the top position.
			gridReset();
			positionReset();
			this._currentRow = 0;
			this.enableUpdate = enabled_;
		}

		#endregion

		/// <summary>
		/// OnPressで取得したObjectへの更新を行う.
		/// </summary>
		private void Update()
		{
			// The long-press iterator is stepped here once per frame instead of being started as a
			// coroutine, so clearing _ratorLongPress in OnPress stops it at once; it is dropped
			// when MoveNext returns false.
			if (this._ratorLongPress != null)
			{
				if (!this._ratorLongPress.MoveNext())
				{
					this._ratorLongPress = null;
				}
			}

			// シュリンクの対策.
			if (this._reset)
			{
				// While _reset is set, _resetVec is applied on the first frame whose deltaTime is
				// at least 0.09 seconds.
				if ((this._delta = Time.deltaTime) >= 0.09)
				{
					this.ctrlPath.transform.localPosition = this._resetVec;
					this._reset = false;
				}
			}

			if (!this.enableUpdate)
			{
				return;
			}

			// 位置取得.
			float y = this._panelTransform.localPosition.y;
			// A panel y below 0 is overscroll above the first row; recycling is skipped and
			// _currentRow stays as it is.
			if (y < 0)
			{
				return;
			}
			// start is the row at the top of the view: y 250 with cellHeight 120 gives about 2.08,
			// so row 2.
			int start = Scenes.Common.Util.manualFloor(y / this._cellHeight);
			if (start < 0)
			{
				start = 0;
			}
			if (start == this._currentRow)
			{
				return;
			}

			// diff counts the rows passed since the last change; a positive diff means the top
			// rows have left the view.
			int diff = start - this._currentRow;
			int i = 0;
			GameObject refObj = null;
			// CreateとRemoveのm_callで呼び出すメソッドで位置を取得する.
			// 下に移動したとき.
			if (diff > 0)
			{
				for (int v = 0, c = diff * this._columnLimit; v < c; v++)
				{
					// i is the 1-based slot of a part leaving the top. From row 0 to row 1 with 3
					// columns and _rowSpan 18, i is 1, 2 and 3, parts move from slots 1 to 3 into
					// slots 19 to 21, callRemove gets 0 to 2 and callCreate gets 18 to 20.
					i = this._columnLimit * this._currentRow + v + 1;
					// The loop stops at the item count, or when the target slot is inactive
					// because it is past the last item, so parts near the end stay in their slots.
					if (i > this.max || !this._ctrlLink.transform.GetChild(this._rowSpan + i).gameObject.activeInHierarchy)
					{
						break;
					}
					refObj = Scenes.Common.Util.getChild(
						this._ctrlLink.transform.GetChild(i).gameObject,
						_partsName);
					refObj.transform.parent = this._ctrlLink.transform.GetChild(this._rowSpan + i).transform;
					Scenes.Common.Util.getChild(
						this._ctrlLink.transform.GetChild(this._rowSpan + i).gameObject,
						_partsName).transform.localPosition = this._defaultVec3;
					refObj.transform.localPosition = this._defaultVec3;

					if (this.callRemove != null)
					{
						// callRemove is optional; it reports the item that left before callCreate
						// fills the moved part with its new item index.
						this.callRemove(i - 1);
					}

					this.callCreate(refObj, i - 1 + this._rowSpan);
				}
			}

			// 上に移動したとき.
			else if (diff < 0)
			{
				for (int v = 0, c = diff * this._columnLimit * -1; v < c; v++)
				{
					// Going up, i is the 1-based slot of a row coming back into view; from row 1
					// to row 0 with the same numbers, parts move from slots 19 to 21 back to 1 to
					// 3, with callRemove 18 to 20 and callCreate 0 to 2.
					i = this._columnLimit * (this._currentRow + diff) + v + 1;
					if (!this._ctrlLink.transform.GetChild(this._rowSpan + i).gameObject.activeInHierarchy)
					{
						break;
					}
					refObj = Scenes.Common.Util.getChild(
						this._ctrlLink.transform.GetChild(_rowSpan + i).gameObject,
						_partsName);
					refObj.transform.parent = this._ctrlLink.transform.GetChild(i).transform;
					Scenes.Common.Util.getChild(
						this._ctrlLink.transform.GetChild(i).gameObject,
						_partsName).transform.localPosition = this._defaultVec3;

					if (this.callRemove != null)
					{
						this.callRemove(this._rowSpan + i - 1);
					}

					this.callCreate(refObj, i - 1);
				}
			}

			// _currentRow takes start even when a loop broke early, so the next frame compares
			// against the new row.
			this._currentRow = start;
		}

		/// <summary>
		/// プレス解釈処理.
		/// </summary>
		/// <param name="pressed_">プラグイン押下フラグ.</param>
		private void OnPress(bool pressed_)
		{
			if (pressed_)
			{
				// Only the object hit at press time is tracked, and a long-press timer starts only
				// if its delegate has onLongPress entries.
				GameObject refObj = GetPointColliderObject();
				if (refObj != null)
				{
					this._pressObject = refObj;

					var clickEvent = refObj.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();
					if (clickEvent != null)
					{
						// 長押しイベントが必要.
						if (clickEvent.onLongPress.Count > 0)
						{
							this._ratorLongPress = LongPressAct();
						}
					}
				}
			}

			if (this._pressObject != null)
			{
				// The press is forwarded to the hit item so it gets its own OnPress. Release
				// clears _pressObject and stops the long-press timer.
				this._pressObject.SendMessage("OnPress", pressed_, SendMessageOptions.DontRequireReceiver);
				if (!pressed_)
				{
					this._pressObject = null;
					this._ratorLongPress = null;
				}
			}
		}

		/// <summary>
		/// タップ解釈処理.
		/// </summary>
		private void OnClick()
		{
			// The hit test is repeated at the click position, and only the first onClick entry of
			// the hit object runs.
			GameObject refObj = GetPointColliderObject();

			bool selectFlg = false;
			if (refObj != null)
			{
				var clickEvent = refObj.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();
				if (clickEvent != null && clickEvent.onClick.Count > 0)
				{
					clickEvent.onClick[0].Execute();
					selectFlg = true;
				}
			}

			// The row-level handler runs only when lineClickAction is on and no item handler ran.
			if (this.lineClickAction && !selectFlg)
			{
				Scenes.Menu.MenuButtonClickEventDelegate refLine = this.GetLineClickObject();
				if (refLine != null )
				{
					if (refLine.onClick.Count > 0)
					{
						refLine.onClick[0].Execute();
					}
				}
			}
		}

		/// <summary>
		/// 表示ポジションを初期化.
		/// </summary>
		public void positionReset()
		{
			// _springPanel comes from init, so this must not run before init; turning the
			// SpringPanel off stops a running spring from pulling the panel away from the origin
			// again.
			this.panelPath.GetComponent<UIPanel>().clipOffset = this._defaultVec3;
			this.panelPath.transform.localPosition = this._defaultVec3;
			if (this._springPanel.enabled)
			{
				this._springPanel.enabled = false;
			}
		}

		/// <summary>
		/// ポジション再配置有効.
		/// </summary>
		public void gridReset()
		{
			// ポジション再配置再開.
			this.ctrlPath.GetComponent<UIGrid>().enabled = true;
		}

		/// <summary>
		/// シーン終了時などに呼ぶ.
		/// </summary>
		/// <param name="reset">maxが０の時はfalse.</param>
		public void destruct(bool reset = true)
		{
			// リサイクル用　見えない部分もダミーで作成されているので、Copyで複製された個所を再帰で削除、削除出来ないエラーは０の時にインスタンス出来てない.
			for (int i = 1, max = ctrlPath.transform.childCount; i < max; i++)
			{
				// Child 0 is destroyed once for each child because DestroyImmediate removes it at
				// once and the next child moves to index 0; Object.Destroy would leave it in place
				// until the end of the frame.
				for (int j = 0, max2 = ctrlPath.transform.GetChild(i).transform.childCount; j < max2; j++)
				{
					Object.DestroyImmediate(ctrlPath.transform.GetChild(i).transform.GetChild(0).gameObject);
				}
			}

			// With the flag cleared, the next create instantiates a new pool and new dummies.
			this._isEnableCreate = false;
		}

		/// <summary>
		/// 表示位置調整.
		/// 0番目はエラーなのでおもーに１行目.
		/// </summary>
		/// <param name="row_">行指定.</param>
		public void displayRow(int row_)
		{
			// Row 1 maps to y 0, and row 3 with baseHeight 120 gives 240; values above
			// _panelMaxPositionY are clamped, and no lower bound is applied.
			float y = (row_ - 1) * this._baseHeight;
			if (y > this._panelMaxPositionY)
			{
				y = this._panelMaxPositionY;
			}
			Vector3 vec = new Vector3(0, y * -1, 0);
			// Panel position and clipOffset move by opposite amounts, so the clip area stays in
			// place on screen while the content shifts; _currentRow is unchanged, and Update
			// catches up on its next frame when enableUpdate is set.
			this.panelPath.transform.localPosition = new Vector3(0, y, 0);
			this.panelPath.GetComponent<UIPanel>().clipOffset = vec;
		}

		/// <summary>
		/// 全機能全リセット.
		/// </summary>
		public void reset()
		{
			if (this.callReset != null)
			{
				this.callReset();
			}

			// Only the first min(pool size, max) parts go back to their own slots and are
			// refilled, the same as create's reuse path; _lastDummy is not moved here.
			for (int i = 0, max = this._moveList.Count; i < max && i < this.max; i++)
			{
				this.ObjectReset(i);
			}
			this._currentRow = 0;
			this.positionReset();
		}

		/// <summary>
		/// 強制ビヨ～ンとチェンジ.
		/// 新登場後、キャンペーン終わりなどで動かなくするため.
		/// </summary>
		public void springSet()
		{
			// A synthetic press and release runs the scroll view's release handling as if the user
			// had tapped the list.
			this._scrollView.Press(true);
			this._scrollView.Press(false);
		}

		/// <summary>
		/// 縦に強制スクロール設定.
		/// </summary>
		/// <param name="isUp_">上下の指定.</param>
		/// <param name="val_">移動幅.</param>
		public void scrollUpDown(bool isUp_, float val_)
		{
			if (this._scrollView.shouldMoveVertically)
			{
				// isUp_ passes val_ unchanged and false negates it; nothing happens when the
				// scroll view cannot move vertically.
				this._scrollView.Scroll(val_ * (!isUp_ ? -1 : 1));
			}
		}

		/// <summary>
		/// プレス解釈で当たり判定から取得するGameObjectを探す処理.
		/// </summary>
		/// <returns></returns>
		private GameObject GetPointColliderObject()
		{
			GameObject refObj = null;
			// 画面タップ座標.
			Vector3 vecPoint = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition;
			this._vecBefore = vecPoint;

			// 現在のUIポジション地点をCollider変換の原寸算出と照合して当たり判定を行う.
			Vector3 p = this._ctrlLink.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(vecPoint));
			if (this._vecStart.x <= p.x && p.x <= this._vecEnd.x && this._vecStart.y >= p.y && p.y >= this._vecEnd.y)
			{
				// 縦と横の一致でだいたいを絞り込む.
				// 縦列番号を調べる.
				int indexCol = Scenes.Common.Util.manualFloor((this._vecStart.y - p.y) / this._baseHeight);

				// 横で番号を探す.
				double xStart = p.x + this._vecStart.x * -1;
				// xStart measures from the left edge of the hit area; p.x 170 gives 220, and 220 /
				// 100 gives column 2, so i = 2 * 3 + 2 = 8.
				if (xStart <= 0)
				{
					return refObj;
				}

				// 該当する横軸の番号を調べる.
				int indexRow = Scenes.Common.Util.manualFloor(xStart / this._cellWidth);
				int i = indexCol * this._columnLimit + indexRow;
				// This rejects a column at or past _columnLimit, which the right edge of the hit
				// area lets through.
				if (i > indexCol * this._columnLimit + (this._columnLimit - 1))
				{
					return refObj;
				}

				// 列数を超えてたらオワニャー.
				if (i >= this.max)
				{
					return refObj;
				}

				// 実際にその位置のオブジェクトがどれかを算出するために原寸を調査.
				// 該当の行を特定するためにY座標を割り出す.
				GameObject refRow = Scenes.Common.Util.getChild(this._ctrlLink.transform.GetChild(i + 1).gameObject, _partsName);
				// These offsets move p into cell-local space: for item 8, p.x - 200 = -30 and p.y
				// + 240 = 40, which are tested against each cached rectangle.
				float cellHeight = this._cellHeight * indexCol;

				// 該当の列を特定するためにX座標を割り出す.
				float cellWidth = this._cellWidth * indexRow;

				// 実寸 ( p - コンテンツ開始座標 - コンテナ数だけのサイズ ) でどこのコリジョンかを調べる.
				Dictionary<string, ObjectVector> collider = this._colliderList[ScrollViewCustomOmitHorizontalRe.kDefaultPartsKey];
				foreach (var colliderVec in collider)
				{
					Vector2 refStart = colliderVec.Value.start;
					if (refStart.x <= p.x - cellWidth)
					{
						Vector2 refEnd = colliderVec.Value.end;
						if (refEnd.x >= p.x - cellWidth)
						{
							Vector2 refStart2 = colliderVec.Value.start;
							if (refStart2.y >= p.y + cellHeight)
							{
								if (colliderVec.Value.end.y <= p.y + cellHeight)
								{
									// The named object is searched for inside the clone; matches
									// that are inactive or lie right of the hit area are skipped,
									// and the first remaining match ends the loop.
									GameObject collObj = this.GetObjectReflection(refRow, colliderVec.Key);
									if (!collObj.activeInHierarchy || collObj.transform.localPosition.x > this._vecEnd.x)
									{
										continue;
									}
									refObj = collObj;
									break;
								}
							}
						}
					}
				}
			}
			return refObj;
		}

		/// <summary>
		/// プレスじゃない時の解釈で揚げるメソッド.
		/// </summary>
		private Scenes.Menu.MenuButtonClickEventDelegate GetLineClickObject()
		{
			Scenes.Menu.MenuButtonClickEventDelegate refObj = null;
			// 画面タップ座標.
			Vector3 vecPoint = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition;
			this._vecBefore = vecPoint;

			// 現在のUIポジション地点をCollider変換の原寸算出と照合して当たり判定を行う.
			Vector3 p = this._ctrlLink.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(vecPoint));
			if (this._vecStart.x <= p.x && p.x <= this._vecEnd.x && this._vecStart.y >= p.y && p.y >= this._vecEnd.y)
			{
				// 縦と横の一致でだいたいを絞り込む.
				// 縦列番号を調べる.
				int indexCol = Scenes.Common.Util.manualFloor((this._vecStart.y - p.y) / this._baseHeight);

				// The delegate is taken from grid child indexCol + 1 directly, with no check
				// against max or the column.
				refObj = this._ctrlLink.transform.GetChild(indexCol + 1).gameObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>();
			}

			return refObj;
		}

		/// <summary>
		/// 再配置.
		/// </summary>
		/// <param name="idx_">配置番号.</param>
		private void ObjectReset(int idx_)
		{
			// Part idx_ goes back to its own slot idx_ + 1 at the local origin, is activated and
			// is refilled through callCreate.
			this._moveList[idx_].transform.parent = this._ctrlLink.transform.GetChild(idx_ + 1).transform;
			this._moveList[idx_].transform.localPosition = this._defaultVec3;
			this._moveList[idx_].gameObject.SetActive(true);
			this.callCreate(this._moveList[idx_], idx_);
		}

		/// <summary>
		/// 長押しとタップを解釈するメソッド.
		/// </summary>
		/// <returns>IEnumerator.</returns>
		private IEnumerator LongPressAct()
		{
			this._delta = 0;
			// Frame time is added up until one second has passed; Update steps this once per
			// frame, and a release in OnPress cancels it.
			while (this._delta < _kLongPressTime)
			{
				this._delta += Time.deltaTime;
				yield return 0;
			}

			Vector3 vec3 = Input.touchCount > 0 ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) : Input.mousePosition;

			// ほぼ動いていないと判定したら.
			if (vec3.x <= this._vecBefore.x + _kDiffPosiotn && vec3.x >= this._vecBefore.x - _kDiffPosiotn
				&& vec3.y <= this._vecBefore.y + _kDiffPosiotn && vec3.y >= this._vecBefore.y - _kDiffPosiotn)
			{
				if (this._pressObject != null)
				{
					// Only the first onLongPress entry runs.
					this._pressObject.GetComponent<Scenes.Menu.MenuButtonClickEventDelegate>().onLongPress[0].Execute();
				}

				yield return 0;
			}
		}

		/// <summary>
		/// 取得したObjectを探索して返すメソッド.
		/// </summary>
		/// <param name="parent_">リサイクルObject親.</param>
		/// <param name="key_">探すObject名.</param>
		/// <returns>取得したObject.</returns>
		private GameObject GetObjectReflection(GameObject parent_, string key_)
		{
			// A direct child with that name is returned first; otherwise each child subtree is
			// searched in order, and null means no match.
			GameObject refObj = Scenes.Common.Util.getChild(parent_, key_);
			if (refObj == null)
			{
				for (int i = 0, max = parent_.transform.childCount; i < max; i++)
				{
					refObj = this.GetObjectReflection(parent_.transform.GetChild(i).gameObject, key_);
					if (refObj != null)
					{
						break;
					}
				}
			}
			return refObj;
		}

		/// <summary>
		/// コリジョンの範囲座標.
		/// </summary>
		private class ObjectVector
		{
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="collider_">コリジョン.</param>
			public ObjectVector(BoxCollider collider_)
			{
				Vector3 vec = collider_.transform.gameObject.transform.localPosition;
				Vector3 vecScale = collider_.transform.gameObject.transform.localScale;
				float x, y;
				// Half extents come from the collider size times the local scale, and the
				// collider's center is not read; localPosition (20, 10), size (60, 40) and scale 1
				// give start (-10, 30) and end (50, -10).
				x = collider_.size.x / 2 * vecScale.x;
				y = collider_.size.y / 2 * vecScale.y;
				// start is the top-left corner and end the bottom-right, in the space of the
				// collider object's parent, which matches the cell-local point only when that
				// parent is the part root.
				this.start = new Vector2(vec.x - x, vec.y + y);
				this.end = new Vector2(vec.x + x, vec.y - y);
			}

			/// <summary>
			/// コンポーネント座標.
			/// </summary>
			public Vector2 start { get; private set; }

			/// <summary>
			/// コンポーネント終端座標.
			/// </summary>
			public Vector2 end { get; private set; }
		}
	}
}
