/*
 * Owns the SD object used in the kiss performance. init places the SD under the object named by
 * link at y 5000, binds its move and action animators, attaches a heart effect and leaves the
 * animators stopped. add stores kiss materials. kissMove reparents the SD, applies a material,
 * plays Action_01 and starts the animators. isEnd reports completion, and kissActive toggles the
 * heart effect.
 */
using Common = Scenes.Common;


namespace Scenes.InGame {

	public class StageAnimationKiss
	{
		private class KissObject
		{
			public	UnityEngine.Texture	tex;
			public	string				name;
		}

		private	const	string		_kKissAnimationName = "Action_01";

		// Y座標での調整
		private	UnityEngine.GameObject		_sd;

		private UnityEngine.Material	_mat;

		private	UnityEngine.GameObject		_kissObject;
		private UnityEngine.MeshRenderer[] _mesh;

		private	UnityEngine.Animator	_move;
		private	UnityEngine.Animator	_action;

		private	UnityEngine.MeshRenderer	_pose1;
		private	UnityEngine.MeshRenderer	_pose3;

		private UnityEngine.Material[] _list;

		public StageAnimationKiss(UnityEngine.Material mat_)
		{
			// Six material slots, filled by add.
			_list = new UnityEngine.Material[ 6 ];
		}

		/// <summary>
		/// Path given to GameObject.Find in init; it must be set before init is called.
		/// </summary>
		public string link {
			get;
			set;
		}

		public UnityEngine.Animator move {
			get
			{
				return _move;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="sd_"></param>
		public void init( UnityEngine.GameObject sd_ )
		{
			// ParentLinkで組む
			this._sd = NGUITools.AddChild( UnityEngine.GameObject.Find( this.link ), sd_ );

			UnityEngine.Vector3 vec3 = UnityEngine.Vector3.zero;
			// The SD stays 5000 units up in local Y until kissMove sets it to zero under its new
			// parent.
			vec3.Set( 0.0f, 5000.0f, 0.0f );

			this._sd.transform.localPosition = vec3;

			// バインド
			this._move = Common.Util.getChildComp< UnityEngine.Animator >( this._sd, "Ctrl_Move" );
			this._action = Common.Util.getChildComp< UnityEngine.Animator >( this._move.gameObject, "Ctrl_Action" );

			// パーティクル類はここで生成
			UnityEngine.GameObject link = Common.Util.getChild( this._move.gameObject, "Link_Effect" );
			// Loads the heart effect prefab from Resources and places it under Link_Effect at unit
			// scale and zero local position.
			UnityEngine.GameObject act = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "Data/Effect/InGame/InGame_Heart" ) );
			act.transform.parent = link.transform;
			act.transform.localScale = new UnityEngine.Vector3( 1.0f, 1.0f, 1.0f );
			act.transform.localPosition = new UnityEngine.Vector3( 0.0f, 0.0f, 0.0f );

			_mesh = new UnityEngine.MeshRenderer[ 2 ];
			string link_key = "Ctrl_Move/Ctrl_Action/Pose";	// 決め打ち

			// Only the Pose1 and Pose3 renderers receive kiss materials.
			_mesh[ 0 ] = Common.Util.getChildComp< UnityEngine.MeshRenderer >( this._sd, link_key + "1" );
			_mesh[ 1 ] = Common.Util.getChildComp< UnityEngine.MeshRenderer >( this._sd, link_key + "3" );

			// ハートのエフェクトを保持
			_kissObject = act;

			// 停止しておく
			_move.enabled = false;
			_action.enabled = false;

			// init ends with the heart effect active.
			kissActive( true );
		}

		/// <summary>
		/// キスのマテリアルを追加
		/// </summary>
		/// <param name="mat_"></param>
		/// <param name="idx_"></param>
		public void add(UnityEngine.Material	mat_, int idx_)
		{
			// idx_ is 1-based here: add(mat, 1) fills slot 0, so valid values are 1 to 6.
			_list [ idx_ - 1 ] = mat_;
		}

		/// <summary>
		/// キスダンスのアニメーション切り替え開始
		/// </summary>
		public void kissMove( UnityEngine.Transform parent_, int idx_ )
		{
			// 親を変える
			this._sd.transform.parent = parent_;
			this._sd.transform.localPosition = UnityEngine.Vector3.zero;

			// テクスチャ
			for( int i = 0; i < _mesh.Length; ++i )
			{
				// idx_ is used directly as the array index here, so the valid range is 0 to 5.
				_mesh[ i ].material = _list [ idx_ ];
			}

			// アニメーション
			_action.Play( _kKissAnimationName, 0, 0.0f );

			_move.enabled = true;
			_action.enabled = true;
		}

		/// <summary>
		/// キス切り替え継続中
		/// </summary>
		/// <returns></returns>
		public bool isEnd()
		{
			// True once layer 0 of the action animator reaches normalized time 1.0. Callers poll
			// it each frame.
			return _action.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1.0f;
		}

		public void kissActive( bool act_ )
		{
			this._kissObject.SetActive( act_ );
		}
	}

}
