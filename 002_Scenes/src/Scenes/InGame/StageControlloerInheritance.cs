/*
 * Base for the stage animation controllers: derived add methods parse cues into playList entries,
 * and play replays them one per call. The first add reads each assigned animator's controller name
 * to build the state-name prefixes, so color, tex and motion must be set before it. clear drops
 * the queue, so the next add rebuilds it. Protected helpers map display digits to keys, derive the
 * disp flags from a key and provide coroutines that wait on the tex animator.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

namespace Scenes.InGame {

	//	継承クラス登録用
	public class StageControlloerInheritance {

		/// <summary>
		/// One queued cue: a state name per animator, whether the cue may play, a speed (-1 or
		/// lower keeps the current one) and flags for the display key.
		/// </summary>
		protected struct playList {
			public string color;
			public string disp;
			public string motion;
			public string action;
			public string move;
			public string scale;
			public string rotate;
			public bool isPlayEnable;
			public float speed;
			public bool dispOff;
			public bool dispOut;
			public bool dispInOut;
			public bool dispIn;
			public bool dispOn;
		}
		protected const string _kDispKeyIn = "In";
		protected const string _kDispKeyOut = "Out";
		protected const string _kDispKeyOn = "On";
		protected const string _kDispKeyOff = "Off";
		protected const string _kDispKeyInOut = "InOut";
		protected const string _kDispKeyLoop = "Loop";
		
		protected List<playList> _playList;
		protected playList _list;
		protected int _listLimit;
		protected int _playIdx;

		/// <summary>
		/// A reusable state-name builder. length is the prefix length that the builder is cut back
		/// to before each suffix is appended.
		/// </summary>
		protected struct playNameList {
			public StringBuilder name;
			public int length;

		}
		protected playNameList _playNameColor;
		protected playNameList _playNameDisp;
		protected playNameList _playNameMotion;
		protected playNameList _playNameMove;

		public Animator motion {get;set;}
		public Animator color {get;set;}
		public Animator tex {get;set;}
		public Animator action {get;set;}
		public Animator move {get;set;}
		public ObjectHide hide {get;set;}
		public IEnumerator ratorDisabled {get;set;}

		public bool isRator {get;set;}
		public bool addRator {get;set;}

		public virtual void add(string param_){
			if(_playList == null){
				_playList = new List<playList>();
				_playIdx = -1;

				SetPlayNameList(color,ref _playNameColor);
				SetPlayNameList(tex,ref _playNameDisp);
				SetPlayNameList(motion,ref _playNameMotion);
				subAdd();
			}
			_playList.Add(new playList());
			_listLimit = _playList.Count;
		}

		public virtual IStageController play(){

			// With _playIdx at -1 after the first add and three entries queued, successive calls
			// use entries 0, 1 and 2 and then return here.
			if(_playIdx+1 >= _listLimit){
				return null;
			}

			_list = _playList[_playIdx = _playIdx + 1];

			if(!_list.isPlayEnable){
				return null;
			}

			Play(color, _list.color);
			Play(tex, _list.disp);
			Play(motion, _list.motion);
			subPlay();

			if(hide != null){
				if(_list.dispOff){
					hide.animatorDisable();
				}else{
					hide.animatorEnable();
				}
			}

			return null;
		}

		public void clear(){
			_playList = null;
			_listLimit = 0;
		}

		protected virtual void subAdd(){
		}

		protected virtual void subPlay(){
		}
		
		protected void SetPlayNameList(Animator anim_, ref playNameList list_){
			if(anim_ != null){
				list_.name = new StringBuilder(255);
				// The prefix is the controller name plus an underscore, so a controller named
				// Light gives Light_ and a length of 6.
				list_.length = list_.name.Append(anim_.runtimeAnimatorController.name).Append("_").Length;
			}
		}

		protected void Play(Animator anim_, string playName_){
			if(anim_ != null && !string.IsNullOrEmpty(playName_)){
				anim_.Play(playName_, 0, 0.0f);
				if(_list.speed > -1.0f){
					anim_.speed = _list.speed;
				}
			}
		}

		protected string GetDispKey(int idx_){
			string result = string.Empty;
			switch(idx_){
			case 0:
				result = _kDispKeyIn;
				break;
			case 1:
				result = _kDispKeyOut;
				break;
			case 2:
				result = _kDispKeyOn;
				break;
			case 3:
				result = _kDispKeyOff;
				break;
			case 4:
				result = _kDispKeyInOut;
				break;
			case 5:
				result = _kDispKeyLoop;
				break;
			}
			return result;
		}

		protected IEnumerator RatorDisabledOut(){
			isRator = true;
			// Polls once per frame until the tex animator's layer 0 state completes, with isRator
			// true while it waits.
			while(tex.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f){
				yield return null;
			}
			hide.animatorDisable();
			isRator = false;
		}

		protected IEnumerator RatorDisabledOn(){
			isRator = true;
			tex.enabled = false;

			isRator = false;
			yield break;
		}

		protected IEnumerator RatorDisabledIn(){
			isRator = true;
			while(tex.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f){
				yield return null;
			}
			tex.enabled = false;
			isRator = false;
		}

		protected void SetAnimationKeyDisabled(string key_, ref playList list_){
			// At most one flag ends up true; Loop or an empty key clears all five.
			list_.dispOff = (key_ == _kDispKeyOff)?true:false;
			list_.dispOut = (key_ == _kDispKeyOut)?true:false;
			list_.dispOn = (key_ == _kDispKeyOn)?true:false;
			list_.dispIn = (key_ == _kDispKeyIn)?true:false;
			list_.dispInOut = (key_ == _kDispKeyInOut)?true:false;
		}
	}
}
