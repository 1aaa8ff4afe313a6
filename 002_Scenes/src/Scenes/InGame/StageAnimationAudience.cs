/*
 * Parses each key/speed cue into one queued play entry for the color, display and motion
 * animators, which base.play later fires in order. The three-digit key picks one state per
 * animator, with the display digit going through a fixed table. subInit puts all three animators
 * back on their starting states at speed 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Scenes.Common;

namespace Scenes.InGame {
	//	指定アニメーションプレイスタブ生成
	public class StageAnimationAudience : StageControlloerInheritance , IStageController {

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
				// If the key is not three characters or the speed does not parse, the entry that
				// base.add appended keeps its defaults, with isPlayEnable false, so play skips it.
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
			// The builders were cut back to their prefix lengths just above, so each Append gives
			// the prefix plus the suffix. A non-digit character leaves that name null, and Play
			// then skips that animator.
			if(int.TryParse(keys[0],out cIdx)){
				_list.color = _playNameColor.name.Append(Util.padInt2Str(cIdx,2)).ToString();
			}

			if(int.TryParse(keys[1],out dIdx)){

				int wkIdx = 0;
				// Display digits 0 to 5 map to indexes 0, 1, 10, 11, 20 and 21. For example, key
				// 120 takes color index 1, display index 10 and motion index 0.
				switch(dIdx){
				case 0:
					wkIdx = 0;break;
				case 1:
					wkIdx = 1;break;
				case 2:
					wkIdx = 10;break;
				case 3:
					wkIdx = 11;break;
				case 4:
					wkIdx = 20;break;
				case 5:
					wkIdx = 21;break;
				default:
					// Returning here skips the write-back below, so the stored entry keeps its
					// defaults and is never played.
					return;
				}

				_list.disp = _playNameDisp.name.Append(Util.padInt2Str(wkIdx,2)).ToString();
			}

			if(int.TryParse(keys[2],out mIdx)){
				_list.motion = _playNameMotion.name.Append(Util.padInt2Str(mIdx,2)).ToString();
			}

			// _list is a struct copy, and only this store makes the changes visible to play.
			_playList[_listLimit-1] = _list;

		}

		//	サブ初期化
		public void subInit(){
			// The color prefix is built on the first add, and only when the color animator was
			// set; until then this does nothing.
			if(_playNameColor.name == null){
				return;
			}

			_playNameColor.name.Length = _playNameColor.length;
			_playNameDisp.name.Length = _playNameDisp.length;
			_playNameMotion.name.Length = _playNameMotion.length;
			color.Play(_playNameColor.name.Append("00").ToString(), 0, 0.0f);
			color.speed = 1.0f;
			tex.Play(_playNameDisp.name.Append("10").ToString(), 0, 0.0f);
			tex.speed = 1.0f;
			motion.Play(_playNameMotion.name.Append("00").ToString(), 0, 0.0f);
			motion.speed = 1.0f;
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
