using UnityEngine;

namespace Scenes.Common {
	/// <summary>
	/// Counts down to stamina recovery, one LP at a time, until the rank maximum, and exposes the
	/// time left as minutes and seconds. All of its state is static through _instance.
	/// </summary>
	public class LpManager : MonoBehaviour {

		private static LpManager	_instance;
		private bool				_active;
		private ushort				_recoveryScond;
		private ushort				_appendSecond;
		private long				_startTime;
		private ushort				_minutes;
		private ushort				_second;

		public LpManager(){}
		static LpManager() {}

		private void Awake() {
			PrideRia.Sys.Log("Awake:LpManager");
			if (_instance == null){
				_instance = this;
				_instance._active = false;
				_instance._appendSecond = 0;
				_instance._recoveryScond = 0;
				_instance._minutes = 0;
				_instance._second = 0;
			}
		}

		private void Start () {
		}

		private void Update () {
			if (DataManager.basicInfoData == null) {
				return;
			}
			if(_instance._active == true){ /* 回復カウント中 */
				// virtualNowTime is divided by 1000 here, so it is in milliseconds. The elapsed
				// seconds are cast to ushort, which wraps after 65535 seconds.
				_instance._appendSecond = (ushort)((TimeManager.virtualNowTime() - _instance._startTime)/1000); /* 経過時間 */
				if (_instance._recoveryScond <= _instance._appendSecond) { /* 1LP回復 */
					// Caps elapsed at the interval so that the remaining time computed below
					// becomes 0 rather than wrapping negative.
					_instance._appendSecond = _instance._recoveryScond; /* 秒:0設定 */
					if (DataManager.userStatus.lp < DataManager.rankStatus(0).lp_max) { /* 回復中 */
						DataManager.userStatus.lp += 1; /* LP加算 */
						if (DataManager.userStatus.lp == DataManager.rankStatus(0).lp_max) { /* 全快回復 */
							_instance._active = false;
						} else {
							// After the first LP, each further LP waits the full lp_recovery_time,
							// while the first wait used lp_next_recovery_time.
							_instance._recoveryScond = DataManager.userStatus.lp_recovery_time; /* 秒設定 */
							_instance._startTime = TimeManager.virtualNowTime(); /* 時間記録 */
						}
					} else { /* 何かの間違いで最大値を超えていたとき */
						_instance._active = false;
					}
				}
				// This never goes below zero: the branch above sets elapsed equal to the interval
				// whenever it would pass it.
				ushort sec = (ushort)(_instance._recoveryScond - _instance._appendSecond);
				TimeSet(sec); /* 残り時間算出 */
			}
		}

		private static void TimeSet(ushort time_) {
			_instance._minutes = (ushort)(time_ / 60);
			_instance._second = (ushort)(time_ % 60);
		}

		/// <summary>
		/// Does nothing when LP is already at the maximum or the data is not loaded. Otherwise it
		/// starts a countdown from the server's time to the next LP.
		/// </summary>
		public static void recoveryStart() {
			if(DataManager.lowFrequencyData == null ){
				return;
			}
			/* LP増加対応 */
			if(DataManager.userStatus.lp == DataManager.rankStatus(0).lp_max){ /* 最大なら回復しない */
				return;
			}
			_instance._active		= true;
			_instance._recoveryScond= DataManager.userStatus.lp_next_recovery_time;
			_instance._startTime	= TimeManager.virtualNowTime();

			TimeSet(_instance._recoveryScond); /* 残り時間 */
		}

		/// <summary>
		/// Catches up after a pause. If the wait has not run out, it shortens the remaining
		/// interval. Otherwise it grants one LP for the pending tick plus one for each full
		/// interval, and counts the new countdown from the leftover. For example, with a pending
		/// 30 s, a 300 s interval and 700 s elapsed: 670 s remain after the tick, giving 1 + 2 = 3
		/// LP, and 70 s into the next interval the next LP is 230 s away.
		/// </summary>
		public static void recoveryReStart() {
			uint sec = (uint)((TimeManager.virtualNowTime() - _instance._startTime)/1000);
			if(_instance._recoveryScond > sec){
				_instance._active = true;
				_instance._recoveryScond -= (ushort)sec;
				_instance._startTime = TimeManager.virtualNowTime();
			}else{
				ushort recovery = 0;
 				sec -= _instance._recoveryScond;
				recovery += 1; /* 残り時間分を加算 */
				ushort recoveryNum = (ushort)(sec / DataManager.userStatus.lp_recovery_time); /* 加算する回数 */
				recovery += recoveryNum;	/* 加算回復 */
				DataManager.userStatus.lp += recovery;
				// The bulk grant can overshoot, so LP is clamped to the maximum and the countdown
				// stops.
				if(DataManager.userStatus.lp >= DataManager.rankStatus(0).lp_max){ /* 回復最大 */
					DataManager.userStatus.lp = DataManager.rankStatus(0).lp_max;
					_instance._active = false;
				}else{	/* 回復続き */
					sec -= (uint)(DataManager.userStatus.lp_recovery_time * recoveryNum); /* 残り時間回避 */
					_instance._active = true;

					_instance._recoveryScond= (ushort)(DataManager.userStatus.lp_recovery_time - sec);
					_instance._startTime	= TimeManager.virtualNowTime();
				}
			}
		}

		public static bool isLpFull() {
			return DataManager.userStatus.lp >= DataManager.rankStatus(0).lp_max;
		}

		public static ushort minutes {
			get {return _instance._minutes;}
		}

		public static ushort second {
			get {return _instance._second;}
		}
	}
}
