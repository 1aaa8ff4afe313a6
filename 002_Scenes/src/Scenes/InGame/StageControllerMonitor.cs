/*
 * Tracks UI widgets that carry animators, holding each one near-invisible with its animators off
 * until it is asked to play. Callers register objects with add, look up an index with getIndex,
 * switch animators with animationActive and watch an index with addMonitoring. update, called each
 * frame, switches off and stops watching any object whose own animator has reached the end of its
 * layer 0 state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenes.InGame
{
	//	背景やムービーの状態監視管理クラス
	public class StageControllerMonitor {

		//	Widget情報クラス
		private class StageControllerMonitorData  {
			public GameObject obj{get; private set;}
			/// <summary>
			/// normalizedTime reaches 1 at the end of the first pass and keeps rising on looping
			/// states, so a looping state counts as ended after one loop.
			/// </summary>
			public bool isEnd{get{
					return (_disp.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f);
				}}
			private Animator[] _list;
			private UIWidget _widget;
			private Animator _disp;
			public StageControllerMonitorData(GameObject obj_){
				_widget = obj_.GetComponent<UIWidget>();
				_widget.alpha = _kDefaultAlpha;
				_list = obj_.GetComponentsInChildren<Animator>();
				animatorActive(false);
				obj = obj_;
				_disp = obj.GetComponent<Animator>();
			}
			public void animatorActive(bool active_){
				for(int i = 0; i < _list.Length; i++){
					_list[i].enabled = active_;
				}
				if(!active_){
					_widget.alpha = _kDefaultAlpha;
				}
			}
		}

		private const float _kDefaultAlpha = 0.002f;
		private List<StageControllerMonitorData> _list;
		private List<StageControllerMonitorData> _monitring;

		//	コンストラクタ
		public StageControllerMonitor(){
			_list = new List<StageControllerMonitorData>();
			_monitring = new List<StageControllerMonitorData>();
		}

		//	Widgetタスク登録
		public void add(GameObject obj_){
			_list.Add(new StageControllerMonitorData(obj_));
		}

		//	同一Widgetリストインデックス取得
		public int getIndex(GameObject obj_){
			int index = -1;
			for(int i = 0; i < _list.Count; i++){
				if(_list[i].obj.Equals(obj_)){
					index = i;
					break;
				}
			}
			return index;
		}

		//	監視登録
		public void addMonitoring(int idx_){
			_monitring.Add(_list[idx_]);
		}

		//	アニメーション起動/一時停止
		public void animationActive(int idx_, bool active_){
			_list[idx_].animatorActive(active_);
		}

		//	監視リストから削除
		public void deleteMonitring(int idx_){
			if(_monitring.Count > 0){
				_monitring.Remove(_list[idx_]);
			}
		}

		//	毎フレーム状態判定
		public void update(){
			for(int i = 0; i < _monitring.Count; i++){
				if(_monitring[i].isEnd){
					_monitring[i].animatorActive(false);
					_monitring.RemoveAt(i);
					// Step back so that the element shifted into slot i is not skipped.
					i--;
				}
			}
		}
	
	}

}
