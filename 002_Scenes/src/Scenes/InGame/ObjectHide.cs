/*
 * Hides a GameObject subtree, either by putting every object in it on layer 0 or by shifting it
 * 5000 units along local X, and switches its Animators (and optionally its UITexture and UISprite
 * components) off together with it. The constructor walks the subtree once and collects those
 * components, so children added later are never affected. It then applies the hide. animatorEnable
 * undoes the hide and animatorDisable reapplies it. Each method acts only when the state differs,
 * so repeated calls do nothing.
 */
using System.Collections.Generic;
using Common = Scenes.Common;


namespace Scenes.InGame {
	public class ObjectHide {

		public enum HideType {
			kLayer,
			kPosition,
		};

		/// <summary>
		/// Layer given to every object in the subtree while it is hidden.
		/// </summary>
		private const int _kHideLayer = 0;
		/// <summary>
		/// Offset added to the local X position while the object is hidden.
		/// </summary>
		private const int _kPlusX = 5000;

		private UnityEngine.GameObject		_hideObject;
		private UnityEngine.Vector3			_positionOrg;
		private UnityEngine.Vector3			_positionHide;
		private HideType					_hideType;

		private int							_orgLayer;
		private bool						_isHide;

		private UnityEngine.Animator[]		_animation;
		private List<UnityEngine.Animator>	_animationList;
		private int							_animationMax;

		// Texture使用フラグ
		private	bool				_boolTextureUsed;
		
		// KissHeartで使っているので、そちらで切る
		private UITexture[]			_textureList;
		private UISprite[]			_spriteList;

		public ObjectHide(UnityEngine.GameObject obj_, HideType hide_, bool texture_ = false) {

			switch( hide_ )
			{
				// Climbs from the parent until an ancestor with a Camera is found, and saves that
				// ancestor's layer. Restoring later puts the whole subtree on this one layer,
				// whatever layers its objects had before. If no ancestor has a Camera, the walk
				// reaches a null parent and throws.
				case HideType.kLayer:
					// 親を遡り始点となる親を検出
					UnityEngine.GameObject o = obj_.transform.parent.gameObject;

					UnityEngine.Camera cam = null;
					while( ( cam = o.GetComponent< UnityEngine.Camera >() ) == null )
					{
						o = o.transform.parent.gameObject;
					}
					_orgLayer = o.layer;

					// 子オブジェクトもあるので再帰処理で検出
					ReflexiveLayer( obj_, _kHideLayer );
					break;

				case HideType.kPosition:
					// オリジナルポジションとX方向のみ変更
					_positionOrg	= obj_.transform.localPosition;
					// Only X moves: for example, a local position of (10, 20, 0) is hidden at
					// (5010, 20, 0) and restored to (10, 20, 0).
					_positionHide	= new UnityEngine.Vector3( _positionOrg.x + _kPlusX, _positionOrg.y, _positionOrg.z );

					obj_.transform.localPosition = _positionHide;
					break;
			}

			_hideType = hide_;

			// 子オブジェクトにAnimatorがあるかもしれないので再帰処理で探す
			_animationList = new List<UnityEngine.Animator >();
			// Collects every Animator in the subtree, obj_ itself first, depth first, into
			// _animationList.
			ReflexiveAnimatorEnabled( obj_, false );

			_animation		= _animationList.ToArray();
			// The temporary list is dropped once it has been copied. _animationMax caches the
			// array length for AnimatorActive.
			_animationList	= null;
			_animationMax	= _animation.Length;

			_hideObject = obj_;

			// Texture
			_boolTextureUsed = texture_;
			// The texture and sprite arrays exist only when texture_ is true. Every later use
			// checks the same flag, so they are never read while null.
			if( _boolTextureUsed )
			{
				// テクスチャ
				List< UITexture > listTexture = new List< UITexture >();
				this.ReflexiveEnabled< UITexture >( obj_, listTexture );
				_textureList = listTexture.ToArray();

				// スプライト
				List< UISprite > listSprite = new List< UISprite >();
				this.ReflexiveEnabled< UISprite >( obj_, listSprite );
				_spriteList = listSprite.ToArray();
			}

			// 最後にアニメーション無効
			animatorDisable();

			// _isHide was still false when animatorDisable ran just above, so that call did the
			// full hide (components off, position or layer reapplied). This line only restates the
			// result.
			_isHide = true;
		}

		/// <summary>
		/// アニメーション無効
		/// </summary>
		public void animatorDisable( )
		{
			// Acts only while the object is shown; calling it when already hidden changes nothing.
			if( _isHide == false )
			{
				// 状態反映
				AnimatorActive( false );

				// テクスチャ切る
				if( _boolTextureUsed )
				{
					this.MonoBehaviourActive< UITexture >( _textureList, false );
					this.MonoBehaviourActive< UISprite >( _spriteList, false );
				}

				switch( _hideType )
				{
					case HideType.kPosition:
						_hideObject.transform.localPosition = _positionHide;
						break;
					case HideType.kLayer:
						ReflexiveLayer( _hideObject, _kHideLayer );
						break;
				}

				_isHide = true;
			}
		}

		/// <summary>
		/// アニメーション有効
		/// </summary>
		public void animatorEnable( )
		{
			// Acts only while the object is hidden. It restores the saved position, or the
			// ancestor camera's layer.
			if( _isHide == true ) 
			{
				// 状態反映
				AnimatorActive( true );

				// テクスチャ
				if( _boolTextureUsed )
				{
					this.MonoBehaviourActive< UITexture >( _textureList, true );
					this.MonoBehaviourActive< UISprite >( _spriteList, true );
				}

				switch( _hideType )
				{
					case HideType.kPosition:
						_hideObject.transform.localPosition = _positionOrg;
						break;
					case HideType.kLayer:
						ReflexiveLayer( _hideObject, _orgLayer );
						break;
				}

				_isHide = false;
			}
		}

		#region	ReflexiveLayer

		/// <summary>
		/// Layer再帰処理
		/// </summary>
		/// <param name="obj_"></param>
		/// <param name="layer_"></param>
		private void ReflexiveLayer( UnityEngine.GameObject obj_, int layer_ )
		{
			// スタートを切る
			obj_.layer = layer_;

			// 子供がいれば切る
			if( obj_.transform.childCount > 0 )
			{
				// Depth-first recursion, so the layer is applied to every descendant, not only
				// direct children.
				for( int i = 0; i < obj_.transform.childCount; ++i )
				{
					ReflexiveLayer( obj_.transform.GetChild( i ).gameObject, layer_ );
				}
			}
		}

		#endregion

		#region	ReflexiveActive

		/// <summary>
		/// アクティブ再帰処理
		/// </summary>
		/// <param name="obj_"></param>
		/// <param name="enabled_"></param>
		private void ReflexiveAnimatorEnabled( UnityEngine.GameObject obj_, bool enabled_ )
		{
			// Animationがある場合は保持
			UnityEngine.Animator anim = obj_.GetComponent< UnityEngine.Animator >();
			if( anim != null )
			{
				_animationList.Add( anim );
			}

			// 子供がいれば切る
			if( obj_.transform.childCount > 0 )
			{
				for( int i = 0; i < obj_.transform.childCount; ++i )
				{
					ReflexiveAnimatorEnabled( obj_.transform.GetChild( i ).gameObject, enabled_ );
				}
			}
		}

		/// <summary>
		/// アニメーション再生/停止
		/// </summary>
		/// <param name="active_"></param>
		private void AnimatorActive( bool active_ )
		{
			// Uses the array captured at construction, so Animators added to the subtree later are
			// not toggled.
			for( int i = 0; i < _animationMax; ++i )
			{
				_animation[ i ].enabled = active_;
			}
		}

		#endregion

		#region	ReflexiveEnabled

		/// <summary>
		/// Texture等のMonoBehaviour有効/無効化
		/// T = UITexture で競合した為、MonoBehaviourから継承をもらう。
		/// </summary>
		private void MonoBehaviourActive< T >( T[] list_, bool active_ ) where T : UnityEngine.MonoBehaviour
		{
			for( int i = 0, length = list_.Length; i < length; ++i )
			{
				// A ref to the array slot; setting enabled changes the component itself.
				ref T t = ref list_[ i ];
				t.enabled = active_;
			}
		}

		/// <summary>
		/// 検出再帰式
		/// 見つけた時にListで返す
		/// </summary>
		/// <param name="obj_"></param>
		/// <param name="list_"></param>
		/// <typeparam name="T"></typeparam>
		private void ReflexiveEnabled< T >( UnityEngine.GameObject obj_, List< T > list_ ) where T : UnityEngine.Component
		{
			// Collects T from obj_ and all of its descendants, depth first, into list_.
			T t = obj_.GetComponent< T >();
			if( t != null )
			{
				list_.Add( t );
			}

			// 子供がいれば検出
			if( obj_.transform.childCount > 0 )
			{
				for( int i = 0; i < obj_.transform.childCount; ++i )
				{
					this.ReflexiveEnabled( obj_.transform.GetChild( i ).gameObject, list_ );
				}
			}
		}

		#endregion
	}
}
