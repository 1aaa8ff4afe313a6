/*
 * Monitor stage controller that adds scale and rotate animators to the base controller. add parses
 * a parameter of the form "ccccc/speed": five single-digit fields for color, display, motion,
 * scale and rotate, then a decimal speed. It turns each field into an animation name by appending
 * the padded digit to a prefix. play runs the base playback, then updates this monitor's tracking
 * in scl by its index. The explicit IStageController members forward to the inherited ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Scenes.InGame {

	public class StageAnimationMonitor : StageControlloerInheritance , IStageController
	{
		private playNameList	_playNameScale;
		private playNameList	_playNameRotate;
		private int			_sclIdx;

		public StageAnimationMonitor()
		{

		}
		public UnityEngine.Animator scale {
			get;set;
		}

		public UnityEngine.Animator rotate {
			get;set;
		}

		public StageControllerMonitor scl {
			get;set;
		}
		/// <summary>
		/// add param
		/// </summary>
		/// <param name="param_"></param>
		public override void add(string param_)
		{
			base.add( param_ );

			// base.add has just appended an entry; it is edited here and stored back at the end.
			_list	= _playList[ _listLimit - 1 ];

			string[] add = param_.Split( '/' );
			string opt = add[ 0 ];

			decimal dt = new decimal( 0 );

			// Any first part that is not five characters, or a speed that does not parse, returns
			// early. The entry then stays as base.add left it, with isPlayEnable untouched.
			if( opt.Length != 5 )
			{
				return;
			}

			if( decimal.TryParse( add[ 1 ], NumberStyles.Number, CultureInfo.InvariantCulture, out dt ) == false )
			{
				return;
			}

			string RANGE_COLOR		= opt.Substring( 0, 1 );
			string RANGE_DISP		= opt.Substring( 1, 1 );
			string RANGE_MOTION		= opt.Substring( 2, 1 );
			string RANGE_SCALE		= opt.Substring( 3, 1 );
			string RANGE_ROTATE		= opt.Substring( 4, 1 );

			_list.isPlayEnable	= true;

			int color			= 0;
			int disp			= 0;
			int motion			= 0;
			int scale			= 0;
			int rotate			= 0;

			// For example, "12345/1.5" gives color 1, disp 2, motion 3, scale 4, rotate 5 and
			// speed 1.5.
			_list.speed			= (float)dt;

			// アニメーターで再生するもの
			if( this.color != null )
			{
				// 配置オフセットずらす
				_playNameColor.name.Length = _playNameColor.length;

				// The shared name builder was just cut back to its saved prefix length, so each
				// entry appends its suffix to a clean prefix rather than to the previous name.
				if( int.TryParse( RANGE_COLOR, out color ) == true )
				{
					_list.color = _playNameColor.name.Append( Common.Util.padInt2Str( color, 2 ) ).ToString();
				}
			}

			if( this.tex != null )
			{
				// 配置オフセットずらす
				_playNameDisp.name.Length = _playNameDisp.length;

				if( int.TryParse( RANGE_DISP, out disp ) == true )
				{
					string val = GetDispKey( disp );

					// An empty key from GetDispKey leaves disp unset for this entry.
					if( val != string.Empty )
					{
						_list.disp = _playNameDisp.name.Append( val ).ToString();

						SetAnimationKeyDisabled( val, ref _list );
					}
				}
			}

			if( this.motion != null )
			{
				// 配置オフセットずらす
				_playNameMotion.name.Length = _playNameMotion.length;

				if( int.TryParse( RANGE_MOTION, out motion ) == true )
				{
					_list.motion = _playNameMotion.name.Append( Common.Util.padInt2Str( motion, 2 ) ).ToString();
				}
			}

			// アニメーターで再生するもの
			if( this.scale != null )
			{
				// 配置オフセットずらす
				_playNameScale.name.Length = _playNameScale.length;

				if( int.TryParse( RANGE_SCALE, out scale ) == true )
				{
					_list.scale = _playNameScale.name.Append( Common.Util.padInt2Str( scale, 2 ) ).ToString();
				}
			}

			// アニメーターで再生するもの
			if( this.rotate != null )
			{
				// 配置オフセットずらす
				_playNameRotate.name.Length = _playNameRotate.length;

				if( int.TryParse( RANGE_ROTATE, out rotate ) == true )
				{
					_list.rotate = _playNameRotate.name.Append( Common.Util.padInt2Str( rotate, 2 ) ).ToString();
				}
			}

			// 変更を反映
			_playList[ _listLimit - 1 ] = _list;
		}

		#region implement

		public override IStageController play()
		{
			bool ENABLE = true;

			base.play();

			// モニターオフは表示処理後にする
			if( _list.dispOut == true )
			{
				// Monitoring is added only after the base display processing, for entries marked
				// dispOut.
				scl.addMonitoring( _sclIdx );
			}
			// 表示切り替え時はモニター状態を反映
			else if( _list.dispIn == true || _list.dispOn == true || _list.dispOff == true )
			{
				// The monitor animation stays active unless the entry is dispOff, and the monitor
				// is then removed from monitoring.
				scl.animationActive( _sclIdx, !( _list.dispOff == ENABLE ) );

				// モニター対象から外す
				scl.deleteMonitring( _sclIdx );
			}
			// Unlike the dance controllers, this returns itself rather than null.
			return this;
		}

		protected override void subAdd() {
			SetPlayNameList( scale, ref _playNameScale );
			SetPlayNameList( rotate, ref _playNameRotate );

			// The index is looked up by the tex animator's GameObject, so tex and scl must be set
			// before subAdd runs.
			_sclIdx = scl.getIndex (tex.gameObject);
		}

		protected override void subPlay() {
			Play (scale,  _list.scale);
			Play (rotate, _list.rotate);
		}


		void IStageController.clear() {
			clear ();
		}

		UnityEngine.Animator IStageController.motion {
			get {
				return motion;
			}
			set {
				motion = value;
			}
		}

		UnityEngine.Animator IStageController.color {
			get {
				return color;
			}
			set {
				color = value;
			}
		}

		UnityEngine.Animator IStageController.tex {
			get {
				return tex;
			}
			set {
				tex = value;
			}
		}

		UnityEngine.Animator IStageController.action {
			get {
				return action;
			}
			set {
				action = value;
			}
		}

		UnityEngine.Animator IStageController.move {
			get {
				return move;
			}
			set {
				move = value;
			}
		}

		ObjectHide IStageController.hide {
			get {
				return hide;
			}
			set {
				hide = value;
			}
		}
		System.Collections.IEnumerator IStageController.ratorDisabled {
			get {
				return ratorDisabled;
			}
			set {
				ratorDisabled = value;
			}
		}
		bool IStageController.addRator {
			get {
				return addRator;
			}
			set {
				addRator = value;
			}
		}
		bool IStageController.isRator {
			get {
				return isRator;
			}
			set {
				isRator = value;
			}
		}

		#endregion
	}

}
