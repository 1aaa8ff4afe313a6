/*
 * Dance stage controller that steps through its play list and can run a kiss performance alongside
 * it. playKiss moves the main and partner objects apart vertically and hands control to a
 * StageAnimationKiss. isEndKissThrow must then be polled until it returns true, which puts both
 * objects back. play keeps the latest non-empty move name and speed so the kiss animator can pick
 * up the same move at the dancer's current point.
 */
using Common = Scenes.Common;

namespace Scenes.InGame {

	public class StageAnimationDance : StageControlloerDanceInheritance 
	{

		private UnityEngine.MeshRenderer[] _mesh;

		public StageAnimationDance()
		{

		}

		public kissStruct kissMain {
			get;set;
		}

		public kissStruct kissSub {
			get;set;
		}

		public int idx {
			get;set;
		}

		public StageAnimationKiss kiss {
			get;set;
		}

		public override IStageController play()
		{
			// _playIdx is pre-incremented, so when the next index would reach _listLimit, nothing
			// plays and null is returned.
			if (_playIdx + 1 >= this._listLimit) {
				return null;
			}

			_list = _playList[++_playIdx];

			Play( action, _list.action );
			Play( move, _list.move );

			// SD振り時の位置補正のために退避
			if( string.IsNullOrEmpty( _list.move ) == false )
			{
				// The builder is cleared and refilled, not replaced, and always holds the most
				// recent non-empty move name.
				_bulider.Remove(0, _bulider.Length);
				_bulider.Append( _list.move );
				_moveSpeed = _list.speed;

				if( _kissRun == true )
				{
					// While a kiss is running, the kiss animator follows each new move as well.
					Play( kiss.move, _list.move );
				}
			}

			return null;
		}

		public void playKiss()
		{
			_kissRun = true;

			KissMovePosition( true );
		}

		public bool isEndKissThrow()
		{
			if( _kissRun == true )
			{
				if( kiss.isEnd() == true )
				{
					_kissRun = false;

					KissMovePosition( false );
				}
			}

			// Returns true when no kiss is running, including when playKiss was never called.
			return !_kissRun;
		}

		/// <summary>
		/// 必要がないアニメーション/非表示を切る
		/// </summary>
		public void setSdDisable()
		{
			action.enabled			= false;
			move.enabled			= false;

			if( _mesh != null)
			{
				for( int i = 0; i < _mesh.Length; ++i )
				{
					_mesh[ i ].enabled = false;
				}
			}
		}

		/// <summary>
		/// ジャックのダンスオブジェクトアニメーション設定
		/// </summary>
		/// <param name="anim_"></param>
		/// <param name="jd_"></param>
		public void setDanceAnimation( UnityEngine.Animator anim_, StageAnimationJack.JackDanceData jd_ )
		{
			anim_.Play( jd_.name, 0, jd_.times );
			anim_.speed = jd_.speed;
		}

		protected override void subAdd() {
			base.subAdd();
			// Four pose renderers found under the action object by "Pose" plus
			// Common.Util.padInt2Str(i, 1), for i from 1 to 4.
			_mesh = new UnityEngine.MeshRenderer[ 4 ];	// 増えたので4

			for (int i = 1; i <= _mesh.Length; ++i) {
				_mesh[i-1] = Common.Util.getChildComp<UnityEngine.MeshRenderer> (action.gameObject, "Pose" + Common.Util.padInt2Str (i, 1));
			}
		}
		
		/// <summary>
		/// キス演出で使用するオブジェクト位置切り替え
		/// </summary>
		/// <param name="move_"></param>
		private void KissMovePosition( bool move_ )
		{
			if( move_ == true )
			{
				// 自分側を上下に配置切り替え
				_vec3.Set( kissMain.vec3.x, kissMain.vec3.y + kMovePoint, kissMain.vec3.z );
				// The main object moves up by kMovePoint and the partner moves down by it; for
				// example, base y values of 0 become 1750 and -1750.
				kissMain.obj.transform.localPosition = _vec3;

				// 相手側を上下に配置切り替え
				_vec3.Set( kissSub.vec3.x, kissSub.vec3.y - kMovePoint, kissSub.vec3.z );
				kissSub.obj.transform.localPosition = _vec3;

				// SDはKissをキスオブジェクト配下に変更
				kiss.kissMove( kissSub.obj.transform, idx );

				// Starts the kiss move animation on the stored move name at the dancer's current
				// normalized time and speed, so both run in step.
				if( InGame.isSDAnimationEnabled() == true )
				{
					kiss.move.Play( _bulider.ToString(), 0, move.GetCurrentAnimatorStateInfo( 0 ).normalizedTime );
					kiss.move.speed = _moveSpeed;
				}
					
				kiss.kissActive( true );
			}
			else
			{
				// 自分は元に戻す
				kissMain.obj.transform.localPosition = kissMain.vec3;

				// 相手側は元に戻す
				kissSub.obj.transform.localPosition = kissSub.vec3;

				// Restores the saved base positions and switches the heart effect off.
				kiss.kissActive( false );
			}
		}
	}

}
