/*
 * Lays out a vertically scrolling NGUI list whose rows are reused or rebuilt as the panel scrolls.
 * The MonoBehaviour is a facade that forwards every call to one strategy object picked by
 * initialize: CrushAndBuild destroys and re-instantiates part prefabs, Cycle moves a fixed set of
 * parts between rows, and Light builds every row once and reuses pooled parts later. The expected
 * order is initialize, setData, init, then create; Update steps the strategy every frame.
 * Colliders inside parts are disabled, so touches land on this object's own BoxCollider. They are
 * then mapped to a row and a part by rectangles recorded from the prefabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using Scenes.Menu;

namespace Common.Scroll
{
	using Util = Scenes.Common.Util;
	public partial class ScrollViewCustomRebuilding : MonoBehaviour
	{
		/// <summary>
		/// 初期値(パーツ指定なし場合)
		/// </summary>
		public const byte kDefaultPartsKey = 1;
		/// <summary>
		/// Seconds a press must be held on a part before its long-press event runs.
		/// </summary>
		const float _kLongPressTime = 1.0f;
		/// <summary>
		/// Screen-space distance, in each axis, that the pointer may drift from the press point and
		/// still count as a long press.
		/// </summary>
		const float _kDiffPosiotn = 10f;
		/// <summary>
		/// Name given to every instantiated part under a row, so rows, destruct and hit testing can
		/// find it again with Util.getChild.
		/// </summary>
		const string _kPartsName = "View_Object";

		/// <summary>
		/// Reports whether the shared link-object creator fed by setBaseObject has finished.
		/// </summary>
		public bool isBaseCreateEnd { get { return Util.getCreateLinkObject().isEnd; } }
		public bool isUpdateEnabled { set { _interface.isUpdateEnabled = value; } get { return _interface.isUpdateEnabled; } }
		public bool isExistsPartsData { get { return _interface.isExistsPartsData; } }
		public bool isLineClick { set { _interface.isLineClick = value; } }
		public Func<int, byte> callBefore { set { _interface.createBefore = value; } }
		public Action<int> callRemove { set { _interface.removeScrollViewData = value; } }
		public Action<GameObject, int> callCreate { set { _interface.createScrollViewData = value; } }
		public Dictionary<byte, GameObject> parts { get { return _interface.parts; } }
		/// <summary>
		/// Hides Behaviour.enabled when used through this type: it toggles the main BoxCollider
		/// through the strategy, not the component.
		/// </summary>
		public bool enabled { set { _interface.enabled = value; } }

		/// <summary>
		/// Strategy chosen by initialize; null before that and after terminate.
		/// </summary>
		private IScrollViewCustomRebuilding _interface;
		/// <summary>
		/// Kept on the component rather than the strategy, so the collider is resized only once
		/// even if initialize runs again.
		/// </summary>
		private bool _isAdjust;

		/// <summary>
		/// 縦スクロール
		/// </summary>
		public enum typeVertical
		{
			/// <summary>軽量型(LineUI等で使用します)初回以外はリストエレメントは作成しません</summary>
			kLight,
			/// <summary>
			/// Keeps a fixed set of part instances and moves them between rows while scrolling;
			/// every row uses the part type returned by createBefore(0).
			/// </summary>
			kCycle,
			/// <summary>
			/// Keeps only a window of rows populated, destroying the part of a row that leaves and
			/// instantiating one for the row that enters.
			/// </summary>
			kCrushAndBuild,
		}

		/// <summary>
		/// 横スクロール
		/// </summary>
		public enum typeHorizonal
		{
		}

		/// <summary>
		/// Must run first: every other call dereferences the strategy created here. awake binds it
		/// to this component and fetches the main BoxCollider.
		/// </summary>
		public void initialize(typeVertical type_)
		{
			switch(type_){
			case typeVertical.kCrushAndBuild:
				this._interface = new ScrollViewCustomRebuildingVerticalCrushAndBuild();
				break;
			case typeVertical.kLight:
				this._interface = new ScrollViewCustomRebuildingVerticalLight();
				break;
			case typeVertical.kCycle:
				this._interface = new ScrollViewCustomRebuildingVerticalCycle();
				break;
			}
			_interface.awake(this);
		}

		public void initialize(typeHorizonal type_)
		{
		}

		/// <summary>
		/// Needs setData to have run, since it reads the panel and the row geometry found there.
		/// </summary>
		public void init(int max_)
		{
			this._interface.init(max_);
		}

		/// <summary>
		/// Hands the link object and a count 20 above limit_ to the shared creator that
		/// Util.getCreateLinkObject returns; isBaseCreateEnd polls the same creator.
		/// </summary>
		public void setBaseObject(GameObject ctrlLink_, int limit_, bool isColliderDel_ = false)
		{
			this._interface.setBaseCreate(ctrlLink_, limit_, isColliderDel_);
		}

		public void setData(Dictionary<byte, GameObject> parts_, GameObject ctrlLink_)
		{
			this._interface.setData(parts_, ctrlLink_);
		}

		/// <summary>
		/// isReset_ asks the strategy to scroll back to the top; CrushAndBuild resets regardless.
		/// </summary>
		public void create(bool isReset_ = true)
		{
			this._interface.create(isReset_);
		}

		public void destruct()
		{
			this._interface.destruct();
		}

		public void pressViewAction()
		{
			this._interface.pressViewAction();
		}

		/// <summary>
		/// Only drops the strategy, so Update stops driving it; rows already built stay in the
		/// grid.
		/// </summary>
		public void terminate()
		{
			this._interface = null;
		}

		/// <summary>
		/// NGUI sends OnClick and OnPress to the object whose collider was hit. Because init sizes
		/// this object's collider to the panel, these are the entry points for all row input.
		/// </summary>
		void OnClick()
		{
			this._interface.clickAction();
		}

		void OnPress(bool val_)
		{
			this._interface.pressAction(val_);
		}

		/// <summary>
		/// Null check lets the component keep running before initialize and after terminate.
		/// </summary>
		void Update()
		{
			if (this._interface != null) {
				this._interface.update();
			}
		}

		/// <summary>
		/// UIグリッド制御タイプB
		/// 再利用型
		/// </summary>
		class ScrollViewCustomRebuildingSC : IScrollViewCustomRebuilding {
			/// <summary>
			/// Shared base for all strategies. Grid child 0 is the hidden template link, and child
			/// i+1 is the link for row i. Parts are instantiated or moved under those links.
			/// </summary>
			protected ScrollViewCustomRebuilding _main;
			protected UIGrid _grid;
			protected UIPanel _panel;
			protected Dictionary<byte, GameObject> _parts;
			/// <summary>
			/// Per part type, maps collider object name to its rectangle in the part's local space,
			/// recorded in setData.
			/// </summary>
			protected Dictionary<byte, Dictionary<string, ObjectVector>> _colliderList;
			protected int _max;
			protected Transform _panelTrs;
			/// <summary>
			/// Top-left corner of the clickable grid area in grid-local space. Set by setData, and
			/// _vecEnd, the bottom-right corner, by init.
			/// </summary>
			protected Vector2 _vecStart = new Vector2();
			protected Vector2 _vecEnd = new Vector2();
			protected GameObject _originLinkObj;
			/// <summary>
			/// Dummy UITexture holder under the last built row; Cycle moves it when the row count
			/// changes.
			/// </summary>
			protected GameObject _lastDummy;
			/// <summary>
			/// Part that received OnPress(true), kept so the release can be sent to the same
			/// object.
			/// </summary>
			protected GameObject _pressObject;
			protected Vector3 _vec3;
			/// <summary>
			/// Long-press routine stepped one MoveNext per update; null when no long press is
			/// pending.
			/// </summary>
			protected IEnumerator<bool> _ratorLongPress;
			protected float _delta;	//汚い

			/// <summary>
			/// When true, a click that hits no part falls back to the row link's own click
			/// delegate.
			/// </summary>
			public bool isLineClick { protected get; set; }
			public bool isUpdateEnabled { get; set; }
			public bool isExistsPartsData { get; protected set; }
			/// <summary>
			/// _box is the main component's BoxCollider, fetched in awake.
			/// </summary>
			public bool enabled { set { _box.enabled = value; } }
			public Dictionary<byte, GameObject> parts { get { return this._parts; } }
			public Func<int, byte> createBefore { get; set; }
			public Action<GameObject, int> createScrollViewData { get; set; }
			public Action<int> removeScrollViewData { get; set; }

			private BoxCollider _box;

			~ScrollViewCustomRebuildingSC() {
			}

			/// <summary>
			/// 初期化（初回のみ）
			/// </summary>
			/// <param name="main_"></param>
			public virtual void awake(ScrollViewCustomRebuilding main_) {
				// Resets all per-strategy state. _parts and _colliderList stay null until setData.
				this._main = main_;
				this._vecStart = new Vector2();
				this._vecEnd = new Vector2();
				this.isLineClick = false;
				this.isUpdateEnabled = false;
				this._ratorLongPress = null;
				this._parts = null;
				this._colliderList = null;
				this.isExistsPartsData = false;
				this._box = _main.gameObject.GetComponent<BoxCollider>();
			}

			/// <summary>
			/// パーツをセット
			/// </summary>
			/// <param name="parts_"></param>
			public virtual void setData(Dictionary<byte, GameObject> parts_, GameObject ctrlObject_) {
				// Rebuilt on each call, so rectangles from an earlier part set are dropped.
				this._colliderList = new Dictionary<byte, Dictionary<string, ObjectVector>>();
				foreach (KeyValuePair<byte, GameObject> key in parts_) {
					key.Value.SetActive(true);
					this._colliderList.Add(key.Key, new Dictionary<string, ObjectVector>());
					// Includes inactive children, so every collider in the part prefab is
					// recorded.
					BoxCollider[] box = key.Value.GetComponentsInChildren<BoxCollider>(true);
					for (int i = 0, max = box.Length; i < max; i++) {
						// Keyed by collider name, so two colliders with the same name in one part
						// make Dictionary.Add throw.
						this._colliderList[key.Key].Add(box[i].name, new ObjectVector(box[i]));
						UIWidget widget = box[i].gameObject.GetComponent<UIWidget>() as UIWidget;
						if (widget != null) {
							widget.enabled = false;
						}
						// Colliders are disabled on the prefab itself, so every copy made later
						// inherits them disabled. Touches then reach the main collider and are
						// resolved through the recorded rectangles.
						box[i].enabled = false;
					}
					key.Value.SetActive(false);
				}
				this._parts = parts_;
				this._grid = ctrlObject_.GetComponent<UIGrid>() as UIGrid;
				this._panel = null;
				GameObject currentParent = this._grid.gameObject;
				// Walks up from the grid until an ancestor carries a UIPanel; that panel's size
				// and scroll position drive all row math.
				while ((this._panel = currentParent.transform.parent.gameObject.GetComponent<UIPanel>() as UIPanel) == null) {
					if (currentParent.transform.parent == null) {
						break;
					}
					currentParent = currentParent.transform.parent.gameObject;
				}
				this._panelTrs = this._panel.transform;
				UnityEngine.Object.Destroy(this._grid.GetComponent<PrideRia.UIGridAssist>());    //更新システム停止
				// Child 0 of the grid serves as the link template; it is hidden and never holds a
				// part.
				this._originLinkObj = this._grid.gameObject.transform.GetChild(0).transform.gameObject;     //テンプレ取得
				UnityEngine.Object.Destroy(this._originLinkObj.GetComponent<UIDragScrollView>());    //コライダー＋スクロールバー無効化
				this._originLinkObj.SetActive(false);
				isExistsPartsData = true;
			}

			/// <summary>
			/// 初期化（一回のみ）
			/// </summary>
			/// <param name="max_"></param>
			public virtual void init(int max_) {
				_max = max_;
				// Example: a 400x600 panel whose clip region is offset (0,-50) gives a collider
				// sized (400,600,0) with its center moved by (0,-50).
				if(!this._main._isAdjust){
					BoxCollider _collider = _main.gameObject.GetComponent<BoxCollider>() as BoxCollider;
					_collider.size = new Vector3(this._panel.width, this._panel.height, 0);        //コライダーをPanelに当たるように調整
					_collider.center = new Vector3(_collider.center.x + this._panel.baseClipRegion.x, _collider.center.y + this._panel.baseClipRegion.y, 0);
					this._main._isAdjust = true;
				}
				// With no rows, the scroll view is put into a pressed state so it cannot be
				// dragged.
				if (_max < 1) {
					this._panel.GetComponent<UIScrollView>().Press(true);
					//Move操作禁止
				}
			}

			/// <summary>
			/// パーツを作成する
			/// </summary>
			/// <param name="val_"></param>
			public virtual void create(bool val_) {}

			/// <summary>
			/// update
			/// </summary>
			public virtual void update() {
				//長押し用更新部(FrameUpdateの停止解除等で連続で処理が出来なかったりするため、親の更新は止めない)
				if (this._ratorLongPress != null) {
					// Once the routine finishes, either after firing or after being skipped, it is
					// dropped so later frames do not step it again.
					if (!this._ratorLongPress.MoveNext()) {
						this._ratorLongPress = null;
					}
				}
			}

			/// <summary>
			/// 画面から消えたときのために破棄
			/// </summary>
			public virtual void destruct() {
				// Guards calls made before setData, when no grid is known yet.
				if (this._grid == null) {
					return;
				}
				// Starts at 1 to keep the template. DestroyImmediate removes at once, so
				// repeatedly destroying child 0 empties each row link of parts and dummies.
				for (int i = 1,max = this._grid.transform.childCount; i < max; i++) {
					for (int j = 0, jmax = this._grid.transform.GetChild(i).transform.childCount; j < jmax; j++) {
						UnityEngine.Object.DestroyImmediate(this._grid.transform.GetChild(i).transform.GetChild(0).gameObject);
					}
				}
				_lastDummy = null;
			}


			/// <summary>
			/// 情報をリセットする
			/// </summary>
			public virtual void reset() {
				// Zeroing the clip offset and panel position scrolls back to the top. Disabling
				// SpringPanel stops a running spring from pulling it away again.
				this._panel.clipOffset = Vector3.zero;
				this._panelTrs.localPosition = Vector3.zero;
				var spring = this._panel.GetComponent<SpringPanel>() as SpringPanel;
				if (spring != null) {
					spring.enabled = false;
				}
			}

			/// <summary>
			/// スクロールビュー内でのクリックをハンドリング
			/// </summary>
			public virtual void clickAction() {
			}

			/// <summary>
			/// スクロールビュー内でのプレスをハンドリング
			/// </summary>
			public virtual void pressAction(bool val_) {
			}

			/// <summary>
			/// リンクオブジェクトの初期生成
			/// </summary>
			/// <param name="obj_"></param>
			/// <param name="limit_"></param>
			public void setBaseCreate(GameObject obj_, int limit_, bool isColliderDel_) {
				//作成タスク用クラスへの指示
				Util.getCreateLinkObject().SetRe(limit_ + 20, obj_, isColliderDel_);
			}

			/// <summary>
			/// Empty in every strategy, so the facade's pressViewAction does nothing.
			/// </summary>
			public void pressViewAction() {
			}

			/// <summary>
			/// Axis-aligned rectangle of a collider, built from its transform's local position and
			/// scale and the collider size, ignoring the collider center.
			/// </summary>
			protected class ObjectVector {
				public ObjectVector(BoxCollider collider_) {
					Vector3 pos = collider_.transform.gameObject.transform.localPosition;
					Vector3 scale = collider_.transform.gameObject.transform.localScale;
					// Example: position (10,0), size (40,20), scale 1 gives start (-10,10) as
					// top-left and end (30,-10) as bottom-right.
					float sizeX = (collider_.size.x / 2) * scale.x;
					float sizeY = (collider_.size.y / 2) * scale.y;
					this.start = new Vector2(pos.x - sizeX, pos.y + sizeY);
					this.end = new Vector2(pos.x + sizeX, pos.y - sizeY);
				}

				public Vector2 start { get; private set; }
				public Vector2 end { get; private set; }
			}
		}

		/// <summary>
		/// UIグリッド制御タイプA
		/// 再利用型
		/// </summary>
		class ScrollViewCustomRebuildingVerticalSC : ScrollViewCustomRebuildingSC {
			/// <summary>
			/// Extra rows kept populated beyond those visible; each concrete strategy passes its
			/// own value through awake.
			/// </summary>
			protected int _dispRowPlus;
			/// <summary>
			/// Rows the panel height can show; _rowSpan adds _dispRowPlus and is the size of the
			/// populated window.
			/// </summary>
			protected int _dispRow;
			protected int _rowSpan;
			/// <summary>
			/// Rows scrolled past the top at the last update; update compares it with the panel
			/// position to see which rows left or entered.
			/// </summary>
			protected int _currentRow;
			/// <summary>
			/// Screen point of the latest hit test; the long press compares the pointer against it.
			/// </summary>
			protected Vector3 _vecBefore;

			protected void awake(ScrollViewCustomRebuilding main_, int rowPlus_) {
				this._dispRowPlus = rowPlus_;
				base.awake(main_);
			}

			/// <summary>
			/// スクロールを作成する
			/// </summary>
			public override void init(int max_) {
				base.init (max_);
				// Example: cellWidth 400, cellHeight 100 and max_ 5 give _vecStart (-200,50) and
				// _vecEnd (200,-450). That covers the top of row 0 to the bottom of row 4.
				this._vecEnd.x = this._vecStart.x * -1;
				this._vecEnd.y = ((this._grid.cellHeight * max_) - this._vecStart.y) * -1;
			}

			/// <summary>
			/// 変数をリセットする
			/// </summary>
			public override void destruct() {
				base.destruct ();
				this._currentRow = 0;
			}

			/// <summary>
			/// パーツ登録
			/// </summary>
			/// <param name="parts_"></param>
			/// <param name="ctrlObject_"></param>
			public override void setData(Dictionary<byte, GameObject> parts_, GameObject ctrlObject_) {
				base.setData (parts_, ctrlObject_);

				// Column width follows the template widget, so each row spans a single cell
				// horizontally.
				this._grid.cellWidth = this._originLinkObj.GetComponent<UIWidget>().width;
				// Visible row count from panel height over cell height, rounded up by
				// Util.manualCeil; _rowSpan then adds the strategy's extra rows.
				this._dispRow = Util.manualCeil(this._panel.height / this._grid.cellHeight);
				this._rowSpan = this._dispRow + this._dispRowPlus;
				this._currentRow = 0;
				this._vecStart.x = (this._grid.cellWidth / 2) * -1;
				this._vecStart.y = this._grid.cellHeight / 2;

			}

			/// <summary>
			/// スクロールビュー内でのクリックをハンドリング
			/// </summary>
			public override void clickAction() {
				// Tracks whether a part consumed the click, so the row-level fallback runs only
				// when none did.
				bool isExecute = false;
				GameObject pointTarget = this.GetPointColliderObject();
				if (pointTarget != null) {
					MenuButtonClickEventDelegate _e = pointTarget.GetComponent<MenuButtonClickEventDelegate>() as MenuButtonClickEventDelegate;
					if (_e != null && _e.onClick.Count > 0) {
						// Only the first registered onClick entry is executed.
						_e.onClick[0].Execute();
						isExecute = true;
					}
				}
				if (isLineClick && !isExecute) {
					MenuButtonClickEventDelegate _e = this.GetLineClickObject();
					if (_e != null && _e.onClick.Count > 0) {
						_e.onClick[0].Execute();
					}
				}
			}

			/// <summary>
			/// スクロールビュー内でのプレスをハンドリング
			/// </summary>
			public override void pressAction(bool val_) {
				// Press: forward OnPress to the hit part and arm the long-press timer if the part
				// has long-press handlers. Release: cancel the timer and forward the release to
				// the same part.
				if (val_) {
					//最初に長押しイベントがあったら長押し
					GameObject pointTarget = this.GetPointColliderObject();
					if (pointTarget != null) {
						pointTarget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
						this._pressObject = pointTarget;
						MenuButtonClickEventDelegate _e = pointTarget.GetComponent<MenuButtonClickEventDelegate>() as MenuButtonClickEventDelegate;
						if (_e != null && _e.onLongPress.Count > 0) {
							_ratorLongPress = LongPressAct();
						}
					}
				}
				else {
					this._ratorLongPress = null;
					if (this._pressObject != null) {
						this._pressObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
						this._pressObject = null;
					}
				}
			}

			/// <summary>
			/// Returns the collider rectangles for a row's part; each strategy overrides this with
			/// its own record of part types.
			/// </summary>
			protected virtual Dictionary<string, ObjectVector> GetPartsColiderList(int index_) {
				return null;
			}

			/// <summary>
			/// タッチ位置のゲームオブジェクトを取得
			/// </summary>
			private GameObject GetPointColliderObject () {
				GameObject ret = null;
				// Uses the first touch when any exists, otherwise the mouse position.
				Vector3 vec3 = (Input.touchCount > 0) ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f) : Input.mousePosition;
				this._vecBefore = vec3;
				Vector3 gridPos = this._grid.gameObject.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(vec3));
				// Rejects points outside the area from the top of row 0 to the bottom of the last
				// row, before any row lookup.
				if (this._vecStart.x <= gridPos.x && gridPos.x <= this._vecEnd.x && this._vecStart.y >= gridPos.y && gridPos.y >= this._vecEnd.y) {
					// Example: _vecStart.y 50, cellHeight 100 and a grid-local y of -170 give
					// floor(220/100) = row 2.
					int pos = Util.manualFloor((this._vecStart.y - gridPos.y) / this._grid.cellHeight);
					int max = this._grid.gameObject.transform.childCount - 1;
					// Row pos lives at child pos+1, so a row past the existing links yields no
					// target.
					if (max < pos + 1) {
						return null;
					}
					GameObject parent = Util.getChild(this._grid.gameObject.transform.GetChild(pos + 1).gameObject, _kPartsName) as GameObject;
					// Adding the row's offset moves the point into the part's own space. Example:
					// -170 + 200 = 30 for row 2.
					float height = this._grid.cellHeight * pos;
					Dictionary<string, ObjectVector> _colliderList = this.GetPartsColiderList(pos);
					foreach (KeyValuePair<string, ObjectVector> key in _colliderList) {
						// Rectangles use top-left start and bottom-right end, so y must lie
						// between start.y above and end.y below.
						if (key.Value.start.x <= gridPos.x && key.Value.end.x >= gridPos.x && key.Value.start.y >= (gridPos.y + height) && key.Value.end.y <= (gridPos.y + height)) {
							GameObject target = this.GetObjectReflection(parent, key.Key);
							// Hidden objects and those placed right of the clickable area are
							// skipped so a later rectangle can match. The first match in
							// dictionary order wins.
							if (!target.activeInHierarchy) {
								continue;
							}
							if (target.transform.localPosition.x > this._vecEnd.x) {
								continue;
							}
							ret = target;
							break;
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// ライン選択のイベント取得
			/// </summary>
			/// <returns>The line click object.</returns>
			private MenuButtonClickEventDelegate GetLineClickObject () {
				MenuButtonClickEventDelegate ret = null;
				// Uses the same point-to-row mapping as GetPointColliderObject, but returns the
				// row link's own delegate instead of a part.
				Vector3 vec3 = (Input.touchCount > 0) ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f) : Input.mousePosition;
				this._vec3 = vec3;
				Vector3 gridPos = this._grid.gameObject.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(vec3));
				if (this._vecStart.x <= gridPos.x && gridPos.x <= this._vecEnd.x && this._vecStart.y >= gridPos.y && gridPos.y >= this._vecEnd.y) {
					int pos = Util.manualFloor((this._vecStart.y - gridPos.y) / this._grid.cellHeight);
					ret = this._grid.gameObject.transform.GetChild(pos + 1).gameObject.GetComponent<MenuButtonClickEventDelegate>() as MenuButtonClickEventDelegate;
				}
				return ret;
			}

			/// <summary>
			/// オブジェクトを再帰的に探す
			/// </summary>
			/// <returns>The object reflection.</returns>
			/// <param name="parent_">Parent.</param>
			/// <param name="key_">Key.</param>
			private GameObject GetObjectReflection (GameObject parent_, string key_) {
				// Tries a direct child first, then searches each child's subtree in turn until it
				// finds a match.
				GameObject ret = Util.getChild(parent_, key_) as GameObject;
				if (ret == null) {
					for(int i = 0,maxi = parent_.transform.childCount; i < maxi; i++) {
						//一番最初か、もしくはリンクオブジェクトの子ならば再探索
						ret = this.GetObjectReflection(parent_.transform.GetChild(i).gameObject, key_);
						if (ret != null) {
							break;
						}
					}
				}
				return ret;
			}

			/// <summary>
			/// 長押し用処理
			/// </summary>
			/// <returns>The act.</returns>
			private IEnumerator<bool> LongPressAct() {
				// Counts time through update's MoveNext calls, so it advances only while the
				// strategy's update runs.
				this._delta = 0;
				while (this._delta < Common.Scroll.ScrollViewCustomRebuilding._kLongPressTime) {
					this._delta += Time.deltaTime;
					yield return false;
				}
				Vector3 vec3 = (Input.touchCount > 0) ? new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f) : Input.mousePosition;
				// Fires only if the pointer stays within _kDiffPosiotn of the press point.
				// Example: a press at (300,500) fires at (305,492) but not at (315,500).
				if (vec3.x <= this._vecBefore.x + Common.Scroll.ScrollViewCustomRebuilding._kDiffPosiotn && vec3.x >= this._vecBefore.x - Common.Scroll.ScrollViewCustomRebuilding._kDiffPosiotn
				    && vec3.y <= this._vecBefore.y + Common.Scroll.ScrollViewCustomRebuilding._kDiffPosiotn && vec3.y >= this._vecBefore.y - Common.Scroll.ScrollViewCustomRebuilding._kDiffPosiotn) {
					if (_pressObject != null) {
						// Runs the first long-press entry of the pressed part once, after which
						// the routine ends.
						this._pressObject.GetComponent<MenuButtonClickEventDelegate>().onLongPress[0].Execute();
					}
				}
			}
		}

		/// <summary>
		/// UIグリッド制御タイプA
		/// 再利用型
		/// </summary>
		class ScrollViewCustomRebuildingVerticalCrushAndBuild : ScrollViewCustomRebuildingVerticalSC {
			/// <summary>
			/// Two extra rows beyond the visible count stay populated.
			/// </summary>
			private const int _kDispRowPlus = 2;
			/// <summary>
			/// Part type of each currently populated row, keyed by row index; hit testing reads it.
			/// </summary>
			private Dictionary<int, byte> _rowPartsList;


			public override void awake(ScrollViewCustomRebuilding main_) {
				base.awake(main_, _kDispRowPlus);
				this._rowPartsList = new Dictionary<int, byte>();
			}

			/// <summary>
			/// Empties every row, then instantiates parts for the first window of rows and
			/// activates exactly _max links. Example: 5 visible rows and _max 20 populate rows 0–6,
			/// leave rows 7–19 empty, and activate children 1–20.
			/// </summary>
			public override void create(bool val_) {
				int setMax = this._dispRow + _kDispRowPlus;
				base.destruct();
				this._rowPartsList.Clear();
				// At least setMax links are visited, so the grid must already hold that many row
				// links after the template.
				int max = (this._max < setMax) ? setMax : this._max;
				
				for (int i = 0; i < max; i++) {
					GameObject link = this._grid.gameObject.transform.GetChild(i + 1).transform.gameObject;
					if (isLineClick) {
						// With line click, row colliders stay off too; clicks are routed through
						// the main collider and GetLineClickObject.
						link.GetComponent<BoxCollider>().enabled = false;
					}

					if(i < setMax && i < _max){
						GameObject newObj = this.CreateSingle(link, i);
						if (i < _max) {
							// callCreate must be set before create, because it is invoked without
							// a null check.
							this.createScrollViewData(newObj, i); 
						}
					}
					// The first and last visited rows get an extra child carrying a UITexture, and
					// the last one is remembered as _lastDummy.
					if (i + 1 >= max || i == 0) {
						GameObject dummy = new GameObject();
						GameObject target = NGUITools.AddChild(link, dummy);
						//UITextureが表示されていない場合は一番上・下のリストエレメントとの境扱いなのでダミーだけ作成する為の記述
						Util.getComponentToObject<UITexture>(target);
						UnityEngine.Object.DestroyImmediate (dummy);
						if (i != 0) {
							_lastDummy = target;
						}
					}
				}
				for (int i = 1, count = this._grid.transform.childCount; i < count; i++) {
					GameObject child = this._grid.transform.GetChild(i).gameObject;
					// Activates links for rows 0 to _max-1 only; later links stay hidden.
					child.SetActive(i <= this._max);
				}
				// Re-enabling the grid lets it lay out the active links again.
				this._grid.enabled = true;	//ここは継承したUGGridから停止されて戻ってこない前提
				base.reset();
			}

			public override void update() {
				if(!isUpdateEnabled) {
					return;
				}
				base.update();
				float vecy = this._panelTrs.localPosition.y;
				// Rows scrolled past the top, clamped to zero, so dragging above the first row
				// never moves the window.
				int sa = Util.manualFloor(vecy / this._grid.cellHeight);
				if (sa < 0) {
					sa = 0;
				}
				if (sa == this._currentRow) {
					return;
				}
				// Positive means scrolling down: rows leaving the top are emptied and rows
				// entering at the bottom of the window are filled. Negative is the reverse.
				int diff = sa - this._currentRow;
				int setChild = 0;
				GameObject old = null;

				if (diff > 0) {
					for(int i = 0; i < diff; i++) {
						//被ったねた終
						setChild = this._currentRow + i + 1;
						// Stops at the end of the data: either past _max, or the incoming row's
						// link is inactive.
						if (setChild > this._max || !this._grid.transform.GetChild(_rowSpan + setChild).gameObject.activeInHierarchy) {
							break;
						}

						if(removeScrollViewData != null) { removeScrollViewData(setChild - 1); }
						if (this._rowPartsList.ContainsKey(setChild - 1)) {
							this._rowPartsList.Remove(setChild - 1);
						}
						old = this._grid.transform.GetChild(setChild).gameObject;
						UnityEngine.Object.Destroy(Util.getChild(old, _kPartsName));
						// Example: _rowSpan 7, going from row 0 to row 2: row 0 is emptied and row
						// 7 filled at child 8, then row 1 is emptied and row 8 filled at child 9.
						createScrollViewData(this.CreateSingle(this._grid.transform.GetChild(_rowSpan + setChild).gameObject, setChild - 1 + _rowSpan), setChild - 1 + _rowSpan);	//ねたを拡張領域で再作成
					}
				}
				else if (diff < 0) {
					for (int i = 0,max = diff * -1; i < max; i++) {
						// Example: going from row 2 back to row 0 gives setChild 1 then 2. Rows 7
						// and 8 are emptied, and rows 0 and 1 are refilled.
						setChild = this._currentRow + diff + i + 1;
						//暗いねたが来た時、終わる
						if (!this._grid.transform.GetChild(_rowSpan + setChild).gameObject.activeInHierarchy) {
							break;
						}

						if(removeScrollViewData != null) { removeScrollViewData(_rowSpan + setChild - 1); }
						if (this._rowPartsList.ContainsKey(_rowSpan + setChild - 1)) {
							this._rowPartsList.Remove(_rowSpan + setChild - 1);
						}
						old = this._grid.transform.GetChild(_rowSpan + setChild).gameObject;
						UnityEngine.Object.Destroy(Util.getChild(old, _kPartsName));
						createScrollViewData(this.CreateSingle(this._grid.transform.GetChild(setChild).gameObject, setChild - 1), setChild - 1);
					}
				}
				// Stored even when a loop stopped early at the end of the data.
				this._currentRow = sa;
			}

			/// <summary>
			/// Returns null for rows that currently have no part.
			/// </summary>
			protected override Dictionary<string, ObjectVector> GetPartsColiderList(int index_) {
				Dictionary<string, ObjectVector> ret = null;
				if (this._rowPartsList.ContainsKey(index_)) {
					ret = this._colliderList[this._rowPartsList[index_]];
				}
				return ret;
			}

			/// <summary>
			/// Picks the part type through createBefore, falling back to kDefaultPartsKey, then
			/// instantiates and activates it. Templates were left inactive by setData. The type is
			/// recorded for hit testing.
			/// </summary>
			private GameObject CreateSingle(GameObject link_, int index_) {
				byte type = kDefaultPartsKey;
				if (createBefore != null) {
					type = createBefore(index_);
				}
				GameObject original = this._parts[type];
				GameObject obj = NGUITools.AddChild(link_, original);
				obj.name = _kPartsName;
				obj.SetActive(true);
				this._rowPartsList[index_] = type;
				return obj;
			}
		}

		/// <summary>
		/// ねたが循環する
		/// </summary>
		class ScrollViewCustomRebuildingVerticalCycle : ScrollViewCustomRebuildingVerticalSC {
			/// <summary>
			/// Two extra rows beyond the visible count hold pooled parts.
			/// </summary>
			private const int _kDispRowPlus = 2;
			/// <summary>
			/// Parts built on the first create, in row order; later creates move these instead of
			/// instantiating new ones.
			/// </summary>
			private List<GameObject> _moveList;
			/// <summary>
			/// False until the first create and again after destruct, which forces a full rebuild.
			/// </summary>
			private bool _isEnableCreate;

			public override void awake(ScrollViewCustomRebuilding main_) {
				base.awake(main_, _kDispRowPlus);
				this._moveList = new List<GameObject>();
				this._isEnableCreate = false;
			}

			public override void create(bool val_) {
				GameObject grid = this._grid.gameObject;
				GameObject link = this._originLinkObj;
				int setMax = this._dispRow + _kDispRowPlus;
				// One part type for every row, so callBefore must be set before create.
				byte type = this.createBefore(0);
				
				if (!this._isEnableCreate) {
					this._moveList.Clear();
					int max = (this._max < setMax) ? setMax : this._max;
					for (int i = 0; i < max; i++) {
						GameObject objectCase = grid.transform.GetChild(i + 1).transform.gameObject;
						if (isLineClick) {
							objectCase.GetComponent<BoxCollider>().enabled = false;
						}

						if (i < setMax) {
							GameObject original = _parts[type];
							GameObject part = NGUITools.AddChild(objectCase, original);
							part.name = _kPartsName;
							// Parts beyond _max are still built, so the pool always has setMax
							// entries, but they start hidden.
							part.SetActive(i < _max);
							if (i < _max) {
								this.createScrollViewData(part, i);
							}
							this._moveList.Add(part);
						}
						if (i + 1 >= max || i == 0) {
							GameObject dummy = new GameObject();
							GameObject target = NGUITools.AddChild(objectCase, dummy);
							//UITextureが表示されていない場合は一番上・下のリストエレメントとの境扱いなのでダミーだけ作成する為の記述
							Util.getComponentToObject<UITexture>(target);
							UnityEngine.Object.DestroyImmediate (dummy);
							if (i != 0) {
								_lastDummy = target;
							}
						}
					}
				}
				else {
					// Later creates move pooled parts back to rows 0 to _max-1 and feed them fresh
					// data.
					for (int i = 0; i < this._moveList.Count; i++) {
						if(i < this._max){
							this.ObjectReset (i);
						}
					}
					// The end marker follows the new last row, child _max.
					_lastDummy.transform.parent = this._grid.transform.GetChild(this._max).transform;
					_lastDummy.transform.localPosition = Vector3.zero;
				}
				for (int i = 1,max = this._grid.transform.childCount; i < max; i++) {
					GameObject child = this._grid.transform.GetChild(i).gameObject;
					child.SetActive(i <= this._max);
				}
				this._isEnableCreate = true;
				link.SetActive(false);
				if (val_) {
					// This reset override also zeroes _currentRow.
					this.reset();
				}
				this._currentRow = 0;
				this._grid.enabled = true;	//ここは継承したUGGridから停止されて戻ってこない前提
			}

			public override void update() {
				if(!isUpdateEnabled) {
					return;
				}
				base.update();

				float vecy = this._panelTrs.localPosition.y;
				int sa = Util.manualFloor(vecy / this._grid.cellHeight);
				if (sa < 0) {
					sa = 0;
				}
				if (sa == this._currentRow) {
					return;
				}
				//上にスクロールor下にスクロールしたか
				int diff = sa - this._currentRow;
				int setChild = 0;
				GameObject obj = null;
				if (diff > 0) {
					for(int i = 0; i < diff; i++) {
						//被ったねた終
						setChild = this._currentRow + i + 1;
						if (setChild > this._max || !this._grid.transform.GetChild(_rowSpan + setChild).gameObject.activeInHierarchy) {
							break;
						}
						//Linkの子オブジェクト（パーツ）を変える
						obj = Util.getChild(this._grid.transform.GetChild(setChild).gameObject, _kPartsName);
						// The leaving row's part is reparented under the entering row's link and
						// recentered, so no object is created or destroyed while scrolling.
						obj.transform.parent = this._grid.transform.GetChild(_rowSpan + setChild).transform;
						Util.getChild(this._grid.transform.GetChild(_rowSpan + setChild).gameObject, _kPartsName).transform.localPosition = Vector3.zero;
						obj.transform.localPosition = Vector3.zero;
						
						if(removeScrollViewData != null) { removeScrollViewData(setChild - 1); }			//生成情報を消す
						// The same part is fed data for its new row, setChild-1 plus _rowSpan.
						createScrollViewData(obj, setChild - 1 + _rowSpan);
					}
				}
				else if (diff < 0) {
					for (int i = 0,max = diff * -1; i < max; i++) {
						setChild = this._currentRow + diff + i + 1;
						//暗いねたが来た時、終わる
						if (!this._grid.transform.GetChild(_rowSpan + setChild).gameObject.activeInHierarchy) {
							break;
						}
						//Linkの子オブジェクト（パーツ）を変える
						obj = Util.getChild(this._grid.transform.GetChild(_rowSpan + setChild).gameObject, _kPartsName);
						// Mirror of the downward case: the part moves from the row leaving the
						// bottom of the window to the row entering at the top.
						obj.transform.parent = this._grid.transform.GetChild(setChild).transform;
						Util.getChild(this._grid.transform.GetChild(setChild).gameObject, _kPartsName).transform.localPosition = Vector3.zero;

						if(removeScrollViewData != null) { removeScrollViewData(_rowSpan + setChild - 1); }
						createScrollViewData(obj, setChild - 1);
					}
				}
				this._currentRow = sa;
			}

			public override void destruct() {
				base.destruct();
				// Stops scroll handling until a caller re-enables it.
				this.isUpdateEnabled = false;
				this._isEnableCreate = false;
			}

			public override void reset() {
				base.reset();
				this._currentRow = 0;
			}

			/// <summary>
			/// 要因は登録する大元がないが、一応返しておく
			/// </summary>
			/// <param name="index_"></param>
			protected override Dictionary<string, ObjectVector> GetPartsColiderList(int index_) {
				// Ignores the row, because every row in this strategy holds the type from
				// createBefore(0).
				return this._colliderList[this.createBefore(0)];
			}

			/// <summary>
			/// Puts pooled part idx_ back under row idx_'s link, shows it, and feeds it that row's
			/// data.
			/// </summary>
			private void ObjectReset(int idx_) {
				this._moveList[idx_].transform.parent = this._grid.transform.GetChild(idx_ + 1).transform;
				this._moveList[idx_].transform.localPosition = Vector3.zero;
				this._moveList[idx_].gameObject.SetActive(true);
				this.createScrollViewData(this._moveList[idx_], idx_);
			}
		}

		/// <summary>
		/// ねたは作成（無理はしない）
		/// ねたが少ないときの姿
		/// </summary>
		class ScrollViewCustomRebuildingVerticalLight : ScrollViewCustomRebuildingVerticalSC {
			/// <summary>
			/// True once rows have been built. destruct clears it so the next create rebuilds.
			/// </summary>
			private bool _isExists;		//ねたはもうないよ
			/// <summary>
			/// Pool of built parts per part type, filled on the first create and rotated on later
			/// ones.
			/// </summary>
			private Dictionary<byte, Queue<GameObject>> _queue;
			/// <summary>
			/// Part type used by each row in the latest create, read by hit testing.
			/// </summary>
			private List<byte> _partsRowList;

			public override void awake(ScrollViewCustomRebuilding main_) {
				// One extra row, though update here only steps the long press, so the window size
				// is never used.
				base.awake(main_, 1);
				this._isExists = false;
				this._partsRowList = new List<byte>();
			}

			public override void setData(Dictionary<byte, GameObject> parts_, GameObject ctrlObject_) {
				base.setData (parts_, ctrlObject_);
				// One empty queue per registered part type, so every type key createBefore can
				// return has a pool.
				this._queue = new Dictionary<byte, Queue<GameObject>>();
				foreach (byte key in _parts.Keys) {
					this._queue.Add(key, new Queue<GameObject>());
				}
			}

			/// <summary>
			/// 一回のみ
			/// </summary>
			/// <param name="max_"></param>
			public override void init(int max_) {
				base.init (max_);
				//一回目は利用領域無しなので
				this.destruct();
			}

			/// <summary>
			/// ねたをイタレーションする
			/// </summary>
			/// <param name="val_"></param>
			public override void create(bool val_) {
				GameObject grid = this._grid.gameObject;
				GameObject link = this._originLinkObj;
				string linkName = link.name;
				this._partsRowList.Clear();
				if (!this._isExists) {
					this._isExists = true;
					// First build: clones the template once per row as a new grid child, then
					// instantiates and feeds that row's part and adds it to its type's pool.
					for (int i = 0; i < this._max; i++) {
						GameObject objectCase = NGUITools.AddChild(grid, link);
						objectCase.name = linkName;
						if (!isLineClick) {
							// Without line click the row collider is removed. With it, the
							// collider is kept but disabled and clicks go through
							// GetLineClickObject.
							UnityEngine.Object.Destroy(objectCase.GetComponent<BoxCollider>());
						}
						else {
							objectCase.GetComponent<BoxCollider>().enabled = false;
						}
						UnityEngine.Object.Destroy(objectCase.GetComponent<UIDragScrollView>());    //コライダー＋スクロールバー無効化
						objectCase.SetActive(true);
						byte type = kDefaultPartsKey;	//想定しない動き（1）を防ぐためのデフォを用意
						if (this.createBefore != null) {
							type = this.createBefore(i);
						}
						GameObject original = this._parts[type];
						GameObject parts = NGUITools.AddChild(objectCase, original);
						parts.name = _kPartsName;
						parts.SetActive(true);		//最初から非表示だとダメなねたもあるかも
						this.createScrollViewData(parts, i);
						this._queue[type].Enqueue(parts);
						this._partsRowList.Add(type);
					}
				}
				else {
					// Reuse: each row takes the oldest pooled part of its type, moves it under
					// link i+1, feeds it, and puts it back at the tail. Each type's pool holds
					// only as many parts as rows used that type on the first build.
					for (int i = 0; i < this._max; i++) {
						byte type = kDefaultPartsKey;	//想定しない動き（1）を防ぐためのデフォを用意
						if (this.createBefore != null) {
							type = this.createBefore(i);
						}
						// Throws if the type got no part on the first build, since Dequeue fails
						// on an empty queue.
						GameObject pooMove = this._queue[type].Dequeue();
						pooMove.transform.parent = grid.transform.GetChild(i + 1).transform;
						pooMove.transform.localPosition = Vector3.zero;
						this.createScrollViewData(pooMove, i);
						this._queue[type].Enqueue(pooMove);
						this._partsRowList.Add (type);
					}
				}
				link.SetActive(false);
				if (val_) {
					base.reset();
				}
				this._grid.enabled = true;
			}

			public override void update() {
				base.update();
			}

			public override void destruct() {
				this._isExists = false;
				// Only empties the pools. The parts themselves go away with the links destroyed
				// below.
				foreach (byte key in _queue.Keys) {
					this._queue[key].Clear();
				}
				for (int i = 1,max = this._grid.transform.childCount; i < max; i++) {
					// Destroying child 1 repeatedly removes every link after the template, because
					// DestroyImmediate shifts the remaining children down.
					UnityEngine.Object.DestroyImmediate(this._grid.transform.GetChild(1).gameObject);
				}
			}

			/// <summary>
			/// 行ごとにパーツ名グループを取得
			/// </summary>
			/// <param name="index_"></param>
			protected override Dictionary<string, ObjectVector> GetPartsColiderList(int index_) {
				Dictionary<string, ObjectVector> ret = null;
				// Rows beyond the latest create yield null.
				if (index_ < this._partsRowList.Count) {
					ret = this._colliderList[this._partsRowList[index_]];
				}
				return ret;
			}
		}

		/// <summary>
		/// Contract each strategy fulfils for the facade. reset is part of it but is called only
		/// from inside the strategies.
		/// </summary>
		interface IScrollViewCustomRebuilding {
			bool isLineClick { set; }
			bool isUpdateEnabled { get; set; }
			bool isExistsPartsData { get; }
			bool enabled { set; }
			Dictionary<byte, GameObject> parts { get; }
			Func<int, byte> createBefore { get; set; }
			Action<GameObject, int> createScrollViewData { get; set; }
			Action<int> removeScrollViewData { get; set; }

			void setData(Dictionary<byte, GameObject> parts_, GameObject ctrlObject_);
			void setBaseCreate(GameObject obj_, int limit_, bool isColliderDel_);
			void awake(ScrollViewCustomRebuilding main_);
			void init(int max_);
			void create(bool val_);
			void update();
			void destruct();
			void reset();
			void clickAction();
			void pressAction(bool val_);
			void pressViewAction();
		}
	}
}
