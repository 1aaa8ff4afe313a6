namespace Scenes.InGame {
	/// <summary>
	/// Resolves animation state names as the controller name, an underscore and a key, then plays
	/// them from the start on layer 0.
	/// </summary>
	public class ObjectPlayAnimator
	{
		// animationkey type
		public	const int	kIn				= 0;	// In		:入
		public	const int	kOut			= 1;	// Out		:出
		public	const int	kLoop			= 2;	// Loop		:待機
		public	const int	kOn				= 3;	// On		:点灯
		public	const int	kOff			= 4;	// Off		:消灯
		public	const int	kInOut			= 5;	// InOut	:入待機出
		public	const int	kClose			= 6;	// Close	:非表示
		public	const int	kOpen			= 7;	// Open		:表示
		public	const int	kMoveIn			= 8;	// MoveIn	:
		public	const int	kMoveL			= 9;	// MoveL	:
		public	const int	kMoveOut		= 10;	// MoveOut	:
		public	const int	kMoveR			= 11;	// MoveR	:
		public	const int	kDmg			= 12;	// Dmg		:
		public	const int	kAdjust			= 13;	// Adjust	:
		public	const int	kDescription	= 14;	// Description	:
		public	const int	kAin			= 15;	// Ain		:入
		public	const int	kAoff			= 16;	// Aoff		:消灯
		public	const int	kAon			= 17;	// Aon		:点灯
		public	const int	kAOut			= 18;	// AOut		:出
		public	const int	kOnSkill		= 19;	// OnSkill	:スキル発動タイミング
		public	const int	kUp				= 20;	// Up		:ジャックUp
		public	const int	kJackInOut		= 21;	// JackInOut:ジャックInOut(演出用)

		private string[] _playName;
		private string[] _optionalPlayName;
		
		public ObjectPlayAnimator(UnityEngine.Animator anim_,string[] param_ = null)
		{
			string[] key = InGameCommon.getPlayAnimationKeyArray();

			_playName = new string[key.Length];
			
			// Every state name starts with the runtime controller's name followed by an
			// underscore.
			string animName = anim_.runtimeAnimatorController.name + "_";

			// Act_Start_DispのアニメーションがAct_Dispのアニメーションと被るため、
			// Act_Start_DispをAct_Dispに変換する。
			animName = animName.Replace("Act_Start_Disp", "Act_Disp");

			for( int i = 0, num = _playName.Length; i < num; ++i )
			{
				// The k constants index this array, so their order must match the array from
				// getPlayAnimationKeyArray.
				_playName[ i ] = animName + key[ i ];
			}
			
			int optionalNum = param_ == null? 0: param_.Length;

			if(optionalNum > 0)
			{
				_optionalPlayName = new string[optionalNum];
				for(int i = 0; i < optionalNum; ++i)
				{
					_optionalPlayName[i] = animName + param_[i];
				}
			}
			
			this.anim = anim_;
		}

		public UnityEngine.Animator anim {
			get;set;
		}

		public UnityEngine.GameObject obj {
			get
			{
				return this.anim.gameObject;
			}
		}

		public bool isEnd {
			get
			{
				// Checks layer 0 only. A looping state also reaches 1 or more after its first
				// cycle.
				return this.anim.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1.0f;
			}
		}

		/// <summary>
		/// name index animaton
		/// </summary>
		/// <param name="key_"></param>
		public void play( int key_ )
		{
			this.anim.Play( _playName[ key_ ], 0, 0.0f );
		}
		
		/// <summary>
		/// name index animaton
		/// </summary>
		/// <param name="key_"></param>
		public void playOptional(int key_)
		{
			// _optionalPlayName is null when no extra names were passed in, so this throws in that
			// case.
			this.anim.Play( _optionalPlayName[ key_ ], 0, 0.0f );
		}
	}

}
