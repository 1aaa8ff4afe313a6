/*
 * Dance controller variant that plays each list entry and keeps the last non-empty action and move
 * names with their speed in JackDanceData. Another dancer can then copy them with
 * StageAnimationDance.setDanceAnimation. Setting jackBreak from outside stops further playback.
 */
namespace Scenes.InGame {

	public class StageAnimationJack : StageControlloerDanceInheritance 
	{
		/// <summary>
		/// ジャック用データ
		/// </summary>
		public struct JackDanceData {

			public string		name;
			public float		speed;
			private UnityEngine.Animator _anim;

			public JackDanceData( UnityEngine.Animator anim_ )
			{
				_anim	= anim_;

				name	= string.Empty;
				speed	= 0.0f;
			}

			/// <summary>
			/// Read live from the bound animator's layer 0 on every access, not stored.
			/// </summary>
			public float times
			{
				get
				{
					return _anim.GetCurrentAnimatorStateInfo( 0 ).normalizedTime;
				}
			}
		}

		private JackDanceData			_jdAction;
		private JackDanceData			_jdMove;

		public StageAnimationJack()
		{

		}

		/// <summary>
		/// JackDanceData is a struct, so this returns a copy.
		/// </summary>
		public JackDanceData jdAction
		{
			get
			{
				return _jdAction;
			}
		}

		public JackDanceData jdMove
		{
			get
			{
				return _jdMove;
			}
		}

		public bool jackBreak {

			get;set;

		}

		/// <summary>
		/// The data structs can only bind the animators once the base setup has run.
		/// </summary>
		protected override void subAdd()
		{
			base.subAdd();

			_jdAction	= new JackDanceData( action );
			_jdMove		= new JackDanceData( move );

			// 外部から切る
			jackBreak = false;
		}

		public override IStageController play()
		{
			// While jackBreak is true, play neither advances the index nor plays anything.
			if( jackBreak == true )
			{
				return null;
			}

			if( _playIdx + 1 >= this._listLimit )
			{
				return null;
			}

			_list = _playList[ ++_playIdx ];

			// 実行
			Play( action, _list.action );
			Play( move, _list.move );

			// データパック
			SetAnimationData( ref _jdAction, _list.action, _list.speed );
			SetAnimationData( ref _jdMove, _list.move, _list.speed );

			return null;
		}

		/// <summary>
		/// アニメーションデータ設定
		/// </summary>
		/// <param name="jd_"></param>
		/// <param name="name_"></param>
		/// <param name="speed_"></param>
		private void SetAnimationData( ref JackDanceData jd_, string name_, float speed_ )
		{
			// Empty names leave the previous values in place, so the data always holds the last
			// animation actually started.
			if( string.IsNullOrEmpty( name_ ) == false )
			{
				jd_.name	= name_;
				jd_.speed	= speed_;
			}
		}
	}
}
