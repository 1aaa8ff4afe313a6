/*
 * Builds a queue of play entries from key/speed cues. Each entry names a color state, a display
 * state and a motion state, one digit of the three-digit key for each, and also holds the speed
 * and the disp flags. play then starts the next entry's states and returns this controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Scenes.Common;

namespace Scenes.InGame {
	//	指定アニメーションプレイスタブ生成
	public class StageAnimationSpotLight : StageControlloerInheritance , IStageController {

		//	オーバーライド
		public override void add (string param_){
			//	初期化
			base.add(param_);

			//	プレイデータ直接入力
			_list = _playList[_listLimit-1];

			//	パラメーター分離
			string[] params_ = param_.Split('/');
			string key = params_[0];
			decimal def = 0;

			//	プレイ条件チェック
			if(key.Length != 3 || !decimal.TryParse(params_[1],NumberStyles.Number,CultureInfo.InvariantCulture,out def)){
				// The entry is left as base.add created it, not enabled. The key length is checked
				// first, so a three-character key must also carry a '/' and a speed.
				return;
			}

			_list.isPlayEnable = true;
			string[] keys = new string[3];

			keys[0] = key.Substring(0,1);
			keys[1] = key.Substring(1,1);
			keys[2] = key.Substring(2,1);

			int cIdx = 0;
			int dIdx = 0;
			int mIdx = 0;

			_list.speed = (float)def;

			//	再生名整地
			_playNameColor.name.Length = _playNameColor.length;
			_playNameDisp.name.Length = _playNameDisp.length;
			_playNameMotion.name.Length = _playNameMotion.length;
			// int.TryParse on one character succeeds only for 0 to 9. Any other character leaves
			// that animator's name null, and Play skips null names.
			if(int.TryParse(keys[0],out cIdx)){
				_list.color = _playNameColor.name.Append(Util.padInt2Str(cIdx,2)).ToString();
			}

			if(int.TryParse(keys[1],out dIdx)){
				string wkKey = GetDispKey(dIdx);
				if(wkKey != string.Empty){
					_list.disp = _playNameDisp.name.Append(wkKey).ToString();
					// Each call rewrites all five disp flags, so the flags describe only this
					// entry's key.
					SetAnimationKeyDisabled(wkKey, ref _list);
				}
			}
			
			if(int.TryParse(keys[2],out mIdx)){
				_list.motion = _playNameMotion.name.Append(Util.padInt2Str(mIdx,2)).ToString();
			}

			_playList[_listLimit-1] = _list;
			
		}
		
		/// <summary>
		/// Runs the base sequence and returns this controller instead of the base's null.
		/// </summary>
		public override IStageController play ()
		{
			base.play ();
			return this;
		}
		
		#region オーバーライドしたインターフェイスラッパー
		
		void IStageController.clear ()
		{
			clear ();
		}
		
		Animator IStageController.motion {
			get {
				return motion;
			}
			set {
				motion = value;
			}
		}
		
		Animator IStageController.color {
			get {
				return color;
			}
			set {
				color = value;
			}
		}
		
		Animator IStageController.tex {
			get {
				return tex;
			}
			set {
				tex = value;
			}
		}
		
		Animator IStageController.action {
			get {
				return action;
			}
			set {
				action = value;
			}
		}
		
		Animator IStageController.move {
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
		
		IEnumerator IStageController.ratorDisabled {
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
