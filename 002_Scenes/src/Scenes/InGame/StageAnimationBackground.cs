/*
 * Queues one play entry per key/col cue for the color and display animators and leaves the
 * animator speed untouched. key picks the display state In, Out, On or Off, and col picks the
 * color index. play runs the base sequence and returns this controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;

namespace Scenes.InGame {
	//	指定アニメーションプレイスタブ生成
	public class StageAnimationBackground : StageControlloerInheritance , IStageController {

		//	オーバーライド
		public override void add (string param_){
			//	初期化
			base.add(param_);

			//	プレイデータ直接入力
			_list = _playList[_listLimit-1];

			//	パラメーター分離
			string[] params_ = param_.Split('/');

			//	プレイ条件チェック
			if(params_.Length != 2){
				// Anything other than exactly one '/' leaves the appended entry disabled, so play
				// skips it.
				return;
			}

			string key = params_[0];
			string col = params_[1];

			_list.isPlayEnable = true;

			int cIdx = 0;

			int dIdx = 0;

			// -1 fails Play's speed > -1 test, so each animator keeps the speed it already has.
			_list.speed = -1.0f;

			//	再生名整地
			_playNameColor.name.Length = _playNameColor.length;
			_playNameDisp.name.Length = _playNameDisp.length;
			// col is parsed as a whole number, not a single digit, so 12 selects color index 12.
			if(int.TryParse(col,out cIdx)){
				_list.color = _playNameColor.name.Append(Util.padInt2Str(cIdx,2)).ToString();
			}

			if(int.TryParse(key,out dIdx)){

				string wkIdx = string.Empty;
				switch(dIdx){
				case 0:
					wkIdx = _kDispKeyIn;
					break;
				case 1:
					wkIdx = _kDispKeyOut;
					break;
				case 2:
					wkIdx = _kDispKeyOn;
					break;
				case 3:
					wkIdx = _kDispKeyOff;
					break;
				}
				// Key values outside 0 to 3 leave wkIdx empty, so no display name or disp flags
				// are set.
				if(wkIdx != string.Empty){
					_list.disp = _playNameDisp.name.Append(wkIdx).ToString();
					// Every _BG in the built name is removed. With a prefix of Stage_BG_ and key
					// In, the state played is Stage_In.
					_list.disp = _list.disp.Replace("_BG", string.Empty);
					SetAnimationKeyDisabled(wkIdx, ref _list);
				}
			}
			
			_playList[_listLimit-1] = _list;
			
		}

		/// <summary>
		/// Returns this rather than the null that the base returns.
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
