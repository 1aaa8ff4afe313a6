/*
 * Queues on/off cues for one ParticleSystem instead of animator entries. add records one flag per
 * cue, and each play call takes the next flag, restarting the system when the flag is on and
 * setting its GameObject active to match. play returns null in every case.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scenes.Common;

namespace Scenes.InGame {
	//	指定アニメーションプレイスタブ生成
	public class StageAnimationParticleEffect : StageControlloerInheritance , IStageController {

		public ParticleSystem particle {get;set;}

		private List<bool> _activeList;
		private int _activeIdx;
		private int _activeLimit;

		//	オーバーライド
		public override void add (string param_){
			// The base add is not called, so no animator entry or name prefix is built. The index
			// starts at -1 so that the first play reads entry 0.
			if(_activeList == null){
				_activeList = new List<bool>();
				_activeIdx = -1;
			}

			// Only the exact string 0 switches the effect off; any other text, even an empty one,
			// switches it on.
			_activeList.Add(param_=="0"?false:true);
			_activeLimit = _activeList.Count;
		}
		
		public override IStageController play ()
		{
			// Once every cue has been played, this does nothing.
			if(_activeIdx+1 >= _activeLimit){
				return null;
			}

			bool flag = _activeList[_activeIdx = _activeIdx + 1];
			if(flag) {
				particle.Play();
			}
			particle.transform.gameObject.SetActive(flag);

			return null;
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
