/*
 * Keeps one scene-wide set of background layers: a menu slot and two swappable slots (front and
 * back), each a child object carrying an NGUI UIPanel. Backgrounds are first loaded from a prefab,
 * from an asset bundle or from Resources, into a hidden cache object and registered under a string
 * key. The draw methods then copy the keyed object under a slot, destroy the cached original and
 * record the key in that slot's BgData. Drawing a new key while the front is occupied swaps the
 * front and back slots, so the old picture stays visible behind the new one at a lower depth. The
 * static members go through the single instance set in Awake, and all but bgClear assume it
 * exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PrideRia;
using Scenes.Common;

namespace Scenes.Bg {
	/// <summary>
	/// Pairs one slot object with its UIPanel and records in myChildKey which registered background
	/// currently sits in the slot; a null key means the slot is empty.
	/// </summary>
	public class BgData {
		private GameObject    _myObj;
		private UIPanel       _myPanel;
		
		/// <summary>
		/// Hidden so that every slot is created with its object and panel.
		/// </summary>
		private BgData() {}
		
		public BgData( GameObject myObj_, UIPanel myPanel_ ) {
			_myObj   = myObj_;
			_myPanel = myPanel_;
			
			myChildKey = null;
		}
		
		/// <summary>
		/// The finalizer only drops the references, through release.
		/// </summary>
		~BgData() {
			release();
		}
		
		public void release() {
			_myObj = null;
			_myPanel = null;
			
			myChildKey = null;
		}
		
		/// <summary>
		/// 空かどうか.
		/// </summary>
		/// <returns><c>true</c>, if empty was ised, <c>false</c> otherwise.</returns>
		public bool isEmpty() {
			return myChildKey == null;
		}
		
		public void keyClear() {
			myChildKey = null;
		}
		
		/// <summary>
		/// The private setters are empty, so object and panel can only be set by the constructor or
		/// cleared by release.
		/// </summary>
		public GameObject myObj {
			get { return _myObj; }
			private set {}
		}
		
		public UIPanel myPanel {
			get { return _myPanel; }
			private set {}
		}
		
		public string myChildKey {
			get; set;
		}
	}
	
	public class CommonBg : MonoBehaviour {
		/// <summary>
		/// Panel depths for the two swappable slots; NGUI draws the higher depth on top, so 10 puts
		/// the front slot over the back slot at 1.
		/// </summary>
		private const int _kFront = 10;
		private const int _kBack  = 1;
		
		private static CommonBg _instance;
		
		private BgData _currentBg;
		private BgData _currentMenuBg;
		
		/// <summary>
		/// Parent object for backgrounds that are loaded but not shown.
		/// </summary>
		private GameObject _bgCache;
		
		/// <summary>
		/// Maps the slot names "Menu", "Front" and "Back" to slot data; draw swaps the Front and
		/// Back values, so a name tracks a role, not a fixed scene object.
		/// </summary>
		private Dictionary<string, BgData>      _drawCtlDic;
		/// <summary>
		/// Maps a background key to its object; each draw replaces the entry with the copy made
		/// under the slot, so the entry follows the object now in the scene.
		/// </summary>
		private Dictionary<string, GameObject>  _bgDic;

		private Camera _camera;

		void Awake() {
			Sys.Log( "Awake:CommonBg" );
			// Only the first CommonBg to wake becomes the instance; a later one leaves its fields
			// unset, and its OnDestroy returns early.
			if ( _instance == null ) {
				_instance = this;
				
				_instance._bgCache = GameObject.Find("CommonBg/BgCache");
				
				GameObject menu_bg  = GameObject.Find( "CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_00" );
				GameObject front_bg = GameObject.Find( "CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_01" );
				GameObject back_bg  = GameObject.Find( "CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_02" );
				
				_instance._drawCtlDic = new Dictionary<string, BgData>();
				
				_instance._drawCtlDic["Menu"]  = new BgData( menu_bg , menu_bg .GetComponent<UIPanel>() );
				_instance._drawCtlDic["Front"] = new BgData( front_bg, front_bg.GetComponent<UIPanel>() );
				_instance._drawCtlDic["Back"]  = new BgData( back_bg , back_bg .GetComponent<UIPanel>() );
				
				// Front starts as BgLink_01 and Back as BgLink_02.
				_instance._currentBg     = _instance._drawCtlDic["Front"];
				_instance._currentMenuBg = _instance._drawCtlDic["Menu"];
				
				_instance._bgDic = new Dictionary<string, GameObject>();

				_camera = GameObject.Find( "CommonBg/UI Root/UICamera" ).GetComponent<Camera>();
			}
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		void OnDestroy() {
			// Only the registered instance tears down the shared state.
			if ( _instance != this ) {
				return;
			}
			_instance._bgCache     = null;
			_instance._currentBg     = null;
			_instance._currentMenuBg = null;
			_instance._drawCtlDic.Clear();
			_instance._drawCtlDic    = null;
				
			_instance._bgDic.Clear();
			_instance._bgDic = null;
		}
		
		public static UIPanel bgFrontUIPanel {
			get { return _instance._drawCtlDic["Front"].myPanel; }
			private set {}
		}
		
		public static UIPanel bgBackUIPanel {
			get { return _instance._drawCtlDic["Back"].myPanel; }
			private set {}
		}
		
		/// <summary>
		/// After registering key_, a given texturePath_ replaces the texture of the first UITexture
		/// found in the copy with a Texture2D loaded from the bundle at that same path; the object
		/// then stays hidden in the cache until a draw call.
		/// </summary>
		public static void load( string key_, string path_, string texturePath_ = null ) {
			Load( key_, path_ );
			
			if ( texturePath_ != null ) {
				UITexture uit = _instance._bgDic[key_].GetComponentInChildren<UITexture>();
				if ( uit != null ) {
					uit.mainTexture = ResourceManager.load2( texturePath_ ).LoadAsset( texturePath_, typeof(Texture2D) ) as Texture2D;
				}
			}
			
			_instance._bgDic[key_].SetActive( false );
		}
		
		public static void loadInResource( string key_, string path_ ) {
			LoadInResource( key_, path_ );
			
			_instance._bgDic[key_].SetActive( false );
		}

		/// <summary>
		/// Same as the path overload, but assigns an already loaded texture.
		/// </summary>
		public static void load( string key_, string path_, Texture2D texture_ ) {
			Load( key_, path_ );
			
			_instance._bgDic[key_].GetComponentInChildren<UITexture>().mainTexture = texture_;
			
			_instance._bgDic[key_].SetActive( false );
		}
		
		/// <summary>
		/// Asserts key_ is new, then instantiates the prefab from the bundle named by path_, names
		/// the copy after the key and parents it under the cache with zero local position and unit
		/// scale.
		/// </summary>
		private static void Load( string key_, string path_ ) {
			Sys.Assert( !_instance._bgDic.ContainsKey( key_ ), "error dic key" );
			
			Sys.Log( "path_" + path_ );
			GameObject prefab = ResourceManager.load2(path_).LoadAsset( path_, typeof( GameObject ) ) as GameObject;
			_instance._bgDic[key_] = GameObject.Instantiate( prefab ) as GameObject;
			_instance._bgDic[key_].name = key_;
			_instance._bgDic[key_].transform.parent        = _instance._bgCache.transform;
			_instance._bgDic[key_].transform.localPosition = new Vector3( 0, 0, 0 ); 
			_instance._bgDic[key_].transform.localScale    = new Vector3( 1, 1, 1 );
			prefab = null;
		}
		
		/// <summary>
		/// Same steps as Load, but the prefab comes from Resources.Load.
		/// </summary>
		private static void LoadInResource( string key_, string path_ ) {
			
			Sys.Assert( !_instance._bgDic.ContainsKey( key_ ), "error dic key" );
			
			var prefab = (GameObject)Resources.Load(path_);
			Sys.Log( "path_" + path_ );
			_instance._bgDic[key_] = GameObject.Instantiate( prefab ) as GameObject;
			_instance._bgDic[key_].name = key_;
			_instance._bgDic[key_].transform.parent        = _instance._bgCache.transform;
			_instance._bgDic[key_].transform.localPosition = new Vector3( 0, 0, 0 ); 
			_instance._bgDic[key_].transform.localScale    = new Vector3( 1, 1, 1 );
			prefab = null;
		}

		/// <summary>
		/// NGUITools.AddChild makes a copy of the cached object under the menu slot; the entry is
		/// pointed at that copy, the key is recorded in the menu slot and the cached original is
		/// destroyed.
		/// </summary>
		public static void menuBgDraw( string key_, float alpha_ = 1.0f ) {
			Sys.Assert( _instance._bgDic.ContainsKey( key_ ), "error dic key" );
			
			GameObject old_go = _instance._bgDic[key_];
			_instance._bgDic[key_] = NGUITools.AddChild( _instance._drawCtlDic["Menu"].myObj, old_go );
			_instance._bgDic[key_].transform.localPosition = new Vector3( 0, 0, 0 ); 
			_instance._bgDic[key_].transform.localScale    = new Vector3( 1, 1, 1 );
			_instance._bgDic[key_].SetActive( true );
			_instance._currentMenuBg.myChildKey = key_;
			_instance._bgDic[key_].transform.name = key_;
			GameObject.Destroy( old_go );
			
			old_go = null;
		}
		
		/// <summary>
		/// Shows key_ in the front slot, moving any previous front picture to the back slot.
		/// </summary>
		public static void draw( string key_, float alpha_ = 1.0f ) {
			Sys.Assert( _instance._bgDic.ContainsKey( key_ ), "error dic key" );
			
			// Empty front: put the copy there directly and set the slot's alpha; no swap is
			// needed.
			if ( _instance._currentBg.isEmpty() ) {
				GameObject go = _instance._bgDic[key_];
				_instance._bgDic[key_] = NGUITools.AddChild( _instance._currentBg.myObj, go );
				_instance._bgDic[key_].transform.localPosition = new Vector3( 0, 0, 0 ); 
				_instance._bgDic[key_].transform.localScale    = new Vector3( 1, 1, 1 );
				_instance._bgDic[key_].SetActive( true );
				_instance._bgDic[key_].transform.name = key_;
				_instance._currentBg.myChildKey = key_;
				_instance._currentBg.myPanel.alpha = alpha_;
				
				GameObject.Destroy( go );
				go = null;
			}							
			else {
				// The key is already in front, so nothing changes.
				if ( _instance._currentBg.myChildKey == key_ ) {
					return;
				}
				
				// Back still holds an older picture: copy it back into the cache, hidden, and
				// empty the Back slot so it can take the current front.
				if ( !_instance._drawCtlDic["Back"].isEmpty() ) {
					GameObject front_back_go = _instance._bgDic[_instance._drawCtlDic["Back"].myChildKey];
					_instance._bgDic[_instance._drawCtlDic["Back"].myChildKey] = NGUITools.AddChild( _instance._bgCache, front_back_go );
					_instance._bgDic[_instance._drawCtlDic["Back"].myChildKey].transform.name = _instance._drawCtlDic["Back"].myChildKey;
					_instance._bgDic[_instance._drawCtlDic["Back"].myChildKey].SetActive( false );
					_instance._drawCtlDic["Back"].myChildKey = null;
					_instance._bgDic[key_].transform.name = key_;
					GameObject.Destroy( front_back_go );
					front_back_go = null;
				}
				
				// The slot showing the current picture becomes Back at depth 1, and the emptied
				// slot becomes Front at depth 10 for key_. Example: showing A and drawing B leaves
				// B over A; drawing C next returns A to the cache and puts C over B.
				BgData temp_bg = _instance._drawCtlDic["Back"];
				_instance._drawCtlDic["Back" ] = _instance._drawCtlDic["Front"];
				_instance._drawCtlDic["Front"] = temp_bg;
				
				_instance._drawCtlDic["Front"].myPanel.depth = _kFront;
				_instance._drawCtlDic["Back" ].myPanel.depth = _kBack;
				
				_instance._currentBg = _instance._drawCtlDic["Front"];
				
				GameObject go = _instance._bgDic[key_];
				_instance._bgDic[key_] = NGUITools.AddChild( _instance._currentBg.myObj, go );
				_instance._bgDic[key_].transform.localPosition = new Vector3( 0, 0, 0 ); 
				_instance._bgDic[key_].transform.localScale    = new Vector3( 1, 1, 1 );
				_instance._bgDic[key_].SetActive( true );
				_instance._bgDic[key_].transform.name = key_;
				_instance._currentBg.myChildKey = key_;
				_instance._currentBg.myPanel.alpha = alpha_;
				
				GameObject.Destroy( go );
				go = null;
			}
		}
		
		public static bool isMenuBgDraw() {
			return !_instance._drawCtlDic["Menu"].isEmpty();
		}
		
		/// <summary>
		/// Reports on the Front slot only.
		/// </summary>
		public static bool isBgDraw() {
			return !_instance._drawCtlDic["Front"].isEmpty();
		}
		
		public static GameObject bgGameObject( string key_ ) {
			Sys.Assert( _instance._bgDic.ContainsKey( key_ ), "error dic key" );
			return _instance._bgDic[key_];
		}
		
		/// <summary>
		/// Forgets every registered key, not just the menu one, and marks the menu slot empty; the
		/// objects themselves are left in the scene.
		/// </summary>
		public static void menuBgClear() {
			_instance._bgDic.Clear();
			_instance._currentMenuBg.keyClear();
		}
		
		/// <summary>
		/// Destroys the registered backgrounds, sparing the one under the key "menuBg" unless
		/// commonBgDestroy_ is true, then rebuilds the slot table from the scene paths so Front and
		/// Back again name BgLink_01 and BgLink_02.
		/// </summary>
		public static void bgClear( bool commonBgDestroy_ = false ) {
			Action<KeyValuePair<string, GameObject>> action;
			
			if ( !commonBgDestroy_ ) {
				action = (pair)=>{ 
					if ( pair.Key != "menuBg" ) {
						GameObject.Destroy( pair.Value );
					}
				};
			}
			else {
				action = (pair)=>{ 
					GameObject.Destroy( pair.Value );
				};
			}
			
			// Both actions are built before this check, so a call without an instance does
			// nothing.
			if ( _instance == null ) {
				return;
			}

			if ( _instance._bgDic == null ) {
				return;
			}

			foreach ( var pair in _instance._bgDic ) {
				action( pair );
			}

			if ( commonBgDestroy_ ) {
				_instance._bgDic.Clear();
				_instance._currentMenuBg.keyClear();
			}
			else {
				// Keeps only the spared "menuBg" entry.
				if ( _instance._bgDic.ContainsKey( "menuBg" ) ) {
					GameObject go = _instance._bgDic["menuBg"];
					_instance._bgDic.Clear();
					_instance._bgDic["menuBg"] = go;
				}
				else {
					_instance._bgDic.Clear();
				}
			}
			
			GameObject menu_bg  = GameObject.Find( "CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_00" );
			GameObject front_bg = GameObject.Find( "CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_01" );
			GameObject back_bg  = GameObject.Find( "CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove/BgLink_02" );
			
			// The new BgData objects start with null keys, so all three slots, the menu slot
			// included, read as empty afterwards; panel depths set by earlier draws stay as they
			// were.
			_instance._drawCtlDic = new Dictionary<string, BgData>();
			
			_instance._drawCtlDic["Menu"]  = new BgData( menu_bg , menu_bg .GetComponent<UIPanel>() );
			_instance._drawCtlDic["Front"] = new BgData( front_bg, front_bg.GetComponent<UIPanel>() );
			_instance._drawCtlDic["Back"]  = new BgData( back_bg , back_bg .GetComponent<UIPanel>() );
			
			_instance._currentBg     = _instance._drawCtlDic["Front"];
			_instance._currentMenuBg = _instance._drawCtlDic["Menu"];
			
			_instance._currentBg.keyClear();
		}
		
		/// <summary>
		/// Sets the UI camera's clear colour; the three-argument Color has alpha 1.
		/// </summary>
		public static void bgColor( float r_, float g_, float b_ ) {
			_instance._camera.backgroundColor = new Color( r_, g_, b_ );
		}
	} // class CommonBg
} // namespace Scenes.Bg
