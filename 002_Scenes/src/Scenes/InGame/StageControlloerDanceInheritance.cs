/*
 * Base class for dance controllers. subAdd builds the table that maps numeric action codes to
 * animation names, prepares the "Move_" name prefix and resets kiss state. add parses
 * "move/action/speed" parameters into play list entries. Subclasses use _kissRun, _vec3, _bulider
 * and _moveSpeed for the kiss performance.
 */
using System.Collections.Generic;
using Common = Scenes.Common;
using System.Text;
using System.Globalization;

namespace Scenes.InGame {

	public class StageControlloerDanceInheritance : StageControlloerInheritance , IStageController
	{
		public struct kissStruct {
			public UnityEngine.GameObject obj;
			public UnityEngine.Vector3	vec3;
		}

		/// <summary>
		/// Vertical offset StageAnimationDance applies to the main and partner objects during a
		/// kiss.
		/// </summary>
		public const	int		kMovePoint	= 1750;

		protected 		Dictionary< int, string > _actionList;

		// キスで使用するアニメーション
		protected	string			_kissAnimationName;
		protected	bool			_kissRun;
		protected const		string	_kAnimationMove		= "Move";
		
		// キス演出のオブジェクト調整で使用
		protected	UnityEngine.Vector3			_vec3;
		protected System.Text.StringBuilder				_bulider;

		// アニメーションスピード
		protected float					_moveSpeed;

		public StageControlloerDanceInheritance()
		{

		}

		/// <summary>
		/// パラメータ追加
		/// </summary>
		/// <param name="param_"></param>
		public override void add(string param_)
		{
			base.add(param_);

			_list = _playList[_listLimit - 1];
			string[] add = param_.Split('/');
			string opt = add[0];

			decimal dt = new decimal(0);
			// Entries need exactly three parts. Any other count leaves the entry as base.add made
			// it, and it is not marked playable.
			if (add.Length != 3) {
				return;
			}

			_list.isPlayEnable = true;
			// A speed that does not parse becomes -1.
			if (!decimal.TryParse(add[2], NumberStyles.Number, CultureInfo.InvariantCulture, out dt)) {
				dt = new decimal(-1);
			}
			_list.speed = (float)dt;

			_playNameMove.name.Length = _playNameMove.length;

			int num = 0;
			// For example, "5/20/1.0" gives move "Move_" plus padInt2Str(5, 2), action
			// _actionList[20], which is Dance_07, and speed 1.0.
			if (int.TryParse(add[0], out num)) {
				_list.move = _playNameMove.name.Append (Common.Util.padInt2Str(num, 2)).ToString();
			}

			if (int.TryParse(add[1], out num)) {
				// A code missing from the table makes the Dictionary indexer throw
				// KeyNotFoundException.
				_list.action = _actionList [num];
			}

			_playList [_listLimit - 1] = _list;
		}

		protected override void subAdd() {
			_actionList = new Dictionary< int, string >();

			string act = "Action_";
			// Names are numbered by position in each array, not by code: 1 and 2 give Action_01
			// and Action_02, 7 gives Wait_01, 10 to 19 give Change_01 to Change_10, and the 30
			// dance codes give Dance_01 to Dance_30 in order.
			int[] actionTag = { 1, 2 };
			for (int i = 0; i < actionTag.Length; ++i) {
				_actionList.Add (actionTag[i], act + (i + 1).ToString("00"));
			}

			string dance = "Dance_";
			int[] tag = { 3, 4, 5, 6, 8, 9, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43 };
			for (int i = 0; i < tag.Length; ++i) {
				_actionList.Add (tag [i], dance + (i + 1).ToString ("00"));
			}

			string wait = "Wait_";
			int[] waitTag = { 7 };
			for (int i = 0; i < waitTag.Length; ++i) {
				_actionList.Add (waitTag [i], wait + (i + 1).ToString ("00"));
			}

			string change = "Change_";
			int[] changeTag = { 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 };
			for (int i = 0; i < changeTag.Length; ++i) {
				_actionList.Add (changeTag [i], change + (i + 1).ToString ("00"));
			}

			_playNameMove.name = new StringBuilder(255);
			// Stores the prefix length, 5 for "Move_", so add can cut the builder back before
			// appending each number.
			_playNameMove.length = _playNameMove.name.Append(_kAnimationMove).Append("_").Length;

			// キスの開始に流用するアニメーションを格納
			_kissAnimationName = _actionList[ 1 ];

			// キス演出オフ
			_kissRun = false;

			// Holds the most recent move name for StageAnimationDance's kiss handling.
			_bulider = new StringBuilder(30);
		}

		/// <summary>
		/// The explicit IStageController members forward to the inherited fields and methods.
		/// </summary>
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
	}

}
